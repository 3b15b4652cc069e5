using System;

namespace Dranefen.General
{
	/// <summary>
	/// Names the image file an event is about.
	/// </summary>
	public class BitmapEventArgs : EventArgs
	{
		private string path;

		public BitmapEventArgs(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// The full path of the image file.
		/// </summary>
		public string Path
		{
			get { return path; }
		}
	}
}
