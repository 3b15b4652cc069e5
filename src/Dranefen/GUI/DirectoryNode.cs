using System;
using System.IO;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A folder in a FoldersTree. Until it is expanded, a folder with subfolders holds one
	/// TempDirectoryNode, so the tree shows it can be expanded.
	/// </summary>
	public class DirectoryNode : TreeNode
	{
		private readonly DirectoryInfo info;

		public DirectoryNode(DirectoryInfo info) : base(info.Name)
		{
			this.info = info;
			if (HasSubdirectories(info))
				Nodes.Add(new TempDirectoryNode());
		}

		/// <summary>
		/// The folder.
		/// </summary>
		public DirectoryInfo Info
		{
			get { return info; }
		}

		/// <summary>
		/// True while no subfolder node has been made: the folder has none, or it was not expanded yet.
		/// </summary>
		public bool IsEmpty
		{
			get { return Nodes.Count == 0 || Nodes[0] is TempDirectoryNode; }
		}

		// A folder that cannot be read shows no subfolders
		private static bool HasSubdirectories(DirectoryInfo info)
		{
			try
			{
				return info.GetDirectories().Length > 0;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}
	}
}
