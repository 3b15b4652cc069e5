/*
 * Drives photo upload end to end against a local HTTP service that writes what it receives into a
 * temp folder. StartService starts the service and points the static settings file and panel
 * configuration at it, SignIn goes through the account dialog, and the tests then open
 * UploadPhotosDialog or the showroom's thumbnail menu and read back photos.txt and the stored
 * files. Because that configuration is static, StartService must run before any sign-in or dialog
 * in each test, and the "Windows Forms" collection keeps these tests from running alongside the
 * other classes that share it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.Flickr;
using Dranefen.General;
using Dranefen.Showroom;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class FlickrTests
	{
		/// <summary>
		/// A stand-in service in a temp folder and a Flickr configuration pointing at it, saved in the
		/// same folder.
		/// </summary>
		internal static Stubs.Flickr.FlickrService StartService(out string root)
		{
			// A random folder per call keeps each test's service data and settings apart.
			root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			int port = UpdateTests.FreePort();
			var service = new Stubs.Flickr.FlickrService(root, port);
			service.Start();
			// The settings file sits in the same folder, so FlickrConfiguration.Load reads back
			// what sign-in saved.
			FlickrConfiguration.SettingsFile = Path.Combine(root, "FlickrConfiguration.xml");
			FlickrPanel.Configuration = new FlickrConfiguration { ServiceAddress = "http://127.0.0.1:" + port + "/" };
			return service;
		}

		static void Call(object owner, string method)
		{
			// The handler is invoked with the owner as sender, as a real button click would call
			// it.
			owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(owner, new object[] { owner, EventArgs.Empty });
		}

		/// <summary>
		/// Signs USER in through the account dialog and confirms it, as the user would.
		/// </summary>
		internal static void SignIn(string user)
		{
			using (var dialog = new AccountChooseDialog())
			{
				var box = (TextBox)typeof(AccountChooseDialog).GetField("userNameBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				box.Text = user;
				// Sign-in must run before OK, which sets the dialog result asserted below.
				Call(dialog, "signInButton_Click");
				Call(dialog, "okButton_Click");
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
			}
		}

		internal static string Picture(string folder, string name)
		{
			string path = Path.Combine(folder, name);
			// A real 8 by 8 PNG is written so the uploaded bytes can be compared with the file.
			using (var bitmap = new System.Drawing.Bitmap(8, 8))
				bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
			return path;
		}

		[Fact]
		public void SignedInAccountUploadsThePhotosWithTheirTitlesAndTheDialogClosesWithOk()
		{
			string root;
			using (StartService(out root))
			{
				SignIn("anna");
				// Loading from disk shows that sign-in saved the current user, not only the
				// in-memory configuration.
				Assert.Equal("anna", FlickrConfiguration.Load().CurrentUser);
				Assert.False(string.IsNullOrEmpty(FlickrPanel.Configuration.CurrentUserToken));
				string folder = Directory.CreateDirectory(Path.Combine(root, "pictures")).FullName;
				var photos = new[]
				{
					new PhotoUploadDetails(Picture(folder, "lake.png"), "lake", "a lake"),
					new PhotoUploadDetails(Picture(folder, "hill.png"), "hill", ""),
				};
				using (var dialog = new UploadPhotosDialog(photos, 3))
				{
					// Modal as in the program: it closes itself once every photo is uploaded
					Assert.Equal(DialogResult.OK, dialog.ShowDialog());
				}
				// Each line is tab-separated: id, user, title, description and file name; the
				// empty description of the second photo leaves two adjacent tabs.
				Assert.Equal(new[] { "1\tanna\tlake\ta lake\tlake.png", "2\tanna\thill\t\thill.png" },
					File.ReadAllLines(Path.Combine(root, "photos.txt")));
				// The service stores each photo under its id with the original extension.
				Assert.Equal(File.ReadAllBytes(photos[1].FileName), File.ReadAllBytes(Path.Combine(root, "2.png")));
			}
		}

		[Fact]
		public void WithoutASignedInAccountNothingIsUploaded()
		{
			string root;
			using (StartService(out root))
			{
				string picture = Picture(root, "lake.png");
				Assert.False(FlickrPanel.Configuration.AreUsersExist(true));
				// With no account, the constructor throws before any upload starts, so no
				// photos.txt appears.
				Assert.Throws<UserTokenNotFoundException>(() =>
					new UploadPhotosDialog(new[] { new PhotoUploadDetails(picture, "lake", "") }, 3));
				Assert.False(File.Exists(Path.Combine(root, "photos.txt")));
			}
		}

		[Fact]
		public void ARejectedTokenLeavesTheDialogOpenListingThePhoto()
		{
			string root;
			using (StartService(out root))
			{
				// An account whose token the service never issued.
				FlickrPanel.Configuration.Accounts.Add(new FlickrConfiguration.Account { UserName = "bob", Token = "forged" });
				FlickrPanel.Configuration.CurrentUser = "bob";
				using (var dialog = new UploadPhotosDialog(new[] { new PhotoUploadDetails(Picture(root, "lake.png"), "lake", "") }, 2))
				{
					var status = (Label)typeof(UploadPhotosDialog).GetField("statusLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
					string shown = null;
					// The 20-second limit closes the dialog even if the message never appears, so
					// the test cannot hang.
					DateTime end = DateTime.Now.AddSeconds(20);
					using (var timer = new Timer { Interval = 100 })
					{
						// The dialog stays open after a failure: the timer reads it and closes it
						timer.Tick += delegate
						{
							// The timer ticks on the UI thread inside the modal loop of
							// ShowDialog.
							if (status.Text.Contains("not uploaded") || DateTime.Now > end)
							{
								timer.Stop();
								shown = status.Text;
								dialog.Close();
							}
						};
						timer.Start();
						dialog.ShowDialog();
					}
					Assert.StartsWith("1 of 1 photos were not uploaded", shown);
				}
				Assert.False(File.Exists(Path.Combine(root, "photos.txt")));
			}
		}

		[Fact]
		public void ThumbnailMenuUploadsTheSelectedImagesOrElseTheClickedOneUnderTheirNames()
		{
			string root;
			// The showroom reads the global configuration, so a fresh one is set before it is
			// built.
			MainApplication.Configuration = new MainApplication.GlobalConfiguration();
			using (StartService(out root))
			using (var showroom = new ShowroomEnviroment { Size = new Size(800, 600) })
			{
				SignIn("anna");
				// Reading Handle forces the controller's window handle to be created.
				IntPtr handle = showroom.Controller.Handle;
				string folder = Directory.CreateDirectory(Path.Combine(root, "pictures")).FullName;
				foreach (string name in new[] { "a.png", "b.png", "c.png" })
					Picture(folder, name);
				Board board = new Board(showroom.Controller);
				board.Thumbnails.LoadFromFileList(folder, new[] { "*.png" });
				showroom.Controller.Boards.Add(board);
				var menu = (ShowroomMenuStrip)typeof(ShowroomEnviroment).GetField("thumbnailMenuStrip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(showroom);
				object item = typeof(ShowroomEnviroment).GetField("thumbnailFlickrMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(showroom);
				MethodInfo upload = typeof(ShowroomEnviroment).GetMethod("OnFlickrUploadClick", BindingFlags.Instance | BindingFlags.NonPublic);
				// With nothing selected, the clicked thumbnail, b, is the one uploaded.
				menu.ClickedItem = board.Thumbnails[1];
				upload.Invoke(showroom, new[] { item, EventArgs.Empty });
				// Once thumbnails are selected, they are uploaded in place of the clicked one,
				// which adds a then c.
				board.Thumbnails[0].Selected = board.Thumbnails[2].Selected = true;
				upload.Invoke(showroom, new[] { item, EventArgs.Empty });
				// The third field of each line is the title, taken from the file name without
				// extension.
				Assert.Equal(new[] { "b", "a", "c" }, File.ReadAllLines(Path.Combine(root, "photos.txt")).Select(l => l.Split('\t')[2]));
			}
		}
	}
}
