namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Writes each colour channel's sum plus Bias; alpha is kept.
	/// </summary>
	public sealed unsafe class CustomConvolutionProcessor : ConvolutionProcessor
	{
		protected override void WritePixel(byte* pixel, float blue, float green, float red, float bias)
		{
			pixel[0] = ToByte(blue + bias);
			pixel[1] = ToByte(green + bias);
			pixel[2] = ToByte(red + bias);
		}
	}
}
