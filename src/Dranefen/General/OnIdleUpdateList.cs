using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dranefen.General
{
	/// <summary>
	/// Collects items to update and raises Update once the application is idle, then empties
	/// itself: many changes of one item in a row cost one update. Items may be added from any
	/// thread; Update runs on the thread that created the list.
	/// </summary>
	internal class OnIdleUpdateList<T> : IEnumerable<T>
	{
		private readonly List<T> items = new List<T>();
		private readonly object sync = new object();
		private List<T> updating = new List<T>();

		public event EventHandler Update;

		public OnIdleUpdateList()
		{
			Application.Idle += OnApplicationIdle;
		}

		/// <summary>
		/// Queues the item for the next update, once.
		/// </summary>
		public void Add(T item)
		{
			lock (sync)
			{
				if (!items.Contains(item))
					items.Add(item);
			}
		}

		private void OnApplicationIdle(object sender, EventArgs e)
		{
			lock (sync)
			{
				if (items.Count == 0)
					return;
				updating = new List<T>(items);
				items.Clear();
			}
			if (Update != null)
				Update(this, EventArgs.Empty);
			updating = new List<T>();
		}

		/// <summary>
		/// The items of the update being raised.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return updating.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
