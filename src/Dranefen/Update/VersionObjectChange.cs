namespace Dranefen.Update
{
	/// <summary>
	/// An object of an update plan and what the update does to it.
	/// </summary>
	public class VersionObjectChange
	{
		private IVersionComparable item;
		private VersionObjectState state;

		public VersionObjectChange(IVersionComparable item, VersionObjectState state)
		{
			this.item = item;
			this.state = state;
		}

		public IVersionComparable Item
		{
			get { return item; }
		}

		public VersionObjectState State
		{
			get { return state; }
		}
	}
}
