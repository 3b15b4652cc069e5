using System;
using System.Windows.Forms;

namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// The base of the controls in which the user chooses the parameters of a search provider.
	/// </summary>
	public abstract class BaseSearchDialog : UserControl
	{
		/// <summary>
		/// How many calls of SuspendEvents wait for their ResumeEvents.
		/// </summary>
		private int m_Suspended;

		/// <summary>
		/// Raised when the user changes a setting, unless the events are suspended.
		/// </summary>
		public event EventHandler SettingChanged;

		/// <summary>
		/// Gets the provider's parameters chosen in the dialog.
		/// </summary>
		public abstract ProviderParameters Settings { get; }

		/// <summary>
		/// Gets whether the settings are neutral, so that every file matches them.
		/// </summary>
		public abstract bool IsSettingsNeutral { get; }

		/// <summary>
		/// Gets whether the settings can be reset to their defaults. Default is false.
		/// </summary>
		public virtual bool CanResetSettings
		{
			get { return false; }
		}

		/// <summary>
		/// Resets the settings to their defaults; the base resets nothing.
		/// </summary>
		public virtual void ResetSettings()
		{
		}

		/// <summary>
		/// Saves the state of the dialog's controls.
		/// </summary>
		/// <returns>The state.</returns>
		public abstract DialogState SaveState();

		/// <summary>
		/// Gives the dialog's controls a saved state.
		/// </summary>
		/// <param name="state">The state.</param>
		public abstract void LoadState(DialogState state);

		/// <summary>
		/// Stops SettingChanged until the matching ResumeEvents.
		/// </summary>
		public void SuspendEvents()
		{
			m_Suspended++;
		}

		/// <summary>
		/// Ends one SuspendEvents.
		/// </summary>
		public void ResumeEvents()
		{
			if (m_Suspended > 0)
				m_Suspended--;
		}

		/// <summary>
		/// Raises SettingChanged, unless the events are suspended.
		/// </summary>
		protected void InitiateSettingChangedEvent()
		{
			if (m_Suspended == 0 && SettingChanged != null)
				SettingChanged(this, EventArgs.Empty);
		}
	}
}
