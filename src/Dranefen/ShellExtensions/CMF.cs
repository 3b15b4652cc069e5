using System;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// Flags Explorer gives QueryContextMenu.
	/// </summary>
	[Flags]
	public enum CMF : uint
	{
		CMF_DEFAULTONLY = 0x0001,
		CMF_VERBSONLY = 0x0002,
		CMF_EXPLORE = 0x0004,
		CMF_NOVERBS = 0x0008
	}
}
