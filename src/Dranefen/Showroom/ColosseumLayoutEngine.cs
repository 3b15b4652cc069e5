using System;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The colosseum: boards on a closed ring around the camera, facing inwards; the first stands
	/// in front. Needs three boards to close the ring.
	/// </summary>
	public class ColosseumLayoutEngine : LayoutEngine
	{
		public ColosseumLayoutEngine(BoardCollection boards)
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
			float radius = RingRadius(count, width, 10f);
			float angle = index * 2 * (float)Math.PI / count;
			position = new Vector3(radius * (float)Math.Sin(angle), 0, -radius * (float)Math.Cos(angle));
			rotation = new Vector3(0, -angle, 0);
		}

		protected override void PlaceCamera(int count, float width, float height, out Vector3 eye, out Vector3 target)
		{
			float radius = RingRadius(count, width, 10f);
			eye = new Vector3(0, height / 2, radius * 0.3f);
			target = new Vector3(0, 0, -radius);
		}
	}
}
