/*
 * Groups four image search criteria as ProviderParameters: pixel size, aspect ratio, orientation
 * and format. Each is set in the constructor and only read afterwards through properties.
 */
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {
    class ImageSearchCriteria : ProviderParameters {
        private SizeCriterion imageSize;
        private RatioCriterion aspectRatio;
        /// <summary>
        /// OrientationParameters only wraps an AspectMode value.
        /// </summary>
        private OrientationParameters orientation;
        private FormatCriterion imageTypes;

        public ImageSearchCriteria(SizeCriterion imageSizeParams, RatioCriterion aspectRatioParams, OrientationParameters orientationParams, FormatCriterion imageTypesParams) {
            this.imageSize = imageSizeParams;
            this.aspectRatio = aspectRatioParams;
            this.orientation = orientationParams;
            this.imageTypes = imageTypesParams;
        }

        public SizeCriterion ImageSize
        {
            get { return this.imageSize; }
        }

        public RatioCriterion AspectRatio
        {
            get { return this.aspectRatio; }
        }

        public OrientationParameters Orientation
        {
            get { return this.orientation; }
        }

        public FormatCriterion ImageTypes
        {
            get { return this.imageTypes; }
        }
    }
}
