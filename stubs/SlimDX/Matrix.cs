// Stand-in for SlimDX.Matrix of the SlimDX Direct3D 9 renderer; computes for real in Direct3D's
// conventions (row vectors, left- and right-handed builders).
using System;

namespace SlimDX
{
	/// <summary>
	/// A 4x4 matrix; a point is transformed as the row vector (x, y, z, 1) times the matrix.
	/// </summary>
	[Serializable]
	public struct Matrix
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public static Matrix Identity
		{
			get
			{
				Matrix m = new Matrix();
				m.M11 = m.M22 = m.M33 = m.M44 = 1f;
				return m;
			}
		}

		/// <summary>
		/// Any index pair outside 0..3 is not checked here: it falls to the default case and reads
		/// or writes M44, unlike SlimDX, whose public indexer throws ArgumentOutOfRangeException.
		/// </summary>
		float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return M11; case 1: return M12; case 2: return M13; case 3: return M14;
					case 4: return M21; case 5: return M22; case 6: return M23; case 7: return M24;
					case 8: return M31; case 9: return M32; case 10: return M33; case 11: return M34;
					case 12: return M41; case 13: return M42; case 14: return M43; default: return M44;
				}
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: M11 = value; break; case 1: M12 = value; break; case 2: M13 = value; break; case 3: M14 = value; break;
					case 4: M21 = value; break; case 5: M22 = value; break; case 6: M23 = value; break; case 7: M24 = value; break;
					case 8: M31 = value; break; case 9: M32 = value; break; case 10: M33 = value; break; case 11: M34 = value; break;
					case 12: M41 = value; break; case 13: M42 = value; break; case 14: M43 = value; break; default: M44 = value; break;
				}
			}
		}

		public static Matrix Multiply(Matrix left, Matrix right)
		{
			Matrix r = new Matrix();
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					float s = 0;
					for (int k = 0; k < 4; k++) s += left[i, k] * right[k, j];
					r[i, j] = s;
				}
			}
			return r;
		}

		public static Matrix operator *(Matrix left, Matrix right)
		{
			return Multiply(left, right);
		}

		/// <summary>
		/// The inverse by Gauss-Jordan elimination with partial pivoting; a singular matrix gives
		/// the identity.
		/// </summary>
		public static Matrix Invert(Matrix matrix)
		{
			double[,] a = new double[4, 8];
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++) a[i, j] = matrix[i, j];
				a[i, i + 4] = 1;
			}
			for (int c = 0; c < 4; c++)
			{
				int p = c;
				for (int i = c + 1; i < 4; i++) if (Math.Abs(a[i, c]) > Math.Abs(a[p, c])) p = i;
				if (Math.Abs(a[p, c]) < 1e-12) return Identity;
				for (int j = 0; j < 8; j++)
				{
					double t = a[c, j];
					a[c, j] = a[p, j];
					a[p, j] = t;
				}
				double d = a[c, c];
				for (int j = 0; j < 8; j++) a[c, j] /= d;
				for (int i = 0; i < 4; i++)
				{
					if (i == c || a[i, c] == 0) continue;
					double f = a[i, c];
					for (int j = 0; j < 8; j++) a[i, j] -= f * a[c, j];
				}
			}
			Matrix r = new Matrix();
			for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) r[i, j] = (float)a[i, j + 4];
			return r;
		}

		public static Matrix Translation(float x, float y, float z)
		{
			Matrix m = Identity;
			m.M41 = x;
			m.M42 = y;
			m.M43 = z;
			return m;
		}

		public static Matrix Translation(Vector3 amount)
		{
			return Translation(amount.X, amount.Y, amount.Z);
		}

		public static Matrix Scaling(float x, float y, float z)
		{
			Matrix m = Identity;
			m.M11 = x;
			m.M22 = y;
			m.M33 = z;
			return m;
		}

		public static Matrix Scaling(Vector3 scale)
		{
			return Scaling(scale.X, scale.Y, scale.Z);
		}

		public static Matrix RotationX(float angle)
		{
			Matrix m = Identity;
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			m.M22 = c;
			m.M23 = s;
			m.M32 = -s;
			m.M33 = c;
			return m;
		}

		public static Matrix RotationY(float angle)
		{
			Matrix m = Identity;
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			m.M11 = c;
			m.M13 = -s;
			m.M31 = s;
			m.M33 = c;
			return m;
		}

		public static Matrix RotationZ(float angle)
		{
			Matrix m = Identity;
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			m.M11 = c;
			m.M12 = s;
			m.M21 = -s;
			m.M22 = c;
			return m;
		}

		/// <summary>
		/// Roll about Z, then pitch about X, then yaw about Y.
		/// </summary>
		public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll)
		{
			return RotationZ(roll) * RotationX(pitch) * RotationY(yaw);
		}

		public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
		{
			Vector3 z = Vector3.Normalize(target - eye);
			Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
			Vector3 y = Vector3.Cross(z, x);
			Matrix m = Identity;
			m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
			m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
			m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
			m.M41 = -Vector3.Dot(x, eye);
			m.M42 = -Vector3.Dot(y, eye);
			m.M43 = -Vector3.Dot(z, eye);
			return m;
		}

		public static Matrix LookAtRH(Vector3 eye, Vector3 target, Vector3 up)
		{
			return LookAtLH(eye, eye - (target - eye), up);
		}

		public static Matrix PerspectiveFovRH(float fov, float aspect, float znear, float zfar)
		{
			Matrix m = PerspectiveFovLH(fov, aspect, znear, zfar);
			m.M33 = -m.M33;
			m.M34 = -1f;
			return m;
		}

		public static Matrix PerspectiveFovLH(float fov, float aspect, float znear, float zfar)
		{
			float yScale = 1f / (float)Math.Tan(fov / 2);
			Matrix m = new Matrix();
			m.M11 = yScale / aspect;
			m.M22 = yScale;
			m.M33 = zfar / (zfar - znear);
			m.M34 = 1f;
			m.M43 = -znear * zfar / (zfar - znear);
			return m;
		}
	}
}
