/*
 * Loads each user group's menu entries with their enabled state and caches them per group ID until
 * ClearMenuCache empties the whole cache. IncreaseChange bumps a menu row's Version from the
 * counter in sys_CacheConsumer.
 */
using System.Collections.Generic;
using System.Data;

namespace PrineVo.Sync {
    public class SyncMenu  {
        public static void ClearMenuCache() {
            menuCache.Clear();
        }

        /// <summary>
        /// Gets the menu rows with their enabled state for a user group, cached per group
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, RowMenu> GetMenus(long groupId) {            
            string key  = groupId.ToString();
            // An entry is enabled only when the menu is enabled and the group has a type-2 ACL row
            // with Allowed = 1. Entries are keyed by MenuName, so a repeated name keeps the row
            // that is last in ShowOrder.
            return menuCache.GetOrAdd(key, _ => {
                var sql = @"SELECT m.ShowOrder,m.MenuID,m.MenuName,MenuText=isnull(m.MenuText,m.MenuName)
    ,Enabled=case when m.Enabled=1 and isnull(a.Allowed,0)=1 then 1 else 0 end
    ,m.ModuleID,m.OriginModuleID,m.FormID
FROM sys_ModuleMenu m
  LEFT JOIN sys_GroupAcl a ON m.MenuID = a.TargetID AND a.TargetType = 2 AND a.GroupID = @GroupID
WHERE m.ModuleID <> 0
ORDER BY m.ShowOrder";
                var items = Db.Query<RowMenu>(sql, "@GroupID", SqlDbType.BigInt, groupId);
                var res = new Dictionary<string, RowMenu>();
                foreach (var item in items) res[item.MenuName] = item;
                return res;
            });
        }

        public static SyncMenu Self { get; } = new SyncMenu();
        
        public static void IncreaseChange(string menu) {
            var topic = 23;
            // Reads the topic offset (null read as 1), adds one, stamps the sum on the named menu
            // and stores it back, so 40 becomes 41.
            var sql = $@"DECLARE @LastOffset bigint;
SELECT @LastOffset=isnull(LastOffset,1) + 1 from sys_CacheConsumer WITH(NOLOCK) WHERE TopicID = {topic};
update sys_ModuleMenu SET Version=@LastOffset FROM sys_ModuleMenu  WHERE MenuName =@MenuName;
UPDATE sys_CacheConsumer SET LastOffset =@LastOffset WHERE TopicID = {topic};";
            Db.ExecNonQuery(sql, "@MenuName", SqlDbType.NVarChar, menu ?? string.Empty);
        }

        private static readonly HashMap<IDictionary<string, RowMenu>> menuCache = new HashMap<IDictionary<string, RowMenu>>();
    }
}
