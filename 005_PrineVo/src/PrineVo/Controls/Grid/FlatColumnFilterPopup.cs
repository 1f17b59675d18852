/*
 * Shows a borderless popup for one grid column where the user picks which distinct values to keep,
 * sorts the column, or applies a type-based quick filter, then hands the result to the grid. The
 * constructor first picks a category (numeric, date or text) from the DataTable column type, the
 * grid column's value type or its format string; then it builds the controls, whose captions and
 * quick-filter options depend on that category; then it loads the distinct values. The set
 * currentSelectedValues is the shared state: check-box clicks, select-all and quick filters write
 * it, PopulateCheckList redraws the search-filtered list from it, and Apply passes it to
 * grid.SetColumnFilter. Two flags stop programmatic check changes from feeding back into that set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls.Grid
{
    public class FlatColumnFilterPopup : Form
    {
        private readonly FlatGrid grid;
        private readonly DataGridViewColumn column;
        private readonly string colName;

        private System.Windows.Forms.Panel pnlHeader;
        private Label lblTitle;

        // Sorting & Quick Filter elements
        private System.Windows.Forms.Panel pnlQuickActions;
        private Button btnSortAsc;
        private Button btnSortDesc;
        private Label lblQuickFilter;
        private ComboBox cboQuickFilter;

        private TextBox txtSearch;
        private System.Windows.Forms.Panel pnlMiddle;
        private CheckBox chkSelectAll;

        /// <summary>
        /// Checked list that repaints the whole popup whenever a scroll, wheel or key message
        /// actually moves its first visible row.
        /// </summary>
        private sealed class FilterValueList : CheckedListBox
        {
            private const int WM_VSCROLL = 0x115;
            private const int WM_MOUSEWHEEL = 0x20A;
            private const int WM_KEYDOWN = 0x100;

            protected override void WndProc(ref Message m)
            {
                // TopIndex is captured only for the three scroll-related messages and only once a
                // handle exists; -1 marks every other message so no repaint follows it.
                int oldTop = (m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL || m.Msg == WM_KEYDOWN) && IsHandleCreated
                    ? TopIndex
                    : -1;

                base.WndProc(ref m);

                // Comparing with the captured TopIndex means a wheel or key press that leaves the
                // view in place causes no extra repaint.
                if (oldTop >= 0 && !IsDisposed && IsHandleCreated && TopIndex != oldTop)
                    RepaintAfterScroll();
            }

            private void RepaintAfterScroll()
            {
                Form f = FindForm();
                if (f != null)
                    f.Invalidate(invalidateChildren: true);
                else
                    Invalidate();
            }

            /// <summary>
            /// A new Font instance with the same family, size and style is assigned so the control
            /// goes through a font change after a DPI change. The old font is disposed only after
            /// the swap, so the list never holds a disposed font.
            /// </summary>
            protected override void OnDpiChangedAfterParent(EventArgs e)
            {
                base.OnDpiChangedAfterParent(e);
                Font oldFont = Font;
                Font = new Font(oldFont.FontFamily, oldFont.Size, oldFont.Style);
                oldFont.Dispose();
                Invalidate();
            }
        }

        private FilterValueList clbValues;
        private LinkLabel lnkAdvancedFilter;
        private System.Windows.Forms.Panel pnlButtons;
        private Button btnApply;
        private Button btnClear;
        private Button btnCancel;

        /// <summary>
        /// Trimmed text of every distinct cell value, with blanks shown as "(Trống)", in display
        /// order; quick filters and the select-all count always work on this full list, not the
        /// searched subset.
        /// </summary>
        private List<string> allDistinctValues = new List<string>();
        /// <summary>
        /// Values currently chosen, compared case-insensitively; it keeps values hidden by the
        /// search box, so clearing the search shows them with their earlier check state.
        /// </summary>
        private HashSet<string> currentSelectedValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private ColumnTypeCategory colCategory = ColumnTypeCategory.String;

        private enum ColumnTypeCategory { String, Numeric, DateTime }

        /// <summary>
        /// The call order matters: InitializeComponent reads colCategory for button captions and
        /// quick-filter options, and LoadDistinctValues needs txtSearch and clbValues to exist.
        /// </summary>
        public FlatColumnFilterPopup(FlatGrid grid, DataGridViewColumn column)
        {
            this.grid = grid;
            this.column = column;
            this.colName = column.Name;

            DetectColumnCategory();
            InitializeComponent();
            LoadDistinctValues();
        }

        /// <summary>
        /// The bound DataTable column type wins over the grid column's ValueType; Nullable&lt;T&gt;
        /// is unwrapped, so int? counts as numeric.
        /// </summary>
        private void DetectColumnCategory()
        {
            DataTable table = grid.Table;
            Type colType = null;

            if (table != null && table.Columns.Contains(colName))
            {
                colType = table.Columns[colName].DataType;
            }
            else if (column.ValueType != null)
            {
                colType = column.ValueType;
            }

            if (colType != null)
            {
                Type nonNullableType = Nullable.GetUnderlyingType(colType) ?? colType;
                if (nonNullableType == typeof(decimal) || nonNullableType == typeof(double) ||
                    nonNullableType == typeof(int) || nonNullableType == typeof(long) ||
                    nonNullableType == typeof(float) || nonNullableType == typeof(short))
                {
                    colCategory = ColumnTypeCategory.Numeric;
                    return;
                }
                else if (nonNullableType == typeof(DateTime))
                {
                    colCategory = ColumnTypeCategory.DateTime;
                    return;
                }
            }

            // With no usable type, the format string decides and numeric markers are checked
            // first. Example: "N2" is numeric, and "dd/MM/yyyy" has none of '#', 'N', 'C' or '0'
            // but has 'd', so it is a date.
            string format = column.DefaultCellStyle?.Format ?? "";
            if (format.Contains("#") || format.Contains("N") || format.Contains("C") || format.Contains("0"))
            {
                colCategory = ColumnTypeCategory.Numeric;
            }
            else if (format.Contains("d") || format.Contains("M") || format.Contains("y"))
            {
                colCategory = ColumnTypeCategory.DateTime;
            }
            else
            {
                colCategory = ColumnTypeCategory.String;
            }
        }

        /// <summary>
        /// Docked children are laid out in reverse order of adding, so pnlButtons (added last)
        /// takes the bottom edge first, then the header, quick-action and middle panels stack
        /// downward, and clbValues, added first with Fill, gets the space left over. The sort
        /// buttons call grid.Sort only when AllowUserSort is set but close the popup either way,
        /// and the Deactivate handler closes the popup as soon as it loses focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.White;
            this.Size = new Size(280, 440);
            this.Padding = new Padding(1);
            this.KeyPreview = true;

            Color themeColor = grid != null ? grid.ThemeColor : Color.FromArgb(0, 122, 204);

            // 1. Header
            pnlHeader = new System.Windows.Forms.Panel { Dock = DockStyle.Top, Height = 36, BackColor = Color.FromArgb(248, 250, 252), Padding = new Padding(10, 8, 10, 4) };
            lblTitle = new Label
            {
                Text = $"Lọc: {column.HeaderText}",
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                AutoEllipsis = true
            };
            pnlHeader.Controls.Add(lblTitle);

            // 2. Quick Actions (Sorting & Smart Quick Filters)
            pnlQuickActions = new System.Windows.Forms.Panel { Dock = DockStyle.Top, Height = 100, BackColor = Color.FromArgb(250, 250, 252), Padding = new Padding(8, 4, 8, 6) };

            btnSortAsc = new Button
            {
                Text = colCategory == ColumnTypeCategory.Numeric ? "▲ Tăng dần (0 → 9)" :
                       colCategory == ColumnTypeCategory.DateTime ? "▲ Cũ → Mới" : "▲ A → Z",
                Location = new Point(8, 4),
                Size = new Size(128, 26),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.White,
                ForeColor = Color.FromArgb(51, 65, 85),
                Font = new Font("Segoe UI", 8.25f),
                Cursor = Cursors.Hand
            };
            btnSortAsc.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnSortAsc.Click += (s, e) =>
            {
                if (grid.AllowUserSort)
                    grid.Sort(column, System.ComponentModel.ListSortDirection.Ascending);
                Close();
            };

            btnSortDesc = new Button
            {
                Text = colCategory == ColumnTypeCategory.Numeric ? "▼ Giảm dần (9 → 0)" :
                       colCategory == ColumnTypeCategory.DateTime ? "▼ Mới → Cũ" : "▼ Z → A",
                Location = new Point(142, 4),
                Size = new Size(128, 26),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.White,
                ForeColor = Color.FromArgb(51, 65, 85),
                Font = new Font("Segoe UI", 8.25f),
                Cursor = Cursors.Hand
            };
            btnSortDesc.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnSortDesc.Click += (s, e) =>
            {
                if (grid.AllowUserSort)
                    grid.Sort(column, System.ComponentModel.ListSortDirection.Descending);
                Close();
            };

            lblQuickFilter = new Label
            {
                Text = "⚡ Bộ lọc nhanh:",
                Location = new Point(8, 36),
                Size = new Size(260, 18),
                Font = new Font("Segoe UI", 8.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(71, 85, 105)
            };

            cboQuickFilter = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(8, 56),
                Size = new Size(262, 24),
                Font = new Font("Segoe UI", 8.5f),
                BackColor = Color.White
            };

            // Smart quick filters based on type
            PopulateQuickFilterOptions();
            cboQuickFilter.SelectedIndexChanged += CboQuickFilter_SelectedIndexChanged;

            pnlQuickActions.Controls.Add(btnSortAsc);
            pnlQuickActions.Controls.Add(btnSortDesc);
            pnlQuickActions.Controls.Add(lblQuickFilter);
            pnlQuickActions.Controls.Add(cboQuickFilter);

            // 3. Middle (Search & Select All)
            pnlMiddle = new System.Windows.Forms.Panel { Dock = DockStyle.Top, Height = 60, BackColor = Color.FromArgb(241, 245, 249), Padding = new Padding(8, 6, 8, 4) };

            txtSearch = new TextBox
            {
                Dock = DockStyle.Top,
                Height = 24,
                Font = new Font("Segoe UI", 9f),
                Text = string.Empty
            };
            txtSearch.TextChanged += TxtSearch_TextChanged;

            chkSelectAll = new CheckBox
            {
                Text = "(Chọn tất cả)",
                Dock = DockStyle.Bottom,
                Height = 24,
                Font = new Font("Segoe UI", 8.75f, FontStyle.Bold),
                ForeColor = Color.FromArgb(51, 65, 85),
                Checked = true
            };
            chkSelectAll.CheckedChanged += ChkSelectAll_CheckedChanged;

            pnlMiddle.Controls.Add(chkSelectAll);
            pnlMiddle.Controls.Add(txtSearch);

            // 4. Buttons
            pnlButtons = new System.Windows.Forms.Panel { Dock = DockStyle.Bottom, Height = 68, BackColor = Color.FromArgb(248, 250, 252), Padding = new Padding(8, 4, 8, 6) };

            lnkAdvancedFilter = new LinkLabel
            {
                Text = "⚙️ Bộ lọc nâng cao (Advance Filter)...",
                Dock = DockStyle.Top,
                Height = 22,
                Font = new Font("Segoe UI", 8.5f, FontStyle.Regular),
                LinkColor = themeColor,
                ActiveLinkColor = themeColor,
                VisitedLinkColor = themeColor,
                Cursor = Cursors.Hand
            };
            lnkAdvancedFilter.LinkClicked += LnkAdvancedFilter_LinkClicked;

            System.Windows.Forms.Panel pnlActionButtons = new System.Windows.Forms.Panel { Dock = DockStyle.Bottom, Height = 32 };

            btnApply = new Button
            {
                Text = "Áp dụng",
                Width = 80,
                Dock = DockStyle.Right,
                BackColor = themeColor,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 8.5f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnApply.FlatAppearance.BorderSize = 0;
            btnApply.Click += BtnApply_Click;

            btnClear = new Button
            {
                Text = "Xóa lọc",
                Width = 68,
                Dock = DockStyle.Right,
                BackColor = Color.White,
                ForeColor = Color.FromArgb(71, 85, 105),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 8.5f),
                Cursor = Cursors.Hand
            };
            btnClear.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnClear.Click += BtnClear_Click;

            btnCancel = new Button
            {
                Text = "Đóng",
                Width = 60,
                Dock = DockStyle.Left,
                BackColor = Color.White,
                ForeColor = Color.FromArgb(100, 116, 139),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 8.5f),
                Cursor = Cursors.Hand
            };
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnCancel.Click += (s, e) => Close();

            pnlActionButtons.Controls.Add(btnCancel);
            pnlActionButtons.Controls.Add(btnClear);
            pnlActionButtons.Controls.Add(btnApply);

            pnlButtons.Controls.Add(lnkAdvancedFilter);
            pnlButtons.Controls.Add(pnlActionButtons);

            // 5. Values List
            clbValues = new FilterValueList
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                Font = new Font("Segoe UI", 9f),
                ForeColor = Color.FromArgb(15, 23, 42),
                CheckOnClick = true,
                IntegralHeight = false
            };
            clbValues.ItemCheck += ClbValues_ItemCheck;

            this.Controls.Add(clbValues);
            this.Controls.Add(pnlMiddle);
            this.Controls.Add(pnlQuickActions);
            this.Controls.Add(pnlHeader);
            this.Controls.Add(pnlButtons);

            this.Deactivate += (s, e) => Close();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// SelectedIndex is set to 0 before the SelectedIndexChanged handler is attached, so
        /// filling the list does not run a quick filter.
        /// </summary>
        private void PopulateQuickFilterOptions()
        {
            cboQuickFilter.Items.Clear();
            cboQuickFilter.Items.Add("-- Chọn bộ lọc nhanh --");

            if (colCategory == ColumnTypeCategory.Numeric)
            {
                cboQuickFilter.Items.Add("Số dương (> 0)");
                cboQuickFilter.Items.Add("Bằng không (= 0)");
                cboQuickFilter.Items.Add("Số âm (< 0)");
                cboQuickFilter.Items.Add("Top 10 giá trị lớn nhất");
                cboQuickFilter.Items.Add("Lớn hơn trung bình");
                cboQuickFilter.Items.Add("Nhỏ hơn trung bình");
            }
            else if (colCategory == ColumnTypeCategory.DateTime)
            {
                cboQuickFilter.Items.Add("Hôm nay");
                cboQuickFilter.Items.Add("Hôm qua");
                cboQuickFilter.Items.Add("7 ngày gần đây");
                cboQuickFilter.Items.Add("Tháng này");
                cboQuickFilter.Items.Add("Tháng trước");
                cboQuickFilter.Items.Add("Năm này");
            }
            else
            {
                cboQuickFilter.Items.Add("Có dữ liệu (Không rỗng)");
                cboQuickFilter.Items.Add("Chưa có dữ liệu (Rỗng)");
            }

            cboQuickFilter.SelectedIndex = 0;
        }

        /// <summary>
        /// Index 0 is the prompt entry, which is also what ResetQuickFilterChoice selects, so that
        /// reset does nothing here.
        /// </summary>
        private void CboQuickFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboQuickFilter.SelectedIndex <= 0)
                return;

            string choice = cboQuickFilter.SelectedItem.ToString();
            // A quick filter replaces the whole selection instead of adding to it, and it is
            // computed over all distinct values whatever the search text is.
            var selectedSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            if (colCategory == ColumnTypeCategory.Numeric)
            {
                // Numeric smart filters
                var numericList = new List<Tuple<string, decimal>>();
                foreach (var val in allDistinctValues)
                {
                    if (val == "(Trống)") continue;
                    // If a value does not parse as it stands, commas, periods and spaces are
                    // stripped and it is parsed again. Example: "1 234" fails first, becomes
                    // "1234" and is read as 1234.
                    string cleanVal = val.Replace(",", "").Replace(".", "").Replace(" ", "");
                    decimal dec;
                    if (decimal.TryParse(val, out dec) || decimal.TryParse(cleanVal, out dec))
                    {
                        numericList.Add(new Tuple<string, decimal>(val, dec));
                    }
                }

                if (choice == "Số dương (> 0)")
                {
                    foreach (var item in numericList) if (item.Item2 > 0) selectedSet.Add(item.Item1);
                }
                else if (choice == "Bằng không (= 0)")
                {
                    foreach (var item in numericList) if (item.Item2 == 0) selectedSet.Add(item.Item1);
                }
                else if (choice == "Số âm (< 0)")
                {
                    foreach (var item in numericList) if (item.Item2 < 0) selectedSet.Add(item.Item1);
                }
                else if (choice == "Top 10 giá trị lớn nhất")
                {
                    // Distinct strings are ranked by their parsed number, so at most 10 entries
                    // are chosen even when several strings parse to the same number.
                    var top10 = numericList.OrderByDescending(p => p.Item2).Take(10);
                    foreach (var item in top10) selectedSet.Add(item.Item1);
                }
                else if (choice == "Lớn hơn trung bình" && numericList.Count > 0)
                {
                    decimal avg = numericList.Average(p => p.Item2);
                    foreach (var item in numericList) if (item.Item2 > avg) selectedSet.Add(item.Item1);
                }
                else if (choice == "Nhỏ hơn trung bình" && numericList.Count > 0)
                {
                    decimal avg = numericList.Average(p => p.Item2);
                    foreach (var item in numericList) if (item.Item2 < avg) selectedSet.Add(item.Item1);
                }
            }
            else if (colCategory == ColumnTypeCategory.DateTime)
            {
                // Date smart filters
                DateTime today = DateTime.Today;
                var dateList = new List<Tuple<string, DateTime>>();
                foreach (var val in allDistinctValues)
                {
                    if (val == "(Trống)") continue;
                    DateTime dt;
                    // Values are parsed with the current culture and reduced to their date part,
                    // so times are ignored; unparsable values are never selected.
                    if (DateTime.TryParse(val, out dt))
                    {
                        dateList.Add(new Tuple<string, DateTime>(val, dt.Date));
                    }
                }

                if (choice == "Hôm nay")
                {
                    foreach (var item in dateList) if (item.Item2 == today) selectedSet.Add(item.Item1);
                }
                else if (choice == "Hôm qua")
                {
                    DateTime yesterday = today.AddDays(-1);
                    foreach (var item in dateList) if (item.Item2 == yesterday) selectedSet.Add(item.Item1);
                }
                else if (choice == "7 ngày gần đây")
                {
                    // Both ends are inclusive, which covers eight calendar days. Example: today
                    // the 15th selects the 8th through the 15th.
                    DateTime sevenDaysAgo = today.AddDays(-7);
                    foreach (var item in dateList) if (item.Item2 >= sevenDaysAgo && item.Item2 <= today) selectedSet.Add(item.Item1);
                }
                else if (choice == "Tháng này")
                {
                    foreach (var item in dateList) if (item.Item2.Month == today.Month && item.Item2.Year == today.Year) selectedSet.Add(item.Item1);
                }
                else if (choice == "Tháng trước")
                {
                    // AddMonths keeps the year right across January: in January 2024 this selects
                    // December 2023.
                    DateTime lastMonth = today.AddMonths(-1);
                    foreach (var item in dateList) if (item.Item2.Month == lastMonth.Month && item.Item2.Year == lastMonth.Year) selectedSet.Add(item.Item1);
                }
                else if (choice == "Năm này")
                {
                    foreach (var item in dateList) if (item.Item2.Year == today.Year) selectedSet.Add(item.Item1);
                }
            }
            else
            {
                // String smart filters
                if (choice == "Có dữ liệu (Không rỗng)")
                {
                    foreach (var val in allDistinctValues)
                    {
                        // Text values are already trimmed, so an empty-string value is excluded
                        // here along with the blank placeholder.
                        if (val != "(Trống)" && !string.IsNullOrWhiteSpace(val))
                            selectedSet.Add(val);
                    }
                }
                else if (choice == "Chưa có dữ liệu (Rỗng)")
                {
                    // Only the placeholder counts as empty; a cell holding an empty string is not
                    // selected by this choice.
                    if (allDistinctValues.Contains("(Trống)"))
                        selectedSet.Add("(Trống)");
                }
            }

            currentSelectedValues = selectedSet;
            PopulateCheckList(txtSearch.Text);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            // Enter applies the filter unless the search box has focus, so pressing Enter while
            // typing a search does not close the popup.
            if (keyData == Keys.Return && !txtSearch.Focused)
            {
                BtnApply_Click(null, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void LnkAdvancedFilter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The popup closes before the advanced dialog opens, so the two forms are never open
            // together.
            this.Close();
            grid.ShowAdvancedFilterDialog(colName);
        }

        /// <summary>
        /// The form has no border style, so a one-pixel frame is drawn by hand; the form's Padding
        /// of 1 keeps docked children off that line.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen p = new Pen(Color.FromArgb(164, 198, 237), 1.0f))
            {
                e.Graphics.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
            }
        }

        private void LoadDistinctValues()
        {
            allDistinctValues.Clear();

            DataTable table = grid.Table;
            if (table != null && table.Columns.Contains(colName))
            {
                var uniqueSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var sortKeys = new Dictionary<string, IComparable>(StringComparer.OrdinalIgnoreCase);

                bool typedSort = FlatGrid.IsNumericType(table.Columns[colName].DataType)
                                 || table.Columns[colName].DataType == typeof(DateTime);

                foreach (DataRow r in table.Rows)
                {
                    // Reading a field of a deleted DataRow throws, so those rows are skipped
                    // before r[colName] is read.
                    if (r.RowState == DataRowState.Deleted)
                        continue;
                    object val = r[colName];
                    string s = val == null || val == DBNull.Value ? "(Trống)" : val.ToString().Trim();
                    // A sort key is stored only for the first row that produces each string, and
                    // never for the blank placeholder.
                    if (uniqueSet.Add(s) && typedSort && val is IComparable ic && !(val is DBNull))
                        sortKeys[s] = ic;
                }

                // In typed order, entries without a key (the placeholder) come first, then values
                // by their real type, then by text. Example: 9, 10, 100 stay in numeric order,
                // where a text sort would give "10", "100", "9".
                allDistinctValues = typedSort
                    ? uniqueSet.OrderBy(x => sortKeys.ContainsKey(x) ? 1 : 0)
                        .ThenBy(x => sortKeys.ContainsKey(x) ? sortKeys[x] : null)
                        .ThenBy(x => x)
                        .ToList()
                    : uniqueSet.OrderBy(x => x).ToList();
            }
            else
            {
                var uniqueSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // With no bound column, values come from the grid rows, skipping the new-row
                // placeholder, and are always sorted as text.
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (row.IsNewRow) continue;
                    object val = row.Cells[colName].Value;
                    uniqueSet.Add(val == null || val == DBNull.Value ? "(Trống)" : val.ToString().Trim());
                }
                allDistinctValues = uniqueSet.OrderBy(x => x).ToList();
            }

            var existing = grid.GetColumnFilterValues(colName);
            // An existing non-empty filter on the grid restores the earlier selection; otherwise
            // every value starts checked.
            if (existing != null && existing.Count > 0)
            {
                currentSelectedValues = new HashSet<string>(existing, StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                currentSelectedValues = new HashSet<string>(allDistinctValues, StringComparer.OrdinalIgnoreCase);
            }

            PopulateCheckList(txtSearch.Text);
        }

        /// <summary>
        /// Whitespace-only text counts as no search, matching the trimmed match in
        /// PopulateCheckList.
        /// </summary>
        private bool IsSearching => !string.IsNullOrWhiteSpace(txtSearch.Text);

        private void PopulateCheckList(string filterText)
        {
            // The flag makes ClbValues_ItemCheck ignore checks made while items are added, so
            // rebuilding the list never changes the selection.
            isUpdatingItems = true;
            try
            {
                clbValues.BeginUpdate();
                clbValues.Items.Clear();

                string searchLower = (filterText ?? string.Empty).Trim().ToLowerInvariant();
                foreach (var v in allDistinctValues)
                {
                    // Matching is a case-insensitive substring test on the trimmed search text; an
                    // empty search lists every value.
                    if (string.IsNullOrEmpty(searchLower) || v.ToLowerInvariant().Contains(searchLower))
                    {
                        bool isChecked = currentSelectedValues.Contains(v);
                        clbValues.Items.Add(v, isChecked);
                    }
                }
                clbValues.EndUpdate();
            }
            finally
            {
                isUpdatingItems = false;
            }

            // The select-all caption shows the total value count when there is no search and the
            // number of matching entries during a search.
            chkSelectAll.Text = string.IsNullOrWhiteSpace(filterText)
                ? $"(Chọn tất cả - {allDistinctValues.Count})"
                : $"(Chọn tất cả kết quả tìm - {clbValues.Items.Count})";
            UpdateSelectAllState();
        }

        private bool isUpdatingItems = false;
        private bool updatingSelectAll = false;

        /// <summary>
        /// An empty list gives Unchecked, because the Checked branch needs at least one item.
        /// </summary>
        private void UpdateSelectAllState()
        {
            // Setting CheckState can raise CheckedChanged; the flag keeps
            // ChkSelectAll_CheckedChanged from rechecking every item in response.
            updatingSelectAll = true;
            try
            {
                int checkedCount = clbValues.CheckedItems.Count;
                if (checkedCount == clbValues.Items.Count && clbValues.Items.Count > 0)
                {
                    chkSelectAll.CheckState = CheckState.Checked;
                }
                else if (checkedCount == 0)
                {
                    chkSelectAll.CheckState = CheckState.Unchecked;
                }
                else
                {
                    chkSelectAll.CheckState = CheckState.Indeterminate;
                }
            }
            finally
            {
                updatingSelectAll = false;
            }
        }

        /// <summary>
        /// Only the entries currently visible change, so values hidden by the search keep their
        /// selection state.
        /// </summary>
        private void ChkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            if (updatingSelectAll)
                return;

            // Select/Deselect all visible items
            isUpdatingItems = true;
            clbValues.BeginUpdate();
            try
            {
                bool isChecked = chkSelectAll.Checked;
                for (int i = 0; i < clbValues.Items.Count; i++)
                {
                    clbValues.SetItemChecked(i, isChecked);
                    string val = clbValues.Items[i].ToString();
                    if (isChecked)
                    {
                        currentSelectedValues.Add(val);
                    }
                    else
                    {
                        currentSelectedValues.Remove(val);
                    }
                }
            }
            finally
            {
                clbValues.EndUpdate();
                isUpdatingItems = false;
            }

            // A manual change of the selection puts the quick-filter box back on its prompt, so
            // Apply no longer treats an empty set as a quick-filter result.
            ResetQuickFilterChoice();
        }

        private void ResetQuickFilterChoice()
        {
            if (cboQuickFilter != null && cboQuickFilter.SelectedIndex > 0)
            {
                cboQuickFilter.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes, so the set is updated from e.NewValue,
        /// and the select-all refresh is posted with BeginInvoke to run after CheckedItems reflects
        /// the click.
        /// </summary>
        private void ClbValues_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (isUpdatingItems || updatingSelectAll)
                return;

            ResetQuickFilterChoice();

            if (e.Index >= 0 && e.Index < clbValues.Items.Count)
            {
                string val = clbValues.Items[e.Index].ToString();
                if (e.NewValue == CheckState.Checked)
                {
                    currentSelectedValues.Add(val);
                }
                else
                {
                    currentSelectedValues.Remove(val);
                }
            }

            if (IsHandleCreated)
                BeginInvoke((MethodInvoker)(() => UpdateSelectAllState()));
            else
                UpdateSelectAllState();
        }

        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            PopulateCheckList(txtSearch.Text);
        }

        private void BtnApply_Click(object sender, EventArgs e)
        {
            // During a search, only the checked entries that are visible are applied; selected
            // values hidden by the search are dropped from the filter.
            if (IsSearching)
            {
                var chosenString = clbValues.CheckedItems.Cast<object>().Select(x => x.ToString()).ToList();
                if (chosenString.Count == 0)
                {
                    System.Media.SystemSounds.Beep.Play();
                }
                else
                {
                    grid.SetColumnFilter(colName, chosenString);
                    Close();
                }
            }
            else
            {
                if (currentSelectedValues.Count == 0)
                {
                    // An empty set from a quick filter that matched nothing is sent as a one-item
                    // list holding a marker prefixed with a control character, rather than the
                    // null that Clear and the all-selected case send; an empty manual selection
                    // only beeps.
                    if (cboQuickFilter.SelectedIndex > 0)
                    {
                        grid.SetColumnFilter(colName, new List<string> { "\x01" + "NoMatch" });
                        Close();
                    }
                    else
                    {
                        System.Media.SystemSounds.Beep.Play();
                    }
                    return;
                }

                // Selecting every distinct value removes the filter instead of storing a list that
                // names all of them.
                if (currentSelectedValues.IsSupersetOf(allDistinctValues))
                {
                    grid.SetColumnFilter(colName, (List<string>)null);
                }
                else
                {
                    grid.SetColumnFilter(colName, currentSelectedValues.ToList());
                }

                Close();
            }
        }

        /// <summary>
        /// Removes this column's filter whatever is checked in the list.
        /// </summary>
        private void BtnClear_Click(object sender, EventArgs e)
        {
            grid.SetColumnFilter(colName, (List<string>)null);
            Close();
        }
    }
}
