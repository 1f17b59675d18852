/*
 * Runs a wholesale sales invoice screen. Header editors come from attributed properties, the lines
 * sit in the grid g, and the totals appear in the bottom number boxes. The entity holds one header
 * row (drInfo / dtInfo.Rows[0]) and the line table dtItem. Grid edits, combo changes, imported
 * orders and promotions change those rows and then call TinhTongTien, which has the entity
 * recompute and copies the results into the boxes. A save runs BeforeSave (recalculate,
 * GetDataForSave, checks, lot warnings), then Save (writes both tables), then AfterSave (posting).
 * Printing runs in two background stages; each resumes on the UI thread through a captured
 * SynchronizationContext and a weak reference to the form, and isPreparingPrint blocks overlapping
 * runs.
 */
using TalriRo;
using TalriRo.Invoices;
using WelteRex;
using PrineVo;
using PrineVo.BankQr;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Menus;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using EvteRo.Pos_Kho;
using EvteRo.Pos_ThuChi;
using EvteRo.Pos_KhuyenMai;
using C1.Win.C1FlexGrid;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormExtensions = PrineVo.FormExtensions;

namespace EvteRo.BanHang
{
    /// <summary>
    /// The constructor creates a HoaDonSiEntity. Every later step reads header values from
    /// entity.drInfo or dtInfo.Rows[0], and line values from entity.dtItem or the grid bound to it.
    /// </summary>
    [MenuForm("lblS202_HoaDonBanSi")]
    public class S04F_HoaDonBanSi : SydaraFormChungTu
    {
        /// <summary>
        /// Amount already paid against this invoice, loaded in EditMode. When it is above zero,
        /// BeforeSave rejects totals below it and rejects non-posting statuses, and AfterEdit locks
        /// the customer, date and deposit.
        /// </summary>
        private double TienDaTra = 0;

        /// <summary>
        /// ID of an offsetting receipt linked to this invoice, read in Setupform. If it is not
        /// empty, btnHuyCanTru is shown. btnHuyCanTru_Click cancels the offset and empties this
        /// field, so a second click does nothing.
        /// </summary>
        private string phieuthucantru = "";
        /// <summary>
        /// Re-entry guard for TinhTongTien. FinishEditing and the number boxes' text-changed
        /// handlers can lead back into TinhTongTien while it is running, and with this flag set
        /// those inner calls return at once.
        /// </summary>
        private bool isCalculatingTotals;
        /// <summary>
        /// Stock-on-hand helper. Setupform binds it to lblTonKho, the grid and the warehouse combo.
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        /// <summary>
        /// Set at the start of PrintBC and cleared on every exit path of the print pipeline. While
        /// it is true, another F9 only shows a notice.
        /// </summary>
        private bool isPreparingPrint;
        /// <summary>
        /// Copy of the grid table taken in PreEdit. ValidateTaoDonHang receives it so the lot check
        /// can compare the current lines against the lines before editing. It stays null until
        /// PreEdit runs.
        /// </summary>
        private DataTable dtItemOld;

        /// <summary>
        /// Designer container. Dispose releases the components in it, including both context menus.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Bottom-panel totals. TinhTongTien fills them from the header row. txtTongTienPhaiTra is
        /// always set to txtNoCu + txtTongTien, both there and in the two text-changed handlers.
        /// </summary>
        private SydaraNumber txtTongTienPhaiTra;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienKhachDua;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtNoCu;
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private StatusLabel lblTonKho;
        private SydaraNumber txtTienCK;
        private AdaCheckBox chkSTTien;
        private ContextMenuStrip ctmTheVipActions;
        private ToolStripMenuItem tlsCTKM;
        private ToolStripMenuItem tlsTheVip;
        private ToolStripMenuItem tlsTaoPTChuyenDTCN;
        /// <summary>
        /// Barcode entry box and its quantity box (txtSoLuong). Each scan adds one line with the
        /// quantity typed in txtSoLuong, then resets it to 1.
        /// </summary>
        private BarcodeTextBox txtMaHang1;
        private FlowLayoutPanel grpBarcode;
        private SydaraNumber txtSoLuong;

        /// <summary>
        /// With no arguments, overload resolution picks this constructor over the one with optional
        /// parameters. It forwards an empty ID and no copy.
        /// </summary>
        public S04F_HoaDonBanSi() : this("", false)
        {
        }

       /// <summary>
       /// InitializeComponent has to run first because AdjustHeaderLayout moves the panels it
       /// creates. The entity is built last from ID1 and the copy flag, and Setupform later reads
       /// entity.ID1 and entity.Counter.
       /// </summary>
       public S04F_HoaDonBanSi(string ID1 = "", bool copy = false)
        {
            InitializeComponent();
            AdjustHeaderLayout();
            entity = new HoaDonSiEntity(ID1, copy);
        }

        /// <summary>
        /// Điều chỉnh layout header
        /// </summary>
        private void AdjustHeaderLayout()
        {
            // The tab's bottom edge is saved before Top changes, so the height can shrink and the
            // bottom edge stays put. With the designer values (top 195, height 488) the bottom is
            // 683, so the new height is 683 - 215 = 468.
            int tabBottom = tabFormInfo.Bottom;

            // Both header panels start at 52 and are 160 tall, so they end at 212, just above
            // pnMore at 213 and the tab at 215.
            flpTopLeft.Top = 52;
            flpTopLeft.Height = 160;

            flpTopRight.Top = 52;
            flpTopRight.Height = 160;

            tabFormInfo.Top = 215;
            tabFormInfo.Height = tabBottom - 215;

            pnMore.Top = 213;

            // The more-button panel is searched for by name through all child controls. If no
            // control has that name, nothing is moved.
            var pnl = this.Controls.Find("pnlBtnMore", true);
            if (pnl.Length > 0)
            {
                pnl[0].Top = 214;
            }
        }

