using System;

namespace Dranefen.Update
{
	/// <summary>
	/// The external command an update runs.
	/// </summary>
	public class CommandEventArgs : EventArgs
	{
		private ExternalCommand command;

		public CommandEventArgs(ExternalCommand command)
		{
			this.command = command;
		}

		public ExternalCommand Command
		{
			get { return command; }
		}
	}
}
