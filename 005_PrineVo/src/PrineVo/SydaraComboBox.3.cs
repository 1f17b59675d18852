/*
 * Main part of the lookup editor: it holds the shared state fields, builds the child controls and
 * runs the action state machine. Dispatch raises ComboEvent, and SydaraComboBox_ComboAction routes
 * each action to its handler. A fetch takes a new _fetchGeneration id, runs DoLoadData on a worker
 * through Task.Run and posts the result back. OnDataFetched then drops results whose id is no
 * longer current, binds the table, filters it, and completes a pending set-value through OnDone.
 * The file also lays out the control, shows the popup, exposes value and layout properties, and
 * clears the list when the sync processor reports that its entity type changed.
 */
using TalriRo;
using PrineVo.Controls;
using PrineVo.Controls.Dropdown;
using PrineVo.Custom.SydaraDropdown;
using PrineVo.Forms.ViewData;
using PrineVo.Menus;
using PrineVo.Sync;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using NLog;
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
using Sydara.Lookups;

namespace PrineVo
{
    [DefaultEvent("aaItemChanged")]
    public partial class SydaraComboBox : BaseEditor, IObserver<EntityTableType>
    {
        /// <summary>
        /// Popup window that hosts the dropdown; created once in InitializePopup.
        /// </summary>
        private PopupEditor popup;
        private DataRow _SelectedRow;
        private SydaraComboDropdown dropdown;
        /// <summary>
        /// Value being set or resolved; written by SetValue, StartEdit and SelectionChange, and
        /// read by OnDone.
        /// </summary>
        private string CurrentStateValue;
        /// <summary>
        /// True while a set-value waits for data. OnDataFetched then completes it through OnDone
        /// instead of only filtering.
        /// </summary>
        private bool CurrentPendingSetValue;
        /// <summary>
        /// Last action handled. Dispatch and OnDataFetching use DataFetching to refuse overlapping
        /// fetches.
        /// </summary>
        private ComboAction CurrentState = ComboAction.NA;
        /// <summary>
        /// Page size for one fetch and the step by which scrolling raises the limit; also passed to
        /// the loader in each request.
        /// </summary>
        private const int AutoLocalRowThreshold = 200;
        private const int SearchDebounceMilliseconds = 100;
        /// <summary>
        /// Incremented for each fetch and by cancels and value loads. A fetched result is accepted
        /// only if its RequestId still equals it. Interlocked is used because results are produced
        /// off the UI thread.
        /// </summary>
        private long _fetchGeneration;
        /// <summary>
        /// Id and search text of the running fetch; 0 means none. OnDataFetching uses them to skip
        /// a second request for the same text.
        /// </summary>
        private long _activeFetchRequestId;
        private string _activeFetchText;
        /// <summary>
        /// Search text of the latest request. It decides whether FilterData must fetch and whether
        /// OnDataFetched must retry for newer text.
        /// </summary>
        private string _lastFetchedText;
        private SydaraComboDataLoader _dataLoader;
        private readonly System.Windows.Forms.Timer _searchDebounceTimer;
        /// <summary>
        /// Text captured when the debounce restarted; the tick runs only if the box still holds it.
        /// </summary>
        private string _pendingSearchText;
        private bool _preparingGridEdit;
        private string _gridShowAllSelectionValue;
        /// <summary>
        /// True while _SelectedItem came from a preview and has not been notified yet.
        /// </summary>
        private bool _hasPreviewSelection;
        private AdaGrid currentGrid;
        private string loggerName = "SydaraComboBox";
        /// <summary>
        /// AttachCombo adds handlers, so it must run only once per combo.
        /// </summary>
        private bool isAttached;
        /// <summary>
        /// Resize state: the pointer position and control size when the drag started.
        /// </summary>
        private bool bIsResizing;
        private Point oldPoint;
        private Size oldSize;

        /// <summary>
        /// Callback receiving the selected row; the first target called by NotifyChanges.
        /// </summary>
        public Action<DataRow> OnSelectedItem;
        // enable or disable automatic null value insertion into the combobox
        [DefaultValue(false)]
        public bool aaInsertRowNull { get; set; } = false;
        private string _ValueColumnName = "Code";
        private string _DisplayColumnName = "Name";
        private int _DropDownHeight = 310;
        private int _DropDownWidth = 300;
        private SelectedCodeNameItem _SelectedItem = null;

        private bool hideCode = true;
        private bool _ShowName = true;
        [DefaultValue(false)]
        public bool aaVisibleAddNew { get; set; } = false;
        private int _aaCodeWidth = 110;
        [DefaultValue(10)]
        public int aaMaxDropDownItems { get; set; } = 10;

        /// <summary>
        /// Events start with an empty handler, so they can be raised without a null check until
        /// Dispose sets them to null.
        /// </summary>
        public event EventHandler aaItemChanged = (a, b) => { };
        public string OnAddNewField = null;
        public event EventHandler<ValueChangeEventArgs> ValueChanged = (a, b) => { };

        private bool IsReadOnlyLookupMode => _currentFormMode == FormEntityMode.ViewItem || _currentFormMode == FormEntityMode.AfterSave;

        /// <summary>
        /// Filter in memory when the lookup requires it or the loader reported local mode.
        /// ResetAutoFetchMode sets Unknown, so the next load decides again.
        /// </summary>
        private bool FilterLookupLocally => (Lookup?.LocalFilterOnly ?? false) || _autoFetchMode == ComboFetchMode.Local;

        private void ResetAutoFetchMode()
        {
            _autoFetchMode = ComboFetchMode.Unknown;
        }

