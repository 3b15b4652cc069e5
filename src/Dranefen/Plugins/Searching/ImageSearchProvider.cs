/*
 * Tests one examined file's image against optional criteria from an ImageSearchCriteria: pixel
 * size, aspect ratio, orientation and image format. AnalyzeFile checks them in that order, folding
 * each outcome into a running result with AND when SearchParameters.MatchAll is set and with OR
 * otherwise. It returns as soon as the outcome can no longer change. The remaining members return
 * fixed plugin metadata held in static fields, report a high cost and create the dialog used to
 * enter the criteria.
 */
namespace Dranefen {
    using System;
    using System.Drawing.Imaging;
    using Dranefen.PluginsInterface.Searching;
    using Dranefen.General;
    using Dranefen.ImageIO;

    namespace Plugins.Searching
    {
        public class ImageSearchProvider: SearchingPluginBase
        {
            /// <summary>
            /// Built once from a decoded string and returned unchanged by GUID on every call.
            /// </summary>
            static readonly Guid guid = new Guid(StringDecoder.DecodeBase64("NAAzAGYAYgA5AGYANQA0AC0AMgBjADAAZQAtADQAMABkAGEALQBhADcANwA2AC0AMwA3ADUAOQA5ADIAZAA2ADUAZQAzADIA"));
            static readonly string name = StringDecoder.DecodeBase64("");
            static readonly string author = StringDecoder.DecodeBase64("");
            static readonly string description = StringDecoder.DecodeBase64("UwBlAGEAcgBjAGgAIAB3AGkAdABoAGkAbgAgAGkAbQBhAGcAZQAgAGQAZQB0AGEAaQBsAHMALgA=");
            static readonly Version version = new Version(1, 0, 0, 0);
            static readonly DateTime releaseDate = new DateTime(2007, 10, 12);
            static readonly string webSite = StringDecoder.DecodeBase64("dwB3AHcALgB0AHcAaQBuAHMALQBzAG8AbAB1AHQAaQBvAG4AcwAuAGMAbwBtAA==");

            public override SearchCost Cost { get { return SearchCost.High; } }

            /// <summary>
            /// Each call creates a new dialog instance.
            /// </summary>
            public override BaseSearchDialog CreateSearchDialog() { return new ImageSearchDialog(); }

