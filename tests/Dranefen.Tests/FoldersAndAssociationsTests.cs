/*
 * Checks the file association settings page and the folder chooser. The association test seeds the
 * registry with a class for every supported extension, saves and reloads FileAssociationsSettings,
 * and verifies that unchecking restores the earlier class. The folder test builds a small
 * directory tree under the temp folder, drives PathChooser both through SelectedPaths and by
 * checking tree nodes, and reads SelectedPaths back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.GlobalConfiguration;
using Dranefen.GlobalConfiguration.Properties;
using Dranefen.GUI;
using Microsoft.Win32;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class FoldersAndAssociationsTests
	{
		static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all descendants by control name; with no match, indexing the empty result
			// throws.
			return (T)parent.Controls.Find(name, true)[0];
		}

		static ListViewItem Item(FileAssociationsSettings settings, string extension)
		{
			// Returns null when the extension is not listed.
			foreach (ListViewItem item in Find<ListView>(settings, "lvAssociations").Items)
				if (item.Text == extension)
					return item;
			return null;
		}

		[Fact]
		public void SavedAssociationsLoadBackAndUncheckingRestoresTheOldClass()
		{
			// What Windows and the installer have written: the classes of the extensions, the
			// application's location, the icon key and the context menu handler
			MainApplication.RegisterApplicationLocation(Path.GetTempPath());
			foreach (RegistryKey classes in new RegistryKey[] { Registry.ClassesRoot, Registry.LocalMachine.CreateSubKey("Software\\Classes") })
			{
				// Deleting .jpg first resets it on every run, so it is recreated below with the
				// class "jpgfile" that the restore at the end expects.
				classes.DeleteSubKeyTree(".jpg", false);
				foreach (string extension in MainApplication.Configuration.GetSupportedImageFilesExtensions(".", string.Empty))
					if (classes.OpenSubKey(extension) == null)
						classes.CreateSubKey(extension).SetValue(string.Empty, extension.Substring(1) + "file");
			}
			// One class the machine hive lacks leaves the icon to be set and saved
			Registry.LocalMachine.DeleteSubKeyTree("Software\\Classes\\.gif", false);
			Registry.LocalMachine.CreateSubKey(TextHelpers.DecodeBase64Text("UwBvAGYAdAB3AGEAcgBlAFwAQwBsAGEAcwBzAGUAcwBcAFQAdwBpAG4AcwAuAFYAaQBzAGkAbwBuAHMAXABEAGUAZgBhAHUAbAB0AEkAYwBvAG4A")).Close();
			Registry.ClassesRoot.CreateSubKey(TextHelpers.DecodeBase64Text("KgBcAHMAaABlAGwAbABlAHgAXABDAG8AbgB0AGUAeAB0AE0AZQBuAHUASABhAG4AZABsAGUAcgBzAFwAVAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwA=")).Close();

			FileAssociationsSettings settings = new FileAssociationsSettings();
			// The class is not yet the application's, so the box starts unchecked.
			Assert.False(Item(settings, "jpg").Checked);
			Item(settings, "jpg").Checked = true;
			Find<TrackBar>(settings, "trkQtIcon").Value = 3;
			Find<System.Windows.Forms.CheckBox>(settings, "chkAddQtContextMenu").Checked = false;
			// Setting Checked to its current value raises no change, so toggling off then on makes
			// sure the box ends checked after a change.
			Find<System.Windows.Forms.CheckBox>(settings, "chkAddQtContextMenu").Checked = true;
			settings.SaveSettings();
			// Saving replaces the extension's class with the application's own class name.
			Assert.Equal(Settings.UWTFile, Registry.ClassesRoot.OpenSubKey(".jpg").GetValue(string.Empty));

			// A new instance reads its state from the registry, so its values prove the save was
			// stored.
			FileAssociationsSettings loaded = new FileAssociationsSettings();
			Assert.True(Item(loaded, "jpg").Checked);
			Assert.Equal(3, Find<TrackBar>(loaded, "trkQtIcon").Value);
			Assert.True(Find<System.Windows.Forms.CheckBox>(loaded, "chkAddQtContextMenu").Checked);

			Item(loaded, "jpg").Checked = false;
			loaded.SaveSettings();
			// Unchecking puts back the class the extension had before the application took it.
			Assert.Equal("jpgfile", Registry.ClassesRoot.OpenSubKey(".jpg").GetValue(string.Empty));
			Assert.False(Item(new FileAssociationsSettings(), "jpg").Checked);
		}

		static DirectoryNode Node(TreeNodeCollection nodes, string path)
		{
			foreach (DirectoryNode node in nodes)
			{
				// Root paths end in a separator, so both sides are compared without it.
				if (node.Info.FullName.TrimEnd(Path.DirectorySeparatorChar) == path)
					return node;
				// Only non-empty nodes whose path is an ordinal prefix of the target are searched,
				// which follows one branch down the tree.
				if (!node.IsEmpty && path.StartsWith(node.Info.FullName, StringComparison.Ordinal))
				{
					DirectoryNode found = Node(node.Nodes, path);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		[Fact]
		public void ChoosingFoldersChecksSubfoldersAndKeepsOnlyTheTopCheckedOnes()
		{
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			// The tree is root/a/x, root/a/y and root/b.
			string a = Path.Combine(root, "a"), ax = Path.Combine(a, "x"), ay = Path.Combine(a, "y"), b = Path.Combine(root, "b");
			foreach (string folder in new string[] { ax, ay, b })
				Directory.CreateDirectory(folder);

			using (PathChooser chooser = new PathChooser())
			{
				TreeView tree = Find<TreeView>(chooser, "tvDirectories");
				chooser.InitalDirectories = new string[] { Path.GetPathRoot(root) };
				// Only the drive root is shown at first.
				Assert.Single(tree.Nodes);

				chooser.SelectedPaths = new List<string> { ax, b };
				Assert.True(Node(tree.Nodes, ax).Checked);
				Assert.True(Node(tree.Nodes, b).Checked);
				// Selecting a subfolder expands its parents but does not check them.
				Assert.True(Node(tree.Nodes, a).IsExpanded);
				Assert.False(Node(tree.Nodes, a).Checked);

				Node(tree.Nodes, a).Checked = true;
				Assert.True(Node(tree.Nodes, ay).Checked);
				// Checking a checks its subfolders; a is appended after b and x is dropped because
				// a covers it.
				Assert.Equal(new string[] { b, a }, chooser.SelectedPaths.ToArray());

				Node(tree.Nodes, b).Checked = false;
				Assert.Equal(new string[] { a }, chooser.SelectedPaths.ToArray());

				// A folder given with one of its subfolders covers it: the subfolder is dropped
				chooser.SelectedPaths = new List<string> { a, ax };
				Assert.True(Node(tree.Nodes, ay).Checked);
				Assert.Equal(new string[] { a }, chooser.SelectedPaths.ToArray());
			}
			Directory.Delete(root, true);
		}

		[Fact]
		public void ParentDirectoriesComeFromTheRootDown()
		{
			string path = Path.Combine(Path.GetTempPath(), "one", "two");
			// GetParentDirectories is private and returns a Stack of paths.
			MethodInfo method = typeof(PathChooser).GetMethod("GetParentDirectories", BindingFlags.Instance | BindingFlags.NonPublic);
			using (PathChooser chooser = new PathChooser())
			{
				string[] chain = ((Stack<string>)method.Invoke(chooser, new object[] { path })).ToArray();
				// Stack.ToArray lists items from the top down, so the root coming first means the
				// path is pushed first and the root last.
				Assert.Equal(Path.GetPathRoot(path), chain[0]);
				Assert.Equal(Path.GetDirectoryName(path), chain[chain.Length - 2]);
				Assert.Equal(path, chain[chain.Length - 1]);
				// Each entry is the parent of the next, compared without trailing separators.
				for (int i = 1; i < chain.Length; i++)
					Assert.Equal(chain[i - 1].TrimEnd(Path.DirectorySeparatorChar), Path.GetDirectoryName(chain[i]).TrimEnd(Path.DirectorySeparatorChar));
			}
		}
	}
}
