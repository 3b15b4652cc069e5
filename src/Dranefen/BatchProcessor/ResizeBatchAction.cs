namespace Dranefen.BatchProcessor
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Resizes images: fitted into a size, keeping their proportions, or by a factor.
	/// </summary>
	public class ResizeBatchAction : IBatchAction
	{
		private readonly Size size;
		private readonly float factor;

		/// <summary>
		/// Fits each image into width x height.
		/// </summary>
		public ResizeBatchAction(int width, int height)
		{
			this.size = new Size(width, height);
		}

		/// <summary>
		/// Scales each image by the factor.
		/// </summary>
		public ResizeBatchAction(float factor)
		{
			this.factor = factor;
		}

		public Bitmap Apply(Bitmap image)
		{
			float scale = size.IsEmpty ? factor : Math.Min(size.Width / (float)image.Width, size.Height / (float)image.Height);
			Bitmap result = new Bitmap(Math.Max(1, (int)Math.Round(image.Width * scale)), Math.Max(1, (int)Math.Round(image.Height * scale)));
			using (Graphics graphics = Graphics.FromImage(result))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				graphics.DrawImage(image, new Rectangle(Point.Empty, result.Size));
			}
			image.Dispose();
			return result;
		}
	}
}
