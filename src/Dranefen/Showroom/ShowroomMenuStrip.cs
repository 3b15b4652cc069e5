using System.Windows.Forms;

namespace Dranefen.Showroom
{
	/// <summary>
	/// A context menu of the showroom; ClickedItem is the item it was opened on.
	/// </summary>
	public class ShowroomMenuStrip : ContextMenuStrip
	{
		public Item ClickedItem { get; set; }
	}
}
