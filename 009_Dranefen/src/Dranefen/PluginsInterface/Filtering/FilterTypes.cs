namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The kinds of filtering plug-ins.
	/// </summary>
	public enum FilterTypes
	{
		/// <summary>
		/// Filters that fix an image.
		/// </summary>
		FixFilters,

		/// <summary>
		/// Filters that adjust an image.
		/// </summary>
		AdjustmentFilters,

		/// <summary>
		/// Filters that add an effect to an image.
		/// </summary>
		EffectFilters,

		/// <summary>
		/// Blurring and convolution filters.
		/// </summary>
		Blur,

		/// <summary>
		/// Colour correction filters.
		/// </summary>
		ColorCorrection
	}
}
