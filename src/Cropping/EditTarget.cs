namespace Cropping
{
    ///<summary>
    /// Names the Exif data an edit was made on; a stored item keeps it to restore that data. No
    /// value is named, so the default value is the only one.
    ///</summary>
    internal enum EditTarget
    {
    }
}
