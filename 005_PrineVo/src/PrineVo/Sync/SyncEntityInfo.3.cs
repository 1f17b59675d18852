/*
 * Describes one synced table: its primary column, row type, entity type and which change-tracking
 * scheme it uses. It also derives the trigger and sync-table names from the table name.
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

        public virtual bool AllowSync
        {
            // Sync runs only when the global cache switch and this entity's own flag are both on.
            get => SyncManager.AllowSyncAdapter && EnableSync;
        }

        public virtual bool EnableSync { get; set; } = true;

        public bool IsTable { get; set; }

        public SyncEntityInfo(string name, string col, Type rowType, bool hasSyncTable = false)
        {
            TableName = name;
            PrimaryColumn = col;
            RowType = rowType;
            // The table name must match an EntityTableType member name; otherwise construction
            // throws ArgumentException.
            var ok = Enum.TryParse(name, out EntityTableType val);
            if (!ok) throw new ArgumentException("Invalid entity table type " + name);
            EntityType = val;
            HasSyncTable = hasSyncTable;
        }

        public static SyncEntityInfo WithSyncTable(string name, string col, Type rowType)
        {
            return new SyncEntityInfo(name, col, rowType, true);
        }
        public static SyncEntityInfo WithNoSyncTable(string name, string col, Type rowType)
        {
            return new SyncEntityInfo(name, col, rowType, false);
        }

        /// <summary>
        /// For a table T these give sync_trg_T, sync_tg_T and sync_T.
        /// </summary>
        public string GetTrigger() { return "sync_trg_" + TableName; }
        public string GetOldTrigger() { return "sync_tg_" + TableName; }
        public string GetSyncTable() { return "sync_" + TableName; }
    }
}
