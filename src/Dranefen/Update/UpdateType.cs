namespace Dranefen.Update
{
	/// <summary>
	/// Whether an update plan goes to a newer or an older version.
	/// </summary>
	public enum UpdateType
	{
		Upgrade,
		Downgrade
	}
}
