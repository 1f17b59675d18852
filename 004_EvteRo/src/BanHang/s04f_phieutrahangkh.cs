/*
 * Edits a customer return slip: a header bound to the entity's info row and an item grid bound to
 * its item table. Lines come from sale invoices in one of two ways: FromHDS takes
 * semicolon-separated key lists, and the "Tìm chứng từ" search window hands the chosen rows to
 * frmDDH_SelectItem. Every change to amounts, discount or tax rate ends in TinhTongTien, which
 * rebuilds the footer totals from grid subtotals. On save, GetDataForSave stamps the header and
 * lines before both tables are written. AfterSave then calls PosBanHangs.UpdateCongNoPhaiThu_HDS
 * for the invoice referenced by each saved line.
 */
using C1.Win.C1FlexGrid;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using PrineVo.Reports;
using static PrineVo.Views;
using WelteRex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;

using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.Common;
using PrineVo.Core.DataFuncs;
using EvteRo.Pos_Common;
using EvteRo.Pos_BanHang;
using L = PrineVo.Forms.FieldCategory;
using W = PrineVo.Forms.FieldWidth;

namespace EvteRo.BanHang
{
    [MenuForm("lblS204_PhieuTraHangKH")]
    public partial class S04F_PhieuTraHangKH : SydaraFormChungTu
    {
        /// <summary>
        /// VIP card list loaded once in Setupform; txtMaTheVip1_Validated searches it by MaThe to
        /// fill the VIP panel.
        /// </summary>
        private DataTable dtDSTheVip;
        /// <summary>
        /// Invoked with this form as the last step of NewMode, after the defaults are set, so a
        /// caller can fill the new slip, for example through FromHDS, without the defaults
        /// overwriting its data.
        /// </summary>
        public Action<S04F_PhieuTraHangKH> OnLoadHDS;

