/*
 * Checks the showroom settings panel. Save must write its controls into the shared showroom
 * configuration, which a live showroom picks up at once and which survives XML serialization of
 * the global configuration, and a new panel must show the saved values. The colour buttons must
 * keep a picked colour only on OK, and the twin-status-icons box must enable its four position
 * buttons. Private controls and handlers are reached by reflection through Field and Call.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.General;
using ColorDialog = Dranefen.GUI.Dialogs.ColorDialog;
using Dranefen.Showroom;
using SlimDX.Direct3D9;
using Xunit;

namespace Dranefen.Tests
{
	[Collection("Windows Forms")]
	public class ShowroomConfigurationTests
	{
		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>
		/// Invokes a private event handler as the control would, with the owner as sender and empty
		/// event args.
		/// </summary>
		static void Call(object owner, string handler)
		{
			owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(owner, new object[] { owner, EventArgs.Empty });
		}

		[Fact]
		public void SavedSettingsAreWrittenAppliedByTheShowroomAndShownAgain()
		{
			// Starts from default settings; the asserts below compare against these defaults.
			MainApplication.Configuration = new MainApplication.GlobalConfiguration();
			using (var showroom = new ShowroomEnviroment { Size = new Size(800, 600) })
			using (var panel = new ShowroomConfigurationPanel())
			{
				// Creates the controller's handle so the showroom is live when the panel saves.
				IntPtr handle = showroom.Controller.Handle;
				Assert.Equal(ShowroomPanel.Configuration.ShowSkyBox, Field<CheckBox>(panel, "showSkyBoxCheckBox").Checked);
				Assert.Equal((decimal)ShowroomPanel.Configuration.MaximalBoardRatio, Field<NumericUpDown>(panel, "maximalBoardRatioNumeric").Value);
				Field<CheckBox>(panel, "showSkyBoxCheckBox").Checked = !ShowroomPanel.Configuration.ShowSkyBox;
				Field<NumericUpDown>(panel, "maximalBoardRatioNumeric").Value = 2.5m;
				Field<NumericUpDown>(panel, "animationDurationNumeric").Value = 250;
				Field<ComboBox>(panel, "multiSamplingComboBox").SelectedItem = MultisampleType.FourSamples;
				Field<Control>(panel, "slideBackgroundColorPanel").BackColor = Color.Red;
				panel.Save();
				// The showroom takes the saved values at once: the sky box flag opposite to the
				// default, a 2.5 board ratio and 250 ms animations.
				Assert.Equal(!new ShowroomConfiguration().ShowSkyBox, showroom.Controller.ShowSkyBox);
				Assert.Equal(new object[] { 2.5f, 250 }, new object[] { showroom.Controller.MaximalBoardRatio, showroom.Controller.Boards.AnimationDuration });
			}
			ShowroomConfiguration saved = ShowroomPanel.Configuration;
			Assert.Equal(new object[] { 2.5f, 250, MultisampleType.FourSamples, Color.Red.ToArgb() },
				new object[] { saved.MaximalBoardRatio, saved.AnimationDuration, saved.ShowroomMultiSampling, saved.SlideshowBackgroundColor.ToArgb() });
			// An in-memory XML round trip of the whole global configuration must keep the
			// slideshow background colour.
			var xml = new System.Xml.Serialization.XmlSerializer(typeof(MainApplication.GlobalConfiguration));
			var stream = new MemoryStream();
			xml.Serialize(stream, MainApplication.Configuration);
			stream.Position = 0;
			Assert.Equal(Color.Red.ToArgb(), ((MainApplication.GlobalConfiguration)xml.Deserialize(stream)).Showroom.SlideshowBackgroundColor.ToArgb());
			// A panel built after the save shows the saved values.
			using (var panel = new ShowroomConfigurationPanel())
			{
				Assert.Equal(saved.ShowSkyBox, Field<CheckBox>(panel, "showSkyBoxCheckBox").Checked);
				Assert.Equal(250, Field<NumericUpDown>(panel, "animationDurationNumeric").Value);
				Assert.Equal(Color.Red.ToArgb(), Field<Control>(panel, "slideBackgroundColorPanel").BackColor.ToArgb());
			}
		}

		[Theory]
		[InlineData("button_backgroundColor_Click", "backgroundColorPanel", DialogResult.OK)]
		[InlineData("button_slideBackgroundColor_Click", "slideBackgroundColorPanel", DialogResult.OK)]
		[InlineData("button_slideBackgroundColor_Click", "slideBackgroundColorPanel", DialogResult.Cancel)]
		public void ColourButtonsKeepTheColourPickedOnlyOnOk(string handler, string swatch, DialogResult answer)
		{
			MainApplication.Configuration = new MainApplication.GlobalConfiguration();
			using (var form = new Form())
			using (var timer = new Timer { Interval = 100 })
			{
				var panel = new ShowroomConfigurationPanel();
				form.Controls.Add(panel);
				form.Show();
				int before = Field<Control>(panel, swatch).BackColor.ToArgb();
				// The colour dialog is modal: the timer answers it once it is open.
				timer.Tick += delegate
				{
					foreach (Form open in Application.OpenForms)
					{
						ColorDialog dialog = open as ColorDialog;
						if (dialog != null && dialog.Visible)
						{
							timer.Stop();
							dialog.Color = Color.FromArgb(10, 20, 30);
							// Setting DialogResult on a modal form closes it and hands that answer
							// back to the handler.
							dialog.DialogResult = answer;
							return;
						}
					}
				};
				timer.Start();
				Call(panel, handler);
				// On Cancel the swatch must keep the colour it had before the click.
				int expected = answer == DialogResult.OK ? Color.FromArgb(10, 20, 30).ToArgb() : before;
				Assert.Equal(expected, Field<Control>(panel, swatch).BackColor.ToArgb());
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TwinStatusIconsBoxEnablesItsFourControls(bool draw)
		{
			MainApplication.Configuration = new MainApplication.GlobalConfiguration();
			using (var panel = new ShowroomConfigurationPanel())
			{
				CheckBox box = Field<CheckBox>(panel, "drawTwinStatusIconsCheckBox");
				// Setting the opposite value first makes the second assignment a real change, so
				// the CheckedChanged handling runs for both true and false.
				box.Checked = !draw;
				box.Checked = draw;
				foreach (string name in new[] { "topLeftRadioButton", "topRightRadioButton", "bottomLeftRadioButton", "bottomRightRadioButton" })
					Assert.Equal(draw, Field<Control>(panel, name).Enabled);
			}
		}
	}
}
