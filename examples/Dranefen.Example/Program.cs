/*
 * Each case name runs one static routine of the partial Program class, and that routine's integer
 * result becomes the process exit code.
 */
using System;
using System.Windows.Forms;

namespace Dranefen.Example
{
	/// <summary>
	/// Runs one library part that no program of the project opens: the first argument picks the part,
	/// the rest are the files it works on; what the part returned is printed.
	/// </summary>
	static partial class Program
	{
		/// <summary>
		/// Windows Forms dialogs and OLE drag-and-drop require a single-threaded apartment on the
		/// main thread.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			Application.EnableVisualStyles();
			string part = args.Length > 0 ? args[0] : "";
			// Everything after the part name is copied as the file list: "exif a.jpg b.jpg" gives
			// files {a.jpg, b.jpg}, and a lone part name gives an empty list.
			string[] files = args.Length > 1 ? new string[args.Length - 1] : new string[0];
			Array.Copy(args, 1, files, 0, files.Length);
			switch (part)
			{
				case "contextmenu": return ContextMenu(files);
				case "exception-dialog": return ExceptionDialogCase(files);
				case "temp-file": return TempFileCase(files);
				case "file-associations": return FileAssociationsCase(files);
				case "choose-folders": return ChooseFoldersCase(files);
				case "print-preview": return PrintPreviewCase(files);
				case "showroom": return Showroom(files);
				case "filter": return FilterCase(files);
				case "exif": return ExifCase(files);
				case "colordialog": return ColorDialogCase(files);
				case "inputdialog": return InputDialogCase(files);
				case "update": return Update(files);
				case "rule": return AutomationRule(files);
				case "slideshow": return SlideshowCase(files);
				case "quickedit": return QuickEditCase(files);
				case "exifedit": return ExifEditCase(files);
				case "viewer": return ViewerCase(files);
				case "search": return SearchCase(files);
				case "searchdialog": return SearchDialogCase(files);
				case "album": return AlbumCase(files);
				case "signature": return SignatureCase(files);
				case "crop": return CropCase(files);
				case "codec": return CodecCase(files);
				case "showroomconfig": return ShowroomConfigurationCase(files);
				// A name matching no case prints the usage line and returns exit code 1.
				default:
					Console.WriteLine("usage: Dranefen.Example.exe PART [FILES...]");
					return 1;
			}
		}
	}
}
