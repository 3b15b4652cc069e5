namespace Cropping
{
    ///<summary>
    /// The kinds of restoration a stored item describes.
    ///</summary>
    internal enum CropMode
    {
        ///<summary>
        /// Restores stored regions of an image.
        ///</summary>
        RestoreFix,

        ///<summary>
        /// Restores the Exif data of an image.
        ///</summary>
        RestoreExif
    }
}
