using System;
using System.Collections;
using System.Collections.Generic;

namespace Dranefen.Showroom
{
	/// <summary>
	/// A list of thumbnails that belong to boards elsewhere: the selection, the dragged items, the
	/// cut or copied items. Adding or removing here leaves the boards alone.
	/// </summary>
	public class ReferencedThumbnailCollection : IEnumerable<Thumbnail>
	{
		private readonly List<Thumbnail> items = new List<Thumbnail>();

		public ReferencedThumbnailCollection()
		{
		}

		/// <summary>
		/// A copy of the other collection's list.
		/// </summary>
		public ReferencedThumbnailCollection(ReferencedThumbnailCollection collection)
		{
			lock (collection.items) items.AddRange(collection.items);
		}

		public int Count
		{
			get { return items.Count; }
		}

		public Thumbnail this[int index]
		{
			get { return items[index]; }
		}

		public void Add(ref Thumbnail thumbnail)
		{
			lock (items) items.Add(thumbnail);
		}

		public void Remove(ref Thumbnail thumbnail)
		{
			lock (items) items.Remove(thumbnail);
		}

		/// <summary>
		/// The index of the thumbnail, or -1.
		/// </summary>
		public int GetThumbnailIndex(ref Thumbnail thumbnail)
		{
			lock (items) return items.IndexOf(thumbnail);
		}

		public void Clear()
		{
			lock (items) items.Clear();
		}

		/// <summary>
		/// The full paths of the thumbnails' files, in order.
		/// </summary>
		public string[] GetFileNames()
		{
			lock (items) return items.ConvertAll(t => t.Info.FullName).ToArray();
		}

		/// <summary>
		/// The thumbnails of the file at the path (compared without case).
		/// </summary>
		public List<Thumbnail> GetThumbnail(string path)
		{
			lock (items) return items.FindAll(t => string.Equals(t.Info.FullName, path, StringComparison.OrdinalIgnoreCase));
		}

		public IEnumerator<Thumbnail> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
