using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// colordialog [AARRGGBB] [opaque]: opens the colour dialog on the colour given, without
		/// alpha controls when "opaque" is given; prints the answer and the colour picked.
		/// </summary>
		static int ColorDialogCase(string[] args)
		{
			using (var dialog = new Dranefen.GUI.Dialogs.ColorDialog())
			{
				if (args.Length > 0 && args[0] != "opaque")
					dialog.Color = Color.FromArgb(int.Parse(args[0], NumberStyles.HexNumber));
				if (Array.IndexOf(args, "opaque") >= 0)
					dialog.AllowColorTransparency = false;
				AutoClose(dialog);
				DialogResult result = dialog.ShowDialog();
				Console.WriteLine("{0} {1:X8} hue {2:0.#} saturation {3:0.##} brightness {4:0.##}",
					result, dialog.Color.ToArgb(), dialog.Hue, dialog.Saturation, dialog.Brightness);
			}
			return 0;
		}

		/// <summary>
		/// inputdialog: asks for a text and prints the answer and the text returned.
		/// </summary>
		static int InputDialogCase(string[] args)
		{
			using (var dialog = new Dranefen.GUI.Dialogs.InputDialog())
			{
				AutoClose(dialog);
				DialogResult result = dialog.ShowDialog();
				Console.WriteLine("{0} \"{1}\"", result, dialog.GetResult());
			}
			return 0;
		}

		/// <summary>
		/// For runs without a user: DRANEFEN_EXAMPLE_AUTOCLOSE=ok|cancel answers the dialog two
		/// seconds after it shows, after putting DRANEFEN_EXAMPLE_TEXT into the focused text box and
		/// saving a picture of the screen to DRANEFEN_EXAMPLE_SCREENSHOT.
		/// </summary>
		static void AutoClose(Form form)
		{
			string answer = Environment.GetEnvironmentVariable("DRANEFEN_EXAMPLE_AUTOCLOSE");
			if (string.IsNullOrEmpty(answer))
				return;
			var timer = new Timer { Interval = 1000 };
			int ticks = 0;
			timer.Tick += delegate
			{
				string typed = Environment.GetEnvironmentVariable("DRANEFEN_EXAMPLE_TEXT");
				string screenshot = Environment.GetEnvironmentVariable("DRANEFEN_EXAMPLE_SCREENSHOT");
				// Without a window manager no window is active for SendKeys, so the text goes
				// straight into the box that has the focus.
				if (++ticks == 1 && !string.IsNullOrEmpty(typed) && form.ActiveControl is TextBoxBase)
					form.ActiveControl.Text = typed;
				if (ticks < 2)
					return;
				timer.Stop();
				if (!string.IsNullOrEmpty(screenshot))
				{
					Rectangle screen = Screen.PrimaryScreen.Bounds;
					using (var bitmap = new Bitmap(screen.Width, screen.Height))
					{
						using (Graphics graphics = Graphics.FromImage(bitmap))
							graphics.CopyFromScreen(0, 0, 0, 0, screen.Size);
						bitmap.Save(screenshot, System.Drawing.Imaging.ImageFormat.Png);
					}
				}
				if (answer == "ok")
					form.AcceptButton.PerformClick();
				else
					form.Close();
			};
			form.Shown += delegate { timer.Start(); };
		}
	}
}
