using System.Drawing;

namespace Dranefen.Showroom.Properties
{
	/// <summary>
	/// The showroom's images. The art is not part of the sources: each image is a blank placeholder
	/// of the size the showroom draws it at.
	/// </summary>
	internal static class Resources
	{
		private static Bitmap Blank(int width, int height)
		{
			return new Bitmap(width, height);
		}

		/// <summary>Full screen button image while the showroom is in a window.</summary>
		internal static Bitmap EnterFullScreen
		{
			get { return Blank(16, 16); }
		}

		/// <summary>Full screen button image while the showroom fills the screen.</summary>
		internal static Bitmap ExitFullScreen
		{
			get { return Blank(16, 16); }
		}

		/// <summary>Tour hint drawn in the top right corner while touring.</summary>
		internal static Bitmap TourHint() { return Blank(128, 32); }

		/// <summary>Ring drawn around the progress pie.</summary>
		internal static Bitmap ProgressRing() { return Blank(96, 96); }

		/// <summary>Tour menu image while touring (stop).</summary>
		internal static Bitmap StopTourImage() { return Blank(16, 16); }

		/// <summary>Tour menu image while not touring (start).</summary>
		internal static Bitmap StartTourImage() { return Blank(16, 16); }

		/// <summary>Cylinder formation icon.</summary>
		internal static Bitmap CylinderFormationIcon() { return Blank(16, 16); }

		/// <summary>Colosseum formation icon.</summary>
		internal static Bitmap ColosseumFormationIcon() { return Blank(16, 16); }

		/// <summary>Horizontal wheel formation icon.</summary>
		internal static Bitmap HorizontalWheelFormationIcon() { return Blank(16, 16); }

		/// <summary>Vertical wheel formation icon.</summary>
		internal static Bitmap VerticalWheelFormationIcon() { return Blank(16, 16); }

		/// <summary>Discs formation icon.</summary>
		internal static Bitmap DiscsFormationIcon() { return Blank(16, 16); }

		/// <summary>Carousel formation icon.</summary>
		internal static Bitmap CarouselFormationIcon() { return Blank(16, 16); }

		/// <summary>Folder board icon.</summary>
		internal static Bitmap FolderBoardIcon() { return Blank(32, 32); }

		/// <summary>Album board icon.</summary>
		internal static Bitmap AlbumBoardIcon() { return Blank(32, 32); }

		/// <summary>Search results board icon.</summary>
		internal static Bitmap SearchBoardIcon() { return Blank(32, 32); }

		/// <summary>Icon of a board of no known kind.</summary>
		internal static Bitmap UnknownBoardIcon() { return Blank(32, 32); }
	}
}
