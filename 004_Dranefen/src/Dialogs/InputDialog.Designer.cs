namespace Dialogs
{
    using System.Windows.Forms;

    using Dranefen.General;

    internal sealed partial class InputDialog
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the text box with OK (button1) and Cancel (buttonSend) under it, and the idle
        /// command that refreshes the buttons once the dialog has been left alone.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBox1 = new TextBox();
            this.button1 = new Dranefen.GUI.Button();
            this.buttonSend = new Dranefen.GUI.Button();
            this.stateLabel = new Label();
            this.onIdleRefresh = new OnIdleCommand(this.RefreshData, 500);
            this.SuspendLayout();
            // 
            // stateLabel
            // 
            this.stateLabel.Location = new System.Drawing.Point(12, 42);
            this.stateLabel.Size = new System.Drawing.Size(150, 20);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 12);
            this.textBox1.Size = new System.Drawing.Size(316, 20);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(172, 40);
            this.button1.Size = new System.Drawing.Size(75, 24);
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.ButtonClick);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(253, 40);
            this.buttonSend.Size = new System.Drawing.Size(75, 24);
            this.buttonSend.Text = "Cancel";
            this.buttonSend.Click += new System.EventHandler(this.ButtonSend);
            // 
            // InputDialog
            // 
            this.AcceptButton = this.button1;
            this.CancelButton = this.buttonSend;
            this.ClientSize = new System.Drawing.Size(340, 76);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.stateLabel);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.buttonSend);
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
