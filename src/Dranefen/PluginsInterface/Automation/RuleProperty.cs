using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A named property of rule and its value.
	/// </summary>
	[Serializable]
	public class RuleProperty : ParameterValue
	{
		private string name = null; // Property name.

		/// <summary>
		/// Constructs a new <see cref="RuleProperty"/> class instance.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="defaultValue">Default value.</param>
		public RuleProperty(string name, string defaultValue) : base(defaultValue)
		{
			this.name = name;
		}
		/// <summary>
		/// Gets the property name.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
	}
}
