/*
 * Edits one document kept in three tables keyed by ID1: a header row (LG_QuyetToanVC_INFO), item
 * rows shown in grid g (LG_QuyetToanVC_ITEM) and cost rows shown in grid gCP
 * (LG_QuyetToanVC_CPHI). The user fills the items by picking a dispatch through btnTimDH_Click and
 * DoSelectedItem. The user fills the costs through getData_MaPhi and reloadGvCphi, which the cost
 * tab or the btnGetDSCphi button triggers. After each grid edit, add, delete or import,
 * TinhTongTien rebuilds the summary boxes from both grids. Saving goes through the overrides
 * BeforeSave (validation), PrepareSaveData (stamping ids), Save (writing all three tables on one
 * DbExecutor) and AfterSave (posting via Logistics.GhiSo_QTVC). The btnHoanUngTX button then opens
 * a receipt or payment form for the gap between the advance and the net costs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EvteRo;
using EvteRo.Lookup.Handlers;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_Common;
using EvteRo.Pos_Kho;
using EvteRo.Pos_ThuChi;

namespace EvteRo.Pos_VanChuyen
{
    [MenuForm("lblLG_QuyetToanVC", Title = "Quyết toán vận chuyển")]
    public partial class LG_QuyetToanVC : SydaraChungTu
    {
        /// <summary>
        /// dtCPhi is the table bound to gCP and written to LG_QuyetToanVC_CPHI. dtMaPhi holds the
        /// last cost list fetched by getData_MaPhi and is only used as the source that reloadGvCphi
        /// copies from.
        /// </summary>
        DataTable dtCPhi, dtMaPhi;
        /// <summary>
        /// Opens a blank document: an empty ID1 with copy false makes the main constructor choose
        /// New mode.
        /// </summary>
        public LG_QuyetToanVC(): this ("", false)
        {
            // mặc định
        }

        /// <summary>
        /// ID1 names an existing document. Passing copy true forces New mode even when ID1 is
        /// given.
        /// </summary>
        public LG_QuyetToanVC(string ID1, bool copy)
        {
            InitializeComponent();

            // The item grid's handlers are wired here in code, while the designer wires gCP's
            // AfterEdit and AfterAddRow.
            g.StartEdit += g_StartEdit;
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;

            strID1 = ID1;
            IsCopy = copy;
            // Examples: ("QT01", false) gives Edit, ("QT01", true) gives New, and ("", false)
            // gives New.
            Mode = !string.IsNullOrEmpty(ID1) && !IsCopy ? Status_Form.Edit : Status_Form.New;
            // Both tables start empty and non-null, so NewMode can bind gCP and TinhTongTien can
            // sum dtCPhi before anything is loaded.
            dtCPhi = new DataTable();
            dtMaPhi = new DataTable();

            Counter = ModCounter.QuyetToanVC;
            entity.HasLangParam = false;

            entity.SqlGetInfo = "select * from LG_QuyetToanVC_INFO where ID1 = @ID1";
            // When the entity loads its items, this callback fills dtItem and also replaces dtCPhi
            // with a fresh table. gCP therefore has to be rebound to see it, which EditMode and
            // ReadOnlyMode do.
            entity.LoadItemAction = () =>
            {
                string sql = @"select * from LG_QuyetToanVC_ITEM where ID1 = @ID1";
                entity.dtItem = Db.QueryReturnTable(sql, "@ID1", SqlDbType.NVarChar, Entity.ID1);
                dtCPhi = Db.QueryReturnTable("SELECT * FROM dbo.LG_QuyetToanVC_CPHI where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, Entity.ID1);
            };
        }

        private void LG_QuyetToanVC_Load(object sender, EventArgs e)
        {
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            // The three added buttons come after the base buttons. Their names "btnHoanUngTX" and
            // "btnGetDSCphi" are the keys used later by QuickButtonVisible and QuickButtonEnabled.
            List<ButtonEvent> ls = base.GetToolbarButtons();
            ls.Add(ButtonEvent.WithClick("btnTimLDX", "Tìm lệnh điều xe", btnTimDH_Click));
            ls.Add(ButtonEvent.WithClick("btnGetDSCphi", "Lấy DS Chi Phí", btnGetDSCphi_Click));
            ls.Add(ButtonEvent.WithClick("btnHoanUngTX", "Hoàn ứng tài xế", btnHoanUngTX_Click));
            return ls;
        }

        /// <summary>
        /// Settles the gap between the advance box and the net cost box by opening a new or an
        /// existing receipt or payment voucher form. A driver must be selected first.
        /// </summary>
        private void btnHoanUngTX_Click(object sender, EventArgs e)
        {
            if (StringUtils.IsNullOrEmpty(cboTaiXe.SelectedValue))
            {
                Msg.Info("Bạn chưa chọn tài xế");
                return;
            }
            // Example: an advance of 5,000,000 and net costs of 3,200,000 give 1,800,000 > 0, so
            // the receipt branch runs. Costs of 6,000,000 give -1,000,000, so the payment branch
            // runs. A gap of exactly zero also falls into the payment branch.
            double ThuHoanUng = txtTongTamUng.NumValue - txtTongChiPhi.NumValue;
            // Thu hoàn ứng tạm ứng
            if (ThuHoanUng > 0)
            {
                // A voucher already linked to this document's ID1 (non-empty ID1) is opened
                // read-only, so a second one is not created.
                var PhieuThuOnQuyetToan = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
                if (!string.IsNullOrEmpty(PhieuThuOnQuyetToan.ID1))
                {
                    Msg.Warning("Đã lập phiếu thu hoàn ứng cho quyết toàn này");
                    var pos = new S05F_PhieuThuTien_TTH(PhieuThuOnQuyetToan.ID1, "TM", false);
                    pos.PTMode = PTMode.ReadOnly;
                    TalriRo.MainUI.OpenForm(pos, false);
                }
                else
                {
                    var maKhachHang = cboTaiXe.SelectedValue;

                    var TenKH = cboTaiXe.SelectedValue;
                    var frm = new S05F_PhieuThuTien_TTH("", "TM", false);
                    // The callback runs when the receipt form loads, handing it the driver value,
                    // header row 0 and the positive amount.
                    frm.OnLoadPhieuThu = (f) => f.FromQuyetToanVC(TenKH, Entity.dtInfo.Rows[0], ThuHoanUng);

                    TalriRo.MainUI.OpenForm(frm, false);

                }
                return;
            }
            else
            {
                // Same guard in the payment branch: a voucher already found for this ID1 is shown
                // read-only and the method returns.
                var PhieuChiOnQuyetToan = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
                if (!string.IsNullOrEmpty(PhieuChiOnQuyetToan.ID1))
                {
                    Msg.Warning("Đã lập phiếu chi hoàn ứng cho quyết toàn này");
                    var pos = new S05F_PhieuChiTien_CTH(PhieuChiOnQuyetToan.ID1, "TM", false);
                    pos.PTMode = PTMode.ReadOnly;
                    TalriRo.MainUI.OpenForm(pos, false);
                    return;
                }
                else
                {
                    var maKhachHang = cboTaiXe.SelectedValue;
                    var frm = new S05F_PhieuChiTien_CTH("", "TM", false);
                    // The negative gap is flipped, so the payment form receives a positive amount;
                    // for example -1,000,000 becomes 1,000,000.
                    frm.DoOnLoad = (f) => f.LoadThongTinFromQuyetToanVC(maKhachHang, entity.drInfo, ThuHoanUng * -1);

                    TalriRo.MainUI.OpenForm(frm, false);

                }
            }
        }

        protected override bool BeforeSave()
        {
            // Empty cost rows are dropped before validation, so a blank trailing row in gCP does
            // not trip the cost checks. Any non-empty message from CheckDataBeforeSave cancels the
            // save.
            gCP.aaDeleteRowNull();
            string MsgErr = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(MsgErr))
            {
                Msg.Warning(MsgErr);
                return false;
            }
            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Deletion is handed to Logistics with both ids and DoClose.
            Logistics.DeleteQuyetToanVC(strID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Exports the header table built by PopulateDtInfo, under the name "QuyetToanVC".
            DataTable dtx = PopulateDtInfo();
            this.ShowExport(dtx, "QuyetToanVC");
        }

        /// <summary>
        /// Deletes the current row of whichever tab is showing, after a yes/no prompt that shows
        /// the row's code, then recomputes the totals. Exceptions are logged rather than thrown.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            string ls_MaTuyenGH = CoreCols.GetString(Cols.MaTuyenGH, g);
            string ls_ID1 = CoreCols.GetString(Cols.MaPhi, gCP);
            // The guard reads MaTuyenGH from g even when the cost tab is active. So when the
            // current item row has no route code, nothing is deleted on either tab.
            if (string.IsNullOrEmpty(ls_MaTuyenGH))
            {
                return;
            }
            try
            {
                if (tabFormInfo.SelectedTab == tabPageInfo)
                {
                    if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + ls_MaTuyenGH + "]", "") != DialogResult.Yes) return;
                    var dr = g.GetDataRow(g.Row);
                    // DataRow.Delete marks a loaded row as Deleted rather than removing it from
                    // the table. A row added since the last AcceptChanges is removed outright.
                    dr?.Delete();
                }
                else if (tabFormInfo.SelectedTab == tabQuyetToanCP)
                {
                    if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + ls_ID1 + "]", "") != DialogResult.Yes) return;
                    var dr = gCP.GetDataRow(gCP.Row);
                    dr?.Delete();
                }

                TinhTongTien();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void txtGhiChu_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the note box moves focus to the item grid.
            if (e.KeyCode == Keys.Return)
            {
                // focus lưới
                g.Focus();
            }
        }

        /// <summary>
        /// Binds lookup sources to the header combos and to the grid column editors. It reads Mode,
        /// which the constructor has already set.
        /// </summary>
        protected override void Setupform()
        {
            cboTaiXe.LookupKey = typeof(LookupTaiXe);
            LookupNhanVien.ComboMaster_MaNV(cboPhuXe);
            // cboNhaXe gets its lookup here only if the box is already ticked. Otherwise
            // chkXeNgoai_CheckedChanged assigns the lookup when the box is ticked later.
            if (chkXeNgoai.Checked) { cboNhaXe.LookupKey = typeof(LookupNhaXe); }
            cboLoaiXe.LookupKey = typeof(LookupLoaiXe);
            cboSoXe.LookupKey = typeof(LookupSoXe);
            cboSoMooc.LookupKey = typeof(LookupMooc);
            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaBG.LookupKey = typeof(LookupBangGiaSi);
            cboLoaiDHVC.aaInsertRowNull = true;
            cboLoaiDHVC.LookupKey = typeof(LookupLoaiDVHC);

            // New documents default both the creation date and the NgayHT date to now.
            if (Mode == Status_Form.New)
            {
                dtpNgayLap.Value = DateTime.Now;
                dtpNgayHT.Value = DateTime.Now;
            }
            #region register combo grid

            // Picking a code in the MaBienThe column calls sfBarcode_aaItemSelected, which fills
            // the rest of the row.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected, null);
            g.RegisterComboEditor("MaKH", "LookupKhachHangFull");
            g.RegisterComboEditor("MaNVKD", "LookupKhachHang");
            LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboEditor("MaTuyenGH", "LookupGridTuyenGiaoHangGiaVC");
            g.RegisterComboEditor("ThueSuat", "LookupThueSuat");
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            g.RegisterComboEditor("DoiTuong", "LookupKhachHangFull");
            // combo chi phí quyết toán
            gCP.RegisterComboEditor("MaPhi", "LookupChiPhiVCQuyetToan");
            gCP.RegisterComboEditor("ThuChi", "LookupThuChiVC");
            #endregion
        }

        private void SetDataControl()
        {
            // Needs dtInfo to have at least one row; only header row 0 is copied into the
            // controls.
            UIForms.SetRowToControl(this, dtInfo.Rows[0]);
        }

        /// <summary>
        /// Only the cost grid's edit, delete and add rights follow IsEnable. cboMaNVLap stays
        /// disabled in every mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            gCP.AllowEditing = IsEnable;
            gCP.AllowDelete = IsEnable;
            gCP.AllowAddNew = IsEnable;
            cboMaNVLap.Enabled = false;
        }
        private DataTable param()
        {
            // txtTongDauTT_Validated reads DonGiaDau from the first row of this table.
            return Logistics.LG_GetParam();
        }
        /// <summary>
        /// Loads the saved layouts of both grids and formats the five money boxes. It defines
        /// TongTien in gCP as SoTien+TienVAT, which is the column that TinhTongTien and the cost
        /// checks read. Column visibility follows chkXeNgoai: the XN columns show when it is ticked
        /// and the TX columns otherwise. DoSelectedItem, reloadGvCphi and the checkbox handler
        /// re-run this method.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("LG_QuyetToanVC.g");
            g.Options.GridName = "LG_QuyetToanVC.g";
            gCP.SetFormatGrid("LG_QuyetToanCP.g");
            gCP.Options.GridName = "LG_QuyetToanCP.g";

            SydaraNumber.SetFormatThanhTien(new SydaraNumber[] {
                this.txtTongCuocVC, this.txtTongTien, this.txtTongChiPhi, this.txtTienCK, this.txtTienThue});

            gCP.ColExpression("TongTien", "SoTien+TienVAT");

            g.Column("DonGiaXN").Display(chkXeNgoai.Checked);
            g.Column("ThanhTienXN").Display(chkXeNgoai.Checked);
            g.Column("DonGiaTX").Display(!chkXeNgoai.Checked);
            g.Column("ThanhTienTX").Display(!chkXeNgoai.Checked);
        }

        /// <summary>
        /// Builds one message from all failing checks; an empty string means the data is valid. The
        /// header checks all add their message. The grid loops return as soon as the first bad row
        /// is found.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string ls_thebaoloi = "";
            // After all checks, ctrlFocus points to the last failed header control in check order.
            // Focus is reached only when no grid check returned early.
            Control ctrlFocus = cboTaiXe;

            if (txtID2.IsMissingID2)
            {
                ls_thebaoloi += "Chưa nhập mã phiếu.\r\n";
            }

            string MessError = "";
            if (!txtID2.IsValidNhapMa(ref MessError))
            {
                ls_thebaoloi += "Mã phiếu " + MessError + "\r\n";
            }
            if (cboTaiXe.IsEmpty || cboTaiXe.SelectedRow == null)
			{
                ls_thebaoloi += "Chưa chọn tài xế.\r\n";
                ctrlFocus = cboTaiXe;
			}
            if (cboLoaiXe.IsEmpty || cboLoaiXe.SelectedRow == null)
            {
                ls_thebaoloi += "Chưa chọn loại xe.\r\n";
                ctrlFocus = cboLoaiXe;
            }
            // Both dispatch ids must be present. DoSelectedItem fills them, or they come from the
            // saved header.
            if (txtID2LDX.IsEmpty || txtID1LDX.IsEmpty)
            {
                ls_thebaoloi += "Không có lệnh điều xe.\r\n";
                ctrlFocus = txtID2LDX;
            }
            if (!(dtItem.Rows.Count > 0))
            {
                ls_thebaoloi += "Lưới dữ liệu không có chi tiết.";
            }
            if (dtpNgayHT.IsEmpty)
            {
                ls_thebaoloi += "Ngày HT không được để trống.";
                ctrlFocus = dtpNgayHT;
            }
            if (dtpNgayLap.IsEmpty)
            {
                ls_thebaoloi += "Ngày lập không được để trống.";
                ctrlFocus = dtpNgayLap;
            }
            foreach (DataRow dr in dtItem.Rows)
            {
                // Rows that DataUtil.CanAccess rejects are skipped here and in every later row
                // loop of this form.
                if (!DataUtil.CanAccess(dr)) continue;
                // The first row whose ThanhTienVC reads as empty ends validation, and only the
                // messages collected so far are returned.
                if (string.IsNullOrEmpty(Fields.ToText(dr["ThanhTienVC"], "")))
                {
                    ls_thebaoloi += "Lưới dữ liệu chưa có thành tiền vận chuyển.";
                    return ls_thebaoloi;
                }
            }
            foreach (DataRow dr in dtCPhi.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaPhi"], "")))
                {
                    ls_thebaoloi += "Lưới chi phí chưa nhập mã phí.";
                    return ls_thebaoloi;
                }
                if (string.IsNullOrEmpty(Fields.ToText(dr["TongTien"], "")))
                {
                    ls_thebaoloi += "Lưới chi phí chưa tổng tiền cho loại phí.";
                    return ls_thebaoloi;
                }
                // A cost row flagged IsThuHo or IsChiHo must name a DoiTuong, and a row may not
                // carry both flags.
                if (CoreCols.GetBool("IsThuHo", dr) && StringUtils.IsNullOrEmpty(CoreCols.GetString("DoiTuong", dr)))
                {
                    ls_thebaoloi += "Bạn phải chọn đối tượng ở dòng thu " + CoreCols.GetString("TenPhi", dr) + ".";
                    return ls_thebaoloi;
                }
                if (CoreCols.GetBool("IsChiHo", dr) && StringUtils.IsNullOrEmpty(CoreCols.GetString("DoiTuong", dr)))
                {
                    ls_thebaoloi += "Bạn phải chọn đối tượng ở mục chi " + CoreCols.GetString("TenPhi", dr) + ".";
                    return ls_thebaoloi;
                }
                if (CoreCols.GetBool("IsThuHo", dr) && CoreCols.GetBool("IsChiHo", dr))
                {
                    ls_thebaoloi += " Mục phí " + CoreCols.GetString("TenPhi", dr) + " không được check vào cả thu hộ và chi hộ.";
                    return ls_thebaoloi;
                }
            }
            ctrlFocus.Focus();
            return ls_thebaoloi;
        }

        /// <summary>
        /// Stamps the header and all rows with the entity's ids before writing. New documents get
        /// TrangThaiCT 0. Every document gets Huy 0 and LoaiCT "QTVC".
        /// </summary>
        private void GetDataForSave()
        {
            if (IsNewForm)
            {
                CoreCols.SetValue("TrangThaiCT", entity.drInfo, 0);
            }

            this.dtInfo.Rows[0]["Huy"] = 0;
            CoreCols.SetValue(Cols.ID1, entity.drInfo, entity.ID1);
            CoreCols.SetValue(Cols.ID2, entity.drInfo, entity.ID2);
            CoreCols.SetValue("LoaiCT", entity.drInfo, "QTVC");
            // If the grid shows MaKho, each row keeps its own warehouse and only blank rows take
            // cboMaKho. If the column is hidden, every row takes the header warehouse. Example: a
            // row holding "K2" with header "K1" stays "K2" when the column is visible and becomes
            // "K1" when it is hidden.
            bool fn_format = g.Cols["MaKho"].Visible;
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                dr["ID1"] = entity.ID1;
                dr["Huy"] = 0;
                if (fn_format)
                {
                    if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                    {
                        dr["MaKho"] = cboMaKho.SelectedValue;
                    }
                }
                else
                {
                    dr["MaKho"] = cboMaKho.SelectedValue;
                }

                DataRow TempWrite = dr;
                // SetDataNullDtb takes the row and its table by ref. The foreach variable cannot
                // be passed by ref, so it goes through the TempWrite local.
                DataUtil.SetDataNullDtb(ref TempWrite, ref entity.dtItem);
            }
            foreach (DataRow dr in dtCPhi.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                dr["ID1"] = entity.ID1;
                dr["Huy"] = 0;
                // Each cost row is linked to the dispatch ID1 shown in txtID1LDX at save time.
                dr["ID1LenhDX"] = txtID1LDX.Text;

                DataRow TempWrite = dr;
                DataUtil.SetDataNullDtb(ref TempWrite, ref dtCPhi);
            }
            txtGhiChu.Focus();
        }

        protected override void PrepareSaveData()
        {
            GetDataForSave();
        }

        protected override void Save(DbExecutor db)
        {
            // When ReloadIDsIfDuplicate returns true, the ids have been reassigned, so cost rows
            // get the new ID1 before writing; item rows are not restamped here. The header is
            // written keyed by ID1, and items and costs keyed by ID, all through the same
            // DbExecutor.
            if (entity.ReloadIDsIfDuplicate(db, "LG_QuyetToanVC_INFO"))
            {
                foreach (DataRow dr in dtCPhi.Rows)
                {
                    if (!DataUtil.CanAccess(dr)) continue;
                    dr["ID1"] = entity.ID1;
                }
            }
            db.ExecUpdate("LG_QuyetToanVC_INFO", "ID1", dtInfo);
            db.ExecUpdate("LG_QuyetToanVC_ITEM", "ID", dtItem);
            db.ExecUpdate("LG_QuyetToanVC_CPHI", "ID", dtCPhi);
        }

        protected override void AfterSave()
        {
            // Posts the saved document through Logistics.GhiSo_QTVC with 0. It then reveals the
            // settlement button that NewMode hid.
            Logistics.GhiSo_QTVC(entity.ID1, 0);
            QuickButtonVisible("btnHoanUngTX", true);
        }

        /// <summary>
        /// Builds a three-table DataSet named dtInfo, dtItem and dtCPhi for the report. The grid
        /// tables are copied, so renaming them and FillHangHoaExtra do not touch the bound tables.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();
            DataTable dtSPItem = dtItem.Copy(); dtSPItem.TableName = "dtItem";
            DataTable dtCPhiCopy = dtCPhi.Copy(); dtCPhiCopy.TableName = "dtCPhi";
            DanhMucs.FillHangHoaExtra(dtSPItem);
            DataTable dtInfo = PopulateDtInfo();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtSPItem);
            ds.Tables.Add(dtCPhiCopy);
            frmReport.ShowReport(this, ds, Name);
        }

        private DataTable PopulateDtInfo()
		{
			// Adds columns to the header for the report and export: date parts, the TongTien
			// column in words, NgayHT from the header row, the staff name shown in cboMaNVLap, and
			// txtTongTien converted to words.
			string TenNVLap = cboMaNVLap.aaValueName;
			DataTable dtInfo = ExportTableBuilder
				.WithInfo(Entity.dtInfo)
				.WithNgayThangNam(0)
				.WithTienBangChu(0, "TongTien")
				.WithSetValue("NgayHT", CoreCols.GetDateTime("NgayHT", entity.drInfo))
				.WithAddColumn("TenNVLap", TenNVLap)
				.WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
				.Build();
            dtInfo.TableName = "dtInfo";
            return dtInfo;
        }

        /// <summary>
        /// Fills the current item row from the picked product row; a null pick does nothing.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }
            string bc = CoreCols.GetString("Code", dr);
            g.EditorText = bc;
            CoreCols.SetValue("MaBarCode", g, CoreCols.GetString("MaBarCode", dr));
            g[g.Row, "MaBienThe"] = bc;
            g[g.Row, "MaHang"] = CoreCols.GetString("MaHang", dr);
            g[g.Row, "TenHang"] = CoreCols.GetString("Name", dr);

            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);

            // The price is set only when GiaBanSi is positive, and a quantity of 0 is treated as
            // 1. Example: SoLuong 0 with GiaBanSi 250,000 gives TrongLuong 1, GiaBan 250,000 and
            // TienHang 250,000. SoLuong 3 gives TrongLuong 3 and TienHang 750,000 after
            // RoundSoTien.
            if (CoreCols.GetDouble("GiaBanSi", dr) > 0)
            {
                CoreCols.SetValue("GiaBan", g, CoreCols.GetDouble("GiaBanSi", dr));

                double gia = CoreCols.GetDouble("GiaBanSi", dr);
                double sl = CoreCols.GetDouble(Cols.SoLuong, g);
                if (sl == 0) sl = 1;
                g[g.Row, "TrongLuong"] = sl;
                g[g.Row, "GiaBan"] = gia;
                g[g.Row, "TienHang"] = NumUtils.RoundSoTien(sl * gia);


            }
        }

        /// <summary>
        /// Sets up a blank document: the current user's branch, the SysList fill, gCP bound to the
        /// empty dtCPhi, and the settlement button hidden until AfterSave shows it.
        /// </summary>
        protected override void NewMode()
        {
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            PrineVo.Core.DataFuncs.SysList.Populate(this);
            // Redraw is turned off during rebinding and restored in finally, so a failed bind
            // cannot leave the grid frozen.
            gCP.Redraw = false;
            try
            {
                gCP.DataSource = dtCPhi;

            }
            finally
            {
                gCP.Redraw = true;
            }
            QuickButtonVisible("btnHoanUngTX", false);
        }
        /// <summary>
        /// ReadOnly and Edit modes both copy the header into the controls, lock the document
        /// number, and rebind gCP to the dtCPhi that LoadItemAction replaced.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            gCP.Redraw = false;
            try
            {
                gCP.DataSource = dtCPhi;

            }
            finally
            {
                gCP.Redraw = true;
            }
        }
        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            g.Focus();
            gCP.Redraw = false;
            try
            {
                gCP.DataSource = dtCPhi;

            }
            finally
            {
                gCP.Redraw = true;
            }
        }
        /// <summary>
        /// Recomputes the summary boxes from grid subtotals and the flagged rows of dtCPhi.
        /// txtTongChiPhi is written twice, and its final value is the cost total net of the IsThuHo
        /// and IsChiHo rows. Example: a gCP TongTien total of 3,000,000, IsThuHo rows of 500,000
        /// and IsChiHo rows of 700,000 give 1,800,000.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTienTX.NumValue = g.GetSubTotal("ThanhTienTX");
            // txtTongTienXN is refreshed only while the box is ticked; otherwise it keeps its
            // previous value.
            if (chkXeNgoai.Checked)
                txtTongTienXN.NumValue = g.GetSubTotal("ThanhTienXN");
            txtTongChiPhi.NumValue = gCP.GetSubTotal("TongTien");
            txtTienThue.NumValue = g.GetSubTotal("TienVAT");
            txtTienCK.NumValue = g.GetSubTotal("TienCK");
            txtTongCuocVC.NumValue = g.GetSubTotal("ThanhTienVC");
            txtTongTien.NumValue = g.GetSubTotal("ThanhTien");
            // The flag filters compare IsThuHo and IsChiHo against the string 'True' in a
            // DataTable filter expression.
            double ThuHo = DataUtil.Sum_Col(dtCPhi, "TongTien", "IsThuHo = 'True'");
            txtTongThuHo.NumValue = ThuHo;
            double ChiHo = DataUtil.Sum_Col(dtCPhi, "TongTien", "IsChiHo = 'True'");
            txtTongChiHo.NumValue = ChiHo; 
            double CPQT = gCP.GetSubTotal("TongTien");
            txtTongChiPhi.NumValue = CPQT - txtTongChiHo.NumValue - txtTongThuHo.NumValue;
        }


        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            // A change is ignored in three cases: the combo is cleared while F4 is enabled, there
            // is no header row, or the value equals the header's MaKho. Otherwise
            // PosKhos.ProcessChangeKho applies the new warehouse to the grid.
            if ((cboMaKho.IsEmpty && this.BtnF4Enabled) || dtInfo == null || !(dtInfo.Rows.Count > 0))
                return;
            
            if (CoreCols.Is(CoreCols.GetString("MaKho", dtInfo.Rows[0]), cboMaKho.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }

        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            // New item rows start with quantity and weight 1, zero money columns, the current ID1
            // and the header warehouse. Errors are logged rather than thrown.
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
                g[e.Row, "ID1"] = entity.ID1;
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            TinhTongTien();
        }

        private void g_StartEdit(object sender, FlatEditEventArgs e)
        {

        }

        private void chkXeNgoai_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the transport-company combo only while the box is ticked, and re-runs
            // FormatGrid to swap the XN and TX columns. The handler also fires when code sets
            // Checked, as in cboSoXe_aaItemChanged and DoSelectedItem.
            cboNhaXe.AllowEdit = this.chkXeNgoai.Checked;
            cboNhaXe.LookupKey = typeof(LookupNhaXe);
            FormatGrid();
        }

        private void cboLoaiDHVC_aaItemChanged(object sender, EventArgs e)
        {
        }

        private void cboSoXe_aaItemChanged(object sender, EventArgs e)
        {
            // Picking a vehicle copies its XeNgoai flag into the checkbox. When the flag is true,
            // the vehicle's ChuXe becomes the selected cboNhaXe value. Clearing the vehicle leaves
            // both unchanged.
            var dr = cboSoXe.SelectedRow;
            if (dr != null) {
                bool fn_XeNgoai = Fields.ToBool(CoreCols.GetString("XeNgoai",dr), false);
                chkXeNgoai.Checked = fn_XeNgoai;
                if (fn_XeNgoai)
                {
                    string fn_NhaXe = Fields.ToText(CoreCols.GetString("ChuXe", dr), "");
                    cboNhaXe.SelectedValue = fn_NhaXe;
                }
            }
        }

        private void btnTimDH_Click(object sender, EventArgs e)
        {
            // Opens a single-select search over the stored procedure LG_GetQTVC_FLDX, filtered by
            // customer and driver with hidden ID1 and Type parameters. The selection is handled by
            // DoSelectedItem inside UIBlock.Block.
            var reportMaster = ReportDef.New("")
                .WithStore("LG_GetQTVC_FLDX")
                .WithGrid("Search_LenhDieuXe.g")
                .WithSystemParam(true, true, true, false)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboTaiXe("TaiXe", "Tài Xế", "")
                .AddHidden("ID1", SqlDbType.NVarChar, "")
                .AddHidden("Type", SqlDbType.Int, 0);

            var searchChungTu = new SearchChungTuSingle(
                new SearchRequest
                {
                    ReportMaster = reportMaster,
                    Multiple = false,
                    OnSelected = ctx =>
                    {
                        UIBlock.Block(this, () =>
                            {
                                this.Invoke(new MethodInvoker(delegate { this.DoSelectedItem(ctx); })); // Run on UI thread
                            }

                            );
                    }
                });
            searchChungTu.Owner = this;
            searchChungTu.Show();
        }

        /// <summary>
        /// Turns the chosen dispatch into this document's items and header fields. A null result
        /// table does nothing. rowsItem[0] is read before filtering, so at least one row must be
        /// selected.
        /// </summary>
        private void DoSelectedItem(SearchContext ctx)
        {
            if (ctx.dtItem == null) return;
            // The dialog lists a row per dispatch line; picking a row takes every listed line of its dispatch.
            string id1Ref = CoreCols.GetString(Cols.ID1Ref, ctx.rowsItem[0]);
            // Example: the picked row has ID1Ref "A" and the result table holds rows A, A and B,
            // so rowsItem becomes the two A rows.
            ctx.rowsItem = ctx.dtItem.Rows.Cast<DataRow>().Where(r => CoreCols.GetString(Cols.ID1Ref, r) == id1Ref).ToList();
            g.Redraw = false;
            try
            {
                Entity.ClearRows();

                if (ctx.rowsItem.Count > 0)
                {
                    DataRow drCM = ctx.rowsItem[0];
                    txtGhiChu.Text = "Quyết toán LDX [" + CoreCols.GetString(Cols.ID2Ref, drCM) + "] , đơn hàng [" + CoreCols.GetString("ID2DHVC", drCM) + "] ";
                    cboLoaiXe.SelectedValue = CoreCols.GetString(Cols.LoaiXe, drCM);
                    cboSoXe.SelectedValue = CoreCols.GetString(Cols.SoXe, drCM);
                    cboSoMooc.SelectedValue = CoreCols.GetString(Cols.SoMooc, drCM);
                    cboNhaXe.SelectedValue = CoreCols.GetString(Cols.NhaXe, drCM);
                    // Setting the checkbox here fires its handler, which swaps the grid columns
                    // before the rows are added.
                    chkXeNgoai.Checked = CoreCols.GetBool(Cols.XeNgoai, drCM);
                    cboTaiXe.SelectedValue = CoreCols.GetString(Cols.TaiXe, drCM);
                    cboPhuXe.SelectedValue = CoreCols.GetString(Cols.PhuXe, drCM);
                    CoreCols.SetValue(Cols.MaKH, entity.drInfo, CoreCols.GetString(Cols.MaKH, drCM));
                    dtpNgayDi.Value = CoreCols.GetDateTime(Cols.NgayDi, drCM);
                    dtpNgayVe.Value = CoreCols.GetDateTime(Cols.NgayVe, drCM);
                    txtID2LDX.Text = CoreCols.GetString(Cols.ID2Ref, drCM);
                    txtID1LDX.Text = CoreCols.GetString(Cols.ID1Ref, drCM);
                    txtID2Ref.Text = CoreCols.GetString(Cols.ID2Ref, drCM);
                    txtID1Ref.Text = CoreCols.GetString(Cols.ID1Ref, drCM);
                    txtSoCont.Text = CoreCols.GetString(Cols.SoCont, drCM);
                    txtSoSeal.Text = CoreCols.GetString(Cols.SoSeal, drCM);
                    txtTienDauDM.NumValue = CoreCols.GetInt(Cols.TienDauDM, drCM);
                    txtSoToKhai.Text = CoreCols.GetString(Cols.SoToKhai, drCM);
                    cboLoaiDHVC.SelectedValue = CoreCols.GetString(Cols.LoaiDHVC, drCM);
                    txtTongTamUng.NumValue = CoreCols.GetDouble("TongTamUng", drCM);
                    txtTongKM.NumValue = CoreCols.GetDouble("TongKM", drCM);
                    txtTongDMDau.NumValue = CoreCols.GetDouble("TongDMDau", drCM);
                }

                // Column names come from the first selected row. Each copied row gets this
                // document's ID1 and its formula columns evaluated, and it records an IDRefItem of
                // type LenhDieuXe pointing back to the dispatch.
                var cols = DataUtil.GetColumns(ctx.rowsItem[0]);
                foreach (DataRow drSP in ctx.rowsItem)
                {
                    DataRow dr = entity.dtItem.NewRow();
                    DataUtil.CopyRow(drSP, dr, cols);
                    CoreCols.SetValue(Cols.ID1, dr, entity.ID1);
                    entity.dtItem.Rows.Add(dr);
                    g.Eval(dr, "ThanhTienVC");
                    g.Eval(dr, "TienCK");
                    g.Eval(dr, "TienVAT");
                    g.Eval(dr, "ThanhTien");
                    g.Eval(dr, "TienHang");
                    g.Eval(dr, "ThanhTienXN");
                    g.Eval(dr, "ThanhTienTX");
                    entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, dr),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, dr),
                        FromLoai = VCTypes.LenhDieuXe,
                        GhiChu = "",
                    });
                }

                // Formatting and totals run after all rows are added, while redraw is still off.
                // The finally block turns redraw back on even if an import step throws.
                FormatGrid();
                TinhTongTien();
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void gCP_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            // New cost rows start with the document ID1, Huy false, NgayHT now, the header
            // creation date, the current user as creator, GhiNhanNo true and the dispatch ID1.
            gCP[e.Row, "ID1"] = entity.ID1;
            gCP[e.Row, "Huy"] = false;
            gCP[e.Row, "NgayHT"] = DateTime.Now;
            gCP[e.Row, "NgayLap"] = dtpNgayLap.Value;
            gCP[e.Row, "MaNVLap"] = CurrentUser.EmpID;
            gCP[e.Row, "GhiNhanNo"] = true;
            gCP[e.Row, "ID1LenhDX"] = txtID1LDX.Text;
        }

        private void tabFormInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cost tab can only be opened once txtTienDauTT is at least 1; otherwise the user
            // is told and sent back to the info tab.
            if (txtTienDauTT.NumValue < 1 && tabFormInfo.SelectedTab == tabQuyetToanCP)
            {
                PrineVo.Views.Msg.Info("Vui lòng nhập đơn giá dầu trước khi quyết toán chi phí");
                tabFormInfo.SelectedTab = tabPageInfo;
            }
            else
			{
                // The btnGetDSCphi button is enabled only while the cost tab is showing.
                if (tabFormInfo.SelectedTab != tabQuyetToanCP)
                {
                    QuickButtonEnabled("btnGetDSCphi", false);
                    return;
				}
                else
                {
                    QuickButtonEnabled("btnGetDSCphi", true);
                }

                // The cost list is filled automatically only in new mode, with an item row index
                // of at least 1, and only while dtMaPhi is still empty. Once filled, later visits
                // to the tab do not refetch.
                if (g.Row >= 1 && entity.IsNewMode && dtMaPhi.Rows.Count <= 0)
                {
                    if (dtMaPhi.Rows.Count == 0 || dtMaPhi == null)
                    {
                        getData_MaPhi();
                        reloadGvCphi(dtMaPhi);
                    }
                }
            }
        }

        private void getData_MaPhi()
        {
            // Fetches the cost list for the current item row's route, together with the current
            // oil amount.
            dtMaPhi = Logistics.GetChiPhi_MDTuyenGiaoHang(
                CoreCols.GetString("MaTuyenGH", g), txtTienDauTT.NumValue);
        }

        /// <summary>
        /// Copies the fetched list into dtCPhi. New mode replaces all rows. EditNew adds only MaPhi
        /// codes not already present: existing A, B with list B, C adds C. Other modes change no
        /// rows.
        /// </summary>
        private void reloadGvCphi(DataTable dtb)
        {
            // An empty or null list returns before the try, so totals are not recomputed in that
            // case.
            if (dtb == null || dtb.Rows.Count == 0)
            {
                return;
            }
            var cols = DataUtil.GetColumns(dtb);
            try
            {
                if (Mode == Status_Form.New)
                {
                    gCP.Redraw = false;
                    try
                    {
                        dtCPhi.Rows.Clear();
                        foreach (DataRow dr in dtb.Rows)
                        {
                            DataRow drCopy = dtCPhi.NewRow();
                            DataUtil.CopyRow(dr, drCopy, cols);

                            CoreCols.SetValue("ID1", drCopy, entity.ID1);
                            dtCPhi.Rows.Add(drCopy);
                        }
                        gCP.DataSource = dtCPhi;
                        FormatGrid();
                    }
                    finally
                    {
                        gCP.Redraw = true;
                    }
                }
                else if (Mode == Status_Form.EditNew)
                {
                    gCP.Redraw = false;
                    try
                    {

                        foreach (DataRow dr in dtb.Rows)
                        {
                            // Single quotes in the code are doubled so the value stays a valid
                            // string literal inside the Select filter.
                            if (dtCPhi.Select("MaPhi='" + Convert.ToString(dr["MaPhi"]).Replace("'", "''") + "'").Length == 0)
                            {
                                DataRow drCopy = dtCPhi.NewRow();
                                DataUtil.CopyRow(dr, drCopy, cols);

                                CoreCols.SetValue("ID1", drCopy, entity.ID1);
                                dtCPhi.Rows.Add(drCopy);
                            }

                        }
                        gCP.DataSource = dtCPhi;
                        FormatGrid();
                    }
                    finally
                    {
                        gCP.Redraw = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
			{
                // Totals are refreshed in finally, even when copying failed and the error was
                // logged.
                TinhTongTien();
            }
        }

        private void btnGetDSCphi_Click(object sender, EventArgs e)
        {
            // Unlike the tab handler, the button clears and refetches on every click. reloadGvCphi
            // still acts only in New or EditNew mode.
            dtMaPhi.Clear();
            getData_MaPhi();
            reloadGvCphi(dtMaPhi);
        }

        private void txtTongDauTT_Validated(object sender, EventArgs e)
        {
            // Oil money equals liters times price. The price comes from the box when it is
            // positive, otherwise from DonGiaDau in row 0 of the Logistics parameters. Example:
            // 120 L × 20,000 gives 2,400,000 after RoundSoTien.
            if (txtDonGiaDau.NumValue > 0)
            {
                txtTienDauTT.NumValue = NumUtils.RoundSoTien(txtTongDauTT.NumValue * txtDonGiaDau.NumValue);
                return;
			}
            txtTienDauTT.NumValue = NumUtils.RoundSoTien(txtTongDauTT.NumValue * CoreCols.GetDouble("DonGiaDau", param().Rows[0]));
        }

        private void gCP_AfterEdit(object sender, FlatEditEventArgs e)
        {
            TinhTongTien();
        }

        private void txtTienDauDM_Validated(object sender, EventArgs e)
        {
            // After validation the box is overwritten with price × norm liters, so a typed value
            // is replaced. Example: 20,000 × 150 L gives 3,000,000.
            txtTienDauDM.NumValue = txtDonGiaDau.NumValue * txtTongDMDau.NumValue;
        }

		private void txtDonGiaDau_aaTextChanged(object sender, EventArgs e)
        {
            // A price change recomputes both money boxes from their liter boxes; unlike
            // txtTongDauTT_Validated, no RoundSoTien is applied here.
            txtTienDauDM.NumValue = txtDonGiaDau.NumValue * txtTongDMDau.NumValue;
            txtTienDauTT.NumValue = txtDonGiaDau.NumValue * txtTongDauTT.NumValue;
        }
    }
}
