using System;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {

    /// <summary>
    /// A class that provides file properties such as name, size, attributes, and etc. It is used for searching files by its properties.
    /// </summary>
    public sealed class FileSearchProvider : SearchingPluginBase {

        #region private static fields

        private static readonly Guid guid = new Guid(StringDecoder.DecodeBase64("NQBkAGQAMgBlADEAYgA2AC0ANgAyADYAMAAtADQANwA5ADEALQA5ADAAZABkAC0AMwAyAGUAMAAxADcANgBjADUAZQBjADUA"));
        private static readonly string name = StringDecoder.DecodeBase64("");
        private static readonly string author = StringDecoder.DecodeBase64("");
        private static readonly string description = StringDecoder.DecodeBase64("UwBlAGEAcgBjAGgAIAB3AGkAdABoAGkAbgAgAGYAaQBsAGUAIABwAHIAbwBwAGUAcgB0AGkAZQBzAC4A");
        private static readonly Version version = new Version(1, 0, 0, 0);
        private static readonly DateTime releaseDate = new DateTime(2007, 10, 12);
        private static readonly string webSite = StringDecoder.DecodeBase64("dwB3AHcALgB0AHcAaQBuAHMALQBzAG8AbAB1AHQAaQBvAG4AcwAuAGMAbwBtAA==");

        #endregion

        #region SearchingPluginBase override methods

        public override SearchCost Cost {
            get { return SearchCost.Cheap; }
        }

        public override BaseSearchDialog CreateSearchDialog() {
            return new FileSearchDialog();
        }

        /// <summary>
        /// Analyzes the current file and determines if it matches search parameters.
        /// </summary>
        /// <param name="file">An object with information about the current file.</param>
        /// <param name="searchParams">An object that keeps information about the search parameters.</param>
        /// <param name="providerParams">Plugin specific parameters.</param>
        /// <returns>True if the file matches to the passed parameters, otherwise - false.</returns>
        public override bool AnalyzeFile(ExaminedFile file, SearchParameters searchParams, ProviderParameters providerParams) {
            FileSearchCriteria fileSearchParams = providerParams as FileSearchCriteria;
            System.IO.FileInfo fileInfo = null;
            bool result = searchParams.MatchAll;

            if (fileSearchParams != null) {
                // name and extension
                if (!string.IsNullOrEmpty(fileSearchParams.Keyword)) {
                    bool matchName = searchParams.StringsMatch(file.Filename.ShortName, fileSearchParams.Keyword);
                    result = searchParams.MatchAll ? result & matchName : result | matchName;
                    if (result != searchParams.MatchAll)
                        return !searchParams.MatchAll;
                }

                // size
                if (fileSearchParams.Size != null) {
                    if (fileInfo == null) fileInfo = new System.IO.FileInfo(file.Filename.FullName);
                    bool matchSize = true;

                    switch (fileSearchParams.Size.CompareMode) {
                        case CompareModes.Equal:
                            matchSize = fileInfo.Length == fileSearchParams.Size.Size;
                            break;
                        case CompareModes.Bigger:
                            matchSize = fileInfo.Length >= fileSearchParams.Size.Size;
                            break;
                        case CompareModes.Smaller:
                            matchSize = fileInfo.Length <= fileSearchParams.Size.Size;
                            break;
                    }
                    result = searchParams.MatchAll ? result & matchSize : result | matchSize;
                    if (result != searchParams.MatchAll)
                        return !searchParams.MatchAll;
                }

                // date
                if (fileSearchParams.Date != null) {
                    if (fileInfo == null) fileInfo = new System.IO.FileInfo(file.Filename.FullName);
                    bool matchDate = true;

                    switch (fileSearchParams.Date.LookAt) {
                        case FileDate.Created:
                            matchDate = fileInfo.CreationTime >= fileSearchParams.Date.Start && fileInfo.CreationTime <= fileSearchParams.Date.End;
                            break;
                        case FileDate.Written:
                            matchDate = fileInfo.LastWriteTime >= fileSearchParams.Date.Start && fileInfo.LastWriteTime <= fileSearchParams.Date.End;
                            break;
                        case FileDate.Accessed:
                            matchDate = fileInfo.LastAccessTime >= fileSearchParams.Date.Start && fileInfo.LastAccessTime <= fileSearchParams.Date.End;
                            break;
                    }
                    result = searchParams.MatchAll ? result & matchDate : result | matchDate;
                    if (result != searchParams.MatchAll)
                        return !searchParams.MatchAll;
                }
            }

            return result;
        }

        #region Abstract properties

        /// <summary>
        /// Gets the unique provider identifier.
        /// </summary>
        public override Guid GUID {
            get { return guid; }
        }

        /// <summary>
        /// Gets a short name of the current plugin.
        /// </summary>
        public override string Name {
            get { return name; }
        }

        /// <summary>
        /// Gets a long description of the current plugin.
        /// </summary>
        public override string Description {
            get { return description; }
        }

        /// <summary>
        /// Gets an author's name.
        /// </summary>
        public override string Author {
            get { return author; }
        }

        /// <summary>
        /// Gets the plugin version.
        /// </summary>
        public override Version Version {
            get { return version; }
        }

        /// <summary>
        ///  Gets the release date for the current plugin.
        /// </summary>
        public override DateTime ReleaseDate {
            get { return releaseDate; }
        }

        /// <summary>
        /// Gets the URL of an author's web site or the URL of the plugin home page.
        /// </summary>
        public override string WebSite {
            get { return webSite; }
        }

        #endregion

        #endregion

    }

}
