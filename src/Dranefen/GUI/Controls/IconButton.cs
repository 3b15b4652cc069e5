using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI.Controls
{
	/// <summary>
	/// A flat tool button showing an icon, with its text beside it when it has one.
	/// </summary>
	public class IconButton : Dranefen.GUI.Button
	{
		public IconButton()
		{
			FlatStyle = FlatStyle.Flat;
			FlatAppearance.BorderSize = 0;
			ImageAlign = ContentAlignment.MiddleLeft;
			TextImageRelation = TextImageRelation.ImageBeforeText;
			Size = new Size(28, 28);
		}
	}
}
