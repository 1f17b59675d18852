using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Framework panel (base of the home panels, and the drop-down filter panel of the report and
    /// list forms). It draws a one-pixel border in BorderColor on the sides switched on by
    /// ShowBorderTop/Left/Right/Bottom. As a filter panel it is tied to its form with SetOwner and
    /// shown or hidden with Toggle: it then opens at PosTop, above its siblings, and Esc closes it.
    /// A ReportFilterManager that has taken over the filters registers itself in FilterManager.
    /// </summary>
    public class SydaraPanel : UserControl
    {
        private Color borderColor = Color.FromArgb(65, 177, 225);
        private bool showBorderTop = true;
        private bool showBorderLeft = true;
        private bool showBorderRight = true;
        private bool showBorderBottom = true;
        private bool useSelectable;

        public SydaraPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Color BorderColor { get => borderColor; set { borderColor = value; Invalidate(); } }

        [DefaultValue(true)]
        public bool ShowBorderTop { get => showBorderTop; set { showBorderTop = value; Invalidate(); } }

        [DefaultValue(true)]
        public bool ShowBorderLeft { get => showBorderLeft; set { showBorderLeft = value; Invalidate(); } }

        [DefaultValue(true)]
        public bool ShowBorderRight { get => showBorderRight; set { showBorderRight = value; Invalidate(); } }

        [DefaultValue(true)]
        public bool ShowBorderBottom { get => showBorderBottom; set { showBorderBottom = value; Invalidate(); } }

        /// <summary>Keeps the designer's BackColor (otherwise the panel takes its parent's colour).</summary>
        [DefaultValue(false)]
        public bool UseCustomBackColor { get; set; }

        /// <summary>The panel itself can take focus (Tab / click).</summary>
        [DefaultValue(false)]
        public bool UseSelectable
        {
            get => useSelectable;
            set { useSelectable = value; SetStyle(ControlStyles.Selectable, value); }
        }

        /// <summary>Top of the panel when Toggle opens it, in its parent's coordinates.</summary>
        [DefaultValue(0)]
        public int PosTop { get; set; }

        /// <summary>Set by a ReportFilterManager that builds the filters for this panel.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportFilterManager FilterManager { get; set; }

        [Browsable(false)]
        public Control Owner { get; private set; }

        /// <summary>The form (or view) the panel drops down in.</summary>
        public void SetOwner(Control owner)
        {
            Owner = owner;
        }

        /// <summary>Opens the panel at PosTop in front of its siblings, or closes it.</summary>
        public void Toggle()
        {
            if (Visible)
            {
                Visible = false;
                return;
            }
            Top = PosTop;
            Control host = Parent ?? Owner;
            if (host != null && Bottom > host.ClientSize.Height && Anchor.HasFlag(AnchorStyles.Bottom))
                Height = Math.Max(0, host.ClientSize.Height - Top);
            Visible = true;
            BringToFront();
            SelectNextControl(this, true, true, true, false);
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            if (!UseCustomBackColor) base.OnParentBackColorChanged(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && Owner != null && Visible)
            {
                Visible = false;
                Owner.Focus();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(borderColor))
            {
                int r = Width - 1, b = Height - 1;
                if (showBorderTop) e.Graphics.DrawLine(pen, 0, 0, r, 0);
                if (showBorderLeft) e.Graphics.DrawLine(pen, 0, 0, 0, b);
                if (showBorderRight) e.Graphics.DrawLine(pen, r, 0, r, b);
                if (showBorderBottom) e.Graphics.DrawLine(pen, 0, b, r, b);
            }
        }
    }
}
