using LiteDB;
using NLog;
using System;
using System.Collections.Generic;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// Unit of work stored in LiteDB between enqueue and processing.
    /// </summary>
    public class AuditQueueItem
    {
        /// <summary>
        /// Each item gets a new 32-character hex key, because the "N" format has no dashes.
        /// </summary>
        [BsonId]
        public string Id { get; set; } = Guid.NewGuid().ToString("N");
        public string UserName { get; set; }
        public string UserEmpId { get; set; }
        public int Action { get; set; }
        public int EntityType { get; set; }
        public string Id1 { get; set; }
        public string Id2 { get; set; }
        public string Changes { get; set; }
        public DateTime ChangeTime { get; set; }
        /// <summary>
        /// When true, processor inserts SYS_ActivityLog but skips SYS_Notifications.
        /// Default true.
        /// </summary>
        public bool SkipNotify { get; set; } = true;
        /// <summary>
        /// Additional key-value pairs merged into the notification data JSON.
        /// </summary>
        public Dictionary<string, object> NotifyData { get; set; }

        // Retry tracking
        public int RetryCount { get; set; }
        public DateTime NextAttemptTime { get; set; }
    }
}
