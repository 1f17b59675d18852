/*
 * Keeps the module, menu, control and group ACL tables in the database in line with ModuleRegistry
 * or with lists passed in by the caller. LoadModules runs a schema check on the first load, then
 * hands off to the registry. UpdateModules enables the listed modules in sys_Module and rebuilds
 * the module ACL rows in one ExecTran call. CheckMenuAndForm and UpdateMenu load sys_ModuleMenu
 * into a DataTable, edit or add rows, and write them back. HideControl disables a control record
 * found by its form name. The static log is shared by every method; OnUpdateModule and
 * SelectModule are public delegate fields that nothing here invokes.
 */
using TalriRo;
using WelteRex;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace PrineVo.Menus
{
    public static class UIModules
    {
        /// <summary>
        /// One NLog logger shared by every static method in this class.
        /// </summary>
        public static Logger log = NLog.LogManager.GetCurrentClassLogger();
        public static Action OnUpdateModule;

        public static Action<string> SelectModule;
        /// <summary>
        /// Load modules
        /// </summary>
        /// <param name="reload">First load or reload. Default is false (FirstLoad)</param>
        /// <returns></returns>
        public static List<ModuleItem> LoadModules(bool reload = false)
        {
            // Only the first load checks the schema; a reload skips DoCheckSchema and goes
            // straight to ModuleRegistry.ReloadModules.
            if (!reload)
            {
                //Chỉ kiểm tra lúc đầu
                DoCheckSchema();
            }


            if (reload)
                return ModuleRegistry.ReloadModules();
            else
                return ModuleRegistry.DoLoadModules();
        }

        public static void UpdateModules(List<ModuleType> enabledModules)
        {
            string sql = "select * from sys_Module";
            var dt = Db.QueryReturnTable(sql);
            bool needUpdate = false;
            // New modules are numbered after the existing rows. For example, with 5 rows in
            // sys_Module, two new modules get ShowOrder 6 and 7.
            int showOrder = dt.Rows.Count + 1;
            // Only modules in the list are touched; modules missing from it keep their current
            // Enabled value.
            foreach (var modType in enabledModules)
            {
                var m = ModuleRegistry.Module(modType);
                // Rows are matched by ModuleName against the enum's string form, while new rows
                // store the registry's ModuleName.
                var r = DataUtil.SelectOne(dt, $"ModuleName='{modType}'");
                if (r == null)
                {
                    r = dt.NewRow();
                    needUpdate = true;
                    r["ModuleName"] = m.ModuleName;
                    r["Title"] = m.ModuleTitle;
                    r["ShowOrder"] = showOrder;
                    r["SoftType"] = modType;
                    r["Enabled"] = true;
                    r["ModuleID"] = m.ModuleID;
                    showOrder++;
                    dt.Rows.Add(r);
                    needUpdate = true;
                }
                else
                {
                    r["Enabled"] = true;
                    // An existing row is re-enabled, and its order is reset to the registry row's
                    // ShowOrder rather than to a new number.
                    r["ShowOrder"] = m.Row.ShowOrder;
                    needUpdate = true;
                }

            }
            if (needUpdate)
            {
                Db.ExecTran(db =>
                {
                    // The module rows are saved first because both ACL statements below read
                    // Enabled from sys_Module. The delete then removes module ACL rows
                    // (TargetType=1) for modules that are no longer enabled.
                    db.UpdateTable(sql, dt);
                    //Cập nhật nhóm
                    db.ExecNonQuery("delete from sys_GroupAcl where TargetType=1 and TargetID not in (select ModuleID from sys_Module where Enabled=1)");
                    // Each group and enabled module pair that has no row after the delete above
                    // gets one, allowed; the rows of enabled modules are kept.
                    db.ExecNonQuery(@"
 insert into sys_GroupAcl(GroupID,TargetType,TargetID,Allowed)
 select g.GroupID,TargetType=1,TargetID=m.ModuleID,Allowed=m.Enabled
 from sys_Module m, sys_GroupUser g
 where m.Enabled=1 and not exists (select 1 from sys_GroupAcl where GroupID=g.GroupID and TargetType=1 and TargetID=m.ModuleID)");

                },
                    ex => log.Error("Update menu failed {0}", ex.Message)
                    , () => log.Info("Update menus")
                    );
            }
        }

        /// <summary>
        /// Uses the Version column as a marker. When it is missing, the three columns are added,
        /// each guarded by COL_LENGTH so that any column already present is skipped. MenuText and
        /// FormName are then backfilled only where they are null.
        /// </summary>
        public static void DoCheckSchema()
        {
            try
            {
                //Kiểm tra các cột
                var hasCol = Db.IsColumnExists("sys_ModuleMenu", "Version");
                if (!hasCol)
                {
                    Db.QueryNonQuery(@"IF COL_LENGTH('sys_ModuleMenu', 'MenuText') IS NULL
BEGIN
    ALTER TABLE sys_ModuleMenu ADD MenuText nvarchar(250)
END");
                    Db.QueryNonQuery(@"IF COL_LENGTH('sys_ModuleMenu', 'FormName') IS NULL
BEGIN
    ALTER TABLE sys_ModuleMenu ADD FormName nvarchar(250)
END");
                    Db.QueryNonQuery(@"IF COL_LENGTH('sys_ModuleMenu', 'Version') IS NULL
BEGIN
    ALTER TABLE sys_ModuleMenu ADD Version bigint
END");
                    // MenuText takes the caption from sys_I18n entries of the Main form whose code
                    // equals MenuName. FormName takes the name of the top-level control (FormID 0)
                    // whose ControlID equals the menu's FormID.
                    Db.QueryNonQuery(
                        @"UPDATE sys_ModuleMenu
SET MenuText = i.I18nCaption
FROM sys_ModuleMenu m WITH(NOLOCK) INNER JOIN sys_I18n i WITH(NOLOCK) ON m.MenuName =i.I18nCode
WHERE i.I18nForm ='Main' AND m.MenuText IS NULL;
UPDATE sys_ModuleMenu
SET FormName = c.ControlName
FROM sys_ModuleMenu m WITH(NOLOCK) INNER JOIN sys_ModuleControl c ON m.FormID =c.ControlID
WHERE m.FormName IS NULL AND c.FormID = 0;
"
                    );
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged and not rethrown, so LoadModules still goes on to load
                // the modules.
                log.Error("Error check schema {0}", ex.Message);
            }

        }


        /// <summary>
        /// Hides a control by storing it with Enabled and HasAcl set to 0. If no record of the form
        /// matches the control name, a new one is inserted under the form's ID and module. If the form has no
        /// record either, FormID stays 0 and ModuleID is NULL. Otherwise only the record under that
        /// form is updated.
        /// </summary>
        public static void HideControl(string form, string control)
        {
            //Kiem tra co ban ghi chua
            string sql = @"
                       
                        DECLARE @FromID BIGINT = 0,@ModuleID BIGINT
						SELECT top(1) @FromID = ISNULL(ControlID,0),@ModuleID = ModuleID FROM dbo.sys_ModuleControl WHERE ControlName = @Control AND FormID = ISNULL((SELECT top(1) ControlID FROM dbo.sys_ModuleControl WHERE ControlName = @Form),0)
                        IF @FromID = 0
                        BEGIN
							 SELECT top(1) @FromID = ISNULL(ControlID,0),@ModuleID = ModuleID FROM dbo.sys_ModuleControl WHERE ControlName = @Form

	                        INSERT INTO dbo.sys_ModuleControl(ModuleID, FormID, ControlName, Enabled, HasAcl)
	                        VALUES(@ModuleID, -- ModuleID - bigint
	                        @FromID, -- FormID - bigint
	                        @Control , -- ControlName - nvarchar(255)
	                        0, -- Enabled - bit
	                        0 -- HasAcl - bit
	                            )
                        END
                        ELSE
                        BEGIN
	                        UPDATE c SET Enabled = 0,HasAcl = 0
	                        FROM sys_ModuleControl c
	                        INNER JOIN sys_ModuleControl f ON c.FormID =f.ControlID 
	                        WHERE f.ControlName = @Form AND c.ControlName = @Control
                        END
                       
                    ";
            // Both names go in as NVarChar parameters. The whole batch runs as one call, so the
            // declared variables carry from the lookup into the insert or update.
            Db.QueryNonQuery(sql, "@Form", SqlDbType.NVarChar, form, "@Control", SqlDbType.NVarChar, control);
        }

        /// <summary>
        /// Works in two passes over one in-memory copy of sys_ModuleMenu. The first pass corrects
        /// the FormID of stored menus that the registry knows. The second adds rows for registry
        /// menus not yet stored, with Version 1. Rows for menus the registry doesn't know are left
        /// untouched.
        /// </summary>
        public static void CheckMenuAndForm()
        {
            var modules = ModuleRegistry.AllModules;
            string sql = "select ID=ControlID, Name=ControlName from sys_ModuleControl where FormID=0";

            var forms = Db.Query<IDNameItem>(sql).ToDictionary(k => k.Name);
            string sqlMenu = "select * from sys_ModuleMenu";
            var DtMenu = Db.QueryReturnTable(sqlMenu);

            foreach (DataRow r in DtMenu.Rows)
            {
                var menuName = CoreCols.GetString("MenuName", r);
                var formId = CoreCols.GetLong("FormID", r);
                var info = ModuleRegistry.GetMenu(menuName);
                if (info != null)
                {
                    // For example, if the registry says FormID 12 and the row holds 0, the row is
                    // set to 12 and marked modified.
                    if (info.FormID != formId)
                    {
                        r["FormID"] = info.FormID;
                    }
                }
            }
            foreach (var info in ModuleRegistry.GetAllMenus())
            {
                var r = DataUtil.SelectOne(DtMenu, "MenuName='" + info.Name + "'");
                if (r == null)
                {
                    r = DtMenu.NewRow();
                    DtMenu.Rows.Add(r);
                    r["ModuleID"] = (int)info.Module;
                    r["OriginModuleID"] = (int)info.Module;
                    r["MenuName"] = info.Name;
                    r["ShowOrder"] = info.Order;
                    r["Enabled"] = info.Enabled;
                    r["FormID"] = info.FormID;
                    r["MenuText"] = info.Title;
                    r["FormName"] = info.Form;
                    r["Version"] = 1;
                }
            }


            // GetChanges returns null when no row was added or modified, so nothing is written or
            // logged.
            var dt = DtMenu.GetChanges();
            if (dt != null)
            {
                Db.QueryUpdateTable(sqlMenu, dt);
                log.Info("Updated menu form {0}", dt.Rows.Count);
            }
        }


        /// <summary>
        /// Each dictionary entry maps a menu name to a form name. Every listed menu is moved to the
        /// given module, with the module ID written as both ModuleID and OriginModuleID. Its FormID
        /// is the ControlID of the top-level control with that form name. Unlike CheckMenuAndForm,
        /// this passes the whole table to QueryUpdateTable.
        /// </summary>
        public static void UpdateMenu(ModuleType mod, IDictionary<string, string> dicMenu)
        {
            int ModuleID = (int)mod;
            // Only top-level controls (FormID 0) count as forms. ToDictionary throws if two of
            // them share a name.
            var forms = Db.Query<IDNameItem>(@"select distinct ID=ControlID,Name=ControlName
from sys_ModuleControl where FormID=0").ToList().ToDictionary(k => k.Name, v => v.ID);
            string sqlMenu = "SELECT * FROM sys_ModuleMenu";
            var DtMenu = Db.QueryReturnTable(sqlMenu);
            foreach (var kv in dicMenu)
            {
                var menuName = kv.Key;
                var r = DataUtil.SelectOne(DtMenu, "MenuName='" + menuName + "'");
                if (r == null)
                {
                    r = DtMenu.NewRow();
                    DtMenu.Rows.Add(r);
                    r["MenuName"] = menuName;
                    r["ShowOrder"] = 999;
                    // New menus go to the end with ShowOrder 999 and start enabled; existing menus
                    // keep their order and Enabled value.
                    r["Enabled"] = 1;
                }
                r["ModuleID"] = ModuleID;
                r["OriginModuleID"] = ModuleID;

                // An unknown form name gives FormID 0.
                r["FormID"] = forms.ContainsKey(kv.Value) ? forms[kv.Value] : 0;
            }

            Db.QueryUpdateTable(sqlMenu, DtMenu);
        }
    }
}
