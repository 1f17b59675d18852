/*
 * Edits one stock-in voucher. Its header fields are declared as attributed properties and its
 * lines are kept in entity.dtItem and shown in grid g. Lines can come from several places: a table
 * handed to a factory and loaded in NewMode, the FromPXK, PTP_LSX and FromBaoCaoTon builders,
 * barcode or grid item selection, the multi-item picker, or direct grid edits, which recompute the
 * totals. Saving runs in a fixed order. BeforeSave first stamps header and line defaults through
 * GetDataForSave, then validates with CheckDataBeforeSave, then decides ghiSoOnSave, which Save
 * reads when it posts the voucher; AfterSave then starts background updates. The fields shared
 * across these steps are entity, dtInput, ghiSoOnSave, _loaiCT and listIdLot; EditMode fills
 * listIdLot and g_BeforeEdit reads it.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using C1.Win.C1FlexGrid;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using ValvaTix;
using PrineVo.Forms;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Common;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using EvteRo.BanHang;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using EvteRo.LotDate;


namespace EvteRo.Pos_Kho
{
    public partial class S01F_PhieuNhapKho : PrineVo.Forms.SydaraFormChungTu
    {

        /// <summary>
        /// Rows handed to a DataTable factory wait here until NewMode passes them to InputDataItem
        /// and then clears the field, so a later NewMode call does not add them again.
        /// </summary>
        DataTable dtInput;
        /// <summary>
        /// Opens a new finished-goods voucher (type "NTP", empty ID1) whose lines come from dt. The
        /// table is copied so that later changes to the caller's table do not reach the form.
        /// </summary>
        public static S01F_PhieuNhapKho NhapThanhPham(DataTable dt)
        {
            var f = new S01F_PhieuNhapKho("", "NTP");
            f.dtInput = dt.Copy();
            return f;
        }
        /// <summary>
        /// Opens an existing voucher as type "NTP". copy is passed on to NhapKhoEntity together
        /// with ID1.
        /// </summary>
        public static S01F_PhieuNhapKho NhapThanhPham(string ID1, bool copy = false)
        {
            return new S01F_PhieuNhapKho(ID1, "NTP", copy);
        }
        /// <summary>
        /// Same as the NTP table factory, but with type "PNK".
        /// </summary>
        public static S01F_PhieuNhapKho NhapKho(DataTable dt)
        {
            var f = new S01F_PhieuNhapKho("", "PNK");
            f.dtInput = dt.Copy();
            return f;
        }
        /// <summary>
        /// With the default empty ID1, this opens a new PNK voucher.
        /// </summary>
        public static S01F_PhieuNhapKho NhapKho(string ID1 = "", bool copy = false)
        {
            return new S01F_PhieuNhapKho(ID1, "PNK", copy);
        }
        /// <summary>
        /// Chains to the main constructor with an empty ID1, type "PNK" and no copy.
        /// </summary>
        public S01F_PhieuNhapKho() : this("", "PNK", false)
        {
        }
        /// <summary>
        /// Called near the end of NewMode, after the defaults are set and before SysList.Populate.
        /// A caller can use it to adjust a freshly opened voucher.
        /// </summary>
        public Action<S01F_PhieuNhapKho> OnLoadPNK;
        #region Controls
        SydaraNumber txtSoLuong;
        SydaraNumber txtTongTien;
        SydaraNumber txtTongSL;
        /// <summary>
        /// Setupform binds this box to g and to LookupGridHangHoaMua. Each item it selects becomes
        /// a new line through cbBarcode_aaItemSelected.
        /// </summary>
        BarcodeTextBox cboBarcode;

        /// <summary>
        /// Holds the scan strip (barcode, quantity, stock label and the serial controls). The
        /// designer places it on the info tab above the grid.
        /// </summary>
        System.Windows.Forms.GroupBox grbSerial;
        StatusLabel lblTonKho;
        /// <summary>
        /// The designer starts this hidden. filterSerial clears it and gives it focus after a
        /// serial item has been processed.
        /// </summary>
        SydaraTextBox txtSerial;
        /// <summary>
        /// Gets its lookup only when PosThietLap.QLSerial is set. filterSerial requires a selected
        /// row here before it does anything.
        /// </summary>
        SydaraComboBox cboHHSerial;


        /// <summary>
        /// Each attribute pairs the property with a header column name, an optional lookup type, a
        /// label and a width. GetDataForSave also copies this warehouse into the header's KhoNhap
        /// column and uses it as the fallback warehouse for lines.
        /// </summary>
        [FieldTLeft("KhoNhap", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Width1)]
        public SydaraComboBox cboKhoNhap { get; set; }

        /// <summary>
        /// A change of partner runs cboMaKH_aaItemChanged, which fills the currency and the price
        /// list from the partner's row.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.Width1)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.Width1)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Width1)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldTLeft("MaBP", typeof(LookupBoPhan), Label = "Bộ phận", Width = FieldWidth.Width1)]
        public SydaraComboBox cboMaBP { get; set; }

        /// <summary>
        /// This is the purchase price list. It is set from the partner, and btnTaoMaVo_Click passes
        /// its value to PosVoChai.ProcessMaVo.
        /// </summary>
        [FieldTLeft("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Width1)]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// Setupform configures this combo through LookupNhanVien.ComboMaster_MaNV rather than by
        /// setting LookupKey.
        /// </summary>
        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV Nhận", Width = FieldWidth.Width1)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Width2)]
        public TextEditor txtGhiChu { get; set; }

        ///Right
        [FieldTRight("ID2",  Label = "Mã phiếu", Width = FieldWidth.Width2)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Width2)]
        public DateTimeEditor dtpNgayLap { get; set; }


        /// <summary>
        /// On a new form, changing this value runs cboLoaiCT_aaItemChanged, which switches the
        /// numbering counter and reloads the IDs.
        /// </summary>
        [FieldTRight("LoaiCT", typeof(LookupLoaiCTNhapKho), Label = "Loại C.từ", Width = FieldWidth.Width2)]
        public SydaraComboBox cboLoaiCT { get; set; }

        /// <summary>
        /// Gets its lookup only when IV_QuanLyTinhTrang_NK is on. In that mode a status is
        /// required, and the GhiSo value of the selected status row decides whether the voucher is
        /// posted on save.
        /// </summary>
        [FieldTRight("TrangThaiCT", typeof(LookupTrangThaiNK), Label = "Trạng thái", Width = FieldWidth.Width2)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        /// <summary>
        /// Written by BeforeSave and read by Save. true sends 0 to entity.GhiSo and false sends 1.
        /// </summary>
        private bool ghiSoOnSave = true;

        [FieldBLeft("NVGiaoHang", typeof(LookupDoiTuong), Label = "NV giao hàng", Width = FieldWidth.Width2)]
        public SydaraComboBox cboNVGiaoHang { get; set; }

        [FieldBLeft("Buyer", typeof(LookupDoiTuong), Label = "NV mua hàng", Width = FieldWidth.Width2)]
        public SydaraComboBox cboBuyer { get; set; }

        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Width2)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBLeft("NguoiLienHe", Label = "Người liên hệ", Width = FieldWidth.Width2)]
        public TextEditor txtNguoiLienHe { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Width2)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Width2)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Width2)]
        public TextEditor txtField3 { get; set; }

        /// <summary>
        /// Must not be empty (CheckDataBeforeSave). The Excel export writes it as NgayHT.
        /// </summary>
        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Width2)]
        public DateTimeEditor dtpNgayHT { get; set; }

        /// <summary>
        /// When it is empty, GetDataForSave writes ThamSoHeThong.DongTienNguyenTe as MaTien. When
        /// multi-currency is on, its aaValueName becomes TyGia.
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Width2)]
        public SydaraComboBox cboMaTien { get; set; }

        /// <summary>
        /// Read-only. NewMode fills it from CurrentUser.MaCNBP.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Width2)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Width2)]
        public AdaCheckBox chkKhoaSo { get; set; }

        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Width2)]
        public TextEditor txtField4 { get; set; }


        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Width2)]
        public TextEditor txtField5 { get; set; }


        /// <summary>
        /// After a quantity edit in the grid, g_AfterEdit calls it to bind the converted unit
        /// quantities.
        /// </summary>
        private MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        /// <summary>
        /// Holds "IdLot_MaBienThe" keys for lots of this voucher that already have outgoing
        /// movements. DoLockLotDateMaHang fills it in EditMode, and g_BeforeEdit uses it to block
        /// edits to those lines.
        /// </summary>
        HashSet<string> listIdLot = new HashSet<string>();

        /// <summary>
        /// Setupform wires it to lblTonKho, g and cboKhoNhap.
        /// </summary>
        TonKhoHienTai tonKhoNow = new TonKhoHienTai();

        /// <summary>
        /// The voucher type asked for in the constructor, kept apart from the stored one. NewMode
        /// preselects it in cboLoaiCT and falls back to "PNK" when it is empty.
        /// </summary>
        string _loaiCT = "PNK";
        #endregion
        /// <summary>
        /// Khởi tạo giao diện
        /// </summary>
        /// <param name="ID1"></param>
        public S01F_PhieuNhapKho(string ID1 = "", string LoaiCT = "PNK", bool copy = false)
        {
            // Must run first, because the designer creates controls such as cboBarcode that the
            // constructor uses below.
            InitializeComponent();
            // The entity loads the voucher for ID1, or starts a new one when ID1 is empty. copy is
            // passed on to it.
            entity = new NhapKhoEntity(ID1, copy);
            var loaiCT = LoaiCT;
            _loaiCT = LoaiCT;
            // A non-empty LoaiCT already stored on the voucher overrides the requested type. For
            // example, a saved "NTP" voucher opened through NhapKho() is still handled as NTP.
            // When the stored value is null or empty, the requested type is written into the row.
            // _loaiCT keeps the requested value either way.
            if (entity.drInfo != null && entity.drInfo.Table.Columns.Contains(Cols.LoaiCT))
            {
                if (entity.drInfo[Cols.LoaiCT] != DBNull.Value && !string.IsNullOrEmpty(entity.drInfo[Cols.LoaiCT].ToString()))
                {
                    loaiCT = entity.drInfo[Cols.LoaiCT].ToString();
                }
                else
                {
                    entity.drInfo[Cols.LoaiCT] = loaiCT;
                }
            }

            // Compares against "NTP" with StringUtils.IsEqual. FormatGrid uses the result to
            // choose the grid layout.
            IsNhapThanhPham = StringUtils.IsEqual("NTP", loaiCT);

            cboBarcode.aaAcceptNextControl = false;
            // An empty type or "PNK" uses the stock-in counter. Any other type builds a counter
            // from itself; "NTP" gives getcounter("NTP", "NTP"). cboLoaiCT_aaItemChanged applies
            // the same rule when the type changes.
            if (String.IsNullOrEmpty(loaiCT) || loaiCT == "PNK")
            {
                Counter = ModCounter.PhieuNhapKho;
            }
            else
            {
                Counter = ModCounter.getcounter(loaiCT, loaiCT);
            }
        }

        public bool IsNhapThanhPham { get; set; }
        /// <summary>
        /// Adds buttons to the base toolbar. The issue-voucher and NVL buttons are added in every
        /// case. The suggestion buttons need QLViTriKho, multi-item picking needs
        /// AP_ChonNhieuMaHangChungTu, and container codes need IsQLVoBia. SetEnableControl finds
        /// buttons by these name strings, so a renamed button loses its enable and visibility
        /// handling.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> toolbar = base.GetToolbarButtons();

            toolbar.Add( ButtonEvent.WithClick("btnCreatePXK", "Tạo phiếu xuất kho",  btnCreatePXK_Click));
            if (PosThietLap.QLViTriKho)
            {
                toolbar.Add( ButtonEvent.WithClick("btnDeXuatKho", "D.sách kho hàng",  btnDeXuatKho_Click));
                toolbar.Add( ButtonEvent.WithClick("btnDeXuatVitri", "D.sách vị trí kho",  btnDeXuatViTri_Click));
            }
            toolbar.Add( ButtonEvent.WithClick("btnTaoPXNPL", "Tạo phiếu xuất NVL", btnTaoPXNPL_Click));

            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                toolbar.Add( ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }

            if (PosThietLap.IsQLVoBia)
            {
                toolbar.Add( ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", btnTaoMaVo_Click));
            }
            return toolbar;
        }

        /// <summary>
        /// Turns the rows of an issue voucher into receipt lines. It sets the header note, and each
        /// source row adds one line plus one IDRefs entry. A null table changes nothing.
        /// </summary>
        public void FromPXK(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "Tạo từ phiếu xuất kho")
        {
            if (dtbInput == null) return;
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, GhiChu);
            List<string> cols = DataUtil.GetColumns(dtbInput);
            // lct points to the same list as cols, so the removals below also apply to lct.
            // CopyRow therefore never overwrites the new line's ID, ID1 or ID2.
            var lct = cols;
            cols.Remove("ID");
            cols.Remove(Cols.ID1);
            cols.Remove(Cols.ID2);

            foreach (DataRow dr in dtbInput.Rows)
            {
                string id1 = CoreCols.GetString(Cols.ID1, dr);
                string id2 = CoreCols.GetString(Cols.ID2, dr);
                // The source line's ID, with 0 when it is missing. It is stored as IDItemReft.
                var idRowRef = CoreCols.GetInt("ID", dr, 0);

                var drNew = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drNew, lct);
                var dvt = dr.SetDvt(drNew, Cols.DVT);
                // The issue price becomes the receipt cost. TienHang and ThanhTien are DonGia ×
                // SoLuong; for example, 12.5 × 4 gives 50 for both.
                CoreCols.SetValue(Cols.GiaVon, drNew, CoreCols.GetDouble(Cols.DonGia, dr));
                double tienngoaite = CoreCols.GetDouble(Cols.DonGia, dr) * CoreCols.GetDouble(Cols.SoLuong, dr);
                CoreCols.SetValue(Cols.TienHang, drNew, tienngoaite);
                CoreCols.SetValue(Cols.ThanhTien, drNew, tienngoaite);
                // Keeps the source warehouse in MaKhoN and the source quantity, read as a string,
                // in TrongLuong.
                CoreCols.SetValue(Cols.MaKhoN, drNew, CoreCols.GetString(Cols.MaKho, dr));
                CoreCols.SetValue(Cols.TrongLuong, drNew, CoreCols.GetString(Cols.SoLuong, dr));
                //Chỉ thêm là từ phiếu nào
                CoreCols.SetValue(Cols.ID1Ref, drNew, id1);
                CoreCols.SetValue(Cols.ID2Ref, drNew, id2);
                CoreCols.SetValue(Cols.IDItemReft, drNew, idRowRef);

                // Each line's note is the source voucher's ID2.
                CoreCols.SetValue(Cols.GhiChu, drNew, id2);

                // Sets the same LoaiNX and Huy values that GetDataForSave stamps before saving.
                CoreCols.SetValue(Cols.LoaiNX, drNew, 0);
                CoreCols.SetValue(Cols.STTien, drNew, 0);
                CoreCols.SetValue(Cols.Huy, drNew, 0);

                // Copies the source row's own reference columns, one step further back, into
                // Field1, Field2 and KhoiLuong.
                CoreCols.SetValue(Cols.Field1, drNew, CoreCols.GetString(Cols.ID1Ref, dr));
                CoreCols.SetValue(Cols.Field2, drNew, CoreCols.GetString(Cols.ID2Ref, dr));
                CoreCols.SetValue(Cols.KhoiLuong, drNew, CoreCols.GetString(Cols.IDItemReft, dr));
                // Links the line to this voucher's ID1.
                CoreCols.SetValue(Cols.ID1, drNew, strID1);

                entity.dtItem.Rows.Add(drNew);
                // One entry is added per copied row, so several lines from the same source voucher
                // produce repeated entries.
                entity.IDRefs.Add(new IDRefItem { FromID1 = id1, FromID2 = id2, FromLoai = VcTypeReft, GhiChu = "" });
            }
        }

        /// <summary>
        /// Builds a finished-goods receipt from production-order rows. The form Name is set before
        /// the null check. The header values come from the first row, so the table must have at
        /// least one row.
        /// </summary>
        public void PTP_LSX(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "Tạo từ lệnh sản xuất")
        {
            Name = "Nhập thành phẩm";
            if (dtbInput == null) return;
            var toBinding = dtbInput.Rows[0];
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, GhiChu);
            // NgayGiao is copied as is, and the source NgayXuatXuong becomes the header
            // NgayXuatKho.
            CoreCols.SetValue(Cols.NgayGiao, entity.drInfo, CoreCols.GetDateTime(Cols.NgayGiao, toBinding));
            CoreCols.SetValue(Cols.NgayXuatKho, entity.drInfo, CoreCols.GetDateTime(Cols.NgayXuatXuong, toBinding));
            //Chỉ thêm là từ phiếu nào
            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString(Cols.ID1, toBinding));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, CoreCols.GetString(Cols.ID2, toBinding));

            // Header Field1 to Field5 carry the source's reference IDs, the produced quantity
            // (SoLuongDaSX) and the process (QuyTrinhSX).
            CoreCols.SetValue(Cols.Field1, entity.drInfo, CoreCols.GetString("ID1Ref", toBinding));
            CoreCols.SetValue(Cols.Field2, entity.drInfo, CoreCols.GetString("ID2Ref", toBinding));
            CoreCols.SetValue(Cols.Field3, entity.drInfo, CoreCols.GetString("IDItemReft", toBinding));
            CoreCols.SetValue(Cols.Field4, entity.drInfo, CoreCols.GetString("SoLuongDaSX", toBinding));
            CoreCols.SetValue(Cols.Field5, entity.drInfo, CoreCols.GetString("QuyTrinhSX", toBinding));
            // The header type is forced to "NTP", whatever the form was opened with.
            CoreCols.SetValue(Cols.LoaiCT, entity.drInfo, "NTP");

            // The receiving warehouse is taken from the first row's KhoNhap.
            CoreCols.SetValue(Cols.KhoNhap, entity.drInfo, CoreCols.GetString(Cols.KhoNhap, toBinding));

            // As in FromPXK, lct shares the list with cols, so ID, ID1 and ID2 are not copied onto
            // new lines.
            List<string> cols = DataUtil.GetColumns(dtbInput);
            var lct = cols;
            cols.Remove("ID");
            cols.Remove(Cols.ID1);
            cols.Remove(Cols.ID2);

            foreach (DataRow dr in dtbInput.Rows)
            {
                var toID1 = CoreCols.GetString(Cols.ID1, dr);
                var toID2 = CoreCols.GetString(Cols.ID2, dr);
                var IDItemReft = CoreCols.GetString("ID", dr);
                var drNew = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drNew, lct);
                var dvt = dr.SetDvt(drNew, Cols.DVT);
                CoreCols.SetValue(Cols.MaKhoN, drNew, CoreCols.GetString(Cols.MaKho, dr));
                // Unlike FromPXK, the quantity goes into TrongLuong through GetInt with a default
                // of 0. No cost or amount is computed here, so those columns keep whatever values
                // were copied from the source.
                CoreCols.SetValue(Cols.TrongLuong, drNew, CoreCols.GetInt(Cols.SoLuong, dr, 0));
                CoreCols.SetValue(Cols.ID1Ref, drNew, toID1);
                CoreCols.SetValue(Cols.ID2Ref, drNew, toID2);
                CoreCols.SetValue(Cols.GhiChu, drNew, toID2);
                CoreCols.SetValue(Cols.LoaiNX, drNew, 0);
                CoreCols.SetValue(Cols.STTien, drNew, 0);
                CoreCols.SetValue(Cols.Huy, drNew, 0);

                CoreCols.SetValue(Cols.Field1, drNew, CoreCols.GetString(Cols.ID1Ref, dr));
                CoreCols.SetValue(Cols.Field2, drNew, CoreCols.GetString(Cols.ID2Ref, dr));
                CoreCols.SetValue(Cols.KhoiLuong, drNew, CoreCols.GetString(Cols.IDItemReft, dr));
                CoreCols.SetValue(Cols.ID1, drNew, strID1);

                entity.dtItem.Rows.Add(drNew);

                // One IDRefs entry per row, as in FromPXK.
                entity.IDRefs.Add(new IDRefItem { FromID1 = toID1, FromID2 = toID2, FromLoai = VcTypeReft, GhiChu = "" });
            }
        }


        /// <summary>
        /// Blocks editing in two cases: the voucher falls in a locked period, or GetIDRefOfPNK
        /// returns a source voucher number for it. The warning shows that number.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;
            string soct = PosKhos.GetIDRefOfPNK(strID1);
            if (!string.IsNullOrEmpty(soct))
            {
                PrineVo.Views.Msg.Warning("Phiếu nhập kho từ phiếu chuyển kho/chuyển mã, không được phép sửa." + "\r\n" + "Chứng từ: " + soct);
                return false;
            }
            return true;
        }

        /// <summary>
        /// GetDataForSave runs first so that the checks see the stamped warehouses and defaults.
        /// base.BeforeSave is called here with its result ignored, and again after validation,
        /// where false stops the save.
        /// </summary>
        protected override bool BeforeSave()
        {
            GetDataForSave();
            base.BeforeSave();
            // The period-lock check here applies to new vouchers; existing ones are checked in
            // PreEdit before editing starts.
            if (IsNewForm)
            {
                if (entity.CheckKhoaSo())
                {
                    return false;
                }
            }

            // Any non-empty message from CheckDataBeforeSave is shown and stops the save.
            var msg = CheckDataBeforeSave();
            if (!String.IsNullOrEmpty(msg))
            {
                PrineVo.Views.Msg.Warning(msg);
                return false;
            }
            if (!base.BeforeSave()) return false;

            // The result is true when status tracking is off, when no status is chosen, or when
            // there is no selected row. Otherwise it is the GhiSo flag of the chosen status. For
            // example, with tracking on and a status whose GhiSo is false, the result is false and
            // Save passes 1.
            ghiSoOnSave = !(PosThietLap.IV_QuanLyTinhTrang_NK &&
                               !cboTrangThaiCT.IsEmpty &&
                               cboTrangThaiCT.SelectedRow != null) ||
                               CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow);

            return true;
        }
        protected override void AfterSave()
        {
            base.AfterSave();
            if (PosThietLap.UpdateHSQDCW && PosThietLap.IsQLCatchWeight)
            {
                Utils.Run(() =>
                {
                    DanhMucs.UpdateHSQDCW(g.colList(Cols.MaBienThe), DateTime.Now, VCTypes.PhieuNhapKho, 0);
                });
            }
            if(PosThietLap.UpdateGiaFromNhapKho)
            {
                Utils.Run(() => Db.ProcNonQuery("S00S_UpdateGia_FromNhapKho", "@ID1", SqlDbType.NVarChar, entity.ID1,
                    "@type", SqlDbType.SmallInt, 0, "@NgayCT", SqlDbType.NVarChar, dtpNgayLap.SqlValue,
                    "@Loaict", SqlDbType.NVarChar, VCTypes.PhieuNhapKho));
            }
        }
        /// <summary>
        /// Does nothing on a locked voucher. Otherwise it hands the ID1, the ID2 and DoClose to
        /// PosKhos.DeletePNK, then recomputes the totals.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
            {
                return;
            }
            PosKhos.DeletePNK(strID1, txtID2.Text, DoClose);

            TinhTongTien();
        }

        /// <summary>
        /// Prints from copies of the header and lines. A TenKH column is added to the header and
        /// filled from the partner combo. With no partner, TenKH stays empty and InfoKH is an empty
        /// table. The report reads the tables by the names Info, Item and InfoKH.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            var dtbCT = entity.dtInfo.Copy();
            var dtCustomer = new DataTable();
            dtbCT.AddColumn("TenKH");
            if (!string.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                dtCustomer = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue);
                dtbCT.Rows[0]["TenKH"] = cboMaKH.SelectedName;
            }
            var dt = entity.dtItem.Copy();
            dtbCT.TableName = "Info";
            dt.TableName = "Item";
            dtCustomer.TableName = "InfoKH";
            ShowReportWithMeta(this, new DataSet { Tables = { dtbCT, dt, dtCustomer } }, Name, new ReportRequest
            {
                TableCompany = "Company"
            });
        }
        /// <summary>
        /// Attaches lookups to the header combos, sets up the scan strip and the grid column
        /// combos, and subscribes the change handlers. Grid item selection goes to
        /// sfBarcode_aaItemSelected and barcode selection goes to cbBarcode_aaItemSelected. The
        /// scan quantity starts at 1.
        /// </summary>
        protected override void Setupform()
        {
            cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            tonKhoNow.Setup(lblTonKho, g, cboKhoNhap);
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboBuyer.LookupKey = typeof(LookupDoiTuong);
            cboNVGiaoHang.LookupKey = typeof(LookupDoiTuong);
            cboMaBP.LookupKey = typeof(LookupBoPhan);
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            cboKhoNhap.LookupKey = typeof(LookupKho);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiNK);
            }
            cboLoaiCT.LookupKey = typeof(LookupLoaiCTNhapKho);
            txtSoLuong.NumValue = 1;
            grbSerial.Visible = true;

            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;

            if (PosThietLap.QLSerial)
            {
                cboHHSerial.LookupKey = typeof(LookupGridHangHoaMua);
            }

            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupDVTMaHang.ComboGrid_DVT(g);

            // The cost column offers purchase price history. TrongLuong offers sales price history
            // only when prices are updated from stock-in.
            g.RegisterComboEditor(Cols.GiaVon, "LookupLichSuGiaMuaDonGia");
            if (PosThietLap.UpdateGiaFromNhapKho)
            {
                g.RegisterComboEditor(Cols.TrongLuong, "LookupLichSuGiaBan");
            }
            cboKhoNhap.aaItemChanged += cboKhoNhap_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            cboLoaiCT.aaItemChanged += cboLoaiCT_aaItemChanged;
            this.txtGhiChu.aaKeyDown += txtGhiChu_aaKeyDown;
        }

        /// <summary>
        /// Chooses which field panels the base form builds: the form info and the three "more"
        /// panels.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>() {
            FieldCategory.FormInfo,
            FieldCategory.Toplefformmore,
            FieldCategory.TopRightformmore,
            FieldCategory.Botleftformmore, };
        }

        /// <summary>
        /// The total boxes are never editable, and the creator combo is enabled whatever IsEnable
        /// says. ID2 can be edited only when the entity does not assign IDs itself. The last call
        /// decides whether the NVL button is enabled: it follows entity.IsCopy or IsNewMode,
        /// whatever IsEnable is, and it is shown only for type "NTP".
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (cboMaNVLap != null)
            {
                cboMaNVLap.Enabled = true;
            }
            if (txtTongTien != null)
            {
                txtTongTien.AllowEdit = false;
            }
            if (txtTongSL != null)
            {
                txtTongSL.AllowEdit = false;
            }
            if (txtID2 != null)
            {
                txtID2.AllowEdit = entity.IsAutoID == false;
            }
            QuickButtonEnabled("btnCreatePXK", IsEnable);
            QuickButtonEnabled("btnTaoPXNPL", IsEnable);
            if (cboLoaiCT != null)
            {
                QuickButtonVisible("btnTaoPXNPL", StringUtils.IsEqual("NTP", cboLoaiCT.SelectedValue));
            }
            QuickButtonEnabled("btnTaoPXNPL", entity.IsCopy || entity.IsNewMode);
        }

        /// <summary>
        /// Trả lỗi nếu có
        /// </summary>
        string CheckDataBeforeSave()
        {
            // sms collects every header problem. sender records the first field to focus: 1 is ID2
            // and 2 is NgayHT. For example, with both ID2 and NgayHT empty, sender stays 1 and ID2
            // gets focus.
            string sms = "";
            int sender = 0;
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    sms += "Bạn phải chọn trạng thái chứng từ." + "\r\n";
                }
            }
            if (this.txtID2.IsEmpty)
            {
                sms += "Chưa nhập mã phiếu." + "\r\n";
                sender = 1;
            }
            string err = "";
            if (!this.txtID2.IsValidNhapMa(ref err))
            {
                sms += "Mã phiếu " + err + "\r\n";
                if (sender == 0) sender = 1;
            }
            // Checks dtItem directly, so a voucher with no rows fails even when every header field
            // is valid.
            if (!(dtItem.Rows.Count > 0))
            {
                sms += "Chưa nhập hàng hoá." + "\r\n";
            }
            if (this.dtpNgayHT.IsEmpty)
            {
                sms += "Ngày HT không được để trống.";
                if (sender == 0) sender = 2;
            }
            switch (sender)
            {
                case 1: this.txtID2.Focus(); break;
                case 2: this.dtpNgayHT.Focus(); break;
                case 3: this.cboKhoNhap.Focus(); break;
                default:
                    break;
            }

            // The line check stops at the first line without a warehouse, or the first line that
            // has an item but no unit. Only that line's message is added, so later faulty lines
            // show up only after it has been corrected.
            foreach (DataRow dr in entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                if (string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaKho])))
                {
                    sms += CoreCols.GetString(Cols.MaHang, dr) + " Chưa nhập kho hàng.";
                    return sms;
                }
                if(string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaDVT])) && !string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaHang])))
                {
                    sms += "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr[Cols.MaHang]);
                    return sms;
                }
            }
            return sms;
        }

        /// <summary>
        /// Writes the header defaults and stamps every accessible line before validation. LoaiCT
        /// becomes "PNK" when empty, MaTien falls back to the base currency, and TyGia is the
        /// currency combo's value name with multi-currency or "1" without it.
        /// </summary>
        private void GetDataForSave()
        {
            entity.dtInfo.Rows[0][Cols.LoaiNX] = 0;
            entity.dtInfo.Rows[0][Cols.Huy] = 0;
            entity.dtInfo.Rows[0][Cols.KhoNhap] = cboKhoNhap.SelectedValue;
            if (StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.LoaiCT, entity.dtInfo.Rows[0])))
            {
                entity.dtInfo.Rows[0][Cols.LoaiCT] = "PNK";
            }
            if(cboMaTien.IsEmpty)
            {
                entity.dtInfo.Rows[0][Cols.MaTien] = ThamSoHeThong.DongTienNguyenTe;
            }
            entity.dtInfo.Rows[0][Cols.TyGia] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // With the warehouse column visible, a line keeps its own warehouse and an empty one
            // is filled from the combo. With the column hidden, every line gets the header
            // KhoNhap.
            bool IsColMaKho = g.Cols["MaKho"].Visible;
            int idLot = 1;
            // Lot mode. One idLotDict is shared across all rows while FillIdLotIfEmpty fills
            // missing lot IDs from the row index, the variant combo data and the voucher ID2. A
            // line whose HanDung is empty or DateTime.MinValue gets NgayLap. TenHang2 is copied
            // from TenHang.
            if ( PosThietLap.IsQLLotDate)
            {
                var idLotDict = new Dictionary<string, string>();
                foreach (DataRow dr in entity.dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(dr))
                    {
                        continue;
                    }
                    dr[Cols.ID1] = strID1;
                    dr[Cols.LoaiNX] = 0;
                    dr[Cols.Huy] = 0;

                    if (IsColMaKho)
                    {
                        dr[Cols.MaKho] = string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaKho])) ? cboKhoNhap.SelectedValue : dr[Cols.MaKho];
                    }
                    else dr[Cols.MaKho] = entity.dtInfo.Rows[0][Cols.KhoNhap];

                    idLot = dr.FillIdLotIfEmpty(entity.dtItem.Rows.IndexOf(dr), g.FindComboByColName(Cols.MaBienThe).DataSource, entity.ID2, idLotDict);

                    if (StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.HanDung, dr)) ||
                        CoreCols.GetDateTime(Cols.HanDung, dr) == DateTime.MinValue)
                    {
                        CoreCols.SetValue(Cols.HanDung, dr, dtpNgayLap.Value);
                    }
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                }
            }
            else
            {
                // Without lots, lines take entity.ID1 instead of strID1. Field5 is stamped with
                // the local save time as a 14-digit yyyyMMddHHmmss string.
                foreach (DataRow dr in entity.dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(dr))
                    {
                        continue;
                    }
                    dr[Cols.ID1] = entity.ID1;
                    dr[Cols.LoaiNX] = 0;
                    dr[Cols.Huy] = 0;
                    
                    if (IsColMaKho)
                    {
                        dr[Cols.MaKho] = string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaKho])) ? cboKhoNhap.SelectedValue : dr[Cols.MaKho];
                    }
                    else dr[Cols.MaKho] = entity.dtInfo.Rows[0][Cols.KhoNhap];

                    dr[Cols.Field5] = DateTime.Now.ToString("yyyyMMddHHmmss");
                }
            }
            // Writes a note naming the current user into Field3 of every grid line through
            // MassChange.
            if (DataUtil.CanAccess(entity.drInfo))
            {
                g.MassChange(Cols.Field3, "User chỉnh sữa: [" + CurrentUser.User + "]", true);
            }
        }
        /// <summary>
        /// Both steps use the same DbExecutor. The lines are stored first, then the voucher is
        /// posted under S01T_PhieuNXCKho_INFO with its LoaiCT and the flag from ghiSoOnSave.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            PosKhos.Save(entity.dtInfo, entity.dtItem, db);
            entity.GhiSo(db, "S01T_PhieuNXCKho_INFO", CoreCols.GetString(Cols.LoaiCT, entity.drInfo), ghiSoOnSave ? 0 : 1);

        }


        /// <summary>
        /// NTP vouchers use a separate grid layout name. That name is set both as the grid's
        /// options name and as the control name before the format is applied.
        /// </summary>
        protected override void FormatGrid()
        {
            string gridName = IsNhapThanhPham ? "S01F_PhieuNhapKho_NTP.g" : "S01F_PhieuNhapKho.g";
            g.Options.GridName = gridName;
            g.Name = gridName;
            g.SetFormatGrid(gridName);
            SydaraNumber.SetFormatThanhTien(txtTongTien);
            SydaraNumber.SetFormatSoLuong(txtTongSL);
        }
        /// <summary>
        /// Both totals are grid subtotals: SoLuong for the quantity and ThanhTien for the amount.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = g.GetSubTotal(Cols.SoLuong);
            txtTongTien.NumValue = g.GetSubTotal(Cols.ThanhTien);
        }

        /// <summary>
        /// Clears the partner and loads the factory table once, then defaults the creator and
        /// branch to the current user. It preselects the requested type before it invokes OnLoadPNK
        /// and finally SysList.Populate.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            InputDataItem(dtInput);
            dtInput = null;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            if (cboLoaiCT != null)
            {
                cboLoaiCT.SelectedValue = string.IsNullOrEmpty(_loaiCT) ? "PNK" : _loaiCT;
            }

            OnLoadPNK?.Invoke(this);
            SysList.Populate(this);
        }
        /// <summary>
        /// Builds lines from a stock report. Every column is copied, because lct is a separate copy
        /// and nothing is removed from it. The quantity column can be chosen and defaults to SLTon.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput, string colSoLuong = "SLTon")
        {
            if (dtbInput == null) return;

            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, "Tạo từ báo cáo tồn kho");
            List<string> cols = DataUtil.GetColumns(dtbInput);
            var lct = new List<string>(cols);

            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow drNew = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drNew, lct);
                
                var dvt = dr.SetDvt(drNew, Cols.DVT);
                // Writes the unit returned by SetDvt into DVT.
                drNew[Cols.DVT] = dvt;
                // A row's own warehouse is kept. A row without one takes the header warehouse's
                // code and name.
                if (!string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaKho])))
                {
                    CoreCols.SetValue(Cols.MaKho, drNew, CoreCols.GetString(Cols.MaKho, dr));
                    CoreCols.SetValue(Cols.TenKho, drNew, CoreCols.GetString(Cols.TenKho, dr));
                }
                else
                {
                    CoreCols.SetValue(Cols.MaKho, drNew, cboKhoNhap.SelectedValue);
                    CoreCols.SetValue(Cols.TenKho, drNew, cboKhoNhap.SelectedName);
                }
                // The report's MaHang is used as the variant code.
                CoreCols.SetValue(Cols.MaBienThe, drNew, CoreCols.GetString(Cols.MaHang, dr));
                // Unit cost is computed before the quantity's sign is flipped. For SLTon = -4 and
                // TienTon = -200: GiaVon = 50, SoLuong = 4, ThanhTien = 200. A zero quantity gives
                // a cost of 0.
                double soluong = CoreCols.GetDouble(colSoLuong, dr);
                double tonkho = CoreCols.GetDouble(Cols.TienTon, dr);
                
                double GiaVon = soluong == 0 ? 0 : TalriRo.NumUtils.RoundSoTien(tonkho / soluong);
                if (soluong < 0)
                {
                    soluong = -1 * soluong;
                    tonkho = -1 * tonkho;
                }
                
                CoreCols.SetValue(Cols.SoLuong, drNew, soluong);
                CoreCols.SetValue(Cols.GiaVon, drNew, GiaVon);
                // ThanhTien is the stock value with the same sign change as the quantity.
                CoreCols.SetValue(Cols.ThanhTien, drNew, tonkho);
                // Each line is marked with a fixed note naming the stock report as its source.
                CoreCols.SetValue(Cols.GhiChu, drNew, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue(Cols.LoaiNX, drNew, 0);
                CoreCols.SetValue(Cols.STTien, drNew, 0);
                CoreCols.SetValue(Cols.Huy, drNew, 0);
                CoreCols.SetValue(Cols.ID1, drNew, strID1);

                entity.dtItem.Rows.Add(drNew);
            }
        }

        /// <summary>
        /// Used by NewMode for a factory table. It matches FromBaoCaoTon except that the quantity
        /// comes only from the copied columns, and GiaVon and ThanhTien are set to 0. A null table
        /// adds nothing.
        /// </summary>
        void InputDataItem(DataTable dtbInput)
        {
            if (dtbInput == null) return;

            List<string> cols = DataUtil.GetColumns(dtbInput);
            var lct = new List<string>(cols);

            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow drNew = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drNew, lct);
                var dvt = dr.SetDvt(drNew, Cols.DVT);
                drNew[Cols.DVT] = dvt;
                if (!string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaKho])))
                {
                    CoreCols.SetValue(Cols.MaKho, drNew, CoreCols.GetString(Cols.MaKho, dr));
                    CoreCols.SetValue(Cols.TenKho, drNew, CoreCols.GetString(Cols.TenKho, dr));
                }
                else
                {
                    CoreCols.SetValue(Cols.MaKho, drNew, cboKhoNhap.SelectedValue);
                    CoreCols.SetValue(Cols.TenKho, drNew, cboKhoNhap.SelectedName);
                }
                CoreCols.SetValue(Cols.GiaVon, drNew, 0);
                CoreCols.SetValue(Cols.ThanhTien, drNew, 0);
                CoreCols.SetValue(Cols.GhiChu, drNew, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue(Cols.LoaiNX, drNew, 0);
                CoreCols.SetValue(Cols.STTien, drNew, 0);
                CoreCols.SetValue(Cols.Huy, drNew, 0);
                CoreCols.SetValue(Cols.ID1, drNew, strID1);

                entity.dtItem.Rows.Add(drNew);
            }
        }
        /// <summary>
        /// When the total shown differs from the grid subtotal, the totals are recomputed. For a
        /// saved voucher, TongTien and TongSL are then written straight to the INFO table. For
        /// example, a shown 0 against a grid sum of 500 triggers the update.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;

            double TongTienG = g.GetSubTotal(Cols.ThanhTien);
            if (txtTongTien.NumValue != TongTienG)
            {
                TinhTongTien();
                if (!String.IsNullOrEmpty(entity.ID1))
                {
                    string sql = @"
                        UPDATE S01T_PhieuNXCKho_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";

                    Db.ExecNonQuery(sql, "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", SqlDbType.NVarChar, entity.ID1);
                }
            }
        }
        /// <summary>
        /// Makes ID2 editable, focuses the partner combo, and loads the lot lock list.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = true;
            cboMaKH.Focus();
            DoLockLotDateMaHang();
        }

        /// <summary>
        /// New lines start with the header warehouse, this voucher's ID1 and zero quantity, cost
        /// and amount. The warehouse code and name are written to the cursor row g.Row; the other
        /// values go to the added row e.Row.
        /// </summary>
        private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            g[g.Row, Cols.MaKho] = cboKhoNhap.SelectedValue;
            g[g.Row, Cols.TenKho] = cboKhoNhap.SelectedName;
            g[e.Row, Cols.ID1] = strID1;
            g[e.Row, Cols.SoLuong] = 0;
            g[e.Row, Cols.GiaVon] = 0;
            g[e.Row, Cols.ThanhTien] = 0;
            g[e.Row, Cols.STTien] = false;
            g[e.Row, Cols.LoaiNX] = 0;
        }

        /// <summary>
        /// Redraw is switched off while the edit is processed. The totals are recomputed when
        /// PosUIHelper.gAfterEdit reports a change and again in finally, so they are refreshed and
        /// Redraw is restored even if a step throws. Unit conversion is bound only after a SoLuong
        /// edit.
        /// </summary>
        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colName = g.Cols[e.Col].Name;
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }
                g.AfterEditNhap(colName, false, true);

                if (Cols.SoLuong.Equals(colName))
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

        private void txtMaHang1_aaKeyDown(object sender, KeyEventArgs e)
        {
           
        }

        /// <summary>
        /// Runs only in lot mode. It sums the outgoing SLXuat per lot and variant among this
        /// voucher's lines and stores a key per pair. For example, lot L1 of variant A gives
        /// "L1_A". The grid is switched to owner draw.
        /// </summary>
        private void DoLockLotDateMaHang()
        {
            if (!PosThietLap.IsQLLotDate) return;
            this.g.DrawMode = DrawModeEnum.OwnerDraw;
           
            string sql = $@"SELECT Code=a.IdLot,Name=a.MaBienThe,STT=sum(b.SLXuat)
FROM  (
SELECT IdLot,MaBienThe  FROM S01T_PhieuNXCKho_ITEM WHERE id1= @ID1
) a LEFT JOIN dbo.S10T_SoHangHoa b ON a.IdLot=b.IdLot AND a.MaBienThe = b.MaHang
where b.LoaiNX = 'Xuat'
GROUP BY a.IdLot,a.MaBienThe";

            listIdLot = Db.Query<CodeNameItem>(sql, "@ID1", SqlDbType.NVarChar, entity.ID1).Select(c => c.Code + "_" + c.Name).ToHashSet();
        }

        /// <summary>
        /// Adds one line for a scanned item. GiaVon comes from GiaBanSi. The warehouse comes from
        /// LookupKho.SetMaKho, or from the header when that leaves it empty. With catch weight,
        /// SoLuongCW is 1 and SoLuong equals HSQDCW (2.5 gives 2.5); otherwise SoLuong is 1. The
        /// scan quantity box is reset to 1 and focus returns to the barcode code for the next scan.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                string maHang = CoreCols.GetString(Cols.Code, dr);
                g.Redraw = false;
                var soLuong = txtSoLuong.NumValue;
                soLuong = soLuong <= 0 ? 1 : soLuong;
                DataRow drNew = entity.dtItem.NewRow();

                CoreCols.SetValue(Cols.MaBienThe, drNew, maHang);
                CoreCols.SetValue(Cols.MaBarCode, drNew, CoreCols.GetString(Cols.MaBarCode, dr));
                CoreCols.SetValue(Cols.TenHang, drNew, CoreCols.GetString(Cols.Name, dr));
                CoreCols.SetValue(Cols.MaHang, drNew, CoreCols.GetString(Cols.MaHang, dr));
                CoreCols.SetValue(Cols.TenHang2, drNew, CoreCols.GetString(Cols.Name, dr));
                CoreCols.SetValue(Cols.TenQuyCach, drNew, CoreCols.GetString(Cols.QuiCach, dr));
                CoreCols.SetValue(Cols.GhiChu, drNew, CoreCols.GetString(Cols.MoTa, dr));
                dr.SetDvt(drNew, Cols.DVT);
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue(Cols.TenSize, drNew, CoreCols.GetString(Cols.TenSize, dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue(Cols.TenMau, drNew, CoreCols.GetString(Cols.TenMau, dr));
                }
                double dongia = CoreCols.GetDouble("GiaBanSi", dr);

                CoreCols.SetValue(Cols.GiaVon, drNew, dongia);


                LookupKho.SetMaKho(drNew, maHang, cboKhoNhap);
                // A blank warehouse on the new line is filled from the header warehouse.
                if (StringUtils.IsNullOrEmpty(Fields.ToText(drNew[Cols.MaKho])))
                {
                    drNew[Cols.MaKho] = cboKhoNhap.SelectedValue;
                    drNew[Cols.TenKho] = cboKhoNhap.aaValueName;
                }


                if (PosThietLap.IsQLCatchWeight)
                {
                    double WCC = CoreCols.GetDouble("HSQDCW", dr);

                    CoreCols.SetValue(Cols.SoLuongCW, drNew, 1);
                    CoreCols.SetValue(Cols.HSQDCW, drNew, WCC);
                    CoreCols.SetValue(Cols.SoLuong, drNew, WCC);
                }
                else CoreCols.SetValue(Cols.SoLuong, drNew, 1);

                CoreCols.SetValue(Cols.Huy, drNew, 0);
                CoreCols.SetValue(Cols.ID1, drNew, entity.ID1);

                entity.dtItem.Rows.Add(drNew);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();

            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }

            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// Runs when an item is chosen in the grid's item combo. It binds the purchase price into
        /// GiaVon and sets the unit, the catch-weight data and the warehouse, then starts editing
        /// SoLuong. The stock label shows the item in the row's warehouse, or in the header
        /// warehouse when the row has none.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, Cols.GiaVon);
            PosUIHelper.SetDvt(dr, g, Cols.DVT);
            PosUIHelper.BindDVTCWMua(g, g.Row, dr);
            LookupKho.SetMaKho(g, g.EditorText, cboKhoNhap);
            PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong);
            string maHang = CoreCols.GetString(Cols.Code, dr);
            string kho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboKhoNhap.SelectedValue?.ToString() : CoreCols.GetString(Cols.MaKho, dr);
            lblTonKho.ShowTonKho(maHang, kho);
        }
        /// <summary>
        /// Computes the materials needed for the current lines and opens a material issue voucher
        /// built from them, referencing this voucher's ID2.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            var dtb = PosKhos.TinhXuatNVL(entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dtb).Show();
        }

        /// <summary>
        /// Lot and date checks for grid edits are left to LotDateHelper.
        /// </summary>
        private void g_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(this.g, e);
        }

        /// <summary>
        /// Exports to the S01F_PhieuNhapKho.xlsx template: company data, the header with date
        /// parts, the amount in words and NgayHT, then the lines.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var export = ExportTableBuilder.WithInfo(entity.dtInfo).WithNgayThangNam().WithTienBangChu().WithSetValue("NgayHT", dtpNgayHT.Value).Build();
            var exp = new XlsxExporter("S01F_PhieuNhapKho.xlsx", 1);
            exp.ExportCompany();
            exp.ExportInfo(export);
            exp.ExportItems(entity);
            exp.Save();
        }
        /// <summary>
        /// The lines picked in the search form are added through PosKhos.ChonMaHang_MuiltilKho with
        /// this voucher's ID1 and the header warehouse. The totals are then recomputed.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosKhos.ChonMaHang_MuiltilKho(entity.dtItem, rows, strID1, cboKhoNhap);
                TinhTongTien();
            });
        }

        /// <summary>
        /// Enter in the note field starts editing the first non-fixed grid cell.
        /// </summary>
        void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)//focus bảng
        {
            if (e.KeyCode != Keys.Return) return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        /// <summary>
        /// Passes a warehouse change on to PosKhos.ProcessChangeKho. It is ignored in view mode,
        /// when the combo is cleared while F4 is enabled, when there is no header row, or when the
        /// value equals the stored KhoNhap.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            if ((cboKhoNhap.IsEmpty && BtnF4Enabled) || entity.dtInfo == null || entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }
            if (CoreCols.Is(CoreCols.GetString("KhoNhap", entity.dtInfo.Rows[0]), cboKhoNhap.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(cboKhoNhap, g, IsNewForm);
        }

        /// <summary>
        /// Ignored in view mode and when no partner row is selected.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            var row = cboMaKH.SelectedRow;
            if (row == null) return;
            // The partner's currency is applied first. The price list becomes the partner's own
            // when it has one. Otherwise the first price list is selected only when none is
            // selected.
            var maBG = Fields.ToText(row["MaBG"]);
            cboMaTien.SelectedValue = Fields.ToText(row["MaTien"]);
            if (string.IsNullOrEmpty(maBG))
            {
                if (cboMaBG.IsEmpty) cboMaBG.SelectFirstItem();
            }
            else
            {
                cboMaBG.SelectedValue = maBG;
            }
        }

        /// <summary>
        /// Redraw is restored in finally, even if container-code processing throws.
        /// </summary>
        private void btnTaoMaVo_Click(object sender, EventArgs e)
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
        /// Requires a chosen serial item. Its row goes through the same path as a grid combo
        /// selection, then the serial box is cleared and focused for the next scan.
        /// </summary>
        void filterSerial()
        {
            if (cboHHSerial.IsEmpty || cboHHSerial.SelectedValue == null || cboHHSerial.SelectedRow == null)
            {
                Msg.Info("Chưa chọn hàng hóa để quét serial! " + ".", "");
                return;
            }

            DataRow drMH = (DataRow)cboHHSerial.SelectedRow;
            sfBarcode_aaItemSelected(drMH);
            txtSerial.Text = "";
            txtSerial.Focus();
        }

        private void txtSerial_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            filterSerial();
        }

        private void cboBarcode_aaItemChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks S01S_DeXuatViTriKho for locations of the current row's item in that row's
        /// warehouse, with locations shown. An empty result only warns; otherwise the chosen code
        /// goes to the row's ViTriKho.
        /// </summary>
        private void btnDeXuatViTri_Click(object sender, EventArgs e)
        {
            var maHang = CoreCols.GetString(Cols.MaHang, g);
            string maKho = CoreCols.GetString(Cols.MaKho, g);
            var dt = Db.FetchTable("S01S_DeXuatViTriKho",
               "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
               "@MaKho", SqlDbType.NVarChar, maKho,
               "@MaHang", SqlDbType.NVarChar, maHang,
               "@chkShowMauSize", SqlDbType.Bit, false,
               "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
               "@chkShowViTriKho", SqlDbType.Bit, true,
               "@chkNhomKho", SqlDbType.Bit, true,
               "@type", SqlDbType.SmallInt, 0,
               "@lang", SqlDbType.NVarChar, CurrentUser.Language
            );

            if (dt.Rows.Count <= 0)
            {
                Msg.Warning("Hệ thống không có vi trí kho nào.");
                return;
            }
            var f = new FormSearch();
            f.aaItemSelected += sfVitrikho_aaItemSelected;
            f.WithGrid("formsearch_dexuatvitrikho.g").WithTable(dt).WithFilter("");
            TalriRo.MainUI.ShowDialog(f);
        }

        /// <summary>
        /// Same procedure, but for every item in the grid, with an empty warehouse and without
        /// locations, so the result lists warehouses. The chosen code goes to the current row's
        /// MaKho.
        /// </summary>
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            var maHang = g.colList(Cols.MaHang);
            var dt = Db.FetchTable("S01S_DeXuatViTriKho",
               "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
               "@MaKho", SqlDbType.NVarChar, "",
               "@MaHang", SqlDbType.NVarChar, maHang,
               "@chkShowMauSize", SqlDbType.Bit, false,
               "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
               "@chkShowViTriKho", SqlDbType.Bit, false,
               "@chkNhomKho", SqlDbType.Bit, true,
               "@type", SqlDbType.SmallInt, 0,
               "@lang", SqlDbType.NVarChar, CurrentUser.Language
            );

            if (dt.Rows.Count <= 0)
            {
                Msg.Warning("Hệ thống không có vi trí kho nào.");
                return;
            }
            var f = new FormSearch();
            f.aaItemSelected += sfkho_aaItemSelected;
            f.WithGrid("formsearch_dexuatkho.g").WithTable(dt).WithFilter("");
            TalriRo.MainUI.ShowDialog(f);
        }

        /// <summary>
        /// A null row only shows a message. An empty Code leaves MaKho unchanged.
        /// </summary>
        private void sfkho_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null)
            {
                Msg.Info("Không tìm thấy kho phù hợp");
                return;
            }
            try
            {
                g.Redraw = false;
                string code = CoreCols.GetString(Cols.Code, dr);
                if (!string.IsNullOrEmpty(code))
                {
                    g.SetValue(g.Row, Cols.MaKho, CoreCols.GetString(Cols.Code, dr));
                }
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Same as sfkho_aaItemSelected, but writes to ViTriKho.
        /// </summary>
        private void sfVitrikho_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null)
            {
                Msg.Info("Không tìm thấy vị trí phù hợp");
                return;
            }
            try
            {
                g.Redraw = false;
                string code = CoreCols.GetString(Cols.Code, dr);
                if (!string.IsNullOrEmpty(code))
                {
                    g.SetValue(g.Row, Cols.ViTriKho, CoreCols.GetString(Cols.Code, dr));
                }
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void g_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds an issue voucher from the grid table, with a note naming this voucher's ID2.
        /// </summary>
        private void btnCreatePXK_Click(object sender, EventArgs e)
        {
            var dt = g.Table;
            PosKhos.Create_PXK(dt, VCTypes.PhieuNhapKho, "Tạo từ phiếu nhập kho " + entity.ID2);
        }

        /// <summary>
        /// In lot mode, editing a line whose lot and variant appear in listIdLot is cancelled. The
        /// row is restyled and made read-only, and a warning is shown. An empty list skips the
        /// check.
        /// </summary>
        private void g_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (PosThietLap.IsQLLotDate && listIdLot.Count > 0)
            {
                var MaHang = CoreCols.GetString(Cols.MaBienThe, g, e.Row);
                var IDLot = CoreCols.GetString(Cols.IdLot, g, e.Row);
                if (listIdLot.Contains(IDLot + "_" + MaHang))
                {
                    g.SetStyleRow(g.Rows[e.Row].Index, 0);
                    e.Cancel = true;
                    g.Rows[e.Row].AllowEditing = false;
                    Msg.Warning("Mã [" + MaHang + "] số lot [" + IDLot + " đã phát sinh xuất kho, không được sửa");
                }
            }
        }
        /// <summary>
        /// On a new form that already has a counter, a type change picks the counter by the
        /// constructor's rule and reloads the entity IDs, so the suggested voucher number follows
        /// the new type.
        /// </summary>
        private void cboLoaiCT_aaItemChanged(object sender, EventArgs e)
        {
            if (IsNewForm && Counter != null)
            {
                if (StringUtils.IsNullOrEmpty(cboLoaiCT.SelectedValue) || cboLoaiCT.SelectedValue == "PNK")
                {
                    Counter = ModCounter.PhieuNhapKho;
                }
                else
                {
                    Counter = ModCounter.getcounter(cboLoaiCT.SelectedValue, cboLoaiCT.SelectedValue);
                }
                entity.LoadIDs();
            }
        }
    }
}
