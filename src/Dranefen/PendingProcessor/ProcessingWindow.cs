/*
 * Applies a staged update's post-install actions while a small marquee window is shown. A worker
 * thread waits, then loads PendingActions.xml from a folder in the temp directory and follows its
 * instructions in a fixed order: kill the listed processes, move or delete the staged files, run
 * the external commands. Every run ends the same way: the folder is deleted, an optional command
 * is started, and the application exits. A failed action asks Abort/Retry/Ignore. Abort rethrows
 * to the top-level handler, which sets m_AbortAll so the final command is not started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Threading;


namespace Dranefen.PendingProcessor
{
	public class ProcessingWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds PendingActions.xml, and every run deletes it at the end, whether or not the
		/// actions succeeded.
		/// </summary>
		private static readonly string s_PendingActionsFolder = Path.Combine(Path.GetTempPath(), "$pending$");

		/// <summary>
		/// Set only by UpdateFailed, on the worker thread that also reads it.
		/// </summary>
		private bool m_AbortAll;

		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.ProgressBar progressBar;

		private System.ComponentModel.IContainer components;

		public ProcessingWindow()
		{
			InitializeComponent();
		}


		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The actions run beside the window's thread, so the window is shown and its bar moves meanwhile
			new Thread(ProcessPendingOperations).Start();
		}


		/// <summary>
		/// Entry point of the worker thread started in OnLoad.
		/// </summary>
		private void ProcessPendingOperations()
		{
			// Sleep for some time (3s) to give calling process a chance
			// to exit itself. Otherwise executable files etc. may fail to delete/copy.
			Thread.Sleep(3000);

			bool executeWhenDone = false;
			string commandToExecute = null;
			try
			{
				XmlDocument pendingActionsDoc = new XmlDocument();
				// With no resolver, external resources such as DTDs that the file references are
				// not fetched while it loads.
				pendingActionsDoc.XmlResolver = null;
				pendingActionsDoc.Load(Path.Combine(s_PendingActionsFolder, "PendingActions.xml"));

				// Set up command to execute when done and close main module processes
				XmlNode commandToExecuteNode = pendingActionsDoc.SelectSingleNode("PendingActions/CommandToExecute");
				// CommandToExecute and ExecuteWhenDone are required. If either is missing,
				// SelectSingleNode returns null, and the NullReferenceException sends the whole
				// run to UpdateFailed before any action.
				commandToExecute = commandToExecuteNode.InnerText;

				XmlNode executeWhenDoneNode = pendingActionsDoc.SelectSingleNode("PendingActions/ExecuteWhenDone");
				// bool.Parse accepts "true"/"false" in any letter case; any other text throws and
				// fails the run.
				executeWhenDone = bool.Parse(executeWhenDoneNode.InnerText);

				// Close main module processes
				XmlNodeList processIDNodes = pendingActionsDoc.SelectNodes("PendingActions/MainModuleProcessIDs/ProcessID");
				if (processIDNodes != null)
				{
					System.Collections.Generic.List<int> processIDs = new System.Collections.Generic.List<int>();
					foreach (XmlNode processIDNode in processIDNodes)
					{
						// With no ProcessID elements the list stays empty and
						// CloseMainModuleProcesses does nothing. A non-numeric ID throws and fails
						// the run before any file is touched.
						processIDs.Add(int.Parse(processIDNode.InnerText));
					}

					CloseMainModuleProcesses(processIDs);
				}

				// File actions run first, so the external commands see the files already replaced.
				ExecuteFileActions(pendingActionsDoc);
				ExecuteCommandActions(pendingActionsDoc);
			}
			catch (Exception ex)
			{
				UpdateFailed(ex);
			}
			finally
			{
				DeletePendingActionsFolder();

				if (!m_AbortAll)
				{
					// Execute main module application when we're done
					// so it doesn't try to remove pending updates
					if (executeWhenDone && !String.IsNullOrEmpty(commandToExecute))
					{
						// The whole text is used as the file name; no separate arguments are
						// passed.
						Process.Start(commandToExecute);
					}
				}

				// Ends the message loop of the window's thread, unless the window was closed already
				if (IsHandleCreated)
				{
					// Application.Exit is queued onto the window's own thread rather than called
					// from this worker.
					BeginInvoke(new MethodInvoker(Application.Exit));
				}
			}
		}


		/// <summary>
		/// Title, Filename, Arguments, Wait and Timeout are all optional. A missing Wait means no
		/// waiting, and a missing Timeout means 0, which waits without limit.
		/// </summary>
		private void ExecuteCommandActions(XmlDocument pendingActionsDoc)
		{
			XmlNodeList pendingActions = pendingActionsDoc.SelectNodes("PendingActions/ExternalCommand");
			if (pendingActions != null)
			{
				foreach (XmlNode actionNode in pendingActions)
				{
					XmlNode titleNode = actionNode.SelectSingleNode("Title");
					string title = titleNode == null ? null : titleNode.InnerText;

					XmlNode filenameNode = actionNode.SelectSingleNode("Filename");
					string filename = filenameNode == null ? null : filenameNode.InnerText;

					XmlNode argumentsNode = actionNode.SelectSingleNode("Arguments");
					string arguments = argumentsNode == null ? null : argumentsNode.InnerText;

					XmlNode waitNode = actionNode.SelectSingleNode("Wait");
					bool wait = (waitNode != null && bool.Parse(waitNode.InnerText));

					XmlNode timeoutNode = actionNode.SelectSingleNode("Timeout");
					// Milliseconds, passed to WaitForExit: for example, 5000 waits at most five
					// seconds, then the next command starts.
					int timeout = timeoutNode == null ? 0 : int.Parse(timeoutNode.InnerText);

					ProcessCommandExecution(title, filename, arguments, wait, timeout);
					if (m_AbortAll)
					{
						break;
					}
				}
			}
		}


		private void ExecuteFileActions(XmlDocument pendingActionsDoc)
		{
			// Taken once before the loop, so processes started later are never matched by
			// KillProcess.
			Process[] processes = Process.GetProcesses();

			XmlNodeList pendingActions = pendingActionsDoc.SelectNodes("PendingActions/PendingFileAction");
			if (pendingActions != null)
			{
				foreach (XmlNode actionNode in pendingActions)
				{
					XmlNode actionTypeNode = actionNode.SelectSingleNode("Action");
					// Enum.Parse is case-sensitive here, so the text must be exactly "Copy" or
					// "Delete"; anything else throws and fails the run.
					PendingActionType actionType = (PendingActionType) Enum.Parse(typeof(PendingActionType), actionTypeNode.InnerText);

					XmlNode tempNameNode = actionNode.SelectSingleNode("TemporaryName");
					// TemporaryName, RealName and TargetPath are required, like Action.
					string tempName = tempNameNode.InnerText;

					XmlNode realNameNode = actionNode.SelectSingleNode("RealName");
					string realName = realNameNode.InnerText;

					XmlNode targetPathNode = actionNode.SelectSingleNode("TargetPath");
					string targetPath = targetPathNode.InnerText;

					// If it's an executable file, kill the running process
					// so we can replace it
					if (Path.GetExtension(realName).ToLower() == ".exe")
					{
						KillProcess(processes, Path.Combine(targetPath, realName));
					}

					switch (actionType)
					{
						case PendingActionType.Copy:
							ProcessPendingCopy(tempName, realName, targetPath);
							break;
						case PendingActionType.Delete:
							ProcessPendingDelete(realName, targetPath);
							break;
					}

					if (m_AbortAll)
					{
						break;
					}
				}
			}

			foreach (Process process in processes)
			{
				process.Dispose();
			}
		}


		/// <summary>
		/// Matches on the full module path, ignoring case. A process whose main module cannot be
		/// read throws and is skipped silently. Each match gets up to 30 seconds to exit.
		/// </summary>
		private void KillProcess(Process[] processes, string processPath)
		{
			foreach (Process process in processes)
			{
				try
				{
					if (string.Equals(process.MainModule.FileName, processPath, StringComparison.OrdinalIgnoreCase))
					{
						process.Kill();
						process.WaitForExit(30000);
					}
				}
				catch
				{
				}
			}
		}


		/// <summary>
		/// Retry calls this method again with the same arguments. Ignore, or closing the box, moves
		/// on to the next command. Abort rethrows to ProcessPendingOperations.
		/// </summary>
		private void ProcessCommandExecution(string title, string filename, string arguments, bool wait, int timeout)
		{
			try
			{
				// Process.Start can return null when no new process is started, hence the check
				// below.
				Process process = Process.Start(new ProcessStartInfo(filename, arguments));
				if (wait)
				{
					if (process != null)
					{
						// Without a timeout (none given, or 0) the command is waited for until it ends
						process.WaitForExit(timeout > 0 ? timeout : -1);
					}
				}
			}
			catch (Exception ex)
			{
				// Button2 makes Retry the default choice.
				DialogResult action = MessageBox.Show(String.Format("Cannot execute command '{0}'.\n\nError: {1}", title, ex.Message), "Cannot Execute Command", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
				switch (action)
				{
					case DialogResult.Abort:
						throw ex;
					case DialogResult.Retry:
						ProcessCommandExecution(title, filename, arguments, wait, timeout);
						break;
				}
			}
		}


		/// <summary>
		/// An ID whose process has already exited makes GetProcessById throw; that ID is ignored.
		/// </summary>
		private void CloseMainModuleProcesses(System.Collections.Generic.List<int> processIDs)
		{
			if ((processIDs != null) && (processIDs.Count > 0))
			{
				foreach (int id in processIDs)
				{
					try
					{
						Process process = Process.GetProcessById(id);
						process.Kill();
						process.WaitForExit(30000);
					}
					catch
					{}
				}
			}
		}


		private void ProcessPendingDelete(string realName, string targetPath)
		{
			// File.Delete does not throw for a file that is already gone, so deleting twice is
			// harmless.
			string realFile = Path.Combine(targetPath, realName);

			try
			{
				File.Delete(realFile);
			}
			catch (Exception ex)
			{
				DialogResult action = MessageBox.Show(String.Format("Cannot delete file '{0}'.\n\nError: {1}", realFile, ex.Message), "Cannot Process Action", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
				switch (action)
				{
					case DialogResult.Abort:
						throw ex;
					case DialogResult.Retry:
						ProcessPendingDelete(realName, targetPath);
						break;
				}
			}
		}


		/// <summary>
		/// Installs the staged file: any existing target is removed, then the temporary file is
		/// moved into place under its real name.
		/// </summary>
		private void ProcessPendingCopy(string tempName, string realName, string targetPath)
		{
			string realFile = Path.Combine(targetPath, realName);

			try
			{
				if (File.Exists(realFile))
				{
					File.Delete(realFile);
				}
				File.Move(tempName, realFile);
			}
			catch (Exception ex)
			{
				DialogResult action = MessageBox.Show(String.Format("Cannot copy file '{0}'.\n\nError: {1}", realFile, ex.Message), "Cannot Process Action", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
				switch (action)
				{
					case DialogResult.Abort:
						throw ex;
					case DialogResult.Retry:
						ProcessPendingCopy(tempName, realName, targetPath);
						break;
				}
			}
		}


		/// <summary>
		/// Shows the message on the worker thread, while the window keeps running.
		/// </summary>
		private void UpdateFailed(Exception e)
		{
			m_AbortAll = true;

			MessageBox.Show(String.Format("Update failed. It is highly recommended that you reinstall application.\n\nError: {0}", e.Message), "Update Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}


		/// <summary>
		/// Deletes the folder and all its contents. Errors are ignored, so a locked file simply
		/// leaves the folder behind.
		/// </summary>
		private static void DeletePendingActionsFolder()
		{
			try
			{
				Directory.Delete(s_PendingActionsFolder, true);
			}
			catch
			{}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The marquee bar animates without progress values; nothing else in the class updates the
		/// bar or the label.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessingWindow));
			this.messageLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.messageLabel.Location = new System.Drawing.Point(12, 11);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(268, 19);
			this.messageLabel.TabIndex = 0;
			this.messageLabel.Text = "Processing post intallation actions...";
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(12, 33);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(268, 23);
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar.TabIndex = 1;
			// 
			// ProcessingWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 66);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.messageLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ProcessingWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Pending File Actions Processor";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
