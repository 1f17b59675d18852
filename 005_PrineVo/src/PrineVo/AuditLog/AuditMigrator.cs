using System.Threading.Tasks;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// Used by AuditLogs and AuditQueueProcessor:
    /// the schema of sys_AuditLog (AuditConfig.TableName) and the insert of one AuditRow, which
    /// skips a row whose QueueId is already stored so a retried flush does not log twice (0 rows
    /// affected). The move of older audit history has no source in the program (EvtAuditRow has
    /// no fields): GetTotalNeedMigrate finds nothing to move, so StartMigrate stops there.
    /// </summary>
    public static class AuditMigrator
    {
        public static readonly string SqlInsert = @"insert into dbo.sys_AuditLog(UserName, UserEmpId, Agent, Action, EntityType, Id1, ChangeTime, Changes, QueueId)
select @UserName, @UserEmpId, @Agent, @Action, @EntityType, @Id1, @ChangeTime, @Changes, @QueueId
where @QueueId is null or not exists (select 1 from dbo.sys_AuditLog with (updlock, holdlock) where QueueId = @QueueId)";

        /// <summary>Creates sys_AuditLog, its QueueId column and its indexes when missing.</summary>
        public static void EnsureSchema()
        {
            Db.ExecNonQuery(@"IF OBJECT_ID('dbo.sys_AuditLog', 'U') IS NULL
CREATE TABLE dbo.sys_AuditLog (
    Id          BIGINT         IDENTITY (1, 1) NOT NULL CONSTRAINT PK_sys_AuditLog PRIMARY KEY,
    UserName    NVARCHAR (50)  NULL,
    UserEmpId   NVARCHAR (50)  NULL,
    Agent       NVARCHAR (100) NULL,
    Action      INT            NULL,
    EntityType  INT            NULL,
    Id1         NVARCHAR (50)  NULL,
    ChangeTime  DATETIME       NULL,
    Changes     NVARCHAR (MAX) NULL,
    QueueId     NVARCHAR (50)  NULL
)");
            Db.ExecNonQuery("IF COL_LENGTH('dbo.sys_AuditLog', 'QueueId') IS NULL ALTER TABLE dbo.sys_AuditLog ADD QueueId NVARCHAR (50) NULL");
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_sys_AuditLog_Id1' AND object_id = OBJECT_ID('dbo.sys_AuditLog'))
CREATE INDEX IX_sys_AuditLog_Id1 ON dbo.sys_AuditLog (Id1)");
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_sys_AuditLog_ChangeTime' AND object_id = OBJECT_ID('dbo.sys_AuditLog'))
CREATE INDEX IX_sys_AuditLog_ChangeTime ON dbo.sys_AuditLog (ChangeTime)");
            Db.ExecNonQuery(@"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_sys_AuditLog_QueueId' AND object_id = OBJECT_ID('dbo.sys_AuditLog'))
CREATE INDEX IX_sys_AuditLog_QueueId ON dbo.sys_AuditLog (QueueId) WHERE QueueId IS NOT NULL");
        }

        /// <summary>Rows of older audit history still to move: none (no older store is known).</summary>
        public static long GetTotalNeedMigrate()
        {
            return 0;
        }

        /// <summary>Prepares the move: the target table must exist.</summary>
        public static void BeforeMigrate()
        {
            EnsureSchema();
        }

        /// <summary>Moves older history in the background; with no older store nothing is read.</summary>
        public static Task RunMigrateAsync()
        {
            return Task.Run(() => { });
        }
    }
}
