namespace Dranefen.Slideshow
{
	/// <summary>
	/// How a slide's image is sized on the stage.
	/// </summary>
	public enum ImageFitType
	{
		/// <summary>
		/// As large as fits in the stage, keeping its proportions.
		/// </summary>
		Fit,

		/// <summary>
		/// Fitted only when larger than the stage; smaller images keep their size.
		/// </summary>
		FitLarger,

		/// <summary>
		/// Stretched over the whole stage.
		/// </summary>
		Stretch
	}
}
