using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// The OLE IDataObject interface, as far as the extension reads it (GetData is its first method).
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010e-0000-0000-c000-000000000046")]
	public interface IDataObject
	{
		/// <summary>
		/// Renders the data described by format into medium.
		/// </summary>
		void GetData(ref FORMATETC format, ref STGMEDIUM medium);
	}
}
