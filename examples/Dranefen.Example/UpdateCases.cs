using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dranefen.Update;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// update SERVER_URL FOLDER PRODUCT VERSION: opens the update wizard for the version of the
		/// product installed in FOLDER (its main module FOLDER/Dranefen.exe) against the update server,
		/// then waits for the pending-actions processor and lists the folder's files.
		/// </summary>
		static int Update(string[] files)
		{
			string folder = Path.GetFullPath(files[1]);
			var wizard = new UpdateWizard(new ApplicationLocations(folder, Path.Combine(folder, "Dranefen.exe")),
				new UpdateServerDetails(files[0]), files[2], new SerializableVersion(files[3]), ReleaseStage.Final, false);
			Application.Run(wizard);
			string pending = Path.Combine(Path.GetTempPath(), "$pending$");
			for (int i = 0; i < 600 && Directory.Exists(pending); i++)
				Thread.Sleep(100);
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				Console.WriteLine(file.Substring(folder.Length + 1) + ": " + (new FileInfo(file).Length < 100 ? File.ReadAllText(file).Trim() : "..."));
			return 0;
		}
	}
}
