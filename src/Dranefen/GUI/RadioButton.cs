namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned radio button.
	/// </summary>
	public class RadioButton : System.Windows.Forms.RadioButton
	{
	}
}
