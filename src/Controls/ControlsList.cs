namespace Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    ///<summary>
    /// A scrolling list that stacks its controls from the top, each as wide as the list, with a
    /// space between them.
    ///</summary>
    [ToolboxItem(false)]
    internal sealed class ControlsList : Panel
    {
        private bool mouseWheelOn;
        private int verticalSpacing;

        ///<summary>
        /// Initializes a new instance of the <see cref="ControlsList"/> class.
        ///</summary>
        public ControlsList()
        {
            // The list takes the focus so that it receives the mouse wheel.
            this.SetStyle(ControlStyles.Selectable, true);
        }

        ///<summary>
        /// Gets or sets whether the mouse wheel scrolls the list.
        ///</summary>
        public bool MouseWheelOn
        {
            get { return this.mouseWheelOn; }
            set { this.mouseWheelOn = value; }
        }

        ///<summary>
        /// Gets or sets the space, in pixels, between two controls of the list.
        ///</summary>
        public int VerticalSpacing
        {
            get { return this.verticalSpacing; }
            set
            {
                this.verticalSpacing = value;
                this.PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int top = this.AutoScrollPosition.Y;
            foreach (Control control in this.Controls)
            {
                if (control.Visible)
                {
                    control.SetBounds(this.AutoScrollPosition.X, top, this.ClientSize.Width, control.Height);
                    top += control.Height + this.verticalSpacing;
                }
            }
            base.OnLayout(levent);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (this.mouseWheelOn)
            {
                this.Focus();
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (this.mouseWheelOn)
            {
                base.OnMouseWheel(e);
            }
        }
    }
}
