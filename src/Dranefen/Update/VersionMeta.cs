namespace Dranefen.Update
{
	/// <summary>
	/// What a version description tells the user: the changes of the version.
	/// </summary>
	public class VersionMeta
	{
		public VersionChange[] Changes = new VersionChange[0];
	}
}
