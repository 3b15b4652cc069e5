namespace Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    using Dranefen.ImageIO.Filtering;
    using Dranefen.PluginsInterface.Filtering;
    using Dranefen.PluginServices;

    ///<summary>
    /// Shows the filters of one category, each as a button with a preview of an image filtered by
    /// it. Clicking the caption opens or closes the category; clicking a preview picks its filter.
    ///</summary>
    [ToolboxItem(false)]
    internal sealed class FilterControl : UserControl
    {
        private const int ItemSpacing = 4;

        private readonly Label captionLabel;
        private readonly List<FilteringPluginBase> filters = new List<FilteringPluginBase>();
        private readonly List<System.Windows.Forms.Button> items = new List<System.Windows.Forms.Button>();
        private Size previewSize = new Size(64, 64);
        private string category;
        private bool open = true;

        ///<summary>
        /// Initializes a new instance of the <see cref="FilterControl"/> class.
        ///</summary>
        public FilterControl()
        {
            this.captionLabel = new Label();
            this.captionLabel.Dock = DockStyle.Top;
            this.captionLabel.Height = 20;
            this.captionLabel.BackColor = SystemColors.ControlDark;
            this.captionLabel.ForeColor = SystemColors.ControlLightLight;
            this.captionLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.captionLabel.Cursor = Cursors.Hand;
            this.captionLabel.Click += new EventHandler(this.captionLabel_Click);
            this.Controls.Add(this.captionLabel);
        }

        ///<summary>
        /// Occurs when a filter is picked.
        ///</summary>
        public event EventHandler<FilterEventArgs> FilterSelected;

        ///<summary>
        /// Occurs when the category is opened.
        ///</summary>
        public event EventHandler<FilterEventArgs> CategoryChanged;

        ///<summary>
        /// Sets the size of the previews.
        ///</summary>
        ///<param name="size">The largest size of a preview.</param>
        public void SetPreviewSize(Size size)
        {
            this.previewSize = size;
        }

        ///<summary>
        /// Shows the filters of a kind and category with previews of an image.
        ///</summary>
        ///<param name="type">The kind of filter.</param>
        ///<param name="category">The category.</param>
        ///<param name="image">The image previewed.</param>
        public void PopulateFilters(FilterTypes type, string category, Bitmap image)
        {
            this.category = category;
            this.captionLabel.Text = category;
            foreach (System.Windows.Forms.Button item in this.items)
            {
                this.Controls.Remove(item);
                item.Dispose();
            }
            this.items.Clear();
            this.filters.Clear();
            this.filters.AddRange(PluginsManager.FilteringPlugins.GetFilters(type, category));
            foreach (FilteringPluginBase filter in this.filters)
            {
                System.Windows.Forms.Button item = new System.Windows.Forms.Button();
                item.Size = new Size(this.previewSize.Width + 48, this.previewSize.Height + 24);
                item.Text = filter.Name;
                item.TextImageRelation = TextImageRelation.ImageAboveText;
                item.Tag = filter;
                item.Click += new EventHandler(this.item_Click);
                this.items.Add(item);
                this.Controls.Add(item);
            }
            this.UpdatePreviews(image);
            this.PerformLayout();
        }

        ///<summary>
        /// Shows the previews of the filters on another image.
        ///</summary>
        ///<param name="image">The image previewed.</param>
        public void UpdatePreviews(Bitmap image)
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                Image old = this.items[i].Image;
                this.items[i].Image = this.CreatePreview(image, this.filters[i]);
                if (old != null)
                {
                    old.Dispose();
                }
            }
        }

        ///<summary>
        /// Returns the image scaled to fit the preview size, in the filter's kind of preview image,
        /// with the filter's preview parameters applied; without preview parameters the filter is
        /// not applied.
        ///</summary>
        private Bitmap CreatePreview(Bitmap image, FilteringPluginBase filter)
        {
            float scale = Math.Min((float)this.previewSize.Width / image.Width, (float)this.previewSize.Height / image.Height);
            Bitmap preview = new Bitmap(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)), PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(preview))
            {
                graphics.DrawImage(image, 0, 0, preview.Width, preview.Height);
            }
            if (filter.PreviewImageType == PreviewImageTypes.Grayscale)
            {
                for (int y = 0; y < preview.Height; y++)
                {
                    for (int x = 0; x < preview.Width; x++)
                    {
                        Color color = preview.GetPixel(x, y);
                        int intensity = Dranefen.General.Imaging.GetPixelIntensity(color.R, color.G, color.B);
                        preview.SetPixel(x, y, Color.FromArgb(color.A, intensity, intensity, intensity));
                    }
                }
            }
            FilterParameters parameters = filter.PreviewParameters;
            if (parameters != null)
            {
                FilterProcessor.Apply(preview, filter, parameters);
            }
            return preview;
        }

        protected override void Dispose(bool disposing)
        {
            // The previews are made here, so they are released with the control.
            if (disposing)
                foreach (System.Windows.Forms.Button item in this.items)
                    if (item.Image != null)
                        item.Image.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int left = ItemSpacing;
            int top = this.captionLabel.Height + ItemSpacing;
            int bottom = this.captionLabel.Height;
            foreach (System.Windows.Forms.Button item in this.items)
            {
                item.Visible = this.open;
                if (left > ItemSpacing && left + item.Width > this.ClientSize.Width)
                {
                    left = ItemSpacing;
                    top = bottom + ItemSpacing;
                }
                item.Location = new Point(left, top);
                left += item.Width + ItemSpacing;
                bottom = Math.Max(bottom, item.Bottom);
            }
            int height = this.open ? bottom + ItemSpacing : this.captionLabel.Height;
            if (this.Height != height)
            {
                this.Height = height;
                if (this.Parent != null)
                {
                    this.Parent.PerformLayout();
                }
            }
        }

        private void captionLabel_Click(object sender, EventArgs e)
        {
            this.open = !this.open;
            this.PerformLayout();
            if (this.open && this.CategoryChanged != null)
            {
                this.CategoryChanged(this, new FilterEventArgs(this.category, null));
            }
        }

        private void item_Click(object sender, EventArgs e)
        {
            if (this.FilterSelected != null)
            {
                this.FilterSelected(this, new FilterEventArgs(this.category, (FilteringPluginBase)((Control)sender).Tag));
            }
        }
    }
}
