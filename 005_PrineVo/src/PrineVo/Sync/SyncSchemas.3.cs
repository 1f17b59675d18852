/*
 * Creates and checks the database objects that feed change tracking for one entity: its sync_
 * table, that table's Version column, and the trigger on the source table. EnsureSchema is the
 * entry point. It calls CreateSyncTable, then CreateTrigger when the trigger is missing, then
 * ensures the sync table indexes. The static SyncTopics makes sure sys_CacheConsumer has a row for
 * each EntityTableType value. Failures are logged and swallowed throughout, so a missing object
 * shows up only in the log.
 */
using System;
using System.Data;
using TalriRo;
using NLog;

namespace PrineVo.Sync
{
    public class SyncSchemas
    {
        SyncEntityInfo Entity = null;
        public SyncSchemas(SyncEntityInfo entityInfo) { Entity = entityInfo; }

        static readonly Logger log = LogManager.GetCurrentClassLogger();
        public void CreateTrigger()
        {
            try
            {
                // Both the old and current trigger names are dropped first, so CREATE TRIGGER does
                // not meet an existing trigger.
                DropTrigger();
                if (Entity.HasSyncTable)
                {
                    Db.ExecNonQuery(SyncSqls.SqlTriggerWithSyncTable(Entity));
                    var syncTable = Entity.GetSyncTable();
                    // Resets the entity's consumer offset to the highest Version already in the
                    // sync table, or to 1 when the table is empty, so offsets continue from
                    // existing rows.
                    Db.ExecNonQuery("update sys_CacheConsumer SET LastOffset=(select isnull(max(Version),1) \r\nfrom " + syncTable + " WITH(NOLOCK)) WHERE ClientID=@ClientID",
                        "@ClientID", SqlDbType.NVarChar, Entity.TableName);
                }
                else if (Entity.HasVersionColumn)
                {
                    // Without a sync table, a Version column on the source table selects the
                    // versioning trigger. Otherwise the trigger only increments the topic offset.
                    Db.ExecNonQuery(SyncSqls.SqlTriggerVersionColumn(Entity));
                }
                else
                {
                    Db.ExecNonQuery(SyncSqls.SqlTriggerNoSyncTable(Entity));
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to create sync trigger: {0}", ex.Message);
            }
        }

        public void DropTrigger()
        {
            try
            {
                Db.ExecNonQuery("drop trigger if exists " + Entity.GetOldTrigger());
                Db.ExecNonQuery("drop trigger if exists " + Entity.GetTrigger());
            }
            catch (Exception ex)
            {
                log.Error("Failed to drop trigger: {0}", ex.Message);
            }
        }

        public bool IsSyncTrigger()
        {
            string trigger = Entity.GetTrigger();
            return DbSchemas.ExistsTable(trigger);
        }
        public bool IsSyncTable()
        {
            string syncTable = Entity.GetSyncTable();
            return DbSchemas.ExistsTable(syncTable);
        }

        public bool IsSyncVersionColumn()
        {
            string syncTable = Entity.GetSyncTable();
            string sql = "SELECT count(*) FROM INFORMATION_SCHEMA.COLUMNS WITH(NOLOCK) " +
                         "WHERE COLUMN_NAME = 'Version' " +
                         "AND TABLE_NAME = @TableName";
            // Any count above zero means the sync table has a column named Version. 0 is passed as
            // the fallback for ToInt.
            var n = Fields.ToInt(Db.QueryScalar(sql, "@TableName", SqlDbType.NVarChar, syncTable), 0);
            return n > 0;
        }

        public static void SyncTopics()
        {
            try
            {
                var sql = @"select * from sys_CacheConsumer WITH(NOLOCK) where TopicID >= 20";
                var dt = Db.ReadTable(sql);
                var enumTypes = Enum.GetValues(typeof(EntityTableType));
                // Rows are added only when the number of topic rows at 20 or above differs from
                // the number of enum values. Existing rows are then matched by ClientID, which
                // holds the enum member name.
                if (dt.Rows.Count != enumTypes.Length)
                {
                    foreach (var entityTypeValue in enumTypes)
                    {
                        var row = dt.SelectOne($"ClientID='{entityTypeValue}'");
                        if (row == null)
                        {
                            row = dt.NewRow();
                            dt.Rows.Add(row);
                            row["ClientID"] = entityTypeValue.ToString();
                            row["TopicID"] = (int)entityTypeValue;
                            // New topics start at offset 1, which the fetch query's LastOffset > 1
                            // filter passes over until a change raises it.
                            row["LastOffset"] = 1;
                        }
                    }
                    Db.QueryUpdateTable("select * from sys_CacheConsumer", dt);
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed update topics: {0}", ex.Message);
            }
        }
        /// <summary>
        /// Lazy ensure all schema
        /// </summary>
        /// <returns>always true</returns>
        public bool EnsureSchema()
        {
            // ensure each entity has sync_ table
            try
            {
                CreateSyncTable();
            }
            catch (Exception ex)
            {
                log.Error("Error create sync table: {0}", ex.Message);
            }
            // ensure each sync_ table has trigger to notify
            if (!IsSyncTrigger())
            {
                CreateTrigger();
            }
            // Index creation is attempted on every EnsureSchema call for sync-table entities. The
            // SQL itself skips indexes that already exist.
            if (Entity.HasSyncTable)
            {
                try
                {
                    Db.ExecNonQuery(SyncSqls.SqlEnsureSyncTableIndexes(Entity.GetSyncTable()));
                }
                catch (Exception ex)
                {
                    log.Error("Failed to ensure sync table indexes: {0}", ex.Message);
                }
            }
            return true;
        }

        public void CreateSyncTable()
        {

            var syncSchema = this;
            var existsTable = syncSchema.IsSyncTable();
            var existsColumn = syncSchema.IsSyncVersionColumn();
            // A missing trigger alone stops this method from returning early, though only the
            // table and column are created here. EnsureSchema creates the trigger afterwards.
            var trigger = syncSchema.IsSyncTrigger();
            // nothing to do
            if (existsTable && existsColumn && trigger) return;
            string syncTable = Entity.GetSyncTable();
            // check if local has sync table
            if (!existsTable)
            {
                try
                {
                    Db.ExecNonQuery(SyncSqls.SqlCreateSyncTable(syncTable));
                }
                catch (Exception ex)
                {
                    log.Error("Failed to create sync table: {0}", ex.Message);
                }
            }
            else if (!existsColumn)
            {
                try
                {
                    // Reached only when the table exists but lacks Version. The IF NOT EXISTS
                    // repeats that check in SQL before altering the table.
                    string sql = "IF NOT EXISTS (SELECT TOP(1) COLUMN_NAME \r\n" +
                        "FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = 'Version' AND TABLE_NAME = '" + syncTable + "')\r\n" +
                        "BEGIN\r\n\tALTER TABLE " + syncTable + " ADD [Version] bigint NULL;\r\nEND";
                    Db.ExecNonQuery(sql);
                }
                catch (Exception ex)
                {
                    log.Error("Failed to add column to sync table: {0}", ex.Message);
                }

            }
        }
    }
}
