/*
 * Keeps a list box in step with the albums of an AlbumsManager loaded from a file, listing each
 * album's title at its position in manager.Albums. Title changes come back through each album's
 * AlbumChanged event. New albums are created and opened for editing at once, and a double click
 * edits the selected album. Dragging selected entries starts a copy drag that carries a
 * GraphicImagesList built from those albums.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Showroom.Albums;

namespace AlbumShowroom
{
	/// <summary>
	/// Lists the user's albums (kept in AlbumsList.AlbumsFile). An album is made with the New button,
	/// edited by a double click, and dragged onto the showroom as a GraphicImagesList whose images
	/// are tagged with the albums.
	/// </summary>
	public class AlbumShowroomControl : UserControl
	{
		private readonly AlbumsManager manager;
		private ListBox albumsListBox;
		private Dranefen.GUI.Button newAlbumButton;
		/// <summary>
		/// Where the mouse was pressed, used to decide when a movement becomes a drag.
		/// </summary>
		private Point dragStart;

		public AlbumShowroomControl()
			: this(AlbumsList.AlbumsFile)
		{
		}

		public AlbumShowroomControl(string albumsFile)
		{
			InitializeComponent();
			manager = new AlbumsManager(albumsFile);
			// Items are added in manager order, so a list index always matches the album's
			// position in manager.Albums.
			foreach (Album album in manager.Albums)
				AddToList(album);
		}

		/// <summary>
		/// The albums shown.
		/// </summary>
		public AlbumsManager Manager
		{
			get { return manager; }
		}

		private void InitializeComponent()
		{
			this.albumsListBox = new ListBox();
			this.newAlbumButton = new Dranefen.GUI.Button();
			this.SuspendLayout();
			// 
			// albumsListBox
			// 
			this.albumsListBox.Dock = DockStyle.Fill;
			this.albumsListBox.IntegralHeight = false;
			this.albumsListBox.SelectionMode = SelectionMode.MultiExtended;
			this.albumsListBox.DoubleClick += new EventHandler(this.OnAlbumDoubleClick);
			this.albumsListBox.MouseDown += new MouseEventHandler(this.OnAlbumMouseDown);
			this.albumsListBox.MouseMove += new MouseEventHandler(this.OnAlbumMouseMove);
			// 
			// newAlbumButton
			// 
			this.newAlbumButton.Dock = DockStyle.Bottom;
			this.newAlbumButton.Height = 24;
			this.newAlbumButton.Text = "New album";
			this.newAlbumButton.Click += new EventHandler(this.OnNewAlbumClick);
			// 
			// AlbumShowroomControl
			// 
			this.Controls.Add(this.albumsListBox);
			this.Controls.Add(this.newAlbumButton);
			this.Size = new Size(200, 300);
			this.ResumeLayout(false);
		}

		private void AddToList(Album album)
		{
			albumsListBox.Items.Add(album.Title);
			// Each album is subscribed once, when it enters the list, so its title changes reach
			// this control.
			album.AlbumChanged += OnAlbumChanged;
		}

		private void EditAlbum(Album album)
		{
			using (AlbumForm form = new AlbumForm(album))
				form.ShowDialog(this);
		}

		private void OnNewAlbumClick(object sender, EventArgs e)
		{
			// The count is read before the album is created, so with three albums the new title is
			// "Album 4".
			Album album = manager.CreateAlbum("Album " + (manager.Albums.Count + 1));
			AddToList(album);
			EditAlbum(album);
		}

		/// <summary>
		/// A title changed in an album form opened from the showroom shows here too.
		/// </summary>
		private void OnAlbumChanged(object sender, EventArgs e)
		{
			// The event may arrive on another thread, so the handler re-posts itself to the UI
			// thread. The album's Index is used as the list position, which relies on the order
			// set when the list was filled.
			if (InvokeRequired)
				BeginInvoke(new EventHandler(OnAlbumChanged), sender, e);
			else
				albumsListBox.Items[((Album)sender).Index] = ((Album)sender).Title;
		}

		private void OnAlbumDoubleClick(object sender, EventArgs e)
		{
			if (albumsListBox.SelectedIndex >= 0)
				EditAlbum(manager.Albums[albumsListBox.SelectedIndex]);
		}

		private void OnAlbumMouseDown(object sender, MouseEventArgs e)
		{
			dragStart = e.Location;
		}

		private void OnAlbumMouseMove(object sender, MouseEventArgs e)
		{
			// Only a left-button move with at least one selected album can start a drag.
			if (e.Button != MouseButtons.Left || albumsListBox.SelectedIndices.Count == 0)
				return;
			Size limit = SystemInformation.DragSize;
			// A movement smaller than the system drag size in both directions is ignored, so plain
			// clicks and double clicks never start a drag.
			if (Math.Abs(e.X - dragStart.X) < limit.Width && Math.Abs(e.Y - dragStart.Y) < limit.Height)
				return;

			GraphicImagesList images = new GraphicImagesList();
			foreach (int index in albumsListBox.SelectedIndices)
				images.Add(new GraphicImage(manager.Albums[index]));
			// The list itself is the data object's content, so a drop target retrieves it by the
			// GraphicImagesList type.
			albumsListBox.DoDragDrop(new DataObject(images), DragDropEffects.Copy);
		}
	}
}
