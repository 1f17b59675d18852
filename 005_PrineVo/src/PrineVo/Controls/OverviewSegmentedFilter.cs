/*
 * Presents a focusable row of text segments, one of which is selected. SetItems takes key/label
 * pairs, selects the first key without raising SelectedKeyChanged, and sizes the control to fit
 * the labels. Clicks and the Left and Right arrow keys set SelectedKey, whose setter repaints and
 * raises the event only when the key actually changes. itemRects is rebuilt on each paint and is
 * what the mouse handlers hit-test against, so it reflects the layout of the last paint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class OverviewSegmentedFilter : Control
    {
        private static readonly Font ItemFont = new Font("Segoe UI", 9f);
        private static readonly Font SelectedFont = new Font("Segoe UI", 9f, FontStyle.Bold);
        private const int ItemPadding = 12;

        public event EventHandler SelectedKeyChanged;

        /// <summary>
        /// Key is the value reported through SelectedKey, and Value is the label that is drawn.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
        private readonly List<Rectangle> itemRects = new List<Rectangle>();
        private int hoverIndex = -1;
        /// <summary>
        /// Null when there are no items; comparisons are ordinal, so keys that differ only in case
        /// are distinct.
        /// </summary>
        private string selectedKey;

        public OverviewSegmentedFilter()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.Height = 30;
            this.Cursor = Cursors.Hand;
            this.TabStop = true;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedKey
        {
            get { return this.selectedKey; }
            set
            {
                // Setting the current key again does nothing: no repaint and no event.
                if (string.Equals(this.selectedKey, value, StringComparison.Ordinal))
                    return;
                this.selectedKey = value;
                this.Invalidate();
                var handler = this.SelectedKeyChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        [Browsable(false)]
        public int ItemCount { get { return this.items.Count; } }

        public void SetItems(IEnumerable<KeyValuePair<string, string>> values)
        {
            this.items.Clear();
            if (values != null)
                this.items.AddRange(values);
            // Assigned to the field rather than the property, so replacing the items never fires
            // SelectedKeyChanged.
            this.selectedKey = this.items.Count > 0 ? this.items[0].Key : null;
            this.Width = this.MeasureWidth();
            this.Invalidate();
        }

        /// <summary>
        /// Adds each label's width in the bold font plus 12 pixels on each side, starting from 2
        /// for the border; measuring in bold keeps the width stable when a segment becomes
        /// selected. An empty list still gets 40 pixels.
        /// </summary>
        private int MeasureWidth()
        {
            var width = 2;
            foreach (var item in this.items)
                width += TextRenderer.MeasureText(item.Value, SelectedFont, Size.Empty, TextFormatFlags.NoPadding).Width + ItemPadding * 2;
            return System.Math.Max(40, width);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // FindIndex returns -1 when the pointer is off every segment, which matches the
            // no-hover value.
            var index = this.itemRects.FindIndex(r => r.Contains(e.Location));
            if (index != this.hoverIndex)
            {
                this.hoverIndex = index;
                this.Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.hoverIndex = -1;
            this.Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var index = this.itemRects.FindIndex(r => r.Contains(e.Location));
            // The bounds check guards against rectangles left from a paint made before SetItems
            // shortened the list.
            if (index >= 0 && index < this.items.Count)
            {
                // Focus is taken first so the arrow keys work right after a click.
                this.Focus();
                this.SelectedKey = this.items[index].Key;
            }
        }

        /// <summary>
        /// Marking Left and Right as input keys lets them reach OnKeyDown instead of being used for
        /// dialog focus navigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (this.items.Count == 0 || (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right))
                return;

            // If the current key is not found, FindIndex returns -1: Left gives Max(0, -2) = 0 and
            // Right gives Min(count - 1, 0) = 0, so either key selects the first segment. At
            // either end the index is clamped, so the same key is set again and the setter ignores
            // it.
            var index = this.items.FindIndex(i => i.Key == this.selectedKey);
            index = e.KeyCode == Keys.Left ? System.Math.Max(0, index - 1) : System.Math.Min(this.items.Count - 1, index + 1);
            this.SelectedKey = this.items[index].Key;
            e.Handled = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(this.Parent != null ? this.Parent.BackColor : SydaraTheme.Surface);
            this.itemRects.Clear();
            if (this.items.Count == 0)
                return;

            var primary = SydaraTheme.Primary;
            var outer = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var path = SydaraTheme.RoundedRect(outer, 4))
            using (var fill = new SolidBrush(SydaraTheme.Surface))
                g.FillPath(fill, path);

            var x = 1;
            for (var i = 0; i < this.items.Count; i++)
            {
                var isSelected = this.items[i].Key == this.selectedKey;
                var font = isSelected ? SelectedFont : ItemFont;
                // Measured in the bold font like MeasureWidth, so segment positions stay put when
                // the selection changes.
                var width = TextRenderer.MeasureText(this.items[i].Value, SelectedFont, Size.Empty, TextFormatFlags.NoPadding).Width + ItemPadding * 2;
                // The last segment takes whatever width remains, which absorbs rounding and any
                // width set from outside.
                if (i == this.items.Count - 1)
                    width = this.Width - 1 - x;
                var rect = new Rectangle(x, 1, width, this.Height - 2);
                this.itemRects.Add(rect);

                if (isSelected || i == this.hoverIndex)
                {
                    // Smoothing is turned off for the straight fills and dividers to keep their
                    // edges crisp, then turned back on for the rounded border.
                    g.SmoothingMode = SmoothingMode.None;
                    using (var brush = new SolidBrush(isSelected ? SydaraTheme.Tint(primary, 0.12) : SydaraTheme.Background))
                        g.FillRectangle(brush, rect);
                }

                // A divider goes on the left edge of every segment except the first.
                if (i > 0)
                {
                    g.SmoothingMode = SmoothingMode.None;
                    using (var divider = new Pen(SydaraTheme.Border))
                        g.DrawLine(divider, x, 1, x, this.Height - 2);
                }

                TextRenderer.DrawText(g, this.items[i].Value, font, rect,
                    isSelected ? SydaraTheme.ReadableOnWhite(primary) : SydaraTheme.TextSecondary,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                x += width;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The border is drawn last, over the fills, and uses a primary tint while the control
            // has focus; OnGotFocus and OnLostFocus repaint so this stays current.
            using (var path = SydaraTheme.RoundedRect(outer, 4))
            using (var border = new Pen(this.Focused ? SydaraTheme.Tint(primary, 0.6) : SydaraTheme.Border))
                g.DrawPath(border, path);
        }
    }
}
