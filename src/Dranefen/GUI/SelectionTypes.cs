namespace Dranefen.GUI
{
	/// <summary>
	/// Selection modes; None is declared last, so the zero default is Single.
	/// </summary>
	public enum SelectionTypes
	{
		Single,
		Range,
		Multiple,
		MultipleRange,
		None
	}

}
