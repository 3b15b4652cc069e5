/*
 * Orientation filter values; Unspecified leaves AnalyzeFile's orientation test neutral.
 */
namespace Dranefen.Plugins.Searching
{
    internal enum AspectMode
    {
        Unspecified = 0,
        Wider = 1,
        Narrower = 2
    }
}
