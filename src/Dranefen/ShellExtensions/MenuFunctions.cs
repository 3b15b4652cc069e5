using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// The Windows functions the extension builds its menu and reads the selection with.
	/// </summary>
	public static class MenuFunctions
	{
		/// <summary>
		/// Reads the name of file iFile of a dropped-files handle; iFile uint.MaxValue gives the count.
		/// </summary>
		[DllImport("shell32")]
		public static extern uint DragQueryFile(uint hDrop, uint iFile, StringBuilder lpszFile, int cch);

		/// <summary>
		/// Creates an empty popup menu.
		/// </summary>
		[DllImport("user32")]
		public static extern HMenu CreatePopupMenu();

		/// <summary>
		/// Inserts an item (or a submenu, or a separator) into the menu.
		/// </summary>
		[DllImport("user32")]
		public static extern bool InsertMenu(HMenu hMenu, int uPosition, MFMENU uFlags, IntPtr uIDNewItem, string lpNewItem);

		/// <summary>
		/// Appends an item to the menu.
		/// </summary>
		[DllImport("user32")]
		public static extern bool AppendMenu(HMenu hMenu, MFMENU uFlags, IntPtr uIDNewItem, string lpNewItem);
	}
}
