namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// The aspect of the data asked for.
	/// </summary>
	public enum DVASPECT : uint
	{
		DVASPECT_CONTENT = 1
	}
}
