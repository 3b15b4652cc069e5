/*
 * Tests the three search providers and the Showroom search flow against a temporary folder that
 * the constructor fills with two JPEGs carrying hand-built Exif tags, a PNG, a GIF, a BMP and a
 * text file. Search wraps an ImageEntry run over that folder, waits for its completion event and
 * returns the reported names. Other tests call one provider's AnalyzeFile on a single
 * ExaminedFile, count which providers get asked, or fill dialogs through private fields. xUnit
 * makes a new instance, and so a new folder, for each test, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dranefen.Plugins.Searching;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Searching;
using Dranefen.Showroom;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class SearchingTests : IDisposable
	{
		readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		public SearchingTests()
		{
			// a.jpg carries make, model, artist, date taken and a user comment. f.jpg has no date
			// or comment, which APhotoWithoutADateDoesNotMatchTheDateTaken relies on.
			File.WriteAllBytes(Path.Combine(dir, "a.jpg"), Jpeg(400, 300, 0x10F, "Acme Cameras", 0x110, "X100 Pro", 0x13B, "Alice Smith", 0x9003, "2020:05:01 12:00:00", 0x9286, "holiday at sea"));
			File.WriteAllBytes(Path.Combine(dir, "f.jpg"), Jpeg(640, 480, 0x10F, "Bolt Optics", 0x110, "Z9 Mark II", 0x13B, "Bob Jones"));
			Save("b.png", 300, 400, ImageFormat.Png);
			Save("c.gif", 160, 90, ImageFormat.Gif);
			Save("d.bmp", 100, 100, ImageFormat.Bmp);
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "not an image");
			// Gives b.png the only write time in 2021, for the date search.
			File.SetLastWriteTime(Path.Combine(dir, "b.png"), new DateTime(2021, 3, 1));
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		void Save(string name, int width, int height, ImageFormat format)
		{
			using (Bitmap bitmap = new Bitmap(width, height))
				bitmap.Save(Path.Combine(dir, name), format);
		}

		/// <summary>A JPEG with Exif tags (id, text): ids from 0x8000 go into the Exif IFD, 0x9286 as a user comment.</summary>
		static byte[] Jpeg(int width, int height, params object[] tags)
		{
			MemoryStream jpeg = new MemoryStream();
			using (Bitmap bitmap = new Bitmap(width, height))
				bitmap.Save(jpeg, ImageFormat.Jpeg);
			// Tags below 0x8000 go to IFD0 as ASCII (type 2) and the rest to the sub-IFD. 0x9286
			// is type 7, with the eight-byte "ASCII" header before its text, while the other
			// values end with a zero.
			List<object[]> ifd0 = new List<object[]>(), sub = new List<object[]>();
			for (int i = 0; i < tags.Length; i += 2)
			{
				int id = (int)tags[i];
				byte[] value = Encoding.ASCII.GetBytes(id == 0x9286 ? "ASCII\0\0\0" + tags[i + 1] : tags[i + 1] + "\0");
				(id >= 0x8000 ? sub : ifd0).Add(new object[] { id, id == 0x9286 ? 7 : 2, value });
			}
			// IFD0's full size: a 2-byte count, 12 bytes per entry plus one for the pointer added
			// below, a 4-byte next offset, then the values. With three tags that is 2 + 4 * 12 + 4
			// = 54 plus the text lengths.
			int size0 = 2 + (ifd0.Count + 1) * 12 + 4;
			foreach (object[] t in ifd0)
				size0 += ((byte[])t[2]).Length;
			// This entry's value is the sub-IFD's offset, right after IFD0 and its data; + 8 skips
			// the TIFF header.
			ifd0.Add(new object[] { 0x8769, 4, BitConverter.GetBytes(8 + size0) });
			MemoryStream tiff = new MemoryStream();
			BinaryWriter w = new BinaryWriter(tiff);
			w.Write(Encoding.ASCII.GetBytes("II")); w.Write((short)42); w.Write(8);
			foreach (List<object[]> ifd in new List<object[]>[] { ifd0, sub })
			{
				// Values start after this IFD's count, entries and next offset, and each value
				// stored outside the entry moves the offset on by its length.
				int data = (int)tiff.Position + 2 + ifd.Count * 12 + 4;
				w.Write((short)ifd.Count);
				foreach (object[] t in ifd)
				{
					byte[] v = (byte[])t[2];
					// A type 4 entry holds its single 4-byte value inline, while the others store
					// a length and an offset.
					w.Write((short)(int)t[0]); w.Write((short)(int)t[1]); w.Write((int)t[1] == 4 ? 1 : v.Length);
					if ((int)t[1] == 4) w.Write(v); else { w.Write(data); data += v.Length; }
				}
				// A zero next offset means the sub-IFD is reached only through 0x8769. An empty
				// sub list still writes an IFD with count zero.
				w.Write(0);
				foreach (object[] t in ifd)
					if ((int)t[1] != 4) w.Write((byte[])t[2]);
			}
			byte[] jpg = jpeg.ToArray(), exif = tiff.ToArray();
			MemoryStream result = new MemoryStream();
			// Splices the block in after the start marker as an APP1 Exif segment, the same way
			// JpegWithExif in ImageEditingTests does.
			result.Write(jpg, 0, 2);
			result.Write(new byte[] { 0xFF, 0xE1, (byte)((exif.Length + 8) >> 8), (byte)(exif.Length + 8) }, 0, 4);
			result.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
			result.Write(exif, 0, exif.Length);
			result.Write(jpg, 2, jpg.Length - 2);
			return result.ToArray();
		}

		/// <summary>Runs an ImageEntry over the folder and returns the short names it found.</summary>
		string Search(bool matchAll, params object[] providers)
		{
			// Arguments come in provider, parameters pairs, and a repeated provider keeps its last
			// parameters.
			Dictionary<SearchingPluginBase, ProviderParameters> map = new Dictionary<SearchingPluginBase, ProviderParameters>();
			for (int i = 0; i < providers.Length; i += 2)
				map[(SearchingPluginBase)providers[i]] = (ProviderParameters)providers[i + 1];
			ImageEntry entry = new ImageEntry(dir, new SearchParameters(matchAll), map);
			List<string> found = new List<string>();
			float progress = 0f;
			ManualResetEvent done = new ManualResetEvent(false);
			entry.SearchResult += (s, e) => found.Add(e.CurrentFile.Filename.ShortName);
			entry.SearchProgress += (s, e) => progress = e.Progress;
			entry.SearchCompleted += (s, e) => done.Set();
			entry.Start();
			// Waits up to 20 seconds. The last progress reported must be exactly 1, and the names
			// come back space-separated in the order SearchResult reported them.
			Assert.True(done.WaitOne(20000));
			Assert.Equal(1f, progress);
			return string.Join(" ", found);
		}

		static FileSearchCriteria Files(string name, SizeCriteria size = null, FileDateCriteria date = null)
		{
			return new FileSearchCriteria(name, size, date);
		}

		static ImageSearchCriteria Images(SizeCriterion size = null, RatioCriterion ratio = null, AspectMode orientation = AspectMode.Unspecified, FormatFlags formats = FormatFlags.None)
		{
			return new ImageSearchCriteria(size, ratio, orientation == AspectMode.Unspecified ? null : new OrientationParameters(orientation), formats == FormatFlags.None ? null : new FormatCriterion(formats));
		}

		static ExifQueryParameters Exif(string make, string model, string artist, string comment, DateTime? from = null)
		{
			return new ExifQueryParameters(new CameraCriteria(make, model), new ArtistCriteria(artist, comment), from == null ? null : new DateCriteria(from.Value, from.Value.AddDays(1).AddSeconds(-1)));
		}

		[Fact]
		public void FindsFilesByNameSizeAndDate()
		{
			// *.JPG finds lower-case names, so patterns ignore case. d.bmp is the only file over
			// 10000 bytes.
			Assert.Equal("a.jpg f.jpg", Search(true, new FileSearchProvider(), Files("*.JPG")));
			Assert.Equal("d.bmp", Search(true, new FileSearchProvider(), Files(null, new SizeCriteria(10000, CompareModes.Bigger))));
			Assert.Equal("b.png", Search(true, new FileSearchProvider(), Files("", null, new FileDateCriteria(FileDate.Written, new DateTime(2021, 1, 1), new DateTime(2021, 12, 31)))));
		}

		[Fact]
		public void FindsImagesBySizeRatioOrientationAndFormat()
		{
			// Bigger also accepts equal values, so a.jpg (400 x 300) and b.png (300 x 400) pass
			// the 300 limits, but c.gif and d.bmp do not.
			Assert.Equal("a.jpg b.png f.jpg", Search(true, new ImageSearchProvider(), Images(new SizeCriterion(CompareModes.Bigger, 300, CompareModes.Bigger, 300))));
			// Of these images only c.gif, 160 x 90, counts as widescreen, and only b.png is taller
			// than wide.
			Assert.Equal("c.gif", Search(true, new ImageSearchProvider(), Images(null, RatioCriterion.Widescreen)));
			Assert.Equal("b.png", Search(true, new ImageSearchProvider(), Images(null, null, AspectMode.Narrower)));
			// Format flags OR together.
			Assert.Equal("c.gif d.bmp", Search(true, new ImageSearchProvider(), Images(formats: FormatFlags.Gif | FormatFlags.Bmp)));
		}

		[Fact]
		public void FindsPhotosByCameraArtistCommentAndDateTaken()
		{
			// Camera and artist text match as case-insensitive substrings or wildcards: acme in
			// Acme Cameras, z9* against Z9 Mark II, BOB in Bob Jones. Exif builds a range from
			// midnight to 23:59:59 of the given day, which holds a.jpg's 12:00:00.
			Assert.Equal("a.jpg", Search(true, new ExifSearchProvider(), Exif("acme", "", "", "")));
			Assert.Equal("f.jpg", Search(true, new ExifSearchProvider(), Exif("", "z9*", "BOB", "")));
			Assert.Equal("a.jpg", Search(true, new ExifSearchProvider(), Exif("", "", "", "at sea", new DateTime(2020, 5, 1))));
		}

		[Fact]
		public void MatchesAllOrAnyProvider()
		{
			// With matchAll every provider must agree, so only the JPEG whose artist contains
			// alice stays. With any, the JPEGs and the GIF each satisfy one provider.
			Assert.Equal("a.jpg", Search(true, new FileSearchProvider(), Files("*.jpg"), new ExifSearchProvider(), Exif("", "", "alice", "")));
			Assert.Equal("a.jpg c.gif f.jpg", Search(false, new FileSearchProvider(), Files("*.jpg"), new ImageSearchProvider(), Images(formats: FormatFlags.Gif)));
		}

		[Fact]
		public void AnyMatchesARatioOrAHeightAlone()
		{
			// Under any, an unset criterion is not a match. Width mode None leaves only the height
			// test, which b.png (400, equal counts) and f.jpg (480) pass.
			Assert.Equal("c.gif", Search(false, new ImageSearchProvider(), Images(null, RatioCriterion.Widescreen)));
			Assert.Equal("b.png f.jpg", Search(false, new ImageSearchProvider(), Images(new SizeCriterion(CompareModes.None, 0, CompareModes.Bigger, 400))));
		}

		/// <summary>Counts its calls and answers as told.</summary>
		class CountingProvider : ImageSearchProvider
		{
			/// <summary>
			/// cost sets the provider's Cost, answer is what every AnalyzeFile call returns, and
			/// calls counts those calls.
			/// </summary>
			public SearchCost cost; public bool answer; public int calls;
			public override SearchCost Cost { get { return cost; } }
			public override bool AnalyzeFile(ExaminedFile file, SearchParameters searchParams, ProviderParameters providerParams) { calls++; return answer; }
		}

		/// <summary>
		/// costly is added first, yet cheap is asked for all five images (never for notes.txt)
		/// while costly sometimes is not, so cheaper providers are asked first. costly is asked
		/// only when cheap's answer leaves the result open: cheap true under all, or cheap false
		/// under any. costly answers matchAll, so all-true finds everything and any-false finds
		/// nothing.
		/// </summary>
		[Theory]
		[InlineData(true, false, "", 0)]
		[InlineData(true, true, "a.jpg b.png c.gif d.bmp f.jpg", 5)]
		[InlineData(false, true, "a.jpg b.png c.gif d.bmp f.jpg", 0)]
		[InlineData(false, false, "", 5)]
		public void AsksTheCostlyProviderOnlyWhenTheCheapOneLeavesItOpen(bool matchAll, bool cheapAnswer, string found, int costlyCalls)
		{
			CountingProvider costly = new CountingProvider { cost = SearchCost.High };
			CountingProvider cheap = new CountingProvider { cost = SearchCost.Cheap, answer = cheapAnswer };
			costly.answer = matchAll;
			Assert.Equal(found, Search(matchAll, costly, Files(""), cheap, Files("")));
			Assert.Equal(5, cheap.calls);
			Assert.Equal(costlyCalls, costly.calls);
		}

		/// <summary>
		/// Checks d.bmp against a name and an exact size. Under all, the name x fails and decides
		/// false. Under any, *.bmp matches and decides true although size 1 does not, and with
		/// neither matching, any gives false.
		/// </summary>
		[Theory]
		[InlineData(true, "x", 40054, false)]
		[InlineData(false, "*.bmp", 1, true)]
		[InlineData(false, "x", 1, false)]
		public void ProviderShortCutsOnTheFirstDecidingCriterion(bool matchAll, string name, long size, bool expected)
		{
			using (ExaminedFile file = new ExaminedFile(Path.Combine(dir, "d.bmp")))
				Assert.Equal(expected, new FileSearchProvider().AnalyzeFile(file, new SearchParameters(matchAll), Files(name, new SizeCriteria(size, CompareModes.Equal))));
		}

		/// <summary>
		/// b.png is overwritten with 616 bytes. None accepts any size, and Bigger and Smaller both
		/// accept equality.
		/// </summary>
		[Theory]
		[InlineData(CompareModes.None, 1, true)]
		[InlineData(CompareModes.Equal, 616, true)]
		[InlineData(CompareModes.Equal, 615, false)]
		[InlineData(CompareModes.Bigger, 616, true)]
		[InlineData(CompareModes.Bigger, 617, false)]
		[InlineData(CompareModes.Smaller, 616, true)]
		[InlineData(CompareModes.Smaller, 615, false)]
		public void ComparesSizes(CompareModes mode, long size, bool expected)
		{
			string path = Path.Combine(dir, "b.png");
			File.WriteAllBytes(path, new byte[616]);
			using (ExaminedFile file = new ExaminedFile(path))
				Assert.Equal(expected, new FileSearchProvider().AnalyzeFile(file, new SearchParameters(true), Files(null, new SizeCriteria(size, mode))));
		}

		/// <summary>
		/// Against RatioCriterion.Standard, 400/300 ≈ 1.33 and 410/300 ≈ 1.37 match, while 430/300
		/// ≈ 1.43 does not. r.png is rewritten in each case.
		/// </summary>
		[Theory]
		[InlineData(400, 300, true)]
		[InlineData(410, 300, true)]
		[InlineData(430, 300, false)]
		public void ComparesAspectRatiosToOneDecimal(int width, int height, bool expected)
		{
			Save("r.png", width, height, ImageFormat.Png);
			using (ExaminedFile file = new ExaminedFile(Path.Combine(dir, "r.png")))
				Assert.Equal(expected, new ImageSearchProvider().AnalyzeFile(file, new SearchParameters(true), Images(null, RatioCriterion.Standard)));
		}

		/// <summary>
		/// Each single flag matches the file of its format, and b.png fails a mask that lacks the
		/// bit its own case uses.
		/// </summary>
		[Theory]
		[InlineData("a.jpg", 1, true)]
		[InlineData("c.gif", 4, true)]
		[InlineData("d.bmp", 8, true)]
		[InlineData("b.png", 16, true)]
		[InlineData("b.png", 1 | 2 | 4 | 8, false)]
		public void MatchesFormatFlags(string name, int flags, bool expected)
		{
			using (ExaminedFile file = new ExaminedFile(Path.Combine(dir, name)))
				Assert.Equal(expected, new ImageSearchProvider().AnalyzeFile(file, new SearchParameters(true), Images(formats: (FormatFlags)flags)));
		}

		/// <summary>
		/// f.jpg matches the make bolt but has no date taken. Under all the missing date fails the
		/// match, while under any the make alone is enough.
		/// </summary>
		[Theory]
		[InlineData(true, false)]
		[InlineData(false, true)]
		public void APhotoWithoutADateDoesNotMatchTheDateTaken(bool matchAll, bool expected)
		{
			using (ExaminedFile file = new ExaminedFile(Path.Combine(dir, "f.jpg")))
				Assert.Equal(expected, new ExifSearchProvider().AnalyzeFile(file, new SearchParameters(matchAll), Exif("bolt", "", "", "", new DateTime(2020, 5, 1))));
		}

		/// <summary>
		/// Without wildcards the pattern may match any part of the value. With * or ? it must match
		/// the whole value, so day* fails on Holiday.JPG. A null value never matches.
		/// </summary>
		[Theory]
		[InlineData("Holiday.JPG", "day", true)]
		[InlineData("Holiday.JPG", "h*.jpg", true)]
		[InlineData("Holiday.JPG", "h?liday.jpg", true)]
		[InlineData("Holiday.JPG", "day*", false)]
		[InlineData(null, "x", false)]
		public void StringsMatchBySubstringOrWildcardIgnoringCase(string value, string pattern, bool expected)
		{
			Assert.Equal(expected, new SearchParameters(true).StringsMatch(value, pattern));
		}

		/// <summary>
		/// Loads the folder into a board and answers the search form through WhenShown once the
		/// context menu's Search... item opens it. It then pumps messages until the board's search
		/// completes.
		/// </summary>
		[Fact]
		public void SearchFromTheShowroomMenuFillsABoardWithTheMatchingImages()
		{
			using (Dranefen.General.HostWindow host = new Dranefen.General.HostWindow())
			{
				ShowroomEnviroment env = new ShowroomPanel(host).Enviroment;
				IntPtr handle = env.Controller.Handle;
				env.Controller.LoadFolderBoard(dir, false);
				env.Controller.Boards.Focus(env.Controller.Boards[0]);
				ShowroomActionsMenuTests.WhenShown<SearchForm>(form =>
				{
					// dialogs holds the file, image and Exif pages in that order, and width combo
					// index 2 is Bigger (see DialogsGiveResetSaveAndLoadTheirSettings). With any
					// chosen, a.jpg (artist Alice), b.png (*.png) and f.jpg (640 wide) are
					// expected.
					BaseSearchDialog[] dialogs = Field<BaseSearchDialog[]>(form, "dialogs");
					Field<TextBox>(dialogs[0], "nameTextBox").Text = "*.png";
					Field<Dranefen.GUI.RadioButton>(dialogs[1], "radioSizeKnown").Checked = true;
					Field<ComboBox>(dialogs[1], "comboWidthCompare").SelectedIndex = 2;
					Field<NumericUpDown>(dialogs[1], "numericWidth").Value = 600;
					Field<TextBox>(dialogs[2], "artistNameTextBox").Text = "alice";
					Field<Dranefen.GUI.RadioButton>(form, "anyRadioButton").Checked = true;
					form.AcceptButton.PerformClick();
				});
				ShowroomActionsMenuTests.Click(env.Controller.GeneralContextMenu, null, "Search...");
				Board board = env.Controller.Boards.FocusedBoard;
				int completedOn = 0;
				env.Controller.GetBoardImage(board).SearchCompleted += delegate { completedOn = Thread.CurrentThread.ManagedThreadId; };
				// Up to 2000 rounds of 10 ms. DoEvents lets the completion arrive on this thread,
				// which the next assertion requires.
				for (int i = 0; i < 2000 && completedOn == 0; i++) { Application.DoEvents(); Thread.Sleep(10); }
				Assert.Equal(Thread.CurrentThread.ManagedThreadId, completedOn);
				// The board's subtitle becomes the searched folder.
				Assert.Equal(dir, board.Subtitle);
				Assert.Equal(new[] { "a.jpg", "b.png", "f.jpg" }, board.Thumbnails.Select(t => t.Info.Name));
			}
		}

		/// <summary>
		/// Reads a private instance field by name; a wrong name makes GetField return null, and the
		/// call then fails.
		/// </summary>
		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>
		/// Each dialog is filled through its private controls, saved, reset to neutral and
		/// reloaded, and the loaded settings must match what was entered.
		/// </summary>
		[Fact]
		public void DialogsGiveResetSaveAndLoadTheirSettings()
		{
			ExifSearchDialog exif = (ExifSearchDialog)new ExifSearchProvider().CreateSearchDialog();
			int changes = 0;
			exif.SettingChanged += (s, e) => changes++;
			Field<TextBox>(exif, "cameraMakeTextBox").Text = "Acme";
			Field<Dranefen.GUI.RadioButton>(exif, "rangeIsKnownRadioButton").Checked = true;
			// Each of the two edits raises SettingChanged once.
			Assert.Equal(2, changes);
			ExifQueryParameters settings = (ExifQueryParameters)exif.Settings;
			Assert.Equal("Acme", settings.Camera.Manufacturer);
			Assert.NotNull(settings.Date);
			DialogState state = exif.SaveState();
			exif.ResetSettings();
			Assert.True(exif.IsSettingsNeutral);
			// Resetting raises no SettingChanged, as the unchanged count shows.
			Assert.Equal(2, changes);
			exif.LoadState(state);
			Assert.Equal("Acme", ((ExifQueryParameters)exif.Settings).Camera.Manufacturer);
			// Loading must restore both radio buttons of the pair, not just the checked one.
			Assert.True(Field<Dranefen.GUI.RadioButton>(exif, "rangeIsKnownRadioButton").Checked);
			Assert.False(Field<Dranefen.GUI.RadioButton>(exif, "rangeIsNotKnownRadioButton").Checked);

			ImageSearchDialog image = new ImageSearchDialog();
			Field<Dranefen.GUI.RadioButton>(image, "radioSizeKnown").Checked = true;
			Field<ComboBox>(image, "comboWidthCompare").SelectedIndex = 2;
			Field<NumericUpDown>(image, "numericWidth").Value = 300;
			Field<Dranefen.GUI.RadioButton>(image, "radioFormatKnown").Checked = true;
			Field<Dranefen.GUI.CheckBox>(image, "checkGif").Checked = true;
			state = image.SaveState();
			image.ResetSettings();
			Assert.True(image.IsSettingsNeutral);
			image.LoadState(state);
			ImageSearchCriteria criteria = (ImageSearchCriteria)image.Settings;
			Assert.Equal(CompareModes.Bigger, criteria.ImageSize.WidthCompareMode);
			Assert.Equal(300, criteria.ImageSize.Width);
			// Only Gif was ticked here, yet the loaded types hold Jpeg as well.
			Assert.Equal(FormatFlags.Jpeg | FormatFlags.Gif, criteria.ImageTypes.ImageTypes);

			FileSearchDialog files = new FileSearchDialog();
			Field<TextBox>(files, "nameTextBox").Text = "*.png";
			Field<ComboBox>(files, "sizeCompareComboBox").SelectedIndex = 3;
			Field<NumericUpDown>(files, "sizeNumeric").Value = 2;
			state = files.SaveState();
			files.ResetSettings();
			Assert.True(files.IsSettingsNeutral);
			files.LoadState(state);
			FileSearchCriteria fileCriteria = (FileSearchCriteria)files.Settings;
			Assert.Equal("*.png", fileCriteria.Keyword);
			Assert.Equal(CompareModes.Smaller, fileCriteria.Size.CompareMode);
			// The value 2 comes back as 2048 bytes, and combo index 3 comes back as Smaller.
			Assert.Equal(2048, fileCriteria.Size.Size);
			// No date was set, so Date stays null.
			Assert.Null(fileCriteria.Date);
		}
	}
}
