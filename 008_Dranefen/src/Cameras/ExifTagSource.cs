using System;

namespace Dranefen.Plugins.Searching {
    sealed class ExifTagSource {
        private String manufacturer;
        private String model;

        public ExifTagSource(String manufacturer, String model) {
            this.manufacturer = manufacturer;
            this.model = model;
        }

        public String Model
        {
            get { return this.model; }
        }

        public String Manufacturer
        {
            get { return this.manufacturer; }
        }
    }
}
