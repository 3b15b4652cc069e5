namespace Dranefen.GUI
{

	/// <summary>
	/// Dialog answers; every answer except None has an All variant.
	/// </summary>
	public enum DialogResultType
	{
		None,
		OK, OKAll,
		Cancel, CancelAll,
		Abort, AbortAll,
		Retry, RetryAll,
		Ignore, IgnoreAll,
		Yes, YesToAll,
		No, NoToAll
	}
}
