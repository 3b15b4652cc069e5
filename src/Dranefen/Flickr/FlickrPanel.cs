namespace Dranefen.Flickr
{
	/// <summary>
	/// The Flickr part of the application; holds the Flickr accounts and the service's address.
	/// </summary>
	public static class FlickrPanel
	{
		private static FlickrConfiguration configuration;

		/// <summary>
		/// The Flickr settings, loaded from their file on first use.
		/// </summary>
		public static FlickrConfiguration Configuration
		{
			get
			{
				if (configuration == null)
					configuration = FlickrConfiguration.Load();
				return configuration;
			}
			set { configuration = value; }
		}
	}
}
