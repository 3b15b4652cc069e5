namespace Dranefen.ImageIO.Filtering
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Threading;

	using Dranefen.General;
	using Dranefen.PluginsInterface.Filtering;

	/// <summary>
	/// Provides surface filters processing ability.  This class can not be inherited.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public sealed partial class FilterProcessor : ImageEditor
	{
		#region Other Classes

		/// <summary>
		/// Keeps track of which filter threads have completed.
		/// </summary>
		private class ThreadCompletionTracker
		{
			/// <summary>
			/// The total number of tracked threads.
			/// </summary>
			private int m_TotalThreads;

			/// <summary>
			/// The completion flag of each thread.
			/// </summary>
			private bool[] m_Done;

			/// <summary>
			/// Constructs a new instance of ThreadCompletionTracker class given the number of threads to track.
			/// </summary>
			/// <param name="totalThreads">The number of threads to track.</param>
			public ThreadCompletionTracker(int totalThreads)
			{
				m_TotalThreads = totalThreads;
				m_Done = new bool[totalThreads];
			}

			/// <summary>
			/// Gets or sets the total number of tracked threads.
			/// </summary>
			public int TotalThreads
			{
				get { return m_TotalThreads; }
				set { m_TotalThreads = value; }
			}

			/// <summary>
			/// Marks the thread with the given ID as done.
			/// </summary>
			/// <param name="threadID">The ID of the thread.</param>
			public void MarkThreadDone(int threadID)
			{
				// The ID is used straight as an index, so IDs must range from 0 to one less than
				// the count given at construction.
				m_Done[threadID] = true;
			}

			/// <summary>
			/// Gets whether the thread with the given ID is done.
			/// </summary>
			/// <param name="threadID">The ID of the thread.</param>
			/// <returns>true if the thread is done; otherwise false.</returns>
			public bool IsThreadDone(int threadID)
			{
				return m_Done[threadID];
			}
		}

		/// <summary>
		/// Holds a filter job that runs on a sub process thread.
		/// </summary>
		private class ThreadedFilterJob : FilterJob
		{
			/// <summary>
			/// The part details of the thread.
			/// </summary>
			private ThreadPartDetails m_ThreadData;

			/// <summary>
			/// Constructs a new instance of ThreadedFilterJob class.
			/// </summary>
			/// <param name="threadData">The part details of the thread.</param>
			/// <param name="context">The filter context.</param>
			/// <param name="processArgs">The process arguments.</param>
			public ThreadedFilterJob(ThreadPartDetails threadData, FilterContext context, ProcessArguments processArgs)
				: base(context, processArgs)
			{
				m_ThreadData = threadData;
			}

			/// <summary>
			/// Gets or sets the part details of the thread.
			/// </summary>
			public ThreadPartDetails ThreadData
			{
				get { return m_ThreadData; }
				set { m_ThreadData = value; }
			}
		}

		/// <summary>
		/// Holds the data of a filtering operation.
		/// </summary>
		private class FilterJob
		{
			/// <summary>
			/// The filter context.
			/// </summary>
			private FilterContext m_Context;

			/// <summary>
			/// The process arguments.
			/// </summary>
			private ProcessArguments m_ProcessArgs;

			/// <summary>
			/// Constructs a new instance of FilterJob class.
			/// </summary>
			/// <param name="context">The filter context.</param>
			/// <param name="processArgs">The process arguments.</param>
			public FilterJob(FilterContext context, ProcessArguments processArgs)
			{
				m_Context = context;
				m_ProcessArgs = processArgs;
			}

			/// <summary>
			/// Gets the process arguments.
			/// </summary>
			public ProcessArguments ProcessArgs
			{
				get { return m_ProcessArgs; }
			}

			/// <summary>
			/// Gets the filter context.
			/// </summary>
			public FilterContext Context
			{
				get { return m_Context; }
			}
		}

		/// <summary>
		/// Holds information about the filter thread.
		/// </summary>
		private class ThreadPartDetails : IProcessedPartDetails
		{

			#region Class Data

			/// <summary>
			/// The ID of the sub process thread.
			/// </summary>
			private int m_ID;

			/// <summary>
			/// The array which holds the top of all processed part's rectangle.
			/// </summary>
			private int[] m_Top;

			/// <summary>
			/// The array which holds the bottom of all processed part's rectangle.
			/// </summary>
			private int[] m_Bottom;

			/// <summary>
			/// The total completdd pixels calculated for the sub process.
			/// </summary>
			private long m_Completed = 0;

			#endregion

			#region Constructors

			/// <summary>
			/// Constructs a new instance of ThreadPartDetails class given processing area count and thread ID.
			/// </summary>
			/// <param name="totalRectangles">The total area of the surface that will be processed.</param>
			/// <param name="threadID">The ID of the sub process thread.</param>
			public ThreadPartDetails(int totalRectangles, int threadID)
			{
				this.m_ID = threadID;
				// One top and one bottom entry is kept for each rectangle this thread processes.
				m_Top = new int[totalRectangles];
				m_Bottom = new int[totalRectangles];
			}

			#endregion

			#region Public Properties

			/// <summary>
			/// Each thread writes its own count here, and the progress timer reads and sums all of
			/// them.
			/// </summary>
			public long CompletedPixels
			{
				get { return m_Completed; }
				set { m_Completed = value; }
			}

			/// <summary>
			/// Gets the array of the tops of the surface rectangles that need to process.
			/// </summary>
			public int[] PartTop
			{
				get { return m_Top; }
			}

			/// <summary>
			/// Gets the array of the bottoms of the the surface rectangles that need to process.
			/// </summary>
			public int[] PartBottom
			{
				get { return m_Bottom; }
			}

			/// <summary>
			/// Gets or sets the ID of the sub process thread.
			/// </summary>
			public int ID
			{
				get { return m_ID; }
				set { m_ID = value; }
			}

			#endregion
		}

		/// <summary>
		/// Holds the surfaces, filter and parameters of a filtering operation.
		/// </summary>
		private class FilterContext
		{
			/// <summary>
			/// The source surface.
			/// </summary>
			private Surface m_Source;

			/// <summary>
			/// The target surface.
			/// </summary>
			private Surface m_Target;

			/// <summary>
			/// The filter plugin.
			/// </summary>
			private FilteringPluginBase m_FilterPlugin;

			/// <summary>
			/// The filter's parameters.
			/// </summary>
			private FilterParameters m_Parameters;

			/// <summary>
			/// Constructs a new instance of FilterContext class.
			/// </summary>
			/// <param name="source">The source surface.</param>
			/// <param name="target">The target surface.</param>
			/// <param name="filterPlugin">The filter plugin.</param>
			/// <param name="parameters">The filter's parameters.</param>
			public FilterContext(Surface source, Surface target, FilteringPluginBase filterPlugin, FilterParameters parameters)
			{
				m_Source = source;
				m_Target = target;
				m_FilterPlugin = filterPlugin;
				m_Parameters = parameters;
			}

			/// <summary>
			/// Gets or sets the filter plugin.
			/// </summary>
			public FilteringPluginBase FilterPlugin
			{
				get { return m_FilterPlugin; }
				set { m_FilterPlugin = value; }
			}

			/// <summary>
			/// Gets the target surface.
			/// </summary>
			public Surface Target
			{
				get { return m_Target; }
			}

			/// <summary>
			/// Gets the source surface.
			/// </summary>
			public Surface Source
			{
				get { return m_Source; }
			}

			/// <summary>
			/// Gets the filter's parameters.
			/// </summary>
			public FilterParameters Parameters
			{
				get { return m_Parameters; }
			}
		}

		#endregion

		#region Class Data

		private EventHandler<FilterProgressEventArgs> m_FilterProgress;
		private EventHandler m_FilterCompleted;
		private EventHandler m_FilterStarted;
		private EventHandler m_FilterInitializing;
		private EventHandler m_FilterAborted;
		private EventHandler m_FilterFinalizing;

		private object m_ParametersSyncRoot = new object();
		private object m_FilterStateSyncRoot = new object();
		private object m_FilterProcessingSyncRoot = new object();
		private object m_FilterFinalizingSyncRoot = new object();

		/// <summary>
		/// It starts unsignalled and is set when a job is finalized or aborted; waiters block on it
		/// until then.
		/// </summary>
		private ManualResetEvent m_FilterHandle = new ManualResetEvent(false);

		private bool m_MultiThreadingOnWait = false;
		private bool m_Backup = false;
		private int m_TotalThreads = 1;
		private int m_UpdateInterval = 250;
		private Timer m_UpdateTimer;
		private ThreadPriority m_Priority = ThreadPriority.Normal;
		/// <summary>
		/// The field is volatile, so filter threads and the property setters see a state change
		/// without taking a lock.
		/// </summary>
		private volatile FilteringStates m_FilterState = FilteringStates.Idle;
		private ThreadCompletionTracker m_CompletionTracker;

		private bool m_UpdateProgress = true;
		/// <summary>
		/// This is the number of threads the current job actually started; progress and abort loop
		/// over this count, not over m_TotalThreads.
		/// </summary>
		private int m_TotalThreadsRunning = 1;
		private ThreadPartDetails[] m_FilterThreadData;
		private Thread[] m_FilterThreads;
		private FilterJob m_FilterJob;

		#endregion

		#region Static

		static FilterProcessor()
		{

		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new instance of FilterProcessor class.
		/// </summary>
		public FilterProcessor()
		{

		}

		/// <summary>
		/// Constructs a new instance of FilterProcessor class given the image this FilterProcessor will process.
		/// </summary>
		/// <param name="image">The image this FilterProcessor will process.</param>
		/// <exception cref="ArgumentNullException">image is null.</exception>
		public FilterProcessor(Bitmap image)
			: base(image)
		{

		}

		/// <summary>
		/// Constructs a new instance of FilterProcessor class given the steam of an image file this FilterProcessor will process.
		/// </summary>
		/// <param name="stream">The stream of the image file this FilterProcessor will process.</param>
		/// <exception cref="ArgumentNullException">stream is null.</exception>
		public FilterProcessor(Stream stream)
			: base(stream)
		{

		}

		/// <summary>
		/// Constructs a new instance of FilterProcessor class given the full path of an image file this FilterProcessor will process.
		/// </summary>
		/// <param name="filename">The full path of the image file this FilterProcessor will process.</param>
		/// <exception cref="FileNotFoundException">file with the given full path does not exist.</exception>
		/// <exception cref="InvalidImageException">the image file given is not in a valid image format.</exception>
		/// <exception cref="ArgumentNullException">filename is null.</exception>
		/// <exception cref="ArgumentException">filename is an empty string ("").</exception>
		public FilterProcessor(string filename)
			: base(filename)
		{

		}

		/// <summary>
		/// Constructs a new instance of FilterProcessor class given the full path of an image file this FilterProcessor will process, and setting the value of ValidateImageData.
		/// </summary>
		/// <param name="filename">The full path of the image file this FilterProcessor will process.</param>
		/// <param name="validateImageData">A value indicating if the constructor should check if the file is in a valid image format.</param>
		/// <exception cref="FileNotFoundException">file with the given full path does not exist.</exception>
		/// <exception cref="InvalidImageException">the image file given is not in a valid image format.</exception>
		/// <exception cref="ArgumentNullException">filename is null.</exception>
		/// <exception cref="ArgumentException">filename is an empty string ("").</exception>
		/// <exception cref="InvalidImageException">validateImageData is true and the file given is not in a valid image format.</exception>
		public FilterProcessor(string filename, bool validateImageData)
			: base(filename, validateImageData)
		{

		}

		/// <summary>
		/// Constructs a new instance of FilterProcessor class given the full path of an image file this FilterProcessor will process, and setting the value of ValidateImageData and ReadOnly.
		/// </summary>
		/// <param name="filename">The full path of the image file this FilterProcessor will process.</param>
		/// <param name="validateImageData">A value indicating if the constructor should check if the file is in a valid image format.</param>
		/// <param name="readOnly">A value indicating whether the image this ImageEditor will handle is read-only.</param>
		/// <exception cref="FileNotFoundException">file with the given full path does not exist.</exception>
		/// <exception cref="InvalidImageException">the image file given is not in a valid image format.</exception>
		/// <exception cref="ArgumentNullException">filename is null.</exception>
		/// <exception cref="ArgumentException">filename is an empty string ("").</exception>
		/// <exception cref="InvalidImageException">validateImageData is true and the file given is not in a valid image format.</exception>
		/// <remarks>When readOnly is set to true each call to ApplyChanges will throw UnauthorizedAccessException.</remarks>
		public FilterProcessor(string filename, bool validateImageData, bool readOnly)
			: base(filename, validateImageData, readOnly)
		{

		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs while the filter progress filter is processing.
		/// </summary>
		/// <remarks>This event is occurs infrequently but on a regular interval - approximately every quater of a second.</remarks>
		public event EventHandler<FilterProgressEventArgs> FilterProgress
		{
			// The accessors lock on the instance, so adding and removing handlers from several
			// threads cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_FilterProgress += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_FilterProgress -= value; }
		}

		/// <summary>
		/// Occurs when the filter processing as comleted.
		/// </summary>
		public event EventHandler FilterCompleted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_FilterCompleted += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_FilterCompleted -= value; }
		}

		/// <summary>
		/// Occurs when the filter processing has started, after the filter has been initialized.
		/// </summary>
		public event EventHandler FilterStarted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_FilterStarted += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_FilterStarted -= value; }
		}

		/// <summary>
		/// Occurs when the filter is initializing, before that the filter has started.
		/// </summary>
		public event EventHandler FilterInitializing
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_FilterInitializing += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_FilterInitializing -= value; }
		}

		/// <summary>
		/// Occurs when the filter has aborted.
		/// </summary>
		public event EventHandler FilterAborted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_FilterAborted += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_FilterAborted -= value; }
		}

		/// <summary>
		/// Occurs before the filter is complete and its being finalized so it can be used.
		/// </summary>
		public event EventHandler FilterFinalizing
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_FilterFinalizing += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_FilterFinalizing -= value; }
		}

		#endregion

		#region Event Raisers

		/// <summary>
		/// Raises the FilterProgress event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void OnFilterProgress(object sender, FilterProgressEventArgs e)
		{
			// The delegate is copied to a local first, so a handler removed on another thread
			// between the null check and the call cannot cause a null call.
			EventHandler<FilterProgressEventArgs> evt = m_FilterProgress;
			if (evt != null)
				evt(sender, e);
		}

		/// <summary>
		/// Raises the FilterStarted event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void OnFilterStarted(object sender, EventArgs e)
		{
			EventHandler evt = m_FilterStarted;
			if (evt != null)
				evt(sender, e);
		}

		/// <summary>
		/// Raises the FilterInitializing event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void OnFilterInitializing(object sender, EventArgs e)
		{
			EventHandler evt = m_FilterInitializing;
			if (evt != null)
				evt(sender, e);
		}

		/// <summary>
		/// Raises the FilterFinalizing event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void OnFilterFinalizing(object sender, EventArgs e)
		{
			EventHandler evt = m_FilterFinalizing;
			if (evt != null)
				evt(this, e);
		}

		/// <summary>
		/// Raises the FilterCompleted event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void OnFilterCompleted(object sender, EventArgs e)
		{
			EventHandler evt = m_FilterCompleted;
			if (evt != null)
				evt(sender, e);
		}

		/// <summary>
		/// Raises the FilterAborted event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void OnFilterAborted(object sender, EventArgs e)
		{
			EventHandler evt = m_FilterAborted;
			if (evt != null)
				evt(sender, e);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets whether to enable multi-threading on the Wait parametr of Apply method.
		/// Default value is false.
		/// </summary>
		public bool EnableMultiThreadingOnWait
		{
			get { return m_MultiThreadingOnWait; }
			set { m_MultiThreadingOnWait = value; }
		}

		/// <summary>
		/// Gets or sets whether to auto-backup the image before appliying the filters.
		/// </summary>
		/// <exception cref="Exception">Cannot set AutoBackup mode while filtering.</exception>
		public bool AutoBackup
		{
			get { return m_Backup; }
			set
			{
				// The backup mode is fixed for the whole job; changing it while a job runs throws.
				if (m_FilterState != FilteringStates.Idle)
				{
					string errorMessage = "QwBhAG4AbgBvAHQAIABzAGUAdAAgAEEAdQB0AG8AQgBhAGMAawB1AHAAIABtAG8AZABlACAAdwBoAGkAbABlACAAZgBpAGwAdABlAHIAaQBuAGcALgA=";
					throw new Exception(TextCodec.DecodeBase64(errorMessage));
				}
				m_Backup = value;
			}
		}

		/// <summary>
		/// Gets the number of threads that are used to run the processing.
		/// </summary>
		/// <exception cref="Exception">Cannot change total threads while filtering.</exception>
		public int TotalThreads
		{
			get { return m_TotalThreads; }
			set
			{
				// The thread count may only change while Idle, because the thread and part arrays
				// are sized from it when a job starts.
				if (m_FilterState == FilteringStates.Idle)
				{
					m_TotalThreads = value;
					return;
				}
				string errorMessage = "QwBhAG4AbgBvAHQAIABjAGgAYQBuAGcAZQAgAHQAbwB0AGEAbAAgAHQAaAByAGUAYQBkAHMAIAB3AGgAaQBsAGUAIABmAGkAbAB0AGUAcgBpAG4AZwAuAA==";
				throw new Exception(TextCodec.DecodeBase64(errorMessage));
			}
		}

		/// <summary>
		/// Gets or sets the thread priority.  
		/// </summary>
		/// <remarks>When set this will also change the priority of all running threads.</remarks>
		public ThreadPriority Priority
		{
			get { return m_Priority; }
			set
			{
				m_Priority = value;
				// A new priority is pushed to threads that are already running; when Idle it is
				// only stored for the next job.
				if (m_FilterState != FilteringStates.Idle && m_FilterThreads != null)
				{
					// The loop runs up to m_TotalThreads, not m_TotalThreadsRunning, so the thread
					// array must be at least that long while a job runs.
					for (int x = 0; x < m_TotalThreads; x++)
					{
						if (m_FilterThreads[x] != null)
							m_FilterThreads[x].Priority = m_Priority;
					}
				}
			}
		}

		/// <summary>
		/// Gets the curret FilterState of the FilterManager.
		/// </summary>
		public FilteringStates FilterState
		{
			get { return m_FilterState; }
		}

		/// <summary>
		/// Gets or sets the update interval in milliseconds between each refresh of the "FilterProgress" event.
		/// Default UpdateInterval is 250 milli-second.
		/// </summary>
		public int UpdateInterval
		{
			get { return m_UpdateInterval; }
			// The value is not checked here; it is used as the period of the progress timer.
			set { m_UpdateInterval = value; }
		}

		/// <summary>
		/// Gets or sets whether to calculate the process progress and raise the FilterProgress event or not.
		/// </summary>
		/// <remarks>You can set this proeprty to false if you don't want the FilterProgress to raise and you don't need to show the user progress.
		/// This property make things faster because we don't need to calculate the process every some time.
		/// </remarks>
		public bool UpdateProgress
		{
			get { return m_UpdateProgress; }
			set { m_UpdateProgress = value; }
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Draws the source surface over the target surface if they both are ready.
		/// </summary>
		/// <param name="source">The source surface.</param>
		/// <param name="target">The target surface.</param>
		private void DrawIfNeeded(Surface source, Surface target)
		{
			// The source is drawn only when both surfaces exist and are ready, so a filter with no
			// source copy cannot restore a backup.
			if (source != null && source.Ready && target != null && target.Ready)
				target.DrawSurface(source);
		}

		/// <summary>
		/// Updates the current progress.
		/// </summary>
		/// <param name="totalPixels">The total number of pixels to process.</param>
		private void UpdateTotal(object totalPixels)
		{
			// The per-thread counts are summed without locking, so the total is a snapshot that
			// can lag behind by whatever the threads write at the same moment.
			long totalProcessed = 0;
			for (int x = 0; x < m_TotalThreadsRunning; x++)
				totalProcessed += m_FilterThreadData[x].CompletedPixels;

			// The timer state object carries the pixel total as a boxed long, so the timer must be
			// started with a long and not an int.
			FilterProgressEventArgs e = new FilterProgressEventArgs(totalProcessed, (long)totalPixels);
			OnFilterProgress(this, e);
		}

		/// <summary>
		/// Finalyzes the filtering operation do cleanup and prepare for next filtering operation.
		/// </summary>
		/// <param name="filteringData">The data of the filtering operation to finalyze.</param>
		private void FinalizeFiltering(FilterJob filteringData)
		{
			lock (m_ParametersSyncRoot)
			{
				// The progress timer is stopped first, so no UpdateTotal call runs while the job
				// is being torn down.
				if (m_UpdateTimer != null)
					m_UpdateTimer.Dispose();

				// Handlers see FilterFinalizing before the plug-in's PostProcess runs.
				OnFilterFinalizing(this, EventArgs.Empty);
				FilteringPluginBase filter = filteringData.Context.FilterPlugin;
				Surface source = filteringData.Context.Source, target = filteringData.Context.Target;
				ProcessArguments processArgs = filteringData.ProcessArgs;

				try
				{
					filter.PostProcess(source, target, filteringData.Context.Parameters, processArgs);
				}
				finally
				{
					// The source copy is disposed after PostProcess, because PostProcess may still
					// read it; a failing PostProcess still releases the surfaces and the waiters.
					if (filteringData.Context.Source != null)
						filteringData.Context.Source.Dispose();
					// The target is released rather than disposed, because it wraps the processor's
					// own bitmap.
					if (filteringData.Context.Target != null)
						filteringData.Context.Target.ReleaseSurface();

					// The state returns to Idle before waiters on the handle are released, so a woken
					// waiter can set AutoBackup and TotalThreads at once.
					m_FilterState = FilteringStates.Idle;
					m_FilterHandle.Set();
				}
			}
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Aborts the current running filtering operations.
		/// </summary>
		public void Abort()
		{
			lock (m_FilterStateSyncRoot)
			{
				if (m_FilterState == FilteringStates.Running)
				{
					// The state moves to Aborting inside the lock, so a second Abort call sees it
					// is no longer Running and does nothing.
					m_FilterState = FilteringStates.Aborting;
					if (m_UpdateTimer != null)
						m_UpdateTimer.Dispose();

					if (m_FilterThreads != null)
					{
						for (int x = 0; x < m_TotalThreadsRunning; x++)
						{
							// The current thread is skipped, so Abort called from inside a filter
							// thread neither aborts nor joins itself.
							if (m_FilterThreads[x] != Thread.CurrentThread)
								if (m_FilterThreads[x] != null)
									m_FilterThreads[x].Abort();
						}

						// All threads are signalled first and joined afterwards, so their aborts
						// overlap instead of being waited on one at a time.
						for (int x = 0; x < m_TotalThreadsRunning; x++)
						{
							if (m_FilterThreads[x] != Thread.CurrentThread)
								if (m_FilterThreads[x] != null)
									m_FilterThreads[x].Join();
						}
					}

					// This loop runs outside the null check above, so m_FilterThreads must be
					// non-null whenever the state is Running.
					for (int x = 0; x < m_TotalThreadsRunning; x++)
						m_FilterThreads[x] = null;
					m_FilterThreads = null;

					// With AutoBackup on, the untouched source copy is drawn back over the target
					// to restore the image, and only when both surfaces are ready.
					if (m_Backup)
						DrawIfNeeded(m_FilterJob.Context.Source, m_FilterJob.Context.Target);

					// Finalizing runs the plug-in's PostProcess even for an aborted job, and then
					// releases the surfaces.
					FinalizeFiltering(m_FilterJob);
					m_FilterHandle.Set();
					OnFilterAborted(this, EventArgs.Empty);
					// FinalizeFiltering has already set Idle; it is set again after the
					// FilterAborted handlers have run.
					m_FilterState = FilteringStates.Idle;
				}
			}
		}

		/// <summary>
		/// Applies the filter using the given filter and complete bitmap as filter bounds.
		/// </summary>
		/// <param name="filter">The FilterProcessor the use.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <param name="wait">A value indicating whether to wait till the filtering has completed or not.</param>
		/// <remarks>
		/// <para>Use EnableMultiThreadingOnWait to indicate whether to use multi-threading on the wait operation or not (Default is false).</para>
		/// <para>If EnableMultiThreadingOnWait is set to true and the machine has mulitiple processors/cores, the filter will run on a different thread of execution.</para>
		/// </remarks>
		public void Apply(FilteringPluginBase filter, FilterParameters parameters, bool wait)
		{
			// Filters the whole bitmap as one rectangle; m_Bitmap comes from the base ImageEditor,
			// so this overload assumes the processor was built around an image.
			Apply(filter, parameters, new Rectangle[] { new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height) }, wait);
		}

		/// <summary>
		/// Applies the filter using the given filter bounds.
		/// </summary>
		/// <param name="filter">The FilterProcessor the use.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <param name="bounds">The area of the target surface that will be processed.</param>
		/// <param name="wait">A value indicating whether to wait till the filtering has completed or not.</param>
		/// <remarks>
		/// <para>Use EnableMultiThreadingOnWait to indicate whether to use multi-threading on the wait operation or not (Default is false).</para>
		/// <para>If EnableMultiThreadingOnWait is set to true and the machine has mulitiple processors/cores, the filter will run on a different thread of execution.</para>
		/// </remarks>
		public void Apply(FilteringPluginBase filter, FilterParameters parameters, Rectangle bounds, bool wait)
		{
			Apply(filter, parameters, new Rectangle[] { bounds }, wait);
		}

		/// <summary>
		/// Applies the filter using the given filter and complete bitmap as filter bounds.
		/// </summary>
		/// <param name="bitmap">The bitmap to process.</param>
		/// <param name="filter">The filter the use.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <remarks>
		/// <para>This filtering operation runs at a single thread and blocks the current thread untill all the filtering oprartion are complete.</para>
		/// <para>For filtering using multiple threads use the Apply function that implements FilterProcessor.</para>
		/// </remarks>
		public static void Apply(Bitmap bitmap, FilteringPluginBase filter, FilterParameters parameters)
		{
			Apply(bitmap, filter, parameters, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
		}

		/// <summary>
		/// Applies the filter using the given filter bounds.
		/// </summary>
		/// <param name="bitmap">The bitmap to process.</param>
		/// <param name="filter">The filter the use.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <param name="filterBounds">The area of the target bitmap that will be processed.</param>
		/// <remarks>
		/// <para>This filtering operation runs at a single thread and blocks the current thread untill all the filtering oprartion are complete.</para>
		/// <para>For filtering using multiple threads use the Apply function that implements FilterProcessor.</para>
		/// </remarks>
		/// <exception cref="ArgumentNullException">image is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">bounds was outside the range of the image's bounds.</exception>
		/// <exception cref="ArgumentException">bounds is an empty rectangle.</exception>
		public static void Apply(Bitmap bitmap, FilteringPluginBase filter, FilterParameters parameters, Rectangle filterBounds)
		{
			Apply(bitmap, filter, parameters, new Rectangle[] { filterBounds });
		}

		/// <summary>
		/// Applies the filter using the given filter and complete bitmap as filter bounds.
		/// </summary>
		/// <param name="bitmap">The bitmap to process.</param>
		/// <param name="filter">The filter the use.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <param name="filterBounds">The area of the target bitmap that will be processed.</param>
		/// <remarks>
		/// <para>This filtering operation runs at a single thread and blocks the current thread untill all the filtering oprartion are complete.</para>
		/// <para>For filtering using multiple threads use the Apply function that implements FilterProcessor.</para>
		/// </remarks>
		/// <exception cref="ArgumentNullException">image is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">bounds was outside the range of the image's bounds.</exception>
		/// <exception cref="ArgumentException">bounds is an empty rectangle.</exception>
		public static void Apply(Bitmap bitmap, FilteringPluginBase filter, FilterParameters parameters, Rectangle[] filterBounds)
		{
			// Bounds are adjusted to the bitmap before anything else reads them, so the surface
			// box and part rows below are taken from the adjusted rectangles.
			Imaging.FixImageBoundries(bitmap, filterBounds);

			// A null parameter set falls back to the filter's defaults instead of reaching the
			// plug-in as null.
			if (parameters == null)
				parameters = filter.DefaultParameters;
			// The process arguments are built for a single thread, matching the one
			// ThreadPartDetails with ID 0 below.
			ProcessArguments processArgs = new ProcessArguments(filterBounds, 1);
			// The target surface spans the bounding box of all rectangles, so two separate regions
			// share one surface covering the space between them.
			Surface target = new Surface(bitmap, Imaging.GetBoundingBox(filterBounds));
			// A read-only copy is made only when the filter asks for one; otherwise source stays
			// null and the plug-in must cope with a null source.
			Surface source = filter.RequiresSourceCopy ? target.CloneAsReadOnly() : null;
			// One entry per rectangle is allocated for the row ranges, so the arrays always match
			// filterBounds in length.
			ThreadPartDetails threadData = new ThreadPartDetails(filterBounds.Length, 0);

			// Each rectangle is handed over as a row range from Top up to Bottom; Bottom is
			// exclusive, so a rectangle at Y 10 with height 5 gives rows 10 to 15.
			for (int x = 0; x < filterBounds.Length; x++)
			{
				threadData.PartTop[x] = filterBounds[x].Top;
				threadData.PartBottom[x] = filterBounds[x].Bottom;
			}

			// The three plug-in stages run in a fixed order on the calling thread: set up, process
			// the rows, then finish.
			try
			{
				filter.PreProcess(source, target, parameters, processArgs);
				filter.Process(source, target, parameters, processArgs, threadData);
				filter.PostProcess(source, target, parameters, processArgs);
			}
			finally
			{
				// The copy is owned here and disposed, while the target is only released because its
				// pixels belong to the caller's bitmap; this holds when a stage fails too.
				if (source != null)
					source.Dispose();
				if (target != null)
					target.ReleaseSurface();
			}
		}
		#endregion
	}
}
