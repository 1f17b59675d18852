/*
 * Provides the shared window for voucher forms: a header of field panels, a line grid named g with
 * a footer, a toolbar and a bottom bar, with loading and saving handed to a FormChungTuEntity. The
 * constructor wires grid, tab, menu and key events; Load runs OnFormLoad, which checks access,
 * connects the entity, resolves the declared panels and renders fields; the first Shown then runs
 * Setupform and the plugins and posts the first load. Each entity state comes back through
 * OnFormState, which calls the New, Edit or ReadOnly hooks, binds the lines and sets the buttons
 * through EnableControl. Toolbar actions dispatch further loading actions, and F4 runs one async
 * save at a time, then reloads and notifies listeners. Import, Excel paste fill-in, row deletion,
 * queued print requests and header or footer layout round out the shell.
 */
using System.Text;
using FastReport.Data;
using MetroFramework;
using MetroFramework.Forms;
using System;
using PrineVo.ImportExport;
using PrineVo.Controls;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Diagnostics;
using TalriRo;
using TalriRo.Forms;
using WelteRex;
using PrineVo.FormExtensions;
using PrineVo.AuditLog;
using PrineVo.Controls.Grid;
using PrineVo.Reports;
using PrineVo.Forms.Preview;
using Win32Interop.Enums;
using Dapper;
using NLog;
using Keys = System.Windows.Forms.Keys;
using System.Drawing;
using System.Reflection;

namespace PrineVo.Forms
{
    /// <summary>
    /// Base UI shell for Sydara document forms.
    ///
    /// Data flow contract:
    /// - Loading data and applying DataLoading metadata live in Entity.Load.
    /// - Saving data lives in Save/AfterSave here or Entity.Update when the form is DataLoading-driven.
    /// - Form UI remains responsible for visual state and input controls only.
    /// </summary>
    public partial class SydaraChungTu : MetroForm, IFormEdit, IMenuName, ILogTraceOwner, IChungTuForm
    {
        /// <summary>
        /// Set only at the end of a completed OnFormLoad and cleared on the first Shown, so
        /// Setupform and LoadPlugins run once. If OnFormLoad closed the form or returned early, the
        /// flag stays false and Shown skips them.
        /// </summary>
        private bool pendingPostShownSetup;
        /// <summary>
        /// Same one-shot rule as pendingPostShownSetup, for RunInitialDataLoad. It is consumed in
        /// Shown before the call is posted, so a second Shown never loads the data again.
        /// </summary>
        private bool pendingInitialDataLoad;
        /// <summary>
        /// Lets several ScheduleNewModeFocus calls before the next idle collapse into one focus
        /// attempt. OnDispose detaches the idle handler, so a pending flag on a disposed form is
        /// never acted on.
        /// </summary>
        private bool pendingNewModeFocus;
        /// <summary>
        /// Guards SaveChungTuAsync against re-entry. btnF4_Click is async void, so a second F4
        /// while SaveDataAsync is awaited would start another save; the flag is set only after
        /// validation passes and is reset in the finally block.
        /// </summary>
        private bool saveInProgress;
        /// <summary>
        /// The first control passed to RegisterAutoFocusControl; later registrations are ignored.
        /// FindNewModeFocusTarget prefers it while it is still focusable.
        /// </summary>
        private Control autoFocusControl;
        /// <summary>
        /// Written only by SetImportVisible. The F7 hotkey and the menu Opening handler read this
        /// flag as well as btnF7.Available, so the form's request holds even if Available is set
        /// back to true elsewhere.
        /// </summary>
        private bool importHiddenByForm;          // ctmd 251: form ẩn Import (cái jg / cái jg tl)
        /// <summary>
        /// Runtime footer carriers built by EnsureFooterPanel. Both stay null until that first
        /// call, and flpFooter alone serves as the null test for the pair.
        /// </summary>
        private FlowLayoutPanel flpFooter;
        private FlowLayoutPanel flpFooterLeft;
        /// <summary>
        /// Filled lazily by the first IsGranted call that needs it and kept for the form's life;
        /// OnDispose clears it. Changes to settings made after that first call are not seen by this
        /// form.
        /// </summary>
        private IDictionary<string, RowFieldSetting> permissionSettings;
        /// <summary>
        /// Holds the subset of topLeft, topRight, bottomLeft and bottomRight that GetPanels
        /// declares. It drives panel visibility, z-order, the extra tab, the bottom split and the
        /// render hosts.
        /// </summary>
        private readonly HashSet<FieldCategory> declaredPanels = new HashSet<FieldCategory>();
        /// <summary>
        /// Makes EnsureDeclaredPanelsResolved run its body once. Resize can fire before Load, so
        /// whichever runs first fills declaredPanels.
        /// </summary>
        private bool declaredPanelsResolved;
        /// <summary>
        /// Set by SelectFirstGridCellAfterLoad and consumed by the next OnItemLoaded, whether or
        /// not the form is then in edit mode.
        /// </summary>
        private bool pendingSelectFirstGridCell;
        /// <summary>
        /// -1 means not captured yet. SydaraChungTu_Resize records pnTop's designer left, width and
        /// right margin on the first resize, then keeps that right margin on later resizes.
        /// </summary>
        private int originalPnTopLeft = -1;
        private int originalPnTopWidth = -1;
        private int pnTopRightMargin = -1;

        /// <summary>
        /// One static logger shared by every instance and by derived forms; messages tag the form
        /// with Name or ID1 to tell instances apart.
        /// </summary>
        protected static readonly NLog.Logger log = NLog.LogManager.GetLogger("FormCTNew");

        #region Properties

        /// <summary>
        /// Prefixes the form's Name so errors from several open vouchers can be told apart in the
        /// log.
        /// </summary>
        protected void LogError(Exception ex)
        {
            log.ErrorException($"[{Name}] Error: {ex.Message}", ex);
        }
        /// <summary>
        /// Goes through the Entity property rather than the field, so callers using the interface
        /// also trigger the edit-lock wiring.
        /// </summary>
        FormEntity IFormEdit.Entity => Entity;

        bool IChungTuForm.IsDisposed => base.IsDisposed;

        /// <summary>
        /// Each read re-points OnLockLostAction at this form and starts the edit lock if the entity
        /// holds none, so merely reading Entity has that effect. Code that reads the entity field
        /// directly skips it. After OnDispose the field is null and this returns null.
        /// </summary>
        public FormChungTuEntity Entity
        {
            get
            {
                WireEditLock(entity);
                return entity;
            }
        }

        /// <summary>
        /// A null entity is ignored. InitEditLock runs only when HasEditLock is false, so repeated
        /// reads of Entity do not restart an existing lock.
        /// </summary>
        protected void WireEditLock(FormChungTuEntity ent)
        {
            if (ent != null)
            {
                ent.OnLockLostAction = OnEditLockTimeout;
                if (!ent.HasEditLock)
                {
                    ent.InitEditLock(OnEditLockTimeout);
                }
            }
        }
        /// <summary>
        /// Created with the form; derived forms may replace it. OnDispose disposes it and sets it
        /// to null.
        /// </summary>
        protected FormChungTuEntity entity = new FormChungTuEntity();

        /// <summary>
        /// Counter, dtInfo, dtItem, Mode, IsCopy and strID1 all forward to Entity, so the form
        /// keeps no copy of its own. Each access also passes through WireEditLock.
        /// </summary>
        protected Counter Counter
        {
            get => Entity.Counter;
            set => Entity.Counter = value;
        }

        /// <summary>
        /// Bảng thông tin chung
        /// </summary>
        protected DataTable dtInfo
        {
            get => Entity.dtInfo;
            set => Entity.dtInfo = value;
        }

        /// <summary>
        /// Bảng chi tiết
        /// </summary>
        protected DataTable dtItem
        {
            get => Entity.dtItem;
            set => Entity.dtItem = value;
        }

        /// <summary>
        /// Chỉ định nút F4 đã bật hay chưa (để biết có lưu được hay không)
        /// </summary>
        protected bool BtnF4Enabled => this.btnF4.Enabled;

        protected Status_Form Mode
        {
            get => Entity.Mode;
            set => Entity.Mode = value;
        }

        public virtual bool IsCopy
        {
            get => Entity.IsCopy;
            set => Entity.IsCopy = value;
        }

        public bool IsNewForm => Entity.IsNewMode;

        public string lg => CurrentUser.Language;

        public string strID1
        {
            get => Entity.ID1;
            set => Entity.ID1 = value;
        }
        #endregion
        public string MenuName { get; set; }
        /// <summary>
        /// Maps ButtonEvent.Name to the button made by RegisterToolbarButtons. A repeated name
        /// overwrites the mapping, but both buttons stay in pnMore. QuickButtonVisible and
        /// QuickButtonEnabled look buttons up here.
        /// </summary>
        private Dictionary<string, Button> dicPnlMoreButtons = new Dictionary<string, Button>();

        /// <summary>
        /// Invoked after a successful save and reload with the saved ID1, so an opener can refresh
        /// its list.
        /// </summary>
        public Action<BKEditSavedAction> ReloadBangKeAction { get; set; }

        /// <summary>
        /// Đặt hàm điều hướng Trước/Sau tới bảng kê.
        /// Hàm nhận context hiện tại (ID/ID2/lọc), trả context mới với ID1 của phiếu
        /// cần mở tại Index tương ứng; trả null nếu không có phiếu tiếp theo.
        /// Chỉ form mở từ bảng kê mới đặt hàm này (ChungTu, SoQuy, QuyetToanCP).
        /// </summary>
        public Func<BangKeNavContext, BangKeNavContext> BangKeNavAction { get; set; }

        /// <summary>
        /// Context lọc/sắp xếp hiện tại của bảng kê.
        /// Cập nhật khi nhận kết quả từ BangKeNavAction, tái dùng cho lần bấm tiếp theo.
        /// </summary>
        private BangKeNavContext navContext = null;

        /// <summary>
        /// Default subtotal columns for g. OnFormLoad replaces, not merges, this set when
        /// SubTotalOns returns at least one name.
        /// </summary>
        protected System.Collections.Generic.HashSet<string> SubtotalCols = new System.Collections.Generic.HashSet<string> { "SoLuong", "ThanhTien", "SoLuongCW", "DoDai", "DoRong", "TienHang" };
        /// <summary>
        /// When true, UpdateExtraInfoTabVisibility keeps tabPageMore even with no bottom panel and
        /// no extra content.
        /// </summary>
        protected virtual bool ShowExtraInfoTab => false;

        /// <summary>
        /// Returning false stops AdoptDesignerFooterControls, so designer controls stay where they
        /// were placed in pnlBottom.
        /// </summary>
        protected virtual bool UseDynamicFooter => true;

        /// <summary>
        /// A value makes ApplyDynamicHeaderLayoutOverride resize the header panels and move the tab
        /// strip; null keeps the designer heights.
        /// </summary>
        protected virtual int? DynamicHeaderHeightOverride => null;

        /// <summary>
        /// Designer mode skips GetPanels entirely, leaving declaredPanels empty, so
        /// ApplyPanelVisibility hides all four field panels.
        /// </summary>
        protected virtual FormControlLayoutMode ControlLayoutMode => FormControlLayoutMode.Auto;

        /// <summary>
        /// True when at least one of the four panel categories was declared; reading it resolves
        /// the set first.
        /// </summary>
        protected bool HasDynamicPanels
        {
            get
            {
                EnsureDeclaredPanelsResolved();
                return declaredPanels.Count > 0;
            }
        }

        /// <summary>
        /// Reads GetPanels once and keeps only the four panel categories; a null list counts as
        /// empty, and footer categories are ignored here because footer fields come from property
        /// attributes. For example, [topLeft, footer, topLeft] yields {topLeft}.
        /// </summary>
        private void EnsureDeclaredPanelsResolved()
        {
            if (declaredPanelsResolved) return;

            var layoutMode = ControlLayoutMode;
            if (layoutMode == FormControlLayoutMode.Designer)
            {
                declaredPanelsResolved = true;
                return;
            }

            foreach (var category in GetPanels() ?? new List<FieldCategory>())
            {
                bool isPanel = category == FieldCategory.topLeft
                    || category == FieldCategory.topRight
                    || category == FieldCategory.bottomLeft
                    || category == FieldCategory.bottomRight;
                if (isPanel)
                {
                    declaredPanels.Add(category);
                }
            }

            // Only a warning is logged here; the set stays empty and declaredPanelsResolved is
            // still set, so the check never repeats.
            if (layoutMode == FormControlLayoutMode.DeclaredPanels && declaredPanels.Count == 0)
            {
                log.Warn("{0} declares panel layout without any valid panels; using designer layout.", GetType().Name);
            }
            declaredPanelsResolved = true;
        }

        /// <summary>
        /// Called once from OnFormLoad after the entity has the grid. Selection changes, added rows
        /// and edits reset the edit-lock idle timer, edits and copied rows recompute totals, and an
        /// Excel paste runs AfterPasteDataExcel.
        /// </summary>
        private void WireGridEvents()
        {
            // The grid's layout key is the form name plus the grid name; a form named
            // "SydaraChungTu" gives "SydaraChungTu.g". FormatGrid and the import path pass this
            // key to SetFormatGrid.
            g.GridViewName = Name + "." + g.Name;

            g.SelectionChanged += (s, ev) => Entity?.ResetEditLockTimer();
            g.UserAddedRow += (s, ev) => Entity?.ResetEditLockTimer();
            g.AfterEdit += (s, ev) =>
            {
                Entity?.ResetEditLockTimer();
                TinhTongTien();
                gFooter?.Invalidate();
            };
            g.DeleteRowAction = () => btnDeleteRow_Click(null, null);
            g.AfterCopyRows += (s, ev) => TinhTongTien();
            g.AfterCopyDataExcel += (s, ev) => AfterPasteDataExcel();
        }
        /// <summary>
        /// InitializeComponent must run first because every later line refers to designer controls.
        /// Sorting is shut off three ways: AllowUserSort, a BeforeSort handler that cancels, and
        /// NotSortable on every added column. KeyPreview lets any key on the form reset the
        /// edit-lock timer.
        /// </summary>
        public SydaraChungTu()
        {
            InitializeComponent();
            this.g.EnterTogglesCheckBox = false;
            ctmMenuMore?.StyleModernContextMenu();
            this.DoubleBuffered = true;
            // Double buffering and AllPaintingInWmPaint cut flicker while the many panels are
            // repainted during resize.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            this.UpdateStyles();
            this.ctmFrmTemplate.HasTlsGenExcel = false;
            this.ctmFrmTemplate.Form = this;
            this.ctmFrmTemplate.FlatGrid = g;
            this.g.AllowUserSort = false;
            // BeforeSort cancels any sort request that still reaches the grid; ColumnAdded marks
            // each new column NotSortable, including columns added later when data is bound.
            this.g.BeforeSort += g_BeforeSort;
            this.g.ColumnAdded += g_ColumnAdded;  // Tắt sort trên grid chứng từ
            Resize += SydaraChungTu_Resize;
            Shown += SydaraChungTu_Shown;
            tabFormInfo.SelectedIndexChanged += TabFormInfo_SelectedIndexChanged;
            tabPageMore.ClientSizeChanged += TabPageMore_ClientSizeChanged;

            tabPageInfo.ClientSizeChanged += TabPageInfo_ClientSizeChanged;

            ctmMenuMore.Opening += CtmMenuMore_Opening;
            tlsSaveAs.Click += TlsSaveAs_Click;

            g.DeleteRowAction = () => btnDeleteRow_Click(null, null);

            // Thu nho filter, chi hien khi mouse hover vao header
            g.HideFilter = false;
            g.ShowFilterIconOnHoverOnly = true;
            Entity.InitEditLock(OnEditLockTimeout);
            this.KeyPreview = true;
            // With KeyPreview on, this fires before the focused control sees the key, so typing
            // anywhere on the form counts as activity for the lock.
            this.KeyDown += (s, e) => Entity?.ResetEditLockTimer();

            log.Info("Form start load {0}", System.DateTime.Now);
        }


