/*
 * A checkbox folder tree that keeps SelectedPaths as the topmost checked folders. Checking a
 * folder stores it and checks its loaded descendants while dropping their own entries; unchecking
 * removes it and its descendants. Assigning SelectedPaths or rebuilding the tree unchecks
 * everything, expands the ancestors of each stored path so the target nodes exist, then checks
 * each node whose path is stored. The is_updating_paths flag silences the check handler only
 * during the uncheck-and-expand walk, so the final checking pass goes through the handler.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace Dranefen.GUI {
	public sealed class PathChooser : FoldersTree {
		/// <summary>
		/// True while the selection is being restored, so AfterCheck ignores the unchecks and
		/// expansions made by the walk.
		/// </summary>
		private bool is_updating_paths;
		private List<string> selected_paths = new List<string>();

		public PathChooser() : base() {}

		[Browsable(false)]
		public List<string> SelectedPaths {
			get { return selected_paths; }
			// A null value becomes an empty list, so later loops never see null. Any assignment
			// re-syncs the checkboxes.
			set {
				selected_paths = value;
				if (selected_paths == null) {
					selected_paths = new List<string>();
				}
				UpdateSelectedPaths();
			}
		}

        private void UncheckAllNodes()
        {
            foreach (DirectoryNode DirNode in this.tvDirectories.Nodes) {
                UncheckNode(DirNode);
            }
        }

        /// <summary>
        /// Unchecks node and it's child nodes recursively
        /// </summary>
        private void UncheckNode(DirectoryNode node) {
            node.Checked = false;

            if (!node.IsEmpty) {
                foreach (DirectoryNode child in node.Nodes)
                {
                    UncheckNode(child);
                }
            }
        }	

		public void UpdateSelectedPaths() {
			// Order matters: the paths are expanded first so SetCheckStatusRecursive can reach
			// nodes deep in the tree.
			UpdatePathsRecursive();

			foreach (DirectoryNode DirNode in this.tvDirectories.Nodes)
			{
				SetCheckStatusRecursive(DirNode);
			}
		}

		private void UpdatePathsRecursive() {
			this.is_updating_paths = true;
			UncheckAllNodes();

            // Over a copy: expanding a checked folder drops its subfolders from SelectedPaths.
            foreach (string Path in SelectedPaths.ToArray())
            {
				        foreach (DirectoryNode DirNode in tvDirectories.Nodes)
				        {
					        // A fresh stack for each root is needed because the walk pops entries
					        // as it matches them.
					        Stack<string> parentDirectories = GetParentDirectories(Path);
					        UpdatePathsRecursive(DirNode, parentDirectories);
				        }
            }

			this.is_updating_paths = false;
		}

		/// <summary>
		/// The stack holds full names from the drive down to the target and is shared by all
		/// siblings at one level. A node that matches pops its entry, so its children compare
		/// against the next level. For C:\a\b the stack is C:\, C:\a, C:\a\b: C:\ and C:\a are
		/// expanded, and C:\a\b pops the last entry and is left unexpanded.
		/// </summary>
		private void UpdatePathsRecursive(DirectoryNode node, Stack<string> path) {
			if (path.Count == 0) {
				// leaf
				return;
			}

			string next_path = path.Peek();

            if (node.Info.FullName == new DirectoryInfo(next_path).FullName)
            {
                path.Pop();

                if (path.Count > 0)
                {
                    // Runs this class's expand handler directly, so the node's children are
                    // processed as in a user expand before the walk goes into node.Nodes.
                    tvDirectories_BeforeExpand(this.tvDirectories, new TreeViewCancelEventArgs(node, false, TreeViewAction.Expand));
                    node.Expand();

                    if (!node.IsEmpty)
                    {
                        foreach (DirectoryNode child in node.Nodes)
                        {
                            UpdatePathsRecursive(child, path);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Returns the ancestors with the root on top, in the order UpdatePathsRecursive consumes
		/// them.
		/// </summary>
		private Stack<string> GetParentDirectories(string path) {
			Stack<string> stack = new Stack<string>();

			DirectoryInfo DirInfo = new DirectoryInfo(path);

			//go through all parents except drives
			while (DirInfo.Parent != null) {
				stack.Push(DirInfo.FullName);
				DirInfo = DirInfo.Parent;
			}

			//and push last parent also
			stack.Push(DirInfo.FullName);

			return stack;
		}

		/// <summary>
		/// Only sets checks and never clears them, since UncheckAllNodes has already cleared the
		/// tree.
		/// </summary>
		private void SetCheckStatusRecursive(DirectoryNode node) {
			string path = node.Info.FullName;

			//set checked status of current node
			if (IsSelected(path)) {
				node.Checked = true;
			}
			
			
			//apply it down to children
			if (!node.IsEmpty) {
				foreach (DirectoryNode child in node.Nodes) {
					SetCheckStatusRecursive(child);
				}
			}
            
		}

		private bool IsSelected(string path) {
			foreach (string selectedPath in SelectedPaths) {
				if (selectedPath.Equals(path, StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
			}
			return false; // Not found
		}

		/// <summary>
		/// Compares ignoring case. After a removal, i is stepped back so the element that moved
		/// into that slot is tested too. The change event fires once for each removed entry.
		/// </summary>
		private void RemoveFromKnownPaths(string path) {
			for (int i = 0; i < SelectedPaths.Count; i++) {
				string knownPath = SelectedPaths[i];
				if (knownPath.Equals(path, StringComparison.OrdinalIgnoreCase)) {
					SelectedPaths.Remove(knownPath);
					OnSelectedPathsChanged(this,EventArgs.Empty);
					i--;
				}
			}
		}

		private void tvDirectories_AfterCheck(object sender, TreeViewEventArgs e) {
			if (this.is_updating_paths) {
				return;
			}

			DirectoryNode node = e.Node as DirectoryNode;
			// A child of a checked folder is covered by its parent's entry, so it is forced back
			// to checked and not stored itself. The checks made by UpdateChildren also return
			// here.
			if (node.Parent != null) {
				TreeNode parent_node = node.Parent;
				if (parent_node.Checked) {
					if (!node.Checked) {
						node.Checked = true;
					}
					return;
				}
			}

			if (node.Checked) {
				string current_path = node.Info.FullName;
				if (!IsSelected(current_path)) {
					SelectedPaths.Add(node.Info.FullName);
				}
				UpdateChildren(node);
				OnSelectedPathsChanged(this, EventArgs.Empty);
			} else {
				// remove saved paths which are not checked
				string path = node.Info.FullName;
				RemoveFromKnownPaths(path);
				UncheckChildren(node);
			}
		}

		private void UpdateChildren(DirectoryNode parent) {
			// Stops where the first child is a TempDirectoryNode. Those children are handled later
			// by tvDirectories_BeforeExpand when the node is expanded.
			if (parent.Nodes.Count > 0 && !(parent.Nodes[0] is TempDirectoryNode)) {
				foreach (DirectoryNode DirNode in parent.Nodes) {
					DirNode.Checked = true;

					if (IsSelected(DirNode.Info.FullName)) {
						// Subfolder entries are dropped because the checked parent's entry covers
						// them.
						SelectedPaths.Remove(DirNode.Info.FullName);
					}

					UpdateChildren(DirNode);
				}
			}
		}
		
		private void UncheckChildren(DirectoryNode parent) {
			if (parent.Nodes.Count > 0 && !(parent.Nodes[0] is TempDirectoryNode)) {
				foreach (DirectoryNode DirNode in parent.Nodes) {
					DirNode.Checked = false;

					if (IsSelected(DirNode.Info.FullName)) {
						SelectedPaths.Remove(DirNode.Info.FullName);
					}

					UncheckChildren(DirNode);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the roots from the initial directories, skipping any that don't exist. A null
		/// list leaves the tree unchanged.
		/// </summary>
		protected override void InitializeDirectories() {
			if (InitalDirectories == null) {
				return;
			}
			
			TreeNodeCollection nodes = tvDirectories.Nodes;
			nodes.Clear();

		    foreach (string path in InitalDirectories) {
			    if (Directory.Exists(path)) {
				    DirectoryInfo info = new DirectoryInfo(path);
				    DirectoryNode node = new DirectoryNode(info);

				    if (SelectedPaths.Contains(node.Info.FullName)) {
					    node.Checked = true;
				    }

				    nodes.Add(node);
				    SetNodeSystemIcon(node);
			    }
		    }
		}

		protected override void tvDirectories_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
			base.tvDirectories_BeforeExpand(sender, e);

			DirectoryNode node = e.Node as DirectoryNode;

			foreach (DirectoryNode child in node.Nodes) {
				string path = child.Info.FullName;
				if (IsSelected(path)) {
					child.Checked = true;
				}
			}

			// The newly loaded children of a checked folder are checked too.
			if (node.Checked) {
				UpdateChildren(node);
			}
		}

		protected override void InitializeComponent() {
			base.InitializeComponent();

			this.tvDirectories.CheckBoxes = true;
			this.tvDirectories.AfterCheck += new TreeViewEventHandler(tvDirectories_AfterCheck);
		}

		protected override void RebuildTree() {
			base.RebuildTree();
			// Reapplies the stored selection to the rebuilt nodes.
			UpdateSelectedPaths();
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (selected_paths != null) {
					selected_paths = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
