/*
 * Holds a camera manufacturer and model, fixed in the constructor and read back through getters;
 * null or empty strings pass through unchanged.
 */
using System;

namespace Dranefen.Plugins.Searching {
    sealed class CameraCriteria {
        private String manufacturer;
        private String model;

        public CameraCriteria(String manufacturer, String model) {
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
