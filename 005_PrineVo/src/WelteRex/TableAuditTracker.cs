/*
 * Writes published audit groups into the evt.AuditLog table and creates that table on startup.
 * OnAuditEvent receives a group from AuditLogs. It builds the data text either from the returned
 * rows of the parent and its related statements or from the parent's SQL. It then saves one row
 * through DoSaveAudit and tells CacheManager which tables were touched. CreateTable must run
 * before the first save, and AuditLogs.Init calls it before subscribing.
 */
using TalriRo;
using TalriRo.Message;
using PrineVo;
using PrineVo.Module.Audit;
using static PrineVo.Views;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;

namespace WelteRex
{
    public class TableAuditTracker
    {
        private static readonly string ComputerName = $"{Environment.UserDomainName}\\{Environment.UserName}";
        private static readonly string Schema = "evt";
        public static readonly string TableAud = "AuditLog";
        public static readonly string FullTableAud = $"{Schema}.{TableAud}";

        /// <summary>
        /// Example: a parent Orders statement with a related OrderLines statement, both with rows,
        /// gives data {"Orders":"[...]","OrderLines":"[...]"} and tables {Orders:1, OrderLines:1}.
        /// Related statements without rows are left out, and a related table with the parent's name
        /// overwrites the parent's entry.
        /// </summary>
        public static void OnAuditEvent(MessagePayload<AuditTable> msg)
        {
            AuditTable evt = msg.Payload;
            if (string.IsNullOrEmpty(evt.TableName)) return;
            string data = string.Empty;
            // Lists only tables with returned rows. When the parent has no rows this stays empty,
            // and UpdateDataCache receives an empty dictionary.
            System.Collections.Generic.Dictionary<string, long> tables = new System.Collections.Generic.Dictionary<string, long>();
            if (evt.SourceTable != null)
            {
                System.Collections.Generic.Dictionary<string, string> json = new System.Collections.Generic.Dictionary<string, string>();
                tables[evt.TableName] = 1L;
                json[evt.TableName] = JsonConvert.SerializeObject(DataUtil.TableToList(evt.SourceTable));
                if (evt.Relates.Count > 0)
                {
                    foreach (AuditTable relate in evt.Relates)
                    {
                        if (relate.SourceTable != null)
                        {
                            tables[relate.TableName] = 1L;
                            json[relate.TableName] = JsonConvert.SerializeObject(DataUtil.TableToList(relate.SourceTable));
                        }
                    }
                }
                data = JsonConvert.SerializeObject(json);
            }
            else
            {
                // Without rows, only the parent's SQL text is kept and its related statements are
                // not recorded.
                data = evt.Query;
            }
            DoSaveAudit(evt, data);
            CacheManager.UpdateDataCache(tables);
        }

        private static void DoSaveAudit(AuditTable audit, string data)
        {
            // Nothing is written when there is neither row data nor query text.
            if (string.IsNullOrEmpty(data)) return;
            string insert = $@"insert into {FullTableAud}(
ChiNhanh,BoPhan,Username,NgayGio,TableName,FormName,Loai,ID1,ID2,Rev,Computer,UserGroupID,UserEmpID,Data) 
values(@ChiNhanh,@BoPhan,@UserName,getdate(),@TableName,@FormName,@Loai,@ID1,@ID2,@Rev,@Computer,@Group,@Emp,@Data)";
            try
            {
                // Uses its own executor. AuditLogs skips any statement whose text contains
                // evt.AuditLog, so this insert is not audited again.
                using (DbExecutor exe = Db.NewExecutor())
                {
                    // Loai takes the Action enum as an int, NgayGio takes the server time from
                    // getdate(), and Data takes the compressed text. BoPhan is always blank.
                    exe.ExecNonQuery(insert,
                        "@ChiNhanh", SqlDbType.VarChar, GlobalRequest.Request.Branch,
                        "@BoPhan", SqlDbType.VarChar, "",
                        "@UserName", SqlDbType.NVarChar, GlobalRequest.Request.User,
                        "@TableName", SqlDbType.NVarChar, audit.TableName ?? "",
                        "@FormName", SqlDbType.NVarChar, audit.FormName ?? "",
                        "@Loai", SqlDbType.Int, audit.Action,
                        "@ID1", SqlDbType.NVarChar, audit.ID1,
                        "@ID2", SqlDbType.NVarChar, audit.ID2,
                        "@Rev", SqlDbType.BigInt, audit.Rev,
                        "@Computer", SqlDbType.NVarChar, ComputerName,
                        "@Group", SqlDbType.NVarChar, GlobalRequest.Request.GroupID,
                        "@Emp", SqlDbType.NVarChar, GlobalRequest.Request.EmpID,
                        "@Data", SqlDbType.NText, ZipUtils.CompressString(data));
                }
            }
            catch (Exception ex)
            {
                // A failed save is logged as a warning and is not rethrown.
                Msg.LogWarning("Error while save audit", ex);
            }
        }

        /// <summary>
        /// Creates the schema and the table only when each is missing. CREATE SCHEMA goes through
        /// EXEC because T-SQL requires it to start its own batch. The ID1 index serves
        /// GetAuditData's lookup by ID1.
        /// </summary>
        public static void CreateTable()
        {
            using (DbExecutor exe = Db.NewExecutor())
            {
                string tableName = TableAud;
                string sqlCreate = $@"
                IF (NOT EXISTS (SELECT * FROM sys.schemas WHERE name = '{Schema}')) 
                BEGIN
                    EXEC ('CREATE SCHEMA {Schema}')
                END
                IF NOT EXISTS (SELECT * FROM sys.objects WHERE name = '{TableAud}')
                BEGIN 
                CREATE TABLE {FullTableAud}(
	                [ID] [bigint] IDENTITY(1,1) NOT NULL,
	                [ChiNhanh] [varchar](250) NULL,
	                [BoPhan] [varchar](250) NULL,
	                [Username] [nvarchar](255) NOT NULL,
	                [NgayGio] [datetime] NOT NULL,
	                [TableName] [nvarchar](250) NOT NULL,
	                [FormName] [nvarchar](250) NOT NULL,
	                [Loai] [int] NULL,
	                [ID1] [nvarchar](150) NOT NULL,
	                [ID2] [nvarchar](150) NULL,
                    [Rev] [bigint] NOT NULL,
	                [Computer] [nvarchar](500) NULL,
	                [UserGroupID] [nvarchar](250) NULL,
	                [UserEmpID] [nvarchar](250) NULL,
	                [Data] [ntext] NULL,
                 CONSTRAINT [PK_{tableName}] PRIMARY KEY CLUSTERED 
                (
	                [ID] ASC
                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY];
 
                CREATE NONCLUSTERED INDEX [IX_{tableName}_ID1] ON {FullTableAud}
                (
	                [ID1] ASC
                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];
                
                END";
                try
                {
                    exe.ExecNonQuery(sqlCreate);
                }
                catch (Exception ex)
                {
                    // A failure is only logged, so Init still goes on to subscribe.
                    Msg.LogInfo("Failed to create audit table for {0}, {1}", tableName, ex.Message);
                }
            }
        }
    }
}
