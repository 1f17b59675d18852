/*
 * Describes one synced entity: its server table and key column, the row type cached for it, how
 * its changes are tracked, and the trigger and table names derived from the table name.
 */
using System;

namespace PrineVo.Sync
{
    public class SyncEntityInfo
    {
        public string TableName { get; set; }
        public string PrimaryColumn { get; set; }
        public EntityTableType EntityType { get; set; }
        public Type RowType { get; set; }
        public bool HasSyncTable { get; set; }
        public bool HasVersionColumn { get; set; }
        public bool IsTable { get; set; }
        /// <summary>
        /// Requires both the global adapter flag and this entity's EnableSync; either can be
        /// overridden.
        /// </summary>
        public virtual bool AllowSync => SyncManager.AllowSyncAdapter && EnableSync;
        public virtual bool EnableSync { get; set; } = true;

        /// <summary>
        /// The name must match an EntityTableType member exactly, since TryParse here is
        /// case-sensitive; a numeric string such as "3" also parses.
        /// </summary>
        public SyncEntityInfo(string name, string col, Type rowType, bool hasSyncTable = false)
        {
            TableName = name;
            PrimaryColumn = col;
            RowType = rowType;
            bool ok = Enum.TryParse(name, out EntityTableType t); 
            if (!ok)
            {
                throw new ArgumentException("Invalid entity table type " + name);
            }
            EntityType = t;
            HasSyncTable = hasSyncTable;
        }

        public static SyncEntityInfo WithSyncTable(string name, string col, Type rowType)
        {
            return new SyncEntityInfo(name, col, rowType, true);
        }

        public static SyncEntityInfo WithNoSyncTable(string name, string col, Type rowType)
        {
            return new SyncEntityInfo(name, col, rowType);
        }

        public string GetTrigger()
        {
            return "sync_trg_" + TableName;
        }

        /// <summary>
        /// Older trigger prefix, still dropped alongside the current one.
        /// </summary>
        public string GetOldTrigger()
        {
            return "sync_tg_" + TableName;
        }

        public string GetSyncTable()
        {
            return "sync_" + TableName;
        }
    }
}
