/*
 * Builds the T-SQL that SyncSchemas runs: the sync_ table, its indexes, and one of three triggers
 * on the source table. Each trigger records a change by advancing the entity's offset in
 * sys_CacheConsumer. The sync-table trigger also writes the changed keys with a version number.
 * The version-column trigger stamps the version on the changed source rows. The plain trigger only
 * counts changes.
 */
using System;
using System.Data;
using TalriRo;

namespace PrineVo.Sync
{
    class SyncSqls
    {

        internal static string SqlCreateSyncTable(string syncTable)
        {
            // Creates the table only if no object with that name exists. ID is an identity
            // clustered key, and PID holds the source key as text of up to 150 characters.
            string sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE name = '" + syncTable + "')\r\nBEGIN \r\n" +
                         "\tCREATE TABLE dbo." + syncTable + "(\r\n" +
                         "\t\t[ID] [bigint] IDENTITY(1,1) NOT NULL,\r\n" +
                         "\t\t[PID] [nvarchar](150) NOT NULL,\r\n" +
                         "\t\t[LastUpdated] [datetime] NULL,\r\n" +
                         "\t\t[Version] [bigint] NULL,\r\n" +
                         "\t\tCONSTRAINT [PK_" + syncTable + "] PRIMARY KEY CLUSTERED \r\n" +
                         "\t([ID] ASC)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = ON, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) ON [PRIMARY];\r\n" +
                         "END";
            return sql;
        }

        internal static string SqlEnsureSyncTableIndexes(string syncTable)
        {
            // Each index is created only when the table exists and the index name is not yet used:
            // one on (Version, ID) including PID, and one on PID.
            return "IF OBJECT_ID('dbo." + syncTable + "', 'U') IS NOT NULL\n" +
                   "BEGIN\n" +
                   "    IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE object_id = OBJECT_ID('dbo." + syncTable + "') AND name = 'IX_" + syncTable + "_Version_ID')\n" +
                   "        CREATE NONCLUSTERED INDEX [IX_" + syncTable + "_Version_ID]\n" +
                   "            ON dbo.[" + syncTable + "] ([Version], [ID]) INCLUDE ([PID]);\n\n" +
                   "    IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE object_id = OBJECT_ID('dbo." + syncTable + "') AND name = 'IX_" + syncTable + "_PID')\n" +
                   "        CREATE NONCLUSTERED INDEX [IX_" + syncTable + "_PID]\n" +
                   "            ON dbo.[" + syncTable + "] ([PID]);\n" +
                   "END";
        }
        internal static string SqlTriggerWithSyncTable(SyncEntityInfo Entity)
        {
            var trigger = Entity.GetTrigger();
            var syncTable = Entity.GetSyncTable();
            var pk = Entity.PrimaryColumn;
            var delPk = Entity.PrimaryColumn;
            string useView = " ON  dbo." + Entity.TableName + " FOR INSERT, UPDATE,DELETE";
            // The new version is the highest stored Version plus one, read under UPDLOCK and
            // HOLDLOCK. For example, a maximum of 7 gives 8, and an empty table gives 1 + 1 = 2.
            // Inserts add the new keys. Updates and deletes first remove the existing rows for the
            // old keys, so those keys are left with one row at the new version. Deleted keys are
            // stored as well.
            var sql = "CREATE TRIGGER " + trigger + "\r\n" + useView + "\r\nAS\r\nBEGIN\r\n" +
                "\tSET NOCOUNT ON;\r\n" +

"    DECLARE @NewOffset bigint;\r\n" +
"    select @NewOffset = isnull(max(isnull(Version,1)),1) + 1 from " + syncTable + " WITH(UPDLOCK, HOLDLOCK);\r\n" +
"\tif not exists (select top 1 * from Deleted)\r\n" +
"\tBEGIN\r\n" +
"\t\tinsert into " + syncTable + "(PID,LastUpdated,Version)\r\n" +
"\t\tselect " + pk + ",getdate(),@NewOffset\r\n" +
"\t\tfrom Inserted s\r\n" +
"\t\t\r\n" +
"\tEND\r\n" +
"\tif exists (Select top 1 * from Inserted) and exists (Select top 1 * from Deleted)\r\n" +
"\tBEGIN\r\n" +
"        \r\n" +
"        Delete t FROM " + syncTable + " t INNER JOIN Deleted d ON (t.PID = d." + delPk + ") ;\r\n\r\n" +
"\t\tinsert into " + syncTable + "(PID,LastUpdated,Version)\r\n" +
"\t\tselect " + pk + ",getdate(),@NewOffset\r\n" +
"\t\tfrom Inserted s\r\n\r\n" +
"\tEND\r\n" +
"\tif not exists (Select top 1 * from Inserted)\r\n" +
"\tBEGIN \r\n" +
"        \r\n" +
"        Delete t FROM " + syncTable + " t INNER JOIN Deleted d ON (t.PID = d." + delPk + ") ;\r\n\r\n" +
"\t\tinsert into " + syncTable + "(PID,LastUpdated,Version)\r\n" +
"\t\tselect " + pk + ",getdate(),@NewOffset\r\n" +
"\t\tfrom Deleted s\r\n\r\n" +
"\t\t\r\n" +
"\tEND\r\n" +
"    update sys_CacheConsumer SET LastOffset=@NewOffset WHERE ClientID='" + Entity.TableName + "';\r\n" +
"END";
            return sql;
        }
        internal static string SqlTriggerNoSyncTable(SyncEntityInfo Entity)
        {
            var trigger = Entity.GetTrigger();
            // Ignores keys and just adds one to the topic's LastOffset for every triggering
            // statement.
            var sql = string.Format("CREATE TRIGGER {0}\r\n" +
            "ON dbo.{1}\r\nFOR INSERT, UPDATE,DELETE\r\nAS\r\nBEGIN\r\n\tSET NOCOUNT ON;\r\n" +
"    update sys_CacheConsumer SET LastOffset=LastOffset + 1 WHERE TopicID={2};\r\nEND", trigger, Entity.TableName, (int)Entity.EntityType);
            return sql;
        }
        internal static string SqlTriggerVersionColumn(SyncEntityInfo Entity)
        {
            var trigger = Entity.GetTrigger();
            var pk = Entity.PrimaryColumn;
            var typeval = (int)Entity.EntityType;
            // Reads the topic offset under UPDLOCK and HOLDLOCK, adds one and stores it, then
            // stamps it as Version on source rows that match Inserted by primary key. A delete has
            // no Inserted rows, so only the offset moves. For example, offset 42 becomes 43.
            var sql = string.Format("CREATE TRIGGER {0}\r\n" +
            "ON dbo.{1}\r\nFOR INSERT, UPDATE,DELETE\r\nAS\r\nBEGIN\r\n\tSET NOCOUNT ON;\r\n" +
"    DECLARE @NewOffset bigint;\r\n" +
"    select @NewOffset = max(isnull(LastOffset,1)) + 1 from sys_CacheConsumer WITH(UPDLOCK, HOLDLOCK) where TopicID={2};\r\n" +
"    update sys_CacheConsumer SET LastOffset=@NewOffset WHERE TopicID={3};\r\n" +
"    update t set t.Version=@NewOffset\r\n" +
"    FROM {4} t INNER JOIN Inserted s\r\n" +
"    ON t." + pk + "=s." + pk + "\r\n" +
"END", trigger, Entity.TableName, typeval, typeval, Entity.TableName, pk, pk);
            return sql;
        }
    }
}
