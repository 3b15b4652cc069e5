using System;
using System.Windows.Forms;

namespace Dranefen.Showroom
{
	/// <summary>
	/// A mouse event of the showroom with the item under the cursor (null over empty space).
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		private readonly Item item;
		private readonly MouseEventArgs mouseEventArgs;

		public ItemEventArgs(Item item, MouseEventArgs mouseEventArgs)
		{
			this.item = item;
			this.mouseEventArgs = mouseEventArgs;
		}

		public Item Item
		{
			get { return item; }
		}

		public MouseEventArgs MouseEventArgs
		{
			get { return mouseEventArgs; }
		}
	}
}
