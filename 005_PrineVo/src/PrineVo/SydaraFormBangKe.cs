/*
 * Shows a report's rows in a grid and offers filtering, search, sorting, paging, printing and
 * Excel export, while new, edit, copy, delete and export actions go to a BangKeLoader adapter.
 * LoadConfig supplies the adapter and its ReportDef before the form loads. The Load handler builds
 * the pager and filter panel, then starts the first load through ReloadData. Each load bumps
 * _sessionCounter, cancels the previous token and runs on a background task chained after the
 * previous one; every UI callback compares its captured session with the counter and drops stale
 * results. A separate summary store can later supply the total row count and footer totals, and a
 * remote page that proves to hold every row switches sorting and search to local mode until the
 * next reload.
 */
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using PrineVo.FormExtensions;
using System.Text;
using TalriRo;
using System.Threading;
using PrineVo.Reports;
using PrineVo.Module.Reports;
using NLog;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Data.SqlClient;
using FontAwesome.Sharp;
using System.Data;
using PrineVo.Controls.Loading;
using PrineVo.Forms;
using PrineVo.ImportExport;

namespace PrineVo
{
    public class SydaraFormBangKe : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Report definition that drives loading: its StoreName, RemotePaging, StoreSummary and
        /// hook delegates decide which load, export and print paths run. It is set by LoadConfig,
        /// or built in EnsureFilterPanelReady when a subclass defines filter parameters.
        /// </summary>
        public ReportDef Report;
        /// <summary>
        /// Token source for the running load. ReloadData and GoToRemotePage cancel it through
        /// CancelLoad and replace it before starting a new session, so each load owns exactly one
        /// source.
        /// </summary>
        private CancellationTokenSource _loadCancellation;
        /// <summary>
        /// Zero-based index of the server page on screen. The pager shows it plus one, and
        /// ApplyRowNumberOffset multiplies it by the page size to number rows.
        /// </summary>
        private int _remotePageIndex;
        /// <summary>
        /// Volatile because the background stream task reads it to decide whether to query the
        /// summary store, while the UI thread writes it in ApplyServerSummaryResult and on reloads.
        /// </summary>
        private volatile bool _serverSummaryLoaded;
        /// <summary>
        /// Result of the summary store. Only its first row is read, for the TotalRows count, the
        /// footer totals and the status tooltip; cleared on every reload and when the form switches
        /// to local mode.
        /// </summary>
        private DataTable _serverSummary;
        private bool _filterPanelReady = false;
        /// <summary>
        /// True while the total row count is expected from the summary store but has not arrived.
        /// While set, the page selector, Go and Next buttons are disabled, the page count shows an
        /// ellipsis, and the All page-size item stays disabled if no total is known.
        /// </summary>
        private volatile bool _remoteTotalPending = false;
        private ReportFilterManager _filterManager;
        /// <summary>
        /// Set once a first remote page holds the complete result, so sorting and search run on the
        /// loaded table instead of the server. ResetLocalDataOperations clears it at the start of
        /// every ReloadData.
        /// </summary>
        private bool _useLocalDataOperations;
        /// <summary>
        /// Makes ReloadData load the plugin menu items only on the first load of this form
        /// instance.
        /// </summary>
        private bool pluginLoaded;

        /// <summary>
        /// Row cap shared by streaming loads and complete-table loads, the target of the All page
        /// size when the total is unknown, and the row count above which export switches to a
        /// streaming export.
        /// </summary>
        public const int StreamingThreshold = 50000;

