/*
 * Drives a warehouse receipt voucher form: a header row (entity.drInfo / dtInfo) and item rows
 * (entity.dtItem) shown in grid g, for either ordinary receipts ("PNK") or finished-goods receipts
 * ("NTP"). Item rows arrive by scanning in the barcode box, by grid-cell lookups, by multi-item
 * picking, or by the fill methods that convert a dispatch voucher, a production order or a stock
 * report into rows. Any of these paths ends in TinhTongTien, which refreshes the quantity and
 * amount totals from the grid. Saving runs BeforeSave, which fills defaults through GetDataForSave
 * and then validates through CheckDataBeforeSave, then Save, then AfterSave, which posts the
 * voucher and may start price and conversion-factor updates. The voucher type picked in the
 * constructor or in cboLoaiCT decides the numbering counter, the grid layout and whether the
 * materials-issue button is shown.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.ViewData.FormViewData.Core;
using ValvaTix;
using EvteRo.Pos_Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    public partial class S01F_PhieuNhapKho : SydaraFormChungTu
    {
        #region danh-muc-params
        /// <summary>
        /// Finished-goods receipt built from prepared rows: a copy of the table is kept in dtInput
        /// and turned into item rows only when NewMode runs, so later changes to the caller's table
        /// are not seen.
        /// </summary>
        public static S01F_PhieuNhapKho NhapThanhPham(DataTable dt) => new S01F_PhieuNhapKho("", "NTP", false) { dtInput = dt.Copy() };
        /// <summary>
        /// Opens the finished-goods receipt with the given ID1; copy is handed to the entity, which
        /// loads the record either as itself or as the source for a new copy.
        /// </summary>
        public static S01F_PhieuNhapKho NhapThanhPham(string ID1, bool copy = false) => new S01F_PhieuNhapKho(ID1, "NTP", copy);
        /// <summary>
        /// Goes through the parameterless constructor, so the voucher type is "PNK"; like the
        /// table-based NhapThanhPham, the rows are added only in NewMode.
        /// </summary>
        public static S01F_PhieuNhapKho NhapKho(DataTable dt) => new S01F_PhieuNhapKho() { dtInput = dt.Copy() };
        public static S01F_PhieuNhapKho NhapKho(string ID1 = "", bool copy = false) => new S01F_PhieuNhapKho(ID1, "PNK", copy);
        /// <summary>
        /// Rows waiting to be added as items; NewMode consumes them through InputDataItem and then
        /// sets this to null, so they are added only once.
        /// </summary>
        private DataTable dtInput;
        /// <summary>
        /// Callback invoked at the end of NewMode with this form, after defaults and pending rows
        /// are in place and before SysList.Populate.
        /// </summary>
        public Action<S01F_PhieuNhapKho> OnLoadPNK;

        public S01F_PhieuNhapKho() : this("", "PNK", false)
        {
        }

        /// <summary>
        /// The type stored in a loaded record wins over the LoaiCT argument; when the record has
        /// the LoaiCT column but it is null or blank, the argument is written into it. For example,
        /// opening an existing record saved as "NTP" through NhapKho(id) still yields
        /// IsNhapThanhPham = true and an NTP counter. _loaiCT keeps the argument itself for
        /// NewMode.
        /// </summary>
        public S01F_PhieuNhapKho(string ID1 = "", string LoaiCT = "PNK", bool copy = false) : base()
        {
            // Designer controls must exist before the entity is built and before cboBarcode is
            // touched below.
            InitializeComponent();
            base.entity = new NhapKhoEntity(ID1, copy);
            string loaiCT = LoaiCT;
            _loaiCT = LoaiCT;
            // Guarding on drInfo and the column lets an entity without header data keep the
            // argument's type.
            if (base.entity.drInfo != null && base.entity.drInfo.Table.Columns.Contains(FlexCols.LoaiCT))
            {
                if (base.entity.drInfo[FlexCols.LoaiCT] != DBNull.Value && !string.IsNullOrEmpty(base.entity.drInfo[FlexCols.LoaiCT].ToString()))
                {
                    loaiCT = base.entity.drInfo[FlexCols.LoaiCT].ToString();
                }
                else
                {
                    base.entity.drInfo[FlexCols.LoaiCT] = loaiCT;
                }
            }
            // Set from the effective type, so FormatGrid picks the NTP grid layout for both new
            // NTP vouchers and loaded NTP records.
            IsNhapThanhPham = StringUtils.IsEqual("NTP", loaiCT);
            cboBarcode.aaAcceptNextControl = false;
            // "PNK" or a blank type uses the standard receipt counter; any other type asks
            // ModCounter for a counter keyed by that type, the same rule cboLoaiCT_aaItemChanged
            // applies later.
            if (string.IsNullOrEmpty(loaiCT) || loaiCT == "PNK")
            {
                Counter = ModCounter.PhieuNhapKho;
            }
            else
            {
                Counter = ModCounter.getcounter(loaiCT, loaiCT);
            }
        }

        /// <summary>
        /// True when the effective voucher type equals "NTP"; FormatGrid reads it to choose between
        /// the two saved grid layouts.
        /// </summary>
        public bool IsNhapThanhPham
        {
            get;
            set;
        }

        #endregion
        #region danh-muc-view
        /// <summary>
        /// Each header property names the info column it edits, an optional lookup handler, a
        /// caption and a width; the FieldTLeft, FieldTRight, FieldBLeft and FieldBRight attributes
        /// match the four panel categories returned by GetPanels.
        /// </summary>
        [FieldTLeft("KhoNhap", typeof(Lookup.Handlers.LookupKho), Label = "Kho hàng", Width = FieldWidth.W1)]
        public PrineVo.SydaraComboBox cboKhoNhap { get; set; }
        [FieldTLeft("MaKH", typeof(Lookup.Handlers.LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.W1)]
        public PrineVo.SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("MaDA", typeof(Lookup.Handlers.LookupDuAn), Label = "Dự án", Width = FieldWidth.W1)]
        public PrineVo.SydaraComboBox cboMaDA { get; set; }
        [FieldTLeft("MaHopDong", typeof(Lookup.Handlers.LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.W1)]
        public PrineVo.SydaraComboBox cboMaHopDong { get; set; }
        [FieldTLeft("MaBP", typeof(Lookup.Handlers.LookupBoPhan), Label = "Bộ phận", Width = FieldWidth.W1)]
        public PrineVo.SydaraComboBox cboMaBP { get; set; }
        [FieldTLeft("MaBG", typeof(Lookup.Handlers.LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.W1)]
        public PrineVo.SydaraComboBox cboMaBG { get; set; }
        [FieldTLeft(FlexCols.MaNV, typeof(Lookup.Handlers.LookupNhanVien), Label = "NV Nhận", Width = FieldWidth.W1)]
        public PrineVo.SydaraComboBox cboMaNV { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.W2)]
        public PrineVo.TextEditor txtGhiChu { get; set; }


        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.W2)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.W2)]
        public DateTimeEditor dtpNgayLap { get; set; }
        [FieldTRight("LoaiCT", typeof(Lookup.Handlers.LookupLoaiCTNhapKho), Label = "Loại C.từ", Width = FieldWidth.W2)]
        public PrineVo.SydaraComboBox cboLoaiCT { get; set; }
        [FieldTRight("TrangThaiCT", typeof(Lookup.Handlers.LookupTrangThaiNK), Label = "Trạng thái", Width = FieldWidth.W2)]
        public PrineVo.SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBLeft("NVGiaoHang", typeof(Lookup.Handlers.LookupDoiTuong), Label = "NV giao hàng", Width = FieldWidth.W2)]
        public PrineVo.SydaraComboBox cboNVGiaoHang { get; set; }
        [FieldBLeft("Buyer", typeof(Lookup.Handlers.LookupDoiTuong), Label = "NV mua hàng", Width = FieldWidth.W2)]
        public PrineVo.SydaraComboBox cboBuyer { get; set; }
        [FieldBLeft(FlexCols.MaNVLap, typeof(Lookup.Handlers.LookupNhanVien), Label = "NV Lập", Width = FieldWidth.W2)]
        public PrineVo.SydaraComboBox cboMaNVLap { get; set; }
        [FieldBLeft("NguoiLienHe", Label = "Người liên hệ", Width = FieldWidth.W2)]
        public PrineVo.TextEditor txtNguoiLienHe { get; set; }
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.W2)]
        public PrineVo.TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.W2)]
        public PrineVo.TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.W2)]
        public PrineVo.TextEditor txtField3 { get; set; }
        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.W2)]
        public DateTimeEditor dtpNgayHT { get; set; }
        [FieldBRight("MaTien", typeof(Lookup.Handlers.LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.W2)]
        public PrineVo.SydaraComboBox cboMaTien { get; set; }
        /// <summary>
        /// Branch code is shown but not editable; NewMode fills it from the current user.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.W2)]
        public PrineVo.TextEditor txtMaCNBP { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.W2)]
        public PrineVo.AdaCheckBox chkKhoaSo { get; set; }
        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.W2)]
        public PrineVo.TextEditor txtField4 { get; set; }
        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.W2)]
        public PrineVo.TextEditor txtField5 { get; set; }
        #endregion
        #region wwm
        /// <summary>
        /// Type passed to the constructor, before any override from a loaded record; NewMode
        /// selects it in cboLoaiCT, falling back to "PNK" when blank.
        /// </summary>
        private string _loaiCT = "PNK";
        /// <summary>
        /// Used after a quantity edit to rebind unit-conversion values in the grid.
        /// </summary>
        private MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        /// <summary>
        /// Keys of the form "IdLot_MaBienThe" for lots of this voucher that already have export
        /// movements; filled by DoLockLotDateMaHang and checked in g_BeforeEdit to refuse edits.
        /// </summary>
        private HashSet<string> listIdLot = new HashSet<string>();
        /// <summary>
        /// Wired in Setupform to the stock label, the grid and the warehouse combo.
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();


        /// <summary>
        /// Lists the four header panel areas the base form lays out for the field properties.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.BottomLeft,
                FieldCategory.BottomRight,
                FieldCategory.TopLeft,
                FieldCategory.TopRight
            };
        }
        /// <summary>
        /// Starts from the base toolbar and appends voucher-specific buttons; the
        /// warehouse/location suggestion, multi-item picking and shell-code buttons appear only
        /// when their PosThietLap settings are on, so code that enables them by name must allow for
        /// their absence.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var baseButtons = base.GetToolbarButtons();

            baseButtons.Add(ButtonEvent.WithClick("btnCreatePXK", "Tạo phiếu xuất kho", btnCreatePXK_Click));

            if (PosThietLap.QLViTriKho)
            {
                baseButtons.Add(ButtonEvent.WithClick("btnDeXuatKho", "D.sách kho hàng", btnDeXuatKho_Click));
                baseButtons.Add(ButtonEvent.WithClick("btnDeXuatVitri", "D.sách vị trí kho", btnDeXuatViTri_Click));
            }
            baseButtons.Add(ButtonEvent.WithClick("btnTaoPXNPL", "Tạo phiếu xuất NVL", btnTaoPXNPL_Click));
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                baseButtons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }
            if (PosThietLap.IsQLVoBia)
            {
                baseButtons.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", btnTaoMaVo_Click));
            }
            return baseButtons;
        }

        /// <summary>
        /// Builds receipt items from dispatch-voucher rows: every column except ID, ID1 and ID2 is
        /// copied, then pricing and reference columns are set, and one IDRefItem per row records
        /// the source voucher with type VcTypeReft.
        /// </summary>
        public void FromPXK(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "Tạo từ phiếu xuất kho")
        {
            if (dtbInput == null) return;

            //fill info
            TalriRo.CoreCols.SetValue("GhiChu", entity.drInfo, GhiChu);
            // colItems is the same list object as cols, so the three removals below also keep ID,
            // ID1 and ID2 out of the copy; the new row gets this voucher's ID1 further down
            // instead.
            List<string> cols = (PrineVo.DataUtil.GetColumns(dtbInput));
            var colItems = cols;
            cols.Remove(TalriRo.Cols.ID);
            cols.Remove(TalriRo.Cols.ID1);
            cols.Remove(TalriRo.Cols.ID2);

            //fill items
            foreach (DataRow drPXK in dtbInput.Rows)
            {
                string ID1Item = TalriRo.CoreCols.GetString(TalriRo.Cols.ID1, drPXK);
                string ID2Item = TalriRo.CoreCols.GetString(TalriRo.Cols.ID2, drPXK);
                int IDItem = TalriRo.CoreCols.GetInt(TalriRo.Cols.ID, drPXK);
                DataRow drItem = entity.dtItem.NewRow();
                PrineVo.DataUtil.CopyRow(drPXK, drItem, colItems); //copy
                string DVTValue = PosUIHelper.SetDvt(drPXK, drItem);
                // The source unit price becomes the receipt cost, and both TienHang and ThanhTien
                // are price times quantity; a row with DonGia 12,000 and SoLuong 3 gets GiaVon
                // 12,000 and ThanhTien 36,000.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GiaVon, drItem, TalriRo.CoreCols.GetDouble(TalriRo.Cols.DonGia, drPXK));
                double Thanhtien = TalriRo.CoreCols.GetDouble(TalriRo.Cols.DonGia, drPXK) * TalriRo.CoreCols.GetDouble(TalriRo.Cols.SoLuong, drPXK);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.TienHang, drItem, Thanhtien);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ThanhTien, drItem, Thanhtien);
                // The source warehouse goes into MaKhoN, while TrongLuong receives the source
                // quantity as text.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.MaKhoN, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, drPXK));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.TrongLuong, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.SoLuong, drPXK));
                // ID1Ref, ID2Ref and IDItemReft point at the source voucher and line; Field1,
                // Field2 and KhoiLuong below carry the source row's own reference values one level
                // further back.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1Ref, drItem, ID1Item);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID2Ref, drItem, ID2Item);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.IDItemReft, drItem, IDItem);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, drItem, ID2Item);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.LoaiNX, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.STTien, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Field1, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.ID1Ref, drPXK));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Field2, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.ID2Ref, drPXK));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.KhoiLuong, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.IDItemReft, drPXK));
                // strID1 ties the item to this voucher's header; the ID1 copied from the source
                // was excluded above.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1, drItem, strID1);
                entity.dtItem.Rows.Add(drItem);
                //set idrefs
                entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = ID1Item,
                    FromID2 = ID2Item,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
        }
        /// <summary>
        /// Fills a finished-goods receipt from production-order rows: the header takes dates,
        /// references, the receiving warehouse and type "NTP" from the first row, and every row
        /// becomes an item with reference columns set.
        /// </summary>
        public void PTP_LSX(DataTable dtbInput, string VcTypeReft = "", string GhiChu= "Tạo từ lệnh sản xuất")
        {
            // Name is changed even when no table is given; FormatGrid picks the layout from
            // IsNhapThanhPham, not from Name.
            this.Name = "Nhập thành phẩm";  
            if (dtbInput == null) return;

            //fill info
            DataRow drLSX = dtbInput.Rows[0];

            TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, entity.drInfo, GhiChu);
            TalriRo.CoreCols.SetValue(TalriRo.Cols.NgayGiao, entity.drInfo, TalriRo.CoreCols.GetDateTime(TalriRo.Cols.NgayGiao, drLSX));
            // The order's factory release date (NgayXuatXuong) is stored as the header's
            // NgayXuatKho.
            TalriRo.CoreCols.SetValue(TalriRo.Cols.NgayXuatKho, entity.drInfo, TalriRo.CoreCols.GetDateTime(TalriRo.Cols.NgayXuatXuong, drLSX));
            TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1Ref, entity.drInfo, TalriRo.CoreCols.GetString(TalriRo.Cols.ID1, drLSX));
            TalriRo.CoreCols.SetValue(TalriRo.Cols.ID2Ref, entity.drInfo, TalriRo.CoreCols.GetString(TalriRo.Cols.ID2, drLSX));
            TalriRo.CoreCols.SetValue(TalriRo.Cols.Field1, entity.drInfo, TalriRo.CoreCols.GetString(TalriRo.Cols.ID1Ref, drLSX));
            TalriRo.CoreCols.SetValue(TalriRo.Cols.Field2, entity.drInfo, TalriRo.CoreCols.GetString(TalriRo.Cols.ID2Ref, drLSX));
            TalriRo.CoreCols.SetValue(TalriRo.Cols.Field3, entity.drInfo, TalriRo.CoreCols.GetString(TalriRo.Cols.IDItemReft, drLSX));
            TalriRo.CoreCols.SetValue(TalriRo.Cols.Field4, entity.drInfo, TalriRo.CoreCols.GetString(TalriRo.Cols.SoLuongDaSX, drLSX));
            TalriRo.CoreCols.SetValue(TalriRo.Cols.Field5, entity.drInfo, TalriRo.CoreCols.GetString(TalriRo.Cols.QuyTrinhSX, drLSX));
            // The header type is forced to "NTP" here, but the counter and IsNhapThanhPham were
            // fixed in the constructor, so this form should be created through NhapThanhPham for
            // the numbering and layout to match.
            TalriRo.CoreCols.SetValue(TalriRo.Cols.LoaiCT, entity.drInfo, "NTP");
            TalriRo.CoreCols.SetValue(TalriRo.Cols.KhoNhap, entity.drInfo, TalriRo.CoreCols.GetString(TalriRo.Cols.KhoNhap, drLSX));

            //fill items
            List<string> cols = (PrineVo.DataUtil.GetColumns(dtbInput));
            // As in FromPXK, colItems and cols are one list, so ID, ID1 and ID2 are not copied
            // into the items.
            var colItems = cols;
            cols.Remove(TalriRo.Cols.ID);
            cols.Remove(TalriRo.Cols.ID1);
            cols.Remove(TalriRo.Cols.ID2);

            foreach (DataRow drPXK in dtbInput.Rows)
            {
                string ID1Item = TalriRo.CoreCols.GetString(TalriRo.Cols.ID1, drPXK);
                string ID2Item = TalriRo.CoreCols.GetString(TalriRo.Cols.ID2, drPXK);
                string IDItem = TalriRo.CoreCols.GetString(TalriRo.Cols.ID, drPXK);
                DataRow drItem = entity.dtItem.NewRow();
                PrineVo.DataUtil.CopyRow(drPXK, drItem, colItems); //copy
                string DVTValue = PosUIHelper.SetDvt(drPXK, drItem);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.MaKhoN, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, drPXK));
                // TrongLuong holds the order quantity read as an integer, so a fractional quantity
                // such as 2.5 is not stored as 2.5 there.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.TrongLuong, drItem, TalriRo.CoreCols.GetInt(TalriRo.Cols.SoLuong, drPXK));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1Ref, drItem, ID1Item);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID2Ref, drItem, ID2Item);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, drItem, ID2Item);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.LoaiNX, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.STTien, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Field1, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.ID1Ref, drPXK));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Field2, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.ID2Ref, drPXK));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.KhoiLuong, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.IDItemReft, drPXK));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1, drItem, strID1);
                entity.dtItem.Rows.Add(drItem);

                //set idrefs
                entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = ID1Item,
                    FromID2 = ID2Item,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
        }

        /// <summary>
        /// Editing is refused when the voucher is in a locked period or when PosKhos reports a
        /// referencing transfer/code-change voucher; the warning names that reference.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;


            string IDRef = PosKhos.GetIDRefOfPNK(strID1);
            if (!string.IsNullOrEmpty(IDRef))
            {
                PrineVo.Views.Msg.Warning("Phiếu nhập kho từ phiếu chuyển kho/chuyển mã, không được phép sửa.\r\n" +
                    "Chứng từ: " + IDRef);
                return false;
            }
            return true;
        }
        /// <summary>
        /// GetDataForSave runs first so defaults, warehouses and lot ids are in place before the
        /// base checks and CheckDataBeforeSave read them; the final base.BeforeSave call decides
        /// the outcome.
        /// </summary>
        protected override bool BeforeSave()
        {
            GetDataForSave();
            base.BeforeSave();

            // The locked-period check applies only to a new voucher here; edits of existing ones
            // were already checked in PreEdit.
            if (IsNewForm) //only for newform
            {
                if (entity.CheckKhoaSo()) return false;
            }

            // Any non-empty message cancels the save, and all collected problems are shown
            // together in one warning.
            string errString = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(errString))
            {
                PrineVo.Views.Msg.Warning(errString);
                return false;
            }

            return base.BeforeSave();
        }
        /// <summary>
        /// Posts the saved voucher to the ledger with flag 0, or with flag 1 when status tracking
        /// is on and the selected status row has GhiSo false; it then may hand catch-weight and
        /// price updates to TalriRo.Utils.Run.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();

            bool isSetGhiSo = true;
            // All four conditions must hold to switch to flag 1; with no status selected, or
            // tracking off, the voucher is posted with flag 0.
            if (PosThietLap.IV_QuanLyTinhTrang_NK && !cboTrangThaiCT.IsEmpty &&
                cboTrangThaiCT.SelectedRow != null &&
                !TalriRo.CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
            {
                isSetGhiSo = false;
            }

            if (isSetGhiSo)
            {
                entity.GhiSo("S01T_PhieuNXCKho_INFO", TalriRo.CoreCols.GetString(TalriRo.Cols.LoaiCT, entity.drInfo), 0);
            }
            else
            {
                entity.GhiSo("S01T_PhieuNXCKho_INFO", TalriRo.CoreCols.GetString(TalriRo.Cols.LoaiCT, entity.drInfo), 1);
            }
            if (PosThietLap.UpdateHSQDCW && PosThietLap.IsQLCatchWeight)
            {
                TalriRo.Utils.Run(() =>
                {
                    // Sends the grid's MaBienThe values joined with "|" so conversion factors are
                    // updated for every variant on this voucher.
                    DanhMucs.UpdateHSQDCW(g.colList("MaBienThe", "|"), DateTime.Now, VCTypes.PhieuNhapKho);
                });
            }
            if (PosThietLap.UpdateGiaFromNhapKho)
            {
                TalriRo.Utils.Run(() =>
                {
                // Runs the price-update procedure for this voucher's ID1 with the voucher date
                // from dtpNgayLap and type PhieuNhapKho.
                Db.ProcNonQuery("S00S_UpdateGia_FromNhapKho",
                      "@ID1", SqlDbType.NVarChar, this.Entity.ID1,
                      "@type", SqlDbType.SmallInt, 0,
                      "@NgayCT", SqlDbType.NVarChar, this.dtpNgayLap.SqlValue,
                      "@Loaict", SqlDbType.NVarChar, VCTypes.PhieuNhapKho);
                });
            }
        }

        /// <summary>
        /// A locked voucher cannot be deleted; otherwise PosKhos deletes it by ID1 and ID2 and gets
        /// DoClose as the callback to close the form.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;
            PosKhos.DeletePNK(strID1, txtID2.Text, () => base.DoClose());
            TinhTongTien();
        }

        /// <summary>
        /// Prints from copies of the header and items so the added TenKH column never reaches the
        /// entity's own table; the partner table stays empty when no partner is chosen.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            var infoTable = entity.dtInfo.Copy();
            var khTable = new DataTable(); 
            DataUtil.AddColumn(infoTable, TalriRo.Cols.TenKH);
            if (!string.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                khTable = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue.ToString());
                infoTable.Rows[0][TalriRo.Cols.TenKH] = cboMaKH.SelectedName;
            }
            var itemTable = entity.dtItem.Copy();
            // The table names Info, Item and InfoKH are what the report refers to, so they must
            // stay stable.
            infoTable.TableName = "Info";
            itemTable.TableName = "Item";
            khTable.TableName = "InfoKH";
            base.ShowReportWithMeta(this,
                new DataSet
                {
                    Tables = { 
                        infoTable, //info
                        itemTable, //iteminfo
                        khTable
                    }
                },
                this.Name,
                new ReportRequest
                {
                    TableCompany = "Company"
                });
        }

        /// <summary>
        /// Sets lookup sources for header combos and grid columns and attaches the header event
        /// handlers; scanned items go to cbBarcode_aaItemSelected, while grid-cell lookups go to
        /// sfBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            cboMaBG.LookupKey = typeof(Lookup.Handlers.LookupBangGiaMua);
            tonKhoNow.Setup(lblTonKho, g, cboKhoNhap);
            cboMaKH.LookupKey = typeof(Lookup.Handlers.LookupDoiTuong);
            cboBuyer.LookupKey = typeof(Lookup.Handlers.LookupDoiTuong);
            cboNVGiaoHang.LookupKey = typeof(Lookup.Handlers.LookupDoiTuong);
            cboMaBP.LookupKey = typeof(Lookup.Handlers.LookupBoPhan);
            cboMaDA.LookupKey = typeof(Lookup.Handlers.LookupDuAn);
            cboMaHopDong.LookupKey = typeof(Lookup.Handlers.LookupHopDong);
            Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            cboKhoNhap.LookupKey = typeof(Lookup.Handlers.LookupKho);
            cboMaTien.LookupKey = typeof(Lookup.Handlers.LookupTyGia);
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                cboTrangThaiCT.LookupKey = typeof(Lookup.Handlers.LookupTrangThaiNK);
            }
            cboLoaiCT.LookupKey = typeof(Lookup.Handlers.LookupLoaiCTNhapKho);
            // The scan quantity starts at 1; cbBarcode_aaItemSelected also resets it to 1 after
            // every scan.
            txtSoLuong.NumValue = 1;
            grbSerial.Visible = true;
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = this.g;
            
            cboBarcode.LookupKey = typeof(Lookup.Handlers.LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;
            // The serial-item combo gets its lookup only when serial tracking is on.
            if (PosThietLap.QLSerial)
            {
                cboHHSerial.LookupKey = typeof(Lookup.Handlers.LookupGridHangHoaMua);
            }

            Lookup.Handlers.LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            Lookup.Handlers.LookupKho.ComboGrid_MaKho(g);
            Lookup.Handlers.LookupGridViTriKho.ComboGrid_ViTriKho(g);
            Lookup.Handlers.LookupCongThuc.ComboGrid_CongThuc(g);
            Lookup.Handlers.LookupGridDauXe.ComboGrid_DauXe(g);
            Lookup.Handlers.LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            // The cost column offers past purchase prices as choices in its cell editor.
            g.RegisterComboEditor(TalriRo.Cols.GiaVon, nameof(EvteRo.Lookup.Handlers.LookupLichSuGiaMuaDonGia));
            
            if (PosThietLap.UpdateGiaFromNhapKho)
            {
                // With price updates from receipts on, TrongLuong gets a sales price history
                // editor.
                g.RegisterComboEditor(TalriRo.Cols.TrongLuong, nameof(EvteRo.Lookup.Handlers.LookupLichSuGiaBan));
            }
            cboKhoNhap.aaItemChanged += cboKhoNhap_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            cboLoaiCT.aaItemChanged += cboLoaiCT_aaItemChanged;
            txtGhiChu.aaKeyDown += txtGhiChu_aaKeyDown;
        }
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
                txtID2.AllowEdit = !entity.IsAutoID;
            }
            // btnTaoPXNPL is set twice; the later call wins, so it is enabled only for a copied or
            // new voucher, and it is visible only when the selected type is "NTP".
            QuickButtonEnabled("btnCreatePXK", IsEnable);
            QuickButtonEnabled("btnTaoPXNPL", IsEnable);
            if (cboLoaiCT != null)
            {
                QuickButtonVisible("btnTaoPXNPL", StringUtils.IsEqual("NTP", cboLoaiCT.SelectedValue));
            }
            QuickButtonEnabled("btnTaoPXNPL", entity.IsCopy || entity.IsNewMode);

        }

        // Validation & Data Processing Methods
        private string CheckDataBeforeSave()
        {
            // Builds one message from all header problems, moves focus to the first problem field,
            // and then checks items, returning at the first item that fails; an empty string means
            // the voucher may be saved.
            string result = "";
            // 0 means no field to focus yet; 1 is the voucher code and 2 the posting date, and the
            // first problem found keeps its value.
            int focusIndex = 0;
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    result += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }

            if (this.txtID2.IsEmpty)
            {
                result = "Chưa nhập mã phiếu.\r\n";
                if (focusIndex == 0) focusIndex = 1;
            }
            string IDMsg = "";
            if (!this.txtID2.IsValidNhapMa(ref IDMsg))
            {
                result += "Mã phiếu " + IDMsg + "\r\n";
                if (focusIndex == 0) focusIndex = 1;
            }
            // dtItem counts rows in every state, so a table holding only deleted rows still passes
            // this check.
            if (dtItem.Rows.Count <= 0)
            {
                result += "Chưa nhập hàng hoá.\r\n";
            }

            if (this.dtpNgayHT.IsEmpty)
            {
                result += "Ngày HT không được để trống.";
                if (focusIndex == 0) focusIndex = 2;
            }
            {
                switch (focusIndex)
                {
                    case 1:
                        txtID2.Focus();
                        break;
                    case 2:
                        dtpNgayHT.Focus();
                        break;
                    case 3:
                        cboKhoNhap.Focus();
                        break;
                }
            }

            // Rows DataUtil.CanAccess rejects are skipped; among the rest, a missing warehouse or
            // a missing unit for a row that has an item code stops the scan.
            foreach (DataRow dr in this.Entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                // check neu lamf viec vs kho , bat buoc chon kho, Mã kho
                if (string.IsNullOrEmpty(dr[FlexCols.MaKho].ToText()))
                {
                    result += CoreCols.GetString(TalriRo.Cols.MaHang, dr) + " Chưa nhập kho hàng.";
                    return result;
                }
                //check dvt
                if (string.IsNullOrEmpty(dr[FlexCols.MaDVT].ToText()) && !string.IsNullOrEmpty(dr[FlexCols.MaHang].ToText()))
                {
                    result += "Chưa chọn đơn vị tính cho mã hàng " + dr[FlexCols.MaHang].ToText();
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes save-time defaults into the header and every accessible item row; it runs before
        /// validation, so a blank item warehouse is usually filled from the header before it is
        /// checked.
        /// </summary>
        private void GetDataForSave()
        {
            Entity.dtInfo.Rows[0][TalriRo.Cols.LoaiNX] = 0;
            Entity.dtInfo.Rows[0][TalriRo.Cols.Huy] = 0;
            Entity.dtInfo.Rows[0][TalriRo.Cols.KhoNhap] = cboKhoNhap.SelectedValue;
            // A blank type is saved as "PNK", and a blank currency takes the system's base
            // currency.
            if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString(TalriRo.Cols.LoaiCT, Entity.dtInfo.Rows[0])))
            {
                Entity.dtInfo.Rows[0][TalriRo.Cols.LoaiCT] = "PNK";
            }
            if (cboMaTien.IsEmpty)
            {
                Entity.dtInfo.Rows[0][TalriRo.Cols.MaTien] = ThamSoHeThong.DongTienNguyenTe;
            }
            // With multi-currency on, the exchange rate is the value name of the selected currency
            // entry; otherwise the rate is always "1".
            Entity.dtInfo.Rows[0][TalriRo.Cols.TyGia] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // When the warehouse column is visible, blank item warehouses take the header
            // warehouse and filled ones stay; when it is hidden, every item gets the header
            // warehouse.
            bool isVisibleKho = g.Cols[TalriRo.Cols.MaKho].Visible;
            int index = 1;
            if (PosThietLap.IsQLLotDate)
            {
                // Shared across rows so FillIdLotIfEmpty can carry lot ids forward from earlier
                // rows of the same voucher.
                var lastLotDic = new Dictionary<string, string>();
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(dr)) continue;
                    dr[TalriRo.Cols.ID1] = strID1;
                    dr[TalriRo.Cols.LoaiNX] = 0;
                    dr[TalriRo.Cols.Huy] = 0;
                    if (isVisibleKho)
                    {
                        if (string.IsNullOrEmpty(dr[TalriRo.Cols.MaKho].ToText()))
                        {
                            dr[TalriRo.Cols.MaKho] = cboKhoNhap.SelectedValue;
                        }
                    }
                    else
                    {
                        dr[TalriRo.Cols.MaKho] = Entity.dtInfo.Rows[0][TalriRo.Cols.KhoNhap];
                    }
                    // Assigns a lot id to a row that has none, using the row's position, the
                    // variant lookup data and the voucher code; its return value is kept in index.
                    index = EvteRo.LotDate.LotDateHelper.FillIdLotIfEmpty(dr, Entity.dtItem.Rows.IndexOf(dr), g.FindComboByColName(TalriRo.Cols.MaBienThe).DataSource, entity.ID2, lastLotDic);
                    // A missing or minimum-value expiry date becomes the voucher date, so a
                    // lot-tracked row always has an expiry date.
                    if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString(TalriRo.Cols.HanDung, dr)) ||
                        TalriRo.CoreCols.GetDateTime(TalriRo.Cols.HanDung, dr) == DateTime.MinValue)
                    {
                        TalriRo.CoreCols.SetValue(TalriRo.Cols.HanDung, dr, dtpNgayLap.Value);
                    }
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.TenHang2, dr, TalriRo.CoreCols.GetString(TalriRo.Cols.TenHang, dr));
                }
            }
            else
            {
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(dr)) continue;
                    // The lot branch writes strID1 into items while this branch writes entity.ID1.
                    dr[TalriRo.Cols.ID1] = entity.ID1;
                    dr[TalriRo.Cols.LoaiNX] = 0;
                    dr[TalriRo.Cols.Huy] = 0;
                    if (isVisibleKho)
                    {
                        if (string.IsNullOrEmpty(dr[TalriRo.Cols.MaKho].ToText()))
                        {
                            dr[TalriRo.Cols.MaKho] = cboKhoNhap.SelectedValue;
                        }
                    }
                    else
                    {
                        dr[TalriRo.Cols.MaKho] = Entity.dtInfo.Rows[0][TalriRo.Cols.KhoNhap];
                    }
                    // Field5 gets the local save time as a 14-digit yyyyMMddHHmmss string, which a
                    // later save overwrites.
                    dr["Field5"] = DateTime.Now.ToString("yyyyMMddHHmmss");
                }
            }
            if (DataUtil.CanAccess(entity.drInfo))
            {
                // Writes the current user's name into Field3 of the grid rows through MassChange.
                g.MassChange("Field3", "User chỉnh sữa: [" + PrineVo.CurrentUser.User + "]", true);
            }
        }

        /// <summary>
        /// Saves header and items together through PosKhos with the executor the base form
        /// provides.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            PosKhos.Save(Entity.dtInfo, Entity.dtItem, db);
        }
        protected override void FormatGrid()
        {
            // The two types keep separate saved grid layouts, so columns arranged for NTP vouchers
            // do not change ordinary ones.
            string name = IsNhapThanhPham ? "S01F_PhieuNhapKho_NTP.g" : "S01F_PhieuNhapKho.g";
            g.Options.GridName = name;
            g.Name = name;
            g.SetFormatGrid(name);
            SydaraNumber.SetFormatThanhTien(txtTongTien);
            SydaraNumber.SetFormatSoLuong(txtTongSL);
        }
        /// <summary>
        /// Shows the grid subtotals of SoLuong and ThanhTien; every method that changes item rows
        /// calls this afterwards.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = g.GetSubTotal(TalriRo.Cols.SoLuong);
            txtTongTien.NumValue = g.GetSubTotal(TalriRo.Cols.ThanhTien);
        }
        #region form-mode
        /// <summary>
        /// Defaults run in order: clear the partner, add any rows passed to a factory method, set
        /// creator and branch from the current user, select the voucher type, then run OnLoadPNK so
        /// the caller sees and can change these values.
        /// </summary>
        protected override void NewMode()
        {
            //set default
            cboMaKH.SelectedValue = "";
            this.InputDataItem(this.dtInput);
            // Cleared right away so a later NewMode on the same form does not add the same rows
            // again.
            this.dtInput = null;
            cboMaNVLap.SelectedValue = PrineVo.CurrentUser.EmpID;
            txtMaCNBP.Text = PrineVo.CurrentUser.MaCNBP;
            if (cboLoaiCT != null)
            {
                cboLoaiCT.SelectedValue = string.IsNullOrEmpty(_loaiCT) ? "PNK" : _loaiCT;
            }
            OnLoadPNK?.Invoke(this);
            SysList.Populate(this);
        }
        /// <summary>
        /// Adds one receipt row per stock-report row, taking quantity from colSoLuong and value
        /// from TienTon; rows without a warehouse take the header warehouse.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput, string colSoLuong = "SLTon")
        {
            if (dtbInput == null) return;

            //fill info
            TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, entity.drInfo, "Tạo từ báo cáo tồn kho");
            List<string> cols = (PrineVo.DataUtil.GetColumns(dtbInput));
            // Here no ID columns are removed, so any ID1 copied from the report row is replaced by
            // strID1 at the end.
            var colItems = cols;
            foreach (DataRow drPXK in dtbInput.Rows)
            {
                DataRow drItem = entity.dtItem.NewRow();
                PrineVo.DataUtil.CopyRow(drPXK, drItem, colItems); //copy
                string DVTValue = PosUIHelper.SetDvt(drPXK, drItem);
                drItem[TalriRo.Cols.DVT] = DVTValue;
                if (!string.IsNullOrEmpty(drPXK[TalriRo.Cols.MaKho].ToText()))
                {
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.MaKho, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, drPXK));
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.TenKho, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.TenKho, drPXK));
                }
                else
                {
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.MaKho, drItem, cboKhoNhap.SelectedValue);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.TenKho, drItem, cboKhoNhap.SelectedName);
                }
                // The report's item code is used as the variant code, so the row links to the
                // variant matching that code.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.MaBienThe, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.MaHang, drPXK));
                double SoLuong = TalriRo.CoreCols.GetDouble(colSoLuong, drPXK);
                double thanhTien = TalriRo.CoreCols.GetDouble(TalriRo.Cols.TienTon, drPXK);
                // Cost is value over quantity, computed before any sign change; a quantity of -10
                // with value -50,000 gives 5,000, the same as for 10 and 50,000.
                double giavon = TalriRo.NumUtils.RoundSoTien(thanhTien / SoLuong);
                // A negative quantity and its stock value are both made positive, so -10 on hand
                // enters as 10.
                if (SoLuong < 0)
                {
                    SoLuong = -1 * SoLuong;
                    thanhTien = -1 * thanhTien;
                }
                TalriRo.CoreCols.SetValue(TalriRo.Cols.SoLuong, drItem, SoLuong);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GiaVon, drItem, giavon);
                // ThanhTien takes the stock value with the same sign change as the quantity, so a
                // stock value of -50,000 becomes 50,000.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ThanhTien, drItem, thanhTien);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, drItem, "Được tạo từ báo cáo tồn");
                TalriRo.CoreCols.SetValue(TalriRo.Cols.LoaiNX, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.STTien, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1, drItem, strID1);

                entity.dtItem.Rows.Add(drItem);
            }
        }
        /// <summary>
        /// Adds the rows kept in dtInput as items with zero cost and zero amount, so prices must be
        /// entered afterwards; warehouses follow the same rule as FromBaoCaoTon.
        /// </summary>
        private void InputDataItem(DataTable dtbInput)
        {
            if (dtbInput == null) return;

            List<string> cols = (PrineVo.DataUtil.GetColumns(dtbInput));
            var colItems = cols;
            foreach (DataRow drPXK in dtbInput.Rows)
            {
                DataRow drItem = entity.dtItem.NewRow();
                PrineVo.DataUtil.CopyRow(drPXK, drItem, colItems); //copy
                string DVTValue = PosUIHelper.SetDvt(drPXK, drItem);
                drItem[TalriRo.Cols.DVT] = DVTValue;
                if (!string.IsNullOrEmpty(drPXK[TalriRo.Cols.MaKho].ToText()))
                {
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.MaKho, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, drPXK));
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.TenKho, drItem, TalriRo.CoreCols.GetString(TalriRo.Cols.TenKho, drPXK));
                }
                else
                {
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.MaKho, drItem, cboKhoNhap.SelectedValue);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.TenKho, drItem, cboKhoNhap.SelectedName);
                }
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GiaVon, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ThanhTien, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, drItem, "Được tạo từ báo cáo tồn");
                TalriRo.CoreCols.SetValue(TalriRo.Cols.LoaiNX, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.STTien, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, drItem, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1, drItem, strID1);

                entity.dtItem.Rows.Add(drItem);
            }
        }
        /// <summary>
        /// If the shown total differs from the grid subtotal, the totals are refreshed and written
        /// back to the stored header so saved totals match the items.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;

            var thanhTien = g.GetSubTotal(TalriRo.Cols.ThanhTien);
            if (txtTongTien.NumValue != thanhTien)
            {
                TinhTongTien();
                // A voucher without ID1 has no stored header row, so nothing is written then.
                if (!string.IsNullOrEmpty(entity.ID1))
                {
                    // Values go in as parameters and only the header with this ID1 is changed.
                    var sql = @"
                        UPDATE S01T_PhieuNXCKho_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sql,
                        "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", SqlDbType.NVarChar, entity.ID1);
                }
            }
        }
        /// <summary>
        /// Opens the code for editing, focuses the partner, then loads the lots that already have
        /// exports so g_BeforeEdit can block them.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = true;
            cboMaKH.Focus();
            DoLockLotDateMaHang();
        }
        #endregion
        #region g-Events
        /// <summary>
        /// New grid rows take the header warehouse and start with zero quantity, cost and amount,
        /// type 0 and this voucher's ID1, so the totals stay numeric.
        /// </summary>
        private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            //check neu nhap lai vao grid, add them kho
            g[g.Row, TalriRo.Cols.MaKho] = cboKhoNhap.SelectedValue;
            g[g.Row, TalriRo.Cols.TenKho] = cboKhoNhap.SelectedName;

            g[e.Row, TalriRo.Cols.ID1] = strID1;
            g[e.Row, TalriRo.Cols.SoLuong] = 0;
            g[e.Row, TalriRo.Cols.GiaVon] = 0;
            g[e.Row, TalriRo.Cols.ThanhTien] = 0;
            g[e.Row, TalriRo.Cols.STTien] = false;
            g[e.Row, TalriRo.Cols.LoaiNX] = 0;
        }
        /// <summary>
        /// After any cell edit, redraw is paused while shared helpers and lot rules run; a quantity
        /// edit also rebinds unit conversions, and the finally block always recalculates the totals
        /// and resumes drawing.
        /// </summary>
        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colName = g.Cols[e.Col].Name;
                // The totals are recalculated here when the helper reports a change, and again in
                // the finally block.
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }
                EvteRo.LotDate.LotDateHelper.AfterEditNhap(g, colName);
                if (TalriRo.Cols.SoLuong.Equals(colName))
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
        #endregion

        private void txtMaHang1_aaKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// With lot tracking on, loads this voucher's lot and variant pairs whose summed export
        /// quantity in the item ledger comes from export rows; the WHERE on b.LoaiNX keeps only
        /// pairs with such rows, so untouched lots stay editable.
        /// </summary>
        private void DoLockLotDateMaHang()
        {
            if (!PosThietLap.IsQLLotDate) return;
            g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            var sql = @"SELECT Code=a.IdLot,Name=a.MaBienThe,STT=sum(b.SLXuat)
FROM  (
SELECT IdLot,MaBienThe  FROM S01T_PhieuNXCKho_ITEM WHERE id1= @ID1
) a LEFT JOIN dbo.S10T_SoHangHoa b ON a.IdLot=b.IdLot AND a.MaBienThe = b.MaHang
where b.LoaiNX = 'Xuat'
GROUP BY a.IdLot,a.MaBienThe";
            // Each result becomes "Code_Name", that is "IdLot_MaBienThe": lot L01 of variant SP1
            // gives "L01_SP1", the same form g_BeforeEdit builds.
            listIdLot = Db.Query<PrineVo.CodeNameItem>(sql, "@ID1", System.Data.SqlDbType.NVarChar, entity.ID1).Select(c => c.Code + "_" + c.Name).ToHashSet();
        }

       
        /// <summary>
        /// Turns one scanned or picked item into a new item row, using the quantity box, the item's
        /// wholesale price as cost and its default or header warehouse, then resets the box and
        /// returns focus to the scanner for the next scan.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                string MaHang = TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr);
                g.Redraw = false;
                // Read before the row is built because the box is reset to 1 once the row is
                // added.
                double sl = this.txtSoLuong.NumValue;
                // A blank, zero or negative quantity box falls back to 1; the row below uses this
                // quantity.
                sl = sl <= 0 ? 1 : sl;
                DataRow drNew = Entity.dtItem.NewRow();
                TalriRo.CoreCols.SetValue(TalriRo.Cols.MaBienThe, drNew, MaHang);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.MaBarCode, drNew, TalriRo.CoreCols.GetString(TalriRo.Cols.MaBarCode, dr));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.TenHang, drNew, TalriRo.CoreCols.GetString(TalriRo.Cols.Name, dr));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.MaHang, drNew, TalriRo.CoreCols.GetString(TalriRo.Cols.MaHang, dr));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.TenHang2, drNew, TalriRo.CoreCols.GetString(TalriRo.Cols.Name, dr));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.TenQuyCach, drNew, TalriRo.CoreCols.GetString(TalriRo.Cols.QuiCach, dr));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, drNew, TalriRo.CoreCols.GetString(TalriRo.Cols.MoTa, dr));
                PosUIHelper.SetDvt(dr, drNew);

                if (PosThietLap.IsQLSizeItem)
                {
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.TenSize, drNew, TalriRo.CoreCols.GetString(TalriRo.Cols.TenSize, dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.TenMau, drNew, TalriRo.CoreCols.GetString(TalriRo.Cols.TenMau, dr));
                }
                double FCostNew = TalriRo.CoreCols.GetDouble(TalriRo.Cols.GiaBanSi, dr);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.GiaVon, drNew, FCostNew);
                // SetMaKho may pick a warehouse for this item; if it leaves none, the header
                // warehouse and its name are used.
                Lookup.Handlers.LookupKho.SetMaKho(drNew, MaHang, cboKhoNhap);
                if (string.IsNullOrEmpty(drNew[TalriRo.Cols.MaKho].ToText()))
                {
                    drNew[TalriRo.Cols.MaKho] = cboKhoNhap.SelectedValue;
                    drNew[TalriRo.Cols.TenKho] = cboKhoNhap.aaValueName;
                }
                // With catch weight, the entered pieces go into SoLuongCW and SoLuong takes them
                // times the conversion factor, so 2 pieces at 2.5 give SoLuongCW = 2 and SoLuong = 5.
                if (PosThietLap.IsQLCatchWeight)
                {
                    double hsqd = TalriRo.CoreCols.GetDouble(TalriRo.Cols.HSQDCW, dr);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.SoLuongCW, drNew, sl);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.HSQDCW, drNew, hsqd);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.SoLuong, drNew, hsqd * sl);
                }
                else
                {
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.SoLuong, drNew, sl);
                }
                TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, drNew, 0);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1, drNew, Entity.ID1);
                // Added straight to the table, so g_AfterAddRow, which only fires for rows added
                // in the grid, does not run for scanned rows.
                Entity.dtItem.Rows.Add(drNew);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            // Focus returns to the scanner's code part so the next scan lands there without a
            // click.
            cboBarcode.Select();
            base.ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }
        /// <summary>
        /// Handles an item chosen in a grid cell: sets cost, units and catch-weight units on the
        /// current row, sets its warehouse, starts editing the quantity, and shows stock of that
        /// item in the item's warehouse, or in the header warehouse when the item has none.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            //set gia theo barcode
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, TalriRo.Cols.GiaVon);
            PosUIHelper.SetDvt(dr, g);
            PosUIHelper.BindDVTCWMua(g, g.Row, dr);
            //set kho
            Lookup.Handlers.LookupKho.SetMaKho(g, g.EditorText, cboKhoNhap);
            PosUIHelper.StartEditAfterItemSelected(g, TalriRo.Cols.SoLuong);
            //ton kho hien tai
            string macode = TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr);
            string maKho = PrineVo.StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, dr)) ? this.cboKhoNhap.SelectedValue?.ToString() : TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, dr);

            lblTonKho.ShowTonKho(macode, maKho);
        }

        /// <summary>
        /// PosKhos works out the materials needed for the current items, and an issue voucher is
        /// opened referencing this voucher's code.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            var dt = PosKhos.TinhXuatNVL(Entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dt).Show();
        }

        /// <summary>
        /// Lot and date rules decide whether the edited value is accepted.
        /// </summary>
        private void g_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            EvteRo.LotDate.LotDateHelper.ValidateLotDateNhap(g, e);
        }

        /// <summary>
        /// Exports to an A5 sheet: the header with date parts, the amount in words from TongTien
        /// and the current posting date, then company, info and items into the template.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dtExport = PrineVo.ExportTableBuilder.WithInfo(entity.dtInfo).WithNgayThangNam(0).WithTienBangChu(0, "TongTien").WithSetValue(TalriRo.Cols.NgayHT, dtpNgayHT.Value).Build();
            var xlsx = new XlsxExporter("S01F_PhieuNhapKho.xlsx", 1);
            xlsx.ExportCompany();
            xlsx.ExportInfo(dtExport);
            xlsx.ExportItems(entity);
            xlsx.Save(XlsxPageSize.A5);
        }

        /// <summary>
        /// Adds picked items through PosKhos using strID1 and the header warehouse, then refreshes
        /// the totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            EvteRo.BanHang.FormSearchMaHang.ShowChonMaHangMua(this, (rows) =>
            {
                PosKhos.ChonMaHang_MuiltilKho(Entity.dtItem, rows, strID1, cboKhoNhap);
                TinhTongTien();
            });
        }
        /// <summary>
        /// Enter in the description field starts editing the first non-fixed cell of the grid,
        /// moving input straight to the items.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed, '\0');
        }
        /// <summary>
        /// Runs the warehouse change on items only when editing and the selection differs from the
        /// stored header warehouse; a cleared combo is ignored while F4 is enabled.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode) return;
            if (cboKhoNhap.IsEmpty && BtnF4Enabled) return;
            if (entity.dtInfo == null || entity.dtInfo.Rows.Count <= 0) return;
            if (CoreCols.Is(CoreCols.GetString(TalriRo.Cols.KhoNhap, entity.dtInfo.Rows[0]), cboKhoNhap.SelectedValue)) return;
            PosKhos.ProcessChangeKho(cboKhoNhap, g, IsNewForm);
        }
        /// <summary>
        /// Picking a partner copies its currency and price list into the header; a blank selection
        /// leaves them unchanged.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode) return;
            var maKHRow = cboMaKH.SelectedRow;
            if (maKHRow == null) return;
            // The partner's currency is always applied; its price list is used when set, otherwise
            // the first list is chosen only when none is selected.
            var maBG = TalriRo.Fields.ToText(maKHRow[TalriRo.Cols.MaBG]);
            cboMaTien.SelectedValue = TalriRo.Fields.ToText(maKHRow[TalriRo.Cols.MaTien]);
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
        /// Hands the grid table and current price list to PosVoChai with redraw paused, so the grid
        /// repaints once at the end.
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
        #region serial
        /// <summary>
        /// Needs an item chosen in cboHHSerial; its row is handled like a grid-cell selection, then
        /// the serial box is cleared and focused for the next serial.
        /// </summary>
        private void filterSerial()
        {
            if (this.cboHHSerial.IsEmpty || this.cboHHSerial.SelectedValue == null || cboHHSerial.SelectedRow == null)
            {
                PrineVo.Views.Msg.Info("Chưa chọn hàng hóa để quét serial! .");
                return;
            }
            var dr = cboHHSerial.SelectedRow;
            sfBarcode_aaItemSelected(dr);
            this.txtSerial.Text = "";
            this.txtSerial.Focus();
        }

        private void txtSerial_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            filterSerial();
        }

        private void cboBarcode_aaItemChanged(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Suggests storage locations for the current row's item in its warehouse and, on
        /// selection, writes the location into that row; nothing opens when the procedure returns
        /// no rows.
        /// </summary>
        private void btnDeXuatViTri_Click(object sender, EventArgs e)
        {
            string MaHang = TalriRo.CoreCols.GetString(TalriRo.Cols.MaHang, g);
            string MaKho = TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, g);
            var dt = PrineVo.Db.FetchTable(SqlDef.S01S_DeXuatViTriKho,
                "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DateTime.Now),
                "@MaKho", SqlDbType.NVarChar, MaKho,
                "@MaHang", SqlDbType.NVarChar, MaHang,
                "@chkShowMauSize", SqlDbType.Bit, false,
                "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                "@chkShowViTriKho", SqlDbType.Bit, true,
                "@chkNhomKho", SqlDbType.Bit, true,
                "@type", SqlDbType.SmallInt, 0,
                "@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            if (!(dt.Rows.Count > 0))
            {
                PrineVo.Views.Msg.Warning("Hệ thống không có vi trí kho nào.");
                return;
            }
            var formSearch = new PrineVo.FormSearch();
            formSearch.aaItemSelected += sfVitrikho_aaItemSelected;
            formSearch.WithGrid("formsearch_dexuatvitrikho.g").WithTable(dt).WithFilter();
            TalriRo.MainUI.ShowDialog(formSearch);
        }

        /// <summary>
        /// Same procedure as the location suggestion, but with no warehouse filter, the list of all
        /// item codes in the grid and locations hidden, so it suggests warehouses.
        /// </summary>
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            var MaHang = g.colList(TalriRo.Cols.MaHang);
            var dt = PrineVo.Db.FetchTable(SqlDef.S01S_DeXuatViTriKho,
                "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DateTime.Now),
                "@MaKho", SqlDbType.NVarChar, "",
                "@MaHang", SqlDbType.NVarChar, MaHang,
                "@chkShowMauSize", SqlDbType.Bit, false,
                "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                "@chkShowViTriKho", SqlDbType.Bit, false,
                "@chkNhomKho", SqlDbType.Bit, true,
                "@type", SqlDbType.SmallInt, 0,
                "@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            if (!(dt.Rows.Count > 0))
            {
                PrineVo.Views.Msg.Warning("Hệ thống không có vi trí kho nào.");
                return;
            }
            var formSearch = new PrineVo.FormSearch();
            formSearch.aaItemSelected += sfkho_aaItemSelected;
            formSearch.WithGrid("formsearch_dexuatkho.g").WithTable(dt).WithFilter();
            TalriRo.MainUI.ShowDialog(formSearch);
        }
        /// <summary>
        /// Writes the chosen warehouse code into the current grid row; a blank code leaves the row
        /// unchanged.
        /// </summary>
        private void sfkho_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null)
            {
                PrineVo.Views.Msg.Info("Không tìm thấy kho phù hợp");
                return;
            }
            try
            {
                g.Redraw = false;
                string code = TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr);
                if (!string.IsNullOrEmpty(code))
                {
                    g.SetValue(g.Row, TalriRo.Cols.MaKho, TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr));
                }
            }
            finally
            {
                g.Redraw = true;
            }
        }
        /// <summary>
        /// Writes the chosen location code into the current grid row's ViTriKho; a blank code
        /// changes nothing.
        /// </summary>
        private void sfVitrikho_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null)
            {
                PrineVo.Views.Msg.Info("Không tìm thấy vị trí phù hợp");
                return;
            }
            try
            {
                g.Redraw = false;
                string code = TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr);
                if (!string.IsNullOrEmpty(code))
                {
                    g.SetValue(g.Row, TalriRo.Cols.ViTriKho, TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr));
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
        /// Passes the whole grid table to PosKhos to build a dispatch voucher whose note names this
        /// receipt's code.
        /// </summary>
        private void btnCreatePXK_Click(object sender, EventArgs e)
        {
            var dt = g.Table;
            PosKhos.Create_PXK(dt, VCTypes.PhieuNhapKho, "Tạo từ phiếu nhập kho "+entity.ID2);
        }

        /// <summary>
        /// With lot tracking on, a row whose "IdLot_MaBienThe" key is in listIdLot is locked: the
        /// edit is cancelled, the row is marked not editable and a warning names the item and lot.
        /// </summary>
        private void g_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (PosThietLap.IsQLLotDate && listIdLot.Count > 0)
            {
                var mahang = TalriRo.CoreCols.GetString(Cols.MaBienThe, this.g, e.Row);
                var lot = TalriRo.CoreCols.GetString(Cols.IdLot, this.g, e.Row);
                if (listIdLot.Contains(lot + "_" + mahang))
                {
                    g.SetStyleRow(g.Rows[e.Row].Index, 0, "", "");
                    e.Cancel = true;
                    g.Rows[e.Row].AllowEditing = false;
                    PrineVo.Views.Msg.Warning($"Mã [{mahang}] số lot [{lot} đã phát sinh xuất kho, không được sửa");
                }
            }
        }

        /// <summary>
        /// Only a new voucher changes its numbering when the type changes: "PNK" or blank uses the
        /// standard counter, any other type its own, and LoadIDs then fetches new IDs from the
        /// chosen counter.
        /// </summary>
        private void cboLoaiCT_aaItemChanged(object sender, EventArgs e)
        {
            if (IsNewForm && Counter != null)
            {
                if (PrineVo.StringUtils.IsNullOrEmpty(cboLoaiCT.SelectedValue) || cboLoaiCT.SelectedValue == "PNK")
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
        #endregion
    }
}
