using System;
using System.ComponentModel;
using System.Globalization;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching
{
	/// <summary>
	/// Represents the File search dialog control: the name, the size and the dates of a file.
	/// </summary>
	[ToolboxItem(false)]
	public sealed partial class FileSearchDialog : BaseSearchDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private Dranefen.GUI.GroupBox sizeGroupBox;
		private System.Windows.Forms.ComboBox sizeCompareComboBox;
		private System.Windows.Forms.NumericUpDown sizeNumeric;
		private System.Windows.Forms.Label sizeUnitLabel;
		private Dranefen.GUI.GroupBox dateGroupBox;
		private Dranefen.GUI.RadioButton rangeIsNotKnownRadioButton;
		private Dranefen.GUI.RadioButton rangeIsKnownRadioButton;
		private System.Windows.Forms.Panel dateRangePanel;
		private System.Windows.Forms.ComboBox dateLookAtComboBox;
		private System.Windows.Forms.DateTimePicker dateFromPicker;
		private System.Windows.Forms.DateTimePicker dateToPicker;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileSearchDialog" /> class with default parameters.
		/// </summary>
		public FileSearchDialog()
		{
			InitializeComponent();
			sizeCompareComboBox.SelectedIndex = 0;
			dateLookAtComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Gets the search settings: the name, the size in kilobytes when a compare mode is chosen,
		/// and the dates when a range is chosen.
		/// </summary>
		public override ProviderParameters Settings
		{
			get
			{
				SizeCriteria size = null;
				if (sizeCompareComboBox.SelectedIndex > 0)
					size = new SizeCriteria((long)sizeNumeric.Value * 1024, (CompareModes)sizeCompareComboBox.SelectedIndex);
				FileDateCriteria date = null;
				if (rangeIsKnownRadioButton.Checked)
					date = new FileDateCriteria((FileDate)dateLookAtComboBox.SelectedIndex, dateFromPicker.Value.Date, dateToPicker.Value.Date.AddDays(1).AddSeconds(-1));
				return new FileSearchCriteria(nameTextBox.Text, size, date);
			}
		}

		/// <summary>
		/// Gets whether the settings let every file match.
		/// </summary>
		public override bool IsSettingsNeutral
		{
			get { return nameTextBox.Text.Length == 0 && sizeCompareComboBox.SelectedIndex == 0 && rangeIsNotKnownRadioButton.Checked; }
		}

		/// <summary>
		/// Gets whether the search settings can be reset to default.
		/// </summary>
		public override bool CanResetSettings
		{
			get { return true; }
		}

		private void controlHandler(object sender, EventArgs e)
		{
			InitiateSettingChangedEvent();
		}

		private void sizeCompareComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			sizeNumeric.Enabled = sizeCompareComboBox.SelectedIndex != 0;
			InitiateSettingChangedEvent();
		}

		private void dateRangeRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			dateRangePanel.Enabled = rangeIsKnownRadioButton.Checked;
			InitiateSettingChangedEvent();
		}

		/// <summary>
		/// Resets search settings to default.
		/// </summary>
		public override void ResetSettings()
		{
			SuspendEvents();
			nameTextBox.Text = string.Empty;
			sizeCompareComboBox.SelectedIndex = 0;
			sizeNumeric.Value = 0;
			rangeIsNotKnownRadioButton.Checked = true;
			dateLookAtComboBox.SelectedIndex = 0;
			dateFromPicker.Value = DateTime.Today;
			dateToPicker.Value = DateTime.Today;
			ResumeEvents();
		}

		/// <summary>
		/// Saves the state of search dialog by state information.
		/// </summary>
		public override DialogState SaveState()
		{
			DialogState state = new DialogState();
			state.AddControlState("txtName", nameTextBox.Text);
			state.AddControlState("cmbSizeComparison", sizeCompareComboBox.SelectedIndex.ToString(CultureInfo.InvariantCulture));
			state.AddControlState("nupSize", sizeNumeric.Value.ToString(CultureInfo.InvariantCulture));
			state.AddControlState("rbDateKnown", rangeIsKnownRadioButton.Checked.ToString());
			state.AddControlState("cmbDateLookAt", dateLookAtComboBox.SelectedIndex.ToString(CultureInfo.InvariantCulture));
			state.AddControlState("dateFrom", dateFromPicker.Value.ToString("s", CultureInfo.InvariantCulture));
			state.AddControlState("dateTo", dateToPicker.Value.ToString("s", CultureInfo.InvariantCulture));
			return state;
		}

		/// <summary>
		/// Loads the specified search dialog state.
		/// </summary>
		/// <param name="state">The state.</param>
		public override void LoadState(DialogState state)
		{
			SuspendEvents();
			string today = DateTime.Today.ToString("s", CultureInfo.InvariantCulture);
			nameTextBox.Text = state.GetControlState("txtName", string.Empty);
			sizeCompareComboBox.SelectedIndex = int.Parse(state.GetControlState("cmbSizeComparison", "0"), CultureInfo.InvariantCulture);
			sizeNumeric.Value = decimal.Parse(state.GetControlState("nupSize", "0"), CultureInfo.InvariantCulture);
			rangeIsKnownRadioButton.Checked = bool.Parse(state.GetControlState("rbDateKnown", bool.FalseString));
			rangeIsNotKnownRadioButton.Checked = !rangeIsKnownRadioButton.Checked;
			dateLookAtComboBox.SelectedIndex = int.Parse(state.GetControlState("cmbDateLookAt", "0"), CultureInfo.InvariantCulture);
			dateFromPicker.Value = DateTime.Parse(state.GetControlState("dateFrom", today), CultureInfo.InvariantCulture);
			dateToPicker.Value = DateTime.Parse(state.GetControlState("dateTo", today), CultureInfo.InvariantCulture);
			ResumeEvents();
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing">true to release managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
