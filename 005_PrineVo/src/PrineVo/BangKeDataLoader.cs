/*
 * Builds the stored-procedure parameter lists for the list-report grid and runs its loads in three
 * flows. The first is a paged or unpaged stream into the grid. The second is a summary query. The
 * third is a single-page export or full fetch. PrepareStream edits the caller's parameter list in
 * place and wraps it in a BangKeStreamPlan that BangKeStreamLoader then runs. The loader builds
 * MainTable from the batches and reports each one through a callback. For the unpaged master store
 * it asks for a grid handoff once about 40,000 rows have arrived. After the handoff, newer rows
 * collect in TailTable until BuildCombinedTable or AppendTailToGridTable merges them back in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WelteRex;
using PrineVo.Forms;
using PrineVo.Reports;

namespace PrineVo
{
    /// <summary>
    /// Server request prepared before it is dispatched to the SQL worker.
    /// The parameter list is owned by the plan after creation.
    /// </summary>
    internal sealed class BangKeStreamPlan
    {
        /// <summary>
        /// Name of the stored procedure to run; PrepareStream copies it unchanged from the report
        /// definition.
        /// </summary>
        internal string StoreName;
        /// <summary>
        /// This is the caller's own list, already edited in place by PrepareStream, not a copy.
        /// </summary>
        internal List<object> Parameters;
        internal bool StoreSupportsPaging;
        /// <summary>
        /// True only when the store has no paging and its name is sp_GetList_Master, with or
        /// without the dbo. prefix.
        /// </summary>
        internal bool IsUnpagedMaster;
    }

    /// <summary>
    /// Snapshot used by the page export flow. It keeps the report filters and
    /// sort parameters, and sets the paging pair to a single bounded page.
    /// </summary>
    internal sealed class BangKeExportQuery
    {
        internal List<object> Parameters;
        /// <summary>
        /// Row count the export settled on; it can be 0 when no known total, summary total or
        /// displayed count was found.
        /// </summary>
        internal int TotalRows;
    }

    /// <summary>
    /// Prepares report parameters (filter, sort, paging) and runs synchronous
    /// loads for the stream, summary and export flows.
    /// </summary>
    internal static class BangKeDataLoader
    {
        /// <summary>
        /// Fallback page size for export and full loads when no row total is known, so a single
        /// page request returns at most this many rows.
        /// </summary>
        public const int StreamingThreshold = 50000;

        /// <summary>
        /// Most rows a list keeps in its grid; past it the user is pointed to Excel export.
        /// </summary>
        public const int MaxLocalRows = StreamingThreshold;

        internal static BangKeStreamPlan PrepareStream(ReportDef report, List<object> parameters, string search, string sortColumn, bool sortDescending)
        {
            string name = report.StoreName; bool paging = ReportProcessor.StoreSupportsPaging(name);
            if (report.RemotePaging && (!paging || !ReportProcessor.StoreSupportsParameter(name, "@strFilter"))) throw new InvalidOperationException("Lỗi tải dữ liệu.");
            // Page parameters are stripped first; Load adds its own @Page and @PageSize later, so
            // values left over from an earlier request cannot leak in.
            ReportProcessor.RemovePageParams(parameters); AddRemoteSortParameters(report, parameters, sortColumn, sortDescending);
            if (ReportProcessor.StoreSupportsParameter(name, "@strFilter")) ReportProcessor.SetParameter(parameters, "@strFilter", SqlDbType.NVarChar, search); else ReportProcessor.RemoveParameter(parameters, "@strFilter");
            return new BangKeStreamPlan { StoreName = name, Parameters = parameters, StoreSupportsPaging = paging, IsUnpagedMaster = !paging && IsUnpagedMasterStore(name) };
        }

        /// <summary>
        /// A null name trims to null, which matches neither string, so the result is false.
        /// </summary>
        internal static bool IsUnpagedMasterStore(string storeName)
        {
            var name = storeName?.Trim(); return string.Equals(name, "sp_GetList_Master", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "dbo.sp_GetList_Master", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A blank sort column returns without touching the list, so any sort parameters from an
        /// earlier call stay in it.
        /// </summary>
        internal static void AddRemoteSortParameters(ReportDef report, List<object> parameters, string sortColumn, bool sortDescending)
        {
            if (report == null || string.IsNullOrWhiteSpace(report.StoreName) || string.IsNullOrWhiteSpace(sortColumn)) return;
            // Any store name containing "Detail", in any letter case, selects the detail form of
            // the ORDER BY text that SortResolver builds.
            bool detail = report.StoreName.IndexOf("Detail", StringComparison.OrdinalIgnoreCase) >= 0;
            if (ReportProcessor.StoreSupportsParameter(report.StoreName, "@OrderBy"))
            {
                var orderBy = SortResolver.ResolveOrderBy(sortColumn, sortDescending, detail); ReportProcessor.SetParameter(parameters, "@OrderBy", SqlDbType.NVarChar, orderBy);
            }
            else ReportProcessor.RemoveParameter(parameters, "@OrderBy");
            // @SortDescending is set or removed together with @SortColumn, so the store never
            // receives one of them without the other.
            if (ReportProcessor.StoreSupportsParameter(report.StoreName, "@SortColumn"))
            {
                ReportProcessor.SetParameter(parameters, "@SortColumn", SqlDbType.NVarChar, sortColumn); ReportProcessor.SetParameter(parameters, "@SortDescending", SqlDbType.Bit, sortDescending);
            }
            else { ReportProcessor.RemoveParameter(parameters, "@SortColumn"); ReportProcessor.RemoveParameter(parameters, "@SortDescending"); }
        }

        /// <summary>
        /// Sorting is dropped from a copy, so the caller's list keeps its sort parameters while the
        /// summary query runs without them.
        /// </summary>
        internal static DataTable LoadSummary(string storeName, List<object> parameters)
        {
            var summaryParameters = new List<object>(parameters); ReportProcessor.RemoveSortParams(summaryParameters); return ReportProcessor.LoadServerSummary(storeName, summaryParameters);
        }

        /// <summary>
        /// Has the same side effects on the caller's list as PrepareStream, then widens the request
        /// to one page that holds the full result.
        /// </summary>
        internal static BangKeExportQuery PrepareExport(ReportDef report, List<object> parameters, string search, string sortColumn, bool sortDescending, int knownTotal, int displayedRows, int streamingThreshold = StreamingThreshold)
        {
            string name = report.StoreName; ReportProcessor.RemovePageParams(parameters); AddRemoteSortParameters(report, parameters, sortColumn, sortDescending);
            if (ReportProcessor.StoreSupportsParameter(name, "@strFilter")) ReportProcessor.SetParameter(parameters, "@strFilter", SqlDbType.NVarChar, search); else ReportProcessor.RemoveParameter(parameters, "@strFilter");
            // A known total is trusted. Otherwise the summary store's TotalRows column from the
            // first row is used, if it exists and is not DBNull.
            int total = knownTotal; if (total <= 0 && !string.IsNullOrWhiteSpace(report.StoreSummary))
            {
                var summary = LoadSummary(report.StoreSummary, parameters); if (summary?.Rows.Count > 0 && summary.Columns.Contains("TotalRows") && summary.Rows[0]["TotalRows"] != DBNull.Value) total = Convert.ToInt32(summary.Rows[0]["TotalRows"]);
            }
            // Example: knownTotal 0 and no summary store with 120 displayed rows gives a total of
            // 120. With 0 displayed rows the total stays 0, and the page size below falls back to
            // 50000.
            if (total <= 0) total = displayedRows;
            if (ReportProcessor.StoreSupportsPaging(name))
            {
                ReportProcessor.SetParameter(parameters, "@Page", SqlDbType.Int, 1);
                ReportProcessor.SetParameter(parameters, "@PageSize", SqlDbType.Int, Math.Max(1, total > 0 ? total : streamingThreshold));
            }
            return new BangKeExportQuery { Parameters = parameters, TotalRows = total };
        }

        /// <summary>
        /// Page 1 with a page size equal to the total asks the store for every row in one call. A
        /// non-positive total falls back to the threshold.
        /// </summary>
        internal static DataTable LoadCompleteTable(string storeName, List<object> parameters, string search, int effectiveTotal, int streamingThreshold = StreamingThreshold)
        {
            if (ReportProcessor.StoreSupportsPaging(storeName))
            {
                ReportProcessor.SetParameter(parameters, "@Page", SqlDbType.Int, 1);
                ReportProcessor.SetParameter(parameters, "@PageSize", SqlDbType.Int, Math.Max(1, effectiveTotal > 0 ? effectiveTotal : streamingThreshold));
            }
            if (ReportProcessor.StoreSupportsParameter(storeName, "@strFilter")) ReportProcessor.SetParameter(parameters, "@strFilter", SqlDbType.NVarChar, search); else ReportProcessor.RemoveParameter(parameters, "@strFilter");
            // The helper column __TotalRows is dropped so that callers get only the report's own
            // columns.
            var table = Db.FetchTable(storeName, parameters.ToArray()); if (table != null && table.Columns.Contains("__TotalRows")) table.Columns.Remove("__TotalRows"); return table;
        }
    }
    /// <summary>
    /// A stream batch with the number of rows loaded so far and whether the
    /// grid handoff is due.
    /// </summary>
    internal sealed class BangKeStreamBatch
    {
        internal DataTable Table;
        internal bool IsFirst;
        internal bool NeedsHandoff;
        internal int LoadedRows;
    }

    internal sealed class BangKeStreamLoader
    {
        /// <summary>
        /// Row count at which the unpaged master stream starts setting NeedsHandoff.
        /// </summary>
        private const int HandoffRows = 40000;
        private readonly ReportDef _report;
        private readonly PageContext _page;
        private readonly BangKeStreamPlan _plan;
        private readonly int _maximumGridRows;
        private readonly bool _separateTotal;
        private readonly System.Threading.CancellationToken _cancellationToken;
        private readonly Func<bool> _isCurrent;
        private readonly Action<BangKeStreamBatch> _onBatch;
        internal DataTable MainTable { get; private set; }
        internal DataTable TailTable { get; private set; }
        internal bool HasHandedOff { get; private set; }
        internal int LoadedRows { get; private set; }
        /// <summary>
        /// Row count frozen at handoff. Each tail merge adds to it, so LoadedRows can be computed
        /// without counting MainTable again.
        /// </summary>
        private int _handoffRowCount;
        internal BangKeStreamLoader(ReportDef report, PageContext page, BangKeStreamPlan plan, int maximumGridRows, bool separateTotal, System.Threading.CancellationToken cancellationToken, Func<bool> isCurrent, Action<BangKeStreamBatch> onBatch) { _report = report; _page = page; _plan = plan; _maximumGridRows = maximumGridRows; _separateTotal = separateTotal; _cancellationToken = cancellationToken; _isCurrent = isCurrent; _onBatch = onBatch; }

        internal bool Load()
        {
            // The executor lives only for this call, and each streaming path below runs inside it
            // with a 300-second command timeout.
            using (var executor = Db.Executor())
            {
                executor.CommandTimeout = 300;
                if (_report.RemotePaging)
                {
                    // The parameters are copied so that this page's @Page and @PageSize values do
                    // not stay in the plan's list.
                    var pagedParameters = new List<object>(_plan.Parameters); ReportProcessor.SetParameter(pagedParameters, "@Page", SqlDbType.Int, _page.PageIndex); ReportProcessor.SetParameter(pagedParameters, "@PageSize", SqlDbType.Int, _page.PageSize);
                    // Batches that arrive after the request stops being current are dropped. When
                    // the total is not loaded separately, the first row's __TotalRows sets the
                    // page total, and the column is then removed before the batch reaches
                    // AcceptBatch.
                    executor.StreamTable(_plan.StoreName, 200, 1000, _page.PageSize, batch => { _cancellationToken.ThrowIfCancellationRequested(); if (!_isCurrent()) return; if (batch.Columns.Contains("__TotalRows")) { if (!_separateTotal && batch.Rows.Count > 0) _page.Total = Convert.ToInt32(batch.Rows[0]["__TotalRows"]); batch.Columns.Remove("__TotalRows"); } AcceptBatch(batch); }, _cancellationToken, pagedParameters.ToArray());
                    // The remote-paging path always returns false; the other paths return whatever
                    // their ReportProcessor streaming call returns.
                    return false;
                }
                // The unpaged master store is the only case that also passes the grid row limit to
                // the unpaged streaming call.
                return _plan.StoreSupportsPaging ? ReportProcessor.StreamPagedServerData(executor, _plan.StoreName, _plan.Parameters, _page.PageIndex, _page.PageSize, AcceptBatch, _cancellationToken) : _plan.IsUnpagedMaster ? ReportProcessor.StreamUnpagedServerData(executor, _plan.StoreName, _plan.Parameters, AcceptBatch, _cancellationToken, _maximumGridRows) : ReportProcessor.StreamUnpagedServerData(executor, _plan.StoreName, _plan.Parameters, AcceptBatch, _cancellationToken);
            }
        }

        /// <summary>
        /// Complete ownership transfer. Raw batch rows loaded after this call are
        /// returned through <see cref="TailTable"/>; callers may call it only once.
        /// </summary>
        internal void HandOffToGrid()
        {
            // A second call, or a call before any batch has arrived, throws. HasHandedOff
            // therefore changes only once, from false to true.
            if (HasHandedOff || MainTable == null) throw new InvalidOperationException("No table is ready for grid handoff.");
            _handoffRowCount = LoadedRows; HasHandedOff = true;
        }

        // TotalRows and BuildCombinedTable come from BangKeStreamLoader.cs, which stays out of the
        // build: SydaraBangKe reads them. Here no stream reports a total, so TotalRows stays -1.
        /// <summary>
        /// Stays -1 unless the unpaged master stream reports a total. The other paths never set it.
        /// </summary>
        internal int TotalRows { get; private set; } = -1;

        // Gộp bảng chính với ngăn đệm thành một bảng đầy đủ.
        internal DataTable BuildCombinedTable()
        {
            // Returns null when there is no handoff yet or nothing is waiting in the tail.
            if (!HasHandedOff || TailTable == null || TailTable.Rows.Count == 0) return null;
            // The merge happens on a copy, and the copy then replaces MainTable. The table object
            // that was handed to the grid is not changed.
            var combined = MainTable.Copy();
            combined.BeginLoadData();
            try
            {
                foreach (DataRow row in TailTable.Rows) combined.ImportRow(row);
            }
            finally
            {
                combined.EndLoadData();
            }
            MainTable = combined;
            // After the merge the counter covers the tail rows. A later batch will start a new
            // TailTable, because TailTable is set to null here.
            _handoffRowCount += TailTable.Rows.Count;
            TailTable = null;
            return combined;
        }

        /// <summary>
        /// Unlike BuildCombinedTable, this imports the tail rows straight into the existing
        /// MainTable, so the grid's own table grows in place.
        /// </summary>
        internal bool AppendTailToGridTable()
        {
            if (!HasHandedOff || TailTable == null || TailTable.Rows.Count == 0) return false;
            MainTable.BeginLoadData();
            try { foreach (DataRow row in TailTable.Rows) MainTable.ImportRow(row); }
            finally { MainTable.EndLoadData(); }
            _handoffRowCount += TailTable.Rows.Count; TailTable = null;
            return true;
        }

        private void AcceptBatch(DataTable batch)
        {
            // The first batch becomes MainTable itself, even when it is empty. Later batches are
            // copied row by row into it.
            _cancellationToken.ThrowIfCancellationRequested(); bool first = MainTable == null;
            if (first) MainTable = batch;
            else if (batch.Rows.Count > 0)
            {
                // Once the handoff is done, new rows go to the tail. The first batch after a
                // handoff or a merge becomes TailTable.
                var destination = HasHandedOff ? TailTable : MainTable;
                if (destination == null) TailTable = batch;
                else { destination.BeginLoadData(); try { foreach (DataRow row in batch.Rows) destination.ImportRow(row); } finally { destination.EndLoadData(); } }
            }
            // Example: handoff at 40,000 rows followed by a 1,000-row batch gives 40,000 + 1,000 =
            // 41,000.
            LoadedRows = (HasHandedOff ? _handoffRowCount : MainTable.Rows.Count) + (TailTable?.Rows.Count ?? 0);
            // The callback receives the raw batch, not the table it was merged into. NeedsHandoff
            // stays true on every batch from the threshold until HandOffToGrid is called.
            _onBatch(new BangKeStreamBatch { Table = batch, IsFirst = first, NeedsHandoff = _plan.IsUnpagedMaster && !HasHandedOff && LoadedRows >= HandoffRows, LoadedRows = LoadedRows });
        }
    }
}
