namespace Dranefen.GUI.Dialogs
{
    using System.Windows.Forms;

    using Dranefen.General;

    internal sealed partial class InputDialog
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the text box with OK (okButton) and Cancel (cancelButton) under it, and the idle
        /// command that refreshes the buttons once the dialog has been left alone.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.valueTextBox = new TextBox();
            this.okButton = new Dranefen.GUI.Button();
            this.cancelButton = new Dranefen.GUI.Button();
            this.stateLabel = new Label();
            this.onIdleRefresh = new OnIdleCommand(this.RefreshData, 500);
            this.SuspendLayout();
            // 
            // stateLabel
            // 
            this.stateLabel.Location = new System.Drawing.Point(12, 42);
            this.stateLabel.Size = new System.Drawing.Size(150, 20);
            // 
            // valueTextBox
            // 
            this.valueTextBox.Location = new System.Drawing.Point(12, 12);
            this.valueTextBox.Size = new System.Drawing.Size(316, 20);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(172, 40);
            this.okButton.Size = new System.Drawing.Size(75, 24);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(253, 40);
            this.cancelButton.Size = new System.Drawing.Size(75, 24);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // InputDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(340, 76);
            this.Controls.Add(this.valueTextBox);
            this.Controls.Add(this.stateLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Input";
            this.ResumeLayout(false);
            this.PerformLayout();
            this.onIdleRefresh.Touch();
        }

        #endregion
    }
}
