/*
 * Drives UpdateWizard against the stub server, with 0.9, 1.0 and 1.1 published and 1.1 requiring
 * at least 1.0 and listing one change. Private fields are read by reflection to tell which panel
 * is shown and how many changes are listed. An installed 1.0 reaches the new-version page with
 * Next enabled; 0.9 reaches the same page but cannot go on; 1.1 is already the latest and lands on
 * the result page.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.General.Forms;
using Dranefen.Update;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class UpdateWizardTests
	{
		static object Field(object owner, System.Type type, string name)
		{
			// Only non-public instance fields declared on type itself are found, and a missing
			// name leaves GetField null.
			return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		[Theory]
		[InlineData("1.0", "defaultPanel2", true, 1)]
		[InlineData("0.9", "defaultPanel2", false, 1)]
		[InlineData("1.1", "pageResult", true, 0)]
		public void CheckingForUpdatesShowsTheNewVersionRefusesBelowTheMinimumOrFindsNone(string installed, string page, bool nextEnabled, int changes)
		{
			string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string app = Directory.CreateDirectory(Path.Combine(root, "installed")).FullName;
			File.WriteAllText(Path.Combine(app, "Dranefen.exe"), "");
			UpdateTests.Publish(root, UpdateTests.Version("0.9"), ReleaseStage.Final);
			UpdateTests.Publish(root, UpdateTests.Version("1.0"), ReleaseStage.Final);
			var latest = UpdateTests.Version("1.1");
			latest.MinimumVersionRequired = new SerializableVersion("1.0");
			latest.Meta.Changes = new[] { new VersionChange { ChangeType = VersionChangeType.Fixed, Description = "a fix" } };
			UpdateTests.Publish(root, latest, ReleaseStage.Final);
			int port = UpdateTests.FreePort();
			using (var server = new Stubs.UpdateServer.UpdateServer(root, port))
			using (var wizard = new UpdateWizard(new ApplicationLocations(app, Path.Combine(app, "Dranefen.exe")),
				new UpdateServerDetails("http://127.0.0.1:" + port), "Dranefen", new SerializableVersion(installed), ReleaseStage.Final, false))
			{
				server.Start();
				// The check is expected to be finished by the time Show returns.
				wizard.Show();
				// Fields named "default..." are declared on WizardBase and must be looked up
				// there, because base-class private fields are not found from the derived type.
				object expected = Field(wizard, page.StartsWith("default") ? typeof(WizardBase) : typeof(UpdateWizard), page);
				Assert.Same(expected, wizard.PanelsHost.SelectedPanel);
				Assert.Equal(nextEnabled, wizard.NextEnabled);
				Assert.Equal(changes, ((ListView)Field(wizard, typeof(UpdateWizard), "listViewChanges")).Items.Count);
			}
		}
	}
}
