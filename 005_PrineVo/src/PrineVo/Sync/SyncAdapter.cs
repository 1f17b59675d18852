/*
 * Keeps a local copy of a remote SQL table current by comparing a saved local offset with a remote
 * one, and pulls rows when the two differ. SyncAdapter<T> reads the remote offset from
 * sys_CacheConsumer. It then pulls either all rows or only rows whose Version lies in the window
 * (local offset, remote offset], choosing direct, offset-paged or keyset-paged fetching from row
 * counts. SyncAllAdapter<T> instead derives the offset from the row count and a checksum of the
 * whole table, reloads the full list when that offset changes, and deletes local rows that are
 * absent remotely. Neither saves the new remote offset when its pass throws.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace PrineVo.Sync {
    /// <summary>
    /// Describes one sync window: OffsetMin is the locally saved offset and OffsetMax the remote
    /// one. IsFullPull marks a pass that reloads everything up to OffsetMax instead of only the
    /// changes after OffsetMin.
    /// </summary>
    public class SyncContext {
        public long OffsetMin { get; set; }
        public long OffsetMax { get; set; }
        public bool IsFullPull { get; set; }
    }

    // Deprecated base for version-based sync adapters; use SyncAllAdapter<T> for new adapters.
    [Obsolete("SyncAdapter is deprecated. Use SyncAllAdapter instead.")]
    public abstract class SyncAdapter<T> : BaseSyncAdapter<T>, IRowAdapter where T : IRow, new() {
        /// <summary>
        /// SyncPageSize is both the pending-change count above which incremental sync switches to
        /// keyset paging and the page size of that mode. FullPullPageSize is the page size of full
        /// pulls. SyncPageThrottleMs is the pause between incremental keyset pages.
        /// </summary>
        protected virtual int SyncPageSize => 500;
        protected virtual int FullPullPageSize => 5000;
        protected virtual int SyncPageThrottleMs => 200;
        /// <summary>
        /// Keyset paging appends " and s.ID ..." and an ORDER BY to this query, so it must end in a
        /// WHERE clause on the sync table aliased s. An empty result makes DoSync just save the
        /// remote offset.
        /// </summary>
        public abstract string GetSyncSql(SyncContext ctx);
        protected string SqlTotal;
        protected string SqlFetch;
        /// <summary>
        /// SqlFetch reads the offset published for this entity's topic from sys_CacheConsumer, and
        /// SqlTotal counts the remote rows; both are built once from the table name and EntityType.
        /// </summary>
        protected SyncAdapter(string table, string primaryColumn) : base(table, primaryColumn) {
            SqlFetch = $"select LastOffset from sys_CacheConsumer WITH (NOLOCK) where TopicID={(int)EntityType}";
            SqlTotal = $"select Total=count(*) from {table} WITH (NOLOCK)";
        }

        public virtual bool EnsureSchema() {
            var schemaManager = new SyncSchemas(Entity);
            return schemaManager.EnsureSchema();
        }

        /// <summary>
        /// Counts all rows of the remote table; a missing result yields 0.
        /// </summary>
        protected override long GetRemoteTotal() {
            var res = Db.QueryFirstOrDefault<RemoteTopic>(SqlTotal);
            return res?.Total ?? 0;
        }

        /// <summary>
        /// Combines the topic's published offset with the remote row count and uses 0 for either
        /// when its query returns nothing, so callers never get null from here.
        /// </summary>
        protected override RemoteTopic GetRemoteState() {
            var remote = Db.QueryFirstOrDefault<RemoteTopic>(SqlFetch);
            var remoteState = Db.QueryFirstOrDefault<RemoteTopic>(SqlTotal);
            return new RemoteTopic() { TopicID = (int)EntityType, LastOffset = remote?.LastOffset ?? 0, Total = remoteState?.Total ?? 0 };
        }

        /// <summary>
        /// Runs only for entities without a Version column, whose changes are tracked through the
        /// sync table. Rows whose PID no longer matches any source row (compared as nvarchar) are
        /// deleted locally. The search is limited to the current version window. Errors are logged
        /// and rethrown, so DoSync does not save the offset and the same window is tried again on a
        /// later pass.
        /// </summary>
        private int RemoveDeletedRows(SyncContext ctx) {
            if (Entity.HasVersionColumn || ctx == null)
                return 0;

            var primaryColumn = Entity.PrimaryColumn;
            var tableName = Entity.TableName;
            var syncTableName = SyncTableName;
            var remoteIds = GetSqlOffset(ctx);
            var sql = $@"select Code=s.PID
from {syncTableName} s WITH (NOLOCK)
left join {tableName} a WITH (NOLOCK) on cast(a.{primaryColumn} as nvarchar(150)) = s.PID
where a.{primaryColumn} is null " + remoteIds;
            try {
                var topicIds = Db.Query<CodeNameItem>(sql).Select(x => x.Code).ToList();
                return DeleteLocalByIds(topicIds);
            } catch (Exception ex) {
                log.Error("RemoveDeletedRows: {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// With a Version column this takes the highest Version in the table, counting null
        /// versions as 1. Otherwise it takes the highest Version in the sync table, or 1 when that
        /// table is empty.
        /// </summary>
        protected virtual string GetLatestSql() {
            if (Entity.HasVersionColumn) {
                return $@"select LastOffset=max(isnull(Version,1)),Total=Count(*) FROM {Entity.TableName} WITH (NOLOCK)";
            } else {
                var syncTableName = SyncTableName;
                return $@"select LastOffset=isnull(max(Version),1),Total=count(*) from {syncTableName} WITH (NOLOCK)";
            }
        }

        /// <summary>
        /// Counts the rows changed inside the window to choose the fetch mode and estimate pages; a
        /// null or empty window (OffsetMax &lt;= OffsetMin) counts as 0. With a Version column the
        /// range is inclusive at both ends and null versions count as 0. Otherwise it counts
        /// distinct PIDs in the sync table, filtered by GetVersionPredicate as keyset paging is.
        /// </summary>
        protected virtual int GetPendingChangeCount(SyncContext ctx) {
            if (ctx == null || ctx.OffsetMax <= ctx.OffsetMin)
                return 0;

            string sql;
            if (Entity.HasVersionColumn) {
                sql = $"select Total=count(*) from {Entity.TableName} WITH (NOLOCK) where coalesce(Version,0) >= {ctx.OffsetMin} and coalesce(Version,0) <= {ctx.OffsetMax}";
            } else {
                sql = $"select Total=count(distinct PID) from {SyncTableName} WITH (NOLOCK) where {GetVersionPredicate(ctx, null)}";
            }

            var res = Db.QueryFirstOrDefault<RemoteTopic>(sql);
            return (int)(res?.Total ?? 0);
        }

        /// <summary>
        /// One pass skips when sync is off or the offsets already agree. Otherwise it builds a
        /// window from the local to the remote offset, pulls rows in the chosen mode, removes
        /// deleted rows and then saves the remote offset. Exceptions are logged and swallowed,
        /// which leaves the local offset unchanged.
        /// </summary>
        protected override void DoSync() {
            if (!AllowSync)
                return;
            var local = Local;
            var total = Total;
            var source = "DoSync-" + Thread.CurrentThread.ManagedThreadId.ToString();
            var remote = GetRemoteState();
            if (remote == null) {
                remote = new RemoteTopic();
            }
            var lastOffset = remote.LastOffset;
            // Matching offsets are not enough when the local copy is empty but the remote has
            // rows: local offset 7 = remote 7 with local total 0 and remote total 120 still forces
            // a sync.
            if (local.LastOffset == lastOffset && (total > 0 || remote.Total <= 0)) {
                return;
            }
            log.Debug("[{0}] Need sync offset {1}/{2}, total {3}/{4}", source, local.LastOffset, lastOffset, total, remote.Total);
            // A copy that was never synced (offset <= 0) or is empty locally takes a full pull,
            // which ignores OffsetMin.
            var ctx = new SyncContext() { OffsetMin = local.LastOffset, OffsetMax = lastOffset, IsFullPull = local.LastOffset <= 0 || total <= 0 };

            try {
                var start = DateTime.Now;
                var syncSql = GetSyncSql(ctx);
                if (string.IsNullOrEmpty(syncSql)) {
                    log.Warn("No sync sql, save remote {0}", lastOffset);
                    SaveLocal(lastOffset);
                    return;
                }

                var pendingCount = GetPendingChangeCount(ctx);
                var fetch = 0;
                var deleted = 0;
                var mode = "direct";
                // Full pulls page by FullPullPageSize. Otherwise more than SyncPageSize pending
                // changes (e.g. 1200 > 500) page by SyncPageSize, and anything less runs as one
                // unpaged query.
                var pageSize = pendingCount;
                if (ctx.IsFullPull) {
                    mode = "full-keyset";
                    pageSize = FullPullPageSize;
                } else if (pendingCount > SyncPageSize) {
                    mode = "changed-keyset";
                    pageSize = SyncPageSize;
                }
                var estimatedTotal = ctx.IsFullPull ? remote.Total : pendingCount;
                // Ceiling division, used only for logging: 12000 rows at 5000 per page gives
                // (12000 + 4999) / 5000 = 3 pages. The result is 0 when either value is 0, and the
                // cap keeps it within int.
                var estimatedPages = estimatedTotal > 0 && pageSize > 0 ? (int)Math.Min(int.MaxValue, (estimatedTotal + pageSize - 1) / pageSize) : 0;
                log.Info("[{0}] Sync plan mode {1}, pending {2}, page size {3}, estimated pages {4}, offset ({5}, {6})", source, mode, pendingCount, pageSize, estimatedPages, ctx.OffsetMin, ctx.OffsetMax);

                // A full pull uses offset paging over GetFullPullSql when a subclass supplies that
                // query, and otherwise keyset paging over the sync query without throttling.
                if (mode == "full-keyset") {
                    var fullPullSql = GetFullPullSql();
                    fetch = string.IsNullOrEmpty(fullPullSql)
                        ? SyncWithKeysetPaging(syncSql, ctx, FullPullPageSize, false, estimatedPages)
                        : SyncFullPullWithOffsetPaging(fullPullSql, FullPullPageSize, estimatedPages);
                } else if (mode == "changed-keyset") {
                    fetch = SyncWithKeysetPaging(syncSql, ctx, SyncPageSize, true, estimatedPages);
                } else {
                    fetch = SyncNoPaging(syncSql);
                }
                // Deletion runs after the upserts and before the offset is saved, so a failure
                // here keeps the old offset.
                deleted = RemoveDeletedRows(ctx);
                SaveLocal(lastOffset);
                var ts = DateTime.Now - start;
                log.Info("[{0}] Synced {1}, deleted {2}, offset {3}, mode {4} in {5} s", source, fetch, deleted, lastOffset, mode, ts.TotalSeconds);
            }
            catch (Exception ex) {
                log.Info("[{0}] Sync {1}/{2} error: {3}", source, local.LastOffset, lastOffset, ex.Message);
            }
        }

        protected virtual string GetFullPullSql() {
            return null;
        }

        /// <summary>
        /// Suffix appended after the "is null" condition of the deleted-row search. Subclasses may
        /// narrow or replace it, and it has to begin with a connective such as " and ".
        /// </summary>
        protected virtual string GetSqlOffset(SyncContext ctx) {
            return " and " + GetVersionPredicate(ctx, "s");
        }

        /// <summary>
        /// Builds the Version filter, optionally prefixed with a table alias. A full pull takes
        /// every version from 0 to OffsetMax and counts null as 0. An incremental pull excludes
        /// OffsetMin, which is already applied locally, and includes OffsetMax: window 100..150
        /// gives "s.Version &gt; 100 and s.Version &lt;= 150".
        /// </summary>
        private string GetVersionPredicate(SyncContext ctx, string alias) {
            var prefix = string.IsNullOrEmpty(alias) ? "" : alias + ".";
            var column = prefix + "Version";
            if (ctx.IsFullPull) {
                return $"coalesce({column},0) >= 0 and coalesce({column},0) <= {ctx.OffsetMax}";
            }
            return $"{column} > {ctx.OffsetMin} and {column} <= {ctx.OffsetMax}";
        }
        /// <summary>
        /// Runs the query once and upserts whatever it returns; with 0 rows it skips the upsert.
        /// Returns the row count.
        /// </summary>
        protected int SyncNoPaging(string sql) {
            var rows = Db.Query<T>(sql);
            if (rows.Count > 0) {
                Upsert(rows);
            }
            return rows.Count;
        }

        /// <summary>
        /// Pages the full-pull query with OFFSET/FETCH, ordered by the primary column so page
        /// boundaries stay stable between queries. It stops on an empty page or a short one: 12000
        /// rows at 5000 per page give pages of 5000, 5000 and 2000, and the last ends the loop.
        /// Returns the number of rows upserted.
        /// </summary>
        private int SyncFullPullWithOffsetPaging(string sql, int pageSize, int estimatedPages) {
            var offset = 0;
            var total = 0;
            var page = 1;
            while (true) {
                var pagedSql = @"select * from (" + sql + @") fullRows
order by fullRows.[" + Entity.PrimaryColumn + @"]
offset @Offset rows fetch next @PageSize rows only";
                var rows = Db.Query<T>(pagedSql,
                    "@Offset", SqlDbType.Int, offset,
                    "@PageSize", SqlDbType.Int, pageSize);
                if (rows.Count == 0)
                    break;
                Upsert(rows);
                total += rows.Count;
                log.Debug("Saved source page {0}/{1}, count {2}, cumulative {3}", page, estimatedPages, rows.Count, total);
                if (rows.Count < pageSize)
                    break;
                offset += rows.Count;
                page++;
            }
            return total;
        }

        /// <summary>
        /// Finds the upper ID bound of the next keyset page: the largest of the first pageSize
        /// sync-table IDs above lastId inside the version window, or 0 when none remain.
        /// </summary>
        private long GetNextPageMaxId(SyncContext ctx, long lastId, int pageSize) {
            var sql = @"select isnull(max(p.ID),0)
from (
    select top (@PageSize) s.ID
    from " + SyncTableName + @" s WITH(NOLOCK)
    where " + GetVersionPredicate(ctx, "s") + @" and s.ID > @LastID
    order by s.ID
) p";
            return TalriRo.Fields.ToLong(Db.QueryScalar(sql,
                "@PageSize", SqlDbType.Int, pageSize,
                "@LastID", SqlDbType.BigInt, lastId));
        }

        /// <summary>
        /// Walks the sync table in ID ranges (lastId, pageMaxId], each spanning pageSize matching
        /// sync-table IDs, however many rows the caller's query returns for them. The loop ends
        /// when no higher ID exists, because 0 or an unchanged bound is not above lastId. Returns
        /// the number of rows upserted.
        /// </summary>
        protected int SyncWithKeysetPaging(string sql, SyncContext ctx, int pageSize, bool throttle, int estimatedPages) {
            var lastId = 0L;
            var total = 0;
            var page = 1;
            while (true) {
                var pageMaxId = GetNextPageMaxId(ctx, lastId, pageSize);
                if (pageMaxId <= lastId) {
                    break;
                }
                // The page bounds are passed as parameters, and the appended text relies on sql
                // ending in a WHERE clause on alias s.
                var pagedSql = sql + @" and s.ID > @LastID and s.ID <= @PageMaxID order by s.ID";
                var rows = Db.Query<T>(pagedSql,
                    "@LastID", SqlDbType.BigInt, lastId,
                    "@PageMaxID", SqlDbType.BigInt, pageMaxId);
                if (rows.Count > 0) {
                    Upsert(rows);
                    total += rows.Count;
                }
                log.Debug("Saved keyset page {0}/{1}, count {2}, cumulative {3}, max ID {4}", page, estimatedPages, rows.Count, total, pageMaxId);
                lastId = pageMaxId;
                page++;
                // Pauses only between incremental pages, because full pulls pass throttle = false.
                if (throttle && SyncPageThrottleMs > 0) {
                    Thread.Sleep(SyncPageThrottleMs);
                }
            }
            return total;
        }
    }

    /// <summary>
    /// Adapter to sync all remote rows to local.
    /// `SyncAllAdapter<T>` syncs all remote rows to local based on an offset checksum check.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class SyncAllAdapter<T> : BaseSyncAdapter<T>, IRowAdapter, ITableOffsetAdapter where T : IRow, new() {
        /// <summary>
        /// Time of the last completed pass; MinValue makes the first DoSync always reload.
        /// </summary>
        private DateTime lastFullSync = DateTime.MinValue;
        /// <summary>
        /// Longest time a matching offset may skip a reload; after 30 minutes the table is reloaded
        /// even if it is unchanged.
        /// </summary>
        private static readonly TimeSpan MaxCacheAge = TimeSpan.FromMinutes(30);

        /// <summary>
        /// Uses an entity description without a sync table, because change detection here needs
        /// only the source table.
        /// </summary>
        protected SyncAllAdapter(string table, string primaryColumn) : base(SyncEntityInfo.WithNoSyncTable(table, primaryColumn, typeof(T))) {
        }

        protected SyncAllAdapter(SyncEntityInfo entity) : base(entity) {
        }

        /// <summary>
        /// There is no schema to prepare, so it always reports success.
        /// </summary>
        public bool EnsureSchema() {
            return true;
        }

        /// <summary>
        /// Must return every remote row, because Sync treats rows missing from this list as deleted
        /// and an empty list clears the local collection. Returning null skips the pass.
        /// </summary>
        public abstract IEnumerable<T> GetList(SyncContext ctx);

        /// <summary>
        /// SQL to get remote offset. count(*) * 2^32 + lower 32 bits of CHECKSUM_AGG
        /// Det når INSERT/DELETE (`count(*)` ændrer sig) ÆLLER UPDATE (checksum ændrer sig).
        /// </summary>
        public string RemoteOffsetSql => $@"select TopicID={(int)EntityType}, LastOffset=count_big(*) * cast(4294967296 as bigint)
    + (isnull(cast(checksum_agg(binary_checksum(*)) as bigint), 0) & cast(4294967295 as bigint))
from {Entity.TableName} WITH (NOLOCK)";

        protected override long GetRemoteTotal() {
            string sqlCount = $@"select Total=count(*) from {Entity.TableName} WITH (NOLOCK)";
            var res = Db.QueryFirstOrDefault<RemoteTopic>(sqlCount);
            return res?.Total ?? 0;
        }

        /// <summary>
        /// The offset is count_big(*) * 2^32 plus the low 32 bits of CHECKSUM_AGG, so the count
        /// fills the high bits and the masked checksum the low ones. For 3 rows with aggregate
        /// checksum -1 this gives 3 * 4294967296 + 4294967295 = 17179869183. The row count is
        /// queried separately as Total.
        /// </summary>
        protected override RemoteTopic GetRemoteState() {
            var remoteOffset = Db.Query<RemoteTopic>(RemoteOffsetSql).FirstOrDefault();
            var lastoffset = remoteOffset?.LastOffset ?? 0;
            var total = GetRemoteTotal();
            return new RemoteTopic() { TopicID = (int)EntityType, LastOffset = lastoffset, Total = total };
        }

        /// <summary>
        /// Reloads the whole table unless the offset is unchanged, local rows exist and the last
        /// reload is under 30 minutes old. On error neither the offset nor the reload time is
        /// updated, so the next pass tries again.
        /// </summary>
        protected override void DoSync() {
            if (!AllowSync)
                return;
            var local = Local;
            var remote = GetRemoteState();
            // A null remote state falls back to offset 1.
            var lastOffset = remote?.LastOffset ?? 1;
            var total = Total;

            // Throttle: if local offset matches and data exists, skip
            bool skipSync = local != null && total > 0 && local.LastOffset == lastOffset && (DateTime.Now - lastFullSync) < MaxCacheAge;
            // The skip path still saves the offset it confirmed.
            if (skipSync) {
                log.Debug("All synced local offset {0}", lastOffset);
                SaveLocal(lastOffset);
                return;
            }

            try {
                var start = DateTime.Now;
                var ctx = new SyncContext() {
                    OffsetMin = local.LastOffset,
                    OffsetMax = lastOffset
                };
                log.Debug("[SyncAll-{0}] {1}->{2}", Thread.CurrentThread.ManagedThreadId, local.LastOffset, lastOffset);
                Sync(ctx);
                SaveLocal(lastOffset);
                lastFullSync = DateTime.Now;
            }
            catch (Exception ex) {
                log.Error("[SyncAll-{0}] Error {1}", Thread.CurrentThread.ManagedThreadId, ex);
            }
        }

        /// <summary>
        /// Reconciles the local collection with the full remote list: it deletes first and then
        /// upserts every remote row.
        /// </summary>
        public virtual void Sync(SyncContext ctx) {
            var rows = GetList(ctx)?.ToList();
            if (rows == null) return;

            if (rows.Count == 0) {
                Collection.DeleteAll();
            } else {
                // Find the ID property using Entity.PrimaryColumn
                var idProp = typeof(T).GetProperty(Entity.PrimaryColumn);
                // The ID property is looked up in this order: a property named like the primary
                // column, then one marked [BsonId], then one named Id or <TypeName>Id, ignoring
                // case. If none is found, nothing is deleted and rows are only upserted.
                if (idProp == null) idProp = typeof(T).GetProperties().FirstOrDefault(p => p.GetCustomAttributes(typeof(LiteDB.BsonIdAttribute), true).Any() || p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase) || p.Name.Equals(typeof(T).Name + "Id", StringComparison.OrdinalIgnoreCase));
                if (idProp != null) {
                    // IDs are compared as strings, ignoring case, and null or empty IDs are
                    // ignored on both sides. Local {A1, b2, C3} against remote {a1, B2} deletes
                    // only C3.
                    var remoteIds = new HashSet<string>(rows.Select(x => idProp.GetValue(x)?.ToString()).Where(x => !string.IsNullOrEmpty(x)), StringComparer.OrdinalIgnoreCase);
                    var localIds = Collection.FindAll().Select(x => idProp.GetValue(x)?.ToString()).Where(x => !string.IsNullOrEmpty(x)).ToList();
                    var deletedIds = localIds.Where(id => !remoteIds.Contains(id)).ToList();
                    if (deletedIds.Count > 0) {
                        DeleteLocalByIds(deletedIds);
                        log.Debug("[{0}] Removed {1} deleted rows", Entity.TableName, deletedIds.Count);
                    }
                }
                Upsert(rows);
            }
        }

        /// <summary>
        /// Takes the default row from the cache when sync is on, and otherwise from the database. A
        /// database result is stored in the cache when sync is on. Exceptions are logged, and the
        /// value found so far is returned, possibly default(T).
        /// </summary>
        public T DefaultValue {
            get {
                T defaultValue = default(T);
                try {
                    if (AllowSync) {
                        defaultValue = FindDefaultValueInCache();
                    }
                    if(defaultValue == null) {
                        defaultValue = FindDefaultValueInDb();
                        if(AllowSync) {
                            Upsert(new List<T>(){ defaultValue });
                        }
                    }
                } catch (Exception ex) { log.Error("Failed to load default {0}", ex.Message); }
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns default(T) unless a subclass overrides it; DefaultValue then falls through to
        /// FindDefaultValueInDb.
        /// </summary>
        protected virtual T FindDefaultValueInCache() {
            return default(T);
        }

        /// <summary>
        /// Returns default(T) unless overridden.
        /// </summary>
        protected virtual T FindDefaultValueInDb() {
            return default(T);
        }

        /// <summary>
        /// Looks in the cache first when sync is on, then in the database, and stores a non-null
        /// database hit in the cache. Unlike DefaultValue, it does not catch exceptions.
        /// </summary>
        public T FindByKey(string id) {
            T currency = default(T);
            if (AllowSync) {
                currency = FindByKeyInCache(id);
            }
            if(currency == null) {
                currency = FindByKeyInDb(id);
                if (AllowSync && currency != null) {
                    Upsert(new List<T>() { currency });
                }
            }
            return currency;
        }
    }
}
