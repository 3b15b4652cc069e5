using System;

namespace Dranefen.General.Threading
{
	/// <summary>
	/// Holds the exception a queued thread threw.
	/// </summary>
	public class QueuedThreadExceptionEventArgs : EventArgs
	{
		private Exception exception;

		public QueuedThreadExceptionEventArgs(Exception exception)
		{
			this.exception = exception;
		}

		/// <summary>
		/// The exception the thread threw.
		/// </summary>
		public Exception Exception
		{
			get { return exception; }
		}
	}
}
