/*
 * Keeps a local copy of a database table current by comparing a stored local offset with the
 * remote consumer offset and pulling only rows whose Version falls between them. DoSync picks a
 * plan and fetches rows in one query or in pages, upserting them through the base adapter. It then
 * removes rows deleted at the source, saves the new offset and records health data. On failure the
 * error is recorded and the offset is left as it was, so the same window is retried on the next
 * run. Subclasses supply the sync SQL and may supply full-pull SQL or tune page sizes.
 */
using System;
using System.Data;
using System.Linq;
using TalriRo;

namespace PrineVo.Sync
{
    [System.Serializable]
    public class SyncHealthInfo
    {
        public EntityTableType EntityType { get; set; }
        public string EntityName { get; set; }
        public DateTime? LastSyncTime { get; set; }
        public DateTime? LastRepairTime { get; set; }
        public long LastLocalOffset { get; set; }
        public long LastRemoteOffset { get; set; }
        public long LastRowCount { get; set; }
        public long LastRemoteRowCount { get; set; }
        public string LastError { get; set; }
        public string LastRepairReason { get; set; }
        public int ConsecutiveMismatchCount { get; set; }
        public int ConsecutiveErrorCount { get; set; }
        public int LastDeletedRowCount { get; set; }
        public int LastPendingChangeCount { get; set; }
        public int LastPageSize { get; set; }
        public string LastSyncMode { get; set; }
        public double LastSyncDurationSeconds { get; set; }
        public bool IsSyncing { get; set; }

        /// <summary>
        /// Returns a shallow copy, so a caller can keep a snapshot that does not change when the
        /// original's fields are later reassigned.
        /// </summary>
        public SyncHealthInfo Clone()
        {
            return (SyncHealthInfo)MemberwiseClone();
        }
    }

    /// <summary>
    /// 更新内存数据缓冲
    /// </summary>
    public abstract class SyncAdapter<T> : BaseSyncAdapter<T>, IRowAdapter, ISyncAdapter where T : IRow, new()
    {
        /// <summary>
        /// Both are built once in the constructor: SqlFetch reads the consumer offset for this
        /// entity's topic id, and SqlTotal counts the source rows.
        /// </summary>
        protected string SqlTotal;
        protected string SqlFetch;
        public abstract string GetSyncSql(SyncContext ctx);
        /// <summary>
        /// Rows per page when an incremental sync has more pending changes than this; smaller
        /// change sets are fetched in one query.
        /// </summary>
        protected virtual int SyncPageSize => 500;

        protected virtual int FullPullPageSize => 5000;

        /// <summary>
        /// Pause between incremental pages; it applies only in changed-keyset mode.
        /// </summary>
        protected virtual int SyncPageThrottleMs => 200;
        protected SyncAdapter(string table, string primaryColumn)
            : base(table, primaryColumn)
        {
            SqlFetch = $"select LastOffset from sys_CacheConsumer WITH (NOLOCK) where TopicID={(int)EntityType}";
            SqlTotal = "select Total=count(*) from " + table + " WITH (NOLOCK)";
        }

        public virtual bool EnsureSchema()
        {
            var schemas = new SyncSchemas(Entity);
            return schemas.EnsureSchema();
        }

        protected override long GetRemoteTotal()
        {
            var total = Db.QueryFirstOrDefault<RemoteTopic>(SqlTotal);
            // A missing result reads as zero rows.
            return total?.Total ?? 0;
        }

        protected override RemoteTopic GetRemoteState()
        {
            // A topic with no consumer row reads as offset 0.
            var offset = Db.QueryFirstOrDefault<RemoteTopic>(SqlFetch);
            var total = Db.QueryFirstOrDefault<RemoteTopic>(SqlTotal);
            return new RemoteTopic
            {
                TopicID = (int)EntityType,
                LastOffset = offset?.LastOffset ?? 0,
                Total = total?.Total ?? 0
            };
        }

