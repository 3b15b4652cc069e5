namespace Dranefen.Showroom
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using Dranefen.GUI;

	/// <summary>
	/// Shows one image of FilesList at a time and steps through the list; its commands ask the
	/// owner to delete, edit, quick-edit the image or start a slideshow from it.
	/// </summary>
	public class ImageViewer : SkinnedForm
	{
		/// <summary>
		/// Handles a request about the image file shown.
		/// </summary>
		public delegate void FileInfoEventHandler(object sender, FileEventArgs e);

		/// <summary>
		/// Handles a quick edit request about the image file shown.
		/// </summary>
		public delegate void QuickEditEventHandler(object sender, QuickEditEventArgs e);

		/// <summary>
		/// A request about an image file; the handler clears Handled when it failed.
		/// </summary>
		public class FileEventArgs : EventArgs
		{
			private readonly FileInfo fileInfo;
			private bool handled = true;

			public FileEventArgs(FileInfo fileInfo)
			{
				this.fileInfo = fileInfo;
			}

			public FileInfo FileInfo
			{
				get { return fileInfo; }
			}

			public bool Handled
			{
				get { return handled; }
				set { handled = value; }
			}
		}

		/// <summary>
		/// A request to apply a quick edit to an image file.
		/// </summary>
		public class QuickEditEventArgs : FileEventArgs
		{
			private readonly QuickEditActions action;

			public QuickEditEventArgs(FileInfo fileInfo, QuickEditActions action)
				: base(fileInfo)
			{
				this.action = action;
			}

			public QuickEditActions Action
			{
				get { return action; }
			}
		}

		public event FileInfoEventHandler ImageDeleteRequest;
		public event FileInfoEventHandler ImageEditRequest;
		public event QuickEditEventHandler ImageQuickEditRequest;
		public event FileInfoEventHandler StartSlideshowRequest;

		private List<string> filesList = new List<string>();
		private string currentFile;
		private ToolStrip toolStrip;
		private ToolStripButton btnPrevious;
		private ToolStripButton btnNext;
		private ToolStripButton btnDelete;
		private ToolStripButton btnEdit;
		private ToolStripDropDownButton btnQuickEdit;
		private ToolStripButton btnSlideshow;
		private System.Windows.Forms.PictureBox picImage;

		public ImageViewer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The files the viewer steps through.
		/// </summary>
		public List<string> FilesList
		{
			get { return filesList; }
			set { filesList = value ?? new List<string>(); }
		}

		/// <summary>
		/// The file shown.
		/// </summary>
		internal string CurrentFile
		{
			get { return currentFile; }
		}

		/// <summary>
		/// Shows the image file; the file is read into memory, so it stays free to change.
		/// </summary>
		public void LoadImage(string path)
		{
			currentFile = path;
			Image old = picImage.Image;
			picImage.Image = null;
			if (old != null)
				old.Dispose();
			try
			{
				using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
				using (Image image = Image.FromStream(stream))
					picImage.Image = new Bitmap(image);
			}
			catch (Exception)
			{
				// A file that is gone or no image shows an empty viewer.
			}
			int index = filesList.IndexOf(path);
			Text = string.Format("{0} ({1}/{2})", Path.GetFileName(path), index + 1, filesList.Count);
			btnPrevious.Enabled = index > 0;
			btnNext.Enabled = index >= 0 && index < filesList.Count - 1;
		}

		/// <summary>
		/// Shows the file that many places after (or before) the current one, when there is one.
		/// </summary>
		internal void Step(int offset)
		{
			int index = filesList.IndexOf(currentFile) + offset;
			if (index >= 0 && index < filesList.Count)
				LoadImage(filesList[index]);
		}

		/// <summary>
		/// Asks for the file to be deleted; once it is, shows the next one or closes when none is left.
		/// </summary>
		internal void DeleteImage()
		{
			if (currentFile == null || ImageDeleteRequest == null)
				return;
			Image old = picImage.Image;
			picImage.Image = null;
			if (old != null)
				old.Dispose();
			FileEventArgs e = new FileEventArgs(new FileInfo(currentFile));
			ImageDeleteRequest(this, e);
			if (!e.Handled)
			{
				LoadImage(currentFile);
				return;
			}
			int index = filesList.IndexOf(currentFile);
			filesList.Remove(currentFile);
			if (filesList.Count == 0)
			{
				currentFile = null;
				Close();
				return;
			}
			LoadImage(filesList[Math.Min(Math.Max(0, index), filesList.Count - 1)]);
		}

		/// <summary>
		/// Asks for the quick edit; once done, shows the changed file.
		/// </summary>
		internal void QuickEdit(QuickEditActions action)
		{
			if (currentFile == null || ImageQuickEditRequest == null)
				return;
			QuickEditEventArgs e = new QuickEditEventArgs(new FileInfo(currentFile), action);
			ImageQuickEditRequest(this, e);
			if (e.Handled)
				LoadImage(currentFile);
		}

		private void btnPrevious_Click(object sender, EventArgs e)
		{
			Step(-1);
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			Step(1);
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			DeleteImage();
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			if (currentFile == null || ImageEditRequest == null)
				return;
			FileEventArgs args = new FileEventArgs(new FileInfo(currentFile));
			ImageEditRequest(this, args);
			// The editor opens in the main window.
			if (args.Handled)
				Close();
		}

		private void btnSlideshow_Click(object sender, EventArgs e)
		{
			if (currentFile != null && StartSlideshowRequest != null)
				StartSlideshowRequest(this, new FileEventArgs(new FileInfo(currentFile)));
		}

		private void quickEditItem_Click(object sender, EventArgs e)
		{
			QuickEdit((QuickEditActions)((ToolStripItem)sender).Tag);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.PageUp:
					Step(-1);
					return true;
				case Keys.Right:
				case Keys.PageDown:
				case Keys.Space:
					Step(1);
					return true;
				case Keys.Delete:
					DeleteImage();
					return true;
				case Keys.Escape:
					Close();
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void InitializeComponent()
		{
			this.toolStrip = new ToolStrip();
			this.btnPrevious = new ToolStripButton();
			this.btnNext = new ToolStripButton();
			this.btnDelete = new ToolStripButton();
			this.btnEdit = new ToolStripButton();
			this.btnQuickEdit = new ToolStripDropDownButton();
			this.btnSlideshow = new ToolStripButton();
			this.picImage = new System.Windows.Forms.PictureBox();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new ToolStripItem[] { this.btnPrevious, this.btnNext, this.btnDelete, this.btnEdit, this.btnQuickEdit, this.btnSlideshow });
			this.toolStrip.Name = "toolStrip";
			this.btnPrevious.Text = "Previous";
			this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
			this.btnNext.Text = "Next";
			this.btnNext.Click += new EventHandler(this.btnNext_Click);
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.btnEdit.Text = "Edit";
			this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
			this.btnQuickEdit.Text = "Quick edit";
			string[] captions = new string[] { "Rotate clockwise", "Rotate counterclockwise", "Flip horizontally", "Flip vertically", "Resize to 800x600", "Resize to 1024x768", "Resize to 1920x1440", "Reduce by 50%", "Enlarge by 100%", "Fix brightness", "Fix levels", "Remove noise" };
			for (int i = 0; i < captions.Length; i++)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(captions[i]);
				item.Tag = (QuickEditActions)i;
				item.Click += new EventHandler(this.quickEditItem_Click);
				this.btnQuickEdit.DropDownItems.Add(item);
			}
			this.btnSlideshow.Text = "Slideshow";
			this.btnSlideshow.Click += new EventHandler(this.btnSlideshow_Click);
			// 
			// picImage
			// 
			this.picImage.BackColor = Color.Black;
			this.picImage.Dock = DockStyle.Fill;
			this.picImage.Name = "picImage";
			this.picImage.SizeMode = PictureBoxSizeMode.Zoom;
			// 
			// ImageViewer
			// 
			this.ClientSize = new Size(800, 600);
			this.Controls.Add(this.picImage);
			this.Controls.Add(this.toolStrip);
			this.KeyPreview = true;
			this.Name = "ImageViewer";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.toolStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
