/*
 * Tests update planning, the stub update server and a full update run. Version builds a product
 * version from "id:hash" strings, and UpdatePlan compares a current and a target version file by
 * file id and hash. Publish lays out a version folder with its files and version.xml for the stub
 * server, and FreePort picks a loopback port for it. Tests in the "Pending actions" collection
 * never run in parallel with one another.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using Dranefen.Update;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Pending actions")]
	public class UpdateTests
	{
		/// <summary>
		/// "a:1" gives FileId "a" and Hash "1"; an entry without a colon fails at index [1].
		/// </summary>
		internal static ProductVersion Version(string version, params string[] files)
		{
			var v = new ProductVersion("Dranefen", new SerializableVersion(version));
			v.Content.Files = files.Select(f => new VersionFile
			{
				FileId = f.Split(':')[0], LocalPath = "{StartupPath}/" + f.Split(':')[0],
				Url = "Dranefen/" + version + "/" + f.Split(':')[0], Hash = f.Split(':')[1]
			}).ToArray();
			return v;
		}

		static readonly ApplicationLocations Here = new ApplicationLocations("/app", "/app/Dranefen.exe");

		static string States(UpdatePlan plan)
		{
			return string.Join(" ", plan.Objects.Select(o => o.Item.Id + "=" + o.State));
		}

		[Fact]
		public void PlanListsAddedModifiedDeletedAndUnchangedFiles()
		{
			// a keeps its hash, b's changes, c exists only in the current version and d only in
			// the target; results are listed in id order.
			var plan = new UpdatePlan(Here, Version("1.0", "a:1", "b:1", "c:1"), Version("1.1", "a:1", "b:2", "d:1"));
			Assert.Equal("a=Unchanged b=Modified c=Deleted d=Added", States(plan));
			// {StartupPath} is expected to resolve to the application folder "/app".
			Assert.Equal("/app/b", ((VersionFile)plan.Objects[1].Item).LocalPath);
		}

		[Theory]
		[InlineData("1.0", "2.0", UpdateType.Upgrade)]
		[InlineData("2.0", "1.10", UpdateType.Downgrade)]
		public void PlanKnowsUpgradeFromDowngrade(string current, string target, UpdateType expected)
		{
			Assert.Equal(expected, new UpdatePlan(Here, Version(current), Version(target)).UpdateType);
		}

		[Fact]
		public void EqualVersionsHaveNoPlan()
		{
			// Equal versions are refused even when file hashes differ.
			Assert.Throws<ArgumentException>(() => new UpdatePlan(Here, Version("1.0", "a:1"), Version("1.0", "a:2")));
		}

		[Fact]
		public void CurrentVersionBelowTheMinimumIsRefused()
		{
			var target = Version("3.0");
			target.MinimumVersionRequired = new SerializableVersion("2.0");
			// 1.5 is below the minimum of 2.0 and is refused, while exactly 2.0 is accepted.
			Assert.ThrowsAny<Exception>(() => new UpdatePlan(Here, Version("1.5"), target));
			Assert.Equal(UpdateType.Upgrade, new UpdatePlan(Here, Version("2.0"), target).UpdateType);
		}

		[Theory]
		[InlineData(new string[0], new[] { "x:1", "y:1" }, "x=Added y=Added")]
		[InlineData(new[] { "x:1", "y:1" }, new string[0], "x=Deleted y=Deleted")]
		[InlineData(new[] { "m:1" }, new[] { "a:1", "z:1" }, "a=Added m=Deleted z=Added")]
		public void IdsOnOneSideOnlyAreAddedOrDeleted(string[] current, string[] target, string expected)
		{
			Assert.Equal(expected, States(new UpdatePlan(Here, Version("1.0", current), Version("2.0", target))));
		}

		internal static string Publish(string root, ProductVersion version, ReleaseStage stage, params string[] contents)
		{
			version.Stage = stage;
			// Writes into root/Dranefen/<version>/, the layout the stub server reads.
			string folder = Directory.CreateDirectory(Path.Combine(root, "Dranefen", version.Version.ToString())).FullName;
			// Contents pair with Files by index, so an empty contents list writes only
			// version.xml.
			for (int i = 0; i < contents.Length; i++)
				File.WriteAllText(Path.Combine(folder, version.Content.Files[i].FileId), contents[i]);
			using (var stream = File.Create(Path.Combine(folder, "version.xml")))
				new XmlSerializer(typeof(ProductVersion)).Serialize(stream, version);
			return folder;
		}

		internal static int FreePort()
		{
			// Port 0 lets the system choose a free port; the listener is stopped so the server can
			// bind it.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public void ServerGivesTheLatestVersionOfTheAskedStageOrNone()
		{
			string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Publish(root, Version("1.0"), ReleaseStage.Final);
			Publish(root, Version("1.1"), ReleaseStage.Final);
			Publish(root, Version("1.2"), ReleaseStage.Beta);
			int port = FreePort();
			using (var server = new Stubs.UpdateServer.UpdateServer(root, port))
			{
				server.Start();
				var details = new UpdateServerDetails("http://127.0.0.1:" + port);
				// Of 1.0 and 1.1 final and 1.2 beta, Final resolves to 1.1 and Beta to 1.2, and an
				// unknown product yields null.
				Assert.Equal("1.1", UpdateInfoManager.GetLatestVersionDetails(details, "Dranefen", ReleaseStage.Final).Version.ToString());
				Assert.Equal("1.2", UpdateInfoManager.GetLatestVersionDetails(details, "Dranefen", ReleaseStage.Beta).Version.ToString());
				Assert.Null(UpdateInfoManager.GetLatestVersionDetails(details, "Other", ReleaseStage.Beta));
				Assert.Equal("1.0", UpdateInfoManager.GetProductVersionDetails(details, "Dranefen", new SerializableVersion("1.0")).Version.ToString());
			}
		}

		[Fact]
		public void RunLeavesTheTargetFilesInTheApplicationFolderThroughTheProcessor()
		{
			string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string app = Directory.CreateDirectory(Path.Combine(root, "installed")).FullName;
			foreach (string name in new[] { "app.txt", "old.txt", "same.txt", "Dranefen.exe" })
				File.WriteAllText(Path.Combine(app, name), "1.0 " + name);
			// 1.0 is published with metadata only, since the installed folder already holds its
			// files.
			Publish(root, Version("1.0", "app.txt:1", "old.txt:1", "same.txt:1"), ReleaseStage.Final);
			// Against 1.0, app.txt changes, new.txt is added, same.txt keeps its hash and old.txt
			// is removed.
			Publish(root, Version("1.1", "app.txt:2", "new.txt:1", "same.txt:1"), ReleaseStage.Final, "1.1 app.txt", "1.1 new.txt", "1.1 same.txt");
			int port = FreePort();
			using (var server = new Stubs.UpdateServer.UpdateServer(root, port))
			{
				server.Start();
				var details = new UpdateServerDetails("http://127.0.0.1:" + port);
				var plan = new UpdatePlan(new ApplicationLocations(app, Path.Combine(app, "Dranefen.exe")),
					UpdateInfoManager.GetProductVersionDetails(details, "Dranefen", new SerializableVersion("1.0")),
					UpdateInfoManager.GetLatestVersionDetails(details, "Dranefen", ReleaseStage.Final));
				var manager = new UpdateThreadManager(plan, details, false);
				int items = 0;
				manager.ItemCompleted += (s, e) => items++;
				Assert.True(UpdateThreadManager.IsUpdaterAvailable());
				manager.Run();
				Assert.Equal(RunningState.Finished, manager.GetState());
				// The test expects exactly two completed items for this plan.
				Assert.Equal(2, items);
			}
			// Waits up to 600 x 100 ms = 60 seconds for the $pending$ folder in the temp directory
			// to disappear before checking the application folder.
			string pending = Path.Combine(Path.GetTempPath(), "$pending$");
			for (int i = 0; i < 600 && Directory.Exists(pending); i++)
				Thread.Sleep(100);
			Assert.Equal("1.1 app.txt", File.ReadAllText(Path.Combine(app, "app.txt")));
			Assert.Equal("1.1 new.txt", File.ReadAllText(Path.Combine(app, "new.txt")));
			// same.txt keeps its 1.0 content even though 1.1 publishes new text, because its hash
			// did not change.
			Assert.Equal("1.0 same.txt", File.ReadAllText(Path.Combine(app, "same.txt")));
			Assert.False(File.Exists(Path.Combine(app, "old.txt")));
		}
	}
}
