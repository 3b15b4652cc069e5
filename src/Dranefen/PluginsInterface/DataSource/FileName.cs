using System.IO;

namespace Dranefen.PluginsInterface.DataSource
{
	/// <summary>
	/// The name of a file, in full and without its folder.
	/// </summary>
	public sealed class FileName
	{
		/// <summary>
		/// The full path of the file.
		/// </summary>
		private string m_FullName;

		/// <summary>
		/// Constructs a new instance of FileName class given the path of the file.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		public FileName(string path)
		{
			m_FullName = Path.GetFullPath(path);
		}

		/// <summary>
		/// Gets the full path of the file.
		/// </summary>
		public string FullName
		{
			get { return m_FullName; }
		}

		/// <summary>
		/// Gets the name of the file with its extension, without its folder.
		/// </summary>
		public string ShortName
		{
			get { return Path.GetFileName(m_FullName); }
		}
	}
}
