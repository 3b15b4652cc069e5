namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Type of rule: whether it is a <i>condition</i> or an <i>action</i>.
	/// </summary>
	public enum RuleType
	{
		/// <summary>
		/// The rule checks a condition.
		/// </summary>
		Condition,
		/// <summary>
		/// The rule performs an action.
		/// </summary>
		Action
	}
}
