using System;
using Events;

namespace Dranefen.Showroom.Albums
{
	/// <summary>
	/// A titled, ordered list of image files gathered from any folders. The album raises its
	/// events with itself as sender, so a handler can find the board that shows it.
	/// </summary>
	public class Album
	{
		private string title;
		private string description;
		private int index = -1;
		private readonly AlbumImagesList images;

		/// <summary>
		/// Raised after an image was added to Images.
		/// </summary>
		public event EventHandler<ImagePathEventArgs> ImageAdded;

		/// <summary>
		/// Raised after an image was removed from Images.
		/// </summary>
		public event EventHandler<ImagePathEventArgs> ImageRemoved;

		/// <summary>
		/// Raised after Images was emptied.
		/// </summary>
		public event EventHandler ImagesCleared;

		/// <summary>
		/// Raised after the title or the description changed.
		/// </summary>
		public event EventHandler AlbumChanged;

		public Album(string title, string description)
		{
			this.title = title;
			this.description = description;
			images = new AlbumImagesList(this);
		}

		public string Title
		{
			get { return title; }
			set
			{
				title = value;
				RaiseAlbumChanged();
			}
		}

		public string Description
		{
			get { return description; }
			set
			{
				description = value;
				RaiseAlbumChanged();
			}
		}

		/// <summary>
		/// Position of the album in its AlbumsList; -1 while it is in none. Saved showroom boards
		/// name albums by this number.
		/// </summary>
		public int Index
		{
			get { return index; }
			internal set { index = value; }
		}

		/// <summary>
		/// Full paths of the album's image files, in their order.
		/// </summary>
		public AlbumImagesList Images
		{
			get { return images; }
		}

		internal void RaiseImageAdded(string imagePath)
		{
			if (ImageAdded != null)
				ImageAdded(this, new ImagePathEventArgs(imagePath));
		}

		internal void RaiseImageRemoved(string imagePath)
		{
			if (ImageRemoved != null)
				ImageRemoved(this, new ImagePathEventArgs(imagePath));
		}

		internal void RaiseImagesCleared()
		{
			if (ImagesCleared != null)
				ImagesCleared(this, EventArgs.Empty);
		}

		private void RaiseAlbumChanged()
		{
			if (AlbumChanged != null)
				AlbumChanged(this, EventArgs.Empty);
		}
	}
}
