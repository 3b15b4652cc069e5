using System;
using System.IO;
using System.Windows.Forms;
using AlbumShowroom;
using Dranefen.General;
using Dranefen.GUI;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The application panel of the showroom: the ShowroomEnviroment filling the host window beside
	/// the folder tree above the albums, whose folders and albums are dropped on it. It
	/// restores the showroom's saved state when it is first shown and saves it when the window
	/// closes.
	/// </summary>
	public class ShowroomPanel : BaseApplicationPanel
	{
		/// <summary>
		/// True while a dialog of the showroom (a transfer, a quick edit, the Exif editor) works on
		/// files.
		/// </summary>
		public static bool WorkingOnFiles;

		private ShowroomEnviroment enviroment;

		public ShowroomPanel(HostWindow host)
		{
			Host = host;
			enviroment = new ShowroomEnviroment();
			enviroment.ApplicationPanel = this;
			enviroment.Dock = DockStyle.Fill;
			AlbumShowroomControl albums = new AlbumShowroomControl();
			albums.Dock = DockStyle.Bottom;
			albums.Height = 300;
			enviroment.SetAlbumControl(albums);
			GraphicTreeView folders = new GraphicTreeView();
			folders.Dock = DockStyle.Fill;
			folders.InitalDirectories = Directory.GetLogicalDrives();
			folders.NodeDoubleClick += new EventHandler<GraphicTreeDragNodeEventArgs>(OnFolderDoubleClick);
			// The left column: the folder tree above the albums
			Panel leftColumn = new Panel();
			leftColumn.Dock = DockStyle.Left;
			leftColumn.Width = 180;
			leftColumn.Controls.Add(folders);
			leftColumn.Controls.Add(albums);
			Controls.Add(enviroment);
			Controls.Add(leftColumn);
			host.FormClosing += new FormClosingEventHandler(OnHostClosing);
		}

		/// <summary>
		/// The showroom's settings, kept in the application's configuration.
		/// </summary>
		public static ShowroomConfiguration Configuration
		{
			get { return MainApplication.Configuration.Showroom; }
		}

		/// <summary>
		/// The showroom the panel shows.
		/// </summary>
		public ShowroomEnviroment Enviroment
		{
			get { return enviroment; }
		}

		/// <summary>
		/// Shows the properties of a file or folder: its place, size and dates.
		/// </summary>
		public static void DisplayFileProperties(string path)
		{
			string text;
			if (Directory.Exists(path))
			{
				DirectoryInfo folder = new DirectoryInfo(path);
				text = string.Format("{0}\r\n\r\nFiles: {1}\r\nCreated: {2}\r\nModified: {3}",
					folder.FullName, folder.GetFiles().Length, folder.CreationTime, folder.LastWriteTime);
			}
			else
			{
				FileInfo file = new FileInfo(path);
				text = string.Format("{0}\r\n\r\nSize: {1:N0} bytes\r\nCreated: {2}\r\nModified: {3}",
					file.FullName, file.Length, file.CreationTime, file.LastWriteTime);
			}
			MsgBox.Show(text, Path.GetFileName(path), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			enviroment.LoadShowroomEnviroment();
		}

		private void OnFolderDoubleClick(object sender, GraphicTreeDragNodeEventArgs e)
		{
			enviroment.AddFolders(e.Collection, true, false);
		}

		private void OnHostClosing(object sender, FormClosingEventArgs e)
		{
			enviroment.SaveShowroomEnviroment();
			enviroment.StopIdleCommand();
		}
	}
}
