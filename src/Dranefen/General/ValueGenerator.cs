namespace Dranefen.General
{
	using System;

	/// <summary>
	/// Gives random values from one generator shared by the application.
	/// </summary>
	public static class ValueGenerator
	{
		private static readonly Random random = new Random();

		/// <summary>
		/// Returns a random number at least 0 and less than 1.
		/// </summary>
		public static double GenerateRandomDouble()
		{
			lock (random)
				return random.NextDouble();
		}
	}
}
