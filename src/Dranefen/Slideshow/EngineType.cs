namespace Dranefen.Slideshow
{
	/// <summary>
	/// The renderer a slideshow stage draws with.
	/// </summary>
	public enum EngineType
	{
		/// <summary>
		/// GDI+ drawing into a back buffer of the stage size.
		/// </summary>
		Software,

		/// <summary>
		/// Direct3D through SlimDX; InitializeEngine fails where no device can be had.
		/// </summary>
		Direct3D
	}
}
