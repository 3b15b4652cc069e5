namespace Dranefen.PluginsInterface.Automation
{
	/// <summary>
	/// Execution result of a rule method: whether to supress rule evaluating or not.
	/// </summary>
	public enum ExecutionResult
	{
		/// <summary>
		/// The method succeeded; evaluating goes on.
		/// </summary>
		Success,
		/// <summary>
		/// The method failed; evaluating is supressed.
		/// </summary>
		Failure
	}
}