        /// <summary>
        /// Header editors are declared as attributed properties. The attribute prefix (TLeft,
        /// TRight, BLeft, BRight) matches one of the four categories returned by GetPanels. The
        /// customer combo's change handler is attached in Setupform and fills the contact fields
        /// below.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Width = FieldWidth.One)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("DienThoai",Label = "Điện thoại", Width =FieldWidth.One)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("DiaChi",Label = "Địa chỉ", Width = FieldWidth.One)]
        public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Width =FieldWidth.One)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("DcGiaoHang", Label = "ĐC G/Hàng", Width = FieldWidth.One)]
        public TextEditor txtDcGiaoHang { get; set; }

        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Label = "NV giao hàng", Width = FieldWidth.One)]
        public SydaraComboBox cboNVGiaoHang { get; set; }

        [FieldTLeft("GhiChu",Label = "Diễn giải", Width =FieldWidth.One)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTLeft("SoHoaDon",Label = "Số nội bộ", Width = FieldWidth.One)]
        public TextEditor txtSoHoaDon { get; set; }

        [FieldTLeft("NgayHoaDon", Label = "Ngày giao", Width = FieldWidth.One)]
        public DateEditor dtpNgayHoaDon { get; set; }

        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.One)]
        public SydaraComboBox cboMaNVKD { get; set; }

        [FieldTLeft("MaDa", typeof(LookupDuAn), Width = FieldWidth.One)]
        public SydaraComboBox cboMaDa { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.One)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Two)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Two)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.One)]
        public SydaraNumber txtCK { get; set; }

        [FieldTRight("TienCKMaster", Label = "Tiền CK",Width = FieldWidth.One)]
        public SydaraNumber txtTienCKMaster { get; set; }

        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.One)]
        public SydaraComboBox cboThueSuat { get; set; }

        [FieldTRight("TienThue", Label = "Tiền thuế", Width = FieldWidth.One)]
        public SydaraNumber txtTienThue { get; set; }

        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Two)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("TenKH", Label = "Tên KH", Width = FieldWidth.Two)]
        public TextEditor txtTenKH { get; set; }

        /// <summary>
        /// Bank customer and the amount the bank pays. Setupform and DoSetEnableControl show or
        /// enable them only when PTChuyenDoiDTCongNo is set, and CheckDataBeforeSave rejects a
        /// transfer amount above the goods amount.
        /// </summary>
        [FieldBLeft("MaKH2", typeof(LookupKhachHangIsNganHang), Width = FieldWidth.Two)]
        public SydaraComboBox cboMaKH2 { get; set; }

        [FieldBLeft("TienChuyenNo", Label = "Tiền NH trả", Width = FieldWidth.One)]
        public SydaraNumber txtTienChuyenNo { get; set; }

        [FieldBLeft("MaHopDong",  typeof(LookupHopDong), Width = FieldWidth.One)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldBLeft("ChiPhi",  Label = "Chi phí", Width = FieldWidth.One)]
        public SydaraNumber txtChiPhi { get; set; }

        [FieldBLeft("SalesChannelID",Label = "Kênh BH", Width = FieldWidth.One)]
        public SydaraComboBox cboSalesChannelID { get; set; }

        [FieldBLeft("SalesOriginID",Label = "Nguồn BH", Width = FieldWidth.One)]
        public SydaraComboBox cboSalesOriginID { get; set; }

        [FieldBLeft("SalesSupervisorID", typeof(LookupNhanVien), Label = "Giám sát BH", Width = FieldWidth.One)]
        public SydaraComboBox cboSalesSupervisorID { get; set; }

        [FieldBLeft("SalesSegmentID",Label = "Thị trường", Width = FieldWidth.One)]
        public SydaraComboBox cboSalesSegmentID { get; set; }

        [FieldBRight("MaTien",typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("MaKHTT",typeof(LookupKHTT))]
        public SydaraComboBox cboMaKHTT { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CN Bộ phận")]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("SoSeri", Label = "Số seri")]
        public TextEditor txtSoSeri { get; set; }

        [FieldBRight("NgayTT", Label = "Ngày thanh toán")]
        public DateEditor dtpNgayTT { get; set; }

        /// <summary>
        /// Filled by frmDDH_SelectItem from the chosen sales order. Editable only when IsQLDonHang
        /// is on.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Label = "Mã đơn hàng")]
        public TextEditor txtID1Ref { get; set; }

        [FieldBRightReadOnly("ID2Ref", Label = "Số đơn hàng")]
        public TextEditor txtID2Ref { get; set; }

        /// <summary>
        /// Bound under the name MaHopDong, the same name cboMaHopDong uses. frmDDH_SelectItem
        /// writes the order's TenHD into it.
        /// </summary>
        [FieldBRightReadOnly("MaHopDong", Label = "Tên đơn hàng")]
        public TextEditor txtMaHopDong { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap{ get; set; }

        /// <summary>
        /// All four categories are returned, so every attributed field above gets a panel.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.TopLeft,
                FieldCategory.TopRight,
                FieldCategory.BottomLeft,
                FieldCategory.BottomRight
            };
        }

        /// <summary>
        /// Wires the header handlers and the grid lookups, then sets defaults. It reads entity.ID1,
        /// so the entity must already exist, which the constructor guarantees.
        /// </summary>
        protected override void Setupform()
        {
            //=================================Bind tồn kho=============================
            this.tonKhoNow.Setup(this.lblTonKho,this.g, cboMaKho);
            cboMaKH.aaItemChanged += new EventHandler(cboMaKH_aaItemChanged);
            ToolTip1.SetToolTip(cboMaKH, "xem nợ củ nhanh click vào ô nợ củ góc dưới cùng");
            cboMaKH.aaVisibleAddNew = true;
            // The bank-customer combo is shown only when converting sales to bank debt is enabled.
            cboMaKH2.Visible = PosThietLap.PTChuyenDoiDTCongNo;

            cboMaKho.aaItemChanged += new EventHandler(cboMaKho_aaItemChanged);
            cboMaKHTT.aaItemChanged += new EventHandler(cboMaKHTT_aaItemChanged);

            LookupSalesChannel.ComboMaster(cboSalesChannelID);
            LookupSalesSegment.ComboMaster(cboSalesSegmentID);
            cboSalesOriginID.LookupKey = typeof(LookupSalesOrigin);

            cboTrangThaiCT.aaItemChanged += new EventHandler(cboTrangThaiCT_aaItemChanged);
            txtTienCKMaster.Validated += new EventHandler(TxtTienCKMaster_Validated);
            txtCK.Validated += new EventHandler(txtCK_Validated);

            txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;
            dtpNgayLap.Validated += dtpNgayLap_Validated;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;

            // Picking a variant in the grid combo runs sfBarcode_aaItemSelected, the same binding
            // path a scanned barcode takes.
            this.g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, this.sfBarcode_aaItemSelected, null);
            LookupKho.ComboGrid_MaKho(this.g);
            LookupViTriKhoTon.ComboGrid_ViTriKhoTon(this.g);
            LotDateLookup.ComboGrid_LotDate(this.g, "SoLot");
            LookupGridDauXe.ComboGrid_DauXe(this.g);
            LookupMoHinhGia.ComboGrid_MoHinhGia(this.g);
            LookupCongThuc.ComboGrid_CongThuc(this.g);
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(this.g);
            LookupDVTMaHang.ComboGrid_DVT(this.g, "TenDVT");
            // The price-history lookup gets the customer combo itself as @MaKH, so it uses
            // whichever customer is selected when the lookup opens.
            this.g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", cbo =>
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
                }, null, null);
            this.g.RegisterComboEditor("CK", "LookupLichSuCk", null, null, null);

            // Default quantity for barcode entry. g_AfterAddRow and btnChonMaHang_Click read it as
            // well.
            txtSoLuong.NumValue = 1;
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            visibletaothu();
            // Loads the offsetting receipt for this invoice and shows the cancel button only if
            // one exists.
            phieuthucantru = PosThuChis.GetPhieuThuCanTruHDS(entity.ID1);
            this.QuickButtonVisible("btnHuyCanTru", !StringUtils.IsNullOrEmpty(phieuthucantru));
        }

        /// <summary>
        /// Starts from the base toolbar and adds buttons per setting. The receipt menu, purchase
        /// history and cancel-offset buttons are always added; their visibility is switched later
        /// through QuickButtonVisible.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> buttons = base.GetToolbarButtons();
            if (PosThietLap.IsQLHDDT)
            {
                buttons.Add(ButtonEvent.WithClick("btnTaoEInvoice", "Tạo hóa đơn điện tử", BtnTaoEInvoice_Click));
            }

            if (PosThietLap.IsQLVoBia)
            {
                buttons.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", BtnTaoMaVo_Click));
            }

            if (PosThietLap.IsQLDonHang)
            {
                buttons.Add(ButtonEvent.WithClick("btnTimHD", "Tìm đơn hàng", btnTimHD_Click));
            }

            if (PosThietLap.IsCanhBao)
            {
                buttons.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            }

            // The receipt button carries ctmMenuBottom as its context menu, and its click handler
            // also opens that menu under the button.
            buttons.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click, a =>
            {
                a.ContextMenuStrip = ctmMenuBottom;
            }));

            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn mã hàng", btnChonMaHang_Click));
            }

            if (PosThietLap.QuanLyTheVip || PosThietLap.QuanLyCTKM)
            {
                buttons.Add(ButtonEvent.WithClick("btnKMai", "C.Trình K.Mãi", btnKMai_Click));
            }

            buttons.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử mua hàng", btnTransaction_Click));
            buttons.Add(ButtonEvent.WithClick("btnHuyCanTru", "Hủy cấn trừ", btnHuyCanTru_Click));

            if (PosThietLap.QuanLyNhanGiaCong)
            {
                buttons.Add(ButtonEvent.WithClick("btnTimPhieuNhap", "Tìm phiếu nhận", btnTimPhieuNhap_Click));
            }

            return buttons;
        }

        /// <summary>
        /// Searches receiving vouchers (stored procedure S04S_TaoHDS_PNK), grouped by ID2Ref, with
        /// several selectable at once. The selection is applied through frmTimPhieuNhap_SelectItem.
        /// </summary>
        protected void btnTimPhieuNhap_Click(object sender, EventArgs e)
        {
            var reportStore = ReportDef.New("")
                .WithStore("S04S_TaoHDS_PNK")
                .WithGrid("S04S_TaoHDS_PNK.g")
                .WithGroupBy("ID2Ref")
                .WithShowOnGroup("TenHang", "TenKH", 1)
                .WithSystemParam(true, true, true, false)
                .AddTextbox("ID1","Số phiếu", SqlDbType.NVarChar, "")
                .ComboMaKH("MaKH","Khách hàng","",true)
                .AddHidden("type", SqlDbType.Int,0)
                .ComboMaHang("MaHang","Mã hàng","",true);

            var searchChungTu = new SearchChungTuSingle(new SearchRequest
            {
                Multiple = true,
                ReportMaster = reportStore,
                OnSelected = ctx =>
                {
                    // The UI is blocked while the selection is applied. Invoke makes
                    // frmTimPhieuNhap_SelectItem run on the form's thread whatever thread the
                    // block action runs on.
                    UIBlock.Block(this, () =>
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            frmTimPhieuNhap_SelectItem(ctx);
                        }));
                    });
                }
            })
            {
                Owner = this
            };
            searchChungTu.Show();
        }

        /// <summary>
        /// Replaces every line with the picked receiving lines. Redraw is off during the bulk
        /// insert; FormatGrid runs before redraw is turned back on, and totals are recomputed
        /// after.
        /// </summary>
        private void frmTimPhieuNhap_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            entity.ClearRows();

            // Only columns present in the search result are copied, so columns missing there keep
            // their NewRow defaults.
            var colCopys = ctx.dtItem.GetColumns();
            foreach(var item in ctx.rowsItem)
            {
                DataRow newRow = entity.dtItem.NewRow();
                item.CopyRow(newRow, colCopys);
                // The quantity comes from the remaining quantity SoLuongCL and replaces any copied
                // SoLuong, before the amounts are evaluated from it.
                newRow.SetValue(Cols.SoLuong,item.GetDouble("SoLuongCL"));

                entity.dtItem.Rows.Add(newRow);

                g.Eval(newRow, Cols.TienHang);
                g.Eval(newRow, Cols.ThanhTien);
                // Each added line records a reference entry. GhiChu joins the IDItemReft values of
                // every row in ctx.dtItem with commas, so each entry gets the same list.
                entity.IDRefs.Add(new FormExtensions.IDRefItem
                {
                    FromID1 = newRow.GetString(Cols.ID1Ref),
                    FromID2 = newRow.GetString(Cols.ID2Ref),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = ctx.dtItem.GetValueList(Cols.IDItemReft, ",")
                });
            }

            FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }

        private void btnHuyCanTru_Click(object sender, EventArgs e)
        {
            if (StringUtils.IsNullOrEmpty(phieuthucantru)) return;
            PosThuChis.HuyCanTru(phieuthucantru);
            phieuthucantru = "";
        }

        private void btnTransaction_Click(object sender, EventArgs e)
        {
            PosBanHangs.Top10GiaoDichBan(this, cboMaKH.SelectedValue);
        }

        /// <summary>
        /// Appends a scanned item as a new last row: Insert at Rows.Count adds at the end, and
        /// g.Row points there so the binding writes into it. The finally block restores redraw and
        /// recalculates even on failure. A failure skips the box reset below and reaches the
        /// caller's catch.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }

            try
            {
                g.Redraw = false;
                g.Rows.Insert(g.Rows.Count);
                g.Row = g.Rows.Count - 1;

                sfBarcode_aaItemSelected(dr);
                // The typed quantity replaces whatever the binding put in, then the box goes back
                // to 1 for the next scan.
                g.SetValue(g.Row, Cols.SoLuong, txtSoLuong.NumValue);

                txtSoLuong.NumValue = 1;

                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }

            // Clears the scanner box and gives it focus again so the next barcode can be scanned
            // at once.
            txtMaHang1.aaText = "";
            txtMaHang1.aaValueCode = "";
            ActiveControl = txtMaHang1;
            txtMaHang1.Focus();
        }

        /// <summary>
        /// New-document defaults: no customer or tax rate, today's invoice date, the current user's
        /// branch and creator, no old debt and no contract. The receipt menu stays hidden;
        /// AfterSave decides whether to show it.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = string.Empty;
            cboThueSuat.SelectedValue = string.Empty;
            dtpNgayHoaDon.Value = DateTime.Now;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;

            cboMaKH.Focus();

            // Lookup lists are filled through Utils.Run instead of inline.
            Utils.Run(() => SysList.Populate(this));
            entity.drInfo.SetValue(Cols.NoCu, 0);
            entity.drInfo.SetValue(Cols.MaHopDong, DBNull.Value);

            this.QuickButtonVisible("btnMenuBottom", false);
        }

        /// <summary>
        /// Read-only view: loads delivery address suggestions and keeps the voucher number fixed.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// Loads the paid amount before the checks below. If it exceeds the displayed total, the
        /// receivable is updated on the server and the paid amount is read again, so BeforeSave
        /// compares against the refreshed figure.
        /// </summary>
        protected override void EditMode()
        {
            TienDaTra = PosBanHangs.GetTienDaTraHDS(this.Entity.ID1);
            SetDataControl();
            txtID2.AllowEdit = false;
            g.StartEdittingGrid();

            if (TienDaTra > txtTongTien.NumValue)
            {
                PosBanHangs.UpdateCongNoPhaiThu_HDS(entity.ID1);
                TienDaTra = PosBanHangs.GetTienDaTraHDS(this.Entity.ID1);
            }
            
        }

        /// <summary>
        /// Order matters. Totals are recomputed first so GetDataForSave and the credit and paid
        /// checks see current figures. Then come the validation messages, the closed-period check
        /// for new invoices, lot warnings, and for existing invoices the paid-amount rules. Any
        /// false return cancels the save.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (!base.BeforeSave())
            {
                return false;
            }

            TinhTongTien();
            GetDataForSave();

            // A true result from the credit-limit check cancels the save without a message from
            // this method.
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
            {
                return false;
            }

            var msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }

            // Only new invoices are checked against closed periods here; deletion runs the same
            // check in btnF5_Click.
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }

            // Both lot checks are merged. A null result means there is nothing to warn about;
            // otherwise the save goes on only if the user answers Yes.
            if (PosThietLap.IsCanhBao)
            {
                var tb1 = LotDateHelper.ValidateLotDateXuat(g,Entity.ID1);
                var tb2 = LotDateHelper.ValidateTaoDonHang(g, Entity.ID1, VCTypes.HoaDonSi, dtItemOld);
                var dt = DataUtil.Merge(tb1, tb2);
                if (dt != null)
                {
                    var frm = new CanhBaoLotDateDialog(dt);
                    if (frm.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            if (!IsNewForm)
            {
                // Example: with 5,000,000 already paid and a new total of 4,000,000 the save is
                // refused. Any paid amount at or below the total passes.
                if(TienDaTra > 0 && TienDaTra > txtTongTien.NumValue)
                {
                    Msg.Warning("Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");
                    return false;
                }

                // Once money has been received, the invoice may not move to a status whose GhiSo
                // flag is false.
                if (PosThietLap.AR_QuanLyTinhTrang_HDS && TienDaTra > 0 && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedItem != null && !cboTrangThaiCT.SelectedItem.GhiSo)
                {
                    Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + cboTrangThaiCT.Text);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// If a new invoice's ID1 already exists in the header table, LoadIDs assigns fresh IDs and
        /// the old and new ID1 are logged. Then the header is written keyed on ID1 and the lines
        /// keyed on ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", entity.ID1))
            {
                var sId2 = entity.ID1;
                entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", sId2, entity.ID1);
            }

            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1",dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem);
        }

        /// <summary>
        /// Posts the invoice. A non-posting status passes the extra argument 1 to GhiSo and hides
        /// the receipt menu; otherwise it posts normally and shows the menu.
        /// </summary>
        protected override void AfterSave()
        {
            bool showButton = true;
            if (PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedItem != null && !cboTrangThaiCT.SelectedItem.GhiSo)
            {
                showButton = false;
            }

            if (showButton)
            {
                entity.GhiSo(VCTypes.HoaDonSi, VCTypes.HoaDonSi);
            }
            else
            {
                entity.GhiSo(VCTypes.HoaDonSi, VCTypes.HoaDonSi, 1);
            }

            this.QuickButtonVisible("btnMenuBottom", showButton);
        }

        /// <summary>
        /// Fills the header and line columns the editors do not set. NgayLap is fixed before
        /// LoadNoCu because old debt is read up to that timestamp.
        /// </summary>
        private void GetDataForSave()
        {
            // For new invoices where the creation time may not be edited, the chosen day keeps its
            // date but takes the current clock time. A day picked at 00:00 and saved at 14:05:30
            // is stored as that day at 14:05:30, in both the editor and the header row.
            if (IsNewForm && !PosThietLap.AR_EditTimeLapPhieu_HDS)
            {
                var now = DateTime.Now;
                var ngayLap = new DateTime(dtpNgayLap.Value.Year,dtpNgayLap.Value.Month,dtpNgayLap.Value.Day,now.Hour,now.Minute,now.Second);
                dtpNgayLap.Value =ngayLap;
                dtInfo.Rows[0]["NgayLap"] = ngayLap;
            }
            LoadNoCu();

            dtInfo.Rows[0]["ID1"] = entity.ID1;
            dtInfo.Rows[0]["ID2"] = entity.ID2;
            // Fixed header flags for this kind of voucher: not exported, not cancelled, SiLe 0 and
            // document type HDBH.
            dtInfo.Rows[0]["isExport"] = false;
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 0;
            dtInfo.Rows[0]["LoaiCT"] = "HDBH";

            // Creation and posting stamps are written only for a new invoice, so editing keeps the
            // originals.
            if (Entity.IsNewMode)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
            }
            

            // An empty currency falls back to the system's base currency.
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            } 

            // The exchange rate is the currency combo's display name when multi-currency is on;
            // otherwise it is the string "1".
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            var maKho = cboMaKho.SelectedValue;
            // Rows rejected by CanAccess are skipped. Every other line gets the header ID1, is
            // marked not cancelled, inherits the header warehouse when its own is blank, and
            // copies TenHang into TenHang2.
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!dr.CanAccess()) continue;
                dr["ID1"] = Entity.ID1;
                dr["Huy"] = 0;
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                {
                    dr["MaKho"] = maKho;
                }

                dr.SetValue(Cols.TenHang2, dr.GetString(Cols.TenHang));
            }

            // When the setting is on, estimated cost is bound into each line's GiaVon as of the
            // header's NgayLap.
            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtInfo.Rows[0].GetDateTime("NgayLap"),"GiaVon", false);
            }
        }

        /// <summary>
        /// Does nothing unless invoice debt tracking is on. Otherwise it reads the customer's old
        /// debt up to NgayLap (sent as a yyyy-MM-dd HH:mm:ss string, together with this invoice's
        /// ID1) and writes it to both the box and the header row. The box's text-changed handler
        /// then refreshes the amount payable.
        /// </summary>
        public void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS)
            {
                return;
            }

            var noCu = PosCongNo.GetNoCuHDS(dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss"), cboMaKH.SelectedValue, entity.ID1);
            txtNoCu.NumValue = noCu;
            dtInfo.Rows[0]["NoCu"] =noCu;
        }

        /// <summary>
        /// Collects every failing check into one message. An empty string means the invoice may be
        /// saved.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var msg = "";
            if (PosThietLap.PTChuyenDoiDTCongNo)
            {
                if(txtTienChuyenNo.NumValue > txtTienHang.NumValue)
                {
                    msg += "Số tiền chuyển nợ không được lớn hơn tiền hàng.\r\n";
                }
            }

            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (cboTrangThaiCT.IsEmpty)
                {
                    msg += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }

            // Example: goods 10,000,000 + tax 1,000,000 - discount 500,000 = 10,500,000. Receipts
            // of 11,000,000 exceed that, so the message is added. With no receipts (0) the check
            // is skipped.
            double TongTienThu = PosBanHangs.GetTongTienThu_HDS(this.Entity.ID1);
            if (txtTienHang.NumValue + txtTienThue.NumValue - txtTienCK.NumValue < TongTienThu && TongTienThu>0)
            {
                msg += "Không lưu được hóa đơn này vì Tổng tiền bạn đã thu lơn hơn tiền hóa đơn, vui lòng kiểm tra xóa các phiếu thu liên quan \r\n";
            }

            msg += PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, Entity.dtItem, null, cboMaBG, VCTypes.HoaDonSi);

            if (dtpNgayLap.IsEmpty)
            {
                msg += "\r\nNgày lập không được để trống.";
            }

            return msg;
        }

        /// <summary>
        /// Editing is refused if a receipt exists and the setting forbids changes after receipts,
        /// or if any return voucher exists. Otherwise the current lines are copied for the lot
        /// check in BeforeSave.
        /// </summary>
        protected override bool PreEdit()
        {
            var sPhieuTu = PosBanHangs.GetPTOfHDBS(this.Entity.ID1);
            if (!string.IsNullOrEmpty(sPhieuTu) && PosThietLap.DaTaoPthuKhongChoSuaHoaDon)
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: " + sPhieuTu + ",  không được phép chỉnh sửa ");

                return false;
            }

            var sKhTra = PosBanHangs.GetKHTraHangOfHDBS(this.Entity.ID1);
            if (!string.IsNullOrEmpty(sKhTra))
            {
                Msg.Warning("Đã tạo phiếu trả hàng " + sKhTra + " không được phép chỉnh sửa");
                return false;
            }

            dtItemOld = g.Table.Copy();
            return true;
        }

        /// <summary>
        /// Runs after EditMode has loaded TienDaTra. Once money is paid, customer, date and deposit
        /// can no longer change.
        /// </summary>
        protected override void AfterEdit()
        {
            if (TienDaTra > 0)
            {
                cboMaKH.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                txtTienKhachDua.AllowEdit = false;
            }
        }

        /// <summary>
        /// Delete is refused inside a closed period. DoClose is handed to the delete call.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
                return;

            PosBanHangs.DeleteHDSi(this.Entity.ID1, this.Entity.ID2, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Searches sales orders. Selecting several is allowed only if ChonNhieuDonHangBan is set,
        /// the customer filter is pre-filled with the current customer, and order lines load in the
        /// user's language.
        /// </summary>
        protected void btnTimHD_Click(object sender, EventArgs e)
        {
            var reportStore = ReportDef.New("")
                .WithStore("S04S_GetList_DDHBan")
                .WithGrid("S04F_BK_DonDatHang.g")
                .WithSystemParam(true, true, true, false)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboNVLapPhieu("NVLapPhieu", "N.Viên lập phiếu", "", true)
                .ComboNVKD("NVKD", "N.Viên kinh doanh", "", true)
                .AddHidden("Type", SqlDbType.Int, 0)
                .ComboMaHang("MaHang", "Mã hàng", "", true);

            var searchChungTu = new SearchChungTu(new SearchRequest()
            {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = reportStore,
                GridDetailName = "S04F_DonDatHangBan.gSearch",
                OnSelected = ctx =>
                {
                    UIBlock.Block(this, () =>
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            frmDDH_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = selectedRows =>
                {
                    // Collects the distinct non-empty customer codes of the selected orders. Rows
                    // without a customer code are left out.
                    HashSet<string> oDm = new HashSet<string>();
                    foreach (DataRow dr in selectedRows)
                    {
                        var sM = dr.GetString(Cols.MaKH);
                        if (!string.IsNullOrEmpty(sM))
                        {
                            oDm.Add(sM);
                        }
                    }

                    // Two orders for different customers give a count of 2, a warning and
                    // rejection. Orders for one customer give 1 and pass. Orders that all lack a
                    // customer give 0 and are rejected without a message.
                    if (oDm.Count > 1)
                    {
                        Msg.Warning("Các phiếu đã chọn không cùng khách hàng, vui lòng xem lại.\r\n");
                    }

                    return oDm.Count == 1;
                },
                SetParam = setParam =>
                {
                    setParam.Invoke("MaKH", cboMaKH.SelectedValue);
                },
                GetDetail = (getParam, ID1) =>
                {
                    return Db.FetchTable("S04S_GetDonDatHangBanItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, CurrentUser.Language, "@type", SqlDbType.Int, 0);
                }
            })
            {
                Owner = this
            };

            searchChungTu.Show();
        }

        /// <summary>
        /// Export builds the same header table as printing, but with export set to true, which adds
        /// the WithNgayThangNam step.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dt = PopulateDtInfo(true);
            ShowExport(dt, "HoaDonBanSi");
        }

        /// <summary>
        /// Nạp danh sách gợi ý địa chỉ giao hàng
        /// </summary>
        private void SetDataControl()
        {
            // The address query runs through Utils.Run. The result is handed to the text box
            // through Invoke so the suggestion list is changed on the control's thread. The
            // customer comes from the stored header row, not from the combo.
            Utils.Run(() =>
            {
                var dt = DanhMucs.GetListDCGiaoHang(entity.drInfo["MaKH"].ToText(""));

                txtDcGiaoHang.Invoke(new MethodInvoker(() =>
                {
                    txtDcGiaoHang.AddSuggestSource(dt);
                }));         
            });
        }

        /// <summary>
        /// Routes the call to the form's thread when it comes from another thread, so
        /// DoSetEnableControl always touches the controls on the UI thread.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    DoSetEnableControl(IsEnable);
                }));
            }
            else
            {
                DoSetEnableControl(IsEnable);
            }
        }

        /// <summary>
        /// Totals boxes stay read-only in every mode because TinhTongTien computes them. The
        /// barcode entry follows IsEnable, and optional field groups are enabled per setting.
        /// </summary>
        private void DoSetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;

            txtMaHang1.AllowEdit = IsEnable;
            txtSoLuong.AllowEdit = IsEnable;
            txtTongTien.AllowEdit = false;
            txtTienThue.AllowEdit = false;
            txtNoCu.AllowEdit = false;
            txtTongTienPhaiTra.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;

            PosUIHelper.EnableControlNVu(PosThietLap.YTPTBanHang, cboSalesChannelID, cboSalesOriginID, cboSalesSegmentID, cboSalesSupervisorID);
            PosUIHelper.EnableControlNVu(PosThietLap.IsQLDonHang, txtID1Ref, txtID2Ref, txtMaHopDong);
            PosUIHelper.EnableControlNVu(PosThietLap.QLDaTienTe, cboMaTien);
            PosUIHelper.EnableControlNVu(PosThietLap.PTChuyenDoiDTCongNo, cboMaKH2, txtTienChuyenNo);

            PosUIHelper.EnableControlNVu(PosThietLap.BKHDSiBulkUpdateHoaDon, txtSoHoaDon, txtSoSeri, dtpNgayHoaDon);
            tlsTaoPTChuyenDTCN.Visible = PosThietLap.PTChuyenDoiDTCongNo;

            txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
            txtNoCu.Visible = PosThietLap.CongNoHDS;
            
            // Exactly one discount input is editable. When ApTheoTyLeCKMaster is set, only the
            // percent is editable; otherwise only the amount is.
            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;

            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;

            visibletaothu();
        }

        /// <summary>
        /// Acts only in view mode. The receipt menu is shown unless status management is on and the
        /// status is empty or does not post.
        /// </summary>
        private void visibletaothu()
        {
            if (this.Entity.IsViewMode)
            {
                var vis1 = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    if (cboTrangThaiCT.IsEmpty || !cboTrangThaiCT.SelectedItem.GhiSo)
                    {
                        vis1 = false;
                    }
                }
                this.QuickButtonVisible("btnMenuBottom", vis1);
            }
        }

        /// <summary>
        /// Sets up the sum/total rows first, then applies the saved layout named
        /// S04F_HoaDonBanSi.g.
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid("S04F_HoaDonBanSi.g");
        }

        /// <summary>
        /// First print stage. Customer, date, ID and creator are captured on the UI thread. Old
        /// debt and the fallback employee name are loaded on a pool thread. The continuation is
        /// posted back to the captured context. The weak reference stops the pending task from
        /// keeping a closed form alive; if the form is gone, only the task's exception is observed.
        /// </summary>
        private void PrintBC()
        {
            if (isPreparingPrint)
            {
                Msg.Notify("Dữ liệu in đang được chuẩn bị.", "In ấn");
                return;
            }

            isPreparingPrint = true;

            try
            {
                TinhTongTien();

                var customerCode = cboMaKH.GetValue().ToString();
                var reportDate = dtpNgayLap.Value;
                var voucherID = this.entity.ID1;
                var loadOldDebt = PosThietLap.CongNoHDS;
                var employeeName = cboMaNVLap.aaValueName;
                var employeeCode = this.entity.drInfo.GetString("MaNVLap");
                var weakForm = new WeakReference<S04F_HoaDonBanSi>(this);
                // A thread without a current context gets a new
                // WindowsFormsSynchronizationContext, so the continuation still has somewhere to
                // post.
                var syncContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();

                Task.Run(() =>
                {
                    var preloadData = new PrintDataPreload();
                    // OldDebt stays null when debt tracking is off, and ContinuePrintBC then
                    // leaves NoCu as it is.
                    preloadData.OldDebt = loadOldDebt
                        ? (double?)PosCongNo.GetNoCuHDS(reportDate.ToString("yyyy-MM-dd HH:mm:ss"), customerCode, voucherID)
                        : null;
                    // If the creator combo shows no name, the name is read by MaNVLap from column
                    // TenKH_V of s00t_khachhang, the same lookup PopulateDtInfo uses.
                    preloadData.EmployeeName = StringUtils.IsNullOrEmpty(employeeName)
                        ? DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", employeeCode, "TenKH_V")
                        : employeeName;
                    return preloadData;
                }).ContinueWith(task =>
                    PostToPrintContext(syncContext, () =>
                    {
                        S04F_HoaDonBanSi form;
                        if (!weakForm.TryGetTarget(out form) || form.IsDisposed || form.Disposing)
                        {
                            ObserveTask(task);
                            return;
                        }

                        form.ContinuePrintBC(task, customerCode, reportDate, voucherID, weakForm, syncContext);
                    }),
                TaskScheduler.Default);
            }
            catch (Exception ex)
            {
                isPreparingPrint = false;
                Msg.Warning("Không thể chuẩn bị dữ liệu in.", ex);
            }
        }

        /// <summary>
        /// Second print stage, on the UI thread. GetResult rethrows any preload failure into the
        /// catch, which clears the print flag. The result is applied only if customer, date and ID
        /// still match the captured values. The dataset is then built on a pool thread and handed
        /// back through CompletePrintBC.
        /// </summary>
        private void ContinuePrintBC(Task<PrintDataPreload> preloadTask, string customerCode, DateTime reportDate, string voucherID, WeakReference<S04F_HoaDonBanSi> weakForm, SynchronizationContext syncContext)
        {
            try
            {
                var preloadData = preloadTask.GetAwaiter().GetResult();
                // Example: the user switches the customer while the preload runs. The ordinal
                // comparison fails, the flag is cleared and the user is asked to print again, so
                // debt for the old customer is never applied.
                if (!string.Equals(customerCode, cboMaKH.GetValue().ToString(), StringComparison.Ordinal) ||
                    reportDate != dtpNgayLap.Value ||
                    !string.Equals(voucherID, this.entity.ID1, StringComparison.Ordinal))
                {
                    isPreparingPrint = false;
                    Msg.Notify("Dữ liệu hóa đơn đã thay đổi, vui lòng bấm In lại.", "In ấn");
                    return;
                }

                if (preloadData.OldDebt.HasValue)
                {
                    txtNoCu.NumValue = preloadData.OldDebt.Value;
                    dtInfo.Rows[0]["NoCu"] = preloadData.OldDebt.Value;
                }

                // Totals are recomputed after the fresh old debt is applied, so the request below
                // carries matching figures.
                TinhTongTien();

                var request = CreatePrintDataRequest(customerCode, reportDate, preloadData.EmployeeName);
                // If the form is gone, or posting back fails, the finished dataset is disposed
                // here instead of being shown.
                Task.Run(() => BuildPrintData(request)).ContinueWith(task =>
                {
                    if (!PostToPrintContext(syncContext, () =>
                        {
                            S04F_HoaDonBanSi form;
                            if (!weakForm.TryGetTarget(out form) || form.IsDisposed || form.Disposing)
                            {
                                DisposePrintResult(task);
                                return;
                            }

                            form.CompletePrintBC(task);
                        }))
                    {
                        DisposePrintResult(task);
                    }
                },
                TaskScheduler.Default);
            }
            catch (Exception ex)
            {
                isPreparingPrint = false;
                Msg.Warning("Không thể chuẩn bị dữ liệu in.", ex);
            }
        }

        /// <summary>
        /// Shows the report and then sets data to null, so the finally block disposes the dataset
        /// only if ShowReport threw. The print flag is cleared on every path.
        /// </summary>
        private void CompletePrintBC(Task<DataSet> task)
        {
            DataSet data = null;
            try
            {
                data = task.GetAwaiter().GetResult();
                frmReport.ShowReport(this, data, Name);
                data = null;
            }
            catch (Exception ex)
            {
                Msg.Warning("Không thể chuẩn bị dữ liệu in.", ex);
            }
            finally
            {
                if (data != null)
                {
                    data.Dispose();
                }

                isPreparingPrint = false;
            }
        }

        /// <summary>
        /// Returns false only when Post throws InvalidOperationException. Other exceptions
        /// propagate to the caller.
        /// </summary>
        private static bool PostToPrintContext(SynchronizationContext context, Action action)
        {
            try
            {
                context.Post(_ => action(), null);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// A completed task's dataset is disposed. A faulted or cancelled task has no result, so
        /// only its exception is observed.
        /// </summary>
        private static void DisposePrintResult(Task<DataSet> task)
        {
            if (task.Status == TaskStatus.RanToCompletion)
            {
                task.Result.Dispose();
            }
            else
            {
                ObserveTask(task);
            }
        }

        /// <summary>
        /// Reading Task.Exception marks a fault as observed, so it is not raised again through
        /// TaskScheduler.UnobservedTaskException when the task is finalized.
        /// </summary>
        private static void ObserveTask(Task task)
        {
            var ignoredException = task.Exception;
        }

        /// <summary>
        /// Everything the background stage needs is copied here on the UI thread. dtItem is copied
        /// and the header table is newly built, so BuildPrintData never touches the form's live
        /// tables. A placeholder QR result is passed so PopulateDtInfo does not generate one;
        /// BuildPrintData fills DataVietQR later.
        /// </summary>
        private PrintDataRequest CreatePrintDataRequest(string customerCode, DateTime reportDate, string employeeName)
        {
            return new PrintDataRequest
            {
                Item = entity.dtItem.Copy(),
                Info = PopulateDtInfo(qrResult: new DynamicQrResult(), employeeName: employeeName),
                CustomerCode = customerCode,
                ReceiptBefore = reportDate.AddDays(1),
                VoucherNo = entity.drInfo.GetString("ID2"),
                Total = txtTongTien.NumValue
            };
        }

        /// <summary>
        /// Runs on a pool thread and uses only the request. It adds a per-line goods-and-services
        /// amount, fills item extras, writes the QR bytes, and loads the customer's three latest
        /// "Thu" receipts before the cutoff, newest first. It returns a DataSet with tables dtInfo,
        /// dtItem and dtpthu.
        /// </summary>
        private static DataSet BuildPrintData(PrintDataRequest request)
        {
            DataSet ds = null;
            DataTable dtPhieuThu = null;
            try
            {
                request.Item.TableName = "dtItem";
                request.Item.AddColumn("TongTienHangVaDV", typeof(double));
                foreach (DataRow dr in request.Item.Rows)
                {
                    // Per line: ThanhTien + TienCK2 + TienCK - TienVAT. Example: 1,100,000 +
                    // 50,000 + 0 - 100,000 = 1,050,000.
                    var thanhTien = dr.GetDouble(Cols.ThanhTien);
                    var tienCK = dr.GetDouble(Cols.TienCK2);
                    var tienCK2 = dr.GetDouble(Cols.TienCK);
                    var tienVAT = dr.GetDouble(Cols.TienVAT);
                    dr.SetValue("TongTienHangVaDV", thanhTien + tienCK + tienCK2 - tienVAT);
                }

                DanhMucs.FillHangHoaExtra(request.Item);
                DanhMucs.FillLoaiGC(request.Item);

                // The QR is generated here from voucher number and total, and it overwrites the
                // placeholder DataVietQR written by PopulateDtInfo.
                var bytes = BankQrFactory.GetDynamicQr(request.VoucherNo, request.Total).QrCode;
                request.Info.Rows[0]["DataVietQR"] = bytes;

                dtPhieuThu = Db.QueryReturnTable(
                    @"SELECT TOP(3) id2,NgayLap,HinhThuc,ID2Ref,TongThanhToan,MaNVLap,MaKH
FROM dbo.S05T_ThuChiTien WITH (NOLOCK)
WHERE ThuChi = 'Thu' AND MaKH = @MaKH AND NgayLap < @DenNgay
ORDER BY NgayLap DESC",
                    "@MaKH", SqlDbType.NVarChar, request.CustomerCode,
                    "@DenNgay", SqlDbType.DateTime, request.ReceiptBefore);

                dtPhieuThu.TableName = "dtpthu";

                // After each table joins the DataSet, its local reference is cleared and the
                // request detaches its tables, so the finally block does not dispose tables the
                // DataSet now holds. On failure, only what is still owned locally is disposed.
                ds = new DataSet();
                ds.Tables.Add(request.Info);
                ds.Tables.Add(request.Item);
                ds.Tables.Add(dtPhieuThu);
                dtPhieuThu = null;
                request.DetachTables();

                var result = ds;
                ds = null;
                return result;
            }
            finally
            {
                if (dtPhieuThu != null)
                {
                    dtPhieuThu.Dispose();
                }

                if (ds != null)
                {
                    ds.Dispose();
                }

                request.Dispose();
            }
        }

        /// <summary>
        /// Builds the header table for printing and export: a copy of the header row plus display
        /// names, derived amounts and their spelled-out forms. An explicit employeeName wins.
        /// Otherwise the creator combo's name is used, or, if that is empty, a lookup by MaNVLap.
        /// </summary>
        private DataTable PopulateDtInfo(bool export = false, DynamicQrResult qrResult = null, string employeeName = null)
        {
            var tenNVL = employeeName ?? cboMaNVLap.aaValueName;
            if (employeeName == null && StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                tenNVL = DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", entity.drInfo.GetString("MaNVLap"), "TenKH_V");
            }

            // Example: total 10,500,000, discount 500,000, tax 1,000,000, deposit 2,000,000, old
            // debt 3,000,000. phaiThu = 8,500,000, phaiTra = 8,000,000, tongNoCoNoCu = 11,500,000,
            // tongHangHoaDV = 10,000,000.
            var phaiThu = txtTongTien.NumValue - txtTienKhachDua.NumValue;
            var phaiTra = txtTongTien.NumValue - txtTienCK.NumValue - txtTienKhachDua.NumValue;
            var tongNoCoNoCu = txtTongTien.NumValue + txtNoCu.NumValue - txtTienKhachDua.NumValue;
            var tongHangHoaDV = txtTongTien.NumValue - txtTienThue.NumValue + txtTienCK.NumValue;

            // A supplied QR result is used as is. Otherwise a QR is generated from ID2 and the
            // current total.
            var dynamicQr = qrResult ?? BankQrFactory.GetDynamicQr(entity.drInfo.GetString("ID2"), txtTongTien.NumValue);
            var dataBuilder = ExportTableBuilder.WithInfo(Entity.dtInfo);
            // Only export calls WithNgayThangNam; printing skips it.
            if (export)
            {
                dataBuilder.WithNgayThangNam(0);
            }

            // Column to value: TienPhaiThu holds phaiTra, TongTienPhaiTra2 holds phaiThu, and
            // TongTienPhaiTra holds the bottom box (old debt + total). Each amount column has a
            // spelled-out companion.
            dataBuilder
                .WithTienBangChu(0, "TongTien")
                .WithSetValue(Cols.NgayHT, entity.drInfo.GetDateTime(Cols.NgayHT))
                .WithSetValue(Cols.NoCu, txtNoCu.NumValue)
                .WithAddColumn("TienCKInfo", typeof(double), Entity.drInfo["TienCKMaster"])
                .WithAddColumn("UrlVietQR", typeof(string))
                .WithAddColumn("UrlVietQR2", typeof(string))
                .WithAddColumn("TenNVLap", tenNVL)
                .WithAddColumn("TenNVGH", cboNVGiaoHang.aaValueName)
                .WithAddColumn("TenNVKD", cboMaNVKD.aaValueName)
                .WithAddColumn("TongTienBangChu", txtTongTien.NumValue.TranslateToText())
                .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", txtTongTienPhaiTra.NumValue.TranslateToText())
                .WithAddColumn("TienPhaiThu", typeof(double), phaiTra)
                .WithAddColumn("TienPhaiThuBangChu", phaiTra.TranslateToText())
                .WithAddColumn("TongTienPhaiTra2", typeof(double), phaiThu)
                .WithAddColumn("TienPhaiTra2BangChu", phaiThu.TranslateToText())
                .WithAddColumn("TongTienCoNoCu", typeof(double), tongNoCoNoCu)
                .WithAddColumn("TongTienCoNoCuBangChu", tongNoCoNoCu.TranslateToText())
                .WithAddColumn("TongTienHangVaDV", typeof(double), tongHangHoaDV)
                .WithAddColumn("TongTienHangVaDVTransalte", tongHangHoaDV.TranslateToText())
                .WithAddColumn("DataVietQR", dynamicQr.QrCode);

            DataTable phieuGioHang = dataBuilder.Build();
            // The table is named dtInfo, the name BuildPrintData expects next to dtItem and
            // dtpthu.
            phieuGioHang.TableName = "dtInfo";
            return phieuGioHang;
        }

        /// <summary>
        /// Sets defaults on each new grid row: flags off, all amounts zero, header ID1 and
        /// warehouse. Tax and discount come from the header through BindCKVAT_AfterNewRow. Errors
        /// are logged, not thrown, so adding a row never fails.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                g[e.Row, "KhuyenMai"] = false;
                g[e.Row, "STTien"] = false;
                g[e.Row, "STCK"] = false;
                if (g[e.Row, "SoLuong"] == DBNull.Value)
                {
                    // A blank quantity takes the default box value truncated to an integer, and
                    // values at or below zero become 1. For example 2.7 gives 2 and 0 gives 1.
                    g[e.Row, "SoLuong"] = txtSoLuong.NumValue <= 0 ? 1 : (int)txtSoLuong.NumValue;
                }

                g[e.Row, "CK"] = 0;
                g[e.Row, "GiaBan"] = 0;
                g[e.Row, "TienCK"] = 0;
                g[e.Row, "TienCK2"] = 0;
                g[e.Row, "TyLeVAT"] = 0;
                g[e.Row, "TienVAT"] = 0;
                g[e.Row, "ThanhTien"] = 0;
                g[e.Row, "TienHang"] = 0;

                g[e.Row, "ID1"] = Entity.ID1;

                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = cboMaKho.SelectedName;
                // The tax combo's display name is read as a number; text that is not numeric gives
                // 0.
                PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.SelectedName, 0), txtCK.NumValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// After a cell edit: quantity, size, unit or pricing-model columns reprice the row for the
        /// current customer, processing columns recompute their amounts, and lot logic runs. The
        /// edited row's totals change is then added to the boxes. The finally block still runs
        /// TinhTongTien, so the boxes end at the full-recalculation values.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;

                var field = g.Cols[e.Col].Name;
                if (Cols.Is("SoLuongCW", field)
                    || Cols.Is(Cols.SoLuong, field)
                    || Cols.Is("DoDai", field)
                    || Cols.Is("DoRong", field)
                    || Cols.Is("TenDVT", field)
                    || Cols.Is("SoLuongM2", field)
                    || Cols.Is("MoHinhgia", field))
                {
                    PosUIHelper.CapNhatGia(g, cboMaKH.SelectedValue, "GiaBan", Cols.SoLuong);
                }

                // Editing SoLuongCW also starts editing the price cell, and recomputes processing
                // amounts when square-metre handling is on.
                if (Cols.Is("SoLuongCW", field))
                {
                    PosUIHelper.StartEditAfterGia(g, "GiaBan");
                    if (PosThietLap.IsQLM2)
                    {
                        PosUIHelper.CapNhatThanhTienGC(g);
                    }
                }
                else if (Cols.Is("DoDai", field) || Cols.Is("DoRong", field) || Cols.Is("SoLuongCW", field) || Cols.Is("DonGiaGC", field) || Cols.Is("SoLuongGC", field))
                {
                    //nếu sửa Dài, Rộng, SL-Cây, đơn giá, số lượng gia công thì update cho thành tiền
                    PosUIHelper.CapNhatThanhTienGC(g);
                    var row = g.Rows[g.Row];
                    g.Eval(row, "ThanhTien");
                    g.Eval(row, Cols.SoLuong);
                }

                LotDateHelper.AfterEditXuat(g, field);

                // Only rows bound to a DataRowView give deltas; other rows leave the boxes to
                // TinhTongTien.
                if (g.Rows[e.Row].DataSource is DataRowView drv)
                {
                    var deltas = entity.RecalculateTotalsDifferential(drv.Row);
                    
                    if (deltas.Count > 0)
                    {
                        bool hasDelta = false;
                        foreach (var val in deltas.Values)
                        {
                            // The boxes are touched only when at least one delta is nonzero. An
                            // edit that changes no money leaves them as they are.
                            if (val != 0) { hasDelta = true; break; }
                        }
                        if (hasDelta)
                        {
                            if (deltas.TryGetValue("TienHang", out var dTienHang)) txtTienHang.NumValue += dTienHang;
                            if (deltas.TryGetValue("TongTien", out var dTongTien)) txtTongTien.NumValue += dTongTien;
                            if (deltas.TryGetValue("TienThue", out var dTienThue)) txtTienThue.NumValue += dTienThue;
                            if (deltas.TryGetValue("TienCK", out var dTienCK)) txtTienCK.NumValue += dTienCK;
                            if (deltas.TryGetValue("TienCKMaster", out var dTienCKMaster)) txtTienCKMaster.NumValue += dTienCKMaster;
                            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
                        }
                    }
                }
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }

        /// <summary>
        /// Handles clicks on the promotion column. When the cell reads true, the line is made free
        /// by zeroing price and amounts. When false, the price is restored from GiaTruoc and the
        /// line totals are evaluated again. Totals are recomputed either way.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            var field = g.Cols[g.Col].Name;
            if (StringUtils.IsEqual("KhuyenMai", field))
            {
                var v = g[g.Row, "KhuyenMai"].ToBool();
                if (v)
                {
                    g[g.Row, "GiaBan"] = 0;
                    g[g.Row, "ThanhTien"] = 0;
                    g[g.Row, "TienHang"] = 0;
                }
                else
                {
                    g[g.Row, "GiaBan"] = g[g.Row, "GiaTruoc"];
                    PosUIHelper.EvalLineTotals(g, g.Row);
                }

                TinhTongTien();
            }
        }

        /// <summary>
        /// Binds a picked item into the current grid row, sets its warehouse, starts editing the
        /// quantity and shows stock. Stock is shown for the item's own warehouse, or for the header
        /// warehouse when the item has none. The grid combo and the barcode path both use it.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            var sMaHang = dr.GetString(Cols.Code);
            log.Debug("[sfBarcode] Start {0}", sMaHang);

            log.Debug("[sfBarcode] before Binding_AfterSfBarCodeBan {0}", sMaHang);
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaBan");
            log.Debug("[sfBarcode] after Binding_AfterSfBarCodeBan {0}", sMaHang);

            LookupKho.SetMaKho(g, sMaHang, cboMaKho);
            log.Debug("[sfBarcode] before edit StartEditAfterItemSelected {0}", sMaHang);
            PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong);
            log.Debug("[sfBarcode] after edit StartEditAfterItemSelected {0}", sMaHang);

            var sMaKho = StringUtils.IsNullOrEmpty(dr.GetString(Cols.MaKho)) ? cboMaKho.SelectedValue : dr.GetString(Cols.MaKho);
            this.lblTonKho.ShowTonKho(sMaHang, sMaKho);
            log.Debug("[sfBarcode] End {0}", sMaHang);
        }

        /// <summary>
        /// Replaces every line with the chosen sales orders. Header fields are copied from the
        /// first order's info row, and each order line becomes an invoice line with its amounts
        /// evaluated. Redraw is off during the rebuild and totals are recomputed at the end.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            entity.ClearRows();

            string TenHD = "";
            var drs = ctx.rowsInfo;
            if (drs.Count > 0)
            {
                var dr = drs[0];
                txtID1Ref.Text = ctx.ID1;
                txtID2Ref.Text = ctx.ID2;
                // If setting the customer raises its change handler, that handler fills address
                // and phone from the customer record. The lines below then overwrite them with the
                // order's own values.
                cboMaKH.SelectedValue = dr.GetString(Cols.MaKH);
                cboMaKho.SelectedValue = dr.GetString(Cols.MaKho);
                txtCK.NumValue = dr.GetDouble(Cols.CK);
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
                txtDiaChi.Text = dr.GetString(Cols.DiaChi);
                txtDienThoai.Text = dr.GetString(Cols.DienThoai);
                cboThueSuat.SelectedValue = dr.GetString(Cols.ThueSuat);
                cboMaNVKD.SelectedValue = dr.GetString(Cols.MaNVKD);
                txtTienKhachDua.NumValue = dr.GetDouble(Cols.TienCoc);
                txtGhiChu.Text = dr.GetString(Cols.GhiChu);
                txtDcGiaoHang.Text = dr.GetString(Cols.DcGiaoHang);
                TenHD = dr.GetString("TenHD");
                txtMaHopDong.Text = TenHD;
            }

            List<string> pick = ctx.dtItem.GetColumns();
            foreach (DataRow r in ctx.rowsItem)
            {
                var newRow = entity.dtItem.NewRow();

                r.CopyRow(newRow, pick);

                // The quantity comes from SoLuongCG. The warehouse is the header warehouse just
                // set from the order, so every line uses it.
                newRow.SetValue(Cols.SoLuong,r.GetDouble("SoLuongCG"));
                newRow.SetValue("MaDVT", r.GetString("DVT"));
                newRow.SetValue("MaKho", cboMaKho.SelectedValue);
                newRow.SetValue("TenKho", cboMaKho.SelectedName);
                newRow.SetValue("Field4", r.GetString("TenHD"));
                double giaBan=r.GetDouble("GiaBan");
                newRow.SetValue("GiaBan", giaBan);
                // GiaTruoc keeps the order price, so unticking the promotion flag in g_Click
                // restores it.
                newRow.SetValue("GiaTruoc", giaBan);
                newRow.SetValue("GiaVon", 0);
                newRow.SetValue("KhuyenMai", 0);
                entity.dtItem.Rows.Add(newRow);

                newRow.SetValue("STTien", 0);
                // The line amounts are evaluated in this fixed order after the row is added to the
                // table.
                g.Eval(newRow, Cols.TienHang);
                g.Eval(newRow, Cols.TienCK2);
                g.Eval(newRow, Cols.TienCK);
                g.Eval(newRow, Cols.TienVAT);
                g.Eval(newRow, Cols.ThanhTien);

                entity.IDRefs.Add(new FormExtensions.IDRefItem
                {
                    FromID1 = newRow.GetString(Cols.ID1Ref),
                    FromID2 = newRow.GetString(Cols.ID2Ref),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = ctx.dtItem.GetValueList(Cols.IDItemReft, ",")
                });
            }

            FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }

        /// <summary>
        /// Enter in the quantity box moves focus to the barcode box when it is visible.
        /// </summary>
        private void txtSoLuong1_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;

            if (txtMaHang1.Visible)
            {
                txtMaHang1.Focus();
            }
        }

        /// <summary>
        /// On Enter, a non-empty entry is looked up by its code with the first query mode, and then
        /// with the second if nothing matched. The first match becomes a new line. With no match
        /// the box is cleared for another try. Failures are logged.
        /// </summary>
        private void txtMaHang1_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            if (string.IsNullOrWhiteSpace(txtMaHang1.aaText))
                return;

            try
            {
                var query = txtMaHang1.aaValueCode;

                var dt = PosBanHangs.GetDataHangHoaByBarCode(query, lg, 1);

                if (dt.Rows.Count == 0)
                {
                    dt = PosBanHangs.GetDataHangHoaByBarCode(query, lg, 0);
                }

                if (dt.Rows.Count > 0)
                {
                    cbBarcode_aaItemSelected(dt.Rows[0]);
                }
                else
                {
                    txtMaHang1.aaText = "";
                    txtMaHang1.aaValueCode = "";
                    txtMaHang1.Focus();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Keeps amount payable = old debt + invoice total whenever either box changes, the same
        /// formula TinhTongTien uses.
        /// </summary>
        private void txtNoCu_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        /// <summary>
        /// Opens a cash receipt for this invoice's customer if the user may open the receipt form.
        /// The receipt gets the displayed voucher number and the invoice ID1.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }

            var maKH = cboMaKH.SelectedValue;
            var id1Nguon = txtID2.Text;
            var PT = S05F_PhieuThuTien_TCN.FromHDSiThuTM(maKH, id1Nguon, Entity.ID1);

            MainUI.OpenForm(PT);
        }

        /// <summary>
        /// Same as the cash receipt, but with the bank-receipt variant of the receipt form.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }

            var maKH = cboMaKH.SelectedValue;
            var id1Nguon = txtID2.Text;
            var PT = S05F_PhieuThuTien_TCN.FromHDSiThuNH(maKH, id1Nguon, Entity.ID1);

            MainUI.OpenForm(PT);
        }

        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        /// <summary>
        /// Runs the same two lot checks as BeforeSave on demand, but in a non-modal dialog. It
        /// needs a non-empty ID1 and at least one line.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Entity.ID1) || g.Table == null || g.Table.Rows.Count <= 0)
                return;

            var tb1 = LotDateHelper.ValidateLotDateXuat(g,Entity.ID1);
            var tb2 = LotDateHelper.ValidateTaoDonHang(g, Entity.ID1, VCTypes.HoaDonSi, dtItemOld);
            var dt = DataUtil.Merge(tb1, tb2);

            if (dt != null)
            {
                CanhBaoLotDateDialog frm = new CanhBaoLotDateDialog(dt);
                frm.Owner = this;
                frm.Show();
            }
        }

        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            // The quantity for every picked item is taken before the dialog opens, using the same
            // rule as g_AfterAddRow (values at or below 0 become 1, others are truncated).
            int soLuong = txtSoLuong.NumValue <= 0 ? 1 : (int)txtSoLuong.NumValue;
            FormSearchMaHang.ShowChonMaHangBan(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, Entity.dtItem, rows, Entity.ID1, cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue, true, soLuong);
                TinhTongTien();
            });
        }

        /// <summary>
        /// Outside view mode, a new tax rate recomputes line VAT and the header tax, then the
        /// totals.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode)
            {
                return;
            }

            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                g.Focus();
            }
        }

        /// <summary>
        /// A new customer fills contact, salesperson (only if empty), price list (only if the
        /// customer has one), payment terms, sales dimensions, currency and due date. Clearing the
        /// customer empties name, address and phone only. Delivery addresses load through Utils.Run
        /// and are applied on the text box's thread.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode)
            {
                return;
            }

            if (cboMaKH.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
                return;
            }

            var maKH = cboMaKH.SelectedValue;
            var dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);

            if (!Entity.IsViewMode)
            {
                txtNoCu.NumValue = 0;
            }

            txtDiaChi.Text = Convert.ToString(dtKH.Rows[0]["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dtKH.Rows[0]["DienThoai"]);

            if (cboMaNVKD.IsEmpty)
            {
                cboMaNVKD.SetByValue(Convert.ToString(dtKH.Rows[0]["SalespersonID"]));
            }
            txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);
            var vMaBG = Fields.ToText(dtKH.Rows[0]["MaBG"],"");
            if (!string.IsNullOrEmpty(vMaBG))
            {
                cboMaBG.SetByValue(vMaBG);
            }

            cboMaKHTT.SelectedValue = Fields.ToText(dtKH.Rows[0]["MaKHTT"], "");
            cboSalesChannelID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesChannelID"], "");
            cboSalesSegmentID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesSegmentID"], "");
            cboSalesOriginID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesOriginID"], "");
            cboSalesSupervisorID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesSupervisorID"], "");

            cboMaTien.SelectedValue = Fields.ToText(dtKH.Rows[0]["MaTien"], "");
            // Due date = creation date + the customer's DebtLimitDay, or + 0 when that value is
            // missing. With 30 days, an invoice created on a given day is due 30 days later.
            dtpNgayTT.Value = dtpNgayLap.Value.AddDays(Fields.ToInt(dtKH.Rows[0]["DebtLimitDay"], 0));

            Utils.Run(() =>
            {
                var dt = DanhMucs.GetListDCGiaoHang(maKH);

                var dcGiaoHang = Fields.ToText(dtKH.Rows[0]["DiaChiGiaoHang"], "");
                txtDcGiaoHang.Invoke(new MethodInvoker(() =>
                {
                    txtDcGiaoHang.AddSuggestSource(dt);
                    txtDcGiaoHang.Text = dcGiaoHang;
                }));
            });
        }

        /// <summary>
        /// The first argument tells CalculateTienCK which box was edited: true from the percent box
        /// here, false from the amount box below. Totals follow.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// FinishEditing commits any open cell first so CalculateTotals sees it. The entity's
        /// totals are then copied into the boxes. The guard makes nested calls return at once, so
        /// the copy runs only once per outer call.
        /// </summary>
        protected override void TinhTongTien()
        {
            if (isCalculatingTotals) return;
            isCalculatingTotals = true;
            try
            {
                g?.FinishEditing();
                entity.CalculateTotals();

                if (Entity.drInfo != null)
                {
                    txtTienHang.NumValue = Entity.drInfo.GetDouble(Cols.TienHang);
                    txtTongTien.NumValue = Entity.drInfo.GetDouble(Cols.TongTien);
                    txtTienThue.NumValue = Entity.drInfo.GetDouble(Cols.TienThue);
                    txtTienCK.NumValue = Entity.drInfo.GetDouble(Cols.TienCK);
                    txtTienCKMaster.NumValue = Entity.drInfo.GetDouble(Cols.TienCKMaster);
                }
                txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
            }
            finally
            {
                isCalculatingTotals = false;
            }
        }

        /// <summary>
        /// Payment terms set the payment date to SoNgayTT days after creation; a missing value
        /// counts as 0. Nothing changes when no term row is selected.
        /// </summary>
        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode)
            {
                return;
            }

            var dr = cboMaKHTT.SelectedRow;
            if (dr == null) return;

            var iNgayTT = Fields.ToInt(dr.GetString("SoNgayTT"), 0);
            dtpNgayTT.Value = dtpNgayLap.Value.AddDays(iNgayTT);
        }

        /// <summary>
        /// Lists promotions valid now for the customer, or warns when there are none. Picking one
        /// calls sfCTKM_aaItemSelected. When exactly one promotion exists, the search is
        /// pre-filtered to its ID1.
        /// </summary>
        private void TlsCTKM_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable tb = PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, cboMaKH.SelectedValue);
                if (tb.Rows.Count <= 0)
                {
                    Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.");
                    return;
                }

                FormSearch fs = new FormSearch();
                fs.aaItemSelected += sfCTKM_aaItemSelected;
                fs.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM", "70|0|100|150|100|100|0|250", "ID1|ID2|TenKM|TenLoaiKM").
                    WithTable(tb).
                    WithFilter(tb.Rows.Count == 1 ? tb.Rows[0].GetString(Cols.ID1) : "");

                MainUI.ShowDialog(fs);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Opens the VIP card form for the card code stored on the header row.
        /// </summary>
        private void TlsTheVip_Click(object sender, EventArgs e)
        {
            var dr = Entity.dtInfo.Rows[0];
            var maTheVip = dr.GetString(Cols.MaTheVip);
            var frm = new S07F_TheVip(maTheVip);
            MainUI.ShowDialog(frm);
        }

        private void btnKMai_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmTheVipActions);
        }

        /// <summary>
        /// Áp dụng khuyến mãi
        /// </summary>
        /// <param name="dr">1 dòng chương trình KM</param>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            // Invoice-level promotions ask the server for the discount on the current goods
            // amount. A result other than exactly one row returns early: the finally block still
            // runs, but no reference is recorded. Item and gift promotions are handed to
            // PosKhuyenMais. Any other type, and each path that does not return early, records a
            // CTKM reference.
            try
            {
                g.Redraw = false;

                var LoaiKMai = Fields.ToText(dr["LoaiKMai"], "");
                if (StringUtils.IsEqual("KMHoaDon", LoaiKMai))
                {
                    var dtTienCK = Db.FetchTable("S07S_TinhChietKhauHoaDon", "@MaKM", SqlDbType.NVarChar, dr["ID1"], "@SoTien", SqlDbType.Float, txtTienHang.NumValue);
                    if (dtTienCK.Rows.Count != 1)
                    {
                        return;
                    }

                    // STCK false applies a percent discount; true applies a fixed amount. The
                    // matching Validated handler is called directly so the discount spreads to the
                    // lines.
                    var STCK = Fields.ToBool(dtTienCK.Rows[0]["STCK"], false);
                    if (!STCK)
                    {
                        txtCK.Text = Convert.ToString(dtTienCK.Rows[0]["CK"]);
                        txtCK.Text = txtCK.ToCurrency();
                        chkSTTien.Checked = false;
                        txtCK_Validated(null, null);
                    }
                    else
                    {
                        txtTienCKMaster.Text = Convert.ToString(dtTienCK.Rows[0]["TienCK"]);
                        chkSTTien.Checked = true;
                        txtTienCKMaster.Text = txtTienCKMaster.ToCurrency();
                        TxtTienCKMaster_Validated(null, null);
                    }
                }
                else if (StringUtils.IsEqual("KMMaHang", LoaiKMai))
                {
                    PosKhuyenMais.KhuyenMaiMaHang(g, dr, Entity.dtItem, "GiaBan");
                }
                else if (StringUtils.IsEqual("KMTangHang", LoaiKMai))
                {
                    PosKhuyenMais.KhuyenMaiTangHang(g, dr, Entity.dtItem, cboMaKho.SelectedValue);
                }

                Entity.IDRefs.Add(new FormExtensions.IDRefItem { FromID1 = dr["ID1"].ToString(), FromID2 = dr["ID2"].ToString(), FromLoai = "CTKM"});
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }

        /// <summary>
        /// Outside view mode, changing the header warehouse moves the lines through
        /// ProcessChangeKho. It is skipped when the combo is empty while F4 is enabled, when there
        /// is no header row, or when the value equals the stored MaKho.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode)
            {
                return;
            }

            if ((cboMaKho.IsEmpty && BtnF4Enabled) || entity.dtInfo == null || entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }

            if (Cols.Is(entity.dtInfo.Rows[0].GetString("MaKho"), cboMaKho.SelectedValue))
            {
                return;
            }

            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }
        /// <summary>
        /// E-invoices are created only from a saved invoice in view mode. The preview works on
        /// copies of both tables, and view mode is dispatched again after the dialog closes.
        /// </summary>
        private void BtnTaoEInvoice_Click(object sender, EventArgs e)
        {
            if (Entity.IsViewMode && dtInfo != null && dtItem != null)
            {
                var frm = new FormPreviewInvoice
                {
                    dtInfo = this.entity.dtInfo.Copy(),
                    dtItem = this.entity.dtItem.Copy()
                };

                MainUI.ShowDialog(frm);
                entity.Dispatch(FormEntityState.ViewMode);
            }
            else
            {
                Msg.Warning("Bạn cần lưu phiếu trước khi tạo hóa đơn điện tử");
            }
        }

        /// <summary>
        /// Applies container codes to the grid table using the current price list, with redraw off
        /// during the change.
        /// </summary>
        private void BtnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                PosVoChai.ProcessMaVo(g.Table, cboMaBG.SelectedValue);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Runs when the creation date is validated and its time is exactly midnight. On the
        /// payment date's day it takes the payment date's time. On a later day it takes one minute
        /// more than the count of this customer's invoices from that date on (2 such invoices give
        /// 00:03). On an earlier day it takes 23:59.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            var Gio = dtpNgayTT.Value.TimeOfDay;
            var Gio2 = dtpNgayLap.Value.TimeOfDay;
            // Both dates are compared as yyMMdd integers, so the comparison looks only at the
            // calendar day.
            var NgayLap = dtpNgayLap.Value.ToString("yyMMdd").ToInt();
            var NgayTT = dtpNgayTT.Value.ToString("yyMMdd").ToInt();

            if (Gio2.ToString().Equals("00:00:00"))
            {
                if (NgayLap == NgayTT)
                {
                    dtpNgayLap.Value = dtpNgayLap.Value.Add(Gio);
                }
                else if (NgayLap > NgayTT)
                {
                    var sql = "select count(1) as sldon from dbo.S04T_HOADONBAN_INFO WITH(NOLOCK) WHERE MaKH = @MaKH AND NgayLap >= @NgayLap";
                    var SLDon = Fields.ToDouble(Db.QueryScalar(sql, "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue, "@NgayLap", SqlDbType.NVarChar, dtpNgayLap.SqlValue), 0);
                    dtpNgayLap.Value = dtpNgayLap.Value.AddMinutes(SLDon + 1);
                }
                else if (NgayLap < NgayTT)
                {
                    var ThemGio = new TimeSpan(23, 59, 0);
                    dtpNgayLap.Value = dtpNgayLap.Value.Add(ThemGio);
                }
            }

            // For a new invoice, the invoice and payment dates follow the creation date. The
            // header row is updated in every case.
            if (this.IsNewForm)
            {
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
                dtpNgayTT.Value = dtpNgayLap.Value;
            }
            this.dtInfo.Rows[0].SetValue(Cols.NgayLap, dtpNgayLap.Value);
        }

        private void g_OnDeleteRow(Row row)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Creates a bank debt-transfer receipt for the amount the bank pays. Amounts below 1 do
        /// nothing. If a third-party offset receipt already exists, it opens read-only. Otherwise a
        /// new bank receipt is filled from this invoice's header row once it loads.
        /// </summary>
        private void tlsTaoPTChuyenDTCN_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TTH"))
            {
                Msg.AccessDenied();
                return;
            }

            if (txtTienChuyenNo.NumValue < 1)
                return;

            PairID pairID = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
            if (!string.IsNullOrEmpty(pairID.ID1))
            {
                Msg.Warning("Đã lập phiếu thu cấn trừ bên thứ 3 cho hóa đơn này");
                var PT = new S05F_PhieuThuTien_TTH(pairID.ID1, "TM");
                PT.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(PT);
            }
            else
            {
                var maKH = cboMaKH.SelectedValue;
                var TenKH = cboMaKH.SelectedName;

                var PT = new S05F_PhieuThuTien_TTH("", "NH");
                PT.OnLoadPhieuThu = frm =>
                {
                    frm.FromHoaDonThuNH(TenKH, Entity.dtInfo.Rows[0]);
                };
                MainUI.OpenForm(PT);
            }
        }

        /// <summary>
        /// Clicking the old-debt box reloads it, as its tooltip says.
        /// </summary>
        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            LoadNoCu();
        }

        /// <summary>
        /// With status management on, choosing a posting status shows the receipt menu and a
        /// non-posting one hides it. Nothing changes while no item is selected.
        /// </summary>
        private void cboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            if (!PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                return;
            }

            var item = cboTrangThaiCT.SelectedItem;
            if (item != null)
            {
                var showButton = true;
                if (!cboTrangThaiCT.IsEmpty && !cboTrangThaiCT.SelectedItem.GhiSo)
                {
                    showButton = false;
                }

                this.QuickButtonVisible("btnMenuBottom", showButton);
            }
        }

        private void S04F_HoaDonBanSi_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Releases the designer components, including both context menus, before the base form's
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It creates the bottom totals, barcode strip and context menus, and
        /// wires the grid's DeleteRow, AfterEdit, AfterAddRow and Click events plus the totals'
        /// text-changed and old-debt click handlers. txtSoLuong starts not editable and chkSTTien
        /// starts hidden; DoSetEnableControl sets the quantity box's edit state later.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonBanSi));
            this.txtTongTienPhaiTra = new SydaraNumber();
            this.txtTongTien = new SydaraNumber();
            this.txtTienKhachDua = new SydaraNumber();
            this.txtTienHang = new SydaraNumber();
            this.txtNoCu = new SydaraNumber();
            this.ctmMenuBottom = new ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new ToolStripMenuItem();
            this.tlsTaoPTNganHang = new ToolStripMenuItem();
            this.tlsTaoPTChuyenDTCN = new ToolStripMenuItem();
            this.lblTonKho = new StatusLabel();
            this.txtTienCK = new SydaraNumber();
            this.chkSTTien = new AdaCheckBox();
            this.ctmTheVipActions = new ContextMenuStrip(this.components);
            this.tlsCTKM = new ToolStripMenuItem();
            this.tlsTheVip = new ToolStripMenuItem();
            this.txtMaHang1 = new BarcodeTextBox();
            this.txtSoLuong = new SydaraNumber();
            this.grpBarcode = new FlowLayoutPanel();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuBottom.SuspendLayout();
            this.ctmTheVipActions.SuspendLayout();
            this.grpBarcode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlBottom.Controls.Add(this.txtTongTienPhaiTra);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTienKhachDua);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtNoCu);
            this.pnlBottom.Controls.Add(this.chkSTTien);
            this.pnlBottom.Dock = DockStyle.None;
            this.pnlBottom.Location = new System.Drawing.Point(10, 676);
            this.pnlBottom.Size = new System.Drawing.Size(1276, 35);
            this.pnlBottom.Controls.SetChildIndex(this.chkSTTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtNoCu, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienKhachDua, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienPhaiTra, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 195);
            this.tabFormInfo.Size = new System.Drawing.Size(1289, 488);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new System.Drawing.Size(1281, 446);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1281, 446);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1272, 1);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(233, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.ColumnInfo = "3,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t1{StyleFixed:\"Font:Arial, 14pt;Margins:1, 0, 0, 0;TextEffect:Flat;TextDirection:Normal;Trimming:None;\";}\t";
            this.g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.g.Location = new System.Drawing.Point(3, 35);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 25;
            this.g.Size = new System.Drawing.Size(1275, 410);
            this.g.DeleteRow += new DeleteRowEvent(this.g_OnDeleteRow);
            this.g.AfterEdit += new RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(62, 1);
            this.pnTop.Size = new System.Drawing.Size(1217, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(249, 193);
            this.pnMore.Size = new System.Drawing.Size(793, 31);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(888, 438);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(897, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(378, 436);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Size = new System.Drawing.Size(879, 130);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new System.Drawing.Point(894, 54);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1396, 1);
            // 
            // txtTongTienPhaiTra
            // 
            this.txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienPhaiTra.aaLabelWidth = 110;
            this.txtTongTienPhaiTra.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTienPhaiTra.AllowEdit = false;
            this.txtTongTienPhaiTra.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtTongTienPhaiTra.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienPhaiTra.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTongTienPhaiTra.FormatType = AdaTxtFormat.Number;
            this.txtTongTienPhaiTra.Label = "Tổng phải trả";
            this.txtTongTienPhaiTra.Location = new System.Drawing.Point(831, 4);
            this.txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
            this.txtTongTienPhaiTra.Size = new System.Drawing.Size(241, 26);
            this.txtTongTienPhaiTra.TabIndex = 245;
            this.txtTongTienPhaiTra.Tag = "N";
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 102;
            this.txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTongTien.FormatType = AdaTxtFormat.Number;
            this.txtTongTien.Label = "Tiền hóa đơn";
            this.txtTongTien.Location = new System.Drawing.Point(599, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 26);
            this.txtTongTien.TabIndex = 243;
            this.txtTongTien.aaTextChanged += new aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienKhachDua
            // 
            this.txtTienKhachDua.aaForeColor = System.Drawing.Color.Black;
            this.txtTienKhachDua.aaLabelWidth = 75;
            this.txtTienKhachDua.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienKhachDua.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtTienKhachDua.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienKhachDua.BackColor = System.Drawing.Color.Transparent;
            this.txtTienKhachDua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienKhachDua.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTienKhachDua.FormatType = AdaTxtFormat.Number;
            this.txtTienKhachDua.Label = "Đặt cọc";
            this.txtTienKhachDua.Location = new System.Drawing.Point(1078, 5);
            this.txtTienKhachDua.Name = "txtTienKhachDua";
            this.txtTienKhachDua.Size = new System.Drawing.Size(190, 26);
            this.txtTienKhachDua.TabIndex = 241;
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 80;
            this.txtTienHang.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtTienHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTienHang.FormatType = AdaTxtFormat.Number;
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(193, 4);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(204, 26);
            this.txtTienHang.TabIndex = 242;
            // 
            // txtNoCu
            // 
            this.txtNoCu.aaForeColor = System.Drawing.Color.Gray;
            this.txtNoCu.aaLabelWidth = 55;
            this.txtNoCu.aaTextAlign = HorizontalAlignment.Right;
            this.txtNoCu.AllowEdit = false;
            this.txtNoCu.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtNoCu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtNoCu.BackColor = System.Drawing.Color.Transparent;
            this.txtNoCu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoCu.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtNoCu.FormatType = AdaTxtFormat.Number;
            this.txtNoCu.Label = "Nợ cũ";
            this.txtNoCu.Location = new System.Drawing.Point(4, 4);
            this.txtNoCu.Name = "txtNoCu";
            this.txtNoCu.Size = new System.Drawing.Size(189, 26);
            this.txtNoCu.TabIndex = 244;
            this.txtNoCu.Tag = "S";
            this.ToolTip1.SetToolTip(this.txtNoCu, "Click vào để hiển thị nợ củ");
            this.txtNoCu.aaTextChanged += new aaTextChangedEventHandler(this.txtNoCu_aaTextChanged);
            this.txtNoCu.adClick += new adClickEventHandler(this.txtNoCu_adClick);
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.BackColor = System.Drawing.Color.White;
            this.ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmMenuBottom.Items.AddRange(new ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang,
            this.tlsTaoPTChuyenDTCN});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(275, 118);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Image = ((System.Drawing.Image)(resources.GetObject("tlsTaoPTTienMat.Image")));
            this.tlsTaoPTTienMat.ImageScaling = ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(274, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(274, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // tlsTaoPTChuyenDTCN
            // 
            this.tlsTaoPTChuyenDTCN.Name = "tlsTaoPTChuyenDTCN";
            this.tlsTaoPTChuyenDTCN.Size = new System.Drawing.Size(274, 38);
            this.tlsTaoPTChuyenDTCN.Text = "Phiếu thu chuyển nợ ngân hàng";
            this.tlsTaoPTChuyenDTCN.Click += new EventHandler(this.tlsTaoPTChuyenDTCN_Click);
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(243, 119, 53);
            this.lblTonKho.Location = new System.Drawing.Point(517, 15);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(141, 16);
            this.lblTonKho.Margin = new Padding(2, 5, 2, 2);
            this.lblTonKho.TabIndex = 260;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.aaLabelWidth = 103;
            this.txtTienCK.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtTienCK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTienCK.FormatType = AdaTxtFormat.Number;
            this.txtTienCK.Label = "Tổng Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(403, 5);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(190, 26);
            this.txtTienCK.TabIndex = 33;
            this.txtTienCK.Tag = "";
            // 
            // chkSTTien
            // 
            this.chkSTTien.aaLabel = "Sửa trường tiền";
            this.chkSTTien.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkSTTien.BackColor = System.Drawing.Color.Transparent;
            this.chkSTTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSTTien.Label = "Sửa trường tiền";
            this.chkSTTien.Location = new System.Drawing.Point(884, 5);
            this.chkSTTien.Margin = new Padding(4);
            this.chkSTTien.Name = "chkSTTien";
            this.chkSTTien.Size = new System.Drawing.Size(150, 24);
            this.chkSTTien.TabIndex = 196;
            this.chkSTTien.Text = "Sửa trường tiền";
            this.chkSTTien.UseCustomBackColor = true;
            this.chkSTTien.UseCustomForeColor = true;
            this.chkSTTien.UseSelectable = true;
            this.chkSTTien.UseStyleColors = true;
            this.chkSTTien.UseVisualStyleBackColor = false;
            this.chkSTTien.Visible = false;
            // 
            // ctmTheVipActions
            // 
            this.ctmTheVipActions.BackColor = System.Drawing.Color.White;
            this.ctmTheVipActions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTheVipActions.Items.AddRange(new ToolStripItem[] {
            this.tlsCTKM,
            this.tlsTheVip});
            this.ctmTheVipActions.Name = "ctmMenuBottom";
            this.ctmTheVipActions.Size = new System.Drawing.Size(169, 80);
            // 
            // tlsCTKM
            // 
            this.tlsCTKM.Image = ((System.Drawing.Image)(resources.GetObject("tlsCTKM.Image")));
            this.tlsCTKM.ImageScaling = ToolStripItemImageScaling.None;
            this.tlsCTKM.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsCTKM.Name = "tlsCTKM";
            this.tlsCTKM.Size = new System.Drawing.Size(168, 38);
            this.tlsCTKM.Text = "C.Trình K.Mãi";
            this.tlsCTKM.Click += new EventHandler(this.TlsCTKM_Click);
            // 
            // tlsTheVip
            // 
            this.tlsTheVip.Name = "tlsTheVip";
            this.tlsTheVip.Size = new System.Drawing.Size(168, 38);
            this.tlsTheVip.Text = "Thẻ VIP";
            this.tlsTheVip.Click += new EventHandler(this.TlsTheVip_Click);
            // 
            // txtMaHang1
            // 
            this.txtMaHang1.aaAcceptNextControl = false;
            this.txtMaHang1.aaAutoFilter = false;
            this.txtMaHang1.aaColWidth = 200;
            this.txtMaHang1.aaDisplayValue = "Code";
            this.txtMaHang1.aaFont = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaHang1.aaForeColor = System.Drawing.Color.Blue;
            this.txtMaHang1.aaLabelWidth = 0;
            this.txtMaHang1.aaNameWidth = 450;
            this.txtMaHang1.aaParaNameFilter = null;
            this.txtMaHang1.aaText = "";
            this.txtMaHang1.aaTopSelect = 15;
            this.txtMaHang1.aaValueCode = "";
            this.txtMaHang1.aaValueName = "";
            this.txtMaHang1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtMaHang1.BackColor = System.Drawing.Color.FromArgb(228, 237, 247);
            this.txtMaHang1.BorderStyle = BorderStyle.FixedSingle;
            this.txtMaHang1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaHang1.HideLabel = true;
            this.txtMaHang1.Label = "";
            this.txtMaHang1.Location = new System.Drawing.Point(3, 0);
            this.txtMaHang1.Margin = new Padding(2);
            this.txtMaHang1.Name = "txtMaHang1";
            this.txtMaHang1.Size = new System.Drawing.Size(444, 33);
            this.txtMaHang1.TabIndex = 10002;
            this.txtMaHang1.Tag = "N";
            this.txtMaHang1.aaKeyDown += new AdaAutoCompleteTextBox.aaKeyDownHandler(this.txtMaHang1_aaKeyDown);
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.aaForeColor = System.Drawing.Color.Black;
            this.txtSoLuong.aaLabelWidth = 30;
            this.txtSoLuong.aaTextAlign = HorizontalAlignment.Right;
            this.txtSoLuong.AllowEdit = false;
            this.txtSoLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            this.txtSoLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuong.ForeColor = System.Drawing.Color.FromArgb(243, 119, 53);
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new System.Drawing.Point(448, 11);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(64, 26);
            this.txtSoLuong.TabIndex = 33;
            this.txtSoLuong.Tag = "";
            // 
            // grpBarcode
            // 
            this.grpBarcode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBarcode.Padding = new Padding(2, 5, 2, 2);
            this.grpBarcode.Controls.Add(this.txtSoLuong);
            this.grpBarcode.Controls.Add(this.txtMaHang1);
            this.grpBarcode.Controls.Add(this.lblTonKho);
            this.grpBarcode.Location = new System.Drawing.Point(0, -5);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Size = new System.Drawing.Size(1224, 40);
            this.grpBarcode.TabIndex = 10003;
            this.grpBarcode.TabStop = false;
            this.grpBarcode.FlowDirection = FlowDirection.LeftToRight;
            // 
            // S04F_HoaDonBanSi
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1296, 721);
            this.Name = "S04F_HoaDonBanSi";
            this.Text = "HÓA ĐƠN BÁN SỈ";
            this.Load += new EventHandler(this.S04F_HoaDonBanSi_Load);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuBottom.ResumeLayout(false);
            this.ctmTheVipActions.ResumeLayout(false);
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Carries copies of the print inputs to the pool thread. It owns Item and Info until
        /// DetachTables hands them to the DataSet, so Dispose frees only tables that were never
        /// handed over.
        /// </summary>
        private sealed class PrintDataRequest : IDisposable
        {
            public DataTable Item { get; set; }

            public DataTable Info { get; set; }

            public string CustomerCode { get; set; }

            public DateTime ReceiptBefore { get; set; }

            public string VoucherNo { get; set; }

            public double Total { get; set; }

            /// <summary>
            /// Drops the references without disposing, after the DataSet has taken the tables.
            /// </summary>
            public void DetachTables()
            {
                Item = null;
                Info = null;
            }

            /// <summary>
            /// Disposes any tables still held and clears the references, so a second call does
            /// nothing.
            /// </summary>
            public void Dispose()
            {
                Item?.Dispose();
                Info?.Dispose();
                Item = null;
                Info = null;
            }
        }

        /// <summary>
        /// Result of the first print stage. A null OldDebt means debt was not loaded, and the box
        /// keeps its value.
        /// </summary>
        private sealed class PrintDataPreload
        {
            public double? OldDebt { get; set; }

            public string EmployeeName { get; set; }
        }
    }
}
