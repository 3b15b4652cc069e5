namespace Cropping
{
    ///<summary>
    /// Names the Exif data an edit was made on; a stored item keeps it to restore that data. The
    /// first commit names no value of its own, so the default value is the only one.
    ///</summary>
    internal enum EditTarget
    {
    }
}
