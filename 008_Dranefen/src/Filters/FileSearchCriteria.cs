using System;
using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginsInterface.DataSource;

namespace Filters {
    sealed class FileSearchCriteria : ProviderParameters {
        private String contains;
        private Sizes.SizeCriteria size;
        private Visits.DateCriteria date;

        public FileSearchCriteria(String contains, Sizes.SizeCriteria sizeParams, Visits.DateCriteria dateParams) {
            this.contains = contains;
            this.size = sizeParams;
            this.date = dateParams;
        }

        public String Keyword
        {
            get { return this.contains; }
        }

        public Sizes.SizeCriteria Size
        {
            get { return this.size; }
        }

        public Visits.DateCriteria Date
        {
            get { return this.date; }
        }
    }
}
