/*
 * Holds the process-wide tables of registered modules, their menu entries and the hidden menu
 * names, and loads and saves module and menu settings in the database. Modules must be registered
 * with Register before LoadModules. DoLoadModules then applies each module's row from SyncModule
 * for the current user's group, runs Load on accessible modules so they register menus through
 * SetMenu, and calls LoadMenus on each one. GetMenu, SelectActiveMenus and CanAccess read those
 * tables afterwards. UpdateModules, CheckMenuAndForm, UpdateMenu and HideControl write module
 * rows, group ACLs, menu rows and control flags back to the sys_ tables.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Sync;
using static PrineVo.Views;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo.Menus
{
    public class ModuleRegistry
    {
        public static NLog.Logger log = LogManager.GetLogger("ModuleRegistry");

        /// <summary>
        /// Maps numeric module ids to modules. Only DoLoadModules fills it, so ModuleByID finds
        /// nothing before the first full load.
        /// </summary>
        private static Dictionary<int, ModuleItem> DicModuleId = new Dictionary<int, ModuleItem>();
        private static readonly Dictionary<ModuleType, ModuleItem> Modules = new Dictionary<ModuleType, ModuleItem>();
        /// <summary>
        /// Keyed by menu name across all modules, so two modules registering the same name share
        /// one entry, and the later registration sets its Module.
        /// </summary>
        private static readonly Dictionary<string, MenuInfo> DicMenus = new Dictionary<string, MenuInfo>();
        /// <summary>
        /// Read and written only under HiddenMenusLock. SelectActiveMenus copies it under the lock
        /// and filters outside it.
        /// </summary>
        private static readonly List<string> HiddenMenus = new List<string>();
        private static readonly object HiddenMenusLock = new object();

        private static void SetImages()
        {
            Module(ModuleType.lblCNCustom);
            Module(ModuleType.lblCN1HeThong);
            Module(ModuleType.lblCN2DanhMuc);
            Module(ModuleType.lblCN5BanHang);
            Module(ModuleType.lblCN6MuaHang);
            Module(ModuleType.lblCN9CongNo);
            Module(ModuleType.lblCN7Kho);
            Module(ModuleType.lblCN4ThuChiTien);
            Module(ModuleType.lblCN3KhuyenMai);
            Module(ModuleType.lblCN8QuanTri);
            Module(ModuleType.lblCN10GiaCong);
            Module(ModuleType.lblCN12CamDo);
            Module(ModuleType.lblCN11VanTai);
            Module(ModuleType.lblCN13TaiChinh);
            Module(ModuleType.lblCN14SanXuat);
        }

        #region API to register menus
        /// <summary>
        /// Register modules. Must be called before LoadModules.
        /// </summary>
        public static void Register(params ModuleItem[] modules)
        {
            // Keyed by ModuleType, so registering the same type again replaces the earlier
            // instance.
            foreach (var module in modules)
            {
                Modules[module.ModuleType] = module;
            }
        }

        public static List<ModuleItem> AllModules => Modules.Values.ToList();
        public static List<ModuleItem> AccessibleModules => Modules.Values.Where(m => m.HasAccess).ToList();
        /// <summary>
        /// A null or empty list does nothing. Empty keys are skipped and each name is stored once,
        /// and names stay hidden until DoLoadModules or ReloadModules clears the list.
        /// </summary>
        public static void HideMenus(List<string> keys)
        {
            if (keys == null || keys.Count == 0)
            {
                return;
            }

            lock (HiddenMenusLock)
            {
                foreach (var key in keys)
                {
                    if (string.IsNullOrEmpty(key)) continue;
                    if (!HiddenMenus.Contains(key))
                    {
                        HiddenMenus.Add(key);
                    }
                }
            }
        }
        /// <summary>
        /// Register the menus and form activations
        /// </summary>
        public static MenuInfo SetMenu(ModuleItem module, string name, MenuInfo acl)
        {
            // On re-registration the existing object is updated in place, so references to it held
            // elsewhere stay valid. Order, FormID and MenuID are not copied, so values set by
            // ProcessMenu survive, and Module always comes from the module argument.
            DicMenus.TryGetValue(name, out var existing);
            if (existing != null)
            {
                existing.Module = module.ModuleType;
                existing.MenuFormType = acl.MenuFormType;
                existing.Name = acl.Name;
                existing.Form = acl.Form;
                existing.Position = acl.Position;
                // This goes through the Title setter, so an empty incoming title leaves the
                // existing text unchanged.
                existing.Title = acl.Title;
                existing.OnClick = acl.OnClick;
                existing.OnForm = acl.OnForm;
                existing.Enabled = acl.Enabled;
                return existing;
            }
            else
            {
                acl.Module = module.ModuleType;
                DicMenus[name] = acl;
                return acl;
            }
        }

        public static List<MenuInfo> GetAllMenus() { return DicMenus.Values.ToList(); }
        public static List<MenuInfo> SelectActiveMenus(ModuleType module, MenuItemPosition position)
        {
            List<string> hiddenMenus;
            lock (HiddenMenusLock)
            {
                hiddenMenus = HiddenMenus.ToList();
            }
            // Hidden names are matched against Name, not the dictionary key. Example: enabled top
            // entries (Order 1, "B"), (Order 1, "A") and (Order 0, "Z") come back as Z, A, B.
            var result = DicMenus.Values.Where(m => m.Enabled && m.Module == module && m.Position == position && !hiddenMenus.Contains(m.Name)).OrderBy(m => m.Order).ThenBy(m => m.Name).ToList();


            return result;
        }
        /// <summary>
        /// Never returns null; empty or unknown names give the shared Empty entry.
        /// </summary>
        public static MenuInfo GetMenu(string menuName)
        {
            if (string.IsNullOrEmpty(menuName))
            {
                return MenuInfo.Empty;
            }

            DicMenus.TryGetValue(menuName, out var menu);
            return (menu == null) ? MenuInfo.Empty : menu;
        }
        /// <summary>
        /// Check if current user has access on given menu . Super admin always has access, normal user depends on Enabled status of the menu.
        /// </summary>
        public static bool CanAccess(string menuName)
        {
            if (CurrentUser.IsSuper)
            {
                return true;
            }

            return GetMenu(menuName).Enabled;
        }
        /// <summary>
        /// True if any enabled entry in any module uses this form code.
        /// </summary>
        public static bool CanAccessForm(string form)
        {
            if (CurrentUser.IsSuper)
            {
                return true;
            }

            return DicMenus.Values.Where(m => m.Enabled && form == m.Form).Any();
        }
        #endregion


        #region Internal function to load groups and menus
        public static DataTable LoadAccessibleModules()
        {
            var model = new DataTable();
            model.AddColumn("Code");
            model.AddColumn("Name");
            // Code holds the enum name and Name the display title. AcceptChanges leaves the added
            // rows in the unchanged state.
            var mods = Modules.Values.Where(item => item.CanShowOnConfig).OrderBy(item => item.RowOrder).ToList();
            foreach (var item in mods)
            {
                DataRow row = model.NewRow();
                model.Rows.Add(row);
                row["Code"] = item.ModuleName;
                row["Name"] = item.ModuleTitle;
            }
            model.AcceptChanges();
            return model;
        }

        internal static List<ModuleItem> DoLoadModules()
        {
            // Keyed by module enum name; a missing key leaves row null below.
            var dicGrated = SyncModule.Self.GetModules(CurrentUser.GroupID);

            DicModuleId.Clear();
            lock (HiddenMenusLock)
            {
                HiddenMenus.Clear();
            }

            SetImages();
            foreach (var item in Modules.Values)
            {
                DicModuleId[item.ModuleID] = item;
                dicGrated.TryGetValue(item.ModuleType.ToString(), out var row);


                // A module absent from the granted map loses ACL access but keeps its current
                // Enabled value.
                if (row == null)
                {
                    // Not exists in Table
                    item.AclEnabled = false;
                }
                else
                {
                    item.WithRow(row);
                }

                // Load runs for every accessible module before any LoadMenus call, so all menus
                // are registered before per-group settings are laid over them.
                if (item.Enabled && item.AclEnabled)
                {
                    item.Load();
                }
            }

            // Load menu items with config
            foreach (var m in Modules.Values)
            {
                // A failure in one module is logged here and the loop continues; LoadMenus has
                // already logged it once before rethrowing.
                if (!m.HasAccess) continue;
                try
                {
                    m.LoadMenus();
                }
                catch (Exception ex)
                {
                    log.Error("LoadMenus failed for module {0}: {1}", m.ModuleType, ex.Message, ex);
                }
            }
            var result = Modules.Values.Where(item => item.HasAccess).ToList();

            return result;
        }


        /// <summary>
        /// Neither re-reads module rows nor calls Load. It clears the hidden names and reapplies
        /// menu settings, and unlike DoLoadModules it lets a LoadMenus exception propagate.
        /// </summary>
        public static List<ModuleItem> ReloadModules()
        {
            lock (HiddenMenusLock)
            {
                HiddenMenus.Clear();
            }
            foreach (var m in Modules.Values.Where(m => m.HasAccess))
            {
                m.LoadMenus();
            }


            var result = Modules.Values.Where(item => item.HasAccess).ToList();

            return result;
        }
        /// <summary>
        /// Return the registered module, or null if it cannot be found.
        /// </summary>
        public static ModuleItem Module(ModuleType moduleType)
        {
            Modules.TryGetValue(moduleType, out var module);
            return module;
        }

        public static ModuleItem Module(string mn)
        {
            // If parsing fails, moduleType keeps the default enum value and that value is looked
            // up.
            Enum.TryParse(mn, out ModuleType moduleType);
            return Module(moduleType);
        }

        /// <summary>
        /// Return the registered module, or null if it cannot be found.
        /// </summary>
        public static ModuleItem ModuleID(ModuleType mod)
        {
            return Module(mod);
        }
        /// <summary>
        /// Returns 0 when the name maps to no registered module.
        /// </summary>
        public static int ModuleID(string m)
        {
            Enum.TryParse(m, out ModuleType moduleType);
            var mod = Module(moduleType);
            return (mod == null) ? 0 : mod.ModuleID;
        }
        /// <summary>
        /// Find a loaded module by its id
        /// </summary>
        public static ModuleItem ModuleByID(long id)
        {
            // The long id is cast to int to match the dictionary keys.
            DicModuleId.TryGetValue((int)id, out var module);
            return module;
        }

        #endregion

        /// <summary>
        /// Load Modules 
        /// reload : reload from database again
        /// </summary>
        #region Load module from DB
        public static List<ModuleItem> LoadModules(bool reload = false)
        {
            // Check if should update module database schema.
            if (!reload)
            {
                // The schema check runs only on a full load, never on reload.
                DoCheckSchema();
            }

            if (reload)
            {
                return ModuleRegistry.ReloadModules();
            }

            return ModuleRegistry.DoLoadModules();
        }

        /// <summary>
        /// Each listed type must be registered, since its module supplies the name, title and id.
        /// Modules not in the list are left as they are in the table.
        /// </summary>
        public static void UpdateModules(List<ModuleType> enabledModules)
        {
            var sql = "select * from sys_Module";
            var dt = Db.QueryReturnTable(sql);
            var needUpdate = false;
            // New rows are numbered after the existing ones. Example: with 4 rows, two new modules
            // get ShowOrder 5 and 6.
            var order = dt.Rows.Count + 1;

            //Insert or update row
            foreach (var moduleType in enabledModules)
            {
                var mod = ModuleRegistry.Module(moduleType);
                var rows = dt.SelectOne(string.Format("ModuleName='{0}'", moduleType));
                if (rows == null)
                {
                    rows = dt.NewRow();
                    needUpdate = true;
                    rows["ModuleName"] = mod.ModuleName;
                    rows["Title"] = mod.ModuleTitle;
                    rows["ShowOrder"] = order;
                    rows["SoftType"] = moduleType;
                    rows["Enabled"] = true;
                    rows["ModuleID"] = mod.ModuleID;
                    order++;

                    dt.Rows.Add(rows);
                    needUpdate = true;
                }
                else
                {
                    // Existing rows are re-enabled and take the module's current RowOrder.
                    rows["Enabled"] = true;
                    rows["ShowOrder"] = mod.RowOrder;
                    needUpdate = true;
                }
            }
            //Insert group acl 
            if (needUpdate)
            {
                // Runs in one transaction. Failures go to the error callback and are logged
                // instead of thrown.
                Db.ExecTran(db =>
                {
                    db.UpdateTable(sql, dt);
                    // Module-level grants (TargetType 1) of modules that are not enabled are
                    // deleted before the insert. Existing pairs of enabled modules are kept, and
                    // only missing pairs of enabled modules are added, allowed.
                    db.ExecNonQuery("delete from sys_GroupAcl where TargetType=1 and TargetID not in (select ModuleID from sys_Module where Enabled=1)");
                    // Adds a grant for each group in sys_GroupUser and each enabled module that
                    // has no module-level grant yet.
                    db.ExecNonQuery(@"
 insert into sys_GroupAcl(GroupID,TargetType,TargetID,Allowed)
select g.GroupID,TargetType=1,TargetID=m.ModuleID,Allowed=m.Enabled
from sys_Module m, sys_GroupUser g
where m.Enabled=1 and not exists (select 1 from sys_GroupAcl where GroupID=g.GroupID and TargetType=1 and TargetID=m.ModuleID)");
                }, ex => log.Error("Update menu failed {0}", ex.Message), () => log.Info("Update menus"));
            }
        }

        #endregion
        #region upgrade background task
        /// <summary>
        /// The Version column is the marker. When it is missing, three columns are added, each
        /// guarded by COL_LENGTH so a half-finished earlier run does not fail. MenuText is then
        /// filled from Main-form captions in sys_I18n, and FormName from top-level controls (FormID
        /// 0). Errors are only logged, so LoadModules continues.
        /// </summary>
        public static void DoCheckSchema()
        {
            try
            {
                var exists = Db.IsColumnExists("sys_ModuleMenu", "Version");
                if (!exists)
                {
                    Db.ExecNonQuery(@"IF COL_LENGTH('sys_ModuleMenu', 'MenuText') IS NULL
BEGIN
    ALTER TABLE sys_ModuleMenu ADD MenuText nvarchar(250)
END");

                    Db.ExecNonQuery(@"IF COL_LENGTH('sys_ModuleMenu', 'FormName') IS NULL
BEGIN
    ALTER TABLE sys_ModuleMenu ADD FormName nvarchar(250)
END");

                    Db.ExecNonQuery(@"IF COL_LENGTH('sys_ModuleMenu', 'Version') IS NULL
BEGIN
    ALTER TABLE sys_ModuleMenu ADD Version bigint
END");
                    Db.ExecNonQuery(@"UPDATE sys_ModuleMenu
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
            catch (Exception ex)
            {
                log.Error("Error check schema {0}", ex.Message);
            }
        }

        public static void HideControl(string form, string control)
        {
            // If @Control is not yet a known control of @Form, it is inserted under the form found by
            // @Form, already disabled. If it is known, only the copy that belongs to @Form is
            // disabled.
            var sql = @"
                       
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
            // When @Form does not exist either, the inserted row gets FormID 0 and a null
            // ModuleID, because a SELECT that matches no row leaves the variables at their initial
            // values.
            Db.ExecNonQuery(sql, "@Form", SqlDbType.NVarChar, form, "@Control", SqlDbType.NVarChar, control);
        }

        public static void CheckMenuAndForm()
        {
            var granted = AllModules;

            var sql = "select ID=ControlID, Name=ControlName from sys_ModuleControl where FormID=0";
            var dicForm = Db.Query<IDNameItem>(sql).ToDictionary(k => k.Name);

            // Load again table.
            var sql1 = "select * from sys_ModuleMenu";
            // Every change below is made on this in-memory table and saved in a single update at
            // the end.
            var dt = Db.QueryReturnTable(sql1);

            // Update the form in the menu.
            foreach (DataRow row in dt.Rows)
            {
                var menuName = CoreCols.GetString("MenuName", row);
                var formID = CoreCols.GetLong("FormID", row);
                var menuInfo = GetMenu(menuName);
                // The table's FormID is replaced by the registry's value, which is 0 for an entry
                // that never received one from ProcessMenu.
                if (!menuInfo.IsEmpty)
                {
                    // Exchange the form ID instead , from registry
                    if (menuInfo.FormID != formID) row["FormID"] = menuInfo.FormID;
                }
            }

            // Check all menus , add missing menus.
            foreach (var mod in ModuleRegistry.GetAllMenus())
            {
                // Add missing menu.
                var where = "MenuName='" + mod.Name + "'";
                // Registry entries without a row are added with the entry's current values and
                // Version 1.
                var row = dt.SelectOne(where);
                if (row == null)
                {
                    row = dt.NewRow();
                    dt.Rows.Add(row);

                    // The module id stored is the numeric enum value, the same as
                    // ModuleItem.ModuleID.
                    row["ModuleID"] = (int)mod.Module;
                    row["OriginModuleID"] = (int)mod.Module;
                    row["MenuName"] = mod.Name;
                    row["ShowOrder"] = mod.Order;
                    row["Enabled"] = mod.Enabled;
                    row["FormID"] = mod.FormID;
                    row["MenuText"] = mod.Title;
                    row["FormName"] = mod.Form;
                    row["Version"] = 1;
                }
            }

            // Do update.
            var dtChanged = dt.GetChanges();
            // GetChanges returns null when nothing changed, so no update is sent in that case.
            if (dtChanged != null)
            {
                Db.QueryUpdateTable(sql1, dtChanged);
                log.Info("Updated menu form {0}", dtChanged.Rows.Count);
            }
        }

        /// <summary>
        /// dicMenu maps menu names to form names. New rows get ShowOrder 999 and are enabled.
        /// </summary>
        public static void UpdateMenu(ModuleType mod, IDictionary<string, string> dicMenu)
        {
            // mapping with form , save to database.
            var modID = (int)mod;

            // Load all forms 
            var sql = "select distinct ID=ControlID,Name=ControlName\nfrom sys_ModuleControl where FormID=0"; // Chi lay form cha.
            var forms = Db.Query<IDNameItem>(sql).ToList();
            // distinct only removes identical ID and name pairs, so two top-level forms sharing a
            // name make ToDictionary throw.
            var dicForms = forms.ToDictionary(k => k.Name, v => v.ID);

            // Load all menus.
            var sql1 = "SELECT * FROM sys_ModuleMenu";
            var dtAllMenus = Db.QueryReturnTable(sql1);

            // Update the required items first.
            foreach (var menu in dicMenu)
            {
                var menuName = menu.Key;
                var rows = dtAllMenus.SelectOne("MenuName='" + menuName + "'");
                if (rows == null)
                {
                    rows = dtAllMenus.NewRow();
                    dtAllMenus.Rows.Add(rows);
                    rows["MenuName"] = menuName;
                    rows["ShowOrder"] = 999;
                    rows["Enabled"] = 1;
                }

                // Existing rows are moved to this module even if they belonged to another one.
                rows["ModuleID"] = modID;
                rows["OriginModuleID"] = modID;
                // A form name that is unknown maps to FormID 0.
                rows["FormID"] = dicForms.ContainsKey(menu.Value) ? dicForms[menu.Value] : 0;
            }

            // The whole table is passed to the update, not only the rows changed above.
            Db.QueryUpdateTable(sql1, dtAllMenus);
        }
        #endregion
    }
}
