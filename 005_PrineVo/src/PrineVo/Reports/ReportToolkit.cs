/*
 * Describes the inputs and behaviour of a report screen and turns them into input controls, query
 * parameters, printed reports and Excel exports. Each ReportParamBase subclass builds one kind of
 * editor control (combo box, date picker, checkbox, text box, or none). It later reads that same
 * control back into an object array of @-prefixed name, SqlDbType and value. ReportDef gathers
 * such parameters with store names, cache filters, grouping, aggregates and callbacks, either
 * through chained With... methods or from a configuration DataRow via Parse. Its Print and Export
 * methods take the grid's data, add a date-range table, and pass both to the report viewer or the
 * Excel exporter.
 */
using TalriRo;
using TalriRoReport;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.Service;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Module.Reports;
using PrineVo.Sync;
using ValvaTix;
using C1.Win.C1FlexGrid;
using FastReport;
using FontAwesome.Sharp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    /// <summary>
    /// Shared base for report parameters. It holds the name, SQL type, default value and label, and
    /// defines the build, bind and read-back steps that subclasses override; without an override no
    /// control is built and the stored Value is sent as is.
    /// </summary>
    public abstract class ReportParamBase : IReportParam
    {
        public string Name { get; set; }

        /// <summary>
        /// Set once in the constructor from Prefix + name, e.g. Prefix "cbo" and name "X" give
        /// "cboX"; the controls built below are named with Name, not with ControlName.
        /// </summary>
        public string ControlName { get; protected set; }

        protected abstract string Prefix { get; }

        public string Label { get; set; }

        public AdaTxtFormat FormatType { get; set; }

        public object Value { get; set; }

        public SqlDbType DbType { get; set; }

        public bool IsRequired { get; set; }

        /// <summary>
        /// None means the parameter has no editor, which is what HasControl reads; subclasses
        /// either override this with a fixed getter or, like the date picker, assign it.
        /// </summary>
        public virtual ReportParamType ControlType { get; set; } = ReportParamType.None;

        public bool HasControl => ControlType != ReportParamType.None;

        /// <summary>
        /// Default 150; the combo box never goes below 150, while the date picker and text box use
        /// the value as given.
        /// </summary>
        public int LabelWidth { get; set; } = 150;
        public Form form;
        /// <summary>
        /// Prefix is read here through a virtual call before the subclass constructor body runs,
        /// which works because every subclass here returns a constant string.
        /// </summary>
        public ReportParamBase(string name, SqlDbType dbType, object value = null)
        {
            this.Name = name;
            this.ControlName = Prefix + name;
            this.DbType = dbType;
            this.Value = value;
        }
        public virtual int Index { get; set; }
        /// <summary>
        /// The base version builds nothing, so parameters without an editor yield null.
        /// </summary>
        public virtual Control BuildControl(bool horizontal = false)
        {
            return null;
        }

        /// <summary>
        /// Hook that receives the built control; the base does nothing and the combo box uses it to
        /// apply its lookup key.
        /// </summary>
        public virtual void ControlAdded(Control ctrl)
        {


        }
        /// <summary>
        /// Hook for linking a control to other controls by name; the base does nothing.
        /// </summary>
        public virtual void BindControl(Dictionary<string, Control> allControls, Control ctrl)
        {
        }
        /// <summary>
        /// Every override returns this same three-item shape: @-prefixed name, SqlDbType, value.
        /// This fallback sends the stored Value and is also what runs when the given control is not
        /// of the type a subclass expects.
        /// </summary>
        public virtual object[] BuildParameters(Control ctrl)
        {
            return new object[] { BuildParamName(this.Name), this.DbType, this.Value };
        }


        protected string BuildParamName(string Name)
        {
            // Adds a single leading @ only when it is missing: "A" becomes "@A", while "@A" is
            // left as is.
            return Name.StartsWith("@") ? Name : "@" + Name;
        }
        /// <summary>
        /// Only UniqueIdentifier is converted: null becomes an empty string and anything else
        /// becomes its ToString text; every other type passes through unchanged.
        /// </summary>
        public virtual object GetValue(object val)
        {
            if (this.DbType == SqlDbType.UniqueIdentifier)
            {
                string d = val?.ToString();
                if (d == null) d = "";
                return d;

            }
            return val;
        }


    }
    /// <summary>
    /// Combo-box parameter whose items come from a DataTable delegate, a stored procedure name or
    /// SQL text, optionally filtered by fixed extra parameters and by the values of other controls.
    /// </summary>
    public class ReportParamComboBox : ReportParamBase
    {
        /// <summary>
        /// When true, AddParam ignores new fixed parameters.
        /// </summary>
        public bool IsNoneParam = false;
        public string StoreName { get; set; }
        public bool InsertRowNull { get; set; } = true;
        /// <summary>
        /// Key của lookup table, nếu muốn hiện thị nhiều quan sát hơn
        /// Control sẽ tự động bind theo Source và lookup key này.
        /// </summary>
        public Type LookupKey { get; set; }
        /// <summary>
        /// When set, this delegate is handed to the control's WithFetchTable.
        /// </summary>
        public Func<DataTable> GetSource { get; set; }

        protected override string Prefix => "cbo";



        public Action<DataRow> OnSelectedItem {  get; set; }
        /// <summary>
        /// Called only when the selection is null or empty; its return value is sent in place of
        /// the selection.
        /// </summary>
        public Func<SydaraComboBox, string> OnNoSelection { get; set; }



        /// <summary>
        /// DbType is fixed to NVarChar here, so GetValue passes the selection through unchanged
        /// unless DbType is changed later.
        /// </summary>
        public ReportParamComboBox(string name, string label = null, bool insertRowNull = true,Type lookupkey= null)
            : base(name, SqlDbType.NVarChar)
        {
            this.Label = label;
           
            this.InsertRowNull = insertRowNull;
            this.LookupKey = lookupkey;
        }
        /// <summary>
        /// Only the getter is overridden, so this reads ComboBox whatever is assigned to the
        /// property.
        /// </summary>
        public override ReportParamType ControlType
        {
            get { return ReportParamType.ComboBox; }
        }
      


        /// <summary>
        /// Fixed parameters passed to the data source when the control is built; filled by
        /// AddParam.
        /// </summary>
        public List<IReportParam> Parameters = new List<IReportParam>();
        public bool HasLangParam = false;
        /// <summary>
        /// Names of other controls whose values feed this combo; they are resolved in BindControl.
        /// </summary>
        protected List<string> BindParams = new List<string>();
        public ReportParamComboBox BindParam(params string[] source)
        {
            // Names are appended as given with no duplicate check, so binding the same name twice
            // adds it twice.
            if (source.Count() > 0)
            {
                foreach (var item in source)
                {
                    BindParams.Add(item);
                }
            }

            return this;
        }
        /// <summary>
        /// Builds a SydaraComboBox named by Name and wires its data source, parameters, preset
        /// value and selection callback; parameters that depend on other controls are added later
        /// by BindControl.
        /// </summary>
        public override Control BuildControl(bool horizontal = false)
        {
            var ctrl = new SydaraComboBox();
            ctrl.aaLabel = Label;
            ctrl.Name = this.Name;
            ctrl.BackColor = Color.White;
            ctrl.aaCodeWidth = 140;
            // The label width is at least 150: LabelWidth 120 gives 150, and 200 gives 200.
            ctrl.aaLabelWidth = Math.Max(150, LabelWidth);
            ctrl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ctrl.Font = Controls.FlatGlobalLayout.DefaultLabelFont;
            ctrl.AllowEdit = true;
            ctrl.LabelHorizontal = horizontal;
            
            // A source delegate and a StoreName can both be set, and each is passed to the
            // control.
            if (GetSource != null)
            {
                ctrl.WithFetchTable(this.GetSource);
            }

            if (!string.IsNullOrEmpty(StoreName))
            {
                // Text containing a space, or starting with "select" in any letter case, is
                // treated as SQL text, e.g. "select Ma from T"; a single word such as "sp_List" is
                // treated as a stored procedure name.
                if (StoreName.Contains(" ") || StoreName.ToLower().StartsWith("select"))
                {
                    ctrl.AddSQL(StoreName);
                }
                else
                {
                    ctrl.AddStore(this.StoreName);
                }
                // Fixed parameters and @lang are added only when StoreName is set, and each name
                // gets a leading @.
                foreach (var item in this.Parameters)
                {
                    ctrl.AddParams(this.BuildParamName(item.Name), item.DbType, item.Value);
                }
                if (this.HasLangParam)
                {
                    ctrl.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                }
            }
            // A preset Value selects the matching item by its string form.
            if (this.Value != null)
            {
                ctrl.SelectedValue = this.Value.ToString();
            }

            // Without an empty row, the first item is selected.
            if(this.InsertRowNull == false)
            {
                ctrl.SelectFirstItem();
            }    
            if(this.OnSelectedItem != null)
            {
                ctrl.OnSelectedItem = this.OnSelectedItem;
            }    
            ctrl.aaInsertRowNull = this.InsertRowNull;
            
            return ctrl;
        }
        public override void ControlAdded(Control ctrl)
        {
            base.ControlAdded(ctrl);
          // LookupKey is applied only to SydaraComboBox controls and only when it is set;
          // otherwise the control keeps its own.
          if(ctrl is SydaraComboBox asp)
            {
                if(this.LookupKey != null)
                {
                    asp.LookupKey = this.LookupKey;
                }  
            }    
        }
        /// <summary>
        /// Each bound name must be a key in allControls, and names not found are skipped. The
        /// control itself, not its current value, is passed as the parameter value, and the name is
        /// used without adding @.
        /// </summary>
        public override void BindControl(Dictionary<string, Control> allControls, Control ctrl)
        {
            var lookup = ctrl as SydaraComboBox;

            if (lookup != null)
            {
                foreach (var item in this.BindParams)
                {
                    Control controlRef;
                    allControls.TryGetValue(item, out controlRef);
                    if (controlRef != null)
                    {
                        lookup.AddParams(item, SqlDbType.NVarChar, controlRef);
                    }
                }
            }
        }
        public override object[] BuildParameters(Control ctrl)
        {
            var lookup = ctrl as SydaraComboBox;
            if (lookup != null)
            {
                // An empty or null selection falls back to OnNoSelection when that is set; a null
                // that remains is sent as an empty string.
                var val = lookup.SelectedValue;
                if (this.OnNoSelection != null)
                {
                    if (string.IsNullOrEmpty(val))
                    {
                        val = this.OnNoSelection(lookup);
                    }
                }
                return new object[] { BuildParamName(this.Name), this.DbType, val == null ? "" : GetValue(val) };
            }
            else return base.BuildParameters(ctrl);
        }

        /// <summary>
        /// Returns the same instance so calls can be chained with BindParam and further AddParam
        /// calls.
        /// </summary>
        public ReportParamComboBox AddParam(string paramName, SqlDbType dbType, object value = null)
        {
            if (!IsNoneParam)
            {
                this.Parameters.Add(new ReportParam(paramName, dbType, value));
            }
            return this;
        }


    }




    /// <summary>
    /// Date parameter that shows a DateEditor, unless it is flagged as the from-date or to-date, in
    /// which case it has no control and BuildControl returns null.
    /// </summary>
    public class ReportParamDatePicker : ReportParamBase
    {
        // Backing fields
        private bool _IsFromDateParam;
        private bool _IsToDateParam;

        // Properties with automatic type set logic
        public bool IsFromDateParam
        {
            get => _IsFromDateParam;
            set
            {
                _IsFromDateParam = value;
                // Each setter recomputes ControlType, so flags set in an object initializer after
                // construction still take effect.
                SetControlType();
            }
        }

        public bool IsToDateParam
        {
            get => _IsToDateParam;
            set
            {
                _IsToDateParam = value;
                SetControlType();
            }
        }

        // Common method to set control type
        private void SetControlType()
        {
            // Either flag removes the editor: ControlType becomes None, so HasControl is false.
            if (_IsFromDateParam || _IsToDateParam)
            {
                ControlType = ReportParamType.None;
            }
            else
            {
                ControlType = ReportParamType.DateTime;
            }
        }

        protected override string Prefix => "dtp";

        /// <summary>
        /// Declared NVarChar, yet BuildParameters sends DateEditor.Value without any conversion.
        /// </summary>
        public ReportParamDatePicker(string name) : base(name, SqlDbType.NVarChar)
        {
            // The base constructor leaves ControlType at None; this call sets DateTime for a plain
            // date parameter.
            SetControlType();
        }

        public override Control BuildControl(bool horizontal = false)
        {
            // Parameters flagged as from-date or to-date get no control.
            if (ControlType != ReportParamType.DateTime)
                return null;

            // Build DateEditor
            var ctrl = new DateEditor
            {
                Label = Label,
                Name = Name,
                BackColor = Color.White,
                aaLabelWidth = LabelWidth,
                LabelHorizontal = horizontal,
                AllowEdit = true
            };
            return ctrl;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is DateEditor dc)
            {
                // Any other kind of control falls back to the stored Value.
                return new object[] { BuildParamName(Name), DbType, dc.Value };
            }

            return base.BuildParameters(ctrl);
        }
    }


    /// <summary>
    /// Configuration for one report screen, built either with chained With... calls that each
    /// return this, or from a configuration row through Parse. Most setters are private, so values
    /// change only through these methods.
    /// </summary>
    public class ReportDef : ParameterBase<ReportDef>
    {
        private string _ReportTitle;
        public string ReportTitle
        {
            // A title set directly wins; otherwise the text is looked up by ReportKey on each
            // read, so setting ReportKey later changes the title.
            get
            {
                // 1. Ưu tiên giá trị field nếu có dữ liệu
                if (!string.IsNullOrEmpty(_ReportTitle))
                    return _ReportTitle;

                // 2. Nếu null hoặc rỗng, lấy từ I18n
                return I18n.GetTileText(ReportKey, "");
            }
            private set
            {
                _ReportTitle = value;
            }
        }
        public string ReportKey { get; private set; }
        public string FormName { get; private set; }
     
        public string LoaiCT { get; set; }
        public EntityTableType EntityType { get; set; }
        public string StoreName { get; private set; }
        public string CursorStoreName { get; private set; }
        public string StoreCount { get; private set; }
        public string StoreSummary { get; private set; }
        /// <summary>
        /// Set of cursor type numbers; WithStoreDetail and WithCursorStore only add to it through
        /// UnionWith, never remove, and duplicates are ignored.
        /// </summary>
        public ISet<int> CursorSupportedTypes { get; private set; } = new HashSet<int>();
        /// <summary>
        /// Date sources for Print and Export; when they are null, those methods use one month ago
        /// and tomorrow.
        /// </summary>
        public Func<DateTime> getTuNgay { get; set; }
        public Func<DateTime> getDenNgay { get; set; }
        public CacheQueryDefinition CacheQuery { get; } = new CacheQueryDefinition();
        private string gridName;
        public string GridName
        {
            // Derived lazily from FormName, e.g. "frmA" gives "frmA.g". The result is cached in
            // the field, so a later FormName change does not alter it; it stays null or empty
            // while FormName is empty.
            get
            {
                if (string.IsNullOrEmpty(this.gridName) && !string.IsNullOrEmpty(this.FormName))
                {
                    this.gridName = this.FormName + ".g";
                }
                return this.gridName;
            }
        }
        /// <summary>
        /// Appends a card; blocks are kept in call order and are never merged, even when titles
        /// match.
        /// </summary>
        public ReportDef WithSummaryBlock(string title, string color, Func<SydaraFormBaoCao, object> getValue, string format = "N0", IconChar icon = IconChar.None, bool showIconBackground = false, CardLayoutMode layoutMode = CardLayoutMode.SingleRow)
        {
            this.SummaryBlocks.Add(new SummaryBlockDef
            {
                Title = title,
                Color = color,
                GetValue = getValue,
                Format = format,
                Icon = icon,
                ShowIconBackground = showIconBackground,
                LayoutMode = layoutMode
            });
            return this;
        }
        /// <summary>
        /// Name of the column that holds row colors; "Color" unless WithColor changes it.
        /// </summary>
        public string ColColor { get; private set; } = "Color";
        public string OrderBy { get; private set; }
        public Action<AdaGrid> OnDoubleClick { get; private set; }
        public Action<ReportDef> OnBeforeLoad { get; private set; }
        public Action<Form, DataTable> OnDtFind { get; private set; }
        public Func<AdaGrid, DataTable> OnExport { get; private set; }
        public bool visibleFromDate { get; protected set; } = true;
        public bool visibleToDate { get; protected set; } = true;
        /// <summary>
        /// Defaults to Gridview; Parse and ViewMode can replace it.
        /// </summary>
        public ReportShowMode ShowMode = ReportShowMode.Gridview;
        public Dictionary<string, AggregateEnum> AggCols { get; private set; } = new Dictionary<string, AggregateEnum>();
        public List<SummaryBlockDef> SummaryBlocks { get; set; } = new List<SummaryBlockDef>();
        /// <summary>
        /// Keyed by the column to read from, so there is at most one entry per ColToGet.
        /// </summary>
        public IDictionary<string, GridShowOnGroupOption> ShowOnGroups = new Dictionary<string, GridShowOnGroupOption>();
        public List<string> GroupByCols { get; private set; } = new List<string>();
        public GridSortOrder SortOrder { get; private set; } = GridSortOrder.Asc;

        /// <summary>
        /// Builds a definition from a parameter configuration row. Names, title, store and grid
        /// come from its columns, and ShowMode comes from an integer column with 0 as the default.
        /// The system-variable flags add a lang parameter and the TuNgay and DenNgay date
        /// parameters.
        /// </summary>
        public static ReportDef Parse(DataRow rowReport)
        {

            // gridName is set directly, so GridName returns it instead of deriving FormName + ".g"
            // whenever the column has a value.
            ReportDef rp = new ReportDef
            {
                FormName = CoreCols.GetString(tblsys_Param.ParamName, rowReport),
                ReportTitle = CoreCols.GetString(tblsys_Param.ParamTitle, rowReport),
                StoreName = CoreCols.GetString(tblsys_Param.StoreName, rowReport),
                gridName = CoreCols.GetString(tblsys_Param.GridViewName, rowReport)
            };
            rp.ShowMode = (ReportShowMode)CoreCols.GetInt(tblsys_Param.ShowMode, rowReport, 0);
            // A non-empty grand-total column becomes a Sum aggregate.
            rp.ParseGrantTotalSum(rowReport);
            int sysVar = CoreCols.GetInt(tblsys_Param.ParamSystemVar, rowReport, 0);
            if (tblsys_Param.HasLang(sysVar))
            {
                // Added as a plain ReportParam with no value and no control.
                rp.Add(new ReportParam("lang", SqlDbType.NVarChar));
            }
            if (tblsys_Param.HasFromDate(sysVar))
            {
                // The flag disables the editor, so these two date parameters are created without
                // controls.
                rp.Add(new ReportParamDatePicker("TuNgay") { IsFromDateParam = true });
            }
            if (tblsys_Param.HasToDate(sysVar))
            {
                rp.Add(new ReportParamDatePicker("DenNgay") { IsToDateParam = true });

            }


            return rp;
        }

        public static ReportDef New(string reportName)
        {

            // Only FormName is set; everything else keeps its defaults, and GridName becomes
            // FormName + ".g".
            return new ReportDef { FormName = reportName };
        }
        public ReportDef WithVisibleFromDate(bool visibleFromdate)
        {
            visibleFromDate = visibleFromdate;
            return this;
        }
        public ReportDef WithVisibleToDate(bool visibletodate)
        {
            visibleToDate = visibletodate;
            return this;
        }
        public ReportDef WithTitle(string title) { ReportTitle = title; return this; }
        public ReportDef WithColor(string colColor) { ColColor = colColor; return this; }
        public ReportDef WithReportKey(string key) { ReportKey = key; return this; }
        public ReportDef WithSyncAdapter(EntityTableType entityTableType) { EntityType = entityTableType; return this; }
        public ReportDef WithStore(string storeName) { StoreName = storeName; return this; }
        public ReportDef WithStoreMaster(string storeName = "sp_GetList_Master") { StoreName = storeName; return this; }
        /// <summary>
        /// Adds an equality filter that matches the parameter's value against the field.
        /// </summary>
        public ReportDef WithCacheEquals(string parameterName, string fieldName)
        {
            CacheQuery.Filters.Add(new CacheFilterDefinition
            {
                ParameterName = parameterName,
                FieldName = fieldName,
                Operator = CacheFilterOperator.Equal
            });
            return this;
        }
        /// <summary>
        /// This filter compares the field with a fixed value instead of a parameter.
        /// </summary>
        public ReportDef WithCacheConstant(string fieldName, object value)
        {
            CacheQuery.Filters.Add(new CacheFilterDefinition
            {
                FieldName = fieldName,
                IsConstant = true,
                ConstantValue = value,
                Operator = CacheFilterOperator.Equal
            });
            return this;
        }
        public ReportDef WithoutCacheFilter(string parameterName)
        {
            // Leading @ characters are removed, so "@X" and "X" record the same name.
            CacheQuery.IgnoredParameters.Add(parameterName.TrimStart('@'));
            return this;
        }
        /// <summary>
        /// Both bounds are inclusive: the field must be &gt;= the from parameter and &lt;= the to
        /// parameter.
        /// </summary>
        public ReportDef WithCacheDateRange(string fromParameter, string toParameter, string fieldName)
        {
            CacheQuery.Filters.Add(new CacheFilterDefinition
            {
                ParameterName = fromParameter,
                FieldName = fieldName,
                Operator = CacheFilterOperator.GreaterThanOrEqual
            });
            CacheQuery.Filters.Add(new CacheFilterDefinition
            {
                ParameterName = toParameter,
                FieldName = fieldName,
                Operator = CacheFilterOperator.LessThanOrEqual
            });
            return this;
        }
        /// <summary>
        /// Only descending order can be set through this method, and the field replaces any earlier
        /// one.
        /// </summary>
        public ReportDef WithCacheOrderByDescending(string fieldName)
        {
            CacheQuery.OrderByField = fieldName;
            CacheQuery.OrderDescending = true;
            return this;
        }
        /// <summary>
        /// Besides the given main store, this sets the fixed cursor and summary store names and
        /// adds cursor types 0 through 14, since Range(0,15) yields 15 values starting at 0.
        /// </summary>
        public ReportDef WithStoreDetail(string storeName = "sp_GetList_Detail")
        {
            StoreName = storeName;
            CursorStoreName = "sp_GetList_Detail_Cursor";
            StoreSummary = "sp_GetList_Detail_Summary";
            CursorSupportedTypes.UnionWith(Enumerable.Range(0,15));
            return this;
        }
        /// <summary>
        /// StoreSummary is filled only when it is still empty and either the current StoreName or
        /// the new cursor name matches a detail name. For example,
        /// WithStore("[dbo].[sp_GetList_Detail]") followed by WithCursorStore() sets the detail
        /// summary store, while a StoreSummary set earlier is kept.
        /// </summary>
        public ReportDef WithCursorStore(string storeName = "sp_GetList_Detail_Cursor", params int[] supportedTypes)
        {
            CursorStoreName = storeName;
            if (string.IsNullOrWhiteSpace(StoreSummary)
                && (IsStoreName(StoreName, "sp_GetList_Detail") || IsStoreName(storeName, "sp_GetList_Detail")
                || IsStoreName(storeName, "sp_GetList_Detail_Cursor")))
            {
                StoreSummary = "sp_GetList_Detail_Summary";
            }
            // When no types are given, the supported set is left unchanged.
            if (supportedTypes != null && supportedTypes.Length > 0)
            {
                CursorSupportedTypes.UnionWith(supportedTypes);
            }
            return this;
        }

        /// <summary>
        /// Compares a name that may be bracketed and schema-qualified: " [dbo].[sp_GetList_Detail]
        /// " trims to "dbo.sp_GetList_Detail", and the part after the last dot matches in any
        /// letter case. A null or blank name never matches.
        /// </summary>
        private static bool IsStoreName(string storeName, string expectedName)
        {
            if (string.IsNullOrWhiteSpace(storeName))
            {
                return false;
            }

            string normalized = storeName.Trim().Replace("[", string.Empty).Replace("]", string.Empty);
            int separatorIndex = normalized.LastIndexOf('.');
            if (separatorIndex >= 0)
            {
                normalized = normalized.Substring(separatorIndex + 1);
            }

            return normalized.Equals(expectedName, StringComparison.OrdinalIgnoreCase);
        }

        public ReportDef WithStoreCount(string storeName = "sp_GetList_Detail_Count") { StoreCount = storeName; return this; }
        public ReportDef WithStoreSummary(string storeName = "sp_GetList_Detail_Summary") { StoreSummary = storeName; return this; }
        public ReportDef ViewMode(ReportShowMode viewMode) { ShowMode = viewMode; return this; }
        public ReportDef WithShowOnGroup(string colSet, string colGet, int level = 1)
        {
            // Empty column names are ignored, and a second call with the same colGet replaces the
            // first.
            if (string.IsNullOrEmpty(colSet) || string.IsNullOrEmpty(colGet)) return this;
            ShowOnGroups[colGet] = new GridShowOnGroupOption
            {
                ColToSet = colSet,
                ColToGet = colGet,
                Level = level
            };
            return this;
        }
        /// <summary>
        /// WithGroupBy also writes OrderBy, replacing this column with its first group column.
        /// </summary>
        public ReportDef WithOrder(string col, GridSortOrder sort = GridSortOrder.Asc)
        {
            this.OrderBy = col;
            this.SortOrder = sort;
            return this;
        }
        /// <summary>
        /// Overrides the GridName that would otherwise be derived from FormName.
        /// </summary>
        public ReportDef WithGrid(string gridView) { this.gridName = gridView; return this; }
        public ReportDef WithForm(string formName) { this.FormName = formName; return this; }
        public ReportDef WithDoubleClick(Action<AdaGrid> action)
        {
            this.OnDoubleClick = action;
            return this;
        }
        public ReportDef WithOnBeforeLoad(Action<ReportDef> action)
        {
            this.OnBeforeLoad = action;
            return this;
        }
        public ReportDef WithOnDtFind(Action<Form, DataTable> action) { this.OnDtFind = action; return this; }
        public Action<Form, DataTable> OnExportHeader { get; private set; }

        /// <summary>
        /// Configures the export action and an optional header action.
        /// </summary>
        /// <param name="action">Function to export data</param>
        /// <param name="headerAction">Optional action to add header info.</param>
        /// <returns>The ReportDef instance for chaining</returns>
        public ReportDef WithOnExport(Func<AdaGrid, DataTable> action, Action<Form, DataTable> headerAction = null)
        {
            this.OnExport = action;
            this.OnExportHeader = headerAction;
            return this;
        }
        /// <summary>
        /// Set the column name to read GrantTotal Sum On
        /// </summary>
        /// <param name="row">Report configuration row</param>
        public ReportDef ParseGrantTotalSum(DataRow row)
        {
            // Get the column name
            string col = CoreCols.GetString(tblsys_Param.GridGrantTotalSumOn, row);
            // A blank or missing column leaves the aggregates unchanged; otherwise the named
            // column gets Sum.
            if (!string.IsNullOrEmpty(col))
            {
                WithSubTotalCols(col);
            }
            return this;
        }
        /// <summary>
        /// relaced all group columns with new group columns and order by the first grouping column
        /// </summary>
        public ReportDef WithGroupBy(params string[] groupCols)
        {
            // SortOrder is kept from earlier calls, and at least one column is needed because
            // groupCols[0] is read.
            GroupByCols = new List<string>();
            GroupByCols.AddRange(groupCols);
            OrderBy = groupCols[0];
            return this;
        }
        /// <summary>
        /// Add or update aggregate with Sum function for column
        /// </summary>
        public ReportDef WithSubTotalCols(params string[] sumOn)
        {
            // Null or empty input does nothing; each named column gets Sum, replacing any other
            // aggregate set for it.
            if (sumOn == null || sumOn.Length == 0) return this;
            foreach (var col in sumOn)
            {
                AggCols[col] = AggregateEnum.Sum;
            }

            return this;
        }
        /// <summary>
        /// Add or update an configuraion to aggregate a column
        /// </summary>
        /// <param name="col">the column to get soure to be aggregated</param>
        /// <param name="agg">Type of aggregate</param>
        public ReportDef WithAggCol(string col, AggregateEnum agg)
        {
            // The last call for a column wins, including over WithSubTotalCols.
            AggCols[col] = agg;
            return this;
        }
        /// <summary>
        /// Print report based on configuration.
        /// </summary>
        public void Print(Form form, AdaGrid g)
        {
            var rep = this;

            // Nothing is printed without a StoreName.
            if (string.IsNullOrEmpty(rep.StoreName)) return;
            // The find table's date range comes from the delegates, or defaults to one month ago
            // through tomorrow.
            var dtFind = ReportUtils.GetDtFind(rep.getTuNgay?.Invoke() ?? DateTime.Now.AddMonths(-1), rep.getDenNgay?.Invoke() ?? DateTime.Now.AddDays(1));
            var ds = new DataSet();
            // A DataTable can belong to only one DataSet, so the copy is renamed and added,
            // leaving the grid's own table untouched.
            var dtInfo = g.Table.Copy();
            dtInfo.TableName = "dtInfo";
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            // Runs after both tables are in the set, so the callback can change dtFind before the
            // report is shown.
            this.OnDtFind?.Invoke(form, dtFind);
            // The report layout is chosen by FormName.
            frmReport.ShowReport(form, ds, rep.FormName);
        }

        /// <summary>
        /// Export report to Excel based on configuration
        /// </summary>
        public void Export(string formName, Form form, IContainer components, Button btn, AdaGrid g,
            DataTable dtMaster = null)
        {
            // Dates are read once here; the menu handlers created below use these values even when
            // they are clicked later.
            var TuNgay = DateTime.Now.AddMonths(-1);
            var DenNgay = DateTime.Now.AddDays(1);
            if (getTuNgay != null)
            {
                TuNgay = getTuNgay();
            }
            if (getDenNgay != null)
            {
                DenNgay = getDenNgay();
            }
            // Formats registered under formName + "_Excel" decide the path: with none, the export
            // happens at once; otherwise a menu lists them.
            var formatReports = ReportUtils.LoadReports(formName + "_Excel").ToList();
            if (formatReports.Count <= 0)
            {
                // Without formats, the template name is formName + ".xlsx" and the form caption is
                // used as the title.
                var template = ExportUtils.PrepareTemplate(g, formName + ".xlsx", form.Text);
                var exporter = new ValvaTix.XlsxExporter(template, 1);
                exporter.Export(new ValvaTix.ExportRequest { dTuNgay = TuNgay, dDenNgay = DenNgay, HasNgayThangNam = true });
                // dtMaster is optional header data, and a copy is passed.
                if (dtMaster != null)
                    exporter.ExportInfo(dtMaster.Copy(), null);
                var dtExport = ReportProcessor.GetCopyTableGrid(g);
                if (dtExport != null)
                    exporter.ExportItems(dtExport);
                exporter.Save(ValvaTix.XlsxPageSize.A4, true);
                return;
            }
            // One menu entry per format, named by its Code and showing its Name; each handler
            // repeats the direct export with the entry's Code as the template.
            var buttonEvents = new List<ButtonEvent>();
            foreach (var entry in formatReports)
            {
                buttonEvents.Add(new ButtonEvent
                {
                    Name = entry.Code,
                    Text = entry.Name,
                    Handler = new Action<ButtonEventContext>(ctx =>
                    {
                        var template = ExportUtils.PrepareTemplate(g, entry.Code, entry.Name);
                        var exporter = new ValvaTix.XlsxExporter(template, 1);
                        exporter.Export(new ValvaTix.ExportRequest { dTuNgay = TuNgay, dDenNgay = DenNgay, HasNgayThangNam = true });
                        if (dtMaster != null)
                            exporter.ExportInfo(dtMaster.Copy(), null);
                        var dtExport = ReportProcessor.GetCopyTableGrid(g);
                        if (dtExport != null)
                            exporter.ExportItems(dtExport);
                        exporter.Save(ValvaTix.XlsxPageSize.A4, true);
                    })
                });
            }
            // The menu is shown at the button, and an export happens only when an entry is chosen.
            var menu = UIBuilder.AttachContextMenu(form, components, "", buttonEvents);
            UIForms.ShowContextMenu(btn, menu);
        }

    }
    /// <summary>
    /// Settings for one summary card; GetValue receives the report form. Format is "N0" by default
    /// only when the card is added through WithSummaryBlock, and is null when the object is created
    /// directly.
    /// </summary>
    public class SummaryBlockDef
    {
        public string Title { get; set; }
        public string Color { get; set; }
        public string Format { get; set; }
        public Func<SydaraFormBaoCao, object> GetValue { get; set; }
        public IconChar Icon { get; set; } = IconChar.None;
        public bool ShowIconBackground { get; set; } = false;
        public CardLayoutMode LayoutMode { get; set; } = CardLayoutMode.SingleRow;
    }
    /// <summary>
    /// Checkbox parameter sent as 1 when checked and 0 otherwise.
    /// </summary>
    public class ReportParameterCheckbox : ReportParamBase
    {
        protected override string Prefix => "chk";
        /// <summary>
        /// Only 1 starts the box checked; any other number leaves it unchecked.
        /// </summary>
        public int CheckedValue { get; set; } = 0;
        public ReportParameterCheckbox(string name, string label, SqlDbType dbType = SqlDbType.Int)
            : base(name, dbType)
        {
            this.Label = label;
        }

        public override ReportParamType ControlType { get { return ReportParamType.Checkbox; } }
        public override Control BuildControl(bool horizontal = false)
        {
            var chk = new AdaCheckBox()
            {
                aaLabel = Label,
                Name = Name,
                AutoSize = true,
                Checked = CheckedValue == 1,
                BackColor = Color.White,
                Font = Controls.FlatGlobalLayout.DefaultLabelFont,
                UseVisualStyleBackColor = true,
                AllowEdit = true,
            };


            return chk;
        }
        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is AdaCheckBox chk)
            {
                // The 1 or 0 is sent whatever DbType was passed, which is Int by default.
                return new object[] { BuildParamName(Name), DbType, chk.Checked ? 1 : 0 };
            }
            return base.BuildParameters(ctrl);
        }
    }
    /// <summary>
    /// Parameter with no editor, since ControlType stays None; the base BuildParameters sends its
    /// stored Value.
    /// </summary>
    public class ReportParam : ReportParamBase
    {
        public ReportParam(string name, SqlDbType dbType, object value = null) : base(name, dbType, value)
        {

        }
        /// <summary>
        /// Stores a delegate that takes the report definition; this class itself does not call it.
        /// </summary>
        public ReportParam(string name, SqlDbType dbType, Func<ReportDef, object> getControl) : base(name, dbType)
        {
            this.GetControl = getControl;
        }
        protected override string Prefix => "rpt";
        public string SourceControl;

        public Func<ReportDef, object> GetControl;
    }
    /// <summary>
    /// Free-text parameter whose typed text is sent as entered.
    /// </summary>
    public class ReportParamTextBox : ReportParamBase
    {
        protected override string Prefix => "txt";

        public ReportParamTextBox(string name, SqlDbType dbType)
            : base(name, dbType)
        {
        }

        public override ReportParamType ControlType { get { return ReportParamType.Textbox; } }
        public override Control BuildControl(bool horizontal = false)
        {
            var ctrl = new SydaraTextBox();


            ctrl.Label = Label;
            ctrl.Name = this.Name;
            ctrl.BackColor = Color.White;
            ctrl.aaLabelWidth = LabelWidth;
            ctrl.AllowEdit = true;
            ctrl.LabelHorizontal = horizontal;
            if (Value != null)
            {
                // A preset Value appears as its string form.
                ctrl.Text = Value.ToString();
            }
            return ctrl;
        }
        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is SydaraTextBox txt)
            {

                // The text is sent as a raw string, empty when blank, whatever the DbType.
                return new object[] { BuildParamName(Name), DbType, txt.Text };
            }
            else return base.BuildParameters(ctrl);
        }


    }
}
