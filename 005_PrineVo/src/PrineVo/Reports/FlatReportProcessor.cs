/*
 * Binds report data into a FlatGrid and applies the report's grid options, merging, colours and a
 * default sort. LoadDataAsync reads parameters from the form, fetches data on a thread-pool task
 * and hands the result to BindData. BindData picks one of three paths: it refills the current
 * table in place for a remote page with unchanged columns, it swaps the data but keeps the
 * horizontal scroll when the same grid view is already shown, or it does a full rebind with grid
 * formatting. Redraw and group rebuilding stay suspended for the whole bind and are resumed once,
 * whether or not binding throws. GetCopyTableGrid returns a detached copy of the bound table in
 * its view's sort order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace PrineVo.Reports
{
    public static class FlatReportProcessor
    {
        /// <summary>
        /// Row-count limit for cell merging in ApplyMergeCols: a table of 5000 rows still merges,
        /// but one of 5001 rows does not.
        /// </summary>
        public const int MaximumRowsForCellMerging = 5000;

        /// <summary>
        /// Copies the report's grouping, aggregate and show-on-groups settings onto the grid and
        /// returns the same report so calls can chain. A null report is returned as null and the
        /// grid is left untouched.
        /// </summary>
        public static ReportDef BindGridOptions(this ReportDef report, FlatGrid g)
        {
            if (report == null) return report;

            if (report.GroupByCols?.Count > 0)
                g.GroupBy(report.GroupByCols.ToArray());

            if (report.AggCols?.Count > 0)
            {
                // Keys compare case-insensitively, so "Amount" and "amount" become one entry and
                // the later one in AggCols wins.
                var flatAggs = new Dictionary<string, FlatAggregate>(StringComparer.OrdinalIgnoreCase);
                foreach (var item in report.AggCols)
                {
                    // Each aggregate value is converted through its string form, so a member name
                    // or a numeric string parses, and any other text drops that column silently.
                    if (System.Enum.TryParse<FlatAggregate>(item.Value.ToString(), out var agg))
                        flatAggs[item.Key] = agg;
                }
                g.WithAggCols(flatAggs);
            }

            // Applied even when the report has no group or aggregate columns.
            g.ShowOnGroups(report.ShowOnGroups);
            return report;
        }

        /// <summary>
        /// Tải dữ liệu theo cơ chế ReportProcessor cũ rồi bind vào FlatGrid.
        /// </summary>
        public static async Task LoadDataAsync(this ReportDef report, IBangKeForm form, FlatGrid g)
        {
            if (report == null) return;
            // The hook runs before parameters are read, so changes it makes to the report affect
            // this load.
            report.OnBeforeLoad?.Invoke(report);
            var paramList = ReportProcessor.GetParams(report, form as Form);
            // Loading runs on a thread-pool thread; the code after the await continues on the
            // captured context, which is the UI thread for a WinForms caller.
            var data = await Task.Run(() => ReportProcessor.LoadBangKeData(report, form.Page, paramList));
            BindData(report, form as Form, g, data);
        }

        /// <summary>
        /// Bind DataTable đã load vào FlatGrid.
        /// </summary>
        public static void BindData(this ReportDef report, Form form, FlatGrid g, object data)
        {
            // Elapsed time covers the whole bind and is logged in the finally block, even when
            // binding throws.
            var stopwatch = Stopwatch.StartNew();
            // Redraw and group rebuilding are suspended so the many grid changes below produce one
            // repaint and one regroup instead of one per step.
            g.Redraw = false;
            g.SuspendGroupRebuild();
            var rebuildPending = false;
            try
            {
                var newTable = data as DataTable;
                var current = g.Table;
                var sameColumns = ReportProcessor.HaveSameColumns(current, newTable);
                // Remote paging takes the in-place path only when the new page has the same
                // columns as the bound table; a changed column set falls through to a full rebind.
                var remotePage = report.RemotePaging && sameColumns;

                if (remotePage)
                {
                    // When the new page is the same instance as the bound table, nothing is
                    // copied.
                    if (!ReferenceEquals(current, newTable))
                    {
                        // With grouping active or nothing bound yet, the new table becomes the
                        // data source; otherwise the bound table is cleared and refilled row by
                        // row, so the grid keeps the same DataTable instance.
                        if (g.GroupCols.Count > 0 || g.DataSource == null)
                            g.DataSource = data;
                        else
                        {
                            // BeginLoadData suspends notifications, index upkeep and constraints
                            // during the import; the finally block restores them even if an import
                            // fails.
                            current.BeginLoadData();
                            try
                            {
                                current.Clear();
                                foreach (DataRow row in newTable.Rows)
                                    current.ImportRow(row);
                            }
                            finally
                            {
                                current.EndLoadData();
                            }
                        }
                    }
                }
                else if (sameColumns &&
                         !string.IsNullOrEmpty(g.GridViewName) &&
                         string.Equals(g.GridViewName, g.ReduceGridName(report.GridName), StringComparison.OrdinalIgnoreCase))
                {
                    // Same columns and a grid view that already matches the reduced report grid
                    // name mean the layout is kept: only the data is swapped, and the earlier
                    // horizontal scroll offset is put back.
                    var scrollOffset = g.HorizontalScrollingOffset;
                    g.DataSource = data;
                    RestoreHorizontalScroll(g, scrollOffset);
                }
                else
                {
                    // Every other case reapplies the full grid format for the report's grid name
                    // after binding.
                    g.DataSource = data;
                    g.SetFormatGrid(report.GridName);
                }

                // These steps run after every binding path, so subtotals, colours, merge columns
                // and adapter options follow the newly bound data.
                g.ColColor = report.ColColor;
                g.LoadSubTotals();
                g.ApplyColor();
                // newTable is null when data is not a DataTable; merging is then allowed whatever
                // the row count.
                ApplyMergeCols(report, g, newTable);
                var bangKe = form as IBangKeForm;
                if (bangKe?.Adapter != null)
                {
                    bangKe.Adapter.OnFlatGridOptions(g);
                    bangKe.ConfigureOutputCountColumns();
                }
                // Server already returns a page in the client's requested Sort order. Reapplying
                // grid sort on a remote page would sort only that page and mislead users about the
                // full result set. Local C1 paging keeps its grid-sort behavior.
                if (!report.RemotePaging && !remotePage)
                    ApplyDefaultSort(form, report, g);
                // The flag is set before the call, so if ResumeGroupRebuild itself throws, the
                // finally block does not call it a second time.
                rebuildPending = true;
                g.ResumeGroupRebuild();
                (form as SydaraBangKe)?.SyncFlatGrid();
                g.AdjustLastColumnWidth();
            }
            finally
            {
                // Resumes group rebuilding only when an exception stopped the try block before its
                // own resume call.
                if (!rebuildPending)
                    g.ResumeGroupRebuild();
                g.Redraw = true;
                stopwatch.Stop();
                ReportProcessor.log.Info("[{0}] Render data (FlatGrid) in {1} seconds", report.FormName, stopwatch.Elapsed.TotalSeconds);
            }
        }

        private static void ApplyMergeCols(ReportDef report, FlatGrid g, DataTable table)
        {
            // Passes only merge columns that exist in the grid, or null to turn merging off. For
            // example, MergeCols {"A","B"} with only A in the grid merges A at 1200 rows, and
            // merges nothing at 6000 rows.
            var mergeAllowed = table == null || table.Rows.Count <= MaximumRowsForCellMerging;
            g.SetMergeColumns(mergeAllowed
                ? report.MergeCols.Where(c => g.Columns.Contains(c))
                : null);
        }

        private static void RestoreHorizontalScroll(FlatGrid g, int scrollOffset)
        {
            // Nothing to restore when the saved offset is zero or negative, or when the rebind
            // already left the grid at that offset.
            if (scrollOffset <= 0 || g.HorizontalScrollingOffset == scrollOffset)
                return;

            try
            {
                g.HorizontalScrollingOffset = scrollOffset;
            }
            catch (ArgumentOutOfRangeException)
            {
                // C1 measures the rendered width lazily while the form is being built.
                // Keep legacy non-remote restoration best effort rather than aborting the bind.
            }
        }

        /// <summary>
        /// Áp default sort AFTER bind chứ KHÔNG qua C1.Sort pre-bind. Root cause: C1.Sort pre-bind fires
        /// ColumnHeaderClicked → OnSort cancel → g.Sort = SingleColumn disables header clicks per column.
        /// </summary>
        private static void ApplyDefaultSort(Form form, ReportDef report, FlatGrid g)
        {
            try
            {
                // Sort column order of preference: the report's OrderBy if the grid has it, then
                // the first of NgayLap, NgayCT and NgayHoaDon that is present; with none of these,
                // no sort is applied. For example, an empty OrderBy with NgayCT and NgayHoaDon in
                // the grid sorts by NgayCT.
                string sortCol = null;
                if (!string.IsNullOrEmpty(report.OrderBy) && g.Columns.Contains(report.OrderBy))
                    sortCol = report.OrderBy;
                else if (g.Columns.Contains("NgayLap"))
                    sortCol = "NgayLap";
                else if (g.Columns.Contains("NgayCT"))
                    sortCol = "NgayCT";
                else if (g.Columns.Contains("NgayHoaDon"))
                    sortCol = "NgayHoaDon";

                if (sortCol == null) return;

                // Direction starts from the report's SortOrder; for an IBangKeForm, a non-empty
                // system setting overrides it, giving ascending when TalriRo.CoreCols.Is("ASC",
                // setting) is true and descending otherwise.
                var defaultAsc = report.SortOrder;
                var setting = ThamSoHeThong.BangKeSortAscTheoUser;
                if (form is IBangKeForm && !string.IsNullOrEmpty(setting))
                    defaultAsc = TalriRo.CoreCols.Is("ASC", setting) ? GridSortOrder.Asc : GridSortOrder.Desc;

                g.SortByColumn(sortCol,
                    defaultAsc == GridSortOrder.Asc
                        ? System.ComponentModel.ListSortDirection.Ascending
                        : System.ComponentModel.ListSortDirection.Descending);
            }
            catch (Exception ex)
            {
                // A failed sort is only logged as a warning and never aborts the bind.
                ReportProcessor.log.Warn("[{0}] Default sort failed: {1}", report.FormName, ex.Message);
            }
        }

        public static DataTable GetCopyTableGrid(FlatGrid g)
        {
            // Returns null when no table is bound. Otherwise the table is copied, and if its
            // default view has a sort expression, the copy is re-sorted with that expression and
            // materialised with ToTable; only the sort expression is carried over to the copy.
            var tbl = g.Table;
            if (tbl == null) return null;
            var dt = tbl.Copy();
            var sortExp = tbl.DefaultView.Sort;
            if (!string.IsNullOrEmpty(sortExp))
            {
                var view = dt.DefaultView;
                view.Sort = sortExp;
                return view.ToTable();
            }
            return dt;
        }
    }
}
