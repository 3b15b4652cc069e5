// Stand-in for the product's other programs that the Explorer context menu starts: the
// slideshow, the image viewer, the editor, the batch processor. The build copies it under each of
// their names; started, it appends the name it runs under and the arguments it got, one line, to
// commandlines.txt in its own folder, and exits.
using System;
using System.IO;
using System.Linq;

namespace Dranefen.ShellPrograms
{
	/// <summary>
	/// Records its command line.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			string self = typeof(Program).Assembly.Location;
			string folder = Path.GetDirectoryName(self);
			string line = Path.GetFileName(self) + " " + string.Join(" ", args.Select(a => a.Contains(" ") ? "\"" + a + "\"" : a));
			File.AppendAllText(Path.Combine(folder, "commandlines.txt"), line + Environment.NewLine);
			return 0;
		}
	}
}
