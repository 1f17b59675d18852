/*
 * Implements a Windows Forms code-and-name picker: a label, a code box, a name box and a drop
 * button, with a popup that lists rows of a lookup table. The rows can come from a SydaraLookup,
 * from sqlParams (a stored procedure, an SQL text or a FetchTable delegate) or from a table the
 * caller assigns. Loaded tables pass through DoSetDataSource into _BindingSource, which feeds
 * dropdown.g. Typing filters that table or starts a new query, and a chosen row becomes
 * _SelectedItem and _SelectedRow. NotifyChanges then raises OnSelectedItem, aaItemChanged and
 * ValueChanged. ValueChanged is what Cascade uses, so a dependent combo can rewrite its query
 * parameter and reload whenever this one changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using PrineVo.Forms;
using PrineVo.Custom;
using PrineVo.Custom.SydaraDropdown;
using System.ComponentModel;
using PrineVo.Custom.Editor;
using Sydara.Utils;
using PrineVo.Controls;
using Sydara.DB;
using PrineVo.Controls.Dropdown;
using Sydara.Lookups;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using PrineVo.Menus;
using TalriRo;
using System.Linq;
using System.Diagnostics;
namespace PrineVo {
    /// <summary>
    /// Code-and-name lookup editor. Every state change goes through Dispatch as a
    /// ComboActionEventArgs and is handled synchronously by SydaraComboBox_ComboAction. List data
    /// is loaded on a worker thread and handed back to the UI thread. Each load carries a request
    /// id taken from _fetchGeneration, and only a result whose id still equals the current
    /// generation is applied. Bumping the generation is therefore how any code path discards loads
    /// already in flight.
    /// </summary>
    [DefaultEvent("aaItemChanged")]
    public class SydaraComboBox: BaseEditor, IObserver<EntityTableType>, IComboSettingProvider {
#pragma warning disable CS0067
        /// <summary>
        /// Both events start with an empty handler. Dispose sets them to null, so NotifyChanges
        /// raises them through ?. and not directly.
        /// </summary>
        public event EventHandler aaItemChanged = delegate { };
        public event EventHandler<ValueChangeEventArgs> ValueChanged = delegate { };
#pragma warning restore CS0067
        /// <summary>
        /// BtnAddNew_Click raises aaClickAddNew after closing the popup, and AttachCombo subscribes
        /// the lookup's add-new form to it. ShowPopup shows the second dropdown button only when
        /// TruyVanDMClick has at least one handler.
        /// </summary>
        public event EventHandler aaClickAddNew;
        public event EventHandler TruyVanDMClick;
        /// <summary>
        /// The constructor attaches SydaraComboBox_ComboAction, and Dispatch is the only place that
        /// raises this event. Every ComboActionEventArgs therefore runs synchronously on the thread
        /// that called Dispatch.
        /// </summary>
        private event EventHandler<ComboActionEventArgs> ComboEvent;
        #region Fields
        /// <summary>
        /// Passed to Task.Run in FetchDataAsync, then cancelled and disposed in Dispose. Cancelling
        /// only stops a queued load from starting, because DoLoadData itself is not handed the
        /// token.
        /// </summary>
        readonly CancellationTokenSource cancellationToken = new CancellationTokenSource();
        private PopupEditor popup;
        /// <summary>
        /// Holds the row of the current selection. The SelectedRow getter returns it before it
        /// searches the table by value. DoSetDataSource clears it when the table it belongs to is
        /// disposed, so the field never points into a disposed table after a rebind.
        /// </summary>
        private DataRow _SelectedRow = null;
        /// <summary>
        /// Sits between _DataSource and dropdown.g. Every filter is set here, and its Current item
        /// is what g_ItemSeleted falls back to when the grid has no selected row.
        /// </summary>
        private readonly BindingSource _BindingSource;
        private SydaraComboDropdown dropdown;
        /// <summary>
        /// Holds the query settings: store name or SQL text, parameter values and an optional
        /// FetchTable delegate. CreateLoadRequest copies the reference into each load request,
        /// AddStore, AddSQL, AddParams and UpdateParam change it, and Dispose disposes it.
        /// </summary>
        public SqlParams sqlParams = new SqlParams();
        private string defaultComboKey = null;
        /// <summary>
        /// The code the combo is currently trying to resolve into a row. OnSetValueAction,
        /// SetEditValue and BindUnresolvedValue set it, and OnDone reads it.
        /// </summary>
        private string CurrentStateValue = null;
        /// <summary>
        /// True while a value is waiting for a table to arrive. OnDataFetched uses it to call
        /// OnDone once rows land, and OnSetValueAction uses it to drop a repeated SetValue for the
        /// same value during that wait.
        /// </summary>
        private bool CurrentPendingSetValue = false;
        /// <summary>
        /// Counts query changes (AddStore, AddSQL, WithFetchTable, AddParams, UpdateParam) not yet
        /// applied. DispatchFetching and SetEditValue treat any positive count as a reason to drop
        /// the current table and reset the count to zero.
        /// </summary>
        private int PendingChanges;
        /// <summary>
        /// Row cap sent with each load request. It starts at 50. FilterData and the clear button
        /// set it to AutoLocalRowThreshold, and each scroll to the end of a SQL list adds
        /// AutoLocalRowThreshold again, for example 200, then 400, then 600.
        /// </summary>
        private int _fetchLimit = 50;
        /// <summary>
        /// Sent to the loader with every request, and also used as the step by which _fetchLimit
        /// grows.
        /// </summary>
        private const int AutoLocalRowThreshold = 200;
        /// <summary>
        /// Volatile because DoLoadData writes it on the worker thread while FilterLookupLocally
        /// reads it on the UI thread. It stays Unknown until a load reports a mode. It is reset
        /// whenever the lookup or a query parameter changes, so the next load decides again.
        /// </summary>
        private volatile ComboFetchMode _autoFetchMode = ComboFetchMode.Unknown;
        /// <summary>
        /// Set for ViewItem and AfterSave. While it is set, Dispatch drops every DataFetching, and
        /// neither typing nor the debounce tick starts a search. Start, and the None or EditItem
        /// modes, clear it.
        /// </summary>
        private bool _suppressListFetch = false;
        /// <summary>
        /// True when the last SQL-backed table filled _fetchLimit. It drives the "more" indicator
        /// on the result count and the extra fetch when scrolling reaches the last row.
        /// </summary>
        private bool _hasMoreData = false;
        /// <summary>
        /// True when _DataSource holds only the rows fetched for one value, not a list for
        /// browsing. FilterData, the clear button and OnFormAction then treat the table as unusable
        /// for filtering and fetch the list again.
        /// </summary>
        private bool _isLoadedByValue = false;
        private FormEntityMode? _currentFormMode = null;
        /// <summary>
        /// Only results whose RequestId still equals this counter are applied. SetEditValue,
        /// CancelPendingFetch, LoadByValue and the cascade Dispatch increment it to discard loads
        /// in flight, and OnDataFetching increments it to number its own request.
        /// </summary>
        private long _fetchGeneration = 0;
        /// <summary>
        /// Id and search text of the request currently in flight, with zero and null meaning none.
        /// OnDataFetching skips a new request for the same text while the same id is still current,
        /// and SetEditValue can reuse an active empty-text request instead of starting another.
        /// </summary>
        private long _activeFetchRequestId = 0;
        private string _activeFetchText = null;
        /// <summary>
        /// In these modes OnSetValueAction skips its broad filter check. OnDone also resolves a
        /// value missing from the table through LoadByValue instead of leaving the selection empty.
        /// </summary>
        private bool IsReadOnlyLookupMode => _currentFormMode == FormEntityMode.ViewItem || _currentFormMode == FormEntityMode.AfterSave;
        /// <summary>
        /// When true, typing filters the table already loaded instead of querying again. This
        /// happens when the lookup is marked local-only or when the last load reported Local mode.
        /// </summary>
        private bool FilterLookupLocally => Lookup?.LocalFilterOnly == true || _autoFetchMode == ComboFetchMode.Local;

        private void ResetAutoFetchMode() {
            _autoFetchMode = ComboFetchMode.Unknown;
        }
        private SydaraComboDataLoader _dataLoader;
        /// <summary>
        /// A 100 ms debounce for remote searches. TxtCode_TextChanged restarts it on each
        /// keystroke, so only the text that stays unchanged for the whole interval is searched.
        /// </summary>
        private readonly System.Windows.Forms.Timer _searchDebounceTimer;
        private const int SearchDebounceMilliseconds = 100;
        private string _pendingSearchText = null;
        /// <summary>
        /// True only inside SetGridEditValue. The TextChanged raised by writing the cell value into
        /// txtCode then does not start a search.
        /// </summary>
        private bool _preparingGridEdit = false;
        /// <summary>
        /// Code that ShowGridSearchDropdown wants highlighted once the show-all list arrives.
        /// OnDataFetched highlights it and sets it back to null.
        /// </summary>
        private string _gridShowAllSelectionValue = null;
        /// <summary>
        /// True when _SelectedItem comes from PreviewSelectedRow, a highlight made while typing
        /// that has not yet been announced. g_ItemSeleted and TryCommitLoadedValue check it so that
        /// committing the same row still raises NotifyChanges.
        /// </summary>
        private bool _hasPreviewSelection = false;

        /// <summary>
        /// UpdateLoggerName compares it with Name to decide whether the logger must be rebuilt.
        /// </summary>
        private string loggerName = "SydaraComboBox";

        [System.ComponentModel.DefaultValue(false)]
        public bool aaInsertRowNull { get; set; } = false;
        /// <summary>
        /// Column name của cột giá trị (tương ứng với đối tượng được gán)
        /// </summary>
        string _ValueColumnName = "Code";
        /// <summary>
        /// Column name của cột hiển thỉ
        /// </summary>
        string _DisplayColumnName = "Name";
        private int _DropDownHeight = 310;
        private int _DropDownWidth = 300;

        private MetroFramework.Controls.MetroTextBox txtName;
        private Label lblLabel;
        private MetroFramework.Controls.MetroTextBox txtCode;
        private FontAwesome.Sharp.IconButton btnDropDown;
        private System.Windows.Forms.Timer timer1;
        private ContextMenuStrip ctmTileContextMenu;
        private ToolStripMenuItem tlsTileMenuRename;
        private ToolStripMenuItem tlsHideControl;
        private IContainer components = null;

        #endregion

        /// <summary>
        /// The order matters. InitializeComponent must create the child controls before they are
        /// wired, and _BindingSource must exist before InitializeMultiColumnGridView binds
        /// dropdown.g to it. That call also creates dropdown, which InitializePopup then wraps in
        /// the popup.
        /// </summary>
        public SydaraComboBox() {
            InitializeComponent();
            txtName.ShowButton = true;
            txtName.ShowClearButton = true;
            txtName.ClearClicked += TxtDropdown_ClearClicked;
            txtCode.TextChanged += TxtCode_TextChanged;
            _BindingSource = new BindingSource();
            _BindingSource.ListChanged += BindingSource_ListChanged;
            _searchDebounceTimer = new System.Windows.Forms.Timer { Interval = SearchDebounceMilliseconds };
            _searchDebounceTimer.Tick += SearchDebounceTimer_Tick;
            InitializeMultiColumnGridView();
            InitializePopup();
            SetControlLocation();
            ComboEvent += SydaraComboBox_ComboAction;
            Load += SydaraComboBox_Load;
            btnDropDown.EnabledChanged += BtnDropDown_EnabledChanged;
            this.ControlAdded += SydaraComboBox_ControlAdded;
            UpdateLoggerName();
            // Created after UpdateLoggerName so that the loader logs through the logger in effect
            // at construction.
            _dataLoader = new SydaraComboDataLoader(log);
        }

        /// <summary>
        /// When Name has changed (for example, set after construction), rebuilds the logger under
        /// the new name. The loader is rebuilt too, because it holds the logger it was created
        /// with. Each dispatched action and SetupIfAny call this, so log lines carry the current
        /// control name.
        /// </summary>
        private void UpdateLoggerName() {
            if (this.Name != loggerName) {
                loggerName = this.Name;
                log = NLog.LogManager.GetLogger("SydaraComboBox [" + loggerName + "]");
                _dataLoader = new SydaraComboDataLoader(log);
            }
        }

        /// <summary>
        /// Reapplies label font, text box styles and text font whenever a child control is added.
        /// </summary>
        private void SydaraComboBox_ControlAdded(object sender, ControlEventArgs e) {
            lblLabel.Font = GetLabelFont();
            txtCode.Style = MetroFramework.MetroColorStyle.Default;
            txtName.Style = MetroFramework.MetroColorStyle.Default;
            txtCode.Font = FlatGlobalLayout.DefaultTextFont;
            txtName.Font = FlatGlobalLayout.DefaultTextFont;
        }

        /// <summary>
        /// The Enabled change can arrive from a non-UI thread, so it is marshalled with Invoke. Any
        /// exception is swallowed.
        /// </summary>
        private void BtnDropDown_EnabledChanged(object sender, EventArgs e) {
            try {
                if (this.InvokeRequired) {
                    this.Invoke(new MethodInvoker(() => {
                        OnBtnDropdownEnableChange();
                    }));
                }
                else {
                    OnBtnDropdownEnableChange();
                }
            }
            catch { }
        }

        /// <summary>
        /// The text boxes stay Enabled. Only ReadOnly and the text colour follow the button, so a
        /// disabled combo still shows its code and name in grey, and the button is kept visible
        /// either way.
        /// </summary>
        private void OnBtnDropdownEnableChange() {
            txtCode.Enabled = true;
            txtName.Enabled = true;
            if (btnDropDown.Enabled) {
                txtCode.ReadOnly = false;
                txtName.ReadOnly = false;
                txtCode.ForeColor = Color.Black;
                txtName.ForeColor = Color.Black;
            }
            else {
                txtCode.ReadOnly = true;
                txtName.ReadOnly = true;
                txtCode.ForeColor = Color.Gray;
                txtName.ForeColor = Color.Gray;
            }
            btnDropDown.Visible = true;
        }

        /// <summary>
        /// Skipped in the designer. At run time it resolves a lookup through SetupIfAny before the
        /// user can open the popup.
        /// </summary>
        private void SydaraComboBox_Load(object sender, EventArgs e) {
            if (this.DesignMode)
                return;
            SetupIfAny();
        }

        #region Properties

        AdaGrid currentGrid;
        /// <summary>
        /// Npp columns của Adagrid chứa combo
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AdaGrid CurrentGrid {
            get => currentGrid;
            // Setting a grid also sets aaLabelWidth to 0. In the vertical layout that override
            // then hides the label and redoes the layout.
            set {
                currentGrid = value;
                aaLabelWidth = 0;
            }
        }
        
        public string aaParaNameFilter { get; set; }

        /// <summary>
        /// NotifyChanges calls this first, with SelectedRow, which can be null after a clear.
        /// </summary>
        public Action<DataRow> OnSelectedItem;
        /// <summary>
        /// Column read from the row returned by the add-new form. When it is empty, AttachCombo
        /// reads ValueColumnName instead.
        /// </summary>
        public string OnAddNewField = null;
        /// <summary>
        /// Danh sách dataSource
        /// </summary>
        DataTable _DataSource;
        /// <summary>
        /// True only when _DataSource came from a load inside this control (DoSetDataSource with
        /// ownsTable set). Only such a table is disposed when it is replaced or when the control is
        /// disposed. A table assigned through DataSource stays the caller's.
        /// </summary>
        private bool _ownsDataSource;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterEqual { get; set; }

        /// <summary>
        /// Đối tượng data của Combobox
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DataTable DataSource {
            get {
                return _DataSource;
            }
            set {
                // Uses the same path as fetched tables, so with aaInsertRowNull the blank row is
                // added to the caller's own table. Ownership stays with the caller.
                DoSetDataSource(value);
            }
        }
        bool _hideLabel = false;

        /// <summary>
        /// Cột chứa giá trị trả ra
        /// </summary>
        [System.ComponentModel.DefaultValue("Code")]
        public string ValueColumnName { get=>_ValueColumnName; set {
                _ValueColumnName = value;
            } }
        /// <summary>
        /// Cột hiển thị
        /// </summary>
        [System.ComponentModel.DefaultValue("Name")]
        public string DisplayColumnName { get=>_DisplayColumnName; set {
                _DisplayColumnName = value;
            } }
        /// <summary>
        /// Chiều cao của dropdown
        /// </summary>
        [System.ComponentModel.DefaultValue(310)]
        public int DropDownHeight {
            get {
                return _DropDownHeight;
            }
        }


        bool hideCode = true;
        /// <summary>
        /// Ẩn/hiện cột code
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool HideCode {
            get {
                return hideCode;
            }
            set {
                // The value is copied directly into txtCode.Visible, and then the layout is
                // recomputed.
                hideCode = value;
                txtCode.Visible = hideCode;
                SetControlLocation();
            }
        }

        bool _ShowName = true;
        /// <summary>
        /// Ẩn/Hiện cột Name
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowName { get => _ShowName; set {
                _ShowName = value;
                txtName.Visible = _ShowName;
                SetControlLocation();
            } }
        /// <summary>
        /// Ẩn/hiện thêm mới
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool aaVisibleAddNew { get; set; } = false;

        private SelectedCodeNameItem _SelectedItem = null;
        /// <summary>
        /// Giá trị của cột Code.
        /// Set để điền sẵn giá trị vào cbo
        /// Get trả ra giá trị đang chọn
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string SelectedValue {
            get {
                // Falls back to the raw txtCode text when nothing is resolved, so a typed but
                // unmatched code is still returned.
                return _SelectedItem == null ? txtCode.Text : _SelectedItem.Value;
            }
            set {
                // Returns without dispatching when the value equals the current one. Otherwise
                // resolution goes through a SetValue action, which can start a fetch when the
                // table does not yet hold the value.
                if ((_SelectedItem == null? txtCode.Text:_SelectedItem.Value).Equals(value)) {
                    return;
                }
                Dispatch(new ComboActionEventArgs {
                    Action = ComboAction.SetValue,
                    Value = value
                });       
            }
        }

        public string aaValueName {
            get {
                return _SelectedItem == null ? "" : _SelectedItem.Text;
            }
        }

        /// <summary>
        /// Chuỗi hiển thị trong ô name được chọn
        /// </summary>
        public string SelectedName {
            get {
                return _SelectedItem == null ? "" : _SelectedItem.Text;
            }
           
        }
        /// <summary>
        /// Kiểm tra ô này có được chọn giá trị nào chưa
        /// </summary>
        public bool IsEmpty {
            get {
                var val = SelectedValue;
                // Only null or empty counts as empty. A code of spaces makes IsEmpty false.
                return val == null || string.IsNullOrEmpty(val);
            }
        }
        /// <summary>
        /// Trả về true nếu ô combobox này object có giá trị, trả về flase nếu datasource rỗng
        /// </summary>
        public bool HasData {
            get {
                if (_DataSource == null)
                    return false;
                int rowCount = _DataSource.Rows.Count;
                if (rowCount == 0)
                    return false;
                // The blank row from aaInsertRowNull is not counted as data. With aaInsertRowNull
                // set, one row gives false and two rows give true. Without it, any row gives true.
                return (aaInsertRowNull && rowCount <= 1) ? false : rowCount > 0;
            }
        }

        /// <summary>
        /// Độ rộng của combobox code
        /// </summary>
        int _aaCodeWidth = 110;
        [System.ComponentModel.DefaultValue(110)]
        public int aaCodeWidth {
            get {
                return _aaCodeWidth;
            }
            set {
                // Widths of 10 or less are ignored, and the previous width stays.
                if (value <= 10)
                    return;
                _aaCodeWidth = value;
                SetControlLocation();
                this.Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(10)]
        public int aaMaxDropDownItems { get; set; } = 10;

        /// <summary>
        /// Set chiều dài label- quy ước: 0 = ẩn label.
        /// etHideLabel và aaLabelWidth chịu tác động lẫn nhau.
        /// Để thuộc tính này hoạt động, cần override trong lớp con.
        /// </summary>
        public override int aaLabelWidth {
            get => base.aaLabelWidth;
            set {
                base.aaLabelWidth = value;
                // In the vertical layout, a width below 5 sets _hideLabel. A larger width set
                // later does not clear it; only HideLabel = false does.
                if (value < 5 && !LabelHorizontal)
                    _hideLabel = true;
                SetControlLocation();
            }
        }

        /// <summary>
        /// Set ẩn label - am phu quy ước: labelWidth = 0
        /// etHideLabel và aaLabelWidth chịu tác động lẫn nhau.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool HideLabel {
            get => _hideLabel;
            set {
                if (_hideLabel == value) return;
                _hideLabel = value;
                SetControlLocation();
                this.Invalidate();

            }
        }
        /// <summary>
        /// With LabelHorizontal, SetControlLocation puts the label above the boxes and shows it
        /// whatever HideLabel says. HideLabel only matters in the side-by-side layout.
        /// </summary>
        private bool EffectiveHideLabel => !LabelHorizontal && HideLabel;
        private int VisibleLabelWidth => EffectiveHideLabel ? 0 : _aaLabelWidth;
        /// <summary>
        /// Text của Label
        /// </summary>
        [System.ComponentModel.DefaultValue("Label 1")]
        public string aaLabel {
            get {
                return label;
            }
            set {
                label = value;
                OnLabelChanged();
            }
        }

        /// <summary>
        /// Text is the caption, the same as aaLabel. The selected code is read from SelectedValue,
        /// not from Text.
        /// </summary>
        public override string Text {
            get {
                return label;
            }
            set {
                label = value;
                OnLabelChanged();
            }
        }
        /// <summary>
        /// Sử dụng cột trạng thái đính kèm tự động (row)
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(false)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Dòng Selected hiện tại
        /// </summary>
        public DataRow SelectedRow {
            get {
                // The cached row wins. Otherwise the row is looked up in _DataSource by
                // SelectedValue.
                if (_SelectedRow != null)
                    return _SelectedRow;
                string code = SelectedValue;
                if (string.IsNullOrEmpty(code))
                    return null;

                try {
                    if (_DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
                        return null;

                    var sc = _DataSource.Columns[ValueColumnName].DataType;
                    // String columns are quoted with single quotes doubled, so the code O'B
                    // becomes Code='O''B'. Other column types insert the code unquoted, and a code
                    // that is not a number makes Select throw, which the catch turns into null.
                    var row = sc == typeof(string) ? 
                        _DataSource.Select(ValueColumnName + "='" + code.Replace("'", "''") + "'"): 
                        _DataSource.Select(ValueColumnName + "=" + code);
                    return row.Length > 0 ? row[0] : null;
                    
                }
                catch (Exception ex) {
                    log.Error("Error select row {0}", ex.Message);
                    return null;
                }
            }
        }


        public int SelectedIndex {
            get {
                var row = SelectedRow;
                if (row == null || _DataSource == null)
                    return -1;
                try {
                    // DataRowCollection.IndexOf returns -1 when the cached row belongs to another
                    // table, so the result is -1 in that case too.
                    return _DataSource.Rows.IndexOf(row);
                }
                catch { return -1; }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableEdit { get; set; }


        SydaraLookup lookup;
        /// <summary>
        /// Cấu hình lookup
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SydaraLookup Lookup { 
            get=>lookup; 
            set {
                // The field is set before DoSetLookup runs. DoSetLookup replaces the field only
                // when it is null or a key is given, so ConfigureCombo runs on this new lookup.
                lookup = value;
                DoSetLookup(this, new SetLookupEventArgs { 
                    Lookup=value
                });
            } 
        }
        Type lookupKey = null;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type LookupKey { get=> lookupKey; set {
                // Only marks the key as pending. The lookup object is created the next time
                // SetupIfAny runs: on Load, ShowPopup or OnFormAction.
                lookupKey = value;
                pendingInitLookup = true;
            } }
        protected override void OnLabelChanged() {
            lblLabel.Text = label;
            lblLabel.Visible = LabelHorizontal ||
                (!EffectiveHideLabel && aaLabelWidth > 0);
        }

        protected override void OnSetAllowEdit(bool value) {
            txtCode.ReadOnly = !value;
            txtName.ReadOnly = !value;
            // Changing btnDropDown.Enabled raises EnabledChanged, which runs
            // OnBtnDropdownEnableChange and sets ReadOnly from the button state again.
            if (btnDropDown != null)
                btnDropDown.Enabled = value;
        }

        /// <summary>
        /// Giá trị được chọn từ combo
        /// <para>Lưu ý: column name cần phải là "Value"</para>
        /// </summary>
        /// <returns></returns>
        public override object GetValue() {
            // A blank or whitespace-only value becomes DBNull.Value when aaAllowNull is set.
            // Otherwise it is returned as the string it is.
            var value = SelectedValue;
            var isValid = !string.IsNullOrWhiteSpace(value);
            if (isValid)
                return value;
            return aaAllowNull ? DBNull.Value : (object)value;
        }

        public override void SetValue(object value) {
            // Null becomes an empty string, which then goes through the SelectedValue setter.
            SelectedValue = value == null ? "" : value.ToString();
        }

        public SydaraComboBox FindCombo(string name) {
            Form form = this.FindForm();
            if (form == null) return null;
            // Adds the "cbo" prefix unless the name already has it, so "Customer" searches for
            // "cboCustomer" in every nested control of the form. The result is null when there is
            // no form, no match, or the match is another control type.
            SydaraComboBox cbo = form.Controls.Find(name.StartsWith("cbo") ? name : "cbo" + name, true).FirstOrDefault() as SydaraComboBox;

            return cbo;
        }

        /// <summary>
        /// The IObserver members only write a debug log line.
        /// </summary>
        public void OnNext(EntityTableType value) {
            log.Debug("{0} on next {1}", this.Name, value);
        }

        public void OnError(Exception error) {
            log.Debug("{0} on error: {1}", this.Name, error.Message);
        }

        public void OnCompleted() {
            log.Debug("{0} on completed", this.Name);
        }

        /// <summary>
        /// Builds "FormName|ControlName" from the nearest Form ancestor. It is the key for saved
        /// dropdown column settings in GetSettingColumns and GetColViews, and it is empty when the
        /// control is not on a form.
        /// </summary>
        public string GridName {
            get {
                try {
                    Control control = this.Parent;
                    while (control != null && !(control is Form))
                        control = control.Parent;
                    Form form = control as Form;
                    if (form == null)
                        return string.Empty;
                    return $"{form?.Name}|{this.Name}";
                }
                catch {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// The last action handled. While it is DataFetching, Dispatch and OnDataFetching drop
        /// every further DataFetching. It leaves that state through a DataFetched result, or
        /// through the paths that set NA or SetValue (SetEditValue, CancelPendingFetch,
        /// LoadByValue, BindUnresolvedValue and the cascade Dispatch).
        /// </summary>
        ComboAction CurrentState = ComboAction.NA;
        void SetState(ComboAction action) {
            CurrentState = action; 
        }
        /// <summary>
        /// Routes each action to its handler. The logger name is refreshed first so the handler
        /// logs under the current control name. Actions not listed are ignored.
        /// </summary>
        private void SydaraComboBox_ComboAction(object sender, ComboActionEventArgs e) {
            UpdateLoggerName();
            switch (e.Action) {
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
                default:
                    break;
            }
        }
        private ComboAction OnSetValueAction(ComboActionEventArgs e) {
            // A second SetValue for a value still waiting on a fetch is dropped, so it cannot
            // start a duplicate load.
            if(CurrentPendingSetValue && Equals(CurrentStateValue ,e.Value)) {
                return CurrentState;
            }
            // Without aaInsertRowNull, an empty value keeps whatever is in txtCode as the target
            // instead of clearing it.
            if (!aaInsertRowNull && string.IsNullOrEmpty(e.Value))
                CurrentStateValue = txtCode.Text;
            else
                CurrentStateValue = e.Value;
            SetState(e.Action);
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(() => {
                    txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();

                }));
            }
            else {
                txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
            }
            // With no table yet, a non-empty value is marked pending and a list fetch is started.
            // The search text comes from txtCode, which was just set to the value. For "A01" the
            // fetch searches "A01", and OnDataFetched then calls OnDone.
            if(_DataSource == null) {
                if (string.IsNullOrEmpty(CurrentStateValue)) {
                    return CurrentState;
                }
                CurrentPendingSetValue = true;

                Dispatch(new ComboActionEventArgs {
                    Action = ComboAction.DataFetching
                });
                return CurrentState;
            }
            // In editable modes, checks first whether the broad value filter finds anything in the
            // current table. If not, it fetches with the value and RetryForChangedText, and leaves
            // the rest of the resolution to OnDataFetched. OnDone later replaces this filter with
            // its own.
            if (!IsReadOnlyLookupMode && !string.IsNullOrEmpty(CurrentStateValue)) {
                _BindingSource.Filter = GetValueFilterExp(CurrentStateValue);
                if (_BindingSource.Count == 0) {
                    CurrentPendingSetValue = true;
                    Dispatch(new ComboActionEventArgs {
                        Action = ComboAction.DataFetching,
                        Value = CurrentStateValue,
                        RetryForChangedText = true
                    });
                    return CurrentState;
                }
            }
            OnDone();
            
            if(_DataSource != null) {
                if (CurrentPendingSetValue) {
                    CurrentPendingSetValue = false;
                }
            }
            return CurrentState;
        }
        /// <summary>
        /// Prepares the combo for a grid cell edit with the cell's value. Queued query changes are
        /// applied first by dropping the table. An empty value can reuse an empty-text fetch that
        /// is already running. Otherwise the generation is bumped, the old selection is cleared,
        /// and a non-empty value is fetched.
        /// </summary>
        private void SetEditValue(string value) {
            var text = value;
            _currentFormMode = FormEntityMode.EditItem;
            log.Debug("Set edit value text [{0}]", text);
            bool notify = PendingChanges > 0;
            if (notify) {
                DoSetDataSource(null);
                ResetAutoFetchMode();
                PendingChanges = 0;
            }
            // Reuse needs all of the following: no queued changes, an empty value, and an active
            // request that is still current and was itself for empty text. In that case the
            // running load already returns the list needed, so only the visible state is reset.
            bool canReuseEmptyRequest = !notify
                && string.IsNullOrEmpty(text)
                && _activeFetchRequestId != 0
                && _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration)
                && string.IsNullOrEmpty(_activeFetchText);
            if (canReuseEmptyRequest) {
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
                if (notify) Dispatch(new ComboActionEventArgs {
                    Action = ComboAction.DataFetching
                });
                log.Debug("Reuse active empty lookup request {0}", _activeFetchRequestId);
                return;
            }
            // Discards any load in flight for the previous cell. SetState(NA) is needed as well,
            // so that Dispatch does not drop the next DataFetching behind a fetch that no longer
            // counts.
            Interlocked.Increment(ref _fetchGeneration);
            SetState(ComboAction.NA);
            CurrentStateValue = text;
            CurrentPendingSetValue = false;
            _SelectedItem = null;
            _hasPreviewSelection = false;
            _SelectedRow = null;
            txtCode.Text = text;
            txtName.Text = string.Empty;
            if (string.IsNullOrEmpty(text)) {
                _BindingSource.RemoveFilter();
                _SelectedRow = null;
                dropdown.g.ClearSelection();
                if (notify) Dispatch(new ComboActionEventArgs {
                    Action = ComboAction.DataFetching
                });
            }
            else {
                // For the value "K02" this marks the table to come as loaded by value, marks the
                // value pending, and fetches with "K02". OnDataFetched then resolves it through
                // OnDone.
                _isLoadedByValue = !string.IsNullOrEmpty(text);
                CurrentPendingSetValue = true;
                log.Debug("Set edit value [{0}] using FetchData, requests: {1}", text, _fetchGeneration);
                Dispatch(new ComboActionEventArgs {
                    Action = ComboAction.DataFetching,
                    Value = text,
                    RetryForChangedText = true
                });
            }
        }
        /// <summary>
        /// Writes CurrentStateValue into txtCode and clicks the drop button, so btnDropDown_Click
        /// opens the popup with the full list or closes it if it is open.
        /// </summary>
        private ComboAction OnStartEdit(ComboActionEventArgs e) {
            SetState(e.Action);
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(() => {
                    txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
                    btnDropDown.PerformClick();
                }));
            }
            else {
                txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
                btnDropDown.PerformClick();
            }
            return CurrentState;

        }
        /// <summary>
        /// Starts a load. The search text is read from the UI, or taken from e.Value when given,
        /// with an empty string meaning the whole list. A request with the same text as the current
        /// in-flight one is skipped. The new generation becomes the request id, and the text is
        /// kept in _lastFetchedText so later code can tell whether the user typed on.
        /// </summary>
        private void OnDataFetching(ComboActionEventArgs e) {
            if (CurrentState == ComboAction.DataFetching) {
                return;
            }
            
            SetState(e.Action);
            var request = ReadLoadRequest();
            if (e.Value != null) {
                request.SearchText = e.Value;
            }
            // For example, typing "AB" again while request 7 for "AB" is running and the
            // generation is still 7 leaves request 7 to finish alone.
            if (_activeFetchRequestId != 0 &&
                _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration) &&
                string.Equals(_activeFetchText, request.SearchText, StringComparison.Ordinal)) {
                log.Debug("Skip duplicate lookup request [{0}], active request {1}", request.SearchText, _activeFetchRequestId);
                return;
            }
            var requestId = Interlocked.Increment(ref _fetchGeneration);
            _lastFetchedText = request.SearchText;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            _activeFetchRequestId = requestId;
            _activeFetchText = request.SearchText;
            FetchDataAsync(e, requestId, request, stopwatch);
        }

        /// <summary>
        /// Runs DoLoadData on the thread pool with force set, so it always queries instead of
        /// returning the current table. The result goes back through DispatchFetchedOnUiThread,
        /// which then owns the table. Clearing the local afterwards keeps the catch blocks from
        /// disposing a table already handed over.
        /// </summary>
        private async void FetchDataAsync(ComboActionEventArgs request, long requestId, SydaraComboLoadRequest loadRequest, Stopwatch stopwatch) {
            DataTable table = null;
            try {
                table = await Task.Run(() 
                    => DoLoadData(true, loadRequest), 
                    cancellationToken.Token);
                stopwatch.Stop();
                log.Info("Search text: [{0}], fetched data in {1} seconds", loadRequest.SearchText, stopwatch.Elapsed.TotalSeconds);

                var fetchedArgs = new ComboActionEventArgs {
                    Action = ComboAction.DataFetched,
                    Table = table,
                    RequestId = requestId,
                    Value = request.Value,
                    RetryForChangedText = request.RetryForChangedText
                };
                DispatchFetchedOnUiThread(fetchedArgs);
                table = null;
            }
            catch (OperationCanceledException) {
                // Cancellation comes from Dispose. No DataFetched is sent, so only a table loaded
                // before the exception is released.
                table?.Dispose();
            }
            catch (Exception ex) {
                table?.Dispose();
                log.Error("Lookup fetch failed for search text [{0}]: {1}", loadRequest.SearchText, ex);
                // A failed load still sends DataFetched, without a table. Otherwise CurrentState
                // would stay DataFetching and Dispatch would drop every later fetch.
                DispatchFetchedOnUiThread(new ComboActionEventArgs {
                    Action = ComboAction.DataFetched,
                    RequestId = requestId,
                    Value = request.Value,
                    RetryForChangedText = request.RetryForChangedText
                });
            }
        }

        /// <summary>
        /// Delivers a result to OnDataFetched on the UI thread, or disposes its table when the
        /// control is gone. Disposal is checked again inside the posted delegate, because the
        /// control can be disposed between BeginInvoke and the run. A missing handle or a failed
        /// BeginInvoke also disposes the table.
        /// </summary>
        private void DispatchFetchedOnUiThread(ComboActionEventArgs fetchedArgs) {
            MethodInvoker dispatchAction = new MethodInvoker(() => {
                if (IsDisposed || Disposing) {
                    fetchedArgs.Table?.Dispose();
                    return;
                }
                Dispatch(fetchedArgs);
            });

            if (IsDisposed || Disposing) {
                fetchedArgs.Table?.Dispose();
                return;
            }
            if (this.InvokeRequired) {
                if (!IsHandleCreated) {
                    fetchedArgs.Table?.Dispose();
                    return;
                }
                try {
                    this.BeginInvoke(dispatchAction);
                }
                catch (InvalidOperationException) {
                    fetchedArgs.Table?.Dispose();
                }
            }
            else {
                dispatchAction();
            }
        }
        /// <summary>
        /// Applies a load result. A result whose RequestId is no longer the current generation is
        /// disposed, and CurrentState is left unchanged. For a current result the active-request
        /// markers are cleared, the table is bound and owned, and then one of three things happens:
        /// a pending value is resolved, the show-all highlight is applied, or the list is filtered
        /// again for text typed since the request.
        /// </summary>
        private ComboAction OnDataFetched(ComboActionEventArgs e) {
            if (e.RequestId != Interlocked.Read(ref _fetchGeneration)) {
                if (_activeFetchRequestId == e.RequestId) {
                    _activeFetchRequestId = 0;
                    _activeFetchText = null;
                }
                log.Debug("Ignore stale fetch result {0}, current request {1}", e.RequestId, Interlocked.Read(ref _fetchGeneration));
                e.Table?.Dispose();
                return CurrentState;
            }
            _activeFetchRequestId = 0;
            _activeFetchText = null;
            var showAllSelectionValue = _gridShowAllSelectionValue;
            // Show-all applies when ShowGridSearchDropdown left a code to highlight and this load
            // was for the whole list.
            var isShowAllRequest = showAllSelectionValue != null && string.IsNullOrEmpty(e.Value);
            // A retry is needed when the user's text has changed since the request was sent. If
            // request "A" returns while txtCode already holds "AB", the rows for "A" are bound and
            // filtered, then FilterData runs for "AB".
            var retryForLatestText = !isShowAllRequest &&
                (e.Value == null || e.RetryForChangedText) &&
                !string.Equals(txtCode.Text, _lastFetchedText, StringComparison.Ordinal);
            // Leaving DataFetching before any rebinding or FilterData call lets the follow-up
            // fetch pass Dispatch.
            SetState(e.Action);
            if (e.Table != null) {
                // When the previous table was a single by-value result, its selected row is
                // carried into the new list so the selection is not lost.
                if (_isLoadedByValue) {
                    _SelectedRow = IncludeSelectedRow(e.Table, _SelectedRow);
                }
                _isLoadedByValue = !string.IsNullOrEmpty(e.Value) && !retryForLatestText;
                UpdateHasMoreData(e.Table);
                DoSetDataSource(e.Table, true);
                // A pending value is resolved only when no retry or show-all is due. Otherwise the
                // selection is cleared and the list is just filtered by the text that was fetched.
                if (CurrentPendingSetValue && !retryForLatestText && showAllSelectionValue == null) {
                    return this.OnDone();
                }
                if (retryForLatestText) {
                    CurrentPendingSetValue = false;
                    _SelectedItem = null;
                    _SelectedRow = null;
                }
                SetFilter(_lastFetchedText);
            }
            // A show-all value is waiting but this result was for some other text. The show-all
            // filter is run again, which fetches the full list when the table cannot serve it.
            if (showAllSelectionValue != null && !isShowAllRequest) {
                CurrentPendingSetValue = false;
                FilterData(showAll: true);
                return CurrentState;
            }
            if (isShowAllRequest) {
                CurrentPendingSetValue = false;
                SetFilter(string.Empty);
                HighlightDropdownValue(showAllSelectionValue);
                _gridShowAllSelectionValue = null;
            }
            // OnDataFetched normally runs on the UI thread through DispatchFetchedOnUiThread, so
            // the filter is applied at once. The BeginInvoke branch covers a call from another
            // thread.
            Action applyLatestFilter = new Action(() => {
                if (retryForLatestText) {
                    FilterData();
                }
            });
            if (this.InvokeRequired) {
                this.BeginInvoke(applyLatestFilter);
            }
            else {
                applyLatestFilter();
            }
            return CurrentState;
        }

        /// <summary>
        /// Returns the row in the new table whose value matches the selected one, compared as text
        /// and ignoring case. When the new table has no such row, copies the columns the two tables
        /// share into a new row inserted at index 0. For example, "K02" missing from a 50-row page
        /// gives 51 rows with "K02" first.
        /// </summary>
        private DataRow IncludeSelectedRow(DataTable table, DataRow selectedRow) {
            if (table == null || selectedRow == null || !table.Columns.Contains(ValueColumnName) || !selectedRow.Table.Columns.Contains(ValueColumnName)) {
                return selectedRow;
            }
            var selectedValue = Fields.ToText(selectedRow[ValueColumnName]);
            DataRow existing = table.AsEnumerable().FirstOrDefault(row => string.Equals(Fields.ToText(row[ValueColumnName]), selectedValue, StringComparison.OrdinalIgnoreCase));
            if (existing != null) {
                return existing;
            }
            DataRow inserted = table.NewRow();
            foreach (DataColumn column in table.Columns) {
                if (selectedRow.Table.Columns.Contains(column.ColumnName)) {
                    inserted[column.ColumnName] = selectedRow[column.ColumnName];
                }
            }
            table.Rows.InsertAt(inserted, 0);
            return inserted;
        }
        /// <summary>
        /// Only records the value and state. No UI changes here.
        /// </summary>
        private ComboAction OnSelectionChanged(ComboActionEventArgs e) {
            SetState(e.Action);
            CurrentStateValue = e.Value;
            return CurrentState;
        }



        /// <summary>
        /// Resolves CurrentStateValue against the current table. An empty value clears both boxes
        /// and shows the whole list. A non-empty value is matched with GetResolveFilterExp, and the
        /// current row of that filtered view is taken as the selection through g_ItemSeleted.
        /// </summary>
        private ComboAction OnDone() {
            bool editing = false;
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(() => {
                    editing = dropdown.Visible;
                    // Rebinds _DataSource when nothing is bound yet or when the table holds
                    // by-value rows. This also runs the blank-row logic of DoSetDataSource again.
                    if (_BindingSource.DataSource == null || _isLoadedByValue) {
                        DoSetDataSource(_DataSource);
                    }
                }));
            }
            else {
                editing = dropdown.Visible;
                if (_BindingSource.DataSource == null || _isLoadedByValue) {
                    DoSetDataSource(_DataSource);
                }
            }

            CurrentPendingSetValue = false;
            if (string.IsNullOrEmpty(CurrentStateValue)) {
                _SelectedItem = null;
                if (this.InvokeRequired) {
                    this.Invoke(new MethodInvoker(() => {
                        txtName.Text = "";
                        txtCode.Text = "";
                    }));
                }
                else {
                    txtName.Text = "";
                    txtCode.Text = "";
                }
                SetFilter(this.CurrentStateValue);

            }
            else {
                // Trong grid đang nhập, không được rọt trắng khi phần dropdown đang visible:
                // rọt trắng bind lại _DataSource vào dropdownGrid → rơi rụng lựa chọn
                if (IsInGrid && popup.Visible) {
                    CurrentPendingSetValue = false;
                    _SelectedItem = null;
                    _SelectedRow = null;
                    SetFilter(CurrentStateValue);
                    return CurrentState;
                }
                // Matches the code exactly when such a row exists; otherwise, for string columns,
                // the name containing the text or the code starting with it. The current row of the
                // filtered view is then taken as the selection.
                _BindingSource.Filter = GetResolveFilterExp(CurrentStateValue);
                // Nothing matched. In view or after-save modes the value is fetched directly with
                // LoadByValue. That call dispatches SetValue itself, so resolution runs again
                // inside it, and this call stops if LoadByValue left no table. In editable modes
                // the selection stays empty.
                if (_BindingSource.Count == 0 && _DataSource != null) {
                    if (IsReadOnlyLookupMode) {
                        LoadByValue(CurrentStateValue, null);
                        if (_DataSource == null)
                            return CurrentState;
                    }
                    else {
                        _SelectedItem = null;
                        CurrentPendingSetValue = false;
                        return CurrentState;
                    }
                }
                g_ItemSeleted();

                // Still nothing selected, so the value stays pending and the next DataFetched
                // retries the resolution.
                if (_SelectedItem == null) {
                    CurrentPendingSetValue = true;
                    return CurrentState;
                }
            }
            if (dropdown.g.Visible) {
                if (this.InvokeRequired) {
                    this.Invoke(new MethodInvoker(() => { this.Refresh(); }));
                }
                else
                    this.Refresh();
            }

            return CurrentState;
        }

        /// <summary>
        /// Set lookup cho cbo ngay trong form nhập liệu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DoSetLookup(object sender, SetLookupEventArgs e) {
            ResetAutoFetchMode();
            SydaraLookup lookup = e.Lookup;
            if (lookup == null && e.LookupKey != null)
                lookup = Sydara.Lookups.LookupRegistry.Create(e.LookupKey);
            if (this.lookup == null || e.LookupKey != null) {
                this.lookup = lookup;
            }
            
            if (this.lookup != null) {
                if (this.lookup.ConfigureCombo != null) {
                    if (this.InvokeRequired) {
                        this.Invoke(new MethodInvoker(() => {
                            CallConfigureCombo();
                        }));
                    }
                    else {
                        CallConfigureCombo();
                    }
                }
            }
        }

        private bool ShouldAutoLoadData() {
            if (!IsHandleCreated)
                return false;

            if (!Visible) {
                log.Debug("Skip auto load for hidden combobox {0}", Name);
                return false;
            }

            for (Control parent = Parent; parent != null; parent = parent.Parent) {
                if (!parent.Visible) {
                    log.Debug("Skip auto load for hidden parent combobox {0}", Name);
                    return false;
                }
            }

            return true;
        }

        private void CallConfigureCombo() {
            try {
                lookup.ConfigureCombo(this);
            }
            catch (Exception ex) {
                log.Error("Error configure combo: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Lays out the parts in one of two arrangements. With LabelHorizontal the label is a strip
        /// across the top and the boxes sit below it. Otherwise the label takes VisibleLabelWidth
        /// on the left. For a 395-wide control with a visible 85-wide label and _aaCodeWidth 110,
        /// txtCode starts at x 85, txtName starts at 195 with width 200, and the button sits 2
        /// pixels from the right edge.
        /// </summary>
        protected override void SetControlLocation() {
            btnDropDown.Margin = new Padding(0, 0, 0, 0);
            btnDropDown.Padding = new Padding(0);
            btnDropDown.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            if (LabelHorizontal) {
                lblLabel.Visible = true;
                lblLabel.Width = this.Width;
                lblLabel.Location = new Point(0, 0);
                lblLabel.Height = LabelHeight - 2;
                txtCode.Location = new Point(0, LabelHeight);
                txtCode.Height = this.Height - LabelHeight;
                txtName.Height = txtCode.Height;

                if (_ShowName) {
                    txtCode.Width = _aaCodeWidth;
                    // In the horizontal layout the name box starts one pixel inside the code box's
                    // right edge, and its width is the control width minus the code width.
                    txtName.Location = new Point(txtCode.Location.X + txtCode.Width - 1, txtCode.Location.Y);
                    int wName = this.Width - txtCode.Width;
                    txtName.Size = new Size(wName, txtName.Size.Height);
                }
                else {
                    txtName.Visible = false;
                    txtCode.Width = this.Width;
                }
                lblLabel.BringToFront();
                btnDropDown.Size = new Size(txtCode.Height, txtCode.Height - 2); ;
                btnDropDown.Location = new Point(Width - btnDropDown.Width - 3, txtName.Location.Y + 1);
            }
            else {
                lblLabel.Visible = !EffectiveHideLabel && aaLabelWidth > 0;
                lblLabel.Width = VisibleLabelWidth;
                if (VisibleLabelWidth > 0) {
                    // Đang hiển thị label
                    txtCode.Location = new Point(VisibleLabelWidth, 0);
                }
                else {
                    // Ẩn label
                    txtCode.Location = new Point(0, 0);
                }

                if (_ShowName) {
                    txtCode.Width = _aaCodeWidth;
                    txtName.Location = new Point(txtCode.Right, txtCode.Location.Y);
                    int wName = this.Width - txtCode.Right;
                    txtName.Size = new Size(wName, txtName.Size.Height);
                }
                else {
                    txtName.Visible = false;
                    txtCode.Width = this.Width - VisibleLabelWidth;
                }

                if (VisibleLabelWidth > 0) {
                    btnDropDown.Size = new Size(txtCode.Height - 2, txtCode.Height - 2); ;
                    btnDropDown.Location = new Point(Width - btnDropDown.Width - 2, txtName.Location.Y + 1);
                }
                else {
                    btnDropDown.Size = new Size(txtCode.Height - 2, txtCode.Height - 2); ;
                    btnDropDown.Location = new Point(this.Width - btnDropDown.Width - 2, txtName.Location.Y + 1);
                }
                txtCode.Height = this.Height - 1;
                txtName.Height = this.Height - 1;
            }
            this.Invalidate();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The popup wraps dropdown, and AutoClose is turned off. Closing is left to Timer1_Tick,
        /// the key handlers and row selection.
        /// </summary>
        private void InitializePopup() {
            popup = new PopupEditor(dropdown);
            popup.AutoClose = false;
        }
        /// <summary>
        /// Set by the LookupKey setter, or by SetupIfAny when it finds a key. SetupIfAny consumes
        /// it once through DoSetLookup.
        /// </summary>
        bool pendingInitLookup = false;
        /// <summary>
        /// Assign Datasource cho combo
        /// </summary>
        /// <param name="table"></param>
        private void DoSetDataSource(DataTable table, bool ownsTable = false) {
            try {
                // With aaInsertRowNull, an empty table gets one row with empty value and display
                // columns. For a non-empty table, the first row's value decides whether another
                // such row is inserted at the top. Errors here are logged and binding continues.
                if (aaInsertRowNull && table != null) {
                    if (table.Rows.Count <= 0) {
                        var row = table.NewRow();
                        CoreCols.SetValue(ValueColumnName, row, "");
                        CoreCols.SetValue(DisplayColumnName, row, "");
                        table.Rows.Add(row);
                    }
                    else {
                        var val = CoreCols.GetString(ValueColumnName, table.Rows[0]);
                        if (string.IsNullOrEmpty(val)) {
                            var row = table.NewRow();
                            CoreCols.SetValue(ValueColumnName, row, "");
                            CoreCols.SetValue(DisplayColumnName, row, "");
                            table.Rows.InsertAt(row, 0);
                        }
                    }
                }
            }
            catch (Exception ex) {
                log.Error("Insert empty error: {0}", ex.Message);
            }
            var oldTable = _DataSource;
            var disposeOldTable = _ownsDataSource && oldTable != null && !ReferenceEquals(oldTable, table);
            // The cached filter columns belong to the old table, so GetFilterColumns must rebuild
            // them for a new one.
            if (!ReferenceEquals(oldTable, table)) {
                FilterColumns.Clear();
            }
            _DataSource = table;
            _ownsDataSource = ownsTable || (ReferenceEquals(oldTable, table) && _ownsDataSource);
            _BindingSource.Sort = null;
            if (dropdown.g.InvokeRequired) {
                dropdown.g.Invoke(new MethodInvoker(() => {
                    _BindingSource.DataSource = table;
                }));
            }
            else
                _BindingSource.DataSource = table;
            if (disposeOldTable) {
                if (_SelectedRow != null && ReferenceEquals(_SelectedRow.Table, oldTable)) {
                    _SelectedRow = null;
                }
                oldTable.Dispose();
            }
            ScrollRow();
        }

        /// <summary>
        /// When the popup is open, reads FirstDisplayedScrollingRowIndex and writes it back after
        /// rebinding. The index is checked against RowCount because the new table can be shorter.
        /// Exceptions are swallowed because the grid handle can be destroyed meanwhile.
        /// </summary>
        private void ScrollRow() {
            if (dropdown == null || !dropdown.Visible)
                return;

            // 1) Đọc FirstDisplayedScrollingRowIndex trên UI thread
            int idxScroll = -1;
            if (dropdown.g.InvokeRequired) {
                dropdown.g.Invoke(new MethodInvoker(() => {
                    // guard thêm 1 lần nữa trên UI thread
                    if (dropdown.g != null && dropdown.g.IsHandleCreated) {
                        try {
                            idxScroll = dropdown.g.FirstDisplayedScrollingRowIndex;
                        }
                        catch { /* handle vẫn có thể bị destroy giữa chừng */ }
                    }

                    // 2) Gán lại cũng chạy trên UI thread
                    if (idxScroll >= 0 && dropdown != null && dropdown.g != null && idxScroll < dropdown.g.RowCount) {
                        try {
                            dropdown.g.FirstDisplayedScrollingRowIndex = idxScroll;
                        }
                        catch { }
                    }
                }));
            }
            else {
                if (dropdown.g != null && dropdown.g.IsHandleCreated) {
                    try {
                        idxScroll = dropdown.g.FirstDisplayedScrollingRowIndex;
                    }
                    catch { }
                }

                if (idxScroll >= 0 && dropdown != null && dropdown.g != null && idxScroll < dropdown.g.RowCount) {
                    try {
                        dropdown.g.FirstDisplayedScrollingRowIndex = idxScroll;
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region Properties

        public void WithComboKey(string key) {
            defaultComboKey = key;
        }

        /// <summary>
        /// Stores a column layout used as the fourth fallback in GetColViews, after the two
        /// ViewProvider lookups and the lookup's own columns.
        /// </summary>
        public void WithColumns(string colNames ,string colHeaders,string colWidths) {
            
            defaultColView = SydaraLookup.WithCols(colNames, colHeaders, colWidths);
        }

        public void WithHeaderWidth(string colHeaders, string colWidths) { 
            defaultColView = SydaraLookup.WithColsDefault( colHeaders, colWidths);
        }
        /// <summary>
        /// Reads the saved dropdown column settings for GridName. When none exist, it builds them
        /// with GetColViews, saves them and reads them back. Otherwise it appends a row for each
        /// hidden column in the in-memory _columns, so the result also lists columns that are not
        /// shown.
        /// </summary>
        public DataTable GetSettingColumns() {
            var formName = this.GridName;
            DataTable table =  GridDefDb.GetSettingComboGrid(formName);
            if (DataUtil.IsEmpty(table)) {
                _columns = GetColViews();
                GridDefDb.SaveGridView(this.GridName, _columns, false);
                table = GridDefDb.GetSettingComboGrid(formName);
            }
            else {
                foreach (var col in _columns.Where(c => !c.Visible)) {
                    var newcol = table.NewRow();
                    newcol["ColName"] = col.ColName;
                    newcol["DisplayIndex"] = col.DisplayIndex;
                    newcol["Title"] = col.Title;
                    newcol["ColSize"] = col.ColSize;
                    newcol["Format"] = col.Format;
                    newcol["Visible"] = col.Visible;
                    table.Rows.Add(newcol);
                }
            }
            return table;
        }

        List<ColView> _columns = new List<ColView>();
        List<ColView> defaultColView = new List<ColView>();
        /// <summary>
        /// Returns the first non-empty column list in this order: ViewProvider by GridName,
        /// ViewProvider by defaultComboKey, the lookup, a copy of defaultColView, and saved grid
        /// settings. Last come the default code-and-name pair (when there is no table or the table
        /// has exactly two columns) or columns generated from the table.
        /// </summary>
        private List<ColView> GetColViews() {
            var cols = PrineVo.Forms.ViewProvider.Instance?.GetComboCol(this.GridName);
            if (cols != null && cols.Count > 0)
                return cols;
            if (defaultComboKey != null)
                cols = PrineVo.Forms.ViewProvider.Instance?.GetComboCol(defaultComboKey);
            if (cols != null && cols.Count > 0)
                return cols;
            if (Lookup != null)
                cols = Lookup.GetColViews();
            if (cols != null && cols.Count > 0)
                return cols;
            if (defaultColView.Count > 0)
                return new List<ColView>(defaultColView);
            cols = GridDefDb.GetComboGrid(this.GridName);
            if (cols != null && cols.Count > 0)
                return cols;

            if (_DataSource == null || _DataSource.Columns.Count == 2)
                return SydaraLookup.GetDefaultCodeName();
            return SydaraLookup.GetFromTable(_DataSource);
        }                

        /// <summary>
        /// Returns copies, so callers can edit the list without changing the rendered columns.
        /// </summary>
        public List<ColView> ToColViews() {
            return _columns.Select(c => new ColView {
                DisplayIndex = c.DisplayIndex,
                ColName = c.ColName,
                ColSize = c.ColSize,
                Title = c.Title,
                Format = c.Format,
                Visible = c.Visible
            }).ToList();
        }

        /// <summary>
        /// Cho phép tải lại những cột khi có sự thay đổi cấu hình
        /// </summary>
        public void ReloadColumns() {
            // Clearing first makes RenderGridInternal rebuild from GetColViews instead of keeping
            // the old list.
            _columns.Clear();
            DoRenderGrid();
        }

        /// <summary>
        /// Chịu trách nhiệm tạo datasource và hiển thị lên giao diện người dùng
        /// </summary>
        private void DoRenderGrid() {
            try {               
                var g = this.dropdown.g;
                if (g.InvokeRequired) {
                    g.Invoke(new MethodInvoker(() => {
                        RenderGridInternal();
                    }));
                }
                else {
                    RenderGridInternal();
                }
            }
            catch (Exception ex) {
                log.Error("Error render combo: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the columns of dropdown.g from GetColViews, ordered by DisplayIndex, on every
        /// popup open. A ColSize of 0 becomes 100. _DropDownWidth is 50 plus the visible widths, so
        /// visible columns of 100 and 200 give 350, and ShowPopup adds 20 more.
        /// </summary>
        private void RenderGridInternal() {
            var g = this.dropdown.g;
            _columns = GetColViews();
            if (_columns != null && _columns.Count > 0) {
                g.AutoGenerateColumns = false;
                g.Columns.Clear();
                int width = 50;
                foreach (ColView col in _columns.OrderBy(c => c.DisplayIndex)) {
                    var column = new DataGridViewTextBoxColumn {
                        Name = col.ColName,
                        DataPropertyName = col.ColName,
                        HeaderText = string.IsNullOrEmpty(col.Title) ? col.ColName : col.Title,
                        Width = col.ColSize > 0 ? col.ColSize : 100,
                        Visible = col.Visible
                    };
                    if (UseStatus)
                        column.Visible = false;
                    if (!string.IsNullOrEmpty(col.Format))
                        column.DefaultCellStyle.Format = col.Format;

                    g.Columns.Add(column);
                    if(column.Visible)
                        width += column.Width;
                }
                _DropDownWidth = width;
                // When the configured visible sizes add up to less than the grid width, the last
                // visible column is stretched to fill the gap minus 5, and the new size is written
                // back to _columns. For a grid 300 wide with sizes 100 and 120, the last column
                // becomes 120 + 80 - 5 = 195.
                int totalWidth = _columns.Where(c => c.Visible).Sum(c => c.ColSize);
                if (totalWidth < g.Width && g.Columns.Count > 0) {
                    DataGridViewColumn lastCol = g.Columns.Cast<DataGridViewColumn>().LastOrDefault(c=>c.Visible);
                    if (lastCol != null) {
                        var w = lastCol.Width;
                        lastCol.Width = g.Width - totalWidth + w - 5;
                        var lastCm = _columns.LastOrDefault(c => c.Visible);
                        if (lastCm != null) lastCm.ColSize = lastCol.Width;
                    }
                }
            }
            else {
                g.AutoGenerateColumns = true;
            }
            // Cells change only through code, so a click in the list selects a row and does not
            // edit it.
            g.EditMode = DataGridViewEditMode.EditProgrammatically;
            
        }

        /// <summary>
        /// Opens the list. Outside a grid it requires AllowEdit. It resolves any pending lookup,
        /// wires the add-new and list handlers once, rebuilds the columns and sizes the popup
        /// before showing it under txtCode. timer1 then closes the popup once the mouse and focus
        /// have left every part.
        /// </summary>
        private void ShowPopup() {
            if (!AllowEdit && !IsInGrid)
                return;
            SetupIfAny();
            if (!isAttached) {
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

        bool isAttached = false;
        /// <summary>
        /// Wires the lookup's add-new form and list form into this combo. Nothing is wired when
        /// neither Lookup nor LookupKey yields a lookup. After the add-new form returns a row, the
        /// combo is cleared, and StartEdit runs with the new code, which is also written to the
        /// grid editor when in a grid.
        /// </summary>
        private void AttachCombo(SydaraComboBox cbo) {
            var lookup = cbo.Lookup;
            if (lookup == null) {
                lookup = LookupRegistry.Create(cbo.LookupKey);
            }
            if (lookup == null)
                return;

            cbo.aaVisibleAddNew = lookup.VisibleAddNew;
            cbo.aaClickAddNew += (ss, ee) => {
                lookup.ShowFormAddNew(dr => {
                    if (dr == null)
                        return;
                    string valueCol = string.IsNullOrEmpty(cbo.OnAddNewField) ? 
                                        cbo.ValueColumnName : cbo.OnAddNewField;
                    var newValue = CoreCols.GetString(valueCol, dr);
                    cbo.Clear();
                    cbo.StartEdit(newValue);
                    if (cbo.CurrentGrid != null)
                        cbo.CurrentGrid.EditorText = newValue;
                });
            };
            cbo.TruyVanDMClick += (sss, eee) => {
                lookup.ShowFormList();
            };
        }

        /// <summary>
        /// Adds a TruyVanDMClick handler that opens a form built from the given type. Having a
        /// handler also makes ShowPopup show the matching button.
        /// </summary>
        public void WithOpenDanhMuc(Type type) {
            this.TruyVanDMClick += (s, e) => {
                MainUI.OpenMenu(this.FindForm(), () => DmChungLoader.NewForm(type), false);
            };
        }

        #endregion

        #region UI events
        /// <summary>
        /// Filters the popup list for txtCode, or for nothing when showAll is set, and fetches when
        /// the loaded table cannot serve the text. In local mode a loaded list is filtered in
        /// memory, and a missing or by-value table triggers a full-list fetch. In remote mode the
        /// table is reused only when the text equals _lastFetchedText and the table has rows or a
        /// matching selected row.
        /// </summary>
        private void FilterData(bool showAll = false) {
            _fetchLimit = AutoLocalRowThreshold;
            if (FilterLookupLocally) {
                var hasLoadedPreviewRows = _DataSource != null && _DataSource.Rows.Count > 0 && !_isLoadedByValue;
                if (hasLoadedPreviewRows) {
                    FilterLocalData(showAll);
                }
                else {
                    Dispatch(new ComboActionEventArgs {
                        Action = ComboAction.DataFetching,
                        Value = string.Empty,
                        RetryForChangedText = true
                    });
                }
                return;
            }
            try {
                var filter = showAll ? string.Empty : txtCode.Text;
                // For example, with _lastFetchedText "AB" and txtCode "ABC", the texts differ and
                // a fetch is started. An empty filter or a by-value table always fetches.
                var hasLoadedRows = !string.IsNullOrEmpty(filter) &&
                    _DataSource != null && _DataSource.Rows.Count > 0 &&
                    !_isLoadedByValue;
                var shouldFallbackToFetch = !hasLoadedRows || !string.Equals(filter, _lastFetchedText, StringComparison.Ordinal);
                if (!shouldFallbackToFetch) {
                    if (_DataSource.Columns.Contains(ValueColumnName)) {
                        var rows = _DataSource.Select(GetFilterExp(txtCode.Text));
                        // No row starts with the text. The table is still kept if the selected row
                        // has the text in any of its fields.
                        if (rows.Length == 0) {
                            if (dropdown.g.SelectedRows.Count > 0 && dropdown.g.SelectedRows[0].DataBoundItem is DataRowView row && row.Row != null) {
                                if (row.Row.ItemArray.Where(itm=>TalriRo.Fields.ToText(itm).Contains(txtCode.Text)).FirstOrDefault() != null) {
                                    shouldFallbackToFetch = false;
                                }
                                else 
                                    shouldFallbackToFetch = true;
                            }
                            else
                                shouldFallbackToFetch = true;
                        }
                    }
                    else {
                        if (!(dropdown.g.Rows.Count > 0))
                            shouldFallbackToFetch = true;
                    }
                }
                if (shouldFallbackToFetch) {
                    // An empty filter sends an empty Value and asks for a retry. Otherwise Value
                    // is null, so OnDataFetching reads the search text from txtCode.
                    Dispatch(new ComboActionEventArgs {
                        Action = ComboAction.DataFetching,
                        Value = string.IsNullOrEmpty(filter) ? string.Empty : null,
                        RetryForChangedText = string.IsNullOrEmpty(filter)
                    });
                }

                // The current table is filtered at once, even when a fetch was started. The
                // fetched rows replace these when they arrive.
                if (showAll) {
                    SetFilter("");
                }
                else {
                    SetFilter(txtCode.Text);
                    if (dropdown.g.Rows.Count > 0) dropdown.g.Rows[0].Selected = true;
                }

            }
            catch (Exception ex) {
                log.Error("Filter {0}", ex.Message);

            }

        }

        /// <summary>
        /// Filters only the rows already loaded. When not showing all, the first remaining row is
        /// selected so Enter picks it.
        /// </summary>
        private void FilterLocalData(bool showAll) {
            try {
                SetFilter(showAll ? string.Empty : txtCode.Text);
                if (!showAll && dropdown.g.Rows.Count > 0) {
                    dropdown.g.Rows[0].Selected = true;
                }
            }
            catch (Exception ex) {
                log.Error("Local filter {0}", ex.Message);
            }
        }

        /// <summary>
        /// Builds a prefix filter on the value column. For a string column, "AB" becomes "Code like
        /// 'AB%'" after DbFuncs.ParseQryString. A numeric column gets an equality when the text
        /// parses as a decimal, otherwise "1 = 0", which matches nothing. Empty text returns no
        /// filter. The caller must ensure _DataSource is not null.
        /// </summary>
        private string GetFilterExp(string filter) {
            var cond = (filter == null ? string.Empty : filter).Trim();
            if (string.IsNullOrEmpty(cond))
                return "";
            if(_DataSource.Columns.Contains(ValueColumnName)){
                var column = _DataSource.Columns[ValueColumnName];
                var condStr = DbFuncs.ParseQryString(cond);
                string whereCondition;
                if (column.DataType == typeof(string)) {
                    whereCondition = $"{ValueColumnName} like '{condStr}%'";
                }
                else {
                    whereCondition = decimal.TryParse(cond, out _) ?
                                    $"{ValueColumnName} = {cond}" : "1 = 0";
                }
                return whereCondition;
            }
            return "";

        }

        /// <summary>
        /// Builds a broad filter used to find a value. For string columns it matches the code
        /// exactly or, when the display column is a string, names containing the text, so "AB"
        /// gives "Code = 'AB' or Name like '%AB%'". Without a string display column it matches
        /// codes equal to or starting with the text. Numeric columns use the same equality or "1 =
        /// 0" rule as GetFilterExp.
        /// </summary>
        private string GetValueFilterExp(string value) {
            if (_DataSource == null || !_DataSource.Columns.Contains(ValueColumnName)) {
                return "";
            }
            var cond = (value == null ? string.Empty : value).Trim();
            if (string.IsNullOrEmpty(cond))
                return "";
            var column = _DataSource.Columns[ValueColumnName];
            if (column.DataType == typeof(string)) {
                var condStr = DbFuncs.ParseQryString(cond);
                if (_DataSource.Columns.Contains(DisplayColumnName) &&
                    _DataSource.Columns[DisplayColumnName].DataType == typeof(string)) {
                    return $"{ValueColumnName} = '{condStr}' or {DisplayColumnName} like '%{condStr}%'";
                }
                return $"{ValueColumnName} = '{condStr}' or {ValueColumnName} like '{condStr}%'";
            }
            else {
                return decimal.TryParse(cond, out _) ?
                                $"{ValueColumnName} = {cond}" : "1 = 0";
            }
        }


        /// <summary>
        /// Prefers an exact code match when one exists in the table. With rows "AB" and "ABC", the
        /// value "AB" returns only "AB", where the broad filter could also match "ABC" or any row
        /// whose name contains "AB".
        /// </summary>
        private string GetResolveFilterExp(string value) {
            var cond = (value == null ? string.Empty : value).Trim();
            if (!string.IsNullOrEmpty(cond) && _DataSource != null && _DataSource.Columns.Contains(ValueColumnName) &&
                _DataSource.Columns[ValueColumnName].DataType == typeof(string)) {
                var exact = $"{ValueColumnName} = '{DbFuncs.ParseQryString(cond)}'";
                if (_DataSource.Select(exact).Length > 0)
                    return exact;
            }
            return GetValueFilterExp(value);
        }

        #region User control Events
        /// <summary>
        /// Starts a resize when the left button goes down exactly on the bottom or right edge
        /// coordinate of dropdown.g in this control's client space, and records the start point and
        /// size.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) {
                Point clientPoint = this.PointToClient(Control.MousePosition);
                bool onResizeHotspot = (clientPoint.Y == dropdown.g.Bottom) || (clientPoint.X == dropdown.g.Right);
                if (onResizeHotspot) {
                    bIsResizing = true;
                    this.Cursor = Cursors.SizeAll;
                    oldPoint = e.Location;
                    oldSize = this.Size;
                }
            }
        }
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left) {
                //resize lai control                      
                CheckResetResize();
            }
        }
        /// <summary>
        /// The new size is the start size plus the mouse offset, so a 300×200 start dragged by (20,
        /// 10) becomes 320×210. A PopupEditor parent is set one pixel larger in each direction.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (bIsResizing) {
                int newHeight = oldSize.Height + (e.Location.Y - oldPoint.Y);
                int newWidth = oldSize.Width + (e.Location.X - oldPoint.X);
                if (newHeight != this.Height) {
                    this.Height = newHeight;
                    if (this.Parent is PopupEditor)
                        this.Parent.Height = newHeight + 1;
                }
                if (newWidth != this.Width) {
                    this.Width = newWidth;
                    if (this.Parent is PopupEditor)
                        this.Parent.Width = newWidth + 1;
                }
                CheckResetResize();
            }
        }

        /// <summary>
        /// Ends resizing once the pointer is no longer below the bottom of dropdown.g.
        /// </summary>
        private void CheckResetResize() {
            Point clientPoint = this.PointToClient(Control.MousePosition);
            bool onResizeHotspot =  (clientPoint.Y > dropdown.g.Bottom);
            if (!onResizeHotspot) {
                bIsResizing = false;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Filters the list over the table's filter columns, using BuildEqFilterQuery when
        /// FilterEqual is set and BuildFilterQuery otherwise. A filter that fails falls back to "1
        /// = 0", an empty list, and if even that fails, the filter is removed. The best match is
        /// highlighted afterwards.
        /// </summary>
        private void SetFilter(string filterText) {
            try {
                var filter = FilterEqual ? 
                        DbFuncs.BuildEqFilterQuery(filterText, GetFilterColumns()) : 
                        DbFuncs.BuildFilterQuery(filterText, GetFilterColumns());
                _BindingSource.Filter = filter;
                HighlightBestFilterMatch(filterText);


            }
            catch (Exception ex) {
                log.Error("Error setfilter {0}", ex.Message);
                try {
                    _BindingSource.Filter = "1 = 0";
                }
                catch {
                    _BindingSource.RemoveFilter();
                }
            }
        }

        /// <summary>
        /// Works only while the popup shows and the text is not blank. It highlights the first row
        /// whose code equals the text, ignoring case, or else the first row whose code starts with
        /// it. Only an exact match is previewed, showing its name. For the text "A" over rows "A1",
        /// "AB", "A1" is highlighted but nothing is previewed, and the name box is cleared.
        /// </summary>
        private void HighlightBestFilterMatch(string filterText) {
            if (!dropdown.Visible || string.IsNullOrWhiteSpace(filterText) || _DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
                return;
            var value = filterText.Trim();
            var rows = dropdown.g.Rows.Cast<DataGridViewRow>();
            var exactRow = rows.FirstOrDefault(row => {
                var data = row.DataBoundItem as DataRowView;
                return data != null && string.Equals(Fields.ToText(data.Row[ValueColumnName]), value, StringComparison.OrdinalIgnoreCase);
            });
            var matchedRow = exactRow ?? rows.FirstOrDefault(row => {
                var data = row.DataBoundItem as DataRowView;
                return data != null && Fields.ToText(data.Row[ValueColumnName]).StartsWith(value, StringComparison.OrdinalIgnoreCase);
            });
            if (matchedRow == null) {
                _SelectedItem = null;
                _SelectedRow = null;
                _hasPreviewSelection = false;
                txtName.Text = string.Empty;
                return;
            }
            dropdown.g.ClearSelection();
            matchedRow.Selected = true;
            var visibleCell = matchedRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
            if (visibleCell != null) {
                dropdown.g.CurrentCell = visibleCell;
            }
            if (exactRow != null && exactRow.DataBoundItem is DataRowView exactData) {
                PreviewSelectedRow(exactData.Row);
            }
            else {
                _SelectedItem = null;
                _SelectedRow = null;
                _hasPreviewSelection = false;
                txtName.Text = string.Empty;
            }
        }

        /// <summary>
        /// Makes a row the current selection without announcing it. The first and second columns
        /// stand in when the value or display column is missing. _hasPreviewSelection records that
        /// NotifyChanges is still owed, which g_ItemSeleted or TryCommitLoadedValue raises later.
        /// </summary>
        private void PreviewSelectedRow(DataRow row) {
            if (row == null || row.Table == null || row.Table.Columns.Count == 0) {
                return;
            }
            var valueCol = row.Table.Columns.Contains(ValueColumnName) ? ValueColumnName : row.Table.Columns[0].ColumnName;
            var nameCol = row.Table.Columns.Contains(DisplayColumnName) ? DisplayColumnName : (row.Table.Columns.Count > 1 ? row.Table.Columns[1].ColumnName : valueCol);
            var item = new SelectedCodeNameItem {
                Value = Fields.ToText(row[valueCol]),
                Text = Fields.ToText(row[nameCol])
            };
            foreach (var value in row.ItemArray) {
                item.ItemData.Add(Fields.ToText(value));
            }
            _SelectedRow = row;
            _SelectedItem = item;
            _hasPreviewSelection = true;
            txtName.Text = item.Text;
        }

        bool bIsResizing = false;
        Point oldPoint;
        Size oldSize;
        /// <summary>
        /// Cached column names used by SetFilter. GetFilterColumns fills the cache lazily from
        /// _DataSource and returns an empty list when there is no table, and DoSetDataSource clears
        /// it when the table changes.
        /// </summary>
        private List<string> FilterColumns = new List<string>();

        private List<string> GetFilterColumns() {
            if (FilterColumns.Count > 0 || _DataSource == null)
                return FilterColumns;
            FilterColumns.AddRange(DataUtil.GetFilterColumns(_DataSource));
            return FilterColumns;
        }

        /// <summary>
        /// Marshals synchronously to the UI thread before preparing the edit value.
        /// </summary>
        public void StartEditGrid(string value) {
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(() => {
                    SetGridEditValue(value);
                }));
            }
            else SetGridEditValue(value);
        }

        /// <summary>
        /// Used by grid editing to show the whole list with the cell's code highlighted. When the
        /// list can be shown without fetching, it highlights at once. Otherwise the code is left in
        /// _gridShowAllSelectionValue for OnDataFetched to highlight when the show-all result
        /// lands. The text is selected so the next keystroke replaces it.
        /// </summary>
        public void ShowGridSearchDropdown() {
            if (this.InvokeRequired) {
                this.BeginInvoke(new MethodInvoker(ShowGridSearchDropdown));
                return;
            }
            if (!IsInGrid || IsDisposed)
                return;
            if (!popup.Visible) {
                _gridShowAllSelectionValue = txtCode.Text;
                FilterDataImmediately(true);
                ShowPopup();
                if (CurrentState != ComboAction.DataFetching) {
                    HighlightDropdownValue(_gridShowAllSelectionValue);
                    _gridShowAllSelectionValue = null;
                }
            }
            txtCode.Focus();
            txtCode.SelectAll();
        }

        /// <summary>
        /// Selects the row whose code equals the value, ignoring case, moves the current cell to
        /// its first visible cell and scrolls it to the top. An empty value, an empty grid or no
        /// match only clears the selection.
        /// </summary>
        private void HighlightDropdownValue(string value) {
            var grid = dropdown.g;
            if (grid.Rows.Count == 0 || string.IsNullOrEmpty(value)) {
                grid.ClearSelection();
                return;
            }
            var matchedRow = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(row => {
                var item = row.DataBoundItem as DataRowView;
                return item != null && item.Row.Table.Columns.Contains(ValueColumnName) &&
                    string.Equals(Fields.ToText(item.Row[ValueColumnName]), value, StringComparison.OrdinalIgnoreCase);
            });
            if (matchedRow == null) {
                grid.ClearSelection();
                return;
            }
            grid.ClearSelection();
            matchedRow.Selected = true;
            var visibleCell = matchedRow.Cells
                .Cast<DataGridViewCell>()
                .FirstOrDefault(cell => cell.Visible);
            if (visibleCell != null) {
                grid.CurrentCell = visibleCell;
            }
            if (matchedRow.Index >= 0) {
                grid.FirstDisplayedScrollingRowIndex = matchedRow.Index;
            }
        }

        /// <summary>
        /// Empty counts as confirmed. Otherwise the selected item's value must match exactly, case
        /// included, and a previewed item also counts.
        /// </summary>
        public bool IsValueConfirmed(string value) {
            return string.IsNullOrEmpty(value) || (_SelectedItem != null && string.Equals(_SelectedItem.Value, value, StringComparison.Ordinal));
        }

        /// <summary>
        /// Discards any load in flight and sets the state to NA so new fetches pass Dispatch, then
        /// drops the selection. The text boxes keep their contents.
        /// </summary>
        public void CancelPendingFetch() {
            Interlocked.Increment(ref _fetchGeneration);
            SetState(ComboAction.NA);
            _activeFetchRequestId = 0;
            _activeFetchText = null;
            CurrentPendingSetValue = false;
            _SelectedItem = null;
            _SelectedRow = null;
            _hasPreviewSelection = false;
        }

        /// <summary>
        /// Returns the row of the broad value filter whose code equals the value, else its first
        /// row, which can be a match on the name. The exact, case-insensitive code comparison over
        /// the whole table is used only when that filter finds nothing or fails.
        /// </summary>
        private DataRow FindMatchingRow(DataTable table, string value) {
            if (table == null || string.IsNullOrEmpty(value) || !table.Columns.Contains(ValueColumnName))
                return null;

            try {
                var filter = GetValueFilterExp(value);
                if (!string.IsNullOrEmpty(filter)) {
                    var rows = table.Select(filter);
                    if (rows != null && rows.Length > 0)
                        return rows.FirstOrDefault(r => string.Equals(Fields.ToText(r[ValueColumnName]), value, StringComparison.OrdinalIgnoreCase)) ?? rows[0];
                }
            }
            catch (Exception ex) {
                log.Error("FindMatchingRow select error for [{0}]: {1}", value, ex.Message);
            }
            // Fallback used when the broad filter is empty, finds nothing or throws. A numeric
            // column given non-numeric text gets "1 = 0" and arrives here.
            return table.AsEnumerable().FirstOrDefault(row =>
                string.Equals(Fields.ToText(row[ValueColumnName]), value, StringComparison.OrdinalIgnoreCase));
        }

        private DataRow FindByValue(string value) {
            return FindMatchingRow(_DataSource, value);
        }

        /// <summary>
        /// Finds a row for the value and sets SelectedValue from that row's own value. Because
        /// FindMatchingRow can return a name match, the code chosen can differ from the text passed
        /// in. Letter case is taken from the table. Returns false and changes nothing when no row
        /// is found.
        /// </summary>
        public bool SetByValue(string value) {
            var row = FindByValue(value);
            if (row == null) {
                return false;
            }
            SelectedValue = Fields.ToText(row[ValueColumnName]);
            return true;
        }

        /// <summary>
        /// Confirms a value typed in a grid cell and returns whether it resolved. An empty value,
        /// or one already selected, succeeds, and an owed preview is announced. Otherwise the value
        /// is searched in the current table, and then through a synchronous load on the calling
        /// thread, which is bound only if it contains the value.
        /// </summary>
        public bool TryCommitLoadedValue(string value) {
            if (string.IsNullOrEmpty(value)) {
                return true;
            }
            if (IsValueConfirmed(value)) {
                if (_hasPreviewSelection) {
                    _hasPreviewSelection = false;
                    NotifyChanges();
                }
                return true;
            }
            var row = FindMatchingRow(_DataSource, value);
            if (row == null) {
                try {
                    var loadRequest = CreateLoadRequest(value, aaParaNameFilter, true);
                    var fetchedTable = DoLoadData(true, loadRequest);
                    if (fetchedTable != null) {
                        row = FindMatchingRow(fetchedTable, value);
                        if (row != null) {
                            DoSetDataSource(fetchedTable, true);
                        }
                    }
                }
                catch (Exception ex) {
                    log.Error("TryCommitLoadedValue load error for [{0}]: {1}", value, ex.Message);
                }
            }
            // No row anywhere, so any fetch in flight is cancelled and the selection is cleared.
            // The caller receives false.
            if (row == null) {
                CancelPendingFetch();
                return false;
            }
            // Previewing and then clearing the flag turns the row into a committed selection.
            // txtCode receives the row's own code and the change is announced.
            PreviewSelectedRow(row);
            _hasPreviewSelection = false;
            txtCode.Text = _SelectedItem.Value;
            NotifyChanges();
            return true;
        }
        /// <summary>
        /// Stops the debounce first, so a search queued for the previous cell's text cannot run.
        /// The flag is reset in finally, so an exception cannot leave typing searches disabled.
        /// </summary>
        private void SetGridEditValue(string value) {
            _preparingGridEdit = true;
            try {
                _searchDebounceTimer.Stop();
                SetEditValue(value);
            }
            finally {
                _preparingGridEdit = false;
            }
        }
        public void StartEdit(string value) {
            Dispatch(new ComboActionEventArgs() {
                Action = ComboAction.StartEdit,
                Value = value
            });
        }
        /// <summary>
        /// When set, the next key-up in txtCode that is not the grid Enter with the popup closed
        /// empties the text first.
        /// </summary>
        private bool _ClearOnShow = false;
        public void SetClearOnShow(bool value) {
            this._ClearOnShow = value;
        }
        /// <summary>
        /// Clears the selection and both boxes, and raises NotifyChanges only if SelectedValue was
        /// non-empty before, typed text included. The table, the filter and CurrentStateValue are
        /// left as they are.
        /// </summary>
        public void Clear() {
            bool hadValue = !string.IsNullOrEmpty(SelectedValue);
            _SelectedItem = null;
            _hasPreviewSelection = false;
            _SelectedRow = null;
            txtCode.Text = "";
            this.txtName.Text = "";
            if (hadValue) {
                NotifyChanges();
            }
        }
        /// <summary>
        /// Chọn dòng đầu tiên
        /// </summary>
        public void SelectFirstItem() {
            // Acts only when nothing is selected. A missing table is loaded synchronously first.
            // The value comes from the first row, read from the first entry in _columns when
            // columns are known, or else from ValueColumnName.
            if (string.IsNullOrEmpty(SelectedValue)) {

                if (_DataSource == null) {
                    LoadData(true);
                }
                if (_DataSource != null) {
                    if (_DataSource.Rows.Count > 0) {
                        var row = _DataSource.Rows[0];
                        SelectedValue = _columns.Count > 0 ? 
                            Fields.ToText(row[_columns.FirstOrDefault().ColName]) : 
                            Fields.ToText(row[ValueColumnName]);
                    }
                }
            }
        }

        /// <summary>
        /// Search text of the most recent request sent. FilterData and OnDataFetched compare
        /// txtCode with it to tell whether the user has typed since.
        /// </summary>
        private string _lastFetchedText = null;

        /// <summary>
        /// Reads txtCode, aaParaNameFilter and SelectedRow on the UI thread, using Invoke when
        /// called from a worker. A disposed control, a control without a handle, or a disposal
        /// during Invoke yields an empty-text request instead.
        /// </summary>
        private SydaraComboLoadRequest ReadLoadRequest() {
            if (this.IsDisposed) {
                return CreateLoadRequest(string.Empty, string.Empty, true);
            }
            if (this.InvokeRequired && this.IsHandleCreated) {
                SydaraComboLoadRequest request = null;
                try {
                    this.Invoke(new MethodInvoker(() => {
                        if (this.IsDisposed)
                            return;
                        request = CreateLoadRequest(txtCode.Text, aaParaNameFilter, SelectedRow == null);
                    }));
                }
                catch (ObjectDisposedException) {
                    return CreateLoadRequest(string.Empty, string.Empty, true);
                }
                return request ?? CreateLoadRequest(string.Empty, string.Empty, true);
            }
            if (this.InvokeRequired) {
                return CreateLoadRequest(string.Empty, string.Empty, true);
            }
            return CreateLoadRequest(txtCode.Text, aaParaNameFilter, SelectedRow == null);
        }

        /// <summary>
        /// Snapshot of the settings for one load. FetchMode passes the loader's previous decision
        /// back to it, and IsSelectedRowNull tells DoLoadData whether the current table can be
        /// reused.
        /// </summary>
        private SydaraComboLoadRequest CreateLoadRequest(string searchText, string filterParameterName, bool isSelectedRowNull) {
            return new SydaraComboLoadRequest {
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
                ControlName = Name
            };
        }

        private DataTable DoLoadData(bool force = false) {
            return DoLoadData(force, ReadLoadRequest());
        }

        /// <summary>
        /// Without force, an existing table with rows is returned as is when a row is selected.
        /// Otherwise the loader queries, and its reported fetch mode is stored for
        /// FilterLookupLocally.
        /// </summary>
        private DataTable DoLoadData(bool force, SydaraComboLoadRequest request) {
            if (!force && _DataSource != null && _DataSource.Rows.Count > 0 && !request.IsSelectedRowNull) {
                return _DataSource;
            }
            log.Info("Fetching data: searchText='{0}' (force={1}, filterColumn='{2}')", request.SearchText, force, request.FilterParameterName);
            var result = _dataLoader.Load(request);
            _autoFetchMode = result.FetchMode;
            return result.Table;
        }
        #endregion

        /// <summary>
        /// More rows are reported only for SQL sources (an SQL lookup, or SQL text in sqlParams
        /// without a lookup) in remote mode that returned at least _fetchLimit rows. With a limit
        /// of 200, 200 rows set it and 150 do not.
        /// </summary>
        private void UpdateHasMoreData(DataTable table) {
            var hasSql = (Lookup != null && Lookup.IsSQLLookup) || (Lookup == null && !sqlParams.IsEmpty && sqlParams.IsSQL);
            var isLocal = FilterLookupLocally;
            _hasMoreData = !isLocal && table != null && hasSql && table.Rows.Count >= _fetchLimit;
        }

        /// <summary>
        /// Shows the filtered row count and the "more" flag each time the list changes. The guard
        /// covers changes during disposal.
        /// </summary>
        private void BindingSource_ListChanged(object sender, ListChangedEventArgs e) {
            if (dropdown == null || dropdown.IsDisposed)
                return;
            dropdown.SetResultCount(_BindingSource.Count, _hasMoreData);
        }

        /// <summary>
        /// Loads synchronously on the calling thread and binds the result as an owned list. It does
        /// not touch the fetch generation, so a later async result can still replace it. Errors are
        /// logged.
        /// </summary>
        public void LoadData(bool force = false) {
            try {
                var data = DoLoadData(force);
                if (data != null) {
                    _isLoadedByValue = false;
                    UpdateHasMoreData(data);
                    DoSetDataSource(data, true);
                }
            }
            catch (Exception ex) {
                log.Error("Error loaddata {0}", ex.Message);
            }
        }
        #endregion

        #region Combobox events

        /// <summary>
        /// Handles the clear button. In remote mode, with no table, or with a by-value table, it
        /// fetches the whole list with the limit set to AutoLocalRowThreshold. A local list that is
        /// already loaded is only shown in full again.
        /// </summary>
        private void TxtDropdown_ClearClicked() {
            _searchDebounceTimer.Stop();
            var filterLocally = FilterLookupLocally;
            var allowLocalClear = !filterLocally || _DataSource == null || _isLoadedByValue;
            Clear();
            if (allowLocalClear) {
                _fetchLimit = AutoLocalRowThreshold;
                Dispatch(new ComboActionEventArgs {
                    Action = ComboAction.DataFetching,
                    Value = string.Empty,
                    RetryForChangedText = true
                });
            }
            else {
                FilterLocalData(true);
            }
        }

        /// <summary>
        /// Reacts only to typing by the user: txtCode focused and editable, not in grid preparation
        /// and not in view mode. Remote searches are debounced. Local filtering is posted with
        /// BeginInvoke, and the posted code runs only if the text is still the same.
        /// </summary>
        private void TxtCode_TextChanged(object sender, EventArgs e) {
            string searchText = txtCode.Text;
            if (!_preparingGridEdit && txtCode.Focused && !txtCode.ReadOnly && !_suppressListFetch) {
                if (!FilterLookupLocally) {
                    _pendingSearchText = searchText;
                    _searchDebounceTimer.Stop();
                    _searchDebounceTimer.Start();
                    return;
                }
                BeginInvoke(new MethodInvoker(() => {
                    if (IsDisposed)
                        return;
                    if (!string.Equals(txtCode.Text, searchText, StringComparison.Ordinal))
                        return;
                    if (string.IsNullOrEmpty(searchText)) {
                        Clear();
                    }
                    ForceFilter();
                }));
            }
        }

        /// <summary>
        /// The same conditions are checked again, because focus, mode or text can change during the
        /// interval. Emptied text also clears the selection before filtering.
        /// </summary>
        private void SearchDebounceTimer_Tick(object sender, EventArgs e) {
            _searchDebounceTimer.Stop();
            if (IsDisposed || Disposing || !txtCode.Focused || txtCode.ReadOnly || _suppressListFetch ||
                !string.Equals(txtCode.Text, _pendingSearchText, StringComparison.Ordinal))
                return;
            if (string.IsNullOrEmpty(_pendingSearchText)) {
                Clear();
            }
            ForceFilter();
        }

        /// <summary>
        /// Cancels any debounced search, so it cannot run again after this immediate filter.
        /// </summary>
        private void FilterDataImmediately(bool showAll = false) {
            _searchDebounceTimer.Stop();
            _pendingSearchText = null;
            FilterData(showAll);
        }

        /// <summary>
        /// Unhooks the timer and list events, and removes the handlers this combo placed on its
        /// cascade providers. It unbinds the table and disposes it only if owned. After base
        /// disposal, events are cleared, queued loads are cancelled, and sqlParams, dropdown and
        /// popup are disposed, each in its own try so that one failure does not skip the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                _searchDebounceTimer.Stop();
                _searchDebounceTimer.Tick -= SearchDebounceTimer_Tick;
                _searchDebounceTimer.Dispose();
                _BindingSource.ListChanged -= BindingSource_ListChanged;
                foreach (var subscription in cascadeSubscriptions) {
                    subscription.Key.ValueChanged -= subscription.Value;
                }
                cascadeSubscriptions.Clear();
                ObsParamsMap.Clear();
                _BindingSource.DataSource = null;
                if (_ownsDataSource)
                    _DataSource?.Dispose();
                _DataSource = null;
                _ownsDataSource = false;
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
           
            try {
                aaClickAddNew = null;
                aaItemChanged = null;
                ValueChanged = null;
                OnSelectedItem = null;

                cancellationToken.Cancel();
                cancellationToken.Dispose();
                if (sqlParams != null)
                    sqlParams.Dispose();
            }
            catch(Exception ex) {
                this.LogError(ex);
            }
            try {
                if (dropdown != null) {
                    dropdown.Dispose();
                    dropdown = null;
                }
            }
            catch (Exception ex) {
                this.LogError(ex);
            }
            try {

                if (popup != null) {
                    popup.Dispose();
                    popup = null;
                }
            }
            catch (Exception ex) {
                this.LogError(ex);
            }
        }

        private void MultiColumComboBox_Resize(object sender, EventArgs e) {
            if (this.DesignMode)
                return;
            this.SetControlLocation();
        }

        /// <summary>
        /// Toggles the popup. Opening shows the whole list and keeps focus in txtCode so typing
        /// filters at once.
        /// </summary>
        private void btnDropDown_Click(object sender, EventArgs e) {
            if (!AllowEdit && !IsInGrid)
                return;
            if (popup.Visible) {
                popup.Close();
            }
            else {
                FilterDataImmediately(true);
                ShowPopup();
                txtCode.Focus();
            }
        }

        /// <summary>
        /// Tab, Right, or Left with the caret at the start closes the popup.
        /// </summary>
        private void TxtCode_KeyDown(object sender, KeyEventArgs e) {
            if (txtCode.ReadOnly)
                return;
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right || (e.KeyCode == Keys.Left && txtCode.SelectionStart == 0)) {
                ClosePopup(e.KeyCode == Keys.Left);
            }
        }


        /// <summary>
        /// True only when the direct parent is an AdaGrid.
        /// </summary>
        bool IsInGrid => Parent != null && Parent is AdaGrid;

        /// <summary>
        /// Key-up handler shared by txtCode and txtName. Enter commits the highlighted row or moves
        /// on, Escape and sideways keys close the popup, and Up and Down move through the list. Any
        /// other key filters at once through ForceFilter.
        /// </summary>
        private void txtCode_KeyUp(object sender, KeyEventArgs e) {
            var g = dropdown.g;
            if (txtCode.ReadOnly)
                return;
            // In a grid with the popup closed, Enter just moves to the next cell.
            if (e.KeyCode == Keys.Return && IsInGrid) {
                if (!popup.Visible) {
                    _ClearOnShow = false;
                    ClosePopupTab();
                    return;
                }
            }
            if (_ClearOnShow) {
                txtCode.Text = "";
                _ClearOnShow = false;
            }
            if (e.KeyCode == Keys.Return) {
                //Enter 
                if (popup.Visible) {
                    CommitSelectedRowOrClear();
                    ClosePopupTab();
                }
                else {
                    // Enter on empty text opens the whole list. Enter on text moves on without
                    // opening it.
                    if (string.IsNullOrEmpty(txtCode.Text.Trim())) {
                        popup.Focus();
                        dropdown.Focus();
                        g.Focus();
                        FilterDataImmediately(false);
                        ShowPopup();
                    }
                    else {
                        ClosePopupTab();
                    }

                }

            }
            else if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right || (e.KeyCode == Keys.Left && txtCode.SelectionStart == 0)) {
                //Tab, Right or left
                ClosePopup(false);
            }
            else if (e.KeyCode == Keys.Escape) {
                //Escape
                ClosePopup(false);
            }
            else if (e.KeyCode == Keys.Down) {
                // key Down
                if (IsInGrid && !popup.Visible)
                    ClosePopup(false);
                else {
                    popup.Focus();
                    dropdown.Focus();
                    g.Focus();
                    FilterDataImmediately();
                    if (!popup.Visible)
                        ShowPopup();
                    else {
                        // FilterDataImmediately has just selected the first row, so Down moves the
                        // selection to the second row and its first visible cell. Later arrows are
                        // handled by dropdown.g, which now has focus.
                        if (g.Rows.Count > 1) {
                            g.Rows[0].Selected = false;
                            g.Rows[1].Selected = true;
                            // select first visible column: 
                            for (int ii = 0; ii < g.Rows[1].Cells.Count; ii++) {
                                if (g.Rows[1].Cells[ii].Visible) {
                                    g.CurrentCell = g.Rows[1].Cells[ii];
                                    break;
                                }
                            }
                        }
                    }

                }
            }
            else if (e.KeyCode == Keys.Up) {
                //key Up
                if (popup.Visible) {
                    popup.Focus();
                    dropdown.Focus();
                    g.Focus();
                    if (g.Rows.Count > 0)
                    {
                        // Moves one row up from the selected row, or from row 0 when none is
                        // selected, and stops at the first row.
                        int selectedIndex = g.SelectedRows.Count > 0 ? g.SelectedRows[0].Index : 0;
                        int targetIndex = Math.Max(0, selectedIndex - 1);
                        g.ClearSelection();
                        g.Rows[targetIndex].Selected = true;
                        var visibleCell = g.Rows[targetIndex].Cells
                            .Cast<DataGridViewCell>()
                            .FirstOrDefault(cell => cell.Visible);
                        if (visibleCell != null) {
                            g.CurrentCell = visibleCell;
                        }
                    }
                }
            }
            else {
                ForceFilter();
            }
        }

        private void txtCode_Leave(object sender, EventArgs e) {
        }

        private void txtbox_FontChanged(object sender, EventArgs e) {
            SetControlLocation();
        }

        private void txtName_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// When nulls are not allowed, an empty code with the list hidden shows a warning. Focus is
        /// not kept.
        /// </summary>
        private void txtCode_Validated(object sender, EventArgs e) {
            if (aaAllowNull)
                return;
            if(string.IsNullOrEmpty(txtCode.Text))
                if(!dropdown.g.Visible) Views.Msg.Warning("Không được để trống.", null);
        }

        /// <summary>
        /// Selects the whole code on entry. The first entry with no table starts a list fetch.
        /// </summary>
        private void txtCode_Enter(object sender, EventArgs e) {
            /// tự select text
            txtCode.SelectionStart = 0;
            txtCode.SelectionLength = txtCode.Text.Length;
            if(_DataSource == null) {
                Dispatch(new ComboActionEventArgs() {
                    Action = ComboAction.DataFetching
                });
            }
        }

        /// <summary>
        /// Outside a grid, focus moves to txtCode. As on txtCode entry, a missing table starts a
        /// list fetch.
        /// </summary>
        private void SydaraComboBox_Enter(object sender, EventArgs e) {
            if (!IsInGrid)
                txtCode.Focus();
            if (_DataSource == null) {
                Dispatch(new ComboActionEventArgs() {
                    Action = ComboAction.DataFetching
                });
            }
        }

        private void SydaraComboBox_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right || e.KeyCode == Keys.Left) {
                ClosePopup();
            }
        }

        private void txtName_SizeChanged(object sender, EventArgs e) {
        }

        private void SydaraComboBox_FontChanged(object sender, EventArgs e) {
            this.Invalidate();
        }

        private void SydaraComboBox_BackColorChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Goes through the drop button, so the AllowEdit check and the open or close toggle apply.
        /// </summary>
        private void txtCode_DoubleClick(object sender, EventArgs e) {
            btnDropDown.PerformClick();
        }

        #endregion
        #region Event aggregator

        /// <summary>
        /// Keyed by the provider combo whose ValueChanged this combo listens to. The value is the
        /// handler attached there. The key blocks duplicate subscriptions, and Dispose uses the
        /// entries to detach.
        /// </summary>
        readonly Dictionary<SydaraComboBox, EventHandler<ValueChangeEventArgs>> cascadeSubscriptions = new Dictionary<SydaraComboBox, EventHandler<ValueChangeEventArgs>>();

        /// <summary>
        /// Maps a provider control's Name to the sqlParams parameter it feeds.
        /// Dispatch(ValueChangeEventArgs) uses ComboName to pick the parameter, so two providers
        /// with the same Name feed one parameter.
        /// </summary>
        Dictionary<string, string> ObsParamsMap = new Dictionary<string, string>();//params map name

        /// <summary>
        /// Only counts a pending change. The query is not run until DispatchFetching or
        /// SetEditValue applies it.
        /// </summary>
        public SydaraComboBox AddStore(string strStoreName) {
            PendingChanges++;
            sqlParams.StoreName = strStoreName;
            return this;
        }

        /// <summary>
        /// Stores the SQL text in StoreName and marks it as SQL, which LoadByValue and
        /// UpdateHasMoreData check.
        /// </summary>
        public SydaraComboBox AddSQL(string sql) {
            PendingChanges++;
            sqlParams.StoreName = sql;
            sqlParams.IsSQL = true;
            return this;
        }

        public SydaraComboBox WithFetchTable(Func<DataTable> func) {
            PendingChanges++;
            sqlParams.FetchTable = func;
            return this;
        }

        /// <summary>
        /// Adds a parameter. A combo passed as the value supplies its current code, is recorded in
        /// ObsParamsMap, and is told to cascade into this combo, so its later changes update the
        /// parameter. A plain value equal to the cached one returns without counting a change. The
        /// first parameter whose name contains "strFilter" becomes aaParaNameFilter.
        /// </summary>
        public SydaraComboBox AddParams(string paramName, SqlDbType dbType, object value) {
            ResetAutoFetchMode();
            if (value is SydaraComboBox cbo) {
                sqlParams.Add(paramName, dbType, cbo.SelectedValue);
                ObsParamsMap[cbo.Name] = paramName;
                cbo.Cascade(this);
            }
            else if (value is SearchComboBox searchCbo) {
                sqlParams.Add(paramName, dbType, searchCbo.SelectedValue);
                ObsParamsMap[searchCbo.Name] = paramName;
                searchCbo.Cascade(this);
            }
            else {
                var cached = sqlParams.ParamValue(paramName);
                if (Equals(cached, value)) {
                    return this;
                }
                sqlParams.Add(paramName, dbType, value);
            }
            if (string.IsNullOrEmpty(aaParaNameFilter) && paramName.Contains("strFilter")) {
                aaParaNameFilter = paramName;
            }
            PendingChanges++;
            return this;
        }

        /// <summary>
        /// Same as AddParams but updates the parameter in place and fetches at once. PendingChanges
        /// is still raised, so a later DispatchFetching or SetEditValue also drops the table and
        /// reloads.
        /// </summary>
        public SydaraComboBox UpdateParam(string paramName, object value) {
            if (value is SydaraComboBox cbo) {
                sqlParams.UpdateParam(paramName, cbo.SelectedValue);
                ObsParamsMap[cbo.Name] = paramName;
                cbo.Cascade(this);
            }
            else if (value is SearchComboBox searchCbo) {
                sqlParams.UpdateParam(paramName, searchCbo.SelectedValue);
                ObsParamsMap[searchCbo.Name] = paramName;
                searchCbo.Cascade(this);
            }
            else {
                var cached = sqlParams.ParamValue(paramName);
                if (Equals(cached, value)) {
                    return this;
                }
                sqlParams.UpdateParam(paramName, value);
            }
            ResetAutoFetchMode();
            if (string.IsNullOrEmpty(aaParaNameFilter) && paramName.Contains("strFilter")) {
                aaParaNameFilter = paramName;
            }
            PendingChanges++;
            Dispatch(new ComboActionEventArgs {
                Action = ComboAction.DataFetching
            });
            return this;
        }

        /// <summary>
        /// Applies queued query changes: drops the table (disposed if owned), resets the fetch mode
        /// and fetches. The counter is reset whether or not Dispatch accepted the fetch.
        /// </summary>
        public void DispatchFetching() {
            if (PendingChanges > 0) {
                _SelectedRow = null;
                DoSetDataSource(null);
                ResetAutoFetchMode();
                Dispatch(new ComboActionEventArgs {
                    Action = ComboAction.DataFetching
                });
                PendingChanges = 0;
            }
        }

        /// <summary>
        /// Filters now, opens the popup if it is closed, and returns focus to txtCode so typing
        /// continues.
        /// </summary>
        public void ForceFilter() {
            FilterData();
            if (!popup.Visible) {
                ShowPopup();
            }
            txtCode.Focus();
        }

        /// <summary>
        /// Raises OnSelectedItem, then aaItemChanged, then ValueChanged. ValueChanged is the one
        /// cascade observers listen to.
        /// </summary>
        private void NotifyChanges() {
            OnSelectedItem?.Invoke(SelectedRow);
            aaItemChanged?.Invoke(this, EventArgs.Empty);
            ValueChanged?.Invoke(this, new ValueChangeEventArgs {
                ComboName = this.Name,
                Value = SelectedValue
            });
        }

        /// <summary>
        /// Copies the selected row into the grid. It reads the fixed columns "Code" and "Name", not
        /// ValueColumnName or DisplayColumnName. The name goes to "DienGiai" and to each column
        /// given.
        /// </summary>
        public void OnSelectedBindColumnName(params string[] nameColumns) {
            var row = SelectedRow;
            var grid = CurrentGrid;
            if (row == null || grid == null)
                return;
            grid.EditorText = CoreCols.GetString("Code", row);
            CoreCols.SetValue("DienGiai", grid, CoreCols.GetString("Name", row));
            foreach (var name in nameColumns) {
                CoreCols.SetValue(name, grid, CoreCols.GetString("Name", row));
            }

        }

        /// <summary>
        /// Makes observer reload when this combo's value changes. It ignores a null observer,
        /// itself, and a second subscription. When this provider is disposed, its entry is removed
        /// from the observer's dictionary, and the observer's own Dispose detaches its handler from
        /// live providers.
        /// </summary>
        public void Cascade(SydaraComboBox observer) {
            if (observer == null || observer == this || observer.cascadeSubscriptions.ContainsKey(this))
                return;
            EventHandler<ValueChangeEventArgs> subscription = (ss, ee) => observer.Dispatch(ee);
            observer.cascadeSubscriptions[this] = subscription;
            this.ValueChanged += subscription;
            EventHandler providerDisposedHandler = null;
            providerDisposedHandler = (s, e) => {
                this.Disposed -= providerDisposedHandler;
                if (observer != null && !observer.IsDisposed) {
                    observer.cascadeSubscriptions.Remove(this);
                }
            };
            this.Disposed += providerDisposedHandler;
        }

        public void Cascade(SearchComboBox observer) {
            if (observer == null || observer.cascadeSubscriptions.ContainsKey(this))
                return;
            EventHandler<ValueChangeEventArgs> subscription = (ss, ee) => observer.Dispatch(ee);
            observer.cascadeSubscriptions[this] = subscription;
            this.ValueChanged += subscription;
            EventHandler providerDisposedHandler = null;
            providerDisposedHandler = (s, e) => {
                this.Disposed -= providerDisposedHandler;
                if (observer != null && !observer.IsDisposed) {
                    observer.cascadeSubscriptions.Remove(this);
                }
            };
            this.Disposed += providerDisposedHandler;
        }

        /// <summary>
        /// Handles a provider's value change. Unknown providers and unchanged values are ignored.
        /// Otherwise the parameter is updated, loads filtered by the old value are discarded, the
        /// table and selection are dropped, and a new list is fetched. Clearing notifies this
        /// combo's own observers, so a chain such as region, district, ward clears and reloads down
        /// the line.
        /// </summary>
        internal void Dispatch(ValueChangeEventArgs value) {
            if (IsDisposed || Disposing || value == null)
                return;
            if (!ObsParamsMap.TryGetValue(value.ComboName, out var parmaName))
                return;
            var cached = this.sqlParams.ParamValue(parmaName);
            if (Equals(cached, value.Value)) {
                return;
            }
            sqlParams.Update(parmaName, value.Value);
            Interlocked.Increment(ref _fetchGeneration);
            SetState(ComboAction.NA);
            DoSetDataSource(null);
            ResetAutoFetchMode();
            ClearSelectionAndNotify();
            Dispatch(new ComboActionEventArgs() {
                Action = ComboAction.DataFetching
            });
        }

        /// <summary>
        /// Clear giá trị đang chọn (nếu có) và notify khi value đổi.
        /// Data fetching do observer trigger sau.
        /// </summary>
        private void ClearSelectionAndNotify() {
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(ClearSelectionAndNotify));
                return;
            }
            bool hadValue = !string.IsNullOrEmpty(SelectedValue);
            _SelectedItem = null;
            _SelectedRow = null;
            txtCode.Text = "";
            txtName.Text = "";
            if (hadValue) {
                NotifyChanges();
            }
        }

        /// <summary>
        /// The only gate for combo actions. List fetches are dropped in view mode, a DataFetching
        /// is dropped while another one is current, and nothing runs after disposal. Handlers run
        /// synchronously on the caller's thread.
        /// </summary>
        private void Dispatch(ComboActionEventArgs e) {
            if (_suppressListFetch && e.Action == ComboAction.DataFetching) {
                log.Debug("[{0}] Skip list fetch while combo is in read-only/view mode", Name);
                return;
            }
            if ((CurrentState == ComboAction.DataFetching) && CurrentState == e.Action) {
                return;
            }
            if (this.IsDisposed)
                return;
            this.ComboEvent(this, e);
        }

        #endregion

        /// <summary>
        /// Maps to the drop button only. Its EnabledChanged handler switches both boxes to
        /// read-only with grey text, while the control itself stays enabled.
        /// </summary>
        public bool Enabled {
            get => btnDropDown.Enabled;
            set {
                btnDropDown.Enabled = value;
            }
        }

        /// <summary>
        /// Fires every second while the popup is open. The popup stays open while the mouse is over
        /// any part or any part has focus. Otherwise it closes and the timer stops.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e) {
            bool inArea =
               dropdown.Bounds.Contains(dropdown.PointToClient(Control.MousePosition)) ||
               dropdown.g.Bounds.Contains(dropdown.g.PointToClient(Control.MousePosition)) ||
               txtCode.Bounds.Contains(this.PointToClient(Control.MousePosition)) ||
               txtName.Bounds.Contains(this.PointToClient(Control.MousePosition)) ||
               btnDropDown.Bounds.Contains(this.PointToClient(Control.MousePosition)) ||
               txtCode.ContainsFocus ||
               txtName.ContainsFocus ||
               dropdown.g.ContainsFocus ||
               dropdown.ContainsFocus ||
               btnDropDown.ContainsFocus;
            if (inArea) return;
            if (popup != null)
                popup.Close();
            timer1.Enabled = false;
        }

        /// <summary>
        /// Creates the dropdown, binds dropdown.g to _BindingSource and wires its row, click and
        /// key events. Scrolling to the last row of a SQL list that reported more rows raises the
        /// limit by AutoLocalRowThreshold and fetches again. For example, 15 shown rows starting at
        /// 185 reach 200, so the limit goes from 200 to 400.
        /// </summary>
        private void InitializeMultiColumnGridView() {
            //Create dropdown grid
            dropdown = new SydaraComboDropdown(this);
            dropdown.btnAddNew.Click += BtnAddNew_Click;
            dropdown.btnTruyVanDanhMuc.Click += BtnTruyVanDanhMuc_Click;
            dropdown.g.DataSource = _BindingSource;
            var g = dropdown.g;
            g.Scroll += (s, e) => {
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) {
                    if (g.DisplayedRowCount(false) + g.FirstDisplayedScrollingRowIndex >= g.RowCount) {
                        if (_hasMoreData && CurrentState != ComboAction.DataFetching) {
                            _fetchLimit += AutoLocalRowThreshold;
                            Dispatch(new ComboActionEventArgs {
                                Action = ComboAction.DataFetching
                            });
                        }
                    }
                }
            };
            this.dropdown.g.RowEnter += new DataGridViewCellEventHandler(this.g_RowEnter);
            this.dropdown.g.Click += new System.EventHandler(this.g_Click);
            this.dropdown.g.CellDoubleClick += new DataGridViewCellEventHandler(this.g_CellDoubleClick);
            this.dropdown.g.KeyDown += new KeyEventHandler(this.g_KeyDown);
            this.dropdown.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);

            //Adjust size

            dropdown.g.Size = new Size(_DropDownWidth, _DropDownHeight);
            dropdown.g.CellBorderStyle = DataGridViewCellBorderStyle.Single;
        }

        /// <summary>
        /// The popup is closed before TruyVanDMClick is raised.
        /// </summary>
        private void BtnTruyVanDanhMuc_Click(object sender, EventArgs e) {
            popup.Close();
            TruyVanDMClick?.Invoke(sender, e);
        }

        private void BtnAddNew_Click(object sender, EventArgs e) {
            popup.Close();
            aaClickAddNew?.Invoke(sender, e);
        }


        /// <summary>
        /// Only closes the popup. The row is taken by the click and cell double-click handlers.
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e) {
            ClosePopup(false);
        }

        /// <summary>
        /// Commits the clicked row. On error it logs and still tries to close the popup.
        /// </summary>
        private void g_Click(object sender, EventArgs e) {
            try {
                DoSelectedRow();
            }
            catch(Exception ex) {
                log.Error("Error do selected row config {0}", ex.Message);
                try {
                    ClosePopup(false);
                }
                catch { }
            }
        }

        /// <summary>
        /// Clearing the current item first makes g_ItemSeleted see no previous item, so clicking a
        /// row raises NotifyChanges even when it holds the same code.
        /// </summary>
        private void DoSelectedRow() {
            if (dropdown.g.SelectedRows.Count > 0) {
                _SelectedItem = null;
                _SelectedRow = null;
                g_ItemSeleted();
            }
        }

        /// <summary>
        /// Enter with nothing highlighted empties the combo instead of keeping the old value.
        /// </summary>
        private void CommitSelectedRowOrClear() {
            if (dropdown.g.SelectedRows.Count > 0) {
                DoSelectedRow();
            }
            else {
                Clear();
            }
        }

        /// <summary>
        /// Turns the selected row of dropdown.g, or else the binding source's Current row, into
        /// _SelectedItem and _SelectedRow, writes both boxes and closes the popup. An empty
        /// filtered list clears the selection and notifies if there was a value. Columns missing
        /// from the table fall back to the first and second columns.
        /// </summary>
        private void g_ItemSeleted() {
            PrineVo.Custom.SydaraDropdown.SelectedCodeNameItem prevItem;
            if (_BindingSource.Current == null) {
                bool hadValue = !string.IsNullOrEmpty(SelectedValue);
                _SelectedItem = null;
                _SelectedRow = null;
                if (this.InvokeRequired) {
                    this.Invoke(new MethodInvoker(() => {
                        log.Debug("Not found item, clear code before: {0}", txtCode.Text);
                        txtCode.Text = "";
                        txtName.Text = "";
                        if (hadValue) {
                            NotifyChanges();
                        }
                    }));
                }
                else {
                    log.Debug("Not found item, clear code before: {0}", txtCode.Text);
                    txtCode.Text = "";
                    txtName.Text = "";
                    if (hadValue) {
                        NotifyChanges();
                    }
                }
            }
            else {
                DataRow selectedRow = null;
                var dataGridView = dropdown.g;
                if (dataGridView.SelectedRows.Count > 0) {
                    selectedRow = (dataGridView.SelectedRows[0].DataBoundItem as DataRowView)?.Row;
                } else if (_BindingSource.Current is DataRowView currentRow) {
                    selectedRow = currentRow.Row;
                }
                var item = new SelectedCodeNameItem();
                var sourceTable = _DataSource ?? (DataTable)_BindingSource.DataSource;
                string valueCol = sourceTable.Columns.Contains(ValueColumnName) ? ValueColumnName : sourceTable.Columns[0].ColumnName;
                string nameCol = sourceTable.Columns.Contains(DisplayColumnName) ? DisplayColumnName : 
                    (sourceTable.Columns.Count > 1 ? sourceTable.Columns[1].ColumnName : sourceTable.Columns[0].ColumnName);
                if (selectedRow != null && selectedRow[valueCol] != null) {
                    item.Text = selectedRow[nameCol]?.ToString() ?? "";
                    item.Value = Fields.ToText(selectedRow[valueCol]);
                    for (int ii = 0; ii < selectedRow.ItemArray.Length; ii++) {
                        item.ItemData.Add(Fields.ToText(selectedRow[ii]));
                    }
                }
                else {
                    item = null;
                }
                // On the UI thread, NotifyChanges runs only when the previous item was empty, was
                // a preview, or had a different code. Re-resolving "A01" over a committed "A01"
                // from OnDone stays silent. The off-thread branch notifies on every found row.
                prevItem = _SelectedItem;
                var previousPreview = _hasPreviewSelection;
                _hasPreviewSelection = false;
                _SelectedItem = item;
                _SelectedRow = selectedRow;
                if (this.InvokeRequired) {
                    this.Invoke(new MethodInvoker(() => {
                        if (_SelectedItem == null) {
                            log.Debug("Not found item, clear code sel null: {0}", txtCode.Text);
                            txtCode.Text = "";
                            txtName.Text = "";
                            if (prevItem != null) {
                                NotifyChanges();
                            }
                        }
                        else {
                            log.Debug("Found item, sel: {0}, pendingSet: {1}, prevItem=[{2}]", _SelectedItem.Value, CurrentPendingSetValue, prevItem?.Value);
                            txtCode.Text = _SelectedItem.Value;
                            txtName.Text = _SelectedItem.Text;
                            NotifyChanges();
                        }
                        ClosePopup(false);
                    }));
                }
                else {
                    if (_SelectedItem == null) {
                        log.Debug("Not found item, clear code 3: {0}", txtCode.Text);
                        txtCode.Text = "";
                        txtName.Text = "";
                        if (prevItem != null) {
                            NotifyChanges();
                        }
                    }
                    else {
                        // Code set value after selection
                        txtCode.Text = _SelectedItem.Value;
                        txtName.Text = _SelectedItem.Text;
                        if (prevItem == null || previousPreview) {
                            NotifyChanges();
                        }
                        else {
                            if (!StringUtils.IsEqual(prevItem.Value, _SelectedItem.Value)) {
                                NotifyChanges();
                            }
                        }
                    }

                    ClosePopup(false);
                }
            }
        }

        /// <summary>
        /// Blanks the code of the current item in place. SelectedValue then returns an empty string
        /// while the name box keeps its text, and no change is announced.
        /// </summary>
        public void ResetSelected() {
            if (_SelectedItem != null)
                _SelectedItem.Value = "";
        }

        public void FocusCode() {
            Clear();
            txtCode.Focus();
            this.txtName.Text = "";
        }

        /// <summary>
        /// Refreshes the binding source's current item, with errors ignored. Focus moves on only
        /// when an open popup was closed. With the popup already closed it returns before
        /// DoSelectNext.
        /// </summary>
        private void ClosePopup(bool isLeftKey = false) {
            try {
                _BindingSource.ResetCurrentItem();
            }
            catch { }
            if (popup != null) {
                if (!popup.Visible)
                    return;
                popup.Close();
            }
            DoSelectNext();
        }

        /// <summary>
        /// Moves focus first and then closes the popup, whether or not it was open.
        /// </summary>
        private void ClosePopupTab() {
            DoSelectNext();
            if (popup != null)
                popup.Close();
        }

        
        /// <summary>
        /// In a grid, posts a Tab to the parent grid so it moves to the next cell after the current
        /// event finishes. Outside a grid, focus moves to the next control when aaAcceptNextControl
        /// is set, and stays on this combo otherwise.
        /// </summary>
        private void DoSelectNext() {
            try {
                if (IsInGrid) { // Control is in gridview: 
                    this.BeginInvoke(new MethodInvoker(() => {
                        this.Parent.Focus();
                        SendKeys.Send("{Tab}");
                    }));
                }
                else {
                    if (aaAcceptNextControl) {
                        MainUI.SelectNextControl(this);
                        return;
                    }
                    this.Select();
                    this.Focus();
                }
            }
            catch(Exception ex) {
                log.Error("Error close popuptab {0}", ex.Message);
            }
        }

        private void g_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            DoSelectedRow();
        }

        /// <summary>
        /// Enter commits the highlighted row and moves on, and Escape closes. Any other key without
        /// Ctrl or Alt, except Up and Down, returns focus to txtCode and is marked handled.
        /// </summary>
        private void g_KeyDown(object sender, KeyEventArgs e) {
            var g = dropdown.g;
            if (e.KeyCode == Keys.Return) {
                CommitSelectedRowOrClear();
                ClosePopupTab();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape) {
                ClosePopup(false);
                e.Handled = true;
            }
            else if (e.KeyCode != Keys.Down && e.KeyCode != Keys.Up && !e.Control && !e.Alt) {
                txtCode.Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Keeps _SelectedRow on the binding source's current row as the user moves through the
        /// list, without changing _SelectedItem. SelectedRow can therefore differ from
        /// SelectedValue until a row is committed.
        /// </summary>
        private void g_RowEnter(object sender, DataGridViewCellEventArgs e) {
            try {
                _SelectedRow = ((DataRowView)_BindingSource.Current)?.Row;
            }
            catch { }
        }

        /// <summary>
        /// Turns off view-mode suppression, enables editing and fetches the list.
        /// </summary>
        public void Start() {
            _suppressListFetch = false;
            AllowEdit = true;
            Enabled = true;
            EnableControl(true);
            Dispatch(new ComboActionEventArgs {
                Action = ComboAction.DataFetching,
            });
        }
        /// <summary>
        /// Records the form mode. ViewItem and AfterSave turn list fetches off, None and EditItem
        /// turn them on, and NewItem keeps the previous setting. The lookup is resolved before
        /// base.OnFormAction. NewItem fetches the whole list only when the table is missing or
        /// loaded by value.
        /// </summary>
        public override void OnFormAction(FormEntityEventArgs e) {
            _currentFormMode = e.Mode;
            if (e.Mode == FormEntityMode.ViewItem || e.Mode == FormEntityMode.AfterSave) {
                _suppressListFetch = true;
            }
            else if (e.Mode == FormEntityMode.None || e.Mode == FormEntityMode.EditItem) {
                _suppressListFetch = false;
            }
            SetupIfAny();
            base.OnFormAction(e);
            if (e.Mode == FormEntityMode.NewItem) {
                if (_DataSource == null || _isLoadedByValue) {
                    Dispatch(new ComboActionEventArgs {
                        Action = ComboAction.DataFetching,
                        Value = string.Empty
                    });
                }
            }
            else if (e.Mode == FormEntityMode.EditItem) {
                // In EditItem a selected row marks the table as by-value, so OnDataFetched carries
                // that row into the full list that is fetched next.
                _isLoadedByValue = _SelectedRow != null;
                Dispatch(new ComboActionEventArgs {
                    Action = ComboAction.DataFetching,
                    Value = string.Empty
                });
            }
        }
        /// <summary>
        /// When no lookup is set, finds one: from the field's editor type when it is a
        /// LookupDefinition, otherwise from ViewProvider by the combo's name, first as a key and
        /// then as a lookup. A pending key is applied once through DoSetLookup.
        /// </summary>
        private void SetupIfAny() {
            if (!pendingInitLookup && LookupKey == null && Lookup == null) {
                if (field != null && TypeLoader.IsTypeOf(field.EditorType, typeof(LookupDefinition))) {
                    LookupKey = field.EditorType;
                } else {
                    LookupKey = ViewProvider.Instance?.Lookup.GetLookupKeyByComboName(this.Name);
                    if (LookupKey == null) {
                        LookupKey = ViewProvider.Instance?.Lookup.GetLookupByComboName(this.Name);
                    }
                }
                if (LookupKey != null) {
                    pendingInitLookup = true;
                }
            }
            if (pendingInitLookup) {
                DoSetLookup(this, new SetLookupEventArgs {
                    LookupKey = LookupKey
                });
                pendingInitLookup = false;
            }
            
            UpdateLoggerName();
        }
        

        public override void OnNewItem(FormEntityEventArgs e) {
            EnableControl(true);
            Lookup?.OnNewItem(this, e);
        }

        /// <summary>
        /// Makes the combo read-only and binds the record's value synchronously through
        /// LoadByValue.
        /// </summary>
        public override void OnViewItem(FormEntityEventArgs e) {
            EnableControl(false);
            var val = Fields.ToText(Field.GetValue(e));
            LoadByValue(val, e);
        }

        protected virtual void LoadByValue(string val, FormEntityEventArgs e) {
            // Bump the combo's active fetch generation so any in-flight async result for the previous value is
            // discarded by OnDataFetched instead of overwriting the value we are about to bind. Mirrors what
            // SetEditValue does on user-driven actions; LoadByValue is the sync lookup path used by OnViewItem.
            // Without the bump, an in-flight fetch from a prior SelectedValue can land its result and
            // DoSetDataSource over the freshly bound record.
            Interlocked.Increment(ref _fetchGeneration);
            // The state is set to NA so the SetValue and fetches that follow are not dropped.
            CurrentPendingSetValue = false;
            SetState(ComboAction.NA);
            DataTable data = null;
            // Reads the row for one value. A lookup answers through FetchByValue. SQL text is
            // wrapped so that a value condition can be added. A stored procedure is run in full
            // and only the first matching row is kept.
            if (Lookup != null) {
                data = Lookup.FetchByValue(this, val, e);
            } else if (!sqlParams.IsEmpty) {
                object[] paras = sqlParams.ToSqlArgs(aaParaNameFilter, "").ToArray();
                if (sqlParams.IsSQL) {
                    // Pure SQL store (SQLCBO_MaKH style): StoreName is a SQL fragment with its own ORDER BY,
                    // sqlParams holds filter args. Wrap in a subquery so the WHERE filter can be appended
                    // before the caller's ORDER BY clause that was originally in StoreName.
                    SydaraLookup.SplitOrderBy(sqlParams.StoreName, out var baseSql, out var orderClause);
                    var valueCol = string.IsNullOrEmpty(ValueColumnName) ? "Code" : ValueColumnName;
                    // When SplitOrderBy finds no order clause, the whole SQL text is wrapped.
                    // Otherwise the order clause is moved after the value condition, for example
                    // "SELECT * FROM (base) _t WHERE _t.Code = @val ORDER BY …". The value is
                    // passed as parameter @val, added after the filter arguments.
                    var wrappedSql = string.IsNullOrEmpty(orderClause)
                        ? "SELECT * FROM (" + sqlParams.StoreName + ") _t WHERE _t." + valueCol + " = @val"
                        : "SELECT * FROM (" + baseSql + ") _t WHERE _t." + valueCol + " = @val " + orderClause;
                    var valParams = new List<object>(paras) {
                        "@val", SqlDbType.NVarChar, val
                    };
                    try {
                        data = Db.QueryReturnTable(wrappedSql, valParams.ToArray());
                    } catch (Exception ex) {
                        log.Error("LoadByValue: Failed to fetch by value using SQL subquery: {0}", ex.Message);
                    }
                } else {
                    try {
                        // The full result is disposed when the using block ends. Clone copies only
                        // its columns, and ImportRow copies the first matching row into that
                        // clone.
                        using (var sourceData = Db.FetchTable(sqlParams.StoreName, paras)) {
                            if (sourceData != null) {
                                string valueCol = string.IsNullOrEmpty(ValueColumnName) ? "Code" : ValueColumnName;
                                var rows = sourceData.Select($"{valueCol} = '{val?.Replace("'", "''")}'");
                                if (rows.Length > 0) {
                                    data = sourceData.Clone();
                                    data.ImportRow(rows[0]);
                                }
                            }
                        }
                    } catch (Exception ex) {
                        log.Error("LoadByValue: Failed to fetch by value using Stored Procedure: {0}", ex.Message);
                    }
                }
            }
            // A found row is bound as an owned by-value table and selected. The name is taken from
            // the fixed "Name" column and the value from val. The SetValue dispatched next
            // resolves through OnSetValueAction and OnDone.
            if (data != null && data.Rows.Count > 0) {
                log.Info("LoadByValue: Value {0}, found {1} rows", val, data.Rows.Count);
                _isLoadedByValue = true;
                DoSetDataSource(data, true);
                _SelectedRow = _DataSource.Rows[0];
                _SelectedItem = new SelectedCodeNameItem();
                _SelectedItem.Text = CoreCols.GetString("Name", _SelectedRow);
                _SelectedItem.Value = val;
                Dispatch(new ComboActionEventArgs() {
                    Action = ComboAction.SetValue,
                    Value = val
                });
            }
            else {
                data?.Dispose();
                // No row, so the code is kept as typed, with no name and no selection.
                BindUnresolvedValue(val);
            }
        }

        /// <summary>
        /// Shows a code that could not be resolved, without a name, a selection or a table.
        /// _isLoadedByValue is set so the next NewItem, EditItem or filter fetches the list again,
        /// and the SetValue state stops the value being treated as pending.
        /// </summary>
        private void BindUnresolvedValue(string value) {
            CurrentStateValue = value == null ? "" : value.Trim();
            CurrentPendingSetValue = false;
            SetState(ComboAction.SetValue);
            _SelectedItem = null;
            _SelectedRow = null;
            DoSetDataSource(null);
            _isLoadedByValue = true;
            MethodInvoker applyValue = new MethodInvoker(() => {
                txtCode.Text = CurrentStateValue;
                txtName.Text = "";
                if (!string.IsNullOrEmpty(CurrentStateValue)) {
                    log.Debug("Value not found by exact lookup, preserve code: [{0}]", CurrentStateValue);
                }
            });
            if (this.InvokeRequired) {
                this.Invoke(applyValue);
            }
            else {
                applyValue();
            }
        }
        public override void OnAfterSave(FormEntityEventArgs e) {
            EnableControl(false);
        }

        /// <summary>
        /// Editing follows AllowEdit, so a combo not allowed to edit stays read-only in EditItem.
        /// </summary>
        public override void OnEditItem(FormEntityEventArgs e) {
            EnableControl(AllowEdit);
        }

        /// <summary>
        /// In a grid, enabling also forces AllowEdit on. The button's Enabled change raises
        /// OnBtnDropdownEnableChange, which reapplies ReadOnly and text colour from the button
        /// state.
        /// </summary>
        public void EnableControl(bool edit) {
            /// edit: enable
            /// view: readonly
            if (edit) {
                if (IsInGrid)
                    AllowEdit = true;
                txtCode.ReadOnly = !AllowEdit;
                txtName.ReadOnly = !AllowEdit;
                btnDropDown.Enabled = AllowEdit;
                if(dropdown.g != null)
                    dropdown.g.Enabled = AllowEdit;
            }
            else {
                txtCode.ReadOnly = true;
                txtName.ReadOnly = true;
                if (dropdown.g != null)
                    dropdown.g.Enabled = false;
                btnDropDown.Enabled = false;
            }
        }
        private void tlsTileMenuRename_Click(object sender, EventArgs e) {
            var rename = new RenameControlLabel { 
                CurrentControl = this,
                FormName = this.FindForm().Name,
            };
            MainUI.ShowDialog(rename);
        }

        private void tlsHideControl_Click(object sender, EventArgs e) {
            string formName = this.FindForm().Name;
            string controlName = this.Name;
            ModuleRegistry.HideControl(formName, controlName);
        }

        /// <summary>
        /// Designer-generated layout and wiring. SetControlLocation overrides the positions and
        /// sizes set here, txtName shares txtCode's key-up handler, and timer1's one-second
        /// interval sets the popup check in Timer1_Tick.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraComboBox));
            this.txtName = new MetroFramework.Controls.MetroTextBox();
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtCode = new MetroFramework.Controls.MetroTextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.ctmTileContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTileMenuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsHideControl = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDropDown = new FontAwesome.Sharp.IconButton();
            this.ctmTileContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.BackColor = System.Drawing.Color.White;
            this.txtName.CustomButton.Image = null;
            this.txtName.CustomButton.Location = new System.Drawing.Point(177, 1);
            this.txtName.CustomButton.Name = "";
            this.txtName.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtName.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtName.CustomButton.TabIndex = 1;
            this.txtName.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtName.CustomButton.UseSelectable = true;
            this.txtName.CustomButton.UseStyleColors = true;
            this.txtName.CustomButton.Visible = false;
            this.txtName.Lines = new string[0];
            this.txtName.Location = new System.Drawing.Point(195, 0);
            this.txtName.Margin = new System.Windows.Forms.Padding(0);
            this.txtName.MaxLength = 32767;
            this.txtName.MinimumSize = new System.Drawing.Size(6, 23);
            this.txtName.Name = "txtName";
            this.txtName.PasswordChar = '\0';
            this.txtName.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtName.SelectedText = "";
            this.txtName.SelectionLength = 0;
            this.txtName.SelectionStart = 0;
            this.txtName.ShortcutsEnabled = true;
            this.txtName.ShowClearButton = true;
            this.txtName.Size = new System.Drawing.Size(201, 25);
            this.txtName.TabIndex = 111;
            this.txtName.TabStop = false;
            this.txtName.UseSelectable = true;
            this.txtName.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtName.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtName.SizeChanged += new System.EventHandler(this.txtName_SizeChanged);
            this.txtName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCode_KeyUp);
            this.txtName.Leave += new System.EventHandler(this.txtCode_Leave);
            // 
            // lblLabel
            // 
            this.lblLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLabel.BackColor = System.Drawing.Color.White;
            this.lblLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblLabel.Location = new System.Drawing.Point(0, 3);
            this.lblLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblLabel.Size = new System.Drawing.Size(85, 21);
            this.lblLabel.TabIndex = 6;
            this.lblLabel.Text = "Label1";
            this.lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCode
            // 
            this.txtCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.txtCode.BackColor = System.Drawing.Color.White;
            this.txtCode.CustomButton.Image = null;
            this.txtCode.CustomButton.Location = new System.Drawing.Point(87, 1);
            this.txtCode.CustomButton.Name = "";
            this.txtCode.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtCode.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtCode.CustomButton.TabIndex = 1;
            this.txtCode.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtCode.CustomButton.UseSelectable = true;
            this.txtCode.CustomButton.UseStyleColors = true;
            this.txtCode.CustomButton.Visible = false;
            this.txtCode.Lines = new string[0];
            this.txtCode.Location = new System.Drawing.Point(85, 0);
            this.txtCode.Margin = new System.Windows.Forms.Padding(0);
            this.txtCode.MaxLength = 32767;
            this.txtCode.MinimumSize = new System.Drawing.Size(5, 23);
            this.txtCode.Name = "txtCode";
            this.txtCode.PasswordChar = '\0';
            this.txtCode.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtCode.SelectedText = "";
            this.txtCode.SelectionLength = 0;
            this.txtCode.SelectionStart = 0;
            this.txtCode.ShortcutsEnabled = true;
            this.txtCode.Size = new System.Drawing.Size(111, 25);
            this.txtCode.TabIndex = 1;
            this.txtCode.UseSelectable = true;
            this.txtCode.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtCode.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtCode.Click += new System.EventHandler(this.txtName_Click);
            this.txtCode.DoubleClick += new System.EventHandler(this.txtCode_DoubleClick);
            this.txtCode.Enter += new System.EventHandler(this.txtCode_Enter);
            this.txtCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCode_KeyUp);
            this.txtCode.Leave += new System.EventHandler(this.txtCode_Leave);
            this.txtCode.Validated += new System.EventHandler(this.txtCode_Validated);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // ctmTileContextMenu
            // 
            this.ctmTileContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmTileContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTileMenuRename,
            this.tlsHideControl});
            this.ctmTileContextMenu.Name = "ctmSettingActions";
            this.ctmTileContextMenu.Size = new System.Drawing.Size(129, 80);
            // 
            // tlsTileMenuRename
            // 
            this.tlsTileMenuRename.BackColor = System.Drawing.Color.White;
            this.tlsTileMenuRename.Image = ((System.Drawing.Image)(resources.GetObject("tlsTileMenuRename.Image")));
            this.tlsTileMenuRename.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTileMenuRename.Name = "tlsTileMenuRename";
            this.tlsTileMenuRename.Size = new System.Drawing.Size(128, 38);
            this.tlsTileMenuRename.Text = "Đổi tên";
            this.tlsTileMenuRename.Click += new System.EventHandler(this.tlsTileMenuRename_Click);
            // 
            // tlsHideControl
            // 
            this.tlsHideControl.BackColor = System.Drawing.Color.White;
            this.tlsHideControl.Image = ((System.Drawing.Image)(resources.GetObject("tlsHideControl.Image")));
            this.tlsHideControl.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsHideControl.Name = "tlsHideControl";
            this.tlsHideControl.Size = new System.Drawing.Size(128, 38);
            this.tlsHideControl.Text = "Ẩn";
            this.tlsHideControl.Click += new System.EventHandler(this.tlsHideControl_Click);
            // 
            // btnDropDown
            // 
            this.btnDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnDropDown.BackColor = System.Drawing.Color.White;
            this.btnDropDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDropDown.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnDropDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDropDown.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.btnDropDown.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnDropDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDropDown.IconSize = 22;
            this.btnDropDown.Location = new System.Drawing.Point(362, 1);
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.Size = new System.Drawing.Size(26, 23);
            this.btnDropDown.TabIndex = 8;
            this.btnDropDown.TabStop = false;
            this.btnDropDown.UseVisualStyleBackColor = false;
            this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
            // 
            // SydaraComboBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ContextMenuStrip = this.ctmTileContextMenu;
            this.Controls.Add(this.btnDropDown);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblLabel);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "SydaraComboBox";
            this.Size = new System.Drawing.Size(395, 25);
            this.BackColorChanged += new System.EventHandler(this.SydaraComboBox_BackColorChanged);
            this.FontChanged += new System.EventHandler(this.SydaraComboBox_FontChanged);
            this.Enter += new System.EventHandler(this.SydaraComboBox_Enter);
            this.Resize += new System.EventHandler(this.MultiColumComboBox_Resize);
            this.ctmTileContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
