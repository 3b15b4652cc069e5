using System;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The vertical wheel: boards on an upright ring facing the camera, like the cabins of a big
	/// wheel; the first stands at the bottom, in front of the camera. Needs three boards.
	/// </summary>
	public class VerticalWheelLayoutEngine : LayoutEngine
	{
		public VerticalWheelLayoutEngine(BoardCollection boards)
			: base(boards)
		{
		}

		public override bool CanLayout
		{
			get { return Boards.Count >= 3; }
		}

		public override bool Circular
		{
			get { return true; }
		}

		protected override void Place(int index, int count, float width, float height, out Vector3 position, out Vector3 rotation)
		{
			float radius = RingRadius(count, height, 6f);
			float angle = index * 2 * (float)Math.PI / count;
			position = new Vector3(radius * (float)Math.Sin(angle), radius - radius * (float)Math.Cos(angle), -2.5f * height);
			rotation = new Vector3();
		}

		protected override void PlaceCamera(int count, float width, float height, out Vector3 eye, out Vector3 target)
		{
			eye = new Vector3(0, 0, 0);
			target = new Vector3(0, 0, -2.5f * height);
		}
	}
}
