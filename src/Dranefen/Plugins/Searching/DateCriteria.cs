/*
 * Holds a date range as two values fixed at construction and read back through Start and End.
 */
using System;

namespace Dranefen.Plugins.Searching {
    sealed class DateCriteria {
        private DateTime from;
        private DateTime to;

        /// <summary>
        /// Stores both bounds as given, without comparing or adjusting them.
        /// </summary>
        public DateCriteria(DateTime from, DateTime to) {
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
    }
}
