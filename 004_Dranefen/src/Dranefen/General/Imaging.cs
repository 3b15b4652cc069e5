using System;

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

        private static byte toByte(float value)
        {
            return (byte)Math.Max(0, Math.Min(255, (int)Math.Round(value * 255f)));
        }
    }
}
