using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo.FormExtensions;
using PrineVo.Menus;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using MetroFramework.Forms;

namespace PrineVo.Forms
{
    public class SydaraFormChungTu : MetroForm, IFormEdit, IMenuName
    {
       #region Phần xử lý gốc Form

        public Action<BKEditSavedAction> ReloadBangKeAction;
        /// <summary>Set by the parent list form to move between its records; cleared on dispose.</summary>
        public Func<BangKeNavContext, BangKeNavContext> BangKeNavAction;

        // Deferred load flags
        private bool pendingPostShownSetup = false;
        private bool pendingInitialDataLoad = false;
        private bool? hasDynamicPanels = null;

        // Base Infrastructure Controls
        protected Panel pnlBottom;
        public MetroTabControl tabFormInfo;
        public MetroTabPage tabPageInfo;
        public MetroTabPage tabPageMore;
        public ToolTip ToolTip1;
        public ContextMenuStrip ctmMenuMore;
        public FontAwesome.Sharp.IconMenuItem tlsSaveAs;
        private FontAwesome.Sharp.IconButton btnDeleteRow;
        private FontAwesome.Sharp.IconMenuItem tlsAttachment;
        public Label lbllinebottom;
        private Label lblLoading;
        private FontAwesome.Sharp.IconButton btnMoRong;
        protected FontAwesome.Sharp.IconButton btnSearch;
        public AdaGrid g;
        private FontAwesome.Sharp.SecondaryButton btnESC;
        private FontAwesome.Sharp.NormalButton btnRefresh;
        private FontAwesome.Sharp.NormalButton btnF9;
        private FontAwesome.Sharp.NormalButton btnF4;
        private FontAwesome.Sharp.NormalButton btnF3;
        private FontAwesome.Sharp.NormalButton btnF2;
        private FontAwesome.Sharp.NormalButton btnF5;
        private FontAwesome.Sharp.NormalButton btnF8;
        private FontAwesome.Sharp.NormalButton btnF7;
        private PrineVo.Controls.CustomFlowLayoutPanel pnlBtnMore;
        protected FlatSettingMenuStrip ctmFrmTemplate;
        public PrineVo.Controls.CustomFlowLayoutPanel pnTop;
        public PrineVo.Controls.CustomFlowLayoutPanel pnMore;

        // Dynamic Layout Containers
        public PrineVo.Controls.CustomFlowLayoutPanel flpBottomLeft;
        public PrineVo.Controls.CustomFlowLayoutPanel flpBottomRight;
        public PrineVo.Controls.CustomFlowLayoutPanel flpTopLeft;
        public PrineVo.Controls.CustomFlowLayoutPanel flpTopRight;
        protected Label lblLineHeader;
        private FontAwesome.Sharp.NormalButton btnPrevRow;
        private FontAwesome.Sharp.NormalButton btnNextRow;

        /// <summary>
        /// Logs an error together with the form name.
        /// </summary>
        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }
        #endregion

        // ==========================================
        // Constructor & Core Form Setup
        // ==========================================
        public FormEntity Entity { get { return entity; } }
        protected Counter Counter
        {
            get
            {
                return Entity.Counter;
            }
            set
            {
                Entity.Counter = value;
            }
        }

        protected DataTable dtInfo
        {
            get
            {
                return Entity.dtInfo;
            }
            set
            {
                Entity.dtInfo = value;
            }
        }
        protected DataTable dtItem
        {
            get
            {
                return Entity.dtItem;
            }
            set
            {
                Entity.dtItem = value;
            }
        }
        protected readonly NLog.Logger log = NLog.LogManager.GetLogger("FormCT");
        protected FormChungTuEntity entity = new FormChungTuEntity();
        private Dictionary<string, Button> dicPnlMoreButtons = new Dictionary<string, Button>();
        // Resize layout anchoring coordinates
        private int originalPnTopLeft = -1;
        private int originalPnTopWidth = -1;
        private int pnTopRightMargin = -1;
        protected HashSet<string> SubtotalCols = new HashSet<string> { "SoLuong", "ThanhTien", "SoLuongCW", "DoDai", "DoRong", "TienHang" };
        private List<IFChungTuMenuMorePlugin> plugins = new List<IFChungTuMenuMorePlugin>();

        private BangKeNavContext navContext = null;
        private IContainer components = null;

        protected bool BtnF4Enabled { get { return btnF4.Enabled; } }
        public string MenuName { get; set; }

        protected bool HasDynamicPanels
        {
            get
            {
                if (!hasDynamicPanels.HasValue)
                {
                    var panels = GetPanels();
                    hasDynamicPanels = panels != null && panels.Count > 0;
                }

                return hasDynamicPanels.Value;
            }
        }
        /// <summary>
        /// Current form state mode. Mirrors entity.Mode.
        /// </summary>
        protected Status_Form Mode
        {
            get { return Entity.Mode; }
            set
            {
                Entity.Mode = value;
            }
        }

        protected virtual void OnDispose()
        {
            try
            {
                plugins.Clear();
                // Break the Counter/drInfo/dtInfo/dtItem graph.
                entity = null;
                if (dicPnlMoreButtons != null)
                {
                    dicPnlMoreButtons.Clear();
                    dicPnlMoreButtons = null;
                }
                // Release the parent list callbacks.
                ReloadBangKeAction = null;
                BangKeNavAction = null;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        public virtual bool IsCopy
        {
            get
            {
                return Entity.IsCopy;
            }
            set
            {
                Entity.IsCopy = value;
            }
        }
        public bool IsNewForm
        {             
            get
            {
                return Entity.IsNewMode;
            }
        }
        public string lg
        {
            get
            {
                return CurrentUser.Language;
            }
        }
        public string strID1
        {
            get
            {
                return Entity.ID1;
            }
            set
            {
                Entity.ID1 = value;
            }
        }

        // ==========================================
        // UI & Form Pipeline Handlers
        // ==========================================

        public SydaraFormChungTu()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            ctmFrmTemplate.HasTlsGenExcel = false;
            ctmFrmTemplate.Form = this;
            ctmFrmTemplate.g = g;

            // Register an event handler to react to form resize events
            this.Resize += SydaraFormChungTu_Resize;
            // Hook up events for style refreshes during show and tab selections
            this.Shown += SydaraFormChungTu_Shown;
            this.tabFormInfo.SelectedIndexChanged += TabFormInfo_SelectedIndexChanged;

            // Set the delete row handler on the grid
            g.DeleteRowAction = () => btnDeleteRow_Click(null, null);

            log.Info($"Form start load {DateTime.Now}");

        }

        /// <summary>
        /// Triggered when the form is shown, applies layout styles conditionally.
        /// </summary>
        private void SydaraFormChungTu_Shown(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            ApplyControls();

            if (pendingPostShownSetup)
            {
                pendingPostShownSetup = false;
                Stopwatch watch = Stopwatch.StartNew();
                try
                {
                    Setupform();
                }
                finally
                {
                    watch.Stop();
                    log.Info($"Form setup complete in {watch.Elapsed}");
                }
            }

            // Chuyển load dữ liệu khỏi event Shown để vẽ form trước, dữ liệu hiện ra sau.
            if (!pendingInitialDataLoad)
                return;

            pendingInitialDataLoad = false;
            BeginInvoke(new MethodInvoker(RunInitialDataLoad));
        }

        private void TabFormInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            ApplyControls();

        }
        private void SydaraFormChungTu_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            PrineVo.Controls.FlatGlobalLayout.ApplyThemeColorToControl(this);

            SuspendLayout();       // Ngăn Flicker
            flpTopLeft.SuspendLayout();
            flpTopRight.SuspendLayout();
            flpBottomLeft.SuspendLayout();
            flpBottomRight.SuspendLayout();

            btnPrevRow.Visible = true;
            btnNextRow.Visible = true;

            try
            {
                // QUAN TRỌNG: Tất cả UI Init phải diễn ra trong này
                ctmFrmTemplate.MenuName = MenuName;
                RegisterToolbarButtons();
                OnFormLoad();
            }
            finally
            {
                // Mở Layout luôn dù có lỗi hay không
                flpBottomRight.ResumeLayout(true);
                flpBottomLeft.ResumeLayout(true);
                flpTopRight.ResumeLayout(true);
                flpTopLeft.ResumeLayout(true);
                this.ResumeLayout(true);
            }

            ctmFrmTemplate.OnAudit = () =>
            {
                ShowHistory();
            };

