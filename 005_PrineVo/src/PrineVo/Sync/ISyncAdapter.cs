/*
 * Sync adapter contracts per entity table; ITableOffsetAdapter adds SQL text for a remote offset.
 */
namespace PrineVo.Sync
{
    public interface ISyncAdapter
    {
        EntityTableType EntityType { get; }

        bool AllowSync { get; }

        LocalTopic Local { get; }

        bool EnsureSchema();

        void Clean();

        void SyncNow();
    }

    public interface ITableOffsetAdapter : ISyncAdapter
    {
        string RemoteOffsetSql { get; }
    }
}
