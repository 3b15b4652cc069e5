/*
 * Hosts wizard pages in a PanelsHost and drives them with the Previous, Next and Close buttons.
 * Page order is worked out again from the host's Controls on every click, so pages a subclass adds
 * join the sequence in the order they were added. Each page change runs the handler that copies
 * the page's Text into the title and relabels Next as Finish on the last page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.General.Forms
{
	/// <summary>
	/// A wizard: its pages are the hosted panels of <see cref="PanelsHost"/>, in the order of the host's
	/// controls, starting with <see cref="defaultPanel1"/>. "Next" shows the following page (on the last
	/// page it closes the wizard), "Previous" the page before; the title shows the page's Text.
	/// Setting a button's own property enables or disables that button; setting
	/// <see cref="NavigationEnabled"/> disables all buttons, or enables those whose own property is true.
	/// </summary>
	public class WizardBase : SkinnedForm
	{
		private Label titleLabel;
		private PanelsHost panelsHost;
		private Panel buttonsPanel;
		private Dranefen.GUI.Button previousButton;
		private Dranefen.GUI.Button nextButton;
		private Dranefen.GUI.Button closeButton;
		private bool previousEnabled = true;
		private bool nextEnabled = true;
		private bool closeEnabled = true;
		private bool navigationEnabled = true;

		/// <summary>
		/// The first page.
		/// </summary>
		protected HostedPanel defaultPanel1;

		/// <summary>
		/// The second page.
		/// </summary>
		protected HostedPanel defaultPanel2;

		public WizardBase()
		{
			InitializeComponent();
			// Runs after InitializeComponent, so the host and both default pages already exist.
			panelsHost.SelectedPanel = defaultPanel1;
		}

		/// <summary>
		/// Holds the pages of the wizard.
		/// </summary>
		public PanelsHost PanelsHost
		{
			get { return panelsHost; }
		}

		public bool PreviousEnabled
		{
			get { return previousEnabled; }
			set { previousEnabled = value; previousButton.Enabled = value; }
		}

		public bool NextEnabled
		{
			get { return nextEnabled; }
			set { nextEnabled = value; nextButton.Enabled = value; }
		}

		public bool CloseEnabled
		{
			get { return closeEnabled; }
			set { closeEnabled = value; closeButton.Enabled = value; }
		}

		/// <summary>
		/// False disables all buttons; true enables those whose own property is true.
		/// </summary>
		public bool NavigationEnabled
		{
			get { return navigationEnabled; }
			set
			{
				navigationEnabled = value;
				previousButton.Enabled = value && previousEnabled;
				nextButton.Enabled = value && nextEnabled;
				closeButton.Enabled = value && closeEnabled;
			}
		}

		/// <summary>
		/// Builds a new list on each read; controls that are not HostedPanel are skipped and do not
		/// count as pages.
		/// </summary>
		private List<HostedPanel> Pages
		{
			get
			{
				List<HostedPanel> pages = new List<HostedPanel>();
				foreach (Control control in panelsHost.Controls)
				{
					if (control is HostedPanel)
						pages.Add((HostedPanel)control);
				}
				return pages;
			}
		}

		private void UpdateNextText()
		{
			List<HostedPanel> pages = Pages;
			// IndexOf gives -1 when the selected panel is not a page; with three pages the text
			// reads Finish only at index 2.
			nextButton.Text = pages.IndexOf(panelsHost.SelectedPanel) == pages.Count - 1 ? "Finish" : "Next >";
		}

		private void previousButton_Click(object sender, EventArgs e)
		{
			List<HostedPanel> pages = Pages;
			int index = pages.IndexOf(panelsHost.SelectedPanel);
			// On the first page, or when the selection is not a page, nothing happens.
			if (index > 0)
				panelsHost.SelectedPanel = pages[index - 1];
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			List<HostedPanel> pages = Pages;
			int index = pages.IndexOf(panelsHost.SelectedPanel);
			// When the selection is not a page, index -1 moves to the first page; on the last page
			// the wizard closes instead.
			if (index < pages.Count - 1)
				panelsHost.SelectedPanel = pages[index + 1];
			else
				Close();
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void panelsHost_SelectedPanelChanged(object sender, PanelsHost.HostedPanelEventArgs e)
		{
			titleLabel.Text = e.Panel == null ? string.Empty : e.Panel.Text;
			UpdateNextText();
		}

		/// <summary>
		/// Docking runs in reverse order of addition: titleLabel, added last, docks to the top
		/// first, then buttonsPanel to the bottom, and panelsHost fills what is left.
		/// </summary>
		private void InitializeComponent()
		{
			this.titleLabel = new Label();
			this.panelsHost = new PanelsHost();
			this.defaultPanel1 = new HostedPanel();
			this.defaultPanel2 = new HostedPanel();
			this.buttonsPanel = new Panel();
			this.previousButton = new Dranefen.GUI.Button();
			this.nextButton = new Dranefen.GUI.Button();
			this.closeButton = new Dranefen.GUI.Button();
			this.buttonsPanel.SuspendLayout();
			this.panelsHost.SuspendLayout();
			this.SuspendLayout();
			//
			// titleLabel
			//
			this.titleLabel.Dock = DockStyle.Top;
			this.titleLabel.Font = new Font(this.Font.FontFamily, 11F, FontStyle.Bold);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Padding = new Padding(8, 0, 0, 0);
			this.titleLabel.Size = new Size(520, 36);
			this.titleLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// panelsHost
			//
			this.panelsHost.Controls.Add(this.defaultPanel1);
			this.panelsHost.Controls.Add(this.defaultPanel2);
			this.panelsHost.Dock = DockStyle.Fill;
			this.panelsHost.Name = "panelsHost";
			this.panelsHost.Padding = new Padding(8);
			this.panelsHost.SelectedPanelChanged += new EventHandler<PanelsHost.HostedPanelEventArgs>(this.panelsHost_SelectedPanelChanged);
			//
			// defaultPanel1
			//
			this.defaultPanel1.Name = "defaultPanel1";
			//
			// defaultPanel2
			//
			this.defaultPanel2.Name = "defaultPanel2";
			//
			// previousButton
			//
			this.previousButton.Location = new Point(250, 10);
			this.previousButton.Name = "previousButton";
			this.previousButton.Size = new Size(80, 26);
			this.previousButton.Text = "< Previous";
			this.previousButton.Click += new EventHandler(this.previousButton_Click);
			//
			// nextButton
			//
			this.nextButton.Location = new Point(336, 10);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new Size(80, 26);
			this.nextButton.Text = "Next >";
			this.nextButton.Click += new EventHandler(this.nextButton_Click);
			//
			// closeButton
			//
			this.closeButton.Location = new Point(428, 10);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new Size(80, 26);
			this.closeButton.Text = "Close";
			this.closeButton.Click += new EventHandler(this.closeButton_Click);
			//
			// buttonsPanel
			//
			this.buttonsPanel.Controls.Add(this.previousButton);
			this.buttonsPanel.Controls.Add(this.nextButton);
			this.buttonsPanel.Controls.Add(this.closeButton);
			this.buttonsPanel.Dock = DockStyle.Bottom;
			this.buttonsPanel.Name = "buttonsPanel";
			this.buttonsPanel.Size = new Size(520, 46);
			//
			// WizardBase
			//
			this.ClientSize = new Size(520, 400);
			this.Controls.Add(this.panelsHost);
			this.Controls.Add(this.buttonsPanel);
			this.Controls.Add(this.titleLabel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardBase";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.buttonsPanel.ResumeLayout(false);
			this.panelsHost.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
