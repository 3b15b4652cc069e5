namespace Dranefen.GUI
{

	/// <summary>
	/// Node loading stages, numbered in order from Unloaded (zero) to Full.
	/// </summary>
	public enum NodeLoadingState
	{
		Unloaded,
		MetaOnly,
		ClosestChildrenLoaded,
		StartedLoadingChildren,
		Full,
	}

}
