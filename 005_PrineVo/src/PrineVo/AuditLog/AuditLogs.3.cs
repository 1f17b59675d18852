/*
 * Records audit and notification events for changed entities and reads audit rows back for
 * display. AddAuditEvent hands each change to Utils.Run, where the entity type is first registered
 * with the sync processor and HandleAudit then writes an audit row through the handler for that
 * type and, when enabled, a notification. StartMigrate prepares the audit table and moves pending
 * rows; FetchAudit queries a time window and adds display text through AuditFormatter. Callers
 * share the one Instance.
 */
using TalriRo;
using WelteRex;
using PrineVo.Notify;
using PrineVo.Sync;
using NLog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace PrineVo.AuditLog
{
    public class AuditLogs
    {
        private static AuditLogs instance = new AuditLogs();
        public static AuditLogs Instance { get => instance; }

        private readonly Logger log = LogManager.GetLogger("Audit");

        /// <summary>
        /// Each construction, including one made through a subclass, overwrites the shared Instance
        /// with the new object.
        /// </summary>
        protected AuditLogs()
        {
            instance = this;
        }

        public void StartMigrate() {
            // Returning here when auditing is off also skips the attachment migration at the end,
            // as does finding no rows to migrate.
            if (!ThamSoHeThong.AuditHistory) {
                log.Warn("[{0}] Audit log not enabled", Task.CurrentId);
                return;
            }
            try {
                AuditMigrator.EnsureSchema();

                var count = AuditMigrator.GetTotalNeedMigrate();
                if (count <= 0) return;
                log.Info("Total rows {0}", count);
                AuditMigrator.BeforeMigrate();
                AuditMigrator.RunMigrateAsync();
            }
            catch (Exception e) {
                // Migration errors are only logged, so the attachment migration below still runs
                // after a failure.
                log.Error("End with error while migrate audit log {0}, {1}", e.Message, e);
            }

            AttachmentFactory.MigrateHangHoa();
        }

        public DataTable FetchAudit(DateTime start, DateTime end)
        {
            // The window excludes start and includes end, and rows come newest first by ID; the
            // employee name falls back to the raw employee ID when no matching customer row
            // exists.
            var s = Db.QueryReturnTable(@"select aud.ID, aud.UserName,
     UserEmpName = ISNULL(u.TenKH_V, aud.UserEmpID), aud.ChangeTime,aud.Agent,
       ActionName = CASE WHEN aud.Action = 1 THEN N'Sửa' when aud.Action=2 then N'Xóa' else N'Thêm' end,
      aud.EntityType,aud.ID1
FROM " + AuditConfig.TableName + @" aud LEFT JOIN dbo.S00T_KhachHang u
 ON aud.UserEmpID = u.MaKH
WHERE ChangeTime > @from and ChangeTime <= @to order by aud.ID desc", new object[]
            {
                "@from", SqlDbType.NVarChar, DateUtils.SqlValue(start),
                "@to", SqlDbType.NVarChar, DateUtils.SqlValue(end)
            });
            DataUtil.AddColumn(s, "ThoiGian");
            DataUtil.AddColumn(s, "Content");
            foreach (DataRow row in s.Rows)
            {
                row["ThoiGian"] = AuditFormatter.Transform(CoreCols.GetDateTime("ChangeTime", row));

                // A missing EntityType reads as 0, which has no enum member, so it reaches
                // TransformTable as the text "0".
                EntityTableType tableType = (EntityTableType)CoreCols.GetInt("EntityType", row, 0);
                row["Content"] = AuditFormatter.TransformTable(tableType.ToString());
            }

            return s;
        }



        #region AuditEvent
        public void AddAuditEvent(AuditTable audit)
        {
            Utils.Run(() =>
            {
                // Sync registration runs before the audit write, inside the same delegate, so an
                // exception from it skips HandleAudit for that event.
                SyncManager.Processor.AddSync(audit.EntityType);
                HandleAudit(audit);
            });

        }

        private void HandleAudit(AuditTable audit)
        {
            // An entity type without a handler writes no audit row but can still raise a
            // notification below.
            IAuditHandler handler = AuditHandlers.GetHandler(audit.EntityType);
            if (handler != null)
            {
                try
                {
                    var row = handler.GetAuditRow(audit);
                    Db.Execute(AuditMigrator.SqlInsert, row);
                }
                catch (Exception e)
                {
                    log.Error("[{0}] Error while save audit: {1}", audit.ID1, e.Message);
                }
            }

            // The audit insert and the notification each have their own try block, so a failed
            // insert does not stop the notification.
            if (ThamSoHeThong.NotifyEnabled ||
                CurrentUser.IsDebug)
            {
                try
                {
                    NotifyRunner.InsertEvent(audit);
                }
                catch (Exception e)
                {
                    log.Error("[{0}] Error while save notify: {1}", audit.ID1, e.Message);
                }

            }
        }
        #endregion
    }
}
