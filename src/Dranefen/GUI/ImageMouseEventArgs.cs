/*
 * Bundles a GraphicImage with a Windows Forms mouse event, both fixed at construction and exposed
 * read-only.
 */
using System.Windows.Forms;

namespace Dranefen.GUI
{
	public class ImageMouseEventArgs
	{
		private GraphicImage image;
		private MouseEventArgs mouseEventArgs;

		/// <summary>
		/// Neither argument is checked for null.
		/// </summary>
		public ImageMouseEventArgs(GraphicImage image, MouseEventArgs mouseEventArgs)
		{
			this.image = image;
			this.mouseEventArgs = mouseEventArgs;
		}

		public GraphicImage Image
		{
			get
			{
				return this.image;
			}
		}

		public MouseEventArgs MouseEventArgs
		{
			get
			{
				return this.mouseEventArgs;
			}
		}
	}
}
