using TalriRo;
using PrineVo.Controls.Grid;
using C1.Win.C1FlexGrid;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        void DrawSelectedRowEdges(DataGridViewCellPaintingEventArgs e)
        {
            Color edgeColor = SelectedRowBorderColor;
            // An empty SelectedRowBorderColor turns edge drawing off.
            if (edgeColor.IsEmpty) return;

            // Only the outer edges of a run of consecutive selected rows are drawn, so a run looks
            // like one outlined block.
            bool aboveSelected = e.RowIndex > 0 && IsCellSelectedNoUnshare(e.RowIndex - 1, e.ColumnIndex);
            bool belowSelected = e.RowIndex + 1 < Rows.Count && IsCellSelectedNoUnshare(e.RowIndex + 1, e.ColumnIndex);

            // Row nằm giữa một dải dòng liên tiếp → không cần vẽ viền
            if (aboveSelected && belowSelected) return;

            using (Pen pen = new Pen(edgeColor, 1f))
            {
                Rectangle b = e.CellBounds;
                if (!aboveSelected)
                    e.Graphics.DrawLine(pen, b.Left, b.Top, b.Right - 1, b.Top);            // viền trên
                if (!belowSelected)
                    e.Graphics.DrawLine(pen, b.Left, b.Bottom - 1, b.Right - 1, b.Bottom - 1); // viền dưới
            }
        }

        /// <summary>
        /// Kiểm tra selection mà không "migrate" sang individual cell selection —
        /// migration này (unshare) làm cell selection biến mất sau khi rời grid,
        /// đó là lý do viền không hiển thị nếu gọi Cells[r,c].Selected.
        /// </summary>
        private bool IsCellSelectedNoUnshare(int rowIndex, int columnIndex)
        {
            // Row selection is read from the row state first, so a plain selected row is answered
            // without touching its cells.
            if ((Rows.GetRowState(rowIndex) & DataGridViewElementStates.Selected) != 0) return true;
            // In FullRowSelect every selected cell belongs to a selected row, so a row not already
            // reported selected has no selected cells.
            if (SelectionMode == DataGridViewSelectionMode.FullRowSelect) return false;
            return Rows[rowIndex].Cells[columnIndex].Selected;
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (HandleCheckColumnHeaderClick(e))
            {
                return;
            }

            if (e.ColumnIndex >= 0 &&
                e.Button == MouseButtons.Left &&
                IsFilterableColumn(e.ColumnIndex))
            {
                Rectangle headerRect = GetCellDisplayRectangle(e.ColumnIndex, -1, true);
                int filterIconRegionWidth = 24;

                // A click in the right 24 px of a filterable header is the filter icon. Returning
                // before the base call stops it from sorting. FlatGrid_CellMouseClick uses the
                // same width to open the popup, so the two values must stay equal.
                if (e.X >= headerRect.Width - filterIconRegionWidth) return;
            }

            if (!AllowUserSort)
            {
                if (e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count &&
                    Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.Automatic)
                {
                    Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
                    base.OnColumnHeaderMouseClick(e);
                    Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Automatic;
                }
                else
                    base.OnColumnHeaderMouseClick(e);
            }
            else
            {
                if (!IsVirtual && RaiseBeforeSort(e)) return;

                if (SortGroupedByHeaderClick(e))
                {
                    base.OnColumnHeaderMouseClick(e);
                }
                else
                {
                    if (IsVirtual && e.ColumnIndex >= 0 && e.Button == MouseButtons.Left)
                    {
                        VirtualSortByColumn(e.ColumnIndex);
                    }

                    base.OnColumnHeaderMouseClick(e);
                }
            }
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // This is worked out before any early return, so it reflects every left click,
            // including ones the checkbox handling below consumes.
            comboClickOnCurrentCell = e.Button == MouseButtons.Left
                && hadFocusAtMouseDown
                && e.RowIndex >= 0
                && e.ColumnIndex >= 0
                && CurrentCellAddress.X == e.ColumnIndex
                && CurrentCellAddress.Y == e.RowIndex;

            // Click cell colum checkbox trong detail row: toggle thẳng luôn,
            // không chờ CellClick - tránh DGV đánh nhau state editing khi phồng CheckBoxControl.
            if (e.RowIndex >= 0 && e.RowIndex < Rows.Count
                && e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count
                && e.Button == MouseButtons.Left)
            {
                // The checkbox toggles below return without calling base, so the grid's own
                // mouse-down (current cell move, edit start) never runs for them.
                if (TryToggleCheckColumnRow(e.RowIndex, e.ColumnIndex))
                {
                    checkToggledAtMouseDown = new Point(e.ColumnIndex, e.RowIndex);
                    return;
                }
                if (Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                {
                    DataGridViewRow clickedRow = Rows[e.RowIndex];
                    FlatGroupRowInfo gCheck = clickedRow.Tag as FlatGroupRowInfo;
                    // A group row's check is toggled before the read-only tests, so group checks
                    // still toggle on a read-only grid or column.
                    if (gCheck != null && !gCheck.IsSubtotalRow)
                    {
                        ToggleGroupCheck(gCheck, Columns[e.ColumnIndex].Name);
                        return;
                    }
                    if (!ReadOnly
                        && !Columns[e.ColumnIndex].ReadOnly
                        && !clickedRow.ReadOnly
                        && !(clickedRow.Tag is FlatGroupRowInfo))
                    {
                        ToggleDetailRowCheck(e.RowIndex, e.ColumnIndex);
                        checkToggledAtMouseDown = new Point(e.ColumnIndex, e.RowIndex);
                        return;
                    }
                }
            }

            // Click row header → đánh dấu rowHeaderSelectionActive = true và bỏ range hiện có
            if (e.Button == MouseButtons.Left && e.RowIndex >= 0)
            {
                // A negative column index means the row header was clicked. That clears any cell
                // range and its anchor.
                rowHeaderSelectionActive = e.ColumnIndex < 0;
                if (rowHeaderSelectionActive)
                {
                    // Xóa range đang chọn cùng anchor/end
                    currentCellRange = FlatCellRange.Empty;
                    rangeAnchorCell = new Point(-1, -1);
                    rangeEndCell   = new Point(-1, -1);
                }
            }

            if (allowCellRangeSelection
                && e.Button == MouseButtons.Left
                && e.RowIndex >= 0
                && e.ColumnIndex >= 0)
            {
                bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
                bool ctrl = (ModifierKeys & Keys.Control) == Keys.Control;

                // Nếu không có anchor nhưng có CurrentCell, dùng CurrentCell làm anchor (ví dụ: vừa nhấp row header)
                if (shift && (rangeAnchorCell.X < 0 || rangeAnchorCell.Y < 0)
                    && CurrentCellAddress.X >= 0 && CurrentCellAddress.Y >= 0)
                {
                    rangeAnchorCell = new Point(CurrentCellAddress.X, CurrentCellAddress.Y);
                }

                if (shift && rangeAnchorCell.X >= 0 && rangeAnchorCell.Y >= 0)
                {
                    rangeEndCell = new Point(e.ColumnIndex, e.RowIndex);
                    ApplyCellRange(rangeAnchorCell, rangeEndCell);
                    // Returning here keeps the grid's own shift-click selection from replacing the
                    // range just applied.
                    return;
                }

                // A Ctrl-click leaves the existing range alone and lets the base class add or
                // remove single cells.
                if (!ctrl)
                {
                    isSelectingCellRange = true;
                    rangeAnchorCell = new Point(e.ColumnIndex, e.RowIndex);
                    rangeEndCell = rangeAnchorCell;

                    // The range is stored in display order, not column index, so it follows the
                    // columns as they are shown after reordering.
                    int displayIndex = Columns[e.ColumnIndex].DisplayIndex;
                    currentCellRange = new FlatCellRange(e.RowIndex, displayIndex, e.RowIndex, displayIndex);
                }
            }

            base.OnCellMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            BeginQuickFilterColumnDrag(e);
            base.OnMouseMove(e);

            if (!isSelectingCellRange)
            {
                return;
            }

            // The button may have been released outside the grid without a MouseUp, so a move with
            // no left button ends the drag.
            if ((Control.MouseButtons & MouseButtons.Left) == 0)
            {
                EndCellRangeDrag();
                return;
            }

            ExtendCellRangeTo(e.Location);
        }

        /// <summary>
        /// Đang kéo chọn (chuột giữ) mà grid tự cuộn — OnMouseMove không bắn
        /// nên phải xử lý ở đây riêng: mở rộng dải chọn tới điểm ngay dưới con trỏ.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            if (isSelectingCellRange && (Control.MouseButtons & MouseButtons.Left) != 0)
            {
                ExtendCellRangeTo(PointToClient(Cursor.Position));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The resize, range and filter drags are all ended on mouse up, whichever of them was
            // active.
            base.OnMouseUp(e);
            // The check toggled at mouse-down is guarded against this click's content click only.
            checkToggledAtMouseDown = new Point(-1, -1);
            CompleteUserColumnResize(e);
            EndCellRangeDrag();
            EndQuickFilterColumnDrag();
        }

        void ToggleDetailRowCheck(int rowIndex, int colIndex)
        {
            if (rowIndex < 0 || rowIndex >= Rows.Count || colIndex < 0 || colIndex >= Columns.Count)
            {
                return;
            }
            // Under Mono the new-row line has no record to take the value: the row is added after this
            // click, with its defaults (OnUserAddedRow).
            if (MonoUserAddedRowKey != null && Rows[rowIndex].IsNewRow)
            {
                return;
            }
            // The current cell is moved first so the begin-edit events and the end-edit below
            // refer to this cell. If the move is refused, nothing is toggled.
            if ((CurrentCell == null || CurrentCell.RowIndex != rowIndex || CurrentCell.ColumnIndex != colIndex)
                && !TrySetCurrentCell(rowIndex, colIndex))
            {
                return;
            }
            if (!RaiseBeginEditEvents(rowIndex, Columns[colIndex].Name, true))
            {
                return;
            }
            DataGridViewCell cell = Rows[rowIndex].Cells[colIndex];
            object oldValue = cell.Value;
            // Null and DBNull count as unchecked, so the first click on an empty cell sets it to
            // true.
            bool wasChecked = oldValue != null && oldValue != DBNull.Value && Fields.ToBool(oldValue, false);
            bool newValue = !wasChecked;

            // A cell already in edit mode commits its edited value at the EndEdit below.
            if (IsCurrentCellInEditMode && cell is IDataGridViewEditingCell editingCell)
            {
                editingCell.EditingCellFormattedValue = newValue;
            }
            cell.Value = newValue;
            // On virtual or grouped grids the value is also pushed to the underlying data.
            if (IsVirtual || groupRowItems != null)
            {
                // Grid flat: đồng bộ giá trị xuống DataRow gốc (đã bind vào source/chi tiết bên cạnh)
                PushGroupCellValue(rowIndex, colIndex, newValue);
            }
            InvalidateColumn(colIndex);

            // Either way, listeners get exactly one end-edit for the toggle, even when the cell
            // never entered edit mode.
            if (IsCurrentCellInEditMode)
            {
                EndEdit();
            }
            else
            {
                OnCellEndEdit(new DataGridViewCellEventArgs(colIndex, rowIndex));
            }
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            // Losing capture, for example to another window, means no MouseUp will come, so drags
            // are ended here instead.
            if (!Capture)
            {
                EndCellRangeDrag();
                EndQuickFilterColumnDrag();
            }
        }

        void EndCellRangeDrag()
        {
            if (!isSelectingCellRange)
            {
                return;
            }

            isSelectingCellRange = false;

            // Click đơn — restore SelectionMode để cell trở về bình thường (click = chọn thuần)
            if (isTemporaryCellSelect && currentCellRange.IsSingleCell)
            {
                SelectionMode = originalSelectionMode;
                isTemporaryCellSelect = false;
            }

            Invalidate();
        }

        void ExtendCellRangeTo(Point p)
        {
            int rowHeaderWidth = RowHeadersVisible ? RowHeadersWidth : 0;
            int columnHeaderHeight = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
            // The point is clamped into the data area so dragging outside the grid still hits a
            // cell. For example, with a client width of 500, p.X = 620 becomes 499, and p.X = -30
            // with a 41 px row header becomes 41.
            int x = Math.Max(rowHeaderWidth, Math.Min(ClientSize.Width - 1, p.X));
            int y = Math.Max(columnHeaderHeight, Math.Min(ClientSize.Height - 1, p.Y));

            HitTestInfo hit = HitTest(x, y);
            int rowIndex = hit.RowIndex;
            int colIndex = hit.ColumnIndex;

            // Không trúng dòng dữ liệu (hoặc trúng dòng new-row) → lấy hàng dữ liệu cuối cùng đang hiện.
            if (rowIndex < 0 || Rows[rowIndex].IsNewRow)
            {
                rowIndex = LastDisplayedDataRowIndex();
            }
            // Ngang: không trúng cột → thử hit ngay dưới header để lấy đúng cột;
            // nếu vẫn trả -1 thì lấy cột hiển thị cuối cùng.
            if (colIndex < 0)
            {
                // Probing one pixel below the header finds the column under x even when the
                // pointer is above or below the rows.
                int visibleY = columnHeaderHeight + 1;
                colIndex = HitTest(x, visibleY).ColumnIndex;
                if (colIndex < 0)
                {
                    DataGridViewColumn lastColumn = Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
                    colIndex = lastColumn == null ? -1 : lastColumn.Index;
                }
            }
            if (rowIndex < 0 || colIndex < 0)
            {
                return;
            }

            // Chỉ cập nhật khi vị trí thay đổi thực sự — giảm thiểu draw
            if (rangeEndCell.X == colIndex && rangeEndCell.Y == rowIndex)
            {
                return;
            }

            rangeEndCell = new Point(colIndex, rowIndex);
            ApplyCellRange(rangeAnchorCell, rangeEndCell);
        }

        /// <summary>
        /// Hàng hiển thị dữ liệu cuối cùng trên grid hiện tại (không tính dòng new-row).
        /// Dùng khi kéo chọn mà mouse bị ra ngoài vùng dòng (phía trên header hoặc phía dưới).
        /// </summary>
        int LastDisplayedDataRowIndex()
        {
            int firstVisible = FirstDisplayedScrollingRowIndex;
            if (firstVisible < 0) return -1;

            // For example, if the first shown row is 10 and 20 rows are fully displayed, this
            // gives 29. It is then capped at the last row and moved up one if that row is the
            // new-row placeholder. It returns -1 when no row is shown.
            int lastVisible = firstVisible + Math.Max(0, DisplayedRowCount(false) - 1);
            lastVisible = Math.Min(lastVisible, Rows.Count - 1);

            if (lastVisible >= 0 && Rows[lastVisible].IsNewRow)
            {
                lastVisible--;
            }

            return lastVisible;
        }

        private void FlatGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < Rows.Count)
            {
                DataGridViewRow row     = Rows[e.RowIndex];
                FlatGroupRowInfo gInfo = row.Tag as FlatGroupRowInfo;
                if (gInfo != null && !gInfo.IsSubtotalRow
                    && e.Button == MouseButtons.Left)
                {
                    // A click on the tree column only expands or collapses the group, and the
                    // current cell stays where it was.
                    if (e.ColumnIndex == GetTreeColumnIndex())
                    {
                        // Click vào cột cây → expand/collapse. KHÔNG set CurrentCell.
                        ToggleGroup(gInfo);
                        return;
                    }
                }
            }

            // Click vào filter icon trên header — mở popup
            if (e.RowIndex == -1 && e.ColumnIndex >= 0
                && e.Button == MouseButtons.Left && IsFilterableColumn(e.ColumnIndex))
            {
                Rectangle headerRect = GetCellDisplayRectangle(e.ColumnIndex, -1, true);
                int iconSize = 24;
                // Clicks on a filterable header are always consumed here. Only the icon area opens
                // the popup.
                if (e.X >= headerRect.Width - iconSize)
                    ShowFilterPopup(e.ColumnIndex, headerRect);
                return;
            }
        }

        /// <summary>
        /// The check box toggled at this click's mouse-down (TryToggleCheckColumnRow, ToggleDetailRowCheck)
        /// is not toggled again here: under Mono the mouse-up reaches the check box cell's content click,
        /// which would begin an edit and flip it back.
        /// </summary>
        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            if (checkToggledAtMouseDown == new Point(e.ColumnIndex, e.RowIndex))
            {
                return;
            }
            base.OnCellContentClick(e);
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < Rows.Count)
            {
                FlatGroupRowInfo gInfo = Rows[e.RowIndex].Tag as FlatGroupRowInfo;
                // base is not called for group rows, so the CellDoubleClick event is never raised
                // for them.
                if (gInfo != null && !gInfo.IsSubtotalRow)
                {
                    // Double-click vào spot checkbox đã xử lý ở MouseDown → bỏ qua để không toggle lần 2.
                    if (e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count
                        && Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                    {
                        return;
                    }
                    ToggleGroup(gInfo);
                    return;
                }
            }
            base.OnCellDoubleClick(e);
        }   


        /// <summary>
        /// Toggle trạng thái đóng/mở của group rows.
        /// </summary>
        /// <param name="gInfo">Thông tin group cần toggle</param>
        public void ToggleGroup(FlatGroupRowInfo gInfo)
        {
            // Subtotal rows have no collapsed state to toggle.
            if (gInfo == null || gInfo.IsSubtotalRow) return;
            SetGroupCollapsed(gInfo, !gInfo.IsCollapsed);
        }

        /// <summary>
        /// Đặt trạng thái đóng/mở cho group row.
        /// </summary>
        /// <param name="gInfo">Thông tin group</param>
        /// <param name="collapsed">True = đóng, False = mở</param>
        public void SetGroupCollapsed(FlatGroupRowInfo gInfo, bool collapsed)
        {
            if (gInfo == null || gInfo.IsSubtotalRow) return;
            if (gInfo.IsCollapsed == collapsed) return;

            // The new state is set before the splice, because the splice reads IsCollapsed. When
            // splicing is not possible, the whole group layout is rebuilt.
            gInfo.IsCollapsed = collapsed;
            if (TrySpliceGroupRows(gInfo)) return;

            // Fallback: dựng lại toàn bộ bố cục group rows.
            UpdateGroupChildrenVisibility(gInfo, !collapsed);
        }

        /// <summary>
        /// Cập nhật hiển thị các hàng con của group: dựng lại bố cục group rows
        /// dựa trên trạng thái collapse.
        /// </summary>
        public void UpdateGroupChildrenVisibility(FlatGroupRowInfo gInfo, bool visible)
        {
            if (gInfo == null || groupRowItems == null) return;
            RelayoutGroupRows();
        }

        // ─────────────────────────────────────────────────────────────────────
        // COLUMN FILTER: popup menu dưới header
        // ─────────────────────────────────────────────────────────────────────

        /// <summary>
        /// Mở popup lọc cột — hiển thị ngay dưới cell header đang click.
        /// </summary>
        public void ShowFilterPopup(int colIndex, Rectangle cellRect)
        {
            if (colIndex < 0 || colIndex >= Columns.Count) return;
            DataGridViewColumn col = Columns[colIndex];
            var popup = new FlatColumnFilterPopup(this, col);
            // The active column is set before the header repaint so the header can draw its open
            // state. The close handler clears it only if no other column's popup has taken over
            // since.
            activeFilterPopupColIndex = colIndex;
            InvalidateHeaderCellSafe(colIndex);
            popup.FormClosed += (s, e) =>
            {
                if (activeFilterPopupColIndex == colIndex) activeFilterPopupColIndex = -1;
                InvalidateHeaderCellSafe(colIndex);
            };

            Point loc = PointToScreen(new Point(cellRect.Left, cellRect.Bottom));

            // Hiển thị popup — Show (không ShowDialog), giữ trong vùng màn hình
            if (loc.X + popup.Width > Screen.PrimaryScreen.WorkingArea.Right)
            {
                // Only the right edge of the primary screen's working area is kept in view, with a
                // 10 px margin.
                loc.X = Screen.PrimaryScreen.WorkingArea.Right - popup.Width - 10;
            }
            popup.Location = loc;
            popup.Show();
        }

        bool HasGroupRows()
        {
            // This is a linear scan over all rows.
            for (int i = 0; i < Rows.Count; i++)
            {
                if (IsGroupRowIndex(i)) return true;
            }
            return false;
        }

        public void CollapseAll()
        {
            CollapseToLevel(0);
        }

        public void CollapseToLevel(int level)
        {
            // Virtual grids have no group rows to collapse.
            if (IsVirtual) return;

            var groups = GetActiveGroupColumns();
            // Group rows are built on demand when grouping columns are active but no group rows
            // exist yet.
            if (groups.Count > 0 && !HasGroupRows())
            {
                BuildGroupRows();
            }
            if (groupRowItems == null) return;

            foreach (var gInfo in AllGroupInfos())
            {
                // Groups at or below the given level are closed. Level 0 closes everything, and
                // level 2 leaves levels 0 and 1 open.
                gInfo.IsCollapsed = gInfo.Level >= level;
            }
            RelayoutGroupRows();
        }

        public void ExpandAll()
        {
            // Nothing to expand when group rows were never built.
            if (IsVirtual || groupRowItems == null) return;

            foreach (var gInfo in AllGroupInfos())
            {
                gInfo.IsCollapsed = false;
            }
            RelayoutGroupRows();
        }

        public void ExpandToLevel(int level)
        {
            // For example, ExpandToLevel(1) calls CollapseToLevel(2): levels 0 and 1 open, level 2
            // and deeper closed.
            CollapseToLevel(level + 1);
        }

        /// <summary>Hiển thị cây theo đúng 1 cấp: mọi group từ cấp <paramref name="level"/> trở xuống khép lại.</summary>
        public void ShowTreeLevel(int level)
        {
            CollapseToLevel(level);
        }

        [Browsable(false)]
        public FlatGridFooter Footer
        {
            get => footerPanel;
            set
            {
                // The old footer is detached before the new one attaches. Assigning null just
                // detaches it.
                if (footerPanel != null)
                    footerPanel.Detach();

                footerPanel = value;

                if (footerPanel != null)
                    footerPanel.Attach(this);
            }
        }

        /// <summary>
        /// Format giá trị an toàn — bắt exception khi format không hợp lệ,
        /// tránh crash UI khi user nhập sai format. Nếu format sai, dùng
        /// giá trị thô (ToString). Nếu cả ToString fail, trả empty.
        /// </summary>
        public static string SafeFormatValue(object value, string format, string defaultFormat = "N0")
        {
            if (value == null || value == DBNull.Value) return string.Empty;

            // A blank format falls back to defaultFormat. For example, 1234567.8 with no format
            // gives "1,234,568" under an en-US culture.
            string fmt = string.IsNullOrWhiteSpace(format) ? defaultFormat : format.Trim();

            // Format có placeholder {0} → dùng string.Format
            if (fmt.Contains("{0"))
            {
                // A format such as "Total: {0:N2}" is a composite string. If it fails, the code
                // below tries it as a plain format string.
                try { return string.Format(fmt, value); }
                catch { /* rơi xuống fallback bên dưới */ }
            }

            // Format kiểu số/ngày chuẩn: dùng ToString(fmt)
            try
            {
                if (value is IFormattable formattable)
                    return formattable.ToString(fmt, System.Globalization.CultureInfo.CurrentCulture);

                // Fallback cho giá trị không IFormattable: thử parse số/ngày rồi format
                return string.Format("{0:" + fmt + "}", value);
            }
            catch
            {
                try
                {
                    // A last resort: text that parses as a number is formatted with defaultFormat,
                    // and anything else is returned as its raw string.
                    if (double.TryParse(Convert.ToString(value), out double n))
                        return n.ToString(defaultFormat ?? "N0");
                }
                catch (Exception ex) { LogManager.GetLogger("FlatGrid").Debug("FlatGrid: ignored error: {0}", ex); }
                return Convert.ToString(value);   // cuối cùng: raw string
            }
        }

        /// <summary>
        /// Trả về chuỗi hiển thị cho footer, dùng format của ChiTietGrd (resolved
        /// từ info.aFormat → DataType → chuẩn). Ưu tiên: serverSummaryColumns
        /// (đã set cách nay trong LoadServerSummary), sau đó mới dùng local aggregate.
        /// Hỗ trợ cả Grid thường, Grid chi tiết và Grid chi tiết Tree.
        /// Schema mismatch / format sai sẽ được bắt bởi SafeFormatValue trả về raw.
        /// </summary>
        public string GetFooterDisplayText(string colName)
        {
            if (string.IsNullOrEmpty(colName) || !Columns.Contains(colName))
                return string.Empty;

            // 1. Giá trị từ SQL 3-level (đã cache lại sau Load)
            if (serverSummary != null && serverSummary.Rows.Count > 0
                && serverSummaryColumns != null && serverSummaryColumns.Contains(colName))
            {
                if (serverSummary.Columns.Contains(colName))
                {
                    object serverVal = serverSummary.Rows[0][colName];
                    if (serverVal != null && serverVal != DBNull.Value)
                    {
                        // serverSummary KHÔNG mang format — lấy format live từ cột:
                        // ChiTietGrd / ChiTietGrdTree / Grid thường đều resolve DataType + manager format, bọc MoneyFormat.
                        string liveFmt = ResolveMoneyFormat(Columns[colName], Columns[colName].DefaultCellStyle.Format);
                        return SafeFormatValue(serverVal, liveFmt, ThamSoHeThong.FormatNumReport ?? "N0");
                    }
                }
            }

            // 2. Fallback: tự tính local aggregate
            if (aggCols.TryGetValue(colName, out FlatAggregate agg)
                && agg != FlatAggregate.None && agg != FlatAggregate.Clear
                || GetGroupExpression(colName) != null)
            {
                double total = 0;
                // On a virtual grid with no total available yet, an ellipsis is shown instead of a
                // partial sum.
                if (IsVirtual && !TryGetVirtualTotal(colName, out total))
                {
                    return "…";
                }
                return GetSubtotalFormattedValue(colName, IsVirtual ? total : GetSubTotal(colName));
            }

            return string.Empty;
        }

        /// <summary>
        /// Thứ tự ưu tiên: givenFormat → col.DefaultCellStyle.Format → ValueType.
        /// </summary>
        public string ReduceFormat(DataGridViewColumn col, string givenFormat)
        {
            if (!string.IsNullOrEmpty(givenFormat)) return givenFormat;
            if (col == null) return string.Empty;
            if (!string.IsNullOrEmpty(col.DefaultCellStyle.Format)) return col.DefaultCellStyle.Format;
            // double, long and float use the quantity format, and decimal uses the report format.
            // Any other type, such as int, gives an empty string.
            if (col.ValueType == typeof(DateTime)) return ThamSoHeThong.FormatDate;
            if (col.ValueType == typeof(double) || col.ValueType == typeof(long) || col.ValueType == typeof(float)) return ThamSoHeThong.FormatNumSoLuong;
            if (col.ValueType == typeof(decimal)) return ThamSoHeThong.FormatNumReport;
            return string.Empty;
        }

        public string GetEffectiveFormat(DataGridViewColumn col)
        {
            if (col == null) return null;

            // The column's own cell format wins. The ColView format is used only when the column
            // has none.
            string fmt = col.DefaultCellStyle.Format;
            if (string.IsNullOrEmpty(fmt))
            {
                var cv = GetCol(col.Name);
                fmt = cv?.Format;
            }

            return ResolveMoneyFormat(col, fmt);
        }

        /// <summary>Đồng bộ format 0 số lẻ cho cột tiền tệ (không áp cho cột chuỗi/ngày).</summary>
        public static string ResolveMoneyFormat(DataGridViewColumn col, string fmt)
        {
            // Money is detected from the column name or DataPropertyName. String and DateTime
            // columns are never changed, even if their names match.
            if (col != null && col.ValueType != typeof(string) && col.ValueType != typeof(DateTime)
                && MoneyFormat.IsZeroDecimal(col.Name, col.DataPropertyName))
                return MoneyFormat.ToZeroDecimal(fmt);
            return fmt;
        }

        /// <summary>
        /// Gắn hook làm tròn tiền ngay tại nguồn nhập về grid.
        /// Gọi 1 lần sau khi binding lại DataTable mới.
        /// </summary>
        void AttachMoneyRounding(DataTable dt)
        {
            // Detaching first means the handler is never attached twice, and a previous table is
            // released before a new one is hooked.
            DetachMoneyRounding();
            if (dt == null) return;

            // Chỉ gắn khi có ít nhất 1 cột tiền — giữ nguyên hành vi với DataTable không liên quan tiền.
            bool hasMoneyCol = false;
            foreach (DataColumn c in dt.Columns)
                if (MoneyFormat.IsMoneyField(c.ColumnName)) { hasMoneyCol = true; break; }
            // Tables without a money column get no handler.
            if (!hasMoneyCol) return;

            moneyRoundTable = dt;
            moneyRoundTable.ColumnChanging += MoneyFormat.RoundOnColumnChanging;
        }

        void DetachMoneyRounding()
        {
            if (moneyRoundTable != null)
            {
                moneyRoundTable.ColumnChanging -= MoneyFormat.RoundOnColumnChanging;
                moneyRoundTable = null;
            }
        }

        /// <summary>
        /// Áp dụng màu hàng và ô:
        ///  - ForeColor cả hàng theo cột màu hàng
        ///  - màu nền ô theo cấu hình CellColor của cột
        /// </summary>
        public void ApplyColor()
        {
            try
            {
                if (Rows.Count == 0 || Columns.Count == 0) return;

                // Virtual / giữ style hàng: chỉ vẽ lại.
                if (IsVirtual || KeepRowStyle)
                {
                    Invalidate();
                    return;
                }

                string rowColorField = string.Empty;
                // The row colour column is chosen in this order: the ColColor property if it names
                // a column, then a "StyleRow" column, then a "ColColor" column.
                if (!string.IsNullOrEmpty(ColColor) && Columns.Contains(ColColor))
                    rowColorField = ColColor;
                else if (Columns.Contains("StyleRow"))
                    rowColorField = "StyleRow";
                else if (Columns.Contains("ColColor"))
                    rowColorField = "ColColor";

                List<ColView> cellColorCols = colViewMap.Values
                    .Where(c => !string.IsNullOrEmpty(c.CellColor) && Columns.Contains(c.ColName)
                             && !IsBadgeColumn(c.ColName, c))
                    .ToList();

                bool hasRowColor       = !string.IsNullOrEmpty(rowColorField);
                bool hasCellColorCols  = cellColorCols.Count > 0;

                if (!hasRowColor && !hasCellColorCols) return;

                DataView view = PlainBoundView();
                var needed    = new List<string>();
                if (hasRowColor) needed.Add(rowColorField);
                // Only CellColor values that name a column need a bound field. Fixed colour names
                // are used as they are.
                needed.AddRange(
                    cellColorCols.Where(c => Columns.Contains(c.CellColor)).Select(c => c.CellColor));

                Dictionary<string, string> boundFields = BoundFieldsOf(view, needed);

                // Fast path: grid row i is taken to show view row i, so colours are read straight
                // from the DataRow.
                if (boundFields != null)
                {
                    for (int i = 0; i < view.Count; i++)
                    {
                        DataRow dr = view[i].Row;
                        ApplyColorToRow(i, name => dr[boundFields[name]],
                                        rowColorField, cellColorCols);
                    }
                    return;
                }

                // Fallback cho grid nhóm: giá trị lấy qua GetGroupCellValue
                if (groupRowItems != null)
                {
                    // Only rows that map to a DataRow are coloured. Group and subtotal entries are
                    // skipped.
                    int mapped = Math.Min(Rows.Count, groupRowItems.Length);
                    for (int i = 0; i < mapped; i++)
                    {
                        if (!(groupRowItems[i] is DataRow)) continue;
                        int rowIndex = i;
                        ApplyColorToRow(
                            i,
                            name => Columns.Contains(name) ? GetGroupCellValue(rowIndex, Columns[name].Index) : null,
                            rowColorField, cellColorCols);
                    }
                    return;
                }

                foreach (DataGridViewRow row in Rows)
                {
                    if (row.IsNewRow || row.Tag is FlatGroupRowInfo) continue;
                    ApplyColorToRow(row.Index, name => row.Cells[name].Value,
                                    rowColorField, cellColorCols);
                }
            }
            catch (Exception ex)
            {
                // Colouring errors are logged and swallowed so binding and display carry on.
                log.Error("ApplyColor error: {0}", ex.Message);
            }
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            if (e.ListChangedType == ListChangedType.Reset
                && !isBuildingGroupRows
                && !IsVirtual
                && !KeepRowStyle
                && !this.Disposing && !this.IsDisposed)
            {
                ApplyColor();
            }
        }

        /// <summary>
        /// colNames (case-insensitive) → DataColumn.ColumnName nếu TOÀN BỘ col bind thẳng vào DataView;
        /// null nếu có col không bind thẳng.
        /// </summary>
        Dictionary<string, string> BoundFieldsOf(DataView view, IEnumerable<string> colNames)
        {
            if (view == null) return null;
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string n in colNames)
            {
                string field = BoundFieldOf(view, n);
                // All or nothing: one column without a direct binding makes the whole map null, so
                // the caller uses a slower path.
                if (field == null) return null;
                map[n] = field;
            }
            return map;
        }

        /// <summary>
        /// Áp 2 màu cho 1 hàng:
        ///  - rowColorField: màu chữ toàn hàng.
        ///  - cellColorCols: mỗi cột CellColor là màu nền RIÊNG cho ô; màu chữ suy theo độ sáng nền.
        /// </summary>
        void ApplyColorToRow(int rowIndex, Func<string, object> valueOf, string rowColorField, List<ColView> cellColorCols)
        {
            if (!string.IsNullOrEmpty(rowColorField))
            {
                object val = valueOf(rowColorField);
                if (val != null)
                {
                    string name = val.ToString();
                    if (!string.IsNullOrEmpty(name))
                    {
                        try
                        {
                            // This sets the row's default ForeColor. A cell's own ForeColor set
                            // below still takes precedence on that cell.
                            Rows[rowIndex].DefaultCellStyle.ForeColor = PrineVo.Controls.FlatColors.ParseColor(name);
                        }
                        catch (Exception ex)
                        {
                            log.Debug("FlatGrid: ignored error: {0}", ex);
                        }
                    }
                }
            }

            // Màu nền ô: lấy từ cột dữ liệu nếu CellColor là tên cột, ngược lại CellColor là tên màu cố định.
            foreach (ColView cv in cellColorCols)
            {
                string listName = null;
                if (Columns.Contains(cv.CellColor))
                {
                    object val = valueOf(cv.CellColor);
                    listName = val?.ToString();
                }
                else
                {
                    listName = cv.CellColor;
                }

                if (!string.IsNullOrEmpty(listName))
                {
                    try
                    {
                        Color bg = PrineVo.Controls.FlatColors.ParseColor(listName);
                        // Empty and fully transparent colours are skipped, so they leave the
                        // existing cell style in place.
                        if (bg != Color.Empty && bg.A > 0)
                        {
                            DataGridViewCell cell      = Rows[rowIndex].Cells[cv.ColName];
                            cell.Style.BackColor       = bg;
                            // Màu chữ theo độ sáng của nền
                            double luminance = (0.299 * bg.R + 0.587 * bg.G + 0.114 * bg.B) / 255;
                            cell.Style.ForeColor = luminance > 0.6
                                ? Color.FromArgb(15, 23, 42)
                                : Color.White;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Debug("FlatGrid: ignored error: {0}", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the cell style collection from the internal C1FlexGrid component.
        /// Creates the internal component lazily if it doesn't exist yet.
        /// </summary>
        [Browsable(false)]
        public CellStyleCollection Styles
        {
            get
            {
                // The C1FlexGrid is created on first access and used here only as a store of named
                // cell styles.
                if (internalFlexGrid == null)
                    internalFlexGrid = new C1FlexGrid();
                return internalFlexGrid.Styles;
            }
        }

        /// <summary>
        /// Sets a cell style directly on a specific row and column.
        /// </summary>
        /// <param name="row">Row index (0-based).</param>
        /// <param name="col">Column index (0-based).</param>
        /// <param name="style">The cell style with BackColor, ForeColor, Font, etc.</param>
        public void SetCellStyle(int row, int col, C1.Win.C1FlexGrid.CellStyle style)
        {
            // Out-of-range indexes or a null style are ignored silently.
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Columns.Count || style == null) return;

            DataGridViewCell cell = Rows[row].Cells[col];

            // Empty or transparent colours, a null font and a blank format leave the current cell
            // value unchanged.
            if (style.BackColor != Color.Empty && style.BackColor.A > 0)
                cell.Style.BackColor = style.BackColor;
            if (style.ForeColor != Color.Empty && style.ForeColor.A > 0)
                cell.Style.ForeColor = style.ForeColor;
            if (style.Font != null)
                cell.Style.Font = style.Font;
            if (!string.IsNullOrEmpty(style.Format))
                cell.Style.Format = style.Format;

            KeepCellStyleOf(row, col,
                            style.BackColor, style.ForeColor,
                            style.Font,      style.Format, false);
        }

        /// <summary>
        /// Overload theo tên cột.
        /// </summary>
        public void SetCellStyle(int row, string colName, C1.Win.C1FlexGrid.CellStyle style)
        {
            if (Columns.Contains(colName))
                SetCellStyle(row, Columns[colName].Index, style);
        }

        /// <summary>
        /// Sets a cell's back color and fore color directly per row and column.
        /// Ultimately sets DataGridView cell style, takes precedence over CellColor by column.
        /// </summary>
        /// <param name="row">Row index (0-based).</param>
        /// <param name="col">Column index (0-based).</param>
        /// <param name="backColor">Background color.</param>
        /// <param name="foreColor">Foreground (text) color.</param>
        public void SetCellStyle(int row, int col, Color backColor, Color foreColor)
        {
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Columns.Count) return;

            DataGridViewCell cell = Rows[row].Cells[col];
            if (backColor != Color.Empty && backColor.A > 0)
                cell.Style.BackColor = backColor;
            if (foreColor != Color.Empty && foreColor.A > 0)
                cell.Style.ForeColor = foreColor;

            KeepCellStyleOf(row, col, backColor, foreColor, null, null, false);
        }

        /// <summary>
        /// Overload theo tên cột.
        /// </summary>
        public void SetCellStyle(int row, string colName, Color backColor, Color foreColor)
        {
            if (Columns.Contains(colName))
                SetCellStyle(row, Columns[colName].Index, backColor, foreColor);
        }

        /// <summary>
        /// Gets the current cell style for a specific row and column.
        /// </summary>
        /// <param name="row">Row index (0-based).</param>
        /// <param name="col">Column index (0-based).</param>
        /// <returns>The cell style, or null if the row or column is out of range.</returns>
        public C1.Win.C1FlexGrid.CellStyle GetCellStyle(int row, int col)
        {
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Columns.Count) return null;

            DataGridViewCell cell = Rows[row].Cells[col];
            string key = string.Format("st_{0}_{1}", row, col);

            // The style is stored under a key per cell position, for example st_3_5 for row 3,
            // column 5, and the same object is reused on later calls.
            C1.Win.C1FlexGrid.CellStyle style = Styles.Contains(key) ? Styles[key] : Styles.Add(key);
            // Only values the cell actually has are copied onto the stored style. Anything unset
            // is not reset.
            if (cell.HasStyle)
            {
                if (cell.Style.BackColor != Color.Empty)
                    style.BackColor = cell.Style.BackColor;
                if (cell.Style.ForeColor != Color.Empty)
                    style.ForeColor = cell.Style.ForeColor;
                if (cell.Style.Font != null)
                    style.Font = cell.Style.Font;
                if (!string.IsNullOrEmpty(cell.Style.Format))
                    style.Format = cell.Style.Format;
            }

            return style;
        }

        /// <summary>
        /// Overload theo tên cột.
        /// </summary>
        public C1.Win.C1FlexGrid.CellStyle GetCellStyle(int row, string colName)
        {
            if (Columns.Contains(colName))
                return GetCellStyle(row, Columns[colName].Index);
            return null;
        }

        /// <summary>
        /// Clears any explicit style (BackColor, ForeColor, Font, Format) from a specific cell,
        /// reverting it back to the column's default/base cell styling.
        /// </summary>
        /// <param name="row">Row index (0-based).</param>
        /// <param name="col">Column index (0-based).</param>
        public void ClearCellStyle(int row, int col)
        {
            if (row >= 0 && row < Rows.Count && col >= 0 && col < Columns.Count)
            {
                // Setting Style to null drops every explicit cell setting, so the cell falls back
                // to the row and column styles.
                Rows[row].Cells[col].Style = null;
                ForgetCellStyle(row, col);
            }
        }

        /// <summary>
        /// Overload theo tên cột.
        /// </summary>
        public void ClearCellStyle(int row, string colName)
        {
            if (Columns.Contains(colName))
                ClearCellStyle(row, Columns[colName].Index);
        }
    }
}
