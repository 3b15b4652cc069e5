using Dranefen.PluginsInterface.Searching;

namespace ImageCriteria {
    class ImageSearchCriteria : ProviderParameters {
        private ImageSizes.SizeCriterion imageSize;
        private AspectRatios.RatioCriterion aspectRatio;
        private Orientations.OrientationParameters orientation;
        private ImageFilters.FormatCriterion imageTypes;

        public ImageSearchCriteria(ImageSizes.SizeCriterion imageSizeParams, AspectRatios.RatioCriterion aspectRatioParams, Orientations.OrientationParameters orientationParams, ImageFilters.FormatCriterion imageTypesParams) {
            this.imageSize = imageSizeParams;
            this.aspectRatio = aspectRatioParams;
            this.orientation = orientationParams;
            this.imageTypes = imageTypesParams;
        }

        public ImageSizes.SizeCriterion ImageSize
        {
            get { return this.imageSize; }
        }

        public AspectRatios.RatioCriterion AspectRatio
        {
            get { return this.aspectRatio; }
        }

        public Orientations.OrientationParameters Orientation
        {
            get { return this.orientation; }
        }

        public ImageFilters.FormatCriterion ImageTypes
        {
            get { return this.imageTypes; }
        }
    }
}
