/*
 * Builds and drives a WinForms editing form for one price list, with a price-list sidebar, a group
 * tree, an item grid and a price-adjustment panel. The main constructor chooses between add and
 * edit mode from the supplied code, substitutes the stored default code for the Mac type, wires
 * every control event, and installs a load action that reads the header and item rows through
 * BangGiaRepository for whatever strID1 holds when it runs. Visual setup is split in two:
 * GiaoDienMockup attaches paint and layout handlers, and KhoiTaoGiaoDien runs on Shown once
 * handles exist. Preview refreshes triggered by the adjustment controls go through a 250 ms timer,
 * and switching lists from the sidebar is blocked while dangNapLuoi is set. On save in add mode,
 * FetchIdAction takes a new code from the counter.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using WelteRex;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Form nhập bảng giá phiên bản 2.
    /// </summary>
    public partial class S00F_BangGiaV2 : SydaraFormEdit, IFormAddTap
    {
        #region Fields
        private const string ColGiaGoc = "GiaGoc";
        private const string ColChenhLech = "ChenhLech";
        private const string ColMaNhom = "MaNhom";
        private const string ColCoBan = "CoBan";
        private const string ColDaDoi = "DaDoiGia";
        private const string ColChon = "Chon";
        private const int SoDongCanXacNhan = 500;
        private const string NodeTatCa = "*";

        /// <summary>
        /// Type passed to the main constructor; it chooses the header badge text and the fallback
        /// title, and LoaiBangGia.Mac makes the constructor look up a default code.
        /// </summary>
        private LoaiBangGia LoaiBG;
        /// <summary>
        /// Set only from the Click handlers of the three scope radios, not from CheckedChanged.
        /// </summary>
        private bool phamViThuCong;
        private List<KeyValuePair<DataRow, object>> lanApDungTruoc;
        /// <summary>
        /// Created in the constructor with a delegate that yields the trimmed txtMaBG text, or
        /// strID1 when that text is blank.
        /// </summary>
        private BangGiaAuditBatcher audit;
        private DataTable dtNhom;
        private Dictionary<string, string> nhomTheoHang;
        private Dictionary<string, string> dvtCoBanTheoHang;
        private HashSet<string> dvtCoBanKhac;
        private CancellationTokenSource napCts;
        private int phienNap;
        /// <summary>
        /// While true, a sidebar switch is cancelled and an add request from the sidebar is
        /// ignored.
        /// </summary>
        private bool dangNapLuoi;
        private Task<DataTable> nhomTask;
        private bool hienNhom;
        /// <summary>
        /// Debounce timer for the preview; its Tick stops the timer before calling UpdateXemTruoc,
        /// so each start gives a single refresh.
        /// </summary>
        private System.Windows.Forms.Timer xemTruocTimer;
        /// <summary>
        /// Maps each style button to the radio it stands for; built in WireEvents and read by
        /// CapNhatNutChon.
        /// </summary>
        private Dictionary<NormalButton, RadioButton> nutChon;
        private bool tickTatCaDangHien;
        private bool dieuChinhMo;
        private bool dangLayGiaGanNhat;
        private CancellationTokenSource ggnCts;
        private string maNguonDaChep;
        private bool dangDoiNguon;
        /// <summary>
        /// Set to true as soon as cboMaBGOld receives focus.
        /// </summary>
        private bool nguoiDungChonNguon;

        private Panel pnlMain;
        private BangGiaSidebar sidebarBangGia;
        private Panel pnlGapSidebar;
        private Panel pnlGapNhom;
        private Panel pnlGapDC;
        private NormalButton btnThemMa;
        private FlatLabel lblLoaiBG;
        private FlatLabel lblTongMa;
        private FlatLabel lblDemChon;
        private FlatLabel lblDemLoc;
        private FlatLabel lblDemTatCa;
        private FlatLabel lblCauPT;
        private FlatLabel lblCauTien;
        private FlatLabel lblXemTruocTitle;
        private SydaraComboBox cboLamTron;
        private Panel pnlHeader;
        private SydaraLabel lblTenBangGia;
        private TextEditor txtMaBG;
        private TextEditor txtTenBG_V;
        private TextEditor txtMoTa;
        private DateEditor dtpTuNgay;
        private DateEditor dtpDenNgay;
        private AdaCheckBox chkSuDung;
        private AdaCheckBox chkMaBGMacDinh;
        private Panel pnlNhom;
        private Panel pnlDieuChinhGiaNav;
        private NormalButton btnMoDieuChinhGia;
        private SydaraLabel lblNhom;
        private TreeView trvNhom;
        private Panel pnlGrid;
        private SydaraSearch txtTimKiem;
        private MetroFramework.Controls.Toggle chkDaDoiGia;
        private NormalButton btnLayDSHH;
        private NormalButton btnXemNhom;
        private NormalButton btnMoDieuChinh;
        private FlatLabel lblGoiYNhom;
        private NormalButton btnImport;
        private NormalButton btnF8;
        private NormalButton btnDeleteRow;
        private FlatGrid g;
        private Panel pnlStatus;
        private FlatLabel lblThongKe;
        private FlatLabel lblInfo;
        private Panel pnlDieuChinh;
        private Panel pnlDCHeader;
        private SydaraLabel lblDCTitle;
        private NormalButton btnThuGon;
        private NormalButton btnMoRong;
        private Panel pnlDCBody;
        private FlatLabel lblDCPhamVi;
        private AdaCheckBox chkChiCoBan;
        private FlatLabel lblChiCoBan;
        private NormalButton btnHoanTacTatCa;
        private FlatRadioButton radPVChon;
        private FlatRadioButton radPVLoc;
        private FlatRadioButton radPVTatCa;
        private Panel pnlDCKieu;
        private FlatRadioButton radKieuPT;
        private FlatRadioButton radKieuTien;
        private FlatRadioButton radKieuBG;
        private FlatRadioButton radKieuGN;
        private NormalButton btnKieuPT;
        private NormalButton btnKieuTien;
        private NormalButton btnKieuBG;
        private NormalButton btnKieuGN;
        private NormalButton btnTangPT;
        private NormalButton btnGiamPT;
        private NormalButton btnTangTien;
        private NormalButton btnGiamTien;
        private NormalButton btnDatGia;
        private FlatLabel lblDonViPT;
        private FlatLabel lblDonViTien;
        private Panel pnlKieuPT;
        private Panel pnlKieuTien;
        private Panel pnlKieuBG;
        private Panel pnlKieuGN;
        private SydaraNumber txtSoTien;
        private SydaraComboBox cboBGNguon;
        private FlatLabel lblGiaGanNhat;
        private PrineVo.RJControls.FlatProgressBar pbGiaGanNhat;
        private FlatLabel lblDCKieu;
        private FlatRadioButton radTangPT;
        private FlatRadioButton radGiamPT;
        private FlatRadioButton radTangTien;
        private FlatRadioButton radGiamTien;
        private FlatRadioButton radDatGia;
        private SydaraNumber txtGiaTri;
        private FlatLabel lblLamTron;
        private Panel pnlDCLamTron;
        private FlatRadioButton radLamTron0;
        private FlatRadioButton radLamTron100;
        private FlatRadioButton radLamTron500;
        private FlatRadioButton radLamTron1000;
        private FlatLabel lblXemTruoc;
        private NormalButton btnHoanTac;
        private NormalButton btnApDung;
        private SydaraComboBox cboMaBGOld;
        private CustomFlowLayoutPanel pnlToolbar;

        /// <summary>
        /// Used to give trvNhom the "explorer" visual theme.
        /// </summary>
        [DllImport("uxtheme.dll", EntryPoint = "SetWindowTheme", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        /// <summary>
        /// Used to send EM_SETMARGINS to the text box inside the number inputs.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        private bool isUpdatingBulk = false;
        /// <summary>
        /// Keys compare with OrdinalIgnoreCase, so codes that differ only in letter case share one
        /// entry.
        /// </summary>
        private readonly Dictionary<string, string> tenNhom = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Outer keys also ignore case, so the same source code in different casing hits the same
        /// cached entry.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, double>> giaNguonCache = new Dictionary<string, Dictionary<string, double>>(StringComparer.OrdinalIgnoreCase);
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor dùng cho Designer / tương thích.
        /// </summary>
        public S00F_BangGiaV2()
        {
            // Only builds the controls: LoaiBG keeps its default, no events are wired and no load
            // actions are installed.
            InitializeComponent();
            Name = "S00F_BangGia";
        }

        /// <summary>
        /// Constructor chính khi mở Form từ danh mục, tham số các loại giá.
        /// </summary>
        public S00F_BangGiaV2(LoaiBangGia loaiBg, string maBangGia = "")
        {
            this.isUpdatingBulk = false;
            this.tenNhom = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            this.giaNguonCache = new Dictionary<string, Dictionary<string, double>>(StringComparer.OrdinalIgnoreCase);
            this.components = null;

            // The counter set here is what FetchIdAction passes to GetNewMaBG when a new list is
            // saved.
            Entity.Counter = ModCounter.BangGia;
            Entity.EntityType = EntityTableType.S00T_DMGiaBan_Info;
            InitializeComponent();
            Name = "S00F_BangGia";
            // The delegate reads txtMaBG when it is called, not now, so it reflects the code on
            // screen at that moment.
            audit = new BangGiaAuditBatcher(() =>
                string.IsNullOrEmpty(txtMaBG.Text.Trim()) ? strID1 : txtMaBG.Text.Trim());

            LoaiBG = loaiBg;
            strID1 = maBangGia;
            // An empty code means a new list; for example, maBangGia "" gives AddNew and "BG01"
            // gives Edit.
            Mode = string.IsNullOrEmpty(strID1) ? Status_Form.AddNew : Status_Form.Edit;
            if (LoaiBangGia.Mac == LoaiBG)
            {
                // For the Mac type the stored default replaces any passed code and forces Edit;
                // when no default exists, the passed code and its mode stay.
                var maMd = BangGiaRepository.GetMaBGMacDinh(LoaiBangGia.Mac);
                if (!string.IsNullOrEmpty(maMd))
                {
                    strID1 = maMd;
                    Mode = Status_Form.Edit;
                }
            }

            // Runs after the mode and code are settled and after InitializeComponent, so every
            // control being wired already exists.
            ShowTitle();
            WireEvents();
            InitDieuChinh();

            // The closure reads strID1 when it executes, so a later change of strID1 makes the
            // next load use the new code.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = BangGiaRepository.LoadInfo(strID1);
                // AcceptChanges marks the freshly loaded header rows as unchanged, so only later
                // edits count as modifications.
                dtInfo?.AcceptChanges();
                Entity.dtItem = BangGiaRepository.LoadItemsV2(strID1, true);
            };
            // Left empty because the item rows are already loaded together with the header above.
            Entity.LoadItemAction = () =>
            {
            };
        }
        #endregion

        #region Wire events
        /// <summary>
        /// Lấy chuỗi đa ngôn ngữ theo khóa "S00F_BangGia.*".
        /// </summary>
        private static string T(string key, string defVal)
        {
            // Prefixes the key with "S00F_BangGia." and passes defVal through, so T("bgMoi", "Bảng
            // giá mới") asks for "S00F_BangGia.bgMoi".
            return I18n.Get("S00F_BangGia." + key, defVal);
        }

        private void WireEvents()
        {
            KeyDown += S00F_BangGiaV2_KeyDown;

            // Toolbar
            this.btnLayDSHH.Click += btnLayDSHH_Click;
            this.btnImport.Click += btnImport_Click;
            this.btnF8.Click += btnF8_Click;
            this.btnDeleteRow.Click += btnDeleteRow_Click;

            // Sidebar nhóm
            this.btnApDung.Click += btnApDung_Click;
            this.btnHoanTac.Click += (z, e) => HoanTacLanApDung();
            this.btnHoanTacTatCa.Click += btnHoanTacTatCa_Click;
            this.cboMaBGOld.aaItemChanged += cboMaBGOld_ItemChanged;
            // Focus alone on the source combo marks the source as the user's choice.
            this.cboMaBGOld.Enter += (z, e) => nguoiDungChonNguon = true;
            this.btnXemNhom.Click += (z, e) => XemNhomHang();
            this.lblGoiYNhom.Click += (z, e) => XemNhomHang();
            this.btnMoDieuChinh.Click += (z, e) => MoKhoaDieuChinh();
            // The group tree starts hidden.
            this.trvNhom.Visible = false;
            foreach (var rad in new[] { radPVChon, radPVLoc, radPVTatCa })
                rad.Click += (z, e) => phamViThuCong = true;
            this.chkChiCoBan.Click += (z, e) => RequestXemTruoc();
            this.cboLamTron.aaItemChanged += (z, e) => ChonLamTronTheoCombo();

            // Panel bảng giá
            this.btnThemMa.Click += (z, e) => ThemMaHang();
            this.txtTenBG_V.aaTextChanged += (z, e) => CapNhatTieuDe();

            // Deferred to Shown so window handles exist for SendMessage, SetWindowTheme and
            // BeginInvoke.
            this.Shown += (z, e) => KhoiTaoGiaoDien();

            // Chuyển bảng giá từ sidebar
            sidebarBangGia.BangGiaChanging += (z, e) =>
            {
                // A switch during a grid load is refused outright; otherwise the user must confirm
                // leaving the current list.
                if (dangNapLuoi) { e.Cancel = true; return; }
                if (!ConfirmLeaveBangGia()) e.Cancel = true;
            };
            sidebarBangGia.BangGiaChanged += (z, ev) => ChuyenBangGia(ev.MaBG, ev.LoaiBG);
            // The sidebar's add request reuses the form's btnF3 command, but only outside a grid
            // load and after confirmation.
            sidebarBangGia.AddRequested += (z, e) =>
            {
                if (dangNapLuoi) return;
                if (ConfirmLeaveBangGia())
                    this.btnF3.PerformClick();
            };

            // Điều chỉnh giá
            this.txtGiaTri.aaKeyDown += txtGiaTri_KeyDown;
            this.txtSoTien.aaKeyDown += txtGiaTri_KeyDown;
            this.btnMoDieuChinhGia.Click += (z, e) => TogglePanelDieuChinh();
            this.btnThuGon.Click += (z, e) => SetPanelThuGon(true);
            this.btnMoRong.Click += (z, e) => SetPanelThuGon(false);
            this.trvNhom.AfterSelect += trvNhom_AfterSelect;
            // Each preview request goes through this 250 ms timer.
            xemTruocTimer = new System.Windows.Forms.Timer { Interval = 250 };
            xemTruocTimer.Tick += (z, e) => { xemTruocTimer.Stop(); UpdateXemTruoc(); };
            EventHandler kich = (z, e) => RequestXemTruoc();
            // CheckedChanged fires for the radio turning on and for the one turning off, so one
            // switch reaches this handler twice.
            foreach (var rad in new[] { radPVChon, radPVLoc, radPVTatCa, radTangPT, radGiamPT, radTangTien, radGiamTien, radDatGia })
                rad.CheckedChanged += kich;
            foreach (var rad in new[] { radLamTron0, radLamTron100, radLamTron500, radLamTron1000 })
                rad.CheckedChanged += kich;
            this.txtGiaTri.aaTextChanged += (z, e) => RequestXemTruoc();
            this.txtSoTien.aaTextChanged += (z, e) => RequestXemTruoc();
            this.cboBGNguon.ValueChanged += (z, e) => RequestXemTruoc();
            // These four radios are kept mutually exclusive by hand: when one turns on, the others
            // are unchecked here.
            var radKieus = new[] { radKieuPT, radKieuTien, radKieuBG, radKieuGN };
            foreach (var rad in radKieus)
            {
                rad.CheckedChanged += (z, e) =>
                {
                    // Uncheck events return at once, so only the newly checked radio updates the
                    // panel and the preview.
                    if (!((RadioButton)z).Checked) return;
                    foreach (var kh in radKieus) if (kh != z && kh.Checked) kh.Checked = false;
                    ShowKieuDieuChinh();
                    RequestXemTruoc();
                    // ChonGiaGanNhat is queued with BeginInvoke to run after this event finishes,
                    // and only once the form has a handle.
                    if (z == radKieuGN && IsHandleCreated)
                        BeginInvoke(new Action(ChonGiaGanNhat));
                };
            }
            this.chkDaDoiGia.CheckedChanged += (z, e) => ApplyLocDaDoiGia();

            // Nút kiểu = nút chọn RadioButton cùng nhóm (ánh xạ key).
            this.nutChon = new Dictionary<NormalButton, RadioButton>
            {
                { this.btnKieuPT, this.radKieuPT }, { this.btnKieuTien, this.radKieuTien },
                { this.btnKieuBG, this.radKieuBG }, { this.btnKieuGN, this.radKieuGN },
                { this.btnTangPT, this.radTangPT }, { this.btnGiamPT, this.radGiamPT },
                { this.btnTangTien, this.radTangTien }, { this.btnGiamTien, this.radGiamTien },
                { this.btnDatGia, this.radDatGia },
            };
            // Clicking a button checks its radio, and any change of that radio restyles every
            // button through CapNhatNutChon.
            foreach (var k in this.nutChon)
            {
                var rad = k.Value;
                k.Key.Click += (z, e) => rad.Checked = true;
                rad.CheckedChanged += (z, e) => CapNhatNutChon();
            }
            // Initial sync so the buttons match the radios' starting state.
            CapNhatNutChon();
        }
        #endregion
        #region Điều chỉnh giá (V2)

        /// <summary>
        /// Đồng bộ kiểu hiển thị các nút theo RadioButton tương ứng đang chọn; nút được chọn đưa lên trên.
        /// </summary>
        private void CapNhatNutChon()
        {
            // Returns when the button map has not been built yet.
            if (nutChon == null) return;
            foreach (var k in nutChon)
            {
                // Checked radio gives Solid, otherwise Outline; the property is assigned only when
                // it actually changes.
                var hi = k.Value.Checked ? ButtonVariant.Solid : ButtonVariant.Outline;
                if (k.Key.Variant != hi)
                    k.Key.Variant = hi;
                // The selected button is raised in z-order so it draws above overlapping siblings.
                if (k.Value.Checked)
                    k.Key.BringToFront();
            }
        }

        private void InitDieuChinh()
        {
            // Renders the preview once at once, without going through the debounce timer.
            UpdateXemTruoc();
        }
        #endregion

        #region Lưu — FetchNewId
        /// <summary>
        /// Khi lưu bảng giá mới, lấy mã bảng giá mới từ bộ đếm.
        /// </summary>
        protected override Action<DbExecutor> FetchIdAction => db =>
        {
            // Only in add mode; an empty result leaves strID1 empty and IsAutoID unchanged.
            if (Entity.IsNewMode)
            {
                strID1 = BangGiaRepository.GetNewMaBG(db, Entity.Counter);
                if (!string.IsNullOrEmpty(strID1))
                    Entity.IsAutoID = true;
            }
        };
        #endregion

        #region Mockup
        /// <summary>
        /// Áp dụng giao diện theo mockup: viền bo góc cho các khung, đường phân cách,
        /// nhãn đơn vị trong ô nhập, bố trí thanh công cụ, ẩn header hàng lưới.
        /// </summary>
        private void GiaoDienMockup()
        {
            // Outer frames get radius-10 corners and the four adjustment-type blocks radius 8.
            foreach (var khung in new Control[] { pnlNhom, pnlGrid, pnlDieuChinh })
                GanVienBoGoc(khung, MauVienThe, 10);
            foreach (var khung in new Control[] { pnlKieuPT, pnlKieuTien, pnlKieuBG, pnlKieuGN })
                GanVienBoGoc(khung, MauVienKhoi, 8);

            // Đường nét đứt phân cách ngay phía trên chkChiCoBan.
            pnlDCBody.Paint += (z, e) =>
            {
                using (var but = new Pen(MauVienKhoi) { DashStyle = DashStyle.Dash })
                {
                    var yDuong = chkChiCoBan.Top - 3;
                    e.Graphics.DrawLine(but, 12, yDuong, pnlDCBody.ClientSize.Width - 12, yDuong);
                }
            };
            this.lblLoaiBG.Paint += lblLoaiBG_Paint;

            // Đơn vị VNĐ / % nằm đè lên ô nhập bên phải.
            foreach (var cap in new (Control Khung, Control DonVi)[]
                     { (this.txtGiaTri, this.lblDonViPT), (this.txtSoTien, this.lblDonViTien) })
            {
                // Moves the unit label inside its input and pins it to the right edge, centred
                // vertically; a 200 px input with a 30 px label puts it at x=162.
                cap.DonVi.Parent.Controls.Remove(cap.DonVi);
                cap.Khung.Controls.Add(cap.DonVi);
                cap.DonVi.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                cap.DonVi.Location = new Point(cap.Khung.Width - cap.DonVi.Width - 8, (cap.Khung.Height - cap.DonVi.Height) / 2);
                cap.DonVi.BringToFront();
            }

            // "Tổng N mã" chuyển vào thanh tiêu đề nhóm, canh sát mép phải.
            this.lblTongMa.Parent.Controls.Remove(this.lblTongMa);
            this.lblNhom.Controls.Add(this.lblTongMa);
            this.lblTongMa.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblTongMa.Location = new Point(this.lblNhom.Width - this.lblTongMa.Width - 6,
                                                (this.lblNhom.Height - this.lblTongMa.Height) / 2);

            // Nút hành động xếp sát mép phải của thanh công cụ mỗi khi panel bố trí lại.
            this.pnlToolbar.Layout += (z, e) => BoTriToolbar();

            // Row headers are hidden again after every FormatApplied.
            this.g.FormatApplied += (z, e) => this.g.RowHeadersVisible = false;
            this.btnMoRong.Paint += btnMoRong_Paint;
            // TreeView tự vẽ nút và dùng theme explorer.
            trvNhom.FullRowSelect = false;
            trvNhom.DrawNode += trvNhom_DrawNode;
            // The theme is applied again whenever the tree's handle is created; KhoiTaoGiaoDien
            // covers a handle that already exists.
            trvNhom.HandleCreated += (z, e) => SetWindowTheme(trvNhom.Handle, "explorer", null);

        }

        private void BoTriToolbar()
        {
            // Places visible buttons from right to left with 8 px gaps; for a 600 px toolbar and a
            // 100 px btnDeleteRow, its Left becomes 492 and the next button ends at 484. Hidden
            // buttons take no space.
            var x = pnlToolbar.ClientSize.Width - 8;
            foreach (var btn in new Control[] { btnDeleteRow, btnLayDSHH, btnThemMa })
            {
                if (!btn.Visible) continue;
                x -= btn.Width;
                // Setting Left only when it differs means a repeated Layout pass finds nothing to
                // move.
                if (btn.Left != x) btn.Left = x;
                x -= 8;
            }
        }
        #endregion

        #region Khởi tạo
        private void KhoiTaoGiaoDien()
        {
            // Vẽ placeholder trong ô tìm kiếm.
            this.txtTimKiem.WaterMark = T("timKiemGoiY", "Tìm mã, tên hàng…");
            this.txtTimKiem.Invalidate();

            // Chừa lề phải trong ô nhập để chữ số không đè lên nhãn đơn vị.
            foreach (var addr in new Control[] { txtGiaTri, txtSoTien })
            {
                // The message needs the inner TextBox's window handle, so inputs without a found
                // or created TextBox are skipped.
                var tb = TimTextBox(addr);
                if (tb != null && tb.IsHandleCreated)
                    SendMessage(tb.Handle, 0x00D3 /* EM_SETMARGINS */, (IntPtr)2, (IntPtr)0x001A_0000);
            }
            lblDonViPT.BringToFront();
            lblDonViTien.BringToFront();

            // Queued until the Shown handling completes; focus goes to the name box only for a new
            // list.
            BeginInvoke(new Action(() =>
            {
                // Guards against the form being closed before the queued work runs.
                if (IsDisposed) return;
                // Tạo mã mới: đưa con trỏ vào tên bảng giá để gõ ngay; sửa mã cũ thì
                // giữ nguyên selection mặc định của form.
                if (Mode == Status_Form.AddNew && txtTenBG_V.CanSelect)
                    ActiveControl = txtTenBG_V;
                // Control lồng trong TabPage có thể tự đặt AutoScrollPosition khi ActiveControl đổi.
                pnlDCBody.AutoScrollPosition = new Point(0, 0);
                DongBoLamTron();
            }));

            g.RowHeadersVisible = false;
            BoTriToolbar();
            if (trvNhom.IsHandleCreated)
                SetWindowTheme(trvNhom.Handle, "explorer", null);
            CapNhatTieuDe();
            // The adjustment panel starts collapsed, and the sidebar loads with the current code.
            SetPanelThuGon(true);
            sidebarBangGia.LoadDataAsync(strID1);
        }

        /// <summary>
        /// Depth-first search of descendants, excluding c itself; returns the first TextBox found,
        /// or null.
        /// </summary>
        private static TextBox TimTextBox(Control c)
        {
            foreach (Control ho in c.Controls)
            {
                if (ho is TextBox g1) return g1;
                var tb = TimTextBox(ho);
                if (tb != null) return tb;
            }
            return null;
        }

        /// <summary>Vẽ viền bo góc: tô phần góc ngoài bằng màu nền của control cha rồi vẽ đường viền.</summary>
        private static void GanVienBoGoc(Control khung, Color mauVien, int banKinh)
        {
            // Fills the area outside the rounded path with the parent's BackColor (White without a
            // parent) to mask the corners, then strokes the outline; controls smaller than 4 px
            // are not painted.
            khung.Paint += (z, e) =>
            {
                var c = (Control)z;
                if (c.Width < 4 || c.Height < 4) return;
                var g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Width-1 and Height-1 keep the right and bottom strokes inside the client area.
                using (var duong = DuongBoGoc(new Rectangle(0, 0, c.Width - 1, c.Height - 1), banKinh))
                using (var vung = new Region(new Rectangle(0, 0, c.Width, c.Height)))
                {
                    vung.Exclude(duong);
                    using (var nen = new SolidBrush(c.Parent != null ? c.Parent.BackColor : Color.White))
                        g.FillRegion(nen, vung);
                    using (var viSa = new Pen(mauVien))
                        g.DrawPath(viSa, duong);
                }
            };
            // The corner mask depends on size, so any resize forces a repaint.
            khung.Resize += (z, e) => khung.Invalidate();
        }

        private static GraphicsPath DuongBoGoc(Rectangle r, int banKinh)
        {
            // Arc size is the diameter, twice the radius; radius 10 gives 20 px arcs for the
            // top-left, top-right, bottom-right and bottom-left quarters, joined by CloseFigure.
            var duong = banKinh * 2;
            var gp = new GraphicsPath();
            gp.AddArc(r.X, r.Y, duong, duong, 180, 90);
            gp.AddArc(r.Right - duong, r.Y, duong, duong, 270, 90);
            gp.AddArc(r.Right - duong, r.Bottom - duong, duong, duong, 0, 90);
            gp.AddArc(r.X, r.Bottom - duong, duong, duong, 90, 90);
            gp.CloseFigure();
            return gp;
        }

        private void CapNhatTieuDe()
        {
            // Returns quietly if the labels are not created yet.
            if (lblTenBangGia == null || lblLoaiBG == null) return;
            var ten = txtTenBG_V.Text?.Trim();
            // Trimmed name if present; otherwise "Bảng giá mới" in add mode, else the name of the
            // list type.
            lblTenBangGia.Text = string.IsNullOrEmpty(ten)
                ? (Entity != null && Entity.IsNewMode ? T("bgMoi", "Bảng giá mới") : TenLoaiBangGia())
                : ten;
            // Mua and Si have their own texts; any other type, Mac included, shows the retail
            // label.
            lblLoaiBG.Text = LoaiBG == LoaiBangGia.Mua ? T("loaiMua", "Giá mua")
                           : (LoaiBG == LoaiBangGia.Si ? T("loaiSi", "Giá sỉ") : T("loaiLe", "Giá lẻ"));
            // Thẻ ôm vừa chữ, cộng thêm 18px đệm.
            lblLoaiBG.Width = TextRenderer.MeasureText(lblLoaiBG.Text, lblLoaiBG.Font).Width + 18;
            lblLoaiBG.Invalidate();
        }

        /// <summary>
        /// Same mapping as the badge: every type other than Mua and Si falls back to the retail
        /// list name.
        /// </summary>
        private string TenLoaiBangGia()
            => LoaiBG == LoaiBangGia.Mua ? T("bgMua", "Bảng giá mua") : (LoaiBG == LoaiBangGia.Si ? T("bgSi", "Bảng giá sỉ") : T("bgLe", "Bảng giá lẻ"));
        #endregion
    }
}
