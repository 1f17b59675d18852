/*
 * Records a money-out voucher, paid either in cash or through a bank, as one header row and a grid
 * of expense lines. The constructor picks Add or View mode and a numbering counter from the
 * payment type. Setupform then wires the lookups and event handlers. Grid edits and tax-rate
 * changes recompute the totals in TinhTongTien. On saving, BeforeSave validates the input and Save
 * stamps the header and the rows before writing both tables. AfterSave then rebuilds the
 * prepaid-expense allocation schedule, and PrintBC copies the data into a DataSet for a cash or
 * bank report layout.
 */
using C1.Win.C1FlexGrid;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Helpers.DataSync;
using PrineVo.Controls;
using PrineVo.Plugins;
using PrineVo.Core;
using PrineVo.Forms;
using PrineVo.Core.Engines;
using static PrineVo.Views;
using PrineVo.Reports;
using PrineVo.Logging;
using EvteRo.Adapters;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using System;
using System.ComponentModel;
using System.Data;
using MetroFramework.Controls;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Text;
using System.Xml.XPath;


namespace EvteRo.Pos_ThuChi
{
    public partial class S05F_PhieuChiTien_CTK : SydaraFormChungTu
    {
        /// <summary>
        /// Holds only "TM" or "NH" once the constructor has run. It chooses the counter and is
        /// pushed into cboHinhThuc by Setupform.
        /// </summary>
        private string strHinhThuc = "TM";
        /// <summary>
        /// When this is PTMode.ReadOnly, picking a customer no longer fills in the address and
        /// phone.
        /// </summary>
        public PTMode PTMode = PTMode.Normal;


        /// <summary>
        /// An empty maPhieu or copy = true opens the form in Add mode; otherwise the form opens the
        /// voucher maPhieu in View mode.
        /// </summary>
        public S05F_PhieuChiTien_CTK(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            this.InitializeComponent();
            this.Resize += new EventHandler(this.S05F_PhieuChiTien_CTK_Resize);
            // The Resize handler is detached only when the close goes ahead, so a cancelled close
            // keeps the overlay reordering active.
            this.FormClosing += (s, e) =>
            {
                if (!e.Cancel)
                    this.Resize -= new EventHandler(this.S05F_PhieuChiTien_CTK_Resize);
            };
            strID1 = maPhieu;
            string strHinhThuc = HinhThuc;
            this.IsCopy = copy;
            Mode = (string.IsNullOrEmpty(maPhieu) || IsCopy) ? Status_Form.Add : Status_Form.View;
            entity.SqlGetInfo = "S05S_GetDataInfo_ChiTien";
            entity.SqlGetItem = "S05S_GetData_ChiTien_TM";
            // Normalizes the payment type: any value DbFuncs.IsTienMat accepts becomes "TM", and
            // every other value, including an empty one, becomes "NH".
            this.strHinhThuc = DbFuncs.IsTienMat(strHinhThuc) ? "TM" : "NH";
            if (DbFuncs.IsTienMat(this.strHinhThuc))
            {
                // Cash vouchers take the PhieuChiTien counter and bank vouchers take
                // PhieuChiNganHang. cboHinhThuc_aaItemChanged repeats this choice when the type
                // changes on a new form.
                this.Counter = ModCounter.PhieuChiTien;
            }
            else
            {
                this.Counter = ModCounter.PhieuChiNganHang;
            }

            // This runs after InitializeComponent, so it replaces the designer's "ID1,MaPhi" with
            // MaPhi alone.
            this.g.aaColNotNull = CoreCols.MaPhi;
            entity.EntityType = EntityTableType.S05T_ThuChiTien_CTK;
        }

        /// <summary>
        /// Each header property is tagged with the column it shows, the panel side it sits in and
        /// its width. Where a Lookup type is given, that type is named as the source of the combo's
        /// list.
        /// </summary>
        [FieldTLeftAttribute(CoreCols.HinhThuc, typeof(LookupHinhThucTT), Width = FieldWidth.Medium)]
        public SydaraComboBox cboHinhThuc { get; set; }

