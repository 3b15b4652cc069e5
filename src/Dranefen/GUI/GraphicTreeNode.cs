namespace Dranefen.GUI
{
	/// <summary>
	/// A node of a graphic tree, holding its child nodes.
	/// </summary>
	public class GraphicTreeNode
	{
		private GraphicTreeNodeCollection nodes = new GraphicTreeNodeCollection();

		/// <summary>
		/// The child nodes.
		/// </summary>
		public virtual GraphicTreeNodeCollection Nodes
		{
			get { return nodes; }
		}
	}
}
