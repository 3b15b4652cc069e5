/*
 * Drives MainApplication's static helpers. The exception dialog is answered by a Windows Forms
 * timer that fires inside the modal loop. Temp file names are checked against the
 * UseSameFolderForTempFiles setting, and the print preview is checked by rendering pages and
 * sampling pixels. The class joins the Windows Forms collection because its tests share static
 * application state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.General.Forms;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class MainApplicationTests
	{
		[Theory]
		[InlineData("btnAbort", true)]
		[InlineData("btnContinue", false)]
		public void ShowExceptionDialogReportsWhetherTheUserAborted(string button, bool aborted)
		{
			string shown = null;
			// ShowExceptionDialog blocks in a modal loop, so this timer's Tick, raised by that
			// loop on this thread, finds the open ExceptionDialog, records its message and presses
			// the button.
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				timer.Stop();
				Form dialog = null;
				foreach (Form form in Application.OpenForms)
					if (form is ExceptionDialog)
						dialog = form;
				shown = dialog.Controls.Find("lblMessage", true)[0].Text;
				((IButtonControl)dialog.Controls.Find(button, true)[0]).PerformClick();
			};
			timer.Start();

			// Starts opposite to the expected answer, so the assertion shows that the dialog wrote
			// the ref argument.
			bool requestedAbort = !aborted;
			MainApplication.ShowExceptionDialog(new IOException("disk full"), ref requestedAbort);

			Assert.Equal("disk full", shown);
			Assert.Equal(aborted, requestedAbort);
		}

		[Theory]
		[InlineData(false, false)]
		[InlineData(false, true)]
		[InlineData(true, false)]
		[InlineData(true, true)]
		public void TempFileNamesFollowUseSameFolderForTempFiles(bool sameFolder, bool withSource)
		{
			// The source's folder is never created. With both options set, the name only has to
			// extend the source path. In the other cases a real file must appear in the temp
			// folder.
			string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "photo.jpg");
			MainApplication.Configuration.UseSameFolderForTempFiles = sameFolder;
			try
			{
				string name = withSource ? MainApplication.GetTempFileName(source) : MainApplication.GetTempFileName();
				if (sameFolder && withSource)
				{
					Assert.StartsWith(source, name);
					Assert.NotEqual(source, name);
				}
				else
				{
					Assert.Equal(Path.GetFullPath(Path.GetTempPath()).TrimEnd(Path.DirectorySeparatorChar), Path.GetDirectoryName(name));
					Assert.True(File.Exists(name));
					File.Delete(name);
				}
			}
			finally
			{
				// Configuration is shared static state, so the default is restored even when an
				// assertion fails.
				MainApplication.Configuration.UseSameFolderForTempFiles = false;
			}
		}

		[Fact]
		public void PrintPreviewShowsOneImageAPage()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			List<string> paths = new List<string>();
			foreach (Color color in new Color[] { Color.Red, Color.Blue })
			{
				using (Bitmap bitmap = new Bitmap(40, 30))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
						graphics.Clear(color);
					paths.Add(Path.Combine(folder, color.Name + ".png"));
					bitmap.Save(paths[paths.Count - 1]);
				}
			}

			Dranefen.GUI.Dialogs.PrintPreviewDialog preview = MainApplication.PrintPreviewDialog;
			using (Bitmap green = new Bitmap(10, 10))
			{
				using (Graphics graphics = Graphics.FromImage(green))
					graphics.Clear(Color.Lime);
				preview.SetImage(green);
				Assert.Equal(1, preview.PageCount);
				Assert.Equal(Color.Lime.ToArgb(), CentreOf(preview, 0));
			}

			// A list of paths gives one page per file, in list order, and replaces the single
			// image set before.
			preview.SetImage(paths);
			Assert.Equal(2, preview.PageCount);
			Assert.Equal(Color.Red.ToArgb(), CentreOf(preview, 0));
			Assert.Equal(Color.Blue.ToArgb(), CentreOf(preview, 1));
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Pixel (5, 5) must be white page margin and the centre must be the image's colour, so the
		/// image is drawn inside the margin.
		/// </summary>
		static int CentreOf(Dranefen.GUI.Dialogs.PrintPreviewDialog preview, int page)
		{
			using (Bitmap bitmap = preview.RenderPage(page))
			{
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
				return bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2).ToArgb();
			}
		}
	}
}