            public override bool AnalyzeFile(ExaminedFile file, SearchParameters searchParams, ProviderParameters providerParams)
            {
                // Any other provider parameter type, or null, yields null here, and the method
                // then returns true without checking anything.
                ImageSearchCriteria imageSearchParams = providerParams as ImageSearchCriteria;

                // The seed is the neutral value for the chosen combination: true for AND, false
                // for OR.
                bool result = searchParams.MatchAll;

                // The using block disposes the editor on every exit, including the early returns
                // below.
                using (ImageEditor imageEditor = new ImageEditor(file.Image))
                {
                    if (imageSearchParams != null)
                    {
                        // Check side size
                        if (imageSearchParams.ImageSize != null)
                        {
                            // Stays true if the width mode is none of the three handled cases, so
                            // an unrecognized mode imposes no width limit.
                            bool isSize = true;

                            switch (imageSearchParams.ImageSize.WidthCompareMode)
                            {
                                case CompareModes.Equal:
                                    isSize = imageEditor.Bitmap.Width == imageSearchParams.ImageSize.Width;
                                    break;
                                // Bigger and Smaller are inclusive: a 640-pixel width with a
                                // criterion of 640 passes both.
                                case CompareModes.Bigger:
                                    isSize = imageEditor.Bitmap.Width >= imageSearchParams.ImageSize.Width;
                                    break;
                                case CompareModes.Smaller:
                                    isSize = imageEditor.Bitmap.Width <= imageSearchParams.ImageSize.Width;
                                    break;
                            }

                            // Height is compared only after width passes, so size matches only
                            // when both dimensions satisfy their modes.
                            if (isSize)
                            {
                                switch (imageSearchParams.ImageSize.HeightCompareMode)
                                {
                                    case CompareModes.Equal:
                                        isSize = imageEditor.Bitmap.Height == imageSearchParams.ImageSize.Height;
                                        break;
                                    case CompareModes.Bigger:
                                        isSize = imageEditor.Bitmap.Height >= imageSearchParams.ImageSize.Height;
                                        break;
                                    case CompareModes.Smaller:
                                        isSize = imageEditor.Bitmap.Height <= imageSearchParams.ImageSize.Height;
                                        break;
                                }
                            }

                            result = (searchParams.MatchAll ? result & isSize : result | isSize);

                            // The result differs from MatchAll only when it is settled. Under AND
                            // a false result returns false, and under OR a true result returns
                            // true, so the later checks are skipped.
                            if (result != searchParams.MatchAll)
                            {
                                return !searchParams.MatchAll;
                            }
                        }

                        // Check aspect ratio
                        if (imageSearchParams.AspectRatio != null)
                        {
                            bool isAspect = true;
                            // Width divided by height, computed in float so the division is not
                            // integer division.
                            float aspectRatio = (float)imageEditor.Bitmap.Width / imageEditor.Bitmap.Height;

                            // Both ratios are scaled by ten and truncated, so they match when they
                            // agree to one decimal place. For example, 1920x1080 gives 17.77,
                            // truncated to 17. A criterion of 1.75 gives 17 and matches, while 1.8
                            // gives 18 and fails.
                            if (((int)(aspectRatio * 10f)) != ((int)(imageSearchParams.AspectRatio.Ratio * 10f)))
                            {
                                isAspect = false;
                            }

                            result = (searchParams.MatchAll ? result & isAspect : result | isAspect);

                            if (result != searchParams.MatchAll)
                            {
                                return !searchParams.MatchAll;
                            }
                        }

                        // Check vertical/horisontal/square
                        if (imageSearchParams.Orientation != null)
                        {
                            // Defaulting to MatchAll leaves the running result unchanged when
                            // Unspecified is selected, under either combination.
                            bool isOrientation = searchParams.MatchAll;
                            float ratio = (float)imageEditor.Bitmap.Width / imageEditor.Bitmap.Height;

                            switch (imageSearchParams.Orientation.Orientation)
                            {
                                case AspectMode.Wider:
                                    // The comparisons are strict, so a square image (ratio exactly
                                    // 1) fails both Wider and Narrower.
                                    isOrientation = ratio > 1f;
                                    break;
                                case AspectMode.Narrower:
                                    isOrientation = ratio < 1f;
                                    break;
                            }

                            result = (searchParams.MatchAll ? result & isOrientation : result | isOrientation);

                            if (result != searchParams.MatchAll)
                            {
                                return !searchParams.MatchAll;
                            }
                        }

                        // Check image type
                        if (imageSearchParams.ImageTypes != null)
                        {
                            // This neutral default is kept if no codec is found, so an
                            // unidentifiable format neither passes nor fails the type test.
                            bool isType = searchParams.MatchAll;

                            ImageFormat imageFormat = imageEditor.Bitmap.RawFormat;
                            // The codec is looked up from the bitmap's raw format first, and from
                            // the file's short name only if that lookup returns null.
                            ImageCodecInfo imageCodecInfo = Imaging.GetCodecFromFormat(imageFormat);

                            if (imageCodecInfo == null)
                            {
                                imageCodecInfo = Imaging.GetCodecFromFilename(file.Filename.ShortName);
                            }

                            FormatFlags value = imageSearchParams.ImageTypes.ImageTypes;

                            // Once a codec with an extension list is known, the test starts false.
                            // It becomes true if any selected flag's decoded string occurs in that
                            // list. If no flags are selected, it stays false.
                            if (imageCodecInfo != null && imageCodecInfo.FilenameExtension != null)
                            {
                                isType = false;

                                if ((value & FormatFlags.Jpeg) != 0)
                                {
                                    isType = isType | imageCodecInfo.FilenameExtension.Contains(StringDecoder.DecodeBase64("SgBQAEUARwA="));
                                }

                                if ((value & FormatFlags.Tiff) != 0)
                                {
                                    isType = isType | imageCodecInfo.FilenameExtension.Contains(StringDecoder.DecodeBase64("VABJAEYARgA="));
                                }

                                if ((value & FormatFlags.Gif) != 0)
                                {
                                    isType = isType | imageCodecInfo.FilenameExtension.Contains(StringDecoder.DecodeBase64("RwBJAEYA"));
                                }

                                if ((value & FormatFlags.Bmp) != 0)
                                {
                                    isType = isType | imageCodecInfo.FilenameExtension.Contains(StringDecoder.DecodeBase64("QgBNAFAA"));
                                }

                                if ((value & FormatFlags.Png) != 0)
                                {
                                    isType = isType | imageCodecInfo.FilenameExtension.Contains(StringDecoder.DecodeBase64("UABOAEcA"));
                                }
                            }

                            // Combined in the same way as the earlier checks before the last
                            // early-exit test.
                            result = (searchParams.MatchAll ? result & isType : result | isType);

                            if (result != searchParams.MatchAll)
                            {
                                return !searchParams.MatchAll;
                            }
                        }

                        // Reached when no present criterion settled the outcome early. This yields
                        // true under AND, false under OR, and MatchAll itself when no criterion is
                        // set.
                        return result;
                    }
                }

                // Reached only when the provider parameters were not an ImageSearchCriteria, so
                // such files are always accepted.
                return true;
            }

            public override Guid GUID  { get { return guid; } }

            public override string Name { get { return name; } }

            public override string Description { get { return description; } }

            public override string Author { get { return author; } }

            public override Version Version { get { return version; } }

            public override DateTime ReleaseDate { get { return releaseDate; } }

            public override string WebSite { get { return webSite; } }
        }
    }
}
