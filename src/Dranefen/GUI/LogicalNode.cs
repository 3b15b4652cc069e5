namespace Dranefen.GUI
{
	/// <summary>
	/// The folder a folder tree node shows.
	/// </summary>
	public class LogicalNode
	{
		private readonly string path;

		public LogicalNode(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Full path of the folder.
		/// </summary>
		public string Path
		{
			get { return path; }
		}
	}
}
