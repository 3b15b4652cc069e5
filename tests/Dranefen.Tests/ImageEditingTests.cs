/*
 * Exercises the filtering pipeline on generated gray gradients, whose pixel values are easy to
 * compute by hand, and the Exif editor on a hand-built JPEG. Filter picks a plugin and its
 * parameters by name. The same pair is run through the static FilterProcessor.Apply and through a
 * FilterProcessor instance, and the two results are compared byte for byte. Processor tests attach
 * to its events and check its state before, during and after a run, including abort, backup
 * restore and a filter that throws at its end. The remaining tests check kernel construction,
 * rectangle clipping, and Exif reading and writing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Dranefen.General;
using Dranefen.ImageIO.Exif;
using Dranefen.ImageIO.Filtering;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginsInterface.Filtering;
using Xunit;

namespace Dranefen.Tests
{
	public class ImageEditingTests
	{
		/// <summary>A gray gradient: v(x, y) = (4x + 2y) mod 256.</summary>
		static Bitmap Gradient(int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					// At (5, 5) this gives 4 * 5 + 2 * 5 = 30, the value the later tests start
					// from.
					int v = (x * 4 + y * 2) % 256;
					bitmap.SetPixel(x, y, Color.FromArgb(255, v, v, v));
				}
			return bitmap;
		}

		/// <summary>
		/// Copies the pixel memory as 32 bpp ARGB, so two arrays are equal only if every channel of
		/// every pixel matches.
		/// </summary>
		static byte[] Bytes(Bitmap bitmap)
		{
			BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] bytes = new byte[data.Stride * data.Height];
			Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
			bitmap.UnlockBits(data);
			return bytes;
		}

		static FilteringPluginBase Filter(string name, out FilterParameters parameters)
		{
			// Null means the filter gets no parameter object, which only the emboss case uses.
			parameters = null;
			// Any name other than emboss and gamma, convolve included, falls through to the custom
			// convolution below.
			switch (name)
			{
				case "emboss": return new EmbossFilter();
				case "gamma": parameters = new GammaParameters(2f, 2f, 2f); return new GammaFilter();
			}
			// Takes the left neighbour, plus a bias of 10.
			parameters = new CustomConvolutionParameters(ConvolutionMatrix.CreateMatrix(new float[] { 0, 0, 0, 1, 0, 0, 0, 0, 0 }, 3, 3, 10f));
			return new CustomConvolutionFilter();
		}

		/// <summary>
		/// With v = 4x + 2y the emboss case is 128 + 28 - 32 = 124, which is what the radius 1, 45
		/// degree kernel of EmbossKernelForRadiusOneAt45Degrees gives at (5, 5). The convolve case
		/// is 16 + 10 + 10 = 36. The gamma case is 255 * sqrt(30 / 255) ≈ 87.5, stored as 87.
		/// </summary>
		[Theory]
		[InlineData("emboss", 124)]   // 128 + v(4, 6) - v(6, 4)
		[InlineData("convolve", 36)]  // v(4, 5) + 10
		[InlineData("gamma", 87)]     // 255 * (30 / 255) ^ (1 / 2)
		public void StaticApplyChangesThePixelsAsTheParametersSay(string name, int expected)
		{
			using (Bitmap bitmap = Gradient(16, 12))
			{
				FilterParameters parameters;
				FilteringPluginBase filter = Filter(name, out parameters);
				// The static Apply changes the given bitmap in place.
				FilterProcessor.Apply(bitmap, filter, parameters);
				Assert.Equal(Color.FromArgb(255, expected, expected, expected), bitmap.GetPixel(5, 5));
			}
		}

		/// <summary>
		/// The static Apply on a separate gradient gives the single-threaded reference. The
		/// instance run with three threads must match it byte for byte, raise Initializing,
		/// Started, Finalizing and Completed once each in that order, and end Idle.
		/// </summary>
		[Theory]
		[InlineData("emboss", true)]
		[InlineData("convolve", true)]
		[InlineData("gamma", false)]
		public void ProcessorWithThreadsAndWaitGivesTheSingleThreadResultAndRaisesEvents(string name, bool threadsOnWait)
		{
			using (Bitmap expected = Gradient(300, 200))
			using (FilterProcessor processor = new FilterProcessor(Gradient(300, 200)))
			{
				FilterParameters parameters;
				FilteringPluginBase filter = Filter(name, out parameters);
				FilterProcessor.Apply(expected, filter, parameters);
				string events = "";
				processor.FilterInitializing += delegate { events += "I"; };
				processor.FilterStarted += delegate { events += "S"; };
				processor.FilterFinalizing += delegate { events += "F"; };
				processor.FilterCompleted += delegate { events += "C"; };
				processor.TotalThreads = 3;
				processor.EnableMultiThreadingOnWait = threadsOnWait;
				// True makes Apply block until the run ends, so events, state and pixels can be
				// checked right after it.
				processor.Apply(filter, parameters, true);
				Assert.Equal("ISFC", events);
				Assert.Equal(FilteringStates.Idle, processor.FilterState);
				Assert.Equal(Bytes(expected), Bytes(processor.Bitmap));
			}
		}

		/// <summary>
		/// A 25 x 25 kernel of ones, normalised to 1/625 per weight (see
		/// KernelsAreNormalisedUnlessTheySumToZero). Every output pixel then averages 625 inputs,
		/// which keeps a run going long enough to watch.
		/// </summary>
		static CustomConvolutionParameters SlowKernel()
		{
			float[] kernel = new float[25 * 25];
			for (int i = 0; i < kernel.Length; i++)
				kernel[i] = 1f;
			return new CustomConvolutionParameters(ConvolutionMatrix.CreateMatrix(kernel, 25, 25, 100f));
		}

		[Fact]
		public void ProgressReportsTheTotalOfPixels()
		{
			using (FilterProcessor processor = new FilterProcessor(Gradient(300, 200)))
			{
				long total = 0;
				// The handler may run on another thread, so the test waits on an event instead of
				// reading total at once.
				ManualResetEvent progressed = new ManualResetEvent(false);
				processor.FilterProgress += (s, e) => { total = e.TotalBytes; progressed.Set(); };
				processor.UpdateInterval = 5;
				processor.TotalThreads = 2;
				processor.EnableMultiThreadingOnWait = true;
				processor.Apply(new CustomConvolutionFilter(), SlowKernel(), true);
				// Busy filter threads can hold the thread pool's timer callbacks back until the end.
				Assert.True(progressed.WaitOne(5000));
				// The total is counted in pixels: 300 * 200 = 60000, not four bytes per pixel.
				Assert.Equal(300L * 200, total);
			}
		}

		/// <summary>
		/// Starts a slow run without waiting and checks that settings are locked while it runs. It
		/// then aborts and expects the backup taken at the start to be back in place.
		/// </summary>
		[Fact]
		public void AbortWithAutoBackupRestoresTheImage()
		{
			using (Bitmap original = Gradient(500, 400))
			using (FilterProcessor processor = new FilterProcessor(Gradient(500, 400)))
			{
				bool aborted = false;
				processor.FilterAborted += delegate { aborted = true; };
				processor.TotalThreads = 2;
				processor.AutoBackup = true;
				// False makes Apply return at once, with the filter still running.
				processor.Apply(new CustomConvolutionFilter(), SlowKernel(), false);

				Assert.Equal(FilteringStates.Running, processor.FilterState);
				// While a run is going, setting AutoBackup or TotalThreads throws.
				Assert.Throws<Exception>(() => processor.AutoBackup = false);
				Assert.Throws<Exception>(() => processor.TotalThreads = 1);
				// The next lines check the event, the state and the pixels without waiting, so
				// these must all be settled when Abort returns.
				processor.Abort();

				Assert.True(aborted);
				Assert.Equal(FilteringStates.Idle, processor.FilterState);
				Assert.Equal(Bytes(original), Bytes(processor.Bitmap));
			}
		}

		/// <summary>A filter that changes nothing and fails when it finishes.</summary>
		sealed class FailingFilter : FilteringPluginBase
		{
			public override Guid GUID => Guid.Empty;
			public override string Name => "Failing";
			public override string Description => Name;
			public override Version Version => new Version(1, 0);
			public override DateTime ReleaseDate => DateTime.MinValue;
			public override FilterTypes Type => FilterTypes.EffectFilters;
			public override string Category => "Test";
			public override FilterSettingsEditor CreateSettingsDialog() => null;
			/// <summary>
			/// Process leaves the target untouched, so the image must still hold the gradient
			/// afterwards.
			/// </summary>
			public override void Process(Surface source, Surface target, FilterParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData) { }
			/// <summary>
			/// The test expects this exception to reach the caller of Apply unchanged in type.
			/// </summary>
			public override void PostProcess(Surface source, Surface target, FilterParameters parameters, ProcessArguments processArgs) => throw new InvalidOperationException("post");
		}

		/// <summary>
		/// After the filter throws, the processor must be Idle. TotalThreads can be set again,
		/// which would throw during a run, and GetPixel still reads the original 30 at (5, 5).
		/// </summary>
		[Fact]
		public void AFilterFailingAtItsEndLeavesTheProcessorIdleAndTheImageFree()
		{
			using (FilterProcessor processor = new FilterProcessor(Gradient(16, 12)))
			{
				processor.AutoBackup = true;
				Assert.Throws<InvalidOperationException>(() => processor.Apply(new FailingFilter(), null, true));
				Assert.Equal(FilteringStates.Idle, processor.FilterState);
				processor.TotalThreads = 2;
				Assert.Equal(Color.FromArgb(255, 30, 30, 30), processor.Bitmap.GetPixel(5, 5));
			}
		}

		[Fact]
		public void GammaIsAppliedToEachChannelOfAPixel()
		{
			using (Bitmap bitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb))
			{
				// Alpha 200 must come out unchanged while each colour channel gets its own gamma.
				bitmap.SetPixel(0, 0, Color.FromArgb(200, 64, 64, 64));
				FilterProcessor.Apply(bitmap, new GammaFilter(), new GammaParameters(2f, 1f, 0.5f));
				// 255 * (64 / 255) ^ (1 / gamma): 127.75, 64, 16.06.
				Assert.Equal(Color.FromArgb(200, 128, 64, 16), bitmap.GetPixel(0, 0));
			}
		}

		[Fact]
		public void EmbossKernelForRadiusOneAt45Degrees()
		{
			// Radius 1 gives a 3 x 3 kernel with -1 at index 2 (top right) and 1 at index 6
			// (bottom left), and bias 128 keeps flat areas mid-gray. GetNonZeroIndices lists 6
			// before 2.
			EmbossParameters parameters = new EmbossParameters(1, 45);
			Assert.Equal(new float[] { 0, 0, -1, 0, 0, 0, 1, 0, 0 }, parameters.Matrix.MatrixArray);
			Assert.Equal(128f, parameters.Matrix.Bias);
			Assert.Equal(2, parameters.GetNonZeroCount());
			Assert.Equal(new[] { 6, 2 }, new[] { parameters.GetNonZeroIndices()[0], parameters.GetNonZeroIndices()[1] });
		}

		[Fact]
		public void EmbossKernelOfANegativeAngleIsThatOfTheSameDirection()
		{
			// -135 and 225 degrees differ by 360, so they must yield the same kernel.
			Assert.Equal(new EmbossParameters(2, 225).Matrix.MatrixArray, new EmbossParameters(2, -135).Matrix.MatrixArray);
		}

		/// <summary>
		/// 1 + 2 + 1 = 4, so each weight is divided by 4. -1 + 0 + 1 = 0 cannot be divided by, so
		/// that kernel is kept as given.
		/// </summary>
		[Theory]
		[InlineData(new float[] { 1, 2, 1 }, new float[] { 0.25f, 0.5f, 0.25f })]
		[InlineData(new float[] { -1, 0, 1 }, new float[] { -1, 0, 1 })]
		public void KernelsAreNormalisedUnlessTheySumToZero(float[] kernel, float[] expected)
		{
			Assert.Equal(expected, ConvolutionMatrix.CreateMatrix(kernel, 3, 1, 0f).MatrixArray);
		}

		/// <summary>
		/// The kernel width is 2r + 1 for the resized radius r: 5 * 0.5 = 2.5 gives r = 2 and width
		/// 5, 5 * 100 = 500 is capped to 128 and gives width 257, and 5 * 0.01 is raised to 1 and
		/// gives width 3.
		/// </summary>
		[Theory]
		[InlineData(5, 0.5, 5)]    // 2.5 rounds to even 2
		[InlineData(5, 100.0, 257)] // at most 128
		[InlineData(5, 0.01, 3)]   // at least 1
		public void EmbossResizeKeepsTheRadiusBetweenOneAnd128(int radius, double ratio, int width)
		{
			Assert.Equal(width, ((EmbossParameters)new EmbossParameters(radius, 30).Resize(ratio)).Matrix.Width);
		}

		[Fact]
		public void FixImageBoundriesClipsTheRectanglesToTheBitmap()
		{
			// On a 10 x 10 bitmap the first rectangle spans x -5 to 5 and is cut to 0 to 5. The
			// second has right and bottom edges 18 and 17 cut to 10, leaving 2 x 3. The third lies
			// wholly outside and becomes Rectangle.Empty.
			Rectangle[] rectangles = { new Rectangle(-5, 2, 10, 4), new Rectangle(8, 7, 10, 10), new Rectangle(20, 20, 3, 3) };
			using (Bitmap bitmap = new Bitmap(10, 10))
				Imaging.FixImageBoundries(bitmap, rectangles);
			// The array is changed in place, so the original variable holds the results.
			Assert.Equal(new[] { new Rectangle(0, 2, 5, 4), new Rectangle(8, 7, 2, 3), Rectangle.Empty }, rectangles);
		}

		[Fact]
		public void ReadsAndWritesExifTextAndDatesOfAJpeg()
		{
			// Image.FromFile reads from a path and keeps the file open until the image is
			// disposed, so File.Delete comes after the using block.
			string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
			File.WriteAllBytes(file, JpegWithExif());
			using (Image image = Image.FromFile(file))
			{
				ExifEditor editor = new ExifEditor(image);
				Assert.Equal("Acme", editor.GetPropertyString(EXIFIDCodes.EquipMake));
				// DateTime comes back raw in its Exif text form for ConvertToDateTime to parse.
				// This file has no DateTimeOriginal, so that raw read gives null.
				Assert.Equal(new DateTime(2021, 7, 4, 10, 20, 30), ExifEditor.ConvertToDateTime(editor.GetRawPropertyString(EXIFIDCodes.DateTime)));
				Assert.Null(editor.GetRawPropertyString(EXIFIDCodes.DateTimeOriginal));
				// Type 2 is Exif ASCII, and the value carries its own terminating zero, which
				// GetPropertyString leaves out of "Bob".
				editor.SetProperty(2, (int)EXIFIDCodes.Artist, Encoding.ASCII.GetBytes("Bob\0"));
				Assert.Equal("Bob", editor.GetPropertyString(EXIFIDCodes.Artist));
			}
			File.Delete(file);
			// Only the colon-separated Exif form is parsed, and the dash-separated form throws.
			Assert.Throws<FormatException>(() => ExifEditor.ConvertToDateTime("2021-07-04 10:20:30"));
		}

		/// <summary>A JPEG whose Exif holds Make "Acme" and DateTime 2021:07:04 10:20:30.</summary>
		static byte[] JpegWithExif()
		{
			// Builds a little-endian TIFF block with one IFD of two ASCII entries and splices it
			// into a plain JPEG as an APP1 Exif segment.
			MemoryStream jpeg = new MemoryStream();
			using (Bitmap bitmap = new Bitmap(8, 8))
				bitmap.Save(jpeg, ImageFormat.Jpeg);
			byte[] make = Encoding.ASCII.GetBytes("Acme\0"), date = Encoding.ASCII.GetBytes("2021:07:04 10:20:30\0");
			MemoryStream tiff = new MemoryStream();
			BinaryWriter w = new BinaryWriter(tiff);
			w.Write(Encoding.ASCII.GetBytes("II")); w.Write((short)42); w.Write(8);
			w.Write((short)2);
			// The IFD starts at offset 8: a 2-byte count, 2 * 12 bytes of entries and a 4-byte
			// next offset end at 38. Make's text goes there, and the date follows at 38 +
			// make.Length.
			w.Write((short)0x010F); w.Write((short)2); w.Write(make.Length); w.Write(38);
			w.Write((short)0x0132); w.Write((short)2); w.Write(date.Length); w.Write(38 + make.Length);
			// A next offset of zero ends the IFD chain, and the texts follow in the order the
			// entries point to them.
			w.Write(0); w.Write(make); w.Write(date);
			byte[] jpg = jpeg.ToArray(), exif = tiff.ToArray();
			MemoryStream result = new MemoryStream();
			result.Write(jpg, 0, 2);
			// The segment goes right after the 2-byte start marker. Its big-endian length counts
			// the 2 length bytes and the 6-byte Exif header, hence + 8, and has only 16 bits.
			result.Write(new byte[] { 0xFF, 0xE1, (byte)((exif.Length + 8) >> 8), (byte)(exif.Length + 8) }, 0, 4);
			result.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
			result.Write(exif, 0, exif.Length);
			result.Write(jpg, 2, jpg.Length - 2);
			return result.ToArray();
		}
	}
}
