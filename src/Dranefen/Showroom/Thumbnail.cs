using System;
using System.Drawing;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

namespace Dranefen.Showroom
{
	/// <summary>
	/// One image file shown on a board. Its position, rotation and scale are local to the board,
	/// except while it is dragged, when they are world values.
	/// </summary>
	public class Thumbnail : Item
	{
		/// <summary>
		/// Every thumbnail that stands in a board's collection.
		/// </summary>
		public static readonly ReferencedThumbnailCollection AllThumbnails = new ReferencedThumbnailCollection();

		/// <summary>
		/// The larger side of a thumbnail's texture, in texels.
		/// </summary>
		public const int TextureSize = 256;

		private ThumbnailCollection thumbnailCollection;
		private readonly FileInfo info;
		private SizeF aspectRatio = SizeF.Empty;
		private Texture texture;

		/// <summary>
		/// Whether it stands in AllThumbnails.
		/// </summary>
		internal bool Listed;

		/// <summary>
		/// A thumbnail of the file at the path, meant for the given collection; it joins the
		/// collection when added to it.
		/// </summary>
		public Thumbnail(ThumbnailCollection collection, string path)
			: base(ItemTypes.Thumbnail)
		{
			thumbnailCollection = collection;
			info = new FileInfo(path);
		}

		public FileInfo Info
		{
			get { return info; }
		}

		public ThumbnailCollection ThumbnailCollection
		{
			get { return thumbnailCollection; }
			internal set { thumbnailCollection = value; }
		}

		public Board Board
		{
			get { return thumbnailCollection.Board; }
		}

		/// <summary>
		/// The thumbnail's place in its board's collection, or -1.
		/// </summary>
		public int Index
		{
			get { return thumbnailCollection.IndexOf(this); }
		}

		public bool Selected { get; set; }

		/// <summary>
		/// Whether it stands in the board's shown level, and so is drawn and picked.
		/// </summary>
		public bool InScene { get; set; }

		public bool Dragged { get; set; }

		/// <summary>
		/// Marks a thumbnail that was cut and waits to be pasted.
		/// </summary>
		public bool MarkCut { get; set; }

		public Texture Texture
		{
			get { return texture; }
		}

		/// <summary>
		/// The image's width and height over its larger side, read once from the file; (1, 1) when
		/// the file is no readable image.
		/// </summary>
		public SizeF AspectRatio
		{
			get
			{
				if (aspectRatio.IsEmpty)
				{
					try
					{
						using (FileStream stream = info.OpenRead())
						using (Image image = Image.FromStream(stream, false, false))
						{
							float side = Math.Max(image.Width, image.Height);
							aspectRatio = new SizeF(image.Width / side, image.Height / side);
						}
					}
					catch (Exception)
					{
						aspectRatio = new SizeF(1, 1);
					}
				}
				return aspectRatio;
			}
		}

		/// <summary>
		/// Makes the texture when it is missing.
		/// </summary>
		internal void LoadTexture(ITextureManager manager)
		{
			if (texture != null) return;
			SizeF aspect = AspectRatio;
			texture = manager.CreateTexture(info.FullName, new Size(Math.Max(1, (int)(aspect.Width * TextureSize)), Math.Max(1, (int)(aspect.Height * TextureSize))));
		}

		/// <summary>
		/// Drops the texture, so it is made again from the file (after the file changed).
		/// </summary>
		public void RemoveTexture()
		{
			if (texture != null) texture.Dispose();
			texture = null;
			aspectRatio = SizeF.Empty;
		}

		/// <summary>
		/// Moves the thumbnail to the position (-1: the end) of the board's collection, keeping its
		/// place in the world so it slides to its new spot.
		/// </summary>
		public void MoveToBoard(Board board, int position)
		{
			Board source = Board;
			if (source != board)
			{
				KeepWorldPlace(source, board);
				source.Thumbnails.Detach(this);
			}
			else
			{
				thumbnailCollection.Detach(this);
			}
			board.Thumbnails.Add(this, true, true, position, true);
			if (source != board) source.Thumbnails.Reposition();
		}

		/// <summary>
		/// Adds a new thumbnail of the same file at the position (-1: the end) of the board's
		/// collection.
		/// </summary>
		public void CopyToBoard(Board board, int position)
		{
			Thumbnail copy = new Thumbnail(board.Thumbnails, info.FullName);
			copy.Position = Position;
			copy.Rotation = Rotation;
			copy.Scale = Scale;
			copy.KeepWorldPlace(Board, board);
			board.Thumbnails.Add(copy, true, true, position, true);
		}

		private void KeepWorldPlace(Board from, Board to)
		{
			if (Dragged) return;
			Vector4 world = Vector3.Transform(Position, from.WorldMatrix);
			Vector4 local = Vector3.Transform(new Vector3(world.X, world.Y, world.Z), Matrix.Invert(to.WorldMatrix));
			Position = new Vector3(local.X, local.Y, local.Z);
			SetWorldMatrix();
		}
	}
}
