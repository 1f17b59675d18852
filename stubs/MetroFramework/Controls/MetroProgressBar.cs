// Stand-in for MetroFramework (outside WinForms theming library): the Metro progress bar, a flat
// bar in the accent colour with the percentage written on it unless HideProgressText is on.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    public class MetroProgressBar : ProgressBar, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private MetroProgressBarSize fontSize = MetroProgressBarSize.Medium;
        private bool hideProgressText = true;
        private readonly Timer marquee = new Timer { Interval = 30 };
        private int marqueeX;

        public MetroProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            base.Font = MetroFonts.ProgressBar(fontSize);
            marquee.Tick += (s, e) => { marqueeX = (marqueeX + 4) % Math.Max(1, Width + Width / 3); Invalidate(); };
        }

        public new MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        /// <summary>
        /// Only stored in this stub and never read, so painting always follows Style and Theme; in
        /// the library a control left at the Default style or theme takes them from its
        /// StyleManager.
        /// </summary>
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseCustomBackColor { get; set; }
        public bool HideProgressText { get => hideProgressText; set { hideProgressText = value; Invalidate(); } }
        public MetroProgressBarSize FontSize { get => fontSize; set { fontSize = value; base.Font = MetroFonts.ProgressBar(value); } }

        /// <summary>Blocks, Continuous or Marquee (the WinForms ProgressBar.Style).</summary>
        public ProgressBarStyle ProgressBarStyle
        {
            get => base.Style;
            set { base.Style = value; marquee.Interval = Math.Max(10, MarqueeAnimationSpeed); marquee.Enabled = value == ProgressBarStyle.Marquee; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var t = MetroTheme.Resolve(theme);
            var g = e.Graphics;
            g.Clear(UseCustomBackColor ? BackColor : MetroPaint.BackColor.Button.Normal(t));
            using (var b = new SolidBrush(MetroPaint.GetStyleColor(style)))
            {
                if (base.Style == ProgressBarStyle.Marquee)
                    g.FillRectangle(b, marqueeX - Width / 3, 0, Width / 3, Height);
                else if (Maximum > Minimum)
                    g.FillRectangle(b, 0, 0, (int)((long)Width * (Value - Minimum) / (Maximum - Minimum)), Height);
            }
            if (!hideProgressText && base.Style != ProgressBarStyle.Marquee && Maximum > Minimum)
            {
                string text = (100L * (Value - Minimum) / (Maximum - Minimum)) + "%";
                TextRenderer.DrawText(g, text, Font, ClientRectangle, MetroPaint.ForeColor.Label(t), MetroTheme.Flags(ContentAlignment.MiddleCenter));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) marquee.Dispose();
            base.Dispose(disposing);
        }
    }
}
