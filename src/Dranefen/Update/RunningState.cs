namespace Dranefen.Update
{
	/// <summary>
	/// The state of the run of an update.
	/// </summary>
	public enum RunningState
	{
		NotStarted,
		Running,
		Finished,
		Canceled,
		Failed
	}
}
