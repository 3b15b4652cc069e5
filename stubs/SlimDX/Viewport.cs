// Stand-in for SlimDX.Viewport of the SlimDX Direct3D 9 renderer.
using System;

namespace SlimDX
{
	/// <summary>
	/// The screen rectangle and depth range a scene is drawn into.
	/// </summary>
	[Serializable]
	public struct Viewport
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;
		public float MinZ;
		public float MaxZ;

		public Viewport(int x, int y, int width, int height)
			: this(x, y, width, height, 0f, 1f)
		{
		}

		public Viewport(int x, int y, int width, int height, float minZ, float maxZ)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
			MinZ = minZ;
			MaxZ = maxZ;
		}
	}
}
