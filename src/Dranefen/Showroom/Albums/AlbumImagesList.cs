using System.Collections.ObjectModel;
using System.IO;

namespace Dranefen.Showroom.Albums
{
	/// <summary>
	/// The image paths of an album; every change is announced through the album's events.
	/// </summary>
	public class AlbumImagesList : Collection<string>
	{
		private readonly Album album;

		internal AlbumImagesList(Album album)
		{
			this.album = album;
		}

		/// <summary>
		/// Removes the paths whose files no longer exist.
		/// </summary>
		public void ValidateList()
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				if (!File.Exists(this[i]))
					RemoveAt(i);
			}
		}

		protected override void InsertItem(int index, string item)
		{
			base.InsertItem(index, item);
			album.RaiseImageAdded(item);
		}

		protected override void RemoveItem(int index)
		{
			string item = this[index];
			base.RemoveItem(index);
			album.RaiseImageRemoved(item);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			album.RaiseImagesCleared();
		}
	}
}
