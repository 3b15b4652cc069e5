using System.Windows.Forms;

namespace Dranefen.General
{
    /// <summary>
    /// Runs simple control and form calls on the thread that owns the control, so worker threads
    /// can call them directly.
    /// </summary>
    public static class InvokeManager
    {
        /// <summary>
        /// Shows the form modally on its own thread and waits until it is closed.
        /// </summary>
        public static void ShowDialogForm(Form form)
        {
            if (form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(delegate { form.ShowDialog(); }));
            }
            else
            {
                form.ShowDialog();
            }
        }

        public static void CloseForm(Form form)
        {
            if (form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(form.Close));
            }
            else
            {
                form.Close();
            }
        }

        public static void SetEnabled(Control control, bool enabled)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new MethodInvoker(delegate { control.Enabled = enabled; }));
            }
            else
            {
                control.Enabled = enabled;
            }
        }

        /// <summary>
        /// Sets a tool strip item's Enabled on the thread of the strip that shows it.
        /// </summary>
        public static void SetEnabled(ToolStripItem item, bool enabled)
        {
            ToolStrip owner = item.Owner;
            if (owner != null && owner.InvokeRequired)
            {
                owner.Invoke(new MethodInvoker(delegate { item.Enabled = enabled; }));
            }
            else
            {
                item.Enabled = enabled;
            }
        }

        public static void SetVisible(Control control, bool visible)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new MethodInvoker(delegate { control.Visible = visible; }));
            }
            else
            {
                control.Visible = visible;
            }
        }
    }
}
