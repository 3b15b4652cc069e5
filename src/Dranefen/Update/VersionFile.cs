using System;
using System.Xml.Serialization;

namespace Dranefen.Update
{
	/// <summary>
	/// A file of a product version: where it goes, where the update server serves it and the hash
	/// of its content.
	/// </summary>
	public class VersionFile : IVersionComparable
	{
		[XmlAttribute("Id")]
		public string FileId;

		/// <summary>
		/// Where the file goes; may hold {StartupPath}, see <see cref="LocationResolver"/>.
		/// </summary>
		[XmlAttribute]
		public string LocalPath;

		/// <summary>
		/// Where the file is downloaded from, relative to the update server's address.
		/// </summary>
		[XmlAttribute]
		public string Url;

		[XmlAttribute]
		public string Hash;

		public string Id
		{
			get { return FileId; }
		}

		public int CompareVersionTo(IVersionComparable other)
		{
			return string.Compare(Hash, ((VersionFile)other).Hash, StringComparison.OrdinalIgnoreCase);
		}

		public int CompareTo(object obj)
		{
			return Id.CompareTo(((IVersionComparable)obj).Id);
		}
	}
}
