using System;

namespace Dranefen.Update
{
	/// <summary>
	/// How far a step of an update has come, in percent.
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		private int percentage;

		public ProgressEventArgs(int percentage)
		{
			this.percentage = percentage;
		}

		public int Percentage
		{
			get { return percentage; }
		}
	}
}
