// Stand-in for SlimDX.Direct3D9.PresentParameters of the SlimDX Direct3D 9 renderer.
namespace SlimDX.Direct3D9
{
	/// <summary>
	/// The back buffer a device presents.
	/// </summary>
	public class PresentParameters
	{
		public int BackBufferWidth;
		public int BackBufferHeight;
		public bool Windowed = true;
		public MultisampleType Multisample;
	}
}
