/*
 * Edits one row of S05T_KhauHaoTS, keyed by ID1, splitting a total amount over a number of months.
 * The constructor chooses insert or edit mode from the code it receives and sets the load action
 * that fills dtInfo. BeforeSave validates the input and checks the lock, then Save writes dtInfo
 * back through UpdateTable. Delete marks the row as cancelled instead of removing it. Edits to the
 * total, the month count or the start date all rerun tinhkh, which derives the end date and the
 * amount per month.
 */
using PrineVo;
using TalriRo;
using static PrineVo.Views;
using System;
using System.Data;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;
using System.Data.SqlClient;
using WelteRex;
using System.Linq;

namespace EvteRo.Pos_ThuChi
{
    [MenuForm("S05F_ChiPhiTraTruoc")]
    public partial class S05F_ChiPhiTraTruoc : SydaraFormEdit
    {
        public S05F_ChiPhiTraTruoc() : this("")
        {

        }
        /// <summary>
        /// An empty code opens a new record in Insert mode. Any other code is stored as both ID1
        /// and ID2, and the form opens in Edit mode. Entity is set up before InitializeComponent
        /// runs.
        /// </summary>
        public S05F_ChiPhiTraTruoc(string MaPhieu = "")
        {
            Entity.Counter = TalriRo.ModCounter.ChiNganQuy;
            Entity.ID1 = MaPhieu;
            Entity.ID2 = MaPhieu;
            InitializeComponent();
            this.Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.Insert : Status_Form.Edit;

            // Reads the row by ID1 alone. Save writes dtInfo back with a select over the same
            // table.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = Db.QueryReturnTable("select * from S05T_KhauHaoTS where ID1 = @ID1"
                    , "@ID1", SqlDbType.NVarChar, Entity.ID1);
            };

           
        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }
        protected override bool BeforeSave()
        {
            // All validation messages come back joined in one string, so any non-empty result
            // blocks the save and shows every problem at once.
            var r = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(r))
            {
                Msg.Warning(r);
                return false;
            }

            // For a new record, the save stops when CheckKhoaSo returns true.
            if (IsNewForm && Entity.CheckKhoaSo())
                return false;

            return base.BeforeSave();
        }
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // If CheckKhoaSo returns true, the user is never asked to confirm the delete.
            if (Entity.CheckKhoaSo())
                return;

            if (Msg.ConfirmDelete(txtMaTS.Text) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    // Sets Huy with the current user and time inside a transaction, and the row
                    // itself stays in the table. If this throws, DeleteError is shown and the form
                    // stays open without reloading.
                    Db.ExecTranError(db =>
                    {
                        db.ExecNonQuery("Update S05T_KhauHaoTS set Huy=1,UserHuy = @UserHuy,NgayHuy = @NgayHuy  where ID1=@ID1"
                            , "@ID1", SqlDbType.NVarChar, Entity.ID1
                            , "@UserHuy", SqlDbType.NVarChar, CurrentUser.User
                            , "@NgayHuy", SqlDbType.DateTime, DateTime.Now);
                    });
                    Msg.DeleteOk();
                    OnReload(true, false, txtMaTS.Text);
                    Close();
                }
                catch (Exception ex)
                {
                    Msg.DeleteError(ex);
                }

            }
        }
        protected override void Setupform()
        {
            cboBoPhan.LookupKey = typeof(LookupBoPhan);
            cboMaNV.LookupKey = typeof(LookupNhanVien);
            cboMaNVLap.LookupKey = typeof(LookupNhanVien);

        }

        protected override void SetEnableControl(bool IsEnable)
        {
        }
        string CheckDataBeforeSave()
        {
            string strErr = "";
            // iFocus keeps the first field that failed (2 is txtMaTS, 3 is cboBoPhan), so focus
            // moves to the earliest problem.
            int iFocus = 0;


            if (txtMaTS.IsEmpty)
            {
                strErr += "Chưa nhập mã tài sản.\r\n";
                if (iFocus == 0)
                    iFocus = 2;
            }
            string msgMa = "";
            if (!txtMaTS.IsValidNhapMa(ref msgMa))
            {
                strErr += "Mã ts " + msgMa + "\r\n";
                if (iFocus == 0)
                    iFocus = 2;
            }

            switch (iFocus)
            {
                case 2: txtMaTS.Focus(); break;
                case 3: cboBoPhan.Focus(); break;
            }


            return strErr;
        }
        void GetDataForSave()
        {
        }


        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.UpdateTable("select * from S05T_KhauHaoTS", dtInfo);
        }

        public void RefeshDataControl()
        {
        }


        protected override void NewMode()
        {
             txtMaTS.Text = Entity.ID2;
            // The code can be typed in only when IDs are not generated automatically.
            txtMaTS.AllowEdit = !Entity.IsAutoID;
        }

        protected override void ReadOnlyMode()
        {
            // The code cannot change once the record exists (load and cancel look the record up by
            // its ID1, the key the list hands on).
            txtMaTS.AllowEdit = false;
        }

        protected override void EditMode()
        {
            txtMaTS.AllowEdit = false;
        }

        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void cboChiTuNganQuy_aaItemChanged(object sender, EventArgs e)
        {

        }

        private void dtpNgayHT_aaDateSelected(object sender, EventArgs e)
        {

        }

        private void S05F_ChiPhiTraTruoc_Load(object sender, EventArgs e)
        {

        }

        private void dtpNgayKT_Validated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The end date is not editable, so it changes only through tinhkh.
        /// </summary>
        private void txtSoThang_aaTextChanged(object sender, EventArgs e)
        {
            tinhkh();

        }
        /// <summary>
        /// With a total of 1,200,000 over 12 months starting 15 January, the end date is 15
        /// December and the amount is 100,000 a month, rounded by RoundThanhTien. Zero months puts
        /// the whole total in one period ending on the start date. A zero total leaves both fields
        /// as they are.
        /// </summary>
        public void tinhkh()
        {
           
            if (txtTongTien.NumValue == 0d)
                return;
            var soThang = txtSoThang.NumValue.ToInt();
            if (soThang == 0)
            {
                dtpNgayKT.Value = dtpNgayBD.Value;
                txtTienKhauHao.NumValue = txtTongTien.NumValue;
            }
            else
            {
                // Subtracting one counts the start month as the first month.
                dtpNgayKT.Value = dtpNgayBD.Value.AddMonths(txtSoThang.NumValue.ToInt()-1);
                txtTienKhauHao.NumValue = ((txtTongTien.NumValue) / soThang).ToDouble(ThamSoHeThong.RoundThanhTien);
            }
        }

        private void dtpNgayBD_Validated(object sender, EventArgs e)
        {
            tinhkh();
        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            tinhkh();
        }
    }
}
