using System;

namespace Dranefen.General
{
	/// <summary>
	/// Frees what objects hold.
	/// </summary>
	internal static class Memory
	{
		/// <summary>
		/// Disposes the object when it is disposable; null is ignored.
		/// </summary>
		public static void DisposeObject(object value)
		{
			IDisposable disposable = value as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}
	}
}
