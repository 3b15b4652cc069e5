namespace Dranefen.ImageIO.Exif
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Globalization;
	using System.Runtime.Serialization;
	using System.Text;

	/// <summary>
	/// Reads and writes the Exif properties of an image.
	/// </summary>
	public sealed class ExifEditor
	{
		/// <summary>
		/// The form of Exif dates.
		/// </summary>
		private const string DateFormat = "yyyy:MM:dd HH:mm:ss";

		/// <summary>
		/// The image whose properties are edited.
		/// </summary>
		private Image m_Image;

		/// <summary>
		/// Constructs a new instance of ExifEditor class given the image whose properties it edits.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <exception cref="ArgumentNullException">image is null.</exception>
		public ExifEditor(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			m_Image = image;
		}

		/// <summary>
		/// Sets a property of the image, adding it when the image has none with that number.
		/// </summary>
		/// <param name="type">The Exif type of the value.</param>
		/// <param name="id">The number of the property.</param>
		/// <param name="value">The value as stored in the file.</param>
		public void SetProperty(short type, int id, byte[] value)
		{
			// PropertyItem has no public constructor.
			PropertyItem item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
			item.Id = id;
			item.Type = type;
			item.Value = value;
			item.Len = value.Length;
			m_Image.SetPropertyItem(item);
		}

		/// <summary>
		/// Returns the value of a property as read by a person: text without its end marker, a
		/// user comment without its character code, numbers as numbers.
		/// </summary>
		/// <param name="id">The number of the property.</param>
		/// <returns>The value, or an empty string when the image has no such property.</returns>
		public string GetPropertyString(EXIFIDCodes id)
		{
			PropertyItem item = Find((int)id);
			if (item == null || item.Value == null)
				return string.Empty;
			switch (item.Type)
			{
				case 3:
					return BitConverter.ToUInt16(item.Value, 0).ToString(CultureInfo.InvariantCulture);
				case 4:
					return BitConverter.ToUInt32(item.Value, 0).ToString(CultureInfo.InvariantCulture);
				case 5:
					return (BitConverter.ToUInt32(item.Value, 0) / (double)BitConverter.ToUInt32(item.Value, 4)).ToString(CultureInfo.InvariantCulture);
				case 7:
					// A user comment starts with an 8 byte character code.
					if (id == EXIFIDCodes.UserComment && item.Value.Length >= 8)
					{
						string code = Encoding.ASCII.GetString(item.Value, 0, 8).TrimEnd('\0', ' ');
						Encoding encoding = code == "UNICODE" ? Encoding.Unicode : Encoding.ASCII;
						return encoding.GetString(item.Value, 8, item.Value.Length - 8).TrimEnd('\0', ' ');
					}
					break;
			}
			return GetRawPropertyString(id);
		}

		/// <summary>
		/// Returns the bytes of a property read as text, without its end marker.
		/// </summary>
		/// <param name="id">The number of the property.</param>
		/// <returns>The text, or null when the image has no such property.</returns>
		public string GetRawPropertyString(EXIFIDCodes id)
		{
			PropertyItem item = Find((int)id);
			if (item == null || item.Value == null)
				return null;
			return Encoding.ASCII.GetString(item.Value).TrimEnd('\0');
		}

		/// <summary>
		/// Converts an Exif date of the form "yyyy:MM:dd HH:mm:ss" to a DateTime.
		/// </summary>
		/// <param name="value">The Exif date.</param>
		/// <returns>The date.</returns>
		/// <exception cref="ArgumentNullException">value is null.</exception>
		/// <exception cref="FormatException">value is not an Exif date.</exception>
		public static DateTime ConvertToDateTime(string value)
		{
			return DateTime.ParseExact(value, DateFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns the property of the image with the given number.
		/// </summary>
		/// <param name="id">The number of the property.</param>
		/// <returns>The property, or null when the image has none.</returns>
		private PropertyItem Find(int id)
		{
			if (Array.IndexOf(m_Image.PropertyIdList, id) < 0)
				return null;
			return m_Image.GetPropertyItem(id);
		}
	}
}
