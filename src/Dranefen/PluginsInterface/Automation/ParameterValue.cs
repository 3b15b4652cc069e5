using System;

namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// The read-only class of rule / variable parameter.
	/// </summary>
	[Serializable]
	public class ParameterValue : IReadableParameterValue, ICloneable
	{
		private string value = null;	// Value of this property parameter.

		/// <summary>
		/// Constructs <see cref="ParameterValue"/> class.
		/// </summary>
		/// <param name="value">Value to set.</param>
		public ParameterValue(string value)
		{
			this.value = value;
		}
		/// <summary>
		/// Gets the string representation of this parameter.
		/// </summary>
		public string Value
		{
			get { return this.value; }
			set { this.value = value; }
		}
		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}
		public ParameterValue Clone()
		{
			return new ParameterValue(Value);
		}

		#endregion
	}
}
