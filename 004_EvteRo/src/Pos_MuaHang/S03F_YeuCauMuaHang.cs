/*
 * Runs a form for one document with a header row (entity.drInfo and dtInfo) and item lines in
 * entity.dtItem, which grid g shows. The first argument of each Field attribute names a header
 * column. Lines can be typed in, picked with the multi-item picker, imported from a DHB search by
 * frmDDH_SelectItem, or imported by FromTDM, and the two imports also append source links to
 * entity.IDRefs. Grid edits recheck stock limits and recompute totals through TinhTongTien.
 * BeforeSave stops the save on messages from CheckDataBeforeSave, PrepareSaveData copies grid
 * totals and strID1 into the rows, and Save writes both tables through the same DbExecutor. When
 * PosMuaHangs.GetDHMOfYCMH reports an order number for this document, editing, deleting and some
 * header fields are restricted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.FlexGrid;

using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;

using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Common;
using EvteRo.LotDate;
using EvteRo.BanHang;


namespace EvteRo.Pos_MuaHang
{
    [MenuForm("lblS03F_YeuCauMuaHang")]
    public class S03F_YeuCauMuaHang : SydaraChungTu
    {
        /// <summary>
        /// NewMode invokes this after SysList.Populate and before it sets the three dates to now,
        /// so a subscriber can prefill a new document, but any date the subscriber sets is
        /// overwritten.
        /// </summary>
        public Action<S03F_YeuCauMuaHang> OnLoadYCMH;
        /// <summary>
        /// InitializeComponent creates this container and Dispose releases it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Opens an empty form: the empty MaPhieu makes the constructor choose Status_Form.New.
        /// </summary>
        public S03F_YeuCauMuaHang() : this("", false)
        {
        }

        /// <summary>
        /// MaPhieu and copy go straight to YeuCauMuaHangEntity, which holds the header and item
        /// tables used by every other method.
        /// </summary>
        public S03F_YeuCauMuaHang(string MaPhieu, bool copy)
        {
            InitializeComponent();
            g.AfterEdit += g_AfterEdit;
            g.ValidateEdit += g_ValidateEdit;
            g.AfterAddRow += g_AfterAddRow;
            entity = new YeuCauMuaHangEntity(MaPhieu, copy);
            // Example: ("X1", false) gives ReadOnly when IsCopy is false, and ("", any value)
            // gives New. The test reads the IsCopy property, not the copy argument.
            Mode = (!string.IsNullOrEmpty(MaPhieu) && !IsCopy) ? Status_Form.ReadOnly : Status_Form.New;
        }

        /// <summary>
        /// The first attribute argument is the header column name, and the same names (MaKH, MaDA,
        /// Field1 to Field5, LoaiCT) are written directly into entity.drInfo by FromTDM.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label = "Nhà cung cấp", Width = FieldWidth.Columns_1)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Columns_1)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("MaNVYeuCau", typeof(LookupNhanVien), Label = "Nhân viên YC", Width = FieldWidth.Columns_1)]
        public SydaraComboBox cboMaNVYeuCau { get; set; }

        [FieldTLeft("MaBPYeuCau", typeof(LookupBoPhan), Label = "Bộ phận YC", Width = FieldWidth.Columns_1)]
        public SydaraComboBox cboMaBPYeuCau { get; set; }

        [FieldTLeft("MaNVMua", typeof(LookupNhanVien), Label = "Nhân viên mua", Width = FieldWidth.Columns_1)]
        public SydaraComboBox cboMaNVMua { get; set; }

        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Columns_1)]
        public SydaraComboBox cboMaHopDong { get; set; }

        /// <summary>
        /// FromTDM fills this column with the source's ID2LSX value.
        /// </summary>
        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.Columns_1)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Columns_2)]
        public TextEditor txtGhiChu { get; set; }

        /// <summary>
        /// CheckDataBeforeSave checks this for a missing or invalid code. ReadOnlyMode and EditMode
        /// lock it, and btnF5_Click passes its text to DeleteYeuCauMuaHang.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Columns_2)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Columns_2)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// Required. CheckDataBeforeSave rejects an empty value and moves focus here if no earlier
        /// check failed.
        /// </summary>
        [FieldTRight("NgayCanHang", Label = "Ngày cần hàng", Width = FieldWidth.Columns_2)]
        public DateTimeEditor dtpNgayCanHang { get; set; }

        /// <summary>
        /// Its list comes from SysList.cboLoaiYCMH. frmDDH_SelectItem selects "DHB", and FromTDM
        /// writes "SX" to the same header column.
        /// </summary>
        [FieldTRight("LoaiYeuCau", Label = "Loại ĐN", Width = FieldWidth.Columns_2)]
        public SydaraComboBox cboLoaiYeuCau { get; set; }

        /// <summary>
        /// NewMode sets this to CurrentUser.EmpID, and SetEnableControl keeps it disabled in every
        /// mode.
        /// </summary>
        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Columns_2)]
        public SydaraComboBox cboMaNVLap { get; set; }

        /// <summary>
        /// cboMaKH_aaItemChanged chooses this from the selected supplier row.
        /// </summary>
        [FieldBLeft("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Columns_2)]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// FromTDM writes ID1SO, ID2SO and MaTP into Field1, Field2 and Field3, and DVTTP and IDSO
        /// into Field4 and Field5.
        /// </summary>
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Columns_2)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Columns_2)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Columns_2)]
        public TextEditor txtField3 { get; set; }

        /// <summary>
        /// Set from the supplier's MaTien when a supplier is picked. When left empty,
        /// GetDataForSave stores ThamSoHeThong.DongTienNguyenTe.
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Columns_2)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Columns_2)]
        public DateTimeEditor dtpNgayHT { get; set; }

        /// <summary>
        /// PreEdit refuses editing when this header column reads "Close". Setupform builds its list
        /// for entity.Counter.MaCounter.
        /// </summary>
        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Columns_2)]
        public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set; }

        /// <summary>
        /// PrepareSaveData overwrites this with VCTypes.YCMuaHang on each save.
        /// </summary>
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Columns_2)]
        public TextEditor txtLoaiCT { get; set; }

        /// <summary>
        /// NewMode fills this from CurrentUser.MaCNBP.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Columns_2)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Columns_2)]
        public AdaCheckBox chkKhoaSo { get; set; }

        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Columns_2)]
        public TextEditor txtField4 { get; set; }

        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Columns_2)]
        public TextEditor txtField5 { get; set; }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.LeftPanel,
                FieldCategory.RightPanel,
                FieldCategory.LinePanel,
                FieldCategory.TopRightPanel
            };
        }

        /// <summary>
        /// Appends to the base toolbar. The multi-item picker button is added only when
        /// PosThietLap.AP_ChonNhieuMaHangChungTu is true, and the other four buttons are always
        /// added after it.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();
            if (PosThietLap.AP_ChonNhieuMaHangChungTu == true)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }
            buttons.Add(ButtonEvent.WithClick("btnSoSanhGia", "So sánh giá", btnSoSanhGia_Click));
            buttons.Add(ButtonEvent.WithClick("btnViewSoLuong", "Tình trạng SL mua", btnViewSoLuong_Click));
            buttons.Add(ButtonEvent.WithClick("btnTimDHB", "Chon ĐH bán", btnTimDHB_Click));
            buttons.Add(ButtonEvent.WithClick("btnCreateDHM", "Tạo đơn hàng mua", btnCreateDHM_Click));
            return buttons;
        }

        /// <summary>
        /// Passes the document id and its header ApprovalStatus to PosMuaHangs.CreateDHM_FromYCMH.
        /// Nothing on this form is reloaded afterwards.
        /// </summary>
        protected void btnCreateDHM_Click(object sender, EventArgs e)
        {
            string ApprovalStatus = CoreCols.GetString("ApprovalStatus", entity.drInfo);
            PosMuaHangs.CreateDHM_FromYCMH(strID1, ApprovalStatus);
        }

        protected void btnTimDHB_Click(object sender, EventArgs e)
        {
            // The search runs store S03S_TaoYCMH with a hidden type of 0 and groups results by
            // ID2Ref. Multiple = true lets several rows be returned to OnSelected.
            ReportDef reportMaster = ReportDef.New("")
                .WithStore("S03S_TaoYCMH")
                .WithGrid("S03S_TaoYCMH_DHB.g")
                .WithGroupBy("ID2Ref")
                .WithShowOnGroup("TenHang", "TenKH", 1)
                .WithSystemParam(true, true, true, false)
                .AddTextbox("ID1", "Số đơn hàng", SqlDbType.NVarChar)
                .ComboMaKH("MaKH", "Khách hàng")
                .AddHidden("type", SqlDbType.Int, 0)
                .ComboMaHang("MaHang", "Mã hàng");

            var frm = new SearchChungTuSingle(new SearchRequest
            {
                Multiple = true,
                ReportMaster = reportMaster,
                OnSelected = (ctx) =>
                {
                    // Invoke runs frmDDH_SelectItem on the thread that owns this form, where the
                    // grid and its bound table are changed, and UIBlock wraps that whole step.
                    UIBlock.Block(this, () =>
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            frmDDH_SelectItem(ctx);
                        });
                    });
                }
            });

            frm.Owner = this;
            // Show keeps the search modeless and owned by this form, so this method returns before
            // any selection arrives.
            frm.Show();
        }

        /// <summary>
        /// Replaces the lines with the chosen search rows. Each new line takes SoLuong from the
        /// source's SoLuongCL, is evaluated for TienHang and ThanhTien, and adds one DonHangBan
        /// link to entity.IDRefs.
        /// </summary>
        void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                // Lines are cleared first, so an import discards lines entered earlier.
                // entity.IDRefs is not cleared, so each import appends its links to those already
                // there.
                this.Entity.ClearRows();
                cboLoaiYeuCau.SelectedValue = "DHB";
                // Only columns found in the search table are copied, so item columns it lacks keep
                // their NewRow defaults.
                var cols = DataUtil.GetColumns(ctx.dtItem);
                foreach (var sel in ctx.rowsItem)
                {
                    var ndr = entity.dtItem.NewRow();
                    DataUtil.CopyRow(sel, ndr, cols);
                    // Example: a source row with SoLuongCL 7 gives a line with SoLuong 7, whatever
                    // SoLuong the source row held.
                    CoreCols.SetValue(Cols.SoLuong, ndr, CoreCols.GetDouble("SoLuongCL", sel));
                    entity.dtItem.Rows.Add(ndr);
                    // Runs after Rows.Add. TienHang is evaluated before ThanhTien, so a ThanhTien
                    // formula that uses TienHang sees the new value.
                    g.Eval(ndr, Cols.TienHang);
                    g.Eval(ndr, Cols.ThanhTien);
                    // GhiChu is built from ctx.dtItem, not from sel, so every link added in one
                    // import gets the same GetValueList result over IDItemReft joined with ",".
                    entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, ndr),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, ndr),
                        FromLoai = VCTypes.DonHangBan,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ","),
                    });
                }
                FormatGrid();
            }
            finally { g.Redraw = true; }
            // Redraw is restored in finally even if a row fails. TinhTongTien sits outside the
            // finally, so it runs only when the loop finishes without an exception.
            TinhTongTien();
        }

        private void btnViewSoLuong_Click(object sender, EventArgs e)
        {
            // colListAll gathers the values of every line, so the store receives all item codes
            // and ids in one call.
            string maHangs = g.colListAll("MaHang");
            string id1s = g.colListAll("ID1");
            var dt = Db.FetchTable("S10S_ViewSoLuong",
                       "@MaHang", SqlDbType.NVarChar, maHangs,
                       "@ID1", SqlDbType.NVarChar, id1s,
                       "@type", SqlDbType.SmallInt, 0,
                       "@lang", SqlDbType.NVarChar, CurrentUser.Language
                    );

            if (dt.Rows.Count <= 0 || dt == null)
            {
                Msg.Warning("không có hàng hóa");
                return;
            }
            // BulkMode is set on the definition before ShowView displays the result table with the
            // S10S_ViewSoLuong_YCMH.g layout.
            var def = TalriRo.Dynamics.DynamicViewDefinition
                .New("S10S_ViewSoLuong_YCMH.g", "Tình trạng SL mua");
            def.Data = dt;
            def.BulkMode = true;

            TalriRo.Dynamics.DynamicView.ShowView(this, def);
        }

        /// <summary>
        /// Sends every MaHang in the grid to S03S_SoSanhGiaMua and shows the result modally with no
        /// filter. An empty result only shows a warning.
        /// </summary>
        private void btnSoSanhGia_Click(object sender, EventArgs e)
        {
            string maHangs = g.colListAll("MaHang");
            var dt = Db.FetchTable("S03S_SoSanhGiaMua",
                       "@MaHang", SqlDbType.NVarChar, maHangs,
                       "@type", SqlDbType.SmallInt, 0,
                       "@lang", SqlDbType.NVarChar, CurrentUser.Language
                    );

            if (dt.Rows.Count <= 0 || dt == null)
            {
                Msg.Warning("không có hàng hóa");
                return;
            }
            FormSearch frm = new FormSearch();
            frm.WithTitle("So sánh giá các nhà cung cấp")
               .WithTable(dt)
               .WithGrid("S03S_SoSanhGiaMua_YCMH.g")
               .WithFilter("");
            frm.ShowDialog();
        }

        /// <summary>
        /// Appends lines from S01S_TPXK_FTDM for the ids in id1List and fills header columns from
        /// its first row. Existing lines are kept, unlike in frmDDH_SelectItem.
        /// </summary>
        public void FromTDM(string id1List, string id2List)
        {
            try
            {
                g.Redraw = false;
                var dt = Db.FetchTable("S01S_TPXK_FTDM",
                    "@ID1", SqlDbType.NVarChar, id1List,
                    "@lang", SqlDbType.NVarChar, lg,
                    "@Type", SqlDbType.NVarChar, 1);

                // With no rows the header is left untouched and the loop adds nothing, but the
                // finally below still restores Redraw and recomputes totals.
                if (dt.Rows.Count > 0)
                {
                    var drPara = dt.Rows[0];
                    // Example mapping: the source's ID1LSX goes to header id2ref, its ID2LSX to
                    // MaDA, its MaNVLap to MaNVYeuCau, and id1List itself to id1ref.
                    CoreCols.SetValue("id1ref", entity.drInfo, id1List);
                    CoreCols.SetValue("id2ref", entity.drInfo, CoreCols.GetString("ID1LSX", drPara));
                    CoreCols.SetValue("MaDA", entity.drInfo, CoreCols.GetString("ID2LSX", drPara));
                    CoreCols.SetValue("MaKH", entity.drInfo, CoreCols.GetString("MaKH", drPara));
                    CoreCols.SetValue("Field1", entity.drInfo, CoreCols.GetString("ID1SO", drPara));
                    CoreCols.SetValue("Field2", entity.drInfo, CoreCols.GetString("ID2SO", drPara));
                    CoreCols.SetValue("Field5", entity.drInfo, CoreCols.GetString("IDSO", drPara));
                    CoreCols.SetValue("Field3", entity.drInfo, CoreCols.GetString("MaTP", drPara));
                    CoreCols.SetValue("Field4", entity.drInfo, CoreCols.GetString("DVTTP", drPara));
                    CoreCols.SetValue("LoaiCT", entity.drInfo, VCTypes.YCMuaHang);
                    CoreCols.SetValue("GhiChu", entity.drInfo, "từ cân đối nguyên vật liệu ");
                    CoreCols.SetValue("LoaiYeuCau", entity.drInfo, "SX");
                    CoreCols.SetValue("MaNVYeuCau", entity.drInfo, CoreCols.GetString("MaNVLap", drPara));
                    
                }
                foreach (DataRow dr in dt.Rows)
                {
                    var newdr = entity.dtItem.NewRow();
                    CoreCols.SetValue(Cols.TenHang2, newdr, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.TenHang, newdr, CoreCols.GetString(Cols.TenHang, dr));
                    // MaNVL fills both MaHang and MaBienThe, so btnDeleteRow_Click, which needs a
                    // MaBienThe, can remove these lines.
                    CoreCols.SetValue(Cols.MaHang, newdr, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaBienThe, newdr, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaDVT, newdr, CoreCols.GetString("DVTNVL", dr));
                    CoreCols.SetValue(Cols.SoLuong, newdr, CoreCols.GetString("SLYeuCauHH", dr));
                    CoreCols.SetValue(Cols.MaKho, newdr, CoreCols.GetString("KhoNVL", dr));
                    CoreCols.SetValue(Cols.ID1Ref, newdr, CoreCols.GetString("ID1TDM", dr));
                    CoreCols.SetValue(Cols.IDItemReft, newdr, CoreCols.GetString("IDTDM", dr));
                    // The line's ID2Ref takes ID1LSX. The source's own ID1Ref, ID2Ref and
                    // IDItemReft are kept in Field1, Field2 and KhoiLuong.
                    CoreCols.SetValue(Cols.ID2Ref, newdr, CoreCols.GetString("ID1LSX", dr));
                    CoreCols.SetValue("TenDVT", newdr, CoreCols.GetString("TenDVTNVL", dr));
                    CoreCols.SetValue("Field1", newdr, CoreCols.GetString(Cols.ID1Ref, dr));
                    CoreCols.SetValue("Field2", newdr, CoreCols.GetString(Cols.ID2Ref, dr));
                    CoreCols.SetValue("KhoiLuong", newdr, CoreCols.GetString(Cols.IDItemReft, dr));
                    CoreCols.SetValue("Field3", newdr, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", newdr, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("Field5", newdr, CoreCols.GetString("MaKH", dr));
                    CoreCols.SetValue("Huy", newdr, 0);
                    // strID1 ties the line to this document. GetDataForSave stamps it again before
                    // saving.
                    CoreCols.SetValue("ID1", newdr, strID1);
                    entity.dtItem.Rows.Add(newdr);
                    // Links from this path use FromLoai "TDM" and a fixed note, one per line.
                    entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, newdr),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, newdr),
                        FromLoai = "TDM",
                        GhiChu = "Tính định mức -> yêu cầu mua hàng"
                    });
                }
                // AfterFormat runs instead of FormatGrid, and no Eval is done, so TienHang and
                // ThanhTien of these lines are not evaluated here. TinhTongTien runs in finally,
                // even when the import throws.
                g.AfterFormat();
            }
            finally { g.Redraw = true; TinhTongTien(); }
        }

        private void S03F_YeuCauMuaHang_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns false after a warning when CheckKhoaSo returns true or the status is "Close".
        /// When GetDHMOfYCMH reports an order number, it returns true only if
        /// PosThietLap.ChoSuaDHMDaLapHDM is set and the user answers Yes.
        /// </summary>
        protected override bool PreEdit()
        {
            // Editing is refused here when CheckKhoaSo returns true or the header status is
            // "Close".
            if (entity.CheckKhoaSo() || CoreCols.GetString(Cols.TrangThaiCT, Entity.dtInfo.Rows[0]).Equals("Close"))
            {
                Msg.Warning("Chứng từ đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !");
                return false;
            }
            // sdh is the order number text, and an empty or null value means no order is reported
            // for this document.
            string sdh = PosMuaHangs.GetDHMOfYCMH(strID1);

            if (!string.IsNullOrEmpty(sdh))
            {
                // Example: with the setting on, Yes returns true and No returns false. With it
                // off, the warning shows the order number and false is returned.
                if (PosThietLap.ChoSuaDHMDaLapHDM)
                {
                    if (Msg.Question("Đã tạo đơn hàng cho chứng từ này. Số đơn hàng: " + sdh + " , bạn có muốn sửa một số thông tin ") == DialogResult.Yes)
                    {
                        return true; //edit cac thong tin khac tren forrm
                    }
                    else return false;
                }
                else
                {
                    Msg.Warning("Đã tạo đơn hàng cho chứng từ này. Số đơn hàng : " + sdh + " , không được phép chỉnh sửa ");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Validation messages stop the save first. For a new document a true CheckKhoaSo also
        /// stops it, with no message from this method. Only then is base.BeforeSave consulted.
        /// </summary>
        protected override bool BeforeSave()
        {
            string text = CheckDataBeforeSave();

            if (!string.IsNullOrEmpty(text))
            {
                Msg.Warning(text);
                return false;
            }
            if (IsNewForm == true)
            {
                if (entity.CheckKhoaSo())
                {
                    return false;
                }
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Deletion is refused when CheckKhoaSo returns true or an order number exists. Otherwise
        /// DeleteYeuCauMuaHang receives the id, the displayed code, ApprovalStatus (0 when absent)
        /// and DoClose.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;
            string sx = PosMuaHangs.GetDHMOfYCMH(strID1);
            if (!string.IsNullOrEmpty(sx))
            {
                Msg.Warning("Đã tạo đơn hàng cho chưng từ này, không được phép xóa. Số đơn hàng: " + sx);
                return;
            }
            PosMuaHangs.DeleteYeuCauMuaHang(strID1, txtID2.Text, CoreCols.GetInt("ApprovalStatus", entity.drInfo, 0), DoClose);

            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e) //in
        {
            PrintBC();
        }

        /// <summary>
        /// Wires header events and lookup keys, then grid editors. sf_aaItemSelected is passed as
        /// the callback of the item-code grid combo.
        /// </summary>
        protected override void Setupform()
        {
            txtGhiChu.KeyDown += this.txtGhiChu_aaKeyDown;
            cboMaKH.aaItemChanged += this.cboMaKH_aaItemChanged;

            // These keys repeat the lookup types already given in the Field attributes.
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

            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sf_aaItemSelected);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LookupKho.ComboGrid_MaKho(g);

            // Hinh thức lấy giá
            g.RegisterComboEditor("MaKH", "LookupNhaCungCap");
            // DonGia gets a combo editor over LookupLichSuGiaMuaDonGia, and the grid's MaKH column
            // gets the supplier lookup.
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
     
        }

        /// <summary>
        /// IsEnable is not read and the base method is not called, so this override only keeps
        /// cboMaNVLap disabled.
        /// </summary>
        protected override void SetEnableControl(Boolean IsEnable)
        {
            cboMaNVLap.Enabled = false;
        }
        
        /// <summary>
        /// Collects every failure into one string and focuses the first failing header control. An
        /// empty result means the data passed.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string result = "";
            // FocusState keeps only the first failure: 1 for the code and 4 for the date. The
            // switch maps state n to case n-1. Example: a valid code and an empty date give 4,
            // case 3, and focus on dtpNgayCanHang.
            var FocusState = 0;
            if (txtID2.IsMissingID2)
            {
                result = "Chưa nhập mã phiếu." + "\r\n";
                if (FocusState == 0)
                    FocusState = 1;
            }
            string msgValidate = "";
            if (!(txtID2.IsValidNhapMa(ref msgValidate)))
            {
                result += string.Format("Mã phiếu {0}\r\n", msgValidate);
                if (FocusState == 0)
                    FocusState = 1;
            }

            // An empty grid adds a message but sets no focus.
            if (g.IsEmpty)
            {
                result += "Chưa nhập hàng hoá." + "\r\n";
            }

            if (dtpNgayCanHang.IsEmpty)
            {
                result += "Ngày cần hàng không được để trống.";
                if (FocusState == 0)
                    FocusState = 4;
            }

            switch (FocusState - 1)
            {
                case 0:
                    txtID2.Focus();
                    break;
                case 1:
                    cboMaNVLap.Focus();
                    break;
                case 2:
                    cboMaKH.Focus();
                    break;
                case 3:
                    dtpNgayCanHang.Focus();
                    break;
            }

            // The line check runs after focusing. The first accessible line with an empty MaDVT
            // appends its message and returns at once, so only one missing unit is reported.
            foreach (DataRow dr in entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;

                if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"], "")))
                {
                    result += "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr["MaHang"], "");
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// TyGia is the currency combo's aaValueName only when PosThietLap.QLDaTienTe is on;
        /// otherwise it is the string "1".
        /// </summary>
        private void GetDataForSave()
        {
            if (cboMaTien.IsEmpty)
            {
                entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            entity.dtInfo.Rows[0]["Huy"] = 0;
            // The header totals are the line grid's totals, which the list and reports read.
            entity.dtInfo.Rows[0]["TienHang"] = g.GetSubTotal(Cols.TienHang);
            entity.dtInfo.Rows[0]["TongTien"] = g.GetSubTotal(Cols.ThanhTien);

            // Every accessible line gets strID1 and Huy 0, and TenHang2 is made to mirror TenHang,
            // so imported lines also carry this document's id.
            foreach (DataRow dr in entity.dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = strID1;
                    dr["Huy"] = 0;
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                }
            }
        }

        protected override void PrepareSaveData()
        {
            GetDataForSave();
            // Set after GetDataForSave, so LoaiCT is forced on every save whatever FromTDM or a
            // copied source stored.
            dtInfo.Rows[0]["LoaiCT"] = VCTypes.YCMuaHang;
        }

        /// <summary>
        /// The header table is keyed on ID1 and the item table on ID. Both updates run on the db
        /// passed in.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            db.ExecUpdate("S03T_YCMuaHang_INFO", "ID1", dtInfo);
            db.ExecUpdate("S03T_YCMuaHang_Item", "ID", dtItem);
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S03F_YeuCauMuaHang.g", 0);
        }

        /// <summary>
        /// Copies of both tables are used, so the added name columns never reach the entity tables
        /// that Save writes.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();
            DataTable dt_info = entity.dtInfo.Copy();
            dt_info.TableName = "dtInfo";
            DataTable dt_Item = entity.dtItem.Copy();

            // Put additional custom data to dtInfo for report
            DataUtil.AddColumn(dt_info, "TenNCC");
            DataUtil.AddColumn(dt_info, "TenNVLap");

            // Supplier and creator names are taken from the combos' display values and written to
            // the copied header row 0 only.
            DataRow dr_add = dt_info.Rows[0];
            dr_add["TenNCC"] = cboMaKH.aaValueName;
            dr_add["TenNVLap"] = cboMaNVLap.aaValueName;

            dt_Item.TableName = "dtItem";

            ds.Tables.Add(dt_info);
            ds.Tables.Add(dt_Item);

            frmReport.ShowReport(this, ds, Name);
        }

        /// <summary>
        /// cboMaKH is cleared first. If clearing raises aaItemChanged, SelectedRow is null, so
        /// currency and price list are left as they are.
        /// </summary>
        protected override void NewMode()
        {
            this.cboMaKH.SelectedValue = "";
            this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            this.txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            OnLoadYCMH?.Invoke(this);
            this.dtpNgayLap.Value = DateTime.Now;
            this.dtpNgayHT.Value = DateTime.Now;
            this.dtpNgayCanHang.Value = DateTime.Now;
        }
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }
        /// <summary>
        /// When GetDHMOfYCMH with "IDItemReft" returns values, grid lines whose ID is among them
        /// are locked and five header fields become read-only. With no values those fields stay
        /// editable.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            string[] s = PosMuaHangs.GetDHMOfYCMH(strID1, "IDItemReft").ToArray();
            if (s.Length > 0)
            {
                g.LockRow("ID", s);
                cboMaKH.AllowEdit = false;
                cboMaKho.AllowEdit = false;
                cboMaNVYeuCau.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                dtpNgayCanHang.AllowEdit = false;
            }
        }
        /// <summary>
        /// A new line starts with this document's id and zeros for quantity, price and amount, so
        /// totals computed before input count it as 0.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "DonGia"] = 0;
            g[e.Row, "ThanhTien"] = 0;
        }

        /// <summary>
        /// After SoLuong or MaKho, stock limits are rechecked over all lines using the header
        /// warehouse and creation date. After SoLuongCW, editing moves to DonGia. Totals are
        /// recomputed in finally for any column.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var s = g.Cols[e.Col].Name;
                if (s.Equals("SoLuong") || s.Equals("MaKho"))
                {
                    PosMuaHangs.SoLuongTonMax(g, entity.dtItem, cboMaKho.SelectedValue, dtpNgayLap.Value);
                }
                if (s.Equals("SoLuongCW"))
                {
                    PosUIHelper.StartEditAfterGia(g, "DonGia", -1);
                }
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Only Enter moves on to the grid's first cell, so header entry flows into line entry.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;

            g.StartEditFirstCell();
        }

        /// <summary>
        /// A null row does nothing. Otherwise it binds the picked item with DonGia as the price
        /// column, resets SoLuong to 0 and NgayCanHang to now, then starts editing SoLuong.
        /// </summary>
        public void sf_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "DonGia");
            CoreCols.SetValue("SoLuong", g, 0);
            CoreCols.SetValue("NgayCanHang", g, DateTime.Now);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
            TinhTongTien();
        }


        /// <summary>
        /// Only entity.dtInfo feeds the export table, so item lines are not included. TongTien is
        /// the column handed to WithTienBangChu.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable dt = ExportTableBuilder.WithInfo(entity.dtInfo).WithNgayThangNam().WithTienBangChu(0, "TongTien").Build();
            ShowExport(dt);
        }

        private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
            // Lot and date checks for incoming lines are delegated to LotDateHelper.
            LotDateHelper.ValidateLotDateNhap(g, e);
        }

        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            // Picked rows are added through ChonMaHang_Multi with strID1 and two null arguments,
            // and totals are recomputed after they are added.
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, entity.dtItem, rows, strID1, null, null);
                TinhTongTien();
            });
        }

        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // A row index above 0 and a non-empty MaBienThe are both required. The second test
            // reads the same cell by index.
            if (this.g.Row <= 0 || string.IsNullOrEmpty(this.g.GetValueString("MaBienThe", ""))) return;
            if (string.IsNullOrEmpty(Convert.ToString(this.g[this.g.Row, "MaBienThe"]))) return;

            // TinhTongTien is handed to CallDeleteRows as its callback.
            this.g.CallDeleteRows(this.TinhTongTien);
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            var drMaKH = cboMaKH.SelectedRow;
            if (drMaKH != null)
            {
                // Example: a supplier row with MaTien set and MaBG empty selects that currency and
                // the first price list.
                cboMaTien.SelectedValue = Fields.ToText(drMaKH["MaTien"], "");
                var maBG = Fields.ToText(drMaKH["MaBG"], "");
                // The supplier's price list is used when the supplier has one. Otherwise the first
                // price list is picked.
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes the inherited panels and grid, sets aaColNotNull to MaHang and hooks
        /// S03F_YeuCauMuaHang_Load.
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
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(-1, 3);
            this.g.Size = new System.Drawing.Size(1223, 377);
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
    }
}
