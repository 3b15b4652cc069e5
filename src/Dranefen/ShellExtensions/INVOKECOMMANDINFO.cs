using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// The CMINVOKECOMMANDINFO block InvokeCommand gets; verb is the chosen item's offset from idCmdFirst.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct INVOKECOMMANDINFO
	{
		public uint cbSize;
		public uint fMask;
		public IntPtr hwnd;
		public int verb;
		[MarshalAs(UnmanagedType.LPStr)]
		public string parameters;
		[MarshalAs(UnmanagedType.LPStr)]
		public string directory;
		public int show;
		public uint hotKey;
		public IntPtr hIcon;
	}
}
