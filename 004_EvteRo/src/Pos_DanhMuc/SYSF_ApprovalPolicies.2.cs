using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Util;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using Microsoft.VisualBasic.CompilerServices;

namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lbl_ApprovalRules")]
    public partial class SYSF_ApprovalPolicies : SydaraFormChungTu
    {
/// <summary>
/// Pattern CoreUI — EditMode
/// </summary>
protected override void EditMode() // CoreUI EditMode
{
    // The policy ID is the key, so it is locked once the record exists.
    txtPolicyID.AllowEdit = false;   // PK: không cho sửa
    txtPolicyName.Focus();
}

/// <summary>
/// Pattern CoreUI — NewMode: set focus
/// </summary>
protected override void NewMode() // CoreUI NewMode
{
    txtPolicyName.Focus();
}

/// <summary>
/// Pattern CoreUI — ReadOnlyMode
/// </summary>
protected override void ReadOnlyMode() // CoreUI ReadOnlyMode
{
    txtPolicyID.AllowEdit = false;   // PK readonly
}

/// <summary>
/// Pattern CoreUI — BeforeSave: gọi CheckDataBeforeSave() validate client-side,
/// hiện Msg.Warning + return false nếu có lỗi
/// </summary>
protected override bool BeforeSave() // CoreUI BeforeSave
{
    var err = CheckDataBeforeSave();
    if (!string.IsNullOrEmpty(err))
    {
        Msg.Warning(err);
        // Returning false cancels the save. The base check runs only when client-side validation
        // found no error.
        return false; // huỷ save
    }
    return base.BeforeSave();
}

/// <summary>
/// Pattern CoreUI — btnDeleteRow_Click: g.CallDeleteRows()
/// </summary>
protected override void btnDeleteRow_Click(object sender, EventArgs e) // CoreUI btnDeleteRow
{
    var lstApprover = g.colList("ObjectSelect", ";", false).Split(';').ToList();
    if (!lstApprover.Any()) return;
    g.CallDeleteRows();
}

/// <summary>
/// Pattern CoreUI — btnF5_Click: DeleteVoucher trực tiếp
/// </summary>
protected override void btnF5_Click(object sender, EventArgs e) // CoreUI btnF5
{
    // Answering No leaves the policy untouched.
    if (Msg.ConfirmDelete(txtPolicyID.Text) == DialogResult.No) return;
    var voucher = txtPolicyID.Text;
    // Deletes the header and its rules by policy ID, then closes the form without reloading.
    DataUtil.DeleteVoucher("sys_ApprovalPolicies", "sys_ApprovalRules", voucher);
    Close();
}

/// <summary>
/// Setup ComboBox — CoreUI pattern:
/// - WithFetchTable cho các combo
/// - RegisterComboEditor cho cascade grid (Approvers/ObjectType/ObjectSelect)
/// - Set value cho date
/// </summary>
protected override void Setupform() // CoreUI Setupform
{
    // cboTransType — hiển thị cả code + tên theo loại nghiệp vụ
    cboTransType.aaInsertRowNull = true;
    // The empty first row lets the document type be left unselected.
    cboTransType.AddSQL("SELECT Code = MaNVu, [Name]=Ten_V,*  FROM S00T_NghiepVu");

    // cboTableName — lookup handler (đã dùng LookupApprovalTableName)
    cboTableName.LookupKey = typeof(LookupApprovalTableName);

    // cboTblBreakpoint — dùng DanhMucs.GetCodeName_TableName()
    cboTblBreakpoint.WithFetchTable(() => DanhMucs.GetCodeName_TableName());

    // cboFbreakpoint — dùng SysList.GetListFieldBreakPoint()
    cboFbreakpoint.WithFetchTable(() => SysList.GetListFieldBreakPoint());
    cboFbreakpoint.SelectFirstItem();

    // Grid combos — RegisterComboEditor (cascade logic)
    g.RegisterComboEditor("Approvers", "LookupApproverGroup");
    g.RegisterComboEditor("ObjectType", "LookupApprovalObjectType");
    g.RegisterComboEditor(
        "ObjectSelect",
        "LookupDoiTuongPolicies",
        null,
        null,
        cbo => cbo.UpdateParam("@type", CoreCols.GetString("ObjectType", g))
    );

    // Date
    dtpNgayTao.Value = System.DateTime.Now;
}

/// <summary>
/// FormatGrid — gọi g.SetFormatGrid() với cột format
/// </summary>
protected override void FormatGrid() // CoreUI FormatGrid
{
    g.SetFormatGrid(nameof(SYSF_ApprovalPolicies) + ".g");
    // Column visibility and editability follow the three checkboxes, so the grid matches a policy
    // loaded with them already set.
    g.Column("BusinessUnit").AllowEdit(chkBusinessUnit.Checked);
    g.Column("BusinessUnit").Display(chkBusinessUnit.Checked);
    g.Column("ObjectType").AllowEdit(chkCustomer.Checked);
    g.Column("ObjectType").Display(chkCustomer.Checked);
    g.Column("PolicyID").AllowEdit(false);
    g.Column("PolicyID").Display(false);
    g.Column("ObjectSelect").AllowEdit(chkCustomer.Checked);
    g.Column("ObjectSelect").Display(chkCustomer.Checked);
    g.Column("BreakValue").AllowEdit(chkBreakpoint.Checked);
    g.Column("BreakValue").Display(chkBreakpoint.Checked);

    cboTblBreakpoint.AllowEdit = chkBreakpoint.Checked;
    cboFbreakpoint.Visible = chkBreakpoint.Checked;
    cboTblBreakpoint.Visible = chkBreakpoint.Checked;
}

/// <summary>
/// CheckDataBeforeSave — validate client-side, return string lỗi
/// </summary>
private string CheckDataBeforeSave()
{
    var err = "";
    var focusCase = 0;

    // focusCase keeps the first failing field, so the ID box wins focus over the name box when
    // both are empty.
    if (StringType.StrCmp(txtPolicyID.Text, "", false) == 0)
    {
        err += "Chưa nhập mã PolicyID.\r\n";
        if (focusCase == 0) focusCase = 1;
    }

    var valid = "";
    if (!txtPolicyID.IsValidNhapMa(ref valid))
    {
        err += $"Mã khuyến mãi {valid}" + "\r\n";
        if (focusCase == 0) focusCase = 1;
    }

    if (StringType.StrCmp(txtPolicyName.Text, "", false) == 0)
    {
        err += "Chưa nhập tên txtPolicyName.\r\n";
        if (focusCase == 0) focusCase = 2;
    }

    // A policy with no rule rows is rejected even when the header is complete.
    if (Entity.dtItem.Rows.Count == 0)
        err += "Lưới dữ liệu không có chi tiết.\r\n";

    switch (focusCase)
    {
        case 1:
            txtPolicyID.Focus();
            break;
        case 2:
            txtPolicyName.Focus();
            break;
    }
    return err;
}

/// <summary>
/// GetDataForSave() — gán info + user vào dtInfo và dtItem
/// </summary>
private void GetDataForSave()
{
    Entity.dtInfo.Rows[0]["Huy"] = 0;
    Entity.dtInfo.Rows[0]["MaCNBP"] = CurrentUser.MaCNBP;

    var voucher = txtPolicyID.Text;
    foreach (DataRow row in Entity.dtItem.Rows)
    {
        // Rows that CanAccess rejects keep their old PolicyID, Huy and UserTao values.
        if (!DataUtil.CanAccess(row)) continue;
        // Every rule row takes the header's policy ID. This is what links the rules to the header
        // row saved alongside them.
        row["PolicyID"] = voucher;
        row["Huy"] = 0;
        row["UserTao"] = CurrentUser.User;
    }
    // This runs after PolicyID is written into each row. The grid's not-null column is
    // Approvers, so a row left without approvers is dropped here.
    g.aaDeleteRowNull();
}

/// <summary>
/// Save(db) — db.UpdateTable cho header và chi tiết
/// </summary>
protected override void Save(DbExecutor db)
{
    // GetDataForSave must run first, so the header flags, the rule links and the user are in the
    // tables before they are written.
    GetDataForSave();
    // The header is written before its rules.
    db.UpdateTable("select * from sys_ApprovalPolicies", Entity.dtInfo);
    db.UpdateTable("Select * from sys_ApprovalRules", Entity.dtItem);
}
private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
{
    // New rows start with ObjectType 0, so the ObjectSelect filter has a value before the user
    // picks a type.
    g.Rows[g.Row]["ObjectType"] = 0;
}


        #region Override _ Event

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;

            // Enter in this box moves editing into the first non-fixed grid cell.
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        private void chkUpdateGia_CheckedChanged(object sender, EventArgs e)
        {
            g.Column("BusinessUnit").AllowEdit(chkBusinessUnit.Checked);
            g.Column("BusinessUnit").Display(chkBusinessUnit.Checked);
        }

        private void chkUpdateCK_CheckedChanged(object sender, EventArgs e)
        {
            g.Column("ObjectType").AllowEdit(chkCustomer.Checked);
            g.Column("ObjectType").Display(chkCustomer.Checked);
            g.Column("ObjectSelect").AllowEdit(chkCustomer.Checked);
            g.Column("ObjectSelect").Display(chkCustomer.Checked);
        }

        private void chkApDungPhanDoan_CheckedChanged(object sender, EventArgs e)
        {
            g.Column("BreakValue").AllowEdit(chkBreakpoint.Checked);
            g.Column("BreakValue").Display(chkBreakpoint.Checked);
            cboTblBreakpoint.AllowEdit = chkBreakpoint.Checked;
            cboTblBreakpoint.Visible = chkBreakpoint.Checked;
            cboFbreakpoint.Visible = chkBreakpoint.Checked;
        }

        private void cboTransType_aaItemChanged(object sender, EventArgs e)
        {
            var row = cboTransType.SelectedRow;
            if (row == null) return;
            // Choosing a document type fills the checked table and the breakpoint table from its
            // TableInfo and TableItem columns. Clearing the type leaves them unchanged.
            cboTableName.SelectedValue = CoreCols.GetString("TableInfo", row);
            cboTblBreakpoint.SelectedValue = CoreCols.GetString("TableItem", row);
        }

        #endregion
        public SYSF_ApprovalPolicies() : this("")
        {
        }

        public SYSF_ApprovalPolicies(string ID1 = "")
        {
            InitializeComponent();
            entity = new ApprovalEntity(ID1, false);
        }
    }
}
