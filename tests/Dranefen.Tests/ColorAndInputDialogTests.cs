/*
 * Drives the colour dialog, the input dialog and the colour helpers behind them. The dialog tests
 * show each form, set its private controls found by field name, and read back Color or
 * DialogResult, checking that every tab and the hex box feed one shared colour. The HSV round trip
 * and the message-box answer mapping are checked as plain functions.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.GUI;
using Xunit;
using ColorDialog = Dranefen.GUI.Dialogs.ColorDialog;

namespace Dranefen.Tests
{
	/// <summary>
	/// Shares the Windows Forms collection with the album tests, so the two classes never run at
	/// the same time.
	/// </summary>
	[Collection("Windows Forms")]
	public class ColorAndInputDialogTests
	{
		static T Get<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>
		/// Finds the row whose first cell shows the name and makes its second cell current, which
		/// the dialog takes as a pick. If no row matches, nothing changes and the colour assertion
		/// that follows fails.
		/// </summary>
		static void SelectRow(DataGridView grid, string name)
		{
			foreach(DataGridViewRow row in grid.Rows)
			{
				if((string)row.Cells[0].Value == name)
				{
					grid.CurrentCell = row.Cells[1];
					return;
				}
			}
		}

		[Fact]
		public void PicksAColourThroughEachTabAndTheHexBox()
		{
			using(ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = Color.FromArgb(255, 10, 20, 30);
				dialog.Show();
				Assert.Equal(10m, Get<NumericUpDown>(dialog, "redNumeric").Value);
				// The hex box shows ARGB: FF for alpha, then 0A, 14 and 1E for 10, 20 and 30.
				Assert.Equal("FF0A141E", Get<TextBox>(dialog, "hexTextBox").Text);

				Get<NumericUpDown>(dialog, "redNumeric").Value = 200;
				Assert.Equal(Color.FromArgb(255, 200, 20, 30), dialog.Color);

				TabbedPanelsHost tabs = Get<TabbedPanelsHost>(dialog, "tabsHost");
				tabs.SelectedPanel = Get<HostedPanel>(dialog, "hsbPanel");
				Get<NumericUpDown>(dialog, "saturationNumeric").Value = 100;
				Get<NumericUpDown>(dialog, "brightnessNumeric").Value = 100;
				Get<NumericUpDown>(dialog, "hueNumeric").Value = 120;
				// Hue 120 with saturation and brightness at 100 gives pure green, 0, 255, 0,
				// replacing the red set before. ToArgb compares only the value, because Color
				// equality also compares whether a colour is named.
				Assert.Equal(Color.FromArgb(255, 0, 255, 0).ToArgb(), dialog.Color.ToArgb());

				tabs.SelectedPanel = Get<HostedPanel>(dialog, "systemColorsPanel");
				// Changing tabs alone keeps the colour; the pick happens only when a row is
				// selected.
				Assert.Equal(Color.FromArgb(255, 0, 255, 0).ToArgb(), dialog.Color.ToArgb());
				SelectRow(Get<DataGridView>(dialog, "systemColorsGrid"), "Highlight");
				// Plain Equal here requires the dialog to return the named system colour itself,
				// not just its current value.
				Assert.Equal(SystemColors.Highlight, dialog.Color);

				tabs.SelectedPanel = Get<HostedPanel>(dialog, "knownColorsPanel");
				SelectRow(Get<DataGridView>(dialog, "knownColorsGrid"), "Tomato");
				Assert.Equal(Color.Tomato, dialog.Color);

				tabs.SelectedPanel = Get<HostedPanel>(dialog, "rgbPanel");
				TextBox hex = Get<TextBox>(dialog, "hexTextBox");
				hex.Text = "FF102030";
				// A full eight-digit entry applies at once: hex 10, 20 and 30 are 16, 32 and 48.
				Assert.Equal(Color.FromArgb(255, 16, 32, 48), dialog.Color);
				hex.Text = "123";
				// "123" is too short to be a colour, so on leaving the box its text goes back to
				// the last valid colour.
				dialog.GetType().GetMethod("hexTextBox_Leave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { hex, System.EventArgs.Empty });
				Assert.Equal("FF102030", hex.Text);

				Get<Dranefen.GUI.Button>(dialog, "okButton").PerformClick();
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				Assert.Equal(Color.FromArgb(255, 16, 32, 48), dialog.Color);
			}
		}

		[Fact]
		public void WithoutTransparencyAlphaIsHiddenAndOpaque()
		{
			using(ColorDialog dialog = new ColorDialog())
			{
				dialog.Show();
				dialog.Color = Color.FromArgb(100, 1, 2, 3);
				// Turning transparency off forces alpha to 255 and hides the alpha controls, and
				// later edits keep the colour opaque.
				dialog.AllowColorTransparency = false;
				Assert.Equal(255, dialog.Color.A);
				Assert.False(Get<Panel>(dialog, "rgbAlphaPanel").Visible);
				Assert.False(Get<NumericUpDown>(dialog, "alphaNumeric").Visible);
				Get<NumericUpDown>(dialog, "greenNumeric").Value = 50;
				Assert.Equal(Color.FromArgb(255, 1, 50, 3), dialog.Color);
			}
		}

		[Fact]
		public void HexWithHighAlphaParsesAsTheBitPattern()
		{
			using(ColorDialog dialog = new ColorDialog())
			{
				dialog.Show();
				Get<TextBox>(dialog, "hexTextBox").Text = "80FF0000";
				// The text is read as unsigned ARGB, so 80 gives alpha 128 even though the same
				// bits form a negative signed 32-bit number.
				Assert.Equal(Color.FromArgb(128, 255, 0, 0), dialog.Color);
			}
		}

		[Theory]
		[InlineData(255, 0, 0, 0f, 1f, 1f)]
		[InlineData(0, 255, 0, 120f, 1f, 1f)]
		[InlineData(0, 0, 255, 240f, 1f, 1f)]
		[InlineData(128, 128, 128, 0f, 0f, 0.502f)]
		[InlineData(0, 0, 0, 0f, 0f, 0f)]
		public void HsvConvertsToRgbAndBack(int r, int g, int b, float h, float s, float v)
		{
			// The outputs start at -1, and the bytes below at 1, so the assertions prove the
			// methods wrote them.
			float hue = -1, saturation = -1, brightness = -1;
			Imaging.RGBtoHSV((byte)r, (byte)g, (byte)b, ref hue, ref saturation, ref brightness);
			// Hue is in degrees, and saturation and brightness run from 0 to 1, compared to two
			// decimals. Grey 128 gives 128 / 255 ≈ 0.502, and grey or black gives hue and
			// saturation 0.
			Assert.Equal(h, hue, 2);
			Assert.Equal(s, saturation, 2);
			Assert.Equal(v, brightness, 2);

			byte red = 1, green = 1, blue = 1;
			Imaging.HSVtoRGB(hue, saturation, brightness, ref red, ref green, ref blue);
			Assert.Equal(new byte[] { (byte)r, (byte)g, (byte)b }, new byte[] { red, green, blue });
		}

		[Theory]
		[InlineData(DialogResult.OK, true, DialogResultType.OKAll)]
		[InlineData(DialogResult.Yes, true, DialogResultType.YesToAll)]
		[InlineData(DialogResult.No, true, DialogResultType.NoToAll)]
		[InlineData(DialogResult.No, false, DialogResultType.No)]
		public void MsgBoxAnswersInTheCheckedFormWhenItsBoxIsChecked(DialogResult pressed, bool isChecked, DialogResultType expected)
		{
			// A checked box turns the pressed button into its to-all answer; unchecked, No stays
			// No.
			Assert.Equal(expected, MsgBox.ToResultType(pressed, isChecked));
		}

		[Theory]
		[InlineData("okButton", "typed text", DialogResult.OK, "typed text")]
		[InlineData("cancelButton", "typed text", DialogResult.Cancel, "")]
		public void InputDialogReturnsTheTextOnlyOnOK(string button, string typed, DialogResult expected, string result)
		{
			using(var dialog = new Dranefen.GUI.Dialogs.InputDialog())
			{
				dialog.Show();
				Get<TextBox>(dialog, "valueTextBox").Text = typed;
				Get<Dranefen.GUI.Button>(dialog, button).PerformClick();
				Assert.Equal(expected, dialog.DialogResult);
				// Cancel discards the typed text, and GetResult then gives an empty string.
				Assert.Equal(result, dialog.GetResult());
			}
		}
	}
}
