/*
 * Displays an exception: its message in a label and its full ToString text in a read-only
 * scrolling box. The caller sets Exception and then shows the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.General.Forms
{
	/// <summary>
	/// Shows an exception: its message and its details. "Continue" closes the dialog with
	/// DialogResult.Ignore, "Abort" with DialogResult.Abort.
	/// </summary>
	public class ExceptionDialog : SkinnedForm
	{
		private Exception exception;
		private Label lblMessage;
		private TextBox txtDetails;
		private Dranefen.GUI.Button btnContinue;
		private Dranefen.GUI.Button btnAbort;

		public ExceptionDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The exception shown.
		/// </summary>
		public Exception Exception
		{
			get { return exception; }
			set
			{
				// Null clears both controls, so no stale text is left.
				exception = value;
				lblMessage.Text = (value == null) ? string.Empty : value.Message;
				txtDetails.Text = (value == null) ? string.Empty : value.ToString();
			}
		}

		/// <summary>
		/// Enter and Escape both act as Continue, because it is both the accept and the cancel
		/// button.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.txtDetails = new TextBox();
			this.btnContinue = new Dranefen.GUI.Button();
			this.btnAbort = new Dranefen.GUI.Button();
			this.SuspendLayout();
			//
			// lblMessage
			//
			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(456, 40);
			//
			// txtDetails
			//
			this.txtDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txtDetails.Location = new Point(12, 56);
			this.txtDetails.Multiline = true;
			this.txtDetails.Name = "txtDetails";
			this.txtDetails.ReadOnly = true;
			this.txtDetails.ScrollBars = ScrollBars.Both;
			this.txtDetails.Size = new Size(456, 180);
			this.txtDetails.WordWrap = false;
			//
			// btnContinue
			//
			this.btnContinue.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnContinue.DialogResult = DialogResult.Ignore;
			this.btnContinue.Location = new Point(312, 246);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new Size(75, 25);
			this.btnContinue.Text = "Continue";
			//
			// btnAbort
			//
			this.btnAbort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnAbort.DialogResult = DialogResult.Abort;
			this.btnAbort.Location = new Point(393, 246);
			this.btnAbort.Name = "btnAbort";
			this.btnAbort.Size = new Size(75, 25);
			this.btnAbort.Text = "Abort";
			//
			// ExceptionDialog
			//
			this.AcceptButton = this.btnContinue;
			this.CancelButton = this.btnContinue;
			this.ClientSize = new Size(480, 283);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.txtDetails);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.btnAbort);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "ExceptionDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Error";
			this.ResumeLayout(false);
		}
	}
}
