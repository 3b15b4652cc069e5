using Dranefen.PluginsInterface.Configuration;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// The configuration a colour-correction filter starts with: enabled.
	/// </summary>
	public sealed class GammaFilterConfiguration : StateEnabledPluginConfugration
	{
	}
}
