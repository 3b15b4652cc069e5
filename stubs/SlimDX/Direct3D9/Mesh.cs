// Stand-in for SlimDX.Direct3D9.Mesh of the SlimDX Direct3D 9 renderer.
namespace SlimDX.Direct3D9
{
	/// <summary>
	/// A mesh made by one of the shape builders.
	/// </summary>
	public class Mesh : BaseMesh
	{
		private Mesh(Device device, Vector3 minimum, Vector3 maximum)
			: base(device, minimum, maximum)
		{
		}

		/// <summary>
		/// A box centred on the origin.
		/// </summary>
		public static Mesh CreateBox(Device device, float width, float height, float depth)
		{
			Vector3 half = new Vector3(width / 2, height / 2, depth / 2);
			return new Mesh(device, -half, half);
		}
	}
}
