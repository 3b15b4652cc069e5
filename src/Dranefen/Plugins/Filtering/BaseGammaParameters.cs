using System;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Gamma of each colour channel; a channel value v becomes 255·(v/255)^(1/gamma), so a gamma
	/// above 1 brightens and 1 leaves the channel as it is.
	/// </summary>
	public abstract class BaseGammaParameters : FilterParameters
	{
		private readonly byte[] red;
		private readonly byte[] green;
		private readonly byte[] blue;

		protected BaseGammaParameters(float red, float green, float blue)
		{
			this.red = BaseGammaParameters.CreateTable(red);
			this.green = BaseGammaParameters.CreateTable(green);
			this.blue = BaseGammaParameters.CreateTable(blue);
		}

		/// <summary>
		/// Applies the gamma to one 32 bits per pixel ARGB pixel in place (bytes blue, green, red, alpha).
		/// </summary>
		public unsafe void ApplyGamma(byte* pixel)
		{
			pixel[0] = this.blue[pixel[0]];
			pixel[1] = this.green[pixel[1]];
			pixel[2] = this.red[pixel[2]];
		}

		private static byte[] CreateTable(float gamma)
		{
			byte[] table = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				table[i] = (byte)Math.Min(255, (int)(255.0 * Math.Pow(i / 255.0, 1.0 / gamma) + 0.5));
			}
			return table;
		}
	}
}
