/*
 * Tests the showroom environment and panel end to end with real folders of blank 32×24 PNGs under
 * a per-test temp root. It covers dropping and reloading boards, saving on close, the basket,
 * folder and album board keys, paste, formation and thumbnail-size keys, focus modes, search
 * boards, page ranges, the tour, and the folder tree. Boards added through drops, saved keys or
 * the tree load in the background, so those tests wait with WaitForBoards, while LoadFolderBoard
 * results are checked at once. Private members are reached by reflection through Call and Field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlbumShowroom;
using Dranefen.General;
using Dranefen.GUI;
using Dranefen.PluginsInterface.Searching;
using Dranefen.Showroom;
using Dranefen.Showroom.Albums;
using ShowroomInteraction;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class ShowroomPanelTests
	{
		/// <summary>
		/// A fresh random root per test instance; every folder a test makes lives under it.
		/// </summary>
		readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		public ShowroomPanelTests()
		{
			// Default settings, with no question asked before transferring files and no animation,
			// so pastes and focus moves finish before the asserts.
			MainApplication.Configuration = new MainApplication.GlobalConfiguration();
			ShowroomPanel.Configuration.AskTransferFiles = false;
			ShowroomPanel.Configuration.AnimationDuration = 0;
		}

		/// <summary>
		/// Images are named after the folder's last path segment plus an index, so Folder("a/b", 1)
		/// makes b0.png inside a/b.
		/// </summary>
		string Folder(string name, int images)
		{
			string dir = Directory.CreateDirectory(Path.Combine(root, name)).FullName;
			using (Bitmap bitmap = new Bitmap(32, 24))
				for (int i = 0; i < images; i++) bitmap.Save(Path.Combine(dir, Path.GetFileName(name) + i + ".png"), ImageFormat.Png);
			return dir;
		}

		/// <summary>
		/// Reading both Handle properties creates the environment's and the controller's window
		/// handles before any board is loaded; animation is switched off on the controller's boards
		/// as well.
		/// </summary>
		static ShowroomEnviroment Enviroment(AlbumShowroomControl layout = null)
		{
			ShowroomEnviroment env = new ShowroomEnviroment();
			env.Size = new Size(800, 600);
			env.SetAlbumControl(layout);
			IntPtr handle = env.Handle;
			handle = env.Controller.Handle;
			env.Controller.Boards.AnimationDuration = 0;
			return env;
		}

		/// <summary>
		/// Public methods are found too. Reflection copies out and ref results back into args,
		/// which LastPageRangeEndsAtTheLastThumbnail reads.
		/// </summary>
		static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
		}

		static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// Pumps messages for up to 5 s until count boards exist, then waits 50 ms more, so that a
		/// board arriving late makes the exact count fail.
		/// </summary>
		static void WaitForBoards(ShowroomController controller, int count)
		{
			for (int i = 0; i < 500 && controller.Boards.Count < count; i++) { Application.DoEvents(); Thread.Sleep(10); }
			Thread.Sleep(50);
			Assert.Equal(count, controller.Boards.Count);
		}

		[Fact]
		public void DroppedFoldersBecomeBoardsCountedInTheStatusLineAndComeBackAtTheNextStart()
		{
			string a = Folder("a", 2), b = Folder("b", 3);
			using (ShowroomEnviroment env = Enviroment(new AlbumShowroomControl(Path.Combine(root, "albums.xml"))))
			{
				DataObject data = new DataObject(DataFormats.FileDrop, new[] { a, b });
				// Two folders in one drop become two boards.
				Call(env, "HandleDrop", env, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
				WaitForBoards(env.Controller, 2);
				// 2 + 3 = 5 images counted in the status line.
				Assert.Contains("5", ((Label)Field(env, "statusLabel")).Text);
				env.SaveShowroomEnviroment();
			}
			// Keys come in pairs, kind then locator: "0" and the path for a folder board.
			Assert.Equal(new[] { "0", a, "0", b }, ShowroomPanel.Configuration.LoadedBoards);
			using (ShowroomEnviroment env = Enviroment(new AlbumShowroomControl(Path.Combine(root, "albums.xml"))))
			{
				// A new environment on the same settings rebuilds both boards in their order.
				env.LoadShowroomEnviroment();
				WaitForBoards(env.Controller, 2);
				Assert.Equal(new[] { "0", a, "0", b }, env.Controller.GetBoardKeys());
			}
		}

		[Fact]
		public void ClosingTheHostWindowSavesTheShowroomsBoards()
		{
			// The settings file is redirected into the temp root and restored in finally, so the
			// user's own settings file is left alone.
			string a = Folder("a", 1), saved = MainApplication.GlobalConfiguration.SettingsFile;
			MainApplication.GlobalConfiguration.SettingsFile = Path.Combine(root, "config.xml");
			try
			{
				using (HostWindow host = new HostWindow())
				{
					ShowroomPanel panel = new ShowroomPanel(host);
					host.ApplicationPanel = panel;
					host.Show();
					panel.Enviroment.Controller.LoadFolderBoard(a, false);
					// At the default size the status line shows its text and nothing covers Full Screen
					Label status = (Label)Field(panel.Enviroment, "statusLabel");
					Control bottom = (Control)Field(panel.Enviroment, "bottomPanel"), fullScreen = (Control)Field(panel.Enviroment, "fullScreenButton");
					Assert.Equal(new[] { true, true, false }, new[] { status.Text.Length > 0 && status.Width >= TextRenderer.MeasureText(status.Text, status.Font).Width,
						bottom.ClientRectangle.Contains(fullScreen.Bounds), bottom.Controls.Cast<Control>().Any(c => c != fullScreen && c.Visible && c.Bounds.IntersectsWith(fullScreen.Bounds)) });
					// Closing the host is what saves; the reloaded settings file then lists the
					// one folder board.
					host.Close();
				}
				Assert.Equal(new[] { "0", a }, MainApplication.GlobalConfiguration.Load().Showroom.LoadedBoards);
			}
			finally
			{
				MainApplication.GlobalConfiguration.SettingsFile = saved;
			}
		}

		[Fact]
		public void CtrlBPutsEveryImageOfTheShowroomIntoTheHostsBasket()
		{
			string a = Folder("a", 2), b = Folder("b", 1);
			using (HostWindow host = new HostWindow())
			using (ShowroomPanel panel = new ShowroomPanel(host))
			{
				IntPtr handle = panel.Enviroment.Controller.Handle;
				panel.Enviroment.Controller.LoadFolderBoard(a, false);
				panel.Enviroment.Controller.LoadFolderBoard(b, false);
				// Ctrl+B sends the images of both boards; the basket is sorted by file name
				// because its order is not checked.
				panel.Enviroment.PerformKeyDown(new KeyEventArgs(Keys.Control | Keys.B));
				ListBox basket = (ListBox)Field(host, "lstBasket");
				Assert.Equal(new[] { "a0.png", "a1.png", "b0.png" }, basket.Items.Cast<string>().Select(Path.GetFileName).OrderBy(n => n));
			}
		}

		[Fact]
		public void FolderAndAlbumBoardsAreToldApartAndKeyedByPathAndIndex()
		{
			string a = Folder("a", 1);
			// Album "second" sits at index 1 of the list, which is what its key records.
			AlbumsList albums = new AlbumsList();
			albums.Add(new Album("first", ""));
			Album second = new Album("second", "two");
			second.Images.Add(Path.Combine(a, "a0.png"));
			albums.Add(second);
			using (ShowroomEnviroment env = Enviroment())
			{
				ShowroomController c = env.Controller;
				c.LoadFolderBoard(a, false);
				c.LoadAlbumBoard(second, false);
				Board folder = c.Boards[0], album = c.Boards[1];
				Assert.True(c.IsFolderBoard(folder) && !c.IsAlbumBoard(folder));
				Assert.True(c.IsAlbumBoard(album) && !c.IsFolderBoard(album));
				Assert.Same(second, c.GetBoardAlbum(album));
				// Folder key "0" plus the path, album key "1" plus the album's index in the list.
				Assert.Equal(new[] { "0", a, "1", "1" }, c.GetBoardKeys());
				// The album board follows its album: adding an image adds a thumbnail without
				// reloading.
				second.Images.Add(Path.Combine(a, "b.png"));
				Assert.Equal(2, album.Thumbnails.Count);
				c.ResetShowroom();
				// Of three pairs only the first resolves: album index 7 does not exist and the
				// folder under root was never created, so exactly one board loads.
				c.LoadItemsFromPairs(new[] { "1", "1", "1", "7", "0", Path.Combine(root, "gone") }, albums);
				WaitForBoards(c, 1);
				Assert.Equal(new[] { "1", "1" }, c.GetBoardKeys());
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PastedThumbnailsAreCopiedOrMovedIntoTheOtherBoardsFolder(bool copy)
		{
			string a = Folder("a", 2), b = Folder("b", 1);
			using (ShowroomEnviroment env = Enviroment())
			{
				ShowroomController c = env.Controller;
				c.LoadFolderBoard(a, false);
				c.LoadFolderBoard(b, false);
				Board source = c.Boards[0], destination = c.Boards[1];
				// Selecting every source thumbnail and setting the mode gives the controller
				// something to paste.
				source.Thumbnails.SelectAll();
				c.SetCopyMode(copy);
				Assert.False(c.IsNothingToPaste());
				c.PasteOnBoard(destination);
				// Both files arrive in b. The original in a stays only when copying, the source
				// keeps 2 or 0 thumbnails, and afterwards nothing is left to paste.
				Assert.True(File.Exists(Path.Combine(b, "a0.png")) && File.Exists(Path.Combine(b, "a1.png")));
				Assert.Equal(copy, File.Exists(Path.Combine(a, "a0.png")));
				Assert.Equal(3, destination.Thumbnails.Count);
				Assert.Equal(copy ? 2 : 0, source.Thumbnails.Count);
				Assert.True(c.IsNothingToPaste());
			}
		}

		[Fact]
		public void CtrlDigitsPickTheFormationsShownOnTheButtonAndMenu()
		{
			using (ShowroomEnviroment env = Enviroment())
			{
				// Three boards are loaded before the Colosseum item is checked as enabled.
				env.Controller.LoadFolderBoard(Folder("a", 1), false);
				env.Controller.LoadFolderBoard(Folder("b", 1), false);
				env.Controller.LoadFolderBoard(Folder("c", 1), false);
				ToolStripMenuItem colosseum = (ToolStripMenuItem)Field(env, "colosseumMenuItem");
				Assert.True(colosseum.Enabled);
				// Ctrl+2 sets Colosseum and updates the formation button text and the menu check;
				// Ctrl+1 returns to the cylindric grid.
				env.PerformKeyDown(new KeyEventArgs(Keys.Control | Keys.D2));
				Assert.Equal(BoardCollection.FormationTypes.Colosseum, env.Controller.Boards.Formation);
				Assert.Equal("Colosseum", ((Control)Field(env, "formationButton")).Text);
				Assert.True(colosseum.Checked);
				env.PerformKeyDown(new KeyEventArgs(Keys.Control | Keys.D1));
				Assert.Equal(BoardCollection.FormationTypes.CylindricGrid, env.Controller.Boards.Formation);
			}
		}

		[Fact]
		public void ThumbnailSizeKeysAndButtonsStopAtTheSlidersEnds()
		{
			using (ShowroomEnviroment env = Enviroment())
			{
				TrackBar slider = (TrackBar)Field(env, "ThumbnailSizeTrackBar");
				// Five below the maximum, one Ctrl+Add lands exactly on the maximum, and the
				// button handler then leaves it there. The same holds at the minimum with
				// Ctrl+Subtract and the decrease handler, so each step is clamped to the slider's
				// range.
				slider.Value = slider.Maximum - 5;
				Call(env, "HandleShowroomKeyDown", env, new KeyEventArgs(Keys.Control | Keys.Add));
				Assert.Equal(slider.Maximum, slider.Value);
				Call(env, "IncreaseThumbnailSize", env, EventArgs.Empty);
				Assert.Equal(slider.Maximum, slider.Value);
				slider.Value = slider.Minimum + 5;
				Call(env, "HandleShowroomKeyDown", env, new KeyEventArgs(Keys.Control | Keys.Subtract));
				Assert.Equal(slider.Minimum, slider.Value);
				Call(env, "DecreaseThumbnailSize", env, EventArgs.Empty);
				Assert.Equal(slider.Minimum, slider.Value);
			}
		}

		[Fact]
		public void FocusChoiceMovesTheCameraOrTheBoardAndIsRestored()
		{
			using (ShowroomEnviroment env = Enviroment())
			{
				env.Controller.LoadFolderBoard(Folder("a", 1), false);
				Board board = env.Controller.Boards[0];
				SlimDX.Vector3 place = board.Position;
				((ToolStripMenuItem)Field(env, "moveCameraMenuItem")).PerformClick();
				board.Focus();
				Assert.Equal(place, board.Position);
				env.Controller.Boards.UnFocus();
				((ToolStripMenuItem)Field(env, "bringBoardsMenuItem")).PerformClick();
				board.Focus();
				Assert.NotEqual(place, board.Position);
				// The chosen focus mode is saved and restored into a new environment, menu check
				// included.
				env.SaveShowroomEnviroment();
			}
			using (ShowroomEnviroment env = Enviroment())
			{
				env.LoadShowroomEnviroment();
				Assert.True(((ToolStripMenuItem)Field(env, "bringBoardsMenuItem")).Checked);
				Assert.Equal(BoardCollection.FocusTypes.BringToCamera, env.Controller.Boards.FocusType);
			}
		}

		[Fact]
		public void SearchResultsShowOnTheirBoardUntilRemoved()
		{
			using (ShowroomEnviroment env = Enviroment())
			{
				ShowroomController c = env.Controller;
				c.LoadFolderBoard(Folder("a", 1), false);
				// An image board built from a search entry is focused as soon as it is added and
				// carries the given subtitle.
				ImageEntry entry = new ImageEntry(root, null, new Dictionary<SearchingPluginBase, ProviderParameters>());
				c.AddImageBoard(entry, false, "in " + root);
				Board board = c.GetBoardFromItem(entry);
				Assert.True(c.IsImageBoard(board) && c.ContainsImage(entry));
				Assert.Equal("in " + root, board.Subtitle);
				Assert.Same(board, c.Boards.FocusedBoard);
				Assert.Equal(2, c.Boards.Count);
				ImageEntry other = new ImageEntry(root, null, new Dictionary<SearchingPluginBase, ProviderParameters>());
				// A second search board makes three boards, so removing the first leaves the
				// folder board and the new one.
				c.AddImageBoard(other, false, "again");
				c.RemoveImage(entry);
				Assert.False(c.ContainsImage(entry));
				Assert.Equal(2, c.Boards.Count);
				// Removing a board that is not focused stops the reports of its own search only
				Assert.False((bool)Field(entry, "m_ReportResults"));
				Assert.True((bool)Field(other, "m_ReportResults"));
			}
		}

		[Fact]
		public void LastPageRangeEndsAtTheLastThumbnail()
		{
			using (ShowroomEnviroment env = Enviroment())
			{
				env.Controller.LoadFolderBoard(Folder("a", 23), false);
				Board board = env.Controller.Boards[0];
				// Thumbnails per page is columns × rows. At the last level the range runs from
				// level × perPage + 1 to 23. If a page held 10, the last level would be 2 and the
				// range 21 to 23, three thumbnails.
				int perPage = board.Columns * board.Rows;
				board.SetThumbnailsLevel(board.MaxThumbnailsLevel);
				// The three zeros are slots the invoked method fills in; the board stays first.
				object[] args = { board, 0, 0, 0 };
				Call(env.Controller, "GetThumbnailRange", args);
				Assert.Equal(new object[] { board, board.MaxThumbnailsLevel * perPage + 1, 23, 23 - board.MaxThumbnailsLevel * perPage }, args);
			}
		}

		[Fact]
		public void TourPagesTheFocusedBoardThenMovesToTheNext()
		{
			// Negative intervals; the test drives the tour itself by calling OnTourTick.
			ShowroomPanel.Configuration.TourBoardInterval = -1;
			ShowroomPanel.Configuration.TourThumbnailsInterval = -1;
			using (ShowroomEnviroment env = Enviroment())
			{
				env.Controller.LoadFolderBoard(Folder("a", 23), false);
				env.Controller.LoadFolderBoard(Folder("b", 1), false);
				env.Controller.Boards.Formation = BoardCollection.FormationTypes.Colosseum;
				Board first = env.Controller.Boards[0], second = env.Controller.Boards[1];
				// Starting the tour focuses the first board.
				env.ToggleTour();
				Assert.True(env.IsTouring);
				Assert.Same(first, env.Controller.Boards.FocusedBoard);
				// The first tick shows page 1 of the 23-image board. After two more ticks no board
				// is focused, and the fourth focuses the second board.
				Call(env, "OnTourTick", env, EventArgs.Empty);
				Assert.Equal(1, first.ThumbnailsLevel);
				Call(env, "OnTourTick", env, EventArgs.Empty);
				Call(env, "OnTourTick", env, EventArgs.Empty);
				Assert.Null(env.Controller.Boards.FocusedBoard);
				Call(env, "OnTourTick", env, EventArgs.Empty);
				Assert.Same(second, env.Controller.Boards.FocusedBoard);
				env.ToggleTour();
				Assert.False(env.IsTouring);
			}
		}
		// The panel's folder tree, in its left column
		static GraphicTreeView Tree(ShowroomPanel panel)
		{
			// Single throws unless there is exactly one Panel among the panel's children and
			// exactly one tree inside it.
			return panel.Controls.OfType<Panel>().Single().Controls.OfType<GraphicTreeView>().Single();
		}

		// The node of a folder in the panel's own tree, reached from the drive root by expanding each folder on the way
		static TreeNode TreeNodeOf(ShowroomPanel panel, string path)
		{
			GraphicTreeView tree = Tree(panel);
			// Starts at the tree's first root node and expands each node before matching the next
			// name among its children.
			TreeNode node = ((TreeView)Field(tree, "tvDirectories")).Nodes[0];
			// Splitting on '/' with empty entries dropped turns a path such as /tmp/x/a into the
			// names tmp, x and a.
			foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				node.Expand();
				node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
			}
			return node;
		}

		[Fact]
		public void DoubleClickingAFolderOfTheLeftPanesTreeMakesItsBoard()
		{
			string a = Folder("a", 2);
			using (HostWindow host = new HostWindow())
			using (ShowroomPanel panel = new ShowroomPanel(host))
			{
				IntPtr handle = panel.Enviroment.Controller.Handle;
				GraphicTreeView tree = Tree(panel);
				TreeNode node = TreeNodeOf(panel, a);
				// The tree's double-click handler is invoked directly with a left-button,
				// two-click event for the folder's node.
				Call(tree, "OnNodeMouseDoubleClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
				WaitForBoards(panel.Enviroment.Controller, 1);
				Assert.Equal(new[] { "0", a }, panel.Enviroment.Controller.GetBoardKeys());
				Assert.Equal(2, panel.Enviroment.Controller.Boards[0].Thumbnails.Count);
			}
		}

		[Fact]
		public void AFolderDroppedWithTheRightButtonOffersTheTreeMenuWhichAddsItAndItsSubfolders()
		{
			string a = Folder("a", 1), b = Folder("a/b", 1), c = Folder("a/b/c", 1);
			using (HostWindow host = new HostWindow())
			using (ShowroomPanel panel = new ShowroomPanel(host))
			{
				ShowroomEnviroment env = panel.Enviroment;
				IntPtr handle = env.Controller.Handle;
				GraphicTreeView tree = Tree(panel);
				// GetNodeEventArgs builds the drag data for the node as a right-button drag;
				// dropping it on the environment opens the tree menu instead of loading the folder
				// at once.
				object data = Call(tree, "GetNodeEventArgs", TreeNodeOf(panel, a), MouseButtons.Right);
				Call(env, "HandleDrop", env, new DragEventArgs(new DataObject(data), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
				ContextMenuStrip menu = (ContextMenuStrip)Field(env, "treeContextMenu");
				Assert.True(menu.Visible);
				// Adding with subfolders loads a, then a/b, then a/b/c, in that order.
				menu.Items["treeAddSubfoldersMenuItem"].PerformClick();
				menu.Close();
				WaitForBoards(env.Controller, 3);
				Assert.Equal(new[] { "0", a, "0", b, "0", c }, env.Controller.GetBoardKeys());
			}
		}

			[Fact]
		public void CtrlSOpensTheFocusedBoardsFolderInExplorer()
		{
			// Climbs from the test binaries' folder to the first ancestor that holds the stub
			// shell programs.
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(dir.FullName, "stubs/Shell/Programs")))
				dir = dir.Parent;
			string log = Path.Combine(dir.FullName, "stubs/Shell/bin/programs/commandlines.txt");
			// Puts the stub programs first on PATH, so the program the showroom launches is found
			// there and its command line lands in the log read below.
			Environment.SetEnvironmentVariable("PATH", Path.Combine(dir.FullName, "stubs/Shell/Programs") + ":" + Environment.GetEnvironmentVariable("PATH"));
			string folder = Folder("explored", 1);
			using (ShowroomEnviroment env = Enviroment())
			{
				env.Controller.LoadFolderBoard(folder, false);
				env.Controller.Boards.Focus(env.Controller.Boards[0]);
				env.PerformKeyDown(new KeyEventArgs(Keys.Control | Keys.S));
			}
			// The launch is not awaited: poll for up to 100 × 50 ms = 5 s until the log mentions
			// the folder.
			for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains(folder)); i++) Thread.Sleep(50);
			Assert.Contains("explorer.exe " + folder, File.ReadAllLines(log));
		}
	}
}
