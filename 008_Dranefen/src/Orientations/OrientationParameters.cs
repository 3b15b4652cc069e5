using Dranefen.PluginsInterface.Searching;

namespace Orientations {
    class OrientationParameters {
        private AspectModes.AspectMode orientation;

        public OrientationParameters(AspectModes.AspectMode orientation) {
            this.orientation = orientation;
        }

        public AspectModes.AspectMode Orientation
        {
            get { return this.orientation; }
        }
    }
}
