namespace Dranefen.GUI
{

	/// <summary>
	/// Two-way step direction: Previous is value zero, Next is one.
	/// </summary>
	public enum MessageSteps
	{
		Previous,
		Next,
	}

}
