/*
 * Passes a matrix built by the caller straight to the base, which indexes its non-zero cells.
 */
namespace Dranefen.Plugins.Filtering
{
	public sealed class CustomConvolutionParameters : ConvolutionFilterParameters
	{
		public CustomConvolutionParameters(ConvolutionMatrix matrix) : base(matrix)
		{
		}
	}
}
