using System;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The horizontal wheel: boards on a ring lying flat in front of the camera, all facing it;
	/// the first stands nearest. Needs three boards.
	/// </summary>
	public class HorizontalWheelLayoutEngine : LayoutEngine
	{
		public HorizontalWheelLayoutEngine(BoardCollection boards)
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
			float radius = RingRadius(count, width, 6f);
			float angle = index * 2 * (float)Math.PI / count;
			position = new Vector3(radius * (float)Math.Sin(angle), 0, radius * (float)Math.Cos(angle) - radius - 2.5f * height);
			rotation = new Vector3();
		}

		protected override void PlaceCamera(int count, float width, float height, out Vector3 eye, out Vector3 target)
		{
			eye = new Vector3(0, height * 0.8f, 0);
			target = new Vector3(0, 0, -2.5f * height);
		}
	}
}
