using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// The shell's IShellExtInit interface: Explorer hands the extension the selected items through it.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214e8-0000-0000-c000-000000000046")]
	public interface IShellExtInit
	{
		/// <summary>
		/// Gives the folder, the data object holding the selection and the registry key of its type.
		/// </summary>
		[PreserveSig]
		int Initialize(IntPtr pidlFolder, IntPtr lpdobj, uint hKeyProgID);
	}
}
