namespace Dranefen.PluginsInterface.Configuration
{
	/// <summary>
	/// The configuration of a plug-in that can be switched on and off.
	/// </summary>
	public class StateEnabledPluginConfugration
	{
		/// <summary>
		/// Whether the plug-in is enabled.
		/// </summary>
		private bool m_Enabled = true;

		/// <summary>
		/// Gets or sets whether the plug-in is enabled. Default is true.
		/// </summary>
		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}
}
