/*
 * Combinable image-format bits; a file passes when it matches any selected format.
 */
namespace Dranefen.Plugins.Searching
{
    using System;

    [Flags]
    internal enum FormatFlags
    {
        None = 0,
        Jpeg = 1,
        Tiff = 2,
        Gif = 4,
        Bmp = 8,
        Png = 16
    }
}
