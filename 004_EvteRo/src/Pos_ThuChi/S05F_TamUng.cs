/*
 * Backs an advance-payment voucher kept as a row of S05T_ThuChiTien with LoaiCT 'PTU'. The
 * constructor sets the counter and ID1, picks the form mode and installs a loader that fills
 * dtInfo. A save passes through BeforeSave for checks, Save to stamp the fixed type fields and
 * write dtInfo, then AfterSave to run the sys_GhiSo_PTU procedure. FromLenhDieuXe can pre-fill the
 * form from a vehicle dispatch order row and record a reference link. Changing the payment method
 * recomputes the fund balance shown beside the amount.
 */
using System;
using System.Windows.Forms;
using System.Data;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using static PrineVo.FormExtensions;

namespace EvteRo.Pos_ThuChi
{
    [PrineVo.MenuForm("S05F_TamUng")]
    public partial class S05F_TamUng : PrineVo.SydaraFormEdit
    {
        /// <summary>
        /// Called only at the end of NewMode, with this form as its argument; when it is null,
        /// nothing is called.
        /// </summary>
        public Action<S05F_TamUng> DoOnLoad;
        public S05F_TamUng() : this("")
        {

        }
        /// <summary>
        /// A null or empty MaPhieu opens a new voucher; any other value opens that voucher
        /// read-only.
        /// </summary>
        public S05F_TamUng(string MaPhieu = "")
        {
            Entity.Counter = ModCounter.PhieuTamUng;
            Entity.ID1 = MaPhieu;
            InitializeComponent();
            Mode = string.IsNullOrEmpty(MaPhieu) == true ? Status_Form.New : Status_Form.ReadOnly;
            // The query also filters on LoaiCT = 'PTU', so an ID1 that belongs to another voucher
            // type loads no row.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = Db.QueryReturnTable(
                    "select * from S05T_ThuChiTien where ID1 = @ID1 and LoaiCT = 'PTU'",
                    "@ID1", SqlDbType.NVarChar, Entity.ID1
                    );
            };

        }
        protected override bool PreEdit()
        {
            return base.PreEdit();
        }
        protected override bool BeforeSave()
        {
            string ErrMsg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(ErrMsg))
            {
                Msg.Warning(ErrMsg);
                return false;
            }
            // Validation runs first. The period-lock check applies to every save.
            if (Entity.CheckKhoaSo()) return false;
            return base.BeforeSave();
        }
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // A locked period blocks deletion. Otherwise the ID1, the shown voucher code and
            // DoClose are passed on, so the delete helper can close the form.
            if (Entity.CheckKhoaSo()) { return; }
            PosThuChis.DeletePhieuChi(strID1, txtID2.Text, DoClose);
        }
        protected override void AfterSave()
        {
            // Passes the saved ID1 with LoaiGS 0 to sys_GhiSo_PTU. The returned table is not used.
            Db.FetchTable(
                "sys_GhiSo_PTU",
                "@ID1", SqlDbType.NVarChar, Entity.ID1,
                "@LoaiGS", SqlDbType.NVarChar, 0
                );
        }
        protected override void Setupform()
        {
            Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboMaKH);
            Lookup.Handlers.LookupHinhThucTT.ComboMaster_HTTT(cboHinhThuc);
            // Cash ('TM') is the default payment method only for new vouchers. Loaded vouchers
            // keep their stored method.
            if (Entity.IsNewMode)
            {
                cboHinhThuc.SelectedValue = "TM";
            }
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboMaNV);
        }

        /// <summary>
        /// A null row is ignored. The order's driver (TaiXe) becomes the employee in cboMaKH. LyDo
        /// is written both to drInfo and to txtLyDo. Each call appends another IDRefItem.
        /// </summary>
        public void FromLenhDieuXe(System.Data.DataRow drRefInfo)
        {
            if (drRefInfo == null) return;
            txtID1Ref.Text = CoreCols.GetString("ID1", drRefInfo);
            txtID2Reft.Text = CoreCols.GetString("ID2", drRefInfo);
            txtMaXe.Text = CoreCols.GetString("SoXe", drRefInfo);
            txtTongTien.NumValue = CoreCols.GetDouble("TongTamUng", drRefInfo);
            CoreCols.SetValue("LyDo", Entity.drInfo, (object)("Tạo tạm ứng từ lệnh điều xe " + CoreCols.GetString(Cols.ID2, drRefInfo)));
            txtLyDo.Text = "Tạo tạm ứng từ lệnh điều xe " + CoreCols.GetString(Cols.ID2, drRefInfo);
            cboMaKH.SelectedValue = CoreCols.GetString("TaiXe", drRefInfo);
            Entity.IDRefs.Add(new FormExtensions.IDRefItem
            {
                FromID1 = CoreCols.GetString(Cols.ID1, drRefInfo),
                FromID2 = CoreCols.GetString(Cols.ID2, drRefInfo),
                FromLoai = ModCounter.LenhDieuXe.MaCounter,
                GhiChu = ""
            });
        }
        protected override void SetEnableControl(bool IsEnable)
        {
        }
        /// <summary>
        /// Gathers every failing rule into one message, one line per rule, and focuses the first
        /// failed field that has a focus code. Only codes 2 to 4 move focus, so amount and date
        /// errors only add text. An empty result means the data is valid. Example: an empty voucher
        /// code and a zero amount give at least two lines, and focus goes to txtID2.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string result = "";
            int iFocus = 0;
            if (txtID2.IsEmpty) { result += "Chưa nhập mã phiếu.\r\n"; if (iFocus == 0) iFocus = 2; }
            string StrMsg = "";
            if (!txtID2.IsValidNhapMa(ref StrMsg)) { result += "Mã phiếu " + StrMsg + "\r\n"; if (iFocus == 0) iFocus = 2; }
            if (cboHinhThuc.IsEmpty) { result += "Chưa chọn ngân quỹ chi.\r\n"; if (iFocus == 0) iFocus = 3; }
            if (cboMaKH.IsEmpty) { result += "Chưa chọn nhân viên chi.\r\n"; if (iFocus == 0) iFocus = 4; }
            if (txtTongTien.GetDouble() <= 0) { result += "Số tiền chi phải lớn hơn 0 \r\n"; }
            if (dtpNgayHT.IsEmpty) { result += "Ngày HT không được để trống.\r\n"; if (iFocus == 0) iFocus = 6; }
            switch (iFocus)
            {
                case 2: txtID2.Focus(); break;
                case 3: cboHinhThuc.Focus(); break;
                case 4: cboMaKH.Focus(); break;
            }
            return result;
        }
        /// <summary>
        /// These type fields are forced on every save, whatever was loaded. TongThanhToan is taken
        /// from the amount box.
        /// </summary>
        private void GetDataForSave()
        {
            Entity.drInfo.SetValue<string>("LoaiPhieu", "PTU");
            Entity.drInfo.SetValue<string>("LoaiCT", "PTU");
            Entity.drInfo.SetValue<string>("ThuChi", "Chi");
            Entity.drInfo.SetValue<double>("TongThanhToan", txtTongTien.NumValue);
            Entity.drInfo.SetValue<int>("Huy", 0);
            Entity.drInfo.SetValue<string>("MaCNBP", CurrentUser.MaCNBP);
        }
        protected override void Save(DbExecutor db)
        {
            // GetDataForSave must run before UpdateTable, so the forced fields are already in
            // place when dtInfo is written.
            GetDataForSave();
            db.UpdateTable(tabl: "select * from S05T_ThuChiTien", dt: dtInfo);
        }
        /// <summary>
        /// Gets the opening balance from the SQL function. A null method is sent as "". If no row
        /// comes back, the result is 0.
        /// </summary>
        private double LayTienDK(DateTime Ngay, string HinhThuc)
        {
            string sql = "select dbo.S10F_TonTien_SoQuy(@Ngay, @HinhThuc)";
            DataTable dt = Db.QueryReturnTable(sql,
                "@Ngay", SqlDbType.NVarChar, Ngay.SqlValue(),
                "@HinhThuc", SqlDbType.NVarChar, HinhThuc ?? "");
            if (dt.Rows.Count > 0)
            {
                return Fields.ToDouble(dt.Rows[0][0]);
            }
            return 0;
        }
        /// <summary>
        /// The balance equals the opening balance plus the day's PSNo minus its PSCo, taken from
        /// the cash ledger or the bank ledger as IsTienMat decides. Example: 1,000,000 + 200,000 −
        /// 50,000 = 1,150,000.
        /// </summary>
        private double LayTienQuy(string HinhThuc, DateTime Ngay)
        {
            double du = LayTienDK(Ngay, HinhThuc);

            DataTable dbTemp;
            if (DbFuncs.IsTienMat(HinhThuc))
            {
                dbTemp = Db.FetchTable("S10S_SoQuyTienMat",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                    "@HinhThuc", SqlDbType.NVarChar, HinhThuc,
                    "@lang", SqlDbType.NVarChar, lg);
            }
            else
            {
                dbTemp = Db.FetchTable("S10S_SoQuyTienNH",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                    "@HinhThuc", SqlDbType.NVarChar, HinhThuc,
                    "@lang", SqlDbType.NVarChar, lg);
            }

            if (dbTemp.Rows.Count > 0)
            {
                du += DataUtil.Sum_Col(dbTemp, "PSNo", "") - DataUtil.Sum_Col(dbTemp, "PSCo", "");
            }
            return du;
        }

        protected override void NewMode()
        {
            txtID2.Text = Entity.ID2;
            // The voucher code can be typed in only when the entity does not number vouchers
            // itself.
            txtID2.AllowEdit = !Entity.IsAutoID;
            cboMaNVLap.SelectedValue = PrineVo.CurrentUser.EmpID;
            cboMaNVLap.AllowEdit = false;
            DoOnLoad?.Invoke(this);
        }
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
            // Here the creator combo is disabled through Enabled, whereas NewMode locks it through
            // AllowEdit.
            cboMaNVLap.Enabled = false;
        }

        private void S05F_PhieuThuTien_FormClosing(Object sender, FormClosingEventArgs e)
        {
        }

        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            // Uses the current Ngày HT value, so if that date changes later, the shown balance is
            // not refreshed until the method changes again.
            txtTienNganQuy.Text = LayTienQuy(cboHinhThuc.SelectedValue, dtpNgayHT.Value).ToString();
        }
    }
}