            log.Info($"Form end load {DateTime.Now}");

        }

        /// <summary>
        /// Sau khi Shown: đăng ký processor rồi bắn state initial.
        /// </summary>
        private void RunInitialDataLoad()
        {
            if (IsDisposed || Disposing)
                return;

            Entity.Processor?.Register(this, MenuName);

            Entity.DispatchDataLoading(new DataLoadingAction
            {
                State = IsNewForm ? FormEntityState.NewLoading : FormEntityState.EditLoading,
            });

            Entity?.Processor?.ApplyPermission(this, MenuName);
        }
        private void SydaraFormChungTu_Resize(object sender, EventArgs e)
        {
            // Record initial anchor spacing constraints on first load
            if (originalPnTopLeft == -1 && pnTop != null)
            {
                originalPnTopLeft = pnTop.Left;
                originalPnTopWidth = pnTop.Width;
                pnTopRightMargin = this.Width - (pnTop.Left + pnTop.Width);
            }

            // Adjust panel top positions based on responsive resizing
            if (originalPnTopLeft != -1 && pnTop != null)
            {
                int minWidthLeft = 180;
                int availableWidth = this.Width - pnTopRightMargin;

                int finalTopLeft = Math.Max(minWidthLeft, availableWidth - originalPnTopWidth);
                int finalTopWidth = availableWidth - finalTopLeft;

                if (finalTopWidth > 0)
                {
                    pnTop.Left = finalTopLeft;
                    pnTop.Width = finalTopWidth;
                }
            }

            this.lblLineHeader.Width = this.Width + 100 - 0;

            this.lblLineHeader.Visible = true;
            this.lblLineHeader.BringToFront();

            // Align toolbar button container relative to tabs container
            pnlBtnMore.Location = new Point(pnlBtnMore.Location.X, tabFormInfo.Location.Y);

            // Align scroll container relative to toolbar buttons container
            pnMore.Location = new Point(pnMore.Location.X, pnlBtnMore.Location.Y - 2);

            // Adjust Z-Order based on whether dynamic side panels exist
            if (HasDynamicPanels)
            {
                this.flpTopLeft.BringToFront();
                this.flpTopRight.BringToFront();
            }
            else
            {
                this.flpTopLeft.SendToBack();
                this.flpTopRight.SendToBack();
            }

            // Maintain stacking precedence
            pnMore.BringToFront();
            pnlBtnMore.BringToFront();
            pnTop.BringToFront();
            lblLineHeader.BringToFront();
        }
        protected virtual void ApplyControls()
        {
            if (DesignMode)
                return;

            if (!HasDynamicPanels)
            {
                flpTopLeft.Visible = false;
                flpTopRight.Visible = false;
                flpBottomLeft.Visible = false;
                flpBottomRight.Visible = false;

                flpTopLeft.SendToBack();
                flpTopRight.SendToBack();
                flpBottomLeft.SendToBack();
                flpBottomRight.SendToBack();

                return;
            }

            flpTopLeft.Visible = true;
            flpTopRight.Visible = true;
            flpBottomLeft.Visible = true;
            flpBottomRight.Visible = true;

            flpTopLeft.BringToFront();
            flpTopRight.BringToFront();
            flpBottomLeft.BringToFront();
            flpBottomRight.BringToFront();

            // Bắt TabControl tính layout lại dưới tất cả các Container con và Button
            tabPageMore?.PerformLayout();
            tabPageMore?.Invalidate(true);
        }
        /// <summary>
        /// Control visibility of quick action buttons.
        /// </summary>
        protected void QuickButtonVisible(string name, bool visible)
        {
            try
            {
                Button btn;
                dicPnlMoreButtons.TryGetValue(name, out btn);
                btn.Visible = visible;
                btn.Enabled = visible;
            }
            catch
            {
                // silently ignore missing button entries
            }
        }
        /// <summary>
        /// Control enableness of quick action buttons.
        /// </summary>
        protected void QuickButtonEnabled(string name, bool enabled)
        {
            try
            {
                Button btn;
                dicPnlMoreButtons.TryGetValue(name, out btn);
                if (btn == null)
                    return;

                btn.Enabled = enabled;
            }
            catch
            {
                // silently ignore missing button entries
            }
        }
        /// <summary>
        /// Returns the tab page that should be active when the form opens.
        /// Subclasses may override this to select another default tab.
        /// </summary>
        protected virtual MetroTabPage DefaultActiveTab() => tabPageInfo;
        /// <summary>
        /// Setup form controls based on FormMode
        /// </summary>
        private void OnFormLoad()
        {
            SuspendLayout();
            try
            {
                if (DesignMode)
                {
                    return;
                }

                if (ThamSoHeThong.SuDungNhieuMay)
                {
                    int version = TalriRo.Fields.ToInt(Db.QueryScalar("SELECT count(DISTINCT Version) as total FROM dbo.sys_Client"), 0);
                    if (version > 1)
                    {
                        Views.Msg.Warning("Bạn vui lòng nâng cấp phiên bản mới nhất cho các máy tính còn lại", null);
                        Close();
                        return;
                    }
                }
                if (!ModuleRegistry.CanAccessForm(Name))
                {
                    Views.Msg.AccessDenied();
                    Close();
                    return;
                }

                Entity.SetView(this, g);
                // Inject save action into entity (data layer owns the SQL logic)
                Entity.SaveAction = Save;
                Entity.Init();
                Entity.Subscribe(OnFormState);
                g.AfterCopyRows += (ss, ee) => TinhTongTien();
                g.AfterCopyDataExcel += (ss, ee) => AfterPasteDataExcel();
                // Select the default tab before the grid setup begins.
                tabFormInfo.SelectedTab = DefaultActiveTab();

                pnlBottom.Location = new Point(pnlBottom.Location.X, this.Height - pnlBottom.Height);
                g.SelectionMode = SelectionModeEnum.CellRange;
                if (!string.IsNullOrEmpty(strID1) && !IsNewForm)
                {
                    this.Text = $"{strID1} - {I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName, "")}";
                }

                this.LoadPlugins();

                g.Options.GridName = Name + "." + g.Name;

                // Initial formatting and subtotal totaling
                var subTotalOns = SubTotalOns;
                if (subTotalOns != null && subTotalOns.Count > 0)
                {
                    SubtotalCols = subTotalOns;
                }

                g.WithSubTotals(SubtotalCols);

                var lstPanel = GetPanels();

                if (lstPanel.Count > 0)
                {
                    var f = new FieldRenderContext(FieldCategory.topLeft, this);
                    Dictionary<FieldCategory, Control> dic = new Dictionary<FieldCategory, Control>();
                    if (lstPanel.Contains(FieldCategory.topLeft))
                    {
                        dic[FieldCategory.topLeft] = flpTopLeft;
                    }
                    if (lstPanel.Contains(FieldCategory.topRight))
                    {
                        dic[FieldCategory.topRight] = flpTopRight;
                    }
                    if (lstPanel.Contains(FieldCategory.bottomLeft))
                    {
                        dic[FieldCategory.bottomLeft] = flpBottomLeft;
                    }
                    if (lstPanel.Contains(FieldCategory.bottomRight))
                    {
                        dic[FieldCategory.bottomRight] = flpBottomRight;
                    }
                    Entity.Processor?.Render(this, f, MenuName, dic);
                }

                // Setupform and the initial data load run after the form is shown.
                pendingPostShownSetup = true;
                pendingInitialDataLoad = true;
            }
            finally
            {
                ResumeLayout(true);
            }
        }
        protected virtual HashSet<string> SubTotalOns
        {
            get
            {
                return new HashSet<string>();
            }
        }

        private void LoadPlugins()
        {
            try
            {
                this.SuspendLayout();
                ctmMenuMore.SuspendLayout();

                plugins = ViewProvider.Instance?.Plugin.LoadChungTuPlugins();

                foreach (IFChungTuMenuMorePlugin plugin in plugins)
                {
                    try
                    {
                        FontAwesome.Sharp.IconMenuItem tls = new FontAwesome.Sharp.IconMenuItem();
                        tls.IconSize = 24;
                        tls.Name = "tlsMenuMore_" + StringUtils.RemoveVietnamese(plugin.ButtonText);
                        tls.Size = new System.Drawing.Size(189, 38);
                        tls.Text = plugin.ButtonText;
                        tls.Click += (s, e) =>
                        {
                            plugin.OnChungTuEvent(FormChungTuArgs.New(this, g));
                        };
                        ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tls });
                    }
                    catch (Exception ex)
                    {
                        log.Error("Add plugin {0}", ex.Message, ex);
                    }
                }
            }
            finally
            {
                ctmMenuMore.ResumeLayout();
                this.ResumeLayout();
            }
        }
        private void OnFormState(FormEntityAction state)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                // Wrap dynamic control injection with layout suspension
                // to block cascading repaints and flickering.
                flpTopLeft.SuspendLayout();   // giảm flicker
                flpTopRight.SuspendLayout();
                flpBottomLeft.SuspendLayout();
                flpBottomRight.SuspendLayout();
                try
                {

                    switch (state.State)
                    {
                        case FormEntityState.NewLoaded:
                            NewMode();
                            Entity.FireMode(FormEntityMode.NewItem);
                            EnableControl(true);
                            break;
                        case FormEntityState.EditLoaded:
                            EditMode();
                            Entity.FireMode(FormEntityMode.EditItem);
                            EnableControl(true);
                            AfterEdit();
                            break;
                        case FormEntityState.ReadOnlyLoaded:
                            ReadOnlyMode();
                            Entity.FireMode(FormEntityMode.ViewItem);
                            EnableControl(false);
                            break;

                        case FormEntityState.ItemLoaded:
                            BindData();
                            break;
                        case FormEntityState.SetTitle:
                            this.Text = Entity.ID2;
                            break;
                        case FormEntityState.BindID:
                            Entity.BindID(this);
                            break;
                    }
                }
                finally
                {
                    flpBottomRight.ResumeLayout(true);
                    flpBottomLeft.ResumeLayout(true);
                    flpTopRight.ResumeLayout(true);
                    flpTopLeft.ResumeLayout(true);
                    flpTopLeft.Invalidate(true);
                    flpTopRight.Invalidate(true);

                    flpBottomLeft.Invalidate(true);
                    flpBottomRight.Invalidate(true);


                    this.Invalidate(true);
                }
            }));
        }

        private void BindData()
        {
            OnItemLoaded();
            if (entity.IsNewMode)
            {
                if (!ThamSoHeThong.DuyetCT(entity.Counter.Code))
                {
                    CoreCols.SetValue("ApprovalStatus", Entity.drInfo, "97");
                    CoreCols.SetValue("ApprovedBy", Entity.drInfo, CurrentUser.User);
                    CoreCols.SetValue("ApprovedOn", Entity.drInfo, DateTime.Now);
                }
                else
                {
                    CoreCols.SetValue("ApprovalStatus", Entity.drInfo, "1");
                }

                if (this.Tag is string str)
                {
                    this.Text = str;
                }
                else
                {
                    var t = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName, "");
                    if (!string.IsNullOrEmpty(t))
                    {
                        this.Text = t;
                    }
                }
            }
        }

        /// <summary>
        /// Called after loaded ...
        /// </summary>
        /// <remarks></remarks>
        protected virtual void OnItemLoaded()
        {
            {
                try
                {
                    g.Redraw = false;
                    g.DataSource = Entity.dtItem;
                }
                catch (Exception ex)
                {
                    log.Error($"[{Entity.ID1}] Error while bind data {ex.Message}");
                }
                finally
                {
                    FormatGrid();
                    g.Redraw = true;
                }
            }

        }

        /// <summary>
        /// Render report with optional ReportRequest meta (print mode + email recipient).
        /// </summary>
        protected void ShowReportWithMeta(Form f, DataSet ds_, string LoaiBaoCao_, ReportRequest reportMeta)
        {
            PrineVo.Reports.frmReport.ShowReportWithMeta(f, ds_, LoaiBaoCao_, reportMeta);
        }

        protected void ShowReport(Form f, DataSet ds_, string LoaiBaoCao_ = null)
        {
            PrineVo.Reports.frmReport.ShowReport(f, ds_, LoaiBaoCao_);

        }
        protected virtual List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>();
        }
        /// <summary>
        /// Tinh tong thanh tien tren cac dong du lieu va hien thi voi format.
        /// </summary>
        protected virtual void TinhTongTien()
        {
        }

        /// <summary>
        /// Override to add custom buttons to the more panel.
        /// </summary>
        /// <returns></returns>
        protected virtual List<ButtonEvent> GetToolbarButtons()
        {
            return new List<ButtonEvent>();
        }
        protected void AfterPasteDataExcel()
        {
            DataTable dtHang = new DataTable();
            String sTsql = "SELECT MaHang,MaHang2,DVT,MaDVTCW,HSQDCW,ChieuDai as DoDai,ChieuRong as DoRong,CongThuc,TenHang_V AS TenHang2 FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang IN ("
                + BuildQuotedValueList(g.Table, "MaBienThe") + ")";

            dtHang = Db.QueryReturnTable(sTsql);

            foreach (DataRow dr in g.Table.Rows)
            {
                if (dr.RowState == DataRowState.Deleted) continue;
                CoreCols.SetValue("ID1", dr, strID1);
                string maHang = CoreCols.GetString("MaBienThe", dr);
                string maHangSql = (maHang ?? "").Replace("'", "''");
                var t = dtHang.Select("MaHang = '" + maHangSql + "' or MaHang2 = '" + maHangSql + "'");
                DataRow drHang = t.Length > 0 ? t[0] : null;
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaDVT", dr)))
                {

                    if (drHang != null)
                        CoreCols.SetValue("MaDVT", dr, CoreCols.GetString("DVT", drHang));
                    else
                        CoreCols.SetValue("MaDVT", dr, Convert.ToString(Db.QueryScalar("SELECT TOP(1) MaDVT FROM dbo.S00T_HangHoa_DVT WHERE MaHang = '" + maHangSql + "' AND CoBan = 1")));
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", dr)))
                {

                    if (drHang != null)
                        CoreCols.SetValue("MaDVTCW", dr, CoreCols.GetString("MaDVTCW", drHang));
                    else
                        CoreCols.SetValue("MaDVTCW", dr, Convert.ToString(Db.QueryScalar("SELECT TOP(1) MaDVTCW FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + maHangSql + "'")));
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("HSQDCW", dr)))
                {
                    if (drHang != null)
                        CoreCols.SetValue("HSQDCW", dr, CoreCols.GetDouble("HSQDCW", drHang));
                    else
                        CoreCols.SetValue("HSQDCW", dr, TalriRo.Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) HSQDCW FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + maHangSql + "'"), 0d));
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("CongThuc", dr)))
                {
                    if (drHang != null)
                        CoreCols.SetValue("CongThuc", dr, CoreCols.GetString("CongThuc", drHang));
                    else
                        CoreCols.SetValue("CongThuc", dr, TalriRo.Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) CongThuc FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + maHangSql + "'"), 0d));
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("TenHang2", dr)))
                {
                    if (drHang != null)
                        CoreCols.SetValue("TenHang2", dr, CoreCols.GetString("TenHang2", drHang));
                    else
                        CoreCols.SetValue("TenHang2", dr, TalriRo.Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) TenHang_V FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + maHangSql + "'"), 0d));
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("TenHang", dr)))
                {
                    if (drHang != null)
                        CoreCols.SetValue("TenHang", dr, CoreCols.GetString("TenHang2", drHang));
                    else
                        CoreCols.SetValue("TenHang", dr, TalriRo.Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) TenHang_V FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + maHangSql + "'"), 0d));
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaHang", dr)))
                {
                    CoreCols.SetValue("MaHang", dr, maHang);
                }
            }

            TinhTongTien();


        }
        /// <summary>
        /// Builds a comma separated list of quoted SQL string literals from a column.
        /// </summary>
        private static string BuildQuotedValueList(DataTable table, string columnName)
        {
            var values = new List<string>();
            if (table != null && table.Columns.Contains(columnName))
            {
                foreach (DataRow dr in table.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted)
                        continue;
                    string v = Convert.ToString(dr[columnName]);
                    if (string.IsNullOrEmpty(v))
                        continue;
                    values.Add("'" + v.Replace("'", "''") + "'");
                }
            }
            return values.Count > 0 ? string.Join(",", values.Distinct()) : "''";
        }
        /// <summary>
        /// Gọi từ FormatGrid của lớp Form kế thừa, set MoRong
        /// </summary>
        /// <param name="visible"></param>
        /// <remarks></remarks>
        protected void SetMoRongButtonVisible(bool visible)
        {
            this.btnMoRong.Visible = visible;
        }
        /// <summary>
        /// Gọi từ FormatGrid của lớp Form kế thừa, set nút xóa dòng.
        /// </summary>
        /// <param name="visible">True để hiện nút xóa dòng.</param>
        protected void SetDeleteRowButtonVisible(bool visible)
        {
            this.btnDeleteRow.Visible = visible;
        }

        /// <summary>
        /// Hàm xác định kích hoạt control theo chế độ của form.
        /// </summary>
        /// <param name="IsEnable"></param>
        /// <remarks></remarks>
        protected void EnableControl(bool IsEnable)
        {
            bool isEdit = Entity.IsEditMode;
            bool isView = Entity.IsViewMode;
            btnF2.Enabled = isView;
            btnF3.Enabled = isView;
            btnSearch.Enabled = isEdit;
            btnF4.Enabled = isEdit;
            btnF5.Enabled = isView;
            btnF7.Enabled = isEdit;
            btnF8.Enabled = isView;
            btnF9.Enabled = isView;
            btnRefresh.Enabled = isView;
            btnDeleteRow.Enabled = isEdit;
            btnPrevRow.Enabled = isView;
            btnNextRow.Enabled = isView;

            g.EnableControl(IsEnable);
            SetEnableControl(IsEnable);
            btnDeleteRow.Enabled = g.AllowDelete;
        }

        /// <summary>
        /// Called once after the form is first shown.
        /// </summary>
        protected virtual void Setupform()
        {
        }

        /// <summary>
        ///  Called after the item table is bound to the grid.
        /// </summary>
        /// <remarks></remarks>
        protected virtual void FormatGrid()
        {
            if (DataUtil.IsAllColumnExist(dtItem, new string[] { "MaHang" }))
            {
                g.aaColNotNull= "MaHang";
            }
            g.SetFormatGrid("", 0);
        }

        /// <summary>
        /// Called before edit, return false to cancel edit.
        /// </summary>
        /// <returns></returns>
        protected virtual bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;

            return true;
        }
        /// <summary>
        /// New mode.
        /// </summary>
        /// <remarks></remarks>
        protected virtual void NewMode()
        {
        }
        /// <summary>
        /// edit mode.
        /// </summary>
        /// <remarks></remarks>
        protected virtual void EditMode()
        {
        }
        /// <summary>
        /// Read only mode
        /// </summary>
        /// <remarks></remarks>
        protected virtual void ReadOnlyMode()
        {
        }

        /// <summary>
        /// Called after the form enters edit mode.
        /// </summary>
        /// <remarks></remarks>
        protected virtual void AfterEdit()
        {
        }
        /// <summary>
        /// Set enable/ disable for controls on form
        /// </summary>
        /// <param name="IsEnable"></param>
        /// <remarks></remarks>
        protected virtual void SetEnableControl(bool IsEnable)
        {
        }

        /// <summary>
        /// Called before save, verify input, return false to cancel save.
        /// </summary>
        /// <returns></returns>
        protected virtual bool BeforeSave()
        {
            g?.FinishEditing(true);
            g.aaDeleteRowNull();
            return true;
        }

        /// <summary>
        /// Cảnh báo khi user chọn ngày lập lệch năm so với ngày hiện tại.
        /// Cho phép user tiếp tục lưu nếu confirm YES; chỉ chặn khi NO.
        /// </summary>
        private bool ValidateNgayLapBeforeSave()
        {
            BaseEditor? ngayLapEditor = FindNgayLapEditor();
            if (ngayLapEditor == null)
                return true;


            if (!TryGetEditorDateValue(ngayLapEditor, out DateTime ngayLap))
                return true;

            DateTime ngayHienTai = DateTime.Today;
            if (Math.Abs(ngayLap.Year - ngayHienTai.Year) < 2)
                return true;

            string tenControl = string.IsNullOrWhiteSpace(ngayLapEditor.Label)
                ? "Ngày lập"
                : ngayLapEditor.Label;

            var result = Views.Msg.Question(
                $"{tenControl} đang là {ngayLap:dd/MM/yyyy}, lệch năm so với ngày hiện tại {ngayHienTai:dd/MM/yyyy}.\r\n" +
                "Bạn có muốn tiếp tục lưu không?", "");

            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Tìm control ngày lập trên form.
        /// </summary>
        private BaseEditor? FindNgayLapEditor()
        {
            var controls = Controls.Find("dtpNgayLap", searchAllChildren: true);
            if (controls == null || controls.Length == 0)
                return null;

            return controls[0] as BaseEditor;
        }

        /// <summary>
        /// Lấy giá trị ngày hiện tại chọn trên control. Trả về false nếu control rỗng hoặc không hợp lệ.
        /// </summary>
        private bool TryGetEditorDateValue(BaseEditor editor, out DateTime value)
        {
            value = DateTime.MinValue;
            if (editor == null)
                return false;

            if (editor is DateEditor dtpEditor)
            {
                if (dtpEditor.IsEmpty)
                    return false;

                value = dtpEditor.Value;
                return true;
            }

            if (editor is DateTimeEditor dateTimeEditor)
            {
                if (dateTimeEditor.IsEmpty)
                    return false;

                value = dateTimeEditor.Value;
                return true;
            }

            if (editor is AdaDateTimePicker adaPicker)
            {
                var adaRawValue = adaPicker.GetValue();
                if (adaRawValue is not DateTime adaDateValue || adaDateValue <= new DateTime(1900, 1, 1))
                    return false;

                value = adaDateValue;
                return true;
            }

            object rawValue = editor.GetValue();
            if (rawValue is DateTime dtValue && dtValue > new DateTime(1900, 1, 1))
            {
                value = dtValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Override to persist the form data with the given executor.
        /// </summary>
        /// <param name="db"></param>
        protected virtual void Save(WelteRex.DbExecutor db)
        {
        }

        protected virtual void AfterSave()
        {
        }
        /// <summary>
        /// Close without validate
        /// </summary>
        /// <remarks></remarks>
        public void DoClose()
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }


        /// <summary>
        /// Builds a context menu from the given actions and attaches it to the form.
        /// </summary>
        /// <param name="actions">Action buttons shown as menu items.</param>
        /// <param name="name">Menu component name (defaults to "ctmPrintReport").</param>
        /// <returns>The created context menu.</returns>
        protected ContextMenuStrip RegisterPrintMenuItem(List<ButtonEvent> actions, string name = "ctmPrintReport")
        {
            return UIBuilder.AttachContextMenu(this, components, name, actions);
        }

        private void RegisterToolbarButtons()
        {
            var cust = GetToolbarButtons();
            if (cust == null)
                return;

            pnMore.SuspendLayout();
            try
            {
                foreach (var btnMenu in cust)
                {

                    var newButton = new PrineVo.Controls.FlatButton
                    {
                        AutoSize = true,

                        // QUAN TRỌNG: set custom size
                        ButtonDialog = PrineVo.Controls.ButtonDialog.Custom,
                    };
                    Font = PrineVo.Controls.FlatGlobalLayout.ButtonFont;

                    if (btnMenu.IconChar != FontAwesome.Sharp.IconChar.None)
                    {
                        newButton.IconChar = btnMenu.IconChar;
                    }
                    // Styling
                    newButton.ForeColor = SystemColors.ActiveCaptionText;

                    newButton.BorderColor = Color.FromArgb(47, 168, 210);
                    newButton.FlatAppearance.BorderColor = newButton.BorderColor;

                    newButton.Location = new Point(166, 4);

                    // Metadata
                    newButton.Margin = new Padding(2, 0, 2, 1);
                    newButton.Name = btnMenu.Name;
                    newButton.Size = new Size(121, 27);
                    newButton.Tag = "L";
                    newButton.Text = btnMenu.Text;

                    // Event
                    if (btnMenu.OnClick != null)
                    {
                        newButton.Click += btnMenu.OnClick;
                    }

                    newButton.Enabled = true;
                    pnMore.Controls.Add(newButton);
                    // Lưu vào dictionary để quản lý
                    dicPnlMoreButtons[btnMenu.Name] = newButton;
                }
            }
            finally
            {
                pnMore.ResumeLayout(false);
                pnMore.PerformLayout(); // Ép nó tính layout lại NGAY
            }
        }
        /// <summary>
        /// Hàm thực thi khi nhấn nút Close; override để xử lý thêm trước khi đóng.
        /// <see cref="DoClose"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btnESC_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        private void SydaraFormChungTu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                Views.ShowHelp(this);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                btnESC_Click(null, null);
            }
            else if (e.KeyCode == Keys.F2 && btnF2.Visible && btnF2.Enabled)
            {
                btnF2.PerformClick();
            }
            else if (e.KeyCode == Keys.F3 && btnF3.Visible && btnF3.Enabled)
            {
                btnF3.PerformClick();
            }
            else if (e.KeyCode == Keys.F4 && btnF4.Visible && btnF4.Enabled)
            {
                btnF4.PerformClick();
            }
            else if (e.KeyCode == Keys.F5 && btnF5.Visible && btnF5.Enabled)
            {
                btnF5.PerformClick();
            }
            else if (e.KeyCode == Keys.F7 && btnF7.Visible && btnF7.Enabled)
            {
                btnF7.PerformClick();
            }
            else if (e.KeyCode == Keys.F8 && btnF8.Visible && btnF8.Enabled)
            {
                btnF8.PerformClick();
            }
            else if (e.KeyCode == Keys.F9 && btnF9.Visible && btnF9.Enabled)
            {
                btnF9.PerformClick();
            }
            else if (e.KeyCode == Keys.F12)
            {
                ShowHistory();
            }
            else if (e.Control) // Ctrl+Key
            {
                if (e.KeyCode == Keys.T)
                {
                    foreach (IFChungTuMenuMorePlugin plugin in this.plugins)
                    {
                        plugin.OnKeyDown(this, g, e);
                    }
                    return;
                }
                if (e.KeyCode == Keys.N)
                {
                    foreach (IFChungTuMenuMorePlugin plugin in this.plugins)
                    {
                        plugin.OnKeyDown(this, g, e);
                    }
                    return;
                }
            }
        }

        private void ShowHistory()
        {
            Control? control = this.Controls.Find("txtID1", true)?.FirstOrDefault();
            string idToLog = strID1;
            if (control != null)
            {
                idToLog = control.Text;
            }
            if (!string.IsNullOrEmpty(idToLog))
            {
                try
                {
                    var frmHist = new PrineVo.AuditLog.AuditLogForm(idToLog, entity.EntityType)
                    {
                        Owner = this,
                        Entity = this.entity,
                    };
                    TalriRo.MainUI.Show(frmHist,true);

                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            }
        }


        // Click: open More menu
        protected virtual void btnMoRong_Click(object sender, EventArgs e)
        {
            if (CurrentUser.IsTrial && !CurrentUser.IsSuper)
            {
                Views.Msg.NeedUpgrade();
                return;
            }
            UIForms.ShowContextMenu(btnMoRong, this.ctmMenuMore);
        }

        private void tlsAttachment_Click(object sender, EventArgs e)
        {
            var frm = new FormAttachment()
            {
                ID1 = strID1,
                Kind = AttachmentKind.ChungTu
            };
            frm.Show(this);
        }



        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            Mode = Status_Form.ReadOnlyForm;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.ReadOnlyLoading });
        }
        protected void btnF3_Click(object sender, EventArgs e)
        {
            Mode = Status_Form.NewForm;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.NewLoading });
        }
        protected void btnF2_Click(object sender, EventArgs e)
        {
            bool bHuy = false;
            try
            {
                // Phieu da xoa thi edit de phuc hoi
                bHuy = CoreCols.GetInt("Huy", entity.drInfo, 0) == 1;
            }
            catch
            {
            }
            if (bHuy && Views.Msg.Question("Phiếu đã bị xoá, bạn có muốn khôi phục ?", "") != DialogResult.Yes)
                return;

            if (ThamSoHeThong.CheckXetDuyet(Counter.Code, Counter.MaCounter))
            {

                int capduyet = CoreCols.GetInt("ApprovalStatus", entity.drInfo, 0);
                if (capduyet == 3)
                {
                    Views.Msg.Warning("Phiếu đang đề nghị duyệt, không được sửa", null);
                    return;
                }
                else if (capduyet == 97)
                {
                    Views.Msg.Warning("Phiếu đã được duyệt, không được sửa", null);
                    return;
                }
            }

            if (PreEdit())
            {
                Mode = Status_Form.UpdateForm;
                Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.EditLoading });

                // Phieu da xoa thi edit de phuc hoi
                CoreCols.SetValue("UserHuy", entity.drInfo, CurrentUser.User);
                CoreCols.SetValue("NgayHuy", entity.drInfo, DateTime.Now);
                try
                {
                    foreach (DataRow dr in entity.dtItem.Rows)
                    {
                        CoreCols.SetValue("Huy", dr, 0);
                    }
                }
                catch
                {
                }
            }
        }
        protected virtual void btnF5_Click(object sender, EventArgs e)
        {
            if (ThamSoHeThong.QLXetDuyet)
            {
                int capduyet = CoreCols.GetInt("ApprovalStatus", entity.drInfo, 0);
                if (capduyet == 3)
                {
                    Views.Msg.Warning("Phiếu đang đề nghị duyệt, không được xóa", null);
                    return;
                }
                else if (capduyet == 97)
                {
                    Views.Msg.Warning("Phiếu đã được duyệt, không được xóa", null);
                    return;
                }
            }
        }

        /// <summary>
        ///       '' Lưu chứng từ.
        /// </summary>
        /// <remarks></remarks>
        private void btnF4_Click(object sender, EventArgs e)
        {
            log.Info($"[Save:{Entity.ID1}] Before");
            // Commit cell + row đang edit trên grid trước khi validate
            if (g != null)
            {
                g.BeginSave();
                g.FinishEditing(true);
            }
            TinhTongTien();
            // Re-pull the live grid DataSource so the saved table matches the grid.
            if (g != null)
            {
                var liveDt = g.Table;
                if (liveDt != null)
                    dtItem = liveDt;
            }
            if (dtItem != null && dtItem.Rows.Count <= 0)
            {
                Views.Msg.Warning("Lưới dữ liệu không được để trống.", null);
                return;
            }
            if (!ValidateNgayLapBeforeSave())
            {
                log.Info($"[Save:{Entity.ID1}] Reject invalid ngayLap");
                return;
            }

            if (!BeforeSave())
            {
                log.Info($"[Save:{Entity.ID1}] Reject invalid");
                return;
            }
            log.Info($"[Save:{Entity.ID1}] Start save");
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                var wasNew = Entity.IsNewMode;

                Entity.Save(this);
                Views.Msg.SaveOk(null);
                // link ctu sau khi luu ctu
                AddLinkVoucher();
                AfterSave();

                ReloadBangKeAction?.Invoke(new BKEditSavedAction { ID1 = entity.ID1 });

                if (IsSendMail() && wasNew)
                {
                    TalriRo.Utils.Run(() => { SendMail(); });
                }
            }
            catch (Exception ex)
            {
                log.Error("SaveChungTu {0}", ex.Message, ex);
                Views.Msg.Warning("Lưu không thành công: " + ex.Message, null);
            }
            finally
            {
                watch.Stop();
                log.Info($"[Save:{Entity.ID1}] End save in {string.Concat(watch.Elapsed.Seconds.ToString(), ".", watch.Elapsed.Milliseconds.ToString())}");
            }

        }
        private Boolean IsSendMail()
        {
            DataTable dt = DbFuncs.GetDataCounter(Counter.MaCounter);
            if (!(dt.Rows.Count > 0))
                return false;
            DataRow dtr = dt.Rows[0];
            return CoreCols.GetBool("SenEmail", dtr, false);

        }

        private void SendMail()
        {
            DataTable dt = DbFuncs.GetDataCounter(Counter.MaCounter);
            if (!(dt.Rows.Count > 0))
                return;
            DataRow dtr = dt.Rows[0];
            try
            {
                string body = " " + CoreCols.GetString("EmailBody", dtr) + " ";
                foreach (DataColumn dc in entity.dtInfo.Columns)
                {
                    string columnName = dc.ColumnName;
                    string rp = "{" + dc.ColumnName + "}";
                    if (body.Contains(rp))
                    {
                        string val = "";
                        if (dc.DataType == typeof(Double))
                            val = CoreCols.GetDouble(columnName, entity.drInfo).ToString("0,00");
                        else if (dc.DataType == typeof(String))
                            val = CoreCols.GetString(columnName, entity.drInfo);
                        else if (dc.DataType == typeof(Boolean))
                            val = CoreCols.GetBool(columnName, entity.drInfo, false).ToString();
                        else if (dc.DataType == typeof(DateTime))
                            val = CoreCols.GetDateTime(columnName, entity.drInfo).ToString("dd/MM/yyyy");
                        body = body.Replace(rp, val);
                    }
                }
                TalriRo.Mailer.sendmail_smtpGmail("xác nhận " + I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName, "") + ", số : " + Entity.ID2 + " ", body, CoreCols.GetString("EmailTo", dtr) ?? "", CoreCols.GetString("EmailCC", dtr) ?? "");
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        private void AddLinkVoucher()
        {
            if (Entity.IDRefs.Count > 0)
            {
                Entity.SaveRef();
            }
        }

        /// <summary>
        /// Import Excel vào form. Override <see cref="GetTableForImport"/> để đổi bảng import,
        /// hoặc override hàm này để thêm xử lý sau khi import.
        /// </summary>
        protected virtual void btnF7_Click(object sender, EventArgs e)
        {
            ShowImport();
        }
        /// <summary>
        /// Override this to add multiple import.
        /// </summary>
        /// <remarks></remarks>
        protected virtual void ShowImport()
        {
            TalriRo.Forms.DorvoTixStepper frm = new TalriRo.Forms.DorvoTixStepper(Entity.dtInfo, GetTableForImport());
            frm.FormName = Name;
            frm.TargetGrid = g;
            frm.OnDone = (master, detail) =>
            {
                // Bind to source grid here
                try
                {
                    g.Redraw = false;
                    // Copy the mapped master columns into the header row.
                    if (master != null && master.Rows.Count > 0
                        && dtInfo != null && dtInfo.Rows.Count > 0)
                    {
                        foreach (var col in frm.MasterMappedColumns)
                        {
                            if (dtInfo.Columns.Contains(col))
                                dtInfo.Rows[0][col] = master.Rows[0][col];
                        }
                    }
                    g.DataSource = detail;
                }
                finally
                {
                    g.Redraw = true;
                    g.SetFormatGrid("", 0);
                }

                // Re-evaluate each imported row from its variant column.
                if (g != null && g.Rows != null)
                {
                    string variantCol = frm.VariantColumnName ?? "MaBienThe";
                    for (int r = g.Rows.Fixed; r < g.Rows.Count; r++)
                    {
                        try { g.EvalAll(g.Rows[r], variantCol); } catch { }
                    }
                }

                AfterPasteDataExcel();
                return true;
            };
            ShowImport(frm);
        }
        protected virtual DataTable GetTableForImport()
        {
            return Entity.dtItem;
        }
        protected virtual PrineVo.ImportExport.ImportEntityTemplate GetImportTemplate()
        {
            return FormChungTuEntity.NewImportTemplate?.Invoke(entity);
        }
        protected void ShowImport(Form frm)
        {
            frm.Show();
        }

        /// <summary>
        /// Override: export the voucher; the base exports the header table.
        /// </summary>
        protected virtual void btnF8_Click(object sender, EventArgs e)
        {
            ShowExport(dtInfo);
        }

        protected void ShowExportMenu(List<ButtonEvent> actions)
        {
            var frm = RegisterPrintMenuItem(actions);
            UIForms.ShowContextMenu(btnF8, frm);
        }

        protected void ShowExport(DataTable dt)
        {
            PrineVo.Reports.ReportProcessor.DoExportVoucher(this, components, g, btnF8, dt, "", null);
        }

        protected void ShowExport(DataTable dt, string fileName)
        {
            PrineVo.Reports.ReportProcessor.DoExportVoucher(this, components, g, btnF8, dt, fileName, null);
        }

        /// <summary>
        /// Override: In ấn chứng từ.
        /// </summary>
        /// <remarks></remarks>
        protected virtual void btnF9_Click(object sender, EventArgs e)
        {
        }

        protected void ShowInAnMenu(List<ButtonEvent> actions)
        {
            var frm = RegisterPrintMenuItem(actions);
            UIForms.ShowContextMenu(btnF9, frm);
        }
        private void SydaraFormChungTu_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (g.Visible == true && Entity.IsEditMode)
            {
                DataTable? dt = g.Table;
                if (dt != null && dt.Rows.Count > 0)
                {

                    if (Views.Msg.QuestionClose() != DialogResult.No) { return; }
                    e.Cancel = true;
                }


            }
        }


        private void SydaraFormChungTu_SizeChanged(object sender, EventArgs e)
        {
            lblLoading.Location = new Point(this.Width / 2 - lblLoading.Width / 2, this.Height / 2 - lblLoading.Height / 2);
            g.Size = new Size(tabPageInfo.Width - 2, tabPageInfo.Height- 32);
        }
        #region Delete row & navigation
        /// <summary>
        /// Column name used by <c>PerformDeleteRow</c> to identify and confirm the row being deleted.
        /// Override to specify a custom key column. Empty means auto-detect (MaBienThe/MaHang/MaPhi/MaHD2 or first visible column).
        /// </summary>
        protected virtual string DeleteRowKeyColumn => string.Empty;

        protected virtual void btnDeleteRow_Click(object sender, EventArgs e)
        {
            PerformDeleteRow();
        }

        /// <summary>
        /// Performs the actual row deletion. Supports multi-select.
        /// </summary>
        protected void PerformDeleteRow()
        {
            if (g.Row <= 0) return;

            bool multiSelect = g.Selection.IsValid && g.Selection.BottomRow > g.Selection.TopRow;

            if (multiSelect)
            {
                if (Views.Msg.Question("Bạn có chắc muốn xóa các dòng đang chọn?", "") == DialogResult.Yes)
                {
                    g.DeleteSelectedRows();
                    TinhTongTien();
                }
                return;
            }

            string keyCol = DeleteRowKeyColumn;
            if (string.IsNullOrEmpty(keyCol))
            {
                if (g.Cols.Contains("MaBienThe")) keyCol = "MaBienThe";
                else if (g.Cols.Contains("MaHang")) keyCol = "MaHang";
                else if (g.Cols.Contains("MaPhi")) keyCol = "MaPhi";
                else if (g.Cols.Contains("MaHD2")) keyCol = "MaHD2";
                else
                {
                    for (int i = g.Cols.Fixed; i < g.Cols.Count; i++)
                    {
                        if (g.Cols[i].Visible) { keyCol = g.Cols[i].Name; break; }
                    }
                }
            }

            string itemVal = string.Empty;
            if (!string.IsNullOrEmpty(keyCol) && g.Cols.Contains(keyCol))
            {
                itemVal = Convert.ToString(g[g.Row, keyCol]);
            }

            if (string.IsNullOrEmpty(itemVal))
            {
                g.Rows.Remove(g.Row);
                TinhTongTien();
                return;
            }

            if (Views.Msg.Question($"Bạn có chắc muốn xóa dòng có mã [{itemVal}]", "") == DialogResult.Yes)
            {
                g.Rows.Remove(g.Row);
                TinhTongTien();
            }
        }

        private void btnPrevRow_Click(object sender, EventArgs e)
        {
            NavigateToRow(moveNext: false);
        }

        private void btnNextRow_Click(object sender, EventArgs e)
        {
            NavigateToRow(moveNext: true);
        }

        /// <summary>
        /// Loads the previous/next record of the parent list into this form in view mode.
        /// </summary>
        private void NavigateToRow(bool moveNext)
        {
            if (BangKeNavAction == null) return;
            if (!Entity.IsViewMode) return;            // chỉ cho prev/next ở chế độ xem

            if (navContext == null)
                navContext = new BangKeNavContext { ID1 = entity.ID1, ID2 = entity.ID2 };

            navContext.MoveNext = moveNext;
            int oldIndex = navContext.Index;
            navContext = BangKeNavAction(navContext);


            if (navContext != null && navContext.Index != oldIndex && !string.IsNullOrEmpty(navContext.ID1))
            {
                strID1 = navContext.ID1;
                Mode = Status_Form.ReadOnlyForm;
                Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.ReadOnlyLoading });
                if (!string.IsNullOrEmpty(strID1))
                {
                    this.Text = navContext.ID2;
                }
            }
            else
            {
                string dir = moveNext ? "sau" : "trước";
                Views.Msg.Info($"Không có chứng từ {dir} tiếp theo.", "");
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            OnDispose();
        }
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraFormChungTu));
            pnTop = new PrineVo.Controls.CustomFlowLayoutPanel();
            btnESC = new FontAwesome.Sharp.SecondaryButton();
            btnRefresh = new FontAwesome.Sharp.NormalButton();
            btnF9 = new FontAwesome.Sharp.NormalButton();
            btnF4 = new FontAwesome.Sharp.NormalButton();
            btnF5 = new FontAwesome.Sharp.NormalButton();
            btnF2 = new FontAwesome.Sharp.NormalButton();
            btnF3 = new FontAwesome.Sharp.NormalButton();
            btnF7 = new FontAwesome.Sharp.NormalButton();
            btnF8 = new FontAwesome.Sharp.NormalButton();
            btnNextRow = new FontAwesome.Sharp.NormalButton();
            btnPrevRow = new FontAwesome.Sharp.NormalButton();
            this.lblLineHeader = new Label();
            ctmMenuMore = new ContextMenuStrip(components);
            tlsSaveAs = new FontAwesome.Sharp.IconMenuItem();
            tlsAttachment = new FontAwesome.Sharp.IconMenuItem();
            tabFormInfo = new MetroTabControl();
            tabPageInfo = new MetroTabPage();
            g = new AdaGrid();
            lblLoading = new Label();
            tabPageMore = new MetroTabPage();
            flpBottomLeft = new PrineVo.Controls.CustomFlowLayoutPanel();
            flpBottomRight = new PrineVo.Controls.CustomFlowLayoutPanel();
            ToolTip1 = new ToolTip(components);
            pnlBottom = new Panel();
            lbllinebottom = new Label();
            pnMore = new PrineVo.Controls.CustomFlowLayoutPanel();
            pnlBtnMore = new PrineVo.Controls.CustomFlowLayoutPanel();
            btnDeleteRow = new FontAwesome.Sharp.IconButton();
            btnMoRong = new FontAwesome.Sharp.IconButton();
            btnSearch = new FontAwesome.Sharp.IconButton();
            ctmFrmTemplate = new FlatSettingMenuStrip(components);
            flpTopLeft = new PrineVo.Controls.CustomFlowLayoutPanel();
            flpTopRight = new PrineVo.Controls.CustomFlowLayoutPanel();
            pnTop.SuspendLayout();
            ctmMenuMore.SuspendLayout();
            tabFormInfo.SuspendLayout();
            tabPageInfo.SuspendLayout();
            (g as System.ComponentModel.ISupportInitialize).BeginInit();
            tabPageMore.SuspendLayout();
            pnlBottom.SuspendLayout();
            pnlBtnMore.SuspendLayout();
            SuspendLayout();
            // 
            // pnTop
            // 
            this.pnTop.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
            this.pnTop.BackColor = System.Drawing.Color.White;
            this.pnTop.Controls.Add(btnESC);
            this.pnTop.Controls.Add(this.btnRefresh);
            this.pnTop.Controls.Add(this.btnF9);
            this.pnTop.Controls.Add(this.btnF4);
            this.pnTop.Controls.Add(this.btnF5);
            this.pnTop.Controls.Add(this.btnF2);
            this.pnTop.Controls.Add(this.btnF3);
            this.pnTop.Controls.Add(this.btnF7);
            this.pnTop.Controls.Add(this.btnF8);
            this.pnTop.Controls.Add(this.btnNextRow);
            this.pnTop.Controls.Add(this.btnPrevRow);
            this.pnTop.FlowDirection = FlowDirection.RightToLeft;
            this.pnTop.Location = new System.Drawing.Point(16, 1);
            this.pnTop.Margin = new Padding(1, 2, 1, 1);
            this.pnTop.Name = "pnTop";
            this.pnTop.Padding = new Padding(1, 4, 1, 1);
            this.pnTop.Size = new System.Drawing.Size(1220, 48);
            this.pnTop.TabIndex = 2;
            // 
            // btnESC
            // 
            btnESC.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnESC.BackColor = System.Drawing.Color.White;
            btnESC.BorderRadius = 5;
            btnESC.FlatStyle = FlatStyle.Flat;
            btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            btnESC.ForeColor = SystemColors.ActiveCaptionText;
            btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            btnESC.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnESC.IconSize = 22;
            btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            btnESC.Location = new System.Drawing.Point(1128, 7);
            btnESC.Name = "btnESC";
            btnESC.Padding = new Padding(1);
            btnESC.Size = new System.Drawing.Size(87, 34);
            btnESC.TabIndex = 1520;
            btnESC.Text = "Đóng";
            btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnESC.UseThemeColor = true;
            btnESC.UseVisualStyleBackColor = false;
            btnESC.Click += btnESC_Click;
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnRefresh.BackColor = System.Drawing.Color.White;
            btnRefresh.BorderRadius = 5;
            btnRefresh.BorderSize = 1;
            btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnRefresh.FlatStyle = FlatStyle.Flat;
            btnRefresh.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnRefresh.ForeColor = System.Drawing.Color.Gray;
            btnRefresh.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            btnRefresh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnRefresh.IconSize = 22;
            btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnRefresh.Kind = FontAwesome.Sharp.ButtonKind.BtnRefresh;
            btnRefresh.Location = new System.Drawing.Point(1016, 7);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Padding = new Padding(1);
            btnRefresh.Size = new System.Drawing.Size(106, 34);
            btnRefresh.TabIndex = 1516;
            btnRefresh.Text = "Refresh";
            btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnRefresh.UseThemeColor = true;
            btnRefresh.UseVisualStyleBackColor = false;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // btnF9
            // 
            btnF9.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnF9.BackColor = System.Drawing.Color.White;
            btnF9.BorderRadius = 5;
            btnF9.BorderSize = 1;
            btnF9.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnF9.FlatStyle = FlatStyle.Flat;
            btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF9.ForeColor = SystemColors.ActiveCaptionText;
            btnF9.IconChar = FontAwesome.Sharp.IconChar.Print;
            btnF9.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF9.IconSize = 22;
            btnF9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF9.Kind = FontAwesome.Sharp.ButtonKind.BtnF9;
            btnF9.Location = new System.Drawing.Point(904, 7);
            btnF9.Name = "btnF9";
            btnF9.Padding = new Padding(1);
            btnF9.Size = new System.Drawing.Size(106, 34);
            btnF9.TabIndex = 1522;
            btnF9.Text = "In ấn(F9)";
            btnF9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF9.UseThemeColor = true;
            btnF9.UseVisualStyleBackColor = false;
            btnF9.Click += btnF9_Click;
            // 
            // btnF4
            // 
            btnF4.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnF4.BackColor = System.Drawing.Color.White;
            btnF4.BorderRadius = 5;
            btnF4.BorderSize = 1;
            btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnF4.FlatStyle = FlatStyle.Flat;
            btnF4.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF4.ForeColor = SystemColors.ActiveCaptionText;
            btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF4.IconSize = 22;
            btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF4.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            btnF4.Location = new System.Drawing.Point(800, 7);
            btnF4.Name = "btnF4";
            btnF4.Padding = new Padding(1);
            btnF4.Size = new System.Drawing.Size(98, 34);
            btnF4.TabIndex = 1516;
            btnF4.Text = "Lưu(F4)";
            btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF4.UseThemeColor = true;
            btnF4.UseVisualStyleBackColor = false;
            btnF4.Click += btnF4_Click;
            // 
            // btnF5
            // 
            btnF5.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnF5.BackColor = System.Drawing.Color.White;
            btnF5.BorderRadius = 5;
            btnF5.BorderSize = 1;
            btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnF5.FlatStyle = FlatStyle.Flat;
            btnF5.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF5.ForeColor = SystemColors.ActiveCaptionText;
            btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
            btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF5.IconSize = 22;
            btnF5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF5.Kind = FontAwesome.Sharp.ButtonKind.BtnF5;
            btnF5.Location = new System.Drawing.Point(692, 7);
            btnF5.Name = "btnF5";
            btnF5.Padding = new Padding(1);
            btnF5.Size = new System.Drawing.Size(102, 34);
            btnF5.TabIndex = 1517;
            btnF5.Text = "Xóa(F5)";
            btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF5.UseThemeColor = true;
            btnF5.UseVisualStyleBackColor = false;
            btnF5.Click += btnF5_Click;
            // 
            // btnF2
            // 
            btnF2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnF2.BackColor = System.Drawing.Color.White;
            btnF2.BorderRadius = 5;
            btnF2.BorderSize = 1;
            btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnF2.FlatStyle = FlatStyle.Flat;
            btnF2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF2.ForeColor = SystemColors.ActiveCaptionText;
            btnF2.IconChar = FontAwesome.Sharp.IconChar.Edit;
            btnF2.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF2.IconSize = 22;
            btnF2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF2.Kind = FontAwesome.Sharp.ButtonKind.BtnF2;
            btnF2.Location = new System.Drawing.Point(576, 7);
            btnF2.Name = "btnF2";
            btnF2.Padding = new Padding(1);
            btnF2.Size = new System.Drawing.Size(110, 34);
            btnF2.TabIndex = 1518;
            btnF2.Text = "Sửa(F2)";
            btnF2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF2.UseThemeColor = true;
            btnF2.UseVisualStyleBackColor = false;
            btnF2.Click += btnF2_Click;
            // 
            // btnF3
            // 
            btnF3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnF3.BackColor = System.Drawing.Color.White;
            btnF3.BorderRadius = 5;
            btnF3.BorderSize = 1;
            btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnF3.FlatStyle = FlatStyle.Flat;
            btnF3.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF3.ForeColor = SystemColors.ActiveCaptionText;
            btnF3.IconChar = FontAwesome.Sharp.IconChar.Add;
            btnF3.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF3.IconSize = 22;
            btnF3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF3.Kind = FontAwesome.Sharp.ButtonKind.BtnF3;
            btnF3.Location = new System.Drawing.Point(455, 7);
            btnF3.Name = "btnF3";
            btnF3.Padding = new Padding(1);
            btnF3.Size = new System.Drawing.Size(115, 34);
            btnF3.TabIndex = 1519;
            btnF3.Text = "Thêm(F3)";
            btnF3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF3.UseThemeColor = true;
            btnF3.UseVisualStyleBackColor = false;
            btnF3.Click += btnF3_Click;
            // 
            // btnF7
            // 
            btnF7.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnF7.BackColor = System.Drawing.Color.White;
            btnF7.BorderRadius = 5;
            btnF7.BorderSize = 1;
            btnF7.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnF7.FlatStyle = FlatStyle.Flat;
            btnF7.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF7.ForeColor = SystemColors.ActiveCaptionText;
            btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF7.IconSize = 22;
            btnF7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF7.Kind = FontAwesome.Sharp.ButtonKind.BtnF7;
            btnF7.Location = new System.Drawing.Point(329, 7);
            btnF7.Name = "btnF7";
            btnF7.Padding = new Padding(1);
            btnF7.Size = new System.Drawing.Size(120, 34);
            btnF7.TabIndex = 1518;
            btnF7.Text = "Import(F7)";
            btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF7.UseThemeColor = true;
            btnF7.UseVisualStyleBackColor = false;
            btnF7.Click += btnF7_Click;
            // 
            // btnF8
            // 
            btnF8.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnF8.BackColor = System.Drawing.Color.White;
            btnF8.BorderRadius = 5;
            btnF8.BorderSize = 1;
            btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnF8.FlatStyle = FlatStyle.Flat;
            btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnF8.ForeColor = SystemColors.ActiveCaptionText;
            btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF8.IconSize = 22;
            btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF8.Kind = FontAwesome.Sharp.ButtonKind.BtnF8;
            btnF8.Location = new System.Drawing.Point(190, 7);
            btnF8.Name = "btnF8";
            btnF8.Padding = new Padding(1);
            btnF8.Size = new System.Drawing.Size(133, 34);
            btnF8.TabIndex = 1519;
            btnF8.Text = "Export(F8)";
            btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF8.UseThemeColor = true;
            btnF8.UseVisualStyleBackColor = false;
            btnF8.Click += btnF8_Click;
            // 
            // btnNextRow
            // 
            btnNextRow.BackColor = System.Drawing.Color.White;
            btnNextRow.BorderRadius = 5;
            btnNextRow.BorderSize = 1;
            btnNextRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnNextRow.FlatAppearance.BorderSize = 0;
            btnNextRow.FlatStyle = FlatStyle.Flat;
            btnNextRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnNextRow.ForeColor = SystemColors.ActiveCaptionText;
            btnNextRow.IconChar = FontAwesome.Sharp.IconChar.ChevronRight;
            btnNextRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnNextRow.IconSize = 22;
            btnNextRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnNextRow.Kind = FontAwesome.Sharp.ButtonKind.None;
            btnNextRow.Location = new System.Drawing.Point(141, 7);
            btnNextRow.Name = "btnNextRow";
            btnNextRow.Padding = new Padding(1);
            btnNextRow.Size = new System.Drawing.Size(43, 34);
            btnNextRow.TabIndex = 1524;
            btnNextRow.Tag = "n";
            btnNextRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnNextRow.UseThemeColor = true;
            btnNextRow.UseVisualStyleBackColor = false;
            btnNextRow.Click += btnNextRow_Click;
            // 
            // btnPrevRow
            // 
            btnPrevRow.BackColor = System.Drawing.Color.White;
            btnPrevRow.BorderRadius = 5;
            btnPrevRow.BorderSize = 1;
            btnPrevRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnPrevRow.FlatAppearance.BorderSize = 0;
            btnPrevRow.FlatStyle = FlatStyle.Flat;
            btnPrevRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnPrevRow.ForeColor = SystemColors.ActiveCaptionText;
            btnPrevRow.IconChar = FontAwesome.Sharp.IconChar.ChevronLeft;
            btnPrevRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnPrevRow.IconSize = 22;
            btnPrevRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnPrevRow.Kind = FontAwesome.Sharp.ButtonKind.None;
            btnPrevRow.Location = new System.Drawing.Point(95, 7);
            btnPrevRow.Name = "btnPrevRow";
            btnPrevRow.Padding = new Padding(1);
            btnPrevRow.Size = new System.Drawing.Size(40, 34);
            btnPrevRow.TabIndex = 1523;
            btnPrevRow.Tag = "n";
            btnPrevRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnPrevRow.UseThemeColor = true;
            btnPrevRow.UseVisualStyleBackColor = false;
            btnPrevRow.Click += btnPrevRow_Click;
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.lblLineHeader.BackColor = System.Drawing.Color.LightBlue;
            this.lblLineHeader.Location = new System.Drawing.Point(-4, 50);
            this.lblLineHeader.Name = "lblLineHeader";
            this.lblLineHeader.Size = new System.Drawing.Size(2243, 1);
            this.lblLineHeader.TabIndex = 1111;
            this.lblLineHeader.Tag = "N";
            // 
            // ctmMenuMore
            // 
            ctmMenuMore.BackColor = System.Drawing.Color.White;
            ctmMenuMore.ImageScalingSize = new System.Drawing.Size(32, 32);
            ctmMenuMore.Items.AddRange(new ToolStripItem[] { tlsSaveAs, tlsAttachment });
            ctmMenuMore.Name = "ctmMenuBottom";
            ctmMenuMore.Size = new System.Drawing.Size(219, 80);
            // 
            // tlsSaveAs
            // 
            tlsSaveAs.IconChar = FontAwesome.Sharp.IconChar.Copy;
            tlsSaveAs.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            tlsSaveAs.IconFont = FontAwesome.Sharp.IconFont.Auto;
            tlsSaveAs.IconSize = 32;
            tlsSaveAs.Name = "tlsSaveAs";
            tlsSaveAs.Size = new System.Drawing.Size(218, 38);
            tlsSaveAs.Text = "Sao chép chứng từ";
            // 
            // tlsAttachment
            // 
            tlsAttachment.IconChar = FontAwesome.Sharp.IconChar.Upload;
            tlsAttachment.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            tlsAttachment.IconFont = FontAwesome.Sharp.IconFont.Auto;
            tlsAttachment.IconSize = 32;
            tlsAttachment.Name = "tlsAttachment";
            tlsAttachment.Size = new System.Drawing.Size(218, 38);
            tlsAttachment.Text = "Đính kèm file";
            tlsAttachment.Click += tlsAttachment_Click;
            // 
            // tabFormInfo
            // 
            tabFormInfo.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right))));
            tabFormInfo.Controls.Add(tabPageInfo);
            tabFormInfo.Controls.Add(tabPageMore);
            tabFormInfo.Location = new System.Drawing.Point(2, 208);
            tabFormInfo.Name = "tabFormInfo";
            tabFormInfo.SelectedIndex = 0;
            tabFormInfo.Size = new System.Drawing.Size(1234, 419);
            tabFormInfo.TabIndex = 83;
            tabFormInfo.UseSelectable = true;
            // 
            // tabPageInfo
            // 
            tabPageInfo.BackColor = System.Drawing.Color.White;
            tabPageInfo.Controls.Add(g);
            tabPageInfo.Controls.Add(lblLoading);
            tabPageInfo.Font = new System.Drawing.Font("Arial", 9F);
            tabPageInfo.HorizontalScrollbarBarColor = true;
            tabPageInfo.HorizontalScrollbarHighlightOnWheel = false;
            tabPageInfo.HorizontalScrollbarSize = 10;
            tabPageInfo.Location = new System.Drawing.Point(4, 38);
            tabPageInfo.Name = "tabPageInfo";
            tabPageInfo.Size = new System.Drawing.Size(1226, 377);
            tabPageInfo.TabIndex = 0;
            tabPageInfo.Text = "Lưới dữ liệu     ";
            tabPageInfo.VerticalScrollbarBarColor = true;
            tabPageInfo.VerticalScrollbarHighlightOnWheel = false;
            tabPageInfo.VerticalScrollbarSize = 10;
            // 
            // g
            // 
            g.aaColNotNull = "";
            g.AllowFiltering = true;
            g.AllowSorting = AllowSortingEnum.None;
            g.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            g.AutoClipboard = true;
            g.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            g.DragMode = DragModeEnum.AutomaticMove;
            g.DrawMode = DrawModeEnum.OwnerDraw;
            g.EditorText = "";
            g.ExtendLastCol = true;
            g.Font = new System.Drawing.Font("Arial", 10F);
            g.ForeColor = System.Drawing.Color.Black;
            g.HideGroupedColumns = true;
            g.KeyActionEnter = KeyActionEnum.MoveAcross;
            g.KeyActionTab = KeyActionEnum.MoveAcross;
            g.Location = new System.Drawing.Point(10, 27);
            g.Name = "g";
            g.NewRowWatermark = "";
            g.Rows.Count = 2;
            g.Rows.DefaultSize = 28;
            g.ScrollOptions = ScrollFlags.DelayedScroll | ScrollFlags.ShowScrollTips;
            g.SelectionMode = SelectionModeEnum.CellRange;
            g.ShowCellLabels = true;
            g.ShowFilterIcon = FilterIconVisibility.OnHover;
            g.ShowSortPosition = ShowSortPositionEnum.Never;
            g.Size = new System.Drawing.Size(1201, 350);
            g.StyleInfo = resources.GetString("g.StyleInfo");
            g.TabIndex = 1517;
            // 
            // lblLoading
            // 
            lblLoading.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            lblLoading.BackColor = System.Drawing.Color.White;
            lblLoading.Image = PrineVo.Properties.Resources.loading;
            lblLoading.Location = new System.Drawing.Point(535, 49);
            lblLoading.Name = "lblLoading";
            lblLoading.Size = new System.Drawing.Size(101, 94);
            lblLoading.TabIndex = 1516;
            lblLoading.Tag = "n";
            lblLoading.Visible = false;
            // 
            // tabPageMore
            // 
            tabPageMore.Controls.Add(flpBottomLeft);
            tabPageMore.Controls.Add(flpBottomRight);
            tabPageMore.Font = new System.Drawing.Font("Arial", 9F);
            tabPageMore.HorizontalScrollbarBarColor = true;
            tabPageMore.HorizontalScrollbarHighlightOnWheel = false;
            tabPageMore.HorizontalScrollbarSize = 10;
            tabPageMore.Location = new System.Drawing.Point(4, 39);
            tabPageMore.Name = "tabPageMore";
            tabPageMore.Size = new System.Drawing.Size(1226, 376);
            tabPageMore.TabIndex = 1;
            tabPageMore.Text = "Thông tin thêm ";
            tabPageMore.VerticalScrollbarBarColor = true;
            tabPageMore.VerticalScrollbarHighlightOnWheel = false;
            tabPageMore.VerticalScrollbarSize = 10;
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.flpBottomLeft.BackColor = System.Drawing.Color.White;
            this.flpBottomLeft.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpBottomLeft.Location = new System.Drawing.Point(3, 3);
            this.flpBottomLeft.Name = "flpBottomLeft";
            this.flpBottomLeft.Size = new System.Drawing.Size(833, 368);
            this.flpBottomLeft.TabIndex = 2;
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)));
            this.flpBottomRight.BackColor = System.Drawing.Color.White;
            this.flpBottomRight.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpBottomRight.Location = new System.Drawing.Point(842, 5);
            this.flpBottomRight.Name = "flpBottomRight";
            this.flpBottomRight.Size = new System.Drawing.Size(378, 366);
            this.flpBottomRight.TabIndex = 3;
            // 
            // pnlBottom
            // 
            pnlBottom.BackColor = System.Drawing.Color.Transparent;
            pnlBottom.Controls.Add(lbllinebottom);
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Location = new System.Drawing.Point(10, 628);
            pnlBottom.Margin = new Padding(0);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Padding = new Padding(2);
            pnlBottom.Size = new System.Drawing.Size(1220, 35);
            pnlBottom.TabIndex = 80;
            // 
            // lbllinebottom
            // 
            lbllinebottom.BackColor = System.Drawing.SystemColors.MenuHighlight;
            lbllinebottom.Dock = DockStyle.Top;
            lbllinebottom.Location = new System.Drawing.Point(2, 2);
            lbllinebottom.Name = "lbllinebottom";
            lbllinebottom.Size = new System.Drawing.Size(1216, 1);
            lbllinebottom.TabIndex = 16;
            lbllinebottom.Tag = "N";
            // 
            // pnMore
            // 
            this.pnMore.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.pnMore.BackColor = System.Drawing.Color.White;
            this.pnMore.Location = new System.Drawing.Point(251, 206);
            this.pnMore.Margin = new Padding(0);
            this.pnMore.Name = "pnMore";
            this.pnMore.Padding = new Padding(2);
            this.pnMore.Size = new System.Drawing.Size(743, 31);
            this.pnMore.TabIndex = 81;
            // 
            // pnlBtnMore
            // 
            this.pnlBtnMore.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.pnlBtnMore.Controls.Add(btnDeleteRow);
            this.pnlBtnMore.Controls.Add(btnMoRong);
            this.pnlBtnMore.FlowDirection = FlowDirection.RightToLeft;
            this.pnlBtnMore.Location = new System.Drawing.Point(1036, 207);
            this.pnlBtnMore.Margin = new Padding(1);
            this.pnlBtnMore.Name = "pnlBtnMore";
            this.pnlBtnMore.Padding = new Padding(1, 1, 1, 0);
            this.pnlBtnMore.Size = new System.Drawing.Size(189, 31);
            this.pnlBtnMore.TabIndex = 1522;
            // 
            // btnDeleteRow
            // 
            this.btnDeleteRow.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.btnDeleteRow.BackColor = System.Drawing.Color.White;
            this.btnDeleteRow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(78, 91, 199);
            this.btnDeleteRow.FlatAppearance.MouseOverBackColor =  System.Drawing.Color.FromArgb(73, 85, 186);
            this.btnDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnDeleteRow.ForeColor = System.Drawing.Color.Gray;
            this.btnDeleteRow.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnDeleteRow.IconColor = System.Drawing.Color.White;
            this.btnDeleteRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDeleteRow.IconSize = 16;
            this.btnDeleteRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDeleteRow.Location = new System.Drawing.Point(102, 1);
            this.btnDeleteRow.Margin = new Padding(1, 0, 1, 0);
            this.btnDeleteRow.Name = "btnDeleteRow";
            this.btnDeleteRow.Size = new System.Drawing.Size(84, 28);
            this.btnDeleteRow.TabIndex = 1511;
            this.btnDeleteRow.Text = "Xóa dòng";
            this.btnDeleteRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDeleteRow.UseVisualStyleBackColor = true;
            this.btnDeleteRow.Click += btnDeleteRow_Click;
            // 
            // btnMoRong
            // 
            this.btnMoRong.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.btnMoRong.ContextMenuStrip = ctmMenuMore;
            this.btnMoRong.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnMoRong.ForeColor = System.Drawing.Color.Gray;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.CaretSquareRight;
            this.btnMoRong.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Location = new System.Drawing.Point(8, 1);
            this.btnMoRong.Margin = new Padding(1, 0, 1, 0);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Size = new System.Drawing.Size(92, 28);
            this.btnMoRong.TabIndex = 1521;
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseVisualStyleBackColor = true;
            this.btnMoRong.Click += btnMoRong_Click;
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnSearch.ForeColor = System.Drawing.Color.Gray;
            this.btnSearch.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.btnSearch.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnSearch.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSearch.IconSize = 22;
            this.btnSearch.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnSearch.Location = new System.Drawing.Point(186, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Padding = new Padding(1, 0, 1, 0);
            this.btnSearch.Size = new System.Drawing.Size(101, 34);
            this.btnSearch.TabIndex = 1520;
            this.btnSearch.Text = "Tìm C.Từ";
            this.btnSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSearch.UseVisualStyleBackColor = true;
            // 
            // ctmFrmTemplate
            // 
            ctmFrmTemplate.BackColor = System.Drawing.Color.White;
            ctmFrmTemplate.Font = new System.Drawing.Font("Segoe UI", 9F);
            ctmFrmTemplate.HasTlsGenExcel = false;
            ctmFrmTemplate.ImageScalingSize = new System.Drawing.Size(32, 32);
            ctmFrmTemplate.Name = "ctmFrmTemplate";
            ctmFrmTemplate.OnAudit = null;
            ctmFrmTemplate.Size = new System.Drawing.Size(221, 270);
            // 
            // flpTopLeft (Khu vực dàn ngang các Panel cạnh nhau)
            // 
            this.flpTopLeft.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.flpTopLeft.BackColor = System.Drawing.Color.White;
            this.flpTopLeft.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.flpTopLeft.Location = new System.Drawing.Point(9, 56);
            this.flpTopLeft.Name = "flpTopLeft";
            this.flpTopLeft.Size = new System.Drawing.Size(864, 148);
            this.flpTopLeft.TabIndex = 1523;
            // 
            // flpTopRight (Khu vực dàn ngang các Panel bên phải)
            // 
            this.flpTopRight.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.flpTopRight.BackColor = System.Drawing.Color.White;
            this.flpTopRight.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpTopRight.Location = new System.Drawing.Point(867, 55);
            this.flpTopRight.Name = "flpTopRight";
            this.flpTopRight.Size = new System.Drawing.Size(358, 148);
            this.flpTopRight.TabIndex = 1524;
            // 
            // SydaraFormChungTu
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(1240, 673);
            ContextMenuStrip = ctmFrmTemplate;
            Controls.Add(pnlBtnMore);
            Controls.Add(pnMore);
            Controls.Add(pnTop);
            Controls.Add(lblLineHeader);
            Controls.Add(pnlBottom);
            Controls.Add(tabFormInfo);
            this.Controls.Add(this.flpTopRight);
            this.Controls.Add(this.flpTopLeft);
            Font = new System.Drawing.Font("Segoe UI", 11.25F);
            Icon = global::PrineVo.Properties.Resources.logo;
            KeyPreview = true;
            ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            StartPosition = FormStartPosition.Manual;
            Name = "SydaraFormChungTu";
            Padding = new Padding(10, 55, 10, 10);
            Text = "Sydara Chứng từ";
            FormClosing += SydaraFormChungTu_FormClosing;
            Load += SydaraFormChungTu_Load;
            SizeChanged += SydaraFormChungTu_SizeChanged;
            KeyDown += SydaraFormChungTu_KeyDown;
            pnTop.ResumeLayout(false);
            ctmMenuMore.ResumeLayout(false);
            tabFormInfo.ResumeLayout(false);
            tabPageInfo.ResumeLayout(false);
            (g as System.ComponentModel.ISupportInitialize).EndInit();
            tabPageMore.ResumeLayout(false);
            pnlBottom.ResumeLayout(false);
            pnlBtnMore.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
