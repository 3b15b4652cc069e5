using System.Collections;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A typified collection of <see cref="AvailableParameterValue"/> class instances.
	/// </summary>
	public sealed class AvailableVariableParameters : Hashtable
	{
		/// <summary>
		/// Gets or sets the <see cref="AvailableParameterValue"/> class with the specified parameter name.
		/// </summary>
		/// <param name="parameterName">Parameter name.</param>
		public AvailableParameterValue this[string parameterName]
		{
			get
			{
				return (AvailableParameterValue)base[parameterName];
			}
			set
			{
				base[parameterName] = value;
			}
		}
	}
}
