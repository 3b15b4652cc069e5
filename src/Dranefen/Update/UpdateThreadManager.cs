/*
 * Carries out an UpdatePlan on the calling thread and reports every stage through events.
 * Preprocess commands, file downloads and registry changes run in that order, and each item goes
 * through a retry loop in which the handler's HandlingMode chooses Retry, Ignore or failure.
 * Cancellation is a flag checked between steps and during downloads; it surfaces as
 * OperationCanceledException, which Run turns into the Canceled state. On cancellation or failure,
 * Run deletes the shared pending folder with the downloads and the XML. On success, the file work
 * is left to the external processor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;

namespace Dranefen.Update
{
	/// <summary>
	/// Runs an update plan: runs the target version's preprocess commands, downloads the added and
	/// modified files from the update server into temporary files (the snapshot of the target
	/// version), sets and deletes the registry values, then writes $pending$/PendingActions.xml in the
	/// temp folder (the files to move and delete, the postprocess commands, the program to restart)
	/// and starts the pending-actions processor, which applies it once the program has closed.
	/// </summary>
	internal sealed class UpdateThreadManager
	{
		/// <summary>
		/// The processor is looked up in the program's base directory, not in the temp folder.
		/// </summary>
		private const string ProcessorFileName = "Dranefen.PendingProcessor.exe";

		/// <summary>
		/// Shared by every instance; Run wipes it at start, so only the latest run's downloads and
		/// XML are kept.
		/// </summary>
		private static readonly string pendingActionsFolder = Path.Combine(Path.GetTempPath(), "$pending$");

		private UpdatePlan plan;
		private UpdateServerDetails serverDetails;
		private bool restartAfterUpdate;
		/// <summary>
		/// Volatile so that a flag set by Cancel from another thread is seen by the running loop.
		/// </summary>
		private volatile bool cancelRequested;
		private volatile RunningState state = RunningState.NotStarted;

		public event EventHandler Started;
		public event EventHandler<ProgressEventArgs> ProgressChanged;
		public event EventHandler Finished;
		public event EventHandler<ProgressFailedEventArgs> Failed;
		public event EventHandler Canceled;
		public event EventHandler SnapshotStarted;
		public event EventHandler<ProgressEventArgs> SnapshotProgressChanged;
		public event EventHandler SnapshotCompleted;
		public event EventHandler<ProgressFailedEventArgs> SnapshotFailed;
		public event EventHandler<ItemUpdateEventArgs> ItemStarted;
		public event EventHandler<ItemUpdateProgressEventArgs> ItemProgressChanged;
		public event EventHandler<ItemProgressFailedEventArgs> ItemFailed;
		public event EventHandler<ItemUpdateEventArgs> ItemCompleted;
		/// <summary>
		/// A handler can set Cancel to stop the run before the processor is started.
		/// </summary>
		public event EventHandler<CancelEventArgs> ApplicationClosing;
		public event EventHandler<CommandEventArgs> CommandStarting;
		public event EventHandler<CommandResultEventArgs> CommandCompleted;

		public UpdateThreadManager(UpdatePlan plan, UpdateServerDetails serverDetails, bool restartAfterUpdate)
		{
			this.plan = plan;
			this.serverDetails = serverDetails;
			this.restartAfterUpdate = restartAfterUpdate;
		}

		/// <summary>
		/// Whether the pending-actions processor stands beside the program.
		/// </summary>
		public static bool IsUpdaterAvailable()
		{
			return File.Exists(ProcessorPath);
		}

		private static string ProcessorPath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProcessorFileName); }
		}

		public RunningState GetState()
		{
			return state;
		}

		/// <summary>
		/// Asks the run to stop before its next step.
		/// </summary>
		public void Cancel()
		{
			cancelRequested = true;
		}

		/// <summary>
		/// Runs the plan on the calling thread; the events tell how it goes.
		/// </summary>
		public void Run()
		{
			state = RunningState.Running;
			Raise(Started, EventArgs.Empty);
			try
			{
				// Clears an earlier run's leftovers so that the folder holds only this run's
				// temporary files.
				if (Directory.Exists(pendingActionsFolder))
					Directory.Delete(pendingActionsFolder, true);
				Directory.CreateDirectory(pendingActionsFolder);

				ProductVersion target = plan.TargetVersion;
				List<VersionObjectChange> files = new List<VersionObjectChange>();
				List<VersionObjectChange> values = new List<VersionObjectChange>();
				// Unchanged items need no work; any item that is not a VersionFile is treated as a
				// registry value.
				foreach (VersionObjectChange change in plan.Objects)
				{
					if (change.State != VersionObjectState.Unchanged)
						(change.Item is VersionFile ? files : values).Add(change);
				}
				// The extra step is the final one, which reports 100. Example: 2 commands, 3 files
				// and 1 value give 7 steps, so the first command reports 1*100/7 = 14.
				int steps = target.PreprocessCommands.Length + files.Count + values.Count + 1;
				int done = 0;

				foreach (ExternalCommand command in target.PreprocessCommands)
				{
					RunCommand(command);
					Raise(ProgressChanged, new ProgressEventArgs(++done * 100 / steps));
				}

				Dictionary<VersionFile, string> downloads = new Dictionary<VersionFile, string>();
				Raise(SnapshotStarted, EventArgs.Empty);
				try
				{
					for (int i = 0; i < files.Count; i++)
					{
						VersionObjectChange change = files[i];
						// Deleted files are not downloaded here; they only appear in the XML
						// later, but they still advance the progress.
						if (change.State != VersionObjectState.Deleted)
							RunItem(change, delegate { downloads[(VersionFile)change.Item] = Download(change); });
						Raise(SnapshotProgressChanged, new ProgressEventArgs((i + 1) * 100 / files.Count));
						Raise(ProgressChanged, new ProgressEventArgs(++done * 100 / steps));
					}
				}
				catch (Exception ex)
				{
					Raise(SnapshotFailed, new ProgressFailedEventArgs(ex));
					throw;
				}
				Raise(SnapshotCompleted, EventArgs.Empty);

				// Unlike files, registry values are written now, before the program closes.
				foreach (VersionObjectChange change in values)
				{
					RunItem(change, delegate { ApplyRegistryValue((VersionRegistryValue)change.Item, change.State); });
					Raise(ProgressChanged, new ProgressEventArgs(++done * 100 / steps));
				}

				// Runs after all downloads, because a Copy entry is written only for files that
				// have a temporary name in downloads.
				WritePendingActions(files, downloads, target.PostprocessCommands);

				// Last cancellation point: once the processor is started, nothing is cleaned up.
				CheckCanceled();
				CancelEventArgs closing = new CancelEventArgs();
				Raise(ApplicationClosing, closing);
				if (closing.Cancel)
					throw new OperationCanceledException();

				// Started without waiting for it; the run counts as finished as soon as it is
				// launched.
				Process.Start(ProcessorPath);
				Raise(ProgressChanged, new ProgressEventArgs(100));
				state = RunningState.Finished;
				Raise(Finished, EventArgs.Empty);
			}
			catch (OperationCanceledException)
			{
				// Both paths remove the temporary files and the XML, but registry values already
				// written are not undone here.
				DeletePendingActions();
				state = RunningState.Canceled;
				Raise(Canceled, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				DeletePendingActions();
				state = RunningState.Failed;
				Raise(Failed, new ProgressFailedEventArgs(ex));
			}
		}

		private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
		{
			if (handler != null)
				handler(this, e);
		}

		private void Raise(EventHandler handler, EventArgs e)
		{
			if (handler != null)
				handler(this, e);
		}

		private void CheckCanceled()
		{
			if (cancelRequested)
				throw new OperationCanceledException();
		}

		/// <summary>
		/// Cancellation is checked and ItemStarted raised on every attempt. Ignore returns as if
		/// the item were done, Retry loops, and any other mode rethrows the original exception.
		/// </summary>
		private void RunItem(VersionObjectChange change, Action work)
		{
			while (true)
			{
				CheckCanceled();
				Raise(ItemStarted, new ItemUpdateEventArgs(change));
				try
				{
					work();
					Raise(ItemCompleted, new ItemUpdateEventArgs(change));
					return;
				}
				catch (Exception ex)
				{
					ItemProgressFailedEventArgs e = new ItemProgressFailedEventArgs(change, ex);
					Raise(ItemFailed, e);
					if (e.HandlingMode == UpdateErrorHandlingMode.Ignore)
						return;
					if (e.HandlingMode != UpdateErrorHandlingMode.Retry)
						throw;
				}
			}
		}

		/// <summary>
		/// A failure is held instead of thrown, so CommandCompleted fires for success and failure
		/// alike and its handler can choose the mode. The exit code is never examined.
		/// </summary>
		private void RunCommand(ExternalCommand command)
		{
			while (true)
			{
				CheckCanceled();
				Raise(CommandStarting, new CommandEventArgs(command));
				Exception failure = null;
				try
				{
					Process process = Process.Start(new ProcessStartInfo(command.Filename, command.Arguments) { UseShellExecute = false });
					if (command.Wait && process != null)
					{
						// The timeout is in milliseconds; when it runs out, the wait just returns
						// and the command keeps running.
						if (command.Timeout > 0)
							process.WaitForExit(command.Timeout);
						else
							process.WaitForExit();
					}
				}
				catch (Exception ex)
				{
					failure = ex;
				}
				CommandResultEventArgs e = new CommandResultEventArgs(command, failure);
				Raise(CommandCompleted, e);
				if (failure == null || e.HandlingMode == UpdateErrorHandlingMode.Ignore)
					return;
				if (e.HandlingMode != UpdateErrorHandlingMode.Retry)
					throw failure;
			}
		}

		private string Download(VersionObjectChange change)
		{
			VersionFile file = (VersionFile)change.Item;
			// The GUID in "N" format gives every download its own file name in the pending folder.
			string temporaryName = Path.Combine(pendingActionsFolder, Guid.NewGuid().ToString("N") + ".tmp");
			using (WebClient client = new WebClient())
			using (Stream source = client.OpenRead(new Uri(serverDetails.Address, file.Url)))
			using (FileStream target = File.Create(temporaryName))
			{
				long length;
				// A missing or unparsable Content-Length leaves length at 0, which turns off
				// per-item progress.
				long.TryParse(client.ResponseHeaders[HttpResponseHeader.ContentLength], out length);
				byte[] buffer = new byte[65536];
				long total = 0;
				int read;
				while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
				{
					// Checked per chunk, so a cancel stops mid-file; Run's cleanup removes the
					// partial file. Example: 131072 of 262144 bytes read reports 50.
					CheckCanceled();
					target.Write(buffer, 0, read);
					total += read;
					if (length > 0)
						Raise(ItemProgressChanged, new ItemUpdateProgressEventArgs(change, (int)(total * 100 / length)));
				}
			}
			return temporaryName;
		}

		private static void ApplyRegistryValue(VersionRegistryValue value, VersionObjectState state)
		{
			if (state != VersionObjectState.Deleted)
			{
				Registry.SetValue(value.Key, value.Name, value.Value);
				return;
			}

			// For deletion the key string is split by hand: the text before the first backslash
			// picks the hive, and every prefix other than HKEY_LOCAL_MACHINE is treated as the
			// current user. Example: "HKEY_CURRENT_USER\Software\X" opens "Software\X".
			int separator = value.Key.IndexOf('\\');
			RegistryKey root = value.Key.StartsWith("HKEY_LOCAL_MACHINE") ? Registry.LocalMachine : Registry.CurrentUser;
			using (RegistryKey key = root.OpenSubKey(value.Key.Substring(separator + 1), true))
			{
				if (key != null)
					key.DeleteValue(value.Name, false);
			}
		}

		private void WritePendingActions(List<VersionObjectChange> files, Dictionary<VersionFile, string> downloads, ExternalCommand[] commands)
		{
			string mainModule = plan.ApplicationLocations.MainModule;
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(Path.Combine(pendingActionsFolder, "PendingActions.xml"), settings))
			{
				writer.WriteStartElement("PendingActions");
				writer.WriteElementString("CommandToExecute", mainModule);
				writer.WriteElementString("ExecuteWhenDone", restartAfterUpdate.ToString());
				writer.WriteStartElement("MainModuleProcessIDs");
				// Under Mono every program's main module is the runtime: a program updating itself is known by its entry assembly
				if (string.Equals(Assembly.GetEntryAssembly()?.Location, mainModule, StringComparison.OrdinalIgnoreCase))
					writer.WriteElementString("ProcessID", Process.GetCurrentProcess().Id.ToString());
				// Reading MainModule throws for processes that cannot be inspected; the empty
				// catch skips them so the scan goes on.
				foreach (Process process in Process.GetProcesses())
				{
					try
					{
						if (string.Equals(process.MainModule.FileName, mainModule, StringComparison.OrdinalIgnoreCase))
							writer.WriteElementString("ProcessID", process.Id.ToString());
					}
					catch
					{
					}
				}
				writer.WriteEndElement();

				foreach (VersionObjectChange change in files)
				{
					VersionFile file = (VersionFile)change.Item;
					string temporaryName;
					bool delete = change.State == VersionObjectState.Deleted;
					// A file that should be copied but has no download, for example after an
					// ignored failure, gets no entry.
					if (!delete && !downloads.TryGetValue(file, out temporaryName))
						continue;
					if (!delete)
						Directory.CreateDirectory(Path.GetDirectoryName(file.LocalPath));
					writer.WriteStartElement("PendingFileAction");
					writer.WriteElementString("Action", delete ? "Delete" : "Copy");
					writer.WriteElementString("TemporaryName", delete ? "" : downloads[file]);
					// LocalPath is split into file name and folder for the processor.
					writer.WriteElementString("RealName", Path.GetFileName(file.LocalPath));
					writer.WriteElementString("TargetPath", Path.GetDirectoryName(file.LocalPath));
					writer.WriteEndElement();
				}

				foreach (ExternalCommand command in commands)
				{
					writer.WriteStartElement("ExternalCommand");
					writer.WriteElementString("Title", command.Title);
					writer.WriteElementString("Filename", command.Filename);
					writer.WriteElementString("Arguments", command.Arguments);
					writer.WriteElementString("Wait", command.Wait.ToString().ToLowerInvariant());
					writer.WriteElementString("Timeout", command.Timeout.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Called from Run's catch blocks; any error here is swallowed so that it cannot replace
		/// the exception being reported.
		/// </summary>
		private static void DeletePendingActions()
		{
			try
			{
				Directory.Delete(pendingActionsFolder, true);
			}
			catch
			{
			}
		}
	}
}
