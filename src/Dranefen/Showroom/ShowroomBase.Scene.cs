using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace Dranefen.Showroom
{
	/// <summary>
	/// A 3D scene of boards full of thumbnails, drawn on a device of its own. Mouse events are
	/// picked against the scene and reported with the item under the cursor.
	/// </summary>
	public partial class ShowroomBase
	{
		/// <summary>
		/// Thickness of a board.
		/// </summary>
		public const float BoardDepth = 0.1f;

		/// <summary>
		/// Thumbnail textures made at most in one drawing of the scene.
		/// </summary>
		private const int TextureLoadsPerScene = 8;

		/// <summary>
		/// Set from disposal on: picks find nothing and the scene is no longer drawn.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Set once the device and the meshes exist.
		/// </summary>
		private bool initialized;

		/// <summary>
		/// The device.
		/// </summary>
		private Device device;

		/// <summary>
		/// The board mesh, BoardWidth x BoardHeight x BoardDepth, shared by all boards.
		/// </summary>
		private Mesh boardMesh;

		/// <summary>
		/// The thumbnail mesh, a unit box scaled by each thumbnail's world matrix.
		/// </summary>
		private Mesh thumbnailMesh;

		/// <summary>
		/// The drag timer, moving the dragged thumbnails towards the cursor.
		/// </summary>
		private Timer dragTimer;

		/// <summary>
		/// Set by StartDrag: the next drag tick visits every dragged thumbnail.
		/// </summary>
		private bool dragStarted;

		/// <summary>
		/// Set while thumbnails are dragged: each mouse move also moves them.
		/// </summary>
		internal bool dragging;

		/// <summary>
		/// The last cursor position.
		/// </summary>
		private int mouseX;
		private int mouseY;

		private EventHandler<ItemEventArgs> itemMouseClick;
		private EventHandler<ItemEventArgs> itemMouseDoubleClick;
		private EventHandler<ItemEventArgs> itemMouseMove;
		private EventHandler<ItemEventArgs> itemMouseDown;
		private EventHandler<ItemEventArgs> itemMouseUp;
		private EventHandler<ItemEventArgs> itemMouseWheel;

		private readonly BoardCollection boards;
		private readonly ReferencedThumbnailCollection draggedItems = new ReferencedThumbnailCollection();
		private readonly Camera camera = new Camera();
		private readonly Timer animationTimer = new Timer();
		private float boardWidth = 4f;
		private float boardHeight = 4f;
		private MultisampleType multiSample;
		private Thumbnail hoverThumbnail;
		private bool texturesPending;
		private Form fullScreenForm;
		private Control fullScreenControl;
		private Control fullScreenParent;
		private int fullScreenIndex;
		private DockStyle fullScreenDock;

		public ShowroomBase()
		{
			SetStyle(ControlStyles.Selectable, true);
			BackColor = Color.Black;
			boards = new BoardCollection(this);
			dragTimer = new Timer();
			dragTimer.Interval = 20;
			dragTimer.Tick += DragThumbnails;
			animationTimer.Interval = 20;
			animationTimer.Tick += OnAnimationTick;
			MaximalBoardRatio = 2f;
			ImagePreviewSize = 256;
		}

		public event EventHandler<ItemEventArgs> ItemMouseClick
		{
			add { itemMouseClick += value; }
			remove { itemMouseClick -= value; }
		}

		public event EventHandler<ItemEventArgs> ItemMouseDoubleClick
		{
			add { itemMouseDoubleClick += value; }
			remove { itemMouseDoubleClick -= value; }
		}

		public event EventHandler<ItemEventArgs> ItemMouseMove
		{
			add { itemMouseMove += value; }
			remove { itemMouseMove -= value; }
		}

		public event EventHandler<ItemEventArgs> ItemMouseDown
		{
			add { itemMouseDown += value; }
			remove { itemMouseDown -= value; }
		}

		public event EventHandler<ItemEventArgs> ItemMouseUp
		{
			add { itemMouseUp += value; }
			remove { itemMouseUp -= value; }
		}

		public event EventHandler<ItemEventArgs> ItemMouseWheel
		{
			add { itemMouseWheel += value; }
			remove { itemMouseWheel -= value; }
		}

		public event ContextItemEventHandler GeneralContextMenuShow;
		public event ContextItemEventHandler BoardContextMenuShow;
		public event ContextItemEventHandler ThumbnailContextMenuShow;
		public event EventHandler<BoardEventArgs> BoardInserted;
		public event EventHandler<BoardEventArgs> BoardRemoved;
		public event EventHandler<BoardEventArgs> FocusedBoardChanged;
		public event EventHandler<BoardEventArgs> BoardSelectionChanged;
		public event EventHandler<BoardStateEventArgs> BoardStateChanged;
		public event EventHandler<BoardEventArgs> ThumbnailsCountChanged;
		public event EventHandler<BoardEventArgs> ThumbnailsLevelChanged;
		public event EventHandler<BoardEventArgs> ThumbnailsInLevelCountChanged;
		public event EventHandler FullScreenChanged;

		public BoardCollection Boards
		{
			get { return boards; }
		}

		/// <summary>
		/// The thumbnails being dragged, with world positions.
		/// </summary>
		public ReferencedThumbnailCollection DraggedItems
		{
			get { return draggedItems; }
		}

		public Camera CurrentCamera
		{
			get { return camera; }
		}

		/// <summary>
		/// The device; null until the control's window exists.
		/// </summary>
		public Device Device
		{
			get { return device; }
		}

		public float BoardWidth
		{
			get { return boardWidth; }
		}

		public float BoardHeight
		{
			get { return boardHeight; }
		}

		public ShowroomMenuStrip GeneralContextMenu { get; set; }

		public ShowroomMenuStrip BoardContextMenu { get; set; }

		public ShowroomMenuStrip ThumbnailContextMenu { get; set; }

		public bool ShowSkyBox { get; set; }

		/// <summary>
		/// Multisampling of the back buffer; setting it resets the device.
		/// </summary>
		public MultisampleType MultiSample
		{
			get { return multiSample; }
			set
			{
				multiSample = value;
				if (initialized) device.Reset(GetPresentParameters());
			}
		}

		/// <summary>
		/// Whether FitBoardsAspectRatio widens the boards to the view's aspect ratio.
		/// </summary>
		public bool FitBoardsWidthToScreen { get; set; }

		/// <summary>
		/// The largest width over height a fitted board takes.
		/// </summary>
		public float MaximalBoardRatio { get; set; }

		/// <summary>
		/// Whether the thumbnail under the cursor is shown enlarged.
		/// </summary>
		public bool ShowImagePreview { get; set; }

		/// <summary>
		/// The larger side of the enlarged thumbnail, in pixels.
		/// </summary>
		public int ImagePreviewSize { get; set; }

		public bool IsFullScreen
		{
			get { return fullScreenForm != null; }
		}

		/// <summary>
		/// Whether a board, a thumbnail or the camera is still moving.
		/// </summary>
		public bool IsAnimating
		{
			get
			{
				if (camera.IsAnimating) return true;
				foreach (Board board in boards)
				{
					if (board.IsAnimating) return true;
					foreach (Thumbnail thumbnail in board.Thumbnails) if (thumbnail.IsAnimating) return true;
				}
				return false;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (initialized) return;
			device = new Device(Handle, GetPresentParameters());
			camera.AspectRatio = (float)device.Viewport.Width / device.Viewport.Height;
			CreateMeshes();
			initialized = true;
			animationTimer.Start();
			boards.Layout(false);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (!initialized) return;
			device.Reset(GetPresentParameters());
			camera.AspectRatio = (float)device.Viewport.Width / device.Viewport.Height;
			if (FitBoardsWidthToScreen) FitBoardsAspectRatio();
			else UpdateScene();
		}

		private PresentParameters GetPresentParameters()
		{
			PresentParameters parameters = new PresentParameters();
			parameters.BackBufferWidth = Math.Max(1, ClientSize.Width);
			parameters.BackBufferHeight = Math.Max(1, ClientSize.Height);
			parameters.Multisample = multiSample;
			return parameters;
		}

		private void CreateMeshes()
		{
			if (boardMesh != null) boardMesh.Dispose();
			if (thumbnailMesh != null) thumbnailMesh.Dispose();
			boardMesh = Mesh.CreateBox(device, boardWidth, boardHeight, BoardDepth);
			thumbnailMesh = Mesh.CreateBox(device, 1, 1, 1);
		}

		/// <summary>
		/// Gives the boards the view's aspect ratio (at most MaximalBoardRatio) when
		/// FitBoardsWidthToScreen is set, else makes them square, and lays everything out again.
		/// </summary>
		public void FitBoardsAspectRatio()
		{
			float ratio = FitBoardsWidthToScreen ? Math.Min(MaximalBoardRatio, camera.AspectRatio) : 1f;
			boardWidth = boardHeight * ratio;
			if (initialized) CreateMeshes();
			foreach (Board board in boards) board.Thumbnails.RepositionWithoutAnimation();
			boards.Layout(false);
		}

		/// <summary>
		/// Makes the meshes and thumbnail textures again and lays everything out.
		/// </summary>
		public void Rebuild()
		{
			foreach (Board board in boards)
			{
				foreach (Thumbnail thumbnail in board.Thumbnails) thumbnail.RemoveTexture();
			}
			FitBoardsAspectRatio();
		}

		private void OnAnimationTick(object sender, EventArgs e)
		{
			int now = Environment.TickCount;
			bool changed = camera.Animate(now);
			for (int i = 0; i < boards.Count; i++)
			{
				Board board = boards[i];
				changed |= board.Animate(now);
				for (int j = 0; j < board.Thumbnails.Count; j++) changed |= board.Thumbnails[j].Animate(now);
			}
			if (changed || texturesPending || camera.SwingEnabled) UpdateScene();
		}

		/// <summary>
		/// Draws the scene: the sky box, each board with its text and the thumbnails of its level,
		/// the dragged thumbnails and the enlarged preview. Missing thumbnail textures are made a
		/// few at a time.
		/// </summary>
		public void UpdateScene()
		{
			if (!initialized || disposed) return;
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(UpdateScene));
				return;
			}
			int loads = 0;
			texturesPending = false;
			device.Clear(BackColor);
			device.BeginScene();
			device.SetTransform(TransformState.View, camera.ViewMatrix);
			device.SetTransform(TransformState.Projection, camera.ProjectionMatrix);
			if (ShowSkyBox)
			{
				device.SetTransform(TransformState.World, Matrix.Scaling(500, 500, 500) * Matrix.Translation(camera.PositionItem.Position));
				thumbnailMesh.DrawSubset(0);
			}
			for (int i = 0; i < boards.Count; i++)
			{
				Board board = boards[i];
				if (board.Alpha <= 0) continue;
				device.SetTransform(TransformState.World, board.WorldMatrix);
				device.SetTexture(0, board.TextTexture);
				boardMesh.DrawSubset(0);
				for (int j = 0; j < board.Thumbnails.Count; j++)
				{
					Thumbnail thumbnail = board.Thumbnails[j];
					if (!(thumbnail.InScene || thumbnail.Dragged) || thumbnail.Alpha <= 0) continue;
					if (thumbnail.Texture == null)
					{
						if (loads++ < TextureLoadsPerScene) thumbnail.LoadTexture(this);
						else texturesPending = true;
					}
					device.SetTransform(TransformState.World, thumbnail.Dragged ? thumbnail.WorldMatrix : thumbnail.WorldMatrix * board.WorldMatrix);
					device.SetTexture(0, thumbnail.Texture);
					thumbnailMesh.DrawSubset(0);
				}
			}
			if (ShowImagePreview && hoverThumbnail != null && hoverThumbnail.Texture != null)
			{
				float side = ImagePreviewSize / (float)Math.Max(1, device.Viewport.Height);
				device.SetTransform(TransformState.World, Matrix.Scaling(side * hoverThumbnail.AspectRatio.Width, side * hoverThumbnail.AspectRatio.Height, 1));
				device.SetTexture(0, hoverThumbnail.Texture);
				thumbnailMesh.DrawSubset(0);
			}
			device.EndScene();
			device.Present();
		}

		public Texture CreateTexture(Image image)
		{
			return initialized ? new Texture(device, image.Width, image.Height) : null;
		}

		public Texture CreateTexture(string path, Size size)
		{
			return initialized ? new Texture(device, size.Width, size.Height) : null;
		}

		/// <summary>
		/// The thumbnail under the cursor changed (null: none).
		/// </summary>
		protected virtual void OnThumbnailMouseMove(Thumbnail thumbnail)
		{
			if (hoverThumbnail == thumbnail) return;
			hoverThumbnail = thumbnail;
			if (ShowImagePreview) UpdateScene();
		}

		/// <summary>
		/// Moves the dragged thumbnails one step towards the last cursor position.
		/// </summary>
		private void DragThumbnails(MouseEventArgs e)
		{
			DragThumbnails(this, e);
		}

		/// <summary>
		/// Shows the control (the showroom itself or a panel holding it) alone on a screen-filling
		/// window until ExitFullScreen.
		/// </summary>
		public void EnterFullScreen(Control control)
		{
			if (IsFullScreen) return;
			fullScreenControl = control;
			fullScreenParent = control.Parent;
			fullScreenIndex = fullScreenParent == null ? 0 : fullScreenParent.Controls.GetChildIndex(control);
			fullScreenDock = control.Dock;
			fullScreenForm = new Form();
			fullScreenForm.FormBorderStyle = FormBorderStyle.None;
			fullScreenForm.ShowInTaskbar = false;
			fullScreenForm.StartPosition = FormStartPosition.Manual;
			fullScreenForm.Bounds = Screen.FromControl(this).Bounds;
			control.Parent = fullScreenForm;
			control.Dock = DockStyle.Fill;
			fullScreenForm.Show();
			Focus();
			if (FullScreenChanged != null) FullScreenChanged(this, EventArgs.Empty);
		}

		public void ExitFullScreen()
		{
			if (!IsFullScreen) return;
			fullScreenControl.Parent = fullScreenParent;
			if (fullScreenParent != null) fullScreenParent.Controls.SetChildIndex(fullScreenControl, fullScreenIndex);
			fullScreenControl.Dock = fullScreenDock;
			fullScreenForm.Dispose();
			fullScreenForm = null;
			if (FullScreenChanged != null) FullScreenChanged(this, EventArgs.Empty);
		}

		protected virtual void OnGeneralContextMenuShow(ShowroomBase sender, ContextItemEventArgs e)
		{
			if (GeneralContextMenuShow != null) GeneralContextMenuShow(sender, e);
		}

		protected virtual void OnBoardContextMenuShow(ShowroomBase sender, ContextItemEventArgs e)
		{
			if (BoardContextMenuShow != null) BoardContextMenuShow(sender, e);
		}

		protected virtual void OnThumbnailContextMenuShow(ShowroomBase sender, ContextItemEventArgs e)
		{
			if (ThumbnailContextMenuShow != null) ThumbnailContextMenuShow(sender, e);
		}

		internal void RaiseBoardInserted(Board board)
		{
			OnBoardInserted(this, new BoardEventArgs(board));
		}

		internal void RaiseBoardRemoved(Board board)
		{
			OnBoardRemoved(this, new BoardEventArgs(board));
		}

		internal void RaiseFocusedBoardChanged(Board board)
		{
			OnFocusedBoardChanged(this, new BoardEventArgs(board));
		}

		internal void RaiseBoardSelectionChanged(Board board)
		{
			OnBoardSelectionChanged(this, new BoardEventArgs(board));
		}

		internal void RaiseBoardStateChanged(BoardStateEventArgs e)
		{
			OnBoardStateChanged(this, e);
		}

		internal void RaiseThumbnailsCountChanged(Board board)
		{
			OnThumbnailsCountChanged(this, new BoardEventArgs(board));
		}

		internal void RaiseThumbnailsLevelChanged(Board board)
		{
			OnThumbnailsLevelChanged(this, new BoardEventArgs(board));
		}

		internal void RaiseThumbnailsInLevelCountChanged(Board board)
		{
			OnThumbnailsInLevelCountChanged(this, new BoardEventArgs(board));
		}

		protected virtual void OnBoardInserted(object sender, BoardEventArgs e)
		{
			if (BoardInserted != null) BoardInserted(sender, e);
		}

		protected virtual void OnBoardRemoved(object sender, BoardEventArgs e)
		{
			if (BoardRemoved != null) BoardRemoved(sender, e);
		}

		protected virtual void OnFocusedBoardChanged(object sender, BoardEventArgs e)
		{
			if (FocusedBoardChanged != null) FocusedBoardChanged(sender, e);
		}

		protected virtual void OnBoardSelectionChanged(object sender, BoardEventArgs e)
		{
			if (BoardSelectionChanged != null) BoardSelectionChanged(sender, e);
		}

		protected virtual void OnBoardStateChanged(object sender, BoardStateEventArgs e)
		{
			if (BoardStateChanged != null) BoardStateChanged(sender, e);
		}

		protected virtual void OnThumbnailsCountChanged(object sender, BoardEventArgs e)
		{
			if (ThumbnailsCountChanged != null) ThumbnailsCountChanged(sender, e);
		}

		protected virtual void OnThumbnailsLevelChanged(object sender, BoardEventArgs e)
		{
			if (ThumbnailsLevelChanged != null) ThumbnailsLevelChanged(sender, e);
		}

		protected virtual void OnThumbnailsInLevelCountChanged(object sender, BoardEventArgs e)
		{
			if (ThumbnailsInLevelCountChanged != null) ThumbnailsInLevelCountChanged(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				disposed = true;
				dragTimer.Dispose();
				animationTimer.Dispose();
				ExitFullScreen();
				foreach (Board board in boards) board.Dispose();
				if (boardMesh != null) boardMesh.Dispose();
				if (thumbnailMesh != null) thumbnailMesh.Dispose();
				if (device != null) device.Dispose();
				initialized = false;
			}
			base.Dispose(disposing);
		}
	}
}
