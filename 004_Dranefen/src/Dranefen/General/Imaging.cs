using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Dranefen.General
{
	/// <summary>
	/// Image helpers: rectangles, pixel intensity and codecs.
	/// </summary>
	public static class Imaging
	{
		/// <summary>
		/// Returns the smallest rectangle that holds all the given rectangles.
		/// </summary>
		/// <param name="rectangles">The rectangles.</param>
		/// <returns>The bounding box, or an empty rectangle when none is given.</returns>
		public static Rectangle GetBoundingBox(Rectangle[] rectangles)
		{
			if (rectangles == null || rectangles.Length == 0)
				return Rectangle.Empty;
			Rectangle box = rectangles[0];
			for (int x = 1; x < rectangles.Length; x++)
				box = Rectangle.Union(box, rectangles[x]);
			return box;
		}

		/// <summary>
		/// Clips each of the given rectangles, in place, to the bounds of the bitmap.
		/// </summary>
		/// <param name="bitmap">The bitmap.</param>
		/// <param name="rectangles">The rectangles to clip.</param>
		public static void FixImageBoundries(Bitmap bitmap, Rectangle[] rectangles)
		{
			Rectangle imageBounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			for (int x = 0; x < rectangles.Length; x++)
				rectangles[x] = Rectangle.Intersect(rectangles[x], imageBounds);
		}

		/// <summary>
		/// Returns the intensity (luminance) of a pixel, from 0 to 255.
		/// </summary>
		/// <param name="red">The red component.</param>
		/// <param name="green">The green component.</param>
		/// <param name="blue">The blue component.</param>
		/// <returns>The intensity: 0.30 red, 0.59 green and 0.11 blue.</returns>
		public static int GetPixelIntensity(byte red, byte green, byte blue)
		{
			return (red * 77 + green * 151 + blue * 28) >> 8;
		}

		/// <summary>
		/// Returns the codec of an image format.
		/// </summary>
		/// <param name="format">The image format.</param>
		/// <returns>The codec, or null when no installed codec reads the format.</returns>
		public static ImageCodecInfo GetCodecFromFormat(ImageFormat format)
		{
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
			{
				if (codec.FormatID == format.Guid)
					return codec;
			}
			return null;
		}

		/// <summary>
		/// Returns the codec that reads files with the extension of the given file name.
		/// </summary>
		/// <param name="filename">The file name.</param>
		/// <returns>The codec, or null when no installed codec reads the extension.</returns>
		public static ImageCodecInfo GetCodecFromFilename(string filename)
		{
			string extension = "*" + Path.GetExtension(filename);
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
			{
				foreach (string pattern in codec.FilenameExtension.Split(';'))
				{
					if (string.Equals(pattern, extension, StringComparison.OrdinalIgnoreCase))
						return codec;
				}
			}
			return null;
		}
	}
}
