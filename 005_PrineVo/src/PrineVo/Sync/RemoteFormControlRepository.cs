/*
 * Loads a form's control settings from SQL Server for the current user's group, finding the menu
 * by menu name or form name. It then forces the btnF4 control on whenever btnF2 or btnF3 is
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrineVo.Forms;

namespace PrineVo.Sync;
internal class RemoteFormControlRepository : FormControlRepository
{
    internal override Dictionary<string, RowFieldSetting> GetFields(string? menu, string formName)
    {
        // Allowed is a bit mask that defaults to 3 when the group has no ACL row. The 1 bit gives
        // Visible and the 2 bit gives Enabled, and both also need the control itself enabled. For
        // example, Allowed=2 yields Visible=0 and Enabled=1.
        var sql = @"WITH menus AS (
    SELECT TOP 1 * FROM sys_ModuleMenu WHERE MenuName = @MenuName OR FormName=@MenuName
)
SELECT c.ControlID,Name=c.ControlName
    ,Visible=convert(bit, CASE WHEN isnull(ga.Allowed,3) & 1=1 AND c.Enabled = 1 THEN 1 else 0 end)
    ,Enabled=convert(bit, CASE WHEN isnull(ga.Allowed,3) & 2=2 AND c.Enabled = 1 THEN 1 else 0 end)
    ,e.DefaultValue,e.BoolValue,e.ControlWidth,e.LabelWidth,e.Headers,e.SQL,e.Format
    ,e.Pos,e.Category,e.Width,e.Kind,e.Input,e.Settings
FROM sys_ModuleControl c
    INNER JOIN menus m ON c.FormID = m.FormID
    LEFT JOIN sys_GroupAcl ga ON c.ControlID = ga.TargetID AND ga.TargetType = 3 AND ga.GroupID = @GroupID
    left join sys_ModuleControlExt e on c.ControlID=e.ControlID
where c.ControlName <> ''";

        var menuName = string.IsNullOrEmpty(menu) ? formName : menu;

        var list = Db.Query<RowFieldSetting>(sql,
                "@GroupID", SqlDbType.BigInt, CurrentUser.GroupID,
                "@MenuName", SqlDbType.NVarChar, menuName)
            .Where(m => !string.IsNullOrEmpty(m.Name));

        // Keys are case-insensitive, so a control stored as BTNF2 still satisfies the btnF2 checks
        // below.
        var rs = new Dictionary<string, RowFieldSetting>(StringComparer.OrdinalIgnoreCase);
        foreach (var item in list)
        {
            rs[item.Name] = item;
        }


        // Reads as (btnF2 enabled) or (btnF3 enabled); a missing btnF4 is added as a minimal
        // setting with only Name, Enabled and Visible.
        if (rs.ContainsKey("btnF2") && rs["btnF2"].Enabled || (rs.ContainsKey("btnF3") && rs["btnF3"].Enabled))
        {
            if (rs.ContainsKey("btnF4"))
            {
                rs["btnF4"].Enabled = true;
                rs["btnF4"].Visible = true;
            }
            else
            {
                rs["btnF4"] = new RowFieldSetting { Name = "btnF4", Enabled = true, Visible = true };
            }
        }
        return rs;
    }
}
