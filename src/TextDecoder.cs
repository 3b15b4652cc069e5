/*
 * Static string helpers: a per-character byte complement and a Base64-to-UTF-16 decoder, plus
 * members that return fixed defaults or do nothing.
 */
using System;

internal class TextDecoder
{
	internal static void SetEnabled(bool x)
	{
	}

	/// <summary>
	/// 简单字符串加密函数
	/// </summary>
	/// <param name="x">原始待加密字符串</param>
	/// <returns>已加密字符串</returns>
	internal static string InvertChars(string x)
	{
		string result = "";

		for (int i = 0; i < x.Length; i++)
		{
			// Only the low byte survives the cast, so 'A' (65) becomes 190; applying it twice
			// restores characters below 256.
			result += (char)(255 - (byte)x[i]);
		}
		return result;
	}

	/// <summary>
	/// 简单字符串解密函数
	/// </summary>
	/// <param name="x">原始待解密字符串</param>
	/// <returns>已解密的字符串</returns>
	internal static string DecodeBase64Text(string x)
	{
		byte[] buff = Convert.FromBase64String(x);
		string result = System.Text.Encoding.Unicode.GetString(buff, 0, buff.Length);
		return result;
	}

	internal static int GetDefaultCount()
	{
		return 0;
	}

	internal static Object GetDefaultObject()
	{
		return null;
	}

	internal static void Reset()
	{
	}
}
