/*
 * Keeps a process-wide static catalogue of registered modules, their menus, a set of hidden menu
 * names and a separate map of public menu forms, and answers lookup and access questions from it.
 * Modules enter through Register. LoadModules then reads the current group's module rows through
 * SyncModule, sets each module's access, loads menus of accessible modules and starts a background
 * task that writes catalogue menus missing from sys_ModuleMenu to the database. Other methods edit
 * sys_Module, sys_ModuleMenu, sys_ModuleControl and sys_GroupAcl directly through Db. Only
 * HiddenMenus is guarded by a lock; the dictionaries are read and written without one.
 */
using TalriRo;
using PrineVo.Sync;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrineVo.Menus
{
    public class ModuleRegistry
    {
       public static NLog.Logger log = NLog.LogManager.GetLogger("ModuleRegistry");
        /// <summary>
        /// Zero while idle and one while a background menu sync runs; it is switched with
        /// Interlocked in SyncMissingMenusToDbAsync so that at most one such sync is in flight.
        /// </summary>
        private static int syncMissingMenusRunning;
        /// <summary>
        /// Maps ModuleID to module. It is rebuilt only in DoLoadModules, so ModuleByID returns null
        /// for every ID until a full load has run.
        /// </summary>
        private static Dictionary<int, ModuleItem> DicModuleId = new Dictionary<int, ModuleItem>();
        /// <summary>
        /// Keyed by ModuleType; a later Register call for the same type replaces the earlier
        /// module.
        /// </summary>
        private static readonly Dictionary<ModuleType, ModuleItem> Modules = new Dictionary<ModuleType, ModuleItem>();
        /// <summary>
        /// Menu catalogue keyed by menu name with the default case-sensitive comparer, unlike
        /// PublicMenus, so "Abc" and "ABC" are separate entries here.
        /// </summary>
        private static readonly Dictionary<string, MenuInfo> DicMenus = new Dictionary<string, MenuInfo>();
        private static readonly List<string> HiddenMenus = new List<string>();
        private static readonly object HiddenMenusLock = new object();
        /// <summary>
        /// Public menus bypass access checks in CanAccess and CanAccessForm; names match regardless
        /// of case.
        /// </summary>
        private static readonly Dictionary<string, Type> PublicMenus = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The key is the MenuFormAttribute's MenuName when it is set and non-empty, otherwise the
        /// type's own name; registering another type under the same key replaces the earlier one.
        /// </summary>
        public static void RegisterPublicMenu(Type formType)
        {
            var attr = formType.GetCustomAttribute<MenuFormAttribute>();
            var menuName = attr != null && !string.IsNullOrEmpty(attr.MenuName) ? attr.MenuName : formType.Name;
            PublicMenus[menuName] = formType;
        }

        public static bool IsPublicMenu(string menuName)
        {
            return !string.IsNullOrEmpty(menuName) && PublicMenus.ContainsKey(menuName);
        }

        /// <summary>
        /// Returns false without opening anything for an empty or unregistered name. The form is
        /// built by a factory handed to MainUI.OpenMenu, which reads the attribute again when it is
        /// invoked.
        /// </summary>
        public static bool OpenPublicMenu(string menuName, object sender)
        {
            if (string.IsNullOrEmpty(menuName) || !PublicMenus.TryGetValue(menuName, out var type))
                return false;

            TalriRo.MainUI.OpenMenu(sender, () => BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()), false);
            return true;
        }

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

        /// <summary>
        /// Each module is stored under its ModuleType, so duplicates within one call also resolve
        /// to the last one.
        /// </summary>
        public static void Register(params ModuleItem[] modules)
        {
            foreach (var m in modules)
            {
                Modules[m.ModuleType] = m;
            }
        }
        /// <summary>
        /// Returns a new list on each call, including modules without access, in dictionary order.
        /// </summary>
        public static List<ModuleItem> AllModules { get => Modules.Values.ToList();  }

        /// <summary>
        /// Null or empty names are never hidden; the match is case-sensitive because List.Contains
        /// uses the default string comparer.
        /// </summary>
        public static bool IsMenuHidden(string menuName)
        {
            if (string.IsNullOrEmpty(menuName))
                return false;

            lock (HiddenMenusLock)
            {
                return HiddenMenus.Contains(menuName);
            }
        }

        public static bool IsModuleAccessible(ModuleType type)
        {
            return Modules.TryGetValue(type, out var module)
                && module != null
                && module.HasAccess;
        }

        /// <summary>
        /// Ordered by OrderHomeModules, like the lists returned by the load methods.
        /// </summary>
        public static List<ModuleItem> AccessibleModules
        {
            get
            {
                return OrderHomeModules(Modules.Values.Where(m => m.HasAccess));
            }
        }

        /// <summary>
        /// OrderBy is stable, so the lblCN1HeThong module moves to the end while the rest keep
        /// their input order: [A, lblCN1HeThong, B] becomes [A, B, lblCN1HeThong].
        /// </summary>
        private static List<ModuleItem> OrderHomeModules(IEnumerable<ModuleItem> modules)
        {
            return modules
                .OrderBy(m => m.ModuleType == ModuleType.lblCN1HeThong ? 1 : 0)
                .ToList();
        }

        /// <summary>
        /// A null or empty list is ignored, blank keys are skipped and names already present are
        /// not added again, so each name is stored once.
        /// </summary>
        public static void HideMenus(List<string> keys)
        {
            if (keys == null || keys.Count <= 0)
                return;

            lock (HiddenMenusLock)
            {
                foreach (var key in keys)
                {
                    if (string.IsNullOrEmpty(key))
                        continue;

                    if (!HiddenMenus.Contains(key))
                        HiddenMenus.Add(key);
                }
            }
        }

        /// <summary>
        /// When a menu already exists under name, its fields are overwritten from acl and the
        /// existing instance is returned, so references to it see the update; Title is replaced
        /// only when acl has one, and Order is not copied. Otherwise acl itself is stored and
        /// returned. The key is the name argument, while the stored Name comes from acl.Name.
        /// </summary>
        public static MenuInfo SetMenu(ModuleItem module, string name, MenuInfo acl)
        {
            DicMenus.TryGetValue(name, out var menu);
            if (menu != null)
            {
                menu.Module = module.ModuleType;
                menu.MenuFormType = acl.MenuFormType;
                menu.Name = acl.Name;
                menu.Form = acl.Form;
                menu.Position = acl.Position;
                if (!string.IsNullOrEmpty(acl.Title))
                {
                    menu.Title = acl.Title;
                }
                menu.OnClick = acl.OnClick;
                menu.OnForm = acl.OnForm;
                menu.Enabled = acl.Enabled;
                return menu;
            }
            else
            {
                acl.Module = module.ModuleType;
                DicMenus[name] = acl;
                return acl;
            }
        }

        public static List<MenuInfo> GetAllMenus()
        {
            return DicMenus.Values.ToList();
        }





        /// <summary>
        /// Returns enabled menus of one module and position that are not hidden, ordered by Order
        /// and then Name.
        /// </summary>
        public static List<MenuInfo> SelectActiveMenus(ModuleType module, MenuItemPosition position)
        {
            List<string> hiddenMenus;
            lock (HiddenMenusLock)
            {
                // A copy of the hidden names is taken under the lock so the query below runs
                // without holding it.
                hiddenMenus = HiddenMenus.ToList();
            }

            var data = DicMenus.Values.Where(m => m.Enabled &&
                m.Module == module
                && m.Position == position
                && !hiddenMenus.Contains(m.Name))
                .OrderBy(m => m.Order)
                .ThenBy(m => m.Name)
                .ToList();
            return data;
        }

        /// <summary>
        /// Never returns null: blank or unknown names yield MenuInfo.Empty, so callers can read its
        /// properties directly.
        /// </summary>
        public static MenuInfo GetMenu(string menuName)
        {
            if (string.IsNullOrEmpty(menuName))
                return MenuInfo.Empty;

            DicMenus.TryGetValue(menuName, out var menu);
            return menu ?? MenuInfo.Empty;
        }

        /// <summary>
        /// Super users and public menus pass at once; for any other name the catalogue entry's
        /// Enabled flag decides, and an unknown name reads that flag from MenuInfo.Empty.
        /// </summary>
        public static bool CanAccess(string menuName)
        {
            if (CurrentUser.IsSuper || IsPublicMenu(menuName))
                return true;

            var menu = GetMenu(menuName);
            return menu.Enabled;
        }

        /// <summary>
        /// Public forms are matched by form type name, not by menu name, and case-sensitively;
        /// otherwise any enabled catalogue menu whose Form equals the argument grants access.
        /// </summary>
        public static bool CanAccessForm(string form)
        {
            if (CurrentUser.IsSuper)
                return true;

            if (!string.IsNullOrEmpty(form)
                && PublicMenus.Values.Any(t => t.Name == form))
                return true;

            return DicMenus.Values.Where(m => 
            m.Enabled && form == m.Form).Any();
        }

        /// <summary>
        /// Builds a two-column table, Code from ModuleName and Name from ModuleTitle, for modules
        /// whose CanShowOnConfig is set, in RowOrder order. This filter does not look at HasAccess.
        /// </summary>
        public static DataTable LoadAccessibleModules()
        {
            var result = new DataTable();

            DataUtil.AddColumn(result, "Code", null);
            DataUtil.AddColumn(result, "Name", null);

            var modules = Modules.Values
                .Where(item => item.CanShowOnConfig)
                .OrderBy(item => item.RowOrder)
                .ToList();

            foreach (var item in modules)
            {
                var row = result.NewRow();
                result.Rows.Add(row);
                row["Code"] = item.ModuleName;
                row["Name"] = item.ModuleTitle;
            }
            // Marks every added row unchanged, so the returned table reports no pending changes.
            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Runs a full load: clears the menu cache, reads the group's module rows, resets the ID
        /// map and hidden menus, then per module resets its session and applies its row or disables
        /// its ACL. Load runs only when both Enabled and AclEnabled hold. Menus are then loaded for
        /// each module with access.
        /// </summary>
        internal static List<ModuleItem> DoLoadModules()
        {
            SyncMenu.ClearMenuCache();
            // The rows are keyed by the module type's enum name, matching the lookup further down.
            var dic = SyncModule.Self.GetModules(CurrentUser.GroupID);//get access modules
            DicModuleId.Clear();

            lock (HiddenMenusLock)
            {
                HiddenMenus.Clear();
            }

            SetImages();

            foreach (var module in Modules.Values)
            {
                module.ResetSession();
                DicModuleId[module.ModuleID] = module;
                dic.TryGetValue(module.ModuleType.ToString(), out var rowModule);
                // No row for this module means the current group has no module ACL for it, so
                // AclEnabled is cleared and Load below is skipped.
                if (rowModule == null) // قفل ماژول
                {
                    module.AclEnabled = false;
                }
                else
                {
                    module.WithRow(rowModule);
                }
                if (module.Enabled && module.AclEnabled)
                {
                    module.Load();
                }
            }
            foreach (var m in Modules.Values)
            {
                if (!m.HasAccess)
                    continue;

                try
                {
                    // Each failure is logged and caught per module, so one module's menus failing
                    // does not stop the others from loading.
                    m.LoadMenus();
                }
                catch (Exception ex)
                {
                    log.Error("LoadMenus failed for module {0}: {1}", m.ModuleType, ex.Message, ex);
                }
            }
            // The returned task is discarded, so module loading does not wait for the database
            // sync. The sync reads the menu catalogue on a thread-pool thread after the LoadMenus
            // loop above has filled it.
            _ = SyncMissingMenusToDbAsync();

            return OrderHomeModules(Modules.Values.Where(item => item.HasAccess));
        }

        /// <summary>
        /// A light reload: it neither queries group access nor resets module sessions or the ID
        /// map, and it does not start a database sync. Exceptions from LoadMenus are not caught
        /// here.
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
            return OrderHomeModules(Modules.Values.Where(item => item.HasAccess));
        }
        /// <summary>
        /// Returns null when no module is registered for the type.
        /// </summary>
        public static ModuleItem Module(ModuleType moduleType)
        {
            Modules.TryGetValue(moduleType, out var rs);
            return rs;
        }
        /// <summary>
        /// The parse result is ignored; on failure the lookup uses default(ModuleType).
        /// Enum.TryParse also accepts numeric strings such as "3".
        /// </summary>
        public static ModuleItem Module(string mn)
        {
            Enum.TryParse<ModuleType>(mn, out var module);

            return Module(module);
        }


        /// <summary>
        /// Returns the module itself, the same as Module(ModuleType).
        /// </summary>
        public static ModuleItem ModuleID(ModuleType mod)
        {
            return Module(mod);
        }

        /// <summary>
        /// Returns 0 when the name does not resolve to a registered module.
        /// </summary>
        public static int ModuleID(string m)
        {
            Enum.TryParse<ModuleType>(m, out var mod);
            var module= Module(mod);
            return module==null?0:module.ModuleID;
        }

        /// <summary>
        /// Looks up the map filled by DoLoadModules; the long id is cast to int for the lookup.
        /// </summary>
        public static ModuleItem ModuleByID(long id)
        {
            DicModuleId.TryGetValue((int)id, out ModuleItem item);
            return item;
        }

        /// <summary>
        /// Only a full load checks the schema first; a reload skips both the schema check and the
        /// access query.
        /// </summary>
        public static List<ModuleItem> LoadModules(bool reload=false)
        {
            if(!reload) DoCheckSchema();
            if (reload)
            {
                return ReloadModules();
            }
            else
            {
                return DoLoadModules();
            }
        }

        /// <summary>
        /// Makes the enabled set match the argument in memory and in sys_Module; a null list counts
        /// as empty and disables every registered module. The table and the group ACL rows are then
        /// written in one transaction.
        /// </summary>
        public static void UpdateModules(List<ModuleType> enabledModules)
        {
            const string sql = "select * from sys_Module";
            var dt = Db.QueryReturnTable(sql);
            bool changed = false;

            // New rows continue after the current row count: with 12 rows, inserted modules get
            // ShowOrder 13, 14 and so on.
            var showOrder = dt.Rows.Count + 1;
            var enabledLookup = new HashSet<ModuleType>(enabledModules ?? new List<ModuleType>());
            // remove old data not in new
            foreach (var item in Modules.Values)
            {
                if (enabledLookup.Contains(item.ModuleType))
                    continue;

                item.Enabled = false;
                var row = dt.SelectOne($"ModuleName='{item.ModuleType}'");
                if (row != null && TalriRo.CoreCols.GetBool("Enabled", row, false))
                {
                    row["Enabled"] = false;
                    changed = true;
                }
            }


            // add new data
            foreach (var m in enabledLookup)
            {
                // Enabled types that have no registered module are skipped and get no row.
                var item = Module(m);
                if (item == null)
                    continue;

                item.Enabled = true;
                var row = dt.SelectOne($"ModuleName='{m}'");
                if (row == null) //insert
                {
                    row = dt.NewRow();
                    changed = true;
                    row["ModuleName"] = item.ModuleName;
                    row["Title"] = item.ModuleTitle;
                    row["ShowOrder"] = showOrder;
                    row["SoftType"] = m;
                    row["Enabled"] = true;
                    row["ModuleID"] = item.ModuleID;
                    showOrder++;
                    dt.Rows.Add(row);
                    changed = true;
                }
                else
                {
                    // update
                    row["Enabled"] = true;
                    // Existing rows take the module's RowOrder, and changed is set even when the
                    // row already matched, so the write runs whenever any listed module is
                    // registered.
                    row["ShowOrder"] = item.RowOrder;
                    changed = true;
                }
            }

            if (changed)
            {
                // The callbacks after the work delegate log a failure or a success.
                Db.ExecTran(db =>
                {
                    db.UpdateTable(sql, dt);
                    // Module ACL rows (TargetType 1) of modules that are not enabled are deleted,
                    // then every group gets a row, allowed, for each enabled module it lacks. The
                    // per-group settings of enabled modules are kept.
                    db.ExecNonQuery("delete from sys_GroupAcl where TargetType=1 and TargetID not in (select ModuleID from sys_Module where Enabled=1)");
                    db.ExecNonQuery(@"
 insert into sys_GroupAcl(GroupID,TargetType,TargetID,Allowed)
 select g.GroupID,TargetType=1,TargetID=m.ModuleID,Allowed=m.Enabled
 from sys_Module m, sys_GroupUser g
 where m.Enabled=1 and not exists (select 1 from sys_GroupAcl where GroupID=g.GroupID and TargetType=1 and TargetID=m.ModuleID)");
                },
                ex => log.Error("Update menu failed {0}", ex.Message),
                () => log.Info("Update menus"));
            }
        }

        /// <summary>
        /// Runs its steps only while sys_ModuleMenu lacks the Version column; each ALTER is guarded
        /// by COL_LENGTH, so a rerun after a partial failure adds only the missing columns. It then
        /// fills blank MenuText from the 'Main' captions in sys_I18n and blank FormName from
        /// top-level controls (FormID 0). Errors are logged, not thrown, so loading continues.
        /// </summary>
        public static void DoCheckSchema()
        {
            try
            {
                var exist = Db.IsColumnExists("sys_ModuleMenu", "Version");

                if (!exist)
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
            catch (Exception e)
            {
                log.Error("Error check schema {0}", e.Message);
            }
        }

        public static void HideControl(string form, string control)
        {
            // The control is looked up by name under the form. If it is missing, it is inserted as disabled
            // under the form's ID. If the form is missing too, FormID stays 0 and ModuleID is
            // null. An existing control is updated only where its parent form name matches.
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
            // Both names are sent as typed NVarChar parameters.
            Db.ExecNonQuery(sql, "@Form", SqlDbType.NVarChar, form,
                "@Control", SqlDbType.NVarChar, control);
        }

        /// <summary>
        /// Inserts database rows for catalogue menus whose names are not yet in sys_ModuleMenu. The
        /// name check ignores case. Each missing menu runs in its own batch and transaction, and
        /// the first exception stops the remaining menus and is logged.
        /// </summary>
        public static void SyncMissingMenusToDb()
        {
            try
            {
                var allMenus = GetAllMenus();
                if (allMenus == null || allMenus.Count == 0)
                    return;

                var existingMenus = new HashSet<string>(Db.Query<string>("SELECT MenuName FROM dbo.sys_ModuleMenu WITH(NOLOCK) WHERE ISNULL(MenuName, '') <> ''"), StringComparer.OrdinalIgnoreCase);
                
                var missingMenus = allMenus.Where(m => !string.IsNullOrEmpty(m.Name) && !existingMenus.Contains(m.Name)).ToList();
                if (missingMenus.Count == 0)
                    return;

                // Per menu: finds or inserts its form as a top-level control (FormID 0), then
                // finds the menu or inserts it with ShowOrder one past the module's highest value
                // below 999 (max 7 gives 8, none gives 1); an existing menu only gets blank
                // FormID, FormName or MenuText filled. Captions are added when missing. Groups
                // matching the GroupType bits, ID or name tests get allowed form (TargetType 3)
                // and menu (TargetType 2) rows; when none match, only the lowest GroupID does.
                // XACT_ABORT rolls back the whole batch on error.
                const string sql = @"
SET XACT_ABORT ON;
BEGIN TRANSACTION;
DECLARE @ModuleID BIGINT = @p_ModuleID;
DECLARE @MenuName NVARCHAR(100) = @p_MenuName;
DECLARE @FormName NVARCHAR(100) = @p_FormName;
DECLARE @MenuTitle NVARCHAR(250) = @p_MenuTitle;

-- 1. Upsert sys_ModuleControl (Form)
DECLARE @FormID BIGINT = 0;
SELECT TOP 1 @FormID = ControlID FROM dbo.sys_ModuleControl WHERE ControlName = @FormName;
IF (@FormID = 0 OR @FormID IS NULL)
BEGIN
    INSERT INTO dbo.sys_ModuleControl(ModuleID, FormID, ControlName, Enabled, HasAcl)
    VALUES(@ModuleID, 0, @FormName, 1, 1);
    SET @FormID = SCOPE_IDENTITY();
END

-- 2. Upsert sys_ModuleMenu
DECLARE @MenuID BIGINT = 0;
SELECT TOP 1 @MenuID = MenuID FROM dbo.sys_ModuleMenu WHERE MenuName = @MenuName;
IF (@MenuID = 0 OR @MenuID IS NULL)
BEGIN
    DECLARE @stt INT = 0;
    SELECT @stt = ISNULL(MAX(ShowOrder), 0) FROM dbo.sys_ModuleMenu WHERE ModuleID = @ModuleID AND ShowOrder < 999;
    SET @stt = @stt + 1;

    INSERT INTO dbo.sys_ModuleMenu(ModuleID, OriginModuleID, MenuName, ShowOrder, Enabled, FormID, MenuText, FormName, Version)
    VALUES(@ModuleID, @ModuleID, @MenuName, @stt, 1, @FormID, @MenuTitle, @FormName, 1);

    SET @MenuID = SCOPE_IDENTITY();
END
ELSE
BEGIN
    UPDATE dbo.sys_ModuleMenu
    SET FormID = CASE WHEN ISNULL(FormID, 0) = 0 THEN @FormID ELSE FormID END,
        FormName = CASE WHEN ISNULL(FormName, '') = '' THEN @FormName ELSE FormName END,
        MenuText = CASE WHEN ISNULL(MenuText, '') = '' THEN @MenuTitle ELSE MenuText END
    WHERE MenuID = @MenuID;
END

-- 3. Upsert sys_I18n
IF NOT EXISTS (SELECT TOP 1 1 FROM dbo.sys_I18n WHERE I18nForm = N'Main' AND I18nCode = @MenuName)
BEGIN
    INSERT INTO dbo.sys_I18n(I18nForm, I18nCode, I18nCaption, I18nCaption2)
    VALUES(N'Main', @MenuName, @MenuTitle, @MenuTitle);
END

IF NOT EXISTS (SELECT TOP 1 1 FROM dbo.sys_I18n WHERE I18nForm = @FormName AND I18nCode = @FormName)
BEGIN
    INSERT INTO dbo.sys_I18n(I18nForm, I18nCode, I18nCaption, I18nCaption2)
    VALUES(@FormName, @FormName, @MenuTitle, @MenuTitle);
END

DECLARE @AdminGroupCount INT = 0;
SELECT @AdminGroupCount = COUNT(1) 
FROM dbo.sys_GroupUser 
WHERE (ISNULL(GroupType, 0) & 2 = 2) 
   OR (ISNULL(GroupType, 0) & 1 = 1) 
   OR GroupID = 10 
   OR LOWER(GroupName) LIKE '%admin%';

-- 4. Upsert sys_GroupAcl for Form (TargetType = 3) for System Admin
INSERT INTO dbo.sys_GroupAcl(GroupID, TargetType, TargetID, Allowed)
SELECT g.GroupID, 3, @FormID, 1
FROM dbo.sys_GroupUser g
WHERE (
    (ISNULL(g.GroupType, 0) & 2 = 2)
    OR (ISNULL(g.GroupType, 0) & 1 = 1)
    OR g.GroupID = 10
    OR LOWER(g.GroupName) LIKE '%admin%'
    OR (@AdminGroupCount = 0 AND g.GroupID = (SELECT TOP 1 GroupID FROM dbo.sys_GroupUser ORDER BY GroupID))
)
AND NOT EXISTS (
    SELECT 1 FROM dbo.sys_GroupAcl 
    WHERE TargetType = 3 AND TargetID = @FormID AND GroupID = g.GroupID
);

-- 5. Upsert sys_GroupAcl for Menu (TargetType = 2) for System Admin
INSERT INTO dbo.sys_GroupAcl(GroupID, TargetType, TargetID, Allowed)
SELECT g.GroupID, 2, @MenuID, 1
FROM dbo.sys_GroupUser g
WHERE (
    (ISNULL(g.GroupType, 0) & 2 = 2)
    OR (ISNULL(g.GroupType, 0) & 1 = 1)
    OR g.GroupID = 10
    OR LOWER(g.GroupName) LIKE '%admin%'
    OR (@AdminGroupCount = 0 AND g.GroupID = (SELECT TOP 1 GroupID FROM dbo.sys_GroupUser ORDER BY GroupID))
)
AND NOT EXISTS (
    SELECT 1 FROM dbo.sys_GroupAcl
    WHERE TargetType = 2 AND TargetID = @MenuID AND GroupID = g.GroupID
);
COMMIT TRANSACTION;
";
                // The title falls back in turn to the I18n caption of the menu name, the caption
                // of the form, then the menu name itself: a menu "mnuX" with no title and no
                // captions is stored with title "mnuX".
                foreach (var m in missingMenus)
                {
                    var title = m.Title;
                    if (string.IsNullOrEmpty(title))
                    {
                        title = I18n.Get(m.Name, "");
                    }
                    if (string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(m.Form))
                    {
                        title = I18n.Get(m.Form, "");
                    }
                    if (string.IsNullOrEmpty(title))
                    {
                        title = m.Name;
                    }

                    // A menu without a form uses its own name as the form name.
                    var formName = !string.IsNullOrEmpty(m.Form) ? m.Form : m.Name;
                    // The module ID sent is the ModuleType enum value cast to int, not
                    // ModuleItem.ModuleID.
                    var moduleId = (int)m.Module;

                    Db.ExecNonQuery(sql,
                        "@p_ModuleID", SqlDbType.BigInt, moduleId,
                        "@p_MenuName", SqlDbType.NVarChar, m.Name,
                        "@p_FormName", SqlDbType.NVarChar, formName,
                        "@p_MenuTitle", SqlDbType.NVarChar, title);

                    log.Info("Auto-upserted menu: {0} ({1}) in module {2} (ID={3})", m.Name, title, m.Module, moduleId);
                }
            }
            catch (Exception ex)
            {
                log.Error("SyncMissingMenusToDb failed: {0}", ex.Message, ex);
            }
        }

        /// <summary>
        /// CompareExchange moves the flag from 0 to 1; if it was already 1, a sync is running and a
        /// completed task is returned without starting another. The finally block clears the flag
        /// even when the sync throws.
        /// </summary>
        public static Task SyncMissingMenusToDbAsync()
        {
            if (Interlocked.CompareExchange(ref syncMissingMenusRunning, 1, 0) != 0)
                return Task.CompletedTask;

            return Task.Run(() =>
            {
                try
                {
                    SyncMissingMenusToDb();
                }
                finally
                {
                    Interlocked.Exchange(ref syncMissingMenusRunning, 0);
                }
            });
        }

        /// <summary>
        /// Deletes top-level controls whose names start with the listed prefixes, runs the menu
        /// sync synchronously, then updates FormID in sys_ModuleMenu from the catalogue and adds
        /// rows for catalogue menus still missing. Only the changed rows are written back.
        /// </summary>
        public static void CheckMenuAndForm()
        {
            var sql = @"
delete from sys_ModuleControl where FormID=0 and 
(ControlName   like 'txt%' or controlname like 'btn%' or controlname like 'cbo%' or controlname like 'dtp%'
or controlname like 'tls%' or controlname like 'lbl%'or controlname like 'chk%')";
            Db.ExecNonQuery(sql);
            SyncMissingMenusToDb();
            var sqlMenu = "select * from sys_ModuleMenu";
            var dtMenu = Db.QueryReturnTable(sqlMenu);
            foreach (DataRow r in dtMenu.Rows)
            {
                var m = TalriRo.CoreCols.GetString("MenuName", r);
                var f = TalriRo.CoreCols.GetLong("FormID", r);
                var newMenu = GetMenu(m);
                // Rows whose menu is not in the catalogue get MenuInfo.Empty here and are left
                // unchanged.
                if (!newMenu.IsEmpty && newMenu.FormID != f)
                {
                    r["FormID"] = newMenu.FormID;
                }
            }
            foreach (var menu in GetAllMenus())
            {
                var r = dtMenu.SelectOne("MenuName='" + menu.Name + "'");
                if (r == null)
                {
                    r = dtMenu.NewRow();
                    dtMenu.Rows.Add(r);
                    r["ModuleID"] = (int)menu.Module;
                    r["OriginModuleID"] = (int)menu.Module;
                    r["MenuName"] = menu.Name;
                    r["ShowOrder"] = menu.Order;
                    r["Enabled"] = menu.Enabled;
                    r["FormID"] = menu.FormID;
                    r["MenuText"] = menu.Title;
                    r["FormName"] = menu.Form;
                    r["Version"] = 1;
                }
            }
            // GetChanges returns null when no row was added or modified, so nothing is written
            // then.
            var menus = dtMenu.GetChanges();
            if (menus != null)
            {

                Db.QueryUpdateTable(sqlMenu, menus);
                log.Info("Updated menu form {0}", menus.Rows.Count);
            }
        }

        /// <summary>
        /// Each dictionary entry maps a menu name to a top-level form control name. Missing menus
        /// get a row with ShowOrder 999 and Enabled 1; every listed menu then gets the given module
        /// as ModuleID and OriginModuleID, and FormID from the form name, or 0 when no such form
        /// exists.
        /// </summary>
        public static void UpdateMenu(ModuleType mod, IDictionary<string, string> dicMenu)
        {
            var intModule = (int)mod;
            // ToDictionary throws if two distinct top-level controls share a name, since the pairs
            // are distinct but the names are not.
            var d = Db.Query<IDNameItem>(@"select distinct ID=ControlID,Name=ControlName
from sys_ModuleControl where FormID=0").ToList().ToDictionary(k => k.Name, v => v.ID);
            var sql = "SELECT * FROM sys_ModuleMenu";
            var dt = Db.QueryReturnTable(sql);
            foreach (var item in dicMenu)
            {
                var menuName = item.Key;
                var dr = dt.SelectOne("MenuName='" + menuName + "'");
                if (dr == null)
                {
                    dr = dt.NewRow();
                    dt.Rows.Add(dr);
                    dr["MenuName"] = menuName;
                    dr["ShowOrder"] = 999;
                    dr["Enabled"] = 1;
                }
                dr["ModuleID"] = intModule;
                dr["OriginModuleID"] = intModule;
                dr["FormID"] = d.ContainsKey(item.Value) ? d[item.Value] : 0L;
            }
            Db.QueryUpdateTable(sql, dt);
        }
    }
}
