using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Dranefen.General
{
    /// <summary>
    /// Image and colour helpers.
    /// </summary>
    public static class Imaging
    {
        /// <summary>
        /// Converts an RGB colour to hue in degrees (0 to below 360; 0 for greys), saturation and
        /// brightness (value) as fractions 0 to 1.
        /// </summary>
        public static void RGBtoHSV(byte r, byte g, byte b, ref float h, ref float s, ref float v)
        {
            int max = Math.Max(r, Math.Max(g, b));
            int min = Math.Min(r, Math.Min(g, b));
            float delta = max - min;

            v = max / 255f;
            s = max == 0 ? 0f : delta / max;

            if (delta == 0)
            {
                h = 0f;
                return;
            }

            if (max == r)
            {
                h = 60f * ((g - b) / delta);
            }
            else if (max == g)
            {
                h = 60f * (2f + (b - r) / delta);
            }
            else
            {
                h = 60f * (4f + (r - g) / delta);
            }

            if (h < 0f)
            {
                h += 360f;
            }
            if (h >= 360f)
            {
                h = 0f;
            }
        }

        /// <summary>
        /// Converts hue in degrees, saturation and brightness (fractions 0 to 1) to RGB.
        /// </summary>
        public static void HSVtoRGB(float h, float s, float v, ref byte r, ref byte g, ref byte b)
        {
            float hue = h % 360f;
            if (hue < 0f)
            {
                hue += 360f;
            }

            float sector = hue / 60f;
            int i = (int)Math.Floor(sector) % 6;
            float f = sector - (float)Math.Floor(sector);
            float p = v * (1f - s);
            float q = v * (1f - s * f);
            float t = v * (1f - s * (1f - f));

            float red, green, blue;
            switch (i)
            {
                case 0: red = v; green = t; blue = p; break;
                case 1: red = q; green = v; blue = p; break;
                case 2: red = p; green = v; blue = t; break;
                case 3: red = p; green = q; blue = v; break;
                case 4: red = t; green = p; blue = v; break;
                default: red = v; green = p; blue = q; break;
            }

            r = toByte(red);
            g = toByte(green);
            b = toByte(blue);
        }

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
        private static byte toByte(float value)
        {
            return (byte)Math.Max(0, Math.Min(255, (int)Math.Round(value * 255f)));
        }
    }
}
