using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.Update
{
	public sealed partial class UpdateWizard
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.defaultPanel4 = new HostedPanel();
			this.pageUpdating = new HostedPanel();
			this.pageDownloading = new HostedPanel();
			this.defaultPanel3 = new HostedPanel();
			this.pageChanges = new HostedPanel();
			this.columnType = new ColumnHeader();
			this.columnDetails = new ColumnHeader();
			this.label1 = new Label();
			this.label2 = new Label();
			this.panelAdvancedOptions = new Panel();
			this.pageUpdatesCheckBox = new Dranefen.GUI.CheckBox();
			this.panel2 = new Panel();
			this.label10 = new Label();
			this.panel4 = new Panel();
			this.label19 = new Label();
			this.labelCreditText = new Label();
			this.label14 = new Label();
			this.inlineHelpLabel = new Label();
			this.label6 = new Label();
			this.updateRequiredLabel = new Label();
			this.label7 = new Label();
			this.updateInstalledLabel = new Label();
			this.updateDetailsLabel = new Label();
			this.showChangesLinkLabel = new LinkLabel();
			this.panel1 = new Panel();
			this.listViewChanges = new ListView();
			this.label5 = new Label();
			this.panel3 = new Panel();
			this.labelDownloadPageSteps1 = new Label();
			this.labelDownloadPageSteps2 = new Label();
			this.linkLabel1 = new LinkLabel();
			this.labelDownloadPageSteps3 = new Label();
			this.label8 = new Label();
			this.labelFileProgress = new Label();
			this.progressBarFile = new Dranefen.GUI.ProgressBar();
			this.label9 = new Label();
			this.progressBarTotal = new Dranefen.GUI.ProgressBar();
			this.label16 = new Label();
			this.panelsHost = new PanelsHost();
			this.labelHeader = new Label();
			this.labelMessage = new Label();
			this.linkLabel = new LinkLabel();
			this.label17 = new Label();
			this.label18 = new Label();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.Location = new Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(480, 36);
			this.label1.Text = "This wizard looks for a newer version of the program on the update server and installs it.";
			this.defaultPanel1.Controls.Add(this.label1);
			//
			// label2
			//
			this.label2.Location = new Point(0, 40);
			this.label2.Name = "label2";
			this.label2.Size = new Size(480, 20);
			this.label2.Text = "Click Next to look for updates.";
			this.defaultPanel1.Controls.Add(this.label2);
			//
			// panelAdvancedOptions
			//
			this.panelAdvancedOptions.Location = new Point(0, 70);
			this.panelAdvancedOptions.Name = "panelAdvancedOptions";
			this.panelAdvancedOptions.Size = new Size(480, 110);
			this.defaultPanel1.Controls.Add(this.panelAdvancedOptions);
			//
			// pageUpdatesCheckBox
			//
			this.pageUpdatesCheckBox.Location = new Point(8, 8);
			this.pageUpdatesCheckBox.Name = "pageUpdatesCheckBox";
			this.pageUpdatesCheckBox.Size = new Size(460, 24);
			this.pageUpdatesCheckBox.Text = "Look for final versions only";
			this.pageUpdatesCheckBox.CheckedChanged += new EventHandler(this.pageUpdatesCheckBox_CheckedChanged);
			this.panelAdvancedOptions.Controls.Add(this.pageUpdatesCheckBox);
			//
			// panel2
			//
			this.panel2.Location = new Point(8, 36);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(460, 60);
			this.panelAdvancedOptions.Controls.Add(this.panel2);
			//
			// label10
			//
			this.label10.Location = new Point(0, 0);
			this.label10.Name = "label10";
			this.label10.Size = new Size(460, 56);
			this.label10.Text = "Beta versions are offered too. They may still hold errors that the final versions will not.";
			this.panel2.Controls.Add(this.label10);
			//
			// panel4
			//
			this.panel4.Location = new Point(0, 200);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(480, 60);
			this.defaultPanel1.Controls.Add(this.panel4);
			//
			// label19
			//
			this.label19.Location = new Point(0, 0);
			this.label19.Name = "label19";
			this.label19.Size = new Size(480, 20);
			this.label19.Text = "Update server:";
			this.panel4.Controls.Add(this.label19);
			//
			// labelCreditText
			//
			this.labelCreditText.Location = new Point(0, 22);
			this.labelCreditText.Name = "labelCreditText";
			this.labelCreditText.Size = new Size(480, 36);
			this.labelCreditText.Text = "The versions and their files come from the update server set for this program.";
			this.panel4.Controls.Add(this.labelCreditText);
			//
			// label14
			//
			this.label14.Location = new Point(0, 0);
			this.label14.Name = "label14";
			this.label14.Size = new Size(480, 20);
			this.label14.Text = "Looking for updates on the update server...";
			this.defaultPanel4.Controls.Add(this.label14);
			//
			// inlineHelpLabel
			//
			this.inlineHelpLabel.Location = new Point(0, 28);
			this.inlineHelpLabel.Name = "inlineHelpLabel";
			this.inlineHelpLabel.Size = new Size(480, 36);
			this.inlineHelpLabel.Text = "This may take a moment.";
			this.defaultPanel4.Controls.Add(this.inlineHelpLabel);
			//
			// label6
			//
			this.label6.Location = new Point(0, 0);
			this.label6.Name = "label6";
			this.label6.Size = new Size(140, 20);
			this.label6.Text = "Installed version:";
			this.defaultPanel2.Controls.Add(this.label6);
			//
			// updateRequiredLabel
			//
			this.updateRequiredLabel.Location = new Point(150, 0);
			this.updateRequiredLabel.Name = "updateRequiredLabel";
			this.updateRequiredLabel.Size = new Size(330, 20);
			this.defaultPanel2.Controls.Add(this.updateRequiredLabel);
			//
			// label7
			//
			this.label7.Location = new Point(0, 22);
			this.label7.Name = "label7";
			this.label7.Size = new Size(140, 20);
			this.label7.Text = "New version:";
			this.defaultPanel2.Controls.Add(this.label7);
			//
			// updateInstalledLabel
			//
			this.updateInstalledLabel.Location = new Point(150, 22);
			this.updateInstalledLabel.Name = "updateInstalledLabel";
			this.updateInstalledLabel.Size = new Size(330, 20);
			this.defaultPanel2.Controls.Add(this.updateInstalledLabel);
			//
			// updateDetailsLabel
			//
			this.updateDetailsLabel.Location = new Point(0, 48);
			this.updateDetailsLabel.Name = "updateDetailsLabel";
			this.updateDetailsLabel.Size = new Size(480, 20);
			this.updateDetailsLabel.Text = "The new version brings these changes:";
			this.defaultPanel2.Controls.Add(this.updateDetailsLabel);
			//
			// showChangesLinkLabel
			//
			this.showChangesLinkLabel.Location = new Point(0, 70);
			this.showChangesLinkLabel.Name = "showChangesLinkLabel";
			this.showChangesLinkLabel.Size = new Size(480, 20);
			this.showChangesLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_Click);
			this.defaultPanel2.Controls.Add(this.showChangesLinkLabel);
			//
			// panel1
			//
			this.panel1.Location = new Point(0, 92);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(480, 130);
			this.defaultPanel2.Controls.Add(this.panel1);
			//
			// listViewChanges
			//
			this.listViewChanges.Location = new Point(0, 0);
			this.listViewChanges.Name = "listViewChanges";
			this.listViewChanges.Size = new Size(480, 130);
			this.listViewChanges.Columns.AddRange(new ColumnHeader[] { this.columnType, this.columnDetails });
			this.listViewChanges.Dock = DockStyle.Fill;
			this.listViewChanges.FullRowSelect = true;
			this.listViewChanges.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.listViewChanges.View = View.Details;
			this.panel1.Controls.Add(this.listViewChanges);
			//
			// label5
			//
			this.label5.Location = new Point(0, 230);
			this.label5.Name = "label5";
			this.label5.Size = new Size(480, 20);
			this.label5.Text = "Click Next to install the new version.";
			this.defaultPanel2.Controls.Add(this.label5);
			//
			// panel3
			//
			this.panel3.Location = new Point(0, 230);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(480, 80);
			this.panel3.Visible = false;
			this.defaultPanel2.Controls.Add(this.panel3);
			//
			// labelDownloadPageSteps1
			//
			this.labelDownloadPageSteps1.Location = new Point(0, 0);
			this.labelDownloadPageSteps1.Name = "labelDownloadPageSteps1";
			this.labelDownloadPageSteps1.Size = new Size(480, 20);
			this.labelDownloadPageSteps1.Text = "This version is too old to be updated.";
			this.panel3.Controls.Add(this.labelDownloadPageSteps1);
			//
			// labelDownloadPageSteps2
			//
			this.labelDownloadPageSteps2.Location = new Point(0, 20);
			this.labelDownloadPageSteps2.Name = "labelDownloadPageSteps2";
			this.labelDownloadPageSteps2.Size = new Size(480, 20);
			this.labelDownloadPageSteps2.Text = "Download the full setup of the new version from:";
			this.panel3.Controls.Add(this.labelDownloadPageSteps2);
			//
			// linkLabel1
			//
			this.linkLabel1.Location = new Point(0, 40);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new Size(480, 20);
			this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.downloadLink_Click);
			this.panel3.Controls.Add(this.linkLabel1);
			//
			// labelDownloadPageSteps3
			//
			this.labelDownloadPageSteps3.Location = new Point(0, 60);
			this.labelDownloadPageSteps3.Name = "labelDownloadPageSteps3";
			this.labelDownloadPageSteps3.Size = new Size(480, 20);
			this.labelDownloadPageSteps3.Text = "and install it over this version.";
			this.panel3.Controls.Add(this.labelDownloadPageSteps3);
			//
			// label8
			//
			this.label8.Location = new Point(0, 0);
			this.label8.Name = "label8";
			this.label8.Size = new Size(480, 20);
			this.label8.Text = "The new version is being installed.";
			this.pageUpdating.Controls.Add(this.label8);
			//
			// labelFileProgress
			//
			this.labelFileProgress.Location = new Point(0, 28);
			this.labelFileProgress.Name = "labelFileProgress";
			this.labelFileProgress.Size = new Size(480, 20);
			this.pageUpdating.Controls.Add(this.labelFileProgress);
			//
			// progressBarFile
			//
			this.progressBarFile.Location = new Point(0, 50);
			this.progressBarFile.Name = "progressBarFile";
			this.progressBarFile.Size = new Size(480, 20);
			this.pageUpdating.Controls.Add(this.progressBarFile);
			//
			// label9
			//
			this.label9.Location = new Point(0, 80);
			this.label9.Name = "label9";
			this.label9.Size = new Size(480, 20);
			this.pageUpdating.Controls.Add(this.label9);
			//
			// progressBarTotal
			//
			this.progressBarTotal.Location = new Point(0, 102);
			this.progressBarTotal.Name = "progressBarTotal";
			this.progressBarTotal.Size = new Size(480, 20);
			this.pageUpdating.Controls.Add(this.progressBarTotal);
			//
			// label16
			//
			this.label16.Location = new Point(0, 134);
			this.label16.Name = "label16";
			this.label16.Size = new Size(480, 36);
			this.label16.Text = "The pending-actions processor puts the files in place once this program has closed.";
			this.pageUpdating.Controls.Add(this.label16);
			//
			// panelsHost
			//
			this.panelsHost.Location = new Point(0, 0);
			this.panelsHost.Name = "panelsHost";
			this.panelsHost.Size = new Size(480, 300);
			this.panelsHost.Dock = DockStyle.Fill;
			this.pageDownloading.Controls.Add(this.panelsHost);
			//
			// labelHeader
			//
			this.labelHeader.Location = new Point(0, 0);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new Size(480, 20);
			this.labelHeader.Text = "Details:";
			this.defaultPanel3.Controls.Add(this.labelHeader);
			//
			// labelMessage
			//
			this.labelMessage.Location = new Point(0, 24);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new Size(480, 110);
			this.defaultPanel3.Controls.Add(this.labelMessage);
			//
			// linkLabel
			//
			this.linkLabel.Location = new Point(0, 140);
			this.linkLabel.Name = "linkLabel";
			this.linkLabel.Size = new Size(480, 20);
			this.defaultPanel3.Controls.Add(this.linkLabel);
			//
			// label17
			//
			this.label17.Location = new Point(0, 0);
			this.label17.Name = "label17";
			this.label17.Size = new Size(480, 20);
			this.label17.Text = "The update has been prepared.";
			this.pageChanges.Controls.Add(this.label17);
			//
			// label18
			//
			this.label18.Location = new Point(0, 24);
			this.label18.Name = "label18";
			this.label18.Size = new Size(480, 20);
			this.label18.Text = "Click Finish to close the wizard.";
			this.pageChanges.Controls.Add(this.label18);
			//
			// columnType, columnDetails
			//
			this.columnType.Text = "Type";
			this.columnType.Width = 100;
			this.columnDetails.Text = "Details";
			this.columnDetails.Width = 360;
			//
			// pages
			//
			this.defaultPanel1.Text = "Welcome";
			this.defaultPanel2.Text = "Update Available";
			this.defaultPanel4.Name = "defaultPanel4";
			this.defaultPanel4.Text = "Checking for Updates";
			this.PanelsHost.Controls.Add(this.defaultPanel4);
			this.pageUpdating.Name = "pageUpdating";
			this.pageUpdating.Text = "Updating";
			this.PanelsHost.Controls.Add(this.pageUpdating);
			this.pageDownloading.Name = "pageDownloading";
			this.PanelsHost.Controls.Add(this.pageDownloading);
			this.PanelsHost.Controls.SetChildIndex(this.defaultPanel1, 0);
			this.PanelsHost.Controls.SetChildIndex(this.defaultPanel4, 1);
			this.PanelsHost.Controls.SetChildIndex(this.defaultPanel2, 2);
			this.PanelsHost.Controls.SetChildIndex(this.pageUpdating, 3);
			this.PanelsHost.Controls.SetChildIndex(this.pageDownloading, 4);
			this.PanelsHost.SelectedPanelChanged += new EventHandler<PanelsHost.HostedPanelEventArgs>(this.PanelsHost_HostedPanelClosing);
			this.defaultPanel3.Name = "defaultPanel3";
			this.panelsHost.Controls.Add(this.defaultPanel3);
			this.pageChanges.Name = "pageChanges";
			this.panelsHost.Controls.Add(this.pageChanges);
			//
			// UpdateWizard
			//
			this.Name = "UpdateWizard";
			this.ResumeLayout(false);
		}
	}
}
