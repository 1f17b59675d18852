/*
 * Edits one stock transfer voucher: header fields declared as attributed properties, an item grid
 * `g`, and a barcode box with a quantity field above it. Item rows reach the shared `dtItem` table
 * in four ways: a barcode scan, the multi-item picker, the grid's own item lookup, or
 * `FromBaoCaoTon`. Most of these paths, and grid edits, end in `TinhTongTien`, which keeps the two
 * totals in the bottom panel in step with `dtItem`. Saving runs `BeforeSave` (lock check,
 * `CheckDataBeforeSave`, an optional server-side stock warning), then `Save`, which stamps the
 * rows in `GetDataForSave` and writes the header and item tables. Wherever a row leaves `MaKhoX`
 * or `MaKhoN` empty, the header's source and destination warehouse combos serve as its defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Data.Entities;
using TalriRo.Extensions;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.Data.Entities;
using PrineVo.Forms;
using PrineVo.Grid.Extensions;
using PrineVo.Reports;
using static PrineVo.Views;
using PrineVo.Views.GridTemplates;
using PrineVo.Views.Grids;
using WelteRex;
using EvteRo.BanHang;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Common;
using EvteRo.LotDate;
using C1.Win.C1FlexGrid;
using PrineVo.Forms.HelperClass;

using EvteRo.Pos_Common.Chon_NhieuHang;
using WelteRex.Data.Options;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS403_PhieuChuyenKho")]
    public partial class S01F_PhieuChuyenKho : SydaraFormChungTu
    {
        #region Control

      

        // hiển thị nhập và update dòng chứng từ
        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV yêu cầu", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaKH { get; set; }

        /// <summary>
        /// Source warehouse; rows with an empty `MaKhoX` fall back to this value in validation, the
        /// stock check, the stock labels and barcode scans.
        /// </summary>
        [FieldTLeft("KhoXuat", typeof(LookupKho), Label = "Kho xuất", Width = FieldWidth.Half)]
        public SydaraComboBox cboKhoXuat { get; set; }

        /// <summary>
        /// Shows stock of the current item in the source warehouse; `Setupform` ties it to
        /// `cboKhoXuat`.
        /// </summary>
        [FieldTLeft("lblTonKho", Label = "Mã hàng : - Tồn kho :", Width = FieldWidth.Half)]
        public StatusLabel lblTonKho { get; set; }

        /// <summary>
        /// Destination warehouse; rows with an empty `MaKhoN` fall back to this value.
        /// </summary>
        [FieldTLeft("KhoNhap", typeof(LookupKho), Label = "Kho nhập", Width = FieldWidth.Half)]
        public SydaraComboBox cboKhoNhap { get; set; }

        /// <summary>
        /// Shows stock of the current item in the destination warehouse; `Setupform` ties it to
        /// `cboKhoNhap`.
        /// </summary>
        [FieldTLeft("lblTonKho2", Label = "Mã hàng : - Tồn kho :", Width = FieldWidth.Half)]
        public StatusLabel lblTonKho2 { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Full)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Full)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Full)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Full)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [FieldBLeft("NVGiaoHang", typeof(LookupDoiTuong),
            Label = "NV giao hàng", Width = FieldWidth.Full)]
        public SydaraComboBox cboNVGiaoHang { get; set; }

        [FieldBLeft("Buyer", typeof(LookupDoiTuong),
            Label = "NV mua hàng", Width = FieldWidth.Full)]
        public SydaraComboBox cboBuyer { get; set; }

        [FieldBLeft("MaNVLap", typeof(LookupNhanVien),
            Label = "NV Lập", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBLeft("NguoiLienHe",
            Label = "Người liên hệ", Width = FieldWidth.Full)]
        public TextEditor txtNguoiLienHe { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Full)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Full)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Full)]
        public TextEditor txtField3 { get; set; }


        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Full)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Full)]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Full)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Full)]
        public AdaCheckBox chkKhoaSo { get; set; }

        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Full)]
		public TextEditor txtField4 { get; set; }

        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Full)]
		public TextEditor txtField5 { get; set; }

        #endregion

        /// <summary>
        /// Callers may set this to adjust a new voucher. `NewMode` invokes it, if set, after the
        /// default header values and before `SysList.Populate`.
        /// </summary>
        public System.Action<S01F_PhieuChuyenKho> OnLoadPCK;

        #region Loading Form
        /// <summary>
        /// Delegates to the main constructor with an empty id and no copy flag.
        /// </summary>
        public S01F_PhieuChuyenKho() : this("")
        {

        }

        /// <summary>
        /// Used only in `g_AfterEdit`, after a quantity edit, to rebind the conversion unit of the
        /// current row.
        /// </summary>
        MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        /// <summary>
        /// Builds the designer controls, then creates the voucher entity from the given id; `copy`
        /// is passed straight through to it.
        /// </summary>
        public S01F_PhieuChuyenKho(string id, bool copy = false)
        {
            InitializeComponent();
            entity = new ChuyenKhoEntity(id, copy);
        }
        /// <summary>
        /// Bound to both stock labels in `Setupform`, once per warehouse combo.
        /// </summary>
        TonKhoHienTai tonKhoNow = new TonKhoHienTai();

        /// <summary>
        /// Created and laid out in `InitializeComponent`. The two totals sit in the bottom panel
        /// and are never editable. The barcode box and its quantity field sit in a group above the
        /// grid.
        /// </summary>
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTongSL;
        private BarcodeTextBox cboBarcode;
        private SydaraNumber txtSoLuong;
        private System.Windows.Forms.GroupBox grpBarCode;
        

        protected override List<FieldCategory> GetPanels()
        {
            // Four field panels, in this order.
            return new List<FieldCategory>() { FieldCategory.FormInfo, FieldCategory.GENERAL, FieldCategory.OldFields, FieldCategory.Links };
        }
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            // Starts from the base toolbar. The shell-code and multi-item buttons appear only when
            // their settings are on; the on-hand stock button is always added.
            List<ButtonEvent> buttons = base.GetToolbarButtons();
            if (PosThietLap.IsQLVoBia)
            {
                buttons.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", btnTaoMaVo_Click));
            }
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }
            buttons.Add(ButtonEvent.WithClick("btnOnHand", "Tồn kho tức thời", btnOnHand_Click));
            return buttons;
        }

        private void btnOnHand_Click(object sender, EventArgs e)
        {
            // Needs an item code on the current grid row. Empty and whitespace-only codes both
            // stop here with a warning.
            string colMaHH = CoreConst.MaHang;
            string maHH = g.GetCoreString(colMaHH);
            if (string.IsNullOrEmpty(maHH) || string.IsNullOrWhiteSpace(maHH))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }
            EvteRo.Pos_BaoCao.S10F_Onhand onhand = new S10F_Onhand();
            onhand.MaHH = g.GetCoreString(colMaHH);
            // Passes every item code in the grid along with the current one; the rows picked in
            // the dialog come back through `FrmOnhand_aaItemSelected`.
            onhand.Mahangs = g.colList("MaHang");
            onhand.aaItemSelected += FrmOnhand_aaItemSelected;
            MainUI.ShowDialog(onhand);
        }


        /// <summary>
        /// đưa tồn lên lưới hàng hóa
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="Multi"></param>
        private void FrmOnhand_aaItemSelected(System.Collections.Generic.List<DataRow> dr, bool Multi)
        {
            // An empty selection changes nothing.
            if (dr.Count < 1)
            {
                return;
            }
            try
            {
                g.Redraw = false;
                #region build bảng chứa lưới
                // Each selected grid row scans the returned stock rows in order and takes the
                // first one with the same variant code that is not yet flagged. The flag `flagset`
                // then stops that stock row from being reused. For example, two selected rows of
                // one variant and two matching stock rows get the first and the second stock row,
                // in that order.
                foreach (DataRow drgioHang in g.SelectedRows)
                {
                    string mabienTheItem = drgioHang.GetCoreString(Cols.MaBienThe);
                    string makhoItem = drgioHang.GetCoreString(Cols.MaKho);
                    string idLot = drgioHang.GetCoreString(Cols.IdLot);
                    string soLot = drgioHang.GetCoreString(Cols.SoLot);
                    string hanDung = drgioHang.GetCoreString(Cols.HanDung);
                    double soluongItem = drgioHang.GetCoreDouble(Cols.SoLuong);
                    string viTriKho = drgioHang.GetCoreString("ViTriKhoX");
                    string pallet = drgioHang.GetCoreString("MaXeX");

                    foreach (DataRow drTon in dr)
                    {
                        bool isfound = drTon.GetCoreBool("flagset", false);
                        if (isfound)
                        {
                            continue;
                        }
                        string mabienTheTon = drTon.GetCoreString(Cols.MaBienThe);
                        string makhoTon = drTon.GetCoreString(Cols.MaKho);
                        string idLotTon = drTon.GetCoreString(Cols.IdLot);
                        string soLotTon = drTon.GetCoreString(Cols.SoLot);
                        string hanDungTon = drTon.GetCoreString(Cols.HanDung);
                        double soLuongKhaDungTon = drTon.GetCoreDouble("SoLuongKhaDung");
                        string viTriKhoTon = drTon.GetCoreString("ViTriKho");
                        string palletTon = drTon.GetCoreString("MaXeX");

                        //tim thay dong ton 
                        if (mabienTheItem.Equals(mabienTheTon))
                        {
                            // If the line quantity exceeds the available stock and the user does
                            // not answer Yes, the whole method stops. Rows already handled keep
                            // their new values.
                            if ((soluongItem > soLuongKhaDungTon) &&
                                    !(Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?") == DialogResult.Yes))
                            {
                                g.Redraw = true;
                                return;
                            }
                            // Caps the line at the available stock. For example, 10 on the line
                            // with 6 available leaves 6.
                            if (soluongItem > soLuongKhaDungTon)
                            {
                                drgioHang.SetCoreValue(Cols.SoLuong, soLuongKhaDungTon);
                            }
                            // The stock row's warehouse becomes this line's source warehouse,
                            // together with its lot, expiry date and location.
                            drgioHang.SetCoreValue("MaKhoX", makhoTon);
                            drgioHang.SetCoreValue(Cols.IdLot, idLotTon);
                            drgioHang.SetCoreValue(Cols.SoLot, soLotTon);
                            drgioHang.SetCoreValue(Cols.HanDung, hanDungTon);
                            drgioHang.SetCoreValue("ViTriKhoX", viTriKhoTon);
                            isfound = true;

                        }

                        if (isfound)
                        {
                            drTon.SetCoreValue("flagset", true);
                            break;
                        }
                    }
                    
                }
                

                #endregion
            }
            catch
            {

            }
            finally
            {
                // Runs on every exit, including the early return and any exception caught above,
                // so the grid always redraws again.
                g.Redraw = true;
            }
        }

        #endregion

        protected override bool PreEdit()
        {
            // A locked voucher cannot be opened for editing.
            if (Entity.CheckKhoaSo()) return false;
            return base.PreEdit();
        }

        protected override bool BeforeSave()
        {
            // The lock check here applies only to new vouchers; an existing one was already
            // checked in `PreEdit`. Validation messages are shown together in one warning.
            if (IsNewForm && Entity.CheckKhoaSo()) return false;
            string checkerr = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(checkerr))
            {
                Msg.Warning(checkerr);
                return false;
            }
            if (PosThietLap.IsCanhBao)
            {
                // Copies only the columns the stock check needs. Empty `MaKhoX` values are filled
                // from the header, so every line reaches the procedure with a source warehouse.
                DataTable dtcapNhap = DataUtil.CopyDataCol(Entity.dtItem, new string[] { "MaHang", "MaDVT", "SoLuong","SoLuongCW", "IdLot", "ViTriKhoX", "MaKhoX","ID1","ID" });
                foreach (DataRow dr in dtcapNhap.Rows)
                {
                    if (StringUtils.IsNullOrEmpty(dr.GetCoreString("MaKhoX")))
                    {
                        dr.SetCoreValue("MaKhoX", cboKhoXuat.SelectedValue);
                    }
                }

                // Sends the lines as a table-valued parameter. Any returned row opens the warning
                // dialog, and saving continues only if that dialog returns Yes.
                DataTable dt = Db.FetchTable("S01S_KiemTra_XuatKho",
                        "@TVP", SqlDbType.Structured, dtcapNhap,
                        "@type", SqlDbType.Int, 0
                    );
                if (dt != null && dt.Rows.Count > 0)
                {
                    CanhBaoXuatHang release_form = new CanhBaoXuatHang(dt);
                    {
                        if (release_form.ShowDialog() != DialogResult.Yes)
                        {
                            return false;
                        }
                    }
                }
            }
            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Nothing is removed here: after the lock check it only shows the message.
            if (Entity.CheckKhoaSo()) return;

            Msg.Warning("Mã phần mềm đã được thay đổi cấu trúc. Vui lòng không xoá chứng từ cũ. Vui lòng liên hệ Sydara để được hỗ trợ");
        }

        /// <summary>
        /// Print data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // Header print data comes from the voucher id and the language `lg`. The item table is
            // copied, so renaming it to `Item` leaves the live `dtItem` unchanged.
            DataTable dtPrint = PosKhos.GetReport_PhieuChuyenKho(strID1, lg, 0);
            dtPrint.TableName = "Info";
            DataTable dtItemPrint = dtItem.Copy();
            dtItemPrint.TableName = "Item";
            // Both tables go into one dataset. `TableCompany` names an extra table, `Company`, for
            // the report request.
            frmReport.ShowReportWithMeta(this, new DataSet()
            {
                Tables =
                {
                    dtPrint, dtItemPrint
                },
            }, Name,

            new PrineVo.ReportRequest() {TableCompany="Company" });
        }

        #region khởi tạo ban đầu

        protected override void Setupform()
        {
            // Each stock label gets its own warehouse combo, so the two labels show stock on the
            // source and the destination side.
            tonKhoNow.Setup(lblTonKho, g, cboKhoXuat);
            tonKhoNow.Setup(lblTonKho2, g, cboKhoNhap);


            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboBuyer.LookupKey = typeof(LookupDoiTuong);
            cboNVGiaoHang.LookupKey = typeof(LookupDoiTuong);
            cboMaKH.aaInsertRowNull = true;
            cboBuyer.aaInsertRowNull = true;
            cboNVGiaoHang.aaInsertRowNull = true;

            LookupNhanVien.ComboMaster_MaNV(cboMaNV);

            cboKhoNhap.LookupKey = typeof(LookupKho);
            cboKhoXuat.LookupKey = typeof(LookupKho);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, Entity.Counter.MaCounter);

            #region lookup dong chung tu

            // Picking an item in the grid's item column calls `sfBarcode_aaItemSelected` with the
            // chosen row.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g,sfBarcode_aaItemSelected);
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupCongThuc.ComboGrid_CongThuc(g);
            /// cập nhật kho nhâp
            g.RegisterComboEditor("MaKhoN", "LookupKho");
            g.RegisterComboEditor("MaKhoX", "LookupKho");
            g.RegisterComboEditor("ViTriKhoN", "LookupViTriKhoNhap");
            g.RegisterComboEditor("ViTriKhoX", "LookupViTriKhoXuat");
            g.RegisterComboEditor("MaXeN", "LookupGridPallet");
            g.RegisterComboEditor("MaXeX", "LookupGridPallet");
            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia");
            #endregion
            // Each scan defaults to quantity 1. Scanned items are added as new rows by
            // `cbBarcode_aaItemSelected` rather than typed into the current row.
            txtSoLuong.NumValue = 1;
            grpBarCode.Visible = true;
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;
        }
        protected override void SetEnableControl(bool IsEnable)
        {
            // `IsEnable` is ignored: the creator and both totals stay read-only in every mode.
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTongSL.AllowEdit = false;
        }

        #endregion
        #region hàm xử lý dữ liệu trước khi save

        /// <summary>
        /// Returns all messages joined together, or an empty string when the voucher is valid. Each
        /// failing header control takes focus in turn, so the last one that fails keeps it.
        /// </summary>
        string CheckDataBeforeSave()
        {
            #region kiểm tra lỗi

            string stbloi = "";
            #region Kiểm tra thông tin Phiếu nhập kho
            if (txtID2.IsEmpty)
            {
                stbloi = "Chưa nhập mã phiếu.\r\n";
                txtID2.Focus();
            }

            string errMsg = "";
            if (!txtID2.IsValidNhapMa(ref errMsg))
            {
                stbloi += "Mã phiếu " + errMsg + "\r\n";
                txtID2.Focus();
            }

            if (cboKhoNhap.IsEmpty)
            {
                stbloi += "Chưa chọn kho nhập.\r\n";
                cboKhoNhap.Focus();
            }

            if (cboKhoXuat.IsEmpty)
            {
                stbloi += "Chưa chọn kho xuất.\r\n";
                cboKhoXuat.Focus();
            }

            if (g.IsEmpty)
            {
                // Only a warning text: the grid has no control to focus.
                stbloi += "Chưa nhập hàng hoá.\r\n";
            }
            if (dtpNgayHT.IsEmpty)
            {
                stbloi += "Ngày HT không được để trống.";
                dtpNgayHT.Focus();
            }
            #endregion
            #region Kiểm tra thông tin dòng hàng chuyển kho
            // rows
            foreach (DataRow dr in dtItem.Rows)
            {
                // Rows for which `CanAccess` is false are skipped.
                if (!dr.CanAccess()) continue;
                // The first line without a unit returns at once, so later line errors are not
                // reported in the same pass.
                if (string.IsNullOrEmpty(Fields.ToText(dr[CoreConst.MaDVT], "")))
                {
                    stbloi += "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr[CoreConst.MaHang], "");
                    return stbloi;
                }

                // check điều kiện kho nhập và kho xuất
                if (!PosThietLap.QLViTriKho)
                {
                    string kho_nhap = dr.GetCoreString("MaKhoN").IsNullOrEmpty() ? cboKhoNhap.SelectedValue : dr.GetCoreString("MaKhoN");
                    string kho_xuat = dr.GetCoreString("MaKhoX").IsNullOrEmpty() ? cboKhoXuat.SelectedValue : dr.GetCoreString("MaKhoX");
                    string mahang = dr.GetCoreString(Cols.MaHang);
                    if (kho_nhap.Equals(kho_xuat))
                    {
                        stbloi += mahang + " Kho nhập và kho xuất không được trùng nhau.\r\n";
                    }
                }
            }
            #endregion
            #endregion
            return stbloi;
        }
        void GetDataForSave()
        {
            #region gán dữ liệu phiếu nhập kho
            // Stamps the header and every accessible row with `LoaiNX` 2 and `Huy` 0, and writes
            // the voucher id into each row.
            dtInfo.Rows[0]["LoaiNX"] = 2;
            dtInfo.Rows[0]["Huy"] = 0;
            #endregion
            #region lấy dữ liệu chi tiết phiếu nhập kho
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!dr.CanAccess()) continue;
                dr[CoreConst.ID1] = strID1;
                dr["LoaiNX"] = 2;
                dr["Huy"] = 0;
                // Rows carry the save time as a 14-digit year-to-second text.
                dr["Field5"] = DateTime.Now.ToString("yyyyMMddHHmmss");
                dr.SetCoreValue(Cols.TenHang2, dr.GetCoreString(Cols.TenHang));


            }
            if (PosThietLap.IV_ApGiaVonTamTinh_PCK)
            {
                // When enabled, the provisional cost is bound by the creation date, after the row
                // loop.
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value);
            }
            #endregion
        }

        #endregion


        protected override void Save(DbExecutor db)
        {
            // A new voucher whose id already exists in the header table gets fresh ids from
            // `LoadIDs`; the log keeps the old and the new id. This comes before `GetDataForSave`,
            // which writes `strID1` into every item row.
            if (Entity.IsNewMode && db.IsExists("S01T_PhieuNXCKho_INFO", CoreConst.ID1, Entity.ID1))
            {

                var tempID1 = Entity.ID1;
                Entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", tempID1, Entity.ID1);
            }
            #region lưu dữ liệu Phiếu nhập kho
            GetDataForSave();
            // The header is written keyed on `ID1` and the items keyed on `ID`.
            db.ExecUpdate("S01T_PhieuNXCKho_INFO", "ID1", dtInfo);
            db.ExecUpdate("S01T_PhieuNXCKho_ITEM", CoreConst.ID, dtItem);
            #endregion
        }
        protected override void TinhTongTien()
        {
            // Both totals are plain column sums over `dtItem`.
            txtTongTien.NumValue = DataUtil.Sum_Col(dtItem, "ThanhTien", "");
            txtTongSL.NumValue = DataUtil.Sum_Col(dtItem, "SoLuong", "");
        }
        protected override void NewMode()
        {
            // Clears the partner, sets the creator to the signed-in employee and copies the branch
            // code before `OnLoadPCK` runs.
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;


            OnLoadPCK?.Invoke(this);
            SysList.Populate(this);
        }
        public void FromBaoCaoTon(DataTable dtbInput)
        {
            // A null table is ignored. Otherwise each input row is copied with all its columns
            // into a new item row.
            if (dtbInput == null) return;
            Entity.drInfo.SetCoreValue("GhiChu", "Tạo từ báo cáo tồn kho");
            List<string> cols = dtbInput.GetColumns();
            List<string> colsCopy = cols;
            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow drnew = dtItem.NewRow();
                DataUtil.CopyRow(dr, drnew, colsCopy);
                string dvt = PosUIHelper.SetDvt(dr, drnew);

                // The input's warehouse goes into `MaKho`, `MaKhoN` and `MaKhoX` alike. With
                // location management off, `CheckDataBeforeSave` rejects such a row until one side
                // is changed.
                drnew.SetCoreValue(Cols.MaKho, dr.GetCoreString(Cols.MaKho));
                drnew.SetCoreValue("MaKhoN", dr.GetCoreString(Cols.MaKho));
                drnew.SetCoreValue("MaKhoX", dr.GetCoreString(Cols.MaKho));
                // The variant code takes the item code, the quantity takes the stock balance
                // `SLTon`, and cost and amount start at 0.
                drnew.SetCoreValue(Cols.MaBienThe, dr.GetCoreString(Cols.MaHang));
                drnew.SetCoreValue(Cols.SoLuong, dr.GetCoreString("SLTon"));
                drnew.SetCoreValue("GiaVon", 0);
                drnew.SetCoreValue("ThanhTien", 0);
                drnew.SetCoreValue("GhiChu", "Được tạo từ báo cáo tồn");
                drnew.SetCoreValue("LoaiNX", 2);
                drnew.SetCoreValue("STTien", 0);
                drnew.SetCoreValue("Huy", 0);
                drnew.SetCoreValue(Cols.ID1, strID1);
                dtItem.Rows.Add(drnew);
            }
        }
       
        #region Chức năng thêm mới, đọc, xem

        protected override void ReadOnlyMode()
        {
            // The id stays locked when viewing.
            txtID2.AllowEdit = false;
            ///hotfix nhanh
            double tongtien = DataUtil.Sum_Col(dtItem, "ThanhTien", "");
            // If the displayed total differs from the sum of the lines, the totals are recomputed
            // and written straight back to the saved header. For example, a stored 100 against
            // lines summing to 120 becomes 120.
            if (txtTongTien.NumValue != tongtien)
            {
                TinhTongTien();
                // Without an id there is no saved header row to update.
                if (!string.IsNullOrEmpty(Entity.ID1))
                {
                    var qw = @"
                        UPDATE S01T_PhieuNXCKho_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(qw,
                        "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", SqlDbType.NVarChar, Entity.ID1);
                }
            }
            ///end hotfix
        }

        protected override void EditMode()
        {
            // The id stays locked when editing too.
            txtID2.AllowEdit = false;
        }
        #endregion
        #region Xử lý lưới dữ liệu

        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            // New grid rows start with quantity 1, zero cost and amount, `STTien` false and
            // `LoaiNX` 2.
            g.SetCoreValue(Cols.ID1, strID1);
            g.SetCoreValue(Cols.SoLuong, 1);
            g.SetCoreValue("GiaVon", 0);
            g.SetCoreValue("STTien", false);
            g.SetCoreValue("ThanhTien", 0);
            g.SetCoreValue("LoaiNX", 2);
        }
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string nameEdited = this.g.Cols[e.Col].Name;
                
                // A change of item or variant code resets the row's warehouse from the item code.
                if (CoreCols.Is("MaBienThe", nameEdited) || CoreCols.Is("MaHang", nameEdited))
                {
                    string mahang = g.GetValueString(CoreConst.MaHang, "");
                    LookupKho.SetMaKho(g, mahang);
                }
                // Totals are recomputed when the helper reports a change; the `finally` block
                // recomputes them again in every case.
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }
                if (Cols.SoLuong.Equals(nameEdited))
                {
                    // Xử lý khi thay đổi SL sang QD lớn hơn mặc định
                    quyCachStore.BindDvtQuyDoi(this.g);
                }
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        #endregion
        #region Xử lý barcode
        /// <summary>
        /// Fills the current grid row from the chosen item. `GiaVon` is used as the price column,
        /// and editing then moves to `SoLuong`.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "GiaVon");
            PosUIHelper.SetDvt(dr, this.g);
            PosUIHelper.BindDVTCWMua(g, g.Row, dr);
            // The warehouse is set from the editor text, that is, the code just typed or picked.
            LookupKho.SetMaKho(g, g.EditorText);

            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");

            #region tồn kho

            if (lblTonKho != null && lblTonKho2 != null)
            {
                string mabienthe = dr.GetCoreString("Code");
                // Stock labels use the chosen row's warehouses when present and the header combos
                // otherwise; nothing is shown without a variant code.
                string makho_xuat = dr.GetCoreString("MaKhoX").IsNullOrEmpty() ? cboKhoXuat.SelectedValue : dr.GetCoreString("MaKhoX");
                string makho_nhap = dr.GetCoreString("MaKhoN").IsNullOrEmpty() ? cboKhoNhap.SelectedValue : dr.GetCoreString("MaKhoN");
                if (!string.IsNullOrEmpty(mabienthe))
                {
                    lblTonKho.ShowTonKho(mabienthe, makho_xuat);
                    lblTonKho2.ShowTonKho(mabienthe, makho_nhap);
                }
            }
            #endregion

        }
        #endregion

        private void btnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                // Works on the whole grid table, not just the selected rows.
                g.Redraw = false;
                // mã vỏ sẽ là mã trùng nhau trong 1 phiếu
                PosVoChai.ProcessMaVo(g.Table);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                g.Redraw = false;
                // A scan adds a new row rather than changing the current one. A quantity of 0 or
                // below counts as 1.
                double soluong = txtSoLuong.NumValue;
                soluong = soluong <= 0 ? 1 : soluong;
                string mabienthe = dr.GetCoreString("Code");

                DataRow drnew = dtItem.NewRow();
                drnew.SetCoreValue(Cols.MaBienThe, mabienthe);
                drnew.SetCoreValue(Cols.MaBarCode, dr.GetCoreString(Cols.MaBarCode));
                drnew.SetCoreValue(Cols.TenHang, dr.GetCoreString("Name"));
                drnew.SetCoreValue(Cols.MaHang, dr.GetCoreString(Cols.MaHang));
                drnew.SetCoreValue(Cols.TenHang2, dr.GetCoreString("Name"));
                drnew.SetCoreValue("TenQuyCach", dr.GetCoreString("QuiCach"));
                drnew.SetCoreValue("GhiChu", dr.GetCoreString("MoTa"));
                PosUIHelper.SetDvt(dr, drnew);

                if (PosThietLap.IsQLSizeItem)
                {
                    drnew.SetCoreValue(Cols.TenSize, dr.GetCoreString(Cols.TenSize));
                }

                if (PosThietLap.IsQLColorItem)
                {
                    drnew.SetCoreValue(Cols.TenMau, dr.GetCoreString(Cols.TenMau));
                }

                double dongia = dr.GetCoreDouble("GiaBanSi");
               
                drnew.SetCoreValue("GiaVon", dongia); // lấy giá bán sỉ

                // If the item lookup gives no warehouse, the header's source warehouse code and
                // name are used.
                LookupKho.SetMaKho(drnew, mabienthe);
                if(string.IsNullOrEmpty(Fields.ToText(drnew[CoreConst.MaKho],"")))
                {
                    drnew[CoreConst.MaKho] = cboKhoXuat.SelectedValue;
                    drnew[CoreConst.TenKho] =
                        cboKhoXuat.aaValueName;
                }

                // For catch-weight items the row holds the typed number of pieces, and its quantity
                // is that number times the conversion factor. For example, a factor of 2.5 and a
                // typed quantity of 1 give SoLuongCW 1 and SoLuong 2.5.
                if (PosThietLap.IsQLCatchWeight)
                {
                    double HSQDCW = dr.GetCoreDouble(Cols.HSQDCW);

                    drnew.SetCoreValue(Cols.SoLuongCW, soluong);
                    drnew.SetCoreValue(Cols.HSQDCW, HSQDCW);
                    drnew.SetCoreValue(Cols.SoLuong, soluong * HSQDCW);
                }
                else
                {
                    drnew.SetCoreValue(Cols.SoLuong, soluong);
                }

                drnew.SetCoreValue("Huy", 0);
                drnew.SetCoreValue(Cols.ID1, Entity.ID1);
                dtItem.Rows.Add(drnew);
                // Resets the quantity, so each scan needs its own quantity unless it is 1.
                txtSoLuong.NumValue = 1;

                g.AfterFormat();

            }
            finally
            {
                g.Redraw = true;
                // Totals are recomputed even if building the row failed.
                TinhTongTien();
            }


            // Focus returns to the code box of the barcode control, ready for the next scan.
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            // Each picked item becomes a new row with quantity 1 and the header's two warehouses.
            // The price comes from `GiaBanSi`.
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                foreach (DataRow dr in rows)
                {
                    DataRow drnew = dtItem.NewRow();
                    string mabienthe = Convert.ToString(dr.GetCoreString("Code"));
                    drnew.SetCoreValue(Cols.MaBienThe, mabienthe);
                    drnew.SetCoreValue(Cols.TenHang, dr.GetCoreString("Name"));
                    drnew.SetCoreValue(Cols.TenHang2, dr.GetCoreString("Name"));
                    drnew.SetCoreValue(Cols.MaHang, dr.GetCoreString(Cols.MaHang));
                    drnew.SetCoreValue(Cols.MaBarCode, dr.GetCoreString(Cols.MaBarCode));
                    drnew.SetCoreValue(Cols.TenSize, dr.GetCoreString(Cols.TenSize));
                    drnew.SetCoreValue(Cols.TenMau, dr.GetCoreString(Cols.TenMau));
                    PosUIHelper.SetDvt(dr, drnew);
                    drnew.SetCoreValue(Cols.ID1, strID1);
                    int soluong = 1;
                    drnew.SetCoreValue("MaKhoN", cboKhoNhap.SelectedValue);
                    drnew.SetCoreValue("MaKhoX", cboKhoXuat.SelectedValue);
                    // With catch weight on, the row holds 1 piece and `SoLuong` equals the factor.
                    // A factor of 3 gives `SoLuongCW` 1 and `SoLuong` 3.
                    if (PosThietLap.IsQLCatchWeight)
                    {
                        double hsqdChon = dr.GetCoreDouble(Cols.HSQDCW);

                        drnew.SetCoreValue(Cols.MaDVTCW, dr.GetCoreString(Cols.MaDVTCW));
                        drnew.SetCoreValue(Cols.HSQDCW, hsqdChon);
                        drnew.SetCoreValue(Cols.DoDai, dr.GetCoreDouble(Cols.DoDai));
                        drnew.SetCoreValue(Cols.DoRong, dr.GetCoreDouble(Cols.DoRong));
                        drnew.SetCoreValue(Cols.MoHinhGia, dr.GetCoreString(Cols.MoHinhGia));
                        // With area units on, an item with no positive factor but with a
                        // catch-weight unit gets its default formula bound.
                        if (PosThietLap.IsQLM2)
                        {
                            if (dr.GetCoreDouble("HSQDCW") <= 0)
                            {
                                if (!string.IsNullOrEmpty(dr.GetCoreString("MaDVTCW")))
                                {
                                    string congThuc = dr["CongThuc"].ToText();
                                    drnew.SetCoreValue(Cols.CongThuc, dr.GetCoreString(Cols.CongThuc));


                                    PosCongThuc.BindCongThucMacDinh(drnew, congThuc);

                                }
                            }
                        }
                        drnew.SetCoreValue(Cols.SoLuongCW, soluong);
                        drnew.SetCoreValue(Cols.SoLuong, soluong * hsqdChon);
                    }
                    else
                    {
                        drnew["SoLuong"] = soluong;
                    }
                    double dongia = dr["GiaBanSi"].ToDouble(0);
                    drnew["GiaVon"] = dongia;
                    // The amount uses the piece count 1, not `SoLuong`, so it equals the price
                    // even for catch-weight items.
                    drnew["ThanhTien"] = soluong * dongia;

                    dtItem.Rows.Add(drnew);
                }
                TinhTongTien();
            });
        }

        private void g_Click(object sender, EventArgs e)
        {
            // Clicking a row refreshes both stock labels for its variant. The row's own warehouses
            // are used when set, and the header combos otherwise.
            if (lblTonKho != null && lblTonKho2 != null)
            {
                string mabienthe = g.GetCoreString("MaBienThe");
                string makho_xuat = g.GetCoreString("MaKhoX").IsNullOrEmpty() ? cboKhoXuat.SelectedValue : g.GetCoreString("MaKhoX");
                string makho_nhap = g.GetCoreString("MaKhoN").IsNullOrEmpty() ? cboKhoNhap.SelectedValue : g.GetCoreString("MaKhoN");
                if (!string.IsNullOrEmpty(mabienthe))
                {
                    lblTonKho.ShowTonKho(mabienthe, makho_xuat);
                    lblTonKho2.ShowTonKho(mabienthe, makho_nhap);
                }
            }
        }

        private void cboKhoXuat_Load(object sender, EventArgs e)
        {

        }
    }
}
