using System;
using System.Data;
using System.Linq;
using PrineVo;

namespace TalriRo.Funcs
{
    /// <summary>
    /// Data side of the classic rights screen (frmPhanQuyen, frmGroup). Groups live in
    /// sys_GroupUser, users in sys_User (GroupID), rights in sys_Acl: one row per group (UserID
    /// empty) or per user, form (FormName; a grid is stored under its grid name "Form.g"),
    /// control (ControlName; for a grid the column) with IsEnabled / IsVisible. A user's rows are
    /// copies of the group's rows, made by CreatePerFromGroup and sys_UpdateAllUserAclFromGroup.
    /// </summary>
    public static class HeThongFuncs
    {
        const string AclColumns = "GroupID, UserID, ModuleID, FormName, ControlName, ControlCaption, AclType, IsEnabled, IsSystem, IsVisible, Mask";
        const int AclTypeForm = 1;
        const int AclTypeGrid = 2;

        /// <summary>The groups, for the left grid in group mode.</summary>
        public static DataTable GetGroup()
        {
            return Db.QueryReturnTable("select GroupID, GroupName, GroupNameE = isnull(GroupNameE, GroupName) from sys_GroupUser order by GroupID");
        }

        /// <summary>The users with their group, for the left grid in user mode.</summary>
        public static DataTable GetUser()
        {
            return Db.QueryReturnTable(@"select u.UserID, u.GroupID, g.GroupName
from sys_User u left join sys_GroupUser g on g.GroupID = u.GroupID
order by g.GroupName, u.UserID");
        }

        /// <summary>The stored group name equal to name (trimmed), or "" when there is none.</summary>
        public static string GetGroupExist(string name)
        {
            return Db.QueryScalar("select top(1) GroupName from sys_GroupUser where GroupName = @GroupName",
                "@GroupName", SqlDbType.NVarChar, (name ?? "").Trim()).ToText().Trim();
        }

        /// <summary>Adds a user group (GroupType 4 = ordinary users).</summary>
        public static void Save_Group(string groupName, string groupNameE)
        {
            Db.ExecNonQuery("insert into sys_GroupUser(GroupName, GroupNameE, GroupType) values(@GroupName, @GroupNameE, 4)",
                "@GroupName", SqlDbType.NVarChar, (groupName ?? "").Trim(),
                "@GroupNameE", SqlDbType.NVarChar, (groupNameE ?? groupName ?? "").Trim());
        }

        /// <summary>Deletes a group with all its rights (group rows, user copies and new-style ACL).</summary>
        public static void GroupInfo_Del(string groupId)
        {
            int id = groupId.ToInt(0);
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("delete from sys_Acl where GroupID = @GroupID", "@GroupID", SqlDbType.Int, id);
                db.ExecNonQuery("delete from sys_GroupAcl where GroupID = @GroupID", "@GroupID", SqlDbType.Int, id);
                db.ExecNonQuery("delete from sys_GroupUser where GroupID = @GroupID", "@GroupID", SqlDbType.Int, id);
            }, ex => throw ex);
        }

