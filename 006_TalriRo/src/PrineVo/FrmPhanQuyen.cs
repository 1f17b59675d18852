/*
 * Lets an operator view and edit access rights for either a user group or a single user, on whole
 * forms or on data grids. gUser lists groups or users. Clicking one of its rows, then a node in
 * gTree (form rights) or gTreeGrid (grid rights), loads the matching rows into dtRole, which gRole
 * shows and chkCheckAll edits. F4 writes dtRole back, clears the cache and reloads the same node.
 * The radGroup/radUser and radPhanQuyenForm/radPhanQuyenGrid pairs choose the branch in most
 * methods. On load, setupform fills gUser with groups and sets isLoadData before radUser is
 * checked and reloads it with users.
 */
using TalriRo;
using TalriRo.Funcs;
using CyreLia;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    using Msg = Views.Msg;

    /// <summary>
    /// A form built on SydaraForm. Its buttons btnF4, btnESC, flpButtons and lblLine come from the
    /// base class, since this class does not declare them.
    /// </summary>
    public class frmPhanQuyen : SydaraForm
    {
        #region == FIELDS ==
        /// <summary>
        /// Stays false until setupform has bound gUser once. The two actor radio handlers return
        /// while it is false, so changes to the radio buttons during construction do not reload the
        /// grid.
        /// </summary>
        private bool isLoadData;
        /// <summary>
        /// Empty in group mode and set to the gUser row's UserID in user mode. It is passed to
        /// GetRole/GetGridRole to tell a group's rights from one user's rights.
        /// </summary>
        private string selectedUserId = "";

        /// <summary>
        /// Starts as an empty table, so the Rows.Count checks work before anything is loaded. Each
        /// tree click replaces it with a new table that gRole is bound to, and F4 saves whichever
        /// table it holds then.
        /// </summary>
        private DataTable dtRole;
        #endregion
        public frmPhanQuyen()
        {
            this.InitializeComponent();

            isLoadData = false;
            dtRole = new DataTable();
            gTree.AllowEditing = false;
            gTreeGrid.AllowEditing = false;
            this.gTreeGrid.MouseClick += GTreeGrid_MouseClick;

            // The grid-rights mode can only be chosen when the system parameter allows it.
            // Otherwise the form stays in form-rights mode.
            radPhanQuyenGrid.Enabled = ThamSoHeThong.IsPhanQuyenGrid;

            // The search box first points at gTreeGrid. LoadLoaiPhanQuyen later points it at
            // whichever tree is on the visible tab.
            txtTimKiemGrid.g = this.gTreeGrid;
        }

        private void setupform()
        {
            // Redraw is off while the data source is swapped and formatted, so the grid paints
            // once at the end.
            gUser.Redraw = false;
            gUser.DataSource = HeThongFuncs.GetGroup();
            // Set before formatgrid and before Load checks radUser, so the radUser handler that
            // fires next does reload the list.
            isLoadData = true;

            formatgrid();
            gUser.Redraw = true;

            // radPhanQuyenForm is already checked in InitializeComponent before its handler is
            // attached, so this may raise no event. LoadLoaiPhanQuyen is therefore called
            // directly.
            radPhanQuyenForm.Checked = true;
            LoadLoaiPhanQuyen();
        }

        private void formatgrid()
        {
            try
            {
                gUser.AllowEditing = false;

                // Group mode groups rows on GroupID under a "Nhóm người dùng" caption. User mode
                // hides both group columns and groups on UserID and GroupName.
                if (radGroup.Checked)
                {
                    // Subtotal(Clear) removes the node rows left from an earlier grouping before
                    // grouping again.
                    gUser.Subtotal(AggregateEnum.Clear);
                    gUser.Options.HideColumns("GroupID");
                    gUser.Cols["GroupNameE"].Caption = "Nhóm người dùng";
                    gUser.Options.GroupOns("GroupID");
                }
                else
                {
                    gUser.Options.HideColumns("GroupID", "GroupName");
                    gUser.Cols["UserID"].Caption = "Người dùng";
                    gUser.Options.GroupOns("UserID", "GroupName");
                }

                gUser.AfterFormat();
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        private void frmPhanQuyen_aaSaveFormatGrids(object sender, EventArgs e)
        {
            try
            {
                // The layout key depends on the mode, so group and user layouts of gRole and gUser
                // are stored apart.
                if (dtRole.Rows.Count > 0 || dtRole != null)
                {
                    if (radGroup.Checked)
                    {
                        gRole.SaveFormatGrid("frmPhanQuyen.gRoleGroup");
                    }
                    else
                    {
                        gRole.SaveFormatGrid("frmPhanQuyen.gRoleUser");
                    }
                }

                gTree.SaveFormatGrid("frmPhanQuyen.gTree");
                if (radGroup.Checked)
                {
                    gUser.SaveFormatGrid("frmPhanQuyen.gGroup");
                }
                else if (radUser.Checked)
                {
                    gUser.SaveFormatGrid("frmPhanQuyen.gUser");
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        private void frmPhanQuyen_KeyDown(object sender, KeyEventArgs e)
        {
            // The handlers ignore sender and e, so passing null is enough.
            if (e.KeyCode == Keys.F3)
            {
                btnF3_Click(null, null);
            }
            else if (e.KeyCode == Keys.F5)
            {
                btnF5_Click(null, null);
            }
        }

        private void frmPhanQuyen_Load(object sender, EventArgs e)
        {
            // setupform must run first: it sets isLoadData, which lets the radUser check on the
            // next line reload gUser with users.
            this.setupform();
            UISetting.SetControl(this);
            radUser.Checked = true;
        }

        private void gUser_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
        }

        private void formatPermissionTree()
        {
            // The caption column is moved to position 4, and the tree is grouped on it and on
            // Level02Name. The helper columns are hidden but stay readable, since
            // LoadSelectedTreeNode reads Level02 and FormName from them.
            gTree.Column("ControlCaption").Move(4).Caption("Chức năng nghiệp vụ");
            gTree.Options.GroupOns("ControlCaption", "Level02Name");

            gTree.Options.HideColumns("Level02", "Level02Name", "STTu", "FormName");

            gTree.AfterFormat();
        }

        private void formatTreeGrid()
        {
            this.gTreeGrid.Cols["ControlCaption"].Caption = "Lưới dữ liệu";
            // Grouped first by grid name, then by form type and caption. FormName stays hidden but
            // is read on click.
            this.gTreeGrid.Options.GroupOns("GridViewName", "FormType", "ControlCaption");
            this.gTreeGrid.Options.HideColumns("FormName");
            this.gTreeGrid.AfterFormat();
        }

        public void btnF4_Click(object sender, EventArgs e)
        {
            // An empty dtRole means no node has been loaded, or gUser_MouseClick has just cleared
            // it, so there is nothing to save and no prompt is shown.
            if (dtRole.Rows.Count == 0)
            {
                return;
            }

            // With group mode and lblTenUser "Admin", the prompt reads "…cho nhóm [Admin] không
            // ?".
            string s = string.Format("Bạn có muốn lưu phân quyền cho {0} [{1}] không ?", radGroup.Checked ? "nhóm" : "người dùng", lblTenUser.Text);
            if (Msg.Question(s) != DialogResult.Yes)
            {
                return;
            }
            if (radPhanQuyenForm.Checked)
            {
                SavePhanQuyenForm();
            }
            else
            {
                SavePhanQuyenGrid();

            }
            // Cleared after every save, so permission data cached elsewhere is read again. The
            // role list is then reloaded from the database for the same node of the tree in use.
            CacheManager.Clear();
            if (radPhanQuyenForm.Checked) { LoadSelectedTreeNode(); } else { GTreeGrid_MouseClick(null, null); }
        }

        private void SavePhanQuyenForm()
        {
            if (radGroup.Checked)
            {
                // Falls back to 0 when the current gUser row has no GroupID.
                int groupID = Fields.ToInt(gUser.GetValue("GroupID"), 0);

                // dtRole is written to sys_Acl first, then sys_UpdateAllUserAclFromGroup runs with
                // that GroupID in the same callback, so the procedure sees the rows just written.
                Db.ExecTranError(db =>
                    {
                        db.UpdateTable("Select * from sys_Acl", dtRole);
                        db.ExecProc_NonQuery("sys_UpdateAllUserAclFromGroup", "@GroupID", SqlDbType.Int, groupID);
                    }
                 );
            }
            else if (radUser.Checked)
            {
                HeThongFuncs.Save_Permission(dtRole);
            }

            Msg.SaveOk();
        }

        private void SavePhanQuyenGrid()
        {
            // When nothing was edited, it returns before any database call and shows no "saved"
            // message.
            if (dtRole.GetChanges() == null) { return; }

            // copy dtRole sang 1 table theo đúng cấu trúc.
            DataTable dtCopy = dtRole.Clone();

            var columns = DataUtil.GetColumns(dtRole);
            foreach (DataRow r in dtRole.Rows)
            {
                var rNew = dtCopy.NewRow();
                DataUtil.CopyRow(r, rNew, columns);
                dtCopy.Rows.Add(rNew);
            }

            int groupId = Fields.ToInt(gUser.GetValue("GroupID"), 0);

            // Both values come from the gTreeGrid row still selected. GridViewName is what
            // sys_Acl.FormName holds for grid rights.
            string formName = Fields.ToText(this.gTreeGrid.GetValue("FormName"), "");
            string gridName = Fields.ToText(this.gTreeGrid.GetValue("GridViewName"), "");
            string[] arr = gridName.Split('.');
            string colFormName = arr[1];

            if (radGroup.Checked)
            {
                Db.ExecTranError(db =>
                    {
                        // Removes every sys_Acl row of this group for the grid, user copies
                        // included, so the insert below does not add to copies that already exist.
                        db.ExecNonQuery("delete from sys_Acl where GroupID = @GroupID and FormName = @GridViewName", "@GroupID", SqlDbType.Int, groupId, "@GridViewName", SqlDbType.NVarChar, gridName);

                        // Saves the new group rows through a select limited to rows with no
                        // UserID.
                        db.UpdateTable("Select * from sys_Acl where isnull(userid,'')=''", dtCopy);

                        string script = @"insert into sys_Acl
select a.GroupID,u.UserID,a.ModuleID,a.FormName,a.ControlName,a.ControlCaption
,a.AclType,a.IsEnabled,a.IsSystem,a.IsVisible,a.Mask
 from sys_Acl a
inner join sys_User u on a.GroupID = u.GroupID
where a.GroupID = @GroupID and a.FormName = @GridViewName";

                        // Copies each group row just saved once for every sys_User in the group.
                        // For 2 saved rows and 3 users, 6 rows are added.
                        db.ExecNonQuery(script, "@GroupID", SqlDbType.Int, groupId, "@GridViewName", SqlDbType.NVarChar, gridName);
                    }
                );
            }
            else if (radUser.Checked)
            {
                string userid = Fields.ToText(gUser.GetValue("UserID"), "");

                // Grid permission rows for a user are stored under the grid name. Only that user's
                // rows for this grid are removed before dtCopy is saved.
                string deleteScript = @"delete from sys_Acl where GroupID = @GroupID 
    and UserID = @UserID
    and FormName = @FormName";
                // The user's rows for this grid are deleted, then dtCopy is saved. dtCopy holds
                // all the grid's rows in the Added state, so the saved rows replace the deleted
                // ones.
                Db.QueryNonQuery(deleteScript, "@GroupID", SqlDbType.Int, groupId, "@UserID", SqlDbType.NVarChar, userid, "@FormName", SqlDbType.NVarChar, gridName);
                HeThongFuncs.Save_Permission(dtCopy);
            }

            Msg.SaveOk();
        }

        public void btnF3_Click(object sender, EventArgs e)
        {
            if (radGroup.Checked)
            {
                // Both editors open without blocking and report back through events: onLoadGroup
                // for groups, onLoadUser for users. frmUser gets an empty user id and the current
                // GroupID as its starting group.
                frmGroup frm = new frmGroup();
                frm.aaLoadGroup += new frmGroup.aaLoadGroupEventHandler(onLoadGroup);
                frm.Owner = this;
                frm.Show();
            }
            else
            {
                frmUser frm = new frmUser("", CoreCols.GetInt("GroupID", gUser));
                frm.AfterUpdateUser += new frmUser.AfterUpdateUserEventHandler(onLoadUser);
                frm.Owner = this;
                frm.Show();
            }

        }

        public void btnF5_Click(object sender, EventArgs e)
        {
            try
            {
                if (radGroup.Checked)
                {
                    // Node rows are group headers made by GroupOns, so deleting is refused on
                    // them.
                    Row selectedRow = gUser.Rows[gUser.Row];
                    if (selectedRow.IsNode) { return; }

                    string group_Id = Fields.ToText(selectedRow["GroupID"], "");
                    string group_Name = Fields.ToText(selectedRow["GroupName"], "");

                    // Groups named exactly "Admin" or "User" cannot be deleted. The match is
                    // case-sensitive.
                    List<string> phanQuyenThuongDung = new List<string>() { "Admin", "User" };

                    if (phanQuyenThuongDung.Contains(group_Name))
                    {
                        Msg.Warning("Không được phép xóa nhóm này.");
                        return;
                    }

                    if (Msg.Question("Bạn có muốn xóa Nhóm " + group_Name + " ?") != DialogResult.Yes)
                    {
                        return;
                    }
                    HeThongFuncs.GroupInfo_Del(group_Id);
                    Msg.Info("Đã xóa!");

                    gUser.Redraw = false;
                    // The group list is read again so the deleted group disappears. The grouping
                    // is then rebuilt by formatgrid.
                    gUser.DataSource = HeThongFuncs.GetGroup();
                    formatgrid();
                    gUser.Redraw = true;
                    gTree.Refresh();
                }
                else if (radUser.Checked)
                {
                    Row selectedRow = gUser.Rows[gUser.Row];
                    if (selectedRow.IsNode) { return; }

                    DataTable dt = gUser.Table;
                    if (dt != null)
                    {
                        // Refuses when the list holds one row or fewer, so at least one user
                        // always remains.
                        if (dt.Rows.Count <= 1)
                        {
                            Msg.Warning("Không được phép xóa hết user.");
                            return;
                        }
                    }

                    string user_Id = Fields.ToText(selectedRow["UserID"], "");

                    // ToLower makes the check case-insensitive, so "Admin" and "ADMIN" are both
                    // protected.
                    if ("admin".Equals(user_Id.ToLower()))
                    {
                        Msg.Warning("Không được phép xóa user admin.");
                        return;
                    }

                    if (Msg.Question("Bạn có muốn xóa user " + user_Id + " ?") != DialogResult.Yes)
                    {
                        return;
                    }
                    HeThongFuncs.UserInfo_Del(user_Id);
                    Msg.Info("Đã xóa!");

                    gUser.Redraw = false;
                    gUser.DataSource = HeThongFuncs.GetUser();
                    gUser.Redraw = true;
                }
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        private void gUser_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Only a left click on a data row switches the selection. LoadNode below runs
                // after any click, so the tree stays fully expanded.
                if (e.Button == MouseButtons.Left)
                {
                    Row selectedRow = gUser.Rows[gUser.Row];
                    if (!selectedRow.IsNode)
                    {
                        LoadTree();
                        lblUser.Text = radGroup.Checked ? "Nhóm người dùng:" : "Người dùng:";
                        lblTenUser.Text = radGroup.Checked ? Fields.ToText(selectedRow["GroupName"], "") : Fields.ToText(selectedRow["UserID"], "");
                        // Clearing the table still bound to gRole empties the rights list until a
                        // tree node is clicked. Until then F4 returns early, so rights loaded for
                        // the previous selection cannot be saved under the new name.
                        dtRole.Clear();
                        gTree.Refresh();
                        gTreeGrid.Refresh();
                    }
                }
                LoadNode();
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        private void LoadTree()
        {
            // Each tree is read from the database only while its table is null or empty. Later
            // calls reuse the loaded rows.
            if (radPhanQuyenForm.Checked)
            {
                DataTable dt = gTree.Table;
                if (dt == null || dt.Rows.Count <= 0)
                {
                    gTree.Redraw = false;
                    gTree.DataSource = HeThongFuncs.GetPermissionTree();
                    formatPermissionTree();
                    gTree.Redraw = true;
                }
            }
            else
            {
                DataTable dt = gTreeGrid.Table;
                if (dt == null || dt.Rows.Count <= 0)
                {
                    gTreeGrid.Redraw = false;
                    gTreeGrid.DataSource = HeThongFuncs.GetTreeGrid();
                    formatTreeGrid();
                    gTreeGrid.Redraw = true;
                }
            }
        }

        private void LoadNode()
        {
            // Starts after the fixed header rows and expands every node row of gTree. gTreeGrid is
            // left as it is.
            for (int r = gTree.Rows.Fixed; r <= gTree.Rows.Count - 1; r++)
            {
                Row row = gTree.Rows[r];
                if (row.IsNode)
                {
                    row.Node.Expanded = true;
                }
            }
        }

        private void onLoadUser(string userId)
        {
            try
            {
                // An empty userId skips the permission step, but the list is still reloaded. For a
                // real id, CreatePerFromGroup is called with the group returned by GetGroupOfUser.
                if (!string.IsNullOrEmpty(userId))
                {
                    string groupId = HeThongFuncs.GetGroupOfUser(userId);
                    HeThongFuncs.CreatePerFromGroup(groupId, userId);
                }

                gUser.Redraw = false;
                gUser.DataSource = HeThongFuncs.GetUser();
                formatgrid();
                gUser.Redraw = true;
                gTree.Refresh();

                // Reloads gRole for the node still selected in the tree in use, so it shows the
                // rights after the change.
                if (radPhanQuyenForm.Checked) { LoadSelectedTreeNode(); } else { GTreeGrid_MouseClick(null, null); }
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        private void LoadGroup()
        {
            gUser.Redraw = false;
            gUser.DataSource = HeThongFuncs.GetGroup();
            formatgrid();
            gUser.Redraw = true;
            gTree.Refresh();
        }

        private void onLoadGroup()
        {
            LoadGroup();
            // Focus goes back to gUser after the group editor reports a change.
            gUser.Select();
            if (radPhanQuyenForm.Checked) { LoadSelectedTreeNode(); } else { GTreeGrid_MouseClick(null, null); }
        }

        private void gUser_DoubleClick(object sender, EventArgs e)
        {
            // Row 0 is the header, so a double-click there does nothing.
            if (gUser.Row < 1) { return; }
            try
            {
                if (!radGroup.Checked && radUser.Checked && !gUser.Rows[gUser.Row].IsNode)
                {
                    frmUser frm = new frmUser(gUser.GetValueString("UserID"));
                    frm.Owner = this;
                    frm.Show();
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening frmUser is logged and reported as an unknown user.
                Msg.LogError(ex);
                Msg.Warning("Không có user này!");
            }
        }

        private void radGroup_CheckedChanged(object sender, EventArgs e)
        {
            // Also raised when the button is unchecked, which this guard ignores. dtRole is
            // cleared so rights shown for a user are not saved against a group.
            if (!radGroup.Checked || !isLoadData) { return; }
            dtRole.Clear();
            LoadGroup();
        }

        private void radUser_CheckedChanged(object sender, EventArgs e)
        {
            if (!radUser.Checked || !isLoadData) { return; }
            dtRole.Clear();
            gUser.Redraw = false;
            gUser.DataSource = HeThongFuncs.GetUser();
            formatgrid();
            gUser.Redraw = true;
            gTree.Refresh();
        }


        private void gTree_MouseClick(object sender, MouseEventArgs e)
        {
            LoadSelectedTreeNode();
        }

        private void LoadSelectedTreeNode()
        {

            // Rows without both Level02 and FormName cannot identify a form. The click is then
            // ignored and gRole keeps its rows.
            if (string.IsNullOrEmpty(gTree.GetValueString("Level02")) || string.IsNullOrEmpty(gTree.GetValueString("FormName")))
            {
                return;
            }

            try
            {
                this.selectedUserId = "";
                int groupId = 0;
                lblManHinhChucNang.Text = gTree.GetValueString("ControlCaption");

                if (radGroup.Checked)
                {
                    // Both branches read GroupID. Only user mode also sets selectedUserId, which
                    // is how GetRole tells the two cases apart.
                    groupId = Fields.ToInt(gUser.GetValueString("GroupID"), 0);
                }
                else
                {
                    groupId = Fields.ToInt(gUser.GetValueString("GroupID"), 0);
                    this.selectedUserId = gUser.GetValueString("UserID");
                }

                // The old table is dropped rather than cleared, so earlier bindings and edits no
                // longer reach the new dtRole.
                dtRole = HeThongFuncs.GetRole(groupId, selectedUserId, gTree.GetValueString("Level02"), gTree.GetValueString("FormName"));
                gRole.Redraw = false; gRole.DataSource = dtRole; gRole.Redraw = true;
                // Only the caption and the two flags get titles, widths and positions 1 to 3.
                gRole.Options.WithCols(new List<ColView>()
                {
                    ColBuilder.Name("ControlCaption").Title("Chức năng").Size(260).Index(1).Build(),
                    ColBuilder.Name("IsEnabled").Title("Được phép thao tác").Size(100).Index(2).Build(),
                    ColBuilder.Name("IsVisible").Title("Hiển thị").Size(60).Index(3).Build(),
                });
                GridViewSetting.FormatGridView(gRole, true);
                gRole.Refresh();
                // Resets the check-all box for the newly loaded list, with its handler detached so
                // the reset leaves the loaded rights as they are.
                chkCheckAll.CheckedChanged -= chkCheckAll_CheckedChanged;
                chkCheckAll.Checked = false;
                chkCheckAll.CheckedChanged += chkCheckAll_CheckedChanged;
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        private void GTreeGrid_MouseClick(object sender, MouseEventArgs e)
        {
            // Also called with null arguments after a save or an edit. It then reloads the
            // gTreeGrid row still selected, or returns if that row has no form and grid name.
            if (string.IsNullOrEmpty(gTreeGrid.GetValueString("FormName")) ||
                string.IsNullOrEmpty(gTreeGrid.GetValueString("GridViewName")))
            {
                return;
            }

            try
            {
                this.selectedUserId = "";
                int groupId = 0;
                lblManHinhChucNang.Text = gTreeGrid.GetValueString("ControlCaption");

                if (radGroup.Checked)
                {
                    groupId = Fields.ToInt(gUser.GetValueString("GroupID"), 0);
                }
                else
                {
                    groupId = Fields.ToInt(gUser.GetValueString("GroupID"), 0);
                    this.selectedUserId = gUser.GetValueString("UserID");
                }

                // Same role selection as LoadSelectedTreeNode, but rights are fetched per grid.
                // The column layout is left to whatever gRole already has.
                dtRole = HeThongFuncs.GetGridRole(groupId,
                    selectedUserId,
                    gTreeGrid.GetValueString("FormName"),
                    gTreeGrid.GetValueString("GridViewName"));

                gRole.Redraw = false;
                gRole.DataSource = dtRole;
                gRole.Redraw = true;
                gRole.Refresh();

                chkCheckAll.CheckedChanged -= chkCheckAll_CheckedChanged;
                chkCheckAll.Checked = false;
                chkCheckAll.CheckedChanged += chkCheckAll_CheckedChanged;
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        private void LnkResetMatKhau_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FrmUserMatKhau frm = new FrmUserMatKhau();
            frm.ShowDialog();
        }

        private void chkCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            // Does nothing when no rights are loaded.
            if (dtRole == null || dtRole.Rows.Count <= 0) { return; }
            try
            {
                foreach (DataRow r in dtRole.Rows)
                {
                    // Both flags of every row are set, which marks each row as modified. This is
                    // why SavePhanQuyenGrid then finds changes to save.
                    r["IsEnabled"] = chkCheckAll.Checked;
                    r["IsVisible"] = chkCheckAll.Checked;
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        private void btnResetMatKhau_Click(object sender, EventArgs e)
        {
            FrmUserMatKhau frm = new FrmUserMatKhau();
            frm.ShowDialog();
        }

        private void radPhanQuyenForm_CheckedChanged(object sender, EventArgs e)
        {
            LoadLoaiPhanQuyen();

        }

        private void radPhanQuyenGrid_CheckedChanged(object sender, EventArgs e)
        {
            LoadLoaiPhanQuyen();
        }

        /// <summary>
        /// Shows the tab for the chosen mode and points the search box at its tree. LoadTree then
        /// fills that tree only if it is still empty.
        /// </summary>
        private void LoadLoaiPhanQuyen()
        {
            if (radPhanQuyenForm.Checked)
            {
                this.tabLoaiPhanQuyen.SelectedTab = this.tabPhanQuyenForm;
                txtTimKiemGrid.g = gTree;
            }
            else
            {
                this.tabLoaiPhanQuyen.SelectedTab = this.tabPhanQuyenGrid;
                txtTimKiemGrid.g = gTreeGrid;
            }
            this.LoadTree();
        }

        #region Component
        private AdaGrid gUser;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblTenUser;
        private System.Windows.Forms.RadioButton radUser;
        private System.Windows.Forms.RadioButton radGroup;
        private System.Windows.Forms.ToolTip ToolTip1;
        private AdaGrid gRole;
        private AdaGrid gTree;
        private System.Windows.Forms.CheckBox chkCheckAll;
        private System.Windows.Forms.Label lblManHinhChucNang;
        private System.Windows.Forms.Label label1;
        public MetroLink btnF5;
        public MetroLink btnF3;
        private MetroLink btnDoiMatKhau;
        private MetroTabControl tabLoaiPhanQuyen;
        private MetroTabPage tabPhanQuyenForm;
        private MetroTabPage tabPhanQuyenGrid;
        private AdaGrid gTreeGrid;
        private RadioButton radPhanQuyenForm;
        private RadioButton radPhanQuyenGrid;
        private GroupBox grpActorType;
        private GroupBox grpFormGrid;
        private SydaraSearch txtTimKiemGrid;
        /// <summary>
        /// Holds components created with it, such as ToolTip1, and is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and attaches most event handlers. gTreeGrid's click is
        /// attached in the constructor instead. radGroup and radPhanQuyenForm are set to checked
        /// before their handlers are attached, so those first settings raise no handler call.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPhanQuyen));
            Label2 = new Label();
            lblUser = new Label();
            lblTenUser = new Label();
            radUser = new RadioButton();
            radGroup = new RadioButton();
            ToolTip1 = new ToolTip(components);
            chkCheckAll = new CheckBox();
            gTree = new AdaGrid();
            gRole = new AdaGrid();
            gUser = new AdaGrid();
            lblManHinhChucNang = new Label();
            label1 = new Label();
            btnF5 = new MetroLink();
            btnF3 = new MetroLink();
            btnDoiMatKhau = new MetroLink();
            tabLoaiPhanQuyen = new MetroTabControl();
            tabPhanQuyenForm = new MetroTabPage();
            tabPhanQuyenGrid = new MetroTabPage();
            gTreeGrid = new AdaGrid();
            radPhanQuyenForm = new RadioButton();
            radPhanQuyenGrid = new RadioButton();
            grpActorType = new GroupBox();
            grpFormGrid = new GroupBox();
            txtTimKiemGrid = new SydaraSearch();
            ((ISupportInitialize)gTree).BeginInit();
            ((ISupportInitialize)gRole).BeginInit();
            ((ISupportInitialize)gUser).BeginInit();
            tabLoaiPhanQuyen.SuspendLayout();
            tabPhanQuyenForm.SuspendLayout();
            tabPhanQuyenGrid.SuspendLayout();
            ((ISupportInitialize)gTreeGrid).BeginInit();
            grpActorType.SuspendLayout();
            grpFormGrid.SuspendLayout();
            base.SuspendLayout();

            btnF4.Location = new Point(1075, 7);
            btnF4.Click += new EventHandler(btnF4_Click);
            btnESC.Location = new Point(1145, 7);
            ToolTip1.SetToolTip(btnESC, "ESC");

            lblLine.Size = new Size(1224, 1);
            //
            //Label2
            //
            Label2.AutoSize = true;
            Label2.Font = new Font("Arial", 9.75F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
            Label2.Location = new Point(9, 289);
            Label2.Name = "Label2";
            Label2.Size = new Size(114, 16);
            Label2.TabIndex = 3;
            Label2.Tag = "S";
            Label2.Text = "Danh sách quyền";

            //
            //lblUser
            //
            lblUser.AutoSize = true;
            lblUser.Font = new Font("Arial", 12F, FontStyle.Italic);
            lblUser.ForeColor = Color.FromArgb(255, 128, 0);
            lblUser.Location = new Point(669, 56);
            lblUser.Name = "lblUser";
            lblUser.Size = new Size(127, 19);
            lblUser.TabIndex = 24;
            lblUser.Tag = "S";
            lblUser.Text = "User đăng nhập:";
            //
            //lblTenUser
            //
            lblTenUser.AutoSize = true;
            lblTenUser.Font = new Font("Arial", 12F, FontStyle.Bold);
            lblTenUser.ForeColor = Color.FromArgb(255, 128, 0);
            lblTenUser.Location = new Point(801, 58);
            lblTenUser.Name = "lblTenUser";
            lblTenUser.Size = new Size(58, 19);
            lblTenUser.TabIndex = 25;
            lblTenUser.Tag = "S";
            lblTenUser.Text = "Admin";
            ToolTip1.SetToolTip(lblTenUser, "L,S");
            //
            //radUser
            //
            radUser.AutoSize = true;
            radUser.Font = new Font("Arial", 9.75F);
            radUser.Location = new Point(4, 74);
            radUser.Name = "radUser";
            radUser.Size = new Size(95, 20);
            radUser.TabIndex = 1;
            radUser.Tag = "S";
            radUser.Text = "Người dùng";
            radUser.UseVisualStyleBackColor = true;
            radUser.CheckedChanged += new EventHandler(radUser_CheckedChanged);
            //
            //radGroup
            //
            radGroup.AutoSize = true;
            radGroup.Checked = true;
            radGroup.Font = new Font("Arial", 9.75F);
            radGroup.Location = new Point(4, 48);
            radGroup.Name = "radGroup";
            radGroup.Size = new Size(131, 20);
            radGroup.TabIndex = 0;
            radGroup.TabStop = true;
            radGroup.Tag = "S";
            radGroup.Text = "Nhóm người dùng";
            radGroup.UseVisualStyleBackColor = true;
            radGroup.CheckedChanged += new EventHandler(radGroup_CheckedChanged);
            //
            //chkCheckAll
            //
            chkCheckAll.AutoSize = true;
            chkCheckAll.Location = new Point(1120, 88);
            chkCheckAll.Name = "chkCheckAll";
            chkCheckAll.Size = new Size(81, 17);
            chkCheckAll.TabIndex = 77;
            chkCheckAll.Text = "Chọn tất cả";
            chkCheckAll.UseVisualStyleBackColor = true;
            chkCheckAll.CheckedChanged += new EventHandler(chkCheckAll_CheckedChanged);

            // 
            // gTree
            // 
            gTree.aaColNotNull = "";
            gTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gTree.AutoClipboard = true;
            gTree.BackColor = Color.White;
            gTree.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            gTree.DragMode = DragModeEnum.Manual;
            gTree.EditorText = "";
            gTree.ExtendLastCol = true;

            gTree.Font = new Font("Arial", 10F);
            gTree.KeyActionEnter = KeyActionEnum.MoveAcross;
            gTree.KeyActionTab = KeyActionEnum.MoveAcross;
            gTree.Location = new Point(0, 3);
            gTree.Margin = new Padding(3, 4, 3, 4);
            gTree.Name = "gTree";
            gTree.Rows.DefaultSize = 20;
            gTree.ScrollOptions = ScrollFlags.CantFocus | ScrollFlags.HasUiaProvider;
            gTree.SelectionMode = SelectionModeEnum.ListBox;
            gTree.ShowCellLabels = true;
            gTree.Size = new Size(409, 427);
            gTree.TabIndex = 76;
            gTree.MouseClick += new MouseEventHandler(gTree_MouseClick);
            // 
            // gRole
            // 
            gRole.aaColNotNull = "";
            gRole.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            gRole.AutoClipboard = true;
            gRole.BackColor = Color.White;
            gRole.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            gRole.DragMode = DragModeEnum.Manual;
            gRole.EditorText = "";
            gRole.ExtendLastCol = true;

            gRole.Font = new Font("Arial", 10F);
            gRole.KeyActionEnter = KeyActionEnum.MoveAcross;
            gRole.KeyActionTab = KeyActionEnum.MoveAcross;
            gRole.Location = new Point(659, 110);
            gRole.Margin = new Padding(3, 4, 3, 4);
            gRole.Name = "gRole";
            gRole.Rows.DefaultSize = 20;
            gRole.ScrollOptions = ScrollFlags.CantFocus | ScrollFlags.HasUiaProvider;
            gRole.SelectionMode = SelectionModeEnum.ListBox;
            gRole.ShowCellLabels = true;
            gRole.Size = new Size(559, 420);
            gRole.TabIndex = 73;
            // 
            // gUser
            // 
            gUser.aaColNotNull = "";
            gUser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            gUser.AutoClipboard = true;
            gUser.BackColor = Color.White;
            gUser.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            gUser.DragMode = DragModeEnum.Manual;
            gUser.EditorText = "";
            gUser.ExtendLastCol = true;

            gUser.Font = new Font("Arial", 10F);
            gUser.KeyActionEnter = KeyActionEnum.MoveAcross;
            gUser.KeyActionTab = KeyActionEnum.MoveAcross;
            gUser.Location = new Point(5, 153);
            gUser.Margin = new Padding(3, 4, 3, 4);
            gUser.Name = "gUser";
            gUser.Rows.DefaultSize = 20;
            gUser.ScrollOptions = ScrollFlags.CantFocus | ScrollFlags.HasUiaProvider;
            gUser.SelectionMode = SelectionModeEnum.ListBox;
            gUser.ShowCellLabels = true;
            gUser.Size = new Size(230, 381);
            gUser.TabIndex = 0;
            this.gUser.AfterDataRefresh += new ListChangedEventHandler(this.gUser_AfterDataRefresh);

            this.gUser.DoubleClick += new EventHandler(gUser_DoubleClick);
            this.gUser.MouseClick += new MouseEventHandler(this.gUser_MouseClick);
            //
            //lblManHinhChucNang
            //
            lblManHinhChucNang.AutoSize = true;
            lblManHinhChucNang.Font = new Font("Arial", 9.75F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
            lblManHinhChucNang.ForeColor = Color.Blue;
            lblManHinhChucNang.Location = new Point(767, 88);
            lblManHinhChucNang.Name = "lblManHinhChucNang";
            lblManHinhChucNang.Size = new Size(137, 16);
            lblManHinhChucNang.TabIndex = 78;
            lblManHinhChucNang.Tag = "S";
            lblManHinhChucNang.Text = "Màn hình chức năng";
            //
            //label1
            //
            label1.AutoSize = true;
            label1.Font = new Font("Arial", 12F, FontStyle.Italic);
            label1.ForeColor = Color.FromArgb(255, 128, 0);
            label1.Location = new Point(669, 85);
            label1.Name = "label1";
            label1.Size = new Size(92, 19);
            label1.TabIndex = 79;
            label1.Tag = "S";
            label1.Text = "Chức năng:";

            //
            //btnF5
            //
            btnF5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnF5.Image = global::PrineVo.Properties.Resources.btnF5;
            btnF5.ImageAlign = ContentAlignment.MiddleLeft;
            btnF5.ImageSize = 24;
            btnF5.Location = new Point(73, 7);
            btnF5.Name = "btnF5";
            btnF5.NoFocusImage = global::PrineVo.Properties.Resources.btnF5_NoFocus;
            btnF5.Size = new Size(57, 25);
            btnF5.TabIndex = 81;
            btnF5.Tag = "L,S";
            btnF5.Text = "Xóa";
            btnF5.TextAlign = ContentAlignment.MiddleRight;
            btnF5.UseSelectable = true;
            btnF5.UseStyleColors = true;
            btnF5.Click += new EventHandler(btnF5_Click);
            //
            //btnF3
            //
            btnF3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnF3.Image = global::PrineVo.Properties.Resources.btnF3;
            btnF3.ImageAlign = ContentAlignment.MiddleLeft;
            btnF3.ImageSize = 24;
            btnF3.Location = new Point(2, 7);
            btnF3.Name = "btnF3";
            btnF3.NoFocusImage = global::PrineVo.Properties.Resources.btnF3_NoFocus;
            btnF3.Size = new Size(62, 25);
            btnF3.TabIndex = 80;
            btnF3.Tag = "L,S";
            btnF3.Text = "Thêm";
            btnF3.TextAlign = ContentAlignment.MiddleRight;
            btnF3.UseSelectable = true;
            btnF3.UseStyleColors = true;
            btnF3.Click += new EventHandler(btnF3_Click);
            //
            //btnDoiMatKhau
            //
            btnDoiMatKhau.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnDoiMatKhau.DialogResult = DialogResult.Cancel;
            btnDoiMatKhau.Image = global::TalriRo.Properties.Resources.btnLock;
            btnDoiMatKhau.ImageAlign = ContentAlignment.MiddleLeft;
            btnDoiMatKhau.ImageSize = 24;
            btnDoiMatKhau.Location = new Point(141, 7);
            btnDoiMatKhau.Name = "btnDoiMatKhau";
            btnDoiMatKhau.NoFocusImage = global::TalriRo.Properties.Resources.btnLock_NoFocus;
            btnDoiMatKhau.Size = new Size(86, 25);
            btnDoiMatKhau.TabIndex = 82;
            btnDoiMatKhau.Text = "Mật khẩu";
            btnDoiMatKhau.TextAlign = ContentAlignment.MiddleRight;
            btnDoiMatKhau.UseSelectable = true;
            btnDoiMatKhau.UseStyleColors = true;
            btnDoiMatKhau.Click += new EventHandler(btnResetMatKhau_Click);
            //
            //tabLoaiPhanQuyen
            //
            tabLoaiPhanQuyen.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            tabLoaiPhanQuyen.Controls.Add(tabPhanQuyenForm);
            tabLoaiPhanQuyen.Controls.Add(tabPhanQuyenGrid);
            tabLoaiPhanQuyen.Location = new Point(237, 56);
            tabLoaiPhanQuyen.Name = "tabLoaiPhanQuyen";
            tabLoaiPhanQuyen.SelectedIndex = 0;
            tabLoaiPhanQuyen.Size = new Size(420, 473);
            tabLoaiPhanQuyen.TabIndex = 83;
            tabLoaiPhanQuyen.TabStop = false;
            tabLoaiPhanQuyen.UseSelectable = true;
            //
            //tabPhanQuyenForm
            //
            tabPhanQuyenForm.Controls.Add(gTree);
            tabPhanQuyenForm.HorizontalScrollbarBarColor = true;
            tabPhanQuyenForm.HorizontalScrollbarHighlightOnWheel = false;
            tabPhanQuyenForm.HorizontalScrollbarSize = 10;
            tabPhanQuyenForm.Location = new Point(4, 38);
            tabPhanQuyenForm.Name = "tabPhanQuyenForm";
            tabPhanQuyenForm.Size = new Size(412, 431);
            tabPhanQuyenForm.TabIndex = 0;
            tabPhanQuyenForm.Text = "                                           ";
            tabPhanQuyenForm.VerticalScrollbarBarColor = true;
            tabPhanQuyenForm.VerticalScrollbarHighlightOnWheel = false;
            tabPhanQuyenForm.VerticalScrollbarSize = 10;
            //
            //tabPhanQuyenGrid
            //
            tabPhanQuyenGrid.Controls.Add(gTreeGrid);
            tabPhanQuyenGrid.HorizontalScrollbarBarColor = true;
            tabPhanQuyenGrid.HorizontalScrollbarHighlightOnWheel = false;
            tabPhanQuyenGrid.HorizontalScrollbarSize = 10;
            tabPhanQuyenGrid.Location = new Point(4, 38);
            tabPhanQuyenGrid.Name = "tabPhanQuyenGrid";
            tabPhanQuyenGrid.Size = new Size(412, 431);
            tabPhanQuyenGrid.TabIndex = 1;
            tabPhanQuyenGrid.Text = "                                    ";
            tabPhanQuyenGrid.VerticalScrollbarBarColor = true;
            tabPhanQuyenGrid.VerticalScrollbarHighlightOnWheel = false;
            tabPhanQuyenGrid.VerticalScrollbarSize = 10;
            //
            //gTreeGrid
            //
            gTreeGrid.aaColNotNull = "";
            gTreeGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gTreeGrid.AutoClipboard = true;
            gTreeGrid.BackColor = Color.White;
            gTreeGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            gTreeGrid.DragMode = DragModeEnum.Manual;
            gTreeGrid.EditorText = "";
            gTreeGrid.ExtendLastCol = true;
            gTreeGrid.Font = new Font("Arial", 10F);
            gTreeGrid.KeyActionEnter = KeyActionEnum.MoveAcross;
            gTreeGrid.KeyActionTab = KeyActionEnum.MoveAcross;
            gTreeGrid.Location = new Point(0, 3);
            gTreeGrid.Margin = new Padding(3, 4, 3, 4);
            gTreeGrid.Name = "gTreeGrid";
            gTreeGrid.Rows.DefaultSize = 20;
            gTreeGrid.ScrollOptions = ScrollFlags.CantFocus | ScrollFlags.HasUiaProvider;
            gTreeGrid.SelectionMode = SelectionModeEnum.ListBox;
            gTreeGrid.ShowCellLabels = true;
            gTreeGrid.Size = new Size(409, 427);
            gTreeGrid.TabIndex = 77;
            //
            //radPhanQuyenForm
            //
            radPhanQuyenForm.AutoSize = true;
            radPhanQuyenForm.Checked = true;
            radPhanQuyenForm.Location = new Point(47, 16);
            radPhanQuyenForm.Name = "radPhanQuyenForm";
            radPhanQuyenForm.Size = new Size(132, 17);
            radPhanQuyenForm.TabIndex = 84;
            radPhanQuyenForm.TabStop = true;
            radPhanQuyenForm.Tag = "S";
            radPhanQuyenForm.Text = "Phân quyền theo Form";
            radPhanQuyenForm.UseVisualStyleBackColor = true;
            radPhanQuyenForm.CheckedChanged += new EventHandler(radPhanQuyenForm_CheckedChanged);
            //
            //radPhanQuyenGrid
            //
            radPhanQuyenGrid.AutoSize = true;
            radPhanQuyenGrid.Location = new Point(215, 16);
            radPhanQuyenGrid.Name = "radPhanQuyenGrid";
            radPhanQuyenGrid.Size = new Size(163, 17);
            radPhanQuyenGrid.TabIndex = 85;
            radPhanQuyenGrid.Tag = "N";
            radPhanQuyenGrid.Text = "Phân quyền theo Lưới dữ liệu";
            radPhanQuyenGrid.UseVisualStyleBackColor = true;
            radPhanQuyenGrid.CheckedChanged += new EventHandler(radPhanQuyenGrid_CheckedChanged);
            //
            //grpActorType
            //
            grpActorType.BackColor = Color.White;
            grpActorType.Controls.Add(radUser);
            grpActorType.Controls.Add(radGroup);
            grpActorType.Controls.Add(btnF3);
            grpActorType.Controls.Add(btnDoiMatKhau);
            grpActorType.Controls.Add(btnF5);
            grpActorType.Location = new Point(6, 50);
            grpActorType.Margin = new Padding(3, 0, 3, 3);
            grpActorType.Name = "grpActorType";
            grpActorType.Size = new Size(230, 102);
            grpActorType.TabIndex = 86;
            grpActorType.TabStop = false;
            //
            //grpFormGrid
            //
            grpFormGrid.BackColor = Color.White;
            grpFormGrid.Controls.Add(radPhanQuyenForm);
            grpFormGrid.Controls.Add(radPhanQuyenGrid);
            grpFormGrid.Location = new Point(241, 52);
            grpFormGrid.Name = "grpFormGrid";
            grpFormGrid.Padding = new Padding(3, 0, 3, 3);
            grpFormGrid.Size = new Size(411, 43);
            grpFormGrid.TabIndex = 87;
            grpFormGrid.TabStop = false;
            grpFormGrid.Tag = "N";
            //
            //txtTimKiemGrid
            //
            this.txtTimKiemGrid.CustomButton.Image = global::PrineVo.Properties.Resources.btnZoom_Image;
            this.txtTimKiemGrid.CustomButton.Location = new System.Drawing.Point(286, 1);
            this.txtTimKiemGrid.CustomButton.Name = "";
            this.txtTimKiemGrid.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiemGrid.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiemGrid.CustomButton.TabIndex = 1;
            this.txtTimKiemGrid.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiemGrid.CustomButton.UseSelectable = true;
            this.txtTimKiemGrid.Label = "Tìm kiếm";
            this.txtTimKiemGrid.Lines = new string[0];
            this.txtTimKiemGrid.Location = new System.Drawing.Point(241, 17);
            this.txtTimKiemGrid.MaxLength = 32767;
            this.txtTimKiemGrid.Name = "txtTimKiemGrid";
            this.txtTimKiemGrid.PasswordChar = '\0';
            this.txtTimKiemGrid.WaterMark = "Tìm kiếm";
            this.txtTimKiemGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiemGrid.SelectedText = "";
            this.txtTimKiemGrid.SelectionLength = 0;
            this.txtTimKiemGrid.SelectionStart = 0;
            this.txtTimKiemGrid.ShortcutsEnabled = true;
            this.txtTimKiemGrid.ShowButton = true;
            this.txtTimKiemGrid.Size = new System.Drawing.Size(409, 23);
            this.txtTimKiemGrid.TabIndex = 88;
            this.txtTimKiemGrid.UseSelectable = true;
            this.txtTimKiemGrid.WaterMark = "Tìm kiếm";
            this.txtTimKiemGrid.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiemGrid.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            
            //
            //frmPhanQuyen
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            ClientSize = new Size(1222, 537);
            Controls.Add(this.txtTimKiemGrid);
            Controls.Add(grpFormGrid);
            Controls.Add(tabLoaiPhanQuyen);
            Controls.Add(label1);
            Controls.Add(lblManHinhChucNang);
            Controls.Add(chkCheckAll);
            Controls.Add(gRole);
            Controls.Add(lblTenUser);
            Controls.Add(lblUser);
            Controls.Add(gUser);
            Controls.Add(Label2);
            Controls.Add(grpActorType);
            MaximizeBox = false;
            Name = "frmPhanQuyen";
            Text = "PHÂN QUYỀN";
            this.aaSaveFormatGrids += new EventHandler(this.frmPhanQuyen_aaSaveFormatGrids);
            this.Load += new EventHandler(this.frmPhanQuyen_Load);
            this.KeyDown += new KeyEventHandler(this.frmPhanQuyen_KeyDown);
            this.Controls.SetChildIndex(grpActorType, 0);
            this.Controls.SetChildIndex(Label2, 0);
            this.Controls.SetChildIndex(gUser, 0);
            this.Controls.SetChildIndex(lblUser, 0);
            this.Controls.SetChildIndex(lblTenUser, 0);
            this.Controls.SetChildIndex(gRole, 0);
            this.Controls.SetChildIndex(chkCheckAll, 0);
            this.Controls.SetChildIndex(lblManHinhChucNang, 0);
            this.Controls.SetChildIndex(label1, 0);
            this.Controls.SetChildIndex(tabLoaiPhanQuyen, 0);
            flpButtons.Controls.SetChildIndex(btnF4, 0);
            flpButtons.Controls.SetChildIndex(btnESC, 0);
            this.Controls.SetChildIndex(lblLine, 0);
            this.Controls.SetChildIndex(grpFormGrid, 0);
            this.Controls.SetChildIndex(txtTimKiemGrid, 0);
            ((ISupportInitialize)gTree).EndInit();
            ((ISupportInitialize)gRole).EndInit();
            ((ISupportInitialize)gUser).EndInit();
            tabLoaiPhanQuyen.ResumeLayout(false);
            tabPhanQuyenForm.ResumeLayout(false);
            tabPhanQuyenGrid.ResumeLayout(false);
            ((ISupportInitialize)gTreeGrid).EndInit();
            grpActorType.ResumeLayout(false);
            grpActorType.PerformLayout();
            grpFormGrid.ResumeLayout(false);
            grpFormGrid.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
