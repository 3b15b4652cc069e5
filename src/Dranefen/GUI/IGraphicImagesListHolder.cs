/*
 * Contract for an owner of a GraphicImagesList, exposing its current selection, four border
 * bitmaps, and add, remove and clear callbacks.
 */
using System.Drawing;


namespace Dranefen.GUI
{

	public interface IGraphicImagesListHolder
	{
		GraphicImagesList CurrentSelection { get; }
		Bitmap BorderMaskImage { get; }
		Bitmap BorderImage { get; }
		Bitmap SelectedBorderImage { get; }
		Bitmap HoverBorderImage { get; }

		void OnAdd(GraphicImage image, bool reposition);
		void OnRemove(GraphicImage image, bool reposition);
		void OnClear();
	}

}
