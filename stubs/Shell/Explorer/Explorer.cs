// Stand-in for Explorer, the host of the context-menu extension: it hands the extension the
// selected paths, builds the context menu through it, reads the menu back, asks for help texts and
// runs the chosen item, the way Explorer calls IShellExtInit and IContextMenu.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Dranefen.ShellExtensions;

namespace Dranefen.ShellHost
{
	/// <summary>
	/// Calls a context-menu extension as Explorer does on a right-click.
	/// </summary>
	public static class Explorer
	{
		/// <summary>The first command id Explorer gives the extension.</summary>
		public const int IdCmdFirst = 100;

		[DllImport("kernel32")]
		static extern UIntPtr GlobalAlloc(uint flags, UIntPtr bytes);
		[DllImport("kernel32")]
		static extern IntPtr GlobalLock(UIntPtr handle);
		[DllImport("kernel32")]
		static extern bool GlobalUnlock(UIntPtr handle);
		[DllImport("user32")]
		static extern int GetMenuItemCount(HMenu menu);
		[DllImport("user32")]
		static extern uint GetMenuItemID(HMenu menu, int position);
		[DllImport("user32")]
		static extern uint GetMenuState(HMenu menu, uint position, uint flags);
		[DllImport("user32")]
		static extern int GetMenuString(HMenu menu, uint position, StringBuilder text, int max, uint flags);
		[DllImport("user32")]
		static extern HMenu GetSubMenu(HMenu menu, int position);

		/// <summary>
		/// Makes a moveable global memory block holding a DROPFILES list of the paths (wide names).
		/// </summary>
		public static uint MakeHDrop(string[] paths)
		{
			byte[] names = Encoding.Unicode.GetBytes(string.Join("\0", paths) + "\0\0");
			const int header = 20;
			UIntPtr handle = GlobalAlloc(0x0042, new UIntPtr((uint)(header + names.Length)));
			IntPtr block = GlobalLock(handle);
			Marshal.WriteInt32(block, 0, header);
			Marshal.WriteInt32(block, 16, 1);
			Marshal.Copy(names, 0, block + header, names.Length);
			GlobalUnlock(handle);
			return handle.ToUInt32();
		}

		/// <summary>
		/// Right-click on the paths: initializes the extension with them and lets it fill a new context
		/// menu; returns the menu, and in used the count of ids the extension took.
		/// </summary>
		public static HMenu RightClick(object extension, string[] paths, out int used)
		{
			IntPtr dataObject = Marshal.GetIUnknownForObject(new HDropDataObject(paths));
			((IShellExtInit)extension).Initialize(IntPtr.Zero, dataObject, 0);
			HMenu menu = MenuFunctions.CreatePopupMenu();
			used = ((IContextMenu)extension).QueryContextMenu(menu, 0, IdCmdFirst, IdCmdFirst + 0x7FFF, 0);
			return menu;
		}

		/// <summary>
		/// Reads the menu back, one line an item, submenus indented: "text [offset]", "text >" for a
		/// submenu, "-" for a separator.
		/// </summary>
		public static List<string> ReadMenu(HMenu menu, string indent = "")
		{
			List<string> lines = new List<string>();
			for (int i = 0; i < GetMenuItemCount(menu); i++)
			{
				StringBuilder text = new StringBuilder(256);
				GetMenuString(menu, (uint)i, text, text.Capacity, 0x0400);
				HMenu sub = GetSubMenu(menu, i);
				if (sub.handle != IntPtr.Zero)
				{
					lines.Add(indent + text + " >");
					lines.AddRange(ReadMenu(sub, indent + "  "));
				}
				else if ((GetMenuState(menu, (uint)i, 0x0400) & (uint)MFMENU.MF_SEPARATOR) != 0)
					lines.Add(indent + "-");
				else
					lines.Add(indent + text + " [" + (GetMenuItemID(menu, i) - IdCmdFirst) + "]");
			}
			return lines;
		}

		/// <summary>
		/// The help text of the item at offset, asked in Unicode or ANSI as the status bar does.
		/// </summary>
		public static string HelpText(object extension, int offset, bool unicode)
		{
			const int cch = 512;
			IntPtr buffer = Marshal.AllocHGlobal(cch * 2);
			try
			{
				((IContextMenu)extension).GetCommandString(offset, (uint)(unicode ? GCS.HELPTEXTW : GCS.HELPTEXTA), 0, buffer, cch);
				return unicode ? Marshal.PtrToStringUni(buffer) : Marshal.PtrToStringAnsi(buffer);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>
		/// Runs the item at offset, as a click on it does.
		/// </summary>
		public static void Invoke(object extension, int offset)
		{
			INVOKECOMMANDINFO info = new INVOKECOMMANDINFO();
			info.cbSize = (uint)Marshal.SizeOf(typeof(INVOKECOMMANDINFO));
			info.verb = offset;
			info.show = 1;
			IntPtr block = Marshal.AllocHGlobal((int)info.cbSize);
			try
			{
				Marshal.StructureToPtr(info, block, false);
				((IContextMenu)extension).InvokeCommand(block);
			}
			finally
			{
				Marshal.FreeHGlobal(block);
			}
		}
	}
}
