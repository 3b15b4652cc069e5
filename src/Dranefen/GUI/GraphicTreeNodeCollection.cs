using System.Collections.ObjectModel;

namespace Dranefen.GUI
{
	/// <summary>
	/// The child nodes of a graphic tree node.
	/// </summary>
	public class GraphicTreeNodeCollection : Collection<GraphicTreeNode>
	{
	}
}
