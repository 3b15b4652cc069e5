using System.IO;

namespace Dranefen.GUI
{
	/// <summary>
	/// A graphic tree node for a folder; its child nodes are the folder's subfolders, listed the
	/// first time they are asked for.
	/// </summary>
	public class FolderTreeNode : GraphicTreeNode
	{
		private readonly LogicalNode logicalNode;
		private bool childrenLoaded;

		public FolderTreeNode(string path)
		{
			logicalNode = new LogicalNode(Path.GetFullPath(path));
		}

		/// <summary>
		/// The folder this node shows.
		/// </summary>
		public LogicalNode LogicalNode
		{
			get { return logicalNode; }
		}

		public override GraphicTreeNodeCollection Nodes
		{
			get
			{
				GraphicTreeNodeCollection nodes = base.Nodes;
				if (!childrenLoaded)
				{
					childrenLoaded = true;
					if (Directory.Exists(logicalNode.Path))
					{
						string[] folders = Directory.GetDirectories(logicalNode.Path);
						System.Array.Sort(folders);
						foreach (string folder in folders)
							nodes.Add(new FolderTreeNode(folder));
					}
				}
				return nodes;
			}
		}
	}
}
