using System;
using System.Net;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.Flickr
{
	/// <summary>
	/// Lets the user choose the Flickr account photos are uploaded to, or sign in a new one
	/// through the service's sign-in; OK makes the chosen account the current one.
	/// </summary>
	public sealed partial class AccountChooseDialog : SkinnedForm
	{
		public AccountChooseDialog()
		{
			InitializeComponent();
			foreach (FlickrConfiguration.Account account in FlickrPanel.Configuration.Accounts)
				accountsList.Items.Add(account.UserName);
			accountsList.SelectedItem = FlickrPanel.Configuration.CurrentUser;
			okButton.Enabled = accountsList.SelectedIndex >= 0;
		}

		/// <summary>
		/// Asks the service for a token for the user name typed and keeps the account.
		/// </summary>
		private void signInButton_Click(object sender, EventArgs e)
		{
			string userName = userNameBox.Text.Trim();
			if (userName.Length == 0)
				return;

			FlickrConfiguration configuration = FlickrPanel.Configuration;
			string token;
			try
			{
				using (WebClient client = new WebClient())
					token = client.DownloadString(new Uri(new Uri(configuration.ServiceAddress),
						"auth?user=" + Uri.EscapeDataString(userName)));
			}
			catch (WebException ex)
			{
				MsgBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error, this);
				return;
			}

			configuration.Accounts.RemoveAll(a => a.UserName == userName);
			configuration.Accounts.Add(new FlickrConfiguration.Account { UserName = userName, Token = token });
			configuration.Save();
			if (!accountsList.Items.Contains(userName))
				accountsList.Items.Add(userName);
			accountsList.SelectedItem = userName;
			userNameBox.Text = string.Empty;
		}

		private void accountsList_SelectedIndexChanged(object sender, EventArgs e)
		{
			okButton.Enabled = accountsList.SelectedIndex >= 0;
		}

		/// <summary>
		/// Makes the selected account the current one and saves the choice.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			FlickrPanel.Configuration.CurrentUser = (string)accountsList.SelectedItem;
			FlickrPanel.Configuration.Save();
			DialogResult = DialogResult.OK;
		}
	}
}
