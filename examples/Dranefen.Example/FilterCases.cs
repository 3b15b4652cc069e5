using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Dranefen.ImageIO.Exif;
using Dranefen.ImageIO.Filtering;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// filter emboss|convolve|gamma IN OUT [THREADS]: applies the filter through a FilterProcessor
		/// on IN and saves the result to OUT as PNG.
		/// </summary>
		static int FilterCase(string[] files)
		{
			FilteringPluginBase filter;
			FilterParameters parameters = null;
			switch (files[0])
			{
				case "emboss": filter = new EmbossFilter(); break;
				case "gamma": filter = new GammaFilter(); parameters = new GammaParameters(2f, 2f, 2f); break;
				default:
					filter = new CustomConvolutionFilter();
					float[] kernel = { 1, 2, 1, 2, 4, 2, 1, 2, 1 };
					parameters = new CustomConvolutionParameters(ConvolutionMatrix.CreateMatrix(kernel, 3, 3, 0f));
					break;
			}
			using (FilterProcessor processor = new FilterProcessor(files[1]))
			{
				processor.TotalThreads = files.Length > 3 ? int.Parse(files[3]) : 2;
				processor.EnableMultiThreadingOnWait = true;
				processor.FilterCompleted += delegate { Console.WriteLine("completed"); };
				Color before = processor.Bitmap.GetPixel(1, 1);
				processor.Apply(filter, parameters, true);
				Console.WriteLine("{0} on {1}x{2} with {3} threads: pixel (1,1) {4} -> {5}", filter.Name, processor.Bitmap.Width, processor.Bitmap.Height, processor.TotalThreads, before, processor.Bitmap.GetPixel(1, 1));
				processor.Bitmap.Save(files[2], ImageFormat.Png);
			}
			Console.WriteLine("saved " + files[2]);
			return 0;
		}

		/// <summary>
		/// exif JPEG [ARTIST]: prints the Exif make, model, artist and date of a JPEG; with ARTIST it
		/// sets the artist on the image first.
		/// </summary>
		static int ExifCase(string[] files)
		{
			using (Image image = Image.FromFile(files[0]))
			{
				ExifEditor editor = new ExifEditor(image);
				if (files.Length > 1)
					editor.SetProperty(2, (int)EXIFIDCodes.Artist, Encoding.ASCII.GetBytes(files[1] + "\0"));
				Console.WriteLine("make: " + editor.GetPropertyString(EXIFIDCodes.EquipMake));
				Console.WriteLine("model: " + editor.GetPropertyString(EXIFIDCodes.EquipModel));
				Console.WriteLine("artist: " + editor.GetPropertyString(EXIFIDCodes.Artist));
				Console.WriteLine("comment: " + editor.GetPropertyString(EXIFIDCodes.UserComment));
				string date = editor.GetRawPropertyString(EXIFIDCodes.DateTimeOriginal);
				Console.WriteLine("taken: " + (date == null ? "-" : ExifEditor.ConvertToDateTime(date).ToString("u")));
			}
			return 0;
		}
	}
}
