using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// The shell's IContextMenu interface: Explorer asks the extension for its menu items, their help
	/// texts, and runs the chosen one.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214e4-0000-0000-c000-000000000046")]
	public interface IContextMenu
	{
		/// <summary>
		/// Adds the items to the menu, with ids from idCmdFirst on; returns how many ids were used.
		/// </summary>
		[PreserveSig]
		int QueryContextMenu(HMenu hMenu, int iMenu, int idCmdFirst, int idCmdLast, CMF uFlags);

		/// <summary>
		/// Runs the item; pici points at an INVOKECOMMANDINFO whose verb is the item's offset.
		/// </summary>
		[PreserveSig]
		void InvokeCommand(IntPtr pici);

		/// <summary>
		/// Writes the item's help text (or verb) into the buffer commandstring of cch characters.
		/// </summary>
		[PreserveSig]
		void GetCommandString(int idcmd, uint uFlags, int reserved, IntPtr commandstring, int cch);
	}
}
