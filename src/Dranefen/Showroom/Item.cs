using System;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// A placed object of the showroom scene: position, rotation (pitch in X, yaw in Y, roll in Z),
	/// scale and alpha, with an eased animation towards target values.
	/// </summary>
	public class Item
	{
		private readonly ItemTypes type;
		private Vector3 position;
		private Vector3 rotation;
		private Vector3 scale = new Vector3(1, 1, 1);
		private short alpha = 255;
		private Matrix worldMatrix = Matrix.Identity;
		private Vector3 fromPosition, fromRotation, fromScale, toPosition, toRotation, toScale;
		private short fromAlpha, toAlpha;
		private int animationStart;
		private int animationDuration;
		private bool animating;

		public Item(ItemTypes type)
		{
			this.type = type;
		}

		public ItemTypes Type
		{
			get { return type; }
		}

		/// <summary>
		/// Setting it ends a running animation; SetWorldMatrix takes it into WorldMatrix.
		/// </summary>
		public Vector3 Position
		{
			get { return position; }
			set
			{
				position = value;
				animating = false;
			}
		}

		public Vector3 Rotation
		{
			get { return rotation; }
			set
			{
				rotation = value;
				animating = false;
			}
		}

		public Vector3 Scale
		{
			get { return scale; }
			set
			{
				scale = value;
				animating = false;
			}
		}

		/// <summary>
		/// Opacity from 0 (hidden) to 255.
		/// </summary>
		public short Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		public Matrix WorldMatrix
		{
			get { return worldMatrix; }
		}

		public bool IsAnimating
		{
			get { return animating; }
		}

		/// <summary>
		/// Scale, then rotation, then translation.
		/// </summary>
		public void SetWorldMatrix()
		{
			worldMatrix = Matrix.Scaling(scale) * Matrix.RotationYawPitchRoll(rotation.Y, rotation.X, rotation.Z) * Matrix.Translation(position);
		}

		/// <summary>
		/// Moves the item to the given values over duration milliseconds, or at once when the
		/// duration is not positive.
		/// </summary>
		public void AnimateTo(Vector3 position, Vector3 rotation, Vector3 scale, short alpha, int duration)
		{
			if (duration <= 0)
			{
				this.position = position;
				this.rotation = rotation;
				this.scale = scale;
				this.alpha = alpha;
				animating = false;
				SetWorldMatrix();
				return;
			}
			fromPosition = this.position;
			fromRotation = this.rotation;
			fromScale = this.scale;
			fromAlpha = this.alpha;
			toPosition = position;
			toRotation = rotation;
			toScale = scale;
			toAlpha = alpha;
			animationStart = Environment.TickCount;
			animationDuration = duration;
			animating = true;
		}

		/// <summary>
		/// Advances a running animation to the given tick count; returns whether it ran.
		/// </summary>
		public bool Animate(int now)
		{
			if (!animating) return false;
			float t = Math.Min(1f, Math.Max(0f, (float)(now - animationStart) / animationDuration));
			float s = t * t * (3 - 2 * t);
			position = Vector3.Lerp(fromPosition, toPosition, s);
			rotation = Vector3.Lerp(fromRotation, toRotation, s);
			scale = Vector3.Lerp(fromScale, toScale, s);
			alpha = (short)(fromAlpha + (toAlpha - fromAlpha) * s);
			if (t >= 1) animating = false;
			SetWorldMatrix();
			return true;
		}
	}
}
