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
		/// Blurring and convolution filters: the name the filtering plug-ins give the effect filters.
		/// </summary>
		Blur = EffectFilters,

		/// <summary>
		/// Colour correction filters: the name the filtering plug-ins give the adjustment filters.
		/// </summary>
		ColorCorrection = AdjustmentFilters
	}
}
