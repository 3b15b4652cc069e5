using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace Dranefen.Showroom
{
	/// <summary>
	/// A board of the showroom: a title area on top and its thumbnails below, shown one level
	/// (page) of Columns x Rows at a time. Board-local space has its centre at the origin, x to the
	/// right, y up and the front facing +z.
	/// </summary>
	public class Board : Item, IDisposable
	{
		/// <summary>
		/// Gap between thumbnail cells, as a part of the thumbnail size.
		/// </summary>
		public const float CellSpacing = 0.15f;

		private readonly ShowroomBase showroom;
		private readonly ThumbnailCollection thumbnails;
		private int thumbnailsLevel;
		private Texture textTexture;
		private bool disposed;

		public Board(ShowroomBase showroom)
			: base(ItemTypes.Board)
		{
			this.showroom = showroom;
			thumbnails = new ThumbnailCollection(this);
			ThumbsArea = new RectangleF(0.05f, 0.15f, 0.9f, 0.8f);
			ThumbnailWidth = 0.6f;
			ThumbnailHeight = 0.6f;
			ThumbnailDepth = 0.04f;
			Title = string.Empty;
			Subtitle = string.Empty;
		}

		public ShowroomBase Showroom
		{
			get { return showroom; }
		}

		public string Title { get; set; }

		public string Subtitle { get; set; }

		/// <summary>
		/// What the board shows (a folder path, an album index); its saved state is kept under
		/// this value's text.
		/// </summary>
		public object Identifier { get; set; }

		/// <summary>
		/// The board's place in the showroom's boards, or -1.
		/// </summary>
		public int Index
		{
			get { return showroom.Boards.IndexOf(this); }
		}

		public bool Selected { get; set; }

		public ThumbnailCollection Thumbnails
		{
			get { return thumbnails; }
		}

		/// <summary>
		/// The part of the board that holds the thumbnails, in parts of the board's width and
		/// height from its top left corner; the title area is above it.
		/// </summary>
		public RectangleF ThumbsArea { get; set; }

		/// <summary>
		/// Width of a square thumbnail, in board units (the board is ShowroomBase.BoardHeight high).
		/// </summary>
		public float ThumbnailWidth { get; set; }

		public float ThumbnailHeight { get; set; }

		public float ThumbnailDepth { get; set; }

		public float Width
		{
			get { return showroom.BoardWidth; }
		}

		public float Height
		{
			get { return showroom.BoardHeight; }
		}

		/// <summary>
		/// Thumbnail cells that fit across the thumbnails area (at least one).
		/// </summary>
		public int Columns
		{
			get { return Math.Max(1, (int)(Width * ThumbsArea.Width / (ThumbnailWidth * (1 + CellSpacing)))); }
		}

		public int Rows
		{
			get { return Math.Max(1, (int)(Height * ThumbsArea.Height / (ThumbnailHeight * (1 + CellSpacing)))); }
		}

		/// <summary>
		/// The level shown, from 0 to MaxThumbnailsLevel.
		/// </summary>
		public int ThumbnailsLevel
		{
			get { return thumbnailsLevel; }
		}

		/// <summary>
		/// The last level: 0 for up to one full level of thumbnails.
		/// </summary>
		public int MaxThumbnailsLevel
		{
			get { return Math.Max(0, (thumbnails.Count - 1) / (Columns * Rows)); }
		}

		public void SetThumbnailsLevel(int level)
		{
			SetThumbnailsLevel(level, true);
		}

		/// <summary>
		/// Shows the level (kept between 0 and MaxThumbnailsLevel), laying the thumbnails out
		/// again with or without animation.
		/// </summary>
		public void SetThumbnailsLevel(int level, bool animate)
		{
			level = Math.Max(0, Math.Min(level, MaxThumbnailsLevel));
			if (level == thumbnailsLevel) return;
			thumbnailsLevel = level;
			showroom.RaiseThumbnailsLevelChanged(this);
			thumbnails.Reposition(animate);
		}

		public void NextThumbnailLevel()
		{
			SetThumbnailsLevel(thumbnailsLevel + 1);
		}

		public void PreviousThumbnailLevel()
		{
			SetThumbnailsLevel(thumbnailsLevel - 1);
		}

		internal void ClampThumbnailsLevel()
		{
			if (thumbnailsLevel <= MaxThumbnailsLevel) return;
			thumbnailsLevel = MaxThumbnailsLevel;
			showroom.RaiseThumbnailsLevelChanged(this);
		}

		/// <summary>
		/// The board-local centre of the cell with the index within a level, the thumbnails
		/// standing just in front of the board.
		/// </summary>
		internal Vector3 GetCellPosition(int cell)
		{
			int columns = Columns;
			float cellWidth = Width * ThumbsArea.Width / columns;
			float cellHeight = Height * ThumbsArea.Height / Rows;
			float left = -Width / 2 + Width * ThumbsArea.Left;
			float top = Height / 2 - Height * ThumbsArea.Top;
			return new Vector3(left + (cell % columns + 0.5f) * cellWidth, top - (cell / columns + 0.5f) * cellHeight, (ShowroomBase.BoardDepth + ThumbnailDepth) / 2);
		}

		public void Focus()
		{
			showroom.Boards.Focus(this);
		}

		/// <summary>
		/// The picture of the title area; UpdateTextTexture takes it to the board's texture.
		/// </summary>
		public Bitmap TextImage { get; set; }

		public Texture TextTexture
		{
			get { return textTexture; }
		}

		public void UpdateTextTexture()
		{
			if (textTexture != null) textTexture.Dispose();
			textTexture = TextImage == null ? null : showroom.CreateTexture(TextImage);
			showroom.UpdateScene();
		}

		public bool Disposed
		{
			get { return disposed; }
		}

		/// <summary>
		/// Frees the textures and takes the thumbnails out of AllThumbnails.
		/// </summary>
		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			if (textTexture != null) textTexture.Dispose();
			textTexture = null;
			foreach (Thumbnail item in thumbnails)
			{
				Thumbnail thumbnail = item;
				thumbnail.RemoveTexture();
				thumbnail.Listed = false;
				Thumbnail.AllThumbnails.Remove(ref thumbnail);
			}
		}
	}
}
