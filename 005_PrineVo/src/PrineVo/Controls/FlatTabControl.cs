/*
 * Paints a flat tab strip on top of the WinForms TabControl, drawing every tab itself instead of
 * using the native look. OnPaint draws a baseline under the strip, then walks the tabs: the
 * selected tab gets a white fill and a bottom accent bar, and the tab under the mouse gets a hover
 * fill. Mouse move and leave keep hoverIndex current, and OnPaint reads it. SetBadge pads a page's
 * Text so the native layout widens the tab, and stores the unpadded text, which OnPaint then draws
 * with a rounded badge pill beside it. HideTab and ShowTab remove pages and reinsert them at their
 * remembered positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PrineVo.Home.Services;

namespace PrineVo.Controls
{
    public class FlatTabControl : TabControl
    {
        /// <summary>
        /// Appended to a badged page's Text so the tab grows by the width of these spaces in the
        /// tab font; the pill is painted into that extra room.
        /// </summary>
        private const string BadgeRoom = "            ";

        [Category("Appearance")]
        public Color BorderColor { get; set; } = Color.FromArgb(226, 232, 240);

        [Category("Appearance")]
        public Color TextColor { get; set; } = Color.FromArgb(71, 85, 105);

        [Category("Appearance")]
        public Color HoverBackColor { get; set; } = Color.FromArgb(248, 250, 252);

        // When unset, the selected tab uses the home theme's primary color.
        private Color customSelectedColor = Color.Empty;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseSelectable { get; set; } = true;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseStyleColors { get; set; } = true;

        /// <summary>
        /// Maps each hidden page to the index it had when hidden; ShowTab drops the entry.
        /// </summary>
        private readonly Dictionary<TabPage, int> hiddenTabs = new Dictionary<TabPage, int>();
        /// <summary>
        /// badges and badgeBaseText are set and cleared together in SetBadge; OnPaint needs both
        /// entries to draw a badge.
        /// </summary>
        private readonly Dictionary<TabPage, string> badges = new Dictionary<TabPage, string>();
        private readonly Dictionary<TabPage, string> badgeBaseText = new Dictionary<TabPage, string>();

        /// <summary>
        /// -1 means no tab is under the mouse.
        /// </summary>
        private int hoverIndex = -1;
        private Font tabFont = new Font("Segoe UI", 9.75f);
        private Font selectedFont = new Font("Segoe UI", 9.75f, FontStyle.Bold);
        private Color backColor = Color.White;

        /// <summary>
        /// UserPaint makes OnPaint responsible for all drawing. With SizeMode Normal the native
        /// control sizes each tab's width from its text and Padding, so only the height of 36 in
        /// ItemSize matters.
        /// </summary>
        public FlatTabControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            DrawMode = TabDrawMode.OwnerDrawFixed;
            SizeMode = TabSizeMode.Normal;
            ItemSize = new Size(0, 36);
            Padding = new Point(18, 6);
            Font = tabFont;
            // Goes through the BackColor override below; the field is already White, so this
            // returns early without raising an event.
            BackColor = Color.White;
        }

        /// <summary>
        /// Stores the color in its own field rather than the base control, and maps Color.Empty to
        /// White so clearing the property resets it. An unchanged value returns without raising
        /// BackColorChanged or repainting.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "White")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override Color BackColor
        {
            get { return backColor; }
            set
            {
                var next = value.IsEmpty ? Color.White : value;
                if (backColor == next) return;

                backColor = next;
                OnBackColorChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        [Category("Appearance")]
        public Color SelectedColor
        {
            // Read at paint time, so a change to the theme's primary color shows on the next
            // repaint. Assigning Color.Empty reverts to the theme color.
            get { return customSelectedColor != Color.Empty ? customSelectedColor : HomeTheme.PrimaryColor; }
            set
            {
                customSelectedColor = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Style { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Theme { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object FontSize { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object FontWeight { get; set; }

        /// <summary>
        /// Ignores null and pages not currently shown; the index is recorded before removal, so it
        /// is the page's position at that moment.
        /// </summary>
        public void HideTab(TabPage page)
        {
            if (page == null || !TabPages.Contains(page)) return;
            var index = TabPages.IndexOf(page);
            hiddenTabs[page] = index;
            TabPages.Remove(page);
        }

        public void ShowTab(TabPage page)
        {
            if (page == null || TabPages.Contains(page)) return;
            int index;
            // Insert accepts an index equal to TabCount, which appends. If other tabs were hidden
            // since, the stored index can be too large: with four tabs, hide index 3 and then
            // index 1, leaving two; showing the first page finds 3 > 2 and appends it.
            if (hiddenTabs.TryGetValue(page, out index) && index <= TabCount)
            {
                TabPages.Insert(index, page);
            }
            else
            {
                TabPages.Add(page);
            }
            hiddenTabs.Remove(page);
        }

        public void SetBadge(TabPage page, string badge)
        {
            if (page == null) return;
            string baseText;
            // Reuses the stored base text when a badge is already set, so repeated calls do not
            // stack padding onto the text. This also means changes made to page.Text while a badge
            // is set are replaced by the stored text.
            if (!badgeBaseText.TryGetValue(page, out baseText))
            {
                baseText = page.Text ?? "";
            }

            // A null or empty badge removes both entries and restores the unpadded text.
            if (string.IsNullOrEmpty(badge))
            {
                badges.Remove(page);
                badgeBaseText.Remove(page);
                page.Text = baseText;
            }
            else
            {
                badges[page] = badge;
                badgeBaseText[page] = baseText;
                // Reserve space in the tab so the badge does not overlay the text.
                page.Text = baseText + BadgeRoom;
            }
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            tabFont = Font;
            // Keeps selectedFont as the bold form of whatever Font is current, including the
            // assignment in the constructor.
            selectedFont = new Font(Font, FontStyle.Bold);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var newHover = -1;
            var clientPoint = e.Location;
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(clientPoint))
                {
                    newHover = i;
                    break;
                }
            }

            // Repaints only when the hovered tab changes, not on every mouse move.
            if (newHover == hoverIndex) return;
            hoverIndex = newHover;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hoverIndex == -1) return;
            hoverIndex = -1;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var clickPoint = e.Location;
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(clickPoint))
                {
                    // Only assigns when the index differs, so clicking the current tab does not
                    // set the selection again.
                    if (SelectedIndex != i) SelectedIndex = i;
                    return;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);

            // Falls back to 36 when ItemSize has no height. The baseline is drawn before the
            // TabCount check, so an empty control still shows it.
            var tabHeight = ItemSize.Height > 0 ? ItemSize.Height : 36;
            using (var line = new Pen(BorderColor))
            {
                g.DrawLine(line, 0, tabHeight - 1, Width, tabHeight - 1);
            }

            if (TabCount == 0) return;

            Color primary = SelectedColor;
            Color appWhite = Color.White;

            for (int i = 0; i < TabCount; i++)
            {
                var tabRect = GetTabRect(i);
                if (tabRect.IsEmpty || tabRect.Width <= 0) continue;

                // Uses the tab's X and width but spans from the top to just above the baseline, so
                // every tab fills the same strip height whatever GetTabRect reports vertically.
                var stripRect = new Rectangle(tabRect.X, 0, tabRect.Width, tabHeight - 1);
                var isSelected = i == SelectedIndex;
                // The hover fill never applies to the selected tab.
                var isHover = i == hoverIndex && !isSelected;

                if (isSelected)
                {
                    using (var selectedBack = new SolidBrush(appWhite))
                        g.FillRectangle(selectedBack, stripRect);

                    // Accent line at the bottom of the selected tab.
                    using (var accent = new SolidBrush(primary))
                        g.FillRectangle(accent, stripRect.Left, stripRect.Bottom - 2, stripRect.Width, 3);
                }
                else if (isHover)
                {
                    using (var hoverBrush = new SolidBrush(HoverBackColor))
                        g.FillRectangle(hoverBrush, stripRect);
                }

                var font = isSelected ? selectedFont : tabFont;
                var fg = isSelected ? SydaraTheme.ReadableOnWhite(primary) : TextColor;

                string baseText;
                string badge;
                // Badged tabs draw the stored base text, not the space-padded Text.
                if (badges.TryGetValue(TabPages[i], out badge) && badgeBaseText.TryGetValue(TabPages[i], out baseText))
                {
                    DrawTextWithBadge(g, baseText, badge, font, stripRect, fg, isSelected, primary);
                }
                else
                {
                    // NoPrefix draws an ampersand literally instead of treating it as a mnemonic
                    // marker.
                    TextRenderer.DrawText(g, TabPages[i].Text, font, stripRect, fg,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
            }
        }

        /// <summary>
        /// Measures the text and the badge, then centers the group of text, a 6px gap and the pill
        /// (badge width plus 12) inside rect. For example, text 60 wide and badge 10 wide give a
        /// pill of 22 and a total of 88; in a 120-wide rect, startX is rect.X + 16. When the total
        /// is wider than rect, Math.Max pins the group to the left edge.
        /// </summary>
        private void DrawTextWithBadge(Graphics g, string text, string badge, Font font, Rectangle rect, Color textColor, bool selected, Color primary)
        {
            // The badge always uses the regular tab font, even on the selected tab.
            var badgeFont = tabFont;
            var textSize = TextRenderer.MeasureText(g, text, font, Size.Empty,
                TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            var badgeSize = TextRenderer.MeasureText(g, badge, badgeFont, Size.Empty,
                TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            var offsetX = 6;
            var pillWidth = badgeSize.Width + 12;
            var pillHeight = badgeSize.Height + 2;
            var totalWidth = textSize.Width + offsetX + pillWidth;
            var startX = rect.X + Math.Max(0, (rect.Width - totalWidth) / 2);

            // The two extra pixels of width keep the measured text from being clipped at its right
            // edge.
            TextRenderer.DrawText(g, text, font, new Rectangle(startX, rect.Y, textSize.Width + 2, rect.Height),
                textColor, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            // The pill sits just after the gap and is centered vertically in the strip.
            var pill = new Rectangle(startX + textSize.Width + offsetX, rect.Y + (rect.Height - pillHeight) / 2, pillWidth, pillHeight);
            var previousMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var path = new GraphicsPath())
            {
                // With the diameter equal to the pill height, each arc is a half circle capping
                // one end; CloseFigure joins them with the straight top and bottom edges.
                var radius = pill.Height;
                path.AddArc(pill.X, pill.Y, radius, radius, 90, 180);
                path.AddArc(pill.Right - radius, pill.Y, radius, radius, 270, 180);
                path.CloseFigure();
                var badgeBg = selected
                    ? Color.FromArgb(232, 240, 253)
                    : Color.FromArgb(238, 241, 245);
                using (var bg = new SolidBrush(badgeBg))
                    g.FillPath(bg, path);
            }
            // Restores the previous smoothing mode so the badge text and later tabs draw with the
            // caller's setting.
            g.SmoothingMode = previousMode;

            TextRenderer.DrawText(g, badge, badgeFont, pill,
                selected ? SydaraTheme.ReadableOnWhite(primary) : TextColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }
    }
}
