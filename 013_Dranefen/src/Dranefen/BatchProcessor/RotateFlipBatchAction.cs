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
			image.RotateFlip(type);
			return image;
		}
	}
}
