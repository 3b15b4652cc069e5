namespace Dranefen.Showroom
{
	/// <summary>
	/// The kinds of items a showroom scene holds.
	/// </summary>
	public enum ItemTypes
	{
		Board,
		Thumbnail,
		Camera
	}
}
