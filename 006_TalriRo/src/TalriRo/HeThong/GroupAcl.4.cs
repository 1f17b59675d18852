/*
 * Drives a permission editor for user groups. The left grid lists the groups from sys_GroupUser,
 * and selecting one fills three tabs: the group's users, its menu and control rights per module,
 * and its grid-column rights. Rights are stored in sys_GroupAcl as rows keyed by GroupID,
 * TargetType and TargetID. The queries join type 1 to a module, 2 to a menu, 3 to a form control
 * and 4 to a grid column, and use Allowed bit 1 for visible and bit 2 for editable. Most handlers
 * read the current grid row through CoreCols and write straight back to the database. The flags
 * IsLoading, IsTogChecking and IsLoadFormControl stop control changes made by code from setting
 * off further saves.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using WelteRex;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;

namespace TalriRo.HeThong
{
    [PrineVo.MenuForm("lblS504_PhanQuyen")]
    public partial class GroupAcl : MetroFramework.Forms.MetroForm, PrineVo.IFormAddTap
    {
        /// <summary>
        /// Current group id, taken from the selected gGroup row. It is 0 while the grid has no
        /// GroupID column, for example before LoadRoles binds data, and every caller treats a value
        /// of 0 or less as no group selected.
        /// </summary>
        private int GroupID =>
            gGroup.Cols.Contains("GroupID") ? CoreCols.GetInt("GroupID", gGroup) : 0;

        /// <summary>
        /// True while code, not the user, is changing controls. The module combo, module toggle,
        /// item toggle and title-box handlers return early while it is set.
        /// </summary>
        private bool IsLoading;
        /// <summary>
        /// Set for the whole of SaveFormView. The toggle changes made there then do not save again,
        /// and SaveModuleAllowed skips its cascade to every menu.
        /// </summary>
        private bool IsTogChecking;
        /// <summary>
        /// Group whose ACL rows SaveRole copies into a newly inserted group. CopyRole sets it, and
        /// AddRole resets it to 0 so that nothing is copied.
        /// </summary>
        private long copyGroupId;
        /// <summary>
        /// True while LoadFormDetail fills the detail panel, so that setting togPemItemView there
        /// does not call SaveFormView.
        /// </summary>
        private bool IsLoadFormControl;
        /// <summary>
        /// Becomes true on the first bind in LoadMenuByRole, so the grouping of gForm by Position
        /// and its tree are set up only once.
        /// </summary>
        private bool loaded;

        public GroupAcl()
        {
            InitializeComponent();
        }

        private void GroupAcl_Load(object sender, EventArgs e)
        {
            Utils.Run(() =>
            {
                PrineVo.Menus.ModuleRegistry.CheckMenuAndForm();
            });
            gForm.Visible = true;
            // IsLoading stays set until the finally block, so combo and toggle events raised while
            // binding do not trigger saves or reloads. SetupForm must bind cboModule before
            // LoadSelectedRole, because the menu and grid loaders read its selected value.
            IsLoading = true;
            try
            {
                LoadRoles();
                SetupForm();
                LoadSelectedRole();
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void gRole_Click(object sender, EventArgs e)
        {
            LoadSelectedRole();
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnF4_Click(object sender, EventArgs e)
        {
            SaveRole();
        }

        private void btnAddRole_Click(object sender, EventArgs e)
        {
            // Users flagged by CurrentUser.NeedUpgrade get a message and go no further; the same
            // check guards the other add, edit, delete and save actions.
            if (CurrentUser.NeedUpgrade)
            {
                Msg.NeedUpgrade();
                return;
            }
            // Add opens a menu with two choices: a blank group (AddRole) or a group seeded with
            // the selected group's rights (CopyRole).
            UIForms.ShowContextMenu(btnAddRole, ctmAddRole);
        }

        private void tlsAddRoleNew_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade)
            {
                Msg.NeedUpgrade();
                return;
            }
            AddRole();
        }

        private void tlsAddFromRole_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade)
            {
                Msg.NeedUpgrade();
                return;
            }
            CopyRole();
        }

        private void btnDeleteRole_Click(object sender, EventArgs e)
        {
            DeleteRole();
        }

        private void cboModule_aaItemChanged(object sender, EventArgs e)
        {
            // A module change reloads both the menu tab and the grid tab for the same group. The
            // handler is skipped during Load, where LoadSelectedRole does the loading.
            if (IsLoading) return;
            LoadMenuByRole();
            LoadGridByRole();
        }

        private void togModuleAllowed_CheckedChanged(object sender, EventArgs e)
        {
            if (IsLoading) return;
            // A user flip of the module toggle is saved at once, and SaveModuleAllowed also
            // applies the same value to every menu row in gForm.
            SaveModuleAllowed();
        }

        private void togPemItemView_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while the detail panel is being filled by code; otherwise saves the right
            // for the current gForm row without reloading.
            if (IsLoading || IsLoadFormControl) return;
            SaveFormView(togPemItemView.Checked, false);
        }

        private void txtRoleName_TextChanged(object sender, EventArgs e)
        {
            // Any edit of the name enables Save; the admin checkbox reuses this handler so that
            // changing the type does the same.
            btnF4.Enabled = true;
        }

        private void btnRefreshGroup_Click(object sender, EventArgs e)
        {
            LoadRoles();
            // Refresh also leaves add mode: it re-enables the group grid, disables Save and hides
            // Cancel.
            EnableControl(false);
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade) {
                Msg.NeedUpgrade();
                return;
            }
            // An empty user name makes frmUser create a new user; once it reports an update, the
            // user tab is reloaded.
            var frmUser = new frmUser("");
            frmUser.AfterUpdateUser += (u) => LoadUserByRole();
            frmUser.ShowDialog(this);
        }

        private void btnEditUser_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade) {
                Msg.NeedUpgrade();
                return;
            }
            OnEditUser();
        }

        private void btnDeleteUser_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade) {
                Msg.NeedUpgrade();
                return;
            }
            OnDeleteUser();
        }

        private void gUser_DoubleClick(object sender, EventArgs e)
        {
            OnEditUser();
        }

        private void gFormOfGrid_Click(object sender, EventArgs e)
        {
            // A click and a selection change both load the column rights for the grid row now
            // selected.
            LoadGridDetail();
        }

        private void gFormOfGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            LoadGridDetail();
        }

        private void gGridColumns_StartEdit(object sender, RowColEventArgs e)
        {
            // Starting an edit in any column cell enables the grid Save button; nothing is written
            // until SaveGrid runs.
            btnSaveGrid.Enabled = true;
        }

        private void btnSaveGrid_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade)
            {
                Msg.NeedUpgrade();
                return;
            }
            SaveGrid();
        }

        private void chkCheckAllVisible_CheckedChanged(object sender, EventArgs e)
        {
            // Passes the checkbox state to gGridColumns.ToggleColumn for the Visible column; the
            // change is stored only when SaveGrid runs.
            gGridColumns.ToggleColumn("Visible", chkCheckAllVisible.Checked);
        }

        private void chkCheckAllAllowEdit_CheckedChanged(object sender, EventArgs e)
        {
            gGridColumns.ToggleColumn("AllowEdit", chkCheckAllAllowEdit.Checked);
        }

        private void chkGroupTypeAdmin_CheckedChanged(object sender, EventArgs e)
        {
            txtRoleName_TextChanged(sender, e);
        }

        private void gForm_Click(object sender, EventArgs e)
        {

        }

        private void gForm_MouseClick(object sender, MouseEventArgs e)
        {
            // Only clicks on a cell load the detail, so clicks on headers or empty space leave the
            // panel as it is.
            if (gForm.HitTest(e.Location).Type == HitTestTypeEnum.Cell)
            {
                LoadFormDetail();
            }
        }

        private void GroupAcl_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void gForm_AfterEdit(object sender, RowColEventArgs e)
        {
            // Rows without a positive MenuID are ignored. For the other rows, the edited Allowed
            // cell is saved as that menu's right.
            if (CoreCols.GetLong("MenuID", gForm) <= 0)
                return;
            SaveFormView(CoreCols.GetBool("Allowed", gForm), false);
        }

        private void SetupForm()
        {
            // Starts outside add mode, then binds both combos with Name as the shown text and Code
            // as the value.
            EnableControl(false);
            cboModule.DisplayMember = "Name";
            cboModule.ValueMember = "Code";
            cboModule.DataSource = PrineVo.Menus.ModuleRegistry.LoadAccessibleModules();
            cboLoaiQuyen.DisplayMember = "Name";
            cboLoaiQuyen.ValueMember = "Code";
            // Two fixed choices, code 0 for main rights and code 1 for extended rights.
            // LoadFormDetailInternal passes the code as @type: 1 lists every ACL control, while 0
            // lists only control names starting with btn.
            cboLoaiQuyen.DataSource = PrineVo.DbFuncs.DtCodeName("0", "Quyền chính", "1", "Quyền mở rộng");
            // When grid permissions are turned off in system settings, the grid tab is disabled,
            // and LoadGridByRole then returns without querying.
            if (!PrineVo.ThamSoHeThong.IsPhanQuyenGrid)
            {
                grpGrids.Enabled = false;
            }
        }

        #region Quản lý quyền chung

        private void LoadRoles(bool select = true)
        {
            gGroup.Redraw = false;
            try
            {
                // GroupType is a bit set. The query exposes bit 1 as IsSystem and labels bit 2 as
                // Admin and bit 4 as User, testing 2 first, so a type of 6 shows Admin.
                var dt = Db.QueryReturnTable(@"select GroupID,GroupName,GroupType,IsSystem=GroupType & 1,
	Type=case when GroupType & 2=2 then 'Admin' when GroupType & 4=4 then 'User' else ''  end
from sys_GroupUser WITH(NOLOCK)
order by GroupType");
                gGroup.Options.HideColumns("GroupID", "IsSystem", "GroupType");
                gGroup.DataSource = dt;
            }
            finally
            {
                // Column setup runs in finally, so the grid is formatted and redrawn even when the
                // query throws.
                gGroup.SetFormatGrid();
                gGroup.Column("GroupName").Caption("Tên nhóm").Width(150);
                gGroup.Column("Type").Caption("Loại nhóm").Width(50);
                gGroup.Redraw = true;
            }
        }

        private void EnableControl(bool addNew)
        {
            // Add mode locks the group grid so the selection cannot change while a new name is
            // typed. SaveRole reads gGroup.Enabled to tell an insert from an update.
            if (addNew)
            {
                btnF4.Enabled = true;
                gGroup.Enabled = false;
                btnCancel.Visible = true;
            }
            else
            {
                btnF4.Enabled = false;
                gGroup.Enabled = true;
                btnCancel.Visible = false;
            }
        }

        private void LoadSelectedRole()
        {
            var groupID = GroupID;
            // Nothing is loaded when no group row is selected.
            if (groupID <= 0)
                return;
            txtRoleName.Text = CoreCols.GetString("GroupName", gGroup);
            // The admin checkbox follows the Type label computed in LoadRoles.
            chkGroupTypeAdmin.Checked = "Admin".Equals(CoreCols.GetString("Type", gGroup));
            btnCancel.Visible = false;
            // Groups 10 through 12 get a disabled Delete link, and DeleteRole checks the same
            // range again before deleting.
            bool disableDel = 10 <= groupID && groupID <= 12;
            btnDeleteRole.Enabled = !disableDel;

            LoadUserByRole();
            LoadMenuByRole();
            LoadGridByRole();
        }

        #endregion

        #region Tab Phân quyền menu

        private void LoadMenuByRole()
        {
            // Lists every enabled menu of the module. Through the left join on TargetType 2, each
            // row gets this group's Allowed flag (0 when the group has no row) and its AclID. The
            // caption prefers the Main translation of the menu name, then the form translation,
            // then the form name, with CR/LF stripped.
            string sqlMenu = @"SELECT Position='',Caption=isnull(replace(isnull(lm.I18nCaption,l.I18nCaption),CHAR(13) + CHAR(10),''), m.FormName)
    ,m.MenuName,ControlName=m.FormName
    ,ID=m.FormID,m.MenuID,Allowed=convert(bit, isnull(a.Allowed,0)),a.AclID,m.ModuleID,m.OriginModuleID,m.ShowOrder,m.Enabled
,m.FormID,m.MenuText,m.FormName,m.Version
FROM sys_ModuleMenu m WITH(NOLOCK)
  left join sys_I18n l WITH(NOLOCK) on m.FormName=l.I18nCode and m.FormName=l.I18nForm
  left join sys_I18n lm WITH(NOLOCK) on m.MenuName=lm.I18nCode and lm.I18nForm='Main'
   left JOIN sys_GroupAcl a WITH(NOLOCK) ON m.MenuID = a.TargetID AND a.TargetType = 2 AND a.GroupID = @GroupID
WHERE  m.ModuleID=@ModuleID and m.Enabled = 1
order by Caption";
            var module = PrineVo.Menus.ModuleRegistry.Module(cboModule.SelectedValue);
            Utils.Run(() =>
            {
                var dtMenus = Db.QueryReturnTable(sqlMenu, "@GroupID", SqlDbType.BigInt, GroupID,
                    "@ModuleID", SqlDbType.BigInt, module.ModuleID);
                // Loại bỏ những dòng không nằm trong module
                var removeRows = dtMenus.AsEnumerable().Where(row => !module.Contains(CoreCols.GetString("MenuName", row))).ToList();
                // Rows outside the module are kept in one case: the registry still knows the menu
                // as non-empty and the row already has an ACL entry, so existing rights stay
                // visible.
                foreach (var menuRow in removeRows)
                {
                    var menu = PrineVo.Menus.ModuleRegistry.GetMenu(CoreCols.GetString("MenuName", menuRow));
                    if (!menu.IsEmpty && CoreCols.GetLong("AclID", menuRow) > 0)
                        continue;
                    menuRow.Delete();
                }
                // AcceptChanges removes the rows marked deleted before the table is walked again.
                dtMenus.AcceptChanges();


                // Each row gets the module's position title for its menu, or Top when the module
                // has no such menu. For non-empty menus the registry title replaces the SQL
                // caption.
                foreach (DataRow row in dtMenus.Rows)
                {
                    string menu = CoreCols.GetString("MenuName", row);
                    var m = module.GetMenu(menu);
                    if (m != null)
                    {
                        row["Position"] = module.PositionTitle(m.Position);
                    }
                    else
                    {
                        row["Position"] = "Top";
                    }
                    if (m != null && !m.IsEmpty)
                    {
                        CoreCols.SetValue("Caption", row, m.Title);
                    }
                }
                // Binding and toggle updates go through Invoke so the controls are touched from
                // the form's thread.
                Invoke(new MethodInvoker(() =>
                {
                    var view = dtMenus.DefaultView;
                    // Rows are sorted by position descending, then by caption. ToTable copies them
                    // in that order, because the grid is bound to the copy and not to the view.
                    view.Sort = "Position desc,Caption asc";
                    gForm.Redraw = false;
                    gForm.DataSource = view.ToTable();
                    gForm.Options.HideColumns("MenuName", "ControlName", "ID", "MenuID", "AclID", "Position");
                    gForm.Column("Caption").Caption("Tên menu").Width(350).AllowEdit(false);
                    gForm.Column("Allowed").Caption("Cho phép").Width(80).AllowEdit(true);
                    if (!this.loaded)
                    {
                        this.loaded = true;
                        gForm.GroupBy("Position").TreeOn("Caption");
                        gForm.WithShowOnGroup("Caption", "Position", 1);
                    }
                    gForm.SetFormatGrid();
                    gForm.Visible = true;

                    // Reads this group's module-level row (TargetType 1) to set the module toggle.
                    string sqlModule = @"select a.Allowed
from sys_GroupAcl a WITH(NOLOCK)
where a.GroupID = @GroupID and a.TargetType = 1 and TargetID=@ModuleID";
                    var dtModule = Db.QueryReturnTable(sqlModule, "@GroupID", SqlDbType.BigInt, GroupID,
                        "@ModuleID", SqlDbType.NVarChar, module.ModuleID);
                    // IsLoading is forced on while the toggle is set, then restored to its earlier
                    // value. This keeps the toggle from saving the module right, and still leaves
                    // IsLoading true when this runs during Load.
                    var wasLoading = IsLoading;
                    IsLoading = true;
                    try
                    {
                        // The toggle is checked only when a row exists and its Allowed is 1; with
                        // no row it is off.
                        togModuleAllowed.Checked = dtModule.Rows.Count > 0 && 1.Equals(CoreCols.GetInt("Allowed", dtModule.Rows[0], 0));
                    }
                    finally
                    {
                        IsLoading = wasLoading;
                    }
                }));
            });
        }


        private void LoadFormDetail()
        {
            var groupId = GroupID;
            if (groupId <= 0)
                return;
            // IsLoadFormControl is set before the blocked work and cleared in its finally, so the
            // toggle set during loading is not saved, even if the query throws.
            IsLoadFormControl = true;
            UIBlock.Block(this, () =>
            {
                try
                {
                    // The right type comes from cboLoaiQuyen and defaults to 0 when nothing is
                    // selected.
                    var type = Fields.ToInt(cboLoaiQuyen.SelectedValue, 0);
                    LoadFormDetailInternal(type);
                }
                finally
                {
                    IsLoadFormControl = false;
                }
            });
        }

        private void LoadFormDetailInternal(int type = 0)
        {
            // The selected menu's caption and allowed state are copied into the title box and item
            // toggle before the group check.
            txtPemItemTitle.Text = CoreCols.GetString("Caption", gForm);
            togPemItemView.Checked = CoreCols.GetBool("Allowed", gForm);
            var groupId = GroupID;
            if (groupId <= 0)
                return;
            var menuId = CoreCols.GetLong("ID", gForm);
            var code = CoreCols.GetString("MenuName", gForm);
            // Lists the controls flagged HasAcl on this menu's forms, together with this group's
            // rights. A control without an ACL row counts as Allowed 3, so Visible (bit 1) and
            // Enabled (bit 2) both show checked; a stored value of 1 shows visible but not
            // enabled.
            var sqlFormControl = @"WITH menu AS (SELECT DISTINCT FormID, FormName FROM sys_ModuleMenu WHERE MenuName=@MenuName)
, formControls AS (
 SELECT * FROM sys_ModuleControl WHERE FormID IN (SELECT FormID FROM sys_ModuleMenu WHERE MenuName=@MenuName)
)
SELECT c.ControlName,Caption=isnull(l.I18nCaption,c.ControlName),ID=c.ControlID
    ,a.AclID
    ,Visible=convert(bit, CASE WHEN isnull(a.Allowed,3) & 1=1 THEN 1 else 0 end)
    ,Enabled=convert(bit, CASE WHEN isnull(a.Allowed,3) & 2=2 THEN 1 else 0 end)
FROM formControls c WITH(NOLOCK)
  LEFT JOIN menu m ON c.FormID=m.FormID
  left join sys_I18n l WITH(NOLOCK) on c.ControlName=l.I18nCode and l.I18nForm = m.FormName
  left JOIN sys_GroupAcl a WITH(NOLOCK) ON c.ControlID = a.TargetID AND a.TargetType = 3 AND a.GroupID =@GroupID
WHERE (c.HasAcl=1 and (c.ControlName like 'btn%' or @type = 1))
ORDER BY c.ControlName";
            var dtMenus = Db.QueryReturnTable(sqlFormControl, "@GroupID", SqlDbType.BigInt, groupId, "@MenuName", SqlDbType.NVarChar, code
                , "@type", SqlDbType.Int, type);
            // When no control rows come back and the form name contains BK, eight default
            // function-key buttons are added as display rows.
            if (dtMenus.Rows.Count <= 0)
            {
                var formManual = CoreCols.GetString("ControlName", gForm);
                if (formManual.Contains("_BK_") || formManual.Contains("BK_") || formManual.Contains("BK"))
                {
                    AddRow(dtMenus, menuId, "btnF2", "Sửa");
                    AddRow(dtMenus, menuId, "btnF3", "Thêm");
                    AddRow(dtMenus, menuId, "btnF4", "Lưu");
                    AddRow(dtMenus, menuId, "btnF5", "Xóa");
                    AddRow(dtMenus, menuId, "btnF6", "Lọc dữ liệu");
                    AddRow(dtMenus, menuId, "btnF7", "Import");
                    AddRow(dtMenus, menuId, "btnF8", "Export");
                    AddRow(dtMenus, menuId, "btnF9", "In ấn");
                }
            }
            gFormControl.Redraw = false;
            gFormControl.DataSource = dtMenus;
            gFormControl.Options.HideColumns("ID", "AclID");
            gFormControl.ExtendLastCol = false;
            gFormControl.Column("ControlName").Caption("Control").AllowEdit(false).Width(150);
            // The three fixed columns take 150, 100 and 100 pixels, and Caption fills the grid
            // width minus 360.
            gFormControl.Column("Caption").Caption("Tên").Width(gFormControl.Width - 360);
            gFormControl.Column("Visible").Caption("Hiển thị").Width(100);
            gFormControl.Column("Enabled").Caption("Thao tác").Width(100);
            gFormControl.SetFormatGrid();
        }

        private void AddRow(DataTable dt, long formId, string name, string text)
        {
            // Adds a display row with Visible and Enabled both true; ID and AclID are left unset.
            var r = dt.NewRow();
            r["ControlName"] = name;
            r["Caption"] = text;
            r["Visible"] = true;
            r["Enabled"] = true;
            dt.Rows.Add(r);
        }

        #endregion

        #region Tab Phân quyền người dùng

        private void LoadUserByRole()
        {
            // Redraw stays off until the Invoke in finally turns it back on, which happens even
            // when the query fails.
            gUser.Redraw = false;
            Utils.Run(() =>
            {
                try
                {
                    // Returns the selected group's users, with the employee name joined from
                    // S00T_KhachHang where EmpID matches MaKH.
                    var dtRole = Db.QueryReturnTable(@"
 select u.UserID,u.UserName,u.GroupID,u.EmpID,k.TenKH_V,u.MaCNBP,u.LaQuanLy,u.QLBoPhan
 from sys_User u  WITH(NOLOCK)
	inner join sys_GroupUser g WITH(NOLOCK) on u.GroupID=g.GroupID 
	left join S00T_KhachHang k WITH(NOLOCK) on u.EmpID=k.MaKH
where g.GroupID=@GID", "@GID", SqlDbType.BigInt, GroupID);
                    Invoke(new MethodInvoker(() =>
                    {
                        gUser.DataSource = dtRole;
                    }));
                }
                finally
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        gUser.Options.HideColumns("GroupID");
                        gUser.Column("UserID").Caption("Tên đăng nhập").Display();
                        gUser.Column("UserName").Caption("Tên hiển thị").Display();
                        gUser.Column("EmpID").Caption("Mã NV").Display();
                        gUser.Column("TenKH_V").Caption("Tên NV").Display();
                        gUser.Column("MaCNBP").Caption("Mã CNBP").Display();
                        gUser.Column("LaQuanLy").Caption("Là quản lý").Display();
                        gUser.Column("QLBoPhan").Caption("QL bộ phận").Display();

                        gUser.SetFormatGrid();
                        gUser.Redraw = true;
                    }));
                }
            });
        }

        private void OnEditUser()
        {
            // Does nothing when no user is selected. The row's GroupID is passed to frmUser, and
            // the tab reloads after an update.
            var userName = CoreCols.GetString("UserID", gUser);
            var groupId = CoreCols.GetInt("GroupID", gUser);
            if (string.IsNullOrEmpty(userName))
                return;
            var frmUser = new frmUser(userName, groupId);
            frmUser.AfterUpdateUser += (u) => LoadUserByRole();
            frmUser.ShowDialog(this);
        }

        private void OnDeleteUser()
        {
            var userId = CoreCols.GetString("UserID", gUser);
            if (string.IsNullOrEmpty(userId))
                return;
            // The signed-in user cannot delete their own account.
            if (userId == CurrentUser.User)
            {
                Msg.Warning("Không được phép xóa user này");
                return;
            }
            var rs = Msg.Question("Xác nhận xóa người dùng [" + userId + "]");
            if (rs == DialogResult.No)
            {
                return;
            }
            // The delete runs inside Db.ExecTran, which reports failure through DeleteError and
            // success through DeleteOk.
            Db.ExecTran((db) =>
            {
                db.ExecNonQuery("Delete from sys_User where UserID = @UserID",
                    "@UserID", SqlDbType.NVarChar, userId);
            }, (ex) => Msg.DeleteError(ex), () => Msg.DeleteOk());
        }

        #endregion

        #region Tab Phân quyền lưới

        private void LoadGridByRole()
        {
            // Returns early when SetupForm has disabled the grid tab.
            if (!grpGrids.Enabled)
                return;
            //Loại bỏ các form không có trong module hiện tại
            var sql = @"with grids as(
    select ID,Form=SUBSTRING(ColName,0, CHARINDEX('.',ColName)),Grid=ColName
        ,GridName=replace(ColName,SUBSTRING(ColName,0, CHARINDEX('.',ColName)),'')
    from sys_ModuleGrid g WITH(NOLOCK)
    where GridID=0
)
select distinct g.ID,g.Form,Title=replace(isnull(lm.I18nCaption,g.Form),CHAR(13) + CHAR(10),'') + 
    (case when g.GridName = '.g' then '' else g.GridName end), g.Grid,m.ModuleID,m.MenuName,
    GridName=case when g.GridName = '.g' then '' else g.GridName end
from grids g WITH(NOLOCK)
     join sys_ModuleMenu m WITH(NOLOCK) on g.Form=m.FormName
    left join sys_I18n lm WITH(NOLOCK) on m.MenuName=lm.I18nCode
where m.ModuleID=@ModuleID";
            gFormOfGrid.Redraw = false;
            var module = PrineVo.Menus.ModuleRegistry.Module(cboModule.SelectedValue);
            Utils.Run(() =>
            {
                // sys_ModuleGrid rows with GridID 0 are grids, and the query splits ColName at its
                // first dot. For example, frmX.gDetail gives Form frmX and GridName .gDetail, and
                // Title becomes the form caption followed by .gDetail. A bare .g suffix is
                // dropped, so frmX.g shows only the caption.
                var dt = Db.QueryReturnTable(sql,
                    "@ModuleID", SqlDbType.BigInt, module.ModuleID);
                // The permission forms themselves (frmPhanQuyen and GroupAcl) are removed, as are
                // grids whose menu is not in the module.
                var rows = dt.AsEnumerable().Where(row => CoreCols.GetString("Form", row) == "frmPhanQuyen"
                        || CoreCols.GetString("Form", row) == "GroupAcl"
                        || !module.Contains(CoreCols.GetString("MenuName", row)))
                    .ToList();
                foreach (var row in rows)
                {
                    row.Delete();
                }
                dt.AcceptChanges();
                // Position is added as the first column and filled as in LoadMenuByRole. The
                // registry title replaces the SQL title but keeps the grid-name suffix.
                DataUtil.AddColumn(dt, "Position").SetOrdinal(0);
                dt.AcceptChanges();
                foreach (DataRow row in dt.Rows)
                {
                    string menu = CoreCols.GetString("MenuName", row);
                    var m = module.GetMenu(menu);
                    if (m != null)
                    {
                        row["Position"] = module.PositionTitle(m.Position);
                    }
                    else
                    {
                        row["Position"] = "Top";
                    }
                    if (m != null && !m.IsEmpty)
                    {
                        CoreCols.SetValue("Title", row, m.Title + CoreCols.GetString("GridName", row));
                    }
                }
                var view = dt.DefaultView;
                // Rows are sorted by position, then title, and ToTable copies them in that order
                // for binding.
                view.Sort = "Position desc,Title asc";
                Invoke(new MethodInvoker(() =>
                {
                    gFormOfGrid.DataSource = view.ToTable();
                    gFormOfGrid.GroupBy("Position").TreeOn("Title");
                    gFormOfGrid.Options.HideColumns("Form", "ID", "ModuleID", "Position");
                    gFormOfGrid.ExtendLastCol = false;
                    gFormOfGrid.Column("Title").Caption("Tên form").Width(gFormOfGrid.Width);
                    gFormOfGrid.Column("Grid").Caption("ID").Width(150);
                    gFormOfGrid.WithShowOnGroup("Title", "Position", 1);
                    gFormOfGrid.SetFormatGrid();
                }));
            });
        }

        private void LoadGridDetail()
        {
            // Nothing is loaded until the selected row has a Grid value.
            var grid = CoreCols.GetString("Grid", gFormOfGrid);
            if (string.IsNullOrEmpty(grid))
                return;
            var grpId = GroupID;
            // Lists the grid's child columns (GridID pointing at it) whose Mask has bit 1 set,
            // with a null Mask counting as 3, together with this group's rights. A column without
            // an ACL row shows both boxes checked. Visible columns come first, then the rest in
            // DisplayIndex order.
            var sql = @"SELECT c.ID,c.DisplayIndex,c.ColName,Title=ISNULL(l.I18nCaption,c.ColName)
    ,Visible=convert(bit, CASE WHEN isnull(ga.Allowed,3) & 1=1 THEN 1 else 0 end)
    ,AllowEdit=convert(bit, CASE WHEN isnull(ga.Allowed,3) & 2=2 THEN 1 else 0 end)
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID
	LEFT JOIN dbo.sys_GroupAcl ga  WITH(NOLOCK) ON c.ID=ga.TargetID AND ga.TargetType=4 
		AND ga.GroupID=@GroupID
	LEFT JOIN dbo.sys_I18n l WITH(NOLOCK) ON g.ColName=l.I18nForm AND l.I18nCode=c.ColName
WHERE g.ColName=@Grid and isnull(c.Mask,3) & 1=1
order by CASE WHEN isnull(ga.Allowed,c.Mask) & 1=1 THEN 1 else 0 end desc,c.DisplayIndex";
            var dt = Db.QueryReturnTable(sql,
                "@GroupID", SqlDbType.NVarChar, grpId,
                "@Grid", SqlDbType.NVarChar, grid);

            gGridColumns.Redraw = false;
            gGridColumns.ExtendLastCol = false;
            gGridColumns.DataSource = dt;
            gGridColumns.Options.HideColumns("ID");
            gGridColumns.Column("DisplayIndex").Caption("Thứ tự").Width(50);
            gGridColumns.Column("ColName").Caption("Cột").Width(150).AllowEdit(false);
            gGridColumns.Column("Visible").Caption("Xem").Width(50);
            gGridColumns.Column("AllowEdit").Caption("Sửa").Width(50);
            gGridColumns.Column("Title").Caption("Tên cột").Width(gGridColumns.Width - 360);
            gGridColumns.SetFormatGrid();
        }

        private void SaveModuleAllowed()
        {
            var grpId = GroupID;
            if (grpId <= 0)
                return;
            var moduleId = PrineVo.Menus.ModuleRegistry.ModuleID(cboModule.SelectedValue);
            // Reads or creates this group's single module-level row (TargetType 1) and writes the
            // toggle as Allowed 1 or 0 through QueryUpdateTable.
            string sql = @"select *
from sys_GroupAcl ga WITH(NOLOCK)
where ga.TargetType= 1 and ga.GroupID=@GroupID and ga.TargetID=@ModuleID";
            var dt = Db.QueryReturnTable(sql, "@GroupID", SqlDbType.BigInt, grpId,
                "@ModuleID", SqlDbType.BigInt, moduleId);
            if (dt.Rows.Count <= 0)
            {
                dt.Rows.Add(dt.NewRow());
            }
            var dr = dt.Rows[0];
            int allowed = togModuleAllowed.Checked ? 1 : 0;
            dr["GroupID"] = grpId;
            dr["TargetType"] = 1;
            dr["TargetID"] = moduleId;
            dr["Allowed"] = allowed;
            Db.QueryUpdateTable("select * from sys_GroupAcl WITH(NOLOCK)", dt);
            // When the user flips the module toggle, every menu row in gForm gets the same Allowed
            // value; existing TargetType 2 rows are updated and absent ones are added.
            // SaveFormView sets IsTogChecking before turning the module on, so granting one menu
            // does not grant all the others.
            if (!IsTogChecking)
            {
                sql = @"select a.* 
from sys_GroupAcl a  WITH(NOLOCK)
left join sys_ModuleMenu m WITH(NOLOCK) ON m.MenuID = a.TargetID AND a.TargetType = 2 AND a.GroupID = @GroupID 
where a.GroupID=@GroupID and a.TargetType=2
	and m.ModuleID=@ModuleID;";
                var dtMenu = Db.QueryReturnTable(sql,
                                        "@GroupID", SqlDbType.BigInt, grpId,
                                        "@ModuleID", SqlDbType.BigInt, moduleId);
                var menuTable = gForm.Table;
                foreach (DataRow row in menuTable.Rows)
                {
                    long menuId = CoreCols.GetLong("MenuID", row);
                    var newMenuRow = DataUtil.SelectOne(dtMenu, $"TargetID={menuId}");
                    if (newMenuRow == null)
                    {
                        newMenuRow = dtMenu.NewRow();
                        newMenuRow["GroupID"] = grpId;
                        newMenuRow["TargetType"] = 2;
                        newMenuRow["TargetID"] = menuId;
                        newMenuRow["Allowed"] = allowed;
                        dtMenu.Rows.Add(newMenuRow);
                    }
                    else
                    {
                        newMenuRow["Allowed"] = allowed;
                    }
                }
                Db.QueryUpdateTable("select * from sys_GroupAcl", dtMenu);
            }
            // Reloads the menu tab so that Allowed and AclID reflect the saved rows.
            Msg.UpdateOk();
            LoadMenuByRole();
        }

        private void SaveFormText(object sender, EventArgs e)
        {
            // Runs when the title box button is clicked. Empty titles are refused with a warning,
            // and unchanged titles are not saved.
            if (IsLoading)
                return;
            var btn = sender as MetroFramework.Controls.MetroTextBox;
            if (btn == null)
            {
                return;
            }
            if (object.Equals(btn.Text, CoreCols.GetString("Caption", gForm)))
                return;
            var menuName = CoreCols.GetString("MenuName", gForm);
            var name = btn.Text;
            if (string.IsNullOrEmpty(name))
            {
                Msg.Warning("Tên hiển thị không được để trống");
                return;
            }
            // The caption is stored as the Main translation of the menu name, which is the same
            // row LoadMenuByRole prefers for captions. The row is created when none exists.
            string sqlI18n = @"select * from sys_I18n WITH(NOLOCK) where I18nForm='Main' and I18nCode=@Menu";
            var dtI18n = Db.QueryReturnTable(sqlI18n, "@Menu", SqlDbType.NVarChar, menuName);
            if (dtI18n.Rows.Count <= 0)
            {
                dtI18n.Rows.Add(dtI18n.NewRow());
            }
            var dr = dtI18n.Rows[0];
            dr["I18nForm"] = "Main";
            dr["I18nCode"] = menuName;
            dr["I18nCaption"] = name;
            Db.QueryUpdateTable("select * from sys_I18n", dtI18n);
            // The grid cell is updated too, so the next comparison against Caption sees the saved
            // text.
            CoreCols.SetValue("Caption", gForm, btn.Text);
            Msg.SaveOk();
        }

        private void SaveFormView(bool enabled, bool reload)
        {
            // Re-entry guard: the toggle changes made below raise events that lead back into this
            // method.
            if (IsTogChecking)
                return;
            IsTogChecking = true;
            try
            {
                int allow = enabled ? 1 : 0;
                // When the row has no AclID, any old row for this group and menu is deleted and a
                // new one inserted. The new AclID is then read back into the grid so later saves
                // take the update path.
                if (CoreCols.GetLong("AclID", gForm) <= 0)
                {
                    var menuId = CoreCols.GetLong("MenuID", gForm);
                    var sql = "insert into sys_GroupAcl values(@GroupID,2,@TargetID,@Allowed)";
                    try
                    {
                        Db.ExecNonQuery("delete from sys_GroupAcl where TargetType=2 and GroupID=@GroupID and TargetID=@TargetID",
                            "@GroupID", SqlDbType.BigInt, GroupID,
                            "@TargetID", SqlDbType.NVarChar, menuId
                            );
                        Db.ExecNonQuery(sql, "@GroupID", SqlDbType.BigInt, GroupID,
                            "@TargetID", SqlDbType.NVarChar, menuId,
                            "@Allowed", SqlDbType.NVarChar, allow);
                    }
                    catch
                    {
                        sql = "update sys_GroupAcl set Allowed=@Allowed where AclID=@AclID";
                        Db.ExecNonQuery(sql, "@AclID", SqlDbType.NVarChar, menuId,
                            "@Allowed", SqlDbType.NVarChar, allow);
                    }
                    CoreCols.SetValue("AclID", gForm, Fields.ToLong(Db.QueryScalar("select AclID from sys_GroupAcl WITH(NOLOCK) where TargetType=2 and GroupID=@GroupID and TargetID=@TargetID",
                        "@GroupID", SqlDbType.BigInt, GroupID,
                        "@TargetID", SqlDbType.NVarChar, menuId), 0));
                }
                else
                {
                    var sql = "update sys_GroupAcl set Allowed=@Allowed where AclID=@AclID";
                    Db.ExecNonQuery(sql, "@AclID", SqlDbType.NVarChar, CoreCols.GetLong("AclID", gForm),
                        "@Allowed", SqlDbType.NVarChar, allow);
                }
                // Keeps the grid cell in step, then sets every ACL control of the form to match
                // the menu right.
                CoreCols.SetValue("Allowed", gForm, allow);
                SaveFormAllControl(enabled);
                // Granting a menu also turns its module on. The toggle handler saves the module
                // right, and IsTogChecking stops that change from spreading to every menu.
                if (enabled && !togModuleAllowed.Checked)
                {
                    // Mở module lên
                    togModuleAllowed.Checked = true;
                }

                // Đồng bộ hóa trên 2 phần 
                togPemItemView.Checked = enabled;
                // Shows the saved message; timer1 hides it after its 1000 ms interval.
                lblSaveOk.Visible = true;
                timer1.Start();
            }
            finally
            {
                IsTogChecking = false;
            }
        }

        private void SaveFormAllControl(bool enableForm)
        {
            if (CurrentUser.NeedUpgrade)
            {
                Msg.NeedUpgrade();
                return;
            }
            var grpId = GroupID;
            // Works on the form name of the selected menu row. The insert adds a TargetType 3 row
            // with Allowed 3 for each HasAcl control that has none. The update then sets all of
            // them to 3 when the form is enabled, or to 0 when it is not.
            var menu = CoreCols.GetString("ControlName", gForm);
            // Phân bổ quyền cho từng nút vào, sửa xóa...
            Db.ExecNonQuery(@"insert into sys_GroupAcl(GroupID,TargetType,TargetID,Allowed)
SELECT GroupID=@GroupID,TargetType=3,TargetID=c.ControlID,Allowed=3
FROM sys_ModuleControl c WITH(NOLOCK)
  INNER JOIN sys_ModuleMenu m WITH(NOLOCK) ON c.FormID = m.FormID 
WHERE m.FormName=@FormName and c.HasAcl=1
and not exists (select 1 from sys_GroupAcl WITH(NOLOCK) where GroupID=@GroupID and TargetType=3 and TargetID=c.ControlID)",
                "@FormName", SqlDbType.NVarChar, menu,
                "@GroupID", SqlDbType.BigInt, grpId,
                "@Allowed", SqlDbType.Int, enableForm ? 3 : 0
                );
            Db.ExecNonQuery(@"update ga
set Allowed=@Allowed
from sys_GroupAcl ga 
inner join sys_ModuleControl c on ga.TargetType=3 and ga.TargetID=c.ControlID
  INNER JOIN sys_ModuleMenu m ON c.FormID = m.FormID 
WHERE m.FormName=@FormName and c.HasAcl=1 
and ga.GroupID=@GroupID",
                "@FormName", SqlDbType.NVarChar, menu,
                "@GroupID", SqlDbType.BigInt, grpId,
                "@Allowed", SqlDbType.Int, enableForm ? 3 : 0
                );
        }

        private void SaveFormControlInternal()
        {
            // Saves the rights of the edited gFormControl row; nothing happens unless both the
            // menu's form name and the control name are present.
            var grpId = GroupID;
            var menu = CoreCols.GetString("ControlName", gForm);
            var control = CoreCols.GetString("ControlName", gFormControl);
            var visible = CoreCols.GetBool("Visible", gFormControl);
            var enabled = CoreCols.GetBool("Enabled", gFormControl);
            if (string.IsNullOrEmpty(control)
                || string.IsNullOrEmpty(menu))
                return;
            // Allowed packs visible as 1 and enabled as 2: visible only gives 1, enabled only
            // gives 2, both give 3 and neither gives 0.
            int allow = (visible ? 1 : 0) +
                (enabled ? 2 : 0);
            // Makes sure a row exists (created with 3), then the update writes the new value only
            // where it differs.
            Db.ExecNonQuery(@"insert into sys_GroupAcl(GroupID,TargetType,TargetID,Allowed)
SELECT GroupID=@GroupID,TargetType=3,TargetID=c.ControlID,Allowed=3
FROM sys_ModuleControl c WITH(NOLOCK)
  INNER JOIN sys_ModuleMenu m WITH(NOLOCK) ON c.FormID = m.FormID 
WHERE m.FormName=@FormName and c.ControlName=@Control
and not exists (select 1 from sys_GroupAcl WITH(NOLOCK) where GroupID=@GroupID and TargetType=3 and TargetID=c.ControlID);",
                "@FormName", SqlDbType.NVarChar, menu,
                "@Control", SqlDbType.NVarChar, control,
                "@GroupID", SqlDbType.BigInt, grpId,
                "@Allowed", SqlDbType.Int, allow
                );
            Db.ExecNonQuery(@"update ga
set Allowed=@Allowed
from sys_GroupAcl ga 
inner join sys_ModuleControl c on ga.TargetType=3 and ga.TargetID=c.ControlID
  INNER JOIN sys_ModuleMenu m ON c.FormID = m.FormID 
WHERE m.FormName=@FormName and c.ControlName=@Control
and ga.GroupID=@GroupID and ga.Allowed<>@Allowed",
                "@FormName", SqlDbType.NVarChar, menu,
                "@Control", SqlDbType.NVarChar, control,
                "@GroupID", SqlDbType.BigInt, grpId,
                "@Allowed", SqlDbType.Int, allow
                );
            lblSaveOk.Visible = true;
            timer1.Start();
        }

        private void AddRole()
        {
            // With copyGroupId at 0, the new group starts with no rights.
            copyGroupId = 0;
            txtRoleName.Clear();
            txtRoleName.Focus();
            // A blank row is added to the group grid, and add mode locks the grid until the group
            // is saved or the list is refreshed.
            gGroup.AddItem("");
            EnableControl(true);
        }

        private void CopyRole()
        {
            // The source group is read before the blank row is added.
            copyGroupId = GroupID;
            txtRoleName.Clear();
            txtRoleName.Focus();
            gGroup.AddItem("");
            EnableControl(true);
        }

        private void SaveRole()
        {
            if (CurrentUser.NeedUpgrade) {
                Msg.NeedUpgrade();
                return;
            }
            // The name is trimmed, and an empty name stops the save with a warning.
            string roleName = txtRoleName.Text.Trim();
            bool checkNamespace = string.IsNullOrEmpty(roleName);
            if (checkNamespace)
            {
                Msg.Warning("Tên nhóm không được để trống");
                return;
            }
            // A disabled group grid means add mode was entered through EnableControl(true), so a
            // new row is inserted; otherwise the selected group is updated.
            bool updateState = gGroup.Enabled;
            int groupType = CoreCols.GetInt("GroupType", gGroup);
            // Keeps system bit 1 of the current type and adds 2 for admin or 4 otherwise. For
            // example, a current type of 5 with admin checked gives 1 + 2 = 3.
            groupType = ((groupType & 1) == 1 ? 1 : 0) + (chkGroupTypeAdmin.Checked ? 2 : 4);
            if (updateState)
            {
                var groupId = GroupID;
                if (groupId <= 0)
                    return;
                string sql = "Update sys_GroupUser set GroupName=@Name,GroupType=@Type where GroupID=@GroupID";
                Db.ExecNonQuery(sql,
                    "@Name", SqlDbType.NVarChar, roleName,
                    "GroupID", SqlDbType.BigInt, groupId,
                    "@Type", SqlDbType.Int, groupType);
                Msg.SaveOk();
                btnRefreshGroup.PerformClick();
            }
            else
            {
                // The insert builds an empty typed row from a top 0 query, fills GroupName,
                // GroupNameE and GroupType, and saves it. The new id is then taken as the highest
                // GroupID.
                var dt = Db.QueryReturnTable(@"select top 0 * from sys_GroupUser");
                var dr = dt.NewRow();
                dt.Rows.Add(dr);
                dr["GroupName"] = roleName;
                dr["GroupNameE"] = roleName;
                dr["GroupType"] = groupType;
                Db.QueryUpdateTable("select * from sys_GroupUser", dt);
                dt = Db.QueryReturnTable("select top 1 * from sys_GroupUser WITH(NOLOCK) order by GroupID desc");
                if (dt.Rows.Count <= 0)
                {
                    Msg.Error("Không thể tạo nhóm người dùng mới.");
                    return;
                }
                var newGroupId = CoreCols.GetLong("GroupID", dt.Rows[0]);
                // For a copy, every ACL row of the source group is duplicated under the new id.
                if (copyGroupId > 0)
                {
                    Db.ExecNonQuery(@"insert into sys_GroupAcl
select GroupID=@NewGroup,TargetType,TargetID,Allowed
from sys_GroupAcl WITH(NOLOCK) where GroupID=@FromGroup",
                        "@NewGroup", SqlDbType.BigInt, newGroupId,
                        "@FromGroup", SqlDbType.BigInt, copyGroupId);
                }
                Msg.SaveOk();
                btnRefreshGroup.PerformClick();
            }
        }

        private void DeleteRole()
        {
            int groupId = GroupID;
            if (groupId <= 0)
                return;
            if (groupId >= 10 && groupId <= 12)
            {
                Msg.Warning("Bạn không thể xóa nhóm mặc định");
                return;
            }
            // A group that still has users cannot be deleted, and the warning shows how many there
            // are.
            var cUser = Fields.ToLong(Db.QueryScalar(@"select count(*) from sys_User WITH(NOLOCK) where GroupID = @GroupID", 
                "@GroupID", SqlDbType.BigInt, groupId), 0);
            if (cUser > 0)
            {
                Msg.Warning($"Đang có {cUser} user thuộc nhóm này, không được phép xóa nhóm");
                return;
            }
            var rs = Msg.Question("Bạn có chắc muốn xóa nhóm " + txtRoleName.Text + "?");
            if (rs != DialogResult.Yes)
            {
                return;
            }
            // ACL rows are deleted before the group, both in one ExecTran call, and the list is
            // refreshed only on success.
            Db.ExecTran((db) =>
            {
                db.ExecNonQuery("delete from sys_GroupAcl where GroupID=@GroupID", "@GroupID", SqlDbType.BigInt, groupId);
                db.ExecNonQuery("delete from sys_GroupUser where GroupID=@GroupID", "@GroupID", SqlDbType.BigInt, groupId);
            }, (ex) => Msg.Error("Không xóa nhóm được", ex), () =>
            {
                Msg.Info("Xóa nhóm thành công");
                btnRefreshGroup.PerformClick();
            });
        }

        private void SaveGrid()
        {
            var groupId = GroupID;
            var gFormName = CoreCols.GetString("Grid", gFormOfGrid);
            if (groupId <= 0 || string.IsNullOrEmpty(gFormName))
                return;
            // Loads this group's TargetType 4 rows for the grid's columns. Columns without such a
            // row come back as all-null rows, which the TargetID lookup below does not match, so a
            // new row is added for them.
            string sql = @"SELECT ga.*
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID
	LEFT JOIN dbo.sys_GroupAcl ga WITH(NOLOCK) ON c.ID=ga.TargetID AND ga.TargetType=4 
		AND ga.GroupID=@GroupID 
WHERE g.ColName=@Grid";
            var dt = Db.QueryReturnTable(sql,
                "@GroupID", SqlDbType.NVarChar, groupId,
                "@Grid", SqlDbType.NVarChar, gFormName);

            var dtControl = gGridColumns.Table;
            var dtI18n = Db.QueryReturnTable("select * from sys_I18n where I18nForm=@Grid",
                "@Grid", SqlDbType.NVarChar, gFormName);
            var dtModuleGrid = Db.QueryReturnTable(@"SELECT c.*
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID
WHERE g.ColName=@Grid",
                "@Grid", SqlDbType.NVarChar, gFormName);
            // index numbers the visible columns in grid order. For example, visible, hidden,
            // visible gives DisplayIndex 0, then the hidden row's own value, then 1.
            int index = 0;
            foreach (DataRow col in dtControl.Rows)
            {
                long gridId = CoreCols.GetLong("ID", col);
                var dr = DataUtil.SelectOne(dt, $"TargetID={gridId}");
                if (dr == null)
                {
                    dr = dt.NewRow();
                    dt.Rows.Add(dr);
                    dr["TargetType"] = 4;
                    dr["TargetID"] = gridId;
                    dr["GroupID"] = groupId;
                }
                // Bit 4 of the stored Allowed is read and passed to ColView.GetMask along with the
                // Visible and AllowEdit cells; a newly added row reads as 0.
                var allowed = CoreCols.GetInt("Allowed", dr, 0);
                var hasColumn = (allowed & 4) == 4;
                bool visible = CoreCols.GetBool("Visible", col, false);
                dr["Allowed"] = ColView.GetMask(visible, CoreCols.GetBool("AllowEdit", col, false), hasColumn);
                string columnCode = CoreCols.GetString("ColName", col);
                // Each column title is stored as the translation of the column name under the
                // grid's key, and the row is created when absent.
                var i18nRow = dtI18n.Select("I18nCode='" + columnCode + "'").FirstOrDefault();
                if (i18nRow == null)
                {
                    i18nRow = dtI18n.NewRow();
                    dtI18n.Rows.Add(i18nRow);
                    i18nRow["I18nCode"] = columnCode;
                    i18nRow["I18nForm"] = gFormName;
                }
                i18nRow["I18nCaption"] = CoreCols.GetString("Title", col);
                var rowColumn = DataUtil.SelectOne(dtModuleGrid, $"ColName='" + columnCode + "'");
                if (rowColumn != null)
                    rowColumn["DisplayIndex"] = visible ? index++ : CoreCols.GetInt("DisplayIndex", col, 0);
            }
            // Writes the rights, the titles and the display order, then reports success.
            Db.QueryUpdateTable("select * from sys_GroupAcl", dt);
            Db.QueryUpdateTable("select * from sys_I18n", dtI18n);
            Db.QueryUpdateTable("select * from sys_ModuleGrid", dtModuleGrid);
            Msg.SaveOk();
        }

        #endregion

        private void gFormControl_AfterEdit(object sender, RowColEventArgs e)
        {
            // Edits to Visible or Enabled save the control's rights at once; Caption edits are not
            // saved here.
            var col = gFormControl.Cols[e.Col].Name;
            if (CoreCols.Is("Visible", col))
            {
                SaveFormControlInternal();
            }
            else if (CoreCols.Is("Enabled", col))
            {
                SaveFormControlInternal();
            }
            else if (CoreCols.Is("Caption", col))
            {

            }
        }

        private void tlsSetting_Click(object sender, EventArgs e)
        {
            var g = gForm;
            if (ActiveControl is AdaGrid gFocus)
                g = gFocus;
            var setting = new PrineVo.Module.Settings.FormSetting();
            setting.WithControls(this, "lblS504_PhanQuyen", Name);
            MainUI.ShowUC(tlsSetting.Text, setting);
        }

        private void tlsSaveGrid_Click(object sender, EventArgs e)
        {
            // Saves the layout of every grid that TypeLoader finds on this form.
            var grds = TypeLoader.GetGrids(this);
            foreach (var g in grds)
            {
                g.SaveFormatGrid();
            }
            Msg.SaveOk();
        }

        private void btnResetPwd_Click(object sender, EventArgs e)
        {
            var userId = CoreCols.GetString("UserID", gUser);
            // Opens the password dialog for the selected user id.
            MainUI.LoadDialog(sender, () => new CyreLia.FrmUserMatKhau(userId));
        }

        private void gForm_MouseLeave(object sender, EventArgs e)
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Hides the save message on the first tick and stops the timer, so the message shows
            // for one interval.
            lblSaveOk.Visible = false;
            timer1.Stop();
        }

        private void lblRoleName_Click(object sender, EventArgs e)
        {

        }

        private void txtRoleName_Click(object sender, EventArgs e)
        {

        }

        private void metroGroupBox1_Enter(object sender, EventArgs e)
        {

        }
        private void cboLoaiQuyen_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the right type reloads the control list for the selected menu.
            LoadFormDetail();
        }
    }
}
