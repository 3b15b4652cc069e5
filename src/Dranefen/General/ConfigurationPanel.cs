using System;
using System.Windows.Forms;

namespace Dranefen.General
{
	/// <summary>
	/// The base of the configuration pages: a page shows the current settings in its controls
	/// (LoadSettings) and writes them back (SaveSettings); Save does so and raises SettingsSaved, on
	/// which the parts that use the settings apply them.
	/// </summary>
	public class ConfigurationPanel : UserControl
	{
		/// <summary>
		/// Raised after a configuration page has written its settings.
		/// </summary>
		public static event EventHandler SettingsSaved;

		/// <summary>
		/// Shows the current settings in the page's controls.
		/// </summary>
		public virtual void LoadSettings()
		{
		}

		/// <summary>
		/// Writes the values of the page's controls into the settings.
		/// </summary>
		public virtual void SaveSettings()
		{
		}

		/// <summary>
		/// Writes the page's settings and tells the parts that use them.
		/// </summary>
		public void Save()
		{
			SaveSettings();
			if (SettingsSaved != null)
				SettingsSaved(this, EventArgs.Empty);
		}
	}
}
