namespace Dranefen.PluginServices
{
    using Dranefen.Plugins.Filtering;
    using Dranefen.PluginServices.Filtering;
    using Dranefen.PluginsInterface.Filtering;

    ///<summary>
    /// Holds the plug-ins of the application, each kind in its own manager.
    ///</summary>
    public static class PluginsManager
    {
        ///<summary>
        /// The filtering plug-ins: the filters of the application.
        ///</summary>
        private static readonly FilteringPluginsManager filteringPlugins = new FilteringPluginsManager(
            new FilteringPluginBase[] { new EmbossFilter(), new CustomConvolutionFilter(), new GammaFilter() });

        ///<summary>
        /// Gets the manager of the filtering plug-ins.
        ///</summary>
        public static FilteringPluginsManager FilteringPlugins
        {
            get { return filteringPlugins; }
        }
    }
}
