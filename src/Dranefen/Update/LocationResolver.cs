namespace Dranefen.Update
{
	/// <summary>
	/// Turns the paths of a version description into paths of the installation.
	/// </summary>
	public static class LocationResolver
	{
		/// <summary>
		/// Replaces {StartupPath} and {MainModule} in the path with the locations of the installation.
		/// </summary>
		public static void ResolvePath(ApplicationLocations locations, ref string path)
		{
			if (path == null)
				return;

			path = path.Replace("{StartupPath}", locations.StartupPath).Replace("{MainModule}", locations.MainModule);
		}
	}
}
