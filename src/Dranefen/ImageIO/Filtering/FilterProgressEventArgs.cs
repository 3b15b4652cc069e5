namespace Dranefen.ImageIO.Filtering
{
	using System;

	/// <summary>
	/// Arguments of event which are fired when progress changes.
	/// </summary>
	public sealed class FilterProgressEventArgs : EventArgs
	{
		/// <summary>
		/// Long storage for total bytes value.
		/// </summary>
		private long totalBytesLong;

		/// <summary>
		/// Long storage for current bytes value.
		/// </summary>
		private long currentByteLong;

		/// <summary>
		/// Returns progress in percents (from 0 to 100).
		/// </summary>
		public float ProgressPercents
		{
			// The product is taken in long before converting, so it cannot overflow for realistic
			// sizes. With TotalBytes of zero the float division gives NaN or infinity rather than
			// an exception, e.g. 50 of 200 bytes gives 25.
			get { return ((float)(this.currentByteLong * 100) / this.totalBytesLong); }
		}

		/// <summary>
		/// Gets or sets number of total bytes.
		/// </summary>
		public long TotalBytes
		{
			get { return (this.totalBytesLong); }

			set { this.totalBytesLong = value; }
		}

		/// <summary>
		/// Gets or sets number of current byte.
		/// </summary>
		public long CurrentByte
		{
			get { return (this.currentByteLong); }

			set { this.currentByteLong = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterProgressEventArgs"/> class.
		/// </summary>
		public FilterProgressEventArgs() : this(0, 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterProgressEventArgs"/> class.
		/// </summary>
		/// <param name="currentByte">Current byte being processed.</param>
		/// <param name="totalBytes">Total number of bytes.</param>
		public FilterProgressEventArgs(long currentByte, long totalBytes)
		{
			// No range check is made, so CurrentByte may exceed TotalBytes and push the percentage
			// above 100.
			this.currentByteLong = currentByte;
			this.totalBytesLong = totalBytes;
		}
	}
}
