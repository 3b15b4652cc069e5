namespace Dranefen.Plugins.Searching
{
	public sealed partial class ExifSearchDialog
	{
		/// <summary>
		/// Creates the dialog's controls, lays them out and wires their events.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cameraGroupBox = new Dranefen.GUI.GroupBox();
			this.cameraMakeLabel = new System.Windows.Forms.Label();
			this.cameraMakeTextBox = new System.Windows.Forms.TextBox();
			this.cameraModelLabel = new System.Windows.Forms.Label();
			this.cameraModelTextBox = new System.Windows.Forms.TextBox();
			this.artistGroupBox = new Dranefen.GUI.GroupBox();
			this.artistNameLabel = new System.Windows.Forms.Label();
			this.artistNameTextBox = new System.Windows.Forms.TextBox();
			this.artistCommentLabel = new System.Windows.Forms.Label();
			this.artistCommentTextBox = new System.Windows.Forms.TextBox();
			this.dateGroupBox = new Dranefen.GUI.GroupBox();
			this.rangeIsNotKnownRadioButton = new Dranefen.GUI.RadioButton();
			this.rangeIsKnownRadioButton = new Dranefen.GUI.RadioButton();
			this.dateRangePanel = new System.Windows.Forms.Panel();
			this.dateFromLabel = new System.Windows.Forms.Label();
			this.dateFromPicker = new System.Windows.Forms.DateTimePicker();
			this.dateToLabel = new System.Windows.Forms.Label();
			this.dateToPicker = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			//
			// cameraGroupBox
			//
			this.cameraGroupBox.Text = "Camera";
			this.cameraGroupBox.Location = new System.Drawing.Point(4, 4);
			this.cameraGroupBox.Size = new System.Drawing.Size(300, 72);
			this.cameraGroupBox.Controls.Add(this.cameraMakeLabel);
			this.cameraGroupBox.Controls.Add(this.cameraMakeTextBox);
			this.cameraGroupBox.Controls.Add(this.cameraModelLabel);
			this.cameraGroupBox.Controls.Add(this.cameraModelTextBox);
			this.cameraMakeLabel.Text = "Make";
			this.cameraMakeLabel.Location = new System.Drawing.Point(8, 20);
			this.cameraMakeLabel.Size = new System.Drawing.Size(80, 18);
			this.cameraMakeTextBox.Location = new System.Drawing.Point(90, 18);
			this.cameraMakeTextBox.Size = new System.Drawing.Size(200, 20);
			this.cameraMakeTextBox.TextChanged += new System.EventHandler(this.cameraMakeTextBox_TextChanged);
			this.cameraModelLabel.Text = "Model";
			this.cameraModelLabel.Location = new System.Drawing.Point(8, 46);
			this.cameraModelLabel.Size = new System.Drawing.Size(80, 18);
			this.cameraModelTextBox.Location = new System.Drawing.Point(90, 44);
			this.cameraModelTextBox.Size = new System.Drawing.Size(200, 20);
			this.cameraModelTextBox.TextChanged += new System.EventHandler(this.cameraModelTextBox_TextChanged);
			//
			// artistGroupBox
			//
			this.artistGroupBox.Text = "Artist";
			this.artistGroupBox.Location = new System.Drawing.Point(4, 80);
			this.artistGroupBox.Size = new System.Drawing.Size(300, 72);
			this.artistGroupBox.Controls.Add(this.artistNameLabel);
			this.artistGroupBox.Controls.Add(this.artistNameTextBox);
			this.artistGroupBox.Controls.Add(this.artistCommentLabel);
			this.artistGroupBox.Controls.Add(this.artistCommentTextBox);
			this.artistNameLabel.Text = "Name";
			this.artistNameLabel.Location = new System.Drawing.Point(8, 20);
			this.artistNameLabel.Size = new System.Drawing.Size(80, 18);
			this.artistNameTextBox.Location = new System.Drawing.Point(90, 18);
			this.artistNameTextBox.Size = new System.Drawing.Size(200, 20);
			this.artistNameTextBox.TextChanged += new System.EventHandler(this.artistNameTextBox_TextChanged);
			this.artistCommentLabel.Text = "Comment";
			this.artistCommentLabel.Location = new System.Drawing.Point(8, 46);
			this.artistCommentLabel.Size = new System.Drawing.Size(80, 18);
			this.artistCommentTextBox.Location = new System.Drawing.Point(90, 44);
			this.artistCommentTextBox.Size = new System.Drawing.Size(200, 20);
			this.artistCommentTextBox.TextChanged += new System.EventHandler(this.artistCommentTextBox_TextChanged);
			//
			// dateGroupBox
			//
			this.dateGroupBox.Text = "Date taken";
			this.dateGroupBox.Location = new System.Drawing.Point(4, 156);
			this.dateGroupBox.Size = new System.Drawing.Size(300, 118);
			this.dateGroupBox.Controls.Add(this.rangeIsNotKnownRadioButton);
			this.dateGroupBox.Controls.Add(this.rangeIsKnownRadioButton);
			this.dateGroupBox.Controls.Add(this.dateRangePanel);
			this.rangeIsNotKnownRadioButton.Text = "Any date";
			this.rangeIsNotKnownRadioButton.Location = new System.Drawing.Point(8, 18);
			this.rangeIsNotKnownRadioButton.Size = new System.Drawing.Size(200, 20);
			this.rangeIsNotKnownRadioButton.Checked = true;
			this.rangeIsKnownRadioButton.Text = "Taken between";
			this.rangeIsKnownRadioButton.Location = new System.Drawing.Point(8, 38);
			this.rangeIsKnownRadioButton.Size = new System.Drawing.Size(200, 20);
			this.rangeIsKnownRadioButton.CheckedChanged += new System.EventHandler(this.dateRangeRadioButton_CheckedChanged);
			this.dateRangePanel.Location = new System.Drawing.Point(24, 60);
			this.dateRangePanel.Size = new System.Drawing.Size(270, 52);
			this.dateRangePanel.Enabled = false;
			this.dateRangePanel.Controls.Add(this.dateFromLabel);
			this.dateRangePanel.Controls.Add(this.dateFromPicker);
			this.dateRangePanel.Controls.Add(this.dateToLabel);
			this.dateRangePanel.Controls.Add(this.dateToPicker);
			this.dateFromLabel.Text = "From";
			this.dateFromLabel.Location = new System.Drawing.Point(0, 4);
			this.dateFromLabel.Size = new System.Drawing.Size(60, 18);
			this.dateFromPicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateFromPicker.Location = new System.Drawing.Point(62, 0);
			this.dateFromPicker.Size = new System.Drawing.Size(120, 20);
			this.dateFromPicker.ValueChanged += new System.EventHandler(this.dateFromPicker_ValueChanged);
			this.dateToLabel.Text = "To";
			this.dateToLabel.Location = new System.Drawing.Point(0, 30);
			this.dateToLabel.Size = new System.Drawing.Size(60, 18);
			this.dateToPicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateToPicker.Location = new System.Drawing.Point(62, 26);
			this.dateToPicker.Size = new System.Drawing.Size(120, 20);
			this.dateToPicker.ValueChanged += new System.EventHandler(this.dateToPicker_ValueChanged);
			//
			// ExifSearchDialog
			//
			this.Controls.Add(this.cameraGroupBox);
			this.Controls.Add(this.artistGroupBox);
			this.Controls.Add(this.dateGroupBox);
			this.Name = "ExifSearchDialog";
			this.Size = new System.Drawing.Size(312, 282);
			this.ResumeLayout(false);
		}
	}
}
