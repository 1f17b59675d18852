/*
 * Declares a document-entry form whose header controls are bound to columns of an info row, and
 * whose item rows are shown in the grid g, backed by Entity.dtItem. Item rows come from manual
 * entry, from a multi-select search over sales-order lines (S03S_TaoYCMH), or from FromTDM
 * (S01S_TPXK_FTDM). Each source row also records an IDRefItem back to where it came from. Saving
 * runs BeforeSave, which calls CheckDataBeforeSave, and then Save, which calls GetDataForSave
 * before writing the info table and then the item table. Editing, deleting and some header fields
 * are blocked once PosMuaHangs.GetDHMOfYCMH returns a DHM number for strID1. Most grid changes end
 * with TinhTongTien so the totals stay current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using EvteRo.BanHang;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.Pos_Common;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using EvteRo;
using PrineVo.Reports;
using static PrineVo.Views;
using TalriRo.Dynamics;

namespace EvteRo.Pos_MuaHang
{
    [MenuForm("lblS03F_YeuCauMuaHang")]
    public class S03F_YeuCauMuaHang : SydaraFormChungTu
    {
        /// <summary>
        /// Hook that NewMode invokes after SysList.Populate and before the three date pickers are
        /// set to now, so any date a subscriber writes there is overwritten.
        /// </summary>
        public Action<S03F_YeuCauMuaHang> OnLoadYCMH;

        #region Các biến mở rộng

        /// <summary>
        /// Each attribute binds the control to the named column, places it in the panel matching
        /// the attribute kind, and for combos names its lookup type; Setupform sets the same lookup
        /// types again.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label = "Nhà cung cấp", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaKho { get; set; }
        [FieldTLeft("MaNVYeuCau", typeof(LookupNhanVien), Label = "Nhân viên YC", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaNVYeuCau { get; set; }
        [FieldTLeft("MaBPYeuCau", typeof(LookupBoPhan), Label = "Bộ phận YC", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaBPYeuCau { get; set; }
        [FieldTLeft("MaNVMua", typeof(LookupNhanVien), Label = "Nhân viên mua", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaNVMua { get; set; }
        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaHopDong { get; set; }
        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaDA { get; set; }
        /// <summary>
        /// The Enter key here moves editing into the grid (see txtGhiChu_aaKeyDown); FromTDM fills
        /// this column with fixed text.
        /// </summary>
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtGhiChu { get; set; }

        //RIGHT
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtID2 { get; set; }
        /// <summary>
        /// NewMode sets this picker, NgayHT and NgayCanHang to the current time; EditMode locks
        /// NgayLap and NgayCanHang once a DHM number exists.
        /// </summary>
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public PrineVo.DateTimeEditor dtpNgayLap { get; set; }
        [FieldTRight("NgayCanHang", Label = "Ngày cần hàng", Width = FieldWidth.Double)]
        public PrineVo.DateTimeEditor dtpNgayCanHang { get; set; }
        /// <summary>
        /// Its list comes from SysList.cboLoaiYCMH in Setupform; frmDDH_SelectItem selects "DHB",
        /// and FromTDM writes "SX" into the info row.
        /// </summary>
        [FieldTRight("LoaiYeuCau", Label = "Loại ĐN", Width = FieldWidth.Double)]
        public SydaraComboBox cboLoaiYeuCau { get; set; }

        //BOT LEFT
        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNVLap { get; set; }
        /// <summary>
        /// Set by cboMaKH_aaItemChanged from the chosen supplier's MaBG, or to the first entry when
        /// that is empty.
        /// </summary>
        [FieldBLeft("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaBG { get; set; }
        /// <summary>
        /// FromTDM fills the generic Field1..Field5 columns of the info row with ID1SO, ID2SO,
        /// MaTP, DVTTP and IDSO from the first source row.
        /// </summary>
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField3 { get; set; }

        //BOT RIGHT
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaTien { get; set; }
        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public PrineVo.DateTimeEditor dtpNgayHT { get; set; }
        /// <summary>
        /// PreEdit refuses editing when the info row's TrangThaiCT equals "Close"; the item list
        /// comes from LookupTrangThaiCT for the entity's counter.
        /// </summary>
        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)]
        public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set; }
        /// <summary>
        /// Shown read-only. FromTDM writes VCTypes.YCMuaHang into LoaiCT, and NewMode puts the
        /// user's MaCNBP into the next field.
        /// </summary>
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtLoaiCT { get; set; }
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtMaCNBP { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Double)]
        public PrineVo.AdaCheckBox chkKhoaSo { get; set; }
        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField4 { get; set; }
        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField5 { get; set; }
        #endregion

        #region Tab method

        /// <summary>
        /// One panel per field attribute kind used above (TLeft, TRight, BLeft, BRight), in that
        /// order.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.TLeft, FieldCategory.TRight, FieldCategory.BLeft, FieldCategory.BRight };
        }
        #endregion

        #region Button method

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            // Keeps the base buttons. The multi-select button is added only when
            // AP_ChonNhieuMaHangChungTu is on; the other four are always appended in this order.
            var lst = base.GetToolbarButtons();
            if (PosThietLap.AP_ChonNhieuMaHangChungTu) { lst.Add(ButtonEvent.WithClick(name: "btnChonMaHang", text: "Chọn nhiều mã hàng", handler: this.btnChonMaHang_Click)); }
            lst.Add(ButtonEvent.WithClick(name: "btnSoSanhGia", text: "So sánh giá", handler: btnSoSanhGia_Click));
            lst.Add(ButtonEvent.WithClick(name: "btnViewSoLuong", text: "Tình trạng SL mua", handler: btnViewSoLuong_Click));
            lst.Add(ButtonEvent.WithClick(name: "btnTimDHB", text: "Chon ĐH bán", handler: btnTimDHB_Click));
            lst.Add(ButtonEvent.WithClick(name: "btnCreateDHM", text: "Tạo đơn hàng mua", handler: btnCreateDHM_Click));
            return lst;
        }
        protected void btnCreateDHM_Click(object sender, EventArgs e)
        {
            // ApprovalStatus is read as text from the info row and passed unchanged with strID1;
            // any rule about which status may create a DHM lives in PosMuaHangs.
            var status = CoreCols.GetString("ApprovalStatus", entity.drInfo);
            PosMuaHangs.CreateDHM_FromYCMH(strID1, status);
        }
        protected void btnTimDHB_Click(object sender, EventArgs e)
        {
            // The search lists store S03S_TaoYCMH results grouped by ID2Ref, with TenHang and
            // TenKH shown on the group row. It filters on a free-text ID1, optional MaKH and
            // MaHang combos, and a hidden type of 0.
            var rpMaster = ReportDef.New("")
                .WithStore("S03S_TaoYCMH")
                .WithGrid("S03S_TaoYCMH_DHB.g")
                .WithGroupBy("ID2Ref")
                .WithShowOnGroup("TenHang", "TenKH", ShowOnGroupLocation.Left)
                .WithSystemParam()
                .AddTextbox("ID1", "Số đơn hàng", SqlDbType.NVarChar, "")
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .AddHidden("type", SqlDbType.Int, 0)
                .ComboMaHang("MaHang", "Mã hàng", "", true);

            // The search window is non-modal and allows multiple selection. Its callback blocks
            // this form's UI and uses Invoke so that frmDDH_SelectItem touches the grid on the
            // form's own thread.
            var frm = new SearchChungTuSingle(new SearchRequest
            {
                Multiple = true,
                ReportMaster = rpMaster,
                OnSelected = (ctx) =>
                {
                    UIBlock.Block(this, () =>
                    {
                        Invoke(new MethodInvoker(delegate
                        {
                            frmDDH_SelectItem(ctx);
                        }));
                    });
                }
            });
            // With this form as Owner, the search window stays tied to it while the user keeps
            // working here.
            frm.Owner = this;
            frm.Show();
        }
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            // Replaces the whole item list with the selected sales-order lines. Grid redraw is off
            // during the bulk insert and back on before totals are recomputed.
            g.Redraw = false;
            // Existing rows are cleared first, so choosing orders a second time replaces the
            // earlier selection instead of appending to it.
            Entity.ClearRows();
            cboLoaiYeuCau.SelectedValue = "DHB";
            // Only the columns of the search result table are copied into each new item row; other
            // item columns keep their defaults.
            var columns = DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow dr in ctx.rowsItem)
            {
                var row = Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, row, columns);
                // The requested quantity is the source line's SoLuongCL, not its SoLuong; for
                // example, SoLuongCL 12 gives SoLuong 12, and TienHang and ThanhTien are then
                // evaluated from it.
                CoreCols.SetValue(Cols.SoLuong, row, CoreCols.GetDouble("SoLuongCL", dr));
                Entity.dtItem.Rows.Add(row);
                g.Eval(row, Cols.TienHang);
                g.Eval(row, Cols.ThanhTien);

                // One reference is added per copied row, so two lines of the same order give two
                // refs with the same FromID1. GhiChu gets the comma-joined IDItemReft of every row
                // in ctx.dtItem, so it is the same list on each ref.
                Entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, row),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, row),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
                });
            }

            FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }
        private void btnViewSoLuong_Click(object sender, EventArgs e)
        {
            // colListAll joins the column over all grid rows with ";", e.g. "A01;B02"; iD1 is
            // built the same way, and both go to S10S_ViewSoLuong with type 0 and the user's
            // language.
            string maHang = g.colListAll("MaHang", ";", false);
            string iD1 = g.colListAll("ID1", ";", false);
            DataTable dt = Db.FetchTable("S10S_ViewSoLuong", "@MaHang", SqlDbType.NVarChar, maHang
                , "@ID1", SqlDbType.NVarChar, iD1, "@type", SqlDbType.SmallInt, 0, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            if (dt.Rows.Count <= 0 || dt == null)
            {
                Msg.Warning("không có hàng hóa");
            }
            else
            {
                // Shows the returned rows in bulk mode using the grid layout
                // S10S_ViewSoLuong_YCMH.g.
                var def = DynamicViewDefinition
                    .New("S10S_ViewSoLuong_YCMH.g", "Tình trạng SL mua");
                def.Data = dt;
                def.BulkMode = true;

                DynamicView.ShowView(this, def);
            }
        }

        private void btnSoSanhGia_Click(object sender, EventArgs e)
        {
            // Only the ";"-joined MaHang list is sent here. The result opens in a modal FormSearch
            // with layout S03S_SoSanhGiaMua_YCMH.g and an empty filter.
            string maHang = g.colListAll("MaHang", ";", false);
            DataTable dt = Db.FetchTable("S03S_SoSanhGiaMua", "@MaHang", SqlDbType.NVarChar, maHang,
                "@type", SqlDbType.SmallInt, 0, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            if (dt.Rows.Count <= 0 || dt == null)
            {
                Msg.Warning("không có hàng hóa");
            }
            else
            {
                var frm = new FormSearch();
                frm.WithTitle("So sánh giá các nhà cung cấp").WithTable(dt).WithGrid("S03S_SoSanhGiaMua_YCMH.g").WithFilter("");
                frm.ShowDialog();
            }
        }

        public void FromTDM(string id1List, string id2List)
        {
            try
            {
                g.Redraw = false;
                var dt = Db.FetchTable("S01S_TPXK_FTDM",
                    "@ID1", SqlDbType.NVarChar, id1List,
                    "@lang", SqlDbType.NVarChar, this.lg,
                    "@Type", SqlDbType.NVarChar, 1);

                // With no rows, the header is left untouched and no items are added; the finally
                // block still restores redraw and recomputes totals.
                if (dt.Rows.Count > 0)
                {
                    var drTPXK = dt.Rows[0];
                    // id1ref stores the whole id1List passed in, while id2ref and MaDA take ID1LSX
                    // and ID2LSX of the first row only.
                    CoreCols.SetValue("id1ref", Entity.drInfo, id1List);
                    CoreCols.SetValue("id2ref", Entity.drInfo, CoreCols.GetString("ID1LSX", drTPXK));
                    CoreCols.SetValue("MaDA", Entity.drInfo, CoreCols.GetString("ID2LSX", drTPXK));
                    CoreCols.SetValue("MaKH", Entity.drInfo, CoreCols.GetString("MaKH", drTPXK));
                    CoreCols.SetValue("Field1", Entity.drInfo, CoreCols.GetString("ID1SO", drTPXK));
                    CoreCols.SetValue("Field2", Entity.drInfo, CoreCols.GetString("ID2SO", drTPXK));
                    CoreCols.SetValue("Field5", Entity.drInfo, CoreCols.GetString("IDSO", drTPXK));
                    CoreCols.SetValue("Field3", Entity.drInfo, CoreCols.GetString("MaTP", drTPXK));
                    CoreCols.SetValue("Field4", Entity.drInfo, CoreCols.GetString("DVTTP", drTPXK));
                    CoreCols.SetValue("LoaiCT", Entity.drInfo, VCTypes.YCMuaHang);
                    CoreCols.SetValue("GhiChu", Entity.drInfo, "từ cân đối nguyên vật liệu ");
                    CoreCols.SetValue("LoaiYeuCau", Entity.drInfo, "SX");
                    CoreCols.SetValue("MaNVYeuCau", Entity.drInfo, CoreCols.GetString("MaNVLap", drTPXK));
                }

                foreach (DataRow dr in dt.Rows)
                {
                    // Each source row is mapped column by column. MaNVL fills both MaHang and
                    // MaBienThe, which btnDeleteRow_Click requires to be non-empty, so these rows
                    // can be deleted.
                    var drItem = Entity.dtItem.NewRow();
                    CoreCols.SetValue(Cols.TenHang2, drItem, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.TenHang, drItem, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.MaHang, drItem, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaBienThe, drItem, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaDVT, drItem, CoreCols.GetString("DVTNVL", dr));
                    // The quantity comes from SLYeuCauHH as a string value.
                    CoreCols.SetValue(Cols.SoLuong, drItem, CoreCols.GetString("SLYeuCauHH", dr));
                    CoreCols.SetValue(Cols.MaKho, drItem, CoreCols.GetString("KhoNVL", dr));
                    CoreCols.SetValue(Cols.ID1Ref, drItem, CoreCols.GetString("ID1TDM", dr));
                    CoreCols.SetValue(Cols.IDItemReft, drItem, CoreCols.GetString("IDTDM", dr));
                    CoreCols.SetValue(Cols.ID2Ref, drItem, CoreCols.GetString("ID1LSX", dr));
                    CoreCols.SetValue("TenDVT", drItem, CoreCols.GetString("TenDVTNVL", dr));
                    CoreCols.SetValue("Field1", drItem, CoreCols.GetString(Cols.ID1Ref, dr));
                    CoreCols.SetValue("Field2", drItem, CoreCols.GetString(Cols.ID2Ref, dr));
                    // KhoiLuong receives the source row's IDItemReft value, and Field1/Field2 its
                    // ID1Ref/ID2Ref.
                    CoreCols.SetValue("KhoiLuong", drItem, CoreCols.GetString(Cols.IDItemReft, dr));
                    CoreCols.SetValue("Field3", drItem, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", drItem, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("Field5", drItem, CoreCols.GetString("MaKH", dr));
                    CoreCols.SetValue("Huy", drItem, 0);
                    // ID1 is set here to the current strID1; GetDataForSave writes it again on
                    // every accessible row before saving.
                    CoreCols.SetValue("ID1", drItem, strID1);
                    Entity.dtItem.Rows.Add(drItem);

                    // Each item row gets a reference with FromLoai "TDM", built from the ID1Ref
                    // (ID1TDM) and ID2Ref (ID1LSX) just copied into it.
                    Entity.IDRefs.Add(new IDRefItem()
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, drItem),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, drItem),
                        FromLoai = "TDM",
                        GhiChu = "Tính định mức -> yêu cầu mua hàng"
                    });
                }

                g.AfterFormat();
            }
            finally
            {
                // Runs even when the fetch throws, so the grid is never left with redraw switched
                // off.
                g.Redraw = true;
                TinhTongTien();
            }
        }
        #endregion

        private void S03F_YeuCauMuaHang_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens a blank document: an empty MaPhieu makes the form start in insert mode.
        /// </summary>
        public S03F_YeuCauMuaHang()
            : this("", false)
        {
        }
        public S03F_YeuCauMuaHang(string MaPhieu, bool copy)
        {
            InitializeComponent();
            // The entity is built before Mode is computed, and Mode is Insert when MaPhieu is
            // empty or IsCopy is true, otherwise Modify.
            entity = new YeuCauMuaHangEntity(MaPhieu, copy);
            Mode = string.IsNullOrEmpty(MaPhieu) || IsCopy ? Status_Form.Insert_Form : Status_Form.Modify_Form;
        }
        private IContainer components = null;

        #region Check Data & Save

        protected override bool PreEdit()
        {
            // Editing is refused when the period is locked or the status is "Close"; either
            // condition alone is enough.
            if (entity.CheckKhoaSo() || CoreCols.GetString(Cols.TrangThaiCT, Entity.dtInfo.Rows[0]).Equals("Close"))
            {
                Msg.Warning("Chứng từ đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !");
                return false;
            }

            // After the lock and status checks, an existing DHM number blocks editing. When
            // ChoSuaDHMDaLapHDM is on, the user may confirm and edit anyway; otherwise a warning
            // is shown and false is returned.
            string DHMNo = PosMuaHangs.GetDHMOfYCMH(strID1);
            if (!string.IsNullOrEmpty(DHMNo))
            {
                if (PosThietLap.ChoSuaDHMDaLapHDM)
                {
                    if (Msg.Question($"Đã tạo đơn hàng cho chứng từ này. Số đơn hàng: {DHMNo} , bạn có muốn sửa một số thông tin ") == DialogResult.Yes)
                    {
                        return true;
                    }
                    return false;
                }
                Msg.Warning($"Đã tạo đơn hàng cho chứng từ này. Số đơn hàng : {DHMNo} , không được phép chỉnh sửa ");
                return false;
            }
            return true;
        }

        protected override bool BeforeSave()
        {
            // Field validation runs first and shows every collected message at once. Only then is
            // CheckKhoaSo checked, and only for new forms; that branch returns false without a
            // message from this method.
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }

            if (IsNewForm && entity.CheckKhoaSo()) { return false; }
            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Deletion stops silently here when CheckKhoaSo is true, and with a warning when a DHM
            // number exists. Otherwise the delete gets the ApprovalStatus (0 when missing) and
            // DoClose as its completion action.
            if (entity.CheckKhoaSo()) { return; }

            string DHMNo = PosMuaHangs.GetDHMOfYCMH(strID1);

            if (!string.IsNullOrEmpty(DHMNo))
            {
                Msg.Warning("Đã tạo đơn hàng cho chưng từ này, không được phép xóa. Số đơn hàng: " + DHMNo);
                return;
            }

            PosMuaHangs.DeleteYeuCauMuaHang(strID1, txtID2.Text, CoreCols.GetInt("ApprovalStatus", entity.drInfo, 0), DoClose);
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Kiểm tra dữ liệu đầu vào trước khi save
        /// </summary>
        /// <returns>Chuỗi thông báo nếu dữ liệu không hợp lệ, rỗng nếu OK</returns>
        private string CheckDataBeforeSave()
        {
            // msg accumulates all messages. focus keeps the first failing control: 1 is the ID2
            // box and 4 the needed-by date, while an empty grid adds a message without moving
            // focus. Example: ID2 empty and date empty gives both messages and focus 1.
            string msg = "";
            int focus = 0;

            if (txtID2.IsEmpty)
            {
                msg = "Chưa nhập mã phiếu.\r\n";
                if (focus == 0) focus = 1;
            }

            string invalidChars = "";
            // IsValidNhapMa fills invalidChars with the characters it rejects, and those are
            // placed in the message.
            if (!txtID2.IsValidNhapMa(ref invalidChars))
            {
                msg += $"Mã phiếu {invalidChars}\r\n";
                if (focus == 0) focus = 1;
            }

            if (g.IsEmpty)
            {
                msg += "Chưa nhập hàng hoá.\r\n";
            }

            if (dtpNgayCanHang.IsEmpty)
            {
                msg += "Ngày cần hàng không được để trống.";
                if (focus == 0) focus = 4;
            }

            switch (focus)
            {
                case 1: txtID2.Focus(); break;
                case 2: cboMaNVLap.Focus(); break;
                case 3: cboMaKH.Focus(); break;
                case 4: dtpNgayCanHang.Focus(); break;
            }

            // Rows that CanAccess rejects are skipped. The loop returns at the first row without
            // MaDVT, so at most one unit message is added, after focus has already moved.
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) { continue; }

                if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"])))
                {
                    msg += "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr["MaHang"]);
                    return msg;
                }
            }

            return msg;
        }

        /// <summary>
        /// Chuẩn bị dữ liệu trước khi lưu
        /// </summary>
        private void GetDataForSave()
        {
            // Called from Save before writing. It defaults the currency, sets TyGia to the
            // currency combo's aaValueName or "1" when QLDaTienTe is off, and marks the header not
            // cancelled.
            if (cboMaTien.IsEmpty) { Entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe; }

            Entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            Entity.dtInfo.Rows[0]["Huy"] = 0;

            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                // Only rows that CanAccess accepts are re-keyed and un-cancelled, and only on them
                // is TenHang2 copied from TenHang.
                if (DataUtil.CanAccess(dr))
                {
                    // Rows added before strID1 was known (AfterAddRow, FromTDM) get their ID1
                    // refreshed here, so saved items point to the current header.
                    dr["ID1"] = strID1;
                    dr["Huy"] = 0;
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                }
            }
        }

        protected override void Save(DbExecutor db)
        {
            // GetDataForSave must run first, because the updates below persist the MaTien, TyGia,
            // Huy, ID1 and TenHang2 values it writes; the header table is updated by ID1 before
            // the items by ID.
            GetDataForSave();
            
            db.ExecUpdate("S03T_YCMuaHang_INFO", "ID1", dtInfo);
            db.ExecUpdate("S03T_YCMuaHang_Item", "ID", dtItem);
        }

        #endregion

        #region Methods

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S03F_YeuCauMuaHang.g");
        }

        private void PrintBC()
        {
            // Works on copies, so the added TenNCC and TenNVLap columns never reach the entity
            // tables being saved. The tables are named dtInfo and dtItem for the report, which is
            // chosen by the form's Name.
            DataSet ds = new DataSet();

            var dtInfo = Entity.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";

            var dtItem = Entity.dtItem.Copy();

            DataUtil.AddColumn(dtInfo, "TenNCC");
            DataUtil.AddColumn(dtInfo, "TenNVLap");

            DataRow dr = dtInfo.Rows[0];
            dr["TenNCC"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dtItem.TableName = "dtItem";

            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtItem);

            frmReport.ShowReport(this, ds, Name);
        }
        #endregion

        protected override void NewMode()
        {
            // Clears the supplier and sets the creator to the current user before SysList.Populate
            // and the OnLoadYCMH hook run.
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
            // The document code cannot be changed once the record is only being viewed.
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            // With "IDItemReft", the call returns item IDs already used by a DHM; those grid rows
            // are locked by ID, and the supplier, warehouse, requester and both dates are frozen.
            string[] SoDH = PosMuaHangs.GetDHMOfYCMH(strID1, "IDItemReft").ToArray();
            if (SoDH.Length != 0)
            {
                g.LockRow("ID", SoDH);
                cboMaKH.AllowEdit = false;
                cboMaKho.AllowEdit = false;
                cboMaNVYeuCau.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                dtpNgayCanHang.AllowEdit = false;
            }
        }

        /// <summary>
        /// Whatever IsEnable is, the creator picker stays disabled in every mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
        }

        protected override void Setupform()
        {
            // Subscribes the Enter handler on GhiChu and the supplier-change handler, then sets
            // each header lookup and the grid combo editors.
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
            // Choosing an item in the grid's MaHang combo calls sf_aaItemSelected; the unit combo
            // shows TenDVT.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sf_aaItemSelected);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboEditor("MaKH", "LookupNhaCungCap");
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
        }
        private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // A new grid row takes the current strID1 and starts with zero quantity, price and
            // amount.
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "DonGia"] = 0;
            g[e.Row, "ThanhTien"] = 0;
        }
        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {

            try
            {
                g.Redraw = false;
                // Editing SoLuong or MaKho rechecks stock limits against the header warehouse and
                // NgayLap; after SoLuongCW the cursor moves to DonGia. The finally block always
                // recomputes totals and redraws.
                string colName = g.Cols[e.Col].Name;

                if (colName.Equals("SoLuong") || colName.Equals("MaKho"))
                {
                    PosMuaHangs.SoLuongTonMax(g, Entity.dtItem, cboMaKho.SelectedValue, dtpNgayLap.Value);
                }

                if (colName.Equals("SoLuongCW"))
                {
                    PosUIHelper.StartEditAfterGia(g, "DonGia");
                }
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        #region Events
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) { return; }

            // Enter starts editing at the first non-fixed row and column of the grid.
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        public void sf_aaItemSelected(DataRow dr)
        {
            // A null selection is ignored. Otherwise the item is bound with its DonGia, the
            // current row's SoLuong is reset to 0 and NgayCanHang set to now, and editing moves to
            // SoLuong.
            if (dr == null) { return; }

            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "DonGia");
            CoreCols.SetValue("SoLuong", g, 0);
            CoreCols.SetValue("NgayCanHang", g, DateTime.Now);

            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");

            TinhTongTien();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // The export uses the header row and adds day, month and year parts plus the amount in
            // words computed from TongTien.
            var exDef = ExportTableBuilder.WithInfo(Entity.dtInfo)
                .WithNgayThangNam()
                .WithTienBangChu(ColSum: "TongTien")
                .Build();

            base.ShowExport(exDef);
        }
        #endregion

        private void g_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            // Lot and date values in the grid are checked as they are entered.
            LotDateHelper.ValidateLotDateNhap(g, e);
        }
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                // The chosen rows are added to the grid and item table under strID1, and totals
                // are recomputed afterwards.
                PosUIHelper.ChonMaHang_Multi(g, Entity.dtItem, rows, strID1, null, null, 0, false);
                TinhTongTien();
            });
        }
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // Nothing is deleted when no data row is selected or the row's MaBienThe is empty;
            // after deletion, TinhTongTien runs as the callback.
            if (g.Row <= 0 || string.IsNullOrEmpty(g.GetValueString("MaBienThe", ""))) { return; }
            if (string.IsNullOrEmpty(Convert.ToString(g[g.Row, "MaBienThe"]))) { return; }

            g.CallDeleteRows(TinhTongTien);
        }
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            // Picking a supplier copies its currency. Its price list is applied when the supplier
            // has one of its own; otherwise the first price list is chosen.
            var drNCC = cboMaKH.SelectedRow;
            // When no supplier row is selected, the currency and price list keep their current
            // values.
            if (drNCC != null)
            {
                cboMaTien.SelectedValue = Fields.ToText(drNCC["MaTien"]);
                var maBG = Fields.ToText(drNCC["MaBG"]);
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
                // Only the container created in InitializeComponent is disposed here; the rest is
                // left to the base form.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            base.SuspendLayout();
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            this.tabFormInfo.Location = new System.Drawing.Point(2, 210);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 423);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 381);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 381);
            this.g.aaColNotNull = "MaHang";
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(-1, 3);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 377);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            base.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(1240, 673);
            base.Name = "S03F_YeuCauMuaHang";
            this.Text = "YÊU CẦU MUA HÀNG";
            this.Load += new System.EventHandler(this.S03F_YeuCauMuaHang_Load);
            base.Controls.SetChildIndex(this.pnlBottom, 0);
            base.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();

            base.ResumeLayout(false);
        }
    }
}
