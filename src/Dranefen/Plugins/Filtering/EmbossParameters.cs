/*
 * Builds a square emboss kernel from a radius and an angle. A -1 and a +1 are placed at mirrored
 * points on a line through the centre, and the bias is 128. Resize scales the radius and rebuilds
 * the kernel.
 */
using System;
using Dranefen.General;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	public sealed class EmbossParameters : ConvolutionFilterParameters, IParameterResizable
	{
		private int radius;

		private int angle;

		public EmbossParameters(int radius, int angle) : base(EmbossParameters.CreateEmbossMatrix(radius, angle))
		{
			this.radius = radius;
			this.angle = angle;
		}

		private static ConvolutionMatrix CreateEmbossMatrix(int radius, float angle)
		{
			// Radius 1 gives size 3, center 1 and 9 cells.
			int size = radius * 2 + 1;
			float[] array = new float[(int)Math.Pow(size, 2.0)];
			float x = 0f;
			float y = 0f;
			int center = size / 2;
			// The remainder keeps the sign, so negative angles are brought into 0..360 for the flip below.
			angle %= 360f;
			if (angle < 0f) angle += 360f;
			float radians = MathExtra.DegreesToRadians(-angle);
			for (int i = radius; i >= 1; i--)
			{
				// This equals i times |cos|, which is never negative, so the flip below gives the
				// 90 to 270 degree range its left half.
				x = (float)Math.Sqrt(i * i / (1.0 + Math.Tan(radians) * Math.Tan(radians)));
				y = (float)(Math.Tan(radians) * x);
				if (angle >= 90f && angle < 270f)
				{
					x = -x;
					y = -y;
				}
				// Worked case for radius 1 at 45 degrees: x=0.707 and y=-0.707 floor to column 2,
				// row 0, giving -1 at cell 2 and +1 at cell 6.
				int xRoundUp = x < 0f ? 0 : 1;
				int yRoundUp = y < 0f ? 0 : 1;
				x = (float)Math.Floor((double)center + xRoundUp + x);
				y = (float)Math.Floor(center + yRoundUp + y);
				x = x > size - 1 ? size - 1 : (x < 0f ? 0f : x);
				y = y > size - 1 ? size - 1 : (y < 0f ? 0f : y);
				array[(int)y * size + (int)x] = -1f;
				array[(size - (int)y - 1) * size + (size - (int)x - 1)] = 1f;
			}
			// The weights sum to zero, so normalisation leaves them as they are.
			return ConvolutionMatrix.CreateMatrix(array, size, size, 128f);
		}

		public FilterParameters Resize(double ratio)
		{
			// A result of 0 is clamped to 1 and values above 128 to 128; Math.Round uses
			// round-half-to-even, so 1.5 becomes 2.
			double scaledRadius = Math.Round(this.radius * ratio);
			scaledRadius = Math.Min(scaledRadius, 128.0);
			scaledRadius = Math.Max(scaledRadius, 1.0);
			return new EmbossParameters((int)scaledRadius, this.angle);
		}
	}
}
