/*
 * Builds a motion-blur kernel from the two track bars: each read of Parameters makes a square
 * array, sets a weight of 1 on every cell of a line through the centre, and wraps the array as
 * custom convolution parameters.
 */
using System;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Edits the kernel of the custom convolution filter as a motion blur: equal weights along a
	/// line of the chosen distance and angle through the centre.
	/// </summary>
	public sealed class MotionBlurSettings : FilterSettingsEditor
	{
		private Label distanceLabel;
		private HorizontalTrackBar distanceTrackBar;
		private Label angleLabel;
		private HorizontalTrackBar angleTrackBar;

		public MotionBlurSettings()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Gets the convolution parameters of the chosen motion blur.
		/// </summary>
		public override FilterParameters Parameters
		{
			get
			{
				int distance = this.distanceTrackBar.Value;
				// An odd side keeps a centre cell: distance 3 gives a 7×7 array of 49 cells.
				int side = distance * 2 + 1;
				float[] array = new float[side * side];
				double radians = this.angleTrackBar.Value * Math.PI / 180.0;
				for (int t = -distance; t <= distance; t++)
				{
					int x = distance + (int)Math.Round(t * Math.Cos(radians));
					// y is subtracted because rows grow downward; at 0 degrees row 3 fills cells 0
					// to 6, at 90 the middle column fills.
					int y = distance - (int)Math.Round(t * Math.Sin(radians));
					// Rounding can put two steps on one cell, and assigning rather than adding
					// keeps every weight equal.
					array[y * side + x] = 1f;
				}
				return new CustomConvolutionParameters(ConvolutionMatrix.CreateMatrix(array, side, side, 0f));
			}
		}

		private void InitializeComponent()
		{
			this.distanceLabel = new Label();
			this.distanceTrackBar = new HorizontalTrackBar();
			this.angleLabel = new Label();
			this.angleTrackBar = new HorizontalTrackBar();
			this.SuspendLayout();
			this.distanceLabel.Location = new System.Drawing.Point(8, 8);
			this.distanceLabel.Size = new System.Drawing.Size(200, 16);
			this.distanceLabel.Text = "Distance";
			this.distanceTrackBar.Location = new System.Drawing.Point(8, 26);
			this.distanceTrackBar.Size = new System.Drawing.Size(200, 45);
			this.distanceTrackBar.Minimum = 1;
			this.distanceTrackBar.Maximum = 20;
			this.distanceTrackBar.Value = 3;
			this.angleLabel.Location = new System.Drawing.Point(8, 74);
			this.angleLabel.Size = new System.Drawing.Size(200, 16);
			this.angleLabel.Text = "Angle";
			this.angleTrackBar.Location = new System.Drawing.Point(8, 92);
			this.angleTrackBar.Size = new System.Drawing.Size(200, 45);
			this.angleTrackBar.Maximum = 359;
			this.angleTrackBar.TickFrequency = 45;
			this.Controls.Add(this.distanceLabel);
			this.Controls.Add(this.distanceTrackBar);
			this.Controls.Add(this.angleLabel);
			this.Controls.Add(this.angleTrackBar);
			this.Size = new System.Drawing.Size(216, 140);
			this.ResumeLayout(false);
		}
	}
}
