namespace Dranefen.Plugins.Searching
{
    using System;

    [Flags]
    internal enum FormatFlags
    {
        None = 0,
        FirstFormat = 1,
        SecondFormat = 2,
        ThirdFormat = 4,
        FourthFormat = 8,
        FifthFormat = 16
    }
}
