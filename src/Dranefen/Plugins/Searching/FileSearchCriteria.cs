/*
 * Carries file search criteria as ProviderParameters: a keyword string, a size comparison and a
 * file date criterion. Each is set once in the constructor and exposed read-only.
 */
using System;
using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginsInterface.DataSource;

namespace Dranefen.Plugins.Searching {
    sealed class FileSearchCriteria : ProviderParameters {
        private String contains;
        private SizeCriteria size;
        private FileDateCriteria date;

        public FileSearchCriteria(String contains, SizeCriteria sizeParams, FileDateCriteria dateParams) {
            this.contains = contains;
            this.size = sizeParams;
            this.date = dateParams;
        }

        /// <summary>
        /// Returns the constructor's contains argument, so this property and its field hold the
        /// same value under different names.
        /// </summary>
        public String Keyword
        {
            get { return this.contains; }
        }

        public SizeCriteria Size
        {
            get { return this.size; }
        }

        public FileDateCriteria Date
        {
            get { return this.date; }
        }
    }
}
