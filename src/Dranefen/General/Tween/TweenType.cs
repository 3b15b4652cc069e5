namespace Dranefen.General.Tween
{
	/// <summary>
	/// Easing curves of an animation; the force of a curve is the power it is raised to.
	/// </summary>
	public enum TweenType
	{
		/// <summary>
		/// Even speed from start to end; the force is not used.
		/// </summary>
		Linear,

		/// <summary>
		/// Fast start slowing down to the end: 1 - (1 - t) ^ force.
		/// </summary>
		Quad
	}
}
