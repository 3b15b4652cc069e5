using System;
using System.Collections.Generic;
using System.Threading;

namespace Dranefen.General.Threading
{
	/// <summary>
	/// Runs the threads enqueued to it one after another, at most a given number of them at a time.
	/// </summary>
	public class ThreadQueueManager
	{
		private readonly object syncRoot = new object();
		private readonly Queue<QueuedThreadState> queue = new Queue<QueuedThreadState>();
		private readonly List<QueuedThreadState> running = new List<QueuedThreadState>();
		private int maximumThreads;
		private bool aborted;

		/// <summary>
		/// Raised when the last thread of the queue has ended.
		/// </summary>
		public event EventHandler AllThreadsCompleted;

		/// <summary>
		/// Raised instead of <see cref="AllThreadsCompleted"/> when the queue was aborted.
		/// </summary>
		public event EventHandler AllThreadsAborted;

		/// <summary>
		/// Raised on the thread that threw an exception.
		/// </summary>
		public event EventHandler<QueuedThreadExceptionEventArgs> ThreadThrewException;

		/// <param name="maximumThreads">How many threads of the queue may run at the same time.</param>
		public ThreadQueueManager(int maximumThreads)
		{
			this.maximumThreads = Math.Max(1, maximumThreads);
		}

		/// <summary>
		/// Adds a thread to the queue; it starts as soon as fewer than the maximum run.
		/// </summary>
		public void EnqueueThread(QueuedThreadStart start, object[] parameters)
		{
			lock (syncRoot)
			{
				queue.Enqueue(new QueuedThreadState(start, parameters));
				StartPendingThreads();
			}
		}

		/// <summary>
		/// Drops the queued threads and stops the running ones as the method says.
		/// </summary>
		public void Abort(AbortMethods method)
		{
			List<Thread> threads = new List<Thread>();
			lock (syncRoot)
			{
				queue.Clear();
				if (running.Count == 0)
					return;

				aborted = true;
				foreach (QueuedThreadState state in running)
				{
					state.Active = false;
					threads.Add(state.Thread);
				}
			}

			if (method == AbortMethods.AbortThreads)
			{
				foreach (Thread thread in threads)
					thread.Abort();
			}
		}

		/// <summary>
		/// Blocks until no thread of the queue runs or waits.
		/// </summary>
		public void WaitUntilAllThreadsCompleted()
		{
			lock (syncRoot)
			{
				while (running.Count > 0 || queue.Count > 0)
					Monitor.Wait(syncRoot);
			}
		}

		private void StartPendingThreads()
		{
			while (running.Count < maximumThreads && queue.Count > 0)
			{
				QueuedThreadState state = queue.Dequeue();
				state.Thread = new Thread(RunThread);
				state.Thread.IsBackground = true;
				running.Add(state);
				state.Thread.Start(state);
			}
		}

		private void RunThread(object parameter)
		{
			QueuedThreadState state = (QueuedThreadState)parameter;
			try
			{
				state.Start(state);
			}
			catch (ThreadAbortException)
			{
				Thread.ResetAbort();
			}
			catch (Exception ex)
			{
				EventHandler<QueuedThreadExceptionEventArgs> handler = ThreadThrewException;
				if (state.Active && handler != null)
					handler(this, new QueuedThreadExceptionEventArgs(ex));
			}
			finally
			{
				ThreadEnded(state);
			}
		}

		private void ThreadEnded(QueuedThreadState state)
		{
			EventHandler handler = null;
			lock (syncRoot)
			{
				running.Remove(state);
				StartPendingThreads();
				if (running.Count == 0 && queue.Count == 0)
				{
					handler = aborted ? AllThreadsAborted : AllThreadsCompleted;
					aborted = false;
					Monitor.PulseAll(syncRoot);
				}
			}

			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
