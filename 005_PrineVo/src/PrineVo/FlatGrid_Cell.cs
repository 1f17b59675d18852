/*
 * Turns the grid's filter state into one DataTable row filter and applies it to the bound view,
 * the virtual source or the grouped rows. It also tracks which header column the mouse is over and
 * paints cells: group labels that run across empty columns, flat checkboxes and the new-row
 * watermark. BuildGridFilter gathers per-column checklist clauses from BuildValueListClause plus
 * the advanced, search, quick-filter and suDung stages, and joins them with FlatRowFilter.And.
 * ApplyAllFilters, ApplyCurrentFilter, HasRowFilter and FilterDefinition each rebuild the filter
 * from that same shared state. In painting, FlatGrid_CellPainting clips each cell to the visible
 * scroll area and then runs its paint helpers in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// FlatGrid - filtering, header hover and cell painting helpers.
    /// </summary>
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        /// <summary>
        /// Builds one expression from a checklist selection. Example: for values A, B and the empty
        /// marker on a string column, the result is ([c] IN (literal A, literal B) OR emptyClause).
        /// It returns an empty string when no scalar values remain and the empty marker is absent.
        /// </summary>
        private static string BuildValueListClause(DataTable dt, string cName, List<string> values)
        {
            Type colType = dt.Columns[cName].DataType;
            string safeCol = "[" + cName + "]";
            // Matches null cells and cells whose string conversion is empty, so blanks can be
            // selected or excluded as one choice.
            string emptyClause = "(" + safeCol + " IS NULL OR CONVERT(" + safeCol + ", 'System.String') = '')";
            bool hasEmpty = values.Contains("(Trống)");
            // The match is case-insensitive, so selections that differ only in case merge into one
            // entry.
            var scalarValues = new HashSet<string>(values.Where(v => v != "(Trống)"), StringComparer.OrdinalIgnoreCase);
            // For DateTime columns, each display text maps to exact literals for every stored
            // value that shows as that text. A picked text then matches values whose fractional
            // seconds the text does not show.
            var exactDateLiterals = colType == typeof(DateTime) ? ExactDateLiteralsByText(dt, dt.Columns.IndexOf(cName)) : null;
            // Each text expands to all of its exact date literals when it has them, and otherwise
            // to a single FilterLiteral for the column type.
            Func<IEnumerable<string>, string> literals = texts => string.Join(",", texts.SelectMany(v =>
                exactDateLiterals != null && exactDateLiterals.TryGetValue(v, out var dateLiterals)
                    ? (IEnumerable<string>)dateLiterals
                    : new[] { FilterLiteral(colType, v) }));

            // When more than 50 values are selected and fewer are left out,
            // emit the complement as an exclusion (NOT IN) instead of a long include list.
            if (scalarValues.Count > 50)
            {
                // Collects the distinct trimmed, non-null cell texts of live rows that were not
                // selected.
                var excluded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                int scan = dt.Columns.IndexOf(cName);
                foreach (DataRow r in dt.Rows)
                {
                    if (r.RowState == DataRowState.Deleted) continue;
                    object cell = r[scan];
                    if (cell == null || cell == DBNull.Value) continue;
                    string cellText = cell.ToString().Trim();
                    if (!scalarValues.Contains(cellText)) excluded.Add(cellText);
                }

                // The exclusion form is used only when it is shorter. Example: 60 selected and 3
                // others gives NOT IN with 3 literals. With 60 selected and 70 others, control
                // falls through to the IN list below.
                if (excluded.Count < scalarValues.Count)
                {
                    // If every non-null value is selected, a selection that includes blanks needs
                    // no clause at all. Otherwise the only thing left to drop is the empty rows.
                    if (excluded.Count == 0)
                        return hasEmpty ? string.Empty : "(NOT " + emptyClause + ")";
                    string scalarClause = safeCol + " NOT IN (" + literals(excluded) + ")";
                    // The empty clause is stated explicitly in both branches: it is ORed in when
                    // blanks are selected and negated and ANDed when they are not.
                    return hasEmpty
                        ? "(" + emptyClause + " OR " + scalarClause + ")"
                        : "(NOT " + emptyClause + " AND " + scalarClause + ")";
                }
            }

            var clauses = new List<string>();
            if (scalarValues.Count > 0)
                clauses.Add(safeCol + " IN (" + literals(scalarValues) + ")");
            if (hasEmpty)
                clauses.Add(emptyClause);
            return clauses.Count > 0 ? "(" + string.Join(" OR ", clauses) + ")" : string.Empty;
        }

        /// <summary>
        /// Maps DateTime.ToString() text in the current culture, trimmed and matched
        /// case-insensitively, to #literals# written in the invariant culture with seven fractional
        /// digits. A missing column (index below 0) yields an empty map.
        /// </summary>
        private static Dictionary<string, HashSet<string>> ExactDateLiteralsByText(DataTable dt, int colIndex)
        {
            var result = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            if (colIndex < 0) return result;

            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                // Skips DBNull and any non-DateTime cell.
                if (!(row[colIndex] is DateTime dateValue)) continue;

                string text = dateValue.ToString().Trim();
                if (!result.TryGetValue(text, out var literals))
                {
                    // Ordinal set, so rows that hold the same instant add only one literal.
                    literals = new HashSet<string>(StringComparer.Ordinal);
                    result[text] = literals;
                }
                literals.Add("#" + dateValue.ToString("yyyy-MM-dd HH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture) + "#");
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the whole filter from current state and applies it. Both branches end with
        /// MarkCheckHeaderDirty.
        /// </summary>
        private void ApplyAllFilters()
        {
            DataTable dt = Table;
            if (dt == null) return;

            FlatRowFilter gridFilter = BuildGridFilter(dt);
            if (IsVirtual)
            {
                // A DataViewVirtualSource gets the structured filter applied to its view. Any
                // other virtual source receives only the expression string, and a null filter
                // becomes an empty string.
                if (virtualSource is DataViewVirtualSource dv && dv.View != null)
                {
                    FlatRowFilter.Apply(dv.View, gridFilter);
                }
                else
                {
                    virtualSource.RowFilter = gridFilter?.ToExpression() ?? string.Empty;
                }
                MarkCheckHeaderDirty();
                return;
            }
            FlatRowFilter.Apply(dt.DefaultView, gridFilter);
            // When a grouped source table is present, group rows are rebuilt after the default
            // view is filtered.
            if (groupedSourceTable != null) BuildGroupRows();
            MarkCheckHeaderDirty();
        }

        /// <summary>
        /// Applies the grid's current filter state to <paramref name="view"/> — the same
        /// single expression the grid itself would use.
        /// </summary>
        public void ApplyCurrentFilter(System.Data.DataView view)
        {
            // A null view is ignored. A view with no table is passed a null filter.
            if (view == null) return;
            DataTable dt = view.Table;
            FlatRowFilter.Apply(view, dt == null ? null : BuildGridFilter(dt));
        }

        /// <summary>
        /// True when at least one AND-combinable filter stage (checklist, advanced,
        /// search, quick-filter, or the hidden sử-dụng) is active.
        /// </summary>
        public bool HasRowFilter => Table != null && BuildGridFilter(Table) != null;

        /// <summary>
        /// Builds the combined row filter: per-column checklist clauses, advanced, search,
        /// quick-filter and in-use stages, all AND-combined. Checklist entries for columns
        /// missing from the table are skipped.
        /// </summary>
        private FlatRowFilter BuildGridFilter(DataTable dt)
        {
            // Each stage is added only when its state is set, and FlatRowFilter.And combines them.
            // HasRowFilter and FilterDefinition treat a null result as "no filter".
            var stages = new List<FlatRowFilter>();

            var allValueClauses = new List<string>();
            if (columnFilters.Count > 0)
            {
                foreach (var kvp in columnFilters)
                {
                    string cName = kvp.Key;
                    List<string> values = kvp.Value;
                    if (!dt.Columns.Contains(cName) || values == null || values.Count == 0) continue;
                    // A selection made of only NoMatchFilterValue becomes 1 = 0, which matches no
                    // row.
                    if (values.Count == 1 && values[0] == FlatGrid.NoMatchFilterValue)
                    {
                        allValueClauses.Add("1 = 0");
                        continue;
                    }
                    string clause = BuildValueListClause(dt, cName, values);
                    if (!string.IsNullOrEmpty(clause)) allValueClauses.Add(clause);
                }
            }
            foreach (string clause in allValueClauses) stages.Add(FlatRowFilter.Expr(clause));

            // The advanced stage is gated on the AdvancedRowFilter string but built from the
            // stored conditions and logic against this table.
            if (!string.IsNullOrEmpty(AdvancedRowFilter))
                stages.Add(BuildAdvancedFilterNode(AdvancedFilterConditions, AdvancedFilterLogic, dt));

            if (!string.IsNullOrEmpty(searchRowFilter))
                stages.Add(FlatRowFilter.Search(searchFilterText, searchFilterColumns, dt));

            // The quick filter adds its prebuilt node, and its string serves only as the gate.
            if (!string.IsNullOrEmpty(quickFilterRowFilter)) stages.Add(quickFilterNode);

            // The suDung stage is skipped when suDungField is not a column of this table.
            if (!string.IsNullOrEmpty(suDungRowFilter) && dt.Columns.Contains(suDungField))
                stages.Add(FlatRowFilter.Expr(suDungRowFilter));

            return FlatRowFilter.And(stages);
        }

        /// <summary>
        /// Sets <see cref="ShowFilterIconOnHoverOnly"/> and returns the grid for chaining.
        /// </summary>
        public FlatGrid WithShowFilterIconOnHoverOnly(bool hoverOnly = true)
        {
            ShowFilterIconOnHoverOnly = hoverOnly;
            return this;
        }

        /// <summary>
        /// Row index -1 addresses the header cell. Nothing happens before the handle exists, after
        /// disposal or for an out-of-range index. Errors from invalidation are logged at debug
        /// level and swallowed.
        /// </summary>
        private void InvalidateHeaderCellSafe(int colIndex)
        {
            if (!IsHandleCreated || IsDisposed || colIndex < 0) return;
            if (colIndex >= Columns.Count) return;
            try { InvalidateCell(colIndex, -1); }
            catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
        }

        private void SetHoveredHeaderColumn(int newColIndex)
        {
            // Both the old and the new column are invalidated, so the old header loses its hover
            // look and the new one gains it. -1 means no column.
            if (hoveredHeaderColIndex == newColIndex) return;
            int oldIdx = hoveredHeaderColIndex;
            hoveredHeaderColIndex = newColIndex;
            InvalidateHeaderCellSafe(oldIdx);
            InvalidateHeaderCellSafe(newColIndex);
        }

        private void FlatGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Entering any non-header cell clears the hover, which covers moving from a header
            // down into the rows.
            if (e.RowIndex == -1 && e.ColumnIndex >= 0) { SetHoveredHeaderColumn(e.ColumnIndex); return; }
            SetHoveredHeaderColumn(-1);
        }

        private void FlatGrid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Clears the hover only when the column being left is the one recorded, so a leave
            // event for some other column does not wipe the current hover.
            if (e.RowIndex == -1 && e.ColumnIndex == hoveredHeaderColIndex) SetHoveredHeaderColumn(-1);
        }

        private void FlatGrid_MouseLeave(object sender, EventArgs e)
        {
            SetHoveredHeaderColumn(-1);
        }

        /// <summary>
        /// HideFilter, an out-of-range index or a check column gives false. A non-empty
        /// filterableColumns set acts as an allow-list by column name.
        /// </summary>
        private bool IsFilterableColumn(int colIndex)
        {
            if (HideFilter || colIndex < 0 || colIndex >= Columns.Count) return false;
            var col = Columns[colIndex];
            if (IsCheckColumn(col)) return false;
            if (filterableColumns.Count > 0) return filterableColumns.Contains(col.Name);
            return true;
        }

        /// <summary>
        /// Picks the lowest DisplayIndex among visible columns. It returns 0 when no column is
        /// visible.
        /// </summary>
        private int GetFirstVisibleColumnIndex()
        {
            var first = Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex)
                .FirstOrDefault();
            return first?.Index ?? 0;
        }

        /// <summary>
        /// A column stops the group label when the group row shows something in it: any checkbox
        /// column, an extra text, or a subtotal when subtotals sit at the top.
        /// </summary>
        private bool GroupRowHasValue(FlatGroupRowInfo gInfo, DataGridViewColumn col)
        {
            return col is DataGridViewCheckBoxColumn
                || gInfo.ExtraTexts.ContainsKey(col.Name)
                || (SubtotalPosition == FlatSubtotalPosition.Top && gInfo.SubTotals?.ContainsKey(col.Name) == true);
        }

        /// <summary>
        /// Returns the visible columns right of the tree column, in display order, up to the first
        /// column that has a value. Example: tree column, then B, C, D where D holds a subtotal,
        /// gives B and C. An invalid treeCol gives an empty list.
        /// </summary>
        private List<DataGridViewColumn> GroupLabelSpanColumns(FlatGroupRowInfo gInfo, int treeCol)
        {
            List<DataGridViewColumn> span = new List<DataGridViewColumn>();
            if (treeCol < 0 || treeCol >= Columns.Count) return span;
            int treeDisplay = Columns[treeCol].DisplayIndex;
            foreach (DataGridViewColumn col in Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && c.DisplayIndex > treeDisplay)
                .OrderBy(c => c.DisplayIndex))
            {
                if (GroupRowHasValue(gInfo, col)) break;
                span.Add(col);
            }
            return span;
        }

        private bool IsInGroupLabelSpan(FlatGroupRowInfo gInfo, int treeCol, int colIndex)
        {
            // The tree column is excluded because it is the label's own cell, not part of the
            // span.
            if (colIndex == treeCol) return false;
            return GroupLabelSpanColumns(gInfo, treeCol).Any(c => c.Index == colIndex);
        }

        /// <summary>
        /// Called for each cell the label covers. Each call draws its own slice of one continuous
        /// text, clipped to that cell.
        /// </summary>
        private void DrawGroupLabel(DataGridViewCellPaintingEventArgs e, FlatGroupRowInfo gInfo, int treeCol)
        {
            List<DataGridViewColumn> span = GroupLabelSpanColumns(gInfo, treeCol);
            int treeLeft = e.CellBounds.Left;
            // Walks back from this cell's left edge to the tree column's left edge. Example:
            // painting C at left 300, with tree width 100 and B width 80, gives treeLeft 120.
            if (e.ColumnIndex != treeCol)
            {
                treeLeft -= Columns[treeCol].Width;
                foreach (DataGridViewColumn col in span)
                {
                    if (col.Index == e.ColumnIndex) break;
                    treeLeft -= col.Width;
                }
            }

            const int glyphSize = 14;
            // Leaves 8px padding, the level indent and the 14px glyph plus 8px before the text
            // begins.
            int textLeft = treeLeft + 8 + gInfo.Level * TreeIndent + glyphSize + 8;
            int spanRight = treeLeft + Columns[treeCol].Width + span.Sum(c => c.Width);
            Rectangle textRect = new Rectangle(
                textLeft,
                e.CellBounds.Top,
                Math.Max(10, spanRight - 8 - textLeft),
                e.CellBounds.Height);
            // Cells that do not overlap the text rectangle draw nothing.
            if (e.CellBounds.Right <= textRect.Left || e.CellBounds.Left >= textRect.Right) return;

            var state = e.Graphics.Save();
            try
            {
                // The clip is kept to this cell, and PreserveGraphicsClipping makes TextRenderer
                // respect it, so neighbouring slices do not overdraw each other.
                e.Graphics.SetClip(e.CellBounds, System.Drawing.Drawing2D.CombineMode.Intersect);
                TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
                    | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter
                    | TextFormatFlags.PreserveGraphicsClipping;
                // The bold font is created for each paint and disposed right after the text is
                // drawn.
                using (Font groupFont = new Font(Font.FontFamily, 9.5f, FontStyle.Bold))
                    TextRenderer.DrawText(e.Graphics, gInfo.DisplayText ?? string.Empty,
                        groupFont, textRect, Color.FromArgb(15, 23, 42), flags);
            }
            finally { e.Graphics.Restore(state); }
        }

        /// <summary>
        /// Theme-colored flat checkbox for unchecked, checked, and indeterminate states.
        /// </summary>
        public void DrawFlatCheckBox(Graphics g, Rectangle bounds, CheckState state, Color backColor, bool isHovered = false)
        {
            // The box size is bounds height minus 10, clamped to 14–18. Height 22 gives 14 and
            // height 40 gives 18. The box is then centred in bounds.
            int size = Math.Min(18, Math.Max(14, bounds.Height - 10));
            int x = bounds.Left + (bounds.Width - size) / 2;
            int y = bounds.Top + (bounds.Height - size) / 2;
            Rectangle box = new Rectangle(x, y, size, size);

            // An empty ThemeColor falls back to a fixed accent. The ink used for border and mark
            // is the ReadableOnWhite form of that accent.
            Color accent = ThemeColor.IsEmpty
                ? Color.FromArgb(14, 165, 233)
                : ThemeColor;
            Color ink = SydaraTheme.ReadableOnWhite(accent);
            // An empty or fully transparent backColor is painted as white.
            Color fill = !backColor.IsEmpty && backColor.A != 0
                ? backColor
                : Color.White;

            var prevMode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            try
            {
                using (var path = SydaraTheme.RoundedRect(box, 3))
                {
                    // The unchecked state returns early, and the finally block still restores the
                    // smoothing mode.
                    if (state == CheckState.Unchecked)
                    {
                        using (var br = new SolidBrush(MixColor(fill, Color.White, 0.6)))
                            g.FillPath(br, path);
                        Color borderNeutral = isHovered
                            ? Color.FromArgb(100, 116, 139)
                            : Color.FromArgb(148, 163, 184);
                        using (var pen = new Pen(borderNeutral, 1.2f))
                            g.DrawPath(pen, path);
                        return;
                    }

                    // Checked / indeterminate: tinted fill + theme border.
                    Color tint = MixColor(
                        Color.White,
                        ink,
                        isHovered ? 0.22 : 0.15);
                    using (var br = new SolidBrush(tint))
                        g.FillPath(br, path);
                    using (var pen = new Pen(ink, 1.2f))
                        g.DrawPath(pen, path);

                    using (var mark = new Pen(ink, 1.6f)
                    {
                        StartCap = System.Drawing.Drawing2D.LineCap.Round,
                        EndCap = System.Drawing.Drawing2D.LineCap.Round,
                        LineJoin = System.Drawing.Drawing2D.LineJoin.Round
                    })
                    {
                        if (state == CheckState.Checked)
                        {
                            // The tick points are fractions of the box size, so the mark scales
                            // with the 14–18px box.
                            g.DrawLines(mark, new[]
                            {
                                new PointF(x + size * 0.27f, y + size * 0.52f),
                                new PointF(x + size * 0.44f, y + size * 0.68f),
                                new PointF(x + size * 0.74f, y + size * 0.34f),
                            });
                        }
                        else
                        {
                            // The indeterminate state draws a horizontal dash across the vertical
                            // middle.
                            float yMid = y + size * 0.5f;
                            g.DrawLine(mark,
                                x + size * 0.28f, yMid,
                                x + size * 0.72f, yMid);
                        }
                    }
                }
            }
            finally
            {
                g.SmoothingMode = prevMode;
            }
        }

        private void DrawGroupCheckBox(DataGridViewCellPaintingEventArgs e, FlatGroupRowInfo gInfo, string colName)
        {
            CheckState state = GetGroupCheckState(gInfo, colName);
            // The box is filled with the total back color for the group's level.
            DrawFlatCheckBox(e.Graphics, e.CellBounds, state, GroupTotalBackColor(gInfo.Level));
        }

        private void FlatGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // A cell that is fully hidden behind frozen columns has no visible area and is
            // skipped.
            Rectangle paintBounds = VisiblePaintBounds(e);
            if (paintBounds.Width <= 0 || paintBounds.Height <= 0) return;

            System.Drawing.Drawing2D.GraphicsState savedClip = null;
            // A save and clip are made only when the bounds were trimmed, and the finally block
            // restores them.
            if (paintBounds != e.CellBounds)
            {
                savedClip = e.Graphics.Save();
                e.Graphics.SetClip(paintBounds, System.Drawing.Drawing2D.CombineMode.Intersect);
            }

            try
            {
                // The base cell is painted only if it is not already handled. The overlays always
                // run in this order, each later one drawing over the earlier.
                if (!e.Handled) PaintCell(e);
                PaintProgressBar(e);
                PaintSearchMatches(e);
                PaintNewRowWatermark(e);
                PaintCellError(e);
                PaintComboKeyHint(e);
            }
            finally
            {
                if (savedClip != null) e.Graphics.Restore(savedClip);
            }
        }

        /// <summary>
        /// Trims a scrolled cell's left edge to where the scrolling area starts: row headers plus
        /// visible frozen columns. Example: headers 40 and frozen 100 give 140, so a cell at
        /// 120–200 becomes 140–200 and one at 50–130 becomes zero width. Frozen cells, invalid
        /// indexes and right-to-left layout keep their full bounds.
        /// </summary>
        private Rectangle VisiblePaintBounds(DataGridViewCellPaintingEventArgs e)
        {
            Rectangle bounds = e.CellBounds;
            if (e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count || Columns[e.ColumnIndex].Frozen || RightToLeft == RightToLeft.Yes)
                return bounds;

            int viewportLeft = (RowHeadersVisible ? RowHeadersWidth : 0)
                + Columns.GetColumnsWidth(DataGridViewElementStates.Frozen | DataGridViewElementStates.Visible);
            if (bounds.Left >= viewportLeft) return bounds;
            return Rectangle.FromLTRB(viewportLeft, bounds.Top, Math.Max(viewportLeft, bounds.Right), bounds.Bottom);
        }

        private void PaintNewRowWatermark(DataGridViewCellPaintingEventArgs e)
        {
            // The watermark goes only in the first visible column of the new row.
            if (string.IsNullOrEmpty(NewRowWatermark) || e.RowIndex < 0 || e.ColumnIndex < 0
                || e.RowIndex >= Rows.Count || !Rows[e.RowIndex].IsNewRow
                || e.ColumnIndex != GetFirstVisibleColumnIndex())
                return;
            // Skip while the new row is being edited.
            if (IsCurrentCellInEditMode && CurrentCellAddress.Y == e.RowIndex) return;

            // Paint the cell without its text, then draw the watermark on top.
            if (!e.Handled)
            {
                // Paints every part except the text and marks the cell handled, so the watermark
                // is not drawn over a value. If the cell was already handled, the watermark draws
                // over whatever is there.
                e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }

            // Keeps 4px of padding on each side of the cell.
            Rectangle textRect = new Rectangle(e.CellBounds.Left + 4, e.CellBounds.Top,
                                               e.CellBounds.Width - 8, e.CellBounds.Height);
            using (Font wmFont = new Font(e.CellStyle.Font ?? Font, FontStyle.Italic))
            {
                TextRenderer.DrawText(e.Graphics, NewRowWatermark, wmFont, textRect,
                    Color.FromArgb(148, 163, 184),
                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter
                    | TextFormatFlags.PreserveGraphicsClipping);
            }
        }

        /// <summary>Every filter stage of the grid as one row filter expression; empty without a filter.</summary>
        public string FilterDefinition => Table == null ? string.Empty : BuildGridFilter(Table)?.ToExpression() ?? string.Empty;
    }
}
