using System;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// Places the boards of a collection in one formation's shape and sets the camera to view
	/// them. Each formation keeps its own camera offset, the user's shift of that camera.
	/// </summary>
	public abstract class LayoutEngine
	{
		/// <summary>
		/// Gap between neighbouring boards, as a part of a board's width.
		/// </summary>
		protected const float Gap = 0.15f;

		private readonly BoardCollection boards;

		protected LayoutEngine(BoardCollection boards)
		{
			this.boards = boards;
		}

		public BoardCollection Boards
		{
			get { return boards; }
		}

		/// <summary>
		/// Whether the formation can hold the collection's present boards.
		/// </summary>
		public abstract bool CanLayout { get; }

		/// <summary>
		/// Whether the boards stand in a closed ring, so stepping past the last comes back to the
		/// first.
		/// </summary>
		public abstract bool Circular { get; }

		public Vector3 CameraOffset { get; set; }

		/// <summary>
		/// The world position and rotation of the board with the index among count boards of the
		/// given width and height.
		/// </summary>
		protected abstract void Place(int index, int count, float width, float height, out Vector3 position, out Vector3 rotation);

		/// <summary>
		/// Where the camera stands and looks to view count boards, before the offset.
		/// </summary>
		protected abstract void PlaceCamera(int count, float width, float height, out Vector3 eye, out Vector3 target);

		/// <summary>
		/// The radius of a ring holding count boards side by side, at least minimum.
		/// </summary>
		protected static float RingRadius(int count, float width, float minimum)
		{
			return Math.Max(minimum, count * width * (1 + Gap) / (float)(2 * Math.PI));
		}

		/// <summary>
		/// The place of the collection's board with the index in this formation.
		/// </summary>
		public void GetBoardPlace(int index, out Vector3 position, out Vector3 rotation)
		{
			Place(index, boards.Count, boards.Showroom.BoardWidth, boards.Showroom.BoardHeight, out position, out rotation);
		}

		public void GetCameraPlace(out Vector3 eye, out Vector3 target)
		{
			PlaceCamera(boards.Count, boards.Showroom.BoardWidth, boards.Showroom.BoardHeight, out eye, out target);
			eye += CameraOffset;
			target += CameraOffset;
		}

		/// <summary>
		/// Moves every board but the one left out to its place and fades it in, over duration
		/// milliseconds.
		/// </summary>
		public void Layout(int duration, Board leftOut)
		{
			int count = boards.Count;
			for (int i = 0; i < count; i++)
			{
				Board board = boards[i];
				if (board == leftOut) continue;
				Vector3 position, rotation;
				Place(i, count, boards.Showroom.BoardWidth, boards.Showroom.BoardHeight, out position, out rotation);
				board.AnimateTo(position, rotation, new Vector3(1, 1, 1), 255, duration);
			}
		}
	}
}
