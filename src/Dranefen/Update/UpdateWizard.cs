/*
 * Runs a wizard form that checks an update server for a newer product version, shows its changes,
 * and then runs the update on a background thread while reporting progress. Page changes in the
 * hosted panels trigger the work: entering the checking page queries the server, or reuses
 * versions given to the constructor, and entering the updating page builds an UpdatePlan, wires an
 * UpdateThreadManager's events and queues its Run on a ThreadQueueManager. The worker raises
 * events off the UI thread, so each handler re-invokes itself on the UI thread before touching
 * controls. Errors become pages, and item or command failures become Abort/Retry/Ignore prompts
 * whose answer is written back into the event arguments.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.General.Forms;
using Dranefen.General.Threading;
using Dranefen.GUI;

namespace Dranefen.Update
{
	public sealed partial class UpdateWizard : WizardBase
	{
		/// <summary>
		/// Designer container; Dispose releases it before deferring to the base form.
		/// </summary>
		private IContainer components;

		private Label welcomeLabel;

		private Label clickNextToCheckLabel;

		private Panel changesPanel;

		private LinkLabel showChangesLinkLabel;

		private Label newVersionLabel;

		private Label clickNextLabel;

		private Label installedVersionCaptionLabel;

		private HostedPanel pageUpdating;

		private HostedPanel pageResult;

		private Label newVersionCaptionLabel;

		private Label installingLabel;

		private Label downloadProgressLabel;

		private Dranefen.GUI.ProgressBar progressBarFile;

		private Dranefen.GUI.ProgressBar progressBarTotal;

		private Label labelFileProgress;

		private Panel panelAdvancedOptions;

		private Dranefen.GUI.CheckBox finalVersionsOnlyCheckBox;

		private ListView listViewChanges;

		private ColumnHeader columnType;

		private ColumnHeader columnDetails;

		private Label betaNoteLabel;

		private Label installedVersionLabel;

		private Label updateDetailsLabel;

		private Panel betaNotePanel;

		private Label labelDownloadPageSteps3;

		private Label labelDownloadPageSteps2;

		private Label labelDownloadPageSteps1;

		private Panel fullSetupPanel;

		private Label updateServerNoteLabel;

		private LinkLabel directDownloadLinkLabel;

		private PanelsHost resultPanelsHost;

		private HostedPanel finishedPanel;

		private HostedPanel errorPanel;

		private Label labelMessage;

		private Label labelHeader;

		private LinkLabel downloadPageLinkLabel;

		private HostedPanel pageChecking;

		private Label checkingLabel;

		private Label inlineHelpLabel;

		private Label pendingActionsNoteLabel;

		private Label updatePreparedLabel;

		private Label clickFinishLabel;

		private Panel updateServerPanel;

		private Label updateServerCaptionLabel;

		/// <summary>
		/// Queue that runs RunUpdateThread off the UI thread; one instance lives as long as the
		/// form, and each StartUpdate enqueues another job on it.
		/// </summary>
		private ThreadQueueManager manager = new ThreadQueueManager(1);

		/// <summary>
		/// Created afresh by SetupThreadManager for each update run; it stays null until the first
		/// run starts, which OnFormClosing allows for.
		/// </summary>
		private UpdateThreadManager threadManager;

		/// <summary>
		/// Set directly by the first constructor, or filled from the server by
		/// ShowCheckingForUpdatesPage when the second constructor was used; StartUpdate, the
		/// failure page and the download link read it.
		/// </summary>
		private ProductVersion currentVersion;

		private ProductVersion targetVersion;

		/// <summary>
		/// Name, version and stage used to query the server and to build the installed-version
		/// text; both constructors fill them, the first by copying from currentVersion.
		/// </summary>
		private SerializableVersion updateProductVersion;

		private ReleaseStage updateProductStage;

		private string updateProductName;

		/// <summary>
		/// When true, a Failed event closes the form instead of showing the failure page; the
		/// snapshot failure handler clears it.
		/// </summary>
		private bool updateProcessRecoveryMode;

		/// <summary>
		/// True only when the wizard must fetch version details itself; the second constructor sets
		/// it, and OnLoad then runs the check at once.
		/// </summary>
		private bool updateProductRetrievalNeeded = true;

		private ApplicationLocations applicationLocations;

		/// <summary>
		/// Passed to the UpdateThreadManager, and also decides whether
		/// UpdateProcess_ApplicationClosing shows its notice.
		/// </summary>
		private bool launchApplicationOnUpdate;

		/// <summary>
		/// Checked first in OnLoad; when set, the form closes before any precondition check or
		/// server query.
		/// </summary>
		private bool closeRequested;

		private UpdateServerDetails serverDetails;

		/// <summary>
		/// Starts from versions that are already known, so no server lookup is needed. It throws
		/// before storing anything when the two versions are equal, since there is nothing to
		/// update. The updateProduct fields are copied from currentVersion so the installed-version
		/// label is built the same way as in the other constructor.
		/// </summary>
		public UpdateWizard(ApplicationLocations applicationLocations, UpdateServerDetails serverDetails, ProductVersion currentVersion, ProductVersion targetVersion, bool restartAfterUpdate)
		{
			this.InitializeComponent();
			// The mapping is inverted: the configuration holds whether non-final versions are
			// wanted, while the checkbox holds whether only final ones are.
			this.finalVersionsOnlyCheckBox.Checked = !MainApplication.Configuration.CheckForNonFinalVersions;
			if (currentVersion.Equals(targetVersion))
			{
				throw new Exception("Product versions match.");
			}
			this.launchApplicationOnUpdate = restartAfterUpdate;
			this.applicationLocations = applicationLocations;
			this.currentVersion = currentVersion;
			this.targetVersion = targetVersion;
			this.serverDetails = serverDetails;
			this.updateProductName = this.currentVersion.ProductName;
			this.updateProductVersion = this.currentVersion.Version;
			this.updateProductStage = this.currentVersion.Stage;
			this.updateProductRetrievalNeeded = false;
			this.SetWindowTitlePattern(currentVersion.ProductName);
			this.installedVersionLabel.Text = this.GetDescriptiveVersionPattern(this.updateProductVersion, this.updateProductStage);
		}

		/// <summary>
		/// Starts from only a product name, version and stage. currentVersion and targetVersion
		/// stay null until ShowCheckingForUpdatesPage asks the server, which OnLoad triggers
		/// because updateProductRetrievalNeeded is set here.
		/// </summary>
		public UpdateWizard(ApplicationLocations applicationLocations, UpdateServerDetails serverDetails, string productName, SerializableVersion currentVersion, ReleaseStage currentStage, bool restartAfterUpdate)
		{
			this.InitializeComponent();
			this.finalVersionsOnlyCheckBox.Checked = !MainApplication.Configuration.CheckForNonFinalVersions;
			this.launchApplicationOnUpdate = restartAfterUpdate;
			this.applicationLocations = applicationLocations;
			this.updateProductVersion = currentVersion;
			this.serverDetails = serverDetails;
			this.updateProductName = productName;
			this.updateProductStage = currentStage;
			this.updateProductRetrievalNeeded = true;
			this.SetWindowTitlePattern(productName);
			this.installedVersionLabel.Text = this.GetDescriptiveVersionPattern(currentVersion, currentStage);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a version's display text; the pattern from TextCodec receives the version string
		/// as argument 0 and the stage name as argument 1.
		/// </summary>
		private string GetDescriptiveVersionPattern(SerializableVersion version, ReleaseStage stage)
		{
			return string.Format(TextCodec.DecodeBase64("ewAwAH0AIAB7ADEAfQA="), version.ToString(), stage.ToString());
		}

		/// <summary>
		/// Sets the form caption from a TextCodec pattern whose single argument is the product
		/// name.
		/// </summary>
		private void SetWindowTitlePattern(string productName)
		{
			base.Text = string.Format(TextCodec.DecodeBase64("ewAwAH0AIABVAHAAZABhAHQAZQAgAFcAaQB6AGEAcgBkAA=="), productName);
		}

		/// <summary>
		/// Navigation is turned off first so the user cannot leave the updating page once the run
		/// is queued. The thread manager must be set up before the thread is enqueued, because
		/// RunUpdateThread calls Run on it and every handler has to be subscribed before events are
		/// raised.
		/// </summary>
		private void StartUpdate()
		{
			this.NavigationEnabled = false;
			UpdatePlan plan = new UpdatePlan(this.applicationLocations, this.currentVersion, this.targetVersion);
			this.SetupThreadManager(plan);
			this.EnqueueUpdateThread();
		}

		/// <summary>
		/// Resolves the current and target versions and picks what to show next. Nothing newer, or
		/// a thrown exception, leads to the error page. Otherwise the confirmation page appears,
		/// with Next enabled only if the installed version meets the target's minimum.
		/// </summary>
		private void ShowCheckingForUpdatesPage()
		{
			this.NavigationEnabled = false;
			// The busy cursor is set and pending messages are pumped so it appears before the
			// blocking server calls below.
			this.Cursor = Cursors.AppStarting;
			Application.DoEvents();
			try
			{
				try
				{
					if (this.updateProductRetrievalNeeded)
					{
						this.currentVersion = UpdateInfoManager.GetProductVersionDetails(
							this.serverDetails, this.updateProductName, this.updateProductVersion);
						// The checkbox chooses which stage to ask for: checked requests the latest
						// Final, unchecked the latest Beta.
						this.targetVersion = UpdateInfoManager.GetLatestVersionDetails(
							this.serverDetails, this.updateProductName, this.finalVersionsOnlyCheckBox.Checked ?
							ReleaseStage.Final : ReleaseStage.Beta);
					}
					// A null target means the server offered nothing, and an equal target means
					// the installed version is already the latest; both lead to the same error
					// page.
					if (this.targetVersion == null ||
						this.targetVersion.Equals(this.currentVersion))
					{
						string message = TextCodec.DecodeBase64("TgBvACAAVQBwAGQAYQB0AGUAcwAgAEYAbwB1AG4AZAA=");
						string details = TextCodec.DecodeBase64("WQBvAHUAIABhAGwAcgBlAGEAZAB5ACAAaABhAHYAZQAgAHQAaABlACAAbABhAHQAZQBzAHQAIAB2AGUAcgBzAGkAbwBuAC4A");
						this.ShowErrorPage(message, details);
					}
					else
					{
						this.ShowConfirmationPage();
						// Update in place is allowed when CompareTo puts the installed version at
						// or above MinimumVersionRequired. Otherwise the full setup panel with the
						// direct download link is shown and Next stays disabled. If the server
						// returned a null currentVersion, this line throws and the catch below
						// reports it.
						bool canUpdate = this.currentVersion.Version.CompareTo(this.targetVersion.MinimumVersionRequired) >= 0;
						this.directDownloadLinkLabel.Text = this.targetVersion.DirectDownloadUrl;
						this.fullSetupPanel.Visible = !canUpdate;
						this.clickNextLabel.Visible = canUpdate;
						base.NextEnabled = canUpdate;
						this.PanelsHost.SelectedPanel = this.defaultPanel2;
						// Navigation is re-enabled only on this success path; the error pages set
						// their own button states.
						this.NavigationEnabled = true;
					}
				}
				catch (Exception ex)
				{
					// Any failure in the lookup or while filling the confirmation page ends on the
					// error page, with the exception message as argument 0 of the details text.
					string details = string.Format(TextCodec.DecodeBase64("QwBhAG4AbgBvAHQAIAByAGUAdAByAGkAZQB2AGUAIAB1AHAAZABhAHQAZQAgAGQAZQB0AGEAaQBsAHMALgAKAAoARQByAHIAbwByADoAIAB7ADAAfQA="), ex.Message);
					this.ShowErrorPage(TextCodec.DecodeBase64("QwBhAG4AbgBvAHQAIABSAGUAdAByAGkAZQB2AGUAIABVAHAAZABhAHQAZQA="), details);
				}
			}
			finally
			{
				// Restored in finally so the busy cursor is cleared even if showing the error page
				// throws.
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Fills the new-version label and rebuilds the change list from scratch, so a repeated
		/// check does not duplicate rows; a missing Meta or Changes leaves the list empty. Each
		/// change becomes one row, with its type in the first column and its description as the
		/// sub-item.
		/// </summary>
		private void ShowConfirmationPage()
		{
			this.newVersionLabel.Text = this.GetDescriptiveVersionPattern(this.targetVersion.Version, this.targetVersion.Stage);
			this.listViewChanges.Items.Clear();
			if (this.targetVersion.Meta != null && this.targetVersion.Meta.Changes != null)
			{
				foreach (VersionChange change in this.targetVersion.Meta.Changes)
				{
					ListViewItem item = new ListViewItem(change.ChangeType.ToString());
					item.SubItems.Add(change.Description);
					this.listViewChanges.Items.Add(item);
				}
			}
			this.ShowHideChangesPanel(true);
		}

		/// <summary>
		/// Selects the error panel inside the result page, then the result page itself; details go
		/// to the body label and message to the page text. Previous and Close are disabled and Next
		/// enabled, so Next is the only active wizard button.
		/// </summary>
		private void ShowErrorPage(string message, string details)
		{
			this.resultPanelsHost.SelectedPanel = this.errorPanel;
			this.labelMessage.Text = details;
			this.pageResult.Text = message;
			this.PanelsHost.SelectedPanel = this.pageResult;
			base.PreviousEnabled = false;
			base.NextEnabled = true;
			base.CloseEnabled = false;
		}

		private void ShowFinishedPage(string message, HostedPanel contentPanel)
		{
			this.resultPanelsHost.SelectedPanel = contentPanel;
			this.pageResult.Text = message;
			this.PanelsHost.SelectedPanel = this.pageResult;
			base.PreviousEnabled = false;
			base.NextEnabled = true;
			base.CloseEnabled = false;
		}

		/// <summary>
		/// Shown when a run fails. The download page link is filled from targetVersion before the
		/// error page appears, so targetVersion must already be set.
		/// </summary>
		private void ShowUpdateFailedPage()
		{
			this.downloadPageLinkLabel.Text = this.targetVersion.DownloadPageUrl;
			string details = TextCodec.DecodeBase64("VQBwAGQAYQB0AGUAIABmAGEAaQBsAGUAZAAgAGEAbgBkACAAcwBlAHQAdQBwACAAdwBhAHMAIAB1AG4AYQBiAGwAZQAgAHQAbwAgAHIAbwBsAGwAYgBhAGMAawAgAGMAaABhAG4AZwBlAHMAIABzAHUAYwBjAGUAcwBzAGYAdQBsAGwAeQAuAAoACgBJAHQAIABpAHMAIABoAGkAZwBoAGwAeQAgAHIAZQBjAG8AbQBtAGUAbgBkAGUAZAAgAHQAaABhAHQAIAB5AG8AdQAgAG0AYQBuAHUAYQBsAGwAeQAgAHIAZQBpAG4AcwB0AGEAbABsACAAdABoAGUAIABhAHAAcABsAGkAYwBhAHQAaQBvAG4ALgA=");
			string message = TextCodec.DecodeBase64("VQBwAGQAYQB0AGUAIABGAGEAaQBsAGUAZAA=");
			this.ShowErrorPage(message, details);
		}

		/// <summary>
		/// Shows or hides the change list and sets the link caption for the new state; the link
		/// handler passes the inverse of the panel's current visibility.
		/// </summary>
		private void ShowHideChangesPanel(bool show)
		{
			this.showChangesLinkLabel.Text = show ? TextCodec.DecodeBase64("SABpAGQAZQAgAHYAZQByAHMAaQBvAG4AIABjAGgAYQBuAGcAZQBzAC4ALgAuAA==") : TextCodec.DecodeBase64("");
			this.changesPanel.Visible = show;
		}

		/// <summary>
		/// Creates a new UpdateThreadManager for the plan and subscribes every UpdateProcess
		/// handler to it; these subscriptions are the only link between the worker's progress and
		/// the controls.
		/// </summary>
		private void SetupThreadManager(UpdatePlan plan)
		{
			this.threadManager = new UpdateThreadManager(plan, this.serverDetails, this.launchApplicationOnUpdate);
			this.threadManager.Finished += new EventHandler(this.UpdateProcess_Finished);
			this.threadManager.Failed += new EventHandler<ProgressFailedEventArgs>(this.UpdateProcess_Error);
			this.threadManager.Started += new EventHandler(this.UpdateProcess_Started);
			this.threadManager.ProgressChanged += new EventHandler<ProgressEventArgs>(this.UpdateProcess_ProgressChanged);
			this.threadManager.Canceled += new EventHandler(this.UpdateProcess_Canceled);
			this.threadManager.SnapshotStarted += new EventHandler(this.UpdateProcess_SnapshotStarted);
			this.threadManager.SnapshotFailed += new EventHandler<ProgressFailedEventArgs>(this.UpdateProcess_SnapshotFailed);
			this.threadManager.SnapshotProgressChanged += new EventHandler<ProgressEventArgs>(this.UpdateProcess_SnapshotProgressChanged);
			this.threadManager.SnapshotCompleted += new EventHandler(this.UpdateProcess_SnapshotCompleted);
			this.threadManager.ItemStarted += new EventHandler<ItemUpdateEventArgs>(this.UpdateProcess_ItemStarted);
			this.threadManager.ItemProgressChanged += new EventHandler<ItemUpdateProgressEventArgs>(this.UpdateProcess_ItemProgressChanged);
			this.threadManager.ItemFailed += new EventHandler<ItemProgressFailedEventArgs>(this.UpdateProcess_ItemError);
			this.threadManager.ItemCompleted += new EventHandler<ItemUpdateEventArgs>(this.UpdateProcess_ItemCompleted);
			this.threadManager.ApplicationClosing += new EventHandler<CancelEventArgs>(this.UpdateProcess_ApplicationClosing);
			this.threadManager.CommandCompleted += new EventHandler<CommandResultEventArgs>(this.UpdateProcess_CommandCompleted);
			this.threadManager.CommandStarting += new EventHandler<CommandEventArgs>(this.UpdateProcess_CommandStarting);
		}

		/// <summary>
		/// Invoke blocks the worker until the UI thread has run this handler, so the notice must be
		/// dismissed before the worker continues. The handler never sets e.Cancel, so it never
		/// vetoes the closing.
		/// </summary>
		private void UpdateProcess_ApplicationClosing(object sender, CancelEventArgs e)
		{
			// Re-enters itself on the UI thread and returns, so the body runs once and only on the
			// UI thread; every UpdateProcess handler below opens with the same pattern.
			if (base.InvokeRequired)
			{
				EventHandler<CancelEventArgs> d =
					new EventHandler<CancelEventArgs>(this.UpdateProcess_ApplicationClosing);
				base.Invoke(d, new object[]
				{
					sender,
					e
				});
				return;
			}
			if (this.launchApplicationOnUpdate)
			{
				string restartNote = this.launchApplicationOnUpdate ? TextCodec.DecodeBase64("") : null;
				string message = TextCodec.DecodeBase64("VQBwAGQAYQB0AGUAIAB3AGkAegBhAHIAZAAgAGkAcwAgAGEAYgBvAHUAdAAgAHQAbwAgAGMAbABvAHMAZQAgAHQAaABpAHMAIABhAHAAcABsAGkAYwBhAHQAaQBvAG4AIABpAG4AIABvAHIAZABlAHIAIAB0AG8AIABmAGkAbgBpAHMAaAAgAHQAaABlACAAdQBwAGQAYQB0AGUAIABwAHIAbwBjAGUAcwBzAC4A") + restartNote;
				MsgBox.Show(
					message, TextCodec.DecodeBase64("VQBwAGQAYQB0AGUAIABGAGkAbgBpAHMAaABlAGQA"),
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Queues RunUpdateThread with no state object; the delegate runs on the queue's thread,
		/// not the UI thread.
		/// </summary>
		private void EnqueueUpdateThread()
		{
			this.manager.EnqueueThread(new QueuedThreadStart(this.RunUpdateThread), null);
		}

		private void RunUpdateThread(QueuedThreadState state)
		{
			this.threadManager.Run();
		}

		/// <summary>
		/// Checks the environment after the base load. A pending close request comes first, then
		/// the updater files, the startup directory and the main module are checked in turn, and
		/// each failure shows a message and closes the form. Only when all checks pass and the
		/// versions were not given does it run the server check at once and disable Previous.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (this.closeRequested)
			{
				base.Close();
				return;
			}

			if (!UpdateThreadManager.IsUpdaterAvailable())
			{
				string message = TextCodec.DecodeBase64("UwBvAG0AZQAgAGYAaQBsAGUAcwAgAHQAaABhAHQAIABhAHIAZQAgAHIAZQBxAHUAaQByAGUAZAAgAGYAbwByACAAdABoAGUAIAB1AHAAZABhAHQAZQAgAHAAcgBvAGMAZQBzAHMAIABjAG8AdQBsAGQAIABuAG8AdAAgAGIAZQAgAGYAbwB1AG4AZAAuACAAVQBwAGQAYQB0AGUAIABjAGEAbgBuAG8AdAAgAG4AbwB0ACAAYgBlACAAcwB0AGEAcgB0AGUAZAAuAAoACgBQAGwAZQBhAHMAZQAgAHIAZQBpAG4AcwB0AGEAbABsACAAYwB1AHIAcgBlAG4AdAAgAHYAZQByAHMAaQBvAG4AIABhAG4AZAAgAHQAaABlAG4AIAB0AHIAeQAgAGEAZwBhAGkAbgAuAA==");
				MsgBox.Show(
					message, TextCodec.DecodeBase64("UABlAG4AZABpAG4AZwAgAEEAYwB0AGkAbwBuAHMAIABQAHIAbwBjAGUAcwBzAG8AcgAgAE0AaQBzAHMAaQBuAGcA"),
					MessageBoxButtons.OK, MessageBoxIcon.Hand, this);
				base.Close();
				return;
			}

			if (!Directory.Exists(this.applicationLocations.StartupPath))
			{
				string message = string.Format(
					TextCodec.DecodeBase64("VQBuAGEAYgBsAGUAIAB0AG8AIABzAHQAYQByAHQAIAB0AGgAZQAgAHUAcABkAGEAdABlACAAcAByAG8AYwBlAHMAcwA6ACAAJwB7ADAAfQAnACAAaQBzACAAbgBvAHQAIABhACAAdgBhAGwAaQBkACAAZgBvAGwAZABlAHIA"), this.applicationLocations.StartupPath);
				MsgBox.Show(
					message, TextCodec.DecodeBase64("RgBvAGwAZABlAHIAIABOAG8AdAAgAEYAbwB1AG4AZAA="),
					MessageBoxButtons.OK, MessageBoxIcon.Hand, this);
				base.Close();
				return;
			}
			if (!File.Exists(this.applicationLocations.MainModule))
			{
				string message = string.Format(
					TextCodec.DecodeBase64("VQBuAGEAYgBsAGUAIAB0AG8AIABzAHQAYQByAHQAIAB0AGgAZQAgAHUAcABkAGEAdABlACAAcAByAG8AYwBlAHMAcwA6ACAAJwB7ADAAfQAnACAAaQBzACAAbgBvAHQAIABhACAAdgBhAGwAaQBkACAAZgBpAGwAZQA="), this.applicationLocations.MainModule);
				MsgBox.Show(
					message, "Not Found",
					MessageBoxButtons.OK, MessageBoxIcon.Hand, this);
				base.Close();
				return;
			}
			if (this.updateProductRetrievalNeeded)
			{
				this.ShowCheckingForUpdatesPage();
				base.PreviousEnabled = false;
			}
		}

		/// <summary>
		/// While a run is in progress on the updating page, the close is refused, the Close button
		/// is disabled and a cancel is requested. The worker's Canceled event later closes the form
		/// through UpdateProcess_Canceled. Closing from other pages, or after the run has stopped,
		/// proceeds normally.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (base.PanelsHost.SelectedPanel == this.pageUpdating &&
				this.threadManager != null)
			{
				if (this.threadManager.GetState() == RunningState.Running)
				{
					e.Cancel = true;
					base.CloseEnabled = false;
					this.threadManager.Cancel();
				}
			}
		}

		/// <summary>
		/// Page changes drive the work: arriving on the first page enables Next, the checking page
		/// runs the server check, and the updating page starts the update.
		/// </summary>
		private void PanelsHost_SelectedPanelChanged(object sender, PanelsHost.HostedPanelEventArgs e)
		{
			if (base.PanelsHost.SelectedPanel == this.defaultPanel1)
			{
				base.NextEnabled = true;
			}
			if (base.PanelsHost.SelectedPanel == this.pageChecking)
			{
				this.ShowCheckingForUpdatesPage();
				return;
			}
			if (base.PanelsHost.SelectedPanel == this.pageUpdating)
			{
				this.StartUpdate();
			}
		}

		/// <summary>
		/// Keeps the beta note and the stored configuration in step with the checkbox; the stored
		/// value is the inverse of Checked, matching how the constructors initialise the box.
		/// </summary>
		private void finalVersionsOnlyCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			this.betaNotePanel.Visible = !this.finalVersionsOnlyCheckBox.Checked;
			MainApplication.Configuration.CheckForNonFinalVersions =
				!this.finalVersionsOnlyCheckBox.Checked;
		}

		private void showChangesLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.ShowHideChangesPanel(!this.changesPanel.Visible);
		}

		/// <summary>
		/// Opens the target's direct download address through the shell; any exception from
		/// Process.Start is caught and ignored, leaving the wizard as it is.
		/// </summary>
		private void downloadLink_Click(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				Process.Start(this.targetVersion.DirectDownloadUrl);
			}
			catch
			{
			}
		}

		/// <summary>
		/// A failed run either closes the form in recovery mode or shows the update failed page
		/// with the download page link.
		/// </summary>
		private void UpdateProcess_Error(object sender, ProgressFailedEventArgs e)
		{
			if (base.InvokeRequired)
			{
				EventHandler<ProgressFailedEventArgs> d =
					new EventHandler<ProgressFailedEventArgs>(this.UpdateProcess_Error);
				base.Invoke(d, new object[] { sender, e });
				return;
			}
			if (this.updateProcessRecoveryMode)
			{
				base.Close();
				return;
			}
			this.ShowUpdateFailedPage();
		}

		/// <summary>
		/// A successful run closes the wizard.
		/// </summary>
		private void UpdateProcess_Finished(object sender, EventArgs e)
		{
			if (base.InvokeRequired)
			{
				EventHandler d = new EventHandler(this.UpdateProcess_Finished);
				base.Invoke(d, new object[]
				{
					sender,
					e
				});
				return;
			}
			base.Close();
		}

		/// <summary>
		/// Clears recovery mode, so a later Failed event shows the failure page instead of closing
		/// the form.
		/// </summary>
		private void UpdateProcess_SnapshotFailed(object sender, ProgressFailedEventArgs e)
		{
			if (base.InvokeRequired)
			{
				EventHandler<ProgressFailedEventArgs> d =
					new EventHandler<ProgressFailedEventArgs>(this.UpdateProcess_SnapshotFailed);
				base.Invoke(d, new object[]
				{
					sender,
					e
				});
				return;
			}
			this.updateProcessRecoveryMode = false;
		}

		/// <summary>
		/// Prompts only for a command that ended with an exception. The choice is written into
		/// e.HandlingMode, and because Invoke waits for this handler, the worker can read it once
		/// the event returns. Retry is the default button.
		/// </summary>
		private void UpdateProcess_CommandCompleted(object sender, CommandResultEventArgs e)
		{
			if (base.InvokeRequired)
			{
				EventHandler<CommandResultEventArgs> d =
					new EventHandler<CommandResultEventArgs>(this.UpdateProcess_CommandCompleted);
				base.Invoke(d, new object[]
				{
					sender,
					e
				});
				return;
			}
			if (e.Exception != null)
			{
				string message = string.Format(
					TextCodec.DecodeBase64("RQB4AGUAYwB1AHQAaQBvAG4AIABvAGYAIABjAG8AbQBtAGEAbgBkACAAJwB7ADAAfQAnACAAZgBhAGkAbABlAGQALgAgAFIAZQB0AHIAeQA/AAoACgBFAHgAYwBlAHAAdABpAG8AbgA6ACAAewAxAH0A"), e.Command.Title, e.Exception.Message);
				DialogResult commandResult =
					MessageBox.Show(
						this, message, "", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand,
						MessageBoxDefaultButton.Button2);
				// Abort maps to Cancel, Retry to Retry and Ignore to Ignore; any other result
				// leaves HandlingMode unchanged.
				switch (commandResult)
				{
					case DialogResult.Abort:
						e.HandlingMode = UpdateErrorHandlingMode.Cancel;
						break;
					case DialogResult.Retry:
						e.HandlingMode = UpdateErrorHandlingMode.Retry;
						break;
					case DialogResult.Ignore:
						e.HandlingMode = UpdateErrorHandlingMode.Ignore;
						break;
				}
			}
		}

		/// <summary>
		/// Same prompt and mapping as for command failures, but it always prompts; the item id and
		/// the exception message fill arguments 0 and 1 of the text.
		/// </summary>
		private void UpdateProcess_ItemError(object sender, ItemProgressFailedEventArgs e)
		{
			if (base.InvokeRequired)
			{
				EventHandler<ItemProgressFailedEventArgs> d =
					new EventHandler<ItemProgressFailedEventArgs>(this.UpdateProcess_ItemError);
				base.Invoke(d, new object[]
				{
					sender,
					e
				});
				return;
			}
			string message = string.Format(
				TextCodec.DecodeBase64("VQBwAGQAYQB0AGUAIABvAGYAIAAnAHsAMAB9ACcAIABmAGEAaQBsAGUAZAAuAAoACgBFAHgAYwBlAHAAdABpAG8AbgA6ACAAewAxAH0A"), e.Item.Id, e.Exception.Message);
			DialogResult itemResult =
				MessageBox.Show(
					this, message, TextCodec.DecodeBase64("SQB0AGUAbQAgAHUAcABkAGEAdABlACAAZgBhAGkAbABlAGQA"), MessageBoxButtons.AbortRetryIgnore,
					MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);
			switch (itemResult)
			{
				case DialogResult.Abort:
					e.HandlingMode = UpdateErrorHandlingMode.Cancel;
					break;
				case DialogResult.Retry:
					e.HandlingMode = UpdateErrorHandlingMode.Retry;
					break;
				case DialogResult.Ignore:
					e.HandlingMode = UpdateErrorHandlingMode.Ignore;
					break;
			}
		}


		/// <summary>
		/// Resets both bars when a run begins, so values left from an earlier run do not show.
		/// </summary>
		private void UpdateProcess_Started(object sender, EventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler(this.UpdateProcess_Started), new object[] { sender, e });
				return;
			}
			this.progressBarTotal.Value = 0;
			this.progressBarFile.Value = 0;
		}

		private void UpdateProcess_ProgressChanged(object sender, ProgressEventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler<ProgressEventArgs>(this.UpdateProcess_ProgressChanged), new object[] { sender, e });
				return;
			}
			// The total bar follows the overall percentage reported by the worker.
			this.progressBarTotal.Value = e.Percentage;
		}

		/// <summary>
		/// Ends the wizard after a cancel, which OnFormClosing requests when the user tries to
		/// close during a run.
		/// </summary>
		private void UpdateProcess_Canceled(object sender, EventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler(this.UpdateProcess_Canceled), new object[] { sender, e });
				return;
			}
			base.Close();
		}

		/// <summary>
		/// Marks the start of the download phase in the file label; the next two handlers report
		/// its percentage and its completion.
		/// </summary>
		private void UpdateProcess_SnapshotStarted(object sender, EventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler(this.UpdateProcess_SnapshotStarted), new object[] { sender, e });
				return;
			}
			this.labelFileProgress.Text = "Downloading the files of the new version...";
		}

		private void UpdateProcess_SnapshotProgressChanged(object sender, ProgressEventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler<ProgressEventArgs>(this.UpdateProcess_SnapshotProgressChanged), new object[] { sender, e });
				return;
			}
			this.downloadProgressLabel.Text = string.Format("Downloaded: {0}%", e.Percentage);
		}

		private void UpdateProcess_SnapshotCompleted(object sender, EventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler(this.UpdateProcess_SnapshotCompleted), new object[] { sender, e });
				return;
			}
			this.labelFileProgress.Text = "All files downloaded.";
		}

		/// <summary>
		/// Each item shows its id in the file label and starts its bar at zero.
		/// </summary>
		private void UpdateProcess_ItemStarted(object sender, ItemUpdateEventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler<ItemUpdateEventArgs>(this.UpdateProcess_ItemStarted), new object[] { sender, e });
				return;
			}
			this.labelFileProgress.Text = e.Item.Id;
			this.progressBarFile.Value = 0;
		}

		private void UpdateProcess_ItemProgressChanged(object sender, ItemUpdateProgressEventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler<ItemUpdateProgressEventArgs>(this.UpdateProcess_ItemProgressChanged), new object[] { sender, e });
				return;
			}
			this.progressBarFile.Value = e.Percentage;
		}

		private void UpdateProcess_ItemCompleted(object sender, ItemUpdateEventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler<ItemUpdateEventArgs>(this.UpdateProcess_ItemCompleted), new object[] { sender, e });
				return;
			}
			// Forced to 100 so the bar ends full even if the last progress report was lower.
			this.progressBarFile.Value = 100;
		}

		/// <summary>
		/// Commands show their title in the same label used for item ids.
		/// </summary>
		private void UpdateProcess_CommandStarting(object sender, CommandEventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new EventHandler<CommandEventArgs>(this.UpdateProcess_CommandStarting), new object[] { sender, e });
				return;
			}
			this.labelFileProgress.Text = e.Command.Title;
		}
	}
}
