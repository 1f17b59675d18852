/*
 * Records goods a customer returns against earlier wholesale sales invoices, as one header row
 * plus detail lines in grid g. Lines come from three places: a caller passing invoice key lists to
 * FromHDS, the search popup opened by btnTimHD_Click and handled in frmDDH_SelectItem, or manual
 * entry in the grid. Each path ends in FormatGrid and TinhTongTien, which sums grid columns into
 * the footer boxes. TinhTongTien runs again after edits, tax and discount changes, and when an
 * existing voucher loads; on load, stored totals that differ from the grid are written back.
 * Saving goes BeforeSave (lock and validation), then Save (GetDataForSave, then INFO and ITEM
 * writes), then AfterSave, which recalculates the receivable of each referenced invoice.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.ARVM;
using EvteRo.Invoices;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using EvteRo.VM;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    /// <summary>
    /// Header controls come from the Field* attributes on the properties below, placed into the
    /// four panels listed by GetPanels; the grid g and footer boxes are laid out in
    /// InitializeComponent.
    /// </summary>
    [MenuForm("lblS204_PhieuTraHangKH")]
    public class S04F_PhieuTraHangKH : SydaraFormChungTu
    {
        /// <summary>
        /// VIP card table loaded once in Setupform and searched by MaThe in txtMaTheVip1_Validated,
        /// so card changes made later are not seen until setup runs again.
        /// </summary>
        DataTable dtDSTheVip;
        /// <summary>
        /// Invoked with this form as the last step of NewMode, so anything the handler fills, for
        /// example through FromHDS, overrides the defaults set just before it.
        /// </summary>
        public Action<S04F_PhieuTraHangKH> OnLoadHDS;

        private System.ComponentModel.IContainer components = null;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtTongTien;
        /// <summary>
        /// Hidden panel shown and hidden by btnTheVip_Click; it holds the card-lookup controls
        /// declared after it, which only display card data and are not part of the saved voucher.
        /// </summary>
        private System.Windows.Forms.Panel panTheVip;
        private SydaraNumber txtDiemTichLuy;
        private SydaraTextBox txtDienThoai1;
        private AdaAutoCompleteTextBox txtMaTheVip1;
        private AdaCheckBox chkSuDung;
        private SydaraNumber txtMucChietKhau;
        private DateEditor dtpNgayHetHan;
        private DateEditor dtpNgayPhatHanh;
        private SydaraTextBox txtDiaChi1;
        private SydaraTextBox txtTenKH1;
        /// <summary>
        /// Receives the code of the card picked in txtMaTheVip1; dtDSTheVip is filtered by this
        /// text.
        /// </summary>
        private SydaraNumber txtMaTheVip;
        private System.Windows.Forms.Label Label21;
        /// <summary>
        /// Footer total of both discount columns, computed in TinhTongTien as TienCK plus TienCK2.
        /// </summary>
        private SydaraNumber txtTienCK;

        // Master fields via attributes
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Double)]
        public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Single)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("GhiChu", Label = "Ghi chú", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateEditor dtpNgayLap { get; set; }

        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.Single)]
        public SydaraNumber txtCK { get; set; }

        /// <summary>
        /// Amount partner of % CK; Setupform sets its label width to 0 so it reads as part of the %
        /// CK row, and TinhTongTien overwrites it only when the grid has a TienCK2 total.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.Single)]
        public SydaraNumber txtTienCKMaster { get; set; }

        [FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth.Single)]
        public SydaraComboBox cboThueSuat { get; set; }

        /// <summary>
        /// Filled by PosUIHelper.CalculateTienVAT and TinhTongTien rather than by typing.
        /// </summary>
        [FieldTRight("TienThue", Label = "", Width = FieldWidth.Single, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }

        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)]
        public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("SoHoaDon", Label = "Số H.Đơn", Width = FieldWidth.Double)]
        public TextEditor txtSoHoaDon { get; set; }

        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth.Double)]
        public TextEditor txtSoSeri { get; set; }

        [FieldBLeft("NgayHoaDon", Label = "Ngày H.Đơn", Width = FieldWidth.Double)]
        public DateEditor dtpNgayHoaDon { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Double)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Double)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Double)]
        public TextEditor txtField3 { get; set; }

        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.Double)]
        public TextEditor txtField4 { get; set; }

        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.Double)]
        public TextEditor txtField5 { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public DateEditor dtpNgayHT { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Double)]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRight("MaNVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNVKD { get; set; }

        /// <summary>
        /// ID1Ref and ID2Ref link the voucher to a source invoice; PopulateHDS writes them into the
        /// header row and frmDDH_SelectItem fills the text boxes.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Label = "ID1Reft", Width = FieldWidth.Double)]
        public TextEditor txtID1Ref { get; set; }

        [FieldBRightReadOnly("ID2Ref", Label = "ID2Reft", Width = FieldWidth.Double)]
        public TextEditor txtID2Ref { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)]
        public TextEditor txtMaCNBP { get; set; }

        /// <summary>
        /// SetEnableControl disables this box whatever mode the form is in, so it only shows the
        /// locked state.
        /// </summary>
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Double)]
        public AdaCheckBox chkKhoaSo { get; set; }

        /// <summary>
        /// All four categories are returned so each group of Field* attributes has a panel to go
        /// into.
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

        public S04F_PhieuTraHangKH() : this("", false) { }
        /// <summary>
        /// ID1 identifies the voucher to open (empty for a new one) and copy is handed on to
        /// TraHangKhEntity together with it.
        /// </summary>
        public S04F_PhieuTraHangKH(string ID1 = "", bool copy = false)
        {
            InitializeComponent();
            base.entity = new TraHangKhEntity(ID1, copy);
        }
        #region Optional overrides

        /// <summary>
        /// Public entry point for filling the voucher from sales invoices; all three arguments are
        /// ';'-separated lists handed unchanged to PopulateHDS.
        /// </summary>
        public void FromHDS(string id1List, string id2List, string idList)
        {
            PopulateHDS(id1List, id2List, idList);
        }

        /// <summary>
		/// Đưa dữ liệu từ danh sách hóa đơn bán vào làm phận Field/Grid header của tờ khai
		/// </summary>
		private void PopulateHDS(string id1List, string id2List, string idList)
        {
            try
            {
                // IDRefs is cleared first so a repeated call replaces the links instead of adding
                // to them. One IDRefItem is made per entry of id1List, paired by position with
                // id2List, so id2List needs at least as many entries: "A;B" with "HD1;HD2" gives
                // (A,HD1) and (B,HD2), and each item carries the whole idList as GhiChu.
                this.Entity.IDRefs.Clear();
                var arrStr = id1List.StringtoArray(";");
                var arrStr2 = id2List.StringtoArray(";");
                for (var i = 0; i < arrStr.Length; i++)
                {
                    this.Entity.IDRefs.Add(new IDRefItem()
                    {
                        FromID1 = arrStr[i],
                        FromID2 = arrStr2[i],
                        FromLoai = VCTypes.HoaDonSi,
                        GhiChu = idList
                    });
                }
                // Redraw is turned off here and turned back on in the finally block; FormatGrid
                // and TinhTongTien in the finally block still run even if a query throws.
                g.Redraw = false;
                // Header rows for every invoice whose ID1 appears in the list, split on ';' by
                // S00F_XuLyCatChuoi.
                var dsHoaDonInfo = Db.QueryReturnTable(@"SELECT * FROM dbo.S04T_HOADONBAN_INFO WHERE ID1 IN (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@ID1List,';'))",
                    "@ID1List", SqlDbType.NVarChar, id1List);
                // Lines are picked by item ID from idList, not by invoice, so only the chosen
                // lines are returned. The LEFT JOIN keeps lines whose unit is missing, and the
                // ID1HD, IDHD and ID2HD aliases keep the source keys because ID, ID1 and ID2 are
                // dropped before copying.
                var dsHoaDonItem = Db.QueryReturnTable(
                    @"SELECT a.*,b.TenDVT , a.ID1 as ID1HD, a.ID as IDHD,inf.ID2 as ID2HD
                    FROM S04T_HOADONBAN_INFO inf inner join dbo.S04T_HOADONBAN_ITEM a on (inf.ID1 = a.ID1)
                    LEFT JOIN dbo.S00T_DonViTinh b ON a.MaDVT = b.MaDVT  
                    WHERE ID IN (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@IDList,';'))",
                    "@IDList", SqlDbType.NVarChar, idList);

                // Only the first returned invoice fills the header; with several invoices the
                // others' customer, address or warehouse are ignored, and with none the header is
                // left as it was while lines are still added.
                if (dsHoaDonInfo.Rows.Count > 0)
                {
                    var row = dsHoaDonInfo.Rows[0];
                    cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, row);
                    txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, row);
                    txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, row);
                    txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, row);
                    cboMaBG.SelectedValue = CoreCols.GetString(Cols.MaBG, row);
                    cboMaKho.SelectedValue = CoreCols.GetString(Cols.MaKho, row);
                    txtSoHoaDon.Text = CoreCols.GetString("SoHoaDon", row);
                    txtSoSeri.Text = CoreCols.GetString("SoSeri", row);
                    dtpNgayHoaDon.Value = CoreCols.GetDateTime("NgayHoaDon", row);

                    // The first invoice's keys also go into the first dtInfo row, tying the header
                    // to that invoice.
                    CoreCols.SetValue(Cols.ID1Ref, this.Entity.dtInfo.Rows[0], CoreCols.GetString(Cols.ID1, row));
                    CoreCols.SetValue(Cols.ID2Ref, this.Entity.dtInfo.Rows[0], CoreCols.GetString(Cols.ID2, row));

                }
                // The invoice's own ID, ID1 and ID2 are left out of the copy so new lines do not
                // carry them; the line ID1 is set to this voucher in g_AfterAddRow and
                // GetDataForSave.
                var columns = dsHoaDonItem.GetColumns();
                columns.Remove(Cols.ID);
                columns.Remove(Cols.ID1);
                columns.Remove(Cols.ID2);
                var cselectionTables = columns;
                var tbDetail = g.Table;
                foreach (DataRow drHoaDon in dsHoaDonItem.Rows)
                {
                    // Each selected invoice line becomes a new row in the grid's table. TenKho
                    // comes from the warehouse just set from the first invoice, DVT from the
                    // joined unit name, TenHang from TenHang2, and the source keys go to MaHDBan,
                    // ID1Ref, ID2Ref and IDItemReft.
                    var row = tbDetail.NewRow();
                    //Copy dữ liệu dòng cũ sang dòng mới
                    DataUtil.CopyRow(drHoaDon, row, cselectionTables);
                    // Bổ sung dữ liệu
                    row["TenKho"] = cboMaKho.SelectedName;
                    row[Cols.DVT] = CoreCols.GetString(Cols.TenDVT, drHoaDon);
                    row[Cols.TenHang] = CoreCols.GetString(Cols.TenHang2, drHoaDon);
                    row["MaHDBan"] = CoreCols.GetString("ID1HD", drHoaDon);
                    row[Cols.ID1Ref] = CoreCols.GetString("ID1HD", drHoaDon);
                    row[Cols.ID2Ref] = CoreCols.GetString("ID2HD", drHoaDon);
                    row[Cols.IDItemReft] = CoreCols.GetString("IDHD", drHoaDon);
                    tbDetail.Rows.Add(row);
                }
            }
            finally
            {
                FormatGrid();
                TinhTongTien();
                g.Redraw = true;
            }

        }
        /// <summary>
        /// The invoice-search button is always added; the VIP card button only when
        /// PosThietLap.QuanLyTheVip is on.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var result = base.GetToolbarButtons();
            result.Add(ButtonEvent.WithClick("btnTimHD", "Tìm chứng từ", this.btnTimHD_Click));
            if (PosThietLap.QuanLyTheVip)
                result.Add(ButtonEvent.WithClick("btnTheVip", "Thẻ VIP", this.btnTheVip_Click));
            return result;
        }



        /// <summary>
        /// A voucher that CheckKhoaSo reports as locked cannot enter edit mode; otherwise the base
        /// class decides.
        /// </summary>
        protected override bool PreEdit()
        {
            if (((FormEntity)entity).CheckKhoaSo())
                return false;
            return base.PreEdit();
        }

        /// <summary>
        /// The lock is checked here only for new vouchers, since existing ones are already stopped
        /// in PreEdit. PosBanHangs.CheckBeforeSave then checks code, customer, warehouse, lines,
        /// date and price list for the KHTraHang type; any non-empty message is shown and the save
        /// is cancelled.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && ((FormEntity)entity).CheckKhoaSo())
                return false;

            string error = PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho,
                this.Entity.dtItem, dtpNgayHT, cboMaBG, VCTypes.KHTraHang);

            if (!string.IsNullOrEmpty(error))
            {
                Msg.Warning(error);
                return false;
            }

            return base.BeforeSave();
        }
        /// <summary>
        /// GetDataForSave must run first so header defaults and line keys are in place; the header
        /// and lines are then written through the same DbExecutor, using select statements on the
        /// _INFO and _ITEM tables as the UpdateTable templates.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            this.GetDataForSave();
            db.UpdateTable("select * from S04T_PhieuTraHangKH_INFO", this.dtInfo);
            db.UpdateTable("Select * from S04T_PhieuTraHangKH_ITEM", this.dtItem);

        }
        /// <summary>
        /// For every line, recalculates the receivable of its source invoice, keyed by ID1Ref or,
        /// when that is empty, MaHDBan. An invoice with several lines is recalculated once per
        /// line, and a line with neither key passes an empty string.
        /// </summary>
        protected override void AfterSave()
        {
            foreach (DataRow item in dtItem.Rows)
            {
                var idKey = CoreCols.GetString(Cols.ID1Ref, item);
                if (idKey.IsNullOrEmpty())
                    idKey = CoreCols.GetString("MaHDBan", item);


                PosBanHangs.UpdateCongNoPhaiThu_HDS(idKey);

            }
        }

        /// <summary>
        /// Header: Huy is cleared, MaTien falls back to ThamSoHeThong.DongTienNguyenTe when no
        /// currency is chosen, and TyGia is the currency combo's name when multi-currency is on,
        /// otherwise "1".
        /// </summary>
        private void GetDataForSave()
        {
            this.dtInfo.Rows[0]["Huy"] = 0;
            if (cboMaTien.IsEmpty)
                this.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            this.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            string khoItems = cboMaKho.SelectedValue;

            // Only rows that pass CanAccess get the voucher ID1 and Huy 0. A line with no
            // warehouse takes the header warehouse: with header K01, a blank line becomes K01,
            // while a line already on K02 keeps K02.
            foreach (DataRow row in this.dtItem.Rows)
            {
                if (row.CanAccess())
                {
                    row[Cols.ID1] = this.Entity.ID1;
                    row["Huy"] = 0;
                    if (string.IsNullOrEmpty(Fields.ToText(row[Cols.MaKho], "")))
                        row[Cols.MaKho] = khoItems;
                }
            }

            // With AR_ApGiaVonTamTinh on, the GiaVon column is filled with provisional cost as of
            // the creation date before the lines are written.
            if (PosThietLap.AR_ApGiaVonTamTinh)
            {
                g.BindGiaVonTamTinh(this.dtpNgayLap.Value, "GiaVon", true);
            }
        }
        /// <summary>
        /// Delete is refused on a locked voucher; DeleteTraHangKH receives DoClose as its callback,
        /// and totals are recomputed afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (((FormEntity)this.entity).CheckKhoaSo())
                return;
            PosBanHangs.DeleteTraHangKH(this.Entity.ID1, this.Entity.ID2, this.DoClose);
            TinhTongTien();
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        /// <summary>
        /// Clearing the customer blanks address and phone but leaves currency and price list.
        /// Choosing one copies its address, phone and currency; the price list changes only when
        /// the customer has one, so a customer without a price list keeps the current one.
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
                txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                cboMaTien.SelectedValue = Fields.ToText(dr["MaTien"], "");
                var maBangGia = CoreCols.GetString(Cols.MaBG, dr);
                if (!string.IsNullOrEmpty(maBangGia))
                {
                    cboMaBG.SelectedValue = maBangGia;
                }
            }
        }
        /// <summary>
        /// Also wired to txtTienHang.Validated in InitializeComponent; both only recompute totals.
        /// </summary>
        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// PosUIHelper.CalculateTienCK works from the % in txtCK, the goods total and the grid, and
        /// is told whether the form is in view mode; the totals are then refreshed.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }
        /// <summary>
        /// Toggles the card panel, keeps it on top of the grid, and moves focus to the card search
        /// box when shown or to the customer when hidden.
        /// </summary>
        private void btnTheVip_Click(object sender, EventArgs e)
        {
            panTheVip.Visible = !panTheVip.Visible;
            panTheVip.BringToFront();
            if (panTheVip.Visible)
            {
                txtMaTheVip1.Focus();
            }
            else
            {
                if (panTheVip.Visible) return;
                cboMaKH.Focus();
            }
        }
        #endregion
        #region Overrides


        /// <summary>
        /// Loads the lookups and VIP card data, wires the header events, and registers the grid
        /// column editors; the grid's own events are wired in InitializeComponent.
        /// </summary>
        protected override void Setupform()
        {

            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);

            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, VCTypes.KHTraHang);
            this.txtMaTheVip1.aaLoadData = PosBanHangs.GetInfoTheVip();

            dtDSTheVip = PosBanHangs.LayThongTin_TheVip();

            // Event wiring
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            this.dtpNgayLap.Validated += new System.EventHandler(this.dtpNgayLap_Validated);
            this.cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged_1;
            this.txtCK.Validated += this.txtCK_Validated;
            this.txtTienThue.Validated += this.txtTienThue_Validated;
            // A label width of 0 shows only the value, placing these boxes as amount columns
            // beside % CK and Thuế suất.
            this.txtTienCKMaster.aaLabelWidth = 0;
            this.txtTienThue.aaLabelWidth = 0;

            // Product variant column uses the sales-item lookup; a picked item goes to
            // sfBarcode_aaItemSelected.
            g.RegisterComboEditor(
                Cols.MaBienThe,
                "LookupGridHangHoaBan", null,
                sfBarcode_aaItemSelected, null
                );
            LookupKho.ComboGrid_MaKho(g);

            // Per-line invoice combo listing the current customer's wholesale invoices from
            // S00S_GetCodeName_HDSi. A null row is inserted so a line can be unlinked: choosing an
            // invoice writes its ID1 into ID1Ref and MaHDBan and its Code into ID2Ref, while
            // choosing nothing sets all three to DBNull.
            g.RegisterComboGrid(Cols.ID2Ref, cbo =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.WithComboKey("cboHDSi");
                    cbo.AddStore("S00S_GetCodeName_HDSi");
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
                },
                null, dr =>
                {
                    if (dr != null)
                    {
                        g.EditorText = Convert.ToString(dr["Code"]);
                        g[g.Row, Cols.ID1Ref] = dr["ID1"];
                        g[g.Row, "MaHDBan"] = dr["ID1"];
                        g[g.Row, Cols.ID2Ref] = dr["Code"];
                    }
                    else
                    {
                        g.EditorText = "";
                        g[g.Row, Cols.ID1Ref] = DBNull.Value;
                        g[g.Row, "MaHDBan"] = DBNull.Value;
                        g[g.Row, Cols.ID2Ref] = DBNull.Value;
                    }
                }
                );

            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            // Price-history lookup for the current customer; the existing OnSelectedItem is kept
            // and called first, then totals are recomputed so the footer reflects the picked
            // price.
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", cbo =>
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
                var selectPrice = cbo.OnSelectedItem;
                cbo.OnSelectedItem = dr =>
                {
                    selectPrice?.Invoke(dr);
                    TinhTongTien();
                };
            });
            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGiaKhongApLaiGiaVon");


        }

        /// <summary>
        /// IsEnable is not read: these computed and reference fields are made read-only and the
        /// lock box disabled in every mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (cboMaNVLap != null) cboMaNVLap.AllowEdit = false;
            if (txtTongTien != null) txtTongTien.AllowEdit = false;
            if (txtTienThue != null) txtTienThue.AllowEdit = false;
            if (txtTienHang != null) txtTienHang.AllowEdit = false;
            if (txtTienCK != null) txtTienCK.AllowEdit = false;
            if (txtID1Ref != null) txtID1Ref.AllowEdit = false;
            if (txtID2Ref != null) txtID2Ref.AllowEdit = false;
            if (chkKhoaSo != null) chkKhoaSo.Enabled = false;
        }
        /// <summary>
        /// Grid layout comes from the stored definition "S04F_PhieuTraHangKH.g"; the footer boxes,
        /// including the % box, get the money format.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S04F_PhieuTraHangKH.g", 0);
            SydaraNumber.SetFormatThanhTien(new[] { txtTienHang, txtTienThue, txtTongTien, txtTienCK, txtCK });
        }
        /// <summary>
        /// Footer values are column sums of the grid. Lines with TienCK 10,000 and 5,000 and
        /// TienCK2 2,000 show 17,000 as total discount and set TienCKMaster to 2,000; when TienCK2
        /// sums to 0, TienCKMaster keeps whatever it held, such as an amount from txtCK_Validated.
        /// </summary>
        protected override void TinhTongTien()
        {
            var tienHang = g.GetSubTotal(Cols.TienHang);
            var tienTT = g.GetSubTotal(Cols.ThanhTien);
            var tienCK = g.GetSubTotal(Cols.TienCK);
            var tienCK2 = g.GetSubTotal(Cols.TienCK2);
            var tienVat = g.GetSubTotal(Cols.TienVAT);
            txtTienHang.NumValue = tienHang;
            txtTongTien.NumValue = tienTT;
            txtTienThue.NumValue = tienVat;
            txtTienCK.NumValue = tienCK + tienCK2;
            if (tienCK2 > 0)
                txtTienCKMaster.NumValue = tienCK2;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Works on copies of the header and line tables, so the added name columns never reach the
        /// entity. Names come from the combo display values, the header must have a row, and the
        /// report is chosen by this form's Name.
        /// </summary>
        private void PrintBC()
        {
            DataSet dsPrint = new DataSet();
            DataTable master = this.Entity.dtInfo.Copy();
            master.TableName = "dtInfo";
            DataTable detail = this.Entity.dtItem.Copy();
            detail.TableName = "dtItem";
            master.AddColumn("TenKH");
            master.AddColumn("TenNVLap");
            master.AddColumn("TenNVKD");
            var dr = master.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dr["TenNVKD"] = cboMaNVKD.aaValueName;
            dsPrint.Tables.Add(master);
            dsPrint.Tables.Add(detail);

            frmReport.ShowReport(this, dsPrint, this.Name);
        }
        #endregion

        #region Evenment Handlers


        /// <summary>
        /// New lines start with zero quantity, price, amount and discount, all flags false, this
        /// voucher's ID1, and the header warehouse. BindCKVAT_AfterNewRow then gets the tax rate
        /// parsed from the ThueSuat display name (0 if not numeric) and the master discount %.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaBan"] = 0;
            g[e.Row, "KhuyenMai"] = false;
            g[e.Row, "STTien"] = false;
            g[e.Row, "KhongApLaiGiaVon"] = false;
            g[e.Row, Cols.ThanhTien] = 0;
            g[e.Row, Cols.CK] = 0;
            g[e.Row, Cols.TienCK] = 0;
            g[e.Row, Cols.ID1] = this.Entity.ID1;
            g[e.Row, Cols.MaKho] = cboMaKho.SelectedValue;
            g[e.Row, "TenKho"] = cboMaKho.SelectedName;
            g.BindCKVAT_AfterNewRow(Fields.ToDouble(cboThueSuat.aaValueName, 0), txtCK.NumValue);
        }

        /// <summary>
        /// Redraw is off during the edit and back on in finally, with totals recomputed even if a
        /// helper throws. Finishing SoLuongCW moves editing to GiaBan; every edit then passes
        /// through LotDateHelper.AfterEditNhap for lot and date columns.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string col = g.Cols[e.Col].Name;
                if (CoreCols.Is("SoLuongCW", col))
                {
                    g.StartEditAfterGia("GiaBan", -1);
                }
                LotDateHelper.AfterEditNhap(g, col, false, true);
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }

        }
        /// <summary>
        /// Runs on every grid click but acts only when the current column is KhuyenMai and its
        /// value is true.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            var colName = g.Cols[g.Col].Name;
            if (CoreCols.Is("KhuyenMai", colName) && CoreCols.GetBool("KhuyenMai", g))
            {
                //  Nếu đổi giá KM,  đánh dấu giá km = true thì set giá bán ngay = 0
                g[g.Row, "GiaBan"] = 0;
            }
        }
        private void g_KeyDownEdit(object sender, KeyEditEventArgs e)
        {
            
        }

        /// <summary>
        /// Empty search text is ignored. Otherwise the card code is copied and the active box and
        /// dates are locked before the lookup, so they stay locked even when no card matches.
        /// Quotes are doubled for the DataTable filter, so O'Ha is searched as MaThe='O''Ha'; with
        /// no match a warning appears and the earlier card details remain.
        /// </summary>
        private void txtMaTheVip1_Validated(object sender, EventArgs e)
        {
            if (txtMaTheVip1.aaText.Trim().Length == 0) return;
            txtMaTheVip.Text = txtMaTheVip1.aaValueCode;
            chkSuDung.Enabled = false;
            dtpNgayPhatHanh.AllowEdit = false;
            dtpNgayHetHan.AllowEdit = false;
            DataRow[] vip = dtDSTheVip.Select("MaThe='" + txtMaTheVip.Text.Replace("'", "''") + "'");
            if (vip.Length > 0)
            {
                txtTenKH1.Text = Convert.ToString(vip[0]["TenKH"]);
                txtDiaChi1.Text = Convert.ToString(vip[0]["DiaChi"]);
                txtDienThoai1.Text = Convert.ToString(vip[0]["DienThoai"]);
                dtpNgayPhatHanh.Value = Convert.ToDateTime(vip[0]["NgayPhatHanh"]);
                dtpNgayHetHan.Value = Convert.ToDateTime(vip[0]["NgayHetHan"]);
                chkSuDung.Checked = Convert.ToBoolean(vip[0]["SuDung"]);
                txtMucChietKhau.Text = Convert.ToString(vip[0]["MucChietKhau"]);
                txtDiemTichLuy.Text = Convert.ToString(vip[0]["DiemTichLuy"]);

            }
            else
            {
                Msg.Warning("Không lấy được thông tin thẻ Vip");
            }
        }
        /// <summary>
        /// A null row, meaning nothing chosen, is ignored; otherwise the item and its price are
        /// bound into GiaBan and editing moves to SoLuong.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            g.Binding_AfterSfBarCodeBan(dr, "GiaBan");
            g.StartEditAfterItemSelected("SoLuong", -1);
        }

        #endregion

        /// <summary>
        /// Defaults for a new voucher: empty customer, current user as creator and their branch,
        /// and system list values from SysList.Populate; OnLoadHDS runs last.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboMaKH.Focus();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            PrineVo.Core.DataFuncs.SysList.Populate(this);
            OnLoadHDS?.Invoke(this);
        }

        /// <summary>
        /// The voucher code cannot be changed while only viewing.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;

        }

        /// <summary>
        /// For an existing voucher, the stored goods total is compared with the grid sum using
        /// exact equality. On a mismatch, for example 100,000 stored and 120,000 in the grid,
        /// totals are recomputed, the five amounts are written straight to the database (when ID1
        /// is set) and into drInfo, so record and form agree; otherwise the footer is just
        /// refreshed.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (this.Mode == Status_Form.EditMode)
            {
                var thanhTien = g.GetSubTotal(Cols.TienHang);
                if (!(txtTienHang.NumValue == thanhTien))
                {
                    TinhTongTien();
                    if (!string.IsNullOrEmpty(this.Entity.ID1))
                    {
                        string strSql = @"
                            UPDATE S04T_PhieuTraHangKH_INFO 
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(strSql,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@ID1", SqlDbType.NVarChar, this.Entity.ID1);
                    }
                    CoreCols.SetValue("TienHang", Entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue("TongTien", Entity.drInfo, txtTongTien.NumValue);
                    CoreCols.SetValue("TienThue", Entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue("TienCK", Entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue("TienCKMaster", Entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    TinhTongTien();
                }

            }
        }

        /// <summary>
        /// The code stays read-only when editing, and focus starts on the customer.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            cboMaKH.Focus();

        }

        /// <summary>
        /// Only a new voucher keeps the invoice date equal to the creation date; existing vouchers
        /// keep their own invoice date.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            if (IsNewForm)
            {
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
            }
        }

        /// <summary>
        /// PosUIHelper.CalculateTienVAT applies the chosen rate to the tax box and grid, then the
        /// totals are refreshed.
        /// </summary>
        private void cboThueSuat_aaItemChanged_1(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }
        #region method pop-up frmTimChungTiPos
        /// <summary>
        /// Opens a non-modal wholesale-invoice search owned by this form, filtered by the listed
        /// combos and defaulting MaKH to the current customer. Detail lines come from
        /// S04S_GetHoaDonBanSiItem with the user's language and type 1, and the selection is handed
        /// to frmDDH_SelectItem.
        /// </summary>
        private void btnTimHD_Click(object sender, EventArgs e)
        {
            var reportDef =
                   ReportDef.New("")
                       .WithStoreMaster("sp_GetList_Master")
                       .WithGrid("S04F_BK_HoaDonBanSi.g")
                       .WithSystemParam(true, true, true, true)
                       .ComboMaKH("MaKH", "Khách hàng", "", true)
                       .ComboNhomKH("NhomKH", "Nhóm khách hàng", "", true)
                       .ComboKhoHang("MaKho", "Kho hàng", "", true)
                       .ComboNhanVien("NVLP", "NV Lập phiếu", "", true)
                       .ComboNhanVien("NVKD", "NV KD", "", true)
                       .ComboChiNhanh("MaCN", "Chi nhánh", "")
                       .ComboBoPhan("MaBP", "Bộ phận", "")
                       .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
                       .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
                       .AddComboText("LoaiCT", "Loại hóa đơn", () => DbFuncs.DtCodeName("HDBH", "Hóa đơn sỉ",
                                                                                             "HDBLe", "Hóa đơn lẻ",
                                                                                             "ALL", "Tất cả"), SqlDbType.NVarChar)
                       ;
            var fmSearch = new EvteRo.Pos_Common.SearchChungTu(new SearchRequest
            {
                ReportMaster = reportDef,
                GridDetailName = "S04F_HoaDonBanSi.g",

                OnSelected = this.frmDDH_SelectItem,
                SetParam = setParam =>
                {
                    setParam("MaKH", cboMaKH.SelectedValue);
                },
                GetDetail = (getParam, ID1) =>
                {
                    return Db.FetchTable("S04S_GetHoaDonBanSiItem",
                            "@ID1", SqlDbType.NVarChar, ID1,
                            "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                            "@type", SqlDbType.Int, 1);
                }

            });
            fmSearch.Owner = this;
            fmSearch.Show();

        }
        /// <summary>
        /// Replaces rather than appends: existing rows are cleared first. The header is filled from
        /// the first selected invoice, including discount %, tax rate and sales staff, and the
        /// reference boxes take the context's ID1 and ID2.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            this.Entity.ClearRows();

            List<DataRow> rowsInfo = ctx.rowsInfo;
            if (rowsInfo.Count > 0)
            {
                DataRow dr = rowsInfo[0];
                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, dr);
                this.txtID1Ref.Text = ctx.ID1;
                txtCK.NumValue = CoreCols.GetDouble(Cols.CK, dr);
                this.txtID2Ref.Text = ctx.ID2;
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, dr);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, dr);
                cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, dr);
                cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, dr);
                txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, dr);
            }
            // Every column of the source detail is copied; quantity, price and warehouse are then
            // set explicitly, source keys are stored, cost and flags are zeroed, and the formula
            // columns are evaluated on the new row so the totals have values to sum.
            var cselectionHistory = DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow dr in ctx.rowsItem)
            {
                var index = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, index, cselectionHistory);
                index["SoLuong"] = CoreCols.GetDouble("SoLuong", dr);
                index[Cols.MaKho] = cboMaKho.SelectedValue;
                index["TenKho"] = cboMaKho.SelectedName;
                index["GiaBan"] = CoreCols.GetDouble("GiaBan", dr);
                var id1 = CoreCols.GetString(Cols.ID1, dr);
                var id2 = CoreCols.GetString(Cols.ID2, dr);
                var idRef = CoreCols.GetDouble(Cols.ID, dr);
                CoreCols.SetValue("MaHDBan", index, id1);
                Cols.ID1Ref.SetValue(index, id1);
                Cols.ID2Ref.SetValue(index, id2);
                Cols.IDItemReft.SetValue(index, idRef);
                index["GiaVon"] = 0;
                index["KhuyenMai"] = 0;
                index["STTien"] = 0;
                this.Entity.dtItem.Rows.Add(index);

                g.Eval(index, Cols.TienHang);
                g.Eval(index, Cols.TienCK2);
                g.Eval(index, Cols.TienCK);
                g.Eval(index, Cols.TienVAT);
                g.Eval(index, Cols.ThanhTien);

                // One link is added per line, so an invoice with three chosen lines adds three
                // links; GhiChu holds all item IDs of ctx.dtItem joined by ',' (PopulateHDS passes
                // its ';' list instead).
                this.Entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = id1,
                    FromID2 = id2,
                    FromLoai = VCTypes.HoaDonSi,
                    GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.ID, ",")
                });
            }
            FormatGrid();
            TinhTongTien();
            g.Redraw = true;
        }
        #endregion

        /// <summary>
        /// Releases the component container when disposing, then lets the base form clean up.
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
        /// Builds the footer totals and the VIP panel on top of the base form's panels, sizes and
        /// anchors the grid, and wires the grid's AfterEdit, KeyDownEdit, AfterAddRow and Click
        /// handlers; header events are wired in Setupform.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_PhieuTraHangKH));
            this.txtTienHang = new SydaraNumber();
            this.txtTongTien = new SydaraNumber();
            this.txtTienCK = new SydaraNumber();
            this.panTheVip = new System.Windows.Forms.Panel();
            this.txtDiemTichLuy = new SydaraNumber();
            this.txtDienThoai1 = new SydaraTextBox();
            this.txtMaTheVip1 = new AdaAutoCompleteTextBox();
            this.chkSuDung = new AdaCheckBox();
            this.txtMucChietKhau = new SydaraNumber();
            this.dtpNgayHetHan = new DateEditor();
            this.dtpNgayPhatHanh = new DateEditor();
            this.txtDiaChi1 = new SydaraTextBox();
            this.txtTenKH1 = new SydaraTextBox();
            this.txtMaTheVip = new SydaraNumber();
            this.Label21 = new System.Windows.Forms.Label();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.panTheVip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 638);
            this.pnlBottom.Size = new System.Drawing.Size(1240, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 215);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 422);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.panTheVip);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 380);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.panTheVip, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Size = new System.Drawing.Size(1225, 380);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbllinebottom.Location = new System.Drawing.Point(0, 0);
            this.lbllinebottom.Size = new System.Drawing.Size(1240, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(3, 1);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1219, 378);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.KeyDownEdit += new C1.Win.C1FlexGrid.KeyEditEventHandler(this.g_KeyDownEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(840, 340);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(850, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(370, 340);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTopLeft.Location = new System.Drawing.Point(5, 52);
            this.flpTopLeft.Size = new System.Drawing.Size(861, 160);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTopRight.Location = new System.Drawing.Point(869, 52);
            this.flpTopRight.Size = new System.Drawing.Size(366, 160);
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 80;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(494, 5);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(206, 27);
            this.txtTienHang.TabIndex = 7;
            this.txtTienHang.Validated += new System.EventHandler(this.txtTienThue_Validated);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(1003, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 27);
            this.txtTongTien.TabIndex = 9;
            // 
            // panTheVip
            // 
            this.panTheVip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panTheVip.Controls.Add(this.txtDiemTichLuy);
            this.panTheVip.Controls.Add(this.txtDienThoai1);
            this.panTheVip.Controls.Add(this.txtMaTheVip1);
            this.panTheVip.Controls.Add(this.chkSuDung);
            this.panTheVip.Controls.Add(this.txtMucChietKhau);
            this.panTheVip.Controls.Add(this.dtpNgayHetHan);
            this.panTheVip.Controls.Add(this.dtpNgayPhatHanh);
            this.panTheVip.Controls.Add(this.txtDiaChi1);
            this.panTheVip.Controls.Add(this.txtTenKH1);
            this.panTheVip.Controls.Add(this.txtMaTheVip);
            this.panTheVip.Controls.Add(this.Label21);
            this.panTheVip.Location = new System.Drawing.Point(401, 44);
            this.panTheVip.Name = "panTheVip";
            this.panTheVip.Size = new System.Drawing.Size(465, 224);
            this.panTheVip.TabIndex = 145;
            this.panTheVip.Visible = false;
            // 
            // txtDiemTichLuy
            // 
            this.txtDiemTichLuy.aaForeColor = System.Drawing.Color.Gray;
            this.txtDiemTichLuy.aaLabelWidth = 90;
            this.txtDiemTichLuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDiemTichLuy.AllowEdit = false;
            this.txtDiemTichLuy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiemTichLuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiemTichLuy.BackColor = System.Drawing.Color.White;
            this.txtDiemTichLuy.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDiemTichLuy.Label = "Điểm tích lũy";
            this.txtDiemTichLuy.Location = new System.Drawing.Point(6, 165);
            this.txtDiemTichLuy.Name = "txtDiemTichLuy";
            this.txtDiemTichLuy.Size = new System.Drawing.Size(232, 25);
            this.txtDiemTichLuy.TabIndex = 15;
            this.txtDiemTichLuy.Tag = "N";
            // 
            // txtDienThoai1
            // 
            this.txtDienThoai1.aaForeColor = System.Drawing.Color.Gray;
            this.txtDienThoai1.aaLabelWidth = 90;
            this.txtDienThoai1.aaMultiline = false;
            this.txtDienThoai1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai1.AllowEdit = false;
            this.txtDienThoai1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDienThoai1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai1.BackColor = System.Drawing.Color.White;
            this.txtDienThoai1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDienThoai1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDienThoai1.Label = "Điện thoại";
            this.txtDienThoai1.Location = new System.Drawing.Point(6, 119);
            this.txtDienThoai1.MaxLength = 0;
            this.txtDienThoai1.Name = "txtDienThoai1";
            this.txtDienThoai1.Size = new System.Drawing.Size(449, 25);
            this.txtDienThoai1.TabIndex = 6;
            this.txtDienThoai1.Tag = "N";
            // 
            // txtMaTheVip1
            // 
            this.txtMaTheVip1.aaAutoFilter = true;
            this.txtMaTheVip1.aaColWidth = 150;
            this.txtMaTheVip1.aaDisplayValue = "Code";
            this.txtMaTheVip1.aaFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaTheVip1.aaLabelWidth = 90;
            this.txtMaTheVip1.aaNameWidth = 0;
            this.txtMaTheVip1.aaParaNameFilter = null;
            this.txtMaTheVip1.aaText = "";
            this.txtMaTheVip1.aaTopSelect = 6;
            this.txtMaTheVip1.aaValueCode = "";
            this.txtMaTheVip1.aaValueName = "";
            this.txtMaTheVip1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip1.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip1.Label = "Tìm thẻ Vip";
            this.txtMaTheVip1.Location = new System.Drawing.Point(6, 27);
            this.txtMaTheVip1.Margin = new System.Windows.Forms.Padding(4);
            this.txtMaTheVip1.Name = "txtMaTheVip1";
            this.txtMaTheVip1.Size = new System.Drawing.Size(449, 24);
            this.txtMaTheVip1.TabIndex = 1;
            this.txtMaTheVip1.Tag = "N";
            this.txtMaTheVip1.Validated += new System.EventHandler(this.txtMaTheVip1_Validated);
            // 
            // chkSuDung
            // 
            this.chkSuDung.aaLabel = "Sử dụng";
            this.chkSuDung.BackColor = System.Drawing.Color.White;
            this.chkSuDung.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSuDung.Label = "Sử dụng";
            this.chkSuDung.Location = new System.Drawing.Point(98, 194);
            this.chkSuDung.Margin = new System.Windows.Forms.Padding(4);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new System.Drawing.Size(78, 24);
            this.chkSuDung.TabIndex = 10;
            this.chkSuDung.Tag = "N";
            this.chkSuDung.Text = "Sử dụng";
            this.chkSuDung.UseCustomBackColor = false;
            this.chkSuDung.UseCustomForeColor = false;
            this.chkSuDung.UseSelectable = false;
            this.chkSuDung.UseStyleColors = false;
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // txtMucChietKhau
            // 
            this.txtMucChietKhau.aaForeColor = System.Drawing.Color.Gray;
            this.txtMucChietKhau.aaLabelWidth = 90;
            this.txtMucChietKhau.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMucChietKhau.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMucChietKhau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMucChietKhau.BackColor = System.Drawing.Color.White;
            this.txtMucChietKhau.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMucChietKhau.Label = "Mức CK";
            this.txtMucChietKhau.Location = new System.Drawing.Point(244, 165);
            this.txtMucChietKhau.Name = "txtMucChietKhau";
            this.txtMucChietKhau.Size = new System.Drawing.Size(133, 25);
            this.txtMucChietKhau.TabIndex = 9;
            this.txtMucChietKhau.Tag = "N";
            // 
            // dtpNgayHetHan
            // 
            this.dtpNgayHetHan.aaLabelWidth = 90;
            this.dtpNgayHetHan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHetHan.BackColor = System.Drawing.Color.White;
            this.dtpNgayHetHan.Label = "Ngày hết hạn";
            this.dtpNgayHetHan.Location = new System.Drawing.Point(244, 142);
            this.dtpNgayHetHan.Name = "dtpNgayHetHan";
            this.dtpNgayHetHan.Size = new System.Drawing.Size(211, 24);
            this.dtpNgayHetHan.TabIndex = 8;
            this.dtpNgayHetHan.Tag = "N";
            this.dtpNgayHetHan.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtpNgayPhatHanh
            // 
            this.dtpNgayPhatHanh.aaLabelWidth = 90;
            this.dtpNgayPhatHanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayPhatHanh.BackColor = System.Drawing.Color.White;
            this.dtpNgayPhatHanh.Label = "Ngày P.Hành";
            this.dtpNgayPhatHanh.Location = new System.Drawing.Point(6, 142);
            this.dtpNgayPhatHanh.Name = "dtpNgayPhatHanh";
            this.dtpNgayPhatHanh.Size = new System.Drawing.Size(232, 24);
            this.dtpNgayPhatHanh.TabIndex = 7;
            this.dtpNgayPhatHanh.Tag = "N";
            this.dtpNgayPhatHanh.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtDiaChi1
            // 
            this.txtDiaChi1.aaForeColor = System.Drawing.Color.Gray;
            this.txtDiaChi1.aaLabelWidth = 90;
            this.txtDiaChi1.aaMultiline = false;
            this.txtDiaChi1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi1.AllowEdit = false;
            this.txtDiaChi1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiaChi1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi1.BackColor = System.Drawing.Color.White;
            this.txtDiaChi1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDiaChi1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDiaChi1.Label = "Địa chỉ";
            this.txtDiaChi1.Location = new System.Drawing.Point(6, 96);
            this.txtDiaChi1.MaxLength = 0;
            this.txtDiaChi1.Name = "txtDiaChi1";
            this.txtDiaChi1.Size = new System.Drawing.Size(449, 25);
            this.txtDiaChi1.TabIndex = 5;
            this.txtDiaChi1.Tag = "N";
            // 
            // txtTenKH1
            // 
            this.txtTenKH1.aaForeColor = System.Drawing.Color.Gray;
            this.txtTenKH1.aaLabelWidth = 90;
            this.txtTenKH1.aaMultiline = false;
            this.txtTenKH1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH1.AllowEdit = false;
            this.txtTenKH1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenKH1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH1.BackColor = System.Drawing.Color.White;
            this.txtTenKH1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenKH1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtTenKH1.Label = "Tên KH";
            this.txtTenKH1.Location = new System.Drawing.Point(6, 73);
            this.txtTenKH1.MaxLength = 0;
            this.txtTenKH1.Name = "txtTenKH1";
            this.txtTenKH1.Size = new System.Drawing.Size(449, 25);
            this.txtTenKH1.TabIndex = 4;
            this.txtTenKH1.Tag = "N";
            // 
            // txtMaTheVip
            // 
            this.txtMaTheVip.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaTheVip.aaLabelWidth = 90;
            this.txtMaTheVip.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaTheVip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaTheVip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip.Label = "Mã thẻ Vip";
            this.txtMaTheVip.Location = new System.Drawing.Point(6, 50);
            this.txtMaTheVip.Name = "txtMaTheVip";
            this.txtMaTheVip.Size = new System.Drawing.Size(449, 25);
            this.txtMaTheVip.TabIndex = 2;
            this.txtMaTheVip.Tag = "";
            // 
            // Label21
            // 
            this.Label21.AutoSize = true;
            this.Label21.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label21.ForeColor = System.Drawing.Color.Blue;
            this.Label21.Location = new System.Drawing.Point(3, 5);
            this.Label21.Name = "Label21";
            this.Label21.Size = new System.Drawing.Size(116, 16);
            this.Label21.TabIndex = 14;
            this.Label21.Tag = "s";
            this.Label21.Text = "Thông tin thẻ Vip";
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienCK.aaLabelWidth = 95;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tổng tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(720, 5);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(267, 27);
            this.txtTienCK.TabIndex = 193;
            // 
            // S04F_PhieuTraHangKH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S04F_PhieuTraHangKH";
            this.Text = "PHIẾU NHẬP HÀNG BÁN BỊ TRẢ LẠI";
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.panTheVip.ResumeLayout(false);
            this.panTheVip.PerformLayout();
            this.ResumeLayout(false);

        }
    }

}
