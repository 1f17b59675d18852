/*
 * Fills the strip with StripColor, then draws each tab as a rounded-top shape whose fill follows
 * its state, with active winning over hover. The base class lays out the tabs and calls these
 * methods in that order. A home tab gets the logo and brand text and then stops, so it never draws
 * a close glyph. Other tabs draw a close glyph only when the base class leaves room for one, and
 * the caption fills the space left of it. Every colour is a settable property except the
 * close-glyph hover colours and the accent fallback.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Sydara.Tabs
{
    /// <summary>
    /// Chrome-like tabs: rounded-top tabs on a light strip; the active tab is white and joined to
    /// the content below it, a hovered tab is lightly tinted. The home tab shows the window's logo
    /// and brand text instead of a caption; other tabs show their caption and a close glyph.
    /// </summary>
    public class ChromeTabRenderer : BaseTabRenderer
    {
        public ChromeTabRenderer(SydaraTabs parentWindow) : base(parentWindow)
        {
            TabHeight = 32;
            TopPadding = 4;
        }

        public Color StripColor { get; set; } = Color.FromArgb(226, 232, 240);

        public Color ActiveColor { get; set; } = Color.White;

        public Color InactiveColor { get; set; } = Color.FromArgb(241, 245, 249);

        public Color HoverColor { get; set; } = Color.FromArgb(248, 250, 252);

        public Color TextColor { get; set; } = Color.FromArgb(30, 41, 59);

        public Color InactiveTextColor { get; set; } = Color.FromArgb(100, 116, 139);

        protected override void PaintBackground(Graphics g, Rectangle area)
        {
            using (var brush = new SolidBrush(StripColor)) g.FillRectangle(brush, area);
        }

        private static GraphicsPath TabPath(Rectangle r)
        {
            // The radius is a third of the height, kept between 1 and 8. A 32-pixel tab is drawn
            // 30 high, which gives 10, capped to a radius of 8 and a 16-pixel arc box.
            int radius = Math.Min(8, Math.Max(1, r.Height / 3));
            int d = radius * 2;
            var path = new GraphicsPath();
            // The path runs up the left edge, over both top arcs and down the right edge.
            // CloseFigure then joins the two bottom corners with a straight line, so the bottom
            // edge is flat and meets the content below.
            path.AddLine(r.Left, r.Bottom, r.Left, r.Top + radius);
            path.AddArc(r.Left, r.Top, d, d, 180f, 90f);
            path.AddArc(r.Right - d, r.Top, d, d, 270f, 90f);
            path.AddLine(r.Right, r.Top + radius, r.Right, r.Bottom);
            path.CloseFigure();
            return path;
        }

        protected override void PaintTab(Graphics g, TitleBarTab tab, Rectangle area, bool active, bool hover, bool hoverClose)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color fill = active ? ActiveColor : hover ? HoverColor : InactiveColor;
            // Drawn 2 pixels below the top of the area with its height cut by 2, so the bottom
            // edge stays on area.Bottom.
            using (var path = TabPath(new Rectangle(area.X, area.Y + 2, area.Width, area.Height - 2)))
            using (var brush = new SolidBrush(fill))
            {
                g.FillPath(brush, path);
            }

            Color text = active ? TextColor : InactiveTextColor;
            int x = area.Left + 10;
            int right = area.Right - 8;
            if (ParentWindow.IsHomeTab(tab))
            {
                x = area.Left + ParentWindow.HomeTabLogoMarginLeft;
                var logo = ParentWindow.TitleBarLogo;
                if (logo != null)
                {
                    // The logo is HomeTabLogoHeight capped at the area height minus 6, and never
                    // below 8. A 32-high tab with a 24-pixel logo height draws the logo at 24.
                    int size = Math.Max(8, Math.Min(ParentWindow.HomeTabLogoHeight, area.Height - 6));
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(logo, new Rectangle(x, area.Top + (area.Height - size) / 2 + 1, size, size));
                    x += size + 6;
                }
                // Uses the same font as the base HomeTabWidth, so the width measured there matches
                // the text drawn here.
                using (var font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold))
                {
                    TextRenderer.DrawText(g, ParentWindow.HomeTabBrandText, font, new Rectangle(x, area.Top + 2, Math.Max(0, right - x), area.Height - 2),
                        active ? ParentWindowAccent() : text, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                }
                return;
            }

            // CloseButtonArea is empty below 44 pixels of width, that is 2 × (14 + 8). Such a tab
            // draws no glyph, and its caption keeps the full width.
            if (HasCloseButton(tab) && !CloseButtonArea(area).IsEmpty)
            {
                var close = CloseButtonArea(area);
                if (hoverClose)
                {
                    // The hover disc is the glyph square grown by 2 pixels on each side.
                    using (var brush = new SolidBrush(Color.FromArgb(226, 232, 240)))
                        g.FillEllipse(brush, Rectangle.Inflate(close, 2, 2));
                }
                using (var pen = new Pen(hoverClose ? Color.FromArgb(220, 38, 38) : InactiveTextColor, 1.5f))
                {
                    g.DrawLine(pen, close.Left + 3, close.Top + 3, close.Right - 3, close.Bottom - 3);
                    g.DrawLine(pen, close.Right - 3, close.Top + 3, close.Left + 3, close.Bottom - 3);
                }
                // Ends the caption 4 pixels before the glyph, so EndEllipsis cuts the text there.
                right = close.Left - 4;
            }
            using (var font = new Font("Segoe UI", 9f, active ? FontStyle.Bold : FontStyle.Regular))
            {
                TextRenderer.DrawText(g, tab.Caption, font, new Rectangle(x, area.Top + 2, Math.Max(0, right - x), area.Height - 2), text,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
            }
        }

        private static Color ParentWindowAccent()
        {
            // Uses a fixed sky-blue when reading the theme colour throws.
            try { return PrineVo.SydaraTheme.Primary; }
            catch (Exception) { return Color.FromArgb(14, 165, 233); }
        }

        protected override void PaintAddButton(Graphics g, Rectangle area, bool hover)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (hover)
            {
                using (var brush = new SolidBrush(HoverColor)) g.FillEllipse(brush, area);
            }
            using (var pen = new Pen(InactiveTextColor, 1.6f))
            {
                // Each arm of the plus is a quarter of the button width, at least 3. A 32-high
                // strip gives a 24-pixel button, r = 6, and a 12-pixel cross.
                int cx = area.Left + area.Width / 2, cy = area.Top + area.Height / 2, r = Math.Max(3, area.Width / 4);
                g.DrawLine(pen, cx - r, cy, cx + r, cy);
                g.DrawLine(pen, cx, cy - r, cx, cy + r);
            }
        }
    }
}
