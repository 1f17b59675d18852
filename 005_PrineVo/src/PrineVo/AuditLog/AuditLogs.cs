/*
 * Records audit events and starts migration of older audit history through one shared object
 * exposed as Instance. AddAuditEvent asks the handler for the event's entity type to build the
 * changes JSON and merges any extra items into it. It then copies the event onto an AuditQueueItem
 * with the current user and hands it to AuditQueueProcessor, logging and swallowing any failure so
 * it never reaches the caller. StartMigrate runs only when audit history is enabled, and it calls
 * the migrator in a fixed order: schema first, then the count, then the migration itself.
 */
using Dapper;
using MetroFramework;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace PrineVo.AuditLog
{
    public class AuditLogs
    {
        public static AuditLogs Instance => instance;
        private readonly Logger log = LogManager.GetLogger("Audit");
        private static AuditLogs instance = new AuditLogs();

        /// <summary>
        /// The static field initializer runs this constructor, which also stores itself. Because
        /// the constructor is protected, constructing a subclass would replace the object that
        /// Instance returns.
        /// </summary>
        protected AuditLogs()
        {
            instance = this;
        }

        /// <summary>
        /// Start migrate audit history
        /// </summary>
        public void StartMigrate()
        {
            if (!ThamSoHeThong.AuditHistory)
            {
                log.Warn("[{0}] Audit log not enabled", Task.CurrentId);
                return;
            }
            try
            {
                // Ensure new per-entity tables and columns exist before any read/write
                AuditMigrator.EnsureSchema();

                // The count is read only after EnsureSchema, so the tables it reads exist. When
                // there is nothing to migrate, the method returns here and skips MigrateHangHoa
                // below, which the error path still reaches.
                long dateNeedMigrateData = AuditMigrator.GetTotalNeedMigrate();
                if (dateNeedMigrateData <= 0)
                {
                    return;
                }
                log.Info("Total rows {0}", dateNeedMigrateData);
                AuditMigrator.BeforeMigrate();
                AuditMigrator.RunMigrateAsync();
            }
            catch (Exception ex)
            {
                log.Error("End with error while migrate audit log {0}, {1}", ex.Message, ex);
            }
            AttachmentFactory.MigrateHangHoa();
        }

        public DataTable FetchAudit(DateTime start, DateTime end, int? entityType = null, int? action = null)
        {
            return Notifications.SysNotifyService.FetchEntityActivities(start, end, entityType, action);
        }

        public void AddAuditEvent(AuditTable audit)
        {
            // Passes skipNotify = false, overriding the true default of AuditQueueItem.SkipNotify.
            AddAuditEvent(audit, false);
        }

        /// <summary>
        /// Add audit event, optionally suppress the in-app notification.
        /// Use skipNotify=true for activity-only events (e.g. attachment sync).
        /// </summary>
        public void AddAuditEvent(AuditTable audit, bool skipNotify, List<Dictionary<string, object>> customItems = null)
        {
            if (audit == null)
            {
                return;
            }
            try
            {
                // If there is no handler for the entity type, or the handler returns no row,
                // Changes stays "" and any customItems are dropped.
                var handler = AuditHandlers.GetHandler(audit.EntityType);
                string changesJson = "";
                if (handler != null)
                {
                    var row = handler.GetAuditRow(audit);
                    if (row != null)
                    {
                        // Append custom items (e.g. attachment changes) to changes JSON
                        if (customItems != null && customItems.Count > 0)
                        {
                            // The existing Changes JSON is parsed back into AuditData so the
                            // custom items are appended after the handler's own; ToChanges then
                            // serialises the result again.
                            var data = !string.IsNullOrEmpty(row.Changes)
                                ? JsonConvert.DeserializeObject<AuditData>(row.Changes) ?? new AuditData()
                                : new AuditData();
                            if (data.Items == null) data.Items = new List<Dictionary<string, object>>();
                            data.Items.AddRange(customItems);
                            row.Changes = row.ToChanges(data);
                        }
                        changesJson = row.Changes ?? "";
                    }
                }
                // The user comes from CurrentUser, not audit.UserName. An unset CreatedDate
                // (DateTime.MinValue) is replaced by the current time.
                var item = new AuditQueueItem
                {
                    UserName = CurrentUser.User,
                    UserEmpId = CurrentUser.EmpID,
                    Action = (int)audit.Action,
                    EntityType = (int)audit.EntityType,
                    Id1 = audit.ID1,
                    Id2 = audit.ID2,
                    Changes = changesJson,
                    ChangeTime = audit.CreatedDate != DateTime.MinValue ? audit.CreatedDate : DateTime.Now,
                    SkipNotify = skipNotify,
                    NotifyData = audit.NotifyData
                };
                AuditQueueProcessor.Enqueue(item);
            }
            catch (Exception ex)
            {
                log.Error("[{0}] Error while enqueue audit: {1}", audit.ID1, ex.Message);
            }
        }
    }
}
