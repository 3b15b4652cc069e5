/*
 * Draws a header-style menu item, sets up label text styles, shortens captions, loads folders from
 * selected tree nodes into the controller, shows properties for boards and thumbnails, and runs an
 * automatic tour. The tour is driven by a WinForms timer that StartTour creates on first use and
 * that ticks every 100 ms. Each tick blinks a hint, waits for the scene to settle, and then either
 * shows one more thumbnails level on the current board or moves on to another board.
 * CurrentBoardIndex, ThumbnailsLevel, LastBoardTick, LastHintTick and ShowsTourHint carry the tour
 * state from one tick to the next.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dranefen.Showroom.Albums;

using Dranefen.GUI;
using Dranefen.General;

namespace Dranefen.Showroom
{
  /// <summary>A basic class to run the Showroom.</summary>
  public partial class ShowroomEnviroment : UserControl
  {
    /// <summary>
    /// Fills the item white, draws a light gray line along its bottom, and writes bold 11-point
    /// text in the skin's base color, inset 5 pixels. Text is drawn only when the top-level control
    /// is a SkinnedForm; otherwise just the fill and the line appear.
    /// </summary>
    private void DrawMenuItem(object sender, PaintEventArgs e)
    {
      // The Graphics object is shared with the rest of the painting, so the hint is saved here and
      // restored at the end.
      System.Drawing.Text.TextRenderingHint old = e.Graphics.TextRenderingHint;
      e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

      SkinnedForm form = TopLevelControl as SkinnedForm;

      Font font = Font;

      using Font titleFont = new Font(font.FontFamily, 11f, FontStyle.Bold);

      ToolStripMenuItem item = sender as ToolStripMenuItem;

      Rectangle rect = item.ContentRectangle;

      // Growing by 2 and then moving up and left by 1 extends the fill one pixel past every edge
      // of the content rectangle.
      rect.Width += 2;
      rect.Height += 2;

      --rect.Y;
      --rect.X;

      e.Graphics.FillRectangle(Brushes.White, rect);

      using Pen pen = new Pen(Color.LightGray);
      // Bottom - 1 is used because Rectangle.Bottom is exclusive, which puts the line on the last
      // row of the fill.
      e.Graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);

      const int offset = 5;

      // For content 100 wide at X 0, the fill is at X -1 with width 102; after the inset it is at
      // X 4 with width 97, and the text is then drawn from X 3.
      rect.Width -= offset;
      rect.X += offset;

      using StringFormat format = new StringFormat();
      format.LineAlignment = StringAlignment.Center;
      // Text that is too long for the rectangle ends in an ellipsis instead of being clipped.
      format.Trimming = StringTrimming.EllipsisCharacter;

      --rect.X;
      --rect.Y;

      if (form != null) using (SolidBrush brush = new SolidBrush(form.SkinDesign.BasicBaseColor)) e.Graphics.DrawString(item.Text, titleFont, brush, rect, format);

      e.Graphics.TextRenderingHint = old;
    }

    #region Methods
    /// <summary>
    /// Builds the shared centered StringFormat and a 7-point bold font from the control's font
    /// name; this must run before anything uses CenterTextFormat or LabelFont.
    /// </summary>
    void InitializeLabelStyles()
    {
      CenterTextFormat = new StringFormat();
      CenterTextFormat.Alignment = StringAlignment.Center;

      CenterTextFormat.LineAlignment = StringAlignment.Center;

      LabelFont = new Font(Font.Name, 7F, FontStyle.Bold);
    }

    /// <summary>
    /// Limits tooltip text to MaxTextWidth characters, adding a trail when UseEllipsis is set.
    /// </summary>
    string CropTooltipText(string caption)
    {
      if (caption == null) return null;
      return TruncateText(caption, MaxTextWidth, UseEllipsis);
    }

    string TruncateText(string caption, int captionStringWidth, bool ellipsis)
    {
      if (caption == null) return null;

      // When ellipsis is true, 3 characters are reserved for the trail; width 10 turns
      // "abcdefghijkl" into "abcdefg...".
      int maxLength = ellipsis ? captionStringWidth - 3 : captionStringWidth; //this extra space is for the "...".

      // The body returns on its first pass, so the loop works as a single length check. The width
      // counts characters, not pixels, and a caption at or under maxLength is returned unchanged.
      while (caption.Length > maxLength)
      {
        string result = caption.Substring(0, maxLength);
        string theTrail = ellipsis ? "..." : ""; //caption trail

        return result + theTrail;
      }

      return caption;
    }

    /// <summary>
    /// The three menu handlers differ only in their flags: shallow loads the selected folders, deep
    /// loads them and every descendant, and sub-folders-only loads the descendants but not the
    /// selected folders.
    /// </summary>
    void AddFoldersShallow(object sender, EventArgs e)
    {
      AddFolders(FolderSelection, true, false);
    }

    void AddFoldersDeep(object sender, EventArgs e)
    {
      AddFolders(FolderSelection, true, true);
    }

    void AddSubFoldersOnly(object sender, EventArgs e)
    {
      AddFolders(FolderSelection, false, true);
    }

    internal void StopIdleCommand()
    {
      IdleTimer.Stop();
      Controller.BeginShutdown();
    }

    /// <summary>
    /// Works through the selection in order. With folder set, the node's own path is loaded, and
    /// with subFolders set, all its descendants are loaded through LoadFolderNodes; with both flags
    /// false nothing is loaded.
    /// </summary>
    public void AddFolders(GraphicTreeNodeSelectionCollection collection, bool folder, bool subFolders)
    {
      foreach (GraphicTreeNode graphicTreeNode in collection)
      {
        FolderTreeNode folderTreeNode = graphicTreeNode as FolderTreeNode;

        if (folder)
        {
          Controller.LoadFolder(folderTreeNode.LogicalNode.Path);
        }


        if (subFolders)
        {
          LoadFolderNodes(folderTreeNode.Nodes);
        }
      }
    }

    /// <summary>
    /// Walks the tree depth-first, loading each parent before its children, so the recursion is as
    /// deep as the folder tree.
    /// </summary>
    void LoadFolderNodes(GraphicTreeNodeCollection nodes)
    {
      foreach (GraphicTreeNode graphicTreeNode in nodes)
      {
        FolderTreeNode folderTreeNode = graphicTreeNode as FolderTreeNode;
        Controller.LoadFolder(folderTreeNode.LogicalNode.Path);

        if (folderTreeNode.Nodes.Count > 0)
        {
          LoadFolderNodes(folderTreeNode.Nodes);
        }
      }
    }

    /// <summary>
    /// A folder board shows the file properties of its path, and an album board opens a modal
    /// AlbumForm that is disposed once it closes. Any other board, including none, does nothing.
    /// </summary>
    void ShowBoardProperties(object sender, EventArgs e)
    {
      Board board = GetClickedBoard(sender);

      if (Controller.IsFolderBoard(board))
      {
        ShowroomPanel.DisplayFileProperties(Controller.GetBoardPath(board));
        return;
      }

      if (Controller.IsAlbumBoard(board))
      {
        AlbumForm albumForm = new AlbumForm(Controller.GetBoardAlbum(board));
        albumForm.ShowDialog(this);
        albumForm.Dispose();
      }
    }

    void ShowThumbnailProperties(object sender, EventArgs e)
    {
      ShowroomPanel.DisplayFileProperties(GetClickedThumbnail(sender).Info.FullName);
    }

    void OnTourToggleClicked(object sender, EventArgs e)
    {
      ToggleTour();
    }


    /// <summary>
    /// Gets a bool value indicating whether or not the tour is running
    /// </summary>
    public bool IsTouring
    {
      get
      {

        // The timer only exists after the first StartTour, so before that the tour reads as not
        // running.
        if (TourTimer == null)
          return false;

        return TourTimer.Enabled;
      }
    }

    void StartTour()
    {
      // The handler is attached only when the timer is created, so later restarts add no duplicate
      // Tick handlers.
      if (TourTimer == null)
      {
        TourTimer = new System.Windows.Forms.Timer();
        TourTimer.Interval = 100;
        TourTimer.Tick += new EventHandler(OnTourTick);
      }

      BoardCollection boards = Controller.Boards;

      // With no boards the timer is not started, and the tour stays off.
      if (boards.Count == 0)
        return;

      // The tour starts at the focused board and its level, or at board 0 when no board is
      // focused.
      CurrentBoardIndex = Controller.Boards.Focused ? Controller.Boards.FocusedBoard.Index : 0;

      ThumbnailsLevel = Controller.Boards.Focused ? Controller.Boards.FocusedBoard.ThumbnailsLevel : Controller.Boards[0].ThumbnailsLevel;

      Controller.Boards[CurrentBoardIndex].Focus();

      Controller.Boards[CurrentBoardIndex].SetThumbnailsLevel(ThumbnailsLevel);
      // Starts the clock that the board and thumbnail intervals in OnTourTick are measured
      // against.
      this.LastBoardTick = Environment.TickCount;

      TourTimer.Start();
    }

    /// <summary>
    /// Stops the tour.
    /// </summary>
    public void StopTour()
    {
      // Does nothing if the tour was never started.
      if (TourTimer != null)
      {
        Controller.UpdateScene();
        TourTimer.Stop();
      }
    }

    /// <summary>
    /// Toggles the tour state.
    /// </summary>
    public void ToggleTour()
    {
      if (IsTouring)
        StopTour();
      else
        StartTour();
    }

    private void OnTourTick(object sender, EventArgs e)
    {
      // Flips the tour hint about every 500 ms and redraws, independent of board progress;
      // LastHintTick is the time of the last flip.
      if (Environment.TickCount - LastHintTick > 500)
      {
        LastHintTick = Environment.TickCount;
        ShowsTourHint = !ShowsTourHint;
        Controller.UpdateScene();

      }

      // Until WorkProgress reaches 100 and no animation runs, LastBoardTick keeps being reset, so
      // the board and thumbnail intervals count from the moment the scene settles.
      if (WorkProgress != 100 || Controller.IsAnimating)
      {
        LastBoardTick = Environment.TickCount;

        return;
      }

      BoardCollection boards = Controller.Boards;

      Board tourFocusedBoard = boards[CurrentBoardIndex];

      // When enabled, the trackbar is pushed to TourThumbnailsSize times its Maximum, so Maximum
      // 100 and 0.5 give 50. Animation is forced on for that change and then set back to the
      // user's choice.
      if (GetShowroomConfiguration().TourChangeThumbnailsSize)
      {
        bool animate = GetShowroomConfiguration().AnimateThumbnailsSizeChange;
        int thumbnailSize = (int)(ThumbnailSizeTrackBar.Maximum * GetShowroomConfiguration().TourThumbnailsSize);

        // The trackbar is changed only when the board's width times TrackMaximum differs from the
        // target.
        if (tourFocusedBoard.ThumbnailWidth * TrackMaximum != thumbnailSize)
        {
          GetShowroomConfiguration().AnimateThumbnailsSizeChange = true;
          ThumbnailSizeTrackBar.Value = thumbnailSize;
          GetShowroomConfiguration().AnimateThumbnailsSizeChange = animate;
        }
      }

      // Board phase: after TourBoardInterval a focused board is first unfocused, and only at the
      // next interval is another board focused at level 0, so changing boards takes two board
      // intervals.
      if (ThumbnailsLevel > tourFocusedBoard.MaxThumbnailsLevel)
      {

        int diffTime = Environment.TickCount - LastBoardTick;

        if (diffTime > GetShowroomConfiguration().TourBoardInterval)
        {
          if (Controller.Boards.Focused)
          {
            Controller.Boards.UnFocus();
          }
          else
          {
            if (Controller.Boards.CurrentLayoutEngine.Circular)
            {
              // Circular layouts rotate the formation by one instead of advancing the index, so
              // the board now at CurrentBoardIndex gets the focus.
              Controller.Boards.RotateFormation(1);
            }
            else
            {
              // Wraps around at the end; with 3 boards, index 2 goes back to 0.
              CurrentBoardIndex = ((CurrentBoardIndex + 1) >= Controller.Boards.Count) ? 0 : CurrentBoardIndex + 1;
            }

            tourFocusedBoard = Controller.Boards[CurrentBoardIndex];
            tourFocusedBoard.Focus();

            ThumbnailsLevel = 0;
            tourFocusedBoard.SetThumbnailsLevel(ThumbnailsLevel);
          }

          LastBoardTick = Environment.TickCount;
        }
      }

      else
      {
        // Thumbnail phase: each TourThumbnailsInterval shows one more level. With a maximum of 2,
        // the tour shows levels 1 and 2, and then ThumbnailsLevel becomes 3, which moves the next
        // ticks into the board phase.
        int diffTime = Environment.TickCount - LastBoardTick;
        // see if enough delay time passed
        if (diffTime > GetShowroomConfiguration().TourThumbnailsInterval)
        {
          if (ThumbnailsLevel + 1 <= tourFocusedBoard.MaxThumbnailsLevel)
          {
            tourFocusedBoard.Focus();

            tourFocusedBoard.SetThumbnailsLevel(ThumbnailsLevel + 1);
          }

          // This increases even when no level was set, because passing the maximum is what ends
          // the thumbnail phase.
          ++ThumbnailsLevel;

          LastBoardTick = Environment.TickCount;
        }

      }
    }



    /// <summary>
    /// Each of these handlers ends the tour, and the last one also unfocuses the boards.
    /// </summary>
    private void StopTourOnItem(object sender, ItemEventArgs e)
    {
      StopTour();
    }

    private void StopTourOnScroll(object sender, ScrollEventArgs e)
    {
      StopTour();
    }

    private void StopTourAndUnfocus(object sender, EventArgs e)
    {
      StopTour();
      Controller.Boards.UnFocus();
    }

    private void ShowQuickEditMenu(object sender, EventArgs e)
    {
      Dranefen.GUI.General.OpenControlContextMenu(quickEditButton, quickEditContextMenu, 0.0f, -1f, 0.0f, -1f);
    }

    private void ReloadFolderBoard(object sender, EventArgs e)
    {
      Board target = GetClickedBoard(sender);
      // Only folder boards are reloaded; a null or album board is ignored.
      if (target == null || !Controller.IsFolderBoard(target))
        return;
      Controller.ReloadBoard(target);
    }

    protected override void Dispose(bool disposing)
    {
      // Components is disposed only when disposing is true, before the base disposal runs.
      if (disposing && Components != null)
        Components.Dispose();
      base.Dispose(disposing);
    }
    #endregion
  }
}
