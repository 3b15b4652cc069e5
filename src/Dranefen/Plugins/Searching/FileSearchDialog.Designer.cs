namespace Dranefen.Plugins.Searching
{
	public sealed partial class FileSearchDialog
	{
		/// <summary>
		/// Creates the dialog's controls, lays them out and wires their events.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.sizeGroupBox = new Dranefen.GUI.GroupBox();
			this.sizeCompareComboBox = new System.Windows.Forms.ComboBox();
			this.sizeNumeric = new System.Windows.Forms.NumericUpDown();
			this.sizeUnitLabel = new System.Windows.Forms.Label();
			this.dateGroupBox = new Dranefen.GUI.GroupBox();
			this.rangeIsNotKnownRadioButton = new Dranefen.GUI.RadioButton();
			this.rangeIsKnownRadioButton = new Dranefen.GUI.RadioButton();
			this.dateRangePanel = new System.Windows.Forms.Panel();
			this.dateLookAtComboBox = new System.Windows.Forms.ComboBox();
			this.dateFromPicker = new System.Windows.Forms.DateTimePicker();
			this.dateToPicker = new System.Windows.Forms.DateTimePicker();
			((System.ComponentModel.ISupportInitialize)(this.sizeNumeric)).BeginInit();
			this.SuspendLayout();
			//
			// name
			//
			this.nameLabel.Text = "Name (* and ? match any characters)";
			this.nameLabel.Location = new System.Drawing.Point(8, 6);
			this.nameLabel.Size = new System.Drawing.Size(290, 18);
			this.nameTextBox.Location = new System.Drawing.Point(8, 26);
			this.nameTextBox.Size = new System.Drawing.Size(290, 20);
			this.nameTextBox.TextChanged += new System.EventHandler(this.controlHandler);
			//
			// sizeGroupBox
			//
			this.sizeGroupBox.Text = "Size";
			this.sizeGroupBox.Location = new System.Drawing.Point(4, 52);
			this.sizeGroupBox.Size = new System.Drawing.Size(300, 50);
			this.sizeGroupBox.Controls.Add(this.sizeCompareComboBox);
			this.sizeGroupBox.Controls.Add(this.sizeNumeric);
			this.sizeGroupBox.Controls.Add(this.sizeUnitLabel);
			this.sizeCompareComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sizeCompareComboBox.Items.AddRange(new object[] { "Any", "Equal to", "At least", "At most" });
			this.sizeCompareComboBox.Location = new System.Drawing.Point(8, 20);
			this.sizeCompareComboBox.Size = new System.Drawing.Size(100, 21);
			this.sizeCompareComboBox.SelectedIndexChanged += new System.EventHandler(this.sizeCompareComboBox_SelectedIndexChanged);
			this.sizeNumeric.Location = new System.Drawing.Point(114, 20);
			this.sizeNumeric.Size = new System.Drawing.Size(90, 20);
			this.sizeNumeric.Maximum = new decimal(10000000);
			this.sizeNumeric.Enabled = false;
			this.sizeNumeric.ValueChanged += new System.EventHandler(this.controlHandler);
			this.sizeUnitLabel.Text = "KB";
			this.sizeUnitLabel.Location = new System.Drawing.Point(210, 23);
			this.sizeUnitLabel.Size = new System.Drawing.Size(40, 18);
			//
			// dateGroupBox
			//
			this.dateGroupBox.Text = "Date";
			this.dateGroupBox.Location = new System.Drawing.Point(4, 106);
			this.dateGroupBox.Size = new System.Drawing.Size(300, 118);
			this.dateGroupBox.Controls.Add(this.rangeIsNotKnownRadioButton);
			this.dateGroupBox.Controls.Add(this.rangeIsKnownRadioButton);
			this.dateGroupBox.Controls.Add(this.dateRangePanel);
			this.rangeIsNotKnownRadioButton.Text = "Any date";
			this.rangeIsNotKnownRadioButton.Location = new System.Drawing.Point(8, 18);
			this.rangeIsNotKnownRadioButton.Size = new System.Drawing.Size(200, 20);
			this.rangeIsNotKnownRadioButton.Checked = true;
			this.rangeIsKnownRadioButton.Text = "Between";
			this.rangeIsKnownRadioButton.Location = new System.Drawing.Point(8, 38);
			this.rangeIsKnownRadioButton.Size = new System.Drawing.Size(200, 20);
			this.rangeIsKnownRadioButton.CheckedChanged += new System.EventHandler(this.dateRangeRadioButton_CheckedChanged);
			this.dateRangePanel.Location = new System.Drawing.Point(24, 60);
			this.dateRangePanel.Size = new System.Drawing.Size(270, 52);
			this.dateRangePanel.Enabled = false;
			this.dateRangePanel.Controls.Add(this.dateLookAtComboBox);
			this.dateRangePanel.Controls.Add(this.dateFromPicker);
			this.dateRangePanel.Controls.Add(this.dateToPicker);
			this.dateLookAtComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dateLookAtComboBox.Items.AddRange(new object[] { "Created", "Written", "Accessed" });
			this.dateLookAtComboBox.Location = new System.Drawing.Point(0, 0);
			this.dateLookAtComboBox.Size = new System.Drawing.Size(100, 21);
			this.dateLookAtComboBox.SelectedIndexChanged += new System.EventHandler(this.controlHandler);
			this.dateFromPicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateFromPicker.Location = new System.Drawing.Point(0, 26);
			this.dateFromPicker.Size = new System.Drawing.Size(120, 20);
			this.dateFromPicker.ValueChanged += new System.EventHandler(this.controlHandler);
			this.dateToPicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateToPicker.Location = new System.Drawing.Point(126, 26);
			this.dateToPicker.Size = new System.Drawing.Size(120, 20);
			this.dateToPicker.ValueChanged += new System.EventHandler(this.controlHandler);
			//
			// FileSearchDialog
			//
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.sizeGroupBox);
			this.Controls.Add(this.dateGroupBox);
			this.Name = "FileSearchDialog";
			this.Size = new System.Drawing.Size(312, 232);
			((System.ComponentModel.ISupportInitialize)(this.sizeNumeric)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
