/*
 * Builds image search criteria from a panel of radio buttons, check boxes, combo boxes, numeric
 * inputs, a track bar and a text box, and saves and restores the panel's control values. Every
 * control handler ends in InitiateSettingChangedEvent, and several also enable or disable the
 * sub-panel or input that their choice governs. Reading Settings calls GetSearchSettings. That
 * method turns each group whose known option is checked into a size, ratio or orientation, or
 * format criterion, and leaves the others null. ResetSettings and LoadState set controls between
 * SuspendEvents and ResumeEvents, and SaveState writes the same keys that LoadState reads back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching
{
	/// <summary>
	/// Represents the Image search dialog control.
	/// </summary>
	[ToolboxItem(false)]
	public partial class ImageSearchDialog : global::Dranefen.PluginsInterface.Searching.BaseSearchDialog
	{
		/// <summary>
		/// Compare mode for width, kept equal to comboWidthCompare's index by its handler; before
		/// any change it holds CompareModes value 0, the same as index 0, which the constructor
		/// selects.
		/// </summary>
		private global::Dranefen.PluginsInterface.Searching.CompareModes widthCompareMode;

		/// <summary>
		/// Compare mode for height, kept equal to comboHeightCompare's index by its handler in the
		/// same way.
		/// </summary>
		private global::Dranefen.PluginsInterface.Searching.CompareModes heightCompareMode;

		/// <summary>
		/// Component container that Dispose releases when disposing.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private global::Dranefen.GUI.RadioButton radioAspectRatio;

		private global::Dranefen.GUI.RadioButton radioOrientation;

		/// <summary>
		/// Positions 0, 1 and 2 pick the square, standard and widescreen ratios in
		/// GetSearchSettings; position 3 enables textCustomRatio and reads the custom ratio from
		/// it.
		/// </summary>
		private global::Dranefen.GUI.HorizontalTrackBar trackBarAspectRatio;

		private global::Dranefen.GUI.RadioButton radioPortrait;

		private global::Dranefen.GUI.RadioButton radioLandscape;

		private System.Windows.Forms.Panel panelSettings;

		private global::Dranefen.GUI.CheckBox checkGif;

		private global::Dranefen.GUI.CheckBox checkBmp;

		private global::Dranefen.GUI.CheckBox checkTiff;

		private global::Dranefen.GUI.CheckBox checkJpeg;

		private System.Windows.Forms.NumericUpDown numericWidth;

		private global::Dranefen.GUI.CheckBox checkPng;

		private System.Windows.Forms.Label labelWidth;

		private System.Windows.Forms.ComboBox comboWidthCompare;

		private System.Windows.Forms.Label labelHeight;

		private System.Windows.Forms.Label labelWidthUnit;

		/// <summary>
		/// Holds a custom ratio of two numbers; it is enabled and read only while
		/// trackBarAspectRatio is at 3.
		/// </summary>
		private System.Windows.Forms.TextBox textCustomRatio;

		private System.Windows.Forms.Label labelHeightUnit;

		private System.Windows.Forms.ComboBox comboHeightCompare;

		private System.Windows.Forms.Label labelCustomRatio;

		private System.Windows.Forms.NumericUpDown numericHeight;

		private global::Dranefen.GUI.RadioButton radioFormatKnown;

		private global::Dranefen.GUI.RadioButton radioFormatUnknown;

		private global::Dranefen.GUI.RadioButton radioRatioUnknown;

		private global::Dranefen.GUI.RadioButton radioSizeUnknown;

		private global::Dranefen.GUI.RadioButton radioSizeKnown;

		private System.Windows.Forms.Panel panelSize;

		private System.Windows.Forms.Panel panelOrientation;

		private System.Windows.Forms.Panel panelAspectRatio;

		private System.Windows.Forms.Panel panelFormats;

		private global::Dranefen.GUI.GroupBox groupFormat;

		private global::Dranefen.GUI.GroupBox groupSize;

		private global::Dranefen.GUI.GroupBox groupProportions;

		/// <summary>
		/// Gets the search settings.
		/// </summary>
		public override global::Dranefen.PluginsInterface.Searching.ProviderParameters Settings
		{
			get
			{
				// A new criteria object is built from the current control values on every read, so
				// later control changes do not alter a value already returned.
				return this.GetSearchSettings();
			}
		}

		/// <summary>
		/// Gets whether the search settings state is currentlyl neutral, so that the provider
		/// could search everything by these settings.
		/// </summary>
		public override bool IsSettingsNeutral
		{
			get
			{
				// Neutral only when size, ratio and format are all set to unknown; for example,
				// checking radioFormatKnown alone makes this false.
				if (this.radioSizeUnknown.Checked && this.radioRatioUnknown.Checked)
				{
					return this.radioFormatUnknown.Checked;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets whether the search settings can be reset to default.
		/// </summary>
		public override bool CanResetSettings
		{
			get
			{
				// Reset is always offered, whatever the current values.
				return true;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageSearchDialog" /> class with default parameters.
		/// </summary>
		public ImageSearchDialog()
		{
			InitializeComponent();
			// If the combo boxes start at another index, selecting index 0 makes their handlers
			// disable the numeric inputs and set compare mode 0. If the index is already 0, no
			// change event fires and the fields keep their default 0.
			comboWidthCompare.SelectedIndex = 0;
			comboHeightCompare.SelectedIndex = 0;
		}

		private void comboWidthCompare_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is the only choice that needs no number, so the numeric input is disabled
			// there. The index is cast straight to CompareModes, so the combo items must stay in
			// the enum's order.
			numericWidth.Enabled = (comboWidthCompare.SelectedIndex != 0);
			widthCompareMode = (global::Dranefen.PluginsInterface.Searching.CompareModes)comboWidthCompare.SelectedIndex;
			InitiateSettingChangedEvent();
		}

		private void comboHeightCompare_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Same rule as for width: index 0 disables numericHeight, and the index is cast to
			// CompareModes.
			numericHeight.Enabled = (comboHeightCompare.SelectedIndex != 0);
			heightCompareMode = (global::Dranefen.PluginsInterface.Searching.CompareModes)comboHeightCompare.SelectedIndex;
			InitiateSettingChangedEvent();
		}

		private void radioSizeKnown_CheckedChanged(object sender, EventArgs e)
		{
			// The size panel follows radioSizeKnown, and GetSearchSettings reads the size inputs
			// only under the same condition.
			panelSize.Enabled = radioSizeKnown.Checked;
			InitiateSettingChangedEvent();
		}

		/// <summary>
		/// These handlers only report a change and touch no other control.
		/// </summary>
		private void controlHandler(object sender, EventArgs e)
		{
			InitiateSettingChangedEvent();
		}

		private void controlValueHandler(object sender, EventArgs e)
		{
			InitiateSettingChangedEvent();
		}

		private void radioOrientation_CheckedChanged(object sender, EventArgs e)
		{
			// Orientation choices are editable only while orientation is the selected proportion
			// mode.
			panelOrientation.Enabled = radioOrientation.Checked;
			InitiateSettingChangedEvent();
		}

		private void radioAspectRatio_CheckedChanged(object sender, EventArgs e)
		{
			// Ratio choices are editable only while aspect ratio is the selected proportion mode.
			panelAspectRatio.Enabled = radioAspectRatio.Checked;
			InitiateSettingChangedEvent();
		}

		private void controlCheckedHandler(object sender, EventArgs e)
		{
			InitiateSettingChangedEvent();
		}

		private void controlCheckHandler(object sender, EventArgs e)
		{
			InitiateSettingChangedEvent();
		}

		private void trackBarAspectRatio_ValueChanged(object sender, EventArgs e)
		{
			// Only position 3 takes a custom ratio, so the text box is usable only there.
			textCustomRatio.Enabled = (trackBarAspectRatio.Value == 3);
			InitiateSettingChangedEvent();
		}

		private void controlTextHandler(object sender, EventArgs e)
		{
			InitiateSettingChangedEvent();
		}

		private void radioFormatKnown_CheckedChanged(object sender, EventArgs e)
		{
			// Format check boxes are editable only while known formats are chosen.
			panelFormats.Enabled = radioFormatKnown.Checked;
			InitiateSettingChangedEvent();
		}

		/// <summary>
		/// Creates the <see cref="ImageSearchCriteria" /> instance using
		/// information made by user via dialog items.
		/// </summary>
		private ImageSearchCriteria GetSearchSettings()
		{
			// Each criterion stays null unless its group's known option is checked, and that null
			// is passed on to ImageSearchCriteria.
			RatioCriterion ratioCriterion = null;
			OrientationParameters orientationParameters = null;
			FormatCriterion formatCriterion = null;
			SizeCriterion sizeCriterion = null;
			if (radioSizeKnown.Checked)
			{
				// Decimal values are cast to int, which drops any fraction; for example, 50.7
				// becomes 50.
				sizeCriterion = new SizeCriterion(widthCompareMode, (int)numericWidth.Value, heightCompareMode, (int)numericHeight.Value);
			}
			// Ratio is tested before orientation with else if, so when radioAspectRatio is checked
			// the orientation choice is ignored.
			if (radioAspectRatio.Checked)
			{
				if (trackBarAspectRatio.Value == 0)
				{
					ratioCriterion = RatioCriterion.Square;
				}
				else if (trackBarAspectRatio.Value == 1)
				{
					ratioCriterion = RatioCriterion.Standard;
				}
				else if (trackBarAspectRatio.Value == 2)
				{
					ratioCriterion = RatioCriterion.Widescreen;
				}
				else if (trackBarAspectRatio.Value == 3)
				{
					// Split uses the characters of a decoded constant as separators and drops
					// empty entries, so separators at either end or doubled separators add no
					// parts.
					string[] parts = textCustomRatio.Text.Split(StringDecoder.DecodeBase64("OgA=").ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					// Exactly two parts are needed; text with no separator yields one part and no
					// ratio criterion.
					if (parts != null && parts.Length == 2)
					{
						float widthRatio = 0f;
						// float.TryParse uses the current culture, so the decimal mark it accepts
						// depends on the user's locale.
						bool parsed = float.TryParse(parts[0], out widthRatio);
						float heightRatio = 0f;
						// A ratio that is not two numbers gives no criterion, as one without two parts does
						if (parsed && float.TryParse(parts[1], out heightRatio))
							ratioCriterion = new RatioCriterion(widthRatio, heightRatio);
					}
				}
			}
			else if (radioOrientation.Checked)
			{
				// Landscape maps to Wider; any other state, including neither button checked, maps
				// to Narrower.
				if (radioLandscape.Checked)
				{
					orientationParameters = new OrientationParameters(AspectMode.Wider);
				}
				else
				{
					orientationParameters = new OrientationParameters(AspectMode.Narrower);
				}
			}
			if (radioFormatKnown.Checked)
			{
				// Flags start at None and gain one bit per checked box; for example, JPEG and PNG
				// give Jpeg | Png. With no box checked, a criterion holding None is still created,
				// unlike the null used when formats are unknown.
				FormatFlags flags = FormatFlags.None;
				if (checkJpeg.Checked)
				{
					flags |= FormatFlags.Jpeg;
				}
				if (checkTiff.Checked)
				{
					flags |= FormatFlags.Tiff;
				}
				if (checkBmp.Checked)
				{
					flags |= FormatFlags.Bmp;
				}
				if (checkGif.Checked)
				{
					flags |= FormatFlags.Gif;
				}
				if (checkPng.Checked)
				{
					flags |= FormatFlags.Png;
				}
				formatCriterion = new FormatCriterion(flags);
			}
			return new ImageSearchCriteria(sizeCriterion, ratioCriterion, orientationParameters, formatCriterion);
		}

		/// <summary>
		/// Resets search settings to default.
		/// </summary>
		public override void ResetSettings()
		{
			// Each assignment below can fire a handler that calls InitiateSettingChangedEvent; all
			// of them are made between the base SuspendEvents and ResumeEvents calls.
			base.SuspendEvents();
			radioSizeUnknown.Checked = true;
			// Setting index 0 disables the numeric inputs through the combo handlers when the
			// index actually changes.
			comboWidthCompare.SelectedIndex = 0;
			comboHeightCompare.SelectedIndex = 0;
			// The numeric inputs get 50 even though index 0 leaves them disabled, so that value is
			// in place when a compare mode is picked.
			numericWidth.Value = new decimal(50);
			numericHeight.Value = new decimal(50);
			radioRatioUnknown.Checked = true;
			radioLandscape.Checked = true;
			// Position 1 maps to the standard ratio in GetSearchSettings and leaves
			// textCustomRatio disabled.
			trackBarAspectRatio.Value = 1;
			textCustomRatio.Text = StringDecoder.DecodeBase64("MgA6ADEA");
			radioFormatUnknown.Checked = true;
			// The chained assignment clears four boxes, so JPEG is the only format checked after a
			// reset.
			checkBmp.Checked = (checkGif.Checked = (checkPng.Checked = (checkTiff.Checked = false)));
			checkJpeg.Checked = true;
			base.ResumeEvents();
		}

		/// <summary>
		/// Loads the specified search dialog state.
		/// </summary>
		/// <param name="state">The state.</param>
		public override void LoadState(global::Dranefen.PluginsInterface.DialogState state)
		{
			base.SuspendEvents();
			// Each key is read with a fallback string as the second argument. The text is parsed
			// with bool.Parse or int.Parse, which throw FormatException on text they cannot read.
			this.radioSizeUnknown.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64(""), bool.TrueString));
			this.radioSizeKnown.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAFMAaQB6AGUASwBuAG8AdwBuAA=="), bool.FalseString));
			// Assigning NumericUpDown.Value outside its minimum and maximum throws
			// ArgumentOutOfRangeException, and so does an out-of-range combo index or track bar
			// value below.
			this.numericWidth.Value = int.Parse(state.GetControlState(StringDecoder.DecodeBase64("bgB1AHAAVwBpAGQAdABoAA=="), StringDecoder.DecodeBase64("NQAwAA==")));
			this.numericHeight.Value = int.Parse(state.GetControlState(StringDecoder.DecodeBase64(""), StringDecoder.DecodeBase64("NQAwAA==")));
			this.comboWidthCompare.SelectedIndex = int.Parse(state.GetControlState(StringDecoder.DecodeBase64("YwBtAGIAVwBpAGQAdABoAEMAbwBtAHAAYQByAGkAcwBvAG4A"), StringDecoder.DecodeBase64("MAA=")));
			this.comboHeightCompare.SelectedIndex = int.Parse(state.GetControlState(StringDecoder.DecodeBase64(""), StringDecoder.DecodeBase64("MAA=")));
			this.radioRatioUnknown.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAFIAYQB0AGkAbwBVAG4AawBuAG8AdwBuAA=="), bool.TrueString));
			this.radioOrientation.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAE8AcgBpAGUAbgB0AGEAdABpAG8AbgA="), bool.FalseString));
			this.radioPortrait.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAFAAbwByAHQAcgBhAGkAdAA="), bool.TrueString));
			this.radioLandscape.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAEwAYQBuAGQAcwBjAGEAcABlAA=="), bool.FalseString));
			this.radioAspectRatio.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAEEAcwBwAGUAYwB0AFIAYQB0AGkAbwA="), bool.FalseString));
			this.trackBarAspectRatio.Value = int.Parse(state.GetControlState(StringDecoder.DecodeBase64("aAB0AGIAQQBzAHAAZQBjAHQAUgBhAHQAaQBvAA=="), StringDecoder.DecodeBase64("MQA=")));
			// The custom ratio is restored as stored text with no parsing here; GetSearchSettings
			// parses it when settings are read.
			this.textCustomRatio.Text = state.GetControlState(StringDecoder.DecodeBase64("dAB4AHQAQwB1AHMAdABvAG0AUgBhAHQAaQBvAA=="), StringDecoder.DecodeBase64("MgA6ADEA"));
			this.radioFormatKnown.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAEYAbwByAG0AYQB0AEsAbgBvAHcAbgA="), bool.FalseString));
			this.radioFormatUnknown.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAEYAbwByAG0AYQB0AFUAbgBrAG4AbwB3AG4A"), bool.TrueString));
			this.checkGif.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("YwBoAGIARwBJAEYA"), bool.FalseString));
			this.checkBmp.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("YwBoAGIAQgBNAFAA"), bool.FalseString));
			this.checkTiff.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("YwBoAGIAVABJAEYARgA="), bool.FalseString));
			this.checkJpeg.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("YwBoAGIASgBQAEUARwA="), bool.FalseString));
			this.checkPng.Checked = bool.Parse(state.GetControlState(StringDecoder.DecodeBase64("YwBoAGIAUABOAEcA"), bool.FalseString));
			base.ResumeEvents();
		}

		/// <summary>
		/// Saves the state of search dialog by state information.
		/// </summary>
		public override global::Dranefen.PluginsInterface.DialogState SaveState()
		{
			// Values are written with ToString, so booleans become the True or False text that
			// bool.Parse in LoadState accepts.
			global::Dranefen.PluginsInterface.DialogState dialogState = new global::Dranefen.PluginsInterface.DialogState();
			dialogState.AddControlState(StringDecoder.DecodeBase64(""), this.radioSizeUnknown.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("cgBiAFMAaQB6AGUASwBuAG8AdwBuAA=="), this.radioSizeKnown.Checked.ToString());
			// The width is saved as decimal text and read back with int.Parse, so it round-trips
			// only while the value is a whole number.
			dialogState.AddControlState(StringDecoder.DecodeBase64("bgB1AHAAVwBpAGQAdABoAA=="), this.numericWidth.Value.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64(""), this.numericHeight.Value.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("YwBtAGIAVwBpAGQAdABoAEMAbwBtAHAAYQByAGkAcwBvAG4A"), this.comboWidthCompare.SelectedIndex.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64(""), this.comboHeightCompare.SelectedIndex.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("cgBiAFIAYQB0AGkAbwBVAG4AawBuAG8AdwBuAA=="), this.radioRatioUnknown.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("cgBiAE8AcgBpAGUAbgB0AGEAdABpAG8AbgA="), this.radioOrientation.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("cgBiAFAAbwByAHQAcgBhAGkAdAA="), this.radioPortrait.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("cgBiAEwAYQBuAGQAcwBjAGEAcABlAA=="), this.radioLandscape.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("cgBiAEEAcwBwAGUAYwB0AFIAYQB0AGkAbwA="), this.radioAspectRatio.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("aAB0AGIAQQBzAHAAZQBjAHQAUgBhAHQAaQBvAA=="), this.trackBarAspectRatio.Value.ToString());
			// The custom ratio text is saved as typed, even when the track bar is not at the
			// custom position.
			dialogState.AddControlState(StringDecoder.DecodeBase64("dAB4AHQAQwB1AHMAdABvAG0AUgBhAHQAaQBvAA=="), this.textCustomRatio.Text);
			dialogState.AddControlState(StringDecoder.DecodeBase64("cgBiAEYAbwByAG0AYQB0AEsAbgBvAHcAbgA="), this.radioFormatKnown.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("cgBiAEYAbwByAG0AYQB0AFUAbgBrAG4AbwB3AG4A"), this.radioFormatUnknown.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("YwBoAGIARwBJAEYA"), this.checkGif.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("YwBoAGIAQgBNAFAA"), this.checkBmp.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("YwBoAGIAVABJAEYARgA="), this.checkTiff.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("YwBoAGIASgBQAEUARwA="), this.checkJpeg.Checked.ToString());
			dialogState.AddControlState(StringDecoder.DecodeBase64("YwBoAGIAUABOAEcA"), this.checkPng.Checked.ToString());
			return dialogState;
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing">true to release managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			// components is released only when disposing is true and the container exists; base
			// disposal runs in both cases.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
