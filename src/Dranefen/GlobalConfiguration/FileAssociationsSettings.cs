/*
 * Shows and edits three registry-backed settings: which listed image extensions belong to this
 * program, the icon of associated files, and a shell context-menu entry. The constructor builds
 * the controls and then reads the registry. LoadSettings ticks each associated extension, moves
 * the track bar to the stored icon index and checks the box when the handler key exists, and it
 * disables the whole control if any read throws. Every user edit sets MadeChanges. SaveSettings
 * writes only when the control is enabled and that flag is set, and then only for the groups that
 * loading left enabled. Associating an extension keeps its previous class in a separate value so
 * that unchecking can restore it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Dranefen.GlobalConfiguration.Properties;
using Dranefen.General;
using Dranefen.GUI;
using Dranefen.General.Language;

namespace Dranefen.GlobalConfiguration
{
	/// <summary>
	/// This is a custom control that provides
	/// only the options relating to the files associations.
	/// </summary>
	public sealed partial class FileAssociationsSettings : UserControl
	{
		public FileAssociationsSettings()
		{
			InitializeComponent();
			LoadSettings();
		}

		#region Dll Functions

		/// <summary>
		/// Used after the icon is saved: SHCNE_ASSOCCHANGED tells the shell that associations
		/// changed so it refreshes icons, and no item pointers are needed.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("shell32.dll")]
		private static extern void SHChangeNotify
		(
			ShellChangeType wEventId,
			HChangeNotifyFlags uFlags,
			IntPtr dwItem1,
			IntPtr dwItem2
		);

		#endregion

		#region Private Variables

		// Set when the user changes any option; the settings are only saved then
		bool MadeChanges = false;

		#endregion

		#region Initial File Associations/Qt Settings

		/// <summary>
		/// The groups load in this order; the first exception skips the rest, shows its message and
		/// disables the control, and a disabled control makes SaveSettings write nothing.
		/// </summary>
		public void LoadSettings()
		{
			MadeChanges = false;
			try
			{
				LoadFileAssociations();
				LoadDefaultIconData();
				LoadContextMenuHandler();
			}
			catch (Exception exc)
			{
				MsgBox.Show("Error" + exc.Message, "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
				this.Enabled = false;
			}
		}

		/// <summary>
		/// Check the Context Menu Handler registry key and see
		/// if reflect the check state of the Qt checkbox
		/// </summary>
		private void LoadContextMenuHandler()
		{
			RegistryKey contextMenuHandlerKey =
                Registry.ClassesRoot.OpenSubKey(TextHelpers.DecodeBase64Text("KgBcAHMAaABlAGwAbABlAHgAXABDAG8AbgB0AGUAeAB0AE0AZQBuAHUASABhAG4AZABsAGUAcgBzAFwAVAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwA="));

			// The box only mirrors whether the handler key exists; OpenSubKey returns null for a
			// missing key.
			chkAddQtContextMenu.Checked = (contextMenuHandlerKey != null);

			if (contextMenuHandlerKey != null)
			{
				contextMenuHandlerKey.Close();
			}
			else
			{
				// With no key the group stays disabled, and SaveSettings then leaves the
				// context-menu entry as it is.
				grpQtSettings.Enabled = false;
			}
		}

		/// <summary>
		/// Get the previous icon data and configure the track bar
		/// </summary>
		private void LoadDefaultIconData()
		{
			RegistryKey machineIconKey =
				Registry.LocalMachine.OpenSubKey(TextHelpers.DecodeBase64Text("UwBvAGYAdAB3AGEAcgBlAFwAQwBsAGEAcwBzAGUAcwBcAFQAdwBpAG4AcwAuAFYAaQBzAGkAbwBuAHMAXABEAGUAZgBhAHUAbAB0AEkAYwBvAG4A"));

			string DefaultIcon = null;
			if (machineIconKey != null)
			{
				// The key's default value; a missing or non-string value leaves null, so the bar
				// falls back to 1.
				DefaultIcon = machineIconKey.GetValue(string.Empty) as string;

				int iconindex = 0;
				if (DefaultIcon != null)
				{
					try
					{
						// Icon index is the last character
						string filename = Path.GetFileName(DefaultIcon);
						// The last character of the file name is read as the index: a value ending
						// in ",3" gives 3. TryParse leaves 0 for a non-digit, and an empty file
						// name makes Substring throw, which the catch absorbs.
						string index = filename.Substring(filename.Length - 1, 1);
						int.TryParse(index, out iconindex);
					}
					catch
					{
						DefaultIcon = null;
					}
				}

				// 0 means that no usable index was found, and it maps to the first icon.
				if (iconindex == 0)
				{
					trkQtIcon.Value = 1;
				}
				else
				{
					trkQtIcon.Value = iconindex;
				}

				machineIconKey.Close();
			}
			else
			{
				// Without the machine key the icon group is disabled, and saving neither writes
				// the icon nor notifies the shell.
				grpSetDefaultIcon.Enabled = false;
			}
		}

		/// <summary>
		/// Check the classes and make sure all
		/// registry keys are written properly
		/// </summary>
		private void LoadFileAssociations()
		{
			// Each item's text is formatted into the class key path by CheckClass.
			for (int i = 0; i < lvAssociations.Items.Count; i++)
			{
				string name = lvAssociations.Items[i].Text;
				lvAssociations.Items[i].Checked = CheckClass(name);
			}
		}

		/// <summary>
		/// Loads the classes and store assocation state
		/// </summary>
		/// <param name="classname"></param>
		/// <returns></returns>
		private bool CheckClass(string classname)
		{
			bool check = false;

			RegistryKey classKey =
				Registry.LocalMachine.OpenSubKey(string.Format(TextHelpers.DecodeBase64Text("UwBvAGYAdAB3AGEAcgBlAFwAQwBsAGEAcwBzAGUAcwBcAC4AewAwAH0A"), classname));

			if (classKey != null)
			{
				object identifier = classKey.GetValue(string.Empty);
				// An extension counts as associated only when the default value equals
				// Settings.UWTFile exactly; a non-string value gives null and leaves it unchecked.
				check = (identifier as string) == Settings.UWTFile;
				classKey.Close();

			}
			// A missing class key leaves the extension unchecked (saving writes it) and the other groups as they are.
			return check;
		}

		#endregion

		#region Save Associations

		/// <summary>
		/// Each extension is written to both ClassesRoot and LocalMachine with the same checked
		/// state, then the context menu, then the icon. An exception stops the remaining writes and
		/// keeps the earlier ones; a SecurityException gets the permission message and anything
		/// else gets its own message.
		/// </summary>
		public void SaveSettings()
		{
			if (Enabled && MadeChanges)
			{
				try
				{
					if (grpStandard.Enabled)
					{
						for (int i = 0; i < lvAssociations.Items.Count; i++)
						{
							string name = lvAssociations.Items[i].Text;
							SaveClass(RegistryHive.ClassesRoot, name, lvAssociations.Items[i].Checked);
							SaveClass(RegistryHive.LocalMachine, name, lvAssociations.Items[i].Checked);
						}
					}

					if (grpQtSettings.Enabled)
					{
						SaveContextMenu();
					}

					if (grpSetDefaultIcon.Enabled)
					{
						SaveDefaultIcon();
						// update explorer icons
						SHChangeNotify(
							ShellChangeType.SHCNE_ASSOCCHANGED,
							HChangeNotifyFlags.SHCNF_IDLIST,
							IntPtr.Zero,
							IntPtr.Zero);
					}
				}
				catch (System.Security.SecurityException)
				{
					MsgBox.Show(Language.Configuration_File_Associations_PermissionErr, "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
				}
				catch (Exception exc)
				{
					MsgBox.Show("Error" + exc.Message, "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
				}
			}
		}

		/// <summary>
		/// Saves the default icon path
		/// </summary>
		private void SaveDefaultIcon()
		{
			// CreateSubKey opens the key or creates it, so this works whether or not loading found
			// it. For bar position 3 both keys get "<application path>,3", whose last character
			// LoadDefaultIconData reads back.
			RegistryKey machineIconKey =
				Registry.LocalMachine.CreateSubKey(TextHelpers.DecodeBase64Text("UwBvAGYAdAB3AGEAcgBlAFwAQwBsAGEAcwBzAGUAcwBcAFQAdwBpAG4AcwAuAFYAaQBzAGkAbwBuAHMAXABEAGUAZgBhAHUAbAB0AEkAYwBvAG4A"));

			if (machineIconKey != null)
			{
				machineIconKey.SetValue(string.Empty, string.Format("{0},{1}", MainApplication.ApplicationLocation, trkQtIcon.Value));
				machineIconKey.Close();
			}

			RegistryKey classesIconKey =
				Registry.ClassesRoot.CreateSubKey(TextHelpers.DecodeBase64Text("VAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwBcAEQAZQBmAGEAdQBsAHQASQBjAG8AbgA="));

			if (classesIconKey != null)
			{
				classesIconKey.SetValue(string.Empty, string.Format("{0},{1}", MainApplication.ApplicationLocation, trkQtIcon.Value));
				classesIconKey.Close();
			}
		}

		/// <summary>
		/// Save the context menu setting
		/// </summary>
		private void SaveContextMenu()
		{
			// save the context menu
			if (chkAddQtContextMenu.Checked)
			{
				// Checked: the handler key gets the fixed GUID string as its default value, and a
				// second key under a fixed name gets its own fixed default value.
				RegistryKey contextMenuHandlerKey =
					Registry.ClassesRoot.CreateSubKey(TextHelpers.DecodeBase64Text("KgBcAHMAaABlAGwAbABlAHgAXABDAG8AbgB0AGUAeAB0AE0AZQBuAHUASABhAG4AZABsAGUAcgBzAFwAVAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwA="));
				contextMenuHandlerKey.SetValue(string.Empty, "{aaacbad4-1bd6-4d4f-9383-1bf53f993653}", RegistryValueKind.String);
				contextMenuHandlerKey.Close();

				RegistryKey Key =
					Registry.ClassesRoot.CreateSubKey("7B61616163626164342D316264362D346434662D393338332D316266353366393933363533");
				Key.SetValue(string.Empty, TextHelpers.DecodeBase64Text("ewBhAGEAYQBjAGMAYgBhADQALQAxAGIAZAA2AC0ANABkADQAZgAtADkAMwA4ADMALQAxAGIAZgA1ADMAZgA5ADkAMwA2ADUAMwB9AA=="), RegistryValueKind.String);
				Key.Close();
			}
			else
			{
				// Unchecked: each key is deleted only after OpenSubKey shows that it exists,
				// because DeleteSubKey throws on a missing key. The second key is the same
				// ClassesRoot icon key that SaveDefaultIcon writes. SaveSettings calls this method
				// first, so when the icon group is enabled that key is written again right
				// afterwards.
				RegistryKey contextMenuHandlerKey =
					Registry.ClassesRoot.OpenSubKey(TextHelpers.DecodeBase64Text("KgBcAHMAaABlAGwAbABlAHgAXABDAG8AbgB0AGUAeAB0AE0AZQBuAHUASABhAG4AZABsAGUAcgBzAFwAVAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwA="));
				if (contextMenuHandlerKey != null)
				{
					contextMenuHandlerKey.Close();
					Registry.ClassesRoot.DeleteSubKey(TextHelpers.DecodeBase64Text("KgBcAHMAaABlAGwAbABlAHgAXABDAG8AbgB0AGUAeAB0AE0AZQBuAHUASABhAG4AZABsAGUAcgBzAFwAVAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwA="));
				}

				RegistryKey classesIconKey =
					Registry.ClassesRoot.OpenSubKey(TextHelpers.DecodeBase64Text("VAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwBcAEQAZQBmAGEAdQBsAHQASQBjAG8AbgA="));

				if (classesIconKey != null)
				{
					classesIconKey.Close();
					Registry.ClassesRoot.DeleteSubKey(TextHelpers.DecodeBase64Text("VAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwBcAEQAZQBmAGEAdQBsAHQASQBjAG8AbgA="));
				}
			}
		}

		/// <summary>
		/// Set the Structured Storage string for different files
		/// </summary>
		/// <param name="hive"></param>
		/// <param name="classname"></param>
		/// <param name="checkstate"></param>
		private void SaveClass(RegistryHive hive, string classname, bool checkstate)
		{
			// Only ClassesRoot is handled on its own; any other hive value writes under
			// LocalMachine.
			RegistryKey parentKey = null;

			if (hive == RegistryHive.ClassesRoot)
			{
				parentKey = Registry.ClassesRoot.CreateSubKey(string.Format(TextHelpers.DecodeBase64Text("LgB7ADAAfQA="), classname));
			}
			else
			{
				parentKey =
					Registry.LocalMachine.CreateSubKey(string.Format(TextHelpers.DecodeBase64Text("UwBvAGYAdAB3AGEAcgBlAFwAQwBsAGEAcwBzAGUAcwBcAC4AewAwAH0A"), classname));
			}

			if (parentKey != null)
			{
				// Checking copies the current default value (empty when absent) into the backup
				// value and then sets the default to Settings.UWTFile. For example, a default of
				// "A" becomes UWTFile with "A" kept as the backup. When the default is already
				// UWTFile nothing is written, so saving again never overwrites the backup with
				// this program's own class.
				if (checkstate)
				{
					// keep the previous class so it can be restored later
					string OldClass = parentKey.GetValue(string.Empty) as string;
					if (OldClass == null)
					{
						OldClass = string.Empty;
					}

					if (OldClass != Settings.UWTFile)
					{
						parentKey.SetValue(TextHelpers.DecodeBase64Text("VAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwAuAE8AbABkAA=="), OldClass, RegistryValueKind.String);
						parentKey.SetValue(string.Empty, Settings.UWTFile, RegistryValueKind.String);
					}
				}
				else
				{
					// if checkstate is false, and the previous value was
					// UWT we restore the stored previous class,
					// otherwise leave it.

					string currentClass = parentKey.GetValue(string.Empty) as string;

					// Unchecking changes the key only while its default is still this program's
					// class. The backup becomes the default again, and an absent backup gives an
					// empty default. The backup value is then removed. A class set by another
					// program is left alone.
					if (currentClass == Settings.UWTFile)
					{
						string OldClass = parentKey.GetValue(TextHelpers.DecodeBase64Text("VAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwAuAE8AbABkAA==")) as string;
						if (OldClass == null)
						{
							OldClass = string.Empty;
						}

						parentKey.SetValue(string.Empty, OldClass, RegistryValueKind.String);
						parentKey.DeleteValue(TextHelpers.DecodeBase64Text("VAB3AGkAbgBzAC4AVgBpAHMAaQBvAG4AcwAuAE8AbABkAA=="));
					}
				}

				parentKey.Close();
			}
		}
		
		#endregion

		#region EventHandlers

		/// <summary>
		/// MadeChanges is set even when every item already had this state, so the next save
		/// rewrites every class.
		/// </summary>
		private void btnCheckAll_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in lvAssociations.Items)
			{
				item.Checked = true;
			}
			MadeChanges = true;

		}

		private void btnUncheckAll_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in lvAssociations.Items)
			{
				item.Checked = false;
			}

			MadeChanges = true;
		}

		private void trkQtIcon_ValueChanged(object sender, EventArgs e)
		{
			// Only positions 1 to 4 have an image. The designer limits the bar to that range, so
			// the switch needs no default.
			switch (trkQtIcon.Value)
			{
				case 1:
					picIndex.Image = Resources.FileIcon1;
					break;
				case 2:
					picIndex.Image = Resources.FileIcon2;
					break;
				case 3:
					picIndex.Image = Resources.FileIcon3;
					break;
				case 4:
					picIndex.Image = Resources.FileIcon4;
					break;
			}

			MadeChanges = true;
		}

		private void chkAddQtContextMenu_CheckedChanged(object sender, EventArgs e)
		{
			MadeChanges = true;
		}

		private void lvAssociations_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			MadeChanges = true;
		}
		#endregion

        #region Visual Designer

		private System.ComponentModel.IContainer components;
		private Dranefen.GUI.GroupBox grpStandard;
		private Dranefen.GUI.GroupBox grpSetDefaultIcon;
		private Dranefen.GUI.GroupBox grpQtSettings;
		private Dranefen.GUI.CheckBox chkAddQtContextMenu;
		private Dranefen.GUI.Button btnCheckAll;
		private Dranefen.GUI.Button btnUncheckAll;
		private Dranefen.GUI.PictureBox picIndex;
		private Dranefen.GUI.HorizontalTrackBar trkQtIcon;
		private System.Windows.Forms.Panel pnlAssociations;
		private System.Windows.Forms.ListView lvAssociations;

		/// <summary>
		/// The designer container is disposed only for an explicit Dispose; the base class then
		/// disposes the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
    }
}
