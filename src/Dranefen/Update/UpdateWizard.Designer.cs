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
			this.welcomeLabel = new Label();
			this.clickNextToCheckLabel = new Label();
			this.panelAdvancedOptions = new Panel();
			this.finalVersionsOnlyCheckBox = new Dranefen.GUI.CheckBox();
			this.betaNotePanel = new Panel();
			this.betaNoteLabel = new Label();
			this.updateServerPanel = new Panel();
			this.updateServerCaptionLabel = new Label();
			this.updateServerNoteLabel = new Label();
			this.checkingLabel = new Label();
			this.inlineHelpLabel = new Label();
			this.installedVersionCaptionLabel = new Label();
			this.installedVersionLabel = new Label();
			this.newVersionCaptionLabel = new Label();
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
			this.installingLabel = new Label();
			this.labelFileProgress = new Label();
			this.progressBarFile = new Dranefen.GUI.ProgressBar();
			this.downloadProgressLabel = new Label();
			this.progressBarTotal = new Dranefen.GUI.ProgressBar();
			this.pendingActionsNoteLabel = new Label();
			this.resultPanelsHost = new PanelsHost();
			this.labelHeader = new Label();
			this.labelMessage = new Label();
			this.downloadPageLinkLabel = new LinkLabel();
			this.updatePreparedLabel = new Label();
			this.clickFinishLabel = new Label();
			this.SuspendLayout();
			//
			// welcomeLabel
			//
			this.welcomeLabel.Location = new Point(0, 0);
			this.welcomeLabel.Name = "welcomeLabel";
			this.welcomeLabel.Size = new Size(480, 36);
			this.welcomeLabel.Text = "This wizard looks for a newer version of the program on the update server and installs it.";
			this.defaultPanel1.Controls.Add(this.welcomeLabel);
			//
			// clickNextToCheckLabel
			//
			this.clickNextToCheckLabel.Location = new Point(0, 40);
			this.clickNextToCheckLabel.Name = "clickNextToCheckLabel";
			this.clickNextToCheckLabel.Size = new Size(480, 20);
			this.clickNextToCheckLabel.Text = "Click Next to look for updates.";
			this.defaultPanel1.Controls.Add(this.clickNextToCheckLabel);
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
			// betaNoteLabel
			//
			this.betaNoteLabel.Location = new Point(0, 0);
			this.betaNoteLabel.Name = "betaNoteLabel";
			this.betaNoteLabel.Size = new Size(460, 56);
			this.betaNoteLabel.Text = "Beta versions are offered too. They may still hold errors that the final versions will not.";
			this.betaNotePanel.Controls.Add(this.betaNoteLabel);
			//
			// updateServerPanel
			//
			this.updateServerPanel.Location = new Point(0, 200);
			this.updateServerPanel.Name = "updateServerPanel";
			this.updateServerPanel.Size = new Size(480, 60);
			this.defaultPanel1.Controls.Add(this.updateServerPanel);
			//
			// updateServerCaptionLabel
			//
			this.updateServerCaptionLabel.Location = new Point(0, 0);
			this.updateServerCaptionLabel.Name = "updateServerCaptionLabel";
			this.updateServerCaptionLabel.Size = new Size(480, 20);
			this.updateServerCaptionLabel.Text = "Update server:";
			this.updateServerPanel.Controls.Add(this.updateServerCaptionLabel);
			//
			// updateServerNoteLabel
			//
			this.updateServerNoteLabel.Location = new Point(0, 22);
			this.updateServerNoteLabel.Name = "updateServerNoteLabel";
			this.updateServerNoteLabel.Size = new Size(480, 36);
			this.updateServerNoteLabel.Text = "The versions and their files come from the update server set for this program.";
			this.updateServerPanel.Controls.Add(this.updateServerNoteLabel);
			//
			// checkingLabel
			//
			this.checkingLabel.Location = new Point(0, 0);
			this.checkingLabel.Name = "checkingLabel";
			this.checkingLabel.Size = new Size(480, 20);
			this.checkingLabel.Text = "Looking for updates on the update server...";
			this.pageChecking.Controls.Add(this.checkingLabel);
			//
			// inlineHelpLabel
			//
			this.inlineHelpLabel.Location = new Point(0, 28);
			this.inlineHelpLabel.Name = "inlineHelpLabel";
			this.inlineHelpLabel.Size = new Size(480, 36);
			this.inlineHelpLabel.Text = "This may take a moment.";
			this.pageChecking.Controls.Add(this.inlineHelpLabel);
			//
			// installedVersionCaptionLabel
			//
			this.installedVersionCaptionLabel.Location = new Point(0, 0);
			this.installedVersionCaptionLabel.Name = "installedVersionCaptionLabel";
			this.installedVersionCaptionLabel.Size = new Size(140, 20);
			this.installedVersionCaptionLabel.Text = "Installed version:";
			this.defaultPanel2.Controls.Add(this.installedVersionCaptionLabel);
			//
			// installedVersionLabel
			//
			this.installedVersionLabel.Location = new Point(150, 0);
			this.installedVersionLabel.Name = "installedVersionLabel";
			this.installedVersionLabel.Size = new Size(330, 20);
			this.defaultPanel2.Controls.Add(this.installedVersionLabel);
			//
			// newVersionCaptionLabel
			//
			this.newVersionCaptionLabel.Location = new Point(0, 22);
			this.newVersionCaptionLabel.Name = "newVersionCaptionLabel";
			this.newVersionCaptionLabel.Size = new Size(140, 20);
			this.newVersionCaptionLabel.Text = "New version:";
			this.defaultPanel2.Controls.Add(this.newVersionCaptionLabel);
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
			this.showChangesLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.showChangesLinkLabel_LinkClicked);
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
			// installingLabel
			//
			this.installingLabel.Location = new Point(0, 0);
			this.installingLabel.Name = "installingLabel";
			this.installingLabel.Size = new Size(480, 20);
			this.installingLabel.Text = "The new version is being installed.";
			this.pageUpdating.Controls.Add(this.installingLabel);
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
			// downloadProgressLabel
			//
			this.downloadProgressLabel.Location = new Point(0, 80);
			this.downloadProgressLabel.Name = "downloadProgressLabel";
			this.downloadProgressLabel.Size = new Size(480, 20);
			this.pageUpdating.Controls.Add(this.downloadProgressLabel);
			//
			// progressBarTotal
			//
			this.progressBarTotal.Location = new Point(0, 102);
			this.progressBarTotal.Name = "progressBarTotal";
			this.progressBarTotal.Size = new Size(480, 20);
			this.pageUpdating.Controls.Add(this.progressBarTotal);
			//
			// pendingActionsNoteLabel
			//
			this.pendingActionsNoteLabel.Location = new Point(0, 134);
			this.pendingActionsNoteLabel.Name = "pendingActionsNoteLabel";
			this.pendingActionsNoteLabel.Size = new Size(480, 36);
			this.pendingActionsNoteLabel.Text = "The pending-actions processor puts the files in place once this program has closed.";
			this.pageUpdating.Controls.Add(this.pendingActionsNoteLabel);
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
			// updatePreparedLabel
			//
			this.updatePreparedLabel.Location = new Point(0, 0);
			this.updatePreparedLabel.Name = "updatePreparedLabel";
			this.updatePreparedLabel.Size = new Size(480, 20);
			this.updatePreparedLabel.Text = "The update has been prepared.";
			this.finishedPanel.Controls.Add(this.updatePreparedLabel);
			//
			// clickFinishLabel
			//
			this.clickFinishLabel.Location = new Point(0, 24);
			this.clickFinishLabel.Name = "clickFinishLabel";
			this.clickFinishLabel.Size = new Size(480, 20);
			this.clickFinishLabel.Text = "Click Finish to close the wizard.";
			this.finishedPanel.Controls.Add(this.clickFinishLabel);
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
