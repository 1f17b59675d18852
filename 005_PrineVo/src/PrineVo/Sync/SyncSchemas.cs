/*
 * Manages the server-side change-tracking objects behind sync: per-entity triggers and sync_
 * tables, the sys_CacheConsumer offset rows, and a global teardown. An instance wraps one
 * SyncEntityInfo. EnsureSchema creates the sync table or adds its Version column, creates the
 * trigger if it is missing, then ensures indexes. The static DropSyncObjects first switches off
 * the CacheEnabled setting, then drops every sync trigger and every sync_ table that no trigger
 * still references. Errors are logged throughout rather than thrown.
 */
using System;
using System.Data;
using System.Linq;
using TalriRo;
using NLog;

namespace PrineVo.Sync
{
    public class SyncSchemas
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private SyncEntityInfo Entity;

        public SyncSchemas(SyncEntityInfo entityInfo)
        {
            Entity = entityInfo;
        }

        /// <summary>
        /// Both trigger names are dropped first, so creation always replaces. The variant is picked
        /// by HasSyncTable, then HasVersionColumn, otherwise the plain form.
        /// </summary>
        public void CreateTrigger()
        {
            try
            {
                DropTrigger();
                if (Entity.HasSyncTable)
                {
                    Db.ExecNonQuery(SyncSqls.SqlTriggerWithSyncTable(Entity));
                    string syncTable = Entity.GetSyncTable();
                    // After creating the trigger, this table's stored offset becomes the sync
                    // table's highest Version, or 1 when the table is empty.
                    Db.ExecNonQuery("update sys_CacheConsumer SET LastOffset=(select isnull(max(Version),1) \r\nfrom " + syncTable + " WITH(NOLOCK)) WHERE ClientID=@ClientID",
                        "@ClientID", SqlDbType.NVarChar, Entity.TableName);
                }
                else if (Entity.HasVersionColumn)
                {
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
            string triggerName = Entity.GetTrigger();
            return DbSchemas.ExistsTable(triggerName);
        }

        public bool IsSyncTable()
        {
            string tableName = Entity.GetSyncTable();
            return DbSchemas.ExistsTable(tableName);
        }

        public bool IsSyncVersionColumn()
        {
            string tableName = Entity.GetSyncTable();
            // Looks for a Version column on the sync_ table; when that table does not exist the
            // count is 0.
            string sql = "SELECT count(*) FROM INFORMATION_SCHEMA.COLUMNS WITH(NOLOCK) WHERE COLUMN_NAME = 'Version' AND TABLE_NAME = @TableName";
            return Fields.ToInt(Db.QueryScalar(sql, "@TableName", SqlDbType.NVarChar, tableName)) > 0;
        }

        public static void DropSyncObjects()
        {
            try
            {
                if (ThamSoHeThong.CacheEnabled)
                {
                    ThamSoHeThong.Update("CacheEnabled", 0);
                    // Clears the cached setting so later reads see 0.
                    ThamSoHeThong.ClearCache();
                    log.Info("Turned off CacheEnabled so older clients do not recreate sync objects");
                }

                var triggers = Db.ReadTable(@"select t.name as Name, OBJECT_SCHEMA_NAME(t.parent_id) as SchemaName, OBJECT_NAME(t.parent_id) as TableName
from sys.triggers t WITH(NOLOCK)
where t.parent_class = 1 and (t.name like 'sync[_]trg[_]%' or t.name like 'sync[_]tg[_]%')");
                foreach (DataRow r in triggers.Rows)
                {
                    var name = r["Name"]?.ToString() ?? "";
                    try
                    {
                        // Names are bracket-quoted with ] doubled; LOCK_TIMEOUT 5000 makes a
                        // blocked drop fail after 5 seconds, and each failure is logged while the
                        // loop moves on.
                        Db.ExecNonQuery(string.Format("SET LOCK_TIMEOUT 5000; DROP TRIGGER [{0}].[{1}]",
                            (r["SchemaName"]?.ToString() ?? "").Replace("]", "]]"), name.Replace("]", "]]")));
                        log.Info("Dropped sync trigger {0} on {1}", name, r["TableName"]);
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Failed to drop sync trigger {0}: {1}", name, ex.Message);
                    }
                }

                // Tables still referenced by a trigger, such as one whose drop timed out, are left
                // in place.
                var tables = Db.ReadTable(@"select s.name as SchemaName, t.name as Name
from sys.tables t WITH(NOLOCK) join sys.schemas s on s.schema_id = t.schema_id
where t.name like 'sync[_]%'
  and not exists (select 1 from sys.sql_expression_dependencies d
                  join sys.objects o on o.object_id = d.referencing_id and o.type = 'TR'
                  where d.referenced_id = t.object_id)");
                foreach (DataRow r in tables.Rows)
                {
                    var name = r["Name"]?.ToString() ?? "";
                    try
                    {
                        Db.ExecNonQuery(string.Format("SET LOCK_TIMEOUT 5000; DROP TABLE [{0}].[{1}]",
                            (r["SchemaName"]?.ToString() ?? "").Replace("]", "]]"), name.Replace("]", "]]")));
                        log.Info("Dropped sync table {0}", name);
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Failed to drop sync table {0}: {1}", name, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to drop sync objects: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Adds a missing row for each entity type only when the row count for topics 20 and up
        /// differs from the number of enum members; 10 members and 9 rows add one row with
        /// LastOffset 1. Rows are matched by ClientID, the member name.
        /// </summary>
        public static void SyncTopics()
        {
            try
            {
                string sql = "select * from sys_CacheConsumer WITH(NOLOCK) where TopicID >= 20";
                var dt = Db.ReadTable(sql);
                var entityTypes = Enum.GetValues(typeof(EntityTableType));
                if (dt.Rows.Count != entityTypes.Length)
                {
                    foreach (var e in entityTypes)
                    {
                        var r = DataUtil.SelectOne(dt, string.Format("ClientID='{0}'", e));
                        if (r == null)
                        {
                            r = dt.NewRow();
                            dt.Rows.Add(r);
                            r["ClientID"] = e.ToString();
                            r["TopicID"] = (int)e;
                            r["LastOffset"] = 1;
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
        /// Always returns true; failures only show up in the log.
        /// </summary>
        public bool EnsureSchema()
        {
            try
            {
                CreateSyncTable();
            }
            catch (Exception ex)
            {
                log.Error("Error create sync table: {0}", ex.Message);
            }

            if (!IsSyncTrigger())
            {
                CreateTrigger();
            }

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

        /// <summary>
        /// Returns early only when the table, its Version column and the trigger all exist. It
        /// creates a missing table, or else adds a missing column; a missing trigger alone is left
        /// to EnsureSchema.
        /// </summary>
        public void CreateSyncTable()
        {
            bool existsTable = IsSyncTable();
            bool existsColumn = IsSyncVersionColumn();
            bool existsTrigger = IsSyncTrigger();

            if (existsTable && existsColumn && existsTrigger)
                return;

            string tableName = Entity.GetSyncTable();

            if (!existsTable)
            {
                // CREATE SYNC TABLE
                try
                {
                    Db.ExecNonQuery(SyncSqls.SqlCreateSyncTable(tableName));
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
                    // Add Column Version if not exists
                    string sql = @"IF NOT EXISTS (SELECT TOP(1) COLUMN_NAME 
FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = 'Version' AND TABLE_NAME = @TableName)
BEGIN
	ALTER TABLE " + tableName + " ADD [Version] bigint NULL;" + @"
END";
                    // The IF NOT EXISTS guard turns the ALTER into a no-op if the column already
                    // exists; the table name is used as a parameter only in the lookup.
                    Db.ExecNonQuery(sql, "@TableName", SqlDbType.NVarChar, tableName);
                }
                catch (Exception ex)
                {
                    log.Error("Failed to add column to sync table: {0}", ex.Message);
                }
            }
        }

    }
}
