using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// A menu handle.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HMenu
	{
		public IntPtr handle;
	}
}
