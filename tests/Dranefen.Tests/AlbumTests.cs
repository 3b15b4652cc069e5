/*
 * Exercises the album model, its XML-backed manager, and the forms and showroom that use them, end
 * to end on real temporary files. Each test gets its own folder under the temp path, which the
 * constructor creates and Dispose deletes with everything in it. The constructor also resets the
 * static configuration so one test's settings don't carry over to the next. Private fields and
 * handlers of the forms are reached by reflection through Get and Invoke. The showroom tests build
 * an environment whose window handles already exist, send drops through its private drop handler,
 * and pump messages until the controller's background loading has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlbumShowroom;
using Dranefen.General;
using Dranefen.GUI;
using Dranefen.Showroom;
using Dranefen.Showroom.Albums;
using ShowroomInteraction;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// xUnit never runs tests of one collection in parallel. That matters here because the
	/// constructor writes static configuration that the dialog tests in the same collection also
	/// run under.
	/// </summary>
	[Collection("Windows Forms")]
	public class AlbumTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so each test gets a fresh, uniquely named
		/// folder.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "albums-" + Guid.NewGuid().ToString("N"));

		public AlbumTests()
		{
			Directory.CreateDirectory(folder);
			// Every test starts from a fresh global configuration. The two showroom settings are
			// set again each time, with a zero animation duration so moves finish at once.
			MainApplication.Configuration = new MainApplication.GlobalConfiguration();
			ShowroomPanel.Configuration.AskTransferFiles = false;
			ShowroomPanel.Configuration.AnimationDuration = 0;
		}

		public void Dispose()
		{
			// The recursive delete removes the images, album files and subfolders a test wrote. It
			// throws if a file in the folder is still open.
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Subscribes to all four album events and logs each one as text. An entry whose sender is
		/// not the album is logged as "?", so comparing the whole log also checks every sender.
		/// </summary>
		private static List<string> Record(Album album)
		{
			List<string> log = new List<string>();
			album.ImageAdded += (s, e) => log.Add((s == album ? "+" : "?") + e.GetImagePath());
			album.ImageRemoved += (s, e) => log.Add((s == album ? "-" : "?") + e.GetImagePath());
			album.ImagesCleared += (s, e) => log.Add(s == album ? "clear" : "?");
			album.AlbumChanged += (s, e) => log.Add(s == album ? "changed" : "?");
			return log;
		}

		[Fact]
		public void ImagesAnnounceEachChangeWithTheAlbumAsSender()
		{
			Album album = new Album("Trip", "Summer");
			List<string> log = Record(album);

			album.Images.Add("b.jpg");
			album.Images.Insert(0, "a.jpg");
			album.Images.Remove("b.jpg");
			album.Title = "Holiday";
			album.Images.Clear();

			// Insert raises ImageAdded just as Add does, and a title change raises only
			// AlbumChanged. Clear raises a single ImagesCleared rather than one removal per image.
			Assert.Equal(new[] { "+b.jpg", "+a.jpg", "-b.jpg", "changed", "clear" }, log);
			Assert.Equal("Holiday", album.Title);
		}

		[Fact]
		public void ValidateListDropsTheFilesThatAreGone()
		{
			string kept = Path.Combine(folder, "kept.jpg");
			string gone = Path.Combine(folder, "gone.jpg");
			File.WriteAllText(kept, "x");
			Album album = new Album("A", "");
			album.Images.Add(gone);
			album.Images.Add(kept);
			// Recording starts after the adds, so the log holds only what ValidateList does: one
			// removal for the file that was never written, while the existing one stays.
			List<string> log = Record(album);

			album.Images.ValidateList();

			Assert.Equal(new[] { kept }, album.Images);
			Assert.Equal(new[] { "-" + gone }, log);
		}

		[Fact]
		public void IndexFollowsThePositionInTheList()
		{
			AlbumsList albums = new AlbumsList();
			Album first = new Album("1", ""), second = new Album("2", ""), third = new Album("3", "");
			// An album outside any list has index -1. Inserting at 0 shifts the two albums already
			// added to 1 and 2. Removing the first album resets it to -1 and closes the gap.
			Assert.Equal(-1, first.Index);
			albums.Add(first);
			albums.Add(second);
			albums.Insert(0, third);
			Assert.Equal(new[] { 1, 2, 0 }, new[] { first.Index, second.Index, third.Index });

			albums.Remove(first);
			Assert.Equal(new[] { -1, 1, 0 }, new[] { first.Index, second.Index, third.Index });
		}

		[Fact]
		public void ManagerKeepsEveryAlbumChangeInItsFile()
		{
			// The sub folder does not exist yet, so the file can only be read back later if saving
			// creates it.
			string file = Path.Combine(folder, "sub", "Albums.xml");
			AlbumsManager manager = new AlbumsManager(file);
			Assert.Empty(manager.Albums);
			manager.CreateAlbum("Empty");
			Album album = manager.CreateAlbum("Trip");
			album.Images.Add(@"C:\b.jpg");
			album.Images.Insert(0, "/a.jpg");
			album.Description = "Summer & sea";

			// No save call is made anywhere. A second manager reading the same file still sees
			// both albums, the inserted image first, the mixed path styles as given and the
			// ampersand intact, so each change was written as it happened.
			AlbumsList loaded = new AlbumsManager(file).Albums;

			Assert.Equal(2, loaded.Count);
			Assert.Equal("Trip", loaded[1].Title);
			Assert.Equal(1, loaded[1].Index);
			Assert.Equal("Summer & sea", loaded[1].Description);
			Assert.Equal(new[] { "/a.jpg", @"C:\b.jpg" }, loaded[1].Images);
			Assert.Empty(loaded[0].Images);
		}

		[Fact]
		public void AlbumsPanelListsTheSavedAlbumsAndFollowsTheirTitles()
		{
			string file = Path.Combine(folder, "Albums.xml");
			new AlbumsManager(file).CreateAlbum("One");
			// The second manager loads what the first one wrote and adds Two after One, so the
			// panel lists both.
			new AlbumsManager(file).CreateAlbum("Two");

			using (AlbumShowroomControl panel = new AlbumShowroomControl(file))
			{
				ListBox list = Get<ListBox>(panel, "albumsListBox");
				Assert.Equal(new[] { "One", "Two" }, list.Items.Cast<string>());
				// The list box follows the album's title change without any call on the panel.
				panel.Manager.Albums[1].Title = "Second";
				Assert.Equal(new[] { "One", "Second" }, list.Items.Cast<string>());
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AlbumFormChangesTheAlbumOnlyOnOk(bool ok)
		{
			Album album = new Album("Trip", "Summer");
			album.Images.Add("a.jpg");
			album.Images.Add("b.jpg");
			List<string> log = Record(album);

			using (AlbumForm form = new AlbumForm(album))
			{
				Get<TextBox>(form, "titleTextBox").Text = "Holiday";
				ListBox images = Get<ListBox>(form, "imagesListBox");
				Assert.Equal(new[] { "a.jpg", "b.jpg" }, images.Items.Cast<string>());
				images.Items.Add("c.jpg");
				// With the first row selected, the private remove handler takes a.jpg off the
				// form's own list only.
				images.SelectedIndex = 0;
				typeof(AlbumForm).GetMethod("OnRemoveImagesClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(form, new object[] { null, EventArgs.Empty });
				if (ok)
					typeof(AlbumForm).GetMethod("OnOkClick", BindingFlags.Instance | BindingFlags.NonPublic)
						.Invoke(form, new object[] { null, EventArgs.Empty });
			}

			if (ok)
			{
				// On OK the album is changed in this order: the title, then removed images, then
				// added images.
				Assert.Equal(new[] { "changed", "-a.jpg", "+c.jpg" }, log);
				Assert.Equal(new[] { "b.jpg", "c.jpg" }, album.Images);
				Assert.Equal("Holiday", album.Title);
			}
			else
			{
				// Without OK, disposing the form leaves both the images and the title as they
				// were, and no event fires.
				Assert.Empty(log);
				Assert.Equal("Trip", album.Title);
			}
		}

		[Fact]
		public void FolderNodesListTheSubfoldersInOrder()
		{
			Directory.CreateDirectory(Path.Combine(folder, "b", "deep"));
			Directory.CreateDirectory(Path.Combine(folder, "a"));
			FolderTreeNode root = new FolderTreeNode(folder);

			// The expected order is a then b, though b was created first. b's nested folder is
			// loaded as its child, while a has none.
			Assert.Equal(2, root.Nodes.Count);
			FolderTreeNode a = (FolderTreeNode)root.Nodes[0], b = (FolderTreeNode)root.Nodes[1];
			Assert.Equal(Path.Combine(folder, "a"), a.LogicalNode.Path);
			Assert.Equal(Path.Combine(folder, "b"), b.LogicalNode.Path);
			Assert.Empty(a.Nodes);
			Assert.Equal(Path.Combine(folder, "b", "deep"), ((FolderTreeNode)b.Nodes[0]).LogicalNode.Path);
		}

		/// <summary>
		/// Writes count blank 32x24 PNG files named after the folder plus an index, for example
		/// a0.png and a1.png for Images("a", 2), and returns the folder's full path.
		/// </summary>
		private string Images(string name, int count)
		{
			string dir = Directory.CreateDirectory(Path.Combine(folder, name)).FullName;
			using (Bitmap bitmap = new Bitmap(32, 24))
				for (int i = 0; i < count; i++)
					bitmap.Save(Path.Combine(dir, name + i + ".png"), ImageFormat.Png);
			return dir;
		}

		private static ShowroomEnviroment Enviroment(string albumsFile)
		{
			ShowroomEnviroment env = new ShowroomEnviroment();
			env.Size = new Size(800, 600);
			env.SetAlbumControl(new AlbumShowroomControl(albumsFile));
			// Reading Handle makes the environment and then its controller create their window
			// handles now, so calls marshalled onto this thread can run. The values themselves are
			// discarded.
			IntPtr handle = env.Handle;
			handle = env.Controller.Handle;
			env.Controller.Boards.AnimationDuration = 0;
			return env;
		}

		private static void Drop(ShowroomEnviroment env, object data)
		{
			// Calls the private drop handler directly, with the environment as sender and the
			// payload wrapped in a DataObject offering Copy, in place of a real drag.
			typeof(ShowroomEnviroment).GetMethod("HandleDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(env,
				new object[] { env, new DragEventArgs(new DataObject(data), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
		}

		/// <summary>
		/// Runs a step that loads boards on the controller's thread and pumps messages until that
		/// thread has ended (it waits on this thread to hide the progress), then counts the boards.
		/// </summary>
		private static void Load(ShowroomEnviroment env, Action step, int boards)
		{
			Thread worker = null;
			// The handler records the thread it ran on. The loop below then waits for that thread
			// to end, not just for the event.
			EventHandler completed = (s, e) => worker = Thread.CurrentThread;
			env.Controller.WorkCompleted += completed;
			step();
			// The wait is capped at 1000 rounds of 10 ms, about ten seconds. If WorkCompleted
			// never fires, the loop runs out and the board count below decides the test.
			for (int i = 0; i < 1000 && (worker == null || worker.IsAlive); i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			env.Controller.WorkCompleted -= completed;
			Assert.Equal(boards, env.Controller.Boards.Count);
		}

		[Fact]
		public void DroppedAlbumsAndFolderNodesBecomeBoardsRestoredAtTheNextStart()
		{
			string a = Images("a", 1), b = Images("b", 1);
			string file = Path.Combine(folder, "Albums.xml");
			AlbumsManager manager = new AlbumsManager(file);
			manager.CreateAlbum("Empty");
			manager.CreateAlbum("Trip").Images.Add(Path.Combine(a, "a0.png"));

			using (ShowroomEnviroment env = Enviroment(file))
			{
				// Index 1 is Trip, the album holding an image. Dropping it gives exactly one
				// board, and the folder node for b then adds a second.
				Load(env, () => Drop(env, new GraphicImagesList { new GraphicImage(env.GetAlbumControl().Manager.Albums[1]) }), 1);
				GraphicTreeNodeSelectionCollection nodes = new GraphicTreeNodeSelectionCollection { new FolderTreeNode(b) };
				MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
				Load(env, () => Drop(env, new GraphicTreeDragNodeEventArgs(nodes[0], nodes, left)), 2);
				Assert.Equal("Trip", env.Controller.Boards[0].Title);
				Assert.Equal(1, env.Controller.Boards[0].Thumbnails.Count);
				env.SaveShowroomEnviroment();
			}
			// The keys saved in the static configuration are the ones the controller reports after
			// a restart, and Trip comes back as the first board's album.
			Assert.Equal(new[] { "1", "1", "0", b }, ShowroomPanel.Configuration.LoadedBoards);

			using (ShowroomEnviroment env = Enviroment(file))
			{
				Load(env, env.LoadShowroomEnviroment, 2);
				Assert.Equal("Trip", env.Controller.GetBoardAlbum(env.Controller.Boards[0]).Title);
				Assert.Equal(new[] { "1", "1", "0", b }, env.Controller.GetBoardKeys());
			}
		}

		[Fact]
		public void PastedThumbnailsJoinTheAlbumAndLeaveTheAlbumTheyAreMovedFrom()
		{
			string a = Images("a", 2);
			string file = Path.Combine(folder, "Albums.xml");
			using (ShowroomEnviroment env = Enviroment(file))
			{
				ShowroomController c = env.Controller;
				Album first = env.GetAlbumControl().Manager.CreateAlbum("First"), second = env.GetAlbumControl().Manager.CreateAlbum("Second");
				c.LoadFolderBoard(a, false);
				c.LoadAlbumBoard(first, false);
				c.LoadAlbumBoard(second, false);
				// Boards are indexed in the order they were loaded.
				Board folderBoard = c.Boards[0], firstBoard = c.Boards[1], secondBoard = c.Boards[2];

				folderBoard.Thumbnails.SelectAll();
				c.SetCopyMode(true);
				// In copy mode the pasted images join the first album under their original paths,
				// the folder board keeps its two thumbnails, and the files stay on disk.
				c.PasteOnBoard(firstBoard);
				string[] images = { Path.Combine(a, "a0.png"), Path.Combine(a, "a1.png") };
				Assert.Equal(images, first.Images);
				Assert.Equal(2, firstBoard.Thumbnails.Count);
				Assert.Equal(2, folderBoard.Thumbnails.Count);
				Assert.True(File.Exists(images[0]) && File.Exists(images[1]));

				folderBoard.Thumbnails.ClearSelection();
				firstBoard.Thumbnails.SelectAll();
				c.SetCopyMode(false);
				// In move mode, pasting the first board's thumbnails takes the images out of the
				// first album and puts them into the second, in the same order.
				c.PasteOnBoard(secondBoard);
				Assert.Empty(first.Images);
				Assert.Equal(images, second.Images);
				Assert.Equal(new[] { 0, 2 }, new[] { firstBoard.Thumbnails.Count, secondBoard.Thumbnails.Count });
			}
			// After the environment is disposed, the file read directly still lists the moved
			// images under the second album, at index 1.
			Assert.Equal(new[] { Path.Combine(a, "a0.png"), Path.Combine(a, "a1.png") }, AlbumsList.Load(file)[1].Images);
		}

		private static T Get<T>(object owner, string name)
		{
			// Reads a private instance field by name. If the field is renamed, GetField returns
			// null and the call fails with a NullReferenceException rather than a clear message.
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}
	}
}
