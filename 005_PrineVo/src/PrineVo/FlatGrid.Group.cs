using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Controls.Grid;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView
    {
        /// <summary>
        /// Subtotal theo chỉ số cột — đổi chỉ số sang tên cột (lưới hoặc bảng nguồn) rồi gọi overload theo tên.
        /// </summary>
        public FlatGrid Subtotal(FlatAggregate aggType, int level,
            int groupOn, int groupCol, int totalOn, string caption = null)
        {
            // Each index is resolved against grid columns first, then against table columns. An
            // unresolved groupCol falls back to the groupOn name, and the others become null.
            DataTable dt = Table ?? groupedSourceTable;
            string groupOnName = (groupOn >= 0 && groupOn < Columns.Count)
                ? Columns[groupOn].Name
                : (dt != null && groupOn >= 0 && groupOn < dt.Columns.Count ? dt.Columns[groupOn].ColumnName : null);
            string groupColName = (groupCol >= 0 && groupCol < Columns.Count)
                ? Columns[groupCol].Name
                : (dt != null && groupCol >= 0 && groupCol < dt.Columns.Count ? dt.Columns[groupCol].ColumnName : groupOnName);
            string totalOnName = (totalOn >= 0 && totalOn < Columns.Count)
                ? Columns[totalOn].Name
                : (dt != null && totalOn >= 0 && totalOn < dt.Columns.Count ? dt.Columns[totalOn].ColumnName : null);

            return Subtotal(aggType, level, groupOnName, groupColName, totalOnName, caption);
        }

        public void ClearGroups()
        {
            ClearSubtotals();
        }

        public FlatGrid WithShowOnGroup(string colSet, string colGet, int level = 1)
        {
            // Entries are keyed by the source column, so a second call with the same colGet
            // replaces the first.
            if (!string.IsNullOrEmpty(colSet) && !string.IsNullOrEmpty(colGet))
                showOnGroups[colGet] = new GridShowOnGroupOption
                {
                    ColToSet = colSet,
                    ColToGet = colGet,
                    Level = level
                };
            return this;
        }

        public FlatGrid ShowOnGroups(IDictionary<string, GridShowOnGroupOption> dic)
        {
            if (dic != null)
                foreach (var kvp in dic)
                    showOnGroups[kvp.Key] = kvp.Value;
            return this;
        }

        /// <summary>
        /// Chuỗi cột group: groupCols nếu có, nếu không thì ColView IsGroup (OrderBy GroupLevel).
        /// </summary>
        public List<string> GetActiveGroupColumns()
        {
            // An explicit groupCols list wins. Empty names are dropped, and case-insensitive
            // duplicates keep their first position.
            if (groupCols != null && groupCols.Count > 0)
                return groupCols.Where(c => !string.IsNullOrEmpty(c)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

            List<string> fromView = colViewMap.Values
                .Where(c => c.IsGroup && !string.IsNullOrEmpty(c.ColName))
                .OrderBy(c => c.GroupLevel)
                .Select(c => c.ColName)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            return fromView;
        }

        /// <summary>Tính aggregate cho danh sách dòng (đã filter theo group) – nhiều IFlatAggregate.</summary>
        private void ComputeAggregates(DataTable dt, List<DataRow> rows, Dictionary<string, double> result)
        {
            if (dt == null || rows == null || result == null)
                return;

            foreach (var kvp in aggCols)
            {
                string colName = kvp.Key;
                FlatAggregate aggType = kvp.Value;
                if (aggType == FlatAggregate.None || aggType == FlatAggregate.Clear || !dt.Columns.Contains(colName))
                    continue;

                double grandForPct = 0;
                // Percent divides by the grand sum for the whole table. When groupAllRows is null,
                // 0 is passed as the grand total.
                if (aggType == FlatAggregate.Percent && groupAllRows != null)
                    groupGrandSums.TryGetValue(colName, out grandForPct);

                result[colName] = FlatAggregateCalculator.Compute(
                    aggType, rows.Select(r => r[colName]), grandForPct);
            }

            foreach (string gc in GroupExpressionColumns())
            {
                double val;
                // A missing column yields an empty sequence. The result is stored only when
                // evaluation succeeds, so a failed expression leaves no entry.
                if (FlatGroupExpression.TryEvaluate(GetGroupExpression(gc),
                    c => dt.Columns.Contains(c) ? rows.Select(r => r[c]) : Enumerable.Empty<object>(),
                    out val))
                    result[gc] = val;
            }
        }

        /// <summary>Trì hoãn BuildGroupRows — gọi ResumeGroupRebuild sau khi add/remove cột hàng loạt.</summary>
        public void SuspendGroupRebuild()
        {
            groupRebuildSuspendCount++;
        }

        /// <summary>Thoát SuspendGroupRebuild và dựng lại nhóm 1 lần nếu có thay đổi cột.</summary>
        public void ResumeGroupRebuild()
        {
            // Extra Resume calls are ignored, so the counter never goes below zero. A rebuild runs
            // only on the outermost Resume, and only if a build was skipped meanwhile.
            if (groupRebuildSuspendCount <= 0) return;
            groupRebuildSuspendCount--;
            if (groupRebuildSuspendCount == 0 && groupRebuildPending)
            {
                groupRebuildPending = false;
                LoadSubTotals();
            }
        }

        /// <summary>Public entry: build group rows (call after data changed or metadata loaded).</summary>
        public void BuildGroupRows()
        {
            if (IsVirtual)
                return;

            // A build requested while suspended is recorded and replayed once by
            // ResumeGroupRebuild.
            if (groupRebuildSuspendCount > 0)
            {
                groupRebuildPending = true;
                return;
            }

            // The fallback is the table captured by the previous build, used when Table gives
            // null.
            DataTable dt = Table ?? groupedSourceTable;
            List<string> validGroupCols;
            List<string> activeGroups = GetActiveGroupColumns();
            if (dt == null || activeGroups.Count == 0)
                return;

            // Group names are matched case-insensitively and replaced by the table's exact column
            // name. Unknown names are dropped, and duplicates are kept once.
            validGroupCols = new List<string>();
            foreach (string g in activeGroups)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    if (string.Equals(dc.ColumnName, g, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!validGroupCols.Contains(dc.ColumnName))
                            validGroupCols.Add(dc.ColumnName);
                        break;
                    }
                }
            }

            if (validGroupCols.Count == 0)
                return;

            isBuildingGroupRows = true;
            Redraw = false;
            this.SuspendLayout();

            try
            {
                groupedSourceTable = dt;
                EnsureColumnsFromDataSource();

                // Header clicks no longer sort the grid rows directly. Row order comes from the
                // group sort below.
                foreach (DataGridViewColumn col in Columns)
                    col.SortMode = DataGridViewColumnSortMode.Programmatic;

                // Rows.Add and Rows.Clear throw on a grid bound to a data source. Rows are fed in
                // virtual mode from groupRowItems instead.
                if (base.DataSource != null)
                    base.DataSource = null;

                groupRowItems = null;
                groupCellOverrides = null;
                Rows.Clear();

                // Sắp xếp toàn bộ dòng rồi gom nhóm từng cấp (ngang hàng FlexGrid Outline)
                List<DataRow> allRows = new List<DataRow>();
                // The view's filter and order are used, and deleted rows are skipped.
                foreach (DataRowView drv in dt.DefaultView)
                {
                    if (drv.Row.RowState == DataRowState.Deleted)
                        continue;
                    allRows.Add(drv.Row);
                }

                // Index ổn định → sắp xếp deterministic (List.Sort không phải stable)
                var position = new Dictionary<DataRow, int>(allRows.Count);
                for (int idx = 0; idx < allRows.Count; idx++)
                    position[allRows[idx]] = idx;
                allRows.Sort((r1, r2) =>
                {
                    foreach (string gc in validGroupCols)
                    {
                        int cmp = CompareGroupValues(r1[gc], r2[gc]);
                        if (cmp != 0)
                            return groupSortDirection == ListSortDirection.Descending ? -cmp : cmp;
                    }
                    // List.Sort is not stable, so rows that tie on every group column fall back to
                    // their position in DefaultView. This keeps their original order and makes the
                    // result repeatable. The tie-break is never reversed by a descending group
                    // sort.
                    return position[r1].CompareTo(position[r2]);
                });
                SyncGroupSortGlyph(dt);

                // Columns hidden by the last build are shown again before the current group
                // columns are hidden. Only columns that were visible get recorded, so columns the
                // user hid stay hidden.
                foreach (string hiddenName in hiddenGroupCols)
                {
                    if (Columns.Contains(hiddenName))
                        Columns[hiddenName].Visible = true;
                }
                hiddenGroupCols.Clear();
                if (HideGroupedColumns)
                {
                    foreach (string gc in validGroupCols)
                    {
                        if (Columns.Contains(gc) && Columns[gc].Visible)
                        {
                            Columns[gc].Visible = false;
                            hiddenGroupCols.Add(gc);
                        }
                    }
                }

                // groupAllRows and groupGrandSums must be set before BuildGroupLevel, because
                // ComputeAggregates reads both for Percent columns.
                groupAllRows = allRows;

                // Tổng toàn bộ cột Percent (grand sum) — dùng tính % group (TreeLine).
                groupGrandSums.Clear();
                foreach (var aggKv in aggCols)
                {
                    if (aggKv.Value != FlatAggregate.Percent || !dt.Columns.Contains(aggKv.Key))
                        continue;
                    groupGrandSums[aggKv.Key] = FlatAggregateCalculator.Compute(
                        FlatAggregate.Sum, allRows.Select(r => r[aggKv.Key]), 0);
                }

                groupRoots = new List<FlatGroupRowInfo>();
                BuildGroupLevel(dt, allRows, 0, validGroupCols, null);

                LayoutGroupRows(false); // grid chưa có dòng nào - không cần giữ vị trí
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. The finally block still clears the build flag
                // and turns drawing back on.
                log.Error("BuildGroupRows error: {0}", ex.Message);
            }
            finally
            {
                isBuildingGroupRows = false;
                this.ResumeLayout();
                Redraw = true;
            }
        }

        /// <summary>Dựng cây nhóm từ dữ liệu. Mọi dòng dữ liệu là đối tượng DataRow thật (có thể ánh xạ vào dòng lưới chia sẻ để sửa trực tiếp).</summary>
        private void BuildGroupLevel(DataTable dt, List<DataRow> rows, int level, List<string> groupColsToUse, FlatGroupRowInfo parentGroup)
        {
            if (level >= groupColsToUse.Count || rows.Count == 0)
                return;

            string groupCol = groupColsToUse[level];
            int treeIdx = GetTreeColumnIndex();
            string treeColName = (treeIdx >= 0 && treeIdx < Columns.Count) ? Columns[treeIdx].Name : null;
            bool isLastGroupLevel = (level + 1 == groupColsToUse.Count);

            // Values are grouped by their text, case-insensitively in the current culture. "abc"
            // and "ABC" fall into one group, whose key is the text of the first row seen.
            var groupValues = rows.GroupBy(r => r[groupCol].ToText(""), StringComparer.CurrentCultureIgnoreCase);
            foreach (var grp in groupValues)
            {
                List<DataRow> groupRows = grp.ToList();
                string rawVal = grp.Key;
                // An empty key is shown as "(Trống)", while GroupValue keeps the empty string.
                string displayVal = string.IsNullOrEmpty(rawVal) ? "(Trống)" : rawVal;

                string colHeader = Columns.Contains(groupCol) ? Columns[groupCol].HeaderText : groupCol;
                string captionGroup;
                string customCaption = GetSubTotalCaption(groupCol);
                if (!string.IsNullOrEmpty(customCaption))
                {
                    try
                    {
                        // A custom caption containing "{0" is used as a format string with the
                        // value. Any other caption is used as a prefix. A bad format falls back to
                        // the column header, and no count is shown in either case.
                        captionGroup = customCaption.Contains("{0")
                            ? string.Format(customCaption, displayVal)
                            : string.Format("{0}: {1}", customCaption, displayVal);
                    }
                    catch (FormatException)
                    {
                        captionGroup = string.Format("{0}: {1}", colHeader, displayVal);
                    }
                }
                else
                {
                    // For example, "Region: North (3)" for a group of 3 rows.
                    captionGroup = string.Format("{0}: {1} ({2})", colHeader, displayVal, groupRows.Count);
                }

                FlatGroupRowInfo gi = new FlatGroupRowInfo
                {
                    GroupColumn = groupCol,
                    GroupValue = grp.Key,
                    DisplayText = captionGroup,
                    Level = level,
                    IsCollapsed = false,
                    ParentGroup = parentGroup
                };
                gi.Node = new FlatGridNode(this, gi);

                if (parentGroup != null)
                    parentGroup.SubGroups.Add(gi);
                else
                    groupRoots.Add(gi);

                DataRow exRow = groupRows.FirstOrDefault();
                if (exRow != null)
                {
                    foreach (var kvpSo in showOnGroups)
                    {
                        GridShowOnGroupOption opt = kvpSo.Value;
                        if (opt == null || string.IsNullOrEmpty(opt.ColToSet) || string.IsNullOrEmpty(opt.ColToGet))
                            continue;
                        DataColumn srcCol = dt.Columns[opt.ColToGet];
                        if (srcCol == null)
                            continue;
                        // A Level of 0 or less applies at every level. Otherwise Level is 1-based
                        // and must equal level + 1.
                        if (opt.Level > 0 && opt.Level != (level + 1))
                            continue;

                        string targetColName = Columns.Contains(opt.ColToSet)
                            ? Columns[opt.ColToSet].Name
                            : opt.ColToSet;
                        // The shown value is taken from the group's first row only.
                        gi.ExtraTexts[targetColName] = exRow[srcCol].ToText("");
                    }
                }

                ComputeAggregates(dt, groupRows, gi.SubTotals);

                if (treeColName != null)
                    gi.CellValues[treeColName] = gi.DisplayText;

                foreach (var kvpExtra in gi.ExtraTexts)
                {
                    if (Columns.Contains(kvpExtra.Key))
                        gi.CellValues[kvpExtra.Key] = kvpExtra.Value;
                }

                // Subtotals go into the header row only when they are shown above the data.
                if (SubtotalPosition == FlatSubtotalPosition.AboveData)
                {
                    foreach (var kvpSum in gi.SubTotals)
                    {
                        if (Columns.Contains(kvpSum.Key))
                            gi.CellValues[kvpSum.Key] = kvpSum.Value;
                    }
                }

                if (!isLastGroupLevel)
                {
                    BuildGroupLevel(dt, groupRows, level + 1, groupColsToUse, gi);
                }
                else
                {
                    gi.DetailDataRows.AddRange(groupRows);
                }

                // The subtotal row shares the header's SubTotals dictionary, not a copy.
                if (SubtotalPosition == FlatSubtotalPosition.BelowData || ShowGroupSubtotalRow)
                {
                    string subText = string.Format("Tổng cộng {0}:", displayVal);
                    FlatGroupRowInfo subInfo = new FlatGroupRowInfo
                    {
                        IsSubtotalRow = true,
                        GroupColumn = groupCol,
                        GroupValue = grp.Key,
                        DisplayText = subText,
                        Level = level,
                        ParentGroup = parentGroup,
                        SubTotals = gi.SubTotals
                    };
                    subInfo.Node = new FlatGridNode(this, subInfo);
                    gi.SubtotalInfo = subInfo;
                    if (treeColName != null)
                        subInfo.CellValues[treeColName] = subText;
                    foreach (var kvpSum in gi.SubTotals)
                    {
                        if (Columns.Contains(kvpSum.Key))
                            subInfo.CellValues[kvpSum.Key] = kvpSum.Value;
                    }
                }
            }
        }

        /// <summary>Mọi nhóm trong cây (cả gốc lẫn nhóm con) — để quản lý HeaderRow.</summary>
        private IEnumerable<FlatGroupRowInfo> AllGroupInfos()
        {
            if (groupRoots == null)
                yield break;
            // DFS iterative, khớp thứ tự duyệt khi xây lưới (hàng header trước subtotal)
            var stack = new Stack<FlatGroupRowInfo>();
            // Roots and subgroups are pushed in reverse so they are popped in list order, which is
            // a pre-order walk. Subtotal infos are not yielded.
            for (int i = groupRoots.Count - 1; i >= 0; i--)
                stack.Push(groupRoots[i]);
            while (stack.Count > 0)
            {
                var info = stack.Pop();
                yield return info;
                for (int i = info.SubGroups.Count - 1; i >= 0; i--)
                    stack.Push(info.SubGroups[i]);
            }
        }

        /// <summary>Nối các item hiển thị của nhóm (header → (mở rộng) chi tiết/con → subtotal) vào danh sách phẳng.
        /// Đồng bộ luôn RowIndex hiệu lực (HeaderRowIndex/SubtotalRowIndex) theo vị trí phẳng — bind grid theo
        /// HeaderRowIndex sẽ đúng cả khi nhóm bị gập (dòng subtotal không hiển thị).</summary>
        private static void AppendGroupItems(FlatGroupRowInfo info, List<object> items)
        {
            // The header index is recorded even for a collapsed group. SubtotalRowIndex stays -1
            // while collapsed, because the subtotal row is not in the list.
            info.HeaderRowIndex = items.Count;
            items.Add(info);
            info.SubtotalRowIndex = -1;
            if (info.IsCollapsed)
                return;
            if (info.SubGroups.Count > 0)
            {
                foreach (var sub in info.SubGroups)
                    AppendGroupItems(sub, items);
            }
            else
            {
                foreach (var dr in info.DetailDataRows)
                    items.Add(dr);
            }
            if (info.SubtotalInfo != null)
            {
                info.SubtotalRowIndex = items.Count;
                // The subtotal item gets its own HeaderRowIndex so that ReindexGroupRows can map
                // it like a header. The parent's SubtotalRowIndex is then copied from it.
                info.SubtotalInfo.HeaderRowIndex = items.Count;
                items.Add(info.SubtotalInfo);
            }
        }

        /// <summary>Dựng lại danh sách dòng nhóm từ cây nhóm (expand/collapse/sort) — giữ vị trí cuộn theo dòng dữ liệu.</summary>
        private void LayoutGroupRows(bool keepPosition)
        {
            object anchorItem = null;
            int anchorCol = -1;
            object anchorTop = null;
            // The anchors are the item objects, not row indexes, because the indexes change after
            // relayout. They are looked up again in the new list with IndexOf.
            if (keepPosition && groupRowItems != null)
            {
                Point cur = CurrentCellAddress;
                anchorItem = GroupItemAt(cur.Y);
                anchorCol = cur.X;
                anchorTop = GroupItemAt(FirstDisplayedScrollingRowIndex);
            }

            foreach (var info in AllGroupInfos())
            {
                info.HeaderRow = null;
                info.SubtotalRow = null;
                info.HeaderRowIndex = -1;
                info.SubtotalRowIndex = -1;
                if (info.SubtotalInfo != null)
                {
                    info.SubtotalInfo.HeaderRow = null;
                    info.SubtotalInfo.HeaderRowIndex = -1;
                }
            }

            List<object> items = new List<object>((groupAllRows != null ? groupAllRows.Count : 0) + 1024);
            if (groupRoots != null)
                foreach (var g in groupRoots)
                    AppendGroupItems(g, items);

            // Any edit is ended and the current cell released before Rows.Clear removes the row it
            // sits on.
            if (keepPosition)
            {
                if (IsCurrentCellInEditMode)
                    EndEdit();
                CurrentCell = null;
            }

            // Đổi items trước, rồi Rows.Clear — handler virtual mode đọc GroupItemAt theo Rows.Count
            groupRowItems = null;
            Rows.Clear();

            AddGroupRows(items);

            if (keepPosition && items.Count > 0)
            {
                // The top row is restored before the current cell. The current cell is set only if
                // its column still exists and is visible.
                int targetTopIndex = anchorTop != null ? items.IndexOf(anchorTop) : -1;
                if (targetTopIndex >= 0)
                {
                    try { FirstDisplayedScrollingRowIndex = targetTopIndex; }
                    catch (InvalidOperationException) { /* lưới chưa layout — bỏ qua */ }
                }

                int targetRow = anchorItem != null ? items.IndexOf(anchorItem) : -1;
                if (targetRow >= 0 && anchorCol >= 0 && anchorCol < Columns.Count && Columns[anchorCol].Visible)
                {
                    try { CurrentCell = base[anchorCol, targetRow]; }
                    catch (InvalidOperationException) { }
                }
            }
        }

        /// <summary>
        /// Gập/mở rộng một nhóm bằng cách nối/cắt phần chi tiết của nhóm trong danh sách dòng —
        /// toàn bộ dòng ngoài nhóm được giữ nguyên tuyệt đối (hiệu ứng giống FlexGrid: dòng con
        /// trải dần từ trên xuống dòng tiêu đề, không xáo trộn dòng phía trên). Trả về false khi
        /// không splice được (item hiện tại không khớp vùng nhóm hoặc nhóm quá lớn) để dựng lại toàn bộ danh sách.
        /// </summary>
        private bool TrySpliceGroupRows(FlatGroupRowInfo gInfo)
        {
            object[] items = groupRowItems;
            int headerIdx = gInfo != null ? gInfo.HeaderRowIndex : -1;
            // Splicing needs the header to still sit at its recorded index as the same object.
            // Otherwise the row list and the tree disagree.
            if (items == null || headerIdx < 0 || headerIdx >= items.Length || headerIdx >= Rows.Count ||
                !ReferenceEquals(items[headerIdx], gInfo))
                return false;

            bool wasCollapsed = gInfo.IsCollapsed;
            // Phần chi tiết dự kiến (tạm bỏ trạng thái gập để dựng đủ nội dung)
            gInfo.IsCollapsed = false;
            List<object> sub = new List<object>();
            // AppendGroupItems writes row indexes relative to sub, so gInfo's own HeaderRowIndex
            // becomes 0 and its descendants' indexes are also relative to sub. ReindexGroupRows
            // below rebuilds every index from the real row list.
            AppendGroupItems(gInfo, sub);
            gInfo.IsCollapsed = wasCollapsed;

            // sub[0] là chính nhóm; phần thực sự tách/nối là sub[1..] (header đã có sẵn trên lưới)
            int delta = sub.Count - 1;
            // A return of false tells the caller to rebuild the whole list instead.
            if (delta > 300)
                return false;             // nhóm rất lớn — dựng lại 1 lần nhanh hơn dịch chuyển dòng lẻ

            if (delta <= 0)
            {
                ReindexGroupRows(); // nhóm vốn không có chi tiết (rỗng) — chỉ cập nhật chỉ số
                return true;
            }

            Redraw = false;
            try
            {
                List<object> items2 = new List<object>(items);
                if (wasCollapsed)
                {
                    // collapse: cắt bỏ phần chi tiết ngay sau header (giữ toàn bộ nhóm khác)
                    if (headerIdx + delta >= items2.Count)
                        return false;     // phần chi tiết vượt quá danh sách hiện tại — dựng lại toàn bộ

                    // Ô hiện tại nằm trong phần sắp xóa — chuyển về dòng header
                    Point curP = CurrentCellAddress;
                    if (curP.Y > headerIdx && curP.Y <= headerIdx + delta)
                    {
                        if (IsCurrentCellInEditMode)
                            EndEdit();
                        int col = curP.X >= 0 && curP.X < Columns.Count && Columns[curP.X].Visible
                            ? curP.X : FirstDisplayedColumnIndex();
                        CurrentCell = col >= 0 ? base[col, headerIdx] : null;
                    }

                    // Rows are removed from the bottom up so that the indexes still to be removed
                    // do not shift.
                    for (int r = delta; r >= 1; r--)
                        Rows.RemoveAt(headerIdx + r);
                    items2.RemoveRange(headerIdx + 1, delta);
                    groupRowItems = items2.ToArray();
                }
                else
                {
                    // expand: chèn phần chi tiết dự kiến ngay sau header
                    items2.InsertRange(headerIdx + 1, sub.GetRange(1, delta));
                    // groupRowItems is replaced before Rows.Insert. Virtual-mode value requests
                    // for the new rows then already find their items.
                    groupRowItems = items2.ToArray();
                    Rows.Insert(headerIdx + 1, delta);
                    for (int i = headerIdx + 1; i <= headerIdx + delta; i++)
                    {
                        // Only group and subtotal rows are tagged and made read-only. Inserted
                        // DataRow rows stay editable.
                        if (!(groupRowItems[i] is FlatGroupRowInfo ri))
                            continue;
                        DataGridViewRow gr = Rows[i];
                        gr.Tag = ri;
                        gr.ReadOnly = true;
                    }
                }

                ReindexGroupRows();
                ApplyColor();
            }
            finally
            {
                Redraw = true;
                this.Invalidate();
                Footer?.Invalidate();
            }

            return true;
        }

        private int FirstDisplayedColumnIndex()
        {
            DataGridViewColumn c = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            return c != null ? c.Index : -1;
        }

        /// <summary>
        /// Khôi phục tham chiếu dòng lưới chia sẻ và chỉ số hiệu lực (<see cref="FlatGroupRowInfo.HeaderRowIndex"/>)
        /// cho mọi nhóm sau khi danh sách dòng thay đổi mà KHÔNG dựng lại (splice). <c>Rows.Count</c> có thể nhỏ
        /// hơn ánh xạ đầy đủ khi lưới đang layout — chỉ cập nhật phần đã bind.
        /// </summary>
        private void ReindexGroupRows()
        {
            foreach (var info in AllGroupInfos())
            {
                info.HeaderRow = null;
                info.HeaderRowIndex = -1;
                info.SubtotalRow = null;
                info.SubtotalRowIndex = -1;
                if (info.SubtotalInfo != null)
                {
                    info.SubtotalInfo.HeaderRow = null;
                    info.SubtotalInfo.HeaderRowIndex = -1;
                }
            }

            object[] items = groupRowItems;
            // Only rows that already exist on the grid are mapped. Items beyond Rows.Count keep
            // index -1.
            int mapped = Math.Min(items.Length, Rows.Count);
            for (int i = 0; i < mapped; i++)
            {
                if (items[i] is FlatGroupRowInfo info)
                {
                    info.HeaderRowIndex = i;
                    // SharedRow returns the row without unsharing it.
                    info.HeaderRow = Rows.SharedRow(i);
                }
            }
            // This second pass needs the subtotal indexes set in the first pass. Subtotal infos
            // are not part of the AllGroupInfos tree.
            foreach (var info in AllGroupInfos())
            {
                if (info.SubtotalInfo == null || info.SubtotalInfo.HeaderRowIndex < 0)
                    continue;
                info.SubtotalRowIndex = info.SubtotalInfo.HeaderRowIndex;
                info.SubtotalRow = info.SubtotalInfo.HeaderRow;
            }
        }

        /// <summary>Dựng lại lưới nhóm sau khi sort/filter đổi — giữ trạng thái gập/mở nhóm.</summary>
        private void RelayoutGroupRows()
        {
            Redraw = false;
            this.SuspendLayout();
            try
            {
                LayoutGroupRows(true);
                ApplyColor();
            }
            finally
            {
                this.ResumeLayout();
                Redraw = true;
                this.Invalidate();
                Footer?.Invalidate();
            }
        }

        /// <summary>Add rows to grid; virtual mode used (each item is FlatGroupRowInfo or DataRow). Dòng dữ liệu là DataRow thật — chỉnh sửa ánh xạ trực tiếp.</summary>
        private void AddGroupRows(List<object> items)
        {
            groupRowItems = items.ToArray();
            VirtualMode = true;

            if (items.Count == 0)
                return;

            Rows.Add(items.Count);

            // Tag & header refs trước — subtotal ref phụ thuộc Rows[index] đã tồn tại
            for (int i = 0; i < items.Count; i++)
            {
                if (!(items[i] is FlatGroupRowInfo gInfo0))
                    continue;
                DataGridViewRow gridRow = Rows[i];
                gridRow.Tag = gInfo0;
                gridRow.ReadOnly = true;
                gInfo0.HeaderRow = gridRow;
            }

            for (int i = 0; i < items.Count; i++)
            {
                if (!(items[i] is FlatGroupRowInfo gInfo))
                    continue;
                if (gInfo.IsSubtotalRow || gInfo.SubtotalRowIndex < 0 || gInfo.SubtotalRowIndex >= items.Count)
                    continue;
                gInfo.SubtotalRow = Rows[gInfo.SubtotalRowIndex];
            }
        }

        /// <summary>Thoát chế độ virtual của lưới nhóm (giữ virtual mode nếu còn nguồn virtual).</summary>
        private void ExitGroupVirtualMode()
        {
            if (groupRowItems == null)
                return;
            groupRowItems = null;
            groupRoots = null;
            groupCellOverrides = null;
            if (virtualSource == null)
                VirtualMode = false;
        }

        private object GroupItemAt(int rowIndex)
        {
            object[] items = groupRowItems;
            if (items == null || rowIndex < 0 || rowIndex >= items.Length)
                return null;
            return items[rowIndex];
        }

        private object GroupItemKey(int rowIndex)
        {
            // When there is no item, the boxed row index serves as the key, so overrides can still
            // be stored per row.
            return GroupItemAt(rowIndex) ?? (object)rowIndex;
        }

        private DataRow GroupDataRowAt(int rowIndex)
        {
            return GroupItemAt(rowIndex) as DataRow;
        }

        private object GetGroupCellValue(int rowIndex, int colIndex)
        {
            if (groupRowItems == null || colIndex < 0 || colIndex >= Columns.Count || rowIndex < 0)
                return null;
            return GetGroupItemValue(GroupItemKey(rowIndex), Columns[colIndex].Name);
        }

        /// <summary>Đọc giá trị cột từ DataRow gốc hoặc hàng nhóm.</summary>
        private object GetGroupItemValue(object item, string colName)
        {
            if (item == null || string.IsNullOrEmpty(colName))
                return null;

            // A stored override takes precedence over the DataRow value.
            if (groupCellOverrides != null &&
                groupCellOverrides.TryGetValue(item, out var overrides) &&
                overrides.TryGetValue(colName, out object ov))
                return ov;

            if (item is DataRow dr)
            {
                // The DataRow indexer throws on a deleted row, so null is returned for deleted and
                // detached rows.
                if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached)
                    return null;
                DataColumn c = dr.Table.Columns[colName];
                return c != null ? dr[c] : null;
            }
            if (item is FlatGroupRowInfo gInfo &&
                gInfo.CellValues.TryGetValue(colName, out object val))
                return val;
            return null;
        }

        /// <summary>Ghi giá trị khi sửa trên lưới group — DataRow thật nếu có thể, nếu không dùng override.</summary>
        private void PushGroupCellValue(int rowIndex, int colIndex, object value)
        {
            if (groupRowItems == null || colIndex < 0 || colIndex >= Columns.Count || rowIndex < 0)
                return;

            string colName = Columns[colIndex].Name;
            object key = GroupItemKey(rowIndex);

            if (key is DataRow dr)
            {
                DataColumn dc = dr.Table?.Columns[colName];
                if (dc != null && !dc.ReadOnly &&
                    dr.RowState != DataRowState.Deleted &&
                    dr.RowState != DataRowState.Detached)
                {
                    try
                    {
                        dr[dc] = DataViewVirtualSource.ConvertValue(value, dc.DataType);
                        // After a successful write, any earlier override for this cell is dropped
                        // so the real value shows.
                        if (groupCellOverrides != null && groupCellOverrides.TryGetValue(key, out var pending))
                            pending.Remove(colName);
                        return;
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Grouped CellValuePushed {0}: {1}", colName, ex.Message);
                    }
                }
            }

            // A read-only or missing column, or a failed conversion, ends here. The value is then
            // kept only as a display override and is not written to the table.
            if (groupCellOverrides == null)
                groupCellOverrides = new Dictionary<object, Dictionary<string, object>>();
            if (!groupCellOverrides.TryGetValue(key, out var map))
            {
                map = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                groupCellOverrides[key] = map;
            }
            map[colName] = value;
        }

        /// <summary>Mọi DataRow đã sắp xếp của lưới nhóm.</summary>
        [Browsable(false)]
        public IReadOnlyList<DataRow> GroupAllDataRows => groupAllRows;

        /// <summary>Tất cả dòng DataRow (group mode dùng toàn bộ dữ liệu đã tổng hợp).</summary>
        public IEnumerable<DataRow> AllDataRows()
        {
            // In group mode this includes rows hidden in collapsed groups.
            if (groupRowItems != null && groupAllRows != null)
                return groupAllRows;
            return VisibleDataRows();
        }

        /// <summary>Hàng chi tiết trong nhóm (kể cả nhóm con).</summary>
        public static IEnumerable<DataRow> GetGroupDetailDataRows(FlatGroupRowInfo gInfo)
        {
            if (gInfo == null)
                yield break;
            // Leaf groups hold detail rows and inner groups hold subgroups. Both are walked, and
            // deleted or detached rows are skipped.
            if (gInfo.DetailDataRows != null && gInfo.DetailDataRows.Count > 0)
            {
                foreach (DataRow dr in gInfo.DetailDataRows)
                {
                    if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached)
                        continue;
                    yield return dr;
                }
            }
            if (gInfo.SubGroups != null && gInfo.SubGroups.Count > 0)
            {
                foreach (FlatGroupRowInfo sub in gInfo.SubGroups)
                {
                    foreach (DataRow dr in GetGroupDetailDataRows(sub))
                        yield return dr;
                }
            }
        }

        /// <summary>Trạng thái checkbox cột cho toàn bộ chi tiết nhóm (checkbox đầu nhóm).</summary>
        public CheckState GetGroupCheckState(FlatGroupRowInfo gInfo, string colName)
        {
            if (gInfo == null || string.IsNullOrEmpty(colName))
                return CheckState.Unchecked;

            int total = 0;
            int checkedCount = 0;
            foreach (DataRow dr in GetGroupDetailDataRows(gInfo))
            {
                DataColumn c = dr.Table?.Columns[colName];
                // Rows whose table lacks the column are not counted. With no counted rows the
                // state is Unchecked.
                if (c == null) continue;
                total++;
                object v = dr[c];
                if (v != null && v != DBNull.Value && v.ToBool(false))
                    checkedCount++;
            }

            if (total == 0 || checkedCount == 0)
                return CheckState.Unchecked;
            if (checkedCount == total)
                return CheckState.Checked;
            return CheckState.Indeterminate;
        }

        /// <summary>Bật/tắt tất cả dòng trong nhóm (đã chọn hết → bỏ chọn; còn lại → chọn).</summary>
        public void ToggleGroupCheck(FlatGroupRowInfo gInfo, string colName)
        {
            if (gInfo == null || string.IsNullOrEmpty(colName) || !Columns.Contains(colName))
                return;

            DataGridViewColumn col = Columns[colName];
            bool isCheckCol = IsCheckColumn(col);
            // Check columns can be toggled even on a read-only grid or column.
            if ((ReadOnly || col.ReadOnly) && !isCheckCol)
                return;

            CheckState current = GetGroupCheckState(gInfo, colName);
            // Checked turns everything off. Indeterminate and Unchecked turn everything on.
            bool targetChecked = current != CheckState.Checked;

            List<DataRow> detailRows = null;
            Redraw = false;
            try
            {
                // The rows are materialized once, so the same set is written and passed to the
                // event.
                detailRows = GetGroupDetailDataRows(gInfo).ToList();
                if (detailRows.Count > 0)
                {
                    // The first row's table and column are used for every row.
                    DataTable dt = detailRows[0].Table;
                    DataColumn trackedCol = dt?.Columns[colName];
                    if (trackedCol != null && !trackedCol.ReadOnly)
                    {
                        object val = DataViewVirtualSource.ConvertValue((object)targetChecked, trackedCol.DataType);
                        dt.BeginLoadData();
                        try
                        {
                            foreach (DataRow dr in detailRows)
                            {
                                if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached)
                                    continue;
                                dr[trackedCol] = val;
                            }
                        }
                        finally { dt.EndLoadData(); }
                    }
                }
            }
            finally
            {
                Redraw = true;
                this.Invalidate();
            }

            // The event runs after drawing is restored, whenever the group has detail rows.
            if (detailRows != null && detailRows.Count > 0)
            {
                RaiseAfterGroupCheckEvent(colName, targetChecked, detailRows);
                if (isCheckCol)
                    AfterCheckChange();
            }
        }
    }
}
