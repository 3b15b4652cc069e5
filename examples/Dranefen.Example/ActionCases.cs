using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.BatchProcessor;
using Dranefen.Editor;
using Dranefen.Showroom;
using Dranefen.Slideshow;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// slideshow [fullscreen] FILES...: plays the images with random transitions and their
		/// names as text, as the showroom starts it; prints how long it played.
		/// </summary>
		static int SlideshowCase(string[] args)
		{
			bool fullScreen = args.Length > 0 && args[0] == "fullscreen";
			using (SlideshowForm form = new SlideshowForm())
			{
				SlideshowStage stage = form.Stage;
				form.Size = new Size(640, 480);
				stage.StageSize = fullScreen ? Screen.PrimaryScreen.Bounds.Size : stage.Size;
				stage.InitializeEngine();
				foreach (string path in args)
				{
					if (path == "fullscreen")
						continue;
					Slide slide = new Slide { ImagePath = path, Text = path, Time = 1000, TransitionTime = 500 };
					slide.SetImageTransitionType(TransitionType.Random);
					slide.SetTextTransitionType(TransitionType.LeftEntrance);
					stage.Slides.Add(slide);
				}
				AutoClose(form);
				form.AttachStage();
				Stopwatch clock = Stopwatch.StartNew();
				stage.Play();
				form.ShowSlideshow(null, fullScreen);
				Console.WriteLine("{0} slides, played {1:0.0} s, ended at slide {2}", stage.Slides.Count, clock.ElapsedMilliseconds / 1000.0, stage.CurrentIndex);
			}
			return 0;
		}

		/// <summary>
		/// quickedit ACTION FILES...: applies rotate, rotateleft, flipx, flipy, 800x600, half,
		/// double, brightness, levels or noise to the files; prints the answer and the new sizes.
		/// </summary>
		static int QuickEditCase(string[] args)
		{
			IBatchAction action;
			switch (args[0])
			{
				case "rotate": action = new RotateFlipBatchAction(RotateFlipType.Rotate90FlipNone); break;
				case "rotateleft": action = new RotateFlipBatchAction(RotateFlipType.Rotate270FlipNone); break;
				case "flipx": action = new RotateFlipBatchAction(RotateFlipType.RotateNoneFlipX); break;
				case "flipy": action = new RotateFlipBatchAction(RotateFlipType.Rotate180FlipX); break;
				case "800x600": action = new ResizeBatchAction(800, 600); break;
				case "half": action = new ResizeBatchAction(0.5f); break;
				case "double": action = new ResizeBatchAction(2f); break;
				default: action = new AutoFixBatchAction((AutoFixType)Enum.Parse(typeof(AutoFixType), args[0], true)); break;
			}
			string[] files = new string[args.Length - 1];
			Array.Copy(args, 1, files, 0, files.Length);
			using (BatchProcessDialog dialog = new BatchProcessDialog(files, new IBatchAction[] { action }))
				Console.WriteLine(dialog.ShowDialog());
			foreach (string file in files)
			{
				using (Image image = Image.FromFile(file))
					Console.WriteLine("{0}: {1}x{2}", file, image.Width, image.Height);
			}
			return 0;
		}

		/// <summary>
		/// exifedit FILE: opens the Exif editor on the file; prints the answer.
		/// </summary>
		static int ExifEditCase(string[] args)
		{
			using (ExifEditorDialog dialog = new ExifEditorDialog(args[0]))
			{
				AutoClose(dialog);
				Console.WriteLine(dialog.ShowDialog());
			}
			return ExifCase(args);
		}

		/// <summary>
		/// viewer FILES...: shows the first file in the image viewer, stepping through all; prints
		/// each request of its commands (delete, edit, quick edit, slideshow) and the file shown last.
		/// </summary>
		static int ViewerCase(string[] args)
		{
			using (ImageViewer viewer = new ImageViewer())
			{
				viewer.ImageDeleteRequest += (s, e) => Console.WriteLine("delete " + e.FileInfo.FullName);
				viewer.ImageEditRequest += (s, e) => Console.WriteLine("edit " + e.FileInfo.FullName);
				viewer.ImageQuickEditRequest += (s, e) => Console.WriteLine(e.Action + " " + e.FileInfo.FullName);
				viewer.StartSlideshowRequest += (s, e) => Console.WriteLine("slideshow from " + e.FileInfo.FullName);
				viewer.FilesList = new List<string>(args);
				viewer.LoadImage(args[0]);
				AutoClose(viewer);
				viewer.ShowDialog();
				Console.WriteLine("shown last: " + viewer.CurrentFile);
			}
			return 0;
		}
	}
}
