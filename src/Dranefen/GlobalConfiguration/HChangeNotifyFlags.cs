namespace Dranefen.GlobalConfiguration
{
	/// <summary>
	/// How SHChangeNotify reads the items it is given.
	/// </summary>
	public enum HChangeNotifyFlags : uint
	{
		/// <summary>The items are item identifier lists.</summary>
		SHCNF_IDLIST = 0x0000
	}
}
