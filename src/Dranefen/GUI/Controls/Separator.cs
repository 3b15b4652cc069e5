using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI.Controls
{
	/// <summary>
	/// A thin line between groups of controls, across its longer side.
	/// </summary>
	public class Separator : Control
	{
		public Separator()
		{
			Size = new Size(6, 28);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Width >= Height)
				e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height / 2, Width, Height / 2);
			else
				e.Graphics.DrawLine(SystemPens.ControlDark, Width / 2, 0, Width / 2, Height);
		}
	}
}
