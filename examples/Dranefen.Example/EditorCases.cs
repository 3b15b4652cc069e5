using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using Cropping;
using Dranefen.ImageIO;
using Dranefen.ImageIO.Exif;
using Dranefen.ImageIO.ImageSearch;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// signature A B: prints the four signature scores of A against itself and against B.
		/// </summary>
		static int SignatureCase(string[] args)
		{
			Signature a = new Signature(args[0]);
			Signature b = new Signature(args[1]);
			foreach (Signature other in new[] { a, b })
				Console.WriteLine("{0} vs {1}: hues {2:0.###}, areas {3:0.###}, hue bins {4:0.###} / {5:0.###}",
					args[0], other == a ? args[0] : args[1],
					Signature.CompareSignatures(a, other, new SignatureSettings()),
					Signature.CompareSignaturesByHueRuns(a, other, new SignatureSettings()),
					Signature.CompareSignaturesByHueBins(a, other, new SignatureSettings()),
					Signature.CompareSignaturesByHueBinsStepwise(a, other, new SignatureSettings()));
			return 0;
		}

		/// <summary>
		/// crop IMAGE X,Y,W,H...: stores the regions of IMAGE, paints the image black, copies the
		/// stored regions back and prints the first pixel of each region and the one left of it; then
		/// stores the image's Exif tags and properties and prints how many the holder keeps.
		/// </summary>
		static int CropCase(string[] args)
		{
			using (Bitmap image = new Bitmap(args[0]))
			{
				Rectangle[] regions = new Rectangle[args.Length - 1];
				for (int i = 0; i < regions.Length; i++)
				{
					int[] v = Array.ConvertAll(args[i + 1].Split(','), int.Parse);
					regions[i] = new Rectangle(v[0], v[1], v[2], v[3]);
				}
				CroppedImage stored = CroppedImage.FromRegions(image, regions, args[0]);
				Console.WriteLine("{0}: bounding box {1}, stored {2}", stored.Kind, stored.BoundingBox, stored.Image.Size);
				using (Bitmap edited = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb))
				{
					using (Graphics graphics = Graphics.FromImage(edited))
						graphics.Clear(Color.Black);
					CroppedImage.CopyRegionsBack(stored.Image, edited, stored.Regions, stored.BoundingBox);
					foreach (Rectangle r in regions)
						Console.WriteLine("{0}: original {1} restored {2}, outside {3}", r, image.GetPixel(r.X, r.Y), edited.GetPixel(r.X, r.Y), r.X > 0 ? edited.GetPixel(r.X - 1, r.Y).ToString() : "-");
				}
				stored.Dispose();
				ExifTag[] tags = Array.ConvertAll(image.PropertyItems, p => new ExifTag(p.Id, Encoding.ASCII.GetString(p.Value).TrimEnd('\0')));
				try
				{
					CroppedImage exif = CroppedImage.FromExif(tags, image.PropertyItems, default(EditTarget), args[0]);
					Console.WriteLine("{0}: {1} tags, {2} properties kept", exif.Kind, exif.Tags.Length, exif.Image.PropertyIdList.Length);
					exif.Dispose();
				}
				catch (NotSupportedException e)
				{
					// libgdiplus keeps properties only on images read from JPEG, PNG or TIFF data.
					Console.WriteLine("{0} tags; properties not kept: {1}", tags.Length, e.Message);
				}
			}
			return 0;
		}

		/// <summary>
		/// codec [MIME]: makes the codec parameters control for each image encoder (or the one of
		/// MIME) and prints its codec, whether it has settings and its encoder parameters.
		/// </summary>
		static int CodecCase(string[] args)
		{
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if (args.Length > 0 && codec.MimeType != args[0])
					continue;
				using (ImageTypeParameters parameters = new ImageTypeParameters(codec))
					Console.WriteLine("{0} ({1}): settings {2}, parameters {3}", parameters.Codec.CodecName, parameters.Codec.MimeType, parameters.HasSettings, parameters.Parameters == null ? "none" : parameters.Parameters.Param.Length.ToString(CultureInfo.InvariantCulture));
			}
			return 0;
		}
	}
}
