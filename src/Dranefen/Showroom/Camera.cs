using System;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The showroom's eye, in right-handed space (x right, y up, looking along -z by default):
	/// PositionItem holds where it stands, TargetItem what it looks at; both animate. With
	/// SwingEnabled the eye sways gently around its place.
	/// </summary>
	public class Camera
	{
		private readonly Item positionItem = new Item(ItemTypes.Camera);
		private readonly Item targetItem = new Item(ItemTypes.Camera);

		public Camera()
		{
			FieldOfView = (float)Math.PI / 4;
			AspectRatio = 1;
			targetItem.Position = new Vector3(0, 0, -1);
		}

		public Item PositionItem
		{
			get { return positionItem; }
		}

		public Item TargetItem
		{
			get { return targetItem; }
		}

		public bool SwingEnabled { get; set; }

		/// <summary>
		/// Vertical field of view, in radians.
		/// </summary>
		public float FieldOfView { get; set; }

		/// <summary>
		/// Width over height of the view.
		/// </summary>
		public float AspectRatio { get; set; }

		public bool IsAnimating
		{
			get { return positionItem.IsAnimating || targetItem.IsAnimating; }
		}

		/// <summary>
		/// The perspective from 1 to 1000 units ahead; screen depth 0.9 (where DragThumbnails
		/// fans the thumbnails over a focused board) is then about 10 units ahead, as far as it
		/// puts them without a focused board.
		/// </summary>
		public Matrix ProjectionMatrix
		{
			get { return Matrix.PerspectiveFovRH(FieldOfView, AspectRatio, 1f, 1000f); }
		}

		public Matrix ViewMatrix
		{
			get
			{
				Vector3 eye = positionItem.Position;
				if (SwingEnabled)
				{
					double t = Environment.TickCount / 1000.0;
					eye += new Vector3((float)Math.Sin(t * 0.5) * 0.3f, (float)Math.Sin(t * 0.7) * 0.15f, 0);
				}
				return Matrix.LookAtRH(eye, targetItem.Position, new Vector3(0, 1, 0));
			}
		}

		/// <summary>
		/// The unit vector from the eye to the target.
		/// </summary>
		public Vector3 Direction
		{
			get { return Vector3.Normalize(targetItem.Position - positionItem.Position); }
		}

		/// <summary>
		/// Moves the eye and the target over duration milliseconds (at once when not positive).
		/// </summary>
		public void MoveTo(Vector3 position, Vector3 target, int duration)
		{
			positionItem.AnimateTo(position, new Vector3(), new Vector3(1, 1, 1), 255, duration);
			targetItem.AnimateTo(target, new Vector3(), new Vector3(1, 1, 1), 255, duration);
		}

		/// <summary>
		/// Advances the movement to the tick count; returns whether it ran.
		/// </summary>
		public bool Animate(int now)
		{
			bool positionMoved = positionItem.Animate(now);
			return targetItem.Animate(now) || positionMoved;
		}
	}
}
