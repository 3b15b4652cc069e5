namespace Dranefen.Showroom {
	public partial class ShowroomConfigurationPanel : Dranefen.General.ConfigurationPanel {
		private void button_backgroundColor_Click(object sender, System.EventArgs e) {
			using (GUI.Dialogs.ColorDialog dialog = new GUI.Dialogs.ColorDialog()) {
				// Seeding the dialog with the current colour makes cancelling or confirming
				// unchanged leave the swatch as it was.
				dialog.Color = ajy.BackColor;
				dialog.AllowColorTransparency = false;
				if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
					// The colour is applied only on OK; any other result keeps the previous
					// colour.
					ajy.BackColor = dialog.Color;
				}
			}
		}

		private void button_slideBackgroundColor_Click(object sender, System.EventArgs e) {
			using (GUI.Dialogs.ColorDialog dialog = new GUI.Dialogs.ColorDialog()) {
				dialog.Color = aki.BackColor;
				dialog.AllowColorTransparency = false;
				if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
					aki.BackColor = dialog.Color;
				}
			}
		}

		private void checkBox_drawTwinStatusIcons_ValueChanged(object sender, System.EventArgs e) {
			// The four controls follow akz, so they are usable only while it is checked.
			alc.Enabled = ala.Enabled = ald.Enabled = alb.Enabled = akz.Checked;
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				// ajj may be null, so it is checked before disposing.
				if(ajj != null)
					ajj.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
