using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The showroom's mouse interaction: selecting thumbnails by click, shift and control clicks
	/// and by lasso; focusing boards by click; paging levels and turning the formation with the
	/// wheel; dragging thumbnails onto boards; moving the camera in camera control mode.
	/// </summary>
	public class InputShowroom : ShowroomBase
	{
		/// <summary>
		/// Pixels the cursor moves with the button down before a drag or lasso starts.
		/// </summary>
		public const int DragThreshold = 4;

		/// <summary>
		/// World units the camera moves for a pixel of cursor movement in camera control mode.
		/// </summary>
		private const float CameraStep = 0.02f;

		private Item currentHoverItem;
		private Item pressedItem;
		private bool pressed;
		private Point pressPoint;
		private Point lastPoint;
		private bool isLassoing;
		private Rectangle lasso;
		private Thumbnail lastClickedThumbnail;

		public event EventHandler<ThumbnailsDropEventArgs> ThumbnailsDropped;
		public event EventHandler<ThumbnailEventArgs> ThumbnailSelected;

		/// <summary>
		/// The board or thumbnail under the cursor, or null.
		/// </summary>
		public Item CurrentHoverItem
		{
			get { return currentHoverItem; }
		}

		public bool IsDragging
		{
			get { return dragging; }
		}

		public bool IsLassoing
		{
			get { return isLassoing; }
		}

		/// <summary>
		/// The lasso's screen rectangle while IsLassoing.
		/// </summary>
		public Rectangle Lasso
		{
			get { return lasso; }
		}

		/// <summary>
		/// Whether dropped thumbnails are copied rather than moved: set while Control is held
		/// during a drag.
		/// </summary>
		public bool CopyMode { get; set; }

		/// <summary>
		/// While set, dragging moves the camera of the formation and the wheel moves it nearer or
		/// farther.
		/// </summary>
		public bool CameraControlMode { get; set; }

		public bool IsSwinging
		{
			get { return CurrentCamera.SwingEnabled; }
		}

		/// <summary>
		/// The selected thumbnails of all boards, board by board.
		/// </summary>
		public ReferencedThumbnailCollection SelectedThumbnails
		{
			get
			{
				ReferencedThumbnailCollection selected = new ReferencedThumbnailCollection();
				foreach (Board board in Boards)
				{
					foreach (Thumbnail item in board.Thumbnails)
					{
						Thumbnail thumbnail = item;
						if (thumbnail.Selected) selected.Add(ref thumbnail);
					}
				}
				return selected;
			}
		}

		public List<Board> SelectedBoards
		{
			get
			{
				List<Board> selected = new List<Board>();
				foreach (Board board in Boards) if (board.Selected) selected.Add(board);
				return selected;
			}
		}

		public void SetCameraControl(bool enabled)
		{
			CameraControlMode = enabled;
		}

		public void ToggleCameraSwing()
		{
			CurrentCamera.SwingEnabled = !CurrentCamera.SwingEnabled;
			UpdateScene();
		}

		/// <summary>
		/// Focuses the board and shows the level holding the thumbnail (when given).
		/// </summary>
		public void ShowOnBoard(Board board, Thumbnail thumbnail)
		{
			Boards.Focus(board);
			if (thumbnail != null) board.SetThumbnailsLevel(thumbnail.Index / (board.Columns * board.Rows), true);
		}

		/// <summary>
		/// Makes the board the only selected one and focuses it.
		/// </summary>
		public void ActivateBoard(Board board)
		{
			foreach (Board other in Boards) other.Selected = other == board;
			RaiseBoardSelectionChanged(board);
			Boards.Focus(board);
		}

		/// <summary>
		/// Ends a lasso or a drag (the dragged thumbnails go back to their boards) and forgets the
		/// pressed button.
		/// </summary>
		public void FinishInteraction()
		{
			isLassoing = false;
			lasso = Rectangle.Empty;
			if (dragging)
			{
				dragging = false;
				StopDrag();
			}
			pressed = false;
			pressedItem = null;
		}

		protected override void OnMouseDown(object sender, ItemEventArgs e)
		{
			MouseEventArgs m = e.MouseEventArgs;
			if (m.Button == MouseButtons.Left)
			{
				pressed = true;
				pressedItem = e.Item;
				pressPoint = lastPoint = m.Location;
				Thumbnail thumbnail = e.Item as Thumbnail;
				if (thumbnail != null && !CameraControlMode) SelectOnPress(thumbnail);
			}
			base.OnMouseDown(sender, e);
		}

		private void SelectOnPress(Thumbnail thumbnail)
		{
			Keys modifiers = ModifierKeys;
			if (modifiers == Keys.Control)
			{
				thumbnail.Selected = !thumbnail.Selected;
			}
			else if (modifiers == Keys.Shift && lastClickedThumbnail != null && lastClickedThumbnail.ThumbnailCollection == thumbnail.ThumbnailCollection)
			{
				int from = Math.Min(lastClickedThumbnail.Index, thumbnail.Index);
				int to = Math.Max(lastClickedThumbnail.Index, thumbnail.Index);
				for (int i = from; i <= to; i++) thumbnail.ThumbnailCollection[i].Selected = true;
			}
			else if (!thumbnail.Selected)
			{
				Boards.ClearThumbnailsSelection();
				thumbnail.Selected = true;
			}
			lastClickedThumbnail = thumbnail;
			UpdateScene();
		}

		protected override void OnMouseMove(object sender, ItemEventArgs e)
		{
			currentHoverItem = e.Item;
			MouseEventArgs m = e.MouseEventArgs;
			if (pressed && (m.Button & MouseButtons.Left) != 0)
			{
				bool beyond = Math.Abs(m.X - pressPoint.X) > DragThreshold || Math.Abs(m.Y - pressPoint.Y) > DragThreshold;
				if (CameraControlMode)
				{
					MoveCamera(new Vector3(lastPoint.X - m.X, m.Y - lastPoint.Y, 0) * CameraStep);
				}
				else if (dragging)
				{
					CopyMode = ModifierKeys == Keys.Control;
				}
				else if (pressedItem is Thumbnail && beyond)
				{
					ReferencedThumbnailCollection selected = SelectedThumbnails;
					for (int i = 0; i < selected.Count; i++) StartDrag(selected[i]);
					dragging = true;
				}
				else if (pressedItem == null && beyond)
				{
					isLassoing = true;
					lasso = Rectangle.FromLTRB(Math.Min(pressPoint.X, m.X), Math.Min(pressPoint.Y, m.Y), Math.Max(pressPoint.X, m.X), Math.Max(pressPoint.Y, m.Y));
					SelectInLasso();
				}
				lastPoint = m.Location;
			}
			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// Selects exactly the thumbnails in the scene whose centres are inside the lasso.
		/// </summary>
		private void SelectInLasso()
		{
			Camera camera = CurrentCamera;
			foreach (Board board in Boards)
			{
				foreach (Thumbnail thumbnail in board.Thumbnails)
				{
					if (!thumbnail.InScene) continue;
					Vector3 centre = Vector3.Project(new Vector3(), Device.Viewport, camera.ProjectionMatrix, camera.ViewMatrix, thumbnail.WorldMatrix * board.WorldMatrix);
					thumbnail.Selected = lasso.Contains((int)centre.X, (int)centre.Y);
				}
			}
			UpdateScene();
		}

		private void MoveCamera(Vector3 step)
		{
			LayoutEngine engine = Boards.CurrentLayoutEngine;
			engine.CameraOffset += step;
			Vector3 eye, target;
			engine.GetCameraPlace(out eye, out target);
			if (!Boards.Focused) CurrentCamera.MoveTo(eye, target, 0);
			UpdateScene();
		}

		protected override void OnMouseUp(object sender, ItemEventArgs e)
		{
			MouseEventArgs m = e.MouseEventArgs;
			if (dragging)
			{
				Thumbnail destinationThumbnail = e.Item as Thumbnail;
				Board destination = destinationThumbnail != null ? destinationThumbnail.Board : e.Item as Board;
				ReferencedThumbnailCollection dragged = new ReferencedThumbnailCollection(DraggedItems);
				dragging = false;
				StopDrag();
				if (destination != null) OnThumbnailsDropped(this, new ThumbnailsDropEventArgs(dragged, destination, destinationThumbnail));
			}
			else if (isLassoing)
			{
				isLassoing = false;
				lasso = Rectangle.Empty;
			}
			else if (pressed && m.Button == MouseButtons.Left && !CameraControlMode && e.Item == pressedItem)
			{
				OnItemClicked(e.Item);
			}
			pressed = false;
			pressedItem = null;
			base.OnMouseUp(sender, e);
		}

		/// <summary>
		/// A click without a drag: on a board it focuses the board (control toggles its selection);
		/// on empty space it clears the thumbnail selection and the focus.
		/// </summary>
		private void OnItemClicked(Item item)
		{
			Board board = item as Board;
			if (board != null)
			{
				if (ModifierKeys == Keys.Control)
				{
					board.Selected = !board.Selected;
					RaiseBoardSelectionChanged(board);
				}
				else if (Boards.FocusedBoard != board)
				{
					Boards.Focus(board);
				}
			}
			else if (item == null)
			{
				Boards.ClearThumbnailsSelection();
				Boards.UnFocus();
			}
		}

		protected override void OnMouseDoubleClick(object sender, ItemEventArgs e)
		{
			Thumbnail thumbnail = e.Item as Thumbnail;
			if (thumbnail != null && ThumbnailSelected != null) ThumbnailSelected(this, new ThumbnailEventArgs(thumbnail));
			base.OnMouseDoubleClick(sender, e);
		}

		/// <summary>
		/// The wheel pages the levels of the board under the cursor when it is focused or Shift is
		/// held, else turns the formation; in camera control mode it moves the camera.
		/// </summary>
		protected override void OnMouseWheel(object sender, ItemEventArgs e)
		{
			int steps = e.MouseEventArgs.Delta > 0 ? -1 : 1;
			Thumbnail thumbnail = e.Item as Thumbnail;
			Board board = thumbnail != null ? thumbnail.Board : e.Item as Board;
			if (CameraControlMode) MoveCamera(new Vector3(0, 0, -steps));
			else if (board != null && (board == Boards.FocusedBoard || ModifierKeys == Keys.Shift)) board.SetThumbnailsLevel(board.ThumbnailsLevel + steps, true);
			else Boards.RotateFormation(steps);
			base.OnMouseWheel(sender, e);
		}

		protected virtual void OnThumbnailsDropped(object sender, ThumbnailsDropEventArgs e)
		{
			if (ThumbnailsDropped != null) ThumbnailsDropped(sender, e);
		}

		/// <summary>
		/// Forgets the removed board's thumbnails in the hover and drag state.
		/// </summary>
		protected override void OnBoardRemoved(object sender, BoardEventArgs e)
		{
			if (currentHoverItem == e.Board || (currentHoverItem is Thumbnail && ((Thumbnail)currentHoverItem).Board == e.Board)) currentHoverItem = null;
			if (lastClickedThumbnail != null && lastClickedThumbnail.Board == e.Board) lastClickedThumbnail = null;
			for (int i = DraggedItems.Count - 1; i >= 0; i--)
			{
				if (DraggedItems[i].Board == e.Board) StopDrag(DraggedItems[i]);
			}
			base.OnBoardRemoved(sender, e);
		}
	}
}
