using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginsInterface.DataSource;

namespace Dranefen.Plugins.Searching {
    sealed class ExifQueryParameters : ProviderParameters {
        private DateCriteria date;
        private ExifTagSource camera;
        private ExifStringSource artist;

        public ExifQueryParameters(ExifTagSource cameraParams, ExifStringSource artistParams, DateCriteria dateParams) {
            this.camera = cameraParams;
            this.artist = artistParams;
            this.date = dateParams;
        }

        public ExifTagSource Camera
        {
            get { return this.camera; }
        }

        public ExifStringSource Artist
        {
            get { return this.artist; }
        }

        public DateCriteria Date
        {
            get { return this.date; }
        }
    }
}
