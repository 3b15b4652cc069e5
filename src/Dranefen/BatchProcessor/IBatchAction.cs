namespace Dranefen.BatchProcessor
{
	using System.Drawing;

	/// <summary>
	/// One change a batch makes to each image.
	/// </summary>
	public interface IBatchAction
	{
		/// <summary>
		/// Applies the change.
		/// </summary>
		/// <param name="image">The image; the action may change it.</param>
		/// <returns>The changed image: the one given or a new one.</returns>
		Bitmap Apply(Bitmap image);
	}
}
