/*
 * Filters the grid's rows in three stages (per-column value checklists, an advanced list of
 * conditions joined by And or Or, and a word search), adds a find feature that moves between
 * matching cells, and shows a help panel. Each stage keeps its own state (columnFilters,
 * AdvancedRowFilter, searchRowFilter) and is turned into FlatRowFilter expressions, which
 * ApplyAllFilters then merges. Every setter stores its state first, then calls ApplyAllFilters
 * directly or through RefreshAfterFilter, then repaints the grid and the Footer. Find never
 * filters rows; it collects matching cells into findResults and keeps a wrapping cursor in
 * currentFindIndex.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrineVo.Controls.Grid;

namespace PrineVo
{
    // Column, advanced and search filters, find (Ctrl+F / F3) and the filter help panel of
    // FlatGrid. Used by FlatGrid_Cell.cs (BuildGridFilter), FlatGrid.RowsAndExport.cs (find bar),
    // FlatColumnFilterPopup, FlatGridAdvancedFilterDialog and the forms.
    public partial class FlatGrid
    {
        /// <summary>Date texts read day first (dd/MM/yyyy) before any culture reading.</summary>
        private static readonly string[] DayFirstDateFormats =
        {
            "d/M/yyyy", "dd/MM/yyyy", "d/M/yyyy H:mm", "dd/MM/yyyy HH:mm", "d/M/yyyy H:mm:ss", "dd/MM/yyyy HH:mm:ss",
            "d-M-yyyy", "dd-MM-yyyy", "d.M.yyyy", "dd.MM.yyyy", "d/M/yy", "dd/MM/yy",
            "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "ddMMyyyy"
        };

        // ── Column (checklist) filters ─────────────────────────────────────
        /// <summary>
        /// Keeps only rows whose <paramref name="colName"/> is one of <paramref name="values"/>;
        /// null or empty removes the column's filter.
        /// </summary>
        public void SetColumnFilter(string colName, List<string> values)
        {
            // An empty column name is ignored, and nothing is reapplied.
            if (string.IsNullOrEmpty(colName)) return;
            // Stores a copy, so a caller that changes its own list afterwards does not change the
            // active filter.
            if (values == null || values.Count == 0)
                columnFilters.Remove(colName);
            else
                columnFilters[colName] = new List<string>(values);
            // Reapplies all stages and repaints that column's header cell.
            RefreshAfterFilter(colName);
        }

        /// <summary>Single-value form; null removes the column's filter.</summary>
        public void SetColumnFilter(string colName, string value)
        {
            // A null value clears the filter, but an empty string becomes a one-item list and
            // filters on that empty value.
            SetColumnFilter(colName, value == null ? null : new List<string> { value });
        }

        /// <summary>The values the column is filtered on, or null when it has no filter.</summary>
        public List<string> GetColumnFilterValues(string colName)
        {
            if (string.IsNullOrEmpty(colName)) return null;
            // Returns a copy, so callers cannot edit the stored filter; a stored null entry reads
            // as no filter.
            return columnFilters.TryGetValue(colName, out List<string> values) && values != null
                ? new List<string>(values)
                : null;
        }

        /// <summary>
        /// True when any stage touches the column: a non-empty checklist, an advanced condition
        /// naming it (case-insensitive), or non-blank quick filter text.
        /// </summary>
        private bool HasActiveFilter(string colName)
        {
            if (string.IsNullOrEmpty(colName)) return false;
            if (columnFilters.TryGetValue(colName, out List<string> values) && values != null && values.Count > 0) return true;
            // Advanced conditions count only while an advanced expression is actually in force.
            if (!string.IsNullOrEmpty(AdvancedRowFilter) && AdvancedFilterConditions != null
                && AdvancedFilterConditions.Any(c => c != null && string.Equals(c.ColumnName, colName, StringComparison.OrdinalIgnoreCase)))
                return true;
            return quickFilterValues.TryGetValue(colName, out string quick) && !string.IsNullOrWhiteSpace(quick);
        }

        /// <summary>Re-applies every filter stage, e.g. after the table's rows changed.</summary>
        public void ReapplyFilters(bool keepPosition = false)
        {
            // Remembers the DataRow object rather than its index, because filtering shifts row
            // indices.
            DataRow current = keepPosition && CurrentCell != null ? GetDataRow(CurrentCell.RowIndex) : null;
            int currentCol = CurrentCell?.ColumnIndex ?? -1;
            ApplyAllFilters();
            if (current != null && currentCol >= 0)
            {
                // Finds the same DataRow by reference; if it was filtered out, the current cell
                // stays wherever ApplyAllFilters left it.
                for (int i = 0; i < Rows.Count; i++)
                {
                    if (!ReferenceEquals(GetDataRow(i), current)) continue;
                    // Setting CurrentCell can throw, for example on a cell that cannot take focus;
                    // the error is logged and the position is dropped.
                    try { CurrentCell = Rows[i].Cells[currentCol]; }
                    catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
                    break;
                }
            }
            Invalidate();
            Footer?.Invalidate();
        }

        private void RefreshAfterFilter(string colName)
        {
            ApplyAllFilters();
            // The advanced filter passes null here, so no single header is repainted for it.
            if (!string.IsNullOrEmpty(colName) && Columns.Contains(colName))
                InvalidateHeaderCellSafe(Columns[colName].Index);
            Invalidate();
            Footer?.Invalidate();
        }

        private static string FilterColumnExpr(string field)
        {
            return FlatRowFilter.ColumnExpr(field);
        }

        /// <summary>Sets the columns the search looks in (FilterColumns); none means all data columns.</summary>
        public void WithFilterColumns(params string[] cols)
        {
            // A null array gives an empty set, which means all data columns are searched.
            searchColumns = new HashSet<string>((cols ?? new string[0]).Where(c => !string.IsNullOrEmpty(c)));
        }

        /// <summary>Columns searched and offered to filters; empty means all data columns.</summary>
        public List<string> FilterColumns()
        {
            // Both branches return a new list, so callers cannot change the stored sets.
            if (searchColumns != null && searchColumns.Count > 0) return searchColumns.ToList();
            return filterableColumns.ToList();
        }

        // ── Advanced filter ───────────────────────────────────────────────
        public void SetAdvancedFilter(List<FlatFilterCondition> conditions, FlatFilterLogic logic)
        {
            // Null and invalid conditions are dropped before they are stored, so the stored list
            // and the built expression agree.
            AdvancedFilterConditions = conditions?.Where(c => c != null && c.IsValid()).ToList() ?? new List<FlatFilterCondition>();
            AdvancedFilterLogic = logic;
            DataTable dt = Table;
            // With no conditions left, the expression is empty and the stage filters nothing.
            FlatRowFilter node = AdvancedFilterConditions.Count == 0 ? null : BuildAdvancedFilterNode(AdvancedFilterConditions, logic, dt);
            AdvancedRowFilter = node?.ToExpression() ?? string.Empty;
            RefreshAfterFilter(null);
        }

        public void ClearAdvancedFilter()
        {
            AdvancedFilterConditions = new List<FlatFilterCondition>();
            AdvancedFilterLogic = FlatFilterLogic.And;
            AdvancedRowFilter = string.Empty;
            RefreshAfterFilter(null);
        }

        /// <summary>
        /// Conditions on columns missing from the table are skipped, as are those whose value does
        /// not parse (BuildConditionNode returns null); for example, three conditions with one bad
        /// number are joined as two.
        /// </summary>
        private FlatRowFilter BuildAdvancedFilterNode(List<FlatFilterCondition> conditions, FlatFilterLogic logic, DataTable dt)
        {
            var parts = new List<FlatRowFilter>();
            foreach (FlatFilterCondition c in conditions ?? new List<FlatFilterCondition>())
            {
                if (c == null || !c.IsValid()) continue;
                if (dt != null && !dt.Columns.Contains(c.ColumnName)) continue;
                FlatRowFilter part = BuildConditionNode(c, dt);
                if (part != null) parts.Add(part);
            }
            return logic == FlatFilterLogic.Or ? FlatRowFilter.Or(parts) : FlatRowFilter.And(parts);
        }

        private static FlatRowFilter BuildConditionNode(FlatFilterCondition c, DataTable dt)
        {
            // Without a table every column is treated as text.
            Type type = dt != null && dt.Columns.Contains(c.ColumnName) ? dt.Columns[c.ColumnName].DataType : typeof(string);
            string col = FilterColumnExpr(c.ColumnName);
            // Char and Guid count as text, so "blank" for them also matches the empty string.
            bool isText = type == typeof(string) || type == typeof(char) || type == typeof(Guid);
            // On typed columns a comparison with '' would not fit the column type, so blank means
            // only IS NULL there.
            string blank = isText
                ? "(" + col + " IS NULL OR " + col + " = '')"
                : "(" + col + " IS NULL)";

            switch (c.Operator)
            {
                case FlatFilterOperator.IsBlank:
                    return FlatRowFilter.Expr(blank);
                case FlatFilterOperator.IsNotBlank:
                    return FlatRowFilter.Expr("NOT " + blank);
                case FlatFilterOperator.Contains:
                case FlatFilterOperator.NotContains:
                case FlatFilterOperator.StartsWith:
                case FlatFilterOperator.EndsWith:
                    // Text columns use FlatRowFilter.Text with the matching VnTextOperator instead
                    // of a raw LIKE.
                    if (isText)
                    {
                        VnTextOperator op = c.Operator == FlatFilterOperator.Contains ? VnTextOperator.Contains
                            : c.Operator == FlatFilterOperator.NotContains ? VnTextOperator.NotContains
                            : c.Operator == FlatFilterOperator.StartsWith ? VnTextOperator.StartsWith
                            : VnTextOperator.EndsWith;
                        return FlatRowFilter.Text(c.ColumnName, c.Value1 ?? string.Empty, op);
                    }
                    {
                        // For non-text columns the value is LIKE-escaped, its quotes are doubled,
                        // and the column is converted to string; StartsWith "12" gives
                        // CONVERT(col, 'System.String') LIKE '12%'.
                        string v = FlatRowFilter.EscapeLike(c.Value1 ?? string.Empty).Replace("'", "''");
                        string pattern = c.Operator == FlatFilterOperator.StartsWith ? v + "%"
                            : c.Operator == FlatFilterOperator.EndsWith ? "%" + v : "%" + v + "%";
                        string like = "CONVERT(" + col + ", 'System.String') LIKE '" + pattern + "'";
                        return FlatRowFilter.Expr(c.Operator == FlatFilterOperator.NotContains ? "NOT (" + like + ")" : like);
                    }
                case FlatFilterOperator.Between:
                    {
                        // Both bounds are inclusive; if either bound does not parse, the whole
                        // condition is dropped.
                        string a = FilterLiteral(c.Value1, type), b = FilterLiteral(c.Value2, type);
                        if (a == null || b == null) return null;
                        return FlatRowFilter.Expr("(" + col + " >= " + a + " AND " + col + " <= " + b + ")");
                    }
                default:
                    {
                        string literal = FilterLiteral(c.Value1, type);
                        if (literal == null) return null;
                        // Any operator not listed earlier that reaches this point maps to "<=".
                        string op = c.Operator == FlatFilterOperator.Equals ? "="
                            : c.Operator == FlatFilterOperator.NotEquals ? "<>"
                            : c.Operator == FlatFilterOperator.GreaterThan ? ">"
                            : c.Operator == FlatFilterOperator.GreaterThanOrEqual ? ">="
                            : c.Operator == FlatFilterOperator.LessThan ? "<" : "<=";
                        return FlatRowFilter.Expr(col + " " + op + " " + literal);
                    }
            }
        }

        /// <summary>The text as a DataView literal of the column type; null when it does not parse.</summary>
        private static string FilterLiteral(string text, Type type)
        {
            // Null and surrounding spaces are cleared before any parse.
            text = (text ?? string.Empty).Trim();
            if (type == typeof(DateTime))
            {
                // The day-first formats are tried with the invariant culture before the current
                // culture, so a slash date always reads day first; the result is written as
                // #yyyy-MM-dd HH:mm:ss#, which DataView reads regardless of culture.
                if (DateTime.TryParseExact(text, DayFirstDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime d)
                    || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                    return "#" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                return null;
            }
            if (type == typeof(bool))
            {
                // Only "1", "true" or "x" (case-insensitive) give true; any other text, including
                // empty, gives false and never null.
                bool b = text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("x", StringComparison.OrdinalIgnoreCase);
                return b ? "true" : "false";
            }
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)
                || type == typeof(double) || type == typeof(float) || type == typeof(decimal))
            {
                // Every numeric type is parsed as double, trying the current culture first and
                // then the invariant one; "R" writes it back with a '.' decimal point, so "1,5"
                // under a comma-decimal culture becomes 1.5.
                if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out double n)
                    || double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out n))
                    return n.ToString("R", CultureInfo.InvariantCulture);
                return null;
            }
            // Any other type becomes a quoted string with single quotes doubled, e.g. it's becomes
            // 'it''s'.
            return "'" + text.Replace("'", "''") + "'";
        }

        /// <summary>Opens the advanced filter dialog, starting on <paramref name="colName"/>.</summary>
        public void ShowAdvancedFilterDialog(string colName = null)
        {
            // Shown modally over the containing form and disposed when it closes.
            using (var dialog = new FlatGridAdvancedFilterDialog(this, colName))
            {
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ShowDialog(FindForm());
            }
        }

        private void ShowGroupDialog()
        {
            using (var dialog = new FlatGridGroupDialog(this))
            {
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ShowDialog(FindForm());
            }
        }

        // ── Search (filters rows) and search highlight ────────────────────
        /// <summary>
        /// Keeps the rows where any of <paramref name="columns"/> (default: SearchColumns)
        /// contains every word of <paramref name="text"/>, accent-insensitive; an empty text
        /// shows all rows again.
        /// </summary>
        public void ApplySearch(string text, IEnumerable<string> columns = null)
        {
            // SearchText also drives highlighting, while searchFilterText keeps the text the row
            // filter was built from.
            SearchText = text ?? string.Empty;
            searchFilterText = SearchText;
            List<string> cols = columns?.Where(c => !string.IsNullOrEmpty(c)).ToList();
            // No usable columns given falls back to SearchColumns().
            searchFilterColumns = cols != null && cols.Count > 0 ? cols : SearchColumns();
            // The tokens are kept so that painting can mark each word in the cells.
            searchTokens = VnText.SearchTokens(SearchText);
            DataTable dt = Table;
            // Blank text or a missing table gives an empty expression, so every row shows again.
            FlatRowFilter node = string.IsNullOrWhiteSpace(SearchText) || dt == null
                ? null
                : FlatRowFilter.Search(searchFilterText, searchFilterColumns, dt);
            searchRowFilter = node?.ToExpression() ?? string.Empty;
            ApplyAllFilters();
            Invalidate();
            Footer?.Invalidate();
        }

        /// <summary>Marks the words of <paramref name="text"/> in the cells without filtering rows.</summary>
        public void SetSearchHighlight(string text)
        {
            // Only the highlight changes; searchRowFilter is untouched, so rows stay filtered by
            // the last ApplySearch.
            SearchText = text ?? string.Empty;
            searchTokens = VnText.SearchTokens(SearchText);
            Invalidate();
        }

        /// <summary>Accent-free form of a Vietnamese text ("Đồng Nai" → "Dong Nai").</summary>
        public static string RemoveVietnameseSigns(string text)
        {
            if (string.IsNullOrEmpty(text)) return text ?? string.Empty;
            // FormD splits accented letters into a base letter plus combining marks, which the
            // loop drops.
            string decomposed = text.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder(decomposed.Length);
            foreach (char ch in decomposed)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(ch) == UnicodeCategory.NonSpacingMark) continue;
                // đ and Đ have no decomposition, so they are mapped by hand.
                sb.Append(ch == 'đ' ? 'd' : ch == 'Đ' ? 'D' : ch);
            }
            // Recomposes whatever remains into composed form.
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        // ── Find (Ctrl+F / F3) ─────────────────────────────────────────────
        /// <summary>Collects the visible cells that contain <paramref name="text"/> and goes to one.</summary>
        private void PerformFind(string text, bool fromCurrent)
        {
            // Every find starts from scratch, so old results are never mixed with new ones.
            findResults.Clear();
            currentFindIndex = -1;
            List<string> tokens = VnText.SearchTokens(text ?? string.Empty);
            if (tokens.Count > 0)
            {
                // Visible, non-check columns in display order, so results within a row follow what
                // is on screen.
                List<DataGridViewColumn> cols = Columns.Cast<DataGridViewColumn>()
                    .Where(c => c.Visible && !IsCheckColumn(c))
                    .OrderBy(c => c.DisplayIndex)
                    .ToList();
                for (int r = 0; r < Rows.Count; r++)
                {
                    if (Rows[r].IsNewRow) continue;
                    foreach (DataGridViewColumn col in cols)
                    {
                        string cellText;
                        // FormattedValue can throw when formatting fails; the raw value is used
                        // instead.
                        try { cellText = Rows[r].Cells[col.Index].FormattedValue?.ToString(); }
                        catch { cellText = Convert.ToString(Rows[r].Cells[col.Index].Value); }
                        if (string.IsNullOrEmpty(cellText)) continue;
                        // Every token must occur in the same cell for it to match.
                        if (tokens.All(t => VnText.Contains(cellText, t)))
                            findResults.Add(new Point(col.Index, r));
                    }
                }
            }

            // Results are ordered by row, then by display column.
            if (findResults.Count > 0)
            {
                currentFindIndex = 0;
                if (fromCurrent && CurrentCell != null)
                {
                    // Picks the first result at or after the current cell in screen order; with a
                    // current cell in row 5 and matches only in rows 2 and 3, none qualifies and
                    // the search starts from index 0.
                    int at = findResults.FindIndex(p => p.Y > CurrentCell.RowIndex
                        || (p.Y == CurrentCell.RowIndex && Columns[p.X].DisplayIndex >= Columns[CurrentCell.ColumnIndex].DisplayIndex));
                    if (at >= 0) currentFindIndex = at;
                }
                GoToFindResult();
            }
            UpdateFindCount();
            Invalidate();
        }

        private void FindNext(bool forward)
        {
            // Without results it runs a fresh find from the current cell using the find box text,
            // and does not step.
            if (findResults.Count == 0)
            {
                if (txtFind != null && !string.IsNullOrEmpty(txtFind.Text)) PerformFind(txtFind.Text, true);
                return;
            }
            int n = findResults.Count;
            // Wraps around both ends: with n = 5, stepping back from 0 gives (0 - 1 + 5) % 5 = 4,
            // and stepping forward from 4 gives 0.
            currentFindIndex = currentFindIndex < 0 ? 0 : (currentFindIndex + (forward ? 1 : -1) + n) % n;
            GoToFindResult();
            UpdateFindCount();
            Invalidate();
        }

        private void GoToFindResult()
        {
            // Guards against stale results after the rows or columns changed since the find.
            if (currentFindIndex < 0 || currentFindIndex >= findResults.Count) return;
            Point p = findResults[currentFindIndex];
            if (p.Y < 0 || p.Y >= Rows.Count || p.X < 0 || p.X >= Columns.Count) return;
            try
            {
                CurrentCell = Rows[p.Y].Cells[p.X];
                // Scrolls only when the row is off screen, so the view does not jump needlessly.
                if (!Rows[p.Y].Displayed) FirstDisplayedScrollingRowIndex = p.Y;
            }
            catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
        }

        private void UpdateFindCount()
        {
            if (lblFindCount == null) return;
            // Shows the 1-based position, e.g. "2/7" for the second of seven matches.
            lblFindCount.Text = findResults.Count == 0 ? "0/0" : (currentFindIndex + 1) + "/" + findResults.Count;
        }

        // ── Filter help panel ─────────────────────────────────────────────
        private const string FilterHelpText =
            "LỌC VÀ TÌM TRÊN LƯỚI\r\n" +
            "• Bấm biểu tượng phễu ở tiêu đề cột: chọn các giá trị cần giữ.\r\n" +
            "• Dòng lọc nhanh: gõ chữ cần tìm dưới tiêu đề cột (không phân biệt dấu).\r\n" +
            "   >100, <100, >=, <=, =  so sánh số hoặc ngày; a..b  trong khoảng;\r\n" +
            "   =  (trống) tìm ô rỗng;  !abc  không chứa abc.\r\n" +
            "• Ctrl+Shift+F: lọc nâng cao nhiều điều kiện (Và / Hoặc).\r\n" +
            "• Ctrl+F: tìm trên lưới, F3 / Shift+F3: kết quả kế tiếp / trước.\r\n" +
            "• Ctrl+G: nhóm theo cột.  Esc: đóng bảng này.";

        private void ShowFilterHelpPanel()
        {
            // Built once on first show and reused afterwards.
            if (helpPanel == null)
            {
                helpPanel = new Panel
                {
                    BackColor = Color.FromArgb(255, 251, 235),
                    BorderStyle = BorderStyle.FixedSingle,
                    Padding = new Padding(10, 8, 10, 8),
                    Anchor = AnchorStyles.Top | AnchorStyles.Right
                };
                var label = new Label
                {
                    Text = FilterHelpText,
                    AutoSize = true,
                    ForeColor = Color.FromArgb(30, 41, 59),
                    Font = new Font("Segoe UI", 9F),
                    Location = new Point(10, 8)
                };
                var close = new Button
                {
                    Text = "✕",
                    FlatStyle = FlatStyle.Flat,
                    Size = new Size(22, 22),
                    Anchor = AnchorStyles.Top | AnchorStyles.Right,
                    ForeColor = Color.FromArgb(148, 163, 184)
                };
                close.FlatAppearance.BorderSize = 0;
                close.Click += (s, ev) => HideFilterHelpPanel();
                helpPanel.Controls.Add(label);
                // Sized from the label's preferred size, with extra width for the close button and
                // the padding.
                Size textSize = label.GetPreferredSize(Size.Empty);
                helpPanel.Size = new Size(textSize.Width + 44, textSize.Height + 18);
                // Puts the close button in the top-right corner, using the panel width set just
                // above.
                close.Location = new Point(helpPanel.Width - 26, 2);
                helpPanel.Controls.Add(close);
                Controls.Add(helpPanel);
            }
            // Repositioned on every show because the grid may have been resized since.
            PositionHelpPanel();
            helpPanel.Visible = true;
            helpPanel.BringToFront();
        }

        private void HideFilterHelpPanel()
        {
            if (helpPanel != null) helpPanel.Visible = false;
            // Returns focus to the grid so keyboard shortcuts keep working.
            Focus();
        }

        private void PositionHelpPanel()
        {
            if (helpPanel == null) return;
            // Kept 25 px from the right edge, never closer than 4 px to the left, and placed just
            // below the column headers when they are shown.
            int x = ClientSize.Width - helpPanel.Width - 25;
            int y = ColumnHeadersVisible ? ColumnHeadersHeight + 4 : 4;
            helpPanel.Location = new Point(Math.Max(4, x), y);
        }
    }
}
