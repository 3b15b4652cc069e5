// Stand-in for SlimDX.Direct3D9.Texture of the SlimDX Direct3D 9 renderer: it holds its size and
// takes four bytes a texel from the device's texture memory until disposed.
using System;
using System.Drawing;
using System.IO;

namespace SlimDX.Direct3D9
{
	/// <summary>
	/// A texture of a device.
	/// </summary>
	public class Texture : IDisposable
	{
		private Device device;

		public Texture(Device device, int width, int height)
		{
			this.device = device;
			Width = width;
			Height = height;
			device.AddTextureMemory(Width * Height * 4);
		}

		public int Width { get; private set; }

		public int Height { get; private set; }

		public bool Disposed
		{
			get { return device == null; }
		}

		/// <summary>
		/// A texture of the size of the image in the stream.
		/// </summary>
		public static Texture FromStream(Device device, Stream stream)
		{
			using (Image image = Image.FromStream(stream))
			{
				return new Texture(device, image.Width, image.Height);
			}
		}

		public static Texture FromFile(Device device, string fileName)
		{
			using (FileStream stream = File.OpenRead(fileName))
			{
				return FromStream(device, stream);
			}
		}

		public void Dispose()
		{
			if (device == null) return;
			device.AddTextureMemory(-Width * Height * 4);
			device = null;
		}
	}
}
