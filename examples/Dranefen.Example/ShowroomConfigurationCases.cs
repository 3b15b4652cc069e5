using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.Showroom;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// showroomconfig: shows the showroom configuration page with the saved settings in a window
		/// with OK and Cancel; OK saves them (into the application's configuration file) and the
		/// settings are printed.
		/// </summary>
		static int ShowroomConfigurationCase(string[] args)
		{
			MainApplication.Configuration = MainApplication.GlobalConfiguration.Load();
			using (var form = new Form { Text = "Showroom settings", ClientSize = new Size(400, 436) })
			using (var panel = new ShowroomConfigurationPanel())
			{
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(228, 404) };
				var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(312, 404) };
				form.Controls.AddRange(new Control[] { panel, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				AutoClose(form);
				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
				{
					panel.Save();
					MainApplication.Configuration.Save();
				}
				ShowroomConfiguration settings = ShowroomPanel.Configuration;
				Console.WriteLine("{0}: sky box {1}, fit width {2}, maximal ratio {3}, animation {4} ms, multisampling {5}, preview {6} ({7} px), slideshow background {8:X8}",
					result, settings.ShowSkyBox, settings.FitBoardsWidthToScreen, settings.MaximalBoardRatio,
					settings.AnimationDuration, settings.ShowroomMultiSampling, settings.ShowImagePreview,
					settings.ImagePreviewSize, settings.SlideshowBackgroundColor.ToArgb());
			}
			return 0;
		}
	}
}
