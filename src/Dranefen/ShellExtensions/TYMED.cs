namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// The kind of storage medium.
	/// </summary>
	public enum TYMED : uint
	{
		TYMED_HGLOBAL = 1
	}
}
