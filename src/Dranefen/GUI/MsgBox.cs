/*
 * Builds and runs a modal message box laid out in code: an icon, wrapped text, an optional check
 * box and a row of buttons. It then turns the pressed button and the check box state into a
 * DialogResultType. Every public Show overload funnels into the last one, which constructs the
 * form, shows it modally, reads the check box and disposes the form. The constructor sizes the
 * form from the positions of the controls it has just placed, so the controls must be placed top
 * to bottom in the order shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A skinned message box. Besides the buttons it can show a check box (such as "Don't ask me
	/// again"); when that box is checked the answer comes back in its checked form (OKAll,
	/// YesToAll, NoToAll ...).
	/// </summary>
	public sealed class MsgBox : SkinnedForm
	{
		private System.Windows.Forms.PictureBox iconBox;
		private Label textLabel;
		/// <summary>
		/// Read by Show after the dialog closes, before the form is disposed.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox;
		private FlowLayoutPanel buttonsPanel;

		private MsgBox(string text, string caption, MessageBoxButtons buttons, string checkBoxText, bool isChecked,
			bool showCheckBox, Image image, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;

			iconBox = new System.Windows.Forms.PictureBox();
			iconBox.Location = new Point(12, 12);
			iconBox.Size = new Size(32, 32);
			// An explicit image wins over the icon; when neither gives an image the icon box is
			// hidden and the text starts at x 12 instead of 56.
			iconBox.Image = image != null ? image : getIconImage(icon);
			bool hasIcon = iconBox.Image != null;
			iconBox.Visible = hasIcon;
			Controls.Add(iconBox);

			textLabel = new Label();
			textLabel.AutoSize = true;
			// A width of 420 caps each line so long text wraps, and a height of 0 leaves the
			// height open; PreferredSize then gives the wrapped size.
			textLabel.MaximumSize = new Size(420, 0);
			textLabel.Location = new Point(hasIcon ? 56 : 12, 16);
			textLabel.Text = text;
			textLabel.Size = textLabel.PreferredSize;
			Controls.Add(textLabel);

			// The next row starts 12 pixels below whichever is lower, the text or the icon: with
			// the icon at 12..44 and one line of text ending at 29, top is 44 + 12 = 56.
			int top = Math.Max(textLabel.Bottom, hasIcon ? iconBox.Bottom : 0) + 12;
			checkBox = new System.Windows.Forms.CheckBox();
			checkBox.AutoSize = true;
			checkBox.Text = checkBoxText;
			checkBox.Checked = isChecked;
			checkBox.Visible = showCheckBox;
			checkBox.Location = new Point(textLabel.Left, top);
			checkBox.Size = checkBox.PreferredSize;
			Controls.Add(checkBox);
			// A hidden check box is still created and added, but only a shown one pushes the
			// buttons down.
			if(showCheckBox)
			{
				top = checkBox.Bottom + 12;
			}

			buttonsPanel = new FlowLayoutPanel();
			buttonsPanel.AutoSize = true;
			buttonsPanel.Location = new Point(12, top);
			Controls.Add(buttonsPanel);

			DialogResult[] results = getResults(buttons);
			// Maps Button1, Button2 and Button3 to index 0, 1 and 2; any other value counts as the
			// first button.
			int defaultIndex = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
			for(int i = 0; i < results.Length; i++)
			{
				Button button = new Button();
				// The caption is the enum name, such as Yes, Retry or OK.
				button.Text = results[i].ToString();
				button.DialogResult = results[i];
				buttonsPanel.Controls.Add(button);
				// The default index is clamped to the last button, so Button3 with YesNo makes No
				// the default and focused button.
				if(i == Math.Min(defaultIndex, results.Length - 1))
				{
					AcceptButton = button;
					ActiveControl = button;
				}
				// Escape maps to the Cancel button when there is one, and to OK when OK is the
				// only button; YesNo and AbortRetryIgnore get no CancelButton.
				if(results[i] == DialogResult.Cancel || (results.Length == 1 && results[i] == DialogResult.OK))
				{
					CancelButton = button;
				}
			}

			buttonsPanel.Size = buttonsPanel.PreferredSize;
			// Width is the rightmost edge among the text, the shown check box and the buttons, at
			// least 200, plus a 12-pixel right margin; a label ending at 300 gives a client width
			// of 312.
			int width = Math.Max(textLabel.Right, Math.Max(showCheckBox ? checkBox.Right : 0, buttonsPanel.Right));
			ClientSize = new Size(Math.Max(width, 200) + 12, buttonsPanel.Bottom + 12);
		}

		/// <summary>
		/// Unlisted values, OK among them, fall back to a single OK button.
		/// </summary>
		private static DialogResult[] getResults(MessageBoxButtons buttons)
		{
			switch(buttons)
			{
				case MessageBoxButtons.OKCancel:
					return new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
				case MessageBoxButtons.AbortRetryIgnore:
					return new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				case MessageBoxButtons.YesNoCancel:
					return new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.YesNo:
					return new DialogResult[] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.RetryCancel:
					return new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
				default:
					return new DialogResult[] { DialogResult.OK };
			}
		}

		private static Image getIconImage(MessageBoxIcon icon)
		{
			// Hand/Error/Stop, Question, Exclamation/Warning and Asterisk/Information share values.
			switch(icon)
			{
				case MessageBoxIcon.Hand:
					return SystemIcons.Error.ToBitmap();
				case MessageBoxIcon.Question:
					return SystemIcons.Question.ToBitmap();
				case MessageBoxIcon.Exclamation:
					return SystemIcons.Warning.ToBitmap();
				case MessageBoxIcon.Asterisk:
					return SystemIcons.Information.ToBitmap();
				default:
					return null;
			}
		}

		/// <summary>
		/// Turns the button the user pressed and the state of the check box into the answer.
		/// </summary>
		internal static DialogResultType ToResultType(DialogResult result, bool isChecked)
		{
			// The DialogResult name must also be a DialogResultType member name, or Enum.Parse
			// throws; None is never promoted even when the box is checked.
			DialogResultType type = (DialogResultType)Enum.Parse(typeof(DialogResultType), result.ToString());
			// Each checked form follows its plain one in DialogResultType.
			if(isChecked && type != DialogResultType.None)
			{
				type = type + 1;
			}

			return type;
		}

		public static DialogResultType Show(string text)
		{
			// The shorter overloads fill in defaults: an empty caption, OK only, no icon, the
			// first button as default, no check box or image, and no owner.
			return Show(text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, null);
		}

		public static DialogResultType Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(text, caption, buttons, icon, null);
		}

		public static DialogResultType Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
		{
			return Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, owner);
		}

		public static DialogResultType Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
			MessageBoxDefaultButton defaultButton, IWin32Window owner)
		{
			return Show(text, caption, buttons, null, false, false, null, icon, defaultButton, owner);
		}

		public static DialogResultType Show(string text, string caption, MessageBoxButtons buttons, string checkBoxText,
			bool isChecked, bool showCheckBox, Image image, MessageBoxIcon icon, IWin32Window owner)
		{
			return Show(text, caption, buttons, checkBoxText, isChecked, showCheckBox, image, icon, MessageBoxDefaultButton.Button1, owner);
		}

		/// <summary>
		/// Shows the message box and waits for the answer.
		/// </summary>
		/// <param name="checkBoxText">The text of the check box.</param>
		/// <param name="isChecked">Whether the check box starts checked.</param>
		/// <param name="showCheckBox">Whether the check box is shown.</param>
		/// <param name="image">Shown in place of the icon when not null.</param>
		public static DialogResultType Show(string text, string caption, MessageBoxButtons buttons, string checkBoxText,
			bool isChecked, bool showCheckBox, Image image, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
			IWin32Window owner)
		{
			using(MsgBox box = new MsgBox(text, caption, buttons, checkBoxText, isChecked, showCheckBox, image, icon, defaultButton))
			{
				// Without an owner the box is shown unowned.
				DialogResult result = owner != null ? box.ShowDialog(owner) : box.ShowDialog();

				// The checked state counts only when the box was shown, so isChecked true with
				// showCheckBox false still returns the plain answer.
				return ToResultType(result, showCheckBox && box.checkBox.Checked);
			}
		}
	}
}
