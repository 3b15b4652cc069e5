using System.Drawing;

namespace Dranefen.GlobalConfiguration.Properties
{
	/// <summary>
	/// Images of the configuration controls: the file icons to choose from (blank placeholders).
	/// </summary>
	internal static class Resources
	{
		internal static Bitmap FileIcon1
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap FileIcon2
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap FileIcon3
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap FileIcon4
		{
			get { return new Bitmap(32, 32); }
		}
	}
}
