namespace Dranefen.GlobalConfiguration.Properties
{
	/// <summary>
	/// Fixed settings of the configuration controls.
	/// </summary>
	internal static class Settings
	{
		/// <summary>
		/// The file class the associated image extensions are registered to.
		/// </summary>
		internal static string UWTFile
		{
			get { return "Dranefen.ImageFile"; }
		}
	}
}
