namespace Dranefen.Editor
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Windows.Forms;
	using Controls;
	using Dranefen.GUI;
	using Dranefen.ImageIO.Exif;
	using Dranefen.ImageIO.Filtering;
	using Dranefen.ImageIO.ImageAnalysis;
	using Dranefen.PluginsInterface.Filtering;
	using Dranefen.General;

	/// <summary>
	/// Edits an image file with the filtering plug-ins: the picture, the fix, adjustment and effect
	/// filters with previews of it, and its histogram. A filter picked is set in its settings editor
	/// and applied through a FilterProcessor; Save writes the file (a JPEG keeps its Exif), closing
	/// without saving leaves it.
	/// </summary>
	public class ImageEditorWindow : SkinnedForm
	{
		private static readonly FilterTypes[] FilterKinds = { FilterTypes.FixFilters, FilterTypes.AdjustmentFilters, FilterTypes.EffectFilters };
		private static readonly string[] FilterKindNames = { "Fix", "Adjustment", "Effect" };

		private readonly FilterProcessor processor;
		private ProgressForm progress;
		private ToolStrip toolStrip;
		private ToolStripButton btnSave;
		private ToolStripButton btnClose;
		private System.Windows.Forms.PictureBox picImage;
		private TabControl tabFilters;
		private FilterPanel[] filterPanels;
		private ImageHistogram histogram;

		public ImageEditorWindow(string path)
		{
			processor = new FilterProcessor(path);
			// Cancel aborts the filter and puts the picture back as it was.
			processor.AutoBackup = true;
			processor.FilterProgress += new EventHandler<FilterProgressEventArgs>(OnFilterProgress);
			processor.FilterCompleted += new EventHandler(OnFilterEnded);
			processor.FilterAborted += new EventHandler(OnFilterEnded);
			InitializeComponent();
			Text = "Edit - " + Path.GetFileName(path);
		}

		/// <summary>
		/// Asks the filter's parameters in its settings editor, when it has one, and applies it.
		/// </summary>
		private void OnFilterSelected(object sender, FilterEventArgs e)
		{
			FilterParameters parameters = null;
			FilterSettingsEditor settings = e.Filter.CreateSettingsDialog();
			if (settings != null)
				using (Form dialog = new Form { Text = e.Filter.Name, ClientSize = new Size(settings.Width, settings.Height + 40), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
				{
					System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(settings.Width - 162, settings.Height + 8) };
					System.Windows.Forms.Button cancel = new System.Windows.Forms.Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(settings.Width - 81, settings.Height + 8) };
					dialog.Controls.AddRange(new Control[] { settings, ok, cancel });
					dialog.AcceptButton = ok;
					dialog.CancelButton = cancel;
					if (dialog.ShowDialog(this) != DialogResult.OK)
						return;
					parameters = settings.Parameters;
				}
			ApplyFilter(e.Filter, parameters);
		}

		/// <summary>
		/// Runs the filter on the picture while the progress shows; then the picture, the previews
		/// and the histogram show the result.
		/// </summary>
		private void ApplyFilter(FilteringPluginBase filter, FilterParameters parameters)
		{
			// The filter threads lock the bitmap: it is not drawn meanwhile.
			picImage.Image = null;
			using (progress = new ProgressForm())
			{
				progress.Text = filter.Name;
				progress.CancelRequested += delegate { processor.Abort(); };
				progress.Shown += delegate { processor.Apply(filter, parameters, false); };
				progress.ShowDialog(this);
			}
			ShowImage();
		}

		private void OnFilterProgress(object sender, FilterProgressEventArgs e)
		{
			progress.SetProgress(e.ProgressPercents / 100f);
		}

		private void OnFilterEnded(object sender, EventArgs e)
		{
			progress.BeginInvoke(new MethodInvoker(progress.Close));
		}

		private void ShowImage()
		{
			picImage.Image = processor.Bitmap;
			foreach (FilterPanel panel in filterPanels)
				panel.ApplyToControls(processor.Bitmap);
			histogram.LoadFromImage(processor.Bitmap);
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// libgdiplus keeps no properties of an image read from a stream, and writes no Exif when
			// it saves a JPEG: the file's are put back.
			PropertyItem[] properties;
			using (Image original = Image.FromFile(processor.Filename))
				properties = original.PropertyItems;
			processor.ApplyChanges();
			if (processor.Bitmap.RawFormat.Equals(ImageFormat.Jpeg))
				ExifEditor.WriteJpegExif(processor.Filename, properties);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				processor.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.toolStrip = new ToolStrip();
			this.btnSave = new ToolStripButton();
			this.btnClose = new ToolStripButton();
			this.picImage = new System.Windows.Forms.PictureBox();
			this.tabFilters = new TabControl();
			this.filterPanels = new FilterPanel[FilterKinds.Length];
			this.histogram = new ImageHistogram(processor.Bitmap);
			this.SuspendLayout();
			//
			// toolStrip
			//
			this.toolStrip.Items.AddRange(new ToolStripItem[] { this.btnSave, this.btnClose });
			this.btnSave.Text = "Save";
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.btnClose.Text = "Close";
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			//
			// picImage
			//
			this.picImage.Dock = DockStyle.Fill;
			this.picImage.Image = processor.Bitmap;
			this.picImage.SizeMode = PictureBoxSizeMode.Zoom;
			//
			// tabFilters: one filter panel of each kind
			//
			this.tabFilters.Dock = DockStyle.Right;
			this.tabFilters.Width = 380;
			for (int i = 0; i < FilterKinds.Length; i++)
			{
				this.filterPanels[i] = new FilterPanel();
				this.filterPanels[i].Dock = DockStyle.Fill;
				this.filterPanels[i].PreviewFilter(FilterKinds[i], processor.Bitmap);
				this.filterPanels[i].FilterSelected += new EventHandler<FilterEventArgs>(this.OnFilterSelected);
				TabPage page = new TabPage(FilterKindNames[i]);
				page.Controls.Add(this.filterPanels[i]);
				this.tabFilters.TabPages.Add(page);
			}
			//
			// histogram
			//
			this.histogram.Dock = DockStyle.Bottom;
			//
			// ImageEditorWindow
			//
			this.ClientSize = new Size(1000, 700);
			this.Controls.Add(this.picImage);
			this.Controls.Add(this.histogram);
			this.Controls.Add(this.tabFilters);
			this.Controls.Add(this.toolStrip);
			this.Name = "ImageEditorWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
