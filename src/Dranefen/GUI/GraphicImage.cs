namespace Dranefen.GUI
{
	/// <summary>
	/// A picture shown in a graphic images list; Tag carries the object it stands for (an album,
	/// for the albums panel).
	/// </summary>
	public class GraphicImage
	{
		private object tag;

		public GraphicImage(object tag)
		{
			this.tag = tag;
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
	}
}
