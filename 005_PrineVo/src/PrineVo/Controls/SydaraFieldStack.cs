using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Stacks its children (usually SydaraFieldGrid cards) top to bottom, each as wide as a column,
    /// Gap pixels apart. With Columns above 1 the children are spread over that many columns, each
    /// child going to the shortest column; MinColumnWidth lowers the column count when the stack is
    /// too narrow. The stack's height always follows its content, so a host panel can scroll it
    /// (SizeChanged tells the host).
    /// </summary>
    public class SydaraFieldStack : System.Windows.Forms.Panel
    {
        private int gap = 8;
        private int columns = 1;
        private int minColumnWidth;
        private bool layingOut;

        public SydaraFieldStack()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
        }

        [DefaultValue(8)]
        public int Gap { get => gap; set { gap = Math.Max(0, value); PerformLayout(); } }

        [DefaultValue(1)]
        public int Columns { get => columns; set { columns = Math.Max(1, value); PerformLayout(); } }

        /// <summary>Narrowest column; 0 keeps Columns whatever the width.</summary>
        [DefaultValue(0)]
        public int MinColumnWidth { get => minColumnWidth; set { minColumnWidth = Math.Max(0, value); PerformLayout(); } }

        [Browsable(false)]
        public int EffectiveColumns
        {
            get
            {
                if (minColumnWidth <= 0) return columns;
                int avail = ClientSize.Width - Padding.Horizontal;
                int fit = (avail + gap) / Math.Max(1, minColumnWidth + gap);
                return Math.Max(1, Math.Min(columns, fit));
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.SizeChanged += Child_Changed;
            e.Control.VisibleChanged += Child_Changed;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            e.Control.SizeChanged -= Child_Changed;
            e.Control.VisibleChanged -= Child_Changed;
            base.OnControlRemoved(e);
        }

        private void Child_Changed(object sender, EventArgs e)
        {
            if (!layingOut) PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (layingOut) return;
            layingOut = true;
            try
            {
                Arrange();
            }
            finally
            {
                layingOut = false;
            }
        }

        private void Arrange()
        {
            int cols = EffectiveColumns;
            int width = Math.Max(0, ClientSize.Width - Padding.Horizontal);
            int colWidth = Math.Max(1, (width - (cols - 1) * gap) / cols);
            var heights = new int[cols];
            var used = new bool[cols];

            foreach (Control c in Controls)
            {
                if (!c.Visible || c.Dock != DockStyle.None) continue;
                int col = 0;
                for (int i = 1; i < cols; i++)
                    if (heights[i] < heights[col]) col = i;
                int x = Padding.Left + col * (colWidth + gap);
                int y = Padding.Top + heights[col] + (used[col] ? gap : 0);
                // A child may change its own height while being resized (an auto-height card), so
                // the column height is read back after SetBounds.
                if (c.Left != x || c.Top != y || c.Width != colWidth)
                    c.SetBounds(x, y, colWidth, c.Height);
                heights[col] = c.Bottom - Padding.Top;
                used[col] = true;
            }

            int content = 0;
            foreach (int h in heights) content = Math.Max(content, h);
            bool heightFixed = Dock == DockStyle.Fill || Dock == DockStyle.Left || Dock == DockStyle.Right;
            int wanted = content + Padding.Vertical;
            if (!heightFixed && Height != wanted) Height = wanted;
        }
    }
}
