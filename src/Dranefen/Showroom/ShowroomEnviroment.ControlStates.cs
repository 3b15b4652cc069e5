using System;
using System.Diagnostics;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Showroom.Properties;

namespace Dranefen.Showroom
{
	public partial class ShowroomEnviroment
	{
		/// <summary>
		/// The board stepping and focus buttons follow the focused board.
		/// </summary>
		private void UpdateBoardButtons()
		{
			UpdateNavigationButtons();
			UpdateTourMenuItem();
		}

		/// <summary>
		/// The page scroll bar, the thumbnail size and the selection buttons follow the focused board.
		/// </summary>
		private void UpdateThumbnailButtons()
		{
			UpdateThumbnailScrollBar();
			UpdateThumbnailSizeTrackBar();
			UpdateSelectedImagesButtons();
		}

		/// <summary>
		/// Checks the navigation menu's item of the current formation and shows it on the button.
		/// </summary>
		private void UpdateFormationMenu()
		{
			BoardCollection.FormationTypes formation = Controller.Boards.Formation;
			cylinderMenuItem.Checked = formation == BoardCollection.FormationTypes.CylindricGrid;
			colosseumMenuItem.Checked = formation == BoardCollection.FormationTypes.Colosseum;
			horizontalWheelMenuItem.Checked = formation == BoardCollection.FormationTypes.HorizontalWheel;
			verticalWheelMenuItem.Checked = formation == BoardCollection.FormationTypes.VerticalWheel;
			discsMenuItem.Checked = formation == BoardCollection.FormationTypes.Discs;
			carouselMenuItem.Checked = formation == BoardCollection.FormationTypes.Carousel;
			UpdateFormationButton();
		}

		/// <summary>
		/// The full screen button and the swing item show the restored view.
		/// </summary>
		private void UpdateViewMenu()
		{
			UpdateFullScreenButton(this, EventArgs.Empty);
			swingMenuItem.Text = Controller.CurrentCamera.SwingEnabled ? swingStopText : swingStartText;
		}

		/// <summary>
		/// The tour item names what a click does and is offered only while there are boards.
		/// </summary>
		private void UpdateTourState()
		{
			TourMenuItem.Text = IsTouring ? "Stop Tour" : "Start Tour!";
			TourMenuItem.Image = IsTouring ? Resources.StopTourImage() : Resources.StartTourImage();
			TourMenuItem.Enabled = Controller.Boards.Count > 0;
		}

		/// <summary>
		/// The next tour starts at the first board's first page.
		/// </summary>
		private void ResetTour()
		{
			CurrentBoardIndex = 0;
			ThumbnailsLevel = 0;
		}

		/// <summary>
		/// Opens Explorer on the file's folder with the file selected.
		/// </summary>
		private void CallViewInExplorer(Board board, string fileName)
		{
			Process.Start("explorer.exe", "/select,\"" + fileName + "\"");
		}

		/// <summary>
		/// Opens Explorer on the folder of a folder board.
		/// </summary>
		private void OpenBoardInWindowsExplorer(Board board)
		{
			if (Controller.IsFolderBoard(board))
				Process.Start("explorer.exe", "\"" + Controller.GetBoardPath(board) + "\"");
		}

		/// <summary>
		/// Opens Explorer on the computer's root.
		/// </summary>
		private void OpenRootInWindowsExplorer()
		{
			Process.Start("explorer.exe");
		}
	}
}
