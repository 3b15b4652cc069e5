// Stand-in for SlimDX.Direct3D9.TransformState of the SlimDX Direct3D 9 renderer.
namespace SlimDX.Direct3D9
{
	/// <summary>
	/// The transforms a device holds.
	/// </summary>
	public enum TransformState
	{
		View = 2,
		Projection = 3,
		World = 256
	}
}
