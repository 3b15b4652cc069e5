using Dranefen.PluginsInterface.Configuration;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Helper
{
	/// <summary>
	/// A filtering plug-in that keeps a configuration which switches it on and off.
	/// </summary>
	public abstract class CommonFilteringPlugin : FilteringPluginBase
	{
		/// <summary>
		/// The plug-in's configuration.
		/// </summary>
		private StateEnabledPluginConfugration m_Configuration;

		/// <summary>
		/// Constructs a new instance of CommonFilteringPlugin class given its configuration.
		/// </summary>
		/// <param name="configuration">The plug-in's configuration.</param>
		protected CommonFilteringPlugin(StateEnabledPluginConfugration configuration)
		{
			m_Configuration = configuration;
		}

		/// <summary>
		/// Gets the plug-in's configuration.
		/// </summary>
		public StateEnabledPluginConfugration Configuration
		{
			get { return m_Configuration; }
		}
	}
}
