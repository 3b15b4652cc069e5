namespace Dranefen.Update
{
	/// <summary>
	/// What an update does to an object of the product.
	/// </summary>
	public enum VersionObjectState
	{
		Unchanged,
		Modified,
		Added,
		Deleted
	}
}
