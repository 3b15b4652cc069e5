namespace Dranefen.ImageIO.ImageAnalysis
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class ImageHistogram
	{
		#region Component Designer generated code

		/// <summary>
		/// Creates the four channel check boxes in a row at the top (combined, red, green, blue),
		/// all checked, over the histogram drawn on the whole control.
		/// </summary>
		private void InitializeComponent()
		{
			this.commonHistogramCheckBox = new CheckBox();
			this.redChannelCheckBox = new CheckBox();
			this.greenChannelCheckBox = new CheckBox();
			this.blueChannelCheckBox = new CheckBox();
			this.SuspendLayout();
			// 
			// commonHistogramCheckBox
			// 
			this.commonHistogramCheckBox.AutoSize = true;
			this.commonHistogramCheckBox.BackColor = Color.Transparent;
			this.commonHistogramCheckBox.Checked = true;
			this.commonHistogramCheckBox.Location = new Point(3, 3);
			this.commonHistogramCheckBox.Name = "commonHistogramCheckBox";
			this.commonHistogramCheckBox.TabIndex = 0;
			this.commonHistogramCheckBox.Text = "All";
			this.commonHistogramCheckBox.CheckedChanged += new EventHandler(this.OnCommonCheckBoxChanged);
			// 
			// redChannelCheckBox
			// 
			this.redChannelCheckBox.AutoSize = true;
			this.redChannelCheckBox.BackColor = Color.Transparent;
			this.redChannelCheckBox.Checked = true;
			this.redChannelCheckBox.ForeColor = Color.Red;
			this.redChannelCheckBox.Location = new Point(53, 3);
			this.redChannelCheckBox.Name = "redChannelCheckBox";
			this.redChannelCheckBox.TabIndex = 1;
			this.redChannelCheckBox.Text = "Red";
			this.redChannelCheckBox.CheckedChanged += new EventHandler(this.OnOtherCheckBoxChanged);
			// 
			// greenChannelCheckBox
			// 
			this.greenChannelCheckBox.AutoSize = true;
			this.greenChannelCheckBox.BackColor = Color.Transparent;
			this.greenChannelCheckBox.Checked = true;
			this.greenChannelCheckBox.ForeColor = Color.Green;
			this.greenChannelCheckBox.Location = new Point(108, 3);
			this.greenChannelCheckBox.Name = "greenChannelCheckBox";
			this.greenChannelCheckBox.TabIndex = 2;
			this.greenChannelCheckBox.Text = "Green";
			this.greenChannelCheckBox.CheckedChanged += new EventHandler(this.OnOtherCheckBoxChanged);
			// 
			// blueChannelCheckBox
			// 
			this.blueChannelCheckBox.AutoSize = true;
			this.blueChannelCheckBox.BackColor = Color.Transparent;
			this.blueChannelCheckBox.Checked = true;
			this.blueChannelCheckBox.ForeColor = Color.Blue;
			this.blueChannelCheckBox.Location = new Point(173, 3);
			this.blueChannelCheckBox.Name = "blueChannelCheckBox";
			this.blueChannelCheckBox.TabIndex = 3;
			this.blueChannelCheckBox.Text = "Blue";
			this.blueChannelCheckBox.CheckedChanged += new EventHandler(this.OnOtherCheckBoxChanged);
			// 
			// ImageHistogram
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.commonHistogramCheckBox);
			this.Controls.Add(this.redChannelCheckBox);
			this.Controls.Add(this.greenChannelCheckBox);
			this.Controls.Add(this.blueChannelCheckBox);
			this.Name = "ImageHistogram";
			this.Size = new Size(256, 256);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
