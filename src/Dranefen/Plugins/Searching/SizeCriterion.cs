/*
 * Holds the pixel width and height for an image size search, each with its own CompareModes.
 */
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {
    class SizeCriterion {
        /// <summary>
        /// Width and height carry separate comparison modes, so each dimension can be compared
        /// differently.
        /// </summary>
        private CompareModes widthCompareMode;
        private int width;
        private CompareModes heightCompareMode;
        private int height;

        public SizeCriterion(CompareModes widthCompareMode, int width, CompareModes heightCompareMode, int height) {
            this.widthCompareMode = widthCompareMode;
            this.width = width;
            this.heightCompareMode = heightCompareMode;
            this.height = height;
        }

        public int Width
        {
            get { return this.width; }
        }

        public CompareModes WidthCompareMode
        {
            get { return this.widthCompareMode; }
        }

        public int Height
        {
            get { return this.height; }
        }

        public CompareModes HeightCompareMode
        {
            get { return this.heightCompareMode; }
        }
    }
}
