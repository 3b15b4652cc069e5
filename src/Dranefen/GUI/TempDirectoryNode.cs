using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// The placeholder child of a folder whose subfolders are listed when it is expanded.
	/// </summary>
	public class TempDirectoryNode : TreeNode
	{
		public TempDirectoryNode() : base("...")
		{
		}
	}
}
