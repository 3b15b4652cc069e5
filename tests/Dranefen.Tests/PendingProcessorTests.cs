/*
 * Runs the ProcessingWindow against a PendingActions.xml placed in the temp folder's $pending$
 * directory and checks the result on disk. The downloaded file must replace app.txt, obsolete.txt
 * must be deleted, the external touch command must create its marker, and the pending folder must
 * be removed. The window runs its own message loop on an STA thread and must close itself within a
 * minute.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dranefen.PendingProcessor;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Pending actions")]
	public class PendingProcessorTests
	{
		[Fact]
		public void AppliesCopyDeleteAndCommandThenRemovesThePendingFolder()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			// A fixed path shared by every run; the Pending actions collection keeps tests in it
			// from running at the same time.
			string pending = Path.Combine(Path.GetTempPath(), "$pending$");
			Directory.CreateDirectory(pending);
			File.WriteAllText(Path.Combine(dir, "download.tmp"), "new");
			File.WriteAllText(Path.Combine(dir, "app.txt"), "old");
			File.WriteAllText(Path.Combine(dir, "obsolete.txt"), "x");
			string marker = Path.Combine(dir, "command-ran");
			// The external command is told to wait for touch, so the marker should exist once the
			// window has closed. The test needs /usr/bin/touch to be present.
			File.WriteAllText(Path.Combine(pending, "PendingActions.xml"),
				"<PendingActions><CommandToExecute>/bin/true</CommandToExecute><ExecuteWhenDone>false</ExecuteWhenDone>" +
				"<PendingFileAction><Action>Copy</Action><TemporaryName>" + Path.Combine(dir, "download.tmp") + "</TemporaryName><RealName>app.txt</RealName><TargetPath>" + dir + "</TargetPath></PendingFileAction>" +
				"<PendingFileAction><Action>Delete</Action><TemporaryName/><RealName>obsolete.txt</RealName><TargetPath>" + dir + "</TargetPath></PendingFileAction>" +
				"<ExternalCommand><Title>touch</Title><Filename>/usr/bin/touch</Filename><Arguments>" + marker + "</Arguments><Wait>true</Wait><Timeout>10000</Timeout></ExternalCommand>" +
				"</PendingActions>");

			var thread = new Thread(() => Application.Run(new ProcessingWindow()));
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// Join returning false means the window never closed by itself within 60 seconds.
			Assert.True(thread.Join(60000));

			Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "app.txt")));
			Assert.False(File.Exists(Path.Combine(dir, "download.tmp")));
			Assert.False(File.Exists(Path.Combine(dir, "obsolete.txt")));
			Assert.True(File.Exists(marker));
			Assert.False(Directory.Exists(pending));
		}
	}
}
