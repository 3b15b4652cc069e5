namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// A rule / variable parameter whose value can be read.
	/// </summary>
	public interface IReadableParameterValue
	{
		/// <summary>
		/// Gets the string representation of this parameter.
		/// </summary>
		string Value
		{
			get;
		}
	}
}
