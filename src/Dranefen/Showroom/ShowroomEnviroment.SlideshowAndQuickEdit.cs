/*
 * Status text, slideshow start, image viewer wiring and quick edits for the showroom control. A
 * slideshow collects file paths from boards or from the viewer's list. It then builds a
 * SlideshowForm stage from ShowroomConfiguration, falling back to the software engine if the
 * configured one fails to start. A quick edit maps a QuickEditActions value to one batch action
 * and runs it through BatchProcessDialog over a single file or a de-duplicated selection. Every
 * path is then refreshed so basket entries and thumbnail textures reload. The image viewer is
 * created on the first ViewImage call, and its events route back into the edit, delete, quick-edit
 * and slideshow paths here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dranefen.BatchProcessor;
using Dranefen.General;
using Dranefen.Showroom;
using Dranefen.Slideshow;

namespace Dranefen.Showroom
{
    public partial class ShowroomEnviroment : UserControl
    {
        /// <summary>
        /// Builds a summary with the board count and total thumbnail count as format arguments 0
        /// and 1, or a fixed text when no boards are loaded. A warning is appended when the
        /// device's available texture memory is below the configured limit. A selection line is
        /// added only when at least one thumbnail or board is selected. That format receives the
        /// thumbnail count as argument 0 and the board count as argument 1.
        /// </summary>
        private void UpdateStatusLabel()
        {
            string text;
            if (this.Controller.Boards.Count > 0)
            {
                string format = TextHelpers.DecodeBase64Text("ewAwAH0AIABiAG8AYQByAGQAKABzACkAIABsAG8AYQBkAGUAZAAgAHcAaQB0AGgAIAB7ADEAfQAgAGkAbQBhAGcAZQBzAA==");
                text = string.Format(format, this.Controller.Boards.Count, this.Controller.Boards.GetTotalThumbnailsCount());
            }
            else
            {
                text = string.Format(TextHelpers.DecodeBase64Text("UgBlAGEAZAB5AC4A"), new object[0]);
            }
            if (this.Controller.Device.AvailableTextureMemory < this.Controller.AvailableMemoryLimitOption)
                text = text + TextHelpers.DecodeBase64Text("KABXAGEAcgBuAGkAbgBnADoAIABZAG8AdQByACAAZwByAGEAcABoAGkAYwBzACAAYwBhAHIAZAAgAGkAcwAgAG8AdQB0ACAAbwBmACAAdgBpAGQAZQBvACAAbQBlAG0AbwByAHkAKQA=");
            string selection = this.Controller.SelectedThumbnails.Count + this.Controller.SelectedBoards.Count > 0
                ? string.Format(TextHelpers.DecodeBase64Text("DQAKAHsAMQB9ACAAYgBvAGEAcgBkACgAcwApACAAYQBuAGQAIAB7ADAAfQAgAGkAbQBhAGcAZQAoAHMAKQAgAHMAZQBsAGUAYwB0AGUAZAA="), this.Controller.SelectedThumbnails.Count, this.Controller.SelectedBoards.Count)
                : string.Empty;
            this.statusLabel.Text = string.Format(TextHelpers.DecodeBase64Text("ewAwAH0AewAxAH0A"), text, selection);
        }

        /// <summary>
        /// Copies the boards into an array in enumeration order and passes no start image, so the
        /// slideshow starts at the first image of the first board.
        /// </summary>
        private void SlideshowAllBoards()
        {
            Board[] boards = new Board[this.Controller.Boards.Count];
            int index = 0;
            foreach (Board board in this.Controller.Boards)
            {
                boards[index] = board;
                index++;
            }
            this.RunSlideshow(boards, null);
        }

        /// <summary>
        /// SlideshowBoard goes through SlideshowBoards. SlideshowBoardFrom calls RunSlideshow
        /// directly so it can pass a start path.
        /// </summary>
        private void SlideshowBoard(Board board)
        {
            this.SlideshowBoards(new Board[] { board });
        }

        private void SlideshowBoardFrom(Board board, string startImagePath)
        {
            this.RunSlideshow(new Board[] { board }, startImagePath);
        }

        private void SlideshowBoards(Board[] boards)
        {
            this.RunSlideshow(boards, null);
        }

        /// <summary>
        /// Flattens the boards in array order and their thumbnails in board order. For example,
        /// boards holding 3 and 2 thumbnails give 5 paths, with the first board's paths first. The
        /// configured engine is used and transitions are always on.
        /// </summary>
        private void RunSlideshow(Board[] boards, string startImagePath)
        {
            ReferencedThumbnailCollection thumbnails = new ReferencedThumbnailCollection();
            for (int boardIndex = 0; boardIndex < boards.Length; boardIndex++)
            {
                Board board = boards[boardIndex];
                for (int thumbnailIndex = 0; thumbnailIndex < board.Thumbnails.Count; thumbnailIndex++)
                {
                    Thumbnail thumbnail = board.Thumbnails[thumbnailIndex];
                    thumbnails.Add(ref thumbnail);
                }
            }
            string[] fileNames = thumbnails.GetFileNames();
            this.StartSlideshow(fileNames, startImagePath, this.GetShowroomConfiguration().SlideshowEngineType, true);
        }

        public void StartSlideshow(string[] collection, string startImagePath)
        {
            ShowroomConfiguration configuration = this.GetShowroomConfiguration();
            this.StartSlideshow(collection, startImagePath, configuration.SlideshowEngineType, true);
        }

        /// <summary>
        /// The order of steps is: stop the tour, leave full screen, save and turn off camera swing,
        /// configure the stage, start the engine and add the slides. Then swing is restored, the
        /// stage is attached and played, and the form is shown. The form is disposed as soon as
        /// ShowSlideshow returns.
        /// </summary>
        public void StartSlideshow(string[] collection, string startImagePath, EngineType engineType, bool transitions)
        {
            this.StopTour();
            this.Controller.ExitFullScreen();
            SlideshowForm slideshowForm = new SlideshowForm();
            if (this.Controller.IsFullScreen)
                this.Controller.ExitFullScreen();
            // swingWasEnabled keeps the camera's previous swing setting so it can be put back once
            // the slides are built.
            this.swingWasEnabled = this.Controller.CurrentCamera.SwingEnabled;
            this.Controller.CurrentCamera.SwingEnabled = false;

            SlideshowStage stage = slideshowForm.Stage;
            stage.AllowPlaying = transitions;
            stage.EngineType = engineType;
            stage.BackgroundBrush = new SolidBrush(this.GetShowroomConfiguration().SlideshowBackgroundColor);
            stage.ImageFitType = this.GetShowroomConfiguration().SlideshowImageFitType;
            slideshowForm.Size = new Size(this.GetShowroomConfiguration().SlideshowWindowWidth, this.GetShowroomConfiguration().SlideshowWindowHeight);
            // In full-screen mode the stage takes the primary screen's bounds. Otherwise it uses
            // its own size after the window size has been set from the configuration.
            if (this.GetShowroomConfiguration().SlideshowFullScreen)
                stage.StageSize = Screen.PrimaryScreen.Bounds.Size;
            else
                stage.StageSize = stage.Size;

            // If the configured engine throws during initialization, the stage retries with
            // EngineType.Software. A failure there reaches the caller.
            try
            {
                stage.InitializeEngine();
            }
            catch
            {
                stage.EngineType = EngineType.Software;
                stage.InitializeEngine();
            }

            // A null collection gives a stage with no slides, which is still played and shown.
            if (collection != null)
            {
                foreach (string imagePath in collection)
                {
                    // Each slide takes its display time, transition time and image transition from
                    // the configuration. Text appears only when SlideshowShowText is set: it shows
                    // the full path at relative position (0.02, 0.02), near the top-left, in the
                    // configured colour and transition.
                    Slide slide = new Slide();
                    slide.Time = this.GetShowroomConfiguration().SlideshowSlideTime;
                    slide.TransitionTime = this.GetShowroomConfiguration().SlideshowSlideTransitionTime;
                    slide.ImagePath = imagePath;
                    slide.SetImageTransitionType(this.GetShowroomConfiguration().SlideshowImageTransitionType);
                    if (this.GetShowroomConfiguration().SlideshowShowText)
                    {
                        slide.Text = imagePath;
                        slide.Font = new Font(TextHelpers.DecodeBase64Text(""), 10f, FontStyle.Bold);
                        slide.TextRelativePosition = new PointF(0.02f, 0.02f);
                        slide.SetTextTransitionType(this.GetShowroomConfiguration().SlideshowTextTransitionType);
                        slide.FontColor = this.GetShowroomConfiguration().SlideshowTextColor;
                    }
                    stage.Slides.Add(slide);
                }
                // SkipTo runs only after every slide has been added, so the start path can be
                // looked up among them.
                if (!string.IsNullOrEmpty(startImagePath))
                    stage.SkipTo(startImagePath);
            }

            this.Controller.CurrentCamera.SwingEnabled = this.swingWasEnabled;
            slideshowForm.AttachStage();
            stage.Play();
            slideshowForm.ShowSlideshow(this, this.GetShowroomConfiguration().SlideshowFullScreen);
            slideshowForm.Dispose();
        }

        /// <summary>
        /// ViewImage calls this only while imageViewer is null, so a single viewer exists and each
        /// handler is attached once.
        /// </summary>
        private void SubscribeImageViewerEvents()
        {
            this.imageViewer = new ImageViewer();
            this.imageViewer.ImageDeleteRequest += new ImageViewer.FileInfoEventHandler(this.OnImageDeleteRequested);
            this.imageViewer.ImageEditRequest += new ImageViewer.FileInfoEventHandler(this.OnImageEditRequested);
            this.imageViewer.ImageQuickEditRequest += new ImageViewer.QuickEditEventHandler(this.OnImageQuickEditRequested);
            this.imageViewer.StartSlideshowRequest += new ImageViewer.FileInfoEventHandler(this.OnStartSlideshowRequested);
        }

        /// <summary>
        /// The same viewer is reused each time. Each call replaces its file list before loading the
        /// current file and showing it modally.
        /// </summary>
        public void ViewImage(string currentFile, List<string> filesCollection)
        {
            if (this.imageViewer == null)
                this.SubscribeImageViewerEvents();
            this.imageViewer.FilesList = filesCollection;
            this.imageViewer.LoadImage(currentFile);
            this.imageViewer.ShowDialog(this);
        }

        /// <summary>
        /// The viewer handlers report failure by setting e.Handled to false when an exception is
        /// caught. They do not set it on success.
        /// </summary>
        private void OnImageEditRequested(object sender, ImageViewer.FileEventArgs e)
        {
            try
            {
                this.EditImage(e.FileInfo.FullName);
            }
            catch
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// The file is deleted from disk first. Then every thumbnail for that path, on any board,
        /// is removed from its board. If the delete throws, the thumbnails are left in place.
        /// </summary>
        private void OnImageDeleteRequested(object sender, ImageViewer.FileEventArgs e)
        {
            try
            {
                File.Delete(e.FileInfo.FullName);
                foreach (Thumbnail thumbnail in Thumbnail.AllThumbnails.GetThumbnail(e.FileInfo.FullName))
                    thumbnail.Board.Thumbnails.Remove(thumbnail);
            }
            catch
            {
                e.Handled = false;
            }
        }

        private void OnImageQuickEditRequested(
          object sender,
          ImageViewer.QuickEditEventArgs e)
        {
            e.Handled = this.ApplyQuickEditToFile(e.FileInfo.FullName, e.Action);
        }

        /// <summary>
        /// Copies the viewer's list into an array and starts the slideshow at the file currently
        /// shown.
        /// </summary>
        private void OnStartSlideshowRequested(object sender, ImageViewer.FileEventArgs e)
        {
            try
            {
                string[] collection = new string[this.imageViewer.FilesList.Count];
                this.imageViewer.FilesList.CopyTo(collection);
                this.StartSlideshow(collection, e.FileInfo.FullName);
            }
            catch
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// ShowroomPanel.WorkingOnFiles is raised while the edit runs. A file can have several
        /// thumbnails, so selected paths are de-duplicated: three selected thumbnails, two of them
        /// for one file, give two paths for one batch dialog. With no selection and a null
        /// thumbnail, nothing is edited.
        /// </summary>
        private void ApplyQuickEdit(Thumbnail currentThumbnail, QuickEditActions action)
        {
            ShowroomPanel.WorkingOnFiles = true;
            if (this.Controller.SelectedThumbnails.Count > 0)
            {
                List<string> stringList = new List<string>();
                foreach (Thumbnail thumbnail in this.Controller.SelectedThumbnails)
                {
                    if (!stringList.Contains(thumbnail.Info.FullName))
                        stringList.Add(thumbnail.Info.FullName);
                }
                string[] imagePaths = new string[stringList.Count];
                stringList.CopyTo(imagePaths);
                this.ShowBatchDialog(imagePaths, action);
            }
            else if (currentThumbnail != null)
            {
                this.ApplyQuickEditToFile(currentThumbnail.Info.FullName, action);
            }
            ShowroomPanel.WorkingOnFiles = false;
        }

        private bool ApplyQuickEditToFile(string imagePath, QuickEditActions action)
        {
            return this.ShowBatchDialog(new string[1]
            {
        imagePath
            }, action);
        }

        /// <summary>
        /// Builds a single batch action for the requested edit and shows the batch dialog modally
        /// over the given paths. Every path is refreshed whatever the dialog result. Returns true
        /// only when the dialog closes with OK.
        /// </summary>
        private bool ShowBatchDialog(string[] imagePaths, QuickEditActions action)
        {
            IBatchAction[] actions = new IBatchAction[1];
            switch (action)
            {
                // Rotate90FlipNone is a clockwise quarter turn and Rotate270FlipNone a
                // counterclockwise one.
                case QuickEditActions.RotateClockwise:
                    actions[0] = new RotateFlipBatchAction(RotateFlipType.Rotate90FlipNone);
                    break;
                case QuickEditActions.RotateCounterclockwise:
                    actions[0] = new RotateFlipBatchAction(RotateFlipType.Rotate270FlipNone);
                    break;
                case QuickEditActions.FlipHorizontally:
                    actions[0] = new RotateFlipBatchAction(RotateFlipType.RotateNoneFlipX);
                    break;
                case QuickEditActions.FlipVertically:
                    // A 180-degree turn followed by a horizontal mirror equals a vertical mirror.
                    actions[0] = new RotateFlipBatchAction(RotateFlipType.Rotate180FlipX);
                    break;
                case QuickEditActions.ResizeTo800x600:
                    actions[0] = new ResizeBatchAction(800, 600);
                    break;
                case QuickEditActions.ResizeTo1024x768:
                    actions[0] = new ResizeBatchAction(1024, 768);
                    break;
                case QuickEditActions.ResizeTo1920x1440:
                    actions[0] = new ResizeBatchAction(1920, 1440);
                    break;
                // A scale of 2 doubles each side, which is a 100% increase; 0.5 halves each side
                // for the 50% reduction.
                case QuickEditActions.IncreaseBy100:
                    actions[0] = new ResizeBatchAction(2f);
                    break;
                case QuickEditActions.ReduceBy50:
                    actions[0] = new ResizeBatchAction(0.5f);
                    break;
                case QuickEditActions.FixBrightness:
                    actions[0] = new AutoFixBatchAction(AutoFixType.Brightness);
                    break;
                case QuickEditActions.FixLevels:
                    actions[0] = new AutoFixBatchAction(AutoFixType.Levels);
                    break;
                case QuickEditActions.RemoveNoise:
                    actions[0] = new AutoFixBatchAction(AutoFixType.Noise);
                    break;
            }
            BatchProcessDialog batchProcessDialog = new BatchProcessDialog(imagePaths, actions);
            DialogResult result = batchProcessDialog.ShowDialog(this);
            batchProcessDialog.Dispose();
            for (int index = 0; index < imagePaths.Length; ++index)
                this.RefreshImageFile(imagePaths[index]);
            return result == DialogResult.OK;
        }

        /// <summary>
        /// The image file changed: its basket entry and its thumbnails show it again.
        /// </summary>
        private void RefreshImageFile(string imagePath)
        {
            // The basket entry for the path is updated first. Then every thumbnail showing the
            // file, on any board, drops its texture.
            this.ApplicationPanel.Host.UpdateBasketFile(imagePath);
            List<Thumbnail> thumbnails = Thumbnail.AllThumbnails.GetThumbnail(imagePath);
            foreach (Thumbnail thumbnail in thumbnails)
                thumbnail.RemoveTexture();
        }

        /// <summary>
        /// The idle command is stopped only when Disposing reads false at the moment the Disposed
        /// event runs.
        /// </summary>
        private void OnDisposed(object sender, EventArgs e)
        {
            if (!this.Disposing)
                this.StopIdleCommand();
        }
    }
}
