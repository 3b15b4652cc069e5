namespace Dranefen.Update
{
	/// <summary>
	/// Where the product to update is installed.
	/// </summary>
	public class ApplicationLocations
	{
		private string startupPath;
		private string mainModule;

		/// <param name="startupPath">The folder the product is installed in.</param>
		/// <param name="mainModule">The product's program file.</param>
		public ApplicationLocations(string startupPath, string mainModule)
		{
			this.startupPath = startupPath;
			this.mainModule = mainModule;
		}

		public string StartupPath
		{
			get { return startupPath; }
		}

		public string MainModule
		{
			get { return mainModule; }
		}
	}
}
