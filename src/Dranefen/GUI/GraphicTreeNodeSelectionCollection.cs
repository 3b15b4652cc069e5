using System.Collections.ObjectModel;

namespace Dranefen.GUI
{
	/// <summary>
	/// The nodes selected in a graphic tree, in the order they were selected.
	/// </summary>
	public class GraphicTreeNodeSelectionCollection : Collection<GraphicTreeNode>
	{
	}
}
