using Dranefen.PluginsInterface.Searching;
using Dranefen.PluginsInterface.DataSource;

namespace Queries {
    sealed class ExifQueryParameters : ProviderParameters {
        private Dates.DateCriteria date;
        private Cameras.ExifTagSource camera;
        private Artists.ExifStringSource artist;

        public ExifQueryParameters(Cameras.ExifTagSource cameraParams, Artists.ExifStringSource artistParams, Dates.DateCriteria dateParams) {
            this.camera = cameraParams;
            this.artist = artistParams;
            this.date = dateParams;
        }

        public Cameras.ExifTagSource Camera
        {
            get { return this.camera; }
        }

        public Artists.ExifStringSource Artist
        {
            get { return this.artist; }
        }

        public Dates.DateCriteria Date
        {
            get { return this.date; }
        }
    }
}
