namespace Dranefen.General.Threading
{
	/// <summary>
	/// The method a thread of a <see cref="ThreadQueueManager"/> runs.
	/// </summary>
	/// <param name="state">The state of the thread, holding the parameters it was enqueued with.</param>
	public delegate void QueuedThreadStart(QueuedThreadState state);
}
