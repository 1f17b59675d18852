using System;
using System.Collections.Generic;
using System.Data;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// The audit handler of each record type, used by AuditLogs, AuditLogForm, SysNotifyService
    /// and SydaraActivity. A handler
    /// registered with Register wins; otherwise a type with watch lists in AuditConfig gets a
    /// handler built on those lists; any other type has none (null).
    /// </summary>
    public static class AuditHandlers
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<EntityTableType, IAuditHandler> handlers = new Dictionary<EntityTableType, IAuditHandler>();

        public static void Register(IAuditHandler handler)
        {
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            lock (sync)
            {
                handlers[handler.EntityType] = handler;
            }
        }

        public static IAuditHandler GetHandler(EntityTableType type)
        {
            lock (sync)
            {
                if (handlers.TryGetValue(type, out var handler))
                    return handler;
                if (!AuditConfig.WatchInfoFields.ContainsKey(type) && !AuditConfig.WatchItemFields.ContainsKey(type))
                    return null;
                handler = new WatchListAuditHandler(type);
                handlers[type] = handler;
                return handler;
            }
        }
    }

    /// <summary>
    /// Handler over the watch lists of AuditConfig. The Changes JSON keys each value by the
    /// position of its field in the list ("0", "1", …), as AuditLogForm and SysNotifyService read
    /// it: Info from the first header row, one map per line in Items, ItemFields = the line list.
    /// </summary>
    internal class WatchListAuditHandler : IAuditHandler
    {
        public WatchListAuditHandler(EntityTableType entityType)
        {
            EntityType = entityType;
        }

        public EntityTableType EntityType { get; }

        public List<string> GetWatchInfoFields()
        {
            return AuditConfig.WatchInfoFields.TryGetValue(EntityType, out var fields) ? fields : null;
        }

        public List<string> GetWatchItemFields()
        {
            return AuditConfig.WatchItemFields.TryGetValue(EntityType, out var fields) ? fields : null;
        }

        public AuditRow GetAuditRow(AuditTable audit)
        {
            if (audit == null) return null;
            var data = new AuditData { Action = audit.Action };

            var infoFields = GetWatchInfoFields();
            if (infoFields != null && audit.Info != null && audit.Info.Rows.Count > 0)
            {
                Fill(data.Info, infoFields, audit.Info.Rows[0]);
            }

            var itemFields = GetWatchItemFields();
            if (itemFields != null && audit.Item != null)
            {
                data.ItemFields = itemFields;
                foreach (DataRow itemRow in audit.Item.Rows)
                {
                    if (itemRow.RowState == DataRowState.Deleted) continue;
                    var item = new Dictionary<string, object>();
                    Fill(item, itemFields, itemRow);
                    data.Items.Add(item);
                }
            }

            var row = new AuditRow
            {
                UserName = string.IsNullOrEmpty(audit.UserName) ? CurrentUser.User : audit.UserName,
                UserEmpId = CurrentUser.EmpID,
                Action = audit.Action,
                EntityType = EntityType,
                Id1 = audit.ID1,
                ChangeTime = audit.CreatedDate != DateTime.MinValue ? audit.CreatedDate : DateTime.Now
            };
            row.Changes = row.ToChanges(data);
            return row;
        }

        /// <summary>
        /// EvtAuditRow carries no fields in the program, so an older row cannot be turned into a
        /// new one: the rows are read to the end and none is returned.
        /// </summary>
        public List<AuditRow> Migrate(IEnumerator<EvtAuditRow> iterator)
        {
            var result = new List<AuditRow>();
            if (iterator == null) return result;
            while (iterator.MoveNext()) { }
            return result;
        }

        private static void Fill(Dictionary<string, object> target, List<string> fields, DataRow row)
        {
            var columns = row.Table.Columns;
            for (int i = 0; i < fields.Count; i++)
            {
                if (!columns.Contains(fields[i])) continue;
                var value = row[fields[i]];
                target[i.ToString()] = value == DBNull.Value ? null : value;
            }
        }
    }
}
