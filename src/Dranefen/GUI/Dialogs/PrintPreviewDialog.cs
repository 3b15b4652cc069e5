using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Dranefen.GUI.Dialogs
{
	/// <summary>
	/// Previews and prints images, one a page, each fitted into the page margins. The preview draws
	/// the pages itself, so it shows them even where no printer is installed.
	/// </summary>
	public class PrintPreviewDialog : SkinnedForm
	{
		// A letter page in hundredths of an inch, with one-inch margins, when no printer gives one
		private static readonly Rectangle DefaultPageBounds = new Rectangle(0, 0, 850, 1100);
		private static readonly Rectangle DefaultMarginBounds = new Rectangle(100, 100, 650, 900);

		private readonly PrintDocument document = new PrintDocument();
		private List<Image> images = new List<Image>();
		private List<string> paths = new List<string>();
		private int currentPage;
		private int printedPage;

		private ToolStrip toolStrip;
		private ToolStripButton btnPrint;
		private ToolStripButton btnPrevious;
		private ToolStripButton btnNext;
		private ToolStripLabel lblPage;
		private ToolStripButton btnClose;
		private System.Windows.Forms.PictureBox picPage;

		public PrintPreviewDialog()
		{
			InitializeComponent();
			document.BeginPrint += new PrintEventHandler(document_BeginPrint);
			document.PrintPage += new PrintPageEventHandler(document_PrintPage);
		}

		/// <summary>
		/// The name the printed document goes under.
		/// </summary>
		public string DocumentName
		{
			get { return document.DocumentName; }
			set { document.DocumentName = value; }
		}

		/// <summary>
		/// Previews one image.
		/// </summary>
		public void SetImage(Bitmap image)
		{
			SetImage(new List<Image>(new Image[] { image }));
		}

		/// <summary>
		/// Previews the images, one a page.
		/// </summary>
		public void SetImage(List<Image> images)
		{
			this.images = new List<Image>(images);
			this.paths = new List<string>();
		}

		/// <summary>
		/// Previews the image file.
		/// </summary>
		public void SetImage(string path)
		{
			SetImage(new List<string>(new string[] { path }));
		}

		/// <summary>
		/// Previews the image files, one a page; each is read when its page is drawn.
		/// </summary>
		public void SetImage(List<string> paths)
		{
			this.images = new List<Image>();
			this.paths = new List<string>(paths);
		}

		/// <summary>
		/// The number of pages: one an image.
		/// </summary>
		internal int PageCount
		{
			get { return images.Count + paths.Count; }
		}

		/// <summary>
		/// Draws the page as the printer would, on a white bitmap of the page's size.
		/// </summary>
		internal Bitmap RenderPage(int index)
		{
			bool hasPrinter = document.PrinterSettings.IsValid;
			Rectangle page = hasPrinter ? document.DefaultPageSettings.Bounds : DefaultPageBounds;
			Rectangle margins = hasPrinter ? Rectangle.Inflate(page, -100, -100) : DefaultMarginBounds;

			Bitmap bitmap = new Bitmap(page.Width, page.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				DrawPage(graphics, margins, index);
			}
			return bitmap;
		}

		// Draws the image of the page fitted and centred in the margins
		private void DrawPage(Graphics graphics, Rectangle margins, int index)
		{
			Image image = (index < images.Count) ? images[index] : Image.FromFile(paths[index - images.Count]);
			try
			{
				float scale = Math.Min((float)margins.Width / image.Width, (float)margins.Height / image.Height);
				float width = image.Width * scale;
				float height = image.Height * scale;
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				graphics.DrawImage(image, margins.X + (margins.Width - width) / 2, margins.Y + (margins.Height - height) / 2, width, height);
			}
			finally
			{
				if (index >= images.Count)
					image.Dispose();
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			ShowPage(0);
		}

		// Shows the page in the preview and the page buttons that fit
		private void ShowPage(int index)
		{
			currentPage = index;
			Image old = picPage.Image;
			picPage.Image = (PageCount > 0) ? RenderPage(index) : null;
			if (old != null)
				old.Dispose();

			lblPage.Text = string.Format("Page {0} of {1}", (PageCount > 0) ? index + 1 : 0, PageCount);
			btnPrevious.Enabled = index > 0;
			btnNext.Enabled = index < PageCount - 1;
			btnPrint.Enabled = PageCount > 0;
		}

		private void document_BeginPrint(object sender, PrintEventArgs e)
		{
			printedPage = 0;
		}

		private void document_PrintPage(object sender, PrintPageEventArgs e)
		{
			DrawPage(e.Graphics, e.MarginBounds, printedPage);
			printedPage++;
			e.HasMorePages = printedPage < PageCount;
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			try
			{
				document.Print();
			}
			catch (InvalidPrinterException exc)
			{
				MessageBox.Show(this, exc.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnPrevious_Click(object sender, EventArgs e)
		{
			ShowPage(currentPage - 1);
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			ShowPage(currentPage + 1);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.toolStrip = new ToolStrip();
			this.btnPrint = new ToolStripButton();
			this.btnPrevious = new ToolStripButton();
			this.btnNext = new ToolStripButton();
			this.lblPage = new ToolStripLabel();
			this.btnClose = new ToolStripButton();
			this.picPage = new System.Windows.Forms.PictureBox();
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picPage)).BeginInit();
			this.SuspendLayout();
			//
			// toolStrip
			//
			this.toolStrip.Items.AddRange(new ToolStripItem[] { this.btnPrint, this.btnPrevious, this.btnNext, this.lblPage, this.btnClose });
			this.toolStrip.Name = "toolStrip";
			this.btnPrint.Text = "Print";
			this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
			this.btnPrevious.Text = "Previous";
			this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
			this.btnNext.Text = "Next";
			this.btnNext.Click += new EventHandler(this.btnNext_Click);
			this.btnClose.Text = "Close";
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			//
			// picPage
			//
			this.picPage.BackColor = SystemColors.AppWorkspace;
			this.picPage.Dock = DockStyle.Fill;
			this.picPage.Name = "picPage";
			this.picPage.SizeMode = PictureBoxSizeMode.Zoom;
			//
			// PrintPreviewDialog
			//
			this.ClientSize = new Size(600, 700);
			this.Controls.Add(this.picPage);
			this.Controls.Add(this.toolStrip);
			this.Name = "PrintPreviewDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Print preview";
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picPage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
