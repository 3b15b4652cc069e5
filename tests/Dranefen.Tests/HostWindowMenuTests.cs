/*
 * Opens menu items of the host window and answers the modal windows they raise: the settings
 * window, whose showroom page is edited and then confirmed or cancelled, and the update wizard,
 * checked against a local update server. ClickAndAnswer lets a timer act on the form from inside
 * the modal loop once it is visible. The global settings file path and configuration are static,
 * so the settings test points them at a temp folder and restores the path in finally.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.Showroom;
using Dranefen.Update;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class HostWindowMenuTests
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so each test gets its own folder.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		// Clicks the host's menu item; the timer answers the modal window it opens once it is ready
		// (closing it after ten seconds if it never is)
		static void ClickAndAnswer<T>(HostWindow host, string item, Func<T, bool> answered) where T : Form
		{
			// A Windows Forms timer ticks on the UI thread, which keeps running inside the modal
			// loop that PerformClick enters.
			var timer = new Timer { Interval = 100 };
			int ticks = 0;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is T && form.Visible && (answered((T)form) || ++ticks > 100))
					{
						timer.Stop();
						form.Close();
						return;
					}
			};
			timer.Start();
			((ToolStripMenuItem)Field(host, item)).PerformClick();
			// PerformClick returns only after the modal window closes, so the timer is disposed
			// once it has done its work.
			timer.Dispose();
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void SettingsOkSavesAndAppliesTheShowroomPageCancelKeepsIt(bool ok)
		{
			string saved = MainApplication.GlobalConfiguration.SettingsFile;
			MainApplication.GlobalConfiguration.SettingsFile = Path.Combine(root, "config.xml");
			MainApplication.Configuration = new MainApplication.GlobalConfiguration();
			try
			{
				using (HostWindow host = new HostWindow())
				{
					ShowroomPanel panel = new ShowroomPanel(host);
					host.ApplicationPanel = panel;
					host.Show();
					ClickAndAnswer<SettingsWindow>(host, "settingsMenuItem", settings =>
					{
						object page = Field(settings, "showroomPage");
						((Control)Field(page, "backgroundColorPanel")).BackColor = Color.Navy;
						((CheckBox)Field(page, "drawTwinStatusIconsCheckBox")).Checked = true;
						((RadioButton)Field(page, "topRightRadioButton")).Checked = true;
						((Button)Field(settings, ok ? "btnOK" : "btnCancel")).PerformClick();
						return true;
					});
					// Cancel leaves the showroom background at its default black.
					Assert.Equal((ok ? Color.Navy : Color.Black).ToArgb(), panel.Enviroment.Controller.BackColor.ToArgb());
				}
				// On OK the configuration is loaded from the file to prove it was saved; on Cancel
				// the in-memory configuration must be unchanged.
				ShowroomConfiguration kept = ok ? MainApplication.GlobalConfiguration.Load().Showroom : ShowroomPanel.Configuration;
				Assert.Equal(new object[] { (ok ? Color.Navy : Color.Black).ToArgb(), ok, ok ? ContentAlignment.TopRight : ContentAlignment.BottomRight },
					new object[] { kept.ShowroomBackgroundColor.ToArgb(), kept.DrawTwinStatusIcons, kept.TwinStatusIconsCorner });
			}
			finally
			{
				MainApplication.GlobalConfiguration.SettingsFile = saved;
			}
		}

		[Fact]
		public void CheckForUpdatesOffersTheNewerVersionOfTheProgram()
		{
			string current = typeof(MainApplication).Assembly.GetName().Version.ToString();
			// Both the running version and 9.1 are published, so the wizard must offer the newer
			// one.
			UpdateTests.Publish(root, UpdateTests.Version(current), ReleaseStage.Final);
			UpdateTests.Publish(root, UpdateTests.Version("9.1"), ReleaseStage.Final);
			int port = UpdateTests.FreePort();
			MainApplication.Configuration = new MainApplication.GlobalConfiguration { UpdateServerAddress = "http://127.0.0.1:" + port };
			string versions = null;
			using (var server = new Stubs.UpdateServer.UpdateServer(root, port))
			using (HostWindow host = new HostWindow())
			{
				server.Start();
				host.Show();
				ClickAndAnswer<UpdateWizard>(host, "checkForUpdatesMenuItem", wizard =>
				{
					versions = wizard.Controls.Find("installedVersionLabel", true)[0].Text + " > " + wizard.Controls.Find("newVersionLabel", true)[0].Text;
					// The wizard is answered only once the new version label has been filled in.
					return !versions.EndsWith("> ");
				});
			}
			// Each label shows the version followed by its release stage.
			Assert.Equal(current + " Final > 9.1 Final", versions);
		}
	}
}
