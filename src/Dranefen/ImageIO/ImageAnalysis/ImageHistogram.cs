namespace Dranefen.ImageIO.ImageAnalysis
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Control that draws image histogran.
	/// </summary>
	public partial class ImageHistogram : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Blue channel histogram chechbox.
		/// </summary>
		private CheckBox blueChannelCheckBox;

		/// <summary>
		/// Green channel histogram chechbox.
		/// </summary>
		private CheckBox greenChannelCheckBox;

		/// <summary>
		/// Red channel histogram chechbox.
		/// </summary>
		private CheckBox redChannelCheckBox;

		/// <summary>
		/// Common histogram chechbox.
		/// </summary>
		private CheckBox commonHistogramCheckBox;

		/// <summary>
		/// Backing image.
		/// </summary>
		private Bitmap backingImage;

		/// <summary>
		/// Probability histogram.
		/// </summary>
		private double[,] probabilityHistogram;

		/// <summary>
		/// Count histogram.
		/// </summary>
		private long[,] countHistogram;

		/// <summary>
		/// Max value.
		/// </summary>
		private long[] maxValue;

		/// <summary>
		/// Max count.
		/// </summary>
		private long[] maxCount;

		/// <summary>
		/// Min value.
		/// </summary>
		private long[] minValue;

		/// <summary>
		/// Min count.
		/// </summary>
		private long[] minCount;

		/// <summary>
		/// Auxiliary pixel counter.
		/// </summary>
		private long pixelCounter;

		/// <summary>
		/// Total pixels.
		/// </summary>
		private long totalPixels;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageHistogram"/> class.
		/// </summary>
		public ImageHistogram()
		{
			// This call is required by the Windows Form Designer.
			this.InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageHistogram"/> class.
		/// </summary>
		/// <param name="sourceImage">Source image for analysis.</param>
		public ImageHistogram(Bitmap sourceImage)
		{
			// This call is required by the Windows Form Designer.
			this.InitializeComponent();

			// Load and analyse source image.
			this.LoadFromImage(sourceImage);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The backing bitmap is released with the designer components.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (this.backingImage != null)
				{
					this.backingImage.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets array of probabilities.
		/// </summary>
		public double[,] ProbabilityHistogram
		{
			// The arrays are returned directly, so callers share and can alter the control's data.
			get { return (this.probabilityHistogram); }
		}

		/// <summary>
		/// Gets array of pixel counts.
		/// </summary>
		public long[,] CountHistogram
		{
			get { return (this.countHistogram); }
		}

		/// <summary>
		/// Gets array of max values.
		/// </summary>
		public long[] MaxValue
		{
			get { return (this.maxValue); }
		}

		/// <summary>
		/// Gets array of maximum counts.
		/// </summary>
		public long[] MaxCount
		{
			get { return (this.maxCount); }
		}

		/// <summary>
		/// Gets array of min values.
		/// </summary>
		public long[] MinValue
		{
			get { return (this.minValue); }
		}

		/// <summary>
		/// Gets array of minimal counts.
		/// </summary>
		public long[] MinCount
		{
			get { return (this.minCount); }
		}

		/// <summary>
		/// Gets number of total pixels analysed. 
		/// </summary>
		public long TotalPixels
		{
			get { return (this.totalPixels); }
		}

		/// <summary>
		/// Loads image and makes analysis.
		/// </summary>
		/// <param name="sourceImage">Source image for analysis.</param>
		public void LoadFromImage(Bitmap sourceImage)
		{
			// Width times Height is computed in int before widening to long, so the product
			// overflows for images above about two billion pixels. A null sourceImage throws here
			// before any state changes.
			this.totalPixels = sourceImage.Width * sourceImage.Height;
			// Analysis must finish before drawing, because drawing reads maxCount and
			// countHistogram for the selected channels.
			this.Analyse(sourceImage);

			// Draw histogram.
			this.Draw();

			// Update control on screen.
			this.Invalidate();
		}

		/// <summary>
		/// Counts the pixels of each value for the combined channel 0 (the pixel intensity) and
		/// red, green, blue 1 to 3, and finds each channel's probabilities, the lowest and highest
		/// value that occurs and the lowest and highest count of an occurring value.
		/// </summary>
		/// <param name="sourceImage">Source image for analysis.</param>
		private unsafe void Analyse(Bitmap sourceImage)
		{
			this.countHistogram = new long[4, 256];
			this.probabilityHistogram = new double[4, 256];
			this.maxValue = new long[4];
			this.maxCount = new long[4];
			this.minValue = new long[4];
			this.minCount = new long[4];
			this.pixelCounter = 0;

			System.Drawing.Imaging.BitmapData data = sourceImage.LockBits(
				new Rectangle(0, 0, sourceImage.Width, sourceImage.Height),
				System.Drawing.Imaging.ImageLockMode.ReadOnly,
				System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			for (int y = 0; y < data.Height; y++)
			{
				byte* pixel = (byte*)data.Scan0 + y * data.Stride;
				for (int x = 0; x < data.Width; x++, pixel += 4)
				{
					// Memory order of a 32bpp ARGB pixel is blue, green, red, alpha.
					this.countHistogram[0, Dranefen.General.Imaging.GetPixelIntensity(pixel[2], pixel[1], pixel[0])]++;
					this.countHistogram[1, pixel[2]]++;
					this.countHistogram[2, pixel[1]]++;
					this.countHistogram[3, pixel[0]]++;
					this.pixelCounter++;
				}
			}
			sourceImage.UnlockBits(data);

			for (int channel = 0; channel < 4; channel++)
			{
				this.minValue[channel] = -1;
				this.minCount[channel] = long.MaxValue;
				for (int i = 0; i < 256; i++)
				{
					long count = this.countHistogram[channel, i];
					this.probabilityHistogram[channel, i] = (double)count / this.pixelCounter;
					if (count == 0)
					{
						continue;
					}
					if (this.minValue[channel] < 0)
					{
						this.minValue[channel] = i;
					}
					this.maxValue[channel] = i;
					this.maxCount[channel] = Math.Max(this.maxCount[channel], count);
					this.minCount[channel] = Math.Min(this.minCount[channel], count);
				}
			}
		}

		/// <summary>
		/// Called on painting.
		/// </summary>
		/// <param name="e">Paint arguments.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Before any image is loaded there is no backing bitmap and only the base painting
			// runs. The 256x256 bitmap is stretched to the control's current size.
			if (this.backingImage != null)
			{
				e.Graphics.DrawImage(
					this.backingImage,
					new Rectangle(0, 0, this.Width, this.Height),
					new Rectangle(0, 0, this.backingImage.Width, this.backingImage.Height),
					GraphicsUnit.Pixel);
			}

			// Paint it, too
			base.OnPaint(e);
		}

		/// <summary>
		/// Draws image histogram.
		/// </summary>
		private void Draw()
		{
			// Before any image is loaded there is nothing to draw (a box ticked then).
			if (this.countHistogram == null)
			{
				return;
			}

			// If histogram has been already drawn - destroy it.
			if (this.backingImage != null)
			{
				// The previous bitmap is disposed before replacement so each redraw does not leave
				// a GDI+ bitmap behind.
				this.backingImage.Dispose();
			}

			// Dispose it.
			this.backingImage = null;

			// Create a new bitmap for drawing.
			this.backingImage = new Bitmap(256, 256, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			// Create graphics; it is released also when drawing a channel fails.
			using (Graphics graph = Graphics.FromImage(this.backingImage))
			{
				// Fill image with white color.
				graph.Clear(Color.White);

				// Draw common histogram.
				if (this.commonHistogramCheckBox.Checked)
				{
					// Channel index 0 is the combined curve and 1 to 3 are red, green and blue. Later
					// channels are painted over earlier ones with partial alpha, so this order decides
					// which colour shows on top.
					this.DrawSingleChannelHistogram(graph, 0);
				}

				// Draw red channel histogram.
				if (this.redChannelCheckBox.Checked)
				{
					this.DrawSingleChannelHistogram(graph, 1);
				}

				// Draw green channel histogram.
				if (this.greenChannelCheckBox.Checked)
				{
					this.DrawSingleChannelHistogram(graph, 2);
				}

				// Draw blue channel histogram.
				if (this.blueChannelCheckBox.Checked)
				{
					this.DrawSingleChannelHistogram(graph, 3);
				}
			}
		}

		/// <summary>
		/// Draws histogram for one channel.
		/// </summary>
		/// <param name="graph">Graphics to paint on.</param>
		/// <param name="channel">Channel index to paint.</param>
		private void DrawSingleChannelHistogram(Graphics graph, int channel)
		{
			Color histogramColor = Color.Empty;

			// Select drawing color.
			switch (channel)
			{
				case 0:
					// Alpha 192 keeps overlapping channel curves partly visible through each
					// other.
					histogramColor = Color.FromArgb(192, Color.Black);
					break;

				case 1:
					histogramColor = Color.FromArgb(192, Color.Red);
					break;

				case 2:
					histogramColor = Color.FromArgb(192, Color.Green);
					break;

				case 3:
					histogramColor = Color.FromArgb(192, Color.Blue);
					break;
			}

			// Calculate the vertical scale.
			float yScale = (float)this.backingImage.Height / this.maxCount[channel];

			// Calculate the horizontal scale.
			float xScale = this.backingImage.Width / 256f;

			// Each bar spans from the previous bar's right border to its own, so bar i covers
			// bin i. With the 256-wide bitmap xScale is 1, giving bars one pixel wide.
			int nextX = 0;

			// Draw all rectangles, with one brush.
			using (SolidBrush brush = new SolidBrush(histogramColor))
			{
				for (int i = 0; i < 256; i++)
				{
					// Calculate X coord of the right border.
					int x = (int)((i + 1) * xScale);

					// Calculate Y coord of the top border.
					int y = (int)(this.countHistogram[channel, i] * yScale);

					// Beginning sample index.
					int sampleStart = nextX;

					// Ending sample coor (which is equal to beginning of next sample).
					nextX = x;

					// Draw this data sample.
					graph.FillRectangle(
						brush,
						Rectangle.FromLTRB(sampleStart, this.backingImage.Height - y, x, this.backingImage.Height));
				}
			}
		}

		/// <summary>
		/// Called when "common" checkbox value changes.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnCommonCheckBoxChanged(object sender, EventArgs e)
		{
			// Recalculate histogram.
			this.Draw();

			// Redraw the control.
			this.Invalidate();
		}

		/// <summary>
		/// Called when single-channel checkboxes value changes.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnOtherCheckBoxChanged(object sender, EventArgs e)
		{
			// Redraw the control.
			this.Draw();
			this.Invalidate();
		}
	}
}
