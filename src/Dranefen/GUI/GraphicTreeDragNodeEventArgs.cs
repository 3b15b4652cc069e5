using System;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// The data of a drag started on a graphic tree: the node under the mouse, the selected nodes
	/// dragged with it and the mouse button that drags them.
	/// </summary>
	public class GraphicTreeDragNodeEventArgs : EventArgs
	{
		private readonly GraphicTreeNode node;
		private readonly GraphicTreeNodeSelectionCollection collection;
		private readonly MouseEventArgs mouseEventArgs;

		public GraphicTreeDragNodeEventArgs(GraphicTreeNode node, GraphicTreeNodeSelectionCollection collection,
			MouseEventArgs mouseEventArgs)
		{
			this.node = node;
			this.collection = collection;
			this.mouseEventArgs = mouseEventArgs;
		}

		public GraphicTreeNode Node
		{
			get { return node; }
		}

		public GraphicTreeNodeSelectionCollection Collection
		{
			get { return collection; }
		}

		public MouseEventArgs MouseEventArgs
		{
			get { return mouseEventArgs; }
		}
	}
}
