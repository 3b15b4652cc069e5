using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO;
using Dranefen.GUI.Dialogs;
using Dranefen.General.Forms;
using Microsoft.Win32;

namespace Dranefen.General
{
    public static partial class MainApplication
    {
        // Writable class-wrapped properties
        public static GlobalConfiguration Configuration = new GlobalConfiguration();

        // Private variables
        private static ExceptionDialog m_exceptionDialog;
        private static string m_strApplicationLocation = null;
        private static Dranefen.GUI.Dialogs.PrintPreviewDialog m_printPreviewDialog = null;

        #region Werkmethodes

        // Show the exception dialog
        public static void ShowExceptionDialog(Exception e, ref bool requestedAbort)
        {
            ShowExceptionDialog(e, null, ref requestedAbort);
            return;
        }

        // Show the exception dialog, with an owner specified
        public static void ShowExceptionDialog(Exception e, Form owner, ref bool requestedAbort)
        {
            // Invoke if needed
            if (null != owner)
                if (owner.InvokeRequired)
                {
                    object[] args = new object[] { e, owner, requestedAbort };
                    owner.Invoke(new ExceptionDialogHandler(MainApplication.ShowExceptionDialog), args);
                    requestedAbort = (bool)args[2];
                    return;
                }


            // Instantiate the exception dialog
            if (null == m_exceptionDialog)
                m_exceptionDialog = new ExceptionDialog();

            // Show the exception
            m_exceptionDialog.Exception = e;
            InvokeManager.ShowDialogForm(m_exceptionDialog);

            // Give callback for the user options
            requestedAbort = (m_exceptionDialog.DialogResult == DialogResult.Abort);

            return;
        }

        public static string GetTempFileName()
        {
            return GetTempFileName(null);
        }

        public static string GetTempFileName(string sourceFilename)
        {
            // If there is no explicit sourcefile specified, or the option has been disabled, use the regular GetTempFileName
            if (string.IsNullOrEmpty(sourceFilename) || !Configuration.UseSameFolderForTempFiles)
                return Path.GetTempFileName();
            else
            {
                return string.Format(TextHelpers.DecodeBase64Text("ewAwAH0ALgB0AGUAbQBwAA=="), sourceFilename);
            }
        }

        #endregion

        #region globale Eigenschaften

        // The folder on the hard drive where the application resides
        public static string ApplicationLocation
        {
            get
            {
                // If there is already a cached value, return it to save time
                if (!string.IsNullOrEmpty(m_strApplicationLocation))
                    return m_strApplicationLocation;

                // Find where the version is stored
                RegistryKey environmentKey = Registry.LocalMachine.OpenSubKey(("SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Environment"));
                // Without the keys the installer writes there is no location: null
                if (environmentKey == null)
                    return null;
                string versionSubkey = environmentKey.GetValue(TextHelpers.DecodeBase64Text("QQBjAHQAaQB2AGUAVgBlAHIAcwBpAG8AbgA=")) as string;
                environmentKey.Close();

                // Find where the application location is stored
                RegistryKey applicationKey = Registry.LocalMachine.OpenSubKey(string.Format("SOFTWARE\\Actannotateor{0}", versionSubkey));
                if (applicationKey == null)
                    return null;
                m_strApplicationLocation = applicationKey.GetValue(TextHelpers.DecodeBase64Text("QQBwAHAAbABpAGMAYQB0AGkAbwBuAEwAbwBjAGEAdABpAG8AbgA=")) as string;
                applicationKey.Close();

                return m_strApplicationLocation;
            }
        }

        public static Dranefen.GUI.Dialogs.PrintPreviewDialog PrintPreviewDialog
        {
            get
            {
                // Create the printpreview dialog
                if (null == m_printPreviewDialog)
                    m_printPreviewDialog = new Dranefen.GUI.Dialogs.PrintPreviewDialog();

                return m_printPreviewDialog;
            }
        }

        #endregion
    }
}
