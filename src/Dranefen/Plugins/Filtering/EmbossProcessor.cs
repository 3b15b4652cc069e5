using Dranefen.General;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Writes the intensity of the sums plus Bias as a gray pixel; alpha is kept.
	/// </summary>
	public sealed unsafe class EmbossProcessor : ConvolutionProcessor
	{
		protected override void WritePixel(byte* pixel, float blue, float green, float red, float bias)
		{
			// Intensity is linear, so the intensity of the sums is the sum of the intensities.
			byte gray = ToByte((red * 77f + green * 151f + blue * 28f) / 256f + bias);
			pixel[0] = gray;
			pixel[1] = gray;
			pixel[2] = gray;
		}
	}
}
