using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Rule properties which are described only external for ClockKit.
	/// <u>WARNING!</u> All this rule properties are used as default values.
	/// </summary>
	public class AvailableRuleProperty : RuleProperty
	{
		/// <summary>
		/// General group and name of this rule in plugin properties list.
		/// </summary>
		public string Group;
		/// <summary>
		/// General description of this rule, if needed.
		/// </summary>
		public string Description;
		/// <summary>
		/// Edit platform ID of this rule.
		/// </summary>
		public EditPlatforms EditPlatform;
		/// <summary>
		/// Whether it's advanced or not.
		/// </summary>
		public bool Advanced;
		/// <summary>
		/// Constructs a new <see cref="AvailableRuleProperty"/> class instance.
		/// </summary>
		/// <param name="property">Property name.</param>
		/// <param name="group">General group and name of this rule in plugin properties list.</param>
		/// <param name="description">General description of this rule, if needed.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <param name="advanced">Whether it's advanced or not.</param>
		/// <param name="editPlatform">Edit platform ID of this rule.</param>
		public AvailableRuleProperty(string property, string group, string description, string defaultValue, bool advanced, EditPlatforms editPlatform) : base(property, defaultValue)
		{
			Group = group;
			EditPlatform = editPlatform;
			Advanced = advanced;
			Description = description;
		}
	}

	/// <summary>
	/// A typified collection of <see cref="AvailableRuleProperty"/> class instances.
	/// </summary>
	public sealed class AvailableRuleProperties : System.Collections.CollectionBase
	{
		/// <summary>
		/// Adds new <see cref="AvailableRuleProperty"/> item to this list.
		/// </summary>
		/// <param name="availableRuleProperty"><see cref="AvailableRuleProperty"/> to add.</param>
		public void Add(AvailableRuleProperty availableRuleProperty)
		{
			List.Add(availableRuleProperty);
		}
		/// <summary>
		/// Removes the specified <see cref="AvailableRuleProperty"/> from this list.
		/// </summary>
		/// <param name="availableRuleProperty"><see cref="AvailableRuleProperty"/> to remove.</param>
		public void Remove(AvailableRuleProperty availableRuleProperty)
		{
			List.Remove(availableRuleProperty);
		}
		/// <summary>
		/// Swaps <see cref="AvailableRuleProperty"/> position in the queue one by one.
		/// </summary>
		/// <param name="x"><see cref="AvailableRuleProperty"/> to swap since it goes before <i>y</i>.</param>
		/// <param name="y"><see cref="AvailableRuleProperty"/> to swap since it goes after <i>x</i>.</param>
		public void Swap(AvailableRuleProperty x, AvailableRuleProperty y)
		{
			if (List.Contains(x) == false)
				throw new Exception(TextDecoder.DecodeBase64Text("UAByAG8AcABlAHIAdAB5ACAA") + x.ToString() + TextDecoder.DecodeBase64Text("IABjAG8AdQBsAGQAIABuAG8AdAAgAGIAZQAgAGYAbwB1AG4AZAAuAA=="));
			if (List.Contains(y) == false)
				throw new Exception(TextDecoder.DecodeBase64Text("UAByAG8AcABlAHIAdAB5ACAA") + y.ToString() + TextDecoder.DecodeBase64Text("IABjAG8AdQBsAGQAIABuAG8AdAAgAGIAZQAgAGYAbwB1AG4AZAAuAA=="));
			int i = List.IndexOf(x);
			int j = List.IndexOf(y);
			AvailableRuleProperty z = x;
			List[i] = List[j];
			List[j] = z;
		}
		/// <summary>
		/// Gets the specified <see cref="AvailableRuleProperty"/> item in this collection.
		/// </summary>
		/// <remarks><u>NOTE!</u> If property has not been found, returns an exception.</remarks>
		public AvailableRuleProperty this[string property]
		{
			// Get by name
			get
			{
				return Get(property);
			}
		}
		/// <summary>
		/// Gets or sets the specified <see cref="AvailableRuleProperty"/> item in this list.
		/// </summary>
		public AvailableRuleProperty this[int index]
		{
			get
			{
				return (AvailableRuleProperty)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
        /// <summary>
        /// Gets the specified <see cref="AvailableRuleProperty"/> item in this collection.
        /// </summary>
        /// <param name="property">Property name.</param>
        /// <returns>Found <see cref="AvailableRuleProperty"/>; throws <see cref="ArgumentOutOfRangeException"/> if property was not found.</returns>
		private AvailableRuleProperty Get(string property)
		{
			for (int i = 0; i < List.Count; i++)
			{
				if ((List[i] as AvailableRuleProperty).Name == property)
					return List[i] as AvailableRuleProperty;
			}
			throw new ArgumentOutOfRangeException(property.ToString(), TextDecoder.DecodeBase64Text("UAByAG8AcABlAHIAdAB5ACAAdAB5AHAAZQAgAGMAbwB1AGwAZAAgAG4AbwB0ACAAYgBlACAAZgBvAHUAbgBkAC4A"));
		}
	}
}
