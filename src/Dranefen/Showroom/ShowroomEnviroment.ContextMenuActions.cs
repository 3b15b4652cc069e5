/*
 * Context-menu and keyboard handlers for the showroom control. A menu handler climbs from the
 * clicked item to its ShowroomMenuStrip and takes that strip's ClickedItem as the Thumbnail or
 * Board it acts on. It then hands that item to the Controller, to the host's basket, to the
 * quick-edit batch path or to the shared print preview dialog. Image actions use the current
 * thumbnail selection whenever one exists, and use the clicked thumbnail only when nothing is
 * selected. PerformKeyDown and PerformKeyUp map key combinations onto the same helpers and always
 * set keyHandled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.General;
using Dranefen.GUI;

namespace Dranefen.Showroom {
  public partial class ShowroomEnviroment : UserControl {


    #region Contextmenu events

    #region Print images

    /// <summary>
    /// Prints the selected thumbnails if there are any, and otherwise only the thumbnail under the
    /// menu. In the single-image case the document name becomes that file's full path. In the
    /// selection case printName keeps its initial value. If more than 100 images are selected, the
    /// user is asked first. For example, with 150 selected the prompt shows 150; answering No sets
    /// state to false, so no paths are collected and no preview opens.
    /// </summary>
    void OnPrintImagesClick(object sender, EventArgs e) {
      List<String> SelectedFiles = new List<string>();
      string printName = TextHelpers.DecodeBase64Text("");
      bool state = true;

      if (Controller.SelectedThumbnails.Count > 0) {
        // The test is strictly greater than, so exactly 100 selected images print without a
        // prompt.
        if (Controller.SelectedThumbnails.Count > 100) {
          String message = String.Format(TextHelpers.DecodeBase64Text("UAByAGkAbgB0AGkAbgBnACAAewAwAH0AIABpAG0AYQBnAGUAcwAgAG0AYQB5ACAAdABhAGsAZQAgAGwAbwBuAGcAIAB0AGkAbQBlACwAIABjAG8AbgB0AGkAbgB1AGUAIABhAG4AeQB3AGEAeQA/AA=="), Controller.SelectedThumbnails.Count);
          // state stays true only when the answer is Yes.
          state = MsgBox.Show(message, TextHelpers.DecodeBase64Text("UAByAGkAbgB0AA=="), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, this) == DialogResultType.Yes;
        }

        if (state) {
          for (int i = 0; i < Controller.SelectedThumbnails.Count; i++) {
            Thumbnail Thumb = Controller.SelectedThumbnails[i];
            SelectedFiles.Add(Thumb.Info.FullName);
          }
        }
      }
      else {
        Thumbnail Thumb = GetClickedThumbnail(sender);
        printName = Thumb.Info.FullName;
        SelectedFiles.Add(Thumb.Info.FullName);
      }

      // state is false only when the user declined the prompt for a large print.
      if (state) {
        ShowPathsPreview(SelectedFiles, printName);
      }
    }
    
    #endregion
    
    /// <summary>
    /// A non-empty selection takes priority over the clicked thumbnail. The whole selection is
    /// deleted through the controller, whichever thumbnail was right-clicked.
    /// </summary>
    void OnDeleteImagesClick(object sender, EventArgs e) {
      if (Controller.SelectedThumbnails.Count > 0) {
        DeleteThumbnails(Controller.SelectedThumbnails);
        return;
      } else {
        Thumbnail Thumb = GetClickedThumbnail(sender);
        DeleteThumbnail(Thumb);
        return;
      }
    }
    
    /// <summary>
    /// Each quick-edit handler passes the clicked thumbnail and a fixed action to ApplyQuickEdit.
    /// When a selection exists, ApplyQuickEdit ignores that thumbnail and batches every selected
    /// file instead.
    /// </summary>
    void OnRotateClockwiseClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.RotateClockwise);
    }

    void OnRotateCounterclockwiseClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.RotateCounterclockwise);
    }

    void OnFlipHorizontallyClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.FlipHorizontally);
    }

    void OnFlipVerticallyClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.FlipVertically);
    }

    void OnResizeTo800x600Click(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.ResizeTo800x600);
    }

    void OnResizeTo1024x768Click(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.ResizeTo1024x768);
    }

    void OnResizeTo1920x1440Click(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.ResizeTo1920x1440);
    }

    void OnReduceBy50Click(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.ReduceBy50);
    }

    void OnIncreaseBy100Click(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.IncreaseBy100);
    }
    
    void OnFixBrightnessClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.FixBrightness);
    }

    void OnFixLevelsClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.FixLevels);
    }

    void OnRemoveNoiseClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);

      ApplyQuickEdit(Thumb, QuickEditActions.RemoveNoise);
    }

    /// <summary>
    /// With more than one thumbnail selected, the whole selection goes to the basket. With one or
    /// none selected, only the clicked image is added.
    /// </summary>
    void OnAddToBasketClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);
      if (Controller.SelectedThumbnails.Count > 1) {
        AddSelectedImagesToBasket();
        return;
      }
      ApplicationPanel.Host.AddImageToBasket(Thumb.Info.FullName);
    }
    
    void OnCameraControlOffClick(object sender, EventArgs e) {
      Controller.SetCameraControl(false);
    }
    
    void OnCameraControlOnClick(object sender, EventArgs e) {
      Controller.SetCameraControl(true);
    }

    /// <summary>
    /// Thumb.Board is the board that holds the clicked thumbnail, so the controller shows that
    /// board with this thumbnail.
    /// </summary>
    void OnShowOnBoardClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);
      Controller.ShowOnBoard(Thumb.Board, Thumb);
    }

    void OnShowImageLocationClick(object sender, EventArgs e) {
      Thumbnail Thumb = GetClickedThumbnail(sender);
      CallViewInExplorer(Thumb.Board, Thumb.Info.FullName);
    }
    
    void DeleteThumbnail(Thumbnail Thumb) {
      Controller.DeleteThumbnail(Thumb);
    }

    void DeleteThumbnails(ReferencedThumbnailCollection Thumbnails) {
      Controller.DeleteReferencedThumbnails(Thumbnails);
    }
    
    /// <summary>
    /// A null board is ignored. Images are added one at a time, and the basket is repositioned once
    /// after the loop rather than after each image.
    /// </summary>
    void AddBoardImagesToBasket(Board Board) {
      if (Board == null) {
        return;
      }
      foreach (Thumbnail Thumb in Board.Thumbnails) {
        ApplicationPanel.Host.AddImageToBasket(Thumb.Info.FullName);
      }
      ApplicationPanel.Host.RepositionBasketImages();
    }
    
    /// <summary>
    /// Adds every path in Controller.FileList and then repositions the basket once.
    /// </summary>
    void AddAllFilesToBasket() {
      foreach (string FileName in Controller.FileList) {
        ApplicationPanel.Host.AddImageToBasket(FileName);
      }
      ApplicationPanel.Host.RepositionBasketImages();
    }

    void ActivateBoard(Board Board) {
      Controller.ActivateBoard(Board);
    }

    /// <summary>
    /// Asks before clearing every board. Nothing is shown when there are no boards. The board count
    /// is format argument 0 of the message.
    /// </summary>
    void ConfirmClearBoards() {
      int count = Controller.Boards.Count;
      if (count == 0) {
        return;
      }
      string text = TextHelpers.DecodeBase64Text("UgBlAG0AbwB2AGUAIAB7ADAAfQAgAGIAbwBhAHIAZAAoAHMAKQA/AA==");
      string formatted = String.Format(text, count);
      
      string caption = TextHelpers.DecodeBase64Text("UgBlAG0AbwB2AGUAIABBAGwAbAAgAEIAbwBhAHIAZABzAA==");
      MessageBoxButtons buttons = MessageBoxButtons.YesNo;
      MessageBoxIcon icon = MessageBoxIcon.Question;
      DialogResultType choice = MsgBox.Show(formatted, caption, buttons, icon, this);
      if (choice == DialogResultType.Yes) {
        Controller.Boards.Clear();
      }
    }

    /// <summary>
    /// Same confirmation flow as for all boards, but it counts and clears only the selected boards
    /// and passes the first button as the default.
    /// </summary>
    void ConfirmClearSelectedBoards() {
      int count = Controller.SelectedBoards.Count;
      if (count == 0) {
        return;
      }
      string text = TextHelpers.DecodeBase64Text("UgBlAG0AbwB2AGUAIAB7ADAAfQAgAGIAbwBhAHIAZAAoAHMAKQA/AA==");
      string formatted = String.Format(text, count);
      
      string caption = TextHelpers.DecodeBase64Text("UgBlAG0AbwB2AGUAIABTAGUAbABlAGMAdABlAGQAIABCAG8AYQByAGQAcwA=");
      MessageBoxButtons buttons = MessageBoxButtons.YesNo;
      MessageBoxIcon icon = MessageBoxIcon.Question;
      MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
      DialogResultType choice = MsgBox.Show(formatted, caption, buttons, icon,defaultButton, this);
      if (choice == DialogResultType.Yes) {
        Controller.Boards.ClearSelectedBoards();
      }
    }

    /// <summary>
    /// Takes only the selected thumbnails of the given board, not the selection on other boards.
    /// </summary>
    void AddSelectedBoardImagesToBasket(Board Board) {
      foreach (Thumbnail Thumb in Board.Thumbnails.GetSelectedThumbnails()) {
        ApplicationPanel.Host.AddImageToBasket(Thumb.Info.FullName);
      }
      ApplicationPanel.Host.RepositionBasketImages();
    }
    
    void AddSelectedImagesToBasket() {
      foreach (Thumbnail Thumb in Controller.SelectedThumbnails) {
        ApplicationPanel.Host.AddImageToBasket(Thumb.Info.FullName);
      }
      ApplicationPanel.Host.RepositionBasketImages();
    }
    
    /// <summary>
    /// Full screen is left before the path goes to the application's edit request, wrapped in
    /// BitmapEventArgs. The refresh that follows reloads the file's basket entry and thumbnail
    /// textures.
    /// </summary>
    public void EditImage(string path) {
      if (Controller.IsFullScreen) {
        Controller.ExitFullScreen();
      }
      BitmapEventArgs e = new BitmapEventArgs(path);
      ApplicationPanel.OnEditRequest(this, e);
      // The editor may have saved the file.
      RefreshImageFile(path);
    }
    
    /// <summary>
    /// The viewer opens on this thumbnail, with the full paths of its whole collection, in
    /// collection order, as the list to browse.
    /// </summary>
    void ViewThumbnailImage(Thumbnail Thumb) {
      List<String> Files = new List<string>();
      foreach (Thumbnail thumb in Thumb.ThumbnailCollection) {
        Files.Add(thumb.Info.FullName);
      }
      ViewImage(Thumb.Info.FullName, Files);
    }
    
    #region Print preview control call
    
    /// <summary>
    /// All four preview helpers reuse the single PrintPreviewDialog held by MainApplication. Each
    /// call replaces the image and document name before showing the dialog modally over this
    /// control.
    /// </summary>
    void ShowBitmapPreview(Bitmap TempBitmap, string printName) {
      Dranefen.GUI.Dialogs.PrintPreviewDialog PrintPreviewControl = Dranefen.General.MainApplication.PrintPreviewDialog;
      PrintPreviewControl.SetImage(TempBitmap);
      PrintPreviewControl.DocumentName = printName;
      PrintPreviewControl.ShowDialog(this);
    }
    
    void ShowImagesPreview(List<Image> TempImages, string printName) {
      Dranefen.GUI.Dialogs.PrintPreviewDialog PrintPreviewControl = Dranefen.General.MainApplication.PrintPreviewDialog;
      PrintPreviewControl.SetImage(TempImages);
      PrintPreviewControl.DocumentName = printName;
      PrintPreviewControl.ShowDialog(this);
    }
    
    void ShowImagePathPreview(string ImageName, string printName) {
      Dranefen.GUI.Dialogs.PrintPreviewDialog PrintPreviewControl = Dranefen.General.MainApplication.PrintPreviewDialog;
      PrintPreviewControl.SetImage(ImageName);
      PrintPreviewControl.DocumentName = printName;
      PrintPreviewControl.ShowDialog(this);
    }

    void ShowPathsPreview(List<string> ImageNames, string printName) {
      Dranefen.GUI.Dialogs.PrintPreviewDialog PrintPreviewControl = Dranefen.General.MainApplication.PrintPreviewDialog;
      PrintPreviewControl.SetImage(ImageNames);
      PrintPreviewControl.DocumentName = printName;
      PrintPreviewControl.ShowDialog(this);
    }
    
    #endregion
    #endregion
    
    /// <summary>
    /// Items in a submenu are owned by a dropdown, not by the strip. The method therefore recurses
    /// through OwnerItem until it reaches an item whose Owner is a ShowroomMenuStrip. For example,
    /// an item one level down first sees the dropdown as its Owner, then recurses to its parent
    /// item, whose Owner is the strip. It returns null when the sender or an ancestor is not a
    /// ToolStripMenuItem, including when OwnerItem is null at the top.
    /// </summary>
    ShowroomMenuStrip FindOwnerMenuStrip(object sender) {
      var item = sender as ToolStripMenuItem;
      if (item == null) { return null; }
      if (item.Owner is ShowroomMenuStrip) {
        return item.Owner as ShowroomMenuStrip;
      }
      else {
        return FindOwnerMenuStrip(item.OwnerItem);
      }
    }

    /// <summary>
    /// The cast yields null when the strip was opened on something that is not a Board.
    /// </summary>
    Board GetClickedBoard(object sender) {
      var menuStrip = FindOwnerMenuStrip(sender);
      return menuStrip.ClickedItem as Board;
    }
    
    /// <summary>
    /// Returns null when no owning strip is found or when the clicked item is not a Thumbnail.
    /// </summary>
    Thumbnail GetClickedThumbnail(object sender) {
      var menuStrip = FindOwnerMenuStrip(sender);
      if (menuStrip != null) {
        return FindOwnerMenuStrip(sender).ClickedItem as Thumbnail;
      }
      else {
        return null;
      }
    }
    
    #region Keyboard stuff
    
    /// <summary>
    /// board is the focused board and may be null; several shortcuts fall back when it is. Escape
    /// stops dragging and the tour whatever the modifiers. The other branches compare Modifiers for
    /// equality, so Ctrl+Shift+B does not also run the Ctrl+B case.
    /// </summary>
    public void PerformKeyDown(KeyEventArgs e) {
      var board = Controller.Boards.FocusedBoard;
      switch (e.KeyCode) {
        case Keys.Escape:
          {
            Controller.StopDrag();
            StopTour();
            break;
          }
      }
      
      // Ctrl+1 to Ctrl+6 apply the six board formations, and Ctrl+T toggles the tour.
      if (e.Modifiers == Keys.Control) {
        switch (e.KeyCode) {
          case Keys.D1: {
            ApplyFormation(BoardCollection.FormationTypes.CylindricGrid);
            break;
          }
          case Keys.D2: {
            ApplyFormation(BoardCollection.FormationTypes.Colosseum);
            break;
          }
          case Keys.D3: {
            ApplyFormation(BoardCollection.FormationTypes.HorizontalWheel);
            break;
          }
          case Keys.D4: {
            ApplyFormation(BoardCollection.FormationTypes.VerticalWheel);
            break;
          }
          case Keys.D5: {
            ApplyFormation(BoardCollection.FormationTypes.Discs);
            break;
          }
          case Keys.D6: {
            ApplyFormation(BoardCollection.FormationTypes.Carousel);
            break;
          }
          case Keys.T: {
            ToggleTour();
            break;
          }
        }
      }

      if (e.Modifiers == Keys.Control) {
        switch (e.KeyCode) {
          // Ctrl+S opens the focused board's folder, or the root when no board has focus.
          case Keys.S: {
            if (board != null) {
              OpenBoardInWindowsExplorer(board);
            }
            else {
              OpenRootInWindowsExplorer();
            }
            break;
          }
          case Keys.R: {
            ConfirmClearSelectedBoards();
            break;
          }
          case Keys.B: {
            AddAllFilesToBasket();
            break;
          }
        }
      }
      
      // Ctrl+Shift+B adds the focused board's selected images, or the whole selection when no
      // board has focus.
      if (e.Modifiers == (Keys.Shift | Keys.Control)) {
        switch (e.KeyCode) {
          case Keys.B: {
            if (board != null) {
              AddSelectedBoardImagesToBasket(board);
            } else {
              AddSelectedImagesToBasket();
            }
            break;
          }
        }
      }
      
      // Ctrl+Alt+B adds every image of the focused board. Ctrl+Alt+R clears all boards after
      // confirmation, unlike Ctrl+R, which clears only the selected ones.
      if (e.Modifiers == (Keys.Control | Keys.Alt)) {
        switch (e.KeyCode) {
          case Keys.B: {
            if (board != null) {
              AddBoardImagesToBasket(board);
            }
            break;
          }
          case Keys.R:
            ConfirmClearBoards();
            break;
        }
      }
      // Set for every key press, including keys that match no shortcut.
      keyHandled = true;
    }
    
    /// <summary>
    /// Releasing any key ends camera control mode and finishes the current interaction.
    /// </summary>
    public void PerformKeyUp(KeyEventArgs e) {
      Controller.CameraControlMode = false;
      Controller.FinishInteraction();
      keyHandled = true;
    }

    #endregion
  }
}
