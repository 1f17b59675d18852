/*
 * Keeps module, menu and control metadata in the SQL tables sys_Module, sys_ModuleMenu,
 * sys_ModuleControl and sys_GroupAcl in line with the in-memory ModuleRegistry. A first load of
 * modules runs a schema check that adds and backfills menu columns, then asks the registry to
 * load; a reload goes straight to the registry. Most methods read a whole table into a DataTable,
 * find rows with DataUtil.SelectOne, edit or append rows, then write the table back. HideControl
 * and GetFormControls work on single controls, combining group ACL bits with each control's own
 * Enabled flag.
 */
using TalriRo;
using PrineVo.Menus;
using PrineVo.Sync;
using WelteRex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrineVo.Menus
{
    public static class ModuleFactory
    {
        public static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        public static Action OnUpdateModule;
        public static Action<string> SelectModule;

        /// <summary>
        /// With reload false the schema check runs before the registry's first load, while a reload
        /// skips it. Schema errors are logged inside DoCheckSchema, so loading still goes on.
        /// </summary>
        public static List<AclModule> LoadModules(bool reload=false)
        {
            if (!reload)
            {
                DoCheckSchema();
            }
     
            if(reload) return ModuleRegistry.ReloadModules();
            return ModuleRegistry.DoLoadModules();
        }

        public static void UpdateModules(List<ModuleType> enabledModules)
        {
            string sql = "select * from sys_Module";
            DataTable dt = Db.QueryReturnTable(sql);
            bool changed = false;
            // New rows get show orders after the existing row count: with 5 rows in sys_Module,
            // two missing modules receive ShowOrder 6 and 7.
            int i = dt.Rows.Count+1;
            foreach(ModuleType modType in enabledModules)
            {
                AclModule mod = ModuleRegistry.Module(modType);
                // Rows are matched by the enum value's text as ModuleName. Rows of modules absent
                // from enabledModules are not touched here and keep their Enabled value.
                DataRow row = DataUtil.SelectOne(dt, $"ModuleName='{modType}'");
                if (row == null)
                {
                    row = dt.NewRow();
                    changed = true;
                    row["ModuleName"] = mod.ModuleName;
                    row["Title"] = mod.ModuleTitle;
                    row["ShowOrder"] = i;
                    row["SoftType"] = modType;
                    row["Enabled"] = true;
                    row["ModuleID"] = mod.ModuleID;
                    i++;
                    dt.Rows.Add(row);
                    changed = true;
                }
                else
                {
                    row["Enabled"] = true;
                    // An existing row is re-enabled and takes its show order from the registry
                    // module's row.
                    row["ShowOrder"] = mod.Row.ShowOrder;
                    changed = true;
                }
            }
            // Every pass of the loop sets changed, so any non-empty list leads to a write and an
            // empty list writes nothing. The table update and both ACL statements run in one
            // transaction; a failure is only logged through the error callback.
            if (changed)
                Db.ExecTran(db =>
                {
                    db.UpdateTable(sql, dt);
                    // Group module permissions (TargetType 1) of modules that are not enabled are
                    // deleted in the same transaction; every group gets a row, allowed, for each
                    // enabled module it lacks, and keeps its rows of enabled modules.
                    db.ExecNonQuery("delete from sys_GroupAcl where TargetType=1 and TargetID not in (select ModuleID from sys_Module where Enabled=1)");
                    db.ExecNonQuery(@"
 insert into sys_GroupAcl(GroupID,TargetType,TargetID,Allowed)
 select g.GroupID,TargetType=1,TargetID=m.ModuleID,Allowed=m.Enabled
 from sys_Module m, sys_GroupUser g
 where m.Enabled=1 and not exists (select 1 from sys_GroupAcl where GroupID=g.GroupID and TargetType=1 and TargetID=m.ModuleID)");
                }
                , ex => log.Error($"Update menu failed {ex.Message}")
                , () => log.Info("Update menus")
                );
        }

        /// <summary>
        /// The migration runs only while sys_ModuleMenu lacks Version, so once that column exists
        /// later calls skip it. Each column is added in its own batch before the backfill batch, so
        /// the UPDATE statements refer to columns that already exist. Any exception is logged and
        /// swallowed.
        /// </summary>
        public static void DoCheckSchema()
        {
            try
            {
                var valid = Db.IsColumnExists("sys_ModuleMenu", "Version");
                if (!valid)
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

                    // Only NULL values are backfilled: MenuText from sys_I18n captions of form
                    // 'Main' matched on MenuName, and FormName from top-level controls (FormID 0)
                    // matched on the menu's FormID.
                    Db.QueryNonQuery(@"UPDATE sys_ModuleMenu
SET MenuText = i.I18nCaption
FROM sys_ModuleMenu m WITH(NOLOCK) INNER JOIN sys_I18n i WITH(NOLOCK) ON m.MenuName =i.I18nCode
WHERE i.I18nForm ='Main' AND m.MenuText IS NULL;
UPDATE sys_ModuleMenu
SET FormName = c.ControlName
FROM sys_ModuleMenu m WITH(NOLOCK) INNER JOIN sys_ModuleControl c ON m.FormID =c.ControlID
WHERE m.FormName IS NULL AND c.FormID = 0;
");
                }



            }
            catch (Exception e)
            {
                log.Error($"Error check schema {e.Message}");
            }
        }

        /// <summary>
        /// A control already stored under the form is set to Enabled 0 and HasAcl 0. Otherwise a
        /// disabled row is inserted under the form's ControlID and ModuleID.
        /// </summary>
        public static void HideControl(string form, string control)
        {
            // The first lookup matches the control name on the given form. A form with no row leaves the
            // form id at 0, so the inserted control is stored as top-level.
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
            // Parameters are passed as name, type and value triples.
            Db.QueryNonQuery(sql, "@Form", SqlDbType.NVarChar, form, "@Control", SqlDbType.NVarChar, control);
        }

        public static Dictionary<string, RowAclControl> GetFormControls(int groupId,string menuName)
        {
            // Allowed is a bitmask: bit 1 grants Visible and bit 2 grants Enabled. A control with
            // no group ACL row counts as 3, so both are granted, and either flag also needs the
            // control's own Enabled. For example, Allowed 2 on an enabled control gives Visible 0
            // and Enabled 1. Only the first menu matched by MenuName or FormName is used, and
            // Title falls back to the control name.
            string sql = @"WITH menus AS (
    SELECT TOP 1 * FROM sys_ModuleMenu WHERE MenuName = @MenuName OR FormName=@MenuName
)
SELECT c.ControlID,Name=c.ControlName
    ,Visible=convert(bit, CASE WHEN isnull(ga.Allowed,3) & 1=1 AND c.Enabled = 1 THEN 1 else 0 end)
    ,Enabled=convert(bit, CASE WHEN isnull(ga.Allowed,3) & 2=2 AND c.Enabled = 1 THEN 1 else 0 end)
    ,Title=isnull(l.I18nCaption,c.ControlName)
    ,e.DefaultValue,e.BoolValue,e.ControlWidth,e.LabelWidth,e.Headers,e.SQL,e.Format
FROM sys_ModuleControl c
    INNER JOIN menus m ON c.FormID = m.FormID
    LEFT JOIN sys_GroupAcl ga ON c.ControlID = ga.TargetID AND ga.TargetType = 3 AND ga.GroupID = @GroupID
    left join sys_I18n l on m.FormName=l.I18nForm and c.ControlName=l.I18nCode
    left join sys_ModuleControlExt e on c.ControlID=e.ControlID";
            var dt = Db.Query<RowAclControl>(sql, "@GroupID", SqlDbType.BigInt, groupId, "@MenuName", SqlDbType.NVarChar, menuName);
            // Rows with empty names are dropped, and ToDictionary throws if two controls share a
            // name.
            var ret = dt.Where(m=>!string.IsNullOrEmpty(m.Name)).ToDictionary(k => k.Name);
            // When btnF2 or btnF3 is enabled, btnF4 is forced visible and enabled. If the form has
            // no such control, it is added with a fixed title.
            if ((ret.ContainsKey("btnF2") && ret["btnF2"].Enabled)
                || (ret.ContainsKey("btnF3") && ret["btnF3"].Enabled))
            {
                if (ret.ContainsKey("btnF4"))
                {
                    ret["btnF4"].Enabled = true;
                    ret["btnF4"].Visible = true;

                }
                else
                    ret["btnF4"] = new RowAclControl { Name = "btnF4", Enabled = true, Visible = true, Title = "Lưu" };
            }
            return ret;
        }

        public static void CheckMenuAndForm()
        {
            var all = ModuleRegistry.AllModules;
            var sql = @"select ID=ControlID, Name=ControlName from sys_ModuleControl where FormID=0";
            var dtAllForm = Db.Query<IDNameItem>(sql).ToDictionary(k => k.Name);

            sql = @"select * from sys_ModuleMenu";
            var dt = Db.QueryReturnTable(sql);
            // The first pass corrects FormID on stored menu rows whose registry menu points at
            // another form. Rows with no registry menu are left as they are.
            foreach(DataRow row in dt.Rows)
            {
                string menuName = CoreCols.GetString("MenuName", row);
                long frmId = CoreCols.GetLong("FormID", row);
                AclMenu menu = ModuleRegistry.GetMenu(menuName);
                if (menu != null && menu.FormID != frmId)
                {
                    row["FormID"] = menu.FormID;
                }   
            }

            // The second pass appends registry menus missing from the table, doubling single
            // quotes so such names still work in the DataTable filter. New rows start at Version
            // 1.
            foreach (var m in ModuleRegistry.GetAllMenus())
            {
                var row = DataUtil.SelectOne(dt, $"MenuName='{m.Name?.Replace("'", "''")}'");
                if (row == null)
                {
                    row = dt.NewRow();
                    dt.Rows.Add(row);
                    row["ModuleID"] = (int)m.Module;
                    row["OriginModuleID"] = (int)m.Module;
                    row["MenuName"] = m.Name;
                    row["ShowOrder"] = m.Order;
                    row["Enabled"] = m.Enabled;
                    row["FormID"] = m.FormID;
                    row["MenuText"] = m.Title;
                    row["FormName"] = m.Form;
                    // quản lý theo version nếu có thay đổi
                    row["Version"] = 1;
                }
            }
            // GetChanges returns null when no row was edited or added, and then nothing is
            // written. Otherwise only the changed rows are sent.
            var changes = dt.GetChanges();
            if (changes != null)
            {
                Db.QueryUpdateTable(sql, changes);
                log.Info($"Updated menu form {changes.Rows.Count}");
            }
        }

        /// <summary>
        /// Each dictionary entry maps a menu name to a form name, and the form is resolved by name
        /// against top-level controls (FormID 0).
        /// </summary>
        public static void UpdateMenu(ModuleType mod, IDictionary<string, string> dicMenu)
        {
            int mty = (int)mod;
            var controls = Db.Query<IDNameItem>(@"select distinct ID=ControlID,Name=ControlName
from sys_ModuleControl where FormID=0").ToList().ToDictionary(k => k.Name, v => v.ID);
            var menusql = "SELECT * FROM sys_ModuleMenu";
            var menusdt = Db.QueryReturnTable(menusql);
            foreach (var kv in dicMenu)
            {
                var menu = kv.Key;
                var menur = DataUtil.SelectOne(menusdt, $"MenuName='{menu?.Replace("'", "''")}'");
                // Menus not yet stored are appended with ShowOrder 999 and enabled, while existing
                // rows keep their order and Enabled value.
                if (menur == null)
                {
                    menur = menusdt.NewRow();
                    menusdt.Rows.Add(menur);
                    menur["MenuName"] = menu;
                    menur["ShowOrder"] = 999;
                    menur["Enabled"] = 1;
                }
                // Every listed menu, new or existing, is assigned to mod. FormID becomes 0 when
                // the form name has no top-level control.
                menur["ModuleID"] = mty;
                menur["OriginModuleID"] = mty;
                menur["FormID"] = controls.ContainsKey(kv.Value) ? controls[kv.Value] : 0L;
            }
            // The whole table is passed back here, not only GetChanges as in CheckMenuAndForm.
            Db.QueryUpdateTable(menusql, menusdt);
        }
    }
}
