using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General;

namespace Dranefen.GlobalConfiguration
{
	public sealed partial class FileAssociationsSettings
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grpStandard = new Dranefen.GUI.GroupBox();
			this.pnlAssociations = new System.Windows.Forms.Panel();
			this.lvAssociations = new System.Windows.Forms.ListView();
			this.btnCheckAll = new Dranefen.GUI.Button();
			this.btnUncheckAll = new Dranefen.GUI.Button();
			this.grpSetDefaultIcon = new Dranefen.GUI.GroupBox();
			this.trkQtIcon = new Dranefen.GUI.HorizontalTrackBar();
			this.picIndex = new Dranefen.GUI.PictureBox();
			this.grpQtSettings = new Dranefen.GUI.GroupBox();
			this.chkAddQtContextMenu = new Dranefen.GUI.CheckBox();
			this.grpStandard.SuspendLayout();
			this.pnlAssociations.SuspendLayout();
			this.grpSetDefaultIcon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trkQtIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picIndex)).BeginInit();
			this.grpQtSettings.SuspendLayout();
			this.SuspendLayout();
			//
			// grpStandard
			//
			this.grpStandard.Controls.Add(this.pnlAssociations);
			this.grpStandard.Controls.Add(this.btnCheckAll);
			this.grpStandard.Controls.Add(this.btnUncheckAll);
			this.grpStandard.Location = new Point(8, 8);
			this.grpStandard.Name = "grpStandard";
			this.grpStandard.Size = new Size(400, 190);
			this.grpStandard.Text = "Open these image files with Dranefen";
			//
			// pnlAssociations
			//
			this.pnlAssociations.Controls.Add(this.lvAssociations);
			this.pnlAssociations.Location = new Point(8, 20);
			this.pnlAssociations.Name = "pnlAssociations";
			this.pnlAssociations.Size = new Size(290, 160);
			//
			// lvAssociations
			//
			this.lvAssociations.CheckBoxes = true;
			this.lvAssociations.Dock = DockStyle.Fill;
			this.lvAssociations.Name = "lvAssociations";
			this.lvAssociations.View = View.List;
			foreach (string extension in MainApplication.Configuration.GetSupportedImageFilesExtensions(string.Empty, string.Empty))
				this.lvAssociations.Items.Add(extension);
			this.lvAssociations.ItemChecked += new ItemCheckedEventHandler(this.lvAssociations_ItemChecked);
			//
			// btnCheckAll
			//
			this.btnCheckAll.Location = new Point(306, 20);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new Size(86, 25);
			this.btnCheckAll.Text = "Check all";
			this.btnCheckAll.Click += new EventHandler(this.btnCheckAll_Click);
			//
			// btnUncheckAll
			//
			this.btnUncheckAll.Location = new Point(306, 51);
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new Size(86, 25);
			this.btnUncheckAll.Text = "Uncheck all";
			this.btnUncheckAll.Click += new EventHandler(this.btnUncheckAll_Click);
			//
			// grpSetDefaultIcon
			//
			this.grpSetDefaultIcon.Controls.Add(this.trkQtIcon);
			this.grpSetDefaultIcon.Controls.Add(this.picIndex);
			this.grpSetDefaultIcon.Location = new Point(8, 206);
			this.grpSetDefaultIcon.Name = "grpSetDefaultIcon";
			this.grpSetDefaultIcon.Size = new Size(400, 70);
			this.grpSetDefaultIcon.Text = "Icon of the associated files";
			//
			// trkQtIcon
			//
			this.trkQtIcon.LargeChange = 1;
			this.trkQtIcon.Location = new Point(8, 20);
			this.trkQtIcon.Maximum = 4;
			this.trkQtIcon.Minimum = 1;
			this.trkQtIcon.Name = "trkQtIcon";
			this.trkQtIcon.Size = new Size(290, 45);
			this.trkQtIcon.Value = 1;
			this.trkQtIcon.ValueChanged += new EventHandler(this.trkQtIcon_ValueChanged);
			//
			// picIndex
			//
			this.picIndex.Location = new Point(330, 24);
			this.picIndex.Name = "picIndex";
			this.picIndex.Size = new Size(32, 32);
			this.picIndex.SizeMode = PictureBoxSizeMode.CenterImage;
			//
			// grpQtSettings
			//
			this.grpQtSettings.Controls.Add(this.chkAddQtContextMenu);
			this.grpQtSettings.Location = new Point(8, 284);
			this.grpQtSettings.Name = "grpQtSettings";
			this.grpQtSettings.Size = new Size(400, 50);
			this.grpQtSettings.Text = "Explorer";
			//
			// chkAddQtContextMenu
			//
			this.chkAddQtContextMenu.Location = new Point(8, 20);
			this.chkAddQtContextMenu.Name = "chkAddQtContextMenu";
			this.chkAddQtContextMenu.Size = new Size(380, 22);
			this.chkAddQtContextMenu.Text = "Add Dranefen to the context menu of files and folders";
			this.chkAddQtContextMenu.CheckedChanged += new EventHandler(this.chkAddQtContextMenu_CheckedChanged);
			//
			// FileAssociationsSettings
			//
			this.Controls.Add(this.grpStandard);
			this.Controls.Add(this.grpSetDefaultIcon);
			this.Controls.Add(this.grpQtSettings);
			this.Name = "FileAssociationsSettings";
			this.Size = new Size(416, 342);
			this.grpStandard.ResumeLayout(false);
			this.pnlAssociations.ResumeLayout(false);
			this.grpSetDefaultIcon.ResumeLayout(false);
			this.grpSetDefaultIcon.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trkQtIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picIndex)).EndInit();
			this.grpQtSettings.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
