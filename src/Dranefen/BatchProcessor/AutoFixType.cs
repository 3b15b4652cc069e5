namespace Dranefen.BatchProcessor
{
	/// <summary>
	/// The automatic corrections of AutoFixBatchAction.
	/// </summary>
	public enum AutoFixType
	{
		/// <summary>
		/// Brings the mean brightness to mid-grey.
		/// </summary>
		Brightness,

		/// <summary>
		/// Stretches the levels to the full range.
		/// </summary>
		Levels,

		/// <summary>
		/// Takes the median of each 3x3 neighbourhood.
		/// </summary>
		Noise
	}
}
