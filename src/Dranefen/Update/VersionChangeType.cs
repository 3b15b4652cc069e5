namespace Dranefen.Update
{
	/// <summary>
	/// The kind of a change listed in a version's description.
	/// </summary>
	public enum VersionChangeType
	{
		Added,
		Changed,
		Fixed,
		Removed
	}
}
