using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Dranefen.General
{
	public static partial class MainApplication
	{
		// The version the installer writes under the session environment; the application key is named after it
		private const string InstalledVersion = "\\1.0";

		/// <summary>
		/// Starts the application: loads the configuration and runs the host window, which saves the
		/// configuration when it closes; the showroom panel fills it. Unhandled exceptions are shown in the exception dialog.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// An installer writes where the application is; a run without one writes it first
			RegistryKey environment = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Environment");
			if (environment == null || environment.GetValue(TextHelpers.DecodeBase64Text("QQBjAHQAaQB2AGUAVgBlAHIAcwBpAG8AbgA=")) == null)
				RegisterApplicationLocation(Application.StartupPath);

			Configuration = GlobalConfiguration.Load();

			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			HostWindow window = new HostWindow();
			window.ApplicationPanel = new Dranefen.Showroom.ShowroomPanel(window);
			Application.Run(window);
		}

		/// <summary>
		/// Writes the registry keys that the installer writes and ApplicationLocation reads: the active
		/// version under the session environment, and the application folder under that version.
		/// </summary>
		public static void RegisterApplicationLocation(string location)
		{
			RegistryKey environment = Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Environment");
			environment.SetValue(TextHelpers.DecodeBase64Text("QQBjAHQAaQB2AGUAVgBlAHIAcwBpAG8AbgA="), InstalledVersion);
			environment.Close();

			RegistryKey application = Registry.LocalMachine.CreateSubKey(string.Format("SOFTWARE\\Actannotateor{0}", InstalledVersion));
			application.SetValue(TextHelpers.DecodeBase64Text("QQBwAHAAbABpAGMAYQB0AGkAbwBuAEwAbwBjAGEAdABpAG8AbgA="), location);
			application.Close();

			m_strApplicationLocation = null;
		}

		// An exception nothing caught on the window thread: the user sees it and may end the application
		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			bool requestedAbort = false;
			ShowExceptionDialog(e.Exception, ref requestedAbort);
			if (requestedAbort)
				Application.Exit();
		}
	}
}
