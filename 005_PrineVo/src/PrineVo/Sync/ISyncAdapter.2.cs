using System.Data;

namespace PrineVo.Sync
{
    /// <summary>
    /// Comparison used when filtering cached rows.
    /// </summary>
    public enum CacheFilterOperator
    {
        Equal, GreaterThanOrEqual, LessThanOrEqual
    }

    /// <summary>
    /// One local cache per entity type; EnsureSchema must succeed before syncing.
    /// </summary>
    public interface ISyncAdapter
    {
        EntityTableType EntityType { get; }

        bool AllowSync { get; }

        LocalTopic Local { get; }

        SyncHealthInfo Health { get; }

        bool EnsureSchema();

        void Clean();

        void SyncNow();

        void Audit();
    }

    /// <summary>
    /// Row cache that also feeds grids and lookup lists.
    /// </summary>
    public interface IRowAdapter : ISyncAdapter
    {
        int Total { get; }

        bool IsSyncing { get; }

        DataTable SelectTable();

        DataTable LoadGridData(LoadGridContext ctx);

        DataTable LoadGridDanhMuc();
    }

    // ITableOffsetAdapter comes from ISyncAdapter.cs, which stays out of the build (this file holds
    // the fuller ISyncAdapter): SyncProcessor and SyncAllAdapter use it.
    /// <summary>
    /// Any ITableOffsetAdapter is also an ISyncAdapter and adds only RemoteOffsetSql.
    /// </summary>
    public interface ITableOffsetAdapter : ISyncAdapter
    {
        string RemoteOffsetSql { get; }
    }
}
