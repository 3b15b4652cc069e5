using System;

namespace Dranefen.General
{
	/// <summary>
	/// Mathematical helpers.
	/// </summary>
	public static class MathExtra
	{
		/// <summary>
		/// Converts an angle from degrees to radians.
		/// </summary>
		/// <param name="degrees">The angle in degrees.</param>
		/// <returns>The angle in radians.</returns>
		public static float DegreesToRadians(float degrees)
		{
			return (float)(degrees * Math.PI / 180.0);
		}
	}
}
