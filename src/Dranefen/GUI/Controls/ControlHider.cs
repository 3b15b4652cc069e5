using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dranefen.GUI.Controls
{
	/// <summary>
	/// Shows or hides a control when its toggle control is clicked.
	/// </summary>
	public class ControlHider : Component
	{
		private Control control;
		private Control toggle;

		/// <summary>
		/// The control shown and hidden.
		/// </summary>
		public Control Control
		{
			get { return control; }
			set { control = value; }
		}

		/// <summary>
		/// The control whose click shows or hides Control.
		/// </summary>
		public Control Toggle
		{
			get { return toggle; }
			set
			{
				if (toggle != null)
					toggle.Click -= OnToggleClick;
				toggle = value;
				if (toggle != null)
					toggle.Click += OnToggleClick;
			}
		}

		private void OnToggleClick(object sender, EventArgs e)
		{
			if (control != null)
				control.Visible = !control.Visible;
		}
	}
}
