using System;
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A typified collection of <see cref="RuleProperty"/> class instances: the property values of one rule.
	/// </summary>
	[Serializable]
	public sealed class RuleProperties : CollectionBase
	{
		private bool skipAdvancedProperties = false; // Whether the rule is viewed with its simple properties only.

		/// <summary>
		/// Gets or sets whether advanced properties are skipped, so that the simple preview string views the rule.
		/// </summary>
		public bool SkipAdvancedProperties
		{
			get { return skipAdvancedProperties; }
			set { skipAdvancedProperties = value; }
		}
		/// <summary>
		/// Adds new <see cref="RuleProperty"/> item to this list.
		/// </summary>
		/// <param name="ruleProperty"><see cref="RuleProperty"/> to add.</param>
		public void Add(RuleProperty ruleProperty)
		{
			List.Add(ruleProperty);
		}
		/// <summary>
		/// Gets the <see cref="RuleProperty"/> with the specified name.
		/// </summary>
		/// <remarks><u>NOTE!</u> If property has not been found, throws <see cref="ArgumentOutOfRangeException"/>.</remarks>
		public RuleProperty this[string property]
		{
			get
			{
				foreach (RuleProperty item in List)
				{
					if (item.Name == property)
						return item;
				}
				throw new ArgumentOutOfRangeException(property, "Rule property could not be found.");
			}
		}
	}
}
