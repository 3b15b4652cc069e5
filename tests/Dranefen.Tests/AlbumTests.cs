using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlbumShowroom;
using App.Showroom.AlbumForms;
using Dranefen.GUI;
using Dranefen.Showroom.Albums;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class AlbumTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "albums-" + Guid.NewGuid().ToString("N"));

		public AlbumTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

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
			string file = Path.Combine(folder, "sub", "Albums.xml");
			AlbumsManager manager = new AlbumsManager(file);
			Assert.Empty(manager.Albums);
			manager.CreateAlbum("Empty");
			Album album = manager.CreateAlbum("Trip");
			album.Images.Add(@"C:\b.jpg");
			album.Images.Insert(0, "/a.jpg");
			album.Description = "Summer & sea";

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
			new AlbumsManager(file).CreateAlbum("Two");

			using (AlbumShowroomControl panel = new AlbumShowroomControl(file))
			{
				ListBox list = Get<ListBox>(panel, "albumsListBox");
				Assert.Equal(new[] { "One", "Two" }, list.Items.Cast<string>());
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
				images.SelectedIndex = 0;
				typeof(AlbumForm).GetMethod("OnRemoveImagesClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(form, new object[] { null, EventArgs.Empty });
				if (ok)
					typeof(AlbumForm).GetMethod("OnOkClick", BindingFlags.Instance | BindingFlags.NonPublic)
						.Invoke(form, new object[] { null, EventArgs.Empty });
			}

			if (ok)
			{
				Assert.Equal(new[] { "changed", "-a.jpg", "+c.jpg" }, log);
				Assert.Equal(new[] { "b.jpg", "c.jpg" }, album.Images);
				Assert.Equal("Holiday", album.Title);
			}
			else
			{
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

			Assert.Equal(2, root.Nodes.Count);
			FolderTreeNode a = (FolderTreeNode)root.Nodes[0], b = (FolderTreeNode)root.Nodes[1];
			Assert.Equal(Path.Combine(folder, "a"), a.LogicalNode.Path);
			Assert.Equal(Path.Combine(folder, "b"), b.LogicalNode.Path);
			Assert.Empty(a.Nodes);
			Assert.Equal(Path.Combine(folder, "b", "deep"), ((FolderTreeNode)b.Nodes[0]).LogicalNode.Path);
		}

		private static T Get<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}
	}
}
