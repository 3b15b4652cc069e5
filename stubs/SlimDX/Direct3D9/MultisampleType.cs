// Stand-in for SlimDX.Direct3D9.MultisampleType of the SlimDX Direct3D 9 renderer.
namespace SlimDX.Direct3D9
{
	/// <summary>
	/// Samples a pixel of the back buffer takes.
	/// </summary>
	public enum MultisampleType
	{
		None = 0,
		NonMaskable = 1,
		TwoSamples = 2,
		FourSamples = 4,
		EightSamples = 8,
		SixteenSamples = 16
	}
}
