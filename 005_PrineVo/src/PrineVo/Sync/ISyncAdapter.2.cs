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
}
