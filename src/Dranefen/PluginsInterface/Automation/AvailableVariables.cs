using System;
using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A typified collection of <see cref="AvailableVariable"/> class instances.
	/// </summary>
	public sealed class AvailableVariables : Hashtable
	{
		/// <summary>
		/// Gets or sets the <see cref="AvailableVariable"/> class with the specified variable header.
		/// </summary>
		/// <param name="variableHeader">Variable header.</param>
		public AvailableVariable this[string variableHeader]
		{
            get
            {
                return (AvailableVariable)base[variableHeader];
            }
			set
			{
				base[variableHeader] = value;
			}
		}
		/// <summary>
		/// Merges two <see cref="AvailableVariables"/> lists into a new one.
		/// </summary>
		/// <param name="x">Source 1.</param>
		/// <param name="y">Source 2.</param>
		/// <returns>New unique list, compiled of source lists.</returns>
		public static AvailableVariables operator + (AvailableVariables x, AvailableVariables y)
		{
			AvailableVariables result = new AvailableVariables();
			IDictionaryEnumerator it = null;
			if (x != null)
			{
				it = x.GetEnumerator();
				it.Reset();
				while (it.MoveNext())
				{
					if (result.Contains(it.Key) == false)
						result.Add(it.Key, it.Value);
				}
			}
			if (y != null)
			{
				it = y.GetEnumerator();
				it.Reset();
				while (it.MoveNext())
				{
					if (result.Contains(it.Key) == false)
						result.Add(it.Key, it.Value);
				}
			}
			return result;
		}
	}
}
