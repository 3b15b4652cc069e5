/*
 * Holds one keyframe of a transition: relative offset, zoom factor, rotation angle and alpha,
 * where 0xFF is fully opaque.
 */
namespace Animation
{
	internal sealed class TransitionState
	{
		public System.Drawing.PointF RelativePosition = new System.Drawing.PointF(0,0);
		public float Zoom = 1;
		public float Angle = 0;
		public byte Alpha = 0xFF;

		public TransitionState( System.Drawing.PointF relativePosition, float zoom, float angle, byte alpha )
		{
			this.RelativePosition = relativePosition;
			this.Zoom = zoom;
			this.Angle = angle;
			this.Alpha = alpha;
		}
	}
}
