/*
 * Loads a few Exif text tags and two date tags from an image file into text boxes and checkable
 * date pickers, and writes them back on OK. Loading opens the file directly and disposes the image
 * before the dialog is used. Saving reads the file into memory and sets the tags through
 * ExifEditor. It then either hands a JPEG's property items to ExifEditor.WriteJpegExif or saves
 * the whole image again in its format. A failed save keeps the dialog open and shows an error
 * message.
 */
namespace Dranefen.Editor
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Globalization;
	using System.IO;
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
		/// <summary>
		/// Exif value type codes: 2 is NUL-terminated ASCII text, 7 is undefined bytes.
		/// </summary>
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
			// Runs after InitializeComponent, because it fills controls that must already exist.
			LoadProperties();
		}

		/// <summary>
		/// Fills the fields from the file; a date the file lacks is shown unchecked.
		/// </summary>
		private void LoadProperties()
		{
			// The image is disposed at the end of the block, which releases the lock that FromFile
			// holds on the file.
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
			// A date counts only when it is present and parses in the Exif layout "yyyy:MM:dd
			// HH:mm:ss". Otherwise the picker stays unchecked and keeps its default value.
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
				// The Exif UserComment value starts with an eight-byte character code; "ASCII"
				// padded with three NULs marks ASCII text, and the comment follows without a
				// terminator.
				byte[] comment = Encoding.ASCII.GetBytes("ASCII\0\0\0" + txtComment.Text);
				editor.SetProperty(UndefinedType, (int)EXIFIDCodes.UserComment, comment);
				if (dtpTaken.Checked)
					SetText(editor, EXIFIDCodes.DateTimeOriginal, dtpTaken.Value.ToString("yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture));
				if (dtpChanged.Checked)
					SetText(editor, EXIFIDCodes.DateTime, dtpChanged.Value.ToString("yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture));
				// JPEG files are not re-encoded through Save; their edited property items go to
				// ExifEditor.WriteJpegExif.
				if (image.RawFormat.Equals(ImageFormat.Jpeg))
					ExifEditor.WriteJpegExif(path, image.PropertyItems);
				else
					image.Save(path, image.RawFormat);
			}
		}

		private static void SetText(ExifEditor editor, EXIFIDCodes id, string text)
		{
			// The appended NUL terminates the Exif ASCII value. Encoding.ASCII replaces characters
			// outside ASCII with '?'.
			editor.SetProperty(AsciiType, (int)id, Encoding.ASCII.GetBytes(text + "\0"));
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				SaveProperties();
				// DialogResult is set only after a successful save, so an error leaves the dialog
				// open for another try.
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
