namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// How a value of a file is compared with the value of a search. The values follow the items
	/// of the search dialogs' compare combo boxes, whose first item compares nothing.
	/// </summary>
	public enum CompareModes
	{
		/// <summary>
		/// The value is not compared.
		/// </summary>
		None = 0,

		/// <summary>
		/// The value equals the searched value.
		/// </summary>
		Equal = 1,

		/// <summary>
		/// The value is not less than the searched value.
		/// </summary>
		Bigger = 2,

		/// <summary>
		/// The value is not greater than the searched value.
		/// </summary>
		Smaller = 3
	}
}
