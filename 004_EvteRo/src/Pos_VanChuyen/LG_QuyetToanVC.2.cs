/*
 * Drives a transport settlement document with three tables keyed by ID1: the header in
 * LG_QuyetToanVC_INFO, the item rows in LG_QuyetToanVC_ITEM and the cost rows in
 * LG_QuyetToanVC_CPHI. The user picks a dispatch order through btnTimDH_Click, and DoSelectedItem
 * copies its rows into Entity.dtItem and its values into the header controls. Opening the cost tab
 * fetches a default fee list (getData_MaPhi) and merges it into dtCPhi (reloadGvCphi). dtCPhi is
 * bound to gCP and is shared by loading, totals, validation, saving and printing. TinhTongTien
 * recomputes every total box after edits, row deletes and loads. Saving runs BeforeSave
 * (CheckDataBeforeSave), then Save (GetDataForSave and three ExecUpdate calls), then AfterSave,
 * which posts the document and reveals the advance-refund button.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using PrineVo.UIControls.Grid;
using static PrineVo.Views;
using EvteRo.Pos_Common;
using EvteRo.Pos_Kho;
using EvteRo.Pos_ThuChi;
using EvteRo.Lookup.Handlers;
using C1.Win.C1FlexGrid;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;



namespace EvteRo.Pos_VanChuyen
{
    [MenuForm("lblLG_QuyetToanVC")]
    public partial class LG_QuyetToanVC : SydaraFormChungTu
    {
        /// <summary>
        /// Cost rows. The load action replaces this table, so gCP is rebound to it in NewMode,
        /// EditMode and ReadOnlyMode after loading.
        /// </summary>
        private DataTable dtCPhi;
        /// <summary>
        /// Cache of the last fetched fee list. While it holds rows, switching to the cost tab does
        /// not fetch again; btnGetDSCphi_Click clears it to force a fresh fetch.
        /// </summary>
        private DataTable dtMaPhi;
        #region Constructor

        /// <summary>
        /// Delegates with an empty ID1 and no copy flag, so the form opens in New mode.
        /// </summary>
        public LG_QuyetToanVC()
            : this("", false)
        {

        }

        public LG_QuyetToanVC(string ID1, bool copy)
            : base()
        {
            InitializeComponent();

            this.strID1 = ID1;
            this.IsCopy = copy;
            // An empty ID1 or a copy request gives New mode, and anything else gives Edit. For
            // example, ("QT001", true) opens as New, so the copy is saved under fresh IDs.
            this.Mode = (string.IsNullOrEmpty(ID1) || IsCopy) ? Status_Form.New : Status_Form.Edit;
            this.dtCPhi = new DataTable();
            this.dtMaPhi = new DataTable();

            this.Counter = TalriRo.ModCounter.QuyetToanVC;

            this.entity.HasLangParam = false;

            entity.SqlGetInfo = "select * from LG_QuyetToanVC_INFO where ID1 = @ID1";

            // Runs when the entity loads its items. It fills dtItem and also reassigns dtCPhi, so
            // any earlier gCP binding points at the old table until a mode method rebinds it.
            entity.LoadItemAction = () =>
            {
                string sql = @"select * from LG_QuyetToanVC_ITEM where ID1 = @ID1";
                this.entity.dtItem = Db.QueryReturnTable(sql, "@ID1", SqlDbType.NVarChar, this.Entity.ID1);
                this.dtCPhi = Db.QueryReturnTable("SELECT * FROM dbo.LG_QuyetToanVC_CPHI where ID1 = @ID1", "@ID1", System.Data.SqlDbType.NVarChar, Entity.ID1);
            };

        }

        #endregion

        #region *** RaiseEvent_Interface ***/

        #endregion

        #region *** RaiseEvent_Form_Form ***/

        private void LG_QuyetToanVC_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #region *** RaiseEvent_Form_Control ***/

        /// <summary>
        /// The ids added here are the names later passed to QuickButtonVisible and
        /// QuickButtonEnabled, so they must stay in step.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();

            buttons.Add(ButtonEvent.WithClick("btnTimLDX", "Tìm lệnh điều xe", btnTimDH_Click));
            buttons.Add(ButtonEvent.WithClick("btnGetDSCphi", "Lấy DS Chi Phí", btnGetDSCphi_Click));
            buttons.Add(ButtonEvent.WithClick("btnHoanUngTX", "Hoàn ứng tài xế", btnHoanUngTX_Click));


            return buttons;
        }

        /// <summary>
        /// Settles the driver's advance. A surplus opens a receipt form and a shortfall opens a
        /// payment form; if a linked document already exists, it is opened read-only instead.
        /// </summary>
        private void btnHoanUngTX_Click(object sender, EventArgs e)
        {
            if (StringUtils.IsNullOrEmpty(cboTaiXe.SelectedValue))
            {
                Msg.Info("Bạn chưa chọn tài xế", "");
                return;

            }

            // Advance minus txtTongChiPhi, which TinhTongTien leaves as the cost total less the
            // thu hộ and chi hộ amounts. For example, 5,000,000 − 3,200,000 = 1,800,000 > 0 gives
            // a receipt, and 5,000,000 − 6,000,000 = −1,000,000 goes to the payment branch;
            // exactly 0 also goes there.
            double ThuHoanUng = txtTongTamUng.NumValue - txtTongChiPhi.NumValue;

            if (ThuHoanUng > 0)
            {
                // Tài xế trả thừa tạm ứng, tạo phiếu thu
                var doc = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
                // A non-empty ID1 on the looked-up document means one was already created for this
                // ID1, so it is shown read-only rather than duplicated.
                if (!string.IsNullOrEmpty(doc.ID1))
                {
                    Msg.Warning("Đã lập phiếu thu hoàn ứng cho quyết toàn này");
                    var form = new S05F_PhieuThuTien_TTH(doc.ID1);
                    form.PTMode = PTMode.ReadOnly;
                    TalriRo.MainUI.OpenForm(form);

                }
                else
                {
                    string TenKH = cboTaiXe.SelectedValue;
                    string MaKH = cboTaiXe.SelectedValue;

                    var form = new S05F_PhieuThuTien_TTH("");
                    // The lambda runs when the new receipt form loads, using the header row and
                    // the amount captured here.
                    form.OnLoadPhieuThu = f => f.FromQuyetToanVC(TenKH, this.Entity.dtInfo.Rows[0], ThuHoanUng);
                    TalriRo.MainUI.OpenForm(form);

                }

            }
            else
            {
                // Tài xế thiếu tạm ứng , tạo phiếu chi
                var doc = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
                if (!string.IsNullOrEmpty(doc.ID1))
                {
                    Msg.Warning("Đã lập phiếu chi hoàn ứng cho quyết toàn này");

                    var form = new S05F_PhieuChiTien_CTH(doc.ID1);
                    form.PTMode = PTMode.ReadOnly;
                    TalriRo.MainUI.OpenForm(form);
                }
                else
                {
                    string MaKH = cboTaiXe.SelectedValue;
                    var form = new S05F_PhieuChiTien_CTH("");
                    // The amount is negated so the payment form receives a positive value;
                    // −1,000,000 becomes 1,000,000.
                    form.DoOnLoad = f => f.LoadThongTinFromQuyetToanVC(MaKH, this.entity.drInfo, ThuHoanUng * -1);
                    TalriRo.MainUI.OpenForm(form);
                }


            }
        }

        /// <summary>
        /// Empty gCP rows are removed first so a blank trailing row is not reported as missing
        /// MaPhi or TongTien. Any non-empty message stops the save.
        /// </summary>
        protected override bool BeforeSave()
        {
            gCP.aaDeleteRowNull();
            // Kiem tra cac dieu kien truoc khi luu
            string mess = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(mess))
            {
                Msg.Warning(mess);
                return false;
            }


            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {


            // Delete (F5) passes the current ID1 and ID2 and hands DoClose to
            // Logistics.DeleteQuyetToanVC.
            Logistics.DeleteQuyetToanVC(base.strID1, this.txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Export (F8) uses the same enriched info table that PrintBC puts in its report
            // dataset.
            DataTable info = PopulateDtInfo();

            ShowExport(info, "QuyetToanVC");
        }

        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            string MaPhi = g.GetString("MaTuyenGH");
            string MaMaPhi = gCP.GetString("MaPhi");
            if (string.IsNullOrEmpty(MaPhi) == true)
                return;
            try
            {
                // Only the grid on the visible tab loses its current row, and only after the user
                // answers Yes.
                if (this.tabFormInfo.SelectedTab == this.tabPageInfo)
                {
                    if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + MaPhi + "]") != DialogResult.Yes)
                        return;
                    g.Rows.Remove(g.Row);
                }
                else if (this.tabFormInfo.SelectedTab == this.tabQuyetToanCP)
                {
                    if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + MaMaPhi + "]") != DialogResult.Yes)
                        return;
                    gCP.Rows.Remove(gCP.Row);
                }

                // Totals are recomputed because they are subtotals read back from the grids.
                TinhTongTien();

            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Enter in the notes box moves focus to g.
        /// </summary>
        private void txtGhiChu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                g.Focus();
            }
        }
        #endregion

        #region *** RaiseEvent_Central_Control ***

        /// <summary>
        /// Binds lookup sources to the combos and to the grid column editors. The NhaXe lookup is
        /// set here only when chkXeNgoai is checked; otherwise chkXeNgoai_CheckedChanged sets it
        /// later.
        /// </summary>
        protected override void Setupform()
        {
            cboTaiXe.LookupKey = typeof(LookupTaiXe);
            LookupNhanVien.ComboMaster_MaNV(cboPhuXe);

            #region *** cboNhaXe ***

            #region Kiểm tra
            if (chkXeNgoai.Checked)
            {
                this.cboNhaXe.LookupKey = typeof(LookupNhaXe);
            }

            #endregion

            #endregion


            #region *** cboLoaiXe ***

            this.cboLoaiXe.LookupKey = typeof(LookupLoaiXe);

            #endregion

            #region *** cboSoXe ***
            cboSoXe.LookupKey = typeof(LookupSoXe);

            #endregion

            #region *** cboSoMooc ***
            this.cboSoMooc.LookupKey = typeof(LookupMooc);

            #endregion

            #region *** cboMaKho ***

            cboMaKho.LookupKey = typeof(LookupKho);

            #endregion

            #region *** cboMaBG ***

            this.cboMaBG.LookupKey = typeof(LookupBangGiaSi);


            #endregion

            #region *** cboLoaiDHVC ***

            // Adds a blank entry so the order type can be left unselected.
            this.cboLoaiDHVC.aaInsertRowNull = true;
            cboLoaiDHVC.LookupKey = typeof(LookupLoaiDVHC);


            #endregion


            // Only a new document gets today's date in both date boxes; Edit mode keeps the loaded
            // values.
            if (base.Mode == Status_Form.New)
            {
                dtpNgayLap.Value = DateTime.Now;

                dtpNgayHT.Value = DateTime.Now;

            }


            #region *** g.RegisterControl ***

            // Choosing a value in the MaBienThe editor calls sfBarcode_aaItemSelected, which fills
            // the rest of the row.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);
            g.RegisterComboEditor("MaKH", "LookupKhachHangFull");
            g.RegisterComboEditor("MaNVKD", "LookupKhachHang");
            LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboEditor("MaTuyenGH", "LookupGridTuyenGiaoHangGiaVC");
            g.RegisterComboEditor("ThueSuat", "LookupThueSuat");
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            g.RegisterComboEditor("DoiTuong", "LookupKhachHangFull");

            // Cost grid editors: a fee code lookup for MaPhi and a receipt/payment lookup for
            // ThuChi.
            gCP.RegisterComboEditor("MaPhi", "LookupChiPhiVCQuyetToan");
            gCP.RegisterComboEditor("ThuChi", "LookupThuChiVC");


            #endregion

        }

        /// <summary>
        /// Copies the first info row into the matching controls, so dtInfo must already hold a row.
        /// </summary>
        private void SetDataControl()
        {
            UIForms.SetRowToControl(this, dtInfo.Rows[0]);

        }

        /// <summary>
        /// Only the cost grid follows IsEnable here, while cboMaNVLap is disabled whatever the
        /// mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            gCP.AllowEditing = IsEnable;
            gCP.AllowDelete = IsEnable;
            gCP.AllowAddNew = IsEnable;
            cboMaNVLap.Enabled = false;

        }

        /// <summary>
        /// Its first row supplies the fallback DonGiaDau in txtTongDauTT_Validated.
        /// </summary>
        private DataTable param()
        {
            DataTable dt = Logistics.LG_GetParam();
            return dt;
        }

        /// <summary>
        /// Applies the saved grid layouts and money formats. It then shows either the
        /// external-vehicle columns (XN) or the driver columns (TX) according to chkXeNgoai, which
        /// is why it is rerun when that box changes and after rows are loaded.
        /// </summary>
        protected override void FormatGrid()
        {

            base.g.SetFormatGrid("LG_QuyetToanVC.g");
            base.g.Options.GridName = "LG_QuyetToanVC.g";

            gCP.SetFormatGrid("LG_QuyetToanCP.g");
            gCP.Options.GridName = "LG_QuyetToanCP.g";


            SydaraNumber.SetFormatThanhTien(txtTongCuocVC, txtTongTien, txtTongChiPhi, txtTienCK, txtTienThue);

            // For example, SoTien 1,000,000 and TienVAT 100,000 give TongTien 1,100,000.
            gCP.Options.ColExpression("TongTien", "SoTien+TienVAT");

            g.Column("DonGiaXN").Display(chkXeNgoai.Checked);
            g.Column("ThanhTienXN").Display(chkXeNgoai.Checked);
            g.Column("DonGiaTX").Display(!chkXeNgoai.Checked);
            g.Column("ThanhTienTX").Display(!chkXeNgoai.Checked);
        }

        #endregion

        #region *** Modify Functions ***

        /// <summary>
        /// Header checks append messages and keep going, while the item and cost row checks return
        /// at the first bad row. control ends as the last failing header control, or stays
        /// cboTaiXe, and is focused only if no early return happened.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            #region *** Khởi tạo biến ***

            string Mess = "";
            var control = (Control)cboTaiXe;
            #endregion

            #region *** Kiểm tra ***
            if (this.txtID2.IsEmpty)
            {
                Mess = Mess + "Chưa nhập mã phiếu." + "\r\n";
            }

            string strTemp = "";
            if (!txtID2.IsValidNhapMa(ref strTemp))
            {
                Mess = Mess + "Mã phiếu " + strTemp + "\r\n";

            }

            if (this.cboTaiXe.IsEmpty || cboTaiXe.SelectedRow == null)
            {
                Mess = Mess + "Chưa chọn tài xế." + "\r\n";
                control = this.cboTaiXe;
            }

            if ((this.cboLoaiXe.IsEmpty) || (this.cboLoaiXe.SelectedRow == null))
            {
                Mess = Mess + "Chưa chọn loại xe." + "\r\n";
                control = this.cboLoaiXe;
            }

            if (this.txtID2LDX.IsEmpty || this.txtID1LDX.IsEmpty)
            {
                Mess = Mess + "Không có lệnh điều xe." + "\r\n";
                control = this.txtID2LDX;
            }

            if (!(dtItem.Rows.Count > 0))
            {
                Mess += "Lưới dữ liệu không có chi tiết.";

            }
            if (dtpNgayHT.IsEmpty)
            {
                Mess = Mess + "Ngày HT không được để trống.";
                control = this.dtpNgayHT;
            }

            if (dtpNgayLap.IsEmpty)
            {
                Mess = Mess + "Ngày lập không được để trống.";
                control = this.dtpNgayLap;
            }

            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr) == false)
                {

                    continue;
                }

                // Each item row must have a ThanhTienVC value; the first blank one ends
                // validation.
                if (string.IsNullOrEmpty(Fields.ToText(dr["ThanhTienVC"], "")))
                {
                    Mess += "Lưới dữ liệu chưa có thành tiền vận chuyển.";
                    return Mess;
                }

            }

            foreach (DataRow dr in this.dtCPhi.Rows)
            {
                if (DataUtil.CanAccess(dr) == false)
                {

                    continue;
                }

                if (string.IsNullOrEmpty(Fields.ToText(dr["MaPhi"], "")))
                {
                    Mess = Mess + "Lưới chi phí chưa nhập mã phí.";
                    return Mess;
                }

                if (string.IsNullOrEmpty(Fields.ToText(dr["TongTien"], "")))
                {
                    Mess = Mess + "Lưới chi phí chưa tổng tiền cho loại phí.";
                    return Mess;
                }

                // Thu hộ and chi hộ rows each need a DoiTuong, and a row flagged as both is
                // rejected.
                if (Cols.GetBool("IsThuHo", dr, false) && StringUtils.IsNullOrEmpty(Cols.GetString("DoiTuong", dr)))
                {
                    Mess += "Bạn phải chọn đối tượng ở dòng thu " + Cols.GetString("TenPhi", dr) + ".";
                    return Mess;
                }

                if (Cols.GetBool("IsChiHo", dr, false) && StringUtils.IsNullOrEmpty(Cols.GetString("DoiTuong", dr)))
                {
                    Mess += "Bạn phải chọn đối tượng ở mục chi " + Cols.GetString("TenPhi", dr) + ".";
                    return Mess;
                }

                if (Cols.GetBool("IsThuHo", dr, false) && Cols.GetBool("IsChiHo", dr, false))
                {
                    Mess += " Mục phí " + Cols.GetString("TenPhi", dr) + " không được check vào cả thu hộ và chi hộ.";
                    return Mess;
                }

            }
            #endregion

            control.Focus();
            return Mess;
        }

        /// <summary>
        /// Stamps the header and the rows with the current IDs before they are written. A new
        /// document also gets TrangThaiCT 0, and the header is marked not cancelled with type
        /// "QTVC".
        /// </summary>
        private void GetDataForSave()
        {

            if (this.IsNewForm)
            {
                Cols.SetValue(Cols.TrangThaiCT, entity.drInfo, 0);
            }
            dtInfo.Rows[0]["Huy"] = 0;
            Cols.SetValue(Cols.ID1, entity.drInfo, this.ID1);
            Cols.SetValue(Cols.ID2, entity.drInfo, this.ID2);
            Cols.SetValue("LoaiCT", entity.drInfo, "QTVC");

            // When the MaKho column is visible, only blank row warehouses take the header
            // warehouse. When it is hidden, every row is overwritten with the header value.
            bool Display_Kho = ((RowCol)g.Cols["MaKho"]).Visible;


            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr) == false)
                {

                    continue;
                }


                dr[Cols.ID1] = ID1;
                dr[Cols.Huy] = 0;

                #region
                if (Display_Kho)
                {
                    if (string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaKho], "")))
                    {
                        dr[Cols.MaKho] = cboMaKho.SelectedValue;
                    }
                }
                else
                {
                    dr[Cols.MaKho] = cboMaKho.SelectedValue;
                }
                #endregion

                DataRow dr1 = dr;
                DataUtil.SetDataNullDtb(ref dr1, ref this.Entity.dtItem);
            }
            foreach (DataRow dr in dtCPhi.Rows)
            {
                if (DataUtil.CanAccess(dr) == false)
                {

                    continue;
                }

                dr["ID1"] = ID1;
                dr["Huy"] = 0;
                // Each cost row is linked to the dispatch order ID1 shown in txtID1LDX.
                dr["ID1LenhDX"] = txtID1LDX.Text;

                DataRow dr1 = dr;
                DataUtil.SetDataNullDtb(ref dr1, ref this.dtCPhi);
            }
            txtGhiChu.Focus();
        }

        /// <summary>
        /// If a new document's ID1 is already in the table, LoadIDs takes fresh IDs and
        /// GetDataForSave runs again so the header and every row carry the new ID1. The header is
        /// then written keyed by ID1, and the item and cost tables keyed by ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();

            if (entity.IsNewMode && db.IsExists("LG_QuyetToanVC_INFO", Cols.ID1, entity.ID1))
            {
                string ID1old = entity.ID1;
                entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", ID1old, entity.ID1);
            }

            GetDataForSave();
            db.ExecUpdate("LG_QuyetToanVC_INFO", Cols.ID1, this.dtInfo);
            db.ExecUpdate("LG_QuyetToanVC_ITEM", Cols.ID, this.dtItem);

            db.ExecUpdate("LG_QuyetToanVC_CPHI", Cols.ID, dtCPhi);
        }

        /// <summary>
        /// Posts the saved document and reveals the refund button that NewMode hides, so the refund
        /// can only be issued from a saved document.
        /// </summary>
        protected override void AfterSave()
        {
            Logistics.GhiSo_QTVC(entity.ID1, 0);

            base.QuickButtonVisible("btnHoanUngTX", true);
        }

        /// <summary>
        /// Item and cost tables are copied with DataTable.Copy, so FillHangHoaExtra adds to the
        /// copy and the bound dtItem is left as it is. The dataset holds dtInfo, dtItem and dtCPhi,
        /// and the report is chosen by the form Name.
        /// </summary>
        private void PrintBC()
        {

            DataSet dsPrint = new DataSet();


            DataTable dt1Item = this.dtItem.Copy();
            dt1Item.TableName = "dtItem";

            DataTable dt2 = this.dtCPhi.Copy();
            dt2.TableName = "dtCPhi";


            DanhMucs.FillHangHoaExtra(dt1Item);

            DataTable dtb0 = PopulateDtInfo();

            dsPrint.Tables.Add(dtb0);
            dsPrint.Tables.Add(dt1Item);
            dsPrint.Tables.Add(dt2);

            frmReport.ShowReport(this, dsPrint, Name);
        }

        /// <summary>
        /// Adds date parts, amount-in-words fields, NgayHT, the staff member's name and
        /// TongTienBangChu (the words for txtTongTien) to a copy of the header.
        /// </summary>
        private DataTable PopulateDtInfo()
        {
            string tenNVLap = cboMaNVLap.aaValueName;
            var info = ExportTableBuilder.WithInfo(Entity.dtInfo)
                .WithNgayThangNam()
                .WithTienBangChu()
                .WithSetValue("NgayHT", Cols.GetDateTime("NgayHT", entity.drInfo))
                .WithAddColumn("TenNVLap", tenNVLap)
                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                .Build();
            info.TableName = "dtInfo";

            return info;
        }

        #endregion

        #region *** Apply locking ***

        #endregion

        #region *** Others ***

        /// <summary>
        /// Fills the current g row from the picked product, and a null pick does nothing. When
        /// GiaBanSi is positive, a quantity of 0 counts as 1: SoLuong 0 with GiaBanSi 12,500 gives
        /// TrongLuong 1 and TienHang 12,500, while SoLuong 3 gives 37,500 after RoundSoTien.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)

                return;

            string Barcode = Cols.GetString("Code", dr);
            g.EditorText = Barcode;
            Cols.SetValue(Cols.MaBarCode, g, Cols.GetString(Cols.MaBarCode, dr));
            g[g.Row, Cols.MaBienThe] = Barcode;
            g[g.Row, Cols.MaHang] = Cols.GetString(Cols.MaHang, dr);
            g[g.Row, Cols.TenHang] = Cols.GetString("Name", dr);
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);

            if (Cols.GetDouble("GiaBanSi", dr) > 0)
            {
                Cols.SetValue(Cols.GiaBan, g, Cols.GetDouble("GiaBanSi", dr));
                double gb = Cols.GetDouble("GiaBanSi", dr);

                double sl = Cols.GetDouble(Cols.SoLuong, g);
                if (sl == 0)
                {
                    sl = 1;
                }
                g[g.Row, Cols.TrongLuong] = sl;
                g[g.Row, Cols.GiaBan] = gb;
                g[g.Row, Cols.TienHang] = NumUtils.RoundSoTien(sl * gb);
            }


        }


        #endregion

        /// <summary>
        /// New mode takes the user's branch code, binds gCP to the empty dtCPhi with redraw paused,
        /// and hides the refund button until a save.
        /// </summary>
        protected override void NewMode()
        {
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            gCP.Redraw = false;
            gCP.DataSource = this.dtCPhi;

            gCP.Redraw = true;

            QuickButtonVisible("btnHoanUngTX", false);
        }

        /// <summary>
        /// Read-only mode fills the controls from the loaded header, locks the document number and
        /// binds gCP to the dtCPhi filled by the load action.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;

            gCP.Redraw = false;
            gCP.DataSource = this.dtCPhi;
            gCP.Redraw = true;
        }

        /// <summary>
        /// Same binding as ReadOnlyMode, with focus moved to g.
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            g.Focus();

            gCP.Redraw = false;
            gCP.DataSource = this.dtCPhi;
            gCP.Redraw = true;
        }

        /// <summary>
        /// Every total box is refreshed from subtotals. txtTongTienXN changes only while chkXeNgoai
        /// is checked, so otherwise it keeps its last value.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTienTX.NumValue = g.GetSubTotal("ThanhTienTX");
            if (chkXeNgoai.Checked)
            {
                txtTongTienXN.NumValue = g.GetSubTotal("ThanhTienXN");
            }
            txtTongChiPhi.NumValue = gCP.GetSubTotal("TongTien");
            txtTienThue.NumValue = g.GetSubTotal("TienVAT");
            txtTienCK.NumValue = g.GetSubTotal("TienCK");
            txtTongCuocVC.NumValue = g.GetSubTotal("ThanhTienVC");
            txtTongTien.NumValue = g.GetSubTotal("ThanhTien");

            // The filter compares IsThuHo with the string 'True' inside a DataColumn expression,
            // so only flagged rows are summed.
            double SoTienThu = DataUtil.Sum_Col(dtCPhi, "TongTien", "IsThuHo = 'True'");
            txtTongThuHo.NumValue = SoTienThu;

            double SoTienChi = DataUtil.Sum_Col(dtCPhi, "TongTien", "IsChiHo = 'True'");
            txtTongChiHo.NumValue = SoTienChi;

            double TienChiPhi = gCP.GetSubTotal("TongTien");
            // txtTongChiPhi is overwritten with the net figure. For example, costs of 10,000,000
            // containing 2,000,000 thu hộ and 1,500,000 chi hộ give 6,500,000.
            txtTongChiPhi.NumValue = TienChiPhi - txtTongChiHo.NumValue - txtTongThuHo.NumValue;

        }
        #region *** Developer functions ***

        #endregion

        #region *** OnChanged ***

        #endregion

        #region Nguyên nhan + Nguyên GIai

        #endregion


        #region *** OnChange  ***

        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            // Runs only when the combo has a value or F4 is disabled, and a header row exists.
            // Picking the warehouse already saved in the header returns early, so ProcessChangeKho
            // is called only for a real change.
            if ((!cboMaKho.IsEmpty || !BtnF4Enabled) && dtInfo != null && dtInfo.Rows.Count > 0)
            {
                if (Cols.Is(Cols.GetString(Cols.MaKho, dtInfo.Rows[0]), cboMaKho.SelectedValue))
                {
                    return;
                }
                PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
            }
        }



        /// <summary>
        /// New g rows start with quantity and weight 1, zero money fields, the current ID1 and the
        /// header warehouse.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                g[e.Row, "SoLuong"] = 1;
                g[e.Row, "TrongLuong"] = 1;
                g[e.Row, "CK"] = 0;
                g[e.Row, "GiaBan"] = 0;
                g[e.Row, "DonGiaVC"] = 0;
                g[e.Row, "TienCK"] = 0;
                g[e.Row, "ThanhTien"] = 0;
                g[e.Row, "ThanhTienVC"] = 0;
                g[e.Row, "TienHang"] = 0;
                g[e.Row, "ID1"] = this.ID1;
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Each cell edit in g recomputes every total.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            TinhTongTien();
        }

        private void g_StartEdit(object sender, RowColEventArgs e)
        {
        }

        /// <summary>
        /// Makes NhaXe editable only for external vehicles and reruns FormatGrid to swap the XN and
        /// TX columns.
        /// </summary>
        private void chkXeNgoai_CheckedChanged(object sender, EventArgs e)
        {
            cboNhaXe.AllowEdit = chkXeNgoai.Checked;
            cboNhaXe.LookupKey = typeof(LookupNhaXe);
            this.FormatGrid();
        }

        private void cboLoaiDHVC_aaItemChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads the XeNgoai flag from the chosen plate. Setting the checkbox also fires
        /// chkXeNgoai_CheckedChanged, and for an external vehicle its owner becomes the NhaXe
        /// value.
        /// </summary>
        private void cboSoXe_aaItemChanged(object sender, EventArgs e)
        {
            DataRow dr = this.cboSoXe.SelectedRow;
            if (dr != null)
            {
                bool chuXeNgoai = Fields.ToBool(Cols.GetString("XeNgoai", dr), false);
                chkXeNgoai.Checked = chuXeNgoai;

                if (chuXeNgoai == true)
                {
                    string MaNhaXe = Fields.ToText(Cols.GetString(ACols.ChuXe, dr), "");
                    cboNhaXe.SelectedValue = MaNhaXe;
                }
            }
        }
        #endregion

        #region** tim ldx *** 

        /// <summary>
        /// Opens a single-select search backed by the LG_GetQTVC_FLDX procedure. The pick is handed
        /// to DoSelectedItem through Invoke inside UIBlock.Block, so the form is updated on its own
        /// thread while blocked.
        /// </summary>
        private void btnTimDH_Click(object sender, EventArgs e)
        {
            ReportDef rp = ReportDef.New("")
                .WithStore("LG_GetQTVC_FLDX")
                .WithGrid("Search_LenhDieuXe.g")
                .WithSystemParam()
                .ComboMaKH()
                .ComboTaiXe()
                .AddHidden(Cols.ID1, SqlDbType.NVarChar)
                .AddHidden(Cols.Type, SqlDbType.Int);


            var search = new SearchChungTuSingle(new SearchRequest()
            {
                ReportMaster = rp,
                Multiple = false,
                OnSelected = ctx => PrineVo.UIBlock.Block(this, () => this.Invoke(new MethodInvoker(() => DoSelectedItem(ctx))))
            });

            search.Owner = this;
            search.Show();

        }
        /// <summary>
        /// Replaces the document's rows with the chosen order's rows. The header controls come from
        /// the first row, and every row is copied into dtItem with the current ID1.
        /// </summary>
        private void DoSelectedItem(SearchContext ctx)
        {
            if (ctx.dtItem == null)
                return;
            g.Redraw = false;


            // Existing rows are cleared first, so choosing another order replaces rather than
            // appends.
            Entity.ClearRows();


            if (ctx.rowsItem.Count > 0)
            {
                var dr = ctx.rowsItem[0];
                // Update chi tiết
                txtGhiChu.Text = "Quyết toán LDX [" + Cols.GetString(Cols.ID2Ref,dr) + "] , đơn hàng [" + Cols.GetString("ID2DHVC",dr) + "] ";

                cboLoaiXe.SelectedValue = Cols.GetString(Cols.LoaiXe,dr);
                cboSoXe.SelectedValue = Cols.GetString(Cols.SoXe, dr);
                cboSoMooc.SelectedValue = Cols.GetString(Cols.SoMooc, dr);
                cboNhaXe.SelectedValue = Cols.GetString(Cols.NhaXe, dr);
                chkXeNgoai.Checked = Cols.GetBool(Cols.XeNgoai, dr, false);
                cboTaiXe.SelectedValue = Cols.GetString(Cols.TaiXe, dr);
                cboPhuXe.SelectedValue = Cols.GetString(Cols.PhuXe, dr);
                dtpNgayDi.Value = Cols.GetDateTime(Cols.NgayDi, dr);
                dtpNgayVe.Value = Cols.GetDateTime(Cols.NgayVe, dr);


                txtID2LDX.Text = Cols.GetString(Cols.ID2Ref,dr);
                txtID1LDX.Text = Cols.GetString(Cols.ID1Ref,dr);

                txtID2Ref.Text = Cols.GetString(Cols.ID2Ref, dr);
                txtID1Ref.Text = Cols.GetString(Cols.ID1Ref, dr);
                txtSoCont.Text = Cols.GetString(Cols.SoCont, dr);
                txtSoSeal.Text = Cols.GetString(Cols.SoSeal, dr);
                txtTienDauDM.NumValue = Cols.GetInt(Cols.TienDauDM, dr, 0);

                txtSoToKhai.Text = Cols.GetString(Cols.SoToKhai, dr);

                cboLoaiDHVC.SelectedValue = Cols.GetString(Cols.LoaiDHVC, dr);

                txtTongTamUng.NumValue = Cols.GetDouble("TongTamUng", dr);
                txtTongKM.NumValue = Cols.GetDouble("TongKM", dr);

                txtTongDMDau.NumValue = Cols.GetDouble("TongDMDau", dr);

            }

            var columns = DataUtil.GetColumns(ctx.rowsItem[0]);

            foreach (DataRow dr in ctx.rowsItem)
            {
                DataRow ndr = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, ndr, columns);
                Cols.SetValue(Cols.ID1, ndr, this.Entity.ID1);
                this.Entity.dtItem.Rows.Add(ndr);

                // Computed columns are evaluated on each copied row so TinhTongTien reads filled
                // subtotals.
                g.Eval(ndr, "ThanhTienVC");
                g.Eval(ndr, Cols.TienCK);
                g.Eval(ndr, Cols.TienVAT);
                g.Eval(ndr, Cols.ThanhTien);
                g.Eval(ndr, "TienHang");
                g.Eval(ndr, "ThanhTienXN");
                g.Eval(ndr, "ThanhTienTX");

                // Each row records its source dispatch order as an IDRef of type LenhDieuXe.
                this.Entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = Cols.GetString(Cols.ID1Ref, ndr),
                    FromID2 = Cols.GetString(Cols.ID2Ref, ndr),
                    FromLoai = VCTypes.LenhDieuXe,
                    GhiChu = ""
                });
            }



            // Column visibility is reapplied because chkXeNgoai may have changed above, and then
            // totals are recomputed.
            FormatGrid();
            TinhTongTien();
        }

        #endregion

        /// <summary>
        /// New cost rows get the current ID1, not-cancelled status, today's date and the document's
        /// date, the current user, GhiNhanNo set to true and the dispatch order link.
        /// </summary>
        private void gCP_AfterAddRow(object sender, RowColEventArgs e)
        {
            ((C1FlexGrid)sender)[e.Row, "ID1"] = ID1;
            ((C1FlexGrid)sender)[e.Row, "Huy"] = false;
            ((C1FlexGrid)sender)[e.Row, "NgayHT"] = DateTime.Now;
            ((C1FlexGrid)sender)[e.Row, "NgayLap"] = dtpNgayLap.Value;
            ((C1FlexGrid)sender)[e.Row, "MaNVLap"] = CurrentUser.EmpID;
            ((C1FlexGrid)sender)[e.Row, "GhiNhanNo"] = true;

            ((C1FlexGrid)sender)[e.Row, "ID1LenhDX"] = txtID1LDX.Text;
        }

        private void tabFormInfo_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The cost tab cannot be opened until TienDauTT is at least 1; the user is sent back
            // to the info tab.
            if (txtTienDauTT.NumValue < 1 && tabFormInfo.SelectedTab == this.tabQuyetToanCP)
            {
                Msg.Info("Vui lòng nhập đơn giá dầu trước khi quyết toán chi phí");
                tabFormInfo.SelectedTab = this.tabPageInfo;
                return;
            }

            // The fetch button is enabled only while the cost tab is showing.
            if (!(tabFormInfo.SelectedTab == this.tabQuyetToanCP))
            {
                QuickButtonEnabled("btnGetDSCphi", false);
            }
            else
            {


                QuickButtonEnabled("btnGetDSCphi", true);



                // Auto-fill happens only for a new document with a current g row at 1 or beyond
                // and an empty cache. For example, a new document on row 1 fetches, while an
                // edited document returns and relies on the button.
                if (!(g.Row >= 1 && entity.IsNewMode) || dtMaPhi.Rows.Count > 0) return;

                if (dtMaPhi.Rows.Count == 0 || dtMaPhi == null)
                {
                    getData_MaPhi();
                    reloadGvCphi(dtMaPhi);
                }

            }


        }

        /// <summary>
        /// Fees are looked up by the MaTuyenGH of g's current row and the current TienDauTT.
        /// </summary>
        private void getData_MaPhi()
        {
            dtMaPhi = Logistics.GetChiPhi_MDTuyenGiaoHang(g.GetString("MaTuyenGH"), txtTienDauTT.NumValue);
        }

        /// <summary>
        /// In New mode the cost rows are replaced outright. In LanDau_Edit only fee codes not
        /// already present are added, with quotes doubled in the filter; for example, existing A
        /// and B plus fetched A and C adds only C. Other modes leave dtCPhi unchanged, and totals
        /// are recomputed in finally.
        /// </summary>
        private void reloadGvCphi(DataTable dtb)
        {
            if (dtb.Rows.Count == 0 || dtb == null)
                return;
            List<string> columns = DataUtil.GetColumns(dtb);
            try
            {
                if (Mode == Status_Form.New)
                {

                    gCP.Redraw = false;
                    dtCPhi.Rows.Clear();
                    foreach (DataRow dr in dtb.Rows)
                    {
                        DataRow newRow = dtCPhi.NewRow();
                        DataUtil.CopyRow(dr, newRow, columns);
                        Cols.SetValue("ID1", newRow, ID1);
                        dtCPhi.Rows.Add(newRow);
                    }
                    gCP.DataSource = this.dtCPhi;
                    FormatGrid();
                    gCP.Redraw = true;
                }
                else if (Mode == Status_Form.LanDau_Edit)
                {
                    gCP.Redraw = false;
                    foreach (DataRow dr in dtb.Rows)
                    {
                        if (dtCPhi.Select("MaPhi='" + Convert.ToString(dr["MaPhi"]).Replace("'", "''") + "'").Length == 0)
                        {
                            DataRow newRow = dtCPhi.NewRow();
                            DataUtil.CopyRow(dr, newRow, columns);
                            Cols.SetValue("ID1", newRow, ID1);
                            dtCPhi.Rows.Add(newRow);
                        }
                    }
                    gCP.DataSource = this.dtCPhi;
                    FormatGrid();
                    gCP.Redraw = true;
                }

            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                TinhTongTien();
            }
        }

        /// <summary>
        /// Clears the cache so a fresh fee list is fetched and merged by reloadGvCphi.
        /// </summary>
        private void btnGetDSCphi_Click(object sender, EventArgs e)
        {
            dtMaPhi.Clear();
            getData_MaPhi();
            reloadGvCphi(dtMaPhi);
        }

        /// <summary>
        /// Fuel money is liters times unit price, using the typed price when it is positive and the
        /// DonGiaDau parameter otherwise. For example, 120 × 20,000 gives 2,400,000 after
        /// RoundSoTien.
        /// </summary>
        private void txtTongDauTT_Validated(object sender, EventArgs e)
        {
            if (txtDonGiaDau.NumValue > 0)
            {
                txtTienDauTT.NumValue = NumUtils.RoundSoTien(txtTongDauTT.NumValue * txtDonGiaDau.NumValue);
            }
            else
            {
                txtTienDauTT.NumValue = NumUtils.RoundSoTien(txtTongDauTT.NumValue * Cols.GetDouble("DonGiaDau", param().Rows[0]));
            }
        }

        private void gCP_AfterEdit(object sender, RowColEventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Whatever is typed here is replaced by unit price times the fuel allowance in liters.
        /// </summary>
        private void txtTienDauDM_Validated(object sender, EventArgs e)
        {
            txtTienDauDM.NumValue = txtDonGiaDau.NumValue * txtTongDMDau.NumValue;
        }

        /// <summary>
        /// A price change recomputes both fuel amounts from the current liter boxes; 150 L at
        /// 20,000 gives 3,000,000.
        /// </summary>
        private void txtDonGiaDau_aaTextChanged(object sender, EventArgs e)
        {
            txtTienDauDM.NumValue = txtDonGiaDau.NumValue * txtTongDMDau.NumValue;
            txtTienDauTT.NumValue = txtDonGiaDau.NumValue * txtTongDauTT.NumValue;

        }
    }
}
