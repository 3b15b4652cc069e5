using System;
using System.Windows.Forms;
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Showroom
{
	public partial class ShowroomEnviroment
	{
		/// <summary>
		/// Search... on the empty space's menu: asks for the criteria and the folder (the focused
		/// folder board's first) and shows the images found on a search results board as they are
		/// found, reported on this window's thread.
		/// </summary>
		private void OnSearchClick(object sender, EventArgs e)
		{
			Board board = Controller.Boards.FocusedBoard;
			using (SearchForm form = new SearchForm(Controller.IsFolderBoard(board) ? Controller.GetBoardPath(board) : ""))
			{
				ImageEntry entry = form.ShowDialog(this) == DialogResult.OK ? form.CreateImageEntry() : null;
				if (entry == null)
					return;
				entry.SynchronizingObject = Controller;
				Controller.AddImageBoard(entry, false, form.Folder);
				entry.Start();
			}
		}
	}
}
