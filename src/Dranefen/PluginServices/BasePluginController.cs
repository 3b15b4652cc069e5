using System;

using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices
{
	/// <summary>
	/// Plugin Custom Data Type to control permission, license info and runtime setting
	/// </summary>
	public class BasePluginController
	{
		/// <summary>
		/// Template Plugin Instance
		/// </summary>
		public PluginBase BaseInstance = null;	
	}
}
