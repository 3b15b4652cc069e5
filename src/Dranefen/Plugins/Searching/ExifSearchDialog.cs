/*
 * A search form for image metadata: camera make and model, artist name and comment, and an
 * optional date range. Settings turns the current control values into an ExifQueryParameters.
 * Every edit raises InitiateSettingChangedEvent. IsSettingsNeutral reports whether the form still
 * holds what ResetSettings puts in. SaveState writes each control as a string under a fixed key,
 * and LoadState reads those keys back between SuspendEvents and ResumeEvents.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginsInterface.DataSource;

namespace Dranefen.Plugins.Searching {
    [ToolboxItem(false)]
    public sealed partial class ExifSearchDialog : BaseSearchDialog {
        /// <summary>
        /// The designer container, released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label cameraMakeLabel;
        private System.Windows.Forms.TextBox cameraMakeTextBox;
        private System.Windows.Forms.Label cameraModelLabel;
        private System.Windows.Forms.TextBox cameraModelTextBox;
        private System.Windows.Forms.Label artistCommentLabel;
        private System.Windows.Forms.TextBox artistCommentTextBox;
        private System.Windows.Forms.Label artistNameLabel;
        private System.Windows.Forms.TextBox artistNameTextBox;
        private System.Windows.Forms.DateTimePicker dateToPicker;
        private System.Windows.Forms.Label dateToLabel;
        private System.Windows.Forms.DateTimePicker dateFromPicker;
        private System.Windows.Forms.Label dateFromLabel;
        private Dranefen.GUI.RadioButton rangeIsKnownRadioButton;
        private Dranefen.GUI.RadioButton rangeIsNotKnownRadioButton;
        private System.Windows.Forms.Panel dateRangePanel;
        private Dranefen.GUI.GroupBox cameraGroupBox;
        private Dranefen.GUI.GroupBox artistGroupBox;
        private Dranefen.GUI.GroupBox dateGroupBox;

        public ExifSearchDialog() {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new criteria object on every read, so callers get a snapshot of the controls at
        /// that moment; text is passed as typed, empty strings included.
        /// </summary>
        public override ProviderParameters Settings
        {
            get
            {
                CameraCriteria cameraParams = new CameraCriteria(cameraMakeTextBox.Text, cameraModelTextBox.Text);
                ArtistCriteria artistParams = new ArtistCriteria(artistNameTextBox.Text, artistCommentTextBox.Text);
                // This stays null unless the known-range option is checked, so no date filter is
                // sent otherwise.
                DateCriteria dateParams = null;
                if (rangeIsKnownRadioButton.Checked) {
                    DateTime from = dateFromPicker.Value.Date;
                    // Extends the end day to its last second. Date gives midnight, and adding
                    // 24*60*60 - 1 = 86399 seconds gives 23:59:59. A from and a to on the same day
                    // therefore cover that whole day.
                    DateTime to = dateToPicker.Value.Date.AddSeconds((24 * 60 * 60) - 1);
                    dateParams = new DateCriteria(from, to);
                }
                return new ExifQueryParameters(cameraParams, artistParams, dateParams);
            }
        }

        /// <summary>
        /// True only if all four text boxes are null or empty and the unknown-range option is
        /// checked. The picker values are ignored, since they matter only with a known range.
        /// </summary>
        public override Boolean IsSettingsNeutral
        {
            get
            {
                if (!String.IsNullOrEmpty(cameraMakeTextBox.Text)) return false;
                if (!String.IsNullOrEmpty(cameraModelTextBox.Text)) return false;
                if (!String.IsNullOrEmpty(artistNameTextBox.Text)) return false;
                if (!String.IsNullOrEmpty(artistCommentTextBox.Text)) return false;
                if (!rangeIsNotKnownRadioButton.Checked) return false;
                return true;
            }
        }
        #region Event Handlers
        /// <summary>
        /// Each text and date handler only raises the settings-changed notification and keeps no
        /// state of its own.
        /// </summary>
        private void cameraMakeTextBox_TextChanged(Object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        private void cameraModelTextBox_TextChanged(Object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        private void artistNameTextBox_TextChanged(Object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        private void artistCommentTextBox_TextChanged(Object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        private void dateFromPicker_ValueChanged(Object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        private void dateToPicker_ValueChanged(Object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        /// <summary>
        /// Enables dateRangePanel only while the known-range option is checked, then raises the
        /// settings-changed notification.
        /// </summary>
        private void dateRangeRadioButton_CheckedChanged(Object sender, EventArgs e)
        {
            dateRangePanel.Enabled = rangeIsKnownRadioButton.Checked;
            InitiateSettingChangedEvent();
        }

        /// <summary>
        /// Calls the base reset first, then sets the controls to exactly what IsSettingsNeutral
        /// tests for; null assigned to a TextBox's Text reads back as an empty string.
        /// </summary>
        public override void ResetSettings()
        {
            base.ResetSettings();
            SuspendEvents();
            cameraMakeTextBox.Text = null;
            cameraModelTextBox.Text = null;
            artistNameTextBox.Text = null;
            artistCommentTextBox.Text = null;
            rangeIsNotKnownRadioButton.Checked = true;
            // Both pickers take the current date and time; Settings later drops the time part
            // through Date.
            dateFromPicker.Value = DateTime.Now;
            dateToPicker.Value = DateTime.Now;
            ResumeEvents();
        }

        /// <summary>
        /// Every value is stored as a string: booleans via ToString as True or False, and dates via
        /// ToLongDateString, which keeps only the date in the current culture's long format.
        /// </summary>
        public override Dranefen.PluginsInterface.DialogState SaveState()
        {
            DialogState state = new DialogState();
            state.AddControlState(StringDecoder.DecodeBase64("dAB4AHQATQBhAG4AdQBmAGEAYwB0AHUAcgBlAHIA"), cameraMakeTextBox.Text);
            state.AddControlState(StringDecoder.DecodeBase64("dAB4AHQATQBvAGQAZQBsAA=="), cameraModelTextBox.Text);
            state.AddControlState(StringDecoder.DecodeBase64("dAB4AHQAQQByAHQAaQBzAHQA"), artistNameTextBox.Text);
            state.AddControlState(StringDecoder.DecodeBase64("dAB4AHQAQwBvAG0AbQBlAG4AdAA="), artistCommentTextBox.Text);
            state.AddControlState(StringDecoder.DecodeBase64("cgBiAEQAYQB0AGUAVQBuAGsAbgBvAHcAbgA="), rangeIsNotKnownRadioButton.Checked.ToString());
            state.AddControlState(StringDecoder.DecodeBase64("cgBiAEQAYQB0AGUASwBuAG8AdwBuAA=="), rangeIsKnownRadioButton.Checked.ToString());
            state.AddControlState(StringDecoder.DecodeBase64("ZABhAHQAZQBGAHIAbwBtAA=="), dateFromPicker.Value.ToLongDateString());
            state.AddControlState(StringDecoder.DecodeBase64("ZABhAHQAZQBUAG8A"), dateToPicker.Value.ToLongDateString());
            return state;
        }

        /// <summary>
        /// For each key the second argument to GetControlState is null for text, TrueString for
        /// unknown-range, FalseString for known-range and the current time for dates. This matches
        /// the state ResetSettings sets up.
        /// </summary>
        public override void LoadState(DialogState state)
        {
            SuspendEvents();
            this.cameraMakeTextBox.Text = state.GetControlState(StringDecoder.DecodeBase64("dAB4AHQATQBhAG4AdQBmAGEAYwB0AHUAcgBlAHIA"), null);
            this.cameraModelTextBox.Text = state.GetControlState(StringDecoder.DecodeBase64("dAB4AHQATQBvAGQAZQBsAA=="), null);
            this.artistNameTextBox.Text = state.GetControlState(StringDecoder.DecodeBase64("dAB4AHQAQQByAHQAaQBzAHQA"), null);
            this.artistCommentTextBox.Text = state.GetControlState(StringDecoder.DecodeBase64("dAB4AHQAQwBvAG0AbQBlAG4AdAA="), null);
            // Boolean.Parse accepts True or False in any letter case and throws FormatException on
            // other text.
            this.rangeIsNotKnownRadioButton.Checked = Boolean.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAEQAYQB0AGUAVQBuAGsAbgBvAHcAbgA="), Boolean.TrueString));
            this.rangeIsKnownRadioButton.Checked = Boolean.Parse(state.GetControlState(StringDecoder.DecodeBase64("cgBiAEQAYQB0AGUASwBuAG8AdwBuAA=="), Boolean.FalseString));
            // DateTime.Parse reads with the current culture, the same culture whose long date
            // format SaveState wrote.
            this.dateFromPicker.Value = DateTime.Parse(state.GetControlState(StringDecoder.DecodeBase64("ZABhAHQAZQBGAHIAbwBtAA=="), DateTime.Now.ToString()));
            this.dateToPicker.Value = DateTime.Parse(state.GetControlState(StringDecoder.DecodeBase64("ZABhAHQAZQBUAG8A"), DateTime.Now.ToString()));
            ResumeEvents();
        }

        #endregion

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not from a finalizer, then
        /// lets the base class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
