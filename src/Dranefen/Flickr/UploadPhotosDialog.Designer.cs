using System.ComponentModel;
using System.Windows.Forms;
using Button = Dranefen.GUI.Button;
using ProgressBar = Dranefen.GUI.ProgressBar;

namespace Dranefen.Flickr
{
	public sealed partial class UploadPhotosDialog
	{
		private Label statusLabel;
		private ProgressBar progressBar;
		private Button closeButton;
		private BackgroundWorker uploadWorker;

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the controls: the status text, the progress bar and the Cancel/Close button; the
		/// worker that uploads reports its progress.
		/// </summary>
		private void InitializeComponent()
		{
			this.statusLabel = new Label();
			this.progressBar = new ProgressBar();
			this.closeButton = new Button();
			this.uploadWorker = new BackgroundWorker();
			this.SuspendLayout();

			this.statusLabel.Location = new System.Drawing.Point(12, 12);
			this.statusLabel.Size = new System.Drawing.Size(360, 64);
			this.statusLabel.Text = "Connecting...";

			this.progressBar.Location = new System.Drawing.Point(12, 84);
			this.progressBar.Size = new System.Drawing.Size(360, 20);

			this.closeButton.Location = new System.Drawing.Point(292, 116);
			this.closeButton.Size = new System.Drawing.Size(80, 24);
			this.closeButton.Text = "Cancel";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);

			this.uploadWorker.WorkerReportsProgress = true;
			this.uploadWorker.WorkerSupportsCancellation = true;
			this.uploadWorker.DoWork += new DoWorkEventHandler(this.uploadWorker_DoWork);
			this.uploadWorker.ProgressChanged += new ProgressChangedEventHandler(this.uploadWorker_ProgressChanged);
			this.uploadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.uploadWorker_RunWorkerCompleted);

			this.ClientSize = new System.Drawing.Size(384, 152);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.closeButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.Text = "Upload to Flickr";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
