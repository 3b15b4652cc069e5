using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SlimDX;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The thumbnails of one board, in order. They are laid out in levels (pages) of Columns x Rows;
	/// only the board's current level is in the scene.
	/// </summary>
	public class ThumbnailCollection : IEnumerable<Thumbnail>
	{
		private readonly Board board;
		private readonly List<Thumbnail> items = new List<Thumbnail>();
		private int suspended;
		private int thumbnailsInLevel;

		public ThumbnailCollection(Board board)
		{
			this.board = board;
		}

		public Board Board
		{
			get { return board; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public Thumbnail this[int index]
		{
			get { return items[index]; }
		}

		public int IndexOf(Thumbnail thumbnail)
		{
			return items.IndexOf(thumbnail);
		}

		public bool Contains(Thumbnail thumbnail)
		{
			return items.Contains(thumbnail);
		}

		/// <summary>
		/// Appends the thumbnail and lays the board out again.
		/// </summary>
		public void Add(Thumbnail thumbnail)
		{
			Add(thumbnail, true, true, -1, true);
		}

		/// <summary>
		/// Inserts the thumbnail at the index (-1 or past the end: appends). The layout runs when
		/// reposition is set (animated when animate is set); the count change is reported when
		/// notify is set.
		/// </summary>
		public void Add(Thumbnail thumbnail, bool reposition, bool animate, int index, bool notify)
		{
			if (index < 0 || index > items.Count) index = items.Count;
			items.Insert(index, thumbnail);
			thumbnail.ThumbnailCollection = this;
			if (!thumbnail.Listed)
			{
				thumbnail.Listed = true;
				Thumbnail.AllThumbnails.Add(ref thumbnail);
			}
			if (notify) board.Showroom.RaiseThumbnailsCountChanged(board);
			if (reposition) Reposition(animate);
		}

		/// <summary>
		/// Removes the thumbnail from the board and from AllThumbnails, and lays the board out
		/// again.
		/// </summary>
		public void Remove(Thumbnail thumbnail)
		{
			if (!Detach(thumbnail)) return;
			Unlist(thumbnail);
			Reposition();
		}

		/// <summary>
		/// Takes the thumbnail out of the list only; it stays in AllThumbnails.
		/// </summary>
		internal bool Detach(Thumbnail thumbnail)
		{
			if (!items.Remove(thumbnail)) return false;
			board.Showroom.RaiseThumbnailsCountChanged(board);
			return true;
		}

		public void Clear()
		{
			foreach (Thumbnail thumbnail in items) Unlist(thumbnail);
			items.Clear();
			board.Showroom.RaiseThumbnailsCountChanged(board);
			Reposition();
		}

		private static void Unlist(Thumbnail thumbnail)
		{
			thumbnail.RemoveTexture();
			thumbnail.Listed = false;
			Thumbnail.AllThumbnails.Remove(ref thumbnail);
		}

		/// <summary>
		/// Adds a thumbnail for each file of the folder that matches one of the extensions
		/// ("*.jpg", ".jpg" or "jpg"), ordered by name, each file once.
		/// </summary>
		public void LoadFromFileList(string folder, string[] extensions)
		{
			List<string> wanted = new List<string>();
			foreach (string extension in extensions)
			{
				string name = extension.TrimStart('*', '.');
				wanted.Add(name.Length == 0 ? ".*" : "." + name);
			}
			SortedSet<string> files = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (string file in Directory.GetFiles(folder))
			{
				string extension = Path.GetExtension(file);
				if (wanted.Exists(w => w == ".*" || string.Equals(w, extension, StringComparison.OrdinalIgnoreCase))) files.Add(file);
			}
			SuspendReposition();
			foreach (string file in files) Add(new Thumbnail(this, file), false, false, -1, false);
			board.Showroom.RaiseThumbnailsCountChanged(board);
			ResumeReposition(true);
		}

		public void SuspendReposition()
		{
			suspended++;
		}

		/// <summary>
		/// Ends a SuspendReposition; with reposition set the board is laid out (animated) when no
		/// suspension is left.
		/// </summary>
		public void ResumeReposition(bool reposition)
		{
			if (suspended > 0) suspended--;
			if (reposition) Reposition();
		}

		/// <summary>
		/// Lays the thumbnails out with animation when the board is in the scene.
		/// </summary>
		public void Reposition()
		{
			Reposition(true);
		}

		public void RepositionWithoutAnimation()
		{
			Reposition(false);
		}

		/// <summary>
		/// Places each thumbnail that is not dragged in its cell (animated only for a board in the
		/// scene): index i stands in level i / (Columns x Rows), row-major within it. Thumbnails of
		/// the current level come into the scene; the others leave it.
		/// </summary>
		internal void Reposition(bool animate)
		{
			if (suspended > 0) return;
			int perLevel = board.Columns * board.Rows;
			if (perLevel != thumbnailsInLevel)
			{
				thumbnailsInLevel = perLevel;
				board.Showroom.RaiseThumbnailsInLevelCountChanged(board);
			}
			board.ClampThumbnailsLevel();
			bool inScene = board.Showroom.Boards.Contains(board);
			int duration = animate && inScene ? board.Showroom.Boards.AnimationDuration : 0;
			for (int i = 0; i < items.Count; i++)
			{
				Thumbnail thumbnail = items[i];
				if (thumbnail.Dragged) continue;
				bool shown = i / perLevel == board.ThumbnailsLevel;
				thumbnail.InScene = shown;
				SizeF aspect = thumbnail.AspectRatio;
				Vector3 scale = new Vector3(board.ThumbnailWidth * aspect.Width, board.ThumbnailHeight * aspect.Height, board.ThumbnailDepth);
				thumbnail.AnimateTo(board.GetCellPosition(i % perLevel), new Vector3(), scale, (short)(shown ? 255 : 0), duration);
			}
			if (inScene) board.Showroom.UpdateScene();
		}

		public void SelectAll()
		{
			foreach (Thumbnail thumbnail in items) thumbnail.Selected = true;
			board.Showroom.UpdateScene();
		}

		public void ClearSelection()
		{
			foreach (Thumbnail thumbnail in items) thumbnail.Selected = false;
			board.Showroom.UpdateScene();
		}

		public ReferencedThumbnailCollection GetSelectedThumbnails()
		{
			ReferencedThumbnailCollection selected = new ReferencedThumbnailCollection();
			foreach (Thumbnail item in items)
			{
				Thumbnail thumbnail = item;
				if (thumbnail.Selected) selected.Add(ref thumbnail);
			}
			return selected;
		}

		public bool ContainsSelectedThumbnails()
		{
			return items.Exists(t => t.Selected);
		}

		public IEnumerator<Thumbnail> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
