using System.Collections.Generic;

namespace Dranefen.PluginsInterface
{
	/// <summary>
	/// The saved state of a dialog: a text for each control, under the control's name.
	/// </summary>
	public class DialogState
	{
		/// <summary>
		/// The states by control name.
		/// </summary>
		private Dictionary<string, string> m_States = new Dictionary<string, string>();

		/// <summary>
		/// Keeps the state of a control, replacing the one kept under the same name. A state
		/// without a name is not kept.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="state">The state of the control.</param>
		public void AddControlState(string name, string state)
		{
			if (!string.IsNullOrEmpty(name))
				m_States[name] = state;
		}

		/// <summary>
		/// Returns the state kept for a control.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="defaultState">The state returned when none is kept under the name.</param>
		/// <returns>The kept state, or defaultState.</returns>
		public string GetControlState(string name, string defaultState)
		{
			string state;
			if (name != null && m_States.TryGetValue(name, out state))
				return state;
			return defaultState;
		}
	}
}
