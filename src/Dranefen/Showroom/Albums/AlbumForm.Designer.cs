using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.Showroom.Albums
{
	public partial class AlbumForm
	{
		private Label titleLabel;
		private TextBox titleTextBox;
		private Label descriptionLabel;
		private TextBox descriptionTextBox;
		private ListBox imagesListBox;
		private Dranefen.GUI.Button addImagesButton;
		private Dranefen.GUI.Button removeImagesButton;
		private Dranefen.GUI.Button okButton;
		private Dranefen.GUI.Button cancelButton;

		#region Windows Form Designer generated code

		/// <summary>
		/// Title and description boxes above the list of images, Add and Remove beside the list,
		/// OK and Cancel under it.
		/// </summary>
		private void InitializeComponent()
		{
			this.titleLabel = new Label();
			this.titleTextBox = new TextBox();
			this.descriptionLabel = new Label();
			this.descriptionTextBox = new TextBox();
			this.imagesListBox = new ListBox();
			this.addImagesButton = new Dranefen.GUI.Button();
			this.removeImagesButton = new Dranefen.GUI.Button();
			this.okButton = new Dranefen.GUI.Button();
			this.cancelButton = new Dranefen.GUI.Button();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Location = new Point(12, 15);
			this.titleLabel.Size = new Size(80, 20);
			this.titleLabel.Text = "Title:";
			// 
			// titleTextBox
			// 
			this.titleTextBox.Location = new Point(92, 12);
			this.titleTextBox.Size = new Size(316, 20);
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Location = new Point(12, 41);
			this.descriptionLabel.Size = new Size(80, 20);
			this.descriptionLabel.Text = "Description:";
			// 
			// descriptionTextBox
			// 
			this.descriptionTextBox.Location = new Point(92, 38);
			this.descriptionTextBox.Size = new Size(316, 20);
			// 
			// imagesListBox
			// 
			this.imagesListBox.HorizontalScrollbar = true;
			this.imagesListBox.IntegralHeight = false;
			this.imagesListBox.Location = new Point(12, 68);
			this.imagesListBox.SelectionMode = SelectionMode.MultiExtended;
			this.imagesListBox.Size = new Size(315, 180);
			// 
			// addImagesButton
			// 
			this.addImagesButton.Location = new Point(333, 68);
			this.addImagesButton.Size = new Size(75, 24);
			this.addImagesButton.Text = "Add...";
			this.addImagesButton.Click += new System.EventHandler(this.OnAddImagesClick);
			// 
			// removeImagesButton
			// 
			this.removeImagesButton.Location = new Point(333, 98);
			this.removeImagesButton.Size = new Size(75, 24);
			this.removeImagesButton.Text = "Remove";
			this.removeImagesButton.Click += new System.EventHandler(this.OnRemoveImagesClick);
			// 
			// okButton
			// 
			this.okButton.Location = new Point(252, 258);
			this.okButton.Size = new Size(75, 24);
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OnOkClick);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(333, 258);
			this.cancelButton.Size = new Size(75, 24);
			this.cancelButton.Text = "Cancel";
			// 
			// AlbumForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(420, 294);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.titleTextBox);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.descriptionTextBox);
			this.Controls.Add(this.imagesListBox);
			this.Controls.Add(this.addImagesButton);
			this.Controls.Add(this.removeImagesButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Album";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
