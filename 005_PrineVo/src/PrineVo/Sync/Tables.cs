/*
 * Defines the menu row and the menu adapter. The adapter reads menus live from sys_ModuleMenu with
 * a user group's rights instead of syncing them, and stamps a menu with a new version when it
 * changes.
 */
using System;
using System.Collections.Generic;
using TalriRo;

namespace PrineVo.Sync
{
    [System.Serializable]
    public class RowMenu : IRow
    {
        /// <summary>
        /// [LiteDB.BsonId]
        /// </summary>
        [LiteDB.BsonId]
        public string MenuName { get; set; }
        public int ShowOrder { get; set; }
        public int MenuID { get; set; }
        public string MenuText { get; set; }
        public string FormName { get; set; }
        public bool Enabled { get; set; }
        public int ModuleID { get; set; }
        public long OriginModuleID { get; set; }
        public long FormID { get; set; }
    }

    public class SyncMenu : SyncAdapter<RowMenu>
    {
        /// <summary>
        /// Shared instance, created once when the type is initialized.
        /// </summary>
        public static SyncMenu Self { get; } = new SyncMenu();
        // ClearMenuCache and menuCache come from SyncMenu.cs, which stays out of the build:
        // ModuleRegistry clears the menu cache. GetMenus below reads live, so nothing is cached here.
        private static readonly HashMap<IDictionary<string, RowMenu>> menuCache = new HashMap<IDictionary<string, RowMenu>>();
        public static void ClearMenuCache() {
            menuCache.Clear();
        }
        public SyncMenu() : base("sys_ModuleMenu", "MenuID")
        {
            // With both flags cleared, the entity has no version column and takes no part in sync.
            Entity.HasVersionColumn = false;
            Entity.EnableSync = false;
        }
        public IDictionary<String, RowMenu> GetMenus(long groupId)
        {
            // A menu is enabled only when it is enabled itself and the group has an ACL row with
            // Allowed exactly 1; without such a row it is disabled. Rows with ModuleID 0 are
            // excluded.
            var menuSql = @"SELECT m.ShowOrder,m.MenuID,m.MenuName,MenuText=isnull(m.MenuText,m.MenuName)
    ,Enabled=case when m.Enabled=1 and isnull(a.Allowed,0)=1 then 1 else 0 end
    ,m.ModuleID,m.OriginModuleID,m.FormID
FROM sys_ModuleMenu m
  LEFT JOIN sys_GroupAcl a ON m.MenuID = a.TargetID AND a.TargetType = 2 AND a.GroupID = @GroupID
WHERE m.ModuleID <> 0
ORDER BY m.ShowOrder";

            var all = Db.Query<RowMenu>(menuSql, "@GroupID", System.Data.SqlDbType.BigInt, groupId);
            Dictionary<string, RowMenu> mp = new Dictionary<string, RowMenu>();
            foreach (var item in all)
            {
                // For a repeated MenuName, the last row is kept.
                mp[item.MenuName] = item;
            }
            return mp;
        }

        public override string GetSyncSql(SyncContext ctx)
        {
            // The empty SQL makes DoSync save the remote offset without fetching any rows.
            return "";
        }

        public static void IncreaseChange(string menu)
        {
            var lastOffsetTopicId = 23;
            // Reads the topic's LastOffset plus one, counting null as 1, stamps that value on the
            // menu's Version, and writes it back as the new offset; for example, 40 becomes 41.
            var sql = $@"DECLARE @LastOffset bigint;
SELECT @LastOffset=isnull(LastOffset,1) + 1 from sys_CacheConsumer WITH(NOLOCK) WHERE TopicID = {lastOffsetTopicId};
update sys_ModuleMenu SET Version=@LastOffset FROM sys_ModuleMenu  WHERE MenuName =@MenuName;
UPDATE sys_CacheConsumer SET LastOffset =@LastOffset WHERE TopicID = {lastOffsetTopicId};";
            Db.ExecNonQuery(sql, "@MenuName", System.Data.SqlDbType.NVarChar, menu);
        }
    }
}
