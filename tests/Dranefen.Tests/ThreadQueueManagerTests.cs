/*
 * Checks ThreadQueueManager: with one slot, queued work runs one item at a time in enqueue order
 * and AllThreadsCompleted fires once; Abort stops the running item and drops pending ones; an
 * exception in one item is reported through ThreadThrewException while later items still run. Each
 * item gets its state object, whose Parameters hold what was enqueued.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dranefen.General.Threading;
using Xunit;

namespace Dranefen.Tests
{
	public class ThreadQueueManagerTests
	{
		[Fact]
		public void RunsOneAfterAnotherThenRaisesAllThreadsCompleted()
		{
			var queue = new ThreadQueueManager(1);
			var order = new List<int>();
			int running = 0, most = 0, completed = 0;
			queue.AllThreadsCompleted += (s, e) => Interlocked.Increment(ref completed);
			for (int i = 0; i < 5; i++)
				queue.EnqueueThread(state =>
				{
					// most records the highest number of items seen running together; with one
					// slot it must stay 1.
					most = Math.Max(most, Interlocked.Increment(ref running));
					Thread.Sleep(20);
					lock (order) order.Add((int)state.Parameters[0]);
					Interlocked.Decrement(ref running);
				}, new object[] { i });
			queue.WaitUntilAllThreadsCompleted();
			// Gives the AllThreadsCompleted handler time to run before the count is checked.
			Thread.Sleep(50);
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, order);
			Assert.Equal(1, most);
			Assert.Equal(1, completed);
		}

		[Fact]
		public void AbortStopsTheRunningThreadDropsTheQueueAndRaisesAllThreadsAborted()
		{
			var queue = new ThreadQueueManager(1);
			bool secondRan = false, finished = false;
			var aborted = new ManualResetEvent(false);
			var started = new ManualResetEvent(false);
			queue.AllThreadsAborted += (s, e) => aborted.Set();
			// The first item blocks for 10 seconds; waiting on started makes sure Abort hits it
			// while it runs.
			queue.EnqueueThread(state => { started.Set(); Thread.Sleep(10000); finished = true; }, null);
			queue.EnqueueThread(state => secondRan = true, null);
			started.WaitOne(5000);
			queue.Abort(AbortMethods.AbortThreads);
			queue.WaitUntilAllThreadsCompleted();
			Assert.True(aborted.WaitOne(5000));
			Assert.False(finished);
			Assert.False(secondRan);
		}

		[Fact]
		public void ReportsTheExceptionOfAThreadAndGoesOn()
		{
			// Two slots, so the item that throws and the next one may run at once; the second must
			// still complete.
			var queue = new ThreadQueueManager(2);
			Exception thrown = null;
			bool nextRan = false;
			queue.ThreadThrewException += (s, e) => thrown = e.Exception;
			queue.EnqueueThread(state => { throw new InvalidOperationException("boom"); }, null);
			queue.EnqueueThread(state => nextRan = true, null);
			queue.WaitUntilAllThreadsCompleted();
			Assert.Equal("boom", thrown.Message);
			Assert.True(nextRan);
		}
	}
}
