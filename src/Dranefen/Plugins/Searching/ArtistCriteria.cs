/*
 * Holds an artist name and comment, set once in the constructor and exposed read-only; null values
 * are stored as given.
 */
namespace Dranefen.Plugins.Searching {
    sealed class ArtistCriteria {
        private string name;
        private string comments;

        public ArtistCriteria(string name, string comments) {
            this.name = name;
            this.comments = comments;
        }

        public string Comments
        {
            get { return this.comments; }
        }

        public string Name
        {
            get { return this.name; }
        }
    }
}
