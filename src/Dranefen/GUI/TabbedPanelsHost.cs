using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A panels host with a row of tabs above the panels, one tab for each hosted panel, named
	/// after the panel's Text; clicking a tab selects its panel.
	/// </summary>
	public class TabbedPanelsHost : PanelsHost
	{
		private FlowLayoutPanel tabStrip;
		private Dictionary<HostedPanel, RadioButton> tabs = new Dictionary<HostedPanel, RadioButton>();

		public TabbedPanelsHost()
		{
			tabStrip = new FlowLayoutPanel();
			tabStrip.Dock = DockStyle.Top;
			tabStrip.AutoSize = true;
			tabStrip.WrapContents = false;
			Controls.Add(tabStrip);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			HostedPanel panel = e.Control as HostedPanel;
			if(panel == null)
			{
				return;
			}

			RadioButton tab = new RadioButton();
			tab.Appearance = Appearance.Button;
			tab.AutoSize = true;
			tab.Text = panel.Text;
			tab.Checked = panel == SelectedPanel;
			tab.CheckedChanged += delegate
			{
				if(tab.Checked)
				{
					SelectedPanel = panel;
				}
			};
			panel.TextChanged += delegate { tab.Text = panel.Text; };
			tabs.Add(panel, tab);
			tabStrip.Controls.Add(tab);
			// Docking goes from the back of the z-order, so the strip must be at the back to take
			// its row before the panels fill the rest.
			tabStrip.SendToBack();
		}

		protected override void OnSelectedPanelChanged(HostedPanelEventArgs e)
		{
			foreach(KeyValuePair<HostedPanel, RadioButton> tab in tabs)
			{
				tab.Value.Checked = tab.Key == SelectedPanel;
			}

			base.OnSelectedPanelChanged(e);
		}
	}
}
