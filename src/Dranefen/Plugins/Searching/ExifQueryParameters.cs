/*
 * Holds camera, artist and date criteria as ProviderParameters. The values are set once in the
 * constructor and only exposed through get-only properties.
 */
using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginsInterface.DataSource;

namespace Dranefen.Plugins.Searching {
    sealed class ExifQueryParameters : ProviderParameters {
        /// <summary>
        /// This is null when no date range was chosen, because ExifSearchDialog.Settings passes
        /// null in that case.
        /// </summary>
        private DateCriteria date;
        private CameraCriteria camera;
        private ArtistCriteria artist;

        public ExifQueryParameters(CameraCriteria cameraParams, ArtistCriteria artistParams, DateCriteria dateParams) {
            this.camera = cameraParams;
            this.artist = artistParams;
            this.date = dateParams;
        }

        public CameraCriteria Camera
        {
            get { return this.camera; }
        }

        public ArtistCriteria Artist
        {
            get { return this.artist; }
        }

        public DateCriteria Date
        {
            get { return this.date; }
        }
    }
}
