namespace Dranefen.GUI
{
	/// <summary>
	/// A page of a <see cref="PanelsHost"/>; the host shows one page at a time and a tabbed host
	/// names the tab of the page after its Text.
	/// </summary>
	public class HostedPanel : System.Windows.Forms.Panel
	{
	}
}
