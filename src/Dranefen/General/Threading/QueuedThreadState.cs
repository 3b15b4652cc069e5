using System.Threading;

namespace Dranefen.General.Threading
{
	/// <summary>
	/// A thread waiting in or run by a <see cref="ThreadQueueManager"/>.
	/// </summary>
	public class QueuedThreadState
	{
		private object[] parameters;

		internal QueuedThreadState(QueuedThreadStart start, object[] parameters)
		{
			this.Start = start;
			this.parameters = parameters;
			this.Active = true;
		}

		/// <summary>
		/// The parameters the thread was enqueued with.
		/// </summary>
		public object[] Parameters
		{
			get { return parameters; }
		}

		internal QueuedThreadStart Start;

		internal Thread Thread;

		internal bool Active;
	}
}
