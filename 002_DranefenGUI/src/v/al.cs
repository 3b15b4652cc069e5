using Dranefen.PluginsInterface.Configuration;

namespace Dranefen.GUI.v
{
	/// <summary>
	/// The configuration a colour-correction filter starts with: enabled.
	/// </summary>
	public sealed class al : StateEnabledPluginConfugration
	{
	}
}
