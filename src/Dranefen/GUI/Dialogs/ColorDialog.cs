/*
 * A color-picker form with four tabs: RGB sliders and spin boxes, HSB sliders and spin boxes, a
 * grid of system colors and a grid of other named colors, plus a hex text box and a preview panel.
 * Every edit ends up in the Color setter. The setter may force full opacity, refreshes the cached
 * hue, saturation and brightness, and calls showColor to write the value back into the controls of
 * the visible tab. showColor clears updatesEnabled while it writes, so the change events those
 * writes raise are ignored instead of feeding back into Color. The constructor must run in this
 * order: designer setup, drawing resources, color dictionaries, grid rows, then the first display.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Dranefen.General;
using System.Windows.Forms;

namespace Dranefen.GUI.Dialogs
{
	public sealed partial class ColorDialog : SkinnedForm
	{
		#region Nested Types

		/// <summary>
		/// Identifies which hosted panel tabsHost has selected; None is returned when the selection
		/// is none of the four panels.
		/// </summary>
		private enum ColorTab
		{
			Rgb,
			Hsb,
			SystemColors,
			KnownColors,
			None
		}

		#endregion

		#region Variables

		private System.ComponentModel.IContainer components;
		private TabbedPanelsHost tabsHost;
		private HostedPanel rgbPanel;
		private HostedPanel hsbPanel;
		private HostedPanel knownColorsPanel;
		private HostedPanel systemColorsPanel;
		private System.Windows.Forms.Panel contentPanel;
		private System.Windows.Forms.Panel buttonsPanel;
		private Button okButton;
		private Button cancelButton;
		private ColorPicker bluePicker;
		private ColorPicker greenPicker;
		private ColorPicker redPicker;
		private DataGridView systemColorsGrid;
		private DataGridViewTextBoxColumn systemNameColumn;
		private DataGridViewImageColumn systemSwatchColumn;
		private DataGridView knownColorsGrid;
		private DataGridViewTextBoxColumn knownNameColumn;
		private DataGridViewImageColumn knownSwatchColumn;
		private NumericUpDown redNumeric;
		private NumericUpDown blueNumeric;
		private NumericUpDown greenNumeric;
		private NumericUpDown alphaNumeric;
		private ColorPicker alphaPicker;
		private NumericUpDown hueNumeric;
		private ColorPicker huePicker;
		private ColorPicker brightnessPicker;
		private ColorPicker saturationPicker;
		private NumericUpDown hsbAlphaNumeric;
		private NumericUpDown brightnessNumeric;
		private NumericUpDown saturationNumeric;
		private ColorPicker hsbAlphaPicker;
		private Panel redPanel;
		private Panel greenPanel;
		private Panel rgbAlphaPanel;
		private Panel bluePanel;
		private Panel hsbAlphaPanel;
		private Panel huePanel;
		private Panel saturationPanel;
		private Panel brightnessPanel;
		private TextBox hexTextBox;
		private SimplePanel previewPanel;
		private SimplePanel hexPanel;
		private Label captionLabel;
		/// <summary>
		/// The current color and the dialog's result; it starts as default(Color), which equals
		/// Color.Empty.
		/// </summary>
		private Color color;
		/// <summary>
		/// Cached HSV components: hue in degrees as the hue picker maps it (0 to 359), saturation
		/// and brightness as fractions from 0 to 1.
		/// </summary>
		private float hue;
		private float saturation;
		private float brightness;
		/// <summary>
		/// False while showColor is writing control values, so every ValueChanged and ColorPicked
		/// handler skips those programmatic changes.
		/// </summary>
		private bool updatesEnabled;
		private Size swatchSize;
		private Pen borderPen;
		/// <summary>
		/// While false, the next SelectionChanged of the grid is swallowed and its selection
		/// cleared; showColor sets it true before moving the current cell so that move is kept.
		/// </summary>
		private bool systemGridSelectionEnabled;
		private bool knownGridSelectionEnabled;
		private bool allowColorTransparency = true;
		/// <summary>
		/// Maps each named color to the index of its grid row, so showColor can select the row for
		/// the current color.
		/// </summary>
		private Dictionary<Color, int> knownColorIndexes = new Dictionary<Color, int>();
		private Dictionary<Color, int> systemColorIndexes = new Dictionary<Color, int>();

		#endregion

		#region Constructor

		/// <summary>
		/// initializeDrawing must come before createColorRows, which draws swatches with swatchSize
		/// and borderPen; updateUI last pushes the initial color into the controls.
		/// </summary>
		public ColorDialog()
		{
			InitializeComponent();
			initializeDrawing();
			loadColors();
			createColorRows(systemColorsGrid, systemColorIndexes);
			createColorRows(knownColorsGrid, knownColorIndexes);
			updateUI();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// The pen is created by the form in initializeDrawing rather than by the designer, so it
		/// is disposed here alongside the components container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(borderPen != null)
				{
					borderPen.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Compares tabsHost.SelectedPanel by reference against the four hosted panels.
		/// </summary>
		private ColorTab selectedTab
		{
			get
			{
				if(tabsHost.SelectedPanel == hsbPanel)
				{
					return ColorTab.Hsb;
				}
				else if(tabsHost.SelectedPanel == rgbPanel)
				{
					return ColorTab.Rgb;
				}
				else if(tabsHost.SelectedPanel == systemColorsPanel)
				{
					return ColorTab.SystemColors;
				}
				else if(tabsHost.SelectedPanel == knownColorsPanel)
				{
					return ColorTab.KnownColors;
				}

				return ColorTab.None;
			}
		}

		public float Hue
		{
			get
			{
				return hue;
			}
		}

		public float Saturation
		{
			get
			{
				return saturation;
			}
		}

		public float Brightness
		{
			get
			{
				return brightness;
			}
		}

		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				// On the two named-color tabs the value is kept as given: Color.FromArgb returns
				// an unnamed color, and Color equality also compares name state, so a
				// forced-opaque copy would no longer match a key in the index dictionaries.
				if(AllowColorTransparency == false && selectedTab != ColorTab.SystemColors && selectedTab != ColorTab.KnownColors)
				{
					color = Color.FromArgb(255, value);
				}
				else
				{
					color = value;
				}
				// On the HSB tab the handlers have already set hue, saturation and brightness
				// themselves; recomputing them from the byte RGB would replace the values just
				// chosen.
				if(selectedTab != ColorTab.Hsb)
				{
					updateHSV();
				}

				showColor(color);
			}
		}


		/// <summary>
		/// Hides or shows both alpha slider panels and both alpha spin boxes. When transparency is
		/// turned off, the current color is reassigned through the Color setter so alpha becomes
		/// 255 and the controls refresh.
		/// </summary>
		public bool AllowColorTransparency
		{
			get
			{
				return allowColorTransparency;
			}
			set
			{
				allowColorTransparency = value;

				rgbAlphaPanel.Visible = value;
				alphaNumeric.Visible = value;
				hsbAlphaPanel.Visible = value;
				hsbAlphaNumeric.Visible = value;

				if(value == false)
				{
					Color = Color.FromArgb(255, color);
				}
			}
		}

		#endregion

		#region Methods

		private void initializeDrawing()
		{
			swatchSize = new Size(20, 20);

			borderPen = new Pen(Color.Black);
		}

		/// <summary>
		/// System colors come from the property names of SystemColors via Color.FromName. Known
		/// colors are the KnownColor names not in that list, so the two dictionaries do not share a
		/// color; each index counts only the colors added to its own dictionary.
		/// </summary>
		private void loadColors()
		{
			string[] names = Enum.GetNames(typeof(KnownColor));
			List<Color> systemColors = new List<Color>();

			foreach(MemberInfo property in typeof(SystemColors).GetProperties())
			{
				systemColors.Add(Color.FromName(property.Name));
			}

			int index = 0;
			foreach(string name in names)
			{
				Color color = Color.FromName(name);
				if(systemColors.Contains(color) == false)
				{
					knownColorIndexes.Add(color, index++);
				}
			}

			index = 0;
			foreach(MemberInfo property in typeof(SystemColors).GetProperties())
			{
				string name = property.Name;
				Color color = Color.FromName(name);
				systemColorIndexes.Add(color, index++);
			}
		}

		/// <summary>
		/// Adds one row per dictionary entry: the color's KnownColor name, which the
		/// SelectionChanged handlers parse back with Enum.Parse, and a filled swatch bitmap.
		/// </summary>
		private void createColorRows(DataGridView grid, Dictionary<Color, int> colors)
		{
			Color color;
			string name;
			Bitmap bitmap;

			foreach(var kvp in colors)
			{
				color = kvp.Key;

				name = color.ToKnownColor().ToString();

				bitmap = new Bitmap(swatchSize.Width, swatchSize.Height);
				using(Graphics graphics = Graphics.FromImage(bitmap))
				{
					using(SolidBrush brush = new SolidBrush(color))
					{
						graphics.FillRectangle(brush, new Rectangle(new Point(0, 0), swatchSize));
					}

					// The outline is one pixel smaller than the swatch (19 by 19 for a 20 by 20
					// bitmap) because DrawRectangle covers width + 1 pixels, and the full size
					// would push the right and bottom edges outside the bitmap.
					graphics.DrawRectangle(borderPen, new Rectangle(new Point(0, 0), new Size(swatchSize.Width - 1, swatchSize.Height - 1)));

					grid.Rows.Add(name, bitmap);
				}
			}
		}

		/// <summary>
		/// Only R, G and B feed the conversion; alpha is kept separately in color.
		/// </summary>
		private void updateHSV()
		{
			Imaging.RGBtoHSV(color.R, color.G, color.B, ref hue, ref saturation, ref brightness);
		}

		/// <summary>
		/// Writes the value into the controls of the selected tab only, then into the preview and
		/// hex box. Slider positions scale a byte to the control width: R = 128 on a 256-pixel
		/// picker gives x = 128.
		/// </summary>
		private void showColor(Color value)
		{
			string format;
			int hueValue, saturationValue, brightnessValue;

			updatesEnabled = false;

			color = value;

			switch(selectedTab)
			{
				case ColorTab.Rgb:
					redPicker.PickColor(new Point((int)(value.R / 255f * redPicker.Width), 0));
					redNumeric.Value = value.R;
					greenPicker.PickColor(new Point((int)(value.G / 255f * redPicker.Width), 0));
					greenNumeric.Value = value.G;
					bluePicker.PickColor(new Point((int)(value.B / 255f * redPicker.Width), 0));
					blueNumeric.Value = value.B;
					alphaPicker.PickColor(new Point((int)(value.A / 255f * alphaPicker.Width), 0));
					alphaNumeric.Value = value.A;

					break;
				case ColorTab.Hsb:
					hueValue = (int)Math.Round(hue);
					// Spin boxes show percentages: a brightness of 0.456 gives 45.6, which rounds
					// to 46.
					brightnessValue = (int)Math.Round(brightness * 100f);
					saturationValue = (int)Math.Round(saturation * 100f);

					hueNumeric.Value = hueValue;
					huePicker.PickedLocation = new Point(hueValue, 0);

					saturationPicker.PickedLocation = new Point((int)(saturation * saturationPicker.Width), 0);
					saturationPicker.SetColorSaturationPalette(hue, brightness);
					saturationNumeric.Value = saturationValue;

					brightnessPicker.PickedLocation = new Point((int)Math.Round(brightness * brightnessPicker.Width), 0);
					brightnessPicker.SetColorBrightnessPalette(hue, saturation);
					brightnessNumeric.Value = brightnessValue;

					hsbAlphaPicker.PickColor(new Point((int)Math.Round(value.A / 255f * hsbAlphaPicker.Width), 0));
					hsbAlphaNumeric.Value = value.A;

					break;
				case ColorTab.SystemColors:
					// A color missing from the dictionary, such as an unnamed ARGB value, clears
					// the current cell instead of selecting a row.
					if(systemColorIndexes.ContainsKey(value))
					{
						systemGridSelectionEnabled = true;

						systemColorsGrid.CurrentCell = systemColorsGrid.Rows[systemColorIndexes[value]].Cells[1];
					}
					else
					{
						systemColorsGrid.CurrentCell = null;
					}

					break;
				case ColorTab.KnownColors:
					if(knownColorIndexes.ContainsKey(value))
					{
						knownGridSelectionEnabled = true;

						knownColorsGrid.CurrentCell = knownColorsGrid.Rows[knownColorIndexes[value]].Cells[1];
					}
					else
					{
						knownColorsGrid.CurrentCell = null;
					}

					break;
			}

			previewPanel.BackColor = value;
			if(value != Color.Empty)
			{
				// The format string is decoded text applied to A, R, G and B in that order; the
				// hex handlers parse the box back as an eight-digit hexadecimal value.
				format = TextHelpers.DecodeBase64Text("ewAwADoAWAAyAH0AewAxADoAWAAyAH0AewAyADoAWAAyAH0AewAzADoAWAAyAH0A");
				hexTextBox.Text = string.Format(format, value.A, value.R, value.G, value.B);
			}
			else
			{
				hexTextBox.Text = TextHelpers.DecodeBase64Text("MAA=");
			}

			// Refreshes the cached HSV from the displayed color, except on the HSB tab, where the
			// cache is the source of the value.
			if(selectedTab != ColorTab.Hsb)
			{
				updateHSV();
			}

			updatesEnabled = true;
		}

		private void updateUI()
		{
			showColor(Color);
		}

		private void tabsHost_SelectedPanelChanged(object sender, PanelsHost.HostedPanelEventArgs e)
		{
			updateUI();
		}

		/// <summary>
		/// With the flag false, exactly one event is swallowed: the flag is set, and the selection
		/// is cleared with updates suppressed so clearing does not apply a color. After that, a
		/// selected row's name is parsed back to a KnownColor; Color.FromKnownColor yields a named
		/// color that matches the dictionary keys.
		/// </summary>
		private void systemColorsGrid_SelectionChanged(object sender, EventArgs e)
		{
			if(!systemGridSelectionEnabled)
			{
				systemGridSelectionEnabled = true;

				bool enabled = updatesEnabled;
				updatesEnabled = false;
				systemColorsGrid.ClearSelection();
				updatesEnabled = enabled;

				return;
			}

			if(updatesEnabled && systemColorsGrid.SelectedRows.Count > 0)
			{
				var row = systemColorsGrid.SelectedRows[0];
				string name = (string)row.Cells[0].Value;
				KnownColor color = (KnownColor)Enum.Parse(typeof(KnownColor), name);

				Color = Color.FromKnownColor(color);
			}
		}

		private void knownColorsGrid_SelectionChanged(object sender, EventArgs e)
		{
			if(!knownGridSelectionEnabled)
			{
				knownGridSelectionEnabled = true;

				bool enabled = updatesEnabled;
				updatesEnabled = false;
				knownColorsGrid.ClearSelection();
				updatesEnabled = enabled;

				return;
			}

			if(updatesEnabled && knownColorsGrid.SelectedRows.Count > 0)
			{
				var row = knownColorsGrid.SelectedRows[0];
				string name = (string)row.Cells[0].Value;
				KnownColor color = (KnownColor)Enum.Parse(typeof(KnownColor), name);

				Color = Color.FromKnownColor(color);
			}
		}

		/// <summary>
		/// X is divided by width - 1 so the left edge gives 0 and the right edge 255. For width 101
		/// and x = 50: 50 / 100 × 255 = 127.5, which Math.Round (round half to even) turns into
		/// 128. The other channels are kept from the current color.
		/// </summary>
		private void redPicker_ColorPicked(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				byte alpha = color.A;
				int red = (int)Math.Round((float)redPicker.PickedLocation.X / (redPicker.Width - 1) * 255f);
				byte green = color.G;
				byte blue = color.B;
				Color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		private void greenPicker_ColorPicked(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				byte alpha = color.A;
				byte red = color.R;
				int green = (int)Math.Round((float)greenPicker.PickedLocation.X / (greenPicker.Width - 1) * 255f);
				byte blue = color.B;
				Color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		private void bluePicker_ColorPicked(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				byte alpha = color.A;
				byte red = color.R;
				byte green = color.G;
				var point = bluePicker.PickedLocation;
				int blue = (int)Math.Round((float)point.X / (bluePicker.Width - 1) * 255f);
				Color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		private void alphaPicker_ColorPicked(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				var point = alphaPicker.PickedLocation;
				int alpha = (int)Math.Round((float)point.X / (alphaPicker.Width - 1) * 255f);
				byte red = color.R;
				byte green = color.G;
				byte blue = color.B;
				Color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		/// <summary>
		/// The decimal spin value is cast to int; Color.FromArgb throws if it lies outside 0 to
		/// 255.
		/// </summary>
		private void redNumeric_ValueChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				byte alpha = color.A;
				int red = (int)redNumeric.Value;
				byte green = color.G;
				byte blue = color.B;
				Color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		private void greenNumeric_ValueChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				byte alpha = color.A;
				byte red = color.R;
				int green = (int)greenNumeric.Value;
				byte blue = color.B;
				Color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		private void blueNumeric_ValueChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				byte alpha = color.A;
				byte red = color.R;
				byte green = color.G;
				int blue = (int)blueNumeric.Value;
				Color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		private void alphaNumeric_ValueChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				int alpha = (int)alphaNumeric.Value;
				byte red = color.R;
				byte green = color.G;
				byte blue = color.B;
				Color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		/// <summary>
		/// Each HSB handler first updates its own cached component, then rebuilds the color from
		/// all three cached values and the current alpha. Because the HSB tab is active, the setter
		/// does not recompute the cache.
		/// </summary>
		private void hueNumeric_ValueChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				hue = (float)hueNumeric.Value;
				byte alpha = color.A;
				Color = FromHSV(alpha, hue, saturation, brightness);
			}
		}

		private void huePicker_ColorPicked(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				var point = huePicker.PickedLocation;
				// Maps the picker width to 0 to 359 degrees: x = 0 gives 0 and x = width - 1 gives
				// 359.
				hue = (float)point.X / (huePicker.Width - 1) * 359f;
				byte alpha = color.A;
				Color = FromHSV(alpha, hue, saturation, brightness);
			}
		}

		private void saturationNumeric_ValueChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				// The percentage becomes a fraction: 50 gives 0.5.
				saturation = (float)saturationNumeric.Value / 100f;
				byte alpha = color.A;
				Color = FromHSV(alpha, hue, saturation, brightness);
			}
		}

		private void brightnessNumeric_ValueChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				brightness = (float)brightnessNumeric.Value / 100f;
				byte alpha = color.A;
				Color = FromHSV(alpha, hue, saturation, brightness);
			}
		}

		private void hsbAlphaNumeric_ValueChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				// The explicit decimal-to-byte conversion throws OverflowException for values
				// outside 0 to 255.
				byte alpha = (byte)hsbAlphaNumeric.Value;
				Color = FromHSV(alpha, hue, saturation, brightness);
			}
		}

		private void saturationPicker_ColorPicked(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				var point = saturationPicker.PickedLocation;
				saturation = (float)point.X / saturationPicker.Width;
				byte alpha = color.A;
				Color = FromHSV(alpha, hue, saturation, brightness);
			}
		}

		private void brightnessPicker_ColorPicked(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				var point = brightnessPicker.PickedLocation;
				brightness = (float)point.X / brightnessPicker.Width;
				byte alpha = color.A;
				Color = FromHSV(alpha, hue, saturation, brightness);
			}
		}

		private void hsbAlphaPicker_ColorPicked(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				var point = hsbAlphaPicker.PickedLocation;
				byte alpha = (byte)Math.Round((float)point.X / (hsbAlphaPicker.Width - 1) * 255f);
				Color = FromHSV(alpha, hue, saturation, brightness);
			}
		}

		/// <summary>
		/// Exactly eight characters are parsed as AARRGGBB hexadecimal. With HexNumber, int.Parse
		/// accepts values whose top bit is set as negative ints, so "FF00FF00" gives -16711936,
		/// which Color.FromArgb takes as alpha 255, green 255. Longer text is replaced by the
		/// current color's text. Shorter text is left alone while typing, and parse failures are
		/// swallowed.
		/// </summary>
		private void hexTextBox_TextChanged(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				string colorValue = hexTextBox.Text;
				try
				{
					if(colorValue.Length == 8)
					{
						int argb = int.Parse(colorValue, System.Globalization.NumberStyles.HexNumber);
						Color = Color.FromArgb(argb);
					}
					else if(colorValue.Length > 8)
					{
						updateUI();
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// On leaving the box, eight valid hex digits are stored straight into the field without
		/// passing through the Color setter. Any other length or a parse failure rewrites the text
		/// from the current color.
		/// </summary>
		private void hexTextBox_Leave(object sender, EventArgs e)
		{
			if(updatesEnabled)
			{
				try
				{
					string colorValue = hexTextBox.Text;
					if(colorValue.Length == 8)
					{
						int argb = int.Parse(colorValue, System.Globalization.NumberStyles.HexNumber);
						this.color = Color.FromArgb(argb);
					}
					else
					{
						throw new Exception();
					}
				}
				catch
				{
					updateUI();
				}
			}
		}

		/// <summary>
		/// The int overload forwards to the float overload; saturation and brightness convert
		/// implicitly to float.
		/// </summary>
		public static Color FromHSV(byte alpha, int hue, int saturation, int brightness)
		{
			return FromHSV(alpha, (float)hue, saturation, brightness);
		}

		public static Color FromHSV(byte alpha, float hue, float saturation, float brightness)
		{
			byte r = 0;
			byte g = 0;
			byte b = 0;

			// Imaging.HSVtoRGB fills r, g and b by reference; alpha is passed through unchanged.
			Imaging.HSVtoRGB(hue, saturation, brightness, ref r, ref g, ref b);
			return Color.FromArgb(alpha, r, g, b);
		}

		#endregion
	}
}
