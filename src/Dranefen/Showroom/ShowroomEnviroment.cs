/*
 * Connects the showroom's 3D board view to drag-and-drop, context menus and toolbar commands, with
 * nearly every action passed on to the internal Controller and its Boards collection. A drop is
 * sorted into one of three kinds (paths from the shell, album images, or folder-tree nodes) and
 * each kind has its own loading path. Board and thumbnail menu handlers resolve their target from
 * the sender and then call the board, thumbnail or controller operation. While the modal Exif
 * dialog is open, ShowroomPanel.WorkingOnFiles is raised. The Flickr upload first makes sure an
 * account with a token exists, then uploads either the whole thumbnail selection or the one
 * clicked thumbnail.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dranefen.Editor;
using Dranefen.Flickr;
using Dranefen.General;
using Dranefen.GUI;
using Dranefen.GUI.Components;
using Dranefen.GUI.Controls;
using Dranefen.Showroom.Albums;
using AlbumShowroom;
using ShowroomInteraction;

namespace Dranefen.Showroom
{
    public partial class ShowroomEnviroment : UserControl
    {
        #region Fields 

        private bool cameraSwinging;

        private readonly string swingStartText;
        private readonly string swingStopText;
        private readonly float TrackMaximum;
        private readonly float ThumbnailDepthRatio;
        private bool IsResizeSuspended;
        private int WorkProgress;
        private int LoadProgress;
        private AlbumShowroomControl albumControl;
        private OnIdleCommand IdleTimer;
        private int LastHintTick;
        private BaseApplicationPanel applicationPanel;
        private bool swingWasEnabled;
        private Keys cameraModeKey;
        private bool keyHandled;
        private ImageViewer imageViewer;
        private StringFormat CenterTextFormat;
        private Font LabelFont;
        private int MaxTextWidth;
        private bool UseEllipsis;
        /// <summary>
        /// Set by a right-button tree-node drop just before treeContextMenu is shown, so the
        /// selection is still held after the drop handler returns and the menu stays open.
        /// </summary>
        private GraphicTreeNodeSelectionCollection FolderSelection;
        private bool ShowsTourHint;
        private Timer TourTimer;
        private int CurrentBoardIndex;
        private int ThumbnailsLevel;
        private int LastBoardTick;
        private IContainer Components;
        private ShowroomMenuStrip generalMenuStrip;
        private ToolStripMenuItem addAllToBasketMenuItem;
        private ToolStripMenuItem slideshowAllMenuItem;
        private ToolStripMenuItem addFocusedBoardToBasketMenuItem;
        private ToolStripMenuItem addSelectedToBasketMenuItem;
        private ToolStripSeparator separatorAfterPrint;
        private ToolStripMenuItem selectAllBoardsMenuItem;
        private ToolStripMenuItem printSelectedMenuItem;
        private ToolStripSeparator separatorAfterSelection;
        private ToolStripMenuItem clearBoardSelectionMenuItem;
        private ToolStripMenuItem removeAllBoardsMenuItem;
        private ToolStripSeparator separatorAfterRemove;
        private ToolStripMenuItem removeSelectedBoardsMenuItem;
        private ToolStripMenuItem moveCameraMenuItem;
        private ToolStripMenuItem bringBoardsMenuItem;
        private ToolStripSeparator separatorAfterFocus;
        private ToolStripMenuItem openInExplorerMenuItem;
        private Dranefen.GUI.Components.ToolTip toolTip;
        private ContextMenuStrip tourContextMenu;
        private ToolStripMenuItem swingMenuItem;
        private ToolStripSeparator separatorAfterSwing;
        private ToolStripMenuItem cameraControlOnMenuItem;
        private ToolStripMenuItem cameraControlOffMenuItem;
        private ShowroomMenuStrip boardMenuStrip;
        private ToolStripMenuItem BoardTitleMenuItem;
        private ToolStripMenuItem FocusMenuItem;
        private ToolStripSeparator separatorAfterZoom;
        private ToolStripMenuItem boardAddToBasketMenuItem;
        private ToolStripMenuItem boardAddSelectedToBasketMenuItem;
        private ToolStripSeparator separatorAfterSlideshow;
        private ToolStripMenuItem boardSlideshowMenuItem;
        private ToolStripMenuItem ClearImageSelectionMenuItem;
        private ToolStripSeparator separatorAfterBoardSelection;
        private ToolStripMenuItem boardPasteMenuItem;
        private ToolStripMenuItem selectAllImagesMenuItem;
        private ToolStripMenuItem boardRemoveSelectedBoardsMenuItem;
        private ToolStripSeparator BoardSeparator;
        private ToolStripMenuItem selectOnlyBoardMenuItem;
        private ShowroomMenuStrip thumbnailMenuStrip;
        private ToolStripMenuItem FileNameMenuItem;
        private ToolStripMenuItem thumbnailViewMenuItem;
        private ToolStripMenuItem thumbnailEditMenuItem;
        private ToolStripMenuItem thumbnailExifMenuItem;
        private ToolStripMenuItem thumbnailFlickrMenuItem;
        private ToolStripMenuItem thumbnailPrintMenuItem;
        private ToolStripMenuItem thumbnailBasketMenuItem;
        private ToolStripSeparator separatorAfterBasket;
        private ToolStripMenuItem thumbnailDeleteMenuItem;
        private ToolStripSeparator separatorAfterLocation;
        private ToolStripMenuItem boardsClearSelectionMenuItem;
        private ToolStripSeparator separatorAfterThumbnailDelete;
        private ToolStripMenuItem thumbnailLocationMenuItem;
        private ToolStripMenuItem thumbnailShowOnBoardMenuItem;
        private ToolStripMenuItem thumbnailPasteMenuItem;
        private ToolStripSeparator separatorAfterThumbnailPaste;
        private ToolStripMenuItem thumbnailPropertiesMenuItem;
        private ContextMenuStrip formationContextMenu;
        private ToolStripMenuItem cylinderMenuItem;
        private ToolStripMenuItem colosseumMenuItem;
        private ToolStripMenuItem horizontalWheelMenuItem;
        private ToolStripMenuItem verticalWheelMenuItem;
        private ToolStripMenuItem discsMenuItem;
        private Panel FullScreenPanel;
        private SimplePanel sidePanel;
        private VScrollBar ThumbnailScrollBar;
        private IconButton firstPageButton;
        private IconButton lastPageButton;
        private SimplePanel leftPanel;
        private ControlHider controlHider;
        private SimplePanel quickEditPanel;
        private Separator toolbarSeparator;
        private IconButton addSelectedToBasketButton;
        private IconButton printSelectedButton;
        private IconButton deleteSelectedButton;
        private IconButton bringToFrontButton;
        private Separator navigationSeparator;
        private IconButton addFocusedBoardToBasketButton;
        private IconButton sendToBackButton;
        private IconButton addAllToBasketButton;
        private IconButton slideshowAllButton;
        private IconButton removeAllBoardsButton;
        private SimplePanel bottomPanel;
        private IconButton LoadingButton;
        private Panel thumbnailStrip;
        private IconButton smallerImagesButton;
        private IconButton largerImagesButton;
        private HorizontalTrackBar ThumbnailSizeTrackBar;
        private IconButton nextBoardButton;
        private IconButton formationButton;
        private IconButton previousBoardButton;
        private IconButton tourButton;
        private IconButton fullScreenButton;
        /// <summary>
        /// The showroom's controller; folder and album loading, pasting, thumbnail selection and
        /// the board collection are all reached through it.
        /// </summary>
        internal ShowroomController Controller;
        private Label statusLabel;
        private Separator statusSeparator;
        private ContextMenuStrip treeContextMenu;
        private ToolStripMenuItem treeAddFolderMenuItem;
        private ToolStripMenuItem treeAddSubfoldersMenuItem;
        private ToolStripMenuItem treeSubfoldersOnlyMenuItem;
        private ToolStripMenuItem ReloadFolderMenuItem;
        private ToolStripMenuItem treeExpandMenuItem;
        private ToolStripMenuItem TourMenuItem;
        private ToolStripMenuItem carouselMenuItem;
        private IconButton focusButton;
        private ContextMenuStrip quickEditContextMenu;
        private IconButton quickEditButton;
        private ToolStripMenuItem rotateClockwiseMenuItem;
        private ToolStripMenuItem rotateCounterclockwiseMenuItem;
        private ToolStripMenuItem flipHorizontallyMenuItem;
        private ToolStripMenuItem flipVerticallyMenuItem;
        private ToolStripMenuItem resizeTo800x600MenuItem;
        private ToolStripMenuItem resizeTo1024x768MenuItem;
        private ToolStripMenuItem resizeTo1920x1440MenuItem;
        private ToolStripMenuItem reduceBy50MenuItem;
        private ToolStripMenuItem increaseBy100MenuItem;
        private ToolStripMenuItem fixBrightnessMenuItem;
        private ToolStripMenuItem fixLevelsMenuItem;
        private ToolStripMenuItem removeNoiseMenuItem;
        private ToolStripMenuItem removeMenuItem;
        private ToolStripMenuItem editInTimelineMenuItem;
        private ToolStripMenuItem listClearSelectionMenuItem;
        private ToolStripMenuItem listPropertiesMenuItem;
        private ToolStripMenuItem DetailsMenuItem;
        #endregion Fields 

        #region Constructors (1) 

        static ShowroomEnviroment()
        {
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// ShowroomPanel sets this to itself in its constructor, right after it creates the
        /// environment.
        /// </summary>
        public BaseApplicationPanel ApplicationPanel
        {
            get { return applicationPanel; }
            set { applicationPanel = value; }
        }

        #endregion Properties 

        #region Methods 

        /// <summary>
        /// Reads ShowroomPanel's static Configuration, which returns
        /// MainApplication.Configuration.Showroom, so this is the application-wide showroom
        /// settings object and not a per-control copy.
        /// </summary>
        private ShowroomConfiguration GetShowroomConfiguration()
        {
            return ShowroomPanel.Configuration;
        }

        /// <summary>
        /// ShowroomPanel creates this album control (docked at the bottom of its left column, 300
        /// pixels high) and hands it over through SetAlbumControl.
        /// </summary>
        internal AlbumShowroomControl GetAlbumControl()
        {
            return albumControl;
        }

        internal void SetAlbumControl(AlbumShowroomControl value)
        {
            albumControl = value;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Gives Copy for any of the three payload kinds that HandleDrop can load and None for
        /// anything else. The same three checks are used in both methods, so the cursor and the
        /// drop result agree.
        /// </summary>
        private void UpdateDragEffect(object sender, DragEventArgs e)
        {
            e.Effect = (HasFileDrop(e) || CanAcceptImages(e) || HasTreeNodeDrag(e)) ? DragDropEffects.Copy : DragDropEffects.None;
        }
        /// <summary>
        /// The checks run in a fixed order. A data object that has both a shell file list and album
        /// images is loaded as files, and tree nodes are tried last.
        /// </summary>
        private void HandleDrop(object sender, DragEventArgs e)
        {
            // Any running tour is stopped before loading begins.
            StopTour();

            if (HasFileDrop(e))
            {
                // Each dropped path goes to Controller.LoadFolder one at a time. Dropping three
                // folders, for example, makes three separate LoadFolder calls in the order the
                // shell listed them.
                foreach (string data in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    this.Controller.LoadFolder(data);
                }
            }
            else if (CanAcceptImages(e))
            {
                // CanAcceptImages has already checked that at least one image in the list carries
                // an Album tag. Every image is still passed along, cast with "as".
                GraphicImagesList images = e.Data.GetData(typeof(GraphicImagesList)) as GraphicImagesList;

                foreach (GraphicImage image in images)
                {
                    this.Controller.LoadAlbum(image.Tag as Album);
                }
            }
            else if (HasTreeNodeDrag(e))
            {
                GraphicTreeDragNodeEventArgs data = e.Data.GetData(typeof(GraphicTreeDragNodeEventArgs)) as GraphicTreeDragNodeEventArgs;
                
                // A drag with the right button shows a menu so the user can choose how the folders
                // are added; a left-button drag adds them at once.
                if (data.MouseEventArgs.Button == MouseButtons.Right)
                {
                    GraphicTreeNodeSelectionCollection selection = data.Collection;
                    // With one node, the two subfolder items are enabled only if that node has
                    // child nodes; a leaf folder (Nodes.Count 0) disables both. With several
                    // nodes, both are enabled without checking any children.
                    if (selection.Count == 1)
                        this.treeAddSubfoldersMenuItem.Enabled = this.treeSubfoldersOnlyMenuItem.Enabled = (data.Node.Nodes.Count > 0);
                    else
                        this.treeAddSubfoldersMenuItem.Enabled = this.treeSubfoldersOnlyMenuItem.Enabled = true;
                    this.FolderSelection = data.Collection;
                    // DragEventArgs.X and Y are screen coordinates, which is the form
                    // ContextMenuStrip.Show(Point) expects, so the menu opens where the drop
                    // happened.
                    this.treeContextMenu.Show(new Point(e.X, e.Y));
                }
                else
                {
                    GraphicTreeNodeSelectionCollection selection = data.Collection;
                    // Uses the same AddFolders arguments (true, false) as a double-click on a
                    // folder in ShowroomPanel's tree, so a left-drag and a double-click add
                    // folders the same way.
                    this.AddFolders(selection, true, false);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one image's Tag is an Album. An empty list, or one that holds no
        /// albums, gives false, so such a drag gets no Copy effect.
        /// </summary>
        private bool CanAcceptImages(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(GraphicImagesList)))
            {
                GraphicImagesList images = e.Data.GetData(typeof(GraphicImagesList)) as GraphicImagesList;
                foreach (GraphicImage image in images)
                {
                    if (image.Tag is Album)
                        return true;
                }
            }
            return false;
        }
        private bool HasFileDrop(DragEventArgs e)
        {
            return e.Data.GetDataPresent(DataFormats.FileDrop);
        }
        private bool HasTreeNodeDrag(DragEventArgs e)
        {
            return e.Data.GetDataPresent(typeof(GraphicTreeDragNodeEventArgs));
        }

        private void OnAddAllToBasketClick(object sender, EventArgs e)
        {
            AddAllFilesToBasket();
        }

        private void OnAddFocusedBoardToBasketClick(object sender, EventArgs e)
        {
            // Adds the images of the board that currently has focus through the board-level helper
            // that the board menu also uses.
            AddBoardImagesToBasket(Controller.Boards.FocusedBoard);
        }

        private void OnAddSelectedToBasketClick(object sender, EventArgs e)
        {
            AddSelectedImagesToBasket();
        }

        /// <summary>
        /// Selects all the boards
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectAllBoardsClick(object sender,
                                            EventArgs e)
        {
            Controller.Boards.SelectAll();
        }

        /// <summary>
        /// Selects none of the boards
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClearBoardSelectionClick(
            object sender,
            EventArgs e)
        {
            Controller.Boards.ClearSelection();
        }

        private void OnRemoveSelectedBoardsClick(object sender, EventArgs e)
        {
            ConfirmClearSelectedBoards();
        }

        private void OnRemoveAllBoardsClick(object sender, EventArgs e)
        {
            ConfirmClearBoards();
        }

        /// <summary>
        /// The two focus-mode items work as a radio pair: each handler checks itself, unchecks the
        /// other, and sets the matching FocusType on the board collection.
        /// </summary>
        private void OnMoveCameraClick(object sender, EventArgs e)
        {
            this.bringBoardsMenuItem.Checked = false;
            this.moveCameraMenuItem.Checked = true;
            Controller.Boards.FocusType = BoardCollection.FocusTypes.MoveCamera;
        }
        private void OnBringBoardsClick(object sender, EventArgs e)
        {
            this.bringBoardsMenuItem.Checked = true;
            this.moveCameraMenuItem.Checked = false;
            Controller.Boards.FocusType = BoardCollection.FocusTypes.BringToCamera;
        }

        private void OnPlaySlideshowClick(object sender, EventArgs e)
        {
            SlideshowAllBoards();
        }

        /// <summary>
        /// Works as a toggle. Choosing the board that already has focus removes focus; choosing any
        /// other board moves focus to it.
        /// </summary>
        private void OnBoardFocusToggle(object sender,
            EventArgs e)
        {
            Board board = GetClickedBoard(sender);
            // Compares references, so the match is the same board object and not two equal-looking
            // boards.
            if (ReferenceEquals(Controller.Boards.FocusedBoard, board))
            {
                Controller.Boards.UnFocus();
                return;
            }
            Controller.Boards.Focus(board);
        }
        private void OnBoardAddToBasketClick(object sender,
            EventArgs e)
        {
            Board board = GetClickedBoard(sender);
            AddBoardImagesToBasket(board);
        }
        private void OnBoardAddSelectedToBasketClick(object sender,
            EventArgs e)
        {
            Board board = GetClickedBoard(sender);
            AddSelectedBoardImagesToBasket(board);
        }
        /// <summary>
        /// ThumbnailCollection.SelectAll only sets the Selected flags and redraws the scene; it
        /// raises no event. OnSelectionChanged is therefore called here so that selection-dependent
        /// state is updated.
        /// </summary>
        private void OnBoardSelectAllThumbnailsClick(object sender,
            EventArgs e)
        {
            Board board = GetClickedBoard(sender);
            board.Thumbnails.SelectAll();
            OnSelectionChanged(sender, e);
        }
        /// <summary>
        /// Same pattern as select-all: the collection clears the flags and redraws, then
        /// OnSelectionChanged is called directly.
        /// </summary>
        private void OnBoardClearThumbnailSelectionClick(object sender,
            EventArgs e)
        {
            Board board = GetClickedBoard(sender);
            board.Thumbnails.ClearSelection();
            OnSelectionChanged(sender, e);
        }
        private void OnBoardPasteClick(object sender,
            EventArgs e)
        {
            Board board = GetClickedBoard(sender);
            Controller.PasteOnBoard(board);
        }
        private void OnSelectOnlyBoardClick(object sender,
            EventArgs e)
        {
            Board board = GetClickedBoard(sender);
            ActivateBoard(board);
        }
        /// <summary>
        /// The board menu removes the selected boards in the same way as the general menu, through
        /// ConfirmClearSelectedBoards, and does not act on the clicked board alone.
        /// </summary>
        private void OnBoardRemoveSelectedBoardsClick(object sender,
            EventArgs e)
        {
            ConfirmClearSelectedBoards();
        }
        private void OnBoardSlideshowClick(object sender,
            EventArgs e)
        {
            Board board = GetClickedBoard(sender);
            SlideshowBoard(board);
        }
        private void OnThumbnailViewClick(object sender,
          EventArgs e)
        {
            Thumbnail thumbnail = GetClickedThumbnail(sender);
            ViewThumbnailImage(thumbnail);
        }
        /// <summary>
        /// The editor gets the thumbnail file's full path and not the thumbnail itself.
        /// </summary>
        private void OnThumbnailEditClick(object sender, EventArgs e)
        {
            Thumbnail thumbnailTarget = GetClickedThumbnail(sender);
            string fileName = thumbnailTarget.Info.FullName;
            EditImage(fileName);
        }
        private void OnThumbnailExifEditClick(object sender,
          EventArgs e)
        {
            // The flag stays raised for as long as the modal Exif dialog is open. ShowroomPanel
            // documents it as true while a showroom dialog works on files.
            ShowroomPanel.WorkingOnFiles = true;
            Thumbnail thumbnailTarget = GetClickedThumbnail(sender);
            string fileName = thumbnailTarget.Info.FullName;
            ExifEditorDialog exifDialog = new ExifEditorDialog(fileName);
            // ShowDialog blocks until the dialog closes, so the Dispose and the reset of the flag
            // run only after editing is done.
            exifDialog.ShowDialog(this);
            exifDialog.Dispose();
            ShowroomPanel.WorkingOnFiles = false;
        }
        private void OnFlickrUploadClick(object sender, EventArgs e)
        {
            // The upload needs a stored user and a current token. If either is missing, the
            // account chooser opens first.
            if (!FlickrPanel.Configuration.AreUsersExist(false)
                || string.IsNullOrEmpty(FlickrPanel.Configuration.CurrentUserToken))
            {
                //display flickr account options
                AccountChooseDialog accountChooser =
                    new AccountChooseDialog();
                DialogResult result =
                    accountChooser.ShowDialog(this);
                accountChooser.Dispose();
                // The method goes on only when the chooser returned OK and a current token now
                // exists. A cancel, or an OK that still leaves no token, ends the method without
                // uploading.
                if ((result != DialogResult.OK)
                    || string.IsNullOrEmpty(FlickrPanel.Configuration.CurrentUserToken))
                {
                    return;
                }
            }

            // The clicked thumbnail is used only when nothing is selected; any selection takes
            // priority.
            Thumbnail thumbnail = GetClickedThumbnail(sender);
            PhotoUploadDetails[] details = null;
            // One upload entry is made per selected thumbnail, with the file name minus its
            // extension as the title. For example, two selected files, beach.jpg and dunes.png,
            // give two entries titled beach and dunes.
            if (this.Controller.SelectedThumbnails.Count > 0)
            {
                details =
                    new PhotoUploadDetails[this.Controller.SelectedThumbnails.Count];
                for (int i = 0; i < this.Controller.SelectedThumbnails.Count; i++)
                {
                    string fullName =
                        this.Controller.SelectedThumbnails[i].Info.FullName;
                    details[i] = new PhotoUploadDetails(fullName,
                        Path.GetFileNameWithoutExtension(fullName), string.Empty);
                }
            }
            else
            {
                // With no selection, exactly one entry is built, from the clicked thumbnail's file
                // and titled the same way.
                details = new PhotoUploadDetails[1];
                details[0] = new PhotoUploadDetails(thumbnail.Info.FullName,
                    Path.GetFileNameWithoutExtension(thumbnail.Info.FullName), string.Empty);
            }

            // If the dialog throws UserTokenNotFoundException, it is caught here and a message box
            // is shown in place of an unhandled exception.
            try
            {
                UploadPhotosDialog uploadWindow = new UploadPhotosDialog(details, 3);
                uploadWindow.StartPosition =
                    FormStartPosition.CenterParent;
                uploadWindow.ShowDialog(this);
                uploadWindow.Dispose();
            }
            catch (UserTokenNotFoundException)
            {
                MsgBox.Show(TextHelpers.DecodeBase64Text(""));
            }
        }

        #endregion Methods 
    }
}
