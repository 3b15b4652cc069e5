using System;
using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginsInterface.DataSource;

namespace Visits {
    sealed class DateCriteria {
        private Levels.Priority lookAt;
        private DateTime from;
        private DateTime to;

        public DateCriteria(Levels.Priority lookAt, DateTime from, DateTime to) {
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

        public Levels.Priority LookAt
        {
            get { return this.lookAt; }
        }
    }
}
