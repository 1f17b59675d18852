/*
 * Reads and writes group permissions stored in sys_GroupAcl, where each row links a group to a
 * target by TargetType (1 module, 2 menu, 3 form control, 4 grid column) and holds an Allowed
 * value. Public methods either run a single query through Db or open a transaction with
 * Db.ExecTran and pass the DbExecutor to private helpers. A menu save, its control cleanup and its
 * control sync therefore commit or roll back together. Module and menu rows hold 0 or 1, while
 * control and grid-column rows use bit 1 for visible and bit 2 for enabled, and a missing row
 * reads as 3. Before control permissions for a form are written, label, panel, group and
 * flow-panel controls are stripped out of the ACL data.
 */
using WelteRex;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using static NLog.LogManager;

namespace TalriRo.HeThong
{
    public static class GroupAclData
    {

        private const string SqlSaveMenusAllowed = @"
DECLARE @x XML = CAST(@Xml AS XML);

DECLARE @menus TABLE (MenuID BIGINT PRIMARY KEY, FormName NVARCHAR(255) NULL);
INSERT INTO @menus (MenuID, FormName)
SELECT t.MenuID, MAX(t.FormName)
FROM (
    SELECT MenuID = n.value('@id', 'bigint'), FormName = NULLIF(n.value('@f', 'nvarchar(255)'), '')
    FROM @x.nodes('/r/m') AS x(n)
) t
GROUP BY t.MenuID;

UPDATE ga SET Allowed = @Allowed
FROM sys_GroupAcl ga
  INNER JOIN @menus m ON ga.TargetType = 2 AND ga.GroupID = @GroupID AND ga.TargetID = m.MenuID;

INSERT INTO sys_GroupAcl (GroupID, TargetType, TargetID, Allowed)
SELECT @GroupID, 2, m.MenuID, @Allowed
FROM @menus m
WHERE NOT EXISTS (SELECT 1 FROM sys_GroupAcl ga WHERE ga.TargetType = 2 AND ga.GroupID = @GroupID AND ga.TargetID = m.MenuID);

-- Một form có thể gắn nhiều menu: lấy danh sách FormID theo FormName (IN, mỗi form một lần)
DECLARE @forms TABLE (FormID BIGINT PRIMARY KEY);
INSERT INTO @forms (FormID)
SELECT DISTINCT mm.FormID
FROM sys_ModuleMenu mm WITH(NOLOCK)
WHERE mm.FormID IS NOT NULL
  AND mm.FormName IN (SELECT FormName FROM @menus WHERE FormName IS NOT NULL);

DECLARE @ids TABLE (ControlID BIGINT PRIMARY KEY, HasExt BIT);
INSERT INTO @ids (ControlID, HasExt)
SELECT DISTINCT c.ControlID,
       HasExt = CASE WHEN EXISTS (SELECT 1 FROM sys_ModuleControlExt e WHERE e.ControlID = c.ControlID) THEN 1 ELSE 0 END
FROM sys_ModuleControl c
WHERE c.FormID IN (SELECT FormID FROM @forms)
  AND (c.ControlName LIKE 'lbl%' OR c.ControlName LIKE 'pnl%' OR c.ControlName LIKE 'grp%' OR c.ControlName LIKE 'flp%');

DELETE ga FROM sys_GroupAcl ga INNER JOIN @ids i ON ga.TargetType = 3 AND ga.TargetID = i.ControlID;
DELETE c FROM sys_ModuleControl c INNER JOIN @ids i ON c.ControlID = i.ControlID WHERE i.HasExt = 0;
UPDATE c SET HasAcl = 0 FROM sys_ModuleControl c INNER JOIN @ids i ON c.ControlID = i.ControlID WHERE i.HasExt = 1 AND c.HasAcl = 1;

IF @SyncControls = 1
BEGIN
    INSERT INTO sys_GroupAcl (GroupID, TargetType, TargetID, Allowed)
    SELECT @GroupID, 3, c.ControlID, 3
    FROM sys_ModuleControl c WITH(NOLOCK)
    WHERE c.FormID IN (SELECT FormID FROM @forms) AND c.HasAcl = 1
      AND NOT EXISTS (SELECT 1 FROM sys_GroupAcl ga WHERE ga.GroupID = @GroupID AND ga.TargetType = 3 AND ga.TargetID = c.ControlID);

    UPDATE ga SET Allowed = @CtlAllowed
    FROM sys_GroupAcl ga
      INNER JOIN sys_ModuleControl c ON ga.TargetType = 3 AND ga.TargetID = c.ControlID
    WHERE c.FormID IN (SELECT FormID FROM @forms) AND c.HasAcl = 1 AND ga.GroupID = @GroupID;
END";

