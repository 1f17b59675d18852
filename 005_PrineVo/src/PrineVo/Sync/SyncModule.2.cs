/*
 * Loads the module list with each module's effective access for one user group, keyed by module
 * name with case ignored.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PrineVo.Sync {
	[Serializable]
	public class RowModule	{
		public int ShowOrder { get; set; }
		public string ModuleName { get; set; }
		public string Title { get; set; }
		public bool Enabled { get; set; }
		public bool AclEnabled { get; set; }
	}

	public class SyncModule {
		public static SyncModule Self { get; } = new SyncModule();

		public Dictionary<string, RowModule> GetModules(long groupId) {
			// AclEnabled is 1 only for enabled modules that the group's ACL row allows; with no
			// ACL row, ISNULL falls back to Enabled. Example: Enabled 1 with Allowed 0 gives 0.
			const string sql = @"SELECT m.ShowOrder, m.ModuleName, m.Title, m.Enabled
    , AclEnabled = CASE WHEN m.Enabled = 1 AND ISNULL(a.Allowed, m.Enabled) = 1 THEN 1 ELSE 0 END
FROM sys_Module m WITH (NOLOCK) 
LEFT JOIN sys_GroupAcl a WITH (NOLOCK) ON a.TargetID = m.ModuleID AND a.TargetType = 1 AND a.GroupID = @GroupID
ORDER BY m.ShowOrder";
			var rows = Db.Query<RowModule>(sql, "@GroupID", SqlDbType.BigInt, groupId);
			var data = new Dictionary<string, RowModule>(StringComparer.OrdinalIgnoreCase);
			foreach (var row in rows) {
				if (string.IsNullOrEmpty(row.ModuleName)) continue;
				// Rows with empty names are skipped, and a repeated name keeps the row that comes
				// later in ShowOrder.
				data[row.ModuleName] = row;
			}
			return data;
		}
	}
}
