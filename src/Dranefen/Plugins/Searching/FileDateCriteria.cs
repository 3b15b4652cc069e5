/*
 * Holds a date search criterion: which file timestamp to look at and the range from start to end.
 * The constructor stores all three unchecked, so a start later than the end is kept as given;
 * Start and End return them unchanged.
 */
using System;
using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginsInterface.DataSource;

namespace Dranefen.Plugins.Searching {
    sealed class FileDateCriteria {
        private FileDate lookAt;
        private DateTime from;
        private DateTime to;

        public FileDateCriteria(FileDate lookAt, DateTime from, DateTime to) {
            this.lookAt = lookAt;
            this.from = from;
            this.to = to;
        }

        public DateTime End
        {
            get { return this.to; }
        }

        public DateTime Start
        {
            get { return this.from; }
        }

        public FileDate LookAt
        {
            get { return this.lookAt; }
        }
    }
}
