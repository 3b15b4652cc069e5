namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned plain panel.
	/// </summary>
	public class SimplePanel : System.Windows.Forms.Panel
	{
	}
}