        private int RemoveDeletedRows(SyncContext ctx)
        {
            // Entities with their own Version column skip this step, as does a null context; only
            // the sync table, alias s, is checked.
            if (Entity.HasVersionColumn || ctx == null) return 0;
            var pk = Entity.PrimaryColumn;
            var table = Entity.TableName;
            var localTable = SyncTableName;
            // Selects local PIDs in the current version window whose key no longer exists in the
            // source table. The key is cast to nvarchar(150) to match the text PID.
            var deleteSql = @"select Code=s.PID
from " + localTable + @" s WITH (NOLOCK)
left join " + table + @" a WITH (NOLOCK) on cast(a." + pk + @" as nvarchar(150)) = s.PID
where a." + pk + @" is null " + GetSqlOffset(ctx);

            try
            {
                var deleted = Db.Query<CodeNameItem>(deleteSql).Select(x => x.Code).ToList();
                return DeleteLocalByIds(deleted);
            }
            catch (Exception ex)
            {
                // A failed purge is logged and rethrown, so the new offset is not saved.
                log.Error("RemoveDeletedRows: {0}", ex.Message);
                throw;
            }
        }

        protected virtual string GetLatestSql()
        {
            string sql;
            if (Entity.HasVersionColumn)
            {
                var pk = Entity.PrimaryColumn;
                // With a version column, the maximum counts null versions as 1; without one, the
                // sync table's maximum defaults to 1 when the table is empty.
                sql = $"select LastOffset=max(isnull(Version,1)),Total=Count(*) FROM {Entity.TableName} WITH (NOLOCK)";
            }
            else
            {
                var table = SyncTableName;
                sql = "select LastOffset=isnull(max(Version),1),Total=count(*) from " + table + " WITH (NOLOCK)";
            }
            return sql;
        }

        protected virtual int GetPendingChangeCount(SyncContext ctx)
        {
            // An empty or reversed window counts as no pending changes.
            if (ctx == null || ctx.OffsetMax <= ctx.OffsetMin) return 0;

            string sql;
            if (Entity.HasVersionColumn)
            {
                sql = $"select Total=count(*) from {Entity.TableName} WITH (NOLOCK) where coalesce(Version,0) >= {ctx.OffsetMin} and coalesce(Version,0) <= {ctx.OffsetMax}";
            }
            else
            {
                // The sync table can hold several rows per PID, so distinct PIDs are counted.
                sql = "select Total=count(distinct PID) from " + SyncTableName + " WITH (NOLOCK) where " + GetVersionPredicate(ctx);
            }
            var total = Db.QueryFirstOrDefault<RemoteTopic>(sql);
            return (int)(total?.Total ?? 0);
        }

