using System;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The carousel: boards on a ring facing outwards, seen from outside and above; the first
	/// stands in front. Needs two boards.
	/// </summary>
	public class CarouselLayoutEngine : LayoutEngine
	{
		public CarouselLayoutEngine(BoardCollection boards)
			: base(boards)
		{
		}

		public override bool CanLayout
		{
			get { return Boards.Count >= 2; }
		}

		public override bool Circular
		{
			get { return true; }
		}

		protected override void Place(int index, int count, float width, float height, out Vector3 position, out Vector3 rotation)
		{
			float radius = RingRadius(count, width, 5f);
			float angle = index * 2 * (float)Math.PI / count;
			position = new Vector3(radius * (float)Math.Sin(angle), 0, radius * (float)Math.Cos(angle) - radius - 3 * height);
			rotation = new Vector3(0, angle, 0);
		}

		protected override void PlaceCamera(int count, float width, float height, out Vector3 eye, out Vector3 target)
		{
			eye = new Vector3(0, height * 1.5f, 0);
			target = new Vector3(0, 0, -3 * height);
		}
	}
}
