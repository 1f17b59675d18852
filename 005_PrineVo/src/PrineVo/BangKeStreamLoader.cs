/*
 * Streams a report's rows from the database and gathers them into a main DataTable, calling
 * onBatch after each accepted batch with progress and whether the grid should take the table. Load
 * picks one of three streaming paths: server paging with @Page and @PageSize, a store that pages
 * itself, or an unpaged stream. Every path feeds AcceptBatch, which fills MainTable until
 * HandOffToGrid is called and buffers later rows in TailTable. BuildCombinedTable then merges that
 * buffer into a fresh copy, so no rows are added to a table after it has been handed off.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using WelteRex;
using PrineVo.Forms;
using PrineVo.Reports;

namespace PrineVo
{
    // Chạy trên worker thread — tuyệt đối KHÔNG đụng control.
    // Lấy stream từ DB, gộp vào hai DataTable nền, báo tiến độ qua onBatch,
    // và bàn giao bảng chính cho lưới khi đủ ngưỡng.
    internal sealed class BangKeStreamLoader
    {
        // Ngưỡng bàn giao bảng chính sang lưới.
        private const int HandoffRows = 40000;

        private readonly ReportDef _report;
        private readonly PageContext _page;
        private readonly BangKeStreamPlan _plan;
        private readonly int _maximumGridRows;
        private readonly bool _separateTotal;
        private readonly CancellationToken _cancellationToken;
        private readonly Func<bool> _isCurrent;
        private readonly Action<BangKeStreamBatch> _onBatch;
        /// <summary>
        /// Row count frozen at handoff and raised by each tail merge; after handoff, LoadedRows is
        /// this plus the rows still in TailTable.
        /// </summary>
        private int _handoffRowCount;

        internal BangKeStreamLoader(
            ReportDef report, PageContext page, BangKeStreamPlan plan,
            int maximumGridRows, bool separateTotal,
            CancellationToken cancellationToken, Func<bool> isCurrent,
            Action<BangKeStreamBatch> onBatch)
        {
            _report = report;
            _page = page;
            _plan = plan;
            _maximumGridRows = maximumGridRows;
            _separateTotal = separateTotal;
            _cancellationToken = cancellationToken;
            _isCurrent = isCurrent;
            _onBatch = onBatch;
        }

        // Bảng chính (bàn giao cho lưới) và ngăn đệm cho các dòng đến sau khi bàn giao.
        internal DataTable MainTable { get; private set; }
        internal DataTable TailTable { get; private set; }
        internal bool HasHandedOff { get; private set; }
        /// <summary>
        /// -1 means no total is known; only the unpaged master path sets it, through the callback
        /// passed in Load.
        /// </summary>
        internal int TotalRows { get; private set; } = -1;
        internal int LoadedRows { get; private set; }

        internal bool Load()
        {
            using (var db = Db.Executor())
            {
                db.CommandTimeout = 300;
                if (_report.RemotePaging)
                {
                    // The page values are set on this private copy, so the plan's own parameter
                    // list is not changed.
                    var streamParameters = new System.Collections.Generic.List<object>(_plan.Parameters);
                    ReportProcessor.SetParameter(streamParameters, "@Page", SqlDbType.Int, _page.PageIndex);
                    ReportProcessor.SetParameter(streamParameters, "@PageSize", SqlDbType.Int, _page.PageSize);
                    db.StreamTable(_plan.StoreName, 200, 1000, _page.PageSize,
                        batch =>
                        {
                            _cancellationToken.ThrowIfCancellationRequested();
                            // A superseded load drops its batches here, so neither AcceptBatch nor
                            // onBatch sees them.
                            if (!_isCurrent()) return;
                            // The server's row count arrives in a __TotalRows column. It is read
                            // from the first row only when the total is not fetched separately.
                            // The column is removed in both cases so it never joins the table's
                            // schema.
                            if (batch.Columns.Contains("__TotalRows"))
                            {
                                if (!_separateTotal && batch.Rows.Count > 0)
                                    _page.Total = Convert.ToInt32(batch.Rows[0]["__TotalRows"]);
                                batch.Columns.Remove("__TotalRows");
                            }
                            AcceptBatch(batch);
                        },
                        _cancellationToken,
                        streamParameters.ToArray());
                    // On this path the total goes into _page.Total, and the method returns false.
                    return false;
                }
                if (_plan.StoreSupportsPaging)
                {
                    return ReportProcessor.StreamPagedServerData(db, _plan.StoreName, _plan.Parameters,
                        _page.PageIndex, _page.PageSize, AcceptBatch, _cancellationToken);
                }
                // Only the unpaged master passes the grid row limit and a callback that records
                // the server's total in TotalRows.
                return _plan.IsUnpagedMaster
                    ? ReportProcessor.StreamUnpagedServerData(db, _plan.StoreName, _plan.Parameters,
                        AcceptBatch, _cancellationToken,
                        _maximumGridRows, total => TotalRows = total)
                    : ReportProcessor.StreamUnpagedServerData(db, _plan.StoreName, _plan.Parameters,
                        AcceptBatch, _cancellationToken);
            }
        }

        internal void HandOffToGrid()
        {
            // Handoff happens once, and it needs the first batch to have arrived, because
            // MainTable is that batch object itself.
            if (HasHandedOff || MainTable == null) throw new InvalidOperationException("No table is ready for grid handoff.");
            // Freezing the count here lets LoadedRows keep growing while new rows go to TailTable
            // instead of MainTable.
            _handoffRowCount = LoadedRows;
            HasHandedOff = true;
        }

        // Gộp bảng chính với ngăn đệm thành một bảng đầy đủ.
        internal DataTable BuildCombinedTable()
        {
            // Returns null when there is nothing to merge, leaving MainTable as it is.
            if (!HasHandedOff || TailTable == null || TailTable.Rows.Count == 0) return null;
            // Merging into a copy leaves the grid's table untouched. BeginLoadData and EndLoadData
            // suspend notifications and constraint checks during the import.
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
            // Example: 40,000 rows at handoff plus 6,000 in the tail gives 46,000. Clearing
            // TailTable makes the next batch start a new tail.
            _handoffRowCount += TailTable.Rows.Count;
            TailTable = null;
            return combined;
        }

        private void AcceptBatch(DataTable batch)
        {
            _cancellationToken.ThrowIfCancellationRequested();
            // The first batch becomes MainTable even if it is empty, so its schema is the one
            // later rows are imported into. Later empty batches are skipped.
            bool first = MainTable == null;
            if (first) MainTable = batch;
            else if (batch.Rows.Count > 0)
            {
                DataTable target = HasHandedOff ? TailTable : MainTable;
                // The first batch after a handoff or a merge becomes the tail table itself.
                if (target == null) TailTable = batch;
                else
                {
                    target.BeginLoadData();
                    try
                    {
                        foreach (DataRow row in batch.Rows) target.ImportRow(row);
                    }
                    finally
                    {
                        target.EndLoadData();
                    }
                }
            }
            // Example: handed off at 40,000 with 2,500 rows in the tail gives 42,500. Before
            // handoff TailTable is null, so only MainTable is counted.
            LoadedRows = (HasHandedOff ? _handoffRowCount : MainTable.Rows.Count) + (TailTable?.Rows.Count ?? 0);
            // Table is the raw batch, which may be the very object now used as MainTable or
            // TailTable. NeedsHandoff is set on every batch once an unpaged master reaches 40,000
            // rows, until HandOffToGrid runs.
            _onBatch(new BangKeStreamBatch
            {
                Table = batch, IsFirst = first,
                NeedsHandoff = _plan.IsUnpagedMaster && !HasHandedOff && LoadedRows >= HandoffRows,
                LoadedRows = LoadedRows
            });
        }
    }
}
