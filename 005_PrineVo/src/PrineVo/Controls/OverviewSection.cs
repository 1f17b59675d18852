/*
 * Provides a panel that paints a rounded card with a title and an optional right-aligned hint in a
 * fixed-height header. The top padding equals the header height, so docked or anchored children
 * are laid out below the header instead of over it. Setting Title or Hint stores an empty string
 * for null and repaints.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class OverviewSection : System.Windows.Forms.Panel
    {
        private static readonly Font TitleFont = new Font("Segoe UI", 9.75f, FontStyle.Bold);
        private static readonly Font HintFont = new Font("Segoe UI", 8.25f);
        private const int HeaderHeight = 38;

        private string title = string.Empty;
        private string hint = string.Empty;

        public OverviewSection()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = SydaraTheme.Background;
            // The 1-pixel side padding keeps children inside the drawn border.
            this.Padding = new Padding(1, HeaderHeight, 1, 6);
        }

        [Category("Sydara"), DefaultValue("")]
        public string Title
        {
            get { return this.title; }
            set { this.title = value ?? string.Empty; this.Invalidate(); }
        }

        [Category("Sydara"), DefaultValue("")]
        public string Hint
        {
            get { return this.hint; }
            set { this.hint = value ?? string.Empty; this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            // Clearing to the parent's background first makes the area outside the rounded corners
            // blend into the parent.
            g.Clear(this.Parent != null ? this.Parent.BackColor : SydaraTheme.Background);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // One pixel comes off the width and height so the right and bottom border edges fall
            // inside the client area.
            var outer = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            using (var path = SydaraTheme.RoundedRect(outer, 6))
            using (var fill = new SolidBrush(SydaraTheme.Surface))
            using (var border = new Pen(SydaraTheme.Border))
            {
                g.FillPath(fill, path);
                g.DrawPath(border, path);
            }

            var titleArea = new Rectangle(14, 0, this.Width - 28, HeaderHeight);
            var noWrap = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
            TextRenderer.DrawText(g, this.title, TitleFont, titleArea, SydaraTheme.Text, noWrap);
            if (this.hint.Length > 0)
            {
                // The hint starts 16 pixels after the measured title and is right-aligned in the
                // remaining width, so a longer title leaves the hint less room before it is cut
                // off with an ellipsis.
                var titleWidth = TextRenderer.MeasureText((IDeviceContext)g, this.title, TitleFont, Size.Empty, TextFormatFlags.NoPadding).Width;
                var hintArea = new Rectangle(titleArea.Left + titleWidth + 16, 0, titleArea.Width - titleWidth - 16, HeaderHeight);
                TextRenderer.DrawText(g, this.hint, HintFont, hintArea, SydaraTheme.TextMuted, noWrap | TextFormatFlags.Right);
            }
        }
    }
}
