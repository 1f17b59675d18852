using System;
using Newtonsoft.Json;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// One row of sys_AuditLog as written with AuditMigrator.SqlInsert (Dapper binds the
    /// properties by name): who (UserName, UserEmpId, Agent = machine), what (EntityType, Id1,
    /// Action), when (ChangeTime), the change itself (Changes, AuditData as JSON) and QueueId, the
    /// key of the queue item it came from, so a retried flush does not log twice.
    /// </summary>
    public class AuditRow
    {
        public string UserName { get; set; }
        public string UserEmpId { get; set; }
        public string Agent { get; set; } = Environment.MachineName;
        public AuditAction Action { get; set; }
        public EntityTableType EntityType { get; set; }
        public string Id1 { get; set; }
        public DateTime ChangeTime { get; set; } = DateTime.Now;
        public string Changes { get; set; }
        public string QueueId { get; set; }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateFormatString = "yyyy-MM-ddTHH:mm:ss.fff",
        };

        /// <summary>The Changes text of data: compact JSON, null members left out.</summary>
        public string ToChanges(AuditData data)
        {
            return data == null ? "" : JsonConvert.SerializeObject(data, Formatting.None, settings);
        }
    }
}
