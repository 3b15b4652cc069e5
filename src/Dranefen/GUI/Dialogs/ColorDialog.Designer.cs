using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI.Dialogs
{
	public sealed partial class ColorDialog
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the controls: four tabs (RGB, HSB, system colours, known colours) with their
		/// pickers, numeric boxes and grids; below them the preview and the hex box, then OK and
		/// Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabsHost = new TabbedPanelsHost();
			this.rgbPanel = new HostedPanel();
			this.hsbPanel = new HostedPanel();
			this.systemColorsPanel = new HostedPanel();
			this.knownColorsPanel = new HostedPanel();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.redPicker = new ColorPicker();
			this.greenPicker = new ColorPicker();
			this.bluePicker = new ColorPicker();
			this.alphaPicker = new ColorPicker();
			this.huePicker = new ColorPicker();
			this.saturationPicker = new ColorPicker();
			this.brightnessPicker = new ColorPicker();
			this.hsbAlphaPicker = new ColorPicker();
			this.systemColorsGrid = new DataGridView();
			this.systemNameColumn = new DataGridViewTextBoxColumn();
			this.systemSwatchColumn = new DataGridViewImageColumn();
			this.knownColorsGrid = new DataGridView();
			this.knownNameColumn = new DataGridViewTextBoxColumn();
			this.knownSwatchColumn = new DataGridViewImageColumn();
			this.redNumeric = new NumericUpDown();
			this.greenNumeric = new NumericUpDown();
			this.blueNumeric = new NumericUpDown();
			this.alphaNumeric = new NumericUpDown();
			this.hueNumeric = new NumericUpDown();
			this.saturationNumeric = new NumericUpDown();
			this.brightnessNumeric = new NumericUpDown();
			this.hsbAlphaNumeric = new NumericUpDown();
			this.redPanel = new Panel();
			this.greenPanel = new Panel();
			this.bluePanel = new Panel();
			this.rgbAlphaPanel = new Panel();
			this.huePanel = new Panel();
			this.saturationPanel = new Panel();
			this.brightnessPanel = new Panel();
			this.hsbAlphaPanel = new Panel();
			this.hexTextBox = new TextBox();
			this.previewPanel = new SimplePanel();
			this.hexPanel = new SimplePanel();
			this.captionLabel = new Label();
			this.SuspendLayout();

			// redPanel: the red strip; redNumeric beside it
			this.redPanel.Location = new System.Drawing.Point(8, 12);
			this.redPanel.Size = new System.Drawing.Size(336, 24);
			this.redPanel.Controls.Add(new Label() { Text = "Red", Location = new System.Drawing.Point(0, 4), Size = new System.Drawing.Size(76, 16) });
			this.redPanel.Controls.Add(this.redPicker);
			this.redPicker.Location = new System.Drawing.Point(80, 2);
			this.redPicker.Size = new System.Drawing.Size(256, 20);
			this.redPicker.Palette = new Color[] { Color.Black, Color.Red };
			this.redPicker.ColorPicked += new System.EventHandler(this.redPicker_ColorPicked);
			this.redNumeric.Location = new System.Drawing.Point(456, 14);
			this.redNumeric.Size = new System.Drawing.Size(56, 20);
			this.redNumeric.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.redNumeric.ValueChanged += new System.EventHandler(this.redNumeric_ValueChanged);
			this.rgbPanel.Controls.Add(this.redPanel);
			this.rgbPanel.Controls.Add(this.redNumeric);

			// greenPanel: the green strip; greenNumeric beside it
			this.greenPanel.Location = new System.Drawing.Point(8, 48);
			this.greenPanel.Size = new System.Drawing.Size(336, 24);
			this.greenPanel.Controls.Add(new Label() { Text = "Green", Location = new System.Drawing.Point(0, 4), Size = new System.Drawing.Size(76, 16) });
			this.greenPanel.Controls.Add(this.greenPicker);
			this.greenPicker.Location = new System.Drawing.Point(80, 2);
			this.greenPicker.Size = new System.Drawing.Size(256, 20);
			this.greenPicker.Palette = new Color[] { Color.Black, Color.Lime };
			this.greenPicker.ColorPicked += new System.EventHandler(this.greenPicker_ColorPicked);
			this.greenNumeric.Location = new System.Drawing.Point(456, 50);
			this.greenNumeric.Size = new System.Drawing.Size(56, 20);
			this.greenNumeric.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.greenNumeric.ValueChanged += new System.EventHandler(this.greenNumeric_ValueChanged);
			this.rgbPanel.Controls.Add(this.greenPanel);
			this.rgbPanel.Controls.Add(this.greenNumeric);

			// bluePanel: the blue strip; blueNumeric beside it
			this.bluePanel.Location = new System.Drawing.Point(8, 84);
			this.bluePanel.Size = new System.Drawing.Size(336, 24);
			this.bluePanel.Controls.Add(new Label() { Text = "Blue", Location = new System.Drawing.Point(0, 4), Size = new System.Drawing.Size(76, 16) });
			this.bluePanel.Controls.Add(this.bluePicker);
			this.bluePicker.Location = new System.Drawing.Point(80, 2);
			this.bluePicker.Size = new System.Drawing.Size(256, 20);
			this.bluePicker.Palette = new Color[] { Color.Black, Color.Blue };
			this.bluePicker.ColorPicked += new System.EventHandler(this.bluePicker_ColorPicked);
			this.blueNumeric.Location = new System.Drawing.Point(456, 86);
			this.blueNumeric.Size = new System.Drawing.Size(56, 20);
			this.blueNumeric.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.blueNumeric.ValueChanged += new System.EventHandler(this.blueNumeric_ValueChanged);
			this.rgbPanel.Controls.Add(this.bluePanel);
			this.rgbPanel.Controls.Add(this.blueNumeric);

			// rgbAlphaPanel: the alpha strip; alphaNumeric beside it
			this.rgbAlphaPanel.Location = new System.Drawing.Point(8, 120);
			this.rgbAlphaPanel.Size = new System.Drawing.Size(336, 24);
			this.rgbAlphaPanel.Controls.Add(new Label() { Text = "Alpha", Location = new System.Drawing.Point(0, 4), Size = new System.Drawing.Size(76, 16) });
			this.rgbAlphaPanel.Controls.Add(this.alphaPicker);
			this.alphaPicker.Location = new System.Drawing.Point(80, 2);
			this.alphaPicker.Size = new System.Drawing.Size(256, 20);
			this.alphaPicker.Palette = new Color[] { Color.FromArgb(0, Color.Black), Color.Black };
			this.alphaPicker.ColorPicked += new System.EventHandler(this.alphaPicker_ColorPicked);
			this.alphaNumeric.Location = new System.Drawing.Point(456, 122);
			this.alphaNumeric.Size = new System.Drawing.Size(56, 20);
			this.alphaNumeric.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.alphaNumeric.ValueChanged += new System.EventHandler(this.alphaNumeric_ValueChanged);
			this.rgbPanel.Controls.Add(this.rgbAlphaPanel);
			this.rgbPanel.Controls.Add(this.alphaNumeric);

			// huePanel: the hue strip; hueNumeric beside it
			this.huePanel.Location = new System.Drawing.Point(8, 12);
			this.huePanel.Size = new System.Drawing.Size(440, 24);
			this.huePanel.Controls.Add(new Label() { Text = "Hue", Location = new System.Drawing.Point(0, 4), Size = new System.Drawing.Size(76, 16) });
			this.huePanel.Controls.Add(this.huePicker);
			this.huePicker.Location = new System.Drawing.Point(80, 2);
			this.huePicker.Size = new System.Drawing.Size(360, 20);
			this.huePicker.Palette = new Color[] { Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.Red };
			this.huePicker.ColorPicked += new System.EventHandler(this.huePicker_ColorPicked);
			this.hueNumeric.Location = new System.Drawing.Point(456, 14);
			this.hueNumeric.Size = new System.Drawing.Size(56, 20);
			this.hueNumeric.Maximum = new decimal(new int[] { 359, 0, 0, 0 });
			this.hueNumeric.ValueChanged += new System.EventHandler(this.hueNumeric_ValueChanged);
			this.hsbPanel.Controls.Add(this.huePanel);
			this.hsbPanel.Controls.Add(this.hueNumeric);

			// saturationPanel: the saturation strip; saturationNumeric beside it
			this.saturationPanel.Location = new System.Drawing.Point(8, 48);
			this.saturationPanel.Size = new System.Drawing.Size(336, 24);
			this.saturationPanel.Controls.Add(new Label() { Text = "Saturation", Location = new System.Drawing.Point(0, 4), Size = new System.Drawing.Size(76, 16) });
			this.saturationPanel.Controls.Add(this.saturationPicker);
			this.saturationPicker.Location = new System.Drawing.Point(80, 2);
			this.saturationPicker.Size = new System.Drawing.Size(256, 20);
			this.saturationPicker.ColorPicked += new System.EventHandler(this.saturationPicker_ColorPicked);
			this.saturationNumeric.Location = new System.Drawing.Point(456, 50);
			this.saturationNumeric.Size = new System.Drawing.Size(56, 20);
			this.saturationNumeric.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
			this.saturationNumeric.ValueChanged += new System.EventHandler(this.saturationNumeric_ValueChanged);
			this.hsbPanel.Controls.Add(this.saturationPanel);
			this.hsbPanel.Controls.Add(this.saturationNumeric);

			// brightnessPanel: the brightness strip; brightnessNumeric beside it
			this.brightnessPanel.Location = new System.Drawing.Point(8, 84);
			this.brightnessPanel.Size = new System.Drawing.Size(336, 24);
			this.brightnessPanel.Controls.Add(new Label() { Text = "Brightness", Location = new System.Drawing.Point(0, 4), Size = new System.Drawing.Size(76, 16) });
			this.brightnessPanel.Controls.Add(this.brightnessPicker);
			this.brightnessPicker.Location = new System.Drawing.Point(80, 2);
			this.brightnessPicker.Size = new System.Drawing.Size(256, 20);
			this.brightnessPicker.ColorPicked += new System.EventHandler(this.brightnessPicker_ColorPicked);
			this.brightnessNumeric.Location = new System.Drawing.Point(456, 86);
			this.brightnessNumeric.Size = new System.Drawing.Size(56, 20);
			this.brightnessNumeric.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
			this.brightnessNumeric.ValueChanged += new System.EventHandler(this.brightnessNumeric_ValueChanged);
			this.hsbPanel.Controls.Add(this.brightnessPanel);
			this.hsbPanel.Controls.Add(this.brightnessNumeric);

			// hsbAlphaPanel: the alpha strip; hsbAlphaNumeric beside it
			this.hsbAlphaPanel.Location = new System.Drawing.Point(8, 120);
			this.hsbAlphaPanel.Size = new System.Drawing.Size(336, 24);
			this.hsbAlphaPanel.Controls.Add(new Label() { Text = "Alpha", Location = new System.Drawing.Point(0, 4), Size = new System.Drawing.Size(76, 16) });
			this.hsbAlphaPanel.Controls.Add(this.hsbAlphaPicker);
			this.hsbAlphaPicker.Location = new System.Drawing.Point(80, 2);
			this.hsbAlphaPicker.Size = new System.Drawing.Size(256, 20);
			this.hsbAlphaPicker.Palette = new Color[] { Color.FromArgb(0, Color.Black), Color.Black };
			this.hsbAlphaPicker.ColorPicked += new System.EventHandler(this.hsbAlphaPicker_ColorPicked);
			this.hsbAlphaNumeric.Location = new System.Drawing.Point(456, 122);
			this.hsbAlphaNumeric.Size = new System.Drawing.Size(56, 20);
			this.hsbAlphaNumeric.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.hsbAlphaNumeric.ValueChanged += new System.EventHandler(this.hsbAlphaNumeric_ValueChanged);
			this.hsbPanel.Controls.Add(this.hsbAlphaPanel);
			this.hsbPanel.Controls.Add(this.hsbAlphaNumeric);

			this.rgbPanel.Text = "RGB";
			this.hsbPanel.Text = "HSB";

			// systemColorsGrid: one row a colour, its name (parsed back by the selection handler) and swatch
			this.systemNameColumn.HeaderText = "Name";
			this.systemNameColumn.ReadOnly = true;
			this.systemNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.systemSwatchColumn.HeaderText = "Colour";
			this.systemSwatchColumn.ReadOnly = true;
			this.systemSwatchColumn.Width = 60;
			this.systemColorsGrid.Columns.AddRange(new DataGridViewColumn[] { this.systemNameColumn, this.systemSwatchColumn });
			this.systemColorsGrid.Dock = DockStyle.Fill;
			this.systemColorsGrid.AllowUserToAddRows = false;
			this.systemColorsGrid.AllowUserToDeleteRows = false;
			this.systemColorsGrid.AllowUserToResizeRows = false;
			this.systemColorsGrid.ReadOnly = true;
			this.systemColorsGrid.MultiSelect = false;
			this.systemColorsGrid.RowHeadersVisible = false;
			this.systemColorsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.systemColorsGrid.SelectionChanged += new System.EventHandler(this.systemColorsGrid_SelectionChanged);
			if(System.Type.GetType("Mono.Runtime") != null)
			{
				// Mono selects the first row whenever the grid gets a binding context or a handle, not
				// only once as the selection handler expects; both are given now, while it has no rows.
				this.systemColorsGrid.BindingContext = new BindingContext();
				System.IntPtr handle = this.systemColorsGrid.Handle;
			}
			this.systemColorsPanel.Controls.Add(this.systemColorsGrid);
			this.systemColorsPanel.Text = "System colours";

			// knownColorsGrid: one row a colour, its name (parsed back by the selection handler) and swatch
			this.knownNameColumn.HeaderText = "Name";
			this.knownNameColumn.ReadOnly = true;
			this.knownNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.knownSwatchColumn.HeaderText = "Colour";
			this.knownSwatchColumn.ReadOnly = true;
			this.knownSwatchColumn.Width = 60;
			this.knownColorsGrid.Columns.AddRange(new DataGridViewColumn[] { this.knownNameColumn, this.knownSwatchColumn });
			this.knownColorsGrid.Dock = DockStyle.Fill;
			this.knownColorsGrid.AllowUserToAddRows = false;
			this.knownColorsGrid.AllowUserToDeleteRows = false;
			this.knownColorsGrid.AllowUserToResizeRows = false;
			this.knownColorsGrid.ReadOnly = true;
			this.knownColorsGrid.MultiSelect = false;
			this.knownColorsGrid.RowHeadersVisible = false;
			this.knownColorsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.knownColorsGrid.SelectionChanged += new System.EventHandler(this.knownColorsGrid_SelectionChanged);
			if(System.Type.GetType("Mono.Runtime") != null)
			{
				// Mono selects the first row whenever the grid gets a binding context or a handle, not
				// only once as the selection handler expects; both are given now, while it has no rows.
				this.knownColorsGrid.BindingContext = new BindingContext();
				System.IntPtr handle = this.knownColorsGrid.Handle;
			}
			this.knownColorsPanel.Controls.Add(this.knownColorsGrid);
			this.knownColorsPanel.Text = "Known colours";

			// tabsHost: fills contentPanel
			this.tabsHost.Dock = DockStyle.Fill;
			this.tabsHost.Controls.Add(this.rgbPanel);
			this.tabsHost.Controls.Add(this.hsbPanel);
			this.tabsHost.Controls.Add(this.systemColorsPanel);
			this.tabsHost.Controls.Add(this.knownColorsPanel);
			this.tabsHost.SelectedPanelChanged += new System.EventHandler<PanelsHost.HostedPanelEventArgs>(this.tabsHost_SelectedPanelChanged);
			this.contentPanel.Dock = DockStyle.Fill;
			this.contentPanel.Controls.Add(this.tabsHost);

			// hexPanel: the preview swatch and the hex box (AARRGGBB)
			this.hexPanel.Dock = DockStyle.Bottom;
			this.hexPanel.Height = 36;
			this.previewPanel.Location = new System.Drawing.Point(8, 6);
			this.previewPanel.Size = new System.Drawing.Size(48, 24);
			this.previewPanel.BorderStyle = BorderStyle.FixedSingle;
			this.captionLabel.Location = new System.Drawing.Point(68, 10);
			this.captionLabel.Size = new System.Drawing.Size(100, 16);
			this.captionLabel.Text = "Hex (AARRGGBB)";
			this.hexTextBox.Location = new System.Drawing.Point(172, 7);
			this.hexTextBox.Size = new System.Drawing.Size(90, 20);
			this.hexTextBox.TextChanged += new System.EventHandler(this.hexTextBox_TextChanged);
			this.hexTextBox.Leave += new System.EventHandler(this.hexTextBox_Leave);
			this.hexPanel.Controls.Add(this.previewPanel);
			this.hexPanel.Controls.Add(this.captionLabel);
			this.hexPanel.Controls.Add(this.hexTextBox);

			// buttonsPanel: OK and Cancel close the dialog with their result
			this.buttonsPanel.Dock = DockStyle.Bottom;
			this.buttonsPanel.Height = 40;
			this.okButton.Text = "OK";
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(352, 8);
			this.okButton.Size = new System.Drawing.Size(75, 24);
			this.cancelButton.Text = "Cancel";
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(437, 8);
			this.cancelButton.Size = new System.Drawing.Size(75, 24);
			this.buttonsPanel.Controls.Add(this.okButton);
			this.buttonsPanel.Controls.Add(this.cancelButton);

			// ColorDialog
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(524, 290);
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.hexPanel);
			this.Controls.Add(this.buttonsPanel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Colour";
			this.ResumeLayout(false);

			this.tabsHost.SelectedPanel = this.rgbPanel;
		}

		#endregion
	}
}
