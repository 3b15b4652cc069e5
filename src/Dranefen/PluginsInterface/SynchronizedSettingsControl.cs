using System.Windows.Forms;

namespace Dranefen.PluginsInterface
{
	/// <summary>
	/// The base of the controls that edit settings, such as the parameters of an image codec.
	/// </summary>
	public class SynchronizedSettingsControl : UserControl
	{
	}
}
