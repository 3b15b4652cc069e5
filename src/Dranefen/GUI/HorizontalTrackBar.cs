namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned horizontal track bar.
	/// </summary>
	public class HorizontalTrackBar : System.Windows.Forms.TrackBar
	{
	}
}
