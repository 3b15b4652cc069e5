using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// The keys that identify a variable: the plugin implementing it, its category, sub category and name.
	/// </summary>
	public abstract class VariableBase
	{
		private Guid sourcePluginGuid; // Guid of plugin, that implements this variable.
		private string category = null; // Variable category.
		private string subCategory = null; // Variable sub category.
		private string name = null; // Variable name.

		/// <summary>
		/// Constructs class <see cref="VariableBase"/>.
		/// </summary>
		/// <param name="sourcePluginGuid"><see cref="Guid"/> of plugin, that implements this variable.</param>
		/// <param name="category">Variable category.</param>
		/// <param name="subCategory">Variable sub category.</param>
		/// <param name="name">Variable name.</param>
		protected VariableBase(Guid sourcePluginGuid, string category, string subCategory, string name)
		{
			this.sourcePluginGuid = sourcePluginGuid;
			this.category = category;
			this.subCategory = subCategory;
			this.name = name;
		}
		/// <summary>
		/// Gets the <see cref="Guid"/> of plugin, that implements this variable.
		/// </summary>
		public Guid SourcePluginGuid
		{
			get { return sourcePluginGuid; }
		}
		/// <summary>
		/// Gets the variable category.
		/// </summary>
		public string Category
		{
			get { return category; }
		}
		/// <summary>
		/// Gets the variable sub category.
		/// </summary>
		public string SubCategory
		{
			get { return subCategory; }
		}
		/// <summary>
		/// Gets the variable name.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
	}
}
