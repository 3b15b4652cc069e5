namespace Dranefen.ImageIO.Exif
{
	/// <summary>
	/// One Exif tag of an image: its number and its value as text.
	/// </summary>
	public sealed class ExifTag
	{
		/// <summary>
		/// The number of the tag.
		/// </summary>
		private int m_Id;

		/// <summary>
		/// The value of the tag as text.
		/// </summary>
		private string m_Value;

		/// <summary>
		/// Constructs a new instance of ExifTag class.
		/// </summary>
		/// <param name="id">The number of the tag.</param>
		/// <param name="value">The value of the tag as text.</param>
		public ExifTag(int id, string value)
		{
			m_Id = id;
			m_Value = value;
		}

		/// <summary>
		/// Gets the number of the tag.
		/// </summary>
		public int Id
		{
			get { return m_Id; }
		}

		/// <summary>
		/// Gets the value of the tag as text.
		/// </summary>
		public string Value
		{
			get { return m_Value; }
		}
	}
}
