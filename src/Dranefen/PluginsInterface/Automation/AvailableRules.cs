using System;
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A typified collection of <see cref="AvailableRule"/> class instances.
	/// </summary>
    public sealed class AvailableRules : CollectionBase
	{
		/// <summary>
		/// Adds new <see cref="AvailableRule"/> item to this list.
		/// </summary>
		/// <param name="rule"><see cref="AvailableRule"/> to add.</param>
		public void Add(AvailableRule rule)
        {
            if (List.Contains(rule))
                return;
			this.List.Add(rule);
		}
		/// <summary>
		/// Removes the specified <see cref="AvailableRule"/> from this list.
		/// </summary>
		/// <param name="rule"><see cref="AvailableRule"/> to remove.</param>
		public void Remove(AvailableRule rule)
		{
			this.List.Remove(rule);
		}
		/// <summary>
		/// Swaps <see cref="AvailableRule"/> position in the queue one by one.
		/// </summary>
		/// <param name="x"><see cref="AvailableRule"/> to swap since it goes before <i>y</i>.</param>
		/// <param name="y"><see cref="AvailableRule"/> to swap since it goes after <i>x</i>.</param>
		public void Swap(AvailableRule x, AvailableRule y)
		{
			if (List.Contains(x) == false)
				throw new Exception(TextDecoder.DecodeBase64Text("QQB2AGEAaQBsAGEAYgBsAGUAUgB1AGwAZQAgAA==") + x.ToString() + TextDecoder.DecodeBase64Text("IABjAG8AdQBsAGQAIABuAG8AdAAgAGIAZQAgAGYAbwB1AG4AZAAuAA=="));
			if (List.Contains(y) == false)
				throw new Exception(TextDecoder.DecodeBase64Text("QQB2AGEAaQBsAGEAYgBsAGUAUgB1AGwAZQAgAA==") + y.ToString() + TextDecoder.DecodeBase64Text("IABjAG8AdQBsAGQAIABuAG8AdAAgAGIAZQAgAGYAbwB1AG4AZAAuAA=="));
			int i = List.IndexOf(x);
			int j = List.IndexOf(y);
			AvailableRule z = x;
			List[i] = List[j];
			List[j] = z;
		}
		/// <summary>
		/// Gets <see cref="AvailableRule"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <returns><see cref="AvailableRule"/> at the specified index.</returns>
		public AvailableRule this[int index]
		{
			get
			{
				return (AvailableRule)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Enables to search rule by specified values.
		/// </summary>
		/// <param name="sourcePluginGUID"><see cref="Guid"/> of plugin, that implements the rule.</param>
		/// <param name="type">Type of rule.</param>
		/// <param name="category">Rule category.</param>
		/// <param name="subCategory">Rule sub category.</param>
		/// <param name="method">Rule method name.</param>
		/// <returns>Found <see cref="AvailableRule"/> or <c>null</c>.</returns>
		public AvailableRule this[Guid sourcePluginGUID, RuleType type, string category, string subCategory, string method]
		{
			get
			{
				// Raise a loop with this checking:
				// Here we actually search for equality of given parameters. If rule is found by the following parameters, then we return it.
				foreach (AvailableRule rule in List)
				{
					if (rule.SourcePluginGUID == sourcePluginGUID)
					{
						if (rule.Type == type)
						if (rule.Category == category)
						if (rule.SubCategory == subCategory)
						if (rule.Method == method)
							return rule;
					}
				}
				return null;
			}
		}
		/// <summary>
		/// Merges two available rule lists into a new one.
		/// </summary>
		/// <param name="x">Source 1.</param>
		/// <param name="y">Source 2.</param>
		/// <returns>New unique list, compiled of source lists.</returns>
		public static AvailableRules operator + (AvailableRules x, AvailableRules y)
		{
			AvailableRules result = null;
			// Create a new list only if there is something to merge.
			if ((x != null && x.Count > 0) || (y != null && y.Count > 0))
			{
				result = new AvailableRules();
			}
			if (x != null)
			{
				if (x.Count > 0)
				foreach (AvailableRule rule in x)
				{
					result.Add(rule);
				}
			}
			if (y != null)
			{
				if (y.Count > 0)
				foreach (AvailableRule rule in y)
				{
					result.Add(rule);
				}
			}
			return result;
		}
	}
}
