namespace Dranefen.ImageIO
{
	using System;

	/// <summary>
	/// The exception that is thrown when a file does not hold a valid image.
	/// </summary>
	public sealed class InvalidImageException : Exception
	{
		/// <summary>
		/// Constructs a new instance of InvalidImageException class.
		/// </summary>
		/// <param name="message">The message of the exception.</param>
		/// <param name="innerException">The exception that caused it.</param>
		public InvalidImageException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
