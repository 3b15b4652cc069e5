using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// The storage medium an IDataObject renders into (32-bit layout: the global memory handle is a uint).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct STGMEDIUM
	{
		public uint tymed;
		public uint hGlobal;
		public uint pUnkForRelease;
	}
}
