using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Plugins.Searching;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The search window: a tab with the search dialog of each provider (files, image, Exif), whether
	/// all criteria or any must match, and the folder to search. The dialogs keep their state
	/// between searches.
	/// </summary>
	public class SearchForm : SkinnedForm
	{
		private static readonly DialogState[] states = new DialogState[3];

		private readonly SearchingPluginBase[] providers = { new FileSearchProvider(), new ImageSearchProvider(), new ExifSearchProvider() };
		private readonly BaseSearchDialog[] dialogs = new BaseSearchDialog[3];
		private readonly TabControl tabControl = new TabControl();
		private readonly Dranefen.GUI.RadioButton allRadioButton = new Dranefen.GUI.RadioButton();
		private readonly Dranefen.GUI.RadioButton anyRadioButton = new Dranefen.GUI.RadioButton();
		private readonly Label folderLabel = new Label();
		private readonly TextBox folderTextBox = new TextBox();
		private readonly Dranefen.GUI.Button browseButton = new Dranefen.GUI.Button();
		private readonly Dranefen.GUI.Button okButton = new Dranefen.GUI.Button();
		private readonly Dranefen.GUI.Button cancelButton = new Dranefen.GUI.Button();

		/// <summary>
		/// The dialogs' tabs above the all/any choice, the folder box with its browse button under
		/// them, OK and Cancel at the bottom.
		/// </summary>
		/// <param name="folder">The folder offered first.</param>
		public SearchForm(string folder)
		{
			string[] titles = { "Files", "Image", "Exif" };
			tabControl.SetBounds(8, 8, 328, 404);
			for (int i = 0; i < dialogs.Length; i++)
			{
				dialogs[i] = providers[i].CreateSearchDialog();
				dialogs[i].Dock = DockStyle.Fill;
				if (states[i] != null)
					dialogs[i].LoadState(states[i]);
				TabPage page = new TabPage(titles[i]);
				page.Controls.Add(dialogs[i]);
				tabControl.TabPages.Add(page);
			}
			allRadioButton.Text = "All criteria";
			allRadioButton.Checked = true;
			allRadioButton.SetBounds(8, 420, 120, 20);
			anyRadioButton.Text = "Any criterion";
			anyRadioButton.SetBounds(136, 420, 120, 20);
			folderLabel.Text = "Folder:";
			folderLabel.SetBounds(8, 451, 52, 20);
			folderTextBox.Text = folder;
			folderTextBox.SetBounds(60, 448, 240, 20);
			browseButton.Text = "...";
			browseButton.SetBounds(304, 447, 32, 22);
			browseButton.Click += new EventHandler(OnBrowseClick);
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.SetBounds(180, 480, 75, 24);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(261, 480, 75, 24);
			Controls.AddRange(new Control[] { tabControl, allRadioButton, anyRadioButton, folderLabel, folderTextBox, browseButton, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(344, 512);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Search";
		}

		/// <summary>
		/// The folder to search.
		/// </summary>
		public string Folder
		{
			get { return folderTextBox.Text; }
		}

		/// <summary>
		/// Keeps the dialogs' state and makes the search: each provider whose dialog is not neutral
		/// with its settings.
		/// </summary>
		/// <returns>The search, or null without a criterion or an existing folder.</returns>
		public ImageEntry CreateImageEntry()
		{
			Dictionary<SearchingPluginBase, ProviderParameters> chosen = new Dictionary<SearchingPluginBase, ProviderParameters>();
			for (int i = 0; i < dialogs.Length; i++)
			{
				states[i] = dialogs[i].SaveState();
				if (!dialogs[i].IsSettingsNeutral)
					chosen[providers[i]] = dialogs[i].Settings;
			}
			if (chosen.Count == 0 || !Directory.Exists(Folder))
				return null;
			return new ImageEntry(Folder, new SearchParameters(allRadioButton.Checked), chosen);
		}

		private void OnBrowseClick(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.SelectedPath = Folder;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					folderTextBox.Text = dialog.SelectedPath;
			}
		}
	}
}
