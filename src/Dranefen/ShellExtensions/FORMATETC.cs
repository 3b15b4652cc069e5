using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// Describes the data asked of an IDataObject (32-bit layout, as the extension fills it).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct FORMATETC
	{
		public CLIPFORMAT cfFormat;
		public uint ptd;
		public DVASPECT dwAspect;
		public int lindex;
		public TYMED tymed;
	}
}
