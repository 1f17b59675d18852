/*
 * Runs the purchase-invoice editing form: header fields are bound through attributes, item lines
 * live in grid g, and every edit, scan, lookup or import ends in TinhTongTien, which sums grid
 * columns into the footer totals. Lines can be pulled from a purchase order (btnTimHD), a sales
 * order (btnTimDHB) or a sales invoice table (FromHDBH), and each imported line adds an IDRefs
 * entry pointing back to its source. BeforeSave recomputes totals and validates, while Save stamps
 * the rows through GetDataForSave before writing the INFO and ITEM tables. The three DicDHB
 * dictionaries are filled in EditMode or when sales-order lines are imported, and ValidateHdmDhb
 * uses them to block quantities above the sales order line.
 */
using TalriRo;
using WelteRex;
using EvteRo;
using EvteRo.BanHang;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Menus;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_Common;
using EvteRo.Pos_Kho;
using EvteRo.Pos_ThuChi;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace EvteRo.Pos_MuaHang
{
    [MenuForm("lblS302_HoaDonMua")]
    public partial class S03F_HoaDonMuaHang : SydaraFormChungTu
    {
        /// <summary>
        /// Document type code ("HDMH" or "HDGC"), set by the factory methods after construction and
        /// copied into txtLoaiCT on Load; SetEnableControl reads txtLoaiCT to show the NVL issue
        /// button only for "HDGC".
        /// </summary>
        protected string LoaiCT;

        /// <summary>
        /// Optional hook run from NewMode before SysList.Populate and before the dates are
        /// defaulted, so the four date pickers it might set are overwritten afterwards.
        /// </summary>
        public Action<S03F_HoaDonMuaHang> OnLoadHDMH;

        /// <summary>
        /// Sales-order line ID (IDItemReft) to the quantity that limits purchases. LoadDicDHB fills
        /// it with the line's ordered SoLuong; frmDDH_SelectItem fills it with the remaining
        /// quantity SoLuongHDMCL at import time.
        /// </summary>
        private readonly Dictionary<long, double> DicDHBTong = new Dictionary<long, double>();
        /// <summary>
        /// Purchase item ID to that item's saved quantity, loaded by LoadDicDHB, so a row's own
        /// stored quantity can be subtracted before the edited value is added back.
        /// </summary>
        private readonly Dictionary<long, double> DicDHBDaXuat = new Dictionary<long, double>();
        private readonly Dictionary<string, double> DicDHBConLai = new Dictionary<string, double>();
        /// <summary>
        /// Drives the stock-on-hand label; Setupform binds it to lblTonKho, the grid and the header
        /// warehouse.
        /// </summary>
        private readonly TonKhoHienTai tonKhoNow = new TonKhoHienTai();

        /// <summary>
        /// Builds a form for document type HDMH. LoaiCT is set after the constructor, so it is only
        /// visible to code that runs later, such as the Load handler.
        /// </summary>
        public static Form HDMH(string ID1, bool copy)
        {
            S03F_HoaDonMuaHang form = new S03F_HoaDonMuaHang(ID1, copy);
            form.LoaiCT = "HDMH";
            return form;
        }

        /// <summary>
        /// Same as HDMH but tags the form as HDGC, which is the only type for which
        /// SetEnableControl shows the NVL issue button.
        /// </summary>
        public static Form HDGC(string ID1, bool copy)
        {
            S03F_HoaDonMuaHang form = new S03F_HoaDonMuaHang(ID1, copy);
            form.LoaiCT = "HDGC";
            return form;
        }

        public S03F_HoaDonMuaHang() : this("", false)
        {
        }

        /// <summary>
        /// An empty MaPhieu or a true IsCopy opens the form in AddNew mode; any other ID opens the
        /// existing document in Edit mode.
        /// </summary>
        public S03F_HoaDonMuaHang(string MaPhieu, bool copy)
        {
            InitializeComponent();
            entity = new HoaDonMuaEntity(MaPhieu, copy);
            Mode = (string.IsNullOrEmpty(MaPhieu) || IsCopy) ? Status_Form.AddNew : Status_Form.Edit;
        }

        #region Header fields


        /// <summary>
        /// Header fields are laid out by their attributes: the column name binds each control to
        /// dtInfo, the lookup type feeds the combo, and the TLeft/TRight/BLeft/BRight category
        /// picks which of the four panels returned by GetPanels holds it.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label = "Nhà cung cấp", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaKH { get; set; }


        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Double)]
        public TextEditor txtDiaChi { get; set; }


        [FieldTLeft("MaBG", typeof(LookupBangGiaMua), Width = FieldWidth.Double)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("SoHoaDon", typeof(LookupHDS), Label = "Đơn hàng", Width = FieldWidth.Double)]
        public SydaraComboBox cboSoHoaDon { get; set; }


        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Width = FieldWidth.Double)]
        public SydaraComboBox cboMaHopDong { get; set; }


        [FieldTLeft("MaDA", typeof(LookupDuAn), Width = FieldWidth.Double)]
        public SydaraComboBox cboMaDA { get; set; }


        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.Double)]
        public SydaraComboBox cboMaKho { get; set; }


        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu { get; set; }


        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Triple)]
        public TextEditor txtID2 { get; set; }


        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Triple)]
        public DateTimeEditor dtpNgayLap { get; set; }


        [FieldTRight("CK", Label = "% Chiết khấu", Width = FieldWidth.Double)]
        public SydaraNumber txtCK { get; set; }


        [FieldTRight("TienCKMaster", Label = "Tiền CK", Width = FieldWidth.Double)]
        public SydaraNumber txtTienCKMaster { get; set; }


        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.Double)]
        public SydaraComboBox cboThueSuat { get; set; }


        [FieldTRight("TienThue", Label = "Tiền thuế", Width = FieldWidth.Double)]
        public SydaraNumber txtTienThue { get; set; }

        [FieldBLeft("ID1Ref", Label = "Đơn hàng", Width = FieldWidth.Double)]

        public TextEditor txtID1Ref { get; set; }


        [FieldBLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Double)]
        public TextEditor txtDienThoai { get; set; }


        [FieldBLeft("NgayTT", Label = "Ngày thanh toán", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayTT { get; set; }

        [FieldBLeft("NgayHoaDon", Label = "Ngày hóa đơn", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayHoaDon { get; set; }

        [FieldBLeft("MaKHTT", typeof(LookupKHTT), Label = "Điều khoản TT", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaKHTT { get; set; }


        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth.Double)]
        public TextEditor txtSoSeri { get; set; }


        [FieldBLeft("MaNVLap", typeof(LookupMaNVLap), Label = "NV lập phiếu", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNVLap { get; set; }


        [FieldBLeft("DonDatHang", Label = "HD đặt hàng", Width = FieldWidth.Double)]
        public TextEditor txtDonDatHang { get; set; }


        [FieldBRight("MaTien", typeof(LookupTyGia), Width = FieldWidth.Triple)]
        public SydaraComboBox cboMaTien { get; set; }


        [FieldBRight("ID2Ref", Label = "Đơn hàng", Width = FieldWidth.Triple)]
        public TextEditor txtID2Ref { get; set; }


        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayHT { get; set; }


        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Triple)]
        public DropdownEditor cboTrangThaiCT { get; set; }


        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }


        [FieldBRightReadOnly("MaCNBP", Label = "CN Bộ phận")]
        public TextEditor txtMaCNBP { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ")]
        public AdaCheckBox chkKhoaSo { get; set; }

        /// <summary>
        /// Lists the four panel categories used by the field attributes above; a field whose
        /// category is missing here would have no panel to go in.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>(new[]
            {
                FieldCategory.TOP_LEFT,
                FieldCategory.TOP_RIGHT,
                FieldCategory.BOTTOM_LEFT,
                FieldCategory.BOTTOM_RIGHT
            });
        }

        /// <summary>
        /// Appends one item row per input row from a sales-invoice table, keeping the source IDs in
        /// the *Reft columns, and records one IDRefs entry per row with FromLoai HoaDonSi. Existing
        /// rows are not cleared. A null table leaves the form unchanged.
        /// </summary>
        public void FromHDBH(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "Tạo từ hóa đơn bán hàng")
        {
            if (dtbInput == null)
            {
                return;
            }
            DataRow drNewMaster = entity.drInfo;
            CoreCols.SetValue("GhiChu", drNewMaster, GhiChu);
            CoreCols.SetValue("Field1", drNewMaster, GhiChu);

            List<string> listColumns = PrineVo.DataUtil.GetColumns(dtbInput);
            // colCopy refers to the same list object as listColumns, so the three removals below
            // also drop ID, ID1 and ID2 from the columns that CopyRow copies; the new rows keep
            // their own keys.
            List<string> colCopy = listColumns;
            listColumns.Remove("ID");
            listColumns.Remove("ID1");
            listColumns.Remove("ID2");

            foreach (DataRow dr in dtbInput.Rows)
            {
                // The source keys are read before the copy so they can be stored as references
                // (ID1Reft, ID2Reft, IDItemReft) rather than reused as the new row's keys.
                string ID1 = CoreCols.GetString("ID1", dr);
                string ID2 = CoreCols.GetString("ID2", dr);
                int IDItemReft = CoreCols.GetInt("ID", dr);
                DataRow drNewItem = entity.dtItem.NewRow();
                PrineVo.DataUtil.CopyRow(dr, drNewItem, colCopy);
                string dvtValueName = PosUIHelper.SetDvt(dr, drNewItem);
                CoreCols.SetValue("ID1Reft", drNewItem, ID1);
                CoreCols.SetValue("ID2Reft", drNewItem, ID2);
                CoreCols.SetValue("IDItemReft", drNewItem, IDItemReft);
                CoreCols.SetValue("GhiChu", drNewItem, GhiChu);
                CoreCols.SetValue("Huy", drNewItem, 0);
                // Rows are attached to this document's ID1 and marked not cancelled, whatever the
                // source row held.
                CoreCols.SetValue("ID1", drNewItem, strID1);
                entity.dtItem.Rows.Add(drNewItem);
                entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = ID1,
                    FromID2 = ID2,
                    FromLoai = VCTypes.HoaDonSi,
                    GhiChu = "HDBH -> HDMH"
                });
            }
        }

        /// <summary>
        /// Adds the form's own buttons to the base toolbar. Tạo mã vỏ, Chọn nhiều mã hàng and Tìm
        /// đơn hàng bán appear only when their PosThietLap settings are on; the other three are
        /// always added and are enabled or hidden later by SetEnableControl and visibleNghiepVu.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var btns = base.GetToolbarButtons();

            if (PosThietLap.IsQLVoBia)
            {
                btns.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", BtnTaoMaVo_Click));
            }

            btns.Add(ButtonEvent.WithClick("btnTimHD", "Tìm Đ/H hợp đồng", btnTimHD_Click));


            btns.Add(ButtonEvent.WithClick("btnTaoPhieuChi", "Tạo phiếu chi", btnTaoPhieuChi_Click));


            btns.Add(ButtonEvent.WithClick("btnTaoPXNPL", "Tạo PX NVL GC", btnTaoPXNPL_Click));

            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                btns.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }

            if (PosThietLap.AP_HDMTuDHB)
            {
                btns.Add(ButtonEvent.WithClick("btnTimDHB", "Tìm đơn hàng bán", btnTimDHB_Click));
            }

            return btns;
        }

        public void SetLoaiCT(string LoaiCT)
        {
            txtLoaiCT.Text = LoaiCT;
        }

        /// <summary>
        /// Runs on form Load, after the factory methods have assigned LoaiCT, so the read-only type
        /// field shows HDMH or HDGC.
        /// </summary>
        private void S03F_HoaDonMuaHang_Load(object sender, EventArgs e)
        {
            SetLoaiCT(LoaiCT);
        }

        #endregion

        #region Override

        /// <summary>
        /// Blocks editing when the document's period is locked or when a payment voucher already
        /// exists for this invoice; in the second case the voucher number is shown.
        /// </summary>
        protected override bool PreEdit()
        {
            if (((FormEntity)entity).CheckKhoaSo())
            {
                return false;
            }
            string pcNo = PosMuaHangs.GetPCOfHDBM(strID1);
            if (!string.IsNullOrEmpty(pcNo))
            {
                Msg.Warning("Đã tạo phiếu chi cho hóa đơn này, không được phép sửa. Số phiếu chi: " + pcNo);
                return false;
            }

            return true;
        }

        protected override bool BeforeSave()
        {
            // The period-lock check is made here only for a new document; for an existing one
            // PreEdit makes it before editing starts.
            if (IsNewForm && ((FormEntity)entity).CheckKhoaSo())
            {
                return false;
            }

            // Totals are recomputed before validation so the header amounts saved match the
            // current grid.
            this.TinhTongTien();
            string text = this.CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(text))
            {
                Msg.Warning(text);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// After the base save, the optional catch-weight conversion update gets the pipe-joined
        /// MaBienThe list of the grid, and the price update gets this document's ID1 and date. Both
        /// are handed to Utils.Run, and each runs only when its PosThietLap flags are on.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            if (PosThietLap.UpdateHSQDCW && PosThietLap.IsQLCatchWeight)
            {
                Utils.Run(delegate
                {
                    DanhMucs.UpdateHSQDCW(g.colList("MaBienThe", "|", false), DateTime.Now, VCTypes.HoaDonMua);
                });
            }
            if (PosThietLap.UpdateGiaFromNhapKho)
            {
                Utils.Run(delegate
                {
                    Db.ProcNonQuery("S00S_UpdateGia_FromNhapKho",
                        "@ID1", SqlDbType.NVarChar, entity.ID1,
                        "@type", SqlDbType.SmallInt, 0,
                        "@NgayCT", SqlDbType.NVarChar, dtpNgayLap.SqlValue,
                        "@Loaict", SqlDbType.NVarChar, VCTypes.HoaDonMua);
                });
            }
            // Refreshes the payment-voucher and NVL buttons for the mode the form is left in after
            // saving.
            visibleNghiepVu();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (((FormEntity)entity).CheckKhoaSo())
            {
                return;
            }
            // DoClose is passed as the callback for the delete; totals are then recomputed from
            // whatever remains in the grid.
            PosMuaHangs.DeleteHoaDonMua(this.strID1, txtID2.Text, new Action(DoClose));
            this.TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            this.PrintBC();
        }

        protected override void Setupform()
        {
            // Links the stock label to the grid and header warehouse so lookups can show stock for
            // the current item.
            tonKhoNow.Setup(lblTonKho, g, cboMaKho);

            this.txtGhiChu.KeyDown += new KeyEventHandler(this.txtGhiChu_aaKeyDown);

            cboMaKho.aaItemChanged += cboMaKho_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemSelected;

            dtpNgayLap.Validated += dtpNgayLap_Validated;
            cboSoHoaDon.aaItemChanged += cboID1Reft_aaItemChanged;
            cboMaKHTT.aaItemChanged += cboMaKHTT_aaItemChanged;
            txtTienCKMaster.Validated += TxtTienCKMaster_Validated;
            txtCK.Validated += txtCK_Validated;
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboMaKHTT.LookupKey = typeof(LookupKHTT);
            cboSoHoaDon.LookupKey = typeof(LookupHDS);
            cboThueSuat.LookupKey = typeof(LookupThueSuat);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            // The item-code combo in the grid uses sfBarcode_aaItemSelected as its callback, the
            // same handler the scanner path calls, so both fill a row the same way.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(this.g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            // The unit-price cell opens a purchase-price history lookup; TrongLuong gets a
            // sales-price history lookup only when prices are updated from stock receipts.
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");
            if (PosThietLap.UpdateGiaFromNhapKho)
            {
                g.RegisterComboEditor("TrongLuong", "LookupLichSuGiaBan");
            }
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
            // Default quantity applied to the next scanned item; cbBarcode_aaItemSelected resets
            // it to 1 after each scan.
            txtSoLuong.NumValue = 1;

            //Barcode
            grpBarcode.Visible = true;
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = this.g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;

        }

        /// <summary>
        /// Handles a scanned or typed barcode: appends a new last row, fills it through
        /// sfBarcode_aaItemSelected, writes the quantity from txtSoLuong and then resets that box
        /// to 1. The finally block restores drawing and totals even when filling fails, and focus
        /// then returns to the scanner box for the next scan.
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

                // Inserting at Rows.Count puts the new row after every existing row, and g.Row is
                // moved onto it because the fill step works on the current row.
                g.Rows.Insert(g.Rows.Count);
                g.Row = g.Rows.Count - 1;
                this.sfBarcode_aaItemSelected(dr);
                g.SetValue(g.Row, "SoLuong", txtSoLuong.NumValue);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
               
            }
            finally
            {
                g.Redraw = true;
                this.TinhTongTien();
            }
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        #endregion

        /// <summary>
        /// Sets which controls can be edited. Exactly one of the two master discount fields can be
        /// edited: with ApTheoTyLeCKMaster on, the user types the percentage and the amount is
        /// derived; with it off, the reverse.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            QuickButtonEnabled("btnTimHD", IsEnable);
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTienThue.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;
            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            chkKhoaSo.Enabled = false;
            txtChiPhi.Visible = PosThietLap.QLChiPhiMuaHang;
            g.Column("ChiPhi").Display(PosThietLap.QLChiPhiMuaHang);
            // The NVL issue button shows only for HDGC documents and stays disabled until the
            // document has an ID1.
            QuickButtonVisible("btnTaoPXNPL", StringUtils.IsEqual("HDGC", txtLoaiCT.Text));
            QuickButtonEnabled("btnTaoPXNPL", !string.IsNullOrEmpty(strID1));
        }



        /// <summary>
        /// Builds a message from every header problem and the first grid problem of each kind, and
        /// records which header control to focus. The first failing header check sets num (1 ID2, 2
        /// supplier, 4 warehouse, 3 NgayHT). For example, an empty ID2 and an empty supplier give
        /// both messages with focus on txtID2.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string text = "";
            int num = 0;
            if (txtID2.IsEmpty)
            {
                text = "Chưa nhập mã phiếu.\r\n";
                if (num == 0)
                {
                    num = 1;
                }
            }
            string messError = "";
            if (!txtID2.IsValidNhapMa(ref messError))
            {
                text = text + "Mã phiếu " + messError + "\r\n";
                if (num == 0)
                {
                    num = 1;
                }
            }
            if (cboMaKH.IsEmpty)
            {
                text += "Chưa chọn khách hàng.\r\n";
                if (num == 0)
                {
                    num = 2;
                }
            }

            if (cboMaKho.IsEmpty)
            {
                text += "Chưa chọn kho hàng.\r\n";
                if (num == 0)
                {
                    num = 4;
                }
            }
            // Grid checks never set num, so a grid-only problem returns a message without moving
            // focus.
            if (g.IsEmpty)
                text += "Chưa nhập hàng hoá.\r\n";
            foreach (DataRow dataRow in base.Entity.dtItem.Rows)
            {
                if (DataUtil.CanAccess(dataRow))
                {
                    // A missing warehouse or unit stops the loop with one message and continues to
                    // the NgayHT check. A missing MaHang or MaBienThe returns at once, so the
                    // NgayHT check and the focus step are skipped.
                    if (string.IsNullOrEmpty(CoreCols.GetString("MaKho", dataRow)))
                    {
                        text += "Lưới dữ liệu chưa nhập kho hàng.";
                        break;
                    }

                    if (string.IsNullOrEmpty(Fields.ToText(dataRow["MaHang"])))
                    {
                        text = text + CoreCols.GetString("MaHang", dataRow) + " Chưa nhập mã hàng.";
                        return text;
                    }

                    if (string.IsNullOrEmpty(Fields.ToText(dataRow["MaBienThe"])))
                    {
                        text = text + CoreCols.GetString("MaHang", dataRow) + " Chưa nhập mã hàng.";
                        return text;
                    }
                    if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaDVT, dataRow)))
                    {
                        text += "Lưới dữ liệu chưa nhập ĐVT.";
                        break;
                    }
                }
            }
            if (dtpNgayHT.IsEmpty)
            {
                text += "Ngày HT không được để trống.";
                if (num == 0)
                {
                    num = 3;
                }
            }
            // Maps num to a control through num - 1; num 0 (no header error) matches no case, and
            // no control is focused.
            switch (num - 1)
            {
                case 0:
                    txtID2.Focus();
                    break;
                case 1:
                    cboMaKH.Focus();
                    break;
                case 2:
                    dtpNgayHT.Focus();
                    break;
                case 3:
                    cboMaKho.Focus();
                    break;
            }
            return text;
        }

        /// <summary>
        /// GetDataForSave stamps rows and header first. If a new document's ID1 is already taken in
        /// the INFO table, LoadIDs assigns a new ID1 and the change is logged. The header is then
        /// written keyed by ID1 and the items keyed by ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            this.GetDataForSave();
            if (((FormEntity)entity).IsNewMode && db.IsExists("S03T_HoaDonMua_INFO", "ID1", ((FormEntity)entity).ID1))
            {
                string iD = ((FormEntity)entity).ID1;
                ((FormEntity)entity).LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", iD, ((FormEntity)entity).ID1);
            }
            db.ExecUpdate("S03T_HoaDonMua_INFO", "ID1", base.dtInfo);
            db.ExecUpdate("S03T_HoaDonMua_ITEM", "ID", base.dtItem);
        }

        /// <summary>
        /// Prepares data for saving. The header gets Huy 0, the default currency when none is
        /// chosen, and an exchange rate taken from the currency combo's display value under
        /// multi-currency, otherwise "1". Every accessible item row gets this ID1, Huy 0 and the
        /// header warehouse, which replaces any per-row warehouse.
        /// </summary>
        private void GetDataForSave()
        {
            base.Entity.dtInfo.Rows[0]["Huy"] = 0;
            if (cboMaTien.IsEmpty)
            {
                base.Entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            base.Entity.dtInfo.Rows[0]["TyGia"] = (PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1");
            int maVien = 1;
            if (PosThietLap.IsQLLotDate)
            {
                // With lot/date tracking on, FillIdLotIfEmpty receives each row's index, the
                // MaBienThe combo source and the document ID2; one lotCache is shared across all
                // rows of this save.
                Dictionary<string, string> lotCache = new Dictionary<string, string>();
                foreach (DataRow dataRow in base.Entity.dtItem.Rows)
                {
                    if (DataUtil.CanAccess(dataRow))
                    {
                        dataRow["ID1"] = base.strID1;
                        dataRow["Huy"] = 0;
                        dataRow["MaKho"] = cboMaKho.SelectedValue;
                        maVien = LotDateHelper.FillIdLotIfEmpty(dataRow, base.dtItem.Rows.IndexOf(dataRow), g.FindComboByColName("MaBienThe").DataSource, ((FormEntity)entity).ID2, lotCache);
                    }
                }
            }
            else
            {
                foreach (DataRow dataRow2 in base.Entity.dtItem.Rows)
                {
                    if (DataUtil.CanAccess(dataRow2))
                    {
                        dataRow2["ID1"] = base.strID1;
                        dataRow2["Huy"] = 0;
                        dataRow2["MaKho"] = cboMaKho.SelectedValue;
                        // Without lot tracking, TenHang2 is filled from TenHang for each row.
                        CoreCols.SetValue(Cols.TenHang2, dataRow2, CoreCols.GetString(Cols.TenHang, dataRow2));
                    }
                }
            }

            if (DataUtil.CanAccess(((FormEntity)entity).drInfo))
            {
                // Writes the current user into Field3 through g.MassChange when the header row is
                // accessible.
                g.MassChange("Field3", "User chỉnh sữa: [" + CurrentUser.User + "]", true);
            }
        }

        /// <summary>
        /// Loads the saved grid layout, then hides the item discount columns when purchase-invoice
        /// discount is turned off.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S03F_HoaDonMuaHang.g");
            if (!PosThietLap.CKHoaDonMua)
            {
                g.Column("CK").Display(false);
                g.Column("TienCK").Display(false);
            }
        }

        /// <summary>
        /// Builds the report data on copies of dtInfo and dtItem, so the extra goods columns and
        /// the TenKH/TenNVLap columns never reach the entity's tables. The table names "dtInfo" and
        /// "dtItem" are the names the report receives.
        /// </summary>
        private void PrintBC()
        {
            DataSet dts = new DataSet();
            DataTable dtItem = base.Entity.dtItem.Copy();
            dtItem.TableName = "dtItem";

            DanhMucs.FillHangHoaExtra(dtItem);

            DataTable dtInfo = base.Entity.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";
            DataUtil.AddColumn(dtInfo, "TenKH");
            DataUtil.AddColumn(dtInfo, "TenNVLap");
            DataRow row = dtInfo.Rows[0];
            row["TenKH"] = cboMaKH.aaValueName;
            row["TenNVLap"] = cboMaNVLap.aaValueName;
            dts.Tables.Add(dtInfo);
            dts.Tables.Add(dtItem);

            frmReport.ShowReport(this, dts, Name);
        }

        /// <summary>
        /// Defaults for a new document: no supplier, the current user as creator and branch, and
        /// today for all four dates. The OnLoadHDMH hook runs before SysList.Populate and the date
        /// defaults.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            OnLoadHDMH?.Invoke(this);
            PrineVo.Core.DataFuncs.SysList.Populate(this);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayTT.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            dtpNgayHoaDon.Value= DateTime.Now;
            visibleNghiepVu();
        }



        /// <summary>
        /// The payment-voucher and NVL buttons are enabled only while BtnF4Enabled is false.
        /// </summary>
        void visibleNghiepVu()
        {
            QuickButtonEnabled("btnTaoPhieuChi", !BtnF4Enabled);
            QuickButtonEnabled("btnTaoPXNPL", !BtnF4Enabled);
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            visibleNghiepVu();
        }

        /// <summary>
        /// In View mode, if the grid's TienHang subtotal differs from the header's stored amount,
        /// the totals are recomputed and written back. For a saved document this goes through a
        /// direct UPDATE on the INFO table, and drInfo is updated in memory too. When the amounts
        /// match, totals are recomputed only on screen.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();

            if (Mode != Status_Form.View)
                return;

            double curTongTienHang = g.GetSubTotal("TienHang");
            if (curTongTienHang != txtTienHang.NumValue)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(Entity.ID1))
                {
                    string sql = @"
                            UPDATE S03T_HoaDonMua_INFO
                            SET TienHang = @TienHang,
                                TienThue = @TienThue,
                                TienCKMaster = @TienCKMaster,
                                TienCK = @TienCK,
                                ChiPhi = @ChiPhi,
                                TongTien = @TongTien
                            WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sql,
                        "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                        "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                        "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                        "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                        "@ChiPhi", SqlDbType.Float, txtChiPhi.NumValue,
                        "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@ID1", SqlDbType.NVarChar, Entity.ID1);
                }
                CoreCols.SetValue("TienHang", Entity.drInfo, txtTienHang.NumValue);
                CoreCols.SetValue("TienThue", Entity.drInfo, txtTienThue.NumValue);
                CoreCols.SetValue("TienCKMaster", Entity.drInfo, txtTienCKMaster.NumValue);
                CoreCols.SetValue("TienCK", Entity.drInfo, txtTienCK.NumValue);
                CoreCols.SetValue("ChiPhi", Entity.drInfo, txtChiPhi.NumValue);
                CoreCols.SetValue("TongTien", Entity.drInfo, txtTongTien.NumValue);
            }
            else
            {
                TinhTongTien();
            }
        }

        /// <summary>
        /// Entering edit mode locks the document number and loads the sales-order quantity
        /// dictionaries that ValidateHdmDhb uses.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
            visibleNghiepVu();
            LoadDicDHB();
        }

        /// <summary>
        /// Gives each new grid row the header warehouse, this ID1, zero quantities and amounts and
        /// STTien false, then applies the header tax rate and discount percentage through
        /// BindCKVAT_AfterNewRow.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = cboMaKho.SelectedName;
                g[e.Row, "ID1"] = base.strID1;
                g[e.Row, "SoLuong"] = 0;
                g[e.Row, "ChiPhi"] = 0;
                g[e.Row, "DonGia"] = 0;
                g[e.Row, "STTien"] = false;
                g[e.Row, "ThanhTien"] = 0;
                PosUIHelper.BindCKVAT_AfterNewRow(g,
                    Fields.ToDouble(cboThueSuat.aaValueName),
                    txtCK.NumValue);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drawing is paused while the edit is processed. Editing the catch-weight quantity moves
        /// editing to DonGia, and lot/date handling runs for every column. Totals are recomputed in
        /// finally, so they refresh even when that handling throws.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;

                string colName = g.Cols[e.Col].Name;
                if (colName.Equals("SoLuongCW"))
                {
                    PosUIHelper.StartEditAfterGia(g, "DonGia");
                }

                LotDateHelper.AfterEditNhap(g, colName, false, true);
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Pressing Enter in the description starts editing the first non-fixed cell of the grid.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            this.g.StartEditing(this.g.Rows.Fixed, this.g.Cols.Fixed, '\0');
        }

        /// <summary>
        /// A new tax rate recomputes the VAT through CalculateTienVAT, then the totals.
        /// </summary>
        private void cboThueSuat_aaItemSelected(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, base.IsNewForm);
            this.TinhTongTien();
        }

        /// <summary>
        /// Clearing the supplier empties only address and phone; the other fields keep their
        /// values. Choosing a supplier fills address, phone, payment terms and currency, and sets
        /// the payment date to NgayLap plus DebtLimitDay; for example, NgayLap on the 1st with 30
        /// days gives the 31st.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            DataRow selectedRow = this.cboMaKH.SelectedRow;
            if (selectedRow == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                this.txtDiaChi.Text = Convert.ToString(selectedRow["DiaChi"]);
                this.txtDienThoai.Text = Convert.ToString(selectedRow["DienThoai"]);
                this.cboMaKHTT.SelectedValue = Fields.ToText(selectedRow["MaKHTT"]);
                this.cboMaTien.SelectedValue = Fields.ToText(selectedRow["MaTien"]);
                int num = Fields.ToInt(selectedRow["DebtLimitDay"]);
                // The payment date is set after the payment-terms combo is set, so if that combo's
                // change handler runs first and applies SoNgayTT, DebtLimitDay is the value that
                // remains.
                this.dtpNgayTT.Value = this.dtpNgayLap.Value.AddDays(num);
                string value = Fields.ToText(selectedRow["MaBG"]);
                // The first price list is selected when the supplier has none. A price list chosen
                // earlier is then replaced whenever the supplier has no MaBG.
                if (string.IsNullOrEmpty(value))
                {
                    cboMaBG.SelectFirstItem();
                }
                else
                {
                    cboMaBG.SelectedValue = value;
                }
            }
        }

        /// <summary>
        /// Replaces all item rows with the lines picked from purchase orders. The header is taken
        /// from the first selected order, and each line's quantity comes from SoLuongCG. Each line
        /// then takes the header warehouse, has its amount columns re-evaluated and adds an IDRefs
        /// entry of type DonHangMua.
        /// </summary>
        private void frmSearchDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            entity.ClearRows();
            if (ctx.rowsInfo.Count > 0)
            {
                DataRow info = ctx.rowsInfo[0];
                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, info);
                txtID1Ref.Text = ctx.ID1;
                txtID2Ref.Text = ctx.ID2;
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, info);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, info);
                cboThueSuat.SelectedValue = CoreCols.GetString("ThueSuat", info);
                txtCK.NumValue = CoreCols.GetDouble(Cols.CK, info);
            }
            List<string> columns = PrineVo.DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow row in ctx.rowsItem)
            {
                DataRow item = entity.dtItem.NewRow();
                PrineVo.DataUtil.CopyRow(row, item, columns);
                item["SoLuong"] = CoreCols.GetDouble("SoLuongCG", row);
                item["MaKho"] = cboMaKho.SelectedValue;
                item["TenKho"] = cboMaKho.SelectedName;
                PosUIHelper.SetDvt(row, item, "DVT");
                item["STTien"] = 0;
                item[Cols.ID1] = strID1;
                entity.dtItem.Rows.Add(item);
                // The amount columns are evaluated one by one in this order after the row is
                // added, so later formulas can read earlier results.
                g.Eval(item, "TienCK2");
                g.Eval(item, "TienCK");
                g.Eval(item, "TienVAT");
                g.Eval(item, "TienHang");
                g.Eval(item, "ThanhTien");
                entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, item),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, item),
                    FromLoai = VCTypes.DonHangMua,
                    GhiChu = PrineVo.DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft),
                });
            }
            FormatGrid();
            g.Redraw = true;
            this.TinhTongTien();
        }

        /// <summary>
        /// Opens a purchase-order search filtered by the current supplier. OnCanSelect accepts a
        /// selection only when its rows share exactly one non-empty MaKH: rows from suppliers A and
        /// B give a warning and are refused, and rows with no MaKH count for nothing, so an
        /// all-blank selection is refused without a message. The chosen lines are loaded on the UI
        /// thread through Invoke inside UIBlock.
        /// </summary>
        private void btnTimHD_Click(object sender, EventArgs e)
        {
            var rp = ReportDef.New("")
                .WithStore("S03S_GetList_DonDatHangMua")
                .WithGrid("S03F_BK_DonDatHang.g")
                .WithSystemParam(true, true, true, false)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboNhanVien("MaNV", "Nhân viên", "", true)
                .AddHidden("Type", SqlDbType.NVarChar, 0)
                .AddTextbox("MaHD", "Số đơn hàng", SqlDbType.NVarChar, "")
                .AddTextbox("TenHD", "Tên đơn hàng", SqlDbType.NVarChar, "")
                ;

            var frmPoup = new SearchChungTu(new SearchRequest
            {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = rp,
                GridDetailName = "S03F_DonDatHangMua.gSearch",
                OnSelected = (ctx) =>
                {
                    UIBlock.Block(this, () =>
                    {
                        this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                        {
                            frmSearchDDH_SelectItem(ctx);
                        });
                    });
                },
                OnCanSelect = selectedRows =>
                {
                    HashSet<string> maKHSet = new HashSet<string>();
                    foreach (DataRow row in selectedRows)
                    {
                        string maKH = CoreCols.GetString(Cols.MaKH, row);
                        if (!string.IsNullOrEmpty(maKH))
                            maKHSet.Add(maKH);
                    }

                    if (maKHSet.Count > 1)
                    {
                        Msg.Warning("Các phiếu đã chọn không cùng nhà cung cấp, vui lòng xem lại.\r\n");
                    }

                    return maKHSet.Count == 1;
                },
                SetParam = param =>
                {
                    param("MaKH", this.cboMaKH.SelectedValue);
                },
                GetDetail = (getParam, ID1) =>
                {
                    return Db.FetchTable("S03S_GetData_DonDatHangMua",
                        "@ID1", SqlDbType.NVarChar, ID1,
                        "@lang", SqlDbType.NVarChar, CurrentUser.Language);
                }
            });
            frmPoup.Owner = this;
            frmPoup.Show();
        }

        /// <summary>
        /// Fills the current grid row from the chosen item with its purchase price, sets its
        /// warehouse, moves editing to SoLuong, and shows stock for the item's Code. Stock is read
        /// in the row's own warehouse, or in the header warehouse when the row has none.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }

            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "DonGia");
            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
            string MaKho = (StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, dr));
            string code = CoreCols.GetString("Code", dr);
            if (!string.IsNullOrEmpty(code))
            {
                lblTonKho.ShowTonKho(code, MaKho);
            }
        }

        /// <summary>
        /// Computes the materials to issue from the item lines and opens the material issue slip
        /// dialog under this document number.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            DataTable dtNVL = PosKhos.TinhXuatNVL(base.Entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dtNVL).ShowDialog();
        }

        /// <summary>
        /// Validates lot/date input first, then checks the sales-order quantity limit for the
        /// edited column.
        /// </summary>
        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
            string colCheck = g.Cols[e.Col].Name;
            ValidateHdmDhb(colCheck);
        }

        /// <summary>
        /// Runs only with AP_HDMTuDHB on and for SoLuong on rows linked to a sales-order line
        /// (IDItemReft &gt; 0). It computes the purchased total as bought so far minus this row's
        /// saved quantity plus the new value. For example, with a limit of 10, 6 bought including
        /// this row's 4, and an edit to 7: 6 − 4 + 7 = 9, which passes; an edit to 9 gives 11 and
        /// is refused.
        /// </summary>
        void ValidateHdmDhb(string colName)
        {
            if (!PosThietLap.AP_HDMTuDHB)
            {
                return;
            }
            if (Cols.SoLuong.Equals(colName))
            {
                long idItemDHB = CoreCols.GetLong(Cols.IDItemReft, g);
                if (idItemDHB > 0)
                {
                    DicDHBTong.TryGetValue(idItemDHB, out double slDonBan);

                    string ID1RefDHB = CoreCols.GetString(Cols.ID1Ref, g);
                    DicDHBConLai.TryGetValue(ID1RefDHB + "_" + idItemDHB, out double slPhieuBanConLai);
                    // A limit of zero or less, including a line missing from DicDHBTong, refuses
                    // every edit on that row.
                    if (slDonBan <= 0)
                    {
                        Msg.Warning($"Không được mua vượt so với đơn bán:\r\n    Số lượng đã mua [{slPhieuBanConLai}], số lượng đơn bán [{slDonBan}]");
                        // The edit is ended through FinishEditing with true after the warning, so
                        // the typed quantity is not kept.
                        g.FinishEditing(true);
                        return;
                    }

                    double slEdit = Fields.ToDouble(g.Editor.Text);
                    DicDHBDaXuat.TryGetValue(CoreCols.GetLong(Cols.ID, g), out double slDaXuat);

                    double slNeedCheck = slPhieuBanConLai - slDaXuat + slEdit;

                    if (slNeedCheck > slDonBan)
                    {
                        Msg.Warning($"Không được mua vượt so với đơn bán:\r\n    Số lượng đơn mua [{slNeedCheck}], số lượng đơn bán [{slDonBan}]");
                        g.FinishEditing(true);
                        return;
                    }
                }
            }
        }

        private void g_RowColChange(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Exports the header with day/month/year parts and TongTien written in words.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable dt = ExportTableBuilder.WithInfo(Entity.dtInfo)
                .WithNgayThangNam(0, false)
                .WithTienBangChu(0, "TongTien")
                .Build();
            ShowExport(dt);
        }

        /// <summary>
        /// Adds several chosen purchase items at once with the header warehouse, tax rate and
        /// discount, then recomputes totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, Entity.dtItem, rows, strID1,
                    cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue);
                TinhTongTien();
            });
        }

        /// <summary>
        /// True when either item discount column is shown, which FormatGrid turns off when
        /// purchase-invoice discount is disabled.
        /// </summary>
        private bool HasCK => g.Column("CK").IsVisible || g.Column("TienCK").IsVisible;

        /// <summary>
        /// The shared CalculateTienCK gets true from this percentage handler and false from the
        /// amount handler below, so it knows which of the two fields was typed.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            this.TinhTongTien();
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            this.TinhTongTien();
        }

        /// <summary>
        /// Header totals come only from grid subtotals. Total discount is item TienCK plus master
        /// TienCK2, and the amount due is ThanhTien plus ChiPhi. For example, ThanhTien 1,100,000
        /// with ChiPhi 50,000 gives 1,150,000, and item discount 20,000 with master 30,000 gives
        /// TienCK 50,000.
        /// </summary>
        protected override void TinhTongTien()
        {
            double curTongTienHang = g.GetSubTotal("TienHang");   // giá trị gốc (mua)
            double curThanhTien = g.GetSubTotal("ThanhTien");     // cột thành tiền tổng hợp
            double curTongThueHoaDon = g.GetSubTotal("TienVAT");  // thuế trong item
            double curTongTienCKItem = g.GetSubTotal("TienCK");  // chiết khấu item
            double curTongTienCKMaster = g.GetSubTotal("TienCK2");   // chiết khấu master
            double curTienHang = curTongTienHang;
            double curTienThueHoaDon = curTongThueHoaDon;
            double curTienCKMaster = curTongTienCKMaster;
            double curTienCK = curTongTienCKItem + curTongTienCKMaster;
            txtTienHang.NumValue = curTienHang;
            txtTienThue.NumValue = curTienThueHoaDon;
            txtTienCKMaster.NumValue = curTienCKMaster;
            txtTienCK.NumValue = curTienCK;
            double curTienChiPhi = g.GetSubTotal("ChiPhi");
            txtChiPhi.NumValue = curTienChiPhi;
            double rowTongTien = curThanhTien + curTienChiPhi;
            txtTongTien.NumValue = rowTongTien;

        }

        /// <summary>
        /// Changing payment terms sets the payment date to NgayLap plus SoNgayTT days; nothing
        /// changes when no row is selected.
        /// </summary>
        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            DataRow dr = cboMaKHTT.SelectedRow;
            if (dr != null)
            {
                int ngayTT = Fields.ToInt(CoreCols.GetString("SoNgayTT", dr));
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(ngayTT);
            }
        }

        /// <summary>
        /// Skips an empty warehouse while BtnF4Enabled is true, and skips when there is no header
        /// row or the choice equals the warehouse stored in dtInfo. Otherwise ProcessChangeKho
        /// applies the change to the grid.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if ((cboMaKho.IsEmpty && this.BtnF4Enabled) || base.Entity.dtInfo == null || base.Entity.dtInfo.Rows.Count == 0)
            {
                return;
            }
            string MaKhoMaster = CoreCols.GetString("MaKho", base.Entity.dtInfo.Rows[0]);
            if (CoreCols.Is(MaKhoMaster, cboMaKho.SelectedValue))
            {
                return;
            }

            PosKhos.ProcessChangeKho(cboMaKho, g, this.IsNewForm);

        }

        /// <summary>
        /// Generates container codes for the grid table using the selected price list, with drawing
        /// paused and restored in finally.
        /// </summary>
        private void BtnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                PosVoChai.ProcessMaVo(g.Table, this.cboMaBG.SelectedValue);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// NgayHoaDon and NgayTT both take NgayLap, so any days offset added earlier to the payment
        /// date is dropped.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            dtpNgayHoaDon.Value = dtpNgayLap.Value;
            dtpNgayTT.Value = dtpNgayLap.Value;
        }

        private void g_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Needs access to the payment voucher form, then opens it pre-filled from this supplier,
        /// document number and ID1.
        /// </summary>
        private void btnTaoPhieuChi_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuChiTien_CCN"))
            {
                Msg.AccessDenied();
                return;
            }
            string maKH = cboMaKH.SelectedValue;
            string ID2 = txtID2.Text;
            var f = S05F_PhieuChiTien_CCN.FromHDMua(maKH, ID2, Entity.ID1);
            MainUI.OpenForm(f, false);
        }

        /// <summary>
        /// Opens a sales-order search filtered by the current supplier. Any selection is accepted.
        /// For each order, the detail query returns only lines with quantity still left to purchase
        /// (SoLuongHDMCL &gt; 0), together with the ID1Ref, ID2Ref and IDItemReft back-references.
        /// </summary>
        private void btnTimDHB_Click(object sender, EventArgs e)
        {
            var rp = ReportDef.New("")
                .WithStore("S04S_GetList_DDHBan")
                .WithGrid("S04F_BK_DonDatHang.g")
                .WithSystemParam(true, true, true, false)
                .AddHidden("MaKH", SqlDbType.NVarChar, "")
                .ComboNVLapPhieu("NVLapPhieu", "N.Viên lập phiếu", "", true)
                .ComboNVKD("NVKD", "N.Viên kinh doanh", "", true)
                .AddHidden("Type", SqlDbType.Int, 4)
                .ComboMaHang("MaHang", "Mã hàng", "", true)
                ;
            string sqlDetail = @";WITH dhm AS (
SELECT * FROM [dbo].[S04F_SL_DonHangBan]('','', @ID1)
)
  SELECT SoLuongCL=SoLuongHDMCL
 , dhm.SoLuongCW, dhm.SoLuongM2,  dhm.TenHD, dhm.SoLuongHDM, dhm.SoLuongCWHDM, dhm.SoLuongHDMCL, dhm.SoLuongCWHDMCL
 , itm.MaHang, itm.SoLuong, itm.GhiChu, itm.MaBienThe, itm.MaDVT, itm.MaDVTCW, itm.SoLuongCW, itm.HSQDCW, itm.DoDai, itm.DoRong, itm.SoLuongM2,itm.CongThuc
 , itm.TenHang2, itm.TenQuyCach
 ,TenHang=itm.TenHang2,dvt.TenDVT,DVT=itm.MaDVT,ID1Ref=dhm.ID1,ID2Ref=dhm.ID2,IDItemReft=itm.ID
 FROM dhm
 INNER JOIN S04T_DonDatHangBan_Item itm ON dhm.ID = itm.ID
 LEFT JOIN S00T_DonViTinh dvt ON itm.MaDVT=dvt.MaDVT
 WHERE dhm.SoLuongHDMCL > 0";

            var frmPoup = new SearchChungTu(new SearchRequest()
            {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = rp,
                GridDetailName = "S04F_DonDatHangBan.gSearch",
                OnSelected = (ctx) =>
                {
                    UIBlock.Block(this, () =>
                    {
                        this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                        {
                            frmDDH_SelectItem(ctx);
                        });
                    });
                },
                OnCanSelect = selectedRows =>
                {
                    return true;
                },
                SetParam = param =>
                {
                    param("MaKH", this.cboMaKH.SelectedValue);
                },
                GetDetail = (getParam, ID1) =>
                {
                    return Db.FetchTable(sqlDetail, "@ID1", SqlDbType.NVarChar, ID1);
                }
            });

            frmPoup.Owner = this;
            frmPoup.Show();
        }

        /// <summary>
        /// Replaces all item rows with the chosen sales-order lines. Each row gets the remaining
        /// quantity, MaHang set from MaBienThe, a unit price from the barcode lookup's GiaBanSi (0
        /// when not found), and the header warehouse. Its remaining quantity is also stored in
        /// DicDHBTong as the purchase limit.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            entity.ClearRows();
            List<DataRow> listInfo = ctx.rowsInfo;
            if (listInfo.Count > 0)
            {
                DataRow info = listInfo[0];
                txtID1Ref.Text = ctx.ID1;
                txtID2Ref.Text = ctx.ID2;
                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, info);
                txtCK.NumValue = CoreCols.GetDouble(Cols.CK, info);
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, info);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, info);
                cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, info);
                txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, info);
            }
            List<string> cols = PrineVo.DataUtil.GetColumns(ctx.dtItem, "ID");
            var maKho = cboMaKho.SelectedValue;
            var tenKho = cboMaKho.SelectedName;
            foreach (DataRow row in ctx.rowsItem)
            {
                DataRow item = entity.dtItem.NewRow();
                PrineVo.DataUtil.CopyRow(row, item, cols);

                var slCL = CoreCols.GetDouble("SoLuongHDMCL", row);
                item["SoLuong"] = slCL;
                item["MaDVT"] = CoreCols.GetString("DVT", row);
                item["Field4"] = CoreCols.GetString("TenHD", row);

                double priceBuyFromBarcode = 0;
                var barcodeId = CoreCols.GetString("MaBienThe", row);
                CoreCols.SetValue(Cols.MaHang, item, barcodeId);
                var buyItem = FindBarcodeRow(barcodeId);
                if (buyItem != null)
                {
                    priceBuyFromBarcode = CoreCols.GetDouble("GiaBanSi", buyItem);
                }
                item["DonGia"] = priceBuyFromBarcode;

                entity.dtItem.Rows.Add(item);
                item["STTien"] = 0;
                DicDHBTong[CoreCols.GetLong(Cols.IDItemReft, row)] = slCL;
                CoreCols.SetValue(Cols.MaKho, item, maKho);
                CoreCols.SetValue(Cols.TenKho, item, tenKho);
                // Amount columns are evaluated after the warehouse is set, in this order, so later
                // formulas can read earlier results.
                g.Eval(item, Cols.TienHang);
                g.Eval(item, Cols.TienCK2);
                g.Eval(item, Cols.TienCK);
                g.Eval(item, Cols.TienVAT);
                g.Eval(item, Cols.ThanhTien);
                entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, item),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, item),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = PrineVo.DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft),
                });
            }

            FormatGrid();
            g.Redraw = true;
            this.TinhTongTien();
        }

        /// <summary>
        /// Returns the first matching row from the barcode lookup, or null for an empty code or no
        /// match.
        /// </summary>
        private DataRow FindBarcodeRow(string maHang)
        {
            if (string.IsNullOrEmpty(maHang))
            {
                return null;
            }

            DataTable dt = cboBarcode.FindByValue(maHang);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// Fills the three DicDHB dictionaries for the sales orders referenced by the current
        /// items; nothing is loaded when no item has ID1Ref. The first query gives each sales-order
        /// line's ordered quantity and the sum already purchased against it. The second gives each
        /// linked purchase item's saved quantity. Entries are overwritten by key and never cleared,
        /// so a key from an earlier load stays.
        /// </summary>
        private void LoadDicDHB()
        {
            string listID1DHB = PrineVo.DataUtil.GetValueList(Entity.dtItem, Cols.ID1Ref);
            if (string.IsNullOrEmpty(listID1DHB))
            {
                return;
            }
            string sql = @"
 SELECT ID1Ref=dhb.ID1,dhb.ID,dhb.SoLuong,isnull(sum(hdm.SoLuong),0) AS SoLuongDG
 FROM S04T_DonDatHangBan_Item dhb
 LEFT JOIN S03T_HoaDonMua_ITEM hdm ON dhb.ID1 = hdm.ID1Ref  AND dhb.ID =hdm.IDItemReft
 WHERE dhb.ID1 in (" + listID1DHB + @")
 GROUP BY dhb.ID1,dhb.ID, dhb.SoLuong";

            var list = Db.Query<DhbSoLuongItem>(sql);
            foreach (var item in list)
            {
                if (item.ID.HasValue)
                {
                    DicDHBTong[item.ID.Value] = item.SoLuong ?? 0;
                }

                // The key joins order ID1 and line ID with "_", the same form ValidateHdmDhb
                // builds from the grid's ID1Ref and IDItemReft.
                var key = item.ID1Ref + "_" + item.ID;
                DicDHBConLai[key] = item.SoLuongDG ?? 0;
            }

            string sql2 = @"SELECT ID,SoLuong
 FROM S03T_HoaDonMua_ITEM
 WHERE ID1Ref in (" + listID1DHB + ") and ID is not null";

            var list2 = Db.Query<DhbSoLuongItem>(sql2);
            foreach (var item in list2)
            {
                // The query excludes null IDs, so ID.Value is always present here.
                DicDHBDaXuat[item.ID.Value] = item.SoLuong ?? 0;
            }
        }

        private void cboID1Reft_aaItemChanged(object sender, EventArgs e)
        {

        }
    }
}
