/*
 * A retail point-of-sale screen that builds one sales invoice from a cart of item rows, prices it,
 * and saves it. The cart rows live in Entity.dtItem and are shown in g, while order-level
 * discounts, tax and the payable total are kept in one BanLeV2Totals instance. TinhTongTien
 * rebuilds that total after every cart, customer or discount change. Mode changes reach the form
 * as notifications that OnFormState turns into NewMode, EditMode, ReadOnlyMode or BindData. Paying
 * validates the invoice, writes the totals into the header row and runs Save inside Entity.Save,
 * then prints or confirms. Orders can also be parked in HeldOrderStore and restored later into a
 * fresh new order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.BanHang.BanLeV2;
using FontAwesome.Sharp;
using FastReport.Data;
using Microsoft.VisualBasic;
using Msg = PrineVo.Views.Msg;
using FormExtensions = PrineVo.FormExtensions;

namespace EvteRo.BanHang
{
    /// <summary>
    /// The second argument is the same name the constructor and InitializeComponent assign to Name,
    /// so the form carries that name rather than its class name.
    /// </summary>
    [MenuForm("lblS203_HoaDonBanLe", "S04F_HoaDonBanLe")]
    public class S04F_HoaDonBanLeV2 : Form, IFormAddTap, FormExtensions.IFormEdit
    {
        #region Properties

        /// <summary>
        /// Written to by LogError, which prefixes each entry with the form's Name.
        /// </summary>
        protected readonly NLog.Logger log = NLog.LogManager.GetLogger(nameof(S04F_HoaDonBanLeV2));
        /// <summary>
        /// The single document entity behind the form; its EntityType is also handed to the audit
        /// log and history dialogs, so the table name here decides which records they show.
        /// </summary>
        readonly FormExtensions.FormChungTuEntity entity = new FormExtensions.FormChungTuEntity() { EntityType = EntityTableType.S04T_HOADONBAN_INFO };
        public FormExtensions.FormEntity Entity => entity;
        /// <summary>
        /// Raised with (false, true, "") when the form closes and with (true, false, id1) after an
        /// invoice is cancelled, so listeners can tell the two cases apart by the flags.
        /// </summary>
        public event ReloadEventHandler aaReload;

        /// <summary>
        /// Mode, dtInfo and dtItem only forward to Entity, so a change made through either name is
        /// seen by both the form code and the entity.
        /// </summary>
        protected Status_Form Mode { get => Entity.Mode; set => Entity.Mode = value; }
        public DataTable dtInfo { get => Entity.dtInfo; set => Entity.dtInfo = value; }
        public DataTable dtItem { get => Entity.dtItem; set => Entity.dtItem = value; }

        #endregion

        /// <summary>
        /// Control names looked up in the form's field settings by CoQuyen to decide whether edit,
        /// delete and print are allowed.
        /// </summary>
        private const string QuyenSua = "btnF2";
        private const string QuyenXoa = "btnF5";
        private const string QuyenIn = "btnIn";
        /// <summary>
        /// Template name loaded by LoadReport and also recorded with each print in the print audit.
        /// </summary>
        private const string ReportFile = "rptHoaDonBanLe.frx";

        /// <summary>
        /// Wraps g after InitializeComponent has created it, which is why it is assigned in the
        /// constructor rather than at the declaration.
        /// </summary>
        private readonly BanLeCartGrid cartGrid;
        /// <summary>
        /// Holds the discount sources (order discount, promotion, VIP, points) and the computed
        /// figures; RefreshTotalsUI, GetDataControl, HoldOrder and BuildPrintData all read from it.
        /// </summary>
        private readonly BanLeV2Totals totals = new BanLeV2Totals();
        private TableLayoutPanel tlpHoaDon;
        private Panel pnlTabStrip;
        private IconButton btnTabKH;
        private IconButton btnTabHD;
        private IconButton btnToggleTab;
        /// <summary>
        /// 0 selects the customer table tlpThongTin and 1 the invoice table tlpHoaDon; the value is
        /// kept while collapsed so the toggle reopens the last tab.
        /// </summary>
        private int selectedThongTinTab = 0;
        private bool isThongTinTabExpanded = false;
        /// <summary>
        /// Price list code read once in the Load handler and used when a unit is picked in the
        /// TenDVT column to fetch that unit's price.
        /// </summary>
        private string mabg = "";
        /// <summary>
        /// Warehouse used for stock lookups; the LoadStock delegate reads it at call time, so
        /// ResetStock changes take effect without rewiring.
        /// </summary>
        private string currentMaKho;
        /// <summary>
        /// The VIP card row currently applied, or null; it blocks customer-combo autofill and gates
        /// points redemption.
        /// </summary>
        private DataRow theVip;
        /// <summary>
        /// Field settings loaded lazily by CoQuyen on first use and kept for the form's lifetime.
        /// </summary>
        private Dictionary<string, PrineVo.Forms.RowFieldSetting> quyenNut;
        /// <summary>
        /// Goods total at which the invoice promotion was last computed; ReEvaluateKhuyenMaiHoaDon
        /// recomputes only when the total moves by 0.5 or more from it.
        /// </summary>
        private double kmTienHangDaTinh;
        /// <summary>
        /// Id of the held order currently restored into the form; it is deleted from the store
        /// after a successful save and reused if the order is held again.
        /// </summary>
        private string heldOrderId;
        /// <summary>
        /// Loaded by ValidateMayIn; while null, PrintBC prints one copy and leaves the printer name
        /// null.
        /// </summary>
        private PrinterSetting mayIn;
        /// <summary>
        /// Incremented by every LoadPrintSummaryAsync call so an older, slower query cannot
        /// overwrite a newer result.
        /// </summary>
        private int printSummaryVersion;

        private IContainer components = null;
        private Panel pnlBinding;
        private TextEditor txtID1;
        private TextEditor txtID2;
        private TextEditor txtTenKH;
        private TextEditor txtDiaChi;
        private TextEditor txtDienThoai;
        private TextEditor txtGhiChu;
        private TextEditor txtMaCNBP;
        private TextEditor txtSoHoaDon;
        private TextEditor txtSoSeri;
        private DateEditor dtpNgayHT;
        private DateEditor dtpNgayHoaDon;
        private SydaraComboBox cboMaKH;
        private SydaraComboBox cboMaNVLap;
        private SydaraComboBox cboHinhThuc;
        private SydaraComboBox txtMaTheVip;
        private SydaraComboBox cboThueSuat;
        private AdaCheckBox chkKhoaSo;
        private TableLayoutPanel tlpRoot;
        private Panel pnlLeft;
        private SplitContainer splitLeft;
        private BanLeCard cardCart;
        private FlatGrid g;
        private Panel pnlCartFooter;
        private FlowLayoutPanel flpCartActions;
        private IconButton btnXoaTatCa;
        private IconButton btnGhiChu;
        private IconButton btnDoiDiem;
        private IconButton btnKhuyenMai;
        private IconButton btnGiamGia;
        private Label lblTongSL;
        private BanLeCard cardProducts;
        private ProductTilePanel productPanel;
        private FlowLayoutPanel flpBottom;
        private IconButton btnSua;
        private IconButton btnXoaPhieu;
        private IconButton btnIn;
        private IconButton btnLichSu;
        private IconButton btnHangHoa;
        private PrineVo.Controls.StatusLabel lblTonKho;
        private Panel pnlTop;
        private PosScanBox scanBox;
        private FlowLayoutPanel flpTopRight;
        private IconPictureBox icoKho;
        private SydaraComboBox cboMaKho;
        private IconPictureBox icoNhanVien;
        private SydaraComboBox cboMaNVKD;
        private IconPictureBox icoNgay;
        private DateEditor dtpNgayLap;
        private Panel pnlRight;
        private PaymentCard paymentCard;
        private Panel pnlSpace2;
        private TotalsCard totalsCard;
        private Panel pnlSpace1;
        private CustomerVipCard customerCard;
        private Label lblInfoIn;
        private Panel pnlStatus;
        private Label lblPhieu;
        private Label lblTrangThai;
        private Panel pnlToolbar;
        private FlowLayoutPanel flpToolbar;
        private IconButton btnNew;
        private IconButton btnHold;
        private IconButton btnOpenHeld;
        private ToolStrip tsMore;
        private IconDropDownButton btnMore;
        private ContextMenuStrip menuMore;
        private IconMenuItem mnuMayIn;
        private IconMenuItem mnuSuaMauIn;
        private IconMenuItem mnuXuatExcel;
        private IconMenuItem mnuLichSuIn;
        private ToolStripSeparator mnuSeparator;
        private IconMenuItem mnuDungV1;
        private IconMenuItem mnuThietLapKhac;
        private FlatSettingMenuStrip ctmSettingActions;
        private Panel pnlThongTin;
        private TableLayoutPanel tlpThongTin;
        private IconButton btnThongTin;
        private Label lblUser;
        private SydaraNumber numSoLuong;
        private AdaCheckBox chkGopTrungMa;
        private IconButton btnLuuTam;

        /// <summary>
        /// Opens the form on a new, empty invoice.
        /// </summary>
        public S04F_HoaDonBanLeV2() : this("", false)
        {
        }

        /// <summary>
        /// An empty ID1 opens in AddNew mode, any other ID1 in View mode. Entity settings are set
        /// before InitializeComponent, and cartGrid is created only after it because it needs g.
        /// The three layout methods at the end rearrange the designer layout and must run after
        /// WireControls and ApplyTheme have touched the original controls.
        /// </summary>
        public S04F_HoaDonBanLeV2(string ID1 = "", bool copy = false)
        {
            Entity.ID1 = ID1;
            Entity.ID2ByCreateDate = true;
            Entity.Counter = ModCounter.HDBanLe;
            InitializeComponent();
            Entity.Mode = string.IsNullOrEmpty(ID1) ? Status_Form.AddNew : Status_Form.View;
            g.AfterEdit += g_AfterEdit;
            g.DeletedRow += g_DeletedRow;
            // The predicate is evaluated each time, so cartGrid follows mode changes without being
            // told about them.
            cartGrid = new BanLeCartGrid(g, () => Entity.IsEditMode);
            ctmSettingActions.Form = this;
            ctmSettingActions.FlatGrid = g;
            // The audit log form receives the same entity, so it reads the current ID1 and table
            // at click time.
            ctmSettingActions.OnAudit = () => MainUI.Show(new PrineVo.AuditLog.AuditLogForm(Entity.ID1, Entity.EntityType) { Entity = Entity }, true);
            lblUser.Text = CurrentUser.DisplayUser;
            // UpdateTabHeaderStyles, called inside ApplyTheme, returns early here because the tab
            // buttons do not exist yet; SetupThongTinTabs styles them later.
            ApplyTheme();
            WireControls();
            MoveGopTrungMaToMenu();
            SetupThongTinTabs();
            PinBottomTotalsAndPayment();
            this.Name = "S04F_HoaDonBanLe";
        }

        /// <summary>
        /// Keeps the pay button fixed at the bottom of the right column while the cards above it
        /// scroll. The button is taken out of paymentCard into a 56-pixel bottom panel, and the
        /// cards move from pnlRight into a new auto-scrolling panel.
        /// </summary>
        private void PinBottomTotalsAndPayment()
        {
            var pnlPay = new Panel { Dock = DockStyle.Bottom, Height = 56, BackColor = pnlRight.BackColor, Padding = new Padding(0, 6, 0, 0) };
            IconButton btnPay = paymentCard.PayButton;
            btnPay.Dock = DockStyle.Fill;
            pnlPay.Controls.Add(btnPay);
            var pnlGap = new Panel { Dock = DockStyle.Top, Height = 8, BackColor = pnlRight.BackColor };
            var pnlScroll = new Panel { AutoScroll = true, BackColor = pnlRight.BackColor, Dock = DockStyle.Fill, Margin = new Padding(0) };

            pnlRight.SuspendLayout();
            pnlScroll.SuspendLayout();
            // Scrolling moves to pnlScroll; leaving it on pnlRight would scroll the pinned pay
            // panel away too.
            pnlRight.AutoScroll = false;
            pnlRight.Controls.Remove(pnlSpace2);
            pnlRight.Controls.Remove(totalsCard);
            pnlRight.Controls.Remove(pnlSpace1);
            pnlRight.Controls.Remove(customerCard);
            pnlRight.Controls.Remove(pnlThongTin);
            pnlRight.Controls.Remove(paymentCard);

            // Every card is re-docked to Top because pnlScroll stacks them; spacer heights are
            // reset to 8 to match the new gap panel.
            paymentCard.Dock = DockStyle.Top;
            pnlSpace2.Dock = DockStyle.Top;
            pnlSpace2.Height = 8;
            totalsCard.Dock = DockStyle.Top;
            pnlSpace1.Dock = DockStyle.Top;
            pnlSpace1.Height = 8;
            customerCard.Dock = DockStyle.Top;
            pnlGap.Dock = DockStyle.Top;
            pnlThongTin.Dock = DockStyle.Top;

            // Top-docked controls stack in reverse order of addition, so on screen this reads
            // customerCard, gap, pnlThongTin, totals, payment from the top down.
            pnlScroll.Controls.Add(paymentCard);
            pnlScroll.Controls.Add(pnlSpace2);
            pnlScroll.Controls.Add(totalsCard);
            pnlScroll.Controls.Add(pnlSpace1);
            pnlScroll.Controls.Add(pnlThongTin);
            pnlScroll.Controls.Add(pnlGap);
            pnlScroll.Controls.Add(customerCard);

            // pnlScroll is brought to the front so it docks last and fills whatever height remains
            // above pnlPay and below the toolbar and status panels still docked in pnlRight.
            pnlRight.Controls.Add(pnlPay);
            pnlRight.Controls.Add(pnlScroll);
            pnlScroll.BringToFront();
            pnlScroll.ResumeLayout(false);
            pnlRight.ResumeLayout(true);
        }

        /// <summary>
        /// Splits the single customer-and-invoice table into two tabbed tables. The warehouse combo
        /// and creation date move out of the top bar into the invoice tab, and a tab strip with a
        /// collapse toggle replaces btnThongTin.
        /// </summary>
        private void SetupThongTinTabs()
        {
            // The salesperson picker stays in the form (NewMode still fills it) but is no longer
            // shown.
            icoNhanVien.Visible = cboMaNVKD.Visible = false;

            flpTopRight.Controls.Remove(icoKho);
            flpTopRight.Controls.Remove(cboMaKho);
            // The warehouse combo gets a visible label and the customer combo's label width so it
            // lines up with the other rows in its new table.
            cboMaKho.HideLabel = false;
            cboMaKho.aaLabel = "Kho";
            cboMaKho.aaLabelWidth = cboMaKH.aaLabelWidth;
            cboMaKho.Dock = DockStyle.Fill;
            cboMaKho.Margin = cboMaKH.Margin;

            flpTopRight.Controls.Remove(icoNgay);
            flpTopRight.Controls.Remove(dtpNgayLap);
            dtpNgayLap.Label = "Ngày lập";
            dtpNgayLap.aaLabelWidth = cboMaKH.aaLabelWidth;
            dtpNgayLap.Dock = DockStyle.Top;
            dtpNgayLap.Margin = cboMaKH.Margin;

            // With the designer layout txtDiaChi sits in row 3, so rows 4 to 11 (tax rate through
            // lblUser) move to the invoice tab and rows 0 to 3 stay as the customer tab.
            int firstRow = tlpThongTin.GetRow(txtDiaChi) + 1;
            // Row 0's height (32 in the designer) becomes the height for every moved row except
            // lblUser.
            float rowHeight = tlpThongTin.RowStyles[0].Height;
            var moved = new List<Control>();
            for (int row = firstRow; row < tlpThongTin.RowCount; row++)
            {
                Control ctl = tlpThongTin.GetControlFromPosition(0, row);
                if (ctl != null)
                    moved.Add(ctl);
            }
            // Both inserts go before lblUser, giving ... chkKhoaSo, cboMaKho, dtpNgayLap, lblUser;
            // lblUser must be among the moved controls or IndexOf returns -1 and Insert throws.
            moved.Insert(moved.IndexOf(lblUser), cboMaKho);
            moved.Insert(moved.IndexOf(lblUser), dtpNgayLap);

            tlpHoaDon = new TableLayoutPanel { AutoSize = true, ColumnCount = 1, Dock = DockStyle.Top, Visible = false };
            tlpHoaDon.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpThongTin.SuspendLayout();
            tlpHoaDon.SuspendLayout();
            tlpHoaDon.RowCount = moved.Count;
            foreach (Control ctl in moved)
            {
                tlpThongTin.Controls.Remove(ctl);
                // lblUser keeps the last row's own height (26 in the designer); this is read
                // before the surplus row styles are trimmed below.
                tlpHoaDon.RowStyles.Add(new RowStyle(SizeType.Absolute, ctl == lblUser ? tlpThongTin.RowStyles[tlpThongTin.RowCount - 1].Height : rowHeight));
                tlpHoaDon.Controls.Add(ctl, 0, tlpHoaDon.RowStyles.Count - 1);
            }
            // Trims the now empty row styles so tlpThongTin keeps exactly firstRow rows and
            // AutoSize does not leave blank space.
            while (tlpThongTin.RowStyles.Count > firstRow)
                tlpThongTin.RowStyles.RemoveAt(tlpThongTin.RowStyles.Count - 1);
            tlpThongTin.RowCount = firstRow;
            tlpHoaDon.ResumeLayout(false);
            tlpThongTin.ResumeLayout(true);

            // The old header button is hidden, not removed; its click handler and F11 still toggle
            // the same expanded state.
            btnThongTin.Visible = false;

            pnlTabStrip = new Panel { Dock = DockStyle.Top, Height = 34, BackColor = Color.White, Padding = new Padding(0, 0, 0, 2) };
            pnlTabStrip.Paint += PnlTabStrip_Paint;

            btnTabKH = new IconButton
            {
                Text = "Khách hàng",
                IconChar = IconChar.User,
                IconSize = 14,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleCenter,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                TabStop = false,
                Size = new Size(116, 30),
                Location = new Point(0, 2)
            };
            btnTabKH.FlatAppearance.BorderSize = 0;
            // Clicking the tab that is already open collapses it; clicking the other tab, or any
            // tab while collapsed, selects and opens it.
            btnTabKH.Click += (s, e) =>
            {
                if (isThongTinTabExpanded && selectedThongTinTab == 0)
                    SetThongTinTabExpanded(false);
                else
                    SwitchThongTinTab(0, true);
            };

            btnTabHD = new IconButton
            {
                Text = "Hóa đơn",
                IconChar = IconChar.FileInvoiceDollar,
                IconSize = 14,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleCenter,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                TabStop = false,
                Size = new Size(106, 30),
                Location = new Point(118, 2)
            };
            btnTabHD.FlatAppearance.BorderSize = 0;
            btnTabHD.Click += (s, e) =>
            {
                if (isThongTinTabExpanded && selectedThongTinTab == 1)
                    SetThongTinTabExpanded(false);
                else
                    SwitchThongTinTab(1, true);
            };

            btnToggleTab = new IconButton
            {
                IconChar = IconChar.ChevronDown,
                IconSize = 13,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                TabStop = false,
                Size = new Size(30, 30),
                Dock = DockStyle.Right
            };
            btnToggleTab.FlatAppearance.BorderSize = 0;
            // The chevron toggles the open state and keeps the last selected tab.
            btnToggleTab.Click += (s, e) => SetThongTinTabExpanded(!isThongTinTabExpanded);

            pnlTabStrip.Controls.Add(btnTabKH);
            pnlTabStrip.Controls.Add(btnTabHD);
            pnlTabStrip.Controls.Add(btnToggleTab);
            pnlThongTin.Controls.Add(pnlTabStrip);
            pnlThongTin.Controls.Add(tlpHoaDon);
            // SendToBack makes the strip dock first, so it sits above both tables in pnlThongTin.
            pnlTabStrip.SendToBack();
            // Both tables start hidden, so the panel opens collapsed to just the tab strip.
            tlpThongTin.Visible = false;
            tlpHoaDon.Visible = false;
            UpdateTabHeaderStyles();
        }

        /// <summary>
        /// Draws a 1-pixel border along the strip's bottom edge and, when a tab is open, a 2-pixel
        /// underline under that tab inset 4 pixels at each end; for btnTabKH at x 0 and width 116
        /// the underline runs from 4 to 112.
        /// </summary>
        private void PnlTabStrip_Paint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;
            int width = pnlTabStrip.Width;
            int height = pnlTabStrip.Height;
            using (var pen = new Pen(BanLeTheme.Border, 1f))
            {
                gr.DrawLine(pen, 0, height - 1, width, height - 1);
            }
            if (isThongTinTabExpanded)
            {
                using (var pen = new Pen(BanLeTheme.Primary, 2f))
                {
                    IconButton tab = selectedThongTinTab == 0 ? btnTabKH : btnTabHD;
                    gr.DrawLine(pen, tab.Left + 4, height - 1, tab.Right - 4, height - 1);
                }
            }
        }

        private void SwitchThongTinTab(int tabIndex, bool expand)
        {
            selectedThongTinTab = tabIndex;
            SetThongTinTabExpanded(expand);
        }

        /// <summary>
        /// At most one table is visible: collapsed hides both, open shows only the selected one.
        /// </summary>
        private void SetThongTinTabExpanded(bool expand)
        {
            isThongTinTabExpanded = expand;
            tlpThongTin.Visible = expand && selectedThongTinTab == 0;
            tlpHoaDon.Visible = expand && selectedThongTinTab == 1;
            UpdateTabHeaderStyles();
        }

        private void UpdateTabHeaderStyles()
        {
            // Called from ApplyTheme before the tab buttons exist, so it must tolerate them being
            // null.
            if (btnTabKH == null || btnTabHD == null || btnToggleTab == null) return;

            bool khActive = isThongTinTabExpanded && selectedThongTinTab == 0;
            bool hdActive = isThongTinTabExpanded && selectedThongTinTab == 1;
            btnTabKH.ForeColor = khActive ? BanLeTheme.Primary : BanLeTheme.TextSecondary;
            btnTabKH.IconColor = khActive ? BanLeTheme.Primary : BanLeTheme.TextSecondary;
            btnTabKH.Font = khActive ? BanLeTheme.Bold : BanLeTheme.Regular;
            btnTabHD.ForeColor = hdActive ? BanLeTheme.Primary : BanLeTheme.TextSecondary;
            btnTabHD.IconColor = hdActive ? BanLeTheme.Primary : BanLeTheme.TextSecondary;
            btnTabHD.Font = hdActive ? BanLeTheme.Bold : BanLeTheme.Regular;
            btnToggleTab.IconChar = isThongTinTabExpanded ? IconChar.ChevronUp : IconChar.ChevronDown;
            btnToggleTab.IconColor = isThongTinTabExpanded ? BanLeTheme.Primary : BanLeTheme.TextSecondary;
            // Invalidate makes the strip repaint so the underline follows the new state.
            pnlTabStrip.Invalidate();
        }

        /// <summary>
        /// Moves the merge-duplicates option from the top bar into the top of the More menu. The
        /// checkbox stays alive off screen because AddItem reads chkGopTrungMa.Checked; the menu
        /// item and checkbox copy each other's Checked on change, and the item follows the
        /// checkbox's Enabled.
        /// </summary>
        private void MoveGopTrungMaToMenu()
        {
            flpTopRight.Controls.Remove(chkGopTrungMa);
            var mnuGopTrungMa = new ToolStripMenuItem(chkGopTrungMa.Text)
            {
                CheckOnClick = true,
                Checked = chkGopTrungMa.Checked,
                Enabled = chkGopTrungMa.Enabled
            };
            mnuGopTrungMa.CheckedChanged += (s, e) => chkGopTrungMa.Checked = mnuGopTrungMa.Checked;
            chkGopTrungMa.CheckedChanged += (s, e) => mnuGopTrungMa.Checked = chkGopTrungMa.Checked;
            chkGopTrungMa.EnabledChanged += (s, e) => mnuGopTrungMa.Enabled = chkGopTrungMa.Enabled;
            // Inserted at index 0 with a separator at 1, so it appears above the designer's
            // printer and export items.
            menuMore.Items.Insert(0, mnuGopTrungMa);
            menuMore.Items.Insert(1, new ToolStripSeparator());
        }

        private void ApplyTheme()
        {
            // Destructive actions (clear cart, promotion, delete invoice) get the danger colour in
            // the next loop; all others use the neutral style.
            foreach (IconButton btn in new[] { btnGhiChu, btnDoiDiem, btnGiamGia, btnLuuTam, btnSua, btnIn, btnLichSu, btnHangHoa, btnNew, btnHold, btnOpenHeld })
                BanLeUI.StyleButton(btn, false, null);
            foreach (IconButton btn in new[] { btnXoaTatCa, btnKhuyenMai, btnXoaPhieu })
                BanLeUI.StyleButton(btn, false, BanLeTheme.Danger);
            foreach (IconMenuItem mnu in new[] { mnuMayIn, mnuSuaMauIn, mnuXuatExcel, mnuLichSuIn, mnuThietLapKhac })
                mnu.IconColor = BanLeTheme.TextSecondary;
            tsMore.Renderer = new Sydara.Tabs.NoBorderToolStripRenderer();
            btnMore.IconColor = BanLeTheme.Text;
            // The pay button is the only one styled as primary.
            if (paymentCard?.PayButton != null)
                BanLeUI.StyleButton(paymentCard.PayButton, true, null);
            UpdateTabHeaderStyles();
        }

        /// <summary>
        /// Connects the cards and scan box to the form's cart and customer methods; every add path
        /// goes through AddProduct or AddByBarcode, which refuse outside edit mode.
        /// </summary>
        private void WireControls()
        {
            cartGrid.QuantityStep += ChangeQty;
            cartGrid.DeleteClicked += DeleteRow;
            cartGrid.RowClicked += ShowTonKho;
            // Both the scan suggestions and the product tiles add with TakeSoLuong, which resets
            // the hidden quantity box and returns 1.
            scanBox.ItemSelected += row => AddProduct(row, TakeSoLuong());
            scanBox.CodeEntered += AddByBarcode;
            // The scan box asks the form how many of a variant are already in the cart through
            // SoLuongTrongGio.
            scanBox.InCart = SoLuongTrongGio;
            productPanel.ItemClicked += row => AddProduct(row, TakeSoLuong());
            customerCard.SearchSubmitted += QuickFindCustomer;
            customerCard.SuggestTheVip = (kw, take) => BanLeV2Data.SuggestTheVip(kw, take);
            // A card picked outside edit mode is ignored.
            customerCard.TheVipPicked += row =>
            {
                if (Entity.IsEditMode)
                {
                    ApplyTheVip(row);
                    scanBox.FocusScan();
                }
            };
            customerCard.KhachLeClicked += (s, e) => SetKhachLe();
            customerCard.ClearClicked += (s, e) => SetKhachLe();
            customerCard.AddClicked += (s, e) => OpenKhachHangTheVip(null, true);
            customerCard.InfoClicked += (s, e) => OpenKhachHangTheVip(string.Empty, false);
            // The pay button prints according to the BanLeInHoaDonKhiLuu setting, while F4 always
            // prints and the save-draft button, F9 and Ctrl+S never do.
            paymentCard.PayClicked += (s, e) => Pay(PosThietLap.BanLeInHoaDonKhiLuu);
            paymentCard.MethodChanged += code => cboHinhThuc.SelectedValue = code;
            // Cash handed over is only counted while the selected method is cash; any other method
            // stores 0.
            totalsCard.KhachDuaChanged += v => totals.TienKhachDua = paymentCard.IsCash ? v : 0d;
            cboThueSuat.aaItemChanged += (s, e) => TinhTongTien();
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            txtTenKH.aaTextChanged += (s, e) => RefreshCustomerCard();
            txtDienThoai.aaTextChanged += (s, e) => RefreshCustomerCard();
            // The status bar shows or hides itself whenever one of its labels changes; the final
            // call sets the initial state.
            lblPhieu.TextChanged += (s, e) => UpdateStatusBarVisible();
            lblTrangThai.TextChanged += (s, e) => UpdateStatusBarVisible();
            lblInfoIn.TextChanged += (s, e) => UpdateStatusBarVisible();
            UpdateStatusBarVisible();
        }

        private void UpdateStatusBarVisible()
        {
            // pnlStatus stays visible if either the document number or the status text is set; the
            // print info label is shown only when it has text.
            pnlStatus.Visible = !string.IsNullOrEmpty(lblPhieu.Text) || !string.IsNullOrEmpty(lblTrangThai.Text);
            lblInfoIn.Visible = !string.IsNullOrEmpty(lblInfoIn.Text);
        }

        /// <summary>
        /// Order matters: the load and save delegates are set before Init, the state handler is
        /// subscribed and editors set up before the first DispatchDataLoading, so the first mode
        /// and binding notifications find configured combos and a live handler.
        /// </summary>
        private void S04F_HoaDonBanLeV2_Load(object sender, EventArgs e)
        {
            Entity.LoadInfoAction = () => Entity.dtInfo = BanLeV2Data.LoadHoaDonInfo(Entity.ID1);
            Entity.LoadItemAction = () => Entity.dtItem = BanLeV2Data.LoadHoaDonItems(Entity.ID1);
            mabg = BanLeV2Data.GetMaBGLeMacDinh();
            Entity.SaveAction = Save;
            Entity.SetFlatView(this, g);
            Entity.Init();
            Entity.Subscribe(OnFormState);
            SetupEditors();
            Entity.Processor?.Register(this, null);
            // A form opened without ID1 loads as a new invoice, otherwise as a read-only view.
            Entity.DispatchDataLoading(new DataLoadingAction { State = Entity.IsNewMode ? FormEntityState.LoadNew : FormEntityState.LoadView });

            // The products pane keeps at least 180 pixels scaled by DPI (270 at 144 DPI). With a
            // height of 736, splitter 10 and 96 DPI the distance is max(200, min(552, 546)) = 546,
            // giving the cart 75% unless that would squeeze the products below the minimum.
            int minProducts = (int)(180 * this.GetDeviceDpi() / 96f);
            splitLeft.SplitterDistance = Math.Max(200, Math.Min((int)(splitLeft.Height * 0.75), splitLeft.Height - splitLeft.SplitterWidth - minProducts));
            SetHangHoaVisible(UserSetting.Instance.BanLeHienHangHoa);
            // Fire-and-forget; catalog loading finishes after Load has returned.
            LoadCatalogAsync();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Once the form is on screen the button and editor states are reapplied for the
            // current mode.
            if (Entity != null && !IsDisposed)
                ApplyEditState(Entity.IsEditMode);
        }

        /// <summary>
        /// Maps each entity notification to a form action. Invoke runs the handler on the UI thread
        /// and blocks the caller until it finishes.
        /// </summary>
        private void OnFormState(FormEntityAction state)
        {
            Invoke(new MethodInvoker(() =>
            {
                switch (state.State)
                {
                    case FormEntityState.NewMode:
                        Entity.FireMode(FormEntityMode.New);
                        NewMode();
                        break;
                    case FormEntityState.EditMode:
                        Entity.FireMode(FormEntityMode.Edit);
                        EditMode();
                        break;
                    case FormEntityState.ViewMode:
                        Entity.FireMode(FormEntityMode.View);
                        ReadOnlyMode();
                        break;
                    case FormEntityState.DataBinding:
                        BindData();
                        break;
                    case FormEntityState.TitleChanged:
                        Text = Entity.ID2;
                        break;
                    case FormEntityState.IDChanged:
                        // On an ID change the new IDs are bound into the form's ID editors and the
                        // status bar refreshed.
                        Entity.BindID(this);
                        UpdateStatus();
                        break;
                }
            }));
        }

        /// <summary>
        /// Plugs the product and scan search delegates into the catalog data calls, loads the first
        /// product page, then loads product groups on a worker thread.
        /// </summary>
        private async void LoadCatalogAsync()
        {
            // An empty warehouse combo falls back to the synced default warehouse, which may
            // itself be null.
            currentMaKho = cboMaKho.IsEmpty ? EvteRo.DataSync.SyncKho.Self.DefaultValue?.MaKho : cboMaKho.SelectedValue;
            productPanel.BatchSize = 50;
            productPanel.LoadPage = (kw, nhom, skip, take, withTotal) =>
            {
                int total;
                DataTable data = BanLeV2Data.SearchProducts(kw, nhom, skip, take, withTotal, out total, null);
                return Tuple.Create(data, total);
            };
            // Scan-box search is a single unfiltered page of take rows starting at 0 with no total
            // count.
            scanBox.SearchProducts = (kw, take) =>
            {
                int total;
                return BanLeV2Data.SearchProducts(kw, string.Empty, 0, take, false, out total, null);
            };
            scanBox.FindExact = code => BanLeV2Data.FindProductExact(code, null);
            // Stock is looked up only when the ViewTonKhoHDS setting is on; otherwise the delegate
            // returns null.
            scanBox.LoadStock = codes =>
            {
                string maKho = currentMaKho;
                return PosThietLap.ViewTonKhoHDS ? BanLeV2Data.LoadTonKho(maKho, codes) : null;
            };
            productPanel.Reload();
            try
            {
                DataTable groups = await Task.Run(() => BanLeV2Data.LoadNhomHang());
                // The form may have been closed while groups were loading, so they are applied
                // only if it still exists.
                if (!IsDisposed)
                    productPanel.SetGroups(groups);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation only while editing: always when editing a saved invoice, and for a
        /// new one only when the cart has rows. A saved invoice being edited has its edit lock
        /// released before the form closes.
        /// </summary>
        private void S04F_HoaDonBanLeV2_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool editing = Mode == Status_Form.AddNew || Mode == Status_Form.Edit;
            if (editing && (Mode == Status_Form.Edit || HasItems()) && Msg.QuestionClose() == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }
            if (Mode == Status_Form.Edit)
                Entity.ReleaseEditLock();
            aaReload?.Invoke(false, true, string.Empty);
        }

        // Mono validates every child on close (.NET only the active one): the saved sale's read-only date boxes refused it.
        public override bool ValidateChildren() => Type.GetType("Mono.Runtime") != null ? Validate(true) : base.ValidateChildren();

        private void btnNew_Click(object sender, EventArgs e) => NewOrder();
        private void btnHold_Click(object sender, EventArgs e) => HoldOrder();
        private void btnOpenHeld_Click(object sender, EventArgs e) => OpenHeldOrder();
        private void btnSua_Click(object sender, EventArgs e) => BeginEdit();
        private void btnXoaPhieu_Click(object sender, EventArgs e) => DeletePhieu();
        private void btnGiamGia_Click(object sender, EventArgs e) => OpenGiamGia();
        private void btnKhuyenMai_Click(object sender, EventArgs e) => OpenKhuyenMai();
        private void btnDoiDiem_Click(object sender, EventArgs e) => OpenDoiDiem();
        private void btnGhiChu_Click(object sender, EventArgs e) => EditGhiChu();
        private void btnXoaTatCa_Click(object sender, EventArgs e) => ClearItems();
        private void lblInfoIn_Click(object sender, EventArgs e) => ShowPrintHistory();
        /// <summary>
        /// A deleted cart row changes the totals, so they are recomputed.
        /// </summary>
        private void g_DeletedRow(FlatGrid sender, DataGridViewRow row) => TinhTongTien();
        private void mnuMayIn_Click(object sender, EventArgs e) => ShowPrinterSetting();
        private void mnuSuaMauIn_Click(object sender, EventArgs e) => DesignReport();
        private void mnuXuatExcel_Click(object sender, EventArgs e) => ExportExcel();
        private void mnuLichSuIn_Click(object sender, EventArgs e) => ShowPrintHistory();

        /// <summary>
        /// ValidateMayIn must run first because PrintBC reads the printer and copy count it loads.
        /// </summary>
        private void btnIn_Click(object sender, EventArgs e)
        {
            ValidateMayIn();
            PrintBC();
        }

        /// <summary>
        /// For an unsaved invoice the invoice list menu opens instead, if it is registered; a saved
        /// one shows its own history dialog.
        /// </summary>
        private void btnLichSu_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Entity.ID1) || Entity.IsNewMode)
            {
                PrineVo.Menus.ModuleRegistry.GetMenu("lblS208_BKHoaDonLe")?.OpenMenu(btnLichSu);
                return;
            }
            using (var frm = new S04F_BanLeLichSu(Entity.ID1, Entity.ID2, Entity.EntityType, Entity))
            {
                frm.ShowDialog(this);
            }
        }

        private void mnuThietLapKhac_Click(object sender, EventArgs e)
        {
            // Opens the settings menu right-aligned under the More button.
            ctmSettingActions.Show(tsMore, new Point(tsMore.Width - ctmSettingActions.Width, tsMore.Height));
        }

        private void btnLuuTam_Click(object sender, EventArgs e)
        {
            Pay(false);
        }

        private void btnThongTin_Click(object sender, EventArgs e)
        {
            SetThongTinTabExpanded(!isThongTinTabExpanded);
        }

        /// <summary>
        /// Toggles the product pane and stores the choice in user settings so the next opening
        /// starts the same way.
        /// </summary>
        private void btnHangHoa_Click(object sender, EventArgs e)
        {
            bool show = splitLeft.Panel2Collapsed;
            SetHangHoaVisible(show);
            UserSetting.Instance.BanLeHienHangHoa = show;
            UserSetting.SaveConfig();
        }

        private void SetHangHoaVisible(bool visible)
        {
            splitLeft.Panel2Collapsed = !visible;
            btnHangHoa.Text = visible ? "Ẩn hàng hóa (F7)" : "Hiện hàng hóa (F7)";
            btnHangHoa.IconChar = visible ? IconChar.EyeSlash : IconChar.TableCellsLarge;
        }

        /// <summary>
        /// Only switches the user setting; this screen stays open and the older screen is used from
        /// the next menu opening.
        /// </summary>
        private void mnuDungV1_Click(object sender, EventArgs e)
        {
            UserSetting.Instance.UseBanLeV2 = false;
            UserSetting.SaveConfig();
            Msg.Info("Đã chuyển về màn hình bán lẻ cũ. Mở lại menu Bán lẻ để dùng.", "");
        }

        /// <summary>
        /// A warehouse change refreshes the stock warehouse and clears the scan box's stock data.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            ResetStock();
        }

        /// <summary>
        /// KeyPreview lets the form see keys before its controls. Handled keys are consumed; the
        /// default case returns without setting Handled so other keys reach the focused control.
        /// </summary>
        private void S04F_HoaDonBanLeV2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && (e.KeyCode == Keys.F || e.KeyCode == Keys.S))
            {
                if (e.KeyCode == Keys.F) scanBox.FocusScan(); else Press(btnLuuTam);
                e.Handled = true;
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    // Escape is left alone while a grid cell is being edited or a control inside g
                    // holds focus, so the grid can cancel its own edit instead of closing the
                    // form.
                    if (g.IsCurrentCellInEditMode || (g.ContainsFocus && !g.Focused))
                        return;
                    if (scanBox.ContainsFocus)
                    {
                        scanBox.HandleEscape();
                        return;
                    }
                    // Closing goes through the FormClosing handler, so unsaved work still prompts.
                    Close();
                    break;
                case Keys.F2:
                    Press(btnSua);
                    break;
                case Keys.F3:
                    Press(btnNew);
                    break;
                case Keys.F4:
                    // F4 calls Pay directly rather than through the pay button; Pay itself returns
                    // outside edit mode.
                    Pay(true);
                    break;
                case Keys.F5:
                    Press(btnXoaPhieu);
                    break;
                case Keys.F6:
                    scanBox.FocusScan();
                    break;
                case Keys.F7:
                    Press(btnHangHoa);
                    break;
                case Keys.F8:
                    Press(btnKhuyenMai);
                    break;
                case Keys.F9:
                    Press(btnLuuTam);
                    break;
                case Keys.F10:
                    if (Entity.IsEditMode)
                        OpenKhachHangTheVip(string.Empty, false);
                    break;
                case Keys.F11:
                    SetThongTinTabExpanded(!isThongTinTabExpanded);
                    break;
                case Keys.F12:
                    totalsCard.FocusKhachDua();
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Shortcuts go through the buttons' Enabled and Visible state, so they obey the same mode
        /// and permission rules as clicking.
        /// </summary>
        private static void Press(IconButton btn)
        {
            if (btn.Enabled && btn.Visible)
                btn.PerformClick();
        }

        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }

        /// <summary>
        /// Configures the grid lookups, staff and customer combos and payment methods. Picking a
        /// unit in the TenDVT column stores its code in MaDVT, reprices the row from the price list
        /// in mabg, and recomputes the row and totals.
        /// </summary>
        void SetupEditors()
        {
            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            EvteRo.Lookup.Handlers.LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboGrid("TenDVT", cbo =>
            {
                cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
                // The unit list is filtered by item code; the second delegate below resets @MaHang
                // to the current row's item and reloads before the list opens.
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
                cbo.WithHeaderWidth("Mã ĐVT|Tên ĐVT", "150|150");
                cbo.OnSelectedItem = dr =>
                {
                    g.EditorText = CoreCols.GetString("Name", dr);
                    string maDVT = CoreCols.GetString("Code", dr);
                    CoreCols.SetValue("MaDVT", g, maDVT);
                    // The new price comes from the item, the chosen unit and the default retail
                    // price list; RecalcRow with "GiaBan" then redoes the discount amount from the
                    // row's percentage.
                    double donGia = EvteRo.Pos_BanHang.PosBanHangs.LayDonGia_TheoBG(CoreCols.GetString(Cols.MaHang, g), maDVT, mabg);
                    CoreCols.SetValue("GiaBan", g, donGia);
                    RecalcRow(g.Row, "GiaBan");
                    cbo.ResetSelected();
                    TinhTongTien();
                };
            }, cbo =>
            {
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, CoreCols.GetString("MaHang", g));
                cbo.LoadData(true);
            }, null);
            EvteRo.Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            EvteRo.Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboMaNVLap);
            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
            cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang);
            txtMaTheVip.AddStore("S07S_GetInfo_TheVip");
            EvteRo.Lookup.Handlers.LookupHinhThucTT.ComboMaster_HTTT(cboHinhThuc);
            // Cash ("TM") is the starting payment method until a saved invoice or a held order
            // says otherwise.
            cboHinhThuc.SelectedValue = "TM";
            btnKhuyenMai.Visible = PosThietLap.QuanLyCTKM;
            btnDoiDiem.Visible = PosThietLap.QuanLyTheVip;
            try
            {
                // If the methods cannot be loaded the card still gets SetMethods(null) and the
                // error is only logged.
                paymentCard.SetMethods(BanLeV2Data.LoadHinhThucTT());
            }
            catch (Exception ex)
            {
                LogError(ex);
                paymentCard.SetMethods(null);
            }
        }

        /// <summary>
        /// Same fallback as LoadCatalogAsync: an empty combo means the synced default warehouse.
        /// </summary>
        private void ResetStock()
        {
            currentMaKho = cboMaKho.IsEmpty ? EvteRo.DataSync.SyncKho.Self.DefaultValue?.MaKho : cboMaKho.SelectedValue;
            scanBox.ResetStock();
        }

        /// <summary>
        /// Sums SoLuong over the rows whose variant code matches case-insensitively, e.g. rows of 2
        /// and 3 for the same code give 5. Deleted rows are skipped because their values cannot be
        /// read, and outside edit mode it reports 0.
        /// </summary>
        private double SoLuongTrongGio(string maBienThe)
        {
            if (Entity.dtItem == null || !Entity.IsEditMode)
                return 0d;
            double soLuong = 0d;
            foreach (DataRow row in Entity.dtItem.Rows)
            {
                if (row.RowState != DataRowState.Deleted && string.Equals(CoreCols.GetString(Cols.MaBienThe, row), maBienThe, StringComparison.OrdinalIgnoreCase))
                    soLuong += CoreCols.GetDouble("SoLuong", row);
            }
            return soLuong;
        }

        /// <summary>
        /// The quantity box is hidden, so every add uses 1; the reset keeps the box at 1 for any
        /// reader.
        /// </summary>
        private double TakeSoLuong()
        {
            numSoLuong.NumValue = 1d;
            return 1d;
        }

        /// <summary>
        /// Shows stock for the clicked row's variant and warehouse only when the stock label is
        /// enabled and the row has a code.
        /// </summary>
        private void ShowTonKho(int row)
        {
            string maBienThe = CoreCols.GetString(Cols.MaBienThe, g, row);
            if (!string.IsNullOrEmpty(maBienThe) && lblTonKho.Visible)
                lblTonKho.ShowTonKho(maBienThe, CoreCols.GetString(Cols.MaKho, g, row));
        }

        /// <summary>
        /// Rebinds g to the current item table with redraw paused; FormatColumns runs in finally so
        /// columns are formatted even if binding throws. Saved invoices rebuild their discount
        /// sources before the totals are recomputed.
        /// </summary>
        private void BindData()
        {
            try
            {
                g.Redraw = false;
                g.DataSource = Entity.dtItem;
            }
            finally
            {
                cartGrid.FormatColumns();
                g.Redraw = true;
            }
            if (!Entity.IsNewMode)
                LoadSavedTotals();
            TinhTongTien();
        }

        /// <summary>
        /// Rows.Count includes rows marked Deleted but not yet accepted, so after ClearItems on a
        /// loaded invoice this still returns true; rows added in this session are removed outright
        /// by Delete.
        /// </summary>
        private bool HasItems()
        {
            return Entity.dtItem != null && Entity.dtItem.Rows.Count > 0;
        }

        /// <summary>
        /// A step from 1 with delta -1 reaches 0 and becomes a delete, which asks for confirmation;
        /// otherwise 2 + 1 gives 3 and the row and totals are recomputed.
        /// </summary>
        private void ChangeQty(int row, int delta)
        {
            double soLuong = CoreCols.GetDouble("SoLuong", g, row) + delta;
            if (soLuong <= 0d)
            {
                DeleteRow(row);
                return;
            }
            g.SetValue(row, "SoLuong", soLuong);
            RecalcRow(row, "SoLuong");
            TinhTongTien();
        }

        /// <summary>
        /// Recomputes one row after colName changed. SoLuong 2, GiaBan 50000, CK 10 gives TienCK
        /// 10000; CK2 5 then takes (100000 - 10000) * 5 / 100 = 4500, so ThanhTien is 85500 and
        /// TienHang 100000. STCK marks rows whose discount amount does not match their percentage.
        /// </summary>
        private void RecalcRow(int row, string colName)
        {
            double soLuong = CoreCols.GetDouble("SoLuong", g, row);
            double tienCK = CoreCols.GetDouble("TienCK", g, row);
            double ck = CoreCols.GetDouble("CK", g, row);
            double giaBan = CoreCols.GetDouble("GiaBan", g, row);

            // Quantity or price edits always rederive the amount from the percentage, whatever
            // STCK says.
            if (!StringUtils.IsEqual("CK", colName) && !StringUtils.IsEqual("TienCK", colName))
            {
                tienCK = soLuong * giaBan * ck / 100d;
                g[row, "TienCK"] = tienCK;
            }
            // A percentage edit keeps a hand-typed amount when STCK is set; otherwise the amount
            // follows the percentage. STCK is then set again by comparing the two.
            if (StringUtils.IsEqual("CK", colName))
            {
                if (!Fields.ToBool(g[row, "STCK"], false))
                {
                    tienCK = soLuong * giaBan * ck / 100d;
                    g[row, "TienCK"] = tienCK;
                }
                g[row, "STCK"] = tienCK != soLuong * giaBan * ck / 100d;
            }
            // An amount edit derives the percentage: 15000 on 2 x 50000 gives CK 15. A zero amount
            // or zero goods value leaves CK as it was.
            if (StringUtils.IsEqual("TienCK", colName))
            {
                if (tienCK != 0d && soLuong * giaBan != 0d)
                    g[row, "CK"] = tienCK * 100d / (soLuong * giaBan);
                ck = CoreCols.GetDouble("CK", g, row);
                g[row, "STCK"] = tienCK != soLuong * giaBan * ck / 100d;
            }
            // CK2 applies on the value left after the line discount, not on the gross value.
            double ck2 = CoreCols.GetDouble("CK2", g, row);
            double tienCK2 = (soLuong * giaBan - tienCK) * ck2 / 100d;
            g[row, "ThanhTien"] = soLuong * giaBan - tienCK - tienCK2;
            g[row, "TienHang"] = soLuong * giaBan;
        }

        /// <summary>
        /// Only quantity, price and the two discount columns trigger row and total recalculation; a
        /// variant code edit only resolves the row's warehouse. Errors are logged without a message
        /// box.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                string colName = g.Cols[e.Col].Name;
                if (StringUtils.IsEqual("SoLuong", colName) || StringUtils.IsEqual("GiaBan", colName) || StringUtils.IsEqual("CK", colName) || StringUtils.IsEqual("TienCK", colName))
                {
                    RecalcRow(e.Row, colName);
                    TinhTongTien();
                }
                else if (StringUtils.IsEqual("MaBienThe", colName))
                {
                    EvteRo.Lookup.Handlers.LookupKho.SetMaKho(g, g.GetValueString("MaBienThe", ""), cboMaKho);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Out-of-range indexes and a declined confirmation leave the cart untouched; after a
        /// delete, focus returns to the scan box.
        /// </summary>
        private void DeleteRow(int row)
        {
            if (row < 0 || row >= g.Rows.Count) return;

            string maBienThe = CoreCols.GetString(Cols.MaBienThe, g, row);
            if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + maBienThe + "]", "") != DialogResult.Yes)
                return;
            try
            {
                g.RemoveItem(row);
                TinhTongTien();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            scanBox.FocusScan();
        }

        /// <summary>
        /// Rows are deleted from the end so the indexes still ahead stay valid as new rows drop out
        /// of the collection. The invoice promotion is removed with the items; other order
        /// discounts are kept.
        /// </summary>
        private void ClearItems()
        {
            if (!HasItems() || Msg.Question("Xóa tất cả hàng trong đơn?", "") != DialogResult.Yes)
                return;
            for (int i = Entity.dtItem.Rows.Count - 1; i >= 0; i--)
                Entity.dtItem.Rows[i].Delete();
            totals.Remove(GiamGiaNguon.KhuyenMai);
            TinhTongTien();
            scanBox.FocusScan();
        }

        /// <summary>
        /// A code with bundle entries from SyncMaBo expands into its component items, each added at
        /// quantity times the component quantity and never merged; any other code adds one
        /// merge-eligible row. Component codes missing from the catalog are skipped.
        /// </summary>
        private void AddProduct(DataRow dr, double soLuong = 1d)
        {
            if (dr == null || !Entity.IsEditMode) return;

            string code = CoreCols.GetString("Code", dr);
            RunAddItems(() =>
            {
                List<EvteRo.DataSync.HangHoaMaBoItem> maBo = EvteRo.DataSync.SyncMaBo.FindByMa(code);
                if (maBo != null && maBo.Count > 0)
                {
                    foreach (EvteRo.DataSync.HangHoaMaBoItem item in maBo)
                    {
                        DataRow product = BanLeV2Data.FindProductByMaHang(item.MaHang, null);
                        if (product != null)
                            AddItem(CoreCols.GetString("Code", product), CoreCols.GetString("MaHang", product), product, soLuong * item.SoLuong, CoreCols.GetDouble("GiaBanSi", product), CoreCols.GetString("MaBarCode", product), false);
                    }
                }
                else
                {
                    // Regular products are priced from GiaBanSi of the tile or suggestion row.
                    AddItem(code, CoreCols.GetString("MaHang", dr), dr, soLuong, CoreCols.GetDouble("GiaBanSi", dr), CoreCols.GetString("MaBarCode", dr), true);
                }
            }, code, StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, dr));
        }

        /// <summary>
        /// Looks the scanned code up with flag 1 first and flag 0 if nothing came back. A failed
        /// lookup is logged and ends silently; no match opens the scan suggestions instead of
        /// adding.
        /// </summary>
        private void AddByBarcode(string code)
        {
            if (!Entity.IsEditMode) return;

            DataTable dt;
            try
            {
                dt = EvteRo.Pos_BanHang.PosBanHangs.GetDataHangHoaByBarCode(code, CurrentUser.Language, 1);
                if (dt.Rows.Count == 0)
                    dt = EvteRo.Pos_BanHang.PosBanHangs.GetDataHangHoaByBarCode(code, CurrentUser.Language, 0);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return;
            }
            if (dt.Rows.Count == 0)
            {
                scanBox.ShowSuggestions();
                return;
            }
            double soLuong = TakeSoLuong();
            RunAddItems(() =>
            {
                // Each returned row is added at soLuong times its SL, with at least 1: SL 6 adds
                // 6, SL 0 adds 1. The scanned code becomes the variant code and the row's Code the
                // item code.
                foreach (DataRow row in dt.Rows)
                    AddItem(code, CoreCols.GetString("Code", row), row, soLuong * Math.Max(1d, CoreCols.GetDouble("SL", row)), CoreCols.GetDouble("GiaBanLe", row), CoreCols.GetString("MaHang2", row), true);
            }, code, cboMaKho.SelectedValue);
            // The scan box is cleared only after a successful add, so an unmatched code stays for
            // correction.
            scanBox.Clear();
        }

        /// <summary>
        /// Runs an add action with redraw paused. Errors are logged without a message, and any rows
        /// already added stay. Totals, formatting and selection of the last row are redone in
        /// finally even on failure.
        /// </summary>
        private void RunAddItems(Action add, string code, string maKho)
        {
            try
            {
                g.Redraw = false;
                add();
                if (!string.IsNullOrEmpty(code) && lblTonKho.Visible)
                    lblTonKho.ShowTonKho(code, maKho);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                g.Redraw = true;
                g.AfterFormat();
                TinhTongTien();
                if (g.Rows.Count > 0)
                {
                    g.Row = g.Rows.Count - 1;
                    // The grid scrolls to the new last row only when that row is visible.
                    if (g.Row >= 0 && g.Rows[g.Row].Visible)
                        g.FirstDisplayedScrollingRowIndex = g.Row;
                }
            }
            scanBox.FocusScan();
        }

        /// <summary>
        /// Adds one cart row, or raises the quantity of an existing row when merging is allowed
        /// both by the caller and by the merge option. New rows start with no line discount, CK2
        /// from the order's CK, and ThanhTien and TienHang at SoLuong * GiaBan.
        /// </summary>
        private void AddItem(string maBienThe, string maHang, DataRow src, double soLuong, double giaBan, string barcode, bool mergeSame)
        {
            if (mergeSame && chkGopTrungMa.Checked && TangSoLuong(maBienThe, soLuong))
                return;

            DataRow row = Entity.dtItem.NewRow();
            CoreCols.SetValue("MaBienThe", row, maBienThe);
            CoreCols.SetValue("MaHang", row, maHang);
            CoreCols.SetValue("TenHang", row, CoreCols.GetString("Name", src));
            CoreCols.SetValue("TenHang2", row, CoreCols.GetString("Name", src));
            CoreCols.SetValue("MaHang2", row, barcode);
            CoreCols.SetValue("MaBarCode", row, barcode);
            CoreCols.SetValue("TenQuyCach", row, CoreCols.GetString("QuiCach", src));
            CoreCols.SetValue("GhiChu", row, CoreCols.GetString("MoTa", src));
            PosUIHelper.SetDvt(src, row, "DVT");
            if (PosThietLap.IsQLSizeItem)
                CoreCols.SetValue("TenSize", row, CoreCols.GetString("TenSize", src));
            if (PosThietLap.IsQLColorItem)
                CoreCols.SetValue("TenMau", row, CoreCols.GetString("TenMau", src));
            row["CK"] = 0;
            row["CK2"] = totals.CK;
            row["TienCK"] = 0;
            row["STCK"] = 0;
            row["KhuyenMai"] = 0;
            row["SoLuong"] = soLuong;
            CoreCols.SetValue("GiaBan", row, giaBan);
            // GiaTruoc keeps the price the row was added at, next to GiaBan.
            CoreCols.SetValue("GiaTruoc", row, giaBan);
            // The warehouse is resolved from the variant first; only when that leaves MaKho blank
            // does the warehouse combo fill it.
            EvteRo.Lookup.Handlers.LookupKho.SetMaKho(row, maBienThe, cboMaKho);
            if (string.IsNullOrEmpty(Fields.ToText(row["MaKho"], "")))
            {
                row["MaKho"] = cboMaKho.SelectedValue;
                row["TenKho"] = cboMaKho.aaValueName;
            }
            CoreCols.SetValue("ThanhTien", row, soLuong * giaBan);
            CoreCols.SetValue("TienHang", row, soLuong * giaBan);
            CoreCols.SetValue("Huy", row, 0);
            CoreCols.SetValue("ID1", row, Entity.ID1);
            // Field5 carries the price list code of the source row.
            CoreCols.SetValue("Field5", row, CoreCols.GetString("MaBG", src));
            Entity.dtItem.Rows.Add(row);
        }

        /// <summary>
        /// Finds the first row with exactly the same variant code (case-sensitive) that is not a
        /// promotion row, adds the quantity and recomputes it. Returns false when none matches so
        /// AddItem appends a new row.
        /// </summary>
        private bool TangSoLuong(string maBienThe, double soLuong)
        {
            for (int row = 0; row < g.Rows.Count; row++)
            {
                if (Fields.ToText(g[row, "MaBienThe"], "") == maBienThe && !Fields.ToBool(g[row, "KhuyenMai"], false))
                {
                    g.SetValue(row, "SoLuong", CoreCols.GetDouble("SoLuong", g, row) + soLuong);
                    RecalcRow(row, "SoLuong");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters: the tax rate is read first, the invoice promotion is rechecked against
        /// the current goods total, then totals recompute from g and the cards refresh. Errors are
        /// logged and shown as a warning; the cards then keep their previous figures.
        /// </summary>
        private void TinhTongTien()
        {
            try
            {
                // The tax rate is parsed from the combo's display text; an empty combo or
                // unparsable text counts as 0.
                totals.ThueSuat = cboThueSuat.IsEmpty ? 0d : Fields.ToDouble(cboThueSuat.aaValueName, 0d);
                ReEvaluateKhuyenMaiHoaDon();
                totals.Recalculate(g, Entity.IsViewMode);
                RefreshTotalsUI();
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Warning("Quá trình tính tổng tiền gặp vấn đề :", ex);
            }
        }

        /// <summary>
        /// Builds the totals card lines: the subtotal, a line-discount line if any, one line per
        /// active discount source, and tax when above 0. The same payable total goes to the totals
        /// card and the payment card.
        /// </summary>
        private void RefreshTotalsUI()
        {
            var lines = new List<TotalsCard.Line>
            {
                new TotalsCard.Line { Label = "Tạm tính (" + BanLeTheme.Number(totals.TongSoLuong) + " sp)", Value = totals.TienHang }
            };
            if (totals.TienCKLine > 0d)
                lines.Add(new TotalsCard.Line { Label = "Giảm giá dòng", Value = totals.TienCKLine, Negative = true });

            GiamGiaDon giamGiaDon = totals.Get(GiamGiaNguon.GiamGiaDon);
            GiamGiaDon khuyenMai = totals.Get(GiamGiaNguon.KhuyenMai);
            GiamGiaDon uuDaiVip = totals.Get(GiamGiaNguon.UuDaiVip);
            GiamGiaDon doiDiem = totals.Get(GiamGiaNguon.DoiDiem);
            if (giamGiaDon != null)
                lines.Add(new TotalsCard.Line { Label = "Giảm giá đơn" + PhanTram(giamGiaDon), Value = totals.SoTien(GiamGiaNguon.GiamGiaDon), Negative = true });
            if (khuyenMai != null)
                lines.Add(new TotalsCard.Line { Label = "Khuyến mãi" + PhanTram(khuyenMai), Value = totals.SoTien(GiamGiaNguon.KhuyenMai), Negative = true });
            if (uuDaiVip != null)
                lines.Add(new TotalsCard.Line { Label = "Ưu đãi VIP" + PhanTram(uuDaiVip), Value = totals.SoTien(GiamGiaNguon.UuDaiVip), Negative = true });
            if (doiDiem != null)
                lines.Add(new TotalsCard.Line { Label = "Đổi điểm (" + BanLeTheme.Number(doiDiem.SoDiem) + " điểm)", Value = doiDiem.GiaTri, Negative = true });
            // With no discount source set but a master discount present, a single generic order
            // discount line covers it so the figures still add up.
            if (giamGiaDon == null && khuyenMai == null && uuDaiVip == null && doiDiem == null && totals.TienCKMaster > 0d)
                lines.Add(new TotalsCard.Line { Label = "Giảm giá đơn", Value = totals.TienCKMaster, Negative = true });
            if (totals.TienThue > 0d)
                lines.Add(new TotalsCard.Line { Label = string.Format("Thuế ({0:0.##}%)", totals.ThueSuat), Value = totals.TienThue });

            totalsCard.SetLines(lines, totals.TongTien);
            paymentCard.SetTongTien(totals.TongTien);
            lblTongSL.Text = "Tổng số lượng:  " + BanLeTheme.Number(totals.TongSoLuong);
            g.Invalidate();
        }

        /// <summary>
        /// A percentage source shows its rate, e.g. 10 gives " (10%)" and 12.5 gives " (12.5%)";
        /// amount sources show nothing extra.
        /// </summary>
        private static string PhanTram(GiamGiaDon giamGia)
        {
            return giamGia.LaPhanTram ? string.Format(" ({0:0.##}%)", giamGia.GiaTri) : string.Empty;
        }

        /// <summary>
        /// Rebuilds discount sources for a saved invoice from its header. A stored points
        /// redemption is subtracted from TienCKMaster, and any remainder above 0.5 becomes the
        /// order discount. It is treated as a percentage only without redemption and when TienHang
        /// * CK / 100 is within 1 of the master amount: 200000 at CK 5 against 10000 gives 5%.
        /// </summary>
        private void LoadSavedTotals()
        {
            totals.Clear();
            DataRow info = Entity.drInfo;
            if (info == null) return;

            double ck = CoreCols.GetDouble("CK", info);
            double tienCKMaster = CoreCols.GetDouble("TienCKMaster", info);
            totals.LoadSaved(ck, tienCKMaster, cboThueSuat.IsEmpty ? 0d : Fields.ToDouble(cboThueSuat.aaValueName, 0d), CoreCols.GetDouble("TienKhachDua", info));
            totalsCard.KhachDua = CoreCols.GetDouble("TienKhachDua", info);
            // A saved invoice with no payment method reopens as cash, and the cash input shows
            // only for cash.
            paymentCard.SelectMethod(string.IsNullOrEmpty(cboHinhThuc.SelectedValue) ? "TM" : cboHinhThuc.SelectedValue, false);
            totalsCard.CashVisible = paymentCard.IsCash;

            double conLai = tienCKMaster;
            try
            {
                DataRow doiDiem = BanLeV2Data.GetDoiDiem(Entity.ID1);
                if (doiDiem != null)
                {
                    double soTien = CoreCols.GetDouble("SoTien", doiDiem);
                    totals.Set(new GiamGiaDon { Nguon = GiamGiaNguon.DoiDiem, GiaTri = soTien, SoDiem = CoreCols.GetDouble("SoDiem", doiDiem), Ma = CoreCols.GetString("MaThe", doiDiem) });
                    // Example: master 10000 with a 3000 redemption leaves 7000 for the order
                    // discount, stored as an amount.
                    conLai -= soTien;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            // Remainders of 0.5 or less are treated as rounding and produce no order discount
            // line.
            if (conLai > 0.5)
            {
                double tienHang = g.SumGrid("TienHang");
                bool laPhanTram = totals.Get(GiamGiaNguon.DoiDiem) == null && tienHang > 0d && Math.Abs(tienHang * ck / 100d - tienCKMaster) < 1d;
                totals.Set(new GiamGiaDon { Nguon = GiamGiaNguon.GiamGiaDon, LaPhanTram = laPhanTram, GiaTri = laPhanTram ? ck : conLai });
            }
        }

        /// <summary>
        /// Resets every per-order value for a fresh invoice: discounts, VIP, held-order link,
        /// customer (walk-in, else the first list entry), dates, staff, tax 0, cash method and
        /// merge on. Needs dtInfo to already hold its header row.
        /// </summary>
        private void NewMode()
        {
            ApplyEditState(true);
            totals.Clear();
            theVip = null;
            heldOrderId = null;
            cboMaKH.SelectedValue = "KhachLe";
            if (cboMaKH.IsEmpty)
                cboMaKH.SelectFirstItem();
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            dtpNgayHoaDon.Value = DateTime.Now;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            cboMaNVKD.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            txtMaTheVip.SelectedValue = "";
            cboThueSuat.SelectedValue = "0";
            cboHinhThuc.SelectedValue = "TM";
            paymentCard.SelectMethod("TM", false);
            totalsCard.KhachDua = 0d;
            totalsCard.CashVisible = true;
            numSoLuong.NumValue = 1d;
            chkGopTrungMa.Checked = true;
            // NoCu and MaHopDong are cleared directly on the header row, since no control on this
            // form carries them.
            CoreCols.SetValue(Cols.NoCu, Entity.dtInfo.Rows[0], 0);
            CoreCols.SetValue(Cols.MaHopDong, Entity.dtInfo.Rows[0], DBNull.Value);
            customerCard.ClearSearch();
            UpdateStatus();
            RefreshCustomerCard();
            TinhTongTien();
            scanBox.FocusScan();
        }

        /// <summary>
        /// Editing or viewing a saved invoice reloads the VIP card from the bound card code so the
        /// customer card and VIP checks match it.
        /// </summary>
        private void EditMode()
        {
            ApplyEditState(true);
            LoadTheVipFromInfo();
            scanBox.FocusScan();
        }

        private void ReadOnlyMode()
        {
            ApplyEditState(false);
            LoadTheVipFromInfo();
        }

        /// <summary>
        /// Applies edit or read-only state to every control. The lap staff, branch and lock
        /// checkbox stay disabled in both states. Hold is only for an unsaved order being built;
        /// opening a held order is allowed from a new or read-only screen.
        /// </summary>
        private void ApplyEditState(bool edit)
        {
            g.AllowEditing = edit;
            g.AllowDelete = edit;
            scanBox.ReadOnly = !edit;
            productPanel.AllowAdd = edit;
            customerCard.AllowEdit = edit;
            paymentCard.AllowEdit = edit;
            totalsCard.AllowEdit = edit;
            cboMaNVLap.Enabled = false;
            txtMaCNBP.AllowEdit = false;
            chkKhoaSo.Enabled = false;

            btnLuuTam.Enabled = edit;
            chkGopTrungMa.Enabled = edit;
            numSoLuong.Enabled = edit;
            btnXoaTatCa.Enabled = edit;
            btnGhiChu.Enabled = edit;
            btnDoiDiem.Enabled = edit;
            btnKhuyenMai.Enabled = edit;
            btnGiamGia.Enabled = edit;
            btnHold.Enabled = edit && Entity.IsNewMode;
            btnOpenHeld.Enabled = Entity.IsNewMode || !edit;

            // daLuu means viewing a saved invoice; only then, and only if it is not cancelled and
            // the user has the right, can it be edited, deleted or printed.
            bool daLuu = !edit && !string.IsNullOrEmpty(Entity.ID1) && !Entity.IsNewMode;
            bool daHuy = daLuu && DaHuy;
            bool dangSua = edit && !Entity.IsNewMode;
            btnSua.Text = dangSua ? "Hủy sửa" : "Sửa (F2)";
            btnSua.IconChar = dangSua ? IconChar.RotateLeft : IconChar.PenToSquare;
            // While editing a saved invoice the same button turns into cancel-edit and stays
            // enabled.
            btnSua.Enabled = (daLuu && !daHuy && CoQuyen(QuyenSua)) || dangSua;
            btnXoaPhieu.Enabled = daLuu && !daHuy && CoQuyen(QuyenXoa);
            btnIn.Enabled = daLuu && !daHuy && CoQuyen(QuyenIn);

            if (!string.IsNullOrEmpty(Entity.ID2))
                Text = Entity.ID2;
            UpdateStatus();
            g.Invalidate();
        }

        /// <summary>
        /// A key with no entry in this form's field settings is allowed; a listed key needs both
        /// Enabled and Visible. Super users skip the lookup. Settings
        /// load once per form, and if loading fails the empty dictionary allows everything.
        /// </summary>
        private bool CoQuyen(string controlName)
        {
            // Super users skip the settings lookup.
            if (CurrentUser.IsSuper)
                return true;

            if (quyenNut == null)
            {
                try
                {
                    quyenNut = PrineVo.Sync.FormFieldProvider.GetFields(this, null);
                }
                catch (Exception ex)
                {
                    LogError(ex);
                    quyenNut = new Dictionary<string, PrineVo.Forms.RowFieldSetting>(StringComparer.OrdinalIgnoreCase);
                }
            }
            PrineVo.Forms.RowFieldSetting setting;
            return !quyenNut.TryGetValue(controlName, out setting) || (setting.Enabled && setting.Visible);
        }

        /// <summary>
        /// False when there is no header row or the header table has no Huy column.
        /// </summary>
        private bool DaHuy => Entity.drInfo != null && Entity.drInfo.Table.Columns.Contains("Huy") && CoreCols.GetBool("Huy", Entity.drInfo, false);

        /// <summary>
        /// Shows the document number and a status: blank for a new invoice, editing while editing,
        /// then for a saved one cancelled first, then the TrangThaiCT codes 4, 2 and 1, otherwise
        /// saved. Also refreshes the print summary.
        /// </summary>
        private void UpdateStatus()
        {
            lblPhieu.Text = string.IsNullOrEmpty(Entity.ID2) ? string.Empty : "Số phiếu: " + Entity.ID2;
            LoadPrintSummaryAsync();
            if (!Entity.IsViewMode)
            {
                lblTrangThai.Text = Entity.IsNewMode ? string.Empty : "● Đang sửa";
                lblTrangThai.ForeColor = BanLeTheme.Primary;
                return;
            }
            if (DaHuy)
            {
                lblTrangThai.Text = "● Đã hủy";
                lblTrangThai.ForeColor = BanLeTheme.Danger;
                return;
            }
            switch (CoreCols.GetString("TrangThaiCT", Entity.drInfo))
            {
                case "4":
                    lblTrangThai.Text = "Chờ thanh toán";
                    lblTrangThai.ForeColor = BanLeTheme.Warning;
                    return;
                case "2":
                    // The paid status appends the stored payment method code.
                    lblTrangThai.Text = "Đã thanh toán " + CoreCols.GetString("PmtMethodID", Entity.drInfo);
                    lblTrangThai.ForeColor = BanLeTheme.Success;
                    return;
                case "1":
                    lblTrangThai.Text = "Giao dịch bị hủy";
                    lblTrangThai.ForeColor = BanLeTheme.Danger;
                    return;
            }
            lblTrangThai.Text = "● Đã lưu";
            lblTrangThai.ForeColor = BanLeTheme.Success;
        }

        private void NewOrder()
        {
            // Only an order being built with rows asks before being dropped.
            if (Entity.IsEditMode && HasItems() && Msg.Question("Đơn hiện tại chưa thanh toán. Bỏ đơn này và tạo đơn mới?", "") != DialogResult.Yes)
                return;
            LoadNew();
        }

        /// <summary>
        /// Leaving an edit of a saved invoice releases its lock before the form switches to a new
        /// invoice.
        /// </summary>
        private void LoadNew()
        {
            if (Entity.IsEditMode && !Entity.IsNewMode)
                Entity.ReleaseEditLock();
            Mode = Status_Form.AddNew;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.LoadNew });
            scanBox.FocusScan();
        }

        /// <summary>
        /// The same button cancels an edit in progress. Starting one needs a saved, non-cancelled
        /// invoice in view mode, the edit right, and CheckKhoaSo returning false.
        /// </summary>
        private void BeginEdit()
        {
            if (Entity.IsEditMode && !Entity.IsNewMode)
            {
                CancelEdit();
                return;
            }
            if (!(Entity.IsViewMode && !string.IsNullOrEmpty(Entity.ID1) && !DaHuy && CoQuyen(QuyenSua)) || Entity.CheckKhoaSo())
                return;
            Mode = Status_Form.Edit;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.LoadEdit });
            scanBox.FocusScan();
        }

        /// <summary>
        /// Changes are discarded by reloading the invoice in view mode after the lock is released.
        /// </summary>
        private void CancelEdit()
        {
            if (Msg.Question("Bỏ các thay đổi chưa lưu của phiếu này?", "") != DialogResult.Yes)
                return;
            Entity.ReleaseEditLock();
            Mode = Status_Form.View;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.LoadView });
        }

        /// <summary>
        /// Validates, prices and saves the current invoice, then prints or confirms. Each check can
        /// stop the save: data errors, the period lock for new invoices, short cash, an unconfirmed
        /// QR transfer. Focus moves to the new-order button only after a successful save.
        /// </summary>
        private void Pay(bool inHoaDon)
        {
            bool saved = false;
            if (!Entity.IsEditMode) return;
            if (inHoaDon)
                ValidateMayIn();
            try
            {
                Validate();
                // Pending cell edits are committed and blank rows dropped before validation, so
                // checks and totals see the final cart.
                g.FinishEditing(true);
                g.aaDeleteRowNull();
                string loi = CheckDataBeforeSave();
                if (!string.IsNullOrEmpty(loi))
                {
                    Msg.Warning(loi, (Exception)null);
                    return;
                }
                if (Mode == Status_Form.AddNew && Entity.CheckKhoaSo())
                    return;
                // Totals are recomputed here so the saved figures match the cart exactly as
                // validated.
                TinhTongTien();
                // Only a typed amount below the total asks; 0 counts as exact payment. E.g. 100000
                // given on 150000 asks, while 0 given saves silently.
                if (TienKhachDua > 0d && TienKhachDua < totals.TongTien && Msg.Question("Tiền khách đưa chưa đủ. Vẫn lưu hóa đơn?", "") != DialogResult.Yes)
                {
                    totalsCard.FocusKhachDua();
                    return;
                }
                if (paymentCard.IsQrSelected && totals.TongTien > 0d && !XacNhanChuyenKhoanQr())
                    return;
                // May create a VIP card and customer before saving, so the new codes go into the
                // header.
                ConfirmTaoTheVip();
                GetDataControl();

                Stopwatch sw = Stopwatch.StartNew();
                ShowBusy("Đang lưu hóa đơn...");
                // SaveAction was set to Save in the Load handler.
                Entity.Save(this);
                long saveMs = sw.ElapsedMilliseconds;
                saved = true;
                // The held copy is removed only after the save succeeded, so a failed save keeps
                // the order in the held list.
                if (heldOrderId != null)
                {
                    HeldOrderStore.Delete(heldOrderId);
                    heldOrderId = null;
                }
                ResetStock();
                // When printing directly the busy overlay stays up with the printing message until
                // finally hides it.
                if (inHoaDon && !PosThietLap.BanLePrintPreview)
                    ShowBusy("Đang in hóa đơn...");
                else
                    HideBusy();
                if (inHoaDon)
                    PrintBC();
                else
                    Msg.SaveOk(null);
                NLog.LogManager.GetCurrentClassLogger().Info("Thanh toán {0}: lưu {1} ms, tổng {2} ms (in: {3})", new object[] { Entity.ID2, saveMs, sw.ElapsedMilliseconds, inHoaDon });
            }
            catch (Exception ex)
            {
                HideBusy();
                Msg.SaveError(ex);
            }
            finally
            {
                HideBusy();
                Focus();
                Activate();
                if (saved)
                    btnNew.Focus();
            }
        }

        /// <summary>
        /// Shows the loading overlay over tlpRoot and paints it at once, because Pay then runs the
        /// save synchronously on the UI thread and normal painting would not happen until it ends.
        /// </summary>
        private void ShowBusy(string message)
        {
            PrineVo.Controls.Loading.GridLoadingExtensions.ShowLoading(tlpRoot, message);
            // The overlay is found among the form's direct children and raised above everything
            // else.
            foreach (Control ctl in Controls)
            {
                var overlay = ctl as PrineVo.Controls.Loading.GridLoadingOverlay;
                if (overlay != null && overlay.Visible)
                {
                    overlay.BringToFront();
                    overlay.Refresh();
                    foreach (Control child in overlay.Controls)
                        child.Refresh();
                }
            }
            Cursor.Current = Cursors.WaitCursor;
        }

        private void HideBusy()
        {
            PrineVo.Controls.Loading.GridLoadingExtensions.HideLoading(tlpRoot);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Collects every validation message into one string, but returns at the first line without
        /// a unit. It also fixes values silently: an empty posting date becomes now, and an empty
        /// warehouse falls back to the default for the header and for each accessible row without
        /// one.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string loi = "";
            if (txtID2.IsMissingID2)
                loi += "Chưa nhập mã phiếu.\r\n";
            string loiMa = "";
            if (!txtID2.IsValidNhapMa(ref loiMa))
                loi = loi + "Mã phiếu " + loiMa + "\r\n";
            // Both the row count and the totals' line count must be positive, so a cart of only
            // deleted rows fails.
            if (Entity.dtItem.Rows.Count <= 0 || !(totals.SoDong > 0))
                loi += "Đơn hàng chưa có sản phẩm.";
            if (dtpNgayHT.IsEmpty)
                dtpNgayHT.Value = DateTime.Now;

            string maKho = cboMaKho.SelectedValue;
            if (cboMaKho.IsEmpty)
            {
                maKho = EvteRo.DataSync.SyncKho.Self.DefaultValue?.MaKho;
                CoreCols.SetValue(Cols.MaKho, Entity.drInfo, maKho);
            }
            foreach (DataRow row in Entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(row)) continue;
                if (string.IsNullOrEmpty(Fields.ToText(row["MaKho"], "")))
                    CoreCols.SetValue(Cols.MaKho, row, maKho);
                if (string.IsNullOrEmpty(Fields.ToText(row["MaDVT"], "")))
                    return loi + "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(row["MaHang"], "");
            }
            // A points redemption cannot be saved without a VIP card selected.
            if (totals.Get(GiamGiaNguon.DoiDiem) != null && txtMaTheVip.IsEmpty)
                loi += "Đổi điểm cần chọn thẻ VIP.";
            return loi;
        }

        /// <summary>
        /// Copies the computed figures into the header row just before saving. TienCK stores master
        /// plus line discounts, TongTien is passed through the configured number format before it
        /// is stored, and optional columns are written only when the header table has them.
        /// </summary>
        private void GetDataControl()
        {
            DataRow info = Entity.drInfo;
            info["TienHang"] = totals.TienHang;
            info["CK"] = totals.CK;
            info["TienCK"] = totals.TienCKMaster + totals.TienCKLine;
            info["TienCKMaster"] = totals.TienCKMaster;
            info["TienThue"] = totals.TienThue;
            info["TongTien"] = Fields.ToDouble(Strings.Format(totals.TongTien, ThamSoHeThong.FormatNumThanhTien), 0d);
            cboHinhThuc.SelectedValue = paymentCard.Method;
            if (Entity.dtInfo.Columns.Contains("HinhThuc"))
                info["HinhThuc"] = paymentCard.Method;
            if (Entity.dtInfo.Columns.Contains("TienKhachDua"))
                info["TienKhachDua"] = TienKhachDua;
            if (Entity.dtInfo.Columns.Contains("TienTraLai"))
                info["TienTraLai"] = TienKhachDua > 0d ? TienKhachDua - totals.TongTien : 0d;
            // Paid at the till: the cash given up to the total, else the whole total (no amount typed, or not cash).
            if (Entity.dtInfo.Columns.Contains("TienDaTra"))
                info["TienDaTra"] = TienKhachDua > 0d ? Math.Min(TienKhachDua, Fields.ToDouble(info["TongTien"], 0d)) : info["TongTien"];
        }

        /// <summary>
        /// Zero for any non-cash method even when an amount was typed earlier.
        /// </summary>
        private double TienKhachDua => paymentCard.IsCash ? totalsCard.KhachDua : 0d;

        /// <summary>
        /// Runs inside Entity.Save with its executor. A new invoice whose ID1 already exists takes
        /// the next ID before anything is written. Points handling for this ID1 runs before the
        /// header and items are written, and a current redemption is recorded after posting.
        /// </summary>
        private void Save(DbExecutor db)
        {
            if (Entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", Entity.ID1))
            {
                string oldID1 = Entity.ID1;
                Entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", oldID1, Entity.ID1);
            }
            // Must run after LoadIDs so items receive the final ID1.
            GetDataForSave();
            BanLeV2DoiDiem.HoanDiem(db, Entity.ID1);
            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", dtInfo);
            // Header rows are matched on ID1 and item rows on ID.
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem);
            entity.GhiSo(db, VCTypes.HoaDonSi, VCTypes.HoaDonSi, 0);
            GiamGiaDon doiDiem = totals.Get(GiamGiaNguon.DoiDiem);
            if (doiDiem != null)
                BanLeV2DoiDiem.GhiDoiDiem(db, Entity.ID1, Entity.ID2, "HDBLe", txtMaTheVip.SelectedValue, doiDiem.SoDiem, doiDiem.GiaTri, dtpNgayLap.Value);
        }

        /// <summary>
        /// Stamps the fixed header values for a retail invoice, with the creation time and export
        /// flag only on first save. Each accessible item row receives the current ID1 and Huy 0.
        /// </summary>
        private void GetDataForSave()
        {
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 1;
            dtInfo.Rows[0]["LoaiCT"] = "HDBLe";
            if (Mode == Status_Form.AddNew)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                dtInfo.Rows[0]["isExport"] = false;
            }
            foreach (DataRow row in dtItem.Rows)
            {
                if (DataUtil.CanAccess(row))
                {
                    row["ID1"] = Entity.ID1;
                    row["Huy"] = 0;
                }
            }
        }

        /// <summary>
        /// Deletes a saved invoice through HuyHoaDon, with the same gate as editing. It is blocked
        /// while a receipt or a debt offset refers to it, and on success it notifies listeners and
        /// opens a new invoice.
        /// </summary>
        private void DeletePhieu()
        {
            if (!(Entity.IsViewMode && !string.IsNullOrEmpty(Entity.ID1) && !DaHuy && CoQuyen(QuyenXoa)) || Entity.CheckKhoaSo())
                return;

            // The ID comes from the bound ID editor rather than Entity.ID1.
            string id1 = txtID1.Text;
            string phieuThu = EvteRo.Pos_BanHang.PosBanHangs.GetPTOfHDBS(id1);
            if (!string.IsNullOrEmpty(phieuThu))
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này, không được phép xóa. Số phiếu thu: " + phieuThu, (Exception)null);
                return;
            }
            string phieuCanTru = EvteRo.Pos_ThuChi.PosThuChis.GetPhieuThuCanTruHDS(id1);
            if (!string.IsNullOrEmpty(phieuCanTru))
            {
                Msg.Warning("Đã cấn trừ công nợ với phiếu thu " + phieuCanTru + ", không được phép xóa.", (Exception)null);
                return;
            }
            if (Msg.ConfirmDelete(txtID2.Text) != DialogResult.Yes)
                return;
            try
            {
                BanLeV2Data.HuyHoaDon(id1);
                Msg.DeleteOk(null);
                aaReload?.Invoke(true, false, id1);
                LoadNew();
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }

        /// <summary>
        /// The card shows blank only for a walk-in customer with no VIP and no phone; otherwise it
        /// shows the card with the typed name, or the combo's display name when none is typed.
        /// </summary>
        private void RefreshCustomerCard()
        {
            bool khachLe = string.Equals(cboMaKH.SelectedValue, "KhachLe", StringComparison.OrdinalIgnoreCase) || cboMaKH.IsEmpty;
            if (theVip == null && khachLe && string.IsNullOrEmpty(txtDienThoai.Text))
                customerCard.SetCustomer(null, string.Empty, string.Empty);
            else
                customerCard.SetCustomer(theVip, string.IsNullOrEmpty(txtTenKH.Text) ? cboMaKH.aaValueName : txtTenKH.Text, txtDienThoai.Text);
        }

        private void LoadTheVipFromInfo()
        {
            try
            {
                // A failed lookup is logged and treated as no card.
                theVip = BanLeV2Data.GetTheVip(txtMaTheVip.SelectedValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
                theVip = null;
            }
            RefreshCustomerCard();
        }

        /// <summary>
        /// A null card switches to walk-in. The card code is set on the combo; if it does not take,
        /// the list is reloaded and tried again, and if it still does not take the card is refused
        /// with a warning. Points redemption is cleared only when the card actually changed.
        /// </summary>
        private void ApplyTheVip(DataRow vip)
        {
            if (vip == null)
            {
                SetKhachLe();
                return;
            }
            string maThe = CoreCols.GetString("MaThe", vip);
            bool doiThe = !string.Equals(txtMaTheVip.SelectedValue, maThe, StringComparison.OrdinalIgnoreCase);
            txtMaTheVip.SelectedValue = maThe;
            if (!string.Equals(txtMaTheVip.SelectedValue, maThe, StringComparison.OrdinalIgnoreCase))
            {
                txtMaTheVip.LoadData(true);
                txtMaTheVip.SelectedValue = maThe;
            }
            if (!string.Equals(txtMaTheVip.SelectedValue, maThe, StringComparison.OrdinalIgnoreCase))
            {
                Msg.Warning("Thẻ VIP [" + maThe + "] đã ngừng sử dụng hoặc hết hạn, không áp dụng được.", (Exception)null);
                return;
            }
            theVip = vip;
            BindMaKHTheoThe(vip);
            txtTenKH.Text = CoreCols.GetString("TenKH", vip);
            txtDiaChi.Text = CoreCols.GetString("DiaChi", vip);
            txtDienThoai.Text = CoreCols.GetString("DienThoai", vip);
            // A positive card rate becomes a percentage VIP source; 0 removes any VIP discount.
            double mucCK = CoreCols.GetDouble("MucChietKhau", vip);
            if (mucCK > 0d)
                totals.Set(new GiamGiaDon { Nguon = GiamGiaNguon.UuDaiVip, LaPhanTram = true, GiaTri = mucCK, Ma = CoreCols.GetString("MaThe", vip) });
            else
                totals.Remove(GiamGiaNguon.UuDaiVip);
            if (doiThe)
                totals.Remove(GiamGiaNguon.DoiDiem);
            customerCard.ClearSearch();
            RefreshCustomerCard();
            TinhTongTien();
            scanBox.FocusScan();
        }

        /// <summary>
        /// Links the customer combo to the card's customer when the card row has MaKH, reloading
        /// the list once if the code is not found; a missing or already selected code leaves it as
        /// is.
        /// </summary>
        private void BindMaKHTheoThe(DataRow vip)
        {
            string maKH = vip.Table.Columns.Contains("MaKH") ? CoreCols.GetString("MaKH", vip) : string.Empty;
            if (string.IsNullOrEmpty(maKH) || string.Equals(cboMaKH.SelectedValue, maKH, StringComparison.OrdinalIgnoreCase))
                return;
            cboMaKH.SelectedValue = maKH;
            if (!string.Equals(cboMaKH.SelectedValue, maKH, StringComparison.OrdinalIgnoreCase))
            {
                cboMaKH.LoadData(true);
                cboMaKH.SelectedValue = maKH;
            }
        }

        /// <summary>
        /// Removes VIP and points discounts and clears customer details; the order discount and
        /// promotion stay.
        /// </summary>
        private void SetKhachLe()
        {
            if (!Entity.IsEditMode) return;
            theVip = null;
            txtMaTheVip.SelectedValue = "";
            totals.Remove(GiamGiaNguon.UuDaiVip);
            totals.Remove(GiamGiaNguon.DoiDiem);
            cboMaKH.SelectedValue = "KhachLe";
            txtTenKH.Text = string.Empty;
            txtDiaChi.Text = string.Empty;
            txtDienThoai.Text = string.Empty;
            customerCard.ClearSearch();
            RefreshCustomerCard();
            TinhTongTien();
        }

        /// <summary>
        /// An exact search with a single match applies that card directly. Zero or several matches,
        /// a failure, or an empty keyword fall through to the search dialog.
        /// </summary>
        private void QuickFindCustomer(string keyword)
        {
            if (!Entity.IsEditMode) return;
            if (string.IsNullOrWhiteSpace(keyword))
            {
                OpenKhachHangTheVip(string.Empty, false);
                return;
            }
            try
            {
                DataTable found = BanLeV2Data.FindTheVipExact(keyword);
                if (found.Rows.Count == 1)
                {
                    ApplyTheVip(found.Rows[0]);
                    return;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            OpenKhachHangTheVip(keyword, false);
        }

        /// <summary>
        /// Cancelling returns focus to the scan box. A chosen card reloads the card list before it
        /// is applied; a chosen customer reloads and selects the customer list. Name and phone come
        /// from the dialog only when no card was chosen, since ApplyTheVip fills them otherwise.
        /// </summary>
        private void OpenKhachHangTheVip(string keyword, bool khachMoi = false)
        {
            if (!Entity.IsEditMode) return;
            using (var frm = new S04F_KhachHangTheVip(keyword, khachMoi, txtMaTheVip.SelectedValue))
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    scanBox.FocusScan();
                    return;
                }
                if (frm.SelectedTheVip != null)
                {
                    txtMaTheVip.LoadData(true);
                    ApplyTheVip(frm.SelectedTheVip);
                }
                if (!string.IsNullOrEmpty(frm.SelectedMaKH))
                {
                    cboMaKH.LoadData(true);
                    cboMaKH.SelectedValue = frm.SelectedMaKH;
                    if (frm.SelectedTheVip == null)
                    {
                        txtTenKH.Text = frm.SelectedTenKH;
                        txtDienThoai.Text = frm.SelectedDienThoai;
                        RefreshCustomerCard();
                    }
                }
            }
        }

        /// <summary>
        /// When a card is applied, its details win and a customer change does not overwrite them;
        /// no selected row clears the fields.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            if (!Entity.IsEditMode) return;
            DataRow row = cboMaKH.SelectedRow;
            if (theVip != null) return;
            if (row == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
            }
            else
            {
                txtDiaChi.Text = Convert.ToString(row["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(row["DienThoai"]);
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
            }
            RefreshCustomerCard();
        }

        /// <summary>
        /// When VIP management is on and a phone is typed without a card, offers to create a card
        /// and a customer from the typed details, then reloads both lists and selects the new
        /// codes.
        /// </summary>
        private void ConfirmTaoTheVip()
        {
            if (!PosThietLap.QuanLyTheVip) return;
            if (!txtMaTheVip.IsEmpty || txtDienThoai.IsEmpty) return;

            string tenKH = txtTenKH.Text;
            string dienThoai = txtDienThoai.Text;
            if (Msg.Question("Xác nhận tạo thẻ VIP cho khách hàng [" + tenKH + "] với số điện thoại [" + dienThoai + "] ?", "") == DialogResult.Yes)
            {
                string maThe = KhachHangTheVipService.TaoTheVip(tenKH, dienThoai, txtDiaChi.Text, null, null, 0d);
                txtMaTheVip.LoadData(true);
                txtMaTheVip.SelectedValue = maThe;
                string maKH = KhachHangTheVipService.TaoKhachHang(tenKH, dienThoai, txtDiaChi.Text, null, null, null, null);
                cboMaKH.LoadData(true);
                cboMaKH.SelectedValue = maKH;
            }
        }

        /// <summary>
        /// Applies the discount dialog result: line entries set TienCK amounts, and RecalcRow
        /// derives each percentage from them. Out-of-range row keys are skipped. The order discount
        /// is replaced or removed, and a reason or note goes into the invoice note under one tag.
        /// </summary>
        private void OpenGiamGia()
        {
            if (!Entity.IsEditMode || !HasItems()) return;
            using (var frm = new S04F_GiamGia(g, totals))
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    scanBox.FocusScan();
                    return;
                }
                foreach (KeyValuePair<int, double> line in frm.LineDiscounts)
                {
                    if (line.Key >= 0 && line.Key < g.Rows.Count)
                    {
                        g[line.Key, "TienCK"] = line.Value;
                        RecalcRow(line.Key, "TienCK");
                    }
                }
                if (frm.OrderDiscount != null)
                    totals.Set(frm.OrderDiscount);
                else
                    totals.Remove(GiamGiaNguon.GiamGiaDon);
                if (!string.IsNullOrWhiteSpace(frm.LyDo) || !string.IsNullOrWhiteSpace(frm.GhiChu))
                    AppendGhiChu("Giảm giá", string.Join(" - ", new[] { frm.LyDo, frm.GhiChu }).Trim(' ', '-'));
            }
            TinhTongTien();
            scanBox.FocusScan();
        }

        /// <summary>
        /// Lists the promotions valid now for the selected customer, warning when there are none.
        /// The dialog starts with the current invoice promotion preselected, and every selected
        /// program is applied with redraw paused.
        /// </summary>
        private void OpenKhuyenMai()
        {
            if (!Entity.IsEditMode || !HasItems()) return;

            DataTable chuongTrinh;
            try
            {
                chuongTrinh = EvteRo.Pos_KhuyenMai.PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, cboMaKH.SelectedValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return;
            }
            if (chuongTrinh.Rows.Count == 0)
            {
                Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.", (Exception)null);
                return;
            }
            using (var frm = new S04F_ChonKhuyenMai(chuongTrinh, totals.Get(GiamGiaNguon.KhuyenMai)?.Ma))
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    scanBox.FocusScan();
                    return;
                }
                g.Redraw = false;
                try
                {
                    if (frm.BoKhuyenMaiHoaDon)
                        totals.Remove(GiamGiaNguon.KhuyenMai);
                    foreach (DataRow row in frm.Selected)
                        ApplyKhuyenMai(row);
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
                finally
                {
                    g.Redraw = true;
                }
            }
            TinhTongTien();
            scanBox.FocusScan();
        }

        /// <summary>
        /// Invoice-level programs are computed on the current goods total, which is stored so the
        /// next total recompute does not repeat the query. Item-level and gift programs are handed
        /// to the promotion module with the item table.
        /// </summary>
        private void ApplyKhuyenMai(DataRow dr)
        {
            string loaiKM = Fields.ToText(dr["LoaiKMai"], "");
            if (StringUtils.IsEqual("KMHoaDon", loaiKM))
            {
                double tienHang = g.SumGrid("TienHang");
                GiamGiaDon km = TinhKhuyenMaiHoaDon(Fields.ToText(dr["ID1"], ""), CoreCols.GetString("TenKM", dr), tienHang);
                if (km == null)
                {
                    Msg.Warning("Hóa đơn chưa đạt điều kiện của chương trình [" + CoreCols.GetString("TenKM", dr) + "].", (Exception)null);
                }
                else
                {
                    totals.Set(km);
                    kmTienHangDaTinh = tienHang;
                }
            }
            else if (StringUtils.IsEqual("KMMaHang", loaiKM))
            {
                EvteRo.Pos_KhuyenMai.PosKhuyenMais.KhuyenMaiMaHang(g, dr, Entity.dtItem, "GiaBan");
            }
            else if (StringUtils.IsEqual("KMTangHang", loaiKM))
            {
                EvteRo.Pos_KhuyenMai.PosKhuyenMais.KhuyenMaiTangHang(g, dr, Entity.dtItem, cboMaKho.SelectedValue);
            }
        }

        /// <summary>
        /// Expects exactly one row from the stored procedure. STCK picks the amount column over the
        /// percentage, and zero or negative values mean not eligible; e.g. STCK false with CK 5
        /// gives a 5% promotion.
        /// </summary>
        private static GiamGiaDon TinhKhuyenMaiHoaDon(string maKM, string tenKM, double tienHang)
        {
            DataTable dt = Db.FetchTable("S07S_TinhChietKhauHoaDon", new object[] { "@MaKM", SqlDbType.NVarChar, maKM, "@SoTien", SqlDbType.Float, tienHang });
            if (dt.Rows.Count != 1)
                return null;
            DataRow row = dt.Rows[0];
            bool soTienCK = Fields.ToBool(row["STCK"], false);
            double giaTri = soTienCK ? Fields.ToDouble(row["TienCK"], 0d) : Fields.ToDouble(row["CK"], 0d);
            if (giaTri <= 0d)
                return null;
            return new GiamGiaDon { Nguon = GiamGiaNguon.KhuyenMai, LaPhanTram = !soTienCK, GiaTri = giaTri, Ma = maKM, Ten = tenKM };
        }

        /// <summary>
        /// Rechecks an applied invoice promotion when the goods total has moved by 0.5 or more,
        /// removing it with a status message when no longer eligible. The stored total is updated
        /// before the query, so a failing query is not retried until the total moves again.
        /// </summary>
        private void ReEvaluateKhuyenMaiHoaDon()
        {
            GiamGiaDon km = totals.Get(GiamGiaNguon.KhuyenMai);
            if (km == null || Entity.IsViewMode) return;

            double tienHang = g.SumGrid("TienHang");
            if (Math.Abs(tienHang - kmTienHangDaTinh) < 0.5)
                return;
            kmTienHangDaTinh = tienHang;
            try
            {
                GiamGiaDon moi = TinhKhuyenMaiHoaDon(km.Ma, km.Ten, tienHang);
                if (moi == null)
                {
                    totals.Remove(GiamGiaNguon.KhuyenMai);
                    lblTrangThai.Text = "Đã gỡ KM: chưa đạt điều kiện";
                    lblTrangThai.ForeColor = BanLeTheme.Warning;
                }
                else
                {
                    totals.Set(moi);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Needs a VIP card and offers the customer dialog when none is set. The dialog gets the
        /// total before the current redemption, e.g. 90000 payable with 10000 redeemed shows
        /// 100000, and the card row is refreshed from the database when possible.
        /// </summary>
        private void OpenDoiDiem()
        {
            if (!Entity.IsEditMode) return;
            if (theVip == null)
            {
                Msg.Warning("Chọn thẻ VIP của khách hàng trước khi đổi điểm (F10).", (Exception)null);
                OpenKhachHangTheVip(string.Empty, false);
                if (theVip == null)
                    return;
            }
            GiamGiaDon doiDiem = totals.Get(GiamGiaNguon.DoiDiem);
            double tongTien = totals.TongTien + (doiDiem?.GiaTri ?? 0d);
            DataRow the = BanLeV2Data.GetTheVip(CoreCols.GetString("MaThe", theVip)) ?? theVip;
            using (var frm = new S04F_DoiDiem(the, tongTien, doiDiem?.SoDiem ?? 0d))
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                // Zero points removes the redemption; otherwise it replaces the previous one.
                if (frm.SoDiem <= 0d)
                    totals.Remove(GiamGiaNguon.DoiDiem);
                else
                    totals.Set(new GiamGiaDon { Nguon = GiamGiaNguon.DoiDiem, GiaTri = frm.SoTien, SoDiem = frm.SoDiem, Ma = CoreCols.GetString("MaThe", the) });
            }
            TinhTongTien();
            scanBox.FocusScan();
        }

        private void EditGhiChu()
        {
            if (!Entity.IsEditMode) return;
            using (var frm = new S04F_BanLeGhiChu(txtGhiChu.Text))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                    txtGhiChu.Text = frm.GhiChu;
            }
            scanBox.FocusScan();
        }

        /// <summary>
        /// Adds or replaces a "[label: text]" tag in the invoice note. "abc [Giảm giá: cũ]" with
        /// new text "mới" becomes "abc [Giảm giá: mới]"; a tag without a closing bracket is cut to
        /// the end of the note.
        /// </summary>
        private void AppendGhiChu(string label, string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return;

            string tag = "[" + label + ": " + text + "]";
            string ghiChu = txtGhiChu.Text ?? string.Empty;
            int start = ghiChu.IndexOf("[" + label + ":", StringComparison.Ordinal);
            if (start >= 0)
            {
                int end = ghiChu.IndexOf(']', start);
                ghiChu = ghiChu.Remove(start, (end < 0 ? ghiChu.Length : end + 1) - start).Trim();
            }
            txtGhiChu.Text = string.IsNullOrEmpty(ghiChu) ? tag : ghiChu + " " + tag;
        }

        /// <summary>
        /// Parks the current new order with items in HeldOrderStore and starts a fresh one.
        /// AcceptChanges on the copy drops rows marked Deleted so only live rows are kept. A
        /// restored order is saved with its earlier Id.
        /// </summary>
        private void HoldOrder()
        {
            if (!Entity.IsNewMode || !HasItems())
            {
                Msg.Warning("Chỉ giữ được đơn mới đang có hàng.", (Exception)null);
                return;
            }
            try
            {
                DataTable items = Entity.dtItem.Copy();
                items.AcceptChanges();
                var order = new HeldOrder
                {
                    MaKH = cboMaKH.SelectedValue,
                    TenKH = txtTenKH.Text,
                    DienThoai = txtDienThoai.Text,
                    DiaChi = txtDiaChi.Text,
                    MaTheVip = txtMaTheVip.SelectedValue,
                    GhiChu = txtGhiChu.Text,
                    HinhThuc = paymentCard.Method,
                    MaKho = cboMaKho.SelectedValue,
                    TongTien = totals.TongTien,
                    SoLuong = totals.TongSoLuong,
                    Items = items,
                    Nguon = new List<GiamGiaDon>(totals.Nguon)
                };
                if (heldOrderId != null)
                {
                    order.Id = heldOrderId;
                    heldOrderId = null;
                }
                HeldOrderStore.Save(order);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Warning("Không giữ được đơn: " + ex.Message, (Exception)null);
                return;
            }
            LoadNew();
        }

        /// <summary>
        /// Picks a held order first, then clears the screen. Dropping a current order with rows
        /// while editing needs confirmation, and the held id is remembered only after the restore
        /// succeeds.
        /// </summary>
        private void OpenHeldOrder()
        {
            HeldOrder order;
            using (var frm = new S04F_DonGiu())
            {
                if (frm.ShowDialog(this) != DialogResult.OK || frm.Selected == null)
                    return;
                order = frm.Selected;
            }
            if (!Entity.IsNewMode || HasItems())
            {
                if (HasItems() && Entity.IsEditMode && Msg.Question("Đơn hiện tại chưa thanh toán sẽ bị bỏ. Tiếp tục mở đơn đã giữ?", "") != DialogResult.Yes)
                    return;
                LoadNew();
            }
            try
            {
                RestoreHeldOrder(order);
                heldOrderId = order.Id;
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Warning("Không mở được đơn đã giữ: " + ex.Message, (Exception)null);
            }
        }

        /// <summary>
        /// Copies held rows into the current item table, skipping deleted rows, read-only,
        /// auto-increment and ID columns, and stamping the current ID1. The card is reapplied from
        /// the database, which rebuilds the VIP discount, so the stored VIP source is skipped.
        /// </summary>
        private void RestoreHeldOrder(HeldOrder order)
        {
            g.Redraw = false;
            try
            {
                if (!string.IsNullOrEmpty(order.MaKho))
                    cboMaKho.SelectedValue = order.MaKho;
                if (!string.IsNullOrEmpty(order.MaKH))
                    cboMaKH.SelectedValue = order.MaKH;
                txtGhiChu.Text = order.GhiChu;
                if (order.Items != null)
                {
                    foreach (DataRow src in order.Items.Rows)
                    {
                        if (src.RowState == DataRowState.Deleted) continue;
                        DataRow row = Entity.dtItem.NewRow();
                        foreach (DataColumn col in order.Items.Columns)
                        {
                            if (Entity.dtItem.Columns.Contains(col.ColumnName) && !Entity.dtItem.Columns[col.ColumnName].ReadOnly && !Entity.dtItem.Columns[col.ColumnName].AutoIncrement && col.ColumnName != "ID")
                                row[col.ColumnName] = src[col] ?? DBNull.Value;
                        }
                        row["ID1"] = Entity.ID1;
                        Entity.dtItem.Rows.Add(row);
                    }
                }
            }
            finally
            {
                g.Redraw = true;
                g.AfterFormat();
            }
            // If the card code is set but no card row is returned, neither the card nor the saved
            // name, phone and address is restored.
            if (!string.IsNullOrEmpty(order.MaTheVip))
            {
                DataRow vip = BanLeV2Data.GetTheVip(order.MaTheVip);
                if (vip != null)
                    ApplyTheVip(vip);
            }
            else
            {
                txtTenKH.Text = order.TenKH;
                txtDienThoai.Text = order.DienThoai;
                txtDiaChi.Text = order.DiaChi;
                RefreshCustomerCard();
            }
            foreach (GiamGiaDon giamGia in order.Nguon ?? new List<GiamGiaDon>())
            {
                if (giamGia.Nguon == GiamGiaNguon.UuDaiVip) continue;
                totals.Set(giamGia);
                if (giamGia.Nguon == GiamGiaNguon.KhuyenMai)
                    kmTienHangDaTinh = 0d;
            }
            paymentCard.SelectMethod(order.HinhThuc, false);
            totalsCard.CashVisible = paymentCard.IsCash;
            TinhTongTien();
            scanBox.FocusScan();
        }

        /// <summary>
        /// Loads the printer setting into mayIn and only warns when it is invalid or unreadable;
        /// printing still goes ahead.
        /// </summary>
        private void ValidateMayIn()
        {
            try
            {
                mayIn = PrinterSetting.LoadPrinter();
                if (!mayIn.IsValidBanLe())
                    Msg.Warning("Máy in [" + mayIn.MayInBanLe + "] không kết nối, bạn cần thiết lập máy in", (Exception)null);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Warning("Bạn cần thiết lập máy in", (Exception)null);
            }
        }

        private void ShowPrinterSetting()
        {
            using (var frm = new S04F_BanLeMayIn())
            {
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Prints only a saved invoice in view mode. Preview mode opens the report viewer;
        /// otherwise it prints max(SoLanInBanLe, 1) copies without a dialog (0 gives 1), records
        /// the print, and refreshes the print summary.
        /// </summary>
        private void PrintBC()
        {
            if (string.IsNullOrEmpty(Entity.ID1) || !Entity.IsViewMode)
            {
                Msg.Warning("Cần thanh toán (lưu) hóa đơn trước khi in.", (Exception)null);
                return;
            }
            try
            {
                DataSet ds = BuildPrintData();
                if (PosThietLap.BanLePrintPreview)
                {
                    PrineVo.Reports.frmReport.ShowReportWithMeta(this, ds, "S04F_HoaDonBanLe", new ReportRequest { FileName = ReportFile, Title = "Hóa đơn bán lẻ" }, Entity.ID1, Entity.ID2, "HDBLe");
                    return;
                }
                int copies = Math.Max(mayIn?.SoLanInBanLe ?? 1, 1);
                ShowDangIn(copies);
                using (FastReport.Report report = LoadReport(ds))
                {
                    report.PrintSettings.Printer = mayIn?.MayInBanLe;
                    report.PrintSettings.Copies = copies;
                    report.PrintSettings.ShowDialog = false;
                    report.Print();
                }
                PrineVo.Module.Reports.ReportAudits.SaveLanIn(Entity.ID1, null, copies, CurrentUser.User, CurrentUser.EmpID, Entity.ID2, "HDBLe", ReportFile);
                LoadPrintSummaryAsync();
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Warning("Quá trình in báo cáo gặp vấn đề :", ex);
            }
        }

        /// <summary>
        /// Shows a short notice naming the copy count and printer; failures only log.
        /// </summary>
        private void ShowDangIn(int copies)
        {
            try
            {
                string tenMayIn = string.IsNullOrEmpty(mayIn?.MayInBanLe) ? "máy in mặc định" : mayIn.MayInBanLe;
                var toast = new PrineVo.Controls.ToastNotification.Notification(new PrineVo.Controls.ToastNotification.AlertOption
                {
                    AlertType = PrineVo.Controls.ToastNotification.AlertType.Info,
                    Title = "Đang in hóa đơn " + Entity.ID2,
                    Message = string.Format("Gửi {0} bản tới {1}...", copies, tenMayIn),
                    PopupPosition = PrineVo.Controls.ToastNotification.NotificationPosition.BottomRight,
                    Duration = 3
                });
                toast.Show();
                toast.Update();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Opens the template designer filled with the current invoice's print data.
        /// </summary>
        private void DesignReport()
        {
            try
            {
                using (FastReport.Report report = LoadReport(BuildPrintData()))
                {
                    report.Design();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Warning("Không mở được mẫu in :", ex);
            }
        }

        /// <summary>
        /// The template loads first; data is then registered and every table enabled as a data
        /// source. The caller disposes the report.
        /// </summary>
        private static FastReport.Report LoadReport(DataSet ds)
        {
            var report = new FastReport.Report();
            report.Load(PrineVo.Reports.ReportFiles.GetReportFile(ReportFile));
            report.RegisterData(ds);
            foreach (DataTable table in ds.Tables)
                report.GetDataSource(table.TableName).Enabled = true;
            return report;
        }

        /// <summary>
        /// Builds the print data set from header (flag 0) and item (flag 1) queries plus company
        /// info. A blank header row is added when none is returned so the later reads work. The
        /// table names Info, Item and dtCompany are the names the template binds to.
        /// </summary>
        private DataSet BuildPrintData()
        {
            DataTable info = EvteRo.Pos_BanHang.PosBanHangs.GetDataPrintHoaDonBanLe(Entity.ID1, CurrentUser.Language, 0);
            DataTable items = EvteRo.Pos_BanHang.PosBanHangs.GetDataPrintHoaDonBanLe(Entity.ID1, CurrentUser.Language, 1);
            if (info.Rows.Count <= 0)
                info.Rows.Add(info.NewRow());
            DataTable company = DbFuncs.GetCompanyInfo();
            DataUtil.AddColumn(info, "DataVietQR", typeof(string));
            DataUtil.AddColumn(info, "UrlVietQR", typeof(string));
            DataUtil.AddColumn(info, "UrlVietQR2", typeof(string));
            DataUtil.AddColumn(info, "TienBangChu", null);
            DataUtil.AddColumn(info, "ThanhToanOnline", null);

            DataRow row = info.Rows[0];
            string pmtMethod = CoreCols.GetString("PmtMethodID", row);
            // The online payment line uses the live totals, not the stored header total.
            if (!string.IsNullOrEmpty(pmtMethod))
                row["ThanhToanOnline"] = pmtMethod + ": " + BanLeTheme.Number(totals.TongTien);
            CoreCols.SetValue("TienBangChu", row, DataUtil.TranslateToText(row["TongTien"]));
            // The printed discount is the items' line discounts plus the master discount from
            // totals.
            CoreCols.SetValue("TienCK", row, DataUtil.Sum_Col(items, "TienCK", "") + totals.TienCKMaster);
            row["DataVietQR"] = PrineVo.BankQr.BankQrFactory.GetDynamicQr(CoreCols.GetString("ID2", row), CoreCols.GetDouble("TongTien", row)).QrCode;

            info.TableName = "Info";
            items.TableName = "Item";
            company.TableName = "dtCompany";
            var ds = new DataSet();
            ds.Tables.Add(company);
            ds.Tables.Add(info);
            ds.Tables.Add(items);
            return ds;
        }

        private void ShowPrintHistory()
        {
            if (string.IsNullOrEmpty(Entity.ID1) || Entity.IsNewMode)
                Msg.Warning("Hóa đơn chưa lưu nên chưa có lịch sử in.", (Exception)null);
            else if (!ThamSoHeThong.IsTrackReportPrint)
                Msg.Warning("Chưa bật thiết lập \"Lưu lịch sử in/xuất chứng từ\" nên không có dữ liệu lịch sử in.", (Exception)null);
            else
                MainUI.Show(new PrineVo.Reports.ReportHistoryForm(Entity.ID1, Entity.ID2) { Owner = this }, true);
        }

        /// <summary>
        /// Shows the print count and last print for a saved invoice in view mode. The query runs on
        /// a worker thread, and the result is dropped if the form closed or a newer call started;
        /// tracking off or an unsaved invoice clears the label.
        /// </summary>
        private async void LoadPrintSummaryAsync()
        {
            int version = ++printSummaryVersion;
            string id1 = Entity.ID1;
            if (!(Entity.IsViewMode && !string.IsNullOrEmpty(id1)) || !ThamSoHeThong.IsTrackReportPrint)
            {
                lblInfoIn.Text = string.Empty;
                return;
            }
            try
            {
                DataRow row = await Task.Run(() => BanLeV2Data.GetPrintSummary(id1));
                if (IsDisposed || version != printSummaryVersion)
                    return;
                double soLan = row == null ? 0d : CoreCols.GetDouble("SoLan", row);
                lblInfoIn.Text = soLan <= 0d
                    ? "Chưa in"
                    : string.Format("Đã in {0:0} lần · lần cuối {1:HH:mm dd/MM/yyyy} bởi {2}", soLan, CoreCols.GetDateTime("NgayGio", row), CoreCols.GetString("UserID", row));
                lblInfoIn.ForeColor = soLan <= 0d ? BanLeTheme.TextMuted : BanLeTheme.TextSecondary;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Shows a transfer QR for the payable total and returns true when the cashier confirms it.
        /// Missing bank details, an empty QR or any error instead asks whether to save anyway. The
        /// invoice number falls back from the typed number to ID1 to "HDBL".
        /// </summary>
        private bool XacNhanChuyenKhoanQr()
        {
            try
            {
                DataTable company = DbFuncs.GetCompanyInfo();
                DataRow row = company.Rows.Count > 0 ? company.Rows[0] : null;
                string soTK = row == null ? string.Empty : CoreCols.GetString("SoTKNH", row);
                if (string.IsNullOrEmpty(soTK) || !(CoreCols.GetInt("BankID", row, 0) > 0))
                    return LuuKhongCoQr("Chưa khai báo ngân hàng / số tài khoản nhận tiền trong Thông tin doanh nghiệp nên không tạo được mã QR.");

                string soHD = !string.IsNullOrEmpty(txtID2.Text) ? txtID2.Text : !string.IsNullOrEmpty(Entity.ID1) ? Entity.ID1 : "HDBL";
                PrineVo.BankQr.DynamicQrResult qr = PrineVo.BankQr.BankQrFactory.GetDynamicQr(soHD, totals.TongTien);
                if (string.IsNullOrEmpty(qr?.QrCode))
                    return LuuKhongCoQr("Không tạo được mã QR, xem log để biết chi tiết.");

                string moTa = "STK: " + soTK + " · " + CoreCols.GetString("ChuTaiKhoan", row) + "\nHóa đơn: " + soHD;
                using (var frm = new S04F_BanLeQr(qr.QrCode, totals.TongTien, moTa))
                {
                    return frm.ShowDialog(this) == DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return LuuKhongCoQr("Không tạo được mã QR: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when the cashier chooses Yes.
        /// </summary>
        private static bool LuuKhongCoQr(string lyDo)
        {
            return Msg.Question(lyDo + "\nĐã nhận tiền chuyển khoản và vẫn lưu hóa đơn?", "") == DialogResult.Yes;
        }

        /// <summary>
        /// Exports header and items to an A4 workbook; AcceptChanges on the copy drops deleted
        /// rows, and the warehouse name is taken from the first remaining row.
        /// </summary>
        private void ExportExcel()
        {
            if (!HasItems()) return;
            DataTable items = Entity.dtItem.Copy();
            items.AcceptChanges();
            if (items.Rows.Count == 0) return;
            DataTable info = ExportTableBuilder.WithInfo(Entity.dtInfo).WithNgayThangNam(0, true).WithAddColumn("TenKho", items.Rows[0]["TenKho"]).Build();
            var exporter = new ValvaTix.XlsxExporter("HoaDonBanLe.xlsx", 1, null, null);
            exporter.ExportCompany();
            exporter.ExportInfo(info, null);
            exporter.ExportItems(items);
            exporter.Save(ValvaTix.XlsxPageSize.A4, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout that SetupThongTinTabs and PinBottomTotalsAndPayment later
        /// reshape, so the row order in tlpThongTin and the controls in pnlRight must stay in line
        /// with those methods. pnlBinding is hidden and only holds editors for bound fields.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            pnlBinding = new Panel();
            txtID1 = new TextEditor();
            txtID2 = new TextEditor();
            txtTenKH = new TextEditor();
            txtDiaChi = new TextEditor();
            txtDienThoai = new TextEditor();
            txtGhiChu = new TextEditor();
            txtMaCNBP = new TextEditor();
            txtSoHoaDon = new TextEditor();
            txtSoSeri = new TextEditor();
            dtpNgayHT = new DateEditor();
            dtpNgayHoaDon = new DateEditor();
            cboMaKH = new SydaraComboBox();
            cboMaNVLap = new SydaraComboBox();
            cboHinhThuc = new SydaraComboBox();
            txtMaTheVip = new SydaraComboBox();
            cboThueSuat = new SydaraComboBox();
            chkKhoaSo = new AdaCheckBox();
            tlpRoot = new TableLayoutPanel();
            pnlLeft = new Panel();
            splitLeft = new SplitContainer();
            cardCart = new BanLeCard();
            g = new FlatGrid();
            pnlCartFooter = new Panel();
            flpCartActions = new FlowLayoutPanel();
            btnXoaTatCa = new IconButton();
            btnGhiChu = new IconButton();
            btnDoiDiem = new IconButton();
            btnKhuyenMai = new IconButton();
            btnGiamGia = new IconButton();
            lblTongSL = new Label();
            cardProducts = new BanLeCard();
            productPanel = new ProductTilePanel();
            flpBottom = new FlowLayoutPanel();
            btnSua = new IconButton();
            btnXoaPhieu = new IconButton();
            btnIn = new IconButton();
            btnLichSu = new IconButton();
            btnHangHoa = new IconButton();
            lblTonKho = new PrineVo.Controls.StatusLabel();
            pnlTop = new Panel();
            scanBox = new PosScanBox();
            flpTopRight = new FlowLayoutPanel();
            icoKho = new IconPictureBox();
            cboMaKho = new SydaraComboBox();
            icoNhanVien = new IconPictureBox();
            cboMaNVKD = new SydaraComboBox();
            icoNgay = new IconPictureBox();
            dtpNgayLap = new DateEditor();
            pnlRight = new Panel();
            paymentCard = new PaymentCard();
            pnlSpace2 = new Panel();
            totalsCard = new TotalsCard();
            pnlSpace1 = new Panel();
            customerCard = new CustomerVipCard();
            lblInfoIn = new Label();
            pnlStatus = new Panel();
            lblPhieu = new Label();
            lblTrangThai = new Label();
            pnlToolbar = new Panel();
            flpToolbar = new FlowLayoutPanel();
            btnNew = new IconButton();
            btnHold = new IconButton();
            btnOpenHeld = new IconButton();
            tsMore = new ToolStrip();
            btnMore = new IconDropDownButton();
            menuMore = new ContextMenuStrip(components);
            mnuMayIn = new IconMenuItem();
            mnuSuaMauIn = new IconMenuItem();
            mnuXuatExcel = new IconMenuItem();
            mnuLichSuIn = new IconMenuItem();
            mnuThietLapKhac = new IconMenuItem();
            mnuSeparator = new ToolStripSeparator();
            mnuDungV1 = new IconMenuItem();
            ctmSettingActions = new FlatSettingMenuStrip(components);
            pnlThongTin = new Panel();
            tlpThongTin = new TableLayoutPanel();
            btnThongTin = new IconButton();
            lblUser = new Label();
            numSoLuong = new SydaraNumber();
            chkGopTrungMa = new AdaCheckBox();
            btnLuuTam = new IconButton();
            pnlBinding.SuspendLayout();
            tlpRoot.SuspendLayout();
            pnlLeft.SuspendLayout();
            ((ISupportInitialize)splitLeft).BeginInit();
            splitLeft.Panel1.SuspendLayout();
            splitLeft.Panel2.SuspendLayout();
            splitLeft.SuspendLayout();
            cardCart.SuspendLayout();
            ((ISupportInitialize)g).BeginInit();
            pnlCartFooter.SuspendLayout();
            flpCartActions.SuspendLayout();
            cardProducts.SuspendLayout();
            flpBottom.SuspendLayout();
            pnlTop.SuspendLayout();
            flpTopRight.SuspendLayout();
            ((ISupportInitialize)icoKho).BeginInit();
            ((ISupportInitialize)icoNhanVien).BeginInit();
            ((ISupportInitialize)icoNgay).BeginInit();
            pnlRight.SuspendLayout();
            pnlStatus.SuspendLayout();
            pnlToolbar.SuspendLayout();
            flpToolbar.SuspendLayout();
            menuMore.SuspendLayout();
            tsMore.SuspendLayout();
            pnlThongTin.SuspendLayout();
            tlpThongTin.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBinding
            // 
            pnlBinding.Controls.Add(txtID1);
            pnlBinding.Controls.Add(txtID2);
            pnlBinding.Controls.Add(txtGhiChu);
            pnlBinding.Controls.Add(dtpNgayHT);
            pnlBinding.Controls.Add(cboHinhThuc);
            pnlBinding.Controls.Add(txtMaTheVip);
            pnlBinding.Location = new Point(0, 0);
            pnlBinding.Name = "pnlBinding";
            pnlBinding.Size = new Size(10, 10);
            pnlBinding.TabIndex = 1;
            pnlBinding.Visible = false;
            // 
            // txtID1, txtID2
            // 
            txtID1.Name = "txtID1";
            txtID2.Name = "txtID2";
            // 
            // txtTenKH
            // 
            txtTenKH.Name = "txtTenKH";
            txtTenKH.Label = "Tên khách";
            txtTenKH.aaLabelWidth = 110;
            txtTenKH.Dock = DockStyle.Fill;
            txtTenKH.Margin = new Padding(0, 2, 0, 2);
            // 
            // txtDiaChi
            // 
            txtDiaChi.Name = "txtDiaChi";
            txtDiaChi.Label = "Địa chỉ";
            txtDiaChi.aaLabelWidth = 110;
            txtDiaChi.Dock = DockStyle.Fill;
            txtDiaChi.Margin = new Padding(0, 2, 0, 2);
            // 
            // txtDienThoai
            // 
            txtDienThoai.Name = "txtDienThoai";
            txtDienThoai.Label = "Điện thoại";
            txtDienThoai.aaLabelWidth = 110;
            txtDienThoai.Dock = DockStyle.Fill;
            txtDienThoai.Margin = new Padding(0, 2, 0, 2);
            // 
            // txtGhiChu
            // 
            txtGhiChu.Name = "txtGhiChu";
            // 
            // txtMaCNBP
            // 
            txtMaCNBP.Name = "txtMaCNBP";
            txtMaCNBP.Label = "Chi nhánh/BP";
            txtMaCNBP.aaLabelWidth = 110;
            txtMaCNBP.Dock = DockStyle.Fill;
            txtMaCNBP.Margin = new Padding(0, 2, 0, 2);
            // 
            // txtSoHoaDon
            // 
            txtSoHoaDon.Name = "txtSoHoaDon";
            txtSoHoaDon.Label = "Số hóa đơn";
            txtSoHoaDon.aaLabelWidth = 110;
            txtSoHoaDon.Dock = DockStyle.Fill;
            txtSoHoaDon.Margin = new Padding(0, 2, 0, 2);
            // 
            // txtSoSeri
            // 
            txtSoSeri.Name = "txtSoSeri";
            txtSoSeri.Label = "Số seri";
            txtSoSeri.aaLabelWidth = 110;
            txtSoSeri.Dock = DockStyle.Fill;
            txtSoSeri.Margin = new Padding(0, 2, 0, 2);
            // 
            // dtpNgayHT
            // 
            dtpNgayHT.Name = "dtpNgayHT";
            // 
            // dtpNgayHoaDon
            // 
            dtpNgayHoaDon.Name = "dtpNgayHoaDon";
            dtpNgayHoaDon.Label = "Ngày hóa đơn";
            dtpNgayHoaDon.aaLabelWidth = 110;
            dtpNgayHoaDon.Dock = DockStyle.Top;
            dtpNgayHoaDon.Margin = new Padding(0, 2, 0, 2);
            // 
            // cboMaKH
            // 
            cboMaKH.Name = "cboMaKH";
            cboMaKH.aaLabel = "Khách hàng";
            cboMaKH.aaLabelWidth = 110;
            cboMaKH.Dock = DockStyle.Fill;
            cboMaKH.Margin = new Padding(0, 2, 0, 2);
            // 
            // cboMaNVLap
            // 
            cboMaNVLap.Name = "cboMaNVLap";
            cboMaNVLap.aaLabel = "NV lập phiếu";
            cboMaNVLap.aaLabelWidth = 110;
            cboMaNVLap.Dock = DockStyle.Fill;
            cboMaNVLap.Margin = new Padding(0, 2, 0, 2);
            // 
            // cboHinhThuc
            // 
            cboHinhThuc.Name = "cboHinhThuc";
            // 
            // txtMaTheVip
            // 
            txtMaTheVip.Name = "txtMaTheVip";
            txtMaTheVip.aaInsertRowNull = true;
            // 
            // cboThueSuat
            // 
            cboThueSuat.Name = "cboThueSuat";
            cboThueSuat.aaLabel = "Thuế suất";
            cboThueSuat.aaLabelWidth = 110;
            cboThueSuat.Dock = DockStyle.Fill;
            cboThueSuat.Margin = new Padding(0, 2, 0, 2);
            // 
            // chkKhoaSo
            // 
            chkKhoaSo.Name = "chkKhoaSo";
            chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            chkKhoaSo.Text = "Khóa sổ chứng từ";
            chkKhoaSo.Dock = DockStyle.Fill;
            // 
            // tlpRoot
            // 
            tlpRoot.BackColor = Color.White;
            tlpRoot.ColumnCount = 2;
            tlpRoot.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpRoot.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 440f));
            tlpRoot.Controls.Add(pnlLeft, 0, 0);
            tlpRoot.Controls.Add(pnlRight, 1, 0);
            tlpRoot.Dock = DockStyle.Fill;
            tlpRoot.Location = new Point(10, 10);
            tlpRoot.Margin = new Padding(0);
            tlpRoot.Name = "tlpRoot";
            tlpRoot.RowCount = 1;
            tlpRoot.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpRoot.Size = new Size(1380, 840);
            tlpRoot.TabIndex = 0;
            // 
            // pnlLeft
            // 
            pnlLeft.Controls.Add(splitLeft);
            pnlLeft.Controls.Add(flpBottom);
            pnlLeft.Controls.Add(pnlTop);
            pnlLeft.Dock = DockStyle.Fill;
            pnlLeft.Margin = new Padding(0, 0, 10, 0);
            pnlLeft.Name = "pnlLeft";
            pnlLeft.Size = new Size(930, 840);
            pnlLeft.TabIndex = 0;
            // 
            // splitLeft
            // 
            splitLeft.Dock = DockStyle.Fill;
            splitLeft.Location = new Point(0, 54);
            splitLeft.Name = "splitLeft";
            splitLeft.Orientation = Orientation.Horizontal;
            splitLeft.Panel1.Controls.Add(cardCart);
            splitLeft.Panel2.Controls.Add(cardProducts);
            splitLeft.Size = new Size(930, 736);
            splitLeft.SplitterDistance = 390;
            splitLeft.SplitterWidth = 10;
            splitLeft.TabIndex = 1;
            // 
            // cardCart
            // 
            cardCart.Controls.Add(g);
            cardCart.Controls.Add(pnlCartFooter);
            cardCart.Dock = DockStyle.Fill;
            cardCart.Name = "cardCart";
            cardCart.Padding = new Padding(8);
            cardCart.Size = new Size(930, 390);
            cardCart.TabIndex = 0;
            // 
            // g
            // 
            g.aaColNotNull = "MaHang,MaKho";
            g.HideFilter = true;
            g.Dock = DockStyle.Fill;
            g.ExtendLastCol = true;
            g.Font = new Font("Segoe UI", 10f);
            g.Name = "g";
            g.TabIndex = 0;
            // 
            // pnlCartFooter
            // 
            pnlCartFooter.BackColor = Color.White;
            pnlCartFooter.Controls.Add(flpCartActions);
            pnlCartFooter.Controls.Add(lblTongSL);
            pnlCartFooter.Dock = DockStyle.Bottom;
            pnlCartFooter.Name = "pnlCartFooter";
            pnlCartFooter.Padding = new Padding(6, 10, 0, 4);
            pnlCartFooter.Size = new Size(914, 54);
            pnlCartFooter.TabIndex = 1;
            // 
            // flpCartActions
            // 
            flpCartActions.Controls.Add(btnXoaTatCa);
            flpCartActions.Controls.Add(btnGhiChu);
            flpCartActions.Controls.Add(btnDoiDiem);
            flpCartActions.Controls.Add(btnKhuyenMai);
            flpCartActions.Controls.Add(btnGiamGia);
            flpCartActions.Dock = DockStyle.Fill;
            flpCartActions.FlowDirection = FlowDirection.RightToLeft;
            flpCartActions.Name = "flpCartActions";
            flpCartActions.TabIndex = 1;
            flpCartActions.WrapContents = false;
            // 
            // btnXoaTatCa
            // 
            btnXoaTatCa.IconChar = IconChar.TrashCan;
            btnXoaTatCa.Margin = new Padding(0, 0, 8, 0);
            btnXoaTatCa.Name = "btnXoaTatCa";
            btnXoaTatCa.Size = new Size(155, 38);
            btnXoaTatCa.TabStop = false;
            btnXoaTatCa.Text = "Xóa hết mã hàng";
            btnXoaTatCa.Click += btnXoaTatCa_Click;
            // 
            // btnGhiChu
            // 
            btnGhiChu.IconChar = IconChar.NoteSticky;
            btnGhiChu.Margin = new Padding(0, 0, 8, 0);
            btnGhiChu.Name = "btnGhiChu";
            btnGhiChu.Size = new Size(130, 38);
            btnGhiChu.TabStop = false;
            btnGhiChu.Text = "Ghi chú";
            btnGhiChu.Click += btnGhiChu_Click;
            // 
            // btnDoiDiem
            // 
            btnDoiDiem.IconChar = IconChar.CircleDollarToSlot;
            btnDoiDiem.Margin = new Padding(0, 0, 8, 0);
            btnDoiDiem.Name = "btnDoiDiem";
            btnDoiDiem.Size = new Size(140, 38);
            btnDoiDiem.TabStop = false;
            btnDoiDiem.Text = "Đổi điểm";
            btnDoiDiem.Click += btnDoiDiem_Click;
            // 
            // btnKhuyenMai
            // 
            btnKhuyenMai.IconChar = IconChar.Gift;
            btnKhuyenMai.Margin = new Padding(0, 0, 8, 0);
            btnKhuyenMai.Name = "btnKhuyenMai";
            btnKhuyenMai.Size = new Size(150, 38);
            btnKhuyenMai.TabStop = false;
            btnKhuyenMai.Text = "Khuyến mãi (F8)";
            btnKhuyenMai.Click += btnKhuyenMai_Click;
            // 
            // btnGiamGia
            // 
            btnGiamGia.IconChar = IconChar.Percent;
            btnGiamGia.Margin = new Padding(0, 0, 8, 0);
            btnGiamGia.Name = "btnGiamGia";
            btnGiamGia.Size = new Size(140, 38);
            btnGiamGia.TabStop = false;
            btnGiamGia.Text = "Giảm giá";
            btnGiamGia.Click += btnGiamGia_Click;
            // 
            // lblTongSL
            // 
            lblTongSL.Dock = DockStyle.Left;
            lblTongSL.ForeColor = Color.FromArgb(71, 85, 105);
            lblTongSL.Name = "lblTongSL";
            lblTongSL.Size = new Size(180, 40);
            lblTongSL.TabIndex = 0;
            lblTongSL.Text = "Tổng số lượng:  0";
            lblTongSL.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cardProducts
            // 
            cardProducts.Controls.Add(productPanel);
            cardProducts.Dock = DockStyle.Fill;
            cardProducts.Name = "cardProducts";
            cardProducts.Padding = new Padding(6);
            cardProducts.Size = new Size(930, 336);
            cardProducts.TabIndex = 0;
            // 
            // productPanel
            // 
            productPanel.Dock = DockStyle.Fill;
            productPanel.Name = "productPanel";
            productPanel.TabIndex = 0;
            // 
            // flpBottom
            // 
            flpBottom.Controls.Add(btnLuuTam);
            flpBottom.Controls.Add(btnSua);
            flpBottom.Controls.Add(btnXoaPhieu);
            flpBottom.Controls.Add(btnIn);
            flpBottom.Controls.Add(btnLichSu);
            flpBottom.Controls.Add(btnHangHoa);
            flpBottom.Controls.Add(lblTonKho);
            flpBottom.Dock = DockStyle.Bottom;
            flpBottom.Name = "flpBottom";
            flpBottom.Padding = new Padding(0, 10, 0, 0);
            flpBottom.Size = new Size(930, 50);
            flpBottom.TabIndex = 2;
            flpBottom.WrapContents = false;
            // 
            // btnSua
            // 
            btnSua.Enabled = false;
            btnSua.IconChar = IconChar.PenToSquare;
            btnSua.Margin = new Padding(0, 0, 8, 0);
            btnSua.Name = "btnSua";
            btnSua.Size = new Size(110, 38);
            btnSua.TabStop = false;
            btnSua.Text = "Sửa (F2)";
            btnSua.Click += btnSua_Click;
            // 
            // btnXoaPhieu
            // 
            btnXoaPhieu.Enabled = false;
            btnXoaPhieu.IconChar = IconChar.TrashCan;
            btnXoaPhieu.Margin = new Padding(0, 0, 8, 0);
            btnXoaPhieu.Name = "btnXoaPhieu";
            btnXoaPhieu.Size = new Size(150, 38);
            btnXoaPhieu.TabStop = false;
            btnXoaPhieu.Text = "Xóa phiếu (F5)";
            btnXoaPhieu.Click += btnXoaPhieu_Click;
            // 
            // btnIn
            // 
            btnIn.Enabled = false;
            btnIn.IconChar = IconChar.Print;
            btnIn.Margin = new Padding(0, 0, 8, 0);
            btnIn.Name = "btnIn";
            btnIn.Size = new Size(150, 38);
            btnIn.TabStop = false;
            btnIn.Text = "In hóa đơn";
            btnIn.Click += btnIn_Click;
            // 
            // btnLichSu
            // 
            btnLichSu.IconChar = IconChar.ClockRotateLeft;
            btnLichSu.Margin = new Padding(0, 0, 8, 0);
            btnLichSu.Name = "btnLichSu";
            btnLichSu.Size = new Size(160, 38);
            btnLichSu.TabStop = false;
            btnLichSu.Text = "Xem lịch sử";
            btnLichSu.Click += btnLichSu_Click;
            // 
            // btnHangHoa
            // 
            btnHangHoa.IconChar = IconChar.TableCellsLarge;
            btnHangHoa.Margin = new Padding(0, 0, 8, 0);
            btnHangHoa.Name = "btnHangHoa";
            btnHangHoa.Size = new Size(170, 38);
            btnHangHoa.TabStop = false;
            btnHangHoa.Text = "Hiện hàng hóa (F7)";
            btnHangHoa.Click += btnHangHoa_Click;
            // 
            // lblTonKho
            // 
            lblTonKho.AutoSize = false;
            lblTonKho.Name = "lblTonKho";
            lblTonKho.Size = new Size(260, 38);
            lblTonKho.TabIndex = 4;
            lblTonKho.Visible = false;
            // 
            // pnlTop
            // 
            pnlTop.Controls.Add(scanBox);
            pnlTop.Controls.Add(flpTopRight);
            pnlTop.Dock = DockStyle.Top;
            pnlTop.Name = "pnlTop";
            pnlTop.Padding = new Padding(0, 0, 0, 10);
            pnlTop.Size = new Size(930, 54);
            pnlTop.TabIndex = 0;
            // 
            // scanBox
            // 
            scanBox.Dock = DockStyle.Fill;
            scanBox.Name = "scanBox";
            scanBox.TabIndex = 0;
            // 
            // flpTopRight
            // 
            flpTopRight.AutoSize = true;
            flpTopRight.Controls.Add(numSoLuong);
            flpTopRight.Controls.Add(chkGopTrungMa);
            flpTopRight.Controls.Add(icoKho);
            flpTopRight.Controls.Add(cboMaKho);
            flpTopRight.Controls.Add(icoNhanVien);
            flpTopRight.Controls.Add(cboMaNVKD);
            flpTopRight.Controls.Add(icoNgay);
            flpTopRight.Controls.Add(dtpNgayLap);
            flpTopRight.Dock = DockStyle.Right;
            flpTopRight.Name = "flpTopRight";
            flpTopRight.Padding = new Padding(10, 6, 0, 0);
            flpTopRight.TabIndex = 1;
            flpTopRight.WrapContents = false;
            // 
            // icoKho
            // 
            icoKho.IconChar = IconChar.Warehouse;
            icoKho.IconColor = Color.FromArgb(71, 85, 105);
            icoKho.IconSize = 18;
            icoKho.Margin = new Padding(6, 4, 2, 0);
            icoKho.Name = "icoKho";
            icoKho.Size = new Size(22, 30);
            icoKho.TabStop = false;
            // 
            // cboMaKho
            // 
            cboMaKho.HideLabel = true;
            cboMaKho.Name = "cboMaKho";
            cboMaKho.Size = new Size(200, 30);
            cboMaKho.TabIndex = 1;
            cboMaKho.aaItemChanged += cboMaKho_aaItemChanged;
            // 
            // icoNhanVien
            // 
            icoNhanVien.IconChar = IconChar.User;
            icoNhanVien.IconColor = Color.FromArgb(71, 85, 105);
            icoNhanVien.IconSize = 18;
            icoNhanVien.Margin = new Padding(6, 4, 2, 0);
            icoNhanVien.Name = "icoNhanVien";
            icoNhanVien.Size = new Size(22, 30);
            icoNhanVien.TabStop = false;
            // 
            // cboMaNVKD
            // 
            cboMaNVKD.HideLabel = true;
            cboMaNVKD.Name = "cboMaNVKD";
            cboMaNVKD.Size = new Size(230, 30);
            cboMaNVKD.TabIndex = 3;
            // 
            // icoNgay
            // 
            icoNgay.IconChar = IconChar.CalendarDays;
            icoNgay.IconColor = Color.FromArgb(71, 85, 105);
            icoNgay.IconSize = 18;
            icoNgay.Margin = new Padding(6, 4, 2, 0);
            icoNgay.Name = "icoNgay";
            icoNgay.Size = new Size(22, 30);
            icoNgay.TabStop = false;
            // 
            // dtpNgayLap
            // 
            dtpNgayLap.aaLabelWidth = 0;
            dtpNgayLap.Name = "dtpNgayLap";
            dtpNgayLap.Size = new Size(150, 30);
            dtpNgayLap.TabIndex = 5;
            // 
            // pnlRight
            // 
            pnlRight.AutoScroll = true;
            pnlRight.Controls.Add(paymentCard);
            pnlRight.Controls.Add(pnlSpace2);
            pnlRight.Controls.Add(totalsCard);
            pnlRight.Controls.Add(pnlSpace1);
            pnlRight.Controls.Add(pnlThongTin);
            pnlRight.Controls.Add(customerCard);
            pnlRight.Controls.Add(lblInfoIn);
            pnlRight.Controls.Add(pnlStatus);
            pnlRight.Controls.Add(pnlToolbar);
            pnlRight.Dock = DockStyle.Fill;
            pnlRight.Margin = new Padding(0);
            pnlRight.Name = "pnlRight";
            pnlRight.Size = new Size(440, 840);
            pnlRight.TabIndex = 1;
            // 
            // paymentCard
            // 
            paymentCard.Dock = DockStyle.Top;
            paymentCard.Name = "paymentCard";
            paymentCard.TabIndex = 7;
            // 
            // pnlSpace2
            // 
            pnlSpace2.Dock = DockStyle.Top;
            pnlSpace2.Name = "pnlSpace2";
            pnlSpace2.Size = new Size(440, 10);
            pnlSpace2.TabIndex = 6;
            // 
            // totalsCard
            // 
            totalsCard.Dock = DockStyle.Top;
            totalsCard.Name = "totalsCard";
            totalsCard.TabIndex = 5;
            // 
            // pnlSpace1
            // 
            pnlSpace1.Dock = DockStyle.Top;
            pnlSpace1.Name = "pnlSpace1";
            pnlSpace1.Size = new Size(440, 10);
            pnlSpace1.TabIndex = 4;
            // 
            // customerCard
            // 
            customerCard.Dock = DockStyle.Top;
            customerCard.Name = "customerCard";
            customerCard.TabIndex = 3;
            // 
            // lblInfoIn
            // 
            lblInfoIn.Cursor = Cursors.Hand;
            lblInfoIn.Dock = DockStyle.Top;
            lblInfoIn.Font = new Font("Segoe UI", 8.5f);
            lblInfoIn.ForeColor = Color.FromArgb(71, 85, 105);
            lblInfoIn.Name = "lblInfoIn";
            lblInfoIn.Size = new Size(440, 20);
            lblInfoIn.TabIndex = 2;
            lblInfoIn.TextAlign = ContentAlignment.MiddleLeft;
            lblInfoIn.Click += lblInfoIn_Click;
            // 
            // pnlStatus
            // 
            pnlStatus.Controls.Add(lblPhieu);
            pnlStatus.Controls.Add(lblTrangThai);
            pnlStatus.Dock = DockStyle.Top;
            pnlStatus.Name = "pnlStatus";
            pnlStatus.Size = new Size(440, 30);
            pnlStatus.TabIndex = 1;
            // 
            // lblPhieu
            // 
            lblPhieu.Dock = DockStyle.Fill;
            lblPhieu.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            lblPhieu.ForeColor = Color.FromArgb(71, 85, 105);
            lblPhieu.Name = "lblPhieu";
            lblPhieu.TabIndex = 0;
            lblPhieu.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblTrangThai
            // 
            lblTrangThai.Dock = DockStyle.Right;
            lblTrangThai.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            lblTrangThai.Name = "lblTrangThai";
            lblTrangThai.Size = new Size(200, 30);
            lblTrangThai.TabIndex = 1;
            lblTrangThai.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pnlToolbar
            // 
            pnlToolbar.Controls.Add(flpToolbar);
            pnlToolbar.Dock = DockStyle.Top;
            pnlToolbar.Name = "pnlToolbar";
            pnlToolbar.Padding = new Padding(0, 0, 0, 10);
            pnlToolbar.Size = new Size(440, 54);
            pnlToolbar.TabIndex = 0;
            // 
            // flpToolbar
            // 
            flpToolbar.Controls.Add(btnNew);
            flpToolbar.Controls.Add(btnHold);
            flpToolbar.Controls.Add(btnOpenHeld);
            flpToolbar.Controls.Add(tsMore);
            flpToolbar.Dock = DockStyle.Fill;
            flpToolbar.Name = "flpToolbar";
            flpToolbar.TabIndex = 0;
            flpToolbar.WrapContents = false;
            // 
            // btnNew
            // 
            btnNew.IconChar = IconChar.FileCirclePlus;
            btnNew.Margin = new Padding(0, 0, 8, 0);
            btnNew.Name = "btnNew";
            btnNew.Size = new Size(128, 38);
            btnNew.TabStop = false;
            btnNew.Text = "Đơn mới (F3)";
            btnNew.Click += btnNew_Click;
            // 
            // btnHold
            // 
            btnHold.IconChar = IconChar.Pause;
            btnHold.Margin = new Padding(0, 0, 8, 0);
            btnHold.Name = "btnHold";
            btnHold.Size = new Size(124, 38);
            btnHold.TabStop = false;
            btnHold.Text = "Giữ đơn";
            btnHold.Click += btnHold_Click;
            // 
            // btnOpenHeld
            // 
            btnOpenHeld.IconChar = IconChar.FolderOpen;
            btnOpenHeld.Margin = new Padding(0, 0, 8, 0);
            btnOpenHeld.Name = "btnOpenHeld";
            btnOpenHeld.Size = new Size(96, 38);
            btnOpenHeld.TabStop = false;
            btnOpenHeld.Text = "Mở đơn";
            btnOpenHeld.Click += btnOpenHeld_Click;
            // 
            // btnMore
            // 
            btnMore.AutoSize = false;
            btnMore.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMore.DropDown = menuMore;
            btnMore.DropDownDirection = ToolStripDropDownDirection.BelowLeft;
            btnMore.IconChar = IconChar.EllipsisVertical;
            btnMore.IconFont = IconFont.Auto;
            btnMore.IconSize = 20;
            btnMore.Name = "btnMore";
            btnMore.ShowDropDownArrow = false;
            btnMore.Size = new Size(40, 36);
            btnMore.ToolTipText = "Thêm";
            // 
            // tsMore
            // 
            tsMore.AutoSize = false;
            tsMore.BackColor = Color.White;
            tsMore.CanOverflow = false;
            tsMore.Dock = DockStyle.None;
            tsMore.GripStyle = ToolStripGripStyle.Hidden;
            tsMore.Items.AddRange(new ToolStripItem[] { btnMore });
            tsMore.Margin = new Padding(0);
            tsMore.Name = "tsMore";
            tsMore.Padding = new Padding(0);
            tsMore.Size = new Size(42, 38);
            tsMore.TabStop = false;
            // 
            // menuMore
            // 
            menuMore.Items.AddRange(new ToolStripItem[] { mnuMayIn, mnuSuaMauIn, mnuXuatExcel, mnuLichSuIn, mnuThietLapKhac, mnuSeparator, mnuDungV1 });
            menuMore.Name = "menuMore";
            // 
            // mnuMayIn
            // 
            mnuMayIn.IconChar = IconChar.Print;
            mnuMayIn.IconSize = 16;
            mnuMayIn.Name = "mnuMayIn";
            mnuMayIn.Text = "Thiết lập máy in...";
            mnuMayIn.Click += mnuMayIn_Click;
            // 
            // mnuSuaMauIn
            // 
            mnuSuaMauIn.IconChar = IconChar.PenRuler;
            mnuSuaMauIn.IconSize = 16;
            mnuSuaMauIn.Name = "mnuSuaMauIn";
            mnuSuaMauIn.Text = "Sửa mẫu in";
            mnuSuaMauIn.Click += mnuSuaMauIn_Click;
            // 
            // mnuXuatExcel
            // 
            mnuXuatExcel.IconChar = IconChar.FileExcel;
            mnuXuatExcel.IconSize = 16;
            mnuXuatExcel.Name = "mnuXuatExcel";
            mnuXuatExcel.Text = "Xuất Excel";
            mnuXuatExcel.Click += mnuXuatExcel_Click;
            // 
            // mnuLichSuIn
            // 
            mnuLichSuIn.IconChar = IconChar.ClockRotateLeft;
            mnuLichSuIn.IconSize = 16;
            mnuLichSuIn.Name = "mnuLichSuIn";
            mnuLichSuIn.Text = "Lịch sử in / xuất";
            mnuLichSuIn.Click += mnuLichSuIn_Click;
            // 
            // mnuSeparator
            // 
            mnuSeparator.Name = "mnuSeparator";
            // 
            // mnuDungV1
            // 
            mnuDungV1.IconChar = IconChar.None;
            mnuDungV1.Name = "mnuDungV1";
            mnuDungV1.Text = "Dùng màn hình bán lẻ cũ";
            mnuDungV1.Click += mnuDungV1_Click;
            // 
            // mnuThietLapKhac
            // 
            mnuThietLapKhac.IconChar = IconChar.Gear;
            mnuThietLapKhac.IconSize = 16;
            mnuThietLapKhac.Name = "mnuThietLapKhac";
            mnuThietLapKhac.Text = "Thiết lập lưới, mẫu in, lịch sử...";
            mnuThietLapKhac.Click += mnuThietLapKhac_Click;
            // 
            // ctmSettingActions
            // 
            ctmSettingActions.HasTlsGenExcel = false;
            ctmSettingActions.Name = "ctmSettingActions";
            // 
            // numSoLuong
            // 
            numSoLuong.aaLabelWidth = 28;
            numSoLuong.aaTextAlign = HorizontalAlignment.Right;
            numSoLuong.Label = "SL";
            numSoLuong.Margin = new Padding(0, 3, 8, 0);
            numSoLuong.Name = "numSoLuong";
            numSoLuong.Size = new Size(96, 30);
            numSoLuong.TabIndex = 0;
            numSoLuong.Visible = false;
            // 
            // chkGopTrungMa
            // 
            chkGopTrungMa.Checked = true;
            chkGopTrungMa.CheckState = CheckState.Checked;
            chkGopTrungMa.Margin = new Padding(0, 4, 6, 0);
            chkGopTrungMa.Name = "chkGopTrungMa";
            chkGopTrungMa.Size = new Size(116, 30);
            chkGopTrungMa.TabStop = false;
            chkGopTrungMa.Text = "Gộp trùng mã";
            // 
            // btnLuuTam
            // 
            btnLuuTam.IconChar = IconChar.FloppyDisk;
            btnLuuTam.Margin = new Padding(0, 0, 8, 0);
            btnLuuTam.Name = "btnLuuTam";
            btnLuuTam.Size = new Size(150, 38);
            btnLuuTam.TabStop = false;
            btnLuuTam.Text = "Lưu tạm (F9)";
            btnLuuTam.Click += btnLuuTam_Click;
            // 
            // pnlThongTin
            // 
            pnlThongTin.AutoSize = true;
            pnlThongTin.BackColor = Color.White;
            pnlThongTin.Controls.Add(tlpThongTin);
            pnlThongTin.Controls.Add(btnThongTin);
            pnlThongTin.Dock = DockStyle.Top;
            pnlThongTin.Name = "pnlThongTin";
            pnlThongTin.Padding = new Padding(10, 4, 10, 6);
            pnlThongTin.TabIndex = 4;
            // 
            // btnThongTin
            // 
            btnThongTin.Dock = DockStyle.Top;
            btnThongTin.FlatAppearance.BorderSize = 0;
            btnThongTin.FlatStyle = FlatStyle.Flat;
            btnThongTin.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            btnThongTin.IconChar = IconChar.ChevronRight;
            btnThongTin.IconSize = 14;
            btnThongTin.ImageAlign = ContentAlignment.MiddleRight;
            btnThongTin.Name = "btnThongTin";
            btnThongTin.Size = new Size(420, 34);
            btnThongTin.TabStop = false;
            btnThongTin.Text = "Thông tin khách hàng && hóa đơn";
            btnThongTin.TextAlign = ContentAlignment.MiddleLeft;
            btnThongTin.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnThongTin.Click += btnThongTin_Click;
            // 
            // tlpThongTin
            // 
            tlpThongTin.AutoSize = true;
            tlpThongTin.ColumnCount = 1;
            tlpThongTin.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpThongTin.Controls.Add(cboMaKH, 0, 0);
            tlpThongTin.Controls.Add(txtTenKH, 0, 1);
            tlpThongTin.Controls.Add(txtDienThoai, 0, 2);
            tlpThongTin.Controls.Add(txtDiaChi, 0, 3);
            tlpThongTin.Controls.Add(cboThueSuat, 0, 4);
            tlpThongTin.Controls.Add(txtSoHoaDon, 0, 5);
            tlpThongTin.Controls.Add(txtSoSeri, 0, 6);
            tlpThongTin.Controls.Add(dtpNgayHoaDon, 0, 7);
            tlpThongTin.Controls.Add(cboMaNVLap, 0, 8);
            tlpThongTin.Controls.Add(txtMaCNBP, 0, 9);
            tlpThongTin.Controls.Add(chkKhoaSo, 0, 10);
            tlpThongTin.Controls.Add(lblUser, 0, 11);
            tlpThongTin.Dock = DockStyle.Top;
            tlpThongTin.Name = "tlpThongTin";
            tlpThongTin.RowCount = 12;
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tlpThongTin.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
            tlpThongTin.TabIndex = 1;
            tlpThongTin.Visible = false;
            // 
            // lblUser
            // 
            lblUser.Dock = DockStyle.Fill;
            lblUser.Font = new Font("Segoe UI", 8.5f);
            lblUser.ForeColor = Color.FromArgb(71, 85, 105);
            lblUser.Name = "lblUser";
            lblUser.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // S04F_HoaDonBanLeV2
            // 
            AutoScaleDimensions = new SizeF(7f, 17f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(1400, 860);
            Controls.Add(tlpRoot);
            Controls.Add(pnlBinding);
            ContextMenuStrip = ctmSettingActions;
            Font = new Font("Segoe UI", 9.75f);
            KeyPreview = true;
            Name = "S04F_HoaDonBanLe";
            Padding = new Padding(10);
            Text = "Màn hình Bán lẻ";
            FormClosing += S04F_HoaDonBanLeV2_FormClosing;
            Load += S04F_HoaDonBanLeV2_Load;
            KeyDown += S04F_HoaDonBanLeV2_KeyDown;
            pnlBinding.ResumeLayout(false);
            tlpRoot.ResumeLayout(false);
            pnlLeft.ResumeLayout(false);
            pnlLeft.PerformLayout();
            splitLeft.Panel1.ResumeLayout(false);
            splitLeft.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitLeft).EndInit();
            splitLeft.ResumeLayout(false);
            cardCart.ResumeLayout(false);
            ((ISupportInitialize)g).EndInit();
            pnlCartFooter.ResumeLayout(false);
            flpCartActions.ResumeLayout(false);
            cardProducts.ResumeLayout(false);
            flpBottom.ResumeLayout(false);
            pnlTop.ResumeLayout(false);
            pnlTop.PerformLayout();
            flpTopRight.ResumeLayout(false);
            ((ISupportInitialize)icoKho).EndInit();
            ((ISupportInitialize)icoNhanVien).EndInit();
            ((ISupportInitialize)icoNgay).EndInit();
            pnlRight.ResumeLayout(false);
            pnlStatus.ResumeLayout(false);
            pnlToolbar.ResumeLayout(false);
            flpToolbar.ResumeLayout(false);
            menuMore.ResumeLayout(false);
            tsMore.ResumeLayout(false);
            tsMore.PerformLayout();
            tlpThongTin.ResumeLayout(false);
            pnlThongTin.ResumeLayout(false);
            pnlThongTin.PerformLayout();
            ResumeLayout(false);
        }
    }
}
