/*
 * Reads the module list from the server together with a per-group access flag and returns it keyed
 * by module name.
 */
using TalriRo;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;

namespace PrineVo.Sync
{
    [Serializable]
    public class RowModule
    {
        public int ShowOrder { get; set; }
        public string ModuleName { get; set; }
        public string Title { get; set; }
        public bool Enabled { get; set; }
        public bool AclEnabled { get; set; }
    }

    public class SyncModule
    {
        public static SyncModule Self { get; } = new SyncModule();

		public Dictionary<string, RowModule> GetModules(long groupId)
		{
            // AclEnabled is 1 only for an enabled module whose group ACL row is missing, which
            // falls back to Enabled, or has Allowed = 1. Enabled 1 with no row gives 1; Allowed 0
            // gives 0; Enabled 0 always gives 0.
            string sql = @"SELECT m.ShowOrder, m.ModuleName, m.Title, m.Enabled
    , AclEnabled = CASE WHEN m.Enabled = 1 AND ISNULL(a.Allowed, m.Enabled) = 1 THEN 1 ELSE 0 END
FROM sys_Module m WITH (NOLOCK) 
LEFT JOIN sys_GroupAcl a WITH (NOLOCK) ON a.TargetID = m.ModuleID AND a.TargetType = 1 AND a.GroupID = @GroupID
ORDER BY m.ShowOrder";
            var modules = Db.Query<RowModule>(sql, "@GroupID", SqlDbType.BigInt, groupId);
            // Keys ignore case, rows with an empty name are skipped, and a later row with the same
            // name replaces an earlier one.
            var result = new Dictionary<string, RowModule>(StringComparer.OrdinalIgnoreCase);
            foreach (var m in modules)
            {
                if (!string.IsNullOrEmpty(m.ModuleName))
                {
                    result[m.ModuleName] = m;
                }
            }
            return result; 
        }
    }
}
