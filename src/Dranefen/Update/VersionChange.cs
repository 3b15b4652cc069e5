using System.Xml.Serialization;

namespace Dranefen.Update
{
	/// <summary>
	/// A change a version brings, as its description lists it.
	/// </summary>
	public class VersionChange
	{
		[XmlAttribute]
		public VersionChangeType ChangeType;

		[XmlText]
		public string Description;
	}
}
