/*
 * Runs a Windows Forms edit screen for one glass-cutting ticket. The screen keeps three
 * DataTables: source sheets in dtNguon, cut results in dtKetQua, and sheets waiting to be cut in
 * dtCho. Edits to length, width or sheet count go through the column-changed handlers, which
 * recompute m² and then call CapNhatTongHop to rewrite the area, yield and material-cost summary.
 * The SydaraFormEdit lifecycle overrides bind the tables, sync the combos and reload the waiting
 * list, and Save stores the ticket as a draft through PhieuCatRepository. The post and cancel
 * buttons run repository calls inside Db.ExecTran and then reload. The status value (0 draft, 1
 * posted, 9 cancelled) decides which buttons are enabled and whether editing is allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using FontAwesome.Sharp;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Phiếu cắt kính: chọn loại kính (mã phôi), thêm nguồn cắt (tấm phôi hoặc mẩu kính dư trong kho),
    /// tick tấm chờ cắt để đưa vào phiếu, khai kính dư; tổng hợp m², tỷ lệ sử dụng phôi và giá vốn NVL.
    /// Ghi kho: tấm thành phẩm chuyển "Đã cắt", sinh phiếu xuất kho phôi và phiếu nhập kho kính dư.
    /// Phiếu đã ghi kho không sửa được, chỉ hủy.
    /// </summary>
    [MenuForm(MauIn, MauIn)]
    public class S06F_PhieuCatKinh : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Serves both as the MenuForm attribute arguments and as the report template name that
        /// btnInPhieu_Click passes to frmReport.ShowReport.
        /// </summary>
        public const string MauIn = "S06F_PhieuCatKinh";

        /// <summary>
        /// CapNhatTinhTrang colours the status label with these: MauXanh for posted, MauCam for new
        /// or draft, MauXam for cancelled. gKetQua_CellFormatting uses NenDu as the background of
        /// leftover-glass rows.
        /// </summary>
        private static readonly System.Drawing.Color MauXanh = System.Drawing.Color.FromArgb(0x16, 0xA3, 0x4A);
        private static readonly System.Drawing.Color MauCam = System.Drawing.Color.FromArgb(0xD9, 0x77, 0x06);
        private static readonly System.Drawing.Color MauXam = System.Drawing.Color.FromArgb(0x64, 0x74, 0x8B);
        private static readonly System.Drawing.Color NenDu = System.Drawing.Color.FromArgb(0xFF, 0xFA, 0xF2);

        DataTable dtNguon;   // nguồn cắt (xuất kho NVL)
        DataTable dtKetQua;  // kết quả cắt: thành phẩm và kính dư
        DataTable dtCho;     // tấm chờ cắt — chỉ để tick đưa vào phiếu
        /// <summary>
        /// DongBoO raises this flag while it pushes header values into the combos. It clears the
        /// flag before calling NapKinhDu itself, so the leftover list is rebuilt once rather than
        /// once per combo.
        /// </summary>
        bool dangGan;        // đang gán giá trị lên combo, không phản ứng ValueChanged

        private IContainer components = null;
        private System.Windows.Forms.Label lblTrangThai;
        private System.Windows.Forms.Label lblMaTen;
        private System.Windows.Forms.Label lblTinhTrangPhieu;
        private System.Windows.Forms.Label lblChiTietPhieu;
        private NormalButton btnGhiKho;
        private NormalButton btnInPhieu;
        private NormalButton btnInTemDu;
        private NormalButton btnHuyPhieu;
        private SydaraLabel lblHdrThongTin;
        private TextEditor txtSoPhieu;
        private DateEditor dtpNgayCat;
        private SydaraComboBox cboMaHang;
        private System.Windows.Forms.Label lblNguonTam;
        private SydaraComboBox cboMaNVCat;
        private TextEditor txtMayCat;
        private SydaraComboBox cboMaKhoXuat;
        private SydaraComboBox cboMaKhoDu;
        private TextEditor txtGhiChu;
        private SydaraNumber txtPheKg;
        private SydaraLabel lblHdrNguon;
        private NormalButton btnThemPhoi;
        private SydaraComboBox cboKinhDu;
        private NormalButton btnThemDu;
        private NormalButton btnXoaNguon;
        private FlatGrid gNguon;
        private SydaraLabel lblHdrCho;
        private ModernSearchBox txtTimCho;
        private NormalButton btnNapCho;
        private NormalButton btnDuaVao;
        private FlatGrid gCho;
        private SydaraLabel lblHdrKetQua;
        private NormalButton btnThemDuKQ;
        private NormalButton btnXoaKQ;
        private FlatGrid gKetQua;
        private SydaraLabel lblHdrTongHop;
        private System.Windows.Forms.Label lblTongHop;
        private SydaraFieldGrid fgrTinhTrang;
        private SydaraFieldGrid fgrThongTin;
        private SydaraFieldGrid fgrNguon;
        private SydaraFieldGrid fgrCho;
        private SydaraFieldGrid fgrKetQua;
        private SydaraFieldGrid fgrTongHop;
        private SydaraFieldStack stkTrang;
        private System.Windows.Forms.Panel pnlTrang;
        private NormalButton btnHuongDan;
        private SydaraHuongDanDrawer drwHuongDan;

        public S06F_PhieuCatKinh() : this("")
        {
        }

        public S06F_PhieuCatKinh(string id)
        {
            // Must run first, because the handlers hooked below refer to controls that it creates.
            InitializeComponent();
            strID1 = id;
            // An empty id opens the form in add mode. Any other id opens it in edit mode, and
            // IdPhieu later parses that id.
            Mode = string.IsNullOrEmpty(id) ? Status_Form.Add : Status_Form.Edit;

            // Loads the header row, the source rows and the result rows for IdPhieu. The tables go
            // through GanNguon and GanKetQua so that their column-changed handlers are moved onto
            // the new tables.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = PhieuCatRepository.LoadPhieu(IdPhieu);
                GanNguon(PhieuCatRepository.LoadNguon(IdPhieu));
                GanKetQua(PhieuCatRepository.LoadKetQua(IdPhieu));
            };

            // Đổi loại kính thì nạp lại danh sách mẩu kính dư.
            cboMaHang.ValueChanged += (s, e) =>
            {
                if (dangGan) return;
                NapKinhDu();
            };

            // Reapplies the waiting-sheet filter on every keystroke.
            txtTimCho.TextChangedEvent += (s, e) => TimCho();

            // Tints leftover rows in the result grid as they are painted.
            gKetQua.CellFormatting += gKetQua_CellFormatting;

            // CapNhatTieuDe lays out the guide button and the title labels against these toolbar
            // buttons, so it reruns whenever any of them moves or is shown or hidden, and when the
            // form text changes.
            foreach (Control c in new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC })
            {
                c.LocationChanged += (s, e) => CapNhatTieuDe();
                c.VisibleChanged += (s, e) => CapNhatTieuDe();
            }
            TextChanged += (s, e) => CapNhatTieuDe();

            // Refits the page stack whenever the scroll panel or the stack changes size.
            pnlTrang.Resize += (s, e) => DatTrongPanelCuon();

            // The guide drawer gets its text once. It is then kept over the page area whenever the
            // panel moves or resizes.
            drwHuongDan.SetNoiDung(HuongDanPhieuCatKinh.NoiDung());
            pnlTrang.LocationChanged += (s, e) => GiuDrawerTheoTrang();
            pnlTrang.SizeChanged += (s, e) => GiuDrawerTheoTrang();
            ((Control)stkTrang).SizeChanged += (s, e) => DatTrongPanelCuon();

        }

        #region Tiện ích

        long IdPhieu
        {
            // Empty or non-numeric strID1 yields 0, and 0 is treated everywhere as an unsaved
            // ticket: "" gives 0, "42" gives 42.
            get { long x; return long.TryParse(strID1 ?? "", out x) ? x : 0; }
        }

        /// <summary>
        /// Returns 0 when there is no header row, when the row has no TrangThai column, or when the
        /// value is DBNull. A new ticket therefore counts as a draft.
        /// </summary>
        int TrangThai => Entity.drInfo == null
            || !Entity.drInfo.Table.Columns.Contains("TrangThai")
            || Entity.drInfo["TrangThai"] == DBNull.Value
            ? 0 : Convert.ToInt32(Entity.drInfo["TrangThai"]);

        /// <summary>
        /// Gates every editing action on the form: adding and removing rows, loading waiting sheets
        /// and listing leftover pieces.
        /// </summary>
        bool DangSua => Entity.IsNewMode || Entity.IsEditMode;

        // Phiếu giữ nguồn nào thì dùng nguồn đó; phiếu chưa có nguồn thì theo thiết lập.
        string Nguon
        {
            // A ticket whose NguonTam is blank falls back to PhieuCatRepository.NguonTheoThietLap.
            // The value "HDB" selects sale invoices, and anything else selects production orders,
            // in the labels and captions.
            get
            {
                string n = Entity.drInfo == null ? "" : CoreCols.GetString("NguonTam", Entity.drInfo);
                return string.IsNullOrEmpty(n) ? PhieuCatRepository.NguonTheoThietLap : n;
            }
        }

        /// <summary>
        /// Giữ stack trang ở đỉnh panel, rộng bằng vùng client (không cuộn ngang);
        /// AutoScrollMinSize theo chiều cao stack cộng padding.
        /// </summary>
        bool dangDatPanel;

        /// <summary>
        /// Returns at once if a call is already in progress. Moving or resizing stkTrang raises its
        /// SizeChanged event, and changing AutoScrollMinSize can change the panel's client size;
        /// both would call back into this method.
        /// </summary>
        private void DatTrongPanelCuon()
        {
            if (dangDatPanel) return;
            dangDatPanel = true;
            try
            {
                int ox = pnlTrang.Padding.Left;

                // Example: a client width of 1440 with 8 px padding on each side gives a stack
                // width of 1424. Math.Max keeps the width at 0 or more when the panel is very
                // narrow.
                int boRong = Math.Max(0, pnlTrang.ClientSize.Width - pnlTrang.Padding.Horizontal);
                // AutoScrollPosition.Y is negative once the panel is scrolled down. With 8 px top
                // padding and 300 px of scroll, the stack sits at -292 and moves with the scroll.
                int vt = pnlTrang.Padding.Top + pnlTrang.AutoScrollPosition.Y;
                if (stkTrang.Left != ox
                    || stkTrang.Top != vt
                    || stkTrang.Width != boRong)
                    stkTrang.SetBounds(ox, vt, boRong, stkTrang.Height);

                // A width of 0 means no horizontal scrolling is ever required. The height is the
                // stack height plus top and bottom padding, for example 1446 + 16 = 1462.
                var cuon = new Size(0, stkTrang.Height + pnlTrang.Padding.Vertical);
                // Assigns only on change, so the panel does not relayout, and fire resize events
                // again, on every call.
                if (pnlTrang.AutoScrollMinSize != cuon)
                    pnlTrang.AutoScrollMinSize = cuon;
            }
            finally
            {
                dangDatPanel = false;
            }
        }

        protected override void Setupform()
        {
            // Attaches lookup sources to the four header combos. Both warehouse combos share the
            // same lookup.
            cboMaHang.LookupKey = typeof(LookupHangHoa);
            cboMaNVCat.aaInsertRowNull = true;
            cboMaNVCat.LookupKey = typeof(LookupNhanVien);
            cboMaKhoXuat.LookupKey = typeof(LookupKho);
            cboMaKhoDu.LookupKey = typeof(LookupKho);
        }

        /// <summary>
        /// Does nothing, because Save writes the id returned by PhieuCatRepository.LuuNhap back
        /// into the row and strID1 itself.
        /// </summary>
        protected override Action<DbExecutor> FetchIdAction => db => { };

        #endregion

        #region Vòng đời nhập

        /// <summary>
        /// Fills defaults for a new ticket: the current date and time, the configured sheet source,
        /// draft status and the signed-in user's employee code as cutter.
        /// </summary>
        protected override void NewMode()
        {
            var r = Entity.drInfo;
            CoreCols.SetValue("NgayCat", r, DateTime.Now);
            CoreCols.SetValue("NguonTam", r, PhieuCatRepository.NguonTheoThietLap);
            CoreCols.SetValue("TrangThai", r, 0);
            CoreCols.SetValue("MaNVCat", r, PrineVo.CurrentUser.EmpID);

            // Each NewMode binds fresh empty tables, so no rows of a previous ticket remain.
            GanNguon(PhieuCatRepository.LoadNguon(0));
            GanKetQua(PhieuCatRepository.LoadKetQua(0));
            // Must follow the two table bindings, because DinhDang points each grid's DataSource
            // at the current table instance.
            GanLuoi();
        }

        /// <summary>
        /// The tables are already filled by LoadInfoAction, so read-only and edit modes only need
        /// the grids rebound and formatted.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            GanLuoi();
        }

        protected override void EditMode()
        {
            GanLuoi();
        }

        /// <summary>
        /// Syncs the combos from the header row, then fetches waiting sheets for the ticket's
        /// source. The read-only variant skips NapCho, which would return early outside editing
        /// anyway.
        /// </summary>
        protected override void AfterNewMode()
        {
            DongBoO();
            NapCho();
        }

        protected override void AfterEditMode()
        {
            DongBoO();
            NapCho();
        }

        protected override void AfterReadOnlyMode()
        {
            DongBoO();
        }

        /// <summary>
        /// Đưa giá trị từ dòng phiếu lên các combo (tên combo bỏ tiền tố "cbo" là tên cột),
        /// rồi cập nhật nguồn tấm, kính dư, tổng hợp, tình trạng và tiêu đề.
        /// </summary>
        private void DongBoO()
        {
            // The combo name minus its first three characters is the column name, so "cboMaHang"
            // reads column MaHang. SetValue is called only when the case-insensitive text differs,
            // which avoids needless value-changed events.
            var r = Entity.drInfo;
            if (r == null) return;
            dangGan = true;
            try
            {
                foreach (var o in new[] { cboMaHang, cboMaNVCat, cboMaKhoXuat, cboMaKhoDu })
                {
                    string v = CoreCols.GetString(o.Name.Substring(3), r);
                    if (!string.Equals(o.SelectedValue ?? "", v ?? "", StringComparison.OrdinalIgnoreCase))
                        o.SetValue(v);
                }
            }
            finally { dangGan = false; }

            // Reads the effective source, so a ticket with no stored source shows the configured
            // one.
            lblNguonTam.Text = "Nguồn tấm: " + (Nguon == "HDB" ? "hóa đơn bán" : "lệnh sản xuất");
            // Runs after dangGan is cleared, so the leftover list matches the glass type that was
            // just assigned.
            NapKinhDu();
            CapNhatTongHop();
            CapNhatTinhTrang();
            CapNhatTieuDe();
        }

        protected override bool PreEdit()
        {
            // Only a draft (status 0) can be opened for editing. Posted and cancelled tickets are
            // refused with a message, and the base PreEdit is not reached.
            if (TrangThai != 0)
            {
                Msg.Warning("Chỉ sửa được phiếu nháp. Phiếu đã ghi kho: hủy rồi lập phiếu mới.");
                return false;
            }
            return base.PreEdit();
        }

        protected override void ApplyControls()
        {
            base.ApplyControls();
            // Refreshes the status card after the base class has applied control states, so the
            // button enablement set there wins.
            CapNhatTinhTrang();
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // Chỉ khi thêm mới / sửa mới được sửa lưới và dùng các nút nhập liệu.
            bool heThong = DangSua;

            // The ticket number is typed only when the ticket is created and stays locked
            // afterwards.
            txtSoPhieu.AllowEdit = Entity.IsNewMode;
            gNguon.AllowEditing = heThong;
            // The grids never add or delete rows on their own. Rows come and go only through the
            // buttons, which also renumber sources and refresh the leftover and waiting lists.
            gNguon.AllowAddNew = false;
            gNguon.AllowDelete = false;

            gKetQua.AllowEditing = heThong;
            gKetQua.AllowAddNew = false;
            gKetQua.AllowDelete = false;

            gCho.AllowEditing = heThong;
            gCho.AllowAddNew = false;
            gCho.AllowDelete = false;

            foreach (var o in new Control[] { btnThemPhoi, btnThemDu, btnXoaNguon, cboKinhDu,
                btnNapCho, btnDuaVao, btnThemDuKQ, btnXoaKQ, txtTimCho })
                o.Enabled = heThong;

            fgrCho.Visible = heThong;   // chỉ hiện khi đang lập / sửa phiếu

            CapNhatTieuDe();
            CapNhatTinhTrang();
        }

        private void btnHuongDan_Click(object sender, EventArgs e)
        {
            // Opens or closes the guide drawer sized to the current page area.
            drwHuongDan.DaoTrangThai(pnlTrang.Bounds);
        }

        private void GiuDrawerTheoTrang()
        {
            // Repositions only a visible drawer; a hidden one is placed again when it is next
            // opened.
            if (drwHuongDan.Visible)
                drwHuongDan.HienTrong(pnlTrang.Bounds);
        }

        private void CapNhatTieuDe()
        {
            // Derives the mode text from the entity. The guide button and toolbar buttons are then
            // handed to NutHuongDan.DatTruoc, and the labels and buttons to
            // TieuDeDanhMuc.CanhNhan, which lay them out in that order.
            lblTrangThai.Text = Entity.IsNewMode ? "Thêm mới"
                : Entity.IsEditMode ? "Đang sửa" : "Đang xem";
            NutHuongDan.DatTruoc(this, btnHuongDan,
                new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC });
            Pos_DanhMuc.TieuDeDanhMuc.CanhNhan(this, lblTrangThai, lblMaTen,
                new Control[] { btnHuongDan, btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC });

            var r = Entity.drInfo;
            // Blank parts are dropped before joining. SoPhieu "PC01", MaHang "K5" and an empty
            // TenHang give "PC01 · K5".
            lblMaTen.Text = r == null ? "" : string.Join(" · ", new[]
            {
                CoreCols.GetString("SoPhieu", r), CoreCols.GetString("MaHang", r), CoreCols.GetString("TenHang", r)
            }.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        #endregion

        #region Lưới
        /// <summary>
        /// Detaches the handler from the previous table, so a replaced table no longer triggers
        /// area recalculation. The new table must not be null.
        /// </summary>
        void GanNguon(DataTable t)
        {
            if (dtNguon != null) dtNguon.ColumnChanged -= Nguon_ColumnChanged;
            dtNguon = t;
            dtNguon.ColumnChanged += Nguon_ColumnChanged;
        }

        /// <summary>
        /// Adds M2Tam when the table lacks it, holding the area of one sheet as M2 divided by SoTam
        /// (at least 1). For example, M2 3.6 with SoTam 3 gives 1.2. KetQua_ColumnChanged rescales
        /// finished rows from this value. AcceptChanges stops the added values from leaving loaded
        /// rows flagged as changed.
        /// </summary>
        void GanKetQua(DataTable t)
        {
            if (dtKetQua != null) dtKetQua.ColumnChanged -= KetQua_ColumnChanged;

            // cột tạm: m² một tấm, dùng để tính lại m² khi đổi số tấm
            if (!t.Columns.Contains("M2Tam"))
            {
                t.Columns.Add("M2Tam", typeof(double));
                foreach (DataRow r in t.Rows)
                {
                    int st = Math.Max(1, CoreCols.GetInt("SoTam", r, 0));
                    r["M2Tam"] = CoreCols.GetDouble("M2", r) / st;
                }
                t.AcceptChanges();
            }

            dtKetQua = t;

            dtKetQua.ColumnChanged += KetQua_ColumnChanged;
        }

        /// <summary>
        /// Reacts only to DoDai, DoRong or SoTam on rows that are not deleted. Writing M2 raises
        /// this event again, but that column fails the filter and returns.
        /// </summary>
        void Nguon_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            string c = e.Column.ColumnName;
            if (e.Row.RowState == DataRowState.Deleted
                || (c != "DoDai" && c != "DoRong" && c != "SoTam"))
                return;
            // mẩu kính dư giữ nguyên m² lấy từ kho
            if (CoreCols.GetString("LoaiNguon", e.Row) == "DU") return;
            // The area of one sheet comes from LenhSXKinhService.M2MotTam and is multiplied by
            // SoTam (at least 1), then rounded to 4 decimals. M2 is written only when the value
            // differs.
            var m2 = Math.Round(LenhSXKinhService.M2MotTam(CoreCols.GetDouble("DoDai", e.Row), CoreCols.GetDouble("DoRong", e.Row), 0d, 1)
                                * Math.Max(1, CoreCols.GetInt("SoTam", e.Row, 0)), 4);
            if (CoreCols.GetDouble("M2", e.Row) != m2) e.Row["M2"] = m2;
            CapNhatTongHop();
        }

        /// <summary>
        /// Uses the same column filter as the source handler. A leftover row is always one piece,
        /// so its area is recomputed from its own length and width.
        /// </summary>
        void KetQua_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            string c = e.Column.ColumnName;
            if (e.Row.RowState == DataRowState.Deleted
                || (c != "DoDai" && c != "DoRong" && c != "SoTam"))
                return;
            double m2;
            // A finished row rescales the stored per-sheet area instead. M2Tam 1.2 with SoTam
            // changed to 5 gives 6.0, while editing the length or width of a finished row leaves
            // M2 as it is.
            if (CoreCols.GetString("Loai", e.Row) == "DU")
                m2 = LenhSXKinhService.M2MotTam(CoreCols.GetDouble("DoDai", e.Row), CoreCols.GetDouble("DoRong", e.Row), 0d, 1);
            else
                m2 = CoreCols.GetDouble("M2Tam", e.Row) * Math.Max(1, CoreCols.GetInt("SoTam", e.Row, 0));
            m2 = Math.Round(m2, 4);
            if (CoreCols.GetDouble("M2", e.Row) != m2) e.Row["M2"] = m2;
            CapNhatTongHop();
        }

        #region Định dạng lưới và nguồn

        /// <summary>
        /// Each column spec is {column, caption, width, number format or null, editable,
        /// alignment}. The spec's position in the array becomes the display position, and the first
        /// array lists columns that are hidden.
        /// </summary>
        private void GanLuoi()
        {
            var trai = DataGridViewContentAlignment.MiddleLeft;
            var phai = DataGridViewContentAlignment.MiddleRight;
            var giua = DataGridViewContentAlignment.MiddleCenter;

            DinhDang(gNguon, dtNguon,
                new[] { "ID", "PhieuCatID", "LoaiNguon", "KinhDuID", "MaHang" },
                new object[][]
                {
                    new object[] { "STT", "#", 45, null, false, giua },
                    new object[] { "LoaiText", "Loại nguồn", 100, null, false, trai },
                    new object[] { "MaDu", "Mã dư", 110, null, false, trai },
                    new object[] { "SoLot", "Kiện / lô", 160, null, true, trai },
                    new object[] { "IdLot", "ID lô", 110, null, true, trai },
                    new object[] { "DoDai", "Dài", 90, "#,##0.###", true, phai },
                    new object[] { "DoRong", "Rộng", 90, "#,##0.###", true, phai },
                    new object[] { "SoTam", "Số tấm", 75, "#,##0", true, phai },
                    new object[] { "M2", "m²", 90, "#,##0.###", false, phai },
                    new object[] { "ViTri", "Vị trí", 140, null, true, trai },
                });

            DinhDang(gKetQua, dtKetQua,
                new[] { "ID", "PhieuCatID", "STT", "Loai", "TamID", "IDItemHD", "ID1HD",
                        "KinhDuID", "Kg", "M2Tam" },
                new object[][]
                {
                    new object[] { "LoaiText", "Loại", 105, null, false, trai },
                    new object[] { "MaTam", "Mã tấm / mã dư", 125, null, false, trai },
                    new object[] { "ChungTu", Nguon == "HDB" ? "Hóa đơn" : "Lệnh SX", 125, null, false, trai },
                    new object[] { "KhachHang", "Khách hàng", 190, null, false, trai },
                    new object[] { "DoDai", "Dài", 85, "#,##0.###", true, phai },
                    new object[] { "DoRong", "Rộng", 85, "#,##0.###", true, phai },
                    new object[] { "SoTam", "Số tấm", 70, "#,##0", true, phai },
                    new object[] { "M2", "m²", 85, "#,##0.###", false, phai },
                    new object[] { "NguonSTT", "Từ nguồn", 80, null, true, giua },
                    new object[] { "ViTri", "Vị trí (kính dư)", 140, null, true, trai },
                    new object[] { "GhiChu", "Ghi chú", 180, null, true, trai },
                });

            // Formats the waiting grid and then refreshes the summary, so a freshly bound ticket
            // shows its totals straight away.
            GanLuoiCho();
            CapNhatTongHop();
        }

        // tấm chờ cắt: tick chọn rồi đưa vào phiếu
        void GanLuoiCho()
        {
            // Before the first NapCho, the grid is bound to an empty table shaped by
            // PhieuCatRepository.BangTamCho.
            if (dtCho == null) dtCho = PhieuCatRepository.BangTamCho();
            var trai = DataGridViewContentAlignment.MiddleLeft;
            var phai = DataGridViewContentAlignment.MiddleRight;
            var giua = DataGridViewContentAlignment.MiddleCenter;

            gCho.WithCheckColumn("Chon");   // cột Chon hiển thị dạng checkbox

            DinhDang(gCho, dtCho,
                new[] { "TamID", "IDItemHD", "ID1HD", "M2Tam" },
                new object[][]
                {
                    new object[] { "Chon", "", 40, null, true, giua },
                    new object[] { "MaTam", "Mã tấm", 120, null, false, trai },
                    new object[] { "ChungTu", Nguon == "HDB" ? "Hóa đơn" : "Lệnh SX", 125, null, false, trai },
                    new object[] { "KhachHang", "Khách hàng", 200, null, false, trai },
                    new object[] { "MaHang", "Mã kính", 90, null, false, trai },
                    new object[] { "TenHang", "Tên kính", 200, null, false, trai },
                    new object[] { "DoDai", "Dài", 85, "#,##0.###", false, phai },
                    new object[] { "DoRong", "Rộng", 85, "#,##0.###", false, phai },
                    new object[] { "SoTam", "Số tấm", 70, "#,##0", false, phai },
                    new object[] { "M2", "m²", 85, "#,##0.###", false, phai },
                });

            // Rebinding drops the grid's filter, so the current search text is applied again.
            TimCho();
        }

        /// <summary>
        /// Binds the table, hides the listed columns and applies each column spec. Redraw stays off
        /// until the finally block, so an exception part-way still turns drawing back on.
        /// </summary>
        static void DinhDang(FlatGrid g, DataTable t, string[] an, object[][] cot)
        {
            g.Redraw = false;   // gán nguồn + định dạng cột xong mới vẽ lại một lần
            try
            {
                g.DataSource = t;
                g.SetFormatGrid("", 0);
                foreach (string c in an) g.Column(c).Visible(false);

                int n = 0;
                foreach (var x in cot)
                {
                    string ten = (string)x[0];
                    var ch = g.Column(ten).Caption((string)x[1]).Width((int)x[2])
                              .AllowEdit((bool)x[4]).Move(n++);
                    // Only columns with a format string get one; text columns keep the grid
                    // default.
                    if (x[3] != null) ch.Format((string)x[3]);
                    // Cell and header alignment are set only when the grid really has that column.
                    if (g.Columns.Contains(ten))
                    {
                        g.Columns[ten].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)x[5];
                        g.Columns[ten].HeaderCell.Style.Alignment = (DataGridViewContentAlignment)x[5];
                    }
                }

                g.RowHeadersVisible = false;
            }
            finally { g.Redraw = true; }
        }

        /// <summary>
        /// Dòng kính dư trong lưới kết quả được tô nền cam nhạt.
        /// </summary>
        private void gKetQua_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A row index of -1 belongs to the header row, which has no data row behind it.
            if (e.RowIndex < 0) return;
            var r = gKetQua.GetDataRow(e.RowIndex);
            if (r != null && CoreCols.GetString("Loai", r) == "DU")
                e.CellStyle.BackColor = NenDu;
        }

        /// <summary>
        /// Nạp lại danh sách mẩu kính dư trong kho của loại kính đang chọn,
        /// trừ những mẩu đã có trong nguồn của phiếu.
        /// </summary>
        private void NapKinhDu()
        {
            // Builds a Code/Name table for cboKinhDu. Outside editing, or with no glass type
            // chosen, the combo gets an empty list.
            var t = new DataTable();
            t.Columns.Add("Code", typeof(string));
            t.Columns.Add("Name", typeof(string));

            // Falls back to the header row's MaHang when the combo has no selection yet.
            string maHang = cboMaHang.SelectedValue
                            ?? (Entity.drInfo == null ? "" : CoreCols.GetString("MaHang", Entity.drInfo));
            if (!string.IsNullOrEmpty(maHang) && DangSua)
            {
                // Holds the stock ids already used by live source rows, so a piece already on the
                // ticket is not offered twice.
                var doi = new HashSet<long>(
                    dtNguon == null
                        ? new long[0]
                        : dtNguon.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
                            .Select(r => CoreCols.GetLong("KinhDuID", r)));

                foreach (DataRow r in PhieuCatRepository.KinhDuTrongKho(maHang).Rows)
                {
                    if (doi.Contains(CoreCols.GetLong("ID", r))) continue;
                    // Shows code, length × width, area and, if any, position, for example "D7 ·
                    // 1,200 × 800 · 0.96 m² · A3".
                    string ten = CoreCols.GetString("MaDu", r) + " · "
                        + CoreCols.GetDouble("DoDai", r).ToString("#,##0.###") + " × "
                        + CoreCols.GetDouble("DoRong", r).ToString("#,##0.###") + " · "
                        + CoreCols.GetDouble("M2", r).ToString("#,##0.###") + " m²"
                        + (CoreCols.GetString("ViTri", r).Length > 0 ? " · " + CoreCols.GetString("ViTri", r) : "");
                    // The code is the stock id as text; btnThemDu_Click parses it back to a
                    // number.
                    t.Rows.Add(CoreCols.GetLong("ID", r).ToString(), ten);
                }
            }

            cboKinhDu.DataSource = t;
        }

        // ---------------------------------------------------------------- nguồn

        private void btnThemPhoi_Click(object sender, EventArgs e)
        {
            // FinishEditing commits any cell still being typed, so the copied values and the new
            // row see the latest input.
            if (!DangSua) return;
            gNguon.FinishEditing(true);

            // A new blank copies length, width, lot and position from the last blank still on the
            // ticket and takes the area of one such sheet, so a run of equal blanks needs no retyping.
            DataRow truoc = dtNguon.Rows.Cast<DataRow>().LastOrDefault(
                r => r.RowState != DataRowState.Deleted && CoreCols.GetString("LoaiNguon", r) == "PHOI");

            var n = dtNguon.NewRow();
            n["LoaiNguon"] = "PHOI";
            n["LoaiText"] = "Phôi";
            n["SoTam"] = 1;
            if (truoc != null)
            {
                n["DoDai"] = truoc["DoDai"];
                n["DoRong"] = truoc["DoRong"];
                n["SoLot"] = truoc["SoLot"];
                n["IdLot"] = truoc["IdLot"];
                n["ViTri"] = truoc["ViTri"];
                // The new row has SoTam 1, so its m² is the area of a single sheet.
                n["M2"] = Math.Round(LenhSXKinhService.M2MotTam(CoreCols.GetDouble("DoDai", truoc), CoreCols.GetDouble("DoRong", truoc), 0d, 1), 4);
            }
            dtNguon.Rows.Add(n);
            // Renumbering also refreshes the summary through DanhSoNguon.
            DanhSoNguon();
        }

        private void btnThemDu_Click(object sender, EventArgs e)
        {
            long kdID;
            // Refuses, with the same warning, both outside editing and when no leftover piece is
            // selected.
            if (!DangSua || !long.TryParse(cboKinhDu.SelectedValue ?? "", out kdID))
            { Msg.Warning("Chọn mẩu kính dư trong kho trước."); return; }

            // Queries the stock again by id. If the piece is no longer listed there, the click
            // does nothing.
            DataRow du = PhieuCatRepository.KinhDuTrongKho(cboMaHang.SelectedValue)
                .Rows.Cast<DataRow>().FirstOrDefault(r => CoreCols.GetLong("ID", r) == kdID);
            if (du == null) return;

            gNguon.FinishEditing(true);

            var n = dtNguon.NewRow();
            n["LoaiNguon"] = "DU";
            n["LoaiText"] = "Kính dư";
            n["KinhDuID"] = kdID;
            n["MaDu"] = CoreCols.GetString("MaDu", du);
            n["DoDai"] = du["DoDai"];
            n["DoRong"] = du["DoRong"];
            n["SoTam"] = 1;
            n["M2"] = du["M2"];   // mẩu dư lấy nguyên m² trong kho
            n["ViTri"] = du["ViTri"];
            dtNguon.Rows.Add(n);

            // Renumbers the sources, then rebuilds the leftover list so the chosen piece
            // disappears from it.
            DanhSoNguon();
            NapKinhDu();
        }

        private void btnXoaNguon_Click(object sender, EventArgs e)
        {
            // Acts on the grid's current row and skips a row that is already deleted.
            if (!DangSua || gNguon.CurrentRow == null) return;
            gNguon.FinishEditing(true);
            DataRow r = gNguon.GetDataRow(gNguon.CurrentRow.Index);
            if (r != null && r.RowState != DataRowState.Deleted)
            {
                r.Delete();
                DanhSoNguon();
                NapKinhDu();   // mẩu dư vừa bỏ trở lại danh sách chọn
            }
        }

        /// <summary>
        /// Numbers live rows 1..n in table order. Deleting the second of three rows leaves STT 1
        /// and 2, and the summary is refreshed afterwards.
        /// </summary>
        private void DanhSoNguon()
        {
            int i = 0;
            foreach (DataRow r in dtNguon.Rows)
                if (r.RowState != DataRowState.Deleted) r["STT"] = ++i;
            CapNhatTongHop();
        }

        #endregion

        #region Tấm chờ cắt

        /// <summary>
        /// Runs only while editing. Fetches waiting sheets for the ticket's source and drops any
        /// sheet already in the results.
        /// </summary>
        private void NapCho()
        {
            if (!DangSua) return;
            try
            {
                var t = PhieuCatRepository.TamCho(Nguon);

                // bỏ những tấm đã đưa vào kết quả
                var dungHD = new HashSet<long>(
                    dtKetQua.Rows.Cast<DataRow>()
                        .Where(r => r.RowState != DataRowState.Deleted)
                        .Select(r => CoreCols.GetLong("TamID", r))
                        .Where(x => x > 0));

                var dungID = new HashSet<long>(
                    dtKetQua.Rows.Cast<DataRow>()
                        .Where(r => r.RowState != DataRowState.Deleted)
                        .Select(r => CoreCols.GetLong("IDItemHD", r))
                        .Where(x => x > 0));

                // Iterates over a copy because rows are removed from the same table inside the
                // loop.
                foreach (DataRow r in t.Rows.Cast<DataRow>().ToList())
                    if ((r["TamID"] != DBNull.Value && dungHD.Contains(CoreCols.GetLong("TamID", r)))
                        || (r["IDItemHD"] != DBNull.Value && dungID.Contains(CoreCols.GetLong("IDItemHD", r))))
                        t.Rows.Remove(r);
                // Any failure leaves the previous waiting list in place. The error is logged and
                // shown as a warning.
                t.AcceptChanges();

                dtCho = t;
                GanLuoiCho();
            }
            catch (Exception ex)
            {
                log.Error("Nap tam cho cat: {0}", ex.Message);
                Msg.Warning("Không lấy được tấm chờ cắt: " + ex.Message);
            }
        }

        /// <summary>
        /// Matches the trimmed search text against code, document, customer, glass code and glass
        /// name.
        /// </summary>
        private void TimCho()
        {
            if (dtCho == null) return;
            gCho.ApplySearch(
                (txtTimCho.Text ?? "").Trim(),
                new List<string>() { "MaTam", "ChungTu", "KhachHang", "MaHang", "TenHang" });
        }

        private void btnNapCho_Click(object sender, EventArgs e) => NapCho();

        /// <summary>
        /// Every ticked sheet becomes a finished-product row in the results and leaves the waiting
        /// list. Clicking with nothing ticked only shows a warning.
        /// </summary>
        private void btnDuaVao_Click(object sender, EventArgs e)
        {
            if (!DangSua || dtCho == null) return;
            gCho.FinishEditing(true);

            var picked = dtCho.Rows.Cast<DataRow>()
                .Where(r => CoreCols.GetBool("Chon", r, false)).ToList();
            if (picked.Count == 0) { Msg.Warning("Chưa tick tấm nào."); return; }

            foreach (DataRow s in picked)
            {
                var n = dtKetQua.NewRow();
                n["Loai"] = "TP";
                n["LoaiText"] = "Thành phẩm";
                n["TamID"] = s["TamID"];
                n["IDItemHD"] = s["IDItemHD"];
                n["ID1HD"] = s["ID1HD"];
                n["MaTam"] = s["MaTam"];
                n["ChungTu"] = s["ChungTu"];
                n["KhachHang"] = s["KhachHang"];
                n["DoDai"] = s["DoDai"];
                n["DoRong"] = s["DoRong"];
                // Copying M2Tam lets KetQua_ColumnChanged rescale the area when the sheet count is
                // edited later.
                n["M2Tam"] = s["M2Tam"];
                n["SoTam"] = s["SoTam"];
                n["M2"] = s["M2"];
                // Presets the "Từ nguồn" value to 1; it stays editable in the grid.
                n["NguonSTT"] = "1";
                dtKetQua.Rows.Add(n);
                dtCho.Rows.Remove(s);
            }
            dtCho.AcceptChanges();
            CapNhatTongHop();
        }

        #endregion

        // ------------------------------------------------------------ kết quả

        private void btnThemDuKQ_Click(object sender, EventArgs e)
        {
            // Adds a leftover row with a placeholder code and no dimensions. Its M2 stays at 0
            // until length and width are typed, and BeforeSave rejects leftover rows with no area.
            if (!DangSua) return;
            gKetQua.FinishEditing(true);

            var n = dtKetQua.NewRow();
            n["Loai"] = "DU";
            n["LoaiText"] = "Kính dư";
            n["MaTam"] = "(cấp khi ghi kho)";
            n["SoTam"] = 1;
            n["NguonSTT"] = "1";
            dtKetQua.Rows.Add(n);
        }

        private void btnXoaKQ_Click(object sender, EventArgs e)
        {
            if (!DangSua || gKetQua.CurrentRow == null) return;
            gKetQua.FinishEditing(true);
            DataRow r = gKetQua.GetDataRow(gKetQua.CurrentRow.Index);
            if (r == null || r.RowState == DataRowState.Deleted) return;

            // The type is read before Delete, because a deleted DataRow's current values can no
            // longer be read.
            bool thanhPham = CoreCols.GetString("Loai", r) == "TP";
            r.Delete();
            if (thanhPham) NapCho();   // tấm thành phẩm vừa bỏ trở lại danh sách chờ cắt
            CapNhatTongHop();
        }

        // -------------------------------------------------------------- tổng hợp

        private void CapNhatTongHop()
        {
            // Returns until both tables are bound. Deleted rows are left out of every total.
            if (dtNguon == null || dtKetQua == null) return;

            var n = dtNguon.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
            var k = dtKetQua.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();

            double m2Nguon = n.Sum(r => CoreCols.GetDouble("M2", r));
            var tp = k.Where(r => CoreCols.GetString("Loai", r) == "TP").ToList();
            double m2TP = tp.Sum(r => CoreCols.GetDouble("M2", r));
            double m2Du = k.Where(r => CoreCols.GetString("Loai", r) == "DU").Sum(r => CoreCols.GetDouble("M2", r));

            // Scrap is source minus finished minus leftover, floored at 0. Yield is finished over
            // source: source 10, finished 7.5, leftover 1.5 give scrap 1 and yield 75%.
            double phe = Math.Max(0, m2Nguon - m2TP - m2Du);
            double yield = m2Nguon > 0 ? m2TP * 100 / m2Nguon : 0;

            // The price per m² is taken only when the header row has a non-null GiaM2 column;
            // otherwise it is 0 and the later branch explains that cost is set at posting.
            double giaM2 = Entity.drInfo != null && Entity.drInfo.Table.Columns.Contains("GiaM2")
                && Entity.drInfo["GiaM2"] != DBNull.Value ? CoreCols.GetDouble("GiaM2", Entity.drInfo) : 0;

            var dong = new List<string>();
            dong.Add("Nguồn " + m2Nguon.ToString("#,##0.###") + " m²  ·  Thành phẩm "
                     + m2TP.ToString("#,##0.###") + " m² ("
                     + tp.Sum(r => CoreCols.GetInt("SoTam", r, 0)) + " tấm)  ·  Kính dư "
                     + m2Du.ToString("#,##0.###") + " m²  ·  Phế " + phe.ToString("#,##0.###") + " m²"
                     + (txtPheKg.NumValue > 0 ? " (" + txtPheKg.NumValue.ToString("#,##0.#") + " kg)" : ""));
            // The 0.0005 m² tolerance keeps rounding of 4-decimal areas from raising the over-use
            // warning.
            dong.Add("Tỷ lệ sử dụng phôi (yield): " + yield.ToString("#,##0.0") + "%"
                     + (m2TP + m2Du > m2Nguon + 0.0005 ? "   — CẢNH BÁO: thành phẩm + kính dư lớn hơn nguồn" : ""));

            if (giaM2 > 0)
            {
                // Material cost is source area minus leftover area, times the price: (10 − 1.5) ×
                // 200,000 = 1,700,000.
                double giaTri = m2Nguon * giaM2 - m2Du * giaM2;   // xuất nguồn trừ kính dư nhập lại
                dong.Add("Giá bình quân " + giaM2.ToString("#,##0") + " đ/m²: xuất nguồn "
                         + (m2Nguon * giaM2).ToString("#,##0") + " − kính dư nhập lại "
                         + (m2Du * giaM2).ToString("#,##0")
                         + " = giá vốn NVL " + giaTri.ToString("#,##0"));
                // Spreads the cost over the documents of finished rows in proportion to their m².
                // With 5 and 2.5 of 7.5 m², the shares are 1,133,333 and 566,667.
                if (m2TP > 0)
                    dong.Add("Phân bổ theo m² thành phẩm: "
                        + string.Join("  ·  ", tp.GroupBy(r => CoreCols.GetString("ChungTu", r))
                            .Select(g => g.Key + " "
                                + (giaTri * g.Sum(r => CoreCols.GetDouble("M2", r)) / m2TP).ToString("#,##0"))));
            }
            else
                dong.Add("Giá vốn NVL tính khi ghi kho (giá bình quân m² của mã kính).");

            lblTongHop.Text = string.Join(Environment.NewLine, dong);
        }

        #endregion

        #region Tình trạng phiếu

        /// <summary>
        /// Sets the status label, its colour and detail text, and button enablement. A saved ticket
        /// counts only when not being edited, its id is positive and a header row exists.
        /// </summary>
        private void CapNhatTinhTrang()
        {
            var r = Entity.drInfo;
            bool daLuu = !DangSua && IdPhieu > 0 && r != null;
            int trang = TrangThai;

            string nhan; Color mau; string chiTiet;
            // A new or unsaved ticket takes this branch whatever TrangThai holds.
            if (Entity.IsNewMode || IdPhieu <= 0 || r == null)
            {
                nhan = "Phiếu mới (chưa lưu)"; mau = MauCam;
                chiTiet = "Chọn loại kính, thêm nguồn (tấm phôi / mẩu dư), tick tấm chờ cắt"
                        + " rồi \"Đưa vào phiếu\", thêm kính dư. Lưu là nháp.";
            }
            else if (trang == 1)
            {
                nhan = "Đã ghi kho"; mau = MauXanh;
                chiTiet = "Phiếu xuất " + CoreCols.GetString("PhieuXuat", r)
                        + (CoreCols.GetString("PhieuNhapDu", r).Length > 0 ? " · phiếu nhập kính dư " + CoreCols.GetString("PhieuNhapDu", r) : "")
                        + ". Muốn sửa: hủy phiếu rồi lập phiếu mới.";
            }
            else if (trang == 9)
            {
                nhan = "Đã hủy"; mau = MauXam;
                chiTiet = "Người hủy: " + CoreCols.GetString("NguoiHuy", r)
                        + (r["NgayHuy"] != DBNull.Value
                            ? " · " + Convert.ToDateTime(r["NgayHuy"]).ToString("dd/MM/yyyy HH:mm") : "");
            }
            else
            {
                nhan = "Nháp"; mau = MauCam;
                chiTiet = "Bấm Ghi kho để chuyển tấm sang \"Đã cắt\", xuất kho phôi và nhập kho kính dư.";
            }

            lblTinhTrangPhieu.Text = nhan;
            lblTinhTrangPhieu.ForeColor = mau;
            lblChiTietPhieu.Text = chiTiet;

            // Posting needs a saved draft. Cancelling needs a saved ticket that is not already
            // cancelled. Printing needs any saved ticket. Leftover labels need a posted ticket
            // with at least one live leftover row.
            btnGhiKho.Enabled = daLuu && trang == 0;
            btnHuyPhieu.Enabled = daLuu && trang != 9;
            btnInPhieu.Enabled = daLuu;
            // tem kính dư chỉ in khi phiếu đã ghi kho và có dòng kính dư
            btnInTemDu.Enabled = daLuu && trang == 1 && dtKetQua != null
                && dtKetQua.Rows.Cast<DataRow>().Any(
                    x => x.RowState != DataRowState.Deleted && CoreCols.GetString("Loai", x) == "DU");
        }

        #endregion

        #region Ghi kho / hủy / in

        /// <summary>
        /// Commits grid edits and copies control values into the header row before checking it. The
        /// ticket needs a glass type, at least one source, a positive m² on every source and on
        /// every leftover result.
        /// </summary>
        protected override bool BeforeSave()
        {
            gNguon.FinishEditing(true);
            gKetQua.FinishEditing(true);
            UIForms.GetValueFromControls(Entity.drInfo, Entity.Processor?.GetControls(this));

            var r = Entity.drInfo;
            if (string.IsNullOrWhiteSpace(CoreCols.GetString("MaHang", r)))
            { Msg.Warning("Chưa chọn loại kính (mã phôi)."); return false; }

            if (!dtNguon.Rows.Cast<DataRow>().Any(r1 => r1.RowState != DataRowState.Deleted))
            { Msg.Warning("Chưa có nguồn cắt."); return false; }

            foreach (DataRow x in dtNguon.Rows.Cast<DataRow>().Where(r1 => r1.RowState != DataRowState.Deleted))
                if (CoreCols.GetDouble("M2", x) <= 0)
                { Msg.Warning("Nguồn dòng " + CoreCols.GetInt("STT", x, 0) + ": chưa nhập dài, rộng."); return false; }

            foreach (DataRow x in dtKetQua.Rows.Cast<DataRow>()
                         .Where(r1 => r1.RowState != DataRowState.Deleted && CoreCols.GetString("Loai", r1) == "DU"))
                if (CoreCols.GetDouble("M2", x) <= 0)
                { Msg.Warning("Kính dư: chưa nhập dài, rộng."); return false; }

            return base.BeforeSave();
        }

        /// <summary>
        /// Add mode inserts and any other mode updates. The returned id is written to the row,
        /// strID1 and Entity.ID1, so IdPhieu and the following reload point at the saved ticket.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            bool them = Mode == Status_Form.Add;
            long id = PhieuCatRepository.LuuNhap(db, Entity.drInfo, dtNguon, dtKetQua, them, PrineVo.CurrentUser.User);
            Entity.drInfo["ID"] = id;
            strID1 = id.ToString();
            Entity.ID1 = strID1;
        }

        /// <summary>
        /// Reloads after saving, so the form shows the stored ticket.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            NapLai();
        }

        /// <summary>
        /// Switches the form to edit mode, signals that loading succeeded, and asks the base form
        /// to reload strID1.
        /// </summary>
        private void NapLai()
        {
            Mode = Status_Form.Edit;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.LoadSuccess });
            OnReload(false, true, strID1);
        }

        /// <summary>
        /// Acts only on a saved draft and only after the user confirms. Posting runs in one
        /// transaction, and the form reloads only when it succeeds.
        /// </summary>
        private void btnGhiKho_Click(object sender, EventArgs e)
        {
            if (IdPhieu <= 0 || TrangThai != 0) return;

            string so = CoreCols.GetString("SoPhieu", Entity.drInfo);
            if (Msg.Question("Ghi kho phiếu cắt " + so + "? Tấm thành phẩm chuyển"
                             + " \"Đã cắt\", sinh phiếu xuất kho phôi và phiếu nhập kho"
                             + " kính dư. Sau khi ghi kho không sửa được (chỉ hủy).") != DialogResult.Yes)
                return;

            try
            {
                // Carries the current user, employee, branch code and the system currency into the
                // posting.
                var ng = new PhieuCatRepository.NguoiGhiSo
                {
                    User = PrineVo.CurrentUser.User,
                    MaNVLap = PrineVo.CurrentUser.EmpID,
                    MaCNBP = PrineVo.CurrentUser.MaCNBP,
                    MaTien = PrineVo.ThamSoHeThong.DongTienNguyenTe
                };
                Db.ExecTran(db => PhieuCatRepository.GhiKho(db, IdPhieu, ng));
                NapLai();
            }
            catch (InvalidOperationException ex)   // lỗi nghiệp vụ: báo nguyên thông điệp
            {
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                log.Error("Ghi kho phieu cat {0}: {1}", so, ex.Message);
                Msg.Warning("Không ghi kho được: " + ex.Message);
            }
        }

        /// <summary>
        /// Acts on any saved ticket that is not cancelled. The confirmation text differs for posted
        /// tickets and drafts.
        /// </summary>
        private void btnHuyPhieu_Click(object sender, EventArgs e)
        {
            if (IdPhieu <= 0 || TrangThai == 9) return;
            string so = CoreCols.GetString("SoPhieu", Entity.drInfo);
            string hoi = TrangThai == 1
                ? "Hủy phiếu cắt đã ghi kho " + so + "? Hai phiếu kho bị hủy, tấm trở về"
                    + " \"Chờ cắt\", kính dư của phiếu bị loại khỏi kho."
                : "Hủy phiếu cắt nháp " + so + "?";
            if (Msg.Question(hoi) != DialogResult.Yes) return;

            try
            {
                // Cancellation runs in one transaction; a business error shows its own message,
                // while other errors are logged too.
                Db.ExecTran(db => PhieuCatRepository.Huy(db, IdPhieu, PrineVo.CurrentUser.User));
                NapLai();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                log.Error("Huy phieu cat {0}: {1}", so, ex.Message);
                Msg.Warning("Không hủy được phiếu: " + ex.Message);
            }
        }

        /// <summary>
        /// Overrides the base delete key. A posted or cancelled ticket is sent to cancellation
        /// instead, and only a draft is deleted outright.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (IdPhieu <= 0) return;
            if (TrangThai != 0) { btnHuyPhieu_Click(sender, e); return; }

            string so = CoreCols.GetString("SoPhieu", Entity.drInfo);
            if (Msg.ConfirmDelete(so) != DialogResult.Yes) return;
            try
            {
                // After deletion the list is reloaded and the form closes. Only
                // InvalidOperationException is caught here.
                Db.ExecTran(db => PhieuCatRepository.XoaNhap(db, IdPhieu));
                Msg.DeleteOk();
                OnReload(true, false, strID1);
                Close();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
        }

        /// <summary>
        /// Prints with the repository's print data and the MauIn template; errors are logged and
        /// shown.
        /// </summary>
        private void btnInPhieu_Click(object sender, EventArgs e)
        {
            if (IdPhieu <= 0) return;
            try
            {
                PrineVo.Reports.frmReport.ShowReport(this, PhieuCatRepository.DuLieuIn(IdPhieu), MauIn);
            }
            catch (Exception ex)
            {
                log.Error("In phieu cat {0}: {1}", IdPhieu, ex.Message);
                Msg.Warning("Không in được phiếu: " + ex.Message);
            }
        }

        /// <summary>
        /// Leftover labels use the "S06F_LenhSXKinh_Tem" template with data from DuLieuTemDu.
        /// </summary>
        private void btnInTemDu_Click(object sender, EventArgs e)
        {
            if (IdPhieu <= 0) return;
            try
            {
                PrineVo.Reports.frmReport.ShowReport(this, PhieuCatRepository.DuLieuTemDu(IdPhieu), "S06F_LenhSXKinh_Tem");
            }
            catch (Exception ex)
            {
                log.Error("In tem kinh du {0}: {1}", IdPhieu, ex.Message);
                Msg.Warning("Không in được tem kính dư: " + ex.Message);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer component container before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: six field-grid cards (status, header, sources, waiting sheets,
        /// results, summary) stacked in stkTrang inside the scrolling pnlTrang, with the guide
        /// drawer hidden at the right and the toolbar buttons placed along the top.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle hdrNguon = new DataGridViewCellStyle();
            DataGridViewCellStyle cellNguon = new DataGridViewCellStyle();
            DataGridViewCellStyle hdrCho = new DataGridViewCellStyle();
            DataGridViewCellStyle cellCho = new DataGridViewCellStyle();
            DataGridViewCellStyle hdrKetQua = new DataGridViewCellStyle();
            DataGridViewCellStyle cellKetQua = new DataGridViewCellStyle();
            lblTrangThai = new System.Windows.Forms.Label();
            lblMaTen = new System.Windows.Forms.Label();
            lblTinhTrangPhieu = new System.Windows.Forms.Label();
            lblChiTietPhieu = new System.Windows.Forms.Label();
            btnGhiKho = new NormalButton();
            btnInPhieu = new NormalButton();
            btnInTemDu = new NormalButton();
            btnHuyPhieu = new NormalButton();
            lblHdrThongTin = new SydaraLabel();
            txtSoPhieu = new TextEditor();
            dtpNgayCat = new DateEditor();
            cboMaHang = new SydaraComboBox();
            lblNguonTam = new System.Windows.Forms.Label();
            cboMaNVCat = new SydaraComboBox();
            txtMayCat = new TextEditor();
            cboMaKhoXuat = new SydaraComboBox();
            cboMaKhoDu = new SydaraComboBox();
            txtGhiChu = new TextEditor();
            txtPheKg = new SydaraNumber();
            lblHdrNguon = new SydaraLabel();
            btnThemPhoi = new NormalButton();
            cboKinhDu = new SydaraComboBox();
            btnThemDu = new NormalButton();
            btnXoaNguon = new NormalButton();
            gNguon = new FlatGrid();
            lblHdrCho = new SydaraLabel();
            txtTimCho = new ModernSearchBox();
            btnNapCho = new NormalButton();
            btnDuaVao = new NormalButton();
            gCho = new FlatGrid();
            lblHdrKetQua = new SydaraLabel();
            btnThemDuKQ = new NormalButton();
            btnXoaKQ = new NormalButton();
            gKetQua = new FlatGrid();
            lblHdrTongHop = new SydaraLabel();
            lblTongHop = new System.Windows.Forms.Label();
            fgrTinhTrang = new SydaraFieldGrid();
            fgrThongTin = new SydaraFieldGrid();
            fgrNguon = new SydaraFieldGrid();
            fgrCho = new SydaraFieldGrid();
            fgrKetQua = new SydaraFieldGrid();
            fgrTongHop = new SydaraFieldGrid();
            stkTrang = new SydaraFieldStack();
            pnlTrang = new System.Windows.Forms.Panel();
            btnHuongDan = new NormalButton();
            drwHuongDan = new SydaraHuongDanDrawer();
            fgrTinhTrang.SuspendLayout();
            fgrThongTin.SuspendLayout();
            fgrNguon.SuspendLayout();
            fgrCho.SuspendLayout();
            fgrKetQua.SuspendLayout();
            fgrTongHop.SuspendLayout();
            stkTrang.SuspendLayout();
            pnlTrang.SuspendLayout();
            ((ISupportInitialize)gNguon).BeginInit();
            ((ISupportInitialize)gCho).BeginInit();
            ((ISupportInitialize)gKetQua).BeginInit();
            SuspendLayout();
            // 
            // btnESC
            // 
            btnESC.AutoSize = true;
            btnESC.FlatAppearance.BorderColor = Color.DarkGray;
            btnESC.FlatAppearance.BorderSize = 0;
            btnESC.Location = new Point(1361, 6);
            // 
            // btnF4
            // 
            btnF4.AutoSize = true;
            btnF4.FlatAppearance.BorderSize = 0;
            btnF4.Location = new Point(1273, 6);
            // 
            // btnF5
            // 
            btnF5.AutoSize = true;
            btnF5.FlatAppearance.BorderSize = 0;
            btnF5.Location = new Point(1169, 6);
            btnF5.Size = new Size(64, 35);
            btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            btnF2.AutoSize = true;
            btnF2.FlatAppearance.BorderSize = 0;
            btnF2.Location = new Point(1065, 6);
            btnF2.Size = new Size(63, 35);
            btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            btnF3.AutoSize = true;
            btnF3.FlatAppearance.BorderSize = 0;
            btnF3.Location = new Point(950, 6);
            // 
            // btnRefresh
            // 
            btnRefresh.AutoSize = true;
            btnRefresh.FlatAppearance.BorderColor = Color.DarkGray;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.Location = new Point(850, 6);
            // 
            // lblLineHeader
            // 
            lblLineHeader.Size = new Size(1440, 1);
            lblLineHeader.Visible = false;
            // 
            // lblTrangThai
            // 
            lblTrangThai.AutoEllipsis = true;
            lblTrangThai.BackColor = Color.FromArgb(240, 247, 255);
            lblTrangThai.Font = new Font("Segoe UI Semibold", 9.75F, FontStyle.Bold);
            lblTrangThai.ForeColor = Color.FromArgb(2, 132, 199);
            lblTrangThai.Location = new Point(140, 14);
            lblTrangThai.Name = "lblTrangThai";
            lblTrangThai.Size = new Size(91, 24);
            lblTrangThai.TabIndex = 1;
            lblTrangThai.Text = "Đang xem";
            lblTrangThai.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblMaTen
            // 
            lblMaTen.AutoEllipsis = true;
            lblMaTen.BackColor = Color.White;
            lblMaTen.Font = new Font("Segoe UI", 10F);
            lblMaTen.ForeColor = Color.FromArgb(91, 101, 115);
            lblMaTen.Location = new Point(240, 14);
            lblMaTen.Name = "lblMaTen";
            lblMaTen.Size = new Size(560, 22);
            lblMaTen.TabIndex = 2;
            lblMaTen.Text = "";
            lblMaTen.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblTinhTrangPhieu
            // 
            lblTinhTrangPhieu.AutoEllipsis = true;
            lblTinhTrangPhieu.BackColor = Color.White;
            fgrTinhTrang.SetColumnSpan(lblTinhTrangPhieu, 5);
            lblTinhTrangPhieu.Font = new Font("Segoe UI Semibold", 11F, FontStyle.Bold);
            lblTinhTrangPhieu.ForeColor = Color.FromArgb(30, 41, 59);
            lblTinhTrangPhieu.Location = new Point(20, 12);
            lblTinhTrangPhieu.Name = "lblTinhTrangPhieu";
            lblTinhTrangPhieu.Size = new Size(1364, 26);
            lblTinhTrangPhieu.TabIndex = 3;
            lblTinhTrangPhieu.Text = "Phiếu mới (chưa lưu)";
            lblTinhTrangPhieu.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblChiTietPhieu
            // 
            lblChiTietPhieu.AutoEllipsis = true;
            lblChiTietPhieu.BackColor = Color.White;
            fgrTinhTrang.SetColumnSpan(lblChiTietPhieu, 5);
            lblChiTietPhieu.Font = new Font("Segoe UI", 9.75F);
            lblChiTietPhieu.ForeColor = Color.FromArgb(91, 101, 115);
            lblChiTietPhieu.Location = new Point(20, 12);
            lblChiTietPhieu.Name = "lblChiTietPhieu";
            lblChiTietPhieu.Size = new Size(1364, 22);
            lblChiTietPhieu.TabIndex = 4;
            lblChiTietPhieu.Text = "";
            lblChiTietPhieu.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnGhiKho
            // 
            btnGhiKho.BackColor = Color.FromArgb(10, 126, 180);
            btnGhiKho.BorderColor = Color.FromArgb(10, 126, 180);
            btnGhiKho.BorderRadius = 6;
            btnGhiKho.BorderSize = 1;
            btnGhiKho.Cursor = Cursors.Hand;
            btnGhiKho.FlatAppearance.BorderSize = 0;
            btnGhiKho.FlatStyle = FlatStyle.Flat;
            btnGhiKho.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnGhiKho.ForeColor = Color.White;
            btnGhiKho.IconChar = IconChar.Warehouse;
            btnGhiKho.IconFont = IconFont.Auto;
            btnGhiKho.IconSize = 16;
            btnGhiKho.Kind = ButtonKind.Normal;
            btnGhiKho.Location = new Point(20, 12);
            btnGhiKho.Name = "btnGhiKho";
            btnGhiKho.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnGhiKho.Size = new Size(220, 34);
            btnGhiKho.TabIndex = 5;
            btnGhiKho.Text = "Ghi kho";
            btnGhiKho.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnGhiKho.UseVisualStyleBackColor = false;
            btnGhiKho.Variant = ButtonVariant.Primary;
            btnGhiKho.Click += btnGhiKho_Click;
            // 
            // btnInPhieu
            // 
            btnInPhieu.BackColor = Color.White;
            btnInPhieu.BorderColor = Color.FromArgb(213, 219, 225);
            btnInPhieu.BorderRadius = 6;
            btnInPhieu.BorderSize = 1;
            btnInPhieu.Cursor = Cursors.Hand;
            btnInPhieu.FlatAppearance.BorderSize = 0;
            btnInPhieu.FlatStyle = FlatStyle.Flat;
            btnInPhieu.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnInPhieu.ForeColor = Color.FromArgb(27, 33, 41);
            btnInPhieu.IconChar = IconChar.Print;
            btnInPhieu.IconFont = IconFont.Auto;
            btnInPhieu.IconSize = 16;
            btnInPhieu.Kind = ButtonKind.Normal;
            btnInPhieu.Location = new Point(20, 12);
            btnInPhieu.Name = "btnInPhieu";
            btnInPhieu.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnInPhieu.Size = new Size(220, 34);
            btnInPhieu.TabIndex = 6;
            btnInPhieu.Text = "In phiếu";
            btnInPhieu.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnInPhieu.UseVisualStyleBackColor = false;
            btnInPhieu.Variant = ButtonVariant.Outline;
            btnInPhieu.Click += btnInPhieu_Click;
            // 
            // btnInTemDu
            // 
            btnInTemDu.BackColor = Color.White;
            btnInTemDu.BorderColor = Color.FromArgb(213, 219, 225);
            btnInTemDu.BorderRadius = 6;
            btnInTemDu.BorderSize = 1;
            btnInTemDu.Cursor = Cursors.Hand;
            btnInTemDu.FlatAppearance.BorderSize = 0;
            btnInTemDu.FlatStyle = FlatStyle.Flat;
            btnInTemDu.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnInTemDu.ForeColor = Color.FromArgb(27, 33, 41);
            btnInTemDu.IconChar = IconChar.Qrcode;
            btnInTemDu.IconFont = IconFont.Auto;
            btnInTemDu.IconSize = 16;
            btnInTemDu.Kind = ButtonKind.Normal;
            btnInTemDu.Location = new Point(20, 12);
            btnInTemDu.Name = "btnInTemDu";
            btnInTemDu.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnInTemDu.Size = new Size(220, 34);
            btnInTemDu.TabIndex = 7;
            btnInTemDu.Text = "In tem kính dư";
            btnInTemDu.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnInTemDu.UseVisualStyleBackColor = false;
            btnInTemDu.Variant = ButtonVariant.Outline;
            btnInTemDu.Click += btnInTemDu_Click;
            // 
            // btnHuyPhieu
            // 
            btnHuyPhieu.BackColor = Color.White;
            btnHuyPhieu.BorderColor = Color.FromArgb(213, 219, 225);
            btnHuyPhieu.BorderRadius = 6;
            btnHuyPhieu.BorderSize = 1;
            btnHuyPhieu.Cursor = Cursors.Hand;
            btnHuyPhieu.FlatAppearance.BorderSize = 0;
            btnHuyPhieu.FlatStyle = FlatStyle.Flat;
            btnHuyPhieu.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnHuyPhieu.ForeColor = Color.FromArgb(161, 43, 43);
            btnHuyPhieu.IconChar = IconChar.Ban;
            btnHuyPhieu.IconFont = IconFont.Auto;
            btnHuyPhieu.IconSize = 16;
            btnHuyPhieu.Kind = ButtonKind.Normal;
            btnHuyPhieu.Location = new Point(20, 12);
            btnHuyPhieu.Name = "btnHuyPhieu";
            btnHuyPhieu.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnHuyPhieu.Size = new Size(220, 34);
            btnHuyPhieu.TabIndex = 8;
            btnHuyPhieu.Text = "Hủy phiếu";
            btnHuyPhieu.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnHuyPhieu.UseVisualStyleBackColor = false;
            btnHuyPhieu.Variant = ButtonVariant.Danger;
            btnHuyPhieu.Click += btnHuyPhieu_Click;
            // 
            // lblHdrThongTin
            // 
            lblHdrThongTin.BackColor = Color.White;
            fgrThongTin.SetColumnSpan(lblHdrThongTin, 4);
            lblHdrThongTin.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrThongTin.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrThongTin.IconChar = IconChar.ClipboardList;
            lblHdrThongTin.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrThongTin.IconSize = 16;
            lblHdrThongTin.Location = new Point(20, 12);
            lblHdrThongTin.Name = "lblHdrThongTin";
            lblHdrThongTin.Size = new Size(400, 30);
            lblHdrThongTin.TabIndex = 9;
            lblHdrThongTin.Text = "Thông tin phiếu";
            lblHdrThongTin.UseThemeColor = true;
            // 
            // txtSoPhieu
            // 
            txtSoPhieu.aaForeColor = SystemColors.WindowText;
            txtSoPhieu.aaMultiline = false;
            txtSoPhieu.aaTextAlign = HorizontalAlignment.Left;
            txtSoPhieu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtSoPhieu.BackColor = Color.White;
            fgrThongTin.SetBreakBefore(txtSoPhieu, true);
            txtSoPhieu.CharacterCasing = CharacterCasing.Normal;
            txtSoPhieu.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtSoPhieu.ForeColor = Color.Black;
            txtSoPhieu.Label = "Số phiếu";
            txtSoPhieu.LabelHorizontal = true;
            txtSoPhieu.Location = new Point(20, 57);
            txtSoPhieu.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            txtSoPhieu.MaxLength = 50;
            txtSoPhieu.Name = "txtSoPhieu";
            txtSoPhieu.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            txtSoPhieu.PasswordChar = '\0';
            txtSoPhieu.Size = new Size(334, 50);
            txtSoPhieu.TabIndex = 10;
            // 
            // dtpNgayCat
            // 
            dtpNgayCat.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayCat.BackColor = Color.White;
            dtpNgayCat.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dtpNgayCat.Label = "Ngày cắt *";
            dtpNgayCat.LabelHorizontal = true;
            dtpNgayCat.Location = new Point(20, 57);
            dtpNgayCat.Margin = new System.Windows.Forms.Padding(4);
            dtpNgayCat.Name = "dtpNgayCat";
            dtpNgayCat.Size = new Size(334, 53);
            dtpNgayCat.SkipInitValue = false;
            dtpNgayCat.TabIndex = 11;
            dtpNgayCat.UseCustomBackColor = false;
            // 
            // cboMaHang
            // 
            cboMaHang.aaCodeWidth = 80;
            cboMaHang.aaLabel = "Loại kính (mã phôi) *";
            cboMaHang.aaLabelWidth = 200;
            cboMaHang.aaParaNameFilter = null;
            cboMaHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaHang.BackColor = Color.White;
            cboMaHang.FetchOnCascade = true;
            cboMaHang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cboMaHang.Label = "Loại kính (mã phôi) *";
            cboMaHang.LabelHorizontal = true;
            cboMaHang.Location = new Point(20, 57);
            cboMaHang.Name = "cboMaHang";
            cboMaHang.Size = new Size(334, 49);
            cboMaHang.TabIndex = 12;
            // 
            // lblNguonTam
            // 
            lblNguonTam.AutoEllipsis = true;
            lblNguonTam.BackColor = Color.White;
            lblNguonTam.Font = new Font("Segoe UI", 9.75F);
            lblNguonTam.ForeColor = Color.FromArgb(30, 41, 59);
            lblNguonTam.Location = new Point(20, 12);
            lblNguonTam.Name = "lblNguonTam";
            lblNguonTam.Size = new Size(334, 50);
            lblNguonTam.TabIndex = 13;
            lblNguonTam.Text = "Nguồn tấm: lệnh SX";
            lblNguonTam.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cboMaNVCat
            // 
            cboMaNVCat.aaCodeWidth = 80;
            cboMaNVCat.aaLabel = "Thợ cắt";
            cboMaNVCat.aaLabelWidth = 200;
            cboMaNVCat.aaParaNameFilter = null;
            cboMaNVCat.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaNVCat.BackColor = Color.White;
            cboMaNVCat.FetchOnCascade = true;
            cboMaNVCat.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cboMaNVCat.Label = "Thợ cắt";
            cboMaNVCat.LabelHorizontal = true;
            cboMaNVCat.Location = new Point(20, 57);
            cboMaNVCat.Name = "cboMaNVCat";
            cboMaNVCat.Size = new Size(334, 49);
            cboMaNVCat.TabIndex = 14;
            // 
            // txtMayCat
            // 
            txtMayCat.aaForeColor = SystemColors.WindowText;
            txtMayCat.aaMultiline = false;
            txtMayCat.aaTextAlign = HorizontalAlignment.Left;
            txtMayCat.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtMayCat.BackColor = Color.White;
            txtMayCat.CharacterCasing = CharacterCasing.Normal;
            txtMayCat.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtMayCat.ForeColor = Color.Black;
            txtMayCat.Label = "Máy / bàn cắt";
            txtMayCat.LabelHorizontal = true;
            txtMayCat.Location = new Point(20, 57);
            txtMayCat.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            txtMayCat.MaxLength = 100;
            txtMayCat.Name = "txtMayCat";
            txtMayCat.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            txtMayCat.PasswordChar = '\0';
            txtMayCat.Size = new Size(334, 50);
            txtMayCat.TabIndex = 15;
            // 
            // cboMaKhoXuat
            // 
            cboMaKhoXuat.aaCodeWidth = 80;
            cboMaKhoXuat.aaLabel = "Kho xuất phôi";
            cboMaKhoXuat.aaLabelWidth = 200;
            cboMaKhoXuat.aaParaNameFilter = null;
            cboMaKhoXuat.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaKhoXuat.BackColor = Color.White;
            cboMaKhoXuat.FetchOnCascade = true;
            cboMaKhoXuat.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cboMaKhoXuat.Label = "Kho xuất phôi";
            cboMaKhoXuat.LabelHorizontal = true;
            cboMaKhoXuat.Location = new Point(20, 57);
            cboMaKhoXuat.Name = "cboMaKhoXuat";
            cboMaKhoXuat.Size = new Size(334, 49);
            cboMaKhoXuat.TabIndex = 16;
            // 
            // cboMaKhoDu
            // 
            cboMaKhoDu.aaCodeWidth = 80;
            cboMaKhoDu.aaLabel = "Kho kính dư";
            cboMaKhoDu.aaLabelWidth = 200;
            cboMaKhoDu.aaParaNameFilter = null;
            cboMaKhoDu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaKhoDu.BackColor = Color.White;
            cboMaKhoDu.FetchOnCascade = true;
            cboMaKhoDu.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cboMaKhoDu.Label = "Kho kính dư";
            cboMaKhoDu.LabelHorizontal = true;
            cboMaKhoDu.Location = new Point(20, 57);
            cboMaKhoDu.Name = "cboMaKhoDu";
            cboMaKhoDu.Size = new Size(334, 49);
            cboMaKhoDu.TabIndex = 17;
            // 
            // txtGhiChu
            // 
            txtGhiChu.aaForeColor = SystemColors.WindowText;
            txtGhiChu.aaMultiline = false;
            txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
            txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGhiChu.BackColor = Color.White;
            fgrThongTin.SetColumnSpan(txtGhiChu, 3);
            txtGhiChu.CharacterCasing = CharacterCasing.Normal;
            txtGhiChu.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtGhiChu.ForeColor = Color.Black;
            txtGhiChu.Label = "Ghi chú";
            txtGhiChu.LabelHorizontal = true;
            txtGhiChu.Location = new Point(20, 57);
            txtGhiChu.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            txtGhiChu.MaxLength = 500;
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            txtGhiChu.PasswordChar = '\0';
            txtGhiChu.Size = new Size(334, 50);
            txtGhiChu.TabIndex = 18;
            // 
            // txtPheKg
            // 
            txtPheKg.aaForeColor = SystemColors.WindowText;
            txtPheKg.aaTextAlign = HorizontalAlignment.Right;
            txtPheKg.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtPheKg.BackColor = Color.White;
            txtPheKg.CustomFormat = "#,##0.#";
            txtPheKg.FormatType = AdaTxtFormat.Custom;
            txtPheKg.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtPheKg.ForeColor = Color.Black;
            txtPheKg.Label = "Phế (kg)";
            txtPheKg.LabelHorizontal = true;
            txtPheKg.Location = new Point(20, 57);
            txtPheKg.Name = "txtPheKg";
            txtPheKg.Size = new Size(334, 50);
            txtPheKg.TabIndex = 19;
            // 
            // lblHdrNguon
            // 
            lblHdrNguon.BackColor = Color.White;
            lblHdrNguon.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrNguon.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrNguon.IconChar = IconChar.LayerGroup;
            lblHdrNguon.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrNguon.IconSize = 16;
            lblHdrNguon.Location = new Point(20, 12);
            lblHdrNguon.Name = "lblHdrNguon";
            lblHdrNguon.Size = new Size(400, 30);
            lblHdrNguon.TabIndex = 20;
            lblHdrNguon.Text = "1. Nguồn cắt (xuất kho NVL)";
            lblHdrNguon.UseThemeColor = true;
            // 
            // btnThemPhoi
            // 
            btnThemPhoi.BackColor = Color.White;
            btnThemPhoi.BorderColor = Color.White;
            btnThemPhoi.BorderRadius = 6;
            btnThemPhoi.BorderSize = 0;
            btnThemPhoi.Cursor = Cursors.Hand;
            btnThemPhoi.FlatAppearance.BorderSize = 0;
            btnThemPhoi.FlatStyle = FlatStyle.Flat;
            btnThemPhoi.Font = new Font("Segoe UI", 9.75F);
            btnThemPhoi.ForeColor = Color.FromArgb(27, 33, 41);
            btnThemPhoi.IconChar = IconChar.Plus;
            btnThemPhoi.IconFont = IconFont.Auto;
            btnThemPhoi.IconSize = 16;
            btnThemPhoi.Kind = ButtonKind.Normal;
            btnThemPhoi.Location = new Point(20, 12);
            btnThemPhoi.Name = "btnThemPhoi";
            btnThemPhoi.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnThemPhoi.Size = new Size(220, 34);
            btnThemPhoi.TabIndex = 21;
            btnThemPhoi.Text = "Tấm phôi";
            btnThemPhoi.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnThemPhoi.UseVisualStyleBackColor = false;
            btnThemPhoi.Variant = ButtonVariant.Ghost;
            btnThemPhoi.Click += btnThemPhoi_Click;
            // 
            // cboKinhDu
            // 
            cboKinhDu.aaCodeWidth = 0;
            cboKinhDu.aaLabel = "Mẩu kính dư trong kho";
            cboKinhDu.aaLabelWidth = 160;
            cboKinhDu.aaParaNameFilter = null;
            cboKinhDu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboKinhDu.BackColor = Color.White;
            fgrNguon.SetColumnSpan(cboKinhDu, 2);
            cboKinhDu.FetchOnCascade = true;
            cboKinhDu.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cboKinhDu.Label = "Mẩu kính dư trong kho";
            cboKinhDu.LabelHorizontal = false;
            cboKinhDu.Location = new Point(20, 57);
            cboKinhDu.Name = "cboKinhDu";
            cboKinhDu.Size = new Size(334, 34);
            cboKinhDu.TabIndex = 22;
            // 
            // btnThemDu
            // 
            btnThemDu.BackColor = Color.White;
            btnThemDu.BorderColor = Color.White;
            btnThemDu.BorderRadius = 6;
            btnThemDu.BorderSize = 0;
            btnThemDu.Cursor = Cursors.Hand;
            btnThemDu.FlatAppearance.BorderSize = 0;
            btnThemDu.FlatStyle = FlatStyle.Flat;
            btnThemDu.Font = new Font("Segoe UI", 9.75F);
            btnThemDu.ForeColor = Color.FromArgb(27, 33, 41);
            btnThemDu.IconChar = IconChar.Plus;
            btnThemDu.IconFont = IconFont.Auto;
            btnThemDu.IconSize = 16;
            btnThemDu.Kind = ButtonKind.Normal;
            btnThemDu.Location = new Point(20, 12);
            btnThemDu.Name = "btnThemDu";
            btnThemDu.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnThemDu.Size = new Size(220, 34);
            btnThemDu.TabIndex = 23;
            btnThemDu.Text = "Mẩu dư";
            btnThemDu.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnThemDu.UseVisualStyleBackColor = false;
            btnThemDu.Variant = ButtonVariant.Ghost;
            btnThemDu.Click += btnThemDu_Click;
            // 
            // btnXoaNguon
            // 
            btnXoaNguon.BackColor = Color.White;
            btnXoaNguon.BorderColor = Color.White;
            btnXoaNguon.BorderRadius = 6;
            btnXoaNguon.BorderSize = 0;
            btnXoaNguon.Cursor = Cursors.Hand;
            btnXoaNguon.FlatAppearance.BorderSize = 0;
            btnXoaNguon.FlatStyle = FlatStyle.Flat;
            btnXoaNguon.Font = new Font("Segoe UI", 9.75F);
            btnXoaNguon.ForeColor = Color.FromArgb(27, 33, 41);
            btnXoaNguon.IconChar = IconChar.TrashCan;
            btnXoaNguon.IconFont = IconFont.Auto;
            btnXoaNguon.IconSize = 16;
            btnXoaNguon.Kind = ButtonKind.Normal;
            btnXoaNguon.Location = new Point(20, 12);
            btnXoaNguon.Name = "btnXoaNguon";
            btnXoaNguon.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnXoaNguon.Size = new Size(220, 34);
            btnXoaNguon.TabIndex = 24;
            btnXoaNguon.Text = "Bỏ dòng";
            btnXoaNguon.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnXoaNguon.UseVisualStyleBackColor = false;
            btnXoaNguon.Variant = ButtonVariant.Ghost;
            btnXoaNguon.Click += btnXoaNguon_Click;
            // 
            // gNguon
            // 
            gNguon.aaColNotNull = null;
            gNguon.AllowMerging = FlatMergeMode.None;
            gNguon.AllowUserToResizeRows = false;
            gNguon.AlternateRowBackColor = Color.White;
            gNguon.AutoGenerateColumns = false;
            gNguon.BackgroundColor = Color.White;
            gNguon.BorderStyle = BorderStyle.None;
            fgrNguon.SetBreakBefore(gNguon, true);
            gNguon.Col = -1;
            gNguon.ColColor = null;
            gNguon.ColID = "ID1";
            gNguon.ColID2 = "ID2";
            gNguon.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            hdrNguon.Alignment = DataGridViewContentAlignment.MiddleCenter;
            hdrNguon.BackColor = Color.FromArgb(240, 247, 255);
            hdrNguon.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            hdrNguon.ForeColor = Color.FromArgb(30, 41, 59);
            hdrNguon.WrapMode = DataGridViewTriState.False;
            gNguon.ColumnHeadersDefaultCellStyle = hdrNguon;
            gNguon.ColumnHeadersHeight = 40;
            gNguon.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            fgrNguon.SetColumnSpan(gNguon, 6);
            gNguon.CustomBadgeEvaluator = null;
            cellNguon.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellNguon.BackColor = SystemColors.Window;
            cellNguon.Font = new Font("Segoe UI", 11F);
            cellNguon.ForeColor = SystemColors.ControlText;
            cellNguon.SelectionBackColor = Color.FromArgb(255, 231, 163);
            cellNguon.SelectionForeColor = SystemColors.WindowText;
            cellNguon.WrapMode = DataGridViewTriState.False;
            gNguon.DefaultCellStyle = cellNguon;
            gNguon.DeleteRowAction = null;
            gNguon.EditorText = null;
            gNguon.EnableHeadersVisualStyles = false;
            gNguon.Font = new Font("Segoe UI", 11F);
            gNguon.Footer = null;
            gNguon.GridColor = Color.FromArgb(173, 216, 230);
            gNguon.GridViewName = null;
            gNguon.HideGroupedColumns = true;
            gNguon.Location = new Point(20, 57);
            gNguon.Margin = new System.Windows.Forms.Padding(0);
            gNguon.Name = "gNguon";
            gNguon.QuickFilterRowVisible = false;
            gNguon.Row = -1;
            gNguon.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            gNguon.RowHeadersWidth = 45;
            gNguon.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gNguon.RowNumberOffset = 0;
            gNguon.ShowCellErrors = false;
            gNguon.ShowGroupSubtotalRow = false;
            gNguon.ShowTreeLines = true;
            gNguon.Size = new Size(1364, 160);
            gNguon.SubtotalPosition = FlatSubtotalPosition.Bottom;
            gNguon.TabIndex = 25;
            gNguon.ThemeColor = Color.FromArgb(14, 165, 233);
            gNguon.TreeColumn = null;
            gNguon.TreeIndent = 20;
            gNguon.TreeLineColor = Color.FromArgb(203, 213, 225);
            // 
            // lblHdrCho
            // 
            lblHdrCho.BackColor = Color.White;
            fgrCho.SetColumnSpan(lblHdrCho, 2);
            lblHdrCho.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrCho.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrCho.IconChar = IconChar.ListCheck;
            lblHdrCho.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrCho.IconSize = 16;
            lblHdrCho.Location = new Point(20, 12);
            lblHdrCho.Name = "lblHdrCho";
            lblHdrCho.Size = new Size(400, 30);
            lblHdrCho.TabIndex = 26;
            lblHdrCho.Text = "Tấm chờ cắt";
            lblHdrCho.UseThemeColor = true;
            // 
            // txtTimCho
            // 
            txtTimCho.BackColor = Color.White;
            txtTimCho.BorderColor = Color.FromArgb(213, 219, 227);
            txtTimCho.BorderRadius = 6;
            txtTimCho.BorderThickness = 1F;
            fgrCho.SetColumnSpan(txtTimCho, 2);
            txtTimCho.FocusBorderColor = Color.Empty;
            txtTimCho.Location = new Point(20, 12);
            txtTimCho.Name = "txtTimCho";
            txtTimCho.Padding = new System.Windows.Forms.Padding(12, 8, 30, 8);
            txtTimCho.PlaceholderText = "Tìm mã tấm, lệnh / hóa đơn, khách, mã kính...";
            txtTimCho.Size = new Size(400, 34);
            txtTimCho.TabIndex = 27;
            // 
            // btnNapCho
            // 
            btnNapCho.BackColor = Color.White;
            btnNapCho.BorderColor = Color.White;
            btnNapCho.BorderRadius = 6;
            btnNapCho.BorderSize = 0;
            btnNapCho.Cursor = Cursors.Hand;
            btnNapCho.FlatAppearance.BorderSize = 0;
            btnNapCho.FlatStyle = FlatStyle.Flat;
            btnNapCho.Font = new Font("Segoe UI", 9.75F);
            btnNapCho.ForeColor = Color.FromArgb(27, 33, 41);
            btnNapCho.IconChar = IconChar.ArrowsRotate;
            btnNapCho.IconFont = IconFont.Auto;
            btnNapCho.IconSize = 16;
            btnNapCho.Kind = ButtonKind.Normal;
            btnNapCho.Location = new Point(20, 12);
            btnNapCho.Name = "btnNapCho";
            btnNapCho.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnNapCho.Size = new Size(220, 34);
            btnNapCho.TabIndex = 28;
            btnNapCho.Text = "Tải lại";
            btnNapCho.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnNapCho.UseVisualStyleBackColor = false;
            btnNapCho.Variant = ButtonVariant.Ghost;
            btnNapCho.Click += btnNapCho_Click;
            // 
            // btnDuaVao
            // 
            btnDuaVao.BackColor = Color.FromArgb(10, 126, 180);
            btnDuaVao.BorderColor = Color.FromArgb(10, 126, 180);
            btnDuaVao.BorderRadius = 6;
            btnDuaVao.BorderSize = 1;
            btnDuaVao.Cursor = Cursors.Hand;
            btnDuaVao.FlatAppearance.BorderSize = 0;
            btnDuaVao.FlatStyle = FlatStyle.Flat;
            btnDuaVao.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnDuaVao.ForeColor = Color.White;
            btnDuaVao.IconChar = IconChar.ArrowDown;
            btnDuaVao.IconFont = IconFont.Auto;
            btnDuaVao.IconSize = 16;
            btnDuaVao.Kind = ButtonKind.Normal;
            btnDuaVao.Location = new Point(20, 12);
            btnDuaVao.Name = "btnDuaVao";
            btnDuaVao.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnDuaVao.Size = new Size(220, 34);
            btnDuaVao.TabIndex = 29;
            btnDuaVao.Text = "Đưa tấm đã tick vào phiếu";
            btnDuaVao.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnDuaVao.UseVisualStyleBackColor = false;
            btnDuaVao.Variant = ButtonVariant.Primary;
            btnDuaVao.Click += btnDuaVao_Click;
            // 
            // gCho
            // 
            gCho.aaColNotNull = null;
            gCho.AllowMerging = FlatMergeMode.None;
            gCho.AllowUserToResizeRows = false;
            gCho.AlternateRowBackColor = Color.White;
            gCho.AutoGenerateColumns = false;
            gCho.BackgroundColor = Color.White;
            gCho.BorderStyle = BorderStyle.None;
            fgrCho.SetBreakBefore(gCho, true);
            gCho.Col = -1;
            gCho.ColColor = null;
            gCho.ColID = "ID1";
            gCho.ColID2 = "ID2";
            gCho.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            hdrCho.Alignment = DataGridViewContentAlignment.MiddleCenter;
            hdrCho.BackColor = Color.FromArgb(240, 247, 255);
            hdrCho.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            hdrCho.ForeColor = Color.FromArgb(30, 41, 59);
            hdrCho.WrapMode = DataGridViewTriState.False;
            gCho.ColumnHeadersDefaultCellStyle = hdrCho;
            gCho.ColumnHeadersHeight = 40;
            gCho.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            fgrCho.SetColumnSpan(gCho, 6);
            gCho.CustomBadgeEvaluator = null;
            cellCho.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellCho.BackColor = SystemColors.Window;
            cellCho.Font = new Font("Segoe UI", 11F);
            cellCho.ForeColor = SystemColors.ControlText;
            cellCho.SelectionBackColor = Color.FromArgb(255, 231, 163);
            cellCho.SelectionForeColor = SystemColors.WindowText;
            cellCho.WrapMode = DataGridViewTriState.False;
            gCho.DefaultCellStyle = cellCho;
            gCho.DeleteRowAction = null;
            gCho.EditorText = null;
            gCho.EnableHeadersVisualStyles = false;
            gCho.Font = new Font("Segoe UI", 11F);
            gCho.Footer = null;
            gCho.GridColor = Color.FromArgb(173, 216, 230);
            gCho.GridViewName = null;
            gCho.HideGroupedColumns = true;
            gCho.Location = new Point(20, 57);
            gCho.Margin = new System.Windows.Forms.Padding(0);
            gCho.Name = "gCho";
            gCho.QuickFilterRowVisible = false;
            gCho.Row = -1;
            gCho.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            gCho.RowHeadersWidth = 45;
            gCho.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gCho.RowNumberOffset = 0;
            gCho.ShowCellErrors = false;
            gCho.ShowGroupSubtotalRow = false;
            gCho.ShowTreeLines = true;
            gCho.Size = new Size(1364, 220);
            gCho.SubtotalPosition = FlatSubtotalPosition.Bottom;
            gCho.TabIndex = 30;
            gCho.ThemeColor = Color.FromArgb(14, 165, 233);
            gCho.TreeColumn = null;
            gCho.TreeIndent = 20;
            gCho.TreeLineColor = Color.FromArgb(203, 213, 225);
            // 
            // lblHdrKetQua
            // 
            lblHdrKetQua.BackColor = Color.White;
            fgrKetQua.SetColumnSpan(lblHdrKetQua, 4);
            lblHdrKetQua.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrKetQua.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrKetQua.IconChar = IconChar.TableCells;
            lblHdrKetQua.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrKetQua.IconSize = 16;
            lblHdrKetQua.Location = new Point(20, 12);
            lblHdrKetQua.Name = "lblHdrKetQua";
            lblHdrKetQua.Size = new Size(400, 30);
            lblHdrKetQua.TabIndex = 31;
            lblHdrKetQua.Text = "2. Kết quả cắt";
            lblHdrKetQua.UseThemeColor = true;
            // 
            // btnThemDuKQ
            // 
            btnThemDuKQ.BackColor = Color.White;
            btnThemDuKQ.BorderColor = Color.White;
            btnThemDuKQ.BorderRadius = 6;
            btnThemDuKQ.BorderSize = 0;
            btnThemDuKQ.Cursor = Cursors.Hand;
            btnThemDuKQ.FlatAppearance.BorderSize = 0;
            btnThemDuKQ.FlatStyle = FlatStyle.Flat;
            btnThemDuKQ.Font = new Font("Segoe UI", 9.75F);
            btnThemDuKQ.ForeColor = Color.FromArgb(27, 33, 41);
            btnThemDuKQ.IconChar = IconChar.Plus;
            btnThemDuKQ.IconFont = IconFont.Auto;
            btnThemDuKQ.IconSize = 16;
            btnThemDuKQ.Kind = ButtonKind.Normal;
            btnThemDuKQ.Location = new Point(20, 12);
            btnThemDuKQ.Name = "btnThemDuKQ";
            btnThemDuKQ.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnThemDuKQ.Size = new Size(220, 34);
            btnThemDuKQ.TabIndex = 32;
            btnThemDuKQ.Text = "Kính dư";
            btnThemDuKQ.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnThemDuKQ.UseVisualStyleBackColor = false;
            btnThemDuKQ.Variant = ButtonVariant.Ghost;
            btnThemDuKQ.Click += btnThemDuKQ_Click;
            // 
            // btnXoaKQ
            // 
            btnXoaKQ.BackColor = Color.White;
            btnXoaKQ.BorderColor = Color.White;
            btnXoaKQ.BorderRadius = 6;
            btnXoaKQ.BorderSize = 0;
            btnXoaKQ.Cursor = Cursors.Hand;
            btnXoaKQ.FlatAppearance.BorderSize = 0;
            btnXoaKQ.FlatStyle = FlatStyle.Flat;
            btnXoaKQ.Font = new Font("Segoe UI", 9.75F);
            btnXoaKQ.ForeColor = Color.FromArgb(27, 33, 41);
            btnXoaKQ.IconChar = IconChar.TrashCan;
            btnXoaKQ.IconFont = IconFont.Auto;
            btnXoaKQ.IconSize = 16;
            btnXoaKQ.Kind = ButtonKind.Normal;
            btnXoaKQ.Location = new Point(20, 12);
            btnXoaKQ.Name = "btnXoaKQ";
            btnXoaKQ.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnXoaKQ.Size = new Size(220, 34);
            btnXoaKQ.TabIndex = 33;
            btnXoaKQ.Text = "Bỏ dòng";
            btnXoaKQ.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnXoaKQ.UseVisualStyleBackColor = false;
            btnXoaKQ.Variant = ButtonVariant.Ghost;
            btnXoaKQ.Click += btnXoaKQ_Click;
            // 
            // gKetQua
            // 
            gKetQua.aaColNotNull = null;
            gKetQua.AllowMerging = FlatMergeMode.None;
            gKetQua.AllowUserToResizeRows = false;
            gKetQua.AlternateRowBackColor = Color.White;
            gKetQua.AutoGenerateColumns = false;
            gKetQua.BackgroundColor = Color.White;
            gKetQua.BorderStyle = BorderStyle.None;
            fgrKetQua.SetBreakBefore(gKetQua, true);
            gKetQua.Col = -1;
            gKetQua.ColColor = null;
            gKetQua.ColID = "ID1";
            gKetQua.ColID2 = "ID2";
            gKetQua.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            hdrKetQua.Alignment = DataGridViewContentAlignment.MiddleCenter;
            hdrKetQua.BackColor = Color.FromArgb(240, 247, 255);
            hdrKetQua.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            hdrKetQua.ForeColor = Color.FromArgb(30, 41, 59);
            hdrKetQua.WrapMode = DataGridViewTriState.False;
            gKetQua.ColumnHeadersDefaultCellStyle = hdrKetQua;
            gKetQua.ColumnHeadersHeight = 40;
            gKetQua.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            fgrKetQua.SetColumnSpan(gKetQua, 6);
            gKetQua.CustomBadgeEvaluator = null;
            cellKetQua.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellKetQua.BackColor = SystemColors.Window;
            cellKetQua.Font = new Font("Segoe UI", 11F);
            cellKetQua.ForeColor = SystemColors.ControlText;
            cellKetQua.SelectionBackColor = Color.FromArgb(255, 231, 163);
            cellKetQua.SelectionForeColor = SystemColors.WindowText;
            cellKetQua.WrapMode = DataGridViewTriState.False;
            gKetQua.DefaultCellStyle = cellKetQua;
            gKetQua.DeleteRowAction = null;
            gKetQua.EditorText = null;
            gKetQua.EnableHeadersVisualStyles = false;
            gKetQua.Font = new Font("Segoe UI", 11F);
            gKetQua.Footer = null;
            gKetQua.GridColor = Color.FromArgb(173, 216, 230);
            gKetQua.GridViewName = null;
            gKetQua.HideGroupedColumns = true;
            gKetQua.Location = new Point(20, 57);
            gKetQua.Margin = new System.Windows.Forms.Padding(0);
            gKetQua.Name = "gKetQua";
            gKetQua.QuickFilterRowVisible = false;
            gKetQua.Row = -1;
            gKetQua.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            gKetQua.RowHeadersWidth = 45;
            gKetQua.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gKetQua.RowNumberOffset = 0;
            gKetQua.ShowCellErrors = false;
            gKetQua.ShowGroupSubtotalRow = false;
            gKetQua.ShowTreeLines = true;
            gKetQua.Size = new Size(1364, 260);
            gKetQua.SubtotalPosition = FlatSubtotalPosition.Bottom;
            gKetQua.TabIndex = 34;
            gKetQua.ThemeColor = Color.FromArgb(14, 165, 233);
            gKetQua.TreeColumn = null;
            gKetQua.TreeIndent = 20;
            gKetQua.TreeLineColor = Color.FromArgb(203, 213, 225);
            // 
            // lblHdrTongHop
            // 
            lblHdrTongHop.BackColor = Color.White;
            lblHdrTongHop.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrTongHop.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrTongHop.IconChar = IconChar.ChartPie;
            lblHdrTongHop.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrTongHop.IconSize = 16;
            lblHdrTongHop.Location = new Point(20, 12);
            lblHdrTongHop.Name = "lblHdrTongHop";
            lblHdrTongHop.Size = new Size(400, 30);
            lblHdrTongHop.TabIndex = 35;
            lblHdrTongHop.Text = "Tổng hợp diện tích và giá vốn NVL";
            lblHdrTongHop.UseThemeColor = true;
            // 
            // lblTongHop
            // 
            lblTongHop.AutoEllipsis = true;
            lblTongHop.BackColor = Color.White;
            fgrTongHop.SetColumnSpan(lblTongHop, 1);
            lblTongHop.Font = new Font("Segoe UI", 10F);
            lblTongHop.ForeColor = Color.FromArgb(30, 41, 59);
            lblTongHop.Location = new Point(20, 12);
            lblTongHop.Name = "lblTongHop";
            lblTongHop.Size = new Size(1364, 110);
            lblTongHop.TabIndex = 36;
            lblTongHop.Text = "";
            lblTongHop.TextAlign = ContentAlignment.TopLeft;
            // 
            // fgrTinhTrang
            // 
            fgrTinhTrang.BackColor = Color.Transparent;
            fgrTinhTrang.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrTinhTrang.CardColor = Color.White;
            fgrTinhTrang.ColumnGap = 10;
            fgrTinhTrang.Columns = 5;
            fgrTinhTrang.Controls.Add(lblTinhTrangPhieu);
            fgrTinhTrang.Controls.Add(lblChiTietPhieu);
            fgrTinhTrang.Controls.Add(btnGhiKho);
            fgrTinhTrang.Controls.Add(btnInPhieu);
            fgrTinhTrang.Controls.Add(btnInTemDu);
            fgrTinhTrang.Controls.Add(btnHuyPhieu);
            fgrTinhTrang.DividerColor = Color.FromArgb(238, 241, 245);
            fgrTinhTrang.Location = new Point(0, 0);
            fgrTinhTrang.MinColumnWidth = 120;
            fgrTinhTrang.Name = "fgrTinhTrang";
            fgrTinhTrang.Padding = new System.Windows.Forms.Padding(16, 10, 16, 14);
            fgrTinhTrang.Size = new Size(1404, 124);
            fgrTinhTrang.TabIndex = 37;
            // 
            // fgrThongTin
            // 
            fgrThongTin.BackColor = Color.Transparent;
            fgrThongTin.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrThongTin.CardColor = Color.White;
            fgrThongTin.ColumnGap = 10;
            fgrThongTin.Columns = 4;
            fgrThongTin.Controls.Add(lblHdrThongTin);
            fgrThongTin.Controls.Add(txtSoPhieu);
            fgrThongTin.Controls.Add(dtpNgayCat);
            fgrThongTin.Controls.Add(cboMaHang);
            fgrThongTin.Controls.Add(lblNguonTam);
            fgrThongTin.Controls.Add(cboMaNVCat);
            fgrThongTin.Controls.Add(txtMayCat);
            fgrThongTin.Controls.Add(cboMaKhoXuat);
            fgrThongTin.Controls.Add(cboMaKhoDu);
            fgrThongTin.Controls.Add(txtGhiChu);
            fgrThongTin.Controls.Add(txtPheKg);
            fgrThongTin.DividerColor = Color.FromArgb(238, 241, 245);
            fgrThongTin.Location = new Point(0, 132);
            fgrThongTin.MinColumnWidth = 200;
            fgrThongTin.Name = "fgrThongTin";
            fgrThongTin.Padding = new System.Windows.Forms.Padding(16, 10, 16, 14);
            fgrThongTin.Size = new Size(1404, 232);
            fgrThongTin.TabIndex = 38;
            // 
            // fgrNguon
            // 
            fgrNguon.BackColor = Color.Transparent;
            fgrNguon.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrNguon.CardColor = Color.White;
            fgrNguon.ColumnGap = 10;
            fgrNguon.Columns = 6;
            fgrNguon.Controls.Add(lblHdrNguon);
            fgrNguon.Controls.Add(btnThemPhoi);
            fgrNguon.Controls.Add(cboKinhDu);
            fgrNguon.Controls.Add(btnThemDu);
            fgrNguon.Controls.Add(btnXoaNguon);
            fgrNguon.Controls.Add(gNguon);
            fgrNguon.DividerColor = Color.FromArgb(238, 241, 245);
            fgrNguon.Location = new Point(0, 372);
            fgrNguon.MinColumnWidth = 120;
            fgrNguon.Name = "fgrNguon";
            fgrNguon.Padding = new System.Windows.Forms.Padding(16, 10, 16, 14);
            fgrNguon.Size = new Size(1404, 240);
            fgrNguon.TabIndex = 39;
            // 
            // fgrCho
            // 
            fgrCho.BackColor = Color.Transparent;
            fgrCho.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrCho.CardColor = Color.White;
            fgrCho.ColumnGap = 10;
            fgrCho.Columns = 6;
            fgrCho.Controls.Add(lblHdrCho);
            fgrCho.Controls.Add(txtTimCho);
            fgrCho.Controls.Add(btnNapCho);
            fgrCho.Controls.Add(btnDuaVao);
            fgrCho.Controls.Add(gCho);
            fgrCho.DividerColor = Color.FromArgb(238, 241, 245);
            fgrCho.Location = new Point(0, 620);
            fgrCho.MinColumnWidth = 120;
            fgrCho.Name = "fgrCho";
            fgrCho.Padding = new System.Windows.Forms.Padding(16, 10, 16, 14);
            fgrCho.Size = new Size(1404, 300);
            fgrCho.TabIndex = 40;
            // 
            // fgrKetQua
            // 
            fgrKetQua.BackColor = Color.Transparent;
            fgrKetQua.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrKetQua.CardColor = Color.White;
            fgrKetQua.ColumnGap = 10;
            fgrKetQua.Columns = 6;
            fgrKetQua.Controls.Add(lblHdrKetQua);
            fgrKetQua.Controls.Add(btnThemDuKQ);
            fgrKetQua.Controls.Add(btnXoaKQ);
            fgrKetQua.Controls.Add(gKetQua);
            fgrKetQua.DividerColor = Color.FromArgb(238, 241, 245);
            fgrKetQua.Location = new Point(0, 928);
            fgrKetQua.MinColumnWidth = 120;
            fgrKetQua.Name = "fgrKetQua";
            fgrKetQua.Padding = new System.Windows.Forms.Padding(16, 10, 16, 14);
            fgrKetQua.Size = new Size(1404, 340);
            fgrKetQua.TabIndex = 41;
            // 
            // fgrTongHop
            // 
            fgrTongHop.BackColor = Color.Transparent;
            fgrTongHop.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrTongHop.CardColor = Color.White;
            fgrTongHop.ColumnGap = 10;
            fgrTongHop.Columns = 1;
            fgrTongHop.Controls.Add(lblHdrTongHop);
            fgrTongHop.Controls.Add(lblTongHop);
            fgrTongHop.DividerColor = Color.FromArgb(238, 241, 245);
            fgrTongHop.Location = new Point(0, 1276);
            fgrTongHop.MinColumnWidth = 120;
            fgrTongHop.Name = "fgrTongHop";
            fgrTongHop.Padding = new System.Windows.Forms.Padding(16, 10, 16, 14);
            fgrTongHop.Size = new Size(1404, 170);
            fgrTongHop.TabIndex = 42;
            // 
            // stkTrang
            // 
            stkTrang.Controls.Add(fgrTinhTrang);
            stkTrang.Controls.Add(fgrThongTin);
            stkTrang.Controls.Add(fgrNguon);
            stkTrang.Controls.Add(fgrCho);
            stkTrang.Controls.Add(fgrKetQua);
            stkTrang.Controls.Add(fgrTongHop);
            stkTrang.Gap = 8;
            stkTrang.Location = new Point(8, 8);
            stkTrang.Name = "stkTrang";
            stkTrang.Size = new Size(1404, 1446);
            stkTrang.TabIndex = 43;
            // 
            // pnlTrang
            // 
            pnlTrang.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlTrang.AutoScroll = true;
            pnlTrang.BackColor = Color.FromArgb(245, 248, 253);
            pnlTrang.Controls.Add(stkTrang);
            pnlTrang.Location = new Point(0, 48);
            pnlTrang.Name = "pnlTrang";
            pnlTrang.Padding = new System.Windows.Forms.Padding(8);
            pnlTrang.Size = new Size(1440, 812);
            pnlTrang.TabIndex = 44;
            // 
            // btnHuongDan
            // 
            btnHuongDan.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnHuongDan.BackColor = Color.White;
            btnHuongDan.BorderColor = Color.FromArgb(213, 219, 225);
            btnHuongDan.BorderRadius = 6;
            btnHuongDan.BorderSize = 1;
            btnHuongDan.Cursor = Cursors.Hand;
            btnHuongDan.FlatAppearance.BorderSize = 0;
            btnHuongDan.FlatStyle = FlatStyle.Flat;
            btnHuongDan.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnHuongDan.ForeColor = Color.FromArgb(27, 33, 41);
            btnHuongDan.IconChar = IconChar.CircleQuestion;
            btnHuongDan.IconFont = IconFont.Auto;
            btnHuongDan.IconSize = 16;
            btnHuongDan.Kind = ButtonKind.Normal;
            btnHuongDan.Location = new Point(710, 6);
            btnHuongDan.Name = "btnHuongDan";
            btnHuongDan.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            btnHuongDan.Size = new Size(128, 35);
            btnHuongDan.TabIndex = 103;
            btnHuongDan.TabStop = false;
            btnHuongDan.Text = "Hướng dẫn";
            btnHuongDan.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnHuongDan.UseVisualStyleBackColor = false;
            btnHuongDan.Variant = ButtonVariant.Outline;
            btnHuongDan.Click += btnHuongDan_Click;
            // 
            // drwHuongDan
            // 
            drwHuongDan.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            drwHuongDan.Location = new Point(1020, 48);
            drwHuongDan.MoTa = "Ghi lại một lần cắt: lấy kính từ đâu, cắt ra tấm nào, còn dư bao nhiêu.";
            drwHuongDan.Name = "drwHuongDan";
            drwHuongDan.Size = new Size(420, 812);
            drwHuongDan.TabIndex = 104;
            drwHuongDan.TieuDe = "Cách lập phiếu cắt kính";
            drwHuongDan.Visible = false;
            // 
            // S06F_PhieuCatKinh
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1440, 860);
            Controls.Add(drwHuongDan);
            Controls.Add(btnHuongDan);
            Controls.Add(lblMaTen);
            Controls.Add(lblTrangThai);
            Controls.Add(pnlTrang);
            Name = "S06F_PhieuCatKinh";
            Text = "Phiếu cắt kính";
            Controls.SetChildIndex(flpTLeft, 0);
            Controls.SetChildIndex(flpTRight, 0);
            Controls.SetChildIndex(pnlTrang, 0);
            Controls.SetChildIndex(lblTrangThai, 0);
            Controls.SetChildIndex(lblMaTen, 0);
            Controls.SetChildIndex(btnF4, 0);
            Controls.SetChildIndex(btnESC, 0);
            Controls.SetChildIndex(btnF3, 0);
            Controls.SetChildIndex(btnF2, 0);
            Controls.SetChildIndex(btnF5, 0);
            Controls.SetChildIndex(btnRefresh, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            Controls.SetChildIndex(btnHuongDan, 0);
            Controls.SetChildIndex(drwHuongDan, 0);
            pnlTrang.ResumeLayout(false);
            stkTrang.ResumeLayout(false);
            fgrTongHop.ResumeLayout(false);
            fgrKetQua.ResumeLayout(false);
            fgrCho.ResumeLayout(false);
            fgrNguon.ResumeLayout(false);
            fgrThongTin.ResumeLayout(false);
            fgrTinhTrang.ResumeLayout(false);
            ((ISupportInitialize)gNguon).EndInit();
            ((ISupportInitialize)gCho).EndInit();
            ((ISupportInitialize)gKetQua).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
