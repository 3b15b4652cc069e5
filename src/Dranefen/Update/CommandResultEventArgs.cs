using System;

namespace Dranefen.Update
{
	/// <summary>
	/// The end of an external command: the exception it failed with (null when it ran); the handler
	/// sets what the run does after a failure (by default it fails).
	/// </summary>
	public class CommandResultEventArgs : CommandEventArgs
	{
		private Exception exception;

		public CommandResultEventArgs(ExternalCommand command, Exception exception)
			: base(command)
		{
			this.exception = exception;
		}

		public Exception Exception
		{
			get { return exception; }
		}

		public UpdateErrorHandlingMode HandlingMode { get; set; }
	}
}
