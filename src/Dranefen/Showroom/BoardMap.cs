using System.Collections;
using System.Collections.Generic;

namespace Dranefen.Showroom
{
	/// <summary>
	/// Links each board of the showroom to the objects it shows (a folder path, an album, a search
	/// entry), so either can be found from the other. Enumerates board to items.
	/// </summary>
	internal class BoardMap : IEnumerable<KeyValuePair<Board, List<object>>>
	{
		private readonly Dictionary<Board, List<object>> items = new Dictionary<Board, List<object>>();
		private readonly object sync = new object();

		/// <summary>
		/// Links the item to the board.
		/// </summary>
		public void Attach(Board board, object item)
		{
			lock (sync)
			{
				List<object> list;
				if (!items.TryGetValue(board, out list))
				{
					list = new List<object>();
					items.Add(board, list);
				}
				list.Add(item);
			}
		}

		/// <summary>
		/// Puts newItem in the place of oldItem, on the same board.
		/// </summary>
		public void Relink(object oldItem, object newItem)
		{
			lock (sync)
			{
				foreach (List<object> list in items.Values)
				{
					int index = list.IndexOf(oldItem);
					if (index >= 0)
						list[index] = newItem;
				}
			}
		}

		/// <summary>
		/// The board the item is linked to, or null.
		/// </summary>
		public Board GetBoard(object item)
		{
			lock (sync)
			{
				foreach (KeyValuePair<Board, List<object>> pair in items)
				{
					if (pair.Value.Contains(item))
						return pair.Key;
				}
				return null;
			}
		}

		/// <summary>
		/// The items linked to the board (empty when none).
		/// </summary>
		public List<object> GetItems(Board board)
		{
			lock (sync)
			{
				List<object> list;
				return items.TryGetValue(board, out list) ? new List<object>(list) : new List<object>();
			}
		}

		/// <summary>
		/// The first item linked to the board, or null.
		/// </summary>
		public object GetFirstItem(Board board)
		{
			List<object> list = GetItems(board);
			return list.Count > 0 ? list[0] : null;
		}

		public bool ContainsItem(object item)
		{
			return GetBoard(item) != null;
		}

		public bool ContainsBoard(Board board)
		{
			lock (sync)
				return board != null && items.ContainsKey(board);
		}

		/// <summary>
		/// Unlinks the item; a board left without items is dropped.
		/// </summary>
		public void RemoveItem(object item)
		{
			lock (sync)
			{
				Board board = GetBoard(item);
				if (board == null)
					return;
				items[board].Remove(item);
				if (items[board].Count == 0)
					items.Remove(board);
			}
		}

		/// <summary>
		/// Unlinks the board from all its items.
		/// </summary>
		public void RemoveBoard(Board board)
		{
			lock (sync)
				items.Remove(board);
		}

		public void Clear()
		{
			lock (sync)
				items.Clear();
		}

		public IEnumerator<KeyValuePair<Board, List<object>>> GetEnumerator()
		{
			lock (sync)
				return new List<KeyValuePair<Board, List<object>>>(items).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
