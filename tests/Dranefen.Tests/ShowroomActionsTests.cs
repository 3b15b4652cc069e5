/*
 * Exercises the slideshow and batch-processing pieces directly, without the showroom: slide timing
 * and rendering, the transition presets, the slide list's change events, the batch rotate, resize
 * and auto-fix actions, the batch dialog over real files, and the Exif editor dialog. Each test
 * makes its own files under a fresh temp folder through Folder and File. Their images are one
 * solid colour with a red pixel at (0,0), so rotations and flips can be traced by where that pixel
 * ends up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.BatchProcessor;
using Dranefen.Editor;
using Dranefen.Slideshow;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class ShowroomActionsTests
	{
		/// <summary>
		/// Each call makes a new folder with a GUID in its name, so tests do not share files.
		/// </summary>
		static string Folder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "actions-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// Solid fill with one red marker pixel at the top-left corner; the caller owns and
		/// disposes the bitmap.
		/// </summary>
		static Bitmap Picture(int width, int height, Color color)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bitmap))
				g.Clear(color);
			bitmap.SetPixel(0, 0, Color.Red);
			return bitmap;
		}

		/// <summary>
		/// Saves a blue Picture in the given format and returns its full path.
		/// </summary>
		static string File(string folder, string name, int width, int height, ImageFormat format)
		{
			string path = Path.Combine(folder, name);
			using (Bitmap bitmap = Picture(width, height, Color.Blue))
				bitmap.Save(path, format);
			return path;
		}

		[Fact]
		public void SlideshowPlaysEachSlideThroughItsTransitionsAndCloses()
		{
			string folder = Folder();
			using (SlideshowForm form = new SlideshowForm())
			{
				SlideshowStage stage = form.Stage;
				stage.StageSize = new Size(100, 100);
				stage.ImageFitType = ImageFitType.FitLarger;
				stage.InitializeEngine();
				foreach (string name in new[] { "a.png", "b.png" })
				{
					Slide slide = new Slide { ImagePath = File(folder, name, 50, 50, ImageFormat.Png), Time = 1000, TransitionTime = 500 };
					slide.SetImageTransitionType(TransitionType.LeftEntrance);
					stage.Slides.Add(slide);
				}
				// SkipTo finds a slide by its image path; going back to slide 0 makes it current
				// for the timing checks.
				stage.SkipTo(stage.Slides[1].ImagePath);
				Assert.Equal(1, stage.CurrentIndex);
				stage.SkipTo(stage.Slides[0].ImagePath);
				Slide first = stage.Slides[0];

				// Half way in (quad eased: 0.75 done), held in the middle, half way out.
				Assert.Equal(-0.25f, stage.GetState(first, first.imageStart, first.imageMiddle, first.imageEnd, 250).RelativePosition.X, 3);
				// Assert.Same: during the hold the stage returns the middle state object itself.
				Assert.Same(first.imageMiddle, stage.GetState(first, first.imageStart, first.imageMiddle, first.imageEnd, 1200));
				Assert.Equal(0.75f, stage.GetState(first, first.imageStart, first.imageMiddle, first.imageEnd, 1750).RelativePosition.X, 3);

				using (Bitmap frame = new Bitmap(100, 100))
				using (Graphics g = Graphics.FromImage(frame))
				{
					// The 50×50 slide covers the centre of the 100×100 stage but not (5,50), which
					// stays background black.
					stage.Render(g, frame.Size, 1200);
					Assert.Equal(Color.Blue.ToArgb(), frame.GetPixel(50, 50).ToArgb());
					Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(5, 50).ToArgb());
				}

				// By these timings a slide runs 2000 ms: 500 ms in, the hold, and 500 ms out
				// ending at 2000. So Advance(2100) passes slide 0 and lands on slide 1. A further
				// 2000 ms runs off the end, Advance returns false, Finished fires and the form
				// hides.
				bool finished = false;
				stage.Finished += delegate { finished = true; };
				form.AttachStage();
				form.Show();
				Assert.True(stage.Advance(2100));
				Assert.Equal(1, stage.CurrentIndex);
				Assert.False(stage.Advance(2000));
				Assert.True(finished);
				Assert.False(form.Visible);
			}
		}

		/// <summary>
		/// Per preset: start X and Y, end X and Y, start and end zoom, start and end alpha.
		/// Entrances leave on the side opposite to where they came in (LeftEntrance −1 to +1),
		/// while doors leave by the side they came from (LeftDoor −1 to −1). Sliding presets start
		/// opaque and fade out, fades start and end transparent, and Appear stays opaque
		/// throughout.
		/// </summary>
		public static IEnumerable<object[]> Presets()
		{
			yield return new object[] { TransitionType.Appear, 0f, 0f, 0f, 0f, 1f, 1f, 255, 255 };
			yield return new object[] { TransitionType.Fade, 0f, 0f, 0f, 0f, 1f, 1f, 0, 0 };
			yield return new object[] { TransitionType.FadeAndZoom, 0f, 0f, 0f, 0f, 0.75f, 1.5f, 0, 0 };
			yield return new object[] { TransitionType.FadeAndZoomRotate, 0f, 0f, 0f, 0f, 5f, 5f, 0, 0 };
			yield return new object[] { TransitionType.LeftEntrance, -1f, 0f, 1f, 0f, 1f, 1f, 255, 0 };
			yield return new object[] { TransitionType.RightEntrance, 1f, 0f, -1f, 0f, 1f, 1f, 255, 0 };
			yield return new object[] { TransitionType.LeftDoor, -1f, 0f, -1f, 0f, 1f, 1f, 255, 0 };
			yield return new object[] { TransitionType.RightDoor, 1f, 0f, 1f, 0f, 1f, 1f, 255, 0 };
			yield return new object[] { TransitionType.TopEntrance, 0f, -1f, 0f, 1f, 1f, 1f, 255, 0 };
			yield return new object[] { TransitionType.BottomEntrance, 0f, 1f, 0f, -1f, 1f, 1f, 255, 0 };
			yield return new object[] { TransitionType.TopDoor, 0f, -1f, 0f, -1f, 1f, 1f, 255, 0 };
			yield return new object[] { TransitionType.BottomDoor, 0f, 1f, 0f, 1f, 1f, 1f, 255, 0 };
		}

		[Theory]
		[MemberData(nameof(Presets))]
		public void EveryPresetEntersToTheMiddleAndLeaves(TransitionType type, float sx, float sy, float ex, float ey, float startZoom, float endZoom, int startAlpha, int endAlpha)
		{
			Slide slide = new Slide();
			slide.SetTextTransitionType(type);
			Assert.Equal(new PointF(sx, sy), slide.textStart.RelativePosition);
			Assert.Equal(new PointF(ex, ey), slide.textEnd.RelativePosition);
			Assert.Equal(new PointF(0, 0), slide.textMiddle.RelativePosition);
			Assert.Equal(startZoom, slide.textStart.Zoom);
			Assert.Equal(endZoom, slide.textEnd.Zoom);
			Assert.Equal(255, slide.textMiddle.Alpha);
			Assert.Equal(startAlpha, slide.textStart.Alpha);
			Assert.Equal(endAlpha, slide.textEnd.Alpha);
			// Setting only the text transition leaves the image states unset.
			Assert.Null(slide.imageStart);
		}

		[Fact]
		public void RandomAlwaysLandsOnAPresetAndNoneHasNone()
		{
			Slide slide = new Slide();
			// 300 random picks; each must land on a preset, shown by its middle alpha of 255.
			for (int i = 0; i < 300; i++)
			{
				slide.SetImageTransitionType(TransitionType.Random);
				Assert.Equal(255, slide.imageMiddle.Alpha);
			}
			// None has no preset states; Assert.Throws requires exactly Exception, not a subclass.
			Assert.Throws<Exception>(() => slide.SetImageTransitionType(TransitionType.None));
		}

		[Theory]
		[InlineData(0, 1000)]
		[InlineData(-5, 1000)]
		[InlineData(1, 1)]
		public void TransitionTimeIgnoresValuesBelowOne(int value, int expected)
		{
			// Zero and negative values are ignored, keeping the 1000 default; 1 is accepted.
			Slide slide = new Slide { TransitionTime = value };
			Assert.Equal(expected, slide.TransitionTime);
		}

		[Fact]
		public void SlideCollectionNotifiesTheStageOfEachChange()
		{
			using (SlideshowStage stage = new SlideshowStage())
			{
				List<int> counts = new List<int>();
				// The handler records the count after each Add, Add, Remove and Clear, giving 1,
				// 2, 1, 0, so the event fires after the collection has changed.
				stage.SlideCountChanged += delegate { counts.Add(stage.Slides.Count); };
				Slide slide = new Slide();
				stage.Slides.Add(slide);
				stage.Slides.Add(new Slide());
				stage.Slides.Remove(slide);
				stage.Slides.Clear();
				Assert.Equal(new[] { 1, 2, 1, 0 }, counts);
			}
		}

		[Theory]
		[InlineData(RotateFlipType.Rotate90FlipNone, 2, 0)]
		[InlineData(RotateFlipType.Rotate270FlipNone, 0, 3)]
		[InlineData(RotateFlipType.RotateNoneFlipX, 3, 0)]
		[InlineData(RotateFlipType.Rotate180FlipX, 0, 2)]
		public void RotateAndFlipMoveTheCornerPixel(RotateFlipType type, int x, int y)
		{
			// Picture(4,3) marks (0,0). Clockwise 90° makes a 3×4 image with the mark at top-right
			// (2,0), and 270° puts it bottom-left (0,3). A horizontal flip moves it to (3,0), and
			// 180° plus a horizontal flip equals a vertical flip, giving (0,2).
			using (Bitmap result = new RotateFlipBatchAction(type).Apply(Picture(4, 3, Color.Blue)))
				Assert.Equal(Color.Red.ToArgb(), result.GetPixel(x, y).ToArgb());
		}

		[Theory]
		[InlineData(1600, 1200, 800, 600)]
		[InlineData(300, 1200, 150, 600)]
		[InlineData(400, 300, 800, 600)]
		public void ResizeFitsIntoTheSize(int width, int height, int expectedWidth, int expectedHeight)
		{
			// Scale = min(800/w, 600/h), applied both ways: 1600×1200 → 0.5 → 800×600; 300×1200 →
			// min(2.67, 0.5) = 0.5 → 150×600; 400×300 → 2 → 800×600, so small images are enlarged
			// too.
			using (Bitmap result = new ResizeBatchAction(800, 600).Apply(new Bitmap(width, height)))
				Assert.Equal(new Size(expectedWidth, expectedHeight), result.Size);
		}

		[Fact]
		public void AutoFixesStretchLevelsBrightenAndRemoveNoise()
		{
			// Pixel i sits at x = i mod 10, y = i div 10 and has grey 100 + i mod 20, so values
			// run from 100 to 119.
			Bitmap grey = new Bitmap(10, 10);
			for (int i = 0; i < 100; i++)
				grey.SetPixel(i % 10, i / 10, Color.FromArgb(100 + i % 20, 100 + i % 20, 100 + i % 20));
			using (Bitmap levels = new AutoFixBatchAction(AutoFixType.Levels).Apply((Bitmap)grey.Clone()))
			{
				// Levels maps 100..119 onto 0..255: (0,0) is i = 0 → 100 → 0, (9,1) is i = 19 →
				// 119 → 255, and (5,0) is 105 → 255 × 5/19 = 67.
				Assert.Equal(0, levels.GetPixel(0, 0).R);
				Assert.Equal(255, levels.GetPixel(9, 1).R);
				Assert.Equal(255 * 5 / 19, levels.GetPixel(5, 0).G);
			}

			// A dark grey of 40 must come out between 120 and 136.
			using (Bitmap dark = new AutoFixBatchAction(AutoFixType.Brightness).Apply(Picture(10, 10, Color.FromArgb(40, 40, 40))))
				Assert.InRange(dark.GetPixel(5, 5).R, 120, 136);

			// Both the white centre and the red corner differ from their blue neighbours, and both
			// must come out blue.
			using (Bitmap noisy = Picture(5, 5, Color.Blue))
			{
				noisy.SetPixel(2, 2, Color.White);
				using (Bitmap clean = new AutoFixBatchAction(AutoFixType.Noise).Apply(noisy))
				{
					Assert.Equal(Color.Blue.ToArgb(), clean.GetPixel(2, 2).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), clean.GetPixel(0, 0).ToArgb());
				}
			}
		}

		[Fact]
		public void BatchDialogChangesEachFileInItsFormatAndNamesTheOnesItCannot()
		{
			string folder = Folder();
			string png = File(folder, "a.png", 40, 20, ImageFormat.Png);
			string jpg = File(folder, "b.jpg", 30, 10, ImageFormat.Jpeg);
			string missing = Path.Combine(folder, "gone.png");
			// One rotate action over a PNG, a JPEG and a path that does not exist. Only the
			// missing file produces an error, whose text begins with its path. The others are
			// rotated in place and keep their own formats (40×20 → 20×40, 30×10 → 10×30).
			using (BatchProcessDialog dialog = new BatchProcessDialog(new[] { png, jpg, missing }, new IBatchAction[] { new RotateFlipBatchAction(RotateFlipType.Rotate90FlipNone) }))
			{
				dialog.ProcessAll(null);
				Assert.Single(dialog.Errors);
				Assert.StartsWith(missing, dialog.Errors[0]);
			}
			using (Image image = Image.FromFile(png))
			{
				Assert.Equal(new Size(20, 40), image.Size);
				Assert.Equal(ImageFormat.Png, image.RawFormat);
			}
			using (Image image = Image.FromFile(jpg))
			{
				Assert.Equal(new Size(10, 30), image.Size);
				Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
			}
		}

		[Fact]
		public void ExifEditorWritesTextAndDatesIntoTheJpeg()
		{
			string jpg = File(Folder(), "e.jpg", 40, 30, ImageFormat.Jpeg);
			DateTime taken = new DateTime(2020, 5, 6, 7, 8, 9);
			using (ExifEditorDialog dialog = new ExifEditorDialog(jpg))
			{
				Field<TextBox>(dialog, "txtArtist").Text = "Ann";
				Field<TextBox>(dialog, "txtComment").Text = "At sea";
				Field<DateTimePicker>(dialog, "dtpTaken").Checked = true;
				Field<DateTimePicker>(dialog, "dtpTaken").Value = taken;
				dialog.SaveProperties();
			}
			// A second dialog on the same file reads back what the first saved; the changed-date
			// picker stays unchecked, and the picture keeps its 40×30 size.
			using (ExifEditorDialog dialog = new ExifEditorDialog(jpg))
			{
				Assert.Equal("Ann", Field<TextBox>(dialog, "txtArtist").Text);
				Assert.Equal("At sea", Field<TextBox>(dialog, "txtComment").Text);
				Assert.Equal(taken, Field<DateTimePicker>(dialog, "dtpTaken").Value);
				Assert.False(Field<DateTimePicker>(dialog, "dtpChanged").Checked);
			}
			using (Image image = Image.FromFile(jpg))
				Assert.Equal(new Size(40, 30), image.Size);
		}

		/// <summary>
		/// GetType().GetField finds private fields declared on the owner's own runtime type only,
		/// not on its base types.
		/// </summary>
		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}
	}
}
