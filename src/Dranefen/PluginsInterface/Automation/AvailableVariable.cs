using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A descriptor of variable, that can be implemented by some plugin.
	/// Contains all plugin information, needed to correspond a variable.
	/// </summary>
	public sealed class AvailableVariable : VariableBase
    {
        public AvailableVariableParameters Parameters = new AvailableVariableParameters();
        /// <summary>
        /// Variable description string.
        /// </summary>
        private string description = null;
		/// <summary>
		/// Constructs class <see cref="AvailableVariable"/>.
		/// </summary>
		/// <param name="description">Variable description string.</param>
		/// <param name="sourcePluginGuid"><see cref="Guid"/> of plugin, that implements this rule.</param>
		/// <param name="category">Visible in VSTAutomator variable category.</param>
		/// <param name="subCategory">Visible in VSTAutomator variable sub category.</param>
		/// <param name="name">Visible in VSTAutomator rule name.</param>
        public AvailableVariable(string description, Guid sourcePluginGuid, string category, string subCategory, string name)
            : base(sourcePluginGuid, category, subCategory, name)
        {
            this.description = description;
        }
		/// <summary>
		/// Gets the variable description string.
		/// </summary>
		public string Description	
		{
			get { return this.description; }
		}
	}
}
