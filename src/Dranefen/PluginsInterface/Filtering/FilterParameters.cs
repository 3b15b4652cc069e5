namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The base of the parameters a filtering plug-in is applied with.
	/// </summary>
	public abstract class FilterParameters
	{
	}
}
