/*
 * Presents the showroom panel and the file-associations page as tabs of one fixed-size dialog. OK
 * closes with DialogResult.OK after its Click handler has each page write its settings; Cancel
 * only closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GlobalConfiguration;
using Dranefen.GUI;
using Dranefen.Showroom;

namespace Dranefen.General
{
	/// <summary>
	/// The program's settings pages, the showroom's and the file associations', in one window. OK
	/// writes both pages, saves the configuration and lets the showroom apply its page; Cancel
	/// changes nothing.
	/// </summary>
	public class SettingsWindow : SkinnedForm
	{
		private TabControl tabPages;
		private ShowroomConfigurationPanel showroomPage;
		private FileAssociationsSettings fileAssociationsPage;
		private Dranefen.GUI.Button btnOK;
		private Dranefen.GUI.Button btnCancel;

		public SettingsWindow()
		{
			InitializeComponent();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The configuration is saved only after both pages have written their settings.
			showroomPage.Save();
			fileAssociationsPage.SaveSettings();
			MainApplication.Configuration.Save();
		}

		private void InitializeComponent()
		{
			this.tabPages = new TabControl();
			this.showroomPage = new ShowroomConfigurationPanel();
			this.fileAssociationsPage = new FileAssociationsSettings();
			this.btnOK = new Dranefen.GUI.Button();
			this.btnCancel = new Dranefen.GUI.Button();
			this.SuspendLayout();
			//
			// tabPages: one tab a page
			//
			this.tabPages.Location = new Point(8, 8);
			this.tabPages.Name = "tabPages";
			this.tabPages.Size = new Size(432, 436);
			this.fileAssociationsPage.Text = "File associations";
			foreach (Control page in new Control[] { this.showroomPage, this.fileAssociationsPage })
			{
				TabPage tab = new TabPage(page.Text);
				page.Dock = DockStyle.Fill;
				tab.Controls.Add(page);
				this.tabPages.TabPages.Add(tab);
			}
			//
			// btnOK, btnCancel
			//
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(284, 452);
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(364, 452);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			//
			// SettingsWindow
			//
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(448, 484);
			this.Controls.AddRange(new Control[] { this.tabPages, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.ResumeLayout(false);
		}
	}
}
