using System.Windows.Forms;

namespace Dranefen.GUI.Components
{
	/// <summary>
	/// The tool tip of the skinned controls.
	/// </summary>
	public class ToolTip : System.Windows.Forms.ToolTip
	{
		public ToolTip()
		{
		}

		public ToolTip(System.ComponentModel.IContainer container)
			: base(container)
		{
		}

		/// <summary>
		/// Sets the text shown over the control.
		/// </summary>
		public void SetToolTipText(Control control, string text)
		{
			SetToolTip(control, text);
		}
	}
}
