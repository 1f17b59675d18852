/*
 * Keeps a row of per-column text boxes over the lower strip of the column header and turns their
 * text into a row filter. Typed text is stored in quickFilterValues by column name and restarts a
 * debounce timer. The timer tick, Enter or Down then parses each value into a FlatRowFilter, keeps
 * the combined node and its expression, and calls ApplyAllFilters. While the row is visible, the
 * header height is the stored caption height plus the strip, and grid events re-place the boxes.
 * During a header drag, BeginQuickFilterColumnDrag and EndQuickFilterColumnDrag hide the boxes,
 * and PaintSuspendedQuickFilterRow paints their text instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Controls.Grid;

namespace PrineVo
{
    // Quick filter row of FlatGrid: one text box per column under the column captions; what is
    // typed filters the rows after a short pause. The forms turn it on with WithQuickFilterRow
    // and QuickFilterRowVisible.
    public partial class FlatGrid
    {
        /// <summary>The quick filter row may be shown (its menu item is offered).</summary>
        [DefaultValue(false)]
        public bool QuickFilterRowEnabled
        {
            get { return quickFilterRowEnabled; }
            set
            {
                quickFilterRowEnabled = value;
                // Turning this off hides the row, which also clears its filter; turning it on does
                // not show the row.
                if (!value) QuickFilterRowVisible = false;
            }
        }

        /// <summary>Shows or hides the quick filter row; hiding it also clears its filter.</summary>
        [DefaultValue(false)]
        public bool QuickFilterRowVisible
        {
            get { return quickFilterRowVisible; }
            set
            {
                // Setting the same value again returns early, so it does not clear or re-lay out
                // the row.
                if (quickFilterRowVisible == value) return;
                quickFilterRowVisible = value;
                if (value)
                {
                    // Showing the row also enables it.
                    quickFilterRowEnabled = true;
                    // Handlers are attached on the first show only and stay attached after hiding;
                    // LayoutQuickFilterEditors then just hides the boxes.
                    AttachQuickFilterEvents();
                }
                else
                {
                    ClearQuickFilter();
                }
                // The stored caption height is reused once known, so hiding shrinks the header
                // back. Example: caption 30 and strip 22 give 52 when shown and 30 when hidden.
                ApplyQuickFilterHeaderLayout(quickFilterBaseHeaderHeight > 0 ? quickFilterBaseHeaderHeight : ColumnHeadersHeight, false);
            }
        }

        public FlatGrid WithQuickFilterRow(bool visible = true)
        {
            // The field is set directly, so WithQuickFilterRow(false) leaves the row enabled but
            // hidden.
            quickFilterRowEnabled = true;
            QuickFilterRowVisible = visible;
            return this;
        }

        private void tlsQuickFilterRow_Click(object sender, EventArgs e)
        {
            QuickFilterRowVisible = !QuickFilterRowVisible;
        }

        private int GetQuickFilterRowHeight()
        {
            Font font = quickFilterFont ?? Font;
            // The strip is the larger of 22 scaled by Dpi and the font height plus 8. Example: Dpi
            // 1.5 gives 33, and a font height of 15 gives 23, so the strip is 33.
            return Math.Max((int)(22 * Dpi), font.Height + 8);
        }

        /// <summary>
        /// The header is the caption height <paramref name="baseHeight"/> plus the quick filter
        /// strip while it is visible.
        /// </summary>
        private void ApplyQuickFilterHeaderLayout(int baseHeight, bool fromTheme)
        {
            if (baseHeight <= 0) return;
            // A height that already includes the strip is not taken as a new caption height.
            // Example: stored 30, strip 22, a call with 52 keeps 30 instead of growing the header
            // to 74.
            if (quickFilterRowVisible && quickFilterBaseHeaderHeight > 0 && baseHeight >= quickFilterBaseHeaderHeight + GetQuickFilterRowHeight())
                baseHeight = quickFilterBaseHeaderHeight;
            quickFilterBaseHeaderHeight = baseHeight;
            int wanted = baseHeight + (quickFilterRowVisible ? GetQuickFilterRowHeight() : 0);
            // Resizing is turned off so the height set below is kept and not recomputed by the
            // grid.
            if (ColumnHeadersHeightSizeMode != DataGridViewColumnHeadersHeightSizeMode.DisableResizing)
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            if (ColumnHeadersHeight != wanted)
                ColumnHeadersHeight = wanted;
            // The header bottom may have moved, so the boxes are placed again.
            LayoutQuickFilterEditors();
        }

        private void AttachQuickFilterEvents()
        {
            // This flag keeps the handlers from being added twice.
            if (quickFilterEventsAttached) return;
            quickFilterEventsAttached = true;
            Scroll += (s, e) => LayoutQuickFilterEditors();
            ColumnWidthChanged += (s, e) => LayoutQuickFilterEditors();
            ColumnDisplayIndexChanged += (s, e) => LayoutQuickFilterEditors();
            ColumnStateChanged += (s, e) => LayoutQuickFilterEditors();
            ColumnAdded += (s, e) => LayoutQuickFilterEditors();
            // Removing a column disposes its box, but its typed value stays in quickFilterValues.
            ColumnRemoved += (s, e) => RemoveQuickFilterEditor(e.Column?.Name);
            SizeChanged += (s, e) => LayoutQuickFilterEditors();
        }

        private void FlushPendingQuickFilterLayout()
        {
            // Runs a layout that was skipped while redraw was suspended or the handle did not
            // exist yet.
            if (!quickFilterLayoutPending) return;
            quickFilterLayoutPending = false;
            LayoutQuickFilterEditors();
        }

        /// <summary>Places one box in the lower strip of each visible, filterable column header.</summary>
        private void LayoutQuickFilterEditors()
        {
            if (IsDisposed || Disposing) return;
            if (!quickFilterRowVisible)
            {
                // The boxes are hidden but kept, and so are their values.
                foreach (TextBox box in quickFilterEditors.Values) box.Visible = false;
                return;
            }
            if (redrawSuspendCount > 0 || !IsHandleCreated)
            {
                // The layout is put off and recorded for FlushPendingQuickFilterLayout.
                quickFilterLayoutPending = true;
                return;
            }
            // No layout happens during a header drag; EndQuickFilterColumnDrag lays the boxes out
            // again.
            if (quickFilterDragSuspended) return;

            updatingQuickFilterEditors = true;
            try
            {
                int strip = GetQuickFilterRowHeight();
                foreach (DataGridViewColumn col in Columns)
                {
                    // Only visible columns that pass IsFilterableColumn get a box; other columns'
                    // boxes are hidden, not disposed.
                    bool wanted = col.Visible && IsFilterableColumn(col.Index);
                    TextBox box;
                    quickFilterEditors.TryGetValue(col.Name, out box);
                    if (!wanted)
                    {
                        if (box != null) box.Visible = false;
                        continue;
                    }
                    // Row -1 is the header cell, and cutOverflow limits it to its on-screen part.
                    // A width of 4 or less, such as a column scrolled out of view, hides the box.
                    Rectangle header = GetCellDisplayRectangle(col.Index, -1, true);
                    if (header.Width <= 4)
                    {
                        if (box != null) box.Visible = false;
                        continue;
                    }
                    if (box == null) box = CreateQuickFilterEditor(col.Name);
                    // The box is inset 3 px inside the strip. Example: header bottom 52, strip 22,
                    // left 100, width 80 give top 33, height 16, x 103, width 73.
                    int top = header.Bottom - strip + 3;
                    box.Bounds = new Rectangle(header.Left + 3, top, Math.Max(4, header.Width - 7), Math.Max(10, strip - 6));
                    box.Visible = true;
                }
            }
            finally
            {
                updatingQuickFilterEditors = false;
            }
        }

        private TextBox CreateQuickFilterEditor(string colName)
        {
            // One shared font is made once: a point smaller than the grid font, but never below
            // 7.5.
            if (quickFilterFont == null)
                quickFilterFont = new Font(Font.FontFamily, Math.Max(7.5f, Font.Size - 1f), FontStyle.Regular);
            var box = new TextBox
            {
                BorderStyle = BorderStyle.FixedSingle,
                Font = quickFilterFont,
                Tag = colName,
                BackColor = Color.White,
                TabStop = false
            };
            // Restores text typed before the box was recreated. It is set before TextChanged is
            // hooked, so it does not start the timer.
            if (quickFilterValues.TryGetValue(colName, out string text)) box.Text = text;
            box.TextChanged += QuickFilterEditor_TextChanged;
            box.KeyDown += QuickFilterEditor_KeyDown;
            // The box is keyed by column name, and its Tag carries that name back to the handlers.
            quickFilterEditors[colName] = box;
            Controls.Add(box);
            return box;
        }

        private void RemoveQuickFilterEditor(string colName)
        {
            if (string.IsNullOrEmpty(colName) || !quickFilterEditors.TryGetValue(colName, out TextBox box)) return;
            quickFilterEditors.Remove(colName);
            Controls.Remove(box);
            box.Dispose();
        }

        private void QuickFilterEditor_TextChanged(object sender, EventArgs e)
        {
            // Text changes made in code while updatingQuickFilterEditors is set are ignored.
            if (updatingQuickFilterEditors || !(sender is TextBox box) || !(box.Tag is string colName)) return;
            // A blank or whitespace-only box removes the column's entry, which drops that column
            // from the filter.
            if (string.IsNullOrWhiteSpace(box.Text)) quickFilterValues.Remove(colName);
            else quickFilterValues[colName] = box.Text;

            // The timer is created once, on the first keystroke.
            if (quickFilterTimer == null)
            {
                quickFilterTimer = new System.Windows.Forms.Timer { Interval = QuickFilterDebounceMilliseconds };
                quickFilterTimer.Tick += (s, ev) =>
                {
                    // Each tick fires once: the timer stops before the filter is applied.
                    quickFilterTimer.Stop();
                    ApplyQuickFilter();
                };
            }
            // Restarting the timer on each change delays filtering until typing pauses for the
            // whole interval.
            quickFilterTimer.Stop();
            quickFilterTimer.Start();
        }

        private void QuickFilterEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter applies the filter at once and cancels any pending tick.
                quickFilterTimer?.Stop();
                ApplyQuickFilter();
                // The key is marked handled so it does not go on to the text box.
                e.Handled = e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape && sender is TextBox box)
            {
                // Clearing the box raises TextChanged, which removes the value and schedules a
                // reapply through the timer.
                box.Clear();
                e.Handled = e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                quickFilterTimer?.Stop();
                ApplyQuickFilter();
                // After applying, focus goes from the box back to the grid.
                Focus();
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        /// <summary>Builds the quick filter stage from the boxes and re-applies all filters.</summary>
        private void ApplyQuickFilter()
        {
            DataTable dt = Table;
            var parts = new List<FlatRowFilter>();
            foreach (var pair in quickFilterValues)
            {
                if (string.IsNullOrWhiteSpace(pair.Value)) continue;
                // When Table is known, values for columns it lacks are skipped but still kept in
                // quickFilterValues.
                if (dt != null && !dt.Columns.Contains(pair.Key)) continue;
                FlatRowFilter part = BuildQuickFilterNode(pair.Key, pair.Value.Trim(), dt);
                if (part != null) parts.Add(part);
            }
            // The ?. means a null combined node leaves an empty expression.
            quickFilterNode = FlatRowFilter.And(parts);
            quickFilterRowFilter = quickFilterNode?.ToExpression() ?? string.Empty;
            // Records the table this filter was built for.
            quickFilterAppliedTable = dt;
            ApplyAllFilters();
            Invalidate();
            Footer?.Invalidate();
        }

        /// <summary>
        /// "abc" contains, "!abc" does not contain, "=" empty, "=x" equals, "&gt;x", "&gt;=x",
        /// "&lt;x", "&lt;=x", "&lt;&gt;x" compare, "a..b" between.
        /// </summary>
        private static FlatRowFilter BuildQuickFilterNode(string colName, string text, DataTable dt)
        {
            // By default the whole text is a Contains match.
            var c = new FlatFilterCondition { ColumnName = colName, Operator = FlatFilterOperator.Contains, Value1 = text };
            int range = text.IndexOf("..", StringComparison.Ordinal);
            // Two-character prefixes are tested before one-character ones. Example: ">=10" gives
            // GreaterThanOrEqual "10", not GreaterThan "=10". A lone "=" means blank, and a lone
            // "!=" or "<>" means not blank.
            if (text == "=") c.Operator = FlatFilterOperator.IsBlank;
            else if (text == "!=" || text == "<>") c.Operator = FlatFilterOperator.IsNotBlank;
            else if (text.StartsWith(">=")) { c.Operator = FlatFilterOperator.GreaterThanOrEqual; c.Value1 = text.Substring(2); }
            else if (text.StartsWith("<=")) { c.Operator = FlatFilterOperator.LessThanOrEqual; c.Value1 = text.Substring(2); }
            else if (text.StartsWith("<>")) { c.Operator = FlatFilterOperator.NotEquals; c.Value1 = text.Substring(2); }
            else if (text.StartsWith(">")) { c.Operator = FlatFilterOperator.GreaterThan; c.Value1 = text.Substring(1); }
            else if (text.StartsWith("<")) { c.Operator = FlatFilterOperator.LessThan; c.Value1 = text.Substring(1); }
            else if (text.StartsWith("=")) { c.Operator = FlatFilterOperator.Equals; c.Value1 = text.Substring(1); }
            else if (text.StartsWith("!")) { c.Operator = FlatFilterOperator.NotContains; c.Value1 = text.Substring(1); }
            else if (range > 0 && range < text.Length - 2)
            {
                // A range needs text on both sides of "..". Example: "10..20" has range 2 and
                // length 6, so Value1 is "10" and Value2 is "20"; "10.." fails the test and stays
                // Contains.
                c.Operator = FlatFilterOperator.Between;
                c.Value1 = text.Substring(0, range);
                c.Value2 = text.Substring(range + 2);
            }
            // A condition that IsValid rejects returns null, and ApplyQuickFilter leaves it out.
            if (!c.IsValid()) return null;
            return BuildConditionNode(c, dt);
        }

        private void ClearQuickFilter()
        {
            quickFilterTimer?.Stop();
            // This is checked before clearing so ApplyAllFilters runs only when a filter was in
            // force.
            bool had = quickFilterValues.Count > 0 || !string.IsNullOrEmpty(quickFilterRowFilter);
            quickFilterValues.Clear();
            // The flag keeps the emptied boxes from going through TextChanged and restarting the
            // timer.
            updatingQuickFilterEditors = true;
            try
            {
                foreach (TextBox box in quickFilterEditors.Values)
                {
                    box.Text = string.Empty;
                    box.Visible = false;
                }
            }
            finally
            {
                updatingQuickFilterEditors = false;
            }
            quickFilterNode = null;
            quickFilterRowFilter = string.Empty;
            if (had) ApplyAllFilters();
        }

        // While a column header is dragged (move / resize) the boxes are hidden and their text
        // painted instead, so they do not lag behind the moving header.
        private void BeginQuickFilterColumnDrag(MouseEventArgs e)
        {
            // This is called on each mouse event. The first left-button event on a column header
            // records the point, and later events test the distance moved; any other button resets
            // the press.
            if (!quickFilterRowVisible || quickFilterDragSuspended) return;
            if (e.Button != MouseButtons.Left)
            {
                quickFilterHeaderMouseDown = false;
                return;
            }
            if (!quickFilterHeaderMouseDown)
            {
                HitTestInfo hit = HitTest(e.X, e.Y);
                if (hit.Type != DataGridViewHitTestType.ColumnHeader) return;
                quickFilterHeaderMouseDown = true;
                quickFilterMouseDownPoint = e.Location;
                return;
            }
            // Only horizontal movement past the system drag width counts as a drag.
            if (Math.Abs(e.X - quickFilterMouseDownPoint.X) < SystemInformation.DragSize.Width) return;
            quickFilterDragSuspended = true;
            // The boxes are hidden and Invalidate lets PaintSuspendedQuickFilterRow draw their
            // text.
            foreach (TextBox box in quickFilterEditors.Values) box.Visible = false;
            Invalidate();
        }

        private void EndQuickFilterColumnDrag()
        {
            // The press is always reset; layout is redone only if a drag hid the boxes.
            quickFilterHeaderMouseDown = false;
            if (!quickFilterDragSuspended) return;
            quickFilterDragSuspended = false;
            LayoutQuickFilterEditors();
            Invalidate();
        }

        private void PaintSuspendedQuickFilterRow(Graphics g)
        {
            if (!quickFilterRowVisible || !quickFilterDragSuspended) return;
            int strip = GetQuickFilterRowHeight();
            foreach (DataGridViewColumn col in Columns)
            {
                // Only visible columns with stored text are painted.
                if (!col.Visible || !quickFilterValues.TryGetValue(col.Name, out string text) || string.IsNullOrEmpty(text)) continue;
                Rectangle header = GetCellDisplayRectangle(col.Index, -1, true);
                if (header.Width <= 4) continue;
                // This is the same rectangle LayoutQuickFilterEditors uses, but without its
                // minimum width and height.
                var rect = new Rectangle(header.Left + 3, header.Bottom - strip + 3, header.Width - 7, strip - 6);
                using (var back = new SolidBrush(Color.White))
                    g.FillRectangle(back, rect);
                // The text is drawn on a single line and cut with an ellipsis when it does not
                // fit.
                TextRenderer.DrawText(g, text, quickFilterFont ?? Font, rect, Color.FromArgb(30, 41, 59),
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
        }
    }
}
