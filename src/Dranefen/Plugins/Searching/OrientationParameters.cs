/*
 * Wraps a single AspectMode value, fixed at construction, for use as the orientation part of
 * ImageSearchCriteria.
 */
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {
    class OrientationParameters {
        private AspectMode orientation;

        public OrientationParameters(AspectMode orientation) {
            this.orientation = orientation;
        }

        public AspectMode Orientation
        {
            get { return this.orientation; }
        }
    }
}
