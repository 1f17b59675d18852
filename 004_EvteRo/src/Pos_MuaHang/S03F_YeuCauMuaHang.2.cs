/*
 * A document-editing form keeps one header row (Entity.drInfo / dtInfo) in editors and its item
 * rows (Entity.dtItem) in the grid g, then saves both through the S03T_YCMuaHang_INFO and
 * S03T_YCMuaHang_Item updates. Item rows come from typing in the grid, the multi-pick dialog, a
 * sales-order search (frmDDH_SelectItem) or FromTDM. The sales-order search and FromTDM also add
 * one IDRefItem to Entity.IDRefs per row. Most grid changes end in TinhTongTien so totals follow
 * the rows. PreEdit and btnF5_Click refuse edits or deletion once GetDHMOfYCMH finds a linked
 * order. Saving runs BeforeSave (validation), then Save, which first fills derived values in
 * GetDataForSave.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TalriRo;
using TalriRo.Dynamics;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Common;

namespace EvteRo.Pos_MuaHang
{
    [MenuForm("lblS03F_YeuCauMuaHang")]
    public class S03F_YeuCauMuaHang : SydaraFormChungTu
    {
        /// <summary>
        /// Callback that NewMode runs after SysList.Populate and before the three dates are set to
        /// now, so any value it puts in dtpNgayLap, dtpNgayHT or dtpNgayCanHang is overwritten.
        /// </summary>
        public Action<S03F_YeuCauMuaHang> OnLoadYCMH;

        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components = null;

        #region Constructor
        /// <summary>
        /// Opens a blank document: an empty code gives Mode New in the main constructor.
        /// </summary>
        public S03F_YeuCauMuaHang() : this("", false) { }

        /// <summary>
        /// MaPhieu is the document code to load and copy is passed to the entity. Mode becomes Info
        /// only when a code is given and IsCopy is false; otherwise the form starts in New.
        /// </summary>
        public S03F_YeuCauMuaHang(string MaPhieu, bool copy)
        {
            components = null;
            InitializeComponent();
            // The entity is built after InitializeComponent, so the designer code runs before
            // entity exists.
            entity = new YeuCauMuaHangEntity(MaPhieu, copy);
            Mode = string.IsNullOrEmpty(MaPhieu) || IsCopy ? Status_Form.New : Status_Form.Info;
        }
        #endregion

        #region #Field info
        /// <summary>
        /// Each attribute pairs the control with a header column name, a lookup type and a label.
        /// Setupform assigns the same lookup types to LookupKey again.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label = "Nhà cung cấp", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("MaNVYeuCau", typeof(LookupNhanVien), Label = "Nhân viên YC", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaNVYeuCau { get; set; }

        [FieldTLeft("MaBPYeuCau", typeof(LookupBoPhan), Label = "Bộ phận YC", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaBPYeuCau { get; set; }

        [FieldTLeft("MaNVMua", typeof(LookupNhanVien), Label = "Nhân viên mua", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaNVMua { get; set; }

        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Two_Third)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Two_Third)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Two_Third)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("NgayCanHang", Label = "Ngày cần hàng", Width = FieldWidth.Two_Third)]
        public DateTimeEditor dtpNgayCanHang { get; set; }

        [FieldTRight("LoaiYeuCau", Label = "Loại ĐN", Width = FieldWidth.Two_Third)]
        public SydaraComboBox cboLoaiYeuCau { get; set; }

        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Two_Third)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBLeft("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Two_Third)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Two_Third)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Two_Third)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Two_Third)]
        public TextEditor txtField3 { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Two_Third)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Two_Third)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Two_Third)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        /// <summary>
        /// The two read-only fields are filled by code rather than by the user: LoaiCT by FromTDM
        /// and MaCNBP from CurrentUser.MaCNBP in NewMode.
        /// </summary>
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Two_Third)]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Two_Third)]
        public TextEditor txtMaCNBP { get; set; }

        /// <summary>
        /// The lock checks used by PreEdit, BeforeSave and btnF5_Click go through
        /// entity.CheckKhoaSo.
        /// </summary>
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Two_Third)]
        public AdaCheckBox chkKhoaSo { get; set; }

        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Two_Third)]
        public TextEditor txtField4 { get; set; }

        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Two_Third)]
        public TextEditor txtField5 { get; set; }
        #endregion

        #region #Panels

        /// <summary>
        /// The panel categories returned here are the only ones the form lists for its header field
        /// layout.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
                       {
                           FieldCategory.BottomLeft,
                           FieldCategory.BottomRight,
                           FieldCategory.TopRight,
                           FieldCategory.BottomRightReadOnly,
                       };
        }

        /// <summary>
        /// The base toolbar is extended. The multi-pick button is added only when
        /// PosThietLap.AP_ChonNhieuMaHangChungTu is on, and the other four buttons are always
        /// appended after it.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }

            buttons.Add(ButtonEvent.WithClick("btnSoSanhGia", "So sánh giá", btnSoSanhGia_Click));
            buttons.Add(ButtonEvent.WithClick("btnViewSoLuong", "Tình trạng SL mua", btnViewSoLuong_Click));
            buttons.Add(ButtonEvent.WithClick("btnTimDHB", "Chon ĐH bán", btnTimDHB_Click));
            buttons.Add(ButtonEvent.WithClick("btnCreateDHM", "Tạo đơn hàng mua", btnCreateDHM_Click));
            return buttons;
        }
        #endregion

        #region #Event

        /// <summary>
        /// The approval status is read as a string here and handed on with the document ID.
        /// btnF5_Click reads the same column as an int.
        /// </summary>
        protected void btnCreateDHM_Click(object sender, EventArgs e)
        {
            var approvalStatus = CoreCols.GetString("ApprovalStatus", entity.drInfo);
            PosMuaHangs.CreateDHM_FromYCMH(strID1, approvalStatus);
        }

        /// <summary>
        /// Opens a multi-select search over the S03S_TaoYCMH store, grouped by ID2Ref, with filters
        /// for document number, customer and item code. The hidden type parameter is fixed at 0.
        /// </summary>
        protected void btnTimDHB_Click(object sender, EventArgs e)
        {
            ReportDef master = ReportDef.New()
                .WithStore("S03S_TaoYCMH")
                .WithGrid("S03S_TaoYCMH_DHB.g")
                .WithGroupBy(new[] { Cols.ID2Ref })
                .WithShowOnGroup(Cols.TenHang, Cols.TenKH, 1)
                .WithSystemParam(true, true)
                .AddTextbox(Cols.ID1, label: "Số đơn hàng")
                .ComboMaKH(label: "Khách hàng")
                .AddHidden("type", SqlDbType.Int, 0)
                .ComboMaHang(label: "Mã hàng");
            {
                // OnSelected blocks the form while the selection is applied. Invoke runs
                // frmDDH_SelectItem on the form's own thread, where the grid is touched.
                var request = new SearchRequest
                {
                    Multiple = true,
                    ReportMaster = master,
                    OnSelected = (context) =>
                    {
                        UIBlock.Block(this, () =>
                        {
                            this.Invoke(new MethodInvoker((() => { frmDDH_SelectItem(context); })));
                        });
                    }
                };
                // The search window is shown modeless with this form as owner, so the selection
                // arrives later through OnSelected.
                new SearchChungTuSingle(request)
                {
                    Owner
                        = this
                }.Show();
            }

        }

        /// <summary>
        /// The selected source rows replace the current items. Each selected row becomes a new item
        /// whose SoLuong is the source's SoLuongCL, followed by a re-evaluation of TienHang and
        /// then ThanhTien. Each row also adds one IDRefItem of type VCTypes.DonHangBan. Every such
        /// IDRefItem carries the same GhiChu, the list of IDItemReft values from the whole search
        /// table. Redraw stays off until the grid is formatted, and totals are recomputed last.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            Entity.ClearRows();
            // Marks the request type as DHB whenever items come from this search.
            cboLoaiYeuCau.SelectedValue = "DHB";
            var items = DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow dr in ctx.rowsItem)
            {
                var newDR = Entity.dtItem.NewRow();
                // Only the columns listed from ctx.dtItem are copied into the new item row.
                DataUtil.CopyRow(dr, newDR, items);
                CoreCols.SetValue(Cols.SoLuong, newDR, CoreCols.GetDouble("SoLuongCL", dr));
                Entity.dtItem.Rows.Add(newDR);
                g.Eval(newDR, Cols.TienHang);
                g.Eval(newDR, Cols.ThanhTien);
                Entity.IDRefs.Add(
                   new IDRefItem
                   {
                       FromID1 = CoreCols.GetString(Cols.ID1Ref, newDR),
                       FromID2 = CoreCols.GetString(Cols.ID2Ref, newDR),
                       FromLoai =
                           VCTypes.DonHangBan,
                       GhiChu =
                           DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft)
                   });
            }
            FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }

        /// <summary>
        /// Sends every MaHang and every ID1 from the grid as list values to S10S_ViewSoLuong (type
        /// 0, user language). The result opens in a bulk dynamic view, and an empty result gives a
        /// warning instead.
        /// </summary>
        private void btnViewSoLuong_Click(object sender, EventArgs e)
        {
            var mahang = g.colListAll(Cols.MaHang);
            var id1 = g.colListAll(Cols.ID1);
            var dt = Db.FetchTable("S10S_ViewSoLuong",
                new object[]
                  {
                      "@MaHang", SqlDbType.NVarChar, mahang, "@ID1", SqlDbType.NVarChar, id1, "@type", SqlDbType.SmallInt, 0,"@lang",SqlDbType.NVarChar, CurrentUser.Language
                  });
            if (dt.Rows.Count <= 0 || dt == null)
            {
                Msg.Warning("không có hàng hóa");
                return;
            }

            DynamicViewDefinition view = DynamicViewDefinition.New
                ("S10S_ViewSoLuong_YCMH.g", "Tình trạng SL mua");
            view.Data = dt;
            view.BulkMode = true;
            DynamicView.ShowView(this, view);
        }

        /// <summary>
        /// Sends all item codes from the grid to S03S_SoSanhGiaMua and shows the rows modally with
        /// the S03S_SoSanhGiaMua_YCMH.g layout and an empty filter. An empty result only shows a
        /// warning.
        /// </summary>
        private void btnSoSanhGia_Click(object sender, EventArgs e)
        {
            FormSearch fsearch;
            var mahang = g.colListAll(Cols.MaHang);
            var dt = Db.FetchTable("S03S_SoSanhGiaMua",
                  new object[] { 
                     "@MaHang", SqlDbType.NVarChar, mahang,
                     "@type",SqlDbType.SmallInt, 0,
                     "@lang",SqlDbType.NVarChar, CurrentUser.Language
                 }
             );
            if (dt.Rows.Count <= 0 || dt == null)
            {
                Msg.Warning("không có hàng hóa");
                return;
            }
            fsearch = new FormSearch();
            fsearch.WithTitle("So sánh giá các nhà cung cấp")
                .WithTable(dt)
                .WithGrid("S03S_SoSanhGiaMua_YCMH.g")
                .WithFilter("");
            fsearch.ShowDialog();
        }
        #endregion

        #region #Function from TDM

        /// <summary>
        /// Builds the document from the rows S01S_TPXK_FTDM returns for id1List. The first row
        /// fills the header, and every row, the first included, becomes one item plus one IDRefItem
        /// of type "TDM". When no rows come back, the header and items are left as they are. The
        /// finally block turns redraw back on and recomputes totals even if the fetch throws.
        /// </summary>
        public void FromTDM(string id1List, string id2List)
        {
            try
            {
                g.Redraw = false;
                var dt = Db.FetchTable("S01S_TPXK_FTDM",
                    new object[] { "@ID1", SqlDbType.NVarChar, id1List, "@lang", SqlDbType.NVarChar, lg, "@Type", SqlDbType.NVarChar, 1 });
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    // Header references take id1List itself as id1ref and the first row's ID1LSX
                    // and ID2LSX as id2ref and MaDA. The SO and TP columns go into the free Field1
                    // to Field5 slots, and LoaiYeuCau is fixed to "SX".
                    CoreCols.SetValue("id1ref", Entity.drInfo, id1List);
                    CoreCols.SetValue("id2ref", Entity.drInfo, CoreCols.GetString("ID1LSX", dr));
                    CoreCols.SetValue("MaDA", Entity.drInfo, CoreCols.GetString("ID2LSX", dr));
                    CoreCols.SetValue("MaKH", Entity.drInfo, CoreCols.GetString("MaKH", dr));
                    CoreCols.SetValue("Field1", Entity.drInfo, CoreCols.GetString("ID1SO", dr));
                    CoreCols.SetValue("Field2", Entity.drInfo, CoreCols.GetString("ID2SO", dr));
                    CoreCols.SetValue("Field5", Entity.drInfo, CoreCols.GetString("IDSO", dr));
                    CoreCols.SetValue("Field3", Entity.drInfo, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", Entity.drInfo, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("LoaiCT", Entity.drInfo, VCTypes.YCMuaHang);
                    CoreCols.SetValue("GhiChu", Entity.drInfo, "từ cân đối nguyên vật liệu ");
                    CoreCols.SetValue("LoaiYeuCau", Entity.drInfo, "SX");
                    CoreCols.SetValue("MaNVYeuCau", Entity.drInfo, CoreCols.GetString("MaNVLap", dr));
                }
                foreach (DataRow drNVL in dt.Rows)
                {
                    DataRow dr = Entity.dtItem.NewRow();
                    CoreCols.SetValue(TalriRo.Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, drNVL));
                    CoreCols.SetValue(TalriRo.Cols.TenHang, dr, CoreCols.GetString(Cols.TenHang, drNVL));
                    // MaHang and MaBienThe both get the source MaNVL, and SoLuong is taken from
                    // SLYeuCauHH.
                    CoreCols.SetValue(TalriRo.Cols.MaHang, dr, CoreCols.GetString("MaNVL", drNVL));
                    CoreCols.SetValue(TalriRo.Cols.MaBienThe, dr, CoreCols.GetString("MaNVL", drNVL));
                    CoreCols.SetValue(TalriRo.Cols.MaDVT, dr, CoreCols.GetString("DVTNVL", drNVL));
                    CoreCols.SetValue(TalriRo.Cols.SoLuong, dr, CoreCols.GetString("SLYeuCauHH", drNVL));
                    CoreCols.SetValue(TalriRo.Cols.MaKho, dr, CoreCols.GetString("KhoNVL", drNVL));
                    CoreCols.SetValue(TalriRo.Cols.ID1Ref, dr, CoreCols.GetString("ID1TDM", drNVL));
                    CoreCols.SetValue(TalriRo.Cols.IDItemReft, dr, CoreCols.GetString("IDTDM", drNVL));
                    CoreCols.SetValue(TalriRo.Cols.ID2Ref, dr, CoreCols.GetString("ID1LSX", drNVL));
                    CoreCols.SetValue("TenDVT", dr, CoreCols.GetString("TenDVTNVL", drNVL));
                    CoreCols.SetValue("Field1", dr, CoreCols.GetString("ID1Ref", drNVL));
                    CoreCols.SetValue("Field2", dr, CoreCols.GetString("ID2Ref", drNVL));
                    CoreCols.SetValue("KhoiLuong", dr, CoreCols.GetString("IDItemReft", drNVL));
                    CoreCols.SetValue("Field3", dr, CoreCols.GetString("MaTP", drNVL));
                    CoreCols.SetValue("Field4", dr, CoreCols.GetString("DVTTP", drNVL));
                    CoreCols.SetValue("Field5", dr, CoreCols.GetString("MaKH", drNVL));
                    // Each generated row is stamped with Huy = 0 and the current document ID1, the
                    // same values GetDataForSave sets before saving.
                    CoreCols.SetValue("Huy", dr, 0);
                    CoreCols.SetValue("ID1", dr, strID1);
                    Entity.dtItem.Rows.Add(dr);
                    Entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, dr),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, dr),
                        FromLoai = "TDM",
                        GhiChu = "Tính định mức -> yêu cầu mua hàng"
                    });
                }
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }
        #endregion

        #region Standard form evnent
        private void S03F_YeuCauMuaHang_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns whether editing may start. Locked or closed documents are refused with a
        /// warning. When GetDHMOfYCMH returns an order number, editing is allowed only if
        /// PosThietLap.ChoSuaDHMDaLapHDM is on and the user answers Yes; otherwise a warning names
        /// that order.
        /// </summary>
        protected override bool PreEdit()
        {
            // Editing is refused when CheckKhoaSo is true or the status is Close.
            if (entity.CheckKhoaSo() || CoreCols.GetString(Cols.TrangThaiCT, Entity.dtInfo.Rows[0]).Equals("Close"))
            {
                Msg.Warning("Chứng từ đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !");
                return false;
            }
            var idYCMH = PosMuaHangs.GetDHMOfYCMH(strID1);
            if (string.IsNullOrEmpty(idYCMH) == false)
            {
                if (PosThietLap.ChoSuaDHMDaLapHDM)
                {
                    if (Msg.Question(string.Format("Đã tạo đơn hàng cho chứng từ này. Số đơn hàng: {0} , bạn có muốn sửa một số thông tin ", idYCMH), "").Equals(DialogResult.Yes))
                        return true;
                    return false;
                }
                Msg.Warning(string.Format("Đã tạo đơn hàng cho chứng từ này. Số đơn hàng : {0} , không được phép chỉnh sửa ", idYCMH));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validation messages are shown and stop the save. A new document on which CheckKhoaSo is
        /// true is then refused without a message of its own here, and only then does the base
        /// check run.
        /// </summary>
        protected override bool BeforeSave()
        {
            string notify = CheckDataBeforeSave();
            if (string.IsNullOrEmpty(notify) == false)
            {
                Msg.Warning(notify);
                return false;
            }
            if (IsNewForm && entity.CheckKhoaSo())
                return false;
            return base.BeforeSave();
        }
        #endregion

        #region #Function
        /// <summary>
        /// Deletion stops at once if CheckKhoaSo is true, and with a warning naming the order if
        /// one was already created from this document. Otherwise the delete receives ID1, the
        /// displayed ID2, the integer approval status and a callback that closes the form.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;
            string idDHM = PosMuaHangs.GetDHMOfYCMH(strID1);
            if (!string.IsNullOrEmpty(idDHM))
            {
                Msg.Warning(string.Format("Đã tạo đơn hàng cho chưng từ này, không được phép xóa. Số đơn hàng: {0}", idDHM));
                return;
            }
            PosMuaHangs.DeleteYeuCauMuaHang(this.strID1, txtID2.Text, CoreCols.GetInt(Cols.ApprovalStatus, entity.drInfo), () => DoClose());
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Wires the Enter-key and supplier-change handlers, then binds the header lookups and the
        /// grid's combo editors. In the grid, MaKH and DonGia use lookups registered by name.
        /// </summary>
        protected override void Setupform()
        {
            txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;

            cboMaKH.LookupKey = typeof(LookupNhaCungCap);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboMaNVLap.LookupKey = typeof(LookupNhanVien);
            cboMaNVYeuCau.LookupKey = typeof(LookupNhanVien);
            cboMaNVMua.LookupKey = typeof(LookupNhanVien);
            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaBPYeuCau.LookupKey = typeof(LookupBoPhan);
            cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            cboLoaiYeuCau.DataSource = SysList.cboLoaiYCMH();
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            // Picking an item code in the grid calls sf_aaItemSelected with the chosen row.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sf_aaItemSelected);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboEditor(Cols.MaKH, "LookupNhaCungCap");
            g.RegisterComboEditor(Cols.DonGia, "LookupLichSuGiaMuaDonGia");
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
        }

        /// <summary>
        /// IsEnable is not consulted here. cboMaNVLap is disabled in every mode, and NewMode fills
        /// it from CurrentUser.EmpID.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
        }

        /// <summary>
        /// Collects all error messages into one string, where empty means valid. iErr keeps the
        /// first failing check for focus: an empty or invalid ID2 gives 1 and focuses txtID2, while
        /// only an empty need date gives 4 and focuses dtpNgayCanHang. An empty grid adds a message
        /// without setting iErr.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string sError = "";
            int iErr = 0;
            if (txtID2.IsEmpty)
            {
                sError = "Chưa nhập mã phiếu.\r\n";
                if (iErr == 0)
                    iErr = 1;
            }

            string _error = "";
            if (!txtID2.IsValidNhapMa(ref _error))
            {
                sError += "Mã phiếu " + _error + "\r\n";
                if (iErr == 0) iErr = 1;
            }

            if (g.IsEmpty)
            {
                sError += "Chưa nhập hàng hoá.\r\n";
            }

            if (dtpNgayCanHang.IsEmpty)
            {
                sError += "Ngày cần hàng không được để trống.";
                if (iErr == 0) iErr = 4;
            }
            switch (iErr - 1)
            {
                case 0: txtID2.Focus(); break;
                case 1: cboMaNVLap.Focus(); break;
                case 2: cboMaKH.Focus(); break;
                case 3: dtpNgayCanHang.Focus(); break;
            }
            // The first accessible item without MaDVT adds its item code to the message, and the
            // method returns right away, so later rows are not checked.
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                var maDVT = Fields.ToText(dr[Cols.MaDVT], "");
                if (string.IsNullOrEmpty(maDVT))
                {
                    sError += "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr[Cols.MaHang], "");
                    return sError;
                }
            }
            return sError;
        }

        /// <summary>
        /// Fills values the editors do not supply. An empty currency becomes
        /// ThamSoHeThong.DongTienNguyenTe. TyGia is the currency combo's aaValueName when
        /// PosThietLap.QLDaTienTe is on and "1" otherwise.
        /// </summary>
        private void GetDataForSave()
        {
            if (cboMaTien.IsEmpty)
            {
                Entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            Entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            Entity.dtInfo.Rows[0]["Huy"] = 0;
            // Rows that DataUtil.CanAccess rejects are skipped. Every other row gets the document
            // ID1, Huy = 0 and TenHang2 copied from TenHang.
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = strID1;
                    dr["Huy"] = 0;
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                }
            }
        }

        /// <summary>
        /// GetDataForSave must run first so ID1, Huy and TenHang2 are in the tables before they are
        /// written. The header update is keyed by ID1 and the item update by ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.ExecUpdate("S03T_YCMuaHang_INFO", "ID1", dtInfo);
            db.ExecUpdate("S03T_YCMuaHang_Item", "ID", dtItem);
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S03F_YeuCauMuaHang.g");
        }

        /// <summary>
        /// Prints from copies of the header and item tables, so the extra TenNCC and TenNVLap
        /// columns never reach the entity tables. The report gets tables named dtInfo and dtItem,
        /// with the form's Name picking the layout.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();
            DataTable dtInfo = Entity.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtItem = Entity.dtItem.Copy();
            DataUtil.AddColumn(dtInfo, "TenNCC", null);
            DataUtil.AddColumn(dtInfo, "TenNVLap", null);
            DataRow dr = dtInfo.Rows[0];
            dr["TenNCC"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dtItem.TableName = "dtItem";
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtItem);
            frmReport.ShowReport(this, ds, Name);
        }

        /// <summary>
        /// Prepares a blank document: supplier cleared, creator and CNBP taken from the current
        /// user, SysList defaults applied, the OnLoadYCMH callback run, and all three dates set to
        /// now.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            OnLoadYCMH?.Invoke(this);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            dtpNgayCanHang.Value = DateTime.Now;
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// Once the document is in edit mode, ID2 can no longer be changed. Item IDs already
        /// carried into orders are locked in the grid. Only when at least one exists are supplier,
        /// warehouse, requester and both dates also locked.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            var ids = PosMuaHangs.GetDHMOfYCMH(strID1, Cols.IDItemReft).ToArray();

            if (ids.Length > 0)
            {
                g.LockRow(Cols.ID, ids);
                cboMaKH.AllowEdit = false;
                cboMaKho.AllowEdit = false;
                cboMaNVYeuCau.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                dtpNgayCanHang.AllowEdit = false;
            }
        }

        /// <summary>
        /// Each new grid row gets the document ID1 and zero quantity, price and amount.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, Cols.ID1] = strID1;
            g[e.Row, Cols.SoLuong] = 0;
            g[e.Row, Cols.DonGia] = 0;
            g[e.Row, Cols.ThanhTien] = 0;
        }

        /// <summary>
        /// After a SoLuong or MaKho change, PosMuaHangs.SoLuongTonMax runs with the header
        /// warehouse and creation date. After a SoLuongCW change, editing moves to DonGia. Totals
        /// are recomputed and redraw restored in finally, even if those calls throw.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colName = g.Cols[e.Col].Name;
                if (colName.Equals(Cols.SoLuong) || colName.Equals(Cols.MaKho))
                {
                    PosMuaHangs.SoLuongTonMax(g, Entity.dtItem, cboMaKho.SelectedValue, dtpNgayLap.Value);
                }

                if (colName.Equals(Cols.SoLuongCW))
                {
                    PosUIHelper.StartEditAfterGia(g, Cols.DonGia);
                }
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Enter in the note field starts editing at the grid's first non-fixed cell.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        /// <summary>
        /// Handles an item picked from the grid lookup; null is ignored. The item is bound with
        /// DonGia as the price column, quantity set to 0 and need date to now, and editing then
        /// moves to SoLuong.
        /// </summary>
        public void sf_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, Cols.DonGia);
            CoreCols.SetValue(Cols.SoLuong, g, 0);
            CoreCols.SetValue(Cols.NgayCanHang, g, DateTime.Now);
            PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong);
            TinhTongTien();
        }

        /// <summary>
        /// Exports a table built from the header plus the extra columns that WithNgayThangNam and
        /// WithTienBangChu add.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dt = ExportTableBuilder.WithInfo(Entity.dtInfo)
                .WithNgayThangNam()
                .WithTienBangChu()
                .Build();

            ShowExport(dt);
        }

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
        }
        /// <summary>
        /// Rows chosen in the multi-pick dialog are added to the grid and item table under the
        /// current ID1, then totals are recomputed.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, Entity.dtItem, rows, strID1);
                TinhTongTien();
            });
        }

        /// <summary>
        /// Does nothing unless a data row is selected and its MaBienThe is non-empty. Deletion then
        /// goes through CallDeleteRows, which is given TinhTongTien.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            if (g.Row <= 0 || string.IsNullOrEmpty(g.GetValueString(Cols.MaBienThe, ""))) return;
            if (string.IsNullOrEmpty(Convert.ToString(g[g.Row, Cols.MaBienThe]))) return;

            g.CallDeleteRows(TinhTongTien);
        }

        /// <summary>
        /// When no supplier row is selected, currency and price list stay as they were. Otherwise
        /// the currency follows the supplier's MaTien.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            var row = cboMaKH.SelectedRow;
            if (row != null)
            {
                cboMaTien.SelectedValue = Fields.ToText(row[Cols.MaTien]);
                var maBG = Fields.ToText(row[Cols.MaBG]);
                // The supplier's own price list is applied when the supplier has one; otherwise
                // the first price list is chosen.
                if (string.IsNullOrEmpty(maBG))
                {
                    cboMaBG.SelectFirstItem();
                }
                else
                {
                    cboMaBG.SelectedValue = maBG;
                }
            }
        }



        #endregion

        #region Layout

        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Besides sizes, g requires MaHang (aaColNotNull), starts with 51 rows of height 20, and
        /// gets its AfterEdit, ValidateEdit and AfterAddRow handlers here. The Load handler
        /// attached here is empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 210);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 423);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 381);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Size = new System.Drawing.Size(1225, 381);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.g.Location = new System.Drawing.Point(-1, 3);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 377);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // S03F_YeuCauMuaHang
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S03F_YeuCauMuaHang";
            this.Text = "YÊU CẦU MUA HÀNG";
            this.Load += new System.EventHandler(this.S03F_YeuCauMuaHang_Load);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
