using System.Collections.ObjectModel;

namespace Dranefen.GUI
{
	/// <summary>
	/// A list of graphic images; it is also the data dragged from one view to another (the
	/// showroom takes the albums tagged on them).
	/// </summary>
	public class GraphicImagesList : Collection<GraphicImage>
	{
	}
}
