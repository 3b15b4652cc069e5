/*
 * Bundles a row-major kernel with its width, height and bias. CreateMatrix scales the weights so
 * they sum to 1, unless they sum to 0. Normalize gets a copy of the struct, but that copy holds
 * the same array reference, so the scaling lands in the returned matrix and in the caller's array.
 */
using System;

namespace Dranefen.Plugins.Filtering
{
	public struct ConvolutionMatrix
	{
		public float Bias;
		public float[] MatrixArray;
		public int Height;
		public int Width;

		public static ConvolutionMatrix CreateMatrix(float[] matrixArray, int width, int height, float bias)
		{
			ConvolutionMatrix result = default(ConvolutionMatrix);
			result.MatrixArray = matrixArray;
			result.Width = width;
			result.Height = height;
			result.Bias = bias;
			ConvolutionMatrix.Normalize(result);
			return result;
		}

		private static float GetNormalizationFactor(ConvolutionMatrix matrix)
		{
			// Summed in double before the reciprocal is taken.
			double sum = 0.0;
			for (int i = 0; i < matrix.MatrixArray.Length; i++)
			{
				sum += matrix.MatrixArray[i];
			}
			// A zero-sum kernel keeps factor 1 and stays unchanged; weights 1, 2, 1 sum to 4 and
			// become 0.25, 0.5, 0.25.
			if (sum != 0.0)
			{
				return (float)(1.0 / sum);
			}
			return 1f;
		}

		private static void Normalize(ConvolutionMatrix matrix)
		{
			float factor = ConvolutionMatrix.GetNormalizationFactor(matrix);
			for (int i = 0; i < matrix.MatrixArray.Length; i++)
			{
				matrix.MatrixArray[i] = matrix.MatrixArray[i] * factor;
			}
		}
	}
}