        protected override void DoSync()
        {
            if (!AllowSync) return;
            var topic = Local;
            var total = Total;
            var threadInfo = "DoSync-" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString();
            var remote = GetRemoteState();
            if (remote == null) { remote = new RemoteTopic(); }
            var lastOffset = remote.LastOffset;
            // Equal offsets mean nothing changed, unless the local copy is empty while the source
            // has rows; that case falls through and becomes a full pull.
            if (topic.LastOffset == lastOffset)
            {
                if (total > 0 || remote.Total <= 0) return;
            }
            log.Debug("[{0}] Need sync offset {1}/{2}, total {3}/{4}", threadInfo, topic.LastOffset, lastOffset, total, remote.Total);
            // A full pull is chosen when there is no local offset yet or there are no local rows.
            var ctx = new SyncContext
            {
                OffsetMin = topic.LastOffset,
                OffsetMax = lastOffset,
                IsFullPull = topic.LastOffset <= 0 || total <= 0
            };
            try
            {
                var startTime = DateTime.Now;
                var sql = GetSyncSql(ctx);
                // An empty sync SQL still advances the offset, so the window is marked done
                // without fetching anything.
                if (String.IsNullOrEmpty(sql))
                {
                    log.Warn("No sync sql, save remote {0}", lastOffset);
                    SaveLocal(lastOffset);
                    RecordSyncSuccess(remote, DateTime.Now - startTime, "empty", 0, 0, 0);
                    return;
                }
                var pendingChanges = GetPendingChangeCount(ctx);
                var rows = 0;
                var deletedRows = 0;
                var syncMode = "direct";
                // estimatedPages holds the page size used for the estimate. In direct mode it
                // holds the pending count itself, which makes the estimate one page.
                var estimatedPages = pendingChanges;
                var estimatedTotalPages = 0;
                if (ctx.IsFullPull)
                {
                    syncMode = "full-keyset";
                    estimatedPages = FullPullPageSize;
                }
                else if (pendingChanges > SyncPageSize)
                {
                    syncMode = "changed-keyset";
                    estimatedPages = SyncPageSize;
                }
                var estimationRows = ctx.IsFullPull ? remote.Total : pendingChanges;
                // Pages are rounded up; for example, 1200 pending changes at 500 per page give
                // (1200 + 499) / 500 = 3.
                estimatedTotalPages = estimationRows > 0 && estimatedPages > 0
                    ? (int)Math.Min(int.MaxValue, (estimationRows + estimatedPages - 1) / estimatedPages)
                    : 0;
                log.Info("[{0}] Sync plan mode {1}, pending {2}, page size {3}, estimated pages {4}, offset ({5}, {6})", threadInfo, syncMode, pendingChanges, estimatedPages, estimatedTotalPages, ctx.OffsetMin, ctx.OffsetMax);
                // A full pull uses offset paging over GetFullPullSql when a subclass supplies that
                // SQL, and otherwise uses keyset paging over the sync SQL without throttling.
                if (syncMode == "full-keyset")
                {
                    var fullPullSql = GetFullPullSql();
                    rows = String.IsNullOrEmpty(fullPullSql)
                        ? SyncWithKeysetPaging(sql, ctx, FullPullPageSize, false, estimatedTotalPages)
                        : SyncFullPullWithOffsetPaging(fullPullSql, FullPullPageSize, estimatedTotalPages);
                }
                else if (syncMode == "changed-keyset")
                {
                    rows = SyncWithKeysetPaging(sql, ctx, SyncPageSize, true, estimatedTotalPages);
                }
                else
                {
                    rows = SyncNoPaging(sql);
                }
                // Deletions run after the upserts and before the offset is saved, so a failure in
                // either leaves the old offset for the next run.
                deletedRows = RemoveDeletedRows(ctx);
                SaveLocal(lastOffset);
                var elapsed = DateTime.Now - startTime;
                RecordSyncSuccess(remote, elapsed, syncMode, pendingChanges, deletedRows, syncMode == "full-keyset" ? FullPullPageSize : syncMode == "changed-keyset" ? SyncPageSize : 0);
                log.Info("[{0}] Synced {1}, deleted {2}, offset {3}, mode {4} in {5} s", threadInfo, rows, deletedRows, lastOffset, syncMode, elapsed.TotalSeconds);
            }
            catch (Exception err)
            {
                // The exception is recorded and logged but not rethrown, so callers see a normal
                // return.
                RecordSyncFailure(err);
                log.Info("[{0}] Sync {1}/{2} error: {3}", threadInfo, topic.LastOffset, lastOffset, err.Message);
            }

        }

        /// <summary>
        /// Returns null by default, which sends full pulls down the keyset path.
        /// </summary>
        protected virtual string GetFullPullSql()
        {
            return null;
        }

        protected virtual string GetSqlOffset(SyncContext ctx)
        {
            return " and " + GetVersionPredicate(ctx, "s");
        }

        /// <summary>
        /// Incremental windows exclude OffsetMin, which was already applied, and include OffsetMax:
        /// with 100 and 150 the text is "Version &gt; 100 and Version &lt;= 150". A full pull takes
        /// every version up to OffsetMax and treats null as 0.
        /// </summary>
        string GetVersionPredicate(SyncContext ctx, string alias = null)
        {
            var prefix = String.IsNullOrEmpty(alias) ? "" : alias + ".";
            var version = prefix + "Version";
            if (ctx.IsFullPull)
            {
                return $"coalesce({version},0) >= 0 and coalesce({version},0) <= {ctx.OffsetMax}";
            }
            return $"{version} > {ctx.OffsetMin} and {version} <= {ctx.OffsetMax}";
        }

