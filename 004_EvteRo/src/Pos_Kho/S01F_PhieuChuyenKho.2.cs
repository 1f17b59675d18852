/*
 * Lets the user edit, validate, save, print and delete a stock-transfer document made of a header
 * row (dtInfo) and item rows (dtItem), each item tied to two warehouses through cboKhoXuat/MaKhoX
 * and cboKhoNhap/MaKhoN. Items enter dtItem in several ways: barcode scans
 * (cbBarcode_aaItemSelected), the multi-item picker (btnChonMaHang_Click), a stock-report table
 * (FromBaoCaoTon) or editing g directly. The on-hand dialog (btnOnHand_Click and its callback) can
 * fill lot and location data into the selected rows of g. On save, BeforeSave runs the lock check,
 * CheckDataBeforeSave and an optional stock-warning procedure before Save stamps fixed values on
 * the rows and writes header then items with the same DbExecutor.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.Forms;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BaoCao;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS403_PhieuChuyenKho")]
    public class S01F_PhieuChuyenKho : SydaraFormChungTu
    {
        #region Constructor
        /// <summary>
        /// Chains to the main constructor with an empty id and copy left false, so both ways of
        /// opening the form build the entity the same way.
        /// </summary>
        public S01F_PhieuChuyenKho() : this("") { }

        /// <summary>
        /// InitializeComponent runs first, then id and copy go unchanged to ChuyenKhoEntity, which
        /// decides what they load.
        /// </summary>
        public S01F_PhieuChuyenKho(string id, bool copy = false)
        {
            InitializeComponent();
            entity = new ChuyenKhoEntity(id, copy);
        }
        #endregion

        /// <summary>
        /// Used by g_AfterEdit to rebind the unit conversion after the SoLuong column is edited.
        /// </summary>
        MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        /// <summary>
        /// Setupform links this helper to lblTonKho with cboKhoXuat and to lblTonKho2 with
        /// cboKhoNhap.
        /// </summary>
        TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        #region Field definition

        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV yêu cầu", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaNV { get; set; }
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("KhoXuat", typeof(LookupKho), Label = "Kho xuất", Width = FieldWidth.Single)]
        public SydaraComboBox cboKhoXuat { get; set; }
        /// <summary>
        /// lblTonKho and lblTonKho2 show the stock of the current item code in the cboKhoXuat and
        /// cboKhoNhap warehouses. g_Click and sfBarcode_aaItemSelected refresh them, using the
        /// row's own MaKhoX/MaKhoN when set and the header combos otherwise.
        /// </summary>
        [FieldTLeft("lblTonKho", Label = "Mã hàng : - Tồn kho :", Width = FieldWidth.Single)]
        public StatusLabel lblTonKho { get; set; }
        [FieldTLeft("KhoNhap", typeof(LookupKho), Label = "Kho nhập", Width = FieldWidth.Single)]
        public SydaraComboBox cboKhoNhap { get; set; }
        [FieldTLeft("lblTonKho2", Label = "Mã hàng : - Tồn kho :", Width = FieldWidth.Single)]
        public StatusLabel lblTonKho2 { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu { get; set; }

        /// <summary>
        /// CheckDataBeforeSave requires this code and checks it with IsValidNhapMa. ReadOnlyMode
        /// and EditMode make it non-editable.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        /// <summary>
        /// GetDataForSave passes this date to BindGiaVonTamTinh when estimated GiaVon is enabled.
        /// </summary>
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }
        /// <summary>
        /// Required: CheckDataBeforeSave rejects the save when it is empty.
        /// </summary>
        [FieldTRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [FieldBLeft("NVGiaoHang", typeof(LookupDoiTuong), Label = "NV giao hàng", Width = FieldWidth.Double)]
        public SydaraComboBox cboNVGiaoHang { get; set; }
        [FieldBLeft("Buyer", typeof(LookupDoiTuong), Label = "NV mua hàng", Width = FieldWidth.Double)]
        public SydaraComboBox cboBuyer { get; set; }
        /// <summary>
        /// NewMode defaults this combo to CurrentUser.EmpID, and SetEnableControl keeps it
        /// disabled.
        /// </summary>
        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBLeft("NguoiLienHe", Label = "Người liên hệ", Width = FieldWidth.Double)]
        public TextEditor txtNguoiLienHe { get; set; }
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Double)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Double)]
        public TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Double)]
        public TextEditor txtField3 { get; set; }

        /// <summary>
        /// NewMode fills this field from CurrentUser.MaCNBP.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)]
        public TextEditor txtMaCNBP { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Double)]
        public TextEditor txtLoaiCT { get; set; }
        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)]
        public DropdownEditor cboTrangThaiCT { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Double)]
        public AdaCheckBox chkKhoaSo { get; set; }
        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Double)]
        public TextEditor txtField4 { get; set; }
        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Double)]
        public TextEditor txtField5 { get; set; }

        #endregion

        /// <summary>
        /// Optional hook that NewMode invokes with this form after the user defaults are set and
        /// before SysList.Populate. When it is null, nothing is invoked.
        /// </summary>
        public Action<S01F_PhieuChuyenKho> OnLoadPCK;

        /// <summary>
        /// Each FieldCategory listed here matches one of the
        /// FieldTLeft/FieldTRight/FieldBLeft/FieldBRight groups used on the properties above.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>()
            {
                FieldCategory.InfoLeft,
                FieldCategory.InfoRight,
                FieldCategory.InfoBottomLeft,
                FieldCategory.InfoBottomRight
            };
        }

        /// <summary>
        /// Builds on the base toolbar. "Tạo mã vỏ" depends on PosThietLap.IsQLVoBia and "Chọn nhiều
        /// mã hàng" on AP_ChonNhieuMaHangChungTu, while "Tồn kho tức thời" is added in every case.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> buttons = base.GetToolbarButtons();
            if (PosThietLap.IsQLVoBia)
            {
                buttons.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", this.btnTaoMaVo_Click));
            }

            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", this.btnChonMaHang_Click));

			buttons.Add(ButtonEvent.WithClick("btnOnHand", "Tồn kho tức thời", this.btnOnHand_Click));

            return buttons;
        }

		/// <summary>
		/// Needs a MaHang in the current row of g; an empty or blank code only shows a warning. The
		/// dialog gets the current code plus every MaHang in g joined with "|", and sends its
		/// choice back through FrmOnhand_aaItemSelected.
		/// </summary>
		private void btnOnHand_Click(object sender, EventArgs e)
		{
			var mahang = CoreCols.GetString("MaHang", g);
			if (string.IsNullOrEmpty(mahang) || string.IsNullOrWhiteSpace(mahang))
			{
				Msg.Warning("Không có mã hàng hóa");
				return;
			}
            var frm = new EvteRo.Pos_BaoCao.S10F_Onhand();
            frm.MaHH = CoreCols.GetString("MaHang", g);
			frm.Mahangs = g.colList("MaHang", "|", false);
			frm.aaItemSelected += FrmOnhand_aaItemSelected;
			MainUI.ShowDialog(frm);
		}

		/// <summary>
		/// For each selected row of g, scans the returned rows for the first one not yet flagged
		/// with the same MaBienThe and copies its MaKho (into MaKhoX), IdLot, SoLot, HanDung and
		/// ViTriKho (into ViTriKhoX). The used returned row is then flagged, so it fills at most
		/// one row of g. Example: two selected rows for code A and one returned row for A, so the
		/// first selected row takes it and the second finds it flagged and stays as it was.
		/// </summary>
		private void FrmOnhand_aaItemSelected(List<DataRow> dr, bool Multi)
		{
			// An empty result returns before Redraw is switched off, so no repaint state changes.
			if (dr.Count < 1) return;
			try
			{
				// Repainting is paused while many cells are set; the finally block turns it back
				// on even when an exception is swallowed.
				g.Redraw = false;
                foreach (DataRow sfa in g.SelectedRows)
                {
					var MaBienThe = CoreCols.GetString(Cols.MaBienThe, sfa);
					var MaKho = CoreCols.GetString(Cols.MaKho, sfa);
					var IdLot = CoreCols.GetString(Cols.IdLot, sfa);
					var SoLot = CoreCols.GetString(Cols.SoLot, sfa);
					var HanDung = CoreCols.GetString(Cols.HanDung, sfa);

					var SoLuong = CoreCols.GetDouble(Cols.SoLuong, sfa);
					var MaXeX = CoreCols.GetString("MaXeX", sfa);
					var ViTriKhoX = CoreCols.GetString("ViTriKhoX", sfa);

					foreach (DataRow bvsf in dr)
					{
						var flagset = CoreCols.GetBool("flagset", bvsf);
						// A returned row already used by an earlier selected row is skipped.
						if (flagset) continue;
						var MaBienThedr = CoreCols.GetString(Cols.MaBienThe, bvsf);
						var MaKhodr = CoreCols.GetString(Cols.MaKho, bvsf);
						var IdLotdr = CoreCols.GetString(Cols.IdLot, bvsf);
						var SoLotdr = CoreCols.GetString(Cols.SoLot, bvsf);
						var HanDungdr = CoreCols.GetString(Cols.HanDung, bvsf);
						var SoLuongKhaDung = CoreCols.GetDouble("SoLuongKhaDung", bvsf);
						var ViTriKhodr = CoreCols.GetString("ViTriKho", bvsf);
						var MaXe = CoreCols.GetString("MaXeX", bvsf);
						// A row with a different MaBienThe leaves flagset false, so the inner loop
						// goes on to the next returned row.
						if (MaBienThe.Equals(MaBienThedr))
						{
							// When the document quantity is larger than SoLuongKhaDung the user is
							// asked. Yes lowers SoLuong to the available amount and copies the lot
							// data, e.g. SoLuong 10 and SoLuongKhaDung 6 give 6. No leaves the
							// whole handler, keeping rows already updated and skipping every later
							// selected row.
							if (SoLuong > SoLuongKhaDung)
							{
								if (Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?", "") == DialogResult.Yes)
								{
									if (SoLuong > SoLuongKhaDung)
									{
										CoreCols.SetValue(Cols.SoLuong, sfa, SoLuongKhaDung);
									}
									CoreCols.SetValue("MaKhoX", sfa, MaKhodr);
									CoreCols.SetValue(Cols.IdLot, sfa, IdLotdr);
									CoreCols.SetValue(Cols.SoLot, sfa, SoLotdr);
									CoreCols.SetValue(Cols.HanDung, sfa, HanDungdr);
									CoreCols.SetValue("ViTriKhoX", sfa, ViTriKhodr);
									flagset = true;
								}
								else
								{
									g.Redraw = true;
									return;
								}
							}
							else
							{
								// Enough stock: the lot and location fields are copied and SoLuong
								// is left unchanged.
								CoreCols.SetValue("MaKhoX", sfa, MaKhodr);
								CoreCols.SetValue(Cols.IdLot, sfa, IdLotdr);
								CoreCols.SetValue(Cols.SoLot, sfa, SoLotdr);
								CoreCols.SetValue(Cols.HanDung, sfa, HanDungdr);
								CoreCols.SetValue("ViTriKhoX", sfa, ViTriKhodr);
								flagset = true;
							}
						}
						// Marking the returned row and breaking makes each selected row take only
						// its first match.
						if (flagset)
						{
							CoreCols.SetValue("flagset", bvsf, true);
							break;
						}
					}
                }
			}
			catch { }
			finally
			{
				g.Redraw = true;
			}
		}

		/// <summary>
		/// Editing is refused when entity.CheckKhoaSo() returns true, before the base checks run.
		/// </summary>
		protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;

            return base.PreEdit();
        }

        /// <summary>
        /// Order of checks: the lock check (new documents only), then field validation, then the
        /// optional stock warning, then the base checks. Any failure returns false and stops the
        /// save.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo()) return false;
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }

            if (PosThietLap.IsCanhBao)
            {
                // Only the columns the procedure needs are copied into hh. A row with no MaKhoX in
                // hh takes the header's cboKhoXuat value, so every row sent has a warehouse.
                DataTable hh = dtItem.CopyDataCol(new string[] { "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKhoX", "MaKhoX", "ID1", "ID" });
                foreach (DataRow dr in hh.Rows)
                {
                    if (CoreCols.GetString("MaKhoX", dr).IsNullOrEmpty())
                        CoreCols.SetValue("MaKhoX", dr, cboKhoXuat.SelectedValue);
                }

                // hh goes to S01S_KiemTra_XuatKho as a structured table parameter with @type 0. A
                // null or empty result means no warning. Any returned rows are shown in
                // CanhBaoXuatHang, and saving goes on only when that dialog returns Yes.
                DataTable dt = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, hh, "@type", SqlDbType.Int, 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    var frm = new EvteRo.LotDate.CanhBaoXuatHang(dt);
                    if (frm.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            return base.BeforeSave();
        }
        /// <summary>
        /// Delete is blocked by the same lock check as editing. DeletePCK gets the header id, the
        /// document code and DoClose as its callback.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;
            PosKhos.DeletePCK(strID1, txtID2.Text, this.DoClose);
        }

        /// <summary>
        /// The report DataSet holds an "Info" table from GetReport_PhieuChuyenKho and an "Item"
        /// copy of dtItem, with "Company" given as the company table name in ReportRequest.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dt = PosKhos.GetReport_PhieuChuyenKho(strID1, this.lg, 0);
            dt.TableName = "Info";
            DataTable ct = dtItem.Copy();
            ct.TableName = "Item";
            frmReport.ShowReportWithMeta(this, new DataSet { Tables = { dt, ct } }, Name, new ReportRequest { TableCompany = "Company" });
        }

        /// <summary>
        /// Runs the form wiring: stock labels, header lookups, the trạng thái combo for the
        /// entity's counter, editors for the columns of g and the barcode box.
        /// </summary>
        protected override void Setupform()
        {
            tonKhoNow.Setup(lblTonKho, g, cboKhoXuat);
            tonKhoNow.Setup(lblTonKho2, g, cboKhoNhap);

            cboMaKH.LookupKey = typeof(LookupDoiTuong); cboBuyer.LookupKey = typeof(LookupDoiTuong);
            cboNVGiaoHang.LookupKey = typeof(LookupDoiTuong);
            cboMaKH.aaInsertRowNull = true; cboBuyer.aaInsertRowNull = true; cboNVGiaoHang.aaInsertRowNull = true;

            LookupNhanVien.ComboMaster_MaNV(this.cboMaNV);

            cboKhoNhap.LookupKey = typeof(LookupKho); cboKhoXuat.LookupKey = typeof(LookupKho);

            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);

            // sfBarcode_aaItemSelected is registered as the callback for choosing an item in g, so
            // its binding logic runs on each pick.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupCongThuc.ComboGrid_CongThuc(g);
            // Per-row warehouse, location and pallet editors let a row carry its own
            // MaKhoN/MaKhoX. When these are blank, validation and the stock labels fall back to
            // the header combos.
            g.RegisterComboEditor("MaKhoN", "LookupKho");
            g.RegisterComboEditor("MaKhoX", "LookupKho");
            g.RegisterComboEditor("ViTriKhoN", "LookupViTriKhoNhap");
            g.RegisterComboEditor("ViTriKhoX", "LookupViTriKhoXuat");
            g.RegisterComboEditor("MaXeN", "LookupGridPallet");
            g.RegisterComboEditor("MaXeX", "LookupGridPallet");

            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia");

            // The barcode box starts with quantity 1 and hands each scanned item to
            // cbBarcode_aaItemSelected, which adds it to dtItem.
            txtSoLuong.NumValue = 1; grpBarCode.Visible = true; cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = this.cbBarcode_aaItemSelected;
        }

        /// <summary>
        /// IsEnable is not used: the creator combo stays disabled and both totals read-only in
        /// every state, since NewMode and TinhTongTien fill them.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false; txtTongSL.AllowEdit = false;
        }

        /// <summary>
        /// Collects every message into one string; an empty result means the data is valid. Focus
        /// ends on the last failing control checked. The row loop stops at the first usable row
        /// without MaDVT and returns the messages gathered so far plus that one.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string msg = "";
            // Uses assignment instead of += because this is the first message, so msg is still
            // empty here.
            if (txtID2.IsEmpty) { msg = "Chưa nhập mã phiếu.\r\n"; txtID2.Focus(); }

            string invalid = "";
            // IsValidNhapMa fills invalid with the reason, which is added after "Mã phiếu".
            if (!txtID2.IsValidNhapMa(ref invalid))
            {
                msg += $"Mã phiếu {invalid}\r\n";
                txtID2.Focus();
            }
            if (cboKhoNhap.IsEmpty)
            {
                msg += "Chưa chọn kho nhập.\r\n";
                cboKhoNhap.Focus();
            }
            if (cboKhoXuat.IsEmpty)
            {
                msg += "Chưa chọn kho xuất.\r\n";
                cboKhoXuat.Focus();
            }
            if (g.IsEmpty)
            {
                msg += "Chưa nhập hàng hoá.\r\n";
            }
            if (dtpNgayHT.IsEmpty)
            {
                msg += "Ngày HT không được để trống.";
                dtpNgayHT.Focus();
            }
            foreach (DataRow dr in dtItem.Rows)
            {
                // Rows for which DataUtil.CanAccess returns false are skipped by this check and by
                // GetDataForSave.
                if (!DataUtil.CanAccess(dr)) continue;
                if(string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"])))
                {
                    msg += $"Chưa chọn đơn vị tính cho mã hàng {Fields.ToText(dr["MaHang"])}";
                    return msg;
                }
                // The same-warehouse rule applies only when PosThietLap.QLViTriKho is off.
                // Example: a row with blank MaKhoN, header cboKhoNhap "K1" and row MaKhoX "K1"
                // resolves both to "K1" and adds a message for that MaHang.
                if (!PosThietLap.QLViTriKho)
                {
                    string MaKhoN = CoreCols.GetString("MaKhoN", dr).IsNullOrEmpty() ? cboKhoNhap.SelectedValue : CoreCols.GetString("MaKhoN", dr);
                    string MaKhoX = CoreCols.GetString("MaKhoX", dr).IsNullOrEmpty() ? cboKhoXuat.SelectedValue : CoreCols.GetString("MaKhoX", dr);
                    string MaHang = CoreCols.GetString("MaHang", dr);

                    if (MaKhoN.Equals(MaKhoX))
                    {
                        msg += MaHang + " Kho nhập và kho xuất không được trùng nhau.\r\n";
                    }
                }
            }
            return msg;
        }
        /// <summary>
        /// Stamps the header and each usable row with LoaiNX 2 and Huy 0, writes strID1 into the
        /// row ID1 and a 14-digit local timestamp (yyyyMMddHHmmss) into Field5, and copies TenHang
        /// into TenHang2. When IV_ApGiaVonTamTinh_PCK is on, GiaVon is then estimated from
        /// dtpNgayLap.
        /// </summary>
        void GetDataForSave()
        {
            dtInfo.Rows[0]["LoaiNX"] = 2;
            dtInfo.Rows[0]["Huy"] = 0;

            foreach (DataRow dr in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                dr["ID1"] = strID1;
                dr["LoaiNX"] = 2;
                dr["Huy"] = 0;
                dr["Field5"] = DateTime.Now.ToString("yyyyMMddHHmmss");
                CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
            }

            if (PosThietLap.IV_ApGiaVonTamTinh_PCK)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, "GiaVon");
            }
        }

        /// <summary>
        /// When a new document's ID1 already exists in S01T_PhieuNXCKho_INFO, LoadIDs picks new ids
        /// and the change is logged. This happens before GetDataForSave writes strID1 into the
        /// rows. The header is written by ID1 and then the items by ID, both through the given db.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (entity.IsNewMode && db.IsExists("S01T_PhieuNXCKho_INFO", "ID1", entity.ID1))
            {
                var old = entity.ID1;
                entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", old, entity.ID1);
            }
            this.GetDataForSave();
            db.ExecUpdate("S01T_PhieuNXCKho_INFO", "ID1", dtInfo);
            db.ExecUpdate("S01T_PhieuNXCKho_ITEM", "ID", dtItem);
        }

        /// <summary>
        /// Totals are plain column sums over dtItem, e.g. rows with ThanhTien 100 and 250 give 350.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTien.NumValue = dtItem.Sum_Col("ThanhTien");
            txtTongSL.NumValue = dtItem.Sum_Col("SoLuong");
        }
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = ""; cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            OnLoadPCK?.Invoke(this);
            SysList.Populate(this);
        }

        /// <summary>
        /// A null table is ignored. Each input row becomes a new dtItem row: same-named columns are
        /// copied, MaKho goes into MaKho, MaKhoN and MaKhoX, MaBienThe is taken from MaHang and
        /// SoLuong from SLTon, and the prices are set to zero. When MaKho is filled, MaKhoN equals
        /// MaKhoX, so CheckDataBeforeSave reports these rows unless one side is changed or
        /// QLViTriKho is on.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput)
        {
            if(dtbInput == null) return;
            CoreCols.SetValue("GhiChu", Entity.drInfo, "Tạo từ báo cáo tồn kho");
            List<string> lsCol = dtbInput.GetColumns();

            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow newdr = dtItem.NewRow();
                DataUtil.CopyRow(dr, newdr, lsCol);
                var dvt = PosUIHelper.SetDvt(dr, newdr, "DVT");
                CoreCols.SetValue("MaKho", newdr, CoreCols.GetString("MaKho", dr));
                CoreCols.SetValue("MaKhoN", newdr, CoreCols.GetString("MaKho", dr));
                CoreCols.SetValue("MaKhoX", newdr, CoreCols.GetString("MaKho", dr));

                CoreCols.SetValue("MaBienThe", newdr, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("SoLuong", newdr, CoreCols.GetString("SLTon", dr));
                CoreCols.SetValue("GiaVon", newdr, 0);
                CoreCols.SetValue("ThanhTien", newdr, 0);

                CoreCols.SetValue("GhiChu", newdr, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue("LoaiNX", newdr, 2);
                CoreCols.SetValue("STTien", newdr, 0);
                CoreCols.SetValue("Huy", newdr, 0);
                CoreCols.SetValue("ID1", newdr, strID1);

                dtItem.Rows.Add(newdr);
            }
        }

        /// <summary>
        /// Compares only the shown TongTien with the ThanhTien sum. When they differ, both totals
        /// are recomputed and written straight into S01T_PhieuNXCKho_INFO with a parameterised
        /// UPDATE. The UPDATE is skipped when the document has no ID1 yet.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;

            double tt = dtItem.Sum_Col("ThanhTien");
            if (txtTongTien.NumValue != tt)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(Entity.ID1))
                {
                    string sql = @"
                        UPDATE S01T_PhieuNXCKho_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sql,
                        "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", SqlDbType.NVarChar, Entity.ID1);
                }
            }
        }
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
        }
        /// <summary>
        /// New rows get the same ID1 and LoaiNX values that GetDataForSave stamps later, along with
        /// quantity 1, zero prices and STTien false.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            CoreCols.SetValue(Cols.ID1, g, strID1);
            CoreCols.SetValue(Cols.SoLuong, g, 1);
            CoreCols.SetValue("GiaVon", g, 0);
            CoreCols.SetValue("STTien", g, false);
            CoreCols.SetValue("ThanhTien", g, 0);
            CoreCols.SetValue("LoaiNX", g, 2);
        }

        /// <summary>
        /// Editing the item code reassigns the row warehouse through LookupKho.SetMaKho. Editing
        /// SoLuong rebinds the unit conversion. The finally block recomputes the totals even when
        /// PosUIHelper.gAfterEdit returns false or an exception occurs.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colname = g.Cols[e.Col].Name;
                if(CoreCols.Is("MaBienThe", colname) || CoreCols.Is("MaHang", colname))
                {
                    var mahang = g.GetValueString("MaHang");
                    LookupKho.SetMaKho(g, mahang);
                }
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }
                if (Cols.SoLuong.Equals(colname))
                {
                    quyCachStore.BindDvtQuyDoi(g);
                }
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Fills the current row of g from the chosen item: price into GiaVon, unit, catch-weight
        /// unit and warehouse. It then starts editing SoLuong and refreshes both stock labels for
        /// the item's Code, using dr's MaKhoX/MaKhoN or the header combos as fallback.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "GiaVon");
            PosUIHelper.SetDvt( dr, g, "DVT");
            PosUIHelper.BindDVTCWMua(g, g.Row, dr);
            LookupKho.SetMaKho(g, g.EditorText);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);

            if (lblTonKho != null && lblTonKho2 != null)
            {
                string MaBienThe = CoreCols.GetString("Code", dr);
                var MaKhoX = CoreCols.GetString("MaKhoX", dr).IsNullOrEmpty() ? cboKhoXuat.SelectedValue : CoreCols.GetString("MaKhoX", dr);
                var MaKhoN = CoreCols.GetString("MaKhoN", dr).IsNullOrEmpty() ? cboKhoNhap.SelectedValue : CoreCols.GetString("MaKhoN", dr);
                if (!string.IsNullOrEmpty(MaBienThe))
                {
                    lblTonKho.ShowTonKho(MaBienThe, MaKhoX);
                    lblTonKho2.ShowTonKho(MaBienThe, MaKhoN);
                }
            }
        }

        /// <summary>
        /// Hands the whole table of g to ProcessMaVo, with repainting paused and always restored.
        /// </summary>
        private void btnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                EvteRo.Pos_Common.PosVoChai.ProcessMaVo(g.Table);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Builds a new dtItem row from the scanned item. A txtSoLuong of zero or less counts as 1,
        /// e.g. -2 gives 1. GiaVon comes from GiaBanSi. MaKho comes from SetMaKho, or from
        /// cboKhoXuat when that leaves it empty. With catch weight, SoLuongCW is 1 and SoLuong
        /// equals HSQDCW (e.g. 2.5), whatever txtSoLuong holds.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
                  
            try
            {
                g.Redraw = false;
                var sl = txtSoLuong.NumValue;
                sl = (sl <= 0) ? 1 : sl;

                string MaBienThe = CoreCols.GetString("Code", dr);
                DataRow drh = dtItem.NewRow();

                CoreCols.SetValue("MaBienThe", drh, MaBienThe);
                CoreCols.SetValue("MaBarCode", drh, CoreCols.GetString("MaBarCode", dr));
                CoreCols.SetValue("TenHang", drh, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("MaHang", drh, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("TenHang2", drh, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("TenQuyCach", drh, CoreCols.GetString("QuiCach", dr));
                CoreCols.SetValue("GhiChu", drh, CoreCols.GetString("MoTa", dr));
                PosUIHelper.SetDvt(dr, drh, "DVT");
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue("TenSize", drh, CoreCols.GetString("TenSize", dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue("TenMau", drh, CoreCols.GetString("TenMau", dr));
                }
                double giaban = CoreCols.GetDouble("GiaBanSi", dr);

                CoreCols.SetValue("GiaVon", drh, giaban);
                
                LookupKho.SetMaKho(drh, MaBienThe);
                if (string.IsNullOrEmpty(Fields.ToText(drh["MaKho"], "")))
                {
                    drh["MaKho"] = cboKhoXuat.SelectedValue;
                    drh["TenKho"] = cboKhoXuat.aaValueName;
                }
                if (PosThietLap.IsQLCatchWeight)
                {
                    var hsqd = CoreCols.GetDouble("HSQDCW", dr);
                    CoreCols.SetValue("SoLuongCW", drh, 1);
                    CoreCols.SetValue("HSQDCW", drh, hsqd);
                    CoreCols.SetValue("SoLuong", drh, hsqd);
                }
                else
                {
                    CoreCols.SetValue("SoLuong", drh, sl);
                }
                CoreCols.SetValue("Huy", drh, 0);
                CoreCols.SetValue("ID1", drh, Entity.ID1);

                dtItem.Rows.Add(drh);

                // The quantity box goes back to 1 after each scan, so a typed quantity applies to
                // one scan only.
                txtSoLuong.NumValue = 1;
                g.AfterFormat();

            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            // Refocusing sits after the finally block, so it runs only when the row was added
            // without an exception, readying the box for the next scan.
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// Each picked row becomes a dtItem row with quantity 1 and the header warehouses. With
        /// catch weight, SoLuong is 1 × HSQDCW, and when QLM2 is on, HSQDCW is zero or less and
        /// MaDVTCW is set, the default CongThuc is bound. ThanhTien is 1 × GiaBanSi, e.g. HSQDCW 3
        /// and price 100 give SoLuong 3 and ThanhTien 100.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, (rows) =>
            {
                foreach (DataRow dr in rows)
                {
                    DataRow drh = dtItem.NewRow();
                    var code = Convert.ToString(CoreCols.GetString("Code", dr));
                    
                    CoreCols.SetValue(Cols.MaBienThe, drh, code);
                    CoreCols.SetValue(Cols.TenHang, drh, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue(Cols.TenHang2, drh, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue(Cols.MaHang, drh, CoreCols.GetString(Cols.MaHang, dr));
                    CoreCols.SetValue(Cols.MaBarCode, drh, CoreCols.GetString(Cols.MaBarCode, dr));
                    CoreCols.SetValue(Cols.TenSize, drh, CoreCols.GetString(Cols.TenSize, dr));

                    CoreCols.SetValue(Cols.TenMau, drh, CoreCols.GetString(Cols.TenMau, dr));
                    PosUIHelper.SetDvt(dr, drh, "DVT");
                    CoreCols.SetValue(Cols.ID1, drh, strID1);
                    var sl = 1;

                    CoreCols.SetValue("MaKhoN", drh, cboKhoNhap.SelectedValue);
                    CoreCols.SetValue("MaKhoX", drh, cboKhoXuat.SelectedValue);
                    if (PosThietLap.IsQLCatchWeight)
                    {
                        var hsqd = CoreCols.GetDouble(Cols.HSQDCW, dr);
                        CoreCols.SetValue(Cols.MaDVTCW, drh, CoreCols.GetString(Cols.MaDVTCW, dr));
                        CoreCols.SetValue(Cols.HSQDCW, drh, hsqd);
                        CoreCols.SetValue(Cols.DoDai, drh, CoreCols.GetDouble(Cols.DoDai, dr));
                        CoreCols.SetValue(Cols.DoRong, drh, CoreCols.GetDouble(Cols.DoRong, dr));
                        CoreCols.SetValue(Cols.MoHinhGia, drh, CoreCols.GetString(Cols.MoHinhGia, dr));
                        if (PosThietLap.IsQLM2)
                        {
                            if (CoreCols.GetDouble("HSQDCW", dr) <= 0 && !string.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", dr)))
                            {
                                var congthuc = Fields.ToText(dr["CongThuc"], "");
                                CoreCols.SetValue(Cols.CongThuc, drh, CoreCols.GetString(Cols.CongThuc, dr));
                                PosCongThuc.BindCongThucMacDinh(drh, congthuc);
                            }
                        }
                        CoreCols.SetValue(Cols.SoLuongCW, drh, sl);
                        CoreCols.SetValue(Cols.SoLuong, drh, sl * hsqd);
                    }
                    else
                    {
                        drh["SoLuong"] = sl;
                    }

                    var price = Fields.ToDouble(dr["GiaBanSi"]);
                    drh["GiaVon"] = price;
                    drh["ThanhTien"] = sl * price;
                    dtItem.Rows.Add(drh);
                }

                // Totals are recomputed once, after all picked rows are added.
                TinhTongTien();
            });

        }

        /// <summary>
        /// Uses the clicked row's MaBienThe and its own warehouses, or the header combos, to
        /// refresh both stock labels. An empty code leaves them unchanged.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            if (lblTonKho != null && lblTonKho2 != null)
            {
                string MaBienThe = CoreCols.GetString("MaBienThe", g);
                var MaKhoX = CoreCols.GetString("MaKhoX", g).IsNullOrEmpty() ? cboKhoXuat.SelectedValue : CoreCols.GetString("MaKhoX", g);
                var MaKhoN = CoreCols.GetString("MaKhoN", g).IsNullOrEmpty() ? cboKhoNhap.SelectedValue : CoreCols.GetString("MaKhoN", g);
                if (!string.IsNullOrEmpty(MaBienThe))
                {
                    lblTonKho.ShowTonKho(MaBienThe, MaKhoX);
                    lblTonKho2.ShowTonKho(MaBienThe, MaKhoN);
                }
            }
        }

        private void cboKhoXuat_Load(object sender, EventArgs e)
        {

        }

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The total fields are filled only by TinhTongTien and stay read-only. cboBarcode and
        /// txtSoLuong sit together in grpBarCode above g.
        /// </summary>
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongSL;
        private PrineVo.BarcodeTextBox cboBarcode;
        private PrineVo.SydaraNumber txtSoLuong;
        private System.Windows.Forms.GroupBox grpBarCode;

        /// <summary>
        /// Frees the designer container's components, then lets the base form dispose the rest.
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
        /// Besides layout, this attaches g_AfterEdit, g_AfterAddRow and g_Click to the events of g,
        /// so those handlers depend on this method running in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.cboBarcode = new PrineVo.BarcodeTextBox();
            this.txtSoLuong = new PrineVo.SydaraNumber();
            this.grpBarCode = new System.Windows.Forms.GroupBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpBarCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 210);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 423);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarCode);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 381);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarCode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 381);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(214, 1);
            // 
            // g
            // 
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(-2, 38);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1232, 343);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 80;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.VND;
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(950, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(273, 25);
            this.txtTongTien.TabIndex = 35;
            // 
            // txtTongSL
            // 
            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.AllowEdit = false;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(664, 5);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.Size = new System.Drawing.Size(268, 25);
            this.txtTongSL.TabIndex = 36;
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaAcceptNextControl = false;
            this.cboBarcode.aaCodeWidth = 250;
            this.cboBarcode.aaLabel = "Quét Barcode / QR Code";
            this.cboBarcode.aaLabelWidth = 180;
            this.cboBarcode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBarcode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboBarcode.Label = "Quét Barcode / QR Code";
            this.cboBarcode.Location = new System.Drawing.Point(4, 9);
            this.cboBarcode.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboBarcode.Name = "cboBarcode";
            this.cboBarcode.Size = new System.Drawing.Size(442, 27);
            this.cboBarcode.TabIndex = 10002;
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.aaForeColor = System.Drawing.Color.Black;
            this.txtSoLuong.aaLabelWidth = 30;
            this.txtSoLuong.AllowEdit = true;
            this.txtSoLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            this.txtSoLuong.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new System.Drawing.Point(456, 10);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(89, 27);
            this.txtSoLuong.TabIndex = 159;
            this.txtSoLuong.Tag = "N";
            // 
            // grpBarCode
            // 
            this.grpBarCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBarCode.Controls.Add(this.cboBarcode);
            this.grpBarCode.Controls.Add(this.txtSoLuong);
            this.grpBarCode.Location = new System.Drawing.Point(0, -3);
            this.grpBarCode.Name = "grpBarCode";
            this.grpBarCode.Size = new System.Drawing.Size(1228, 40);
            this.grpBarCode.TabIndex = 1517;
            this.grpBarCode.TabStop = false;
            // 
            // S01F_PhieuChuyenKho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S01F_PhieuChuyenKho";
            this.Text = "PHIẾU CHUYỂN KHO";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpBarCode.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
