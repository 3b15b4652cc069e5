namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned progress bar.
	/// </summary>
	public class ProgressBar : System.Windows.Forms.ProgressBar
	{
	}
}
