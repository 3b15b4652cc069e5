namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned push button.
	/// </summary>
	public class Button : System.Windows.Forms.Button
	{
	}
}
