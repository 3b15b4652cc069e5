namespace Dranefen.GUI
{

	/// <summary>
	/// Texture fill modes; Tile is value zero, so it is the default.
	/// </summary>
	public enum TextureWrapMode
	{
		Tile,
		Stretch,
		None
	}

}