        [FieldTLeftAttribute(CoreCols.MaNV, Label = "Nhân viên", Width = FieldWidth.Medium)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeftAttribute(CoreCols.NguoiNop, Label = "Người nhận", Width = FieldWidth.Large)]
        public TextEditor txtNguoiNop { get; set; }

        [FieldTLeftAttribute(CoreCols.LyDo, Label = "Lý do", Width = FieldWidth.Large)]
        public TextEditor txtLyDo { get; set; }

        [FieldTLeftAttribute(CoreCols.MaKH, Label = "Đối tượng", Width = FieldWidth.Medium)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeftAttribute(CoreCols.DienThoai, Label = "Điện thoại", Width = FieldWidth.Medium)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTRightAttribute(CoreCols.ID2, Label = "Số phiếu", Width = FieldWidth.Large)]
        public TextEditor txtID2 { get; set; }

        [FieldTRightAttribute(CoreCols.NgayLap, Label = "Ngày lập", Width = FieldWidth.Large)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRightAttribute(CoreCols.ThueSuat, typeof(LookupThueSuat), Width = FieldWidth.Large)]
        public SydaraComboBox cboThueSuat { get; set; }

        [FieldTRightAttribute(CoreCols.TrangThaiCT, Label = "Tình trạng", Width = FieldWidth.Large)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeftAttribute(CoreCols.DiaChi, Label = "Địa chỉ", Width = FieldWidth.Large)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBRightAttribute(CoreCols.MaTien, typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }

        /// <summary>
        /// The read-only attribute marks fields the user cannot type into. SetEnableControl also
        /// keeps cboMaNVLap disabled in every mode.
        /// </summary>
        [FieldBRightReadOnlyAttribute(CoreCols.MaNVLap, typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnlyAttribute(CoreCols.LoaiCT, Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        /// <summary>
        /// Lists the panels the base form builds for this voucher: the two top panels, the grid and
        /// the bottom-right panel.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.FormTopLeft, FieldCategory.FormTopRight, FieldCategory.Grid, FieldCategory.FormBottomRight };
        }

        /// <summary>
        /// Grid row deletion identifies rows by their MaPhi value.
        /// </summary>
        protected override string DeleteRowKeyColumn
        {
            get
            {
                return CoreCols.MaPhi;
            }
        }

        /// <summary>
        /// TongTien is the column the grid subtotals, and TinhTongTien reads that subtotal.
        /// </summary>
        protected override HashSet<string> SubTotalOns
        {
            get { return new HashSet<string> { CoreCols.TongTien }; }
        }

        /// <summary>
        /// Gives the three total boxes the VND money format, then restores the overlay order once
        /// the layout exists.
        /// </summary>
        private void S05F_PhieuThuTien_Load(object sender, EventArgs e)
        {

            txtTienThue.FormatType = AdaTxtFormat.TienVND;
            txtTongTien.FormatType = AdaTxtFormat.TienVND;
            txtTongThanhToan.FormatType = AdaTxtFormat.TienVND;
            RestoreOverlayOrder();
        }

        private void S05F_PhieuChiTien_CTK_Resize(object sender, EventArgs e)
        {
            this.RestoreOverlayOrder();

        }

        /// <summary>
        /// The guard skips disposed forms and forms without a window handle. Each BringToFront puts
        /// its control on top, so pnlBottom ends above flpTopRight, which ends above flpTopLeft.
        /// </summary>
        private void RestoreOverlayOrder()
        {
            if (this.Disposing || this.IsDisposed || !this.IsHandleCreated)
                return;

            this.flpTopLeft?.BringToFront();
            this.flpTopRight?.BringToFront();
            this.pnlBottom?.BringToFront();    // optional - để status bar/footer nổi lên top cũng được
        }
        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {

        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        /// <summary>
        /// All validation messages are shown in one warning and block the save. A new voucher is
        /// also blocked when entity.CheckKhoaSo() returns true.
        /// </summary>
        protected override bool BeforeSave()
        {
            var errMsg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(errMsg))
            {
                Msg.Warning(errMsg);
                return false;
            }
            else
            {
                if (IsNewForm && entity.CheckKhoaSo())
                {
                    return false;
                }
            }
            // Copies the payee text into the header row before the base save runs, so the typed
            // name is what gets stored.
            CoreCols.SetValue(Cols.NguoiNop, dtInfo.Rows[0], this.txtNguoiNop.Text);

            return base.BeforeSave();
        }

        /// <summary>
        /// Deletes the voucher by strID1 and the displayed number, passing DoClose to
        /// PosThuChis.DeletePhieuChi. Nothing happens when CheckKhoaSo returns true.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
            {
                return;
            }
            PosThuChis.DeletePhieuChi(strID1, this.txtID2.Text, DoClose);

        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            return base.GetToolbarButtons();
        }
        //Tạo chi phí phân bổ trả trước

        private void btnTaoChiPhiPhanBo_Click()
        {

            if (!PosThietLap.PhanBoChiPhiTraTruoc)
                return;


            // Tracks the MaPhi codes whose old schedule has already been deleted in this run.
            // HashSet.Add returns true only the first time, which sets @XoaCu to 1 for that insert
            // only.
            var daXoa = new HashSet<string>();
            foreach (DataRow row in this.dtItem.Rows)
            {
                var MaPhi = CoreCols.GetString(CoreCols.MaPhi, row);
                // A missing or unreadable LoaiPhi becomes 0, so that row is skipped.
                var loaiphi = Fields.ToInt(Db.QueryScalar("SELECT TOP(1) LoaiPhi FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, MaPhi), 0);

                if (loaiphi < 2)
                {
                    log.Info($"{MaPhi} không phải là chi phí phân bổ");
                    continue;
                }


                // số tháng dài hạn 
                var sothang = 1;
                try
                {
                    // An empty Field3 means one month. Otherwise the value is read as an int and
                    // raised to at least 1, and any exception also gives 1. For example "12" gives
                    // 12, while "0" and "-3" both give 1.
                    if (StringUtils.IsNullOrEmpty(CoreCols.GetString(ThuChiField.Field3, row)))
                    {
                        sothang = 1;
                    }
                    else
                    {
                        sothang = Math.Max(1, Fields.ToInt(CoreCols.GetInt(ThuChiField.Field3, row, 1), 1));
                    }
                }
                catch
                {
                    sothang = 1;
                }


                var tongtien = CoreCols.GetDouble(CoreCols.TongTien, row);
                // No rounding is done: 12,000,000 over 12 months gives 1,000,000 a month, and
                // 1,000,000 over 3 months gives 333,333.33….
                var khautru = tongtien / sothang;

                // When KHKyTruoc is set for the expense, the schedule starts one month before the
                // voucher date; otherwise it starts on the voucher date.
                var NgayBD = Fields.ToBool(Db.QueryScalar("SELECT TOP(1) isnull(KHKyTruoc,0) FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, MaPhi), false) ? this.dtpNgayLap.Value.AddMonths(-1) : this.dtpNgayLap.Value; // tạm bỏ qua tính toán theo ngày

                // The delete runs before the first insert of each MaPhi, so saving the voucher again
                // replaces its schedule instead of adding a second one, and every detail row with a
                // given MaPhi keeps a schedule.
                string sql = @"
                                Delete S05T_KhauHaoTS where @XoaCu = 1 and Id1Ref = @ID1Refdel and MaPhi = @MaPhi
                                INSERT INTO dbo.S05T_KhauHaoTS(MaTS, TenTS_V, NgayBD, NgayKT, SoThang, TongTien, TienKhauHao, BoPhan, DienGiai,ID1Ref,ID2Ref,MaNVLap,MaPhi)
                                SELECT @MaTS as MaTS, @TenTS_V as TenTS_V, @NgayBD as NgayBD, @NgayKT as NgayKT, @SoThang as SoThang, @TongTien as TongTien, @TienKhauHao as TienKhauHao, @BoPhan as BoPhan, @DienGiai as DienGiai,@ID1Ref as ID1Ref,@ID2Ref as ID2Ref,@MaNVLap as MaNVLap,@MaPhi";

                // MaTS is MaPhi + "_" + ID2, and TenTS_V adds NgayLap as yyyy/MM. NgayKT is
                // sothang - 1 months after NgayBD, so 12 months end 11 months after the start,
                // with both ends inclusive.
                Db.ExecNonQuery(sql
                   , "@MaTS", SqlDbType.NVarChar, CoreCols.GetString(CoreCols.MaPhi, row) + "_" + entity.ID2
                   , "@TenTS_V", SqlDbType.NVarChar, CoreCols.GetString(CoreCols.TenPhi, row) + " " + this.dtpNgayLap.Value.ToString("yyyy/MM")
                   , "@NgayBD", SqlDbType.DateTime, NgayBD
                   , "@NgayKT", SqlDbType.DateTime, NgayBD.AddMonths(sothang - 1)
                   , "@SoThang", SqlDbType.Int, sothang
                   , "@TongTien", SqlDbType.Float, tongtien
                   , "@TienKhauHao", SqlDbType.Float, khautru
                   , "@BoPhan", SqlDbType.NVarChar, CoreCols.GetString(CoreCols.BoPhan, row)
                   , "@DienGiai", SqlDbType.NVarChar, CoreCols.GetString(CoreCols.GhiChu, row)
                   , "@ID1Ref", SqlDbType.NVarChar, entity.ID1
                   , "@ID1Refdel", SqlDbType.NVarChar, entity.ID1
                   , "@ID2Ref", SqlDbType.NVarChar, entity.ID2
                   , "@MaPhi", SqlDbType.NVarChar, MaPhi
                   , "@XoaCu", SqlDbType.Int, daXoa.Add(MaPhi) ? 1 : 0
                   , "@MaNVLap", SqlDbType.NVarChar, CurrentUser.EmpID);

            }

        }

        /// <summary>
        /// cboHinhThuc's value and first item are set before the handlers are attached at the end,
        /// so these first selections do not run cboHinhThuc_aaItemChanged or reload IDs.
        /// </summary>
        protected override void Setupform()
        {
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.Code);

            if (!string.IsNullOrEmpty(this.strHinhThuc))
            {
                this.cboHinhThuc.SelectedValue = this.strHinhThuc;
            }
            txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
            this.txtNguoiNop.Visible = true; // KHÔI PHỤC CONTROL
            this.txtNguoiNop.BringToFront(); // Đảm bảo nó nằm trên cùng nếu có panel đè
            if (IsNewForm)
            {
                dtpNgayLap.Value = DateTime.Now;
                cboHinhThuc.SelectFirstItem();
            }
            g.RegisterComboEditor(Cols.MaPhi, nameof(LookupChiPhi));
            g.RegisterComboEditor(CoreCols.BoPhan, nameof(LookupBoPhan));
            g.RegisterComboEditor(CoreCols.MaHopDong, nameof(LookupHopDong));
            g.RegisterComboEditor(CoreCols.MaDA, nameof(LookupDuAn));
            // The Field5 picker lists sales invoices that are not cancelled, dated from the first
            // day of NgayLap's month up to, but not including, the first day of the next month.
            // Choosing one puts its ID2 in the cell text and its ID1 in Field4.
            g.RegisterComboGrid(ThuChiField.Field5,
               (cbo) =>
               {
                   cbo.aaInsertRowNull = true;
                   var sql = @"SELECT ID1 as Code,ID2 as Name,TongTien,TenKH, NgayLap,DcGiaoHang
		                    FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)
		                    WHERE @TuNgay <= NgayLap
                                AND NgayLap < @DenNgay
		                    AND ISNULL(Huy,0) = 0";
                   cbo.AddSQL(sql);

                   cbo.AddParams("@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value)));
                   cbo.AddParams("@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value.AddMonths(1))));
               },
               null,
               dr =>
               {
                   if (dr != null)
                   {
                       var Name = Convert.ToString(CoreCols.GetString(CoreCols.Name, dr));
                       g.EditorText = Name;
                       g.SetValue(ThuChiField.Field4, CoreCols.GetString(CoreCols.Code, dr));
                   }
               });
            // Refreshes the month window each time editing starts, because dtpNgayLap may have
            // changed since the picker was registered.
            g.WithStartAction(ThuChiField.Field5, cb =>
            {
                cb.UpdateParam("@TuNgay", DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value)));
                cb.UpdateParam("@DenNgay", DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value.AddMonths(1))));
            });
            this.txtNguoiNop.aaKeyDown += new aaKeyDownHandler(this.txtNguoiNop_aaKeyDown);
            this.cboThueSuat.aaItemChanged += new EventHandler(this.cboThueSuat_aaItemChanged);
            this.cboMaKH.aaItemChanged += new EventHandler(this.cboMaKH_aaItemSelected);
            this.cboHinhThuc.aaItemChanged += new EventHandler(this.cboHinhThuc_aaItemChanged);

        }

        /// <summary>
        /// Uses the same one-month window as the Field5 picker but leaves out DcGiaoHang.
        /// </summary>
        public DataTable LayDSHoaDon()
        {
            string sql = @"
                SELECT ID1 as Code,ID2 as Name,TongTien,TenKH, NgayLap
		FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)
		WHERE @fd <= NgayLap AND NgayLap < @td
		AND ISNULL(Huy,0) = 0

        ";
            return Db.FetchTable(sql
                , "@fd", SqlDbType.NVarChar, DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value))
                , "@td", SqlDbType.NVarChar, DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value.AddMonths(1))));
        }
        /// <summary>
        /// Whatever IsEnable is, this locks the creator and the totals and reloads the payee text
        /// from drInfo. It also picks the print template from the current payment type.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            this.cboMaNVLap.Enabled = false;
            this.txtTongTien.AllowEdit = false;
            this.txtTongThanhToan.AllowEdit = false;
            this.txtNguoiNop.Text = CoreCols.GetString(Cols.NguoiNop, Entity.drInfo);
            this.ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(this.cboHinhThuc.SelectedValue) ? "S05F_PhieuChiTien_CTK_TM" : "S05F_PhieuChiTien_CTK_NH";

        }



        /// <summary>
        /// Joins every failing check into one CRLF-separated string, where an empty string means
        /// the data passed. Focus goes to the first failing control in check order: the number
        /// first, then the payment type. An empty grid adds a message but moves no focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string err = "";
            int focus = 0;
            if (this.txtID2.IsEmpty)
            {
                err += "Chưa nhập mã phiếu.\r\n";
                if (focus == 0) focus = 2;
            }

            string msgMa = "";
            if (!this.txtID2.IsValidNhapMa(ref msgMa))
            {
                err += "Mã phiếu " + msgMa + "\r\n";
                if (focus == 0) focus = 2;
            }

            if (this.cboHinhThuc.IsEmpty)
            {
                err += "Chưa chọn hình thức thanh toán.\r\n";
                if (focus == 0) focus = 3;
            }

            if (this.Entity.dtItem.Rows.Count == 0)
                err += "Chưa nhập chi tiết chi.\r\n";

            switch (focus)
            {
                case 2: this.txtID2.Focus(); break;
                case 3: this.cboHinhThuc.Focus(); break;
                case 4: this.cboMaNVLap.Focus(); break;
                case 5: this.cboMaKH.Focus(); break;
            }

            return err;
        }

        /// <summary>
        /// Stamps each accessible detail row with the header ID1, "Chi" and Huy 0, and marks the
        /// header as "Chi", Huy 0 and LoaiPhieu "CTK". Save calls it again after new IDs are
        /// loaded, so the rows follow the new ID1.
        /// </summary>
        private void GetDataForSave()
        {
            foreach (DataRow dr in this.dtItem.Rows)
            {
                if (!dr.CanAccess())
                    continue;
                CoreCols.SetValue(Cols.ID1, dr, this.Entity.ID1);
                CoreCols.SetValue(Cols.ThuChi, dr, "Chi");
                CoreCols.SetValue(Cols.Huy, dr, 0);
            }

            CoreCols.SetValue(Cols.ThuChi, this.Entity.drInfo, "Chi");
            CoreCols.SetValue(Cols.Huy, this.Entity.drInfo, 0);
            CoreCols.SetValue(CoreCols.LoaiPhieu, this.Entity.drInfo, "CTK");


            if (this.cboMaTien.IsEmpty)
            {
                // An empty currency falls back to the system's base currency. The rate comes from
                // cboMaTien only when multi-currency is on; otherwise it is "1".
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? this.cboMaTien.aaValueName : "1";
            // An empty reason takes the expense name read from the grid.
            if (StringUtils.IsNullOrEmpty(this.txtLyDo.Text))
            {
                CoreCols.SetValue(CoreCols.LyDo, Entity.drInfo, CoreCols.GetString(CoreCols.TenPhi, g));
            }
        }

        /// <summary>
        /// If a new voucher's ID1 already exists in S05T_ThuChiTien, the IDs are reloaded and the
        /// rows restamped before writing. The header is then written by ID1 and the detail rows by
        /// ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            if (entity.IsNewMode && db.IsExists("S05T_ThuChiTien", "ID1", entity.ID1))
            {
                var ID1 = entity.ID1;
                entity.LoadIDs();
                GetDataForSave();
                log.Info("[{0}] Newmode but exists, increased {1}", ID1, entity.ID1);
            }
            db.ExecUpdate("S05T_ThuChiTien", "ID1", dtInfo);
            db.ExecUpdate("S05T_ThuChiTien_TM", "ID", dtItem);
        }


        /// <summary>
        /// Rebuilds the allocation schedules only after both tables have been written.
        /// </summary>
        protected override void AfterSave()
        {
            this.btnTaoChiPhiPhanBo_Click();
        }


        /// <summary>
        /// When project management is off, the contract and project columns are hidden.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("");


            if (!PosThietLap.IsQLDuAn)
            {
                g.Column(CoreCols.MaHopDong).Display(false);
                g.Column(CoreCols.TenHD).Display(false);
                g.Column(CoreCols.MaDA).Display(false);
                g.Column(CoreCols.TenDA).Display(false);
            }

        }

        protected override void TinhTongTien()
        {
            // Takes the subtotal of the TongTien column named in SubTotalOns.
            this.txtTongTien.Text = Convert.ToString(this.g.GetSubTotal(CoreCols.TongTien));
            // The tax rate is read as a percent. For example 1,000,000 at rate 10 gives 100,000
            // tax and a payable total of 1,100,000. Without a rate the tax is zero.
            if (!(this.cboThueSuat.IsEmpty || this.cboThueSuat.SelectedValue.Trim().Length <= 0))
                this.txtTienThue.Text = ((this.txtTongTien.NumValue * Fields.ToDouble(cboThueSuat.aaValueName, 0)) / 100).ToString();
            else
                this.txtTienThue.NumValue = 0;
            // The payable total is the amount plus the tax, so it follows any rate change at once.
            this.txtTongThanhToan.NumValue = this.txtTongTien.NumValue + this.txtTienThue.NumValue;
        }

        /// <summary>
        /// Works on copies of dtInfo and dtItem, so the extra report columns never reach the form's
        /// own tables. TienChu is produced from TongThanhToan by DataUtil.TranslateToText.
        /// </summary>
        private void PrintBC()
        {
            DataSet prData = new DataSet();

            DataTable dtTonKho = dtInfo.Copy();
            dtTonKho.TableName = "dtInfo";
            dtTonKho.AddColumn("TenKH");
            dtTonKho.AddColumn("TenNVLap");
            dtTonKho.AddColumn("TienChu");
            var row = dtTonKho.Rows[0];
            row["TenKH"] = cboMaKH.aaValueName;
            row["TenNVLap"] = cboMaNVLap.aaValueName;
            row["TienChu"] = DataUtil.TranslateToText(row["TongThanhToan"]);

            DataTable dtTienKH = dtItem.Copy();
            dtTienKH.TableName = "dtTienKH";
            prData.Tables.Add(dtTonKho);
            prData.Tables.Add(dtTienKH);

            // The cash or bank layout is chosen the same way as in SetEnableControl.
            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                frmReport.ShowReport(this, prData, "S05F_PhieuChiTien_CTK_TM");
            }
            else
            {
                frmReport.ShowReport(this, prData, "S05F_PhieuChiTien_CTK_NH");
            }
        }




        /// <summary>
        /// Clears the customer, marks the header as "CTK", sets the creator to the current user,
        /// then reformats the grid and sets the date to now.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            this.entity.drInfo["LoaiPhieu"] = "CTK";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            SysList.Populate(this);
            FormatGrid();
            dtpNgayLap.Value = DateTime.Now;
        }

        protected override void ReadOnlyMode()
        {
            this.txtID2.AllowEdit = false;
        }

        /// <summary>
        /// Re-derives strHinhThuc from the combo so it matches the voucher as loaded. The voucher
        /// number stays locked while editing.
        /// </summary>
        protected override void EditMode()
        {
            this.strHinhThuc = DbFuncs.IsTienMat(this.cboHinhThuc.SelectedValue) ? "TM" : "NH";
            this.txtID2.AllowEdit = false;
            this.dtpNgayLap.Focus();

        }

        private void gTM_AfterEdit(object sender, RowColEventArgs e)
        {
            this.TinhTongTien();
        }

        private void gTM_StartEdit(object sender, RowColEventArgs e)
        {



        }




        /// <summary>
        /// Pressing Enter in the payee box starts editing the first non-fixed grid cell.
        /// </summary>
        private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            this.g.StartEditing(this.g.Rows.Fixed, this.g.Cols.Fixed, '\0');
        }

        /// <summary>
        /// Picking a customer fills in the address and phone unless PTMode is ReadOnly, and
        /// clearing the customer empties both fields.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            var dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                this.txtDiaChi.Text = "";
                this.txtDienThoai.Text = "";
                return;
            }
            if (this.PTMode != PTMode.ReadOnly)
            {
                this.txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, dr);
                this.txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, dr);
            }
        }

        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            this.TinhTongTien();
        }

        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
        /// <summary>
        /// In Edit mode, a type change only writes a note into the GhiChu grid cell. On a new form
        /// it switches the counter, loads fresh IDs and shows the new number; the null-counter
        /// guard skips this path.
        /// </summary>
        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            if (Mode == Status_Form.Edit)
            {
                var value = "Đổi loại hình thanh toán " + this.cboHinhThuc.SelectedValue;

                this.g.SetValue(CoreCols.GhiChu, value);
                return;
            }
            if (this.IsNewForm && this.Counter != null)
            {
                this.strHinhThuc = DbFuncs.IsTienMat(this.cboHinhThuc.SelectedValue) ? "TM" : "NH";
                if (DbFuncs.IsTienMat(this.strHinhThuc))
                {
                    this.Counter = ModCounter.PhieuChiTien;
                }
                else
                {
                    this.Counter = ModCounter.PhieuChiNganHang;
                }
                this.Entity.LoadIDs();
                this.txtID2.Text = this.Entity.ID2;
            }

        }

        /// <summary>
        /// Editing Field5 is cancelled when allocation is on and the current row's expense has
        /// LoaiPhi exactly 2.
        /// </summary>
        private void g_BeforeEdit(object sender, RowColEventArgs e)
        {
            var field = this.g.Cols[(e).Col].Name;

            if (CoreCols.Is(ThuChiField.Field5, field) && PosThietLap.PhanBoChiPhiTraTruoc)
            {
                var loaiphi = Fields.ToInt(Db.QueryScalar("SELECT TOP(1) LoaiPhi  FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, CoreCols.GetString(CoreCols.MaPhi, g)), 0);

                if (loaiphi == 2)
                {
                    e.Cancel = true;
                }
            }

        }
    }
}
