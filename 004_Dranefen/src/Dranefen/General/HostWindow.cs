using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.Editor;
using Dranefen.GUI;

namespace Dranefen.General
{
	/// <summary>
	/// The application's main window: one application panel fills it, the basket beside it lists the
	/// images the user collected, and the status line shows details of what the panel points at.
	/// Closing it saves the configuration.
	/// </summary>
	public class HostWindow : SkinnedForm
	{
		private Control applicationPanel;
		private Panel pnlApplication;
		private ListBox lstBasket;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel lblDetails;

		public HostWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The panel that fills the window; its requests to edit an image open the image editor.
		/// </summary>
		public Control ApplicationPanel
		{
			get { return applicationPanel; }
			set
			{
				pnlApplication.Controls.Clear();
				applicationPanel = value;
				if (value != null)
				{
					value.Dock = DockStyle.Fill;
					pnlApplication.Controls.Add(value);
				}
				if (value is BaseApplicationPanel)
					((BaseApplicationPanel)value).EditRequest += new EventHandler<BitmapEventArgs>(OnEditRequest);
			}
		}

		/// <summary>
		/// Edits the image in the image editor; it returns once the editor is closed.
		/// </summary>
		private void OnEditRequest(object sender, BitmapEventArgs e)
		{
			using (ImageEditorWindow editor = new ImageEditorWindow(e.Path))
				editor.ShowDialog(this);
		}

		/// <summary>
		/// Puts the image into the basket, once.
		/// </summary>
		public void AddImageToBasket(string path)
		{
			if (!lstBasket.Items.Contains(path))
				lstBasket.Items.Add(path);
		}

		/// <summary>
		/// Lays the basket out again after images were added: the last one is brought into view.
		/// </summary>
		public void RepositionBasketImages()
		{
			if (lstBasket.Items.Count > 0)
				lstBasket.TopIndex = lstBasket.Items.Count - 1;
		}

		/// <summary>
		/// The image file changed on disk: its basket entry is shown again.
		/// </summary>
		public void UpdateBasketFile(string path)
		{
			int index = lstBasket.Items.IndexOf(path);
			if (index >= 0)
				lstBasket.Items[index] = path;
		}

		/// <summary>
		/// Shows the details in the status line.
		/// </summary>
		public void UpdateExtraDetails(string details)
		{
			lblDetails.Text = details;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			MainApplication.Configuration.Save();
			base.OnFormClosed(e);
		}

		private void InitializeComponent()
		{
			this.pnlApplication = new Panel();
			this.lstBasket = new ListBox();
			this.statusStrip = new StatusStrip();
			this.lblDetails = new ToolStripStatusLabel();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			//
			// pnlApplication
			//
			this.pnlApplication.Dock = DockStyle.Fill;
			this.pnlApplication.Name = "pnlApplication";
			//
			// lstBasket
			//
			this.lstBasket.Dock = DockStyle.Right;
			this.lstBasket.HorizontalScrollbar = true;
			this.lstBasket.IntegralHeight = false;
			this.lstBasket.Name = "lstBasket";
			this.lstBasket.Width = 220;
			//
			// statusStrip
			//
			this.statusStrip.Items.Add(this.lblDetails);
			this.statusStrip.Name = "statusStrip";
			this.lblDetails.Name = "lblDetails";
			this.lblDetails.Spring = true;
			this.lblDetails.TextAlign = ContentAlignment.MiddleLeft;
			//
			// HostWindow
			//
			this.ClientSize = new Size(1024, 700);
			this.Controls.Add(this.pnlApplication);
			this.Controls.Add(this.lstBasket);
			this.Controls.Add(this.statusStrip);
			this.Name = "HostWindow";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Dranefen";
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
