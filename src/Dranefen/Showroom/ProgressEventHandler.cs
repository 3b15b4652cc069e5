namespace Dranefen.Showroom
{
	/// <summary>
	/// Handles a report of how far a piece of work has come.
	/// </summary>
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
