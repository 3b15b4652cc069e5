using System.Windows.Forms;

namespace Dranefen.Showroom
{
	/// <summary>
	/// Raised before a context menu of the showroom opens; setting Cancel keeps it closed.
	/// </summary>
	public class ContextItemEventArgs : ItemEventArgs
	{
		public ContextItemEventArgs(Item item, MouseEventArgs mouseEventArgs)
			: base(item, mouseEventArgs)
		{
		}

		public bool Cancel { get; set; }
	}
}
