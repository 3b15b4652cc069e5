namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// The base of the parameters a search provider examines a file with; each provider has its own.
	/// </summary>
	public abstract class ProviderParameters
	{
	}
}
