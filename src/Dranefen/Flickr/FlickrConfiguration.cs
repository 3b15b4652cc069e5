using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Dranefen.Flickr
{
	/// <summary>
	/// The Flickr settings: the service's address, the signed-in accounts with their tokens and the
	/// account used for uploads; kept as XML in the user's application-data folder.
	/// </summary>
	public class FlickrConfiguration
	{
		/// <summary>
		/// A Flickr account and the token the service gave it at sign-in.
		/// </summary>
		public class Account
		{
			public string UserName;
			public string Token;
		}

		/// <summary>
		/// The file the settings are saved to and loaded from.
		/// </summary>
		public static string SettingsFile = Path.Combine(
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dranefen"),
			"FlickrConfiguration.xml");

		/// <summary>
		/// The address of the photo-sharing service (its sign-in and upload requests are made below it).
		/// </summary>
		public string ServiceAddress = "http://127.0.0.1:8766/";

		/// <summary>
		/// The accounts signed in so far.
		/// </summary>
		public List<Account> Accounts = new List<Account>();

		/// <summary>
		/// The name of the account photos are uploaded to.
		/// </summary>
		public string CurrentUser;

		/// <summary>
		/// The token of the current account, or null when there is none.
		/// </summary>
		[XmlIgnore]
		public string CurrentUserToken
		{
			get
			{
				Account account = Accounts.Find(a => a.UserName == CurrentUser);
				return account == null ? null : account.Token;
			}
		}

		/// <summary>
		/// Tells whether any account has been signed in; with reload the settings file is read
		/// again first.
		/// </summary>
		public bool AreUsersExist(bool reload)
		{
			if (reload && File.Exists(SettingsFile))
			{
				FlickrConfiguration saved = Load();
				Accounts = saved.Accounts;
				CurrentUser = saved.CurrentUser;
			}
			return Accounts.Count > 0;
		}

		/// <summary>
		/// Loads the saved settings, or the defaults when none were saved.
		/// </summary>
		public static FlickrConfiguration Load()
		{
			if (!File.Exists(SettingsFile))
				return new FlickrConfiguration();

			using (FileStream stream = File.OpenRead(SettingsFile))
				return (FlickrConfiguration)new XmlSerializer(typeof(FlickrConfiguration)).Deserialize(stream);
		}

		/// <summary>
		/// Saves the settings to the settings file.
		/// </summary>
		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
			using (FileStream stream = File.Create(SettingsFile))
				new XmlSerializer(typeof(FlickrConfiguration)).Serialize(stream, this);
		}
	}
}
