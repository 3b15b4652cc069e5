using System.Xml.Serialization;

namespace Dranefen.Update
{
	/// <summary>
	/// The files and registry values that make up a product version.
	/// </summary>
	public class VersionContent
	{
		[XmlArrayItem("File")]
		public VersionFile[] Files = new VersionFile[0];

		[XmlArrayItem("Value")]
		public VersionRegistryValue[] Registry = new VersionRegistryValue[0];
	}
}
