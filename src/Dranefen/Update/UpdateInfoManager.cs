using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace Dranefen.Update
{
	/// <summary>
	/// Asks the update server for version descriptions:
	/// GET version?product=NAME&amp;version=VERSION and GET latest?product=NAME&amp;stage=STAGE
	/// answer the XML of a <see cref="ProductVersion"/>; the latest request answers 404 when the
	/// product has no version of that stage or a more stable one.
	/// </summary>
	public static class UpdateInfoManager
	{
		/// <summary>
		/// Gets the description of the given version of the product.
		/// </summary>
		public static ProductVersion GetProductVersionDetails(UpdateServerDetails server, string productName, SerializableVersion version)
		{
			return Request(server, "version?product=" + Uri.EscapeDataString(productName) + "&version=" + Uri.EscapeDataString(version.ToString()));
		}

		/// <summary>
		/// Gets the description of the newest version of the product at the given stage or a more
		/// stable one; null when there is none.
		/// </summary>
		public static ProductVersion GetLatestVersionDetails(UpdateServerDetails server, string productName, ReleaseStage stage)
		{
			try
			{
				return Request(server, "latest?product=" + Uri.EscapeDataString(productName) + "&stage=" + stage);
			}
			catch (WebException ex)
			{
				HttpWebResponse response = ex.Response as HttpWebResponse;
				if (response != null && response.StatusCode == HttpStatusCode.NotFound)
					return null;
				throw;
			}
		}

		private static ProductVersion Request(UpdateServerDetails server, string query)
		{
			using (WebClient client = new WebClient())
			{
				byte[] data = client.DownloadData(new Uri(server.Address, query));
				using (MemoryStream stream = new MemoryStream(data))
					return (ProductVersion)new XmlSerializer(typeof(ProductVersion)).Deserialize(stream);
			}
		}
	}
}
