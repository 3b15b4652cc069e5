using System.Xml.Serialization;

namespace Dranefen.Update
{
	/// <summary>
	/// The description of one version of a product, as the update server serves it in XML.
	/// </summary>
	public class ProductVersion
	{
		public string ProductName;

		public SerializableVersion Version;

		public ReleaseStage Stage = ReleaseStage.Final;

		/// <summary>
		/// The lowest installed version this version can update; none when missing.
		/// </summary>
		public SerializableVersion MinimumVersionRequired;

		public string DirectDownloadUrl;

		public string DownloadPageUrl;

		public VersionMeta Meta = new VersionMeta();

		public VersionContent Content = new VersionContent();

		[XmlArrayItem("Command")]
		public ExternalCommand[] PreprocessCommands = new ExternalCommand[0];

		[XmlArrayItem("Command")]
		public ExternalCommand[] PostprocessCommands = new ExternalCommand[0];

		public ProductVersion()
		{
		}

		public ProductVersion(string productName, SerializableVersion version)
		{
			this.ProductName = productName;
			this.Version = version;
		}

		/// <summary>
		/// Two descriptions are equal when they describe the same version of the same product.
		/// </summary>
		public override bool Equals(object obj)
		{
			ProductVersion other = obj as ProductVersion;
			return other != null && other.ProductName == ProductName && other.Version.CompareTo(Version) == 0;
		}

		public override int GetHashCode()
		{
			return (ProductName + " " + Version).GetHashCode();
		}
	}
}
