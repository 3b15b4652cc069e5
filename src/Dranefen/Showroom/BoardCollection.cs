using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The boards of a showroom, laid out in a formation by its layout engine. One board may be
	/// focused: brought before the camera, or the camera brought before it, as FocusType says.
	/// </summary>
	public class BoardCollection : IEnumerable<Board>
	{
		/// <summary>
		/// The formations. Setting one without a layout engine keeps the last engine's layout.
		/// </summary>
		public enum FormationTypes
		{
			CylindricGrid,
			Colosseum,
			HorizontalWheel,
			VerticalWheel,
			Discs,
			Carousel,
			Custom,
			Autoscale,
			Grid,
			Vertical,
			Horizontal,
			Triangular,
			Link,
			Row,
			HighColumn,
			FourBoard,
			SixBoard
		}

		/// <summary>
		/// What focusing a board does: BringToCamera brings the board before the camera,
		/// MoveCamera moves the camera before the board.
		/// </summary>
		public enum FocusTypes
		{
			BringToCamera,
			MoveCamera
		}

		private const int StateFields = 5;

		private readonly ShowroomBase showroom;
		private readonly List<Board> boards = new List<Board>();
		private readonly Dictionary<string, string[]> boardsState = new Dictionary<string, string[]>();
		private Board focusedBoard;
		private FormationTypes formation = FormationTypes.CylindricGrid;
		private LayoutEngine currentLayoutEngine;

		public BoardCollection(ShowroomBase showroom)
		{
			this.showroom = showroom;
			CylinderLayoutEngine = new CylinderLayoutEngine(this);
			ColosseumLayoutEngine = new ColosseumLayoutEngine(this);
			HorizontalWheelLayoutEngine = new HorizontalWheelLayoutEngine(this);
			VerticalWheelLayoutEngine = new VerticalWheelLayoutEngine(this);
			DiscsLayoutEngine = new DiscsLayoutEngine(this);
			CarouselLayoutEngine = new CarouselLayoutEngine(this);
			currentLayoutEngine = CylinderLayoutEngine;
			FocusType = FocusTypes.BringToCamera;
			AnimationDuration = 600;
		}

		public ShowroomBase Showroom
		{
			get { return showroom; }
		}

		public CylinderLayoutEngine CylinderLayoutEngine { get; private set; }

		public ColosseumLayoutEngine ColosseumLayoutEngine { get; private set; }

		public HorizontalWheelLayoutEngine HorizontalWheelLayoutEngine { get; private set; }

		public VerticalWheelLayoutEngine VerticalWheelLayoutEngine { get; private set; }

		public DiscsLayoutEngine DiscsLayoutEngine { get; private set; }

		public CarouselLayoutEngine CarouselLayoutEngine { get; private set; }

		/// <summary>
		/// The engine that placed the boards last.
		/// </summary>
		public LayoutEngine CurrentLayoutEngine
		{
			get { return currentLayoutEngine; }
		}

		/// <summary>
		/// Milliseconds a board, thumbnail or camera movement takes (0: at once).
		/// </summary>
		public int AnimationDuration { get; set; }

		public FocusTypes FocusType { get; set; }

		/// <summary>
		/// Setting a formation with a layout engine lays the boards out in it.
		/// </summary>
		public FormationTypes Formation
		{
			get { return formation; }
			set
			{
				formation = value;
				LayoutEngine engine = GetLayoutEngine(value);
				if (engine == null) return;
				currentLayoutEngine = engine;
				Layout(true);
			}
		}

		public LayoutEngine GetLayoutEngine(FormationTypes formation)
		{
			switch (formation)
			{
				case FormationTypes.CylindricGrid: return CylinderLayoutEngine;
				case FormationTypes.Colosseum: return ColosseumLayoutEngine;
				case FormationTypes.HorizontalWheel: return HorizontalWheelLayoutEngine;
				case FormationTypes.VerticalWheel: return VerticalWheelLayoutEngine;
				case FormationTypes.Discs: return DiscsLayoutEngine;
				case FormationTypes.Carousel: return CarouselLayoutEngine;
				default: return null;
			}
		}

		public int Count
		{
			get { return boards.Count; }
		}

		public Board this[int index]
		{
			get { return boards[index]; }
		}

		public int IndexOf(Board board)
		{
			return boards.IndexOf(board);
		}

		public bool Contains(Board board)
		{
			return boards.Contains(board);
		}

		/// <summary>
		/// Adds the board, gives it its saved state and lays the formation out again.
		/// </summary>
		public void Add(Board board)
		{
			boards.Add(board);
			RestoreBoardState(board);
			Layout(true);
			showroom.RaiseBoardInserted(board);
		}

		public void Remove(Board board)
		{
			if (!boards.Remove(board)) return;
			if (focusedBoard == board) SetFocusedBoard(null);
			showroom.RaiseBoardRemoved(board);
			Layout(true);
		}

		public void Clear()
		{
			while (boards.Count > 0) Remove(boards[boards.Count - 1]);
		}

		public Board FocusedBoard
		{
			get { return focusedBoard; }
		}

		public bool Focused
		{
			get { return focusedBoard != null; }
		}

		/// <summary>
		/// Focuses the board of the collection as FocusType says.
		/// </summary>
		public void Focus(Board board)
		{
			if (board == null || !boards.Contains(board)) return;
			SetFocusedBoard(board);
			Layout(true);
		}

		public void UnFocus()
		{
			if (focusedBoard == null) return;
			SetFocusedBoard(null);
			Layout(true);
		}

		private void SetFocusedBoard(Board board)
		{
			focusedBoard = board;
			showroom.RaiseFocusedBoardChanged(board);
		}

		/// <summary>
		/// The distance at which a board fills the camera's view.
		/// </summary>
		public float GetFocusDistance()
		{
			Camera camera = showroom.CurrentCamera;
			float height = Math.Max(showroom.BoardHeight, showroom.BoardWidth / camera.AspectRatio);
			return height / 2 / (float)Math.Tan(camera.FieldOfView / 2) * 1.05f;
		}

		/// <summary>
		/// Places the boards in the current formation and the camera before them, or before the
		/// focused board.
		/// </summary>
		public void Layout(bool animate)
		{
			int duration = animate ? AnimationDuration : 0;
			Vector3 eye, target;
			currentLayoutEngine.GetCameraPlace(out eye, out target);
			Board moved = focusedBoard != null && FocusType == FocusTypes.BringToCamera ? focusedBoard : null;
			currentLayoutEngine.Layout(duration, moved);
			if (moved != null)
			{
				Vector3 forward = Vector3.Normalize(target - eye);
				Vector3 rotation = new Vector3((float)Math.Asin(forward.Y), (float)Math.Atan2(-forward.X, -forward.Z), 0);
				moved.AnimateTo(eye + forward * GetFocusDistance(), rotation, new Vector3(1, 1, 1), 255, duration);
			}
			else if (focusedBoard != null && FocusType == FocusTypes.MoveCamera)
			{
				Vector3 position, place;
				currentLayoutEngine.GetBoardPlace(boards.IndexOf(focusedBoard), out position, out place);
				Vector3 front = Vector3.TransformNormal(new Vector3(0, 0, 1), Matrix.RotationYawPitchRoll(place.Y, place.X, place.Z));
				eye = position + front * GetFocusDistance();
				target = position;
			}
			showroom.CurrentCamera.MoveTo(eye, target, duration);
			showroom.UpdateScene();
		}

		/// <summary>
		/// Steps through the formation: with a focused board the focus goes steps boards on
		/// (around the ring when circular, else stopping at the ends); otherwise a circular
		/// formation turns by steps places, so the next board comes to the front.
		/// </summary>
		public void RotateFormation(int steps)
		{
			if (boards.Count == 0) return;
			bool circular = currentLayoutEngine.Circular;
			if (focusedBoard != null)
			{
				int index = boards.IndexOf(focusedBoard) + steps;
				index = circular ? ((index % boards.Count) + boards.Count) % boards.Count : Math.Max(0, Math.Min(boards.Count - 1, index));
				Focus(boards[index]);
				return;
			}
			if (!circular) return;
			int shift = ((steps % boards.Count) + boards.Count) % boards.Count;
			List<Board> turned = boards.GetRange(shift, boards.Count - shift);
			turned.AddRange(boards.GetRange(0, shift));
			boards.Clear();
			boards.AddRange(turned);
			Layout(true);
		}

		public void SelectAll()
		{
			foreach (Board board in boards) board.Selected = true;
			showroom.RaiseBoardSelectionChanged(null);
		}

		public void ClearSelection()
		{
			foreach (Board board in boards) board.Selected = false;
			showroom.RaiseBoardSelectionChanged(null);
		}

		public void ClearThumbnailsSelection()
		{
			foreach (Board board in boards) board.Thumbnails.ClearSelection();
		}

		/// <summary>
		/// Removes the selected boards.
		/// </summary>
		public void ClearSelectedBoards()
		{
			foreach (Board board in boards.FindAll(b => b.Selected)) Remove(board);
		}

		public int GetTotalThumbnailsCount()
		{
			int count = 0;
			foreach (Board board in boards) count += board.Thumbnails.Count;
			return count;
		}

		/// <summary>
		/// Camera offsets of the formations with layout engines.
		/// </summary>
		public void GetCameraOffsets(out Vector3 cylinder, out Vector3 colosseum, out Vector3 horizontalWheel, out Vector3 verticalWheel, out Vector3 discs, out Vector3 carousel)
		{
			cylinder = CylinderLayoutEngine.CameraOffset;
			colosseum = ColosseumLayoutEngine.CameraOffset;
			horizontalWheel = HorizontalWheelLayoutEngine.CameraOffset;
			verticalWheel = VerticalWheelLayoutEngine.CameraOffset;
			discs = DiscsLayoutEngine.CameraOffset;
			carousel = CarouselLayoutEngine.CameraOffset;
		}

		public void SetCameraOffsets(Vector3 cylinder, Vector3 colosseum, Vector3 horizontalWheel, Vector3 verticalWheel, Vector3 discs, Vector3 carousel)
		{
			CylinderLayoutEngine.CameraOffset = cylinder;
			ColosseumLayoutEngine.CameraOffset = colosseum;
			HorizontalWheelLayoutEngine.CameraOffset = horizontalWheel;
			VerticalWheelLayoutEngine.CameraOffset = verticalWheel;
			DiscsLayoutEngine.CameraOffset = discs;
			CarouselLayoutEngine.CameraOffset = carousel;
			Layout(true);
		}

		/// <summary>
		/// Zeroes the camera offset of every formation (allFormations) or of the current one.
		/// </summary>
		public void ResetFormationCameraOffset(bool allFormations)
		{
			foreach (FormationTypes type in new FormationTypes[] { FormationTypes.CylindricGrid, FormationTypes.Colosseum, FormationTypes.HorizontalWheel, FormationTypes.VerticalWheel, FormationTypes.Discs, FormationTypes.Carousel })
			{
				if (allFormations || GetLayoutEngine(type) == currentLayoutEngine) GetLayoutEngine(type).CameraOffset = new Vector3();
			}
			Layout(true);
		}

		/// <summary>
		/// The saved states: for each board its identifier, level, thumbnail width, height and
		/// depth; the boards present give their present values.
		/// </summary>
		public string[] SaveBoardsState()
		{
			foreach (Board board in boards)
			{
				if (board.Identifier == null) continue;
				boardsState[board.Identifier.ToString()] = new string[]
				{
					board.ThumbnailsLevel.ToString(CultureInfo.InvariantCulture),
					board.ThumbnailWidth.ToString("R", CultureInfo.InvariantCulture),
					board.ThumbnailHeight.ToString("R", CultureInfo.InvariantCulture),
					board.ThumbnailDepth.ToString("R", CultureInfo.InvariantCulture)
				};
			}
			List<string> state = new List<string>();
			foreach (KeyValuePair<string, string[]> pair in boardsState)
			{
				state.Add(pair.Key);
				state.AddRange(pair.Value);
			}
			return state.ToArray();
		}

		/// <summary>
		/// Takes saved states back; a board added later with one of the identifiers gets its state.
		/// </summary>
		public void LoadBoardsState(string[] state)
		{
			boardsState.Clear();
			if (state == null) return;
			for (int i = 0; i + StateFields <= state.Length; i += StateFields)
			{
				string[] values = new string[StateFields - 1];
				Array.Copy(state, i + 1, values, 0, values.Length);
				boardsState[state[i]] = values;
			}
		}

		/// <summary>
		/// Asks about each saved state through the showroom's BoardStateChanged and drops those a
		/// handler marks for removal.
		/// </summary>
		public void CleanBoardsState()
		{
			foreach (string identifier in new List<string>(boardsState.Keys))
			{
				BoardStateEventArgs e = new BoardStateEventArgs(identifier);
				showroom.RaiseBoardStateChanged(e);
				if (e.Remove) boardsState.Remove(identifier);
			}
		}

		private void RestoreBoardState(Board board)
		{
			string[] values;
			if (board.Identifier == null || !boardsState.TryGetValue(board.Identifier.ToString(), out values)) return;
			board.ThumbnailWidth = float.Parse(values[1], CultureInfo.InvariantCulture);
			board.ThumbnailHeight = float.Parse(values[2], CultureInfo.InvariantCulture);
			board.ThumbnailDepth = float.Parse(values[3], CultureInfo.InvariantCulture);
			board.Thumbnails.RepositionWithoutAnimation();
			board.SetThumbnailsLevel(int.Parse(values[0], CultureInfo.InvariantCulture), false);
		}

		public IEnumerator<Board> GetEnumerator()
		{
			return boards.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
