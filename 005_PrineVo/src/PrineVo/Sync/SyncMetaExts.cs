/*
 * Builds per-entity database object names from the entity's table name, and defines a request that
 * pairs an entity type with a DataTable.
 */
using LiteDB;
using NLog;

namespace PrineVo.Sync
{
    /// <summary>
    /// Các thông tin bổ sung về sync meta
    /// </summary>
    public static class SyncMetaExts
    {
        public static string GetTrigger(this SyncRowHandler syncHandler)
        {
            // For table X this gives sync_trg_X; the old trigger name is sync_tg_X and the sync
            // table is sync_X.
            return "sync_trg_" + syncHandler.Entity.TableName;
        }
        public static string GetOldTrigger(this SyncRowHandler syncHandler)
        {
            return "sync_tg_" + syncHandler.Entity.TableName;
        }

        public static string GetSyncTable(this SyncRowHandler syncHandler)
        {
            return "sync_" + syncHandler.Entity.TableName;
        }
    }

    public class MergeLatestRequest
    {
        public EntityTableType EntityType { get; set; }
        public System.Data.DataTable Table { get; set; }
    }
}
