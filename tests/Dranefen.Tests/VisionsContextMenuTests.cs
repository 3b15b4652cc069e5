/*
 * Runs VisionsContextMenu through the Explorer helper against real files in a fresh temporary
 * folder. Each test makes files and folders, right-clicks them, checks the menu or help text, then
 * clicks an item and compares the command line that the started program wrote to commandlines.txt.
 * Every click deletes and rereads that one record in the shared programs folder, so clicks running
 * at once would read each other's record.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Dranefen.ShellExtensions;
using Dranefen.ShellHost;
using Xunit;

namespace Dranefen.Tests
{
	public class VisionsContextMenuTests : IDisposable
	{
		/// <summary>
		/// Static, so the folder search and registration run once for all tests rather than per
		/// instance.
		/// </summary>
		static readonly string Programs = Install();
		/// <summary>
		/// Each test instance gets its own random folder, so paths never collide between tests;
		/// Dispose removes it.
		/// </summary>
		readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		// The installer's keys, pointing the application location at the stand-in programs.
		static string Install()
		{
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			// Walks up parent folders until one holds stubs/Shell/bin/programs; if none does, dir
			// becomes null and the loop throws.
			while (!Directory.Exists(Path.Combine(dir.FullName, "stubs/Shell/bin/programs")))
				dir = dir.Parent;
			string programs = Path.Combine(dir.FullName, "stubs/Shell/bin/programs");
			Dranefen.General.MainApplication.RegisterApplicationLocation(programs);
			return programs;
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		// Makes "name/" as a folder and "name" as a file under the test folder; returns the full path.
		string Make(string name)
		{
			// The trailing slash only marks a folder and is stripped before combining; a file
			// needs its folder made first.
			string path = Path.Combine(_dir, name.TrimEnd('/'));
			if (name.EndsWith("/"))
				Directory.CreateDirectory(path);
			else
				File.WriteAllText(path, "x");
			return path;
		}

		// Clicks the item and returns the command line the started stand-in program recorded.
		static string Click(object extension, int offset)
		{
			string record = Path.Combine(Programs, "commandlines.txt");
			// Deleting the old record first means the wait below sees only this click's output.
			File.Delete(record);
			Explorer.Invoke(extension, offset);
			// Polls up to 300 times at 100 ms, about 30 seconds; if no record appears, ReadAllText
			// throws and the test fails.
			for (int i = 0; i < 300 && !File.Exists(record); i++)
				Thread.Sleep(100);
			// Extra pause after the record appears, so the program can finish writing it.
			Thread.Sleep(200);
			return File.ReadAllText(record).Trim();
		}

		static string[] ListIn(string commandLine)
		{
			// Exactly one token must end in .tmp, or Single throws; the lines are sorted so the
			// written order does not matter.
			return File.ReadAllLines(commandLine.Split(' ').Single(t => t.EndsWith(".tmp"))).OrderBy(p => p).ToArray();
		}

		[Fact]
		public void RightClickOnAFolderOffersItsItemsAndQuickMenusAndBeginsTheSlideshowOfItsImages()
		{
			string album = Make("album/");
			string[] images = { Make("album/a.jpg"), Make("album/b.png") };
			Make("album/inner/");
			Make("album/inner/c.jpg");
			var extension = new VisionsContextMenu();
			var lines = Explorer.ReadMenu(Explorer.RightClick(extension, new[] { album }, out int used));
			Assert.Equal(17, used);
			Assert.Equal(6, lines.Count(l => l.EndsWith(" >")));
			Assert.All(Enumerable.Range(1, 16), k => Assert.Single(lines, l => l.EndsWith(" [" + k + "]")));
			Assert.Contains(album, Explorer.HelpText(extension, 2, true));
			string started = Click(extension, 1);
			Assert.StartsWith("ResetSize.exe /image ", started);
			// The image in album/inner is not expected, so the list holds only the folder's direct
			// images.
			Assert.Equal(images, ListIn(started));
		}

		[Fact]
		public void AQuickItemOnSeveralFoldersHandsTheBatchProcessorTheirImagesAndTheAction()
		{
			string one = Make("one/"), two = Make("two/");
			string[] images = { Make("one/a.jpg"), Make("two/b.jpg") };
			var extension = new VisionsContextMenu();
			Explorer.RightClick(extension, new[] { one, two }, out int used);
			string rotate = Click(extension, 10);
			Assert.StartsWith("BatchProcessor.exe /action ", rotate);
			Assert.Equal(images, ListIn(rotate));
			// Token 2 is the action argument; offsets 10 and 11 must pass different actions.
			Assert.NotEqual(rotate.Split(' ')[2], Click(extension, 11).Split(' ')[2]);
		}

		[Fact]
		public void FilesAndFoldersTogetherArePrintedFromOneListOfAllTheirImages()
		{
			string album = Make("album/");
			// scan has no extension yet is expected, so selected files are listed as they are.
			string[] images = { Make("album/a.jpg"), Make("scan") };
			var extension = new VisionsContextMenu();
			Explorer.RightClick(extension, new[] { album, images[1] }, out int used);
			Assert.Equal(17, used);
			string print = Click(extension, 3);
			Assert.StartsWith("ImageViewer.exe /print /fromlist ", print);
			Assert.Equal(images, ListIn(print));
		}

		[Fact]
		public void OnNothingItKnowsTheMenuOnlyLaunchesTheProgram()
		{
			var extension = new VisionsContextMenu();
			// This path is never created, so the selection names nothing on disk.
			Explorer.RightClick(extension, new[] { Path.Combine(_dir, "gone") }, out int used);
			Assert.Equal(2, used);
			Assert.NotEmpty(Explorer.HelpText(extension, 1, true));
			Assert.Equal("ResetSize.exe", Click(extension, 1));
		}

		[Theory]
		[InlineData("singleFile", "scan")]
		[InlineData("multipleFile", "scan", "scan2")]
		[InlineData("singleFolder", "album/")]
		[InlineData("multipleFolder", "album/", "album2/")]
		[InlineData("group", "album/", "scan")]
		[InlineData("none", "album/", "missing")]
		public void DetermineSelectionNamesTheKindOfSelection(string kind, params string[] names)
		{
			string[] paths = names.Select(n => n == "missing" ? Path.Combine(_dir, n) : Make(n)).ToArray();
			var extension = new VisionsContextMenu();
			Explorer.RightClick(extension, paths, out int used);
			// Reads the private _selection field by reflection, so renaming that field breaks this
			// test.
			object selection = typeof(VisionsContextMenu).GetField("_selection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(extension);
			Assert.Equal(kind, selection.ToString());
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void HelpTextIsWrittenInUnicodeOrAnsiAsAsked(bool unicode)
		{
			string album = Make("album/");
			var extension = new VisionsContextMenu();
			Explorer.RightClick(extension, new[] { album }, out int used);
			Assert.Contains("\"" + album + "\"", Explorer.HelpText(extension, 3, unicode));
		}
	}
}
