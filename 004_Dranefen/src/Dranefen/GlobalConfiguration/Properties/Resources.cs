using System.Drawing;

namespace Dranefen.GlobalConfiguration.Properties
{
	/// <summary>
	/// Images of the configuration controls: the file icons to choose from (blank placeholders).
	/// </summary>
	internal static class Resources
	{
		internal static Bitmap tab0x7F
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap tab0x80
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap tab0x81
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap tab0x83
		{
			get { return new Bitmap(32, 32); }
		}
	}
}
