using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The locked 32 bits per pixel ARGB memory of a rectangle of a bitmap. Pixels are reached by
	/// their coordinates in the image the rectangle was taken from.
	/// </summary>
	public sealed unsafe class Surface : IDisposable
	{
		/// <summary>
		/// The bitmap whose memory is locked.
		/// </summary>
		private Bitmap m_Bitmap;

		/// <summary>
		/// The rectangle of the surface in image coordinates.
		/// </summary>
		private Rectangle m_Bounds;

		/// <summary>
		/// The locked rectangle of m_Bitmap.
		/// </summary>
		private Rectangle m_LockBounds;

		/// <summary>
		/// The locked memory, or null once released.
		/// </summary>
		private BitmapData m_Data;

		/// <summary>
		/// Whether the surface made m_Bitmap and disposes it.
		/// </summary>
		private bool m_OwnsBitmap;

		/// <summary>
		/// Constructs a new instance of Surface class over a rectangle of a bitmap, locked for reading and writing.
		/// </summary>
		/// <param name="bitmap">The bitmap.</param>
		/// <param name="bounds">The rectangle of the bitmap.</param>
		public Surface(Bitmap bitmap, Rectangle bounds)
			: this(bitmap, bounds, bounds, ImageLockMode.ReadWrite, false)
		{
		}

		/// <summary>
		/// Constructs a new instance of Surface class.
		/// </summary>
		/// <param name="bitmap">The bitmap.</param>
		/// <param name="bounds">The rectangle of the surface in image coordinates.</param>
		/// <param name="lockBounds">The locked rectangle of the bitmap.</param>
		/// <param name="mode">The lock mode.</param>
		/// <param name="ownsBitmap">Whether the surface disposes the bitmap.</param>
		private Surface(Bitmap bitmap, Rectangle bounds, Rectangle lockBounds, ImageLockMode mode, bool ownsBitmap)
		{
			m_Bitmap = bitmap;
			m_Bounds = bounds;
			m_LockBounds = lockBounds;
			m_OwnsBitmap = ownsBitmap;
			m_Data = bitmap.LockBits(lockBounds, mode, PixelFormat.Format32bppArgb);
		}

		/// <summary>
		/// Gets whether the surface memory is locked and can be used.
		/// </summary>
		public bool Ready
		{
			get { return m_Data != null; }
		}

		/// <summary>
		/// Gets the rectangle of the surface in image coordinates.
		/// </summary>
		public Rectangle Bounds
		{
			get { return m_Bounds; }
		}

		/// <summary>
		/// Gets the address of the blue byte of a pixel; green, red and alpha follow it.
		/// </summary>
		/// <param name="x">The column of the pixel in image coordinates.</param>
		/// <param name="y">The row of the pixel in image coordinates.</param>
		/// <returns>The address of the pixel.</returns>
		public byte* GetPixelPointerAsByte(int x, int y)
		{
			return (byte*)m_Data.Scan0 + (y - m_Bounds.Y) * m_Data.Stride + (x - m_Bounds.X) * 4;
		}

		/// <summary>
		/// Creates a read-only copy of the surface's pixels, at the same image coordinates.
		/// </summary>
		/// <returns>The copy; disposing it disposes its bitmap.</returns>
		public Surface CloneAsReadOnly()
		{
			Rectangle local = new Rectangle(0, 0, m_Bounds.Width, m_Bounds.Height);
			Bitmap copy = new Bitmap(m_Bounds.Width, m_Bounds.Height, PixelFormat.Format32bppArgb);
			using (Surface writer = new Surface(copy, m_Bounds, local, ImageLockMode.WriteOnly, false))
				writer.DrawSurface(this);
			return new Surface(copy, m_Bounds, local, ImageLockMode.ReadOnly, true);
		}

		/// <summary>
		/// Copies the pixels of another surface over this one where the two overlap.
		/// </summary>
		/// <param name="source">The surface to copy.</param>
		public void DrawSurface(Surface source)
		{
			Rectangle area = Rectangle.Intersect(m_Bounds, source.m_Bounds);
			for (int y = area.Top; y < area.Bottom; y++)
			{
				byte* from = source.GetPixelPointerAsByte(area.Left, y);
				byte* to = GetPixelPointerAsByte(area.Left, y);
				Buffer.MemoryCopy(from, to, area.Width * 4, area.Width * 4);
			}
		}

		/// <summary>
		/// Unlocks the surface memory, writing it back to the bitmap.
		/// </summary>
		public void ReleaseSurface()
		{
			if (m_Data != null)
			{
				m_Bitmap.UnlockBits(m_Data);
				m_Data = null;
			}
		}

		/// <summary>
		/// Releases the surface, and disposes its bitmap when the surface made it.
		/// </summary>
		public void Dispose()
		{
			ReleaseSurface();
			if (m_OwnsBitmap && m_Bitmap != null)
				m_Bitmap.Dispose();
			m_Bitmap = null;
		}
	}
}
