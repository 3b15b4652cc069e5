namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The kinds of image a filter's preview is shown on.
	/// </summary>
	public enum PreviewImageTypes
	{
		/// <summary>
		/// A 32 bits per pixel colour image.
		/// </summary>
		Image32bppArgb,

		/// <summary>
		/// A grayscale image.
		/// </summary>
		Grayscale
	}
}
