/*
 * Moves showroom settings between the configuration returned by GetShowroomConfiguration and the
 * live Controller, menus and track bar, and routes keyboard and progress events to the board
 * views. LoadShowroomEnviroment pushes stored values into the controller and menu state.
 * SaveShowroomEnviroment reads most of those values back, so both must list the same settings. The
 * key-down handler reads the focused board once and then runs three independent key checks.
 * Ctrl-only shortcuts and modifier-free keys can therefore both act on one key press. The
 * remaining handlers refresh buttons, formation state or the WorkProgress percentage when the
 * controller raises events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using Dranefen.General;
using ShowroomInteraction;
using AlbumShowroom;

namespace Dranefen.Showroom
{
    /// <summary>
    /// Allows you to view a collection of images in a theatre-like environment.
    /// </summary>
    public partial class ShowroomEnviroment : UserControl
    {
        #region Public Methods

        public void LoadShowroomEnviroment()
        {
            // Layout is suspended while many menu items, the panel and the track bar change, so it
            // is recomputed once at the end rather than after each change.
            SuspendLayout();
            // Board state is restored before the formation is assigned, and before any items are
            // loaded onto the boards.
            Controller.Boards.LoadBoardsState(GetShowroomConfiguration().BoardsState);
            Controller.Formation = GetShowroomConfiguration().BoardsFormationTypes;
            Controller.BackColor = GetShowroomConfiguration().ShowroomBackgroundColor;
            Controller.ShowSkyBox = GetShowroomConfiguration().ShowSkyBox;
            Controller.Boards.AnimationDuration = GetShowroomConfiguration().AnimationDuration;
            Controller.MultiSample = GetShowroomConfiguration().ShowroomMultiSampling;

            // Items are restored only when an album control exists. Each stored board key from
            // LoadedBoards is paired with the album manager's albums, mirroring GetBoardKeys in
            // SaveShowroomEnviroment.
            if (GetAlbumControl() != null)
            {
                Controller.LoadItemsFromPairs(GetShowroomConfiguration().LoadedBoards, GetAlbumControl().Manager.Albums);
            }

            UpdateFormationMenu();
            UpdateViewMenu();

            Controller.FitBoardsWidthToScreen = GetShowroomConfiguration().FitBoardsWidthToScreen;
            Controller.MaximalBoardRatio = GetShowroomConfiguration().MaximalBoardRatio;
            Controller.CurrentCamera.SwingEnabled = GetShowroomConfiguration().CameraSwing;
            swingMenuItem.Text = GetShowroomConfiguration().CameraSwing ? swingStopText : swingStartText;

            // The six offsets are passed in the same order that GetCameraOffsets returns them in
            // SaveShowroomEnviroment. Reordering one call without the other would swap formations'
            // camera positions on the next load.
            Controller.Boards.SetCameraOffsets(
                GetShowroomConfiguration().CylinderCameraPositionOffest,
                GetShowroomConfiguration().ColosseumCameraPositionOffest,
                GetShowroomConfiguration().HorizontalWheelCameraPositionOffest,
                GetShowroomConfiguration().VerticalWheelCameraPositionOffest,
                GetShowroomConfiguration().DiscsCameraPositionOffest,
                GetShowroomConfiguration().CarouselWheelCameraPositionOffest);

            ThumbnailSizeTrackBar.Value = GetShowroomConfiguration().ThumbnailSizeTrackbarValue;
            Controller.ShowImagePreview = GetShowroomConfiguration().ShowImagePreview;
            Controller.ImagePreviewSize = GetShowroomConfiguration().ImagePreviewSize;

            // One stored flag drives both menu checks, so exactly one of the two focus options is
            // checked, and it also selects the focus type.
            bringBoardsMenuItem.Checked = GetShowroomConfiguration().BringBoardsToCamera;
            moveCameraMenuItem.Checked = !GetShowroomConfiguration().BringBoardsToCamera;
            Controller.Boards.FocusType = GetShowroomConfiguration().BringBoardsToCamera
                ? BoardCollection.FocusTypes.BringToCamera
                : BoardCollection.FocusTypes.MoveCamera;

            quickEditPanel.Visible = GetShowroomConfiguration().ShowQuickEdit;
            UpdateSelectedImagesButtons();
            ResumeLayout();
            // ResumeLayout is followed by an explicit PerformLayout so the deferred layout runs
            // now.
            PerformLayout();
        }

        public void SaveShowroomEnviroment()
        {
            // The boards state is cleaned before it is captured, so the saved snapshot is the
            // cleaned one.
            Controller.Boards.CleanBoardsState();
            GetShowroomConfiguration().BoardsState = Controller.Boards.SaveBoardsState();
            GetShowroomConfiguration().LoadedBoards = Controller.GetBoardKeys();
            GetShowroomConfiguration().CameraSwing = Controller.CurrentCamera.SwingEnabled;
            GetShowroomConfiguration().BoardsFormationTypes = Controller.Boards.Formation;
            GetShowroomConfiguration().ShowSkyBox = Controller.ShowSkyBox;
            GetShowroomConfiguration().AnimationDuration = Controller.Boards.AnimationDuration;
            GetShowroomConfiguration().ShowroomMultiSampling = Controller.MultiSample;

            // Background color, fit-to-screen, maximal board ratio and quick-edit visibility are
            // read from the configuration on load but are not written back in this method.
            Vector3 cylinderOffset, colosseumOffset, horizontalWheelOffset, verticalWheelOffset, discsOffset, carouselWheelOffset;
            Controller.Boards.GetCameraOffsets(out cylinderOffset, out colosseumOffset, out horizontalWheelOffset,
                out verticalWheelOffset, out discsOffset, out carouselWheelOffset);
            GetShowroomConfiguration().CylinderCameraPositionOffest = cylinderOffset;
            GetShowroomConfiguration().ColosseumCameraPositionOffest = colosseumOffset;
            GetShowroomConfiguration().HorizontalWheelCameraPositionOffest = horizontalWheelOffset;
            GetShowroomConfiguration().VerticalWheelCameraPositionOffest = verticalWheelOffset;
            GetShowroomConfiguration().DiscsCameraPositionOffest = discsOffset;
            GetShowroomConfiguration().CarouselWheelCameraPositionOffest = carouselWheelOffset;

            GetShowroomConfiguration().ThumbnailSizeTrackbarValue = ThumbnailSizeTrackBar.Value;
            // The boolean is derived from the current focus type, the inverse of the mapping
            // applied on load.
            GetShowroomConfiguration().BringBoardsToCamera = Controller.Boards.FocusType == BoardCollection.FocusTypes.BringToCamera;
            GetShowroomConfiguration().ShowImagePreview = Controller.ShowImagePreview;
            GetShowroomConfiguration().ImagePreviewSize = Controller.ImagePreviewSize;
        }

        #endregion

        #region Event Handlers

        private void HandleShowroomKeyDown(Object sender, KeyEventArgs args)
        {
            // Only sets camera control mode here; nothing in this handler turns it off.
            if (args.KeyCode == cameraModeKey)
            {
                Controller.CameraControlMode = true;
            }

            // The focused board is read once, before any shortcut runs, and every branch below
            // uses this snapshot.
            Board focusedBoard = Controller.Boards.FocusedBoard;
            // Arrow keys rotate the formation whatever modifiers are held: Left or Up by +1, Right
            // or Down by -1.
            switch (args.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                    Controller.Boards.RotateFormation(1);
                    break;

                case Keys.Right:
                case Keys.Down:
                    Controller.Boards.RotateFormation(-1);
                    break;
            }

            // An exact comparison, so Ctrl combined with Shift or Alt matches none of these
            // shortcuts.
            if (args.Modifiers == Keys.Control)
            {
                switch (args.KeyCode)
                {
                    case Keys.A:
                        if (focusedBoard != null)
                        {
                            focusedBoard.Thumbnails.SelectAll();
                        }
                        else
                        {
                            Controller.Boards.SelectAll();
                        }
                        break;

                    case Keys.D:
                        if (focusedBoard != null)
                        {
                            focusedBoard.Thumbnails.ClearSelection();
                        }
                        else
                        {
                            Controller.Boards.ClearThumbnailsSelection();
                        }
                        break;

                    // Pasting needs a focused board; with none, Ctrl+V does nothing.
                    case Keys.V:
                        if (focusedBoard != null)
                        {
                            Controller.PasteOnBoard(focusedBoard);
                        }
                        break;

                    // Ctrl+C and Ctrl+X both mark content for a later paste and differ only in the
                    // copy-mode flag passed: true for copy, false for cut.
                    case Keys.C:
                        Controller.SetCopyMode(true);
                        break;

                    case Keys.X:
                        Controller.SetCopyMode(false);
                        break;

                    case Keys.Add:
                    case Keys.Oemplus:
                        // Each press moves the size by one LargeChange step, up to the track bar's Maximum.
                        ThumbnailSizeTrackBar.Value = Math.Min(ThumbnailSizeTrackBar.Value + ThumbnailSizeTrackBar.LargeChange, ThumbnailSizeTrackBar.Maximum);
                        break;

                    case Keys.Subtract:
                    case Keys.OemMinus:
                        // Clamping keeps the value within the track bar's range, since assigning
                        // an out-of-range Value throws. For example, Value 10, LargeChange 5 and
                        // Minimum 8 gives Max(5, 8) = 8.
                        ThumbnailSizeTrackBar.Value = Math.Max(ThumbnailSizeTrackBar.Value - ThumbnailSizeTrackBar.LargeChange, ThumbnailSizeTrackBar.Minimum);
                        break;
                }
            }

            // Ctrl+Shift+Delete deletes the selected thumbnails. The switch below also sees Delete
            // regardless of modifiers, so the same press then activates the focused board or asks
            // to clear the selected boards.
            if (args.Modifiers == (Keys.Shift | Keys.Control) && args.KeyCode == Keys.Delete)
            {
                DeleteThumbnails(Controller.SelectedThumbnails);
            }
            switch (args.KeyCode)
            {
                // Page Down steps the focused board to its next thumbnail level, or with no
                // focused board rotates the formation by +1 like Left/Up. Page Up mirrors this
                // with -1.
                case Keys.Next:
                    if (focusedBoard != null)
                    {
                        focusedBoard.NextThumbnailLevel();
                    }
                    else
                    {
                        Controller.Boards.RotateFormation(1);
                    }
                    break;

                case Keys.Prior:
                    if (focusedBoard != null)
                    {
                        focusedBoard.PreviousThumbnailLevel();
                    }
                    else
                    {
                        Controller.Boards.RotateFormation(-1);
                    }
                    break;

                case Keys.Delete:
                    if (focusedBoard != null)
                    {
                        ActivateBoard(focusedBoard);
                    }
                    else
                    {
                        ConfirmClearSelectedBoards();
                    }
                    break;
            }
            // The cursor is refreshed after every key press, handled or not, so it reflects any
            // mode change made above.
            Controller.UpdateMouseCursor();

            // PerformKeyDown runs only when keyHandled is not set. The flag is cleared afterwards
            // so it affects just this one key event.
            if(!keyHandled)
            {
                PerformKeyDown(args);
            }
            keyHandled = false;
        }

        private void HandleShowroomKeyUp(Object sender, KeyEventArgs args)
        {
            // Key-up uses the same single-event flag as key-down and clears it the same way.
            if (!keyHandled)
            {
                PerformKeyUp(args);
            }
            keyHandled = false;
        }

        /// <summary>
        /// Applies a subset of the configuration to the running controller without touching board
        /// state, formation or camera offsets.
        /// </summary>
        private void ApplyShowroomSettings(object sender, EventArgs e)
        {
            Controller.FitBoardsWidthToScreen = GetShowroomConfiguration().FitBoardsWidthToScreen;
            Controller.MaximalBoardRatio = GetShowroomConfiguration().MaximalBoardRatio;
            // Runs after both fit settings are assigned, so the aspect-ratio fit uses the new
            // values.
            Controller.FitBoardsAspectRatio();
            Controller.ShowImagePreview = GetShowroomConfiguration().ShowImagePreview;
            Controller.ImagePreviewSize = GetShowroomConfiguration().ImagePreviewSize;
            Controller.ShowSkyBox = GetShowroomConfiguration().ShowSkyBox;
            Controller.Boards.AnimationDuration = GetShowroomConfiguration().AnimationDuration;
            Controller.MultiSample = GetShowroomConfiguration().ShowroomMultiSampling;
            Controller.BackColor = GetShowroomConfiguration().ShowroomBackgroundColor;
        }

        private void OnLoadCompleted(object sender, EventArgs e)
        {
            // Layout state is updated before formation state once loading completes.
            UpdateLayoutState();
            UpdateFormationState();
        }

        private void OnBoardSelectionChanged(object sender, BoardEventArgs e)
        {
            UpdateFormationState();
        }

        private void UpdateFormationOnBoardRemoved(object sender, BoardEventArgs e)
        {
            UpdateFormationState();
        }

        private void OnShowroomLoad(object sender, EventArgs e)
        {
            UpdateFormationState();
        }

        private void UpdateFullScreenButton(object sender, EventArgs e)
        {
            // The button image and the tooltip text are both chosen from IsFullScreen, so they
            // always describe the same state. The tooltip strings are decoded with TextHelpers on
            // every call.
            fullScreenButton.Image = Controller.IsFullScreen
                ? Properties.Resources.ExitFullScreen
                : Properties.Resources.EnterFullScreen;
            toolTip.SetToolTipText(fullScreenButton, Controller.IsFullScreen
                ? TextHelpers.DecodeBase64Text("RQB4AGkAdAAgAEYAdQBsAGwAIABTAGMAcgBlAGUAbgAgAE0AbwBkAGUA")
                : TextHelpers.DecodeBase64Text("RQBuAHQAZQByACAARgB1AGwAbAAgAFMAYwByAGUAZQBuACAATQBvAGQAZQA="));
        }

        private void UpdateBoardControls(object sender, BoardEventArgs e)
        {
            UpdateBoardButtons();
            UpdateThumbnailButtons();
            UpdateAllBoardsButtons();
            // The focused board's basket actions are enabled only while the event carries a board.
            InvokeManager.SetEnabled(addFocusedBoardToBasketMenuItem, e.Board != null);
            InvokeManager.SetEnabled(addFocusedBoardToBasketButton, e.Board != null);
        }

        private void ResetProgress(object sender, EventArgs e)
        {
            WorkProgress = 0;
        }

        private void UpdateWorkProgress(object sender, ProgressEventArgs e)
        {
            // Progress is a fraction scaled to a whole percentage, and the cast truncates. For
            // example, 0.375 becomes 37.5 and then 37.
            WorkProgress = (int)(e.Progress * 100f);
        }

        private void MarkProgressComplete(object sender, EventArgs e)
        {
            // Sets a full 100 on completion rather than relying on the last reported fraction
            // reaching 1.
            WorkProgress = 100;
        }

        #endregion
    }
}
