using System;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// Flags of InsertMenu and AppendMenu.
	/// </summary>
	[Flags]
	public enum MFMENU : uint
	{
		MF_STRING = 0x0000,
		MF_POPUP = 0x0010,
		MF_BYPOSITION = 0x0400,
		MF_SEPARATOR = 0x0800
	}
}
