/*
 * Builds T-SQL text for change tracking on synchronized tables, splicing table, trigger and column
 * names straight into the script, so each name must be a valid identifier. One builder creates a
 * per-entity sync table and another adds its indexes; three trigger builders follow. The first
 * logs changed keys with a version into the sync table, the second only bumps a topic counter, and
 * the third stamps a Version column on the tracked table itself. Each trigger updates
 * sys_CacheConsumer.LastOffset, giving consumers one number to compare.
 */
using TalriRo;
using System;
using System.Linq;

namespace PrineVo.Sync
{
    class SyncSqls
    {
        internal static string SqlCreateSyncTable(string syncTable)
        {
            // Creation is skipped when any object of this name exists, including a view. A view
            // with this name is then used as the sync object by the trigger below.
            string sql = @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE name = '" + syncTable + @"')
BEGIN 
	CREATE TABLE dbo." + syncTable + @"(
		[ID] [bigint] IDENTITY(1,1) NOT NULL,
		[PID] [nvarchar](150) NOT NULL,
		[LastUpdated] [datetime] NULL,
		[Version] [bigint] NULL,
		CONSTRAINT [PK_" + syncTable + @"] PRIMARY KEY CLUSTERED 
	([ID] ASC)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = ON, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) ON [PRIMARY];
END";
            return sql;
        }

        /// <summary>
        /// The 'U' type check skips a view that has taken the sync table's name. Each index is
        /// created only when one with its name is missing, so rerunning the script is harmless.
        /// Version then ID with PID included lets a query by version return keys from the index
        /// alone.
        /// </summary>
        internal static string SqlEnsureSyncTableIndexes(string syncTable)
        {
            return @"IF OBJECT_ID('dbo." + syncTable + @"', 'U') IS NOT NULL
BEGIN
    IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE object_id = OBJECT_ID('dbo." + syncTable + @"') AND name = 'IX_" + syncTable + @"_Version_ID')
        CREATE NONCLUSTERED INDEX [IX_" + syncTable + @"_Version_ID]
            ON dbo.[" + syncTable + @"] ([Version], [ID]) INCLUDE ([PID]);

    IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE object_id = OBJECT_ID('dbo." + syncTable + @"') AND name = 'IX_" + syncTable + @"_PID')
        CREATE NONCLUSTERED INDEX [IX_" + syncTable + @"_PID]
            ON dbo.[" + syncTable + @"] ([PID]);
END";
        }

        internal static string SqlTriggerWithSyncTable(SyncEntityInfo Entity)
        {
            string tenTrigger = Entity.GetTrigger();
            string syncTable = Entity.GetSyncTable();
            string PrimaryColumn = Entity.PrimaryColumn;
            string primaryColumn = Entity.PrimaryColumn;

            // One trigger handles all three statement kinds. The branches below tell them apart by
            // whether Inserted and Deleted have rows.
            string triggerKind = " ON  dbo." + Entity.TableName + " FOR INSERT, UPDATE,DELETE";

            // Every row touched by one statement gets the same offset, the highest Version plus 1
            // (for example 41 becomes 42). On an empty sync table, max() returns NULL, so
            // @NewOffset falls back to 2. On update or delete, the old PID rows are removed and re-added,
            // so each key keeps one row. Deleted keys stay listed with the new Version.
            string sql = @"CREATE TRIGGER " + tenTrigger + @"
" + triggerKind + @"
AS
BEGIN
	SET NOCOUNT ON;
    DECLARE @NewOffset bigint;
    select @NewOffset = isnull(max(isnull(Version,1)),1) + 1 from " + syncTable + @" WITH(UPDLOCK, HOLDLOCK);
	if not exists (select top 1 * from Deleted)
	BEGIN
		insert into " + syncTable + "(PID,LastUpdated,Version)" + @"
		select " + PrimaryColumn + @",getdate(),@NewOffset
		from Inserted s
		
	END
	if exists (Select top 1 * from Inserted) and exists (Select top 1 * from Deleted)
	BEGIN
        
        Delete t FROM " + syncTable + " t INNER JOIN Deleted d ON (t.PID = d." + primaryColumn + @") ;

		insert into " + syncTable + "(PID,LastUpdated,Version)" + @"
		select " + PrimaryColumn + @",getdate(),@NewOffset
		from Inserted s

	END
	if not exists (Select top 1 * from Inserted)
	BEGIN 
        
        Delete t FROM " + syncTable + " t INNER JOIN Deleted d ON (t.PID = d." + primaryColumn + @") ;

		insert into " + syncTable + "(PID,LastUpdated,Version)" + @"
		select " + PrimaryColumn + @",getdate(),@NewOffset
		from Deleted s

		
	END
    update sys_CacheConsumer SET LastOffset=@NewOffset WHERE ClientID='" + Entity.TableName + @"';
END";
            // For a statement that touches no rows, both pseudo-tables are empty: the first and
            // third branches run with nothing to insert or delete, yet LastOffset still moves to
            // @NewOffset. This trigger matches sys_CacheConsumer by ClientID, while the other two
            // match by TopicID.
            return sql;
        }

        internal static string SqlTriggerNoSyncTable(SyncEntityInfo Entity)
        {
            string tenTrigger = Entity.GetTrigger();
            // The topic is the numeric EntityType. Each statement adds 1 regardless of row count,
            // for example 7 becomes 8, and no keys are recorded.
            string sql = string.Format(@"CREATE TRIGGER {0}
ON dbo.{1}
FOR INSERT, UPDATE,DELETE
AS
BEGIN
	SET NOCOUNT ON;
    update sys_CacheConsumer SET LastOffset=LastOffset + 1 WHERE TopicID={2};
END", tenTrigger, Entity.TableName, (int)Entity.EntityType);
            return sql;
        }

        internal static string SqlTriggerVersionColumn(SyncEntityInfo Entity)
        {
            string tenTrigger = Entity.GetTrigger();
            string PrimaryColumn = Entity.PrimaryColumn;
            int topicID = (int)Entity.EntityType;
            // UPDLOCK and HOLDLOCK keep two concurrent statements from reading the same max. If no
            // row exists for the topic, max returns NULL, so @NewOffset and the stamped Version
            // are NULL. Rows are stamped only through Inserted, so a delete just advances the
            // counter.
            string sql = string.Format(@"CREATE TRIGGER {0}
ON dbo.{1}
FOR INSERT, UPDATE,DELETE
AS
BEGIN
	SET NOCOUNT ON;
    DECLARE @NewOffset bigint;
    select @NewOffset = max(isnull(LastOffset,1)) + 1 from sys_CacheConsumer WITH(UPDLOCK, HOLDLOCK) where TopicID={2};
    update sys_CacheConsumer SET LastOffset=@NewOffset WHERE TopicID={3};
    update t set t.Version=@NewOffset
    FROM {4} t INNER JOIN Inserted s
    ON t.{5}=s.{6}
END"
                        , tenTrigger, Entity.TableName, topicID, topicID, Entity.TableName, PrimaryColumn, PrimaryColumn);

            return sql;
        }
    }
}
