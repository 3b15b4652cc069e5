namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// A named configuration of the search.
	/// </summary>
	public class SearchingConfiguration
	{
		/// <summary>
		/// The name of the configuration.
		/// </summary>
		private string m_Name;

		/// <summary>
		/// Constructs a new instance of SearchingConfiguration class given its name.
		/// </summary>
		/// <param name="name">The name of the configuration.</param>
		public SearchingConfiguration(string name)
		{
			m_Name = name;
		}

		/// <summary>
		/// Gets the name of the configuration.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
		}
	}
}
