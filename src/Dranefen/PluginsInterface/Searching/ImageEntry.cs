using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Dranefen.General;

namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// The navigation object of a search: it examines the images of a folder with the chosen
	/// providers, the cheap ones first, on a thread of its own, and reports each found file.
	/// </summary>
	public sealed class ImageEntry
	{
		/// <summary>
		/// The searched folder.
		/// </summary>
		private string m_Folder;

		/// <summary>
		/// The parameters of the whole search.
		/// </summary>
		private SearchParameters m_SearchParams;

		/// <summary>
		/// The providers with their parameters, cheap ones first.
		/// </summary>
		private List<KeyValuePair<SearchingPluginBase, ProviderParameters>> m_Providers;

		/// <summary>
		/// The thread of the search, or null before Start.
		/// </summary>
		private Thread m_Thread;

		/// <summary>
		/// Whether Abort was called.
		/// </summary>
		private volatile bool m_Aborted;

		/// <summary>
		/// Whether SearchResult is raised.
		/// </summary>
		private volatile bool m_ReportResults = true;

		/// <summary>
		/// Whether SearchProgress is raised.
		/// </summary>
		private volatile bool m_ReportProgress = true;

		/// <summary>
		/// Gets or sets the object on whose thread the events are raised (the window showing the
		/// results); null raises them on the search's thread.
		/// </summary>
		public ISynchronizeInvoke SynchronizingObject { get; set; }

		/// <summary>
		/// Raised for each file that matches the search.
		/// </summary>
		public event EventHandler<SearchResultEventArgs> SearchResult;

		/// <summary>
		/// Raised after each examined file.
		/// </summary>
		public event EventHandler<SearchProgressEventArgs> SearchProgress;

		/// <summary>
		/// Raised when every file was examined.
		/// </summary>
		public event EventHandler SearchCompleted;

		/// <summary>
		/// Raised when the search stopped after Abort.
		/// </summary>
		public event EventHandler SearchAborted;

		/// <summary>
		/// Constructs a new instance of ImageEntry class.
		/// </summary>
		/// <param name="folder">The searched folder.</param>
		/// <param name="searchParams">The parameters of the whole search.</param>
		/// <param name="providers">The chosen providers with their parameters.</param>
		public ImageEntry(string folder, SearchParameters searchParams, IDictionary<SearchingPluginBase, ProviderParameters> providers)
		{
			m_Folder = folder;
			m_SearchParams = searchParams;
			m_Providers = new List<KeyValuePair<SearchingPluginBase, ProviderParameters>>();
			foreach (SearchCost cost in new SearchCost[] { SearchCost.Cheap, SearchCost.High })
			{
				foreach (KeyValuePair<SearchingPluginBase, ProviderParameters> pair in providers)
				{
					if (pair.Key.Cost == cost)
						m_Providers.Add(pair);
				}
			}
		}

		/// <summary>
		/// Starts the search on a thread of its own.
		/// </summary>
		public void Start()
		{
			m_Thread = new Thread(Search);
			m_Thread.IsBackground = true;
			m_Thread.Start();
		}

		/// <summary>
		/// Stops the search after the file being examined; SearchAborted is then raised.
		/// </summary>
		public void Abort()
		{
			m_Aborted = true;
		}

		/// <summary>
		/// Sets whether SearchResult is raised; the showroom stops it before it removes the board
		/// that shows the results.
		/// </summary>
		/// <param name="report">Whether found files are reported.</param>
		public void SetReportResults(bool report)
		{
			m_ReportResults = report;
		}

		/// <summary>
		/// Sets whether SearchProgress is raised; the showroom stops it before it removes the board
		/// that shows the progress.
		/// </summary>
		/// <param name="report">Whether the progress is reported.</param>
		public void SetReportProgress(bool report)
		{
			m_ReportProgress = report;
		}

		/// <summary>
		/// Examines the images of the folder, in the order of their names.
		/// </summary>
		private void Search()
		{
			List<string> files = new List<string>();
			foreach (string path in Directory.GetFiles(m_Folder))
			{
				if (Imaging.GetCodecFromFilename(path) != null)
					files.Add(path);
			}
			files.Sort(StringComparer.OrdinalIgnoreCase);

			for (int i = 0; i < files.Count; i++)
			{
				if (m_Aborted)
				{
					Report(delegate { if (SearchAborted != null) SearchAborted(this, EventArgs.Empty); });
					return;
				}
				using (ExaminedFile file = new ExaminedFile(files[i]))
				{
					if (Matches(file))
						Report(delegate { if (m_ReportResults && SearchResult != null) SearchResult(this, new SearchResultEventArgs(file)); });
				}
				Report(delegate { if (m_ReportProgress && SearchProgress != null) SearchProgress(this, new SearchProgressEventArgs((i + 1) / (float)files.Count)); });
			}
			Report(delegate { if (SearchCompleted != null) SearchCompleted(this, EventArgs.Empty); });
		}

		/// <summary>
		/// Raises an event on the thread of SynchronizingObject, waiting for its handlers, or here
		/// when there is none.
		/// </summary>
		/// <param name="raise">Raises the event.</param>
		private void Report(Action raise)
		{
			if (SynchronizingObject != null && SynchronizingObject.InvokeRequired)
				SynchronizingObject.Invoke(raise, null);
			else
				raise();
		}

		/// <summary>
		/// Asks the providers in turn whether a file matches; the first answer that decides the
		/// search (a no when all must match, a yes when any may) ends the asking. A file that a
		/// provider cannot read does not match for it.
		/// </summary>
		/// <param name="file">The examined file.</param>
		/// <returns>True when the file matches the search.</returns>
		private bool Matches(ExaminedFile file)
		{
			foreach (KeyValuePair<SearchingPluginBase, ProviderParameters> pair in m_Providers)
			{
				bool match;
				try
				{
					match = pair.Key.AnalyzeFile(file, m_SearchParams, pair.Value);
				}
				catch (ArgumentException)
				{
					match = false;
				}
				if (match != m_SearchParams.MatchAll)
					return match;
			}
			return m_SearchParams.MatchAll;
		}
	}
}
