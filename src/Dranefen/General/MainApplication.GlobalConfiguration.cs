using System;
using System.IO;
using System.Xml.Serialization;

namespace Dranefen.General
{
	public static partial class MainApplication
	{
		/// <summary>
		/// The application's own settings, kept as XML in the user's application-data folder.
		/// Other parts add their settings to this partial class.
		/// </summary>
		public partial class GlobalConfiguration
		{
			// The image file extensions the application opens, without the dot
			private static readonly string[] supportedImageFilesExtensions =
				new string[] { "jpg", "jpeg", "png", "bmp", "gif", "tif", "tiff" };

			private bool useSameFolderForTempFiles;
			private bool checkForNonFinalVersions;
			private string updateServerAddress = "http://127.0.0.1:8765/";

			/// <summary>
			/// The file the configuration is saved to and loaded from.
			/// </summary>
			public static string SettingsFile = Path.Combine(
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dranefen"),
				"GlobalConfiguration.xml");

			/// <summary>
			/// Temporary files for a source file are made beside it instead of in the temp folder.
			/// </summary>
			public bool UseSameFolderForTempFiles
			{
				get { return useSameFolderForTempFiles; }
				set { useSameFolderForTempFiles = value; }
			}

			/// <summary>
			/// Updates offer beta versions too.
			/// </summary>
			public bool CheckForNonFinalVersions
			{
				get { return checkForNonFinalVersions; }
				set { checkForNonFinalVersions = value; }
			}

			/// <summary>
			/// The address of the update server "Check for Updates..." asks.
			/// </summary>
			public string UpdateServerAddress
			{
				get { return updateServerAddress; }
				set { updateServerAddress = value; }
			}

			/// <summary>
			/// Returns each supported image file extension between the given prefix and suffix
			/// (e.g. "*." and "" give "*.jpg").
			/// </summary>
			public string[] GetSupportedImageFilesExtensions(string prefix, string suffix)
			{
				string[] result = new string[supportedImageFilesExtensions.Length];
				for (int i = 0; i < result.Length; i++)
					result[i] = prefix + supportedImageFilesExtensions[i] + suffix;
				return result;
			}

			/// <summary>
			/// Loads the saved configuration, or the defaults when none was saved.
			/// </summary>
			public static GlobalConfiguration Load()
			{
				if (!File.Exists(SettingsFile))
					return new GlobalConfiguration();

				using (FileStream stream = File.OpenRead(SettingsFile))
					return (GlobalConfiguration)new XmlSerializer(typeof(GlobalConfiguration)).Deserialize(stream);
			}

			/// <summary>
			/// Saves the configuration to the settings file.
			/// </summary>
			public void Save()
			{
				Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
				using (FileStream stream = File.Create(SettingsFile))
					new XmlSerializer(typeof(GlobalConfiguration)).Serialize(stream, this);
			}
		}
	}
}
