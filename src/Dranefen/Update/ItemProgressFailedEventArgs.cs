using System;

namespace Dranefen.Update
{
	/// <summary>
	/// The exception the work on an object of an update plan threw; the handler sets what the run
	/// does next (by default it fails).
	/// </summary>
	public class ItemProgressFailedEventArgs : ItemUpdateEventArgs
	{
		private Exception exception;

		public ItemProgressFailedEventArgs(VersionObjectChange change, Exception exception)
			: base(change)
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
