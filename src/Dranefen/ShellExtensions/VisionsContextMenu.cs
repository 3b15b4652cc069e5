/*
 * Adds a submenu to the shell's context menu for the selected files and folders, and starts helper
 * programs from the application folder when one of its entries is picked. Initialize keeps the
 * dropped-file handle. QueryContextMenu uses DetermineSelection to sort the selected paths into
 * files with listed extensions and folders, then builds a menu for that mix. GetCommandString and
 * InvokeCommand later branch on the same stored Selection. Each entry gets the id idCmdFirst + n,
 * with n counting up from 1, and the help-text and invoke methods turn those offsets back into
 * actions by fixed subtractions. For folder and multi-item selections the paths are first written
 * out through General.Files.SaveListToTemp, and the helper gets that list instead of single paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;

namespace Dranefen.ShellExtensions
{
	using S = StringDecoder;
	/// <summary>
	/// COM-visible shell extension object. The shell calls IShellExtInit.Initialize with the
	/// selection and then the IContextMenu methods. GetCommandString and InvokeCommand read
	/// _selection and the two path lists that QueryContextMenu fills on the same instance, so they
	/// depend on it having run first.
	/// </summary>
	[Guid("aaaccba4-1bd6-4d4f-9383-1bf53f993653"), ComVisible(true)]
	public class VisionsContextMenu : IContextMenu, IShellExtInit
	{
		//constructor
		public VisionsContextMenu()
		{
			
		}

		/// <summary>
		/// Kind of selection found by DetermineSelection. It chooses which Generate,
		/// InvokeCommandString and Invoke method handles a request, so the three switches must
		/// agree on every member. none covers both an empty result and a selection containing a
		/// path that is neither a file nor a folder.
		/// </summary>
		private enum Selection : int
		{
			none,
			singleFile,
			multipleFile,
			singleFolder,
			multipleFolder,
			group
		}


		//Initialize the extension
		int IShellExtInit.Initialize(IntPtr pidlFolder, IntPtr lpdobj, uint hKeyProgID)
		{
			// Any failure while reading the data object is swallowed and 0 (S_OK) is still
			// returned, so the menu step decides from _hdrop alone.
			try
			{
				_dataObject = null;

				// Without a data object nothing is queried, and _hdrop keeps whatever value it
				// held before.
				if (lpdobj != IntPtr.Zero)
				{
					// Wraps the shell's data object pointer so that GetData can be called on it
					// through the IDataObject interface.
					_dataObject = (IDataObject)Marshal.GetObjectForIUnknown(lpdobj);
					// Requests the dropped-file list (CF_HDROP) as a global memory handle, which
					// is the form DragQueryFile reads in DetermineSelection.
					FORMATETC fmt = new FORMATETC();
					fmt.cfFormat = CLIPFORMAT.CF_HDROP;
					fmt.ptd = 0;
					fmt.dwAspect = DVASPECT.DVASPECT_CONTENT;
					fmt.lindex = -1;
					fmt.tymed = TYMED.TYMED_HGLOBAL;
					STGMEDIUM stg = new STGMEDIUM();
					// GetData fills stg, and only its hGlobal field is kept.
					_dataObject.GetData(ref fmt, ref stg);
					_hdrop=stg.hGlobal;
				}
			}
			catch (Exception)
			{
				
			}
			return 0;
		}
		/// <summary>
		/// Semicolon-separated extension patterns. IsExtensionValid trims spaces and a leading '*'
		/// from each entry, and the Save*ListToTemp methods pass the split entries to
		/// General.Files.ListFilesRaw.
		/// </summary>
		readonly static string _imageExtensions = S.DecodeBase64("");
		readonly static string _Visions = S.DecodeBase64("VAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwA=");
		readonly static string _Guid = S.DecodeBase64("ewA=") + typeof(VisionsContextMenu).GUID.ToString() + S.DecodeBase64("fQA=");
		/// <summary>
		/// Folder that every helper executable path is combined with before a process is started.
		/// </summary>
		readonly static string _home = General.MainApplication.ApplicationLocation;
		IDataObject _dataObject;
		/// <summary>
		/// Drop handle stored by Initialize. While it is zero, QueryContextMenu adds no entries and
		/// returns 0.
		/// </summary>
		uint _hdrop;
		/// <summary>
		/// Set by DetermineSelection during QueryContextMenu and read later by GetCommandString and
		/// InvokeCommand.
		/// </summary>
		Selection _selection;
		/// <summary>
		/// Paths kept from the last DetermineSelection. The file list holds only entries whose
		/// extension passed IsExtensionValid. Both lists are cleared and refilled each time
		/// QueryContextMenu builds the menu.
		/// </summary>
		List<string> _selectedFiles = new List<string>();
		List<string> _selectedFolders = new List<string>();
		/// <summary>
		/// Returns n, the next unused offset after the entries added. For one selected file, 1 + 5
		/// own entries + 12 quick entries = 18.
		/// </summary>
		int IContextMenu.QueryContextMenu(HMenu hMenu, int iMenu, int idCmdFirst, int idCmdLast, CMF uFlags)
		{
			if (this._hdrop!=0)
			{
				int n = 1;
				// Builds the menu for a normal right-click, meaning none of the default-only,
				// verbs-only or no-verbs flags is set. It also builds the menu whenever
				// CMF_EXPLORE is set. Otherwise n is returned unchanged at 1.
				if ((uFlags & (CMF.CMF_DEFAULTONLY | CMF.CMF_VERBSONLY | CMF.CMF_NOVERBS)) == 0 ||
				(uFlags & CMF.CMF_EXPLORE) != 0)
				{
					// Must run before the switch below: it refreshes _selection and the path lists
					// that the builders, help texts and actions read.
					this.DetermineSelection();

					HMenu subMenu = MenuFunctions.CreatePopupMenu();
					// All three inserts use position 0, so each one pushes the earlier ones down.
					// The top of the menu ends up as separator, submenu, separator, and this first
					// separator sits under the submenu.
					MenuFunctions.InsertMenu(hMenu, 0, MFMENU.MF_BYPOSITION | MFMENU.MF_SEPARATOR, IntPtr.Zero, "");

					// Each builder appends its own entries to subMenu and advances n. The ids they
					// hand out are what GetCommandString and InvokeCommand decode later.
					switch (_selection)
					{
						case Selection.singleFile:
							GenerateSingleFileMenu(ref hMenu, idCmdFirst, ref n, ref subMenu);
							break;
						case Selection.singleFolder:
							GenerateSingleFolderMenu(ref hMenu, idCmdFirst, ref n, ref subMenu);
							break;
						case Selection.multipleFile:
							GenerateMultipleFileMenu(ref hMenu, idCmdFirst, ref n, ref subMenu);
							break;
						case Selection.multipleFolder:
							GenerateMultipleFolderMenu(ref hMenu, idCmdFirst, ref n, ref subMenu);
							break;
						case Selection.group:
							GenerateFilesAndFolderMenu(ref hMenu, idCmdFirst, ref n, ref subMenu);
							break;
						case Selection.none:
							GenerateDefaultMenu(ref hMenu, idCmdFirst, ref n, ref subMenu);
							break;
					}

					// The submenu's entries were appended before it is inserted, so by this point
					// n already counts every one of them.
					MenuFunctions.InsertMenu(hMenu, 0, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, subMenu.handle, S.DecodeBase64("VgBpAHMAaQBvAG4AcwA="));
					MenuFunctions.InsertMenu(hMenu, 0, MFMENU.MF_BYPOSITION | MFMENU.MF_SEPARATOR, IntPtr.Zero, "");
				}
				return n;
			}
			return 0;
		}

		/// <summary>
		/// Errors from reading the structure, from missing helper files or from failed process
		/// starts are all swallowed, so a failed pick shows nothing.
		/// </summary>
		void IContextMenu.InvokeCommand(IntPtr pici)
		{
			
				try
				{
					// Copies the shell's INVOKECOMMANDINFO. Its verb field is then matched against
					// the offsets handed out in QueryContextMenu.
					INVOKECOMMANDINFO invoke =
						(INVOKECOMMANDINFO)Marshal.PtrToStructure(pici, typeof(INVOKECOMMANDINFO));
					// Dispatch uses the selection stored by the last QueryContextMenu; the paths
					// are not examined again here.
					switch (_selection)
					{
						case Selection.none:
							InvokeNone(ref invoke);
							break;
						case Selection.singleFile:
							InvokeSingleFile(ref invoke);
							break;
						case Selection.singleFolder:
							InvokeSingleFolder(ref invoke);
							break;
						case Selection.multipleFile:
							InvokeMultipleFile(ref invoke);
							break;
						case Selection.multipleFolder:
							InvokeMultipleFolder(ref invoke);
							break;
						case Selection.group:
							InvokeGroup(ref invoke);
							break;
					}
				}
				catch { }
			
		}


		/// <summary>
		/// Writes help text for an offset into the shell's buffer. Verb and validate requests
		/// return without writing anything.
		/// </summary>
		void IContextMenu.GetCommandString(
		int idcmd, uint uFlags, int reserved, IntPtr commandstring, int cch)
		{
			GCS flags = (GCS)uFlags;
			switch (flags)
			{
				case GCS.HELPTEXTA:
				case GCS.HELPTEXTW:
					// Entry for idcmd selected 
					bool unicode = flags == GCS.HELPTEXTW;
					// HELPTEXTW gets UTF-16 text and HELPTEXTA gets ASCII text, both written by
					// SetDisplayInfo within cch characters.
					switch (_selection)
					{
						case Selection.none:
							InvokeCommandString(idcmd, ref commandstring, cch, unicode);
							break;
						case Selection.singleFile:
							InvokeCommandStringSingleFile(idcmd, ref commandstring, cch, unicode);
							break;
						case Selection.multipleFile:
							InvokeCommandStringMultiple(idcmd, ref commandstring, cch, unicode);
							break;
						case Selection.singleFolder:
							InvokeCommandStringSingleFolder(idcmd, ref commandstring, cch, unicode);
							break;
						case Selection.multipleFolder:
							InvokeCommandStringMultipleFolder(idcmd, ref commandstring, cch, unicode);
							break;
						case Selection.group:
							InvokeCommandStringGroup(idcmd, ref commandstring, cch, unicode);
							break;
					}
					break;
				case GCS.VERBA:
				case GCS.VALIDATEA:
				case GCS.HELPTEXTA | GCS.VALIDATEA:
				case GCS.VERBW:
				case GCS.VALIDATEW:
					//Entry for idcmd selected , but don't do anything
					break;
			}
		}

		[ComRegisterFunction]
		public static void RegisterServer(string key)
		{
		}

		[ComUnregisterFunction]
		public static void UnregisterServer(string key)
		{
		}

		/// <summary>
		/// Used when nothing usable is selected: a single entry at offset 1, which InvokeNone and
		/// InvokeCommandString recognise.
		/// </summary>
		void GenerateDefaultMenu(ref HMenu hMenu, int idCmdFirst, ref int n, ref HMenu subMenu)
		{
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBMAGEAdQBuAGMAaAAgAFAAcgBvAGcAcgBhAG0A"));
		}

		/// <summary>
		/// Five own entries take offsets 1 to 5, so the quick entries start at offset 6. This
		/// matches the idcmd - 6 and verb - 6 in the single-file help and invoke methods.
		/// </summary>
		void GenerateSingleFileMenu(ref HMenu hMenu, int idCmdFirst, ref int n, ref HMenu subMenu)
		{
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBCAGUAZwBpAG4AIABTAGwAaQBkAGUAcwBoAG8AdwAgAGYAcgBvAG0AIABIAGUAcgBlAA=="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("UAByAGUAdgBpAGUAJgB3AA=="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAaQBuAHQA"));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBFAGQAaQB0AA=="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBTAGgAYQByAGUA"));
			// Position 5 equals the number of entries already in subMenu, so the quick submenu is
			// placed after them.
			GenerateQuickMenu(ref subMenu, idCmdFirst, ref n, 5);
		}

		/// <summary>
		/// Four entries at offsets 1 to 4 put the quick entries at offset 5. This matches idcmd - 5
		/// and verb - 5 in the multi-file help and invoke methods.
		/// </summary>
		void GenerateMultipleFileMenu(ref HMenu hMenu, int idCmdFirst, ref int n, ref HMenu subMenu)
		{
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBCAGUAZwBpAG4AIABTAGwAaQBkAGUAcwBoAG8AdwA="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAZQB2AGkAZQB3AA=="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAaQBuAHQA"));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBTAGgAYQByAGUA"));
			GenerateQuickMenu(ref subMenu, idCmdFirst, ref n, 5);
		}

		/// <summary>
		/// Uses the same four offsets as the multi-file menu, so the folder help text and actions
		/// also subtract 5.
		/// </summary>
		void GenerateSingleFolderMenu(ref HMenu hMenu, int idCmdFirst, ref int n, ref HMenu subMenu)
		{
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBCAGUAZwBpAG4AIABTAGwAaQBkAGUAcwBoAG8AdwA="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAZQB2AGkAZQB3AA=="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAaQBuAHQA"));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBTAGgAYQByAGUA"));
			GenerateQuickMenu(ref subMenu, idCmdFirst, ref n, 6);
		}

		void GenerateMultipleFolderMenu(ref HMenu hMenu, int idCmdFirst, ref int n, ref HMenu subMenu)
		{
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBCAGUAZwBpAG4AIABTAGwAaQBkAGUAcwBoAG8AdwA="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAZQB2AGkAZQB3AA=="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAaQBuAHQA"));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBTAGgAYQByAGUA"));
			GenerateQuickMenu(ref subMenu, idCmdFirst, ref n, 6);
		}

		/// <summary>
		/// Mixed selections get the same four entries, so their quick entries also start at offset
		/// 5 and reach InvokeGroup and InvokeCommandStringGroup.
		/// </summary>
		void GenerateFilesAndFolderMenu(ref HMenu hMenu, int idCmdFirst, ref int n, ref HMenu subMenu)
		{
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBCAGUAZwBpAG4AIABTAGwAaQBkAGUAcwBoAG8AdwA="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAZQB2AGkAZQB3AA=="));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBQAHIAaQBuAHQA"));
			MenuFunctions.AppendMenu(subMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("JgBTAGgAYQByAGUA"));
			GenerateQuickMenu(ref subMenu, idCmdFirst, ref n, 5);
		}

		/// <summary>
		/// Adds 12 entries in a fixed order, consuming offsets n to n + 11: five in the first
		/// nested popup, two in the second, two in the third and three in the fourth.
		/// SetDisplayGenericInfo and SetInfo map indexes 0 to 11 in this same order, so any entry
		/// added, removed or reordered here must be changed there too.
		/// </summary>
		void GenerateQuickMenu(ref HMenu menu, int idCmdFirst, ref int n, int position)
		{
			HMenu quickMenu = MenuFunctions.CreatePopupMenu();

			HMenu resizeMenu = MenuFunctions.CreatePopupMenu();
			MenuFunctions.AppendMenu(resizeMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("RgBpAHQAIAB0AG8AIAAmADgAMAAwAHgANgAwADAA"));
			MenuFunctions.AppendMenu(resizeMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("RgBpAHQAIAB0AG8AIAAmADEAMAAyADQAeAA3ADYAOAA="));
			MenuFunctions.AppendMenu(resizeMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("RgBpAHQAIAB0AG8AIAAxACYAOQAyADAAeAAxADQANAAwAA=="));
			MenuFunctions.AppendMenu(resizeMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("UgBlAGQAdQBjAGUAIABzAGkAegBlACAAYgB5ACAAJgA1ADAAJQA="));
			MenuFunctions.AppendMenu(resizeMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("SQBuAGMAcgBlAGEAcwBlACAAcwBpAHoAZQAgAGIAeQAgADEAJgAwADAAJQA="));
			// Each nested popup is filled before it is inserted into quickMenu at the given
			// position.
			MenuFunctions.InsertMenu(quickMenu, position, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, resizeMenu.handle, S.DecodeBase64("UgBlAHMAaQB6AGUA"));

			HMenu rotateMenu = MenuFunctions.CreatePopupMenu();
			MenuFunctions.AppendMenu(rotateMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("UgBvAHQAYQB0AGUAIAAmAEMAbABvAGMAawB3AGkAcwBlAA=="));
			MenuFunctions.AppendMenu(rotateMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("UgBvAHQAYQB0AGUAIABDACYAbwB1AG4AdABlAHIAYwBsAG8AYwBrAHcAaQBzAGUA"));
			MenuFunctions.InsertMenu(quickMenu, position, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, rotateMenu.handle, S.DecodeBase64("UgBvAHQAYQB0AGUA"));

			HMenu flipMenu = MenuFunctions.CreatePopupMenu();
			MenuFunctions.AppendMenu(flipMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64(""));
			MenuFunctions.AppendMenu(flipMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64(""));
			MenuFunctions.InsertMenu(quickMenu, position, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, flipMenu.handle, S.DecodeBase64(""));

			HMenu fixMenu = MenuFunctions.CreatePopupMenu();
			MenuFunctions.AppendMenu(fixMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("RgBpAHgAIAAmAEIAcgBpAGcAaAB0AG4AZQBzAHMA"));
			MenuFunctions.AppendMenu(fixMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("RgBpAHgAIAAmAEwAZQB2AGUAbABzAA=="));
			MenuFunctions.AppendMenu(fixMenu, MFMENU.MF_STRING, new IntPtr(idCmdFirst + n++), S.DecodeBase64("UgBlAG0AbwB2AGUAIAAmAE4AbwBpAHMAZQA="));
			MenuFunctions.InsertMenu(quickMenu, position, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, fixMenu.handle, S.DecodeBase64("RgBpAHgA"));

			// The quick popup goes into the caller's menu last, after all 12 offsets have been
			// assigned.
			MenuFunctions.InsertMenu(menu, position, MFMENU.MF_BYPOSITION | MFMENU.MF_POPUP, quickMenu.handle, S.DecodeBase64("UQB1AGkAYwBrAHMA"));
		}

		/// <summary>
		/// Help text for the single entry of the default menu. Any other offset leaves the buffer
		/// untouched.
		/// </summary>
		void InvokeCommandString(int idcmd, ref IntPtr commandstring, int cch, bool unicode)
		{
			switch (idcmd)
			{
				case 1:
					SetDisplayInfo(S.DecodeBase64("TABhAHUAbgBjAGgAZQBzACAAdABoAGUAIABwAHIAbwBnAHIAYQBtAA=="), unicode, commandstring, cch);
					break;
			}
		}
		void InvokeCommandStringSingleFile(int idcmd, ref IntPtr commandstring, int cch, bool unicode)
		{
			// Reads _selectedFiles[0], which DetermineSelection filled with exactly one path for a
			// singleFile selection.
			string fname = Path.GetFileName(_selectedFiles[0]);
			switch (idcmd)
			{
				case 1:
					SetDisplayInfo(S.DecodeBase64("QgBlAGcAaQBuACAAcwBsAGkAZABlAHMAaABvAHcAIABmAHIAbwBtACAAaABlAHIAZQA="), unicode, commandstring, cch);
					break;
				case 2:
					SetDisplayInfo(string.Format(S.DecodeBase64("RABpAHMAcABsAGEAeQAgAGEAIABwAHIAZQB2AGkAZQB3ACAAbwBmACAAIgB7ADAAfQAiAA=="), fname), unicode, commandstring, cch);
					break;
				case 3:
					SetDisplayInfo(string.Format(S.DecodeBase64("UAByAGkAbgB0ACAAIgB7ADAAfQAiAA=="), fname), unicode, commandstring, cch);
					break;
				case 4:
					SetDisplayInfo(string.Format(S.DecodeBase64("TwBwAGUAbgAgACIAewAwAH0AIgAgAGYAbwByACAAZQBkAGkAdABpAG4AZwA="), fname), unicode, commandstring, cch);
					break;
				case 5:
					SetDisplayInfo(string.Format(S.DecodeBase64("UwBoAGEAcgBlACAAIgB7ADAAfQAiACAAdQBzAGkAbgBnACAAeQBvAHUAcgAgAEYAbABpAGMAawByACAAYQBjAGMAbwB1AG4AdAA="), fname), unicode, commandstring, cch);
					break;
				default:
					// Offsets 6 and up are the quick entries. For example, offset 11 becomes index
					// 5, the first entry of the second nested popup, and the quoted file name is
					// inserted into its text.
					SetDisplayGenericInfo(idcmd - 6, ref commandstring, cch, unicode, string.Format(S.DecodeBase64("IgB7ADAAfQAiAA=="), fname));
					break;
			}
		}

		/// <summary>
		/// Multi-file help texts are formatted with the number of selected files instead of a name.
		/// </summary>
		void InvokeCommandStringMultiple(int idcmd, ref IntPtr commandstring, int cch, bool unicode)
		{
			switch (idcmd)
			{
				case 1:
					SetDisplayInfo(string.Format(S.DecodeBase64("QgBlAGcAaQBuACAAcwBsAGkAZABlAHMAaABvAHcAIABvAGYAIAB0AGgAZQAgAHMAZQBsAGUAYwB0AGUAZAAgAHsAMAB9ACAAaQBtAGEAZwBlAHMA"), _selectedFiles.Count), unicode, commandstring, cch);
					break;
				case 2:
					SetDisplayInfo(string.Format(S.DecodeBase64("RABpAHMAcABsAGEAeQAgAGEAIABwAHIAZQB2AGkAZQB3ACAAbwBmACAAdABoAGUAIABzAGUAbABlAGMAdABlAGQAIAB7ADAAfQAgAGkAbQBhAGcAZQBzAA=="), _selectedFiles.Count), unicode, commandstring, cch);
					break;
				case 3:
					SetDisplayInfo(string.Format(S.DecodeBase64("UAByAGkAbgB0ACAAYQBsAGwAIABpAG0AYQBnAGUAcwAgACIAewAwAH0AIgA="), _selectedFiles.Count), unicode, commandstring, cch);
					break;
				case 4:
					SetDisplayInfo(string.Format(S.DecodeBase64("UwBoAGEAcgBlACAAdABoAGUAIABzAGUAbABlAGMAdABlAGQAIAB7ADAAfQAgAGkAbQBhAGcAZQBzACAAdQBzAGkAbgBnACAAeQBvAHUAcgAgAEYAbABpAGMAawByACAAYQBjAGMAbwB1AG4AdAA="), _selectedFiles.Count), unicode, commandstring, cch);
					break;
				default:
					// Offsets from 5 up are quick entries, so offset 5 gives index 0.
					SetDisplayGenericInfo(idcmd - 5, ref commandstring, cch, unicode, string.Format(S.DecodeBase64("IgB7ADAAfQAiAA=="), _selectedFiles.Count));
					break;
			}
		}
		/// <summary>
		/// The four folder help texts here take no format arguments.
		/// </summary>
		void InvokeCommandStringMultipleFolder(int idcmd, ref IntPtr commandstring, int cch, bool unicode)
		{
			switch (idcmd)
			{
				case 1:
					SetDisplayInfo(S.DecodeBase64("QgBlAGcAaQBuACAAcwBsAGkAZABlAHMAaABvAHcAIABvAGYAIABpAG0AYQBnAGUAcwAgAGkAbgAgAGEAbABsACAAcwBlAGwAZQBjAHQAZQBkACAAZgBvAGwAZABlAHIAcwA="), unicode, commandstring, cch);
					break;
				case 2:
					SetDisplayInfo(S.DecodeBase64("RABpAHMAcABsAGEAeQAgAGEAIABwAHIAZQB2AGkAZQB3ACAAbwBmACAAaQBtAGEAZwBlAHMAIABpAG4AIABhAGwAbAAgAHMAZQBsAGUAYwB0AGUAZAAgAGYAbwBsAGQAZQByAHMA"), unicode, commandstring, cch);
					break;
				case 3:
					SetDisplayInfo(S.DecodeBase64("UAByAGkAbgB0ACAAaQBtAGEAZwBlAHMAIABpAG4AIABhAGwAbAAgAHMAZQBsAGUAYwB0AGUAZAAgAGYAbwBsAGQAZQByAHMA"), unicode, commandstring, cch);
					break;
				case 4:
					SetDisplayInfo(S.DecodeBase64("UwBoAGEAcgBlACAAYQBsAGwAIABpAG0AYQBnAGUAcwAgAGkAbgAgAHQAaABlACAAcwBlAGwAZQBjAHQAZQBkACAAZgBvAGwAZABlAHIAcwAgAHUAcwBpAG4AZwAgAHkAbwB1AHIAIABGAGwAaQBjAGsAcgAgAGEAYwBjAG8AdQBuAHQA"), unicode, commandstring, cch);
					break;
				default:
					SetDisplayGenericInfo(idcmd - 5, ref commandstring, cch, unicode, S.DecodeBase64(""));
					break;
			}
		}
		void InvokeCommandStringSingleFolder(int idcmd, ref IntPtr commandstring, int cch, bool unicode)
		{
			// For a single folder, the full folder path goes into the text, not just the folder's
			// name.
			string folder = _selectedFolders[0];
			switch (idcmd)
			{
				case 1:
					SetDisplayInfo(string.Format(S.DecodeBase64("QgBlAGcAaQBuACAAcwBsAGkAZABlAHMAaABvAHcAIABvAGYAIAB0AGgAZQAgAHMAZQBsAGUAYwB0AGUAZAAgAGkAbQBhAGcAZQBzAA=="), folder), unicode, commandstring, cch);
					break;
				case 2:
					SetDisplayInfo(string.Format(S.DecodeBase64("RABpAHMAcABsAGEAeQAgAGEAIABwAHIAZQB2AGkAZQB3ACAAbwBmACAAIgB7ADAAfQAiAA=="), folder), unicode, commandstring, cch);
					break;
				case 3:
					SetDisplayInfo(string.Format(S.DecodeBase64("UAByAGkAbgB0ACAAYQBsAGwAIABpAG0AYQBnAGUAcwAgACIAewAwAH0AIgA="), folder), unicode, commandstring, cch);
					break;
				case 4:
					SetDisplayInfo(string.Format(S.DecodeBase64("UwBoAGEAcgBlACAAYQBsAGwAIABpAG0AYQBnAGUAcwAgAGkAbgAgACIAewAwAH0AIgAgAHUAcwBpAG4AZwAgAHkAbwB1AHIAIABGAGwAaQBjAGsAcgAgAGEAYwBjAG8AdQBuAHQA"), folder), unicode, commandstring, cch);
					break;
				default:
					SetDisplayGenericInfo(idcmd - 5, ref commandstring, cch, unicode, string.Format(S.DecodeBase64("YQBsAGwAIABpAG0AYQBnAGUAcwAgAGkAbgAgACIAewAwAH0AIgA="), folder));
					break;
			}
		}
		/// <summary>
		/// Mixed selections use fixed texts that name neither files nor a count.
		/// </summary>
		void InvokeCommandStringGroup(int idcmd, ref IntPtr commandstring, int cch, bool unicode)
		{
			switch (idcmd)
			{
				case 1:
					SetDisplayInfo(S.DecodeBase64("QgBlAGcAaQBuACAAcwBsAGkAZABlAHMAaABvAHcAIABvAGYAIAB0AGgAZQAgAHMAZQBsAGUAYwB0AGUAZAAgAGkAbQBhAGcAZQBzAA=="), unicode, commandstring, cch);
					break;
				case 2:
					SetDisplayInfo(S.DecodeBase64("RABpAHMAcABsAGEAeQAgAGEAIABwAHIAZQB2AGkAZQB3ACAAbwBmACAAaQBtAGEAZwBlAHMAIABpAG4AIABhAGwAbAAgAHMAZQBsAGUAYwB0AGUAZAAgAGYAbwBsAGQAZQByAHMA"), unicode, commandstring, cch);
					break;
				case 3:
					SetDisplayInfo(S.DecodeBase64("UAByAGkAbgB0ACAAdABoAGUAIABzAGUAbABlAGMAdABlAGQAIABpAG0AYQBnAGUAcwA="), unicode, commandstring, cch);
					break;
				case 4:
					SetDisplayInfo(S.DecodeBase64("UwBoAGEAcgBlACAAdABoAGUAIABzAGUAbABlAGMAdABlAGQAIABpAG0AYQBnAGUAcwAgAHUAcwBpAG4AZwAgAHkAbwB1AHIAIABGAGwAaQBjAGsAcgAgAGEAYwBjAG8AdQBuAHQA"), unicode, commandstring, cch);
					break;
				default:
					SetDisplayGenericInfo(idcmd - 5, ref commandstring, cch, unicode, S.DecodeBase64("dABoAGUAIABzAGUAbABlAGMAdABlAGQAIABpAG0AYQBnAGUAcwA="));
					break;
			}
		}

		/// <summary>
		/// Picks one of 12 format strings by index and inserts lastpart into it. The indexes follow
		/// the entry order from GenerateQuickMenu, and an index outside 0 to 11 writes nothing.
		/// </summary>
		void SetDisplayGenericInfo(int index, ref IntPtr commandstring, int cch, bool unicode, string lastpart)
		{
			switch (index)
			{
				case 0:
					SetDisplayInfo(string.Format(S.DecodeBase64("RgBpAHQAIABzAGkAegBlACAAbwBmACAAewAwAH0AIAB0AG8AIAA4ADAAMAB4ADYAMAAwAA=="), lastpart), unicode, commandstring, cch);
					break;
				case 1:
					SetDisplayInfo(string.Format(S.DecodeBase64("RgBpAHQAIABzAGkAegBlACAAbwBmACAAewAwAH0AIAB0AG8AIAAxADAAMgA0AHgANwA2ADgA"), lastpart), unicode, commandstring, cch);
					break;
				case 2:
					SetDisplayInfo(string.Format(S.DecodeBase64("RgBpAHQAIABzAGkAegBlACAAbwBmACAAewAwAH0AIAB0AG8AIAAxADkAMgAwAHgAMQA0ADQAMAA="), lastpart), unicode, commandstring, cch);
					break;
				case 3:
					SetDisplayInfo(string.Format(S.DecodeBase64("UgBlAGQAdQBjAGUAIABzAGkAegBlACAAbwBmACAAewAwAH0AIABiAHkAIAA1ADAAJQA="), lastpart), unicode, commandstring, cch);
					break;
				case 4:
					SetDisplayInfo(string.Format(S.DecodeBase64("SQBuAGMAcgBlAGEAcwBlACAAcwBpAHoAZQAgAG8AZgAgAHsAMAB9ACAAYgB5ACAAMQAwADAAJQA="), lastpart), unicode, commandstring, cch);
					break;
				case 5:
					SetDisplayInfo(string.Format(S.DecodeBase64("UgBvAHQAYQB0AGUAIAB7ADAAfQAgAGMAbABvAGMAawB3AGkAcwBlAA=="), lastpart), unicode, commandstring, cch);
					break;
				case 6:
					SetDisplayInfo(string.Format(S.DecodeBase64("UgBvAHQAYQB0AGUAIAB7ADAAfQAgAGMAbwB1AG4AdABlAHIAYwBsAG8AYwBrAHcAaQBzAGUA"), lastpart), unicode, commandstring, cch);
					break;
				case 7:
					SetDisplayInfo(string.Format(S.DecodeBase64("RgBsAGkAcAAgAHsAMAB9ACAAaABvAHIAaQB6AG8AbgB0AGEAbABsAHkA"), lastpart), unicode, commandstring, cch);
					break;
				case 8:
					SetDisplayInfo(string.Format(S.DecodeBase64("RgBsAGkAcAAgAHsAMAB9ACAAdgBlAHIAdABpAGMAYQBsAGwAeQA="), lastpart), unicode, commandstring, cch);
					break;
				case 9:
					SetDisplayInfo(string.Format(S.DecodeBase64("RgBpAHgAIABiAHIAaQBnAGgAdABuAGUAcwBzACAAbwBmACAAewAwAH0A"), lastpart), unicode, commandstring, cch);
					break;
				case 10:
					SetDisplayInfo(string.Format(S.DecodeBase64("RgBpAHgAIABsAGUAdgBlAGwAcwAgAG8AZgAgAHsAMAB9AA=="), lastpart), unicode, commandstring, cch);
					break;
				case 11:
					SetDisplayInfo(string.Format(S.DecodeBase64("UgBlAG0AbwB2AGUAIABuAG8AaQBzAGUAIABmAHIAbwBtACAAewAwAH0A"), lastpart), unicode, commandstring, cch);
					break;
			}
		}

		/// <summary>
		/// Default-menu action: offset 1 starts a helper from _home with no arguments, and any
		/// other verb does nothing.
		/// </summary>
		void InvokeNone(ref INVOKECOMMANDINFO invoke)
		{
			switch (invoke.verb)
			{
				case 1:
					string resetSizeExe = Path.Combine(_home, S.DecodeBase64("UgBlAHMAZQB0AFMAaQB6AGUALgBlAHgAZQA="));
					Process.Start(resetSizeExe);
					break;
			}
		}
		/// <summary>
		/// Single-file actions pass the file path itself. Only offset 1 also writes a list, of the
		/// matching files in the file's own folder at top level only, and passes both.
		/// </summary>
		void InvokeSingleFile(ref INVOKECOMMANDINFO invoke)
		{
			switch (invoke.verb)
			{
				case 1:
					string selectedFile = _selectedFiles[0];
					// Lists the folder that holds the picked file, without its subfolders, through
					// SaveFolderListToTemp.
					string folderListFile = SaveFolderListToTemp(Path.GetDirectoryName(selectedFile), SearchOption.TopDirectoryOnly);
					ProcessStartInfo info1 = new ProcessStartInfo(Path.Combine(_home, S.DecodeBase64("")), string.Format(S.DecodeBase64(""), _selectedFiles[0], folderListFile));
					Process.Start(info1);
					break;
				case 2:
					ProcessStartInfo info2 = new ProcessStartInfo(Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA")), string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), _selectedFiles[0]));
					Process.Start(info2);
					break;
				case 3:
					ProcessStartInfo info3 = new ProcessStartInfo(Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA")), string.Format(S.DecodeBase64(""), _selectedFiles[0]));
					Process.Start(info3);
					break;
				case 4:
					ProcessStartInfo info4 = new ProcessStartInfo(Path.Combine(_home, S.DecodeBase64("UQB1AGkAYwBrAEUAZABpAHQAbwByAC4AZQB4AGUA")), string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), _selectedFiles[0]));
					Process.Start(info4);
					break;
				case 5:
					ProcessStartInfo info5 = new ProcessStartInfo(Path.Combine(_home, S.DecodeBase64("")), string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), _selectedFiles[0]));
					Process.Start(info5);
					break;
				default:
					// Quick entries: offset 6 maps to SetInfo index 0, with the single path and
					// allowSubfolders false.
					SetInfo(invoke.verb - 6, _selectedFiles[0], false);
					break;
			}
		}

		void InvokeSingleFolder(ref INVOKECOMMANDINFO invoke)
		{
			// The listing of the folder's top level is written before the switch, so it is
			// produced for every offset, including ones that start nothing.
			string listFile = SaveSelectedFoldersListToTemp(SearchOption.TopDirectoryOnly);
			switch (invoke.verb)
			{
				case 1:
					string resetSizeExe = Path.Combine(_home, S.DecodeBase64("UgBlAHMAZQB0AFMAaQB6AGUALgBlAHgAZQA="));
					ProcessStartInfo info = new ProcessStartInfo(resetSizeExe, string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), listFile));
					Process.Start(info);
					break;
				case 2:
					string viewerExe = Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA"));
					ProcessStartInfo info1 = new ProcessStartInfo(viewerExe, string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), listFile));
					Process.Start(info1);
					break;
				case 3:
					string path1 = Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA"));
					ProcessStartInfo info2 = new ProcessStartInfo(path1, string.Format(S.DecodeBase64("LwBwAHIAaQBuAHQAIAAvAGYAcgBvAG0AbABpAHMAdAAgACIAewAwAH0AIgA="), listFile));
					Process.Start(info2);
					break;
				case 4:
					string path3 = Path.Combine(_home, S.DecodeBase64(""));
					ProcessStartInfo info3 = new ProcessStartInfo(path3, string.Format(S.DecodeBase64(""), listFile));
					Process.Start(info3);
					break;
				default:
					// Quick entries start at offset 5. The list path goes to SetInfo with
					// allowSubfolders true.
					SetInfo(invoke.verb - 5, listFile, true);
					break;
			}
		}

		void InvokeMultipleFile(ref INVOKECOMMANDINFO invoke)
		{
			// Writes the selected file paths, in selection order, to a list that every branch
			// below passes on.
			string listFile = SaveSelectedFilesListToTemp();
			switch (invoke.verb)
			{
				case 1:
					string resetSizeExe = Path.Combine(_home, S.DecodeBase64("UgBlAHMAZQB0AFMAaQB6AGUALgBlAHgAZQA="));
					ProcessStartInfo info = new ProcessStartInfo(resetSizeExe, string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), listFile));
					Process.Start(info);
					break;
				case 2:
					string path1 = Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA"));
					ProcessStartInfo viewerInfo = new ProcessStartInfo(path1, string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), listFile));
					Process.Start(viewerInfo);
					break;
				case 3:
					string path2 = Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA"));
					ProcessStartInfo printInfo = new ProcessStartInfo(path2, string.Format(S.DecodeBase64("LwBwAHIAaQBuAHQAIAAvAGYAcgBvAG0AbABpAHMAdAAgACIAewAwAH0AIgA="), listFile));
					Process.Start(printInfo);
					break;
				case 4:
					string path3 = Path.Combine(_home, S.DecodeBase64(""));
					ProcessStartInfo info2 = new ProcessStartInfo(path3, string.Format(S.DecodeBase64(""), listFile));
					Process.Start(info2);
					break;
				default:
					SetInfo(invoke.verb - 5, listFile, true);
					break;
			}
		}

		void InvokeMultipleFolder(ref INVOKECOMMANDINFO invoke)
		{
			// Every selected folder is scanned at top level only, and the matching files are
			// combined into one list.
			string listFile = SaveSelectedFoldersListToTemp(SearchOption.TopDirectoryOnly);
			switch (invoke.verb)
			{
				case 1:
					string path1 = Path.Combine(_home, S.DecodeBase64("UgBlAHMAZQB0AFMAaQB6AGUALgBlAHgAZQA="));
					ProcessStartInfo info = new ProcessStartInfo(path1, string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), listFile));
					Process.Start(info);
					break;
				case 2:
					string path2 = Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA"));
					ProcessStartInfo viewerInfo = new ProcessStartInfo(path2, string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), listFile));
					Process.Start(viewerInfo);
					break;
				case 3:
					string path3 = Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA"));
					ProcessStartInfo printInfo = new ProcessStartInfo(path3, string.Format(S.DecodeBase64("LwBwAHIAaQBuAHQAIAAvAGYAcgBvAG0AbABpAHMAdAAgACIAewAwAH0AIgA="), listFile));
					Process.Start(printInfo);
					break;
				case 4:
					string path4 = Path.Combine(_home, S.DecodeBase64(""));
					ProcessStartInfo info2 = new ProcessStartInfo(path4, string.Format(S.DecodeBase64(""), listFile));
					Process.Start(info2);
					break;
				default:
					SetInfo(invoke.verb - 5, listFile, true);
					break;
			}
		}

		void InvokeGroup(ref INVOKECOMMANDINFO invoke)
		{
			// The list holds the folder contents first, followed by the directly selected files.
			string listFile = SaveSelectionListToTemp(SearchOption.TopDirectoryOnly);
			switch (invoke.verb)
			{
				case 1:
					string path1 = Path.Combine(_home, S.DecodeBase64("UgBlAHMAZQB0AFMAaQB6AGUALgBlAHgAZQA="));
					ProcessStartInfo info = new ProcessStartInfo(path1, string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), listFile));
					Process.Start(info);
					break;
				case 2:
					string path2 = Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA"));
					ProcessStartInfo viewerInfo = new ProcessStartInfo(path2, string.Format(S.DecodeBase64("LwBpAG0AYQBnAGUAIAAiAHsAMAB9ACIA"), listFile));
					Process.Start(viewerInfo);
					break;
				case 3:
					string path3 = Path.Combine(_home, S.DecodeBase64("SQBtAGEAZwBlAFYAaQBlAHcAZQByAC4AZQB4AGUA"));
					ProcessStartInfo printInfo = new ProcessStartInfo(path3, string.Format(S.DecodeBase64("LwBwAHIAaQBuAHQAIAAvAGYAcgBvAG0AbABpAHMAdAAgACIAewAwAH0AIgA="), listFile));
					Process.Start(printInfo);
					break;
				case 4:
					string path4 = Path.Combine(_home, S.DecodeBase64(""));
					ProcessStartInfo info2 = new ProcessStartInfo(path4, string.Format(S.DecodeBase64(""), listFile));
					Process.Start(info2);
					break;
				default:
					SetInfo(invoke.verb - 5, listFile, true);
					break;
			}
		}
		/// <summary>
		/// Starts the same helper program for each of the 12 quick actions, with index picking the
		/// argument format. path is format argument 0 and sub is argument 1. An index outside 0 to
		/// 11 starts nothing.
		/// </summary>
		void SetInfo(int index, string path, bool allowSubfolders)
		{
			// The extra argument text depends on allowSubfolders: callers pass false with a single
			// file path and true with a list path.
			string sub = allowSubfolders ? S.DecodeBase64("") : S.DecodeBase64("LwBpAG0AYQBnAGUA");

			switch (index)
			{
				case 0:
					string size1 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info4 = new ProcessStartInfo(size1, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAHIAZQBzAGkAegBlAF8AOAAwADAAeAA2ADAAMAAgAHsAMQB9ACAAIgB7ADAAfQAiAA=="),
						path, sub));
					Process.Start(info4);
					break;
				case 1:
					string size2 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info5 = new ProcessStartInfo(size2, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAHIAZQBzAGkAegBlAF8AMQAwADIANAB4ADcANgA4ACAAewAxAH0AIAAiAHsAMAB9ACIA"),
						path, sub));
					Process.Start(info5);
					break;
				case 2:
					string size3 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info6 = new ProcessStartInfo(size3, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAHIAZQBzAGkAegBlAF8AMQA5ADIAMAB4ADEANAA0ADAAIAB7ADEAfQAgACIAewAwAH0AIgA="),
						path, sub));
					Process.Start(info6);
					break;
				case 3:
					string size4 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info7 = new ProcessStartInfo(size4, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAHIAZQBkAHUAYwBlAF8ANQAwACAAewAxAH0AIAAiAHsAMAB9ACIA"),
						path, sub));
					Process.Start(info7);
					break;
				case 4:
					string size5 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info8 = new ProcessStartInfo(size5, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAGUAbgBsAGEAcgBnAGUAXwAxADAAMAAgAHsAMQB9ACAAIgB7ADAAfQAiAA=="),
						path, sub));
					Process.Start(info8);
					break;
				case 5:
					string rotclock1 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info9 = new ProcessStartInfo(rotclock1, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAHIAbwB0AGEAdABlAF8AYwBsAG8AYwBrAHcAaQBzAGUAIAB7ADEAfQAgACIAewAwAH0AIgA="),
						path, sub));
					Process.Start(info9);
					break;
				case 6:
					string rotcounter1 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info10 = new ProcessStartInfo(rotcounter1, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAHIAbwB0AGEAdABlAF8AYwBvAHUAbgB0AGUAcgBjAGwAbwBjAGsAdwBpAHMAZQAgAHsAMQB9ACAAIgB7ADAAfQAiAA=="),
						path, sub));
					Process.Start(info10);
					break;
				case 7:
					string hor1 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info11 = new ProcessStartInfo(hor1, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAGYAbABpAHAAXwBoAG8AcgBpAHoAbwBuAHQAYQBsAGwAeQAgAHsAMQB9ACAAIgB7ADAAfQAiAA=="),
						path, sub));
					Process.Start(info11);
					break;
				case 8:
					string ver1 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info12 = new ProcessStartInfo(ver1, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAGYAbABpAHAAXwB2AGUAcgB0AGkAYwBhAGwAbAB5ACAAewAxAH0AIAAiAHsAMAB9ACIA"),
						path, sub));
					Process.Start(info12);
					break;
				case 9:
					string brightness1 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info13 = new ProcessStartInfo(brightness1, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAGYAaQB4AF8AYgByAGkAZwBoAHQAbgBlAHMAcwAgAHsAMQB9ACAAIgB7ADAAfQAiAA=="),
						path, sub));
					Process.Start(info13);
					break;
				case 10:
					string levels1 = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info14 = new ProcessStartInfo(levels1, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAGYAaQB4AF8AbABlAHYAZQBsAHMAIAB7ADEAfQAgACIAewAwAH0AIgA="),
						path, sub));
					Process.Start(info14);
					break;
				case 11:
					string reNoise = Path.Combine(_home, S.DecodeBase64("QgBhAHQAYwBoAFAAcgBvAGMAZQBzAHMAbwByAC4AZQB4AGUA"));
					ProcessStartInfo info20 = new ProcessStartInfo(reNoise, string.Format(S.DecodeBase64("LwBhAGMAdABpAG8AbgAgAHIAZQBtAG8AdgBlAF8AbgBvAGkAcwBlACAAewAxAH0AIAAiAHsAMAB9ACIA"),
						path, sub));
					Process.Start(info20);
					break;
			}
		}

		/// <summary>
		/// Compares the given extension, including its dot, case-insensitively with each
		/// ';'-separated entry after trimming spaces and a leading '*'. For example, an entry '
		/// *.JPG' matches '.jpg'.
		/// </summary>
		bool IsExtensionValid(string value)
		{
			// One of the listed extensions, as the folders' files are listed by them, not a part of one
			foreach (string extension in _imageExtensions.Split(';'))
				if (extension.Trim().TrimStart('*').Equals(value, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}

		/// <summary>
		/// Rebuilds both path lists and _selection from the drop handle. Files with other
		/// extensions are skipped without spoiling the selection, but one path that is neither a
		/// file nor a folder turns the whole selection into none. Example: two matching files and
		/// one folder give group, while one non-matching file alone leaves both counts at 0 and
		/// gives none, so the default menu is shown.
		/// </summary>
		void DetermineSelection()
		{
			_selection = Selection.none;
			const int max = 1024;
			StringBuilder sb = new StringBuilder(max);
			// Passing uint.MaxValue as the index makes DragQueryFile return the number of dropped
			// paths instead of copying one.
			uint uiNumFiles = MenuFunctions.DragQueryFile(_hdrop, uint.MaxValue, null, 0);
			bool isBadSelection = false;
			_selectedFiles.Clear();
			_selectedFolders.Clear();
			int imgFileCount = 0;
			int folderCount = 0;
			for (uint i = 0; i < uiNumFiles; i++)
			{
				// Each call overwrites the builder with the next path, and the builder was created
				// with room for 1024 characters.
				MenuFunctions.DragQueryFile(_hdrop, i, sb, sb.Capacity + 1);
				string pathValue = sb.ToString();
				if (File.Exists(pathValue)) // if path is to file
				{
					string extension = Path.GetExtension(pathValue);
					if (IsExtensionValid(extension))
					{
						_selectedFiles.Add(pathValue);
						imgFileCount++;
					}
				}
				else if (Directory.Exists(pathValue)) // if path is to folder
				{
					_selectedFolders.Add(pathValue);
					folderCount++;
				}
				else
				{
					isBadSelection = true; // neither file nor folder
				}
			}

			// A bad path takes priority over any counts. With no matching files and no folders,
			// the none set at the start stays.
			if (isBadSelection)
			{
				_selection = Selection.none;
			}
			else if (imgFileCount > 0 && folderCount > 0)
			{
				// mixed folders and files selection
				_selection = Selection.group;
			}
			else if (imgFileCount > 0)
			{
				// files-only selection
				if (imgFileCount == 1)
				{
					// single file selection
					_selection = Selection.singleFile;
				}
				else
				{
					// multiple file selection
					_selection = Selection.multipleFile;
				}
			}
			else if (folderCount > 0)
			{
				// folders-only selection
				if (folderCount == 1)
				{
					// single folder selection
					_selection = Selection.singleFolder;
				}
				else
				{
					// multiple folder selection
					_selection = Selection.multipleFolder;
				}
			}
		}
		/// <summary>
		/// Writes info into the shell's buffer of cch characters. The array is cch bytes for ASCII
		/// or cch * 2 bytes for UTF-16, zero-filled so the unused tail ends the string, and all of
		/// it is copied; with cch 10 and Unicode, 20 bytes are written. ASCII encoding turns
		/// non-ASCII characters into '?', and text longer than the array makes CopyTo throw.
		/// </summary>
		private static void SetDisplayInfo(string info, bool unicode, IntPtr commandstring, int cch)
		{
			// cch counts characters: two bytes each in Unicode
			byte[] array = new byte[unicode ? cch * 2 : cch];
			if (unicode)
			{
				Encoding.Unicode.GetBytes(info).CopyTo(array, 0);
			}
			else
			{
				Encoding.ASCII.GetBytes(info).CopyTo(array, 0);
			}
			Marshal.Copy(array, 0, commandstring, array.Length);
		}

		/// <summary>
		/// Lists the matching files in one folder with General.Files.ListFilesRaw and returns
		/// whatever General.Files.SaveListToTemp returns, which callers pass to a helper as its
		/// list argument.
		/// </summary>
		string SaveFolderListToTemp(string folder, SearchOption searchOption)
		{
			string[] extensions = _imageExtensions.Split(';');
			List<string> groupList = new List<string>();
			groupList.AddRange(General.Files.ListFilesRaw(folder, extensions, searchOption));
			string[] groupArray = new string[groupList.Count];
			groupList.CopyTo(groupArray);
			return General.Files.SaveListToTemp(groupArray);
		}
		/// <summary>
		/// Concatenates the listings of the selected folders in selection order, without removing
		/// duplicates.
		/// </summary>
		string SaveSelectedFoldersListToTemp(SearchOption searchOption)
		{
			string[] extensions = _imageExtensions.Split(';');
			List<string> dirList = new List<string>();
			foreach (string path in _selectedFolders)
			{
				dirList.AddRange(General.Files.ListFilesRaw(path, extensions, searchOption));
			}
			string[] itemList = new string[dirList.Count];
			dirList.CopyTo(itemList);
			return General.Files.SaveListToTemp(itemList);
		}

		/// <summary>
		/// The selected file paths are passed out as they are, with no folder scanning.
		/// </summary>
		string SaveSelectedFilesListToTemp()
		{
			string[] paths = new string[_selectedFiles.Count];
			_selectedFiles.CopyTo(paths);
			return General.Files.SaveListToTemp(paths);
		}
		string SaveSelectionListToTemp(SearchOption searchOption)
		{
			string[] extensions = _imageExtensions.Split(';');
			List<string> groupList = new List<string>();
			foreach (string item in _selectedFolders)
			{
				groupList.AddRange(General.Files.ListFilesRaw(item, extensions, searchOption));
			}
			// Directly selected files are appended after the folder listings, so they come last in
			// the list.
			groupList.AddRange(_selectedFiles);
			string[] groupArray = new string[groupList.Count];
			groupList.CopyTo(groupArray);
			return General.Files.SaveListToTemp(groupArray);
		}
	}
}
