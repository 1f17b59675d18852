using TalriRo;
using PrineVo.Controls.Dropdown;
using PrineVo.Controls;
using PrineVo.Custom.SydaraDropdown;
using PrineVo.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Controls;
using C1.Win.C1FlexGrid;
using System.Threading;
using Sydara.Lookups;
using System.Threading.Tasks;
using System.Drawing;
using System.Data.SqlClient;
using PrineVo.Custom;
using System.Diagnostics;

namespace PrineVo
{
    [DefaultEvent("aaItemChanged")]
    public partial class SydaraComboBox : BaseEditor, IObserver<EntityTableType>, IComboSettingProvider
    {
        /// <summary>
        /// Shared by every instance whose FrameStyle is Default. IsModernFrame reads it on each
        /// call, so a change affects those boxes at their next layout or paint. ApplyFrameStyle
        /// restyles the button only when the effective style differs from the one it last applied.
        /// </summary>
        public static ComboFrameStyle DefaultFrameStyle = ComboFrameStyle.Modern;

        private PopupEditor popup;
        /// <summary>
        /// Row behind the current choice. SelectedRow returns it only while txtCode still shows the
        /// chosen code. Otherwise SelectedRow looks the value up in the table again.
        /// </summary>
        private DataRow _SelectedRow;
        /// <summary>
        /// Sits between _DataSource and the dropdown. Filters set through BindingSourceFilter
        /// narrow what the list shows and what Current returns, and they leave the table's rows
        /// untouched.
        /// </summary>
        private BindingSource _BindingSource;
        SydaraComboDropdown dropdown;
        private string defaultComboKey = null;

        public SqlParams sqlParams = new SqlParams();
        /// <summary>
        /// Value that the last SetValue request asked for. It is kept so that a fetch started for
        /// it can finish the selection in OnDone once rows arrive.
        /// </summary>
        private string CurrentStateValue = null;
        /// <summary>
        /// True while a set-value waits on a fetch. OnSetValueAction returns early for a repeated
        /// request with the same value, and OnDataFetched completes the request through OnDone when
        /// a fresh result arrives.
        /// </summary>
        private bool CurrentPendingSetValue = false;
        /// <summary>
        /// Row count passed to the loader as AutoLocalRowThreshold. It is also the batch by which
        /// _fetchLimit grows when the list is scrolled to its end, and the limit that FilterData
        /// and a clear reset to.
        /// </summary>
        private const int AutoLocalRowThreshold = 200;
        /// <summary>
        /// Rows requested per fetch. UpdateHasMoreData treats a result at least this large as
        /// possibly incomplete. The limit starts at 50, FilterData and the clear icon reset it to
        /// 200, and each scroll to the bottom adds another 200.
        /// </summary>
        private int _fetchLimit = 50;
        /// <summary>
        /// Fetch mode the loader last reported. DoLoadData writes it, from the worker task during
        /// an async fetch, and the UI thread reads it. Local makes FilterLookupLocally true.
        /// ResetAutoFetchMode returns it to Unknown whenever the lookup, the parameters or the
        /// table change.
        /// </summary>
        private volatile PrineVo.Controls.Dropdown.ComboFetchMode _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
        private bool _hasMoreData = false;
        /// <summary>
        /// Set when the bound table came from a load by a single value rather than from the full
        /// list. FilterData, OnFormAction and the clear icon then know to fetch the full list.
        /// OnDataFetched uses it to carry the chosen row into the next list.
        /// </summary>
        private bool _isLoadedByValue = false;
        /// <summary>
        /// Set in view and after-save modes. While set, DataFetching dispatches and
        /// typing-triggered filtering are dropped, until Start or a new or edit form mode clears
        /// it.
        /// </summary>
        private bool _suppressListFetch = false;
        private FormEntityMode? _currentFormMode = null;
        /// <summary>
        /// Generation counter read and changed through Interlocked. Every accepted fetch takes the
        /// next value as its request id, and anything that must invalidate fetches in flight
        /// increments it. OnDataFetched discards a result whose RequestId no longer equals the
        /// counter.
        /// </summary>
        private long _fetchGeneration = 0;
        /// <summary>
        /// Id and search text of the fetch now in flight. OnDataFetching drops a request identical
        /// to it, and both fields are cleared when its result or a stale result with the same id
        /// arrives.
        /// </summary>
        private long _activeFetchRequestId = 0;
        private string _activeFetchText = null;
        private SydaraComboDataLoader _dataLoader;
        /// <summary>
        /// Delays server-side search while typing. Each TextChanged restarts the timer, so only
        /// text left unchanged for 100 ms reaches SearchDebounceTimer_Tick.
        /// </summary>
        private readonly System.Windows.Forms.Timer _searchDebounceTimer;
        private string _pendingSearchText;
        /// <summary>
        /// True when _SelectedItem was set by highlighting an exact match while filtering, not by a
        /// commit. TryCommitLoadedValue and g_ItemSeleted then treat the next commit of that item
        /// as a change and raise notifications.
        /// </summary>
        private bool _hasPreviewSelection = false;
        /// <summary>
        /// Set when KeyDown has already moved the list selection for an arrow or page key. The
        /// matching KeyUp then neither moves the selection again nor filters.
        /// </summary>
        private bool _navigationKeyHandled = false;
        /// <summary>
        /// Text painted in the name area. It belongs to no child control, so changes go through
        /// DisplayName, which invalidates the area.
        /// </summary>
        private string displayName = string.Empty;
        private Rectangle nameFrame = Rectangle.Empty;
        /// <summary>
        /// Loaded once from MetroTextBox's resources and shared by all instances.
        /// </summary>
        private static Image clearNameImage;
        private Color displayNameForeColor = Color.Black;
        private string loggerName = "Combo";
        private const int SearchDebounceMilliseconds = 100;

        private DataTable _DataSource;
        /// <summary>
        /// True when the combo holds a table it fetched or loaded itself. DoSetDataSource and
        /// Dispose dispose only owned tables. A table assigned through the DataSource property is
        /// not taken over unless it is the table already owned.
        /// </summary>
        private bool _ownsDataSource;
        private const int CodeMinWidth = 5;
        private const int NameMinWidth = 6;
        /// <summary>
        /// Minimum height of the code frame, the name frame and the modern frame. The designer also
        /// uses it for the button height.
        /// </summary>
        private const int MetroMinHeight = 23;
        /// <summary>
        /// Set while OnDone commits a value and the control lacks focus. Closing the popup there
        /// then leaves focus where it is.
        /// </summary>
        private bool suppressSelectNext;
        /// <summary>
        /// Effective style last applied to the button. It is null until the first ApplyFrameStyle
        /// call, so that call always styles the button.
        /// </summary>
        private bool? appliedModern;
        private bool modernEventsHooked;
        /// <summary>
        /// Column layout last resolved by GetColViews. RenderGridInternal may widen the last
        /// visible entry in place.
        /// </summary>
        private List<ColView> _columns = new List<ColView>();
        /// <summary>
        /// Cancelled in Dispose. Passed to Task.Run, so a fetch that has not yet started is not
        /// scheduled after disposal.
        /// </summary>
        private readonly CancellationTokenSource cancellationToken = new CancellationTokenSource();
        private string _ValueColumnName = "Code";
        private string _DisplayColumnName = "Name";
        private int _DropDownHeight = 310;
        /// <summary>
        /// Popup width before the +20 margin. RenderGridInternal recomputes it from the visible
        /// column widths on each render.
        /// </summary>
        private int _DropDownWidth = 300;
        /// <summary>
        /// Committed or previewed code and name. SelectedValue and SelectedName use it only while
        /// txtCode shows the same code, ignoring case.
        /// </summary>
        private SelectedCodeNameItem _SelectedItem = null;
        private bool hideCode = true;
        private bool _ShowName = true;
        /// <summary>
        /// Remembered so that a dropdown created later by EnsureDropdown starts with the right
        /// enabled state.
        /// </summary>
        private bool gridEnabled = true;
        private ComboFrameStyle frameStyle = ComboFrameStyle.Default;
        /// <summary>
        /// Outer rectangle of the modern frame. It stays empty until SetModernControlLocation runs,
        /// and several modern-only paths check for that.
        /// </summary>
        private Rectangle editorFrame = Rectangle.Empty;

        /// <summary>
        /// Target into which OnSelectedBindColumnName writes the selected row's code and name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IGridData CurrentGridData { get; set; }

        /// <summary>
        /// When true, DoSetDataSource puts a blank row first in every bound table, SelectFirstItem
        /// skips that row, and an empty set-value is kept as empty instead of falling back to the
        /// box text.
        /// </summary>
        [DefaultValue(false)]
        public bool aaInsertRowNull { get; set; } = false;
        
        public SydaraComboBox()
        {
            // InitializeComponent creates txtCode and btnDropDown, so it must run before any
            // handler is attached to them.
            InitializeComponent();
            txtCode.TextChanged += TxtCode_TextChanged;
            // TextChanged drives filtering. This KeyDown handler moves the list selection for
            // arrow and page keys, and the designer's KeyUp handler does the rest.
            txtCode.KeyDown += TxtCode_NavigationKeyDown;
            _BindingSource = new BindingSource();
            _BindingSource.ListChanged += BindingSource_ListChanged;
            // Created here rather than by the designer, so it is not in components, and Dispose
            // stops and disposes it itself.
            _searchDebounceTimer = new System.Windows.Forms.Timer();
            _searchDebounceTimer.Interval = SearchDebounceMilliseconds;
            _searchDebounceTimer.Tick += SearchDebounceTimer_Tick;
            btnDropDown.Margin = new Padding(0);
            btnDropDown.Padding = new Padding(0);
            PerformLayout();
            // Every Dispatch(ComboActionEventArgs) call ends in this handler.
            ComboEvent += SydaraComboBox_ComboAction;
            Load += SydaraComboBox_Load;
            btnDropDown.EnabledChanged += BtnDropDown_EnabledChanged;
            ApplyFrameStyle();
            UpdateLoggerName();
            // Built after UpdateLoggerName so that the loader logs through the current logger.
            _dataLoader = new SydaraComboDataLoader(log);
        }

        /// <summary>
        /// Renames the logger to include the control's Name once the form has set it. The loader
        /// holds the logger, so a new loader is built each time the name changes. SetupIfAny and
        /// every combo action call this, and it does nothing when the name is unchanged.
        /// </summary>
        private void UpdateLoggerName()
        {
            if (this.Name != loggerName)
            {
                loggerName = this.Name;
                log = NLog.LogManager.GetLogger("Combo [" + loggerName + "]");
                _dataLoader = new SydaraComboDataLoader(log);
            }
        }
        /// <summary>
        /// Marshals to the UI thread before touching child controls. Any exception, including one
        /// from Invoke on a disposed control, is swallowed.
        /// </summary>
        private void BtnDropDown_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    Invoke(new MethodInvoker(()=> {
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
        /// The button's enabled state drives editability. txtCode stays enabled but becomes
        /// read-only, and the name text turns gray. The button itself is forced visible.
        /// </summary>
        private void OnBtnDropdownEnableChange()
        {
            txtCode.Enabled = true;
            if (btnDropDown.Enabled)
            {
                txtCode.ReadOnly = false;
                displayNameForeColor = Color.Black;
            }
            else
            {
                txtCode.ReadOnly = true;
                displayNameForeColor = Color.Gray;
            }
            UpdateCodeForeColor();
            btnDropDown.Visible = true;
            InvalidateEditorArea();
        }

        private void SydaraComboBox_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, so no lookup is created at design time.
            if (DesignMode)
                return;
            SetupIfAny();
        }

        /// <summary>
        /// True when a LookupKey is known but DoSetLookup has not yet run for it. SelectedValue's
        /// setter, LoadData, ShowPopup and HasOnlyStaticDataSource all check it.
        /// </summary>
        private bool pendingInitLookup = false;
        /// <summary>
        /// Resolves the lookup when it is needed. Without a lookup or key, the key comes from the
        /// bound field's editor type when that is a LookupDefinition. Otherwise it comes from the
        /// view provider by the combo's Name, first through GetLookupKeyByComboName and then
        /// through GetLookupByComboName. When a key is pending, the flag is cleared before
        /// DoSetLookup and restored if DoSetLookup throws, so a failed setup is retried on the next
        /// call.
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
                    LookupKey = ViewProvider.Instance?.Lookup.GetLookupKeyByComboName(Name);
                    if (LookupKey == null)
                    {
                        LookupKey = ViewProvider.Instance?.Lookup.GetLookupByComboName(Name);
                    }
                }
                if (LookupKey != null)
                {
                    pendingInitLookup = true;
                }
            }
            else
            {
                //ignore
            }

            if (pendingInitLookup)
            {
                pendingInitLookup = false;
                try
                {
                    // Passing the key makes DoSetLookup build a fresh lookup from the registry and
                    // replace any current one.
                    DoSetLookup(this, new SetLookupEventArgs() { LookupKey = LookupKey });
                }
                catch 
                {
                    pendingInitLookup = true;
                    throw;
                }
            }
            UpdateLoggerName();
        }
        /// <summary>
        /// When true, SetFilter builds an equality filter over the filter columns instead of a text
        /// search.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterEqual { get; set; } = false;

        /// <summary>
        /// Name of the parameter that carries the search text. AddParams and UpdateParam fill it
        /// from the first parameter whose name contains strFilter, if it is still empty.
        /// </summary>
        public string aaParaNameFilter { get; set; } = null;

        #region "Properties"

        /// <summary>
        /// Assigning a table here does not hand ownership to the combo, unlike fetched tables, so
        /// the combo never disposes it on replacement or Dispose.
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
        /// Column whose text is the value. Every filter expression, row lookup and committed item
        /// reads it, with the first column as fallback in PreviewSelectedRow and g_ItemSeleted.
        /// </summary>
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

