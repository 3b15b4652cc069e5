namespace Dranefen.ImageIO.Exif
{
	/// <summary>
	/// The numbers of the Exif tags the editor is asked for.
	/// </summary>
	public enum EXIFIDCodes
	{
		/// <summary>
		/// The maker of the camera.
		/// </summary>
		EquipMake = 0x010F,

		/// <summary>
		/// The model of the camera.
		/// </summary>
		EquipModel = 0x0110,

		/// <summary>
		/// The date and time the file was changed.
		/// </summary>
		DateTime = 0x0132,

		/// <summary>
		/// The person who made the image.
		/// </summary>
		Artist = 0x013B,

		/// <summary>
		/// The date and time the photo was taken.
		/// </summary>
		DateTimeOriginal = 0x9003,

		/// <summary>
		/// A comment of the user.
		/// </summary>
		UserComment = 0x9286
	}
}
