using TalriRo;
using LiteDB;
using System;
using System.Linq;

namespace PrineVo.Sync
{
    /// <summary>
    /// Stored in LiteDB keyed by table name; RowType is not persisted, so a loaded instance has a
    /// null RowType.
    /// </summary>
    [Serializable]
    public class LocalEntityMeta
    {
        public LocalEntityMeta()
        {

        }
        /// <summary>
        /// Related Local Changelog table.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="rowType"></param>
        public LocalEntityMeta(string name, string col, Type rowType, bool hasSyncTable = false)
        {
            TableName = name;
            PrimaryColumn = col;
            RowType = rowType;

            //Must exist
            var ok = Enum.TryParse(name, out EntityTableType entity);
            if (!ok)
            {
                throw new ArgumentException("Invalid entity table type " + name);
            }

            EntityType = entity;
            HasSyncTable = hasSyncTable;
        }

        [BsonId]
        public string TableName { get; set; }

        public string PrimaryColumn { get; set; }

        /// <summary>
        /// The entity type enum.
        /// </summary>
        public EntityTableType EntityType { get; set; }

        /// <summary>
        /// The C# type of row object, not serializable.
        /// </summary>
        [BsonIgnore]
        public Type RowType { get; set; }

        /// <summary>
        /// If table has sync_ shadow table.
        /// </summary>
        public bool HasSyncTable { get; set; } = false;

        /// <summary>
        /// If this table contains a Version integer column.
        /// </summary>
        public bool HasVersionColumn { get; set; } = false;

        /// <summary>
        /// sync_tg_* for original tables.
        /// </summary>
        /// <returns></returns>
        [BsonIgnore]
        public string OldSyncTrigger()
        {
            // For TableName "Orders" this gives "sync_tg_Orders", while SyncTrigger gives
            // "sync_trg_Orders"; the two prefixes must not be swapped.
            return "sync_tg_" + TableName;
        }

        /// <summary>
        /// sync_trg_* for shadow tables
        /// </summary>
        /// <returns></returns>
        [BsonIgnore]
        public string SyncTrigger()
        {
            return "sync_trg_" + TableName;
        }

        [BsonIgnore]
        public string SyncTable()
        {
            return "sync_" + TableName;
        }


        /// <summary>
        /// Get total count of data.
        /// </summary>
        /// <returns></returns>
        [BsonIgnore]
        public int GetTotal()
        {
            // Counts the collection named after RowType rather than TableName, and throws if
            // RowType is null, as it is after loading from the database.
            return LocalDbs.Data.Database.GetCollection(RowType.Name).Count();
        }

        /// <summary>
        /// Get the latest sync offset information. 
        /// </summary>
        /// <returns></returns>
        [BsonIgnore]
        public LocalTopic GetLocal()
        {
            // The enum value is the LocalTopic id, so renumbering EntityTableType breaks the link
            // to saved offsets.
            var topicID = (int)EntityType;
            var check = LocalDbs.Data.Database.GetCollection<LocalTopic>();

            var local = check.FindById(topicID);
            // The first call for a topic saves a row with offset 0, so syncing starts from the
            // beginning.
            if (local == null)
            {
                local = new LocalTopic()
                {
                    LastOffset = 0,
                    TopicID = topicID,
                };

                LocalDbs.Data.Repo.Upsert<LocalTopic>(local);
            }
            return local;
        }

        /// <summary>
        /// Changes the passed object and saves it, so the caller's copy holds the new offset too.
        /// </summary>
        public void UpdateLastSync(LocalTopic local, long lastOffset)
        {
            local.LastOffset = lastOffset;
            LocalDbs.Data.Repo.Upsert<LocalTopic>(local);
        }

    }
}
