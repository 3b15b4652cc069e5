namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned group box.
	/// </summary>
	public class GroupBox : System.Windows.Forms.GroupBox
	{
	}
}
