namespace Dranefen.GUI
{

	/// <summary>
	/// Three-way flag; True is value zero, so an unset field reads True.
	/// </summary>
	public enum ExpandedBoolean
	{
		True, False, Default
	}

}
