namespace Dranefen.Plugins.Searching
{
    internal enum Priority
    {
        Low = 0,
        Medium = 1,
        High = 2
    }
}