        /// <summary>
        /// Cancels unconditionally, so line order always matches the bound table.
        /// </summary>
        private void g_BeforeSort(object sender, FlatSortEventArgs e)
        {
            e.Cancel = true; // Cancel all sorting on chứng từ grid
        }

        /// <summary>
        /// Runs for every column added at any time, so columns generated after binding are also
        /// unsortable.
        /// </summary>
        private void g_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column != null)
            {
                e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        /// <summary>
        /// ApplyControls runs on every Shown; Setupform and the plugins run only on the first Shown
        /// after a completed load, with setup time logged. The first data load is posted with
        /// BeginInvoke, so it runs after Shown returns and the window has appeared.
        /// </summary>
        private void SydaraChungTu_Shown(object sender, EventArgs e)
        {
            if (DesignMode) return;
            ApplyControls();
            if (pendingPostShownSetup)
            {
                pendingPostShownSetup = false;
                var stopwatch = Stopwatch.StartNew();
                try
                {
                    Setupform();
                }
                finally
                {
                    stopwatch.Stop();
                    log.Info("Form setup complete in {0}", stopwatch.Elapsed);
                }
                LoadPlugins();
            }

            if (!pendingInitialDataLoad) return;
            pendingInitialDataLoad = false;
            BeginInvoke((System.Windows.Forms.MethodInvoker)RunInitialDataLoad);
        }

        /// <summary>
        /// Panel visibility and z-order are reapplied whenever the user switches tabs.
        /// </summary>
        private void TabFormInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DesignMode) return;
            ApplyControls();
        }

        /// <summary>
        /// Keeps the 70/30 bottom split in step with the tab page's size.
        /// </summary>
        private void TabPageMore_ClientSizeChanged(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                LayoutClassicExtraInfoPanels();
            }
        }

        /// <summary>
        /// The form and its four field panels are suspended around OnFormLoad so rendering many
        /// field controls lays out once. They are resumed in reverse order in the finally block,
        /// even when OnFormLoad closes the form. The right-click menu then gets its report-history
        /// and audit callbacks.
        /// </summary>
        private void SydaraChungTu_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            FlatGlobalLayout.ApplyThemeColorToControl(this);

            SuspendLayout();
            flpTopLeft.SuspendLayout();
            flpTopRight.SuspendLayout();
            flpBottomLeft.SuspendLayout();
            flpBottomRight.SuspendLayout();
            btnPrevRow.Visible = true;
            btnNextRow.Visible = true;
            try
            {
                ctmFrmTemplate.MenuName = MenuName;
                RegisterToolbarButtons();
                OnFormLoad();
            }
            finally
            {
                flpBottomRight.ResumeLayout(true);
                flpBottomLeft.ResumeLayout(true);
                flpTopRight.ResumeLayout(true);
                flpTopLeft.ResumeLayout(true);
                ResumeLayout(true);
            }

            // Phase: Bảng kê & report history — right-click "ctmFrmTemplate"
            ctmFrmTemplate.CanShowOutputHistory = () => !Entity.IsNewMode && !string.IsNullOrEmpty(Entity.ID1);
            ctmFrmTemplate.OnOutputHistory = () =>
            {
                if (Entity.IsNewMode || string.IsNullOrEmpty(Entity.ID1)) return;
                MainUI.Show(new ReportHistoryForm(Entity.ID1, Entity.ID2) { Owner = this }, multiple: true);
            };
            ctmFrmTemplate.OnAudit = () =>
            {
                ShowHistory();
            };
            log.Info("Form end load {0}", System.DateTime.Now);
        }

        /// <summary>
        /// Posted from Shown, so the form may already be gone; hence the disposal checks. It
        /// registers the processor, dispatches NewLoading or ReadOnlyLoading by IsNewForm, applies
        /// permissions, then enables controls unless the entity is in view mode.
        /// </summary>
        private void RunInitialDataLoad()
        {
            if (IsDisposed || Disposing) return;
            Entity.Processor?.Register(this, MenuName);
            Entity.DispatchDataLoading(new DataLoadingAction
            {
                State = IsNewForm ? FormEntityState.NewLoading : FormEntityState.ReadOnlyLoading
            });
            Entity?.Processor?.ApplyPermission(this, MenuName);

            if (Entity != null && !IsDisposed && !Disposing)
            {
                EnableControl(!Entity.IsViewMode);
            }
        }

        /// <summary>
        /// The version and access checks come first; either one closes the form and returns before
        /// the pending flags are set, so Shown does no setup or loading. The entity gets the view
        /// and save callbacks before Init and Subscribe, and panels are resolved before header
        /// sizing and field rendering.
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
                // With multi-machine use on, the count of distinct Version values in sys_Client
                // must be at most 1. Two clients on different versions give 2, so the warning
                // shows and the form closes.
                if (ThamSoHeThong.SuDungNhieuMay)
                {
                    //Kiểm tra phiên bản mới nhất
                    if (TalriRo.Fields.ToInt(Db.QueryScalar("SELECT count(DISTINCT Version) as total FROM dbo.sys_Client")) > 1)
                    {
                        Views.Msg.Warning("Bạn vui lòng nâng cấp phiên bản mới nhất cho các máy tính còn lại");
                        Close();
                        return;
                    }
                }
                // Access is checked by the form's Name, not by MenuName.
                if (!PrineVo.Menus.ModuleRegistry.CanAccessForm(Name))
                {
                    Views.Msg.AccessDenied();
                    Close();
                    return;
                }


                // Order matters: the view and grid, then the prepare and save callbacks, then
                // Init, and only then Subscribe, so OnFormState sees an initialised entity.
                Entity.SetFlatView(this, g);
                Entity.PrepareSaveAction = PrepareSaveData;
                Entity.SaveAction = Save;
                Entity.Init();
                Entity.Subscribe(OnFormState);

                EnsureDeclaredPanelsResolved();
                ApplyDynamicHeaderLayoutOverride();
                tabFormInfo.SelectedTab = DefaultActiveTab();
                // Places pnlBottom flush with the form's bottom edge using the current Height.
                pnlBottom.Location = new System.Drawing.Point(pnlBottom.Location.X, Height - pnlBottom.Height);
                // An existing voucher's title becomes its ID1, " - ", then the tile text; an ID1
                // of "X1" gives "X1 - " followed by that text.
                if (!string.IsNullOrEmpty(strID1) && !IsNewForm)
                {
                    Text = strID1 + " - " + PrineVo.I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName);
                }

                // An empty SubTotalOns keeps the six default subtotal columns.
                HashSet<string> st = SubTotalOns;
                if (st != null && st.Count > 0)
                {
                    this.SubtotalCols = st;
                }
                g.WithSubTotals(this.SubtotalCols);

                // The grid events and footer migration are wired before rendering, so fields
                // rendered into the footer land in panels that already exist.
                WireGridEvents();
                AdoptDesignerFooterControls();

                // Field rendering happens only when a panel or a footer property is declared.
                // Hosts are added only for declared panels, and both footer panels are created
                // whenever any footer field exists.
                bool hasFooterFields = HasDeclaredFooterFields();
                if (HasDynamicPanels || hasFooterFields)
                {
                    var ctx = new FieldRenderContext(FieldCategory.topLeft, this);
                    var hosts = new Dictionary<FieldCategory, Control>();
                    if (declaredPanels.Contains(FieldCategory.topLeft)) hosts[FieldCategory.topLeft] = flpTopLeft;
                    if (declaredPanels.Contains(FieldCategory.topRight)) hosts[FieldCategory.topRight] = flpTopRight;
                    if (declaredPanels.Contains(FieldCategory.bottomLeft)) hosts[FieldCategory.bottomLeft] = flpBottomLeft;
                    if (declaredPanels.Contains(FieldCategory.bottomRight)) hosts[FieldCategory.bottomRight] = flpBottomRight;
                    if (hasFooterFields)
                    {
                        hosts[FieldCategory.footer] = EnsureFooterPanel(FooterAlign.Right);
                        hosts[FieldCategory.footerLeft] = EnsureFooterPanel(FooterAlign.Left);
                    }
                    // Without a Processor, Render is skipped by the null-conditional call; the log
                    // records why footer fields are missing.
                    if (Entity.Processor == null && hasFooterFields)
                    {
                        log.Error("{0} declares footer fields but its entity has no Processor; footer controls will not be created.", GetType().Name);
                    }
                    Entity.Processor?.Render(this, ctx, MenuName, hosts);
                }

                // Set last, so they are only set when every check above passed.
                pendingPostShownSetup = true;
                pendingInitialDataLoad = true;
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Default is an empty set, which keeps SubtotalCols unchanged.
        /// </summary>
        protected virtual HashSet<string> SubTotalOns => new System.Collections.Generic.HashSet<string>();

        private readonly PluginHost<ChungTuPluginContext> pluginHost = new PluginHost<ChungTuPluginContext>();
        /// <summary>
        /// Empty until LoadPlugins runs on the first Shown, so plugins see no Ctrl keys before
        /// then.
        /// </summary>
        private IReadOnlyList<IFormPlugin<ChungTuPluginContext>> activePlugins = new List<IFormPlugin<ChungTuPluginContext>>();

        /// <summary>
        /// Hands the host the More menu, a loader for the plugin list, an initial context, a
        /// factory for fresh contexts, the trial gate and the separator; the list it returns is
        /// what KeyDown asks for key handling.
        /// </summary>
        private void LoadPlugins()
        {
            activePlugins = pluginHost.Attach(
                this,
                ctmMenuMore,
                () => ViewProvider.Instance?.Plugin?.LoadChungTuPlugins().AsFormPlugins(),
                ChungTuPluginContext.New(this, g),
                () => ChungTuPluginContext.New(this, g),
                EnsureNotTrial,
                tlsDeleteSeparator);
        }

        /// <summary>
        /// Entity notifications are marshalled with Invoke, so the caller waits until the UI work
        /// ends. Redraw and panel layout are suspended across the switch and restored in finally.
        /// New and Edit enable controls and rebind ID editors, Edit also runs AfterEdit, ReadOnly
        /// disables controls, and ItemLoaded binds lines and picks up a queued print.
        /// </summary>
        private void OnFormState(FormEntityAction state)
        {
            this.Invoke((Action)(() =>
            {
                var redrawScope = WinApis.SuspendRedraw(this);
                flpTopLeft.SuspendLayout();
                flpTopRight.SuspendLayout();
                flpBottomLeft.SuspendLayout();
                flpBottomRight.SuspendLayout();
                var stepTimer = Entity.LoadTimer;
                try
                {
                    switch (state.State)
                    {
                        case FormEntityState.NewLoaded:
                            stepTimer?.Mark("after load info", "UI");
                            NewMode();
                            stepTimer?.Mark("new mode", "UI");
                            Entity.FireMode(FormEntityMode.NewItem);
                            stepTimer?.Mark("fire new mode", "UI");
                            this.EnableControl(true);
                            BindIDControls();
                            stepTimer?.Mark("enable controls", "UI");
                            break;
                        case FormEntityState.EditLoaded:
                            stepTimer?.Mark("after load info", "UI");
                            EditMode();
                            stepTimer?.Mark("edit mode", "UI");
                            Entity.FireMode(FormEntityMode.EditItem);
                            stepTimer?.Mark("fire edit mode", "UI");
                            this.EnableControl(true);
                            AfterEdit();
                            BindIDControls();
                            stepTimer?.Mark("enable controls", "UI");
                            break;
                        case FormEntityState.ReadOnlyLoaded:
                            stepTimer?.Mark("after load info", "UI");
                            ReadOnlyMode();
                            stepTimer?.Mark("readonly mode", "UI");
                            Entity.FireMode(FormEntityMode.ViewItem);
                            stepTimer?.Mark("fire view mode", "UI");
                            this.EnableControl(false);
                            stepTimer?.Mark("enable controls", "UI");
                            break;
                        case FormEntityState.ItemLoaded:
                            stepTimer?.Mark("before bind items", "UI");
                            this.BindData();
                            ConsumePreviewPrintRequest();
                            stepTimer?.Mark("bind items", "UI");
                            break;
                        case FormEntityState.SetTitle:
                            Text = Entity.ID2;
                            break;
                        case FormEntityState.BindID:
                            BindIDControls();
                            break;
                    }
                }
                finally
                {
                    flpBottomRight.ResumeLayout(true);
                    flpBottomLeft.ResumeLayout(true);
                    flpTopRight.ResumeLayout(true);
                    flpTopLeft.ResumeLayout(true);
                    redrawScope.Dispose();
                }
                // Focus is scheduled only after layout and redraw resume, so the chosen control is
                // visible and placed when it gets focus.
                if (state.State == FormEntityState.ItemLoaded && Entity.IsNewMode)
                {
                    ScheduleNewModeFocus();
                }
            }));
        }

        /// <summary>
        /// Removing before adding keeps exactly one Idle subscription however often this is called.
        /// The focus then happens once, after pending messages are processed.
        /// </summary>
        private void ScheduleNewModeFocus()
        {
            pendingNewModeFocus = true;
            Application.Idle -= FocusNewModeControlOnIdle;
            Application.Idle += FocusNewModeControlOnIdle;
        }

        /// <summary>
        /// Unsubscribes first so the handler runs once per schedule even if focusing throws.
        /// </summary>
        private void FocusNewModeControlOnIdle(object sender, EventArgs e)
        {
            Application.Idle -= FocusNewModeControlOnIdle;
            if (!pendingNewModeFocus) return;
            pendingNewModeFocus = false;
            FocusNewModeControl();
        }

        /// <summary>
        /// First registration wins; null is ignored.
        /// </summary>
        public void RegisterAutoFocusControl(Control control)
        {
            if (control == null) return;
            if (autoFocusControl == null)
            {
                autoFocusControl = control;
            }
        }

        /// <summary>
        /// The registered control wins if it is alive and focusable. Otherwise the direct children
        /// of flpTopLeft and then flpTopRight are filtered and ordered by TabIndex; a topRight
        /// child with TabIndex 1 beats a topLeft child with TabIndex 3, and on a tie the topLeft
        /// child comes first because OrderBy is stable.
        /// </summary>
        private Control FindNewModeFocusTarget()
        {
            if (autoFocusControl != null && !autoFocusControl.IsDisposed && CanFocusNewModeControl(autoFocusControl))
            {
                return autoFocusControl;
            }
            return flpTopLeft.Controls
                .Cast<Control>()
                .Concat(flpTopRight.Controls.Cast<Control>())
                .Where(CanFocusNewModeControl)
                .OrderBy(c => c.TabIndex)
                .FirstOrDefault();
        }

        /// <summary>
        /// Only acts in new mode on a live form. A container target passes focus to its first
        /// tab-stop child through SelectNextControl, forward, nested, with no wrap; any other
        /// control gets Focus directly.
        /// </summary>
        private void FocusNewModeControl()
        {
            if (IsDisposed || Disposing || !Entity.IsNewMode) return;
            var target = FindNewModeFocusTarget();
            if (target == null) return;

            ActiveControl = target;
            target.Select();
            if (target is ContainerControl container)
            {
                container.SelectNextControl(null, true, true, true, false);
            }
            else
            {
                target.Focus();
            }
            log.Debug("New-mode focus target={0}, focused={1}, active={2}", target.Name, target.ContainsFocus, ActiveControl?.Name);
        }

        /// <summary>
        /// Visible is false when any parent is hidden, so controls on a hidden panel are skipped. A
        /// BaseEditor with AllowEdit false, such as txtID2 under auto-ID, is skipped too.
        /// </summary>
        private static bool CanFocusNewModeControl(Control control)
        {
            if (control == null || !control.Visible || !control.Enabled || !control.TabStop) return false;
            if (control is BaseEditor editor && !editor.AllowEdit) return false;
            return true;
        }


        /// <summary>
        /// Runs after the entity binds the ID values. Every descendant named txtID2 is found, not
        /// just the first; under auto-ID each BaseEditor among them becomes non-editable and leaves
        /// the tab order, which also keeps it out of new-mode focus.
        /// </summary>
        private void BindIDControls()
        {
            Entity.BindID(this);
            // Auto-ID: khi số ID tự sinh (Entity.IsAutoID) thì không cho sửa ID2.
            var editors = this.Controls.Find("txtID2", true);
            foreach (var ctrl in editors)
            {
                if (ctrl is BaseEditor e)
                {
                    e.AllowEdit = !Entity.IsAutoID;
                    e.TabStop = !Entity.IsAutoID;
                }
            }
        }

        /// <summary>
        /// Binds the lines first, then for a new voucher presets the approval columns on the header
        /// row. When DuyetCT is false for the counter code, status "97", the current user and the
        /// current time are written; otherwise only status "1". A string Tag becomes the title,
        /// else the tile text if it is non-empty.
        /// </summary>
        private void BindData()
        {
            OnItemLoaded();
            if (entity.IsNewMode)
            {
                if (!ThamSoHeThong.DuyetCT(entity.Counter.Code))
                {
                    TalriRo.CoreCols.SetValue("ApprovalStatus", Entity.drInfo, "97");
                    TalriRo.CoreCols.SetValue("ApprovedBy", Entity.drInfo, CurrentUser.User);
                    TalriRo.CoreCols.SetValue("ApprovedOn", Entity.drInfo, System.DateTime.Now);
                }
                else
                {
                    TalriRo.CoreCols.SetValue("ApprovalStatus", Entity.drInfo, "1");
                }
                string tileText = Tag as string;
                if (tileText != null)
                {
                    Text = tileText;
                }
                else
                {
                    string menu = PrineVo.I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName);
                    if (!string.IsNullOrEmpty(menu)) Text = menu;
                }
            }
        }

        /// <summary>
        /// A binding failure is logged, not rethrown; the finally block still formats the grid,
        /// resyncs the delete button in edit mode, sizes the last column and repaints the footer. A
        /// pending first-cell selection is posted only in edit mode, but the request is cleared
        /// either way.
        /// </summary>
        protected virtual void OnItemLoaded()
        {
            try
            {
                g.DataSource = Entity.dtItem;
            }
            catch (Exception ex)
            {
                log.Error("[{0}] Error while bind data {1}", Entity.ID1, ex.Message);
            }
            finally
            {
                FormatGrid();

                // On soft-refresh (sửa → lưu → reload) the grid is already in edit
                // mode; EnableControl has set AllowUserToDeleteRows again, so sync btnDeleteRow
                // to prevent it staying disabled.
                if (Entity != null && Entity.IsEditMode)
                {
                    g.EnableControl(true);
                    btnDeleteRow.Enabled = g.AllowUserToDeleteRows;
                }
                g.AdjustLastColumnWidth();
                gFooter?.Invalidate();
                if (pendingSelectFirstGridCell)
                {
                    pendingSelectFirstGridCell = false;
                    // Posted so the grid finishes binding and layout before CurrentCell is set.
                    if (Entity != null && Entity.IsEditMode)
                        BeginInvoke((System.Windows.Forms.MethodInvoker)SelectFirstEditableGridCell);
                }
            }
        }

        /// <summary>
        /// Sau khi dữ liệu form vừa binding-data xong, chỉ định dòng và cột đầu tiên ở data grid là vị trí current-row/cell
        /// </summary>
        protected void SelectFirstGridCellAfterLoad()
        {
            // Sets a flag only; it takes effect at the next ItemLoaded, and only if the form is
            // then in edit mode.
            pendingSelectFirstGridCell = true;
        }

        /// <summary>
        /// Picks the first visible, editable column by DisplayIndex, the on-screen order, not
        /// Index. With column 0 hidden, column 1 read-only, column 2 at DisplayIndex 5 and column 3
        /// at DisplayIndex 2, column 3 is chosen. Setting CurrentCell can throw, for example from
        /// cell validation, so failures are logged.
        /// </summary>
        private void SelectFirstEditableGridCell()
        {
            if (IsDisposed || Entity == null || !Entity.IsEditMode || g.ReadOnly || g.Rows.Count == 0) return;
            var column = g.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && !c.ReadOnly)
                .OrderBy(c => c.DisplayIndex)
                .FirstOrDefault();
            if (column == null) return;

            try
            {
                g.CurrentCell = g.Rows[0].Cells[column.Index];
            }
            catch (Exception ex)
            {
                log.Error("[{0}] Select first grid cell failed: {1}", Entity.ID1, ex);
            }
        }

        /// <summary>
        /// Form chỉ ấn hiển thị và không tham gia xử lý data-source
        /// </summary>
        /// <param name="ds_"></param>
        protected void ShowReportWithMeta(System.Windows.Forms.Form f, System.Data.DataSet ds_, string LoaiBaoCao_, PrineVo.ReportRequest reportMeta)
        {
            frmReport.ShowReportWithMeta(f, ds_, LoaiBaoCao_, reportMeta);
        }

        protected void ShowReport(System.Windows.Forms.Form f, System.Data.DataSet ds_, string LoaiBaoCao_ = null)
        {
            frmReport.ShowReport(f, ds_, LoaiBaoCao_);
        }

        /// <summary>
        /// Mỗi form nhập phải định nghĩa cách bố trí panel
        /// </summary>
        /// <returns></returns>
        protected virtual List<FieldCategory> GetPanels()
        {
            // An empty default list means no field panel is shown unless a derived form overrides
            // this.
            return new List<FieldCategory>();
        }

        #region Virtual Functions
        /// <summary>
        /// Called after edits, copied rows, paste, import, deletion and at the start of a save;
        /// derived forms put total recalculation here.
        /// </summary>
        protected virtual void TinhTongTien() { }

        /// <summary>
        /// A null return is also accepted; RegisterToolbarButtons then adds nothing.
        /// </summary>
        protected virtual List<ButtonEvent> GetToolbarButtons() { return new List<ButtonEvent>(); }

        protected void SetMoRongButtonVisible(bool visible)
        {
            btnMoRong.Visible = visible;
        }

        protected void SetDeleteRowButtonVisible(bool visible)
        {
            btnDeleteRow.Visible = visible;
        }

        /// <summary>
        /// Kiểm tra form có cho phép thao tác trên control có tên [controlName].
        /// SuperAdmin hoặc control không có setting → luôn true.
        /// </summary>
        protected bool IsGranted(string controlName)
        {
            // Super users are always granted, as is an empty control name.
            if (CurrentUser.IsSuper || string.IsNullOrEmpty(controlName))
            {
                return true;
            }

            // The settings are fetched once and cached. A control is denied only when a setting
            // exists for its name and has Enabled false; a missing name is allowed. With {"btnF5":
            // Enabled=false}, btnF5 is denied and btnF4 is allowed. The fallback map ignores case;
            // a map from GetSettings keeps its own comparer.
            if (permissionSettings == null)
            {
                permissionSettings = Entity?.Processor?.GetSettings(this, MenuName)
                    ?? new Dictionary<string, RowFieldSetting>(StringComparer.OrdinalIgnoreCase);
            }

            return !permissionSettings.TryGetValue(controlName, out var setting) || setting == null || setting.Enabled;
        }

        /// <summary>
        /// Button states follow the entity's mode, not the IsEnable argument, which only goes to g
        /// and SetEnableControl. View mode enables F2, F3, F5, F8, F9, Refresh, Prev and Next; edit
        /// mode enables Search, F4, F7 and Delete row, each permission-gated except Search.
        /// </summary>
        protected void EnableControl(bool IsEnable)
        {
            bool edit = Entity.IsEditMode;
            bool view = Entity.IsViewMode;

            btnF2.Enabled = view && IsGranted(btnF2.Name);
            btnF3.Enabled = view && IsGranted(btnF3.Name);
            btnSearch.Enabled = edit;
            btnF4.Enabled = edit && IsGranted(btnF4.Name);
            btnF5.Enabled = view && IsGranted(btnF5.Name);
            btnF7.Enabled = edit && IsGranted(btnF7.Name);
            btnF8.Enabled = view && IsGranted(btnF8.Name);
            btnF9.Enabled = view && IsGranted(btnF9.Name);
            btnRefresh.Enabled = view && IsGranted(btnRefresh.Name);
            btnDeleteRow.Enabled = edit && IsGranted(btnDeleteRow.Name);
            btnPrevRow.Enabled = view && IsGranted(btnPrevRow.Name);
            btnNextRow.Enabled = view && IsGranted(btnNextRow.Name);

            g.EnableControl(IsEnable);
            SetEnableControl(IsEnable);
            // Final word on the delete-row button — keep the disabled-state AND
            // the permission gate so SetEnableControl / future callers can't
            // accidentally re-enable a button the user doesn't have a permission for.
            btnDeleteRow.Enabled = g.AllowUserToDeleteRows && IsGranted(btnDeleteRow.Name);
        }

        /// <summary>
        /// Runs once on the first Shown after a completed load, timed in the log.
        /// </summary>
        protected virtual void Setupform() { }

        /// <summary>
        /// MaHang is required on lines only when dtItem has that column. SetFormatGrid uses the
        /// GridViewName key set in WireGridEvents.
        /// </summary>
        protected virtual void FormatGrid()
        {
            if (DataUtil.IsAllColumnExist(dtItem, new string[] { "MaHang" }))
            {
                g.aaColNotNull = "MaHang";
            }
            g.HideFilter = false;
            g.ShowFilterIconOnHoverOnly = true;
            g.SetFormatGrid(g.GridViewName);
        }

        /// <summary>
        /// Returns false when CheckKhoaSo reports true, and btnF2_Click then stays out of edit
        /// mode.
        /// </summary>
        protected virtual bool PreEdit()
        {
            return !entity.CheckKhoaSo();
        }

        /// <summary>
        /// NewMode, EditMode and ReadOnlyMode run inside OnFormState while redraw and panel layout
        /// are suspended, before the matching FireMode call.
        /// </summary>
        protected virtual void NewMode() { }

        protected virtual void EditMode() { }

        protected virtual void ReadOnlyMode() { }

        protected virtual void AfterEdit() { }

        protected virtual void SetEnableControl(bool IsEnable) { }

        /// <summary>
        /// A fresh StepTimer is set at the start of every save attempt.
        /// </summary>
        protected StepTimer CheckTimer { get; private set; }

        /// <summary>
        /// Commits the active cell edit, then calls aaDeleteRowNull. Returning false stops the save
        /// before saveInProgress is set; an override that skips base also skips both steps.
        /// </summary>
        protected virtual bool BeforeSave()
        {
            if (g != null)
            {
                g.FinishEditing(true);
            }
            g.aaDeleteRowNull();
            return true;
        }

        /// <summary>
        /// Handed to the entity in OnFormLoad as PrepareSaveAction and SaveAction; the entity
        /// decides when they are called.
        /// </summary>
        protected virtual void PrepareSaveData() { }

        protected virtual void Save(DbExecutor db) { }

        /// <summary>
        /// Runs after the post-save reload; it is the last step that releases the edit lock after a
        /// successful save.
        /// </summary>
        protected virtual void AfterSave()
        {
            Entity.ReleaseEditLock();
        }

        /// <summary>
        /// Close can run FormClosing handlers; any exception from them is logged instead of
        /// reaching the caller.
        /// </summary>
        public void DoClose()
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion
        /// <summary>
        /// The default name "ctmPrintReport" is shared by ShowExportMenu and ShowInAnMenu, both
        /// calling through here.
        /// </summary>
        protected System.Windows.Forms.ContextMenuStrip RegisterPrintMenuItem(List<ButtonEvent> actions, string name = "ctmPrintReport")
        {
            return UIBuilder.AttachContextMenu(this, components, name, actions);
        }

        /// <summary>
        /// Tạo các nút thuộc FlowPanel mở rộng (Bên trái nút Đóng)
        /// </summary>
        void RegisterToolbarButtons()
        {
            // Buttons are added in list order, each keyed by its name in dicPnlMoreButtons. Layout
            // is suspended during the loop and run once after ResumeLayout(false).
            List<ButtonEvent> acts = GetToolbarButtons();
            if (acts == null) return;

            pnMore.SuspendLayout();
            try
            {
                foreach (var v in acts)
                {
                    FlatButton btn = new FlatButton();
                    btn.AutoSize = true;
                    btn.ButtonDialog = ButtonDialog.Custom;
                    btn.Font = PrineVo.Controls.FlatGlobalLayout.ButtonFont;
                    // An icon is set only when the event names one, so text-only buttons keep the
                    // button's default.
                    if (v.IconChar != FontAwesome.Sharp.IconChar.None) btn.IconChar = v.IconChar;
                    btn.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                    btn.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
                    btn.FlatAppearance.BorderColor = btn.BorderColor;
                    btn.Location = new System.Drawing.Point(166, 4);
                    btn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
                    btn.Name = v.Name;
                    btn.Size = new System.Drawing.Size(121, 27);
                    btn.Tag = "L";
                    btn.Text = v.Text;
                    if (v.OnClick != null) btn.Click += v.OnClick;
                    btn.Enabled = true;
                    pnMore.Controls.Add(btn);

                    dicPnlMoreButtons[v.Name] = btn;
                }
            }
            finally
            {
                pnMore.ResumeLayout(false);
                pnMore.PerformLayout();
            }
        }

        /// <summary>
        /// IF ESC then close form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btnESC_Click(object sender, EventArgs e)
        {
            // Esc and the Close button both close through DoClose, which logs errors from Close.
            DoClose();
        }

        /// <summary>
        /// KeyCode ignores modifiers, so Ctrl+F2 still matches the F2 branch and never reaches
        /// plugins. F2 to F9 act only when the button is visible and enabled, so keys obey mode and
        /// permission; F7 uses IsImportAvailable instead. Ctrl keys go to plugins in order until
        /// one reports it handled the key.
        /// </summary>
        private void SydaraChungTu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1) { Views.ShowHelp(this); return; }
            if (e.KeyCode == Keys.Escape)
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
            else if (e.KeyCode == Keys.F7 && IsImportAvailable())
            {
                btnF7_Click(btnF7, EventArgs.Empty);
                e.Handled = true;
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
            else if (e.Control)
            {
                var keyCtx = ChungTuPluginContext.New(this, g);
                foreach (var kp in activePlugins.OfType<IKeyPlugin<ChungTuPluginContext>>())
                {
                    if (kp.HandleKey(keyCtx, e)) { e.Handled = true; break; }
                }
            }
        }

        /// <summary>
        /// The text of the first control named txtID1 wins over strID1; an empty ID opens nothing.
        /// Opening errors are logged.
        /// </summary>
        private void ShowHistory()
        {
            var txtID1 = this.Controls.Find("txtID1", true);
            string id1 = strID1;
            if (txtID1.Length > 0)
            {
                id1 = txtID1[0].Text;
            }
            if (!string.IsNullOrEmpty(id1))
            {
                try
                {
                    var frm = new PrineVo.AuditLog.AuditLogForm(id1, entity.EntityType) { Owner = this, Entity = entity };
                    MainUI.Show(frm, true);
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            }
        }

        protected virtual void btnMoRong_Click(object sender, EventArgs e)
        {
            btnMoRong.ShowContextMenu(ctmMenuMore);
        }

        /// <summary>
        /// Shared gate for plugins, voucher copy and attachments; on an account needing upgrade it
        /// shows a message and returns false.
        /// </summary>
        private static bool EnsureNotTrial()
        {
            if (PrineVo.CurrentUser.NeedUpgrade)
            {
                Views.Msg.NeedUpgrade();
                return false;
            }
            return true;
        }

        /// <summary>
        /// ctmd 251: btnF7 visible là admin gate (toggle), Available là state per-form.
        /// Hotkey F7 + ctmMenuMore phải AND cả 2 — gốc chỉ check .Visible nên reopen
        /// cùng phiếu sau khi form 1 đã ẩn vẫn trigger import (Available bị reset visual only).
        /// </summary>
        private bool IsImportAvailable()
        {
            // All three must hold: the form has not hidden import, the item is Available, and
            // EnableControl enabled it, which happens only in edit mode with permission.
            return !importHiddenByForm && btnF7.Available && btnF7.Enabled;
        }

        /// <summary>ctmd 251: form yêu cầu ẩn An Import (cái jg / tl). visible=false → ẩn.</summary>
        protected void SetImportVisible(bool visible)
        {
            // Stores the request as a flag as well as setting Available, so later checks do not
            // depend on the menu item alone.
            importHiddenByForm = !visible;
            btnF7.Available = visible;
        }

        /// <summary>
        /// Gate "Sao chép chứng từ" theo per-form opt-in.
        /// Default false → menu item tlsSaveAs bị ẩn, tránh logic sneaky DuyetCT/Huy reset.
        /// Form muốn bật override flag này return true và implement CopyVoucher().
        /// </summary>
        protected virtual bool CanCopyVoucher => false;

        /// <summary>Override to clone header + details; chỉ active khi CanCopyVoucher == true.</summary>
        protected virtual void CopyVoucher() { }

        /// <summary>
        /// Checks the opt-in again at click time, then the trial gate, before CopyVoucher runs.
        /// </summary>
        private void TlsSaveAs_Click(object sender, EventArgs e)
        {
            if (!CanCopyVoucher || !EnsureNotTrial()) return;
            CopyVoucher();
        }

        /// <summary>
        /// Runs before each display. Available reflects the item's own state even while the menu is
        /// closed, which Visible would not. The separator shows only when some non-separator item
        /// is available both above and below it; with attachment and Delete available it shows, and
        /// without Delete it hides. With no item available the menu does not open.
        /// </summary>
        private void CtmMenuMore_Opening(object sender, CancelEventArgs e)
        {
            if (!CanCopyVoucher)
            {
                tlsSaveAs.Available = false;
            }

            // ctmd 251: form ẩn Import (cái jg / cái jg tl) → ẩn cả btnF7 trong ctmMenuMore.
            if (importHiddenByForm)
            {
                btnF7.Available = false;
            }

            var items = ctmMenuMore.Items.Cast<ToolStripItem>().ToList();
            int idx = items.IndexOf(tlsDeleteSeparator);
            if (idx >= 0)
            {
                bool before = items.Take(idx).Any(i => !(i is ToolStripSeparator) && i.Available);
                bool after = items.Skip(idx + 1).Any(i => !(i is ToolStripSeparator) && i.Available);
                tlsDeleteSeparator.Available = before && after;
            }

            if (!items.Any(i => !(i is ToolStripSeparator) && i.Available))
                e.Cancel = true;
        }

        private void tlsAttachment_Click(object sender, EventArgs e)
        {
            // The attachment window is non-modal and owned by this form, keyed by strID1.
            if (!EnsureNotTrial()) return;

            var frm = new FormAttachment { ID1 = strID1, Kind = AttachmentKind.ChungTu };
            frm.Show(this);
        }

        /// <summary>
        /// Tải bản ghi mới nhất ra
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            // The lock is released and the voucher is reloaded read-only. Refresh is enabled only
            // in view mode, so this path does not run with an edit in progress.
            Entity.ReleaseEditLock();
            Mode = Status_Form.ReadOnlyForm;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.ReadOnlyLoading });
        }

        /// <summary>
        /// Tạo sự kiện tạo mới
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnF3_Click(object sender, EventArgs e)
        {
            //Nếu tạo mới
            IsCopy = false;
            // A new voucher always clears the copy flag before loading.
            Mode = Status_Form.NewForm;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.NewLoading });
        }

        /// <summary>
        /// Edit 1 phiếu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnF2_Click(object sender, EventArgs e)
        {
            // If Huy cannot be read, the empty catch leaves it treated as not cancelled. For a
            // cancelled voucher the user must agree to restore it. With approval checking on for
            // the counter, status 3 or 97 blocks editing with a warning.
            bool isHuyChungTu = false;

            try
            {
                //Phiếu đã bị xoá, bạn có muốn khôi phục ?
                isHuyChungTu = (1 == TalriRo.CoreCols.GetInt("Huy", entity.drInfo, 0));
            }
            catch { }

            if (isHuyChungTu && Views.Msg.Question("Phiếu đã bị xoá, bạn có muốn khôi phục ?") != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            //Kiểm tra nếu phiếu bật bán quyền xét duyệt thì mới kiểm tra trạng thái duyệt để sửa
            if (ThamSoHeThong.CheckXetDuyet(Counter.Code, Counter.MaCounter))
            {
                int approvalStatus = TalriRo.CoreCols.GetInt("ApprovalStatus", entity.drInfo, 0);

                if (approvalStatus == 3)
                {
                    Views.Msg.Warning("Phiếu đang đề nghị duyệt, không được sửa");
                    return;
                }
                else if (approvalStatus == 97)
                {
                    Views.Msg.Warning("Phiếu đã được duyệt, không được sửa");
                    return;
                }
            }

            //Kiểm tra những điều kiện đặc biệt.
            if (PreEdit())
            {
                Entity.TryAcquireEditLock();
                Mode = Status_Form.UpdateForm;
                Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.EditLoading });

                if (isHuyChungTu)
                {
                    TalriRo.CoreCols.SetValue("Huy", entity.drInfo, 0);
                }

                try
                {
                    foreach (DataRow row in entity.dtItem.Rows)
                    {
                        TalriRo.CoreCols.SetValue("Huy", row, 0);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Xóa chứng từ. Hàm cho phép override
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btnF5_Click(object sender, EventArgs e)
        {
            // The base only blocks status 3 or 97 with warnings when approval control is on; it
            // deletes nothing, leaving deletion to overrides.
            if (ThamSoHeThong.QLXetDuyet)
            {
                int approvalStatus = TalriRo.CoreCols.GetInt("ApprovalStatus", entity.drInfo, 0);

                if (approvalStatus == 3)
                {
                    Views.Msg.Warning("Phiếu đang đề nghị duyệt, không được xóa");
                    return;
                }
                else if (approvalStatus == 97)
                {
                    Views.Msg.Warning("Phiếu đã được duyệt, không được xóa");
                    return;
                }
            }
        }

        public string LogTraceId => entity?.LogTraceId;

        /// <summary>
        /// Ẩn hiện form import || Gửi Excel
        /// Không cần thiết phải biết chứng từ đầu vào
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btnF7_Click(object sender, EventArgs e)
        {
            // The click and the F7 key both go through ShowImport, which overrides can replace.
            ShowImport();
        }

        /// <summary>
        /// Ẩn hiện form import || Gửi Excel
        /// Cần nhận [this] programe để lọc chứng từ phù hợp
        /// </summary>
        protected virtual void ShowImport()
        {
            // The stepper gets the header table and the target line table. On completion, mapped
            // master columns are copied from the first imported master row into the first header
            // row only when both tables have rows and dtInfo has the column; the imported detail
            // table replaces g's DataSource, and formatting is reapplied in finally.
            var frm = new TalriRo.Forms.DorvoTixStepper(dtInfo, GetTableForImport());
            frm.FormName = Name;
            frm.TargetFlatGrid = g;
            frm.OnDone = (master, detail) =>
            {
                // Master: only overwrite columns declared via MasterMappedColumns/MasterHint so view-owned defaults survive.
                try
                {
                    if (master != null && master.Rows.Count > 0 && dtInfo != null && dtInfo.Rows.Count > 0)
                    {
                        foreach (var col in frm.MasterMappedColumns)
                        {
                            if (dtInfo.Columns.Contains(col)) dtInfo.Rows[0][col] = master.Rows[0][col];
                        }
                    }
                    g.DataSource = detail;
                }
                finally
                {
                    g.SetFormatGrid(g.GridViewName);
                }

                // Re-eval calc columns per row — Addnew snapshots zero, so the imported numbers can't be computed until after DataSource is bound.
                if (g != null)
                {
                    // The variant column defaults to "MaBienThe". The new-row placeholder and rows
                    // without a DataRow are skipped. A failed row is logged and skipped instead of
                    // ending the loop. Each line first gets what the form gives a typed line (its
                    // AfterAddRow: the header's warehouse, ...) under the values it brought, then
                    // every computed column from its variant and its mapped columns.
                    string varCol = frm.VariantColumnName ?? "MaBienThe";
                    for (int i = 0; i < g.Rows.Count; i++)
                    {
                        DataRow dr = g.GetDataRow(i);
                        if (g.Rows[i].IsNewRow || dr == null) continue;
                        try
                        {
                            // Trace with a line imported as MaBienThe "A", SoLuong 2 and MaKho
                            // DBNull: defaults and AfterAddRow may set SoLuong 0 and MaKho from
                            // the header; the restore loop puts SoLuong back to 2 and leaves MaKho
                            // at its default because the imported value was DBNull. Read-only
                            // columns keep what the defaults gave them.
                            object[] imported = dr.ItemArray;
                            g.ApplyDefaultValuesToNewRow(g.Rows[i]);
                            g.RaiseAfterAddRowEvent(i);
                            for (int c = 0; c < imported.Length; c++)
                                if (imported[c] != DBNull.Value && !dr.Table.Columns[c].ReadOnly) dr[c] = imported[c];
                            g.EvalAll(g.Rows[i], varCol);
                            foreach (string col in frm.DetailMappedColumns) g.EvalAll(g.Rows[i], col);
                        }
                        catch (Exception ex) { log.Warn("[{0}] Eval after import failed at row {1}: {2}", Name, i, ex.Message); }
                    }
                }

                // Paste fill-in runs last, after calculated columns are evaluated, and the true
                // result tells the stepper the data was accepted.
                AfterPasteDataExcel();
                return true;
            };
            ShowImport(frm);
        }

        protected virtual DataTable GetTableForImport()
        {
            // The default target shape for import is the entity's line table.
            return entity.dtItem;
        }

        /// <summary>
        /// Form dùng để import data. Child form không override hàm này nếu không có yêu cầu đặc biệt
        /// </summary>
        protected virtual ImportEntityTemplate GetImportTemplate()
        {
            // Mặc định lấy từ SO_ImportEntity_Template theo flag gán vào Entity;
            // child form vẫn có thể override nếu cần cấu hình tay riêng.
            return FormChungTuEntity.NewImportTemplate?.Invoke(entity);
        }

        protected void ShowImport(Form frm)
        {
            // Shown non-modally with no owner, so the voucher stays usable while the import window
            // is open.
            frm.Show();
        }

        //Hàm ngầm định cho form con override code in phiếu.
        protected virtual void btnF8_Click(object sender, EventArgs e)
        {
            // Exports the header table with an empty file name; derived forms override this for
            // their own output.
            ShowExport(dtInfo);
        }

        protected void ShowExportMenu(List<ButtonEvent> actions)
        {
            // Each call builds the menu through RegisterPrintMenuItem with the default name and
            // drops it under btnF8.
            var printMenu = RegisterPrintMenuItem(actions);
            btnF8.ShowContextMenu(printMenu);
        }

        protected void ShowExport(DataTable dt)
        {
            ShowExport(dt, "");
        }

        protected void ShowExport(DataTable dt, string fileName)
        {
            // Export also gets g and btnF8, so export menus can be anchored to the button.
            ReportProcessor.DoExportVoucher(this, components, g, btnF8, dt, fileName);
        }

        /// <summary>
        /// The default print does nothing; PrintRequestedOnIdle calls this same handler for queued
        /// print requests.
        /// </summary>
        protected virtual void btnF9_Click(object sender, EventArgs e) { }

        protected void ShowInAnMenu(List<ButtonEvent> actions)
        {
            // Like ShowExportMenu, but anchored under btnF9 with the same default menu name.
            var printMenu = RegisterPrintMenuItem(actions);
            btnF9.ShowContextMenu(printMenu);
        }

        /// <summary>
        /// Under Mono a Form validates every child control when it closes,
        /// where .NET validates only the active one (Validate(true)); a read-only date editor, whose
        /// picker cancels Validating, kept a saved voucher from closing.
        /// </summary>
        public override bool ValidateChildren() => Type.GetType("Mono.Runtime") != null ? Validate(true) : base.ValidateChildren();

        private void SydaraChungTu_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close prompt appears only when g is visible, the entity is in edit mode and
            // g.Table has rows; an empty grid in edit mode closes without asking. Answering No
            // cancels the close and keeps the lock; every other path releases it.
            if (g != null && g.Visible && entity != null && entity.IsEditMode)
            {
                DataTable dt = g.Table;
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (Views.Msg.QuestionClose() == DialogResult.No)
                    {
                        // User canceled close: keep the form open and keep the lock
                        if (!IsDisposed)
                        {
                            e.Cancel = true;
                        }
                        return;
                    }
                    else
                    {
                        // User agreed to close: release lock
                        entity?.ReleaseEditLock();
                        return;
                    }
                }
            }

            // Normal close, release lock and allow closing
            entity?.ReleaseEditLock();
        }

        private void SydaraChungTu_SizeChanged(object sender, EventArgs e)
        {
            // Centres the loading label using integer halves: width 1240 and label 101 give x 620
            // - 50 = 570; height 673 and label 94 give y 336 - 47 = 289.
            lblLoading.Location = new System.Drawing.Point(Width / 2 - this.lblLoading.Width / 2, Height / 2 - this.lblLoading.Height / 2);
            LayoutGridAndFooter();
        }

        private void TabPageInfo_ClientSizeChanged(object sender, EventArgs e)
        {
            LayoutGridAndFooter();
        }

        /// <summary>
        /// The grid keeps its current left and top, both clamped to zero or more, and mirrors the
        /// left margin on the right. With a client of 1226x373, g at (10,27) and a 28 px footer:
        /// width 1206, grid height 373-27-28-5 = 313, footer at y 340. Both sizes have a floor of
        /// 50.
        /// </summary>
        private void LayoutGridAndFooter()
        {
            if (g == null || gFooter == null || tabPageInfo == null) return;
            int x = Math.Max(0, g.Left);
            int y = Math.Max(0, g.Top);
            int h = gFooter.Height;

            var client = tabPageInfo.ClientSize;
            int w = Math.Max(50, client.Width - x * 2);
            int gridH = Math.Max(50, client.Height - y - h - 5);

            g.SetBounds(x, y, w, gridH);
            gFooter.SetBounds(x, g.Bottom, w, h);
            g.AdjustLastColumnWidth();
        }

        /// <summary>
        /// Previous row button click event handler.
        /// Navigates to the previous voucher (navigateToNext = false).
        /// </summary>
        private void btnPrevRow_Click(object sender, EventArgs e)
        {
            NavigateToRow(false);
        }

        /// <summary>
        /// Next row button click event handler.
        /// Navigates to the next voucher (navigateToNext = true).
        /// </summary>
        private void btnNextRow_Click(object sender, EventArgs e)
        {
            NavigateToRow(true);
        }

        /// <summary>
        /// Navigates to the next or previous voucher.
        /// </summary>
        /// <param name="navigateToNext">true to navigate to next voucher, false to navigate to previous voucher</param>
        private void NavigateToRow(bool navigateToNext)
        {
            // Guard: không có context → không có event, bỏ qua.
            if (BangKeNavAction == null) return;

            // Chỉ điều hướng khi đang ở chế độ xem.
            if (!Entity.IsViewMode) return;

            // The first press seeds the context from the current voucher. Success needs a non-null
            // result, a changed Index and a non-empty ID1; for example Index 4 moving next to
            // Index 5 with ID1 "X1" reloads X1 read-only. A null result also drops navContext, so
            // the next press starts again from the current voucher.
            if (navContext == null)
            {
                navContext = new BangKeNavContext { ID1 = entity.ID1, ID2 = entity.ID2 };
            }
            navContext.MoveNext = navigateToNext;

            int oldIndex = navContext.Index;
            navContext = BangKeNavAction(navContext);

            if (navContext != null && navContext.Index != oldIndex && !string.IsNullOrEmpty(navContext.ID1))
            {
                Entity.ReleaseEditLock();
                strID1 = navContext.ID1;
                Mode = Status_Form.ReadOnlyForm;
                Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.ReadOnlyLoading });
                if (!string.IsNullOrEmpty(strID1))
                {
                    Text = navContext.ID2;
                }
            }
            else
            {
                string direction = navigateToNext ? "sau" : "trước";
                Views.Msg.Info("Không có chứng từ " + direction + " tiếp theo.");
            }
        }

        /// <summary>
        /// Triggered by Entity.OnLockLost when another user opens this voucher for edit.
        /// Shows a warning that saving may overwrite the other user's work.
        /// </summary>
        private void OnEditLockTimeout(string otherUser)
        {
            // Lock timeouts can be raised off the UI thread, so the call re-posts itself with
            // BeginInvoke. A hidden or disposed form shows nothing.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => OnEditLockTimeout(otherUser)));
                return;
            }

            if (IsDisposed || !Visible) return;

            // Lock timeout fires from a Timer tick. In the common case the form is already
            // in read-only mode. Only warn when it is actually in edit mode.
            if (!Entity.IsEditMode) return;

            // With no name, a generic phrase is used; otherwise the name is quoted into the
            // message.
            string who = string.IsNullOrEmpty(otherUser) ? "ng\u01B0\u1EDDi d\u00F9ng kh\u00E1c" : $"ng\u01B0\u1EDDi d\u00F9ng '{otherUser}'";
            Views.Msg.Warning(
                $"Trong th\u1EDDi gian b\u1EA1n kh\u00F4ng thao t\u00E1c (qu\u00E1 {15} ph\u00FAt), " +
                $"ch\u1EE9ng t\u1EEB n\u00E0y \u0111\u00E3 \u0111\u01B0\u1EE3c {who} m\u1EDF s\u1EEDa.\n" +
                "L\u01B0u \u00FD: D\u1EEF li\u1EC7u c\u1EE7a b\u1EA1n v\u1EABn c\u00F3 th\u1EC3 l\u01B0u nh\u01B0ng c\u00F3 th\u1EC3 ghi \u0111\u00E8 c\u00E1c thay \u0111\u1ED5i c\u1EE7a ng\u01B0\u1EDDi d\u00F9ng n\u00E0y.");
        }

        /// <summary>
        /// Removing before adding keeps one subscription to the static event when the handle is
        /// recreated; OnHandleDestroyed removes it so the static event stops reaching this form.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            VoucherPrintRequests.Requested -= VoucherPrintRequests_Requested;
            VoucherPrintRequests.Requested += VoucherPrintRequests_Requested;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            VoucherPrintRequests.Requested -= VoucherPrintRequests_Requested;
            Application.Idle -= PrintRequestedOnIdle;
            base.OnHandleDestroyed(e);
        }

        private void VoucherPrintRequests_Requested(object sender, VoucherPrintRequestEventArgs e)
        {
            // A request already handled by another form is skipped. Only a loaded, non-copy
            // voucher whose ID1 matches, ignoring case, claims it by setting Handled, so one form
            // prints per request.
            if (e.Handled || IsDisposed || Disposing) return;
            var ent = entity;
            if (ent == null || ent.IsNewMode || ent.IsCopy
                || !string.Equals(ent.ID1, e.ID1, StringComparison.OrdinalIgnoreCase))
                return;
            e.Handled = true;
            SchedulePreviewPrint();
        }

        private void ConsumePreviewPrintRequest()
        {
            var ent = entity;
            // Picks up a request queued for this ID1 before its lines were loaded; it is checked
            // at each ItemLoaded.
            if (ent != null && !ent.IsNewMode && VoucherPrintRequests.TryConsume(ent.ID1))
                SchedulePreviewPrint();
        }

        private void SchedulePreviewPrint()
        {
            // Same idle pattern as new-mode focus: several requests before the next idle collapse
            // into one print.
            pendingPreviewPrint = true;
            Application.Idle -= PrintRequestedOnIdle;
            Application.Idle += PrintRequestedOnIdle;
        }

        /// <summary>
        /// The flag is cleared before the checks, so a request on a form not in view mode, or with
        /// F9 hidden or disabled, is logged and dropped, not retried.
        /// </summary>
        private void PrintRequestedOnIdle(object sender, EventArgs e)
        {
            Application.Idle -= PrintRequestedOnIdle;
            if (!pendingPreviewPrint || IsDisposed || Disposing) return;
            pendingPreviewPrint = false;
            if (entity == null || !entity.IsViewMode || !btnF9.Visible || !btnF9.Enabled)
            {
                log.Info("[{0}] B\u1ECF qua In t\u1EEB preview b\u1EA3ng k\u00EA: ch\u1EE9ng t\u1EEB kh\u00F4ng \u1EDF ch\u1EBF \u0111\u1ED9 xem ho\u1EB7c n\u00FAt In b\u1ECB \u1EA9n/kh\u00F3a", Name);
                return;
            }
            btnF9_Click(btnF9, EventArgs.Empty);
        }
        /// <summary>
        /// Phương thức xóa bỏ tất cả các thành phần và controls được sử dụng trên form
        /// Dàng buộc các form con tự xóa bỏ các thành phần và giải phóng bộ nhớ cho ứng dụng
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container goes first, then the base form; OnDispose runs last, after
            // the controls are already disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            OnDispose();
        }

        /// <summary>
        /// Set by SchedulePreviewPrint and read once by PrintRequestedOnIdle.
        /// </summary>
        private bool pendingPreviewPrint;

        /// <summary>
        /// Removes the idle focus handler, drops caches, disposes the entity and sets the field to
        /// null, so Entity returns null afterwards, and clears the list callbacks. Errors are
        /// logged so disposal carries on. The print idle handler is removed in OnHandleDestroyed.
        /// </summary>
        protected virtual void OnDispose()
        {
            try
            {
                Application.Idle -= FocusNewModeControlOnIdle;
                autoFocusControl = null;
                permissionSettings = null;
                entity?.Dispose();
                entity = null;
                if (dicPnlMoreButtons != null)
                {
                    dicPnlMoreButtons.Clear();
                    dicPnlMoreButtons = null;
                }
                ReloadBangKeAction = null;
                BangKeNavAction = null;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        #region Designer

        /// <summary>
        /// pnTop flows right to left, so btnESC sits at the right edge and the button order reads
        /// backwards from the Add calls. The More menu item order, copy, attachment, import,
        /// separator, delete, is what CtmMenuMore_Opening relies on when it decides whether the
        /// separator shows.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnTop = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            this.btnRefresh = new FontAwesome.Sharp.NormalButton();
            this.btnMoRong = new FontAwesome.Sharp.IconButton();
            this.ctmMenuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsSaveAs = new FontAwesome.Sharp.IconMenuItem();
            this.tlsAttachment = new FontAwesome.Sharp.IconMenuItem();
            this.btnF7 = new FontAwesome.Sharp.IconMenuItem();
            this.tlsDeleteSeparator = new ToolStripSeparator();
            this.btnF5 = new FontAwesome.Sharp.IconMenuItem();
            this.btnF8 = new FontAwesome.Sharp.NormalButton();
            this.btnF9 = new FontAwesome.Sharp.NormalButton();
            this.btnF4 = new FontAwesome.Sharp.NormalButton();
            this.btnF2 = new FontAwesome.Sharp.NormalButton();
            this.btnF3 = new FontAwesome.Sharp.NormalButton();
            this.btnNextRow = new FontAwesome.Sharp.NormalButton();
            this.btnPrevRow = new FontAwesome.Sharp.NormalButton();
            this.lblLineHeader = new System.Windows.Forms.Label();
            this.tabFormInfo = new PrineVo.Controls.FlatTabControl();
            this.tabPageInfo = new MetroFramework.Controls.MetroTabPage();
            this.lblLoading = new System.Windows.Forms.Label();
            this.g = new PrineVo.FlatGrid();
            this.gFooter = new PrineVo.Controls.Grid.FlatGridFooter();
            this.tabPageMore = new MetroFramework.Controls.MetroTabPage();
            this.flpBottomLeft = new PrineVo.Controls.SydaraFieldGrid();
            this.flpBottomRight = new PrineVo.Controls.SydaraFieldGrid();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lbllinebottom = new System.Windows.Forms.Label();
            this.pnMore = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.pnlBtnMore = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.btnDeleteRow = new FontAwesome.Sharp.IconButton();
            this.btnSearch = new FontAwesome.Sharp.IconButton();
            this.ctmFrmTemplate = new PrineVo.FlatSettingMenuStrip(this.components);
            this.flpTopLeft = new PrineVo.Controls.SydaraFieldGrid();
            this.flpTopRight = new PrineVo.Controls.SydaraFieldGrid();
            this.pnTop.SuspendLayout();
            this.ctmMenuMore.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.tabPageMore.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlBtnMore.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnTop
            // 
            this.pnTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnTop.BackColor = System.Drawing.Color.White;
            this.pnTop.Controls.Add(this.btnESC);
            this.pnTop.Controls.Add(this.btnRefresh);
            this.pnTop.Controls.Add(this.btnMoRong);
            this.pnTop.Controls.Add(this.btnF8);
            this.pnTop.Controls.Add(this.btnF9);
            this.pnTop.Controls.Add(this.btnF4);
            this.pnTop.Controls.Add(this.btnF2);
            this.pnTop.Controls.Add(this.btnF3);
            this.pnTop.Controls.Add(this.btnNextRow);
            this.pnTop.Controls.Add(this.btnPrevRow);
            this.pnTop.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnTop.Location = new System.Drawing.Point(16, 1);
            this.pnTop.Margin = new System.Windows.Forms.Padding(1, 2, 1, 1);
            this.pnTop.Name = "pnTop";
            this.pnTop.Padding = new System.Windows.Forms.Padding(1, 4, 1, 1);
            this.pnTop.Size = new System.Drawing.Size(1220, 48);
            this.pnTop.TabIndex = 2;
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnESC.Location = new System.Drawing.Point(1128, 7);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnESC.Size = new System.Drawing.Size(87, 34);
            this.btnESC.TabIndex = 1520;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseThemeColor = true;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.BackColor = System.Drawing.Color.White;
            this.btnRefresh.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnRefresh.BorderRadius = 5;
            this.btnRefresh.BorderSize = 1;
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnRefresh.ForeColor = System.Drawing.Color.Gray;
            this.btnRefresh.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            this.btnRefresh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnRefresh.IconSize = 22;
            this.btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefresh.Kind = FontAwesome.Sharp.ButtonKind.BtnRefresh;
            this.btnRefresh.Location = new System.Drawing.Point(1016, 7);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnRefresh.Size = new System.Drawing.Size(106, 34);
            this.btnRefresh.TabIndex = 1516;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRefresh.UseThemeColor = true;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnMoRong
            // 
            this.btnMoRong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoRong.ContextMenuStrip = this.ctmMenuMore;
            this.btnMoRong.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnMoRong.ForeColor = System.Drawing.Color.Gray;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.Ellipsis;
            this.btnMoRong.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Location = new System.Drawing.Point(908, 7);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Size = new System.Drawing.Size(102, 34);
            this.btnMoRong.TabIndex = 1521;
            this.btnMoRong.Text = "Khác";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseVisualStyleBackColor = true;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // ctmMenuMore
            // 
            this.ctmMenuMore.BackColor = System.Drawing.Color.White;
            this.ctmMenuMore.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.ctmMenuMore.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsSaveAs,
            this.tlsAttachment,
            this.btnF7,
            this.tlsDeleteSeparator,
            this.btnF5});
            this.ctmMenuMore.Name = "ctmMenuBottom";
            this.ctmMenuMore.Size = new System.Drawing.Size(203, 210);
            // 
            // tlsSaveAs
            // 
            this.tlsSaveAs.IconChar = FontAwesome.Sharp.IconChar.Copy;
            this.tlsSaveAs.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsSaveAs.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsSaveAs.IconSize = 32;
            this.tlsSaveAs.Name = "tlsSaveAs";
            this.tlsSaveAs.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tlsSaveAs.Size = new System.Drawing.Size(214, 50);
            this.tlsSaveAs.Text = "Sao chép chứng từ";
            // 
            // tlsAttachment
            // 
            this.tlsAttachment.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.tlsAttachment.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsAttachment.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsAttachment.IconSize = 32;
            this.tlsAttachment.Name = "tlsAttachment";
            this.tlsAttachment.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tlsAttachment.Size = new System.Drawing.Size(214, 50);
            this.tlsAttachment.Text = "Đính kèm file";
            this.tlsAttachment.Click += new System.EventHandler(this.tlsAttachment_Click);
            // 
            // btnF7
            // 
            this.btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnF7.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF7.IconSize = 32;
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.btnF7.Size = new System.Drawing.Size(214, 50);
            this.btnF7.Text = "Import (F7)";
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // tlsDeleteSeparator
            // 
            this.tlsDeleteSeparator.Name = "tlsDeleteSeparator";
            this.tlsDeleteSeparator.Size = new System.Drawing.Size(199, 6);
            // 
            // btnF5
            // 
            this.btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
            this.btnF5.IconColor = System.Drawing.Color.Firebrick;
            this.btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF5.IconSize = 32;
            this.btnF5.Name = "btnF5";
            this.btnF5.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.btnF5.Size = new System.Drawing.Size(214, 50);
            this.btnF5.Text = "Xóa chứng từ";
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // btnF8
            // 
            this.btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnF8.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Kind = FontAwesome.Sharp.ButtonKind.BtnF8;
            this.btnF8.Location = new System.Drawing.Point(769, 7);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnF8.Size = new System.Drawing.Size(133, 34);
            this.btnF8.TabIndex = 1519;
            this.btnF8.Text = "Export(F8)";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseThemeColor = true;
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnF9
            // 
            this.btnF9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF9.BackColor = System.Drawing.Color.White;
            this.btnF9.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnF9.BorderRadius = 5;
            this.btnF9.BorderSize = 1;
            this.btnF9.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnF9.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF9.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnF9.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF9.IconSize = 22;
            this.btnF9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF9.Kind = FontAwesome.Sharp.ButtonKind.BtnF9;
            this.btnF9.Location = new System.Drawing.Point(657, 7);
            this.btnF9.Name = "btnF9";
            this.btnF9.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnF9.Size = new System.Drawing.Size(106, 34);
            this.btnF9.TabIndex = 1522;
            this.btnF9.Text = "In ấn(F9)";
            this.btnF9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF9.UseThemeColor = true;
            this.btnF9.UseVisualStyleBackColor = false;
            this.btnF9.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // btnF4
            // 
            this.btnF4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF4.BackColor = System.Drawing.Color.White;
            this.btnF4.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF4.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnF4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 22;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF4.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnF4.Location = new System.Drawing.Point(553, 7);
            this.btnF4.Name = "btnF4";
            this.btnF4.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnF4.Size = new System.Drawing.Size(98, 34);
            this.btnF4.TabIndex = 1516;
            this.btnF4.Text = "Lưu(F4)";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF4.UseThemeColor = true;
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnF2
            // 
            this.btnF2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF2.BackColor = System.Drawing.Color.White;
            this.btnF2.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnF2.BorderRadius = 5;
            this.btnF2.BorderSize = 1;
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnF2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF2.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.btnF2.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF2.IconSize = 22;
            this.btnF2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF2.Kind = FontAwesome.Sharp.ButtonKind.BtnF2;
            this.btnF2.Location = new System.Drawing.Point(437, 7);
            this.btnF2.Name = "btnF2";
            this.btnF2.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnF2.Size = new System.Drawing.Size(110, 34);
            this.btnF2.TabIndex = 1518;
            this.btnF2.Text = "Sửa(F2)";
            this.btnF2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF2.UseThemeColor = true;
            this.btnF2.UseVisualStyleBackColor = false;
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnF3
            // 
            this.btnF3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF3.BackColor = System.Drawing.Color.White;
            this.btnF3.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnF3.BorderRadius = 5;
            this.btnF3.BorderSize = 1;
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF3.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnF3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF3.IconChar = FontAwesome.Sharp.IconChar.Add;
            this.btnF3.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF3.IconSize = 22;
            this.btnF3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF3.Kind = FontAwesome.Sharp.ButtonKind.BtnF3;
            this.btnF3.Location = new System.Drawing.Point(316, 7);
            this.btnF3.Name = "btnF3";
            this.btnF3.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnF3.Size = new System.Drawing.Size(115, 34);
            this.btnF3.TabIndex = 1519;
            this.btnF3.Text = "Thêm(F3)";
            this.btnF3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF3.UseThemeColor = true;
            this.btnF3.UseVisualStyleBackColor = false;
            this.btnF3.Click += new System.EventHandler(this.btnF3_Click);
            // 
            // btnNextRow
            // 
            this.btnNextRow.BackColor = System.Drawing.Color.White;
            this.btnNextRow.BorderColor = System.Drawing.Color.DarkGray;
            this.btnNextRow.BorderRadius = 5;
            this.btnNextRow.BorderSize = 1;
            this.btnNextRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnNextRow.FlatAppearance.BorderSize = 0;
            this.btnNextRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextRow.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnNextRow.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnNextRow.IconChar = FontAwesome.Sharp.IconChar.ChevronRight;
            this.btnNextRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnNextRow.IconSize = 22;
            this.btnNextRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNextRow.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnNextRow.Location = new System.Drawing.Point(267, 7);
            this.btnNextRow.Name = "btnNextRow";
            this.btnNextRow.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnNextRow.Size = new System.Drawing.Size(43, 34);
            this.btnNextRow.TabIndex = 1524;
            this.btnNextRow.Tag = "n";
            this.btnNextRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNextRow.UseThemeColor = true;
            this.btnNextRow.UseVisualStyleBackColor = false;
            this.btnNextRow.Click += new System.EventHandler(this.btnNextRow_Click);
            // 
            // btnPrevRow
            // 
            this.btnPrevRow.BackColor = System.Drawing.Color.White;
            this.btnPrevRow.BorderColor = System.Drawing.Color.DarkGray;
            this.btnPrevRow.BorderRadius = 5;
            this.btnPrevRow.BorderSize = 1;
            this.btnPrevRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnPrevRow.FlatAppearance.BorderSize = 0;
            this.btnPrevRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrevRow.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnPrevRow.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnPrevRow.IconChar = FontAwesome.Sharp.IconChar.ChevronLeft;
            this.btnPrevRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnPrevRow.IconSize = 22;
            this.btnPrevRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrevRow.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnPrevRow.Location = new System.Drawing.Point(221, 7);
            this.btnPrevRow.Name = "btnPrevRow";
            this.btnPrevRow.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.btnPrevRow.Size = new System.Drawing.Size(40, 34);
            this.btnPrevRow.TabIndex = 1523;
            this.btnPrevRow.Tag = "n";
            this.btnPrevRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrevRow.UseThemeColor = true;
            this.btnPrevRow.UseVisualStyleBackColor = false;
            this.btnPrevRow.Click += new System.EventHandler(this.btnPrevRow_Click);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLineHeader.BackColor = System.Drawing.Color.LightBlue;
            this.lblLineHeader.Location = new System.Drawing.Point(-4, 50);
            this.lblLineHeader.Name = "lblLineHeader";
            this.lblLineHeader.Size = new System.Drawing.Size(2243, 1);
            this.lblLineHeader.TabIndex = 1111;
            this.lblLineHeader.Tag = "N";
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabFormInfo.BorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.tabFormInfo.Controls.Add(this.tabPageInfo);
            this.tabFormInfo.Controls.Add(this.tabPageMore);
            this.tabFormInfo.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabFormInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tabFormInfo.HoverBackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.tabFormInfo.ItemSize = new System.Drawing.Size(0, 36);
            this.tabFormInfo.Location = new System.Drawing.Point(2, 210);
            this.tabFormInfo.Name = "tabFormInfo";
            this.tabFormInfo.Padding = new System.Drawing.Point(18, 6);
            this.tabFormInfo.SelectedColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.tabFormInfo.SelectedIndex = 0;
            this.tabFormInfo.Size = new System.Drawing.Size(1234, 417);
            this.tabFormInfo.TabIndex = 83;
            this.tabFormInfo.TextColor = System.Drawing.Color.FromArgb(71, 85, 105);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.BackColor = System.Drawing.Color.White;
            this.tabPageInfo.Controls.Add(this.g);
            this.tabPageInfo.Controls.Add(this.gFooter);
            this.tabPageInfo.Controls.Add(this.lblLoading);
            this.tabPageInfo.Font = new System.Drawing.Font("Arial", 9F);
            this.tabPageInfo.HorizontalScrollbarBarColor = true;
            this.tabPageInfo.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPageInfo.HorizontalScrollbarSize = 10;
            this.tabPageInfo.Location = new System.Drawing.Point(4, 40);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Size = new System.Drawing.Size(1226, 373);
            this.tabPageInfo.TabIndex = 0;
            this.tabPageInfo.Text = "Lưới dữ liệu     ";
            this.tabPageInfo.UseCustomBackColor = true;
            this.tabPageInfo.VerticalScrollbarBarColor = true;
            this.tabPageInfo.VerticalScrollbarHighlightOnWheel = false;
            this.tabPageInfo.VerticalScrollbarSize = 10;
            // 
            // g
            // 
            this.g.aaColNotNull = null;
            this.g.AllowMerging = PrineVo.FlatMergeMode.None;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = System.Drawing.Color.White;
            this.g.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "ID2";
            this.g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.g.ColumnHeadersHeight = 32;
            this.g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.DefaultCellStyle = dataGridViewCellStyle3;
            this.g.DeleteRowAction = null;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.g.Footer = this.gFooter;
            this.g.GridColor = System.Drawing.Color.FromArgb(173, 216, 230);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(10, 27);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.g.RowHeadersWidth = 36;
            this.g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new System.Drawing.Size(1201, 318);
            this.g.SubtotalPosition = PrineVo.FlatSubtotalPosition.AboveData;
            this.g.TabIndex = 1517;
            this.g.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            // 
            // gFooter
            // 
            this.gFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gFooter.BackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            this.gFooter.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.gFooter.Location = new System.Drawing.Point(10, 345);
            this.gFooter.Name = "gFooter";
            this.gFooter.Size = new System.Drawing.Size(1201, 28);
            this.gFooter.TabIndex = 1518;
            // 
            // lblLoading
            // 
            this.lblLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoading.BackColor = System.Drawing.Color.White;
            this.lblLoading.Image = global::PrineVo.Properties.Resources.loading;
            this.lblLoading.Location = new System.Drawing.Point(535, 47);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(101, 94);
            this.lblLoading.TabIndex = 1516;
            this.lblLoading.Tag = "n";
            this.lblLoading.Visible = false;
            // 
            // tabPageMore
            // 
            this.tabPageMore.BackColor = System.Drawing.Color.White;
            this.tabPageMore.Controls.Add(this.flpBottomLeft);
            this.tabPageMore.Controls.Add(this.flpBottomRight);
            this.tabPageMore.Font = new System.Drawing.Font("Arial", 9F);
            this.tabPageMore.HorizontalScrollbarBarColor = true;
            this.tabPageMore.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPageMore.HorizontalScrollbarSize = 10;
            this.tabPageMore.Location = new System.Drawing.Point(4, 40);
            this.tabPageMore.Name = "tabPageMore";
            this.tabPageMore.Size = new System.Drawing.Size(1226, 373);
            this.tabPageMore.TabIndex = 0;
            this.tabPageMore.Text = "Thông tin thêm ";
            this.tabPageMore.UseCustomBackColor = true;
            this.tabPageMore.VerticalScrollbarBarColor = true;
            this.tabPageMore.VerticalScrollbarHighlightOnWheel = false;
            this.tabPageMore.VerticalScrollbarSize = 10;
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpBottomLeft.BackColor = System.Drawing.Color.White;
            this.flpBottomLeft.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.flpBottomLeft.CardColor = System.Drawing.Color.White;
            this.flpBottomLeft.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.flpBottomLeft.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpBottomLeft.Location = new System.Drawing.Point(3, 3);
            this.flpBottomLeft.Name = "flpBottomLeft";
            this.flpBottomLeft.Padding = new System.Windows.Forms.Padding(12, 4, 12, 8);
            this.flpBottomLeft.RowGap = 2;
            this.flpBottomLeft.Size = new System.Drawing.Size(833, 365);
            this.flpBottomLeft.TabIndex = 1;
            this.flpBottomLeft.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.flpBottomLeft.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpBottomRight.BackColor = System.Drawing.Color.White;
            this.flpBottomRight.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.flpBottomRight.CardColor = System.Drawing.Color.White;
            this.flpBottomRight.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.flpBottomRight.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpBottomRight.Location = new System.Drawing.Point(842, 5);
            this.flpBottomRight.Name = "flpBottomRight";
            this.flpBottomRight.Padding = new System.Windows.Forms.Padding(12, 4, 12, 8);
            this.flpBottomRight.RowGap = 2;
            this.flpBottomRight.Size = new System.Drawing.Size(378, 363);
            this.flpBottomRight.TabIndex = 2;
            this.flpBottomRight.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.flpBottomRight.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottom.Controls.Add(this.lbllinebottom);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(10, 628);
            this.pnlBottom.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Padding = new System.Windows.Forms.Padding(2);
            this.pnlBottom.Size = new System.Drawing.Size(1220, 35);
            this.pnlBottom.TabIndex = 80;
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.lbllinebottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbllinebottom.Location = new System.Drawing.Point(2, 2);
            this.lbllinebottom.Name = "lbllinebottom";
            this.lbllinebottom.Size = new System.Drawing.Size(1216, 1);
            this.lbllinebottom.TabIndex = 16;
            this.lbllinebottom.Tag = "N";
            // 
            // pnMore
            // 
            this.pnMore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnMore.BackColor = System.Drawing.Color.White;
            this.pnMore.Location = new System.Drawing.Point(252, 210);
            this.pnMore.Margin = new System.Windows.Forms.Padding(0);
            this.pnMore.Name = "pnMore";
            this.pnMore.Padding = new System.Windows.Forms.Padding(2);
            this.pnMore.Size = new System.Drawing.Size(749, 31);
            this.pnMore.TabIndex = 81;
            // 
            // pnlBtnMore
            // 
            this.pnlBtnMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBtnMore.Controls.Add(this.btnDeleteRow);
            this.pnlBtnMore.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnlBtnMore.Location = new System.Drawing.Point(1036, 210);
            this.pnlBtnMore.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBtnMore.Name = "pnlBtnMore";
            this.pnlBtnMore.Padding = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.pnlBtnMore.Size = new System.Drawing.Size(189, 31);
            this.pnlBtnMore.TabIndex = 1522;
            // 
            // btnDeleteRow
            // 
            this.btnDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteRow.BackColor = System.Drawing.Color.White;
            this.btnDeleteRow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(78, 91, 199);
            this.btnDeleteRow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(73, 85, 186);
            this.btnDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteRow.ForeColor = System.Drawing.Color.Gray;
            this.btnDeleteRow.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnDeleteRow.IconColor = System.Drawing.Color.White;
            this.btnDeleteRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDeleteRow.IconSize = 16;
            this.btnDeleteRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDeleteRow.Location = new System.Drawing.Point(102, 1);
            this.btnDeleteRow.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnDeleteRow.Name = "btnDeleteRow";
            this.btnDeleteRow.Size = new System.Drawing.Size(84, 28);
            this.btnDeleteRow.TabIndex = 1511;
            this.btnDeleteRow.Text = "Xóa dòng";
            this.btnDeleteRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDeleteRow.UseVisualStyleBackColor = true;
            this.btnDeleteRow.Click += new System.EventHandler(this.btnDeleteRow_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSearch.ForeColor = System.Drawing.Color.Gray;
            this.btnSearch.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.btnSearch.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnSearch.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSearch.IconSize = 22;
            this.btnSearch.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnSearch.Location = new System.Drawing.Point(186, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnSearch.Size = new System.Drawing.Size(101, 34);
            this.btnSearch.TabIndex = 1520;
            this.btnSearch.Text = "Tìm C.Từ";
            this.btnSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSearch.UseVisualStyleBackColor = true;
            // 
            // ctmFrmTemplate
            // 
            this.ctmFrmTemplate.BackColor = System.Drawing.Color.White;
            this.ctmFrmTemplate.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctmFrmTemplate.HasTlsGenExcel = false;
            this.ctmFrmTemplate.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmFrmTemplate.Name = "ctmFrmTemplate";
            this.ctmFrmTemplate.OnAudit = null;
            this.ctmFrmTemplate.Size = new System.Drawing.Size(192, 232);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTopLeft.BackColor = System.Drawing.Color.White;
            this.flpTopLeft.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.flpTopLeft.CardColor = System.Drawing.Color.White;
            this.flpTopLeft.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.flpTopLeft.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flpTopLeft.Location = new System.Drawing.Point(6, 56);
            this.flpTopLeft.Name = "flpTopLeft";
            this.flpTopLeft.Padding = new System.Windows.Forms.Padding(12, 4, 12, 8);
            this.flpTopLeft.RowGap = 2;
            this.flpTopLeft.Size = new System.Drawing.Size(840, 148);
            this.flpTopLeft.TabIndex = 1;
            this.flpTopLeft.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.flpTopLeft.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTopRight.BackColor = System.Drawing.Color.White;
            this.flpTopRight.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.flpTopRight.CardColor = System.Drawing.Color.White;
            this.flpTopRight.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.flpTopRight.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpTopRight.Location = new System.Drawing.Point(852, 56);
            this.flpTopRight.Name = "flpTopRight";
            this.flpTopRight.Padding = new System.Windows.Forms.Padding(12, 4, 12, 8);
            this.flpTopRight.RowGap = 2;
            this.flpTopRight.Size = new System.Drawing.Size(381, 148);
            this.flpTopRight.TabIndex = 2;
            this.flpTopRight.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.flpTopRight.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // SydaraChungTu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.ContextMenuStrip = this.ctmFrmTemplate;
            this.Controls.Add(this.pnlBtnMore);
            this.Controls.Add(this.pnMore);
            this.Controls.Add(this.pnTop);
            this.Controls.Add(this.lblLineHeader);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.tabFormInfo);
            this.Controls.Add(this.flpTopRight);
            this.Controls.Add(this.flpTopLeft);
            this.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.Icon = global::PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Name = "SydaraChungTu";
            this.Padding = new System.Windows.Forms.Padding(10, 55, 10, 10);
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Sydara Chứng từ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SydaraChungTu_FormClosing);
            this.Load += new System.EventHandler(this.SydaraChungTu_Load);
            this.SizeChanged += new System.EventHandler(this.SydaraChungTu_SizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SydaraChungTu_KeyDown);
            this.pnTop.ResumeLayout(false);
            this.ctmMenuMore.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.tabPageMore.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBtnMore.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion



        #region Follow All Controls That Need To Follow The Main FormChungTu


        /// <summary>
        /// Clamps pnTop's left edge at 180 while keeping its captured right margin. Captured at
        /// form width 1256 with left 16 and width 1220, the margin is 20; at width 1000 the panel
        /// gets left 180 and width 800, and at width 1600 left 360 and width 1220.
        /// </summary>
        private void SydaraChungTu_Resize(object sender, EventArgs e)
        {
            EnsureDeclaredPanelsResolved();
            if (originalPnTopLeft == -1 && pnTop != null)
            {
                originalPnTopLeft = pnTop.Left;
                originalPnTopWidth = pnTop.Width;
                pnTopRightMargin = Width - (pnTop.Left + pnTop.Width);
            }
            if (originalPnTopLeft != -1 && pnTop != null)
            {
                int minLeft = 180;
                int right = Width - pnTopRightMargin;
                int left = Math.Max(minLeft, right - originalPnTopWidth);
                int width = right - left;
                if (width > 0)
                {
                    pnTop.Left = left;
                    pnTop.Width = width;
                }
            }
            // The header line is stretched 100 px past the form width so no gap shows at the right
            // edge.
            lblLineHeader.Width = Width + 100;
            lblLineHeader.Visible = true;
            // The grid buttons line up with the tab strip's top, and pnMore sits 2 px higher.
            pnlBtnMore.Location = new Point(pnlBtnMore.Location.X, tabFormInfo.Location.Y);
            pnMore.Location = new Point(pnMore.Location.X, pnlBtnMore.Location.Y - 2);
            ApplyHeaderZOrder();
        }

        /// <summary>
        /// Child index 0 is frontmost. The desired order is the header line, pnTop, pnlBtnMore,
        /// pnMore, then flpTopRight and flpTopLeft if declared; undeclared header panels go last.
        /// BringToFront runs in reverse, so lblLineHeader ends at index 0. IsZOrder skips
        /// reordering when nothing would change, sparing a relayout on every resize.
        /// </summary>
        private void ApplyHeaderZOrder()
        {
            var topLeftDeclared = declaredPanels.Contains(FieldCategory.topLeft);
            var topRightDeclared = declaredPanels.Contains(FieldCategory.topRight);
            var frontControls = new List<Control>
            {
                lblLineHeader,
                pnTop,
                pnlBtnMore,
                pnMore
            };
            var backControls = new List<Control>();
            (topRightDeclared ? frontControls : backControls).Add(flpTopRight);
            (topLeftDeclared ? frontControls : backControls).Add(flpTopLeft);
            if (IsZOrder(frontControls, backControls))
            {
                return;
            }

            if (topLeftDeclared) flpTopLeft.BringToFront(); else flpTopLeft.SendToBack();
            if (topRightDeclared) flpTopRight.BringToFront(); else flpTopRight.SendToBack();
            pnMore.BringToFront();
            pnlBtnMore.BringToFront();
            pnTop.BringToFront();
            lblLineHeader.BringToFront();
        }

        /// <summary>
        /// Front controls must sit exactly at indices 0, 1, 2 and so on, and back controls at the
        /// last index, the one before it, and so on; a null or a control parented elsewhere fails
        /// the check.
        /// </summary>
        private bool IsZOrder(List<Control> front, List<Control> back)
        {
            var childCount = Controls.Count;
            for (int i = 0; i < front.Count; i++)
            {
                if (front[i] == null || !ReferenceEquals(front[i].Parent, this) || Controls.GetChildIndex(front[i]) != i)
                {
                    return false;
                }
            }
            for (int i = 0; i < back.Count; i++)
            {
                if (back[i] == null || !ReferenceEquals(back[i].Parent, this) || Controls.GetChildIndex(back[i]) != childCount - 1 - i)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs on each Shown and each tab change: shows declared panels, hides the rest, relays
        /// out the extra tab and decides whether it should appear.
        /// </summary>
        protected virtual void ApplyControls()
        {
            if (DesignMode)
            {
                return;
            }
            EnsureDeclaredPanelsResolved();
            ApplyPanelVisibility(flpTopLeft, FieldCategory.topLeft);
            ApplyPanelVisibility(flpTopRight, FieldCategory.topRight);
            ApplyPanelVisibility(flpBottomLeft, FieldCategory.bottomLeft);
            ApplyPanelVisibility(flpBottomRight, FieldCategory.bottomRight);
            tabPageMore?.PerformLayout();
            tabPageMore?.Invalidate(true);
            UpdateExtraInfoTabVisibility();
        }

        private void UpdateExtraInfoTabVisibility()
        {
            if (tabFormInfo == null || tabPageMore == null || DesignMode)
            {
                return;
            }
            // The extra tab shows when the override asks for it, a bottom panel is declared, or
            // tabPageMore holds any control besides the two bottom panels. Before removal the
            // selection moves to tabPageInfo; a re-added tab goes to the end of TabPages.
            var hasBottomPanels = declaredPanels.Contains(FieldCategory.bottomLeft)
                || declaredPanels.Contains(FieldCategory.bottomRight);
            var hasCustomExtraContent = tabPageMore.Controls.Cast<Control>().Any(c =>
                c != flpBottomLeft && c != flpBottomRight);
            var showTab = ShowExtraInfoTab || hasBottomPanels || hasCustomExtraContent;
            if (showTab && !tabFormInfo.TabPages.Contains(tabPageMore))
            {
                tabFormInfo.TabPages.Add(tabPageMore);
            }
            else if (!showTab && tabFormInfo.TabPages.Contains(tabPageMore))
            {
                if (tabFormInfo.SelectedTab == tabPageMore)
                {
                    tabFormInfo.SelectedTab = tabPageInfo;
                }
                tabFormInfo.TabPages.Remove(tabPageMore);
            }
            LayoutClassicExtraInfoPanels();
        }

        private void LayoutClassicExtraInfoPanels()
        {
            if (tabPageMore == null)
            {
                return;
            }
            var bottomLeftDeclared = declaredPanels.Contains(FieldCategory.bottomLeft);
            var bottomRightDeclared = declaredPanels.Contains(FieldCategory.bottomRight);
            var client = tabPageMore.ClientRectangle;
            // The client rectangle is inset 3 px on each side before splitting.
            client.Inflate(-3, -3);

            if (bottomLeftDeclared && bottomRightDeclared)
            {
                flpBottomLeft.Dock = DockStyle.None;
                flpBottomRight.Dock = DockStyle.None;
                flpBottomLeft.Anchor = AnchorStyles.None;
                flpBottomRight.Anchor = AnchorStyles.None;
                // Ratio-split: stays proportional regardless of form width (screen / zoom independent).
                int leftWidth = (int)(client.Width * 0.7f);
                flpBottomLeft.Bounds = new System.Drawing.Rectangle(client.Left, client.Top, leftWidth - 3, client.Height);
                flpBottomRight.Bounds = new System.Drawing.Rectangle(client.Left + leftWidth + 3, client.Top, client.Width - leftWidth - 3, client.Height);
            }
            else if (bottomLeftDeclared)
            {
                flpBottomLeft.Dock = DockStyle.Fill;
            }
            else if (bottomRightDeclared)
            {
                flpBottomRight.Dock = DockStyle.Fill;
            }

            // Only declared panels scroll; a single declared panel instead fills the page through
            // Dock.
            flpBottomLeft.AutoScroll = bottomLeftDeclared;
            flpBottomRight.AutoScroll = bottomRightDeclared;
        }

        private void ApplyPanelVisibility(Control panel, FieldCategory category)
        {
            var declared = declaredPanels.Contains(category);
            // Hidden panels go to the back of the z-order, declared ones to the front.
            panel.Visible = declared;
            if (declared)
            {
                panel.BringToFront();
            }
            else
            {
                panel.SendToBack();
            }
        }

        /// <summary>
        /// Điều chỉnh hiển thị của Quick Button bằng cách truyền vào [tên button cần hiển thị] và [true = hiện | false = ẩn]
        /// </summary>
        /// <param name="name">Tên của button</param>
        /// <param name="visible">True = hiển thị, false = ẩn</param>
        protected void QuickButtonVisible(string name, bool visible)
        {
            try
            {
                // Sets Visible and Enabled to the same value. An unknown name leaves btn null, and
                // the resulting exception ends in the empty catch, so nothing changes.
                dicPnlMoreButtons.TryGetValue(name, out var btn);
                btn.Visible = visible;
                btn.Enabled = visible;
            }
            catch { }
        }

        protected void QuickButtonEnabled(string name, bool enabled)
        {
            try
            {
                // Visibility is left alone; an unknown name returns without change.
                dicPnlMoreButtons.TryGetValue(name, out var btn);
                if (btn == null) return;
                btn.Enabled = enabled;
            }
            catch { }
        }

        protected virtual MetroFramework.Controls.MetroTabPage DefaultActiveTab()
        {
            // OnFormLoad selects this tab; override it to open on the extra-info tab instead.
            return tabPageInfo;
        }

        /// <summary>
        /// Creates the bottom-bar flow panels on first use: FieldCategory.footerLeft gets its
        /// own panel docked left, FieldCategory.footer a second panel docked to the right,
        /// mirroring pnlBtnMore / pnMore. Returns the panel for the requested alignment.
        /// </summary>
        protected FlowLayoutPanel EnsureFooterPanel(FooterAlign align)
        {
            // Both panels are built on the first call only. The docking layout works from the back
            // of the z-order forward, and after the two BringToFront calls lbllinebottom docks top
            // first, flpFooterLeft takes a left strip sized to its content, and flpFooter fills
            // the rest, flowing right to left.
            if (flpFooter == null)
            {
                flpFooterLeft = new FlowLayoutPanel
                {
                    Name = "flpFooterLeft",
                    Dock = DockStyle.Left,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    FlowDirection = FlowDirection.LeftToRight,
                    WrapContents = false,
                    AutoScroll = false,
                    BackColor = System.Drawing.Color.Transparent,
                    Margin = Padding.Empty,
                    Padding = new Padding(2, 2, 0, 0)
                };
                flpFooter = new FlowLayoutPanel
                {
                    Name = "flpFooter",
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.RightToLeft,
                    WrapContents = false,
                    AutoScroll = false,
                    BackColor = System.Drawing.Color.Transparent,
                    Margin = Padding.Empty,
                    Padding = new Padding(0, 2, 2, 0)
                };
                pnlBottom.Controls.Add(flpFooterLeft);
                pnlBottom.Controls.Add(flpFooter);
                flpFooterLeft.BringToFront();
                flpFooter.BringToFront();
            }
            return align == FooterAlign.Left ? flpFooterLeft : flpFooter;
        }

        /// <summary>
        /// Chuyển các control đặt sẵn trong pnlBottom (Designer) sang các panel footer:
        /// control neo trái vào flpFooterLeft, còn lại vào flpFooter.
        /// </summary>
        private void AdoptDesignerFooterControls()
        {
            // Candidates are undocked pnlBottom children other than the line and the two footer
            // panels. Left-bound means anchored Left but not Right; anything anchored Left and
            // Right counts as right side.
            if (!UseDynamicFooter || pnlBottom == null) return;

            var candidates = pnlBottom.Controls.Cast<Control>()
                .Where(c => c != lbllinebottom
                    // EnsureFooterPanel() may have run and parented content into
                    // the runtime footer carrier before this designer-control migration.
                    // Skip those panels; Label/Button/TextBox controls remain migratable.
                    && c != flpFooter
                    && c != flpFooterLeft
                    && c.Dock == DockStyle.None)
                .ToList();
            if (candidates.Count == 0) return;

            // Anchor intent: flpFooterLeft GrowAndShrink AutoSize grows with its
            // content; flpFooter Dock=Fill right side.
            bool isLeftBound(Control c) => (c.Anchor & AnchorStyles.Left) != 0 && (c.Anchor & AnchorStyles.Right) == 0;
            // Left controls go in ascending Left into a left-to-right flow, right controls in
            // descending Left into a right-to-left flow, keeping the designer's visual order.
            // Right buttons at Left 900 and 1000 add 1000 first, which lands at the right edge
            // with 900 beside it.
            var leftCtrls = candidates.Where(isLeftBound).OrderBy(c => c.Left).ToList();
            var rightCtrls = candidates.Where(c => !isLeftBound(c)).OrderByDescending(c => c.Left).ToList();

            MoveToFooter(leftCtrls, EnsureFooterPanel(FooterAlign.Left), new Padding(0, 0, 8, 0));
            MoveToFooter(rightCtrls, EnsureFooterPanel(FooterAlign.Right), new Padding(8, 0, 0, 0));
        }

        /// <summary>
        /// Each control is removed from pnlBottom before being added to the host; its anchor is
        /// reset to Top|Left and its margin replaced, since the flow panel now places it.
        /// </summary>
        private void MoveToFooter(System.Collections.Generic.IList<Control> controls, FlowLayoutPanel host, Padding margin)
        {
            if (controls.Count == 0) return;
            host.SuspendLayout();
            try
            {
                foreach (var c in controls)
                {
                    pnlBottom.Controls.Remove(c);
                    c.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    c.Margin = margin;
                    host.Controls.Add(c);
                }
            }
            finally
            {
                host.ResumeLayout(true);
            }
        }

        private bool HasDeclaredFooterFields()
        {
            // Reflects over public instance properties of the runtime type, so a derived form's
            // properties count; the FieldAttribute lookup does not search inherited attribute
            // declarations.
            return GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .Select(p => p.GetCustomAttribute<FieldAttribute>(false)?.Category)
                .Any(c => c == FieldCategory.footer || c == FieldCategory.footerLeft);
        }

        private void ApplyDynamicHeaderLayoutOverride()
        {
            if (!DynamicHeaderHeightOverride.HasValue)
            {
                return;
            }

            // The tab's bottom edge stays fixed. With override 120, flpTopLeft top 56 and tab
            // bottom 627, the tab moves to top 179 and height 448, pnMore to 177 and pnlBtnMore to
            // 178. Values below 1 are clamped to 1.
            var originalTabBottom = tabFormInfo.Bottom;
            var headerHeight = Math.Max(1, DynamicHeaderHeightOverride.Value);
            flpTopLeft.Height = headerHeight;
            flpTopRight.Height = headerHeight;
            tabFormInfo.Top = flpTopLeft.Top + headerHeight + 3;
            tabFormInfo.Height = Math.Max(1, originalTabBottom - tabFormInfo.Top);
            // Re-anchor the extra-info panels just above the tab strip.
            pnMore.Top = tabFormInfo.Top - 2;
            pnlBtnMore.Top = tabFormInfo.Top - 1;
        }

        /// <summary>
        /// Hỏi xác nhận trước khi lưu khi ngày lập lệch từ 2 năm trở lên so với ngày hiện tại.
        /// </summary>
        private bool ValidateNgayLapBeforeSave()
        {
            // Only the calendar years are compared, not the full date. In year Y, a date in Y-2
            // triggers the question even if it is barely a year back, while any date in Y-1
            // passes. No editor or no usable value lets the save continue.
            var ngayLapEditor = FindNgayLapEditor();
            if (ngayLapEditor == null)
            {
                return true;
            }

            if (!TryGetEditorDateValue(ngayLapEditor, out var selectedDate))
            {
                return true;
            }

            var today = DateTime.Today;
            if (Math.Abs(selectedDate.Year - today.Year) < 2)
            {
                return true;
            }

            var label = string.IsNullOrWhiteSpace(ngayLapEditor.Label) ? "Ngày lập" : ngayLapEditor.Label;
            var msg = $"{label} đang là {selectedDate:dd/MM/yyyy}, lệch năm so với ngày hiện tại {today:dd/MM/yyyy}.\r\n" +
                      "Bạn có muốn tiếp tục lưu không?";
            return Views.Msg.Question(msg) == DialogResult.Yes;
        }

        private BaseEditor FindNgayLapEditor()
        {
            // Only the first control named dtpNgayLap is used; one that is not a BaseEditor yields
            // null and skips the check.
            var controls = Controls.Find("dtpNgayLap", true);
            if (controls == null || controls.Length == 0)
            {
                return null;
            }

            return controls[0] as BaseEditor;
        }

        /// <summary>
        /// Known date editors report emptiness directly; for the picker and for any other editor,
        /// values not after the start of 1900 count as empty and return false.
        /// </summary>
        private bool TryGetEditorDateValue(BaseEditor editor, out DateTime value)
        {
            value = DateTime.MinValue;
            if (editor == null)
            {
                return false;
            }

            if (editor is DateEditor dateEditor)
            {
                if (dateEditor.IsEmpty)
                {
                    return false;
                }

                value = dateEditor.Value;
                return true;
            }

            if (editor is DateTimeEditor dateTimeEditor)
            {
                if (dateTimeEditor.IsEmpty)
                {
                    return false;
                }

                value = dateTimeEditor.Value;
                return true;
            }

            if (editor is AdaDateTimePicker adaPicker)
            {
                var val = adaPicker.GetValue();
                if (!(val is DateTime pickerVal) || pickerVal <= new DateTime(1900, 1, 1))
                    return false;

                value = pickerVal;
                return true;
            }

            var raw = editor.GetValue();
            if (raw is DateTime dt && dt > new DateTime(1900, 1, 1))
            {
                value = dt;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Because this handler is async void, exceptions that escape the save are caught here; the
        /// log trace scope "save" wraps the whole save and reload.
        /// </summary>
        private async void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                using (LogTrace.Begin(entity.LogTraceId, "save"))
                    await SaveChungTuAsync();
            }
            catch (Exception ex)
            {
                log.ErrorException($"[Save:{entity?.ID1}] Check before save failed: {ex.Message}", ex);
                Views.Msg.Warning("Lưu không thành công: " + ex.Message);
            }
        }

        /// <summary>
        /// Steps in order: refuse overlap, commit grid edits, recompute totals, adopt g's table as
        /// dtItem, reject an empty grid, check the year, run BeforeSave, then await the entity's
        /// save. After a commit it shows the toast, reloads under a "reload" trace, saves links,
        /// runs AfterSave and notifies listeners.
        /// </summary>
        private async System.Threading.Tasks.Task SaveChungTuAsync()
        {
            if (saveInProgress)
            {
                log.Warn("[Save:{0}] Ignored overlapping save", Entity.ID1);
                return;
            }

            log.Info("[Save:{0}] Before", Entity.ID1);
            var timer = CheckTimer = new StepTimer();
            if (g != null)
            {
                g.BeginSave();
                g.FinishEditing(true);
            }
            timer.Mark("finish edit", "Check");
            TinhTongTien();
            timer.Mark("tong tien", "Check");

            if (g != null)
            {
                var dt = g.Table;
                if (dt != null)
                {
                    // The save then uses the table actually bound to g, including rows added in
                    // the grid.
                    dtItem = dt;
                }
            }

            // A null dtItem passes this check; only a table with zero rows is refused.
            if (dtItem != null && !(dtItem.Rows.Count > 0))
            {
                Views.Msg.Warning("Lưới dữ liệu không được để trống.");
                return;
            }
            if (!ValidateNgayLapBeforeSave())
            {
                log.Info("[Save:{0}] Reject invalid ngayLap", Entity.ID1);
                return;
            }
            timer.Mark("ngay lap", "Check");
            if (!BeforeSave())
            {
                log.Info("[Save:{0}] Reject invalid, check: {1}", Entity.ID1, timer.Describe("Check"));
                return;
            }

            saveInProgress = true;
            timer.Mark("before save", "Check");
            log.Info("[Save:{0}] Start save, check: {1}", Entity.ID1, timer.Describe("Check"));
            Entity.SaveTimer = timer;
            var saveLogged = false;
            var committed = false;
            try
            {
                btnF4?.ShowLoading("Đang lưu...");
                // Captured before saving so later mode changes cannot alter the new-or-edited
                // value used for the event bus and the mail.
                var wasNew = Entity.IsNewMode;

                timer.Mark("wait form", "UI");
                await Entity.SaveDataAsync(this);
                // Set as soon as the entity's save returns. Any later failure in the toast,
                // reload, AfterSave or notifications then shows the saved-but-not-reloaded message
                // instead of the save-failed one.
                committed = true;
                timer.Mark("wait form close", "UI");
                Views.Msg.SaveOk();
                timer.Mark("toast", "UI");
                log.Info("[Save:{0}] End save {1}", Entity.ID1, timer);
                saveLogged = true;
                using (LogTrace.Replace(entity.LogTraceId, "reload"))
                {
                    var loadTimer = new StepTimer();
                    Entity.SaveTimer = loadTimer;
                    btnF4?.SetLoadingText("Đang tải...");
                    loadTimer.Mark("wait form", "UI");
                    Entity.ShowSaved(this);
                    loadTimer.Mark("wait form close", "UI");
                    AddLinkVoucher();
                    AfterSave();
                    loadTimer.Mark("form after-save", "UI");
                    ReloadBangKeAction?.Invoke(new BKEditSavedAction { ID1 = entity.ID1 });
                    // The event names the entity type, or the form Name if Entity is null, plus
                    // ID1 and whether the voucher was new.
                    FormEventBus.PublishSaved(this, Entity == null ? Name : Entity.EntityType.ToString(), entity.ID1, null, wasNew);
                    loadTimer.Mark("refresh list", "UI");
                    log.Info("[Save:{0}] End reload {1} | UI: {2}", Entity.ID1, loadTimer, loadTimer.Describe("UI"));
                }
                // Mail goes only for vouchers created by this save on a counter with SenEmail set;
                // it runs via Utils.Run, and SendMail logs its own failures.
                if (wasNew && IsSendMail())
                {
                    TalriRo.Utils.Run(() => { SendMail(); });
                }
            }
            catch (Exception ex)
            {
                log.ErrorException($"SaveChungTu {ex.Message} (committed={committed})", ex);
                if (committed)
                {
                    Views.Msg.Warning("Chứng từ đã được lưu nhưng nạp lại không thành công: " + ex.Message +
                        Environment.NewLine + "Không lưu lại lần nữa; hãy đóng và mở lại chứng từ để xem.");
                }
                else
                {
                    Views.Msg.Warning("Lưu không thành công: " + ex.Message);
                }
            }
            finally
            {
                // Always clears the guard, hides the loading state, detaches the timer from the
                // current entity and writes the end-of-save log if the success path did not.
                saveInProgress = false;
                btnF4?.HideLoading(restoreText: !committed);
                var current = entity;
                if (current != null)
                {
                    current.SaveTimer = null;
                }
                if (!saveLogged)
                {
                    log.Info("[Save:{0}] End save {1}", current?.ID1, timer);
                }
            }
        }

        private bool IsSendMail()
        {
            // Only the first counter row for Counter.MaCounter is read; no rows means no mail.
            DataTable countData = DbFuncs.GetDataCounter(Counter.MaCounter);
            if (countData.Rows.Count <= 0)
                return false;

            DataRow countRow = countData.Rows[0];

            return TalriRo.CoreCols.GetBool("SenEmail", countRow, false);
        }

        private void SendMail()
        {
            // The counter is read again here because this runs separately from IsSendMail.
            DataTable countData = DbFuncs.GetDataCounter(Counter.MaCounter);
            if (countData.Rows.Count <= 0)
                return;

            DataRow countRow = countData.Rows[0];

            try
            {
                // Each "{Column}" in the body is replaced by the header row's value of that
                // column, formatted by type: double with "0,00", string as is, bool as True or
                // False, DateTime as dd/MM/yyyy. Any other type is replaced by an empty string.
                // Columns absent from the body are skipped.
                string emailBody = $" {TalriRo.CoreCols.GetString("EmailBody", countRow)} ";

                foreach (DataColumn col in entity.dtInfo.Columns)
                {
                    string colName = col.ColumnName;
                    string holder = "{" + col.ColumnName + "}";

                    if (emailBody.Contains(holder))
                    {
                        string colValue = "";
                        if (col.DataType == typeof(double)) colValue = TalriRo.CoreCols.GetDouble(colName, entity.drInfo).ToString("0,00");
                        else if (col.DataType == typeof(string)) colValue = TalriRo.CoreCols.GetString(colName, entity.drInfo);
                        else if (col.DataType == typeof(bool)) colValue = TalriRo.CoreCols.GetBool(colName, entity.drInfo, false).ToString();
                        else if (col.DataType == typeof(DateTime)) colValue = TalriRo.CoreCols.GetDateTime(colName, entity.drInfo).ToString("dd/MM/yyyy");

                        emailBody = emailBody.Replace(holder, colValue);
                    }
                }

                // The subject joins the tile text and ID2; null EmailTo or EmailCC become empty
                // strings.
                TalriRo.Mailer.sendmail_smtpGmail("xác nhận " + PrineVo.I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName) + ", số : " + Entity.ID2 + " ", emailBody, TalriRo.CoreCols.GetString("EmailTo", countRow) ?? "", TalriRo.CoreCols.GetString("EmailCC", countRow) ?? "");
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void AddLinkVoucher()
        {
            // Links are saved only when the entity has at least one reference.
            if (Entity.IDRefs.Count > 0)
                Entity.SaveRef();
        }

        /// <summary>
        /// Dùng chung
        /// </summary>
        protected void AfterPasteDataExcel()
        {
            // Distinct non-empty MaBienThe codes from accessible rows are looked up as MaHang or
            // MaHang2; codes not found get their base unit. Distinct compares case-sensitively, so
            // "a1" and "A1" are both queried, while the lookups ignore case.
            DataTable g_Table = g.Table;
            if (g_Table == null) return;
            var pasteCodes = g_Table.Rows.Cast<DataRow>()
                .Where(r => DataUtil.CanAccess(r))
                .Select(r => TalriRo.CoreCols.GetString("MaBienThe", r))
                .Where(c => !string.IsNullOrEmpty(c))
                .Distinct()
                .ToList();
            var dtItemHangHoa = LoadPasteProducts(pasteCodes);
            var missingProductCodes = pasteCodes.Where(c => FindPasteProduct(dtItemHangHoa, c) == null).ToList();
            var baseUnitByCode = LoadPasteBaseUnits(missingProductCodes);

            // Do not snapshot or refresh g.Table here: Excel paste can call this before the
            // grid editor commits. The caller already binds/refreshes the source table.
            foreach (DataRow row in g_Table.Rows)
            {
                if (!DataUtil.CanAccess(row)) continue;

                // ID1 is always overwritten so pasted lines belong to this voucher.
                TalriRo.CoreCols.SetValue("ID1", row, strID1);
                string maBienThe = TalriRo.CoreCols.GetString("MaBienThe", row);

                DataRow drHang = FindPasteProduct(dtItemHangHoa, maBienThe);

                // Khi sheet không có MaDVT, dùng DVT của hàng hoặc đơn vị cơ sở của mã.
                if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("MaDVT", row)))
                {
                    if (drHang != null)
                    {
                        TalriRo.CoreCols.SetValue("MaDVT", row, TalriRo.CoreCols.GetString("DVT", drHang));
                    }
                    else if (!string.IsNullOrEmpty(maBienThe))
                    {
                        if (baseUnitByCode.TryGetValue(maBienThe, out var baseDvt))
                        {
                            TalriRo.CoreCols.SetValue("MaDVT", row, baseDvt);
                        }
                    }
                }

                // Without a product match, only an empty MaHang is filled, with the pasted code,
                // and the line's other fill-ins are skipped.
                if (drHang == null)
                {
                    //Không tìm thấy
                    if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("MaHang", row)))
                    {
                        TalriRo.CoreCols.SetValue("MaHang", row, maBienThe);
                    }
                    continue;
                }

                //Tự điền DVTCW
                if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("MaDVTCW", row)))
                {
                    TalriRo.CoreCols.SetValue("MaDVTCW", row, TalriRo.CoreCols.GetString("MaDVTCW", drHang));
                }

                //Tự lấy Công thức cân nếu lỗ chỗ
                if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("HSQDCW", row)))
                {
                    TalriRo.CoreCols.SetValue("HSQDCW", row, TalriRo.CoreCols.GetDouble("HSQDCW", drHang));
                }

                if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("CongThuc", row)))
                {
                    TalriRo.CoreCols.SetValue("CongThuc", row, TalriRo.CoreCols.GetString("CongThuc", drHang));
                }

                if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("TenHang2", row)))
                {
                    TalriRo.CoreCols.SetValue("TenHang2", row, TalriRo.CoreCols.GetString("TenHang2", drHang));
                }

                //Khi mở bảng excel
                if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("TenHang", row)))
                {
                    TalriRo.CoreCols.SetValue("TenHang", row, TalriRo.CoreCols.GetString("TenHang2", drHang));
                }

                if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("MaHang", row)))
                {
                    TalriRo.CoreCols.SetValue("MaHang", row, TalriRo.CoreCols.GetString("MaHang", drHang));
                }
            }
            TinhTongTien();

        }

        private static DataTable LoadPasteProducts(List<string> codes)
        {
            DataTable result = null;
            // Codes go in chunks of 1000: 2500 codes make three queries of 1000, 1000 and 500. No
            // codes means no query and an empty table.
            for (int i = 0; i < codes.Count; i += 1000)
            {
                var chunk = codes.Skip(i).Take(1000).ToList();
                DataTable part = Db.ReadTable("SELECT MaHang,MaHang2,DVT,MaDVTCW,HSQDCW,ChieuDai as DoDai,ChieuRong as DoRong,CongThuc,TenHang_V AS TenHang2\r\nFROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang IN @Codes OR MaHang2 IN @Codes", new { Codes = chunk });
                if (result == null)
                {
                    result = part;
                }
                else
                {
                    // Merge without a primary key appends rows; a product matching one chunk by
                    // MaHang and another by MaHang2 can appear twice, and FindPasteProduct returns
                    // the first.
                    result.Merge(part);
                }
            }
            return result ?? new DataTable();
        }

        private static Dictionary<string, string> LoadPasteBaseUnits(List<string> codes)
        {
            // Only base units (CoBan = 1) matched by MaHang are read; the first unit per code is
            // kept. The map ignores case, so a pasted code in other casing still finds its unit.
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < codes.Count; i += 1000)
            {
                var chunk = codes.Skip(i).Take(1000).ToList();
                DataTable part = Db.ReadTable("SELECT MaHang, MaDVT FROM dbo.S00T_HangHoa_DVT WITH (NOLOCK) WHERE CoBan = 1 AND MaHang IN @Codes", new { Codes = chunk });
                foreach (DataRow r in part.Rows)
                {
                    string maHang = TalriRo.CoreCols.GetString("MaHang", r);
                    if (!string.IsNullOrEmpty(maHang) && !result.ContainsKey(maHang))
                    {
                        result[maHang] = TalriRo.CoreCols.GetString("MaDVT", r);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Two passes make any MaHang match win over a MaHang2 match: if "A" is MaHang2 of row 1
        /// and MaHang of row 5, row 5 is returned. Each call scans the table linearly.
        /// </summary>
        private static DataRow FindPasteProduct(DataTable products, string maHang)
        {
            if (string.IsNullOrEmpty(maHang) || products == null || products.Rows.Count == 0)
            {
                return null;
            }
            foreach (DataRow r in products.Rows)
            {
                if (string.Equals(TalriRo.CoreCols.GetString("MaHang", r), maHang, StringComparison.OrdinalIgnoreCase))
                {
                    return r;
                }
            }
            foreach (DataRow r in products.Rows)
            {
                if (string.Equals(TalriRo.CoreCols.GetString("MaHang2", r), maHang, StringComparison.OrdinalIgnoreCase))
                {
                    return r;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Override to identify the key column used in the delete confirmation message.
        /// Default returns "" (fall back to common item-line columns, then the first visible column).
        /// </summary>
        virtual protected string DeleteRowKeyColumn { get { return ""; } }

        /// <summary>
        /// Xóa dòng đang chọn trên lưới
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // g.DeleteRowAction also calls this with null arguments, so overrides cannot depend on
            // sender.
            PerformDeleteRow();
        }

        /// <summary>
        /// Shared delete-row implementation. Guards against invalid currentCell to prevent crash.
        /// </summary>
        protected void PerformDeleteRow()
        {
            // Nothing happens without a current row, on the placeholder new row, or when the row
            // has no DataRow behind it.
            if (g.CurrentRow == null || g.CurrentRow.IsNewRow) return;
            if (g.GetDataRow(g.CurrentRow.Index) == null) return;

            // Multi-select: confirm once, then delete every selected row.
            if (g.SelectedRows.Count > 1)
            {
                if (Views.Msg.Question("Bạn có chắc muốn xóa các dòng đang chọn?") != DialogResult.Yes)
                    return;

                g.DeleteSelectedRows();
                TinhTongTien();
                gFooter?.Invalidate();
                return;
            }

            // Resolve key column: explicit override first, then common item-line columns, then first visible column
            string keyColumn = DeleteRowKeyColumn;
            if (string.IsNullOrEmpty(keyColumn))
            {
                if (g.Columns.Contains("MaBienThe")) keyColumn = "MaBienThe";
                else if (g.Columns.Contains("MaHang")) keyColumn = "MaHang";
                // HDKT001
                else if (g.Columns.Contains("MaPhi")) keyColumn = "MaPhi";
                // HDKH014
                else if (g.Columns.Contains("MaHD2")) keyColumn = "MaHD2";
                else
                {
                    var firstVisible = g.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                    keyColumn = firstVisible?.Name;
                }
            }

            int row = g.CurrentRow.Index;
            string keyValue = string.IsNullOrEmpty(keyColumn) ? "" : g.GetValueString(row, keyColumn);

            // The question appears only when the key value is non-empty; a line with a blank key
            // is deleted without asking.
            if (!string.IsNullOrEmpty(keyValue) &&
                Views.Msg.Question($"Bạn có chắc muốn xóa dòng có mã [{keyValue}]") != DialogResult.Yes)
            {
                return;
            }

            // DataRow.Delete removes a row added since the last AcceptChanges outright and marks
            // any other row Deleted for the save.
            g.GetDataRow(row).Delete();

            TinhTongTien();
            gFooter?.Invalidate();
        }
    }
}
