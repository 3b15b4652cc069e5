using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.GlobalConfiguration;
using Dranefen.GUI;
using Microsoft.Win32;

namespace Dranefen.Example
{
	/// <summary>
	/// The cases of the main program's helpers: the exception dialog, temp file names, the file
	/// associations settings, the folder chooser and the print preview.
	/// </summary>
	static partial class Program
	{
		// exception-dialog [MESSAGE]: shows the exception; prints whether the user aborted
		static int ExceptionDialogCase(string[] args)
		{
			bool aborted = false;
			Exception e = new InvalidOperationException(args.Length > 0 ? args[0] : "The example failed on purpose.");
			MainApplication.ShowExceptionDialog(e, ref aborted);
			Console.WriteLine("aborted: " + aborted);
			return 0;
		}

		// temp-file SOURCE: the temp file names without and with a source file, in both modes
		static int TempFileCase(string[] args)
		{
			Console.WriteLine("no source: " + MainApplication.GetTempFileName());
			foreach (bool sameFolder in new bool[] { false, true })
			{
				MainApplication.Configuration.UseSameFolderForTempFiles = sameFolder;
				Console.WriteLine("same folder " + sameFolder + ": " + MainApplication.GetTempFileName(args[0]));
			}
			return 0;
		}

		// file-associations ICON [EXT...]: associates the extensions (the others not), picks the icon
		// (1-4), shows the settings until closed, saves them and prints what a new control loads
		static int FileAssociationsCase(string[] args)
		{
			InstallAsInstaller();
			FileAssociationsSettings settings = new FileAssociationsSettings();
			foreach (ListViewItem item in Find<ListView>(settings, "lvAssociations").Items)
				item.Checked = Array.IndexOf(args, item.Text, 1) > 0;
			Find<TrackBar>(settings, "trkQtIcon").Value = int.Parse(args[0]);
			ShowInForm(settings, "File associations");
			settings.SaveSettings();

			FileAssociationsSettings loaded = new FileAssociationsSettings();
			foreach (ListViewItem item in Find<ListView>(loaded, "lvAssociations").Items)
				Console.WriteLine("." + item.Text + ": associated " + item.Checked + ", class " + Registry.ClassesRoot.OpenSubKey("." + item.Text).GetValue(string.Empty));
			Console.WriteLine("icon: " + Find<TrackBar>(loaded, "trkQtIcon").Value);
			Console.WriteLine("context menu: " + Find<System.Windows.Forms.CheckBox>(loaded, "chkAddQtContextMenu").Checked);
			return 0;
		}

		// choose-folders ROOT [SELECTED...]: the tree of ROOT with the folders selected; prints the
		// selected folders before and after the window was closed
		static int ChooseFoldersCase(string[] args)
		{
			PathChooser chooser = new PathChooser();
			chooser.Size = new System.Drawing.Size(400, 760);
			chooser.InitalDirectories = new string[] { args[0] };
			chooser.SelectedPaths = new List<string>(args).GetRange(1, args.Length - 1);
			Console.WriteLine("selected: " + string.Join(", ", chooser.SelectedPaths.ToArray()));
			ShowInForm(chooser, "Choose folders");
			Console.WriteLine("selected: " + string.Join(", ", chooser.SelectedPaths.ToArray()));
			return 0;
		}

		// print-preview IMAGE...: previews one image file, or several one a page
		static int PrintPreviewCase(string[] args)
		{
			Dranefen.GUI.Dialogs.PrintPreviewDialog preview = MainApplication.PrintPreviewDialog;
			if (args.Length == 1)
				preview.SetImage(args[0]);
			else
				preview.SetImage(new List<string>(args));
			preview.DocumentName = "Example";
			DialogResult result = preview.ShowDialog();
			Console.WriteLine("pages: " + preview.PageCount + ", closed: " + result);
			return 0;
		}

		// Writes what the installer writes: the application location, the image extensions' own classes,
		// the icon key of the application's file class and the context menu handler of the shell extension
		static void InstallAsInstaller()
		{
			MainApplication.RegisterApplicationLocation(AppDomain.CurrentDomain.BaseDirectory);
			foreach (string extension in MainApplication.Configuration.GetSupportedImageFilesExtensions(".", string.Empty))
			{
				foreach (RegistryKey classes in new RegistryKey[] { Registry.ClassesRoot, Registry.LocalMachine.CreateSubKey("Software\\Classes") })
					if (classes.OpenSubKey(extension) == null)
						classes.CreateSubKey(extension).SetValue(string.Empty, extension.Substring(1) + "file");
			}
			Registry.LocalMachine.CreateSubKey(TextHelpers.DecodeBase64Text("UwBvAGYAdAB3AGEAcgBlAFwAQwBsAGEAcwBzAGUAcwBcAFQAdwBpAG4AcwAuAFYAaQBzAGkAbwBuAHMAXABEAGUAZgBhAHUAbAB0AEkAYwBvAG4A")).Close();
			Registry.ClassesRoot.CreateSubKey(TextHelpers.DecodeBase64Text("KgBcAHMAaABlAGwAbABlAHgAXABDAG8AbgB0AGUAeAB0AE0AZQBuAHUASABhAG4AZABsAGUAcgBzAFwAVAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwA=")).Close();
		}

		static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		// Shows the control in a window until the user closes it
		static void ShowInForm(Control control, string title)
		{
			using (Form form = new Form())
			{
				form.Text = title;
				form.ClientSize = control.Size;
				control.Dock = DockStyle.Fill;
				form.Controls.Add(control);
				form.ShowDialog();
				form.Controls.Remove(control);
			}
		}
	}
}
