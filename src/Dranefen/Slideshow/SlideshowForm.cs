namespace Dranefen.Slideshow
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Dranefen.GUI;

	/// <summary>
	/// The window of a slideshow: its stage fills it; it closes when the last slide has left or
	/// on Escape.
	/// </summary>
	public class SlideshowForm : SkinnedForm
	{
		private SlideshowStage stage;

		public SlideshowForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The stage that plays the slides.
		/// </summary>
		public SlideshowStage Stage
		{
			get { return stage; }
		}

		/// <summary>
		/// Ties the stage to the window before playing: the window closes when the show ends.
		/// </summary>
		public void AttachStage()
		{
			stage.Finished -= new EventHandler(OnStageFinished);
			stage.Finished += new EventHandler(OnStageFinished);
		}

		/// <summary>
		/// Shows the slideshow until it ends, over the whole screen when asked.
		/// </summary>
		public DialogResult ShowSlideshow(IWin32Window owner, bool fullScreen)
		{
			if (fullScreen)
			{
				FormBorderStyle = FormBorderStyle.None;
				StartPosition = FormStartPosition.Manual;
				Bounds = Screen.PrimaryScreen.Bounds;
				TopMost = true;
			}
			return ShowDialog(owner);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				Close();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void OnStageFinished(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.stage = new SlideshowStage();
			this.SuspendLayout();
			// 
			// stage
			// 
			this.stage.Dock = DockStyle.Fill;
			this.stage.Name = "stage";
			// 
			// SlideshowForm
			// 
			this.BackColor = Color.Black;
			this.ClientSize = new Size(800, 600);
			this.Controls.Add(this.stage);
			this.KeyPreview = true;
			this.Name = "SlideshowForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Slideshow";
			this.ResumeLayout(false);
		}
	}
}
