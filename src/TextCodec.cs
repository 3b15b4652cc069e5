using System;

internal class TextCodec
{
    internal static string DecodeBase64(string strString)
	{
		// Expects UTF-16 bytes, so the input must be Base64 of a little-endian Unicode string.
		byte[] _wSDMLmxJqo = System.Convert.FromBase64String(strString);
		return System.Text.Encoding.Unicode.GetString(_wSDMLmxJqo, 0, _wSDMLmxJqo.Length);
	}
}
