/*
 * Runs a stock-receipt voucher form built from a header row (entity.drInfo, entity.dtInfo) and an
 * item table (entity.dtItem) shown in grid g. Item rows come from several sources: a table passed
 * to a factory, FromPXK, PTP_LSX, FromBaoCaoTon, barcode scans through scanBox, or multi-select.
 * Most of these paths reset the row keys and set LoaiNX, Huy and ID1. The base SydaraChungTu
 * drives the lifecycle: NewMode consumes dtInput; BeforeSave fills the save data, validates it and
 * decides ghiSoOnSave; Save writes the rows and posts through GhiSo; AfterSave runs optional
 * background updates. The document type, PNK or NTP, is chosen in the constructor or through
 * cboLoaiCT and selects the Counter that numbers the voucher.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.BanHang;
using EvteRo.BanHang.BanLeV2;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using PrineVo.Core.DataFuncs;
using System.Collections.Generic;
using System.Linq;
using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using FastReport.Barcode.Code128;
namespace EvteRo.Pos_Kho
{
    public partial class S01F_PhieuNhapKho : SydaraChungTu
    {
        /// <summary>
        /// Rows handed in before the form loads. NewMode adds them to the items through
        /// InputDataItem and then sets this to null, so they are added only once.
        /// </summary>
        private DataTable dtInput;
        /// <summary>
        /// Called at the end of NewMode, after the default header values are set, so a caller can
        /// overwrite those values.
        /// </summary>
        public Action<S01F_PhieuNhapKho> OnLoadPNK; //bind cái phiếu xuất từ XNK sang khi tạo phiếu nhập kho
        /// <summary>
        /// Set in GetDataForSave from the MaBienThe combo's data source when lot tracking is on,
        /// and read by FillLotForSave. It is only current because BeforeSave runs before Save.
        /// </summary>
        private DataTable saveDtHangHoa;

        /// <summary>
        /// Creates a new NTP voucher. The table is copied, so later changes the caller makes to dt
        /// do not reach the rows that NewMode adds.
        /// </summary>
        public static S01F_PhieuNhapKho NhapThanhPham(DataTable dt)
        {
            return new S01F_PhieuNhapKho("", "NTP") { dtInput = dt.Copy() };
        }




        /// <summary>
        /// Opens voucher ID1 as NTP. The copy flag goes to NhapKhoEntity unchanged.
        /// </summary>
        public static S01F_PhieuNhapKho NhapThanhPham(string ID1, bool copy = false)
        {
            return new S01F_PhieuNhapKho(ID1, "NTP", copy);
        }

        /// <summary>
        /// Creates a new PNK voucher whose items are taken from a copy of dt.
        /// </summary>
        public static S01F_PhieuNhapKho NhapKho(DataTable dt)
        {
            return new S01F_PhieuNhapKho("", "PNK") { dtInput = dt.Copy() };
        }

        /// <summary>
        /// Opens voucher ID1 as PNK. The copy flag goes to NhapKhoEntity unchanged.
        /// </summary>
        public static S01F_PhieuNhapKho NhapKho(string ID1 = "", bool copy = false)
        {
            return new S01F_PhieuNhapKho(ID1, "PNK", copy);
        }
        /// <summary>
        /// Chains to the main constructor with an empty ID1, type PNK and no copy.
        /// </summary>
        public S01F_PhieuNhapKho() : this("")
        {

        }

        /// <summary>
        /// Set in BeforeSave and read in Save. true posts with GhiSo flag 0 and false posts with
        /// flag 1.
        /// </summary>
        private bool ghiSoOnSave = true;


        /// <summary>
        /// Requested document type. NewMode preselects it in cboLoaiCT, and an empty value falls
        /// back to PNK.
        /// </summary>
        private string _loaiCT = "PNK";
        /// <summary>
        /// Used by g_AfterEdit to bind the converted unit after SoLuong is edited.
        /// </summary>
        private MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        /// <summary>
        /// dtInput may be null, in which case no input rows are kept. Otherwise a copy is stored
        /// for NewMode.
        /// </summary>
        public S01F_PhieuNhapKho(string ID1, DataTable dtInput, string LoaiCT, bool IsNewForm = true) : this(ID1, LoaiCT, false) { if (dtInput != null) this.dtInput = dtInput.Copy(); }
        public S01F_PhieuNhapKho(string ID1 = "", string LoaiCT = "PNK", bool copy = false)
        {
            // Must run first, because g and the combos used below are created here.
            InitializeComponent();

            // Grid handlers are attached once, for the whole life of the form.
            g.BeforeEdit += g_BeforeEdit;
            g.AfterEdit += g_AfterEdit;
            g.ValidateEdit += g_ValidateEdit;
            g.AfterAddRow += g_AfterAddRow;
            g.Click += g_Click;

            //Đổi entity
            entity = new NhapKhoEntity(ID1, copy);
            // Starts as the requested type. A non-empty LoaiCT stored in the header overrides it;
            // otherwise the requested type is written into the header. For example, NhapKho(id) on
            // a stored NTP voucher ends with loaictDefault "NTP".
            var loaictDefault = LoaiCT;

            this._loaiCT = LoaiCT;
            if (entity.drInfo != null && entity.drInfo.Table.Columns.Contains(Cols.LoaiCT))
            {
                if (entity.drInfo[Cols.LoaiCT] != DBNull.Value
                        && !string.IsNullOrEmpty(entity.drInfo[Cols.LoaiCT].ToString()))
                    loaictDefault = entity.drInfo[Cols.LoaiCT].ToString();
                else
                    entity.drInfo[Cols.LoaiCT] = loaictDefault;
            }

            // Drives the choice of grid layout in FormatGrid.
            IsNhapThanhPham = "NTP".IsEqual(loaictDefault);

            // An empty type or PNK uses the PhieuNhapKho counter. Any other type, such as NTP,
            // asks getcounter using the type as both arguments.
            if (string.IsNullOrEmpty(loaictDefault) || loaictDefault == "PNK")
                Counter = ModCounter.PhieuNhapKho;
            else
                Counter = ModCounter.getcounter(loaictDefault, loaictDefault);

        }

        public bool IsNhapThanhPham { get; set; } = false;
        /// <summary>
        /// Adds this form's buttons after the base ones. Three of them appear only when their
        /// setting is on.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();
            list.Add(ButtonEvent.WithClick("btnCreatePXK", "Tạo phiếu xuất kho", btnCreatePXK_Click));
            // Both warehouse-search buttons are added only when warehouse positions are managed.
            if (PosThietLap.QLViTriKho)
            {
                list.Add(ButtonEvent.WithClick("btnDeXuatKho",@"D.sách kho hàng",btnDeXuatKho_Click));
                list.Add(ButtonEvent.WithClick("btnDeXuatVitri", @"D.sách vị trí kho", btnDeXuatViTri_Click));
            }

            // Always added. SetEnableControl later decides whether it is visible and enabled.
            list.Add(ButtonEvent.WithClick("btnTaoPXNPL", "Tạo phiếu xuất NVL", btnTaoPXNPL_Click));

            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
                list.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));

            if (PosThietLap.IsQLVoBia)
                list.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", btnTaoMaVo_Click));
            return list;
        }


        #region PHIEU XUAT KHO

        /// <summary>
        /// Đưa phiếu xuất kho về phiếu nhập kho
        /// </summary>
        /// <param name="dtbInput"></param>
        public void FromPXK(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "Tạo từ phiếu xuất kho")
        {
            // A null table leaves both the header and the items untouched.
            if (dtbInput == null)
                return;
            // Input InfoPXB
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, GhiChu);

            //End Input InfoPXB

            //Input Item
            var cols = DataUtil.GetColumns(dtbInput);
            // The key columns are left out of the copy, so the new row keeps its own keys. The
            // source keys are stored below as references.
            cols.Remove(Cols.Id);
            cols.Remove(Cols.Id1);
            cols.Remove(Cols.Id2);

            foreach (DataRow r in dtbInput.Rows)
            {
                string ID1El = CoreCols.GetString(Cols.Id1, r);
                string ID2El = CoreCols.GetString(Cols.Id2, r);
                int ID = CoreCols.GetInt(Cols.Id, r);
                // Each source row becomes one new item row, so a source with 3 rows adds 3 items
                // and 3 IDRefs entries.
                DataRow r1 = entity.dtItem.NewRow();

                DataUtil.CopyRow(r, r1, cols);
                string DVTBanLe = PosUIHelper.SetDvt(r, r1, Cols.DVT);
                // Cost is taken from the source unit price. TienHang and ThanhTien are unit price
                // × quantity, so 25,000 × 4 gives 100,000.
                CoreCols.SetValue(Cols.GiaVon, r1, CoreCols.GetDouble(Cols.DonGia, r));
                double ThangTien = CoreCols.GetDouble(Cols.DonGia, r) * CoreCols.GetDouble(Cols.SoLuong, r);
                CoreCols.SetValue(Cols.TienHang, r1, ThangTien);
                CoreCols.SetValue(Cols.ThanhTien, r1, ThangTien);
                // MaKhoN records the source warehouse. TrongLuong receives the source quantity as
                // text.
                CoreCols.SetValue(Cols.MaKhoN, r1, CoreCols.GetString(Cols.MaKho, r));
                CoreCols.SetValue(Cols.TrongLuong, r1, CoreCols.GetString(Cols.SoLuong, r));

                //Ghi chú lại ngữ cảnh của HỢP ĐỒNG: Vì loại 12 có thể từ phiếu xuất kho hoặc
                CoreCols.SetValue(Cols.ID1Ref, r1, ID1El);
                // ID1Ref and ID2Ref point at the source document, and IDItemReft at the source
                // line's Id.
                CoreCols.SetValue(Cols.ID2Ref, r1, ID2El);
                CoreCols.SetValue(Cols.IDItemReft, r1, ID);


                CoreCols.SetValue(Cols.GhiChu, r1, ID2El); //Ghi chú luôn lại mã của phiếu xuất kho đi
                // These are the same zero values GetDataForSave writes on every save.
                CoreCols.SetValue(Cols.LoaiNX, r1, 0);
                CoreCols.SetValue(Cols.STTien, r1, 0);
                CoreCols.SetValue(Cols.Huy, r1, 0);

                //Lưu các thông tin xuống để sử dụng trao chức năng chọn chứng từ kế tiếp phục vụ:
                // Biên bản giao hàng, thanh toán, sổ công nợ ...
                // KHI MỞ FORM, LOAD CÁC THÔNG TIN XUỐNG
                CoreCols.SetValue(ValColumns.Field1, r1, CoreCols.GetString(Cols.ID1Ref, r));
                // Field1, Field2 and KhoiLuong take the source row's own reference columns, one
                // level further back than ID1Ref and ID2Ref.
                CoreCols.SetValue(ValColumns.Field2, r1, CoreCols.GetString(Cols.ID2Ref, r));
                CoreCols.SetValue("KhoiLuong", r1, CoreCols.GetString(Cols.IDItemReft, r));

                // Links the row to this voucher through strID1.
                CoreCols.SetValue(Cols.ID1, r1, this.strID1);
                entity.dtItem.Rows.Add(r1);
                // Adds one reference per row, even when several rows share the same source ID1.
                entity.IDRefs.Add(new IDRefItem() { FromID1 = ID1El, FromID2 = ID2El, FromLoai = VcTypeReft, GhiChu = "" });
            }
        }


        #endregion

        #region PHIEU LỆNH SẢN XUẤT XX
        /// <summary>
        /// Làm việc trên nghiệp vụ NTP
        /// Tạo phiếu nhập thành phẩm từ lệnh sản xuất
        /// </summary>
        /// <param name="dtbInput"></param>
        public void PTP_LSX(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "Tạo từ lệnh sản xuất")
        {
            // The form name changes even when dtbInput is null.
            Name = "Nhập thành phẩm";
            if (dtbInput == null)
                return;
            // Header values come from the first row, so dtbInput must have at least one row.
            var drc = dtbInput.Rows[0];
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, GhiChu);
            //Phiếu lệnh sản xuất thông tin
            CoreCols.SetValue(Cols.NgayGiao, entity.drInfo, CoreCols.GetDateTime(Cols.NgayGiao, drc));
            // The header's NgayXuatKho takes the source's NgayXuatXuong date.
            CoreCols.SetValue(Cols.NgayXuatKho, entity.drInfo, CoreCols.GetDateTime(Cols.NgayXuatXuong, drc));
            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString(Cols.Id1, drc));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, CoreCols.GetString(Cols.Id2, drc));
            // Field1 to Field5 on the header keep the production order's upstream references, its
            // produced quantity and its process.
            CoreCols.SetValue(ValColumns.Field1, entity.drInfo, CoreCols.GetString(Cols.ID1Ref, drc));
            CoreCols.SetValue(ValColumns.Field2, entity.drInfo, CoreCols.GetString(Cols.ID2Ref, drc));
            CoreCols.SetValue(ValColumns.Field3, entity.drInfo, CoreCols.GetString(Cols.IDItemReft, drc));
            CoreCols.SetValue(ValColumns.Field4, entity.drInfo, CoreCols.GetString(Cols.SoLuongDaSX, drc));
            CoreCols.SetValue(ValColumns.Field5, entity.drInfo, CoreCols.GetString(Cols.QuyTrinhSX, drc));
            // Forces the header type to NTP, whatever was selected before.
            CoreCols.SetValue(Cols.LoaiCT, entity.drInfo, "NTP");
            // The receiving warehouse is copied from the first source row.
            CoreCols.SetValue(Cols.KhoNhap, entity.drInfo, CoreCols.GetString(Cols.KhoNhap, drc));
            var cols = DataUtil.GetColumns(dtbInput);
            cols.Remove(Cols.Id);
            cols.Remove(Cols.Id1);
            cols.Remove(Cols.Id2);




            foreach (DataRow r in dtbInput.Rows)
            {
                string ID1El = CoreCols.GetString(Cols.Id1, r);
                string ID2El = CoreCols.GetString(Cols.Id2, r);
                // Read as text here and, unlike in FromPXK, not written to IDItemReft.
                string ID = CoreCols.GetString(Cols.Id, r);
                DataRow r1 = entity.dtItem.NewRow();

                DataUtil.CopyRow(r, r1, cols);
                string DVTBanLe = PosUIHelper.SetDvt(r, r1, Cols.DVT);

                CoreCols.SetValue(Cols.MaKhoN, r1, CoreCols.GetString(Cols.MaKho, r));
                // TrongLuong gets the source quantity as an integer, with 0 as the default.
                CoreCols.SetValue(Cols.TrongLuong, r1, CoreCols.GetInt(Cols.SoLuong, r, 0));
                //Ghi chú lại ngữ cảnh của HỢP ĐỒNG: Vì loại 12 có thể từ phiếu xuất kho hoặc
                CoreCols.SetValue(Cols.ID1Ref, r1, ID1El);
                CoreCols.SetValue(Cols.ID2Ref, r1, ID2El);
                CoreCols.SetValue(Cols.GhiChu, r1, ID2El); //Ghi chú luôn lại mã của phiếu xuất kho đi
                CoreCols.SetValue(Cols.LoaiNX, r1, 0);
                CoreCols.SetValue(Cols.STTien, r1, 0);
                CoreCols.SetValue(Cols.Huy, r1, 0);

                //Lưu các thông tin xuống để sử dụng trao chức năng chọn chứng từ kế tiếp phục vụ:
                // Biên bản giao hàng, thanh toán, sổ công nợ ...
                // KHI MỞ FORM, LOAD CÁC THÔNG TIN XUỐNG
                CoreCols.SetValue(ValColumns.Field1, r1, CoreCols.GetString(Cols.ID1Ref, r));
                CoreCols.SetValue(ValColumns.Field2, r1, CoreCols.GetString(Cols.ID2Ref, r));
                CoreCols.SetValue("KhoiLuong", r1, CoreCols.GetString(Cols.IDItemReft, r));

                CoreCols.SetValue(Cols.ID1, r1, this.strID1);
                entity.dtItem.Rows.Add(r1);
                // One reference per row, with an empty GhiChu.
                entity.IDRefs.Add(new IDRefItem() { FromID1 = ID1El, FromID2 = ID2El, FromLoai = VcTypeReft, GhiChu = "" });
            }

        }
        #endregion


        /// <summary>
        /// Editing is refused when the book is closed, or when GetIDRefOfPNK finds a source
        /// transfer or code-change document. The warning names that document.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;

            string ref1 = PosKhos.GetIDRefOfPNK(strID1);
            if (!string.IsNullOrEmpty(ref1))
            {
                Msg.Warning("Phiếu nhập kho từ phiếu chuyển kho/chuyển mã, không được phép sửa.\r\nChứng từ: " + ref1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// GetDataForSave runs first so that the rows already carry the warehouse, ID1 and flags
        /// when they are validated. Each failed check returns false and stops the save.
        /// </summary>
        protected override bool BeforeSave()
        {
            // KIỂM TRA THÔNG TIN TRƯỚC KHI LƯU 
            GetDataForSave();
            base.BeforeSave();
            // The closed-book check is only made here for new vouchers. For existing ones it is
            // done in PreEdit.
            if (IsNewForm && entity.CheckKhoaSo()) return false;

            // A non-empty message means validation failed. The full text is shown, and
            // CheckDataBeforeSave has already focused a control.
            string message = CheckDataBeforeSave();
            if (!String.IsNullOrEmpty(message))
            {
                Msg.Warning(message);
                return false;
            }

            if (!base.BeforeSave()) return false;
            // Example: with status tracking off this is true, so GhiSo gets 0. With tracking on
            // and a chosen status whose GhiSo is false, it is false, so GhiSo gets 1.
            ghiSoOnSave = !PosThietLap.IV_QuanLyTinhTrang_NK || cboTrangThaiCT.IsEmpty || cboTrangThaiCT.SelectedRow == null
                || CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false);
            return true;
        }

        /// <summary>
        /// Both optional updates run through Utils.Run after the base AfterSave. The catch-weight
        /// update receives the grid's MaBienThe list.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            if (PosThietLap.UpdateHSQDCW && PosThietLap.IsQLCatchWeight)
                Utils.Run(() => { DanhMucs.UpdateHSQDCW(g.colList(Cols.MaBienThe), Convert.ToDateTime(DateTime.Now), VCTypes.PhieuNhapKho, 0); });

            //CẬP NHẬT GIÁ BÁN SAU KHI LƯU
            if (PosThietLap.UpdateGiaFromNhapKho) Utils.Run(() =>
            {
                // Sends the voucher ID1, type 0, the NgayLap date as SQL text and the PhieuNhapKho
                // type.
                Db.ProcNonQuery("S00S_UpdateGia_FromNhapKho", "@ID1", SqlDbType.NVarChar, entity.ID1, "@type", SqlDbType.SmallInt, 0,
                                                              "@NgayCT", SqlDbType.NVarChar, dtpNgayLap.SqlValue, "@Loaict", SqlDbType.NVarChar, VCTypes.PhieuNhapKho);
            });
        }

        #region 1 SỰ KİỆN CÁC NÚT SAU THANH TOÁN VÀ THANH
        /// <summary>
        /// Deleting is blocked when the book is closed. DoClose is passed to DeletePNK, and the
        /// totals are recalculated afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;
            PosKhos.DeletePNK(strID1, txtID2.Text, DoClose);
            TinhTongTien();
        }

        /// <summary>
        /// Builds a three-table set for the report: Info with an added TenKH column, Item, and
        /// InfoKH. InfoKH stays an empty table when no partner is selected.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dtbInfo = entity.dtInfo.Copy();
            DataTable dtbInfoKH = new DataTable();
            DataUtil.AddColumn(dtbInfo, "TenKH", null);
            // The partner's details and name are filled in only when a partner code is selected.
            if (!string.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                dtbInfoKH = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue.ToString());
                dtbInfo.Rows[0]["TenKH"] = cboMaKH.SelectedName;
            }

            DataTable dtbItem = entity.dtItem.Copy();
            dtbInfo.TableName = "Info";
            dtbItem.TableName = "Item";
            dtbInfoKH.TableName = "InfoKH";
            var set = new DataSet { Tables = { dtbInfo, dtbItem, dtbInfoKH } };

            // Company data is requested through the TableCompany name "Company".
            ShowReportWithMeta(this, set, Name, reportMeta: new ReportRequest { TableCompany = "Company" });
        }
        #endregion



        #region Sự kiện trong Các Method Overloads
        /// <summary>
        /// Sets the lookups, grid editors and scan box, then attaches the combo and key handlers
        /// last.
        /// </summary>
        protected override void Setupform()
        {

            cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            // The grid's row binder and the stock label both follow cboKhoNhap, and the binder
            // fills prices into GiaVon.
            g.RowBinder = new HangHoaMuaRowBinder(g, cboKhoNhap, Cols.GiaVon);
            lblTonKho.Bind(g, cboKhoNhap);
            //Lookup khách hàng -
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboBuyer.LookupKey = typeof(LookupDoiTuong);
            cboNVGiaoHang.LookupKey = typeof(LookupDoiTuong);
            //Lookup bộ phận
            cboMaBP.LookupKey = typeof(LookupBoPhan);

            //Lookup dự án
            cboMaDA.LookupKey = typeof(LookupDuAn);

            //Lookup hợp đồng
            cboMaHopDong.LookupKey = typeof(LookupHopDong);

            //Lookup mã nhân viên bán hàng
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);

            //Lookup mã kho hàng
            cboKhoNhap.LookupKey = typeof(LookupKho);

            //Lookup tiền tệ
            cboMaTien.LookupKey = typeof(LookupTyGia);

            // The status lookup is attached only when status tracking for receipts is on.
            // CheckDataBeforeSave and BeforeSave use the same setting.
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiNK);
            }
            cboLoaiCT.LookupKey = typeof(LookupLoaiCTNhapKho);


            // The scan group is always shown, and SetupScanBox connects the scanner to the price
            // list and the warehouse.
            grbSerial.Visible = true;
            scanBox.Visible = true;
            SetupScanBox();

            // The serial item combo gets its lookup only when serials are managed.
            if (PosThietLap.QLSerial)
            {
                cboHHSerial.LookupKey = typeof(LookupGridHangHoaMua);
            }

            //Lookup mã hàng hóa đầu ra
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);

            //Lookup kho hàng
            LookupKho.ComboGrid_MaKho(g);
            // Grid editors for warehouse position, formula and vehicle head columns.
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupGridDauXe.ComboGrid_DauXe(g);

            //Lookup DVT theo bản quy đổi
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            // Tham Chiếu Lịch Sử
            g.RegisterComboEditor(Cols.GiaVon, nameof(LookupLichSuGiaMuaDonGia));
            // The TrongLuong column shows sale-price history only when saving also updates sale
            // prices.
            if (PosThietLap.UpdateGiaFromNhapKho)
                g.RegisterComboEditor(Cols.TrongLuong, nameof(LookupLichSuGiaBan));

            // Handlers are attached after the lookups are set.
            cboKhoNhap.aaItemChanged += cboKhoNhap_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            cboLoaiCT.aaItemChanged += cboLoaiCT_aaItemChanged;
            txtGhiChu.aaKeyDown += txtGhiChu_aaKeyDown;

        }
        /// <summary>
        /// Returns the four panels that match the FieldTLeft, FieldTRight, FieldBLeft and
        /// FieldBRight attributes on the designer properties.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            var ps = new List<FieldCategory>()
            {
                FieldCategory.TopLeft ,
                FieldCategory.TopRight ,
                FieldCategory.BottomLeft ,
                FieldCategory.BottomRight ,
            };
            return ps;
        }

        /// <summary>
        /// Each control is checked for null before use. cboMaNVLap stays enabled and the total
        /// fields stay read-only in every mode. txtID2 is editable only when the entity does not
        /// number itself.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (scanBox != null) scanBox.ReadOnly = !IsEnable;
            if (cboMaNVLap != null) cboMaNVLap.Enabled = true;
            if (txtTongTien != null) txtTongTien.AllowEdit = false;
            if (txtTongSL != null) txtTongSL.AllowEdit = false;
            if (txtID2 != null) txtID2.AllowEdit = !entity.IsAutoID;

            QuickButtonEnabled("btnCreatePXK", IsEnable);
            QuickButtonEnabled("btnTaoPXNPL", IsEnable);
            // The raw-material button is visible only while the selected type is NTP.
            if (cboLoaiCT != null)
                QuickButtonVisible("btnTaoPXNPL", "NTP".IsEqual(cboLoaiCT.SelectedValue));
            // This call runs last, so the button ends up enabled only for a copy or a new voucher,
            // whatever IsEnable is.
            QuickButtonEnabled("btnTaoPXNPL", this.entity.IsCopy || this.entity.IsNewMode);

        }
        #endregion

        #region Private Methods     

        /// <summary>
        /// Collects messages into one string and sets exit to choose the control to focus. exit
        /// changes only while it is 0, so the ID problem wins: a missing ID together with an empty
        /// NgayHT focuses txtID2.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var message = "";
            int exit = 0;

            // With status tracking on, a status must be selected and must have a row.
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if (cboTrangThaiCT.SelectedValue.IsNullOrEmpty() || cboTrangThaiCT.SelectedRow == null)
                    message += "Bạn phải chọn trạng thái chứng từ.\r\n";
            }




            //Kiểm tra Mã phiếu
            if (txtID2.IsMissingID2)
            {
                message = "Chưa nhập mã phiếu.\r\n";
                exit = 1;
            }
            string msg = "";
            // IsValidNhapMa fills msg with the reason. The ID is checked even when it is already
            // known to be missing.
            if (!txtID2.IsValidNhapMa(ref msg))
            {
                message += "Mã phiếu " + msg + "\r\n";
                if (exit == 0) exit = 1;
            }

            //Kiểm tra chi tiết hàng hóa
            if (base.dtItem.Rows.Count <= 0)
                message += "Chưa nhập hàng hoá.\r\n";

            //Check ngày hạch toán
            if (dtpNgayHT.IsEmpty)
            {
                message = message + @"Ngày HT không được để trống.";
                if (exit == 0) exit = 2;
            }

            // 1 focuses the voucher ID, 2 the posting date and 3 the warehouse.
            switch (exit)
            {
                case 1:
                    txtID2.Focus();
                    break;   //Focus vào mã phiếu
                case 2:
                    dtpNgayHT.Focus();
                    break;   //Focus vào ngày hạch toán
                case 3:
                    cboKhoNhap.Focus();
                    break;   //Focus vào kho hàng
            }

            //Kiểm tra Kho hàng & đơn vị tính
            foreach (DataRow ri in entity.dtItem.Rows)
            {
                // Rows that CanAccess rejects are skipped. The first accessible row without a
                // warehouse, or with a MaHang but no MaDVT, ends the check and returns at once.
                if (!ri.CanAccess()) continue;
                if (Fields.ToText(ri[Cols.MaKho], "").IsNullOrEmpty())
                {
                    message += CoreCols.GetString(Cols.MaHang, ri) + " Chưa nhập kho hàng.";
                    return message;
                }
                // A missing unit counts only when the row has an item code, so rows without a code
                // pass.
                if (Fields.ToText(ri["MaDVT"], "").IsNullOrEmpty()
                    && !Fields.ToText(ri[Cols.MaHang], "").IsNullOrEmpty()
                   )
                {
                    message += "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(ri[Cols.MaHang], "");
                    return message;
                }
            }
            return message;
        }


        /// <summary>
        /// Header LoaiNX and Huy are forced to 0 and KhoNhap is taken from the combo. Each
        /// accessible row is then given its voucher link, flags and warehouse.
        /// </summary>
        private void GetDataForSave()
        {
            // Update master data
            entity.dtInfo.Rows[0][Cols.LoaiNX] = 0;
            entity.dtInfo.Rows[0][Cols.Huy] = 0;
            entity.dtInfo.Rows[0][Cols.KhoNhap] = cboKhoNhap.SelectedValue;

            // When the MaKho column is visible, each row keeps its own warehouse and only blanks
            // take the combo value. When it is hidden, every row is forced to the header
            // warehouse.
            var hasMaKhoCol = g.Cols[Cols.MaKho].Visible;
            // With lot tracking, the MaBienThe combo table is kept for FillLotForSave.
            if (PosThietLap.IsQLLotDate)
            {
                saveDtHangHoa = g.FindComboByColName(Cols.MaBienThe)?.DataSource as DataTable;
                foreach (DataRow r in entity.dtItem.Rows)
                {
                    if (!r.CanAccess()) continue;
                    r[Cols.ID1] = this.strID1;
                    r[Cols.LoaiNX] = 0;
                    r[Cols.Huy] = 0;

                    if (hasMaKhoCol)
                    {
                        if (Fields.ToText(r[Cols.MaKho], "").IsNullOrEmpty())
                            r[Cols.MaKho] = cboKhoNhap.SelectedValue;
                    }
                    else
                    {
                        r[Cols.MaKho] = entity.dtInfo.Rows[0][Cols.KhoNhap];
                    }

                    // An empty or MinValue HanDung defaults to the NgayLap date. TenHang2 is then
                    // copied from TenHang.
                    if (CoreCols.GetString(Cols.HanDung, r).IsNullOrEmpty() ||
                        CoreCols.GetDateTime(Cols.HanDung, r) == DateTime.MinValue)
                    {
                        CoreCols.SetValue(Cols.HanDung, r, dtpNgayLap.Value);
                    }

                    CoreCols.SetValue(Cols.TenHang2, r, CoreCols.GetString(Cols.TenHang, r));
                }
            }
            else
                foreach (DataRow r in entity.dtItem.Rows)
                {
                    if (!r.CanAccess()) continue;
                    r[Cols.ID1] = entity.ID1;
                    r[Cols.LoaiNX] = 0;
                    r[Cols.Huy] = 0;

                    if (hasMaKhoCol)
                    {
                        if (Fields.ToText(r[Cols.MaKho], "").IsNullOrEmpty())
                            r[Cols.MaKho] = cboKhoNhap.SelectedValue;
                    }
                    else
                    {
                        r[Cols.MaKho] = entity.dtInfo.Rows[0][Cols.KhoNhap];
                    }
                    // Stamps each row with the local time as fourteen digits, year down to
                    // seconds.
                    r[ValColumns.Field5] = DateTime.Now.ToString("yyyyMMddHHmmss");
                }

            // Writes the current user's name into Field3 across the grid.
            if (entity.drInfo.CanAccess())
                g.MassChange(ValColumns.Field3, $"User chỉnh sữa: [{CurrentUser.User}]", true);

        }

        /// <summary>
        /// An empty LoaiCT becomes PNK, and an empty currency becomes the system's base currency.
        /// TyGia is the currency combo's name value when multi-currency is on, otherwise "1".
        /// </summary>
        protected override void PrepareSaveData()
        {
            if (CoreCols.GetString(Cols.LoaiCT, entity.dtInfo.Rows[0]).IsNullOrEmpty())
                entity.dtInfo.Rows[0][Cols.LoaiCT] = "PNK";

            if (cboMaTien.IsEmpty)
                entity.dtInfo.Rows[0][Cols.MaTien] = ThamSoHeThong.DongTienNguyenTe;
            entity.dtInfo.Rows[0][Cols.TyGia] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
        }

        protected override void Save(DbExecutor db)
        {
            // Lots are filled before the rows are written, so PosKhos.Save receives the IdLot
            // values.
            if (PosThietLap.IsQLLotDate)
            {
                FillLotForSave();
            }

            PosKhos.Save(entity.dtInfo, entity.dtItem,db);
            // Posts in the same DbExecutor with the header table name, the voucher type and the
            // flag decided in BeforeSave.
            entity.GhiSo(db, "S01T_PhieuNXCKho_INFO", CoreCols.GetString(Cols.LoaiCT, entity.drInfo), ghiSoOnSave ? 0 : 1);
        }

        /// <summary>
        /// A single prefix dictionary is shared by all rows, so numbering prefixes carry over from
        /// one row to the next. Each row's index is passed as well.
        /// </summary>
        private void FillLotForSave()
        {
            var issqNumberPrefixes = new Dictionary<string, string>();
            foreach (DataRow row in entity.dtItem.Rows)
            {
                if (!row.CanAccess()) continue;
                LotDateHelper.FillIdLotIfEmpty(row, entity.dtItem.Rows.IndexOf(row),
                    saveDtHangHoa, entity.ID2, issqNumberPrefixes);
            }
        }


        protected override void FormatGrid()
        {
            // NTP vouchers use their own saved grid layout name, so the two types keep separate
            // column settings.
            var name = IsNhapThanhPham ? "S01F_PhieuNhapKho_NTP.g" : "S01F_PhieuNhapKho.g";
            g.Options.GridName = name;
            g.Name = name;
            g.SetFormatGrid(name);
            SydaraNumber.SetFormatThanhTien(this.txtTongTien);
            SydaraNumber.SetFormatSoLuong(this.txtTongSL);
        }

        /// <summary>
        /// Sums the grid's SoLuong and ThanhTien columns into the two read-only totals.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = g.GetSubTotal(Cols.SoLuong);
            txtTongTien.NumValue = g.GetSubTotal(Cols.ThanhTien);
        }


        /// <summary>
        /// Clears the partner, adds the input rows, fills in the default creator, branch and type,
        /// then lets OnLoadPNK adjust the form.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";

            InputDataItem(dtInput);
            // Cleared so that a later NewMode on the same form does not add the same rows again.
            dtInput = null;

            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;

            // An empty requested type selects PNK.
            if (cboLoaiCT != null)
                cboLoaiCT.SelectedValue = _loaiCT.IsNullOrEmpty() ? "PNK" : _loaiCT;
            // Khi chứng từ là nhập thành phẩm và form event được bind từ ngoài vào -> được gọi
            OnLoadPNK?.Invoke(this);

            SysList.Populate(this);
        }
        #endregion
        #region Nhập dữ liệu từ bảng ngoài
        /// <summary>
        /// Like InputDataItem, but the quantity comes from colSoLuong and the unit price from
        /// TienTon. Rows are added without resetting their keys.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput, string colSoLuong = "SLTon")
        {
            if (dtbInput == null)
                return;
            // Input InfoPXB
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, "Tạo từ báo cáo tồn kho");

            //End Input InfoPXB

            //Input Item
            var cols = DataUtil.GetColumns(dtbInput);

            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow r1 = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, r1, cols);
                string DVTBanLe = PosUIHelper.SetDvt(dr, r1, Cols.DVT);
                // Writes the unit returned by SetDvt back into DVT.
                r1[Cols.DVT] = DVTBanLe;

                if (!string.IsNullOrEmpty(dr[Cols.MaKho].ToText(""))) //Nếu kho hàng đã được input vào bên báo cáo tồn thì load
                {
                    CoreCols.SetValue(Cols.MaKho, r1, CoreCols.GetString(Cols.MaKho, dr));
                    CoreCols.SetValue(Cols.TenKho, r1, CoreCols.GetString(Cols.TenKho, dr));
                }
                else //Nếu không input thì ngầm định theo kho hàng Xuất phiếu nhập kho
                {
                    CoreCols.SetValue(Cols.MaKho, r1, cboKhoNhap.SelectedValue);
                    CoreCols.SetValue(Cols.TenKho, r1, cboKhoNhap.SelectedName);
                }

                // MaBienThe takes the source MaHang.
                CoreCols.SetValue(Cols.MaBienThe, r1, CoreCols.GetString(Cols.MaHang, dr));

                // The unit price is computed from the signed values before the quantity is made
                // positive. For example, SLTon -4 and TienTon -200,000 give GiaVon 50,000, SoLuong
                // 4 and ThanhTien 200,000; SLTon 12 and TienTon 60,000 give 5,000, 12 and 60,000.
                var soluong = CoreCols.GetDouble(colSoLuong, dr);
                var tienton = CoreCols.GetDouble("TienTon", dr);
                var dongia = soluong == 0 ? 0 : NumUtils.RoundSoTien(tienton / soluong);
                if (soluong < 0) soluong = -1 * soluong;
                CoreCols.SetValue(Cols.SoLuong, r1, soluong);
                CoreCols.SetValue(Cols.GiaVon, r1, dongia);
                CoreCols.SetValue(Cols.ThanhTien, r1, soluong * dongia);
                CoreCols.SetValue(Cols.GhiChu, r1, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue(Cols.LoaiNX, r1, 0);
                CoreCols.SetValue(Cols.STTien, r1, 0);
                CoreCols.SetValue(Cols.Huy, r1, 0);
                CoreCols.SetValue(Cols.ID1, r1, this.strID1);
                entity.dtItem.Rows.Add(r1);
            }
        }

        /// <summary>
        /// Copies each input row, sets the warehouse from the row or else from the combo, and
        /// zeroes cost and line total. Quantities stay as copied.
        /// </summary>
        private void InputDataItem(DataTable dtbInput)
        {
            if (dtbInput == null)
                return;
            //Input Item
            var cols = DataUtil.GetColumns(dtbInput);
            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow r1 = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, r1, cols);
                string DVTBanLe = PosUIHelper.SetDvt(dr, r1, Cols.DVT);
                r1[Cols.DVT] = DVTBanLe;

                if (!string.IsNullOrEmpty(dr[Cols.MaKho].ToText(""))) //Nếu kho hàng đã được input vào bên báo cáo tồn thì load
                {
                    CoreCols.SetValue(Cols.MaKho, r1, CoreCols.GetString(Cols.MaKho, dr));
                    CoreCols.SetValue(Cols.TenKho, r1, CoreCols.GetString(Cols.TenKho, dr));
                }
                else //Nếu không input thì ngầm định theo kho hàng Xuất phiếu nhập kho
                {
                    CoreCols.SetValue(Cols.MaKho, r1, cboKhoNhap.SelectedValue);
                    CoreCols.SetValue(Cols.TenKho, r1, cboKhoNhap.SelectedName);
                }
                CoreCols.SetValue(Cols.GiaVon, r1, 0);
                CoreCols.SetValue(Cols.ThanhTien, r1, 0);

                CoreCols.SetValue(Cols.GhiChu, r1, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue(Cols.LoaiNX, r1, 0);
                CoreCols.SetValue(Cols.STTien, r1, 0);
                CoreCols.SetValue(Cols.Huy, r1, 0);
                CoreCols.SetValue(Cols.ID1, r1, this.strID1);
                entity.dtItem.Rows.Add(r1);
            }
        }
        #endregion

        #region Processing Data
        /// <summary>
        /// Recalculates the totals when the shown amount differs from the grid sum. For a saved
        /// voucher the new values are also written to the header table, for example 150,000 in the
        /// grid against 120,000 shown.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            var tongtienmoi = g.GetSubTotal("ThanhTien");
            if (txtTongTien.NumValue != tongtienmoi)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(entity.ID1))
                {
                    string sqlStatement = @"
                        UPDATE S01T_PhieuNXCKho_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sqlStatement,
                        "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", SqlDbType.NVarChar, entity.ID1);
                }
            }
        }
        /// <summary>
        /// Makes the ID editable, focuses the partner and loads the lots that are already issued,
        /// so g_BeforeEdit can block them.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = true;
            //Load thông tin: 
            cboMaKH.Focus();
            DoLockLotDateMaHang();
        }

        #endregion



        #region Events xử lý sự kiện
        #region Event của lưới nỘI DUNG HÀNG HOÁ


        /// <summary>
        /// New rows take the header warehouse, this voucher's ID1, zero quantity, cost and total,
        /// and receipt type 0. The warehouse is written through g.Row and the other values through
        /// e.Row.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            //Tìm kiếm mã kho, bỏ qua nếu mã kho = []
            g[g.Row, Cols.MaKho] = cboKhoNhap.SelectedValue;
            g[g.Row, Cols.TenKho] = cboKhoNhap.SelectedName;
            g[e.Row, Cols.ID1] = this.strID1;
            g[e.Row, Cols.SoLuong] = 0;
            g[e.Row, Cols.GiaVon] = 0;
            g[e.Row, Cols.ThanhTien] = 0;
            g[e.Row, Cols.STTien] = false;
            g[e.Row, Cols.LoaiNX] = 0;
        }

        /// <summary>
        /// Redrawing is off during the update. The finally block recalculates the totals and turns
        /// redrawing back on, even if a helper throws.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                // Tinh lại thành tiền  
                var col1 = g.Cols[e.Col].Name;
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }

                // Lot and date rules for receipts run after every edit, whichever column was
                // edited.
                LotDateHelper.AfterEditNhap(g, col1);

                // Unit conversion is rebound only after a quantity edit.
                if (Cols.SoLuong.Equals(col1))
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


        private void txtMaHang1_aaKeyDown(object sender, KeyEventArgs e) { }
        #endregion

        #region KHÔI PHỤC HÀNG SẢN DỤNG VÀO HÀNG HOÁ
        /// <summary>
        /// Keys have the form IdLot_MaBienThe, for example "L01_SP01". DoLockLotDateMaHang fills
        /// the set and g_BeforeEdit reads it.
        /// </summary>
        private HashSet<string> listIdLot = new HashSet<string>(); // lưu các lot có phát sinh xuất để ngăn chỉnh sửa thông tin của dòng đó trong lưới hàng hóa.

        /// <summary>
        /// Ngăn phần thay đổi thông tin hàng sản dụng khi phát sinh xuất hàng sản dụng.
        /// </summary>
        private void DoLockLotDateMaHang()
        {
            // Does nothing without lot tracking. The filter on b.LoaiNX keeps only lots of this
            // voucher that have issue rows in the ledger, summed per lot and item.
            if (!PosThietLap.IsQLLotDate) return;
            string sqlStatement = @"SELECT Code=a.IdLot,Name=a.MaBienThe,STT=sum(b.SLXuat)
FROM  (
SELECT IdLot,MaBienThe  FROM S01T_PhieuNXCKho_ITEM WHERE id1= @ID1
) a LEFT JOIN dbo.S10T_SoHangHoa b ON a.IdLot=b.IdLot AND a.MaBienThe = b.MaHang
where b.LoaiNX = 'Xuat'
GROUP BY a.IdLot,a.MaBienThe";

            // Replaces the whole set each time EditMode runs.
            this.listIdLot = Db.Query<CodeNameItem>(sqlStatement,
                "@ID1", SqlDbType.NVarChar, entity.ID1).Select(c => c.Code + "_" + c.Name).ToHashSet();
        }

        #endregion

        /// <summary>
        /// The price list and warehouse are passed as method groups, so the scanner reads the
        /// current combo values at lookup time, with the purchase price type.
        /// </summary>
        void SetupScanBox()
        {
            scanBox.UseProductSource(
                GetSelectedMaBG,
                GetSelectedKhoNhap,
                LoaiBangGia.Th_MuaHang,
                true);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        /// <summary>
        /// Uses the text before the first '|', trimmed, so "8935|2" looks up "8935". Mode 1 is
        /// tried first and mode 0 only if nothing is found. Errors are logged and not rethrown.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                var rows = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);
                if (rows.Rows.Count == 0)
                    rows = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0);

                if (rows.Rows.Count > 0)
                {
                    // Applies the scanner's current price list to the found row, clears the box
                    // and then adds the item.
                    BanLeV2Data.ApplyBangGia(rows.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(rows.Rows[0]);
                    return;
                }

                // Không tìm thấy theo mã → mở dropdown hiển thị kết quả gần giống nhất
                scanBox.ShowSuggestions();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Each call adds a new row, even for an item already in the grid. Focus then goes back to
        /// the scan box for the next code.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                string MaBienThe = CoreCols.GetString(Cols.Code, dr);
                g.Redraw = false;
                DataRow drow = entity.dtItem.NewRow();
                CoreCols.SetValue(Cols.MaBienThe, drow, MaBienThe);
                CoreCols.SetValue(Cols.MaBarCode, drow, CoreCols.GetString(Cols.MaBarCode, dr));
                CoreCols.SetValue(Cols.TenHang, drow, CoreCols.GetString(Cols.Name, dr));
                CoreCols.SetValue(Cols.MaHang, drow, CoreCols.GetString(Cols.MaHang, dr));
                CoreCols.SetValue(Cols.TenHang2, drow, CoreCols.GetString(Cols.Name, dr));
                CoreCols.SetValue(Cols.TenQuyCach, drow, CoreCols.GetString(Cols.QuiCach, dr));
                CoreCols.SetValue(Cols.GhiChu, drow, CoreCols.GetString(Cols.MoTa, dr));
                PosUIHelper.SetDvt(dr, drow, Cols.DVT);
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue(Cols.TenSize, drow, CoreCols.GetString(Cols.TenSize, dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue(Cols.TenMau, drow, CoreCols.GetString(Cols.TenMau, dr));

                }

                // Cost takes the item's GiaBanSi value.
                var giavon = CoreCols.GetDouble(Cols.GiaBanSi, dr);
                CoreCols.SetValue(Cols.GiaVon, drow, giavon);

                // SetMaKho may choose an item-specific warehouse. Otherwise the combo's warehouse
                // is used.
                LookupKho.SetMaKho(drow, MaBienThe, cboKhoNhap);

                //Tìm kiếm mã kho hàng
                if (string.IsNullOrEmpty(Fields.ToText(drow[Cols.MaKho], ""))) //Nếu ko tìm mã kho thì gán mã kho mặc định trên giao diện
                {
                    drow[Cols.MaKho] = cboKhoNhap.SelectedValue;
                    drow[Cols.TenKho] = cboKhoNhap.aaValueName;
                }

                // With catch weight, one piece is entered and the quantity is the conversion
                // factor, so HSQDCW 2.5 gives SoLuong 2.5. Without it the quantity is 1.
                if (PosThietLap.IsQLCatchWeight)
                {
                    var HSQDCW = CoreCols.GetDouble(Cols.HSQDCW, dr);
                    CoreCols.SetValue(Cols.SoLuongCW, drow, 1);
                    CoreCols.SetValue(Cols.HSQDCW, drow, HSQDCW);
                    CoreCols.SetValue(Cols.SoLuong, drow, HSQDCW);
                }
                else
                {
                    CoreCols.SetValue(Cols.SoLuong, drow, 1);
                }
                CoreCols.SetValue(Cols.Huy, drow, 0);
                CoreCols.SetValue(Cols.ID1, drow, entity.ID1);
                entity.dtItem.Rows.Add(drow);

                g.AfterFormat();   //AfterFormat để gọi lại sự kiện Format của flexgird để loại bỏ các dòng hóa đơn trống nếu có
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }
        /// <summary>
        /// Puts the chosen item into the grid's current row and starts editing. The grid's item
        /// combo and filterSerial both call it.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            PosUIHelper.BindRowThenStartEdit(g, dr);
        }

        /// <summary>
        /// TinhXuatNVL derives the material lines from the current items, and a materials issue
        /// voucher opens with this voucher's ID.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {

            DataTable dt = PosKhos.TinhXuatNVL(entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dt).Show();


        }

        private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
        }
        #endregion

        /// <summary>
        /// Exports to an A5 landscape workbook. The header includes the date parts, the amount in
        /// words and the posting date.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable dtbInfo = ExportTableBuilder
                .WithInfo(entity.dtInfo)
                .WithNgayThangNam()
                .WithTienBangChu()
                .WithSetValue(Cols.NgayHT, dtpNgayHT.Value).Build();

            XlsxExporter xlsx = new XlsxExporter("S01F_PhieuNhapKho.xlsx");
            xlsx.ExportCompany();
            xlsx.ExportInfo(dtbInfo);
            xlsx.ExportItems(this.entity);
            xlsx.Save(XlsxPageSize.A5Landscape, true);
        }

        /// <summary>
        /// The chosen rows are added through ChonMaHang_MuiltilKho using this voucher's ID1 and
        /// warehouse, then the totals are refreshed.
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
        /// Pressing Enter in the description moves straight into the grid's first cell.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            g.StartEditFirstCell();
        }


        /// <summary>
        /// Ignored in view mode, and also when the combo is empty while F4 is enabled. No change is
        /// processed when the header already holds the selected warehouse.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;

            if ((cboKhoNhap.IsEmpty == false || !BtnF4Enabled)
                && entity.dtInfo != null && entity.dtInfo.Rows.Count > 0)
            {
                // không thay đổi mã kho
                if (CoreCols.GetString(Cols.KhoNhap, entity.dtInfo.Rows[0]).Is(cboKhoNhap.SelectedValue)) return;
                PosKhos.ProcessChangeKho(cboKhoNhap, g, base.IsNewForm);
            }
        }

        /// <summary>
        /// Nothing happens in view mode or when no partner row is selected.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            var dr = cboMaKH.SelectedRow;
            if (dr == null) return;
            // The currency always follows the partner. The price list takes the partner's own
            // value when the partner has one; otherwise the first price list is selected only when
            // none is selected.
            var maBG = Fields.ToText(dr[Cols.MaBG], "");
            cboMaTien.SelectedValue = Fields.ToText(dr[Cols.MaTien], "");
            if (string.IsNullOrEmpty(maBG))
            {
                if (cboMaBG.IsEmpty) cboMaBG.SelectFirstItem();
            }
            else
                cboMaBG.SelectedValue = maBG;

        }

        /// <summary>
        /// Redrawing is off while ProcessMaVo works on the grid table with the selected price list,
        /// and is always turned back on.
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
        /// Needs a selected item with a row. The item is added to the grid, then the serial box is
        /// emptied and focused. Otherwise the user is told to choose an item.
        /// </summary>
        private void filterSerial()
        {
            if ((!cboHHSerial.IsEmpty && cboHHSerial.SelectedValue != null) && cboHHSerial.SelectedRow != null)
            {
                var dr = cboHHSerial.SelectedRow;
                sfBarcode_aaItemSelected(dr);
                txtSerial.Text = "";// Sau khi add row vào lưới thì làm rỗng cho lần quét kế tiếp
                txtSerial.Focus();
            }
            else
            {
                Msg.Info("Chưa chọn hàng hóa để quét serial! .", "");

            }
        }


        /// <summary>
        /// Only Enter triggers the serial step.
        /// </summary>
        private void txtSerial_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            filterSerial();

        }

        #region Phần tìm kiếm Kho và vị trí kho

        //Đề xuất vị trí kho
        private void btnDeXuatViTri_Click(object sender, EventArgs e)
        {
            // Searches positions for the current row's item and warehouse, with position display
            // on.
            string MaHang = CoreCols.GetString(Cols.MaHang, g);
            string MaKho = CoreCols.GetString(Cols.MaKho, g);
            DataTable dtbSearch_ViTriKho = Db.FetchTable("S01S_DeXuatViTriKho",
                                                       "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                                                       "@MaKho", SqlDbType.NVarChar, MaKho,
                                       "@MaHang", SqlDbType.NVarChar, MaHang,
                                       "@chkShowMauSize", SqlDbType.Bit, false,
                                       "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                                       "@chkShowViTriKho", SqlDbType.Bit, true,
                                       "@chkNhomKho", SqlDbType.Bit, true,
                                       "@type", SqlDbType.SmallInt, 0,
                                       "@lang", SqlDbType.NVarChar, CurrentUser.Language);

            // An empty result shows a warning and opens no search window.
            if (!(dtbSearch_ViTriKho.Rows.Count > 0))
            {
                Msg.Warning("Hệ thống không có vi trí kho nào.");
                return;
            }
            var sf = new FormSearch();
            sf.aaItemSelected += sfVitrikho_aaItemSelected;
            sf.WithGrid("formsearch_dexuatvitrikho.g").WithTable(dtbSearch_ViTriKho).WithFilter("");
            MainUI.ShowDialog(sf);

        }
        //Đề xuất kho hàng
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            // Searches every item in the grid across all warehouses, with position display off.
            string MaHang = g.colList(Cols.MaHang);

            DataTable dtbSearch_ViTriKho = Db.FetchTable("S01S_DeXuatViTriKho",
                                       "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                                                        "@MaKho", SqlDbType.NVarChar, "",
                                       "@MaHang", SqlDbType.NVarChar, MaHang,
                                       "@chkShowMauSize", SqlDbType.Bit, false,
                                       "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                                       "@chkShowViTriKho", SqlDbType.Bit, false,
                                       "@chkNhomKho", SqlDbType.Bit, true,
                                       "@type", SqlDbType.SmallInt, 0,
                                       "@lang", SqlDbType.NVarChar, CurrentUser.Language);

            if (!(dtbSearch_ViTriKho.Rows.Count > 0))
            {
                Msg.Warning("Hệ thống không có vi trí kho nào.");
                return;
            }

            var formKho = new FormSearch();
            formKho.aaItemSelected += sfkho_aaItemSelected;
            formKho.WithGrid("formsearch_dexuatkho.g").WithTable(dtbSearch_ViTriKho).WithFilter("");
            MainUI.ShowDialog(formKho);

        }

        /// <summary>
        /// A null row only shows a message. A non-empty Code is written to the current row's MaKho,
        /// and an empty Code changes nothing.
        /// </summary>
        private void sfkho_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null)
            {
                Msg.Info("Không tìm thấy kho phù hợp", "");
            }
            else
            {
                try
                {
                    g.Redraw = false;
                    string ValKho = CoreCols.GetString(Cols.Code, dr);
                    if (!string.IsNullOrEmpty(ValKho))
                    {
                        g.SetValue(g.Row, Cols.MaKho, CoreCols.GetString(Cols.Code, dr));
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }


        }

        /// <summary>
        /// Same as the warehouse pick, but the Code goes into the current row's ViTriKho.
        /// </summary>
        private void sfVitrikho_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null)
            {
                Msg.Info("Không tìm thấy vị trí phù hợp", "");
            }
            else
            {
                try
                {
                    g.Redraw = false;
                    string ValViTriKho = CoreCols.GetString(Cols.Code, dr);
                    if (!string.IsNullOrEmpty(ValViTriKho))
                    {
                        g.SetValue(g.Row, Cols.ViTriKho, CoreCols.GetString(Cols.Code, dr));
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }


        }
        #endregion

        private void g_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Passes the whole grid table, the receipt type and a note naming this voucher to create
        /// an issue voucher.
        /// </summary>
        private void btnCreatePXK_Click(object sender, EventArgs e)
        {
            DataTable dt = g.Table;
            PosKhos.Create_PXK(dt, VCTypes.PhieuNhapKho, "Tạo từ phiếu nhập kho " + entity.ID2);

        }

        /// <summary>
        /// A row whose lot and item pair is in listIdLot cannot be edited. The edit is cancelled,
        /// the row is made read-only and its style is reset.
        /// </summary>
        private void g_BeforeEdit(object sender, FlatEditEventArgs e)
        {
            // kiểm tra nếu lot date có sử dụng, và đã có phát sinh xuất thì không cho chỉnh sửa
            if (PosThietLap.IsQLLotDate && listIdLot.Count > 0)
            {
                var mabienthe = CoreCols.GetString(Cols.MaBienThe, g, e.Row);
                var idlot = CoreCols.GetString(Cols.IdLot, g, e.Row);

                if (listIdLot.Contains(idlot + "_" + mabienthe))
                {
                    g.SetStyleRow(g.Rows[e.Row].Index, 0, "", "");
                    e.Cancel = true;
                    g.Rows[e.Row].ReadOnly = true;
                    Msg.Warning("Mã [" + mabienthe + "] số lot [" + idlot + " đã phát sinh xuất kho, không được sửa");
                }
            }
        }
        /// <summary>
        /// Only for new vouchers that have a counter: choosing a type switches the counter and
        /// reloads the IDs, so the voucher number follows the type.
        /// </summary>
        private void cboLoaiCT_aaItemChanged(object sender, EventArgs e)
        {
            if (IsNewForm && Counter != null)
            {
                if (cboLoaiCT.SelectedValue.IsNullOrEmpty() || cboLoaiCT.SelectedValue == "PNK")
                    Counter = ModCounter.PhieuNhapKho;
                else
                    Counter = ModCounter.getcounter(cboLoaiCT.SelectedValue, cboLoaiCT.SelectedValue);
                entity.LoadIDs();
            }
        }
    }
}
