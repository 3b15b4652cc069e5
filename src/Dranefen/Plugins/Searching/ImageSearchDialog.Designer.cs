namespace Dranefen.Plugins.Searching
{
	public partial class ImageSearchDialog
	{
		/// <summary>
		/// Creates the dialog's controls, lays them out and wires their events.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelSettings = new System.Windows.Forms.Panel();
			this.groupSize = new global::Dranefen.GUI.GroupBox();
			this.radioSizeUnknown = new global::Dranefen.GUI.RadioButton();
			this.radioSizeKnown = new global::Dranefen.GUI.RadioButton();
			this.panelSize = new System.Windows.Forms.Panel();
			this.labelWidth = new System.Windows.Forms.Label();
			this.comboWidthCompare = new System.Windows.Forms.ComboBox();
			this.numericWidth = new System.Windows.Forms.NumericUpDown();
			this.labelWidthUnit = new System.Windows.Forms.Label();
			this.labelHeight = new System.Windows.Forms.Label();
			this.comboHeightCompare = new System.Windows.Forms.ComboBox();
			this.numericHeight = new System.Windows.Forms.NumericUpDown();
			this.labelHeightUnit = new System.Windows.Forms.Label();
			this.groupProportions = new global::Dranefen.GUI.GroupBox();
			this.radioRatioUnknown = new global::Dranefen.GUI.RadioButton();
			this.radioAspectRatio = new global::Dranefen.GUI.RadioButton();
			this.panelAspectRatio = new System.Windows.Forms.Panel();
			this.trackBarAspectRatio = new global::Dranefen.GUI.HorizontalTrackBar();
			this.labelCustomRatio = new System.Windows.Forms.Label();
			this.textCustomRatio = new System.Windows.Forms.TextBox();
			this.radioOrientation = new global::Dranefen.GUI.RadioButton();
			this.panelOrientation = new System.Windows.Forms.Panel();
			this.radioLandscape = new global::Dranefen.GUI.RadioButton();
			this.radioPortrait = new global::Dranefen.GUI.RadioButton();
			this.groupFormat = new global::Dranefen.GUI.GroupBox();
			this.radioFormatUnknown = new global::Dranefen.GUI.RadioButton();
			this.radioFormatKnown = new global::Dranefen.GUI.RadioButton();
			this.panelFormats = new System.Windows.Forms.Panel();
			this.checkJpeg = new global::Dranefen.GUI.CheckBox();
			this.checkTiff = new global::Dranefen.GUI.CheckBox();
			this.checkBmp = new global::Dranefen.GUI.CheckBox();
			this.checkGif = new global::Dranefen.GUI.CheckBox();
			this.checkPng = new global::Dranefen.GUI.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numericWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarAspectRatio)).BeginInit();
			this.SuspendLayout();
			//
			// panelSettings
			//
			this.panelSettings.AutoScroll = true;
			this.panelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSettings.Controls.Add(this.groupSize);
			this.panelSettings.Controls.Add(this.groupProportions);
			this.panelSettings.Controls.Add(this.groupFormat);
			//
			// groupSize: the size
			//
			this.groupSize.Text = "Size";
			this.groupSize.Location = new System.Drawing.Point(4, 4);
			this.groupSize.Size = new System.Drawing.Size(300, 112);
			this.groupSize.Controls.Add(this.radioSizeUnknown);
			this.groupSize.Controls.Add(this.radioSizeKnown);
			this.groupSize.Controls.Add(this.panelSize);
			this.radioSizeUnknown.Text = "Any size";
			this.radioSizeUnknown.Location = new System.Drawing.Point(8, 18);
			this.radioSizeUnknown.Size = new System.Drawing.Size(200, 20);
			this.radioSizeUnknown.Checked = true;
			this.radioSizeKnown.Text = "The size is";
			this.radioSizeKnown.Location = new System.Drawing.Point(8, 38);
			this.radioSizeKnown.Size = new System.Drawing.Size(200, 20);
			this.radioSizeKnown.CheckedChanged += new System.EventHandler(this.radioSizeKnown_CheckedChanged);
			this.panelSize.Location = new System.Drawing.Point(24, 60);
			this.panelSize.Size = new System.Drawing.Size(270, 48);
			this.panelSize.Enabled = false;
			this.panelSize.Controls.Add(this.labelWidth);
			this.panelSize.Controls.Add(this.comboWidthCompare);
			this.panelSize.Controls.Add(this.numericWidth);
			this.panelSize.Controls.Add(this.labelWidthUnit);
			this.panelSize.Controls.Add(this.labelHeight);
			this.panelSize.Controls.Add(this.comboHeightCompare);
			this.panelSize.Controls.Add(this.numericHeight);
			this.panelSize.Controls.Add(this.labelHeightUnit);
			this.labelWidth.Text = "Width";
			this.labelWidth.Location = new System.Drawing.Point(0, 4);
			this.labelWidth.Size = new System.Drawing.Size(48, 18);
			this.comboWidthCompare.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboWidthCompare.Items.AddRange(new object[] { "Any", "Equal to", "At least", "At most" });
			this.comboWidthCompare.Location = new System.Drawing.Point(50, 0);
			this.comboWidthCompare.Size = new System.Drawing.Size(90, 21);
			this.comboWidthCompare.SelectedIndexChanged += new System.EventHandler(this.comboWidthCompare_SelectedIndexChanged);
			this.numericWidth.Location = new System.Drawing.Point(146, 0);
			this.numericWidth.Size = new System.Drawing.Size(70, 20);
			this.numericWidth.Maximum = new decimal(100000);
			this.numericWidth.Value = new decimal(50);
			this.numericWidth.Enabled = false;
			this.numericWidth.ValueChanged += new System.EventHandler(this.controlValueHandler);
			this.labelWidthUnit.Text = "pixels";
			this.labelWidthUnit.Location = new System.Drawing.Point(220, 4);
			this.labelWidthUnit.Size = new System.Drawing.Size(48, 18);
			this.labelHeight.Text = "Height";
			this.labelHeight.Location = new System.Drawing.Point(0, 28);
			this.labelHeight.Size = new System.Drawing.Size(48, 18);
			this.comboHeightCompare.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboHeightCompare.Items.AddRange(new object[] { "Any", "Equal to", "At least", "At most" });
			this.comboHeightCompare.Location = new System.Drawing.Point(50, 24);
			this.comboHeightCompare.Size = new System.Drawing.Size(90, 21);
			this.comboHeightCompare.SelectedIndexChanged += new System.EventHandler(this.comboHeightCompare_SelectedIndexChanged);
			this.numericHeight.Location = new System.Drawing.Point(146, 24);
			this.numericHeight.Size = new System.Drawing.Size(70, 20);
			this.numericHeight.Maximum = new decimal(100000);
			this.numericHeight.Value = new decimal(50);
			this.numericHeight.Enabled = false;
			this.numericHeight.ValueChanged += new System.EventHandler(this.controlValueHandler);
			this.labelHeightUnit.Text = "pixels";
			this.labelHeightUnit.Location = new System.Drawing.Point(220, 28);
			this.labelHeightUnit.Size = new System.Drawing.Size(48, 18);
			//
			// groupProportions: the proportions
			//
			this.groupProportions.Text = "Proportions";
			this.groupProportions.Location = new System.Drawing.Point(4, 120);
			this.groupProportions.Size = new System.Drawing.Size(300, 150);
			this.groupProportions.Controls.Add(this.radioRatioUnknown);
			this.groupProportions.Controls.Add(this.radioAspectRatio);
			this.groupProportions.Controls.Add(this.panelAspectRatio);
			this.groupProportions.Controls.Add(this.radioOrientation);
			this.groupProportions.Controls.Add(this.panelOrientation);
			this.radioRatioUnknown.Text = "Any proportions";
			this.radioRatioUnknown.Location = new System.Drawing.Point(8, 18);
			this.radioRatioUnknown.Size = new System.Drawing.Size(200, 20);
			this.radioRatioUnknown.Checked = true;
			this.radioRatioUnknown.CheckedChanged += new System.EventHandler(this.controlHandler);
			this.radioAspectRatio.Text = "Aspect ratio (square, 4:3, 16:9, custom)";
			this.radioAspectRatio.Location = new System.Drawing.Point(8, 38);
			this.radioAspectRatio.Size = new System.Drawing.Size(280, 20);
			this.radioAspectRatio.CheckedChanged += new System.EventHandler(this.radioAspectRatio_CheckedChanged);
			this.panelAspectRatio.Location = new System.Drawing.Point(24, 60);
			this.panelAspectRatio.Size = new System.Drawing.Size(270, 56);
			this.panelAspectRatio.Enabled = false;
			this.panelAspectRatio.Controls.Add(this.trackBarAspectRatio);
			this.panelAspectRatio.Controls.Add(this.labelCustomRatio);
			this.panelAspectRatio.Controls.Add(this.textCustomRatio);
			this.trackBarAspectRatio.Location = new System.Drawing.Point(0, 0);
			this.trackBarAspectRatio.Size = new System.Drawing.Size(160, 45);
			this.trackBarAspectRatio.Minimum = 0;
			this.trackBarAspectRatio.Maximum = 3;
			this.trackBarAspectRatio.Value = 1;
			this.trackBarAspectRatio.ValueChanged += new System.EventHandler(this.trackBarAspectRatio_ValueChanged);
			this.labelCustomRatio.Text = "Custom (w:h)";
			this.labelCustomRatio.Location = new System.Drawing.Point(166, 4);
			this.labelCustomRatio.Size = new System.Drawing.Size(100, 18);
			this.textCustomRatio.Location = new System.Drawing.Point(166, 24);
			this.textCustomRatio.Size = new System.Drawing.Size(60, 20);
			this.textCustomRatio.Enabled = false;
			this.textCustomRatio.TextChanged += new System.EventHandler(this.controlTextHandler);
			this.radioOrientation.Text = "Orientation";
			this.radioOrientation.Location = new System.Drawing.Point(8, 120);
			this.radioOrientation.Size = new System.Drawing.Size(100, 20);
			this.radioOrientation.CheckedChanged += new System.EventHandler(this.radioOrientation_CheckedChanged);
			this.panelOrientation.Location = new System.Drawing.Point(110, 118);
			this.panelOrientation.Size = new System.Drawing.Size(184, 24);
			this.panelOrientation.Enabled = false;
			this.panelOrientation.Controls.Add(this.radioLandscape);
			this.panelOrientation.Controls.Add(this.radioPortrait);
			this.radioLandscape.Text = "Landscape";
			this.radioLandscape.Location = new System.Drawing.Point(0, 2);
			this.radioLandscape.Size = new System.Drawing.Size(90, 20);
			this.radioLandscape.Checked = true;
			this.radioLandscape.CheckedChanged += new System.EventHandler(this.controlCheckedHandler);
			this.radioPortrait.Text = "Portrait";
			this.radioPortrait.Location = new System.Drawing.Point(92, 2);
			this.radioPortrait.Size = new System.Drawing.Size(90, 20);
			this.radioPortrait.CheckedChanged += new System.EventHandler(this.controlCheckedHandler);
			//
			// groupFormat: the formats
			//
			this.groupFormat.Text = "Format";
			this.groupFormat.Location = new System.Drawing.Point(4, 274);
			this.groupFormat.Size = new System.Drawing.Size(300, 90);
			this.groupFormat.Controls.Add(this.radioFormatUnknown);
			this.groupFormat.Controls.Add(this.radioFormatKnown);
			this.groupFormat.Controls.Add(this.panelFormats);
			this.radioFormatUnknown.Text = "Any format";
			this.radioFormatUnknown.Location = new System.Drawing.Point(8, 18);
			this.radioFormatUnknown.Size = new System.Drawing.Size(200, 20);
			this.radioFormatUnknown.Checked = true;
			this.radioFormatKnown.Text = "The format is";
			this.radioFormatKnown.Location = new System.Drawing.Point(8, 38);
			this.radioFormatKnown.Size = new System.Drawing.Size(200, 20);
			this.radioFormatKnown.CheckedChanged += new System.EventHandler(this.radioFormatKnown_CheckedChanged);
			this.panelFormats.Location = new System.Drawing.Point(24, 60);
			this.panelFormats.Size = new System.Drawing.Size(270, 24);
			this.panelFormats.Enabled = false;
			this.panelFormats.Controls.Add(this.checkJpeg);
			this.panelFormats.Controls.Add(this.checkTiff);
			this.panelFormats.Controls.Add(this.checkBmp);
			this.panelFormats.Controls.Add(this.checkGif);
			this.panelFormats.Controls.Add(this.checkPng);
			this.checkJpeg.Text = "JPEG";
			this.checkJpeg.Location = new System.Drawing.Point(0, 2);
			this.checkJpeg.Size = new System.Drawing.Size(54, 20);
			this.checkJpeg.Checked = true;
			this.checkJpeg.CheckedChanged += new System.EventHandler(this.controlCheckHandler);
			this.checkTiff.Text = "TIFF";
			this.checkTiff.Location = new System.Drawing.Point(54, 2);
			this.checkTiff.Size = new System.Drawing.Size(54, 20);
			this.checkTiff.CheckedChanged += new System.EventHandler(this.controlCheckHandler);
			this.checkBmp.Text = "BMP";
			this.checkBmp.Location = new System.Drawing.Point(108, 2);
			this.checkBmp.Size = new System.Drawing.Size(54, 20);
			this.checkBmp.CheckedChanged += new System.EventHandler(this.controlCheckHandler);
			this.checkGif.Text = "GIF";
			this.checkGif.Location = new System.Drawing.Point(162, 2);
			this.checkGif.Size = new System.Drawing.Size(50, 20);
			this.checkGif.CheckedChanged += new System.EventHandler(this.controlCheckHandler);
			this.checkPng.Text = "PNG";
			this.checkPng.Location = new System.Drawing.Point(212, 2);
			this.checkPng.Size = new System.Drawing.Size(54, 20);
			this.checkPng.CheckedChanged += new System.EventHandler(this.controlCheckHandler);
			//
			// ImageSearchDialog
			//
			this.Controls.Add(this.panelSettings);
			this.Name = "ImageSearchDialog";
			this.Size = new System.Drawing.Size(312, 372);
			((System.ComponentModel.ISupportInitialize)(this.numericWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarAspectRatio)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
