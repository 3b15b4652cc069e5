using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.Showroom.Albums
{
	/// <summary>
	/// Edits an album's title, description and images; the album changes only when OK is clicked.
	/// </summary>
	public partial class AlbumForm : SkinnedForm
	{
		private readonly Album album;

		public AlbumForm(Album album)
		{
			this.album = album;
			InitializeComponent();
			titleTextBox.Text = album.Title;
			descriptionTextBox.Text = album.Description;
			foreach (string image in album.Images)
				imagesListBox.Items.Add(image);
		}

		private void OnAddImagesClick(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Multiselect = true;
				dialog.Filter = "Images|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff|All files|*.*";
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				foreach (string file in dialog.FileNames)
				{
					if (!imagesListBox.Items.Contains(file))
						imagesListBox.Items.Add(file);
				}
			}
		}

		private void OnRemoveImagesClick(object sender, EventArgs e)
		{
			for (int i = imagesListBox.SelectedIndices.Count - 1; i >= 0; i--)
				imagesListBox.Items.RemoveAt(imagesListBox.SelectedIndices[i]);
		}

		/// <summary>
		/// Writes the edited values into the album: images no longer listed are removed, listed ones
		/// it lacks are added, so boards showing the album follow through its events.
		/// </summary>
		private void OnOkClick(object sender, EventArgs e)
		{
			if (album.Title != titleTextBox.Text)
				album.Title = titleTextBox.Text;
			if (album.Description != descriptionTextBox.Text)
				album.Description = descriptionTextBox.Text;

			List<string> listed = new List<string>();
			foreach (string image in imagesListBox.Items)
				listed.Add(image);
			for (int i = album.Images.Count - 1; i >= 0; i--)
			{
				if (!listed.Contains(album.Images[i]))
					album.Images.RemoveAt(i);
			}
			foreach (string image in listed)
			{
				if (!album.Images.Contains(image))
					album.Images.Add(image);
			}

			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
