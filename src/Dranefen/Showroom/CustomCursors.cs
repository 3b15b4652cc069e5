using System.Windows.Forms;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The cursors of the showroom's interactions. Their art is missing, so each is the system
	/// cursor closest to its role.
	/// </summary>
	public static class CustomCursors
	{
		public static Cursor Default
		{
			get { return Cursors.Default; }
		}

		public static Cursor Cross
		{
			get { return Cursors.Cross; }
		}

		public static Cursor CameraOffset
		{
			get { return Cursors.SizeAll; }
		}

		public static Cursor RotateThumbnailsLevel
		{
			get { return Cursors.NoMoveVert; }
		}

		public static Cursor OnBoard
		{
			get { return Cursors.Hand; }
		}

		public static Cursor OnThumbnail
		{
			get { return Cursors.Hand; }
		}

		public static Cursor CantMove
		{
			get { return Cursors.No; }
		}

		public static Cursor CopyToDirectory
		{
			get { return Cursors.UpArrow; }
		}

		public static Cursor MoveToDirectory
		{
			get { return Cursors.PanSouth; }
		}

		public static Cursor AddToAlbum
		{
			get { return Cursors.UpArrow; }
		}
	}
}
