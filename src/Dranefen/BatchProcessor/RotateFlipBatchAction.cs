namespace Dranefen.BatchProcessor
{
	using System.Drawing;

	/// <summary>
	/// Turns and mirrors images.
	/// </summary>
	public class RotateFlipBatchAction : IBatchAction
	{
		private readonly RotateFlipType type;

		public RotateFlipBatchAction(RotateFlipType type)
		{
			this.type = type;
		}

		public Bitmap Apply(Bitmap image)
		{
			// libgdiplus leaves a bitmap that has been drawn on unflipped; its clone flips.
			Bitmap result = (Bitmap)image.Clone();
			image.Dispose();
			result.RotateFlip(type);
			return result;
		}
	}
}
