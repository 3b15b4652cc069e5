using System;
using System.IO;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A folder tree whose nodes stand for FolderTreeNodes: a folder's subfolders are listed from
	/// FolderTreeNode.Nodes when it is expanded. A dragged folder is handed over as a
	/// GraphicTreeDragNodeEventArgs (the node, the selection and the mouse button that drags it).
	/// </summary>
	public class GraphicTreeView : FoldersTree
	{
		/// <summary>
		/// Raised when a folder node is double-clicked.
		/// </summary>
		public event EventHandler<GraphicTreeDragNodeEventArgs> NodeDoubleClick;

		public GraphicTreeView()
		{
			tvDirectories.ItemDrag += new ItemDragEventHandler(OnItemDrag);
			tvDirectories.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(OnNodeMouseDoubleClick);
		}

		// The folder a node shows; a top node makes its own
		private static FolderTreeNode GetFolder(TreeNode node)
		{
			if (node.Tag == null)
				node.Tag = new FolderTreeNode(((DirectoryNode)node).Info.FullName);
			return (FolderTreeNode)node.Tag;
		}

		protected override void tvDirectories_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (!((DirectoryNode)e.Node).IsEmpty)
				return;
			e.Node.Nodes.Clear();
			foreach (FolderTreeNode folder in GetFolder(e.Node).Nodes)
			{
				DirectoryNode child = new DirectoryNode(new DirectoryInfo(folder.LogicalNode.Path));
				child.Tag = folder;
				e.Node.Nodes.Add(child);
				SetNodeSystemIcon(child);
			}
		}

		private GraphicTreeDragNodeEventArgs GetNodeEventArgs(TreeNode node, MouseButtons button)
		{
			FolderTreeNode folder = GetFolder(node);
			return new GraphicTreeDragNodeEventArgs(folder, new GraphicTreeNodeSelectionCollection { folder },
				new MouseEventArgs(button, 1, 0, 0, 0));
		}

		private void OnItemDrag(object sender, ItemDragEventArgs e)
		{
			tvDirectories.SelectedNode = (TreeNode)e.Item;
			DoDragDrop(GetNodeEventArgs((TreeNode)e.Item, e.Button), DragDropEffects.Copy);
		}

		private void OnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (NodeDoubleClick != null)
				NodeDoubleClick(this, GetNodeEventArgs(e.Node, e.Button));
		}
	}
}
