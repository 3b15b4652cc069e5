using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The discs: boards stacked one behind the other, each a little to the right and lower, all
	/// turned slightly towards the camera. Not circular: the stack has a front and a back.
	/// </summary>
	public class DiscsLayoutEngine : LayoutEngine
	{
		public DiscsLayoutEngine(BoardCollection boards)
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

		protected override void Place(int index, int count, float width, float height, out Vector3 position, out Vector3 rotation)
		{
			position = new Vector3(index * width * 0.3f, -index * height * 0.1f, -index * height * 0.9f);
			rotation = new Vector3(0, -0.4f, 0);
		}

		protected override void PlaceCamera(int count, float width, float height, out Vector3 eye, out Vector3 target)
		{
			eye = new Vector3(-width * 0.6f, height * 0.4f, 2.6f * height);
			target = new Vector3(0, 0, -height * 0.5f);
		}
	}
}
