// Stand-in for SlimDX.Direct3D9.Device of the SlimDX Direct3D 9 renderer: it holds the viewport,
// the present parameters and the texture memory figures, and draws nothing.
using System;
using System.Drawing;

namespace SlimDX.Direct3D9
{
	/// <summary>
	/// A rendering device bound to a window.
	/// </summary>
	public class Device : IDisposable
	{
		/// <summary>
		/// The texture memory a new device reports: 256 MB.
		/// </summary>
		public const int TextureMemory = 256 * 1024 * 1024;

		private int usedTextureMemory;
		private readonly object memoryLock = new object();

		public Device(IntPtr windowHandle, PresentParameters presentParameters)
		{
			WindowHandle = windowHandle;
			Reset(presentParameters);
		}

		public IntPtr WindowHandle { get; private set; }

		public PresentParameters PresentParameters { get; private set; }

		public Viewport Viewport { get; set; }

		public bool Disposed { get; private set; }

		/// <summary>
		/// Bytes of texture memory left: the device's memory less four bytes a texel of every
		/// texture alive.
		/// </summary>
		public int AvailableTextureMemory
		{
			get { lock (memoryLock) return TextureMemory - usedTextureMemory; }
		}

		internal void AddTextureMemory(int bytes)
		{
			lock (memoryLock) usedTextureMemory += bytes;
		}

		/// <summary>
		/// Takes new present parameters; the viewport becomes the whole back buffer.
		/// </summary>
		public void Reset(PresentParameters presentParameters)
		{
			PresentParameters = presentParameters;
			Viewport = new Viewport(0, 0, Math.Max(1, presentParameters.BackBufferWidth), Math.Max(1, presentParameters.BackBufferHeight));
		}

		public void Clear(Color color)
		{
		}

		public void BeginScene()
		{
		}

		public void EndScene()
		{
		}

		public void Present()
		{
		}

		public void SetTransform(TransformState state, Matrix value)
		{
		}

		public void SetTexture(int sampler, Texture texture)
		{
		}

		public void Dispose()
		{
			Disposed = true;
		}
	}
}
