/*
 * Keeps a set of showroom boards, each tied through a BoardMap to a folder path, an Album or an
 * ImageEntry, and the kind of that item decides how the board is loaded, labelled and used as a
 * drop target. Folders and albums are loaded either at once or through a thread queue. Queued
 * loads collect finished boards in loadedBoards, and AddLoadedBoards adds them to the scene on the
 * UI thread once the queue reports that all its threads completed. Each board's caption is drawn
 * into a bitmap: title, subtitle, an info line, an icon for its kind and, for search boards, a
 * progress bar. That drawing happens at once or later through an idle update list. Drags and
 * pastes become ThumbnailDrop objects that ProcessDrop either reorders within one board or
 * transfers on a worker thread behind a modal progress form, with updatesSuspended set so album
 * and image event handlers ignore the changes this class makes itself.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using Dranefen;
using Dranefen.General;
using Dranefen.General.Threading;
using Dranefen.GUI;
using Dranefen.Showroom;
using Dranefen.Showroom.Albums;
using Dranefen.Showroom.Properties;
using Dranefen.PluginsInterface.Searching;
using Events;
using System.Timers;

namespace ShowroomInteraction
{
	/// <summary>
	/// Interactive Showroom panel, for allowing the user to select among his
	/// pictures.
	/// </summary>
	internal sealed partial class ShowroomController : InputShowroom
	{
		/// <summary>
		/// Applied to the board collection once, when the first batch of queued loads has
		/// completed; applyInitialFormation guards this.
		/// </summary>
		public BoardCollection.FormationTypes Formation;

		/// <summary>
		/// Makes the low texture memory message appear at most once; after that HasEnoughMemory
		/// returns false without a prompt.
		/// </summary>
		private bool memoryWarningShown;
		private bool isDisposed;
		/// <summary>
		/// True only while Dispose runs; together with isDisposed it makes DrawBoardImage return
		/// early, so no caption is drawn with fonts that are being disposed.
		/// </summary>
		private bool isDisposing;
		/// <summary>
		/// Number of boards enqueued for loading in the current batch: the step from 0 to 1 raises
		/// WorkStarted, ReportBoardLoaded divides by it, and ClearLoadedBoards sets it back to 0.
		/// </summary>
		private int pendingBoardsCount;
		/// <summary>
		/// Fraction of the current batch already loaded, e.g. 3 loaded boards out of 4 pending
		/// gives 0.75.
		/// </summary>
		private float progress;
		/// <summary>
		/// Extension filters passed to LoadFromFileList when a folder board reads its files.
		/// </summary>
		private string[] supportedExtensions;
		private Color titleColor;
		private Color subtitleColor;
		private Color infoColor;
		private Font titleFont;
		private Font textFont;
		private StringFormat titleFormat;
		private StringFormat textFormat;
		/// <summary>
		/// Worker of the current transfer; the UI thread joins it after the modal progress form has
		/// closed.
		/// </summary>
		private Thread transferThread;
		private ProgressForm progressForm;
		/// <summary>
		/// Boards whose captions must be redrawn later; OnUpdateBoards redraws them when the list
		/// raises its Update event, so handlers can queue a board instead of drawing at once.
		/// </summary>
		private OnIdleUpdateList<Board> boardsToUpdate;
		/// <summary>
		/// Redraws the focused search board every updateInterval milliseconds; AddImageBoard starts
		/// it and the search completed and aborted handlers stop it.
		/// </summary>
		private System.Timers.Timer refreshTimer;
		/// <summary>
		/// Board of the image entry last passed to AddImageBoard; the search result and progress
		/// handlers write into this board.
		/// </summary>
		private Board focusedBoard;
		/// <summary>
		/// Search progress from 0 to 1; the bar is drawn only while the value lies strictly between
		/// the two.
		/// </summary>
		private float searchProgress;
		private bool isShuttingDown;
		private bool progressFormCreated;
		/// <summary>
		/// Set by the progress form's cancel request, checked once per thumbnail by the transfer
		/// loop and set back to false by EndTransfer.
		/// </summary>
		private bool transferCancelled;
		/// <summary>
		/// While true, the album and image event handlers return at once, so changes made here
		/// during a drop are not applied to the boards a second time.
		/// </summary>
		private bool updatesSuspended;
		private bool applyInitialFormation = true;
		/// <summary>
		/// Links each board to its navigation items: a folder stored as a full path string, an
		/// Album or an ImageEntry. IsFolderBoard, IsAlbumBoard and IsImageBoard read the board's
		/// kind from the type of these items.
		/// </summary>
		private BoardMap boardMap = new BoardMap();
		/// <summary>
		/// Queue for the loading threads; its completed, aborted and exception events decide
		/// whether loaded boards reach the scene.
		/// </summary>
		private ThreadQueueManager threadQueue = new ThreadQueueManager(1);
		/// <summary>
		/// Boards loaded by queued threads but not yet added to the scene.
		/// </summary>
		private List<Board> loadedBoards = new List<Board>();
		/// <summary>
		/// Default board size; all caption positions, sizes and font sizes are fractions of it.
		/// </summary>
		private Size boardSize = new Size(512, 512);
		private int updateInterval = 100;
		/// <summary>
		/// Thumbnails picked by the last cut or copy, waiting for a paste.
		/// </summary>
		private ReferencedThumbnailCollection referencedThumbnails = new ReferencedThumbnailCollection();
		/// <summary>
		/// True for copy and false for cut; ClearReferences sets it back to true.
		/// </summary>
		private bool copyMode = true;

		/// <summary>
		/// The steps only wire up state: the extension list, the queue events, the fonts, the idle
		/// list and the timer. All of them must exist before any board is loaded or drawn.
		/// </summary>
		public ShowroomController()
		{
			supportedExtensions = Dranefen.General.MainApplication.Configuration.GetSupportedImageFilesExtensions(
				TextHelpers.DecodeBase64Text("KgAuAA=="), string.Empty);
			InitializeThreadQueue();
			InitializeTextStyles();
			InitializeUpdateList();
			InitializeTimer();
		}

		#region Events

		public event EventHandler WorkStarted;
		public event ProgressEventHandler ProgressChanged;
		public event EventHandler WorkCompleted;
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Each Raise method passes this controller as the sender, whatever sender it was given.
		/// </summary>
		private void RaiseWorkStarted(object sender, EventArgs e)
		{
			if (WorkStarted != null)
				WorkStarted(this, e);
		}

		private void RaiseProgressChanged(object sender, ProgressEventArgs e)
		{
			if (ProgressChanged != null)
				ProgressChanged(this, e);
		}

		private void RaiseWorkCompleted(object sender, EventArgs e)
		{
			if (WorkCompleted != null)
				WorkCompleted(this, e);
		}

		private void RaiseSelectionChanged(object sender, EventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}
		#endregion

		/// <summary>
		/// Last value computed by ReportBoardLoaded for the current loading batch.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float Progress
		{
			get { return progress; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Board FocusedBoard
		{
			get { return focusedBoard; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposingState
		{
			get { return isDisposing; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposedState
		{
			get { return isDisposed; }
		}

		#region Properties that affects others

		/// <summary>
		/// The font sizes derive from the board height, so setting a new size rebuilds the text
		/// styles. Captions already drawn stay as they are until they are redrawn.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size BoardSize
		{
			get { return boardSize; }
			set
			{
				boardSize = value;
				InitializeTextStyles();
			}
		}

		#endregion

		#region Configuration Properties

		/// <summary>
		/// These options read and write the static ShowroomPanel configuration, so they are shared
		/// and not stored per controller.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CheckAvailableMemoryOption
		{
			get { return Dranefen.Showroom.ShowroomPanel.Configuration.CheckAvailableMemory; }
			set { Dranefen.Showroom.ShowroomPanel.Configuration.CheckAvailableMemory = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CheckBoardsCountOption
		{
			get { return Dranefen.Showroom.ShowroomPanel.Configuration.CheckBoardsCount; }
			set { Dranefen.Showroom.ShowroomPanel.Configuration.CheckBoardsCount = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int BoardsCountLimitOption
		{
			get { return Dranefen.Showroom.ShowroomPanel.Configuration.BoardsCountLimit; }
			set { Dranefen.Showroom.ShowroomPanel.Configuration.BoardsCountLimit = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int AvailableMemoryLimitOption
		{
			get { return Dranefen.Showroom.ShowroomPanel.Configuration.AvailableMemoryLimit; }
			set { Dranefen.Showroom.ShowroomPanel.Configuration.AvailableMemoryLimit = value; }
		}

		#endregion

		#region UpdateInterval

		public int GetUpdateInterval()
		{
			return updateInterval;
		}

		/// <summary>
		/// Updates the running timer too; before InitializeTimer has run, the stored value is what
		/// the timer will use.
		/// </summary>
		public void SetUpdateInterval(int value)
		{
			updateInterval = value;

			if (refreshTimer != null)
				refreshTimer.Interval = value;
		}
		#endregion

		#region InitializeTextStyles
		/// <summary>
		/// Sets the colours, fonts and string formats used by DrawBoardImage. Font sizes scale with
		/// the board height, e.g. a height of 512 gives 512 / 25.6 = 20 for the title and 512 /
		/// 51.2 = 10 for the other text.
		/// </summary>
		private void InitializeTextStyles()
		{
			titleColor = Color.White;
			subtitleColor = Color.White;
			infoColor = Color.FromArgb(150, 150, 150);
			// A static default shared by every Fontexer: black at alpha 128, which is half
			// transparent.
			Fontexer.DefaultShadowColor = Color.FromArgb(128, Color.Black);

			// Create fonts
			titleFont = new Font(
				TextHelpers.DecodeBase64Text(""), (int)(BoardSize.Height / 25.6), FontStyle.Bold | FontStyle.Italic);

			textFont = new Font(
				TextHelpers.DecodeBase64Text("QwBlAG4AdAB1AHIAeQAgAEcAbwB0AGgAaQBjAA=="),
				(int)(BoardSize.Height / 51.2), FontStyle.Bold);

			// Create string formats
			titleFormat = new StringFormat();
			// Aligns the title to the top of its rectangle.
			titleFormat.LineAlignment = StringAlignment.Near;
			textFormat = new StringFormat();
		}
		#endregion

		#region InitializeComponent: Queued Thread Manager ...

		/// <summary>
		/// Subscribes to the queue's completion, abort and exception events, which drive the
		/// loading flow below.
		/// </summary>
		private void InitializeThreadQueue()
		{
			threadQueue.AllThreadsAborted += OnAllThreadsAborted;
			threadQueue.AllThreadsCompleted += OnAllThreadsCompleted;
			threadQueue.ThreadThrewException += OnThreadThrewException;
		}
		#endregion

		#region AddFolder, AddAlbum

		/// <summary>
		/// Check if the indicated folder is loaded in the showroom.
		/// </summary>
		/// <param name="path">
		/// Full path to the folder to be checked.</param>
		public bool IsDirectoryLoaded(string path)
		{
			// Folders are mapped by DirectoryInfo.FullName, so the path is made absolute first; a
			// relative path resolves against the current directory.
			DirectoryInfo directory = new DirectoryInfo(path);

			return boardMap.ContainsItem(directory.FullName);
		}

		/// <summary>
		/// Check if the indicated album exists in the showroom.
		/// </summary>
		/// <param name="album">Album to be checked if it is loaded in the showroom.
		/// </param>
		public bool ContainsAlbum(Album album)
		{
			return boardMap.ContainsItem(album);
		}

		/// <summary>
		/// Check if the indicated image entry exists in the showroom.
		/// </summary>
		/// <param name="image">Image entry to be checked if it is loaded in the
		/// showroom.</param>
		public bool ContainsImage(ImageEntry image)
		{
			return boardMap.ContainsItem(image);
		}

		/// <summary>
		/// Check if the indicated board is attached to a navigation object.
		/// </summary>
		/// <param name="board">Board to be checked.</param>
		public bool ContainsBoard(Board board)
		{
			return boardMap.ContainsBoard(board);
		}

		/// <summary>
		/// Gets the folder path of the indicated board.
		/// </summary>
		/// <param name="board">Board attached to the folder path that you want to
		/// retrieve.</param>
		public string GetBoardPath(Board board)
		{
			// Throws when the board is not mapped. When the board's first item is not a string,
			// the as cast yields null.
			if (!ContainsBoard(board))
				throw new Exception(TextHelpers.DecodeBase64Text(""));

			return boardMap.GetFirstItem(board) as string;
		}

		/// <summary>
		/// Gets the album associated to the indicated board.
		/// </summary>
		/// <param name="board">Board attached to the album that you want to get.
		/// </param>
		public Album GetBoardAlbum(Board board)
		{
			if (!ContainsBoard(board))
				throw new Exception(TextHelpers.DecodeBase64Text(""));

			// Null when the board's first item is not an Album.
			return boardMap.GetFirstItem(board) as Album;
		}

		/// <summary>
		/// Gets the image entry associated to the indicated board.
		/// </summary>
		/// <param name="board">Board attached to the image entry that you
		/// want to get.</param>
		public ImageEntry GetBoardImage(Board board)
		{
			if (!ContainsBoard(board))
				throw new Exception(TextHelpers.DecodeBase64Text(""));

			// Null when the board's first item is not an ImageEntry.
			return boardMap.GetFirstItem(board) as ImageEntry;
		}

		/// <summary>
		/// Gets the board associated to the specified navigation object.
		/// </summary>
		/// <param name="data">Object that you will search.</param>
		public Board GetBoardFromItem(object data)
		{
			// Looks up the board for any mapped item: a folder full path, an Album or an
			// ImageEntry.
			return boardMap.GetBoard(data);
		}

		/// <summary>
		/// Adds the images contained in the specified folder to the showroom's
		/// boards collection.
		/// </summary>
		/// <param name="path">Path of the directory that contains the images
		/// to add.</param>
		public void LoadFolder(string path)
		{
			// Loads through the thread queue.
			LoadFolderBoard(path, true);
		}

		/// <summary>
		/// Allows to indicate if you want to create a thread to load the folder.
		/// </summary>
		/// <param name="path">Path of the directory that contains the
		/// images to add.</param>
		/// <param name="useThreadsForLoading">States whether a thread must be used
		/// for adding the images of the board.</param>
		public void LoadFolderBoard(string path, bool useThreadsForLoading)
		{
			// A folder that is already loaded only gets focus, and a failed memory check adds
			// nothing. Otherwise the board is mapped first and its images are loaded either on a
			// queue thread or at once, in which case the board joins the scene right away.
			if (!Directory.Exists(path))
				throw new Exception(
					TextHelpers.DecodeBase64Text("UABhAHQAaAAgAG4AbwB0ACAAZQB4AGkAcwB0AHMALgA="));

			DirectoryInfo directory = new DirectoryInfo(path);

			if (boardMap.ContainsItem(directory.FullName)) {
				Board existing = boardMap.GetBoard(directory.FullName);

				existing.Focus();
				return;
			}

			if (!HasEnoughMemory())
				return;

			Board board = new Board(this);
			// Mapping comes before loading, because AddFolderBoard finds the board again through
			// its full path.
			boardMap.Attach(board, directory.FullName);

			if (useThreadsForLoading) {
				// WorkStarted is raised only when a new batch begins, e.g. three folders loaded
				// one after another raise it once and set the counter to 3.
				if (pendingBoardsCount == 0)
					RaiseWorkStarted(this, EventArgs.Empty);

				pendingBoardsCount++;

				threadQueue.EnqueueThread(new QueuedThreadStart(LoadFolderThread),
					new object[] { directory.FullName });
			}
			else
				AddFolderBoard(directory.FullName, false);
		}

		/// <summary>
		/// Adds the images contained in the specified album to the showroom's
		/// boards collection.
		/// </summary>
		/// <param name="album">Album that contains the images to add.</param>
		public void LoadAlbum(Album album)
		{
			// Loads through the thread queue.
			LoadAlbumBoard(album, true);
		}

		/// <summary>
		/// Allows to indicate if you want to create a thread to load the album.
		/// </summary>
		/// <param name="album">Album that contains the images to add.</param>
		/// <param name="useThreadsForLoading">States whether a thread must be used
		/// for adding the images of the board.</param>
		public void LoadAlbumBoard(Album album, bool useThreadsForLoading)
		{
			// Same flow as LoadFolderBoard, keyed by the Album itself. AttachAlbumHandlers runs
			// only here, when the album gets its board.
			if (boardMap.ContainsItem(album)) {
				Board existing = boardMap.GetBoard(album);

				existing.Focus();
				return;
			}

			if (!HasEnoughMemory())
				return;

			Board board = new Board(this);
			boardMap.Attach(board, album);
			AttachAlbumHandlers(album);

			if (useThreadsForLoading) {
				if (pendingBoardsCount == 0)
					RaiseWorkStarted(this, EventArgs.Empty);

				pendingBoardsCount++;

				threadQueue.EnqueueThread(new QueuedThreadStart(LoadAlbumThread),
					new object[] { album });
			}
			else
				AddAlbumBoard(album, false);
		}

		/// <summary>
		/// Adds a board for the specified image entry to the showroom's boards
		/// collection.
		/// </summary>
		/// <param name="image">Image entry that the board shows.</param>
		/// <param name="replaceExisting">States whether an existing board of the
		/// image entry must be reused.</param>
		/// <param name="subtitle">Subtitle of the board.</param>
		public void AddImageBoard(ImageEntry image, bool replaceExisting, string subtitle)
		{
			// The image entry must not be null. With replaceExisting, the board already mapped to
			// the entry is cleared and reused. Otherwise any old mapping is dropped and a new
			// board joins the scene.
			if (image == null)
				throw new Exception(TextHelpers.DecodeBase64Text("UwBlAGEAcgBjAGgAIABwAGEAbgBlAGwAIABjAGEAbgBuAG8AdAAgAGIAZQAgAG4AdQBsAGwALgA="));

			Board board = null;

			if (replaceExisting && boardMap.ContainsItem(image)) {
				board = boardMap.GetBoard(image);
				board.Thumbnails.Clear();
			}
			else {
				// When the entry was mapped before, its handlers are still attached, so only the
				// mapping is removed; handlers are attached only for an entry seen for the first
				// time, which keeps them from being attached twice.
				if (boardMap.ContainsItem(image))
					boardMap.RemoveItem(image);
				else
					AttachImageHandlers(image);

				board = new Board(this);
				boardMap.Attach(board, image);

				base.Boards.Add(board);
			}

			board.Title = TextHelpers.DecodeBase64Text("UwBlAGEAcgBjAGgAIABSAGUAcwB1AGwAdABzAA==");
			board.Subtitle = subtitle;

			// The search handlers and the refresh timer all write into focusedBoard, so it must
			// point at this board before the search reports anything.
			focusedBoard = board;
			focusedBoard.Focus();

			DrawBoardImage(board, BoardKind.Search);

			// Keeps redrawing the caption so the progress bar moves, until OnSearchCompleted or
			// OnSearchAborted stops the timer.
			refreshTimer.Start();
		}
		#endregion

		#region RefreshBoard

		/// <summary>
		/// Reloads the board attached to the specified folder path.
		/// </summary>
		/// <param name="path">Folder path that identifies the board.</param>
		public void ReloadBoardByPath(string path)
		{
			// The path is looked up exactly as given, without being made absolute, so it must
			// match the stored full path.
			if (boardMap.ContainsItem(path))
				ReloadBoard(boardMap.GetBoard(path));
			else
				throw new Exception(TextHelpers.DecodeBase64Text("RABpAHIAZQBjAHQAbwByAHkAIABuAG8AdAAgAGUAeABpAHMAdABzACAAaQBuACAAcwBoAG8AdwByAG8AbwBtAC4A"));
		}

		/// <summary>
		/// Reloads the specified board, when it is a folder board.
		/// </summary>
		/// <param name="board">Board to be refreshed.</param>
		public void ReloadBoard(Board board)
		{
			// Only folder boards are reloaded; for album and image boards this does nothing. The
			// folder is read again into the emptied thumbnail list.
			if (IsFolderBoard(board)) {
				board.Thumbnails.Clear();

				ApplyFolderToBoard(GetBoardPath(board), board);
			}
		}
		#endregion

		#region RemoveBoards

		/// <summary>
		/// Removes the board of the indicated folder.
		/// </summary>
		/// <param name="path">The folder whose board must be removed from the
		/// showroom.</param>
		public void RemoveFolder(string path)
		{
			// The path is made absolute so it matches the stored key.
			DirectoryInfo directory = new DirectoryInfo(path);
			string fullPath = directory.FullName;

			if (!boardMap.ContainsItem(fullPath))
				throw new Exception(
					TextHelpers.DecodeBase64Text("RABpAHIAZQBjAHQAbwByAHkAIABuAG8AdAAgAGUAeABpAHMAdABzACAAaQBuACAAcwBoAG8AdwByAG8AbwBtAC4A"));

			RemoveBoard(boardMap.GetBoard(fullPath));
		}

		/// <summary>
		/// Removes the board of the indicated album.
		/// </summary>
		/// <param name="album">The Album whose board must be removed from the
		/// showroom.</param>
		public void RemoveAlbum(Album album)
		{
			// Throws when the album has no board.
			if (boardMap.ContainsItem(album) == true) {
				Board board = boardMap.GetBoard(album);
				RemoveBoard(board);
			}
			else
				throw new Exception(TextHelpers.DecodeBase64Text(""));
		}

		/// <summary>
		/// Removes the board of the indicated image entry.
		/// </summary>
		/// <param name="image">The image entry whose board must be removed from
		/// the showroom.</param>
		public void RemoveImage(ImageEntry image)
		{
			// Throws when the entry has no board.
			if (boardMap.ContainsItem(image) == true) {
				Board board = boardMap.GetBoard(image);
				RemoveBoard(board);
			}
			else
				throw new Exception(TextHelpers.DecodeBase64Text("UwBlAGEAcgBjAGgAIABwAGEAbgBlAGwAIABuAG8AdAAgAGUAeABpAHMAdABzACAAaQBuACAAcwBoAG8AdwByAG8AbwBtAC4A"));
		}

		/// <summary>
		/// Detaches the indicated Board from its navigation object and removes it
		/// from the showroom.
		/// </summary>
		/// <param name="board">The Board to be removed.</param>
		public void RemoveBoard(Board board)
		{
			// An image board stops reporting results and progress before it is detached, so no
			// handler writes into a board that is being removed.
			if (IsImageBoard(board)) {
				ImageEntry image = GetBoardImage(board);
				image.SetReportResults(false);
				image.SetReportProgress(false);
			}

			// Detaching comes before removal from the scene. RemoveOrphanReferences then drops cut
			// or copy references whose board is no longer in the scene.
			DetachBoard(board);

			if (base.Boards.Contains(board))
				base.Boards.Remove(board);

			RemoveOrphanReferences();
		}

		#endregion

		#region AbortAll

		/// <summary>
		/// Stop all threads, removes all the boards and clears the showroom.
		/// </summary>
		public void ResetShowroom()
		{
			// Threads are aborted and awaited first, so no loader adds to the map while it is
			// being emptied.
			threadQueue.Abort(AbortMethods.AbortThreads);
			threadQueue.WaitUntilAllThreadsCompleted();

			base.Boards.Clear();

			// Every mapped board is disposed, including boards loaded by threads that never
			// reached the scene.
			foreach (KeyValuePair<Board, List<object>> pair in boardMap)
				pair.Key.Dispose();

			boardMap.Clear();
		}

		/// <summary>
		/// Stop all threads.
		/// </summary>
		public void AbortAllQueuedThreads()
		{
			AbortQueuedThreads(AbortMethods.AbortThreads);
		}

		public void AbortQueuedThreads(AbortMethods mode)
		{
			threadQueue.Abort(mode);
		}

		internal void BeginShutdown()
		{
			// isShuttingDown keeps OnAllThreadsAborted from raising WorkCompleted.
			isShuttingDown = true;
			AbortQueuedThreads(AbortMethods.MakeInactiveThreads);
		}

		/// <summary>
		/// Redraws the board attached to the specified folder path.
		/// </summary>
		/// <param name="folderPath">The full path that identifies the board.</param>
		public void RefreshBoardByPath(string folderPath)
		{
			// Always drawn with the folder icon. A path with no board gives no mapped board, and
			// DrawBoardImage then returns.
			Board board = boardMap.GetBoard(folderPath);

			DrawBoardImage(board, BoardKind.Folder);
		}

		/// <summary>
		/// Redraws the board attached to the specified album.
		/// </summary>
		/// <param name="album">The Album that identifies the board.</param>
		public void RefreshBoardByAlbum(Album album)
		{
			Board board = boardMap.GetBoard(album);

			DrawBoardImage(board, BoardKind.Album);
		}

		/// <summary>
		/// Redraws the specified board.
		/// </summary>
		/// <param name="board">The Board to be redrawn.</param>
		public void RefreshBoard(Board board)
		{
			// UpdateBoardImage picks the kind from the board's mapped items.
			UpdateBoardImage(board);
		}
		#endregion

		#region UpdateDirectoryBoard
		public void RenameFolderBoard(string oldPath, string newPath)
		{
			// Unknown old paths are ignored. The caption takes the new name and path, the map key
			// moves from oldPath to newPath as given, and the redraw is queued.
			if (IsDirectoryLoaded(oldPath)) {
				DirectoryInfo directory = new DirectoryInfo(newPath);
				Board board = GetBoardFromItem(oldPath);
				board.Title = directory.Name;
				board.Subtitle = directory.FullName;
				boardMap.Relink(oldPath, newPath);

				boardsToUpdate.Add(board);
			}
		}
		#endregion

		#region Loading threads

		/// <summary>
		/// Runs on a queue thread; Parameters is the object array given when the work was enqueued.
		/// </summary>
		private void LoadFolderThread(QueuedThreadState state)
		{
			string path = state.Parameters[0] as string;
			AddFolderBoard(path, true);
		}

		private void LoadAlbumThread(QueuedThreadState state)
		{
			Album album = state.Parameters[0] as Album;
			AddAlbumBoard(album, true);
		}

		/// <summary>
		/// Boards loaded before the abort are unmapped and disposed without ever being shown, then
		/// the batch counters are reset. WorkCompleted is skipped during shutdown.
		/// </summary>
		private void OnAllThreadsAborted(object sender, EventArgs e)
		{
			DisposeLoadedBoards();
			ClearLoadedBoards();

			if (!isShuttingDown)
				RaiseWorkCompleted(this, EventArgs.Empty);
		}

		private void OnAllThreadsCompleted(object sender, EventArgs e)
		{
			// The queue may raise this off the UI thread, so BeginInvoke moves the scene changes
			// onto the control's thread without blocking the caller.
			BeginInvoke(new MethodInvoker(delegate {
			AddLoadedBoards();
			}));
		}

		private void OnThreadThrewException(object sender, QueuedThreadExceptionEventArgs e)
		{
			string message = TextHelpers.DecodeBase64Text("QQBuACAAZQByAHIAbwByACAAbwBjAGMAdQByAHIAZQBkACAAdwBoAGkAbABlACAAdAByAHkAaQBuAGcAIAB0AG8AIABhAGQAZAAgAGEAIABiAG8AYQByAGQAIAB0AG8AIAB0AGgAZQAgAHMAaABvAHcAcgBvAG8AbQA6AA0ACgANAAoA");

			// Rethrows the loader's failure with a prefix added to its message, keeping the
			// original as the inner exception.
			throw new Exception(message + e.Exception.Message, e.Exception);
		}

		private void AddFolderBoard(string path, bool loadedByThread)
		{
			// Throws when the folder no longer exists by the time the load runs.
			if (!Directory.Exists(path))
				throw new Exception(TextHelpers.DecodeBase64Text("UABhAHQAaAAgAG4AbwB0ACAAZQB4AGkAcwB0AHMALgA="));

			// The board was mapped by LoadFolderBoard under this same full path. It starts with
			// Alpha 0.
			Board board = boardMap.GetBoard(path);
			board.Alpha = 0;

			ApplyFolderToBoard(path, board);

			// A queued load only records the board; AddLoadedBoards adds it to the scene on the UI
			// thread once the whole batch is done.
			if (loadedByThread) {
				ReportBoardLoaded(board);
				return;
			}

			base.Boards.Add(board);
		}

		private void AddAlbumBoard(Album album, bool loadedByThread)
		{
			if (album == null)
				throw new Exception(TextHelpers.DecodeBase64Text("QQBsAGIAdQBtACAAYwBhAG4AbgBvAHQAIABiAGUAIABuAHUAbABsAC4A"));

			Board board = boardMap.GetBoard(album);
			board.Title = album.Title;
			board.Subtitle = album.Description;
			board.Alpha = 0;
			// Identifier holds the album index here, while folder boards hold their full path
			// there.
			board.Identifier = album.Index;

			album.Images.ValidateList();

			foreach (string imagePath in album.Images)
				board.Thumbnails.Add(new Thumbnail(board.Thumbnails, imagePath));

			// Positions are computed once, after all thumbnails are in.
			board.Thumbnails.RepositionWithoutAnimation();

			DrawBoardImage(board, BoardKind.Album);

			if (loadedByThread) {
				ReportBoardLoaded(board);
				return;
			}

			base.Boards.Add(board);
		}

		/// <summary>
		/// Called once per finished queued load. For example, the second board of a batch of 4
		/// gives 2 / 4 = 0.5.
		/// </summary>
		private void ReportBoardLoaded(Board board)
		{
			loadedBoards.Add(board);

			progress = (float)loadedBoards.Count / pendingBoardsCount;

			RaiseProgressChanged(this, new ProgressEventArgs(progress));
		}

		private void AddLoadedBoards()
		{
			// Boards enter the scene in the order their loads finished.
			foreach (Board board in loadedBoards)
				base.Boards.Add(board);

			// The configured formation is applied only after the first batch; later batches keep
			// whatever formation is current.
			if (applyInitialFormation) {
				applyInitialFormation = false;
				base.Boards.Formation = Formation;
			}

			// Resetting the counter lets the next load raise WorkStarted again.
			ClearLoadedBoards();
			RaiseWorkCompleted(this, EventArgs.Empty);
		}

		private void DisposeLoadedBoards()
		{
			foreach (Board board in loadedBoards) {
				boardMap.RemoveBoard(board);
				Memory.DisposeObject(board);
			}
		}

		private void ClearLoadedBoards()
		{
			loadedBoards.Clear();
			pendingBoardsCount = 0;
		}
		#endregion

		#region Board detaching

		private void DetachBoard(Board board)
		{
			// The kind is read from the map, so handlers are detached and an image search is
			// aborted before the board leaves the map.
			if (IsAlbumBoard(board))
				DetachAlbumHandlers(GetBoardAlbum(board));
			else if (IsImageBoard(board)) {
				ImageEntry image = GetBoardImage(board);
				image.Abort();
				DetachImageHandlers(image);
			}

			if (boardMap.ContainsBoard(board))
				boardMap.RemoveBoard(board);
		}

		protected override void OnBoardRemoved(object sender, BoardEventArgs e)
		{
			// Every board removed from the scene is detached and disposed here before the base
			// class handles the event.
			DetachBoard(e.Board);
			e.Board.Dispose();

			base.OnBoardRemoved(sender, e);
		}
		#endregion

		#region Memory check

		private bool HasEnoughMemory()
		{
			// Returns true when checking is off or available memory meets the limit. For example,
			// with a limit of 64 and 40 available it returns false, and the warning appears the
			// first time only.
			if (!CheckAvailableMemoryOption)
				return true;

			int availableMemory = Device.AvailableTextureMemory;

			if (availableMemory >= AvailableMemoryLimitOption)
				return true;

			if (!memoryWarningShown) {
				string text = TextHelpers.DecodeBase64Text("WQBvAHUAcgAgAGcAcgBhAHAAaABpAGMAcwAgAGMAYQByAGQAIABpAHMAIAByAHUAbgBuAGkAbgBnACAAbwB1AHQAIABvAGYAIAB2AGkAZABlAG8AIABtAGUAbQBvAHIAeQAuAA==");
				string caption = TextHelpers.DecodeBase64Text("TwB1AHQAIABvAGYAIABWAGkAZABlAG8AIABNAGUAbQBvAHIAeQA=");

				// When the dialog returns OKAll, memory checking is switched off for later loads.
				if (MsgBox.Show(text, caption, MessageBoxButtons.OK, TextHelpers.DecodeBase64Text(""), false, true,
						null, MessageBoxIcon.Exclamation, this) == DialogResultType.OKAll)
					CheckAvailableMemoryOption = false;

				memoryWarningShown = true;
			}

			return false;
		}
		#endregion

		#region Board types

		/// <summary>
		/// Resets the caption texts from the directory and reads its files with the supported
		/// extension filters.
		/// </summary>
		private void ApplyFolderToBoard(string path, Board board)
		{
			DirectoryInfo directory = new DirectoryInfo(path);

			board.Title = directory.Name;
			board.Subtitle = directory.FullName;
			board.Identifier = directory.FullName;

			board.Thumbnails.LoadFromFileList(directory.FullName, supportedExtensions);
			board.Thumbnails.RepositionWithoutAnimation();

			DrawBoardImage(board, BoardKind.Folder);
		}

		/// <summary>
		/// A board counts as a folder board when any of its mapped items is a string; the checks
		/// below work the same way for Album and ImageEntry.
		/// </summary>
		public bool IsFolderBoard(Board board)
		{
			if (!boardMap.ContainsBoard(board))
				return false;

			foreach (object item in boardMap.GetItems(board)) {
				if (item is string)
					return true;
			}

			return false;
		}

		public bool IsAlbumBoard(Board board)
		{
			if (!boardMap.ContainsBoard(board))
				return false;

			foreach (object item in boardMap.GetItems(board)) {
				if (item is Album)
					return true;
			}

			return false;
		}

		public bool IsImageBoard(Board board)
		{
			if (!boardMap.ContainsBoard(board))
				return false;

			foreach (object item in boardMap.GetItems(board)) {
				if (item is ImageEntry)
					return true;
			}

			return false;
		}
		#endregion

		#region Navigation object handlers

		private void OnImageRemoved(object sender, ImagePathEventArgs e)
		{
			// The sender is the mapped album or image entry. Only the thumbnails of this path on
			// the sender's board are removed, because AllThumbnails can hold the same path on
			// other boards.
			if (updatesSuspended)
				return;

			List<Thumbnail> thumbnails = Thumbnail.AllThumbnails.GetThumbnail(e.GetImagePath());
			Board board = boardMap.GetBoard(sender);

			foreach (Thumbnail thumbnail in thumbnails) {
				if (thumbnail.Board == board)
					board.Thumbnails.Remove(thumbnail);
			}
		}

		private void OnImageAdded(object sender, ImagePathEventArgs e)
		{
			if (updatesSuspended)
				return;

			// Appends a thumbnail for the new path to the sender's board.
			Board board = boardMap.GetBoard(sender);

			board.Thumbnails.Add(new Thumbnail(board.Thumbnails, e.GetImagePath()));
		}

		private void OnImagesCleared(object sender, EventArgs e)
		{
			if (updatesSuspended)
				return;

			Board board = boardMap.GetBoard(sender);
			board.Thumbnails.Clear();

			// The caption is queued and redrawn later, not at once.
			boardsToUpdate.Add(boardMap.GetBoard(sender));
		}

		private void OnAlbumChanged(object sender, EventArgs e)
		{
			if (updatesSuspended)
				return;

			Album album = sender as Album;
			// Copies the album's title and description onto its board and queues a caption redraw.
			Board board = boardMap.GetBoard(sender);

			board.Title = album.Title;
			board.Subtitle = album.Description;

			boardsToUpdate.Add(board);
		}

		private void OnSearchCompleted(object sender, EventArgs e)
		{
			// A value of 1 hides the progress bar; the final caption is drawn through
			// SetFocusedBoardTitle.
			searchProgress = 1f;
			refreshTimer.Stop();

			SetFocusedBoardTitle(TextHelpers.DecodeBase64Text(""));
		}

		private void OnSearchAborted(object sender, EventArgs e)
		{
			searchProgress = 1f;
			refreshTimer.Stop();

			SetFocusedBoardTitle(TextHelpers.DecodeBase64Text(""));
		}

		private void OnSearchResult(object sender, SearchResultEventArgs e)
		{
			// Each result becomes a thumbnail on the focused board.
			focusedBoard.Thumbnails.Add(
				new Thumbnail(focusedBoard.Thumbnails, e.CurrentFile.Filename.FullName),
				false, false, -1, false);
		}

		private void OnSearchProgress(object sender, SearchProgressEventArgs e)
		{
			searchProgress = e.Progress;

			// Progress is shown as a whole percentage, e.g. 0.437 becomes 43.
			focusedBoard.Title = string.Format(TextHelpers.DecodeBase64Text(""), (int)(e.Progress * 100f));
		}
		#endregion

		#region Refresh timer

		private void InitializeTimer()
		{
			refreshTimer = new System.Timers.Timer();
			refreshTimer.Interval = updateInterval;
			refreshTimer.Elapsed += OnRefreshTimerElapsed;
			// With SynchronizingObject set, Elapsed is marshalled to this control's thread, so
			// drawing runs on the UI thread.
			refreshTimer.SynchronizingObject = this;
		}

		private void OnRefreshTimerElapsed(object sender, ElapsedEventArgs e)
		{
			DrawBoardImage(focusedBoard, BoardKind.Search);
		}

		private void SetFocusedBoardTitle(string title)
		{
			focusedBoard.Title = title;

			DrawBoardImage(focusedBoard, BoardKind.Search);
		}
		#endregion

		#region Board image drawing

		/// <summary>
		/// Truncates toward zero, e.g. 512 times 0.0390625 gives 20.
		/// </summary>
		private int Scale(int value, float factor)
		{
			return (int)(value * factor);
		}

		private Point ScalePoint(Size size, PointF factors)
		{
			return new Point(Scale(size.Width, factors.X), Scale(size.Height, factors.Y));
		}

		private Size ScaleSize(Size size, PointF factors)
		{
			return new Size(Scale(size.Width, factors.X), Scale(size.Height, factors.Y));
		}

		/// <summary>
		/// Turns fractions of the board size into pixels, e.g. (0.0390625, 0.01953125) on 512 by
		/// 512 gives (20, 10).
		/// </summary>
		private Point GetBoardPoint(float x, float y)
		{
			return ScalePoint(boardSize, new PointF(x, y));
		}

		private Size GetBoardSize(float width, float height)
		{
			return ScaleSize(boardSize, new PointF(width, height));
		}

		private void UpdateBoardImage(Board board)
		{
			// The kind is chosen in the order folder, album, image, so a board mapped to several
			// kinds takes the first match.
			if (IsFolderBoard(board))
				DrawBoardImage(board, BoardKind.Folder);
			else if (IsAlbumBoard(board))
				DrawBoardImage(board, BoardKind.Album);
			else if (IsImageBoard(board))
				DrawBoardImage(board, BoardKind.Search);
			else
				DrawBoardImage(board, BoardKind.Unknown);
		}

		private void DrawBoardImage(Board board, BoardKind kind)
		{
			// Nothing is drawn during or after disposal, or for a board that is not in the map.
			if (IsDisposingState || IsDisposedState)
				return;

			if (!boardMap.ContainsBoard(board))
				return;

			Fontexer fontexer = new Fontexer();
			int firstThumbnail, lastThumbnail, thumbnailsInLevel;
			GetThumbnailRange(board, out firstThumbnail, out lastThumbnail, out thumbnailsInLevel);

			string title, subtitle;
			GetBoardTexts(board, out title, out subtitle);

			// The title takes the top band: it starts at about 4 percent across and 2 percent down
			// and is about 7 percent of the board high.
			fontexer.Texts.Add(new Fontexer.TextProperties(title, titleFont, titleColor,
				new Rectangle(GetBoardPoint(0.0390625f, 0.01953125f), GetBoardSize(0.95703125f, 0.068359375f)),
				titleFormat));

			fontexer.Texts.Add(new Fontexer.TextProperties(subtitle, textFont, subtitleColor,
				new Rectangle(GetBoardPoint(0.1171875f, 0.07421875f), GetBoardSize(0.8496094f, 0.038f))));

			string info = string.Empty;

			// The info line shows the thumbnail count and the one-based current and last level
			// numbers, or a fixed text when the board is empty.
			if (board.Thumbnails.Count != 0)
				info = string.Format(
					TextHelpers.DecodeBase64Text("ewAwAH0AIABpAG0AYQBnAGUAcwAgACgAUABhAGcAZQAgAHsAMQB9ACAAbwBmACAAewAyAH0AKQA="),
					board.Thumbnails.Count, board.ThumbnailsLevel + 1, board.MaxThumbnailsLevel + 1);
			else
				info = string.Format(TextHelpers.DecodeBase64Text("RQBtAHAAdAB5AA=="));

			fontexer.Texts.Add(new Fontexer.TextProperties(info, textFont, infoColor,
				new Rectangle(GetBoardPoint(0.1171875f, 0.1015625f), GetBoardSize(0.9765625f, 0.0390625f))));

			// Only the caption strip above the thumbnail area is drawn, with ThumbsArea.Top as a
			// fraction of the height; e.g. 0.25 of 512 gives a strip 128 pixels high.
			Size imageSize = new Size(BoardSize.Width, (int)(BoardSize.Height * board.ThumbsArea.Top));
			Bitmap textImage = fontexer.GetTextImage(imageSize);

			using (Graphics graphics = Graphics.FromImage(textImage)) {
				using Bitmap icon = GetKindIcon(kind);

				graphics.DrawImage(icon,
					new Rectangle(GetBoardPoint(0.048828125f, 0.078125f), GetBoardSize(0.0625f, 0.0625f)));

				DrawSearchProgress(graphics, board, kind);
			}

			// The bitmap is handed to the board and turned into its texture before being disposed
			// here.
			board.TextImage = textImage;
			board.UpdateTextTexture();

			textImage.Dispose();
		}

		/// <summary>
		/// Each call returns an icon that the caller disposes.
		/// </summary>
		private Bitmap GetKindIcon(BoardKind kind)
		{
			switch (kind) {
				case BoardKind.Folder:
					return Resources.FolderBoardIcon();
				case BoardKind.Album:
					return Resources.AlbumBoardIcon();
				case BoardKind.Search:
					return Resources.SearchBoardIcon();
				default:
					return Resources.UnknownBoardIcon();
			}
		}

		private void DrawSearchProgress(Graphics graphics, Board board, BoardKind kind)
		{
			// The bar is drawn only on search boards while a search is running, that is when
			// progress lies strictly between 0 and 1.
			if (kind != BoardKind.Search)
				return;

			if (!(searchProgress < 1f) || !(searchProgress > 0f))
				return;

			// On a 512 board the frame sits at (256, 17) with size 204 by 20; at progress 0.5 the
			// filled part is 102 pixels wide.
			Rectangle frame = new Rectangle(GetBoardPoint(0.5f, 0.035f), GetBoardSize(0.4f, 0.04f));
			Rectangle bar = new Rectangle(frame.Location,
				new Size((int)(frame.Width * searchProgress), frame.Height));

			using (SolidBrush brush = new SolidBrush(Color.FromArgb(50, Color.White))) graphics.FillRectangle(brush, bar);
			using (Pen pen = new Pen(Color.FromArgb(100, Color.White), 3f)) graphics.DrawRectangle(pen, frame);
		}

		private void GetBoardTexts(Board board, out string title, out string subtitle)
		{
			// Folder and album boards take their texts from the folder or album each time they are
			// drawn; other boards use the stored Title and Subtitle.
			if (IsFolderBoard(board)) {
				DirectoryInfo directory = new DirectoryInfo(GetBoardPath(board));
				title = directory.Name;
				subtitle = directory.FullName;
				return;
			}

			if (IsAlbumBoard(board)) {
				Album album = GetBoardAlbum(board);
				title = album.Title;
				subtitle = album.Description;
				return;
			}

			title = board.Title;
			subtitle = board.Subtitle;
		}

		private void GetThumbnailRange(Board board, out int first, out int last, out int count)
		{
			// A level holds Columns times Rows thumbnails and levels count from 0, while first is
			// one-based. For example, 4 by 3 at level 2 with 30 thumbnails gives first 25 and last
			// 36, clipped to 30, so count becomes 30 minus 24, which is 6.
			count = board.Columns * board.Rows;
			first = board.ThumbnailsLevel * count + 1;
			last = (board.ThumbnailsLevel + 1) * count;

			if (last > board.Thumbnails.Count) {
				last = board.Thumbnails.Count;
				count = last - count * board.ThumbnailsLevel;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The flag is set before anything is freed, so drawing triggered during disposal
			// returns early. isDisposed is set only after base.Dispose.
			isDisposing = true;

			Memory.DisposeObject(titleFont);
			Memory.DisposeObject(textFont);
			Memory.DisposeObject(titleFormat);
			Memory.DisposeObject(textFormat);
			Memory.DisposeObject(refreshTimer);

			base.Dispose(disposing);

			isDisposed = true;
			isDisposing = false;
		}

		#region Thumbnails changes

		protected override void OnThumbnailsCountChanged(object sender, BoardEventArgs e)
		{
			base.OnThumbnailsCountChanged(sender, e);

			// A count change queues the redraw, while a level change below redraws at once.
			boardsToUpdate.Add(e.Board);
		}

		protected override void OnThumbnailsLevelChanged(object sender, BoardEventArgs e)
		{
			base.OnThumbnailsLevelChanged(sender, e);

			UpdateBoardImage(e.Board);
		}

		protected override void OnThumbnailsInLevelCountChanged(object sender, BoardEventArgs e)
		{
			base.OnThumbnailsInLevelCountChanged(sender, e);

			boardsToUpdate.Add(e.Board);
		}
		#endregion

		#region Mouse cursor

		public void UpdateMouseCursor()
		{
			// The cursor is chosen in this order: dragging, lasso, then hover.
			if (base.IsDragging) {
				UpdateDragCursor();
				return;
			}

			if (base.IsLassoing) {
				Cursor = CustomCursors.Cross;
				return;
			}

			UpdateHoverCursor();
		}

		private void UpdateHoverCursor()
		{
			if (base.CameraControlMode) {
				Cursor = CustomCursors.CameraOffset;
				return;
			}

			if (base.CurrentHoverItem == null) {
				Cursor = CustomCursors.Default;
				return;
			}

			// Only Shift alone matches; Shift together with another modifier falls through to the
			// board and thumbnail cursors.
			if (ModifierKeys == Keys.Shift) {
				Cursor = CustomCursors.RotateThumbnailsLevel;
				return;
			}

			if (base.CurrentHoverItem is Board)
				Cursor = CustomCursors.OnBoard;
			else
				Cursor = CustomCursors.OnThumbnail;
		}

		private void UpdateDragCursor()
		{
			if (base.CurrentHoverItem == null) {
				Cursor = CustomCursors.CantMove;
				return;
			}

			Board board = null;

			// Any hovered item that is not a Board is taken to be a Thumbnail, and its board is
			// the drop target.
			if (base.CurrentHoverItem is Board)
				board = base.CurrentHoverItem as Board;
			else {
				Thumbnail thumbnail = base.CurrentHoverItem as Thumbnail;
				board = thumbnail.Board;
			}

			// Folder targets show a copy or move cursor depending on the base copy mode, album
			// targets an add cursor, and any other board shows that it cannot move.
			if (IsFolderBoard(board)) {
				Cursor = base.CopyMode ? CustomCursors.CopyToDirectory : CustomCursors.MoveToDirectory;
				return;
			}

			if (IsAlbumBoard(board)) {
				Cursor = CustomCursors.AddToAlbum;
				return;
			}

			Cursor = CustomCursors.CantMove;
		}

		protected override void OnMouseMove(object sender, ItemEventArgs e)
		{
			UpdateMouseCursor();

			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// A click or a lasso (on mouse up), or a key such as Ctrl+A or Ctrl+D (on key up), may have
		/// changed the selected thumbnails.
		/// </summary>
		protected override void OnMouseUp(object sender, ItemEventArgs e)
		{
			base.OnMouseUp(sender, e);
			RaiseSelectionChanged(this, EventArgs.Empty);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			RaiseSelectionChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Drag and drop

		private void CreateProgressForm()
		{
			// The form is created once and reused for every transfer; its cancel request sets
			// transferCancelled.
			progressForm = new ProgressForm();
			progressForm.CancelRequested += OnProgressFormCancelled;

			progressFormCreated = true;
		}

		protected override void OnThumbnailsDropped(object sender, ThumbnailsDropEventArgs e)
		{
			base.OnThumbnailsDropped(sender, e);

			// -1 means the drop landed on the board itself and not on a thumbnail.
			int position = -1;

			if (e.DestinationThumbnail != null)
				position = e.DestinationThumbnail.Index;

			ThumbnailDrop drop = new ThumbnailDrop(e.DraggedItems, e.DestinationBoard, position, base.CopyMode);
			ProcessDrop(drop);
		}

		private void ProcessDrop(ThumbnailDrop drop)
		{
			// Both flags stay set for the whole drop and are cleared on both return paths.
			Dranefen.Showroom.ShowroomPanel.WorkingOnFiles = true;
			updatesSuspended = true;

			if (!progressFormCreated)
				CreateProgressForm();

			if (drop.GetDestinationBoard() == null) {
				Dranefen.Showroom.ShowroomPanel.WorkingOnFiles = false;
				updatesSuspended = false;
				return;
			}

			// Null when the thumbnails come from more than one board.
			Board sourceBoard = GetSourceBoard(drop.GetDraggedThumbnails());

			// Moving thumbnails within one board reorders them. Any other drop goes to a transfer
			// chosen by the destination's kind, and an image board as destination does nothing.
			// For example, cut and paste on the same board reorders, while copy and paste on the
			// same board goes to a transfer.
			if (!drop.GetCopyMode() && sourceBoard != null && sourceBoard == drop.GetDestinationBoard())
				ReorderThumbnails(drop);
			else if (IsFolderBoard(drop.GetDestinationBoard()))
				TransferToFolder(drop);
			else if (IsAlbumBoard(drop.GetDestinationBoard()))
				TransferToAlbum(drop);

			Dranefen.Showroom.ShowroomPanel.WorkingOnFiles = false;
			updatesSuspended = false;
		}

		private void ReorderThumbnails(ThumbnailDrop drop)
		{
			// Repositioning is held back while thumbnails move and done once afterwards.
			drop.GetDestinationBoard().Thumbnails.SuspendReposition();

			if (IsFolderBoard(drop.GetDestinationBoard()))
				ReorderFolderThumbnails(drop);
			else if (IsAlbumBoard(drop.GetDestinationBoard()))
				ReorderAlbumThumbnails(drop);

			drop.GetDestinationBoard().Thumbnails.ResumeReposition(true);
		}

		private void ReorderFolderThumbnails(ThumbnailDrop drop)
		{
			// A drop on the board itself leaves the order unchanged.
			if (drop.GetDestinationPosition() == -1)
				return;

			// Throws if the destination board is no longer mapped, before any thumbnail moves.
			GetBoardPath(drop.GetDestinationBoard());

			int count = drop.GetDraggedThumbnails().Count;

			for (int i = 0; i < count; i++) {
				Thumbnail thumbnail = drop.GetDraggedThumbnails()[i];

				thumbnail.MoveToBoard(drop.GetDestinationBoard(), drop.GetDestinationPosition());
			}
		}

		private void ReorderAlbumThumbnails(ThumbnailDrop drop)
		{
			if (drop.GetDestinationPosition() == -1)
				return;

			Album album = GetBoardAlbum(drop.GetDestinationBoard());
			int count = drop.GetDraggedThumbnails().Count;

			for (int i = 0; i < count; i++) {
				Thumbnail thumbnail = drop.GetDraggedThumbnails()[i];
				string imagePath = thumbnail.Info.FullName;

				SuspendUpdates();

				// The album list changes first, with updates suspended so the album's remove and
				// add events don't change the board as well; then the thumbnail moves.
				album.Images.Remove(imagePath);
				album.Images.Insert(drop.GetDestinationPosition(), imagePath);

				thumbnail.MoveToBoard(drop.GetDestinationBoard(), drop.GetDestinationPosition());

				ResumeUpdates();
			}
		}

		private void TransferToFolder(ThumbnailDrop drop)
		{
			string folderPath = GetBoardPath(drop.GetDestinationBoard());
			Thumbnail firstThumbnail = drop.GetDraggedThumbnails()[0];
			string description;

			// The description is the file name for one thumbnail, otherwise the count followed by
			// a fixed text.
			if (drop.GetDraggedThumbnails().Count == 1)
				description = firstThumbnail.Info.Name;
			else
				description = drop.GetDraggedThumbnails().Count + TextHelpers.DecodeBase64Text("IABpAG0AYQBnAGUAcwA=");

			// The action name and verb depend on copy mode and appear in the confirmation and
			// progress texts.
			drop.SetActionName(drop.GetCopyMode() ? TextHelpers.DecodeBase64Text("QwBvAHAAeQA=") : TextHelpers.DecodeBase64Text("TQBvAHYAZQA="));
			drop.SetActionVerbName(drop.GetCopyMode() ? TextHelpers.DecodeBase64Text("QwBvAHAAeQBpAG4AZwA=") : TextHelpers.DecodeBase64Text(""));

			if (!ConfirmTransfer(drop.GetActionName(), description, folderPath))
				return;

			// The worker starts before the form is shown and waits until the form is created.
			transferThread = new Thread(new ParameterizedThreadStart(TransferToFolderThread));
			transferThread.Start(drop);

			progressForm.Text = string.Format(
				TextHelpers.DecodeBase64Text("ewAwAH0AIAAnAHsAMQB9ACcAIAB0AG8AIAAnAHsAMgB9ACcA"),
				drop.GetActionVerbName(), description,
				TextHelpers.DecodeBase64Text("IgA=") + folderPath + TextHelpers.DecodeBase64Text("IgA="));
			// Blocks until EndTransfer closes the form through InvokeManager; Join then makes sure
			// the worker has finished.
			progressForm.ShowDialog(this);

			transferThread.Join();
		}

		private void TransferToAlbum(ThumbnailDrop drop)
		{
			// Same flow as TransferToFolder, with the album title as the destination.
			Album album = GetBoardAlbum(drop.GetDestinationBoard());
			Thumbnail firstThumbnail = drop.GetDraggedThumbnails()[0];
			string description;

			if (drop.GetDraggedThumbnails().Count == 1)
				description = firstThumbnail.Info.Name;
			else
				description = drop.GetDraggedThumbnails().Count + TextHelpers.DecodeBase64Text("IABpAG0AYQBnAGUAcwA=");

			drop.SetActionName(TextHelpers.DecodeBase64Text("QQBkAGQA"));
			drop.SetActionVerbName(TextHelpers.DecodeBase64Text(""));

			if (!ConfirmTransfer(drop.GetActionName(), description, album.Title))
				return;

			transferThread = new Thread(new ParameterizedThreadStart(TransferToAlbumThread));
			transferThread.Start(drop);

			progressForm.Text = string.Format(
				TextHelpers.DecodeBase64Text("QQBkAGQAaQBuAGcAIAAnAHsAMAB9ACcAIAB0AG8AIAAnAHsAMQB9ACcA"),
				description, album.Title);
			progressForm.ShowDialog(this);

			transferThread.Join();
		}

		private void TransferToAlbumThread(object state)
		{
			// The modal form is shown only after this thread starts, so the thread polls every 10
			// ms until the form exists.
			while (!progressForm.Created)
				Thread.Sleep(10);

			ThumbnailDrop drop = state as ThumbnailDrop;
			BeginTransfer(drop);

			Album album = GetBoardAlbum(drop.GetDestinationBoard());
			bool warnDuplicates = true;
			int processed = 0;

			foreach (Thumbnail thumbnail in drop.GetDraggedThumbnails()) {
				if (transferCancelled)
					break;

				// Thumbnails already on the destination board are skipped but still counted as
				// processed.
				if (thumbnail.Board != drop.GetDestinationBoard()) {
					progressForm.SetStatus(string.Format(
						TextHelpers.DecodeBase64Text("ewAwAH0AIAB7ADEAfQAgAHQAbwAgACcAewAyAH0AJwA="),
						drop.GetActionVerbName(), thumbnail.Info.Name, album.Title));

					if (album.Images.Contains(thumbnail.Info.FullName)) {
						// Paths already in the album are not added again; the duplicate message
						// appears until the user chooses not to see it again.
						if (warnDuplicates)
							ShowAlreadyExists(thumbnail.Info.Name, album.Title, out warnDuplicates);
					}
					else if (!drop.GetCopyMode() && IsAlbumBoard(thumbnail.Board)) {
						Album sourceAlbum = GetBoardAlbum(thumbnail.Board);

						SuspendUpdates();

						album.Images.Add(thumbnail.Info.FullName);
						sourceAlbum.Images.Remove(thumbnail.Info.FullName);
						thumbnail.MoveToBoard(drop.GetDestinationBoard(), drop.GetDestinationPosition());

						ResumeUpdates();
					}
					else {
						album.Images.Add(thumbnail.Info.FullName);
						thumbnail.CopyToBoard(drop.GetDestinationBoard(), drop.GetDestinationPosition());
					}
				}

				processed++;
				// For example, 2 of 8 thumbnails processed gives 0.25. After a cancel the loop
				// stops, and EndTransfer still runs.
				progressForm.SetProgress((float)processed / drop.GetDraggedThumbnails().Count);
			}

			EndTransfer(drop);
		}

		private void BeginTransfer(ThumbnailDrop drop)
		{
			drop.GetDestinationBoard().Thumbnails.SuspendReposition();
		}

		private void EndTransfer(ThumbnailDrop drop)
		{
			// Repositions the destination once, closes the form from this worker thread through
			// InvokeManager and clears the cancel flag for the next transfer.
			drop.GetDestinationBoard().Thumbnails.ResumeReposition(true);

			InvokeManager.CloseForm(progressForm);
			transferCancelled = false;
		}

		private void OnProgressFormCancelled(object sender, EventArgs e)
		{
			transferCancelled = true;
		}

		private bool ConfirmTransfer(string action, string items, string destination)
		{
			// When prompting is off, every transfer is confirmed at once.
			if (!Dranefen.Showroom.ShowroomPanel.Configuration.AskTransferFiles)
				return true;

			string text = string.Format(
				TextHelpers.DecodeBase64Text("ewAwAH0AIAB7ADEAfQAgAHQAbwAgACcAewAyAH0AJwA/AA=="),
				action, items, destination);

			DialogResultType result = MsgBox.Show(text, action, MessageBoxButtons.YesNo,
				TextHelpers.DecodeBase64Text("RABvAG4AJwB0ACAAYQBzAGsAIABtAGUAIABhAGcAYQBpAG4A"), false,
				Dranefen.Showroom.ShowroomPanel.Configuration.AskTransferFiles, null,
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, this);

			// YesToAll and NoToAll both turn prompting off, but NoToAll still refuses this
			// transfer.
			if (result == DialogResultType.YesToAll || result == DialogResultType.NoToAll)
				Dranefen.Showroom.ShowroomPanel.Configuration.AskTransferFiles = false;

			return result == DialogResultType.Yes || result == DialogResultType.YesToAll;
		}

		private void AskOverwrite(FileInfo file, out bool overwrite, out bool applyToAll)
		{
			overwrite = false;
			applyToAll = false;

			string text = string.Format(
				TextHelpers.DecodeBase64Text("QQAgAGYAaQBsAGUAIAB3AGkAdABoACAAdABoAGUAIABuAGEAbQBlACAAJwB7ADAAfQAnACAAYQBsAHIAZQBhAGQAeQAgAGUAeABpAHMAdABzACAAaQBuACAAJwB7ADEAfQAnAC4ADQAKAA0ACgBXAG8AdQBsAGQAIAB5AG8AdQAgAGwAaQBrAGUAIAB0AG8AIABvAHYAZQByAHcAcgBpAHQAZQA/AA=="),
				file.Name, file.Directory.FullName);

			DialogResultType result = MsgBox.Show(text, TextHelpers.DecodeBase64Text("TwB2AGUAcgB3AHIAaQB0AGUA"),
				MessageBoxButtons.YesNo, TextHelpers.DecodeBase64Text("QQBwAHAAbAB5ACAAZgBvAHIAIABhAGwAbAA="), false, true,
				null, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, this);

			// Any result other than these four leaves both outputs false.
			switch (result) {
				case DialogResultType.Yes:
					overwrite = true;
					break;
				case DialogResultType.YesToAll:
					overwrite = true;
					applyToAll = true;
					break;
				case DialogResultType.No:
					overwrite = false;
					break;
				case DialogResultType.NoToAll:
					overwrite = false;
					applyToAll = true;
					break;
			}
		}

		private void ShowTransferError(Exception exception, string fileName)
		{
			string text = string.Format(
				TextHelpers.DecodeBase64Text("QQBuACAAZQByAHIAbwByACAAbwBjAGMAdQByAGUAZAAgAHcAaABpAGwAZQAgAHQAcgB5AGkAbgBnACAAdABvACAAdAByAGEAbgBzAGYAZQByACAAewAwAH0ALgANAAoADQAKAHsAMQB9AA=="),
				fileName, exception.Message);

			MsgBox.Show(text, TextHelpers.DecodeBase64Text("RQByAHIAbwByAA=="), MessageBoxButtons.OK, MessageBoxIcon.Hand, this);
		}

		private void ShowAlreadyExists(string fileName, string albumTitle, out bool showAgain)
		{
			string text = string.Format(
				TextHelpers.DecodeBase64Text("ewAwAH0AIABhAGwAcgBlAGEAZAB5ACAAZQB4AGkAcwB0AHMAIABpAG4AIAAiAHsAMQB9ACIALgA="),
				fileName, albumTitle);

			// showAgain becomes false only when the dialog returns OKAll.
			showAgain = !(MsgBox.Show(text, TextHelpers.DecodeBase64Text(""), MessageBoxButtons.OK,
				TextHelpers.DecodeBase64Text("RABvAG4AJwB0ACAAcwBoAG8AdwAgAG0AZQAgAGEAZwBhAGkAbgA="), false, true,
				null, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, this) == DialogResultType.OKAll);
		}

		private Board GetSourceBoard(ReferencedThumbnailCollection thumbnails)
		{
			Board board = null;

			// Returns the one board all thumbnails share. Mixed boards give null, and so does an
			// empty collection.
			foreach (Thumbnail thumbnail in thumbnails) {
				if (board != null && board != thumbnail.Board)
					return null;

				board = thumbnail.Board;
			}

			return board;
		}
		#endregion

		#region Idle updates

		private void InitializeUpdateList()
		{
			boardsToUpdate = new OnIdleUpdateList<Board>();
			boardsToUpdate.Update += OnUpdateBoards;
		}

		private void OnUpdateBoards(object sender, EventArgs e)
		{
			// Redraws each queued board, choosing its kind from the map.
			foreach (Board board in boardsToUpdate)
				UpdateBoardImage(board);
		}
		#endregion

		#region Boards persistence

		public void LoadItems(string[] items)
		{
			LoadItemsFromPairs(items, null);
		}

		public void LoadItemsFromPairs(string[] items, AlbumsList albums)
		{
			// Items come as pairs of kind and value, as written by GetBoardKeys. Folder pairs load
			// only if the folder still exists, and album pairs need the albums list and an index
			// inside it.
			if (items == null)
				return;

			for (int i = 0; i < items.Length; i += 2) {
				string kind = items[i];
				string value = items[i + 1];

				if (kind == null)
					continue;

				if (kind == TextHelpers.DecodeBase64Text("MAA=")) {
					if (Directory.Exists(value))
						LoadFolder(value);
				}
				else if (kind == TextHelpers.DecodeBase64Text("MQA=")) {
					if (albums == null)
						continue;

					int index = -1;
					// An index that does not parse is skipped.
					if (!int.TryParse(value, out index)) continue;

					if (index != -1 && index < albums.Count) {
						Album album = albums[index];

						if (album != null)
							LoadAlbum(album);
					}
				}
			}
		}

		public string[] GetBoardKeys()
		{
			List<string> keys = new List<string>();

			// Writes a kind marker and a value for each folder or album board, in scene order;
			// image boards are not saved. For example, one folder board and one album board give
			// four strings.
			foreach (Board board in base.Boards) {
				if (IsFolderBoard(board)) {
					keys.Add(TextHelpers.DecodeBase64Text("MAA="));
					keys.Add(GetBoardPath(board));
				}
				else if (IsAlbumBoard(board)) {
					keys.Add(TextHelpers.DecodeBase64Text("MQA="));
					keys.Add(GetBoardAlbum(board).Index.ToString());
				}
			}

			string[] result = new string[keys.Count];
			keys.CopyTo(result);

			return result;
		}
		#endregion

		#region Cut, copy and paste

		public bool IsCopyMode()
		{
			return copyMode;
		}

		public bool IsReferenceSetEmpty()
		{
			return referencedThumbnails.Count == 0;
		}

		public void PasteOnBoard(Board board)
		{
			PasteOnThumbnail(board, null);
		}

		public void PasteOnThumbnail(Board board, Thumbnail thumbnail)
		{
			if (board == null || referencedThumbnails.Count == 0)
				return;

			// Without a target thumbnail, the drop has no position, which is -1.
			int position = thumbnail == null ? -1 : thumbnail.Index;

			ThumbnailDrop drop = new ThumbnailDrop(referencedThumbnails, board, position, copyMode);
			// Cut marks are removed before the drop runs. CompleteDrop then clears the references
			// and raises SelectionChanged.
			SetCutMarks(false);

			ProcessDrop(drop);
			CompleteDrop();
		}

		public void SetCopyMode(bool copy)
		{
			// Old references are released without raising the event, so SelectionChanged below is
			// raised only once.
			ClearReferences(false);

			copyMode = copy;
			// Takes a snapshot of the current selection; a cut marks these thumbnails.
			referencedThumbnails = new ReferencedThumbnailCollection(base.SelectedThumbnails);
			SetCutMarks(!copy);

			base.UpdateScene();
			RaiseSelectionChanged(this, EventArgs.Empty);
		}

		public void CompleteDrop()
		{
			ClearReferences(true);
		}

		private void ClearReferences(bool notify)
		{
			// An empty set returns at once, without redraw or event.
			if (referencedThumbnails.Count == 0)
				return;

			SetCutMarks(false);
			referencedThumbnails.Clear();
			copyMode = true;

			base.UpdateScene();

			if (notify)
				RaiseSelectionChanged(this, EventArgs.Empty);
		}

		private void SetCutMarks(bool marked)
		{
			foreach (Thumbnail thumbnail in referencedThumbnails)
				thumbnail.MarkCut = marked;
		}

		private void RemoveOrphanReferences()
		{
			int i = 0;

			// The index moves on only when a thumbnail is kept, because removing one shifts the
			// next into the same slot.
			while (i < referencedThumbnails.Count) {
				Thumbnail thumbnail = referencedThumbnails[i];

				if (base.Boards.Contains(thumbnail.Board)) {
					i++;
				}
				else {
					Thumbnail orphan = referencedThumbnails[i];
					referencedThumbnails.Remove(ref orphan);
				}
			}
		}

		public void DeleteThumbnail(Thumbnail thumbnail)
		{
			DeleteThumbnail(thumbnail, true);
		}

		public void DeleteReferencedThumbnails(ReferencedThumbnailCollection thumbnails)
		{
			// Asks once for the whole set. It then iterates over a copy, so the loop is unaffected
			// if the given collection changes as thumbnails are deleted.
			if (thumbnails == null || thumbnails.Count == 0)
				return;

			string text = string.Format(TextHelpers.DecodeBase64Text(""), thumbnails.Count);

			if (MsgBox.Show(text, TextHelpers.DecodeBase64Text(""), MessageBoxButtons.YesNo, MessageBoxIcon.Question, this)
					== DialogResultType.Yes) {
				ReferencedThumbnailCollection thumbnailsCopy = new ReferencedThumbnailCollection(thumbnails);

				foreach (Thumbnail thumbnail in thumbnailsCopy)
					DeleteThumbnail(thumbnail, false);
			}
		}

		private void ShowDeleteError(Exception exception, string fileName)
		{
			string text = string.Format(
				TextHelpers.DecodeBase64Text("QQBuACAAZQByAHIAbwByACAAbwBjAGMAdQByAGUAZAAgAHcAaABpAGwAZQAgAHQAcgB5AGkAbgBnACAAdABvACAAZABlAGwAZQB0AGUAIAB7ADAAfQAuAA0ACgANAAoAewAxAH0A"),
				fileName, exception.Message);

			MsgBox.Show(text, TextHelpers.DecodeBase64Text("RQByAHIAbwByAA=="), MessageBoxButtons.OK, MessageBoxIcon.Hand, this);
		}

		public void SuspendUpdates()
		{
			// Makes the album and image event handlers ignore events until ResumeUpdates.
			updatesSuspended = true;
		}

		public void ResumeUpdates()
		{
			updatesSuspended = false;
		}
		#endregion

		#region Nested types

		/// <summary>
		/// Holds one drop or paste. The dragged thumbnails are copied when it is built, so later
		/// changes to the source collection don't affect it. copyMode stays false unless a
		/// constructor sets it, and the action names are filled in by the transfer methods.
		/// </summary>
		private class ThumbnailDrop
		{
			private ReferencedThumbnailCollection draggedThumbnails;
			private Board destinationBoard;
			private int destinationPosition;
			private bool copyMode;
			private string actionVerbName = string.Empty;
			private string actionName = string.Empty;

			public ThumbnailDrop(ReferencedThumbnailCollection collection, Board destinationBoard, int position)
			{
				draggedThumbnails = new ReferencedThumbnailCollection(collection);
				this.destinationBoard = destinationBoard;
				destinationPosition = position;
			}

			public ThumbnailDrop(string actionName, string actionVerbName, ReferencedThumbnailCollection collection,
				Board destinationBoard, int position)
				: this(collection, destinationBoard, position)
			{
				this.actionName = actionName;
				this.actionVerbName = actionVerbName;
			}

			public ThumbnailDrop(string actionName, string actionVerbName, ReferencedThumbnailCollection collection,
				Board destinationBoard, int position, bool copyMode)
				: this(actionName, actionVerbName, collection, destinationBoard, position)
			{
				this.copyMode = copyMode;
			}

			public ThumbnailDrop(ReferencedThumbnailCollection collection, Board destinationBoard, int position,
				bool copyMode)
				: this(collection, destinationBoard, position)
			{
				this.copyMode = copyMode;
			}

			public string GetActionVerbName()
			{
				return actionVerbName;
			}

			public void SetActionVerbName(string value)
			{
				actionVerbName = value;
			}

			public string GetActionName()
			{
				return actionName;
			}

			public void SetActionName(string value)
			{
				actionName = value;
			}

			public Board GetDestinationBoard()
			{
				return destinationBoard;
			}

			public ReferencedThumbnailCollection GetDraggedThumbnails()
			{
				return draggedThumbnails;
			}

			public int GetDestinationPosition()
			{
				return destinationPosition;
			}

			public bool GetCopyMode()
			{
				return copyMode;
			}
		}

		/// <summary>
		/// Decides which icon a caption shows and whether the search progress bar is drawn.
		/// </summary>
		private enum BoardKind
		{
			Folder = 0,
			Album = 1,
			Search = 2,
			Unknown = 3,
		}
		#endregion
	}
}
