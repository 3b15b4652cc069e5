namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// Clipboard formats.
	/// </summary>
	public enum CLIPFORMAT : ushort
	{
		/// <summary>A list of dropped files (a DROPFILES block).</summary>
		CF_HDROP = 15
	}
}
