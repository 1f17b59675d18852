using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// The JSON stored in sys_AuditLog.Changes: the watched header fields of the record (Info,
    /// field → value) and its watched lines (Items, one field → value map per line). ItemFields
    /// names the line fields in order when Items are keyed by position ("0", "1", …). Action is
    /// not part of the JSON's meaning; readers fill it from the log row.
    /// </summary>
    public class AuditData
    {
        [JsonIgnore]
        public AuditAction Action { get; set; }

        public Dictionary<string, object> Info { get; set; } = new Dictionary<string, object>();

        public List<Dictionary<string, object>> Items { get; set; } = new List<Dictionary<string, object>>();

        public List<string> ItemFields { get; set; }
    }
}
