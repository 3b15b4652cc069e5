using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using Button = Dranefen.GUI.Button;
using CheckBox = Dranefen.GUI.CheckBox;
using GroupBox = Dranefen.GUI.GroupBox;
using RadioButton = Dranefen.GUI.RadioButton;
using SimplePanel = Dranefen.GUI.SimplePanel;

namespace Dranefen.Showroom
{
	public partial class ShowroomConfigurationPanel
	{
		private System.ComponentModel.IContainer components;
		private GroupBox showroomGroup;
		private Label backgroundColorLabel;
		private SimplePanel backgroundColorPanel;
		private Button backgroundColorButton;
		private CheckBox showSkyBoxCheckBox;
		private CheckBox fitBoardsWidthCheckBox;
		private Label maximalBoardRatioLabel;
		private NumericUpDown maximalBoardRatioNumeric;
		private Label animationDurationLabel;
		private NumericUpDown animationDurationNumeric;
		private Label multiSamplingLabel;
		private ComboBox multiSamplingComboBox;
		private CheckBox showImagePreviewCheckBox;
		private NumericUpDown imagePreviewSizeNumeric;
		private GroupBox thumbnailsGroup;
		private CheckBox drawTwinStatusIconsCheckBox;
		private RadioButton topLeftRadioButton;
		private RadioButton topRightRadioButton;
		private RadioButton bottomLeftRadioButton;
		private RadioButton bottomRightRadioButton;
		private GroupBox slideshowGroup;
		private Label slideBackgroundColorLabel;
		private SimplePanel slideBackgroundColorPanel;
		private Button slideBackgroundColorButton;

		/// <summary>
		/// Creates the page with the current showroom settings.
		/// </summary>
		public ShowroomConfigurationPanel()
		{
			InitializeComponent();
			LoadSettings();
		}

		/// <summary>
		/// Shows the showroom's configuration in the controls.
		/// </summary>
		public override void LoadSettings()
		{
			ShowroomConfiguration configuration = ShowroomPanel.Configuration;
			backgroundColorPanel.BackColor = configuration.ShowroomBackgroundColor;
			showSkyBoxCheckBox.Checked = configuration.ShowSkyBox;
			fitBoardsWidthCheckBox.Checked = configuration.FitBoardsWidthToScreen;
			maximalBoardRatioNumeric.Value = (decimal)configuration.MaximalBoardRatio;
			animationDurationNumeric.Value = configuration.AnimationDuration;
			multiSamplingComboBox.SelectedItem = configuration.ShowroomMultiSampling;
			showImagePreviewCheckBox.Checked = configuration.ShowImagePreview;
			imagePreviewSizeNumeric.Value = configuration.ImagePreviewSize;
			slideBackgroundColorPanel.BackColor = configuration.SlideshowBackgroundColor;
			drawTwinStatusIconsCheckBox.Checked = configuration.DrawTwinStatusIcons;
			topLeftRadioButton.Checked = configuration.TwinStatusIconsCorner == ContentAlignment.TopLeft;
			topRightRadioButton.Checked = configuration.TwinStatusIconsCorner == ContentAlignment.TopRight;
			bottomLeftRadioButton.Checked = configuration.TwinStatusIconsCorner == ContentAlignment.BottomLeft;
			bottomRightRadioButton.Checked = configuration.TwinStatusIconsCorner == ContentAlignment.BottomRight;
			checkBox_drawTwinStatusIcons_ValueChanged(drawTwinStatusIconsCheckBox, EventArgs.Empty);
		}

