namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// The base of the plug-ins that tell whether a file matches a search.
	/// </summary>
	public abstract class SearchingPluginBase : PluginBase
	{
		/// <summary>
		/// Gets how much it costs the provider to examine a file.
		/// </summary>
		public abstract SearchCost Cost { get; }

		/// <summary>
		/// Creates the control in which the user chooses the provider's parameters.
		/// </summary>
		/// <returns>The search dialog.</returns>
		public abstract BaseSearchDialog CreateSearchDialog();

		/// <summary>
		/// Tells whether a file matches the search.
		/// </summary>
		/// <param name="file">The examined file.</param>
		/// <param name="searchParams">The parameters of the whole search.</param>
		/// <param name="providerParams">The provider's own parameters.</param>
		/// <returns>True when the file matches.</returns>
		public abstract bool AnalyzeFile(ExaminedFile file, SearchParameters searchParams, ProviderParameters providerParams);
	}
}
