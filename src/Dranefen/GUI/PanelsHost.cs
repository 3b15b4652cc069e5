using System;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// Holds hosted panels and shows the selected one, filling the host.
	/// </summary>
	public class PanelsHost : System.Windows.Forms.Panel
	{
		#region Nested Types

		/// <summary>
		/// Names the hosted panel an event is about.
		/// </summary>
		public class HostedPanelEventArgs : EventArgs
		{
			private HostedPanel panel;

			public HostedPanelEventArgs(HostedPanel panel)
			{
				this.panel = panel;
			}

			public HostedPanel Panel
			{
				get { return panel; }
			}
		}

		#endregion

		private HostedPanel selectedPanel;

		/// <summary>
		/// Raised for the selected panel before another panel is selected in its place.
		/// </summary>
		public event EventHandler<HostedPanelEventArgs> HostedPanelClosing;

		/// <summary>
		/// Raised after another panel has been selected.
		/// </summary>
		public event EventHandler<HostedPanelEventArgs> SelectedPanelChanged;

		/// <summary>
		/// The panel shown; setting it hides the others. A HostedPanelClosing handler that selects
		/// another panel itself wins over the panel being set.
		/// </summary>
		public HostedPanel SelectedPanel
		{
			get
			{
				return selectedPanel;
			}
			set
			{
				if(value == selectedPanel)
				{
					return;
				}

				HostedPanel closing = selectedPanel;
				if(closing != null && HostedPanelClosing != null)
				{
					HostedPanelClosing(this, new HostedPanelEventArgs(closing));
					if(selectedPanel != closing)
					{
						return;
					}
				}

				selectedPanel = value;
				foreach(Control control in Controls)
				{
					if(control is HostedPanel)
					{
						control.Visible = control == value;
					}
				}

				OnSelectedPanelChanged(new HostedPanelEventArgs(value));
			}
		}

		protected virtual void OnSelectedPanelChanged(HostedPanelEventArgs e)
		{
			if(SelectedPanelChanged != null)
			{
				SelectedPanelChanged(this, e);
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			if(e.Control is HostedPanel)
			{
				e.Control.Dock = DockStyle.Fill;
				e.Control.Visible = e.Control == selectedPanel;
			}
		}
	}
}
