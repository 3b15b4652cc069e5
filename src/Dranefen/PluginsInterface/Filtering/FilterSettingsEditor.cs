using System.Windows.Forms;

namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The control that edits the parameters of a filtering plug-in.
	/// </summary>
	public abstract class FilterSettingsEditor : UserControl
	{
		/// <summary>
		/// Gets the parameters chosen in the editor.
		/// </summary>
		public abstract FilterParameters Parameters { get; }
	}
}
