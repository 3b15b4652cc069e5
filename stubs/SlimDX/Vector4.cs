// Stand-in for SlimDX.Vector4 of the SlimDX Direct3D 9 renderer.
using System;

namespace SlimDX
{
	/// <summary>
	/// A four component vector, the result of transforming a Vector3 by a matrix.
	/// </summary>
	[Serializable]
	public struct Vector4
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "X:{0} Y:{1} Z:{2} W:{3}", X, Y, Z, W);
		}
	}
}
