/*
 * Pairs a long size with the CompareModes value that says how a file's size is compared against
 * it.
 */
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {
    sealed class SizeCriteria {
        private long size;
        private CompareModes compareMode;

        public SizeCriteria(long size, CompareModes compareMode) {
            this.size = size;
            this.compareMode = compareMode;
        }

        public CompareModes CompareMode
        {
            get { return this.compareMode; }
        }

        public long Size
        {
            get { return this.size; }
        }
    }
}
