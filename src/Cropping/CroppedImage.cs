namespace Cropping
{
    using System.Drawing;
    using System.Drawing.Imaging;

    using Dranefen.ImageIO.Exif;
    using Dranefen.General;

    ///<summary>
    /// Holds a stored part of an image, or its Exif data, used to restore the image after an edit.
    ///</summary>
    internal struct CroppedImage
    {
        ///<summary>
        /// This instance has no elements.
        ///</summary>
        public static readonly CroppedImage Empty = new CroppedImage();

        public Bitmap Image;
        public Rectangle BoundingBox;
        public Rectangle[] Regions;
        public Size ImageSize;
        public string Name;

        ///<summary>
        /// Gets the kind of restoration this item describes.
        ///</summary>
        public CropMode Kind;

        ///<summary>
        /// Gets the Exif data restored by this item.
        ///</summary>
        public EditTarget ExifInfo;

        public ExifTag[] Tags;

        ///<summary>
        /// Creates an item that stores the given areas of an image.
        ///</summary>
        ///<param name="image">The image.</param>
        ///<param name="rectangles">An array of rectangles covering the stored area.</param>
        ///<param name="fileName">The name of the file, including its extension, of <paramref name="image"/>.</param>
        public static CroppedImage FromRegions(Bitmap image, Rectangle[] rectangles, string fileName)
        {
            CroppedImage item = default(CroppedImage);

            // A null or empty region list means the whole image is stored, so restoring writes
            // back every pixel.
            if (rectangles == null || rectangles.Length == 0)
            {
                rectangles = new Rectangle[]{new Rectangle(0, 0, image.Width, image.Height)};
            }

            // The bounding box is the smallest rectangle around all regions, so the stored bitmap
            // holds only that area; regions outside it are left unset.
            item.BoundingBox = Dranefen.General.Imaging.GetBoundingBox(rectangles);

            // The stored bitmap keeps the source pixel format, but both copy methods lock it as
            // 32-bit ARGB, so every pixel is read and written as 4 bytes.
            Bitmap stored = 
             new Bitmap(item.BoundingBox.Width, item.BoundingBox.Height, image.PixelFormat);

            // Offsets are taken relative to the bounding box; a region at (10, 20) with the box at
            // (10, 20) lands at (0, 0) in the stored bitmap.
            CopyRegions(image, stored, rectangles, item.BoundingBox);

            item.Kind = CropMode.RestoreFix;
            item.Image = stored;
            item.Regions = rectangles;
            item.ImageSize = image.Size;
            item.Name = fileName;

            return item;
        }

        ///<summary>
        /// Creates an item that stores Exif data.
        ///</summary>
        ///<param name="tags">The Exif tags.</param>
        ///<param name="properties">An array of <see cref="PropertyItem"/> instances that will be stored.</param>
        ///<param name="target">The Exif data the item restores.</param>
        ///<param name="fileName">The name of the file, including its extension.</param>
        public static CroppedImage FromExif(ExifTag[] tags, PropertyItem[] properties, EditTarget target, string fileName)
        {
            CroppedImage item = default(CroppedImage);
            item.Kind = CropMode.RestoreExif;
            item.Regions = null;
            item.ImageSize = Size.Empty;
            item.Name = fileName;
            item.ExifInfo = target;
            item.Tags = tags;
            // Without properties the item keeps no image, so Dispose has nothing to release and
            // only the tags and target are restored.
            if (properties != null)
            {
                // A 1x1 bitmap serves only as a holder for the property items, because Exif
                // properties are attached to an image rather than stored alone.
                item.Image = new Bitmap(1, 1, PixelFormat.Format32bppArgb);

                ExifEditor editor = new ExifEditor(item.Image);

                foreach (PropertyItem property in properties)
                {
                    // Null entries in the property array are skipped rather than failing the whole
                    // item.
                    if (property != null)
                    {
                        editor.SetProperty(property.Type, property.Id, property.Value);
                    }
                }
            }

            return item;
        }

        ///<summary>
        /// Copies the given areas of an image and pastes them on another image, relative to the clipping bounds.
        ///</summary>
        ///<param name="source">The source image.</param>
        ///<param name="destination">The destination image.</param>
        ///<param name="rectangles">An array of rectangles covering the copied area.</param>
        ///<param name="clippingBounds">The clipping bounds.</param>
        public static unsafe void CopyRegions(Bitmap source, Bitmap destination, Rectangle[] rectangles, Rectangle clippingBounds)
        {
            // Both bitmaps must stay locked for the whole loop because the raw pointers are valid
            // only while locked; an exception inside leaves them locked.
            BitmapData sourceData = source.LockBits(
                new Rectangle(Point.Empty, source.Size), 
                 ImageLockMode.ReadOnly,
                 PixelFormat.Format32bppArgb);

            BitmapData destinationData = destination.LockBits(
                new Rectangle(Point.Empty, destination.Size),
                 ImageLockMode.WriteOnly,
                 PixelFormat.Format32bppArgb);

            byte* sourceBuffer = (byte*)sourceData.Scan0;
            byte* destinationBuffer = (byte*)destinationData.Scan0;

            for (int i = 0; i < rectangles.Length; i++)
            {
                for (int y = rectangles[i].Top; y < rectangles[i].Bottom; y++)
                {
                    for (int x = rectangles[i].Left; x < rectangles[i].Right; x++)
                    {
                        *(int*)(destinationBuffer + (y - clippingBounds.Top) * destinationData.Stride + (x - clippingBounds.Left) * 4) = 
                            *(int*)(sourceBuffer + y * sourceData.Stride + x * 4);
                    }
                }
            }

            // Unlocking with WriteOnly mode is what commits the copied pixels to the destination
            // bitmap.
            source.UnlockBits(sourceData);
            destination.UnlockBits(destinationData);
        }

        ///<summary>
        /// Copies the stored areas of an image back on another image.
        ///</summary>
        ///<param name="source">The source image.</param>
        ///<param name="destination">The destination image.</param>
        ///<param name="rectangles">An array of rectangles covering the copied area.</param>
        ///<param name="clippingBounds">The clipping bounds.</param>
        public static unsafe void CopyRegionsBack(Bitmap source, Bitmap destination, Rectangle[] rectangles, Rectangle clippingBounds)
        {
            BitmapData sourceData = source.LockBits(
                new Rectangle(Point.Empty, source.Size),
                 ImageLockMode.ReadOnly,
                 PixelFormat.Format32bppArgb);

            // Read as well as written: the whole locked area is written back on unlock, and for
            // a destination of another pixel format only a read lock fills it with its pixels.
            BitmapData destinationData = destination.LockBits(
                new Rectangle(Point.Empty, destination.Size),
                 ImageLockMode.ReadWrite,
                 PixelFormat.Format32bppArgb);

            byte* sourceBuffer = (byte*)sourceData.Scan0;
            byte* destinationBuffer = (byte*)destinationData.Scan0;

            for (int i = 0; i < rectangles.Length; i++)
            {
                for (int y = rectangles[i].Top; y < rectangles[i].Bottom; y++)
                {
                    for (int x = rectangles[i].Left; x < rectangles[i].Right; x++)
                    {
                        *(int*)(destinationBuffer + y * destinationData.Stride + x * 4) = 
                            *(int*)(sourceBuffer + (y - clippingBounds.Top) * sourceData.Stride + (x - clippingBounds.Left) * 4);
                    }
                }
            }

            source.UnlockBits(sourceData);
            destination.UnlockBits(destinationData);
        }

        ///<summary>
        /// Releases all resources used by the current item.
        ///</summary>
        public void Dispose()
        {

            // Dispose can be called on a default or already disposed item, since the image is
            // checked for null and then cleared.
            if (this.Image != null)
            {
                this.Image.Dispose();
            }

            this.Regions = null;
            this.Image = null;
        }

    }
}
