/*
 * Runs a grid cell editor for FlatGrid and AdaGrid cells: a borderless text box and a dropdown
 * button in a painted frame, plus a popup list grid. The list grid is bound through one
 * BindingSource to a DataTable. Rows come from a lookup, a stored procedure or SQL text with
 * parameters, a fetch function, or a table set directly; SydaraComboDataLoader loads them,
 * blocking or on a background task, and a shared generation counter drops any result that was
 * superseded. Typed text is either filtered locally or, after a debounce, sent to the source as
 * the search text. BeginCellEdit or StartEditAdaGrid opens an edit session. Commit keys, clicks
 * and focus loss all go through CommitCurrentAndFinish, which resolves the text to a row and hands
 * the value back to the owning grid; Escape and outside clicks go through CancelEditAndFinish.
 * Parameters fed by other combos are watched through their ValueChanged events, and a change drops
 * the cached table so the list reloads on next use.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo.Controls.Dropdown;
using PrineVo.Custom.SydaraDropdown;
using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo
{
    /// <summary>
    /// Editor combo "kiểu Excel" cho FlatGrid: ô nhập + nút dropdown cố định,
    /// dropdown list mở xuống bên dưới một cách độc lập.
    /// Danh mục/lookup:
    ///   - WithColumns("MA,TEN", "MA,NAME", "75,180")
    ///   - WithComboKey("Combo_xxx"), AddStore("...") + AddParams(...), AddSQL("SELECT...")
    ///   - LocalFilterOnly = true: không truy vấn DB khi gõ (filter DataView tại chỗ).
    /// </summary>
    [ToolboxItem(false), DefaultEvent(nameof(aaItemChanged))]
    public class FlatGridComboEditor : UserControl, IComboSettingProvider
    {
        private PopupEditor popup;
        private SydaraComboDropdown dropdown;
        /// <summary>
        /// Sits between the dropdown grid and the data; each DoSetDataSource wraps the new table in
        /// a fresh DataView, so local filters act on the view and never touch the table's rows.
        /// </summary>
        private readonly BindingSource _bindingSource;
        /// <summary>
        /// Restarted on every remote-search keystroke; on its tick the search runs only if the text
        /// still equals _pendingSearchText, so a burst of typing makes one request.
        /// </summary>
        private readonly System.Windows.Forms.Timer _searchDebounceTimer;
        /// <summary>
        /// Token source of the fetch now in flight, linked to _cts. CancelActiveFetch clears it
        /// before cancelling, and the fetch's own finally block disposes it.
        /// </summary>
        private CancellationTokenSource _fetchCts;
        private SydaraComboDataLoader _dataLoader;
        /// <summary>
        /// Current list table. A null value means nothing is cached, so the next open or search
        /// fetches again.
        /// </summary>
        private DataTable _dataSource;
        /// <summary>
        /// True when the editor made _dataSource itself (a loader result or a copy made for the
        /// blank row); only then is the table disposed when replaced or on dispose. Tables assigned
        /// through DataSource are never owned.
        /// </summary>
        private bool _ownsDataSource;
        /// <summary>
        /// Row and item of the last selection; SelectedItemMatchesCode makes them count only while
        /// the box text still equals the item's value.
        /// </summary>
        private DataRow _selectedRow;
        private SelectedCodeNameItem _selectedItem;
        private string _defaultComboKey;
        /// <summary>
        /// True only when the last paged fetch returned at least _fetchLimit rows; scrolling to the
        /// end of the list then asks for a bigger page.
        /// </summary>
        private bool _hasMoreData;
        private bool _isFetching;
        /// <summary>
        /// Raised by every fetch start and every edit start. A fetch keeps its own id and drops its
        /// result when this counter has moved on, so only the newest request can reach the list.
        /// </summary>
        private long _fetchGeneration;
        /// <summary>
        /// Id and search text of the fetch in flight (id 0 when none). A repeat request for the
        /// same text is skipped, and a commit checks whether the list shown matches the typed text.
        /// </summary>
        private long _activeFetchRequestId;
        private string _activeFetchText;
        /// <summary>
        /// Search text of the last table loaded from the source. TriggerFilterData fetches again
        /// when the search differs; LoadData(force) sets it to null.
        /// </summary>
        private string _lastFetchedText;
        private string _pendingSearchText;
        /// <summary>
        /// Text to highlight once a show-all list is filled. It is consumed (set to null) after
        /// use, either right after the popup opens or when the fetch completes.
        /// </summary>
        private string _showAllHighlightValue;
        /// <summary>
        /// Set around programmatic writes to txtCode so TxtCode_TextChanged does not treat them as
        /// typing.
        /// </summary>
        private bool _preparingEdit;
        /// <summary>
        /// True while the initial cell value is being matched to a row. The next
        /// NotifySelectionChanged only clears it and raises no events, so opening an edit never
        /// fires a selection.
        /// </summary>
        private bool _resolvingInitialValue;
        /// <summary>
        /// Set by typing, arrow navigation, list clicks and add-new. It decides whether a commit
        /// takes the popup's selected row and whether an unchanged selection still raises
        /// notifications.
        /// </summary>
        private bool _hasUserTypedOrNavigated;
        /// <summary>
        /// Lookup wiring state: _isLookupAttached means the add-new and list handlers are
        /// installed; _pendingInitLookup means a LookupKey waits to be turned into a lookup.
        /// </summary>
        private bool _isLookupAttached;
        private bool _pendingInitLookup;
        /// <summary>
        /// Re-entry guard shared by commit and cancel; OnLeave and the key handlers also read it,
        /// so one key press or focus change cannot start a second commit while one is running.
        /// </summary>
        private bool _isCommittingOrClosing;
        /// <summary>
        /// Edit starts with an empty box and a full list. On AdaGrid, if no selection was made the
        /// cell keeps InitialCellValue on commit or cancel.
        /// </summary>
        private bool _clearOnShow;
        private Color? customThemeColor;
        private SydaraLookup _lookup;
        private Type _lookupKey;
        /// <summary>
        /// Called from NotifySelectionChanged with SelectedRow, while the FlatGrid's
        /// SelectingComboRow points at the editing row.
        /// </summary>
        public Action<DataRow> OnSelectedItem;
        internal IconButton btnDropDown;
        private Panel pnlInputHost;
        internal TextBox txtCode;
        /// <summary>
        /// Polls every 120 ms while the popup is open, because the popup does not close itself
        /// (AutoClose is false).
        /// </summary>
        private System.Windows.Forms.Timer timerOutsideClick;
        /// <summary>
        /// Set by SelectFirstItem when no table is loaded yet; the next completed fetch then picks
        /// the first row if nothing is selected.
        /// </summary>
        private bool _pendingSelectFirstItem;
        private DataTable _sourceTable;
        /// <summary>
        /// Id of the fetch started by scrolling to the bottom; with _loadMoreTopRow and
        /// _loadMoreSelectedRow it lets that result restore the list's scroll and selection.
        /// </summary>
        private long _loadMoreRequestId;
        /// <summary>
        /// Counts notifications that actually fired. Comparing it with _selectionsAtEditStart tells
        /// whether anything was chosen during the current AdaGrid edit.
        /// </summary>
        private int _selectionNotifications;
        /// <summary>
        /// Raised at each edit start; deferred actions and awaited lookups capture it and give up
        /// when it has changed.
        /// </summary>
        private int _editSession;
        private int _selectionsAtEditStart;
        /// <summary>
        /// True when arrow keys moved the list selection after the last keystroke; the popup row is
        /// then accepted even if a search is still pending.
        /// </summary>
        private bool _navigatedAfterTyping;
        /// <summary>
        /// Lives as long as the editor; every fetch token is linked to it, so
        /// DisposeRuntimeResources cancels all fetches at once.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Columns last resolved for the list; _defaultColViews holds those given by WithColumns,
        /// WithHeaderWidth or SetColViews and is only a fallback in ResolveColViews.
        /// </summary>
        private List<ColView> _columns = new List<ColView>();
        private List<ColView> _defaultColViews = new List<ColView>();
        /// <summary>
        /// Column names used by local search, computed from _dataSource on first use and cleared
        /// whenever the table instance changes.
        /// </summary>
        private readonly List<string> _filterColumns = new List<string>();
        public SqlParams sqlParams = new SqlParams();
        /// <summary>
        /// Maps the Name of a linked control to the parameter it feeds, case-insensitively. Cascade
        /// events find their parameter through ValueChangeEventArgs.ComboName; a second control
        /// with the same name replaces the first entry.
        /// </summary>
        private readonly Dictionary<string, string> _obsParamsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Handlers kept per provider so they can be removed in DisposeRuntimeResources; a provider
        /// is subscribed at most once.
        /// </summary>
        private readonly Dictionary<SydaraComboBox, EventHandler<ValueChangeEventArgs>> _adaCascadeSubs = new Dictionary<SydaraComboBox, EventHandler<ValueChangeEventArgs>>();
        private readonly Dictionary<FlatGridComboEditor, EventHandler<ValueChangeEventArgs>> _flatCascadeSubs = new Dictionary<FlatGridComboEditor, EventHandler<ValueChangeEventArgs>>();
        /// <summary>
        /// Row cap sent with each request. TriggerFilterData resets it to 200 and each scroll to
        /// the end adds 200, giving 400, 600 and so on.
        /// </summary>
        private int _fetchLimit = 200;
        /// <summary>
        /// Fetch mode the loader chose last time, passed back on the next request. It is volatile
        /// because the background fetch writes it, and it is reset to Unknown whenever the source
        /// or its parameters change.
        /// </summary>
        private volatile PrineVo.Controls.Dropdown.ComboFetchMode _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
        /// <summary>
        /// Width is recomputed from the columns by RenderDropdownColumns; height is at least 160
        /// through DropDownHeight.
        /// </summary>
        private int _dropDownWidth = 420;
        private int _dropDownHeight = 310;
        /// <summary>
        /// Empty means the frame is drawn in the theme or grey color at 1.5 px depending on focus;
        /// a grid line color set at edit start is drawn at 1 px instead.
        /// </summary>
        private Color cellEditBorderColor = Color.Empty;

        /// <summary>
        /// Grid cell being edited, -1 when none; EditWasLeft compares it with the grid's current
        /// cell.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int EditingRowIndex { get; private set; } = -1;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int EditingColIndex { get; private set; } = -1;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditingColName { get; private set; } = string.Empty;

        /// <summary>
        /// Cell text when the edit began; it is restored after a failed lookup that does not move,
        /// and AdaGrid clear-on-show edits fall back to it.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string InitialCellValue { get; private set; } = string.Empty;

        [DefaultValue("Code")]
        public string ValueColumnName { get; set; } = "Code";

        [DefaultValue("Name")]
        public string DisplayColumnName { get; set; } = "Name";

        public bool FetchOnCascade { get; set; } = true;

        public bool AllowEdit { get; set; } = true;

        public event EventHandler aaItemChanged = delegate { };

        /// <summary>
        /// Raised after each notified selection with this editor's Name. Other editors linked by
        /// AddParams or UpdateParam receive it as a cascade.
        /// </summary>
        public event EventHandler<ValueChangeEventArgs> ValueChanged = delegate { };

        private IContainer components = null;
        /// <summary>
        /// Started by StartLoadTiming; LoadTimingElapsed gives -1 until then, so log lines show
        /// "+-1 ms" when timing was never started.
        /// </summary>
        private readonly Stopwatch _loadTimingWatch = new Stopwatch();
        private int _loadMoreTopRow = -1;
        private int _loadMoreSelectedRow = -1;

        /// <summary>
        /// Wires text box, panel and timer events. The dropdown and popup are not created here but
        /// in EnsureDropdown on first open.
        /// </summary>
        public FlatGridComboEditor()
        {
            InitializeComponent();
            _bindingSource = new BindingSource();
            _bindingSource.ListChanged += BindingSource_ListChanged;
            _searchDebounceTimer = new System.Windows.Forms.Timer { Interval = SearchDebounceMilliseconds };
            _searchDebounceTimer.Tick += SearchDebounceTimer_Tick;
            _dataLoader = new SydaraComboDataLoader(log);
            pnlInputHost.Resize += PnlInputHost_Resize;
            pnlInputHost.MouseDown += PnlInputHost_MouseDown;
            txtCode.TextChanged += TxtCode_TextChanged;
            txtCode.KeyDown += TxtCode_KeyDown;
            txtCode.PreviewKeyDown += TxtCode_PreviewKeyDown;
            txtCode.DoubleClick += TxtCode_DoubleClick;
            Color primary = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            // A transparent or empty global primary color keeps the designer's button color.
            if (primary.A != 0 && !primary.IsEmpty)
                btnDropDown.IconColor = primary;
            CenterTextBoxVertically();
        }

        /// <summary>
        /// Each step has its own try so one failure does not stop the rest. _cts is cancelled first
        /// so a fetch still in flight sees cancellation before the tables and binding it would
        /// touch are released.
        /// </summary>
        private void DisposeRuntimeResources()
        {
            try { _cts.Cancel(); }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }

            try
            {
                _searchDebounceTimer.Stop();
                _searchDebounceTimer.Tick -= SearchDebounceTimer_Tick;
                _searchDebounceTimer.Dispose();
            }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }

            try { timerOutsideClick.Stop(); }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }

            try
            {
                _bindingSource.ListChanged -= BindingSource_ListChanged;
                _bindingSource.DataSource = null;
            }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }

            // Handlers are removed only from providers still alive; both maps are cleared either
            // way.
            foreach (var pair in _adaCascadeSubs)
            {
                if (pair.Key != null && !pair.Key.IsDisposed)
                    pair.Key.ValueChanged -= pair.Value;
            }
            _adaCascadeSubs.Clear();
            foreach (var pair in _flatCascadeSubs)
            {
                if (pair.Key != null && !pair.Key.IsDisposed)
                    pair.Key.ValueChanged -= pair.Value;
            }
            _flatCascadeSubs.Clear();
            _obsParamsMap.Clear();

            // Tables owned by a caller are left alone; only ones the editor made are disposed.
            if (_ownsDataSource && _dataSource != null)
            {
                try { _dataSource.Dispose(); }
                catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }
            }
            _dataSource = null;

            try { sqlParams?.Dispose(); }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }

            try
            {
                if (dropdown != null)
                {
                    dropdown.Dispose();
                    dropdown = null;
                }
            }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }

            try
            {
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }

            // Disposed last, after the cancel above and after the fetch tokens linked to it were
            // released.
            try { _cts.Dispose(); }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }
        }

        private void PnlInputHost_Resize(object sender, EventArgs e)
        {
            CenterTextBoxVertically();
        }

        /// <summary>
        /// Clicks on the padding around the text box still put the caret in it.
        /// </summary>
        private void PnlInputHost_MouseDown(object sender, MouseEventArgs e)
        {
            if (txtCode.CanFocus) txtCode.Focus();
        }

        /// <summary>
        /// Vertically centers the text box in the host panel with 4 px on the left. Example: host
        /// 135x26 and PreferredHeight 18 give top 4 and width 127; a host shorter than the text
        /// keeps top 1, and width never goes below 10.
        /// </summary>
        private void CenterTextBoxVertically()
        {
            if (txtCode == null || pnlInputHost == null) return;
            int height = txtCode.PreferredHeight;
            int top = Math.Max(1, (pnlInputHost.ClientSize.Height - height) / 2);
            int width = Math.Max(10, pnlInputHost.ClientSize.Width - 8);
            txtCode.SetBounds(4, top, width, height);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (btnDropDown != null)
            {
                // Button width follows height but stays between 20 and 24: height 28 gives min(24,
                // 26) = 24, height 18 gives max(20, 16) = 20.
                int buttonWidth = Math.Max(20, Math.Min(24, Height - 2));
                if (btnDropDown.Width != buttonWidth)
                    btnDropDown.Width = buttonWidth;
            }
            CenterTextBoxVertically();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color theme = ThemeColor;
            // Border color precedence: the grid line color from the edit start, else the theme
            // color while focused or open, else light grey.
            Color border = !cellEditBorderColor.IsEmpty
                ? cellEditBorderColor
                : ((txtCode != null && txtCode.Focused) || PopupVisible) ? theme : Color.FromArgb(204, 204, 204);
            using (var pen = new Pen(border, cellEditBorderColor.IsEmpty ? 1.5f : 1f))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Math.Max(0, Width - 1), Math.Max(0, Height - 1));
            }
        }

        /// <summary>
        /// The border color is always stored; child back colors and button hover shades are
        /// reassigned only when the back color changes.
        /// </summary>
        private void ApplyCellEditColors(Color backColor, Color borderColor)
        {
            cellEditBorderColor = borderColor;
            if (BackColor != backColor)
            {
                BackColor = backColor;
                pnlInputHost.BackColor = backColor;
                txtCode.BackColor = backColor;
                btnDropDown.BackColor = backColor;
                btnDropDown.FlatAppearance.MouseOverBackColor = Shade(backColor, 0.06);
                btnDropDown.FlatAppearance.MouseDownBackColor = Shade(backColor, 0.12);
            }
            Invalidate();
        }

        /// <summary>
        /// Darkens by scaling each RGB channel by 1 - amount and truncating; alpha is kept.
        /// Example: white with 0.12 gives 255 x 0.88 = 224.4, so 224 per channel.
        /// </summary>
        private static Color Shade(Color color, double amount)
        {
            double factor = 1d - amount;
            return Color.FromArgb(color.A, (int)(color.R * factor), (int)(color.G * factor), (int)(color.B * factor));
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The popup is a separate window, so hiding the editor would otherwise leave it on
            // screen.
            if (!Visible && PopupVisible)
                CloseDropdownOnly();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // The commit is posted, not run here, so focus has settled. It runs only if focus did
            // not come back into the editor and no popup opened meanwhile, which keeps a click
            // into the list from committing early.
            if (!_isCommittingOrClosing && Visible && !PopupVisible && IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (!IsDisposed && Visible && !_isCommittingOrClosing && !ContainsFocus && !PopupVisible)
                        CommitPendingEdit();
                }));
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlatGrid CurrentFlatGrid { get; set; }

        /// <summary>
        /// Precedence: a value set here, then the FlatGrid's theme, then the global primary color,
        /// then a fixed blue.
        /// </summary>
        public Color ThemeColor
        {
            get
            {
                if (customThemeColor.HasValue)
                    return customThemeColor.Value;
                if (CurrentFlatGrid != null && CurrentFlatGrid.ThemeColor != Color.Empty)
                    return CurrentFlatGrid.ThemeColor;
                Color primary = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
                return primary.A != 0 && !primary.IsEmpty ? primary : Color.FromArgb(0, 122, 204);
            }
            set
            {
                customThemeColor = value;
                ApplyThemeColor();
            }
        }

        public void ApplyThemeColor()
        {
            Color theme = ThemeColor;
            if (btnDropDown != null)
                btnDropDown.IconColor = theme;
            Invalidate();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AdaGrid CurrentAdaGrid { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AdaGrid CurrentGrid
        {
            get => CurrentAdaGrid;
            set => CurrentAdaGrid = value;
        }

        /// <summary>
        /// A FlatGrid wins when both grids are set.
        /// </summary>
        [Browsable(false)]
        public IGridData CurrentGridData
        {
            get
            {
                IGridData gridData = CurrentFlatGrid;
                return gridData ?? CurrentAdaGrid;
            }
        }

        [Browsable(false)]
        public bool IsInGrid => CurrentFlatGrid != null || CurrentAdaGrid != null || Parent is AdaGrid || Parent is FlatGrid;

        public override string Text
        {
            get
            {
                // During an AdaGrid clear-on-show edit in which nothing was chosen yet, the grid
                // reads the original cell value even though the box was emptied.
                if (CurrentAdaGrid != null && _clearOnShow && _selectionNotifications == _selectionsAtEditStart)
                    return InitialCellValue ?? string.Empty;
                return txtCode != null ? txtCode.Text : base.Text;
            }
            set
            {
                base.Text = value;
                if (txtCode != null)
                    txtCode.Text = value;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (txtCode != null && txtCode.CanFocus)
                txtCode.Focus();
        }

        public string GetGridValueString(string colName)
        {
            if (CurrentFlatGrid != null)
                return CurrentFlatGrid.GetValueString(colName, "");
            if (CurrentAdaGrid != null)
                return CoreCols.GetString(colName, CurrentAdaGrid);
            return string.Empty;
        }

        /// <summary>
        /// Writes to both grids when both references are set.
        /// </summary>
        public void SetGridEditorText(string text)
        {
            if (CurrentFlatGrid != null)
                CurrentFlatGrid.EditorText = text;
            if (CurrentAdaGrid != null)
                CurrentAdaGrid.EditorText = text;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsSelectNextByTab { get; private set; }

        /// <summary>
        /// Empty names fall back to "Code" and "Name"; some paths use the raw ValueColumnName
        /// instead of this.
        /// </summary>
        internal string ValueField => string.IsNullOrEmpty(ValueColumnName) ? "Code" : ValueColumnName;

        internal string DisplayField => string.IsNullOrEmpty(DisplayColumnName) ? "Name" : DisplayColumnName;

        [DefaultValue(false)]
        public bool FilterEqual { get; set; }

        public string aaParaNameFilter { get; set; }

        [DefaultValue(false)]
        public bool aaInsertRowNull { get; set; }

        [DefaultValue(false)]
        public bool aaVisibleAddNew { get; set; }

        public string OnAddNewField { get; set; }

        public int DropDownHeight
        {
            get => _dropDownHeight;
            // Values below 160 are raised to 160, for example 100 becomes 160.
            set => _dropDownHeight = Math.Max(160, value);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SydaraLookup Lookup
        {
            get => _lookup;
            set
            {
                // Assigning a lookup lets it configure this editor through ConfigureDefinition and
                // resets the fetch mode and attach flag, so EnsureLookupInitialized installs its
                // add-new and list handlers again.
                _lookup = value;
                _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
                _isLookupAttached = false;
                if (_lookup != null)
                    _lookup.ConfigureDefinition(this);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type LookupKey
        {
            get => _lookupKey;
            set
            {
                _lookupKey = value;
                _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
                _isLookupAttached = false;
                // With a lookup already present, a new instance is created from the key at once.
                // Otherwise creation waits for EnsureLookupInitialized, and a null key clears the
                // lookup.
                if (_lookup != null && value != null)
                {
                    _pendingInitLookup = false;
                    Lookup = LookupRegistry.Create(value);
                }
                else
                {
                    _lookup = null;
                    _pendingInitLookup = value != null;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable DataSource
        {
            get => _dataSource;
            // A table set here is not owned, so the caller keeps disposing it; aaInsertRowNull
            // makes a copy instead of changing it.
            set => DoSetDataSource(value, ownsTable: false);
        }

        [Browsable(false)]
        public bool PopupVisible => popup != null && popup.Visible;

        /// <summary>
        /// Filtering is local when any of these holds: the lookup is local-only; the loader chose
        /// Local mode; a table was assigned with no source configured; or the stored procedure
        /// cannot take the search text.
        /// </summary>
        private bool FilterLookupLocally =>
            (Lookup != null && Lookup.LocalFilterOnly)
            || _autoFetchMode == PrineVo.Controls.Dropdown.ComboFetchMode.Local
            || (Lookup == null && sqlParams.IsEmpty && sqlParams.FetchTable == null && _dataSource != null)
            || StoreIgnoresSearchText;

        private bool StoreIgnoresSearchText
        {
            get
            {
                // Applies to a stored procedure only (not SQL text, no fetch function, not an SQL
                // lookup). The search reaches it only through the aaParaNameFilter parameter, so
                // with that name unset or not among the parameters (compared case-sensitively) the
                // server cannot filter. Example: parameters @MaDV and @strFilter with
                // aaParaNameFilter "@strFilter" give false, so the search goes to the server.
                if (!sqlParams.IsEmpty && !sqlParams.IsSQL && sqlParams.FetchTable == null
                    && (_lookup == null || !_lookup.IsSQLLookup))
                {
                    return string.IsNullOrEmpty(aaParaNameFilter)
                        || !sqlParams.Items.Any(p => string.Equals(p.ParameterName, aaParaNameFilter, StringComparison.Ordinal));
                }
                return false;
            }
        }

        /// <summary>
        /// Typing a different code makes SelectedName empty and SelectedValue fall back to the raw
        /// text.
        /// </summary>
        private bool SelectedItemMatchesCode =>
            _selectedItem != null && string.Equals(txtCode.Text, _selectedItem.Value, StringComparison.OrdinalIgnoreCase);

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedValue
        {
            get => SelectedItemMatchesCode ? _selectedItem.Value : txtCode.Text;
            set
            {
                // Null is treated as empty. The row is looked up only in the loaded table; when
                // found it is selected silently (no events), and when not found the text is still
                // set.
                string code = value ?? string.Empty;
                txtCode.Text = code;
                if (!string.IsNullOrEmpty(code) && _dataSource != null)
                {
                    DataRow row = FindMatchingRow(_dataSource, code);
                    if (row != null)
                        SetSelectedFromRow(row, false);
                }
            }
        }

        [Browsable(false)]
        public string SelectedName => SelectedItemMatchesCode ? _selectedItem.Text : string.Empty;

        [Browsable(false)]
        public string aaValueName => SelectedName;

        [Browsable(false)]
        public bool IsEmpty => string.IsNullOrEmpty(SelectedValue);

        [Browsable(false)]
        public DataRow SelectedRow
        {
            get
            {
                // Uses the cached row while the text still matches. Otherwise it searches the
                // loaded table by code, then by display text, so a code typed but not committed
                // can still resolve here.
                if (_selectedRow != null && SelectedItemMatchesCode)
                    return _selectedRow;
                string code = SelectedValue;
                if (string.IsNullOrEmpty(code) || _dataSource == null)
                    return null;
                return FindMatchingRow(_dataSource, code);
            }
        }

        public event EventHandler aaClickAddNew;

        public event EventHandler TruyVanDMClick;

        public string GridName
        {
            get
            {
                try
                {
                    // Forms the settings key "FormName|ControlName". Without a form it is just the
                    // Name, and any exception gives an empty key, which turns off saving in
                    // GetSettingColumns and the per-grid lookups in ResolveColViews.
                    Form form = CurrentFlatGrid?.FindForm() ?? CurrentAdaGrid?.FindForm() ?? FindForm();
                    if (form == null)
                        return Name ?? string.Empty;
                    return string.Format("{0}|{1}", form.Name, Name);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeRuntimeResources();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the button docks right and the host panel fills the rest inside 1 px
        /// padding, leaving room for the frame that OnPaint draws.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnDropDown = new FontAwesome.Sharp.IconButton();
            this.pnlInputHost = new System.Windows.Forms.Panel();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.timerOutsideClick = new System.Windows.Forms.Timer(this.components);
            this.pnlInputHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDropDown
            // 
            this.btnDropDown.BackColor = System.Drawing.Color.White;
            this.btnDropDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDropDown.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDropDown.FlatAppearance.BorderSize = 0;
            this.btnDropDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 235, 255);
            this.btnDropDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(240, 245, 255);
            this.btnDropDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDropDown.Flip = FontAwesome.Sharp.FlipOrientation.Normal;
            this.btnDropDown.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.btnDropDown.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnDropDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDropDown.IconSize = 18;
            this.btnDropDown.Location = new System.Drawing.Point(136, 1);
            this.btnDropDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.Padding = new System.Windows.Forms.Padding(0);
            this.btnDropDown.Rotation = 0D;
            this.btnDropDown.Size = new System.Drawing.Size(23, 26);
            this.btnDropDown.TabIndex = 1;
            this.btnDropDown.TabStop = false;
            this.btnDropDown.UseVisualStyleBackColor = false;
            this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
            // 
            // pnlInputHost
            // 
            this.pnlInputHost.BackColor = System.Drawing.Color.White;
            this.pnlInputHost.Controls.Add(this.txtCode);
            this.pnlInputHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInputHost.Location = new System.Drawing.Point(1, 1);
            this.pnlInputHost.Margin = new System.Windows.Forms.Padding(0);
            this.pnlInputHost.Name = "pnlInputHost";
            this.pnlInputHost.Size = new System.Drawing.Size(135, 26);
            this.pnlInputHost.TabIndex = 0;
            // 
            // txtCode
            // 
            this.txtCode.BackColor = System.Drawing.Color.White;
            this.txtCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCode.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCode.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.txtCode.Location = new System.Drawing.Point(5, 4);
            this.txtCode.Margin = new System.Windows.Forms.Padding(0);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(126, 18);
            this.txtCode.TabIndex = 0;
            // 
            // timerOutsideClick
            // 
            this.timerOutsideClick.Interval = 120;
            this.timerOutsideClick.Tick += new System.EventHandler(this.timerOutsideClick_Tick);
            // 
            // FlatGridComboEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlInputHost);
            this.Controls.Add(this.btnDropDown);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FlatGridComboEditor";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(160, 28);
            this.pnlInputHost.ResumeLayout(false);
            this.pnlInputHost.PerformLayout();
            this.ResumeLayout(false);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool LogLoadTiming { get; set; }

        /// <summary>
        /// Does nothing unless LogLoadTiming is on. Later timing lines report "+ms" from this
        /// restart.
        /// </summary>
        public void StartLoadTiming(string reason)
        {
            if (!LogLoadTiming) return;
            _loadTimingWatch.Restart();
            log.Info("[LoadTiming {0}] {1}: {2}", Name, reason, DescribeParams(sqlParams.Snapshot(), null));
        }

        private long LoadTimingElapsed => _loadTimingWatch.IsRunning ? _loadTimingWatch.ElapsedMilliseconds : -1L;

        private static string DescribeParams(SqlParams parameters, SydaraComboLoadRequest req)
        {
            if (parameters == null) return string.Empty;
            try
            {
                List<object> args = req != null
                    ? parameters.ToSqlArgs(req.FilterParameterName, req.SearchText)
                    : parameters.ToSqlArgs();
                var parts = new List<string>();
                for (int i = 0; i + 2 < args.Count; i += 3)
                {
                    object val = args[i + 2];
                    if (val is Control ctl)
                        val = (ctl as SydaraComboBox)?.SelectedValue ?? ctl.Text;
                    parts.Add(args[i]?.ToString() + "=" + (val ?? "null").ToString());
                }
                return (parameters.StoreName ?? string.Empty) + " " + string.Join(", ", parts);
            }
            catch (Exception ex)
            {
                return "(params: " + ex.Message + ")";
            }
        }

        public void WithComboKey(string key)
        {
            _defaultComboKey = key;
        }

        public void WithColumns(string colNames, string colHeaders, string colWidths)
        {
            _defaultColViews = SydaraLookup.WithCols(colNames, colHeaders, colWidths);
        }

        public void WithHeaderWidth(string colHeaders, string colWidths)
        {
            _defaultColViews = SydaraLookup.WithColsDefault(colHeaders, colWidths);
        }

        /// <summary>
        /// Clearing _columns makes the next completed fetch render the columns again.
        /// </summary>
        public void SetColViews(IEnumerable<ColView> colViews)
        {
            _defaultColViews = colViews != null ? new List<ColView>(colViews) : new List<ColView>();
            _columns.Clear();
        }

        /// <summary>
        /// Adds a handler that opens the list form for the given type. If a lookup is attached
        /// later, EnsureLookupInitialized assigns TruyVanDMClick outright and this handler is
        /// replaced.
        /// </summary>
        public void WithOpenDanhMuc(Type type)
        {
            TruyVanDMClick += (s, e) =>
            {
                MainUI.OpenMenu(CurrentFlatGrid?.FindForm() ?? FindForm(), () => DmChungLoader.NewForm(type), false);
            };
        }

        /// <summary>
        /// StoreName holds either a procedure name or SQL text; IsSQL tells which. Both reset the
        /// fetch mode so the loader decides again.
        /// </summary>
        public FlatGridComboEditor AddStore(string storeName)
        {
            sqlParams.StoreName = storeName;
            sqlParams.IsSQL = false;
            _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
            return this;
        }

        public FlatGridComboEditor AddSQL(string sql)
        {
            sqlParams.StoreName = sql;
            sqlParams.IsSQL = true;
            _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
            return this;
        }

        public FlatGridComboEditor WithFetchTable(Func<DataTable> func)
        {
            sqlParams.FetchTable = func;
            _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
            return this;
        }

        #region Cascade / Filter (mapping ValueChanged của SydaraComboBox -> AddParams)

        public FlatGridComboEditor AddParams(string paramName, System.Data.SqlDbType dbType, object value)
        {
            _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;

            object resolvedVal;
            // A linked control gives its current SelectedValue and is recorded by Name for
            // cascades. SydaraComboBox and FlatGridComboEditor providers are also subscribed; a
            // SearchComboBox is only recorded in the map, with no subscription made here.
            if (value is SydaraComboBox aada)
            {
                resolvedVal = aada.SelectedValue;
                _obsParamsMap[aada.Name] = paramName;
                SubscribeCascade(aada);
            }
            else if (value is SearchComboBox sff)
            {
                resolvedVal = sff.SelectedValue;
                _obsParamsMap[sff.Name] = paramName;
            }
            else if (value is FlatGridComboEditor flat)
            {
                resolvedVal = flat.SelectedValue;
                _obsParamsMap[flat.Name] = paramName;
                SubscribeCascade(flat);
            }
            else
            {
                resolvedVal = value;
            }

            // The cached table is dropped only when the value really changed, so the list reloads
            // on the next open. Repeating AddParams with the same value keeps it.
            var oldVal = sqlParams.ParamValue(paramName);
            sqlParams.Add(paramName, dbType, resolvedVal);

            if (_dataSource != null && !object.Equals(oldVal, resolvedVal))
            {
                // List changed -> force reload on next open.
                DoSetDataSource(null, ownsTable: false);
            }
            // Default the list filter target to the strFilter… parameter.
            if (string.IsNullOrEmpty(aaParaNameFilter) && paramName != null
                && paramName.Contains("strFilter"))
            {
                aaParaNameFilter = paramName;
            }
            return this;
        }

        public FlatGridComboEditor UpdateParam(string paramName, object value)
        {
            // Control-linked updates always drop the cache. Plain values return early when
            // unchanged, before the fetch mode is reset.
            if (value is SydaraComboBox ada)
            {
                sqlParams.UpdateParam(paramName, ada.SelectedValue);
                _obsParamsMap[ada.Name] = paramName;
                SubscribeCascade(ada);
            }
            else if (value is SearchComboBox sff)
            {
                sqlParams.UpdateParam(paramName, sff.SelectedValue);
                _obsParamsMap[sff.Name] = paramName;
            }
            else if (value is FlatGridComboEditor flat)
            {
                sqlParams.UpdateParam(paramName, flat.SelectedValue);
                _obsParamsMap[flat.Name] = paramName;
                SubscribeCascade(flat);
            }
            else
            {
                object oldVal = sqlParams.ParamValue(paramName);
                if (object.Equals(oldVal, value)) return this;
                sqlParams.UpdateParam(paramName, value);
            }

            _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
            DoSetDataSource(null, ownsTable: false);
            return this;
        }

        private void SubscribeCascade(SydaraComboBox provider)
        {
            // At most one handler per provider, whatever the number of parameters it feeds.
            if (provider == null || _adaCascadeSubs.ContainsKey(provider)) return;
            EventHandler<ValueChangeEventArgs> h = (s, e) => OnCascadeValueChanged(e);
            _adaCascadeSubs[provider] = h;
            provider.ValueChanged += h;
        }

        private void SubscribeCascade(FlatGridComboEditor provider)
        {
            // An editor linked to itself is not subscribed, so its own ValueChanged cannot feed
            // back into it.
            if (provider == null || ReferenceEquals(provider, this) || _flatCascadeSubs.ContainsKey(provider)) return;
            EventHandler<ValueChangeEventArgs> h = (s, e) => OnCascadeValueChanged(e);
            _flatCascadeSubs[provider] = h;
            provider.ValueChanged += h;
        }

        /// <summary>
        /// Events from controls not in _obsParamsMap, or carrying the current value, are ignored.
        /// Otherwise the parameter is updated and the list reloads on next use.
        /// </summary>
        private void OnCascadeValueChanged(ValueChangeEventArgs e)
        {
            if (IsDisposed || Disposing || e == null) return;
            if (!_obsParamsMap.TryGetValue(e.ComboName, out var paramName)) return;

            object oldVal = sqlParams.ParamValue(paramName);
            if (object.Equals(oldVal, e.Value)) return;

            sqlParams.Update(paramName, e.Value);
            _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
            // Invalidate list cache; list reloads when opened.
            DoSetDataSource(null, ownsTable: false);
        }

        #endregion

        #region Filtering (lookup combo without data source)

        /// <summary>True if any param is linked to the named combo control.</summary>
        public bool IsParamLinkedTo(string controlName)
        {
            return !string.IsNullOrEmpty(controlName) && _obsParamsMap.ContainsKey(controlName);
        }

        /// <summary>Resolve an SydaraComboBox on the same form.</summary>
        public SydaraComboBox FindCombo(string name)
        {
            var form = CurrentFlatGrid?.FindForm() ?? CurrentAdaGrid?.FindForm() ?? this.FindForm();
            if (form == null || string.IsNullOrEmpty(name)) return null;
            // Adds the "cbo" prefix unless it is already there ("DonVi" becomes "cboDonVi"). The
            // search is recursive over the form, and a match that is not a SydaraComboBox gives
            // null.
            string target = name.StartsWith("cbo", StringComparison.OrdinalIgnoreCase) ? name : "cbo" + name;
            return form.Controls.Find(target, true).FirstOrDefault() as SydaraComboBox;
        }

        #endregion

        /// <summary>
        /// 200 serves as the row cap sent to the loader, the page step for loading more, and the
        /// threshold passed as AutoLocalRowThreshold.
        /// </summary>
        private const int AutoLocalRowThreshold = 200;
        private const int SearchDebounceMilliseconds = 100;
        private static readonly Color AdaGridLineColor = Color.FromArgb(0xAD, 0xD8, 0xE6);

        /// <summary>
        /// Write the picked item's display text to DienGiai and the named grid columns.
        /// </summary>
        public void OnSelectedBindColumnName(params string[] nameColumns)
        {
            // Does nothing without a resolvable row. A FlatGrid is found directly or as the
            // parent, and the code goes to the editor text while the display text goes to each
            // listed column.
            var row = SelectedRow;
            if (row == null) return;

            // DienGiai always gets the display text.
            string displayText = CoreCols.GetString(DisplayField, row);

            FlatGrid fb = CurrentFlatGrid ?? (this.Parent as FlatGrid);
            if (fb != null)
            {
                fb.EditorText = CoreCols.GetString(ValueField, row);
                fb.SetValue("DienGiai", displayText);
                if (nameColumns != null)
                    foreach (var col in nameColumns)
                        fb.SetValue(col, displayText);
            }
            else if (CurrentAdaGrid != null)
            {
                CurrentAdaGrid.EditorText = CoreCols.GetString(ValueField, row);
                CoreCols.SetValue("DienGiai", CurrentAdaGrid, displayText);
                if (nameColumns != null)
                    foreach (var col in nameColumns)
                        CoreCols.SetValue(col, CurrentAdaGrid, displayText);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ClearOnShow
        {
            get => _clearOnShow;
            set => _clearOnShow = value;
        }

        /// <summary>Designer-friendly clear-on-show setter.</summary>
        public void SetClearOnShow(bool value) => _clearOnShow = value;

        /// <summary>Clear SelectedItem (e.g. external grid logic).</summary>
        public void ResetSelected()
        {
            // Only the item's value is blanked, not the row. SelectedItemMatchesCode then fails
            // unless the box is empty, so the selection stops counting.
            if (_selectedItem != null) _selectedItem.Value = string.Empty;
        }

        public DataTable GetSettingColumns()
        {
            // With no saved settings the resolved default columns are saved under the grid name
            // and read back. With saved settings, hidden columns from _columns are appended to the
            // returned table only.
            string gridName = GridName;
            DataTable table = GridDefDb.GetSettingComboGrid(gridName);
            if (DataUtil.IsEmpty(table))
            {
                _columns = ResolveColViews();
                if (!string.IsNullOrEmpty(gridName))
                {
                    GridDefDb.SaveGridView(gridName, _columns, false);
                    table = GridDefDb.GetSettingComboGrid(gridName);
                }
            }
            else
            {
                foreach (ColView col in _columns.Where(c => !c.Visible))
                {
                    DataRow row = table.NewRow();
                    row["ColName"] = col.ColName;
                    row["DisplayIndex"] = col.DisplayIndex;
                    row["Title"] = col.Title;
                    row["ColSize"] = col.ColSize;
                    row["Format"] = col.Format;
                    row["Visible"] = col.Visible;
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        public void ReloadColumns()
        {
            _columns.Clear();
            RenderDropdownColumns();
        }

        private List<ColView> ResolveColViews()
        {
            // Source order: columns saved for the grid, the view provider by grid name, then by
            // combo key, the defaults from WithColumns, the lookup's columns, and finally columns
            // derived from the table. No table, or a two-column one, gets the standard code/name
            // pair.
            string gridName = GridName;
            if (!string.IsNullOrEmpty(gridName))
            {
                List<ColView> saved = GridDefDb.GetComboGrid(gridName);
                if (saved != null && saved.Count > 0)
                    return saved;
            }
            if (!string.IsNullOrEmpty(gridName))
            {
                List<ColView> byGrid = ViewProvider.Instance?.GetComboCol(gridName);
                if (byGrid != null && byGrid.Count > 0)
                    return byGrid;
            }
            if (!string.IsNullOrEmpty(_defaultComboKey))
            {
                List<ColView> byKey = ViewProvider.Instance?.GetComboCol(_defaultComboKey);
                if (byKey != null && byKey.Count > 0)
                    return byKey;
            }
            if (_defaultColViews != null && _defaultColViews.Count > 0)
                return new List<ColView>(_defaultColViews);
            if (_lookup != null)
            {
                List<ColView> fromLookup = _lookup.GetColViews();
                if (fromLookup != null && fromLookup.Count > 0)
                    return fromLookup;
            }
            if (_dataSource == null || _dataSource.Columns.Count == 2)
                return SydaraLookup.GetDefaultCodeName();
            return SydaraLookup.GetFromTable(_dataSource);
        }

        /// <summary>
        /// Two phases: a pending LookupKey is turned into a lookup once, and that lookup's add-new
        /// and list handlers are installed once per attach.
        /// </summary>
        private void EnsureLookupInitialized()
        {
            if (_pendingInitLookup && _lookup == null && _lookupKey != null)
            {
                _lookup = LookupRegistry.Create(_lookupKey);
                _pendingInitLookup = false;
                if (_lookup != null)
                    _lookup.ConfigureDefinition(this);
            }
            if (!_isLookupAttached && _lookup != null)
            {
                _isLookupAttached = true;
                aaVisibleAddNew = _lookup.VisibleAddNew;
                // Assigned rather than added, so this replaces any earlier subscribers. After a
                // record is added, the cache is dropped, the new code is resolved (fetching if
                // needed, else written as raw text), and the edit is committed: the FlatGrid moves
                // to the next cell, the AdaGrid just takes SelectedValue.
                aaClickAddNew = (s, e) =>
                {
                    _lookup.ShowFormAddNew(dr =>
                    {
                        if (dr == null || IsDisposed) return;
                        string field = string.IsNullOrEmpty(OnAddNewField) ? ValueField : OnAddNewField;
                        string code = CoreCols.GetString(field, dr);
                        if (string.IsNullOrEmpty(code)) return;
                        DoSetDataSource(null, false);
                        _resolvingInitialValue = false;
                        _hasUserTypedOrNavigated = true;
                        if (!TryCommitLoadedValue(code))
                        {
                            _preparingEdit = true;
                            try { txtCode.Text = code; }
                            finally { _preparingEdit = false; }
                        }
                        if (CurrentFlatGrid != null && Visible)
                            CurrentFlatGrid.CommitCellComboEditor(this, FlatComboMoveDirection.Next);
                        else if (CurrentAdaGrid != null)
                            CurrentAdaGrid.EditorText = SelectedValue;
                    });
                };
                TruyVanDMClick = (s, e) => _lookup.ShowFormList();
            }
        }

        /// <summary>
        /// Built on first use and rebuilt if disposed. The grid binds to the shared BindingSource,
        /// so later table swaps need no rebinding. With AutoClose off, closing is left to
        /// timerOutsideClick and the key handlers, and ForwardKeyDown sends the popup's keys to the
        /// editor.
        /// </summary>
        private SydaraComboDropdown EnsureDropdown()
        {
            if (dropdown != null && !dropdown.IsDisposed)
                return dropdown;

            dropdown = new SydaraComboDropdown(this);
            dropdown.BorderStyle = BorderStyle.FixedSingle;
            dropdown.BackColor = Color.White;
            dropdown.btnAddNew.Click += Dropdown_BtnAddNew_Click;
            dropdown.btnTruyVanDanhMuc.Click += Dropdown_BtnTruyVan_Click;
            dropdown.btnClose.Click += Dropdown_BtnClose_Click;
            dropdown.g.DataSource = _bindingSource;
            dropdown.g.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            dropdown.g.Size = new Size(_dropDownWidth, _dropDownHeight);
            dropdown.g.Scroll += DropdownGrid_Scroll;
            dropdown.g.CellClick += DropdownGrid_CellClick;
            dropdown.g.CellDoubleClick += DropdownGrid_CellDoubleClick;
            dropdown.g.KeyDown += DropdownGrid_KeyDown;
            popup = new PopupEditor(dropdown);
            popup.AutoClose = false;
            popup.ForwardKeyDown += Popup_ForwardKeyDown;
            dropdown.SetResultCount(_bindingSource.Count, _hasMoreData);
            return dropdown;
        }

        private void RenderDropdownColumns()
        {
            if (dropdown == null || dropdown.IsDisposed)
            {
                // Without a dropdown, only the column list is resolved so GetSettingColumns and
                // later renders can use it.
                _columns = ResolveColViews();
                return;
            }

            var grid = dropdown.g;
            _columns = ResolveColViews();
            if (_columns != null && _columns.Count > 0)
            {
                grid.AutoGenerateColumns = false;
                // Mono's Clear leaves a current cell of a removed column (ArgumentOutOfRange in
                // OnCellLeave, from the search timer's tick): the current cell is left first.
                grid.CurrentCell = null;
                grid.Columns.Clear();
                // Widths: 40 plus the visible column widths, at most 900, and never narrower than
                // the editor; nonpositive sizes count as 100. Example: visible 75 and 180 give
                // 295, and since 255 < 295 - 20 the last visible column widens by 20 to 200.
                int totalWidth = 40;
                foreach (ColView col in _columns.OrderBy(c => c.DisplayIndex))
                {
                    var column = new DataGridViewTextBoxColumn
                    {
                        Name = col.ColName,
                        DataPropertyName = col.ColName,
                        HeaderText = string.IsNullOrEmpty(col.Title) ? col.ColName : col.Title,
                        Width = col.ColSize <= 0 ? 100 : col.ColSize,
                        Visible = col.Visible
                    };
                    if (!string.IsNullOrEmpty(col.Format))
                        column.DefaultCellStyle.Format = col.Format;
                    grid.Columns.Add(column);
                    if (column.Visible)
                        totalWidth += column.Width;
                }
                _dropDownWidth = Math.Max(Width, Math.Min(900, totalWidth));
                int visibleWidth = _columns.Where(c => c.Visible).Sum(c => c.ColSize <= 0 ? 100 : c.ColSize);
                if (visibleWidth < _dropDownWidth - 20 && grid.Columns.Count > 0)
                {
                    DataGridViewColumn last = grid.Columns.Cast<DataGridViewColumn>().LastOrDefault(c => c.Visible);
                    if (last != null)
                        last.Width += _dropDownWidth - 20 - visibleWidth;
                }
            }
            else
            {
                // With no column definitions the grid generates columns from the table and the
                // width falls back to 420.
                grid.AutoGenerateColumns = true;
                _dropDownWidth = Math.Max(Width, 420);
            }
            // Cells can only change from code, so keys in the list never start a cell edit.
            grid.EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        /// <summary>
        /// Loads the full list (empty search) on the calling thread. Without any source it does
        /// nothing. force clears _lastFetchedText so the next search fetches again, and errors are
        /// logged, not thrown.
        /// </summary>
        public void LoadData(bool force = false)
        {
            try
            {
                EnsureLookupInitialized();
                if (_lookup == null && sqlParams.IsEmpty && sqlParams.FetchTable == null)
                    return;
                if (force)
                    _lastFetchedText = null;
                SydaraComboLoadRequest request = CreateLoadRequest(string.Empty);
                SydaraComboLoadResult result = _dataLoader.Load(request);
                if (result != null && result.Table != null)
                {
                    _autoFetchMode = result.FetchMode;
                    UpdateHasMoreData(result.Table);
                    DoSetDataSource(result.Table, true);
                }
            }
            catch (Exception ex)
            {
                log.Error("LoadData error: {0}", ex.Message);
            }
        }

        public void ShowDropdownPopup(bool showAll = false)
        {
            if (IsDisposed || !Visible) return;

            EnsureLookupInitialized();
            EnsureDropdown();
            dropdown.aaVisibleAddNew = aaVisibleAddNew;
            dropdown.aaVisibleTruyVan = TruyVanDMClick != null;
            RenderDropdownColumns();

            // Popup width is the list width plus 20, at least the editor width; the grid gets 8 px
            // less width and 36 px less height for the popup's border and buttons. Example: list
            // 295 with height 310 gives popup 315x310 and grid 307x274.
            int width = Math.Max(Width, _dropDownWidth + 20);
            int height = _dropDownHeight;
            popup.MaximumSize = new Size(width + 20, height);
            popup.Size = new Size(width, height);
            dropdown.Size = popup.Size;
            dropdown.g.Size = new Size(width - 8, height - 36);

            // showAll remembers the current text so the full list can highlight it. If data is
            // already loaded it is highlighted below; if a fetch had to start, StartAsyncFetch
            // highlights it when rows arrive.
            if (showAll)
            {
                _showAllHighlightValue = txtCode.Text;
                TriggerFilterData(true);
            }
            else
            {
                TriggerFilterData(false);
            }

            if (!PopupVisible)
                popup.Show(this);

            if (showAll && !_isFetching)
            {
                if (!string.IsNullOrEmpty(_showAllHighlightValue))
                {
                    HighlightDropdownValue(_showAllHighlightValue);
                    _showAllHighlightValue = null;
                }
                else if (_clearOnShow && dropdown != null && !dropdown.IsDisposed && dropdown.g.Rows.Count > 0)
                {
                    SelectDropdownGridRow(dropdown.g, dropdown.g.Rows[0]);
                }
            }

            // Starts outside-click polling. Focus stays in the text box, so typing continues while
            // the list is open.
            timerOutsideClick.Enabled = true;
            if (txtCode.CanFocus)
                txtCode.Focus();
            Invalidate();
        }

        /// <summary>
        /// Forgets the fetch mode and cached table, then loads the full list in the background.
        /// </summary>
        public void DispatchFetching()
        {
            _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
            DoSetDataSource(null, false);
            StartAsyncFetch(string.Empty, true);
        }

        public void SelectFirstItem()
        {
            // Only acts when nothing is selected. Without loaded rows the choice is deferred to
            // the end of the fetch started here.
            if (!string.IsNullOrEmpty(SelectedValue)) return;
            if (_dataSource != null && _dataSource.Rows.Count > 0)
            {
                SelectedValue = CoreCols.GetString(ValueField, _dataSource.Rows[0]);
            }
            else
            {
                _pendingSelectFirstItem = true;
                StartAsyncFetch(string.Empty, true);
            }
        }

        /// <summary>
        /// Closes only the popup; the cell edit stays open.
        /// </summary>
        public void CloseDropdownOnly()
        {
            timerOutsideClick.Enabled = false;
            if (popup != null && popup.Visible)
            {
                try { popup.Close(); }
                catch (Exception ex) { log.Debug("FlatGridComboEditor: ignored error: {0}", ex); }
            }
            Invalidate();
        }

        private SydaraComboLoadRequest CreateLoadRequest(string searchText)
        {
            // Collects everything the loader reads at call time. FetchMode passes back the mode
            // chosen last time, and the row cap comes from _fetchLimit.
            return new SydaraComboLoadRequest
            {
                Lookup = _lookup,
                SqlParams = sqlParams.Snapshot(),
                SearchText = searchText ?? string.Empty,
                FilterParameterName = aaParaNameFilter,
                ValueColumnName = ValueColumnName,
                DisplayColumnName = DisplayColumnName,
                FetchLimit = _fetchLimit,
                AutoLocalRowThreshold = AutoLocalRowThreshold,
                FetchMode = _autoFetchMode,
                IsSelectedRowNull = _selectedRow == null,
                ControlName = string.IsNullOrEmpty(Name) ? "FlatGridComboEditor" : Name
            };
        }

        private void UpdateHasMoreData(DataTable table)
        {
            // Only SQL-based sources page. Example: cap 200 with 200 rows returned means more may
            // exist; 150 rows means the list is complete. Local filtering never pages.
            bool pagedSource = (_lookup != null && _lookup.IsSQLLookup)
                || (_lookup == null && !sqlParams.IsEmpty && sqlParams.IsSQL);
            _hasMoreData = !FilterLookupLocally && table != null && pagedSource && table.Rows.Count >= _fetchLimit;
        }

        private bool NeedsNullRow(DataTable table)
        {
            // A blank row is needed when the table is empty or its first row has a non-empty code,
            // so an existing blank top row is not added twice.
            return table.Rows.Count == 0 || !string.IsNullOrEmpty(CoreCols.GetString(ValueColumnName, table.Rows[0]));
        }

        private void DoSetDataSource(DataTable table, bool ownsTable)
        {
            _sourceTable = table;
            // A caller's table gets the blank row in a copy that the editor then owns, so the
            // caller's rows stay unchanged.
            if (aaInsertRowNull && table != null && !ownsTable)
            {
                try
                {
                    if (NeedsNullRow(table))
                    {
                        table = table.Copy();
                        ownsTable = true;
                    }
                }
                catch (Exception ex)
                {
                    log.Warn("FlatGridComboEditor: copy combo table for empty row: {0}", ex);
                }
            }

            if (aaInsertRowNull && table != null)
            {
                try
                {
                    if (table.Rows.Count == 0)
                    {
                        DataRow empty = table.NewRow();
                        CoreCols.SetValue(ValueColumnName, empty, string.Empty);
                        CoreCols.SetValue(DisplayColumnName, empty, string.Empty);
                        table.Rows.Add(empty);
                    }
                    else if (!string.IsNullOrEmpty(CoreCols.GetString(ValueColumnName, table.Rows[0])))
                    {
                        DataRow empty = table.NewRow();
                        CoreCols.SetValue(ValueColumnName, empty, string.Empty);
                        CoreCols.SetValue(DisplayColumnName, empty, string.Empty);
                        table.Rows.InsertAt(empty, 0);
                    }
                }
                catch (Exception ex)
                {
                    log.Warn("FlatGridComboEditor: insert empty row (aaInsertRowNull): {0}", ex);
                }
            }

            // The previous table is disposed only if the editor owned it and it is not the one
            // being set again. Setting the same owned table again keeps ownership, even when
            // ownsTable is false.
            DataTable previous = _dataSource;
            bool disposePrevious = _ownsDataSource && previous != null && !ReferenceEquals(previous, table);
            if (!ReferenceEquals(previous, table))
                _filterColumns.Clear();

            _dataSource = table;
            _ownsDataSource = ownsTable || (ReferenceEquals(previous, table) && _ownsDataSource);
            _bindingSource.Sort = null;
            // A new DataView, with any sort cleared, means each swap starts with no filter.
            _bindingSource.DataSource = table == null ? null : new DataView(table);

            if (disposePrevious)
            {
                // The cached selection is dropped when its table is about to be disposed.
                if (_selectedRow != null && ReferenceEquals(_selectedRow.Table, previous))
                    _selectedRow = null;
                try { previous.Dispose(); }
                catch (Exception ex) { log.Warn("FlatGridComboEditor: dispose previous combo table: {0}", ex); }
            }
        }

        /// <summary>
        /// Keeps the dropdown's result count and "more" indicator in step with filtering and table
        /// swaps.
        /// </summary>
        private void BindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (dropdown != null && !dropdown.IsDisposed)
                dropdown.SetResultCount(_bindingSource.Count, _hasMoreData);
        }

        private void TriggerFilterData(bool showAll)
        {
            // Each new search starts from one page again, undoing any growth from loading more.
            _fetchLimit = AutoLocalRowThreshold;
            if (FilterLookupLocally)
            {
                if (_dataSource == null)
                    StartAsyncFetch(string.Empty, showAll);
                else
                    ApplyLocalFilter(showAll ? string.Empty : txtCode.Text, !showAll);
            }
            else
            {
                string search = showAll ? string.Empty : txtCode.Text;
                // A remote fetch is skipped only when rows exist that came from this same search
                // text. Example: last fetch "AB" and text "AB" give a local filter; text "ABC"
                // gives a new fetch.
                bool needsFetch = _dataSource == null || _dataSource.Rows.Count == 0
                    || !string.Equals(search, _lastFetchedText, StringComparison.Ordinal);
                if (needsFetch)
                    StartAsyncFetch(search, showAll);
                else
                    ApplyLocalFilter(showAll ? string.Empty : search, !showAll);
            }
        }

        /// <summary>
        /// After a load-more fetch replaces the table, puts back the selected row and the first
        /// visible row when those indexes still exist.
        /// </summary>
        private void RestoreDropdownPosition(int topRow, int selectedRow)
        {
            if (dropdown == null || dropdown.IsDisposed) return;
            var grid = dropdown.g;
            try
            {
                if (selectedRow >= 0 && selectedRow < grid.Rows.Count)
                    SelectDropdownGridRow(grid, grid.Rows[selectedRow]);
                else
                    grid.ClearSelection();
                if (topRow >= 0 && topRow < grid.Rows.Count)
                    grid.FirstDisplayedScrollingRowIndex = topRow;
            }
            catch (Exception ex)
            {
                log.Debug("FlatGridComboEditor: restore list position failed: {0}", ex);
            }
        }

        /// <summary>
        /// Clears the field before cancelling so a fetch's finally block, which compares
        /// references, cannot remove a newer source. Disposal is left to that finally block.
        /// </summary>
        private void CancelActiveFetch()
        {
            CancellationTokenSource cts = _fetchCts;
            _fetchCts = null;
            if (cts == null) return;
            try { cts.Cancel(); }
            catch (Exception ex) { log.Debug("FlatGridComboEditor: cancel fetch failed: {0}", ex); }
        }

        /// <summary>
        /// A cancelled or failed fetch resets the fetching flags only if no newer request began
        /// after it.
        /// </summary>
        private void ClearFetchStateIfCurrent(long reqId)
        {
            if (reqId != Interlocked.Read(ref _fetchGeneration)) return;
            _isFetching = false;
            _activeFetchRequestId = 0L;
        }

        private List<string> GetFilterColumns()
        {
            if (_filterColumns.Count > 0 || _dataSource == null)
                return _filterColumns;
            _filterColumns.AddRange(DataUtil.GetFilterColumns(_dataSource));
            return _filterColumns;
        }

        /// <summary>
        /// Blank text removes the filter. FilterEqual uses an equality expression over the filter
        /// columns, otherwise a search filter is used. If building the filter throws, all rows are
        /// shown. Best-match highlighting follows only when asked.
        /// </summary>
        private void ApplyLocalFilter(string filterText, bool selectBestMatch)
        {
            if (_dataSource == null) return;
            try
            {
                if (string.IsNullOrWhiteSpace(filterText))
                    BindingSourceFilter.Remove(_bindingSource);
                else if (FilterEqual)
                    BindingSourceFilter.SetExpression(_bindingSource, DbFuncs.BuildEqFilterQuery(filterText, GetFilterColumns()));
                else
                    BindingSourceFilter.SetSearch(_bindingSource, filterText, GetFilterColumns());
            }
            catch (Exception ex)
            {
                log.Debug("FlatGridComboEditor: filter \"{0}\" failed: {1}", filterText, ex);
                try { BindingSourceFilter.Remove(_bindingSource); }
                catch (Exception inner) { log.Debug("FlatGridComboEditor: ignored error: {0}", inner); }
            }
            if (selectBestMatch && dropdown != null && !dropdown.IsDisposed && dropdown.g.Rows.Count > 0)
                HighlightBestMatch(filterText);
        }

        /// <summary>
        /// Exact code match, case-insensitive. With no match, no rows or no value the selection is
        /// just cleared.
        /// </summary>
        private void HighlightDropdownValue(string value)
        {
            if (dropdown == null || dropdown.IsDisposed) return;
            var grid = dropdown.g;
            if (grid.Rows.Count == 0 || string.IsNullOrEmpty(value))
            {
                grid.ClearSelection();
                return;
            }

            DataGridViewRow found = null;
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.DataBoundItem is DataRowView drv && drv.Row.Table.Columns.Contains(ValueColumnName))
                {
                    if (string.Equals(Fields.ToText(drv.Row[ValueColumnName], ""), value, StringComparison.OrdinalIgnoreCase))
                    {
                        found = row;
                        break;
                    }
                }
            }
            grid.ClearSelection();
            if (found != null)
                SelectDropdownGridRow(grid, found);
        }

        /// <summary>
        /// Picks the first exact code match, else the first row starting with the text, else the
        /// first row. Example: codes "A1", "AB", "ABC" and text "ab" select "AB"; text "a" selects
        /// "A1".
        /// </summary>
        private void HighlightBestMatch(string filterText)
        {
            if (dropdown == null || dropdown.IsDisposed) return;
            var grid = dropdown.g;
            if (grid.Rows.Count == 0) return;

            if (string.IsNullOrWhiteSpace(filterText) || _dataSource == null || !_dataSource.Columns.Contains(ValueColumnName))
            {
                SelectDropdownGridRow(grid, grid.Rows[0]);
                return;
            }

            string search = filterText.Trim();
            DataGridViewRow exact = null;
            DataGridViewRow prefix = null;
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (!(row.DataBoundItem is DataRowView drv)) continue;
                string code = Fields.ToText(drv.Row[ValueColumnName], "");
                if (exact == null && string.Equals(code, search, StringComparison.OrdinalIgnoreCase))
                {
                    exact = row;
                    break;
                }
                if (prefix == null && code.StartsWith(search, StringComparison.OrdinalIgnoreCase))
                    prefix = row;
            }
            SelectDropdownGridRow(grid, exact ?? prefix ?? grid.Rows[0]);
        }

        /// <summary>
        /// Making the first visible cell current also scrolls the row into view. A row with no
        /// visible cells is only marked selected. Errors are logged and ignored.
        /// </summary>
        private static void SelectDropdownGridRow(DataGridView g, DataGridViewRow row)
        {
            if (g == null || row == null) return;
            try
            {
                g.ClearSelection();
                DataGridViewCell firstVisible = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (firstVisible != null)
                    g.CurrentCell = firstVisible;
                row.Selected = true;
            }
            catch (Exception ex)
            {
                log.Debug("FlatGridComboEditor: ignored error: {0}", ex);
            }
        }

        /// <summary>
        /// Matches the trimmed text case-insensitively on the code column (or the first column when
        /// that is missing), then on the display column. Deleted rows are skipped. Example: "  x01
        /// " finds code "X01".
        /// </summary>
        private DataRow FindMatchingRow(DataTable table, string value)
        {
            if (table == null || string.IsNullOrEmpty(value)) return null;
            string search = value.Trim();
            string valueCol = table.Columns.Contains(ValueColumnName)
                ? ValueColumnName
                : table.Columns.Count > 0 ? table.Columns[0].ColumnName : null;
            if (string.IsNullOrEmpty(valueCol)) return null;

            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                if (string.Equals(Fields.ToText(row[valueCol], ""), search, StringComparison.OrdinalIgnoreCase))
                    return row;
            }
            if (table.Columns.Contains(DisplayColumnName))
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    if (string.Equals(Fields.ToText(row[DisplayColumnName], ""), search, StringComparison.OrdinalIgnoreCase))
                        return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Missing columns fall back: code to the first column, display text to the second or to
        /// the code. Every cell is also kept as text in ItemData. The text box is written under
        /// _preparingEdit so it does not count as typing.
        /// </summary>
        private void SetSelectedFromRow(DataRow row, bool notify)
        {
            if (row == null || row.Table == null || row.Table.Columns.Count == 0)
            {
                _selectedRow = null;
                _selectedItem = null;
                return;
            }

            string valueCol = row.Table.Columns.Contains(ValueColumnName) ? ValueColumnName : row.Table.Columns[0].ColumnName;
            string displayCol = row.Table.Columns.Contains(DisplayColumnName)
                ? DisplayColumnName
                : row.Table.Columns.Count > 1 ? row.Table.Columns[1].ColumnName : valueCol;
            var item = new SelectedCodeNameItem
            {
                Value = Fields.ToText(row[valueCol], ""),
                Text = Fields.ToText(row[displayCol], "")
            };
            foreach (object cell in row.ItemArray)
                item.ItemData.Add(Fields.ToText(cell, ""));

            _selectedRow = row;
            _selectedItem = item;
            _preparingEdit = true;
            try { txtCode.Text = item.Value; }
            finally { _preparingEdit = false; }
            if (notify)
                NotifySelectionChanged();
        }

        public void UpdateEditingRowIndex(int rowIndex)
        {
            EditingRowIndex = rowIndex;
        }

        /// <summary>
        /// The first call during initial-value resolution only clears the flag. Otherwise the
        /// FlatGrid row is materialized, OnSelectedItem runs with SelectingComboRow pointing at the
        /// editing row (restored even if the handler throws), and then both events fire, the second
        /// one feeding linked editors.
        /// </summary>
        private void NotifySelectionChanged()
        {
            if (_resolvingInitialValue)
            {
                _resolvingInitialValue = false;
                return;
            }

            FlatGrid grid = CurrentFlatGrid;
            grid?.EnsureEditingRowMaterialized(this);
            _selectionNotifications++;
            int previousSelectingRow = grid != null ? grid.SelectingComboRow : -1;
            if (grid != null)
                grid.SelectingComboRow = EditingRowIndex;
            try
            {
                OnSelectedItem?.Invoke(SelectedRow);
            }
            finally
            {
                if (grid != null)
                    grid.SelectingComboRow = previousSelectingRow;
            }
            aaItemChanged?.Invoke(this, EventArgs.Empty);
            ValueChanged?.Invoke(this, new ValueChangeEventArgs { ComboName = Name, Value = SelectedValue });
        }

        public Task<bool> TryCommitLoadedValueAsync(string value)
        {
            return TryCommitLoadedValueAsync(value, _editSession);
        }

        /// <summary>
        /// The edit counts as left when a new session began, the editor is hidden, or the grid's
        /// current cell is no longer the editing cell.
        /// </summary>
        private bool EditWasLeft(int session)
        {
            if (session != _editSession || !Visible)
                return true;
            if (CurrentFlatGrid != null)
            {
                Point cell = CurrentFlatGrid.CurrentCellAddress;
                return cell.Y != EditingRowIndex || cell.X != EditingColIndex;
            }
            if (CurrentAdaGrid != null)
                return CurrentAdaGrid.Row != EditingRowIndex || CurrentAdaGrid.Col != EditingColIndex;
            return false;
        }

        /// <summary>
        /// Resolves a code to a row. Blank clears the selection and succeeds. The current code
        /// succeeds and notifies only after user action. Otherwise the loaded table is searched,
        /// then the source with the trimmed code as search text on a background task. After the
        /// await, results are disposed and false returned if the editor was disposed or the edit
        /// left. A table holding the match becomes the owned list; others are disposed.
        /// </summary>
        private async Task<bool> TryCommitLoadedValueAsync(string value, int session)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                _selectedRow = null;
                _selectedItem = null;
                txtCode.Text = string.Empty;
                return true;
            }
            if (_selectedItem != null && string.Equals(_selectedItem.Value, value.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                if (_hasUserTypedOrNavigated)
                    NotifySelectionChanged();
                return true;
            }

            EnsureLookupInitialized();
            DataRow match = FindMatchingRow(_dataSource, value);
            // A source must be configured: a lookup, parameters or a fetch function.
            if (match == null && (!(_lookup == null && sqlParams.IsEmpty) || sqlParams.FetchTable != null))
            {
                // A running list fetch is cancelled so its result cannot replace the table this
                // lookup may install.
                CancelActiveFetch();
                SydaraComboLoadRequest req = CreateLoadRequest(value.Trim());
                Cursor prevCursor = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    SydaraComboLoadResult res = await Task.Run(() => _dataLoader.Load(req));
                    if (IsDisposed || Disposing)
                    {
                        res?.Table?.Dispose();
                        return false;
                    }
                    if (EditWasLeft(session))
                    {
                        log.Debug("FlatGridComboEditor: lookup of [{0}] dropped, the edit of [{1}] was left meanwhile", value, EditingColName);
                        res?.Table?.Dispose();
                        return false;
                    }
                    if (res != null)
                    {
                        _autoFetchMode = res.FetchMode;
                        if (res.Table != null)
                        {
                            match = FindMatchingRow(res.Table, value);
                            if (match != null)
                                DoSetDataSource(res.Table, true);
                            else
                                res.Table.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("TryCommitLoadedValueAsync error for [{0}]: {1}", value, ex.Message);
                }
                finally
                {
                    Cursor.Current = prevCursor;
                }
            }

            if (match == null)
                return false;
            _resolvingInitialValue = false;
            SetSelectedFromRow(match, true);
            return true;
        }

        /// <summary>
        /// Same resolution on the calling thread, without the session check and without cancelling
        /// a running list fetch. Used for commits that do not move and for add-new.
        /// </summary>
        public bool TryCommitLoadedValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                _selectedRow = null;
                _selectedItem = null;
                txtCode.Text = string.Empty;
                return true;
            }
            if (_selectedItem != null && string.Equals(_selectedItem.Value, value.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                if (_hasUserTypedOrNavigated)
                    NotifySelectionChanged();
                return true;
            }

            EnsureLookupInitialized();
            DataRow match = FindMatchingRow(_dataSource, value);
            if (match == null && (!(_lookup == null && sqlParams.IsEmpty) || sqlParams.FetchTable != null))
            {
                Cursor prevCursor = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    SydaraComboLoadRequest req = CreateLoadRequest(value.Trim());
                    SydaraComboLoadResult res = _dataLoader.Load(req);
                    _autoFetchMode = res.FetchMode;
                    if (res.Table != null)
                    {
                        match = FindMatchingRow(res.Table, value);
                        if (match != null)
                            DoSetDataSource(res.Table, true);
                        else
                            res.Table.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    log.Error("TryCommitLoadedValue error for [{0}]: {1}", value, ex.Message);
                }
                finally
                {
                    Cursor.Current = prevCursor;
                }
            }

            if (match == null)
                return false;
            _resolvingInitialValue = false;
            SetSelectedFromRow(match, true);
            return true;
        }

        public void StartEditAdaGrid(AdaGrid grid, int row, int col, string value, bool clearOnShow = false, bool openedByKeyHook = false)
        {
            // Opens an AdaGrid edit session. The selection counter is saved so later code can tell
            // whether anything was chosen in this session.
            _editSession++;
            _selectionsAtEditStart = _selectionNotifications;
            CurrentAdaGrid = grid;
            CurrentFlatGrid = null;
            EditingRowIndex = row;
            EditingColIndex = col;
            ApplyCellEditColors(FlatGrid.DefaultEditorBackColor, AdaGridLineColor);
            EditingColName = grid != null && col >= 0 && col < grid.Cols.Count ? grid.Cols[col].Name : string.Empty;
            InitialCellValue = value ?? string.Empty;
            IsSelectNextByTab = false;
            _isCommittingOrClosing = false;
            _clearOnShow = clearOnShow;
            _navigatedAfterTyping = false;
            _searchDebounceTimer.Stop();
            // Raising the generation and cancelling drops any fetch from an earlier edit that
            // would otherwise fill this edit's list.
            Interlocked.Increment(ref _fetchGeneration);
            CancelActiveFetch();
            _isFetching = false;
            EnsureLookupInitialized();
            // Clear-on-show drops the cached table so the full list reloads.
            if (_clearOnShow)
                DoSetDataSource(null, false);

            _preparingEdit = true;
            try
            {
                _selectedItem = null;
                _selectedRow = null;
                // A non-empty initial value is resolved silently, so opening the editor raises no
                // selection events.
                _resolvingInitialValue = !_clearOnShow && !string.IsNullOrEmpty(InitialCellValue);
                _hasUserTypedOrNavigated = false;
                txtCode.Text = InitialCellValue;
            }
            finally
            {
                _preparingEdit = false;
            }

            if (txtCode.CanFocus)
                txtCode.Focus();

            // Opening is posted so the grid has placed and shown the editor. While it is still
            // hidden the post repeats, running at most five times in all, and a new session or an
            // open popup stops it. The handle of this editor is used when it exists, else the
            // grid's.
            if (_clearOnShow && openedByKeyHook)
            {
                int session = _editSession;
                int attempts = 0;
                Control host = IsHandleCreated ? (Control)this : grid;
                MethodInvoker open = null;
                open = () =>
                {
                    if (IsDisposed || session != _editSession || PopupVisible) return;
                    if (Visible)
                    {
                        OpenShortcutDropdown();
                    }
                    else
                    {
                        attempts++;
                        if (attempts < 5 && host.IsHandleCreated && !host.IsDisposed)
                            host.BeginInvoke(open);
                    }
                };
                if (host != null && host.IsHandleCreated)
                    host.BeginInvoke(open);
            }
            else if (_clearOnShow)
            {
                txtCode.SelectionStart = 0;
                txtCode.SelectionLength = txtCode.Text.Length;
            }
            else
            {
                txtCode.SelectionStart = 0;
                txtCode.SelectionLength = txtCode.Text.Length;
                // Without a table the initial value is sent as the search. The fetch's completion
                // then resolves it silently while the popup is closed.
                if (_dataSource == null)
                {
                    StartAsyncFetch(InitialCellValue, false);
                }
                else if (!string.IsNullOrEmpty(InitialCellValue))
                {
                    DataRow match = FindMatchingRow(_dataSource, InitialCellValue);
                    if (match != null)
                    {
                        SetSelectedFromRow(match, false);
                        txtCode.SelectAll();
                    }
                    _resolvingInitialValue = false;
                }
            }
        }

        /// <summary>
        /// On an AdaGrid this restarts a full edit at the grid's current cell; otherwise only the
        /// text is set.
        /// </summary>
        public void StartEditGrid(string value)
        {
            if (CurrentAdaGrid != null)
            {
                StartEditAdaGrid(CurrentAdaGrid, CurrentAdaGrid.Row, CurrentAdaGrid.Col, value, _clearOnShow, false);
            }
            else
            {
                InitialCellValue = value ?? string.Empty;
                txtCode.Text = InitialCellValue;
            }
        }

        public void ShowGridSearchDropdown()
        {
            // Marshals the call to the UI thread when made from another thread.
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(ShowGridSearchDropdown));
            else
                ShowDropdownPopup(true);
        }

        /// <summary>
        /// Opens a FlatGrid edit session over the cell's display rectangle. It has three starting
        /// modes: clear-on-show (empty box, full list opened by a posted call), a first typed key
        /// (that key as text, caret at the end, filtered list), or the cell value (resolved
        /// silently, list shown only if openDropdown).
        /// </summary>
        public void BeginCellEdit(FlatGrid grid, int rowIndex, int colIndex, string currentValue, bool openDropdown, char? initialKeyChar = null, bool clearOnShow = false)
        {
            _editSession++;
            CurrentFlatGrid = grid;
            EditingRowIndex = rowIndex;
            EditingColIndex = colIndex;
            if (grid != null)
                ApplyCellEditColors(grid.EditorBackColor, grid.GridLineColor);
            EditingColName = grid != null && colIndex >= 0 && colIndex < grid.Columns.Count ? grid.Columns[colIndex].Name : string.Empty;
            InitialCellValue = currentValue ?? string.Empty;
            IsSelectNextByTab = false;
            _isCommittingOrClosing = false;
            _clearOnShow = clearOnShow;
            _navigatedAfterTyping = false;

            // The text box takes the grid's cell font and is re-centered only when the font
            // differs.
            Font cellFont = grid?.RowsDefaultCellStyle?.Font ?? grid?.Font;
            if (cellFont != null && !cellFont.Equals(txtCode.Font))
            {
                txtCode.Font = cellFont;
                CenterTextBoxVertically();
            }

            // As in StartEditAdaGrid, older fetches are cut off before the new session starts.
            _searchDebounceTimer.Stop();
            Interlocked.Increment(ref _fetchGeneration);
            CancelActiveFetch();
            _isFetching = false;
            EnsureLookupInitialized();
            if (_clearOnShow)
                DoSetDataSource(null, false);

            Rectangle cellRect = grid.GetCellDisplayRectangle(colIndex, rowIndex, true);
            Bounds = cellRect;
            Visible = true;
            BringToFront();

            _preparingEdit = true;
            try
            {
                _selectedItem = null;
                _selectedRow = null;
                if (_clearOnShow)
                {
                    _resolvingInitialValue = false;
                    _hasUserTypedOrNavigated = false;
                    txtCode.Text = string.Empty;
                }
                else if (initialKeyChar.HasValue && initialKeyChar.Value != '\0')
                {
                    _resolvingInitialValue = false;
                    _hasUserTypedOrNavigated = true;
                    txtCode.Text = initialKeyChar.Value.ToString();
                }
                else
                {
                    _resolvingInitialValue = !string.IsNullOrEmpty(InitialCellValue);
                    _hasUserTypedOrNavigated = false;
                    txtCode.Text = InitialCellValue;
                }
            }
            finally
            {
                _preparingEdit = false;
            }

            if (txtCode.CanFocus)
                txtCode.Focus();

            if (_clearOnShow)
            {
                txtCode.SelectionStart = 0;
                txtCode.SelectionLength = 0;
                int session = _editSession;
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (!IsDisposed && Visible && session == _editSession && !PopupVisible)
                        OpenShortcutDropdown();
                }));
            }
            else if (initialKeyChar.HasValue && initialKeyChar.Value != '\0')
            {
                txtCode.SelectionStart = txtCode.Text.Length;
                txtCode.SelectionLength = 0;
                ShowDropdownPopup(false);
            }
            else
            {
                txtCode.SelectionStart = 0;
                txtCode.SelectionLength = txtCode.Text.Length;
                if (openDropdown)
                {
                    ShowDropdownPopup(true);
                }
                else if (_dataSource == null)
                {
                    StartAsyncFetch(InitialCellValue, false);
                }
                else if (!string.IsNullOrEmpty(InitialCellValue))
                {
                    DataRow match = FindMatchingRow(_dataSource, InitialCellValue);
                    if (match != null)
                    {
                        SetSelectedFromRow(match, false);
                        txtCode.SelectAll();
                    }
                    _resolvingInitialValue = false;
                }
            }
        }

        /// <summary>
        /// Empties the box and the cached table and shows the full list; _pendingSearchText is
        /// cleared so a pending debounce tick does nothing.
        /// </summary>
        private void OpenShortcutDropdown()
        {
            if (IsDisposed || !Visible) return;
            _searchDebounceTimer.Stop();
            _pendingSearchText = string.Empty;
            _showAllHighlightValue = null;
            _resolvingInitialValue = false;
            _hasUserTypedOrNavigated = false;
            _preparingEdit = true;
            try { txtCode.Text = string.Empty; }
            finally { _preparingEdit = false; }
            DoSetDataSource(null, false);
            if (LogLoadTiming)
                log.Info("[LoadTiming {0}] open list (+{1} ms)", Name, LoadTimingElapsed);
            ShowDropdownPopup(true);
        }

        /// <summary>
        /// Trimmed, case-insensitive comparison; a row without the code column never matches.
        /// </summary>
        private bool RowValueEquals(DataRow row, string text)
        {
            if (row == null || row.Table == null || !row.Table.Columns.Contains(ValueColumnName))
                return false;
            return string.Equals(Fields.ToText(row[ValueColumnName], "").Trim(), (text ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }

        [Browsable(false)]
        public bool IsCommittingOrClosing => _isCommittingOrClosing;

        /// <summary>
        /// Commits without moving to another cell, as after focus loss.
        /// </summary>
        public void CommitPendingEdit()
        {
            if (!Visible || _isCommittingOrClosing) return;
            CommitCurrentAndFinish(FlatComboMoveDirection.None, false);
        }

        internal void CommitFromGrid(FlatComboMoveDirection moveDirection, bool byTab)
        {
            CommitCurrentAndFinish(moveDirection, byTab);
        }

        /// <summary>
        /// Commit pipeline. The popup's selected row is taken when the user chose it; otherwise
        /// changed text is resolved through a lookup, and a failed lookup either keeps the editor
        /// open or reverts the text. The value then goes back to the owning grid. An await may pass
        /// while the user moves on, so the session is captured first.
        /// </summary>
        private async void CommitCurrentAndFinish(FlatComboMoveDirection moveDirection, bool byTab = false)
        {
            if (_isCommittingOrClosing) return;
            _isCommittingOrClosing = true;
            int session = _editSession;
            try
            {
                // The list may not match the text when a debounce is pending or a fetch for other
                // text is running. Arrow navigation after typing overrides this. Example: "AB"
                // typed quickly, Enter pressed while the list still shows results for "A" with
                // "A1" selected: "A1" is not taken and "AB" is looked up.
                bool listIsStale = !_navigatedAfterTyping
                    && (_searchDebounceTimer.Enabled
                        || (_isFetching && !string.Equals(_activeFetchText, txtCode.Text, StringComparison.Ordinal)));
                _searchDebounceTimer.Stop();
                bool pickedFromPopup = false;
                int selectionsBefore = _selectionNotifications;
                // A popup row counts as chosen after typing or navigation. Outside clear-on-show,
                // a commit that moves also takes it.
                bool popupRowChosen = _hasUserTypedOrNavigated || (!_clearOnShow && moveDirection != FlatComboMoveDirection.None);

                if (popupRowChosen && PopupVisible && dropdown != null && dropdown.g.SelectedRows.Count > 0)
                {
                    if (dropdown.g.SelectedRows[0].DataBoundItem is DataRowView drv
                        && (!listIsStale || RowValueEquals(drv.Row, txtCode.Text)))
                    {
                        _resolvingInitialValue = false;
                        SetSelectedFromRow(drv.Row, true);
                        pickedFromPopup = true;
                    }
                }

                if (!pickedFromPopup && !_clearOnShow)
                {
                    string typed = txtCode.Text != null ? txtCode.Text.Trim() : string.Empty;
                    // Text unchanged from the cell value (trimmed, case-insensitive) needs no
                    // lookup and keeps the cell as it was.
                    if (!string.Equals(typed, InitialCellValue.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(typed))
                        {
                            // A commit that does not move (focus loss) resolves on the UI thread.
                            // A moving commit awaits the background lookup tied to this session.
                            bool ok = moveDirection == FlatComboMoveDirection.None
                                ? TryCommitLoadedValue(typed)
                                : await TryCommitLoadedValueAsync(typed, session);
                            if (IsDisposed || Disposing)
                                return;
                            // After the await the user may have moved to another cell or started a
                            // new edit session. The result is then dropped, and the editor is
                            // hidden only if it still belongs to this session. A found code was
                            // checked before it was applied, and its selection handler may itself
                            // move on (LookupChiPhi to BoPhan), so only a failed lookup is checked.
                            if (!ok && EditWasLeft(session))
                            {
                                log.Debug("FlatGridComboEditor: commit of [{0}] dropped, the cell was left during the lookup", typed);
                                if (session == _editSession && Visible)
                                {
                                    CloseDropdownOnly();
                                    if (CurrentFlatGrid != null)
                                        CurrentFlatGrid.HideComboEditor(this);
                                }
                                return;
                            }
                            if (!ok)
                            {
                                log.Warn("FlatGridComboEditor: code [{0}] not found in lookup [{1}]", typed, EditingColName);
                                // A failed commit by Tab or by a move keeps the editor open: it
                                // beeps, warns, clears the guard so the next key can commit, and
                                // selects the text. A commit that does not move instead restores
                                // the original text and continues.
                                if (moveDirection != FlatComboMoveDirection.None || byTab)
                                {
                                    try { SystemSounds.Beep.Play(); }
                                    catch { }
                                    Views.Msg.Warning(string.Format("Mã '{0}' không tồn tại", typed), null);
                                    _isCommittingOrClosing = false;
                                    if (txtCode != null && !txtCode.IsDisposed && txtCode.CanFocus)
                                    {
                                        txtCode.Focus();
                                        txtCode.SelectAll();
                                    }
                                    return;
                                }
                                _preparingEdit = true;
                                try { txtCode.Text = InitialCellValue; }
                                finally { _preparingEdit = false; }
                            }
                        }
                        else
                        {
                            // Clearing the box clears the selection, so the cell becomes empty.
                            _selectedItem = null;
                            _selectedRow = null;
                        }
                    }
                }

                CloseDropdownOnly();
                if (CurrentFlatGrid != null)
                {
                    IsSelectNextByTab = byTab;
                    CurrentFlatGrid.CommitCellComboEditor(this, moveDirection);
                }
                else if (CurrentAdaGrid != null)
                {
                    // On AdaGrid the Tab flag holds only if this commit raised no new selection.
                    // The cell gets the selected or typed code, except in clear-on-show edits with
                    // no popup pick, which keep the original value.
                    IsSelectNextByTab = byTab && _selectionNotifications == selectionsBefore;
                    AdaGrid grid = CurrentAdaGrid;
                    string finalVal = !_clearOnShow || pickedFromPopup
                        ? SelectedValue ?? txtCode?.Text?.Trim() ?? string.Empty
                        : InitialCellValue;
                    grid.EditorText = finalVal;
                    if (AdaGrid.OnGridComboSelectNext != null)
                    {
                        try
                        {
                            AdaGrid.OnGridComboSelectNext(grid, this);
                        }
                        finally
                        {
                            IsSelectNextByTab = false;
                        }
                    }
                    else
                    {
                        // Without a hook the edit is finished, then a Tab is posted to the grid to
                        // move to the next cell.
                        grid.FinishEditing(true);
                        grid.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (grid.IsDisposed) return;
                            grid.Focus();
                            SendKeys.Send("{Tab}");
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("FlatGridComboEditor: commit of [{0}] failed: {1}", EditingColName, ex);
                CurrentFlatGrid?.HideActiveComboEditor();
            }
            finally
            {
                // Flags are reset only when no new session started during the await; a new session
                // has already set its own.
                if (session == _editSession)
                {
                    IsSelectNextByTab = false;
                    _isCommittingOrClosing = false;
                }
            }
        }

        private void CancelEditAndFinish()
        {
            if (_isCommittingOrClosing) return;
            _isCommittingOrClosing = true;
            try
            {
                _searchDebounceTimer.Stop();
                CloseDropdownOnly();
                if (CurrentFlatGrid != null)
                {
                    CurrentFlatGrid.CancelCellComboEditor(this);
                }
                else if (CurrentAdaGrid != null)
                {
                    // A clear-on-show edit with no pick writes back the original value before the
                    // edit is cancelled.
                    if (_clearOnShow && _selectionNotifications == _selectionsAtEditStart)
                        CurrentAdaGrid.EditorText = InitialCellValue;
                    CurrentAdaGrid.FinishEditing(false);
                }
            }
            finally
            {
                _isCommittingOrClosing = false;
            }
        }

        private void btnDropDown_Click(object sender, EventArgs e)
        {
            if (PopupVisible)
            {
                CloseDropdownOnly();
                if (txtCode.CanFocus)
                    txtCode.Focus();
            }
            else
            {
                ShowDropdownPopup(true);
            }
        }

        private void TxtCode_DoubleClick(object sender, EventArgs e)
        {
            if (!PopupVisible)
                ShowDropdownPopup(true);
        }

        private void TxtCode_TextChanged(object sender, EventArgs e)
        {
            // Programmatic writes, a hidden editor or an unfocused box do not count as typing.
            if (_preparingEdit || !Visible || !txtCode.Focused) return;

            _resolvingInitialValue = false;
            _hasUserTypedOrNavigated = true;
            _navigatedAfterTyping = false;
            string text = txtCode.Text;
            // Text that no longer matches the selected code drops the selection.
            if (_selectedItem != null && !string.Equals(text, _selectedItem.Value, StringComparison.OrdinalIgnoreCase))
            {
                _selectedItem = null;
                _selectedRow = null;
            }
            // Local data is filtered on each keystroke, opening the popup first. Remote searches
            // wait for the 100 ms debounce.
            if (FilterLookupLocally && _dataSource != null)
            {
                if (!PopupVisible)
                    ShowDropdownPopup(false);
                else
                    ApplyLocalFilter(text, true);
            }
            else
            {
                _pendingSearchText = text;
                _searchDebounceTimer.Stop();
                _searchDebounceTimer.Start();
            }
        }

        private void SearchDebounceTimer_Tick(object sender, EventArgs e)
        {
            _searchDebounceTimer.Stop();
            // A tick whose text changed since it was scheduled does nothing.
            if (IsDisposed || !Visible || !string.Equals(txtCode.Text, _pendingSearchText, StringComparison.Ordinal))
                return;
            if (!PopupVisible)
                ShowDropdownPopup(false);
            else
                TriggerFilterData(false);
        }

        private void TxtCode_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Marks Tab as an input key so it reaches KeyDown instead of moving focus.
            if (e.KeyCode == Keys.Tab)
                e.IsInputKey = true;
        }

        private void TxtCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                CommitCurrentAndFinish(e.Shift ? FlatComboMoveDirection.Previous : FlatComboMoveDirection.Next, true);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                CommitCurrentAndFinish(FlatComboMoveDirection.Next, false);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                if (PopupVisible)
                    CloseDropdownOnly();
                CancelEditAndFinish();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (HandleEditorKey(e))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Popup keys try the editor's key map first, then the Escape, Enter and Tab commit and
        /// cancel keys.
        /// </summary>
        private void Popup_ForwardKeyDown(object sender, KeyEventArgs e)
        {
            if (HandleEditorKey(e))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                if (PopupVisible)
                    CloseDropdownOnly();
                CancelEditAndFinish();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                CommitCurrentAndFinish(FlatComboMoveDirection.Next, false);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Tab)
            {
                CommitCurrentAndFinish(e.Shift ? FlatComboMoveDirection.Previous : FlatComboMoveDirection.Next, true);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Treats Tab as an input key at the control level too, so the form does not use it for
        /// focus moves.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            if (key == Keys.Tab)
                return true;
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Tab, Enter and Escape reaching dialog processing commit or cancel here; returning true
        /// marks them handled.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            bool shift = (keyData & Keys.Shift) == Keys.Shift;
            if (key == Keys.Tab)
            {
                CommitCurrentAndFinish(shift ? FlatComboMoveDirection.Previous : FlatComboMoveDirection.Next, true);
                return true;
            }
            if (key == Keys.Enter || key == Keys.Return)
            {
                CommitCurrentAndFinish(FlatComboMoveDirection.Next, false);
                return true;
            }
            if (key == Keys.Escape)
            {
                if (PopupVisible)
                    CloseDropdownOnly();
                CancelEditAndFinish();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Runs before the key is dispatched to the focused text box, so Tab, Enter and Escape are
        /// acted on here and reported as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            bool shift = (keyData & Keys.Shift) == Keys.Shift;
            if (key == Keys.Tab)
            {
                CommitCurrentAndFinish(shift ? FlatComboMoveDirection.Previous : FlatComboMoveDirection.Next, true);
                return true;
            }
            if (key == Keys.Enter || key == Keys.Return)
            {
                CommitCurrentAndFinish(FlatComboMoveDirection.Next, false);
                return true;
            }
            if (key == Keys.Escape)
            {
                if (PopupVisible)
                    CloseDropdownOnly();
                CancelEditAndFinish();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Order: the grid's shortcut hook, F4 or Alt+Down to toggle the list, Left at the start or
        /// with all text selected to commit leftward, Right at the end to commit rightward, then
        /// list navigation. Without a popup, Down on empty text opens the list, while Down and Up
        /// commit vertically; PageUp and PageDown are not handled then.
        /// </summary>
        private bool HandleEditorKey(KeyEventArgs e)
        {
            if (IsComboShortcutKey(e))
            {
                OpenShortcutDropdown();
                return true;
            }
            if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
            {
                if (PopupVisible)
                    CloseDropdownOnly();
                else
                    ShowDropdownPopup(true);
                return true;
            }
            if (e.KeyCode == Keys.Left && !PopupVisible
                && (txtCode.SelectionStart == 0 || txtCode.SelectionLength == txtCode.Text.Length))
            {
                CommitCurrentAndFinish(FlatComboMoveDirection.Previous, false);
                return true;
            }
            if (e.KeyCode == Keys.Right && !PopupVisible
                && (txtCode.SelectionStart >= txtCode.Text.Length || txtCode.SelectionLength == txtCode.Text.Length))
            {
                CommitCurrentAndFinish(FlatComboMoveDirection.Next, false);
                return true;
            }
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.PageDown || e.KeyCode == Keys.PageUp)
            {
                if (PopupVisible && dropdown != null)
                {
                    _hasUserTypedOrNavigated = true;
                    _navigatedAfterTyping = true;
                    // A page is the number of fully shown rows minus one, at least one: 12 shown
                    // rows move by 11.
                    int page = Math.Max(1, dropdown.g.DisplayedRowCount(false) - 1);
                    int delta;
                    if (e.KeyCode == Keys.Down)
                        delta = 1;
                    else if (e.KeyCode == Keys.Up)
                        delta = -1;
                    else if (e.KeyCode == Keys.PageDown)
                        delta = page;
                    else
                        delta = -page;
                    MoveDropdownSelection(delta);
                    return true;
                }
                if (e.KeyCode == Keys.Down && string.IsNullOrEmpty(txtCode.Text))
                {
                    ShowDropdownPopup(true);
                    return true;
                }
                if (e.KeyCode == Keys.Down)
                {
                    CommitCurrentAndFinish(FlatComboMoveDirection.Down, false);
                    return true;
                }
                if (e.KeyCode == Keys.Up)
                {
                    CommitCurrentAndFinish(FlatComboMoveDirection.Up, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only in clear-on-show edits, without Ctrl or Alt, and only for columns whose grid
        /// defines a key hook. The hook gets a new KeyEventArgs built from the key data, and its
        /// result decides. An exception is logged and counts as no shortcut.
        /// </summary>
        private bool IsComboShortcutKey(KeyEventArgs e)
        {
            if (!_clearOnShow || e.Control || e.Alt || string.IsNullOrEmpty(EditingColName))
                return false;

            Func<KeyEventArgs, bool> keyHook = null;
            if (CurrentFlatGrid != null)
            {
                keyHook = CurrentFlatGrid.GetComboKeyDownAction(EditingColName);
            }
            else if (CurrentAdaGrid != null && CurrentAdaGrid.Options.ComboEditors.TryGetValue(EditingColName, out GridCombo combo))
            {
                keyHook = combo.OnKeyDown;
            }
            if (keyHook == null)
                return false;
            try
            {
                return keyHook(new KeyEventArgs(e.KeyData));
            }
            catch (Exception ex)
            {
                log.Error("FlatGridComboEditor: key hook of [{0}] failed: {1}", EditingColName, ex);
                return false;
            }
        }

        /// <summary>
        /// With no selection, moving down starts at the first row and moving up at the last. The
        /// target is clamped: with 10 rows, current 8 and delta 11 gives 19, clamped to 9.
        /// </summary>
        private void MoveDropdownSelection(int delta)
        {
            var grid = dropdown?.g;
            if (grid == null || grid.Rows.Count == 0) return;
            int current = grid.SelectedRows.Count > 0
                ? grid.SelectedRows[0].Index
                : grid.CurrentRow != null ? grid.CurrentRow.Index : -1;
            int target = current < 0 ? (delta > 0 ? 0 : grid.Rows.Count - 1) : current + delta;
            target = Math.Max(0, Math.Min(grid.Rows.Count - 1, target));
            SelectDropdownGridRow(grid, grid.Rows[target]);
        }

        private void DropdownGrid_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation != ScrollOrientation.VerticalScroll || dropdown == null) return;
            var grid = dropdown.g;
            // The end is reached when the first shown row plus the shown count covers all rows.
            if (grid.DisplayedRowCount(false) + grid.FirstDisplayedScrollingRowIndex >= grid.RowCount)
            {
                if (_hasMoreData && !_isFetching)
                {
                    // The next request asks for 200 more rows with the last fetched search.
                    // StartAsyncFetch runs synchronously up to its first await, so _isFetching
                    // already tells whether a request began, and only then is the position
                    // remembered for it.
                    _fetchLimit += AutoLocalRowThreshold;
                    int topRow = grid.FirstDisplayedScrollingRowIndex;
                    int selectedRow = grid.SelectedRows.Count > 0 ? grid.SelectedRows[0].Index : -1;
                    StartAsyncFetch(_lastFetchedText ?? txtCode.Text, false);
                    if (_isFetching)
                    {
                        _loadMoreRequestId = _activeFetchRequestId;
                        _loadMoreTopRow = topRow;
                        _loadMoreSelectedRow = selectedRow;
                    }
                }
            }
        }

        /// <summary>
        /// A click picks the row and commits at once, moving to the next cell. Because the text now
        /// equals the row's code, the commit accepts this row even when a search is pending.
        /// </summary>
        private void DropdownGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || dropdown == null) return;
            DataRowView drv = e.RowIndex < dropdown.g.Rows.Count
                ? dropdown.g.Rows[e.RowIndex].DataBoundItem as DataRowView
                : null;
            if (drv != null)
            {
                _hasUserTypedOrNavigated = true;
                _resolvingInitialValue = false;
                SelectDropdownGridRow(dropdown.g, dropdown.g.Rows[e.RowIndex]);
                SetSelectedFromRow(drv.Row, false);
                CommitCurrentAndFinish(FlatComboMoveDirection.Next, false);
            }
        }

        private void DropdownGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Acts only if the first click of the pair has not already closed the list.
            if (Visible && PopupVisible)
                DropdownGrid_CellClick(sender, e);
        }

        private void DropdownGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                _hasUserTypedOrNavigated = true;
                CommitCurrentAndFinish(FlatComboMoveDirection.Next, false);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                CancelEditAndFinish();
                e.Handled = true;
            }
            else if (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down && e.KeyCode != Keys.PageUp && e.KeyCode != Keys.PageDown
                && !e.Control && !e.Alt)
            {
                if (txtCode.CanFocus)
                    txtCode.Focus();
            }
        }

        private void Dropdown_BtnAddNew_Click(object sender, EventArgs e)
        {
            CloseDropdownOnly();
            aaClickAddNew?.Invoke(this, e);
        }

        private void Dropdown_BtnTruyVan_Click(object sender, EventArgs e)
        {
            CloseDropdownOnly();
            TruyVanDMClick?.Invoke(this, e);
        }

        private void Dropdown_BtnClose_Click(object sender, EventArgs e)
        {
            CloseDropdownOnly();
            CancelEditAndFinish();
        }

        /// <summary>
        /// Closes the popup if the editor is hidden or the popup is gone. A pointer outside both
        /// editor and list cancels the edit when focus has left them or a mouse button is down,
        /// meaning a click elsewhere.
        /// </summary>
        private void timerOutsideClick_Tick(object sender, EventArgs e)
        {
            if (!Visible || dropdown == null || !PopupVisible)
            {
                CloseDropdownOnly();
                return;
            }

            Point mouse = Control.MousePosition;
            bool overEditor = ClientRectangle.Contains(PointToClient(mouse));
            bool overDropdown = dropdown.ClientRectangle.Contains(dropdown.PointToClient(mouse));
            bool focusInside = txtCode.Focused || btnDropDown.Focused || dropdown.ContainsFocus || dropdown.g.ContainsFocus;
            if (!overEditor && !overDropdown)
            {
                if (!focusInside || Control.MouseButtons != MouseButtons.None)
                {
                    CloseDropdownOnly();
                    CancelEditAndFinish();
                }
            }
        }

        private static readonly NLog.Logger log = NLog.LogManager.GetLogger("FlatGridComboEditor");

        /// <summary>
        /// Background list load. It is skipped when no source is configured or the same search is
        /// already running for the newest request. Each call takes a new generation, cancels the
        /// previous fetch and loads on a pool thread. A result is used only if still the newest: it
        /// replaces the table, then resolves the initial value, shows all rows with a highlight, or
        /// filters by the current text, and restores the position after a load-more.
        /// </summary>
        private async void StartAsyncFetch(string searchText, bool showAll)
        {
            EnsureLookupInitialized();
            if (_lookup == null && sqlParams.IsEmpty && sqlParams.FetchTable == null)
                return;
            if (_isFetching && _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration)
                && string.Equals(_activeFetchText, searchText, StringComparison.Ordinal))
                return;

            // The generation is raised before the old fetch is cancelled, so that fetch finds
            // itself superseded whatever point it reached.
            long reqId = Interlocked.Increment(ref _fetchGeneration);
            _activeFetchRequestId = reqId;
            _activeFetchText = searchText;
            _isFetching = true;
            CancelActiveFetch();
            // Linked to the editor-lifetime source so disposing the editor cancels this load as
            // well.
            CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token);
            _fetchCts = cts;
            SydaraComboLoadRequest req = CreateLoadRequest(searchText);
            req.Cancellation = cts.Token;
            if (LogLoadTiming)
            {
                log.Info("[LoadTiming {0}] fetch #{1} start (+{2} ms) search='{3}' mode={4}: {5}",
                    Name, reqId, LoadTimingElapsed, searchText, _autoFetchMode, DescribeParams(req.SqlParams, req));
            }

            Stopwatch dbWatch = Stopwatch.StartNew();
            DataTable table = null;
            try
            {
                table = await Task.Run(() =>
                {
                    SydaraComboLoadResult result = _dataLoader.Load(req);
                    // Written from the pool thread; the field is volatile for this.
                    _autoFetchMode = result.FetchMode;
                    return result.Table;
                }, cts.Token);
                dbWatch.Stop();

                if (LogLoadTiming)
                {
                    log.Info("[LoadTiming {0}] fetch #{1} DB {2} ms, {3} rows (+{4} ms){5}",
                        Name, reqId, dbWatch.ElapsedMilliseconds, table?.Rows.Count ?? -1, LoadTimingElapsed,
                        reqId != Interlocked.Read(ref _fetchGeneration) ? " - superseded, dropped" : string.Empty);
                }

                // A superseded or post-dispose result is disposed and nothing on screen changes.
                if (IsDisposed || Disposing || reqId != Interlocked.Read(ref _fetchGeneration))
                {
                    table?.Dispose();
                    return;
                }

                Stopwatch bindWatch = LogLoadTiming ? Stopwatch.StartNew() : null;
                _isFetching = false;
                _activeFetchRequestId = 0L;
                // This is a load-more only if it is the request recorded by the scroll handler;
                // the saved position is consumed once.
                bool isLoadMore = reqId == _loadMoreRequestId && _loadMoreTopRow >= 0;
                int topRow = _loadMoreTopRow;
                int selectedRow = _loadMoreSelectedRow;
                if (isLoadMore)
                    _loadMoreTopRow = -1;

                if (table != null)
                {
                    _lastFetchedText = searchText;
                    UpdateHasMoreData(table);
                    DoSetDataSource(table, true);
                    // Columns are rendered here only when none were resolved yet, as when the list
                    // opened before any data existed.
                    if (dropdown != null && !dropdown.IsDisposed && _columns.Count == 0)
                        RenderDropdownColumns();
                    if (_pendingSelectFirstItem)
                    {
                        _pendingSelectFirstItem = false;
                        if (string.IsNullOrEmpty(SelectedValue) && _dataSource != null && _dataSource.Rows.Count > 0)
                            SelectedValue = CoreCols.GetString(ValueField, _dataSource.Rows[0]);
                    }
                }

                // Initial-value resolution wins over list updates: a match is selected silently
                // and no filter or highlight is applied.
                if (_resolvingInitialValue && !PopupVisible)
                {
                    _resolvingInitialValue = false;
                    DataRow match = FindMatchingRow(_dataSource, InitialCellValue);
                    if (match != null)
                        SetSelectedFromRow(match, false);
                    return;
                }

                // A show-all list that the user has typed into meanwhile is filtered by that text
                // in local mode. Otherwise all rows are shown and the remembered value, or in
                // clear-on-show the first row, is highlighted.
                if ((showAll || _showAllHighlightValue != null)
                    && FilterLookupLocally && _hasUserTypedOrNavigated && PopupVisible
                    && !string.IsNullOrEmpty(txtCode.Text))
                {
                    _showAllHighlightValue = null;
                    ApplyLocalFilter(txtCode.Text, true);
                }
                else if (showAll || _showAllHighlightValue != null)
                {
                    ApplyLocalFilter(string.Empty, false);
                    if (!string.IsNullOrEmpty(_showAllHighlightValue))
                    {
                        HighlightDropdownValue(_showAllHighlightValue);
                        _showAllHighlightValue = null;
                    }
                    else if (_clearOnShow && dropdown != null && !dropdown.IsDisposed && dropdown.g.Rows.Count > 0)
                    {
                        SelectDropdownGridRow(dropdown.g, dropdown.g.Rows[0]);
                    }
                }
                else
                {
                    // A load-more keeps its own search and selects no best match, so
                    // RestoreDropdownPosition can put the list back.
                    ApplyLocalFilter(isLoadMore ? searchText : txtCode.Text, !isLoadMore);
                }

                if (isLoadMore)
                    RestoreDropdownPosition(topRow, selectedRow);

                if (bindWatch != null)
                {
                    log.Info("[LoadTiming {0}] fetch #{1} bound to list {2} ms, shown {3} rows (+{4} ms total)",
                        Name, reqId, bindWatch.ElapsedMilliseconds,
                        dropdown != null && !dropdown.IsDisposed ? dropdown.g.Rows.Count : -1, LoadTimingElapsed);
                }

                // If the text changed during a remote search, another search runs for the current
                // text.
                if (!showAll && !isLoadMore && !FilterLookupLocally
                    && !string.Equals(txtCode.Text, searchText, StringComparison.Ordinal))
                {
                    TriggerFilterData(false);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is expected; state is reset only if no newer fetch took over.
                if (LogLoadTiming)
                    log.Info("[LoadTiming {0}] fetch #{1} cancelled after {2} ms", Name, reqId, dbWatch.ElapsedMilliseconds);
                table?.Dispose();
                ClearFetchStateIfCurrent(reqId);
            }
            catch (Exception ex)
            {
                table?.Dispose();
                ClearFetchStateIfCurrent(reqId);
                // Some loaders surface cancellation as another exception type; the token state
                // tells it apart from a real error.
                if (cts.IsCancellationRequested)
                {
                    if (LogLoadTiming)
                        log.Info("[LoadTiming {0}] fetch #{1} cancelled after {2} ms", Name, reqId, dbWatch.ElapsedMilliseconds);
                    log.Debug("FlatGridComboEditor fetch cancelled [{0}] search '{1}'", Name, searchText);
                }
                else
                {
                    log.Error("FlatGridComboEditor async fetch error [{0}] search '{1}': {2}", Name, searchText, ex);
                }
            }
            finally
            {
                // The field is cleared only if it still holds this fetch's source, leaving a newer
                // fetch's source in place.
                if (ReferenceEquals(_fetchCts, cts))
                    _fetchCts = null;
                try { cts.Dispose(); }
                catch (ObjectDisposedException) { }
            }
        }
    }
}
