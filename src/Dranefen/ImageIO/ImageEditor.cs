namespace Dranefen.ImageIO
{
	using System;
	using System.Drawing;
	using System.IO;

	/// <summary>
	/// Holds an image being edited and writes the changes back to its file.
	/// </summary>
	public class ImageEditor : IDisposable
	{
		/// <summary>
		/// The edited image.
		/// </summary>
		protected Bitmap m_Bitmap;

		/// <summary>
		/// The full path of the image file, or null when the image was not read from a file.
		/// </summary>
		private string m_Filename;

		/// <summary>
		/// Whether ApplyChanges is refused.
		/// </summary>
		private bool m_ReadOnly;

		/// <summary>
		/// Whether the editor made m_Bitmap and disposes it.
		/// </summary>
		private bool m_OwnsBitmap;

		/// <summary>
		/// The memory the bitmap read from a file or a stream is decoded from; GDI+ reads it for
		/// the bitmap's whole life.
		/// </summary>
		private MemoryStream m_Memory;

		/// <summary>
		/// Constructs a new instance of ImageEditor class without an image.
		/// </summary>
		public ImageEditor()
		{
		}

		/// <summary>
		/// Constructs a new instance of ImageEditor class given the image it edits.
		/// </summary>
		/// <param name="image">The image to edit; the caller keeps owning it.</param>
		/// <exception cref="ArgumentNullException">image is null.</exception>
		public ImageEditor(Bitmap image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			m_Bitmap = image;
		}

		/// <summary>
		/// Constructs a new instance of ImageEditor class given the stream of an image file.
		/// </summary>
		/// <param name="stream">The stream of the image file.</param>
		/// <exception cref="ArgumentNullException">stream is null.</exception>
		/// <exception cref="InvalidImageException">the stream does not hold a valid image.</exception>
		public ImageEditor(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			Load(stream);
		}

		/// <summary>
		/// Constructs a new instance of ImageEditor class given the full path of an image file.
		/// </summary>
		/// <param name="filename">The full path of the image file.</param>
		public ImageEditor(string filename)
			: this(filename, true, false)
		{
		}

		/// <summary>
		/// Constructs a new instance of ImageEditor class given the full path of an image file, and setting the value of ValidateImageData.
		/// </summary>
		/// <param name="filename">The full path of the image file.</param>
		/// <param name="validateImageData">Whether GDI+ checks the image data while reading it.</param>
		public ImageEditor(string filename, bool validateImageData)
			: this(filename, validateImageData, false)
		{
		}

		/// <summary>
		/// Constructs a new instance of ImageEditor class given the full path of an image file, and setting the value of ValidateImageData and ReadOnly.
		/// </summary>
		/// <param name="filename">The full path of the image file.</param>
		/// <param name="validateImageData">Whether GDI+ checks the image data while reading it.</param>
		/// <param name="readOnly">Whether ApplyChanges is refused.</param>
		/// <exception cref="ArgumentNullException">filename is null.</exception>
		/// <exception cref="ArgumentException">filename is an empty string ("").</exception>
		/// <exception cref="FileNotFoundException">file with the given full path does not exist.</exception>
		/// <exception cref="InvalidImageException">the file is not in a valid image format.</exception>
		public ImageEditor(string filename, bool validateImageData, bool readOnly)
		{
			if (filename == null)
				throw new ArgumentNullException("filename");
			if (filename.Length == 0)
				throw new ArgumentException("The file name is empty.", "filename");
			if (!File.Exists(filename))
				throw new FileNotFoundException("The image file does not exist.", filename);
			m_Filename = filename;
			m_ReadOnly = readOnly;
			Load(new MemoryStream(File.ReadAllBytes(filename)), validateImageData);
		}

		/// <summary>
		/// Gets the edited image.
		/// </summary>
		public Bitmap Bitmap
		{
			get { return m_Bitmap; }
		}

		/// <summary>
		/// Gets the full path of the image file, or null when the image was not read from a file.
		/// </summary>
		public string Filename
		{
			get { return m_Filename; }
		}

		/// <summary>
		/// Gets whether ApplyChanges is refused.
		/// </summary>
		public bool ReadOnly
		{
			get { return m_ReadOnly; }
		}

		/// <summary>
		/// Writes the edited image back to its file, in the file's format.
		/// </summary>
		/// <exception cref="UnauthorizedAccessException">the editor is read-only.</exception>
		public void ApplyChanges()
		{
			if (m_ReadOnly)
				throw new UnauthorizedAccessException("The image is read-only.");
			if (m_Filename != null)
				m_Bitmap.Save(m_Filename, m_Bitmap.RawFormat);
		}

		/// <summary>
		/// Releases the image when the editor read it.
		/// </summary>
		public void Dispose()
		{
			if (m_OwnsBitmap && m_Bitmap != null)
				m_Bitmap.Dispose();
			if (m_Memory != null)
				m_Memory.Dispose();
			m_Bitmap = null;
			m_Memory = null;
		}

		/// <summary>
		/// Reads the image from a stream, copying the stream into memory first.
		/// </summary>
		/// <param name="stream">The stream of the image file.</param>
		private void Load(Stream stream)
		{
			MemoryStream memory = new MemoryStream();
			stream.CopyTo(memory);
			memory.Position = 0;
			Load(memory, true);
		}

		/// <summary>
		/// Reads the image from memory.
		/// </summary>
		/// <param name="memory">The memory holding the image file.</param>
		/// <param name="validateImageData">Whether GDI+ checks the image data while reading it.</param>
		private void Load(MemoryStream memory, bool validateImageData)
		{
			try
			{
				m_Bitmap = (Bitmap)Image.FromStream(memory, false, validateImageData);
			}
			catch (ArgumentException e)
			{
				memory.Dispose();
				throw new InvalidImageException("The data is not in a valid image format.", e);
			}
			m_Memory = memory;
			m_OwnsBitmap = true;
		}
	}
}
