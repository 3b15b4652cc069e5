using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.Flickr
{
	/// <summary>
	/// Uploads photos to the current Flickr account once loaded, one after the other, showing the
	/// progress. Closes itself with OK when every photo was uploaded; otherwise it lists the photos
	/// that failed.
	/// </summary>
	public sealed partial class UploadPhotosDialog : SkinnedForm
	{
		private readonly PhotoUploadDetails[] photos;
		private readonly int maximumAttempts;
		private readonly string token;
		private readonly Uri serviceAddress;

		/// <summary>
		/// Prepares the upload of the photos to the current account; each photo is tried up to
		/// maximumAttempts times.
		/// </summary>
		/// <exception cref="UserTokenNotFoundException">No account is signed in.</exception>
		public UploadPhotosDialog(PhotoUploadDetails[] photos, int maximumAttempts)
		{
			token = FlickrPanel.Configuration.CurrentUserToken;
			if (string.IsNullOrEmpty(token))
				throw new UserTokenNotFoundException();
			this.photos = photos;
			this.maximumAttempts = maximumAttempts;
			serviceAddress = new Uri(FlickrPanel.Configuration.ServiceAddress);
			InitializeComponent();
			progressBar.Maximum = photos.Length;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ControlSynchronizationContext.RunWorkerAsync(this, uploadWorker);
		}

		private void uploadWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			List<string> failures = new List<string>();
			for (int i = 0; i < photos.Length; i++)
			{
				if (uploadWorker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				uploadWorker.ReportProgress(i, photos[i].Title);
				string error = Upload(photos[i]);
				if (error != null)
					failures.Add(photos[i].Title + ": " + error);
			}
			e.Result = failures;
		}

		/// <summary>
		/// Sends one photo with its title and description; returns null when the service took it,
		/// else the last error.
		/// </summary>
		private string Upload(PhotoUploadDetails photo)
		{
			string request = "upload?auth_token=" + Uri.EscapeDataString(token)
				+ "&title=" + Uri.EscapeDataString(photo.Title ?? string.Empty)
				+ "&description=" + Uri.EscapeDataString(photo.Description ?? string.Empty)
				+ "&filename=" + Uri.EscapeDataString(Path.GetFileName(photo.FileName));
			for (int attempt = 1; ; attempt++)
			{
				try
				{
					byte[] data = File.ReadAllBytes(photo.FileName);
					using (WebClient client = new WebClient())
						client.UploadData(new Uri(serviceAddress, request), "POST", data);
					return null;
				}
				catch (Exception ex) when (ex is WebException || ex is IOException)
				{
					if (attempt >= maximumAttempts)
						return ex.Message;
				}
			}
		}

		private void uploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressBar.Value = e.ProgressPercentage;
			statusLabel.Text = string.Format("Uploading \"{0}\" ({1} of {2})",
				e.UserState, e.ProgressPercentage + 1, photos.Length);
		}

		private void uploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			progressBar.Value = photos.Length;
			List<string> failures = (List<string>)e.Result;
			if (failures.Count == 0)
			{
				DialogResult = DialogResult.OK;
				return;
			}
			statusLabel.Text = string.Format("{0} of {1} photos were not uploaded:{2}{3}", failures.Count,
				photos.Length, Environment.NewLine, string.Join(Environment.NewLine, failures.ToArray()));
			closeButton.Text = "Close";
		}

		/// <summary>
		/// Stops the upload after the photo being sent, or closes the dialog once it has ended.
		/// </summary>
		private void closeButton_Click(object sender, EventArgs e)
		{
			if (uploadWorker.IsBusy)
				uploadWorker.CancelAsync();
			else
				DialogResult = DialogResult.Cancel;
		}
	}
}
