using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// The keys that identify a rule: the plugin implementing it, its type, category, sub category and method.
	/// <u>NOTE!</u> Serializable.
	/// </summary>
	[Serializable]
	public class RuleMeta
	{
		private Guid sourcePluginGUID; // Guid of plugin, that implements this rule.
		private RuleType type; // Type of rule.
		private string category = null; // Rule category.
		private string subCategory = null; // Rule sub category.
		private string method = null; // Rule method name.

		/// <summary>
		/// Constructs class <see cref="RuleMeta"/>.
		/// </summary>
		/// <param name="sourcePluginGUID"><see cref="Guid"/> of plugin, that implements this rule.</param>
		/// <param name="type">Type of rule - is it <i>condition</i> or <i>action</i>.</param>
		/// <param name="category">Rule category.</param>
		/// <param name="subCategory">Rule sub category.</param>
		/// <param name="method">Rule method name.</param>
		public RuleMeta(Guid sourcePluginGUID, RuleType type, string category, string subCategory, string method)
		{
			this.sourcePluginGUID = sourcePluginGUID;
			this.type = type;
			this.category = category;
			this.subCategory = subCategory;
			this.method = method;
		}
		/// <summary>
		/// Gets the <see cref="Guid"/> of plugin, that implements this rule.
		/// </summary>
		public Guid SourcePluginGUID
		{
			get { return sourcePluginGUID; }
		}
		/// <summary>
		/// Gets the type of rule.
		/// </summary>
		public RuleType Type
		{
			get { return type; }
		}
		/// <summary>
		/// Gets the rule category.
		/// </summary>
		public string Category
		{
			get { return category; }
		}
		/// <summary>
		/// Gets the rule sub category.
		/// </summary>
		public string SubCategory
		{
			get { return subCategory; }
		}
		/// <summary>
		/// Gets the rule method name.
		/// </summary>
		public string Method
		{
			get { return method; }
		}
	}
}