        /// <summary>
        /// The order matters. The binding source must exist before InitializeMultiColumnGridView
        /// binds the grid to it, and the dropdown before InitializePopup wraps it. ComboEvent must
        /// be subscribed before any Dispatch raises it.
        /// </summary>
        public SydaraComboBox()
        {
            InitializeComponent();
            txtName.ShowButton = true;
            txtName.ShowClearButton = true;
            txtName.ClearClicked += TxtDropdown_ClearClicked;
            txtCode.TextChanged += TxtCode_TextChanged;
            _BindingSource = new BindingSource();
            _BindingSource.ListChanged += BindingSource_ListChanged;
            _searchDebounceTimer = new System.Windows.Forms.Timer() { Interval = SearchDebounceMilliseconds };
            _searchDebounceTimer.Tick += SearchDebounceTimer_Tick;
            InitializeMultiColumnGridView();
            InitializePopup();
            SetControlLocation();
            ComboEvent += SydaraComboBox_ComboAction;
            Load += SydaraComboBox_Load;
            btnDropDown.EnabledChanged += BtnDropDown_EnabledChanged;
            this.ControlAdded += SydaraComboBox_ControlAdded;
            UpdateLoggerName();

            // The loader takes the current logger; UpdateLoggerName replaces both when Name
            // changes.
            _dataLoader = new SydaraComboDataLoader(log);
        }

        /// <summary>
        /// Compares the stored name with Name on each call and rebuilds the logger and loader when
        /// it differs. It is called from load, setup and every action.
        /// </summary>
        private void UpdateLoggerName()
        {
            if (this.Name != loggerName)
            {
                loggerName = this.Name;
                log = LogManager.GetLogger("SydaraComboBox [" + loggerName + "]");
                _dataLoader = new SydaraComboDataLoader(log); // refresh logger for data loader
            }
        }

        /// <summary>
        /// Any child added re-applies label font, styles and default text fonts to both boxes.
        /// </summary>
        private void SydaraComboBox_ControlAdded(object sender, ControlEventArgs e)
        {
            lblLabel.Font = GetLabelFont();
            txtCode.Style = MetroFramework.MetroColorStyle.Default;
            txtName.Style = MetroFramework.MetroColorStyle.Default;
            txtCode.Font = FlatGlobalLayout.DefaultTextFont;
            txtName.Font = FlatGlobalLayout.DefaultTextFont;
        }

        /// <summary>
        /// Runs the handler on the UI thread; errors are ignored.
        /// </summary>
        private void BtnDropDown_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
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
            catch { }
        }

        /// <summary>
        /// Both boxes stay enabled; the button's state only switches them between editable black
        /// text and read-only grey text. The button stays visible either way.
        /// </summary>
        private void OnBtnDropdownEnableChange()
        {
            txtCode.Enabled = true;
            txtName.Enabled = true;
            if (btnDropDown.Enabled)
            {
                txtCode.ReadOnly = false;
                txtName.ReadOnly = false;
                txtCode.ForeColor = Color.Black;
                txtName.ForeColor = Color.Black;
            }
            else
            {
                txtCode.ReadOnly = true;
                txtName.ReadOnly = true;
                txtCode.ForeColor = Color.Gray;
                txtName.ForeColor = Color.Gray;
            }
            btnDropDown.Visible = true;
        }

