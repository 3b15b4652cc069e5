using System;

namespace Dranefen.Showroom
{
	/// <summary>
	/// How far a piece of work has come, as a fraction from 0 to 1.
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		private float progress;

		public ProgressEventArgs(float progress)
		{
			this.progress = progress;
		}

		/// <summary>
		/// The fraction done, from 0 to 1.
		/// </summary>
		public float Progress
		{
			get { return progress; }
		}
	}
}