        /// <summary>
        /// Passes the exception as an extra argument after the message so the NLog layout can
        /// include the stack trace as well as the short message.
        /// </summary>
        private void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }

        public string lg { get { return CurrentUser.Language; } }
        protected readonly NLog.Logger log = LogManager.GetLogger("FormBk");
        public BangKeLoader Adapter { get; set; }
        public string MenuName { get; set; }
        /// <summary>
        /// Start-date wrapper over the shared date range picker; DoExportExcel reads it only when
        /// the report has no getTuNgay delegate.
        /// </summary>
        public SydaraDateRangeEditorStartValue dtpTuNgay { get; private set; }
        public SydaraDateRangeEditorEndValue dtpDenNgay { get; private set; }
        public ReportFilterManager FilterManager => _filterManager;

        /// <summary>
        /// Turns a header click into a server-side sort when the report pages remotely or its store
        /// accepts a sort parameter; otherwise the grid keeps its own local sort. Clicking the
        /// active column flips direction; a new column starts descending when its table column is
        /// DateTime or its name starts with "Ngay", and ascending otherwise. For example, first
        /// click on "SoTien" sorts ascending, a second click descending.
        /// </summary>
        private void g_BeforeRemoteSort(object sender, SortColEventArgs e)
        {
            if (Report == null) return;
            // During a load every click counts as a non-data column, so the next branch cancels
            // the sort instead of letting the grid reorder rows while batches are still being
            // bound.
            bool isDataCol = !Page.IsLoading && e.Col >= g.Cols.Fixed && e.Col < g.Cols.Count;
            if (!isDataCol)
            {
                if (Page.IsLoading)
                    e.Cancel = true;
                return;
            }

            string colName = g.Cols[e.Col].Name;
            if (string.IsNullOrEmpty(colName)) return;
            // In local mode the grid sorts the complete table itself, so the event is left
            // uncancelled.
            if (_useLocalDataOperations) return;
            bool paging = Report.RemotePaging || ReportProcessor.StoreSupportsParameter(Report.StoreName, "@SortColumn") || ReportProcessor.StoreSupportsParameter(Report.StoreName, "@OrderBy");
            if (!paging) return;

            // Cancelled because the server returns rows already ordered; a local sort here would
            // reorder only the current page.
            e.Cancel = true;

            if (string.Equals(_remoteSortColumn, colName, StringComparison.OrdinalIgnoreCase))
            {
                _remoteSortDescending = !_remoteSortDescending;
            }
            else
            {
                // Looks the column up in the bound DataTable; a grid column with no table column
                // gets null here and so starts ascending even if its name starts with "Ngay".
                var dataType = g.Table != null && g.Table.Columns.Contains(colName) ? g.Table.Columns[colName] : null;
                var isDateColumn = dataType != null && (dataType.DataType == typeof(DateTime) ||
                    colName.StartsWith("Ngay", StringComparison.OrdinalIgnoreCase));
                _remoteSortDescending = isDateColumn;
                _remoteSortColumn = colName;
            }

            // Stores the order in the grid options as well as in the fields, so later option
            // bindings carry the same column and direction.
            g.Options.WithOrder(_remoteSortColumn, _remoteSortDescending ? GridSortOrder.Desc : GridSortOrder.Asc);
            UpdateGridSortGlyph(_remoteSortColumn, _remoteSortDescending);
            // A new order invalidates page positions, so paging restarts at the first page before
            // the reload; ReloadData also resets the index itself.
            _remotePageIndex = 0;
            if (_pageSelector != null) _pageSelector.Value = 1;
            ReloadData(this, EventArgs.Empty, true);
        }

        /// <summary>
        /// Clears the sort flag on every data column except the match, then draws the glyph on the
        /// matching column. If no column matches, the others are still cleared and no glyph is
        /// shown.
        /// </summary>
        private void UpdateGridSortGlyph(string columnName, bool descending)
        {
            if (g == null || g.Cols == null || string.IsNullOrEmpty(columnName)) return;

            int sortIndex = -1;
            for (int c = g.Cols.Fixed; c < g.Cols.Count; c++)
            {
                Column column = g.Cols[c];
                if (string.Equals(column.Name, columnName, StringComparison.OrdinalIgnoreCase))
                    sortIndex = c;
                else
                    column.Sort = SortFlags.None;
            }

            if (sortIndex < 0) return;

            SortFlags order = descending ? SortFlags.Descending : SortFlags.Ascending;
            g.ShowSortAt(order, sortIndex);
            g.Invalidate();
        }

        /// <summary>
        /// Page size for server paging: a positive override chosen in the page-size menu wins, then
        /// a positive user setting, else 1000. For example, with no override and PageSizeServer 0
        /// the result is 1000.
        /// </summary>
        private int EffectiveRemotePageSize
        {
            get
            {
                if (_pageSizeOverride.HasValue && _pageSizeOverride.Value > 0)
                {
                    return _pageSizeOverride.Value;
                }
                int configured = UserSetting.Instance.PageSizeServer;
                return configured > 0 ? configured : 1000;
            }
        }

        private ToolStripButton _previousPageButton;
        private ToolStripButton _nextPageButton;
        private ToolStripButton _goToPageButton;
        private ToolStripLabel _pageCountLabel;
        private ToolStripControlHost _pageSelectorHost;
        private NumericUpDown _pageSelector;
        private ToolStripLabel _pageSizeLabel;
        private ToolStripDropDownButton _pageSizeDropDownButton;
        /// <summary>
        /// Set by ChangePageSize and kept for later loads of this form, because
        /// EffectiveRemotePageSize reads it first on every load.
        /// </summary>
        private int? _pageSizeOverride = null;

        /// <summary>
        /// Builds the pager once, only for remotely paged reports. The items are inserted at
        /// positions 0 to 8 of the bottom tool strip, in array order, so they sit before the
        /// strip's existing buttons. Previous passes _remotePageIndex, which is the one-based
        /// number of the page before the current one; Next passes index plus two. On zero-based
        /// page 2 (shown as page 3), Previous asks for page 2 and Next for page 4.
        /// </summary>
        private void InitializeRemotePager()
        {
            if (Report?.RemotePaging != true || _pageSelector != null) return;

            // Maximum starts at 1 and is raised by UpdateRemotePager once a total is known.
            _pageSelector = new NumericUpDown
            {
                Minimum = 1,
                Maximum = 1,
                Value = 1,
                Width = 70,
                AutoSize = false,
                AccessibleName = "Trang",
                TextAlign = HorizontalAlignment.Right
            };
            _pageSelector.MinimumSize = new System.Drawing.Size(70, 0);
            // Fixed to the selector's preferred height so the hosted control does not stretch the
            // tool strip.
            _pageSelectorHost = new ToolStripControlHost(_pageSelector)
            {
                AutoSize = false,
                Size = new System.Drawing.Size(70, _pageSelector.PreferredHeight)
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
                Padding = new Padding(2, 0, 2, 0)
            };
            var pagerItems = new ToolStripItem[]
            {
                _previousPageButton,
                _pageSelectorHost,
                _pageCountLabel,
                _goToPageButton,
                _nextPageButton,
                new ToolStripSeparator(),
                _pageSizeLabel,
                _pageSizeDropDownButton,
                new ToolStripSeparator()
            };
            for (int i = 0; i < pagerItems.Length; i++)
            {
                // Overflow is set to Never so the pager stays visible when the strip is narrow
                // instead of moving into the overflow menu.
                pagerItems[i].Overflow = ToolStripItemOverflow.Never;
                pagerItems[i].Font = new System.Drawing.Font("Segoe UI", 8.5f, System.Drawing.FontStyle.Regular);
                tlsBottom.Items.Insert(i, pagerItems[i]);
            }

            _previousPageButton.Click += (sender, e) => GoToRemotePage(_remotePageIndex);
            _nextPageButton.Click += (sender, e) => GoToRemotePage(_remotePageIndex + 2);
            _goToPageButton.Click += (sender, e) => GoToRemotePage((int)_pageSelector.Value);
            // Enter jumps to the typed page; marking the key handled and suppressed stops the
            // control's default Enter handling.
            _pageSelector.KeyDown += (sender, e) =>
            {
                if (e.KeyCode != Keys.Return) return;
                e.Handled = true;
                e.SuppressKeyPress = true;
                GoToRemotePage((int)_pageSelector.Value);
            };
            _pageSizeLabel.Click += PageSizeLabel_Click;

            // Sets limits, enabled states and the page-size menu from the current Page state
            // before the first load.
            UpdateRemotePager();
        }

        /// <summary>
        /// Opens the custom size dialog with the current size and known total. Only an OK result
        /// with a positive size that differs from the current one reloads; every other outcome
        /// resyncs the drop-down so its text and checks match the size in force.
        /// </summary>
        private void PromptCustomPageSize()
        {
            int current = EffectiveRemotePageSize;
            int total = Page.Total;
            using (var dlg = new CustomPageSizeDialog(current, total))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.SelectedPageSize > 0)
                {
                    if (dlg.SelectedPageSize != current)
                    {
                        ChangePageSize(dlg.SelectedPageSize);
                    }
                    else
                    {
                        SyncPageSizeSelector(current);
                    }
                }
                else
                {
                    SyncPageSizeSelector(current);
                }
            }
        }

        /// <summary>
        /// Rejects sizes that are not positive, any change during a load, a closed form or a report
        /// without remote paging, and resyncs the menu instead. An accepted size becomes the sticky
        /// override and reloads from the first page, because ReloadData resets the page index.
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
        /// Rebuilds the whole page-size menu on each call. The size counts as All when a total is
        /// known and the size covers it; for total 1234 and size 5000 the button reads the All
        /// label with (1,234) and the All item is checked. A custom size such as 750 is added and
        /// sorted into the presets, giving 200, 500, 750, 1000.
        /// </summary>
        private void SyncPageSizeSelector(int currentSize)
        {
            if (_pageSizeDropDownButton == null) return;

            if (currentSize <= 0)
            {
                currentSize = EffectiveRemotePageSize;
            }

            int total = Page.Total;
            bool isAll = total > 0 && currentSize >= total;
            _pageSizeDropDownButton.Text = isAll && total > 0
                ? $"{I18n.Paging.All} ({total:N0})"
                : currentSize.ToString();
            _pageSizeDropDownButton.ToolTipText = isAll
                ? $"{I18n.Paging.All}: {total:N0}"
                : $"{I18n.Paging.PageSizeLabel} {currentSize:N0}";

            var drop = _pageSizeDropDownButton.DropDown;
            drop.Items.Clear();

            var sizes = new List<int> { 200, 500, 1000 };
            if (currentSize > 0 && !isAll && !sizes.Contains(currentSize))
            {
                sizes.Add(currentSize);
                sizes.Sort();
            }

            foreach (int size in sizes)
            {
                // Copies the loop value into a local for the click lambda; the click does nothing
                // when the chosen size already equals the effective size.
                int targetSize = size;
                var item = new ToolStripMenuItem(size.ToString())
                {
                    Checked = !isAll && size == currentSize,
                    CheckOnClick = false
                };
                item.Click += (s, e) =>
                {
                    if (targetSize != EffectiveRemotePageSize)
                    {
                        ChangePageSize(targetSize);
                    }
                };
                drop.Items.Add(item);
            }

            string allText = total > 0
                ? $"{I18n.Paging.All} ({total:N0})"
                : I18n.Paging.All;
            var allItem = new ToolStripMenuItem(allText)
            {
                Checked = isAll,
                CheckOnClick = false,
                Enabled = total > 0 || !_remoteTotalPending
            };
            allItem.Click += (s, e) =>
            {
                // Reads Page.Total at click time, not when the menu was built, so a total that
                // arrived after the menu was built is used.
                int target = Page.Total > 0 ? Page.Total : StreamingThreshold;
                if (target != EffectiveRemotePageSize)
                {
                    ChangePageSize(target);
                }
            };
            drop.Items.Add(allItem);

            drop.Items.Add(new ToolStripSeparator());

            var customItem = new IconMenuItem
            {
                Text = I18n.Paging.Custom,
                IconChar = IconChar.Sliders,
                IconColor = System.Drawing.Color.FromArgb(15, 108, 189),
                IconSize = 14
            };
            customItem.Click += (s, e) =>
            {
                PromptCustomPageSize();
            };
            drop.Items.Add(customItem);
        }

        /// <summary>
        /// Recomputes page count and enabled states from Page. The page count is a ceiling division
        /// done in long so total plus size cannot overflow; for total 2500 and size 1000 it is
        /// (2500 + 999) / 1000 = 3, and total 0 still gives 1. Every control is disabled while
        /// loading, and navigation that needs the total stays disabled while it is pending.
        /// </summary>
        private void UpdateRemotePager()
        {
            if (_pageSelector == null) return;

            int totalPages = (int)Math.Max(1, ((long)Page.Total + Page.PageSize - 1L) /
                Math.Max(1, Page.PageSize));
            _pageSelector.Maximum = totalPages;
            // Clamped to the page count so a stale index cannot push the value past the new
            // Maximum.
            _pageSelector.Value = Math.Min(totalPages, _remotePageIndex + 1);
            _pageCountLabel.Text = "/ " + totalPages.ToString("N0");
            if (_remoteTotalPending) _pageCountLabel.Text = "/ …";
            _pageSelectorHost.Enabled = !Page.IsLoading && !_remoteTotalPending;
            _goToPageButton.Enabled = !Page.IsLoading && !_remoteTotalPending && Page.Total > 0;
            _previousPageButton.Enabled = !Page.IsLoading && _remotePageIndex > 0;
            _nextPageButton.Enabled = !Page.IsLoading && !_remoteTotalPending && _remotePageIndex + 1 < totalPages;
            if (_pageSizeDropDownButton != null)
            {
                _pageSizeDropDownButton.Enabled = !Page.IsLoading;
                if (_pageSizeLabel != null) _pageSizeLabel.Enabled = !Page.IsLoading;
                int current = EffectiveRemotePageSize;
                // Refreshes the page-size drop-down each time, which keeps its All label in step
                // with a newly known total.
                SyncPageSizeSelector(current);
            }
        }

        /// <summary>
        /// Moves to a one-based page without resetting search, total or summary, unlike ReloadData.
        /// Out-of-range numbers, the page already shown and requests made during a load are
        /// ignored. It cancels the running session and chains the new stream after the previous
        /// task.
        /// </summary>
        private void GoToRemotePage(int pageNumber)
        {
            if (Page.IsLoading || IsDisposed || Report?.RemotePaging != true || pageNumber < 1 || pageNumber > _pageSelector.Maximum ||
                pageNumber == _remotePageIndex + 1)
                return;

            _remotePageIndex = pageNumber - 1;
            var previousLoadTask = _activeLoadTask;
            CancelLoad(_loadCancellation);
            _loadCancellation = new CancellationTokenSource();
            ++_sessionCounter;
            _activeLoadTask = StartServerDataStream(g, _loadCancellation.Token, _sessionCounter, previousLoadTask);
        }

        public DataTable ServerSummary => _serverSummary;

        [Obsolete("Use ServerSummary instead.")]
        public DataTable CursorSummary => _serverSummary;
        public bool FilterByYear = false;
        /// <summary>
        /// OnItemSaved sets PendingReload; the VisibleChanged handler shows the changed-data notice
        /// and moves it to Loaded.
        /// </summary>
        public BKAction State { get; set; } = BKAction.New;
        /// <summary>
        /// Paging state read and written by the UI thread, the background stream task and the
        /// stream loader: page index and size, total, search, loading and more-data flags.
        /// </summary>
        public Forms.PageContext Page { get; } = new Forms.PageContext();
        /// <summary>
        /// IDs reported by OnItemSaved since the form was last shown; the VisibleChanged handler
        /// clears them.
        /// </summary>
        public List<string> ChangedIDs { get; private set; } = new List<string>();
        /// <summary>
        /// Volatile session number, bumped each time a load starts. Background callbacks capture
        /// the number they started with and skip UI work once it no longer matches.
        /// </summary>
        private volatile int _sessionCounter = 0;
        /// <summary>
        /// Task of the latest load. A new stream receives it as previousLoadTask and waits for it,
        /// so two loads never fill the grid at once.
        /// </summary>
        private Task _activeLoadTask = Task.CompletedTask;
        /// <summary>
        /// Default server sort, replaced by the report's RemoteSortColumn and direction in
        /// LoadConfig and by header clicks.
        /// </summary>
        private string _remoteSortColumn = "NgayLap";
        private bool _remoteSortDescending = true;

        /// <summary>
        /// Wires the grid, search box and filter manager. BeforeSort is hooked here so header
        /// clicks can be turned into server sorts; the designer's ListBox selection mode is
        /// switched to CellRange; the form's close cancels any running load.
        /// </summary>
        public SydaraFormBangKe()
        {
            InitializeComponent();
            btnShowFilter.Text = I18n.Msg.Btn_FilterConditions;
            g.SizeChanged += (sender, e) => CenterGridLoadingIndicator();
            g.LocationChanged += (sender, e) => CenterGridLoadingIndicator();
            txtTimKiem.SearchDebounceMilliseconds = 300;
            FormClosed += (sender, e) => CancelLoad(_loadCancellation);
            this.DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            g.SelectionMode = SelectionModeEnum.CellRange;
            g.BeforeSort += g_BeforeRemoteSort;
            ctmFrmTemplate.g = g;
            ctmFrmTemplate.Form = this;

            // Both wrappers read the same date range picker, one for each end.
            dtpTuNgay = new SydaraDateRangeEditorStartValue(dtpNgay);
            dtpDenNgay = new SydaraDateRangeEditorEndValue(dtpNgay);
            _filterManager = new ReportFilterManager(this, flpDateRangeFilter,
                btnF6, btnShowFilter, txtTimKiem, dtpNgay, pnlFilter, true);
        }

        /// <summary>
        /// Records a saved item so the list can tell the user on next show that data changed; it
        /// does not reload by itself.
        /// </summary>
        public void OnItemSaved(BKEditSavedAction action)
        {
            State = BKAction.PendingReload;
            ChangedIDs.Add(action.ID1);
        }

        /// <summary>
        /// Moves the selection to the next or previous visible row that is not a group node and
        /// writes its index and IDs back into ctx. An index above the fixed rows is replaced by the
        /// grid's current row. For example, moving forward from row 5 when row 6 is a node and row
        /// 7 is visible selects row 7. If no such row exists, ctx comes back unchanged.
        /// </summary>
        public BangKeNavContext OnNavContext(BangKeNavContext ctx)
        {
            if (ctx == null)
            {
                return null;
            }

            int currentRow = ctx.Index;
            if (currentRow < g.Rows.Fixed)
            {
                currentRow = g.Row;
            }

            int nextRow = -1;
            int step = ctx.MoveNext ? 1 : -1;
            int start = ctx.MoveNext ? currentRow + 1 : currentRow - 1;

            for (int i = start; ctx.MoveNext ? i < g.Rows.Count : i >= g.Rows.Fixed; i += step)
            {
                // Bounds guard for the loop; the index is checked before Rows is read.
                if (i < 0 || i >= g.Rows.Count) continue;

                Row row = g.Rows[i];
                if (row != null && !row.IsNode && row.Visible)
                {
                    nextRow = i;
                    break;
                }
            }

            if (nextRow != -1)
            {
                g.Row = nextRow;
                g.ShowCell(nextRow, g.Col);

                ctx.Index = nextRow;
                ctx.ID1 = g.ID1;
                ctx.ID2 = g.ID2;
            }

            return ctx;
        }

        /// <summary>
        /// Takes the adapter and its report before the form loads. Sort defaults come from the
        /// report, or "NgayLap" descending when it gives none. Filter controls and grid options are
        /// built inside a layout suspension; any exception is logged and layout still resumes.
        /// </summary>
        public void LoadConfig(BangKeLoader adapter)
        {
            Adapter = adapter;
            _remoteSortColumn = !string.IsNullOrEmpty(adapter?.Report?.RemoteSortColumn)
                ? adapter.Report.RemoteSortColumn
                : "NgayLap";
            _remoteSortDescending = adapter?.Report != null ? adapter.Report.RemoteSortDescending : true;
            if (adapter != null)
            {
                Report = Adapter.Report;
                base.Name = Adapter.FormName;
                SuspendLayout();
                try
                {
                    _filterManager.SetupControls(Report);
                    // Set before LoadBangKeConfig so the Load handler does not build the filter
                    // panel a second time even if that call throws.
                    _filterPanelReady = true;
                    LoadBangKeConfig();
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
                finally
                {
                    ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Runs once on load, except in the designer. It applies theme and title, switches the
        /// search box to server search for remote paging, builds the pager and filter panel and
        /// applies permissions. The first load starts only when every required filter parameter has
        /// a value; otherwise the missing one is shown to the user.
        /// </summary>
        private void FrmReportBase_Load(object sender, EventArgs e)
        {
            SuspendLayout();
            try
            {
                if (DesignMode)
                {
                    return;
                }

                FlatGlobalLayout.ApplyThemeColorToControl(this);
                Show();
                ctmFrmTemplate.MenuName = MenuName;
                Text = I18n.GetTileText((string.IsNullOrEmpty(MenuName) ? Name : MenuName), Text);
                log.Info("Start load {0}", Name);
                txtTimKiem.g = g;
                if (Report?.RemotePaging ?? false)
                {
                    txtTimKiem.OnRemoteSearch = SearchRemoteData;
                }

                InitializeRemotePager();
                g.EnableAutoSearch(true);
                pnlFilter.PosTop = g.Top;
                pnlFilter.SetOwner(this);
                pnlFilter.Visible = false;
                if (!_filterPanelReady)
                {
                    EnsureFilterPanelReady();
                }

                SydaraNumber.FormatNumber(tlstxt1);
                UIForms.ApplyPermission(this, MenuName);

                var missingRequired = _filterManager?.GetMissingRequiredParameter();
                if (missingRequired != null)
                {
                    _filterManager.ShowRequiredParameter(missingRequired);
                }
                else
                {
                    BtnF6Click();
                }
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Applies adapter menus and grid options, hides the picker ends the report does not use,
        /// and gives the report delegates that read the picker's current start and end when called,
        /// not when assigned.
        /// </summary>
        private void LoadBangKeConfig()
        {
            if (Adapter == null)
            {
                return;
            }

            Name = Adapter.FormName;

            UIBuilder.LoadMenuMore(this, ctmMenuMore, Adapter.Events.Values, () => ActionArgs.Form(this).Build());
            Adapter.OnGridOptions(g);
            g.Options.WithOrder("NgayLap", GridSortOrder.Desc);
            if (Report != null)
            {
                g.Options.GridName = Report.GridName;
                // Both ends hidden hides the whole picker; otherwise only the unused end is
                // hidden.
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
                Report.getTuNgay = () => dtpNgay.Start;
                Report.getDenNgay = () => dtpNgay.End;
            }
        }

        protected virtual void btnF3_Click(object sender, EventArgs e)
        {
            Adapter.OnNew(ActionArgs.Form(this).Build());
        }

        /// <summary>
        /// Runs a normal, non-replacing load only when the filter button is visible and enabled, so
        /// it does nothing while a load has the button disabled.
        /// </summary>
        public void BtnF6Click()
        {
            if (btnF6.Visible && btnF6.Enabled)
            {
                btnF6_BaseClick(this, null);
            }
        }
        private void btnF6_BaseClick(object sender, EventArgs e)
        {
            ReloadData(sender, e, false);
        }

        /// <summary>
        /// Called by the search box in server mode. Text that trims to the current Page.Search is
        /// ignored, so "abc " after "abc" makes no new request. Otherwise it replaces any running
        /// load.
        /// </summary>
        private void SearchRemoteData(string text)
        {
            if (IsDisposed || Disposing || Report == null ||
                string.Equals(Page.Search ?? string.Empty, (text ?? string.Empty).Trim(), StringComparison.Ordinal))
                return;
            ReloadData(this, EventArgs.Empty, true);
        }

        /// <summary>
        /// Central entry for loading. A non-replacing call is ignored while the filter button is
        /// disabled by a running load, while a replacing call always proceeds. Missing required
        /// parameters stop the load, with a warning only for non-replacing calls. Reports with a
        /// store stream through StartServerDataStream; reports without one call the virtual
        /// btnF6_Click.
        /// </summary>
        private void ReloadData(object sender, EventArgs e, bool replaceActiveLoad)
        {
            if (!btnF6.Enabled && !replaceActiveLoad) return;

            var missingRequired = _filterManager?.GetMissingRequiredParameter();
            if (missingRequired != null)
            {
                if (!replaceActiveLoad)
                {
                    Views.Msg.Warning("Vui lòng chọn " + (string.IsNullOrWhiteSpace(missingRequired.Label) ? missingRequired.Name : missingRequired.Label) + ".");
                    _filterManager.ShowRequiredParameter(missingRequired);
                }
                return;
            }

            if (Report != null)
            {
                // Leaves local mode and clears any row filter or sort left on the view before the
                // grid options are bound again.
                ResetLocalDataOperations();
                ReportProcessor.BindGridOptions(Report, g);
            }
            if (pnlFilter.Visible)
            {
                pnlFilter.Toggle();
            }
            _filterManager?.CloseFilterPanel();
            lblInfo.Visible = false;
            toolStripLabel1.Text = "";
            if (Report != null && !string.IsNullOrEmpty(Report.StoreName))
            {
                var previousLoadTask = _activeLoadTask;
                if (replaceActiveLoad)
                {
                    // The session numbers logged here are the one about to start and the one being
                    // replaced.
                    log.Debug("[{0}] Search session {1} replacing session {2}: previousTaskStatus={3}, cancellationRequested={4}",
                        Name, _sessionCounter + 1, _sessionCounter, previousLoadTask.Status,
                        _loadCancellation != null && _loadCancellation.IsCancellationRequested);
                }
                if (_loadCancellation != null)
                {
                    CancelLoad(_loadCancellation);
                }
                _loadCancellation = new CancellationTokenSource();
                ++_sessionCounter;

                // Every paging field returns to the start of a new query: page 1, unknown total,
                // no summary, row numbers from zero. GoToRemotePage keeps these values instead.
                Page.PageIndex = 1;
                Page.Search = (txtTimKiem.Text ?? string.Empty).Trim();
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
                _activeLoadTask = StartServerDataStream(g, _loadCancellation.Token, _sessionCounter, previousLoadTask);
                // StartServerDataStream has already set IsLoading on the UI thread before its task
                // starts, so the filter button is disabled for the rest of the load.
                if (Page.IsLoading)
                {
                    btnF6.Enabled = false;
                }

                // In local search mode the box does not reload data, so its current text is
                // applied again to the new rows.
                if (txtTimKiem.OnRemoteSearch == null && !string.IsNullOrEmpty(txtTimKiem.Text))
                {
                    txtTimKiem.Search(txtTimKiem.Text);
                }
            }
            else
            {
                // Reports without a store call the virtual btnF6_Click through TalriRo.Utils.Run,
                // moving onto the UI thread with Invoke when required.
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
            // Plugin buttons are added once, on the first load; each plugin whose AttachtButton
            // returns true adds one menu item that forwards events to it.
            if (!pluginLoaded)
            {
                pluginLoaded = true;
                TalriRo.Utils.Run(() =>
                {
                    var ctx = ActionArgs.Form(this).Build();
                    var plugins = ViewProvider.Instance?.Plugin.LoadBangKePlugins();

                    foreach (var plugin in plugins)
                    {
                        if (plugin.AttachtButton(ctx))
                        {
                            UIBuilder.LoadMenuMore(this, ctmMenuMore, new List<ButtonEvent>()
                                    {
                                        ButtonEvent.NewText(plugin.ButtonText, evt => plugin.OnEvent(evt))
                                    },
                                    () => ctx);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Load hook for subclasses whose report has no StoreName.
        /// </summary>
        protected virtual void btnF6_Click(object sender, EventArgs e) { }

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
        /// Runs the function-key shortcuts; each key is forwarded only when its button is visible
        /// and enabled, so hidden or disabled actions cannot be reached by keyboard.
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
        /// Only closes the filter panels; it does not load data.
        /// </summary>
        public virtual void btnF6Base_Click(object sender, EventArgs e)
        {
            if (pnlFilter.Visible)
            {
                pnlFilter.Toggle();
            }
            _filterManager?.CloseFilterPanel();
        }

        /// <summary>
        /// Store-backed and remotely paged reports go through DoExportExcel so the export can fetch
        /// every row; other reports export the grid as shown.
        /// </summary>
        protected void btnXuatDataGrid_Click(object sender, EventArgs e)
        {
            if ((Report?.RemotePaging ?? false) || !string.IsNullOrWhiteSpace(Report?.StoreName))
            {
                DoExportExcel();
            }
            else ExportUtils.ExportXlsx(g);
        }

        private void btnShowExportProgress_Click(object sender, EventArgs e)
        {
            if (!ExportTaskManager.Instance.ShowProgress())
            {
                Views.Msg.Info("Không có tiến trình xuất Excel nào để hiển thị.", "Xuất Excel");
            }
        }

        /// <summary>
        /// Builds the filter controls once. When no report exists, a subclass can define parameters
        /// through BuildFilterDefinition; that report is adopted only if it has at least one
        /// parameter. The ready flag is set only after setup succeeds, so a failure logs and lets a
        /// later call retry.
        /// </summary>
        public void EnsureFilterPanelReady()
        {
            if (_filterPanelReady) return;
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
        /// Override to add filter parameters to a report built for forms that have none.
        /// </summary>
        protected virtual void BuildFilterDefinition(ReportDef report) { }

        /// <summary>
        /// Filter getters delegate to the filter manager; with no manager they return null, an
        /// empty string or the given default.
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
            return _filterManager == null ? defaultValue : _filterManager.GetParameterValue<T>(paramName, defaultValue);
        }

        /// <summary>
        /// Builds the filter panel on first use, then toggles it.
        /// </summary>
        private void metroLink1_Click(object sender, EventArgs e)
        {
            EnsureFilterPanelReady();
            _filterManager.ToggleFilterPanel();
        }

        /// <summary>
        /// Prints through a report template when one is registered under the form name; otherwise,
        /// or on any exception, it falls back to Excel export. The data set holds a copy of the
        /// rows named dtInfo, the find table with selected filter names, and a ThamSo table with
        /// one row of date and number formats.
        /// </summary>
        protected virtual void DoPrint(DataTable dtDetail)
        {
            try
            {
                var reportName = this.Name;
                var reportItem = ReportUtils.GetReportItem(reportName);
                if (string.IsNullOrEmpty(reportItem?.Code))
                {
                    DoExportExcel();
                    return;
                }

                var dtFind = ReportUtils.GetDtFind(dtpNgay.Start, dtpNgay.End);
                _filterManager?.FillSelectedComboNames(dtFind);
                var dsReport = new DataSet();

                DataTable dtInfo = dtDetail.Copy();
                dtInfo.TableName = "dtInfo";
                dsReport.Tables.Add(dtInfo);
                dsReport.Tables.Add(dtFind);
                DataTable dtThamSo = new DataTable("ThamSo");
                dtThamSo.Columns.Add("FormatDate", typeof(string));
                dtThamSo.Columns.Add("FormatNumReport", typeof(string));
                dtThamSo.Rows.Add(ThamSoHeThong.FormatDate, ThamSoHeThong.FormatNumReport);
                dsReport.Tables.Add(dtThamSo);

                Reports.frmReport.ShowReport(this, dsReport, reportName);
            }
            catch
            {
                DoExportExcel();
            }
        }

        /// <summary>
        /// Returns null when there is neither an OnExportHeader hook nor any selected combo name.
        /// Otherwise it builds the date-range header, lets the hook edit it, then adds the selected
        /// combo names.
        /// </summary>
        private DataTable CreateExportHeader(DateTime tuNgay, DateTime denNgay)
        {
            if (Report?.OnExportHeader == null && (_filterManager == null || _filterManager.GetSelectedComboNames().Count == 0))
                return null;

            var header = ExportTableBuilder.CreateReportHeader(tuNgay, denNgay, true);
            Report?.OnExportHeader?.Invoke(this, header);
            _filterManager?.FillSelectedComboNames(header);
            return header;
        }

        /// <summary>
        /// Exports to Excel. If no rows are loaded and the report has no store or remote paging, a
        /// load is triggered first. Dates default to one month ago through tomorrow unless the
        /// report delegates or picker wrappers supply them. With no registered templates for the
        /// form it exports at once with the given template or the form name plus ".xlsx"; otherwise
        /// it shows a menu with one item per template at the export button.
        /// </summary>
        public void DoExportExcel(string defaultTemplate = null)
        {
            if (g.Table == null && (Report?.RemotePaging != true && string.IsNullOrWhiteSpace(Report?.StoreName)))
            {
                btnF6.PerformClick();
            }

            var TuNgay = DateTime.Now.AddMonths(-1);
            var DenNgay = DateTime.Now.AddDays(1);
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
            var bkName = Adapter?.FormName ?? Name;

            var reports = ReportUtils.LoadReports(bkName + "_Excel").ToList();

            string normalTemplate = !string.IsNullOrWhiteSpace(defaultTemplate)
                ? defaultTemplate
                : bkName + ".xlsx";
            if (reports.Count <= 0)
            {

                TriggerExportTask(normalTemplate, this.Text, TuNgay, DenNgay);
                return;
            }

            var evts = new List<ButtonEvent>();
            // Each item captures the dates read above, so choosing an item later still uses the
            // range from the time the menu opened.
            foreach (var entry in reports)
            {
                evts.Add(new ButtonEvent
                {
                    Name = entry.Code,
                    Text = entry.Name,
                    Handler = (ctx) =>
                    {
                        TriggerExportTask(entry.Code, entry.Name, TuNgay, DenNgay);
                    }
                });
            }

            var ctm = UIBuilder.AttachContextMenu(this, components, "", evts);
            UIForms.ShowContextMenu(btnF8, ctm);
        }

        /// <summary>
        /// Chooses one of three export paths. Store-backed reports not in local mode fetch from the
        /// server, either streaming when the store is an unpaged master or the total exceeds
        /// StreamingThreshold, or as one complete table loaded on a background task. Reports with
        /// an OnExport hook and no store export the hook's table. Everything else exports the
        /// visible rows. Exceptions are logged and shown, since the method is async void.
        /// </summary>
        private async void TriggerExportTask(string templateCodeOrFile, string displayName, DateTime tuNgay, DateTime denNgay)
        {
            try
            {
                string templateFile = ExportUtils.PrepareTemplate(g, templateCodeOrFile, displayName ?? Text);

                if (!_useLocalDataOperations && !string.IsNullOrWhiteSpace(Report?.StoreName) &&
                    (Report.RemotePaging || BangKeDataLoader.IsUnpagedMasterStore(Report.StoreName)))
                {
                    // Parameters, search, sort and counts are read here on the UI thread before
                    // the await, so the background query does not touch controls.
                    var report = Report;
                    report.OnBeforeLoad?.Invoke(report);
                    var parameters = ReportProcessor.GetParams(report, this);
                    string storeName = report.StoreName;
                    bool unpagedMaster = BangKeDataLoader.IsUnpagedMasterStore(storeName);
                    string search = (txtTimKiem.Text ?? string.Empty).Trim();
                    string sortColumn = _remoteSortColumn;
                    bool sortDescending = _remoteSortDescending;
                    int knownTotal = Page.Total;
                    int displayedRows = g.Table?.Rows.Count ?? 0;
                    var exportQuery = await Task.Run(
                        () => BangKeDataLoader.PrepareExport(
                            report, parameters, search, sortColumn, sortDescending,
                            knownTotal, displayedRows, StreamingThreshold));
                    // The form may have closed while the export query was prepared; nothing is
                    // started then.
                    if (IsDisposed || Disposing) return;
                    parameters = exportQuery.Parameters;
                    int totalRows = exportQuery.TotalRows;
                    DataTable dtMaster = CreateExportHeader(tuNgay, denNgay);
                    if (unpagedMaster || totalRows > StreamingThreshold)
                    {
                        // An unpaged master store passes -1 as the row count instead of the
                        // prepared total.
                        ExportTaskManager.Instance.StartStreamingExport(Text, displayName ?? templateCodeOrFile, templateFile,
                            storeName, parameters.ToArray(), unpagedMaster ? -1 : totalRows,
                            dtMaster, tuNgay, denNgay, true, true);
                        return;
                    }

                    ExportTaskManager.Instance.StartExport(Text, displayName ?? templateCodeOrFile, templateFile,
                        token => Task.Run(() => BangKeDataLoader.LoadCompleteTable(
                            storeName, new List<object>(parameters), search, totalRows, StreamingThreshold), token),
                        dtMaster, tuNgay, denNgay, true, true);
                }
                else if (Report?.OnExport != null && string.IsNullOrWhiteSpace(Report.StoreName))
                {
                    DataTable table = Report.OnExport(g);
                    DataTable dtMaster = CreateExportHeader(tuNgay, denNgay);
                    ExportTaskManager.Instance.StartExport(Text, displayName ?? templateCodeOrFile,
                        templateFile, table, dtMaster, tuNgay, denNgay, true, true);
                }
                else
                {
                    DataTable dtSnapshot = GetLocalRowsForOutput();
                    DataTable dtMaster = CreateExportHeader(tuNgay, denNgay);
                    ExportTaskManager.Instance.StartExport(Text, displayName ?? templateCodeOrFile,
                        templateFile, dtSnapshot, dtMaster, tuNgay, denNgay, true, true);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                Views.Msg.Warning(ex.Message);
            }
        }

        /// <summary>
        /// Returns a copy of the grid's rows; when the bound view has a row filter, the same filter
        /// is applied to the copy so output matches what is shown. For example, a view filtered to
        /// 40 of 500 rows yields a 40-row table.
        /// </summary>
        private DataTable GetLocalRowsForOutput()
        {
            DataTable source = g.Table;
            DataTable snapshot = ReportProcessor.GetCopyTableGrid(g);
            if (source == null || snapshot == null || string.IsNullOrEmpty(source.DefaultView.RowFilter))
                return snapshot;

            snapshot.DefaultView.RowFilter = source.DefaultView.RowFilter;
            return snapshot.DefaultView.ToTable();
        }

        /// <summary>
        /// Drills down only when the grid allows it for the current cell, and then only by clicking
        /// an enabled, visible edit button.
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
        /// Trial users who are not super users are blocked from the extra-actions menu.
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
        /// May be called from another thread, so it posts to the UI thread; it only closes the
        /// filter panels when no load has the filter button disabled.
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

        private void SydaraFormBangKe_Enter(object sender, EventArgs e)
        {
        }

        private void tlsMoreDrillDown_Click(object sender, EventArgs e)
        {
            if (g.Enabled)
            {
                g_DoubleClick(sender, e);
            }
        }

        private void g_SizeChanged(object sender, EventArgs e)
        {

        }

        protected virtual void btnEditExcel_Click(object sender, EventArgs e)
        {
            ExportUtils.OpenTemplate(Adapter?.FormName ?? Name);
        }

        /// <summary>
        /// Consumes a pending reload notice: shows a message asking the user to filter again,
        /// clears the changed IDs and marks the state Loaded. Data is not reloaded here.
        /// </summary>
        private void SydaraFormBangKe_VisibleChanged(object sender, EventArgs e)
        {
            if (State == BKAction.PendingReload)
            {
                Invoke(new MethodInvoker(() =>
                {
                    lblInfo.Visible = true;
                    lblInfo.Text = "Dữ liệu đã thay đổi, vui lòng nhấn nút Lọc dữ liệu để xem!";
                }));

                ChangedIDs.Clear();
                State = BKAction.Loaded;
            }
        }

        /// <summary>
        /// Triggers a load first only when the grid is empty and the report has no store, then
        /// hands export to the adapter.
        /// </summary>
        protected virtual void btnF8_Click(object sender, EventArgs e)
        {
            DataTable table = g.Table;
            if ((table == null || table.Rows.Count <= 0) &&
                string.IsNullOrWhiteSpace(Report?.StoreName))
            {
                BtnF6Click();
            }
            Adapter.OnExport(ActionArgs.Form(this).Build());
        }

        /// <summary>
        /// Unpaged master stores that hit the row cap are refused and the user is sent to Excel
        /// export. Store-backed reports print the complete result from
        /// LoadCompleteTableForOutputAsync; others load locally if the grid is empty and print the
        /// grid table.
        /// </summary>
        protected virtual async void btnF9_Click(object sender, EventArgs e)
        {
            if (BangKeDataLoader.IsUnpagedMasterStore(Report?.StoreName) && Page.HasMoreData)
            {
                Views.Msg.Warning("Bảng kê vượt quá giới hạn 50.000 dòng để in. Hãy xuất Excel để lấy đầy đủ dữ liệu.");
                return;
            }
            if ((Report?.RemotePaging ?? false) || !string.IsNullOrWhiteSpace(Report?.StoreName))
            {
                var completeTable = await LoadCompleteTableForOutputAsync();
                DoPrint(completeTable);
                return;
            }

            if ((g.Table == null || g.Table.Rows.Count <= 0))
            {
                await ReportProcessor.LoadDataAsync(Report, this, g);
            }

            DoPrint(g.Table);
        }

        /// <summary>
        /// Returns every row for printing. Local reports and local mode return the visible rows,
        /// but throw when an unpaged master store was cut at the cap. Remote reports rerun the
        /// store without page parameters, with the current sort and search, capped at
        /// StreamingThreshold; when the total is unknown the loaded row count is passed instead.
        /// </summary>
        public async Task<DataTable> LoadCompleteTableForOutputAsync()
        {
            var report = Report;
            if (report?.RemotePaging != true || _useLocalDataOperations)
            {
                if (BangKeDataLoader.IsUnpagedMasterStore(report?.StoreName) && Page.HasMoreData)
                    throw new InvalidOperationException("Bảng kê vượt quá giới hạn 50.000 dòng để in.");

                return GetLocalRowsForOutput();
            }

            report.OnBeforeLoad?.Invoke(report);
            var parameters = ReportProcessor.GetParams(report, this);
            string storeName = report.StoreName;
            string search = (txtTimKiem.Text ?? string.Empty).Trim();
            ReportProcessor.RemovePageParams(parameters);
            string sortColumn = _remoteSortColumn;
            bool sortDescending = _remoteSortDescending;
            int effectiveTotal = Page.Total;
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

        public void BtnF2Click()
        {
            if (btnF2.Enabled && btnF2.Visible)
            {
                btnF2_Click(this, null);
            }
        }

        /// <summary>
        /// Group node rows are not editable; any exception while reading the current row leaves the
        /// flag false, so the edit goes ahead.
        /// </summary>
        protected virtual void btnF2_Click(object sender, EventArgs e)
        {
            bool isf2Enable = false;
            try
            {
                isf2Enable = g.Rows[g.Row].IsNode;
            }
            catch { }
            if (isf2Enable)
            {
                return;
            }

            Adapter.OnEdit(ActionArgs.Form(this).Build());
        }

        /// <summary>
        /// Reads the "NgayLap" value of the current row and stops when FormEntity.IsKhoaSo returns
        /// true for that date, or when no row ID is selected. After the adapter deletes, the list
        /// reloads through the filter button; errors are logged.
        /// </summary>
        protected virtual void btnF5_Click(object sender, EventArgs e)
        {
            DateTime fd = CoreCols.GetString("NgayLap", g).ToDateTime();
            if (FormEntity.IsKhoaSo(false, fd))
            {
                return;
            }

            var id = g.ID1;
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            try
            {
                Adapter.OnDelete(ActionArgs.Form(this).Build());
                btnF6.PerformClick();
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

        protected virtual void btnF7_Click(object sender, EventArgs e)
        {
        }

        private void lblLine_Click(object sender, EventArgs e)
        {

        }

        private void SydaraFormBangKe_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Centers the indicator over the grid's client area, converting through screen coordinates
        /// into the indicator parent's coordinates and clamping at zero. For a 1209 x 491 grid and
        /// a 63 x 62 indicator the grid-relative point is (573, 214).
        /// </summary>
        private void CenterGridLoadingIndicator()
        {
            if (picLoading.IsDisposed || picLoading.Parent == null || g.IsDisposed) return;

            var clientCenter = new System.Drawing.Point(
                Math.Max(0, (g.ClientSize.Width - picLoading.Width) / 2),
                Math.Max(0, (g.ClientSize.Height - picLoading.Height) / 2));
            picLoading.Location = picLoading.Parent.PointToClient(g.PointToScreen(clientCenter));
        }

        /// <summary>
        /// Shows or hides the grid's own loading overlay and switches the filter button icon to
        /// match.
        /// </summary>
        private void SetGridLoadingIndicator(bool visible)
        {
            if (visible)
            {
                g.ShowLoading("Đang tải dữ liệu...");
                SetBtnF6Loading(true);
                return;
            }
            g.HideLoading();
            SetBtnF6Loading(false);
            if (!g.IsDisposed)
            {
                g.Invalidate();
            }
        }

        /// <summary>
        /// Can run from a background thread, so it posts itself to the button's thread; only the
        /// icon changes, the text stays the same.
        /// </summary>
        private void SetBtnF6Loading(bool isLoading)
        {
            if (btnF6 == null || btnF6.IsDisposed) return;
            if (btnF6.InvokeRequired)
            {
                btnF6.BeginInvoke(new Action(() => SetBtnF6Loading(isLoading)));
                return;
            }
            if (isLoading)
            {
                btnF6.IconChar = IconChar.CircleNotch;
                btnF6.Text = I18n.Msg.Btn_F6;
            }
            else
            {
                btnF6.IconChar = IconChar.MagnifyingGlass;
                btnF6.Text = I18n.Msg.Btn_F6;
            }
        }

        /// <summary>
        /// Called from the stream task's finally block. It posts to the UI thread and hides the
        /// indicator only when the session is still current, so a newer load keeps its indicator.
        /// The exception is ignored when the handle goes away between the check and BeginInvoke.
        /// </summary>
        private void HideGridLoadingIndicator(int activeSession)
        {
            if (IsDisposed || Disposing || !IsHandleCreated) return;
            try
            {
                BeginInvoke(new Action(() =>
                {
                    if (!IsDisposed && !Disposing && activeSession == _sessionCounter) SetGridLoadingIndicator(false);
                }));
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Starts one load session. The synchronous part, always on the UI thread, captures
        /// parameters, sort, search and dates, marks the load as running and clears the grid. The
        /// background part waits for the previous load, fetches rows through BangKeStreamLoader and
        /// binds them in batches, then finishes the grid, reports completion and may query the
        /// summary store. Cancellation and session checks at each step discard work from replaced
        /// sessions.
        /// </summary>
        private Task StartServerDataStream(AdaGrid grid, CancellationToken cancellationToken,
            int activeSession, Task previousLoadTask)
        {
            // Re-enters on the UI thread when called from elsewhere, since the setup below reads
            // controls.
            if (InvokeRequired)
            {
                return (Task)Invoke(new Func<Task>(() => StartServerDataStream(grid, cancellationToken, activeSession, previousLoadTask)));
            }

            var report = Report;
            report.OnBeforeLoad?.Invoke(report);
            var streamParams = ReportProcessor.GetParams(report, this);
            int remotePageSize = EffectiveRemotePageSize;
            if (report.RemotePaging) Page.PageSize = remotePageSize;
            string sortColumn = _remoteSortColumn;
            bool sortDescending = _remoteSortDescending;
            var loadStartedUtc = Page.LoadStartedUtc;
            string search = Page.Search ?? string.Empty;
            DateTime fromDate = report.getTuNgay != null ? report.getTuNgay() : DateTime.MinValue;
            DateTime toDate = report.getDenNgay != null ? report.getDenNgay() : DateTime.MinValue;
            Page.LoadedFromCache = false;
            Page.IsLoading = true;
            SetGridLoadingIndicator(true);
            UpdateRemotePager();
            Page.HasMoreData = true;
            // An existing bound table is emptied in place so the grid keeps its binding and
            // columns; otherwise the data source is dropped.
            if (grid.DataSource is DataTable reusableDataTable)
            {
                grid.Redraw = false;
                try
                {
                    reusableDataTable.Clear();
                    grid.LoadSubTotals();
                }
                finally
                {
                    grid.Redraw = true;
                }
            }
            else
            {
                grid.DataSource = null;
            }
            // Export and print stay disabled until UpdateLoadCompleted or UpdateLoadFailed turns
            // them back on.
            if (btnF8 != null) btnF8.Enabled = false;
            if (btnF9 != null) btnF9.Enabled = false;
            lblInfo.Visible = false;
            toolStripLabel1.Text = "đang tải";

            return Task.Run(() =>
            {
                var sw = System.Diagnostics.Stopwatch.StartNew();
                int loadedRows = 0;
                int batchNumber = 0;
                double previousBatchMilliseconds = 0;
                double firstBatchMilliseconds = 0;
                double uiMilliseconds = 0;
                BangKeStreamLoader loader = null;
                try
                {
                    // Waits for the previous session to end so two loads never write the grid at
                    // once; a failure of that task is only logged.
                    if (previousLoadTask != null)
                    {
                        var waitSw = System.Diagnostics.Stopwatch.StartNew();
                        log.Debug("[{0}{1}] Waiting for previous load: status={2}", Name, activeSession, previousLoadTask.Status);
                        try
                        {
                            previousLoadTask.Wait();
                        }
                        catch (AggregateException ex)
                        {
                            log.Warn("[{0}{1}] Previous ended with error: {2}",
                                Name, activeSession, ex.GetBaseException().Message);
                        }
                        finally
                        {
                            log.Debug("[{0}-{1}] Previous finished after {2:N0} ms: status={3}, cancellationRequested={4}, current={5}",
                                Name, activeSession, waitSw.Elapsed.TotalMilliseconds,
                                previousLoadTask.Status, cancellationToken.IsCancellationRequested,
                                _sessionCounter);
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                    var streamPlan = BangKeDataLoader.PrepareStream(
                        report, streamParams, search, sortColumn, sortDescending);
                    string storeName = streamPlan.StoreName;
                    bool paging = streamPlan.StoreSupportsPaging;
                    log.Info("[{0}] Start load, store={1}, paging={2}, range={3:d}..{4:d}", Name, storeName, paging, fromDate, toDate);
                    LogStreamParameters(activeSession, streamParams);
                    bool separateTotalCount = !string.IsNullOrWhiteSpace(report.StoreSummary);
                    if (report.RemotePaging)
                    {
                        int pageSize = remotePageSize;
                        Page.PageIndex = _remotePageIndex + 1;
                        Page.PageSize = pageSize;
                        // Page one resets the total and summary, and the total is marked pending
                        // only when a separate summary store exists. Later pages keep a known
                        // total; for example with Page.Total 2500 already known, pending stays
                        // false.
                        if (_remotePageIndex == 0)
                        {
                            Page.Total = 0;
                            _remoteTotalPending = separateTotalCount;
                            _serverSummaryLoaded = false;
                        }
                        else
                        {
                            _remoteTotalPending = Page.Total <= 0 && separateTotalCount;
                        }

                        // Page parameters go on a copy, so the summary query later reuses the
                        // unpaged streamParams.
                        var pageParams = new List<object>(streamParams);
                        ReportProcessor.SetParameter(pageParams, "@Page", SqlDbType.Int, Page.PageIndex);
                        ReportProcessor.SetParameter(pageParams, "@PageSize", SqlDbType.Int, pageSize);
                        log.Info("[{0}-{1}] Page fetch store={2}, page={3}, pageSize={4}, separateTotal={5}",
                            Name, activeSession, storeName, Page.PageIndex, pageSize, separateTotalCount);
                        LogStreamParameters(activeSession, pageParams);
                    }
                    else if (paging)
                    {
                        Page.PageSize = UserSetting.Instance.PageSizeServer > 0 ?
                                        UserSetting.Instance.PageSizeServer :
                                        1000;
                    }
                    else
                    {
                        log.Info("[{0}] Start unpaged server stream", Name);
                    }
                    // The loader receives a check against the current session and a callback run
                    // for each batch; the callback binds the first batch and the hand-off on the
                    // UI thread.
                    loader = new BangKeStreamLoader(report, Page, streamPlan, StreamingThreshold,
                        separateTotalCount, cancellationToken,
                        () => activeSession == _sessionCounter,
                        streamedBatch =>
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            double receivedMs = sw.Elapsed.TotalMilliseconds;
                            double fetchMs = receivedMs - previousBatchMilliseconds;
                            if (firstBatchMilliseconds <= 0) firstBatchMilliseconds = receivedMs;
                            // A closed form ends the load through the cancellation path instead of
                            // calling Invoke on a missing handle.
                            if (IsDisposed || !IsHandleCreated) throw new OperationCanceledException(cancellationToken);
                            loadedRows = streamedBatch.LoadedRows;
                            var uiSw = System.Diagnostics.Stopwatch.StartNew();
                            // Later batches count as applied; the first counts only if the UI bind
                            // below actually ran for this session.
                            bool batchApplied = !streamedBatch.IsFirst;
                            if (streamedBatch.IsFirst)
                            {
                                Invoke(new Action(() =>
                                {
                                    if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested) return;
                                    ApplyRowNumberOffset(grid);
                                    // Binds a copy of the first batch so the grid's table is
                                    // separate from the batch table the loader keeps filling.
                                    ReportProcessor.BindData(report, this, grid, streamedBatch.Table.Copy());
                                    UpdateGridSortGlyph(_remoteSortColumn, _remoteSortDescending);
                                    toolStripLabel1.Text = $"đang tải {loadedRows} dữ liệu";
                                    batchApplied = true;
                                }));
                            }
                            if (streamedBatch.NeedsHandoff)
                            {
                                bool handoffApplied = false;
                                Invoke(new Action(() =>
                                {
                                    if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested) return;
                                    ApplyRowNumberOffset(grid);
                                    ReportProcessor.BindData(report, this, grid, loader.MainTable);
                                    toolStripLabel1.Text = $"đang tải {loadedRows} dữ liệu";
                                    handoffApplied = true;
                                }));
                                // A hand-off skipped because the session changed must not
                                // continue, so it ends the load as cancelled.
                                if (!handoffApplied) throw new OperationCanceledException(cancellationToken);
                                // Called only after the grid is bound to MainTable, so the loader
                                // appends to the table the grid shows.
                                loader.HandOffToGrid();
                            }
                            uiSw.Stop();
                            uiMilliseconds += uiSw.Elapsed.TotalMilliseconds;
                            if (batchApplied)
                            {
                                batchNumber++;
                                previousBatchMilliseconds = sw.Elapsed.TotalMilliseconds;
                                log.Info("[{0}] Stream batch {1}: {2} rows, total {3}, fetch {4:N0} ms, UI {5:N0} ms",
                                    Name, batchNumber, streamedBatch.Table.Rows.Count, loadedRows, fetchMs,
                                    uiSw.Elapsed.TotalMilliseconds);
                            }
                        });
                    bool resultTruncated = loader.Load();
                    // A stale remote page returns quietly; the finally block still runs, but the
                    // indicator is hidden only for the current session.
                    if (report.RemotePaging && activeSession != _sessionCounter) return;
                    cancellationToken.ThrowIfCancellationRequested();
                    var finishSw = System.Diagnostics.Stopwatch.StartNew();
                    FinishStreamGrid(grid, report, loader, activeSession, cancellationToken);
                    finishSw.Stop();
                    uiMilliseconds += finishSw.Elapsed.TotalMilliseconds;
                    cancellationToken.ThrowIfCancellationRequested();
                    sw.Stop();
                    log.Info("[{0}] Stream completed: {1} rows in {2:N0} ms total; first batch {3:N0} ms; UI {4:N0} ms; background {5:N0} ms",
                        Name, loadedRows, (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds,
                        firstBatchMilliseconds, uiMilliseconds, Math.Max(0, sw.Elapsed.TotalMilliseconds - uiMilliseconds));
                    bool loadOutcomeTruncated = resultTruncated;
                    // The truncated flag is passed twice, so a result cut at the cap also leaves
                    // Page.HasMoreData set.
                    UpdateLoadCompleted(activeSession, grid, resultTruncated, loadOutcomeTruncated);
                    // The summary (totals and TotalRows) loads once per filter and again on page 1,
                    // because ReloadData and page 1 clear _serverSummaryLoaded and other pages do
                    // not. It runs off the stream task
                    // and is dropped by PostLoadMetadata if the session has changed by then.
                    if (report.RemotePaging && !_useLocalDataOperations &&
                        !_serverSummaryLoaded && !string.IsNullOrWhiteSpace(report.StoreSummary))
                    {
                        // Not awaited: rows show before totals arrive, and PostLoadMetadata drops
                        // the result if the session has moved on.
                        Task.Run(() =>
                        {
                            var summary = BangKeDataLoader.LoadSummary(report.StoreSummary, streamParams);
                            PostLoadMetadata(activeSession, cancellationToken,
                                () => ApplyServerSummaryResult(grid, summary));
                        });
                    }
                }
                catch (OperationCanceledException)
                {
                    sw.Stop();
                    log.Debug("[{0}-{1}] Observed cancellation and is exiting: currentSession={2}, cancellationRequested={3}",
                        Name, activeSession, _sessionCounter, cancellationToken.IsCancellationRequested);
                    log.Info("[{0}] Load cancelled after {1} rows in {2:N0} ms",
                        Name, loadedRows, sw.Elapsed.TotalMilliseconds);
                }
                catch (Exception ex)
                {
                    sw.Stop();
                    // Any exception after cancellation was requested is treated as a cancellation
                    // and not reported as a failure.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        log.Debug("[{0}-{1}] Exiting after cancellation with {2}: currentSession={3}",
                            Name, activeSession, ex.GetType().Name, _sessionCounter);
                        log.Info("[{0}] Load cancelled after {1} rows in {2:N0} ms ({3})",
                            Name, loadedRows, sw.Elapsed.TotalMilliseconds, ex.Message);
                        return;
                    }
                    log.Error("[{0}] Load failed after {1} rows in {2:N0} ms: {3}",
                        Name, loadedRows, sw.Elapsed.TotalMilliseconds, ex.Message, ex);
                    UpdateLoadFailed(activeSession, loadedRows, ex);
                }
                finally
                {
                    HideGridLoadingIndicator(activeSession);
                }
            });
        }

        /// <summary>
        /// Numbers rows continuously across server pages: zero-based page 2 with page size 1000
        /// gives offset 2000, so its first row shows as 2001. Unpaged loads start at zero.
        /// </summary>
        private void ApplyRowNumberOffset(AdaGrid grid)
        {
            if (Report?.RemotePaging ?? false)
            {
                grid.RowNumberOffset = _remotePageIndex * Page.PageSize;
            }
            else
            {
                grid.RowNumberOffset = 0;
            }
        }

        /// <summary>
        /// Completes the grid on the UI thread. If the loader never handed off, the whole MainTable
        /// is bound now. If it did, the tail rows are appended to the bound table, the active sort
        /// is applied again, and subtotals and colors are recomputed with redraw off.
        /// </summary>
        private void FinishStreamGrid(AdaGrid grid, ReportDef report, BangKeStreamLoader loader,
            int activeSession, CancellationToken cancellationToken)
        {
            if (loader.MainTable == null || IsDisposed || !IsHandleCreated) return;
            Invoke(new Action(() =>
            {
                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested) return;
                ApplyRowNumberOffset(grid);
                if (!loader.HasHandedOff)
                {
                    ReportProcessor.BindData(report, this, grid, loader.MainTable);
                    return;
                }
                if (loader.TailTable == null || loader.TailTable.Rows.Count == 0) return;
                grid.Redraw = false;
                try
                {
                    loader.AppendTailToGridTable();
                    Column currentSort = grid.SortColumn;
                    if (currentSort != null && currentSort.Sort != SortFlags.None)
                        grid.Sort(currentSort.Sort, currentSort.Index);
                    grid.LoadSubTotals();
                    grid.ApplyColor();
                }
                finally
                {
                    grid.Redraw = true;
                }
            }));
        }

        /// <summary>
        /// Reads the flat parameter list in groups of three, logging the first item as the name and
        /// the third as the value. Null, DBNull and blank values are skipped, so only filters that
        /// carry a value appear.
        /// </summary>
        private void LogStreamParameters(int activeSession, List<object> parameters)
        {
            if (parameters == null) return;
            var values = new List<string>();
            for (int i = 0; i + 2 < parameters.Count; i += 3)
            {
                object value = parameters[i + 2];
                if (value == null || ReferenceEquals(value, DBNull.Value)) continue;
                string text = value.ToString();
                if (string.IsNullOrWhiteSpace(text)) continue;
                values.Add($"{parameters[i]}={text}");
            }
            log.Info("[{0}-{1}] Start stream: {2}", Name, activeSession, string.Join("; ", values));
        }

        /// <summary>
        /// Cancel runs the token's registered callbacks on the calling thread, so it is done on the
        /// thread pool to keep them off the UI thread. A source already cancelled or missing is
        /// skipped, and a disposed source is ignored.
        /// </summary>
        private void CancelLoad(CancellationTokenSource cancellation)
        {
            int cancelledSession = _sessionCounter;
            if (cancellation == null || cancellation.IsCancellationRequested)
            {
                log.Debug("[{0}-{1}] Cancellation skipped noSource={2}, alreadyRequested={3}",
                    Name, cancelledSession, cancellation == null,
                    cancellation != null && cancellation.IsCancellationRequested);
                return;
            }

            log.Debug("[{0}-{1}] Queuing cancellation taskStatus={2}",
                Name, cancelledSession, _activeLoadTask.Status);
            Task.Run(() =>
            {
                var cancelSw = System.Diagnostics.Stopwatch.StartNew();
                try
                {
                    cancellation.Cancel();
                    log.Debug("[{0}-{1}] Cancellation finished after {2:N0} ms",
                        Name, cancelledSession, cancelSw.Elapsed.TotalMilliseconds);
                }
                catch (ObjectDisposedException)
                {
                    log.Debug("[{0}-{1}] Cancellation source already disposed", Name, cancelledSession);
                }
            });
        }

        /// <summary>
        /// Final UI update for a successful session: clears the loading state, refreshes the pager,
        /// re-enables buttons, checks for local mode and writes the status text. For remote paging
        /// on zero-based page 1 with size 1000, 1000 loaded rows and total 2500, the range reads
        /// 1,001-2,000 / 2,500; the end is clamped to the total.
        /// </summary>
        private void UpdateLoadCompleted(int activeSession, AdaGrid grid, bool resultTruncated = false,
            bool hasMoreData = false)
        {
            if (IsDisposed || !IsHandleCreated) return;
            Action update = () =>
            {
                if (activeSession != _sessionCounter) return;
                Page.IsLoading = false;
                SetGridLoadingIndicator(false);
                Page.HasMoreData = hasMoreData;
                UpdateRemotePager();
                btnF6.Enabled = true;
                if (btnF8 != null) btnF8.Enabled = true;
                if (btnF9 != null) btnF9.Enabled = true;
                var table = grid.DataSource as DataTable;
                int loadedRows = table?.Rows.Count ?? 0;
                UpdateLocalDataOperations(grid, loadedRows);
                log.Info("[{0}] Load completed with {1} rows", Name, loadedRows);
                if (activeSession == _sessionCounter)
                {
                    lblInfo.Visible = false;
                    if (Report?.RemotePaging ?? false)
                    {
                        int start = _remotePageIndex * Page.PageSize + 1;
                        int end = loadedRows > 0 ? start + loadedRows - 1 : 0;
                        if (Page.Total > 0)
                        {
                            end = Math.Min(end, Page.Total);
                        }

                        string rangeText = Page.Total > 0
                            ? $"{start:N0}-{end:N0} / {Page.Total:N0} dòng"
                            : $"{loadedRows:N0} dòng";
                        // Appends the sort column's caption, or its name when there is no caption,
                        // and the direction, unless local mode owns sorting.
                        string sortText = _useLocalDataOperations || string.IsNullOrEmpty(_remoteSortColumn)
                            ? string.Empty
                            : $" • {(grid.Cols.Contains(_remoteSortColumn) && !string.IsNullOrEmpty(grid.Cols[_remoteSortColumn].Caption) ? grid.Cols[_remoteSortColumn].Caption : _remoteSortColumn)}{(_remoteSortDescending ? " DESC" : " ASC")}";
                        toolStripLabel1.Text = rangeText + sortText +
                            (_remoteTotalPending ? " • đang tính tổng" : string.Empty);
                        toolStripLabel1.ToolTipText = BuildServerSummaryText();
                        if (!_useLocalDataOperations)
                        {
                            ApplyServerSummaryFooter(grid);
                            UpdateGridSortGlyph(_remoteSortColumn, _remoteSortDescending);
                        }
                    }
                    else
                    {
                        toolStripLabel1.ToolTipText = string.Empty;
                        toolStripLabel1.Text = resultTruncated
                            ? string.Format("Đã tải {0:N0} dòng (giới hạn 50.000).", loadedRows)
                            : string.Format("Đã tải {0:N0} dòng", loadedRows);
                    }
                }
            };
            if (InvokeRequired)
                Invoke(update);
            else
                update();
        }

        /// <summary>
        /// Posts metadata updates such as summary results to the UI thread and drops them once the
        /// form closes, the token is cancelled or another session has started.
        /// </summary>
        private void PostLoadMetadata(int activeSession, CancellationToken token, Action update)
        {
            if (IsDisposed || Disposing || !IsHandleCreated || token.IsCancellationRequested) return;
            try
            {
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || Disposing || activeSession != _sessionCounter ||
                        token.IsCancellationRequested) return;
                    update();
                    UpdateRemotePager();
                }));
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Stores the summary and, when it has a TotalRows value, makes that the total and clears
        /// the pending flag. Without it the flag is cleared anyway so the pager does not stay
        /// locked. A newly known total can prove the page complete: 800 rows loaded with TotalRows
        /// 800 and page size 1000 switches to local mode.
        /// </summary>
        private void ApplyServerSummaryResult(AdaGrid grid, DataTable summary)
        {
            _serverSummaryLoaded = summary != null;
            _serverSummary = summary;
            if (summary != null && summary.Rows.Count > 0 &&
                summary.Columns.Contains("TotalRows") && summary.Rows[0]["TotalRows"] != DBNull.Value)
            {
                int total = Convert.ToInt32(summary.Rows[0]["TotalRows"]);
                Page.Total = total;
                _remoteTotalPending = false;
                if (!Page.IsLoading)
                {
                    int loadedRows = grid.Table == null ? 0 : grid.Table.Rows.Count;
                    // Start is zero for an empty page, so an empty result reads 0-0 / total.
                    int start = loadedRows == 0 ? 0 : _remotePageIndex * Page.PageSize + 1;
                    string sortText = _useLocalDataOperations || string.IsNullOrEmpty(_remoteSortColumn)
                        ? string.Empty
                        : $" • {(grid.Cols.Contains(_remoteSortColumn) && !string.IsNullOrEmpty(grid.Cols[_remoteSortColumn].Caption) ? grid.Cols[_remoteSortColumn].Caption : _remoteSortColumn)}{(_remoteSortDescending ? " DESC" : " ASC")}";
                    toolStripLabel1.Text = string.Format("{0:N0}-{1:N0} / {2:N0} dòng",
                        start, loadedRows == 0 ? 0 : start + loadedRows - 1, total) + sortText;
                }
            }
            else if (_remoteTotalPending)
            {
                _remoteTotalPending = false;
            }
            if (!Page.IsLoading)
            {
                int loadedRows = grid.Table == null ? 0 : grid.Table.Rows.Count;
                UpdateLocalDataOperations(grid, loadedRows);
            }
            if (!_useLocalDataOperations)
            {
                ApplyServerSummaryFooter(grid);
            }
            toolStripLabel1.ToolTipText = _useLocalDataOperations
                ? string.Empty
                : summary == null ? "Không tải được." : BuildServerSummaryText();
        }

        /// <summary>
        /// Returns to server mode for a new query: server search comes back for remote reports and
        /// view filters and sorts from local mode are cleared.
        /// </summary>
        private void ResetLocalDataOperations()
        {
            _useLocalDataOperations = false;
            if (Report?.RemotePaging ?? false)
            {
                txtTimKiem.OnRemoteSearch = SearchRemoteData;
            }
            if (g.DataSource is DataTable table)
            {
                table.DefaultView.RowFilter = string.Empty;
                table.DefaultView.Sort = string.Empty;
            }
        }

        /// <summary>
        /// Switches to local mode only on the first remote page, with no search, once loading is
        /// done. The page is complete when its rows reach a known total, or when the total is
        /// unknown and the page came back short; size 1000 with 640 rows counts as complete. Local
        /// mode then drops the server summary for the grid's own subtotals and sets the total from
        /// the rows.
        /// </summary>
        private void UpdateLocalDataOperations(AdaGrid grid, int loadedRows)
        {
            if (_useLocalDataOperations ||
                Report?.RemotePaging != true || Page.IsLoading || _remotePageIndex != 0 ||
                !string.IsNullOrWhiteSpace(Page.Search) || grid == null)
                return;

            bool completeSnapshot = Page.Total > 0
                ? loadedRows >= Page.Total
                : loadedRows < Math.Max(1, Page.PageSize);
            if (!completeSnapshot) return;

            _useLocalDataOperations = true;
            txtTimKiem.OnRemoteSearch = null;
            grid.RowNumberOffset = 0;
            _serverSummary = null;
            _serverSummaryLoaded = false;
            grid.ClearServerSummaryFooter();
            grid.LoadSubTotals();
            if (Page.Total <= 0) Page.Total = loadedRows;
            _remoteTotalPending = false;
            UpdateRemotePager();
            grid.Invalidate();
        }

        /// <summary>
        /// Builds the tooltip from the summary's first row, one entry per subtotal column present
        /// and not null, formatted with thousands separators. For example, columns SoTien 1500000
        /// and SoLuong 20 give SoTien: 1,500,000 • SoLuong: 20 after the fixed prefix.
        /// </summary>
        private string BuildServerSummaryText()
        {
            if (_serverSummary == null || _serverSummary.Rows.Count == 0 || Report == null)
                return string.Empty;

            var row = _serverSummary.Rows[0];
            var parts = new List<string>();
            foreach (string column in GetServerSummaryColumnNames(g))
            {
                if (_serverSummary.Columns.Contains(column) && row[column] != DBNull.Value)
                {
                    parts.Add(string.Format("{0}: {1:N0}", column, row[column]));
                }
            }
            return parts.Count == 0 ? string.Empty : "Toàn bộ dữ liệu: " + string.Join(" • ", parts);
        }

        /// <summary>
        /// Writes the server totals into the grid footer now and once more through the grid's
        /// message queue; the queued pass runs only while the report still pages remotely and local
        /// mode is off.
        /// </summary>
        private void ApplyServerSummaryFooter(AdaGrid grid)
        {
            if (_useLocalDataOperations || _serverSummary == null || Report == null || grid == null || grid.IsDisposed) return;
            grid.ApplyServerSummaryFooter(_serverSummary, GetServerSummaryColumnNames(grid));
            if (grid.IsHandleCreated)
            {
                grid.BeginInvoke(new Action(() =>
                {
                    if (!grid.IsDisposed && (Report?.RemotePaging ?? false) && !_useLocalDataOperations)
                    {
                        grid.ApplyServerSummaryFooter(_serverSummary, GetServerSummaryColumnNames(grid));
                    }
                }));
            }
        }

        /// <summary>
        /// Uses the grid's configured subtotal columns, without blanks or case-insensitive
        /// duplicates, as a materialized list.
        /// </summary>
        private static IEnumerable<string> GetServerSummaryColumnNames(AdaGrid grid)
        {
            if (grid == null)
                return Enumerable.Empty<string>();
            return grid.Options.GetSubTotalCols()
                .Select(column => column.ColName)
                .Where(columnName => !string.IsNullOrWhiteSpace(columnName))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Ends a failed session on the UI thread: clears loading, marks no more data, re-enables
        /// buttons and shows the row count and error message. Stale sessions are ignored.
        /// </summary>
        private void UpdateLoadFailed(int activeSession, int loadedRows, Exception exception)
        {
            if (IsDisposed || !IsHandleCreated) return;
            Action update = () =>
            {
                if (activeSession != _sessionCounter) return;
                Page.IsLoading = false;
                SetGridLoadingIndicator(false);
                UpdateRemotePager();
                Page.HasMoreData = false;
                btnF6.Enabled = true;
                if (btnF8 != null) btnF8.Enabled = true;
                if (btnF9 != null) btnF9.Enabled = true;
                toolStripLabel1.Text = string.Format("tải thất bại sau {0} dữ liệu: {1}", loadedRows, exception.Message);
            };
            if (InvokeRequired)
                Invoke(update);
            else
                update();
        }

        /// <summary>
        /// Disposes the designer component container, which owns the tooltip, context menus and
        /// template menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the form's controls and wires their events. KeyPreview is on so the
        /// form's key handler sees function keys first; the import button and loading label start
        /// hidden, and the grid's selection mode set here is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrineVo.SydaraFormBangKe));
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
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.dtpNgay = new PrineVo.SydaraDateRangePickerEditor();
            this.btnF6 = new FontAwesome.Sharp.NormalButton();
            this.g = new PrineVo.AdaGrid();
            this.pnlFilter = new PrineVo.SydaraPanel();
            this.ctmFrmTemplate = new PrineVo.FlatSettingMenuStrip(this.components);
            this.picLoading = new System.Windows.Forms.Label();
            this.pnTop.SuspendLayout();
            this.tlsBottom.SuspendLayout();
            this.ctmMenuMore.SuspendLayout();
            this.flpDateRangeFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // pnTop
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
            // btnESC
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
            // btnMoRong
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
            // btnF9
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
            // btnF5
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
            // btnF2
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
            // btnF3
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
            // btnCoppy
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
            // btnF8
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
            // btnF7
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
            // tlsBottom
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
            this.btnShowExportProgress,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.btnEditExcel});
            this.tlsBottom.Location = new System.Drawing.Point(-1, 579);
            this.tlsBottom.Name = "tlsBottom";
            this.tlsBottom.Size = new System.Drawing.Size(1217, 25);
            this.tlsBottom.TabIndex = 1;
            this.tlsBottom.Text = "toolStrip1";
            // btnXuatDataGrid
            this.btnXuatDataGrid.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnXuatDataGrid.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnXuatDataGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXuatDataGrid.IconSize = 32;
            this.btnXuatDataGrid.Name = "btnXuatDataGrid";
            this.btnXuatDataGrid.Size = new System.Drawing.Size(101, 22);
            this.btnXuatDataGrid.Text = "Xuất excel";
            this.btnXuatDataGrid.Click += new System.EventHandler(this.btnXuatDataGrid_Click);
            // btnShowExportProgress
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
            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // toolStripLabel1
            this.toolStripLabel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.toolStripLabel1.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(510, 22);
            this.toolStripLabel1.Text = "Nhấn đôi chuột vào dòng lên lưới để mở chứng từ gốc hoặc xem chi tiết";
            // btnEditExcel
            this.btnEditExcel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnEditExcel.IconChar = FontAwesome.Sharp.IconChar.FileEdit;
            this.btnEditExcel.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnEditExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnEditExcel.IconSize = 32;
            this.btnEditExcel.Name = "btnEditExcel";
            this.btnEditExcel.Size = new System.Drawing.Size(141, 22);
            this.btnEditExcel.Text = "Chỉnh mẫu excel";
            this.btnEditExcel.Click += new System.EventHandler(this.btnEditExcel_Click);
            // tlslbl4
            this.tlslbl4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl4.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl4.Name = "tlslbl4";
            this.tlslbl4.Size = new System.Drawing.Size(370, 22);
            this.tlslbl4.Text = "Nhấn đôi chuột lên lưới hoặc nhấn phím F2 để chỉnh sửa chứng từ";
            // line1
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(6, 25);
            // tlslbl1
            this.tlslbl1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl1.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl1.Name = "tlslbl1";
            this.tlslbl1.Size = new System.Drawing.Size(92, 22);
            this.tlslbl1.Text = "toolStripLabel2";
            this.tlslbl1.Visible = false;
            // line2
            this.line2.Name = "line2";
            this.line2.Size = new System.Drawing.Size(6, 25);
            // tlslbl2
            this.tlslbl2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl2.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl2.Name = "tlslbl2";
            this.tlslbl2.Size = new System.Drawing.Size(92, 22);
            this.tlslbl2.Text = "toolStripLabel2";
            this.tlslbl2.Visible = false;
            // tlstxt1
            this.tlstxt1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlstxt1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlstxt1.Name = "tlstxt1";
            this.tlstxt1.Size = new System.Drawing.Size(100, 25);
            this.tlstxt1.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tlstxt1.Visible = false;
            // tlslbl3
            this.tlslbl3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlslbl3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl3.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl3.Name = "tlslbl3";
            this.tlslbl3.Size = new System.Drawing.Size(92, 22);
            this.tlslbl3.Text = "toolStripLabel2";
            this.tlslbl3.Visible = false;
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // lblInfo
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
            // lblLine
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(-4, 46);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(2621, 1);
            this.lblLine.TabIndex = 99999;
            this.lblLine.Tag = "N";
            this.lblLine.Click += new System.EventHandler(this.lblLine_Click);
            // ctmMenuMore
            this.ctmMenuMore.BackColor = System.Drawing.Color.White;
            this.ctmMenuMore.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMoreDrillDown});
            this.ctmMenuMore.Name = "ctmMenuBottom";
            this.ctmMenuMore.Size = new System.Drawing.Size(115, 32);
            // tlsMoreDrillDown
            this.tlsMoreDrillDown.IconChar = FontAwesome.Sharp.IconChar.None;
            this.tlsMoreDrillDown.IconColor = System.Drawing.Color.Black;
            this.tlsMoreDrillDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsMoreDrillDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMoreDrillDown.Name = "tlsMoreDrillDown";
            this.tlsMoreDrillDown.Size = new System.Drawing.Size(114, 28);
            this.tlsMoreDrillDown.Tag = "n";
            this.tlsMoreDrillDown.Text = "Xem";
            this.tlsMoreDrillDown.Click += new System.EventHandler(this.tlsMoreDrillDown_Click);
            // flpDateRangeFilter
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
            // btnShowFilter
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
            // txtTimKiem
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
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // dtpNgay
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
            // btnF6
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
            // g
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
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
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.FocusRow;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Counter;
            this.g.Size = new System.Drawing.Size(1209, 491);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 79;
            this.g.SizeChanged += new System.EventHandler(this.g_SizeChanged);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // pnlFilter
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
            // ctmFrmTemplate
            this.ctmFrmTemplate.BackColor = System.Drawing.Color.White;
            this.ctmFrmTemplate.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctmFrmTemplate.HasTlsGenExcel = false;
            this.ctmFrmTemplate.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmFrmTemplate.Name = "ctmFrmTemplate";
            this.ctmFrmTemplate.OnAudit = null;
            this.ctmFrmTemplate.Size = new System.Drawing.Size(221, 270);
            // picLoading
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
            // SydaraFormBangKe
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
        /// Clicking the page-size label opens the custom size dialog only when not loading and the
        /// report pages remotely.
        /// </summary>
        private void PageSizeLabel_Click(object sender, EventArgs e)
        {
            if (!Page.IsLoading && Report?.RemotePaging == true)
            {
                PromptCustomPageSize();
            }
        }

        /// <summary>
        /// Controls created in InitializeComponent; public and protected ones are open to
        /// subclasses and other forms.
        /// </summary>
        public AdaGrid g;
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
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        public FontAwesome.Sharp.IconMenuItem tlsMoreDrillDown;
        public System.Windows.Forms.ContextMenuStrip ctmMenuMore;
        private FontAwesome.Sharp.IconToolStripButton btnEditExcel;
        private System.Windows.Forms.Label lblInfo;
        protected FontAwesome.Sharp.IconButton btnShowFilter;
        private FontAwesome.Sharp.SecondaryButton btnESC;
        private FontAwesome.Sharp.SecondaryButton btnMoRong;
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
        private System.Windows.Forms.Label picLoading;
        private System.ComponentModel.IContainer components = null;
    }
}
