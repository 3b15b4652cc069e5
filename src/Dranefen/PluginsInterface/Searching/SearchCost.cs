namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// How much it costs a search provider to examine a file; cheap providers are asked first.
	/// </summary>
	public enum SearchCost
	{
		/// <summary>
		/// The provider reads only what the file system tells of the file.
		/// </summary>
		Cheap = 0,

		/// <summary>
		/// The provider loads the image of the file.
		/// </summary>
		High = 1
	}
}
