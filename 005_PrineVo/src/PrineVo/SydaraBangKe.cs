/*
 * Shows a report list in a grid and drives its whole life cycle: LoadConfig takes a BangKeLoader,
 * builds the filter controls and toolbar, and the Load handler either asks for a missing required
 * parameter or runs the first filter. Filtering goes through ReloadData. Reports with a store name
 * load in StartServerDataStream on a background task, which pushes batches to the grid with
 * Invoke; a session counter and a cancellation token make sure only the newest load touches the
 * UI. Remote paging adds a pager, server sort and search, and a summary loaded after the page.
 * Once one page holds every row, the form switches to local filtering and sorting. Export and
 * print choose between checked rows, a server re-fetch or stream, and the rows on the grid; a
 * debounced side panel previews the current master row, and quick edit patches one cell in place.
 */
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.Controls;
using PrineVo.Controls.Loading;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Forms.Preview;
using PrineVo.ImportExport;
using PrineVo.Module.Reports;
using PrineVo.Reports;
using PrineVo.Home.Services;
using TalriRo;
using MetroFramework.Forms;
using PrineVo.Controls.Grid;

namespace PrineVo
{
    /// <summary>
    /// Base form for report lists. Subclasses can override btnF6_Click to load data themselves when
    /// the report has no store, BuildFilterDefinition to describe filters, and DoPrint or the
    /// toolbar handlers to change what each function key does.
    /// </summary>
    public class SydaraBangKe : MetroForm, IBangKeForm, IMenuName
    {
        /// <summary>
        /// One logger shared by every instance. Each message is prefixed with the form's Name, and
        /// often the load session number, so concurrent lists can be told apart in the log.
        /// </summary>
        protected static readonly NLog.Logger log = NLog.LogManager.GetLogger("FormBkNew");

        public ReportDef Report;

        /// <summary>
        /// Token source of the current load. Each new load cancels it through CancelLoad and
        /// replaces it; the form's FormClosed handler cancels it too.
        /// </summary>
        private CancellationTokenSource _loadCancellation;
        /// <summary>
        /// Zero-based index of the server page on screen; the pager shows it plus one. Only a sort
        /// change, a page jump or ReloadData changes it.
        /// </summary>
        private int _remotePageIndex;
        /// <summary>
        /// Set by ApplyServerSummaryResult when a summary table arrives, and cleared on every
        /// reload. It is volatile because the background load reads it at the end to decide whether
        /// to fetch the summary.
        /// </summary>
        private volatile bool _serverSummaryLoaded;
        /// <summary>
        /// First-row totals returned by the report's summary store, including an optional TotalRows
        /// column. It is null until that store answers, and again after a reload or a switch to
        /// local operations.
        /// </summary>
        private DataTable _serverSummary;
        /// <summary>
        /// True once the filter manager has built its controls for the current Report. It stays
        /// false after a failed setup so that EnsureFilterPanelReady retries on the next call.
        /// </summary>
        private bool _filterPanelReady;
        /// <summary>
        /// True while the separate summary store is still counting rows for a remote-paged report.
        /// While it is set, the pager shows "/ …", and the page selector, go-to button and next
        /// button stay disabled.
        /// </summary>
        private volatile bool _remoteTotalPending;
        /// <summary>
        /// Set once a remote-paged report has all its rows on the first page with no search. From
        /// then on, sort, search, summary and footer work on the grid's own rows instead of on the
        /// server.
        /// </summary>
        private bool _useLocalDataOperations;
        /// <summary>
        /// Row count above which a server export streams instead of loading the whole table first.
        /// The "All" page size also uses it when the total is not known yet.
        /// </summary>
        public const int StreamingThreshold = 50000;
        /// <summary>
        /// Name of the bool column added to the grid table so users can tick rows for an item
        /// export. Every output copy drops it before leaving the form.
        /// </summary>
        private const string ExportSelectionColumn = "__ExportSelected";
        /// <summary>
        /// Makes ConfigureExportBadge run at most once per form, since it hides a column and
        /// installs a badge evaluator.
        /// </summary>
        private bool _exportBadgeConfigured;

        private ToolStripButton _previousPageButton;
        private ToolStripButton _nextPageButton;
        private ToolStripButton _goToPageButton;
        private ToolStripLabel _pageCountLabel;
        private ToolStripControlHost _pageSelectorHost;
        private NumericUpDown _pageSelector;
        private ToolStripLabel _pageSizeLabel;
        private ToolStripDropDownButton _pageSizeDropDownButton;
        /// <summary>
        /// Page size the user picked from the pager menu or the custom dialog. When positive it
        /// overrides the user's PageSizeServer setting.
        /// </summary>
        private int? _pageSizeOverride;
        /// <summary>
        /// Font shared by all pager items. It is disposed when the form is disposed.
        /// </summary>
        private Font _pagerFont;
        private IconMenuItem tlsQuickEdit;

        /// <summary>
        /// Debounce timer for preview details. Each row change restarts it, so details load only
        /// for the row where the user stops.
        /// </summary>
        private System.Windows.Forms.Timer _previewDebounceTimer;
        /// <summary>
        /// Cancels the preview detail load in flight. It is swapped out and cancelled before a new
        /// load starts, and cleared by its own load when that load ends.
        /// </summary>
        private CancellationTokenSource _previewCancellation;
        /// <summary>
        /// Row queued for the next debounced preview load. The tick handler falls back to the
        /// grid's current row when this row has been detached or deleted by a rebind.
        /// </summary>
        private DataRow _previewPendingRow;
        /// <summary>
        /// Control a subclass set through UseCustomPreview. When it is set, the built-in preview is
        /// hidden and the master-store rules for preview no longer apply.
        /// </summary>
        private Control _customPreview;
        /// <summary>
        /// Whether the preview panel is on. It follows the BangKeXemTruoc user setting and the
        /// toggle.
        /// </summary>
        private bool _isPreviewEnabled = false;
        /// <summary>
        /// Fonts for the preview label, created once so each theme refresh does not allocate a new
        /// font. Both are disposed in the FormClosed handler added by InitBangKePreview.
        /// </summary>
        private readonly Font _previewLabelFontRegular = new Font("Segoe UI", 9.75f, FontStyle.Regular);
        private readonly Font _previewLabelFontBold = new Font("Segoe UI", 9.75f, FontStyle.Bold);

        /// <summary>
        /// Logs the exception with the form name so errors from different lists can be told apart.
        /// </summary>
        private void LogError(Exception ex)
        {
            log.ErrorException($"[{Name}] Error: {ex.Message}", ex);
        }

        public string lg => CurrentUser.Language;

        public BangKeLoader Adapter { get; set; }

        public string MenuName {get; set;}

        public SydaraDateRangeEditorStartValue dtpTuNgay { get; private set; }
        public SydaraDateRangeEditorEndValue dtpDenNgay { get; private set; }

        private ReportFilterManager _filterManager;
        /// <summary>
        /// Hỗ trợ filter thông qua designer.
        /// </summary>
        public ReportFilterManager FilterManager => _filterManager;

        /// <summary>
        /// Explicit interface members map straight to the form's own IsDisposed and Name, so
        /// callers holding only IBangKeForm see the same values.
        /// </summary>
        bool IBangKeForm.IsDisposed => IsDisposed;

        string IBangKeForm.Name
        {
            get => Name;
            set => Name = value;
        }

        /// <summary>
        /// Ties the search box to the grid so its local filtering acts on this grid. The null check
        /// lets a subclass remove the search box.
        /// </summary>
        private void WireGridEvents()
        {
            if (txtTimKiem != null)
            {
                txtTimKiem.FlatGrid = g;
            }
        }

        /// <summary>
        /// Header clicks report RowIndex -1, so only a double click on a real row goes on to the
        /// edit path in g_DoubleClick.
        /// </summary>
        private void g_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            g_DoubleClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the grid footer consistent with the current mode. Server totals are shown only
        /// while a summary exists and the form still uses server operations; in every other case
        /// they are cleared so the footer no longer shows stale server figures. The footer is then
        /// invalidated to repaint.
        /// </summary>
        public void SyncFlatGrid()
        {
            if (g == null || g.IsDisposed)
            {
                return;
            }

            if (_serverSummary != null && !_useLocalDataOperations)
            {
                g.ApplyServerSummaryFooter(_serverSummary, GetServerSummaryColumnNames(g));
            }
            else
            {
                g.ClearServerSummaryFooter();
            }

            gFooter?.Invalidate();
        }

        #region "Properties"
        public bool FilterByYear = false;

        /// <summary>
        /// Tracks whether data has changed since the last load: New at start, Loaded after a change
        /// was announced, and PendingReload when a save happened while the form was hidden.
        /// </summary>
        public BKAction State { get; set; } = BKAction.New;

        /// <summary>
        /// Phân trang + sắp xếp server, dùng chung cho mọi bảng kê. Cấu hình report vẫn mô tả store và tham số.
        /// </summary>
        public PageContext Page { get; } = new PageContext();

        /// <summary>
        /// IDs of entities saved elsewhere since the last notice. OnItemSaved adds each one once,
        /// and the VisibleChanged handler clears the list after showing the pending-reload notice.
        /// </summary>
        public List<string> ChangedIDs { get; private set; } = new List<string>();
        /// <summary>
        /// Incremented for every new load. Each background step captures its own number and drops
        /// its UI work when this value has moved on, so a late batch from an older load never
        /// reaches the grid.
        /// </summary>
        private volatile int _sessionCounter = 0;
        /// <summary>
        /// Highest number of rows a non-paged load keeps. It is copied from
        /// BangKeDataLoader.MaxLocalRows at each load start and quoted in the truncation and
        /// print-limit messages.
        /// </summary>
        private int _loadRowLimit = BangKeDataLoader.MaxLocalRows;
        /// <summary>
        /// Total rows the stream loader reported for the last completed load, or -1 before one
        /// finishes. A truncation message uses it to show "loaded / total".
        /// </summary>
        private volatile int _loadTotalRows = -1;
        /// <summary>
        /// Task of the newest load. The next load waits on it before reading, so two reads never
        /// fill the grid at the same time.
        /// </summary>
        private Task _activeLoadTask = Task.CompletedTask;
        /// <summary>
        /// Server sort column and direction. LoadConfig takes them from the report, header clicks
        /// change them, and they travel with every stream, export and print request.
        /// </summary>
        private string _remoteSortColumn = "NgayLap";
        private bool _remoteSortDescending = true;
        private readonly PluginHost<ActionArgs> pluginHost = new PluginHost<ActionArgs>();
        #endregion

        /// <summary>
        /// Order matters here. InitializeComponent creates every control the rest of the
        /// constructor touches; the date wrappers and the filter manager need dtpNgay and the
        /// filter controls; and preview setup comes last because it hooks grid events.
        /// </summary>
        public SydaraBangKe()
        {
            InitializeComponent();
            // Turns on the grid's quick-filter row.
            this.g.WithQuickFilterRow(true);
            if (ctmMenuMore != null)
            {
                UIForms.StyleModernContextMenu(ctmMenuMore);
            }

            btnShowFilter.Text = I18n.Msg.Btn_FilterConditions;

            // The loading picture sits over the grid, so it is re-centred whenever the grid moves
            // or resizes.
            g.SizeChanged += (sender, e) => CenterGridLoadingIndicator();
            g.LocationChanged += (sender, e) => CenterGridLoadingIndicator();
            // The search box waits 300 ms after the last keystroke before it searches, which keeps
            // remote searches from firing on every key.
            txtTimKiem.SearchDebounceMilliseconds = 300;

            // Hủy lần tải đang chạy khi form đóng.
            this.FormClosed += (sender, e) => CancelLoad(_loadCancellation);

            // Enable double buffering to reduce flickering during updates
            this.DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            // Header sort clicks go through g_BeforeRemoteSort first, which can cancel the local
            // sort and reload sorted by the server instead.
            g.BeforeSort += g_BeforeRemoteSort;
            ctmFrmTemplate.Form = this;
            // The output-history item in the settings menu appears only when output counting is on
            // for this report and a row is current. Its handler checks for a current row again
            // before opening the history.
            ctmFrmTemplate.CanShowOutputHistory = () => ShouldTrackOutputCounts() && !string.IsNullOrEmpty(g.ID1);
            ctmFrmTemplate.OnOutputHistory = () =>
            {
                if (string.IsNullOrEmpty(g.ID1))
                {
                    return;
                }

                TalriRo.MainUI.Show(
                    new PrineVo.Reports.ReportHistoryForm(g.ID1, g.ID2) { Owner = this },
                    true
                );
            };
            
            // Wrappers that expose the start and end of the single range picker as separate
            // values. DoExportExcel falls back to them when the report has no date delegates.
            this.dtpTuNgay = new SydaraDateRangeEditorStartValue(this.dtpNgay);
            this.dtpDenNgay = new SydaraDateRangeEditorEndValue(this.dtpNgay);
            // The filter manager owns the filter panel, the search box, the date picker and the F6
            // button. The final true is passed as given; its meaning belongs to
            // ReportFilterManager.
            _filterManager = new ReportFilterManager(
                this,
                this.flpDateRangeFilter,
                this.btnF6,
                this.btnShowFilter,
                this.txtTimKiem,
                this.dtpNgay,
                this.pnlFilter,
                true);
            InitBangKePreview();
            // Listens for entity changes published by other forms, so this list can show that its
            // data changed without reloading on its own.
            FormEventBus.Subscribe(this, new Action<EntityChangedEvent>(OnEntityChangedNotification));
            // Gives the export-progress button the shared export task context menu.
            ExportTaskManager.Instance.AttachExportContextMenu(btnShowExportProgress);
        }

        /// <summary>
        /// Accepts a change notice only when it may concern this list. An event with an empty
        /// entity type, or a report with no LoaiCT, always passes. Otherwise the type must match
        /// LoaiCT or PreviewLoaiCT, ignoring case. With LoaiCT "X" and no PreviewLoaiCT, an event
        /// for "x" is accepted and one for "Y" is dropped.
        /// </summary>
        private void OnEntityChangedNotification(EntityChangedEvent evt)
        {
            if (evt == null || IsDisposed)
            {
                return;
            }

            if (!string.IsNullOrEmpty(evt.EntityType))
            {
                var loaiCT = Report?.LoaiCT;
                var previewLoaiCT = Report?.PreviewLoaiCT;
                if (!string.IsNullOrEmpty(loaiCT)
                    && !loaiCT.Equals(evt.EntityType, StringComparison.OrdinalIgnoreCase)
                    && (string.IsNullOrEmpty(previewLoaiCT) || !previewLoaiCT.Equals(evt.EntityType, StringComparison.OrdinalIgnoreCase)))
                {
                    return;
                }
            }

            OnItemSaved(new BKEditSavedAction { ID1 = evt.ID1 });
        }

