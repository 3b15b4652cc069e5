namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The states of a filter processor.
	/// </summary>
	public enum FilteringStates
	{
		/// <summary>
		/// No filter runs.
		/// </summary>
		Idle,

		/// <summary>
		/// A filter is being prepared.
		/// </summary>
		Initializing,

		/// <summary>
		/// A filter runs.
		/// </summary>
		Running,

		/// <summary>
		/// A running filter is being aborted.
		/// </summary>
		Aborting
	}
}
