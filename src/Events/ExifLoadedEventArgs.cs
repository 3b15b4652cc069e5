namespace Events
{
    using Dranefen.ImageIO.Exif;

    ///<summary>
    /// Provides data for the events that carry the Exif data of an image.
    ///</summary>
    internal sealed class ExifLoadedEventArgs : System.EventArgs
    {
        private System.Drawing.Imaging.PropertyItem[] properties;
        private ExifTag[] tags;

        ///<summary>
        /// Initializes a new instance of the <see cref="ExifLoadedEventArgs"/> class.
        ///</summary>
        ///<param name="properties">An array of <see cref="PropertyItem"/> instances with Exif data.</param>
        ///<param name="tags">An array of Exif tags.</param>
        public ExifLoadedEventArgs(System.Drawing.Imaging.PropertyItem[] properties, ExifTag[] tags)
        {
            // The arrays are kept as given, not copied, so later changes by the caller show up in
            // this instance.
            this.properties = properties;
            this.tags = tags;
        }

        ///<summary>
        /// Gets the Exif data properties of the image, or <c>null</c>.
        ///</summary>
        public System.Drawing.Imaging.PropertyItem[] GetPropertyItems()
        {
            return this.properties;
        }

        /// <summary>
        /// Gets the Exif tags passed to the constructor, which may be null.
        /// </summary>
        public ExifTag[] GetTags()
        {
            return this.tags;
        }
    }

}
