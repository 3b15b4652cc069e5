/*
 * Shows a skinned form where the user types a text value and then confirms with OK or dismisses
 * with Cancel. The OK handler copies the text box contents into a private field before closing.
 * GetResult hands that field back, so callers read it after the dialog has closed. Cancel closes
 * without touching the stored value.
 */
namespace Dranefen.GUI.Dialogs
{
    using System;
    using System.Windows.Forms;

    using Dranefen.GUI;

    using Dranefen.General;

    /// <summary>
    /// Dialog asking the user for a text value.
    /// </summary>
    internal sealed partial class InputDialog : SkinnedForm
    {
        #region Components

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Dranefen.GUI.Button okButton;
        private TextBox valueTextBox;
        private Dranefen.GUI.Button cancelButton;
        private bool cancelEnabled;
        private OnIdleCommand onIdleRefresh;
        #endregion

        private Label stateLabel;
        /// <summary>
        /// Starts as an empty string, so GetResult returns empty rather than null when the dialog
        /// is cancelled or closed without OK.
        /// </summary>
        private string result = string.Empty;

        public InputDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whether disposing is true or false, so the idle command is stopped before the
            // base form is disposed on either path.
            onIdleRefresh.Stop();
            base.Dispose(disposing);
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // Captured here because only the OK path stores the text; it is set before Close so it
            // is ready once the dialog returns.
            result = valueTextBox.Text;
            Close();
        }

        public string GetResult()
        {
            return result;
        }
        private void CancelButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void RefreshData()
        {
            // Follows the cancel flag on every refresh, and the state label is hidden each time.
            cancelButton.Enabled = cancelEnabled;
            stateLabel.Visible = false;
        }
    }
}