        [DefaultValue(310)]
        public int DropDownHeight
        {
            get
            {
                return _DropDownHeight;
            }
        }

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
                PerformLayout();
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
                PerformLayout();
            }
        }

        /// <summary>
        /// Returns the committed item's value while the box still shows it (case-insensitive),
        /// otherwise the raw typed text.
        /// </summary>
        /// <summary>Older name of SelectedValue (the code of the chosen item).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string aaValueCode { get { return SelectedValue; } set { SelectedValue = value; } }

        /// <summary>Older name of DataSource.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable aaDataSource { get { return DataSource; } set { DataSource = value; } }

        [DefaultValue("")]
        public string SelectedValue
        {
            get
            {
                // Example: with item value A01, txtCode showing a01 returns A01, while txtCode
                // showing A0 returns A0.
                return SelectedItemMatchesCode ? _SelectedItem.Value : txtCode.Text;
            }
            // The setter first resolves a pending LookupKey on the UI thread, so that the value
            // can be fetched through the lookup, and then dispatches SetValue. An ordinal match
            // with the current value is ignored.
            set
            {
                if (string.Equals(SelectedValue, value, StringComparison.Ordinal))
                    return;
                if (pendingInitLookup && !DesignMode && !InvokeRequired)
                {
                    SetupIfAny();
                }
                Dispatch(new ComboActionEventArgs() {
                    Action = ComboAction.SetValue,
                    Value = value
                });
            }
        }

        /// <summary>
        /// Typing in the box breaks the match, so SelectedValue, SelectedName and SelectedRow stop
        /// reporting the old choice without _SelectedItem being cleared.
        /// </summary>
        private bool SelectedItemMatchesCode
        {
            get
            {
                return _SelectedItem != null && string.Equals(txtCode.Text, _SelectedItem.Value, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Decides whether a clear raises change notifications. A box that is already empty clears
        /// without notifying.
        /// </summary>
        private bool HasValueBeforeClear
        {
            get
            {
                return !string.IsNullOrEmpty(txtCode.Text) ||
                    (_SelectedItem != null && !string.IsNullOrEmpty(_SelectedItem.Value));
            }
        }

        public string aaValueName
        {
            get
            {
                return SelectedName;
            }
        }

        public string SelectedName
        {
            get
            {
                return SelectedItemMatchesCode ? _SelectedItem.Text : string.Empty;
            }
        }

        public bool IsEmpty
        {
            get
            {
                var val = SelectedValue;
                return val == null || string.IsNullOrEmpty(val);
            }
        }

        /// <summary>
        /// False when no table is bound. Otherwise the answer depends on the row count of the bound
        /// table, including any blank row inserted for aaInsertRowNull.
        /// </summary>
        public bool HasData
        {
            get
            {
                if (_DataSource == null)
                    return false;
                var rc = _DataSource.Rows.Count;
                if (this.aaInsertRowNull && rc > 1)
                    return true;
                return rc > 0;
            }
        }

        [DefaultValue(false)]
        public bool aaVisibleAddNew { get; set; } = false;

        [DefaultValue(10)]
        public int aaMaxDropDownItems { get; set; } = 10;

        #region Layout
        /// <summary>
        /// Values of 10 or less are ignored and the previous width stays.
        /// </summary>
        private int _aaCodeWidth = 110;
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
                    return;

                _aaCodeWidth = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// In the vertical layout a width below 5 also turns HideLabel on. A larger width set later
        /// does not turn it back off.
        /// </summary>
        public override int aaLabelWidth {
            get => base.aaLabelWidth;
            set
            {
                base.aaLabelWidth = value;
                if (value < 5 && !LabelHorizontal)
                    _hideLabel = true;
                PerformLayout();
            }
        }
        private bool _hideLabel = false;
        [DefaultValue(false)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool HideLabel
        {
            get => _hideLabel;
            set
            {
                if (_hideLabel == value)
                    return;
                _hideLabel = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// HideLabel applies only when the caption sits in the left column. With LabelHorizontal
        /// the caption is always drawn above the editor.
        /// </summary>
        private bool EffectiveHideLabel => !LabelHorizontal && HideLabel;
        /// <summary>
        /// Width of the caption column. Controls the left position where the editor frame starts.
        /// Ignored if HideLabel is true.
        /// </summary>
        private int VisibleLabelWidth => EffectiveHideLabel ? 0 : _aaLabelWidth;

        /// <summary>
        /// Caption text. Rendered above the editor (horizontal) or in the left column (vertical).
        /// </summary>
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
        /// Text is the caption, not the code. Read SelectedValue for the value.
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

        [DefaultValue(false)]
        [Browsable(false)]
        public bool UseStatus {get ; set ; }

        /// <summary>
        /// Returns the cached row while the box still shows its item. Otherwise it selects from the
        /// bound table by value, quoting the value for string columns: A01 on a string column gives
        /// the filter Code='A01', and 5 on a numeric column gives Code=5. It returns null with no
        /// table, no value column, no match or a select error, which is logged.
        /// </summary>
        public DataRow SelectedRow
        {
            get
            {
                if (_SelectedRow != null && SelectedItemMatchesCode)
                    return _SelectedRow;
                var value = SelectedValue;
                if (string.IsNullOrEmpty(value))
                    return null;
                try
                {
                    if (_DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
                        return null;
                    var rows = _DataSource.Columns[ValueColumnName].DataType == typeof(string)
                        ? _DataSource.Select(ValueColumnName + "='" + value + "'")
                        : _DataSource.Select(ValueColumnName + "=" + value);
                    return rows.Length != 0 ? rows[0] : null;
                }
                catch (Exception ex)
                {
                    log.Error("Error select row {0}", ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Position of SelectedRow in the table's rows, counting any blank row that aaInsertRowNull
        /// inserted. The result is -1 without a row or table, or when IndexOf throws.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                var row = SelectedRow;
                if (row == null || _DataSource == null)
                    return -1;
                try
                {
                    return _DataSource.Rows.IndexOf(row);
                }
                catch
                {
                    return -1;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableEdit { get; set; }

        protected override void OnLabelChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// With LabelHorizontal the caption spans the full width above the editor, LabelHeight-2
        /// tall. Otherwise it sits in the left column, and it is empty when hidden or when the
        /// label width is zero or less.
        /// </summary>
        private Rectangle GetLabelBounds()
        {
            if (LabelHorizontal)
                return new Rectangle(0, 0, Width, LabelHeight - 2);
            if (EffectiveHideLabel || aaLabelWidth <= 0)
                return Rectangle.Empty;
            return new Rectangle(0, 3, VisibleLabelWidth, Math.Max(0, Height - 4));
        }

        /// <summary>
        /// Paint the caption and editor frames (code text box + name area).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Both paths draw the name as text rather than as a control, so a change to
            // displayName or nameFrame shows only after an invalidate.
            base.OnPaint(e);
            DrawEditorLabel(e.Graphics, GetLabelBounds(), TextFormatFlags.VerticalCenter, Color.Empty);
            if (IsModernFrame)
            {
                PaintModernFrame(e.Graphics);
                PaintModernName(e.Graphics);
            }
            else
            {
                PaintName(e.Graphics);
                txtCode.PaintFrame(e.Graphics);
            }
        }

        //Caption always rendered via DrawEditorLabel (single metric alignment helper).

        private void InvalidateEditorArea()
        {
            // The modern layout redraws its whole frame, because the code colour and the clear
            // icon sit inside it. The classic layout redraws only the name box.
            if (IsModernFrame && !editorFrame.IsEmpty)
                Invalidate(editorFrame);
            else
                Invalidate(nameFrame);
        }

        /// <summary>
        /// Null becomes empty, and an unchanged value skips the repaint.
        /// </summary>
        private string DisplayName
        {
            get => displayName;
            set
            {
                var val = value ?? string.Empty;
                if (string.Equals(displayName, val, StringComparison.Ordinal))
                    return;
                displayName = val;
                Invalidate(nameFrame);
            }
        }

        /// <summary>
        /// In the classic layout a 12x12 clear icon appears only when a name is shown, the box is
        /// editable and Enabled is true. Example: a name frame at X 110, 200 wide and 23 tall gives
        /// size 21, icon left 310-21-17=272 and top offset (23-14)/2=4. A frame no wider than
        /// size+22 gets no icon.
        /// </summary>
        private Rectangle ClearNameBounds
        {
            get
            {
                if (IsModernFrame)
                    return ModernClearNameBounds;
                if (!(_ShowName && !string.IsNullOrEmpty(displayName) && !txtCode.ReadOnly) || !Enabled)
                    return Rectangle.Empty;
                var size = Math.Max(0, nameFrame.Height - 2);
                if (nameFrame.Width <= size + 22)
                    return Rectangle.Empty;
                return new Rectangle(nameFrame.Right - size - 17, nameFrame.Top + Math.Max(0, (nameFrame.Height - 14) / 2), 12, 12);
            }
        }

        /// <summary>
        /// Fills and borders the name box, then draws the name with an ellipsis. The text stops two
        /// pixels left of the clear icon, or of the button when there is no icon. The right edge is
        /// clamped to the left edge, so the rectangle never inverts.
        /// </summary>
        private void PaintName(Graphics graphics)
        {
            if (!_ShowName || nameFrame.Width <= 0 || nameFrame.Height <= 0)
                return;

            using (var brush = new SolidBrush(Color.White))
                graphics.FillRectangle(brush, nameFrame);
            using (var pen = new Pen(MetroFramework.Drawing.MetroPaint.BorderColor.ComboBox.Normal(MetroThemeStyle.Light)))
                graphics.DrawRectangle(pen, new Rectangle(nameFrame.X, nameFrame.Y, nameFrame.Width - 2, nameFrame.Height - 1));

            var clearBounds = ClearNameBounds;
            var textRight = clearBounds.IsEmpty ? btnDropDown.Left - 2 : clearBounds.Left - 2;
            var textBounds = Rectangle.FromLTRB(nameFrame.Left + 3, nameFrame.Top + 2, Math.Max(nameFrame.Left + 3, textRight), nameFrame.Bottom - 2);
            TextRenderer.DrawText(graphics, displayName, txtCode.Font, textBounds, displayNameForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
            if (!clearBounds.IsEmpty)
            {
                var clearImage = GetClearNameImage();
                if (clearImage != null)
                    graphics.DrawImage(clearImage, clearBounds);
            }
        }

        /// <summary>
        /// Loaded lazily and kept for all instances. If the resource is missing, the result stays
        /// null, nothing is drawn, and the load is tried again on the next paint.
        /// </summary>
        private static Image GetClearNameImage()
        {
            if (clearNameImage == null)
            {
                var resources = new System.ComponentModel.ComponentResourceManager(typeof(MetroTextBox));
                clearNameImage = (Image)resources.GetObject("lnkClear.Image");
            }
            return clearNameImage;
        }

        /// <summary>
        /// Decides where a click focuses txtCode and where the cursor becomes an I-beam. The modern
        /// layout counts its whole frame except the button. The classic layout counts the code
        /// frame and the name box.
        /// </summary>
        private bool IsEditorFrame(Point point)
        {
            if (IsModernFrame)
                return editorFrame.Contains(point) && !btnDropDown.Bounds.Contains(point);
            if (txtCode.Visible && txtCode.Frame.Contains(point))
                return true;
            if (_ShowName && nameFrame.Contains(point))
                return true;
            return false;
        }

        /// <summary>
        /// A double-click on the painted code area outside txtCode itself acts like txtCode's own
        /// double-click and toggles the popup.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            var codeFrame = IsModernFrame ? modernCodeArea : txtCode.Frame;
            if (txtCode.Visible && codeFrame.Contains(e.Location))
                txtCode_DoubleClick(txtCode, e);
        }

        /// <summary>
        /// Setting the button's Enabled raises BtnDropDown_EnabledChanged, which applies read-only
        /// and the name colour again from the button's state.
        /// </summary>
        protected override void OnSetAllowEdit(bool value)
        {
            txtCode.ReadOnly = !value;
            UpdateCodeForeColor();
            InvalidateEditorArea();
            if (btnDropDown != null)
            {
                btnDropDown.Enabled = value;
            }
        }

        /// <summary>
        /// A blank or whitespace value gives DBNull when nulls are allowed. Otherwise the raw text
        /// is returned, which may be whitespace.
        /// </summary>
        public override object GetValue()
        {
            var value = SelectedValue;
            var hasValue = !string.IsNullOrWhiteSpace(value);
            if (hasValue)
                return value;
            if (aaAllowNull)
                return DBNull.Value;
            return value;
        }

        public override void SetValue(object value)
        {
            // Null becomes an empty string before it reaches the SelectedValue setter.
            SelectedValue = value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Searches the whole form recursively. A name without the cbo prefix gets the prefix, so
        /// Kho and cboKho find the same control. The result is null with no form, no match, or a
        /// match of another type.
        /// </summary>
        public SydaraComboBox FindCombo(string name)
        {
            var form = this.FindForm();
            if (form == null) return null;
            return form.Controls.Find(name.StartsWith("cbo") ? name : "cbo" + name, true).FirstOrDefault() as SydaraComboBox;
        }
        #endregion
        #endregion
        #region "Subscribers"
        // BindAdapter (with its two fields and the body of OnNext) comes from SydaraComboBox.3.cs,
        // which stays out of the build: the lookups still bind their combos to a sync adapter.
        IDisposable adapterDisposable;
        EntityTableType BindType;

        /// <summary>
        /// Any earlier subscription is disposed before a new one is made, so only one is active.
        /// After that, OnNext receives the entity types the processor publishes.
        /// </summary>
        public void BindAdapter(PrineVo.Sync.IRowAdapter adapter)
        {
            BindType = adapter.EntityType;
            if (adapterDisposable != null) { adapterDisposable.Dispose(); }
            adapterDisposable = PrineVo.Sync.SyncManager.Processor.Subscribe(this);
        }

        /// <summary>
        /// Only the bound entity type matters. Dropping the table, and disposing it if owned, makes
        /// the next enter, filter or cascade fetch the list again.
        /// </summary>
        public void OnNext(EntityTableType value)
        {
            if (value == BindType)
            {
                DoSetDataSource(null);
                ResetAutoFetchMode();
            }
        }

        /// <summary>
        /// Errors from the subscription are only logged, and the subscription is kept.
        /// </summary>
        public void OnError(Exception error)
        {
            log.Warn("{0} on error: {1}", Name, error.Message);
        }

        public void OnCompleted()
        {
        }
        #endregion
        /// <summary>
        /// Key under which column layouts are stored: the nearest Form's Name and this Name joined
        /// by a bar, for example frmA|cboB. It is empty when the combo is not on a form or the walk
        /// throws.
        /// </summary>
        public string GridName
        {
            get
            {
                try
                {
                    var ctl = this.Parent;
                    while (ctl != null && !(ctl is Form))
                    {
                        ctl = ctl.Parent;
                    }
                    var f = ctl as Form;
                    if (f == null)
                    {
                        return string.Empty;
                    }
                    return f?.Name + "|" + this.Name;
                }
                catch
                {
                    return string.Empty;
                }                
            }
        }
        #region "Async state management"
        /// <summary>
        /// Last action handled. While it is DataFetching, Dispatch and OnDataFetching drop further
        /// fetch requests until the result is handled or the state is reset.
        /// </summary>
        private ComboAction CurrentState = ComboAction.NA;
        
        private void SetState(ComboAction action)
        {
            CurrentState = action;
        }
        private event EventHandler<ComboActionEventArgs> ComboEvent;        
        /// <summary>
        /// Runs on whichever thread called Dispatch, before Dispatch returns. The handlers marshal
        /// their own UI work.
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
                default:
                    //ignore
                    break;
            }
        }

        /// <summary>
        /// Shows the requested value in txtCode, then either starts a fetch, when there is no table
        /// or the value is not in it, or finishes at once with OnDone. In read-only lookup modes
        /// the table check is skipped, so OnDone handles a miss by loading by value. A repeat of a
        /// request that is still pending returns without doing anything.
        /// </summary>
        private ComboAction OnSetValueAction(ComboActionEventArgs e)
        {
            if (CurrentPendingSetValue && Equals(CurrentStateValue, e.Value))
               return CurrentState;

            // Example: value "" with aaInsertRowNull false and txtCode showing A01 requests A01
            // again, so clearing a box must go through Clear rather than an empty SetValue.
            if (!aaInsertRowNull && string.IsNullOrEmpty(e.Value))
                CurrentStateValue = txtCode.Text;
            else
                CurrentStateValue = e.Value;

            SetState(e.Action);

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim(); }));
            }
            else
            {
                txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
            }
            

            // With no table, an empty value needs nothing. Otherwise the fetch searches the text
            // just written, and OnDataFetched finishes through OnDone because
            // CurrentPendingSetValue is set.
            if (_DataSource == null)
            {
                if (string.IsNullOrEmpty(CurrentStateValue))
                    return CurrentState;

                CurrentPendingSetValue = true;
                Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
                return CurrentState;
            }

            if (!IsReadOnlyLookupMode && !string.IsNullOrEmpty(CurrentStateValue))
            {//GET DEFAULT TEXT        
                // Narrows the view to the exact value. An empty view means the current table lacks
                // the value, so a fetch searches for it with RetryForChangedText set.
                BindingSourceFilter.SetExpression(_BindingSource, GetValueFilterExp(CurrentStateValue));
                if (_BindingSource.Count == 0)
                {
                    CurrentPendingSetValue = true;
                    Dispatch(new ComboActionEventArgs() {
                        Action = ComboAction.DataFetching,
                        Value = CurrentStateValue,
                        RetryForChangedText = true
                    });
                    return CurrentState;
                }
            }
            OnDone();
            // Normally already cleared by OnDone. If OnDone could not match, it sets the flag
            // again, and this clears it when a table exists.
            if (_DataSource != null && CurrentPendingSetValue)
            {
                CurrentPendingSetValue = false;
            }

            return CurrentState;
        }

        private void SetEditValue(string value)
        {
            var val = value;
            _currentFormMode = FormEntityMode.EditItem;
            
            bool filterChangesAreProceeded = PendingChanges > 0;            
            if (filterChangesAreProceeded)
            {
                DoSetDataSource(null);
                ResetAutoFetchMode();
                PendingChanges = 0;
            }

            if (!filterChangesAreProceeded && string.IsNullOrEmpty(val) &&
                _activeFetchRequestId != 0 &&
                _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration) &&
                string.IsNullOrEmpty(_activeFetchText))
            {
                CurrentStateValue = String.Empty;
                CurrentPendingSetValue = false;
                _SelectedItem = null;
                _hasPreviewSelection = false;
                _SelectedRow = null;
                txtCode.Text = String.Empty;
                DisplayName = string.Empty;
                BindingSourceFilter.Remove(_BindingSource);
                _SelectedRow = null;
                dropdown?.g.ClearSelection();
                if (filterChangesAreProceeded)
                {
                    Dispatch(new ComboActionEventArgs()
                    {
                        Action = ComboAction.DataFetching
                    });
                }
            }
            else
            {
                Interlocked.Increment(ref _fetchGeneration);
                SetState(ComboAction.NA);//Reset
                CurrentStateValue = val;
                CurrentPendingSetValue = false;
                _SelectedItem = null;
                _hasPreviewSelection = false;
                _SelectedRow = null;
                txtCode.Text = val;
                DisplayName = string.Empty;
                if (string.IsNullOrEmpty(val))
                {
                    BindingSourceFilter.Remove(_BindingSource);
                    _SelectedRow = null;//re-latch
                    dropdown?.g.ClearSelection();
                    if (filterChangesAreProceeded)
                    {
                        Dispatch(new ComboActionEventArgs()
                        {
                            Action = ComboAction.DataFetching
                        });
                    }
                }
                else
                {
                    //fetch
                    _isLoadedByValue = !string.IsNullOrEmpty(val);//reset
                    CurrentPendingSetValue = true;
                    log.Debug("Set edit value [{0}] using FetchData, requests: {1}", val, _fetchGeneration);
                    Dispatch(new ComboActionEventArgs()
                    {
                        Action = ComboAction.DataFetching,
                        Value = val,
                        RetryForChangedText = true
                    });
                }
            }
        }

        /// <summary>
        /// Puts CurrentStateValue back into txtCode and opens the popup through the button's click,
        /// on the UI thread.
        /// </summary>
        private ComboAction OnStartEdit(ComboActionEventArgs e)
        {
            SetState(e.Action);
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();btnDropDown.PerformClick(); })); 
            }
            else
            {
                txtCode.Text = CurrentStateValue == null ? "" : CurrentStateValue.Trim();
                btnDropDown.PerformClick();
            }
            return CurrentState;
        }

        /// <summary>
        /// Builds the request from the current text, parameters and selection, and an explicit
        /// Value replaces the search text. A request that duplicates the fetch in flight, with the
        /// same generation and text, is dropped. Each accepted request takes a new generation id,
        /// which makes any older result stale.
        /// </summary>
        private void OnDataFetching(ComboActionEventArgs e)
        {
            // Only one fetch runs at a time. OnDataFetched moves the state on when the result is
            // handled.
            if (CurrentState == ComboAction.DataFetching)
                return;
            SetState(e.Action);
            SydaraComboLoadRequest request = ReadLoadRequest();
            if (e.Value != null)
            {
                request.SearchText = e.Value;
            }
            if (_activeFetchRequestId != 0 &&
                _activeFetchRequestId == Interlocked.Read(ref _fetchGeneration) &&
                string.Equals(_activeFetchText, request.SearchText, StringComparison.Ordinal))
            {
                return;
            }
            var id = Interlocked.Increment(ref _fetchGeneration);
            // OnDataFetched compares this with the current box text to see whether typing has
            // moved on.
            _lastFetchedText = request.SearchText;
            Stopwatch stop = new Stopwatch();
            stop.Start();
            _activeFetchRequestId = id;
            _activeFetchText = request.SearchText;
            FetchDataAsync(e, id, request, stop);
        }

        /// <summary>
        /// Exceptions are caught inside because the method is async void. The table is handed on to
        /// the dispatch and then set to null, so the catch blocks never dispose a table already
        /// passed on. On failure a DataFetched event with no table still goes out, so the in-flight
        /// request id is cleared.
        /// </summary>
        private async void FetchDataAsync(ComboActionEventArgs request, long requestId, SydaraComboLoadRequest loadRequest, Stopwatch stopwatch)
        {
            DataTable table = null;
            using (LogTrace.BeginFor(this))
            {
                try
                {
                    // The loader runs off the UI thread. ReadLoadRequest has already captured the
                    // UI values it needs, and DoLoadData stores the reported fetch mode from this
                    // worker.
                    table = await Task.Run(()=> DoLoadData(true, loadRequest), cancellationToken.Token);
                    stopwatch.Stop();
                    var fetchMs = stopwatch.ElapsedMilliseconds;
                    // Only slow fetches, 500 ms or more, are logged.
                    if (fetchMs >= 500L)
                    {
                        log.Info("Fetched [{0}]: {1} rows in {2} ms", loadRequest.SearchText, table?.Rows.Count ?? 0, fetchMs);
                    }
                    var fetchedArgs = new ComboActionEventArgs()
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
                    //IGNORE
                }
                catch (Exception ex)
                {
                    table?.Dispose();
                    log.Error("Lookup fetch failed for search text [{0}]: {1}", loadRequest.SearchText, ex);
                    DispatchFetchedOnUiThread(new ComboActionEventArgs()
                    {
                        Action = ComboAction.DataFetched,
                        RequestId = requestId,
                        Value = request.Value,
                        RetryForChangedText = request.RetryForChangedText
                    });
                }
            }
        }

        /// <summary>
        /// Whichever path cannot deliver the result disposes its table: a disposed control, a
        /// missing handle or a failed BeginInvoke. The disposal check repeats inside the queued
        /// delegate, because the control can be disposed while the delegate waits.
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

        /// <summary>
        /// Handles a fetch result. A stale result is disposed and only clears the active id when it
        /// matches. A current result binds the table, finishes a pending set-value through OnDone
        /// when the text has not moved on, or otherwise applies the fetched text as a filter. If
        /// typing moved on, FilterData runs again for the newer text.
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
                e.Table?.Dispose();
                return CurrentState;
            }
            _activeFetchRequestId = 0;
            _activeFetchText = null;

            // A result fetched for the box text, or marked RetryForChangedText, is out of date
            // when the user kept typing. Example: fetched A with the box now showing AB gives
            // true, and FilterData runs for AB. An explicit value search without the flag never
            // retries.
            bool retryForLatestText = e.Value == null || e.RetryForChangedText
                ? !string.Equals(txtCode.Text, _lastFetchedText, StringComparison.Ordinal)
                : false;
            // A local lookup fetches every row whatever the text, so when nothing came back a new
            // fetch would bring nothing again.
            if (FilterLookupLocally && (e.Table == null || e.Table.Rows.Count == 0))
                retryForLatestText = false;
            SetState(e.Action);

            if (e.Table != null)
            {
                // A list fetched after a by-value load may lack the chosen row. IncludeSelectedRow
                // adds that row back, or switches to the new table's copy of it, so the selection
                // survives the rebind.
                if (_isLoadedByValue)
                    _SelectedRow = IncludeSelectedRow(e.Table, _SelectedRow);
                _isLoadedByValue = !string.IsNullOrEmpty(e.Value) && !retryForLatestText;
                UpdateHasMoreData(e.Table);
                // Takes ownership of the fetched table. DoSetDataSource disposes the previous
                // owned table.
                DoSetDataSource(e.Table, true);
                if (CurrentPendingSetValue && !retryForLatestText)
                {
                    return OnDone();
                }

                if (retryForLatestText)
                {
                    // The pending value is abandoned because the fetch is about to be repeated for
                    // the newer text.
                    CurrentPendingSetValue = false;
                    _SelectedItem = null;
                    _SelectedRow = null;
                }
                // Filters with the text the result was fetched for, not the current text, so the
                // rows shown match the result.
                SetFilter(_lastFetchedText);
            }

            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (retryForLatestText)
                        FilterData();
                }));
            }
            else
            {
                if (retryForLatestText)
                    FilterData();
            }
            return CurrentState;
        }

        /// <summary>
        /// Matches by value text ignoring case and returns the table's own row when one exists.
        /// Otherwise it copies the shared columns into a new row inserted at index 0. Example: A01
        /// absent from a 50-row page gives a 51-row table that starts with A01.
        /// </summary>
        private DataRow IncludeSelectedRow(DataTable table, DataRow selectedRow)
        {
            if (table == null || selectedRow == null || !table.Columns.Contains(ValueColumnName) || selectedRow.Table == null || !selectedRow.Table.Columns.Contains(ValueColumnName))
                return selectedRow;

            var selectedValue = TalriRo.Fields.ToText(selectedRow[ValueColumnName], "");
            var existingRow = table.AsEnumerable().FirstOrDefault(row =>
                string.Equals(TalriRo.Fields.ToText(row[ValueColumnName], ""), selectedValue, StringComparison.OrdinalIgnoreCase));
            if (existingRow != null)
                return existingRow;

            var clone = table.NewRow();
            foreach (DataColumn column in table.Columns)
            {
                if (selectedRow.Table.Columns.Contains(column.ColumnName))
                    clone[column.ColumnName] = selectedRow[column.ColumnName];
            }
            table.Rows.InsertAt(clone, 0);
            return clone;
        }

        /// <summary>
        /// Records the chosen value as the state value without touching the box.
        /// </summary>
        private ComboAction OnSelectionChanged(ComboActionEventArgs e)
        {
            SetState(e.Action);
            CurrentStateValue = e.Value;
            return CurrentState;
        }

        /// <summary>
        /// Completes a set-value against the bound table. It first rebinds when the binding is
        /// empty or the table came from a by-value load. An empty value clears the box and the
        /// filter. Otherwise it filters to the exact value and commits the match through
        /// g_ItemSeleted. A miss loads by value in read-only modes and leaves the item unset in
        /// edit modes. A failed commit sets CurrentPendingSetValue again, so the next fetch result
        /// retries.
        /// </summary>
        private ComboAction OnDone()
        {
            var editing = false;
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate {
                    editing = dropdown != null && dropdown.Visible;
                    if (_BindingSource.DataSource == null || _isLoadedByValue)
                        DoSetDataSource(_DataSource);//refresh bindingsource
                });
            }
            else
            {
                editing = dropdown != null && dropdown.Visible;
                if (_BindingSource.DataSource == null || _isLoadedByValue)
                    DoSetDataSource(_DataSource);//refresh bindingsource
            }

            CurrentPendingSetValue = false;
            if (string.IsNullOrEmpty(CurrentStateValue))
            {
                _SelectedItem = null;
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => { 
                        DisplayName = string.Empty;
                        txtCode.Text = ""; }));
                }
                else
                {
                    DisplayName = string.Empty;
                    txtCode.Text = "";
                }
              
                SetFilter(CurrentStateValue);
            }
            else
            {
                BindingSourceFilter.SetExpression(_BindingSource, GetValueFilterExp(CurrentStateValue));
                if (_BindingSource.Count == 0 && _DataSource != null)
                {
                    if (IsReadOnlyLookupMode)
                    {
                        LoadByValue(CurrentStateValue, null);
                        if (_DataSource == null)
                            return CurrentState;
                    }
                    else
                    {
                        _SelectedItem = null;
                        CurrentPendingSetValue = false;
                        return CurrentState;
                    }
                }
                // Without focus the commit comes from code, so closing the popup inside
                // g_ItemSeleted must not move focus to the next control. The finally block
                // restores the flag.
                suppressSelectNext = !ContainsFocus;
                try
                {
                    g_ItemSeleted();
                }
                finally
                {
                    suppressSelectNext = false;
                }
                if (_SelectedItem == null)
                {
                    CurrentPendingSetValue = true;
                    return CurrentState;
                }
            }
           
            // Repaints the open list so it shows the committed row.
            if (dropdown != null && dropdown.g.Visible)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        Invalidate(true);
                    }));
                }
                else
                {
                    Invalidate(true);
                }
            }
            return CurrentState;
        }

        #endregion

        #region "Behaviors"

        private SydaraLookup lookup;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SydaraLookup Lookup
        {
            get => lookup;
            // Assigning a lookup runs DoSetLookup, which also calls the lookup's ConfigureForm on
            // this combo.
            set
            {
                lookup = value;
                DoSetLookup(this, new SetLookupEventArgs() { Lookup = value });
            }
        }

        private Type lookupKey;
        /// <summary>
        /// Use this to auto configure this combobox
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type LookupKey
        {
            get => lookupKey;
            // Marks setup as pending. Setup runs here only when a lookup object already exists.
            // Otherwise it waits for Load, the SelectedValue setter, LoadData, ShowPopup or a form
            // action.
            set
            {
                lookupKey = value;
                pendingInitLookup = true;
                if (lookup != null && value != null)
                {
                    SetupIfAny();
                }
            }
        }

        /// <summary>
        /// A key builds a new lookup through LookupRegistry and always replaces the current one. A
        /// lookup object on its own is stored only when none is set. ConfigureForm runs on the UI
        /// thread, and its errors are logged rather than thrown.
        /// </summary>
        protected void DoSetLookup(object sender, SetLookupEventArgs e)
        {
            ResetAutoFetchMode();
            var lookup = e.Lookup;
            if (lookup == null && e.LookupKey != null)
            {
                lookup = LookupRegistry.Create(e.LookupKey);
            }
            if (this.lookup == null || e.LookupKey != null)
            {
                this.lookup = lookup;
            }
            
            if (this.lookup != null && this.lookup.ConfigureForm != null)
            {
                MethodInvoker invoker = () => {
                    try
                    {
                        this.lookup.ConfigureForm(this);
                    }
                    catch(Exception ex)
                    {
                        log.Error("Error configure combo: {0}", ex.Message);
                    }                    
                };
                if (this.InvokeRequired)
                {
                    this.Invoke(invoker);
                }
                else
                {
                    invoker();
                }
            }
        }

        #endregion

        #region "Widgets"

        /// <summary>
        /// One-shot flag: the next key release in txtCode empties the box and clears the flag.
        /// </summary>
        private bool _ClearOnShow;

        private void ResetAutoFetchMode()
        {
            _autoFetchMode = PrineVo.Controls.Dropdown.ComboFetchMode.Unknown;
        }

        /// <summary>
        /// View and after-save modes. OnSetValueAction then skips its table check, and OnDone loads
        /// a missing value by value instead of leaving it unresolved.
        /// </summary>
        private bool IsReadOnlyLookupMode => _currentFormMode == FormEntityMode.ViewItem ||
                _currentFormMode == FormEntityMode.AfterSave;
        /// <summary>
        /// This controls the behavior of the combo box, either reloading the data source or using the data source directly
        /// </summary>
        private bool FilterLookupLocally => (Lookup?.LocalFilterOnly ?? false) ||
            _autoFetchMode == ComboFetchMode.Local ||
            HasOnlyStaticDataSource;
        /// <summary>
        /// True only for a combo fed through DataSource alone, with no lookup, no key, no pending
        /// setup and no SQL parameters. Such a table is filtered in memory and fetched again only
        /// when it is empty.
        /// </summary>
        private bool HasOnlyStaticDataSource => 
            Lookup == null && LookupKey == null && !pendingInitLookup && sqlParams.IsEmpty;

        /// <summary>
        /// Classic layout. With LabelHorizontal the caption sits above, the code frame is
        /// _aaCodeWidth wide and the name frame fills the rest, overlapping by one pixel. Otherwise
        /// the code frame starts at the visible label width. Example for the vertical layout with
        /// Width 395, label 85 and code 110: code frame X 85, width 110, height 24; name frame X
        /// 195, width 200; button 22x22 at X 371.
        /// </summary>
        protected override void SetControlLocation()
        {
            // Guard against early invocation before controls are initialized
            if (txtCode == null || btnDropDown == null) return;

            ApplyFrameStyle();
            if (IsModernFrame)
            {
                SetModernControlLocation();
                return;
            }

            Rectangle controlFrame;
            Rectangle nameRectangle;

            if (LabelHorizontal)
            {
                var top = LabelHeight;
                var height = Height - LabelHeight;
                var codeWidth = _ShowName ? _aaCodeWidth : Width;
                controlFrame = MetroFrame(new Rectangle(0, top, codeWidth, height), 5);
                nameRectangle = _ShowName
                    ? MetroFrame(new Rectangle(controlFrame.Right - 1, top, Width - controlFrame.Width, height), 6)
                    : Rectangle.Empty;
            }
            else
            {
                var height = Height - 1;
                var left = VisibleLabelWidth > 0 ? VisibleLabelWidth : 0;
                var codeWidth = _ShowName ? _aaCodeWidth : Width - VisibleLabelWidth;
                controlFrame = MetroFrame(new Rectangle(left, 0, codeWidth, height), 5);
                nameRectangle = _ShowName
                    ? MetroFrame(new Rectangle(controlFrame.Right, 0, Width - controlFrame.Right, height), 6)
                    : Rectangle.Empty;
            }

            if (txtCode.Frame != controlFrame)
                txtCode.Frame = controlFrame;
            if (nameFrame != nameRectangle)
                nameFrame = nameRectangle;

            var buttonTop = _ShowName ? nameFrame.Top : controlFrame.Top;
            if (LabelHorizontal)
            {
                var buttonSize = controlFrame.Height;
                SetChildBounds(btnDropDown, new Rectangle(Width - buttonSize - 3, buttonTop + 1, buttonSize, buttonSize - 2));
            }
            else
            {
                var buttonSize = controlFrame.Height - 2;
                SetChildBounds(btnDropDown, new Rectangle(Width - buttonSize - 2, buttonTop + 1, buttonSize, buttonSize));
            }
            Invalidate();
        }

        /// <summary>
        /// Clamps the width to minWidth and the height to 23. Example: (0,0,3,18) with minWidth 5
        /// becomes (0,0,5,23).
        /// </summary>
        private static Rectangle MetroFrame(Rectangle bounds, int minWidth)
        {
            return new Rectangle(bounds.X, bounds.Y,
                Math.Max(minWidth, bounds.Width), Math.Max(MetroMinHeight, bounds.Height));
        }

        private static void SetChildBounds(Control control, Rectangle bounds)
        {
            if (control.Bounds != bounds)
                control.Bounds = bounds;
        }
        #region "Grid"
        /// <summary>
        /// AutoClose is off, so the popup is closed by Timer1_Tick, the key handlers, the list's
        /// buttons and the drop-down button.
        /// </summary>
        private void InitializePopup()
        {
            popup = new PopupEditor(dropdown);
            popup.AutoClose = false;
        }

        /// <summary>
        /// Created lazily on first use. The dropdown must exist before the popup, which wraps it.
        /// The result count is shown at once from the current binding.
        /// </summary>
        private SydaraComboDropdown EnsureDropdown()
        {
            if (dropdown != null) return dropdown;
            InitializeMultiColumnGridView();
            InitializePopup();
            dropdown.g.Enabled = gridEnabled;
            dropdown.SetResultCount(_BindingSource.Count, _hasMoreData);
            return dropdown;
        }

        private bool PopupVisible => popup != null && popup.Visible;

        /// <summary>
        /// With aaInsertRowNull, a blank code and name row is added to an empty table, or inserted
        /// first when row 0 has a code, so a table gets at most one. Example: [A01, A02] becomes
        /// [blank, A01, A02], and [blank, A01] stays as it is. The previous table is disposed only
        /// when it was owned and is replaced, and a _SelectedRow from it is dropped first.
        /// FilterColumns is rebuilt for a new table. Rebinding the same table keeps its ownership.
        /// </summary>
        private void DoSetDataSource(DataTable table, bool ownsTable = false)
        {
            try
            {
                if (aaInsertRowNull && table != null)
                {
                    if (table.Rows.Count <= 0)
                    {
                        var row = table.NewRow();
                        TalriRo.CoreCols.SetValue(ValueColumnName, row, "");
                        TalriRo.CoreCols.SetValue(DisplayColumnName, row, "");
                        table.Rows.Add(row);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(TalriRo.CoreCols.GetString(ValueColumnName, table.Rows[0])))
                        {
                            var row = table.NewRow();
                            TalriRo.CoreCols.SetValue(ValueColumnName, row, "");
                            TalriRo.CoreCols.SetValue(DisplayColumnName, row, "");
                            table.Rows.InsertAt(row, 0);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                log.Error("Insert empty error: {0}", ex.Message);                
            }
            var previousDataSource = _DataSource;
            var previousOwnsDataSource = _ownsDataSource;
            var disposePrevious = previousOwnsDataSource &&
                previousDataSource != null &&
                !ReferenceEquals(previousDataSource, table);
            if (!ReferenceEquals(previousDataSource, table))
            {
                FilterColumns.Clear();
            }
            _DataSource = table;
            _ownsDataSource = ownsTable || (ReferenceEquals(previousDataSource, table) && previousOwnsDataSource);
            // Any sort applied by clicking a column header is dropped on every rebind.
            _BindingSource.Sort = null;

            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate {
                    _BindingSource.DataSource = table;             
                }); // Invoke the delegate
            }
            else
            {
                _BindingSource.DataSource = table;  // no invoke required
            }
            if (disposePrevious)
            {
                if (_SelectedRow != null && ReferenceEquals(_SelectedRow.Table, previousDataSource))
                    _SelectedRow = null;
                previousDataSource.Dispose();
            }
            ScrollRow();
        }

        /// <summary>
        /// Reads the first displayed row of the open list and sets it back when it is still in
        /// range. Errors from the list are ignored.
        /// </summary>
        private void ScrollRow()
        {
            if (dropdown == null) return;
            if (!dropdown.Visible) return;

            var scrollRow = -1;
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { 
                    if (dropdown.g != null && dropdown.g.IsHandleCreated)
                    {
                        try
                        {
                            scrollRow = dropdown.g.FirstDisplayedScrollingRowIndex;
                        }
                        catch
                        {
                            //ignore
                        }
                    }
                    if (scrollRow >= 0 && dropdown != null && dropdown.g != null && scrollRow < dropdown.g.RowCount)
                    {
                        try
                        {
                            dropdown.g.FirstDisplayedScrollingRowIndex = scrollRow;
                        }
                        catch
                        {
                            //ignore
                        }
                    }
                }); // Invoke the delegate
            }
            else
            {
                if (dropdown.g != null && dropdown.g.IsHandleCreated)
                {
                    try
                    {
                        scrollRow = dropdown.g.FirstDisplayedScrollingRowIndex;
                    }
                    catch
                    {
                        //ignore
                    }
                }
                if (scrollRow >= 0 && dropdown != null && dropdown.g != null && scrollRow < dropdown.g.RowCount)
                {
                    try
                    {
                        dropdown.g.FirstDisplayedScrollingRowIndex = scrollRow;
                    }
                    catch
                    {
                        //ignore
                    }
                }
            }
        }

        internal string DefaultComboKey
        {
            get
            {
                return defaultComboKey;
            }
        }

        /// <summary>
        /// Fallback key that GetColViews uses when neither the database nor the view provider has a
        /// layout under GridName.
        /// </summary>
        public void WithComboKey(string key)
        {
            defaultComboKey = key;
        }

        List<ColView> defaultColView = new List<ColView>();
        /// <summary>
        /// Layout used when neither the database nor the view provider has one. It is copied on
        /// use, so later edits to _columns do not change it.
        /// </summary>
        public void WithColumns(string colNames, string colHeaders, string colWidths)
        {
            defaultColView = SydaraLookup.WithCols(colNames, colHeaders, colWidths);
        }

        public void WithHeaderWidth(string colHeaders, string colWidths)
        {
            defaultColView = SydaraLookup.WithColsDefault(colHeaders, colWidths);
        }

        /// <summary>
        /// On first use, saves the resolved layout under GridName and reads it back. Otherwise it
        /// appends rows for the hidden entries of _columns to the stored table.
        /// </summary>
        public DataTable GetSettingColumns()
        {
            string key = GridName;
            var dt = GridDefDb.GetSettingComboGrid(key);
            if (DataUtil.IsEmpty(dt))
            {
                _columns = this.GetColViews();
                GridDefDb.SaveGridView(GridName, _columns, false);
                dt = GridDefDb.GetSettingComboGrid(key);
            }
            else
            {
                foreach (var c in _columns.Where(c => !c.Visible))
                {
                    var dr = dt.NewRow();
                    dr["ColName"] = c.ColName;
                    dr["DisplayIndex"] = c.DisplayIndex;
                    dr["Title"] = c.Title;
                    dr["ColSize"] = c.ColSize;
                    dr["Format"] = c.Format;
                    dr["Visible"] = c.Visible;
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }


        /// <summary>
        /// Resolution order: the layout stored under GridName, the view provider by GridName, the
        /// view provider by the default combo key, the WithColumns layout, the lookup's columns,
        /// and finally defaults from the table. The first non-empty list wins.
        /// </summary>
        private List<ColView> GetColViews()
        {
            List<ColView> cols = string.IsNullOrEmpty(GridName) ? null : GridDefDb.GetComboGrid(GridName);
            if (cols != null && cols.Count > 0)
            {
                return cols;
            }

            cols = ViewProvider.Instance?.GetComboCol(GridName);
            if (cols != null && cols.Count > 0)
            {
                return cols;
            }

            if (defaultComboKey != null)
            {
                cols = ViewProvider.Instance?.GetComboCol(defaultComboKey);
            }
            if (cols != null && cols.Count > 0)
            {
                return cols;
            }

            if (defaultColView.Count > 0)
            {
                return new List<ColView>(defaultColView);
            }

            if (Lookup != null)
            {
                cols = Lookup.GetColViews();
            }
            if (cols != null && cols.Count > 0)
            {
                return cols;
            }

            // A table with exactly two columns, or no table, gets the default code and name pair.
            // Wider tables show every column.
            if (_DataSource == null || _DataSource.Columns.Count == 2)
            {
                return SydaraLookup.GetDefaultCodeName();
            }
            return SydaraLookup.GetFromTable(_DataSource);
        }

        /// <summary>
        /// Returns new ColView objects, so callers can edit them without changing _columns.
        /// </summary>
        public List<ColView> ToColViews()
        {
            return _columns.Select(c =>new ColView()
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
        /// Clearing first forces GetColViews to resolve the layout again on the next render.
        /// </summary>
        public void ReloadColumns()
        {
            this._columns.Clear();
            this.DoRenderGrid();
        }

        /// <summary>
        /// Without a dropdown, this only resolves the columns. Otherwise it renders on the list's
        /// thread, and errors are logged.
        /// </summary>
        private void DoRenderGrid()
        {
            try
            {
                if (dropdown == null)
                {
                    _columns = this.GetColViews();
                    return;
                }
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
            catch (Exception ex)
            {
                log.Error("Error render combo: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the columns in DisplayIndex order. A width of 0 or less becomes 100. The popup
        /// width starts at 50 and adds each visible column: 80 and 200 give 330. If the configured
        /// visible sizes sum to less than the list width, the last visible column is stretched and
        /// its new size is written back: list 400, sum 280, last 200 gives 315.
        /// </summary>
        private void RenderGridInternal()
        {
            var grid = dropdown.g;
            _columns = this.GetColViews();
            if (_columns != null && _columns.Count > 0)
            {
                grid.AutoGenerateColumns = false;
                {
                    grid.Columns.Clear();
                    int popupWidth = 50; // +Margin, Border + Padding
                    foreach (ColView c in _columns.OrderBy(col => col.DisplayIndex))
                    {
                        DataGridViewTextBoxColumn NewColumn = new DataGridViewTextBoxColumn();
                        NewColumn.Name = c.ColName;
                        NewColumn.DataPropertyName = c.ColName;
                        NewColumn.HeaderText = string.IsNullOrEmpty(c.Title) ? c.ColName : c.Title;
                        NewColumn.Width = c.ColSize <= 0 ? 100 : c.ColSize;
                        NewColumn.Visible = c.Visible;
                        // UseStatus hides every column, so none of them adds to the popup width.
                        if (UseStatus)
                        {
                            NewColumn.Visible = false;
                        }

                        if (!string.IsNullOrEmpty(c.Format))
                            NewColumn.DefaultCellStyle.Format = c.Format;
                        grid.Columns.Add(NewColumn);
                        if (NewColumn.Visible) popupWidth += NewColumn.Width;
                    }
                    _DropDownWidth = popupWidth;

                    var totalWidth = _columns.Where(c => c.Visible).Sum(c => c.ColSize);
                    if (totalWidth < grid.Width && grid.Columns.Count > 0)
                    {
                        var lastvis = grid.Columns.Cast<DataGridViewColumn>().LastOrDefault(c => c.Visible);
                        if (lastvis != null)
                        {
                            var wd = lastvis.Width;
                            lastvis.Width = grid.Width - totalWidth + wd - 5;
                            var col = _columns.LastOrDefault(c => c.Visible);
                            if (col != null)
                            {
                                col.ColSize = lastvis.Width;
                            }
                        }
                    }
                }
            }
            else
            {
                grid.AutoGenerateColumns = true;
            }

            // Cells change only from code, never by typing into the list.
            grid.EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        #endregion

        /// <summary>
        /// Resolves the lookup, attaches its add-new and list handlers once, builds the dropdown,
        /// renders the columns and sizes the popup. The height is DropDownHeight and the width is
        /// _DropDownWidth+20, capped 20 wider: columns totalling 330 give a 350-wide popup with a
        /// 370 maximum. timer1 starts so the popup closes once mouse and focus leave.
        /// </summary>
        private void ShowPopup()
        {
            if (!AllowEdit)
            {
                return;
            }
            SetupIfAny();
            if (!isAttached)
            {
                AttachCombo(this);
                isAttached = true;
            }

            EnsureDropdown();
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
            this.popup.Show(txtCode);
            timer1.Enabled = true;
        }

        /// <summary>
        /// An add-new callback reads the new record's code from OnAddNewField, or from
        /// ValueColumnName when that is empty, then clears the box and starts editing with the
        /// code. Without any lookup nothing is attached, though ShowPopup still marks the combo as
        /// attached.
        /// </summary>
        private void AttachCombo(SydaraComboBox cbo)
        {
            var lookup = cbo.Lookup;
            if (lookup == null)
            {
                lookup = LookupRegistry.Create(cbo.LookupKey);
            }
            if (lookup == null)
            {
                return;
            }
            cbo.aaVisibleAddNew = lookup.VisibleAddNew;
            cbo.aaClickAddNew += (ss, ee) =>
            {
                lookup.ShowFormAddNew((dr) =>
                {
                    if (dr == null) return;
                    string code = string.IsNullOrEmpty(cbo.OnAddNewField) ? cbo.ValueColumnName : cbo.OnAddNewField;
                    string val = TalriRo.CoreCols.GetString(code, dr);
                    cbo.Clear();
                    cbo.StartEdit(val);
                });
            };
            cbo.TruyVanDMClick += (sss, eee) =>
            {
                lookup.ShowFormList();
            };
        }

        /// <summary>
        /// Each call adds another handler, so calling it twice opens two forms per click.
        /// </summary>
        public void WithOpenDanhMuc(Type type)
        {
            this.TruyVanDMClick += (s, e) =>
            {
                TalriRo.MainUI.OpenMenu(this.FindForm(), () => DmChungLoader.NewForm(type), false);
            };
        }
        /// <summary>
        /// Resets the fetch limit to 200. In local mode it filters in memory, but fetches when
        /// there are no rows or when a lookup-backed combo holds a by-value table. In server mode
        /// it skips a fetch only when the box has text, rows exist, the table is a full list and
        /// the text equals the last fetched text. Even then, a text that matches no value prefix
        /// fetches again unless the selected row contains it. Finally it filters the view and,
        /// unless showAll is set, selects the first row.
        /// </summary>
        private void FilterData(bool showAll = false)
        {
            _fetchLimit = AutoLocalRowThreshold;
            if (FilterLookupLocally)
            {
                if (_DataSource == null || _DataSource.Rows.Count <= 0 || (_isLoadedByValue && !HasOnlyStaticDataSource))
                {
                    Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching, Value = string.Empty, RetryForChangedText = true });
                }
                else
                {
                    FilterLocalData(showAll);
                }
                return;
            }
            try
            {
                var textFilter = showAll ? string.Empty : txtCode.Text;
                var needDataFetching = !(!string.IsNullOrEmpty(textFilter) && _DataSource != null && _DataSource.Rows.Count > 0 && !_isLoadedByValue) ||
                    !string.Equals(textFilter, _lastFetchedText, StringComparison.Ordinal);
                if (!needDataFetching)
                {
                    if (_DataSource.Columns.Contains(ValueColumnName))
                    {
                        var r = _DataSource.Select(GetFilterExp(txtCode.Text));
                        if (r.Length == 0)
                        {
                            // A text that matches no code prefix may still match another field of
                            // the highlighted row, and that case needs no fetch.
                            var selectedRow = EnsureDropdown().g.SelectedRows.Count > 0 ?
                                EnsureDropdown().g.SelectedRows[0].DataBoundItem as DataRowView : 
                                null;
                            if (selectedRow != null)
                            {
                                var s = selectedRow.Row.ItemArray.Where(itm=> TalriRo.Fields.ToText(itm, "").Contains(txtCode.Text)).FirstOrDefault();
                                if (s != null)
                                {
                                    needDataFetching = false;
                                }
                                else
                                {
                                    needDataFetching = true;
                                }
                            }
                            else
                            {
                                needDataFetching = true;
                            }
                        }
                    }
                    else
                    {
                        if (EnsureDropdown().g.Rows.Count <= 0)
                        {
                            needDataFetching = true;//Refresh
                        }
                    }
                }

                if (needDataFetching)
                {
                    // Value null makes OnDataFetching search the current box text. An empty box
                    // searches for empty explicitly and retries if the user types meanwhile; the
                    // full list (showAll) of a box holding a code is not searched again for it.
                    Dispatch(new ComboActionEventArgs()
                    {
                        Action = ComboAction.DataFetching,
                        Value = string.IsNullOrEmpty(textFilter) ? string.Empty : null,
                        RetryForChangedText = string.IsNullOrEmpty(txtCode.Text)
                    });
                }

                // showAll clears the text filter so the full fetched list shows.
                if (showAll)
                {
                    SetFilter("");
                }
                else
                {
                    SetFilter(txtCode.Text);
                    if (EnsureDropdown().g.Rows.Count > 0) EnsureDropdown().g.Rows[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Filter {0}", ex.Message);
            }
        }

        /// <summary>
        /// Used when the table holds every row. Errors are logged and leave the view as it was.
        /// </summary>
        private void FilterLocalData(bool showAll)
        {
            try
            {
                SetFilter(showAll ? string.Empty : txtCode.Text);
                if (!showAll && EnsureDropdown().g.Rows.Count > 0)
                {
                    EnsureDropdown().g.Rows[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Local filter {0}", ex.Message);
            }
        }

        /// <summary>
        /// Prefix filter on the value column. A string column gives Code like 'A0%' for A0, after
        /// DbFuncs.ParseQryString. A numeric column gives equality when the text parses as a
        /// decimal, and 1 = 0, which matches nothing, when it does not. An empty filter or a
        /// missing value column gives "", meaning no filter.
        /// </summary>
        private string GetFilterExp(string filter)
        {
            var trimmedFilter = filter == null ? string.Empty : filter.Trim();
            if (string.IsNullOrEmpty(trimmedFilter))
                return "";

            if (_DataSource.Columns.Contains(ValueColumnName))
            {
                var dataType = _DataSource.Columns[ValueColumnName];
                var parsedFilter = DbFuncs.ParseQryString(trimmedFilter);
                string result;
                if (dataType.DataType == typeof(string))//string
                {
                    result = ValueColumnName + " like '" + parsedFilter + "%'";
                }
                else if (decimal.TryParse(trimmedFilter, out _))
                {
                    result = ValueColumnName + " = " + trimmedFilter;
                }
                else
                {
                    result = "1 = 0";
                }
                return result;
            }
            return "";
        }

        /// <summary>
        /// Exact-match form of GetFilterExp. A01 on a string column gives Code = 'A01', 12 on a
        /// numeric column gives Code = 12, and text on a numeric column gives 1 = 0. The result is
        /// "" with no table, no value column or an empty value.
        /// </summary>
        private string GetValueFilterExp(string value)
        {
            if (_DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
                return "";

            var trimmedValue = value == null ? string.Empty : value.Trim();
            if (string.IsNullOrEmpty(trimmedValue))
                return "";

            var dataType = _DataSource.Columns[ValueColumnName];
            if (dataType.DataType == typeof(string))
            {
                var parsedValue = DbFuncs.ParseQryString(trimmedValue);
                return ValueColumnName + " = '" + parsedValue + "'";
            }

            return decimal.TryParse(trimmedValue, out _) ?
                ValueColumnName + " = " + trimmedValue :
                "1 = 0";
        }

        /// <summary>
        /// The clear icon takes priority over focusing. A resize starts only when the cursor is
        /// exactly on the dropdown's bottom or right edge, measured in this control's coordinates.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                if (ClearNameBounds.Contains(e.Location))
                {
                    TxtDropdown_ClearClicked();
                    txtCode.Focus();
                    return;
                }
                if (IsEditorFrame(e.Location) && txtCode.CanFocus)
                {
                    txtCode.Focus();
                }
                var clientPoint = this.PointToClient(Control.MousePosition); // get location of the cursor
                var onResizePoint = dropdown != null && (clientPoint.Y == dropdown.g.Bottom || clientPoint.X == dropdown.g.Right); // reach lower allowed bound?
                if (onResizePoint)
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

        /// <summary>
        /// While resizing, the size follows the drag from where it started, and a PopupEditor
        /// parent is kept one pixel larger. Otherwise the cursor becomes a hand over the clear icon
        /// and an I-beam over the editor area.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (bIsResizing)
            {
                var newH = oldSize.Height + (e.Location.Y - oldPoint.Y);
                var newW = oldSize.Width + (e.Location.X - oldPoint.X) ;
                if (newH != this.Height)
                {
                    this.Height = newH;
                    if (this.Parent is PopupEditor)
                    {
                        this.Parent.Height = newH + 1;
                    }
                }
                if (newW != this.Width)
                {
                    this.Width = newW;
                    if (this.Parent is PopupEditor)
                    {
                        this.Parent.Width = newW + 1;
                    }
                }
                CheckResetResize();
            }
            else
            {
                this.Cursor = ClearNameBounds.Contains(e.Location) ? Cursors.Hand : (IsEditorFrame(e.Location) ? Cursors.IBeam : Cursors.Default);
            }
        }

        /// <summary>
        /// Resizing stops unless the cursor is below the dropdown's bottom edge.
        /// </summary>
        private void CheckResetResize()
        {
            Point clientPoint = this.PointToClient(Control.MousePosition); // get location of the cursor
            var toReset = dropdown != null && clientPoint.Y > dropdown.g.Bottom;
            if (!toReset)
            {
                bIsResizing = false;
                this.Cursor = Cursors.Default;
            }
        }

        bool isAttached = false;
        bool bIsResizing = false;
        Point oldPoint;
        Size oldSize;

        /// <summary>
        /// Builds the filter from the filter columns of the current table, then highlights the best
        /// match. On any error the view falls back to 1 = 0, which shows nothing. If that also
        /// fails, the filter is removed.
        /// </summary>
        private void SetFilter(string filterText)
        {
            try
            {
                if (FilterEqual)
                {
                    // Build each column individually so that types are handled valid.
                    BindingSourceFilter.SetExpression(_BindingSource, DbFuncs.BuildEqFilterQuery(filterText, GetFilterColumns()));
                }
                else
                {
                    BindingSourceFilter.SetSearch(_BindingSource, filterText, GetFilterColumns());
                }
                HighlightBestFilterMatch(filterText);
            }
            catch (Exception ex)
            {
                log.Error("Error setfilter {0}", ex.Message);
                try
                {
                    BindingSourceFilter.SetExpression(_BindingSource, "1 = 0");
                }
                catch
                {
                    BindingSourceFilter.Remove(_BindingSource);
                }
            }
        }

        /// <summary>
        /// Runs only while the dropdown is visible. It prefers an exact code match ignoring case,
        /// then the first prefix match, and selects that row and makes it current. Only an exact
        /// match previews its name. Example: with rows A01 and A010, typing a01 previews A01, while
        /// a0 selects A01 but shows no name.
        /// </summary>
        private void HighlightBestFilterMatch(string filterText)
        {
            if (dropdown == null || !dropdown.Visible || string.IsNullOrWhiteSpace(filterText) || _DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
                return;

            var value = filterText.Trim();
            var rows = dropdown.g.Rows.Cast<DataGridViewRow>();
            var exactRow = rows.FirstOrDefault(row =>
            {
                var rowView = row.DataBoundItem as DataRowView;
                return rowView != null && string.Equals(TalriRo.Fields.ToText(rowView.Row[ValueColumnName], ""), value, StringComparison.OrdinalIgnoreCase);
            });
            var matchedRow = exactRow ?? rows.FirstOrDefault(row =>
            {
                var rowView = row.DataBoundItem as DataRowView;
                return rowView != null && TalriRo.Fields.ToText(rowView.Row[ValueColumnName], "").StartsWith(value, StringComparison.OrdinalIgnoreCase);
            });

            if (matchedRow == null)
            {
                _SelectedItem = null;
                _SelectedRow = null;
                _hasPreviewSelection = false;
                DisplayName = string.Empty;
                return;
            }

            dropdown?.g.ClearSelection();
            matchedRow.Selected = true;
            var visibleCell = matchedRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
            if (visibleCell != null)
                dropdown.g.CurrentCell = visibleCell;

            if (exactRow?.DataBoundItem is DataRowView selectedRow)
            {
                PreviewSelectedRow(selectedRow.Row);
            }
            else
            {
                _SelectedItem = null;
                _SelectedRow = null;
                _hasPreviewSelection = false;
                DisplayName = string.Empty;
            }
        }

        /// <summary>
        /// Falls back to the first and second columns when the value or display column is missing.
        /// ItemData collects every field as text in column order. It leaves txtCode untouched and
        /// raises no events.
        /// </summary>
        private void PreviewSelectedRow(DataRow row)
        {
            if (row == null || row.Table == null || row.Table.Columns.Count == 0)
                return;

            var valueColumn = row.Table.Columns.Contains(ValueColumnName) ? ValueColumnName : row.Table.Columns[0].ColumnName;
            var displayColumn = row.Table.Columns.Contains(DisplayColumnName) ? DisplayColumnName :
                row.Table.Columns.Count > 1 ? row.Table.Columns[1].ColumnName : valueColumn;
            var item = new SelectedCodeNameItem()
            {
                Value = TalriRo.Fields.ToText(row[valueColumn], ""),
                Text = TalriRo.Fields.ToText(row[displayColumn], "")
            };
            foreach (var value in row.ItemArray)
            {
                item.ItemData.Add(TalriRo.Fields.ToText(value, ""));
            }

            _SelectedRow = row;
            _SelectedItem = item;
            _hasPreviewSelection = true;
            DisplayName = item.Text;
        }

        private List<string> FilterColumns = new List<string>();
        /// <summary>
        /// Built once per table, because DoSetDataSource clears the cache when the table changes.
        /// With no table an empty list is returned and nothing is cached.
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
        /// An empty value counts as confirmed. Otherwise the committed item's value must match
        /// exactly, case included.
        /// </summary>
        public bool IsValueConfirmed(string value)
        {
            return string.IsNullOrEmpty(value) ||
                (_SelectedItem != null && string.Equals(_SelectedItem.Value, value, StringComparison.Ordinal));
        }

        /// <summary>
        /// Bumping the generation makes any result still in flight stale when it arrives. Clearing
        /// the active id lets the next identical request through.
        /// </summary>
        public void CancelPendingFetch()
        {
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
        /// Tries the exact filter first. When the filter finds nothing, throws, or cannot be built,
        /// for example text on a numeric column, it falls back to a case-insensitive text
        /// comparison over all rows.
        /// </summary>
        private DataRow FindMatchingRow(DataTable table, string value)
        {
            if (table == null || string.IsNullOrEmpty(value) || !table.Columns.Contains(ValueColumnName))
                return null;

            try
            {
                var filter = GetValueFilterExp(value);
                if (!string.IsNullOrEmpty(filter))
                {
                    var rows = table.Select(filter);
                    if (rows != null && rows.Length > 0)
                        return rows[0];
                }
            }
            catch (Exception ex)
            {
                log.Error("FindMatchingRow select error for [{0}]: {1}", value, ex.Message);
            }

            return table.AsEnumerable().FirstOrDefault(row =>
                string.Equals(TalriRo.Fields.ToText(row[ValueColumnName], ""), value, StringComparison.OrdinalIgnoreCase));
        }

        private DataRow FindByValue(string value)
        {
            return FindMatchingRow(_DataSource, value);
        }

        /// <summary>
        /// Commits only a value present in the bound table, using the row's own spelling of the
        /// code. It never fetches.
        /// </summary>
        public bool SetByValue(string value)
        {
            var row = FindByValue(value);
            if (row == null)
                return false;

            SelectedValue = TalriRo.Fields.ToText(row[ValueColumnName], "");
            return true;
        }

        /// <summary>
        /// Runs synchronously and may call the loader on the calling thread. An empty value returns
        /// true. An already committed value returns true, and a previewed one first raises
        /// notifications. A value found in the table is committed. Otherwise the method loads by
        /// value and binds the result only when it contains the row. A miss cancels pending fetch
        /// state and returns false.
        /// </summary>
        public bool TryCommitLoadedValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return true;
            if (IsValueConfirmed(value))
            {
                if (_hasPreviewSelection)
                {
                    _hasPreviewSelection = false;
                    NotifyChanges();
                }
                return true;
            }

            var table = _DataSource;
            var row = FindMatchingRow(table, value);
            if (row == null)
            {
                try
                {
                    var request = CreateLoadRequest(value, aaParaNameFilter, true);
                    table = DoLoadData(true, request);
                    if (table != null)
                    {
                        row = FindMatchingRow(table, value);
                        if (row != null)
                        {
                            DoSetDataSource(table, true);
                            table = _DataSource;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("TryCommitLoadedValue load error for [{0}]: {1}", value, ex.Message);
                }
            }

            if (row == null)
            {
                CancelPendingFetch();
                return false;
            }

            PreviewSelectedRow(row);
            _hasPreviewSelection = false;
            txtCode.Text = _SelectedItem.Value;
            NotifyChanges();
            return true;
        }

        /// <summary>
        /// Goes through OnStartEdit, which shows CurrentStateValue and opens the popup.
        /// </summary>
        public void StartEdit(string value)
        {
            Dispatch(new ComboActionEventArgs() {
                Action = ComboAction.StartEdit,
                Value = value
            });
        }

        public void SetClearOnShow(bool value)
        {
            _ClearOnShow = value;
        }
        /// <summary>
        /// Leaves the filter and the table as they are. Notifications fire only when something was
        /// shown before.
        /// </summary>
        public void Clear()
        {
            var hadValue = HasValueBeforeClear;
            _SelectedItem = null;
            _hasPreviewSelection = false;
            _SelectedRow = null;
            txtCode.Text = "";
            DisplayName = string.Empty;
            if (hadValue)
            {
                NotifyChanges();
            }
        }
        /// <summary>
        /// Acts only on an empty box, loading synchronously when no table is bound. The first entry
        /// of _columns, in list order, names the column read. Without columns, ValueColumnName is
        /// used.
        /// </summary>
        public void SelectFirstItem()
        {
            if (string.IsNullOrEmpty(SelectedValue))
            {
                if (_DataSource == null)
                {
                    LoadData(true);
                }
                
                if (_DataSource != null && _DataSource.Rows.Count > 0)
                {
                    // With aaInsertRowNull the blank row comes first, so the first data row follows it.
                    var row0 = _DataSource.Rows[aaInsertRowNull && _DataSource.Rows.Count > 1 ? 1 : 0];
                    SelectedValue = _columns.Count > 0 ?
                          TalriRo.Fields.ToText(row0[_columns.FirstOrDefault().ColName], "") :
                          TalriRo.Fields.ToText(row0[ValueColumnName], "");
                }
            }
        }

        /// <summary>
        /// Reads the text and selection on the UI thread. From a worker thread it uses Invoke when
        /// the handle exists. With no handle, or after disposal, it falls back to an empty search
        /// with no filter parameter and no selection.
        /// </summary>
        private SydaraComboLoadRequest ReadLoadRequest()
        {
            if (IsDisposed)
            {
                return CreateLoadRequest(string.Empty, string.Empty, true);
            }
            else if (InvokeRequired && IsHandleCreated)
            {
                SydaraComboLoadRequest request = null;
                try
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        if (IsDisposed)
                            return;
                        request = CreateLoadRequest(txtCode.Text, aaParaNameFilter, SelectedRow == null);
                    }));
                }
                catch (ObjectDisposedException)
                {
                    return CreateLoadRequest(string.Empty, string.Empty, true);
                }
                return request ?? CreateLoadRequest(string.Empty, string.Empty, true);
            }
            else if (InvokeRequired)
            {
                return CreateLoadRequest(string.Empty, string.Empty, true);
            }
            else
            {
                return CreateLoadRequest(txtCode.Text, aaParaNameFilter, SelectedRow == null);
            }
        }

        /// <summary>
        /// Snapshot of everything the loader needs, so the worker never reads the controls.
        /// </summary>
        private SydaraComboLoadRequest CreateLoadRequest(string searchText, string filterParameterName, bool isSelectedRowNull)
        {
            return new SydaraComboLoadRequest()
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
        /// Without force, a bound non-empty table is reused while a row is selected. The loader's
        /// reported fetch mode is stored for FilterLookupLocally.
        /// </summary>
        private DataTable DoLoadData(bool force, SydaraComboLoadRequest request)
        {
            if (!force && _DataSource != null && _DataSource.Rows.Count > 0 && !request.IsSelectedRowNull)
            {
                return _DataSource;
            }
            var r = _dataLoader.Load(request);
            _autoFetchMode = r.FetchMode;
            return r.Table;
        }

        /// <summary>
        /// Synchronous load on the calling thread. A resulting table is owned by the combo and
        /// marks the table as a full list. Errors are logged.
        /// </summary>
        public void LoadData(bool force = false)
        {
            try
            {
                // A LookupKey set after the combo's own Load is resolved first, as SelectedValue's
                // setter does (a form's Load that set it and loaded the list fetched nothing).
                if (pendingInitLookup && !DesignMode && !InvokeRequired) SetupIfAny();
                DataTable dataTable = DoLoadData(force);
                if (dataTable != null)
                {
                    _isLoadedByValue = false;
                    UpdateHasMoreData(dataTable);
                    DoSetDataSource(dataTable, true);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error loaddata {0}", ex.Message);
            }
        }

        /// <summary>
        /// More data is assumed only for SQL-text lookups, meaning the lookup's IsSQLLookup or
        /// AddSQL without a lookup, when the combo is not filtering locally and the result filled
        /// the limit. Example: limit 200 with 200 rows gives true, and 150 rows gives false.
        /// </summary>
        private void UpdateHasMoreData(DataTable dataTable)
        {
            bool isSqlLookupMode = (Lookup != null && Lookup.IsSQLLookup) ||
                                (Lookup == null && !sqlParams.IsEmpty && sqlParams.IsSQL);
            bool isLocalFilter = FilterLookupLocally;
            _hasMoreData = !isLocalFilter && dataTable != null && isSqlLookupMode && dataTable.Rows.Count >= _fetchLimit;
        }

        /// <summary>
        /// Keeps the result count shown in the dropdown in step with the filtered view.
        /// </summary>
        private void BindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (dropdown == null || dropdown.IsDisposed)
                return;
            dropdown.SetResultCount(_BindingSource.Count, _hasMoreData);
        }

        /// <summary>
        /// Chainable. Each call counts a pending change that DispatchFetching later applies.
        /// </summary>
        public SydaraComboBox AddStore(string strStoreName)
        {
            PendingChanges++;
            sqlParams.StoreName = strStoreName;
            return this;
        }

        /// <summary>
        /// The SQL text goes into StoreName, and IsSQL marks it as SQL rather than a stored
        /// procedure name.
        /// </summary>
        public SydaraComboBox AddSQL(string sql)
        {
            PendingChanges++;
            sqlParams.StoreName = sql;
            sqlParams.IsSQL = true;
            return this;
        }

        /// <summary>
        /// Counts as a pending change like the other setup calls.
        /// </summary>
        public SydaraComboBox WithFetchTable(Func<DataTable> func)
        {
            PendingChanges++;
            sqlParams.FetchTable = func;
            return this;
        }

        /// <summary>
        /// Entry point for cascades. A provider's change updates the mapped parameter, invalidates
        /// any fetch in flight, drops the table and clears this combo's value. A clear that had a
        /// value raises ValueChanged, so chains cascade further. Unknown providers and unchanged
        /// values are ignored.
        /// </summary>
        internal void Dispatch(ValueChangeEventArgs value)
        {
            if (IsDisposed || Disposing || value == null)
            {
                return;
            }
            string paramName;
            if (!ObsParamsMap.TryGetValue(value.ComboName, out paramName))
            {
                return;
            }
            object currentValue = sqlParams.ParamValue(paramName);
            if (Equals(currentValue, value.Value))
            {
                return;
            }
            sqlParams.Update(paramName, value.Value);
            Interlocked.Increment(ref _fetchGeneration);
            SetState(ComboAction.NA);
            DoSetDataSource(null);
            ResetAutoFetchMode();
            ClearSelectionAndNotify();
            // When neither FetchOnCascade nor an open popup applies, the table stays null.
            // txtCode_Enter or SydaraComboBox_Enter fetches later.
            if (!FetchOnCascade && !PopupVisible)
            {
                return;
            }
            Dispatch(new ComboActionEventArgs()
            {
                Action = ComboAction.DataFetching
            });
        }

        /// <summary>
        /// Re-enters itself on the UI thread when called from a worker, then clears and notifies
        /// only if a value was shown.
        /// </summary>
        private void ClearSelectionAndNotify()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)ClearSelectionAndNotify);
                return;
            }
            var hadValue = HasValueBeforeClear;
            _SelectedItem = null;
            _SelectedRow = null;
            txtCode.Text = "";
            DisplayName = string.Empty;
            if (hadValue)
            {
                NotifyChanges();
            }
        }

        /// <summary>
        /// Runs the handler synchronously on the caller's thread. It drops fetch requests while
        /// fetching is suppressed or a fetch is already in flight, and drops everything after
        /// disposal.
        /// </summary>
        private void Dispatch(ComboActionEventArgs e)
        {
            if (_suppressListFetch && e.Action == ComboAction.DataFetching)
                return;
            if (CurrentState == ComboAction.DataFetching && CurrentState == e.Action)
                return;
            if (IsDisposed)
                return;
            ComboEvent(this, e);
        }
        #endregion
        /// <summary>
        /// value may be another SydaraComboBox or SearchComboBox. Its current value seeds the
        /// parameter, and it is registered as a cascade provider under its Name. A plain value
        /// equal to the stored one returns early without counting a change. PendingChanges counts
        /// edits until DispatchFetching or SetEditValue applies them.
        /// </summary>
        public SydaraComboBox AddParams(string paramName, System.Data.SqlDbType dbType, object value)
        {
            ResetAutoFetchMode();
            var cmb = value as SydaraComboBox;
            if (cmb != null)
            {
                // The provider's current value seeds the parameter. Cascade then subscribes this
                // combo to the provider's ValueChanged, and the map ties the provider's Name to
                // the parameter.
                sqlParams.Add(paramName, dbType, cmb.SelectedValue);
                ObsParamsMap[cmb.Name] = paramName;
                cmb.Cascade(this);
            }
            else
            {
                var cmb1 = value as SearchComboBox;
                if (cmb1 != null)
                {
                    sqlParams.Add(paramName, dbType, cmb1.SelectedValue);
                    ObsParamsMap[cmb1.Name] = paramName;
                    cmb1.Cascade(this);
                }
                else
                {
                    // A plain value equal to the stored one returns before the fetch mode or the
                    // pending count changes, apart from the earlier ResetAutoFetchMode.
                    var vobj = sqlParams.ParamValue(paramName);
                    if (Equals(vobj, value))
                    {
                        return this;
                    }
                    sqlParams.Add(paramName, dbType, value);
                }
            }
            // The first parameter whose name contains strFilter becomes the search parameter,
            // unless one is already set.
            if (string.IsNullOrEmpty(aaParaNameFilter) && paramName.Contains("strFilter"))
            {
                //will be kicked from Ctl_Load too
                aaParaNameFilter = paramName;
            }
            PendingChanges++;
            return this;
        }

        /// <summary>
        /// Like AddParams but updates an existing parameter and requests a fetch at once, subject
        /// to Dispatch's guards. An unchanged plain value returns without a fetch.
        /// </summary>
        public SydaraComboBox UpdateParam(string paramName, object value)
        {
            var cmb = value as SydaraComboBox;
            if (cmb != null)
            {
                sqlParams.UpdateParam(paramName, cmb.SelectedValue);
                ObsParamsMap[cmb.Name] = paramName;
                cmb.Cascade(this);
            }
            
            else
            {
                var cmb1 = value as SearchComboBox;
                if (cmb1 != null)
                {
                    sqlParams.UpdateParam(paramName, cmb1.SelectedValue);
                    ObsParamsMap[cmb1.Name] = paramName;
                    cmb1.Cascade(this);
                }
                else
                {
                    var vobj = sqlParams.ParamValue(paramName);
                    if (Equals(vobj, value))
                    {
                        return this;
                    }
                    sqlParams.UpdateParam(paramName, value);
                }                
            }
            ResetAutoFetchMode();
            if (string.IsNullOrEmpty(aaParaNameFilter) && paramName.Contains("strFilter"))
            {
                //will be kicked from Ctl_Load too
                aaParaNameFilter = paramName;
            }
            PendingChanges++;
            Dispatch(new ComboActionEventArgs()
            {
                Action = ComboAction.DataFetching
            });
            return this;
        }

        /// <summary>
        /// Applies pending setup changes by dropping the table, resetting the fetch mode and
        /// fetching. It does nothing when no change is pending.
        /// </summary>
        public void DispatchFetching()
        {
            if (PendingChanges > 0)
            {
                _SelectedRow = null;//re latch
                DoSetDataSource(null);//null-out to mark dirty, clear underlying binding source, indeterminated data
                ResetAutoFetchMode();
                Dispatch(new ComboActionEventArgs()
                {
                    Action = ComboAction.DataFetching
                });
                PendingChanges = 0;
            }
        }

        public event EventHandler aaClickAddNew;
        public event EventHandler TruyVanDMClick;

        /// <summary>
        /// Initialised with empty delegates, so raising them needs no subscriber.
        /// </summary>
        public event EventHandler aaItemChanged = delegate { };

        public event EventHandler<ValueChangeEventArgs> ValueChanged = delegate { };

        /// <summary>
        /// When false, a cascade clears this combo but waits for an enter or an open popup before
        /// fetching.
        /// </summary>
        public bool FetchOnCascade { get; set; } = true;

        /// <summary>
        /// Keyed by provider. Each entry holds the handler this combo, as observer, registered on
        /// that provider, so a provider is not subscribed twice and Dispose can detach from every
        /// provider.
        /// </summary>
        private readonly Dictionary<SydaraComboBox, EventHandler<ValueChangeEventArgs>> cascadeSubscriptions = new Dictionary<SydaraComboBox, EventHandler<ValueChangeEventArgs>>();
        /// <summary>
        /// Called on the provider with the observer. The provider's Disposed event removes the
        /// entry from the observer, so a disposed provider is not detached a second time.
        /// </summary>
        public void Cascade(SydaraComboBox observer)
        {
            if (observer != null && observer != this && !observer.cascadeSubscriptions.ContainsKey(this))
            {
                EventHandler<ValueChangeEventArgs> handler = (ss, ee) => observer.Dispatch(ee);
                observer.cascadeSubscriptions[this] = handler;
                this.ValueChanged += handler;
                EventHandler providerDisposedHandler = null;
                providerDisposedHandler = (s, e) =>
                 {
                     this.Disposed -= providerDisposedHandler;
                     if (observer != null && !observer.IsDisposed)
                     {
                         observer.cascadeSubscriptions.Remove(this);
                     }
                 };
                this.Disposed += providerDisposedHandler;
            }
        }
        /// <summary>
        /// Same wiring for a SearchComboBox observer. A combo cannot be its own observer here
        /// because the types differ.
        /// </summary>
        public void Cascade(SearchComboBox observer)
        {
            if (observer != null && !observer.cascadeSubscriptions.ContainsKey(this))
            {
                EventHandler<ValueChangeEventArgs> handler = (ss, ee) => observer.Dispatch(ee);
                observer.cascadeSubscriptions[this] = handler;
                this.ValueChanged += handler;
                EventHandler providerDisposedHandler = null;
                providerDisposedHandler = (s, e) =>
                {
                    this.Disposed -= providerDisposedHandler;
                    if (observer != null && !observer.IsDisposed)
                    {
                        observer.cascadeSubscriptions.Remove(this);
                    }
                };
                this.Disposed += providerDisposedHandler;
            }
        }

        /// <summary>
        /// Filters, opens the popup when closed, and returns focus to the box so typing continues.
        /// </summary>
        public void ForceFilter()
        {
            FilterData();
            if (!PopupVisible)
            {
                ShowPopup();
            }
            txtCode.Focus();
        }

        /// <summary>
        /// Order: OnSelectedItem with SelectedRow, then aaItemChanged, then ValueChanged. The last
        /// one also reaches every cascading observer.
        /// </summary>
        private void NotifyChanges()
        {
            OnSelectedItem?.Invoke(SelectedRow);
            aaItemChanged?.Invoke(this, EventArgs.Empty);
            ValueChanged?.Invoke(this, new ValueChangeEventArgs() { ComboName = this.Name, Value = this.SelectedValue }); //notify event change and all dependencies
        }

        public Action<DataRow> OnSelectedItem;
        public string OnAddNewField;

        /// <summary>
        /// Cancels any pending search first. It fetches the full list unless it is filtering
        /// locally on a present table that is not a by-value load. In that case it only clears the
        /// filter.
        /// </summary>
        private void TxtDropdown_ClearClicked()
        {
            _searchDebounceTimer.Stop();
            var localFilter = FilterLookupLocally;
            bool localFetch = !localFilter || _DataSource == null || (_isLoadedByValue && !HasOnlyStaticDataSource);
            Clear();
            if (localFetch)
            {
                _fetchLimit = AutoLocalRowThreshold;
                Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching, Value = string.Empty, RetryForChangedText = true });
            }
            else
            {
                FilterLocalData(true);
            }
        }
        private string _lastFetchedText;
        private int PendingChanges = 0;
        /// <summary>
        /// Only user typing counts: changes made while the box is unfocused, read-only or
        /// suppressed are ignored. A text that no longer matches the item clears the preview name.
        /// Local mode filters after the key is processed, and server mode restarts the debounce.
        /// </summary>
        private void TxtCode_TextChanged(object sender, EventArgs e)
        {
            var searchText = txtCode.Text;
            if (!txtCode.Focused || txtCode.ReadOnly || _suppressListFetch)
            {
                return;
            }
            if (_SelectedItem != null && !string.Equals(searchText, _SelectedItem.Value, StringComparison.OrdinalIgnoreCase))
            {
                _hasPreviewSelection = false;
                DisplayName = string.Empty;
            }
            if (FilterLookupLocally)
            {
                // Local filtering is deferred until the key has been processed. If the box lost
                // focus (a pick moved on) or the text changed again before then, this run is dropped.
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || !txtCode.Focused || !string.Equals(txtCode.Text, searchText, StringComparison.Ordinal))
                    {
                        return;
                    }
                    if (string.IsNullOrEmpty(searchText))
                    {
                        Clear();
                    }
                    ForceFilter();
                }));
                return;
            }
            _pendingSearchText = searchText;
            _searchDebounceTimer.Stop();
            _searchDebounceTimer.Start();
        }

        /// <summary>
        /// Checks the conditions again, because focus, read-only state or text may have changed
        /// during the 100 ms wait. An emptied box clears the selection before filtering.
        /// </summary>
        private void SearchDebounceTimer_Tick(object sender, EventArgs e)
        {
            _searchDebounceTimer.Stop();
            if (IsDisposed || Disposing || !txtCode.Focused || txtCode.ReadOnly || _suppressListFetch ||
                !string.Equals(txtCode.Text, _pendingSearchText, StringComparison.Ordinal))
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
        /// Used by keys and the button, which must not wait for the debounce. Any queued search is
        /// cancelled.
        /// </summary>
        private void FilterDataImmediately(bool showAll = false)
        {
            _searchDebounceTimer.Stop();
            _pendingSearchText = null;
            FilterData(showAll);
        }

        /// <summary>
        /// Before base disposal it detaches from all providers, clears the parameter map, unbinds,
        /// and disposes an owned table. Afterwards it drops event handlers, cancels unstarted
        /// fetches, and disposes the parameters, dropdown and popup, logging each failure
        /// separately.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _searchDebounceTimer.Stop();
                _searchDebounceTimer.Tick -= SearchDebounceTimer_Tick;
                _searchDebounceTimer.Dispose();
                _BindingSource.ListChanged -= BindingSource_ListChanged;
                foreach (var subscription in cascadeSubscriptions)
                {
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            try
            {
                aaClickAddNew = null;
                aaItemChanged = null;
                ValueChanged = null;
                this.OnSelectedItem = null;
                cancellationToken.Cancel();
                cancellationToken.Dispose();
                if (sqlParams != null)
                {
                    sqlParams.Dispose();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            try
            {
                if (dropdown != null)
                {
                    dropdown.Dispose();
                    dropdown = null;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            try
            {
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        #region "User Events"
        /// <summary>
        /// Toggles the popup. Opening shows the full list, not the typed filter.
        /// </summary>
        private void btnDropDown_Click(object sender, EventArgs e)
        {
            if (!AllowEdit)
                return;
            if (PopupVisible)
            {
                popup.Close();
            }
            else
            {
                FilterDataImmediately(true);
                ShowPopup();
                txtCode.Focus();
            }
        }

        private void TxtCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtCode.ReadOnly)
                return;
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right ||
                (e.KeyCode == Keys.Left && txtCode.SelectionStart == 0))
            {
                ClosePopup(e.KeyCode == Keys.Left);
            }
        }

        /// <summary>
        /// Return with the popup open commits the highlighted row, or clears, and moves on. Return
        /// on an empty box opens the list. Return with text moves on. Tab, Right, Left at the
        /// start, and Escape close the popup. Down opens the list or moves down, and Up moves up.
        /// Any other key filters.
        /// </summary>
        private void txtCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtCode.ReadOnly)
                return;
            // The KeyDown handler already moved the selection for this key.
            if (_navigationKeyHandled && IsNavigationKey(e.KeyCode))
            {
                _navigationKeyHandled = false;
                return;
            }
            if (_ClearOnShow)
            {
                txtCode.Text = "";
                _ClearOnShow = false;
            }
            if (e.KeyCode == Keys.Return)
            {
                if (PopupVisible)
                {
                    CommitSelectedRowOrClear();
                    ClosePopupTab();
                }
                else if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    EnsureDropdown();
                    popup.Focus();
                    dropdown.Focus();
                    dropdown.g.Focus();
                    FilterDataImmediately();
                    ShowPopup();
                } 
                else
                {
                    ClosePopupTab();
                }
            }
            else if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right ||
                (e.KeyCode == Keys.Left && txtCode.SelectionStart == 0))
            {
                ClosePopup();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                ClosePopup();
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (!PopupVisible)
                {
                    FilterDataImmediately();
                    ShowPopup();
                    txtCode.Focus();
                }
                else
                {
                    MoveDropdownSelection(1);
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                if (PopupVisible)
                {
                    MoveDropdownSelection(-1);
                }
            }
            else
            {
                ForceFilter();
            }            
        }

        /// <summary>
        /// Next and Prior are the PageDown and PageUp keys.
        /// </summary>
        private static bool IsNavigationKey(Keys key)
        {
            return key == Keys.Down || key == Keys.Up || key == Keys.Next || key == Keys.Prior;
        }

        /// <summary>
        /// A page step is the number of visible rows minus one, at least 1, so 10 visible rows give
        /// a PageDown of 9. Suppressing the key stops the caret from moving in txtCode.
        /// </summary>
        private void TxtCode_NavigationKeyDown(object sender, KeyEventArgs e)
        {
            _navigationKeyHandled = false;
            if (txtCode.ReadOnly || e.Alt || e.Control || !IsNavigationKey(e.KeyCode) || popup == null || !PopupVisible || dropdown == null)
            {
                return;
            }
            var page = Math.Max(1, dropdown.g.DisplayedRowCount(false) - 1);
            int delta;
            switch (e.KeyCode)
            {
                case Keys.Down:
                    delta = 1;
                    break;
                case Keys.Up:
                    delta = -1;
                    break;
                case Keys.Next:
                    delta = page;
                    break;
                default:
                    delta = -page;
                    break;
            }
            MoveDropdownSelection(delta);
            _navigationKeyHandled = true;
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// With no selection, Down picks the first row and Up the last. The target is clamped to
        /// the list: 20 rows, at row 15, a step of 9 gives row 19.
        /// </summary>
        private void MoveDropdownSelection(int delta)
        {
            var grid = dropdown?.g;
            if (grid == null || grid.Rows.Count == 0)
            {
                return;
            }
            var currentIndex = grid.SelectedRows.Count > 0 ?
                grid.SelectedRows[0].Index :
                grid.CurrentRow != null ? grid.CurrentRow.Index : -1;
            var targetIndex = currentIndex < 0 ?
                (delta > 0 ? 0 : grid.Rows.Count - 1) :
                currentIndex + delta;
            targetIndex = Math.Max(0, Math.Min(grid.Rows.Count - 1, targetIndex));
            var targetRow = grid.Rows[targetIndex];
            var visibleCell = targetRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
            if (visibleCell == null)
            {
                return;
            }
            try
            {
                grid.ClearSelection();
                grid.CurrentCell = visibleCell;
                targetRow.Selected = true;
            }
            catch (InvalidOperationException ex)
            {
                log.Debug("Move dropdown selection: {0}", ex.Message);
            }
        }
        private void txtCode_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When nulls are not allowed, leaving the box empty with the list hidden shows a warning.
        /// The value is not restored.
        /// </summary>
        private void txtCode_Validated(object sender, EventArgs e)
        {
            if (!this.aaAllowNull)
            {
                if (string.IsNullOrEmpty(txtCode.Text) && (dropdown == null || !dropdown.g.Visible))
                {
                    Views.Msg.Warning("Không được để trống.", null);
                }
            }
        }

        /// <summary>
        /// Selects all text so typing replaces it, and starts a fetch when no table is bound.
        /// </summary>
        private void txtCode_Enter(object sender, EventArgs e)
        {
            txtCode.SelectionStart = 0;
            txtCode.SelectionLength = txtCode.Text.Length;

            if (_DataSource == null)
            {
                Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
            }
        }

        private void SydaraComboBox_Enter(object sender, EventArgs e)
        {
            txtCode.Focus();
            if (_DataSource == null)
            {
                Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
            }
        }

        private void SydaraComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right ||
                e.KeyCode == Keys.Left)
            {
                ClosePopup();
            }
        }

        /// <summary>
        /// Toggles the popup through the button, which also checks AllowEdit.
        /// </summary>
        private void txtCode_DoubleClick(object sender, EventArgs e)
        {
            btnDropDown.PerformClick();
        }

        /// <summary>
        /// Reads and writes the button's enabled state. BtnDropDown_EnabledChanged then sets
        /// txtCode read-only and greys the name. ClearNameBounds reads this property.
        /// </summary>
        public bool Enabled
        {
            get { return btnDropDown.Enabled; }
            set
            {
                btnDropDown.Enabled = value;
            }
        }

        /// <summary>
        /// Polls once a second while the popup is open. It closes the popup once the mouse is
        /// outside the list, the editor area and the button, and none of them has focus. With no
        /// dropdown it stops itself.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            if (dropdown == null)
            {
                timer1.Enabled = false;
                return;
            }
            if (dropdown.Bounds.Contains(dropdown.PointToClient(Control.MousePosition)) ||
              dropdown.g.Bounds.Contains(dropdown.g.PointToClient(Control.MousePosition)) ||
              IsEditorFrame(this.PointToClient(Control.MousePosition))  ||
              btnDropDown.Bounds.Contains(this.PointToClient(Control.MousePosition)) ||
              txtCode.ContainsFocus || dropdown.g.ContainsFocus  || dropdown.ContainsFocus || 
              btnDropDown.ContainsFocus)
            {
                return;
            }
            if (popup != null)
            {
                popup.Close();
            }
            timer1.Enabled = false;
        }

        #endregion
        #region "!MultiColumns"

        /// <summary>
        /// Scrolling to the last row while more data may exist grows the limit by 200 and fetches
        /// again. Example: at limit 200 with rows 0 to 199 shown, the next fetch asks for 400.
        /// </summary>
        private void InitializeMultiColumnGridView()
        {
            dropdown = new SydaraComboDropdown(this);
            dropdown.btnAddNew.Click += BtnAddNew_Click;
            dropdown.btnTruyVanDanhMuc.Click += BtnTruyVanDanhMuc_Click;
            dropdown.btnClose.Click += BtnClose_Click;
            dropdown.g.DataSource = _BindingSource;
            var g = dropdown.g;
            g.Scroll += (s, e) =>
            {
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                {
                    if (g.DisplayedRowCount(false) + g.FirstDisplayedScrollingRowIndex >= g.RowCount)
                    {
                        if (_hasMoreData && CurrentState != ComboAction.DataFetching)
                        {
                            _fetchLimit += AutoLocalRowThreshold;
                            Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
                        }
                    }
                }
            };

            g.RowEnter += g_RowEnter;
            g.Click += g_Click;
            g.CellDoubleClick += g_CellDoubleClick;
            g.KeyDown += g_KeyDown;
            g.DoubleClick += g_DoubleClick;
            g.Size = new Size(_DropDownWidth, _DropDownHeight);
            g.CellBorderStyle = DataGridViewCellBorderStyle.Single;
        }

        /// <summary>
        /// The popup closes before the event, so the form it opens gets focus.
        /// </summary>
        private void BtnTruyVanDanhMuc_Click(object sender, EventArgs e)
        {
            popup.Close();
            this.TruyVanDMClick?.Invoke(sender, e);
        }

        private void BtnAddNew_Click(object sender, EventArgs e)
        {
            popup.Close();
            this.aaClickAddNew?.Invoke(sender, e);
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            ClosePopup();
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            ClosePopup();
        }

        /// <summary>
        /// Any commit error is logged and the popup is closed.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            try
            {
                DoSelectedRow();
            }
            catch (Exception ex)
            {
                log.Error("Error do selected row config {0}", ex.Message);
                try
                {
                    ClosePopup();
                }
                catch 
                {
                    //ignore
                }
            }
        }

        /// <summary>
        /// Clearing the item first makes g_ItemSeleted treat the pick as new, so change events fire
        /// even when the same row is picked again.
        /// </summary>
        private void DoSelectedRow()
        {
            if (dropdown != null && dropdown.g.SelectedRows.Count > 0)
            {
                _SelectedItem = null;
                _SelectedRow = null;
                g_ItemSeleted();
            }
        }

        /// <summary>
        /// Enter with nothing highlighted empties the box.
        /// </summary>
        private void CommitSelectedRowOrClear()
        {
            if (dropdown != null && dropdown.g.SelectedRows.Count > 0)
            {
                DoSelectedRow();
                return;
            }
            Clear();
        }

        /// <summary>
        /// Commits the binding's state. With no current row the box clears, notifying only if it
        /// had a value. Otherwise the row comes from the first selected row, else Current, with the
        /// value and display columns falling back to the first and second columns. The UI-thread
        /// path notifies for a new item, a former preview or a changed value. The Invoke path
        /// notifies for any non-null item. The popup always closes.
        /// </summary>
        private void g_ItemSeleted()
        {
            if (_BindingSource.Current == null)
            {
                var hadValue = HasValueBeforeClear;
                _SelectedItem = null;
                _SelectedRow = null;
                if (InvokeRequired)
                {
                    Invoke((MethodInvoker)delegate {
                        txtCode.Text = "";
                        DisplayName = string.Empty;
                        if (hadValue)
                            NotifyChanges();
                    });
                }
                else
                {
                    txtCode.Text = "";
                    DisplayName = string.Empty;
                    if (hadValue)
                        NotifyChanges();
                }
            }
            else
            {
                DataRow selectedRow = null;
                var g = dropdown?.g;
                if (g != null && g.SelectedRows.Count > 0)
                {
                    selectedRow = (g.SelectedRows[0].DataBoundItem as DataRowView)?.Row;
                }
                else if (_BindingSource.Current is DataRowView currentRowView)
                {
                    selectedRow = currentRowView.Row;
                }

                var item = new SelectedCodeNameItem();
                // With no table bound, the binding's own table supplies the column names.
                var dt = _DataSource == null ? (DataTable)_BindingSource.DataSource : _DataSource;
                var valueColumn = dt.Columns.Contains(ValueColumnName) ? ValueColumnName : dt.Columns[0].ColumnName;
                var displayColumn = dt.Columns.Contains(DisplayColumnName) ? DisplayColumnName :
                    dt.Columns.Count > 1 ? dt.Columns[1].ColumnName : dt.Columns[0].ColumnName;
                if (selectedRow != null && selectedRow[valueColumn] != null)
                {
                    item.Text = selectedRow[displayColumn]?.ToString() ?? "";
                    item.Value = TalriRo.Fields.ToText(selectedRow[valueColumn], "");
                    for (int i = 0; i < selectedRow.ItemArray.Length; i++)
                    {
                        item.ItemData.Add(TalriRo.Fields.ToText(selectedRow[i], ""));
                    }
                }
                else
                {
                    item = null;
                }
                var prevItem = _SelectedItem;
                var wasPreviewedSelection = _hasPreviewSelection;
                _hasPreviewSelection = false;
                _SelectedItem = item;
                _SelectedRow = selectedRow;
                if (InvokeRequired)
                {
                    Invoke((MethodInvoker)delegate {
                        if (_SelectedItem == null)
                        {
                            txtCode.Text = "";
                            DisplayName = string.Empty;
                            if (prevItem != null)
                                NotifyChanges();
                        }
                        else
                        {
                            txtCode.Text = _SelectedItem.Value;
                            DisplayName = _SelectedItem.Text;
                            NotifyChanges();   
                        }
                        ClosePopup();
                    });
                }
                else
                {
                    if (_SelectedItem == null)
                    {
                        txtCode.Text = "";
                        DisplayName = string.Empty;
                        if (prevItem != null)
                            NotifyChanges();
                    }
                    else
                    {
                        txtCode.Text = _SelectedItem.Value;
                        DisplayName = _SelectedItem.Text;
                        if (prevItem == null || wasPreviewedSelection)
                        {
                            NotifyChanges();   
                        }
                        else if (!StringUtils.IsEqual(prevItem.Value, _SelectedItem.Value))
                        {
                            NotifyChanges();
                        }
                    }
                    ClosePopup();
                }
                
            }
        }

        /// <summary>
        /// Blanks the value on the existing item. SelectedItemMatchesCode then holds only while the
        /// box is empty.
        /// </summary>
        public void ResetSelected()
        {
            if (_SelectedItem != null)
            {
                _SelectedItem.Value = "";
            }
        }

        /// <summary>
        /// Uses the fixed columns Code and Name, whatever ValueColumnName and DisplayColumnName
        /// say. The name is written to DienGiai and to each listed column.
        /// </summary>
        public void OnSelectedBindColumnName(params string[] nameColumns)
        {
            var row = this.SelectedRow;
            var gridData = this.CurrentGridData;
            if (row == null || gridData == null)
            {
                return;
            }
            
            gridData.EditorText = TalriRo.CoreCols.GetString("Code", row);
            TalriRo.CoreCols.SetValue("DienGiai", gridData, TalriRo.CoreCols.GetString("Name", row));
            foreach (var name in nameColumns)
            {
                TalriRo.CoreCols.SetValue(name, gridData, TalriRo.CoreCols.GetString("Name", row));
            }
        }
        /// <summary>
        /// Clears without fetching and puts the caret in the box.
        /// </summary>
        public void FocusCode()
        {
            Clear();
            txtCode.Focus();
            this.DisplayName = string.Empty;
        }

        /// <summary>
        /// ResetCurrentItem redraws the current row in bound controls. Afterwards focus moves as
        /// DoSelectNext decides.
        /// </summary>
        internal void ClosePopup(bool isLeftKey = false)
        {
            try
            {
                _BindingSource.ResetCurrentItem();
            }
            catch 
            {
                //ignore
            }
            
            if (popup != null && PopupVisible)
            {
                popup.Close();
            }
            DoSelectNext();
        }

        /// <summary>
        /// Focus moves before the popup closes.
        /// </summary>
        private void ClosePopupTab()
        {
            DoSelectNext();
            if (popup != null)
                popup.Close();
        }

        /// <summary>
        /// With aaAcceptNextControl, focus moves to the next control through MainUI. Otherwise it
        /// stays on this combo. suppressSelectNext blocks both.
        /// </summary>
        private void DoSelectNext()
        {
            if (suppressSelectNext)
                return;
            try
            {
                if (this.aaAcceptNextControl)
                {
                    TalriRo.MainUI.SelectNextControl(this);
                }
                else
                {
                    this.Select();
                    this.Focus();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error close popuptab {0}", ex.Message);
            }
        }

        private void g_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DoSelectedRow();
        }

        private void g_KeyDown(object sender, KeyEventArgs e)
        {
            var g = dropdown.g;
            if (e.KeyCode == Keys.Return)
            {
                CommitSelectedRowOrClear();
                ClosePopupTab();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                ClosePopup();
                e.Handled = true;
            }
            else if (e.KeyCode != Keys.Down && e.KeyCode != Keys.Up && !e.Control && !e.Alt)
            {
                txtCode.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Tracks the binding's current row as the list moves, before any commit. Cast errors are
        /// ignored.
        /// </summary>
        private void g_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                _SelectedRow = ((DataRowView)_BindingSource.Current)?.Row;
            }
            catch 
            {
                //ignore
            }            
        }
        #endregion

        #region "IObservable"
        /// <summary>
        /// Maps a provider combo's Name to the parameter it feeds. Cascade events from unmapped
        /// names are ignored.
        /// </summary>
        private Dictionary<string, string> ObsParamsMap = new Dictionary<string, string>();
        #endregion
        #region "IControl"

        /// <summary>
        /// Re-enables list fetching and editing, then requests a fetch.
        /// </summary>
        public void Start()
        {
            _suppressListFetch = false;
            this.AllowEdit = true;
            this.Enabled = true;
            this.EnableControl(true);
            Dispatch(new ComboActionEventArgs()
            {
                Action = ComboAction.DataFetching
            });
        }

        /// <summary>
        /// View and after-save modes suppress list fetching, and new and edit modes allow it. New
        /// mode fetches the full list when there is none or only a by-value table. Edit mode always
        /// requests the full list with an empty search. It marks a selected row as loaded by value,
        /// so IncludeSelectedRow keeps the row in the new list.
        /// </summary>
        public override void OnFormAction(FormEntityEventArgs e)
        {
            _currentFormMode = e.Mode;
            if (e.Mode == FormEntityMode.ViewItem || e.Mode == FormEntityMode.AfterSave)
            {
                _suppressListFetch = true;
            }
            else if (e.Mode == FormEntityMode.NewItem || e.Mode == FormEntityMode.EditItem)
            {
                _suppressListFetch = false;
            }
            SetupIfAny();
            base.OnFormAction(e);
            if (e.Mode == FormEntityMode.NewItem)
            {
                if (_DataSource == null || _isLoadedByValue)
                {
                    Dispatch(new ComboActionEventArgs()
                    {
                        Action = ComboAction.DataFetching,
                        Value = string.Empty
                    });
                }                
            }
            else if (e.Mode == FormEntityMode.EditItem)
            {
                _isLoadedByValue = _SelectedRow != null;
                Dispatch(new ComboActionEventArgs()
                {
                    Action = ComboAction.DataFetching,
                    Value = string.Empty
                });
            }
        }
        /// <summary>
        /// Enables editing, loads the record's value when the box has no row yet, then lets the
        /// lookup and OnFormNewModeAction react.
        /// </summary>
        public override void OnNewItem(FormEntityEventArgs e)
        {
            EnableControl(true);
            // A copy's record holds the source voucher's values: the box takes its value as the
            // text boxes do, unless the form has already given it one.
            var val = _SelectedRow == null ? TalriRo.Fields.ToText(Field.GetValue(e), "") : "";
            if (!string.IsNullOrEmpty(val)) LoadByValue(val, e);
            Lookup?.OnNewItem(this, e);
            OnFormNewModeAction?.Invoke(e);
        }
        /// <summary>
        /// Always goes through LoadByValue, even with an empty value, so a record without a value
        /// clears the box.
        /// </summary>
        public override void OnViewItem(FormEntityEventArgs e)
        {
            EnableControl(false);
            var val = TalriRo.Fields.ToText(Field.GetValue(e), "");
            LoadByValue(val, e);
            OnFormViewModeAction?.Invoke(e);
        }

        protected virtual void LoadByValue(string val, FormEntityEventArgs e)
        {
            Interlocked.Increment(ref _fetchGeneration);
            CurrentPendingSetValue = false;
            SetState(ComboAction.NA);

            System.Data.DataTable table = null;
            if (Lookup != null)
            {
                table = Lookup.FetchByValue(this, val, e);
            }
            else if (!sqlParams.IsEmpty)
            {
                object[] args = sqlParams.ToSqlArgs(aaParaNameFilter, "").ToArray();

                if (sqlParams.IsSQL)
                {
                    string cte = "";
                    string sortClause = "";
                    SydaraLookup.SplitOrderBy(sqlParams.StoreName, out cte, out sortClause);
                    string strVal = string.IsNullOrEmpty(this.ValueColumnName) ? "Code" : this.ValueColumnName;
                    string sql = string.IsNullOrEmpty(sortClause) 
                        ? "SELECT * FROM (" + sqlParams.StoreName + ") _t WHERE _t." + strVal + " = @val"
                        : "SELECT * FROM (" + cte + ") _t WHERE _t." + strVal + " = @val " + sortClause;
                    
                    // The @val name, type and value are appended as one more triplet after the
                    // existing arguments.
                    var subArgs = new System.Collections.Generic.List<object>(args);
                    subArgs.Add("@val");
                    subArgs.Add(System.Data.SqlDbType.NVarChar);
                    subArgs.Add(val);
                    
                    try 
                    {
                        table = Db.QueryReturnTable(sql, subArgs.ToArray());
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
                        using (System.Data.DataTable fetchedTable = Db.FetchTable(sqlParams.StoreName, args))
                        {
                            if (fetchedTable != null)
                            {
                                string strVal = string.IsNullOrEmpty(this.ValueColumnName) ? "Code" : this.ValueColumnName;
                                System.Data.DataRow[] rows = fetchedTable.Select(strVal + " = '" + val + "'");
                                if (rows.Length > 0)
                                {
                                    table = fetchedTable.Clone();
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
                _isLoadedByValue = true;
                // Taken before binding, which may insert the blank row ahead of it.
                _SelectedRow = table.Rows[0];
                DoSetDataSource(table, true);
                _SelectedItem = new SelectedCodeNameItem();
                _SelectedItem.Text = TalriRo.CoreCols.GetString("Name", _SelectedRow);
                _SelectedItem.Value = val;
                // Goes through OnSetValueAction and OnDone, which find the value in the bound
                // table and commit it.
                Dispatch(new ComboActionEventArgs()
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
        /// Shows the value as raw text with no name and no table. Marking the table as loaded by
        /// value makes the next new or edit mode fetch the full list. The state is SetValue with
        /// nothing pending, so no fetch result completes it.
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
            MethodInvoker bindInvoke = () =>
            {
                txtCode.Text = CurrentStateValue;
                DisplayName = string.Empty;
            };
            if (InvokeRequired)
            {
                this.Invoke(bindInvoke);
            }
            else
            {
                bindInvoke();
            }
        }

        /// <summary>
        /// After saving, the box stays locked until a new or edit mode enables it.
        /// </summary>
        public override void OnAfterSave(FormEntityEventArgs e)
        {
            EnableControl(false);
        }

        /// <summary>
        /// Enabling follows AllowEdit rather than always unlocking.
        /// </summary>
        public override void OnEditItem(FormEntityEventArgs e)
        {
            EnableControl(this.AllowEdit);
            // A voucher opened straight into edit (SydaraFormChungTu's first load) has shown no
            // value yet: the box takes the record's value as view mode does.
            var val = _SelectedRow == null ? TalriRo.Fields.ToText(Field.GetValue(e), "") : "";
            if (!string.IsNullOrEmpty(val)) LoadByValue(val, e);
        }

        /// <summary>
        /// With edit true, box, button and list follow AllowEdit. With false, all three are locked.
        /// The list's enabled state is stored for a dropdown created later.
        /// </summary>
        public void EnableControl(bool edit)
        {
            if (edit)
            {
                txtCode.ReadOnly = !this.AllowEdit;
                btnDropDown.Enabled = this.AllowEdit;
                UpdateCodeForeColor();
                InvalidateEditorArea();
                gridEnabled = AllowEdit;
                if (dropdown != null)
                {
                    dropdown.g.Enabled = gridEnabled;
                }
            }
            else
            {
                txtCode.ReadOnly = true;
                gridEnabled = false;
                if (dropdown != null)
                {
                    dropdown.g.Enabled = gridEnabled;
                }
                btnDropDown.Enabled = false;
                UpdateCodeForeColor();
                InvalidateEditorArea();
            }
        }
        #endregion

        /// <summary>
        /// Setting a new style restyles the button, relayouts and repaints.
        /// </summary>
        [Category("Sydara")]
        [Description("Frame style; Default follows SydaraComboBox.DefaultFrameStyle.")]
        [DefaultValue(ComboFrameStyle.Default)]
        public ComboFrameStyle FrameStyle
        {
            get => frameStyle;
            set
            {
                if (frameStyle == value)
                    return;
                frameStyle = value;
                ApplyFrameStyle();
                PerformLayout();
                Invalidate();
            }
        }

        [Browsable(false)]
        public bool IsModernFrame
        {
            get
            {
                // Default defers to the static DefaultFrameStyle.
                var style = frameStyle == ComboFrameStyle.Default ? DefaultFrameStyle : frameStyle;
                return style == ComboFrameStyle.Modern;
            }
        }

        /// <summary>
        /// Restyles the button only when the effective style changes. The modern handlers are
        /// hooked once on the first call, and they check IsModernFrame themselves on each event.
        /// </summary>
        private void ApplyFrameStyle()
        {
            if (btnDropDown == null)
                return;
            var modern = IsModernFrame;
            if (appliedModern == modern)
                return;
            appliedModern = modern;
            HookModernEvents();
            if (modern)
            {
                EditorFrame.StyleDropDownButton(btnDropDown);
            }
            else
            {
                btnDropDown.BackColor = Color.White;
                btnDropDown.FlatAppearance.BorderSize = 1;
                btnDropDown.FlatAppearance.BorderColor = Color.White;
                btnDropDown.FlatAppearance.MouseOverBackColor = Color.Transparent;
                btnDropDown.FlatAppearance.MouseDownBackColor = Color.Transparent;
                btnDropDown.IconSize = 22;
                btnDropDown.IconColor = Color.FromArgb(0, 122, 204);
            }
            UpdateCodeForeColor();
        }

        /// <summary>
        /// In the modern layout the code box width follows its text, so each text change relayouts.
        /// Focus changes repaint the border colour.
        /// </summary>
        private void HookModernEvents()
        {
            if (modernEventsHooked)
                return;
            modernEventsHooked = true;
            txtCode.TextChanged += (s, e) =>
            {
                if (IsModernFrame && !editorFrame.IsEmpty)
                    SetModernControlLocation();
            };
            txtCode.GotFocus += (s, e) => InvalidateModernFrame();
            txtCode.LostFocus += (s, e) => InvalidateModernFrame();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            InvalidateModernFrame();
        }

        private void InvalidateModernFrame()
        {
            if (IsModernFrame && !editorFrame.IsEmpty)
                Invalidate(editorFrame);
        }

        /// <summary>
        /// Read-only text is gray. Editable text is dark gray-blue in the modern layout and black
        /// in the classic one.
        /// </summary>
        private void UpdateCodeForeColor()
        {
            if (txtCode.ReadOnly)
                txtCode.ForeColor = Color.Gray;
            else
                txtCode.ForeColor = IsModernFrame
                    ? ModernCodeColor
                    : Color.Black;
        }

        /// <summary>
        /// Modern layout metrics in pixels: text insets, the frame width at or below which compact
        /// insets apply, the width at or below which the button is sized here, the gap before the
        /// name, and the minimum code width plus name reserve needed to show a name.
        /// </summary>
        private const int ModernTextInset = 10;
        private const int ModernCompactTextInset = 4;
        private const int ModernCompactFrameThreshold = 80;
        private const int ModernNarrowButtonThreshold = 65;
        private const int ModernNameGap = 10;
        private const int ModernMinCodeWidth = 36;
        private const int ModernMinNameReserve = 24;
        private static readonly Color ModernCodeColor = Color.FromArgb(55, 65, 81);

        /// <summary>
        /// A single frame spans the width after the label, with the button at its right. The code
        /// box is sized to its text, at least 36 wide, at most _aaCodeWidth from the frame's left
        /// and at least 20 px short of the button, and the name fills the rest. Example: frame X
        /// 85, code text 40 px wide, button left beyond 164: codeLeft 92, preferred width 52, code
        /// right 144, name starts at 151.
        /// </summary>
        private void SetModernControlLocation()
        {
            Rectangle frame;
            if (LabelHorizontal)
            {
                var top = LabelHeight;
                frame = new Rectangle(0, top, Width - 1, Math.Max(MetroMinHeight, Height - top - 1));
            }
            else
            {
                var left = VisibleLabelWidth > 0 ? VisibleLabelWidth : 0;
                frame = new Rectangle(left, 0, Math.Max(20, Width - left - 1), Math.Max(MetroMinHeight, Height - 1));
            }

            editorFrame = frame;
            var compact = frame.Width <= ModernCompactFrameThreshold;
            Rectangle buttonBounds;
            if (frame.Width > ModernNarrowButtonThreshold)
            {
                buttonBounds = EditorFrame.DropDownButtonBounds(frame);
            }
            else
            {
                // For narrow frames the button is 14 to 16 px square: a 23 px frame gives min(16,
                // 17), which is 16.
                var buttonSize = Math.Max(14, Math.Min(16, frame.Height - 6));
                buttonBounds = new Rectangle(frame.Right - buttonSize - 1,
                    frame.Top + (frame.Height - buttonSize) / 2 + 1, buttonSize, buttonSize);
            }
            SetChildBounds(btnDropDown, buttonBounds);

            var inset = compact ? ModernCompactTextInset : ModernTextInset;
            var codeLeft = frame.Left + inset - 3;
            var codeRightLimit = compact ? buttonBounds.Left + 2 : buttonBounds.Left - 2;
            // A name is shown only when it is wanted and, with the code visible, 36 px of code
            // plus 24 px of name fit before the button.
            var hasModernName = _ShowName &&
                (!txtCode.Visible || codeLeft + ModernMinCodeWidth + ModernMinNameReserve <= buttonBounds.Left);
            int codeRight;
            if (hasModernName)
            {
                var codeTextWidth = TextRenderer.MeasureText(txtCode.Text ?? "", txtCode.Font, Size.Empty,
                    TextFormatFlags.SingleLine | TextFormatFlags.NoPadding).Width;
                var preferredCodeWidth = Math.Max(ModernMinCodeWidth, codeTextWidth + 12);
                codeRight = Math.Min(Math.Min(codeLeft + preferredCodeWidth, frame.Left + _aaCodeWidth), buttonBounds.Left - 20);
            }
            else
            {
                codeRight = codeRightLimit;
            }
            var codeWidth = Math.Max(11, codeRight - codeLeft);
            var codeHeight = txtCode.PreferredHeight;
            // Centres the box vertically, then lifts it 3 px and adds 6 px of height around the
            // text.
            var codeTop = frame.Top + Math.Max(0, (frame.Height - codeHeight) / 2) - 3;
            var codeBounds = new Rectangle(codeLeft, codeTop, codeWidth, codeHeight + 6);
            if (txtCode.Frame != codeBounds)
                txtCode.Frame = codeBounds;

            // Everything left of the code box's right edge, which OnMouseDoubleClick treats as the
            // code area.
            modernCodeArea = Rectangle.FromLTRB(frame.Left, frame.Top, codeBounds.Right, frame.Bottom);
            if (hasModernName)
            {
                var nameLeft = txtCode.Visible ? codeBounds.Right + ModernNameGap - 3 : frame.Left + inset - 3;
                nameFrame = Rectangle.FromLTRB(nameLeft, frame.Top + 1, frame.Right, frame.Bottom - 1);
            }
            else
            {
                nameFrame = Rectangle.Empty;
            }
            Invalidate();
        }

        private Rectangle modernCodeArea = Rectangle.Empty;

        /// <summary>
        /// Same conditions as the classic icon, plus a name area wider than 48 px. The position
        /// comes from EditorFrame.ClearIconBounds.
        /// </summary>
        private Rectangle ModernClearNameBounds
        {
            get
            {
                if (!(_ShowName && !string.IsNullOrEmpty(displayName) && !txtCode.ReadOnly) || !Enabled)
                    return Rectangle.Empty;
                if (nameFrame.Width <= 48)
                    return Rectangle.Empty;
                return EditorFrame.ClearIconBounds(editorFrame, btnDropDown.Bounds);
            }
        }

        /// <summary>
        /// The border colour follows txtCode's focus, which HookModernEvents repaints on.
        /// </summary>
        private void PaintModernFrame(Graphics graphics)
        {
            if (editorFrame.Width <= 0 || editorFrame.Height <= 0)
                return;
            var border = EditorTextBox.FrameBorderColor(txtCode.Focused);
            EditorFrame.Draw(graphics, editorFrame, Color.White, border, Color.Empty, 1f);
        }

        /// <summary>
        /// The name text stops 6 px before the clear icon, or 4 px before the button when there is
        /// no icon.
        /// </summary>
        private void PaintModernName(Graphics graphics)
        {
            if (!_ShowName || nameFrame.Width <= 0 || nameFrame.Height <= 0)
                return;

            var clearBounds = ModernClearNameBounds;
            var textRight = clearBounds.IsEmpty ? btnDropDown.Left - 4 : clearBounds.Left - 6;
            var textBounds = Rectangle.FromLTRB(nameFrame.Left + 3, nameFrame.Top,
                Math.Max(nameFrame.Left + 3, textRight), nameFrame.Bottom);
            TextRenderer.DrawText(graphics, displayName, txtCode.Font, textBounds, displayNameForeColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
            EditorFrame.DrawClearIcon(graphics, clearBounds);
        }

        /// <summary>
        /// Copies the code and name, falling back to the painted name when the box text does not
        /// match the item. It always returns true.
        /// </summary>
        protected internal override bool TryGetCopyValues(out string code, out string name)
        {
            code = SelectedValue ?? "";
            name = SelectedName;
            if (string.IsNullOrEmpty(name))
                name = displayName ?? "";
            return true;
        }
    }
}
