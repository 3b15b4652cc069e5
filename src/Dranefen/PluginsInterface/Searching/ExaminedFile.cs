using System;
using System.Drawing;
using Dranefen.PluginsInterface.DataSource;

namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// A file examined by the search; its image is loaded when a provider first asks for it.
	/// </summary>
	public sealed class ExaminedFile : IDisposable
	{
		/// <summary>
		/// The name of the file.
		/// </summary>
		private FileName m_Filename;

		/// <summary>
		/// The image of the file, or null while it is not loaded.
		/// </summary>
		private Bitmap m_Image;

		/// <summary>
		/// Constructs a new instance of ExaminedFile class given the path of the file.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		public ExaminedFile(string path)
		{
			m_Filename = new FileName(path);
		}

		/// <summary>
		/// Gets the name of the file.
		/// </summary>
		public FileName Filename
		{
			get { return m_Filename; }
		}

		/// <summary>
		/// Gets the image of the file, loading it on the first call; the file stays open until Dispose.
		/// </summary>
		public Bitmap Image
		{
			get
			{
				if (m_Image == null)
					m_Image = new Bitmap(m_Filename.FullName);
				return m_Image;
			}
		}

		/// <summary>
		/// Releases the image, when it was loaded.
		/// </summary>
		public void Dispose()
		{
			if (m_Image != null)
				m_Image.Dispose();
			m_Image = null;
		}
	}
}
