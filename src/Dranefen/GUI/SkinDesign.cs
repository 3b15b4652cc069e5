using System.Drawing;

namespace Dranefen.GUI
{
	/// <summary>
	/// The colours of a skin.
	/// </summary>
	public class SkinDesign
	{
		private Color basicBaseColor = SystemColors.ControlText;

		/// <summary>
		/// The colour that text and outlines are drawn with.
		/// </summary>
		public Color BasicBaseColor
		{
			get { return basicBaseColor; }
			set { basicBaseColor = value; }
		}
	}
}
