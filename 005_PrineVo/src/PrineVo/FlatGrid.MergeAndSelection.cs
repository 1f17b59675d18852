namespace PrineVo {

    using TalriRo;
    using Sydara.Lookups;
    using C1.Win.C1FlexGrid;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;


    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData {

        /// <summary>
        /// Parse thử một chuỗi ngày. Trả về:
        /// <list type="bullet">
        ///   <item>Đúng — parse thành công, <paramref name="value"/> chứa ngày.</item>
        ///   <item>Sai thì <paramref name="value"/> = DateTime.MinValue.</item>
        /// </list>
        /// <para>Chiến lược:</para>
        /// <list type="number">
        ///   <item>Thử khớp chính xác từng format có sẵn với InvariantCulture (dayFirst, không phụ thuộc Windows locale).</item>
        ///   <item>Nếu còn lại, fallback sang DateTime.TryParse theo CurrentCulture trước, rồi InvariantCulture.</item>
        /// </list>
        /// </summary>
        internal static bool TryParseDayFirstDate(string text, out DateTime value) {
            value = DateTime.MinValue;
            if (string.IsNullOrWhiteSpace(text)) return false;
            text = text.Trim();
            // Exact formats run first so their day-first reading wins. The culture-based fallbacks
            // only see text that none of them matches.
            if (DateTime.TryParseExact(text, DayFirstDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value)) {
                return true;
            }
            // The current culture goes before invariant, so locale order decides for the remaining
            // text; invariant culture reads the month first.
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value)) {
                return true;
            }
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)) {
                return true;
            }
            return false;
        }

        // ================== Helper ==================
        public static bool IsNumericType(Type type) {
            if (type == null) return false;
            // Only these seven types count; sbyte and the unsigned types other than byte return
            // false.
            return type == typeof(byte) ||
                   type == typeof(short) ||
                   type == typeof(int) ||
                   type == typeof(long) ||
                   type == typeof(float) ||
                   type == typeof(double) ||
                   type == typeof(decimal);
        }

        /// <summary>
        /// Convert an arbitrary value (string, numeric, currency-formatted...) into
        /// a double. Returns false if the value is empty / non-numeric.
        /// </summary>
        public static bool TryGetNumericValue(object value, out double result) {
            result = 0;
            if (value == null || value == DBNull.Value) return false;

            if (value is double d) { result = d; return true; }
            if (value is decimal dec) { result = (double)dec; return true; }
            if (value is int i) { result = i; return true; }
            if (value is long l) { result = l; return true; }
            if (value is float f) { result = f; return true; }
            if (value is short s) { result = s; return true; }
            if (value is byte b) { result = b; return true; }

            // String: strip currency / %/ thousands separators then parse.
            if (!TryParseNumberText(value.ToString(), out var dv)) return false;
            result = (double)dv;
            return true;
        }

        /// <summary>
        /// Parse an arbitrary string into a decimal value, respecting the current
        /// culture's number format (decimal point, group separator, currency, percent).
        /// Returns false if the text has no numeric part.
        /// </summary>
        public static bool TryParseNumberText(string text, out decimal result) {
            result = 0;
            if (string.IsNullOrWhiteSpace(text)) return false;

            var nf = CultureInfo.CurrentCulture.NumberFormat;
            // Normalize non-breaking spaces (used by vi-VN) as regular spaces.
            var s = text.Trim().Replace('\u00A0', ' ');
         
            // Strip leading/trailing currency symbols (e.g. "120.000 ฿", "$1,200").
            s = TrimCurrencySymbols(s);

            // Strip a multi-character currency symbol at either end.
            if (!string.IsNullOrEmpty(nf.CurrencySymbol) && nf.CurrencySymbol.Length > 1) {
                if (s.EndsWith(nf.CurrencySymbol, StringComparison.OrdinalIgnoreCase)) {
                    s = s.Substring(0, s.Length - nf.CurrencySymbol.Length).TrimEnd();
                } else if (s.StartsWith(nf.CurrencySymbol, StringComparison.OrdinalIgnoreCase)) {
                    s = s.Substring(nf.CurrencySymbol.Length).TrimStart();
                }
            }
            bool isPercent = false;
            // The value is divided by 100 after parsing, so "12.5%" in en-US gives 0.125.
            if (s.EndsWith(nf.PercentSymbol, StringComparison.Ordinal) || s.EndsWith("%", StringComparison.Ordinal)) {
                isPercent = true;
                s = s.Substring(0, s.Length - 1).TrimEnd();
            }
            // Spaces are removed anywhere in the text, so "1 200" parses as 1200.
            s = s.Replace(" ", string.Empty);
            // Text that held only symbols, such as "$" or "%", is rejected here.
            if (s.Length == 0) return false;

            var decSep = nf.NumberDecimalSeparator;
            var grpSep = nf.NumberGroupSeparator;
            // Fallback for locales whose group separator is empty or a space: guess a
            // plausible thousands character so we still accept pragmatic input.
            if (string.IsNullOrEmpty(grpSep) || grpSep == " " || grpSep == "\u00A0") {
                // For example, a culture with a "," decimal mark and a space group mark gets "."
                // as its group mark, so "1.234,5" gives 1234.5.
                grpSep = decSep == "," ? "." : ",";
            }

            // Try culture format first, then the alternative (handles pasted
            // text that was formatted under a different culture).
            bool ok = TryParseWithSeparators(s, decSep, grpSep, true, out result)
                   || TryParseWithSeparators(s, grpSep, decSep, false, out result);

            if (ok && isPercent) result = result / 100m;
            return ok;
        }

        /// <summary>
        /// Parse <paramref name="s"/> where <paramref name="dec"/> is the decimal mark
        /// and <paramref name="grp"/> the group (thousands) mark.
        /// </summary>
        private static bool TryParseWithSeparators(string s, string dec, string grp, bool allowLoneGroupAsDecimal, out decimal result) {
            result = 0;

            int decCount = CountOf(s, dec);
            int grpCount = CountOf(s, grp);

            if (decCount > 1) return false;

            // A single group mark without a decimal mark that does not form valid
            // thousands groups (e.g. "1.5") is taken as the decimal mark.
            if (decCount == 0 && grpCount == 1 && allowLoneGroupAsDecimal && !HasValidGrouping(s, grp)) {
                s = s.Replace(grp, dec);
                grpCount = 0;
                decCount = 1;
            }

            if (grpCount > 0) {
                int decPos = decCount == 1 ? s.IndexOf(dec, StringComparison.Ordinal) : s.Length;
                // A group mark at or after the decimal mark, or malformed groups, reject this
                // pass. For example, "1.234,5" fails here when "." is the decimal mark.
                if (s.IndexOf(grp, decPos, StringComparison.Ordinal) >= 0 || !HasValidGrouping(s.Substring(0, decPos), grp)) {
                    return false; // a group separator in/after the fraction, or mangled groups
                }
                s = s.Replace(grp, string.Empty);
            }
            if (decCount == 1 && dec != ".") {
                s = s.Replace(dec, ".");
            }

            // There is no AllowThousands flag, so any group mark left here fails the parse.
            // Parentheses give a negative value, so "(1200)" becomes -1200. A sign may lead or
            // trail.
            return decimal.TryParse(s,
                NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign |
                NumberStyles.AllowParentheses | NumberStyles.AllowDecimalPoint |
                NumberStyles.AllowCurrencySymbol,
                CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Check whether <paramref name="integerPart"/> has valid thousands grouping:
        /// first group 1-3 digits, subsequent groups exactly 3 (a trailing sign or
        /// closing parenthesis is tolerated on the last group).
        /// </summary>
        private static bool HasValidGrouping(string integerPart, string grp) {
            var groups = integerPart.Split(new[] { grp }, StringSplitOptions.None);
            if (groups.Length < 2) return true; // no group separator at all
            // Only digits count in the first group, so a leading sign or "(" is allowed. "(1,234)"
            // is valid; "12,34" and "1234,567" are not.
            string head = new string(groups[0].Where(char.IsDigit).ToArray());
            if (head.Length < 1 || head.Length > 3) return false;
            for (int j = 1; j < groups.Length; j++) {
                var g = groups[j];
                if (j == groups.Length - 1) g = g.TrimEnd(')', '-', '+');
                if (g.Length != 3 || !g.All(char.IsDigit)) return false;
            }
            return true;
        }

        /// <summary>
        /// Convert the given text into the expected CLR type (e.g. typeof(int),
        /// typeof(decimal), typeof(double), typeof(float)). Returns false when
        /// the text is not a valid number.
        /// </summary>
        public static bool TryConvertNumber(string text, Type targetType, out object value) {
            value = null;
            if (!TryParseNumberText(text, out var d)) return false;

            try {
                if (targetType == typeof(decimal)) value = d;
                else if (targetType == typeof(int) || targetType == typeof(long) || targetType == typeof(short) || targetType == typeof(byte)) {
                    // Integer targets round half away from zero, so "2.5" gives 3 and "-2.5" gives
                    // -3. An out-of-range value, such as 300 for byte, throws OverflowException
                    // and the method returns false.
                    value = Convert.ChangeType(Math.Round(d, 0, MidpointRounding.AwayFromZero), targetType, CultureInfo.InvariantCulture);
                } else if (targetType == typeof(float)) value = (float)d;
                else value = (double)d;
                return true;
            } catch (OverflowException) {
                return false;
            }
        }

        /// <summary>
        /// Remove the literal text before and after the {0...} placeholder of a display
        /// format. Used to recover the original numeric text after parsing a formatted
        /// value pasted back into a formattable cell (e.g. "$1,235" -> "1,235").
        /// </summary>
        private static string StripFormatAffixes(string text, string fmt) {
            // For example, "1,235 kg" with "{0:#,##0} kg" gives "1,235". Each affix is removed at
            // most once, and only if it is present.
            if (string.IsNullOrEmpty(fmt) || string.IsNullOrEmpty(text)) return text;
            int braceStart = fmt.IndexOf("{0", StringComparison.Ordinal);
            if (braceStart < 0) return text;
            int braceEnd = fmt.IndexOf('}', braceStart);
            if (braceEnd < 0) return text;

            var prefix = fmt.Substring(0, braceStart).Trim();
            var suffix = fmt.Substring(braceEnd + 1).Trim();

            var s = text.Trim();
            if (prefix.Length > 0 && s.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                s = s.Substring(prefix.Length).TrimStart();
            if (suffix.Length > 0 && s.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                s = s.Substring(0, s.Length - suffix.Length).TrimEnd();
            return s;
        }

        /// <summary>
        /// Trim leading/trailing currency symbol characters. Works with any
        /// number-like string: "120.000 ฿" -> "120.000", "$1,200" -> "1,200".
        /// </summary>
        private static string TrimCurrencySymbols(string s) {
            int start = 0, end = s.Length;
            while (start < end && (char.IsWhiteSpace(s[start]) || char.GetUnicodeCategory(s[start]) == UnicodeCategory.CurrencySymbol)) {
                start++;
            }
            while (end > start && (char.IsWhiteSpace(s[end - 1]) || char.GetUnicodeCategory(s[end - 1]) == UnicodeCategory.CurrencySymbol)) {
                end--;
            }
            return s.Substring(start, end - start);
        }

        /// <summary>
        /// Count non-overlapping (ordinal, case-sensitive) occurrences of
        /// <paramref name="part"/> inside <paramref name="s"/>.
        /// </summary>
        private static int CountOf(string s, string part) {
            int count = 0, idx = 0;
            // Callers pass non-empty marks, because an empty part would match at idx without
            // advancing.
            while ((idx = s.IndexOf(part, idx, StringComparison.Ordinal)) >= 0) { count++; idx += part.Length; }
            return count;
        }

        #region Merge Cells



        [Category("Sydara"), Description("Kiểu tự động gộp ô (cùng tên giá trị với C1FlexGrid.AllowMergingEnum: RestrictCols, RestrictRows, Nodes, Free...)")]
        public FlatMergeMode AllowMerging {
            get => allowMerging;
            set {
                allowMerging = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Thiết lập danh sách cột cho phép gộp tương tự gridRequests.WithMergeCols("Code", "SalesPic") của C1FlexGrid
        /// </summary>
        public void WithMergeColumns(params string[] cols) {
            // This only promotes the mode from None, and an explicitly chosen mode is kept.
            // Columns are only added here, never removed.
            if (allowMerging == FlatMergeMode.None) allowMerging = FlatMergeMode.RestrictCols;
            if (cols != null) {
                foreach (var col in cols) {
                    if (!string.IsNullOrEmpty(col)) mergeableColumns.Add(col);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Thiết lập danh sách dòng cho phép gộp ô theo dòng
        /// </summary>
        public void WithMergeRows(params int[] rowIndexes) {
            // This only promotes the mode from None, and an explicitly chosen mode is kept.
            if (allowMerging == FlatMergeMode.None) allowMerging = FlatMergeMode.RestrictRows;
            if (rowIndexes != null) {
                foreach (var rIdx in rowIndexes) {
                    mergeableRows.Add(rIdx);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Remove a specific row index from merge-allowed set (tương tự grid.RemoveMergeRow)
        /// </summary>
        public void RemoveMergeRow(int rowIndex) {
            mergeableRows.Remove(rowIndex);
            Invalidate();
        }

        public bool IsRowMergeable(int rowIndex) {
            if (allowMerging == FlatMergeMode.None || rowIndex < 0 || rowIndex >= Rows.Count)
                return false;

            // A listed row is mergeable in every mode except None.
            if (mergeableRows.Contains(rowIndex)) return true;

            // In these modes an empty mergeableRows set allows every row. Under RestrictCols only
            // listed rows merge.
            if (allowMerging == FlatMergeMode.Free || allowMerging == FlatMergeMode.RestrictRows || allowMerging == FlatMergeMode.RestrictAll)
                return mergeableRows.Count == 0 || mergeableRows.Contains(rowIndex);

            if (allowMerging == FlatMergeMode.Nodes)
                return Rows[rowIndex].Tag is FlatGroupRowInfo;

            return false;
        }

        public bool IsColumnMergeable(string colName) {
            if (allowMerging == FlatMergeMode.None || string.IsNullOrEmpty(colName))
                return false;

            // Free allows every column. Every other mode needs the column listed, including
            // RestrictRows and Nodes.
            if (allowMerging == FlatMergeMode.Free) return true;

            return mergeableColumns.Contains(colName);
        }

        /// <summary>
        /// Xóa toàn bộ danh sách cột cho phép gộp (ClearMerge mặc định của C1FlexGrid)
        /// </summary>
        public void ClearMergeColumns() {
            if (mergeableColumns.Count > 0) {
                mergeableColumns.Clear();
                Invalidate();
            }
        }

        /// <summary>
        /// Ghi đè hoàn toàn danh sách cột cho phép gộp: chỉ giữ lại các cột được truyền vào.
        /// Khác với WithMergeColumns (chỉ ADD thêm, không xóa), SetMergeColumns không truyền
        /// cột nào sẽ xóa hết và chuyển AllowMerging về None (như gridCols.SetMergeCols() của C1FlexGrid).
        /// </summary>
        public void SetMergeColumns(IEnumerable<string> cols) {
            mergeableColumns.Clear();

            // Blank names are dropped first, so a list holding only blank names turns merging off.
            var colsArray = cols == null ? new string[0] : cols.Where(c => !string.IsNullOrEmpty(c)).ToArray();
            if (colsArray.Length == 0) {
                AllowMerging = FlatMergeMode.None;
                return;
            }

            // Setting the field forces RestrictCols even when another mode was active, because
            // WithMergeColumns only changes the mode from None.
            allowMerging = FlatMergeMode.RestrictCols;
            WithMergeColumns(colsArray);
        }

        /// <summary>
        /// Cho phép/không cho phép gộp ở mức cột cụ thể (như gridCols.SetConfigValue("AllowMerging", AllowMergingEnum...)
        /// ở mức column của C1FlexGrid). Cột nào được cho phép sẽ được thêm vào danh sách mergeableColumns,
        /// cột bị chặn sẽ bị xóa khỏi danh sách đó. Không liên quan tới Visible của cột.
        /// </summary>
        public void SetColAllowMerging(int colIndex, bool allow) {
            // Out-of-range indices are ignored. Membership is by column Name.
            if (colIndex < 0 || colIndex >= Columns.Count) return;

            if (allow) {
                WithMergeColumns(Columns[colIndex].Name);
            } else {
                mergeableColumns.Remove(Columns[colIndex].Name);
                Invalidate();
            }
        }

        private static bool IsCellValuesEqual(object v1, object v2) {
            if (v1 == null || v1 == DBNull.Value) return v2 == null || v2 == DBNull.Value;
            if (v2 == null || v2 == DBNull.Value) return false;
            // Values compare as trimmed, case-insensitive ToString text, so 1 equals "1" and "abc
            // " equals "ABC". Null and DBNull count as equal.
            return string.Equals(v1.ToString().Trim(), v2.ToString().Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsEmptyValue(object val) {
            if (val == null || val == DBNull.Value) return true;
            string s = val.ToString();
            return string.IsNullOrWhiteSpace(s);
        }

        private bool CanMergeVertically(int row1, int row2, int col) {
            if (row1 < 0 || row2 < 0 || row1 >= Rows.Count || row2 >= Rows.Count) return false;
            // A single-row span is always valid, even for a hidden or non-mergeable column.
            if (row1 == row2) return true;
            if (col < 0 || col >= Columns.Count || !Columns[col].Visible) return false;

            bool isGroup1 = Rows[row1].Tag is FlatGroupRowInfo;
            bool isGroup2 = Rows[row2].Tag is FlatGroupRowInfo;
            // Group rows never merge vertically, either with each other or with data rows.
            if (isGroup1 != isGroup2) return false;
            if (isGroup1 && isGroup2) return false;

            if (!IsColumnMergeable(Columns[col].Name)) return false;

            object v1 = this[col, row1].Value;
            object v2 = this[col, row2].Value;

            if (!IsCellValuesEqual(v1, v2)) return false;
            // Equal blank values never merge vertically, so runs of empty cells stay separate.
            if (IsEmptyValue(v1) && IsEmptyValue(v2)) return false;

            // RestrictCols / RestrictAll: nếu một cột cho phép gộp nằm bên trái (theo DisplayIndex,
            // vì người dùng có thể đã kéo thả sắp xếp lại cột) hoặc đang ẩn mà có giá trị khác nhau
            // giữa hai dòng thì không cho gộp.
            if (allowMerging == FlatMergeMode.RestrictCols || allowMerging == FlatMergeMode.RestrictAll) {
                int col1DisplayIndex = Columns[col].DisplayIndex;
                for (int i = 0; i < Columns.Count; i++) {
                    if (i == col) continue;
                    // Visible columns at or to the right of this one in display order are skipped,
                    // but hidden mergeable columns are compared wherever they sit. With mergeable
                    // A left of B, a run in B breaks on the row where A changes, even if B's value
                    // repeats.
                    if (Columns[i].Visible && Columns[i].DisplayIndex >= col1DisplayIndex) continue;
                    if (!IsColumnMergeable(Columns[i].Name)) continue;

                    object v1_other = this[i, row1].Value;
                    object v2_other = this[i, row2].Value;
                    if (!IsCellValuesEqual(v1_other, v2_other)) return false;
                }
            }

            return true;
        }

        private bool CanMergeHorizontally(int row, int col1, int col2) {
            if (row < 0 || row >= Rows.Count) return false;
            if (col1 == col2) return true;
            if (col1 < 0 || col2 < 0 || col1 >= Columns.Count || col2 >= Columns.Count) return false;
            if (!Columns[col1].Visible || !Columns[col2].Visible) return false;

            // Horizontal merging follows only the row rules; IsColumnMergeable is not consulted.
            if (!IsRowMergeable(row)) return false;

            object v1 = this[col1, row].Value;
            object v2 = this[col2, row].Value;

            // Horizontally, a value absorbs empty cells to its right, and empty cells merge with
            // each other. An empty cell followed by a value does not merge, because
            // IsCellValuesEqual then returns false. For example, "A", "", "" on one row form one
            // span.
            if (!IsEmptyValue(v1) && IsEmptyValue(v2)) return true;
            if (IsEmptyValue(v1) && IsEmptyValue(v2)) return true;

            return IsCellValuesEqual(v1, v2);
        }

        public MergedCellRange GetMergedRange(int row, int col) {
            MergedCellRange range = new MergedCellRange { StartRow = row, EndRow = row, StartCol = col, EndCol = col };
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Columns.Count) return range;

            // Vertical spans are built only in Free, RestrictCols and RestrictAll, and only for
            // listed columns (or any column under Free).
            if (allowMerging != FlatMergeMode.None && allowMerging != FlatMergeMode.RestrictRows && allowMerging != FlatMergeMode.Nodes && IsColumnMergeable(Columns[col].Name)) {
                int r1 = row;
                while (r1 > 0 && CanMergeVertically(r1 - 1, r1, col)) r1--;
                range.StartRow = r1;

                r1 = row;
                while (r1 < Rows.Count - 1 && CanMergeVertically(r1, r1 + 1, col)) r1++;
                range.EndRow = r1;
            }

            if (IsRowMergeable(row)) {
                int c1 = col;
                // This walks outward through visible neighbours in display order.
                // AdjacentVisibleColumn returns c1 when none remains, which ends the loop.
                // StartCol and EndCol hold Columns indices, unlike FlatCellRange, which holds
                // display indices.
                for (int left = AdjacentVisibleColumn(c1, forward: false); left != c1 && CanMergeHorizontally(row, left, c1); c1 = left, left = AdjacentVisibleColumn(c1, forward: false)) { }
                range.StartCol = c1;

                c1 = col;
                for (int right = AdjacentVisibleColumn(c1, forward: true); right != c1 && CanMergeHorizontally(row, c1, right); c1 = right, right = AdjacentVisibleColumn(c1, forward: true)) { }
                range.EndCol = c1;
            }

            return range;
        }

        #endregion

        #region Cell Range Selection

        /// <summary>
        /// Bật/tắt chế độ cho phép chọn một vùng khối ô hình chữ nhật (cell range) tự do
        /// bằng cách kéo chuột nhấn giữ hoặc dùng phím Shift + click/Mũi tên, giống như
        /// chức năng CellRange/SelectRanges của C1FlexGrid.
        /// </summary>
        [DefaultValue(true), Category("Sydara"), Description("Cho phép kéo chuột hoặc dùng Shift để chọn khối ô hình chữ nhật tự do (CellRange) giống Excel / C1FlexGrid")]
        public bool AllowCellRangeSelection {
            get => allowCellRangeSelection;
            set => allowCellRangeSelection = value;
        }

        /// <summary>
        /// Vùng ô hình chữ nhật đang được chọn hiện tại (nếu có).
        /// </summary>
        [Browsable(false)]
        public FlatCellRange SelectedCellRange => currentCellRange;

        /// <summary>
        /// Xóa vùng chọn khối nếu ô (row, col) nằm ngoài vùng đó
        /// (để khối không bị kẹt lại trên màn hình).
        /// </summary>
        private void DropCellRangeIfLeft(int row, int col) {
            // Nothing is dropped while a drag selection is in progress. The stored range uses
            // display indices, so col is converted before the test.
            if (isSelectingCellRange || !currentCellRange.IsValid || row < 0 || col < 0 || col >= Columns.Count) return;

            int col1DisplayIndex = Columns[col].DisplayIndex;

            if (currentCellRange.Contains(row, col1DisplayIndex)) return;

            currentCellRange = FlatCellRange.Empty;
            rangeAnchorCell = new Point(-1, -1);
            rangeEndCell = new Point(-1, -1);
            if (isTemporaryCellSelect && this.IsHandleCreated) {
                // Restoring the row selection mode is deferred to the message queue and re-checked
                // there, because a new range may have been applied or the grid disposed by then.
                this.BeginInvoke((MethodInvoker)(() => {
                    // Nếu người dùng vẫn chưa chọn vùng nào khác thì phục hồi lại selectionMode mức dòng ban đầu
                    if (isTemporaryCellSelect && !currentCellRange.IsValid && !this.IsDisposed) {
                        SelectionMode = originalSelectionMode;
                        isTemporaryCellSelect = false;
                    }
                }));
            }
            Invalidate();
        }

        /// <summary>
        /// Xóa toàn bộ dữ liệu vùng chọn khối đang được lưu.
        /// </summary>
        public void ClearCellRangeSelection() {
            currentCellRange = FlatCellRange.Empty;
            rangeAnchorCell = new Point(-1, -1);
            rangeEndCell = new Point(-1, -1);
            // Unlike DropCellRangeIfLeft, this restores the row selection mode immediately.
            if (isTemporaryCellSelect) {
                SelectionMode = originalSelectionMode;
                isTemporaryCellSelect = false;
            }
            Invalidate();
        }

        /// <summary>
        /// Tự động chọn một khối ô hình chữ nhật bằng tọa độ dòng và cột
        /// (tương tự flexGrid.Select(row1, col1, row2, col2)).
        /// </summary>
        public void SelectCellRange(int startRow, int startCol, int endRow, int endCol) {
            // Point.X is the column and Point.Y the row, so the arguments go in (col, row) order.
            // These are Columns indices, not display positions.
            rangeAnchorCell = new Point(startCol, startRow);
            rangeEndCell = new Point(endCol, endRow);

            ApplyCellRange(rangeAnchorCell, rangeEndCell);
        }

        /// <summary>
        /// Áp dụng tạo ô chọn khối hình chữ nhật đếm từ một điểm bắt đầu và kết thúc.
        /// </summary>
        public void ApplyCellRange(Point anchor, Point end) {
            // Any negative or out-of-range point leaves the current range and selection untouched.
            if (anchor.X < 0 || anchor.Y < 0 || end.X < 0 || end.Y < 0) return;
            if (anchor.Y >= Rows.Count || end.Y >= Rows.Count || anchor.X >= Columns.Count || end.X >= Columns.Count) return;

            int c1_idx = Columns[anchor.X].DisplayIndex;
            int c2_idx = Columns[end.X].DisplayIndex;

            int minR = Math.Min(anchor.Y, end.Y); // Point: X = cột, Y = dòng
            int maxR = Math.Max(anchor.Y, end.Y);
            int minC = Math.Min(c1_idx, c2_idx);
            int maxC = Math.Max(c1_idx, c2_idx);

            // Columns are stored as display indices and rows as row indices, with anchor and end
            // kept in their original order.
            currentCellRange = new FlatCellRange(anchor.Y, c1_idx, end.Y, c2_idx);

            // The range is selected cell by cell, which needs CellSelect. The previous mode is
            // saved only when this switch happens, so repeated calls keep the first saved mode for
            // restoring.
            if (SelectionMode == DataGridViewSelectionMode.FullRowSelect) {
                originalSelectionMode = SelectionMode;
                isTemporaryCellSelect = true;
                SelectionMode = DataGridViewSelectionMode.CellSelect;
            }

            try {
                ClearSelection();
                // Only visible columns inside the display span are selected. For example, an
                // anchor at DisplayIndex 4 and an end at DisplayIndex 1 select display positions 1
                // to 4, skipping hidden columns.
                var displayList = VisibleColumnsInDisplayRange(minC, maxC);

                for (int r = minR; r <= maxR; r++) {
                    // Hidden rows and the new-row placeholder are never selected.
                    if (r < Rows.Count && Rows[r].Visible && !Rows[r].IsNewRow) {
                        foreach (DataGridViewColumn col in displayList) {
                            Rows[r].Cells[col.Index].Selected = true;
                        }
                    }
                }
            } catch (Exception ex) {
                // Selection errors are logged at Debug and swallowed, so the stored range and the
                // repaint still take effect.
                log.Debug("FlatGrid: ignored error: {0}", ex);
            }

            Invalidate();
        }

        /// <summary>
        /// Lấy danh sách các cột đang hiển thị (Visible) có DisplayIndex nằm trong dải từ left đến right.
        /// </summary>
        private List<DataGridViewColumn> VisibleColumnsInDisplayRange(int leftDisplay, int rightDisplay) {
            return Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && c.DisplayIndex >= leftDisplay && c.DisplayIndex <= rightDisplay)
                .OrderBy(c => c.DisplayIndex)
                .ToList();
        }

        /// <summary>
        /// Xác định xem một ô cụ thể có nằm bên trong vùng chọn khối đa ô hình chữ nhật tự do hiện tại hay không.
        /// </summary>
        private bool IsInCellRange(int rowIndex, int colIndex) {
            // Only ranges of more than one cell count, so a single selected cell is not treated as
            // a range.
            return currentCellRange.IsValid && currentCellRange.CellCount > 1 && colIndex >= 0 && colIndex < Columns.Count &&
                   currentCellRange.Contains(rowIndex, Columns[colIndex].DisplayIndex);
        }

        /// <summary>
        /// Returns the next (or previous) visible column after/before
        /// <paramref name="colIndex"/>, so hidden columns (ColWidth=0,
        /// Visible=false) never participate in merge/highlight detection —
        /// they would otherwise look "contiguous" in the raw Columns
        /// collection even though the user can't see them at all. Returns
        /// <paramref name="colIndex"/> when none exists, which terminates
        /// the caller's merge/highlight boundary loop.
        /// </summary>
        private int AdjacentVisibleColumn(int colIndex, bool forward) {
            if (colIndex < 0 || colIndex >= Columns.Count) return colIndex;
            var next = forward
                ? Columns.GetNextColumn(Columns[colIndex], DataGridViewElementStates.Visible, DataGridViewElementStates.None)
                : Columns.GetPreviousColumn(Columns[colIndex], DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            return next?.Index ?? colIndex;
        }

        #endregion

        /// <summary>
        /// Dòng dùng để gắn dữ liệu: ưu tiên dòng của ô combo đang chọn, nếu không thì dòng hiện tại.
        /// </summary>
        public int RowForBinding() {
            // Uu tien row dang mo editor (truoc khi chuyen hang)
            int r = SelectingComboRow;
            // The combo row wins only if it is in range and backed by a DataRow. Otherwise the
            // current row is used, or -1 when there is none.
            if (r >= 0 && r < this.Rows.Count && this.GetDataRow(r) != null) return r;

            // Mac dinh: dong hien tai
            return this.CurrentRow?.Index ?? -1;
        }

        // Private methods
        private string MakeGridComboName(string colName) {
            return "flat_cbo_" + colName;
        }

        /// <summary>
        /// Register a combo editor by LookupRegistry key.
        /// Optionally set <paramref name="onSelect"/> for click while the dropdown is open.
        /// Optionally set <paramref name="onStartEdit"/> to run before the dropdown is initialised.
        /// </summary>
        public FlatGrid RegisterComboEditor(
            string colName,
            string lookupKey,
            Action<FlatGridComboEditor> setup = null,
            Action<DataRow> onSelect = null,
            Action<FlatGridComboEditor> onStartEdit = null) {
            if (string.IsNullOrWhiteSpace(colName) || string.IsNullOrWhiteSpace(lookupKey))
                return this;

            ReplaceComboEditorRegistration(colName, new FlatGridComboItem {
                LookupRegistryKey = lookupKey,
                Setup = setup,
                OnSelect = onSelect,
                OnStartEdit = onStartEdit
            });
            ScheduleFlatComboEditorInitialization();
            return this;
        }

        /// <summary>
        /// Register a combo editor by lookup type (used when lookup is not in <see cref="Sydara.Lookups.LookupRegistry"/>).
        /// Optionally set <paramref name="onSelect"/> for click while the dropdown is open.
        /// Optionally set <paramref name="onStartEdit"/> — same semantics as the overload above.
        /// </summary>
        public FlatGrid RegisterComboEditor(
            string colName,
            Type lookupKey,
            Action<FlatGridComboEditor> setup = null,
            Action<DataRow> onSelect = null,
            Action<FlatGridComboEditor> onStartEdit = null) {
            if (string.IsNullOrWhiteSpace(colName) || lookupKey == null)
                return this;

            ReplaceComboEditorRegistration(colName, new FlatGridComboItem {
                LookupKey = lookupKey,
                Setup = setup,
                OnSelect = onSelect,
                OnStartEdit = onStartEdit
            });
            ScheduleFlatComboEditorInitialization();
            return this;
        }

        private void ReplaceComboEditorRegistration(string colName, FlatGridComboItem replacement) {
            // The active editor is hidden before the old editor is removed from Controls and
            // disposed, so activeComboEditor never refers to a disposed control.
            if (comboEditors.TryGetValue(colName, out var previous) && previous != null) {
                if (ReferenceEquals(activeComboEditor, previous.Editor)) {
                    HideActiveComboEditor();
                    activeComboEditor = null;
                }
                if (previous.Editor != null && !previous.Editor.IsDisposed) {
                    Controls.Remove(previous.Editor);
                    previous.Editor.Dispose();
                }
            }
            comboEditors[colName] = replacement;
        }

        private void ScheduleFlatComboEditorInitialization() {
            // At most one initialization pass is queued. Without a handle nothing is queued, and
            // the registration stays pending until a later call schedules a pass.
            if (comboInitScheduled || !this.IsHandleCreated || this.IsDisposed || this.Disposing) return;

            comboInitScheduled = true;
            this.BeginInvoke((MethodInvoker)InitializePendingFlatComboEditors);
        }

        private void InitializePendingFlatComboEditors() {
            // The flag is cleared first so registrations made during this pass can queue another
            // one.
            comboInitScheduled = false;
            if (this.IsDisposed || this.Disposing) return;

            var pending = comboEditors
                .Where(kv => kv.Value.Editor == null && !kv.Value.IsInitializing &&
                             (!string.IsNullOrEmpty(kv.Value.LookupRegistryKey) || kv.Value.LookupKey != null))
                .ToArray();

            foreach (var entry in pending) {
                var item = entry.Value;
                // The item is marked before the event is raised, so an overlapping pass does not
                // raise it twice.
                item.IsInitializing = true;
                InitFlatComboEditor?.Invoke(this, new FlatInitComboEditorEventArgs {
                    ColName = entry.Key,
                    LookupKey = item.LookupKey,
                    LookupRegistryKey = item.LookupRegistryKey,
                    Setup = item.Setup,
                    OnSelect = item.OnSelect,
                    OnStartEdit = item.OnStartEdit,
                    PendingEditor = item
                });
            }
        }

        /// <summary>
        /// This is async void, so every exception must be caught here because none reaches the
        /// caller. After the await the code resumes on the captured synchronization context, and
        /// the disposal checks cover a grid closed in the meantime.
        /// </summary>
        private async void DoInitFlatComboEditor(object sender, FlatInitComboEditorEventArgs e) {
            try {
                SydaraLookup lookup = null;
                await TalriRo.Utils.Run(() => {
                    lookup = !string.IsNullOrEmpty(e.LookupRegistryKey)
                        ? Sydara.Lookups.LookupRegistry.Create(e.LookupRegistryKey)
                        : Sydara.Lookups.LookupRegistry.Create(e.LookupKey);
                });

                if (lookup == null || this.IsDisposed || this.Disposing) return;

                // If the registration was replaced while the lookup was being created, this result
                // is stale. It is dropped so the newer item keeps its own initialization.
                if (!comboEditors.TryGetValue(e.ColName, out var currentItem) || !ReferenceEquals(currentItem, e.PendingEditor)) return;

                // A caller-supplied start action replaces the lookup's own; the two are not
                // combined.
                var userOnStartEdit = e.OnStartEdit;
                var lookupStartEdit = lookup.OnFlatGridStartEdit;
                Action<FlatGridComboEditor> onStartEdit = userOnStartEdit != null
                    ? userOnStartEdit
                    : lookupStartEdit;

                FlatGridComboEditor createdEditor = null;
                // These values are copied before RegisterComboGrid because that call replaces the
                // comboEditors entry with a new FlatGridComboItem. After it, the pending-open
                // state on currentItem can no longer be reached through the dictionary.
                var replayPendingOpen = currentItem.HasPendingOpen;
                var pendingRowIndex = currentItem.PendingRowIndex;
                var pendingColIndex = currentItem.PendingColIndex;
                var pendingOpenDropdown = currentItem.PendingOpenDropdown;
                var pendingInitialKeyChar = currentItem.PendingInitialKeyChar;
                var pendingClearOnShow = currentItem.PendingClearOnShow;

                RegisterComboGrid(e.ColName, editor => {
                    createdEditor = editor;
                    editor.Lookup = lookup;
                    e.Setup?.Invoke(editor);
                }, onStartEdit, e.OnSelect);

                if (createdEditor != null && lookup.OnFlatGridKeyDown != null) {
                    WithKeyDownAction(e.ColName, ke => lookup.OnFlatGridKeyDown(createdEditor, ke));
                }

                if (createdEditor != null && replayPendingOpen) {
                    // The open is replayed on a later message, and only if the current cell is
                    // still the one the user tried to open.
                    BeginInvoke((MethodInvoker)(() => {
                        if (this.IsDisposed || CurrentCell == null) return;
                        if (CurrentCell.RowIndex != pendingRowIndex || CurrentCell.ColumnIndex != pendingColIndex) return;

                        ShowComboEditorForCell(pendingRowIndex, pendingColIndex,
                            pendingOpenDropdown, pendingInitialKeyChar, pendingClearOnShow);
                    }));
                }
            } catch (Exception ex) {
                log.Error("DoInitFlatComboEditor error: {0}", ex);
            } finally {
                // After a successful RegisterComboGrid the entry is a different object. So this
                // resets the flag only when the original item is still registered with no editor
                // (null lookup, exception or early return), and a later pass can then pick it up
                // again.
                if (comboEditors.TryGetValue(e.ColName, out var current) && ReferenceEquals(current, e.PendingEditor) && current.Editor == null) {
                    current.IsInitializing = false;
                }
            }
        }

        public FlatGridComboEditor RegisterComboGrid(string colName, Action<FlatGridComboEditor> action,
                                                     Action<FlatGridComboEditor> onStartEdit = null, Action<DataRow> onSelect = null) {
            if (string.IsNullOrWhiteSpace(colName)) return null;

            var repoName = MakeGridComboName(colName);
            FlatGridComboEditor editor = null;

            // An existing undisposed editor is reused; otherwise a hidden child editor is created.
            if (comboEditors.TryGetValue(colName, out var existing) && existing.Editor != null && !existing.Editor.IsDisposed) {
                editor = existing.Editor;
            } else {
                editor = new FlatGridComboEditor { Name = repoName, Visible = false, CurrentFlatGrid = this };
                Controls.Add(editor);
            }

            // The whole entry is replaced: lookup keys, Setup and any pending-open state of the
            // previous item are not carried over.
            comboEditors[colName] = new FlatGridComboItem {
                Editor = editor,
                OnStartEdit = onStartEdit,
                OnSelect = onSelect
            };

            // Mặc định: chọn dòng combo trên danh sách sẽ ghi giá trị ValueField vào EditorText.
            if (onSelect == null) {
                // This is assigned before action runs, so setup may override it. The lambda reads
                // ValueField when a row is picked, so a ValueField set during setup still applies.
                editor.OnSelectedItem = dr => EditorText = CoreCols.GetString(editor.ValueField, dr);
            }

            action?.Invoke(editor);

            // An explicit onSelect is applied after setup, so it wins over any handler that setup
            // assigned.
            if (onSelect != null)
                editor.OnSelectedItem = onSelect;

            return editor;
        }

        /// <summary>
        /// Gán hành động bắt đầu sửa giá trị cho một ô
        /// </summary>
        public FlatGrid WithStartAction(string col, Action<FlatGridComboEditor> action) {
            // Columns not yet registered are ignored. An initialization already in flight
            // registers the start action that was captured when its event was raised.
            if (!string.IsNullOrEmpty(col) && comboEditors.TryGetValue(col, out var item)) {
                item.OnStartEdit = action;
            }
            return this;
        }
    }
}
