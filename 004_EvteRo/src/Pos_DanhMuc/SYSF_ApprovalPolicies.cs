/*
 * Edits one approval policy: a header (ID, name, dates) plus rule rows in grid g, saved to
 * sys_ApprovalPolicies and sys_ApprovalRules. The constructor builds the entity and hooks new-row
 * defaults, and Setupform loads the combos and the grid's lookup editors. FormatGrid and the three
 * checkbox handlers apply the same rule: each checkbox shows and unlocks its own grid columns, and
 * the breakpoint checkbox also controls the breakpoint combos. On save, BeforeSave blocks on
 * validation messages, GetDataForSave stamps the rule rows with the header key, and Save writes
 * both tables.
 */
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using System;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    [PrineVo.MenuForm("lbl_ApprovalRules")]
    public partial class SYSF_ApprovalPolicies : PrineVo.Forms.SydaraChungTu
    {
        public SYSF_ApprovalPolicies() : this("")
        {
        }

        public SYSF_ApprovalPolicies(string ID1 = "")
        {
            InitializeComponent();
            // Registered in the constructor, so every row added to g gets its ObjectType default
            // from g_AfterAddRow.
            g.AfterAddRow += g_AfterAddRow;   // đăng ký
            this.entity = new ApprovalEntity(ID1, false);
        }

        protected override bool BeforeSave()
        {
            // An empty result means every check passed; otherwise it holds one line per failed
            // check.
            string WMess = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(WMess))
            {
                Msg.Warning(WMess);
                // Any message shows the warning and stops the save here without reaching the base
                // check.
                return false;
            }
            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Answering No returns before anything is read or deleted.
            if (Msg.ConfirmDelete(txtPolicyID.Text) == DialogResult.No)
                return;

            // The ID is taken from the textbox, so deletion targets whatever is currently shown
            // there, in both the policy table and the rules table.
            string WPolicyID = txtPolicyID.Text;

            DataUtil.DeleteVoucher(
                "sys_ApprovalPolicies",
                "sys_ApprovalRules",
                WPolicyID
            );

            this.Close();
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            g.StartEditFirstCell();
        }

        protected override void Setupform()
        {
            // 1. Chọn loại chứng từ bảng phần mềm
            cboTransType.aaInsertRowNull = true;
            // The trailing * keeps every source column in each item, which lets
            // cboTransType_aaItemChanged read TableInfo and TableItem from the selected row.
            cboTransType.AddSQL("SELECT Code = MaNVu, [Name]=Ten_V,*  FROM S00T_NghiepVu");

            // 2. Chọn Table và Item
            cboTableName.LookupKey = typeof(Lookup.Handlers.LookupApprovalTableName);

           cboTblBreakpoint.WithFetchTable(() => DanhMucs.GetCodeName_TableName());

            // 3. Chọn Trường kiểm tra bản phần mềm
            cboFbreakpoint.WithFetchTable(() => PrineVo.Core.DataFuncs.SysList.GetListFieldBreakPoint());
            cboFbreakpoint.SelectFirstItem();

            // lưới
            g.RegisterComboEditor("Approvers", "LookupApproverGroup");
            g.RegisterComboEditor("ObjectType", "LookupApprovalObjectType");
            // The lambda reads ObjectType from g each time it runs, so the ObjectSelect choices
            // follow the current row's ObjectType through @type.
            g.RegisterComboEditor("ObjectSelect", "LookupDoiTuongPolicies", null, null, cbo =>
                cbo.UpdateParam("@type", TalriRo.CoreCols.GetString("ObjectType", g)));
            // Form
            dtpNgayTao.Value = System.DateTime.Now;
        }

        protected override void FormatGrid()
        {
            // These column rules repeat the three CheckedChanged handlers for the initial state; a
            // change to one must be made in both places.
            g.SetFormatGrid("SYSF_ApprovalPolicies.g");
            g.Column("BusinessUnit").AllowEdit(chkBusinessUnit.Checked);
            g.Column("BusinessUnit").Display(chkBusinessUnit.Checked);
            g.Column("ObjectType").AllowEdit(chkCustomer.Checked);
            g.Column("ObjectType").Display(chkCustomer.Checked);
            // PolicyID stays hidden and locked because GetDataForSave copies it from txtPolicyID
            // into every row.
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

        string CheckDataBeforeSave()
        {
            string WMess = "";
            // WMark remembers only the first failing header field (1 = ID, 2 = name). With ID and
            // name both empty, both messages are added but WMark stays 1, so focus goes to
            // txtPolicyID.
            int WMark = 0;
            if (txtPolicyID.Text == "")
            {
                WMess = WMess + "Chưa nhập mã PolicyID." + "\r\n";
                if (WMark == 0)
                    WMark = 1;
            }

            {
                string mess2 = "";
                if (!txtPolicyID.IsValidNhapMa(ref mess2))
                {
                    WMess = WMess + $"Mã khuyến mãi {mess2}" + "\r\n";
                    if (WMark == 0)
                        WMark = 1;
                }
            }

            if (this.txtPolicyName.Text == "")
            {
                WMess = WMess + "Chưa nhập tên txtPolicyName." + "\r\n";
                if (WMark == 0)
                    WMark = 2;
            }

            // An empty grid adds a message but sets no WMark, so focus does not move.
            if (this.Entity.dtItem.Rows.Count == 0)
                WMess = WMess + "Lưới dữ liệu không có chi tiết." + "\r\n";

            switch (WMark)
            {
                case 1:
                    txtPolicyID.Focus();
                    break;

                case 2:
                    txtPolicyName.Focus();
                    break;
            }

            return WMess;
        }

        void GetDataForSave()
        {
            // Assumes dtInfo already holds its single header row.
            Entity.dtInfo.Rows[0]["Huy"] = 0;
            Entity.dtInfo.Rows[0]["MaCNBP"] = PrineVo.CurrentUser.MaCNBP;

            string pk = this.txtPolicyID.Text;

            foreach (System.Data.DataRow r in Entity.dtItem.Rows)
            {
                // Rows rejected by DataUtil.CanAccess are left as they are.
                if (!DataUtil.CanAccess(r)) continue;
                // Links each rule row to its header through the typed policy ID.
                r["PolicyID"] = pk;
                r["Huy"] = 0;
                r["UserTao"] = CurrentUser.User;
            }

            g.aaDeleteRowNull();
        }

        protected override void PrepareSaveData()
        {
            GetDataForSave();
        }

        protected override void Save(WelteRex.DbExecutor db)
        {
            // Both tables go through the same executor, the header before the rules.
            db.UpdateTable("select * from sys_ApprovalPolicies", Entity.dtInfo);
            db.UpdateTable("Select * from sys_ApprovalRules", Entity.dtItem);
        }

        private void g_AfterAddRow(object sender, PrineVo.FlatEditEventArgs e)
        {
            // Zero also becomes the @type value sent to the ObjectSelect lookup for this row.
            g[g.Row, "ObjectType"] = 0;
        }

        protected override void NewMode()
        {
            txtPolicyName.Focus();
        }

        protected override void ReadOnlyMode()
        {
            // The ID can only be typed in new mode; read-only and edit modes lock it.
            txtPolicyID.AllowEdit = false;
        }

        protected override void EditMode()
        {
            txtPolicyID.AllowEdit = false;
            txtPolicyName.Focus();
        }

        protected override void btnDeleteRow_Click(object sender, System.EventArgs e)
        {
            var list = g.colList("ObjectSelect", ";", false).Split(';').ToList();
            if (list.Count == 0)
                return;

            g.CallDeleteRows();
        }

        private void chkUpdateGia_CheckedChanged(object sender, System.EventArgs e)
        {
            // Mirrors the BusinessUnit part of FormatGrid.
            g.Column("BusinessUnit").AllowEdit(chkBusinessUnit.Checked);
            g.Column("BusinessUnit").Display(chkBusinessUnit.Checked);
        }

        private void chkUpdateCK_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the ObjectType and ObjectSelect part of FormatGrid.
            g.Column("ObjectType").AllowEdit(chkCustomer.Checked);
            g.Column("ObjectType").Display(chkCustomer.Checked);
            g.Column("ObjectSelect").AllowEdit(chkCustomer.Checked);
            g.Column("ObjectSelect").Display(chkCustomer.Checked);
        }

        private void chkApDungPhanDoan_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the BreakValue and breakpoint-combo part of FormatGrid.
            g.Column("BreakValue").AllowEdit(chkBreakpoint.Checked);
            g.Column("BreakValue").Display(chkBreakpoint.Checked);
            cboTblBreakpoint.AllowEdit = chkBreakpoint.Checked;
            cboTblBreakpoint.Visible = chkBreakpoint.Checked;
            cboFbreakpoint.Visible = chkBreakpoint.Checked;
        }

        private void cboTransType_aaItemChanged(object sender, System.EventArgs e)
        {
            var row = cboTransType.SelectedRow;
            // With no selected row, both table combos keep their current values.
            if (row != null)
            {
                // Picks the header table and the breakpoint table that the selected transaction
                // type lists in its TableInfo and TableItem columns.
                cboTableName.SelectedValue = CoreCols.GetString("TableInfo", row);
                cboTblBreakpoint.SelectedValue = CoreCols.GetString("TableItem", row);
            }
        }
    }
}
