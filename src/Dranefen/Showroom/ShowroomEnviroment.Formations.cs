/*
 * Implements the showroom control's formation, camera, basket and quick-edit handlers, plus the
 * refresh helpers that set its menus, buttons, scroll bar and track bar. Menu and button handlers
 * forward to ApplyFormation, to Controller, or to other members of the control. ApplyFormation
 * changes Controller.Boards.Formation only when the matching layout engine reports CanLayout, then
 * refreshes the formation menu. UpdateFormationState is the broad refresh: it corrects a formation
 * that can no longer be laid out, stops a tour once the collection is empty, then updates the
 * dependent controls and touches IdleTimer. The other Update methods read Controller.Boards and
 * Controller.SelectedThumbnails and write Enabled, Text, Image or Value onto controls; the
 * cameraSwinging field mirrors Controller.IsSwinging.
 */
namespace Dranefen.Showroom
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Dranefen.General;
    using Dranefen.GUI;
    using Dranefen.Showroom.Properties;

    public partial class ShowroomEnviroment : UserControl
    {
        /// <summary>
        /// Both formation handlers go through ApplyFormation, so a click has no effect on the
        /// formation when that engine's CanLayout is false.
        /// </summary>
        private void ApplyDiscsFormation(object sender, EventArgs e) {
            this.ApplyFormation(BoardCollection.FormationTypes.Discs);
        }

        private void ApplyCarouselFormation(object sender, EventArgs e) {
            this.ApplyFormation(BoardCollection.FormationTypes.Carousel);
        }

        /// <summary>
        /// The flag is read back from Controller.IsSwinging after the toggle rather than flipped
        /// locally, so it follows the controller's actual state. The menu text is the stop text
        /// while swinging and the start text otherwise.
        /// </summary>
        private void OnToggleCameraSwing(object sender, EventArgs e) {
            this.Controller.ToggleCameraSwing();
            this.cameraSwinging = this.Controller.IsSwinging;
            this.swingMenuItem.Text = this.cameraSwinging ? this.swingStopText : this.swingStartText;
        }

        /// <summary>
        /// Any running tour is stopped before the camera offsets are reset, so the tour
        /// does not keep moving the camera afterwards.
        /// </summary>
        private void ResetAllFormationsCamera(object sender, EventArgs e) {
            this.StopTour();
            this.Controller.Boards.ResetFormationCameraOffset(true);
        }

        /// <summary>
        /// Same sequence as ResetAllFormationsCamera, but passes false to
        /// ResetFormationCameraOffset instead of true.
        /// </summary>
        private void ResetFormationCamera(object sender, EventArgs e) {
            this.StopTour();
            this.Controller.Boards.ResetFormationCameraOffset(false);
        }

        private void OnRemoveAllBoardsButtonClick(object sender, EventArgs e) {
            this.ConfirmClearBoards();
        }

        private void OnOpenInExplorerClick(object sender, EventArgs e) {
            this.OpenRootInWindowsExplorer();
        }

        private void OnAddAllToBasketButtonClick(object sender, EventArgs e) {
            this.AddAllFilesToBasket();
        }

        private void OnAddSelectedToBasketButtonClick(object sender, EventArgs e) {
            this.AddSelectedImagesToBasket();
        }

        private void OnAddFocusedBoardToBasketButtonClick(object sender, EventArgs e) {
            this.AddBoardImagesToBasket(this.Controller.Boards.FocusedBoard);
        }

        /// <summary>
        /// Each quick edit item passes null and a fixed action to ApplyQuickEdit.
        /// </summary>
        private void OnBringToFrontClick(object sender, EventArgs e) {
            this.ApplyQuickEdit(null, QuickEditActions.BringToFront);
        }

        private void OnSendToBackClick(object sender, EventArgs e) {
            this.ApplyQuickEdit(null, QuickEditActions.SendToBack);
        }

        private void OnRemoveClick(object sender, EventArgs e) {
            this.ApplyQuickEdit(null, QuickEditActions.Remove);
        }

        private void OnEditInTimelineClick(object sender, EventArgs e) {
            this.ApplyQuickEdit(null, QuickEditActions.EditInTimeline);
        }

        /// <summary>
        /// The scroll bar and the navigation buttons both depend on the focused board and the board
        /// count, so they are refreshed together.
        /// </summary>
        private void UpdateLayoutState() {
            this.UpdateThumbnailScrollBar();
            this.UpdateNavigationButtons();
        }

        /// <summary>
        /// Maps each formation to its own layout engine's CanLayout flag, the same check
        /// ApplyFormation makes before assigning.
        /// </summary>
        private bool CanApplyFormation(BoardCollection.FormationTypes formation) {
            switch (formation) {
                case BoardCollection.FormationTypes.CylindricGrid:
                    return this.Controller.Boards.CylinderLayoutEngine.CanLayout;

                case BoardCollection.FormationTypes.Colosseum:
                    return this.Controller.Boards.ColosseumLayoutEngine.CanLayout;

                case BoardCollection.FormationTypes.HorizontalWheel:
                    return this.Controller.Boards.HorizontalWheelLayoutEngine.CanLayout;

                case BoardCollection.FormationTypes.VerticalWheel:
                    return this.Controller.Boards.VerticalWheelLayoutEngine.CanLayout;

                case BoardCollection.FormationTypes.Discs:
                    return this.Controller.Boards.DiscsLayoutEngine.CanLayout;

                case BoardCollection.FormationTypes.Carousel:
                    return this.Controller.Boards.CarouselLayoutEngine.CanLayout;
            }
            // Custom, and any value not listed, reaches this line, so CanApplyFormation(Custom) is
            // false. In UpdateFormationState that means a Custom formation is always replaced by a
            // CylindricGrid attempt.
            return false;
        }

        /// <summary>
        /// The formation is corrected first, so the menus and buttons refreshed afterwards reflect
        /// the formation actually in force.
        /// </summary>
        private void UpdateFormationState() {
            if (!this.CanApplyFormation(this.Controller.Boards.Formation)) {
                // If the cylinder engine cannot lay out either, ApplyFormation leaves the current
                // formation as it is. The menus are still refreshed below.
                this.ApplyFormation(BoardCollection.FormationTypes.CylindricGrid);
            }
            // A tour is stopped only when no boards remain and one is running. With boards
            // present, a running tour continues.
            if ((this.Controller.Boards.Count == 0) && this.IsTouring) {
                this.StopTour();
            }
            this.UpdateLayoutMenuItems();
            this.UpdateTourMenuItem();
            this.UpdateNavigationButtons();
            this.UpdatePasteMenuItem();
            this.UpdateFormationMenu();
            this.IdleTimer.Touch();
        }

        /// <summary>
        /// The formation is only assigned when its layout engine reports CanLayout; otherwise it
        /// stays, and Custom is never set from here. The menu and the button show the one in force.
        /// </summary>
        private void ApplyFormation(BoardCollection.FormationTypes formation) {
            switch (formation) {
                case BoardCollection.FormationTypes.CylindricGrid:
                    if (this.Controller.Boards.CylinderLayoutEngine.CanLayout) {
                        this.Controller.Boards.Formation = BoardCollection.FormationTypes.CylindricGrid;
                    }
                    break;

                case BoardCollection.FormationTypes.Colosseum:
                    if (this.Controller.Boards.ColosseumLayoutEngine.CanLayout) {
                        this.Controller.Boards.Formation = BoardCollection.FormationTypes.Colosseum;
                    }
                    break;

                case BoardCollection.FormationTypes.Custom:
                    break;

                case BoardCollection.FormationTypes.HorizontalWheel:
                    if (this.Controller.Boards.HorizontalWheelLayoutEngine.CanLayout) {
                        this.Controller.Boards.Formation = BoardCollection.FormationTypes.HorizontalWheel;
                    }
                    break;

                case BoardCollection.FormationTypes.VerticalWheel:
                    if (this.Controller.Boards.VerticalWheelLayoutEngine.CanLayout) {
                        this.Controller.Boards.Formation = BoardCollection.FormationTypes.VerticalWheel;
                    }
                    break;

                case BoardCollection.FormationTypes.Discs:
                    if (this.Controller.Boards.DiscsLayoutEngine.CanLayout) {
                        this.Controller.Boards.Formation = BoardCollection.FormationTypes.Discs;
                    }
                    break;

                case BoardCollection.FormationTypes.Carousel:
                    if (this.Controller.Boards.CarouselLayoutEngine.CanLayout) {
                        this.Controller.Boards.Formation = BoardCollection.FormationTypes.Carousel;
                    }
                    break;
            }
            // Runs even when no assignment happened, for example for Custom or a formation whose
            // engine refused. The menu is then redrawn for the unchanged formation.
            this.UpdateFormationMenu();
        }

        /// <summary>
        /// Text and icon come from the current formation. Custom or any unlisted value keeps the
        /// empty string and a null Image, which clears the button's label and icon.
        /// </summary>
        private void UpdateFormationButton() {
            string text = string.Empty;
            Bitmap activeFormationIcon = null;
            switch (this.Controller.Boards.Formation) {
                case BoardCollection.FormationTypes.CylindricGrid:
                    text = BoardCollection.FormationTypes.CylindricGrid.ToString();
                    activeFormationIcon = Resources.CylinderFormationIcon();
                    break;

                case BoardCollection.FormationTypes.Colosseum:
                    text = BoardCollection.FormationTypes.Colosseum.ToString();
                    activeFormationIcon = Resources.ColosseumFormationIcon();
                    break;

                case BoardCollection.FormationTypes.HorizontalWheel:
                    // The two wheel formations take their label from TextHelpers.DecodeBase64Text.
                    // The other formations use the enum member's name.
                    text = TextHelpers.DecodeBase64Text("SABvAHIAaQB6AG8AbgB0AGEAbAAgAFcAaABlAGUAbAA=");
                    activeFormationIcon = Resources.HorizontalWheelFormationIcon();
                    break;

                case BoardCollection.FormationTypes.VerticalWheel:
                    text = TextHelpers.DecodeBase64Text("VgBlAHIAdABpAGMAYQBsACAAVwBoAGUAZQBsAA==");
                    activeFormationIcon = Resources.VerticalWheelFormationIcon();
                    break;

                case BoardCollection.FormationTypes.Discs:
                    text = BoardCollection.FormationTypes.Discs.ToString();
                    activeFormationIcon = Resources.DiscsFormationIcon();
                    break;

                case BoardCollection.FormationTypes.Carousel:
                    text = BoardCollection.FormationTypes.Carousel.ToString();
                    activeFormationIcon = Resources.CarouselFormationIcon();
                    break;
            }
            this.formationButton.Text = text;
            this.formationButton.Image = activeFormationIcon;
        }

        /// <summary>
        /// Each item is enabled from the same CanLayout check that ApplyFormation uses, so an
        /// enabled item is one whose click will actually change the formation.
        /// </summary>
        private void UpdateLayoutMenuItems() {
            this.cylinderMenuItem.Enabled = this.CanApplyFormation(BoardCollection.FormationTypes.CylindricGrid);
            this.colosseumMenuItem.Enabled = this.CanApplyFormation(BoardCollection.FormationTypes.Colosseum);
            this.horizontalWheelMenuItem.Enabled = this.CanApplyFormation(BoardCollection.FormationTypes.HorizontalWheel);
            this.verticalWheelMenuItem.Enabled = this.CanApplyFormation(BoardCollection.FormationTypes.VerticalWheel);
            this.discsMenuItem.Enabled = this.CanApplyFormation(BoardCollection.FormationTypes.Discs);
            this.carouselMenuItem.Enabled = this.CanApplyFormation(BoardCollection.FormationTypes.Carousel);
        }

        /// <summary>
        /// A tour needs at least one board; with zero boards the item is disabled.
        /// </summary>
        private void UpdateTourMenuItem() {
            this.TourMenuItem.Enabled = this.Controller.Boards.Count > 0;
        }

        /// <summary>
        /// With a focused board, a circular engine keeps both buttons enabled. A non-circular one
        /// disables the button at each end: with 5 boards and focus on index 4, Previous stays
        /// enabled and Next is disabled.
        /// </summary>
        private void UpdateNavigationButtons() {
            this.focusButton.Enabled = this.Controller.Boards.Focused;
            if (this.Controller.Boards.Focused) {
                bool canGoPrevious = true;
                bool canGoNext = true;
                if (!this.Controller.Boards.CurrentLayoutEngine.Circular) {
                    Board focusedBoard = this.Controller.Boards.FocusedBoard;
                    int index = this.Controller.Boards.IndexOf(focusedBoard);
                    // A single board is both the first and the last, so it disables both buttons.
                    if (index == 0) {
                        canGoPrevious = false;
                    }
                    if (index == (this.Controller.Boards.Count - 1)) {
                        canGoNext = false;
                    }
                }
                this.previousBoardButton.Enabled = canGoPrevious;
                this.nextBoardButton.Enabled = canGoNext;
            }
            else if (this.Controller.Boards.Count > 2) {
                this.previousBoardButton.Enabled = this.nextBoardButton.Enabled = this.Controller.Boards.CurrentLayoutEngine.Circular;
            }
            else {
                this.previousBoardButton.Enabled = this.nextBoardButton.Enabled = false;
            }
        }

        /// <summary>
        /// The single board is used when the count is exactly 1, even if it is not focused.
        /// Otherwise the focused board is used, which may be null.
        /// </summary>
        private void UpdateThumbnailScrollBar() {
            Board board = this.Controller.Boards.FocusedBoard;
            if (this.Controller.Boards.Count == 1) {
                board = this.Controller.Boards[0];
            }
            // A null board and a board whose MaxThumbnailsLevel is zero or less both end up on the
            // disabled branch.
            int maxLevel = (board != null) ? board.MaxThumbnailsLevel : 0;
            if (maxLevel <= 0) {
                this.ThumbnailScrollBar.Enabled = this.firstPageButton.Enabled = this.lastPageButton.Enabled = false;
            }
            else {
                this.ThumbnailScrollBar.Enabled = true;
                // A Windows Forms scroll bar only lets the user reach Maximum - LargeChange + 1,
                // so adding LargeChange - 1 makes maxLevel the highest reachable value. For
                // example, maxLevel 4 with LargeChange 3 gives Maximum 6, and 6 - 3 + 1 = 4.
                this.ThumbnailScrollBar.Maximum = maxLevel + this.ThumbnailScrollBar.LargeChange - 1;
                // Value is assigned after Maximum, so the board's current level is checked against
                // the new range rather than the old one.
                this.ThumbnailScrollBar.Value = board.ThumbnailsLevel;
                this.firstPageButton.Enabled = this.lastPageButton.Enabled = true;
            }
        }

        /// <summary>
        /// Does nothing when no board is focused, so the track bar keeps its previous position.
        /// </summary>
        private void UpdateThumbnailSizeTrackBar() {
            if (this.Controller.Boards.Focused) {
                // The programmatic Value change is made between SuspendResize and ResumeResize, so
                // whatever those calls govern is paused while the track bar is moved to match the
                // board.
                this.SuspendResize();
                Board focusedBoard = this.Controller.Boards.FocusedBoard;
                // The board's thumbnail width is scaled by TrackMaximum and the cast truncates
                // toward zero: a width of 0.5 with TrackMaximum 200 gives 100.
                this.ThumbnailSizeTrackBar.Value = (int) (focusedBoard.ThumbnailWidth * this.TrackMaximum);
                this.ResumeResize();
            }
        }

        private void UpdatePasteMenuItem() {
            // Both paste items share one state, derived from the controller's IsNothingToPaste.
            this.thumbnailPasteMenuItem.Enabled = this.boardPasteMenuItem.Enabled = !this.Controller.IsNothingToPaste();
        }

        /// <summary>
        /// Every all-board action, whether a button or a menu item, is enabled exactly when at
        /// least one board exists.
        /// </summary>
        private void UpdateAllBoardsButtons() {
            bool hasBoards = this.Controller.Boards.Count > 0;
            this.removeAllBoardsMenuItem.Enabled = this.openInExplorerMenuItem.Enabled = hasBoards;
            this.selectAllBoardsMenuItem.Enabled = hasBoards;
            this.slideshowAllButton.Enabled = this.slideshowAllMenuItem.Enabled = hasBoards;
            this.addAllToBasketButton.Enabled = hasBoards;
            this.removeAllBoardsButton.Enabled = hasBoards;
        }

        private void UpdateSelectedImagesButtons() {
            // All actions on the selected images need at least one selected thumbnail; they are
            // enabled and disabled as a group.
            bool hasSelection = this.Controller.SelectedThumbnails.Count > 0;
            this.quickEditButton.Enabled = hasSelection;
            this.addSelectedToBasketButton.Enabled = hasSelection;
            this.printSelectedButton.Enabled = this.deleteSelectedButton.Enabled = hasSelection;
            this.bringToFrontButton.Enabled = hasSelection;
            this.addSelectedToBasketMenuItem.Enabled = this.printSelectedMenuItem.Enabled = hasSelection;
            this.sendToBackButton.Enabled = hasSelection;
        }
    }
}
