using System;

namespace Events
{
	/// <summary>
	/// Names the image file an album gained or lost.
	/// </summary>
	public class ImagePathEventArgs : EventArgs
	{
		private readonly string imagePath;

		public ImagePathEventArgs(string imagePath)
		{
			this.imagePath = imagePath;
		}

		/// <summary>
		/// Full path of the image file.
		/// </summary>
		public string GetImagePath()
		{
			return imagePath;
		}
	}
}
