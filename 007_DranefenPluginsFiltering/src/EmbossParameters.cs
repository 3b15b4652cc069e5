using System;
using Dranefen.General;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Emboss kernel built from a radius and an angle, with a radius that can be rescaled.
	/// </summary>
	public sealed class EmbossParameters : ConvolutionFilterParameters, IParameterResizable
	{
		private int radius;

		private int angle;

		public EmbossParameters(int radius, int angle) : base(EmbossParameters.CreateEmbossMatrix(radius, (float)angle))
		{
			this.radius = radius;
			this.angle = angle;
		}

		/// <summary>
		/// The side is 2*radius+1. For each distance from radius down to 1, -1 goes along the angle
		/// and +1 goes at the cell mirrored through the centre.
		/// </summary>
		private static ConvolutionMatrix CreateEmbossMatrix(int radius, float angle)
		{
			int num = radius * 2 + 1;
			double a_2 = (double)num;
			double a_3 = 2.0;
			int num2 = (int)Math.Pow(a_2, a_3);
			float[] array = new float[num2];
			float num3 = 0f;
			float num4 = 0f;
			int num5 = num / 2;
			int num6 = num5;
			// The remainder keeps the sign, so negative angles are brought into 0..360 for the flip below.
			angle %= 360f;
			if (angle < 0f) angle += 360f;
			float a_4 = MathExtra.DegreesToRadians(-angle);
			for (int i = radius; i >= 1; i--)
			{
				double a_5 = (double)(i * i);
				double a_6 = 1.0;
				double num7 = Math.Tan((double)a_4);
				double a_7 = (double)a_4;
				double num8 = Math.Tan(a_7);
				// x = i/sqrt(1+tan²) and y = x·tan, which places the point i cells from the
				// centre.
				double num9 = Math.Sqrt(a_5 / (a_6 + num7 * num8));
				num3 = (float)num9;
				num4 = (float)(Math.Tan((double)a_4) * (double)num3);
				// The square root yields only x >= 0, so these angles flip both components.
				if (angle >= 90f && angle < 270f)
				{
					num3 = -num3;
					num4 = -num4;
				}
				int num10;
				if (num3 < 0f)
				{
					num10 = 0;
				}
				else
				{
					num10 = 1;
				}
				int num11;
				if (num4 < 0f)
				{
					num11 = 0;
				}
				else
				{
					num11 = 1;
				}
				// Nonnegative offsets get +1 before flooring. For example, radius 1 at 45 degrees
				// gives x 2 and y 0.
				double num12 = (double)num5 + (double)num10 + (double)num3;
				num3 = (float)Math.Floor(num12);
				num4 = (float)Math.Floor((double)((float)num6 + (float)num11 + num4));
				float num13;
				// Clamping keeps steep angles, where tan is huge, inside the grid.
				if (num3 > (float)(num - 1))
				{
					num13 = (float)(num - 1);
				}
				else
				{
					num13 = ((num3 < 0f) ? 0f : num3);
				}
				num3 = num13;
				float num14;
				if (num4 > (float)(num - 1))
				{
					num14 = (float)(num - 1);
				}
				else
				{
					num14 = ((num4 < 0f) ? 0f : num4);
				}
				num4 = num14;
				array[(int)num4 * num + (int)num3] = -1f;
				array[(int)((float)(num - (int)num4) - 1f) * num + (int)((float)(num - (int)num3) - 1f)] = 1f;
			}
			// When the pairs cancel, the sum is 0, so normalisation leaves the weights at ±1. Bias
			// 128 lifts a zero response to mid-range.
			return ConvolutionMatrix.CreateMatrix(array, num, num, 128f);
		}

		/// <summary>
		/// The radius is scaled and rounded to even, then clamped to 1..128. For example, 5 at
		/// ratio 0.5 gives 2.
		/// </summary>
		public FilterParameters Resize(double ratio)
		{
			double num = Math.Round((double)this.radius * ratio);
			num = Math.Min(num, 128.0);
			num = Math.Max(num, 1.0);
			return new EmbossParameters((int)num, this.angle);
		}
	}
}
