namespace Dranefen.General.Threading
{
	/// <summary>
	/// How <see cref="ThreadQueueManager.Abort"/> stops the threads of a queue.
	/// </summary>
	public enum AbortMethods
	{
		/// <summary>
		/// The queued threads are dropped and the running ones are aborted.
		/// </summary>
		AbortThreads,

		/// <summary>
		/// The queued threads are dropped and the running ones are left to end on their own;
		/// their exceptions are no longer reported.
		/// </summary>
		MakeInactiveThreads
	}
}