        /// <summary>Deletes a user and the user's rights.</summary>
        public static void UserInfo_Del(string userId)
        {
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("delete from sys_Acl where UserID = @UserID", "@UserID", SqlDbType.NVarChar, userId ?? "");
                db.ExecNonQuery("delete from sys_User where UserID = @UserID", "@UserID", SqlDbType.NVarChar, userId ?? "");
            }, ex => throw ex);
        }

        /// <summary>GroupID of the user, as text ("" for an unknown user).</summary>
        public static string GetGroupOfUser(string userId)
        {
            return Db.QueryScalar("select top(1) GroupID from sys_User where UserID = @UserID",
                "@UserID", SqlDbType.NVarChar, userId ?? "").ToText();
        }

        /// <summary>Replaces the user's rights by copies of the group's rows.</summary>
        public static void CreatePerFromGroup(string groupId, string userId)
        {
            if (string.IsNullOrEmpty(userId)) return;
            int id = groupId.ToInt(0);
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("delete from sys_Acl where UserID = @UserID", "@UserID", SqlDbType.NVarChar, userId);
                db.ExecNonQuery("insert into sys_Acl(" + AclColumns + @")
select GroupID, @UserID, ModuleID, FormName, ControlName, ControlCaption, AclType, IsEnabled, IsSystem, IsVisible, Mask
from sys_Acl where GroupID = @GroupID and isnull(UserID, '') = ''",
                    "@UserID", SqlDbType.NVarChar, userId, "@GroupID", SqlDbType.Int, id);
            }, ex => throw ex);
        }

        /// <summary>
        /// The functions that carry rights: each enabled menu form, under its module (Level02 =
        /// ModuleID, Level02Name = module name), with its caption and order.
        /// </summary>
        public static DataTable GetPermissionTree()
        {
            return Db.QueryReturnTable(@"select Level02 = convert(nvarchar(20), m.ModuleID), Level02Name = md.ModuleName,
    ControlCaption = isnull(nullif(m.MenuText, ''), m.MenuName), STTu = m.ShowOrder, m.FormName
from sys_ModuleMenu m inner join sys_Module md on md.ModuleID = m.ModuleID
where m.Enabled = 1 and isnull(m.FormName, '') <> ''
order by md.ModuleID, m.ShowOrder, m.FormName");
        }

        /// <summary>
        /// The grids that carry column rights: each grid layout of sys_GridView, with the form it
        /// belongs to (the part of the grid name before the first dot) and that form's prefix as
        /// FormType.
        /// </summary>
        public static DataTable GetTreeGrid()
        {
            return Db.QueryReturnTable(@"select distinct GridViewName,
    FormName = left(GridViewName, charindex('.', GridViewName) - 1),
    FormType = left(GridViewName, 3),
    ControlCaption = left(GridViewName, charindex('.', GridViewName) - 1)
from sys_GridView
where charindex('.', GridViewName) > 1
order by GridViewName");
        }

        /// <summary>
        /// Rights rows of a group (userId empty) or of a user for one form, in sys_Acl's shape.
        /// Controls of the form that have no row yet (sys_ModuleControl with HasAcl) come as new
        /// rows, allowed and visible, so saving the table stores them.
        /// </summary>
        public static DataTable GetRole(int groupId, string userId, string level02, string formName)
        {
            var dt = ReadAcl(groupId, userId, formName);
            var controls = Db.QueryReturnTable(@"select distinct c.ControlName, c.ModuleID
from sys_ModuleControl c
where c.HasAcl = 1 and c.FormID in (select FormID from sys_ModuleMenu where FormName = @FormName)",
                "@FormName", SqlDbType.NVarChar, formName ?? "");
            foreach (DataRow c in controls.Rows)
            {
                string name = c["ControlName"].ToText();
                int moduleId = c["ModuleID"] == DBNull.Value ? level02.ToInt(0) : c["ModuleID"].ToInt(0);
                AddMissing(dt, groupId, userId, moduleId, formName, name, name, AclTypeForm, true, true);
            }
            return dt;
        }

        /// <summary>
        /// Column rights of a group or user for one grid (stored under the grid name), in sys_Acl's
        /// shape; columns without a row come as new rows carrying the layout's own AllowEdit and
        /// Visible.
        /// </summary>
        public static DataTable GetGridRole(int groupId, string userId, string formName, string gridViewName)
        {
            var dt = ReadAcl(groupId, userId, gridViewName);
            var cols = Db.QueryReturnTable(@"select ColName, TenViet, AllowEdit, Visible from sys_GridView
where GridViewName = @GridViewName order by DisplayIndex",
                "@GridViewName", SqlDbType.NVarChar, gridViewName ?? "");
            foreach (DataRow c in cols.Rows)
            {
                string col = c["ColName"].ToText();
                string caption = c["TenViet"].ToText();
                AddMissing(dt, groupId, userId, 0, gridViewName, col, string.IsNullOrEmpty(caption) ? col : caption,
                    AclTypeGrid, c["AllowEdit"].ToBool(true), c["Visible"].ToBool(true));
            }
            return dt;
        }

        /// <summary>Writes a user's rights rows (new rows are inserted, edited rows updated).</summary>
        public static void Save_Permission(DataTable dt)
        {
            if (dt == null) return;
            Db.QueryUpdateTable("select * from sys_Acl", dt);
        }

        static DataTable ReadAcl(int groupId, string userId, string formName)
        {
            return Db.QueryReturnTable(@"select * from sys_Acl
where GroupID = @GroupID and isnull(UserID, '') = @UserID and FormName = @FormName
order by ControlName",
                "@GroupID", SqlDbType.Int, groupId,
                "@UserID", SqlDbType.NVarChar, userId ?? "",
                "@FormName", SqlDbType.NVarChar, formName ?? "");
        }

        static void AddMissing(DataTable dt, int groupId, string userId, int moduleId, string formName,
            string controlName, string caption, int aclType, bool enabled, bool visible)
        {
            if (string.IsNullOrEmpty(controlName)) return;
            bool exists = dt.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted &&
                string.Equals(r["ControlName"].ToText(), controlName, StringComparison.OrdinalIgnoreCase));
            if (exists) return;
            var row = dt.NewRow();
            Set(row, "GroupID", groupId);
            Set(row, "UserID", userId ?? "");
            Set(row, "ModuleID", moduleId);
            Set(row, "FormName", formName ?? "");
            Set(row, "ControlName", controlName);
            Set(row, "ControlCaption", caption);
            Set(row, "AclType", aclType);
            Set(row, "IsEnabled", enabled);
            Set(row, "IsSystem", false);
            Set(row, "IsVisible", visible);
            Set(row, "Mask", 0);
            dt.Rows.Add(row);
        }

        static void Set(DataRow row, string col, object value)
        {
            if (row.Table.Columns.Contains(col)) row[col] = value;
        }
    }
}
