namespace Controls
{
    using System;

    using Dranefen.PluginsInterface.Filtering;

    ///<summary>
    /// Provides data for the events of a filter list: the category and, when one is picked, the
    /// filter.
    ///</summary>
    internal sealed class FilterEventArgs : EventArgs
    {
        private readonly string category;
        private readonly FilteringPluginBase filter;

        ///<summary>
        /// Initializes a new instance of the <see cref="FilterEventArgs"/> class.
        ///</summary>
        ///<param name="category">The category.</param>
        ///<param name="filter">The filter picked, or null.</param>
        public FilterEventArgs(string category, FilteringPluginBase filter)
        {
            this.category = category;
            this.filter = filter;
        }

        ///<summary>
        /// Gets the category.
        ///</summary>
        public string Category
        {
            get { return this.category; }
        }

        ///<summary>
        /// Gets the filter picked, or null when a category was opened.
        ///</summary>
        public FilteringPluginBase Filter
        {
            get { return this.filter; }
        }
    }
}
