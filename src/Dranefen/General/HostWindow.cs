using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.Editor;
using Dranefen.GUI;
using Dranefen.Update;

namespace Dranefen.General
{
	/// <summary>
	/// The application's main window: one application panel fills it, the basket beside it lists the
	/// images the user collected, and the status line shows details of what the panel points at; its
	/// menu opens the settings and the update wizard. Closing it saves the configuration.
	/// </summary>
	public class HostWindow : SkinnedForm
	{
		private Control applicationPanel;
		private Panel pnlApplication;
		private ListBox lstBasket;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel lblDetails;
		private MenuStrip menuStrip;
		private ToolStripMenuItem toolsMenuItem;
		private ToolStripMenuItem settingsMenuItem;
		private ToolStripMenuItem checkForUpdatesMenuItem;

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

		private void settingsMenuItem_Click(object sender, EventArgs e)
		{
			using (SettingsWindow settings = new SettingsWindow())
				settings.ShowDialog(this);
		}

		// The update wizard for this program: its folder, main module, name and version
		private void checkForUpdatesMenuItem_Click(object sender, EventArgs e)
		{
			Assembly program = typeof(MainApplication).Assembly;
			using (UpdateWizard wizard = new UpdateWizard(new ApplicationLocations(Path.GetDirectoryName(program.Location), program.Location),
				new UpdateServerDetails(MainApplication.Configuration.UpdateServerAddress), program.GetName().Name,
				new SerializableVersion(program.GetName().Version.ToString()), ReleaseStage.Final, true))
				wizard.ShowDialog(this);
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
			this.menuStrip = new MenuStrip();
			this.toolsMenuItem = new ToolStripMenuItem();
			this.settingsMenuItem = new ToolStripMenuItem();
			this.checkForUpdatesMenuItem = new ToolStripMenuItem();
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
			// menuStrip: Tools with the settings and the update check
			//
			this.menuStrip.Items.Add(this.toolsMenuItem);
			this.menuStrip.Name = "menuStrip";
			this.toolsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.settingsMenuItem, this.checkForUpdatesMenuItem });
			this.toolsMenuItem.Name = "toolsMenuItem";
			this.toolsMenuItem.Text = "&Tools";
			this.settingsMenuItem.Name = "settingsMenuItem";
			this.settingsMenuItem.Text = "&Settings...";
			this.settingsMenuItem.Click += new EventHandler(this.settingsMenuItem_Click);
			this.checkForUpdatesMenuItem.Name = "checkForUpdatesMenuItem";
			this.checkForUpdatesMenuItem.Text = "Check for &Updates...";
			this.checkForUpdatesMenuItem.Click += new EventHandler(this.checkForUpdatesMenuItem_Click);
			//
			// HostWindow
			//
			this.ClientSize = new Size(1200, 700);
			this.Controls.Add(this.pnlApplication);
			this.Controls.Add(this.lstBasket);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.menuStrip);
			this.MainMenuStrip = this.menuStrip;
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
