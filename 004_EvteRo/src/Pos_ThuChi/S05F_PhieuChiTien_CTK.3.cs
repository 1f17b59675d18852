/*
 * Edits a payment voucher: header fields bound through the Field* attributes, and expense lines in
 * grid g. The constructor sets the mode and the ID counter from the payment method, and Setupform
 * wires the lookups and events. Each grid edit or tax-rate change calls TinhTongTien to refresh
 * the footer totals. Saving runs BeforeSave (checks), then Save (stamps rows through
 * GetDataForSave, then writes the info and item tables), then AfterSave, which builds amortization
 * schedule rows for allocated expense codes. Printing and the print template choose a cash or bank
 * report from the selected payment method.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Journal;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Helper;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi.Entities;
using EvteRo.Tools.KhauHaoTS.Handlers;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_ThuChi
{
    /// <summary>
    /// Chứng từ chi
    /// </summary>
    public partial class S05F_PhieuChiTien_CTK : SydaraFormChungTu
    {
        /// <summary>
        /// After the constructor this holds only "TM" or "NH". The constructor, EditMode and
        /// cboHinhThuc_aaItemChanged set it, and Setupform reads it to pick the initial payment
        /// method.
        /// </summary>
        string strHinhThuc = "TM";
        /// <summary>
        /// When set to PTMode.ReadOnly, picking a partner in cboMaKH leaves the address and phone
        /// boxes unchanged.
        /// </summary>
        public PTMode PTMode = PTMode.Normal;

        [FieldTLeft("HinhThuc", typeof(LookupHinhThucTT), Width = FieldWidth.Normal)]
        public SydaraComboBox cboHinhThuc { get; set; }
        [FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaNV { get; set; }        
        /// <summary>
        /// Labelled as the recipient but bound to the NguoiNop column. BeforeSave copies its text
        /// into the info row explicitly, and SetEnableControl reloads it from drInfo.
        /// </summary>
        [FieldTLeft(Cols.NguoiNop, Label = "Người nhận", Width = FieldWidth.Long)]
        public TextEditor txtNguoiNop { get; set; }

        [FieldTLeft("LyDo", Label = "Lý do", Width = FieldWidth.Long)]
        public TextEditor txtLyDo { get; set; }
        [FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Normal)]
        public TextEditor txtDienThoai { get; set; }
        #region Panel Đầu phải
        [FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.Long)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Long)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.Long)]
        public SydaraComboBox cboThueSuat { get; set; }
        [FieldTRight("TrangThaiCT", Label = "Tình trạng", Width = FieldWidth.Long)]
        public DropdownEditor cboTrangThaiCT { get; set; }
        #endregion

        #region Panel Cuối phải
        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Long)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }
        /// <summary>
        /// Read-only creator field. NewMode fills it with the current user's ID and
        /// SetEnableControl keeps it disabled.
        /// </summary>
        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }
        #endregion

        /// <summary>
        /// Lists the four header panels that the FieldTLeft, FieldTRight, FieldBLeft and
        /// FieldBRight attributes place controls into.
        /// </summary>
        protected override List<PrineVo.Forms.FieldCategory> GetPanels()
        {
            return new List<FieldCategory> {
                FieldCategory.TopLeft,
                FieldCategory.TopRight,
                FieldCategory.BottomLeft,
                FieldCategory.BottomRight };
        }


				/// <summary>
				/// MaPhi identifies a grid row on delete, and TongTien is the subtotalled column
				/// that TinhTongTien reads back through g.GetSubTotal.
				/// </summary>
				protected override string DeleteRowKeyColumn => Cols.MaPhi;
				protected override HashSet<string> SubTotalOns => new HashSet<string>() { "TongTien" };
				/// <summary>
				/// Mode is New when maPhieu is empty or copy is true, and Edit otherwise. The
				/// payment method is reduced to "TM" when DbFuncs.IsTienMat accepts it and "NH" for
				/// any other value, so "NH" selects the bank voucher counter.
				/// </summary>
				public S05F_PhieuChiTien_CTK(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            InitializeComponent();
            this.Resize += S05F_PhieuChiTien_CTK_Resize;
            // The Resize handler is removed only when the close goes ahead; a cancelled close
            // keeps it attached, so the form still reorders its panels afterwards.
            this.FormClosing += (s, e) =>
            {
                if (!e.Cancel)
                    this.Resize -= S05F_PhieuChiTien_CTK_Resize;
            };
            strID1 = maPhieu;
            // This local shadows the field, so the field changes only at the normalizing
            // assignment below.
            string strHinhThuc = HinhThuc;
            this.IsCopy = copy;
            Mode = (string.IsNullOrEmpty(maPhieu) || IsCopy) ? Status_Form.New : Status_Form.Edit;
            // These are the names of the stored queries used to load the header and the detail
            // lines.
            entity.SqlGetInfo = "S05S_GetDataInfo_ChiTien";
            entity.SqlGetItem = "S05S_GetData_ChiTien_TM";
            this.strHinhThuc = DbFuncs.IsTienMat(strHinhThuc) ? "TM" : "NH";
            if (DbFuncs.IsTienMat(this.strHinhThuc))
            {
                Counter = ModCounter.PhieuChiTien;
            }
            else
            {
                Counter = ModCounter.PhieuChiNganHang;
            }
						// Replaces the designer's "ID1,MaPhi" setting, so MaPhi is the only grid
						// column that must not be null.
						g.aaColNotNull = Cols.MaPhi;
            this.EntityType = PrineVo.EntityTableType.Payment;
        }


        /// <summary>
        /// The footer totals get number formatting before the panels are moved above the tab
        /// control.
        /// </summary>
        private void S05F_PhieuThuTien_Load(object sender, EventArgs e)
        {
            txtTienThue.FormatType = AdaTxtFormat.Number;
            txtTongTien.FormatType = AdaTxtFormat.Number;
            txtTongThanhToan.FormatType = AdaTxtFormat.Number;

            RestoreOverlayOrder();
        }
        private void S05F_PhieuChiTien_CTK_Resize(object sender, EventArgs e)
        {
            RestoreOverlayOrder();
        }

        /// <summary>
        /// BringToFront is called in this order, so pnlBottom ends topmost, then flpTopRight, then
        /// flpTopLeft. The guard stops the reorder when Resize fires before the handle exists or
        /// while the form is being disposed.
        /// </summary>
        private void RestoreOverlayOrder()
        {

            if (!this.Disposing && !this.IsDisposed && this.IsHandleCreated)
            {
                flpTopLeft?.BringToFront();
                flpTopRight?.BringToFront();
                pnlBottom?.BringToFront();
            }
        }

        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {

        }


        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        /// <summary>
        /// Validation failures show one combined warning and stop the save. The closed-period check
        /// applies only to new vouchers. The recipient name goes into the info row just before the
        /// base save.
        /// </summary>
        protected override bool BeforeSave()
        {
            string s = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(s))
            {
                Msg.Warning(s);
                return false;
            }

            if (IsNewForm)
            {
                if (entity.CheckKhoaSo())
                    return false;
            }
            CoreCols.SetValue(Cols.NguoiNop, dtInfo.Rows[0], txtNguoiNop.Text);
            return base.BeforeSave();
        }

        /// <summary>
        /// Deleting is blocked when entity.CheckKhoaSo returns true. Otherwise
        /// PosThuChis.DeletePhieuChi gets both voucher IDs and DoClose.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
                return;
            PosThuChis.DeletePhieuChi(strID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            return base.GetToolbarButtons();
        }

        #region Nghiệp vụ 

        /// <summary>
        /// Does nothing unless the PhanBoChiPhiTraTruoc setting is on. For each line it looks up
        /// LoaiPhi for the line's MaPhi, and codes below 2 are logged and skipped. The others get a
        /// schedule row where the months come from Field3 (1 when empty or when conversion throws)
        /// and the monthly amount is TongTien / months. Example: 1,200,000 over 12 months gives
        /// 100,000 per month.
        /// </summary>
        void btnTaoChiPhiPhanBo_Click()
        {
            if (!PosThietLap.PhanBoChiPhiTraTruoc)
                return;
            var daXoa = new HashSet<string>();
            foreach (DataRow r in dtItem.Rows)
            {
                string macp = CoreCols.GetString("MaPhi", r);
                var loaiphi = Fields.ToInt(Db.QueryScalar("SELECT TOP(1) LoaiPhi FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, macp));
                if (loaiphi < 2)
                {
                    log.Info($"{macp} không phải là chi phí phân bổ");
                    continue;
                }
                else
                {
                    int sothang = 1;
                    try
                    {
                        if (StringUtils.IsNullOrEmpty(CoreCols.GetString("Field3", r)))
                        {
                            sothang = 1;
                        }
                        else
                        {
                            sothang = Fields.ToInt(CoreCols.GetInt("Field3", r));
                        }
                    }
                    catch
                    {
                        sothang = 1;
                    }
                    var tongtien = CoreCols.GetDouble("TongTien", r);
                    var tienkhauhao = tongtien / sothang;
                    // A true KHKyTruoc flag moves the start back one month. The end date is start
                    // + (months − 1) months, so a 12-month schedule ends 11 months after its start
                    // month.
                    bool kytruoc = Fields.ToBool(Db.QueryScalar("SELECT TOP(1) isnull(KHKyTruoc,0) FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, macp), false);

                    var ngaybd = kytruoc ? dtpNgayLap.Value.AddMonths(-1) : dtpNgayLap.Value;
                    // The schedule rows for this voucher and expense code are deleted before the
                    // first line with that code is inserted. Because of this, saving the same voucher twice replaces its
                    // schedule and does not add a second one.
                    string sql = @"
                                Delete S05T_KhauHaoTS where @XoaCu = 1 and Id1Ref = @ID1Refdel and MaPhi = @MaPhi
                                INSERT INTO dbo.S05T_KhauHaoTS(MaTS, TenTS_V, NgayBD, NgayKT, SoThang, TongTien, TienKhauHao, BoPhan, DienGiai,ID1Ref,ID2Ref,MaNVLap,MaPhi)
                                SELECT @MaTS as MaTS, @TenTS_V as TenTS_V, @NgayBD as NgayBD, @NgayKT as NgayKT, @SoThang as SoThang, @TongTien as TongTien, @TienKhauHao as TienKhauHao, @BoPhan as BoPhan, @DienGiai as DienGiai,@ID1Ref as ID1Ref,@ID2Ref as ID2Ref,@MaNVLap as MaNVLap,@MaPhi";
                    // MaTS is MaPhi + "_" + ID2, so two lines with the same code on one voucher
                    // produce rows with the same MaTS. Only the first of them sends @XoaCu = 1,
                    // because daXoa.Add returns false for a repeated code.
                    Db.ExecNonQuery(sql,
                        "@MaTS", SqlDbType.NVarChar, CoreCols.GetString("MaPhi", r) + "_" + entity.ID2,
                        "@TenTS_V", SqlDbType.NVarChar, CoreCols.GetString("TenPhi", r) + " " + dtpNgayLap.Value.ToString("yyyy/MM"),
                        "@NgayBD", SqlDbType.DateTime, ngaybd,
                        "@NgayKT", SqlDbType.DateTime, ngaybd.AddMonths(sothang - 1),
                        "@SoThang", SqlDbType.Int, sothang,
                        "@TongTien", SqlDbType.Float, tongtien,
                        "@TienKhauHao", SqlDbType.Float, tienkhauhao,
                        "@BoPhan", SqlDbType.NVarChar, CoreCols.GetString("BoPhan", r),
                        "@DienGiai", SqlDbType.NVarChar, CoreCols.GetString("GhiChu", r),
                        "@ID1Ref", SqlDbType.NVarChar, entity.ID1,
                        "@ID1Refdel", SqlDbType.NVarChar, entity.ID1,
                        "@ID2Ref", SqlDbType.NVarChar, entity.ID2,
                        "@MaPhi", SqlDbType.NVarChar, macp,
                        "@XoaCu", SqlDbType.Int, daXoa.Add(macp) ? 1 : 0,
                        "@MaNVLap", SqlDbType.NVarChar, CurrentUser.EmpID

                        );
                }
            }
        }


        /// <summary>
        /// Runs the lookup and event wiring for the header controls and the grid editors. The
        /// header events are attached only at the end, after the initial selections have been made.
        /// </summary>
        protected override void Setupform()
        {
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.Code);
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboHinhThuc.SelectedValue = strHinhThuc;
            }
            txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
            txtNguoiNop.Visible = true;
            txtNguoiNop.BringToFront();
            // A new cash voucher takes the first payment-method item, and a new bank voucher
            // selects "NH" directly.
            if (IsNewForm)
            {
                dtpNgayLap.Value = DateTime.Now;
                if (DbFuncs.IsTienMat(strHinhThuc))
                    cboHinhThuc.SelectFirstItem();
                else
                    cboHinhThuc.SelectedValue = strHinhThuc;
            }
            g.RegisterComboEditor(Cols.MaPhi, "LookupChiPhi");
            g.RegisterComboEditor("BoPhan", "LookupBoPhan");
            g.RegisterComboEditor("MaHopDong", "LookupHopDong");
            g.RegisterComboEditor("MaDA", "LookupDuAn");
            // The Field5 editor lists sale invoices not marked Huy whose NgayLap falls in the
            // half-open range from the first day of the voucher's month to the first day of the
            // next month. Picking one writes the invoice's ID2 into Field5 and its ID1 into
            // Field4.
            g.RegisterComboGrid("Field5", (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                var sql = @"SELECT ID1 as Code,ID2 as Name,TongTien,TenKH, NgayLap,DcGiaoHang
		                    FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)
		                    WHERE @TuNgay <= NgayLap
                                AND NgayLap < @DenNgay
		                    AND ISNULL(Huy,0) = 0";
                cbo.AddSQL(sql);
                cbo.AddParams("@TuNgay", SqlDbType.NVarChar, dtpNgayLap.Value.GetFirstDayOfMonth().SqlValue());
                cbo.AddParams("@DenNgay", SqlDbType.NVarChar, dtpNgayLap.Value.GetFirstDayOfMonth().AddMonths(1).SqlValue());
            }
            , null
            , (dr) =>
            {
                if (dr != null)
                {
                    var hdn = Convert.ToString(CoreCols.GetString("Name", dr));
                    g.EditorText = hdn;
                    g.SetValue("Field4", CoreCols.GetString("Code", dr));
                }
            });
            // The date parameters are refreshed each time a Field5 edit starts, so a voucher date
            // changed after Setupform still filters the invoices by the right month.
            g.WithStartAction("Field5", (cb) =>
            {
                cb.UpdateParam("@TuNgay", dtpNgayLap.Value.GetFirstDayOfMonth().SqlValue());
                cb.UpdateParam("@DenNgay", dtpNgayLap.Value.GetFirstDayOfMonth().AddMonths(1).SqlValue());
            });
            txtNguoiNop.aaKeyDown += TxtNguoiNop_aaKeyDown;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;
        }

        /// <summary>
        /// Runs the same month-bounded invoice query as the Field5 editor, without the delivery
        /// address column.
        /// </summary>
        public DataTable LayDSHoaDon()
        {
            return Db.FetchTable(@"
                SELECT ID1 as Code,ID2 as Name,TongTien,TenKH, NgayLap
		FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)
		WHERE @fd <= NgayLap AND NgayLap < @td
		AND ISNULL(Huy,0) = 0

        ", "@fd", SqlDbType.NVarChar, DateUtils.SqlValue(dtpNgayLap.Value.GetFirstDayOfMonth()),
               "@td", SqlDbType.NVarChar, DateUtils.SqlValue(dtpNgayLap.Value.GetFirstDayOfMonth().AddMonths(1)));
        }

        /// <summary>
        /// Always disables the creator and total boxes, reloads the recipient name from drInfo, and
        /// selects the cash or bank print template from the current payment method.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;
            txtNguoiNop.Text = CoreCols.GetString(Cols.NguoiNop, Entity.drInfo);
            ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuChiTien_CTK_TM" : "S05F_PhieuChiTien_CTK_NH";
        }

        /// <summary>
        /// Collects every failed check into one message separated by line breaks, and focuses the
        /// control of the first failure: 2 is the voucher number, 3 is the payment method. An empty
        /// detail table adds a message but moves no focus. Returns "" when every check passes.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string strMes = "";
            int iFocus = 0;
            if (txtID2.IsEmpty)
            {
                strMes += "Chưa nhập mã phiếu.\r\n";
                if (iFocus == 0)
                    iFocus = 2;
            }
            var mes = "";
            if (!txtID2.IsValidNhapMa(ref mes))
            {
                strMes += $"Mã phiếu {mes}\r\n";
                if (iFocus == 0)
                    iFocus = 2;
            }

            if (cboHinhThuc.IsEmpty)
            {
                strMes += "Chưa chọn hình thức thanh toán.\r\n";
                if (iFocus == 0) iFocus = 3;
            }

            if (Entity.dtItem.Rows.Count == 0)
                strMes += "Chưa nhập chi tiết chi.\r\n";

            switch (iFocus)
            {
                case 2: txtID2.Focus(); break;
                case 3: cboHinhThuc.Focus(); break;
                case 4: cboMaNVLap.Focus(); break;
                case 5: cboMaKH.Focus(); break;
            }
            return strMes;
        }

        /// <summary>
        /// Stamps each accessible detail row and the header as a "Chi" entry with Huy 0, and marks
        /// the header as type "CTK". The currency defaults to the system base currency when none is
        /// chosen. The rate comes from the currency combo only when multi-currency is on, and is
        /// otherwise "1". An empty reason is filled with TenPhi read from g.
        /// </summary>
        private void GetDataForSave()
        {
            foreach (DataRow r in dtItem.Rows)
            {
                if (r.CanAccess())
                {
                    CoreCols.SetValue(Cols.ID1, r, Entity.ID1);
                    CoreCols.SetValue(Cols.ThuChi, r, "Chi");
                    CoreCols.SetValue(Cols.Huy, r, 0);
                }
            }
            CoreCols.SetValue(Cols.ThuChi, Entity.drInfo, "Chi");
            CoreCols.SetValue(Cols.Huy, Entity.drInfo, 0);
            CoreCols.SetValue("LoaiPhieu", Entity.drInfo, "CTK");

            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            if (txtLyDo.Text.IsNullOrEmpty())
            {
                CoreCols.SetValue("LyDo", Entity.drInfo, CoreCols.GetString("TenPhi", g));
            }
        }

        protected override void Save(WelteRex.DbExecutor db)
        {
            // GetDataForSave copies Entity.ID1 into every detail row, so it runs again when the
            // IDs change.
            GetDataForSave();
            // A new voucher whose ID1 is already in S05T_ThuChiTien gets fresh IDs and is stamped
            // again before writing. This check runs once and does not loop.
            if (entity.IsNewMode && db.IsExists("S05T_ThuChiTien", "ID1", (string)entity.ID1))
            {
                var oldID = entity.ID1;
                entity.LoadIDs();
                GetDataForSave();
                log.Info("[{0}] Newmode but exists, increased {1}", oldID, entity.ID1);
            }
            // The header table is written before the detail table.
            db.ExecUpdate("S05T_ThuChiTien", "ID1", dtInfo);
            db.ExecUpdate("S05T_ThuChiTien_TM", "ID", dtItem);
        }

        /// <summary>
        /// Runs after saving, so the schedule rows take the final ID1 and ID2, including any that
        /// Save regenerated.
        /// </summary>
        protected override void AfterSave()
        {
            btnTaoChiPhiPhanBo_Click();
        }

        /// <summary>
        /// When project management is off, the contract and project columns are hidden from the
        /// grid.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("", 0);
            if (!PosThietLap.IsQLDuAn)
            {
                g.Column("MaHopDong").Display(false);
                g.Column("TenHD").Display(false);
                g.Column("MaDA").Display(false);
                g.Column("TenDA").Display(false);
            }
        }

        /// <summary>
        /// Subtotal of TongTien, then tax as subtotal × rate / 100, then payable = subtotal + tax.
        /// Example: 1,000,000 at 10 gives 100,000 tax and 1,100,000 payable. When no rate is
        /// chosen, the tax is zero.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTien.Text = Convert.ToString(g.GetSubTotal("TongTien"));
            if (!cboThueSuat.IsEmpty && cboThueSuat.SelectedValue.Trim().Length > 0)
            {
                // The tax rate is read from the combo's display value (aaValueName), and an
                // unparsable value counts as 0.
                txtTienThue.Text = (txtTongTien.NumValue * Fields.ToDouble(cboThueSuat.aaValueName, 0) / 100).ToString();
            }
            else
            {
                txtTienThue.NumValue = 0;
            }
            txtTongThanhToan.NumValue = txtTongTien.NumValue + txtTienThue.NumValue;
        }

        /// <summary>
        /// Works on copies of dtInfo and dtItem, so adding the report-only columns leaves the
        /// form's tables unchanged. The report gets the tables "dtInfo" and "dtTienKH", and the
        /// amount in words is built from TongThanhToan in the first info row.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();
            DataTable dtTT = dtInfo.Copy();
            dtTT.TableName = "dtInfo";
            dtTT.AddColumn("TenKH");
            dtTT.AddColumn("TenNVLap");
            dtTT.AddColumn("TienChu");
            var dr = dtTT.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dr["TienChu"] = dr["TongThanhToan"].TranslateToText();

            DataTable dt = dtItem.Copy();
            dt.TableName = "dtTienKH";
            ds.Tables.Add(dtTT);
            ds.Tables.Add(dt);
            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                frmReport.ShowReport(this, ds, "S05F_PhieuChiTien_CTK_TM");
            }
            else
            {
                frmReport.ShowReport(this, ds, "S05F_PhieuChiTien_CTK_NH");
            }
        }
        /// <summary>
        /// Resets the partner and marks the voucher type as "CTK". The creator becomes the current
        /// user and the voucher date becomes now. SysList.Populate and FormatGrid run in between.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            entity.drInfo["LoaiPhieu"] = "CTK";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            SysList.Populate(this);
            FormatGrid();
            dtpNgayLap.Value = DateTime.Now;
        }
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }
        /// <summary>
        /// Reads the payment method back from the loaded voucher and locks the voucher number.
        /// </summary>
        protected override void EditMode()
        {
            strHinhThuc = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "TM" : "NH";
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
        }
        #endregion

        #region Events
        #region Layout TM

        private void gTM_AfterEdit(object sender, RowColEventArgs e)
        {
            TinhTongTien();
        }

        private void gTM_StartEdit(object sender, RowColEventArgs e)
        {
        }

        /// <summary>
        /// Enter in the recipient box starts editing the first non-fixed grid cell. Every other key
        /// is ignored.
        /// </summary>
        private void TxtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }
        /// <summary>
        /// With no partner selected, the address and phone boxes are cleared. Otherwise they are
        /// filled from the partner row, unless PTMode is ReadOnly.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            var dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                if (PTMode != PTMode.ReadOnly)
                {
                    txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, dr);
                    txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, dr);
                }
            }
        }
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            TinhTongTien();
        }
        #endregion
        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// In copy mode, a method change is only noted in the current line's GhiChu. On a new
        /// voucher it switches between the cash and bank counters and reloads the IDs, so the
        /// number shown in txtID2 follows the chosen series.
        /// </summary>
        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            if (Mode == Status_Form.Copy)
            {
                string ghichu = $"Đổi loại hình thanh toán {cboHinhThuc.SelectedValue}";
                g.SetValue("GhiChu", ghichu);
            }
            else if (IsNewForm && Counter != null)
            {
                this.strHinhThuc = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "TM" : "NH";
                if (DbFuncs.IsTienMat(this.strHinhThuc))
                {
                    Counter = ModCounter.PhieuChiTien;
                }
                else
                {
                    Counter = ModCounter.PhieuChiNganHang;
                }
                Entity.LoadIDs();
                txtID2.Text = Entity.ID2;
            }
        }

        /// <summary>
        /// With prepaid allocation on, editing Field5 is cancelled for lines whose expense code has
        /// LoaiPhi exactly 2.
        /// </summary>
        private void g_BeforeEdit(object sender, RowColEventArgs e)
        {
            var col = g.Cols[e.Col].Name;
            if (CoreCols.Is("Field5", col) && PosThietLap.PhanBoChiPhiTraTruoc)
            {
                var loaiphi = Fields.ToInt(Db.QueryScalar("SELECT TOP(1) LoaiPhi  FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, CoreCols.GetString("MaPhi", g)));
                if (loaiphi == 2)
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion
    }
}
