using System;
using System.Xml.Serialization;

namespace Dranefen.Update
{
	/// <summary>
	/// A version number that is written to and read from XML as its text (e.g. 1.2.0.0).
	/// </summary>
	public class SerializableVersion : IComparable<SerializableVersion>
	{
		/// <summary>
		/// The version of a product that is not installed: 0.0.
		/// </summary>
		public static readonly SerializableVersion Empty = new SerializableVersion("0.0");

		private Version version;

		public SerializableVersion()
			: this("0.0")
		{
		}

		public SerializableVersion(string text)
		{
			this.version = new Version(text);
		}

		[XmlText]
		public string Text
		{
			get { return version.ToString(); }
			set { version = new Version(value); }
		}

		/// <summary>
		/// Compares the version numbers; a missing version (null) is lower than any.
		/// </summary>
		public int CompareTo(SerializableVersion other)
		{
			return other == null ? 1 : version.CompareTo(other.version);
		}

		public override string ToString()
		{
			return version.ToString();
		}
	}
}
