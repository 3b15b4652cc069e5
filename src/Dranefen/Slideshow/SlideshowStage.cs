namespace Dranefen.Slideshow
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using Dranefen.General.Tween;
	using Animation;

	/// <summary>
	/// Plays slides: each enters through its start to middle states, stays its Time and leaves
	/// through its middle to end states, image and text each eased by the slide's tween types.
	/// The stage draws in its own coordinates of StageSize, scaled to the control.
	/// </summary>
	public class SlideshowStage : Control
	{
		private readonly SlideCollection slides;
		private readonly Stopwatch clock = new Stopwatch();
		private Timer timer;
		private bool allowPlaying = true;
		private EngineType engineType = EngineType.Software;
		private Brush backgroundBrush = Brushes.Black;
		private ImageFitType imageFitType = ImageFitType.Fit;
		private Size stageSize = Size.Empty;
		private int currentIndex;
		private int loadedIndex = -1;
		private Bitmap loadedImage;

		/// <summary>
		/// Raised when slides are added or removed.
		/// </summary>
		public event EventHandler SlideCountChanged;

		/// <summary>
		/// Raised when the last slide has left the stage.
		/// </summary>
		public event EventHandler Finished;

		public SlideshowStage()
		{
			slides = new SlideCollection(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// The slides, played in order.
		/// </summary>
		public SlideCollection Slides
		{
			get { return slides; }
		}

		/// <summary>
		/// Whether slides move through their transitions; without, each shows still in its middle
		/// states for its Time.
		/// </summary>
		public bool AllowPlaying
		{
			get { return allowPlaying; }
			set { allowPlaying = value; }
		}

		/// <summary>
		/// The renderer InitializeEngine prepares.
		/// </summary>
		public EngineType EngineType
		{
			get { return engineType; }
			set { engineType = value; }
		}

		/// <summary>
		/// Paints the stage behind the slides.
		/// </summary>
		public Brush BackgroundBrush
		{
			get { return backgroundBrush; }
			set { backgroundBrush = value; }
		}

		/// <summary>
		/// How images are sized on the stage.
		/// </summary>
		public ImageFitType ImageFitType
		{
			get { return imageFitType; }
			set { imageFitType = value; }
		}

		/// <summary>
		/// The size of the stage the slides are laid out on.
		/// </summary>
		public Size StageSize
		{
			get { return stageSize; }
			set { stageSize = value; }
		}

		/// <summary>
		/// The index of the slide on the stage.
		/// </summary>
		internal int CurrentIndex
		{
			get { return currentIndex; }
		}

		/// <summary>
		/// Prepares the renderer of EngineType.
		/// </summary>
		/// <exception cref="NotSupportedException">The engine cannot run here.</exception>
		public void InitializeEngine()
		{
			if (engineType != EngineType.Software)
				throw new NotSupportedException("The " + engineType + " slideshow engine is not available.");
			if (stageSize.Width <= 0 || stageSize.Height <= 0)
				stageSize = ClientSize;
			if (timer == null)
			{
				timer = new Timer();
				timer.Interval = 40;
				timer.Tick += new EventHandler(OnTimerTick);
			}
		}

		/// <summary>
		/// Called by Slides after each change.
		/// </summary>
		public void OnSlideCountChanged(object sender, EventArgs e)
		{
			if (currentIndex >= slides.Count)
				currentIndex = 0;
			if (SlideCountChanged != null)
				SlideCountChanged(sender, e);
		}

		/// <summary>
		/// Makes the slide of the image the current one.
		/// </summary>
		/// <returns>Whether a slide shows the image.</returns>
		public bool SkipTo(string imagePath)
		{
			for (int i = 0; i < slides.Count; i++)
			{
				if (string.Equals(slides[i].ImagePath, imagePath, StringComparison.OrdinalIgnoreCase))
				{
					currentIndex = i;
					clock.Reset();
					Invalidate();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Starts playing from the current slide.
		/// </summary>
		public void Play()
		{
			InitializeEngine();
			clock.Reset();
			clock.Start();
			timer.Start();
		}

		/// <summary>
		/// How long a slide stays on the stage, its transitions included.
		/// </summary>
		internal int GetDuration(Slide slide)
		{
			return allowPlaying ? slide.TransitionTime * 2 + slide.Time : slide.Time;
		}

		/// <summary>
		/// Moves on to the time given; past the current slide's end the next one starts, and past
		/// the last one Finished is raised.
		/// </summary>
		/// <returns>Whether a slide is still on the stage.</returns>
		internal bool Advance(long elapsed)
		{
			while (currentIndex < slides.Count && elapsed >= GetDuration(slides[currentIndex]))
			{
				elapsed -= GetDuration(slides[currentIndex]);
				currentIndex++;
				clock.Reset();
				clock.Start();
			}
			if (currentIndex < slides.Count)
				return true;
			if (timer != null)
				timer.Stop();
			clock.Stop();
			if (Finished != null)
				Finished(this, EventArgs.Empty);
			return false;
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			if (Advance(clock.ElapsedMilliseconds))
				Invalidate();
		}

		/// <summary>
		/// The state of an image or text at a time of its slide; null when the slide has no states.
		/// </summary>
		internal TransitionState GetState(Slide slide, TransitionState start, TransitionState middle, TransitionState end, long time)
		{
			if (middle == null || !allowPlaying)
				return middle;
			if (time < slide.TransitionTime)
				return Interpolate(start, middle, Ease(slide.StartTweenType, slide.StartTweenForce, time / (float)slide.TransitionTime));
			long leaving = time - slide.TransitionTime - slide.Time;
			if (leaving <= 0)
				return middle;
			return Interpolate(middle, end, Ease(slide.EndTweenType, slide.EndTweenForce, Math.Min(1f, leaving / (float)slide.TransitionTime)));
		}

		/// <summary>
		/// Eases the part of a transition done, from 0 to 1.
		/// </summary>
		internal static float Ease(TweenType type, short force, float part)
		{
			if (type == TweenType.Quad)
				return 1f - (float)Math.Pow(1f - part, Math.Max((short)1, force));
			return part;
		}

		private static TransitionState Interpolate(TransitionState from, TransitionState to, float part)
		{
			return new TransitionState(
				new PointF(from.RelativePosition.X + (to.RelativePosition.X - from.RelativePosition.X) * part, from.RelativePosition.Y + (to.RelativePosition.Y - from.RelativePosition.Y) * part),
				from.Zoom + (to.Zoom - from.Zoom) * part,
				from.Angle + (to.Angle - from.Angle) * part,
				(byte)(from.Alpha + (to.Alpha - from.Alpha) * part));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Size size = stageSize.Width > 0 && stageSize.Height > 0 ? stageSize : ClientSize;
			e.Graphics.ScaleTransform(ClientSize.Width / (float)Math.Max(1, size.Width), ClientSize.Height / (float)Math.Max(1, size.Height));
			Render(e.Graphics, size, clock.ElapsedMilliseconds);
		}

		/// <summary>
		/// Draws the current slide at a time of it on a stage of the size given.
		/// </summary>
		internal void Render(Graphics graphics, Size size, long time)
		{
			graphics.FillRectangle(backgroundBrush, new Rectangle(Point.Empty, size));
			if (currentIndex >= slides.Count)
				return;
			Slide slide = slides[currentIndex];
			graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;

			Bitmap image = GetImage(size);
			TransitionState state = GetState(slide, slide.imageStart, slide.imageMiddle, slide.imageEnd, time);
			if (image != null && (state == null || state.Alpha > 0))
			{
				GraphicsState saved = graphics.Save();
				Transform(graphics, state, new PointF(size.Width / 2f, size.Height / 2f), size);
				using (ImageAttributes attributes = new ImageAttributes())
				{
					ColorMatrix matrix = new ColorMatrix();
					matrix.Matrix33 = state == null ? 1f : state.Alpha / 255f;
					attributes.SetColorMatrix(matrix);
					graphics.DrawImage(image, new Rectangle(-image.Width / 2, -image.Height / 2, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
				}
				graphics.Restore(saved);
			}

			if (string.IsNullOrEmpty(slide.Text))
				return;
			state = GetState(slide, slide.textStart, slide.textMiddle, slide.textEnd, time);
			int alpha = state == null ? 255 : state.Alpha;
			if (alpha == 0)
				return;
			GraphicsState before = graphics.Save();
			Transform(graphics, state, new PointF(slide.TextRelativePosition.X * size.Width, slide.TextRelativePosition.Y * size.Height), size);
			if (slide.Shadowed)
			{
				using (Brush shadow = new SolidBrush(Color.FromArgb(slide.ShadowColor.A * alpha / 255, slide.ShadowColor)))
					graphics.DrawString(slide.Text, slide.Font, shadow, slide.ShadowOffset.X, slide.ShadowOffset.Y);
			}
			using (Brush brush = new SolidBrush(Color.FromArgb(slide.FontColor.A * alpha / 255, slide.FontColor)))
				graphics.DrawString(slide.Text, slide.Font, brush, 0, 0);
			graphics.Restore(before);
		}

		/// <summary>
		/// Moves the origin to the anchor shifted by the state's offset in stage sizes, then turns
		/// (the angle in radians) and zooms about it.
		/// </summary>
		private static void Transform(Graphics graphics, TransitionState state, PointF anchor, Size size)
		{
			if (state == null)
			{
				graphics.TranslateTransform(anchor.X, anchor.Y);
				return;
			}
			graphics.TranslateTransform(anchor.X + state.RelativePosition.X * size.Width, anchor.Y + state.RelativePosition.Y * size.Height);
			graphics.RotateTransform(state.Angle * 180f / (float)Math.PI);
			graphics.ScaleTransform(state.Zoom, state.Zoom);
		}

		/// <summary>
		/// The current slide's image, read once and sized for the stage; null when it cannot be read.
		/// </summary>
		private Bitmap GetImage(Size size)
		{
			if (loadedIndex == currentIndex)
				return loadedImage;
			if (loadedImage != null)
				loadedImage.Dispose();
			loadedImage = null;
			loadedIndex = currentIndex;
			try
			{
				using (Image source = Image.FromFile(slides[currentIndex].ImagePath))
				{
					Size fitted = GetFittedSize(source.Size, size, imageFitType);
					loadedImage = new Bitmap(Math.Max(1, fitted.Width), Math.Max(1, fitted.Height));
					using (Graphics graphics = Graphics.FromImage(loadedImage))
					{
						graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						graphics.DrawImage(source, new Rectangle(Point.Empty, loadedImage.Size));
					}
				}
			}
			catch (Exception)
			{
				// A file that is gone or no image leaves the stage empty for its time.
			}
			return loadedImage;
		}

		/// <summary>
		/// The size an image of the given size gets on a stage of the given size.
		/// </summary>
		internal static Size GetFittedSize(Size image, Size stage, ImageFitType fitType)
		{
			if (fitType == ImageFitType.Stretch)
				return stage;
			float scale = Math.Min(stage.Width / (float)image.Width, stage.Height / (float)image.Height);
			if (fitType == ImageFitType.FitLarger && scale > 1f)
				scale = 1f;
			return new Size((int)Math.Round(image.Width * scale), (int)Math.Round(image.Height * scale));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (timer != null)
					timer.Dispose();
				if (loadedImage != null)
					loadedImage.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
