namespace Dranefen.Update
{
	/// <summary>
	/// What the run of an update does after a step failed.
	/// </summary>
	public enum UpdateErrorHandlingMode
	{
		Cancel,
		Retry,
		Ignore
	}
}
