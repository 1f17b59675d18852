// AuditFormTableMap, which AuditLogView reads (GetTable).
using System;
using System.Collections.Generic;

namespace PrineVo.DbAudit
{
    /// <summary>
    /// Audit tables of the forms whose table names do not follow from the form name.
    /// An entry is "header|items" (or only "header"), keyed by the form's Name.
    /// </summary>
    public static class AuditFormTableMap
    {
        public static readonly Dictionary<string, string> Tables =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The mapped "header|items" entry of the form, or null when it has none.</summary>
        public static string GetTable(string formName)
        {
            if (string.IsNullOrEmpty(formName)) return null;
            string table;
            return Tables.TryGetValue(formName, out table) ? table : null;
        }
    }
}
