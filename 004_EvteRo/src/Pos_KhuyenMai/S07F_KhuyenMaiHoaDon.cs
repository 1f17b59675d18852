/*
 * Edits an invoice-based promotion: one header row in dtInfo written to S07T_KhuyenMai, and detail
 * grid rows in Entity.dtItem written to S07T_KhuyenMai_HoaDon. The constructor chooses New mode
 * for an empty ID and Review mode otherwise, and names the stored procedures the base form uses to
 * load header and items. BeforeSave blocks saving with a warning when validation fails; Save then
 * stamps header and item rows before writing both tables through the executor it receives.
 * Deleting sets Huy = 1 on both tables instead of removing rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo.Forms;
using static PrineVo.Views;
using static TalriRo.CoreCols;

namespace EvteRo.Pos_KhuyenMai
{
    [MenuForm("lblS604_KMTheoHD")]
    public partial class S07F_KhuyenMaiHoaDon : SydaraChungTu
    {
        /// <summary>
        /// Passes an empty ID, so the form opens in New mode.
        /// </summary>
        public S07F_KhuyenMaiHoaDon() : this("") { }
        public S07F_KhuyenMaiHoaDon(string ID1) : base()
        {
            InitializeComponent();
            g.AfterEdit += g_AfterEdit;

            this.strID1 = ID1;
            Mode = String.IsNullOrEmpty(ID1) ? Status_Form.New : Status_Form.Review;
            Counter = ModCounter.KMHoaDon;
            entity.HasLangParam = false;
            entity.SqlGetInfo = "S07S_GetDataInfo_KhuyenMai";
            entity.SqlGetItem = "S07S_GetDataItem_KhuyenMaiHoaDon";
        }
        #region Checking data...
        string CheckDataBeforeSave()
        {
            string result = "";
            // 0 means no focus change, 1 the promotion code, 2 the name; the name only takes focus
            // when the code had no error, so focus goes to the first bad field.
            int firstControl = 0;

            if (txtID2.IsMissingID2)
            {
                result += "Chưa nhập mã khuyến mãi.\r\n";
                firstControl = 1;
            }
            string errMsg = "";
            if (!txtID2.IsValidNhapMa(ref errMsg))
            {
                result += string.Concat("Mã khuyến mãi " ,errMsg, "\r\n");
                firstControl = 1;
            }
            if (txtTenKM_V.IsEmpty)
            {
                result += "Chưa nhập tên khuyến mãi.\r\n";
                if (firstControl == 0) firstControl = 2;
            }
            // An empty detail grid adds a message but moves focus nowhere.
            if (Entity.dtItem.Rows.Count == 0) result += "Lưới dữ liệu không có chi tiết.\r\n";



            switch (firstControl) // focus tới control thông tin misss...
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    txtTenKM_V.Focus();
                    break;
            }
            // An empty string means the data passed; otherwise it holds one line per problem.
            return result;
        }
        #endregion

        protected override bool BeforeSave()
        {
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg)) {
                Msg.Warning(msg);
                return false;
            }
            return base.BeforeSave();
        }
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No leaves the data untouched.
                if (Msg.ConfirmDelete(txtID2.Text) == DialogResult.No) return;

                string id1 = entity.ID1;
                Db.ExecTranError(db =>
                {
                    // Items are flagged before the header, both matched on the same ID1.
                    db.ExecNonQuery("Update S07T_KhuyenMai_HoaDon set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, id1);
                    db.ExecNonQuery("Update S07T_KhuyenMai set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, id1);
                });
                Msg.DeleteOk();
                // Reached only if both updates returned; any exception goes to the catch and the
                // form stays open.
                Close();
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }
     
        protected override void Setupform()
        {
            cboApDungKM.WithFetchTable(() => PrineVo.Core.DataFuncs.SysList.GetList_ApDungKM());
            cboApDungKM.aaInsertRowNull = true;
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            g.AllowEditing = IsEnable;
            g.AllowDelete = IsEnable;
            g.AllowAddNew = IsEnable;
        }
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S07F_KhuyenMaiHoaDon.g", 0);
        }
        void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            var colName = g.Cols[e.Col].Name;
            // STCK becomes true for any TienCK text other than exactly "0", so "0" gives false and
            // "5000" gives true; the return skips the range check below.
            if (CoreCols.Is("TienCK", colName))
            {
                var v = CoreCols.GetString("TienCK", g);
                if (!"0".Equals(v)) g[g.Row, "STCK"] = true;
                else g[g.Row, "STCK"] = false;
                return;
            }

            double v1 = CoreCols.GetDouble("TuGiaTri", g);
            double v2 = CoreCols.GetDouble("DenGiaTri", g);
            // When either bound is zero or negative, CK and TienCK are written back with their
            // current values read as doubles, e.g. a TienCK of 150 is rewritten as 150.0.
            if (v1 <=0 || v2 <=0)
            {
                g[g.Row, "CK"] = CoreCols.GetDouble(Cols.CK, g);
                g[g.Row, "TienCK"] = CoreCols.GetDouble("TienCK", g);
            }
        }

        protected override void NewMode()
        {
            txtTenKM_V.Focus();
            // The creator combo is disabled in the designer, so it always shows the current user
            // for a new promotion.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
        }
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            txtTenKM_V.Focus();
        }

        protected override void Save(DbExecutor db)
        {
            // Must run before UpdateTable so the header and rows carry Huy, the promotion type and
            // the keys.
            GetDataForSave();
            db.UpdateTable("select * from S07T_KhuyenMai", dtInfo);
            db.UpdateTable("Select * from S07T_KhuyenMai_HoaDon", Entity.dtItem);
        }
        
        void GetDataForSave()
        {
            // Assumes dtInfo holds the single header row at index 0.
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["LoaiKMai"] = "KMHoaDon";

            foreach (DataRow row in Entity.dtItem.Rows)
            {
                // Rows for which CanAccess() returns false keep their old ID1, ID2 and Huy.
                if (row.CanAccess())
                {
                    row["ID1"] = Entity.ID1;
                    row["ID2"] = Entity.ID2;
                    row["Huy"] = 0;
                }
            }

        }
    }
}
