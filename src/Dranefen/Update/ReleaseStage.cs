namespace Dranefen.Update
{
	/// <summary>
	/// How far a version has come towards its final release; later stages are more stable.
	/// </summary>
	public enum ReleaseStage
	{
		Beta,
		Final
	}
}
