namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned picture box.
	/// </summary>
	public class PictureBox : System.Windows.Forms.PictureBox
	{
	}
}
