namespace Dranefen.ImageIO.Filtering
{
	using System;
	using System.Drawing;
	using System.Threading;

	using Dranefen.General;
	using Dranefen.PluginsInterface.Filtering;

	/// <summary>
	/// The threaded filtering of FilterProcessor.
	/// </summary>
	public sealed partial class FilterProcessor
	{
		/// <summary>
		/// Applies the filter using the given filter bounds, splitting the rows of each rectangle among TotalThreads threads.
		/// </summary>
		/// <param name="filter">The filter to use.</param>
		/// <param name="parameters">The filter's parameters; null uses the filter's defaults.</param>
		/// <param name="bounds">The areas of the image that will be processed.</param>
		/// <param name="wait">A value indicating whether to wait till the filtering has completed or not.</param>
		/// <remarks>When wait is true and EnableMultiThreadingOnWait is false the filter runs on the calling thread.</remarks>
		public void Apply(FilteringPluginBase filter, FilterParameters parameters, Rectangle[] bounds, bool wait)
		{
			lock (m_FilterProcessingSyncRoot)
			{
				// Abort cannot interrupt a job that runs on the calling thread, so it waits for it.
				bool onCallingThread = wait && !m_MultiThreadingOnWait;
				if (onCallingThread)
					Monitor.Enter(m_FilterStateSyncRoot);
				try
				{
					Thread[] threads = Start(filter, parameters, bounds, onCallingThread);
					// A FilterStarted handler may have aborted the job already.
					if (onCallingThread && m_FilterState == FilteringStates.Running)
					{
						RunFilterThread(new ThreadedFilterJob(m_FilterThreadData[0], m_FilterJob.Context, m_FilterJob.ProcessArgs));
						return;
					}
					if (wait)
					{
						m_FilterHandle.WaitOne();
						// The last thread raises FilterCompleted after the handle is set.
						foreach (Thread thread in threads)
							thread.Join();
					}
				}
				finally
				{
					if (onCallingThread)
						Monitor.Exit(m_FilterStateSyncRoot);
				}
			}
		}

		/// <summary>
		/// Prepares a job, runs the filter's PreProcess and starts the filter threads.
		/// </summary>
		/// <param name="filter">The filter to use.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <param name="bounds">The areas of the image that will be processed.</param>
		/// <param name="onCallingThread">Whether the one part is processed on the calling thread instead.</param>
		/// <returns>The started threads.</returns>
		private Thread[] Start(FilteringPluginBase filter, FilterParameters parameters, Rectangle[] bounds, bool onCallingThread)
		{
			m_FilterState = FilteringStates.Initializing;
			m_FilterHandle.Reset();
			OnFilterInitializing(this, EventArgs.Empty);

			Imaging.FixImageBoundries(m_Bitmap, bounds);
			if (parameters == null)
				parameters = filter.DefaultParameters;
			int totalThreads = onCallingThread ? 1 : m_TotalThreads;
			ProcessArguments processArgs = new ProcessArguments(bounds, totalThreads);
			Surface target = new Surface(m_Bitmap, Imaging.GetBoundingBox(bounds));
			// AutoBackup keeps an unchanged copy, which Abort draws back over the target.
			Surface source = filter.RequiresSourceCopy || m_Backup ? target.CloneAsReadOnly() : null;
			FilterContext context = new FilterContext(source, target, filter, parameters);
			m_FilterJob = new FilterJob(context, processArgs);

			// Thread t gets rows [h*t/n, h*(t+1)/n) of each rectangle of height h.
			long totalPixels = 0;
			m_FilterThreadData = new ThreadPartDetails[totalThreads];
			for (int t = 0; t < totalThreads; t++)
			{
				m_FilterThreadData[t] = new ThreadPartDetails(bounds.Length, t);
				for (int x = 0; x < bounds.Length; x++)
				{
					m_FilterThreadData[t].PartTop[x] = bounds[x].Top + (int)((long)bounds[x].Height * t / totalThreads);
					m_FilterThreadData[t].PartBottom[x] = bounds[x].Top + (int)((long)bounds[x].Height * (t + 1) / totalThreads);
				}
			}
			for (int x = 0; x < bounds.Length; x++)
				totalPixels += (long)bounds[x].Width * bounds[x].Height;

			m_CompletionTracker = new ThreadCompletionTracker(totalThreads);
			m_TotalThreadsRunning = totalThreads;
			// Priority walks the array up to TotalThreads, so it is never shorter.
			m_FilterThreads = new Thread[Math.Max(totalThreads, m_TotalThreads)];
			filter.PreProcess(source, target, parameters, processArgs);

			m_FilterState = FilteringStates.Running;
			if (m_UpdateProgress)
				m_UpdateTimer = new Timer(UpdateTotal, totalPixels, m_UpdateInterval, m_UpdateInterval);
			OnFilterStarted(this, EventArgs.Empty);

			if (onCallingThread || m_FilterState != FilteringStates.Running)
				return new Thread[0];
			Thread[] threads = new Thread[totalThreads];
			for (int t = 0; t < totalThreads; t++)
			{
				threads[t] = new Thread(RunFilterThread);
				threads[t].IsBackground = true;
				threads[t].Priority = m_Priority;
				m_FilterThreads[t] = threads[t];
			}
			for (int t = 0; t < totalThreads; t++)
				threads[t].Start(new ThreadedFilterJob(m_FilterThreadData[t], context, processArgs));
			return threads;
		}

		/// <summary>
		/// Processes the part of one thread; the last thread to finish finalizes the job and raises FilterCompleted.
		/// </summary>
		/// <param name="job">The ThreadedFilterJob of the thread.</param>
		private void RunFilterThread(object job)
		{
			ThreadedFilterJob threadJob = (ThreadedFilterJob)job;
			FilterContext context = threadJob.Context;
			context.FilterPlugin.Process(context.Source, context.Target, context.Parameters, threadJob.ProcessArgs, threadJob.ThreadData);

			// Abort holds the state lock while it joins the threads, so a finished thread gives up
			// once the state has left Running.
			while (!Monitor.TryEnter(m_FilterStateSyncRoot, 10))
			{
				if (m_FilterState != FilteringStates.Running)
					return;
			}
			try
			{
				if (m_FilterState != FilteringStates.Running)
					return;
				bool allDone;
				lock (m_FilterFinalizingSyncRoot)
				{
					m_CompletionTracker.MarkThreadDone(threadJob.ThreadData.ID);
					allDone = true;
					for (int x = 0; x < m_CompletionTracker.TotalThreads; x++)
						allDone &= m_CompletionTracker.IsThreadDone(x);
				}
				if (allDone)
				{
					m_FilterThreads = null;
					FinalizeFiltering(m_FilterJob);
					OnFilterCompleted(this, EventArgs.Empty);
				}
			}
			finally
			{
				Monitor.Exit(m_FilterStateSyncRoot);
			}
		}
	}
}
