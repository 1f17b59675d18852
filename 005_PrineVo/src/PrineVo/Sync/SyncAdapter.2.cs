/*
 * Pulls rows from SQL Server into a local cache through two adapter bases that share
 * BaseSyncAdapter's Local, Total, Upsert, SaveLocal and DeleteLocalByIds. SyncAdapter compares the
 * locally saved offset with the topic's LastOffset in sys_CacheConsumer and builds a SyncContext
 * version window. It fetches changed rows in one query or in pages, removes rows gone from the
 * base table, and only then saves the new offset, so a failed run starts again from the old
 * offset. SyncAllAdapter instead fetches the full list, deletes local rows whose key is absent and
 * upserts the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace PrineVo.Sync;

/// <summary>
/// Base for synced row types, carrying the row's Version.
/// </summary>
public class IRow
{
    public virtual long Version { get; set; }
}

/// <summary>
/// Version window for one run: rows above OffsetMin up to OffsetMax, or every row up to OffsetMax
/// when IsFullPull is set.
/// </summary>
public class SyncContext
{
    public long OffsetMin { get; set; }
    public long OffsetMax { get; set; }
    public bool IsFullPull { get; set; }
}

[Obsolete("SyncAdapter is deprecated. Use SyncAllAdapter instead.")]
public abstract class SyncAdapter<T> : BaseSyncAdapter<T>, IRowAdapter, ISyncAdapter where T : IRow, new()
{
    protected SyncAdapter(string table, string primaryColumn) : base(table, primaryColumn)
    {
        // SqlFetch reads the saved remote offset for this adapter's topic, and SqlTotal counts the
        // base table.
        SqlFetch = $"select LastOffset from sys_CacheConsumer WITH (NOLOCK) where TopicID={(int)EntityType}";
        SqlTotal = $"select Total=count(*) from {table} WITH (NOLOCK)";
    }

    /// <summary>
    /// Delegates the schema check to SyncSchemas for this entity and returns its result.
    /// </summary>
    public virtual bool EnsureSchema()
    {
        var util = new SyncSchemas(Entity);
        return util.EnsureSchema();
    }


    protected override long GetRemoteTotal()
    {
        var rs = Db.QueryFirstOrDefault<RemoteTopic>(SqlTotal);
        return rs != null ? rs.Total : 0;
    }

    protected override RemoteTopic GetRemoteState()
    {
        // Missing results become 0, so an unknown topic reports offset 0 and an empty table
        // reports total 0.
        var rs = Db.QueryFirstOrDefault<RemoteTopic>(SqlFetch);
        var total = Db.QueryFirstOrDefault<RemoteTopic>(SqlTotal);

        return new RemoteTopic
        {
            TopicID = (int)EntityType,
            LastOffset = rs != null ? rs.LastOffset : 0,
            Total = total != null ? total.Total : 0
        };
    }

    /// <summary>
    /// Used only for entities without a Version column. PIDs in the sync table within the window
    /// that no longer match a base-table row are deleted locally. Errors are logged and rethrown,
    /// so the offset is not saved.
    /// </summary>
    private int RemoveDeletedRows(SyncContext? ctx)
    {
        // Entities with a Version column skip deletion detection here and report 0 deletions.
        if (Entity.HasVersionColumn || ctx == null)
            return 0;

        var syncFieldId = Entity.PrimaryColumn;
        var tbl = Entity.TableName;
        var vwName = SyncTableName;
        // The base-table key is cast to nvarchar(150) so it can be compared with the text PID.
        // GetSqlOffset limits the scan to the run's version window on alias s.
        var sql = $@"select Code=s.PID
from {vwName} s WITH (NOLOCK)
left join {tbl} a WITH (NOLOCK) on cast(a.{syncFieldId} as nvarchar(150)) = s.PID
where a.{syncFieldId} is null {GetSqlOffset(ctx)}";

        try
        {
            var idsToDelete = Db.Query<CodeNameItem>(sql).Select(x => x.Code).ToList();
            return DeleteLocalByIds(idsToDelete);
        }
        catch (Exception ex)
        {
            log.Error("RemoveDeletedRows: {0}", ex.Message);
            throw;
        }
    }

    protected virtual string GetLatestSql()
    {
        // With a Version column, the latest offset and total come from the base table. Otherwise
        // they come from the sync table, with the offset defaulting to 1 when it is empty.
        if (Entity.HasVersionColumn)
        {
            var f = Entity.PrimaryColumn;
            return $"select LastOffset=max(isnull(Version,1)),Total=Count(*) FROM {Entity.TableName} WITH (NOLOCK)";
        }
        else
        {
            var f = SyncTableName;
            return $"select LastOffset=isnull(max(Version),1),Total=count(*) from {f} WITH (NOLOCK)";
        }
    }

    protected virtual int GetPendingChangeCount(SyncContext? ctx)
    {
        // An empty or inverted window counts as no pending changes; for example, OffsetMin 150 and
        // OffsetMax 150 gives 0.
        if (ctx == null || ctx.OffsetMax <= ctx.OffsetMin)
            return 0;

        string sql;
        if (Entity.HasVersionColumn)
        {
            // Base-table rows are counted between both bounds inclusive, with a null Version
            // treated as 0.
            sql = $@"select Total=count(*) from {Entity.TableName} WITH (NOLOCK) where coalesce(Version,0) >= {ctx.OffsetMin} and coalesce(Version,0) <= {ctx.OffsetMax}";
        }
        else
        {
            // Sync-table rows are counted per distinct PID, so several changes to one key count
            // once.
            sql = $@"select Total=count(distinct PID) from {SyncTableName} WITH (NOLOCK) where {GetVersionPredicate(ctx, null)}";
        }

        var rs = Db.QueryFirstOrDefault<RemoteTopic>(sql);
        return rs != null ? (int)rs.Total : 0;
    }

    protected override void DoSync()
    {
        // While AllowSync is off, nothing is fetched and no offset moves.
        if (!AllowSync)
            return;

        var local = Local;
        var localTotal = Total;
        var threadId = "DoSync-" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString();

        var remote = GetRemoteState();
        if (remote == null) remote = new RemoteTopic();

        var maxOffset = remote.LastOffset;

        // The run is skipped when the offsets match, unless the local cache is empty while the
        // remote table has rows; that case continues as a full pull.
        if (local.LastOffset == maxOffset && (localTotal > 0 || remote.Total <= 0))
            return;

        log.Debug("[{0}] Need sync offset {1}/{2}, total {3}/{4}", threadId, local.LastOffset, maxOffset, localTotal, remote.Total);

        // A full pull is used when nothing has been synced yet (offset 0 or below) or when the
        // local cache is empty.
        var ctx = new SyncContext { OffsetMin = local.LastOffset, OffsetMax = maxOffset, IsFullPull = local.LastOffset <= 0 || localTotal <= 0 };

        try
        {
            var start = DateTime.Now;
            var syncSql = GetSyncSql(ctx);

            // With no sync SQL, the remote offset is still saved and nothing is fetched.
            if (string.IsNullOrEmpty(syncSql))
            {
                log.Warn("No sync sql, save remote {0}", maxOffset);
                SaveLocal(maxOffset);
                return;
            }

            var pendingCount = GetPendingChangeCount(ctx);
            var synced = 0;
            var deleted = 0;
            var mode = "direct";
            // Full pulls page by FullPullPageSize. Incremental runs with more pending rows than
            // SyncPageSize page by SyncPageSize, and otherwise one direct query is used. For
            // example, 1200 pending rows with the default of 500 selects changed-keyset.
            var pageSize = pendingCount;
            if (ctx.IsFullPull)
            {
                mode = "full-keyset";
                pageSize = FullPullPageSize;
            }
            else if (pendingCount > SyncPageSize)
            {
                mode = "changed-keyset";
                pageSize = SyncPageSize;
            }

            // Ceiling division used only for logging: 12000 remote rows at 5000 per page gives
            // (12000+4999)/5000 = 3 pages, and zero rows or a zero page size gives 0.
            var estimatedRows = ctx.IsFullPull ? remote.Total : pendingCount;
            var estimatedPages = estimatedRows <= 0 || pageSize <= 0
                ? 0
                : (int)Math.Min(int.MaxValue, (estimatedRows + pageSize - 1) / pageSize);

            log.Info("[{0}] Sync plan mode {1}, pending {2}, page size {3}, estimated pages {4}, offset ({5}, {6})",
                threadId, mode, pendingCount, pageSize, estimatedPages, ctx.OffsetMin, ctx.OffsetMax);

            if (mode == "full-keyset")
            {
                // When an override of GetFullPullSql returns a query, full pulls use offset paging
                // over it. Otherwise full pulls use keyset paging without throttling.
                var fullPullSql = GetFullPullSql();
                synced = string.IsNullOrEmpty(fullPullSql)
                    ? SyncWithKeysetPaging(syncSql, ctx, FullPullPageSize, false, estimatedPages)
                    : SyncFullPullWithOffsetPaging(fullPullSql, FullPullPageSize, estimatedPages);
            }
            else if (mode == "changed-keyset")
            {
                synced = SyncWithKeysetPaging(syncSql, ctx, SyncPageSize, true, estimatedPages);
            }
            else
            {
                synced = SyncNoPaging(syncSql);
            }

            // Deletion and the offset save run only after every page succeeds. An exception skips
            // SaveLocal, so the next run starts from the old offset, while pages already upserted
            // stay in the cache.
            deleted = RemoveDeletedRows(ctx);
            SaveLocal(maxOffset);

            var duration = (DateTime.Now - start).TotalSeconds;
            log.Info("[{0}] Synced {1}, deleted {2}, offset {3}, mode {4} in {5} s", threadId, synced, deleted, maxOffset, mode, duration);
        }
        catch (Exception ex)
        {
            // Errors are logged at Info level and swallowed, so the caller sees no failure.
            log.Info("[{0}] Sync {1}/{2} error: {3}", threadId, local.LastOffset, maxOffset, ex.Message);
        }
    }

    /// <summary>
    /// The default null keeps full pulls on keyset paging. A returned query is wrapped as a derived
    /// table named fullRows and ordered by the primary column.
    /// </summary>
    protected virtual string GetFullPullSql()
    {
        return null;
    }

    protected virtual string GetSqlOffset(SyncContext ctx)
    {
        // The leading " and " lets the predicate be appended to an existing WHERE clause.
        return $" and {GetVersionPredicate(ctx, "s")}";
    }

    private string GetVersionPredicate(SyncContext ctx, string? alias)
    {
        var prefix = string.IsNullOrEmpty(alias) ? "" : alias + ".";
        var column = prefix + "Version";

        // A full pull takes every version up to OffsetMax, with null treated as 0. Incremental
        // runs exclude OffsetMin, so OffsetMin 100 and OffsetMax 150 gives "Version > 100 and
        // Version <= 150".
        if (ctx.IsFullPull)
        {
            return string.Format("coalesce({0},0) >= 0 and coalesce({1},0) <= {2}", column, column, ctx.OffsetMax);
        }
        else
        {
            return string.Format("{0} > {1} and {2} <= {3}", column, ctx.OffsetMin, column, ctx.OffsetMax);
        }
    }

    /// <summary>
    /// Runs one query for the whole window, skips Upsert on an empty result and returns the row
    /// count.
    /// </summary>
    protected int SyncNoPaging(string sql)
    {
        var rows = Db.Query<T>(sql);
        if (rows.Count > 0)
        {
            Upsert(rows);
        }
        return rows.Count;
    }

    private int SyncFullPullWithOffsetPaging(string sql, int pageSize, int estimatedPages)
    {
        var offset = 0;
        var totalSynced = 0;
        var pageIndex = 1;

        while (true)
        {
            // OFFSET/FETCH runs over a fixed order by primary column, and the offset advances by
            // the rows read.
            var pageSql = "select * from (" + sql + ") fullRows\r\n" +
                          "order by fullRows.[" + Entity.PrimaryColumn + "]\r\n" +
                          "offset @Offset rows fetch next @PageSize rows only";
            var rows = Db.Query<T>(pageSql,
                "@Offset", SqlDbType.Int, offset,
                "@PageSize", SqlDbType.Int, pageSize);

            if (rows.Count == 0)
            {
                return totalSynced;
            }

            Upsert(rows);
            totalSynced += rows.Count;
            log.Debug("Saved source page {0}/{1}, count {2}, cumulative {3}",
                pageIndex, estimatedPages, rows.Count, totalSynced);

            // A short page ends the loop without another query: 12000 rows at 5000 per page reads
            // 5000, 5000, then 2000 and stops.
            if (rows.Count < pageSize)
            {
                return totalSynced;
            }

            offset += rows.Count;
            pageIndex++;
        }
    }

    private long GetNextPageMaxId(SyncContext ctx, long lastId, int pageSize)
    {
        // Finds the highest sync-table ID among the next pageSize rows after lastId within the
        // version window; isnull makes it 0 when none remain.
        var sql = "select isnull(max(p.ID),0)\r\n" +
                  "from (\r\n" +
                  "    select top (@PageSize) s.ID\r\n" +
                  "    from " + SyncTableName + " s WITH(NOLOCK)\r\n" +
                  "    where " + GetVersionPredicate(ctx, "s") + " and s.ID > @LastID\r\n" +
                  "    order by s.ID\r\n" +
                  ") p";
        return TalriRo.Fields.ToLong(Db.QueryScalar(sql,
            "@PageSize", SqlDbType.Int, pageSize,
            "@LastID", SqlDbType.BigInt, lastId), 0L);
    }

    /// <summary>
    /// Keyset paging over sync-table IDs: each pass first fixes the ID range (lastId, pageMaxId],
    /// then fetches rows in that range. The sync SQL must therefore alias the sync table as s and
    /// end in a WHERE clause that the appended "and" conditions can extend.
    /// </summary>
    protected int SyncWithKeysetPaging(string sql, SyncContext ctx, int pageSize, bool throttle, int estimatedPages)
    {
        var lastId = 0L;
        var totalSynced = 0;
        var pageIndex = 1;

        while (true)
        {
            var pageMaxId = GetNextPageMaxId(ctx, lastId, pageSize);
            // When no ID lies beyond lastId, the window is exhausted; this is the loop's only
            // exit.
            if (pageMaxId <= lastId)
            {
                return totalSynced;
            }

            var pageSql = sql + " and s.ID > @LastID and s.ID <= @PageMaxID order by s.ID";
            var rows = Db.Query<T>(pageSql,
                "@LastID", SqlDbType.BigInt, lastId,
                "@PageMaxID", SqlDbType.BigInt, pageMaxId);
            if (rows.Count > 0)
            {
                Upsert(rows);
                totalSynced += rows.Count;
            }

            log.Debug("Saved keyset page {0}/{1}, count {2}, cumulative {3}, max ID {4}",
                pageIndex, estimatedPages, rows.Count, totalSynced, pageMaxId);

            // Advancing even when a range yields no rows keeps the loop moving past gaps that the
            // sync SQL filters out.
            lastId = pageMaxId;
            pageIndex++;

            // Only changed-keyset runs pass throttle, which sleeps SyncPageThrottleMs (200 ms by
            // default) between pages.
            if (throttle && SyncPageThrottleMs > 0)
            {
                System.Threading.Thread.Sleep(SyncPageThrottleMs);
            }
        }
    }

    /// <summary>
    /// These overridable page sizes decide the mode choice and page lengths in DoSync.
    /// </summary>
    protected virtual int SyncPageSize => 500;
    protected virtual int FullPullPageSize => 5000;
    protected virtual int SyncPageThrottleMs => 200;

    /// <summary>
    /// Must return the row query for the window; null or empty makes DoSync save the offset without
    /// fetching.
    /// </summary>
    public abstract string GetSyncSql(SyncContext ctx);

    /// <summary>
    /// Set once in the constructor from the table name and EntityType.
    /// </summary>
    protected string SqlTotal;
    protected string SqlFetch;
}

public abstract class SyncAllAdapter<T> : BaseSyncAdapter<T>, IRowAdapter, ISyncAdapter where T : IRow, new()
{
    /// <summary>
    /// Uses entity info without a sync table; this adapter compares whole lists instead of change
    /// rows.
    /// </summary>
    protected SyncAllAdapter(string table, string primaryColumn) : base(SyncEntityInfo.WithNoSyncTable(table, primaryColumn, typeof(T)))
    {
    }

    protected SyncAllAdapter(SyncEntityInfo entity) : base(entity)
    {
    }

    /// <summary>
    /// Creates the sync trigger when it is missing and returns whether it exists after a second
    /// check.
    /// </summary>
    public bool EnsureSchema()
    {
        var util = new SyncSchemas(Entity);

        var exists = util.IsSyncTrigger();
        if (!exists)
        {
            util.CreateTrigger();
            exists = util.IsSyncTrigger();
        }

        return exists;
    }

    protected override long GetRemoteTotal()
    {
        var sql = $"select Total=count(*) from {Entity.TableName} WITH (NOLOCK)";
        var rs = Db.QueryFirstOrDefault<RemoteTopic>(sql);
        return rs != null ? rs.Total : 0;
    }

    protected override RemoteTopic GetRemoteState()
    {
        var sql = string.Format("select LastOffset FROM sys_CacheConsumer WITH (NOLOCK) WHERE TopicID ={0}", (int)EntityType);
        var sync = Db.Query<RemoteTopic>(sql).FirstOrDefault();

        return new RemoteTopic
        {
            TopicID = (int)EntityType,
            LastOffset = sync != null ? sync.LastOffset : 0,
            Total = GetRemoteTotal()
        };
    }

    protected override void DoSync()
    {
        if (!AllowSync)
            return;

        var local = Local;
        var remote = GetRemoteState();
        // A null remote state falls back to offset 1.
        var maxOffset = remote != null ? remote.LastOffset : 1;
        var total = Total;

        // The cache counts as up to date when it has rows and its offset has reached the remote
        // one. The offset is saved either way, so a higher local offset is set back to the remote
        // value.
        var isMatchTotal = local != null && total > 0 && local.LastOffset >= maxOffset;
        if (isMatchTotal)
        {
            log.Debug("All synced local offset {0}", maxOffset);
            SaveLocal(maxOffset);
        }
        else
        {
            try
            {
                var start = DateTime.Now;
                var ctx = new SyncContext { OffsetMin = local.LastOffset, OffsetMax = maxOffset };
                log.Debug("[SyncAll-{0}] {1}->{2}", System.Threading.Thread.CurrentThread.ManagedThreadId, local.LastOffset, maxOffset);
                // A failing Sync skips SaveLocal, so the next run tries again from the same
                // offset.
                Sync(ctx);
                SaveLocal(maxOffset);
            }
            catch (Exception ex)
            {
                log.Error("[SyncAll-{0}] Error {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, ex);
            }
        }
    }

    public abstract IEnumerable<T> GetList(SyncContext ctx);

    public virtual void Sync(SyncContext ctx)
    {
        // A null list leaves the cache as it is, and an empty list clears the whole local
        // collection.
        var list = GetList(ctx)?.ToList();
        if (list == null)
        {
        }
        else if (list.Count == 0)
        {
            Collection.DeleteAll();
        }
        else
        {
            // The key property is the one named after the primary column; otherwise it is one
            // marked BsonId, named Id, or named type name plus Id, ignoring case.
            var idProp = typeof(T).GetProperty(Entity.PrimaryColumn)
                ?? typeof(T).GetProperties().FirstOrDefault(p =>
                    p.GetCustomAttributes(typeof(LiteDB.BsonIdAttribute), true).Any() ||
                    p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase) ||
                    p.Name.Equals(typeof(T).Name + "Id", StringComparison.OrdinalIgnoreCase));

            if (idProp != null)
            {
                // Keys are compared as case-insensitive strings and empty keys are ignored. Local
                // keys absent from the remote list are deleted before the upsert, and without a
                // key property nothing is deleted.
                var remoteIds = new HashSet<string>(list.Select(x => idProp.GetValue(x)?.ToString()).Where(x => !string.IsNullOrEmpty(x)), StringComparer.OrdinalIgnoreCase);
                var localIds = Collection.FindAll().Select(x => idProp.GetValue(x)?.ToString()).Where(x => !string.IsNullOrEmpty(x)).ToList();
                var idsToDelete = localIds.Where(id => !remoteIds.Contains(id)).ToList();
                if (idsToDelete.Count > 0)
                {
                    DeleteLocalByIds(idsToDelete);
                    log.Debug("[{0}] Removed {1} deleted rows", Entity.TableName, idsToDelete.Count);
                }
            }

            Upsert(list);
        }
    }

    public T DefaultValue
    {
        get
        {
            T rs = default;

            try
            {
                // Checks the cache first when syncing is allowed, then the database, and writes a
                // database result back to the cache.
                if (AllowSync)
                {
                    rs = FindDefaultValueInCache();
                }

                if (rs == null)
                {
                    rs = FindDefaultValueInDb();
                    if (AllowSync)
                    {
                        Upsert(new List<T> { rs });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error is logged, and whatever value was found so far, possibly default, is
                // returned.
                log.Error("Failed to load default {0}", ex.Message);
            }
            return rs;
        }
    }

    /// <summary>
    /// The base lookups return default; subclasses supply the real cache and database reads.
    /// </summary>
    protected virtual T FindDefaultValueInCache()
    {
        return default;
    }

    protected virtual T FindDefaultValueInDb()
    {
        return default;
    }

    /// <summary>
    /// Uses the same cache-then-database order as DefaultValue, but caches only non-null results
    /// and does not catch errors here.
    /// </summary>
    public T FindByKey(string id)
    {
        T rs = default;

        if (AllowSync)
        {
            rs = FindByKeyInCache(id);
        }

        if (rs == null)
        {
            rs = FindByKeyInDb(id);
            if (AllowSync && rs != null)
            {
                Upsert(new List<T> { rs });
            }
        }
        return rs;
    }
}
