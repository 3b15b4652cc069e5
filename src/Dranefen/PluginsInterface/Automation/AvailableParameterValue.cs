using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A parameter value of variable, that can be implemented by some plugin.
	/// </summary>
	[Serializable]
	public sealed class AvailableParameterValue : ParameterValue
	{
		/// <summary>
		/// Constructs <see cref="AvailableParameterValue"/> class.
		/// </summary>
		/// <param name="value">Value to set.</param>
		public AvailableParameterValue(string value) : base(value)
		{
		}
	}
}
