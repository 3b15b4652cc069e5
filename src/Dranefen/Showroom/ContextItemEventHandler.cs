namespace Dranefen.Showroom
{
	/// <summary>
	/// Handles the showing of a showroom context menu.
	/// </summary>
	public delegate void ContextItemEventHandler(ShowroomBase sender, ContextItemEventArgs e);
}
