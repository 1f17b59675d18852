/*
 * Answers grid, row-count and health queries from the sync adapters in
 * SyncManager.AdapterByEntity, looking each one up by entity type and using it only when it is an
 * IRowAdapter. Grid loads are reported through GridDataLoadResult, which separates a cache that
 * cannot serve the data (disabled, missing adapter, sync in progress) from a load that threw.
 * GetHealthTable flattens the health snapshot into a DataTable for display.
 */
using NLog;
using System;
using System.Data;

namespace PrineVo.Sync
{
    public class SyncDataProcessor
    {
        public static readonly Logger log = LogManager.GetLogger("SyncData");
         
        public DataTable SelectTable(EntityTableType entityType)
        {
            // Returns null both when the cache is off and when the entity has no row adapter, so
            // callers cannot tell the two cases apart.
            if (!SyncManager.AllowSyncAdapter) return null;
            SyncManager.AdapterByEntity.TryGetValue(entityType, out ISyncAdapter adapter);
            if (adapter is IRowAdapter rowAdapter)
            {
                return rowAdapter.SelectTable();
            }
            return null;
        }

        public int GetRowCount(EntityTableType entityType)
        {
            // Unlike the other queries, this one does not check AllowSyncAdapter. A missing or
            // non-row adapter gives 0.
            SyncManager.AdapterByEntity.TryGetValue(entityType, out ISyncAdapter adapter);
            return adapter is IRowAdapter rowAdapter ? rowAdapter.Total : 0;
        }

        public GridDataLoadResult TryLoadGridData(EntityTableType entityType, LoadGridContext ctx)
        {
            if (!SyncManager.AllowSyncAdapter)
            {
                return GridDataLoadResult.Unavailable();
            }
            try
            {
                SyncManager.AdapterByEntity.TryGetValue(entityType, out ISyncAdapter adapter);
                if (adapter is IRowAdapter rowAdapter)
                {
                    // Status is Unavailable while the adapter is syncing, the same as for a
                    // disabled cache.
                    if (rowAdapter.IsSyncing)
                    {
                        return GridDataLoadResult.Unavailable();
                    }
                    return GridDataLoadResult.Success(rowAdapter.LoadGridData(ctx));
                }
            }
            catch (Exception ex)
            {
                // Adapter exceptions are logged with only their message and returned as Failed,
                // carrying the exception for the caller.
                log.Error("Error load grid data {0}, {1}", entityType, ex.Message);
                return GridDataLoadResult.Failed(ex);
            }
            // Reached when no adapter, or one that is not an IRowAdapter, is registered for the
            // entity type.
            return GridDataLoadResult.Unavailable();
        }

        public DataTable LoadGridData(EntityTableType entityType, LoadGridContext ctx)
        {
            // Data is null for Unavailable and Failed results, so null here covers a disabled
            // cache, a missing adapter, an active sync and a load error alike.
            return TryLoadGridData(entityType, ctx).Data;
        }

        public DataTable GetHealthTable()
        {
            // Rows come from the default snapshot, which includes only adapters that allow sync
            // and is ordered by entity name.
            var rows = SyncManager.GetHealthSnapshot();
            var dt = new DataTable("SyncHealth");
            dt.Columns.Add("EntityType", typeof(int));
            dt.Columns.Add("EntityName", typeof(string));
            dt.Columns.Add("LastSyncTime", typeof(DateTime));
            dt.Columns.Add("LastRepairTime", typeof(DateTime));
            dt.Columns.Add("LastLocalOffset", typeof(long));
            dt.Columns.Add("LastRemoteOffset", typeof(long));
            dt.Columns.Add("LastRowCount", typeof(long));
            dt.Columns.Add("LastRemoteRowCount", typeof(long));
            dt.Columns.Add("LastError", typeof(string));
            dt.Columns.Add("LastRepairReason", typeof(string));
            dt.Columns.Add("ConsecutiveMismatchCount", typeof(int));
            dt.Columns.Add("ConsecutiveErrorCount", typeof(int));
            dt.Columns.Add("LastDeletedRowCount", typeof(int));
            dt.Columns.Add("LastPendingChangeCount", typeof(int));
            dt.Columns.Add("LastPageSize", typeof(int));
            dt.Columns.Add("LastSyncMode", typeof(string));
            dt.Columns.Add("LastSyncDurationSeconds", typeof(double));
            dt.Columns.Add("IsSyncing", typeof(bool));

            foreach (var x in rows)
            {
                var r = dt.NewRow();
                r["EntityType"] = (int)x.EntityType;
                r["EntityName"] = x.EntityName ?? "";
                // Nullable times become DBNull and null strings become empty, so every snapshot
                // row fits the typed columns.
                r["LastSyncTime"] = x.LastSyncTime.HasValue ? (object)x.LastSyncTime.Value : DBNull.Value;
                r["LastRepairTime"] = x.LastRepairTime.HasValue ? (object)x.LastRepairTime.Value : DBNull.Value;
                r["LastLocalOffset"] = x.LastLocalOffset;
                r["LastRemoteOffset"] = x.LastRemoteOffset;
                r["LastRowCount"] = x.LastRowCount;
                r["LastRemoteRowCount"] = x.LastRemoteRowCount;
                r["LastError"] = x.LastError ?? "";
                r["LastRepairReason"] = x.LastRepairReason ?? "";
                r["ConsecutiveMismatchCount"] = x.ConsecutiveMismatchCount;
                r["ConsecutiveErrorCount"] = x.ConsecutiveErrorCount;
                r["LastDeletedRowCount"] = x.LastDeletedRowCount;
                r["LastPendingChangeCount"] = x.LastPendingChangeCount;
                r["LastPageSize"] = x.LastPageSize;
                r["LastSyncMode"] = x.LastSyncMode ?? "";
                r["LastSyncDurationSeconds"] = x.LastSyncDurationSeconds;
                r["IsSyncing"] = x.IsSyncing;
                dt.Rows.Add(r);
            }
            return dt;
        }
    }

    public enum GridDataLoadStatus { Unavailable, Failed, Success }
    /// <summary>
    /// The properties have private setters, so the three factories are the only way to set them.
    /// Data is set only by Success, and Error only by Failed.
    /// </summary>
    public sealed class GridDataLoadResult
    {
        public GridDataLoadStatus Status { get; private set; }
        public DataTable Data { get; private set; }
        public Exception Error { get; private set; }
        public static GridDataLoadResult Success(DataTable data) => new GridDataLoadResult { Status = GridDataLoadStatus.Success, Data = data };
        public static GridDataLoadResult Unavailable() => new GridDataLoadResult { Status = GridDataLoadStatus.Unavailable };
        public static GridDataLoadResult Failed(Exception error) => new GridDataLoadResult { Status = GridDataLoadStatus.Failed, Error = error };
    }
}
