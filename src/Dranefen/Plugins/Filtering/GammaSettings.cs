/*
 * Shows three alike track bars for the red, green and blue gamma, built by one helper, and reads
 * them when Parameters is asked for. Each bar holds integers from 1 to 50 and starts at 10, which
 * map to gammas from 0.1 to 5.0 starting at 1.0.
 */
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Edits the gamma of the red, green and blue channels, in tenths from 0.1 to 5.0.
	/// </summary>
	public sealed class GammaSettings : FilterSettingsEditor
	{
		private Label redLabel;
		private HorizontalTrackBar redTrackBar;
		private Label greenLabel;
		private HorizontalTrackBar greenTrackBar;
		private Label blueLabel;
		private HorizontalTrackBar blueTrackBar;

		public GammaSettings()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Gets the gamma parameters of the chosen channel values.
		/// </summary>
		public override FilterParameters Parameters
		{
			get
			{
				// The float divisor keeps the tenths: a bar at 25 gives 2.5, not 2.
				return new GammaParameters(this.redTrackBar.Value / 10f, this.greenTrackBar.Value / 10f, this.blueTrackBar.Value / 10f);
			}
		}

		private void InitializeComponent()
		{
			this.redLabel = new Label();
			this.redTrackBar = new HorizontalTrackBar();
			this.greenLabel = new Label();
			this.greenTrackBar = new HorizontalTrackBar();
			this.blueLabel = new Label();
			this.blueTrackBar = new HorizontalTrackBar();
			this.SuspendLayout();
			this.AddTrackBar(this.redLabel, this.redTrackBar, "Red", 8);
			this.AddTrackBar(this.greenLabel, this.greenTrackBar, "Green", 74);
			this.AddTrackBar(this.blueLabel, this.blueTrackBar, "Blue", 140);
			this.Size = new System.Drawing.Size(216, 206);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The bar sits 18 pixels below its label, and the callers step top by 66 to stack the
		/// three pairs.
		/// </summary>
		private void AddTrackBar(Label label, HorizontalTrackBar trackBar, string text, int top)
		{
			label.Location = new System.Drawing.Point(8, top);
			label.Size = new System.Drawing.Size(200, 16);
			label.Text = text;
			trackBar.Location = new System.Drawing.Point(8, top + 18);
			trackBar.Size = new System.Drawing.Size(200, 45);
			trackBar.Minimum = 1;
			trackBar.Maximum = 50;
			trackBar.TickFrequency = 5;
			trackBar.Value = 10;
			this.Controls.Add(label);
			this.Controls.Add(trackBar);
		}
	}
}