        /// <summary>
        /// Can be called from any thread. It re-posts itself to the UI thread with BeginInvoke, and
        /// returns early before the handle exists because BeginInvoke would throw then.
        /// </summary>
        private void ShowPendingReloadMessage()
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ShowPendingReloadMessage));
                return;
            }

            lblInfo.Visible = true;
            lblInfo.Text = "Dữ liệu đã thay đổi, vui lòng nhấn nút Lọc dữ liệu để xem!";
        }

        /// <summary>
        /// Được gọi khi một hành động lưu (từ bất kỳ form nào) thành công.
        /// </summary>
        public void OnItemSaved(BKEditSavedAction action)
        {
            if (IsDisposed)
            {
                return;
            }

            // Records the saved ID once. A null action or empty ID still updates State below.
            if (action != null && !string.IsNullOrEmpty(action.ID1))
            {
                if (!ChangedIDs.Contains(action.ID1))
                    ChangedIDs.Add(action.ID1);
            }

            // A visible form shows the notice now. A hidden one is marked PendingReload so the
            // VisibleChanged handler shows the notice when the user comes back.
            if (Visible && IsHandleCreated)
            {
                ShowPendingReloadMessage();
                State = BKAction.Loaded;
            }
            else
            {
                State = BKAction.PendingReload;
            }
        }

        /// <summary>
        /// Moves the grid's current row to the next or previous visible data row, for forms that
        /// step through records. The search starts one row away from ctx.Index, or from the current
        /// row when the index is negative. Group rows and hidden rows are skipped: from index 5
        /// moving forward, with row 6 a group row and row 7 data, the result is 7. When nothing is
        /// found, ctx comes back unchanged.
        /// </summary>
        public BangKeNavContext OnNavContext(BangKeNavContext ctx)
        {
            if (ctx == null)
            {
                return null;
            }

            var r = (IGridData)g;
            var curIndex = ctx.Index;
            if (curIndex < 0)
            {
                curIndex = g.Row;
            }

            var newIndex = -1;
            var start = ctx.MoveNext ? curIndex + 1 : curIndex - 1;
            var step = ctx.MoveNext ? 1 : -1;

            // The loop bound depends on the direction: forward stops at the row count, backward
            // stops below zero.
            for (var i = start; ctx.MoveNext ? i < g.Rows.Count : i >= 0; i += step)
            {
                // Start can be -1 or equal to the row count when the current row is at an edge, so
                // out-of-range indexes are skipped rather than read.
                if (i < 0 || i >= g.Rows.Count)
                {
                    continue;
                }

                if (!r.IsDataRow(i) || !g.Rows[i].Visible)
                {
                    continue;
                }

                newIndex = i;
                break;
            }

            // Found a row: make it current, scroll it into view only if it is off screen, and copy
            // its index and IDs into ctx for the caller.
            if (newIndex != -1)
            {
                g.Row = newIndex;
                if (!g.Rows[newIndex].Displayed)
                {
                    g.FirstDisplayedScrollingRowIndex = newIndex;
                }

                ctx.Index = newIndex;
                ctx.ID1 = g.ID1;
                ctx.ID2 = g.ID2;
            }

            return ctx;
        }

        /// <summary>
        /// Applies a loader's report to the form. It sets the server sort, the form name, the
        /// preview availability, the filter controls and the toolbar. A null adapter still clears
        /// the copy button.
        /// </summary>
        public void LoadConfig(BangKeLoader adapter)
        {
            Adapter = adapter;
            // Sort column falls back to NgayLap when the report names none. Direction starts from
            // the report, or descending when there is none, and then DefaultRemoteSortDescending
            // may replace it with the user's preference.
            _remoteSortColumn = !string.IsNullOrEmpty(adapter?.Report?.RemoteSortColumn) ? adapter.Report.RemoteSortColumn : "NgayLap";
            _remoteSortDescending = adapter?.Report != null ? adapter.Report.RemoteSortDescending : true;
            _remoteSortDescending = DefaultRemoteSortDescending(adapter?.Report, _remoteSortColumn, _remoteSortDescending);
            if (adapter != null)
            {
                this.Report = Adapter.Report;
                this.Name = Adapter.FormName;
                UpdatePreviewAvailability();
                
                // 2026-04-07: Optimization - SuspendLayout to batch all UI adjustments
                this.SuspendLayout();
                // Filter and toolbar setup errors are logged and not rethrown, so the form still
                // opens. The outer finally makes sure layout resumes even then.
                try
                {
                    // Wrap in try-finally to ensure ResumeLayout is called even if exceptions occur
                    try
                    {
                        _filterManager.SetupControls(Report);
                        // The flag is set only after SetupControls succeeds, so a failure leaves
                        // the Load handler to try again through EnsureFilterPanelReady.
                        _filterPanelReady = true;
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

            // The copy button is shown only when the report says it supports copying.
            var hasCopyAction = Adapter != null && Adapter.Report != null && Adapter.Report.IsSupportCopy;
            btnCoppy.Visible = hasCopyAction;
        }

        /// <summary>
        /// Load handler. It finishes wiring that needs a report and a handle, applies theme and
        /// permissions, and then starts the first filter. In design mode it stops right away.
        /// </summary>
        private void FrmReportBase_Load(Object sender, EventArgs e)
        {
            this.SuspendLayout();
            try
            {
                if (this.DesignMode)
                {
                    return;
                }

                WireGridEvents();
                FlatGlobalLayout.ApplyThemeColorToControl(this);
                // The form is shown from inside Load before the first data request, so the window
                // appears while the data is still loading.
                this.Show();
                ctmFrmTemplate.MenuName = MenuName;
                // Title comes from the translated menu name, or from the form name when there is
                // no menu name.
                this.Text = I18n.GetTileText(String.IsNullOrEmpty(MenuName) ? Name : MenuName, this.Text);
                log.Info($"Start load {Name}");
                txtTimKiem.FlatGrid = g;
                // Remote search is wired only for remote-paged reports. For all other reports the
                // search box filters the grid locally.
                if (Report?.RemotePaging == true)
                {
                    txtTimKiem.OnRemoteSearch = SearchRemoteData;
                }
                // Adds the pager to the bottom tool strip. Nothing happens without remote paging
                // or when the pager already exists.
                InitializeRemotePager();
                // The filter panel drops down from the top of the split container, or from the
                // grid top when there is no split.
                pnlFilter.PosTop = splitBangKe != null ? splitBangKe.Top : g.Top;
                pnlFilter.SetOwner(this);
                pnlFilter.Visible = false;
                // For forms opened without LoadConfig, this builds the filters now, possibly from
                // BuildFilterDefinition.
                if (!_filterPanelReady)
                {
                    EnsureFilterPanelReady();
                }
                UpdatePreviewAvailability();
                SydaraNumber.FormatNumber(tlstxt1);
                UIForms.ApplyPermission(this, MenuName);

                // The first load runs only when every required filter has a value. Otherwise the
                // missing parameter is shown to the user and nothing loads.
                var missingParameter = _filterManager?.GetMissingRequiredParameter();
                if (missingParameter != null)
                {
                    _filterManager.ShowRequiredParameter(missingParameter);
                }
                else
                {
                    // Goes through BtnF6Click, so a hidden or disabled F6 (for example removed by
                    // permissions) also suppresses the first load.
                    BtnF6Click();
                }
            }
            finally
            {
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Builds everything that depends on the loader: toolbar buttons, the More menu from the
        /// adapter's events, the output-history item, grid options, quick edit, the date range and
        /// plugins.
        /// </summary>
        private void LoadBangKeConfig()
        {
            if (Adapter == null)
            {
                return;
            }
            this.Name = Adapter.FormName;
            UpdatePreviewAvailability();
            // Button handlers get a factory instead of a fixed ActionArgs, so each click builds
            // arguments from the form's state at that moment.
            UIBuilder.LoadToolbarButtons(flpReportActions, Report?.ToolbarButtons, () => ActionArgs.Form(this).Build());
            UIBuilder.LoadMenuMore(this, ctmMenuMore, Adapter.Events.Values, () => ActionArgs.Form(this).Build());
            // The output-history item is added only once, checked by its name, so calling this
            // method again does not duplicate it.
            if (ShouldTrackOutputCounts() && !ctmMenuMore.Items.ContainsKey("btnOutputHistory"))
            {
                var outputHistoryItem = new IconMenuItem
                {
                    IconChar = IconChar.ClockRotateLeft,
                    IconColor = System.Drawing.Color.FromArgb(0, 122, 204),
                    Name = "btnOutputHistory",
                    Size = new System.Drawing.Size(189, 38),
                    Text = "Lịch sử in/xuất"
                };
                // The handler checks tracking and the current row again at click time, because
                // both can change after the menu was built.
                outputHistoryItem.Click += (s, e) =>
                {
                    var key = g.ID1;
                    if (!ShouldTrackOutputCounts() || string.IsNullOrEmpty(key))
                    {
                        return;
                    }

                    TalriRo.MainUI.Show(
                        new PrineVo.Reports.ReportHistoryForm(key, g.ID2) { Owner = this },
                        true
                    );
                };
                ctmMenuMore.Items.Add(outputHistoryItem);
            }
            // Lets the adapter adjust grid options before columns are formatted.
            Adapter?.OnFlatGridOptions(g);
            InitQuickEdit();
            if (Report != null)
            {
                g.GridViewName = this.Report.GridName;
                // Hides the whole picker when the report shows neither date, or only the side it
                // does not use.
                if (!Report.visibleFromDate && !Report.visibleToDate)
                {
                    this.dtpNgay.Visible = false;
                }
                else if (!Report.visibleFromDate)
                {
                    dtpNgay.HideStart();
                }
                else if (!Report.visibleToDate)
                {
                    dtpNgay.HideEnd();
                }

                // These delegates read the picker when called, not now. Stream loads, exports and
                // summaries therefore use the dates on screen at that moment.
                this.Report.getTuNgay = () => dtpNgay.Start;
                this.Report.getDenNgay = () => dtpNgay.End;
            }

            // Plugins attach after each grid format pass, and right away when columns already
            // exist, since the format event may have fired before this line.
            g.FormatApplied += (sender, e) => LoadPlugins();
            if (((IGridData)g).ColumnsLoaded)
            {
                LoadPlugins();
            }
        }

        /// <summary>
        /// Attaches plugin menu items to the More menu. Plugins come lazily from the view provider
        /// and receive arguments built for this form.
        /// </summary>
        private void LoadPlugins()
        {
            pluginHost.Attach(
                this,
                ctmMenuMore,
                () => ViewProvider.Instance?.Plugin?.LoadBangKePlugins().AsFormPlugins(),
                ActionArgs.Form(this).Build(),
                () => ActionArgs.Form(this).Build(),
                null,
                null);
        }

        /// <summary>
        /// F3 asks the adapter to create a new record, with arguments built from the current form
        /// state.
        /// </summary>
        protected virtual void btnF3_Click(System.Object sender, System.EventArgs e)
        {
            Adapter.OnNew(ActionArgs.Form(this).Build());
        }

        /// <summary>
        /// Public entry for the first load and for other forms. It does nothing while F6 is hidden
        /// or disabled, which includes the time a load is running.
        /// </summary>
        public void BtnF6Click()
        {
            if (this.btnF6.Visible && this.btnF6.Enabled)
            {
                this.btnF6_BaseClick(this, null);
            }
        }

        /// <summary>
        /// The F6 button passes replaceActiveLoad false, so clicks are ignored while F6 is disabled
        /// and a missing required filter produces a warning.
        /// </summary>
        private void btnF6_BaseClick(Object sender, EventArgs e)
        {
            ReloadData(sender, e, false);
        }

        /// <summary>
        /// Lọc dữ liệu cho bảng kê không dùng store. Mặc định không làm gì; lớp con ghi đè để tự nạp dữ liệu.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        protected virtual void btnF6_Click(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Close errors are logged rather than raised to the user.
        /// </summary>
        public virtual void btnESC_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (System.Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Handles keyboard shortcuts and special key actions for the form.
        /// </summary>
        /// <remarks>Ctrl+P toggles the preview, F1 shows help, Esc closes the form, Shift+F2 opens quick edit,
        /// and the function keys trigger their visible and enabled toolbar buttons.</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A KeyEventArgs that contains the event data.</param>
        private void FrmReportBase_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+P is handled first and marked handled so the P key does not reach the remaining
            // branches or the focused control.
            if (e.Control && e.KeyCode == Keys.P)
            {
                e.Handled = true;
                TogglePreview();
                return;
            }

            if (e.KeyCode == Keys.F1)
            {
                Views.ShowHelp(this);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                btnESC_Click(null, null);
            }
            else if (e.KeyCode == Keys.F2 && e.Shift && QuickEditEnabled)
            {
                // Shift+F2 is tested before plain F2, so with quick edit on it opens the popup
                // instead of the full edit form.
                e.Handled = true;
                ShowQuickEdit();
            }
            else if (e.KeyCode == Keys.F2 && btnF2.Visible && btnF2.Enabled)
            {
                // Function keys act only through visible, enabled buttons, so permissions that
                // hide or disable a button also block its key.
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
        /// Closes the filter panel if it is open.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        public virtual void btnF6Base_Click(Object sender, EventArgs e)
        {
            // Closes the filter panel, both the panel control and the manager's own state.
            if (pnlFilter.Visible)
            {
                pnlFilter.Toggle();
            }
            _filterManager?.CloseFilterPanel();
        }

        /// <summary>
        /// Xuất Excel: bảng kê dùng store được xuất qua tiến trình nền, còn lại xuất thẳng từ lưới.
        /// </summary>
        /// <param name="sender">The source of the event, typically the button that was clicked.</param>
        /// <param name="e">The event data associated with the click event.</param>
        protected void btnXuatDataGrid_Click(object sender, EventArgs e)
        {
            // Store-backed lists export in the background from server data or from checked rows,
            // and may first offer a template menu. Lists without a store write the grid to a file
            // directly.
            if (Report?.RemotePaging == true || !string.IsNullOrWhiteSpace(Report?.StoreName))
            {
                DoExportExcel(null);
            }
            else
            {
                ExportUtils.ExportXlsx(this.g);
            }
        }

        private void btnShowExportProgress_Click(object sender, EventArgs e)
        {
            // ShowProgress returns false when no export is running, and then the user gets a
            // message instead.
            if (!ExportTaskManager.Instance.ShowProgress())
            {
                Views.Msg.Info("Không có tiến trình xuất Excel nào để hiển thị.", "Xuất Excel");
            }
        }


        #region "Filter"
        /// <summary>
        /// Makes sure the filter controls exist before use. With no Report, a subclass may describe
        /// filters in BuildFilterDefinition; the new definition is kept only if it has parameters.
        /// Failures are logged and leave the flag false, so the next call tries again.
        /// </summary>
        public void EnsureFilterPanelReady()
        {
            if (_filterPanelReady)
            {
                return;
            }

            try
            {
                if (Report == null)
                {
                    var report = new ReportDef();
                    BuildFilterDefinition(report);
                    if (report.Parameters.Count > 0)
                    {
                        Report = report;
                    }
                }

                _filterManager?.SetupControls(Report);
                _filterPanelReady = true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Override to add parameters to a blank definition for lists opened without a loader. By
        /// default it adds none, so no filter report is created.
        /// </summary>
        protected virtual void BuildFilterDefinition(ReportDef report)
        {
        }

        /// <summary>
        /// The filter accessors forward to the filter manager. Without a manager they return null,
        /// an empty string or the given default instead of throwing.
        /// </summary>
        public object GetFilterValue(string paramName)
        {
            return _filterManager?.GetParameterValue(paramName);
        }

        public Control GetFilterControl(string paramName)
        {
            return _filterManager?.GetParameterControl(paramName);
        }

        public string GetFilterText(string paramName)
        {
            return _filterManager?.GetParameterText(paramName) ?? "";
        }

        public string GetFilterString(string paramName)
        {
            return _filterManager?.GetParameterString(paramName) ?? "";
        }

        public T GetFilterValue<T>(string paramName, T defaultValue = default(T))
        {
            return _filterManager == null
                ? defaultValue
                : _filterManager.GetParameterValue<T>(paramName, defaultValue);
        }

        /// <summary>
        /// Filter button. It builds the filter controls on first use, then opens or closes the
        /// panel.
        /// </summary>
        private void metroLink1_Click(object sender, EventArgs e)
        {
            EnsureFilterPanelReady();
            _filterManager.ToggleFilterPanel();
        }

        #endregion

        #region "Global Event Handler"
        /// <summary>
        /// A double click edits only where the grid allows drill-down, and only through an enabled,
        /// visible F2, so read-only users cannot open the edit form this way.
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (!g.CanDrillDown())
            {
                return;
            }

            if (btnF2.Enabled && btnF2.Visible)
            {
                btnF2.PerformClick();
            }
        }


        /// <summary>
        /// Opens the More menu, unless the user's plan needs an upgrade. The output-history item is
        /// enabled only while a row is current.
        /// </summary>
        protected virtual void btnMoRong_Click(System.Object sender, System.EventArgs e)
        { 
            if(CurrentUser.NeedUpgrade)
            {
                Views.Msg.NeedUpgrade();
            }
            else
            {
                if (ctmMenuMore.Items.ContainsKey("btnOutputHistory"))
                {
                    ctmMenuMore.Items["btnOutputHistory"].Enabled = !String.IsNullOrEmpty(g.ID1);
                }
                UIForms.ShowContextMenu(btnMoRong, ctmMenuMore);
            }
        }

        private void SydaraBangKe_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called when this form becomes the selected one, possibly from another thread. It closes
        /// the filter panel on the UI thread while F6 is enabled.
        /// </summary>
        public void OnSelectedForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (btnF6.Enabled)
                    {
                        btnF6Base_Click(this, null);
                    }
                }));
            }
            else
            {
                if (btnF6.Enabled)
                {
                    btnF6Base_Click(this, null);
                }
            }
        }
        
        private void SydaraBangKe_Enter(Object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// The menu's View item goes through the same gate as a double click, and only while the
        /// grid is enabled.
        /// </summary>
        private void tlsMoreDrillDown_Click(System.Object sender, System.EventArgs e)
        {
            if (g.Enabled)
            {
                g_DoubleClick(sender, e);
            }
        }

        private void g_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the Excel template named after the loader's form name, or after the form's Name
        /// without a loader.
        /// </summary>
        protected virtual void btnEditExcel_Click(System.Object sender, System.EventArgs e)
        {
            ExportUtils.OpenTemplate(Adapter?.FormName ?? Name);
        }

        /// <summary>
        /// Completes the deferred notice from OnItemSaved: when the form becomes visible with a
        /// save pending, it shows the notice once, clears the IDs and marks the state Loaded.
        /// </summary>
        private void SydaraBangKe_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && !IsDisposed && IsHandleCreated && State == BKAction.PendingReload)
            {
                ShowPendingReloadMessage();
                ChangedIDs.Clear();
                State = BKAction.Loaded;
            }
        }
        #endregion

        /// <summary>
        /// Public F2 entry for other code. It follows the same visible-and-enabled rule as the key.
        /// </summary>
        public void BtnF2Click()
        {
            if (this.btnF2.Enabled && this.btnF2.Visible)
            {
                this.btnF2_Click(this, null);
            }
        }
        /// <summary>
        /// Edits the current row through the adapter. Group rows do nothing; an exception from
        /// IsNode is swallowed, so the row is then treated as a data row.
        /// </summary>
        protected virtual void btnF2_Click(System.Object sender, System.EventArgs e)
        {
            bool isnode = false;
            try
            {
                isnode = g.IsNode(g.Row);
            }
            catch
            {
            }

            if (isnode)
            {
            }
            else
            {
                Adapter.OnEdit(ActionArgs.Form(this).Build());
            }
        }
        /// <summary>
        /// Deletes the current record and reloads. If the grid or its table has NgayLap, that date
        /// is passed to FormEntity.IsKhoaSo; otherwise DateTime.MinValue is passed. When that check
        /// returns true, or no ID1 is current, nothing is deleted.
        /// </summary>
        protected virtual void btnF5_Click(System.Object sender, System.EventArgs e)
        {
            DateTime ngay = DateTime.MinValue;
            if (this.g.Columns.Contains("NgayLap") || (this.g.Table != null && this.g.Table.Columns.Contains("NgayLap")))
            {
                ngay = TalriRo.Fields.ToDateTime(TalriRo.CoreCols.GetString("NgayLap", (IGridData)g));
            }
            if (FormEntity.IsKhoaSo(false, ngay))
            {
                return;
                
            }

            string iD1 = this.g.ID1;
            if (String.IsNullOrEmpty(iD1))
            {
                return;
            }

            try
            {
                Adapter.OnDelete(ActionArgs.Form(this).Build());
                // After a delete, F6 is clicked to reload; PerformClick does nothing if F6 is
                // disabled by a load in progress. Errors from the adapter are logged and not
                // shown.
                this.btnF6.PerformClick();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        protected virtual void btnCoppy_Click(object sender, EventArgs e)
        {
            Adapter.OnCopy(ActionArgs.Form(this).Build());
        }

        protected virtual void btnF7_Click(System.Object sender, System.EventArgs e)
        {
            
        }

        private void lblLine_Click(Object sender, System.EventArgs e)
        {

        }

        private void SydaraBangKe_Resize(Object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer components along with the form. Fonts and the timer are disposed
        /// by their own handlers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region create table
        /// <summary>
        /// Prints through the report template registered under the form's Name. With no template,
        /// or on any error, it falls back to the Excel export. The data set holds three tables:
        /// "dtInfo" (a copy of the rows), the filter header from GetDtFind, and "ThamSo" with the
        /// date and number formats.
        /// </summary>
        protected virtual void DoPrint(DataTable dtDetail)
        {
            try
            {
                var reportName = Name;
                var rp = ReportUtils.GetReportItem(reportName);
                
                if(rp == null || string.IsNullOrEmpty(rp.Code))
                {
                    DoExportExcel();
                    return;
                }
                var tbFind = ReportUtils.GetDtFind(dtpNgay.Start, dtpNgay.End);
                _filterManager?.FillSelectedComboNames(tbFind);
                var set = new DataSet();

                // Copying lets the table be renamed and added to a new DataSet without touching
                // the caller's table, which may belong to the grid.
                var dt1 = dtDetail.Copy();
                dt1.TableName = "dtInfo";
                set.Tables.Add(dt1);
                set.Tables.Add(tbFind);
                var dtTS = new DataTable("ThamSo");
                dtTS.Columns.Add("FormatDate", typeof(string));
                dtTS.Columns.Add("FormatNumReport", typeof(string));
                dtTS.Rows.Add(new object[] { ThamSoHeThong.FormatDate, ThamSoHeThong.FormatNumReport });
                set.Tables.Add(dtTS);
                frmReport.ShowReport(this, set, reportName);

            }
            catch (Exception ex)
            {
                LogError(ex);
                DoExportExcel();
            }
        }

        /// <summary>
        /// Header table for an export. It returns null when the report has no header hook and no
        /// combo filter is selected, so plain exports skip the header.
        /// </summary>
        private DataTable CreateExportHeader(DateTime tuNgay, DateTime denNgay)
        {
            if (Report?.OnExportHeader == null && (_filterManager == null || _filterManager.GetSelectedComboNames().Count == 0))
            {
                return null;
            }

            var dtMaster = ExportTableBuilder.CreateReportHeader(tuNgay, denNgay, true);
            Report?.OnExportHeader?.Invoke(this, dtMaster);
            _filterManager?.FillSelectedComboNames(dtMaster);
            return dtMaster;
        }

        /// <summary>
        /// Starts an Excel export. Dates default to one month ago through tomorrow and are replaced
        /// by the report's delegates, or by the picker wrappers. When "&lt;name&gt;_Excel" has
        /// templates, a menu is shown under F8 and each item starts the export with its template;
        /// otherwise the export uses defaultTemplate or "&lt;name&gt;.xlsx".
        /// </summary>
        public void DoExportExcel(string defaultTemplate = null)
        {
            DateTime TuNgay = DateTime.Now.AddMonths(-1);
            DateTime DenNgay = DateTime.Now.AddDays(1);
            if (Report?.getTuNgay != null)
            {
                TuNgay = Report.getTuNgay();
            }
            else if (dtpTuNgay != null)
            {
                TuNgay = dtpTuNgay.Value;
            }
            if (Report?.getDenNgay != null)
            {
                DenNgay = Report.getDenNgay();
            }
            else if (dtpDenNgay != null)
            {
                DenNgay = dtpDenNgay.Value;
            }

            var reportName = Adapter?.FormName ?? Name;
            var audits = ReportUtils.LoadReports(reportName + "_Excel").ToList();
            var defaultFile = !string.IsNullOrWhiteSpace(defaultTemplate) ? defaultTemplate : reportName + ".xlsx";
            if (audits.Count <= 0)
            {
                TriggerExportTask(defaultFile, Text, TuNgay, DenNgay);
                return;
            }

            var itemMenu = new List<ButtonEvent>();
            foreach (var entry in audits)
            {
                // Each menu item captures its own entry, since foreach gives every iteration a
                // fresh variable, so each item exports with its own template code.
                itemMenu.Add(new ButtonEvent
                {
                    Name = entry.Code,
                    Text = entry.Name,
                    Handler = ctx => TriggerExportTask(entry.Code, entry.Name, TuNgay, DenNgay),
                });
            }

            var ctmItems = UIBuilder.AttachContextMenu(this, components, "", itemMenu);
            UIForms.ShowContextMenu(btnF8, ctmItems);
        }

        /// <summary>
        /// Khởi tạo tiến trình xuất excel trong nền
        /// </summary>
        private async void TriggerExportTask(string templateCodeOrFile, string displayName, DateTime tuNgay, DateTime denNgay)
        {
            // Four paths are tried in order: ticked rows, a server re-fetch for store-backed
            // lists, a copy of the grid for reports with an OnExport hook and no store, and
            // finally the grid rows after the active filter. Errors are logged and shown as a
            // warning.
            try
            {
                string templateFile = ExportUtils.PrepareTemplate(g, templateCodeOrFile, displayName ?? this.Text);
                // Ticked rows take priority over everything else. The completion callback that
                // records item exports is created only for them.
                var checkedRows = GetCheckedRowsForExport();
                var exportedCompleted = checkedRows != null
                    ? CreateItemExportCompleted()
                    : null;
                if (checkedRows != null)
                {
                    var dtMaster = CreateExportHeader(tuNgay, denNgay);
                    // With item tracking on and a MaHang column, each item code becomes its own
                    // file in a folder the user picks. Cancelling the folder dialog cancels the
                    // whole export.
                    var groups = SplitCheckedRowsByMaHang(checkedRows);
                    if (groups != null && groups.Count > 0)
                    {
                        var targetFolder = ExportTaskManager.Instance.PickItemExportFolder(
                            this,
                            ReportAudits.ExportFolderPrompt);
                        if (string.IsNullOrWhiteSpace(targetFolder))
                        {
                            return;
                        }

                        var tasks = new List<ExportTaskItem>();
                        for (var i = 0; i < groups.Count; i++)
                        {
                            var group = groups[i];
                            // The task name carries the item code: display "Sales" with group
                            // "A01" becomes "Sales - A01"; rows with no code keep the plain name.
                            var taskDisplayName = !string.IsNullOrEmpty(group.Key)
                                ? (displayName ?? templateCodeOrFile) + " - " + group.Key
                                : (displayName ?? templateCodeOrFile);
                            tasks.Add(ExportTaskManager.Instance.StartExport(
                                this.Text,
                                taskDisplayName,
                                templateFile,
                                group.Value,
                                dtMaster,
                                tuNgay,
                                denNgay,
                                true,
                                false,
                                null,
                                exportedCompleted,
                                targetFolder,
                                taskDisplayName));
                        }

                        // The folder opens once, after every per-item task has ended, not after
                        // each file.
                        ExportTaskManager.Instance.OpenFolderWhenAllDone(tasks, targetFolder);
                        return;
                    }

                    // Ticked rows without a split go to a single file.
                    ExportTaskManager.Instance.StartExport(
                        this.Text,
                        displayName ?? templateCodeOrFile,
                        templateFile,
                        checkedRows,
                        dtMaster,
                        tuNgay,
                        denNgay,
                        true,
                        true,
                        null,
                        exportedCompleted);
                    return;
                }

                // The server path is used while server operations are active, a store exists, and
                // the store is either remote-paged or an unpaged master store whose grid may hold
                // only part of the data.
                var useServerExport = !_useLocalDataOperations
                    && !string.IsNullOrWhiteSpace(Report?.StoreName)
                    && (Report.RemotePaging || BangKeDataLoader.IsUnpagedMasterStore(Report.StoreName));
                if (useServerExport)
                {
                    // Chuẩn bị tham số và tổng số dòng trên luồng nền trước khi chọn cách xuất.
                    ReportDef report = Report;
                    // Parameters, search text, sort and known totals are read on the UI thread,
                    // because they come from controls. Only the preparation runs on the thread
                    // pool.
                    report.OnBeforeLoad?.Invoke(report);
                    var parameters = ReportProcessor.GetParams(report, this);
                    var storeName = report.StoreName;
                    var unpagedMaster = BangKeDataLoader.IsUnpagedMasterStore(storeName);
                    var search = (((Control)txtTimKiem).Text ?? string.Empty).Trim();
                    var sortColumn = _remoteSortColumn;
                    var sortDescending = _remoteSortDescending;
                    var knownTotal = Page.Total;
                    var displayedRows = g.Table?.Rows.Count ?? 0;
                    // PrepareExport returns the parameters to use and the row count, using the
                    // page total and grid rows as hints.
                    var exportQuery = await Task.Run(() => BangKeDataLoader.PrepareExport(report, parameters, search, sortColumn, sortDescending, knownTotal, displayedRows, StreamingThreshold));

                    // Form đã đóng — bỏ xuất.
                    if (IsDisposed || Disposing)
                    {
                        // The await can end after the user closed the form; then nothing more is
                        // started.
                        return;
                    }

                    parameters = exportQuery.Parameters;
                    var totalRows = exportQuery.TotalRows;
                    var dtMaster = CreateExportHeader(tuNgay, denNgay);
                    // Large or unbounded results stream to the file. For example, 60000 rows
                    // exceed the threshold of 50000 and stream, while 20000 rows load fully first.
                    // Unpaged master stores always stream with a total of -1.
                    if (unpagedMaster || totalRows > StreamingThreshold)
                    {
                        ExportTaskManager.Instance.StartStreamingExport(
                            Text,
                            displayName ?? templateCodeOrFile,
                            templateFile,
                            storeName,
                            parameters.ToArray(),
                            unpagedMaster ? -1 : totalRows,
                            dtMaster,
                            tuNgay,
                            denNgay,
                            true,
                            true,
                            null,
                            exportedCompleted);
                    }
                    else
                    {
                        // The smaller case loads the full table on the thread pool when the export
                        // task asks for it, with the task's cancellation token. The parameter list
                        // is copied for that load.
                        ExportTaskManager.Instance.StartExport(
                            Text,
                            displayName ?? templateCodeOrFile,
                            templateFile,
                            token => Task.Run(() => BangKeDataLoader.LoadCompleteTable(storeName, new List<object>(parameters), search, totalRows, StreamingThreshold), token),
                            dtMaster,
                            tuNgay,
                            denNgay,
                            true,
                            true,
                            null,
                            null);
                    }

                    return;
                }

                if (Report?.OnExport != null && string.IsNullOrWhiteSpace(Report.StoreName))
                {
                    // Reports with an export hook but no store export a copy of the grid table.
                    var table = FlatReportProcessor.GetCopyTableGrid(g);
                    var dtMaster = CreateExportHeader(tuNgay, denNgay);
                    ExportTaskManager.Instance.StartExport(
                        Text,
                        displayName ?? templateCodeOrFile,
                        templateFile,
                        table,
                        dtMaster,
                        tuNgay,
                        denNgay,
                        true,
                        true,
                        null,
                        exportedCompleted);
                    return;
                }

                // Fallback for non-store lists: a copy of the grid rows after the active filter,
                // without the selection column.
                var dtSnapshot = GetLocalRowsForOutput();
                var dtMasterLocal = CreateExportHeader(tuNgay, denNgay);
                ExportTaskManager.Instance.StartExport(
                    Text,
                    displayName ?? templateCodeOrFile,
                    templateFile,
                    dtSnapshot,
                    dtMasterLocal,
                    tuNgay,
                    denNgay,
                    true,
                    true,
                    null,
                    exportedCompleted);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Views.Msg.Warning(ex.Message, null);
            }
        }

        /// <summary>
        /// Copies the grid table for output. If the grid has a row filter, the same filter is
        /// applied to the copy's view and turned into a new table, so hidden rows are left out. The
        /// selection column is removed in both cases.
        /// </summary>
        private DataTable GetLocalRowsForOutput()
        {
            var sourceTable = g.Table;
            var table = FlatReportProcessor.GetCopyTableGrid(g);
            if (sourceTable == null || table == null || !g.HasRowFilter)
            {
                RemoveExportSelectionColumn(table);
                return table;
            }

            g.ApplyCurrentFilter(table.DefaultView);
            var filteredTable = table.DefaultView.ToTable();
            RemoveExportSelectionColumn(filteredTable);
            return filteredTable;
        }

        private static void RemoveExportSelectionColumn(DataTable table)
        {
            if (table != null && table.Columns.Contains(ExportSelectionColumn))
            {
                table.Columns.Remove(ExportSelectionColumn);
            }
        }

        /// <summary>
        /// F8 goes through the adapter's export, which may in turn call DoExportExcel.
        /// </summary>
        protected virtual void btnF8_Click(object sender, EventArgs e)
        {
            Adapter.OnExport(ActionArgs.Form(this).Build());
        }

        /// <summary>
        /// Prints all rows of the list. An unpaged master list still holding more rows than loaded
        /// is refused with a message quoting the limit. Store-backed lists fetch their full data
        /// first; other lists print the grid rows and warn when there are none. Errors become a
        /// warning.
        /// </summary>
        protected virtual async void btnF9_Click(object sender, EventArgs e)
        {
            if (BangKeDataLoader.IsUnpagedMasterStore(Report?.StoreName) && Page.HasMoreData)
            {
                Views.Msg.Warning($"Bảng kê vượt quá giới hạn {_loadRowLimit:N0} dòng để in. Hãy xuất Excel để lấy đầy đủ dữ liệu.", null);
                return;
            }

            try
            {
                if (Report?.RemotePaging == true || !string.IsNullOrWhiteSpace(Report?.StoreName))
                {
                    var ctx = await LoadCompleteTableForOutputAsync();
                    // The fetch is awaited, so the form may have closed meanwhile; then nothing is
                    // printed.
                    if (IsDisposed || Disposing)
                    {
                        return;
                    }

                    DoPrint(ctx);
                }
                else
                {
                    var dtCtx = g.Table != null ? GetLocalRowsForOutput() : null;
                    if (dtCtx == null)
                    {
                        Views.Msg.Warning("Chưa có dữ liệu để in.", null);
                        return;
                    }

                    DoPrint(dtCtx);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                Views.Msg.Warning("In bảng kê không thành công: " + ex.Message, null);
            }
        }

        /// <summary>
        /// Lấy toàn bộ dữ liệu để in/xuất: dữ liệu phân trang server được tải lại đủ, còn lại lấy các dòng đang có trên lưới.
        /// </summary>
        public async Task<DataTable> LoadCompleteTableForOutputAsync()
        {
            // Gives back every row for print or export. Without remote paging, or once all rows
            // are local, it uses the grid rows, and throws for an unpaged master list that hit the
            // load limit. Otherwise it rebuilds the server request without page parameters, keeps
            // the current sort and search, and loads on the thread pool.
            var report = Report;
            if (report?.RemotePaging != true || _useLocalDataOperations)
            {
                if (BangKeDataLoader.IsUnpagedMasterStore(report?.StoreName) && Page.HasMoreData)
                {
                    throw new InvalidOperationException($"Bảng kê vượt quá giới hạn {_loadRowLimit:N0} dòng để in.");
                }

                return GetLocalRowsForOutput();
            }

            report.OnBeforeLoad?.Invoke(report);
            var parameters = ReportProcessor.GetParams(report, this);
            var storeName = report.StoreName;
            var search = (((Control)txtTimKiem).Text ?? string.Empty).Trim();
            // Page parameters are removed so the server returns every row instead of the page on
            // screen.
            ReportProcessor.RemovePageParams(parameters);
            var sortColumn = _remoteSortColumn;
            var sortDescending = _remoteSortDescending;
            // The known total, or the grid's row count when the total is unknown, is passed as a
            // size hint together with the streaming threshold.
            var effectiveTotal = Page.Total;
            if (effectiveTotal <= 0 && g.Table != null)
            {
                effectiveTotal = g.Table.Rows.Count;
            }

            return await Task.Run(() =>
            {
                BangKeDataLoader.AddRemoteSortParameters(report, parameters, sortColumn, sortDescending);
                return BangKeDataLoader.LoadCompleteTable(storeName, parameters, search, effectiveTotal, StreamingThreshold);
            });
        }
        #endregion create table

        #region "Includes"
        /// <summary>
        /// Handles a header sort click. During a load every click is cancelled. When the server
        /// sorts, the grid's own sort is cancelled: the same column flips direction, and a new
        /// column starts descending only if it is a DateTime column or its name starts with "Ngay".
        /// Clicking "SoLuong" gives ascending; clicking "NgayCT" gives descending, and again gives
        /// ascending. The form then returns to page 1 and reloads, replacing any running load.
        /// </summary>
        private void g_BeforeRemoteSort(object sender, FlatSortEventArgs e)
        {
            if (Report == null)
            {
                return;
            }

            if (Page.IsLoading)
            {
                e.Cancel = true;
                return;
            }

            var colName = e.ColName;
            if (string.IsNullOrEmpty(colName) || !IsServerSorted())
            {
                return;
            }

            e.Cancel = true;
            if (string.Equals(_remoteSortColumn, colName, StringComparison.OrdinalIgnoreCase))
            {
                _remoteSortDescending = !_remoteSortDescending;
            }
            else
            {
                var column = g.Table != null && g.Table.Columns.Contains(colName) ? g.Table.Columns[colName] : null;
                _remoteSortDescending = column != null
                    && (column.DataType == typeof(DateTime) || colName.StartsWith("Ngay", StringComparison.OrdinalIgnoreCase));
                _remoteSortColumn = colName;
            }

            UpdateGridSortGlyph(_remoteSortColumn, _remoteSortDescending);
            _remotePageIndex = 0;
            if (_pageSelector != null)
            {
                _pageSelector.Value = 1;
            }
            ReloadData(this, EventArgs.Empty, true);
        }

        private bool IsServerSorted()
        {
            if (Report == null || _useLocalDataOperations)
            {
                return false;
            }

            return Report.RemotePaging
                || ReportProcessor.StoreSupportsParameter(Report.StoreName, "@SortColumn")
                || ReportProcessor.StoreSupportsParameter(Report.StoreName, "@OrderBy");
        }

        /// <summary>
        /// Applies the user's sort preference to the report's default column only. That column is
        /// report.OrderBy when set, otherwise NgayLap, NgayCT or NgayHT. An empty setting or any
        /// other column keeps the given direction. With setting " asc ", column "NgayLap" and no
        /// OrderBy, the result is ascending (false); any setting other than ASC gives descending.
        /// </summary>
        private static bool DefaultRemoteSortDescending(ReportDef report, string column, bool descending)
        {
            var sortSetting = ThamSoHeThong.BangKeSortAscTheoUser;
            if (report == null || string.IsNullOrEmpty(sortSetting) || string.IsNullOrEmpty(column))
            {
                return descending;
            }

            var isDefaultSortColumn = !string.IsNullOrEmpty(report.OrderBy)
                ? string.Equals(column, report.OrderBy, StringComparison.OrdinalIgnoreCase)
                : string.Equals(column, "NgayLap", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(column, "NgayCT", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(column, "NgayHT", StringComparison.OrdinalIgnoreCase);
            if (!isDefaultSortColumn)
            {
                return descending;
            }

            return !string.Equals(sortSetting.Trim(), "ASC", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Shows the server sort on the header, since the grid itself did not sort.
        /// </summary>
        private void UpdateGridSortGlyph(string columnName, bool descending)
        {
            if (g == null || string.IsNullOrEmpty(columnName))
            {
                return;
            }

            g.ShowSortGlyph(columnName, descending);
        }

        /// <summary>
        /// Page size in use: the user's positive override first, then PageSizeServer, then 1000.
        /// </summary>
        private int EffectiveRemotePageSize
        {
            get
            {
                if (_pageSizeOverride.HasValue && _pageSizeOverride.Value > 0)
                {
                    return _pageSizeOverride.Value;
                }

                var pageSize = UserSetting.Instance.PageSizeServer;
                return pageSize > 0 ? pageSize : 1000;
            }
        }

        /// <summary>
        /// Builds the pager once, and only for remote-paged reports. The items are inserted at
        /// positions 0 to 8 so they lead the bottom strip ahead of the designer's items.
        /// </summary>
        private void InitializeRemotePager()
        {
            if (Report?.RemotePaging != true || _pageSelector != null)
            {
                return;
            }

            _pageSelector = new NumericUpDown
            {
                Minimum = 1,
                Maximum = 1,
                Value = 1,
                Width = 70,
                AutoSize = false,
                AccessibleName = "Trang",
                TextAlign = HorizontalAlignment.Right,
            };
            _pageSelector.MinimumSize = new Size(70, 0);
            _pageSelectorHost = new ToolStripControlHost(_pageSelector)
            {
                AutoSize = false,
                Size = new Size(70, _pageSelector.PreferredHeight),
            };
            _previousPageButton = new ToolStripButton("Trang trước");
            _nextPageButton = new ToolStripButton("Trang sau");
            _goToPageButton = new ToolStripButton("Đến trang");
            _pageCountLabel = new ToolStripLabel("/ 1");
            _pageSizeLabel = new ToolStripLabel(I18n.Paging.PageSizeLabel);
            _pageSizeDropDownButton = new ToolStripDropDownButton
            {
                AutoSize = true,
                Text = EffectiveRemotePageSize.ToString(),
                ShowDropDownArrow = true,
                DisplayStyle = ToolStripItemDisplayStyle.Text,
                AccessibleName = I18n.Paging.Title,
                Padding = new Padding(2, 0, 2, 0),
            };

            var pagingItems = new ToolStripItem[]
            {
                _previousPageButton,
                _pageSelectorHost,
                _pageCountLabel,
                _goToPageButton,
                _nextPageButton,
                new ToolStripSeparator(),
                _pageSizeLabel,
                _pageSizeDropDownButton,
                new ToolStripSeparator(),
            };

            _pagerFont = new Font("Segoe UI", 8.5f, FontStyle.Regular);
            // The pager font is disposed with the form, since the items keep referring to it.
            Disposed += (sender, e) => _pagerFont?.Dispose();
            for (var i = 0; i < pagingItems.Length; i++)
            {
                pagingItems[i].Overflow = ToolStripItemOverflow.Never;
                pagingItems[i].Font = _pagerFont;
                tlsBottom.Items.Insert(i, pagingItems[i]);
            }

            // The buttons take one-based page numbers. The current zero-based index equals the
            // previous page's number, so on page 4 (index 3) Previous asks for page 3 and Next
            // asks for index + 2, which is page 5.
            _previousPageButton.Click += (sender, e) => GoToRemotePage(_remotePageIndex);
            _nextPageButton.Click += (sender, e) => GoToRemotePage(_remotePageIndex + 2);
            _goToPageButton.Click += (sender, e) => GoToRemotePage((int)_pageSelector.Value);
            // Enter in the page box jumps to that page and is swallowed, so the form does not act
            // on it too.
            _pageSelector.KeyDown += (sender, e) =>
            {
                if (e.KeyCode != Keys.Return)
                {
                    return;
                }

                e.Handled = true;
                e.SuppressKeyPress = true;
                GoToRemotePage((int)_pageSelector.Value);
            };
            // Clicking the page-size label opens the custom size dialog, but not during a load.
            _pageSizeLabel.Click += (sender, e) =>
            {
                if (!Page.IsLoading && Report?.RemotePaging == true)
                {
                    PromptCustomPageSize();
                }
            };
            UpdateRemotePager();
        }

        /// <summary>
        /// Asks for a custom page size. Cancelling, a non-positive size or the same size only
        /// resynchronises the menu; any other size reloads from page 1.
        /// </summary>
        private void PromptCustomPageSize()
        {
            var current = EffectiveRemotePageSize;
            var total = Page.Total;
            using (var dlg = new PrineVo.Forms.CustomPageSizeDialog(current, total))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK || dlg.SelectedPageSize <= 0)
                {
                    SyncPageSizeSelector(current);
                    return;
                }

                if (dlg.SelectedPageSize == current)
                {
                    // User chose the same — nothing to change, but make sure selector stays in sync.
                    SyncPageSizeSelector(current);
                    return;
                }

                ChangePageSize(dlg.SelectedPageSize);
            }
        }

        /// <summary>
        /// Changes the page size and reloads from the first page; ReloadData resets the page index.
        /// Invalid sizes, a running load, a closed form or no remote paging only resynchronise the
        /// menu.
        /// </summary>
        private void ChangePageSize(int newSize)
        {
            if (newSize <= 0 || Page.IsLoading || IsDisposed || Report?.RemotePaging != true)
            {
                SyncPageSizeSelector(EffectiveRemotePageSize);
                return;
            }

            _pageSizeOverride = newSize;
            Page.PageSize = newSize;
            SyncPageSizeSelector(newSize);
            ReloadData(this, EventArgs.Empty, true);
        }

        /// <summary>
        /// Rebuilds the page-size menu every time it is called. "All" counts as chosen when the
        /// total is known and the size covers it: total 742 with size 1000 shows "All (742)" with
        /// All checked. A custom size joins the sorted presets, so 750 gives 200, 500, 750, 1000
        /// with 750 checked.
        /// </summary>
        private void SyncPageSizeSelector(int currentSize)
        {
            if (_pageSizeDropDownButton == null)
            {
                return;
            }

            if (currentSize <= 0)
            {
                currentSize = EffectiveRemotePageSize;
            }

            var total = Page.Total;
            var isAll = total > 0 && currentSize >= total;

            _pageSizeDropDownButton.Text = isAll && total > 0
                    ? $"{I18n.Paging.All} ({total:N0})"
                    : currentSize.ToString();
            _pageSizeDropDownButton.ToolTipText = isAll
                ? $"{I18n.Paging.All}: {total:N0}"
                : $"{I18n.Paging.PageSizeLabel} {currentSize:N0}";

            var dropDown = _pageSizeDropDownButton.DropDown;
            dropDown.Items.Clear();

            var presets = new System.Collections.Generic.List<Int32> { 200, 500, 1000 };
            if (currentSize > 0 && !isAll && !presets.Contains(currentSize))
            {
                presets.Add(currentSize);
                presets.Sort();
            }

            foreach (var size in presets)
            {
                var targetSize = size;
                var item = new ToolStripMenuItem(size.ToString())
                {
                    Checked = !isAll && size == currentSize,
                    CheckOnClick = false,
                };
                // Each item captures its own size and reloads only when it differs from the size
                // in use.
                item.Click += (s, e) =>
                {
                    if (targetSize != EffectiveRemotePageSize)
                    {
                        ChangePageSize(targetSize);
                    }
                };
                dropDown.Items.Add(item);
            }

            var allText = total > 0 ? $"{I18n.Paging.All} ({total:N0})" : I18n.Paging.All;
            // "All" is disabled while the total is still being counted and unknown, because there
            // is no size to pick yet.
            var allItem = new ToolStripMenuItem(allText)
            {
                Checked = isAll,
                CheckOnClick = false,
                Enabled = total > 0 || !_remoteTotalPending,
            };
            allItem.Click += (s, e) =>
            {
                // "All" uses the known total as the page size, or the streaming threshold when no
                // total is known.
                var targetSize = Page.Total > 0 ? Page.Total : StreamingThreshold;
                if (targetSize != EffectiveRemotePageSize)
                {
                    ChangePageSize(targetSize);
                }
            };
            dropDown.Items.Add(allItem);

            dropDown.Items.Add(new ToolStripSeparator());
            // The last item opens the custom page size dialog.
            var customItem = new FontAwesome.Sharp.IconMenuItem
            {
                Text = I18n.Paging.Custom,
                IconChar = FontAwesome.Sharp.IconChar.Sliders,
                IconColor = Color.FromArgb(15, 108, 189),
                IconSize = 14,
            };
            customItem.Click += (s, e) => PromptCustomPageSize();
            dropDown.Items.Add(customItem);
        }

        /// <summary>
        /// Refreshes page count, current page and button states. Pages are rounded up in long
        /// arithmetic and never below 1: a total of 2501 at 1000 per page gives 3 pages, and a
        /// total of 0 gives 1.
        /// </summary>
        private void UpdateRemotePager()
        {
            if (_pageSelector == null)
            {
                return;
            }

            var total = (int)Math.Max(1L, ((long)Page.Total + (long)Page.PageSize - 1L) / Math.Max(1, Page.PageSize));
            _pageSelector.Maximum = total;
            _pageSelector.Value = Math.Min(total, _remotePageIndex + 1);
            _pageCountLabel.Text = "/ " + total.ToString("N0");
            // While the total is pending the page count is unknown, so the label shows an ellipsis
            // and the selector and forward buttons stay off.
            if (_remoteTotalPending) _pageCountLabel.Text = "/ …"; // đang tính tổng ở nền
            _pageSelectorHost.Enabled = !Page.IsLoading && !_remoteTotalPending;
            _goToPageButton.Enabled = !Page.IsLoading && !_remoteTotalPending && Page.Total > 0;
            _previousPageButton.Enabled = !Page.IsLoading && _remotePageIndex > 0;
            _nextPageButton.Enabled = !Page.IsLoading && !_remoteTotalPending && (_remotePageIndex + 1) < total;
            if (_pageSizeDropDownButton != null)
            {
                _pageSizeDropDownButton.Enabled = !Page.IsLoading;
                if (_pageSizeLabel != null) _pageSizeLabel.Enabled = !Page.IsLoading;
                var effective = EffectiveRemotePageSize;
                SyncPageSizeSelector(effective);
            }
        }

        /// <summary>
        /// Loads another server page. Invalid numbers, the page already shown, a running load, a
        /// closed form or no remote paging are ignored. Unlike ReloadData it keeps the known total
        /// and search; it cancels the old load, starts a new session and chains the new stream
        /// after the old task.
        /// </summary>
        private void GoToRemotePage(int pageNumber)
        {
            if (Page.IsLoading || IsDisposed || Report?.RemotePaging != true
                || pageNumber < 1 || pageNumber > _pageSelector.Maximum || pageNumber == _remotePageIndex + 1)
            {
                return;
            }

            _remotePageIndex = pageNumber - 1;
            var previousLoadTask = _activeLoadTask;
            CancelLoad(_loadCancellation);
            _loadCancellation = new CancellationTokenSource();
            _sessionCounter++;
            _activeLoadTask = StartServerDataStream(g, _loadCancellation.Token, _sessionCounter, previousLoadTask);
        }
        #endregion

        #region "Sửa nhanh"

        /// <summary>Báo cáo bật tính năng sửa nhanh khi Report.QuickEdit != null.</summary>
        private bool QuickEditEnabled => Report?.QuickEdit != null;

        /// <summary>Có quyền sửa (F2) trên form này không — để chặn sửa nhanh khi form chỉ xem.</summary>
        private bool CanEditByPermission => btnF2.Visible && btnF2.Enabled;

        /// <summary>
        /// Adds the quick-edit item to the grid's context menu once, and only for reports that
        /// define QuickEdit. Its visibility is decided each time the menu opens.
        /// </summary>
        private void InitQuickEdit()
        {
            if (!QuickEditEnabled || tlsQuickEdit != null || g.ctmToolBox == null)
            {
                return;
            }

            tlsQuickEdit = new FontAwesome.Sharp.IconMenuItem
            {
                IconChar = FontAwesome.Sharp.IconChar.Edit,
                IconColor = System.Drawing.Color.FromArgb(0, 122, 204),
                IconSize = 16,
                Name = "tlsQuickEdit",
                Text = "Sửa nhanh ô này (Shift+F2)"
            };
            tlsQuickEdit.Click += (s, e) => ShowQuickEdit();
            g.ctmToolBox.Items.Insert(0, tlsQuickEdit);
            g.ctmToolBox.Opening += (s, e) => tlsQuickEdit.Visible = CanQuickEditCurrentCell();
        }

        /// <summary>
        /// Ô hiện tại có nên cho Sửa nhanh không: bật tính năng, có quyền sửa và đang ở dòng dữ liệu.
        /// </summary>
        private bool CanQuickEditCurrentCell()
        {
            // Quick edit needs the feature, edit permission shown by an enabled, visible F2, and a
            // current cell in range on a data row.
            if (!QuickEditEnabled || !CanEditByPermission)
            {
                return false;
            }

            var row = g.Row;
            var col = g.Col;
            return row >= 0 && col >= 0 && col < g.Columns.Count && ((IGridData)g).IsDataRow(row);
        }

        /// <summary>
        /// Mở popup Sửa nhanh cho ô hiện tại: lưu chỉ UPDATE đúng cột thông qua một điểm ghi (QuickEditService) và cập
        /// nhật ô lưới ngay, không reload — nhanh hơn luồng F2 (mở form xem trước, ghi, reload, chọn lại).
        /// </summary>
        public void ShowQuickEdit()
        {
            if (!CanQuickEditCurrentCell())
            {
                return;
            }

            var row = g.Row;
            var col = g.Col;
            var gridCol = g.Columns[col];
            // The written column is the data property behind the grid column, or the column name
            // when it has none.
            var colName = string.IsNullOrEmpty(gridCol.DataPropertyName) ? gridCol.Name : gridCol.DataPropertyName;

            // Rows are found by g.ColID, or by ID1 when no ID column is set. An empty key cancels,
            // since the update could not target a record.
            var keyCol = string.IsNullOrEmpty(g.ColID) ? "ID1" : g.ColID;
            var key = g.GetValueString(row, keyCol, "");
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            var dataRow = g.GetDataRow(row);
            // The type comes from the underlying DataTable column when there is one, otherwise
            // from the grid column's value type.
            var targetDataType = dataRow != null && dataRow.Table.Columns.Contains(colName)
                ? dataRow.Table.Columns[colName].DataType
                : gridCol.ValueType;

            // Resolve cột ghi (schema) và điều kiện trước khi mở popup.
            QuickEditField field;
            string denyReason;
            try
            {
                // QuickEditService checks the table schema and the rules before the popup opens.
                // An exception becomes an error message; a null field means editing is refused,
                // with denyReason shown to the user.
                field = QuickEditService.Resolve(Report.QuickEdit, keyCol, colName, targetDataType, out denyReason);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Views.Msg.Error("Không đọc được cấu trúc bảng để sửa nhanh.", ex);
                return;
            }

            if (field == null)
            {
                Views.Msg.Info(denyReason, "Sửa nhanh");
                return;
            }

            var args = new QuickEditArgs
            {
                KeyColumn = keyCol,
                Key = key,
                Column = field.Column,
                Caption = string.IsNullOrEmpty(gridCol.HeaderText) ? colName : gridCol.HeaderText,
                OldValue = g.GetValue(row, colName),
                Row = dataRow
            };

            var contextLabel = g.Columns.Contains(keyCol) && !string.IsNullOrEmpty(g.Columns[keyCol].HeaderText)
                ? g.Columns[keyCol].HeaderText
                : keyCol;
            var popup = new PrineVo.Forms.SydaraQuickEditPopup(Report.QuickEdit, field, args, contextLabel);

            // The save callback looks the row up by key again, because the grid may have been
            // sorted or reloaded while the popup was open.
            popup.ValueSaved += (s, saved) => ApplyQuickEditValue(keyCol, key, colName, saved.NewValue);
            popup.FormClosed += (s, e) =>
            {
                if (!g.IsDisposed)
                {
                    g.Focus();
                }
            };

            popup.Location = GetQuickEditLocation(row, col, popup.Size);
            // The popup is owned by the grid's top-level form when there is one, so it stays above
            // it; otherwise it opens without an owner.
            var topOwner = g.TopLevelControl as Form;
            if (topOwner != null)
            {
                popup.Show(topOwner);
            }
            else
            {
                popup.Show();
            }
        }

        /// <summary>Đặt popup ngay dưới ô vừa chọn, giữ trong vùng màn hình làm việc.</summary>
        private Point GetQuickEditLocation(int row, int col, Size popupSize)
        {
            // The popup opens 2 pixels under the cell, or near the grid's top-left corner when the
            // cell is off screen.
            var cell = g.GetCellDisplayRectangle(col, row, false);
            var location = cell.IsEmpty
                ? g.PointToScreen(new Point(10, 10))
                : g.PointToScreen(new Point(cell.Left, cell.Bottom + 2));

            var screen = Screen.FromControl(g).WorkingArea;
            // It is pushed left to fit the working area, keeping a 4-pixel margin on the right.
            if (location.X + popupSize.Width > screen.Right)
            {
                location.X = screen.Right - popupSize.Width - 4;
            }

            // If it would overflow the bottom, it moves above the cell instead: with the screen
            // bottom at 1040, the cell bottom at 1000 and a popup 200 high, the popup top becomes
            // the cell top minus 202.
            if (location.Y + popupSize.Height > screen.Bottom)
            {
                location.Y = (cell.IsEmpty ? location.Y : g.PointToScreen(new Point(0, cell.Top)).Y) - popupSize.Height - 2;
            }

            // Finally it is clamped so the left and top edges stay on screen.
            location.X = Math.Max(screen.Left, location.X);
            location.Y = Math.Max(screen.Top, location.Y);
            return location;
        }

        /// <summary>Ghi giá trị mới vào ô của lưới và vẽ lại riêng dòng đó mà không reload lưới.</summary>
        private void ApplyQuickEditValue(string keyCol, string key, string colName, object value)
        {
            if (g.IsDisposed)
            {
                return;
            }

            // A key not found means the grid was reloaded or changed; the cell is left alone, and
            // the next filter fetches the saved value.
            var rowIndex = FindRowByKey(keyCol, key);
            if (rowIndex < 0)
            {
                // Dữ liệu đã đổi/đóng lưới — lần lọc sau sẽ lấy giá trị mới từ server.
                return;
            }

            try
            {
                var dataRow = g.GetDataRow(rowIndex);
                var newValue = value ?? DBNull.Value;
                // The value is converted to the column's non-nullable type before it is set. A
                // conversion error is caught and logged below, and the cell keeps its old value.
                if (dataRow != null && dataRow.Table.Columns.Contains(colName) && newValue != DBNull.Value)
                {
                    // Ép kiểu DB trả về về đúng DataType của cột (vd Int16 custom -> Int32) để không lỗi SetValue.
                    var dataType = Nullable.GetUnderlyingType(dataRow.Table.Columns[colName].DataType)
                        ?? dataRow.Table.Columns[colName].DataType;
                    newValue = Convert.ChangeType(newValue, dataType);
                }

                // Đồng bộ ô với giá trị đã lưu vào DB.
                g.SetValue(rowIndex, colName, newValue);
                // Giá trị đã ghi DB: đưa dòng về trạng thái Unchanged.
                if (dataRow != null && dataRow.RowState == DataRowState.Modified)
                {
                    // The value already matches the database, so the row is marked unchanged and
                    // later change checks do not see it as an edit.
                    dataRow.AcceptChanges();
                }
                // Only this row is repainted instead of the whole grid.
                g.InvalidateRow(rowIndex);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>Tìm lại chỉ số dòng theo key sau khi server refilter/sort (chỉ mục cũ có thể đã lệch).</summary>
        private int FindRowByKey(string keyCol, string key)
        {
            // The current row is checked first, since it is usually the edited one. Then every
            // data row is scanned with an exact, case-sensitive match, and -1 is returned when
            // none matches.
            var row = g.Row;
            if (row >= 0 && string.Equals(g.GetValueString(row, keyCol, ""), key, StringComparison.Ordinal))
            {
                return row;
            }

            for (var i = 0; i < g.Rows.Count; i++)
            {
                if (((IGridData)g).IsDataRow(i) && string.Equals(g.GetValueString(i, keyCol, ""), key, StringComparison.Ordinal))
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        #region Server search/sort
        /// <summary>
        /// Bảng tổng hợp trả về từ server ở lần tải gần nhất; null khi chưa có.
        /// </summary>
        public DataTable ServerSummary => _serverSummary;

        /// <summary>Alias cũ của <see cref="ServerSummary"/>.</summary>
        [Obsolete("Use ServerSummary instead.")]
        public DataTable CursorSummary => _serverSummary;

        /// <summary>
        /// Remote search callback. A closed form, no report, or trimmed text equal to the last
        /// search is ignored, so "abc " after "abc" does not reload. Otherwise it reloads from page
        /// 1 and replaces the running load.
        /// </summary>
        private void SearchRemoteData(string text)
        {
            if (IsDisposed || Disposing || Report == null || string.Equals(Page.Search ?? string.Empty, (text ?? string.Empty).Trim(), StringComparison.Ordinal))
            {
                return;
            }

            ReloadData(this, EventArgs.Empty, true);
        }

        /// <summary>
        /// Central filter entry. Calls from F6 pass false and are ignored while F6 is disabled.
        /// Search, sort, paging and page-size changes pass true, which replaces a running load.
        /// Store-backed reports start a stream; other reports call btnF6_Click.
        /// </summary>
        private void ReloadData(Object sender, EventArgs e, bool replaceActiveLoad)
        {
            if (!btnF6.Enabled && !replaceActiveLoad)
            {
                return;
            }

            // A missing required filter stops the load. Only a user-started filter shows a warning
            // and the parameter; background reloads stop silently.
            var missingParameter = _filterManager?.GetMissingRequiredParameter();
            if (missingParameter != null)
            {
                if (!replaceActiveLoad)
                {
                    Views.Msg.Warning("Vui lòng chọn " + (string.IsNullOrWhiteSpace(missingParameter.Label) ? missingParameter.Name : missingParameter.Label) + ".", null);
                    _filterManager.ShowRequiredParameter(missingParameter);
                }

                return;
            }

            if (Report != null)
            {
                // Each filter starts again in server mode: local-operation mode ends, local sort
                // is cleared, and grid options are re-bound from the report.
                ResetLocalDataOperations();
                FlatReportProcessor.BindGridOptions(Report, g);
            }

            if (pnlFilter.Visible)
            {
                pnlFilter.Toggle();
            }
            _filterManager?.CloseFilterPanel();

            // Clears the change notice and the status text before loading.
            lblInfo.Visible = false;
            toolStripLabel1.Text = "";
            if (Report != null && !string.IsNullOrEmpty(this.Report.StoreName))
            {
                // The running task is captured before it is replaced, so the new stream waits for
                // it to end.
                var previousLoadTask = _activeLoadTask;
                if (replaceActiveLoad)
                {
                    log.Debug("[{0}] Search session {1} replacing session {2}: previousTaskStatus={3}, cancellationRequested={4}", Name, _sessionCounter + 1, _sessionCounter, previousLoadTask.Status, _loadCancellation != null && _loadCancellation.IsCancellationRequested);
                }

                if (_loadCancellation != null)
                {
                    CancelLoad(_loadCancellation);
                }
                // A fresh token and session number make results from the cancelled load stale.
                _loadCancellation = new CancellationTokenSource();
                _sessionCounter++;
                // Resets all paging and summary state to page 1 with an unknown total, so the new
                // stream starts clean.
                Page.PageIndex = 1;
                Page.Search = (((Control)txtTimKiem).Text ?? string.Empty).Trim();
                Page.Total = 0;
                _remoteTotalPending = false;
                Page.IsLoading = false;
                Page.HasMoreData = true;
                _remotePageIndex = 0;
                _serverSummaryLoaded = false;
                _serverSummary = null;
                g.ClearServerSummaryFooter();
                Page.LoadStartedUtc = DateTime.UtcNow;
                g.RowNumberOffset = 0;
                // StartServerDataStream sets IsLoading synchronously before returning, so the
                // check below normally disables F6 for the whole load.
                _activeLoadTask = StartServerDataStream(g, _loadCancellation.Token, _sessionCounter, previousLoadTask);
                if (Page.IsLoading)
                {
                    btnF6.Enabled = false;
                }

                // When search is not remote, the search box text is applied again locally.
                if (txtTimKiem.OnRemoteSearch == null && !String.IsNullOrEmpty(((Control)txtTimKiem).Text))
                {
                    txtTimKiem.Search(((Control)txtTimKiem).Text);
                }

                return;
            }

            // Non-store reports hand loading to btnF6_Click, marshalled to the UI thread when this
            // runs on another thread.
            TalriRo.Utils.Run(() =>
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        btnF6_Click(sender, e);
                    }));
                }
                else
                {
                    btnF6_Click(sender, e);
                }
            });
        }

        /// <summary>
        /// Centres the loading picture over the grid in its parent's coordinates. For a 1209×463
        /// grid and a 63×62 picture, the point is (573, 200) in grid coordinates; it is never
        /// negative.
        /// </summary>
        private void CenterGridLoadingIndicator()
        {
            if (picLoading.IsDisposed || picLoading.Parent == null || g.IsDisposed)
            {
                return;
            }

            var point = new Point(Math.Max(0, (g.ClientSize.Width - picLoading.Width) / 2), Math.Max(0, (g.ClientSize.Height - picLoading.Height) / 2));
            picLoading.Location = picLoading.Parent.PointToClient(g.PointToScreen(point));
        }

        /// <summary>
        /// Shows or hides the grid's loading overlay and switches the F6 icon. Hiding also repaints
        /// the grid.
        /// </summary>
        private void SetGridLoadingIndicator(bool visible)
        {
            if (visible)
            {
                g.ShowLoading("Đang tải dữ liệu...");
                SetBtnF6Loading(true);
            }
            else
            {
                g.HideLoading();
                SetBtnF6Loading(false);
                if (!g.IsDisposed)
                {
                    g.Invalidate();
                }
            }
        }

        /// <summary>
        /// Shows the spinner icon on F6 while loading and the magnifier otherwise, marshalling to
        /// the button's thread if needed. The text is the same in both states.
        /// </summary>
        private void SetBtnF6Loading(bool isLoading)
        {
            if (btnF6 == null || btnF6.IsDisposed)
                return;

            if (btnF6.InvokeRequired)
            {
                btnF6.BeginInvoke(new Action(() => SetBtnF6Loading(isLoading)));
                return;
            }

            if (isLoading)
            {
                btnF6.IconChar = FontAwesome.Sharp.IconChar.CircleNotch;
                btnF6.Text = I18n.Msg.Btn_F6;
            }
            else
            {
                btnF6.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
                btnF6.Text = I18n.Msg.Btn_F6;
            }
        }
        
        /// <summary>
        /// Hides the overlay from a finished load only if that load is still the current session. A
        /// load that was replaced therefore leaves the newer load's overlay alone.
        /// </summary>
        private void HideGridLoadingIndicator(int activeSession)
        {
            if (IsDisposed || Disposing || !IsHandleCreated)
            {
                return;
            }

            try
            {
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || Disposing || activeSession != _sessionCounter)
                        return;
                    SetGridLoadingIndicator(false);
                }));
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Tải dữ liệu bảng kê trên một task nền, đẩy từng lô lên giao diện qua callback: lô đầu bind ngay khi mở,
        /// các lô sau nối thêm dòng. Chờ <paramref name="previousLoadTask"/> xong trước để hai lần tải không chồng nhau.
        /// </summary>
        private Task StartServerDataStream(FlatGrid grid, CancellationToken cancellationToken, int activeSession, Task previousLoadTask)
        {
            // Setup touches controls, so calls from other threads run through Invoke, which waits
            // and returns the task.
            if (InvokeRequired)
            {
                return (Task)Invoke(new Func<Task>(() => StartServerDataStream(grid, cancellationToken, activeSession, previousLoadTask)));
            }

            // Parameters, sort, search, page size and dates are read on the UI thread before the
            // background work starts, so later changes on screen do not affect this load.
            var report = Report;
            report.OnBeforeLoad?.Invoke(report);
            var parameters = ReportProcessor.GetParams(report, this);
            var remotePageSize = EffectiveRemotePageSize;
            var maxLocalRows = BangKeDataLoader.MaxLocalRows;
            _loadRowLimit = maxLocalRows;
            _loadTotalRows = -1;
            if (report.RemotePaging)
            {
                Page.PageSize = remotePageSize;
            }
            var sortColumn = _remoteSortColumn;
            var sortDescending = _remoteSortDescending;
            var loadStartedUtc = Page.LoadStartedUtc;
            var search = Page.Search ?? string.Empty;
            var fromDate = report.getTuNgay != null ? report.getTuNgay() : DateTime.MinValue;
            var toDate = report.getDenNgay != null ? report.getDenNgay() : DateTime.MinValue;
            // Marks the load as started, shows the overlay and refreshes the pager, so the pager
            // is disabled during the load.
            Page.LoadedFromCache = false;
            Page.IsLoading = true;
            SetGridLoadingIndicator(true);
            UpdateRemotePager();
            Page.HasMoreData = true;

            // Clear the existing live table (where the reader writes) — never null it.
            // Nulling Table would cause all subsequent handed-off snapshot copies to become empty.
            if (grid.DataSource is DataTable existing)
            {
                // Redraw is paused while the table is cleared and subtotals are recomputed, then
                // resumed even if that throws.
                grid.Redraw = false;
                try { existing.Clear(); grid.LoadSubTotals(); } finally { grid.Redraw = true; }
            }
            else
            {
                // Without a DataTable source the grid is simply unbound.
                grid.DataSource = null;
            }
            // Export and print are disabled until the load finishes or fails, because the rows are
            // incomplete.
            if (btnF8 != null) btnF8.Enabled = false;
            if (btnF9 != null) btnF9.Enabled = false;
            lblInfo.Visible = false;
            toolStripLabel1.Text = "đang tải";

            return Task.Run(() =>
            {
                var sw = Stopwatch.StartNew();
                var loadedRows = 0;
                var batchNumber = 0;
                var previousBatchMilliseconds = 0d;
                var firstBatchMilliseconds = 0d;
                var uiMilliseconds = 0d;
                var resultTruncated = false;
                BangKeStreamLoader loader = null;
                try
                {
                    // Waits for the previous load so two readers never fill the grid at once. Its
                    // failure is logged and does not stop this load.
                    if (previousLoadTask != null)
                    {
                        try
                        {
                            previousLoadTask.Wait();
                        }
                        catch (AggregateException ex)
                        {
                            log.Warn("[{0}{1}] Previous ended with error: {2}", Name, activeSession, ex.GetBaseException().Message);
                        }
                    }
                    // Stops here if this load was cancelled while it waited.
                    cancellationToken.ThrowIfCancellationRequested();

                    // PrepareStream works out the store to call and whether it supports paging,
                    // using the search, sort and parameters captured on the UI thread.
                    var streamPlan = BangKeDataLoader.PrepareStream(report, parameters, search, sortColumn, sortDescending);
                    var storeName = streamPlan.StoreName;
                    var storeSupportsPaging = streamPlan.StoreSupportsPaging;
                    log.Info($"[{Name}] Start load, store={storeName}, paging={storeSupportsPaging}, range={fromDate:d}..{toDate:d}");
                    LogStreamParameters(activeSession, parameters);

                    // A separate summary store means the total and the sums come after the page,
                    // in their own query.
                    var separateSummary = !string.IsNullOrWhiteSpace(report.StoreSummary);
                    if (report.RemotePaging)
                    {
                        // The server page numbers start at 1, so the zero-based index is converted
                        // here.
                        var remotePageIndex = _remotePageIndex + 1;
                        var pageSize = remotePageSize;
                        Page.PageIndex = remotePageIndex;
                        Page.PageSize = pageSize;
                        // Trang đầu: đặt lại tổng và chờ tổng tính riêng ở nền (nếu có store tổng hợp).
                        if (_remotePageIndex == 0)
                        {
                            Page.Total = 0;
                            _remoteTotalPending = separateSummary;
                        }
                        else
                        {
                            _remoteTotalPending = Page.Total <= 0 && separateSummary;
                        }
                        // A copy gets @Page and @PageSize for the log, so the shared parameter
                        // list, used later for the summary, has no page values.
                        var pageParameters = new List<object>(parameters);
                        ReportProcessor.SetParameter(pageParameters, "@Page", SqlDbType.Int, Page.PageIndex);
                        ReportProcessor.SetParameter(pageParameters, "@PageSize", SqlDbType.Int, pageSize);
                        log.Info("[{0}-{1}] Page fetch store={2}, page={3}, pageSize={4}, separateTotal={5}", Name, activeSession, storeName, Page.PageIndex, pageSize, separateSummary);
                        LogStreamParameters(activeSession, pageParameters);
                    }
                    else if (storeSupportsPaging)
                    {
                        // Stores that page on their own get the user's page size, or 1000.
                        Page.PageSize = UserSetting.Instance.PageSizeServer > 0 ? UserSetting.Instance.PageSizeServer : 1000;
                    }

                    // The loader calls back once per batch from this thread. The delegate it
                    // receives reports whether this load is still the current session.
                    loader = new BangKeStreamLoader(report, Page, streamPlan, maxLocalRows, separateSummary, cancellationToken, () => activeSession == _sessionCounter, streamedBatch =>
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var fetchMilliseconds = sw.Elapsed.TotalMilliseconds;
                        var fetchDeltaMilliseconds = fetchMilliseconds - previousBatchMilliseconds;
                        if (firstBatchMilliseconds <= 0) firstBatchMilliseconds = fetchMilliseconds;
                        // A closed form or a missing handle makes Invoke unusable, so the load is
                        // ended as cancelled.
                        if (IsDisposed || !IsHandleCreated) throw new OperationCanceledException(cancellationToken);

                        loadedRows = streamedBatch.LoadedRows;
                        var uiWatch = Stopwatch.StartNew();
                        // Later batches count as applied at once; the first batch counts only
                        // after the UI actually bound it.
                        var batchApplied = !streamedBatch.IsFirst;
                        if (streamedBatch.IsFirst)
                        {
                            // Invoke waits for the UI, so the first rows appear before the next
                            // batch is read. A stale session or a cancelled token skips the bind.
                            Invoke(new Action(() =>
                            {
                                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested) return;
                                ApplyRowNumberOffset(grid);
                                // The reader owns the live grid table, so the first batch binds a snapshot copy.
                                FlatReportProcessor.BindData(report, this, grid, streamedBatch.Table.Copy());
                                SyncFlatGrid();
                                if (IsServerSorted())
                                {
                                    UpdateGridSortGlyph(_remoteSortColumn, _remoteSortDescending);
                                }
                                toolStripLabel1.Text = $"đang tải {loadedRows} dữ liệu";
                                batchApplied = true;
                            }));
                        }

                        // Handoff: bind the loader's accumulated table to the grid once;
                        // subsequent batches append to it without a rebind.
                        if (streamedBatch.NeedsHandoff)
                        {
                            // The handoff binds the loader's own table once; later batches grow
                            // that table without rebinding. If the bind was skipped as stale, the
                            // load is ended as cancelled, so the table is not handed to a grid
                            // that never took it.
                            var handoffApplied = false;
                            Invoke(new Action(() =>
                            {
                                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested) return;
                                ApplyRowNumberOffset(grid);
                                FlatReportProcessor.BindData(report, this, grid, loader.MainTable);
                                SyncFlatGrid();
                                toolStripLabel1.Text = $"đang tải {loadedRows} dữ liệu";
                                handoffApplied = true;
                            }));
                            if (!handoffApplied) throw new OperationCanceledException(cancellationToken);
                            loader.HandOffToGrid();
                        }
                        uiWatch.Stop();
                        uiMilliseconds += uiWatch.Elapsed.TotalMilliseconds;
                        // Only applied batches are numbered and logged, with the time to fetch
                        // them and the time spent on the UI.
                        if (batchApplied)
                        {
                            batchNumber++;
                            previousBatchMilliseconds = sw.Elapsed.TotalMilliseconds;
                            log.Info($"[{Name}] Stream batch {batchNumber}: {streamedBatch.Table.Rows.Count} rows, total {loadedRows}, fetch {fetchDeltaMilliseconds:N0} ms, UI {uiWatch.Elapsed.TotalMilliseconds:N0} ms");
                        }
                    });
                    // Load returns true when the result was cut off at the local row limit.
                    resultTruncated = loader.Load();
                    // A remote page whose session was replaced stops here quietly and leaves the
                    // UI to the newer load.
                    if (report.RemotePaging && activeSession != _sessionCounter) return;
                    cancellationToken.ThrowIfCancellationRequested();

                    var finishWatch = Stopwatch.StartNew();
                    // Final bind of the full table, after which the load is marked complete.
                    FinishStreamGrid(grid, report, loader, activeSession, cancellationToken);
                    finishWatch.Stop();
                    uiMilliseconds += finishWatch.Elapsed.TotalMilliseconds;

                    cancellationToken.ThrowIfCancellationRequested();
                    sw.Stop();
                    var total = (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds;
                    log.Info($"[{Name}] Stream completed: {loadedRows} rows in {total:N0} ms total; first batch {firstBatchMilliseconds:N0} ms; UI {uiMilliseconds:N0} ms; background {Math.Max(0, sw.Elapsed.TotalMilliseconds - uiMilliseconds):N0} ms");
                    var resultTruncatedValue = resultTruncated;
                    // The loader's total is kept so a truncated load can show "loaded / total".
                    _loadTotalRows = loader.TotalRows;
                    // The truncation flag is passed for both parameters, so a truncated load is
                    // also recorded as having more data.
                    UpdateLoadCompleted(activeSession, grid, resultTruncatedValue, resultTruncatedValue);
                    // Remote pages without a summary yet fetch the separate summary on another
                    // task. PostLoadMetadata applies it only if this session is still current.
                    if (report.RemotePaging && !_useLocalDataOperations && !_serverSummaryLoaded && !string.IsNullOrWhiteSpace(report.StoreSummary))
                    {
                        Task.Run(() =>
                        {
                            var summary = BangKeDataLoader.LoadSummary(report.StoreSummary, parameters);
                            PostLoadMetadata(activeSession, cancellationToken, () => ApplyServerSummaryResult(grid, summary));
                        });
                    }
                }
                catch (OperationCanceledException)
                {
                    sw.Stop();
                    log.Debug("[{0}-{1}] Observed cancellation and is exiting: currentSession={2}, cancellationRequested={3}", Name, activeSession, _sessionCounter, cancellationToken.IsCancellationRequested);
                    log.Info($"[{Name}] Load cancelled after {loadedRows} rows in {sw.Elapsed.TotalMilliseconds:N0} ms");
                }
                catch (Exception ex)
                {
                    sw.Stop();
                    // Any error after cancellation is treated as cancellation too, since the store
                    // or the UI may fail in different ways while shutting down.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        log.Debug("[{0}-{1}] Exiting after cancellation with {2}: currentSession={3}", Name, activeSession, ex.GetType().Name, _sessionCounter);
                        log.Info($"[{Name}] Load cancelled after {loadedRows} rows in {sw.Elapsed.TotalMilliseconds:N0} ms ({ex.Message})");
                        return;
                    }

                    log.ErrorException($"[{Name}] Load failed after {loadedRows} rows in {sw.Elapsed.TotalMilliseconds:N0} ms: {ex.Message}", ex);
                    UpdateLoadFailed(activeSession, loadedRows, ex);
                }
                finally
                {
                    // The overlay is hidden on every exit, but only while this session is still
                    // current.
                    HideGridLoadingIndicator(activeSession);
                }
            });
        }

        /// <summary>
        /// Keeps row numbers continuous across server pages: page index 2 with 500 rows per page
        /// sets the offset to 1000, so the first row shows 1001. Non-paged reports start at 0.
        /// </summary>
        private void ApplyRowNumberOffset(FlatGrid grid)
        {
            if (Report?.RemotePaging == true)
            {
                grid.RowNumberOffset = _remotePageIndex * Page.PageSize;
            }
            else
            {
                grid.RowNumberOffset = 0;
            }
        }

        /// <summary>
        /// Final bind on the UI thread. If the loader never handed its table to the grid, that
        /// table is bound as it is. Otherwise a combined table is built and bound with redraw off,
        /// and the user's sort column and direction, scroll position and current cell are restored.
        /// </summary>
        private void FinishStreamGrid(FlatGrid grid, ReportDef report, BangKeStreamLoader loader, int activeSession, CancellationToken cancellationToken)
        {
            if (loader.MainTable == null || IsDisposed || !IsHandleCreated) return;

            Invoke(new Action(() =>
            {
                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested) return;
                ApplyRowNumberOffset(grid);
                if (!loader.HasHandedOff)
                {
                    FlatReportProcessor.BindData(report, this, grid, loader.MainTable);
                    SyncFlatGrid();
                    return;
                }

                var sortedColumn = grid.SortedColumn?.Name;
                var sortOrder = grid.SortOrder;
                var firstRow = grid.FirstDisplayedScrollingRowIndex;
                var currentCell = grid.CurrentCellAddress;
                var combined = loader.BuildCombinedTable();
                if (combined == null) return;
                grid.Redraw = false;
                try
                {
                    FlatReportProcessor.BindData(report, this, grid, combined);
                    if (!string.IsNullOrEmpty(sortedColumn) && sortOrder != SortOrder.None && grid.Columns.Contains(sortedColumn)
                        && (grid.SortedColumn?.Name != sortedColumn || grid.SortOrder != sortOrder))
                    {
                        grid.Sort(grid.Columns[sortedColumn], sortOrder == SortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
                    }
                    RestoreGridPosition(grid, firstRow, currentCell);
                }
                finally
                {
                    grid.Redraw = true;
                }
            }));
        }

        /// <summary>
        /// Restores scroll and selection within the new bounds: the first row is clamped to the
        /// last row, and the current cell is restored only if it is in range on a visible column.
        /// Grid errors while doing so are logged at debug level and ignored.
        /// </summary>
        private static void RestoreGridPosition(FlatGrid grid, int firstRow, Point currentCell)
        {
            try
            {
                var rowCount = grid.RowCount;
                if (firstRow >= 0 && rowCount > 0)
                {
                    grid.FirstDisplayedScrollingRowIndex = Math.Min(firstRow, rowCount - 1);
                }

                if (currentCell.Y >= 0 && currentCell.Y < rowCount && currentCell.X >= 0 && currentCell.X < grid.Columns.Count && grid.Columns[currentCell.X].Visible)
                {
                    grid.CurrentCell = grid[currentCell.X, currentCell.Y];
                }
            }
            catch (InvalidOperationException ex)
            {
                log.Debug("[{0}] Grid position not restored: {1}", grid.Name, ex.Message);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                log.Debug("[{0}] Grid position not restored: {1}", grid.Name, ex.Message);
            }
        }

        /// <summary>Gọn log: chỉ liệt kê tham số có giá trị, bỏ qua tham số null hoặc rỗng.</summary>
        private void LogStreamParameters(int activeSession, List<object> parameters)
        {
            // The list holds groups of three with the name first and the value third. Only named
            // values that are not null, DBNull or blank are logged, and a short last group is
            // skipped.
            if (parameters == null) return;
            var parts = new List<string>();
            for (var i = 0; i + 2 < parameters.Count; i += 3)
            {
                var value = parameters[i + 2];
                if (value == null || value is DBNull) continue;
                var text = value.ToString();
                if (string.IsNullOrWhiteSpace(text)) continue;
                parts.Add(string.Format("{0}={1}", parameters[i], text));
            }
            log.Info("[{0}-{1}] Start stream: {2}", Name, activeSession, string.Join("; ", parts));
        }

        /// <summary>
        /// Cancels a load without blocking the UI. Cancel runs on a thread-pool task, because token
        /// callbacks may run synchronously inside Cancel. A missing or already cancelled source is
        /// skipped, and a source that was already disposed is only logged.
        /// </summary>
        private void CancelLoad(CancellationTokenSource cancellation)
        {
            var cancelledSession = _sessionCounter;
            if (cancellation == null || cancellation.IsCancellationRequested)
            {
                log.Debug("[{0}-{1}] Cancellation skipped noSource={2}, alreadyRequested={3}", Name, cancelledSession, cancellation == null, cancellation != null && cancellation.IsCancellationRequested);
                return;
            }

            // Hủy trên luồng nền để không chặn giao diện.
            log.Debug("[{0}-{1}] Queuing cancellation taskStatus={2}", Name, cancelledSession, _activeLoadTask.Status);
            Task.Run(() =>
            {
                var watch = Stopwatch.StartNew();
                try
                {
                    cancellation.Cancel();
                    log.Debug("[{0}-{1}] Cancellation finished after {2:N0} ms", Name, cancelledSession, watch.Elapsed.TotalMilliseconds);
                }
                catch (ObjectDisposedException)
                {
                    log.Debug("[{0}-{1}] Cancellation source already disposed", Name, cancelledSession);
                }
            });
        }

        /// <summary>
        /// Ends a load on the UI thread when the session is still current: it clears loading state,
        /// re-enables F6, F8 and F9, may switch to local mode, sets up output-count columns and
        /// footer, and refreshes the preview. The status shows either a page range or a row count.
        /// </summary>
        private void UpdateLoadCompleted(int activeSession, FlatGrid grid, bool resultTruncated = false, bool hasMoreData = false)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            MethodInvoker update = () =>
            {
                if (activeSession != _sessionCounter)
                {
                    return;
                }

                Page.IsLoading = false;
                SetGridLoadingIndicator(false);
                Page.HasMoreData = hasMoreData;
                UpdateRemotePager();
                btnF6.Enabled = true;
                if (btnF8 != null) btnF8.Enabled = true;
                if (btnF9 != null) btnF9.Enabled = true;
                var loadedTable = grid.Table ?? grid.DataSource as DataTable;
                var loadedRowsValue = loadedTable != null ? loadedTable.Rows.Count : 0;
                UpdateLocalDataOperations(grid, loadedRowsValue);
                ConfigureOutputCountColumns();
                SyncFlatGrid();
                if (_isPreviewEnabled && IsMasterReportStore() && splitBangKe != null && !splitBangKe.Panel2Collapsed)
                {
                    TriggerPreviewCurrentRow();
                }
                log.Info($"[{Name}] Load completed with {loadedRowsValue} rows");
                if (activeSession == _sessionCounter)
                {
                    lblInfo.Visible = false;
                    if (Report?.RemotePaging == true)
                    {
                        // For page index 1, 1000 per page, 742 rows and a total of 1742, the
                        // status reads "1001-1742 / 1742 dòng", followed by the sort column header
                        // and DESC or ASC. Without a known total it shows only the row count.
                        var start = _remotePageIndex * Page.PageSize + 1;
                        var end = loadedRowsValue > 0 ? start + loadedRowsValue - 1 : 0;
                        if (Page.Total > 0)
                        {
                            end = Math.Min(end, Page.Total);
                        }

                        var details = Page.Total > 0 ? $"{start:N0}-{end:N0} / {Page.Total:N0} dòng" : $"{loadedRowsValue:N0} dòng";
                        var sortSuffix = _useLocalDataOperations || string.IsNullOrEmpty(_remoteSortColumn)
                            ? string.Empty
                            : " • " + (grid.Columns.Contains(_remoteSortColumn) && !string.IsNullOrEmpty(grid.Columns[_remoteSortColumn].HeaderText)
                                ? grid.Columns[_remoteSortColumn].HeaderText
                                : _remoteSortColumn)
                                + (_remoteSortDescending ? " DESC" : " ASC");
                        toolStripLabel1.Text = details + sortSuffix;
                        if (_remoteTotalPending) toolStripLabel1.Text += " • đang tính tổng";
                        toolStripLabel1.ToolTipText = BuildServerSummaryText();
                        if (!_useLocalDataOperations)
                        {
                            ApplyServerSummaryFooter(grid);
                            SyncFlatGrid();
                            UpdateGridSortGlyph(_remoteSortColumn, _remoteSortDescending);
                        }
                    }
                    else
                    {
                        toolStripLabel1.ToolTipText = string.Empty;
                        // A truncated load shows loaded and total rows with the limit when the
                        // total is larger, otherwise only the limit.
                        toolStripLabel1.Text = resultTruncated
                            ? (_loadTotalRows > loadedRowsValue
                                ? string.Format("Đã tải {0:N0} / {1:N0} dòng (giới hạn {2:N0}). Thu hẹp điều kiện lọc hoặc xuất Excel để lấy đủ.", loadedRowsValue, _loadTotalRows, _loadRowLimit)
                                : string.Format("Đã tải {0:N0} dòng (giới hạn {1:N0}).", loadedRowsValue, _loadRowLimit))
                            : string.Format("Đã tải {0:N0} dòng", loadedRowsValue);
                    }
                }
            };
            if (InvokeRequired)
            {
                Invoke(update);
            }
            else
            {
                update();
            }
        }

        /// <summary>Cập nhật footer/tooltip sau khi các đếm tổng (Count + Sum) hoàn tất — không ảnh hưởng dòng đầu đã render xong khi mở form.</summary>
        private void PostLoadMetadata(int activeSession, CancellationToken token, Action update)
        {
            // Applies metadata that arrives after the rows. It posts to the UI thread and drops
            // the update for a closed form, a cancelled token or a session that has moved on, then
            // refreshes the pager.
            if (IsDisposed || Disposing || !IsHandleCreated || token.IsCancellationRequested)
            {
                return;
            }
            try
            {
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || Disposing || activeSession != _sessionCounter || token.IsCancellationRequested)
                    {
                        return;
                    }
                    update();
                    UpdateRemotePager();
                }));
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Stores the summary, whether or not it has rows. A TotalRows value sets the page total,
        /// ends the wait and, when no load is running, rewrites the status range. A summary without
        /// a total still ends the wait. Since the total may show that every row is already on the
        /// grid, local mode is checked again before the footer and tooltip are refreshed.
        /// </summary>
        private void ApplyServerSummaryResult(FlatGrid grid, DataTable summary)
        {
            _serverSummaryLoaded = summary != null;
            _serverSummary = summary;

            if (summary != null && summary.Rows.Count > 0 && summary.Columns.Contains("TotalRows") && summary.Rows[0]["TotalRows"] != DBNull.Value)
            {
                var total = Convert.ToInt32(summary.Rows[0]["TotalRows"]);
                Page.Total = total;
                _remoteTotalPending = false;
                if (!Page.IsLoading)
                {
                    var loaded = grid.Table == null ? 0 : grid.Table.Rows.Count;
                    var start = loaded == 0 ? 0 : _remotePageIndex * Page.PageSize + 1;
                    var sortSuffix = _useLocalDataOperations || string.IsNullOrEmpty(_remoteSortColumn)
                        ? string.Empty
                        : " • " + (grid.Columns.Contains(_remoteSortColumn) && !string.IsNullOrEmpty(grid.Columns[_remoteSortColumn].HeaderText)
                            ? grid.Columns[_remoteSortColumn].HeaderText
                            : _remoteSortColumn)
                            + (_remoteSortDescending ? " DESC" : " ASC");
                    toolStripLabel1.Text = $"{start:N0}-{(loaded == 0 ? 0 : start + loaded - 1):N0} / {total:N0} dòng" + sortSuffix;
                }
            }
            else if (_remoteTotalPending)
            {
                // Không có tổng số dòng: thôi chờ.
                _remoteTotalPending = false;
            }

            if (!Page.IsLoading)
            {
                var loadedRows = grid.Table == null ? 0 : grid.Table.Rows.Count;
                UpdateLocalDataOperations(grid, loadedRows);
            }
            if (!_useLocalDataOperations)
            {
                ApplyServerSummaryFooter(grid);
                SyncFlatGrid();
            }
            toolStripLabel1.ToolTipText = _useLocalDataOperations
                ? string.Empty
                : summary == null
                    ? "Không tải được."
                    : BuildServerSummaryText();
        }

        /// <summary>
        /// Returns to server mode before each filter: remote search is wired again for paged
        /// reports, the local sort is cleared and the grid's filters are applied again.
        /// </summary>
        private void ResetLocalDataOperations()
        {
            _useLocalDataOperations = false;
            if (Report?.RemotePaging == true)
            {
                txtTimKiem.OnRemoteSearch = SearchRemoteData;
            }

            var view = g.DataSource as DataTable;
            if (view != null)
            {
                view.DefaultView.Sort = string.Empty;
                g.ReapplyFilters(true);
            }
        }

        /// <summary>
        /// Switches a remote-paged list to local mode once the first page, loaded without search,
        /// holds everything. With a known total of 742 and 742 rows loaded it switches. With no
        /// total, 300 rows at a page size of 1000 also switch, while exactly 1000 rows stay in
        /// server mode because more may exist.
        /// </summary>
        private void UpdateLocalDataOperations(FlatGrid grid, int loadedRows)
        {
            if (_useLocalDataOperations || Report?.RemotePaging != true || Page.IsLoading || _remotePageIndex != 0 || !string.IsNullOrWhiteSpace(Page.Search) || grid == null)
            {
                return;
            }

            var loadedAllRows = Page.Total > 0
                ? loadedRows >= Page.Total
                : loadedRows < Math.Max(1, Page.PageSize);
            if (!loadedAllRows)
            {
                return;
            }

            // In local mode the search box filters locally, row numbers restart at 1, server
            // totals are dropped and subtotals come from the grid. A missing total is set to the
            // loaded count.
            _useLocalDataOperations = true;
            txtTimKiem.OnRemoteSearch = null;
            grid.RowNumberOffset = 0;
            _serverSummary = null;
            _serverSummaryLoaded = false;
            var redraw = grid.Redraw;
            if (redraw)
            {
                grid.Redraw = false;
            }

            try
            {
                // Local filtering/sorting must stay available after the whole dataset is loaded.
                grid.ClearServerSummaryFooter();
                grid.LoadSubTotals();
            }
            finally
            {
                if (redraw)
                {
                    grid.Redraw = true;
                }
            }

            if (Page.Total <= 0)
            {
                Page.Total = loadedRows;
            }

            _remoteTotalPending = false;
            UpdateRemotePager();
            grid.Invalidate();
        }

        /// <summary>
        /// Tooltip with server totals for each subtotal column present in the summary, formatted as
        /// whole numbers. It is empty when there is nothing to show.
        /// </summary>
        private string BuildServerSummaryText()
        {
            if (_serverSummary == null || _serverSummary.Rows.Count == 0 || Report == null)
            {
                return string.Empty;
            }

            var row = _serverSummary.Rows[0];
            var parts = new List<string>();
            foreach (var name in GetServerSummaryColumnNames(g))
            {
                if (_serverSummary.Columns.Contains(name) && row[name] != DBNull.Value)
                {
                    parts.Add(string.Format("{0}: {1:N0}", name, row[name]));
                }
            }

            return parts.Count == 0 ? string.Empty : "Toàn bộ dữ liệu: " + string.Join(" • ", parts);
        }

        private void ApplyServerSummaryFooter(FlatGrid grid)
        {
            if (_useLocalDataOperations || _serverSummary == null || Report == null || grid == null || grid.IsDisposed)
            {
                return;
            }

            // Applied now and once more after messages already queued for the grid, so that a
            // footer recomputed by the latest bind does not cover the server totals. The second
            // pass checks again that the form is still paged and in server mode.
            grid.ApplyServerSummaryFooter(_serverSummary, GetServerSummaryColumnNames(grid));

            if (grid.IsHandleCreated)
            {
                grid.BeginInvoke(new Action(() =>
                {
                    if (!grid.IsDisposed && (Report?.RemotePaging == true) && !_useLocalDataOperations)
                    {
                        grid.ApplyServerSummaryFooter(_serverSummary, GetServerSummaryColumnNames(grid));
                    }
                }));
            }
        }

        /// <summary>
        /// Names of the grid's subtotal columns, without blanks and without duplicates that differ
        /// only in case.
        /// </summary>
        private static IEnumerable<string> GetServerSummaryColumnNames(FlatGrid grid)
        {
            if (grid == null)
            {
                return Enumerable.Empty<string>();
            }

            return grid.GetSubTotalColNames()
                .Where(columnName => !string.IsNullOrWhiteSpace(columnName))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Ends a failed load on the UI thread for the current session: loading state is cleared,
        /// buttons return, and the status shows the rows loaded so far and the error message.
        /// </summary>
        private void UpdateLoadFailed(int activeSession, int loadedRows, Exception exception)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }

            MethodInvoker update = () =>
            {
                if (activeSession != _sessionCounter)
                {
                    return;
                }

                Page.IsLoading = false;
                SetGridLoadingIndicator(false);
                UpdateRemotePager();
                Page.HasMoreData = false;
                btnF6.Enabled = true;
                if (btnF8 != null) btnF8.Enabled = true;
                if (btnF9 != null) btnF9.Enabled = true;
                toolStripLabel1.Text = $"tải thất bại sau {loadedRows} dữ liệu: {exception.Message}";
            };
            if (InvokeRequired)
            {
                Invoke(update);
            }
            else
            {
                update();
            }
        }
        #endregion

        #region "Chi tiết"
        /// <summary>
        /// Form bảng kê dùng control xem trước tùy biến thay cho preview mặc định.
        /// </summary>
        protected bool HasCustomPreview => _customPreview != null;

        /// <summary>
        /// Lets a subclass replace the built-in preview. A control fills the panel and hides the
        /// default preview; null brings the default back. Availability is then worked out again.
        /// </summary>
        protected void UseCustomPreview(Control content)
        {
            _customPreview = content;
            if (previewBangKe != null)
            {
                previewBangKe.Visible = content == null;
            }
            if (content != null)
            {
                content.Dock = DockStyle.Fill;
                content.BringToFront();
            }
            UpdatePreviewAvailability();
        }

        /// <summary>
        /// Hook cho form tùy biến khi bật/tắt preview.
        /// </summary>
        protected virtual void OnCustomPreviewToggled(bool visible)
        {
        }

        /// <summary>
        /// Người dùng đang bật preview chi tiết chứng từ trong bảng kê.
        /// </summary>
        protected bool IsPreviewVisible => splitBangKe != null && !splitBangKe.Panel2Collapsed && _isPreviewEnabled;

        /// <summary>
        /// Bảng kê chứng từ (VD: sp_GetList_Master) — hỗ trợ preview hiển thị chi tiết.
        /// </summary>
        public bool IsMasterReportStore()
        {
            var storeName = Report?.StoreName;
            if (string.IsNullOrWhiteSpace(storeName))
            {
                return false;
            }

            // A store counts as a master list when its name contains GetList_Master, ignoring
            // case.
            return storeName.IndexOf("sp_GetList_Master", StringComparison.OrdinalIgnoreCase) >= 0
                || storeName.IndexOf("GetList_Master", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Preview needs a custom control, or a master store with PreviewLoaiCT. When it is not
        /// available the panel collapses and the toggle turns off; otherwise the panel follows the
        /// saved user setting.
        /// </summary>
        private void UpdatePreviewAvailability()
        {
            var canPreview = HasCustomPreview
                || (IsMasterReportStore() && !String.IsNullOrWhiteSpace(Report?.PreviewLoaiCT));
            if (pnlTogglePreview != null)
            {
                pnlTogglePreview.Visible = canPreview;
                if (canPreview)
                {
                    pnlTogglePreview.BringToFront();
                }
            }

            if (!canPreview)
            {
                if (splitBangKe != null)
                {
                    splitBangKe.Panel2Collapsed = true;
                }
                _isPreviewEnabled = false;
                if (togPreview != null)
                {
                    togPreview.Checked = false;
                }
            }
            else
            {
                _isPreviewEnabled = UserSetting.Instance.BangKeXemTruoc;
                if (splitBangKe != null)
                {
                    splitBangKe.Panel2Collapsed = !_isPreviewEnabled;
                }

                if (togPreview != null && togPreview.Checked != _isPreviewEnabled)
                {
                    togPreview.Checked = _isPreviewEnabled;
                }
                UpdateTogglePreviewUI(_isPreviewEnabled);
            }
        }

        /// <summary>
        /// Wires the preview once both the panel and the split exist: the debounce timer, toggle
        /// and label clicks, grid row changes, the panel's open and print requests, and cleanup on
        /// close.
        /// </summary>
        private void InitBangKePreview()
        {
            if (previewBangKe == null || splitBangKe == null)
            {
                return;
            }

            UpdatePreviewAvailability();

            _previewDebounceTimer = new System.Windows.Forms.Timer { Interval = 120 };
            _previewDebounceTimer.Tick += PreviewDebounceTimer_Tick;

            if (togPreview != null)
            {
                togPreview.OnBackColor = PreviewThemeColor;
                togPreview.CheckedChanged += (s, e) =>
                {
                    // The guard skips changes that already match the state, such as TogglePreview
                    // setting Checked itself.
                    if (togPreview.Checked != _isPreviewEnabled)
                    {
                        TogglePreview(togPreview.Checked);
                    }
                };
            }

            if (lblTogglePreview != null)
            {
                lblTogglePreview.Click += (s, e) =>
                {
                    if (togPreview != null)
                    {
                        togPreview.Checked = !togPreview.Checked;
                    }
                };
            }

            // The last row is kept in the closure, so cell moves within the same row do not reload
            // details.
            var previewLastRow = -1;
            g.CurrentCellChanged += (s, e) =>
            {
                var r = g.CurrentCell?.RowIndex ?? -1;
                if (r == previewLastRow) return;
                previewLastRow = r;
                if (!(IsMasterReportStore() && !splitBangKe.Panel2Collapsed)) return;
                if (Page.IsLoading) return;
                TriggerPreviewCurrentRow();
            };

            // Previews again after each rebind, unless a load is still running.
            g.DataBindingComplete += (s, e) =>
            {
                if (IsMasterReportStore() && !splitBangKe.Panel2Collapsed && !Page.IsLoading)
                {
                    TriggerPreviewCurrentRow();
                }
            };

            previewBangKe.OpenVoucherRequested += (id1, loaiCT) =>
            {
                if (btnF2.Visible && btnF2.Enabled)
                {
                    btnF2_Click(btnF2, EventArgs.Empty);
                }
            };

            // The print request is registered before opening the voucher with F2. If opening
            // throws, the request is withdrawn and the error rethrown.
            previewBangKe.PrintVoucherRequested += (id1, loaiCT) =>
            {
                if (!string.IsNullOrEmpty(id1) && btnF2.Visible && btnF2.Enabled)
                {
                    VoucherPrintRequests.Request(id1);
                    try
                    {
                        btnF2_Click(btnF2, EventArgs.Empty);
                    }
                    catch
                    {
                        VoucherPrintRequests.Cancel(id1);
                        throw;
                    }
                }
                else
                {
                    log.Info("[{0}] Bỏ qua In từ preview: chưa có chứng từ hoặc btnF2 đang ẩn/khóa", Name);
                }
            };

            previewBangKe.CloseRequested += () => TogglePreview(false);

            UpdateTogglePreviewUI(_isPreviewEnabled);

            // Stops the preview work and disposes its timer and fonts when the form closes.
            FormClosed += (s, e) =>
            {
                CancelPreviewLoad();
                _previewDebounceTimer?.Dispose();
                _previewLabelFontRegular.Dispose();
                _previewLabelFontBold.Dispose();
            };
        }

        /// <param name="show">Null = đảo trạng thái hiện tại.</param>
        public void TogglePreview(bool? show = null)
        {
            // Turns the preview on, off, or the other way when show is null. A list that cannot
            // preview forces it off; a master list without PreviewLoaiCT stays collapsed. The
            // choice is saved as a user setting, and the custom control is notified, or details
            // are loaded or cancelled.
            if (splitBangKe == null)
            {
                return;
            }

            if (!HasCustomPreview && !IsMasterReportStore())
            {
                splitBangKe.Panel2Collapsed = true;
                _isPreviewEnabled = false;
                if (pnlTogglePreview != null)
                {
                    pnlTogglePreview.Visible = false;
                }
                if (togPreview != null)
                {
                    togPreview.Checked = false;
                }
                return;
            }
            if (!HasCustomPreview && String.IsNullOrWhiteSpace(Report?.PreviewLoaiCT))
            {
                splitBangKe.Panel2Collapsed = true;
                _isPreviewEnabled = false;
                return;
            }

            // With no argument the new state is the opposite of the toggle, or of the panel when
            // there is no toggle.
            var enabled = show ?? (togPreview != null ? !togPreview.Checked : splitBangKe.Panel2Collapsed);
            splitBangKe.Panel2Collapsed = !enabled;
            _isPreviewEnabled = enabled;
            SavePreviewSetting(enabled);

            if (togPreview != null && togPreview.Checked != enabled)
            {
                togPreview.Checked = enabled;
            }

            UpdateTogglePreviewUI(enabled);

            if (HasCustomPreview)
            {
                OnCustomPreviewToggled(enabled);
            }
            else if (enabled)
            {
                TriggerPreviewCurrentRow();
            }
            else
            {
                CancelPreviewLoad();
            }
        }

        /// <summary>
        /// Writes the user setting only when it changes, to avoid a needless save.
        /// </summary>
        private static void SavePreviewSetting(bool enabled)
        {
            if (UserSetting.Instance.BangKeXemTruoc == enabled)
            {
                return;
            }

            UserSetting.Instance.BangKeXemTruoc = enabled;
            UserSetting.SaveConfig();
        }

        /// <summary>
        /// Uses the global theme colour when it is set and not transparent, otherwise the home
        /// theme colour.
        /// </summary>
        private Color PreviewThemeColor =>
            FlatGlobalLayout.PrimaryColor != Color.Empty && FlatGlobalLayout.PrimaryColor.A > 0
                ? FlatGlobalLayout.PrimaryColor
                : HomeTheme.PrimaryColor;

        /// <summary>
        /// Cập nhật màu và font của nút bật preview theo theme hiện tại.
        /// </summary>
        public void UpdatePreviewTheme()
        {
            UpdateTogglePreviewUI(_isPreviewEnabled);
        }

        /// <summary>
        /// Accent colour and bold label when the preview is on; slate grey and regular weight when
        /// it is off.
        /// </summary>
        private void UpdateTogglePreviewUI(bool visible)
        {
            var accent = PreviewThemeColor;
            if (togPreview != null)
            {
                togPreview.OnBackColor = accent;
            }

            if (lblTogglePreview == null)
            {
                return;
            }

            if (visible)
            {
                lblTogglePreview.ForeColor = accent;
                lblTogglePreview.Font = _previewLabelFontBold;
            }
            else
            {
                lblTogglePreview.ForeColor = Color.FromArgb(71, 85, 105);
                lblTogglePreview.Font = _previewLabelFontRegular;
            }
        }

        /// <summary>
        /// Voucher type for preview: the report's LoaiCT, else PreviewLoaiCT, else empty.
        /// </summary>
        private string PreviewDefaultLoaiCT => !string.IsNullOrWhiteSpace(Report?.LoaiCT)
            ? Report.LoaiCT
            : (Report?.PreviewLoaiCT ?? string.Empty);

        private DataRow GetCurrentGridRow()
        {
            if (g == null || g.CurrentCell == null)
            {
                return null;
            }

            return g.GetDataRow(g.CurrentCell.RowIndex);
        }

        /// <summary>
        /// Cancels pending details, shows the master fields of the current row at once, and
        /// restarts the debounce timer. Details load only after the 120 ms timer ticks without
        /// another move. A row that is missing, detached or deleted clears the panel.
        /// </summary>
        private void TriggerPreviewCurrentRow()
        {
            CancelPreviewLoad();

            if (!IsMasterReportStore() || previewBangKe == null)
            {
                previewBangKe?.ClearView();
                return;
            }

            var currentRow = GetCurrentGridRow();
            if (!IsLivePreviewRow(currentRow))
            {
                _previewPendingRow = null;
                previewBangKe?.ClearView();
                return;
            }
            _previewPendingRow = currentRow;
            previewBangKe.BindMaster(currentRow, PreviewDefaultLoaiCT);

            _previewDebounceTimer.Stop();
            _previewDebounceTimer.Start();
        }

        /// <summary>
        /// A row is usable while it still belongs to a table and is neither detached nor deleted.
        /// </summary>
        private static bool IsLivePreviewRow(DataRow row)
        {
            return row != null
                && row.Table != null
                && row.RowState != DataRowState.Detached
                && row.RowState != DataRowState.Deleted;
        }

        private void CancelPreviewLoad()
        {
            _previewDebounceTimer?.Stop();
            var cancellation = _previewCancellation;
            _previewCancellation = null;
            if (cancellation != null && !cancellation.IsCancellationRequested)
            {
                cancellation.Cancel();
            }
        }

        private async void PreviewDebounceTimer_Tick(object sender, EventArgs e)
        {
            // One tick per debounce; the timer is stopped right away.
            _previewDebounceTimer.Stop();

            if (!IsMasterReportStore() || previewBangKe == null || splitBangKe.Panel2Collapsed)
            {
                return;
            }

            var row = _previewPendingRow;
            _previewPendingRow = null;
            if (!IsLivePreviewRow(row))
            {
                // Grid can rebind while a new filter is applying, invalidating the queued DataRow.
                row = GetCurrentGridRow();
            }
            if (!IsLivePreviewRow(row))
            {
                return;
            }

            string id1;
            string loaiCT;
            try
            {
                // ID1 comes from the row when the column exists, else from the grid. The voucher
                // type may be resolved per row. Read errors skip this preview.
                id1 = row.Table.Columns.Contains("ID1") ? row["ID1"]?.ToString() : (g.ID1 ?? string.Empty);
                loaiCT = PreviewProfiles.ResolveLoaiCT(row, PreviewDefaultLoaiCT);
            }
            catch (Exception ex)
            {
                log.Debug("[{0}] Bỏ qua preview: không đọc được dòng hiện tại ({1})", Name, ex.Message);
                return;
            }

            if (string.IsNullOrEmpty(id1))
            {
                return;
            }

            // Each detail load has its own token source, so the next row change can cancel it
            // through CancelPreviewLoad.
            var cancellation = new CancellationTokenSource();
            _previewCancellation = cancellation;
            var token = cancellation.Token;

            try
            {
                await previewBangKe.LoadDetailsAsync(loaiCT, id1, token);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                log.Warn("Tải chi tiết cho preview thất bại: {0}", ex.Message);
            }
            finally
            {
                // The field is cleared only if no newer load replaced it; the token source is
                // disposed either way.
                if (ReferenceEquals(_previewCancellation, cancellation))
                {
                    _previewCancellation = null;
                }
                cancellation.Dispose();
            }
        }

        #endregion

        #region "Output counts"
        private bool ShouldTrackOutputCounts()
        {
            // Output counting is on when print tracking or item-export tracking is enabled both
            // system-wide and for this adapter.
            return Adapter != null
                && ((ThamSoHeThong.IsTrackReportPrint && Adapter.IsTrackReportPrint)
                || (ThamSoHeThong.IsTrackReportExportItem && Adapter.IsTrackReportExportItem));
        }

        /// <summary>
        /// Prepares count columns after each load: the selection column and export badge for item
        /// exports, and a visible PrintCount column for print tracking.
        /// </summary>
        public void ConfigureOutputCountColumns()
        {
            if (g == null || !ShouldTrackOutputCounts())
            {
                return;
            }

            if (ThamSoHeThong.IsTrackReportExportItem && Adapter.IsTrackReportExportItem)
            {
                ConfigureExportSelectionColumn();
            }

            if (ThamSoHeThong.IsTrackReportPrint && Adapter.IsTrackReportPrint)
            {
                ConfigureCountColumn("PrintCount", ReportAudits.PrintCountCaption);
            }

            if (ThamSoHeThong.IsTrackReportExportItem && Adapter.IsTrackReportExportItem)
            {
                ConfigureCountColumn("ExportCount", ReportAudits.ExportCountCaption, false);
                ConfigureExportBadge();
            }
        }

        /// <summary>
        /// Adds the bool selection column to the table and to the grid at position 0 when missing.
        /// It makes only that column editable, clears read-only flags on data rows, and pins it
        /// first at 55 pixels wide without sorting.
        /// </summary>
        private void ConfigureExportSelectionColumn()
        {
            var table = g.Table;
            if (table == null)
            {
                return;
            }

            if (!table.Columns.Contains(ExportSelectionColumn))
            {
                var col = table.Columns.Add(ExportSelectionColumn, typeof(bool));
                col.DefaultValue = false;
            }

            if (!g.Columns.Contains(ExportSelectionColumn))
            {
                g.Columns.Insert(0, new DataGridViewCheckBoxColumn
                {
                    Name = ExportSelectionColumn,
                    DataPropertyName = ExportSelectionColumn,
                    HeaderText = ReportAudits.ExportSelectCaption
                });
            }

            g.ReadOnly = false;
            foreach (DataGridViewColumn column in g.Columns)
            {
                column.ReadOnly = column.Name != ExportSelectionColumn;
            }

            // Bỏ cờ chỉ đọc ở các dòng dữ liệu để ô chọn xuất có thể tick được.
            for (var i = 0; i < g.Rows.Count; i++)
            {
                // Rows without a read-only flag, the new-row placeholder and rows with no data row
                // are left as they are.
                if ((g.Rows.GetRowState(i) & DataGridViewElementStates.ReadOnly) == 0) continue;
                var row = g.Rows[i];
                if (row.IsNewRow || g.GetDataRow(i) == null) continue;
                row.ReadOnly = false;
            }

            var selectionColumn = g.Columns[ExportSelectionColumn];
            selectionColumn.Visible = true;
            selectionColumn.HeaderText = ReportAudits.ExportSelectCaption;
            selectionColumn.Width = 55;
            selectionColumn.Frozen = true;
            selectionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            selectionColumn.DisplayIndex = 0;
            selectionColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Gives back the ticked rows, or null when there is no selection column or nothing is
        /// ticked; the null lets the caller export normally. Pending edits are committed first so
        /// the last tick counts. Rows are copied into a clone without the selection column.
        /// </summary>
        private DataTable GetCheckedRowsForExport()
        {
            var table = g.Table;
            if (table == null || !table.Columns.Contains(ExportSelectionColumn))
            {
                return null;
            }

            g.FinishEditing(true);
            var result = table.Clone();
            foreach (var row in g.AllDataRows())
            {
                if (row.RowState == DataRowState.Deleted || !row.Table.Columns.Contains(ExportSelectionColumn))
                {
                    continue;
                }

                var value = row[ExportSelectionColumn];
                if (value != DBNull.Value && TalriRo.Fields.ToBool(value, false))
                {
                    result.ImportRow(row);
                }
            }

            if (result.Rows.Count == 0)
            {
                return null;
            }

            result.Columns.Remove(ExportSelectionColumn);
            return result;
        }

        /// <summary>
        /// Khi bảng kê theo dõi xuất mặt hàng và có cột MaHang, nhóm các dòng đã chọn theo MaHang để xuất mỗi mặt hàng một file.
        /// Trả null nếu không cần tách.
        /// </summary>
        private List<KeyValuePair<string, DataTable>> SplitCheckedRowsByMaHang(DataTable checkedRows)
        {
            // Splitting needs a MaHang column and item tracking on in both places; otherwise null
            // means one file.
            if (checkedRows == null
                || !checkedRows.Columns.Contains("MaHang")
                || !ThamSoHeThong.IsTrackReportExportItem
                || Adapter == null
                || !Adapter.IsTrackReportExportItem)
            {
                return null;
            }

            var result = new List<KeyValuePair<string, DataTable>>();
            // Codes are trimmed and DBNull becomes an empty key, so "A1 " and "A1" share a group.
            var groups = checkedRows.AsEnumerable()
                .GroupBy(row => row["MaHang"] == DBNull.Value ? string.Empty : row["MaHang"].ToString().Trim())
                .ToList();
            foreach (var group in groups)
            {
                var groupTable = checkedRows.Clone();
                foreach (var row in group)
                {
                    groupTable.ImportRow(row);
                }

                result.Add(new KeyValuePair<string, DataTable>(group.Key, groupTable));
            }

            return result;
        }

        /// <summary>
        /// Hides ExportCount in the grid and its column settings, and installs a badge in the
        /// MaHang cell for rows exported at least once. Runs at most once per form.
        /// </summary>
        private void ConfigureExportBadge()
        {
            if (_exportBadgeConfigured || g == null)
            {
                return;
            }
            _exportBadgeConfigured = true;

            // Cột số lần xuất chỉ dùng để đánh dấu dòng đã xuất, không hiển thị trên lưới.
            if (g.Columns.Contains("ExportCount"))
            {
                var col = g.Columns["ExportCount"];
                col.Visible = false;
                var cv = g.GetCol("ExportCount");
                if (cv != null)
                {
                    cv.Visible = false;
                    g.OnColumnChange(cv);
                }
            }

            var exportBadgeColor = Color.FromArgb(245, 158, 11);
            g.CustomBadgeEvaluator = (rowIndex, colName, cellVal) =>
            {
                if (!string.Equals(colName, "MaHang", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                var row = g.GetDataRow(rowIndex);
                if (row == null || !row.Table.Columns.Contains("ExportCount"))
                {
                    return null;
                }

                var value = row["ExportCount"];
                if (value == null || value == DBNull.Value ||
                    !int.TryParse(value.ToString(), out var cnt) || cnt < 1)
                {
                    return null;
                }

                return Tuple.Create(true, exportBadgeColor);
            };
        }

        /// <summary>
        /// The callback captures the user, employee and grid table at export start. It saves the
        /// item exports and then marks the exported rows on screen.
        /// </summary>
        private Action<string, DataTable> CreateItemExportCompleted()
        {
            if (!ThamSoHeThong.IsTrackReportExportItem || Adapter == null || !Adapter.IsTrackReportExportItem)
            {
                return null;
            }

            var user = CurrentUser.User;
            var employee = CurrentUser.EmpID;
            var gridTable = g.Table;
            return (fileName, table) =>
            {
                ReportAudits.SaveItemExports(table, user, employee);
                MarkRowsExportedOnUi(gridTable, table);
            };
        }

        /// <summary>
        /// Marks rows on the UI thread, and only if the grid still shows the same table; a reload
        /// in between makes the exported rows irrelevant.
        /// </summary>
        private void MarkRowsExportedOnUi(DataTable gridTable, DataTable exported)
        {
            if (IsDisposed || Disposing || !IsHandleCreated)
            {
                return;
            }

            try
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || g == null) return;
                    if (!ReferenceEquals(g.Table, gridTable)) return;
                    ReportAudits.MarkRowsExported(gridTable, exported, ExportSelectionColumn);
                    g.Invalidate();
                }));
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Styles an existing count column: a caption when the header is blank or equal to the
        /// name, whole-number format, read-only, and 90 pixels wide when the width is 0 or below,
        /// or above 150.
        /// </summary>
        private void ConfigureCountColumn(string colName, string caption, bool visible = true)
        {
            if (!g.Columns.Contains(colName))
            {
                return;
            }

            var column = g.Columns[colName];
            column.Visible = visible;
            if (string.IsNullOrWhiteSpace(column.HeaderText) || column.HeaderText == column.Name)
            {
                column.HeaderText = caption;
            }
            column.DefaultCellStyle.Format = "#,##0";
            column.ReadOnly = true;
            if (column.Width <= 0 || column.Width > 150)
            {
                column.Width = 90;
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Container for designer components such as the tooltip and context menus; Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.SplitContainer splitBangKe;
        public PrineVo.Controls.BangKePreviewControl previewBangKe;
        public System.Windows.Forms.Panel pnlTogglePreview;
        public System.Windows.Forms.Label lblTogglePreview;
        public MetroFramework.Controls.Toggle togPreview;
        public FlatGrid g;
        public PrineVo.Controls.Grid.FlatGridFooter gFooter;
        public System.Windows.Forms.ToolStrip tlsBottom;
        public System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.ToolStripLabel tlslbl4;
        public System.Windows.Forms.ToolStripSeparator line1;
        public System.Windows.Forms.ToolStripLabel tlslbl1;
        public System.Windows.Forms.ToolStripSeparator line2;
        public System.Windows.Forms.ToolStripLabel tlslbl2;
        public System.Windows.Forms.ToolStripTextBox tlstxt1;
        public System.Windows.Forms.ToolStripLabel tlslbl3;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected FontAwesome.Sharp.IconToolStripButton btnXuatDataGrid;
        private FontAwesome.Sharp.IconToolStripButton btnShowExportProgress;
        public SydaraPanel pnlFilter;
        public SydaraSearch txtTimKiem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Status label at the bottom. Loads write progress, row counts, page ranges and errors
        /// here, and its tooltip holds the server totals.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        public FontAwesome.Sharp.IconMenuItem tlsMoreDrillDown;
        public System.Windows.Forms.ContextMenuStrip ctmMenuMore;
        private FontAwesome.Sharp.IconToolStripButton btnEditExcel;
        /// <summary>
        /// Orange notice shown when data changed elsewhere and a new filter is needed.
        /// </summary>
        private System.Windows.Forms.Label lblInfo;
        protected FontAwesome.Sharp.IconButton btnShowFilter;
        private FontAwesome.Sharp.SecondaryButton btnESC;
        private FontAwesome.Sharp.SecondaryButton btnMoRong;
        /// <summary>
        /// Filter button. Loads disable it and switch its icon, and ReloadData ignores F6 clicks
        /// while it is disabled.
        /// </summary>
        private FontAwesome.Sharp.NormalButton btnF6;
        private FontAwesome.Sharp.NormalButton btnF8;
        private FontAwesome.Sharp.NormalButton btnF9;
        private FontAwesome.Sharp.NormalButton btnF3;
        private FontAwesome.Sharp.NormalButton btnF2;
        private FontAwesome.Sharp.NormalButton btnF5;
        private FontAwesome.Sharp.NormalButton btnCoppy;
        protected System.Windows.Forms.FlowLayoutPanel pnTop;
        private FontAwesome.Sharp.NormalButton btnF7;
        private System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.FlowLayoutPanel flpDateRangeFilter;
        private FlatSettingMenuStrip ctmFrmTemplate;
        private SydaraDateRangePickerEditor dtpNgay;
        private System.Windows.Forms.FlowLayoutPanel flpReportActions;
        private System.Windows.Forms.Label picLoading;

        /// <summary>
        /// Creates and lays out the designer controls. Notable wiring: F6 runs btnF6_BaseClick, the
        /// filter button opens the filter panel, KeyPreview sends keys to the form handler first,
        /// and the grid sits in the split's left panel with the footer docked below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraBangKe));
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
            this.btnShowExportProgress = new FontAwesome.Sharp.IconToolStripButton();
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
            this.flpReportActions = new System.Windows.Forms.FlowLayoutPanel();
            this.splitBangKe = new System.Windows.Forms.SplitContainer();
            this.previewBangKe = new PrineVo.Controls.BangKePreviewControl();
            this.pnlTogglePreview = new System.Windows.Forms.Panel();
            this.lblTogglePreview = new System.Windows.Forms.Label();
            this.togPreview = new MetroFramework.Controls.Toggle();
            this.g = new FlatGrid();
            this.gFooter = new PrineVo.Controls.Grid.FlatGridFooter();
            this.pnlFilter = new SydaraPanel();
            this.ctmFrmTemplate = new FlatSettingMenuStrip(this.components);
            this.picLoading = new System.Windows.Forms.Label();
            this.pnTop.SuspendLayout();
            this.tlsBottom.SuspendLayout();
            this.ctmMenuMore.SuspendLayout();
            this.pnlTogglePreview.SuspendLayout();
            this.flpDateRangeFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitBangKe)).BeginInit();
            this.splitBangKe.Panel1.SuspendLayout();
            this.splitBangKe.Panel2.SuspendLayout();
            this.splitBangKe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnTop
            // 
            this.pnTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.btnF5.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.btnF2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.btnF3.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.btnCoppy.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.btnF7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF7.BackColor = System.Drawing.Color.White;
            this.btnF7.BorderRadius = 5;
            this.btnF7.BorderSize = 1;
            this.btnF7.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF7.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.tlsBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tlsBottom.AutoSize = false;
            this.tlsBottom.BackColor = System.Drawing.Color.Transparent;
            this.tlsBottom.Dock = System.Windows.Forms.DockStyle.None;
            this.tlsBottom.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tlsBottom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlsBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tlsBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnXuatDataGrid,
            this.btnShowExportProgress,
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
            // btnShowExportProgress
            // 
            this.btnShowExportProgress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnShowExportProgress.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.btnShowExportProgress.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnShowExportProgress.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnShowExportProgress.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnShowExportProgress.IconSize = 32;
            this.btnShowExportProgress.Name = "btnShowExportProgress";
            this.btnShowExportProgress.Size = new System.Drawing.Size(125, 22);
            this.btnShowExportProgress.Text = "Tiến trình xuất";
            this.btnShowExportProgress.ToolTipText = "Hiển thị tiến trình xuất Excel";
            this.btnShowExportProgress.Click += new System.EventHandler(this.btnShowExportProgress_Click);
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
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.ctmMenuMore.Font = new System.Drawing.Font("Segoe UI", 9.75F);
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
            this.tlsMoreDrillDown.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tlsMoreDrillDown.Size = new System.Drawing.Size(114, 28);
            this.tlsMoreDrillDown.Tag = "n";
            this.tlsMoreDrillDown.Text = "Xem";
            this.tlsMoreDrillDown.Click += new System.EventHandler(this.tlsMoreDrillDown_Click);
            // 
            // flpDateRangeFilter
            // 
            this.flpDateRangeFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.flpDateRangeFilter.Controls.Add(this.btnShowFilter);
            this.flpDateRangeFilter.Controls.Add(this.txtTimKiem);
            this.flpDateRangeFilter.Controls.Add(this.dtpNgay);
            this.flpDateRangeFilter.Controls.Add(this.btnF6);
            this.flpDateRangeFilter.Controls.Add(this.flpReportActions);
            this.flpDateRangeFilter.Controls.Add(this.lblInfo);
            this.flpDateRangeFilter.Location = new System.Drawing.Point(2, 48);
            this.flpDateRangeFilter.Name = "flpDateRangeFilter";
            this.flpDateRangeFilter.Padding = new System.Windows.Forms.Padding(0, 0, 135, 0);
            this.flpDateRangeFilter.Size = new System.Drawing.Size(1211, 35);
            this.flpDateRangeFilter.TabIndex = 100000;
            // 
            // btnShowFilter
            // 
            this.btnShowFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShowFilter.ForeColor = System.Drawing.Color.Gray;
            this.btnShowFilter.IconChar = FontAwesome.Sharp.IconChar.Filter;
            this.btnShowFilter.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnShowFilter.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnShowFilter.IconSize = 14;
            this.btnShowFilter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnShowFilter.Location = new System.Drawing.Point(3, 3);
            this.btnShowFilter.Name = "btnShowFilter";
            this.btnShowFilter.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnShowFilter.Size = new System.Drawing.Size(115, 29);
            this.btnShowFilter.TabIndex = 1527;
            this.btnShowFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnShowFilter.UseVisualStyleBackColor = true;
            this.btnShowFilter.Click += new System.EventHandler(this.metroLink1_Click);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            ((System.Windows.Forms.Control)this.txtTimKiem.CustomButton).Location = new System.Drawing.Point(225, 1);
            ((System.Windows.Forms.Control)this.txtTimKiem.CustomButton).Name = "";
            ((System.Windows.Forms.Control)this.txtTimKiem.CustomButton).Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            ((System.Windows.Forms.Control)this.txtTimKiem.CustomButton).TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            ((System.Windows.Forms.Control)this.txtTimKiem).Location = new System.Drawing.Point(124, 3);
            ((System.Windows.Forms.Control)this.txtTimKiem).MaximumSize = new System.Drawing.Size(300, 27);
            this.txtTimKiem.MaxLength = 32767;
            ((System.Windows.Forms.Control)this.txtTimKiem).MinimumSize = new System.Drawing.Size(150, 26);
            ((System.Windows.Forms.Control)this.txtTimKiem).Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            ((System.Windows.Forms.Control)this.txtTimKiem).Size = new System.Drawing.Size(251, 27);
            ((System.Windows.Forms.Control)this.txtTimKiem).TabIndex = 6;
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
            this.dtpNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgay.Label = "Chọn ngày";
            this.dtpNgay.Location = new System.Drawing.Point(381, 5);
            this.dtpNgay.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.SelectionMode = "DHT";
            this.dtpNgay.Size = new System.Drawing.Size(290, 28);
            this.dtpNgay.TabIndex = 1528;
            // 
            // btnF6
            // 
            this.btnF6.BackColor = System.Drawing.Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            // flpReportActions
            // 
            this.flpReportActions.AutoSize = true;
            this.flpReportActions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpReportActions.Location = new System.Drawing.Point(883, 0);
            this.flpReportActions.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.flpReportActions.Name = "flpReportActions";
            this.flpReportActions.Size = new System.Drawing.Size(0, 35);
            this.flpReportActions.TabIndex = 1529;
            this.flpReportActions.WrapContents = false;
            // 
            // pnlTogglePreview
            // 
            this.pnlTogglePreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTogglePreview.BackColor = System.Drawing.Color.White;
            this.pnlTogglePreview.Controls.Add(this.lblTogglePreview);
            this.pnlTogglePreview.Controls.Add(this.togPreview);
            this.pnlTogglePreview.Location = new System.Drawing.Point(1080, 52);
            this.pnlTogglePreview.Margin = new System.Windows.Forms.Padding(3);
            this.pnlTogglePreview.Name = "pnlTogglePreview";
            this.pnlTogglePreview.Size = new System.Drawing.Size(125, 27);
            this.pnlTogglePreview.TabIndex = 1530;
            this.pnlTogglePreview.Visible = false;
            // 
            // lblTogglePreview
            // 
            this.lblTogglePreview.AutoSize = true;
            this.lblTogglePreview.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblTogglePreview.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTogglePreview.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblTogglePreview.Location = new System.Drawing.Point(0, 4);
            this.lblTogglePreview.Name = "lblTogglePreview";
            this.lblTogglePreview.Size = new System.Drawing.Size(68, 17);
            this.lblTogglePreview.TabIndex = 0;
            this.lblTogglePreview.Text = "Xem trước";
            // 
            // togPreview
            // 
            this.togPreview.AutoSize = true;
            this.togPreview.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togPreview.Location = new System.Drawing.Point(74, 2);
            this.togPreview.MinimumSize = new System.Drawing.Size(42, 22);
            this.togPreview.Name = "togPreview";
            this.togPreview.OffBackColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.togPreview.OnBackColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.togPreview.Size = new System.Drawing.Size(42, 22);
            this.togPreview.SolidStyle = true;
            this.togPreview.TabIndex = 1;
            this.togPreview.UseVisualStyleBackColor = true;
            // 
            // splitBangKe
            // 
            this.splitBangKe.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.splitBangKe.BackColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.splitBangKe.Location = new System.Drawing.Point(2, 85);
            this.splitBangKe.Name = "splitBangKe";
            // 
            // splitBangKe.Panel1
            // 
            this.splitBangKe.Panel1.Controls.Add(this.g);
            this.splitBangKe.Panel1.Controls.Add(this.gFooter);
            // 
            // splitBangKe.Panel2
            // 
            this.splitBangKe.Panel2.Controls.Add(this.previewBangKe);
            this.splitBangKe.Size = new System.Drawing.Size(1209, 491);
            this.splitBangKe.SplitterDistance = 750;
            this.splitBangKe.SplitterWidth = 6;
            this.splitBangKe.TabIndex = 79;
            // 
            // previewBangKe
            // 
            this.previewBangKe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBangKe.Location = new System.Drawing.Point(0, 0);
            this.previewBangKe.Name = "previewBangKe";
            this.previewBangKe.Size = new System.Drawing.Size(453, 491);
            this.previewBangKe.TabIndex = 0;
            // 
            // g
            // 
            this.g.AllowUserToAddRows = false;
            this.g.AllowUserToDeleteRows = false;
            this.g.ExtendLastCol = true;
            this.g.Footer = this.gFooter;
            this.g.Location = new System.Drawing.Point(0, 0);
            this.g.MultiSelect = true;
            this.g.Name = "g";
            this.g.ReadOnly = true;
            this.g.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.g.Size = new System.Drawing.Size(1209, 463);
            this.g.TabIndex = 79;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.SizeChanged += new System.EventHandler(this.g_SizeChanged);
            this.g.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.g_CellDoubleClick);
            // 
            // gFooter
            // 
            this.gFooter.Location = new System.Drawing.Point(0, 463);
            this.gFooter.Name = "gFooter";
            this.gFooter.Size = new System.Drawing.Size(1209, 28);
            this.gFooter.TabIndex = 80;
            this.gFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // pnlFilter
            // 
            ((System.Windows.Forms.Control)this.pnlFilter).Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            ((System.Windows.Forms.Control)this.pnlFilter).BackColor = System.Drawing.Color.White;
            this.pnlFilter.BorderColor = System.Drawing.Color.LightBlue;
            ((System.Windows.Forms.Control)this.pnlFilter).Location = new System.Drawing.Point(13, 82);
            ((System.Windows.Forms.Control)this.pnlFilter).Margin = new System.Windows.Forms.Padding(4);
            ((System.Windows.Forms.Control)this.pnlFilter).Name = "pnlFilter";
            this.pnlFilter.PosTop = 80;
            ((System.Windows.Forms.Control)this.pnlFilter).Size = new System.Drawing.Size(875, 301);
            ((System.Windows.Forms.Control)this.pnlFilter).TabIndex = 80;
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
            // SydaraBangKe
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1216, 606);
            this.ContextMenuStrip = this.ctmFrmTemplate;
            this.Controls.Add(this.picLoading);
            this.Controls.Add(this.pnlTogglePreview);
            this.Controls.Add(this.flpDateRangeFilter);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.tlsBottom);
            this.Controls.Add(this.pnTop);
            this.Controls.Add(this.splitBangKe);
            this.Controls.Add(this.pnlFilter);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.Icon = global::PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Name = "SydaraBangKe";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Bảng kê";
            this.Activated += new System.EventHandler(this.SydaraBangKe_Activated);
            this.Load += new System.EventHandler(this.FrmReportBase_Load);
            this.VisibleChanged += new System.EventHandler(this.SydaraBangKe_VisibleChanged);
            this.Enter += new System.EventHandler(this.SydaraBangKe_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmReportBase_KeyDown);
            this.Resize += new System.EventHandler(this.SydaraBangKe_Resize);
            this.pnTop.ResumeLayout(false);
            this.tlsBottom.ResumeLayout(false);
            this.tlsBottom.PerformLayout();
            this.ctmMenuMore.ResumeLayout(false);
            this.pnlTogglePreview.ResumeLayout(false);
            this.pnlTogglePreview.PerformLayout();
            this.flpDateRangeFilter.ResumeLayout(false);
            this.flpDateRangeFilter.PerformLayout();
            this.splitBangKe.Panel1.ResumeLayout(false);
            this.splitBangKe.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitBangKe)).EndInit();
            this.splitBangKe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
