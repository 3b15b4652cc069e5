using System;
using System.IO;
using System.Linq;
using System.Threading;
using Dranefen.ShellExtensions;
using Dranefen.ShellHost;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// Plays Explorer for the context-menu extension: right-click on the paths (after the first
		/// argument), print the menu and each item's help text, click the item whose offset is the first
		/// argument, and print the command line the started stand-in program got and the list it was handed.
		/// </summary>
		static int ContextMenu(string[] args)
		{
			string programs = InstallStandInPrograms();
			string record = Path.Combine(programs, "commandlines.txt");
			File.Delete(record);
			VisionsContextMenu extension = new VisionsContextMenu();
			HMenu menu = Explorer.RightClick(extension, args.Skip(1).Select(Path.GetFullPath).ToArray(), out int used);
			Explorer.ReadMenu(menu).ForEach(Console.WriteLine);
			for (int offset = 1; offset < used; offset++)
				Console.WriteLine("help [" + offset + "]: " + Explorer.HelpText(extension, offset, true));
			Explorer.Invoke(extension, int.Parse(args[0]));
			for (int i = 0; i < 100 && !File.Exists(record); i++)
				Thread.Sleep(100);
			if (!File.Exists(record))
			{
				Console.WriteLine("no program was started");
				return 1;
			}
			string commandLine = File.ReadAllText(record).Trim();
			Console.WriteLine("started: " + commandLine);
			foreach (string quoted in commandLine.Split(' ', '"').Where(q => q.EndsWith(".tmp") && File.Exists(q)))
				Console.WriteLine("list " + quoted + ":" + Environment.NewLine + "  " + string.Join(Environment.NewLine + "  ", File.ReadAllLines(quoted)));
			return 0;
		}

		/// <summary>
		/// Writes the registry keys the installer writes, pointing the application location at the
		/// stand-in programs (stubs/Shell/bin/programs); returns that folder.
		/// </summary>
		static string InstallStandInPrograms()
		{
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(dir.FullName, "stubs/Shell/bin/programs")))
				dir = dir.Parent;
			string programs = Path.Combine(dir.FullName, "stubs/Shell/bin/programs");
			Dranefen.General.MainApplication.RegisterApplicationLocation(programs);
			return programs;
		}
	}
}
