using System;
using System.Xml.Serialization;

namespace Dranefen.Update
{
	/// <summary>
	/// A registry value a product version sets: the full key name (starting with its root, e.g.
	/// HKEY_CURRENT_USER), the value name and the value; the value may hold {StartupPath}.
	/// </summary>
	public class VersionRegistryValue : IVersionComparable
	{
		[XmlAttribute]
		public string Key;

		[XmlAttribute]
		public string Name;

		[XmlText]
		public string Value;

		public string Id
		{
			get { return Key + "\\" + Name; }
		}

		public int CompareVersionTo(IVersionComparable other)
		{
			return string.CompareOrdinal(Value, ((VersionRegistryValue)other).Value);
		}

		public int CompareTo(object obj)
		{
			return Id.CompareTo(((IVersionComparable)obj).Id);
		}
	}
}
