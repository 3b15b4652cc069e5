namespace Dranefen.Slideshow
{
	/// <summary>
	/// How a slide's image or text enters and leaves the stage. The values run from 0 without
	/// gaps, as the random draw of Slide needs.
	/// </summary>
	public enum TransitionType
	{
		/// <summary>
		/// No preset; Random never picks it.
		/// </summary>
		None = 0,
		/// <summary>
		/// One of the presets below, drawn when the slide is set.
		/// </summary>
		Random,
		Appear,
		Fade,
		FadeAndZoom,
		FadeAndZoomRotate,
		LeftEntrance,
		RightEntrance,
		LeftDoor,
		RightDoor,
		TopEntrance,
		BottomEntrance,
		TopDoor,
		BottomDoor
	}
}
