namespace Dranefen.ImageIO.Exif
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Globalization;
	using System.IO;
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
		/// Writes the properties as the Exif segment of the JPEG file, in place of the one it had;
		/// the picture is kept byte for byte (and libgdiplus writes no Exif when it saves a JPEG:
		/// after saving an image as a JPEG, this puts the original file's properties back).
		/// </summary>
		/// <param name="path">The JPEG file.</param>
		/// <param name="items">The properties, e.g. the PropertyItems of the original image.</param>
		public static void WriteJpegExif(string path, PropertyItem[] items)
		{
			List<PropertyItem> main = new List<PropertyItem>(), exif = new List<PropertyItem>(), gps = new List<PropertyItem>();
			foreach (PropertyItem item in items)
			{
				// Pointers are made anew; GDI+'s own thumbnail items (0x5000 on) and the JPEG
				// thumbnail place are left out.
				if (item.Value == null || item.Id == 0x8769 || item.Id == 0x8825 || item.Id == 0xA005 || (item.Id >= 0x5000 && item.Id < 0x6000) || item.Id == 0x0201 || item.Id == 0x0202)
					continue;
				(item.Id < 0x0100 ? gps : item.Id >= 0x829A ? exif : main).Add(item);
			}
			int exifOffset = 8 + GetIfdSize(main, main.Count + (exif.Count > 0 ? 1 : 0) + (gps.Count > 0 ? 1 : 0));
			int gpsOffset = exifOffset + (exif.Count > 0 ? GetIfdSize(exif, exif.Count) : 0);
			if (exif.Count > 0)
				main.Add(CreatePointer(0x8769, exifOffset));
			if (gps.Count > 0)
				main.Add(CreatePointer(0x8825, gpsOffset));

			MemoryStream tiff = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(tiff);
			writer.Write((ushort)0x4949);
			writer.Write((ushort)42);
			writer.Write(8);
			WriteIfd(writer, main);
			WriteIfd(writer, exif);
			WriteIfd(writer, gps);
			if (tiff.Length + 8 > 0xFFFF)
				throw new InvalidOperationException("The Exif data is too large for a JPEG file.");

			byte[] file = File.ReadAllBytes(path);
			MemoryStream result = new MemoryStream();
			result.Write(file, 0, 2);
			result.Write(new byte[] { 0xFF, 0xE1, (byte)((tiff.Length + 8) >> 8), (byte)(tiff.Length + 8) }, 0, 4);
			result.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
			tiff.WriteTo(result);
			int position = 2;
			// Segments up to the scan are copied, all but the old Exif one; the scan and the rest as
			// they are.
			while (position + 4 <= file.Length && file[position] == 0xFF && file[position + 1] != 0xDA)
			{
				int length = (file[position + 2] << 8) + file[position + 3] + 2;
				bool oldExif = file[position + 1] == 0xE1 && position + 10 <= file.Length && Encoding.ASCII.GetString(file, position + 4, 6) == "Exif\0\0";
				if (!oldExif)
					result.Write(file, position, Math.Min(length, file.Length - position));
				position += length;
			}
			if (position < file.Length)
				result.Write(file, position, file.Length - position);
			File.WriteAllBytes(path, result.ToArray());
		}

		private static PropertyItem CreatePointer(int id, int offset)
		{
			// PropertyItem has no public constructor.
			PropertyItem item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
			item.Id = id;
			item.Type = 4;
			item.Len = 4;
			item.Value = BitConverter.GetBytes(offset);
			return item;
		}

		/// <summary>
		/// The bytes of a TIFF directory of the items with so many entries, with its values.
		/// </summary>
		private static int GetIfdSize(List<PropertyItem> items, int entries)
		{
			int size = 2 + 12 * entries + 4;
			foreach (PropertyItem item in items)
			{
				if (item.Value.Length > 4)
					size += item.Value.Length + (item.Value.Length & 1);
			}
			return size;
		}

		/// <summary>
		/// Writes a TIFF directory at the writer's place: the entries in order of their number,
		/// then the values longer than four bytes.
		/// </summary>
		private static void WriteIfd(BinaryWriter writer, List<PropertyItem> items)
		{
			if (items.Count == 0)
				return;
			items.Sort(delegate(PropertyItem a, PropertyItem b) { return a.Id.CompareTo(b.Id); });
			int data = (int)writer.BaseStream.Position + 2 + 12 * items.Count + 4;
			writer.Write((ushort)items.Count);
			foreach (PropertyItem item in items)
			{
				int unit = item.Type == 3 || item.Type == 8 ? 2 : item.Type == 4 || item.Type == 9 ? 4 : item.Type == 5 || item.Type == 10 ? 8 : 1;
				writer.Write((ushort)item.Id);
				writer.Write((ushort)item.Type);
				writer.Write(item.Value.Length / unit);
				if (item.Value.Length > 4)
				{
					writer.Write(data);
					data += item.Value.Length + (item.Value.Length & 1);
				}
				else
				{
					writer.Write(item.Value);
					writer.Write(new byte[4 - item.Value.Length]);
				}
			}
			writer.Write(0);
			foreach (PropertyItem item in items)
			{
				if (item.Value.Length <= 4)
					continue;
				writer.Write(item.Value);
				if ((item.Value.Length & 1) == 1)
					writer.Write((byte)0);
			}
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
