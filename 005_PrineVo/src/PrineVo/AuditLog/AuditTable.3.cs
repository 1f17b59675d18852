/*
 * Carries one entity change from saving code to AuditLogs.AddAuditEvent, where EntityType picks
 * the audit handler and the sync target and the other fields feed the audit row and notification.
 */
using System.Collections.Generic;
using System.Data;

namespace PrineVo.AuditLog
{
    public enum AuditAction
    {
        /// <summary>
        /// Members take the default values 0, 1 and 2 in this order.
        /// </summary>
        Create, Update, Delete
    }
    public class AuditTable
    {
        public EntityTableType EntityType { get; set; }
        public AuditAction Action { get; set; }

        public string MaCounter { get; set; }
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DataTable Info { get; set; }
        public DataTable Item { get; set; }

        public System.DateTime CreatedDate { get; set; }

        /// <summary>
        /// Chi tiết thông tin để gửi thông báo. Aka Payload Data
        /// </summary>
        public Dictionary<string, object> NotifyData { get; set; }
    }
}
