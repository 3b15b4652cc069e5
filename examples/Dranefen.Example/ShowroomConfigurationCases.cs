using System;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.Showroom;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// showroomconfig: shows the program's settings window (the showroom and file associations
		/// pages) with the saved settings; OK saves them (into the application's configuration file)
		/// and the showroom settings are printed.
		/// </summary>
		static int ShowroomConfigurationCase(string[] args)
		{
			MainApplication.Configuration = MainApplication.GlobalConfiguration.Load();
			using (var form = new SettingsWindow())
			{
				AutoClose(form);
				DialogResult result = form.ShowDialog();
				ShowroomConfiguration settings = ShowroomPanel.Configuration;
				Console.WriteLine("{0}: sky box {1}, fit width {2}, maximal ratio {3}, animation {4} ms, multisampling {5}, preview {6} ({7} px), slideshow background {8:X8}, background {9:X8}, twin icons {10} ({11})",
					result, settings.ShowSkyBox, settings.FitBoardsWidthToScreen, settings.MaximalBoardRatio,
					settings.AnimationDuration, settings.ShowroomMultiSampling, settings.ShowImagePreview,
					settings.ImagePreviewSize, settings.SlideshowBackgroundColor.ToArgb(),
					settings.ShowroomBackgroundColor.ToArgb(), settings.DrawTwinStatusIcons, settings.TwinStatusIconsCorner);
			}
			return 0;
		}
	}
}
