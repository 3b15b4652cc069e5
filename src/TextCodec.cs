/*
 * Converts base64 text to a string by reading its bytes as UTF-16 little-endian.
 */
using System;

internal class TextCodec
{
    internal static string DecodeBase64(string base64)
	{
		byte[] bytes = System.Convert.FromBase64String(base64);
		return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
	}
}
