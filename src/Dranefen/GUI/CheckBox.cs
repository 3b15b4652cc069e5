namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned check box.
	/// </summary>
	public class CheckBox : System.Windows.Forms.CheckBox
	{
	}
}
