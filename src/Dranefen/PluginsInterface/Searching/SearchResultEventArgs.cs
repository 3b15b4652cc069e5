using System;

namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// Names the file a search found.
	/// </summary>
	public class SearchResultEventArgs : EventArgs
	{
		/// <summary>
		/// The found file.
		/// </summary>
		private ExaminedFile m_CurrentFile;

		/// <summary>
		/// Constructs a new instance of SearchResultEventArgs class.
		/// </summary>
		/// <param name="currentFile">The found file.</param>
		public SearchResultEventArgs(ExaminedFile currentFile)
		{
			m_CurrentFile = currentFile;
		}

		/// <summary>
		/// Gets the found file.
		/// </summary>
		public ExaminedFile CurrentFile
		{
			get { return m_CurrentFile; }
		}
	}
}
