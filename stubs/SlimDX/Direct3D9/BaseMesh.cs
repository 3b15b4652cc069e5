// Stand-in for SlimDX.Direct3D9.BaseMesh of the SlimDX Direct3D 9 renderer: picking intersects the
// ray with the mesh's box for real; drawing does nothing.
using System;

namespace SlimDX.Direct3D9
{
	/// <summary>
	/// A mesh, known here by its axis-aligned box in object space.
	/// </summary>
	public abstract class BaseMesh : IDisposable
	{
		protected BaseMesh(Device device, Vector3 minimum, Vector3 maximum)
		{
			Device = device;
			Minimum = minimum;
			Maximum = maximum;
		}

		public Device Device { get; private set; }

		public Vector3 Minimum { get; private set; }

		public Vector3 Maximum { get; private set; }

		/// <summary>
		/// Intersects the ray with the mesh's box (slab test). The distance counts in lengths of
		/// the ray's direction, from its position to the nearest hit in front of it.
		/// </summary>
		public bool Intersects(Ray ray, out float distance)
		{
			distance = 0;
			float near = float.MinValue, far = float.MaxValue;
			float[] p = { ray.Position.X, ray.Position.Y, ray.Position.Z };
			float[] d = { ray.Direction.X, ray.Direction.Y, ray.Direction.Z };
			float[] lo = { Minimum.X, Minimum.Y, Minimum.Z };
			float[] hi = { Maximum.X, Maximum.Y, Maximum.Z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (p[i] < lo[i] || p[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - p[i]) / d[i];
				float t2 = (hi[i] - p[i]) / d[i];
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > near) near = t1;
				if (t2 < far) far = t2;
				if (near > far) return false;
			}
			if (far < 0) return false;
			distance = near < 0 ? 0 : near;
			return true;
		}

		public void DrawSubset(int attributeId)
		{
		}

		public void Dispose()
		{
		}
	}
}
