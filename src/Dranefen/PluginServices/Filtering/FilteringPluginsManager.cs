namespace Dranefen.PluginServices.Filtering
{
    using System.Collections.Generic;

    using Dranefen.PluginsInterface.Filtering;

    using PluginOrdering;

    ///<summary>
    /// Holds the filtering plug-ins, each in a controller, ordered by name, and lists their
    /// categories by kind of filter.
    ///</summary>
    public sealed class FilteringPluginsManager
    {
        private readonly List<BasePluginController> controllers = new List<BasePluginController>();

        ///<summary>
        /// Registers the given plug-ins, each wrapped in a controller, ordered by name.
        ///</summary>
        ///<param name="plugins">The filtering plug-ins.</param>
        public FilteringPluginsManager(IEnumerable<FilteringPluginBase> plugins)
        {
            foreach (FilteringPluginBase plugin in plugins)
            {
                BasePluginController controller = new BasePluginController();
                controller.BaseInstance = plugin;
                this.controllers.Add(controller);
            }
            this.controllers.Sort(new PluginControllerComparer());
        }

        ///<summary>
        /// Gets the controllers of the plug-ins, ordered by the plug-ins' names.
        ///</summary>
        public List<BasePluginController> Controllers
        {
            get { return this.controllers; }
        }

        ///<summary>
        /// Gets the categories of the filters that fix an image.
        ///</summary>
        public List<string> FixCategories
        {
            get { return this.GetCategories(FilterTypes.FixFilters); }
        }

        ///<summary>
        /// Gets the categories of the filters that adjust an image.
        ///</summary>
        public List<string> AdjustmentCategories
        {
            get { return this.GetCategories(FilterTypes.AdjustmentFilters); }
        }

        ///<summary>
        /// Gets the categories of the filters that add an effect to an image.
        ///</summary>
        public List<string> EffectCategories
        {
            get { return this.GetCategories(FilterTypes.EffectFilters); }
        }

        ///<summary>
        /// Returns the categories of the filters of a kind, each once, in the order of the
        /// plug-ins' names.
        ///</summary>
        ///<param name="type">The kind of filter.</param>
        public List<string> GetCategories(FilterTypes type)
        {
            List<string> categories = new List<string>();
            foreach (FilteringPluginBase filter in this.GetFilters(type, null))
            {
                if (!categories.Contains(filter.Category))
                {
                    categories.Add(filter.Category);
                }
            }
            return categories;
        }

        ///<summary>
        /// Returns the filters of a kind and category, in the order of their names.
        ///</summary>
        ///<param name="type">The kind of filter.</param>
        ///<param name="category">The category, or null for every category.</param>
        public List<FilteringPluginBase> GetFilters(FilterTypes type, string category)
        {
            List<FilteringPluginBase> filters = new List<FilteringPluginBase>();
            foreach (BasePluginController controller in this.controllers)
            {
                FilteringPluginBase filter = (FilteringPluginBase)controller.BaseInstance;
                if (filter.Type == type && (category == null || filter.Category == category))
                {
                    filters.Add(filter);
                }
            }
            return filters;
        }
    }
}
