using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

namespace Dranefen.General
{
	/// <summary>
	/// Draws texts, each in its own font, colour and rectangle, with a soft shadow onto a
	/// transparent image.
	/// </summary>
	internal class Fontexer
	{
		/// <summary>
		/// The colour of the shadow under every text.
		/// </summary>
		public static Color DefaultShadowColor = Color.Black;

		/// <summary>
		/// Held while any Fontexer draws: libgdiplus cannot draw with one font on two threads at once.
		/// </summary>
		private static readonly object drawLock = new object();

		private readonly List<TextProperties> texts = new List<TextProperties>();

		/// <summary>
		/// The texts drawn by GetTextImage, in order.
		/// </summary>
		public List<TextProperties> Texts
		{
			get { return texts; }
		}

		/// <summary>
		/// Draws the texts onto a new transparent image of the size given.
		/// </summary>
		public Bitmap GetTextImage(Size size)
		{
			Bitmap image = new Bitmap(size.Width, size.Height);
			lock (drawLock)
			using (Graphics graphics = Graphics.FromImage(image))
			using (Brush shadow = new SolidBrush(DefaultShadowColor))
			{
				graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
				foreach (TextProperties text in texts)
				{
					if (string.IsNullOrEmpty(text.Text))
						continue;
					RectangleF shadowRectangle = text.Bounds;
					shadowRectangle.Offset(1, 1);
					graphics.DrawString(text.Text, text.Font, shadow, shadowRectangle, text.Format);
					using (Brush brush = new SolidBrush(text.Color))
						graphics.DrawString(text.Text, text.Font, brush, text.Bounds, text.Format);
				}
			}
			return image;
		}

		/// <summary>
		/// One text of the image: what, in which font and colour, where and how aligned.
		/// </summary>
		public class TextProperties
		{
			public TextProperties(string text, Font font, Color color, Rectangle bounds)
				: this(text, font, color, bounds, new StringFormat())
			{
			}

			public TextProperties(string text, Font font, Color color, Rectangle bounds, StringFormat format)
			{
				Text = text;
				Font = font;
				Color = color;
				Bounds = bounds;
				Format = format;
			}

			public string Text { get; private set; }

			public Font Font { get; private set; }

			public Color Color { get; private set; }

			public Rectangle Bounds { get; private set; }

			public StringFormat Format { get; private set; }
		}
	}
}
