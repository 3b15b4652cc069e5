namespace Dranefen.Update
{
	/// <summary>
	/// How far the work on an object of an update plan has come, in percent.
	/// </summary>
	public class ItemUpdateProgressEventArgs : ItemUpdateEventArgs
	{
		private int percentage;

		public ItemUpdateProgressEventArgs(VersionObjectChange change, int percentage)
			: base(change)
		{
			this.percentage = percentage;
		}

		public int Percentage
		{
			get { return percentage; }
		}
	}
}
