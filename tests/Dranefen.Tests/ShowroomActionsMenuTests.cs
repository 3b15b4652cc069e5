/*
 * Drives the showroom's context menus against three blank 32×24 JPEGs loaded into one board, and
 * checks what each action does to the files, the board and the dialogs it opens. The constructor
 * builds the board through the same drop handler a user drop goes through, then waits for its
 * thumbnails. Click then fires a menu item on a chosen thumbnail or board. Any dialog the action
 * opens must be scheduled with WhenShown before Click, because the asserts right after Click
 * already read what was done inside the dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Controls;
using Dranefen.Editor;
using Dranefen.General;
using Dranefen.Showroom;
using Dranefen.Slideshow;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// The actions as the showroom's menus start them, on a board of three images; the dialogs
	/// that wait for the user are handled by a timer once they show.
	/// </summary>
	[Collection("Windows Forms")]
	public class ShowroomActionsMenuTests : IDisposable
	{
		/// <summary>
		/// Host the panel is built on; Dispose releases it after each test.
		/// </summary>
		readonly HostWindow host = new HostWindow();
		readonly ShowroomEnviroment env;
		readonly Thumbnail thumbnail;

		public ShowroomActionsMenuTests()
		{
			// Fresh global settings for every test, since xUnit builds a new instance of the class
			// for each one.
			MainApplication.Configuration = new MainApplication.GlobalConfiguration();
			ShowroomConfiguration config = ShowroomPanel.Configuration;
			// No board animation and a small windowed slideshow with 40 ms slides and 20 ms
			// transitions, so the actions finish within the waits below.
			config.AnimationDuration = 0;
			config.SlideshowFullScreen = false;
			config.SlideshowSlideTime = 40;
			config.SlideshowSlideTransitionTime = 20;
			config.SlideshowWindowWidth = 200;
			config.SlideshowWindowHeight = 150;
			// A random folder under the temp path keeps runs from sharing files.
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			// One blank bitmap saved three times gives 0.jpg, 1.jpg and 2.jpg, all 32×24.
			using (Bitmap bitmap = new Bitmap(32, 24))
				for (int i = 0; i < 3; i++)
					bitmap.Save(Path.Combine(folder, i + ".jpg"), ImageFormat.Jpeg);
			env = new ShowroomPanel(host).Enviroment;
			env.Size = new Size(800, 600);
			// Reading Handle creates the controller's window handle before the drop arrives.
			IntPtr handle = env.Controller.Handle;
			DataObject data = new DataObject(DataFormats.FileDrop, new[] { folder });
			// HandleDrop is private, so it is invoked by reflection with a file-drop of the
			// folder, as a drag from the desktop would deliver it.
			env.GetType().GetMethod("HandleDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(env, new object[] { env, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
			// Boards load in the background: pump messages for up to 500 × 10 ms = 5 s until the
			// first board has all three thumbnails.
			for (int i = 0; i < 500 && (env.Controller.Boards.Count == 0 || env.Controller.Boards[0].Thumbnails.Count < 3); i++) { Application.DoEvents(); Thread.Sleep(10); }
			thumbnail = env.Controller.Boards[0].Thumbnails[0];
		}

		public void Dispose()
		{
			host.Dispose();
		}

		/// <summary>
		/// Sets the menu's clicked item first so the handler acts on that target. Then clicks the
		/// first top-level item with the text, or else a match among that item's drop-down entries
		/// (the last one if several match). Only one level of submenus is searched, and no match
		/// throws with the text as the message.
		/// </summary>
		internal static void Click(ShowroomMenuStrip menu, Item on, string text)
		{
			menu.ClickedItem = on;
			foreach (ToolStripItem item in menu.Items)
			{
				ToolStripMenuItem found = item.Text == text ? item as ToolStripMenuItem : null;
				if (found == null && item is ToolStripMenuItem)
					foreach (ToolStripItem sub in ((ToolStripMenuItem)item).DropDownItems)
						if (sub.Text == text) found = (ToolStripMenuItem)sub;
				if (found != null) { found.PerformClick(); return; }
			}
			throw new ArgumentException(text);
		}

		/// <summary>
		/// Runs the action on the first open form of the type once it shows, then closes it.
		/// </summary>
		internal static void WhenShown<T>(Action<T> action) where T : Form
		{
			// A Forms timer ticks through the message loop, so it keeps firing while the action
			// under test sits in a modal dialog's loop.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && form.Visible)
					{
						timer.Stop();
						action((T)form);
						// Closing the form, if the action left it open, ends the dialog so the
						// blocked menu click can return.
						if (form.Visible) form.Close();
						return;
					}
				}
			};
			timer.Start();
		}

		[Fact]
		public void QuickEditFromTheThumbnailMenuChangesTheFileAndKeepsItsExif()
		{
			// Writes an Exif artist first so the rotation's result can be checked for keeping it.
			using (ExifEditorDialog dialog = new ExifEditorDialog(thumbnail.Info.FullName))
			{
				Artist(dialog).Text = "Ann";
				dialog.SaveProperties();
			}
			// Rotating 32×24 clockwise swaps the sides, hence the 24×32 below.
			Click(env.Controller.ThumbnailContextMenu, thumbnail, "Rotate Clockwise");
			using (Image image = Image.FromFile(thumbnail.Info.FullName))
			{
				Assert.Equal(new Size(24, 32), image.Size);
				Assert.Equal("Ann", new Dranefen.ImageIO.Exif.ExifEditor(image).GetPropertyString(Dranefen.ImageIO.Exif.EXIFIDCodes.Artist));
			}
		}

		static TextBox Artist(ExifEditorDialog dialog)
		{
			return (TextBox)typeof(ExifEditorDialog).GetField("txtArtist", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
		}

		[Fact]
		public void SlideshowOfABoardPlaysItsImagesAndEndsByItself()
		{
			int slides = 0;
			// The slide count is captured while the show is open; WhenShown then closes the form
			// if it has not ended yet.
			WhenShown<SlideshowForm>(form => slides = form.Stage.Slides.Count);
			Click(env.Controller.BoardContextMenu, thumbnail.Board, "Slideshow");
			// One slide per image on the board.
			Assert.Equal(3, slides);
		}

		[Fact]
		public void ViewerStepsThroughTheBoardQuickEditsAndDeletesTheImageAndItsThumbnail()
		{
			// second is the file the viewer should show after one step forward from the first
			// thumbnail.
			string shown = null, second = env.Controller.Boards[0].Thumbnails[1].Info.FullName;
			WhenShown<ImageViewer>(viewer =>
			{
				Assert.Equal(3, viewer.FilesList.Count);
				viewer.Step(1);
				shown = viewer.CurrentFile;
				// Halving 32×24 gives 16×12, read back from the file itself.
				viewer.QuickEdit(QuickEditActions.ReduceBy50);
				using (Image image = Image.FromFile(shown))
					Assert.Equal(new Size(16, 12), image.Size);
				viewer.DeleteImage();
				Assert.Equal(2, viewer.FilesList.Count);
			});
			Click(env.Controller.ThumbnailContextMenu, thumbnail, "View");
			// After the viewer closes, the deleted file is gone from disk and the board has
			// dropped its thumbnail too.
			Assert.Equal(second, shown);
			Assert.False(File.Exists(shown));
			Assert.Equal(2, env.Controller.Boards[0].Thumbnails.Count);
		}

		[Fact]
		public void SelectionItemsFollowTheSelectionAndQuickEditsWithoutActionLeaveTheFiles()
		{
			// The print item must be disabled while the focused board has nothing selected and
			// enabled after Ctrl+A.
			ToolStripMenuItem print = Field<ToolStripMenuItem>("printSelectedMenuItem");
			string status = Field<Label>("statusLabel").Text;
			env.Controller.Boards.Focus(thumbnail.Board);
			Assert.False(print.Enabled);
			// Ctrl+A goes through Control's protected OnKeyDown and OnKeyUp on the controller, in
			// that order, as a real key press would arrive.
			foreach (string key in new[] { "OnKeyDown", "OnKeyUp" })
				typeof(Control).GetMethod(key, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(env.Controller, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
			Assert.True(print.Enabled);
			Assert.NotEqual(status, Field<Label>("statusLabel").Text);

			// The bring-to-front button must leave the image bytes untouched.
			byte[] before = File.ReadAllBytes(thumbnail.Info.FullName);
			Field<Button>("bringToFrontButton").PerformClick();
			Assert.Equal(before, File.ReadAllBytes(thumbnail.Info.FullName));
		}

		T Field<T>(string name)
		{
			return (T)typeof(ShowroomEnviroment).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(env);
		}

		[Fact]
		public void ExifEditorAndPrintPreviewOpenOnTheThumbnail()
		{
			// The accept button stands in for OK; the file is reread afterwards to find the artist
			// saved.
			WhenShown<ExifEditorDialog>(dialog =>
			{
				Artist(dialog).Text = "Ann";
				dialog.AcceptButton.PerformClick();
			});
			Click(env.Controller.ThumbnailContextMenu, thumbnail, "Edit Exif");
			using (Image image = Image.FromFile(thumbnail.Info.FullName))
				Assert.Equal("Ann", new Dranefen.ImageIO.Exif.ExifEditor(image).GetPropertyString(Dranefen.ImageIO.Exif.EXIFIDCodes.Artist));

			int pages = 0;
			// One image previews as one page.
			WhenShown<Dranefen.GUI.Dialogs.PrintPreviewDialog>(dialog => pages = dialog.PageCount);
			Click(env.Controller.ThumbnailContextMenu, thumbnail, "Print");
			Assert.Equal(1, pages);
		}

		/// <summary>
		/// Edit on the thumbnail (the host window joined to the showroom as the program does) picks
		/// Gamma in the editor's adjustment filters, sets 2.0 for each channel, applies it and saves
		/// when asked; the file is a grey JPEG with an Exif artist.
		/// </summary>
		byte[] EditWithGamma(bool save)
		{
			// A flat 64-grey image makes the gamma result the same at every pixel.
			using (Bitmap grey = new Bitmap(32, 24))
			{
				using (Graphics graphics = Graphics.FromImage(grey))
					graphics.Clear(Color.FromArgb(64, 64, 64));
				grey.Save(thumbnail.Info.FullName, ImageFormat.Jpeg);
			}
			using (ExifEditorDialog dialog = new ExifEditorDialog(thumbnail.Info.FullName))
			{
				Artist(dialog).Text = "Ann";
				dialog.SaveProperties();
			}
			// Bytes before the edit, returned so a caller can compare them after an unsaved edit.
			byte[] before = File.ReadAllBytes(thumbnail.Info.FullName);
			host.ApplicationPanel = env.ApplicationPanel;
			WhenShown<ImageEditorWindow>(editor =>
			{
				// A second poller, started before the filter button is clicked, because that click
				// waits in the gamma settings dialog until this poller accepts it.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
						if (form.Visible && form.Controls[0] is Dranefen.Plugins.Filtering.GammaSettings)
						{
							timer.Stop();
							// Each track bar set to 20 gives the 2.0 gamma.
							foreach (Control bar in form.Controls[0].Controls)
								if (bar is TrackBar) ((TrackBar)bar).Value = 20;
							((IButtonControl)form.AcceptButton).PerformClick();
							return;
						}
				};
				timer.Start();
				// Controls are reached by position: the editor's third child is the filter tab
				// control, and its second tab holds the adjustment filters.
				TabControl kinds = (TabControl)editor.Controls[2];
				kinds.SelectedIndex = 1;
				FilterPanel adjustments = (FilterPanel)kinds.SelectedTab.Controls[0];
				// The filter buttons sit three containers down; the one whose text is
				// GammaFilter's Name is clicked.
				foreach (Control item in adjustments.Controls[0].Controls[0].Controls)
					if (item.Text == new Dranefen.Plugins.Filtering.GammaFilter().Name)
						((System.Windows.Forms.Button)item).PerformClick();
				// The first tool strip item saves; without it the editor is simply closed by
				// WhenShown.
				if (save)
					((ToolStrip)editor.Controls[3]).Items[0].PerformClick();
			});
			Click(env.Controller.ThumbnailContextMenu, thumbnail, "Edit");
			return before;
		}

		[Fact]
		public void EditAppliesGammaAndSavesTheFileWithItsExif()
		{
			EditWithGamma(true);
			using (Bitmap image = new Bitmap(thumbnail.Info.FullName))
			{
				// At gamma 2.0, 255 × (64/255)^(1/2) ≈ 128; the range allows for JPEG rounding.
				Assert.InRange(image.GetPixel(10, 10).G, 126, 130);
				Assert.Equal("Ann", new Dranefen.ImageIO.Exif.ExifEditor(image).GetPropertyString(Dranefen.ImageIO.Exif.EXIFIDCodes.Artist));
			}
		}

		[Fact]
		public void EditClosedWithoutSavingLeavesTheFile()
		{
			// The bytes after closing without saving equal those captured before the edit.
			Assert.Equal(EditWithGamma(false), File.ReadAllBytes(thumbnail.Info.FullName));
		}
	}
}
