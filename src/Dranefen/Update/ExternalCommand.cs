using System.Xml.Serialization;

namespace Dranefen.Update
{
	/// <summary>
	/// A program an update runs before (preprocess) or after (postprocess) it changes the files.
	/// </summary>
	public class ExternalCommand
	{
		[XmlAttribute]
		public string Title;

		/// <summary>
		/// The program; may hold {StartupPath}.
		/// </summary>
		[XmlAttribute]
		public string Filename;

		[XmlAttribute]
		public string Arguments;

		[XmlAttribute]
		public bool Wait;

		/// <summary>
		/// How long to wait for the program, in milliseconds.
		/// </summary>
		[XmlAttribute]
		public int Timeout;
	}
}
