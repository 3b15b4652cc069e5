/*
 * Wraps a FormatFlags value of accepted image types, set once in the constructor and exposed
 * read-only.
 */
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {
    class FormatCriterion {
        private FormatFlags imageTypes;

        public FormatCriterion(FormatFlags imageTypes) {
            this.imageTypes = imageTypes;
        }

        public FormatFlags ImageTypes
        {
            get { return this.imageTypes; }
        }
    }
}
