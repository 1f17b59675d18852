/*
 * Paints the grid's cells itself, in place of the DataGridView's default drawing, for group rows,
 * column and row headers, merged cell ranges, find hits, checkbox cells, and cells that are
 * selected, current, in the cell range or carry a badge. PaintCell tests these cases in a fixed
 * order, and each case that paints sets e.Handled and stops there, so an earlier case always wins
 * over a later one for the same cell. A data cell that matches no case keeps e.Handled false and
 * is drawn by the grid's own painting. It reads state held elsewhere in the class: the hovered
 * header and open filter-popup column indexes, the find result list and its current index, the
 * current cell range and the merge mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Controls;
using PrineVo.Home.Services;
using FontAwesome.Sharp;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        /// <summary>
        /// Works only through the paint event arguments and the grid's own state. Setting e.Handled
        /// to true tells the DataGridView to skip its default painting for that cell, so every
        /// branch that sets it must draw the background, borders and content itself. Group rows are
        /// tested first, so a group row is never given merge, find or selection painting.
        /// </summary>
        private void PaintCell(DataGridViewCellPaintingEventArgs e)
        {
            // ── Group summary rows ────────────────────────────────────────────
            if (e.RowIndex >= 0 && e.RowIndex < Rows.Count)
            {
                // The range check above is needed because header cells arrive with RowIndex -1,
                // which would throw when indexing Rows.
                DataGridViewRow gridRow = Rows[e.RowIndex];
                // A group row is known only by its Tag holding a FlatGroupRowInfo, which carries
                // the level, collapsed flag, display text, subtotals and extra texts used below.
                if (gridRow.Tag is FlatGroupRowInfo groupInfo)
                {
                    // The tree column holds the expander box and the group label, and every other
                    // column of a group row is drawn relative to it.
                    int treeColIdx = GetTreeColumnIndex();

                    // Tất cả các ô dòng group/total: nền nổi bật + viền dưới dày hơn + viền phải
                    if (groupInfo.IsSubtotalRow)
                    {
                        // Subtotal rows fill each cell with the level's group colour, so every
                        // nesting level keeps its own band.
                        using (var brush = new SolidBrush(GroupTotalBackColor(groupInfo.Level)))
                            e.Graphics.FillRectangle(brush, e.CellBounds);

                        // The top and right edges use the normal grid line, while the bottom edge
                        // uses a 1.5 px pen drawn at Bottom - 1, which marks the subtotal row off
                        // from the row beneath it.
                        using (var gridPen = new Pen(GridColor, 1f))
                        using (var totalPen = new Pen(Color.FromArgb(148, 163, 184), 1.5f))
                        {
                            e.Graphics.DrawLine(gridPen,
                                e.CellBounds.Left, e.CellBounds.Top,
                                e.CellBounds.Right, e.CellBounds.Top);
                            e.Graphics.DrawLine(totalPen,
                                e.CellBounds.Left, e.CellBounds.Bottom - 1,
                                e.CellBounds.Right, e.CellBounds.Bottom - 1);
                            e.Graphics.DrawLine(gridPen,
                                e.CellBounds.Right - 1, e.CellBounds.Top,
                                e.CellBounds.Right - 1, e.CellBounds.Bottom);
                        }

                        // In nhãn trên cột cây (mở rộng rectangle bằng tổng width các cột hiển thị phía sau)
                        if (e.ColumnIndex == treeColIdx)
                        {
                            // The label starts past the tree indent for its level plus one glyph
                            // width, which lines it up with labels that follow an expander. For
                            // example, Level 1 with TreeIndent 16 and DateGlyphWidth 18 gives 8 +
                            // 16 + 18 = 42 px from the cell's left edge.
                            int textStartX = 8 + (groupInfo.Level * TreeIndent) + DateGlyphWidth;
                            // The starting width is what is left of the tree cell after the start
                            // offset and 8 px of right padding, and it can be negative in a narrow
                            // cell. The loop below widens it, and Math.Max later holds it at 10 or
                            // more.
                            int maxTextWidth = e.CellBounds.Right - (e.CellBounds.Left + textStartX) - 8;

                            // Mở rộng text span qua các cột hiển thị phía sau cho tới cột có tổng con
                            for (int colIdx = e.ColumnIndex + 1; colIdx < Columns.Count; colIdx++)
                            {
                                // Each visible column after the tree column adds its width to the
                                // label span. Hidden columns are skipped because they take no
                                // screen space.
                                DataGridViewColumn col = Columns[colIdx];
                                if (!col.Visible) continue;
                                // The span stops at the first column that has a subtotal, so the
                                // label never runs over a total. With no SubTotals dictionary, the
                                // span runs to the last column.
                                if (groupInfo.SubTotals != null && groupInfo.SubTotals.ContainsKey(col.Name))
                                    break;
                                maxTextWidth += col.Width;
                            }

                            // The rectangle may reach past the cell's right edge.
                            // PreserveGraphicsClipping makes TextRenderer obey the Graphics clip
                            // that is current for this paint.
                            var textRect = new Rectangle(
                                e.CellBounds.Left + textStartX,
                                e.CellBounds.Top,
                                Math.Max(10, maxTextWidth),
                                e.CellBounds.Height);
                            var textFlags = TextFormatFlags.EndEllipsis |
                                            TextFormatFlags.NoPrefix |
                                            TextFormatFlags.SingleLine |
                                            TextFormatFlags.VerticalCenter |
                                            TextFormatFlags.PreserveGraphicsClipping;

                            // The bold font is made for each paint and disposed right away.
                            using (var boldFont = new Font(this.Font.FontFamily, 9f, FontStyle.Bold))
                            {
                                // When DisplayText is null, the fixed fallback label is drawn.
                                TextRenderer.DrawText(e.Graphics,
                                    groupInfo.DisplayText ?? "Tổng con:",
                                    boldFont, textRect,
                                    Color.FromArgb(30, 41, 59), textFlags);
                            }
                        }
                        else if (e.ColumnIndex >= 0)
                        {
                            // Columns other than the tree column show a value only when SubTotals
                            // has an entry under the column's Name. Other cells keep just the
                            // background and borders drawn above.
                            string colName = Columns[e.ColumnIndex].Name;
                            if (groupInfo.SubTotals != null && groupInfo.SubTotals.TryGetValue(colName, out double subVal))
                            {
                                // Subtotal values go through GetSubtotalFormattedValue and are
                                // drawn right-aligned inside 6 px of padding on each side.
                                string text = GetSubtotalFormattedValue(colName, subVal);
                                var textRect = new Rectangle(
                                    e.CellBounds.Left + 6,
                                    e.CellBounds.Top,
                                    Math.Max(4, e.CellBounds.Width - 12),
                                    e.CellBounds.Height);
                                var textFlags = TextFormatFlags.EndEllipsis |
                                                TextFormatFlags.NoPrefix |
                                                TextFormatFlags.Right |
                                                TextFormatFlags.SingleLine |
                                                TextFormatFlags.VerticalCenter |
                                                TextFormatFlags.PreserveGraphicsClipping;

                                using (var boldFont = new Font(this.Font.FontFamily, 9f, FontStyle.Bold))
                                {
                                    TextRenderer.DrawText(e.Graphics,
                                        text, boldFont, textRect,
                                        SydaraTheme.SummaryText, textFlags);
                                }
                            }
                        }

                        // The whole subtotal row is handled here, so the default painter never
                        // draws the row's own cell values.
                        e.Handled = true;
                        return;
                    }

                    // Group-header row — sole column painted as connected colspan
                    Color groupBg = GroupTotalBackColor(groupInfo.Level);
                    // Group header rows use the same level colour as subtotal rows, but only a
                    // thin bottom border.
                    using (var brush = new SolidBrush(groupBg))
                        e.Graphics.FillRectangle(brush, e.CellBounds);

                    // hideSpanRightPen is true for the tree column and the span columns, except
                    // the last span column, and only when the span is not empty. It leaves out the
                    // vertical line between those cells so they look like one wide cell. For
                    // example, with tree column 0 and span columns 1 and 2, cells 0 and 1 draw no
                    // right line and cell 2 draws it.
                    List<DataGridViewColumn> spanCols = GroupLabelSpanColumns(groupInfo, treeColIdx);
                    bool hideSpanRightPen = (e.ColumnIndex == treeColIdx ||
                        spanCols.Any(c => c.Index == e.ColumnIndex)) && spanCols.Count > 0 && spanCols[spanCols.Count - 1].Index != e.ColumnIndex;

                    // The bottom line is always drawn, so group rows stay separated even where the
                    // right line is hidden.
                    using (var pen = new Pen(GridColor, 1f))
                    {
                        e.Graphics.DrawLine(pen,
                            e.CellBounds.Left, e.CellBounds.Bottom - 1,
                            e.CellBounds.Right, e.CellBounds.Bottom - 1);
                        if (!hideSpanRightPen)
                        {
                            e.Graphics.DrawLine(pen,
                                e.CellBounds.Right - 1, e.CellBounds.Top,
                                e.CellBounds.Right - 1, e.CellBounds.Bottom);
                        }
                    }

                    if (e.ColumnIndex == treeColIdx)
                    {
                        // The expander box sits 8 px plus one TreeIndent per level from the cell's
                        // left edge. It is 14 px square and centered vertically, so in a 24 px row
                        // its top is (24 - 14) / 2 = 5 px down.
                        int indent = 8 + groupInfo.Level * TreeIndent;
                        int expBoxSize = 14;
                        int expBoxLeft = e.CellBounds.Left + indent;
                        int expBoxTop = e.CellBounds.Top + (e.CellBounds.Height - expBoxSize) / 2;
                        var expBoxRect = new Rectangle(expBoxLeft, expBoxTop, expBoxSize, expBoxSize);

                        // For nested groups, a dotted elbow joins this box to the parent level. It
                        // starts at the middle of where the parent's box would be (one TreeIndent
                        // to the left), runs from the cell top down to the box's middle, then runs
                        // right to the box's left edge. Level 0 rows get no line.
                        if (ShowTreeLines && groupInfo.Level > 0)
                        {
                            using (var tp = new Pen(TreeLineColor, 1f) { DashStyle = DashStyle.Dot })
                            {
                                // expBoxSize / 2 puts the vertical line through the middle of the
                                // parent box: 7 px in from that box's left edge.
                                int parentX = e.CellBounds.Left + 8 + (groupInfo.Level - 1) * TreeIndent + expBoxSize / 2;
                                e.Graphics.DrawLine(tp, parentX, e.CellBounds.Top, parentX, expBoxTop + expBoxSize / 2);
                                e.Graphics.DrawLine(tp, parentX, expBoxTop + expBoxSize / 2, expBoxLeft, expBoxTop + expBoxSize / 2);
                            }
                        }

                        using (var ep = new Pen(Color.FromArgb(100, 116, 139), 1f))
                        using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        using (var sb = new SolidBrush(Color.White))
                        {
                            // The box is filled white before it is outlined, so the row colour
                            // does not show through. It shows "+" when the group is collapsed and
                            // "-" when it is expanded, centered through the StringFormat.
                            e.Graphics.FillRectangle(sb, expBoxRect);
                            e.Graphics.DrawRectangle(ep, expBoxRect);
                            e.Graphics.DrawString(groupInfo.IsCollapsed ? "+" : "-", Font, Brushes.Black, expBoxRect, sf);
                        }

                        // DrawGroupLabel is given the tree column index so the label lines up
                        // whether it is called from the tree column or from a span column.
                        DrawGroupLabel(e, groupInfo, treeColIdx);
                    }
                    else if (e.ColumnIndex >= 0)
                    {
                        DataGridViewColumn headerCol = Columns[e.ColumnIndex];
                        string colName = headerCol.Name;
                        // Checkbox columns on a group row get a group-level checkbox keyed by
                        // column name, and this test comes before the span test, so a checkbox
                        // column inside the span still shows its box.
                        if (headerCol is DataGridViewCheckBoxColumn)
                        {
                            DrawGroupCheckBox(e, groupInfo, colName);
                        }
                        else if (IsInGroupLabelSpan(groupInfo, treeColIdx, e.ColumnIndex))
                        {
                            // Span columns call DrawGroupLabel too, which lets the label be drawn
                            // into every cell it covers.
                            DrawGroupLabel(e, groupInfo, treeColIdx);
                        }
                        else if (groupInfo.ExtraTexts.TryGetValue(colName, out string extraText) &&
                            !string.IsNullOrEmpty(extraText))
                        {
                            // Extra texts are looked up by column name and drawn left-aligned in
                            // bold. Empty strings are skipped and fall through to the subtotal
                            // test.
                            var textRect = new Rectangle(
                                e.CellBounds.Left + 6,
                                e.CellBounds.Top,
                                Math.Max(4, e.CellBounds.Width - 12),
                                e.CellBounds.Height);
                            var textFlags = TextFormatFlags.EndEllipsis |
                                            TextFormatFlags.NoPrefix |
                                            TextFormatFlags.SingleLine |
                                            TextFormatFlags.VerticalCenter |
                                            TextFormatFlags.PreserveGraphicsClipping;
                            using (var boldFont = new Font(this.Font.FontFamily, 9.5f, FontStyle.Bold))
                            {
                                TextRenderer.DrawText(e.Graphics,
                                    extraText, boldFont, textRect,
                                    Color.FromArgb(15, 23, 42), textFlags);
                            }
                        }
                        else if (SubtotalPosition == FlatSubtotalPosition.Left &&
                                 groupInfo.SubTotals != null &&
                                 groupInfo.SubTotals.TryGetValue(colName, out double subVal))
                        {
                            // Subtotals appear on the group header row only when SubtotalPosition
                            // is Left. With any other position, this header cell shows no value.
                            string text = GetSubtotalFormattedValue(colName, subVal);
                            var textRect = new Rectangle(
                                e.CellBounds.Left + 6,
                                e.CellBounds.Top,
                                Math.Max(4, e.CellBounds.Width - 12),
                                e.CellBounds.Height);
                            var textFlags = TextFormatFlags.EndEllipsis |
                                            TextFormatFlags.NoPrefix |
                                            TextFormatFlags.Right |
                                            TextFormatFlags.SingleLine |
                                            TextFormatFlags.VerticalCenter |
                                            TextFormatFlags.PreserveGraphicsClipping;

                            using (var boldFont = new Font(this.Font.FontFamily, 9.5f, FontStyle.Bold))
                            {
                                TextRenderer.DrawText(e.Graphics,
                                    text, boldFont, textRect,
                                    SydaraTheme.SummaryText, textFlags);
                            }
                        }
                    }

                    // Every cell of a group header row is marked handled, even one where nothing
                    // but background and borders was drawn, so the row's underlying cell values
                    // never show.
                    e.Handled = true;
                    return;
                }
            }



            // ── Header ──
            if (e.RowIndex == -1)
            {
                // Header cells for real columns. The row-header branch below also receives the
                // top-left corner cell, whose RowIndex and ColumnIndex are both -1.
                if (e.ColumnIndex >= 0)
                {
                    // A header counts as selected when its cell is selected, its column is
                    // selected, or the current cell is in that column, so the current column's
                    // header is always highlighted.
                    bool selected = (e.State & DataGridViewElementStates.Selected) != 0
                                    || Columns[e.ColumnIndex].Selected
                                    || CurrentCellAddress.X == e.ColumnIndex;
                    bool hovered = e.ColumnIndex == hoveredHeaderColIndex;
                    Color baseBg = HeaderBackColor;
                    // Selection takes precedence over hover, and hover over the plain header
                    // colour.
                    Color paintedBg = selected
                        ? HeaderSelectionBackColorTheme
                        : hovered
                            ? HeaderHoverBackColorTheme
                            : baseBg;
                    Color headerTextColor = selected
                        ? Color.FromArgb(15, 23, 42)
                        : Color.FromArgb(30, 41, 59);
                    // When the quick filter row is visible, the header cell's height includes it,
                    // and the text area is only the top part. For example, a 56 px header with a
                    // 26 px filter row gives 30 px for the text, and filterRowTop is Top + 30.
                    // Math.Max keeps the text height at 1 px or more.
                    int headerTextHeight = QuickFilterRowVisible
                        ? Math.Max(1, e.CellBounds.Height - GetQuickFilterRowHeight())
                        : e.CellBounds.Height;
                    int filterRowTop = e.CellBounds.Top + headerTextHeight;

                    // The fill covers the filter row area too, then the line at filterRowTop - 1
                    // separates the text area from the filter row.
                    using (var brush = new SolidBrush(paintedBg))
                        e.Graphics.FillRectangle(brush, e.CellBounds);

                    // Borders
                    using (var borderPen = new Pen(GridColor, 1f))
                    {
                        // Draw bottom line
                        e.Graphics.DrawLine(borderPen,
                            e.CellBounds.Left, filterRowTop - 1,
                            e.CellBounds.Right, filterRowTop - 1);

                        // The right border runs the full header height, including the filter row.
                        e.Graphics.DrawLine(borderPen,
                            e.CellBounds.Right - 1, e.CellBounds.Top,
                            e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                    }

                    // Top accent line
                    using (var accentBrush = new SolidBrush(OuterTopBorderColor))
                        e.Graphics.FillRectangle(accentBrush, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Width, 2);

                    // Selection bottom accent
                    if (selected && !IsAdaGridStyle)
                    {
                        // The selection accent is a 2 px bar just above the filter row divider. In
                        // IsAdaGridStyle it is left out and only the selection colour shows.
                        using (var accentBrush = new SolidBrush(ThemeColor))
                        {
                            e.Graphics.FillRectangle(accentBrush,
                                e.CellBounds.Left, filterRowTop - 2,
                                e.CellBounds.Width - 1, 2);
                        }
                    }

                    // When PaintCheckColumnHeader reports that it painted a checkbox header, the
                    // background and borders drawn above are kept, and the text and glyph steps
                    // below are skipped.
                    if (PaintCheckColumnHeader(e, paintedBg, headerTextHeight, hovered))
                    {
                        e.Handled = true;
                        return;
                    }

                    DataGridViewColumn column = Columns[e.ColumnIndex];
                    string columnName = column.Name;
                    bool canFilter = IsFilterableColumn(e.ColumnIndex);
                    bool isFiltered = HasActiveFilter(columnName);
                    // The filter icon shows only for filterable columns, and then whenever
                    // ShowFilterIconOnHoverOnly is off, or the column has an active filter, is
                    // hovered, or has its filter popup open.
                    bool showFilterGlyph = canFilter && (
                        ((!ShowFilterIconOnHoverOnly || isFiltered) || e.ColumnIndex == hoveredHeaderColIndex)
                        || e.ColumnIndex == activeFilterPopupColIndex);
                    SortOrder sortDir = column.HeaderCell.SortGlyphDirection;
                    bool hasSortGlyph = sortDir != SortOrder.None;
                    // The right side reserves 6 px plus one DateGlyphWidth per glyph shown, and
                    // the text rectangle also loses its 6 px left inset. For example, a 120 px
                    // column with both glyphs and DateGlyphWidth 18 reserves 42 px, leaving a text
                    // width of 120 - 42 - 6 = 72.
                    int reservedWidth = 6;
                    if (showFilterGlyph) reservedWidth += DateGlyphWidth;
                    if (hasSortGlyph) reservedWidth += DateGlyphWidth;

                    Rectangle textRect = new Rectangle(
                        e.CellBounds.Left + 6,
                        e.CellBounds.Top,
                        Math.Max(4, e.CellBounds.Width - reservedWidth - 6),
                        headerTextHeight);

                    // The formatted header value is used first, and HeaderText is used when it is
                    // null. An empty result draws no text, but the glyphs are still drawn.
                    string text = e.FormattedValue?.ToString() ?? column.HeaderText;
                    if (!string.IsNullOrEmpty(text))
                    {
                        TextFormatFlags textFlags = TextFormatFlags.EndEllipsis |
                                                    TextFormatFlags.HorizontalCenter |
                                                    TextFormatFlags.NoPrefix |
                                                    TextFormatFlags.VerticalCenter |
                                                    TextFormatFlags.PreserveGraphicsClipping;
                        using (var boldFont = new Font(this.Font.FontFamily, 9.5f, FontStyle.Bold))
                            TextRenderer.DrawText(e.Graphics, text, boldFont, textRect, headerTextColor, textFlags);
                    }

                    // Glyphs are placed from the right edge leftwards: the filter icon at the
                    // edge, and the sort icon one DateGlyphWidth further left only when a filter
                    // icon takes the edge.
                    int rightBound = e.CellBounds.Right - 6;
                    if (showFilterGlyph)
                    {
                        int gSize = 18;
                        // Icons are 18 px and centered in the text area, not in the whole cell, so
                        // they stay above the quick filter row.
                        int gTop = e.CellBounds.Top + (headerTextHeight - gSize) / 2;
                        // The icon colour shows whether a filter is active, then whether the
                        // column is selected, and otherwise uses a muted colour.
                        Color iconColor = isFiltered
                            ? Color.FromArgb(99, 102, 241)
                            : selected
                                ? Color.FromArgb(71, 85, 105)
                                : Color.FromArgb(148, 163, 184);
                        // The icon cache may return null, and then the icon is skipped but its
                        // space stays reserved.
                        var fImg = SydaraIconCache.Get(IconChar.Filter, iconColor, gSize);
                        if (fImg != null)
                        {
                            e.Graphics.DrawImage(fImg, rightBound - gSize, gTop, gSize, gSize);
                        }
                        rightBound -= DateGlyphWidth;
                    }
                    if (hasSortGlyph)
                    {
                        int gSize = 18;
                        // Descending sort shows the down arrow and ascending shows the up arrow.
                        // SortOrder.None never gets here because hasSortGlyph is false.
                        var sortIcon = sortDir == SortOrder.Descending ? FontAwesome.Sharp.IconChar.ArrowDown91 : FontAwesome.Sharp.IconChar.ArrowUp19;
                        var sImg = SydaraIconCache.Get(sortIcon, Color.FromArgb(47, 168, 210), gSize);
                        if (sImg != null)
                        {
                            int gTop = e.CellBounds.Top + (headerTextHeight - gSize) / 2;
                            e.Graphics.DrawImage(sImg, rightBound - gSize, gTop, gSize, gSize);
                        }
                    }

                    e.Handled = true;
                    return;
                }

                // Row headers
                if (e.ColumnIndex == -1)
                {
                    // Row headers, and the top-left corner, get a flat fill with bottom and right
                    // grid lines and the same 2 px top accent as column headers, but no content.
                    using (var rowBrush = new SolidBrush(Color.FromArgb(240, 247, 255)))
                        e.Graphics.FillRectangle(rowBrush, e.CellBounds);

                    using (var borderPen = new Pen(GridColor, 1f))
                    {
                        e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                        e.Graphics.DrawLine(borderPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                    }

                    using (var accentBrush = new SolidBrush(OuterTopBorderColor))
                        e.Graphics.FillRectangle(accentBrush, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Width, 2);

                    e.Handled = true;
                    return;
                }
            }

            // The range test is done here for the merged branch and is done again in the
            // plain-cell branch further down.
            bool inRange = IsInCellRange(e.RowIndex, e.ColumnIndex);
            // Merged painting runs only for data cells and only when a merge mode is set.
            // GetMergedRange tells whether this cell is part of a merged block and gives its start
            // and end rows and columns.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && allowMerging != FlatMergeMode.None)
            {
                MergedCellRange merged = GetMergedRange(e.RowIndex, e.ColumnIndex);
                if (merged.IsMerged)
                {
                    // The current cell gets the focus colour unless the grid selects full rows.
                    // Selected or in-range cells get the selection colour, and the rest use
                    // RowBackColor, or white when it is empty. The alternating row colour is not
                    // applied to merged cells.
                    bool cellSelected = (e.State & DataGridViewElementStates.Selected) != 0;
                    Color bg;
                    if (CurrentCellAddress.X == e.ColumnIndex && CurrentCellAddress.Y == e.RowIndex && SelectionMode != DataGridViewSelectionMode.FullRowSelect)
                    {
                        bg = FocusCellBackColorTheme;
                    }
                    else if (cellSelected || inRange)
                    {
                        bg = SelectedCellBackColor(e.CellStyle);
                    }
                    else
                    {
                        bg = RowBackColor.IsEmpty ? Color.White : RowBackColor;
                    }

                    using (var brush = new SolidBrush(bg))
                        e.Graphics.FillRectangle(brush, e.CellBounds);

                    using (var pen = new Pen(GridColor, 1f))
                    {
                        // Grid lines are drawn only on the block's last row and last column, so
                        // the inner lines disappear and the block reads as one cell.
                        if (e.RowIndex == merged.EndRow)
                            e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                        if (e.ColumnIndex == merged.EndCol)
                            e.Graphics.DrawLine(pen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                    }

                    // Only the on-screen part of the merge is measured. rowFirst is the later of
                    // the merge's start and the first displayed row, and rowLast is capped at
                    // rowFirst plus the displayed count. For example, a merge over rows 10 to 30
                    // with row 15 first on screen and 8 rows displayed gives rows 15 to 23.
                    int rowFirst = Math.Max(merged.StartRow, FirstDisplayedScrollingRowIndex >= 0 ? FirstDisplayedScrollingRowIndex : 0);
                    int displayedCount = DisplayedRowCount(false);
                    int rowLast = Math.Min(merged.EndRow, rowFirst + (displayedCount > 0 ? displayedCount : 1));
                    if (rowLast < rowFirst)
                        rowLast = rowFirst;

                    // GetCellDisplayRectangle returns an empty rectangle for cells that are off
                    // screen. When the last rectangle has no bottom, the row height is added to
                    // its top instead.
                    Rectangle firstCellRect = GetCellDisplayRectangle(e.ColumnIndex, rowFirst, true);
                    Rectangle lastCellRect = GetCellDisplayRectangle(e.ColumnIndex, rowLast, true);

                    int mergedTop = firstCellRect.Top;
                    int mergedBottom = lastCellRect.Bottom > 0 ? lastCellRect.Bottom : lastCellRect.Top + Rows[rowLast].Height;
                    // If the vertical extent is still empty or inverted, the merge falls back to
                    // this cell's own bounds so the text still has a place to draw.
                    if (mergedBottom <= mergedTop)
                    {
                        mergedTop = e.CellBounds.Top;
                        mergedBottom = e.CellBounds.Bottom;
                    }

                    // The horizontal extent comes from the merge's first and last columns in this
                    // row, with the same fallback to the cell's own bounds.
                    int mergedLeft = GetCellDisplayRectangle(merged.StartCol, e.RowIndex, true).Left;
                    int mergedRight = GetCellDisplayRectangle(merged.EndCol, e.RowIndex, true).Right;
                    if (mergedRight <= mergedLeft)
                    {
                        mergedLeft = e.CellBounds.Left;
                        mergedRight = e.CellBounds.Right;
                    }

                    // Invalidate the full merged extent when the current clip does not cover it.
                    if (!firstCellRect.IsEmpty && !lastCellRect.IsEmpty && lastCellRect.Bottom > firstCellRect.Top && mergedRight > mergedLeft)
                    {
                        // Each cell of the block draws the text for the whole block. When the
                        // current clip does not cover the block, the block is invalidated so a
                        // partial repaint cannot leave half-drawn text.
                        Rectangle mergedClip = Rectangle.FromLTRB(mergedLeft, firstCellRect.Top, mergedRight, lastCellRect.Bottom);

                        if (!e.ClipBounds.Contains(mergedClip))
                        {
                            Invalidate(mergedClip);
                        }
                    }

                    // The text area covers the whole visible block, with 6 px of horizontal
                    // padding on each side and a minimum of 4 px in each direction.
                    Rectangle textRect = new Rectangle(
                        mergedLeft + 6,
                        mergedTop,
                        Math.Max(4, mergedRight - mergedLeft - 12),
                        Math.Max(4, mergedBottom - mergedTop));

                    // The text always comes from the block's top-left cell. When its formatted
                    // value is empty, the raw value's ToString is used.
                    object mergedValue = this[merged.StartCol, merged.StartRow].Value;
                    string mergedText = this[merged.StartCol, merged.StartRow].FormattedValue?.ToString();
                    if (string.IsNullOrEmpty(mergedText) && mergedValue != null)
                    {
                        mergedText = mergedValue.ToString();
                    }

                    if (!string.IsNullOrEmpty(mergedText))
                    {
                        TextFormatFlags textFlags = TextFormatFlags.EndEllipsis |
                                                    TextFormatFlags.NoPrefix |
                                                    TextFormatFlags.VerticalCenter;
                        // Alignment follows the start column's default style: the three right
                        // alignments map to Right, the three center alignments to
                        // HorizontalCenter, and everything else stays left-aligned, because
                        // TextFormatFlags.Default adds no flag.
                        DataGridViewContentAlignment mergedAlign = Columns[merged.StartCol].DefaultCellStyle.Alignment;
                        switch (mergedAlign)
                        {
                            case DataGridViewContentAlignment.MiddleRight:
                            case DataGridViewContentAlignment.BottomRight:
                            case DataGridViewContentAlignment.TopRight:
                                textFlags |= TextFormatFlags.Right;
                                break;
                            case DataGridViewContentAlignment.MiddleCenter:
                            case DataGridViewContentAlignment.BottomCenter:
                            case DataGridViewContentAlignment.TopCenter:
                                textFlags |= TextFormatFlags.HorizontalCenter;
                                break;
                            default:
                                textFlags |= TextFormatFlags.Default;
                                break;
                        }

                        // Selected blocks use the selection fore colour. Otherwise the cell
                        // style's fore colour is used, or CellForeColor when that is empty.
                        // Current or in-range cells that are not selected keep the normal colour.
                        Color foreColor = cellSelected
                            ? SelectedCellForeColor(e.CellStyle)
                            : (e.CellStyle.ForeColor.IsEmpty ? CellForeColor : e.CellStyle.ForeColor);
                        TextRenderer.DrawText(e.Graphics, mergedText, e.CellStyle.Font ?? Font, textRect, foreColor,
                            textFlags | TextFormatFlags.PreserveGraphicsClipping);
                    }

                    e.Handled = true;
                    return;
                }
            }

            // Find highlight — fill the background, then paint the content on top
            if (findResults.Count > 0 && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // findResults holds cells as points of (column, row). The current hit is the entry
                // at currentFindIndex, after a range check that keeps a stale index from throwing.
                var fp = new Point(e.ColumnIndex, e.RowIndex);
                if (findResults.Contains(fp))
                {
                    bool isFindCurrent = currentFindIndex >= 0
                        && currentFindIndex < findResults.Count
                        && findResults[currentFindIndex] == fp;

                    // The current hit gets a stronger fill than the other hits.
                    Color hlBg = isFindCurrent
                        ? Color.FromArgb(253, 224, 71)
                        : Color.FromArgb(254, 240, 138);

                    using (var hlBrush = new SolidBrush(hlBg))
                        e.Graphics.FillRectangle(hlBrush, e.CellBounds);

                    // The grid paints everything except its background, so the cell's value and
                    // borders draw on top of the highlight.
                    var hlParts = e.PaintParts & ~DataGridViewPaintParts.Background;
                    e.Paint(e.ClipBounds, hlParts);

                    if (isFindCurrent)
                    {
                        // Only the current hit gets the 1.5 px outline, drawn one pixel inside the
                        // cell.
                        using (var borderPen = new Pen(Color.FromArgb(234, 88, 12), 1.5f))
                            e.Graphics.DrawRectangle(borderPen,
                                e.CellBounds.Left, e.CellBounds.Top,
                                e.CellBounds.Width - 1, e.CellBounds.Height - 1);
                    }

                    e.Handled = true;
                    return;
                }
            }

            // CheckBox column
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && !(Rows[e.RowIndex].Tag is FlatGroupRowInfo) &&
                Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                // Checkbox cells in data rows are drawn as flat boxes. This branch runs only when
                // the merge and find cases above did not handle the cell.
                bool isSelected = (e.State & DataGridViewElementStates.Selected) != 0;

                Color rowBg;
                // An explicit cell back colour with non-zero alpha wins over both selection and
                // the alternating colour, so colour-coded cells keep their colour when selected.
                if (Rows[e.RowIndex].Cells[e.ColumnIndex].HasStyle && Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor != Color.Empty && Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor.A > 0)
                {
                    rowBg = Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor;
                }
                else if (isSelected)
                {
                    rowBg = SelectedCellBackColor(e.CellStyle);
                }
                else
                {
                    // Odd rows use AlternateRowBackColor when it is set, and every other row uses
                    // RowBackColor.
                    rowBg = (e.RowIndex % 2 == 1 && AlternateRowBackColor != Color.Empty)
                        ? AlternateRowBackColor
                        : RowBackColor;
                }

                using (var brush = new SolidBrush(rowBg))
                    e.Graphics.FillRectangle(brush, e.CellBounds);

                using (var borderPen = new Pen(GridColor, 1f))
                {
                    e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                    e.Graphics.DrawLine(borderPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                }

                // A box toggled by Space stays in edit until the cell is left: it shows the edited value.
                object cellVal = IsCurrentCellInEditMode && CurrentCellAddress == new Point(e.ColumnIndex, e.RowIndex) ? CurrentCell.EditedFormattedValue : e.Value;
                // Null and DBNull count as unchecked, and any other value is converted by ToBool
                // with false as its default. Only checked or unchecked is drawn, never
                // indeterminate.
                CheckState checkState = cellVal != null && cellVal != DBNull.Value && TalriRo.Fields.ToBool(cellVal, false)
                    ? CheckState.Checked
                    : CheckState.Unchecked;

                // The row background is passed to DrawFlatCheckBox along with the state.
                DrawFlatCheckBox(e.Graphics, e.CellBounds, checkState, rowBg, false);
                e.Handled = true;
            }
            else if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && !(Rows[e.RowIndex].Tag is FlatGroupRowInfo))
            {
                // The plain-cell branch paints only cells that are selected, current, in the cell
                // range or carry a badge. Any other cell keeps e.Handled false and gets default
                // painting.
                bool cellSelected = (e.State & DataGridViewElementStates.Selected) != 0;
                bool cellCurrent = CurrentCellAddress.X == e.ColumnIndex
                                   && CurrentCellAddress.Y == e.RowIndex;
                inRange = IsInCellRange(e.RowIndex, e.ColumnIndex);

                string badgeText;
                Color badgeBack;
                // TryGetBadge decides whether the cell shows a badge and gives its text and back
                // colour. Both branches below use them.
                bool hasBadge = TryGetBadge(e, out badgeText, out badgeBack);

                if (cellSelected || cellCurrent || inRange)
                {
                    Color bg;
                    // An explicit cell back colour stays when the cell is selected. For the
                    // current cell it is blended 20% toward white so the focus still shows.
                    if (Rows[e.RowIndex].Cells[e.ColumnIndex].HasStyle && Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor != Color.Empty && Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor.A > 0)
                    {
                        bg = cellCurrent ? Home.Services.HomeTheme.BlendWithWhite(Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor, 0.2) : Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor;
                    }
                    else if (cellCurrent && SelectionMode != DataGridViewSelectionMode.FullRowSelect)
                    {
                        // The focus colour is skipped in full-row-select mode, so the current cell
                        // looks like the rest of its selected row.
                        bg = FocusCellBackColorTheme;
                    }
                    else if (cellSelected)
                    {
                        bg = SelectedCellBackColor(e.CellStyle);
                    }
                    else
                    {
                        // Cells that are only inside the cell range, neither selected nor current,
                        // get the range colour.
                        bg = CellRangeBackColor;
                    }

                    using (var brush = new SolidBrush(bg))
                        e.Graphics.FillRectangle(brush, e.CellBounds);

                    // The grid paints its parts here except the background and the error icon.
                    // Content is also left out when a badge draws the value, or when the current
                    // non-checkbox cell is being edited, so the edit control is not overlaid by
                    // the old text.
                    var parts = e.PaintParts & ~DataGridViewPaintParts.Background & ~DataGridViewPaintParts.ErrorIcon;
                    if (hasBadge || (cellCurrent && IsCurrentCellInEditMode && !(Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewCheckBoxCell)))
                    {
                        parts &= ~DataGridViewPaintParts.ContentForeground;
                    }

                    e.Paint(e.ClipBounds, parts);
                    
                    if (hasBadge)
                    {
                        DrawBadge(e, badgeText, badgeBack);
                    }

                    // Selected cells outside a range get the row edge lines, except in
                    // IsAdaGridStyle.
                    if (cellSelected && !inRange && !IsAdaGridStyle)
                    {
                        DrawSelectedRowEdges(e);
                    }

                    // IsAdaGridStyle marks the current cell with a focus rectangle instead, but
                    // only while the grid has focus, no edit is active, and the cell is not in a
                    // range.
                    if (IsAdaGridStyle && cellCurrent && Focused && !IsCurrentCellInEditMode && !inRange)
                    {
                        using (var focusPen = new Pen(FocusBorderColorTheme, 1.5f))
                        {
                            Rectangle rect = e.CellBounds;
                            e.Graphics.DrawRectangle(focusPen,
                                rect.Left, rect.Top,
                                rect.Width - 1, rect.Height - 1);
                        }
                    }

                    if (inRange)
                    {
                        // Range edges compare rows by row index but columns by DisplayIndex, so
                        // currentCellRange's left and right columns are display positions and the
                        // outline follows the columns' on-screen order.
                        int displayCol = Columns[e.ColumnIndex].DisplayIndex;
                        using (var selPen = new Pen(SelectionAccentColor, 1.5f))
                        {
                            Rectangle rect = e.CellBounds;
                            if (e.RowIndex == currentCellRange.TopRow)
                                e.Graphics.DrawLine(selPen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                            if (e.RowIndex == currentCellRange.BottomRow)
                                e.Graphics.DrawLine(selPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                            if (displayCol == currentCellRange.LeftCol)
                                e.Graphics.DrawLine(selPen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
                            if (displayCol == currentCellRange.RightCol)
                                e.Graphics.DrawLine(selPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);

                            // A 4 px square is drawn at the range's bottom-right corner cell.
                            if (e.RowIndex == currentCellRange.BottomRow && displayCol == currentCellRange.RightCol)
                            {
                                using (var dot = new SolidBrush(SelectionAccentColor))
                                    e.Graphics.FillRectangle(dot, e.CellBounds.Right - 4, e.CellBounds.Bottom - 4, 4, 4);
                            }
                        }
                    }

                    e.Handled = true;
                }
                else if (hasBadge)
                {
                    // A badge on a cell that is not highlighted still needs custom painting: the
                    // default parts without the content, then the badge in place of the value.
                    e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.ContentForeground);
                    DrawBadge(e, badgeText, badgeBack);
                    e.Handled = true;
                }
            }
        }
    }
}
