using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dranefen.General;

namespace Dranefen.GUI
{
	/// <summary>
	/// A horizontal colour strip with a marker: clicking or dragging on it picks a location and
	/// raises ColorPicked. The strip shows a gradient through the palette colours.
	/// </summary>
	public class ColorPicker : Control
	{
		private Color[] palette = new Color[] { Color.Black, Color.White };
		private Point pickedLocation;

		/// <summary>
		/// Raised when the user or PickColor picks a location.
		/// </summary>
		public event EventHandler ColorPicked;

		public ColorPicker()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		/// <summary>
		/// The colours of the gradient, spread evenly from left to right.
		/// </summary>
		public Color[] Palette
		{
			get
			{
				return palette;
			}
			set
			{
				palette = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Where the marker stands; setting it moves the marker without raising ColorPicked.
		/// </summary>
		public Point PickedLocation
		{
			get
			{
				return pickedLocation;
			}
			set
			{
				pickedLocation = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Moves the marker to the location, kept inside the strip, and raises ColorPicked.
		/// </summary>
		public void PickColor(Point location)
		{
			int x = Math.Max(0, Math.Min(Width - 1, location.X));
			int y = Math.Max(0, Math.Min(Height - 1, location.Y));
			PickedLocation = new Point(x, y);

			if(ColorPicked != null)
			{
				ColorPicked(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Shows saturation 0 to 1 for the hue (degrees) and brightness (0 to 1).
		/// </summary>
		public void SetColorSaturationPalette(float hue, float brightness)
		{
			Palette = new Color[] { fromHSV(hue, 0f, brightness), fromHSV(hue, 1f, brightness) };
		}

		/// <summary>
		/// Shows brightness 0 to 1 for the hue (degrees) and saturation (0 to 1).
		/// </summary>
		public void SetColorBrightnessPalette(float hue, float saturation)
		{
			Palette = new Color[] { fromHSV(hue, saturation, 0f), fromHSV(hue, saturation, 1f) };
		}

		private static Color fromHSV(float hue, float saturation, float brightness)
		{
			byte r = 0, g = 0, b = 0;
			Imaging.HSVtoRGB(hue, saturation, brightness, ref r, ref g, ref b);
			return Color.FromArgb(r, g, b);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(e.Button == MouseButtons.Left)
			{
				PickColor(e.Location);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if(e.Button == MouseButtons.Left)
			{
				PickColor(e.Location);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle bounds = ClientRectangle;
			if(bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}

			e.Graphics.Clear(Color.White);
			using(LinearGradientBrush brush = new LinearGradientBrush(bounds, palette[0], palette[palette.Length - 1], LinearGradientMode.Horizontal))
			{
				if(palette.Length > 2)
				{
					ColorBlend blend = new ColorBlend(palette.Length);
					for(int i = 0; i < palette.Length; i++)
					{
						blend.Colors[i] = palette[i];
						blend.Positions[i] = (float)i / (palette.Length - 1);
					}
					brush.InterpolationColors = blend;
				}
				e.Graphics.FillRectangle(brush, bounds);
			}

			int x = pickedLocation.X;
			e.Graphics.DrawLine(Pens.Black, x, 0, x, bounds.Height);
			e.Graphics.DrawRectangle(Pens.White, x - 2, 0, 4, bounds.Height - 1);
			e.Graphics.DrawRectangle(Pens.Gray, 0, 0, bounds.Width - 1, bounds.Height - 1);

			base.OnPaint(e);
		}
	}
}