        /// <summary>
        /// Each Field* attribute names the data column and label for its control; the lookup type,
        /// where given, supplies the combo's list.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người mua", Width = W.Width200)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = W.Width200)]
        public TextEditor txtDiaChi { get; set; }
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = W.Width100)]
        public TextEditor txtDienThoai { get; set; }
        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = W.Width100)]
        public SydaraComboBox cboMaBG { get; set; }
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = W.Width100)]
        public SydaraComboBox cboMaKho { get; set; }
        [FieldTLeft("GhiChu", Label = "Ghi chú", Width = W.Width200)]
        public TextEditor txtGhiChu { get; set; }
        //---
        [FieldTRight("ID2", Label = "Mã phiếu", Width = W.Width200)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight(Cols.NgayLap, Label = "Ngày lập", Width = W.Width200)]
        public DateEditor dtpNgayLap { get; set; }
        [FieldTRight(Cols.CK, Label = "% CK", Width = W.Width100)]
        public SydaraNumber txtCK { get; set; }
        /// <summary>
        /// Amount partner of % CK; it has no label, and Setupform sets its label width to 0 so it
        /// sits beside txtCK. It is written by CalculateTienCK and by TinhTongTien when the TienCK2
        /// subtotal is positive.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "", Width = W.Width100)]
        public SydaraNumber txtTienCKMaster { get; set; }
        [FieldTRight(Cols.ThueSuat, Label = "Thuế suất", Width = W.Width100)]
        public SydaraComboBox cboThueSuat { get; set; }
        /// <summary>
        /// Read-only here, and SetEnableControl also turns off its editing; TinhTongTien fills it
        /// from the TienVAT subtotal.
        /// </summary>
        [FieldTRight(Cols.TienThue, Label = "", Width = W.Width100, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }
        [FieldTRight(Cols.TrangThaiCT, Label = "Trạng thái", Width = W.Width200)]
        public DropdownEditor cboTrangThaiCT { get; set; }
        //--- 
        [FieldBLeft("SoHoaDon", Label = "Số H.Đơn", Width = W.Width200)]
        public TextEditor txtSoHoaDon { get; set; }
        [FieldBLeft("SoSeri", Label = "Số seri", Width = W.Width200)]
        public TextEditor txtSoSeri { get; set; }
        [FieldBLeft(Cols.NgayHoaDon, Label = "Ngày H.Đơn", Width = W.Width200)]
        public DateEditor dtpNgayHoaDon { get; set; }
        [FieldBLeft(Cols.Field1, Label = "Field1", Width = W.Width200)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft(Cols.Field2, Label = "Field2", Width = W.Width200)]
        public TextEditor txtField2 { get; set; }
        [FieldBLeft(Cols.Field3, Label = "Field3", Width = W.Width200)]
        public TextEditor txtField3 { get; set; }
        [FieldBLeft(Cols.Field4, Label = "Field4", Width = W.Width200)]
        public TextEditor txtField4 { get; set; }
        [FieldBLeft(Cols.Field5, Label = "Field5", Width = W.Width200)]
        public TextEditor txtField5 { get; set; }
        //---
        [FieldBRight(Cols.NgayHT, Label = "Ngày HT", Width = W.Width200)]
        public DateEditor dtpNgayHT { get; set; }
        [FieldBRightReadOnly(Cols.LoaiCT, Label = "Loại CT", Width = W.Width200)]
        public TextEditor txtLoaiCT { get; set; }
        [FieldBRight(Cols.MaTien, typeof(LookupTyGia), Label = "Tỷ giá", Width = W.Width200)]
        public SydaraComboBox cboMaTien { get; set; }
        [FieldBRight(Cols.MaNVLap, typeof(LookupNhanVien), Label = "NV lập phiếu", Width = W.Width200)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRight(Cols.MaNVKD, typeof(LookupNhanVien), Label = "NV kinh doanh", Width = W.Width200)]
        public SydaraComboBox cboMaNVKD { get; set; }
        /// <summary>
        /// ID1Ref and ID2Ref hold the source invoice keys; they are filled by frmDDH_SelectItem
        /// from the search context, or through the info row in PopulateHDS.
        /// </summary>
        [FieldBRightReadOnly(Cols.ID1Ref, Label = "ID1Reft", Width = W.Width200)]
        public TextEditor txtID1Ref { get; set; }
        [FieldBRightReadOnly(Cols.ID2Ref, Label = "ID2Reft", Width = W.Width200)]
        public TextEditor txtID2Ref { get; set; }
        [FieldBRightReadOnly(Cols.MaCNBP, Label = "CNBP", Width = W.Width200)]
        public TextEditor txtMaCNBP { get; set; }
        /// <summary>
        /// SetEnableControl always disables this checkbox, so the lock flag is shown but cannot be
        /// changed from this form.
        /// </summary>
        [FieldBRight(Cols.KhoaSo, Label = "Khóa sổ chứng từ", Width = W.Width200)]
        public AdaCheckBox chkKhoaSo { get; set; }

        #region override

        /// <summary>
        /// Four panel groups for the header controls: top left, top right, bottom left and bottom
        /// right.
        /// </summary>
        protected override List<L> GetPanels()
        {
            return new List<L>
                {
                    L.FirstLeftTop,
                    L.FirstRightTop,
                    L.BottomLeft,
                    L.BottomRight
                };
        }

        #endregion

        /// <summary>
        /// Opens an empty slip: no ID1 and no copy.
        /// </summary>
        public S04F_PhieuTraHangKH() : this("", false)
        {
        }
        
        /// <summary>
        /// InitializeComponent runs first so the designer controls exist before the entity for ID1
        /// is built; copy is passed to the entity as is.
        /// </summary>
        public S04F_PhieuTraHangKH(string ID1 = "", bool copy = false)
        {
            InitializeComponent();
            entity = new TraHangKhEntity(ID1, copy);
        }
        
        /// <summary>
        /// Gọi từ form HDS để tạo phiếu trả hàng HD lẻ
        /// 2 tham số là Danh sách ID1 và ID2 của HDS
        /// 1 tham số là ghi chú
        /// </summary>
        /// <param name="id1List"></param>
        /// <param name="id2List"></param>
        /// <param name="idList">Danh sách ID dòng của HD lẻ</param>
        public void FromHDS(string id1List, string id2List, string idList)
        {
            // Entry point used by the retail invoice form; the work is done in PopulateHDS.
            PopulateHDS(id1List, id2List, idList);
        }

        /// <summary>
        /// id1List and id2List are semicolon-separated and paired by index; id2List needs at least
        /// as many entries as id1List, or arr2[i] throws. Example: "A;B" with "X;Y" adds references
        /// (A,X) and (B,Y), each with GhiChu set to the whole idList of line IDs.
        /// </summary>
        private void PopulateHDS(string id1List, string id2List, string idList)
        {
            try
            {
                // Cleared first so that calling this again replaces the invoice references instead
                // of adding to them.
                Entity.IDRefs.Clear();
                string[] arr1 = DataUtil.StringtoArray(id1List, ";");
                string[] arr2 = DataUtil.StringtoArray(id2List, ";");
                for (int i = 0; i < arr1.Length; i++)
                {
                    Entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = arr1[i],
                        FromID2 = arr2[i],
                        FromLoai = VCTypes.HoaDonSi,
                        GhiChu = idList
                    });
                }
                // Redraw is turned off while rows are added; the finally block turns it back on
                // even if a query throws.
                g.Redraw = false;
                // Header values are taken only from the first matching invoice row.
                DataTable dt1 = Db.QueryReturnTable(
                    "SELECT * FROM dbo.S04T_HOADONBAN_INFO WHERE ID1 IN (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@ID1List,';'))",
                    "@ID1List", SqlDbType.NVarChar, id1List);
                // The invoice line keys are also selected under the aliases ID1HD, IDHD and ID2HD,
                // because ID, ID1 and ID2 are left out of the copy below and the aliases are the
                // only route to them.
                DataTable dt2 =
                    Db.QueryReturnTable(
                        @"SELECT a.*,b.TenDVT , a.ID1 as ID1HD, a.ID as IDHD,inf.ID2 as ID2HD
                    FROM S04T_HOADONBAN_INFO inf inner join dbo.S04T_HOADONBAN_ITEM a on (inf.ID1 = a.ID1)
                    LEFT JOIN dbo.S00T_DonViTinh b ON a.MaDVT = b.MaDVT  
                    WHERE ID IN (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@IDList,';'))",
                        "@IDList", SqlDbType.NVarChar, idList);

                // With no invoice row the header is left as it is, but matching lines are still
                // added below.
                if (dt1.Rows.Count > 0)
                {
                    //Insert
                    DataRow dr = dt1.Rows[0];
                    cboMaKH.SelectedValue = dr.GetString(Cols.MaKH);
                    txtDiaChi.Text = dr.GetString(Cols.DiaChi);
                    txtDienThoai.Text = dr.GetString(Cols.DienThoai);
                    txtGhiChu.Text = dr.GetString(Cols.GhiChu);
                    cboMaBG.SelectedValue = dr.GetString(Cols.MaBG);
                    cboMaKho.SelectedValue = dr.GetString(Cols.MaKho);
                    txtSoHoaDon.Text = dr.GetString(Cols.SoHoaDon);
                    txtSoSeri.Text = dr.GetString(Cols.SoSeri);
                    dtpNgayHoaDon.Value = dr.GetDateTime(Cols.NgayHoaDon);
                    // Assumes the info table already holds one row.
                    Entity.dtInfo.Rows[0].SetValue(Cols.ID1Ref, dr.GetString(Cols.ID1));
                    Entity.dtInfo.Rows[0].SetValue(Cols.ID2Ref, dr.GetString(Cols.ID2));
                }

                //InsertDetail
                List<string> cols = DataUtil.GetColumns(dt2, new string[] { });
                // The invoice's own keys are not copied; ID1 is stamped with this slip's ID1 in
                // GetDataForSave.
                cols.Remove(Cols.ID);
                cols.Remove(Cols.ID1);
                cols.Remove(Cols.ID2);
                // Same list instance, not a copy.
                List<string> cols2 = cols;
                DataTable dt = g.Table;
                foreach (DataRow dr in dt2.Rows)
                {
                    DataRow row = dt.NewRow();
                    DataUtil.CopyRow(dr, row, cols2);
                    // The warehouse name comes from the header combo, which was just set from the
                    // invoice's MaKho.
                    row[Cols.TenKho] = cboMaKho.SelectedName;
                    row[Cols.DVT] = dr.GetString(Cols.TenDVT);
                    row[Cols.TenHang] = dr.GetString(Cols.TenHang2);
                    // MaHDBan and ID1Ref both get the invoice ID1; AfterSave reads ID1Ref and uses
                    // MaHDBan only when ID1Ref is empty.
                    row["MaHDBan"] = dr.GetString("ID1HD");
                    row[Cols.ID1Ref] = dr.GetString("ID1HD");
                    row[Cols.ID2Ref] = dr.GetString("ID2HD");
                    row[Cols.IDItemReft] = dr.GetString("IDHD");
                    dt.Rows.Add(row);
                }

            }
            finally
            {
                // Runs on success and on error; with no catch, an exception still reaches the
                // caller after the grid is formatted and totalled.
                FormatGrid();
                TinhTongTien();
                g.Redraw = true;
            }
        }
        
        #region Events

        /// <summary>
        /// Adds the invoice search button, and the VIP button only when PosThietLap.QuanLyTheVip is
        /// on.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> list = base.GetToolbarButtons();
            list.Add(ButtonEvent.WithClick("btnTimHD", "Tìm chứng từ", btnTimHD_Click));
            if (PosThietLap.QuanLyTheVip)
            {
                list.Add(ButtonEvent.WithClick("btnTheVip", "Thẻ VIP", btnTheVip_Click));
            }
            return list;
        }

        /// <summary>
        /// Editing is refused when the entity reports the document period as locked.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;
            return base.PreEdit();
        }

        /// <summary>
        /// New slips are checked against the lock here; existing ones were checked in PreEdit
        /// before editing began. Any non-empty message from CheckBeforeSave is shown and cancels
        /// the save.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo()) return false;

            var msg = PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, Entity.dtItem, dtpNgayHT, cboMaBG, VCTypes.KHTraHang);
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// GetDataForSave must run before the writes so every line carries this slip's ID1; header
        /// and lines go through the same DbExecutor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.UpdateTable("select * from S04T_PhieuTraHangKH_INFO", dtInfo);
            db.UpdateTable("Select * from S04T_PhieuTraHangKH_ITEM", dtItem);
        }

        /// <summary>
        /// Runs once per line, so an invoice referenced by three lines is updated three times.
        /// </summary>
        protected override void AfterSave()
        {
            foreach (DataRow item in dtItem.Rows)
            {
                var idHD = item.GetString(Cols.ID1Ref);
                if (StringUtils.IsNullOrEmpty(idHD))
                {
                    idHD = item.GetString("MaHDBan");
                }
                PosBanHangs.UpdateCongNoPhaiThu_HDS(idHD);
            }

        }
        
        /// <summary>
        /// Header: the cancel flag is cleared, the currency falls back to the system default, and
        /// the exchange rate is set. Lines: ID1, the cancel flag and a missing warehouse are
        /// stamped.
        /// </summary>
        private void GetDataForSave()
        {
            dtInfo.Rows[0]["Huy"] = 0;
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            // The rate comes from the currency combo's name value only when multi-currency is on;
            // otherwise it is stored as "1".
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            string makho = cboMaKho.SelectedValue;
            foreach (DataRow dr in dtItem.Rows)
            {
                // Only rows that pass CanAccess are stamped; any other row is left as it is.
                if (dr.CanAccess())
                {
                    dr["ID1"] = Entity.ID1;
                    dr["Huy"] = 0;
                    // A line keeps its own warehouse when it has one; an empty one takes the
                    // header warehouse.
                    if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"])))
                    {
                        dr["MaKho"] = makho;
                    }
                }
            }
            // With estimated cost enabled, cost prices are bound on the grid using the creation
            // date.
            if (PosThietLap.AR_ApGiaVonTamTinh)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value);
            }
        }
        
        /// <summary>
        /// Delete is refused when the period is locked; DoClose is handed to the delete routine,
        /// and the totals are recomputed afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;
            PosBanHangs.DeleteTraHangKH(Entity.ID1, Entity.ID2, DoClose);
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        

        /// <summary>
        /// A cleared customer empties only address and phone. A chosen one also sets the currency,
        /// and sets the price list only when the customer has one, otherwise the current price list
        /// stays.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            DataRow dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                cboMaTien.SelectedValue = Fields.ToText(dr["MaTien"]);
                string str = dr.GetString(Cols.MaBG);
                if (!string.IsNullOrEmpty(str))
                {
                    cboMaBG.SelectedValue = str;
                }
            }
        }
        
        #region txtTienThue, txtCK, cboThueSuat, txtTienCK
        /// <summary>
        /// Also wired to txtTienHang.Validated in the designer; both only recompute the totals.
        /// </summary>
        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }
        
        /// <summary>
        /// Recomputes the discount amount from % CK, the goods total and the grid, passing whether
        /// the entity is in view mode, then refreshes the totals.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Toggles the VIP panel. When shown, focus goes to the card search box; when hidden, focus
        /// goes back to the customer combo.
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
        #endregion

        #region Form load
        /// <summary>
        /// Handlers attached here run in addition to the grid events wired in the designer. The VIP
        /// list and the card autocomplete data are loaded once, at setup.
        /// </summary>
        protected override void Setupform()
        {
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, VCTypes.KHTraHang);

            txtMaTheVip1.aaLoadData = PosBanHangs.GetInfoTheVip();
            dtDSTheVip = PosBanHangs.LayThongTin_TheVip();
            
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            dtpNgayLap.Validated += dtpNgayLap_Validated;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged_1;
            txtCK.Validated += txtCK_Validated;
            txtTienThue.Validated += txtTienThue_Validated;
            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;
            // Choosing a variant in the grid goes to sfBarcode_aaItemSelected.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);

            // Invoice picker per line, listing the currently selected customer's invoices with an
            // empty row allowed. Picking one sets ID1Ref, MaHDBan and ID2Ref. Picking the empty
            // row sets all three to DBNull, which leaves AfterSave nothing to look up for that
            // line.
            g.RegisterComboGrid("ID2Ref", cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.WithComboKey("cboHDSi");
                cbo.AddStore("S00S_GetCodeName_HDSi");
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
            }, null, dr =>
            {
                if (dr != null)
                {
                    g.EditorText = Convert.ToString(dr["Code"]);
                    g[g.Row, "ID1Ref"] = dr["ID1"];
                    g[g.Row, "MaHDBan"] = dr["ID1"];
                    g[g.Row, "ID2Ref"] = dr["Code"];
                }
                else
                {
                    g.EditorText = "";
                    g[g.Row, "ID1Ref"] = DBNull.Value;
                    g[g.Row, "MaHDBan"] = DBNull.Value;
                    g[g.Row, "ID2Ref"] = DBNull.Value;
                }
            }); 

            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupGridViTriKho.ComboGrid_ViTriKho(g);

            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g);
            // Price history for the customer. The existing selection handler is kept and called
            // first, then the totals are recomputed.
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", cbo =>
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
                // Captured before replacement; calling cbo.OnSelectedItem from inside the new
                // delegate would call itself instead.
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
        /// IsEnable is not used: totals, creator, source keys and the lock box stay non-editable in
        /// every mode.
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
        /// Applies the saved grid layout by name and money formatting to the footer and discount
        /// fields.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S04F_PhieuTraHangKH.g");
            SydaraNumber.SetFormatThanhTien(txtTienHang, txtTienThue, txtTongTien, txtTienCK,txtCK);
        }
        #endregion
        
        /// <summary>
        /// Footer totals are plain column subtotals of the grid. Example: two lines with TienHang
        /// 100 and 50, TienCK 10 each and TienCK2 5 each give goods 150, total discount 20 + 10 =
        /// 30, and TienCKMaster 10.
        /// </summary>
        protected override void TinhTongTien()
        {
            double tienHang = g.GetSubTotal(Cols.TienHang);
            double sumTong = g.GetSubTotal(Cols.ThanhTien);
            double tienCK = g.GetSubTotal(Cols.TienCK);
            double tienCK2 = g.GetSubTotal(Cols.TienCK2);
            double tienvat = g.GetSubTotal(Cols.TienVAT);
            txtTienHang.NumValue = tienHang;
            txtTongTien.NumValue = sumTong;
            txtTienThue.NumValue = tienvat;
            txtTienCK.NumValue = tienCK + tienCK2;

            // When the TienCK2 subtotal is 0 or less, TienCKMaster keeps whatever value it already
            // had.
            if (tienCK2 > 0)
            {
                txtTienCKMaster.NumValue = tienCK2;
            }
        }

        #region Report
        /// <summary>
        /// Works on copies, so the added name columns never reach the entity tables. The copies are
        /// named dtInfo and dtItem and passed to ShowReport with the form's Name.
        /// </summary>
        private void PrintBC() //Report
        {
            DataSet ds = new DataSet();
            DataTable dtInfo = Entity.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtItem = Entity.dtItem.Copy();
            dtItem.TableName = "dtItem";

            DataUtil.AddColumn(dtInfo, "TenKH");   //Người mua
            DataUtil.AddColumn(dtInfo, "TenNVLap");    //Người lập
            DataUtil.AddColumn(dtInfo, "TenNVKD");    //Nhân viên kinh doanh

            // Needs the info row to exist; display names come from the combos, not from the
            // database.
            DataRow dr = dtInfo.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dr["TenNVKD"] = cboMaNVKD.aaValueName;

            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtItem);
            frmReport.ShowReport(this, ds, Name);
        }

        #endregion

        /// <summary>
        /// New lines start with zero quantity, price, amount and discount, flags off, this slip's
        /// ID1 and the header warehouse. Discount and VAT defaults come from the header tax rate
        /// and % CK.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaBan"] = 0;
            g[e.Row, "KhuyenMai"] = false;
            g[e.Row, "STTien"] = false;
            g[e.Row, "KhongApLaiGiaVon"] = false;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "CK"] = 0;
            g[e.Row, "TienCK"] = 0;
            g[e.Row, Cols.ID1] = Entity.ID1;
            g[e.Row, Cols.MaKho] = cboMaKho.SelectedValue;
            g[e.Row, Cols.TenKho] = cboMaKho.SelectedName;
            PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.aaValueName), txtCK.NumValue);
        }

        /// <summary>
        /// After the quantity column, editing jumps to GiaBan; lot/date handling runs for every
        /// column. The finally block recomputes the totals and restores redraw even if a helper
        /// throws.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colname = g.Cols[e.Col].Name;
                if (Cols.Is(Cols.SoLuongCW, colname))
                {
                    PosUIHelper.StartEditAfterGia(g, "GiaBan", -1);
                }

                LotDateHelper.AfterEditNhap(g, colname, false);
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Ticking the promotion box zeroes the line price; the totals are not recomputed here.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            string colname = g.Cols[g.Col].Name;
            if (Cols.Is("KhuyenMai", colname) && Cols.GetBool("KhuyenMai", g))
            {
                g[g.Row, "GiaBan"] = 0;
            }
        }

        /// <summary>
        /// Wired to KeyDownEdit in the designer; it does nothing.
        /// </summary>
        private void g_KeyDownEdit(object sender, KeyEditEventArgs e)
        {
        }
        
        /// <summary>
        /// Blank input is ignored. Quotes in the code are doubled for the Select filter, so O'X
        /// becomes 'O''X'. The first match fills the panel; no match shows a warning. The status
        /// and date fields are locked either way.
        /// </summary>
        private void txtMaTheVip1_Validated(object sender, EventArgs e)
        {
            if (txtMaTheVip1.aaText.Trim().Length == 0) return;
            txtMaTheVip.Text = txtMaTheVip1.aaValueCode;
            chkSuDung.Enabled = false;
            dtpNgayPhatHanh.AllowEdit = false;
            dtpNgayHetHan.AllowEdit = false;
            DataRow[] drArray = dtDSTheVip.Select("MaThe='" + (txtMaTheVip.Text ?? "").Replace("'", "''") + "'");
            if (drArray.Length != 0)
            {
                txtTenKH1.Text = Convert.ToString(drArray[0]["TenKH"]);
                txtDiaChi1.Text = Convert.ToString(drArray[0]["DiaChi"]);
                txtDienThoai1.Text = Convert.ToString(drArray[0]["DienThoai"]);
                dtpNgayPhatHanh.Value = Convert.ToDateTime(drArray[0]["NgayPhatHanh"]);
                dtpNgayHetHan.Value = Convert.ToDateTime(drArray[0]["NgayHetHan"]);
                chkSuDung.Checked = Convert.ToBoolean(drArray[0]["SuDung"]);
                txtMucChietKhau.Text = Convert.ToString(drArray[0]["MucChietKhau"]);
                txtDiemTichLuy.Text = Convert.ToString(drArray[0]["DiemTichLuy"]);
            }
            else
            {
                Msg.Warning("Không lấy được thông tin thẻ Vip");
            }
        }
        /// <summary>
        /// A null row is ignored; otherwise the item is bound to the current line and editing moves
        /// on.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr);
            PosUIHelper.StartEditAfterItemSelected(g);
        }

        /// <summary>
        /// Resets the customer and stamps the current user and branch; SysList.Populate then runs
        /// before OnLoadHDS, so the caller's data is applied last.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboMaKH.Focus();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            if (OnLoadHDS != null) OnLoadHDS(this);
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// Gọi sau khi load thông tin để set lại tổng tiền
        /// </summary>
        protected override void OnItemLoaded()
        {
            // Only in view mode: when the stored goods total differs from the grid subtotal
            // (stored 900, lines summing to 1000), the totals are recomputed and written to the
            // database and to the info row, so both show 1000. The database write is skipped when
            // ID1 is empty. The comparison is an exact double comparison.
            base.OnItemLoaded();
            if (Mode == Status_Form.Viewing)
            {
                double sumTienHang = g.GetSubTotal(Cols.TienHang);

                if (txtTienHang.NumValue != sumTienHang)
                {
                    TinhTongTien();
                    if (!string.IsNullOrEmpty(Entity.ID1))
                    {
                        string sql =
                            @"
                            UPDATE S04T_PhieuTraHangKH_INFO 
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(sql,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@ID1", SqlDbType.NVarChar, Entity.ID1);
                    }
                    Entity.drInfo.SetValue(Cols.TienHang, txtTienHang.NumValue);
                    Entity.drInfo.SetValue(Cols.TongTien, txtTongTien.NumValue);
                    Entity.drInfo.SetValue(Cols.TienThue, txtTienThue.NumValue);
                    Entity.drInfo.SetValue(Cols.TienCK, txtTienCK.NumValue);
                    Entity.drInfo.SetValue(Cols.TienCKMaster, txtTienCKMaster.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }
        }

        /// <summary>
        /// The slip code stays read-only while editing.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            cboMaKH.Focus();
        }

        /// <summary>
        /// Only on a new slip, the invoice date follows the creation date.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            if (IsNewForm)
            {
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
            }
        }

        /// <summary>
        /// Recomputes line VAT for the new rate, passing IsNewForm, then refreshes the totals.
        /// </summary>
        private void cboThueSuat_aaItemChanged_1(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        #region frmDDH

        /// <summary>
        /// Opens a non-modal search over wholesale sale invoices, filtered to the current customer
        /// and with an invoice-kind choice. Details are loaded per ID1 in the user's language. The
        /// row picked is handed to frmDDH_SelectItem.
        /// </summary>
        private void btnTimHD_Click(object sender, EventArgs e)
        {
            // 1) Report chứng từ
            var reportMaster = ReportDef.New("")
                .WithStoreMaster("sp_GetList_Master")
                .WithGrid("S04F_BK_HoaDonBanSi.g")
                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien("NVLP", "NV Lập phiếu")
                .ComboNhanVien("NVKD", "NV KD")
                .ComboChiNhanh()
                .ComboBoPhan()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
                .AddComboText("LoaiCT", "Loại hóa đơn",
                () => DbFuncs.DtCodeName("HDBH", "Hóa đơn sỉ", "HDBLe", "Hóa đơn lẻ", "ALL", "Tất cả"));

            var req = new SearchRequest
            {
                ReportMaster = reportMaster,
                GridDetailName = "S04F_HoaDonBanSi.g",
                OnSelected = frmDDH_SelectItem,
                SetParam = setParam => setParam("MaKH", cboMaKH.SelectedValue),
                GetDetail = (getParam, ID1) =>
                    Db.FetchTable("S04S_GetHoaDonBanSiItem",
                        "@ID1", SqlDbType.NVarChar, ID1,
                        "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                        "@type", SqlDbType.Int, 1)
            };
            var frm = new SearchChungTu(req) { Owner = this };
            frm.Show();
        }

        
        /// <summary>
        /// Khi chọn từ frmDDH
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            // Existing lines are cleared, so a selection replaces the slip's lines instead of
            // adding to them.
            Entity.ClearRows();
            List<DataRow> drInfos = ctx.rowsInfo;
            if (drInfos.Count > 0)
            {
                //Insert
                DataRow dr = drInfos[0];
                cboMaKH.SelectedValue = dr.GetString(Cols.MaKH);
                txtID1Ref.Text = ctx.ID1;
                // Header discount, tax rate and salesperson are copied from the first selected
                // invoice row.
                txtCK.NumValue = dr.GetDouble(Cols.CK);
                txtID2Ref.Text = ctx.ID2;
                txtDiaChi.Text = dr.GetString(Cols.DiaChi);
                txtDienThoai.Text = dr.GetString(Cols.DienThoai);
                cboThueSuat.SelectedValue = dr.GetString(Cols.ThueSuat);
                cboMaNVKD.SelectedValue = dr.GetString(Cols.MaNVKD);
                txtGhiChu.Text = dr.GetString(Cols.GhiChu);
            }
            //InsertDetail
            List<string> cols = DataUtil.GetColumns(ctx.dtItem, new string[] { });
            // Every column of the source item table is copied. Quantity and price are then set
            // explicitly, the warehouse comes from the header, and cost, promotion and STTien are
            // reset to 0.
            foreach (DataRow dr in ctx.rowsItem)
            {
                DataRow row = Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, row, cols);
                row[Cols.SoLuong] = dr.GetDouble(Cols.SoLuong);
                row[Cols.MaKho] = cboMaKho.SelectedValue;
                row[Cols.TenKho] = cboMaKho.SelectedName;
                row[Cols.GiaBan] = dr.GetDouble(Cols.GiaBan);
                var id1 = dr.GetString(Cols.ID1);
                var id2 = dr.GetString(Cols.ID2);
                var itemId = dr.GetDouble(Cols.ID);
                row.SetValue(Cols.ID1Ref, id1);
                row.SetValue(Cols.ID2Ref, id2);
                row.SetValue(Cols.IDItemReft, itemId);
                row.SetValue("MaHDBan", id1);
                
                row[Cols.GiaVon] = 0;
                row[Cols.KhuyenMai] = 0;
                row[Cols.STTien] = 0;
                Entity.dtItem.Rows.Add(row);
                // The row is added to the table directly, not edited through the grid, so
                // AfterEdit does not run; the computed columns are therefore evaluated here one by
                // one.
                g.Eval(row, Cols.TienHang);
                g.Eval(row, Cols.TienCK2);
                g.Eval(row, Cols.TienCK);
                g.Eval(row, Cols.TienVAT);
                g.Eval(row, Cols.ThanhTien);
                // One reference per selected line, so an invoice with several lines gets several
                // entries. Each GhiChu lists every ID in the source item table, not only the
                // selected ones.
                Entity.IDRefs.Add(
                    new IDRefItem
                    {
                        FromID1 = id1,
                        FromID2 = id2,
                        FromLoai = VCTypes.HoaDonSi,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.ID, ",")
                    });
            }
            // Grid layout and totals are refreshed once, after all rows are in.
            FormatGrid();
            TinhTongTien();
            g.Redraw = true;
        }

        #endregion
    }
}
