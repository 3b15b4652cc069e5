using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A tree of folders starting at the initial folders; subfolders are listed when a folder is
	/// expanded.
	/// </summary>
	public class FoldersTree : UserControl
	{
		protected TreeView tvDirectories;
		private ImageList imlIcons;
		private string[] initalDirectories;

		/// <summary>
		/// Raised when the selected folders change.
		/// </summary>
		public event EventHandler SelectedPathsChanged;

		public FoldersTree()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The folders at the top of the tree; setting them builds the tree again.
		/// </summary>
		public string[] InitalDirectories
		{
			get { return initalDirectories; }
			set
			{
				initalDirectories = value;
				RebuildTree();
			}
		}

		/// <summary>
		/// Lists the initial folders as the top nodes of the tree.
		/// </summary>
		protected virtual void InitializeDirectories()
		{
			tvDirectories.Nodes.Clear();
			if (InitalDirectories == null)
				return;

			foreach (string path in InitalDirectories)
			{
				if (Directory.Exists(path))
				{
					DirectoryNode node = new DirectoryNode(new DirectoryInfo(path));
					tvDirectories.Nodes.Add(node);
					SetNodeSystemIcon(node);
				}
			}
		}

		/// <summary>
		/// Builds the tree again from the initial folders.
		/// </summary>
		protected virtual void RebuildTree()
		{
			tvDirectories.BeginUpdate();
			InitializeDirectories();
			tvDirectories.EndUpdate();
		}

		/// <summary>
		/// Gives the node the folder icon.
		/// </summary>
		protected void SetNodeSystemIcon(DirectoryNode node)
		{
			node.ImageIndex = 0;
			node.SelectedImageIndex = 0;
		}

		protected void OnSelectedPathsChanged(object sender, EventArgs e)
		{
			if (SelectedPathsChanged != null)
				SelectedPathsChanged(sender, e);
		}

		/// <summary>
		/// Lists the subfolders of a folder the first time it is expanded.
		/// </summary>
		protected virtual void tvDirectories_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			DirectoryNode node = e.Node as DirectoryNode;
			if (node == null || node.Nodes.Count == 0 || !(node.Nodes[0] is TempDirectoryNode))
				return;

			tvDirectories.BeginUpdate();
			node.Nodes.Clear();
			DirectoryInfo[] subdirectories;
			try
			{
				subdirectories = node.Info.GetDirectories();
			}
			catch (UnauthorizedAccessException)
			{
				subdirectories = new DirectoryInfo[0];
			}
			Array.Sort(subdirectories, delegate(DirectoryInfo a, DirectoryInfo b) { return string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase); });
			foreach (DirectoryInfo subdirectory in subdirectories)
			{
				DirectoryNode child = new DirectoryNode(subdirectory);
				node.Nodes.Add(child);
				SetNodeSystemIcon(child);
			}
			tvDirectories.EndUpdate();
		}

		protected virtual void InitializeComponent()
		{
			this.tvDirectories = new TreeView();
			this.imlIcons = new ImageList();
			this.SuspendLayout();
			//
			// imlIcons
			//
			this.imlIcons.ColorDepth = ColorDepth.Depth32Bit;
			this.imlIcons.ImageSize = new Size(16, 16);
			this.imlIcons.Images.Add(new Bitmap(16, 16));
			//
			// tvDirectories
			//
			this.tvDirectories.Dock = DockStyle.Fill;
			this.tvDirectories.HideSelection = false;
			this.tvDirectories.ImageList = this.imlIcons;
			this.tvDirectories.Name = "tvDirectories";
			this.tvDirectories.BeforeExpand += new TreeViewCancelEventHandler(this.tvDirectories_BeforeExpand);
			//
			// FoldersTree
			//
			this.Controls.Add(this.tvDirectories);
			this.Name = "FoldersTree";
			this.Size = new Size(250, 300);
			this.ResumeLayout(false);
		}
	}
}
