using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Applies a convolution kernel to the rows of one part: each weight of the non-zero index list
	/// multiplies the source pixel at its offset from the kernel centre (neighbours beyond the
	/// source are taken from its nearest edge), and the sums are written with the Bias added.
	/// </summary>
	public abstract unsafe class ConvolutionProcessor
	{
		public void Process(Surface source, Surface target, ConvolutionFilterParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
		{
			ConvolutionMatrix matrix = parameters.Matrix;
			int[] indices = parameters.GetNonZeroIndices();
			int count = parameters.GetNonZeroCount();
			System.Drawing.Rectangle area = source.Bounds;
			long completedPixels = 0;
			for (int index = 0; index < processArgs.Bounds.Length; index++)
			{
				for (int y = partData.PartTop[index]; y < partData.PartBottom[index]; y++)
				{
					for (int x = processArgs.Bounds[index].Left; x < processArgs.Bounds[index].Right; x++)
					{
						float blue = 0f;
						float green = 0f;
						float red = 0f;
						for (int k = 0; k < count; k++)
						{
							int cell = indices[k];
							int sx = Clamp(x + cell % matrix.Width - matrix.Width / 2, area.Left, area.Right - 1);
							int sy = Clamp(y + cell / matrix.Width - matrix.Height / 2, area.Top, area.Bottom - 1);
							byte* pixel = source.GetPixelPointerAsByte(sx, sy);
							float weight = matrix.MatrixArray[cell];
							blue += pixel[0] * weight;
							green += pixel[1] * weight;
							red += pixel[2] * weight;
						}
						this.WritePixel(target.GetPixelPointerAsByte(x, y), blue, green, red, matrix.Bias);
						partData.CompletedPixels = ++completedPixels;
					}
				}
			}
		}

		/// <summary>
		/// Writes the weighted sums of one pixel to the target.
		/// </summary>
		protected abstract void WritePixel(byte* pixel, float blue, float green, float red, float bias);

		protected static byte ToByte(float value)
		{
			if (value <= 0f)
			{
				return 0;
			}
			return value >= 255f ? (byte)255 : (byte)(value + 0.5f);
		}

		private static int Clamp(int value, int min, int max)
		{
			return value < min ? min : (value > max ? max : value);
		}
	}
}
