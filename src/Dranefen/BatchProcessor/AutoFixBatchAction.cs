/*
 * Applies one automatic correction to a bitmap. The image is redrawn into a new 32-bit ARGB
 * bitmap, its bytes are copied out, changed in memory and copied back. Brightness and levels build
 * a 256-entry lookup table from the whole image and pass every colour byte through it, leaving
 * alpha untouched. Noise replaces each colour byte with a 3x3 median. Bytes are in blue, green,
 * red, alpha order.
 */
namespace Dranefen.BatchProcessor
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Runtime.InteropServices;
	using Dranefen.General;

	/// <summary>
	/// Corrects images automatically: brightness, levels or noise.
	/// </summary>
	public class AutoFixBatchAction : IBatchAction
	{
		private readonly AutoFixType type;

		public AutoFixBatchAction(AutoFixType type)
		{
			this.type = type;
		}

		public Bitmap Apply(Bitmap image)
		{
			// Redrawing into a fixed 32bpp ARGB format lets every later step assume four bytes per
			// pixel, whatever the source format was.
			Bitmap result = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
			using (Graphics graphics = Graphics.FromImage(result))
				graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
			// The input bitmap is disposed here, so callers must continue with the returned bitmap
			// only.
			image.Dispose();

			Rectangle bounds = new Rectangle(0, 0, result.Width, result.Height);
			BitmapData data = result.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			// At 32 bits per pixel a row is already a multiple of four bytes, so the stride has no
			// padding and every fourth byte of the buffer is alpha.
			byte[] pixels = new byte[data.Stride * data.Height];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			if (type == AutoFixType.Noise)
				pixels = Median(pixels, data.Stride, data.Width, data.Height);
			else
				Map(pixels, type == AutoFixType.Levels ? GetLevelsTable(pixels) : GetBrightnessTable(pixels));
			Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
			result.UnlockBits(data);
			return result;
		}

		/// <summary>
		/// A gamma curve taking the mean intensity to 128, keeping black and white.
		/// </summary>
		private static byte[] GetBrightnessTable(byte[] pixels)
		{
			long sum = 0;
			// Bytes are stored blue, green, red, so the call receives them as red, green, blue.
			for (int i = 0; i < pixels.Length; i += 4)
				sum += Imaging.GetPixelIntensity(pixels[i + 2], pixels[i + 1], pixels[i]);
			// Clamping the mean to 1..254 keeps log(mean/255) finite and nonzero. With a mean of
			// 64, gamma = ln(128/255) / ln(64/255) ≈ 0.499, so entry 64 becomes 128, and 0 and 255
			// stay put.
			double mean = Math.Min(254.0, Math.Max(1.0, sum / (double)(pixels.Length / 4)));
			double gamma = Math.Log(128.0 / 255.0) / Math.Log(mean / 255.0);
			byte[] table = new byte[256];
			for (int i = 0; i < 256; i++)
				table[i] = (byte)Math.Round(255.0 * Math.Pow(i / 255.0, gamma));
			return table;
		}

		/// <summary>
		/// A straight line taking the darkest channel value to 0 and the lightest to 255.
		/// </summary>
		private static byte[] GetLevelsTable(byte[] pixels)
		{
			// Alpha bytes are skipped, and low and high span all three colour channels together,
			// so every channel is stretched by the same line.
			int low = 255, high = 0;
			for (int i = 0; i < pixels.Length; i++)
			{
				if (i % 4 == 3)
					continue;
				low = Math.Min(low, pixels[i]);
				high = Math.Max(high, pixels[i]);
			}
			byte[] table = new byte[256];
			for (int i = 0; i < 256; i++)
				table[i] = high <= low ? (byte)i : (byte)Math.Max(0, Math.Min(255, (i - low) * 255 / (high - low)));
			return table;
		}

		private static void Map(byte[] pixels, byte[] table)
		{
			for (int i = 0; i < pixels.Length; i++)
			{
				if (i % 4 != 3)
					pixels[i] = table[pixels[i]];
			}
		}

		/// <summary>
		/// Each colour channel becomes the median of its 3x3 neighbourhood, edges repeated.
		/// </summary>
		private static byte[] Median(byte[] pixels, int stride, int width, int height)
		{
			// Windows read the untouched input while results go to a copy, so filtered values
			// never feed later windows. The copy also keeps the alpha bytes.
			byte[] result = (byte[])pixels.Clone();
			byte[] window = new byte[9];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					for (int channel = 0; channel < 3; channel++)
					{
						int n = 0;
						for (int dy = -1; dy <= 1; dy++)
						{
							for (int dx = -1; dx <= 1; dx++)
							{
								// Coordinates outside the image are clamped to the nearest edge,
								// so at a corner the edge pixels fill the missing places in the
								// window.
								int sx = Math.Min(width - 1, Math.Max(0, x + dx));
								int sy = Math.Min(height - 1, Math.Max(0, y + dy));
								window[n++] = pixels[sy * stride + sx * 4 + channel];
							}
						}
						Array.Sort(window);
						// After sorting the nine values, index 4 is the median.
						result[y * stride + x * 4 + channel] = window[4];
					}
				}
			}
			return result;
		}
	}
}
