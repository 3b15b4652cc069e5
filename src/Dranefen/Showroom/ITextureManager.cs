using System.Drawing;
using SlimDX.Direct3D9;

namespace Dranefen.Showroom
{
	/// <summary>
	/// Makes the textures of boards and thumbnails on the showroom's device.
	/// </summary>
	public interface ITextureManager
	{
		/// <summary>
		/// A texture holding the image.
		/// </summary>
		Texture CreateTexture(Image image);

		/// <summary>
		/// A texture of the given size, for an image file of the given path.
		/// </summary>
		Texture CreateTexture(string path, Size size);
	}
}
