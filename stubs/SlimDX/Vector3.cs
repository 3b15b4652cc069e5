// Stand-in for SlimDX.Vector3 of the SlimDX Direct3D 9 renderer; computes for real.
using System;

namespace SlimDX
{
	/// <summary>
	/// A three component vector, multiplied with matrices as a row vector (Direct3D order).
	/// </summary>
	[Serializable]
	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public static Vector3 Zero
		{
			get { return new Vector3(); }
		}

		public float Length()
		{
			return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
		}

		public static Vector3 Subtract(Vector3 left, Vector3 right)
		{
			return left - right;
		}

		public static float Dot(Vector3 left, Vector3 right)
		{
			return left.X * right.X + left.Y * right.Y + left.Z * right.Z;
		}

		public static Vector3 Cross(Vector3 left, Vector3 right)
		{
			return new Vector3(left.Y * right.Z - left.Z * right.Y, left.Z * right.X - left.X * right.Z, left.X * right.Y - left.Y * right.X);
		}

		public static Vector3 Normalize(Vector3 vector)
		{
			float length = vector.Length();
			return length == 0 ? vector : vector * (1f / length);
		}

		public static Vector3 Lerp(Vector3 start, Vector3 end, float amount)
		{
			return start + (end - start) * amount;
		}

		/// <summary>
		/// Transforms (x, y, z, 1) by the matrix without the perspective divide.
		/// </summary>
		public static Vector4 Transform(Vector3 vector, Matrix transform)
		{
			return new Vector4(
				vector.X * transform.M11 + vector.Y * transform.M21 + vector.Z * transform.M31 + transform.M41,
				vector.X * transform.M12 + vector.Y * transform.M22 + vector.Z * transform.M32 + transform.M42,
				vector.X * transform.M13 + vector.Y * transform.M23 + vector.Z * transform.M33 + transform.M43,
				vector.X * transform.M14 + vector.Y * transform.M24 + vector.Z * transform.M34 + transform.M44);
		}

		/// <summary>
		/// Transforms (x, y, z, 1) by the matrix and divides by w.
		/// </summary>
		public static Vector3 TransformCoordinate(Vector3 coordinate, Matrix transform)
		{
			Vector4 v = Transform(coordinate, transform);
			float w = v.W == 0 ? 1 : 1f / v.W;
			return new Vector3(v.X * w, v.Y * w, v.Z * w);
		}

		/// <summary>
		/// Transforms a direction (w = 0) by the matrix.
		/// </summary>
		public static Vector3 TransformNormal(Vector3 normal, Matrix transform)
		{
			return new Vector3(
				normal.X * transform.M11 + normal.Y * transform.M21 + normal.Z * transform.M31,
				normal.X * transform.M12 + normal.Y * transform.M22 + normal.Z * transform.M32,
				normal.X * transform.M13 + normal.Y * transform.M23 + normal.Z * transform.M33);
		}

		/// <summary>
		/// Projects an object-space point to screen space: x and y in pixels of the viewport, z
		/// between its MinZ and MaxZ.
		/// </summary>
		public static Vector3 Project(Vector3 vector, Viewport viewport, Matrix projection, Matrix view, Matrix world)
		{
			Vector3 v = TransformCoordinate(vector, world * view * projection);
			return new Vector3(
				viewport.X + (1f + v.X) * 0.5f * viewport.Width,
				viewport.Y + (1f - v.Y) * 0.5f * viewport.Height,
				viewport.MinZ + v.Z * (viewport.MaxZ - viewport.MinZ));
		}

		/// <summary>
		/// Takes a screen-space point back to object space: the inverse of Project.
		/// </summary>
		public static Vector3 Unproject(Vector3 vector, Viewport viewport, Matrix projection, Matrix view, Matrix world)
		{
			Vector3 v = new Vector3(
				(vector.X - viewport.X) / viewport.Width * 2f - 1f,
				1f - (vector.Y - viewport.Y) / viewport.Height * 2f,
				(vector.Z - viewport.MinZ) / (viewport.MaxZ - viewport.MinZ));
			return TransformCoordinate(v, Matrix.Invert(world * view * projection));
		}

		public static Vector3 operator +(Vector3 left, Vector3 right)
		{
			return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
		}

		public static Vector3 operator -(Vector3 left, Vector3 right)
		{
			return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
		}

		public static Vector3 operator -(Vector3 value)
		{
			return new Vector3(-value.X, -value.Y, -value.Z);
		}

		public static Vector3 operator *(Vector3 value, float scale)
		{
			return new Vector3(value.X * scale, value.Y * scale, value.Z * scale);
		}

		public static Vector3 operator *(float scale, Vector3 value)
		{
			return value * scale;
		}

		public static bool operator ==(Vector3 left, Vector3 right)
		{
			return left.X == right.X && left.Y == right.Y && left.Z == right.Z;
		}

		public static bool operator !=(Vector3 left, Vector3 right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3 && (Vector3)obj == this;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "X:{0} Y:{1} Z:{2}", X, Y, Z);
		}
	}
}
