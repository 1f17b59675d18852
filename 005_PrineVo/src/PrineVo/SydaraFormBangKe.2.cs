/*
 * Shows a list of records in a grid and loads it through one of three paths: pages read from a
 * local cache, a server cursor that pages through the data with a date cursor, or one server
 * stream that may be paged or unpaged. Every load started by the filter button or by a cursor page
 * move increments _sessionCounter, replaces _loadCancellation and waits for the previous
 * _activeLoadTask, so only one reader runs at a time. Each background step checks its captured
 * session number before it touches the UI, so results from a superseded load are dropped.
 * LoadConfig has to run before the form loads, because Report decides which path the first load
 * takes. Toolbar buttons and F-keys hand new, edit, delete, copy and export to the adapter.
 */
using WelteRex;
using PrineVo.Sync;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using TalriRo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using PrineVo.FrmReports;
using PrineVo.ImportExport;
using PrineVo.Reports;
using PrineVo;
using SydaraFastReportControls;
using SydaraIcons;
using FastReport.Utils;
using NLog;

namespace PrineVo
{
    public class SydaraFormBangKe : MetroForm
    {
        #region Khai báo các biến
        /// <summary>
        /// Taken from the adapter in LoadConfig. When it is null, the filter button runs the
        /// overridable btnF6_Click instead of the streaming loaders, and export falls back to a
        /// plain grid export.
        /// </summary>
        public ReportDef Report;
        /// <summary>
        /// Cancellation source of the load in progress. It is replaced on each filter click and
        /// each cursor page move, the old one is cancelled through CancelLoad, and the form cancels
        /// it again when it closes.
        /// </summary>
        private CancellationTokenSource _loadCancellation;
        /// <summary>
        /// Zero-based index of the cursor page on screen. It indexes both _cursorPageStarts and
        /// _cursorPageRowCounts.
        /// </summary>
        private int _cursorPagePosition;
        /// <summary>
        /// Cursor returned by the last cursor page fetch. LoadAdjacentCursorPage stores it as the
        /// start of the next page when moving forward.
        /// </summary>
        private DateTime? _cursorNextPageStart;
        /// <summary>
        /// Reported by the last cursor page fetch. The scroll and wheel handlers load a next page
        /// only while it is true.
        /// </summary>
        private bool _cursorHasNextPage;
        /// <summary>
        /// -1 after a backward page move, +1 after a forward one, 0 otherwise. PositionCursorPage
        /// reads it once after the bind and then resets it.
        /// </summary>
        private int _cursorPageMoveDirection;
        /// <summary>
        /// Written on the background load thread and read by the scroll handlers on the UI thread,
        /// hence volatile. When false, scroll paging is off and row numbering starts at zero.
        /// </summary>
        private volatile bool _cursorLoadingAvailable;
        /// <summary>
        /// Keeps the exact total from being fetched again on every page move. Only a new filter
        /// click resets it.
        /// </summary>
        private volatile bool _cursorTotalLoaded;
        /// <summary>
        /// Keeps the summary query to one run per filter session, reset the same way as
        /// _cursorTotalLoaded.
        /// </summary>
        private volatile bool _cursorSummaryLoaded;
        /// <summary>
        /// Row 0 holds server-side totals, keyed by the report's AggCols, and optionally a
        /// TotalRows column. It feeds the grid footer and the status tooltip.
        /// </summary>
        private DataTable _cursorSummary;
        /// <summary>
        /// Makes the plugin buttons get attached to the more menu only on the first filter click.
        /// </summary>
        private bool pluginLoaded;
        /// <summary>
        /// Logs the message tagged with the form Name; the exception is passed as an extra argument
        /// to the logger.
        /// </summary>
        private void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }
        /// <summary>
        /// Returns the current user's language.
        /// </summary>
        public string lg
        {
            get { return CurrentUser.Language; }
        }
        public BangKeLoader Adapter { get; set; }
        public string MenuName { get; set; }
        /// <summary>
        /// This and dtpDenNgay wrap the start and the end of the same dtpNgay range picker; both
        /// are created in the constructor.
        /// </summary>
        public SydaraDateRangeEditorStartValue dtpTuNgay { get; private set; }
        public SydaraDateRangeEditorEndValue dtpDenNgay { get; private set; }
        public DataTable CursorSummary
        {
            get { return _cursorSummary; }
        }
        /// <summary>
        /// OnItemSaved sets PendingReload; the VisibleChanged handler turns that into a notice and
        /// sets Loaded.
        /// </summary>
        public BKAction State { get; set; } = BKAction.New;
        /// <summary>
        /// Paging state shared by the cache and server loaders: page index and size, trimmed search
        /// text, total, loading flag and cache session.
        /// </summary>
        public PageContext Page { get; } = new PageContext();
        /// <summary>
        /// LoadConfig switches this to Cursor when the report names a cursor store. Each server
        /// load still uses the cursor only if the date range and the store's parameters allow it.
        /// </summary>
        public ServerLoadingType LoadingType { get; set; } = ServerLoadingType.Auto;
        /// <summary>
        /// IDs reported by OnItemSaved. They are cleared when the form becomes visible again.
        /// </summary>
        public List<string> ChangedIDs { get; private set; } = new List<string>();
        protected readonly Logger log = LogManager.GetLogger("FormBk");
        public bool FilterByYear = false;
        public enum ServerLoadingType
        {
            Auto,
            Cursor
        }
        #endregion
        /// <summary>
        /// Each load captures this number, and every UI update compares it with the current value
        /// first. A load that was started earlier but finishes later therefore never overwrites the
        /// grid.
        /// </summary>
        private volatile int _sessionCounter = 0; // Theo dõi phiên tải hiện tại
        /// <summary>
        /// Newest load task. The next load waits on it before it queries, so two readers never fill
        /// the grid at once.
        /// </summary>
        private Task _activeLoadTask = Task.CompletedTask;
        /// <summary>
        /// Start cursor of each visited page, where index 0 holds null for the first page. After
        /// two forward moves it is [null, c1, c2] with _cursorPagePosition at 2.
        /// </summary>
        private readonly List<DateTime?> _cursorPageStarts = new List<DateTime?>();
        /// <summary>
        /// Rows returned by each visited cursor page. They are summed for the row-number offset and
        /// for the "from-to" range in the status text.
        /// </summary>
        private readonly List<int> _cursorPageRowCounts = new List<int>();
        private IContainer components = null;
        #region Khai báo control
        public SydaraFormBangKe()
        {
            InitializeComponent();
            // Cancels the load in progress when the form closes, so the background task stops at
            // its next cancellation check.
            FormClosed += (sender, e) => CancelLoad(_loadCancellation);
            DoubleBuffered = true;
            // Bật các kỹ thuật Double Buffering mạnh mẽ nhất của Windows
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            // Runs after InitializeComponent, so it overrides the ColumnRange selection mode set
            // in the designer.
            g.SelectionMode = SelectionModeEnum.CellRange;
            // Scroll and wheel events drive the cursor paging; both handlers do nothing unless
            // cursor loading is active.
            g.AfterScroll += g_AfterScroll;
            g.MouseWheel += g_MouseWheel;
            ctmFrmTemplate.g = g;
            ctmFrmTemplate.Form = this;
            // Both wrappers share dtpNgay, so start and end always come from one picker.
            dtpTuNgay = new SydaraDateRangeEditorStartValue(dtpNgay);
            dtpDenNgay = new SydaraDateRangeEditorEndValue(dtpNgay);
        }
        /// <summary>
        /// Does not reload. It only marks the list stale and records the saved ID, and the notice
        /// appears when the form is shown again.
        /// </summary>
        public void OnItemSaved(BKEditSavedAction action)
        {
            State = BKAction.PendingReload;
            ChangedIDs.Add(action.ID1);
        }
        /// <summary>
        /// Moves the selection to the next or previous visible row that is not a group node,
        /// counting from ctx.Index. For example, with one fixed row and MoveNext from row 5, where
        /// row 6 is a group node and row 7 is visible, it selects row 7. If no row is found, ctx is
        /// returned unchanged.
        /// </summary>
        public BangKeNavContext OnNavContext(BangKeNavContext ctx)
        {
            if (ctx == null) return null;
            // Ưu tiên dòng grid hiện tại theo curindex, fallback sang g.Row nếu curindex không hợp lệ
            int start = ctx.Index;
            // An index inside the fixed header rows, such as 0 with one fixed row, is replaced by
            // the grid's current row.
            if (start < g.Rows.Fixed) start = g.Row;
            int found = -1;
            int fromIndex = ctx.MoveNext ? start + 1 : start - 1;
            int step = ctx.MoveNext ? 1 : -1;

            // Forward stops at the last row. Backward stops before the fixed rows, so a header row
            // is never selected.
            for (int i = fromIndex; ctx.MoveNext ? i < g.Rows.Count : i >= g.Rows.Fixed; i += step)
            {
                if (i < 0 || i >= g.Rows.Count) continue;
                Row r = g.Rows[i];
                // Skips group node rows and rows hidden by filtering.
                if (r != null && !r.IsNode && r.Visible)
                {
                    found = i;
                    break;
                }
            }

            if (found != -1)
            {
                // The row is selected and scrolled into view before ID1 and ID2 are read back into
                // ctx.
                g.Row = found;
                g.ShowCell(found, g.Col);
                ctx.Index = found;
                ctx.ID1 = g.ID1;
                ctx.ID2 = g.ID2;

            }
            return ctx;
        }
        /// <summary>
        /// A null adapter changes nothing. Otherwise the report, the form name, the cursor mode and
        /// the filter panel controls all come from the adapter.
        /// </summary>
        public void LoadConfig(BangKeLoader adapter)
        {
            Adapter = adapter;
            if (adapter != null)
            {
                Report = Adapter.Report;
                if (!string.IsNullOrWhiteSpace(Report.CursorStoreName))
                {
                    LoadingType = ServerLoadingType.Cursor;
                }
                Name = Adapter.FormName;
                // Layout is suspended while the filter controls and the menus are built, and it
                // resumes even if that work throws.
                this.SuspendLayout();
                try
                {
                    try
                    {
                        // Setup errors are only logged, so the form still opens.
                        // EnsureFilterPanelReady retries the control setup when the filter panel
                        // is opened.
                        ReportProcessor.SetupControls(Report, pnlFilter);
                        LoadBangKeConfig();
                    }
                    catch (Exception ex)
                    {
                        LogError(ex);
                    }
                }
                finally
                {
                    this.ResumeLayout();
                }
            }
        }
        /// <summary>
        /// Returns early in the designer. Otherwise it applies the theme, shows the form, sets the
        /// title, links the search box to the grid, applies permissions and then starts the first
        /// load.
        /// </summary>
        private void FrmReportBase_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();
            try
            {
                if (DesignMode) return;
                FlatGlobalLayout.ApplyThemeColorToControl(this);
                // The form is shown before the first load starts, so it appears while the data is
                // still arriving.
                Show();
                ctmFrmTemplate.MenuName = this.MenuName;
                // The title key is MenuName when set, otherwise the form Name.
                this.Text = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName, this.Text);
                log.Info("Start load {0}", Name);
                txtTimKiem.g = g;
                g.EnableAutoSearch(true);

