/*
 * A WinForms editor that pairs a caption label, a search text box and a drop-down button with a
 * popup list of lookup rows, and resolves a code value to a displayed name. Typed text is either
 * filtered locally through _BindingSource or, after a short debounce, sent as a background fetch
 * through the data loader. Every state change runs through Dispatch and ComboEvent on the UI
 * thread. There SearchComboBox_ComboAction routes SetValue, DataFetching, DataFetched and
 * StartEdit actions, and _fetchGeneration discards results that arrive out of date. The fields
 * CurrentState, CurrentStateValue, CurrentPendingSetValue, _SelectedItem and _SelectedRow are
 * shared by these paths. A confirmed selection raises the change events, which can cascade into
 * dependent combos' query parameters and make them refetch.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Dropdown;
using PrineVo.Custom.SydaraDropdown;
using PrineVo.Forms;
using PrineVo.Menus;
using Dapper;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrineVo
{
    [DefaultEvent("aaItemChanged")]
    public partial class SearchComboBox : BaseEditor, IObserver<EntityTableType>, IComboSettingProvider
    {
        /// <summary>
        /// Column layout used to build the dropdown columns. RenderGridInternal refills it from
        /// GetColViews, and the column-resolution chains fall back to its first and second ColName
        /// when the bound table lacks the configured value or display column.
        /// </summary>
        private List<ColView> _columns = new List<ColView>();
        /// <summary>
        /// Hosts the dropdown. InitializePopup creates it with AutoClose off, so closing is done
        /// explicitly by key handlers, selection and Timer1_Tick.
        /// </summary>
        private PrineVo.Custom.SydaraDropdown.PopupEditor popup;
        /// <summary>
        /// Row behind the current or previewed selection. It can belong to a table other than
        /// _DataSource, and DoSetDataSource clears it when the table it came from is disposed.
        /// </summary>
        private DataRow _SelectedRow = null;
        /// <summary>
        /// Sits between _DataSource and dropdown.g. Its Filter carries both the search filter and
        /// the exact-value filter used while resolving a value, so whichever ran last decides what
        /// the list shows.
        /// </summary>
        private System.Windows.Forms.BindingSource _BindingSource;
        /// <summary>
        /// When true, DoSetDataSource makes sure row 0 has an empty value and the AllText caption.
        /// Picking that row clears the selection, and HasData does not count it.
        /// </summary>
        [DefaultValue(true)]
        public bool aaInsertRowNull { get; set; } = true;
        /// <summary>
        /// Preferred column names. Nearly every lookup of a cell falls back to "Code"/"Name" and
        /// then to the first or second column when the bound table lacks them.
        /// </summary>
        private string _ValueColumnName = "Code";
        private string _DisplayColumnName = "Name";
        private int _DropDownHeight = 300;
        /// <summary>
        /// Value/text pair of the confirmed or previewed item. The SelectedValue getter and setter
        /// compare the box text with it to avoid redundant work.
        /// </summary>
        private PrineVo.Custom.SydaraDropdown.SelectedCodeNameItem _SelectedItem = null;

        [DefaultValue(false)]
        public bool aaVisibleAddNew { get; set; } = false;

        [DefaultValue(10)]
        public int aaMaxDropDownItems { get; set; } = 10;

        /// <summary>
        /// Both events start with an empty delegate. NotifyChanges raises aaItemChanged and then
        /// ValueChanged, and the cascade handlers added by Cascade hang off ValueChanged.
        /// </summary>
        public event EventHandler aaItemChanged = delegate { };
        public event EventHandler<ValueChangeEventArgs> ValueChanged = delegate { };
        /// <summary>
        /// Raised by the dropdown's add-new button after the popup closes. AttachCombo subscribes a
        /// handler that opens the lookup's add-new form.
        /// </summary>
        public event EventHandler aaClickAddNew;
        /// <summary>
        /// Its having any subscriber is what ShowPopup uses to show the dropdown's second button.
        /// </summary>
        public event EventHandler TruyVanDMClick;
        /// <summary>
        /// Private sink for every ComboActionEventArgs. The constructor wires it to
        /// SearchComboBox_ComboAction, and only Dispatch raises it.
        /// </summary>
        private event EventHandler<ComboActionEventArgs> ComboEvent;
        /// <summary>
        /// Observer control to the handler added to this ValueChanged. It stops Cascade from
        /// subscribing the same observer twice and lets Dispose unsubscribe each handler.
        /// </summary>
        internal readonly Dictionary<Control, EventHandler<ValueChangeEventArgs>> cascadeSubscriptions = new Dictionary<Control, EventHandler<ValueChangeEventArgs>>();

        /// <summary>
        /// Created in InitializeMultiColumnGridView before InitializePopup, because the popup is
        /// built around it.
        /// </summary>
        private PrineVo.Controls.Dropdown.SydaraComboDropdown dropdown;
        /// <summary>
        /// Both are fallbacks consulted by GetColViews after the view provider entries for this
        /// grid's name.
        /// </summary>
        private string defaultComboKey;
        private List<ColView> defaultColView = new List<ColView>();

        /// <summary>
        /// Value being set or last resolved. While CurrentPendingSetValue is true, the
        /// SelectedValue getter returns it unchanged instead of reading the text box, so callers
        /// see the requested value during a fetch.
        /// </summary>
        private string CurrentStateValue;
        private bool CurrentPendingSetValue;
        /// <summary>
        /// Last action handled. DataFetching here makes OnDataFetching drop further requests until
        /// a DataFetched result resets it.
        /// </summary>
        private ComboAction CurrentState = ComboAction.NA;

        /// <summary>
        /// Its token is given to Task.Run in FetchDataAsync and cancelled in Dispose.
        /// </summary>
        private readonly CancellationTokenSource cancellationToken = new CancellationTokenSource();
        /// <summary>
        /// Passed to the loader as its local-mode threshold. The scroll handler also adds it to
        /// _fetchLimit to page in more rows, for example 200 to 400.
        /// </summary>
        private const int AutoLocalRowThreshold = 200;
        /// <summary>
        /// Query definition (store name or SQL text, optional FetchTable delegate, parameters).
        /// Load requests carry it, and LoadByValue uses it when no Lookup is set.
        /// </summary>
        public SqlParams sqlParams = new SqlParams();
        /// <summary>
        /// Row limit sent with each request. FilterData resets it to 200, and scrolling to the
        /// bottom raises it.
        /// </summary>
        private int _fetchLimit = 50;
        /// <summary>
        /// Volatile because DoLoadData writes it on a thread-pool thread while the UI thread reads
        /// it. Unknown lets the loader decide again, and Local makes FilterLookupLocally true.
        /// </summary>
        private volatile ComboFetchMode _autoFetchMode = ComboFetchMode.Unknown;
        /// <summary>
        /// True when the last SQL-backed fetch returned at least _fetchLimit rows, so more may
        /// exist. It drives the scroll-to-load handler and the result count display.
        /// </summary>
        private bool _hasMoreData = false;
        /// <summary>
        /// Marks _DataSource as a partial table, fetched for one value or search text. FilterData
        /// and OnFormAction refetch instead of filtering it locally, and OnDone rebinds it.
        /// </summary>
        private bool _isLoadedByValue = false;
        /// <summary>
        /// Set while the form is in view or after-save mode. It blocks fetches with empty text and
        /// ignores typing.
        /// </summary>
        private bool _suppressListFetch;
        private FormEntityMode? _currentFormMode;
        /// <summary>
        /// Incremented for each fetch and also by LoadByValue and cascade updates, so any fetch
        /// already in flight comes back stale. The two active fields name the single outstanding
        /// request, so an identical request is skipped.
        /// </summary>
        private long _fetchGeneration;
        private long _activeFetchRequestId;
        private string _activeFetchText;
        /// <summary>
        /// Total width of the visible dropdown columns plus 50, computed in RenderGridInternal and
        /// used to size the popup.
        /// </summary>
        private int _DropDownWidth = 200;
        private string loggerName = "SearchComboBox";
        private SydaraComboDataLoader _dataLoader;
        /// <summary>
        /// One-shot debounce for remote search. Each keystroke restarts it, and its tick runs the
        /// search for the last text only.
        /// </summary>
        private readonly System.Windows.Forms.Timer _searchDebounceTimer;
        private string _pendingSearchText;
        private const int SearchDebounceMilliseconds = 100;
        /// <summary>
        /// True only inside StartEditGrid, so the value assignment there does not start searches
        /// from TextChanged or FilterData.
        /// </summary>
        private bool _preparingGridEdit;
        /// <summary>
        /// Set when moving through rows only previews an item. ApplySelectedRow then still raises
        /// change events even if the previewed value equals the committed one.
        /// </summary>
        private bool _hasPreviewSelection;
        /// <summary>
        /// Set around every programmatic text write, so TxtSearch_TextChanged does not treat it as
        /// user typing.
        /// </summary>
        private bool _suppressSearch;
        private string _allText = "Tất cả";
        /// <summary>
        /// Counts query configuration changes from the builder methods. A non-zero count makes
        /// SetEditValue drop the current table and reset the fetch mode before loading.
        /// </summary>
        private int PendingChanges;
        private bool pendingInitLookup;
        /// <summary>
        /// When _ownsDataSource is true, DoSetDataSource disposes the current table once a
        /// different one replaces it. Tables assigned through the DataSource property are not
        /// owned.
        /// </summary>
        private System.Data.DataTable _DataSource;
        private bool _ownsDataSource;
        /// <summary>
        /// Set by StartEditGrid. The next key-up in the text box wipes the text once, so typing
        /// starts from blank.
        /// </summary>
        private bool _ClearOnShow;
        /// <summary>
        /// Search text of the most recent request. OnDataFetched and FilterData compare the box
        /// text with it to decide whether the cached rows still fit.
        /// </summary>
        private string _lastFetchedText;
        /// <summary>
        /// Cached columns for the filter builders. It is cleared only when a different table is
        /// bound.
        /// </summary>
        private List<string> FilterColumns = new List<string>();
        /// <summary>
        /// Parent combo Name to query parameter name, filled by AddParams, UpdateParam and
        /// SetCascadeParent and read by Dispatch(ValueChangeEventArgs).
        /// </summary>
        private Dictionary<string, string> ObsParamsMap = new Dictionary<string, string>();

        /// <summary>
        /// Called first in NotifyChanges with SelectedRow, which may be null after a clear.
        /// </summary>
        public Action<DataRow> OnSelectedItem;
        /// <summary>
        /// Column read from the newly added row in the add-new callback. When empty,
        /// ValueColumnName is used.
        /// </summary>
        public string OnAddNewField;

        /// <summary>
        /// The order matters: _BindingSource must exist before InitializeMultiColumnGridView binds
        /// dropdown.g to it, and dropdown must exist before InitializePopup wraps it.
        /// InitializeComponent sets Name to "SearchComboBox", which equals loggerName, so
        /// UpdateLoggerName changes nothing here and the loader is built with the inherited log.
        /// </summary>
        public SearchComboBox()
        {
            InitializeComponent();
            lblLabel.Text = label ?? "";
            txtSearch.ShowButton = false;
            txtSearch.ShowClearButton = true;
            txtSearch.ClearClicked += TxtDropdown_ClearClicked;
            txtSearch.TextChanged += TxtSearch_TextChanged;
            // The TextChanged handler is already attached, so the initial AllText write is fenced
            // by _suppressSearch.
            _suppressSearch = true;
            try
            {
                txtSearch.Text = AllText;
            }
            finally
            {
                _suppressSearch = false;
            }

            _BindingSource = new System.Windows.Forms.BindingSource();
            _BindingSource.ListChanged += BindingSource_ListChanged;
            _searchDebounceTimer = new System.Windows.Forms.Timer { Interval = SearchDebounceMilliseconds };
            _searchDebounceTimer.Tick += SearchDebounceTimer_Tick;
            InitializeMultiColumnGridView();
            InitializePopup();
            SetControlLocation();
            ComboEvent += SearchComboBox_ComboAction;
            Load += SearchComboBox_Load;
            btnDropDown.EnabledChanged += BtnDropDown_EnabledChanged;
            this.ControlAdded += SearchComboBox_ControlAdded;
            UpdateLoggerName();
            _dataLoader = new SydaraComboDataLoader(log);
        }

        /// <summary>
        /// View and after-save modes. OnSetValueAction then skips the value filter and refetch, and
        /// OnDone settles the value from whatever table is bound.
        /// </summary>
        private bool IsReadOnlyLookupMode =>
            _currentFormMode == FormEntityMode.ViewItem || _currentFormMode == FormEntityMode.AfterSave;

        /// <summary>
        /// Local filtering applies when the lookup demands it or the loader reported Local for the
        /// last load.
        /// </summary>
        private bool FilterLookupLocally =>
            (Lookup?.LocalFilterOnly ?? false) || _autoFetchMode == ComboFetchMode.Local;

        /// <summary>
        /// Called wherever the query inputs change, so the next load asks the loader to choose
        /// between local and remote mode again.
        /// </summary>
        private void ResetAutoFetchMode()
        {
            _autoFetchMode = ComboFetchMode.Unknown;
        }

        /// <summary>
        /// Each added child control re-applies the label font, text style and text font, so these
        /// settings override the designer values.
        /// </summary>
        private void SearchComboBox_ControlAdded(object sender, ControlEventArgs e)
        {
            lblLabel.Font = GetLabelFont();
            txtSearch.Style = MetroFramework.MetroColorStyle.Default;
            txtSearch.Font = FlatGlobalLayout.DefaultTextFont;
        }

        /// <summary>
        /// Marshals to the UI thread when raised from another thread. Any exception from the update
        /// is discarded.
        /// </summary>
        private void BtnDropDown_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        OnBtnDropdownEnableChange();
                    }));
                }
                else
                {
                    OnBtnDropdownEnableChange();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The text box is always left Enabled. A disabled drop-down button makes it read-only and
        /// gray, so the text stays readable, and the button stays visible either way.
        /// </summary>
        private void OnBtnDropdownEnableChange()
        {
            txtSearch.Enabled = true;
            if (btnDropDown.Enabled)
            {
                txtSearch.ReadOnly = false;
                txtSearch.ForeColor = Color.Black;
            }
            else
            {
                txtSearch.ReadOnly = true;
                txtSearch.ForeColor = Color.Gray;
            }
            btnDropDown.Visible = true;
        }

        /// <summary>
        /// Lookup setup is skipped at design time, where no lookup registry or view provider is
        /// consulted.
        /// </summary>
        private void SearchComboBox_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                SetupIfAny();
            }
        }

        /// <summary>
        /// Resolves a lookup key only when none is set: first from the field's editor type when it
        /// is a LookupDefinition, then by this control's Name through ViewProvider. Assigning
        /// LookupKey re-enters this method through the setter. The pending flag is cleared after
        /// DoSetLookup, so later calls from ShowPopup and OnFormAction do nothing until a new key
        /// is assigned.
        /// </summary>
        private void SetupIfAny()
        {
            if (!pendingInitLookup && LookupKey == null && Lookup == null)
            {
                if (field != null && TypeLoader.IsTypeOf(field.EditorType, typeof(LookupDefinition)))
                {
                    LookupKey = field.EditorType;
                }
                else
                {
                    LookupKey = ViewProvider.Instance?.Lookup.GetLookupKeyByComboName(this.Name);
                    if (LookupKey == null)
                    {
                        LookupKey = ViewProvider.Instance?.Lookup.GetLookupByComboName(this.Name);
                    }
                }

                if (LookupKey != null)
                {
                    pendingInitLookup = true;
                }
            }

            if (pendingInitLookup)
            {
                DoSetLookup(this, new SetLookupEventArgs { LookupKey = LookupKey });
                pendingInitLookup = false;
            }
            UpdateLoggerName();
        }

        /// <summary>
        /// Placeholder meaning no selection. Changing it rewrites the box only while nothing is
        /// selected, and the comparisons against it throughout the control ignore case.
        /// </summary>
        [DefaultValue("Tất cả")]
        [Category("Behavior"), Description("Văn bản hiển thị mặc định khi chưa chọn mục nào")]
        public string AllText
        {
            get => _allText;
            set
            {
                _allText = value;
                if (_SelectedItem == null)
                {
                    SetDisplaySearchText(_allText);
                }
            }
        }

        /// <summary>
        /// Walks every ancestor to the nearest AdaGrid, unlike IsInGrid, which checks only the
        /// direct parent.
        /// </summary>
        public AdaGrid CurrentGrid
        {
            get
            {
                Control someControl = this.Parent;
                while (someControl != null)
                {
                    var adaGrid = someControl as AdaGrid;
                    if (adaGrid != null)
                    {
                        return adaGrid;
                    }
                    someControl = someControl.Parent;
                }

                return null;
            }
        }
        [DefaultValue(false)]
        public bool FilterEqual { get; set; }
        public string aaParaNameFilter { get; set; }
        /// <summary>
        /// Assignment goes through DoSetDataSource without taking ownership, so the caller's table
        /// is not disposed when replaced. It does get the placeholder row when aaInsertRowNull is
        /// true.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Data.DataTable DataSource
        {
            get => _DataSource;
            set => DoSetDataSource(value);
        }

        [DefaultValue("Code")]
        public string ValueColumnName
        {
            get => _ValueColumnName;
            set
            {
                _ValueColumnName = value;
            }
        }

        [DefaultValue("Name")]
        public string DisplayColumnName
        {
            get => _DisplayColumnName;
            set
            {
                _DisplayColumnName = value;
            }
        }

        /// <summary>
        /// Resizes dropdown.g and the dropdown at once. The setter relies on dropdown, which the
        /// constructor creates.
        /// </summary>
        [DefaultValue(300)]
        public int DropDownHeight
        {
            get => _DropDownHeight;
            set
            {
                _DropDownHeight = value;
                dropdown.g.Height = _DropDownHeight;
                dropdown.Height = _DropDownHeight;
            }
        }

        /// <summary>
        /// Null clears the control. Otherwise only the item's Value is used and it goes through the
        /// SelectedValue setter, so the item's Text is resolved again from data.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedCodeNameItem SelectedItem
        {
            get => _SelectedItem;
            set
            {
                if (value == null)
                {
                    Clear();
                }
                else
                {
                    SelectedValue = value.Value;
                }
            }
        }

        [DefaultValue("")]
        public string SelectedValue
        {
            // While a set-value is waiting on a fetch, the requested value wins over the box text,
            // which may still show a raw code.
            get
            {
                if (CurrentPendingSetValue && !string.IsNullOrEmpty(CurrentStateValue))
                {
                    return CurrentStateValue;
                }

                // Resolution order: the confirmed item when the text matches its text or value,
                // then a row whose value equals the text, then a row whose display text equals it,
                // then a code in trailing parentheses. A match also updates _SelectedItem,
                // _SelectedRow and CurrentStateValue, so this getter has side effects.
                var text = txtSearch.Text?.Trim();
                if (string.IsNullOrEmpty(text))
                {
                    return string.Empty;
                }

                if (_SelectedItem != null && !string.IsNullOrEmpty(_SelectedItem.Value))
                {
                    if (string.Equals(text, _SelectedItem.Text, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(text, _SelectedItem.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        return _SelectedItem.Value;
                    }
                }

                if (_DataSource != null && _DataSource.Columns.Count > 0 && _DataSource.Rows.Count > 0)
                {
                    // Column fallbacks: configured name, then "Code"/"Name", then the first or
                    // second column. A single-column table uses that column for both.
                    var aValueColumn = _DataSource.Columns.Contains(ValueColumnName)
                        ? ValueColumnName
                        : _DataSource.Columns.Contains("Code")
                            ? "Code"
                            : _DataSource.Columns[0].ColumnName;

                    var aDisplayColumn = _DataSource.Columns.Contains(DisplayColumnName)
                        ? DisplayColumnName
                        : _DataSource.Columns.Contains("Name")
                            ? "Name"
                            : _DataSource.Columns.Count > 1
                                ? _DataSource.Columns[1].ColumnName
                                : aValueColumn;

                    foreach (var row in _DataSource.Rows.Cast<DataRow>())
                    {
                        var match = row[aValueColumn].ToText();
                        if (string.Equals(match, text, StringComparison.OrdinalIgnoreCase))
                        {
                            var displayValue = row[aDisplayColumn].ToText();
                            _SelectedItem = new SelectedCodeNameItem { Value = match, Text = displayValue };
                            _SelectedRow = row;
                            CurrentStateValue = match;
                            return match;
                        }
                    }

                    foreach (var row in _DataSource.Rows.Cast<DataRow>())
                    {
                        var match = row[aDisplayColumn].ToText();
                        if (string.Equals(match, text, StringComparison.OrdinalIgnoreCase))
                        {
                            var value = row[aValueColumn].ToText();
                            _SelectedItem = new SelectedCodeNameItem { Value = value, Text = match };
                            _SelectedRow = row;
                            CurrentStateValue = value;
                            return value;
                        }
                    }

                    // Trailing "(code)" form. For "Ha (HN)", length 7 and lastOpen 3, so
                    // Substring(4, 7 - 3 - 2 = 2) gives "HN", which is then matched against the
                    // value column.
                    if (text.EndsWith(")"))
                    {
                        var lastOpen = text.LastIndexOf('(');
                        if (lastOpen >= 0)
                        {
                            var extractedCode = text.Substring(lastOpen + 1, text.Length - lastOpen - 2).Trim();
                            if (!string.IsNullOrEmpty(extractedCode))
                            {
                                foreach (var row in _DataSource.Rows.Cast<DataRow>())
                                {
                                    var rowCode = row[aValueColumn].ToText();
                                    if (string.Equals(rowCode, extractedCode, StringComparison.OrdinalIgnoreCase))
                                    {
                                        var displayValue = row[aDisplayColumn].ToText();
                                        _SelectedItem = new SelectedCodeNameItem { Value = rowCode, Text = displayValue };
                                        _SelectedRow = row;
                                        CurrentStateValue = rowCode;
                                        return rowCode;
                                    }
                                }
                            }
                        }
                    }
                }

                return string.Empty;
            }
            // Empty or the placeholder clears. An unchanged value whose text is already shown
            // returns early, so no SetValue action, fetch or event follows.
            set
            {
                if (string.IsNullOrEmpty(value) || string.Equals(value, AllText, StringComparison.OrdinalIgnoreCase))
                {
                    Clear();
                    return;
                }

                if (_SelectedItem != null
                    && string.Equals(_SelectedItem.Value, value, StringComparison.OrdinalIgnoreCase)
                    && (string.Equals(txtSearch.Text?.Trim(), _SelectedItem.Text, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(txtSearch.Text?.Trim(), _SelectedItem.Value, StringComparison.OrdinalIgnoreCase)))
                {
                    return;
                }

                // The rest of the work is done by OnSetValueAction, which may start an
                // asynchronous fetch. The getter can still return the pending value until the
                // fetch lands.
                Dispatch(new ComboActionEventArgs
                {
                    Action = ComboAction.SetValue,
                    Value = value
                });
                return;
            }
        }

        public string aaValueName
        {
            get => this.SelectedName;
        }

        /// <summary>
        /// Falls back to the raw trimmed text when nothing is confirmed, so unresolved typed text
        /// is returned as the name. Empty or placeholder text yields AllText.
        /// </summary>
        public string SelectedName
        {
            get
            {
                if (_SelectedItem != null && !string.IsNullOrEmpty(_SelectedItem.Text))
                {
                    return _SelectedItem.Text;
                }

                var text = txtSearch.Text?.Trim();
                if (string.IsNullOrEmpty(text) || string.Equals(text, AllText, StringComparison.OrdinalIgnoreCase))
                {
                    return AllText;
                }

                return text;
            }
        }

        /// <summary>
        /// Goes through the SelectedValue getter, so calling it can update the cached selection as
        /// a side effect.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                var value = SelectedValue;
                return string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// With aaInsertRowNull the placeholder row is not counted: one row gives false, two give
        /// true.
        /// </summary>
        public bool HasData
        {
            get
            {
                if (_DataSource == null)
                {
                    return false;
                }

                int rowCount = _DataSource.Rows.Count;
                if (aaInsertRowNull)
                {
                    return rowCount > 1;
                }

                return rowCount > 0;
            }
        }

        /// <summary>
        /// A width under 5 sets _hideLabel only when the label sits beside the box. It is never
        /// cleared here, so setting a larger width later does not bring the label back.
        /// </summary>
        public override int aaLabelWidth
        {
            get => base.aaLabelWidth;
            set
            {
                base.aaLabelWidth = value;
                if (value < 5 && !LabelHorizontal) _hideLabel = true;
                SetControlLocation();
            }
        }

        private bool _hideLabel;

        [DefaultValue(false)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool HideLabel
        {
            get => _hideLabel;
            set
            {
                if (_hideLabel == value) return;
                _hideLabel = value;
                SetControlLocation();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Hiding applies only to the side-by-side layout. A label placed above the box stays
        /// visible.
        /// </summary>
        private bool EffectiveHideLabel => !this.LabelHorizontal && HideLabel;
        private int VisibleLabelWidth => EffectiveHideLabel ? 0 : _aaLabelWidth;

        [DefaultValue("Label 1")]
        public string aaLabel
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
                OnLabelChanged();
            }
        }

        /// <summary>
        /// Text is mapped to the caption label, not to the search text, so setting Text does not
        /// change the value.
        /// </summary>
        public override string Text
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
                OnLabelChanged();
            }
        }

        public bool UseStatus { get; set; }

        public DataRow SelectedRow
        {
            // Uses the cached row first. Otherwise it resolves SelectedValue and selects the first
            // table row with an exact value match through the same filter expression
            // OnSetValueAction uses.
            get
            {
                if (_SelectedRow != null) return _SelectedRow;

                var value = this.SelectedValue;
                if (!string.IsNullOrEmpty(value) && _DataSource != null && _DataSource.Columns.Contains(ValueColumnName))
                {
                    var rows = _DataSource.Select(GetValueFilterExp(value));
                    if (rows.Length > 0)
                    {
                        _SelectedRow = rows[0];
                        return _SelectedRow;
                    }
                }

                return null;
            }
            // Assigning a row commits it without raising change events: the item,
            // CurrentStateValue and display text are set directly. Null resets to the placeholder.
            set
            {
                _SelectedRow = value;
                if (_SelectedRow != null)
                {
                    var ds = _SelectedRow.Table ?? _DataSource;
                    // The row's own table is preferred for column checks, since the row may come
                    // from a table that is not bound.
                    var aValueColumn = ds != null && ds.Columns.Contains(ValueColumnName) ? ValueColumnName
                        : (ds != null && ds.Columns.Contains("Code") ? "Code"
                            : (_columns.Count > 0 ? _columns[0].ColName : ds?.Columns[0]?.ColumnName ?? ValueColumnName));
                    var aDisplayColumn = ds != null && ds.Columns.Contains(DisplayColumnName) ? DisplayColumnName
                        : (ds != null && ds.Columns.Contains("Name") ? "Name"
                            : (ds != null && ds.Columns.Count > 1 ? ds.Columns[1].ColumnName
                                : (_columns.Count > 1 ? _columns[1].ColName : aValueColumn)));

                    _SelectedItem = new SelectedCodeNameItem
                    {
                        Value = _SelectedRow[aValueColumn].ToText(),
                        Text = _SelectedRow[aDisplayColumn].ToText()
                    };
                    CurrentStateValue = _SelectedItem.Value;
                    SetDisplaySearchText(FormatItemText(_SelectedItem.Text, _SelectedItem.Value));
                    return;
                }

                _SelectedItem = null;
                SetDisplaySearchText(AllText);
            }
        }

        /// <summary>
        /// Works on selected rows of dropdown.g. Setting an index out of range does nothing, and a
        /// valid one commits that row through DoSelectedRow.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                var grid = dropdown?.g;
                if (grid != null && grid.SelectedRows.Count > 0)
                {
                    return grid.SelectedRows[0].Index;
                }
                return -1;
            }
            set
            {
                var grid = dropdown?.g;
                if (grid != null && value >= 0 && value < grid.Rows.Count)
                {
                    grid.ClearSelection();
                    grid.Rows[value].Selected = true;
                    DoSelectedRow();
                }
            }
        }

        public bool DisableEdit { get; set; }

        private SydaraLookup lookup;
        private Type lookupKey;
        private bool isAttached = false;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SydaraLookup Lookup
        {
            get => lookup;
            // Assigning a lookup applies its configuration immediately through DoSetLookup.
            set
            {
                lookup = value;
                DoSetLookup(this, new SetLookupEventArgs { Lookup = value });
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type LookupKey
        {
            get => lookupKey;
            // Setting the key marks setup pending and runs it at once, which creates the lookup
            // and configures this combo.
            set
            {
                lookupKey = value;
                pendingInitLookup = true;
                SetupIfAny();
            }
        }

        /// <summary>
        /// Resolves the key by combo name through the view provider. An empty name is ignored.
        /// </summary>
        public string aaLookupName
        {
            get => LookupKey?.Name;
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    LookupKey = ViewProvider.Instance?.Lookup.GetLookupKeyByComboName(value);
                }
            }
        }

        /// <summary>
        /// Writes text without triggering a search and leaves the caret at the start, marshalling
        /// to the UI thread when needed. The flag is reset in finally so a failed write cannot
        /// leave searching disabled.
        /// </summary>
        private void SetDisplaySearchText(string text)
        {
            _suppressSearch = true;
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        txtSearch.Text = text;
                        txtSearch.SelectionStart = 0;
                        txtSearch.SelectionLength = 0;
                    }));
                }
                else
                {
                    txtSearch.Text = text;
                    txtSearch.SelectionStart = 0;
                    txtSearch.SelectionLength = 0;
                }
            }
            finally
            {
                _suppressSearch = false;
            }
        }

        /// <summary>
        /// Shows the trimmed name, or the code when the name is blank. For name "  " and code " A1
        /// " the result is "A1", and both empty give "".
        /// </summary>
        public static string FormatItemText(string name, string code)
        {
            name = name?.Trim();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            code = code?.Trim();
            if (!string.IsNullOrEmpty(code))
            {
                return code;
            }
            return string.Empty;
        }

        /// <summary>
        /// An empty value becomes DBNull when nulls are allowed. Otherwise the empty string is
        /// returned.
        /// </summary>
        public override object GetValue()
        {
            var value = this.SelectedValue;
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (aaAllowNull)
            {
                return DBNull.Value;
            }
            return value;
        }

        /// <summary>
        /// Null becomes "", which the setter treats as a clear.
        /// </summary>
        public override void SetValue(object value)
        {
            this.SelectedValue = value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Adds the "cbo" prefix when missing and searches the whole form recursively. The first
        /// match that is a SearchComboBox is returned.
        /// </summary>
        public SearchComboBox FindSearchCombo(string name)
        {
            var form = this.FindForm();
            if (form == null) return null;

            return form.Controls.Find(name.StartsWith("cbo") ? name : $"cbo{name}", true).FirstOrDefault() as SearchComboBox;
        }

        /// <summary>
        /// The observer callbacks only write debug log entries and do not change state.
        /// </summary>
        public void OnNext(EntityTableType value)
        {
            log.Debug("{0} on next {1}", this.Name, value);
        }

        public void OnError(Exception error)
        {
            log.Debug("{0} on error: {1}", this.Name, error.Message);
        }

        public void OnCompleted()
        {
            log.Debug("{0} on completed", this.Name);
        }

        /// <summary>
        /// Key "FormName|ControlName" used for column settings in GridDefDb and ViewProvider. It is
        /// empty when the control is not on a form or lookup fails.
        /// </summary>
        public string GridName
        {
            get
            {
                try
                {
                    Control someControl = this.Parent;
                    while (someControl != null && !(someControl is Form))
                    {
                        someControl = someControl.Parent;
                    }
                    var aForm = someControl as Form;
                    if (aForm == null)
                    {
                        return string.Empty;
                    }

                    return aForm?.Name + "|" + this.Name;
                }
                catch
                {
                    return string.Empty;
                }

            }
        }

        private void SetState(ComboAction action)
        {
            CurrentState = action;
        }

        /// <summary>
        /// Single entry point for ComboEvent. The logger is renamed first so entries carry the
        /// current control Name.
        /// </summary>
        private void SearchComboBox_ComboAction(object sender, ComboActionEventArgs e)
        {
            UpdateLoggerName();
            switch (e.Action)
            {
                case ComboAction.SetValue:
                    OnSetValueAction(e);
                    break;
                case ComboAction.DataFetching:
                    OnDataFetching(e);
                    break;
                case ComboAction.DataFetched:
                    OnDataFetched(e);
                    break;
                case ComboAction.SelectionChange:
                    OnSelectionChanged(e);
                    break;
                case ComboAction.StartEdit:
                    OnStartEdit(e);
                    break;
            }
        }

        /// <summary>
        /// Handles a value assignment. A duplicate of the value already pending is ignored. Without
        /// a table, or when the bound table has no row for the value outside read-only modes, it
        /// shows the raw code and starts a fetch with pending set. Otherwise OnDone resolves the
        /// value from the current table.
        /// </summary>
        private ComboAction OnSetValueAction(ComboActionEventArgs e)
        {
            if (CurrentPendingSetValue && object.Equals(CurrentStateValue, e.Value))
            {
                return CurrentState;
            }

            // With no null row allowed, an empty value keeps whatever SelectedValue currently
            // resolves to instead of clearing.
            if (!aaInsertRowNull && string.IsNullOrEmpty(e.Value))
            {
                CurrentStateValue = this.SelectedValue;
            }
            else
            {
                CurrentStateValue = e.Value;
            }

            SetState(e.Action);

            if (!string.IsNullOrEmpty(CurrentStateValue))
            {
                // The raw code is shown while resolution may still be fetching. OnDone or
                // BindUnresolvedValue later replaces or keeps it.
                SetDisplaySearchText(CurrentStateValue);
            }

            if (_DataSource == null)
            {
                if (string.IsNullOrEmpty(CurrentStateValue))
                {
                    SetDisplaySearchText(AllText);
                    return CurrentState;
                }

                CurrentPendingSetValue = true;
                Dispatch(new ComboActionEventArgs
                {
                    Action = ComboAction.DataFetching,
                    Value = CurrentStateValue,
                    RetryForChangedText = true
                });
                return CurrentState;
            }

            if (!IsReadOnlyLookupMode && !string.IsNullOrEmpty(CurrentStateValue))
            {
                // Exact-value filter on the bound table. Zero visible rows means the value is not
                // loaded yet, so a fetch by that value follows.
                _BindingSource.Filter = GetValueFilterExp(CurrentStateValue);
                if (_BindingSource.Count == 0)
                {
                    CurrentPendingSetValue = true;
                    Dispatch(new ComboActionEventArgs
                    {
                        Action = ComboAction.DataFetching,
                        Value = CurrentStateValue,
                        RetryForChangedText = true
                    });
                    return CurrentState;
                }
            }

            OnDone();
            if (_DataSource != null && CurrentPendingSetValue)
            {
                CurrentPendingSetValue = false;
            }
            return CurrentState;
        }

        /// <summary>
        /// Prepares grid editing of a value. A pending configuration change first discards the
        /// bound table. Empty text resets to the placeholder, with no fetch when an empty-text
        /// request is already in flight. A non-empty value is fetched by text with pending set, and
        /// OnDataFetched then finishes through OnDone.
        /// </summary>
        private void SetEditValue(string value)
        {
            string aText = value;
            _currentFormMode = FormEntityMode.EditItem;

            log.Debug("Set edit value text [{0}]", aText);
            bool wasRefreshed = PendingChanges > 0;
            if (wasRefreshed)
            {
                DoSetDataSource(null);
                ResetAutoFetchMode();
                PendingChanges = 0;
            }

            if (!wasRefreshed && string.IsNullOrEmpty(aText)
                && _activeFetchRequestId != 0 && _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration)
                && string.IsNullOrEmpty(_activeFetchText))
            {
                CurrentStateValue = string.Empty;
                CurrentPendingSetValue = false;
                _SelectedItem = null;
                _hasPreviewSelection = false;
                _SelectedRow = null;
                SetDisplaySearchText(AllText);
                return;
            }

            _SelectedItem = null;
            _hasPreviewSelection = false;
            _SelectedRow = null;
            if (string.IsNullOrEmpty(aText))
            {
                SetDisplaySearchText(AllText);
                dropdown.g.ClearSelection();
                return;
            }

            _isLoadedByValue = !string.IsNullOrEmpty(aText);

            CurrentPendingSetValue = true;
            log.Debug("Set edit value [{0}] using FetchData, requests: {1}", aText, _fetchGeneration);
            Dispatch(new ComboActionEventArgs
            {
                Action = ComboAction.DataFetching,
                Value = aText,
                RetryForChangedText = true
            });
            return;
        }

        private ComboAction OnStartEdit(ComboActionEventArgs e)
        {
            SetState(e.Action);
            SetEditValue(e.Value);
            return CurrentState;
        }

        private ComboAction OnSelectionChanged(ComboActionEventArgs e)
        {
            SetState(e.Action);
            return CurrentState;
        }

        /// <summary>
        /// Marshals to the UI thread with BeginInvoke, so calls from other threads return before
        /// the action runs. A disposed control disposes any table carried by the event, since no
        /// handler will take it.
        /// </summary>
        private void Dispatch(ComboActionEventArgs e)
        {
            if (this.IsDisposed || this.Disposing)
            {
                e.Table?.Dispose();
                return;
            }

            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (this.IsDisposed || this.Disposing)
                        {
                            e.Table?.Dispose();
                            return;
                        }

                        ComboEvent?.Invoke(this, e);
                    }));
                }
                catch
                {
                    e.Table?.Dispose();
                }
            }
            else
            {
                ComboEvent?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Renames the logger and rebuilds the loader when Name changes, so the loader logs under
        /// the new name.
        /// </summary>
        private void UpdateLoggerName()
        {
            if (this.Name != loggerName)
            {
                loggerName = this.Name;
                log = NLog.LogManager.GetLogger("SearchComboBox [" + loggerName + "]");
                _dataLoader = new SydaraComboDataLoader(log);
            }
        }

        /// <summary>
        /// Starts a background load. It is skipped when list fetches are suppressed and no text is
        /// given, when a fetch is already in progress, or when there is no text, no show-all
        /// request, no pending value and the popup is hidden. A request with the same text as the
        /// current outstanding one is also skipped.
        /// </summary>
        private void OnDataFetching(ComboActionEventArgs e)
        {
            if (_suppressListFetch && string.IsNullOrEmpty(e?.Value))
            {
                return;
            }

            if (CurrentState == ComboAction.DataFetching)
            {
                return;
            }

            // The request snapshot reads the box text. An explicit value replaces it, so a value
            // lookup searches for the code instead of the visible text.
            var loadRequest = ReadLoadRequest();
            if (e.Value != null)
            {
                loadRequest.SearchText = e.Value;
            }
            if (string.IsNullOrEmpty(loadRequest.SearchText)
                && !e.ShowAll
                && !CurrentPendingSetValue
                && (popup == null || !popup.Visible))
            {
                log.Debug("Skip FetchData when loading controls without search text");
                return;
            }

            SetState(e.Action);
            if (_activeFetchRequestId != 0
                && _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration)
                && string.Equals(_activeFetchText, loadRequest.SearchText, StringComparison.Ordinal))
            {
                log.Debug("Skip duplicate lookup request [{0}], active request {1}", loadRequest.SearchText, _activeFetchRequestId);
                return;
            }

            // The new generation becomes the only result OnDataFetched will accept.
            long requestId = Interlocked.Increment(ref _fetchGeneration);
            _lastFetchedText = loadRequest.SearchText;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            _activeFetchRequestId = requestId;
            _activeFetchText = loadRequest.SearchText;
            FetchDataAsync(e, requestId, loadRequest, stopwatch);
        }

        /// <summary>
        /// Loads on the thread pool and hands the table to the UI thread inside a DataFetched
        /// action. Ownership passes with the event, so the local is nulled and the catch blocks
        /// cannot dispose a table already handed over. A failure still sends DataFetched without a
        /// table, so pending state is settled.
        /// </summary>
        private async void FetchDataAsync(ComboActionEventArgs request, long requestId, SydaraComboLoadRequest loadRequest, Stopwatch stopwatch)
        {
            DataTable table = null;
            try
            {
                table = await Task.Run(() => DoLoadData(true, loadRequest), cancellationToken.Token);
                stopwatch.Stop();
                log.Info("Search text: [{0}], fetched data in {1} seconds", loadRequest.SearchText, stopwatch.Elapsed.TotalSeconds);
                var fetchedArgs = new ComboActionEventArgs
                {
                    Action = ComboAction.DataFetched,
                    Table = table,
                    RequestId = requestId,
                    Value = request.Value,
                    RetryForChangedText = request.RetryForChangedText
                };
                DispatchFetchedOnUiThread(fetchedArgs);
                table = null;
            }
            catch (OperationCanceledException)
            {
                table?.Dispose();
            }
            catch (Exception ex)
            {
                table?.Dispose();
                log.Error("Lookup fetch failed for search text [{0}]: {1}", loadRequest.SearchText, ex);
                DispatchFetchedOnUiThread(new ComboActionEventArgs
                {
                    Action = ComboAction.DataFetched,
                    RequestId = requestId,
                    Value = request.Value,
                    RetryForChangedText = request.RetryForChangedText
                });
            }
        }

        /// <summary>
        /// Sends the result to Dispatch on the UI thread. Each path that cannot deliver it
        /// (disposed control, no window handle, BeginInvoke refused) disposes the table instead.
        /// </summary>
        private void DispatchFetchedOnUiThread(ComboActionEventArgs fetchedArgs)
        {
            var invoker = new MethodInvoker(() =>
            {
                if (this.IsDisposed || this.Disposing)
                {
                    fetchedArgs.Table?.Dispose();
                    return;
                }
                Dispatch(fetchedArgs);
            });

            if (this.IsDisposed || this.Disposing)
            {
                fetchedArgs.Table?.Dispose();
            }
            else if (this.InvokeRequired)
            {
                if (!this.IsHandleCreated)
                {
                    fetchedArgs.Table?.Dispose();
                    return;
                }
                try
                {
                    this.BeginInvoke(invoker);
                }
                catch (InvalidOperationException)
                {
                    fetchedArgs.Table?.Dispose();
                }
            }
            else
            {
                invoker();
            }
        }

        /// <summary>
        /// Keeps the current selection present in a freshly fetched table. An existing row with the
        /// same value (ignoring case) is reused. Otherwise shared columns are copied into a new row
        /// inserted at index 0, ahead of which DoSetDataSource may still add the placeholder row.
        /// </summary>
        private DataRow IncludeSelectedRow(DataTable table, DataRow selectedRow)
        {
            if (table == null || selectedRow == null || !table.Columns.Contains(ValueColumnName)
                || !selectedRow.Table.Columns.Contains(ValueColumnName))
            {
                return selectedRow;
            }

            var selectedValue = selectedRow[ValueColumnName].ToText();
            var existingRow = table.AsEnumerable()
                .FirstOrDefault(row => string.Equals(row[ValueColumnName].ToText(), selectedValue, StringComparison.OrdinalIgnoreCase));
            if (existingRow != null)
            {
                return existingRow;
            }

            var copiedRow = table.NewRow();
            foreach (DataColumn column in table.Columns)
            {
                if (selectedRow.Table.Columns.Contains(column.ColumnName))
                {
                    copiedRow[column.ColumnName] = selectedRow[column.ColumnName];
                }
            }
            table.Rows.InsertAt(copiedRow, 0);
            return copiedRow;
        }

        /// <summary>
        /// Applies a fetch result. Results older than the latest generation are disposed; the
        /// active marker is cleared only if it belonged to that request.
        /// </summary>
        private ComboAction OnDataFetched(ComboActionEventArgs e)
        {
            if (e.RequestId != Interlocked.Read(ref _fetchGeneration))
            {
                if (_activeFetchRequestId == e.RequestId)
                {
                    _activeFetchRequestId = 0;
                    _activeFetchText = null;
                }
                log.Debug("Ignore stale fetch result {0}, current request {1}", e.RequestId, Interlocked.Read(ref _fetchGeneration));
                e.Table?.Dispose();
                return CurrentState;
            }
            _activeFetchRequestId = 0;
            _activeFetchText = null;

            // Retry when the user changed the text while the fetch ran. For example, the fetch was
            // for "a" but the box now holds "ab". The placeholder text never triggers a retry.
            bool retryForLatestText = e.RetryForChangedText
                && !string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(txtSearch.Text, _lastFetchedText, StringComparison.Ordinal);

            SetState(e.Action);
            if (e.Table != null)
            {
                if (_isLoadedByValue)
                {
                    _SelectedRow = IncludeSelectedRow(e.Table, _SelectedRow);
                }
                // A table fetched for a non-empty value or search text is marked partial, so later
                // filtering fetches again instead of trusting it.
                _isLoadedByValue = !string.IsNullOrEmpty(e.Value) && !retryForLatestText;
                UpdateHasMoreData(e.Table);
                DoSetDataSource(e.Table, true);

                // A pending value assignment is completed by OnDone against the new table unless
                // the text changed, in which case the assignment is abandoned.
                if (CurrentPendingSetValue && !retryForLatestText)
                {
                    return OnDone();
                }

                if (retryForLatestText)
                {
                    CurrentPendingSetValue = false;
                    _SelectedItem = null;
                    _SelectedRow = null;
                }

                // Re-applies the box text as filter on the new table, treating the placeholder as
                // no filter.
                var filter = !string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase) ? txtSearch.Text ?? string.Empty : string.Empty;
                SetFilter(filter);
            }
            else if (CurrentPendingSetValue && !string.IsNullOrEmpty(CurrentStateValue))
            {
                BindUnresolvedValue(CurrentStateValue);
                return CurrentState;
            }

            // A changed text starts another round through FilterData, so the newest text is always
            // fetched eventually.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (retryForLatestText)
                    {
                        FilterData();
                    }
                }));
            }
            else
            {
                if (retryForLatestText)
                {
                    FilterData();
                }
            }
            return CurrentState;
        }

        /// <summary>
        /// Completes a value assignment against the bound table. An empty value clears the
        /// selection and restores the placeholder unless the user is typing or the popup is open. A
        /// found row is applied and may raise change events. A missing row keeps the raw code
        /// through BindUnresolvedValue.
        /// </summary>
        private ComboAction OnDone()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // Rebinds when nothing is bound yet or the table is partial, which also
                    // re-runs placeholder insertion.
                    if (_BindingSource.DataSource == null || _isLoadedByValue)
                    {
                        DoSetDataSource(_DataSource);
                    }
                }));
            }
            else
            {
                if (_BindingSource.DataSource == null || _isLoadedByValue)
                {
                    DoSetDataSource(_DataSource);
                }
            }

            CurrentPendingSetValue = false;
            if (string.IsNullOrEmpty(CurrentStateValue))
            {
                _SelectedItem = null;
                var typing = !string.IsNullOrEmpty(txtSearch.Text) && !string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase);
                if (!popup.Visible && !txtSearch.ContainsFocus && !typing)
                {
                    SetDisplaySearchText(AllText);
                }

                var filter = !string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase) ? txtSearch.Text ?? string.Empty : string.Empty;
                SetFilter(filter);
            }
            else
            {
                // Inside a grid with the popup open, the value is used as search text rather than
                // committed.
                if (IsInGrid && popup.Visible)
                {
                    CurrentPendingSetValue = false;
                    _SelectedItem = null;
                    _SelectedRow = null;
                    SetFilter(CurrentStateValue);
                    return CurrentState;
                }

                _BindingSource.Filter = GetValueFilterExp(CurrentStateValue);
                if (_BindingSource.Count == 0 && _DataSource != null)
                {
                    BindUnresolvedValue(CurrentStateValue);
                    return CurrentState;
                }
                else
                {
                    var valueColumn = _DataSource != null && _DataSource.Columns.Contains(ValueColumnName)
                        ? ValueColumnName
                        : (_DataSource != null && _DataSource.Columns.Contains("Code") ? "Code" : null);
                    // Searches the full table, not only the filtered view, with a case-insensitive
                    // value match.
                    var selectedRow = valueColumn == null ? null : _DataSource.Rows.Cast<DataRow>()
                        .FirstOrDefault(row => string.Equals(row[valueColumn].ToText(), CurrentStateValue, StringComparison.OrdinalIgnoreCase));

                    if (selectedRow != null)
                    {
                        ApplySelectedRow(selectedRow);
                        return CurrentState;
                    }

                    // Without a value column, the binding source's current row is tried. If that
                    // yields nothing, the assignment stays pending.
                    g_ItemSeleted();
                    if (_SelectedItem == null)
                    {
                        CurrentPendingSetValue = true;
                        return CurrentState;
                    }
                }
            }
            return CurrentState;
        }

        protected override Font GetLabelFont()
        {
            return FlatGlobalLayout.DefaultLabelFont;
        }

        /// <summary>
        /// Applies a lookup object or key. A key always replaces the stored lookup; an object
        /// replaces it only when none is stored. Configuration runs on the UI thread.
        /// </summary>
        protected void DoSetLookup(object sender, SetLookupEventArgs e)
        {
            ResetAutoFetchMode();
            SydaraLookup aLookup = e.Lookup;
            if (aLookup == null && e.LookupKey != null)
            {
                aLookup = Sydara.Lookups.LookupRegistry.Create(e.LookupKey);
            }
            if (lookup == null || e.LookupKey != null)
            {
                lookup = aLookup;
            }
            if (lookup != null)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        CallConfigureCombo();
                    }));
                }
                else
                {
                    CallConfigureCombo();
                }
            }
        }

        /// <summary>
        /// Lets the lookup configure this combo (columns, queries, options). Failures are logged
        /// only, leaving the combo with its previous configuration.
        /// </summary>
        private void CallConfigureCombo()
        {
            try
            {
                lookup?.ConfigureDefinition(this);
            }
            catch (Exception ee)
            {
                log.Error("Error configure combo: {0}", ee.Message);
            }
        }

        /// <summary>
        /// The label is shown above the box when LabelHorizontal is set, or beside it when not
        /// hidden and its width is positive.
        /// </summary>
        protected override void OnLabelChanged()
        {
            if (lblLabel != null)
            {
                lblLabel.Text = label ?? "";
                lblLabel.Visible = LabelHorizontal || (!EffectiveHideLabel && aaLabelWidth > 0);
            }
            SetControlLocation();
        }

        /// <summary>
        /// Lays out label, text box and button. The button width is max(20, Height - 3). For a
        /// 395x25 control with an 85 px side label: button 22 px at x 373, text box at x 85 with
        /// width 395 - 85 - 22 = 288.
        /// </summary>
        protected override void SetControlLocation()
        {
            btnDropDown.Margin = new Padding(0, 0, 0, 0);
            btnDropDown.Padding = new Padding(0);
            btnDropDown.IconColor = Color.FromArgb(0, 122, 204);
            btnDropDown.IconSize = 13;
            int buttonWidth = Math.Max(20, this.Height - 3);
            // Label-above layout: the label spans the full width and the text box starts at
            // LabelHeight.
            if (LabelHorizontal)
            {
                lblLabel.Visible = true;
                lblLabel.Width = this.Width;
                lblLabel.Location = new Point(0, 0);
                lblLabel.Height = Math.Max(16, LabelHeight - 2);
                txtSearch.Location = new Point(0, LabelHeight);
                txtSearch.Height = this.Height - LabelHeight - 1;
                txtSearch.Width = Math.Max(10, this.Width - buttonWidth);
                btnDropDown.Size = new Size(buttonWidth, txtSearch.Height - 2);
                btnDropDown.Location = new Point(this.Width - buttonWidth, txtSearch.Location.Y + 1);
                lblLabel.BringToFront();
            }
            else
            {
                lblLabel.Visible = !EffectiveHideLabel && aaLabelWidth > 0;
                lblLabel.Width = VisibleLabelWidth;
                lblLabel.Location = new Point(0, 0);
                lblLabel.Height = this.Height;

                int wd = VisibleLabelWidth > 0 ? VisibleLabelWidth : 0;
                txtSearch.Location = new Point(wd, 0);
                txtSearch.Height = this.Height - 1;
                txtSearch.Width = Math.Max(10, this.Width - wd - buttonWidth);
                btnDropDown.Size = new Size(buttonWidth, txtSearch.Height - 2);
                btnDropDown.Location = new Point(this.Width - buttonWidth, 1);
            }

            btnDropDown.BringToFront();
            this.Invalidate();
        }

        /// <summary>
        /// The popup must not auto-close; Timer1_Tick and explicit close calls manage it.
        /// </summary>
        private void InitializePopup()
        {
            popup = new PrineVo.Custom.SydaraDropdown.PopupEditor(dropdown);
            popup.AutoClose = false;
        }

        /// <summary>
        /// Binds a table as the list source. With aaInsertRowNull the table itself is changed: an
        /// empty table gets one placeholder row; an empty-value first row is relabelled AllText;
        /// otherwise a placeholder row is inserted at index 0. Errors there are logged and binding
        /// still proceeds.
        /// </summary>
        private void DoSetDataSource(System.Data.DataTable table, bool ownsTable = false)
        {
            try
            {
                if (aaInsertRowNull && table != null)
                {
                    string aValueColumn = table.Columns.Contains(ValueColumnName) ? ValueColumnName
                        : _columns.Count > 0 && table.Columns.Contains(_columns[0].ColName) ? _columns[0].ColName
                            : (table.Columns.Count > 0 ? table.Columns[0].ColumnName : null);
                    string aDisplayColumn = table.Columns.Contains(DisplayColumnName) ? DisplayColumnName
                        : _columns.Count > 1 && table.Columns.Contains(_columns[1].ColName) ? _columns[1].ColName
                            : (table.Columns.Count > 1 ? table.Columns[1].ColumnName : aValueColumn);

                    if (aValueColumn != null && aDisplayColumn != null)
                    {
                        if (table.Rows.Count <= 0)
                        {
                            var row = table.NewRow();
                            CoreCols.SetValue(aValueColumn, row, "");
                            CoreCols.SetValue(aDisplayColumn, row, AllText);
                            table.Rows.Add(row);
                        }
                        else
                        {
                            var firstValue = CoreCols.GetString(aValueColumn, table.Rows[0]);
                            if (string.IsNullOrEmpty(firstValue))
                            {
                                var row0 = table.Rows[0];
                                CoreCols.SetValue(aDisplayColumn, row0, AllText);
                            }
                            else
                            {
                                var row = table.NewRow();
                                CoreCols.SetValue(aValueColumn, row, "");
                                CoreCols.SetValue(aDisplayColumn, row, AllText);
                                table.Rows.InsertAt(row, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                log.Error("Insert empty error: {0}", ee.Message);
            }

            // Ownership: a new owned table is disposed when replaced by a different one.
            // Re-binding the same table keeps its previous ownership unless ownsTable is passed.
            var previousSource = _DataSource;
            var disposePreviousSource = _ownsDataSource && previousSource != null && !ReferenceEquals(previousSource, table);
            if (!ReferenceEquals(previousSource, table))
            {
                FilterColumns.Clear();
            }
            _DataSource = table;
            _ownsDataSource = ownsTable || (ReferenceEquals(previousSource, table) && _ownsDataSource);
            // Sort is cleared before binding, and binding is marshalled to the thread that owns
            // dropdown.g.
            _BindingSource.Sort = null;
            if (dropdown?.g?.InvokeRequired == true)
            {
                dropdown.g.Invoke(new MethodInvoker(() =>
                {
                    _BindingSource.DataSource = table;
                }));
            }
            else
            {
                _BindingSource.DataSource = table;
            }

            if (disposePreviousSource)
            {
                // A selected row from the disposed table is dropped, so it is not read later.
                if (_SelectedRow != null && ReferenceEquals(_SelectedRow.Table, previousSource))
                {
                    _SelectedRow = null;
                }
                previousSource.Dispose();
            }

            ScrollRow();
        }

        /// <summary>
        /// After rebinding, reads the first displayed row index of dropdown.g and writes it back
        /// when still in range. Errors from the handle or the thread are swallowed, and the method
        /// does nothing when the dropdown is hidden.
        /// </summary>
        private void ScrollRow()
        {
            if (dropdown == null || !dropdown.Visible) return;
            int scrollRow = -1;
            if (dropdown.g.InvokeRequired)
            {
                dropdown.g.Invoke(new MethodInvoker(() =>
                {
                    if (dropdown.g != null && dropdown.g.IsHandleCreated)
                    {
                        try
                        {
                            scrollRow = dropdown.g.FirstDisplayedScrollingRowIndex;
                        }
                        catch { } // Ignore thread affinity or handle errors
                    }
                    if (scrollRow >= 0 && dropdown != null && dropdown.g != null && scrollRow < dropdown.g.RowCount)
                    {
                        try
                        {
                            dropdown.g.FirstDisplayedScrollingRowIndex = scrollRow;
                        }
                        catch { } // Ignore thread affinity or handle errors
                    }
                }));
            }
            else
            {
                if (dropdown.g != null && dropdown.g.IsHandleCreated)
                {
                    try
                    {
                        scrollRow = dropdown.g.FirstDisplayedScrollingRowIndex;
                    }
                    catch { } // Ignore thread affinity or handle errors
                }
                if (scrollRow >= 0 && dropdown != null && dropdown.g != null && scrollRow < dropdown.g.RowCount)
                {
                    try
                    {
                        dropdown.g.FirstDisplayedScrollingRowIndex = scrollRow;
                    }
                    catch { } // Ignore thread affinity or handle errors
                }
            }
        }

        /// <summary>
        /// Shows the filtered row count, including a placeholder row that passes the filter, and
        /// whether more data may exist.
        /// </summary>
        private void UpdateResultCount()
        {
            if (dropdown == null || dropdown.IsDisposed) return;
            int itemCount = _BindingSource?.Count ?? 0;
            dropdown.SetResultCount(itemCount, _hasMoreData);
        }

        public void WithComboKey(string key)
        {
            defaultComboKey = key;
        }

        public void WithColumns(string colNames, string colHeaders, string colWidths)
        {
            defaultColView = SydaraLookup.WithCols(colNames, colHeaders, colWidths);
        }

        public void WithHeaderWidth(string colHeaders, string colWidths)
        {
            defaultColView = SydaraLookup.WithColsDefault(colHeaders, colWidths);
        }

        /// <summary>
        /// Returns the column-settings table for this grid name. When none is saved, the computed
        /// columns are saved first and read back; otherwise rows for hidden entries of _columns are
        /// appended to the returned table.
        /// </summary>
        public System.Data.DataTable GetSettingColumns()
        {
            string aGridName = GridName;
            var dt = GridDefDb.GetSettingComboGrid(aGridName);
            if (DataUtil.IsEmpty(dt))
            {
                _columns = GetColViews();
                GridDefDb.SaveGridView(GridName, _columns, false);
                dt = GridDefDb.GetSettingComboGrid(aGridName);
            }
            else
            {
                foreach (var col in _columns.Where(c => !c.Visible))
                {
                    var r = dt.NewRow();
                    r["ColName"] = col.ColName;
                    r["DisplayIndex"] = col.DisplayIndex;
                    r["Title"] = col.Title;
                    r["ColSize"] = col.ColSize;
                    r["Format"] = col.Format;
                    r["Visible"] = col.Visible;
                    dt.Rows.Add(r);
                }
            }
            return dt;
        }

        /// <summary>
        /// Column source priority: view provider by grid name, then by defaultComboKey, then the
        /// lookup, then a copy of defaultColView, then GridDefDb. Failing all, a two-column or
        /// missing table gets the default code/name layout and any other table is described from
        /// its own columns.
        /// </summary>
        private List<ColView> GetColViews()
        {
            var list = ViewProvider.Instance?.GetComboCol(GridName);
            if (list != null && list.Count > 0)
            {
                return list;
            }

            if (defaultComboKey != null)
            {
                list = ViewProvider.Instance?.GetComboCol(defaultComboKey);
            }

            if (list != null && list.Count > 0)
            {
                return list;
            }

            if (Lookup != null)
            {
                list = Lookup.GetColViews();
            }

            if (list != null && list.Count > 0)
            {
                return list;
            }

            if (defaultColView.Count > 0)
            {
                return new List<ColView>(defaultColView);
            }

            list = GridDefDb.GetComboGrid(GridName);
            if (list != null && list.Count > 0)
            {
                return list;
            }

            if (_DataSource == null || _DataSource.Columns.Count == 2)
            {
                return SydaraLookup.GetDefaultCodeName();
            }

            return SydaraLookup.GetFromTable(_DataSource);
        }

        /// <summary>
        /// Returns independent copies, so callers can edit the result without changing the live
        /// layout.
        /// </summary>
        public List<ColView> ToColViews()
        {
            return _columns.Select(c => new ColView
            {
                DisplayIndex = c.DisplayIndex,
                ColName = c.ColName,
                ColSize = c.ColSize,
                Title = c.Title,
                Format = c.Format,
                Visible = c.Visible
            }).ToList();
        }

        /// <summary>
        /// Clearing first is not enough on its own; DoRenderGrid then rebuilds columns from
        /// GetColViews.
        /// </summary>
        public void ReloadColumns()
        {
            _columns.Clear();
            DoRenderGrid();
        }

        /// <summary>
        /// Runs the rebuild on the thread owning dropdown.g. Failures are logged and the previous
        /// columns remain.
        /// </summary>
        private void DoRenderGrid()
        {
            try
            {
                var grid = dropdown.g;
                if (grid.InvokeRequired)
                {
                    grid.Invoke(new MethodInvoker(() =>
                    {
                        RenderGridInternal();
                    }));
                }
                else
                {
                    RenderGridInternal();
                }
            }
            catch (Exception ee)
            {
                log.Error("Error render combo: {0}", ee.Message);
            }
        }

        /// <summary>
        /// Rebuilds the columns in DisplayIndex order. Sizes of 0 or less become 100. UseStatus
        /// hides every column. The popup width is 50 plus the visible widths; visible widths of 100
        /// and 200 give 350.
        /// </summary>
        private void RenderGridInternal()
        {
            var grid = dropdown.g;
            _columns = GetColViews();

            if (_columns != null && _columns.Count > 0)
            {
                grid.AutoGenerateColumns = false;
                grid.Columns.Clear();
                int dropDownWidth = 50;
                foreach (var col in _columns.OrderBy(c => c.DisplayIndex))
                {
                    var c = new DataGridViewTextBoxColumn()
                    {
                        Name = col.ColName,
                        DataPropertyName = col.ColName,
                        HeaderText = string.IsNullOrEmpty(col.Title) ? col.ColName : col.Title,
                        Width = col.ColSize <= 0 ? 100 : col.ColSize,
                        Visible = col.Visible
                    };
                    if (UseStatus) c.Visible = false;
                    if (!string.IsNullOrEmpty(col.Format))
                    {
                        c.DefaultCellStyle.Format = col.Format;
                    }
                    grid.Columns.Add(c);

                    if (c.Visible)
                    {
                        dropDownWidth += c.Width;
                    }
                }

                _DropDownWidth = dropDownWidth;

                // Expand last visible column to fill empty space
                int totalWidth = _columns.Where(c => c.Visible).Sum(c => c.ColSize);
                // The total uses configured ColSize, not actual widths. With dropdown.g 400 wide,
                // total 300 and last visible column 200, the last column becomes 400 - 300 + 200 -
                // 5 = 295, and that size is written back to _columns.
                if (totalWidth < grid.Width && grid.Columns.Count > 0)
                {
                    var lastVisible = grid.Columns.Cast<DataGridViewColumn>().LastOrDefault(c => c.Visible);
                    if (lastVisible != null)
                    {
                        int oldWidth = lastVisible.Width;
                        lastVisible.Width = grid.Width - totalWidth + oldWidth - 5;
                        var lastCol = _columns.LastOrDefault(c => c.Visible);
                        if (lastCol != null) lastCol.ColSize = lastVisible.Width;
                    }
                }
            }
            else
            {
                // With no layout known, columns come from the bound table.
                grid.AutoGenerateColumns = true;
            }

            // Cells are not edited by the user; the list is only for picking.
            grid.EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        /// <summary>
        /// Skips the debounce and cancels any pending debounced text before filtering.
        /// </summary>
        private void FilterDataImmediately(bool showAll = false)
        {
            _searchDebounceTimer.Stop();
            _pendingSearchText = null;
            FilterData(showAll);
        }

        /// <summary>
        /// Decides between local filtering and a fetch for the box text, and always resets the row
        /// limit to 200. Empty text without show-all only clears the filter, with no fetch in
        /// remote mode. Local mode fetches the full list only when nothing usable is bound, and
        /// otherwise filters in memory.
        /// </summary>
        private void FilterData(bool showAll = false)
        {
            _fetchLimit = 200;
            var searchText = !string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase) ? txtSearch.Text ?? string.Empty : string.Empty;
            var filterText = showAll ? string.Empty : searchText;
            if (!showAll && string.IsNullOrEmpty(filterText))
            {
                if (FilterLookupLocally)
                {
                    FilterLocalData(false);
                }
                else
                {
                    SetFilter(string.Empty);
                }
                return;
            }

            if (FilterLookupLocally)
            {
                if (_DataSource == null || _DataSource.Rows.Count <= 0 || _isLoadedByValue)
                {
                    Dispatch(new ComboActionEventArgs
                    {
                        Action = ComboAction.DataFetching,
                        Value = string.Empty,
                        RetryForChangedText = true,
                        ShowAll = showAll
                    });
                    return;
                }

                FilterLocalData(showAll);
                return;
            }

            // During StartEditGrid nothing is fetched; the assigned value resolves through the
            // SetValue path instead.
            if (_preparingGridEdit)
            {
                return;
            }

            try
            {
                // A fetch is needed for show-all, no rows, a partial table, or text different from
                // the last fetch. Same text still refetches when the cached rows contain no match.
                // For example, refiltering "ab" after fetching "ab" with matches reuses the rows.
                bool needsFetch = string.IsNullOrEmpty(filterText)
                    || _DataSource == null || _DataSource.Rows.Count <= 0
                    || _isLoadedByValue
                    || !string.Equals(filterText, _lastFetchedText, StringComparison.Ordinal);
                if (!needsFetch && _DataSource != null)
                {
                    var filterExp = GetFilterExp(filterText);
                    if (!string.IsNullOrEmpty(filterExp))
                    {
                        var cachedMatches = _DataSource.Select(filterExp);
                        if (cachedMatches.Length == 0)
                        {
                            needsFetch = true;
                        }
                    }
                }
                if (needsFetch)
                {
                    Dispatch(new ComboActionEventArgs
                    {
                        Action = ComboAction.DataFetching,
                        Value = filterText ?? string.Empty,
                        RetryForChangedText = true,
                        ShowAll = showAll
                    });
                }
                // The filter is applied to the current rows right away, so the list narrows before
                // any fetch returns, and the first row is selected.
                if (showAll)
                {
                    SetFilter("");
                }
                else
                {
                    SetFilter(filterText);
                    if (dropdown.g.Rows.Count > 0) dropdown.g.Rows[0].Selected = true;
                }
            }
            catch (Exception ee)
            {
                log.Error("Filter {0}", ee.Message);
            }
        }

        /// <summary>
        /// Filters the bound rows in memory by the box text, with the placeholder meaning no
        /// filter. The first row is selected unless showing all.
        /// </summary>
        private void FilterLocalData(bool showAll)
        {
            try
            {
                var filter = string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase)
                    ? string.Empty
                    : txtSearch.Text;
                SetFilter(showAll ? string.Empty : filter);
                if (!showAll && dropdown.g.Rows.Count > 0)
                {
                    dropdown.g.Rows[0].Selected = true;
                }
            }
            catch (System.Exception ee)
            {
                log.Error("Local filter {0}", ee.Message);
            }
        }

        /// <summary>
        /// Builds an OR expression used only to test whether cached rows match. It uses a LIKE on a
        /// string value column or equality for decimal-looking text on a non-string one, plus a
        /// LIKE on the display column or "Name". For a string Code and Name it has the form "Code
        /// like '%t%' or Name like '%t%'" with t the escaped text.
        /// </summary>
        private string GetFilterExp(string filter)
        {
            var curr = filter?.Trim() ?? string.Empty;
            if (string.IsNullOrEmpty(curr))
            {
                return "";
            }

            if (_DataSource != null)
            {
                var queryString = DbFuncs.ParseQryString(curr);
                var parts = new List<string>();

                if (_DataSource.Columns.Contains(ValueColumnName))
                {
                    var valueColumn = _DataSource.Columns[ValueColumnName];
                    if (valueColumn.DataType == typeof(string))
                    {
                        parts.Add($"{ValueColumnName} like '%{queryString}%'");
                    }
                    else if (decimal.TryParse(curr, out _))
                    {
                        parts.Add($"{ValueColumnName} = {curr}");
                    }
                }

                if (_DataSource.Columns.Contains(DisplayColumnName) && DisplayColumnName != ValueColumnName)
                {
                    var displayColumn = _DataSource.Columns[DisplayColumnName];
                    if (displayColumn.DataType == typeof(string))
                    {
                        parts.Add($"{DisplayColumnName} like '%{queryString}%'");
                    }
                }
                else if (_DataSource.Columns.Contains("Name") && "Name" != ValueColumnName)
                {
                    parts.Add($"Name like '%{queryString}%'");
                }

                if (parts.Count > 0)
                {
                    return string.Join(" or ", parts);
                }
            }

            return "";
        }

        /// <summary>
        /// Exact-match expression on the value column. A string column gets a quoted, escaped
        /// comparison and numeric text gets a bare comparison. Non-numeric text against a
        /// non-string column yields "1 = 0", so no row matches; no table or value yields "", which
        /// removes the filter.
        /// </summary>
        private string GetValueFilterExp(string value)
        {
            if (_DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
            {
                return "";
            }

            var curr = value?.Trim() ?? string.Empty;
            if (string.IsNullOrEmpty(curr))
            {
                return "";
            }

            var valueColumn = _DataSource.Columns[ValueColumnName];
            if (valueColumn.DataType == typeof(string))
            {
                var escaped = DbFuncs.ParseQryString(curr);
                return $"{ValueColumnName} = '{escaped}'";
            }

            if (decimal.TryParse(curr, out _))
            {
                return $"{ValueColumnName} = {curr}";
            }

            return "1 = 0";
        }

        /// <summary>
        /// Applies the search filter across the cached filter columns, as an equality or substring
        /// match depending on FilterEqual. On error it hides all rows, or removes the filter if
        /// even that fails.
        /// </summary>
        private void SetFilter(string filterText)
        {
            try
            {
                var filter = FilterEqual
                    ? DbFuncs.BuildEqFilterQuery(filterText, GetFilterColumns())
                    : DbFuncs.BuildFilterQuery(filterText, GetFilterColumns());
                _BindingSource.Filter = filter;
                HighlightBestFilterMatch(filterText);
                UpdateResultCount();
            }
            catch (System.Exception ee)
            {
                log.Error("Error setfilter {0}", ee.Message);
                try { _BindingSource.Filter = "1 = 0"; }
                catch { _BindingSource.RemoveFilter(); }
            }
        }

        /// <summary>
        /// Selects the best row for the text while the dropdown is visible. It prefers an exact
        /// value or display match (ignoring case), then a value starting with the text or a display
        /// containing it. The first visible cell becomes current so keyboard navigation starts
        /// there.
        /// </summary>
        private void HighlightBestFilterMatch(string filterText)
        {
            if (!dropdown.Visible || string.IsNullOrWhiteSpace(filterText) || _DataSource == null)
            {
                return;
            }

            var value = filterText.Trim();
            var rows = dropdown.g.Rows.Cast<DataGridViewRow>();
            var valueCol = _DataSource.Columns.Contains(ValueColumnName) ? ValueColumnName : null;
            var dispCol = _DataSource.Columns.Contains(DisplayColumnName) ? DisplayColumnName
                : (_DataSource.Columns.Contains("Name") ? "Name" : null);

            var exactMatch = rows.FirstOrDefault(row =>
            {
                var rowView = row.DataBoundItem as DataRowView;
                if (rowView == null) return false;
                if (valueCol != null && string.Equals(rowView.Row[valueCol].ToText(), value, StringComparison.OrdinalIgnoreCase)) return true;
                if (dispCol != null && string.Equals(rowView.Row[dispCol].ToText(), value, StringComparison.OrdinalIgnoreCase)) return true;
                return false;
            });

            var targetRow = exactMatch ?? rows.FirstOrDefault(row =>
            {
                var rowView = row.DataBoundItem as DataRowView;
                if (rowView == null) return false;
                if (valueCol != null && rowView.Row[valueCol].ToText().StartsWith(value, StringComparison.OrdinalIgnoreCase)) return true;
                if (dispCol != null && rowView.Row[dispCol].ToText().IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0) return true;
                return false;
            });

            if (targetRow != null)
            {
                dropdown.g.ClearSelection();
                targetRow.Selected = true;
                var firstVisibleCell = targetRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
                if (firstVisibleCell != null)
                {
                    dropdown.g.CurrentCell = firstVisibleCell;
                }
            }
        }

        /// <summary>
        /// Columns are computed once per bound table, since DoSetDataSource clears the cache only
        /// when the table changes.
        /// </summary>
        private List<string> GetFilterColumns()
        {
            if (FilterColumns.Count > 0 || _DataSource == null)
            {
                return FilterColumns;
            }

            FilterColumns.AddRange(DataUtil.GetFilterColumns(_DataSource));
            return FilterColumns;
        }

        /// <summary>
        /// Focuses the box with the caret at the end. The second clear is posted to run after
        /// pending messages, so a select-all done on focus is undone.
        /// </summary>
        private void FocusSearchWithoutSelecting()
        {
            if (!txtSearch.ContainsFocus)
            {
                txtSearch.Focus();
            }

            ClearSearchSelection();
            if (this.IsHandleCreated && !this.IsDisposed && !this.Disposing)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (!this.IsDisposed && !this.Disposing && txtSearch.ContainsFocus)
                    {
                        ClearSearchSelection();
                    }
                }));
            }
        }

        private void ClearSearchSelection()
        {
            txtSearch.SelectionStart = txtSearch.Text.Length;
            txtSearch.SelectionLength = 0;
        }

        /// <summary>
        /// Opens the popup under the text box. It does nothing when editing is off outside a grid.
        /// It finishes lookup setup, attaches lookup actions once, rebuilds columns, and sizes the
        /// popup from the column width: 350 gives width 370 and maximum width 390. The close-check
        /// timer starts here.
        /// </summary>
        private void ShowPopup()
        {
            if (!AllowEdit && !IsInGrid)
            {
                return;
            }

            SetupIfAny();
            if (!isAttached)
            {
                AttachCombo(this);
                isAttached = true;
            }
            dropdown.aaVisibleAddNew = this.aaVisibleAddNew;
            dropdown.aaVisibleTruyVan = this.TruyVanDMClick != null;
            DoRenderGrid();
            popup.Height = DropDownHeight;
            popup.Width = _DropDownWidth + 20;
            popup.MaximumSize = new Size(popup.Width + 20, DropDownHeight);
            dropdown.Size = popup.Size;
            dropdown.g.Size = new Size(popup.Size.Width, popup.Size.Height);
            dropdown.Size = dropdown.g.Size;
            dropdown.Invalidate();
            dropdown.g.Refresh();
            // Showing the popup can take focus, so focus is returned to the box when it had it
            // before.
            bool focusOnSearch = txtSearch.ContainsFocus;
            popup.Show(txtSearch);
            if (focusOnSearch)
            {
                FocusSearchWithoutSelecting();
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// Wires the lookup's add-new form and list form to this combo's events. The add-new
        /// callback reads the new row's value, clears, and assigns it through StartEditGrid, also
        /// updating the editor text of the enclosing grid.
        /// </summary>
        private void AttachCombo(SearchComboBox cbo)
        {
            SydaraLookup lk = cbo.Lookup;
            if (lk == null && cbo.LookupKey != null)
            {
                lk = Sydara.Lookups.LookupRegistry.Create(cbo.LookupKey);
            }
            if (lk == null)
            {
                return;
            }

            cbo.aaVisibleAddNew = lk.VisibleAddNew;
            cbo.aaClickAddNew += new EventHandler((ss, ee) =>
            {
                lk.ShowFormAddNew(dr =>
                {
                    if (dr == null)
                    {
                        return;
                    }
                    string val = CoreCols.GetString(string.IsNullOrEmpty(cbo.OnAddNewField) ? cbo.ValueColumnName : cbo.OnAddNewField, dr);

                    cbo.Clear();
                    cbo.StartEditGrid(val);
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.CurrentGrid.EditorText = val;
                    }
                });
            });
            cbo.TruyVanDMClick += new EventHandler((sss, eee) => lk.ShowFormList());
        }

        /// <summary>
        /// Resets the current item, closes the popup and then moves focus on through DoSelectNext.
        /// </summary>
        private void ClosePopup(bool isLeftKey = false)
        {
            try { _BindingSource.ResetCurrentItem(); }
            catch { }

            if (popup != null && popup.Visible)
            {
                popup.Close();
            }
            DoSelectNext();
        }

        /// <summary>
        /// Moves focus before closing, the reverse of ClosePopup.
        /// </summary>
        private void ClosePopupTab()
        {
            DoSelectNext();
            if (popup != null && popup.Visible)
            {
                popup.Close();
            }
        }

        /// <summary>
        /// Inside a grid, focus goes to the parent and a Tab key is sent after pending messages.
        /// Otherwise the next control is selected when aaAcceptNextControl is set, and focus stays
        /// on this combo when it is not.
        /// </summary>
        private void DoSelectNext()
        {
            try
            {
                if (IsInGrid)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.Parent?.Focus();
                        System.Windows.Forms.SendKeys.Send("{Tab}");
                    }));
                    return;
                }

                if (aaAcceptNextControl)
                {
                    MainUI.SelectNextControl(this);
                    return;
                }

                this.Select();
                this.Focus();
            }
            catch (System.Exception ee)
            {
                log.Error("Error close popuptab {0}", ee.Message);
            }
        }

        public void StartEditGrid(string value)
        {
            // The next key-up will wipe the text, and searches are held off while the value is
            // assigned.
            _ClearOnShow = true;

            _preparingGridEdit = true;
            try
            {
                this.SelectedValue = value;
            }
            finally
            {
                _preparingGridEdit = false;
            }
        }

        /// <summary>
        /// Mở dropdown để người dùng chọn ở chế độ edit grid (MasterPage).
        /// </summary>
        public void ShowGridSearchDropdown()
        {
            FilterDataImmediately(true);
            ShowPopup();
        }

        /// <summary>
        /// Also true for an item only previewed by moving through rows, since preview sets
        /// _SelectedItem too.
        /// </summary>
        public bool IsValueConfirmed(string value)
        {
            return _SelectedItem != null && string.Equals(_SelectedItem.Value, value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only the debounced search is dropped; a fetch already started still completes and is
        /// applied if current.
        /// </summary>
        public void CancelPendingFetch()
        {
            _searchDebounceTimer.Stop();
            _pendingSearchText = null;
        }

        /// <summary>
        /// True only when the value resolved synchronously. A value that needs a fetch returns
        /// false even if it resolves later.
        /// </summary>
        public bool SetByValue(string value)
        {
            this.SelectedValue = value;
            return _SelectedItem != null;
        }

        public void SetClearOnShow(bool value)
        {
            _ClearOnShow = value;
        }

        /// <summary>
        /// Notifies only when a value existed before. That check reads the SelectedValue getter,
        /// which can itself resolve typed text to a row first.
        /// </summary>
        public void Clear()
        {
            var changed = !string.IsNullOrEmpty(this.SelectedValue);
            _SelectedItem = null;
            _hasPreviewSelection = false;
            _SelectedRow = null;
            CurrentStateValue = string.Empty;
            SetDisplaySearchText(AllText);
            if (changed)
            {
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// Tự chọn dòng đầu tiên có giá trị nếu chưa chọn (SelectedValue rỗng).
        /// </summary>
        public void SelectFirstItem()
        {
            if (!string.IsNullOrEmpty(this.SelectedValue))
                return;

            if (_DataSource == null)
            {
                LoadData(force: true);
            }

            if (_DataSource != null && _DataSource.Columns.Count > 0 && _DataSource.Rows.Count > 0)
            {
                var valCol = _DataSource.Columns.Contains(ValueColumnName) ? ValueColumnName
                           : _DataSource.Columns.Contains("Code") ? "Code"
                           : _DataSource.Columns[0].ColumnName;
                var firstRow = _DataSource.Rows.Cast<System.Data.DataRow>()
                    .FirstOrDefault(r => !string.IsNullOrEmpty(r[valCol].ToText()));
                if (firstRow != null)
                {
                    this.SelectedValue = firstRow[valCol].ToText();
                }
            }
        }

        /// <summary>
        /// Builds the request from UI state. From another thread it reads the box through Invoke,
        /// and it falls back to an empty request when disposed, without a handle, or when the
        /// invoke fails.
        /// </summary>
        private SydaraComboLoadRequest ReadLoadRequest()
        {
            if (this.IsDisposed)
            {
                return CreateLoadRequest(string.Empty, string.Empty, true);
            }

            if (this.InvokeRequired && this.IsHandleCreated)
            {
                SydaraComboLoadRequest request = null;
                try
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (this.IsDisposed) return;
                        var text = string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase) ? string.Empty : txtSearch.Text;
                        request = CreateLoadRequest(text, aaParaNameFilter, SelectedRow == null);
                    }));
                }
                catch (ObjectDisposedException)
                {
                    return CreateLoadRequest(string.Empty, string.Empty, true);
                }
                return request ?? CreateLoadRequest(string.Empty, string.Empty, true);
            }

            if (this.InvokeRequired)
            {
                return CreateLoadRequest(string.Empty, string.Empty, true);
            }

            var searchText = string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase) ? string.Empty : txtSearch.Text;
            return CreateLoadRequest(searchText, aaParaNameFilter, SelectedRow == null);
        }

        /// <summary>
        /// Captures the current limit, fetch mode and query settings by value at call time, so
        /// later changes do not affect a request already running.
        /// </summary>
        private SydaraComboLoadRequest CreateLoadRequest(string searchText, string filterParameterName, bool isSelectedRowNull)
        {
            return new SydaraComboLoadRequest
            {
                Lookup = Lookup,
                SqlParams = sqlParams,
                SearchText = searchText,
                FilterParameterName = filterParameterName,
                ValueColumnName = ValueColumnName,
                DisplayColumnName = DisplayColumnName,
                FetchLimit = _fetchLimit,
                AutoLocalRowThreshold = AutoLocalRowThreshold,
                FetchMode = _autoFetchMode,
                IsSelectedRowNull = isSelectedRowNull,
                ControlName = this.Name
            };
        }

        private DataTable DoLoadData(bool force = false)
        {
            return DoLoadData(force, ReadLoadRequest());
        }

        /// <summary>
        /// Returns the bound table without loading only when not forced, rows exist and a row is
        /// selected. The loader's chosen fetch mode is stored for later filtering decisions.
        /// </summary>
        private DataTable DoLoadData(bool force, SydaraComboLoadRequest request)
        {
            if (!force && _DataSource != null && _DataSource.Rows.Count > 0 && !request.IsSelectedRowNull)
            {
                return _DataSource;
            }

            log.Info("Fetching data: searchText='{0}' (force={1}, filterColumn='{2}')", request.SearchText, force, request.FilterParameterName);
            var result = _dataLoader.Load(request);
            _autoFetchMode = result.FetchMode;
            return result.Table;
        }

        /// <summary>
        /// True only for SQL-backed, non-local sources that returned at least the limit. For
        /// example, 50 rows with a limit of 50 gives true.
        /// </summary>
        private void UpdateHasMoreData(DataTable table)
        {
            bool isSqlSource = (Lookup != null && Lookup.IsSQLLookup)
                || (Lookup == null && !sqlParams.IsEmpty && sqlParams.IsSQL);
            bool isLocal = FilterLookupLocally;
            _hasMoreData = !isLocal && table != null && isSqlSource && table.Rows.Count >= _fetchLimit;
        }

        /// <summary>
        /// Loads synchronously on the caller's thread and binds the result as owned, full data.
        /// Errors are logged and leave the current table bound.
        /// </summary>
        public void LoadData(bool force = false)
        {
            try
            {
                var table = DoLoadData(force);
                if (table != null)
                {
                    _isLoadedByValue = false;
                    UpdateHasMoreData(table);
                    DoSetDataSource(table, true);
                }
            }
            catch (Exception ee)
            {
                log.Error("Error loaddata {0}", ee.Message);
            }
        }

        /// <summary>
        /// Each builder counts a pending change, so the next SetEditValue discards the table loaded
        /// under the old query.
        /// </summary>
        public SearchComboBox AddStore(string strStoreName)
        {
            PendingChanges++;
            sqlParams.StoreName = strStoreName;
            return this;
        }

        public SearchComboBox AddSQL(string sql)
        {
            PendingChanges++;
            sqlParams.StoreName = sql;
            sqlParams.IsSQL = true;
            return this;
        }

        public SearchComboBox WithFetchTable(Func<DataTable> func)
        {
            PendingChanges++;
            sqlParams.FetchTable = func;
            return this;
        }

        /// <summary>
        /// Adds a query parameter. A SearchComboBox or SydaraComboBox passed as the value
        /// supplies its current value and is subscribed to, so later changes cascade. A plain value
        /// equal to the current one changes nothing.
        /// </summary>
        public SearchComboBox AddParams(string paramName, SqlDbType dbType, object value)
        {
            ResetAutoFetchMode();
            var searchCombo = value as SearchComboBox;
            if (searchCombo != null)
            {
                sqlParams.Add(paramName, dbType, searchCombo.SelectedValue);
                ObsParamsMap[searchCombo.Name] = paramName;
                searchCombo.Cascade(this);
            }
            else
            {
                var combo = value as SydaraComboBox;
                if (combo != null)
                {
                    sqlParams.Add(paramName, dbType, combo.SelectedValue);
                    ObsParamsMap[combo.Name] = paramName;
                    combo.Cascade((dynamic)this);
                }
                else
                {
                    var current = sqlParams.ParamValue(paramName);
                    if (object.Equals(current, value))
                    {
                        return this;
                    }
                    sqlParams.Add(paramName, dbType, value);
                }
            }

            if (string.IsNullOrEmpty(aaParaNameFilter) && paramName.Contains("strFilter"))
            {
                aaParaNameFilter = paramName;
            }
            PendingChanges++;
            return this;
        }

        /// <summary>
        /// Like AddParams but updates an existing parameter, and the fetch mode is reset only after
        /// an actual change.
        /// </summary>
        public SearchComboBox UpdateParam(string paramName, object value)
        {
            var searchCombo = value as SearchComboBox;
            if (searchCombo != null)
            {
                sqlParams.UpdateParam(paramName, searchCombo.SelectedValue);
                ObsParamsMap[searchCombo.Name] = paramName;
                searchCombo.Cascade(this);
            }
            else
            {
                var combo = value as SydaraComboBox;
                if (combo != null)
                {
                    sqlParams.UpdateParam(paramName, combo.SelectedValue);
                    ObsParamsMap[combo.Name] = paramName;
                    combo.Cascade((dynamic)this);
                }
                else
                {
                    var current = sqlParams.ParamValue(paramName);
                    if (object.Equals(current, value))
                    {
                        return this;
                    }
                    sqlParams.UpdateParam(paramName, value);
                }
            }

            ResetAutoFetchMode();
            if (string.IsNullOrEmpty(aaParaNameFilter) && paramName.Contains("strFilter"))
            {
                aaParaNameFilter = paramName;
            }
            PendingChanges++;
            return this;
        }

        /// <summary>
        /// Adds a handler that opens the given list form through the main UI.
        /// </summary>
        public void WithOpenDanhMuc(Type type)
        {
            TruyVanDMClick += (s, e) =>
            {
                MainUI.OpenMenu(this.FindForm(), () => DmChungLoader.NewForm(type), false);
            };
        }

        /// <summary>
        /// Enables the control for editing and lifts fetch suppression. It fetches only when the
        /// box holds real typed text, not the placeholder.
        /// </summary>
        public void Start()
        {
            _suppressListFetch = false;
            AllowEdit = true;
            Enabled = true;
            EnableControl(true);
            var searchText = !string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase) ? txtSearch.Text ?? string.Empty : string.Empty;
            if (!string.IsNullOrEmpty(searchText))
            {
                Dispatch(new ComboActionEventArgs
                {
                    Action = ComboAction.DataFetching,
                    Value = searchText
                });
            }
        }

        /// <summary>
        /// View and after-save modes suppress list fetching; default and edit modes lift it;
        /// new-item mode leaves it as is. Typed text then triggers a fetch: always in edit mode,
        /// marking the table partial when a row is selected, and in new-item mode only when no
        /// table is bound or it is partial.
        /// </summary>
        public override void OnFormAction(FormEntityEventArgs e)
        {
            _currentFormMode = e.Mode;
            if (e.Mode == FormEntityMode.ViewItem || e.Mode == FormEntityMode.AfterSave)
            {
                _suppressListFetch = true;
            }
            else if (e.Mode == default(FormEntityMode) || e.Mode == FormEntityMode.EditItem)
            {
                _suppressListFetch = false;
            }

            SetupIfAny();
            base.OnFormAction(e);
            var searchText = !string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase) ? txtSearch.Text ?? string.Empty : string.Empty;
            if (!string.IsNullOrEmpty(searchText))
            {
                if (e.Mode == FormEntityMode.NewItem)
                {
                    if (_DataSource == null || _isLoadedByValue)
                    {
                        Dispatch(new ComboActionEventArgs
                        {
                            Action = ComboAction.DataFetching,
                            Value = searchText
                        });
                    }
                }
                else if (e.Mode == FormEntityMode.EditItem)
                {
                    _isLoadedByValue = _SelectedRow != null;
                    Dispatch(new ComboActionEventArgs
                    {
                        Action = ComboAction.DataFetching,
                        Value = searchText
                    });
                }
            }
        }

        public override void OnNewItem(FormEntityEventArgs e)
        {
            EnableControl(true);
        }

        /// <summary>
        /// Locks the control and loads only the record's stored value, not the full list.
        /// </summary>
        public override void OnViewItem(FormEntityEventArgs e)
        {
            EnableControl(false);
            var value = (Field?.GetValue(e)).ToText();
            LoadByValue(value, e);
        }

        /// <summary>
        /// Fetches just the rows for one value. Raising the generation discards in-flight list
        /// results. SQL sources wrap the query as a subquery filtered on the value column, keeping
        /// any ORDER BY outside. Stored procedures fetch the full result and keep a copy of the
        /// first matching row. A hit selects it and dispatches SetValue; a miss keeps the raw code.
        /// </summary>
        protected virtual void LoadByValue(string val, FormEntityEventArgs e)
        {
            Interlocked.Increment(ref _fetchGeneration);
            CurrentPendingSetValue = false;
            SetState(ComboAction.NA);
            DataTable table = null;
            if (Lookup != null)
            {
                table = Lookup.FetchByValue((dynamic)this, val, e);
            }
            else if (!sqlParams.IsEmpty)
            {
                object[] args = sqlParams.ToSqlArgs(aaParaNameFilter, "").ToArray();
                if (sqlParams.IsSQL)
                {
                    string baseSql, orderBy;
                    SydaraLookup.SplitOrderBy(sqlParams.StoreName, out baseSql, out orderBy);
                    string valueColumn = string.IsNullOrEmpty(ValueColumnName) ? "Code" : ValueColumnName;
                    string sql = string.IsNullOrEmpty(orderBy)
                        ? "SELECT * FROM (" + sqlParams.StoreName + ") _t WHERE _t." + valueColumn + " = @val"
                        : "SELECT * FROM (" + baseSql + ") _t WHERE _t." + valueColumn + " = @val " + orderBy;
                    var queryArgs = new List<object>(args) { "@val", SqlDbType.NVarChar, val };
                    try
                    {
                        table = Db.QueryReturnTable(sql, queryArgs.ToArray());
                    }
                    catch (Exception ex)
                    {
                        log.Error("LoadByValue: Failed to fetch by value using SQL subquery: {0}", ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        using (DataTable fetched = Db.FetchTable(sqlParams.StoreName, args))
                        {
                            if (fetched != null)
                            {
                                string valueColumn = string.IsNullOrEmpty(ValueColumnName) ? "Code" : ValueColumnName;
                                var rows = fetched.Select(valueColumn + " = '" + (val ?? string.Empty).Replace("'", "''") + "'");
                                if (rows.Length > 0)
                                {
                                    table = fetched.Clone();
                                    table.ImportRow(rows[0]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("LoadByValue: Failed to fetch by value using Stored Procedure: {0}", ex.Message);
                    }
                }
            }

            if (table != null && table.Rows.Count > 0)
            {
                log.Info("LoadByValue: Value {0}, found {1} rows", val, table.Rows.Count);
                // The one-row table is owned and partial, so opening the list later triggers a
                // full fetch.
                _isLoadedByValue = true;
                DoSetDataSource(table, true);
                _SelectedRow = _DataSource.Rows[0];
                var ds = _SelectedRow.Table ?? _DataSource;
                var aDisplayColumn = ds != null && ds.Columns.Contains(DisplayColumnName) ? DisplayColumnName
                    : (ds != null && ds.Columns.Contains("Name") ? "Name"
                        : (_columns.Count > 1 ? _columns[1].ColName : ValueColumnName));
                _SelectedItem = new SelectedCodeNameItem();
                _SelectedItem.Text = _SelectedRow[aDisplayColumn].ToText();
                _SelectedItem.Value = val;
                SetDisplaySearchText(FormatItemText(_SelectedItem.Text, _SelectedItem.Value));
                Dispatch(new ComboActionEventArgs
                {
                    Action = ComboAction.SetValue,
                    Value = val
                });
            }
            else
            {
                table?.Dispose();
                BindUnresolvedValue(val);
            }
        }

        /// <summary>
        /// Keeps an unmatched value as raw text with no bound table. The table is dropped and
        /// marked partial, so the next search fetches. Pending is cleared, so SelectedValue falls
        /// back to reading the box text.
        /// </summary>
        private void BindUnresolvedValue(string value)
        {
            CurrentStateValue = value == null ? "" : value.Trim();
            CurrentPendingSetValue = false;
            SetState(ComboAction.SetValue);
            _SelectedItem = null;
            _SelectedRow = null;
            DoSetDataSource(null);
            _isLoadedByValue = true;
            var updateText = new MethodInvoker(() =>
            {
                if (!string.IsNullOrEmpty(CurrentStateValue))
                {
                    SetDisplaySearchText(CurrentStateValue);
                    log.Debug("Value not found by exact lookup, preserve code: [{0}]", CurrentStateValue);
                }
                else
                {
                    SetDisplaySearchText(AllText);
                }
            });

            if (this.InvokeRequired)
            {
                this.Invoke(updateText);
            }
            else
            {
                updateText();
            }
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            EnableControl(false);
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            EnableControl(AllowEdit);
        }

        /// <summary>
        /// Inside a grid, enabling always grants editing; elsewhere AllowEdit decides. Disabling
        /// locks the text box, button and dropdown.g regardless of AllowEdit.
        /// </summary>
        public void EnableControl(bool edit)
        {
            if (edit)
            {
                if (IsInGrid)
                {
                    AllowEdit = true;
                }
                txtSearch.ReadOnly = !AllowEdit;
                btnDropDown.Enabled = AllowEdit;
                if (dropdown?.g != null)
                {
                    dropdown.g.Enabled = AllowEdit;
                }
            }
            else
            {
                txtSearch.ReadOnly = true;
                btnDropDown.Enabled = false;
                if (dropdown?.g != null)
                {
                    dropdown.g.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Order: the row callback, then aaItemChanged, then ValueChanged, which carries the
        /// current value to cascading observers.
        /// </summary>
        private void NotifyChanges()
        {
            OnSelectedItem?.Invoke(SelectedRow);
            aaItemChanged?.Invoke(this, EventArgs.Empty);
            ValueChanged?.Invoke(this, new ValueChangeEventArgs { ComboName = this.Name, Value = SelectedValue });
        }

        /// <summary>
        /// Makes the observer refresh when this combo's value changes. Self, null and already
        /// subscribed observers are ignored. The map entry is removed when this combo is disposed.
        /// </summary>
        public void Cascade(Control observer)
        {
            if (observer == null || observer == this || cascadeSubscriptions.ContainsKey(observer))
            {
                return;
            }

            EventHandler<ValueChangeEventArgs> handler = (ss, ee) =>
            {
                var searchCombo = observer as SearchComboBox;
                if (searchCombo != null)
                {
                    searchCombo.Dispatch(ee);
                }
                else
                {
                    var combo = observer as SydaraComboBox;
                    if (combo != null)
                    {
                        combo.Dispatch(ee);
                    }
                }
            };
            cascadeSubscriptions[observer] = handler;
            ValueChanged += handler;

            EventHandler providerDisposedHandler = null;
            providerDisposedHandler = (s, e) =>
            {
                this.Disposed -= providerDisposedHandler;
                if (observer != null && !observer.IsDisposed)
                {
                    cascadeSubscriptions.Remove(observer);
                }
            };
            this.Disposed += providerDisposedHandler;
        }

        /// <summary>
        /// Handles a parent's value change. Only parents mapped in ObsParamsMap count, and an
        /// unchanged parameter value is ignored. Otherwise the parameter is updated, in-flight
        /// fetches are made stale, and the selection and table are dropped. Clearing may notify
        /// this combo's own observers, so changes pass down a chain of combos.
        /// </summary>
        internal void Dispatch(ValueChangeEventArgs value)
        {
            if (this.IsDisposed || this.Disposing || value == null)
            {
                return;
            }

            string paramName;
            if (!ObsParamsMap.TryGetValue(value.ComboName, out paramName))
            {
                return;
            }

            var current = sqlParams.ParamValue(paramName);
            if (object.Equals(current, value.Value))
            {
                return;
            }

            sqlParams.UpdateParam(paramName, value.Value);
            Interlocked.Increment(ref _fetchGeneration);
            SetState(ComboAction.NA);
            Clear();
            ResetAutoFetchMode();
            DoSetDataSource(null);
            var searchText = !string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase) ? txtSearch.Text ?? string.Empty : string.Empty;
            if (!string.IsNullOrEmpty(searchText))
            {
                Dispatch(new ComboActionEventArgs
                {
                    Action = ComboAction.DataFetching,
                    Value = searchText
                });
            }
        }

        /// <summary>
        /// Registers the parent's Name under the parameter, then subscribes to it. Nulls or an
        /// empty parameter name are ignored.
        /// </summary>
        public void SetCascadeParent(Control parentControl, string paramName)
        {
            if (parentControl == null || string.IsNullOrEmpty(paramName))
            {
                return;
            }

            ObsParamsMap[parentControl.Name] = paramName;
            var searchCombo = parentControl as SearchComboBox;
            if (searchCombo != null)
            {
                searchCombo.Cascade(this);
            }
            else
            {
                var combo = parentControl as SydaraComboBox;
                if (combo != null)
                {
                    combo.Cascade((dynamic)this);
                }
            }
        }

        /// <summary>
        /// Cancels a debounced search, clears the value, and shows the full list locally or removes
        /// the remote filter.
        /// </summary>
        private void TxtDropdown_ClearClicked()
        {
            _searchDebounceTimer.Stop();
            Clear();
            if (FilterLookupLocally)
            {
                FilterLocalData(true);
            }
            else
            {
                SetFilter(string.Empty);
            }
        }

        /// <summary>
        /// Reacts only to user typing. Programmatic writes, grid preparation, unfocused or
        /// read-only boxes and suppressed modes are ignored. Typing next to the placeholder leaves
        /// it in the text, so it is stripped: typing "a" before the placeholder leaves "a" plus
        /// placeholder, which becomes "a".
        /// </summary>
        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            if (_suppressSearch || _preparingGridEdit || !txtSearch.ContainsFocus || txtSearch.ReadOnly || _suppressListFetch)
            {
                return;
            }

            var searchText = txtSearch.Text ?? string.Empty;
            if (searchText.Length > AllText.Length)
            {
                if (searchText.EndsWith(AllText, StringComparison.OrdinalIgnoreCase))
                {
                    _suppressSearch = true;
                    try
                    {
                        var typed = searchText.Substring(0, searchText.Length - AllText.Length);
                        txtSearch.Text = typed;
                        txtSearch.SelectionStart = typed.Length;
                        searchText = typed;
                    }
                    finally
                    {
                        _suppressSearch = false;
                    }
                }
                else if (searchText.StartsWith(AllText, StringComparison.OrdinalIgnoreCase))
                {
                    _suppressSearch = true;
                    try
                    {
                        var typed = searchText.Substring(AllText.Length);
                        txtSearch.Text = typed;
                        txtSearch.SelectionStart = typed.Length;
                        searchText = typed;
                    }
                    finally
                    {
                        _suppressSearch = false;
                    }
                }
            }

            if (string.Equals(searchText, AllText, StringComparison.OrdinalIgnoreCase))
            {
                searchText = string.Empty;
            }

            // Typing invalidates any selection or pending value at once; only a later commit sets
            // them again.
            _SelectedItem = null;
            _SelectedRow = null;
            _hasPreviewSelection = false;
            CurrentStateValue = string.Empty;
            CurrentPendingSetValue = false;
            // Remote search is debounced 100 ms. Local search is posted and skipped if the text
            // changed before it runs, so only the latest text filters.
            if (!FilterLookupLocally)
            {
                _pendingSearchText = searchText;
                _searchDebounceTimer.Stop();
                _searchDebounceTimer.Start();
            }
            else
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (this.IsDisposed || !string.Equals(txtSearch.Text, searchText, StringComparison.Ordinal))
                    {
                        return;
                    }

                    if (string.IsNullOrEmpty(searchText))
                    {
                        Clear();
                    }
                    ForceFilter();
                }));
            }
        }

        /// <summary>
        /// Runs the debounced search once for the last typed text. Empty text clears the value
        /// first.
        /// </summary>
        private void SearchDebounceTimer_Tick(object sender, EventArgs e)
        {
            _searchDebounceTimer.Stop();
            if (this.IsDisposed || this.Disposing || txtSearch.ReadOnly || _suppressListFetch)
            {
                return;
            }

            if (string.IsNullOrEmpty(_pendingSearchText))
            {
                Clear();
            }
            ForceFilter();
        }

        /// <summary>
        /// Filters, opens the popup if closed, and returns focus to the box without selecting the
        /// text.
        /// </summary>
        private void ForceFilter()
        {
            FilterData(false);
            if (!popup.Visible)
            {
                ShowPopup();
            }
            FocusSearchWithoutSelecting();
        }

        private void SearchComboBox_Resize(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                SetControlLocation();
            }
        }

        /// <summary>
        /// Toggles the popup. Opening shows the unfiltered list and keeps focus in the text box.
        /// </summary>
        private void btnDropDown_Click(object sender, EventArgs e)
        {
            if (!AllowEdit && !IsInGrid)
            {
                return;
            }

            if (popup.Visible)
            {
                popup.Close();
            }
            else
            {
                FilterDataImmediately(true);
                ShowPopup();
                FocusSearchWithoutSelecting();
            }
        }

        /// <summary>
        /// While the placeholder is shown, a typing key first blanks the box, so the key replaces
        /// the placeholder. Tab, Right at the end and Left at the start close the popup and move
        /// on.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtSearch.ReadOnly)
            {
                return;
            }

            if (string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase))
            {
                if (e.KeyCode != Keys.Tab && e.KeyCode != Keys.ShiftKey && e.KeyCode != Keys.ControlKey
                    && e.KeyCode != Keys.Alt && e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape
                    && e.KeyCode != Keys.Down && e.KeyCode != Keys.Up && e.KeyCode != Keys.Left
                    && e.KeyCode != Keys.Right)
                {
                    _suppressSearch = true;
                    try
                    {
                        txtSearch.Text = string.Empty;
                    }
                    finally
                    {
                        _suppressSearch = false;
                    }
                }
            }

            if (e.KeyCode == Keys.Tab || (e.KeyCode == Keys.Right && txtSearch.SelectionStart >= txtSearch.Text.Length) || (e.KeyCode == Keys.Left && txtSearch.SelectionStart == 0))
            {
                ClosePopup(e.KeyCode == Keys.Left);
            }
        }

        /// <summary>
        /// Checks only the direct parent, unlike CurrentGrid.
        /// </summary>
        private bool IsInGrid => this.Parent != null && this.Parent is AdaGrid;

        /// <summary>
        /// Key-up drives keyboard use: Enter commits or moves on, Escape restores the committed
        /// text, Down opens the list or moves to the second row, Up moves selection up and stops at
        /// the first row. Other keys refilter locally or make sure the popup is open while the
        /// remote search runs on the debounce timer.
        /// </summary>
        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            var grid = dropdown.g;
            if (txtSearch.ReadOnly)
            {
                return;
            }

            // In a grid with the popup closed, Enter simply moves to the next cell.
            if (e.KeyCode == Keys.Enter && IsInGrid && !popup.Visible)
            {
                _ClearOnShow = false;
                ClosePopupTab();
                return;
            }

            if (_ClearOnShow)
            {
                SetDisplaySearchText("");
                _ClearOnShow = false;
            }

            if (e.KeyCode == Keys.Enter)
            {
                if (popup.Visible)
                {
                    CommitSelectedRowOrClear();
                    ClosePopupTab();
                }
                else
                {
                    // Enter with empty or placeholder text opens the full list; any other text
                    // leaves the field.
                    var text = txtSearch.Text?.Trim();
                    if (string.IsNullOrEmpty(text) || string.Equals(text, AllText, StringComparison.OrdinalIgnoreCase))
                    {
                        popup.Focus();
                        dropdown.Focus();
                        grid.Focus();
                        FilterDataImmediately(true);
                        ShowPopup();
                    }
                    else
                    {
                        ClosePopupTab();
                    }
                }
            }
            else if (e.KeyCode == Keys.Tab || (e.KeyCode == Keys.Right && txtSearch.SelectionStart >= txtSearch.Text.Length) || (e.KeyCode == Keys.Left && txtSearch.SelectionStart == 0))
            {
                ClosePopup();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                ClosePopup();
                if (_SelectedItem != null)
                {
                    SetDisplaySearchText(FormatItemText(_SelectedItem.Text, _SelectedItem.Value));
                }
                else
                {
                    SetDisplaySearchText(AllText);
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                // In a grid with no popup, Down leaves the cell instead of opening the list.
                if (IsInGrid && !popup.Visible)
                {
                    ClosePopup();
                }
                else
                {
                    popup.Focus();
                    dropdown.Focus();
                    grid.Focus();
                    FilterDataImmediately(false);
                    if (!popup.Visible)
                    {
                        ShowPopup();
                    }
                    else if (grid.Rows.Count > 1)
                    {
                        grid.Rows[0].Selected = false;
                        grid.Rows[1].Selected = true;
                        for (int i = 0; i < grid.Rows[1].Cells.Count; i++)
                        {
                            if (grid.Rows[1].Cells[i].Visible)
                            {
                                grid.CurrentCell = grid.Rows[1].Cells[i];
                                break;
                            }
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                if (popup.Visible)
                {
                    popup.Focus();
                    dropdown.Focus();
                    grid.Focus();
                    if (grid.Rows.Count > 0)
                    {
                        // With no selected row, index 0 is used, so the first row is selected.
                        int currentIndex = grid.SelectedRows.Count > 0 ? grid.SelectedRows[0].Index : 0;
                        int targetIndex = Math.Max(0, currentIndex - 1);
                        grid.ClearSelection();
                        grid.Rows[targetIndex].Selected = true;
                        var firstVisibleCell = grid.Rows[targetIndex].Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
                        if (firstVisibleCell != null)
                        {
                            grid.CurrentCell = firstVisibleCell;
                        }
                    }
                }
            }
            else
            {
                // Local mode filters on each key; remote mode relies on the debounce started by
                // TextChanged.
                if (FilterLookupLocally)
                {
                    ForceFilter();
                }
                else if (!popup.Visible)
                {
                    ShowPopup();
                }
            }
        }

        /// <summary>
        /// Blank text after leaving reverts to the placeholder display without clearing the value.
        /// </summary>
        private void txtSearch_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtSearch.Text))
            {
                SetDisplaySearchText(AllText);
            }
        }

        /// <summary>
        /// Warns when a required combo has no value and dropdown.g is not visible. Nulls allowed
        /// skips the check.
        /// </summary>
        private void txtSearch_Validated(object sender, EventArgs e)
        {
            if (aaAllowNull)
            {
                return;
            }

            if (string.IsNullOrEmpty(SelectedValue) && !dropdown.g.Visible)
            {
                Views.Msg.Warning("Không được để trống.", null);
            }
        }

        private void txtSearch_Enter(object sender, EventArgs e)
        {
            ClearSearchSelection();
        }

        /// <summary>
        /// Outside a grid, entering the control puts the caret in the text box without selecting
        /// the text.
        /// </summary>
        private void SearchComboBox_Enter(object sender, EventArgs e)
        {
            if (!IsInGrid)
            {
                FocusSearchWithoutSelecting();
            }
        }

        /// <summary>
        /// Tab, Right and Left close the popup and move on through DoSelectNext.
        /// </summary>
        private void SearchComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right || e.KeyCode == Keys.Left)
            {
                ClosePopup();
            }
        }

        private void SearchComboBox_FontChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void SearchComboBox_BackColorChanged(object sender, EventArgs e)
        {
        }

        private void txtSearch_DoubleClick(object sender, EventArgs e)
        {
            btnDropDown.PerformClick();
        }

        /// <summary>
        /// Hides the base Enabled: the value reflects only the drop-down button, and setting it
        /// also enables or disables the text box.
        /// </summary>
        public new bool Enabled
        {
            get => btnDropDown.Enabled;
            set
            {
                btnDropDown.Enabled = value;
                txtSearch.Enabled = value;
            }
        }

        /// <summary>
        /// Runs every second while the popup is open, from the designer interval. The popup closes
        /// once the pointer is outside the dropdown, dropdown.g, text box and button, and none of
        /// them has focus; the timer then stops until ShowPopup restarts it.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            bool keepOpen = dropdown.Bounds.Contains(dropdown.PointToClient(Control.MousePosition))
                || dropdown.g.Bounds.Contains(dropdown.g.PointToClient(Control.MousePosition))
                || txtSearch.Bounds.Contains(this.PointToClient(Control.MousePosition))
                || btnDropDown.Bounds.Contains(this.PointToClient(Control.MousePosition))
                || txtSearch.ContainsFocus
                || dropdown.g.ContainsFocus
                || dropdown.ContainsFocus
                || btnDropDown.ContainsFocus;

            if (keepOpen)
            {
                return;
            }

            if (popup != null)
            {
                popup.Close();
            }
            timer1.Enabled = false;
        }

        /// <summary>
        /// Opens the rename dialog for this control on its form.
        /// </summary>
        private void tlsTileMenuRename_Click(object sender, EventArgs e)
        {
            var renameForm = new RenameControlLabel
            {
                CurrentControl = this,
                FormName = this.FindForm()?.Name
            };
            MainUI.ShowDialog(renameForm);
        }

        /// <summary>
        /// Hides this control for its form through the module registry.
        /// </summary>
        private void tlsHideControl_Click(object sender, EventArgs e)
        {
            string formName = this.FindForm()?.Name;
            string controlName = this.Name;
            ModuleRegistry.HideControl(formName, controlName);
        }

        /// <summary>
        /// Each list change refreshes the count, including filter and data source changes.
        /// </summary>
        private void BindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            UpdateResultCount();
        }

        /// <summary>
        /// Creates the dropdown bound to _BindingSource and wires row, click and key handlers on
        /// dropdown.g. Scrolling to the last rows while more data exists and no fetch runs raises
        /// the limit by 200 and fetches again with the current box text.
        /// </summary>
        private void InitializeMultiColumnGridView()
        {
            dropdown = new SydaraComboDropdown(this);
            dropdown.btnAddNew.Click += BtnAddNew_Click;
            dropdown.btnTruyVanDanhMuc.Click += BtnTruyVanDanhMuc_Click;
            dropdown.g.DataSource = _BindingSource;
            var grid = dropdown.g;
            grid.Scroll += (s, e) =>
            {
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll
                    && grid.DisplayedRowCount(false) + grid.FirstDisplayedScrollingRowIndex >= grid.RowCount
                    && _hasMoreData && CurrentState != ComboAction.DataFetching)
                {
                    _fetchLimit += AutoLocalRowThreshold;
                    Dispatch(new ComboActionEventArgs
                    {
                        Action = ComboAction.DataFetching
                    });
                }
            };
            grid.RowEnter += g_RowEnter;
            grid.Click += g_Click;
            grid.CellDoubleClick += g_CellDoubleClick;
            grid.KeyDown += g_KeyDown;
            grid.DoubleClick += g_DoubleClick;
            grid.Size = new Size(350, _DropDownHeight);
            grid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
        }

        /// <summary>
        /// Closes the popup before raising the event, so the opened form is not covered by it.
        /// </summary>
        private void BtnTruyVanDanhMuc_Click(object sender, EventArgs e)
        {
            popup.Close();
            TruyVanDMClick?.Invoke(sender, e);
        }

        private void BtnAddNew_Click(object sender, EventArgs e)
        {
            popup.Close();
            aaClickAddNew?.Invoke(sender, e);
        }

        /// <summary>
        /// Closing also moves focus on; the selection itself comes from the click handlers.
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e)
        {
            ClosePopup();
        }

        /// <summary>
        /// Errors while committing are logged, and the popup is closed as fallback.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            try
            {
                DoSelectedRow();
            }
            catch (Exception ee)
            {
                log.Error("Error do selected row: {0}", ee.Message);
                try
                {
                    ClosePopup();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Clears the cached selection first, so ApplySelectedRow sees no previous item and always
        /// raises change events for the clicked row.
        /// </summary>
        private void DoSelectedRow()
        {
            if (dropdown.g.SelectedRows.Count > 0)
            {
                _SelectedItem = null;
                _SelectedRow = null;
                g_ItemSeleted();
            }
        }

        /// <summary>
        /// Commits the highlighted row, or clears when dropdown.g has none selected.
        /// </summary>
        private void CommitSelectedRowOrClear()
        {
            if (dropdown.g.SelectedRows.Count > 0)
            {
                DoSelectedRow();
            }
            else
            {
                Clear();
            }
        }

        /// <summary>
        /// Commits the row selected in dropdown.g, falling back to the binding source's current
        /// row. No current item clears the value, notifying only if a value existed.
        /// </summary>
        private void g_ItemSeleted()
        {
            if (_BindingSource.Current == null)
            {
                var changed = !string.IsNullOrEmpty(SelectedValue);
                _SelectedItem = null;
                _SelectedRow = null;
                SetDisplaySearchText(AllText);
                if (changed)
                {
                    NotifyChanges();
                }
                return;
            }

            DataRow selectedRow = null;
            var grid = dropdown.g;
            if (grid.SelectedRows.Count > 0)
            {
                selectedRow = (grid.SelectedRows[0].DataBoundItem as DataRowView)?.Row;
            }
            else
            {
                var currentView = _BindingSource.Current as DataRowView;
                if (currentView != null)
                {
                    selectedRow = currentView.Row;
                }
            }

            if (selectedRow == null)
            {
                return;
            }
            ApplySelectedRow(selectedRow);
        }

        /// <summary>
        /// Commits a row. The display text falls back to the value when blank. The placeholder row,
        /// with an empty value, clears when aaInsertRowNull is set. Change events fire when there
        /// was no item, the previous one was only a preview, or the value differs. The popup closes
        /// afterwards.
        /// </summary>
        private void ApplySelectedRow(DataRow item)
        {
            if (item == null || _DataSource == null)
            {
                return;
            }

            var aValueColumn = _DataSource.Columns.Contains(ValueColumnName) ? ValueColumnName
                : _DataSource.Columns.Contains("Code") ? "Code"
                    : _columns.Count > 0 ? _columns[0].ColName : _DataSource.Columns[0].ColumnName;
            var aDisplayColumn = _DataSource.Columns.Contains(DisplayColumnName) ? DisplayColumnName
                : _DataSource.Columns.Contains("Name") ? "Name"
                    : _DataSource.Columns.Count > 1 ? _DataSource.Columns[1].ColumnName
                        : _columns.Count > 1 ? _columns[1].ColName : aValueColumn;
            var value = item[aValueColumn].ToText();
            var text = item[aDisplayColumn].ToText();
            if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(value))
            {
                text = value;
            }

            if (string.IsNullOrEmpty(value) && aaInsertRowNull)
            {
                Clear();
                ClosePopup();
                return;
            }

            var newItem = new SelectedCodeNameItem { Value = value, Text = text };
            // ItemData keeps every cell of the row as text, in column order.
            foreach (var cell in item.ItemArray)
            {
                newItem.ItemData.Add(cell.ToText());
            }

            var previousItem = _SelectedItem;
            var wasPreview = _hasPreviewSelection;
            _hasPreviewSelection = false;
            _SelectedItem = newItem;
            _SelectedRow = item;
            CurrentStateValue = value;
            SetDisplaySearchText(FormatItemText(_SelectedItem.Text, _SelectedItem.Value));
            if (previousItem == null || wasPreview || !StringUtils.IsEqual(previousItem.Value, _SelectedItem.Value))
            {
                NotifyChanges();
            }
            if (popup != null && popup.Visible)
            {
                ClosePopup();
            }
        }

        /// <summary>
        /// Moving onto a row previews it: the selection fields are set and marked as preview
        /// without raising events or changing the displayed text.
        /// </summary>
        private void g_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || _DataSource == null || _DataSource.Rows.Count <= 0)
            {
                return;
            }

            var grid = dropdown.g;
            if (e.RowIndex >= grid.Rows.Count)
            {
                return;
            }

            var row = (grid.Rows[e.RowIndex].DataBoundItem as DataRowView)?.Row;
            if (row == null)
            {
                return;
            }

            var aValueColumn = _DataSource.Columns.Contains(ValueColumnName) ? ValueColumnName
                : _DataSource.Columns.Contains("Code") ? "Code"
                    : _columns.Count > 0 ? _columns[0].ColName : _DataSource.Columns[0].ColumnName;
            var aDisplayColumn = _DataSource.Columns.Contains(DisplayColumnName) ? DisplayColumnName
                : _DataSource.Columns.Contains("Name") ? "Name"
                    : _DataSource.Columns.Count > 1 ? _DataSource.Columns[1].ColumnName
                        : _columns.Count > 1 ? _columns[1].ColName : aValueColumn;
            var value = row[aValueColumn].ToText();
            var text = row[aDisplayColumn].ToText();
            if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(value))
            {
                text = value;
            }

            var previewItem = new SelectedCodeNameItem { Value = value, Text = text };
            foreach (var cell in row.ItemArray)
            {
                previewItem.ItemData.Add(cell.ToText());
            }

            _SelectedRow = row;
            _SelectedItem = previewItem;
            CurrentStateValue = value;
            _hasPreviewSelection = true;
        }

        private void g_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DoSelectedRow();
        }

        /// <summary>
        /// Enter commits and moves on; Escape restores the committed text. Keys other than
        /// navigation, space and modifier combinations send focus back to the text box, blanking
        /// the placeholder so the typed key starts a new search.
        /// </summary>
        private void g_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                CommitSelectedRowOrClear();
                ClosePopupTab();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                ClosePopup();
                SetDisplaySearchText(_SelectedItem != null ? FormatItemText(_SelectedItem.Text, _SelectedItem.Value) : AllText);
                e.Handled = true;
            }
            else if (e.KeyCode != Keys.Down && e.KeyCode != Keys.Up && !e.Control && !e.Alt
                && e.KeyCode != Keys.PageDown && e.KeyCode != Keys.PageUp && e.KeyCode != Keys.Space)
            {
                FocusSearchWithoutSelecting();
                if (string.Equals(txtSearch.Text, AllText, StringComparison.OrdinalIgnoreCase))
                {
                    txtSearch.Text = string.Empty;
                }
                ClearSearchSelection();
            }
        }
    }
}
