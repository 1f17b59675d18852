/*
 * Single shared entry point for audit logging. At startup it migrates pending audit data; at
 * runtime it records audit events. Each event first registers its entity type for sync. It is then
 * saved as an audit row by its type's handler and, when enabled, turned into a notification; each
 * write catches and logs its own errors.
 */
using System;
using System.Data;
using TalriRo;
using NLog;

namespace PrineVo.AuditLog
{
    public class AuditLogs
    {
        public static AuditLogs Instance => instance;

        /// <summary>
        /// The protected constructor also stores itself as the shared instance, so any later-built
        /// subclass replaces it.
        /// </summary>
        protected AuditLogs()
        {
            instance = this;
        }

        public void StartMigrate()
        {
            if (!ThamSoHeThong.AuditHistory)
            {
                log.Warn("[{0}] Audit log not enabled", System.Threading.Tasks.Task.CurrentId);
                return;
            }

            // do a check first to see if anything needs to be migrated
            try
            {
                AuditMigrator.EnsureSchema();
                var total = AuditMigrator.GetTotalNeedMigrate();
                // Returning here also skips MigrateHangHoa below. That call runs only when rows
                // were pending, or when the migration steps threw and the error was logged.
                if (total <= 0) return;
                log.Info("Total rows {0}", total);
                AuditMigrator.BeforeMigrate();
                AuditMigrator.RunMigrateAsync();
            }
            catch(Exception ex)
            {
                log.Error("End with error while migrate audit log {0}, {1}", ex.Message, ex);
            }

            AttachmentFactory.MigrateHangHoa();
        }

        /// <summary>
        /// Lấy dữ liệu audit log
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public DataTable FetchAudit(DateTime start, DateTime end)
        {
            return PrineVo.Notifications.SysNotifyService.FetchEntityActivities(start, end);
        }

        public void AddAuditEvent(AuditTable audit)
        {
            Utils.Run(() => 
            {
                PrineVo.Sync.SyncManager.Processor.AddSync(audit.EntityType);

                HandleAudit(audit);
            });
        }

        private void HandleAudit(AuditTable audit)
        {
            // An entity type with no IAuditHandler gets no audit row, but it can still produce a
            // notification below.
            if (AuditHandlers.GetHandler(audit.EntityType) is IAuditHandler handler)
            {
                try
                {
                    var row = handler.GetAuditRow(audit);
                    Db.Execute(AuditMigrator.SqlInsert, row);
                }
                catch (Exception e)
                {
                    // Only the message is logged, keyed by ID1. The exception is swallowed so the
                    // notification step still runs.
                    log.Error("[{0}] Error while save audit: {1}", audit.ID1, e.Message);
                }
            }

            if (ThamSoHeThong.NotifyEnabled || CurrentUser.IsDebug)
            {
                try
                {
                    PrineVo.Notify.NotifyRunner.InsertEvent(audit);
                }
                catch (Exception e)
                {
                    log.Error("[{0}] Error while save notify: {1}", audit.ID1, e.Message);
                }
            }
        }
        private readonly Logger log = LogManager.GetLogger("Audit");
        private static AuditLogs instance = new AuditLogs();
    }
}
