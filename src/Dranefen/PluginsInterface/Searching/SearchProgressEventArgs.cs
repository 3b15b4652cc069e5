using System;

namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// Tells how far a search has come.
	/// </summary>
	public class SearchProgressEventArgs : EventArgs
	{
		/// <summary>
		/// The part of the files examined, from 0 to 1.
		/// </summary>
		private float m_Progress;

		/// <summary>
		/// Constructs a new instance of SearchProgressEventArgs class.
		/// </summary>
		/// <param name="progress">The part of the files examined, from 0 to 1.</param>
		public SearchProgressEventArgs(float progress)
		{
			m_Progress = progress;
		}

		/// <summary>
		/// Gets the part of the files examined, from 0 to 1.
		/// </summary>
		public float Progress
		{
			get { return m_Progress; }
		}
	}
}
