/*
 * Event handlers for the showroom control that link the controller, its board collection and the
 * toolbar and menu controls. The overlay painter reads LoadProgress, WorkProgress, IsTouring and
 * the board count on each repaint; the load and progress handlers only set those values. Many
 * input handlers call StopTour, and some touch IdleTimer, before they act. Thumbnail size comes
 * from the size track bar unless IsResizeSuspended is set, and it goes to the focused board or,
 * when no board is focused, to every board. Context menu handlers set item text and enabled state
 * from the board or thumbnail carried in the event args.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using Dranefen.General;
using Dranefen.GUI;
using Dranefen.Showroom.Albums;
using Dranefen.Showroom.Properties;


namespace Dranefen.Showroom
{
	public partial class ShowroomEnviroment : UserControl
	{
		#region Methods
		
		#region Event Handlers
		
		/// <summary>
		/// Draws up to four independent layers over the controller in a fixed order: the
		/// empty-collection message, the tour hint, the load progress text and the work progress
		/// ring.
		/// </summary>
		private void OnPaintOverlay(object sender, PaintEventArgs e)
		{
			Graphics gfx = e.Graphics;

			gfx.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			
			gfx.SmoothingMode = SmoothingMode.AntiAlias;

			ShowroomBase showroom = this.Controller;

			if (showroom != null)
			{
				BoardCollection boards = showroom.Boards;
				if (boards != null)
				{
					// The message shows only when a boards collection exists and is empty; the
					// StringFormat centers it on both axes within the controller's full area.
					if (boards.Count == 0)
					{
						Rectangle r = new Rectangle(0, 0, Controller.Width, Controller.Height);
						using StringFormat sf = new StringFormat ();
						sf.Alignment = StringAlignment.Center;
						sf.LineAlignment = StringAlignment.Center;
						gfx.DrawString(TextHelpers.DecodeBase64Text("VABvACAAbgBhAHYAaQBnAGEAdABlACAAdABoAHIAbwB1AGcAaAAgAHkAbwB1AHIAIABwAGkAYwB0AHUAcgBlAHMALAAgAGQAcgBhAGcAIABvAHIAIABkAG8AdQBiAGwAZQAgAGMAbABpAGMAawAgAGEAIABmAG8AbABkAGUAcgAgAGYAcgBvAG0AIAB0AGgAZQAgAGwAZQBmAHQAIABwAGEAbgBlAC4A"), this.Font, Brushes.DimGray, r, sf );
					}
				}
			}

			// Show the tour hint while touring.
			if (this.ShowsTourHint && this.IsTouring == true)
			{
				Bitmap hintImage = Resources.TourHint();
				e.Graphics.DrawImageUnscaled(hintImage, Controller.Width - Resources.TourHint().Width, 0);
			}

			//draw load progress
			{
				Point p = new Point(10, 10);
				// A LoadProgress of 100 means loading is finished; any other value draws the
				// decoded template with the percentage formatted in, 10 pixels from the top-left
				// corner.
				if (this.LoadProgress != 100)
				{
					String str = String.Format(TextHelpers.DecodeBase64Text("TABvAGEAZABpAG4AZwAgAEIAbwBhAHIAZABzAC4ALgAuACAAewAwAH0AJQA="), this.LoadProgress);
					using (SolidBrush brush = new SolidBrush(Controller.ForeColor)) e.Graphics.DrawString(str, this.Font, brush, p);
					p.Y += 20;
				}
			}

			//draw progress ring
			if (this.WorkProgress != 100)
			{
				// The hint is changed here, after the load text has been drawn with grid-fitted
				// text, so only the ring's label uses antialiased text.
				e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
				Size size = Resources.ProgressRing().Size;
				// Centers the ring image; for example, a controller 800 wide with a 120-wide ring
				// gives left = (800 - 120) / 2 = 340.
				int left = (Controller.Width - size.Width) / 2;
				int top = (Controller.Height - size.Height) / 2;
				Rectangle rect = new Rectangle(new Point(left, top), size);
				Graphics g = e.Graphics;
				g.DrawImageUnscaled(Resources.ProgressRing(), rect);
				// Shrinks the rectangle by 12 on each side, so 120x120 becomes 96x96, and the pie
				// sits inside the ring's border. The sweep starts at -90 degrees (the top) and
				// turns clockwise; WorkProgress 25 gives 360 * 25 / 100f = 90 degrees.
				rect.Inflate(-12, -12);
				e.Graphics.FillPie(Brushes.LightGray, rect, -90, 360 * this.WorkProgress / 100f);

				string progressString = String.Format(TextHelpers.DecodeBase64Text("IAB7ADAAfQAlAA=="), this.WorkProgress);

				e.Graphics.DrawString(progressString, this.LabelFont, Brushes.DimGray, rect, this.CenterTextFormat );

			}
		}
		
		private void ShowLoadingButton (object sender, System.EventArgs e)
		{
			InvokeManager.SetVisible(this.LoadingButton, true);
		}
		
		private void HideLoadingButton (object sender, System.EventArgs e)
		{
			InvokeManager.SetVisible(this.LoadingButton, false);
			// Setting 100 here stops the overlay from drawing the load text once the loading
			// button is hidden.
			this.LoadProgress = 100;
		}
		
		private void OnLoadProgressChanged (object sender, ProgressEventArgs e)
		{
			// The cast truncates, so a Progress of 0.456 gives 45, not 46.
			this.LoadProgress = (int)(e.Progress * 100);
		}
		
		private void OnBoardInserted (object sender, BoardEventArgs e)
		{
			UpdateStatusLabel();
			UpdateFormationState();
		}
		
		private void OnBoardRemoved (object sender, BoardEventArgs e)
		{
			UpdateStatusLabel();
		}
		
		private void OnThumbnailsCountChanged (object sender, BoardEventArgs e)
		{
			UpdateStatusLabel();
			
			IdleTimer.Touch();
		}
		
		private void OnSelectionChanged (object sender, EventArgs e)
		{
			UpdateSelectedImagesButtons();
			UpdateStatusLabel();
		}
		
		private void OnBoardStateChanged (object sender, BoardStateEventArgs e)
		{
			// The identifier is either an album index or a folder path. A path whose directory is
			// gone, or an index at or beyond the album count, sets e.Remove. For example, "3" with
			// three albums is removed. A negative index is kept.
			int albumIndex = -1;
			String identifier = e.Identifier;

			if (!int.TryParse (identifier, out albumIndex))
			{
				if (!Directory.Exists (identifier))
				{
					e.Remove = true;
				}
			}
			else if (albumIndex >= GetAlbumControl().Manager.Albums.Count)
			{
				e.Remove = true;
			}
		}

		/// <summary>
		/// Shows the cropped file name as the menu text and the full path as its tooltip.
		/// </summary>
		void UpdateFileMenuItem(ShowroomBase sender, ContextItemEventArgs e)
		{
			Thumbnail thumbnail = e.Item as Thumbnail;
			this.FileNameMenuItem.Text = CropTooltipText(thumbnail.Info.Name);
			this.FileNameMenuItem.ToolTipText = thumbnail.Info.FullName;
		}

		void UpdateBoardMenus(ShowroomBase sender, ContextItemEventArgs e)
		{
			Board board = e.Item as Board;

			// Text and tooltip both get the cropped title; a subtitle, when present, is added to
			// the tooltip only, after a decoded separator.
			this.BoardTitleMenuItem.Text = this.BoardTitleMenuItem.ToolTipText = CropTooltipText(board.Title);
			if (!String.IsNullOrEmpty(board.Subtitle))
			{
				this.BoardTitleMenuItem.ToolTipText += TextHelpers.DecodeBase64Text("DQAKAA==") + CropTooltipText(board.Subtitle);
			}
			// The text depends on whether this board is the one currently focused, so the same
			// item toggles zoom.
			this.FocusMenuItem.Text = (this.Controller.Boards.FocusedBoard == board ? TextHelpers.DecodeBase64Text("WgBvAG8AbQAgAE8AdQB0AA==") : TextHelpers.DecodeBase64Text("WgBvAG8AbQAgAEkAbgA="));
			this.boardAddToBasketMenuItem.Text = CropTooltipText(String.Format(TextHelpers.DecodeBase64Text("QQBkAGQAIAAiAHsAMAB9ACIAIAB0AG8AIABCAGEAcwBrAGUAdAA="), board.Title));
			this.ClearImageSelectionMenuItem.Enabled = this.boardAddSelectedToBasketMenuItem.Enabled = board.Thumbnails.ContainsSelectedThumbnails();
			this.boardRemoveSelectedBoardsMenuItem.Enabled = (this.Controller.SelectedBoards.Count > 0);
			// The separator and reload item show for boards the controller owns or references;
			// details show only for owned boards.
			bool showBoardProp = this.Controller.OwnsBoard(board) || this.Controller.ReferencesBoard(board);
			this.BoardSeparator.Visible = showBoardProp;
			this.ReloadFolderMenuItem.Visible = showBoardProp;
			this.DetailsMenuItem.Visible = this.Controller.OwnsBoard(board);
		}

		void UpdateBoardSelectionMenu(ShowroomBase sender, ContextItemEventArgs e)
		{
			this.clearBoardSelectionMenuItem.Enabled = (this.Controller.SelectedBoards.Count > 0);
		}

		void RefreshTourState(object sender, System.EventArgs e)
		{
			UpdateTourState();
		}
		
		/// <summary>
		/// Unlike OnUserInteraction, this also resets the tour, so a later tour starts from its
		/// beginning.
		/// </summary>
		void OnInteractionTouched(object sender, System.EventArgs e)
		{
			StopTour();
			ResetTour();
			IdleTimer.Touch();
		}
		
		private void OnBoardFocusChanged(object sender, BoardEventArgs e)
		{
			// Toggles focus: the board that is already focused is unfocused, and any other board
			// is focused. The && keeps Equals from running when nothing is focused.
			if (Controller.Boards.Focused && (Controller.Boards.FocusedBoard.Equals(e.Board)))
			{
				Controller.Boards.UnFocus();
			}
			else
			{
				Controller.Boards.Focus(e.Board);
			}
		}
		
		private void OnThumbnailSelected(object sender, ThumbnailEventArgs e)
		{
			ViewThumbnailImage(e.Thumbnail);
		}
		
		private void OnUserInteraction(object sender, System.EventArgs e)
		{
			StopTour();
			IdleTimer.Touch();
		}
		
		private void ShowItemDetails(object sender, ItemEventArgs e)
		{
			// Only thumbnails have file details to show, and nothing is done when no application
			// panel is attached.
			if (!(e.Item is Thumbnail) ||
				ApplicationPanel == null)
			{
				return;
			}
			
			ApplicationPanel.Host.UpdateExtraDetails((e.Item as Thumbnail).Info.FullName);
		}
		
		private void OnTourInterrupted(object sender, ItemEventArgs e)
		{
			StopTour();
		}
		
		/// <summary>
		/// SuspendResize and ResumeResize bracket changes to the size track bar, so
		/// OnThumbnailSizeChanged ignores the Value changes made in between.
		/// </summary>
		private void SuspendResize ()
		{
			IsResizeSuspended = true;
		}
		
		private void ResumeResize ()
		{
			IsResizeSuspended = false;
		}
		
		private void OnThumbnailSizeChanged(object sender, System.EventArgs e)
		{
			if (IsResizeSuspended)
			{
				return;
			}
			
			float currentValue = this.ThumbnailSizeTrackBar.Value;
			// currentValue is a float, so this is float division; Value 50 with TrackMaximum 100
			// gives width and height 0.5 and depth 0.5 * ThumbnailDepthRatio.
			float scale = currentValue / TrackMaximum;
			
			float newThumbWidth       = scale;
			float newThumbHeight      = scale;
			float newThumbnailDepth   = scale * ThumbnailDepthRatio;
			
			// With a focused board only that board is resized; otherwise every board gets the same
			// size, and the animation setting is read again for each board.
			if (Controller.Boards.Focused)
			{
				Board focusedBoard = Controller.Boards.FocusedBoard;

				focusedBoard.ThumbnailHeight        = newThumbHeight;
				focusedBoard.ThumbnailWidth         = newThumbWidth;
				focusedBoard.ThumbnailDepth         = newThumbnailDepth;

				bool animateSizeChange = GetShowroomConfiguration().AnimateThumbnailsSizeChange;
				if (animateSizeChange)
				{
					focusedBoard.Thumbnails.Reposition();
				}
				else
				{
					focusedBoard.Thumbnails.RepositionWithoutAnimation();
				}
			}
			else
			{
				foreach (Board board in Controller.Boards)
				{
					board.ThumbnailHeight      = newThumbHeight;
					board.ThumbnailWidth       = newThumbWidth;
					board.ThumbnailDepth       = newThumbnailDepth;

					if (GetShowroomConfiguration().AnimateThumbnailsSizeChange)
					{
						board.Thumbnails.Reposition();
					}
					else
					{
						board.Thumbnails.RepositionWithoutAnimation();
					}
				}
			}
		}
		
		void ShowTourMenu(object sender, EventArgs e)
		{
			String text = (IsTouring == false) ? TextHelpers.DecodeBase64Text("UwB0AGEAcgB0ACAAVABvAHUAcgAhAA==") : TextHelpers.DecodeBase64Text("UwB0AG8AcAAgAFQAbwB1AHIA");
			this.TourMenuItem.Text = text;
			TourMenuItem.Image = (IsTouring ? Resources.StopTourImage() : Resources.StartTourImage());
			// Starting a tour needs at least one board, so the item is disabled on an empty
			// collection.
			this.TourMenuItem.Enabled = (this.Controller.Boards.Count>0);
			
			Dranefen.GUI.General.OpenControlContextMenu(tourButton, tourContextMenu);
		}
		
		void ShowFormationMenu(object sender, System.EventArgs e)
		{
			Dranefen.GUI.General.OpenControlContextMenu(formationButton, formationContextMenu);
		}
		
		void RotateFormationForward (object sender, EventArgs e)
		{
			StopTour();

			// The argument gives the direction: 1 turns forward and -1 turns backward.
			Controller.Boards.RotateFormation (1);
		}
		
		void RotateFormationBackward (object sender, EventArgs e)
		{
			StopTour();

			Controller.Boards.RotateFormation (-1);
		}
		
		void ToggleFullScreen (object sender, System.EventArgs e)
		{
			// Each call flips between full screen on FullScreenPanel and the normal layout.
			if (Controller.IsFullScreen)
			{
				Controller.ExitFullScreen();
				return;
			}
			
			Controller.EnterFullScreen(FullScreenPanel);
			return;
		}
		
		void ScrollToMinimum (object sender, System.EventArgs e)
		{
			StopTour();
			this.ThumbnailScrollBar.Value = this.ThumbnailScrollBar.Minimum;
		}
		
		void ScrollToMaximum (object sender, System.EventArgs e)
		{
			StopTour();
			this.ThumbnailScrollBar.Value = this.ThumbnailScrollBar.Maximum;
		}
		
		private void SyncThumbnailsLevel (object sender, EventArgs e)
		{
			// Targets the focused board, or the only board when the collection holds exactly one.
			// If there is no such board, nothing happens.
			Board board = Controller.Boards.FocusedBoard;

			if (Controller.Boards.Count == 1)
			{
				board = Controller.Boards[0];
			}
			
			if (board != null)
			{
				int desiredValue = ThumbnailScrollBar.Value;

				// SetThumbnailsLevel is called only when the level actually differs from the
				// scroll bar value.
				if (board.ThumbnailsLevel != desiredValue)
				{
					board.SetThumbnailsLevel(desiredValue, true);
				}
			}
		}
		
		void FocusScrollBar (object sender, System.EventArgs e)
		{
			this.ThumbnailScrollBar.Focus();
		}
		
		void DecreaseThumbnailSize (object sender, System.EventArgs e)
		{
			StopTour();
			// Stepping past the track bar's Minimum or Maximum makes the TrackBar throw, so these
			// steps stop at them.
			this.ThumbnailSizeTrackBar.Value = Math.Max(this.ThumbnailSizeTrackBar.Value - this.ThumbnailSizeTrackBar.LargeChange, this.ThumbnailSizeTrackBar.Minimum);
		}
		
		void IncreaseThumbnailSize (object sender, System.EventArgs e)
		{
			StopTour();
			// For example, Value 95, LargeChange 10 and Maximum 100 give Math.Min(105, 100) = 100.
			this.ThumbnailSizeTrackBar.Value = Math.Min(this.ThumbnailSizeTrackBar.Value + this.ThumbnailSizeTrackBar.LargeChange, this.ThumbnailSizeTrackBar.Maximum);
		}
		
		void RefreshShowroom (object sender, System.EventArgs e)
		{
			this.Controller.Rebuild();
		}
		
		void ApplyCylinderFormation (object sender, System.EventArgs e)
		{
			// Each formation handler passes one FormationTypes value to ApplyFormation.
			ApplyFormation (BoardCollection.FormationTypes.CylindricGrid);
		}
		
		void ApplyColosseumFormation (object sender, System.EventArgs e)
		{
			ApplyFormation (BoardCollection.FormationTypes.Colosseum);
		}
		
		void ApplyHorizontalWheelFormation (object sender, System.EventArgs e)
		{
			ApplyFormation (BoardCollection.FormationTypes.HorizontalWheel);
		}
		
		void ApplyVerticalWheelFormation (object sender, System.EventArgs e)
		{
			ApplyFormation (BoardCollection.FormationTypes.VerticalWheel);
		}
		#endregion
		
		#endregion
	}
}
