/*
 * Groups static text helpers: a byte-wise character inversion and a Base64 decoder that reads the
 * bytes as UTF-16, beside stubs that return null or zero or do nothing.
 */
using System;

internal class TextHelpers
{
    internal static object GetNullValue()
    {
        return null;
    }

    internal static void ResetState()
    {
    }

    internal static int ReturnZero()
    {
        return 0;
    }

    internal static void SetFlag(bool b)
    {
    }

    internal static string InvertText(string str)
    {
        string result = "";
        for (int i = 0; i < str.Length; i++)
        {
            // Each char is cut to its low byte and subtracted from 0xff, so 'A' (0x41) becomes
            // 0xBE, and characters above 0xFF lose their high byte.
            result = result + ((char) (0xff - (byte) str[i]));
        }
        return result;
    }

    internal static string DecodeBase64Text(string base64)
    {
        byte[] bytes = Convert.FromBase64String(base64);
        // Encoding.Unicode reads the bytes as UTF-16 little-endian, two bytes per character.
        return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
    }
}
