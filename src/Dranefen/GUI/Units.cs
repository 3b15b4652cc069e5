namespace Dranefen.GUI
{

	/// <summary>
	/// Measurement units; member unknwon is value zero, the enum's default.
	/// </summary>
	public enum Units
	{
		unknwon,
		inches,
		cm,
		mm,
		points,
		picas
	}

}
