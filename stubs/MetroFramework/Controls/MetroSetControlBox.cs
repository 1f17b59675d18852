// Stand-in for MetroFramework (outside WinForms theming library, customised build): the
// MetroSet control box, the minimise / maximise / close buttons of a borderless form, drawn
// side by side; each acts on the form that holds the box.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;

namespace MetroFramework.Controls
{
    public class MetroSetControlBox : Control
    {
        private enum Part { None, Minimize, Maximize, Close }
        private Part hover = Part.None;
        private bool maximizeBox = true, minimizeBox = true;

        public MetroSetControlBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            Size = new Size(100, 25);
        }

        public Color CloseHoverBackColor { get; set; } = Color.FromArgb(183, 40, 40);
        public Color CloseHoverForeColor { get; set; } = Color.White;
        public Color CloseNormalForeColor { get; set; } = Color.Gray;
        public Color MaximizeHoverBackColor { get; set; } = Color.FromArgb(238, 238, 238);
        public Color MaximizeHoverForeColor { get; set; } = Color.Gray;
        public Color MaximizeNormalForeColor { get; set; } = Color.Gray;
        public Color MinimizeHoverBackColor { get; set; } = Color.FromArgb(238, 238, 238);
        public Color MinimizeHoverForeColor { get; set; } = Color.Gray;
        public Color MinimizeNormalForeColor { get; set; } = Color.Gray;
        public Color DisabledForeColor { get; set; } = Color.DimGray;
        public bool MaximizeBox { get => maximizeBox; set { maximizeBox = value; Invalidate(); } }
        public bool MinimizeBox { get => minimizeBox; set { minimizeBox = value; Invalidate(); } }
        /// <summary>When on, the box keeps the colours set here rather than a theme file's.</summary>
        public bool IsDerivedStyle { get; set; } = true;
        /// <summary>
        /// Theme, StyleManager, ThemeAuthor and ThemeName, like IsDerivedStyle, are only stored in
        /// this stub and never read, so the colour properties above always decide the painting; in
        /// the library a style manager restyles the box when IsDerivedStyle is off.
        /// </summary>
        public MetroThemeStyle Theme { get; set; } = MetroThemeStyle.Default;
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public string ThemeAuthor { get; set; } = "";
        public string ThemeName { get; set; } = "";

        private Rectangle Bounds3(Part p)
        {
            int w = Width / 3;
            return p == Part.Minimize ? new Rectangle(0, 0, w, Height)
                 : p == Part.Maximize ? new Rectangle(w, 0, w, Height)
                 : new Rectangle(2 * w, 0, Width - 2 * w, Height);
        }

        private Part HitTest(Point p)
        {
            foreach (Part part in new[] { Part.Minimize, Part.Maximize, Part.Close })
                if (Bounds3(part).Contains(p)) return part;
            return Part.None;
        }

        protected override void OnMouseMove(MouseEventArgs e) { var h = HitTest(e.Location); if (h != hover) { hover = h; Invalidate(); } base.OnMouseMove(e); }
        protected override void OnMouseLeave(EventArgs e) { hover = Part.None; Invalidate(); base.OnMouseLeave(e); }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var form = FindForm();
            if (form == null || e.Button != MouseButtons.Left) return;
            switch (HitTest(e.Location))
            {
                case Part.Minimize: if (minimizeBox) form.WindowState = FormWindowState.Minimized; break;
                case Part.Maximize:
                    if (maximizeBox) form.WindowState = form.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
                    break;
                case Part.Close: form.Close(); break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            DrawPart(g, Part.Minimize, minimizeBox, MinimizeHoverBackColor, MinimizeHoverForeColor, MinimizeNormalForeColor);
            DrawPart(g, Part.Maximize, maximizeBox, MaximizeHoverBackColor, MaximizeHoverForeColor, MaximizeNormalForeColor);
            DrawPart(g, Part.Close, true, CloseHoverBackColor, CloseHoverForeColor, CloseNormalForeColor);
        }

        private void DrawPart(Graphics g, Part part, bool enabled, Color hoverBack, Color hoverFore, Color normalFore)
        {
            var r = Bounds3(part);
            bool hot = enabled && hover == part;
            if (hot) using (var b = new SolidBrush(hoverBack)) g.FillRectangle(b, r);
            Color fore = !enabled ? DisabledForeColor : hot ? hoverFore : normalFore;
            int s = Math.Min(10, Math.Min(r.Width, r.Height) - 6);
            var c = new Rectangle(r.X + (r.Width - s) / 2, r.Y + (r.Height - s) / 2, s, s);
            using (var pen = new Pen(fore, 1.5f))
            {
                if (part == Part.Minimize) g.DrawLine(pen, c.Left, c.Bottom, c.Right, c.Bottom);
                else if (part == Part.Maximize) g.DrawRectangle(pen, c);
                else { g.DrawLine(pen, c.Left, c.Top, c.Right, c.Bottom); g.DrawLine(pen, c.Right, c.Top, c.Left, c.Bottom); }
            }
        }
    }
}
