namespace Dranefen.Showroom
{
	/// <summary>
	/// The one-click edits the showroom offers on a thumbnail's image.
	/// </summary>
	public enum QuickEditActions
	{
		RotateClockwise,
		RotateCounterclockwise,
		FlipHorizontally,
		FlipVertically,
		ResizeTo800x600,
		ResizeTo1024x768,
		ResizeTo1920x1440,
		ReduceBy50,
		IncreaseBy100,
		FixBrightness,
		FixLevels,
		RemoveNoise,
		BringToFront,
		SendToBack,
		Remove,
		EditInTimeline
	}
}