        private void SydaraComboBox_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;
            SetupIfAny();
        }

        /// <summary>
        /// When nothing is configured, the lookup key comes from the field's editor type if it is a
        /// LookupDefinition, else from the view provider by combo name, trying two methods. A
        /// pending key is applied once through DoSetLookup and the flag is cleared.
        /// </summary>
        void SetupIfAny()
        {
            if (!pendingInitLookup && LookupKey == null && Lookup == null)
            {
                if (field != null && TypeLoader.IsTypeOf(field.EditorType, typeof(LookupDefinition)))
                {
                    LookupKey = field.EditorType;
                }
                else
                {
                    LookupKey = Forms.ViewProvider.Instance?.Lookup.GetLookupKeyByComboName(this.Name);
                    if (LookupKey == null)
                    {
                        LookupKey = Forms.ViewProvider.Instance?.Lookup.GetLookupByComboName(this.Name);
                    }
                }
                if (LookupKey != null) { pendingInitLookup = true; }
            }

            if (pendingInitLookup)
            {
                DoSetLookup(this, new SetLookupEventArgs() { LookupKey = LookupKey });
                pendingInitLookup = false;
            }
            UpdateLoggerName();
        }

        private void SetState(ComboAction action)
        {
            CurrentState = action;
        }

        /// <summary>
        /// Routes each action to its handler, after a logger name check.
        /// </summary>
        private void SydaraComboBox_ComboAction(object sender, ComboActionEventArgs e)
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

        private ComboAction OnSetValueAction(ComboActionEventArgs e)
        {
            // A set-value for the same value that is already pending is ignored.
            if (CurrentPendingSetValue && object.Equals(CurrentStateValue, e.Value))
            {
                return CurrentState;
            }

            // Without aaInsertRowNull, an empty value keeps the code box text as the value instead
            // of blanking it.
            if (!aaInsertRowNull && string.IsNullOrEmpty(e.Value))
            {
                CurrentStateValue = txtCode.Text;
            }
            else
            {
                CurrentStateValue = e.Value;
            }
            SetState(e.Action);

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
                }));
            }
            else
            {
                txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
            }


            // With no table yet, a non-empty value is marked pending and a fetch is requested;
            // OnDataFetched finishes it.
            if (_DataSource == null)
            {
                if (string.IsNullOrEmpty(CurrentStateValue))
                {
                    return CurrentState;
                }

                CurrentPendingSetValue = true;
                Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
                return CurrentState;
            }
            // In edit modes, a value with no matching loaded row triggers a fetch that searches
            // for that value, retrying if the user types meanwhile.
            if (!IsReadOnlyLookupMode && !string.IsNullOrEmpty(CurrentStateValue))
            {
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
        /// Prepares the combo for a grid cell edit with the given value in EditItem mode. Pending
        /// parameter changes first drop the list and reset the fetch mode.
        /// </summary>
        private void SetEditValue(string value)
        {
            var editValue = value;
            _currentFormMode = FormEntityMode.EditItem;

            log.Debug("Set edit value text [{0}]", editValue);
            bool pendingChanges = PendingChanges > 0;
            if (pendingChanges)
            {
                DoSetDataSource(null);
                ResetAutoFetchMode();
                PendingChanges = 0;
            }
            // An empty value while an empty-text fetch is already running and current only resets
            // the fields, reusing that fetch instead of starting another.
            if (!pendingChanges &&
                string.IsNullOrEmpty(editValue) &&
                _activeFetchRequestId != 0 &&
                _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration) &&
                string.IsNullOrEmpty(_activeFetchText))
            {
                CurrentStateValue = string.Empty;
                CurrentPendingSetValue = false;
                _SelectedItem = null;
                _hasPreviewSelection = false;
                _SelectedRow = null;
                txtCode.Text = string.Empty;
                txtName.Text = string.Empty;
                _BindingSource.RemoveFilter();
                _SelectedRow = null;
                dropdown.g.ClearSelection();
                if (pendingChanges)
                {
                    Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
                }
                log.Debug("Reuse active empty lookup request {0}", _activeFetchRequestId);
                return;
            }
            // Otherwise any running fetch is made stale and the state reset, so the next Dispatch
            // is not refused.
            Interlocked.Increment(ref _fetchGeneration);
            SetState(ComboAction.NA);

            CurrentStateValue = editValue;
            CurrentPendingSetValue = false;
            _SelectedItem = null;
            _hasPreviewSelection = false;
            _SelectedRow = null;
            txtCode.Text = editValue;
            txtName.Text = string.Empty;

            // An empty value only unfilters. A non-empty value is fetched as search text with a
            // pending set-value, and the result is treated as loaded by value.
            if (string.IsNullOrEmpty(editValue))
            {
                _BindingSource.RemoveFilter();
                _SelectedRow = null;
                dropdown.g.ClearSelection();
                if (pendingChanges)
                {
                    Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
                }
                return;
            }
            _isLoadedByValue = !string.IsNullOrEmpty(editValue);
            CurrentPendingSetValue = true;
            log.Debug<string, long>("Set edit value [{0}] using FetchData, requests: {1}", editValue, _fetchGeneration);
            Dispatch(new ComboActionEventArgs
            {
                Action = ComboAction.DataFetching,
                Value = editValue,
                RetryForChangedText = true
            });
            return;
        }

        /// <summary>
        /// Writes CurrentStateValue into the code box and opens the list through the button, on the
        /// UI thread.
        /// </summary>
        private ComboAction OnStartEdit(ComboActionEventArgs e)
        {
            SetState(e.Action);
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
                    btnDropDown.PerformClick();
                }));
            }
            else
            {
                txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
                btnDropDown.PerformClick();
            }
            return CurrentState;
        }

        /// <summary>
        /// Refuses a second fetch while one runs. e.Value replaces the box text as search text; an
        /// empty string forces the full list. A request for the same text as the running,
        /// still-current one is skipped.
        /// </summary>
        private void OnDataFetching(ComboActionEventArgs e)
        {
            if (CurrentState == ComboAction.DataFetching)
            {
                return;
            }
            SetState(e.Action);

            SydaraComboLoadRequest loadRequest = ReadLoadRequest();
            if (e.Value != null)
                loadRequest.SearchText = e.Value;

            if (_activeFetchRequestId != 0L &&
                _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration) &&
                string.Equals(_activeFetchText, loadRequest.SearchText, StringComparison.Ordinal))
            {
                log.Debug<string, long>("Skip duplicate lookup request [{0}], active request {1}", loadRequest.SearchText, _activeFetchRequestId);
                return;
            }
            // New generation id for this request; any older result becomes stale.
            long requestId = Interlocked.Increment(ref _fetchGeneration);
            _lastFetchedText = loadRequest.SearchText;
            Stopwatch sw = new Stopwatch();
            sw.Start();
            _activeFetchRequestId = requestId;
            _activeFetchText = loadRequest.SearchText;
            FetchDataAsync(e, requestId, loadRequest, sw);
        }
        /// <summary>
        /// DoLoadData runs on a worker with force. The result travels as a DataFetched action with
        /// the request id and the original Value and retry flag. A failed load still dispatches
        /// DataFetched without a table, so the state leaves DataFetching.
        /// </summary>
        private async void FetchDataAsync(ComboActionEventArgs request, long requestId, SydaraComboLoadRequest loadRequest, Stopwatch stopwatch)
        {
            DataTable table = null;
            try
            {
                table = await Task.Run(() => DoLoadData(force: true, request: loadRequest), cancellationToken.Token);
                stopwatch.Stop();
                log.Info<string, double>("Search text: [{0}], fetched data in {1} seconds", loadRequest.SearchText, stopwatch.Elapsed.TotalSeconds);
                ComboActionEventArgs fetchedArgs = new ComboActionEventArgs()
                {
                    Action = ComboAction.DataFetched,
                    Table = table,
                    RequestId = requestId,
                    Value = request.Value,
                    RetryForChangedText = request.RetryForChangedText
                };
                DispatchFetchedOnUiThread(fetchedArgs);
                // Ownership has passed to the dispatched args, so the catch blocks must not
                // dispose the table.
                table = null;
            }
            catch (OperationCanceledException)
            {
                table?.Dispose();
            }
            catch (Exception ex)
            {
                table?.Dispose();
                log.Error<string, Exception>("Lookup fetch failed for search text [{0}]: {1}", loadRequest.SearchText, ex);
                DispatchFetchedOnUiThread(new ComboActionEventArgs()
                {
                    Action = ComboAction.DataFetched,
                    RequestId = requestId,
                    Value = request.Value,
                    RetryForChangedText = request.RetryForChangedText
                });
            }
        }

        /// <summary>
        /// The table is disposed whenever it cannot be delivered: control disposed, no window
        /// handle, or BeginInvoke failing. The disposal check is repeated inside the posted
        /// delegate because the control may be disposed before it runs.
        /// </summary>
        private void DispatchFetchedOnUiThread(ComboActionEventArgs fetchedArgs)
        {
            MethodInvoker dispatch = () =>
            {
                if (IsDisposed || Disposing)
                {
                    fetchedArgs.Table?.Dispose();
                    return;
                }
                Dispatch(fetchedArgs);
            };

            if (IsDisposed || Disposing)
            {
                fetchedArgs.Table?.Dispose();
                return;
            }
            if (InvokeRequired)
            {
                if (!IsHandleCreated)
                {
                    fetchedArgs.Table?.Dispose();
                    return;
                }
                try
                {
                    BeginInvoke(dispatch);
                }
                catch (InvalidOperationException)
                {
                    fetchedArgs.Table?.Dispose();
                }
            }
            else
            {
                dispatch();
            }
        }

        private ComboAction OnDataFetched(ComboActionEventArgs e)
        {
            bool retryForLatestText;
            // A result from an older generation is disposed. The active markers are cleared only
            // if they belong to it, so a newer running fetch keeps them.
            if (e.RequestId != Interlocked.Read(ref _fetchGeneration))
            {
                if (_activeFetchRequestId == e.RequestId)
                {
                    _activeFetchRequestId = 0L;
                    _activeFetchText = null;
                }
                log.Debug<long, long>("Ignore stale fetch result {0}, current request {1}", e.RequestId, Interlocked.Read(ref _fetchGeneration));
                e.Table?.Dispose();
                return CurrentState;
            }
            _activeFetchRequestId = 0L;
            _activeFetchText = null;

            string gridShowAllSelectionValue = _gridShowAllSelectionValue;
            // A grid show-all request (empty Value while a grid value is waiting to be
            // highlighted) keeps the full list instead of retrying.
            bool holdGridShowAllDropdown = gridShowAllSelectionValue != null && string.IsNullOrEmpty(e.Value);
            // Retry when the user typed since the request. Example: request "AB", box now "ABC"
            // gives a retry; a request made with a fixed value and no retry flag never retries.
            retryForLatestText = !holdGridShowAllDropdown &&
                (e.Value == null || e.RetryForChangedText) &&
                !string.Equals(txtCode.Text, _lastFetchedText, StringComparison.Ordinal);

            SetState(e.Action);
            if (e.Table != null)
            {
                // A by-value row is kept in the new list, so the current selection stays valid.
                if (_isLoadedByValue)
                {
                    _SelectedRow = IncludeSelectedRow(e.Table, _SelectedRow);
                }

                // The list counts as loaded by value only when a specific value was fetched and is
                // not about to be replaced by a retry.
                _isLoadedByValue = !string.IsNullOrEmpty(e.Value) && !retryForLatestText;
                UpdateHasMoreData(e.Table);
                DoSetDataSource(e.Table, true);
                // A pending set-value completes now, unless a retry or a grid show-all will
                // replace this list.
                if (CurrentPendingSetValue && !retryForLatestText && gridShowAllSelectionValue == null)
                {
                    return OnDone();
                }
                if (retryForLatestText)
                {
                    CurrentPendingSetValue = false;
                    _SelectedItem = null;
                    _SelectedRow = null;
                }
                // Shows the rows for the text that was requested.
                SetFilter(_lastFetchedText);
            }

            // A grid show-all that arrived with a value falls back to a show-all filter, which may
            // fetch the full list.
            if (gridShowAllSelectionValue != null && !holdGridShowAllDropdown)
            {
                CurrentPendingSetValue = false;
                FilterData(showAll: true);
                return CurrentState;
            }

            if (holdGridShowAllDropdown)
            {
                CurrentPendingSetValue = false;
                SetFilter(string.Empty);
                HighlightDropdownValue(gridShowAllSelectionValue);
                _gridShowAllSelectionValue = null;
            }

            // Off the UI thread the retry is posted and the method returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (retryForLatestText)
                    {
                        FilterData(showAll: false);
                    }
                }));
                return CurrentState;
            }

            if (retryForLatestText)
            {
                FilterData(showAll: false);
            }
            return CurrentState;
        }

        /// <summary>
        /// Returns the row in the new table whose code equals the selected one, ignoring case.
        /// Otherwise the shared columns are copied into a new row inserted at index 0. Example:
        /// selected "X9" missing from a 200-row page makes it 201 rows with "X9" first.
        /// </summary>
        private DataRow IncludeSelectedRow(DataTable table, DataRow selectedRow)
        {
            if (table == null || selectedRow == null || !table.Columns.Contains(ValueColumnName) || !selectedRow.Table.Columns.Contains(ValueColumnName))
            {
                return selectedRow;
            }
            var selectedValue = Fields.ToText(selectedRow[ValueColumnName],"");
            var existingRow = table.AsEnumerable()
                .FirstOrDefault(row => string.Equals(Fields.ToText(row[ValueColumnName],""), selectedValue, StringComparison.OrdinalIgnoreCase));
            if (existingRow != null)
            {
                return existingRow;
            }

            var loadedRow = table.NewRow();
            foreach (DataColumn column in table.Columns)
            {
                if (selectedRow.Table.Columns.Contains(column.ColumnName))
                {
                    loadedRow[column.ColumnName] = selectedRow[column.ColumnName];
                }
            }
            table.Rows.InsertAt(loadedRow, 0);
            return loadedRow;
        }

        /// <summary>
        /// Stores the value of a selection change without touching the list.
        /// </summary>
        private ComboAction OnSelectionChanged(ComboActionEventArgs e)
        {
            SetState(e.Action);
            CurrentStateValue = e.Value;
            return CurrentState;
        }

        /// <summary>
        /// Finishes a set-value. The table is re-bound when the binding is empty or by-value. An
        /// empty value clears both boxes and the filter. Inside a grid with the popup open, the
        /// value is only used as filter text, without committing.
        /// </summary>
        private ComboAction OnDone()
        {
            bool editing = false;
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    editing = dropdown.Visible;
                    if (_BindingSource.DataSource == null || _isLoadedByValue)
                    {
                        DoSetDataSource(_DataSource);
                    }
                }));
            }
            else
            {
                editing = dropdown.Visible;
                if (_BindingSource.DataSource == null || _isLoadedByValue)
                {
                    DoSetDataSource(_DataSource);
                }
            }
            CurrentPendingSetValue = false;

            if (string.IsNullOrEmpty(CurrentStateValue))
            {
                _SelectedItem = null;
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        txtName.Text = "";
                        txtCode.Text = "";
                    }));
                }
                else
                {
                    txtName.Text = "";
                    txtCode.Text = "";
                }
                SetFilter(CurrentStateValue);

            }
            else // find item in list
            {
                if (IsInGrid && popup.Visible)
                {
                    CurrentPendingSetValue = false;
                    _SelectedItem = null;
                    _SelectedRow = null;
                    SetFilter(CurrentStateValue);
                    return CurrentState;
                }
                // No matching row: view modes load the value directly, and edit modes give up and
                // leave the value unselected.
                _BindingSource.Filter = GetValueFilterExp(CurrentStateValue);
                if (_BindingSource.Count == 0 && _DataSource != null)
                {
                    if (IsReadOnlyLookupMode)
                    {
                        LoadByValue(CurrentStateValue, null);
                        if (_DataSource == null) return CurrentState;
                    }
                    else
                    {
                        _SelectedItem = null;
                        CurrentPendingSetValue = false;
                        return CurrentState;
                    }
                }
                // Commits the binding source's current row. If no item results, the set-value
                // stays pending for the next fetch.
                g_ItemSeleted();
                if (_SelectedItem == null)
                {
                    CurrentPendingSetValue = true;
                    return CurrentState;
                }
            }

            if (dropdown.g.Visible)
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        Refresh();
                    }));
                }
                else
                {
                    Refresh();
                }
            }

            return CurrentState;
        }

        /// <summary>
        /// With only a key, the lookup is created through LookupRegistry. A key always replaces the
        /// lookup, while a lookup object only fills an empty one. ConfigureCombo runs on the UI
        /// thread and its errors are logged.
        /// </summary>
        protected void DoSetLookup(object sender, SetLookupEventArgs e)
        {
            ResetAutoFetchMode();
            SydaraLookup l = e.Lookup;
            if (l == null && e.LookupKey != null)
            {
                l = LookupRegistry.Create(e.LookupKey);
            }

            if (lookup == null || e.LookupKey != null)
                lookup = l;

            if (lookup != null && lookup.ConfigureCombo != null)
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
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
        /// True only with a window handle when the combo and every ancestor are visible.
        /// </summary>
        private bool ShouldAutoLoadData()
        {
            if (!IsHandleCreated) return false;

            if (!Visible)
            {
                log.Debug("Skip auto load for hidden combobox {0}", Name);
                return false;
            }

            for (Control parent = Parent; parent != null; parent = parent.Parent)
            {
                if (!parent.Visible)
                {
                    log.Debug("Skip auto load for hidden parent combobox {0}", Name);
                    return false;
                }
            }
            return true;
        }



        private void CallConfigureCombo()
        {
            try
            {
                lookup.ConfigureCombo(this);
            }
            catch (Exception ex)
            {
                log.Error("Error configure combo: {0}", ex.Message);
            }
        }

        protected override void SetControlLocation()
        {
            btnDropDown.Margin = new Padding(0, 0, 0, 0);
            btnDropDown.Padding = new Padding(0);

            btnDropDown.IconColor = Color.FromArgb(0, 122, 204);

            // xử lý vị trí nút chọn
            if (LabelHorizontal)
            {
                // Label on top: it takes the first LabelHeight minus 2 pixels, and the boxes fill
                // the rest. Example: Height 50 with LabelHeight 20 puts the code box at y 20 with
                // height 30.
                lblLabel.Visible = true;
                lblLabel.Width = this.Width;
                lblLabel.Location = new Point(0, 0);
                lblLabel.Height = LabelHeight - 2;
                txtCode.Location = new Point(0, LabelHeight);
                txtCode.Height = this.Height - LabelHeight;
                txtName.Height = txtCode.Height;

                if (_ShowName)
                {
                    txtCode.Width = _aaCodeWidth;
                    txtName.Location = new Point(txtCode.Location.X + txtCode.Width - 1, txtCode.Location.Y);
                    int remainWidth = this.Width - txtCode.Width;
                    txtName.Size = new Size(remainWidth, txtName.Size.Height);
                }
                else
                {
                    txtName.Visible = false;
                    txtCode.Width = this.Width;
                }
                lblLabel.BringToFront();
                btnDropDown.Size = new Size(txtCode.Height, txtCode.Height - 2);
                btnDropDown.Location = new Point(this.Width - btnDropDown.Width - 3, txtName.Location.Y + 1);
            }
            else
            {
                // Label beside the boxes: the code box starts at the visible label width and the
                // name box fills the remaining width. The button is right-aligned 2 pixels from
                // the edge, over the name box.
                lblLabel.Visible = !EffectiveHideLabel && aaLabelWidth > 0;
                lblLabel.Width = VisibleLabelWidth;
                if (VisibleLabelWidth > 0) txtCode.Location = new Point(VisibleLabelWidth, 0);
                else txtCode.Location = new Point(0, 0);

                if (_ShowName)
                {
                    txtCode.Width = _aaCodeWidth;
                    txtName.Location = new Point(txtCode.Right, txtCode.Location.Y);
                    int remainWidth = this.Width - txtCode.Right;
                    txtName.Size = new Size(remainWidth, txtName.Size.Height);
                }
                else
                {
                    txtName.Visible = false;
                    txtCode.Width = this.Width - VisibleLabelWidth;
                }

                if (VisibleLabelWidth > 0)
                {
                    btnDropDown.Size = new Size(txtCode.Height - 2, txtCode.Height - 2);
                    btnDropDown.Location = new Point(this.Width - btnDropDown.Width - 2, txtName.Location.Y + 1);
                }
                else
                {
                    btnDropDown.Size = new Size(txtCode.Height - 2, txtCode.Height - 2);
                    btnDropDown.Location = new Point(this.Width - btnDropDown.Width - 2, txtName.Location.Y + 1);
                }
                txtCode.Height = this.Height - 1;
                txtName.Height = this.Height - 1;
            }
            Invalidate();
        }

        /// <summary>
        /// AutoClose is off, so only timer1, the key handlers and the buttons close the popup.
        /// </summary>
        private void InitializePopup()
        {
            popup = new PopupEditor(dropdown);
            popup.AutoClose = false;
        }

        /// <summary>
        /// Refused unless editing is allowed or inside a grid. The lookup is set up lazily,
        /// AttachCombo runs once, and columns are rendered each time, which recomputes
        /// _DropDownWidth. Example: width 350 gives a popup 370 wide with a maximum of 390.
        /// </summary>
        private void ShowPopup()
        {
            if (!AllowEdit && !IsInGrid) return;
            SetupIfAny();
            if (!isAttached)
            {
                AttachCombo(this);
                isAttached = true;
            }
            dropdown.aaVisibleAddNew = aaVisibleAddNew;
            dropdown.aaVisibleTruyVan = TruyVanDMClick != null;
            DoRenderGrid();
            popup.Height = DropDownHeight;
            popup.Width = _DropDownWidth + 20;
            popup.MaximumSize = new Size(popup.Width + 20, DropDownHeight);
            dropdown.Size = popup.Size;
            dropdown.g.Size = new Size(popup.Size.Width, popup.Size.Height);
            dropdown.Size = dropdown.g.Size;
            dropdown.Invalidate();
            dropdown.g.Refresh();
            popup.Show(txtCode);
            timer1.Enabled = true;
        }

        /// <summary>
        /// Wires add-new and list-query buttons to the lookup. The add-new callback takes the new
        /// row's OnAddNewField or value column, clears the combo, starts editing with that value
        /// and writes it into the current grid editor.
        /// </summary>
        private void AttachCombo(SydaraComboBox cbo)
        {
            SydaraLookup comboLookup = cbo.Lookup;
            if (comboLookup == null)
            {
                comboLookup = LookupRegistry.Create(cbo.LookupKey);
            }
            if (comboLookup == null) return;

            cbo.aaVisibleAddNew = comboLookup.VisibleAddNew;
            cbo.aaClickAddNew += (ss, ee) =>
            {
                comboLookup.ShowFormAddNew(new Action<DataRow>(dr =>
                {
                    if (dr == null) return;
                    string colName = string.IsNullOrEmpty(cbo.OnAddNewField) ? cbo.ValueColumnName : cbo.OnAddNewField;
                    string newValue = CoreCols.GetString(colName, dr);
                    cbo.Clear();
                    cbo.StartEdit(newValue);
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.CurrentGrid.EditorText = newValue;
                    }
                }));
            };
            cbo.TruyVanDMClick += (sss, eee) => comboLookup.ShowFormList();
        }

        /// <summary>
        /// Adds a TruyVanDMClick handler that opens the form built by DmChungLoader.NewForm for the
        /// given type.
        /// </summary>
        public void WithOpenDanhMuc(Type type)
        {
            TruyVanDMClick += (s, e) =>
            {
                MainUI.OpenMenu(this.FindForm(), new Func<Form>(() => DmChungLoader.NewForm(type)), false);
            };
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                Point mousePos = PointToClient(Control.MousePosition);
                // Resizing starts only when the pointer is exactly on the grid's bottom or right
                // coordinate in this control's coordinates.
                bool onEdge = mousePos.Y == dropdown.g.Bottom || mousePos.X == dropdown.g.Right;
                if (onEdge)
                {
                    bIsResizing = true;
                    this.Cursor = Cursors.SizeAll;
                    oldPoint = e.Location;
                    oldSize = this.Size;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                CheckResetResize();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!bIsResizing) return;

            // The new size is the start size plus the pointer movement. Example: start height 300
            // and 15 pixels down gives 315, and a PopupEditor parent becomes 316.
            int newHeight = oldSize.Height + (e.Location.Y - oldPoint.Y);
            int newWidth = oldSize.Width + (e.Location.X - oldPoint.X);
            if (newHeight != this.Height)
            {
                this.Height = newHeight;
                if (this.Parent is PopupEditor)
                {
                    this.Parent.Height = newHeight + 1;
                }
            }
            if (newWidth != this.Width)
            {
                this.Width = newWidth;
                if (this.Parent is PopupEditor)
                {
                    this.Parent.Width = newWidth + 1;
                }
            }
            CheckResetResize();
        }

        /// <summary>
        /// Ends the resize once the pointer is at or above the grid's bottom edge.
        /// </summary>
        private void CheckResetResize()
        {
            Point mousePos = PointToClient(Control.MousePosition);
            if (mousePos.Y <= dropdown.g.Bottom)
            {
                bIsResizing = false;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Assigning a grid zeroes the label width, so the label takes no space inside a cell.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AdaGrid CurrentGrid { get => currentGrid; set { currentGrid = value; aaLabelWidth = 0; } }
        /// <summary>
        /// Chooses the equality filter builder over the pattern builder in SetFilter.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterEqual { get; set; } // lọc bằng


        /// <summary>
        /// Parameter that receives the search text; AddParams sets it to the first name containing
        /// "strFilter" when empty.
        /// </summary>
        public string aaParaNameFilter { get; set; }

        /// <summary>
        /// Tables given here are bound without ownership, so the combo never disposes them.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DataTable DataSource
        {
            get
            {
                return _DataSource;
            }
            set
            {
                DoSetDataSource(value);
            }
        }

        /// <summary>
        /// Column holding the code; filters, lookups by value and commits use it.
        /// </summary>
        [DefaultValue("Code")]
        public string ValueColumnName
        {
            get
            {
                return _ValueColumnName;
            }
            set
            {
                _ValueColumnName = value;
            }
        }

        [DefaultValue("Name")]
        public string DisplayColumnName
        {
            get
            {
                return _DisplayColumnName;
            }
            set
            {
                _DisplayColumnName = value;
            }
        }

        [DefaultValue(310)]
        public int DropDownHeight { get => _DropDownHeight; }

        /// <summary>
        /// Setting true shows the code box and false hides it, then lays out again.
        /// </summary>
        [DefaultValue(true)]
        public bool HideCode
        {
            get
            {
                return hideCode;
            }
            set
            {
                hideCode = value;
                txtCode.Visible = hideCode;
                SetControlLocation();
            }
        }

        [DefaultValue(true)]
        public bool ShowName
        {
            get
            {
                return _ShowName;
            }
            set
            {
                _ShowName = value;
                txtName.Visible = _ShowName;
                SetControlLocation();
            }
        }

        /// <summary>
        /// Reads the committed or previewed item's value, else the raw code text. Setting an equal
        /// value does nothing; otherwise a SetValue action resolves it against the list.
        /// </summary>
        [DefaultValue("")]
        public string SelectedValue
        {
            get
            {
                return _SelectedItem == null ? txtCode.Text : _SelectedItem.Value;
            }
            set
            {
                if ((_SelectedItem == null ? txtCode.Text : _SelectedItem.Value).Equals(value))
                    return;
                Dispatch(new ComboActionEventArgs()
                {
                    Action = ComboAction.SetValue,
                    Value = value
                });
            }
        }

        /// <summary>
        /// Display text of the selected item, or empty when none.
        /// </summary>
        public string aaValueName => _SelectedItem == null ? "" : _SelectedItem.Text;
        public string SelectedName => _SelectedItem == null ? "" : _SelectedItem.Text;

        public bool IsEmpty
        {
            get
            {
                string sel = SelectedValue;
                return Object.ReferenceEquals(sel, null) || String.IsNullOrEmpty(sel);
            }
        }

        /// <summary>
        /// True when a table is loaded and has at least one row.
        /// </summary>
        public bool HasData
        {
            get
            {
                if (_DataSource == null)
                {
                    return false;
                }
                int count = _DataSource.Rows.Count;
                if (aaInsertRowNull && count > 1 || count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Widths of 10 or less are ignored.
        /// </summary>
        [DefaultValue(110)]
        public int aaCodeWidth
        {
            get
            {
                return _aaCodeWidth;
            }
            set
            {
                if (value <= 10)
                {
                    return;
                }
                _aaCodeWidth = value;
                SetControlLocation();
                Invalidate();
            }
        }

        /// <summary>
        /// A width below 5 with a side label sets the hide flag, which later larger widths do not
        /// clear.
        /// </summary>
        public override int aaLabelWidth
        {
            get => base.aaLabelWidth;
            set
            {
                base.aaLabelWidth = value;
                if (value < 5 && !LabelHorizontal)
                {
                    _hideLabel = true;
                }
                SetControlLocation();
            }
        }

        bool _hideLabel = false;

        [DefaultValue(false)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool HideLabel
        {
            get => _hideLabel;
            set
            {
                if (_hideLabel == value)
                {
                    return;
                }
                _hideLabel = value;
                SetControlLocation();
                Invalidate();
            }
        }

        bool EffectiveHideLabel => !LabelHorizontal && HideLabel;

        /// <summary>
        /// Space the label takes in the side layout: 0 when hidden.
        /// </summary>
        int VisibleLabelWidth => EffectiveHideLabel ? 0 : _aaLabelWidth;

        [DefaultValue("Label 1")]
        public string aaLabel { 
            get => label; 
            set { label = value; OnLabelChanged(); }
        }

        
        /// <summary>
        /// Text maps to the label, not to the selected value.
        /// </summary>
        public override string Text
        {
            get => label;
            set { label = value; OnLabelChanged(); }
        }

        [DefaultValue(false)]
        [Browsable(false)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// The cached row, else a Select on the value column for SelectedValue. Quotes are doubled
        /// for string columns, while numeric columns embed the text as is. Errors are logged and
        /// return null.
        /// </summary>
        public DataRow SelectedRow
        {
            get
            {
                if (_SelectedRow != null) { return _SelectedRow; }

                string filVal = SelectedValue;
                if (string.IsNullOrEmpty(filVal)) { return null; }
                try
                {
                    if (_DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
                    {
                        return null;
                    }
                    return _DataSource.Select((_DataSource.Columns[ValueColumnName].DataType == typeof(string)) ? ValueColumnName + "='" + filVal.Replace("'", "''") + "'" : ValueColumnName + "=" + filVal).FirstOrDefault();
                }
                catch (Exception ex)
                {
                    log.Error("Error select row {0}", ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Position of SelectedRow in the loaded table, or -1 when none or not found.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                DataRow selected = SelectedRow;
                if (selected == null || _DataSource == null)
                {
                    return -1;
                }
                try
                {
                    return _DataSource.Rows.IndexOf(selected);
                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Setting a lookup applies it immediately, whereas LookupKey only marks it for SetupIfAny.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SydaraLookup Lookup
        {
            get => lookup;
            set
            {
                lookup = value;
                DoSetLookup(this, new SetLookupEventArgs() { Lookup = value });
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type LookupKey
        {
            get => lookupKey;
            set
            {
                lookupKey = value;
                pendingInitLookup = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableEdit { get; set; }

        /// <summary>
        /// Shared by all fetches of this combo; cancelled and disposed in Dispose.
        /// </summary>
        readonly CancellationTokenSource cancellationToken = new CancellationTokenSource();

        /// <summary>
        /// Source definition and parameters for stored-procedure or SQL loading.
        /// </summary>
        public SqlParams sqlParams = new SqlParams();
        /// <summary>
        /// Starts at 50; FilterData resets it to 200 and each scroll to the end adds 200.
        /// </summary>
        int _fetchLimit = 50; // limit, use for load data pulldown             
        /// <summary>
        /// Written by DoLoadData on worker threads and read on the UI thread.
        /// </summary>
        volatile ComboFetchMode _autoFetchMode = ComboFetchMode.Unknown; // mode selection-based HasRowFetchLimit
        /// <summary>
        /// Set by UpdateHasMoreData; allows loading more rows when scrolling.
        /// </summary>
        private bool _hasMoreData = false; // to decide whether load more data                        
        bool pendingInitLookup = false;
        SydaraLookup lookup;
        Type lookupKey;

        /// <summary>
        /// Cached filter columns, filled by GetFilterColumns and cleared when the table changes.
        /// </summary>
        private List<string> FilterColumns = new List<string>();

        #region Data Source

        /// <summary>
        /// The label shows when horizontal, or when not hidden and its width is positive.
        /// </summary>
        protected override void OnLabelChanged()
        {
            lblLabel.Text = label;
            lblLabel.Visible = LabelHorizontal || (!EffectiveHideLabel && aaLabelWidth > 0);
        }

        protected override void OnSetAllowEdit(bool value)
        {
            txtCode.ReadOnly = !value;
            txtName.ReadOnly = !value;
        }

        /// <summary>
        /// A non-empty value, even whitespace, is returned as is. An empty value gives DBNull when
        /// null is allowed, and the empty string otherwise.
        /// </summary>
        public override object GetValue()
        {
            var sel = SelectedValue;
            var hasValue = !String.IsNullOrWhiteSpace(sel) || !String.IsNullOrEmpty(sel);
            if (hasValue)
            {
                return sel;
            }
            else if (aaAllowNull)
            {
                return DBNull.Value;
            }
            return sel;
        }

        /// <summary>
        /// Null becomes an empty value; goes through SelectedValue, so it may start a fetch.
        /// </summary>
        public override void SetValue(object value)
        {
            SelectedValue = value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Adds the "cbo" prefix when missing and searches the whole form recursively.
        /// </summary>
        public SydaraComboBox FindCombo(String name)
        {
            Form f = this.FindForm();
            if (f == null) return null;
            return f.Controls.Find(name.StartsWith("cbo") ? name : "cbo" + name, true).FirstOrDefault() as SydaraComboBox;
        }

        #endregion

        #region Sync observer

        IDisposable adapterDisposable;
        EntityTableType BindType;

        /// <summary>
        /// Replaces any previous subscription, so only one is held at a time.
        /// </summary>
        public void BindAdapter(IRowAdapter adapter)
        {
            BindType = adapter.EntityType;
            if (adapterDisposable != null) { adapterDisposable.Dispose(); }
            adapterDisposable = SyncManager.Processor.Subscribe(this);
        }

        /// <summary>
        /// When the matching entity type changes, the list and fetch mode are dropped, so the next
        /// open loads fresh rows.
        /// </summary>
        public void OnNext(EntityTableType value)
        {
            log.Debug("{0} on next {1}", this.Name, value);
            if (value == BindType)
            {
                DoSetDataSource(null);
                ResetAutoFetchMode();
            }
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
        /// "FormName|ComboName", used as the key for column settings. Empty when the combo is not
        /// on a form.
        /// </summary>
        public string GridName
        {
            get
            {
                try
                {
                    Control p = this.Parent;
                    while (p != null && !(p is Form))
                        p = p.Parent;

                    Form f = p as Form;
                    if (f == null) { return String.Empty; }
                    return f?.Name + "|" + this.Name;
                }
                catch
                {
                    return String.Empty;
                }
            }
        }

        #endregion
    }
}