        /// <summary>
        /// Bit 1 of GroupType gives IsSystem as 0 or 1, and Type checks bit 2 before bit 4. So
        /// GroupType 6 reads 'Admin', and GroupType 5 reads IsSystem 1 and 'User'. Sorting by the
        /// raw GroupType keeps roles with the same flags together.
        /// </summary>
        public static DataTable GetRoles()
        {
            return Db.QueryReturnTable(@"
SELECT GroupID, GroupName, GroupType, IsSystem = GroupType & 1,
       Type = CASE WHEN GroupType & 2 = 2 THEN 'Admin' WHEN GroupType & 4 = 4 THEN 'User' ELSE '' END
FROM sys_GroupUser WITH(NOLOCK)
ORDER BY GroupType, GroupName");
        }

        /// <summary>
        /// Counts the users whose GroupID matches, passing 0 to ToLong as the fallback value.
        /// </summary>
        public static long GetUserCountByGroup(long groupId)
        {
            return Db
                .QueryScalar("SELECT COUNT(*) FROM sys_User WITH(NOLOCK) WHERE GroupID = @GroupID", "@GroupID", SqlDbType.BigInt, groupId)
                .ToLong(0);
        }

        /// <summary>
        /// Inserts the role and, optionally, clones every ACL row of copyFromGroupId into it, all
        /// in one transaction so a failed copy leaves no half-built role. GroupNameE gets the same
        /// text as GroupName. Returns 0 when no GroupID could be read back. The copy is skipped in
        /// that case and also when copyFromGroupId is 0 or less.
        /// </summary>
        public static long CreateRole(string roleName, int groupType, long copyFromGroupId = 0)
        {
            long newGroupId = 0;

            Db.ExecTran(
                db =>
                {
                    // TOP 0 returns an empty table with the sys_GroupUser schema, so a new row can
                    // be filled in and saved through UpdateTable.
                    var dtGroup = db.FetchTable("SELECT TOP 0 * FROM sys_GroupUser");
                    var r = dtGroup.NewRow();
                    dtGroup.Rows.Add(r);

                    r["GroupName"] = roleName;
                    r["GroupNameE"] = roleName;
                    r["GroupType"] = groupType;

                    db.UpdateTable("SELECT * FROM sys_GroupUser", dtGroup);

                    // Lấy GroupID vừa tạo
                    var dtNew = db.FetchTable("SELECT TOP 1 GroupID FROM sys_GroupUser WITH(NOLOCK) ORDER BY GroupID DESC");
                    // The new id is taken as the largest GroupID in the table, read inside the
                    // same transaction right after the insert.
                    if (dtNew.Rows.Count > 0)
                        newGroupId = CoreCols.GetLong("GroupID", dtNew.Rows[0]);

                    // Copy quyền từ nhóm mẫu nếu có
                    if (newGroupId > 0 && copyFromGroupId > 0)
                    {
                        // Rows are copied as they are: TargetType, TargetID and Allowed are kept
                        // and only GroupID changes.
                        db.ExecNonQuery(@"
INSERT INTO sys_GroupAcl(GroupID, TargetType, TargetID, Allowed)
SELECT GroupID = @NewGroup, TargetType, TargetID, Allowed
FROM sys_GroupAcl WITH(NOLOCK)
WHERE GroupID = @FromGroup",
                            "@NewGroup", SqlDbType.BigInt, newGroupId,
                            "@FromGroup", SqlDbType.BigInt, copyFromGroupId
                        );
                    }
                }
            );

            return newGroupId;
        }


        static readonly NLog.Logger log = GetCurrentClassLogger();

        /// <summary>
        /// Changes only GroupName and GroupType; GroupNameE, set by CreateRole, is left as it was.
        /// </summary>
        public static void UpdateRole(long groupId, string roleName, int groupType)
        {
            Db.ExecNonQuery(
                "UPDATE sys_GroupUser SET GroupName = @Name, GroupType = @Type WHERE GroupID = @GroupID",
                "@Name", SqlDbType.NVarChar, roleName,
                "@GroupID", SqlDbType.BigInt, groupId,
                "@Type", SqlDbType.Int, groupType
            );
        }

        /// <summary>
        /// ACL rows are deleted first and the group row second, in one transaction; onError and
        /// onSuccess are handed to ExecTran. Rows in sys_User that point to the group are not
        /// changed here.
        /// </summary>
        public static void DeleteRole(long groupId, Action<Exception> onError, Action onSuccess)
        {
            Db.ExecTran(
                db =>
                {
                    db.ExecNonQuery("DELETE FROM sys_GroupAcl WHERE GroupID = @GroupID", "@GroupID", SqlDbType.BigInt, groupId);
                    db.ExecNonQuery("DELETE FROM sys_GroupUser WHERE GroupID = @GroupID", "@GroupID", SqlDbType.BigInt, groupId);
                },
                onError,
                onSuccess
            );
        }

        /// <summary>
        /// Returns true only when a module row (TargetType 1) exists and its Allowed is exactly 1.
        /// No row, or any other value, gives false; GetInt is given 0 as its fallback.
        /// </summary>
        public static bool GetModuleAllowed(long groupId, long moduleId)
        {
            var dt = Db.QueryReturnTable(@"
SELECT a.Allowed
FROM sys_GroupAcl a WITH(NOLOCK)
WHERE a.GroupID = @GroupID AND a.TargetType = 1 AND a.TargetID = @ModuleID",
                "@GroupID", SqlDbType.BigInt, groupId,
                "@ModuleID", SqlDbType.BigInt, moduleId
            );

            return dt.Rows.Count > 0 && 1.Equals(CoreCols.GetInt("Allowed", dt.Rows[0], 0));
        }

        /// <summary>
        /// Writes the module row and, when menuIds is given, puts the same 0 or 1 value on each
        /// listed menu, all in one transaction. Passing null leaves menu rows as they are, and an
        /// empty list changes no menu rows.
        /// </summary>
        public static void SaveModuleAllowed(long groupId, long moduleId, bool allowed, IEnumerable<long> menuIds = null)
        {
            int allowVal = allowed ? 1 : 0;
            Db.ExecTran(
                db =>
                {
                    // 1. Lưu Module
                    var dtModuleAcl = db.FetchTable(@"
SELECT * FROM sys_GroupAcl WITH(NOLOCK)
WHERE TargetType = 1 AND GroupID = @GroupID AND TargetID = @ModuleID",
                        "@GroupID", SqlDbType.BigInt, groupId,
                        "@ModuleID", SqlDbType.BigInt, moduleId
                    );
                    // Upsert through the DataTable: when no row exists a blank one is added, and
                    // every key column is set either way so a new row is complete.
                    if (!(dtModuleAcl.Rows.Count > 0)) dtModuleAcl.Rows.Add(dtModuleAcl.NewRow());
                    var moduleRow = dtModuleAcl.Rows[0];
                    moduleRow["GroupID"] = groupId;
                    moduleRow["TargetType"] = 1;
                    moduleRow["TargetID"] = moduleId;
                    moduleRow["Allowed"] = allowVal;

                    db.UpdateTable("SELECT * FROM sys_GroupAcl WITH(NOLOCK)", dtModuleAcl);

                    // 2. Lưu Menus
                    if (menuIds != null)
                    {

                        // Loads this group's existing menu rows that belong to this module. The
                        // WHERE on m.ModuleID drops ACL rows with no matching menu, so the LEFT
                        // JOIN acts as an inner join.
                        var dtMenus = db.FetchTable(@"
SELECT a.* FROM sys_GroupAcl a WITH(NOLOCK)
LEFT JOIN sys_ModuleMenu m WITH(NOLOCK) ON m.MenuID = a.TargetID AND a.TargetType = 2 AND a.GroupID = @GroupID 
WHERE a.GroupID = @GroupID AND a.TargetType = 2 AND m.ModuleID = @ModuleID",
                            "@GroupID", SqlDbType.BigInt, groupId,
                            "@ModuleID", SqlDbType.BigInt, moduleId
                        );

                        foreach (var rMenu in menuIds)
                        {
                            // A menu id with no row loaded above gets a new row, and an existing
                            // one only has Allowed changed. Example: menuIds {10, 11} with only 10
                            // on file updates 10 and adds 11.
                            var findMenu = DataUtil.SelectOne(dtMenus, $"TargetID={rMenu}");
                            if (findMenu == null)
                            {
                                findMenu = dtMenus.NewRow();
                                findMenu["GroupID"] = groupId;
                                findMenu["TargetType"] = 2;
                                findMenu["TargetID"] = rMenu;
                                findMenu["Allowed"] = allowVal;
                                dtMenus.Rows.Add(findMenu);
                            }
                            else
                            {
                                findMenu["Allowed"] = allowVal;
                            }
                        }

                        db.UpdateTable("SELECT * FROM sys_GroupAcl", dtMenus);
                    }
                }
            );
        }

        /// <summary>
        /// The caption falls back from the menu's caption in form 'Main', to the form's own
        /// caption, to FormName, with CR+LF removed. Allowed is 0 and AclID is NULL for menus with
        /// no ACL row for the group. Disabled menus are left out, and rows are sorted by the final
        /// caption.
        /// </summary>
        public static DataTable GetMenusByModule(long groupId, long moduleId)
        {
            return Db.QueryReturnTable(@"
SELECT Position = '',
       Caption = ISNULL(REPLACE(ISNULL(lm.I18nCaption, l.I18nCaption), CHAR(13) + CHAR(10), ''), m.FormName),
       m.MenuName,
       ControlName = m.FormName,
       ID = m.FormID,
       m.MenuID,
       Allowed = CONVERT(bit, ISNULL(a.Allowed, 0)),
       a.AclID,
       m.ModuleID,
       m.OriginModuleID,
       m.ShowOrder,
       m.Enabled,
       m.FormID,
       m.MenuText,
       m.FormName,
       m.Version
FROM sys_ModuleMenu m WITH(NOLOCK)
  LEFT JOIN sys_I18n l WITH(NOLOCK) ON m.FormName = l.I18nCode AND m.FormName = l.I18nForm
  LEFT JOIN sys_I18n lm WITH(NOLOCK) ON m.MenuName = lm.I18nCode AND lm.I18nForm = 'Main'
  LEFT JOIN sys_GroupAcl a WITH(NOLOCK) ON m.MenuID = a.TargetID AND a.TargetType = 2 AND a.GroupID = @GroupID
WHERE m.ModuleID = @ModuleID AND m.Enabled = 1
ORDER BY Caption",
                "@GroupID", SqlDbType.BigInt, groupId,
                "@ModuleID", SqlDbType.BigInt, moduleId
            );
        }

        /// <summary>
        /// Saves a single menu in its own transaction; SaveMenuAllowed performs the steps.
        /// </summary>
        public static void SaveFormView(long groupId, long menuId, string formName, bool enabled, bool syncControls = true)
        {
            Db.ExecTran(
                db =>
                {
                    SaveMenuAllowed(db, groupId, menuId, formName, enabled, syncControls);
                }
            );
        }

        public static void SaveMenusAllowed(long groupId, IEnumerable<KeyValuePair<long, string>> menus, bool enabled, bool syncControls = true)
        {
            // Null input counts as empty and ids of 0 or less are dropped. With nothing left, the
            // method returns before touching the database.
            var list = (menus ?? Enumerable.Empty<KeyValuePair<long, string>>()).Where(m => m.Key > 0).ToList();
            if (list.Count == 0) return;

            // Produces, for example, <r><m id="5" f="frmOrder"/><m id="6" f=""/></r>. A null form
            // name becomes an empty f, which the SQL turns into NULL. XElement escapes the
            // attribute text, and DisableFormatting keeps the XML on one line.
            var xml = new XElement("r",
                list.Select(m => new XElement("m", new XAttribute("id", m.Key), new XAttribute("f", m.Value ?? string.Empty)))
            ).ToString(SaveOptions.DisableFormatting);

            Db.ExecTran(
                db =>
                {
                    // Menus get 1 or 0, and synced controls get 3 (visible and enabled) or 0.
                    db.ExecNonQuery(SqlSaveMenusAllowed,
                        "@Xml", SqlDbType.NVarChar, xml,
                        "@GroupID", SqlDbType.BigInt, groupId,
                        "@Allowed", SqlDbType.Int, enabled ? 1 : 0,
                        "@CtlAllowed", SqlDbType.Int, enabled ? 3 : 0,
                        "@SyncControls", SqlDbType.Int, syncControls ? 1 : 0
                    );
                }
            );
        }

        /// <summary>
        /// Upserts one menu row. If a form name is given, it then cleans that form's non-ACL
        /// controls and, when syncControls is true, makes every HasAcl control on forms with that
        /// name follow the menu: 3 when enabled and 0 otherwise. An empty formName stops after the
        /// menu row.
        /// </summary>
        static void SaveMenuAllowed(DbExecutor db, long groupId, long menuId, string formName, bool enabled, bool syncControls)
        {
            db.ExecNonQuery(@"
IF EXISTS (SELECT 1 FROM sys_GroupAcl WHERE TargetType = 2 AND GroupID = @GroupID AND TargetID = @TargetID)
    UPDATE sys_GroupAcl SET Allowed = @Allowed WHERE TargetType = 2 AND GroupID = @GroupID AND TargetID = @TargetID
ELSE
    INSERT INTO sys_GroupAcl(GroupID, TargetType, TargetID, Allowed) VALUES(@GroupID, 2, @TargetID, @Allowed)",
                "@GroupID", SqlDbType.BigInt, groupId,
                "@TargetID", SqlDbType.BigInt, menuId,
                "@Allowed", SqlDbType.Int, enabled ? 1 : 0
            );

            if (string.IsNullOrEmpty(formName))
                return;

            // Runs before the sync so that controls it clears (row deleted or HasAcl set to 0)
            // fall outside the HasAcl = 1 filter below.
            CleanupNonAclControls(db, formName);

            if (!syncControls)
                return;

            // Adds a row seeded at 3 for each HasAcl control that has none for this group. The
            // UPDATE below then overwrites Allowed on all of these controls.
            db.ExecNonQuery(@"
INSERT INTO sys_GroupAcl(GroupID, TargetType, TargetID, Allowed)
SELECT GroupID = @GroupID, TargetType = 3, TargetID = c.ControlID, Allowed = 3
FROM sys_ModuleControl c WITH(NOLOCK)
WHERE c.FormID IN (SELECT FormID FROM sys_ModuleMenu WITH(NOLOCK) WHERE FormName = @FormName) AND c.HasAcl = 1
  AND NOT EXISTS (
      SELECT 1 FROM sys_GroupAcl WITH(NOLOCK)
      WHERE GroupID = @GroupID AND TargetType = 3 AND TargetID = c.ControlID
  )",
                "@FormName", SqlDbType.NVarChar, formName,
                "@GroupID", SqlDbType.BigInt, groupId
            );

            // Several menus can share one FormName, so a control can match more than once; each
            // match writes the same value, so the result is the same.
            db.ExecNonQuery(@"
UPDATE ga
SET Allowed = @Allowed
FROM sys_GroupAcl ga
  INNER JOIN sys_ModuleControl c ON ga.TargetType = 3 AND ga.TargetID = c.ControlID
  INNER JOIN sys_ModuleMenu m ON c.FormID = m.FormID
WHERE m.FormName = @FormName AND c.HasAcl = 1 AND ga.GroupID = @GroupID",
                "@FormName", SqlDbType.NVarChar, formName,
                "@GroupID", SqlDbType.BigInt, groupId,
                "@Allowed", SqlDbType.Int, enabled ? 3 : 0
            );
        }

        /// <summary>
        /// Upserts the caption in sys_I18n under form 'Main', keyed by menu name, which is the
        /// first caption source in GetMenusByModule. This runs as a single table save with no
        /// transaction.
        /// </summary>
        public static void SaveFormText(string menuName, string newTitle)
        {
            // 1. Lấy bản ghi I18n 
            var dt = Db.QueryReturnTable(
                "SELECT * FROM sys_I18n WITH(NOLOCK) WHERE I18nForm = 'Main' AND I18nCode = @Menu",
                "@Menu", SqlDbType.NVarChar, menuName
            );
            if (!(dt.Rows.Count > 0))
                dt.Rows.Add(dt.NewRow());

            var r = dt.Rows[0];
            r["I18nForm"] = "Main";
            r["I18nCode"] = menuName;
            r["I18nCaption"] = newTitle;

            // 2. Lưu 
            Db.QueryUpdateTable($"SELECT * FROM sys_I18n", dt);
        }

        /// <summary>
        /// type selects the controls: 0 gives buttons (btn, tls), 1 gives input controls by prefix,
        /// 2 gives both, and any other value returns no rows. Only HasAcl controls are listed,
        /// buttons first and then by name. A missing ACL row reads as 3, so Visible and Enabled
        /// both show true; Allowed 1 shows Visible true and Enabled false.
        /// </summary>
        public static DataTable GetFormControls(long groupId, string menuName, int type)
        {
            return Db.QueryReturnTable(@"
WITH menu AS (
    SELECT DISTINCT FormID, FormName FROM sys_ModuleMenu WHERE MenuName = @MenuName
),
formControls AS (
    SELECT * FROM sys_ModuleControl 
    WHERE FormID IN (SELECT FormID FROM sys_ModuleMenu WHERE MenuName = @MenuName)
)
SELECT c.ControlName,
       Caption = ISNULL(l.I18nCaption, c.ControlName),
       ID = c.ControlID,
       a.AclID,
       Visible = CONVERT(bit, CASE WHEN ISNULL(a.Allowed, 3) & 1 = 1 THEN 1 ELSE 0 END),
       Enabled = CONVERT(bit, CASE WHEN ISNULL(a.Allowed, 3) & 2 = 2 THEN 1 ELSE 0 END)
FROM formControls c WITH(NOLOCK)
  LEFT JOIN menu m ON c.FormID = m.FormID
  LEFT JOIN sys_I18n l WITH(NOLOCK) ON c.ControlName = l.I18nCode AND l.I18nForm = m.FormName
  LEFT JOIN sys_GroupAcl a WITH(NOLOCK) ON c.ControlID = a.TargetID AND a.TargetType = 3 AND a.GroupID = @GroupID
  CROSS APPLY (SELECT
       IsButton = CASE WHEN c.ControlName LIKE 'btn%' OR c.ControlName LIKE 'tls%' THEN 1 ELSE 0 END,
       -- Chỉ các control nhập liệu được (không lấy label, panel, groupbox, flow panel...)
       IsInput = CASE WHEN c.ControlName LIKE 'txt%' OR c.ControlName LIKE 'cbo%' OR c.ControlName LIKE 'cmb%'
                        OR c.ControlName LIKE 'dtp%' OR c.ControlName LIKE 'dte%' OR c.ControlName LIKE 'date%'
                        OR c.ControlName LIKE 'num%' OR c.ControlName LIKE 'chk%' OR c.ControlName LIKE 'tog%'
                        OR c.ControlName LIKE 'rdo%' OR c.ControlName LIKE 'opt%' OR c.ControlName LIKE 'dd%'
                      THEN 1 ELSE 0 END) k
WHERE c.HasAcl = 1
  AND ((@type IN (0, 2) AND k.IsButton = 1) OR (@type IN (1, 2) AND k.IsInput = 1))
ORDER BY k.IsButton DESC, c.ControlName",
                "@GroupID", SqlDbType.BigInt, groupId,
                "@MenuName", SqlDbType.NVarChar, menuName,
                "@type", SqlDbType.Int, type
            );
        }

        /// <summary>
        /// Applies one visible/enabled pair to every named control: visible true with enabled false
        /// gives 1, and both true give 3. Cleanup runs once before the loop, and the whole set
        /// commits or rolls back together.
        /// </summary>
        public static void SaveFormControls(long groupId, string formName, IEnumerable<string> controlNames, bool visible, bool enabled)
        {
            int allowed = (visible ? 1 : 0) + (enabled ? 2 : 0);
            Db.ExecTran(
                db =>
                {
                    CleanupNonAclControls(db, formName);

                    foreach (var controlName in controlNames)
                    {
                        SaveFormControl(db, groupId, formName, controlName, allowed);
                    }
                }
            );
        }

        /// <summary>
        /// Per-control overload: Item1 is visible and Item2 is enabled. Pairs with an empty name or
        /// a null value are dropped. If none are left, or formName is empty, nothing is written.
        /// </summary>
        public static void SaveFormControls(long groupId, string formName, IEnumerable<KeyValuePair<string, Tuple<bool, bool>>> controls)
        {
            var list = (controls ?? Enumerable.Empty<KeyValuePair<string, Tuple<bool, bool>>>())
                .Where(c => !string.IsNullOrEmpty(c.Key) && c.Value != null).ToList();
            if (list.Count == 0 || string.IsNullOrEmpty(formName)) return;
            Db.ExecTran(db =>
            {
                CleanupNonAclControls(db, formName);
                foreach (var c in list)
                {
                    int allowed = (c.Value.Item1 ? 1 : 0) + (c.Value.Item2 ? 2 : 0);
                    SaveFormControl(db, groupId, formName, c.Key, allowed);
                }
            });
        }

        /// <summary>
        /// Targets controls named lbl, pnl, grp or flp on any form whose menu has this FormName.
        /// Their control ACL rows are deleted for every group, not only one. The control row itself
        /// is deleted unless sys_ModuleControlExt has a row for it; in that case HasAcl is set to 0
        /// so it drops out of the ACL lists. An empty name does nothing.
        /// </summary>
        static void CleanupNonAclControls(DbExecutor db, string formName)
        {
            if (string.IsNullOrEmpty(formName)) return;
            db.ExecNonQuery(@"
DECLARE @ids TABLE (ControlID BIGINT PRIMARY KEY, HasExt BIT);
INSERT INTO @ids (ControlID, HasExt)
SELECT DISTINCT c.ControlID,
       HasExt = CASE WHEN EXISTS (SELECT 1 FROM sys_ModuleControlExt e WHERE e.ControlID = c.ControlID) THEN 1 ELSE 0 END
FROM sys_ModuleControl c
  INNER JOIN sys_ModuleMenu m ON c.FormID = m.FormID
WHERE m.FormName = @FormName
  AND (c.ControlName LIKE 'lbl%' OR c.ControlName LIKE 'pnl%' OR c.ControlName LIKE 'grp%' OR c.ControlName LIKE 'flp%');

DELETE ga FROM sys_GroupAcl ga INNER JOIN @ids i ON ga.TargetType = 3 AND ga.TargetID = i.ControlID;
DELETE c FROM sys_ModuleControl c INNER JOIN @ids i ON c.ControlID = i.ControlID WHERE i.HasExt = 0;
UPDATE c SET HasAcl = 0 FROM sys_ModuleControl c INNER JOIN @ids i ON c.ControlID = i.ControlID WHERE i.HasExt = 1 AND c.HasAcl = 1;",
                "@FormName", SqlDbType.NVarChar, formName
            );
        }

        /// <summary>
        /// Saves a single control: cleanup first, then the same write the list overloads use, all
        /// in one transaction.
        /// </summary>
        public static void SaveFormControl(long groupId, string formName, string controlName, bool visible, bool enabled)
        {
            int allowed = (visible ? 1 : 0) + (enabled ? 2 : 0);
            Db.ExecTran(
                db =>
                {
                    CleanupNonAclControls(db, formName);
                    SaveFormControl(db, groupId, formName, controlName, allowed);
                }
            );
        }

        /// <summary>
        /// Batch insert/update: MenuID (bigint) lưu với TargetType = 2, ControlID (bigint) lưu với TargetType = 3
        /// dtMenus có MenuID, Allowed (true/false)
        /// dtControls có ID, Visible, Enabled (true/false)
        /// </summary>
        public static void SaveBatchAcl(long groupId, DataTable dtMenus, DataTable dtControls)
        {
            // Upserts rows directly by id, with no cleanup or form-based sync, so only the listed
            // menus and controls change. Either table may be null to skip it, and rows whose id is
            // 0 or less are ignored. A control with Visible true and Enabled false is saved as 1.
            Db.ExecTran(db =>
            {
                // 1. Batch Menus
                if (dtMenus != null)
                {
                    foreach (DataRow r in dtMenus.Rows)
                    {
                        long menuId = CoreCols.GetLong("MenuID", r);
                        if (menuId <= 0) continue;
                        int allowed = CoreCols.GetBool("Allowed", r, false) ? 1 : 0;

                        db.ExecNonQuery(@"
IF EXISTS (SELECT 1 FROM sys_GroupAcl WHERE TargetType = 2 AND GroupID = @GroupID AND TargetID = @TargetID)
    UPDATE sys_GroupAcl SET Allowed = @Allowed WHERE TargetType = 2 AND GroupID = @GroupID AND TargetID = @TargetID
ELSE
    INSERT INTO sys_GroupAcl(GroupID, TargetType, TargetID, Allowed) VALUES(@GroupID, 2, @TargetID, @Allowed)",
                            "@GroupID", SqlDbType.BigInt, groupId,
                            "@TargetID", SqlDbType.BigInt, menuId,
                            "@Allowed", SqlDbType.Int, allowed
                        );
                    }
                }

                // 2. Batch Controls
                if (dtControls != null)
                {
                    foreach (DataRow r in dtControls.Rows)
                    {
                        long ctlId = CoreCols.GetLong("ID", r);
                        if (ctlId <= 0) continue;
                        bool vis = CoreCols.GetBool("Visible", r, false);
                        bool ena = CoreCols.GetBool("Enabled", r, false);
                        int allowed = (vis ? 1 : 0) + (ena ? 2 : 0);

                        db.ExecNonQuery(@"
IF EXISTS (SELECT 1 FROM sys_GroupAcl WHERE TargetType = 3 AND GroupID = @GroupID AND TargetID = @TargetID)
    UPDATE sys_GroupAcl SET Allowed = @Allowed WHERE TargetType = 3 AND GroupID = @GroupID AND TargetID = @TargetID
ELSE
    INSERT INTO sys_GroupAcl(GroupID, TargetType, TargetID, Allowed) VALUES(@GroupID, 3, @TargetID, @Allowed)",
                            "@GroupID", SqlDbType.BigInt, groupId,
                            "@TargetID", SqlDbType.BigInt, ctlId,
                            "@Allowed", SqlDbType.Int, allowed
                        );
                    }
                }
            });
        }

        /// <summary>
        /// Seeds a row at 3 for the named control on forms matching formName if the group has none,
        /// then updates only rows whose Allowed differs. Example: allowed 3 on a new row leaves the
        /// seed as it is, and allowed 1 changes it to 1. A control name not found in
        /// sys_ModuleControl for that form writes nothing.
        /// </summary>
        static void SaveFormControl(DbExecutor db, long groupId, string formName, string controlName, int allowed)
        {
            db.ExecNonQuery(@"
INSERT INTO sys_GroupAcl(GroupID, TargetType, TargetID, Allowed)
SELECT GroupID = @GroupID, TargetType = 3, TargetID = c.ControlID, Allowed = 3
FROM sys_ModuleControl c WITH(NOLOCK)
WHERE c.FormID IN (SELECT FormID FROM sys_ModuleMenu WITH(NOLOCK) WHERE FormName = @FormName) AND c.ControlName = @Control
  AND NOT EXISTS (
  SELECT 1 FROM sys_GroupAcl WITH(NOLOCK)
  WHERE GroupID = @GroupID AND TargetType = 3 AND TargetID = c.ControlID
  );",
                "@FormName", SqlDbType.NVarChar, formName,
                "@Control", SqlDbType.NVarChar, controlName,
                "@GroupID", SqlDbType.BigInt, groupId
            );

            db.ExecNonQuery(@"
UPDATE ga
SET Allowed = @Allowed
FROM sys_GroupAcl ga 
  INNER JOIN sys_ModuleControl c ON ga.TargetType = 3 AND ga.TargetID = c.ControlID
  INNER JOIN sys_ModuleMenu m ON c.FormID = m.FormID 
WHERE m.FormName = @FormName AND c.ControlName = @Control
  AND ga.GroupID = @GroupID AND ga.Allowed <> @Allowed",
                "@FormName", SqlDbType.NVarChar, formName,
                "@Control", SqlDbType.NVarChar, controlName,
                "@GroupID", SqlDbType.BigInt, groupId,
                "@Allowed", SqlDbType.Int, allowed
            );
        }

        /// <summary>
        /// The inner join keeps only users whose group row exists. TenKH_V comes from
        /// S00T_KhachHang matched by EmpID and is NULL when there is no match.
        /// </summary>
        public static DataTable GetUsersByRole(long groupId)
        {
            return Db.QueryReturnTable(@"
SELECT u.UserID, u.UserName, u.GroupID, u.EmpID, k.TenKH_V, u.MaCNBP, u.LaQuanLy, u.QLBoPhan
FROM sys_User u WITH(NOLOCK)
  INNER JOIN sys_GroupUser g WITH(NOLOCK) ON u.GroupID = g.GroupID 
  LEFT JOIN S00T_KhachHang k WITH(NOLOCK) ON u.EmpID = k.MaKH
WHERE g.GroupID = @GID
ORDER BY u.UserID",
              "@GID", SqlDbType.BigInt, groupId
            );
        }

        /// <summary>
        /// Deletes one user in a transaction and reports through onError or onSuccess via ExecTran.
        /// </summary>
        public static void DeleteUser(string userId, Action<Exception> onError, Action onSuccess)
        {
            Db.ExecTran(
                db =>
                {
                    db.ExecNonQuery("DELETE FROM sys_User WHERE UserID = @UserID", "@UserID", SqlDbType.NVarChar, userId);
                },
                onError,
                onSuccess
            );
        }

        /// <summary>
        /// Rows with GridID 0 are grid headers named 'Form.grid'; Form is the text before the first
        /// dot and GridName is the rest. So 'frmOrder.gDetail' gives Form 'frmOrder', GridName
        /// '.gDetail', and a Title of the form caption plus '.gDetail'. The default suffix '.g' is
        /// shown as an empty GridName and adds nothing to Title. Only grids whose form has a menu
        /// in the module are returned.
        /// </summary>
        public static DataTable GetGridFormsByModule(long moduleId)
        {
            return Db.QueryReturnTable(@"
WITH grids AS (
    SELECT ID, Form = SUBSTRING(ColName, 0, CHARINDEX('.', ColName)), Grid = ColName,
           GridName = REPLACE(ColName, SUBSTRING(ColName, 0, CHARINDEX('.', ColName)), '')
    FROM sys_ModuleGrid g WITH(NOLOCK)
    WHERE GridID = 0
)
SELECT DISTINCT g.ID, g.Form,
       Title = REPLACE(ISNULL(lm.I18nCaption, g.Form), CHAR(13) + CHAR(10), '') + 
               (CASE WHEN g.GridName = '.g' THEN '' ELSE g.GridName END),
       g.Grid, m.ModuleID, m.MenuName,
       GridName = CASE WHEN g.GridName = '.g' THEN '' ELSE g.GridName END
FROM grids g WITH(NOLOCK)
  JOIN sys_ModuleMenu m WITH(NOLOCK) ON g.Form = m.FormName
  LEFT JOIN sys_I18n lm WITH(NOLOCK) ON m.MenuName = lm.I18nCode
WHERE m.ModuleID = @ModuleID",
                "@ModuleID", SqlDbType.BigInt, moduleId
            );
        }

        /// <summary>
        /// Column rows are children of the header row whose ColName equals gridColName. Columns
        /// whose Mask lacks bit 1 are left out, and a NULL Mask counts as 3. A column with no ACL
        /// row shows Visible and AllowEdit as true. Visible columns, judged by the ACL or else by
        /// Mask, sort first, then by DisplayIndex.
        /// </summary>
        public static DataTable GetGridColumns(long groupId, string gridColName)
        {
            return Db.QueryReturnTable(@"
SELECT c.ID, c.DisplayIndex, c.ColName, Title = ISNULL(l.I18nCaption, c.ColName),
       Visible = CONVERT(bit, CASE WHEN ISNULL(ga.Allowed, 3) & 1 = 1 THEN 1 ELSE 0 END),
       AllowEdit = CONVERT(bit, CASE WHEN ISNULL(ga.Allowed, 3) & 2 = 2 THEN 1 ELSE 0 END)
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
  INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID = c.GridID
  LEFT JOIN dbo.sys_GroupAcl ga WITH(NOLOCK) ON c.ID = ga.TargetID AND ga.TargetType = 4 AND ga.GroupID = @GroupID
  LEFT JOIN dbo.sys_I18n l WITH(NOLOCK) ON g.ColName = l.I18nForm AND l.I18nCode = c.ColName
WHERE g.ColName = @Grid AND ISNULL(c.Mask, 3) & 1 = 1
ORDER BY CASE WHEN ISNULL(ga.Allowed, c.Mask) & 1 = 1 THEN 1 ELSE 0 END DESC, c.DisplayIndex",
                "@GroupID", SqlDbType.NVarChar, groupId,
                "@Grid", SqlDbType.NVarChar, gridColName
            );
        }

        /// <summary>
        /// For each incoming row, writes its ACL bits, its caption and its display order, then
        /// saves the three tables, all in one transaction. dtTable must supply ID, ColName, Title,
        /// Visible, AllowEdit and DisplayIndex.
        /// </summary>
        public static void SaveGridColumns(long groupId, string gridColName, DataTable dtTable, Action<Exception> onError, Action onSuccess)
        {
            Db.ExecTran(
                db =>
                {
                    // The LEFT JOIN also returns columns that have no ACL row for this group, as
                    // rows of NULLs. These match no TargetID search below and are not edited.
                    var dtGridAcl = db.FetchTable(@"
SELECT ga.*
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
  INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID = c.GridID
  LEFT JOIN dbo.sys_GroupAcl ga WITH(NOLOCK) ON c.ID = ga.TargetID AND ga.TargetType = 4 AND ga.GroupID = @GroupID 
WHERE g.ColName = @Grid",
                        "@GroupID", SqlDbType.NVarChar, groupId,
                        "@Grid", SqlDbType.NVarChar, gridColName
                    );

                    var dtI18n = db.FetchTable("SELECT * FROM sys_I18n WHERE I18nForm = @Grid",
                        "@Grid", SqlDbType.NVarChar, gridColName
                    );

                    var dtGridCtl = db.FetchTable(@"
SELECT c.*
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
  INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID = c.GridID
WHERE g.ColName = @Grid",
                        "@Grid", SqlDbType.NVarChar, gridColName
                    );

                    int order = 0;
                    foreach (DataRow r in dtTable.Rows)
                    {
                        var ctlId = CoreCols.GetLong("ID", r);
                        var findAcl = DataUtil.SelectOne(dtGridAcl, $"TargetID={ctlId}");

                        if (findAcl == null)
                        {
                            findAcl = dtGridAcl.NewRow();
                            dtGridAcl.Rows.Add(findAcl);

                            findAcl["TargetType"] = 4;
                            findAcl["TargetID"] = ctlId;
                            findAcl["GroupID"] = groupId;
                        }

                        // Bit 4 of the existing value is passed through to ColView.GetMask as
                        // flagAdmin. A new row reads as 0, so the flag starts off.
                        var oldMask = CoreCols.GetInt("Allowed", findAcl, 0);
                        var flagAdmin = (oldMask & 4) == 4;

                        var vis = CoreCols.GetBool("Visible", r, false);
                        var eidt = CoreCols.GetBool("AllowEdit", r, false);

                        findAcl["Allowed"] = ColView.GetMask(vis, eidt, flagAdmin);

                        var colName = CoreCols.GetString("ColName", r);
                        var findI18n = dtI18n.Select("I18nCode='" + colName + "'").FirstOrDefault();
                        if (findI18n == null)
                        {
                            findI18n = dtI18n.NewRow();
                            dtI18n.Rows.Add(findI18n);

                            findI18n["I18nCode"] = colName;
                            findI18n["I18nForm"] = gridColName;
                        }
                        findI18n["I18nCaption"] = CoreCols.GetString("Title", r);

                        var findCtl = DataUtil.SelectOne(dtGridCtl, "ColName='" + colName + "'");
                        if (findCtl != null)
                        {
                            // Visible columns are numbered 0, 1, 2 in dtTable order, and hidden
                            // ones keep the incoming DisplayIndex. Example: A visible, B hidden
                            // with 7, C visible gives A 0, B 7, C 1. Columns not found by name are
                            // skipped.
                            findCtl["DisplayIndex"] = (vis ? order++ : CoreCols.GetInt("DisplayIndex", r, 0));
                        }
                    }

                    // ACL rows, captions and grid rows are saved in that order inside the same
                    // transaction.
                    db.UpdateTable("SELECT * FROM sys_GroupAcl", dtGridAcl);
                    db.UpdateTable("SELECT * FROM sys_I18n", dtI18n);
                    db.UpdateTable("SELECT * FROM sys_ModuleGrid", dtGridCtl);
                }, onError, onSuccess
            );
        }

    }
}
