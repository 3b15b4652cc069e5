namespace Dranefen.GUI
{
	/// <summary>
	/// A form painted with the application's skin.
	/// </summary>
	public class SkinnedForm : System.Windows.Forms.Form
	{
		private SkinDesign skinDesign = new SkinDesign();

		public SkinDesign SkinDesign
		{
			get { return skinDesign; }
			set { skinDesign = value; }
		}
	}
}
