namespace Dranefen.ShellExtensions
{
	/// <summary>
	/// What GetCommandString is asked for (the W values are the Unicode forms).
	/// </summary>
	public enum GCS : uint
	{
		VERBA = 0x0000,
		HELPTEXTA = 0x0001,
		VALIDATEA = 0x0002,
		VERBW = 0x0004,
		HELPTEXTW = 0x0005,
		VALIDATEW = 0x0006
	}
}
