/// <summary>
/// Decodes Base64 text and reads the resulting bytes as UTF-16 little-endian into a string.
/// </summary>
internal class StringDecoder {
	internal static string DecodeBase64(string base64) {
		byte[] bytes = System.Convert.FromBase64String(base64);
		string str = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);

		return str;
	}
}
