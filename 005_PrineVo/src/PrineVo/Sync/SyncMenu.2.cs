/*
 * Loads the menu list with per-group enabled flags from sys_ModuleMenu. It also stamps a changed
 * menu with a new version taken from the sync offset table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LiteDB;

namespace PrineVo.Sync;

[Serializable]
public  class RowMenu : IRow
{
    [LiteDB.BsonId]
    public string MenuName { get; set; }
    public int ShowOrder { get;set; }
    public int MenuID { get;set; }
    public string MenuText { get; set; }
    public string FormName { get; set; }
    public bool Enabled { get; set; }
    public int ModuleID { get; set; }
    public long OriginModuleID { get; set; }
    public long FormID { get; set; }
}
public class SyncMenu
{
    public static SyncMenu Self { get; } = new SyncMenu();

    public IDictionary<string, RowMenu> GetMenus(long groupId)
    {
        // A menu is enabled only when its own flag is set and the group's ACL row has Allowed
        // exactly 1; no ACL row means disabled. Menus with ModuleID 0 are excluded.
        var sql = @"SELECT m.ShowOrder,m.MenuID,m.MenuName,MenuText=isnull(m.MenuText,m.MenuName)
    ,Enabled=case when m.Enabled=1 and isnull(a.Allowed,0)=1 then 1 else 0 end
    ,m.ModuleID,m.OriginModuleID,m.FormID
FROM sys_ModuleMenu m
  LEFT JOIN sys_GroupAcl a ON m.MenuID = a.TargetID AND a.TargetType = 2 AND a.GroupID = @GroupID
WHERE m.ModuleID <> 0
ORDER BY m.ShowOrder";
        var remote = Db.Query<RowMenu>(sql, "@GroupID", SqlDbType.BigInt, groupId);
        var dt = new Dictionary<string, RowMenu>();
        foreach(var menu in remote)
        {
            // Keyed by MenuName with case-sensitive keys, so a repeated name keeps the last row in
            // ShowOrder.
            dt[menu.MenuName] = menu;
        }
        return dt;
    }

    public static void IncreaseChange(string menu)
    {
        var topicId = 23;
        // Reads the topic's LastOffset plus one (2 when null), writes it to the menu's Version and
        // saves it back as the new LastOffset.
        var sql = $@"DECLARE @LastOffset bigint;
SELECT @LastOffset=isnull(LastOffset,1) + 1 from sys_CacheConsumer WITH(NOLOCK) WHERE TopicID = {topicId};
update sys_ModuleMenu SET Version=@LastOffset FROM sys_ModuleMenu  WHERE MenuName =@MenuName;
UPDATE sys_CacheConsumer SET LastOffset =@LastOffset WHERE TopicID = {topicId};";
        Db.ExecNonQuery(sql, "@MenuName", SqlDbType.NVarChar, menu);
    }

}