        //Normal querying for one page
        protected int SyncNoPaging(string sql)
        {
            // The whole result is loaded at once, and the upsert is skipped when it is empty.
            var remoteData = Db.Query<T>(sql);
            if (remoteData.Count > 0)
            {
                this.Upsert(remoteData);
            }
            return remoteData.Count;
        }

        int SyncFullPullWithOffsetPaging(string sql, int pageSize, int estimatedPages)
        {
            var offset = 0;
            var total = 0;
            var pageNumber = 1;
            while (true)
            {
                // The supplied SQL is wrapped as a subquery and ordered by the primary column, so
                // OFFSET/FETCH pages follow a fixed order.
                var pagedSql = @"select * from (" + sql + @") fullRows
order by fullRows.[" + Entity.PrimaryColumn + @"]
offset @Offset rows fetch next @PageSize rows only";
                var remoteData = Db.Query<T>(pagedSql,
                    "@Offset", System.Data.SqlDbType.Int, offset,
                    "@PageSize", System.Data.SqlDbType.Int, pageSize);
                if (remoteData.Count == 0)
                {
                    return total;
                }
                Upsert(remoteData);
                total += remoteData.Count;
                log.Debug("Saved source page {0}/{1}, count {2}, cumulative {3}", pageNumber, estimatedPages, remoteData.Count, total);
                // A short page ends the loop without another query; for example, 12000 rows at
                // 5000 per page take pages of 5000, 5000 and 2000.
                if (remoteData.Count < pageSize)
                {
                    return total;
                }
                offset += remoteData.Count;
                pageNumber++;
            }
        }
        // 获取下一批数据的最大ID
        long GetNextPageMaxId(SyncContext ctx, long lastId, int pageSize)
        {
            // Returns the highest ID among the next pageSize sync-table rows after lastId in the
            // window, or 0 when there are none.
            var pageSql = @"select isnull(max(p.ID),0)
from (
    select top (@PageSize) s.ID
    from " + SyncTableName + @" s WITH(NOLOCK)
    where " + GetVersionPredicate(ctx, "s") + @" and s.ID > @LastID
    order by s.ID
) p";
            return Db.QueryScalar(pageSql,
                "@PageSize", System.Data.SqlDbType.Int, pageSize,
                "@LastID", System.Data.SqlDbType.BigInt, lastId).ToLong();
        }

        /// <summary>
        /// The sync SQL must end inside a WHERE clause over the sync-table alias s, because the
        /// page bounds and ORDER BY are appended to it. Pages are ID ranges, so a page may return
        /// more or fewer rows than pageSize.
        /// </summary>
        protected int SyncWithKeysetPaging(string sql, SyncContext ctx, int pageSize, bool throttle, int estimatedPages)
        {
            long lastId = 0;
            var total = 0;
            var pageNumber = 1;
            while (true)
            {
                // 获取下一批数据的最大ID
                long maxId = GetNextPageMaxId(ctx, lastId, pageSize);
                // When no rows remain after lastId, maxId is 0 or not larger than lastId, which
                // ends the loop.
                if (maxId <= lastId) break;
                // 执行当前页数据查询
                var pagedSql = sql + " and s.ID > @LastID and s.ID <= @PageMaxID order by s.ID";
                var remoteData = Db.Query<T>(pagedSql,
                    "@LastID", System.Data.SqlDbType.BigInt, lastId,
                    "@PageMaxID", System.Data.SqlDbType.BigInt, maxId);
                if (remoteData.Count > 0)
                {
                    Upsert(remoteData);
                    total += remoteData.Count;
                }
                log.Debug("Saved keyset page {0}/{1}, count {2}, cumulative {3}, max ID {4}", pageNumber, estimatedPages, remoteData.Count, total, maxId);
                // Moving to maxId even when the page returned no rows keeps the loop advancing.
                lastId = maxId;
                pageNumber++;
                // The pause follows every page, including the last one.
                if (throttle && SyncPageThrottleMs > 0)
                {
                    System.Threading.Thread.Sleep(SyncPageThrottleMs);
                }
            }
            return total;
        }
    }
}
