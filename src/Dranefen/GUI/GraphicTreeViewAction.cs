namespace Dranefen.GUI
{

	/// <summary>
	/// Tree view actions; Unknown is value zero and so the default.
	/// </summary>
	public enum GraphicTreeViewAction
	{
		Unknown,
		Collapse,
		Expand,
		Select,
		Deselect,
		ContextMenuStripShow
	}
}
