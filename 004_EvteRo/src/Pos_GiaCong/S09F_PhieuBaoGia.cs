/*
 * Edits a quotation that has one header row in Entity.dtInfo and item lines in the grid g's table.
 * Saving writes both to the S09T_HopDong_INFO and S09T_HopDong_ITEM tables. Grid edits recompute
 * each line's discount amount (TienCK) and line total (ThanhTien), with the flags STCK and STTien
 * marking a typed discount amount or a typed total. TinhTongTien then sums the lines into the
 * bottom boxes for goods, discount, tax and grand total. Picking a customer or a price list fills
 * empty header fields and missing prices. Further paths import lines from Excel through
 * ColHopDong, export or print the quotation, and open deposit receipts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using TalriRo;
using PrineVo.Core.DataFuncs;
using TalriRo.Forms;
using WelteRex;
using ValvaTix;
using PrineVo.Reports;
using PrineVo.ImportExport;
using EvteRo.Pos_BanHang;
using PrineVo.Core;
using OfficeOpenXml;
using static PrineVo.Views;
using PrineVo.Controls.Attachment;
using EvteRo.Pos_ThuChi;

namespace EvteRo.Pos_GiaCong
{
    [MenuForm("lblS1001_BaoGia")]
    public class S09F_PhieuBaoGia : SydaraFormChungTu
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private SydaraComboBox cboThueSuat;
        private SydaraTextBox txtID2;
        private DateEditor dtpNgayLap;
        private SydaraComboBox cboMaBG;
        /// <summary>
        /// Holds the two menu items that open a deposit receipt form, one for cash and one for
        /// bank.
        /// </summary>
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private GroupBox grpLeft;
        private SydaraTextBox txtTenHD;
        private SydaraComboBox cboMaKH;
        private SydaraTextBox txtGhiChu;
        private SydaraComboBox cboMaDA;
        private GroupBox grpRight;
        private AttachmentUploader atuAttachment;
        private AdaCheckBox chkKhoaSo;
        private DateEditor dtpNgayGiao;
        private SydaraTextBox txtNguoiLienHe;
        private SydaraTextBox txtDcGiaoHang;
        private SydaraComboBox cboMaNVLap;
        private SydaraTextBox txtDiaChi;
        private SydaraComboBox cboMaNVKD;
        private SydaraTextBox txtDienThoai;
        /// <summary>
        /// Read-only total boxes (goods, total, tax, discount below) that TinhTongTien refills from
        /// the grid after every change to a line.
        /// </summary>
        private SydaraNumber txtTienHang;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienThue;
        /// <summary>
        /// Deposit amount; when it is above zero and the form is not editing, SetEnableControl
        /// enables the bottom menu button.
        /// </summary>
        private SydaraNumber txtTienCoc;
        private SydaraTextBox txtTenKH;
        private SydaraNumber txtTienCK;
        #endregion

        #region Constructor

        /// <summary>
        /// Opens with an empty ID and no copy, so the form starts in add-new mode.
        /// </summary>
        public S09F_PhieuBaoGia() : this("", false)
        {
        }

        /// <summary>
        /// An empty ID1 or copy=true gives AddNew mode; any other ID opens that document in View
        /// mode. The header and item queries and the quotation counter are set here, after
        /// InitializeComponent.
        /// </summary>
        public S09F_PhieuBaoGia(string ID1 = "", bool copy = false)
        {
            InitializeComponent();
            strID1 = ID1;
            IsCopy = copy;
            Mode = string.IsNullOrEmpty(strID1) || IsCopy ? Status_Form.AddNew : Status_Form.View;
            Counter = TalriRo.ModCounter.PhieuBaoGia;
            entity.SqlGetInfo = PosHopDong.SqlGetHopDongInfo;
            entity.SqlGetItem = PosHopDong.SqlGetHopDongItem;
        }

        #endregion

        #region Menus

        /// <summary>
        /// The name "btnAddRow" must match the one SetEnableControl passes to QuickButtonEnabled,
        /// or the button's enabled state will not follow edit mode.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();

            buttons.Add(ButtonEvent.WithClick(
                "btnAddRow",
                "Thêm dòng",
                BtnAddRow_Click
            ));

            return buttons;
        }

        #endregion

        #region Lưới

        /// <summary>
        /// Also called at the end of an Excel import, after the grid gets a new DataSource, so
        /// column formats and the money format of the total boxes are applied again.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("", 0);
            PosGiaCongs.FormatGroupLenh(g);
            SydaraNumber.SetFormatThanhTien(txtTienHang, txtTienThue, txtTongTien);
        }
        #endregion

        #region Xử lý chung

        /// <summary>
        /// Any non-empty message from CheckDataBeforeSave is shown and returning false stops the
        /// save; only a clean check defers to the base class.
        /// </summary>
        protected override bool BeforeSave()
        {
            var err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// An unsaved document has no strID1, so there is nothing to delete; Close is passed as the
        /// callback to run after deletion.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(strID1))
                return;

            PosHopDong.DeleteBaoGia(strID1, txtID2.Text, (Action)(() => Close()));
        }
        #endregion

        #region Sự kiện

        /// <summary>
        /// FillRowInfo is passed as a callback so the export header row gets the project, VAT rate
        /// and contact columns added here.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PosExportHopDong.DoExportBaoGia(this.Entity.dtInfo, this.g.Table, FillRowInfo, true);
        }

        /// <summary>
        /// The combo's display value is read as a percent: goods 1,000,000 at rate 10 gives tax
        /// 1,000,000 × 10 / 100 = 100,000. TinhTongTien then recomputes the grand total.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (cboThueSuat.SelectedValue.ToString().Length > 0)
                txtTienThue.Text = Fields.ToText(Fields.ToDouble(txtTienHang.Text) * Fields.ToDouble(cboThueSuat.aaValueName) / 100, "");
            TinhTongTien();
        }

        /// <summary>
        /// A typed tax amount survives TinhTongTien only while no tax rate is chosen, because a
        /// chosen rate makes TinhTongTien overwrite the tax.
        /// </summary>
        private void txtTienThue_Validated(object sender, EventArgs e)
        {

            TinhTongTien();
        }

        /// <summary>
        /// With no customer record, only address and phone are cleared. Otherwise delivery-address
        /// and contact suggestions are loaded, and only empty boxes are filled, so values already
        /// typed are kept.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            var dr = DataUtil.FirstRow(DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue));
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                return;
            }

            var l_options = DanhMucs.GetListDCGiaoHang(cboMaKH.SelectedValue);
            txtDcGiaoHang.AddSuggestSource(l_options);

            var l_options_contact = DanhMucs.GetListNguoiLienHe(cboMaKH.SelectedValue);
            txtNguoiLienHe.AddSuggestSource(l_options_contact);

            if (txtTenKH.IsEmpty)
            {
                txtTenKH.Text = Fields.ToText(dr["TenKH"], "");
            }

            if (txtDiaChi.IsEmpty)
            {
                txtDiaChi.Text = Fields.ToText(dr["DiaChi"], "");
            }
            if (txtDienThoai.IsEmpty)
            {
                txtDienThoai.Text = Fields.ToText(dr["DienThoai"], "");
            }
            if (txtNguoiLienHe.IsEmpty)
            {
                txtNguoiLienHe.Text = Fields.ToText(dr["NguoiLienHe"], "");
            }
            if (txtDcGiaoHang.IsEmpty)
            {
                txtDcGiaoHang.Text = Fields.ToText(dr["DiaChiGiaoHang"], "");
            }

            // The customer's own price list is preferred, with the default wholesale list passed
            // to Fields.ToText as the fallback value.
            if (cboMaBG.IsEmpty)
            {
                cboMaBG.SelectedValue = Fields.ToText(dr["MaBG"], PosLookup.GetBangGiaMacDinh(LoaiBangGia.BanSi));
            }
        }
        /// <summary>
        /// Enter in the description box moves editing to the first non-fixed cell of the grid.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        /// <summary>
        /// Runs only when a price list is chosen and the grid has a table. Redraw is switched off
        /// for the loop and turned back on in finally, even when an error is shown.
        /// </summary>
        private void cboMaBG_aaItemChanged(object sender, EventArgs e)
        {
            if (this.cboMaBG.IsEmpty || this.g.Table == null)
            {
                return;
            }
            try
            {
                this.g.Redraw = false;

                // Prices are filled only for a new form, and only on lines whose DonGia is zero or
                // negative; lines that already have a price keep it.
                if (this.IsNewForm)
                {
                    DataTable tbHangHoa = this.g.FindCombo("MaBienThe").DataSource;
                    foreach (DataRow drCT in this.g.Table.Rows)
                    {
                        object maVT = drCT["MaHang"];
                        // The lookup key becomes MaBienThe whenever it differs from MaHang. Single
                        // quotes are doubled so the code is valid inside the DataTable.Select
                        // filter.
                        if (!maVT.ToString().Equals(drCT["MaBienThe"]))
                        {
                            maVT = drCT["MaBienThe"];
                        }
                        DataRow[] foundRows = tbHangHoa.Select(string.Format("Code='{0}'", maVT.ToString().Replace("'", "''")));
                        if (foundRows.Length != 0)
                        {
                            double soLuong = Fields.ToDouble(drCT["SoLuong"]);
                            double donGia = Fields.ToDouble(drCT["DonGia"]);
                            if (donGia <= 0)
                            {
                                // Example: quantity 10, GiaBanSi 50,000 and CK 5 give TienCK 10 ×
                                // 50,000 × 5 / 100 = 25,000 and ThanhTien 500,000 − 25,000 =
                                // 475,000.
                                drCT["DonGia"] = foundRows[0]["GiaBanSi"];
                                donGia = Fields.ToDouble(drCT["DonGia"]);
                                drCT["TienCK"] = soLuong * donGia * Fields.ToDouble(drCT["CK"]) / 100;
                                drCT["ThanhTien"] = soLuong * donGia - Fields.ToDouble(drCT["TienCK"]);
                            }

                        }
                    }
                }
                TinhTongTien();
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
            finally
            {
                this.g.Redraw = true;
            }
        }

        #endregion

        #region Master Detail

        /// <summary>
        /// The goods combo in the grid calls sfBarcode_aaItemSelected when an item is picked; the
        /// other calls bind header combos to their lookup lists.
        /// </summary>
        protected override void Setupform()
        {

            PosEditor.ComboGrid_MaHangGiaBan(g, sfBarcode_aaItemSelected);
            PosEditor.ComboGrid_DVT(g, "TenDVT");
            PosEditor.ComboMaster_MaNVLap(cboMaNVLap);
            PosEditor.ComboMaster_MaNV(cboMaNVKD);
            PosEditor.ComboMaster_KhachHang(cboMaKH);
            PosEditor.ComboMaster_BangGiaBan(cboMaBG);
            PosEditor.ComboMaster_MaDA(cboMaDA);
            PosEditor.ComboThueSuat(cboThueSuat);

            this.tabFormInfo.SelectedTab = this.tabPageInfo;

        }

        /// <summary>
        /// Reads MaKH from header row 0, so dtInfo must already hold a row. Called from
        /// ReadOnlyMode and EditMode.
        /// </summary>
        private void SetDataControl()
        {

            var l_options = DanhMucs.GetListDCGiaoHang(Fields.ToText(Entity.dtInfo.Rows[0]["MaKH"], ""));
            this.txtDcGiaoHang.AddSuggestSource(l_options);

            atuAttachment.LoadChungTu(strID1);
        }

        /// <summary>
        /// The creating-employee combo stays locked in every mode. The bottom menu needs view mode
        /// and a positive deposit; adding rows follows the edit state.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            this.QuickButtonEnabled("btnMenuBottom", (!IsEnable && this.txtTienCoc.NumValue > 0.0));
            this.QuickButtonEnabled("btnAddRow", IsEnable);
        }

        /// <summary>
        /// Collects every failed check into one message. Focus goes to the control of the first
        /// failed check, in check order. An empty return means the data may be saved.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string err = "";
            int focus = 0;
            if (txtID2.IsEmpty && txtID2.AllowEdit) // an auto-numbered (read-only) box gets its number at the save
            {
                err += "Chưa nhập mã hợp đồng.\r\n";
                if (focus == 0)
                    focus = 1;
            }
            string scode = "";
            // IsValidNhapMa fills scode with the text that is appended after "Mã hợp đồng" when
            // the number is rejected.
            if (!txtID2.IsValidNhapMa(ref scode))
            {
                err += "Mã hợp đồng " + scode + "\r\n";
                if (focus == 0)
                    focus = 1;
            }

            if (cboMaKH.IsEmpty)
            {
                err += "Chưa chọn người mua (khách hàng).\r\n";
                if (focus == 0)
                    focus = 3;
            }

            if (g.Table.Rows.Count <= 0)
                err += "Lưới dữ liệu không có chi tiết.";

            if (dtpNgayGiao.IsEmpty)
            {
                err += "Ngày Giao không được để trống.";
                if (focus == 0)
                    focus = 4;
            }

            if (cboMaBG.IsEmpty)
            {
                err += "Chưa chọn bảng giá bán.\r\n";
                if (focus == 0)
                    focus = 5;
            }

            switch (focus)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    cboMaNVLap.Focus();
                    break;
                case 3:
                    cboMaKH.Focus();
                    break;

                case 4:
                    dtpNgayGiao.Focus();
                    break;

                case 5:
                    cboMaBG.Focus();
                    break;
            }

            return err;
        }

        /// <summary>
        /// Stamps the header as not cancelled with document type "PBG". Every row that
        /// DataUtil.CanAccess accepts gets the document ID, Huy 0 and a copy of TenHang in
        /// TenHang2.
        /// </summary>
        private void GetDataForSave()
        {
            Entity.dtInfo.Rows[0]["Huy"] = 0;
            Entity.dtInfo.Rows[0]["LoaiCT"] = "PBG";
            foreach (DataRow dr in g.Table.Rows)
            {
                if (!DataUtil.CanAccess(dr))
                    continue;
                dr["ID1"] = strID1;
                dr["Huy"] = 0;
                CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
            }

            this.txtGhiChu.Focus();
        }

        /// <summary>
        /// The stamping must run before UpdateTable so that the stamped values are written. The
        /// header is written before the items.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            this.GetDataForSave();
            db.UpdateTable("select * from S09T_HopDong_INFO", Entity.dtInfo, new object[0]);
            db.UpdateTable("Select * from S09T_HopDong_ITEM", this.g.Table);
        }

        /// <summary>
        /// Example: lines with ThanhTien 475,000 and 200,000 give goods 675,000; at rate 10 the tax
        /// is 67,500 and the total is 742,500. With no rate chosen, the tax box keeps its current
        /// value.
        /// </summary>
        protected override void TinhTongTien()
        {
            DataTable data = this.g.Table;

            this.txtTienCK.NumValue = DataUtil.Sum_Col(data, "TienCK", "");
            this.txtTienHang.NumValue = DataUtil.Sum_Col(data, "ThanhTien", "");

            if (!cboThueSuat.IsEmpty)
            {
                this.txtTienThue.NumValue = (txtTienHang.NumValue) * Fields.ToDouble(cboThueSuat.aaValueName) / 100;
            }

            // ThanhTien is already net of discount, so TienCK is not taken off again.
            this.txtTongTien.NumValue = (txtTienHang.NumValue) + (txtTienThue.NumValue);
        }

        /// <summary>
        /// Works on copies of the header and item tables, so the added name columns never touch the
        /// entity. The tables are named dtInfo and dtItem for the report "S09F_PhieuBaoGia". Errors
        /// are shown instead of being thrown.
        /// </summary>
        private void PrintBC()
        {
            try
            {
                DataTable dt = new DataTable();
                DataSet table = new DataSet();

                DataTable dtInfo = Entity.dtInfo.Copy();
                dtInfo.TableName = "dtInfo";
                DataTable dtItem = this.g.Table.Copy();
                dtItem.TableName = "dtItem";

                DataUtil.AddColumn(dtInfo, "TenKH", null);
                DataUtil.AddColumn(dtInfo, "TenNVLap", null);
                DataUtil.AddColumn(dtInfo, "TenNVKD", null);

                var info = dtInfo.Rows[0];
                info["TenKH"] = cboMaKH.aaValueName;
                info["TenNVLap"] = cboMaNVLap.aaValueName;
                info["TenNVKD"] = cboMaNVKD.aaValueName;

                table.Tables.Add(dtInfo);
                table.Tables.Add(dtItem);

                frmReport.ShowReport(this, table, "S09F_PhieuBaoGia");
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        /// <summary>
        /// A new line starts with zero amounts and both flags false, so discount and total are
        /// computed rather than treated as typed. Errors are only logged.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                this.g[e.Row, "SoLuong"] = 0;
                this.g[e.Row, "DonGia"] = 0;
                this.g[e.Row, "CK"] = 0;
                this.g[e.Row, "STCK"] = 0;
                this.g[e.Row, "TienCK"] = 0;
                this.g[e.Row, "ThanhTien"] = 0;
                this.g[e.Row, "STTien"] = false;
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        /// <summary>
        /// Group node rows are skipped. Quantity, price and CK are read from the current row after
        /// the edit is committed, and the column name decides which amounts are derived.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            if (this.g.Rows[this.g.Row].IsNode)
            {
                return;
            }
            try
            {
                string key = this.g.Cols[e.Col].Name; ;
                double soluong = Fields.ToDouble(this.g.GetValue("SoLuong"));
                double dongia = Fields.ToDouble(this.g.GetValue("DonGia"));
                double ck = Fields.ToDouble(this.g.GetValue("CK"));
                bool isCapNhat = false;

                if (CoreCols.Is("SoLuong", key) || CoreCols.Is("DonGia", key) || CoreCols.Is("CK", key) || CoreCols.Is("TienCK", key))
                {
                    //cập nhật tiền CK
                    if (!CoreCols.Is("CK", key) && !CoreCols.Is("TienCK", key))
                    {
                        // Editing quantity or price recomputes the discount amount from the
                        // percent: 10 × 50,000 × 5 / 100 = 25,000.
                        this.g[this.g.Row, "TienCK"] = soluong * dongia * ck / 100;
                    }

                    // A CK edit recomputes TienCK unless STCK marks a typed amount. STCK is then
                    // true exactly when TienCK differs from the amount the percent gives.
                    if (CoreCols.Is("CK", key))
                    {
                        if (!Fields.ToBool(this.g[this.g.Row, "STCK"]))
                            this.g[this.g.Row, "TienCK"] = soluong * dongia * ck / 100;
                        if (Fields.ToDouble(this.g[this.g.Row, "TienCK"]) == soluong * dongia * ck / 100)
                        {
                            this.g[this.g.Row, "STCK"] = false;
                        }
                        else
                        {
                            this.g[this.g.Row, "STCK"] = true;
                        }
                    }
                    // A typed TienCK derives the percent when quantity × price is non-zero: 30,000
                    // × 100 / (10 × 50,000) = 6.
                    if (CoreCols.Is("TienCK", key))
                    {
                        //cập nhật CK
                        if (Fields.ToDouble(this.g[this.g.Row, "TienCK"]) != 0 && soluong * dongia != 0)
                            this.g[this.g.Row, "CK"] = (Fields.ToDouble(this.g[this.g.Row, "TienCK"]) * 100) / (soluong * dongia);

                        if (Fields.ToDouble(this.g[this.g.Row, "TienCK"]) == soluong * dongia * ck / 100)
                            this.g[this.g.Row, "STCK"] = false;
                        else
                            this.g[this.g.Row, "STCK"] = true;
                    }
                    // ThanhTien is recomputed only while STTien is false, so a total typed by hand
                    // is not overwritten by later edits in this branch.
                    if (!Fields.ToBool(this.g[this.g.Row, "STTien"]))
                        this.g[this.g.Row, "ThanhTien"] = soluong * dongia - Fields.ToDouble(this.g[this.g.Row, "TienCK"]);

                    TinhTongTien();
                }
                else if (CoreCols.Is("ThanhTien", key))
                {
                    if (Fields.ToDouble(this.g[this.g.Row, "ThanhTien"]) != soluong * dongia - ck)
                    {
                        // Marks the total as typed, which stops the branch above from replacing
                        // it.
                        this.g[this.g.Row, "STTien"] = true;
                        TinhTongTien();
                    }
                }

                PosUIHelper.CW_GridAfterEdit(g, key);

                // If the area-quantity helper or the total-price helper reports a change,
                // CapNhatThanhTienRow recomputes the line total and clears STTien.
                if (PosGiaCongs.HopDong_UpdateSoLuongM2(g, key))
                {
                    isCapNhat = true;
                }

                if (PosGiaCongs.UpdateDonGiaTong(g, key, "DonGia"))
                {
                    isCapNhat = true;
                }

                if (isCapNhat)
                {
                    CapNhatThanhTienRow();
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        /// <summary>
        /// Recomputes the discount amount rounded to a whole unit: 3 × 33,333 at 10 % gives
        /// 9,999.9, which rounds to 10,000. STCK records whether the stored amount differed, and
        /// the cell then holds the computed amount, which is returned.
        /// </summary>
        private double CapNhatTienCK(bool isSuaCK)
        {
            double dsCK = Fields.ToDouble(this.g.GetValue("CK"));
            double soluong = Fields.ToDouble(this.g.GetValue("SoLuong"));
            double dongia = Fields.ToDouble(this.g.GetValue("DonGia"));
            double ckTienCK = Fields.ToDouble(this.g.GetValue("TienCK"));
            double tienCKCal = Math.Round(soluong * dongia * dsCK / 100);
            this.g[this.g.Row, "STCK"] = !(tienCKCal == ckTienCK);
            if (!(tienCKCal == ckTienCK))
            {
                this.g[this.g.Row, "TienCK"] = tienCKCal;
                ckTienCK = tienCKCal;
            }
            return ckTienCK;
        }

        /// <summary>
        /// Back-computes the percent to one decimal: TienCK 10,000 on 3 × 33,333 = 99,999 gives
        /// 10.0001, which rounds to 10.0. With a zero gross amount the stored CK is returned
        /// unchanged.
        /// </summary>
        private double CapNhatCK()
        {
            double ck = Fields.ToDouble(this.g.GetValue("CK"));
            double soluong = Fields.ToDouble(this.g.GetValue("SoLuong"));
            double dongia = Fields.ToDouble(this.g.GetValue("DonGia"));
            double ckTienCK = Fields.ToDouble(this.g.GetValue("TienCK"));

            if (soluong * dongia != 0)
            {
                double ckCal = Math.Round(ckTienCK * 100 / (soluong * dongia), 1);
                if (ck != ckCal)
                {
                    this.g.SetValue("CK", ckCal);
                }
                this.g[this.g.Row, "STCK"] = (ck != ckCal);
                ck = ckCal;
            }
            return ck;
        }

        private void CapNhatThanhTienRow()
        {
            double soluong = Fields.ToDouble(this.g.GetValue("SoLuong"));
            double dongia = Fields.ToDouble(this.g.GetValue("DonGia"));
            double ckTienCK = Fields.ToDouble(this.g.GetValue("TienCK"));
            // The total is set to quantity × price − discount amount, so it is no longer a typed
            // one: STTien is cleared and later edits keep the total up to date.
            this.g[this.g.Row, "STTien"] = false;
            this.g[this.g.Row, "ThanhTien"] = soluong * dongia - ckTienCK;
            TinhTongTien();
        }

        private void g_KeyDownEdit(object sender, KeyEditEventArgs e)
        {

        }

        /// <summary>
        /// A null pick is ignored. The editor text is set to the code so the cell being edited
        /// commits it, and name, item code, unit and document ID are copied onto the line.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;

            g.Editor.Text = Fields.ToText(CoreCols.GetString("Code", dr), "");
            g[g.Row, "TenHang"] = CoreCols.GetString("Name", dr);
            g[g.Row, "MaHang"] = CoreCols.GetString("MaHang", dr);

            var maDVT = CoreCols.GetString("DVT", dr);
            g[g.Row, "MaDVT"] = maDVT;
            g[g.Row, "TenDVT"] = PosUIHelper.GetTenDVT(maDVT);
            g[g.Row, "ID1"] = strID1;
            // The line takes the price that the goods cell lists for it, the one of the price list in
            // the box, and its amounts follow as after a typed price.
            if (dr.Table.Columns.Contains("GiaBanSi"))
            {
                g[g.Row, "DonGia"] = Fields.ToDouble(dr["GiaBanSi"], 0);
                // Calls g_AfterEdit with the DonGia column so the same discount, total and sum
                // path runs as for a typed price.
                g_AfterEdit(g, new C1.Win.C1FlexGrid.RowColEventArgs(g.Row, g.Cols.IndexOf("DonGia")));
            }

            // Editing then continues in the quantity cell of the same line.
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
        }

        /// <summary>
        /// The creating employee defaults to the signed-in user's employee ID, and attachments are
        /// loaded for the current strID1.
        /// </summary>
        protected override void NewMode()
        {
            txtTenHD.Focus();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            SysList.Populate(this);

            atuAttachment.LoadChungTu(strID1);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            // A saved document's number cannot be changed in view or edit mode.
            txtID2.AllowEdit = false;
            cboMaBG.SelectedValue = cboMaBG.SelectedValue;
        }

        /// <summary>
        /// When the setting forbids editing after documents are issued, a wholesale invoice found
        /// for this ID blocks the edit and its number is shown in the warning.
        /// </summary>
        protected override bool PreEdit()
        {
            if (!PosThietLap.DHBChoSuaKhiPhatSinhCT)
            {
                string hdSi = PosBanHangs.GetHDSiOfDonHang(strID1);
                if (!string.IsNullOrEmpty(hdSi))
                {
                    Msg.Warning("Đã tạo chứng từ cho đơn hàng này, không được phép sửa.\r\nChứng từ: " + hdSi);
                    return false;
                }
            }
            return base.PreEdit();
        }

        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            txtTenHD.Focus();
        }
        #endregion

        /// <summary>
        /// If a deposit receipt already exists, it is opened read-only after a warning. Otherwise a
        /// new cash receipt opens, and its OnLoadPhieuThu callback fills it from the customer code
        /// taken at click time and header row 0.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            var phieuThu = PosThuChis.GetPhieuThuOfDonHang(strID1);
            if (!string.IsNullOrEmpty(phieuThu.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                var form = new S05F_PhieuThuTien_TTH(phieuThu.ID1, "TM", false);
                form.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(form, false);
            }
            else
            {
                string maKhachHang = cboMaKH.SelectedValue;
                S05F_PhieuThuTien_TTH f = new S05F_PhieuThuTien_TTH("", "TM");
                f.OnLoadPhieuThu = _form => _form.FromDonHangThuTM(maKhachHang, base.Entity.dtInfo.Rows[0]);
                MainUI.OpenForm(f, false);
            }
        }

        /// <summary>
        /// Same flow as the cash receipt, but a new receipt is opened with "NH" in place of "TM".
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            var phieuThu = PosThuChis.GetPhieuThuOfDonHang(strID1);
            if (!string.IsNullOrEmpty(phieuThu.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                var form = new S05F_PhieuThuTien_TTH(phieuThu.ID1, "TM", false);
                form.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(form, false);
            }
            else
            {
                string MaKH = cboMaKH.SelectedValue;
                S05F_PhieuThuTien_TTH f = new S05F_PhieuThuTien_TTH("", "NH");
                f.OnLoadPhieuThu = _form => _form.FromDonHangThuTM(MaKH, base.Entity.dtInfo.Rows[0]);
                MainUI.OpenForm(f, false);
            }
        }


        /// <summary>
        /// The import form is bound to the grid and the item table; sheet reading goes to
        /// OnReadExcel, and totals are redone when the form closes.
        /// </summary>
        protected override void btnF7_Click(object sender, EventArgs e)
        {
            var form = new SydaraFormImport(this.g, this.entity.dtItem, null);
            form.OnReader += new SydaraFormImport.ReadXlsxEventHandler(this.OnReadExcel);
            form.AfterClose += () => TinhTongTien();

            ShowImport(form);
        }

        /// <summary>
        /// Runs ProcessReader inside UIBlock.Block for this form.
        /// </summary>
        private void OnReadExcel(XlsxReader reader)
        {
            UIBlock.Block(this, () => ProcessReader(reader));
        }

        private void ProcessReader(XlsxReader reader)
        {
            // Invoke moves the work onto the thread that owns the form, because WinForms controls
            // such as the grid must be touched from that thread.
            this.Invoke((MethodInvoker)(() =>
            {
                ColHopDong col = new ColHopDong();
                try
                {
                    this.g.Redraw = false;
                    // Existing lines are cleared, so an import replaces the grid's contents
                    // instead of adding to them.
                    this.g.ClearRows();

                    var dtGridView = this.g.Table;
                    var readQueue = reader.GetRows();
                    int stt = 1;
                    while (readQueue.Count > 0)
                    {
                        var row = readQueue.Dequeue();
                        // stt is incremented before use, so the first dequeued sheet row is
                        // checked with stt 2.
                        stt++;
                        if (col.IsHeader(row, stt))
                        {
                            // A header row replaces the column map with one parsed from that sheet
                            // row; rows before any header are checked against the default
                            // ColHopDong.
                            col = ColHopDong.Parse(reader, row.Start.Row);
                            col.Prepare();
                        }
                        else
                        {
                            if (col.ShouldStop(row, stt))
                            {
                                break;
                            }

                            if (col.IsGroup(row, stt))
                            {
                                continue;
                            }

                            if (col.Ignore(row, stt))
                            {
                                continue;
                            }

                            var drGridView = dtGridView.NewRow();
                            drGridView["ID1"] = strID1;

                            col.UpdateRow(row, stt, drGridView);
                            dtGridView.Rows.Add(drGridView);
                        }
                    }
                    this.g.DataSource = dtGridView;
                }
                finally
                {
                    // Runs even when reading fails: formats are reapplied, a positive tax rate
                    // found in the sheet is selected, and totals are recomputed.
                    FormatGrid();

                    var ts = col.FindThueSuat(reader);
                    if (ts > 0)
                    {
                        this.cboThueSuat.SelectedValue = ts.ToString();
                    }

                    this.TinhTongTien();
                }

                // Reached only when reading finishes without an exception.
                col.EndImport();
            }));
        }

        /// <summary>
        /// Adds the export-only columns to the header row's table and fills them. The project shows
        /// as "code - name", the description goes in as HangMuc, and the tax combo's value goes in
        /// as the VAT rate.
        /// </summary>
        private void FillRowInfo(DataRow rowInfo)
        {
            var tb = rowInfo.Table;
            DataUtil.AddColumn(tb, "TenCongTrinh", null);
            DataUtil.AddColumn(tb, "HangMuc", null);
            DataUtil.AddColumn(tb, "SDTNguoiLienHe", null);
            DataUtil.AddColumn(tb, "DiaChiNguoiLienHe", null);
            DataUtil.AddColumn(tb, "TyLeVAT", typeof(double));

            rowInfo["TenCongTrinh"] = cboMaDA.SelectedValue + " - " + cboMaDA.aaValueName;
            rowInfo["HangMuc"] = txtGhiChu.Text;
            rowInfo["TyLeVAT"] = Fields.ToDouble(cboThueSuat.aaValueName);

            // The customer name comes from the combo only when the row has none.
            if (string.IsNullOrEmpty(CoreCols.GetString(Cols.TenKH, rowInfo)))
            {
                CoreCols.SetValue(Cols.TenKH, rowInfo, cboMaKH.aaValueName);
            }

            var drKH = DataUtil.FirstRow(DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue));
            if (drKH != null)
            {
                rowInfo["SDTNguoiLienHe"] = drKH["SDTNguoiLienHe"];
                rowInfo["DiaChiNguoiLienHe"] = drKH["DiaChiNguoiLienHe"];
                // The customer record's contact name is used only when the contact box is empty;
                // otherwise the row's own NguoiLienHe stays.
                if (txtNguoiLienHe.IsEmpty)
                {
                    rowInfo["NguoiLienHe"] = drKH["NguoiLienHe"];
                }
            }
        }

        /// <summary>
        /// Nothing happens on a line without MaBienThe. Otherwise the helper deletes rows and calls
        /// TinhTongTien afterwards.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            var maHang = CoreCols.GetString(Cols.MaBienThe, g);
            if (string.IsNullOrEmpty(maHang))
            {
                return;
            }
            g.CallDeleteRows(TinhTongTien);
        }

        /// <summary>
        /// The new line is placed under the current group by the helper, which then calls
        /// TinhTongTien.
        /// </summary>
        private void BtnAddRow_Click(object sender, EventArgs e)
        {
            PosGiaCongs.AddNewRowUnderGroup(this.g, TinhTongTien);
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the grid's AfterEdit, KeyDownEdit and AfterAddRow events,
        /// the item-changed events of the tax, price-list and customer combos, and the two receipt
        /// menu items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S09F_PhieuBaoGia));
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.cboThueSuat = new PrineVo.SydaraComboBox();
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.txtTenHD = new PrineVo.SydaraTextBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.cboMaDA = new PrineVo.SydaraComboBox();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.txtNguoiLienHe = new PrineVo.SydaraTextBox();
            this.txtDcGiaoHang = new PrineVo.SydaraTextBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtDiaChi = new PrineVo.SydaraTextBox();
            this.cboMaNVKD = new PrineVo.SydaraComboBox();
            this.txtDienThoai = new PrineVo.SydaraTextBox();
            this.atuAttachment = new PrineVo.Controls.Attachment.AttachmentUploader();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.dtpNgayGiao = new PrineVo.DateEditor();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.txtTienCoc = new PrineVo.SydaraNumber();
            this.txtTenKH = new PrineVo.SydaraTextBox();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuBottom.SuspendLayout();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienCoc);
            this.pnlBottom.Controls.Add(this.txtTienThue);
            this.pnlBottom.Location = new System.Drawing.Point(1, 637);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 168);
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 466);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 424);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.txtTenKH);
            this.tabPageMore.Controls.Add(this.atuAttachment);
            this.tabPageMore.Controls.Add(this.txtDienThoai);
            this.tabPageMore.Controls.Add(this.txtNguoiLienHe);
            this.tabPageMore.Controls.Add(this.txtDiaChi);
            this.tabPageMore.Controls.Add(this.txtDcGiaoHang);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.cboMaNVKD);
            this.tabPageMore.Controls.Add(this.dtpNgayGiao);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 424);
            // 
            // g
            // 
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.Size = new System.Drawing.Size(1233, 427);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.KeyDownEdit += new C1.Win.C1FlexGrid.KeyEditEventHandler(this.g_KeyDownEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(209, 48);
            this.ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(32, 32);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(208, 22);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(208, 22);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(6, 36);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(420, 25);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // cboThueSuat
            // 
            this.cboThueSuat.aaCodeWidth = 130;
            this.cboThueSuat.aaLabel = "Thuế suất";
            this.cboThueSuat.aaLabelWidth = 100;
            this.cboThueSuat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboThueSuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboThueSuat.BackColor = System.Drawing.Color.Transparent;
            this.cboThueSuat.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboThueSuat.Label = "Thuế suất";
            this.cboThueSuat.Location = new System.Drawing.Point(5, 62);
            this.cboThueSuat.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboThueSuat.Name = "cboThueSuat";
            this.cboThueSuat.Size = new System.Drawing.Size(421, 25);
            this.cboThueSuat.TabIndex = 2;
            this.cboThueSuat.aaItemChanged += new System.EventHandler(this.cboThueSuat_aaItemChanged);
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.Label = "Số phiếu";
            this.txtID2.AllowEdit = true;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Số phiếu";
            this.txtID2.Location = new System.Drawing.Point(6, 10);
            this.txtID2.Name = "txtID2";
            this.txtID2.AllowEdit = true;
            this.txtID2.Size = new System.Drawing.Size(420, 25);
            this.txtID2.TabIndex = 0;
            // 
            // cboMaBG
            // 
            this.cboMaBG.aaCodeWidth = 130;
            this.cboMaBG.aaLabel = "Bảng giá";
            this.cboMaBG.aaLabelWidth = 100;
            this.cboMaBG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBG.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaBG.Label = "Bảng giá";
            this.cboMaBG.Location = new System.Drawing.Point(5, 88);
            this.cboMaBG.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaBG.Name = "cboMaBG";
            this.cboMaBG.Size = new System.Drawing.Size(421, 25);
            this.cboMaBG.TabIndex = 4;
            this.cboMaBG.aaItemChanged += new System.EventHandler(this.cboMaBG_aaItemChanged);
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLeft.Controls.Add(this.txtTenHD);
            this.grpLeft.Controls.Add(this.cboMaKH);
            this.grpLeft.Controls.Add(this.txtGhiChu);
            this.grpLeft.Controls.Add(this.cboMaDA);
            this.grpLeft.Location = new System.Drawing.Point(6, 49);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(790, 117);
            this.grpLeft.TabIndex = 309;
            this.grpLeft.TabStop = false;
            // 
            // txtTenHD
            // 
            this.txtTenHD.aaForeColor = System.Drawing.Color.Black;
            this.txtTenHD.Label = "Tên báo giá";
            this.txtTenHD.AllowEdit = true;
            this.txtTenHD.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenHD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenHD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenHD.BackColor = System.Drawing.Color.White;
            this.txtTenHD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenHD.Label = "Tên báo giá";
            this.txtTenHD.Location = new System.Drawing.Point(9, 36);
            this.txtTenHD.Name = "txtTenHD";
            this.txtTenHD.AllowEdit = true;
            this.txtTenHD.Size = new System.Drawing.Size(776, 24);
            this.txtTenHD.TabIndex = 8;
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 180;
            this.cboMaKH.aaLabel = "Khách hàng";
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.aaVisibleAddNew = true;
            this.cboMaKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(8, 10);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(777, 25);
            this.cboMaKH.TabIndex = 5;
            this.cboMaKH.aaItemChanged += new System.EventHandler(this.cboMaKH_aaItemChanged);
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(9, 87);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new System.Drawing.Size(776, 24);
            this.txtGhiChu.TabIndex = 9;
            // 
            // cboMaDA
            // 
            this.cboMaDA.aaCodeWidth = 180;
            this.cboMaDA.aaLabel = "Công trình";
            this.cboMaDA.aaLabelWidth = 100;
            this.cboMaDA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaDA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaDA.Label = "Công trình";
            this.cboMaDA.Location = new System.Drawing.Point(8, 61);
            this.cboMaDA.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDA.Name = "cboMaDA";
            this.cboMaDA.Size = new System.Drawing.Size(777, 25);
            this.cboMaDA.TabIndex = 9;
            // 
            // grpRight
            // 
            this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpRight.Controls.Add(this.cboMaBG);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Controls.Add(this.cboThueSuat);
            this.grpRight.Controls.Add(this.dtpNgayLap);
            this.grpRight.Location = new System.Drawing.Point(801, 49);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(432, 117);
            this.grpRight.TabIndex = 1512;
            this.grpRight.TabStop = false;
            // 
            // txtNguoiLienHe
            // 
            this.txtNguoiLienHe.aaForeColor = System.Drawing.Color.Black;
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.aaLabelWidth = 120;
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiLienHe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNguoiLienHe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiLienHe.BackColor = System.Drawing.Color.White;
            this.txtNguoiLienHe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.Location = new System.Drawing.Point(0, 31);
            this.txtNguoiLienHe.Name = "txtNguoiLienHe";
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.Size = new System.Drawing.Size(775, 27);
            this.txtNguoiLienHe.TabIndex = 317;
            // 
            // txtDcGiaoHang
            // 
            this.txtDcGiaoHang.aaForeColor = System.Drawing.Color.Black;
            this.txtDcGiaoHang.Label = "ĐC giao hàng";
            this.txtDcGiaoHang.aaLabelWidth = 120;
            this.txtDcGiaoHang.AllowEdit = true;
            this.txtDcGiaoHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDcGiaoHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDcGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDcGiaoHang.BackColor = System.Drawing.Color.White;
            this.txtDcGiaoHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDcGiaoHang.Label = "ĐC giao hàng";
            this.txtDcGiaoHang.Location = new System.Drawing.Point(0, 107);
            this.txtDcGiaoHang.Name = "txtDcGiaoHang";
            this.txtDcGiaoHang.AllowEdit = true;
            this.txtDcGiaoHang.Size = new System.Drawing.Size(775, 24);
            this.txtDcGiaoHang.TabIndex = 316;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 180;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.White;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(-1, 133);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(776, 25);
            this.cboMaNVLap.TabIndex = 312;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.Color.Black;
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.aaLabelWidth = 120;
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.White;
            this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.Location = new System.Drawing.Point(0, 83);
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.Size = new System.Drawing.Size(775, 23);
            this.txtDiaChi.TabIndex = 314;
            // 
            // cboMaNVKD
            // 
            this.cboMaNVKD.aaCodeWidth = 180;
            this.cboMaNVKD.aaLabel = "NV kinh doanh";
            this.cboMaNVKD.aaLabelWidth = 120;
            this.cboMaNVKD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVKD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVKD.BackColor = System.Drawing.Color.White;
            this.cboMaNVKD.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVKD.Label = "NV kinh doanh";
            this.cboMaNVKD.Location = new System.Drawing.Point(-1, 159);
            this.cboMaNVKD.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVKD.Name = "cboMaNVKD";
            this.cboMaNVKD.Size = new System.Drawing.Size(776, 25);
            this.cboMaNVKD.TabIndex = 313;
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.Color.Black;
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.aaLabelWidth = 120;
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.White;
            this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.Location = new System.Drawing.Point(0, 58);
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.Size = new System.Drawing.Size(775, 24);
            this.txtDienThoai.TabIndex = 315;
            // 
            // atuAttachment
            // 
            this.atuAttachment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.atuAttachment.BackColor = System.Drawing.Color.White;
            this.atuAttachment.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.atuAttachment.Location = new System.Drawing.Point(787, 45);
            this.atuAttachment.Name = "atuAttachment";
            this.atuAttachment.Size = new System.Drawing.Size(419, 94);
            this.atuAttachment.TabIndex = 320;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Location = new System.Drawing.Point(1076, 18);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(128, 20);
            this.chkKhoaSo.TabIndex = 319;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // dtpNgayGiao
            // 
            this.dtpNgayGiao.Label = "Ngày giao";
            this.dtpNgayGiao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayGiao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayGiao.BackColor = System.Drawing.Color.White;
            this.dtpNgayGiao.Label = "Ngày giao";
            this.dtpNgayGiao.Location = new System.Drawing.Point(781, 14);
            this.dtpNgayGiao.Name = "dtpNgayGiao";
            this.dtpNgayGiao.AllowEdit = true;
            this.dtpNgayGiao.Size = new System.Drawing.Size(227, 24);
            this.dtpNgayGiao.TabIndex = 318;
            this.dtpNgayGiao.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.aaLabelWidth = 70;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(254, 6);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.NumValue = 0D;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Size = new System.Drawing.Size(206, 24);
            this.txtTienHang.TabIndex = 243;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(947, 6);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.NumValue = 0D;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Size = new System.Drawing.Size(262, 24);
            this.txtTongTien.TabIndex = 246;
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienThue.Label = "Tiền thuế";
            this.txtTienThue.aaLabelWidth = 70;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.Label = "Tiền thuế";
            this.txtTienThue.Location = new System.Drawing.Point(710, 6);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.NumValue = 0D;
            this.txtTienThue.AllowEdit = true;
            this.txtTienThue.Size = new System.Drawing.Size(206, 24);
            this.txtTienThue.TabIndex = 244;
            // 
            // txtTienCoc
            // 
            this.txtTienCoc.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCoc.Label = "Tiền đặt cọc";
            this.txtTienCoc.aaLabelWidth = 90;
            this.txtTienCoc.AllowEdit = true;
            this.txtTienCoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCoc.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCoc.Label = "Tiền đặt cọc";
            this.txtTienCoc.Location = new System.Drawing.Point(4, 6);
            this.txtTienCoc.Name = "txtTienCoc";
            this.txtTienCoc.NumValue = 0D;
            this.txtTienCoc.AllowEdit = true;
            this.txtTienCoc.Size = new System.Drawing.Size(232, 24);
            this.txtTienCoc.TabIndex = 245;
            // 
            // txtTenKH
            // 
            this.txtTenKH.aaForeColor = System.Drawing.Color.Black;
            this.txtTenKH.Label = "Tên KH";
            this.txtTenKH.aaLabelWidth = 120;
            this.txtTenKH.AllowEdit = true;
            this.txtTenKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH.BackColor = System.Drawing.Color.White;
            this.txtTenKH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKH.Label = "Tên KH";
            this.txtTenKH.Location = new System.Drawing.Point(0, 5);
            this.txtTenKH.Name = "txtTenKH";
            this.txtTenKH.AllowEdit = true;
            this.txtTenKH.Size = new System.Drawing.Size(773, 25);
            this.txtTenKH.TabIndex = 323;
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.aaLabelWidth = 80;
            this.txtTienCK.AllowEdit = true;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(476, 6);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.NumValue = 0D;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Size = new System.Drawing.Size(216, 24);
            this.txtTienCK.TabIndex = 249;
            // 
            // S09F_PhieuBaoGia
            // 
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Name = "S09F_PhieuBaoGia";
            this.Text = "BÁO GIÁ";
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuBottom.ResumeLayout(false);
            this.grpLeft.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
