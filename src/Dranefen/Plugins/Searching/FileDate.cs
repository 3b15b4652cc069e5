/*
 * Chooses which of a file's timestamps a date search compares.
 */
namespace Dranefen.Plugins.Searching
{
    internal enum FileDate
    {
        Created = 0,
        Written = 1,
        Accessed = 2
    }
}
