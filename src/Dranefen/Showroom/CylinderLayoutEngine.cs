using System;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The cylindric grid: boards in up to three rows on the inside of a cylinder around the
	/// camera, column by column from left to right. Not circular: the grid has two ends.
	/// </summary>
	public class CylinderLayoutEngine : LayoutEngine
	{
		public CylinderLayoutEngine(BoardCollection boards)
			: base(boards)
		{
		}

		public override bool CanLayout
		{
			get { return Boards.Count > 0; }
		}

		public override bool Circular
		{
			get { return false; }
		}

		public static int GetRows(int count)
		{
			return count <= 3 ? 1 : (count <= 8 ? 2 : 3);
		}

		private static float GetRadius(int columns, float width)
		{
			// The grid spans at most three quarters of the circle.
			return Math.Max(12f, columns * width * (1 + Gap) / (float)(1.5 * Math.PI));
		}

		protected override void Place(int index, int count, float width, float height, out Vector3 position, out Vector3 rotation)
		{
			int rows = GetRows(count);
			int columns = (count + rows - 1) / rows;
			float radius = GetRadius(columns, width);
			float step = width * (1 + Gap) / radius;
			float angle = (index / rows - (columns - 1) / 2f) * step;
			float y = ((rows - 1) / 2f - index % rows) * height * (1 + Gap);
			position = new Vector3(radius * (float)Math.Sin(angle), y, -radius * (float)Math.Cos(angle));
			rotation = new Vector3(0, -angle, 0);
		}

		protected override void PlaceCamera(int count, float width, float height, out Vector3 eye, out Vector3 target)
		{
			int rows = GetRows(Math.Max(1, count));
			float radius = GetRadius((Math.Max(1, count) + rows - 1) / rows, width);
			eye = new Vector3(0, 0, radius * 0.4f);
			target = new Vector3(0, 0, -radius);
		}
	}
}
