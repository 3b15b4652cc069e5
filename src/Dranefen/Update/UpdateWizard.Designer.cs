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
			this.pageChecking = new HostedPanel();
			this.pageUpdating = new HostedPanel();
			this.pageResult = new HostedPanel();
			this.errorPanel = new HostedPanel();
			this.finishedPanel = new HostedPanel();
			this.columnType = new ColumnHeader();
			this.columnDetails = new ColumnHeader();
			this.label1 = new Label();
			this.label2 = new Label();
			this.panelAdvancedOptions = new Panel();
			this.finalVersionsOnlyCheckBox = new Dranefen.GUI.CheckBox();
			this.betaNotePanel = new Panel();
			this.label10 = new Label();
			this.panel4 = new Panel();
			this.label19 = new Label();
			this.labelCreditText = new Label();
			this.label14 = new Label();
			this.inlineHelpLabel = new Label();
			this.label6 = new Label();
			this.installedVersionLabel = new Label();
			this.label7 = new Label();
			this.newVersionLabel = new Label();
			this.updateDetailsLabel = new Label();
			this.showChangesLinkLabel = new LinkLabel();
			this.changesPanel = new Panel();
			this.listViewChanges = new ListView();
			this.clickNextLabel = new Label();
			this.fullSetupPanel = new Panel();
			this.labelDownloadPageSteps1 = new Label();
			this.labelDownloadPageSteps2 = new Label();
			this.directDownloadLinkLabel = new LinkLabel();
			this.labelDownloadPageSteps3 = new Label();
			this.label8 = new Label();
			this.labelFileProgress = new Label();
			this.progressBarFile = new Dranefen.GUI.ProgressBar();
			this.label9 = new Label();
			this.progressBarTotal = new Dranefen.GUI.ProgressBar();
			this.label16 = new Label();
			this.resultPanelsHost = new PanelsHost();
			this.labelHeader = new Label();
			this.labelMessage = new Label();
			this.downloadPageLinkLabel = new LinkLabel();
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
			// finalVersionsOnlyCheckBox
			//
			this.finalVersionsOnlyCheckBox.Location = new Point(8, 8);
			this.finalVersionsOnlyCheckBox.Name = "finalVersionsOnlyCheckBox";
			this.finalVersionsOnlyCheckBox.Size = new Size(460, 24);
			this.finalVersionsOnlyCheckBox.Text = "Look for final versions only";
			this.finalVersionsOnlyCheckBox.CheckedChanged += new EventHandler(this.finalVersionsOnlyCheckBox_CheckedChanged);
			this.panelAdvancedOptions.Controls.Add(this.finalVersionsOnlyCheckBox);
			//
			// betaNotePanel
			//
			this.betaNotePanel.Location = new Point(8, 36);
			this.betaNotePanel.Name = "betaNotePanel";
			this.betaNotePanel.Size = new Size(460, 60);
			this.panelAdvancedOptions.Controls.Add(this.betaNotePanel);
			//
			// label10
			//
			this.label10.Location = new Point(0, 0);
			this.label10.Name = "label10";
			this.label10.Size = new Size(460, 56);
			this.label10.Text = "Beta versions are offered too. They may still hold errors that the final versions will not.";
			this.betaNotePanel.Controls.Add(this.label10);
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
			this.pageChecking.Controls.Add(this.label14);
			//
			// inlineHelpLabel
			//
			this.inlineHelpLabel.Location = new Point(0, 28);
			this.inlineHelpLabel.Name = "inlineHelpLabel";
			this.inlineHelpLabel.Size = new Size(480, 36);
			this.inlineHelpLabel.Text = "This may take a moment.";
			this.pageChecking.Controls.Add(this.inlineHelpLabel);
			//
			// label6
			//
			this.label6.Location = new Point(0, 0);
			this.label6.Name = "label6";
			this.label6.Size = new Size(140, 20);
			this.label6.Text = "Installed version:";
			this.defaultPanel2.Controls.Add(this.label6);
			//
			// installedVersionLabel
			//
			this.installedVersionLabel.Location = new Point(150, 0);
			this.installedVersionLabel.Name = "installedVersionLabel";
			this.installedVersionLabel.Size = new Size(330, 20);
			this.defaultPanel2.Controls.Add(this.installedVersionLabel);
			//
			// label7
			//
			this.label7.Location = new Point(0, 22);
			this.label7.Name = "label7";
			this.label7.Size = new Size(140, 20);
			this.label7.Text = "New version:";
			this.defaultPanel2.Controls.Add(this.label7);
			//
			// newVersionLabel
			//
			this.newVersionLabel.Location = new Point(150, 22);
			this.newVersionLabel.Name = "newVersionLabel";
			this.newVersionLabel.Size = new Size(330, 20);
			this.defaultPanel2.Controls.Add(this.newVersionLabel);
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
			// changesPanel
			//
			this.changesPanel.Location = new Point(0, 92);
			this.changesPanel.Name = "changesPanel";
			this.changesPanel.Size = new Size(480, 130);
			this.defaultPanel2.Controls.Add(this.changesPanel);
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
			this.changesPanel.Controls.Add(this.listViewChanges);
			//
			// clickNextLabel
			//
			this.clickNextLabel.Location = new Point(0, 230);
			this.clickNextLabel.Name = "clickNextLabel";
			this.clickNextLabel.Size = new Size(480, 20);
			this.clickNextLabel.Text = "Click Next to install the new version.";
			this.defaultPanel2.Controls.Add(this.clickNextLabel);
			//
			// fullSetupPanel
			//
			this.fullSetupPanel.Location = new Point(0, 230);
			this.fullSetupPanel.Name = "fullSetupPanel";
			this.fullSetupPanel.Size = new Size(480, 80);
			this.fullSetupPanel.Visible = false;
			this.defaultPanel2.Controls.Add(this.fullSetupPanel);
			//
			// labelDownloadPageSteps1
			//
			this.labelDownloadPageSteps1.Location = new Point(0, 0);
			this.labelDownloadPageSteps1.Name = "labelDownloadPageSteps1";
			this.labelDownloadPageSteps1.Size = new Size(480, 20);
			this.labelDownloadPageSteps1.Text = "This version is too old to be updated.";
			this.fullSetupPanel.Controls.Add(this.labelDownloadPageSteps1);
			//
			// labelDownloadPageSteps2
			//
			this.labelDownloadPageSteps2.Location = new Point(0, 20);
			this.labelDownloadPageSteps2.Name = "labelDownloadPageSteps2";
			this.labelDownloadPageSteps2.Size = new Size(480, 20);
			this.labelDownloadPageSteps2.Text = "Download the full setup of the new version from:";
			this.fullSetupPanel.Controls.Add(this.labelDownloadPageSteps2);
			//
			// directDownloadLinkLabel
			//
			this.directDownloadLinkLabel.Location = new Point(0, 40);
			this.directDownloadLinkLabel.Name = "directDownloadLinkLabel";
			this.directDownloadLinkLabel.Size = new Size(480, 20);
			this.directDownloadLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.downloadLink_Click);
			this.fullSetupPanel.Controls.Add(this.directDownloadLinkLabel);
			//
			// labelDownloadPageSteps3
			//
			this.labelDownloadPageSteps3.Location = new Point(0, 60);
			this.labelDownloadPageSteps3.Name = "labelDownloadPageSteps3";
			this.labelDownloadPageSteps3.Size = new Size(480, 20);
			this.labelDownloadPageSteps3.Text = "and install it over this version.";
			this.fullSetupPanel.Controls.Add(this.labelDownloadPageSteps3);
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
			// resultPanelsHost
			//
			this.resultPanelsHost.Location = new Point(0, 0);
			this.resultPanelsHost.Name = "resultPanelsHost";
			this.resultPanelsHost.Size = new Size(480, 300);
			this.resultPanelsHost.Dock = DockStyle.Fill;
			this.pageResult.Controls.Add(this.resultPanelsHost);
			//
			// labelHeader
			//
			this.labelHeader.Location = new Point(0, 0);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new Size(480, 20);
			this.labelHeader.Text = "Details:";
			this.errorPanel.Controls.Add(this.labelHeader);
			//
			// labelMessage
			//
			this.labelMessage.Location = new Point(0, 24);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new Size(480, 110);
			this.errorPanel.Controls.Add(this.labelMessage);
			//
			// downloadPageLinkLabel
			//
			this.downloadPageLinkLabel.Location = new Point(0, 140);
			this.downloadPageLinkLabel.Name = "downloadPageLinkLabel";
			this.downloadPageLinkLabel.Size = new Size(480, 20);
			this.errorPanel.Controls.Add(this.downloadPageLinkLabel);
			//
			// label17
			//
			this.label17.Location = new Point(0, 0);
			this.label17.Name = "label17";
			this.label17.Size = new Size(480, 20);
			this.label17.Text = "The update has been prepared.";
			this.finishedPanel.Controls.Add(this.label17);
			//
			// label18
			//
			this.label18.Location = new Point(0, 24);
			this.label18.Name = "label18";
			this.label18.Size = new Size(480, 20);
			this.label18.Text = "Click Finish to close the wizard.";
			this.finishedPanel.Controls.Add(this.label18);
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
			this.pageChecking.Name = "pageChecking";
			this.pageChecking.Text = "Checking for Updates";
			this.PanelsHost.Controls.Add(this.pageChecking);
			this.pageUpdating.Name = "pageUpdating";
			this.pageUpdating.Text = "Updating";
			this.PanelsHost.Controls.Add(this.pageUpdating);
			this.pageResult.Name = "pageResult";
			this.PanelsHost.Controls.Add(this.pageResult);
			this.PanelsHost.Controls.SetChildIndex(this.defaultPanel1, 0);
			this.PanelsHost.Controls.SetChildIndex(this.pageChecking, 1);
			this.PanelsHost.Controls.SetChildIndex(this.defaultPanel2, 2);
			this.PanelsHost.Controls.SetChildIndex(this.pageUpdating, 3);
			this.PanelsHost.Controls.SetChildIndex(this.pageResult, 4);
			this.PanelsHost.SelectedPanelChanged += new EventHandler<PanelsHost.HostedPanelEventArgs>(this.PanelsHost_SelectedPanelChanged);
			this.errorPanel.Name = "errorPanel";
			this.resultPanelsHost.Controls.Add(this.errorPanel);
			this.finishedPanel.Name = "finishedPanel";
			this.resultPanelsHost.Controls.Add(this.finishedPanel);
			//
			// UpdateWizard
			//
			this.Name = "UpdateWizard";
			this.ResumeLayout(false);
		}
	}
}
