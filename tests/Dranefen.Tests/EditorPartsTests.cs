/*
 * Exercises editor components against small generated bitmaps: filter panel population and events,
 * channel histograms, image signatures and their comparison functions, cropped-region storage and
 * restore, codec parameter controls and plugin controller ordering. Most tests build their input
 * with TwoColours and read private state through reflection where the public members do not show
 * it, such as the backingImage field, the non-public GetHueIndex and Control.OnClick. Each test
 * disposes its own bitmaps and controls through using blocks, so no state passes between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Controls;
using Cropping;
using Dranefen.ImageIO;
using Dranefen.ImageIO.ImageAnalysis;
using Dranefen.ImageIO.ImageSearch;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginServices;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using PluginOrdering;
using Xunit;

namespace Dranefen.Tests
{
	public class EditorPartsTests
	{
		/// <summary>A bitmap whose left columns (x below split) are one colour and the rest another.</summary>
		static Bitmap TwoColours(int width, int height, int split, Color left, Color right)
		{
			// The 32-bit ARGB format keeps alpha at 255, so ToArgb comparisons with the Color
			// constants match exactly; for example TwoColours(6, 4, 4, ...) gives 4 left columns
			// times 4 rows, 16 pixels, and 8 on the right.
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					bitmap.SetPixel(x, y, x < split ? left : right);
			return bitmap;
		}

		/// <summary>
		/// The first child of the panel is treated as the category container; each category holds
		/// its caption at Controls[0] and its preview button at Controls[1], as the tests below
		/// index them.
		/// </summary>
		static List<Control> Categories(FilterPanel panel)
		{
			List<Control> categories = new List<Control>();
			foreach (Control category in panel.Controls[0].Controls)
				categories.Add(category);
			return categories;
		}

		[Theory]
		[InlineData(FilterTypes.FixFilters, "")]
		[InlineData(FilterTypes.AdjustmentFilters, "General")]
		[InlineData(FilterTypes.EffectFilters, "Blur,Artistic")]
		public void PopulateFiltersListsOneControlPerCategoryInTheOrderOfTheFilterNames(FilterTypes type, string expected)
		{
			using (Bitmap image = TwoColours(64, 64, 32, Color.Red, Color.Blue))
			using (FilterPanel panel = new FilterPanel())
			{
				panel.PopulateFilters(type, image, new Size(48, 48));
				// The previews are captured before the second call so their disposal can still be
				// checked once the panel has replaced the controls.
				List<Control> replaced = Categories(panel);
				List<Image> previews = replaced.ConvertAll(c => ((ButtonBase)c.Controls[1]).Image);
				panel.PopulateFilters(type, image, new Size(48, 48));
				// FixFilters yields no categories, so the join of an empty list is the empty
				// expected string.
				Assert.Equal(expected, string.Join(",", Categories(panel).ConvertAll(c => c.Controls[0].Text)));
				// The replaced controls are disposed, and the previews they showed with them.
				Assert.All(replaced, c => Assert.True(c.IsDisposed));
				// A disposed GDI+ image throws ArgumentException when its properties are read, so
				// this proves each preview bitmap was disposed along with its control.
				Assert.All(previews, p => Assert.Throws<ArgumentException>(() => p.Width));
			}
		}

		[Fact]
		public void FilterPanelShowsPreviewsRaisesFilterSelectedAndCategoryChangedAndRefreshesPreviews()
		{
			using (Bitmap image = TwoColours(64, 64, 32, Color.Red, Color.Blue))
			using (Bitmap other = TwoColours(64, 64, 32, Color.Lime, Color.Lime))
			using (Form form = new Form())
			{
				FilterPanel panel = new FilterPanel { Dock = DockStyle.Fill };
				form.Controls.Add(panel);
				// PerformClick only raises Click on a control that can be selected, which needs
				// the panel shown on a visible form.
				form.Show();
				List<string> events = new List<string>();
				// Each entry records whether the sender was the panel itself and the name, so the
				// final assert checks sender, order and content at once.
				panel.FilterSelected += (s, e) => events.Add((s == panel) + " picked " + e.Filter.Name);
				panel.CategoryChanged += (s, e) => events.Add((s == panel) + " opened " + e.Category);
				panel.PreviewFilter(FilterTypes.EffectFilters, image);

				// Custom convolution names no preview parameters: its preview is the scaled image.
				Bitmap plain = (Bitmap)((ButtonBase)Categories(panel)[0].Controls[1]).Image;
				Assert.Equal(new Size(64, 64), plain.Size);
				// Pixel (8, 32) lies in the left half (x below 32), which is red in the source
				// image.
				Assert.Equal(Color.Red.ToArgb(), plain.GetPixel(8, 32).ToArgb());
				// Emboss previews on a grayscale image: a flat area gives the kernel's middle gray.
				ButtonBase emboss = (ButtonBase)Categories(panel)[1].Controls[1];
				Color flat = ((Bitmap)emboss.Image).GetPixel(8, 32);
				// The range 100 to 160 allows for rounding around middle gray while still
				// requiring equal channels.
				Assert.True(flat.R == flat.G && flat.G == flat.B && flat.R > 100 && flat.R < 160, flat.ToString());

				((System.Windows.Forms.Button)emboss).PerformClick();
				Label caption = (Label)Categories(panel)[0].Controls[0];
				// OnClick is protected on Control, so it is invoked by reflection to click the
				// caption label; the first click hides the preview and the second shows it again.
				MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
				onClick.Invoke(caption, new object[] { EventArgs.Empty });
				Assert.False(Categories(panel)[0].Controls[1].Visible);
				onClick.Invoke(caption, new object[] { EventArgs.Empty });
				// Only one "opened" entry is expected, so collapsing the category raises no
				// CategoryChanged; only the reopening does.
				Assert.Equal(new[] { "True picked Emboss", "True opened Blur" }, events);

				// Applying a new source image regenerates the previews as new bitmaps, which is
				// why the reference is different and the pixel is lime.
				panel.ApplyToControls(other);
				Bitmap refreshed = (Bitmap)((ButtonBase)Categories(panel)[0].Controls[1]).Image;
				Assert.NotSame(plain, refreshed);
				Assert.Equal(Color.Lime.ToArgb(), refreshed.GetPixel(8, 32).ToArgb());
				form.Close();
			}
		}

		[Fact]
		public void HistogramOfATwoColourBitmapCountsEachChannelAndDrawsTheTickedOnes()
		{
			// 16 red pixels and 8 blue ones; the intensity of red is 76, of blue 27.
			using (Bitmap image = TwoColours(6, 4, 4, Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255)))
			using (ImageHistogram histogram = new ImageHistogram(image))
			{
				// 6 by 4 pixels gives 24.
				Assert.Equal(24, histogram.TotalPixels);
				// Channel 0 is intensity, with 16 pixels at 76 and 8 at 27; channel 1 holds all 16
				// red pixels at 255; channel 2 holds all 24 pixels at 0 because neither colour has
				// green; channel 3 holds the 8 blue pixels at 255.
				Assert.Equal(new long[] { 16, 8, 16, 24, 8 }, new[] { histogram.CountHistogram[0, 76], histogram.CountHistogram[0, 27], histogram.CountHistogram[1, 255], histogram.CountHistogram[2, 0], histogram.CountHistogram[3, 255] });
				// 16 of 24 pixels have red 255, giving 2/3.
				Assert.Equal(2.0 / 3, histogram.ProbabilityHistogram[1, 255], 6);
				// The fullest bin per channel: the 16 blue pixels also sit in bin 0 of the blue
				// channel, so blue's maximum is 16, and green's only bin holds all 24.
				Assert.Equal(new long[] { 16, 16, 24, 16 }, histogram.MaxCount);
				// The emptiest occupied bin per channel: the 8 pixels of the minority colour,
				// except green, whose single bin holds 24.
				Assert.Equal(new long[] { 8, 8, 24, 8 }, histogram.MinCount);
				// Red and blue reach 0 because each colour has none of the other, so only
				// intensity starts above zero, at 27.
				Assert.Equal(new long[] { 27, 0, 0, 0 }, histogram.MinValue);
				Assert.Equal(new long[] { 76, 255, 0, 255 }, histogram.MaxValue);

				// Bin 255 is drawn at x 255: red up to the top, blue half as high.
				FieldInfo backing = typeof(ImageHistogram).GetField("backingImage", BindingFlags.NonPublic | BindingFlags.Instance);
				Color top = ((Bitmap)backing.GetValue(histogram)).GetPixel(255, 10);
				Assert.True(top.R == 255 && top.G < 100 && top.B < 100, top.ToString());
				((CheckBox)histogram.Controls[1]).Checked = false;
				Assert.Equal(Color.White.ToArgb(), ((Bitmap)backing.GetValue(histogram)).GetPixel(255, 10).ToArgb());
				Color bottom = ((Bitmap)backing.GetValue(histogram)).GetPixel(255, 200);
				Assert.True(bottom.B > 200 && bottom.R < 100, bottom.ToString());
			}
		}

		[Fact]
		public void HistogramBoxesCanBeTickedBeforeAnImageIsLoaded()
		{
			using (Bitmap image = TwoColours(6, 4, 4, Color.Red, Color.Blue))
			using (ImageHistogram histogram = new ImageHistogram())
			{
				((CheckBox)histogram.Controls[0]).Checked = false;
				((CheckBox)histogram.Controls[2]).Checked = false;
				// The boxes were changed with no image loaded; loading afterwards must still count
				// all 24 pixels.
				histogram.LoadFromImage(image);
				Assert.Equal(24, histogram.TotalPixels);
			}
		}

		[Fact]
		public void SignaturesOfIdenticalImagesScoreAboveThoseOfDifferentImages()
		{
			// The four comparisons share one signature, so the loop checks each in turn and
			// reports the failing one by its method name.
			Func<Signature, Signature, SignatureSettings, float>[] scores =
			{
				Signature.CompareSignatures, Signature.CompareSignaturesByHueRuns, Signature.CompareSignaturesByHueBins, Signature.CompareSignaturesByHueBinsStepwise
			};
			using (Bitmap a = TwoColours(64, 64, 40, Color.Orange, Color.Navy))
			using (Bitmap copy = TwoColours(64, 64, 40, Color.Orange, Color.Navy))
			using (Bitmap b = TwoColours(64, 64, 20, Color.ForestGreen, Color.Yellow))
			{
				Signature x = new Signature(a), same = new Signature(copy), different = new Signature(b);
				foreach (var score in scores)
					Assert.True(score(x, same, new SignatureSettings()) > score(x, different, new SignatureSettings()), score.Method.Name);
				// Identical images must score exactly 1 for these three comparisons; the stepwise
				// comparison is only required to rank them.
				Assert.Equal(1f, Signature.CompareSignaturesByHueBins(x, same, new SignatureSettings()));
				Assert.Equal(1f, Signature.CompareSignatures(x, same, new SignatureSettings()));
				Assert.Equal(1f, Signature.CompareSignaturesByHueRuns(x, same, new SignatureSettings()));
			}
		}

		/// <summary>A 10x10 cell of the hue and saturation; a count of 5 is below the 0.1 colour threshold.</summary>
		static Cell HueCell(short hue, byte saturation, int count = 50)
		{
			// 10 by 10 gives 100 pixels, so the default count of 50 is half the cell.
			Cell cell = new Cell { Width = 10, Height = 10, DominatingHueCount = count };
			cell.Dominators.HSB.Hue = hue;
			cell.Dominators.HSB.Saturation = saturation;
			return cell;
		}

		[Fact]
		public void AreaComparisonAveragesSaturationOverTheRunAndSkipsNoCell()
		{
			// Hue 10: saturation 255 against 120 is too far apart; hue 300 matches (2 of 6 cells).
			Signature x = new Signature { Cells = new[] { HueCell(10, 255), HueCell(300, 0) } };
			Signature y = new Signature { Cells = new[] { HueCell(10, 120), HueCell(10, 120), HueCell(10, 120), HueCell(300, 0) } };
			// The three hue-10 cells of y form one run whose averaged saturation is compared once,
			// yet all three still count towards the six.
			Assert.Equal(2f / 6, Signature.CompareSignaturesByHueRuns(x, y, new SignatureSettings()), 5);
			// A run under the threshold is left out; the single cells after it all match.
			x.Cells = new[] { HueCell(5, 100, 5), HueCell(20, 100), HueCell(200, 100), HueCell(300, 100) };
			y.Cells = new[] { HueCell(20, 100), HueCell(200, 100), HueCell(300, 100) };
			Assert.Equal(1f, Signature.CompareSignaturesByHueRuns(x, y, new SignatureSettings()));
		}

		[Fact]
		public void SignatureCountsMoreThan32767PixelsOfOneHueInACell()
		{
			// 200 by 200 is 40000 pixels, above the 32767 a 16-bit signed count can hold.
			using (Bitmap image = TwoColours(200, 200, 200, Color.Teal, Color.Teal))
			{
				// One row and one column make a single cell covering the whole image.
				Signature one = new Signature { SignatureRows = 1, SignatureColumns = 1 };
				one.CreateSignature(image);
				Assert.Equal(40000, one.Cells[0].DominatingHueCount);
				// Teal is (0, 128, 128), whose hue is 180.
				Assert.Equal(180, one.Cells[0].Dominators.HSB.Hue);
				Assert.Equal(Color.Teal.G, one.Cells[0].Dominators.RGB.Green);
			}
		}

		[Fact]
		public void SignatureCellsAreEvenWithTheRemainderInTheLastColumnAndRow()
		{
			// 100 / 32 gives cells 3 wide, the last column 7; 70 / 32 gives 2 high, the last row 8.
			using (Bitmap image = TwoColours(100, 70, 100, Color.Teal, Color.Teal))
			{
				Cell[] cells = new Signature(image).Cells;
				// The default grid is 32 by 32 cells.
				Assert.Equal(1024, cells.Length);
				// Only the last column has width 7, one cell per row: 31 columns of 3 plus 7 gives
				// 100; likewise 31 rows of 2 plus 8 gives 70.
				Assert.Equal(32, Array.FindAll(cells, c => c.Width == 7).Length);
				Assert.Equal(992, Array.FindAll(cells, c => c.Width == 3).Length);
				Assert.Equal(32, Array.FindAll(cells, c => c.Height == 8).Length);
				Assert.Equal(992, Array.FindAll(cells, c => c.Height == 2).Length);
			}
		}

		[Theory]
		[InlineData(0, 0)]
		[InlineData(100, 0)]
		[InlineData(101, 1)]
		[InlineData(120, 1)]
		[InlineData(220, 2)]
		[InlineData(221, 3)]
		[InlineData(340, 4)]
		[InlineData(359, 5)]
		[InlineData(361, -1)]
		public void HueIndexBinsEndAtTheDividersInclusive(short hue, int bin)
		{
			// GetHueIndex is private and static, so it is invoked with a null target; 100, 220 and
			// 340 fall into the lower bin, and 361 is out of range, returning -1.
			MethodInfo getHueIndex = typeof(Signature).GetMethod("GetHueIndex", BindingFlags.NonPublic | BindingFlags.Static);
			Assert.Equal(bin, getHueIndex.Invoke(null, new object[] { hue }));
		}

		[Fact]
		public void RegionsStoredFromAnImageAreCopiedBackAndNothingElse()
		{
			using (Bitmap image = TwoColours(40, 40, 15, Color.Coral, Color.SteelBlue))
			using (Bitmap edited = TwoColours(40, 40, 0, Color.Black, Color.Black))
			{
				// The first region covers x 10 to 19, crossing the split at 15 so it holds both
				// colours; the second lies fully in the right half.
				Rectangle[] regions = { new Rectangle(10, 20, 10, 4), new Rectangle(25, 30, 2, 2) };
				CroppedImage stored = CroppedImage.FromRegions(image, regions, "a.png");
				Assert.Equal(CropMode.RestoreFix, stored.Kind);
				CroppedImage.CopyRegionsBack(stored.Image, edited, stored.Regions, stored.BoundingBox);
				Assert.Equal(Color.Coral.ToArgb(), edited.GetPixel(10, 20).ToArgb());
				// (19, 23) is the last pixel of the first region, and (20, 20) and (10, 24) lie
				// just outside it, so they must stay black.
				Assert.Equal(Color.SteelBlue.ToArgb(), edited.GetPixel(19, 23).ToArgb());
				Assert.Equal(Color.SteelBlue.ToArgb(), edited.GetPixel(26, 31).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), edited.GetPixel(20, 20).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), edited.GetPixel(10, 24).ToArgb());
				// A 24-bit image keeps its pixels outside the regions too.
				using (Bitmap edited24 = new Bitmap(40, 40, PixelFormat.Format24bppRgb))
				{
					using (Graphics graphics = Graphics.FromImage(edited24))
						graphics.Clear(Color.Gold);
					// A 24-bit image has no alpha channel, so the restore must leave its pixels
					// outside the regions as they were.
					CroppedImage.CopyRegionsBack(stored.Image, edited24, stored.Regions, stored.BoundingBox);
					Assert.Equal(Color.Coral.ToArgb(), edited24.GetPixel(10, 20).ToArgb());
					Assert.Equal(Color.Gold.ToArgb(), edited24.GetPixel(20, 20).ToArgb());
					Assert.Equal(Color.Gold.ToArgb(), edited24.GetPixel(0, 0).ToArgb());
				}
				stored.Dispose();
				// Disposing the stored item clears its image reference.
				Assert.Null(stored.Image);
			}
		}

		[Fact]
		public void CopyRegionsPlacesPixelsRelativeToTheBoundingBoxAndNoRegionsMeansTheWholeImage()
		{
			using (Bitmap image = TwoColours(40, 40, 20, Color.Coral, Color.SteelBlue))
			{
				CroppedImage stored = CroppedImage.FromRegions(image, new[] { new Rectangle(10, 20, 4, 4), new Rectangle(20, 30, 2, 2) }, "a.png");
				// The bounding box is the union of (10, 20, 4, 4) and (20, 30, 2, 2): from (10,
				// 20) to (22, 32), 12 by 12.
				Assert.Equal(new Rectangle(10, 20, 12, 12), stored.BoundingBox);
				Assert.Equal(new Size(12, 12), stored.Image.Size);
				// Stored (0, 0) is original (10, 20), coral; (11, 11) is (21, 31), inside the
				// second region; (6, 6) is (16, 26), in no region and so fully transparent, ARGB
				// 0.
				Assert.Equal(Color.Coral.ToArgb(), stored.Image.GetPixel(0, 0).ToArgb());
				Assert.Equal(Color.SteelBlue.ToArgb(), stored.Image.GetPixel(11, 11).ToArgb());
				Assert.Equal(0, stored.Image.GetPixel(6, 6).ToArgb());

				// Null regions store the whole image.
				CroppedImage whole = CroppedImage.FromRegions(image, null, "a.png");
				Assert.Equal(new Rectangle(0, 0, 40, 40), whole.BoundingBox);
				Assert.Equal(Color.SteelBlue.ToArgb(), whole.Image.GetPixel(39, 39).ToArgb());
			}
		}

		[Fact]
		public void ExifItemsKeepTagsAndHoldPropertiesOnlyWhenGiven()
		{
			Dranefen.ImageIO.Exif.ExifTag[] tags = { new Dranefen.ImageIO.Exif.ExifTag(0x010F, "Acme") };
			// With no property items, no holder image is made.
			CroppedImage item = CroppedImage.FromExif(tags, null, default(EditTarget), "a.jpg");
			Assert.Equal(CropMode.RestoreExif, item.Kind);
			Assert.Same(tags, item.Tags);
			Assert.Null(item.Image);
			// Null entries are skipped; the holder image is made all the same.
			item = CroppedImage.FromExif(tags, new PropertyItem[] { null }, default(EditTarget), "a.jpg");
			Assert.Equal(new Size(1, 1), item.Image.Size);
			Assert.Equal(Size.Empty, item.ImageSize);
		}

		[Fact]
		public void CodecParametersControlHoldsItsCodecAndHasNoSettings()
		{
			// Picks the JPEG encoder from the encoders GDI+ reports as installed.
			ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.MimeType == "image/jpeg");
			using (ImageTypeParameters parameters = new ImageTypeParameters(jpeg))
			{
				Assert.IsAssignableFrom<SynchronizedSettingsControl>(parameters);
				Assert.Same(jpeg, parameters.Codec);
				Assert.False(parameters.HasSettings);
				Assert.Null(parameters.Parameters);
			}
		}

		/// <summary>
		/// A minimal plugin whose name is the only member that varies, since the comparer is
		/// expected to order by name.
		/// </summary>
		sealed class NamedPlugin : PluginBase
		{
			readonly string name;
			public NamedPlugin(string name) { this.name = name; }
			public override Guid GUID => Guid.Empty;
			public override string Name => name;
			public override string Description => name;
			public override Version Version => new Version(1, 0);
			public override DateTime ReleaseDate => DateTime.MinValue;
		}

		[Fact]
		public void ComparerOrdersControllersByPluginNameThroughBothInterfaces()
		{
			List<BasePluginController> controllers = new List<BasePluginController>();
			// Mixed case makes the order meaningful: an ordinal comparison would put C before a,
			// so the expected "a b C" shows the comparer does not compare ordinally.
			foreach (string name in new[] { "b", "C", "a" })
				controllers.Add(new BasePluginController { BaseInstance = new NamedPlugin(name) });
			// The list is copied before sorting, so the ArrayList sort starts from the original
			// order and goes through the non-generic comparer interface.
			ArrayList untyped = new ArrayList(controllers);
			controllers.Sort(new PluginControllerComparer());
			untyped.Sort(new PluginControllerComparer());
			Assert.Equal("a b C", string.Join(" ", controllers.ConvertAll(c => c.BaseInstance.Name)));
			// Both interfaces must give the same order of the same instances.
			Assert.Equal(controllers, untyped.ToArray());
		}
	}
}
