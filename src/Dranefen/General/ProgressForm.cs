using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.General
{
	/// <summary>
	/// Shows the progress of work running on another thread, with a line about the current step and
	/// a button that asks the work to stop. The work closes the form when it ends.
	/// </summary>
	internal class ProgressForm : SkinnedForm
	{
		private Label lblStatus;
		private Dranefen.GUI.ProgressBar progressBar;
		private Dranefen.GUI.Button btnCancel;

		/// <summary>
		/// Raised when the user asks the work to stop.
		/// </summary>
		public event EventHandler CancelRequested;

		public ProgressForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the current step; callable from any thread.
		/// </summary>
		public void SetStatus(string status)
		{
			if (InvokeRequired)
				Invoke(new MethodInvoker(delegate { lblStatus.Text = status; }));
			else
				lblStatus.Text = status;
		}

		/// <summary>
		/// Shows the fraction done, from 0 to 1; callable from any thread.
		/// </summary>
		public void SetProgress(float progress)
		{
			int value = Math.Max(0, Math.Min(progressBar.Maximum, (int)(progress * progressBar.Maximum)));
			if (InvokeRequired)
				Invoke(new MethodInvoker(delegate { progressBar.Value = value; }));
			else
				progressBar.Value = value;
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			btnCancel.Enabled = false;
			if (CancelRequested != null)
				CancelRequested(this, EventArgs.Empty);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			progressBar.Value = 0;
			btnCancel.Enabled = true;
		}

		private void InitializeComponent()
		{
			this.lblStatus = new Label();
			this.progressBar = new Dranefen.GUI.ProgressBar();
			this.btnCancel = new Dranefen.GUI.Button();
			this.SuspendLayout();
			//
			// lblStatus
			//
			this.lblStatus.AutoEllipsis = true;
			this.lblStatus.Location = new Point(12, 12);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new Size(376, 20);
			//
			// progressBar
			//
			this.progressBar.Location = new Point(12, 38);
			this.progressBar.Maximum = 1000;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(376, 20);
			//
			// btnCancel
			//
			this.btnCancel.Location = new Point(313, 68);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new EventHandler(this.OnCancelClick);
			//
			// ProgressForm
			//
			this.ClientSize = new Size(400, 105);
			this.ControlBox = false;
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "ProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
