namespace Dranefen.GlobalConfiguration
{
	/// <summary>
	/// The events SHChangeNotify tells the shell about.
	/// </summary>
	public enum ShellChangeType : int
	{
		/// <summary>A file type association changed.</summary>
		SHCNE_ASSOCCHANGED = 0x08000000
	}
}
