/*
 * Draws a flat row of tab headers for a TabControl attached through Bind, and turns clicks on
 * those headers into changes of the control's SelectedIndex. Bind also collapses the control's own
 * headers. Each paint lays the tabs out left to right from the page texts and stores their
 * rectangles in tabRects. Mouse move and click hit-test against those rectangles, so hit testing
 * follows the last painted layout. Until Bind is called, only the background and the bottom border
 * are painted and clicks do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    public class CongNoTabStrip : Control
    {
        /// <summary>
        /// Padding added on each side of the measured text, so a tab is its text width plus 36
        /// pixels.
        /// </summary>
        private const int TabPadding = 18;
        private static readonly Font TabFont = new Font("Segoe UI", 9.75f);
        private static readonly Font SelectedFont = new Font("Segoe UI", 9.75f, FontStyle.Bold);
        private TabControl tabs;
        /// <summary>
        /// Tab bounds from the most recent paint, in TabPages order; the list is empty before the
        /// first paint.
        /// </summary>
        private readonly System.Collections.Generic.List<Rectangle> tabRects = new System.Collections.Generic.List<Rectangle>();
        /// <summary>
        /// Index of the tab under the pointer, or -1 when the pointer is over no tab.
        /// </summary>
        private int hoverIndex = -1;

        public CongNoTabStrip()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Height = 40;
            BackColor = CongNoTheme.Surface;
            Cursor = Cursors.Hand;
        }

        public void Bind(TabControl tabControl)
        {
            tabs = tabControl;
            tabs.Appearance = TabAppearance.FlatButtons;
            tabs.SizeMode = TabSizeMode.Fixed;
            // Fixed size mode with a one-pixel item height shrinks the native headers, so this
            // strip stands in for them.
            tabs.ItemSize = new Size(0, 1);
            // Repaints when the selection changes from any source, including code or keyboard, not
            // only from clicks on this strip.
            tabs.SelectedIndexChanged += (s, e) => Invalidate();
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // FindIndex returns -1 outside every tab, and the strip repaints only when the hovered
            // tab actually changes.
            var index = tabRects.FindIndex(r => r.Contains(e.Location));
            if (index != hoverIndex)
            {
                hoverIndex = index;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hoverIndex = -1;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var index = tabRects.FindIndex(r => r.Contains(e.Location));
            // tabRects comes from the last paint, so the count check guards against pages removed
            // since then.
            if (tabs != null && index >= 0 && index < tabs.TabPages.Count)
            {
                tabs.SelectedIndex = index;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            // The list is rebuilt on every paint so it always matches what is on screen.
            tabRects.Clear();
            using (var border = new Pen(CongNoTheme.Border))
            {
                g.DrawLine(border, 0, Height - 1, Width, Height - 1);
            }
            if (tabs == null)
            {
                return;
            }

            int x = 8;
            for (int i = 0; i < tabs.TabPages.Count; i++)
            {
                var selected = i == tabs.SelectedIndex;
                var text = tabs.TabPages[i].Text;
                var font = selected ? SelectedFont : TabFont;
                // The width is measured with the font in use, so the selected tab is measured bold
                // and can be wider. For text 60 pixels wide, the tab is 96 wide.
                var width = TextRenderer.MeasureText(g, text, font, Size.Empty, TextFormatFlags.NoPadding).Width + TabPadding * 2;
                var rect = new Rectangle(x, 0, width, Height - 1);
                tabRects.Add(rect);

                if (selected || i == hoverIndex)
                {
                    using (var brush = new SolidBrush(selected ? CongNoTheme.PrimarySoft : CongNoTheme.Background))
                    {
                        g.FillRectangle(brush, rect);
                    }
                }
                if (selected)
                {
                    using (var brush = new SolidBrush(CongNoTheme.Primary))
                    {
                        // With Height 40, the tab rectangle ends at y 39, so this 3-pixel bar
                        // covers y 37 to 39 and paints over the bottom border under the selected
                        // tab.
                        g.FillRectangle(brush, rect.Left, rect.Bottom - 2, rect.Width, 3);
                    }
                }
                TextRenderer.DrawText(g, text, font, rect, selected ? CongNoTheme.Primary : CongNoTheme.TextSecondary,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                x += width;
            }
        }
    }
}
