/*
 * Turns two track bars into emboss parameters: a radius from 1 to 10 starting at 1, and an angle
 * up to 359 starting at 45.
 */
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Edits the radius and the angle of the emboss filter.
	/// </summary>
	public sealed class EmbossSettings : FilterSettingsEditor
	{
		private Label radiusLabel;
		private HorizontalTrackBar radiusTrackBar;
		private Label angleLabel;
		private HorizontalTrackBar angleTrackBar;

		public EmbossSettings()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Gets the emboss parameters of the chosen radius and angle.
		/// </summary>
		public override FilterParameters Parameters
		{
			get
			{
				// A new object is built on each read, so it holds the positions of the bars at
				// that moment.
				return new EmbossParameters(this.radiusTrackBar.Value, this.angleTrackBar.Value);
			}
		}

		private void InitializeComponent()
		{
			this.radiusLabel = new Label();
			this.radiusTrackBar = new HorizontalTrackBar();
			this.angleLabel = new Label();
			this.angleTrackBar = new HorizontalTrackBar();
			this.SuspendLayout();
			this.radiusLabel.Location = new System.Drawing.Point(8, 8);
			this.radiusLabel.Size = new System.Drawing.Size(200, 16);
			this.radiusLabel.Text = "Radius";
			this.radiusTrackBar.Location = new System.Drawing.Point(8, 26);
			this.radiusTrackBar.Size = new System.Drawing.Size(200, 45);
			this.radiusTrackBar.Minimum = 1;
			this.radiusTrackBar.Maximum = 10;
			this.radiusTrackBar.Value = 1;
			this.angleLabel.Location = new System.Drawing.Point(8, 74);
			this.angleLabel.Size = new System.Drawing.Size(200, 16);
			this.angleLabel.Text = "Angle";
			this.angleTrackBar.Location = new System.Drawing.Point(8, 92);
			this.angleTrackBar.Size = new System.Drawing.Size(200, 45);
			this.angleTrackBar.Maximum = 359;
			this.angleTrackBar.TickFrequency = 45;
			this.angleTrackBar.Value = 45;
			this.Controls.Add(this.radiusLabel);
			this.Controls.Add(this.radiusTrackBar);
			this.Controls.Add(this.angleLabel);
			this.Controls.Add(this.angleTrackBar);
			this.Size = new System.Drawing.Size(216, 140);
			this.ResumeLayout(false);
		}
	}
}
