/*
 * Hosts a scrolling list of FilterControl items, one per filter category of the requested filter
 * type, with the categories taken from PluginsManager.FilteringPlugins. PopulateFilters replaces
 * the whole list, and PreviewFilter calls it with a fixed 64 by 64 preview size. ApplyToControls
 * refreshes the previews of the items already built without rebuilding them. Each item's
 * FilterSelected and CategoryChanged events are raised again from the panel, with the panel as the
 * sender, so subscribers never see the individual items.
 */
namespace Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    using Dranefen.GUI;
    using Dranefen.PluginsInterface.Filtering;
    using Dranefen.PluginServices;
    using Dranefen.PluginServices.Filtering;

    /// <summary>
    /// Keeps the control out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal sealed class FilterPanel : System.Windows.Forms.UserControl
    {
        private IContainer components;
        private ControlsList filtersList;

        /// <summary>
        /// Backing delegate for CategoryChanged; handlers are combined into it and removed from it
        /// only inside the synchronized accessors below.
        /// </summary>
        private EventHandler<FilterEventArgs> categoryChanged;

        private EventHandler<FilterEventArgs> filterSelected;

        public FilterPanel()
        {
            this.InitializeForm();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeForm()
        {
            this.filtersList = new ControlsList();
            // Layout is deferred until ResumeLayout(false) at the end, which resumes without
            // forcing an immediate layout pass.
            this.SuspendLayout();
            this.filtersList.AutoScroll = true;
            // Fill docking makes the list follow the panel's size, so the matching 355 by 150
            // sizes only set the starting layout.
            this.filtersList.Dock = DockStyle.Fill;
            this.filtersList.Location = new Point(0, 0);
            this.filtersList.MouseWheelOn = true;
            this.filtersList.Name = StringDecoder.DecodeBase64("YwBsAGkAcwB0AFAAbAB1AGcAaQBuAHMA");
            this.filtersList.Size = new Size(355, 150);
            this.filtersList.TabIndex = 1;
            this.filtersList.VerticalSpacing = 10;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            // Font mode scales child sizes by the ratio of the current font to the 6 by 13
            // dimensions set above.
            this.AutoScaleMode = AutoScaleMode.Font;

            this.Controls.Add(this.filtersList);
            this.Font = new Font(StringDecoder.DecodeBase64("VABhAGgAbwBtAGEA"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.Name = StringDecoder.DecodeBase64("RgBpAGwAdABlAHIAaQBuAGcAUABsAHUAZwBpAG4AcwBOAGEAdgBpAGcAYQB0AG8AcgA=");
            this.Size = new Size(355, 150);
            this.ResumeLayout(false);
        }

        public event EventHandler<FilterEventArgs> CategoryChanged
        {
            // Synchronized locks on the panel instance, so concurrent subscribe and unsubscribe
            // calls cannot overwrite each other's combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.categoryChanged = (EventHandler<FilterEventArgs>)Delegate.Combine(categoryChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.categoryChanged = (EventHandler<FilterEventArgs>)Delegate.Remove(categoryChanged, value);
            }
        }

        public event EventHandler<FilterEventArgs> FilterSelected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.filterSelected = (EventHandler<FilterEventArgs>)Delegate.Combine(filterSelected, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.filterSelected = (EventHandler<FilterEventArgs>)Delegate.Remove(filterSelected, value);
            }
        }

        private void OnCategoryChanged(object sender, FilterEventArgs e)
        {
            // Handlers are invoked only when at least one is subscribed, since invoking a null
            // delegate would throw.
            if (this.categoryChanged != null)
            {
                this.categoryChanged(sender, e);
            }
        }

        private void OnFilterSelected(object sender, FilterEventArgs e)
        {
            if (this.filterSelected != null)
            {
                this.filterSelected(sender, e);
            }
        }

        public void PreviewFilter(FilterTypes type, Bitmap image)
        {
            // Every preview built through this method is 64 by 64 pixels, whatever the source
            // image size.
            Size size = new Size(64, 64);
            this.PopulateFilters(type, image, size);
        }

        public void PopulateFilters(FilterTypes type, Bitmap image, Size size)
        {
            // Old controls are disposed (which removes them) before new ones are added, so repeated
            // calls replace the list rather than appending, and release the old previews.
            while (this.filtersList.Controls.Count > 0)
                this.filtersList.Controls[0].Dispose();

            // Each filter type maps to its own category list; the order of that list becomes the
            // order of the items on screen.
            List<string> categories = null;
            switch (type)
            {
                case FilterTypes.FixFilters:
                    categories = PluginsManager.FilteringPlugins.FixCategories;
                    break;
                case FilterTypes.AdjustmentFilters:
                    categories = PluginsManager.FilteringPlugins.AdjustmentCategories;
                    break;
                case FilterTypes.EffectFilters:
                    categories = PluginsManager.FilteringPlugins.EffectCategories;
                    break;
            }

            foreach (string category in categories)
            {
                this.AddFilter(image, type, category, size);
            }
        }

        public void ApplyToControls(Bitmap image)
        {
            // The cast holds because AddFilter is the only place that adds children to the list,
            // and it adds FilterControl instances only.
            foreach (Control control in this.filtersList.Controls)
            {
                FilterControl filter = (FilterControl)control;
                filter.UpdatePreviews(image);
            }
        }

        private void AddFilter(Bitmap image, FilterTypes type, string category, Size size)
        {
            // The preview size is set before PopulateFilters, so the item's previews are built at
            // that size.
            FilterControl filter = new FilterControl();
            filter.SetPreviewSize(size);
            filter.FilterSelected += new EventHandler<FilterEventArgs>(this.item_FilterSelected);
            filter.CategoryChanged += new EventHandler<FilterEventArgs>(this.item_CategoryChanged);
            // Handlers are hooked before PopulateFilters runs, so events raised while the control is set up
            // are still forwarded.
            filter.PopulateFilters(type, category, image);
            // The item joins the list only after it is fully populated, and it is appended, so
            // items follow the category order.
            this.filtersList.Controls.Add(filter);
        }

        private void item_FilterSelected(object sender, FilterEventArgs e)
        {
            // The panel replaces the item as sender, while the event data from the item passes
            // through unchanged.
            this.OnFilterSelected(this, e);
        }

        private void item_CategoryChanged(object sender, FilterEventArgs e)
        {
            this.OnCategoryChanged(this, e);
        }

    }
}
