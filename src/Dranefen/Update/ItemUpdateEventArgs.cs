using System;

namespace Dranefen.Update
{
	/// <summary>
	/// The object of an update plan that the run is working on.
	/// </summary>
	public class ItemUpdateEventArgs : EventArgs
	{
		private VersionObjectChange change;

		public ItemUpdateEventArgs(VersionObjectChange change)
		{
			this.change = change;
		}

		public IVersionComparable Item
		{
			get { return change.Item; }
		}

		public VersionObjectState State
		{
			get { return change.State; }
		}
	}
}
