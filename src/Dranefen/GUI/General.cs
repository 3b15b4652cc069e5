using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// Helpers of the skinned controls.
	/// </summary>
	public static class General
	{
		/// <summary>
		/// Opens the menu below the control, aligned with its left edge.
		/// </summary>
		public static void OpenControlContextMenu(Control control, ContextMenuStrip menu)
		{
			OpenControlContextMenu(control, menu, 0f, 0f, 1f, 0f);
		}

		/// <summary>
		/// Opens the menu at a point of the control: its left is controlX control widths plus menuX
		/// menu widths from the control's left, its top controlY control heights plus menuY menu
		/// heights from the control's top (0, -1, 0, -1 opens it above and left of the control).
		/// </summary>
		public static void OpenControlContextMenu(Control control, ContextMenuStrip menu, float controlX, float menuX, float controlY, float menuY)
		{
			Size size = menu.GetPreferredSize(Size.Empty);
			Point point = new Point(
				(int)(control.Width * controlX + size.Width * menuX),
				(int)(control.Height * controlY + size.Height * menuY));
			menu.Show(control, point);
		}
	}
}
