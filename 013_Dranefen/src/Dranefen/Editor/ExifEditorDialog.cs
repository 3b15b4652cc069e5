namespace Dranefen.Editor
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Globalization;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Text;
	using System.Windows.Forms;
	using Dranefen.GUI;
	using Dranefen.ImageIO.Exif;

	/// <summary>
	/// Shows and edits the Exif text fields and dates of an image file; OK writes them into the
	/// file, which is saved again in its format.
	/// </summary>
	public class ExifEditorDialog : SkinnedForm
	{
		private const short AsciiType = 2;
		private const short UndefinedType = 7;

		private readonly string path;
		private TextBox txtMake;
		private TextBox txtModel;
		private TextBox txtArtist;
		private TextBox txtComment;
		private DateTimePicker dtpTaken;
		private DateTimePicker dtpChanged;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public ExifEditorDialog(string path)
		{
			this.path = path;
			InitializeComponent();
			Text = "Exif - " + Path.GetFileName(path);
			LoadProperties();
		}

		/// <summary>
		/// Fills the fields from the file; a date the file lacks is shown unchecked.
		/// </summary>
		private void LoadProperties()
		{
			using (Image image = Image.FromFile(path))
			{
				ExifEditor editor = new ExifEditor(image);
				txtMake.Text = editor.GetPropertyString(EXIFIDCodes.EquipMake);
				txtModel.Text = editor.GetPropertyString(EXIFIDCodes.EquipModel);
				txtArtist.Text = editor.GetPropertyString(EXIFIDCodes.Artist);
				txtComment.Text = editor.GetPropertyString(EXIFIDCodes.UserComment);
				LoadDate(dtpTaken, editor.GetRawPropertyString(EXIFIDCodes.DateTimeOriginal));
				LoadDate(dtpChanged, editor.GetRawPropertyString(EXIFIDCodes.DateTime));
			}
		}

		private static void LoadDate(DateTimePicker picker, string value)
		{
			DateTime date;
			picker.Checked = value != null && DateTime.TryParseExact(value, "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
			if (picker.Checked)
				picker.Value = ExifEditor.ConvertToDateTime(value);
		}

		/// <summary>
		/// Writes the fields into the file; unchecked dates are left as they are.
		/// </summary>
		internal void SaveProperties()
		{
			// Read from memory, so the file can be written while the image is open.
			Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
			using (image)
			{
				ExifEditor editor = new ExifEditor(image);
				SetText(editor, EXIFIDCodes.EquipMake, txtMake.Text);
				SetText(editor, EXIFIDCodes.EquipModel, txtModel.Text);
				SetText(editor, EXIFIDCodes.Artist, txtArtist.Text);
				byte[] comment = Encoding.ASCII.GetBytes("ASCII\0\0\0" + txtComment.Text);
				editor.SetProperty(UndefinedType, (int)EXIFIDCodes.UserComment, comment);
				if (dtpTaken.Checked)
					SetText(editor, EXIFIDCodes.DateTimeOriginal, dtpTaken.Value.ToString("yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture));
				if (dtpChanged.Checked)
					SetText(editor, EXIFIDCodes.DateTime, dtpChanged.Value.ToString("yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture));
				if (image.RawFormat.Equals(ImageFormat.Jpeg))
					WriteJpegExif(path, image.PropertyItems);
				else
					image.Save(path, image.RawFormat);
			}
		}

		/// <summary>
		/// Writes the properties as the Exif segment of the JPEG file, in place of the one it had;
		/// the picture is kept byte for byte (and libgdiplus writes no Exif when it saves a JPEG).
		/// </summary>
		private static void WriteJpegExif(string path, PropertyItem[] items)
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

		private static void SetText(ExifEditor editor, EXIFIDCodes id, string text)
		{
			editor.SetProperty(AsciiType, (int)id, Encoding.ASCII.GetBytes(text + "\0"));
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				SaveProperties();
				DialogResult = DialogResult.OK;
			}
			catch (Exception exc)
			{
				MsgBox.Show(exc.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error, this);
			}
		}

		private void InitializeComponent()
		{
			this.txtMake = new TextBox();
			this.txtModel = new TextBox();
			this.txtArtist = new TextBox();
			this.txtComment = new TextBox();
			this.dtpTaken = new DateTimePicker();
			this.dtpChanged = new DateTimePicker();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			Control[] fields = new Control[] { this.txtMake, this.txtModel, this.txtArtist, this.txtComment, this.dtpTaken, this.dtpChanged };
			string[] captions = new string[] { "Camera maker:", "Camera model:", "Artist:", "Comment:", "Taken:", "Changed:" };
			for (int i = 0; i < fields.Length; i++)
			{
				Label label = new Label();
				label.Location = new Point(12, 15 + i * 30);
				label.Size = new Size(100, 20);
				label.Text = captions[i];
				fields[i].Location = new Point(115, 12 + i * 30);
				fields[i].Size = new Size(260, 20);
				this.Controls.Add(label);
				this.Controls.Add(fields[i]);
			}
			this.txtMake.Name = "txtMake";
			this.txtModel.Name = "txtModel";
			this.txtArtist.Name = "txtArtist";
			this.txtComment.Name = "txtComment";
			this.dtpTaken.Name = "dtpTaken";
			this.dtpChanged.Name = "dtpChanged";
			this.dtpTaken.Format = this.dtpChanged.Format = DateTimePickerFormat.Custom;
			this.dtpTaken.CustomFormat = this.dtpChanged.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			this.dtpTaken.ShowCheckBox = this.dtpChanged.ShowCheckBox = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(219, 195);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 25);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(300, 195);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.Text = "Cancel";
			// 
			// ExifEditorDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(390, 232);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExifEditorDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
