namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The rows of each processed rectangle one filter thread works on, and its progress.
	/// </summary>
	public interface IProcessedPartDetails
	{
		/// <summary>
		/// Gets the first row of the part of each rectangle.
		/// </summary>
		int[] PartTop { get; }

		/// <summary>
		/// Gets the row after the last row of the part of each rectangle.
		/// </summary>
		int[] PartBottom { get; }

		/// <summary>
		/// Gets or sets the number of pixels the thread has completed.
		/// </summary>
		long CompletedPixels { get; set; }
	}
}