                pnlFilter.PosTop = g.Top;
                pnlFilter.SetOwner(this);
                SydaraNumber.FormatNumber(tlstxt1);
                UIForms.ApplyPermission(this, MenuName);
                // Runs after ApplyPermission, so the button's visible and enabled state at this
                // point decides whether the first load happens at all.
                BtnF6Click();

            }
            finally
            {
                this.ResumeLayout(true);
            }

        }

        #region Các phương thức private
        /// <summary>
        /// Builds the more menu from the adapter's events, lets the adapter configure the grid,
        /// sorts by NgayLap descending by default, and fits the date picker to the report's
        /// visibility flags.
        /// </summary>
        private void LoadBangKeConfig()
        {
            if (Adapter == null) return;
            Name = Adapter.FormName;
            UIBuilder.LoadMenuMore(
                this,
                ctmMenuMore,
                Adapter.Events.Values,
                () => ActionArgs.Form(this).Build() // factory để tạo context riêng (tránh dùng chung cùng 1 instance)
            );

            Adapter.OnGridOptions(g);
            // Set after the adapter's grid options, so the default descending order by NgayLap is
            // applied last.
            g.Options.WithOrder("NgayLap", GridSortOrder.Desc);

            if (Report != null)
            {
                g.Options.GridName = Report.GridName;

                // Both dates hidden hides the whole picker; otherwise only the hidden end of the
                // range is removed.
                if (!Report.visibleFromDate && !Report.visibleToDate)
                {
                    dtpNgay.Visible = false;
                }
                else if (!Report.visibleFromDate)
                {
                    dtpNgay.HideStart();
                }
                else if (!Report.visibleToDate)
                {
                    dtpNgay.HideEnd();
                }



                // Stored as lambdas so the report reads the picker's dates when a load runs, not
                // when it is configured.
                Report.getTuNgay = () => dtpNgay.Start;
                Report.getDenNgay = () => dtpNgay.End;
            }
        }

        protected virtual void btnF3_Click(object sender, EventArgs e)
        {
            Adapter.OnNew(ActionArgs.Form(this).Build());
        }
        /// <summary>
        /// Public entry used by Load and by F8. It only clicks when the button is visible and
        /// enabled, which also skips the call while a load is running.
        /// </summary>
        public void BtnF6Click()
        {
            if (btnF6.Visible && btnF6.Enabled)
            {
                btnF6_BaseClick(this, null);
            }
        }
        /// <summary>
        /// Starts a reload. In report mode it cancels the previous load, resets all paging, cursor
        /// and total state, clears the grid, and then streams either from the cache or from the
        /// server. Without a report it runs the overridable btnF6_Click.
        /// </summary>
        private void btnF6_BaseClick(object sender, EventArgs e)
        {
            // The button stays disabled while a load runs, so a second click during a load returns
            // here.
            if (!btnF6.Enabled)
                return;

            if (Report != null)
            {
                // Report mode
                ReportProcessor.BindGridOptions(Report, g);
            }
            if (pnlFilter.Visible) pnlFilter.Toggle();
            lblInfo.Visible = false;
            toolStripLabel1.Text = "";

            if (Report != null)
            {
                // The previous task is captured before anything is replaced, so the new load can
                // wait for it.
                var previousLoadTask = _activeLoadTask;
                if (_loadCancellation != null)
                    CancelLoad(_loadCancellation);
                _loadCancellation = new CancellationTokenSource();

                // New session number. Any callback of the previous load now fails the session
                // check and leaves the grid alone.
                _sessionCounter++; // Tăng số phiên tải mới
                Page.PageIndex = 1;
                // The trimmed search text is stored in Page. Any non-empty search forces the
                // server path below.
                Page.Search = (txtTimKiem.Text ?? string.Empty).Trim();
                Page.Total = 0;
                Page.IsLoading = false;
                Page.HasMoreData = true;
                Page.CacheSession = new LoadGridSession();
                _cursorPageStarts.Clear();
                // Page 0 starts with a null cursor, which means the first page.
                _cursorPageStarts.Add(null);
                _cursorPageRowCounts.Clear();
                _cursorPagePosition = 0;
                _cursorNextPageStart = null;
                _cursorHasNextPage = true;
                _cursorPageMoveDirection = 0;
                _cursorLoadingAvailable = false;
                _cursorTotalLoaded = false;
                _cursorSummaryLoaded = false;
                _cursorSummary = null;
                g.ClearServerSummaryFooter();
                Page.LoadStartedUtc = DateTime.UtcNow;

                // Clear old data immediately so stale rows do not remain visible while the new request/cache load starts.
                g.DataSource = null;
                g.RowNumberOffset = 0;

                UIBlock.Loading(this, btnF6, picLoading, () =>
                {
                    // The cache is used only when the report has an entity type, the sync adapter
                    // is allowed, the cache holds rows for that type and there is no search text.
                    // Typing "abc" therefore always loads from the server, even when the data is
                    // cached.
                    bool tryCache = Report.EntityType != DbEntitiyType.None && SyncManager.AllowSyncAdapter;
                    bool syncEmpty = tryCache && SyncManager.Data.GetRowCount(Report.EntityType) <= 0;
                    bool useCache = tryCache && !syncEmpty && String.IsNullOrEmpty(Page.Search);
                    if (useCache)
                    {
                        StartCacheDataStream(g);
                    }
                    else
                    {
                        // The server path stores its task here; the cache path stores its own task
                        // inside StartCacheDataStream.
                        _activeLoadTask = StartServerDataStream(g, _loadCancellation.Token, _sessionCounter, previousLoadTask);
                    }
                });
                // Both start methods set Page.IsLoading, so F6 stays disabled until
                // UpdateLoadCompleted or UpdateLoadFailed enables it again.
                if (Page.IsLoading)
                {
                    btnF6.Enabled = false;
                }
                if (!string.IsNullOrEmpty(txtTimKiem.Text))
                {
                    // Runs the current search box text through the search box again after the load
                    // has started.
                    txtTimKiem.Search(txtTimKiem.Text);
                }
            }
            else
            {
                // Legacy mode: keep old overridable behavior.
                Utils.Run(() =>
                {
                    // Runs the overridable handler through Utils.Run and marshals it to the UI
                    // thread when it is not already there.
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)(() => { this.btnF6_Click(sender, e); }));
                    }
                    else
                    {
                        btnF6_Click(sender, e);
                    }
                });
            }

            // Each plugin that accepts the form context adds one text button to the more menu. All
            // of them share the single context built here.
            if (!pluginLoaded)
            {
                pluginLoaded = true;
                Utils.Run(() =>
                {
                    var ctx = ActionArgs.Form(this).Build();
                    foreach (var plugin in ViewProvider.Instance?.Plugin.LoadBangKePlugins())
                    {
                        if (plugin.AttachtButton(ctx))
                        {
                            UIBuilder.LoadMenuMore(
                                this,
                                ctmMenuMore,
                                new List<ButtonEvent>() { ButtonEvent.NewText(plugin.ButtonText, evt => plugin.OnEvent(evt)) },
                                () => ctx
                            );
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Empty hook that derived forms override. It is called only when Report is null.
        /// </summary>
        protected virtual void btnF6_Click(object sender, EventArgs e)
        {

        }
        public virtual void btnESC_Click(object sender, EventArgs e)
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
        /// <summary>
        /// KeyPreview is set in the designer, so the form sees these keys before the focused
        /// control does. Each F-key clicks its button only when that button is visible and enabled.
        /// </summary>
        private void FrmReportBase_KeyDown(object sender, KeyEventArgs e)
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
            else if (e.KeyCode == Keys.F5 && btnF5.Visible && btnF5.Enabled)
            {
                btnF5.PerformClick();
            }
            else if (e.KeyCode == Keys.F6 && btnF6.Visible && btnF6.Enabled)
            {
                btnF6.PerformClick();
            }
            else if (e.KeyCode == Keys.F8 && btnF8.Visible && btnF8.Enabled)
            {
                btnF8.PerformClick();
            }
            else if (e.KeyCode == Keys.F9 && btnF9.Visible && btnF9.Enabled)
            {
                btnF9.PerformClick();
            }
        }
        /// <summary>
        /// Only closes the filter panel if it is open; it does not start a load.
        /// </summary>
        public virtual void btnF6Base_Click(object sender, EventArgs e)
        {
            if (pnlFilter.Visible)
                pnlFilter.Toggle();
        }
        /// <summary>
        /// Exports the grid as it is, without going through the report.
        /// </summary>
        protected void btnXuatDataGrid_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(g);
        }
        /// <summary>
        /// Builds the filter controls only when the panel is still empty, for example after the
        /// setup in LoadConfig threw and was logged.
        /// </summary>
        private void EnsureFilterPanelReady()
        {
            if (Report == null) return;
            if (pnlFilter.Controls.Count > 0) return;

            try
            {
                ReportProcessor.SetupControls(Report, pnlFilter);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Makes sure the filter controls exist, then brings the panel above the grid and toggles
        /// it.
        /// </summary>
        private void metroLink1_Click(object sender, EventArgs e)
        {
            EnsureFilterPanelReady();
            pnlFilter.BringToFront();
            pnlFilter.Toggle();

        }
        /// <summary>
        /// Looks up a printed report by the form Name. With no item or an empty code it exports to
        /// Excel. Otherwise it passes a DataSet holding the rows as "dtInfo" plus the date-range
        /// table to the report viewer. Any exception also falls back to the Excel export.
        /// </summary>
        protected virtual void DoPrint(DataTable dtDetail)
        {
            try
            {
                string mnuCaption = Name;
                var item = ReportUtils.GetReportItem(mnuCaption);
                if (item == null || string.IsNullOrEmpty(item.Code))
                {
                    DoExportExcel();
                    return;
                }
                else
                {
                    DataTable dtFind = ReportUtils.GetDtFind(dtpNgay.Start, dtpNgay.End);
                    DataSet ds = new DataSet();
                    // A copy is added because a DataTable can belong to only one DataSet. Renaming
                    // and adding the original would also change the table the caller passed in.
                    var dtNew = dtDetail.Copy();
                    dtNew.TableName = "dtInfo";
                    ds.Tables.Add(dtNew);
                    ds.Tables.Add(dtFind);
                    frmReport.ShowReport(this, ds, mnuCaption);
                }
            }
            catch
            {
                DoExportExcel();
            }
        }
        public void DoExportExcel()
        {
            // With no bound table it clicks F6 first, so an export is not attempted on a grid that
            // was never loaded.
            if (g.Table == null)
            {
                btnF6.PerformClick();
            }
            // Without a report the grid itself is exported. With one, the report's export uses the
            // adapter's form name, or the form Name when there is no adapter.
            if (Report == null) ExportUtils.ExportXlsx(g);
            else Report.Export(Adapter?.FormName ?? Name, this, components, btnF8, g);
        }
        /// <summary>
        /// Double-click opens the edit action (F2) only when the grid allows drill-down and F2 is
        /// available.
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (!g.CanDrillDown())
                return;
            if (btnF2.Enabled && btnF2.Visible)
            {
                btnF2.PerformClick();
            }
        }
        /// <summary>
        /// Trial users who are not super users get the upgrade prompt instead of the more menu.
        /// </summary>
        protected virtual void btnMoRong_Click(object sender, EventArgs e)
        {
            if (CurrentUser.IsTrial && !CurrentUser.IsSuper)
            {
                Views.Msg.NeedUpgrade();
                return;
            }
            UIForms.ShowContextMenu(btnMoRong, ctmMenuMore);
        }
        private void SydaraFormBangKe_Activated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// May be called from another thread; BeginInvoke moves it onto the UI thread. It closes
        /// the filter panel only when F6 is enabled, that is when no load is running.
        /// </summary>
        public void OnSelectedForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    if (btnF6.Enabled)
                        btnF6Base_Click(this, null);
                }));
            }
            else
            {
                if (btnF6.Enabled)
                    btnF6Base_Click(this, null);
            }
        }

        private void SydaraFormBangKe_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The "Xem" menu item acts like a double-click, but only while the grid is enabled.
        /// </summary>
        private void tlsMoreDrillDown_Click(object sender, EventArgs e)
        {
            if (g.Enabled)
                g_DoubleClick(sender, e);
        }

        private void g_SizeChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the Excel template named by the adapter's form name, or by the form Name when
        /// there is no adapter.
        /// </summary>
        protected virtual void btnEditExcel_Click(object sender, EventArgs e)
        {
            ExportUtils.OpenTemplate(Adapter?.FormName ?? Name);
        }

        /// <summary>
        /// Shows the notice that the data changed instead of reloading, then clears the saved IDs
        /// and marks the list Loaded, so the notice is set once per pending change. The next F6
        /// hides it again.
        /// </summary>
        private void SydaraFormBangKe_VisibleChanged(object sender, EventArgs e)
        {
            if (State == BKAction.PendingReload)
            {
                Invoke((MethodInvoker)(() =>
                {
                    lblInfo.Visible = true;
                    lblInfo.Text = "Dữ liệu đã thay đổi, vui lòng nhấn nút Lọc dữ liệu để xem!";
                }));

                ChangedIDs.Clear();
                State = BKAction.Loaded;
            }
        }


        /// <summary>
        /// If the grid has no rows, it requests a load before handing the export to the adapter.
        /// </summary>
        protected virtual void btnF8_Click(object sender, EventArgs e)
        {
            var dt = g.Table;
            if (dt == null || dt.Rows.Count <= 0)
            {
                BtnF6Click();
            }
            Adapter.OnExport(ActionArgs.Form(this).Build());
        }
        /// <summary>
        /// In cursor mode the grid holds only one page, so printing fetches the full result first.
        /// Otherwise it prints the grid's table and loads it only when the grid is empty.
        /// </summary>
        protected virtual async void btnF9_Click(object sender, EventArgs e)
        {
            if (_cursorLoadingAvailable)
            {
                DataTable completeTable = await LoadCompleteTableForOutputAsync();
                DoPrint(completeTable);
                return;
            }
            var dt = g.Table;
            if (dt == null || dt.Rows.Count <= 0)
            {
                await ReportProcessor.LoadDataAsync(Report, this, g);
            }
            DoPrint(g.Table);
        }
        /// <summary>
        /// Builds the same parameters as a normal load but drops the cursor. A store that pages
        /// gets page 1 with int.MaxValue rows, and any other store gets no paging parameters, so
        /// the result is one complete table.
        /// </summary>
        private async Task<DataTable> LoadCompleteTableForOutputAsync()
        {
            // OnBeforeLoad runs before the parameters are read, as it does in both load paths.
            Report.OnBeforeLoad?.Invoke(Report);
            var parameters = ReportProcessor.GetParams(Report, this);
            ReportProcessor.RemoveParameter(parameters, "@CursorNgayLap");
            // Export/print works on a single saved DataTable. Callers that expose
            // paging through another stored procedure parameter must explicitly
            // request an uncapped page so the saved grid table is complete.
            if (ReportProcessor.StoreSupportsPaging(Report.StoreName))
            {
                ReportProcessor.SetParameter(parameters, "@Page", SqlDbType.Int, 1);
                ReportProcessor.SetParameter(parameters, "@PageSize", SqlDbType.Int, int.MaxValue);
            }
            else
            {
                ReportProcessor.RemovePageParams(parameters);
            }
            // The database fetch runs on the thread pool, so the UI thread stays responsive while
            // the full table loads.
            return await Task.Run(() => Db.FetchTable(Report.StoreName, parameters.ToArray()));
        }
        /// <summary>
        /// Public entry that edits only when F2 is enabled and visible.
        /// </summary>
        public void BtnF2Click()
        {
            if (btnF2.Enabled && btnF2.Visible)
            {
                btnF2_Click(this, null);
            }
        }
        protected virtual void btnF2_Click(object sender, EventArgs e)
        {
            bool isSub = false;
            // Reading the current row can throw, for example when no row is selected. That case
            // counts as not a group node, and the edit goes ahead.
            try { isSub = g.Rows[g.Row].IsNode; } catch { }
            if (isSub)
                return;
            Adapter.OnEdit(ActionArgs.Form(this).Build());
        }

        /// <summary>
        /// Returns without deleting when FormEntity.IsKhoaSo reports true for the selected row's
        /// NgayLap. Otherwise the record is deleted through the adapter and the list reloads.
        /// </summary>
        protected virtual void btnF5_Click(object sender, EventArgs e)
        {
            DateTime ngayLap = TalriRo.Fields.ToDateTime(CoreCols.GetString("NgayLap", g));
            if (FormEntity.IsKhoaSo(false, ngayLap))
                return;

            string id = g.ID1;
            // With no ID1 on the current row, nothing is deleted.
            if (!string.IsNullOrEmpty(id))
            {
                try
                {
                    Adapter.OnDelete(ActionArgs.Form(this).Build());
                    // Reloads after a successful delete. If OnDelete throws, the error is logged
                    // and no reload happens.
                    btnF6.PerformClick();
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            }
        }

        protected virtual void btnCoppy_Click(object sender, EventArgs e)
        {
            Adapter.OnCopy(ActionArgs.Form(this).Build());
        }



        /// <summary>
        /// Empty hook; the designer hides its button.
        /// </summary>
        protected virtual void btnF7_Click(object sender, EventArgs e)
        {
            // Base implementation
            // Child forms should override this method
        }

        private void lblLine_Click(object sender, EventArgs e)
        {

        }

        private void SydaraFormBangKe_Resize(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Khởi tạo phiên tải dữ liệu server-side streaming, chạy trên background thread.
        /// Dùng SqlDataReader để đọc dần theo chunk → UI cập nhật giữa chừng.
        /// </summary>
        /// <param name="grid">Grid cần cập nhật</param>
        /// <param name="cancellationToken">Token hủy tải</param>
        /// <param name="activeSession">ID phiên tải hiện tại</param>
        /// <param name="previousLoadTask">Task của phiên trước (chờ hoàn tất nếu cần)</param>

        private Task StartServerDataStream(
            AdaGrid grid,
            CancellationToken cancellationToken,
            int activeSession,
            Task previousLoadTask)
        {
            // 1) Đảm bảo StartServerDataStream luôn chạy trên UI thread
            if (this.InvokeRequired)
            {
                // Calls itself again on the UI thread when started from a background thread, as
                // the cache fallback does. All UI reads and writes below then happen on the UI
                // thread, and the task built by the inner call is returned.
                return (Task)this.Invoke((Func<Task>)(() =>
                    StartServerDataStream(grid, cancellationToken, activeSession, previousLoadTask)));
            }

            // 2) Snapshot các tham số UI phía main thread
            var report = this.Report;
            // Runs before the parameters are read, so the parameters reflect its effect.
            report.OnBeforeLoad?.Invoke(report);

            var streamParams = ReportProcessor.GetParams(report, this);
            // The parameter list goes in without page parameters; the paged and cursor stream
            // calls receive the page index and size as separate arguments.
            ReportProcessor.RemovePageParams(streamParams);
            var loadStartedUtc = this.Page.LoadStartedUtc;

            // A missing getter gives DateTime.MinValue. A missing start date rules out the cursor
            // below.
            DateTime fromDate = report.getTuNgay != null ? report.getTuNgay() : DateTime.MinValue;
            DateTime toDate = report.getDenNgay != null ? report.getDenNgay() : DateTime.MinValue;
            // The cursor is considered only for ranges of at least seven days. From day 1 to day 8
            // qualifies; from day 1 to day 7 does not. Times of day count in the comparison.
            bool useCursorForDateRange = fromDate != DateTime.MinValue
                && toDate >= fromDate.AddDays(7);
            this.Page.LoadedFromCache = false;
            this.Page.IsLoading = true;
            this.Page.HasMoreData = true;

            // Statement preparation and UI-loading state stay on the UI thread.
            // The caller already cleared the grid before the asynchronous command started.
            grid.DataSource = null;
            // Export and print stay disabled until the load finishes or fails.
            if (this.btnF8 != null) this.btnF8.Enabled = false;
            if (this.btnF9 != null) this.btnF9.Enabled = false;
            this.lblInfo.Visible = false;
            this.toolStripLabel1.Text = "đang tải dữ liệu";

            return Task.Run(() =>
            {
                var sw = Stopwatch.StartNew();
                int loadedRows = 0;
                int batchNumber = 0;
                double previousBatchMilliseconds = 0;
                double firstBatchMilliseconds = 0;
                double uiMilliseconds = 0;
                bool truncated = false;
                DataTable streamedTable = null;

                try
                {
                    // Waits for the previous load so that two readers never overlap. A failure of
                    // that load is only logged, and this load goes ahead.
                    if (previousLoadTask != null)
                    {
                        try
                        {
                            previousLoadTask.Wait();
                        }
                        catch (AggregateException ex)
                        {
                            log.Warn(
                                "[{0}] Previous stream ended with error before session {1}: {2}",
                                this.Name,
                                activeSession,
                                ex.GetBaseException().Message);
                        }
                    }

                    // Checked after the wait, because a newer click may have cancelled this load
                    // while it was waiting.
                    cancellationToken.ThrowIfCancellationRequested();

                    string storeName = LoadingType == ServerLoadingType.Cursor && useCursorForDateRange
                        && !string.IsNullOrWhiteSpace(report.CursorStoreName)
                        ? report.CursorStoreName
                        : report.StoreName;
                    int typeValue = 0;
                    // An empty supported-types list allows every type. Otherwise @Type must be an
                    // int in the list: with supported types {1, 2} and @Type 3, the cursor is not
                    // used.
                    bool reportSupportsCursorType = report.CursorSupportedTypes.Count == 0
                        || ReportProcessor.TryGetIntParameterValue(streamParams, "@Type", out typeValue)
                            && report.CursorSupportedTypes.Contains(typeValue);
                    bool cursorRequested = LoadingType == ServerLoadingType.Cursor && useCursorForDateRange;
                    // The store is checked for the cursor and page size parameters only when a
                    // cursor was requested at all.
                    bool cursorParameterSupported = cursorRequested
                        && ReportProcessor.StoreSupportsParameter(storeName, "@CursorNgayLap");
                    bool cursorPageSupported = cursorRequested
                        && ReportProcessor.StoreSupportsParameter(storeName, "@PageSize");
                    // All four conditions are needed; if any fails, the load falls back to the
                    // report's normal store.
                    bool useCursor = LoadingType == ServerLoadingType.Cursor && useCursorForDateRange
                        && reportSupportsCursorType
                        && cursorParameterSupported
                        && cursorPageSupported;
                    string command = useCursor ? storeName : report.StoreName;
                    // Set on every server load, so a fallback load also turns off scroll paging
                    // and the row-number offset.
                    _cursorLoadingAvailable = useCursor;

                    if (LoadingType == ServerLoadingType.Cursor && useCursorForDateRange && !useCursor)
                    {
                        log.Warn(
                            "[{0}] Cursor store {1} unavailable: type={2}, typeSupported={3}, CursorNgayLap={4}, PageSize={5}; falling back to {6}",
                            this.Name,
                            storeName,
                            typeValue,
                            reportSupportsCursorType,
                            cursorParameterSupported,
                            cursorPageSupported,
                            report.StoreName);
                    }

                    // Ordinary paging is used only when the cursor is not, and only if the store
                    // supports paging.
                    bool usePaging = !useCursor && ReportProcessor.StoreSupportsPaging(command);

                    // The search text is sent as @strFilter only when the store declares that
                    // parameter; otherwise the parameter is removed.
                    if (ReportProcessor.StoreSupportsParameter(command, "@strFilter"))
                    {
                        ReportProcessor.SetParameter(streamParams, "@strFilter", SqlDbType.NVarChar, this.Page.Search ?? "");
                    }
                    else
                    {
                        ReportProcessor.RemoveParameter(streamParams, "@strFilter");
                    }

                    log.Info(
                        "[{0}] Start server load, store={1}, cursor={2}, paging={3}, range={4:d}..{5:d}",
                        this.Name,
                        command,
                        useCursor,
                        usePaging,
                        fromDate,
                        toDate);
                    LogStreamParameters(activeSession, streamParams);
                    Task<int> countTask = null;
                    Task<DataTable> summaryTask = null;
                    // At most one of these runs per load. The summary is preferred, and the count
                    // store is used only when the report has no summary store. Each task gets its
                    // own copy of the parameter list. The loaded flags keep page moves from
                    // fetching them again.
                    if (useCursor && !_cursorSummaryLoaded && !string.IsNullOrWhiteSpace(report.StoreSummary))
                    {
                        var summaryParameters = new List<object>(streamParams);
                        summaryTask = Task.Run(() => ReportProcessor.LoadServerSummary(report.StoreSummary, summaryParameters));
                    }
                    else if (useCursor && !_cursorTotalLoaded && !string.IsNullOrWhiteSpace(report.StoreCount))
                    {
                        var countParameters = new List<object>(streamParams);
                        countTask = Task.Run(() => ReportProcessor.LoadServerTotalCount(report.StoreCount, countParameters));
                    }

                    using (var exec = Db.Executor())
                    {
                        // Allows each command 300 seconds before it times out.
                        exec.CommandTimeout = 300;

                        // Callback nhận từng batch
                        Action<DataTable> onBatch = batch =>
                        {
                            // Runs on the background thread for every batch the reader produces.
                            // Throwing OperationCanceledException here stops the stream.
                            cancellationToken.ThrowIfCancellationRequested();
                            var fetchEnd = sw.Elapsed.TotalMilliseconds;
                            var fetchMilliseconds = fetchEnd - previousBatchMilliseconds;
                            // The time of the first batch is recorded only once.
                            if (firstBatchMilliseconds <= 0) firstBatchMilliseconds = sw.Elapsed.TotalMilliseconds;

                            // A disposed form, or one without a handle, is treated as a
                            // cancellation, because Invoke would fail.
                            if (this.IsDisposed || !this.IsHandleCreated)
                            {
                                throw new OperationCanceledException(cancellationToken);
                            }

                            bool isFirstBatch = streamedTable == null;
                            if (isFirstBatch)
                            {
                                // The first batch is copied and becomes the accumulator. Later
                                // batches are imported into it row by row with change
                                // notifications suspended.
                                streamedTable = batch.Copy();
                            }
                            else if (batch.Rows.Count > 0)
                            {
                                streamedTable.BeginLoadData();
                                try
                                {
                                    foreach (DataRow row in batch.Rows)
                                    {
                                        streamedTable.ImportRow(row);
                                    }
                                }
                                finally
                                {
                                    streamedTable.EndLoadData();
                                }
                            }
                            // Running total of rows, used for the progress text and the logs.
                            loadedRows = streamedTable.Rows.Count;
                            var uiStopwatch = Stopwatch.StartNew();
                            bool batchApplied = false;

                            // Only the first batch binds the grid; later batches are collected
                            // into the streamed table and bound once the fetch has finished.
                            if (isFirstBatch)
                            {
                                // Invoke is synchronous, so the reader waits until the first rows
                                // are on screen. The session is checked again inside the delegate,
                                // because a new load may have started while the call was queued.
                                this.Invoke((Action)(() =>
                                {
                                    if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested)
                                        return;
                                    ApplyCursorRowNumberOffset(grid);
                                    // The grid gets its own copy of the batch, so the rows
                                    // imported into streamedTable later never touch the bound
                                    // table.
                                    ReportProcessor.BindData(report, this, grid, batch.Copy());
                                    this.toolStripLabel1.Text = string.Format("đang tải {0} dữ liệu", loadedRows);
                                    batchApplied = true;
                                }));

                            }
                            else
                            {
                                // Later batches need no UI work and count as applied straight
                                // away.
                                batchApplied = true;
                            }

                            uiStopwatch.Stop();
                            uiMilliseconds += uiStopwatch.Elapsed.TotalMilliseconds;

                            // A first batch dropped by a newer session is neither counted nor
                            // logged.
                            if (batchApplied)
                            {
                                batchNumber++;
                                previousBatchMilliseconds = sw.Elapsed.TotalMilliseconds;
                                log.Info(
                                    "[{0}] Stream batch {1}: {2} rows, total {3}, fetch {4:N0} ms, UI {5:N0} ms",
                                    this.Name,
                                    batchNumber,
                                    batch.Rows.Count,
                                    loadedRows,
                                    fetchMilliseconds,
                                    uiStopwatch.Elapsed.TotalMilliseconds);
                            }
                        };

                        if (useCursor)
                        {
                            // The page size is at least 200: a setting of 50 becomes 200, and 1000
                            // stays 1000.
                            int pageSize = Math.Max(200, UserSetting.Instance.PageSizeServer);
                            // Page 0 reads the null start, so the first page is fetched without a
                            // cursor.
                            DateTime? currentCursor = _cursorPageStarts.Count > 0
                                ? _cursorPageStarts[_cursorPagePosition]
                                : (DateTime?)null;
                            log.Info("[{0}] Start cursor server page: page={1}, cursor={2}, size={3}", this.Name, _cursorPagePosition + 1, currentCursor, pageSize);
                            var cursorPage = ReportProcessor.StreamCursorServerData(exec, command, streamParams, currentCursor, pageSize, onBatch, cancellationToken);
                            // The next cursor and the has-next flag are stored here for the scroll
                            // handlers that trigger the next page.
                            _cursorNextPageStart = cursorPage.NextCursor;
                            _cursorHasNextPage = cursorPage.HasNextPage;
                            Page.PageIndex = _cursorPagePosition + 1;
                            Page.PageSize = pageSize;
                            // Pads the list so the current position exists. With position 2 and
                            // one stored count, two zeros are added before index 2 is set.
                            while (_cursorPageRowCounts.Count <= _cursorPagePosition)
                                _cursorPageRowCounts.Add(0);
                            _cursorPageRowCounts[_cursorPagePosition] = cursorPage.RowCount;
                            // A cursor page is never reported as truncated.
                            truncated = false;
                        }

                        else if (usePaging)
                        {
                            int pageSize = Math.Max(200, UserSetting.Instance.PageSizeServer);
                            Page.PageSize = pageSize;
                            // The stream helper returns whether the result was cut off. That flag
                            // selects the "limit" message in UpdateLoadCompleted.
                            truncated = ReportProcessor.StreamPagedServerData(
                                exec,
                                command,
                                streamParams,
                                Page.PageIndex,
                                pageSize,
                                onBatch,
                                cancellationToken);
                        }
                        else
                        {
                            log.Info("[{0}] Start unpaged server stream", this.Name);
                            truncated = ReportProcessor.StreamUnpagedServerData(
                                exec,
                                command,
                                streamParams,
                                onBatch,
                                cancellationToken);
                        }
                    }

                    if (summaryTask != null)
                    {
                        // Waits for the summary after the data stream has finished, and the wait
                        // can be cancelled. A result from a superseded session is ignored.
                        summaryTask.Wait(cancellationToken);
                        var summary = summaryTask.Result;
                        if (activeSession == _sessionCounter)
                        {
                            // A completed but empty summary remains authoritative; otherwise a never-returning summary
                            // would leave progress hidden and grid interactions disabled for the life of the form.
                            _cursorSummaryLoaded = true;
                            // A summary with a TotalRows column supplies the total; a value of
                            // 12,345 becomes Page.Total. An empty summary falls back to the count
                            // store when the report has one.
                            if (summary != null && summary.Rows.Count > 0)
                            {
                                _cursorSummary = summary;
                                if (summary.Columns.Contains("TotalRows"))
                                {
                                    Page.Total = Convert.ToInt32(summary.Rows[0]["TotalRows"]);
                                    _cursorTotalLoaded = true;
                                }
                            }
                            else if (!_cursorTotalLoaded && !string.IsNullOrWhiteSpace(report.StoreCount))
                            {
                                var countParameters = new List<object>(streamParams);
                                countTask = Task.Run(() => ReportProcessor.LoadServerTotalCount(report.StoreCount, countParameters));
                            }
                        }
                    }

                    if (countTask != null)
                    {
                        countTask.Wait(cancellationToken);
                        int exactTotal = countTask.Result;
                        // A negative count is ignored. Page.Total then stays 0, and the status
                        // shows only the row count.
                        if (exactTotal >= 0 && activeSession == _sessionCounter)
                        {
                            Page.Total = exactTotal;
                            _cursorTotalLoaded = true;
                        }
                    }

                    // Checked before the final bind, so a cancelled load never replaces a newer
                    // grid.
                    cancellationToken.ThrowIfCancellationRequested();

                    // Commit the complete streamed table to the grid.
                    var finalizeStopwatch = Stopwatch.StartNew();
                    // Binds the full accumulated table in place of the first-batch binding, sets
                    // the row-number offset, and then positions the view for a page move.
                    if (streamedTable != null && !this.IsDisposed && this.IsHandleCreated)
                    {
                        this.Invoke((Action)(() =>
                        {
                            if (activeSession == _sessionCounter && !cancellationToken.IsCancellationRequested)
                            {
                                ApplyCursorRowNumberOffset(grid);
                                ReportProcessor.BindData(report, this, grid, streamedTable);
                                PositionCursorPage(grid);
                            }
                        }));
                    }
                    finalizeStopwatch.Stop();
                    uiMilliseconds += finalizeStopwatch.Elapsed.TotalMilliseconds;

                    cancellationToken.ThrowIfCancellationRequested();
                    sw.Stop();
                    log.Info(
                        "[{0}] Server stream completed: {1} rows in {2:N0} ms total; first batch {3:N0} ms; UI {4:N0} ms; background {5:N0} ms",
                        this.Name,
                        loadedRows,
                        (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds,
                        firstBatchMilliseconds,
                        uiMilliseconds,
                        Math.Max(0, sw.Elapsed.TotalMilliseconds - uiMilliseconds));
                    // Only a truncated result reports that more data exists on the server.
                    bool hasMoreServerData = truncated;
                    UpdateLoadCompleted(activeSession, grid, truncated, hasMoreServerData);
                }
                catch (OperationCanceledException)
                {
                    sw.Stop();
                    log.Info(
                        "[{0}] Stream load cancelled after {1} rows in {2:N0} ms",
                        this.Name,
                        loadedRows,
                        sw.Elapsed.TotalMilliseconds);
                }
                catch (Exception ex)
                {
                    sw.Stop();
                    // Any error that arrives after cancellation was requested, such as an aborted
                    // command, counts as a cancellation.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        log.Info(
                            "[{0}] Stream load cancelled after {1} rows in {2:N0} ms ({3})",
                            this.Name,
                            loadedRows,
                            sw.Elapsed.TotalMilliseconds,
                            ex.Message);
                        return;
                    }
                    log.Error(
                        "[{0}] Stream load failed after {1} rows in {2:N0} ms: {3}",
                        this.Name,
                        loadedRows,
                        sw.Elapsed.TotalMilliseconds,
                        ex.Message,
                        ex);
                    // The failure text appears only if this is still the current session.
                    UpdateLoadFailed(activeSession, loadedRows, ex);
                }
            });
        }
        /// <summary>
        /// Estimates the last visible row from the client height and the default row height. For
        /// example, 500 px / 25 px gives 20 rows, so with TopRow 81 and 101 rows the bottom row is
        /// min(100, 101) = 100, the last row, and the next page loads. Scrolling to the first data
        /// row on a later page loads the previous page.
        /// </summary>
        private void g_AfterScroll(object sender, RangeEventArgs e)
        {
            // Nothing happens outside cursor mode, during a load, or when the grid has no data
            // rows.
            if (!_cursorLoadingAvailable || Page.IsLoading || g.Rows.Count <= g.Rows.Fixed) return;
            int visibleDataRows = Math.Max(1, g.ClientSize.Height / Math.Max(1, g.Rows.DefaultSize));
            int bottomRow = Math.Min(g.Rows.Count - 1,g.TopRow + visibleDataRows);
            if (bottomRow >= g.Rows.Count - 1 && _cursorHasNextPage)
            {
                LoadAdjacentCursorPage(1);
            }
            else if (g.TopRow <= g.Rows.Fixed && _cursorPagePosition > 0)
            {
                LoadAdjacentCursorPage(-1);
            }
        }
        /// <summary>
        /// A positive delta at the top loads the previous page. A negative delta loads the next
        /// page when the estimated bottom reaches the last row, using the same row estimate as
        /// g_AfterScroll.
        /// </summary>
        private void g_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!_cursorLoadingAvailable || Page.IsLoading) return;
            if (e.Delta > 0 && g.TopRow <= g.Rows.Fixed && _cursorPagePosition > 0)
            {
                LoadAdjacentCursorPage(-1);
            }
            else if (e.Delta < 0 && _cursorHasNextPage)
            {
                int visibleDataRows = Math.Max(1, g.ClientSize.Height / Math.Max(1, g.Rows.DefaultSize));
                if (g.TopRow + visibleDataRows >= g.Rows.Count - 1)
                    LoadAdjacentCursorPage(1);
            }
        }
        /// <summary>
        /// After a backward move, the view shows the end of the previous page so scrolling feels
        /// continuous; after a forward move it shows the top. The direction is then reset, so a
        /// later bind does not move the view again.
        /// </summary>
        private void PositionCursorPage(AdaGrid grid)
        {
            if (!_cursorLoadingAvailable || _cursorPageMoveDirection == 0 || grid.Rows.Count <= grid.Rows.Fixed) return;
            grid.TopRow = _cursorPageMoveDirection < 0
                ? Math.Max(grid.Rows.Fixed, grid.Rows.Count - 1)
                : grid.Rows.Fixed;
            _cursorPageMoveDirection = 0;
        }
        /// <summary>
        /// The offset is the sum of the rows on all earlier pages. With counts [500, 500] and
        /// position 2 it is 1000. Outside cursor mode it is 0.
        /// </summary>
        private void ApplyCursorRowNumberOffset(AdaGrid grid)
        {
            if (!_cursorLoadingAvailable)
            {
                grid.RowNumberOffset = 0;
                return;
            }
            int offset = 0;
            for (int i = 0; i < _cursorPagePosition && i < _cursorPageRowCounts.Count; i++)
                offset += _cursorPageRowCounts[i];
            grid.RowNumberOffset = offset;
        }
        /// <summary>
        /// A forward move records the next start cursor, overwriting it when that page was visited
        /// before; a backward move only steps the position back. Then, as the filter click does, it
        /// cancels, starts a new session and streams, but it keeps the page list, the total and the
        /// summary.
        /// </summary>
        private void LoadAdjacentCursorPage(int direction)
        {
            // Set before the checks below, which may return without moving.
            _cursorPageMoveDirection = direction;
            if (direction > 0)
            {
                if (!_cursorHasNextPage || !_cursorNextPageStart.HasValue) return;
                int nextIndex = _cursorPagePosition + 1;
                if (_cursorPageStarts.Count <= nextIndex) _cursorPageStarts.Add(_cursorNextPageStart);
                else _cursorPageStarts[nextIndex] = _cursorNextPageStart;
                _cursorPagePosition = nextIndex;
            }
            else
            {
                if (_cursorPagePosition <= 0) return;
                _cursorPagePosition--;
            }

            var previousLoadTask = _activeLoadTask;
            CancelLoad(_loadCancellation);
            _loadCancellation = new CancellationTokenSource();
            _sessionCounter++;
            // Set at once so further scroll events during the page change do not start another
            // load.
            this.Page.IsLoading = true;
            this.toolStripLabel1.Text = string.Format("đang tải trang {0}", _cursorPagePosition + 1);
            _activeLoadTask = StartServerDataStream(g, _loadCancellation.Token, _sessionCounter, previousLoadTask);
        }
        private void LogStreamParameters(int activeSession, List<object> parameters)
        {
            var entries = new List<string>();
            for (int i = 0; i + 2 < parameters.Count; i += 3)
                entries.Add(string.Format("{0}={1}", parameters[i], parameters[i + 2]));
            log.Info("[{0}] Start stream session {1}: {2}", Name, activeSession, string.Join("; ", entries));
        }

        /// <summary>
        /// Null and already-cancelled sources are ignored. The Cancel call itself runs on the
        /// thread pool.
        /// </summary>
        private static void CancelLoad(CancellationTokenSource cancellation)
        {
            if (cancellation == null || cancellation.IsCancellationRequested)
                return;

            Task.Run(() =>
            {
                try
                {
                    cancellation.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    // The form already released the source; no further action is required.
                }
            });
        }

        /// <summary>
        /// Khởi tạo phiên tải dữ liệu từ cache.
        /// </summary>
        /// <param name="grid">Grid cần cập nhật dữ liệu</param>
        internal void StartCacheDataStream(AdaGrid grid)
        {
            // Without a cancellation source the token is CancellationToken.None, so this load can
            // then end only through the session check.
            var previousLoadTask = _activeLoadTask;
            var cancellationToken = _loadCancellation != null
                ? _loadCancellation.Token
                : CancellationToken.None;
            var loadStartedUtc = this.Page.LoadStartedUtc;

            var report = this.Report;
            report.OnBeforeLoad?.Invoke(report);
            // The cache page size comes from the report, not from the server page size setting.
            this.Page.PageSize = ReportProcessor.CalculateCachePageSize(report);
            this.Page.PageIndex = 1;
            this.Page.LoadedFromCache = true;
            this.Page.IsLoading = true;
            this.Page.HasMoreData = true;

            var baseParamList = ReportProcessor.GetParams(report, this);
            int pageSize = this.Page.PageSize;
            var cacheSession = this.Page.CacheSession;

            // Caller cleared the grid before starting the session.
            grid.DataSource = null;
            if (this.btnF8 != null) this.btnF8.Enabled = false;
            if (this.btnF9 != null) this.btnF9.Enabled = false;
            this.lblInfo.Visible = false;
            this.toolStripLabel1.Text = "đang tải dữ liệu";

            // Unlike the server path, this method stores its own task in _activeLoadTask.
            _activeLoadTask = StartCacheDataStreamCore(
                grid,
                report,
                baseParamList,
                pageSize,
                cacheSession,
                loadStartedUtc,
                cancellationToken,
                _sessionCounter,
                previousLoadTask);
        }
        /// <summary>
        /// Core cache loading method that iterates through the cache pages.
        /// </summary>
        private Task StartCacheDataStreamCore(
            AdaGrid grid,
            ReportDef report,
            List<object> baseParamList,
            int pageSize,
            LoadGridSession cacheSession,
            DateTime loadStartedUtc,
            CancellationToken cancellationToken,
            int activeSession,
            Task previousLoadTask)
        {
            // The lambda below uses and updates these locals. nextPageIndex is the last finished
            // page, where 0 means none yet.
            int nextPageIndex = 0;
            bool hasMoreData = true;
            DataTable streamedTable = null;
            // Records each finished page number, so a page that finishes twice in one session
            // raises an error.
            var completedPages = new HashSet<int>();


            return Task.Run(() =>
            {
                Exception terminalException = null;

                try
                {
                    if (previousLoadTask != null)
                    {
                        try
                        {
                            previousLoadTask.Wait();
                        }
                        catch (AggregateException ex)
                        {
                            log.Warn(
                                "[{0}] Previous cache stream ended with error before session {1}: {2}",
                                this.Name,
                                activeSession,
                                ex.GetBaseException().Message);
                        }
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    // Pages load until one returns fewer rows than pageSize, or none. With
                    // pageSize 1000, pages of 1000, 1000 and 437 rows end after page 3 with 2437
                    // rows; exactly 2000 rows end with an empty page 3.
                    while (hasMoreData)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // A newer session ends this loop before the next page is read.
                        if (activeSession != _sessionCounter)
                        {
                            throw new OperationCanceledException(cancellationToken);
                        }

                        // Each page gets a fresh copy of the base parameters.
                        var paramList = new List<object>(baseParamList);
                        int currentPage = nextPageIndex + 1;
                        var pageTimer = Stopwatch.StartNew();
                        try
                        {
                            var pageContext = new PageContext
                            {
                                PageIndex = currentPage,
                                PageSize = pageSize,
                                CacheSession = cacheSession
                            };
                            var loadResult = ReportProcessor.TryLoadBangKeDataFromCache(
                                report,
                                paramList,
                                pageContext);
                            // Both an unavailable cache and a failed page become exceptions; the
                            // handler further down then switches to the server stream.
                            if (loadResult.Status == GridDataLoadStatus.Unavailable)
                            {
                                throw new DataException("Cache is unavailable; loading from SQL Server.");
                            }
                            if (loadResult.Status == GridDataLoadStatus.Failed)
                            {
                                throw loadResult.Error ?? new DataException("Cache page load failed.");
                            }
                            var dtNew = loadResult.Data;
                            pageTimer.Stop();
                            if (activeSession != _sessionCounter)
                            {
                                throw new OperationCanceledException(cancellationToken);
                            }
                            if (!completedPages.Add(currentPage))
                            {
                                throw new InvalidOperationException(string.Format(
                                    "Cache page {0} was completed more than once in session {1}.",
                                    currentPage,
                                    activeSession));
                            }
                            nextPageIndex = currentPage;

                            if (dtNew != null && dtNew.Rows.Count > 0)
                            {
                                bool isFirstPage = (streamedTable == null);

                                // streamedTable is bound to the grid, so both the first bind and
                                // the later merges run on the UI thread through Invoke. Later
                                // pages merge into the bound table with redraw turned off.
                                if (!this.IsDisposed && this.IsHandleCreated)
                                {
                                    this.Invoke((Action)(() =>
                                    {
                                        if (activeSession != _sessionCounter) return;

                                        if (isFirstPage)
                                        {
                                            // Assigned inside the synchronous Invoke, so the next
                                            // page already sees the table and merges into it.
                                            streamedTable = dtNew.Copy();
                                            ReportProcessor.BindData(report, this, grid, streamedTable);
                                        }
                                        else
                                        {
                                            grid.Redraw = false;
                                            streamedTable.BeginLoadData();
                                            try
                                            {
                                                streamedTable.Merge(dtNew);
                                            }
                                            finally
                                            {
                                                streamedTable.EndLoadData();
                                                grid.Redraw = true;
                                            }
                                        }

                                        Page.PageIndex = currentPage;
                                        this.toolStripLabel1.Text = string.Format(
                                            "đang tải {0} dòng",
                                            streamedTable.Rows.Count);
                                    }));
                                }
                                else
                                {
                                    // A form without a handle ends the load as a cancellation.
                                    throw new OperationCanceledException(cancellationToken);
                                }

                                // A short page is the last one.
                                if (dtNew.Rows.Count < pageSize)
                                {
                                    hasMoreData = false;
                                }
                            }
                            else
                            {
                                hasMoreData = false;
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation is rethrown as it is. Any other error is wrapped with
                            // the page number and the time taken, then sent to the fallback.
                            throw;
                        }
                        catch (Exception exception)
                        {
                            pageTimer.Stop();
                            throw new DataException(string.Format(
                                "Cache page {0} failed after {1:N0} ms.",
                                currentPage,
                                pageTimer.Elapsed.TotalMilliseconds), exception);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    log.Info(
                        "[{0}] Cache stream cancelled after {1:N0} ms",
                        this.Name,
                        (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds);
                    // A cancelled cache load ends quietly and leaves the UI to the newer session.
                    return;
                }
                catch (Exception exception)
                {
                    terminalException = exception;
                }

                // On failure, and only while this session is still current, the load switches to
                // the server stream with the same token and session. The server stream clears the
                // partial cache rows when it starts.
                if (terminalException != null)
                {
                    log.Error(
                        "[{0}] Cache stream failed after {1:N0} ms: {2}",
                        this.Name,
                        (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds,
                        terminalException.Message,
                        terminalException);

                    // A failed cache load falls back to the server stream.
                    if (activeSession == _sessionCounter && !cancellationToken.IsCancellationRequested)
                    {
                        log.Info("[{0}] Discarding partial cache data and falling back to server stream", this.Name);
                        StartServerDataStream(grid, cancellationToken, activeSession, previousLoadTask);
                    }
                    return;
                }

                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                log.Info(
                    "[{0}] Cache stream completed: {1} rows in {2:N0} ms total",
                    this.Name,
                    streamedTable != null ? streamedTable.Rows.Count : 0,
                    (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds);

                // A cache that produced no rows also falls back to the server.
                if (streamedTable == null || streamedTable.Rows.Count == 0)
                {
                    log.Info("[{0}] Cache stream produced no rows, falling back to server stream", this.Name);
                    StartServerDataStream(grid, cancellationToken, activeSession, previousLoadTask);
                    return;
                }

                // Re-formats the complete table first and only then reports completion and enables
                // the buttons.
                FinalizeStreamedGrid(activeSession, cancellationToken, grid);
                cancellationToken.ThrowIfCancellationRequested();
                UpdateLoadCompleted(activeSession, grid);
            });
        }

        /// <summary>
        /// Re-applies the grid format and each report's declared column semantics after cached
        /// pages have been incrementally merged. The initial records are rendered by the grid as
        /// soon as they arrive; the final sizing, alignment, and style pass then covers the
        /// completed streamed table.
        /// </summary>
        private void FinalizeStreamedGrid(int activeSession, CancellationToken cancellationToken, AdaGrid grid)
        {
            // Skips a missing grid or a disposed form. The reformat runs on the UI thread and only
            // for the current session with data bound.
            if (grid == null || IsDisposed || !IsHandleCreated) return;
            Action reformat = () =>
            {
                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested || grid.DataSource == null) return;
                var timer = Stopwatch.StartNew();
                grid.Redraw = false;
                try
                {
                    var boundTable = grid.DataSource as DataTable;
                    if (boundTable != null)
                    {
                        // The merge setting is read before the rebind and restored afterwards by
                        // RestoreMergedCells.
                        bool mergeEnabled = grid.Options.MergeAllCell;
                        // The DataSource is cleared first, so BindData binds the same table again
                        // from the start.
                        grid.DataSource = null;
                        ReportProcessor.BindData(Report, this, grid, boundTable);
                        if (mergeEnabled) RestoreMergedCells(grid, boundTable);
                    }
                    else
                    {
                        // A data source that is not a DataTable only gets AfterFormat.
                        grid.AfterFormat();
                    }
                }
                finally
                {
                    grid.Redraw = true;
                    timer.Stop();
                    log.Info("[{0}] Finalized streamed grid format in {1:N0} ms", Name, timer.Elapsed.TotalMilliseconds);
                }
            };
            if (InvokeRequired)
                Invoke(reformat);
            else
                reformat();
        }

        /// <summary>
        /// The merge settings are applied now and again through BeginInvoke, once pending messages
        /// have run. Each pass skips a disposed grid or one now bound to another table.
        /// </summary>
        private void RestoreMergedCells(AdaGrid grid, DataTable boundTable)
        {
            Action merge = () =>
            {
                if (grid.IsDisposed || grid.DataSource != boundTable) return;
                grid.Options.MergeAllCell = true;
                grid.AllowMerging = AllowMergingEnum.RestrictCols;
                foreach (Column column in grid.Cols) column.AllowMerging = true;
                grid.Invalidate();
            };
            merge();
            if (grid.IsHandleCreated) grid.BeginInvoke(merge);
        }

        /// <summary>
        /// Cập nhật UI khi tải dữ liệu hoàn tất thành công
        /// </summary>
        private void UpdateLoadCompleted(int activeSession, AdaGrid grid, bool resultTruncated = false, bool hasMoreData = false)
        {
            // Does nothing on a disposed form. On the UI thread, only the current session clears
            // the loading state, enables the buttons and writes the status text.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            Action updateAction = () =>
            {
                if (activeSession != _sessionCounter)
                {
                    return;
                }

                Page.IsLoading = false;
                Page.HasMoreData = hasMoreData;

                this.btnF6.Enabled = true;
                if (this.btnF8 != null) this.btnF8.Enabled = true;
                if (this.btnF9 != null) this.btnF9.Enabled = true;

                DataTable boundTable = grid.DataSource as DataTable;
                int rowCount = boundTable != null ? boundTable.Rows.Count : 0;
                log.Info("[{0}] Grid load completed with {1} rows", Name, rowCount);

                if (activeSession == _sessionCounter)
                {
                    this.lblInfo.Visible = false;
                    if (_cursorLoadingAvailable)
                    {
                        // Builds the cursor status text. With total 1,234, one earlier page of 500
                        // rows and 500 rows shown, firstRow is 501 and lastRow is min(1000, 1234)
                        // = 1000, giving "501-1,000 / 1,234 dòng". A last page of 234 rows would
                        // show 1,001-1,234.
                        bool moved = _cursorPagePosition > 0;
                        int firstRow = 1;
                        for (int i = 0; i < _cursorPagePosition && i < _cursorPageRowCounts.Count; i++)
                            firstRow += _cursorPageRowCounts[i];
                        int lastRow = rowCount > 0 ? firstRow + rowCount - 1 : 0;
                        if (Page.Total > 0) lastRow = Math.Min(lastRow, Page.Total);
                        string range = Page.Total > 0
                            ? string.Format("{0:N0}-{1:N0} / {2:N0} dòng", firstRow, lastRow, Page.Total)
                            : string.Format("{0:N0} dòng", rowCount);
                        // The hint depends on whether earlier pages exist and whether a next page
                        // exists.
                        string status = moved && _cursorHasNextPage ? "cuộn lên/xuống để chuyển trang" : (moved ? "cuộn lên để về trang trước" : (_cursorHasNextPage ? "cuộn xuống để tải trang tiếp" : "đã tải hết dữ liệu"));
                        this.toolStripLabel1.Text = string.Format("Trang {0} • {1} • {2}", _cursorPagePosition + 1, range, status);
                        this.toolStripLabel1.ToolTipText = BuildCursorSummaryText();
                        ApplyCursorSummaryFooter(grid);
                    }
                    else
                    {
                        this.toolStripLabel1.ToolTipText = string.Empty;
                        // The limit text is shown only when the stream reported truncation; the
                        // row count is the bound table's count.
                        this.toolStripLabel1.Text = resultTruncated
                            ? string.Format("Đã tải {0:N0} dòng (giới hạn 50.000). Vui lòng thu hẹp bộ lọc.", rowCount)
                            : string.Format("Đã tải {0:N0} dòng", rowCount);
                    }
                }
            };

            if (InvokeRequired)
            {
                Invoke(updateAction);
            }
            else
            {
                updateAction();
            }
        }
        /// <summary>
        /// Lists each AggCols column found in the summary with a non-null value, formatted with
        /// thousand separators. Returns an empty string when there is no summary or no matching
        /// column.
        /// </summary>
        private string BuildCursorSummaryText()
        {
            if (_cursorSummary == null || _cursorSummary.Rows.Count == 0 || Report == null) return string.Empty;
            DataRow summary = _cursorSummary.Rows[0];
            var parts = new List<string>();
            foreach (string column in Report.AggCols.Keys)
            {
                if (_cursorSummary.Columns.Contains(column) && summary[column] != DBNull.Value)
                    parts.Add(string.Format("{0}: {1:N0}", column, summary[column]));
            }
            return parts.Count == 0 ? string.Empty : "Tổng toàn bộ dữ liệu: " + string.Join(" • ", parts);
        }
        /// <summary>
        /// Applies the server totals to the grid footer now and again after queued messages. The
        /// second pass only happens if cursor mode is still on.
        /// </summary>
        private void ApplyCursorSummaryFooter(AdaGrid grid)
        {
            if (_cursorSummary == null || Report == null || grid == null || grid.IsDisposed) return;
            grid.ApplyServerSummaryFooter(_cursorSummary, Report.AggCols.Keys);
            if (grid.IsHandleCreated) grid.BeginInvoke((Action)(() =>
            {
                if (!grid.IsDisposed && _cursorLoadingAvailable) grid.ApplyServerSummaryFooter(_cursorSummary, Report.AggCols.Keys);
            }));
        }
        /// <summary>
        /// Cập nhật UI khi xảy ra lỗi trong quá trình tải
        /// </summary>
        private void UpdateLoadFailed(int activeSession, int loadedRows, Exception exception)
        {
            // Same session guard as UpdateLoadCompleted. It clears loading, turns off further
            // data, enables the buttons and shows the row count reached along with the error
            // message.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            Action updateAction = () =>
            {
                if (activeSession != _sessionCounter)
                {
                    return;
                }

                Page.IsLoading = false;
                Page.HasMoreData = false;

                this.btnF6.Enabled = true;
                if (this.btnF8 != null) this.btnF8.Enabled = true;
                if (this.btnF9 != null) this.btnF9.Enabled = true;

                this.toolStripLabel1.Text = string.Format(
                    "tải thất bại sau {0} dữ liệu: {1}",
                    loadedRows,
                    exception.Message);
            };

            if (InvokeRequired)
            {
                Invoke(updateAction);
            }
            else
            {
                updateAction();
            }
        }
        #endregion



        /// <summary>
        /// Releases the components container used by the tooltip and the menus, then the base form.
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
        /// Designer layout. It wires the filter button to btnF6_BaseClick and the "Điều kiện lọc"
        /// button to metroLink1_Click, and sets KeyPreview so FrmReportBase_KeyDown receives the
        /// F-keys.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraFormBangKe));
            this.pnTop = new System.Windows.Forms.FlowLayoutPanel();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            this.btnMoRong = new FontAwesome.Sharp.SecondaryButton();
            this.btnF9 = new FontAwesome.Sharp.NormalButton();
            this.btnF5 = new FontAwesome.Sharp.NormalButton();
            this.btnF2 = new FontAwesome.Sharp.NormalButton();
            this.btnF3 = new FontAwesome.Sharp.NormalButton();
            this.btnCoppy = new FontAwesome.Sharp.NormalButton();
            this.btnF8 = new FontAwesome.Sharp.NormalButton();
            this.btnF7 = new FontAwesome.Sharp.NormalButton();
            this.tlsBottom = new System.Windows.Forms.ToolStrip();
            this.btnXuatDataGrid = new FontAwesome.Sharp.IconToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.btnEditExcel = new FontAwesome.Sharp.IconToolStripButton();
            this.tlslbl4 = new System.Windows.Forms.ToolStripLabel();
            this.line1 = new System.Windows.Forms.ToolStripSeparator();
            this.tlslbl1 = new System.Windows.Forms.ToolStripLabel();
            this.line2 = new System.Windows.Forms.ToolStripSeparator();
            this.tlslbl2 = new System.Windows.Forms.ToolStripLabel();
            this.tlstxt1 = new System.Windows.Forms.ToolStripTextBox();
            this.tlslbl3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.ctmMenuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsMoreDrillDown = new FontAwesome.Sharp.IconMenuItem();
            this.flpDateRangeFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.btnShowFilter = new FontAwesome.Sharp.IconButton();
            this.txtTimKiem = new SydaraSearch();
            this.dtpNgay = new SydaraDateRangePickerEditor();
            this.btnF6 = new FontAwesome.Sharp.NormalButton();
            this.g = new AdaGrid();
            this.pnlFilter = new SydaraPanel();
            this.ctmFrmTemplate = new FlatSettingMenuStrip(this.components);
            this.picLoading = new System.Windows.Forms.Label();
            this.pnTop.SuspendLayout();
            this.tlsBottom.SuspendLayout();
            this.ctmMenuMore.SuspendLayout();
            this.flpDateRangeFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnTop
            // 
            this.pnTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnTop.BackColor = System.Drawing.Color.White;
            this.pnTop.Controls.Add(this.btnESC);
            this.pnTop.Controls.Add(this.btnMoRong);
            this.pnTop.Controls.Add(this.btnF9);
            this.pnTop.Controls.Add(this.btnF5);
            this.pnTop.Controls.Add(this.btnF2);
            this.pnTop.Controls.Add(this.btnF3);
            this.pnTop.Controls.Add(this.btnCoppy);
            this.pnTop.Controls.Add(this.btnF8);
            this.pnTop.Controls.Add(this.btnF7);
            this.pnTop.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnTop.Location = new System.Drawing.Point(276, 1);
            this.pnTop.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.pnTop.Name = "pnTop";
            this.pnTop.Padding = new System.Windows.Forms.Padding(1, 4, 1, 3);
            this.pnTop.Size = new System.Drawing.Size(938, 47);
            this.pnTop.TabIndex = 2;
            // 
            // btnESC
            // 
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnESC.Location = new System.Drawing.Point(862, 7);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new System.Drawing.Size(71, 34);
            this.btnESC.TabIndex = 1505;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseThemeColor = true;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // btnMoRong
            // 
            this.btnMoRong.BackColor = System.Drawing.Color.White;
            this.btnMoRong.BorderRadius = 5;
            this.btnMoRong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoRong.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.CaretSquareRight;
            this.btnMoRong.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Kind = FontAwesome.Sharp.ButtonKind.BtnMore;
            this.btnMoRong.Location = new System.Drawing.Point(763, 7);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Padding = new System.Windows.Forms.Padding(1);
            this.btnMoRong.Size = new System.Drawing.Size(93, 34);
            this.btnMoRong.TabIndex = 1519;
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseThemeColor = true;
            this.btnMoRong.UseVisualStyleBackColor = false;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // btnF9
            // 
            this.btnF9.BackColor = System.Drawing.Color.White;
            this.btnF9.BorderRadius = 5;
            this.btnF9.BorderSize = 1;
            this.btnF9.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF9.ForeColor = System.Drawing.Color.Gray;
            this.btnF9.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnF9.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF9.IconSize = 22;
            this.btnF9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF9.Kind = FontAwesome.Sharp.ButtonKind.BtnF9;
            this.btnF9.Location = new System.Drawing.Point(656, 7);
            this.btnF9.Name = "btnF9";
            this.btnF9.Padding = new System.Windows.Forms.Padding(1);
            this.btnF9.Size = new System.Drawing.Size(101, 34);
            this.btnF9.TabIndex = 1521;
            this.btnF9.Text = "In ấn(F9)";
            this.btnF9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF9.UseThemeColor = true;
            this.btnF9.UseVisualStyleBackColor = false;
            this.btnF9.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // btnF5
            // 
            this.btnF5.BackColor = System.Drawing.Color.White;
            this.btnF5.BorderRadius = 5;
            this.btnF5.BorderSize = 1;
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF5.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF5.ForeColor = System.Drawing.Color.Gray;
            this.btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
            this.btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF5.IconSize = 22;
            this.btnF5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF5.Kind = FontAwesome.Sharp.ButtonKind.BtnF5;
            this.btnF5.Location = new System.Drawing.Point(551, 7);
            this.btnF5.Name = "btnF5";
            this.btnF5.Padding = new System.Windows.Forms.Padding(1);
            this.btnF5.Size = new System.Drawing.Size(99, 34);
            this.btnF5.TabIndex = 1522;
            this.btnF5.Text = "Xóa(F5)";
            this.btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF5.UseThemeColor = true;
            this.btnF5.UseVisualStyleBackColor = false;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // btnF2
            // 
            this.btnF2.BackColor = System.Drawing.Color.White;
            this.btnF2.BorderRadius = 5;
            this.btnF2.BorderSize = 1;
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF2.ForeColor = System.Drawing.Color.Gray;
            this.btnF2.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.btnF2.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF2.IconSize = 22;
            this.btnF2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF2.Kind = FontAwesome.Sharp.ButtonKind.BtnF2;
            this.btnF2.Location = new System.Drawing.Point(450, 7);
            this.btnF2.Name = "btnF2";
            this.btnF2.Padding = new System.Windows.Forms.Padding(1);
            this.btnF2.Size = new System.Drawing.Size(95, 34);
            this.btnF2.TabIndex = 1523;
            this.btnF2.Text = "Sửa(F2)";
            this.btnF2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF2.UseThemeColor = true;
            this.btnF2.UseVisualStyleBackColor = false;
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnF3
            // 
            this.btnF3.BackColor = System.Drawing.Color.White;
            this.btnF3.BorderRadius = 5;
            this.btnF3.BorderSize = 1;
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF3.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF3.ForeColor = System.Drawing.Color.Gray;
            this.btnF3.IconChar = FontAwesome.Sharp.IconChar.Add;
            this.btnF3.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF3.IconSize = 22;
            this.btnF3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF3.Kind = FontAwesome.Sharp.ButtonKind.BtnF3;
            this.btnF3.Location = new System.Drawing.Point(340, 7);
            this.btnF3.Name = "btnF3";
            this.btnF3.Padding = new System.Windows.Forms.Padding(1);
            this.btnF3.Size = new System.Drawing.Size(104, 34);
            this.btnF3.TabIndex = 1524;
            this.btnF3.Text = "Thêm(F3)";
            this.btnF3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF3.UseThemeColor = true;
            this.btnF3.UseVisualStyleBackColor = false;
            this.btnF3.Click += new System.EventHandler(this.btnF3_Click);
            // 
            // btnCoppy
            // 
            this.btnCoppy.BackColor = System.Drawing.Color.White;
            this.btnCoppy.BorderRadius = 5;
            this.btnCoppy.BorderSize = 1;
            this.btnCoppy.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnCoppy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCoppy.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnCoppy.ForeColor = System.Drawing.Color.Gray;
            this.btnCoppy.IconChar = FontAwesome.Sharp.IconChar.Copy;
            this.btnCoppy.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCoppy.IconSize = 22;
            this.btnCoppy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCoppy.Kind = FontAwesome.Sharp.ButtonKind.BtnCopy;
            this.btnCoppy.Location = new System.Drawing.Point(243, 7);
            this.btnCoppy.Name = "btnCoppy";
            this.btnCoppy.Padding = new System.Windows.Forms.Padding(1);
            this.btnCoppy.Size = new System.Drawing.Size(91, 34);
            this.btnCoppy.TabIndex = 1525;
            this.btnCoppy.Text = "Copy";
            this.btnCoppy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCoppy.UseThemeColor = true;
            this.btnCoppy.UseVisualStyleBackColor = false;
            this.btnCoppy.Click += new System.EventHandler(this.btnCoppy_Click);
            // 
            // btnF8
            // 
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Kind = FontAwesome.Sharp.ButtonKind.BtnF8;
            this.btnF8.Location = new System.Drawing.Point(128, 7);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1);
            this.btnF8.Size = new System.Drawing.Size(109, 34);
            this.btnF8.TabIndex = 1526;
            this.btnF8.Text = "Export(F8)";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseThemeColor = true;
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnF7
            // 
            this.btnF7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnF7.BackColor = System.Drawing.Color.White;
            this.btnF7.BorderRadius = 5;
            this.btnF7.BorderSize = 1;
            this.btnF7.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF7.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF7.ForeColor = System.Drawing.Color.Gray;
            this.btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF7.IconSize = 22;
            this.btnF7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF7.Kind = FontAwesome.Sharp.ButtonKind.BtnF7;
            this.btnF7.Location = new System.Drawing.Point(13, 7);
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(1);
            this.btnF7.Size = new System.Drawing.Size(109, 34);
            this.btnF7.TabIndex = 1527;
            this.btnF7.Text = "Import(F7)";
            this.btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF7.UseThemeColor = true;
            this.btnF7.UseVisualStyleBackColor = false;
            this.btnF7.Visible = false;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // tlsBottom
            // 
            this.tlsBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlsBottom.AutoSize = false;
            this.tlsBottom.BackColor = System.Drawing.Color.Transparent;
            this.tlsBottom.Dock = System.Windows.Forms.DockStyle.None;
            this.tlsBottom.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tlsBottom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlsBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tlsBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnXuatDataGrid,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.btnEditExcel});
            this.tlsBottom.Location = new System.Drawing.Point(-1, 579);
            this.tlsBottom.Name = "tlsBottom";
            this.tlsBottom.Size = new System.Drawing.Size(1217, 25);
            this.tlsBottom.TabIndex = 1;
            this.tlsBottom.Text = "toolStrip1";
            // 
            // btnXuatDataGrid
            // 
            this.btnXuatDataGrid.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnXuatDataGrid.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnXuatDataGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXuatDataGrid.IconSize = 32;
            this.btnXuatDataGrid.Name = "btnXuatDataGrid";
            this.btnXuatDataGrid.Size = new System.Drawing.Size(101, 22);
            this.btnXuatDataGrid.Text = "Xuất excel";
            this.btnXuatDataGrid.Click += new System.EventHandler(this.btnXuatDataGrid_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.toolStripLabel1.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(510, 22);
            this.toolStripLabel1.Text = "Nhấn đôi chuột vào dòng lên lưới để mở chứng từ gốc hoặc xem chi tiết";
            // 
            // btnEditExcel
            // 
            this.btnEditExcel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnEditExcel.IconChar = FontAwesome.Sharp.IconChar.FileEdit;
            this.btnEditExcel.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnEditExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnEditExcel.IconSize = 32;
            this.btnEditExcel.Name = "btnEditExcel";
            this.btnEditExcel.Size = new System.Drawing.Size(141, 22);
            this.btnEditExcel.Text = "Chỉnh mẫu excel";
            this.btnEditExcel.Click += new System.EventHandler(this.btnEditExcel_Click);
            // 
            // tlslbl4
            // 
            this.tlslbl4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl4.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl4.Name = "tlslbl4";
            this.tlslbl4.Size = new System.Drawing.Size(370, 22);
            this.tlslbl4.Text = "Nhấn đôi chuột lên lưới hoặc nhấn phím F2 để chỉnh sửa chứng từ";
            // 
            // line1
            // 
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(6, 25);
            // 
            // tlslbl1
            // 
            this.tlslbl1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl1.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl1.Name = "tlslbl1";
            this.tlslbl1.Size = new System.Drawing.Size(92, 22);
            this.tlslbl1.Text = "toolStripLabel2";
            this.tlslbl1.Visible = false;
            // 
            // line2
            // 
            this.line2.Name = "line2";
            this.line2.Size = new System.Drawing.Size(6, 25);
            // 
            // tlslbl2
            // 
            this.tlslbl2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl2.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl2.Name = "tlslbl2";
            this.tlslbl2.Size = new System.Drawing.Size(92, 22);
            this.tlslbl2.Text = "toolStripLabel2";
            this.tlslbl2.Visible = false;
            // 
            // tlstxt1
            // 
            this.tlstxt1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlstxt1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlstxt1.Name = "tlstxt1";
            this.tlstxt1.Size = new System.Drawing.Size(100, 25);
            this.tlstxt1.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tlstxt1.Visible = false;
            // 
            // tlslbl3
            // 
            this.tlslbl3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlslbl3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl3.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl3.Name = "tlslbl3";
            this.tlslbl3.Size = new System.Drawing.Size(92, 22);
            this.tlslbl3.Text = "toolStripLabel2";
            this.tlslbl3.Visible = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.AutoSize = true;
            this.lblInfo.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblInfo.ForeColor = System.Drawing.Color.Orange;
            this.lblInfo.Location = new System.Drawing.Point(883, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(39, 23);
            this.lblInfo.TabIndex = 7;
            this.lblInfo.Text = "info";
            this.lblInfo.Visible = false;
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(-4, 46);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(2621, 1);
            this.lblLine.TabIndex = 99999;
            this.lblLine.Tag = "N";
            this.lblLine.Click += new System.EventHandler(this.lblLine_Click);
            // 
            // ctmMenuMore
            // 
            this.ctmMenuMore.BackColor = System.Drawing.Color.White;
            this.ctmMenuMore.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMoreDrillDown});
            this.ctmMenuMore.Name = "ctmMenuBottom";
            this.ctmMenuMore.Size = new System.Drawing.Size(115, 32);
            // 
            // tlsMoreDrillDown
            // 
            this.tlsMoreDrillDown.IconChar = FontAwesome.Sharp.IconChar.None;
            this.tlsMoreDrillDown.IconColor = System.Drawing.Color.Black;
            this.tlsMoreDrillDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsMoreDrillDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMoreDrillDown.Name = "tlsMoreDrillDown";
            this.tlsMoreDrillDown.Size = new System.Drawing.Size(114, 28);
            this.tlsMoreDrillDown.Tag = "n";
            this.tlsMoreDrillDown.Text = "Xem";
            this.tlsMoreDrillDown.Click += new System.EventHandler(this.tlsMoreDrillDown_Click);
            // 
            // flpDateRangeFilter
            // 
            this.flpDateRangeFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpDateRangeFilter.Controls.Add(this.btnShowFilter);
            this.flpDateRangeFilter.Controls.Add(this.txtTimKiem);
            this.flpDateRangeFilter.Controls.Add(this.dtpNgay);
            this.flpDateRangeFilter.Controls.Add(this.btnF6);
            this.flpDateRangeFilter.Controls.Add(this.lblInfo);
            this.flpDateRangeFilter.Location = new System.Drawing.Point(2, 48);
            this.flpDateRangeFilter.Name = "flpDateRangeFilter";
            this.flpDateRangeFilter.Size = new System.Drawing.Size(1211, 35);
            this.flpDateRangeFilter.TabIndex = 100000;
            // 
            // btnShowFilter
            // 
            this.btnShowFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnShowFilter.ForeColor = System.Drawing.Color.Gray;
            this.btnShowFilter.IconChar = FontAwesome.Sharp.IconChar.Filter;
            this.btnShowFilter.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnShowFilter.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnShowFilter.IconSize = 16;
            this.btnShowFilter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnShowFilter.Location = new System.Drawing.Point(3, 3);
            this.btnShowFilter.Name = "btnShowFilter";
            this.btnShowFilter.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnShowFilter.Size = new System.Drawing.Size(115, 29);
            this.btnShowFilter.TabIndex = 1527;
            this.btnShowFilter.Text = "Điều kiện lọc";
            this.btnShowFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnShowFilter.UseVisualStyleBackColor = true;
            this.btnShowFilter.Click += new System.EventHandler(this.metroLink1_Click);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(225, 1);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(124, 3);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 27);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(251, 27);
            this.txtTimKiem.TabIndex = 6;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 109;
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dtpNgay.Label = "Chọn ngày";
            this.dtpNgay.Location = new System.Drawing.Point(381, 5);
            this.dtpNgay.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.SelectionMode = "DHT";
            this.dtpNgay.Size = new System.Drawing.Size(380, 28);
            this.dtpNgay.TabIndex = 1528;
            // 
            // btnF6
            // 
            this.btnF6.BackColor = System.Drawing.Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnF6.ForeColor = System.Drawing.Color.Gray;
            this.btnF6.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.btnF6.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF6.IconSize = 22;
            this.btnF6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF6.Kind = FontAwesome.Sharp.ButtonKind.BtnF6;
            this.btnF6.Location = new System.Drawing.Point(767, 3);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF6.Size = new System.Drawing.Size(110, 29);
            this.btnF6.TabIndex = 1526;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.UseThemeColor = true;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new System.EventHandler(this.btnF6_BaseClick);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(2, 85);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollBars | C1.Win.C1FlexGrid.ScrollFlags.KeepRange;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ColumnRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Auto;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Flat;
            this.g.Size = new System.Drawing.Size(1209, 491);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 79;
            this.g.SizeChanged += new System.EventHandler(this.g_SizeChanged);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFilter.BackColor = System.Drawing.Color.White;
            this.pnlFilter.BorderColor = System.Drawing.Color.LightBlue;
            this.pnlFilter.Location = new System.Drawing.Point(13, 82);
            this.pnlFilter.Margin = new System.Windows.Forms.Padding(4);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.PosTop = 80;
            this.pnlFilter.Size = new System.Drawing.Size(875, 301);
            this.pnlFilter.TabIndex = 80;
            this.pnlFilter.UseCustomBackColor = true;
            this.pnlFilter.UseSelectable = true;
            // 
            // ctmFrmTemplate
            // 
            this.ctmFrmTemplate.BackColor = System.Drawing.Color.White;
            this.ctmFrmTemplate.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctmFrmTemplate.HasTlsGenExcel = false;
            this.ctmFrmTemplate.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmFrmTemplate.Name = "ctmFrmTemplate";
            this.ctmFrmTemplate.OnAudit = null;
            this.ctmFrmTemplate.Size = new System.Drawing.Size(221, 270);
            // 
            // picLoading
            // 
            this.picLoading.BackColor = System.Drawing.Color.White;
            this.picLoading.ForeColor = System.Drawing.Color.Transparent;
            this.picLoading.Image = global::PrineVo.Properties.Resources.loading_transparent;
            this.picLoading.Location = new System.Drawing.Point(735, 100);
            this.picLoading.Margin = new System.Windows.Forms.Padding(0);
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new System.Drawing.Size(63, 62);
            this.picLoading.TabIndex = 1529;
            this.picLoading.Tag = "n";
            this.picLoading.Visible = false;
            // 
            // SydaraFormBangKe
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1216, 606);
            this.ContextMenuStrip = this.ctmFrmTemplate;
            this.Controls.Add(this.picLoading);
            this.Controls.Add(this.flpDateRangeFilter);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.tlsBottom);
            this.Controls.Add(this.pnTop);
            this.Controls.Add(this.g);
            this.Controls.Add(this.pnlFilter);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.Icon = global::PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Name = "SydaraFormBangKe";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Bảng kê";
            this.Activated += new System.EventHandler(this.SydaraFormBangKe_Activated);
            this.Load += new System.EventHandler(this.FrmReportBase_Load);
            this.VisibleChanged += new System.EventHandler(this.SydaraFormBangKe_VisibleChanged);
            this.Enter += new System.EventHandler(this.SydaraFormBangKe_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmReportBase_KeyDown);
            this.Resize += new System.EventHandler(this.SydaraFormBangKe_Resize);
            this.pnTop.ResumeLayout(false);
            this.tlsBottom.ResumeLayout(false);
            this.tlsBottom.PerformLayout();
            this.ctmMenuMore.ResumeLayout(false);
            this.flpDateRangeFilter.ResumeLayout(false);
            this.flpDateRangeFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Main grid. The constructor shares it with the template menu, and Load shares it with the
        /// search box.
        /// </summary>
        public AdaGrid g;
        public ToolStrip tlsBottom;
        public ToolTip toolTip1;
        public ToolStripLabel tlslbl4;
        public ToolStripSeparator line1;
        public ToolStripLabel tlslbl1;
        public ToolStripSeparator line2;
        public ToolStripLabel tlslbl2;
        public ToolStripTextBox tlstxt1;
        public ToolStripLabel tlslbl3;
        protected ToolStripSeparator toolStripSeparator1;
        protected IconToolStripButton btnXuatDataGrid;
        public SydaraPanel pnlFilter;
        public SydaraSearch txtTimKiem;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Status line for load progress, cursor page ranges and errors. Its tooltip carries the
        /// server totals in cursor mode.
        /// </summary>
        private ToolStripLabel toolStripLabel1;
        public IconMenuItem tlsMoreDrillDown;
        public ContextMenuStrip ctmMenuMore;
        private IconToolStripButton btnEditExcel;
        /// <summary>
        /// Shows the data-changed notice set in VisibleChanged; each filter click hides it.
        /// </summary>
        private Label lblInfo;
        protected IconButton btnShowFilter;
        private SecondaryButton btnESC;
        private SecondaryButton btnMoRong;
        /// <summary>
        /// Its enabled state also marks whether a load is running, which BtnF6Click and
        /// OnSelectedForm check.
        /// </summary>
        private NormalButton btnF6;
        private NormalButton btnF8;
        private NormalButton btnF9;
        private NormalButton btnF3;
        private NormalButton btnF2;
        private NormalButton btnF5;
        private NormalButton btnCoppy;
        protected FlowLayoutPanel pnTop;
        private NormalButton btnF7;
        private Label lblLine;
        private FlowLayoutPanel flpDateRangeFilter;
        private FlatSettingMenuStrip ctmFrmTemplate;
        /// <summary>
        /// One range picker that supplies both the report's start and end dates.
        /// </summary>
        private SydaraDateRangePickerEditor dtpNgay;
        /// <summary>
        /// Loading indicator passed to UIBlock.Loading during the filter click.
        /// </summary>
        private Label picLoading;
        #endregion
    }
}
