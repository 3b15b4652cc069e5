/*
 * Handles a showroom settings panel: two buttons open a color dialog to set the back color of two
 * preview panels, a check box enables four radio buttons, and disposal releases the components
 * container. Each color handler seeds the dialog from the panel's current color, so the dialog
 * opens on the value already shown.
 */
namespace Dranefen.Showroom {
	public partial class ShowroomConfigurationPanel : Dranefen.General.ConfigurationPanel {
		private void button_backgroundColor_Click(object sender, System.EventArgs e) {
			using (GUI.Dialogs.ColorDialog dialog = new GUI.Dialogs.ColorDialog()) {
				dialog.Color = backgroundColorPanel.BackColor;
				dialog.AllowColorTransparency = false;
				// Only OK writes the choice back; cancelling leaves the panel's color as it was.
				if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
					backgroundColorPanel.BackColor = dialog.Color;
				}
			}
		}

		private void button_slideBackgroundColor_Click(object sender, System.EventArgs e) {
			using (GUI.Dialogs.ColorDialog dialog = new GUI.Dialogs.ColorDialog()) {
				dialog.Color = slideBackgroundColorPanel.BackColor;
				dialog.AllowColorTransparency = false;
				if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
					slideBackgroundColorPanel.BackColor = dialog.Color;
				}
			}
		}

		private void checkBox_drawTwinStatusIcons_ValueChanged(object sender, System.EventArgs e) {
			// The four controls follow drawTwinStatusIconsCheckBox, so they are usable only while it is checked.
			bottomLeftRadioButton.Enabled = topLeftRadioButton.Enabled = bottomRightRadioButton.Enabled = topRightRadioButton.Enabled = drawTwinStatusIconsCheckBox.Checked;
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				// components may be null, so it is checked before disposing.
				if(components != null)
					components.Dispose();
			}
			// Runs whether or not disposing is true, after components are released.
			base.Dispose(disposing);
		}
	}
}
