/*
 * Runs a list of batch actions over a list of image files on a BackgroundWorker, which starts when
 * the form is shown. Each file is loaded, passed through every non-null action in order, given
 * back its property items and saved over its own path with the encoder for its format. JPEG files
 * then have their Exif written again. A failure is recorded per file and the run continues, and
 * each progress report carries the next path for the label. The completed handler picks the dialog
 * result.
 */
namespace Dranefen.BatchProcessor
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Windows.Forms;
	using Dranefen.GUI;
	using Dranefen.ImageIO.Exif;

	/// <summary>
	/// Applies actions to image files one after the other, showing the progress, and saves each
	/// file in its own format with its Exif properties. It closes with OK when every file is done.
	/// </summary>
	public class BatchProcessDialog : SkinnedForm
	{
		private readonly string[] paths;
		private readonly IBatchAction[] actions;
		/// <summary>
		/// Filled on the worker thread and read in the completed handler, which runs only after
		/// DoWork has returned.
		/// </summary>
		private readonly List<string> errors = new List<string>();
		private BackgroundWorker worker;
		private Label lblFile;
		private Dranefen.GUI.ProgressBar progressBar;
		private System.Windows.Forms.Button btnCancel;

		public BatchProcessDialog(string[] paths, IBatchAction[] actions)
		{
			this.paths = paths;
			this.actions = actions;
			InitializeComponent();
			// At least 1, so an empty file list still gives the progress bar a valid range.
			progressBar.Maximum = Math.Max(1, paths.Length);
		}

		/// <summary>
		/// The files that could not be changed, each with the reason.
		/// </summary>
		internal List<string> Errors
		{
			get { return errors; }
		}

		/// <summary>
		/// Changes every file, reporting each one done; stops early when the worker is cancelled.
		/// </summary>
		internal void ProcessAll(BackgroundWorker reporter)
		{
			for (int i = 0; i < paths.Length; i++)
			{
				// Cancellation is checked only between files, so a file already started is always
				// finished.
				if (reporter != null && reporter.CancellationPending)
					return;
				try
				{
					ProcessFile(paths[i]);
				}
				catch (Exception exc)
				{
					// A failing file is recorded with its message and the loop moves on to the
					// next file.
					errors.Add(paths[i] + ": " + exc.Message);
				}
				if (reporter != null)
					reporter.ReportProgress(i + 1, i + 1 < paths.Length ? paths[i + 1] : string.Empty);
			}
		}

		/// <summary>
		/// Reads the file into memory, applies the actions and writes it back in its format; without
		/// an action the file is left as it is.
		/// </summary>
		private void ProcessFile(string path)
		{
			// Returns before opening the file when every action is null or there are no actions,
			// so the file is not re-encoded.
			if (Array.TrueForAll(actions, delegate(IBatchAction action) { return action == null; }))
				return;
			Bitmap image;
			ImageFormat format;
			PropertyItem[] properties;
			// Pixels are copied into a new Bitmap and the source is disposed before saving,
			// because GDI+ keeps a file opened with FromFile locked until the image is disposed.
			using (Image source = Image.FromFile(path))
			{
				format = source.RawFormat;
				properties = source.PropertyItems;
				image = new Bitmap(source);
			}
			try
			{
				foreach (IBatchAction action in actions)
				{
					if (action != null)
						image = action.Apply(image);
				}
				// The property items read at load are put back, so metadata survives actions that
				// return a newly created bitmap.
				foreach (PropertyItem property in properties)
				{
					try
					{
						image.SetPropertyItem(property);
					}
					catch (Exception)
					{
						// A property the format cannot hold is left out.
					}
				}
				// The encoder whose FormatID matches the source's RawFormat is chosen, so the file
				// is written in its original format.
				ImageCodecInfo encoder = Array.Find(ImageCodecInfo.GetImageEncoders(), delegate(ImageCodecInfo codec) { return codec.FormatID == format.Guid; });
				if (encoder == null)
					throw new NotSupportedException("No encoder writes " + Path.GetExtension(path) + " files.");
				using (EncoderParameters parameters = new EncoderParameters(1))
				{
					parameters.Param[0] = new EncoderParameter(Encoder.Quality, 95L);
					image.Save(path, encoder, parameters);
				}
				if (format.Equals(ImageFormat.Jpeg))
					ExifEditor.WriteJpegExif(path, properties);
			}
			finally
			{
				image.Dispose();
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			lblFile.Text = paths.Length > 0 ? paths[0] : string.Empty;
			ControlSynchronizationContext.RunWorkerAsync(this, worker);
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			ProcessAll(worker);
		}

		private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressBar.Value = Math.Min(progressBar.Maximum, e.ProgressPercentage);
			lblFile.Text = (string)e.UserState;
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A cancelled run closes with Cancel and does not show the errors gathered so far.
			if (worker.CancellationPending)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			if (errors.Count > 0)
				MsgBox.Show(string.Join(Environment.NewLine, errors.ToArray()), Text, MessageBoxButtons.OK, MessageBoxIcon.Error, this);
			// The dialog closes with OK only when every file succeeded. Otherwise the errors are
			// shown first and it closes with Abort.
			DialogResult = errors.Count == 0 ? DialogResult.OK : DialogResult.Abort;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// While the worker runs, Cancel only requests cancellation, and the dialog closes in
			// the completed handler after the current file.
			if (worker.IsBusy)
				worker.CancelAsync();
			else
				DialogResult = DialogResult.Cancel;
		}

		private void InitializeComponent()
		{
			this.worker = new BackgroundWorker();
			this.lblFile = new Label();
			this.progressBar = new Dranefen.GUI.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// worker
			// 
			this.worker.WorkerReportsProgress = true;
			this.worker.WorkerSupportsCancellation = true;
			this.worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
			this.worker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);
			this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
			// 
			// lblFile
			// 
			this.lblFile.AutoEllipsis = true;
			this.lblFile.Location = new Point(12, 12);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new Size(376, 20);
			// 
			// progressBar
			// 
			this.progressBar.Location = new Point(12, 38);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(376, 20);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new Point(313, 68);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// BatchProcessDialog
			// 
			this.ClientSize = new Size(400, 105);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BatchProcessDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Processing images";
			this.ResumeLayout(false);
		}
	}
}
