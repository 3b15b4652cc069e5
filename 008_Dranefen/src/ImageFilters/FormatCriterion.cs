using Dranefen.PluginsInterface.Searching;

namespace ImageFilters {
    class FormatCriterion {
        private Formats.FormatFlags imageTypes;

        public FormatCriterion(Formats.FormatFlags imageTypes) {
            this.imageTypes = imageTypes;
        }

        public Formats.FormatFlags ImageTypes
        {
            get { return this.imageTypes; }
        }
    }
}
