using System.Windows.Forms;
using Button = Dranefen.GUI.Button;

namespace Dranefen.Flickr
{
	public sealed partial class AccountChooseDialog
	{
		private Label accountsLabel;
		private ListBox accountsList;
		private Label userNameLabel;
		private TextBox userNameBox;
		private Button signInButton;
		private Button okButton;
		private Button cancelButton;

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the controls: the list of accounts, the user name box with its sign-in button,
		/// then OK and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.accountsLabel = new Label();
			this.accountsList = new ListBox();
			this.userNameLabel = new Label();
			this.userNameBox = new TextBox();
			this.signInButton = new Button();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();

			this.accountsLabel.Location = new System.Drawing.Point(12, 12);
			this.accountsLabel.Size = new System.Drawing.Size(300, 16);
			this.accountsLabel.Text = "Upload to the account:";

			this.accountsList.Location = new System.Drawing.Point(12, 32);
			this.accountsList.Size = new System.Drawing.Size(300, 96);
			this.accountsList.SelectedIndexChanged += new System.EventHandler(this.accountsList_SelectedIndexChanged);

			this.userNameLabel.Location = new System.Drawing.Point(12, 140);
			this.userNameLabel.Size = new System.Drawing.Size(300, 16);
			this.userNameLabel.Text = "Sign in another account (user name):";

			this.userNameBox.Location = new System.Drawing.Point(12, 160);
			this.userNameBox.Size = new System.Drawing.Size(212, 20);

			this.signInButton.Location = new System.Drawing.Point(232, 158);
			this.signInButton.Size = new System.Drawing.Size(80, 24);
			this.signInButton.Text = "Sign in";
			this.signInButton.Click += new System.EventHandler(this.signInButton_Click);

			this.okButton.Location = new System.Drawing.Point(146, 200);
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);

			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(232, 200);
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.Text = "Cancel";

			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(324, 236);
			this.Controls.Add(this.accountsLabel);
			this.Controls.Add(this.accountsList);
			this.Controls.Add(this.userNameLabel);
			this.Controls.Add(this.userNameBox);
			this.Controls.Add(this.signInButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Flickr Accounts";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
