using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Controls;

namespace TalriRo.HeThong
{
    /// <summary>
    /// White rounded card of the settings pages with a bold Title at the top. The title band is
    /// kept out of DisplayRectangle, so docked children (a grid, a field grid) start below it.
    /// </summary>
    public class SettingCard : Panel
    {
        private string title = string.Empty;
        private Font titleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);

        public SettingCard()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            Padding = new Padding(16, 14, 16, 16);
        }

        [DefaultValue("")]
        public string Title { get => title; set { title = value ?? string.Empty; PerformLayout(); Invalidate(); } }

        public Font TitleFont { get => titleFont; set { titleFont = value ?? titleFont; PerformLayout(); Invalidate(); } }

        public Color TitleColor { get; set; } = Color.FromArgb(30, 41, 59);

        public Color CardColor { get; set; } = Color.White;

        public Color CardBorderColor { get; set; } = Color.FromArgb(226, 232, 240);

        private int TitleBand => title.Length == 0 ? 0 : titleFont.Height + 10;

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                int band = TitleBand;
                return new Rectangle(r.X, r.Y + band, r.Width, Math.Max(0, r.Height - band));
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            UiPaint.DrawCard(e.Graphics, new Rectangle(0, 0, Width - 1, Height - 1), 10, CardColor, CardBorderColor, 1);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (title.Length == 0) return;
            var rect = new Rectangle(Padding.Left, Padding.Top, Math.Max(0, Width - Padding.Horizontal), titleFont.Height + 4);
            TextRenderer.DrawText(e.Graphics, title, titleFont, rect, TitleColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }
}
