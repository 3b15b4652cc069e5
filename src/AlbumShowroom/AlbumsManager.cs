using System;
using Dranefen.Showroom.Albums;
using Events;

namespace AlbumShowroom
{
	/// <summary>
	/// Holds the user's albums loaded from a file and writes the file again after every change of
	/// an album, so images pasted into an album on the showroom are kept.
	/// </summary>
	public class AlbumsManager
	{
		private readonly string fileName;
		private readonly AlbumsList albums;

		public AlbumsManager(string fileName)
		{
			this.fileName = fileName;
			albums = AlbumsList.Load(fileName);
			foreach (Album album in albums)
				Watch(album);
		}

		/// <summary>
		/// The albums, in their saved order.
		/// </summary>
		public AlbumsList Albums
		{
			get { return albums; }
		}

		/// <summary>
		/// Appends a new empty album and saves the list.
		/// </summary>
		public Album CreateAlbum(string title)
		{
			Album album = new Album(title, string.Empty);
			albums.Add(album);
			Watch(album);
			Save();
			return album;
		}

		/// <summary>
		/// Writes the albums to the file. Albums change on the showroom's transfer thread too, so
		/// one save runs at a time.
		/// </summary>
		public void Save()
		{
			lock (albums)
				albums.Save(fileName);
		}

		private void Watch(Album album)
		{
			album.ImageAdded += OnImagesChanged;
			album.ImageRemoved += OnImagesChanged;
			album.ImagesCleared += OnAlbumChanged;
			album.AlbumChanged += OnAlbumChanged;
		}

		private void OnImagesChanged(object sender, ImagePathEventArgs e)
		{
			Save();
		}

		private void OnAlbumChanged(object sender, EventArgs e)
		{
			Save();
		}
	}
}
