// Stand-in for SlimDX.Ray of the SlimDX Direct3D 9 renderer.
using System;

namespace SlimDX
{
	/// <summary>
	/// A ray from Position along Direction; distances along it count in lengths of Direction.
	/// </summary>
	[Serializable]
	public struct Ray
	{
		public Vector3 Position;
		public Vector3 Direction;

		public Ray(Vector3 position, Vector3 direction)
		{
			Position = position;
			Direction = direction;
		}
	}
}
