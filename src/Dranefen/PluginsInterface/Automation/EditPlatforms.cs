namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Edit platform ID of a rule property: the control its value is edited with.
	/// </summary>
	public enum EditPlatforms
	{
		/// <summary>
		/// A plain text box; the value is shown as it is.
		/// </summary>
		TextBox,
		/// <summary>
		/// A text box mixing text and variables; the value is XML.
		/// </summary>
		TextBoxWithVariables
	}
}