		/// <summary>
		/// Writes the controls' values into the showroom's configuration.
		/// </summary>
		public override void SaveSettings()
		{
			ShowroomConfiguration configuration = ShowroomPanel.Configuration;
			configuration.ShowroomBackgroundColor = backgroundColorPanel.BackColor;
			configuration.ShowSkyBox = showSkyBoxCheckBox.Checked;
			configuration.FitBoardsWidthToScreen = fitBoardsWidthCheckBox.Checked;
			configuration.MaximalBoardRatio = (float)maximalBoardRatioNumeric.Value;
			configuration.AnimationDuration = (int)animationDurationNumeric.Value;
			configuration.ShowroomMultiSampling = (MultisampleType)multiSamplingComboBox.SelectedItem;
			configuration.ShowImagePreview = showImagePreviewCheckBox.Checked;
			configuration.ImagePreviewSize = (int)imagePreviewSizeNumeric.Value;
			configuration.SlideshowBackgroundColor = slideBackgroundColorPanel.BackColor;
			configuration.DrawTwinStatusIcons = drawTwinStatusIconsCheckBox.Checked;
			configuration.TwinStatusIconsCorner = topLeftRadioButton.Checked ? ContentAlignment.TopLeft : topRightRadioButton.Checked ? ContentAlignment.TopRight
				: bottomLeftRadioButton.Checked ? ContentAlignment.BottomLeft : ContentAlignment.BottomRight;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the controls: the showroom group (background colour, sky box, board fitting,
		/// animation, multisampling, image preview), the thumbnails group (twin status icons and
		/// their corner) and the slideshow group (background colour).
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.showroomGroup = new GroupBox();
			this.backgroundColorLabel = new Label();
			this.backgroundColorPanel = new SimplePanel();
			this.backgroundColorButton = new Button();
			this.showSkyBoxCheckBox = new CheckBox();
			this.fitBoardsWidthCheckBox = new CheckBox();
			this.maximalBoardRatioLabel = new Label();
			this.maximalBoardRatioNumeric = new NumericUpDown();
			this.animationDurationLabel = new Label();
			this.animationDurationNumeric = new NumericUpDown();
			this.multiSamplingLabel = new Label();
			this.multiSamplingComboBox = new ComboBox();
			this.showImagePreviewCheckBox = new CheckBox();
			this.imagePreviewSizeNumeric = new NumericUpDown();
			this.thumbnailsGroup = new GroupBox();
			this.drawTwinStatusIconsCheckBox = new CheckBox();
			this.topLeftRadioButton = new RadioButton();
			this.topRightRadioButton = new RadioButton();
			this.bottomLeftRadioButton = new RadioButton();
			this.bottomRightRadioButton = new RadioButton();
			this.slideshowGroup = new GroupBox();
			this.slideBackgroundColorLabel = new Label();
			this.slideBackgroundColorPanel = new SimplePanel();
			this.slideBackgroundColorButton = new Button();
			this.SuspendLayout();

			// showroomGroup
			this.showroomGroup.Location = new Point(8, 8);
			this.showroomGroup.Size = new Size(384, 216);
			this.showroomGroup.Text = "Showroom";
			this.backgroundColorLabel.Location = new Point(12, 24);
			this.backgroundColorLabel.Size = new Size(200, 16);
			this.backgroundColorLabel.Text = "Background colour";
			this.backgroundColorPanel.BorderStyle = BorderStyle.FixedSingle;
			this.backgroundColorPanel.BackColor = Color.Black;
			this.backgroundColorPanel.Location = new Point(220, 20);
			this.backgroundColorPanel.Size = new Size(48, 22);
			this.backgroundColorButton.Location = new Point(276, 20);
			this.backgroundColorButton.Size = new Size(96, 22);
			this.backgroundColorButton.Text = "Choose...";
			this.backgroundColorButton.Click += new EventHandler(this.button_backgroundColor_Click);
			this.showSkyBoxCheckBox.Location = new Point(12, 50);
			this.showSkyBoxCheckBox.Size = new Size(360, 20);
			this.showSkyBoxCheckBox.Text = "Show the sky box";
			this.fitBoardsWidthCheckBox.Location = new Point(12, 74);
			this.fitBoardsWidthCheckBox.Size = new Size(360, 20);
			this.fitBoardsWidthCheckBox.Text = "Fit the boards' width to the screen";
			this.maximalBoardRatioLabel.Location = new Point(12, 102);
			this.maximalBoardRatioLabel.Size = new Size(200, 16);
			this.maximalBoardRatioLabel.Text = "Maximal board ratio";
			this.maximalBoardRatioNumeric.DecimalPlaces = 2;
			this.maximalBoardRatioNumeric.Increment = 0.1m;
			this.maximalBoardRatioNumeric.Minimum = 0.25m;
			this.maximalBoardRatioNumeric.Maximum = 10m;
			this.maximalBoardRatioNumeric.Location = new Point(220, 100);
			this.maximalBoardRatioNumeric.Size = new Size(80, 20);
			this.animationDurationLabel.Location = new Point(12, 130);
			this.animationDurationLabel.Size = new Size(200, 16);
			this.animationDurationLabel.Text = "Animation duration (ms)";
			this.animationDurationNumeric.Maximum = 10000;
			this.animationDurationNumeric.Increment = 50;
			this.animationDurationNumeric.Location = new Point(220, 128);
			this.animationDurationNumeric.Size = new Size(80, 20);
			this.multiSamplingLabel.Location = new Point(12, 158);
			this.multiSamplingLabel.Size = new Size(200, 16);
			this.multiSamplingLabel.Text = "Multisampling";
			this.multiSamplingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.multiSamplingComboBox.Location = new Point(220, 156);
			this.multiSamplingComboBox.Size = new Size(152, 21);
			foreach (MultisampleType type in Enum.GetValues(typeof(MultisampleType)))
				this.multiSamplingComboBox.Items.Add(type);
			this.showImagePreviewCheckBox.Location = new Point(12, 186);
			this.showImagePreviewCheckBox.Size = new Size(200, 20);
			this.showImagePreviewCheckBox.Text = "Show image preview, size";
			this.imagePreviewSizeNumeric.Minimum = 16;
			this.imagePreviewSizeNumeric.Maximum = 2048;
			this.imagePreviewSizeNumeric.Location = new Point(220, 186);
			this.imagePreviewSizeNumeric.Size = new Size(80, 20);
			this.showroomGroup.Controls.AddRange(new Control[] { this.backgroundColorLabel, this.backgroundColorPanel,
				this.backgroundColorButton, this.showSkyBoxCheckBox, this.fitBoardsWidthCheckBox,
				this.maximalBoardRatioLabel, this.maximalBoardRatioNumeric, this.animationDurationLabel,
				this.animationDurationNumeric, this.multiSamplingLabel, this.multiSamplingComboBox,
				this.showImagePreviewCheckBox, this.imagePreviewSizeNumeric });

			// thumbnailsGroup: the twin status icons and the corner they are drawn in
			this.thumbnailsGroup.Location = new Point(8, 232);
			this.thumbnailsGroup.Size = new Size(384, 100);
			this.thumbnailsGroup.Text = "Thumbnails";
			this.drawTwinStatusIconsCheckBox.Location = new Point(12, 22);
			this.drawTwinStatusIconsCheckBox.Size = new Size(360, 20);
			this.drawTwinStatusIconsCheckBox.Text = "Draw twin status icons";
			this.drawTwinStatusIconsCheckBox.CheckedChanged += new EventHandler(this.checkBox_drawTwinStatusIcons_ValueChanged);
			this.topLeftRadioButton.Location = new Point(32, 46);
			this.topLeftRadioButton.Size = new Size(150, 20);
			this.topLeftRadioButton.Text = "Top left";
			this.topRightRadioButton.Location = new Point(200, 46);
			this.topRightRadioButton.Size = new Size(150, 20);
			this.topRightRadioButton.Text = "Top right";
			this.bottomLeftRadioButton.Location = new Point(32, 70);
			this.bottomLeftRadioButton.Size = new Size(150, 20);
			this.bottomLeftRadioButton.Text = "Bottom left";
			this.bottomRightRadioButton.Checked = true;
			this.bottomRightRadioButton.Location = new Point(200, 70);
			this.bottomRightRadioButton.Size = new Size(150, 20);
			this.bottomRightRadioButton.Text = "Bottom right";
			this.thumbnailsGroup.Controls.AddRange(new Control[] { this.drawTwinStatusIconsCheckBox, this.topLeftRadioButton, this.topRightRadioButton, this.bottomLeftRadioButton, this.bottomRightRadioButton });

			// slideshowGroup
			this.slideshowGroup.Location = new Point(8, 340);
			this.slideshowGroup.Size = new Size(384, 52);
			this.slideshowGroup.Text = "Slideshow";
			this.slideBackgroundColorLabel.Location = new Point(12, 24);
			this.slideBackgroundColorLabel.Size = new Size(200, 16);
			this.slideBackgroundColorLabel.Text = "Background colour";
			this.slideBackgroundColorPanel.BorderStyle = BorderStyle.FixedSingle;
			this.slideBackgroundColorPanel.Location = new Point(220, 20);
			this.slideBackgroundColorPanel.Size = new Size(48, 22);
			this.slideBackgroundColorButton.Location = new Point(276, 20);
			this.slideBackgroundColorButton.Size = new Size(96, 22);
			this.slideBackgroundColorButton.Text = "Choose...";
			this.slideBackgroundColorButton.Click += new EventHandler(this.button_slideBackgroundColor_Click);
			this.slideshowGroup.Controls.AddRange(new Control[] { this.slideBackgroundColorLabel, this.slideBackgroundColorPanel,
				this.slideBackgroundColorButton });

			this.Controls.Add(this.showroomGroup);
			this.Controls.Add(this.thumbnailsGroup);
			this.Controls.Add(this.slideshowGroup);
			this.Size = new Size(400, 400);
			this.Text = "Showroom";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
