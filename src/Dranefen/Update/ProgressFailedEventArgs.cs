using System;

namespace Dranefen.Update
{
	/// <summary>
	/// The exception that made a step of an update fail.
	/// </summary>
	public class ProgressFailedEventArgs : EventArgs
	{
		private Exception exception;

		public ProgressFailedEventArgs(Exception exception)
		{
			this.exception = exception;
		}

		public Exception Exception
		{
			get { return exception; }
		}
	}
}
