/*
 * Defines the module row read from sys_Module and a sync adapter whose useful work is GetModules,
 * a per-group lookup of modules keyed by name. A single shared instance is exposed through Self.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo.Sync
{
    [Serializable]
    public class RowModule : IRow
    {
        public int ShowOrder { get; set; }
        public string ModuleName { get; set; }
        public string Title { get; set; }
        public bool Enabled { get; set; }
        public bool AclEnabled { get; set; }
    }
    public class SyncModule : SyncAllAdapter<RowModule>
    {
        public SyncModule() : base("sys_Module", "ModuleName") { }

        public Dictionary<string, RowModule> GetModules(long groupId)
        {
            // AclEnabled is 1 only when the module is enabled and the group's ACL row allows it.
            // With no ACL row, isnull falls back to Enabled, so an enabled module without an entry
            // counts as allowed.
            var sql = @"SELECT m.ShowOrder,m.ModuleName,m.Title,m.Enabled
    ,AclEnabled=case when m.Enabled=1 and isnull(a.Allowed,m.Enabled)=1 then 1 else 0 end
 FROM sys_Module m LEFT JOIN sys_GroupAcl a ON a.TargetID = m.ModuleID AND a.TargetType = 1 AND a.GroupID = @GroupID
ORDER BY m.ShowOrder";
            return Db.Query<RowModule>(sql, "@GroupID", SqlDbType.BigInt, groupId).ToDictionary(k => k.ModuleName);
        }

        public override IEnumerable<RowModule> GetList(SyncContext ctx) { return null; }
        public override void Sync(SyncContext ctx) { }

        public static SyncModule Self { get; } = new SyncModule();
    }
}
