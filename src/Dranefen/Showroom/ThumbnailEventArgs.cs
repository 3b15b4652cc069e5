using System;

namespace Dranefen.Showroom
{
	/// <summary>
	/// An event about one thumbnail.
	/// </summary>
	public class ThumbnailEventArgs : EventArgs
	{
		private readonly Thumbnail thumbnail;

		public ThumbnailEventArgs(Thumbnail thumbnail)
		{
			this.thumbnail = thumbnail;
		}

		public Thumbnail Thumbnail
		{
			get { return thumbnail; }
		}
	}
}
