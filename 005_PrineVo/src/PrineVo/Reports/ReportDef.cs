/*
 * Describes one report screen as a fluent builder. A definition comes from New, or from Parse
 * reading a tblsys_Param row, and chained With* calls then set the stored procedures, paging and
 * sorting, grid layout, summary cards, toolbar buttons, cache filters and callbacks; each call
 * returns the same instance. Forms read the resulting properties to load and lay out data, and
 * Print and Export use the definition to send a grid's table to frmReport or to an Excel export
 * task. Several getters derive their values lazily, so the title, grid name, page size and entity
 * type depend on what was set before they are read.
 */
using PrineVo.Module.Reports;
using WelteRex;
using TalriRo;
using C1.Win.C1FlexGrid;
using PrineVo;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PrineVo.ImportExport;
using PrineVo.Controls;
using PrineVo.Forms;
namespace PrineVo.Reports
{
    /// <summary>
    /// Builds on the parameter list kept by ParameterBase: Parse adds date and language parameters
    /// through the inherited Add, and WithRequiredSelection searches the inherited Parameters, so
    /// the parameters must exist before that call.
    /// </summary>
    public class ReportDef : ParameterBase<ReportDef>
    {
        /// <summary>
        /// Title given explicitly by Parse or WithTitle; when it is null or empty, ReportTitle
        /// falls back to the lookup by ReportKey.
        /// </summary>
        private string _ReportTitle;
        /// <summary>
        /// Null means no explicit page size was set, so PageSize falls back to the user setting.
        /// </summary>
        private int? _pageSize;
        /// <summary>
        /// Grid name taken from the parameter row or from WithGrid; when it is empty, GridName
        /// derives and caches a value from FormName.
        /// </summary>
        private string gridName;
        public string ReportKey { get; private set; }
        public string FormName { get; private set; }

        public string ReportTitle
        {
            get
            {
                // An empty stored title counts as unset, so New(name, "") still shows the title
                // looked up by ReportKey.
                if (!string.IsNullOrEmpty(_ReportTitle)) return _ReportTitle;

                return I18n.GetTileText(ReportKey, "");
            }
            private set
            {
                _ReportTitle = value;
            }
        }

        //Dung cho BangKe, công việc phát sinh
        public string LoaiCT { get; set; }
        public string PreviewLoaiCT { get; private set; }
        public string RemoteSortColumn { get; set; } = "MaHang";
        public bool RemoteSortDescending { get; set; } = false;
        public string StoreName { get; private set; }
        public bool RemotePaging { get; set; }
        public int PageSize
        {
            get
            {
                // An explicit value wins even when it is zero or negative, because only HasValue
                // is checked here.
                if (_pageSize.HasValue) return _pageSize.Value;

                int n = UserSetting.Instance.PageSizeServer;

                // The user setting applies only when it is positive. For example, PageSizeServer
                // 500 gives 500, while 0 or -1 gives the built-in 1000.
                return n > 0 ? n : 1000;
            }
            set => _pageSize = value;
        }
        public string StoreSummary { get; private set; }

        public Func<DateTime> getTuNgay { get; set; }
        public Func<DateTime> getDenNgay { get; set; }

        public string ColColor { get; private set; } = "Color";
        public string GridName
        {
            get
            {
                // The derived name is written into the field, so after the first read a later
                // WithForm no longer changes it. For example, FormName "frmA" with no grid name
                // gives "frmA.g".
                if (string.IsNullOrEmpty(gridName) && !string.IsNullOrEmpty(FormName))
                    gridName = FormName + ".g";

                return gridName;
            }
        }

        // ===================== CẤU HÌNH (FLUENT) ===================== //
        //Hiển thị ngày
        public bool visibleFromDate { get; protected set; } = true;
        public bool visibleToDate { get; protected set; } = true;
        public bool IsSupportCopy { get; protected set; }
        public ReportDef WithButton(string name, string text, Action<ActionArgs> action, IconChar icon = IconChar.None, Action<System.Windows.Forms.Button> configureButton = null)
        {
            // The name is required, but the text may be blank, in which case the name is shown
            // instead. Buttons are appended in call order, and a repeated name is not rejected.
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Button name is required.", nameof(name));
            if (action == null) throw new ArgumentNullException(nameof(action));

            ToolbarButtons.Add(new ButtonEvent
            {
                Name = name,
                Text = string.IsNullOrWhiteSpace(text) ? name : text,
                IconChar = icon,
                Action = action,
                ConfigureButton = configureButton
            });

            return this;
        }

        public ReportDef WithSelectedFilterSummary(params string[] parameterNames)
        {
            // A null array is ignored and blank names are skipped. A name already in the list,
            // compared without case, is not added again, so the first spelling and the original
            // order are kept.
            if (parameterNames == null) return this;
            foreach (var parameterName in parameterNames.Where(name => !string.IsNullOrWhiteSpace(name)))
            {
                if (!SelectedFilterSummaryParameters.Any(name => string.Equals(name, parameterName, StringComparison.OrdinalIgnoreCase)))
                    SelectedFilterSummaryParameters.Add(parameterName);
            }

            return this;
        }

        public ReportDef WithSummaryBlock(string title, string color, Func<IBaoCaoForm, object> getValue, string format = "N0", IconChar icon = IconChar.None, bool showIconBackground = false, CardLayoutMode layoutMode = CardLayoutMode.SingleRow)
        {
            // Cards are appended, so they keep the order of the calls; getValue is stored as given
            // and is only run later against the form.
            SummaryBlocks.Add(new SummaryBlockDef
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
        public string OrderBy { get; private set; }
        public GridSortOrder SortOrder { get; private set; } = GridSortOrder.Asc;

        /// <summary>
        /// Column names merged by WithMergeCols, with case-insensitive duplicates already removed.
        /// </summary>
        public List<string> MergeCols { get; private set; } = new List<string>();
        public List<string> GroupByCols { get; private set; } = new List<string>();
        /// <summary>
        /// Aggregate per column, keyed with the dictionary's default case-sensitive comparer; a
        /// later WithSubTotalCols or WithAggCol for the same name replaces the earlier entry.
        /// </summary>
        public Dictionary<string, AggregateEnum> AggCols { get; private set; } = new Dictionary<string, AggregateEnum>();

        public List<SummaryBlockDef> SummaryBlocks { get; set; } = new List<SummaryBlockDef>();
        public List<string> SelectedFilterSummaryParameters { get; } = new List<string>();

        public Action<AdaGrid> OnDoubleClick { get; private set; }

        public Action<ReportDef> OnBeforeLoad { get; private set; }

        public Action<Form, DataTable> OnDtFind { get; private set; }

        public Func<AdaGrid, DataTable> OnExport { get; private set; }

        public List<ButtonEvent> ToolbarButtons { get; } = new List<ButtonEvent>();
      
        public ReportShowMode ShowMode = ReportShowMode.Gridview;
        /// <summary>
        /// Keyed by the compared column (colGet), so a second WithShowOnGroup on the same column
        /// replaces the first.
        /// </summary>
        public IDictionary<string, GridShowOnGroupOption> ShowOnGroups = new Dictionary<string, GridShowOnGroupOption>();

        public static ReportDef Parse(DataRow rowReport)
        {
            // The object initializer can set the private setters and the gridName field directly,
            // because Parse runs inside the class.
            var def = new ReportDef()
            {
                // Form mở là BaoCao hay là Bảng Thống kê?
                FormName = CoreCols.GetString(tblsys_Param.ParamName, rowReport),
                ReportTitle = CoreCols.GetString(tblsys_Param.ParamTitle, rowReport),
                // Hàm gọi lấy data lên bảng thể hiện
                StoreName = CoreCols.GetString(tblsys_Param.StoreName, rowReport),
                // GridView sử dụng có khi khác với cái này
                gridName = CoreCols.GetString(tblsys_Param.GridViewName, rowReport)
            };

            // A missing ShowMode value reads as 0, which is cast straight to ReportShowMode.
            def.ShowMode = (ReportShowMode)CoreCols.GetInt(tblsys_Param.ShowMode, rowReport, 0);
            // Reads the grand-total column list from the same row and registers a Sum for each
            // listed column.
            def.ParseGrantTotalSum(rowReport);

            // Sytem Vars
            int pv = CoreCols.GetInt(tblsys_Param.ParamSystemVar, rowReport, 0);
            // The system-variable value decides which built-in parameters are added; each test is
            // independent, and the parameters are added in this order: lang, then TuNgay flagged
            // as the from-date parameter, then DenNgay flagged as the to-date parameter.
            if (tblsys_Param.HasLang(pv))
                def.Add(new ReportParam("lang", SqlDbType.NVarChar, null));

            if (tblsys_Param.HasFromDate(pv))
                def.Add(new ReportParamDatePicker("TuNgay") { IsFromDateParam = true });
            // Common parameters
            if (tblsys_Param.HasToDate(pv))
                def.Add(new ReportParamDatePicker("DenNgay") { IsToDateParam = true });




            return def;

        }

        public static ReportDef New(string reportName)
        {
            // Only FormName is set; the title then comes from ReportKey, and the grid name is
            // derived from FormName unless WithGrid is called.
            return new ReportDef()
            {
                FormName = reportName
            };
        }

        //Mặc định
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
        public ReportDef WithColor(string colColor)
        {
            this.ColColor = colColor;
            return this;
        }
        // WithTitle, WithStoreSummary and WithDoubleClick come from ReportDef.2.cs, which stays out
        // of the build (this file holds the fuller ReportDef): report loaders still call them.
        public ReportDef WithTitle(string title)
        {
            this.ReportTitle = title;
            return this;
        }

        public ReportDef WithStoreSummary(string storeName = "sp_GetList_Detail_Summary")
        {
            this.StoreSummary = storeName;
            return this;
        }

        public ReportDef WithDoubleClick(Action<AdaGrid> action)
        {
            this.OnDoubleClick = action;
            return this;
        }
        public ReportDef WithReportKey(string key)
        {
            ReportKey = key;
            return this;
        }

        public ReportDef WithStore(string storeName)
        {
            StoreName = storeName;
            return this;
        }

        public ReportDef WithRequiredSelection(params string[] parameterNames)
        {
            foreach (var name in parameterNames)
            {
                // Matching ignores case, and only a parameter that has a control may be marked. A
                // name with no such parameter throws ArgumentException, so this call must come
                // after the parameters are added.
                var param = Parameters.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                if (param == null || !param.HasControl)
                    throw new ArgumentException("Required selection must name an existing control parameter: " + name, nameof(parameterNames));

                param.IsRequired = true;
            }

            return this;
        }

        //Mặc định
        public ReportDef WithStoreMaster(string storeName = "sp_GetList_Master" )
        {
            StoreName = storeName;
            IsSupportCopy = true;
            // Paging is switched on by the procedure name alone, with an ordinal, case-sensitive
            // check for "Paged". The default "sp_GetList_Master" therefore is not paged and gets
            // no summary procedure, while a name such as "sp_GetList_Master_Paged" is paged, sorts
            // by NgayLap descending and uses "sp_GetList_Master_Summary". A null name throws here.
            RemotePaging = StoreName.Contains("Paged");

            if (RemotePaging)
            {
                RemoteSortColumn = "NgayLap";
                RemoteSortDescending = true;
                StoreSummary = "sp_GetList_Master_Summary";
            }
            else
            {
                StoreSummary = "";
            }

            return this;
        }

        public ReportDef WithCopy()
        {
            IsSupportCopy = true;
            return this;
        }

        public ReportDef WithPreviewLoaiCT(string loaiCT)
        {
            PreviewLoaiCT = loaiCT ?? string.Empty;
            return this;
        }

        //Mặc định
        public ReportDef WithStoreDetail(string storeName = null)
        {
            //lấy size nếu nhập hay alle
            bool hasSizeOrColor = ThamSoHeThong.GetBool("ColorItem", false) ||
                                  ThamSoHeThong.GetBool("SizeItem", false);

            // Tự động chọn SP ColorSize nếu bật tham số, ngược lại Standard
            StoreName = string.IsNullOrWhiteSpace(storeName ) 
                ? (hasSizeOrColor ? "sp_GetList_Detail_ColorSize_Paged_Dynamic" : "sp_GetList_Detail_Paged_Dynamic")
                : storeName;
            // Unlike WithStoreMaster, this call always turns on remote paging. The summary
            // procedure follows the ColorItem/SizeItem system flags even when an explicit
            // storeName was passed, so a custom procedure still gets the standard or ColorSize
            // summary.
            IsSupportCopy = true;
            RemotePaging = true;
            RemoteSortColumn = "NgayLap";
            RemoteSortDescending = true;
            StoreSummary = hasSizeOrColor
                ? "sp_GetList_Detail_ColorSize_Summary"
                : "sp_GetList_Detail_Summary";

            return this;
        }

        // Đổi chế độ hiển thị (Grid / Pivot)
        public ReportDef ViewMode(ReportShowMode viewMode)
        {
            ShowMode = viewMode;
            return this;
        }

        /// <summary>
        /// Chế độ hiển thị theo nhóm 
        /// </summary>
        /// <param name="colSet">Cột nhận giá trị</param>
        /// <param name="colGet">Cột so sánh</param>
        /// <param name="level">Cấp nhóm</param>
        public ReportDef WithShowOnGroup(string colSet, string colGet, int level = 1)
        {
            // An empty column on either side makes the call do nothing, without raising an error.
            if (string.IsNullOrEmpty(colSet) || string.IsNullOrEmpty(colGet)) return this;
            ShowOnGroups[colGet] = new GridShowOnGroupOption { ColToSet = colSet, ColToGet = colGet, Level = level };
            return this;
        }

        public ReportDef WithOrder(string col, GridSortOrder sort = GridSortOrder.Asc)
        {
            OrderBy = col;
            SortOrder = sort;
            return this;
        }

        // ===================== GRID ===================== //
        public ReportDef WithGrid(string gridView)
        {
            // Overrides the derived name; an empty value here lets GridName fall back to FormName
            // plus ".g" again on its next read.
            gridName = gridView;
            return this;
        }
        public ReportDef WithForm(string formName)
        {
            FormName = formName;
            return this;
        }

        // ===================== GRID EVENTS ===================== //
        public Action<IGridData> OnGridDoubleClick { get; private set; }
        public ReportDef WithGridDoubleClick(Action<IGridData> action)
        {
            OnGridDoubleClick = action;
            return this;
        }

        public Func<IGridData, DataTable> OnGridExport { get; private set; }
        public Action<System.Windows.Forms.Form, DataTable> OnExportHeader { get; private set; }

        public ReportDef WithGridExport(Func<IGridData, DataTable> action, Action<System.Windows.Forms.Form, DataTable> onDtExport = null)
        {
            OnGridExport = action;
            OnExportHeader = onDtExport;
            return this;
        }

        public ReportDef WithOnBeforeLoad(Action<ReportDef> action)
        {
            OnBeforeLoad = action;
            return this;
        }

        public ReportDef WithOnDtFind(Action<Form, DataTable> action)
        {
            OnDtFind = action;
            return this;
        }

        /// <summary>
        /// The local cache (sync adapter) that can serve this list; unset means none.
        /// </summary>
        private EntityTableType? entityType;
        public Type SyncAdapterType { get; private set; }
        public EntityTableType EntityType
        {
            // An explicit entity type wins; otherwise it comes from the registered adapter, and
            // with neither it is the enum's default value.
            get { return entityType ?? (Adapter?.EntityType ?? default(EntityTableType)); }
            set { entityType = value; }
        }
        /// <summary>
        /// The two overloads fill separate fields, and Adapter checks the adapter type first, so if
        /// both are set the class given here takes precedence.
        /// </summary>
        public ReportDef WithSyncAdapter(EntityTableType entityTableType) { entityType = entityTableType; return this; }
        public ReportDef WithSyncAdapter(Type adapterType) { SyncAdapterType = adapterType; return this; }

        /// <summary>
        /// The registered adapter of this report: by the adapter class when given, else by the
        /// entity type; null when none is registered.
        /// </summary>
        public PrineVo.Sync.ISyncAdapter Adapter
        {
            get
            {
                // The match uses the exact runtime type, so an adapter that subclasses
                // SyncAdapterType is not found, and the first match in the registry's enumeration
                // order is returned.
                if (SyncAdapterType != null)
                    return PrineVo.Sync.SyncManager.AdapterByEntity.Values.FirstOrDefault(a => a.GetType() == SyncAdapterType);
                if (entityType.HasValue && PrineVo.Sync.SyncManager.AdapterByEntity.TryGetValue(entityType.Value, out var adapter))
                    return adapter;
                return null;
            }
        }

        public string StoreCount { get; private set; }
        public ReportDef WithStoreCount(string storeName = "sp_GetList_Detail_Count") { StoreCount = storeName; return this; }

        /// <summary>The filters a cached (LiteDB) load applies, built by the WithCache* calls below.</summary>
        public PrineVo.Sync.CacheQueryDefinition CacheQuery { get; } = new PrineVo.Sync.CacheQueryDefinition();
        public ReportDef WithCacheEquals(string parameterName, string fieldName)
        {
            // The filter value is read later from the named report parameter, unlike
            // WithCacheConstant, which fixes the value when the call is made.
            CacheQuery.Filters.Add(new PrineVo.Sync.CacheFilterDefinition
            {
                ParameterName = parameterName,
                FieldName = fieldName,
                Operator = PrineVo.Sync.CacheFilterOperator.Equal
            });
            return this;
        }
        public ReportDef WithCacheConstant(string fieldName, object value)
        {
            CacheQuery.Filters.Add(new PrineVo.Sync.CacheFilterDefinition
            {
                FieldName = fieldName,
                IsConstant = true,
                ConstantValue = value,
                Operator = PrineVo.Sync.CacheFilterOperator.Equal
            });
            return this;
        }
        public ReportDef WithoutCacheFilter(string parameterName)
        {
            // Leading '@' characters are stripped, so "@TuNgay" and "TuNgay" record the same
            // ignored name.
            CacheQuery.IgnoredParameters.Add(parameterName.TrimStart('@'));
            return this;
        }
        public ReportDef WithCacheDateRange(string fromParameter, string toParameter, string fieldName)
        {
            // Both bounds compare on the same field and include their ends, so a record dated
            // exactly on the from or to value matches.
            CacheQuery.Filters.Add(new PrineVo.Sync.CacheFilterDefinition
            {
                ParameterName = fromParameter,
                FieldName = fieldName,
                Operator = PrineVo.Sync.CacheFilterOperator.GreaterThanOrEqual
            });
            CacheQuery.Filters.Add(new PrineVo.Sync.CacheFilterDefinition
            {
                ParameterName = toParameter,
                FieldName = fieldName,
                Operator = PrineVo.Sync.CacheFilterOperator.LessThanOrEqual
            });
            return this;
        }
        public ReportDef WithCacheOrderByDescending(string fieldName)
        {
            CacheQuery.OrderByField = fieldName;
            // There is no ascending counterpart here; a later call only changes the field and
            // keeps the order descending.
            CacheQuery.OrderDescending = true;
            return this;
        }
        /// <summary>
        /// Read-only alias of RemotePaging.
        /// </summary>
        public bool Paging => RemotePaging;

        public Action<AdaGrid, DataTable> OnDataLoaded { get; private set; }
        public ReportDef WithOnDataLoaded(Action<AdaGrid, DataTable> action)
        {
            OnDataLoaded = action;
            return this;
        }

        /// <summary>
        /// Menu entries of the report; the same text again replaces the earlier entry.
        /// </summary>
        public IDictionary<string, ButtonEvent> Events { get; } = new Dictionary<string, ButtonEvent>();
        public ReportDef Event(string name, Action<ActionArgs> action)
        {
            // The entry's Name is the text after RemoveVietnamese with all spaces removed, while
            // Text keeps the original wording for display.
            Events[name] = new ButtonEvent() {
                Name = name.RemoveVietnamese().Replace(" ", ""),
                Text = name,
                Action = action
            };
            return this;
        }

        public Action<Form, DataSet> OnPrintDataSet { get; private set; }

        /// <summary>
        /// Chuẩn bị DataSet tùy ý cho báo cáo in đặc biệt.
        /// Callback được gọi trước khi mở frmReport.ShowReport.
        /// </summary>
        public ReportDef WithOnPrintDataSet(Action<Form, DataSet> action)
        {
            OnPrintDataSet = action;
            return this;
        }

        [Obsolete("Chỉ chạy trên SydaraFormBaoCao (AdaGrid), báo cáo nay luôn mở bằng SydaraBaoCao.", true)]
        public ReportDef WithOnExport(Func<AdaGrid, DataTable> action, Action<System.Windows.Forms.Form, DataTable> headerAction = null)
        {
            OnExport = action;
            OnExportHeader = headerAction;
            return this;
        }

        // ===================== PRINT ===================== //
        public void Print(System.Windows.Forms.Form form, AdaGrid g)
        {
            // Both Print overloads differ only in the grid type and hand its Table to the same
            // routine.
            PrintTable(form, g.Table);
        }

        public void Print(System.Windows.Forms.Form form, FlatGrid g)
        {
            PrintTable(form, g.Table);
        }

        private void PrintTable(System.Windows.Forms.Form form, DataTable table)
        {
            var def = this;
            // With no store procedure or no table, nothing is printed and no error is raised.
            if (string.IsNullOrEmpty(def.StoreName) || table == null) return;

            // When a date getter is not set, the range defaults to one month before now for the
            // start and one day after now for the end.
            var dtFind = ReportUtils.GetDtFind(def.getTuNgay != null ? def.getTuNgay() : DateTime.Now.AddMonths(-1), def.getDenNgay != null ? def.getDenNgay() : DateTime.Now.AddDays(1));
            var ds = new DataSet();

            // 1. Add Grid Data
            var dt = table.Copy();
            dt.TableName = "dtInfo";
            ds.Tables.Add(dt);
            ds.Tables.Add(dtFind);

            // 2. Populate readable combo selections for report/paper footers.
            var filterManager = (form as IBangKeForm)?.FilterManager ?? (form as IBaoCaoForm)?.FilterManager;
            filterManager?.FillSelectedComboNames(dtFind);

            // 3. Custom Find Callback
            if (def != null && def.OnDtFind != null)
                def.OnDtFind(form, dtFind);

            // 4. Optional DataSet hook for reports that need multiple datasets/custom sheets.
            def.OnPrintDataSet?.Invoke(form, ds);

            // 5. Show
            frmReport.ShowReport(form, ds, def.FormName);
        }

        // ===================== EXPORT ===================== //
        public void Export(string formName, System.Windows.Forms.Form form, System.ComponentModel.IContainer components, System.Windows.Forms.Button btn, FlatGrid g, DataTable dtMaster = null, DataTable dtItems = null)
        {
            // The FlatGrid and AdaGrid overloads differ only in the template preparer and
            // grid-copy function they hand to ExportCore.
            ExportCore(
                formName,
                form,
                components,
                btn,
                (code, title) => ExportUtils.PrepareTemplate(g, code, title),
                () => FlatReportProcessor.GetCopyTableGrid(g),
                dtMaster,
                dtItems);
        }

        // ===================== EXPORT ===================== //
        public void Export(string formName, System.Windows.Forms.Form form, System.ComponentModel.IContainer components, System.Windows.Forms.Button btn, AdaGrid g, DataTable dtMaster = null, DataTable dtItems = null)
        {
            ExportCore(
                formName,
                form,
                components,
                btn,
                (code, title) => ExportUtils.PrepareTemplate(g, code, title),
                () => ReportProcessor.GetCopyTableGrid(g),
                dtMaster,
                dtItems);
        }

        private void ExportCore(
            string formName,
            System.Windows.Forms.Form form,
            System.ComponentModel.IContainer components,
            System.Windows.Forms.Button btn,
            Func<string, string, string> prepareTemplate,
            Func<DataTable> copyGridTable,
            DataTable dtMaster,
            DataTable dtItems)
        {
            // The date range is fixed once, when the export is requested; the menu handlers below
            // use these values even if they run later.
            DateTime TuNgay = DateTime.Now.AddMonths(-1);
            DateTime DenNgay = DateTime.Now.AddDays(1);
            if (getTuNgay != null) TuNgay = getTuNgay();
            if (getDenNgay != null) DenNgay = getDenNgay();

            // Excel templates are looked up under the form name followed by "_Excel"; whether any
            // exist decides between a direct export and a choice menu.
            var reports = ReportUtils.LoadReports($"{formName}_Excel").ToList();

            if (reports.Count <= 0)
            {
                // With no templates, the export starts at once using the template formName +
                // ".xlsx", and the form text serves as both the title and the file prefix.
                string path = prepareTemplate(formName + ".xlsx", form.Text);
                // Rows passed in through dtItems take precedence over a copy of the grid; each
                // export gets its own copy, so the task does not share a table with the form.
                DataTable dtTask = dtItems?.Copy() ?? copyGridTable();
                
                ExportTaskManager.Instance.StartExport(
                    form.Text, 
                    form.Text, // fileprefix
                    path, 
                    dtTask, 
                    dtMaster?.Copy(),         
                    TuNgay, 
                    DenNgay);
            }
            else
            {
                var eventMenu = new List<ButtonEvent>();
                foreach (ReportItem entry in reports)
                {
                    // Each menu entry keeps its own template: since C# 5 the foreach variable is a
                    // new variable on each pass, so each handler uses its own entry's Code and
                    // Name.
                    eventMenu.Add(new ButtonEvent() { Name = entry.Code, Text = entry.Name, Handler = (ctx) =>
                    {
                        string path = prepareTemplate(entry.Code, entry.Name);
                        // The copy is made only when the entry is clicked, so it reflects the grid
                        // at that moment rather than when the menu was built.
                        DataTable dt = dtItems?.Copy() ?? copyGridTable();

                        ExportTaskManager.Instance.StartExport(
                            form.Text, 
                            entry.Name, // fileprefix
                            path, 
                            dt, 
                            dtMaster?.Copy(),
                            TuNgay, 
                            DenNgay);

                    } });
                }

                // The menu is created on the form's components container and then shown on the
                // export button.
                ContextMenuStrip ctx = UIBuilder.AttachContextMenu(form, components, "", eventMenu);

                UIForms.ShowContextMenu(btn, ctx);
            }
        }
        // ===================== HELPERS ===================== //
        public ReportDef WithMergeCols(params string[] mergeCols)
        {
            if (mergeCols == null) return this;

            foreach (var col in mergeCols)
            {
                // Null or empty names are skipped, and a column already present in another case is
                // not added twice.
                if (!string.IsNullOrEmpty(col) && !MergeCols.Contains(col, StringComparer.OrdinalIgnoreCase))
                    MergeCols.Add(col);
            }

            return this;
        }
        public ReportDef WithGroupBy(params string[] groupCols)
        {
            // Replaces any earlier grouping rather than adding to it. The first column also
            // becomes OrderBy, so at least one column must be passed.
            GroupByCols = new List<string>();
            GroupByCols.AddRange(groupCols);

            // Có StopGroup thì mới cần OrderByCols
            OrderBy = groupCols[0];

            return this;
        }
        /// <summary>
        /// Dung cho kiểu pivot
        /// </summary>
        public ReportDef WithSubTotalCols(params string[] sumOn)
        {
            // A null or empty list leaves AggCols unchanged; otherwise each column is set to Sum,
            // replacing any aggregate it already had.
            if (sumOn == null || sumOn.Length == 0) return this;

            foreach (var col in sumOn)
            {
                AggCols[col] = AggregateEnum.Sum;
            }

            return this;
        }
        public ReportDef WithAggCol(string col, AggregateEnum agg)
        {
            this.AggCols[col] = agg;
            return this;
        }
        public ReportDef ParseGrantTotalSum(DataRow row)
        {
            var col = CoreCols.GetString(tblsys_Param.GridGrantTotalSumOn, row);
            // The stored value lists the columns separated by commas.
            if (!string.IsNullOrEmpty(col)) WithSubTotalCols(col.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray());
            return this;
        }

        public QuickEditDef QuickEdit { get; private set; }

        public ReportDef WithQuickEdit(string table, params string[] excludeCols)
        {
            if (string.IsNullOrWhiteSpace(table)) throw new ArgumentException("Quick edit table is required.", nameof(table));

            // The table name is trimmed. Exclusions build up over repeated calls, because
            // AddExcludes only ever adds to the set.
            EnsureQuickEdit().Table = table.Trim();
            QuickEdit.AddExcludes(excludeCols);
            return this;
        }

        public ReportDef WithQuickEditField(string column, Action<WelteRex.DbExecutor, QuickEditArgs> save, QuickEditType? type = null)
        {
            if (string.IsNullOrWhiteSpace(column)) throw new ArgumentException("Quick edit column is required.", nameof(column));
            if (save == null) throw new ArgumentNullException(nameof(save));

            // The column is trimmed and the dictionary ignores case, so a second field for the
            // same column replaces the first. Called before WithQuickEdit, it creates the
            // definition with no table yet.
            EnsureQuickEdit().CustomFields[column.Trim()] = new QuickEditCustomField
            {
                Save = save,
                Type = type
            };
            return this;
        }

        /// <summary>
        /// Creates the quick-edit definition on first use, so the table, the exclusions and the
        /// custom fields can be set in any order.
        /// </summary>
        private QuickEditDef EnsureQuickEdit()
        {
            if (QuickEdit == null) QuickEdit = new QuickEditDef();
            return QuickEdit;
        }

        /// <summary>
        /// New with a title; an empty title keeps the title looked up by ReportKey.
        /// </summary>
        public static ReportDef New(string reportName, string title)
        {
            return New(reportName).WithTitle(title);
        }

        // N0: true shows the value as grouped whole numbers (format "N0"); false leaves it unformatted.
        public ReportDef WithSummaryBlock(string title, string color, Func<IBaoCaoForm, object> getValue, bool N0, IconChar icon = IconChar.None)
            => WithSummaryBlock(title, color, getValue, N0 ? "N0" : "", icon);
    }

    /// <summary>
    /// Settings for one summary card, filled in by WithSummaryBlock; GetValue supplies the value
    /// and Format is applied when it is shown.
    /// </summary>
    public class SummaryBlockDef
    {
        public string Title { get; set; }
        public string Color { get; set; }
        public string Format { get; set; }
        public Func<IBaoCaoForm, object> GetValue { get; set; }
        public IconChar Icon { get; set; } = IconChar.None;
        public bool ShowIconBackground { get; set; } = false; 
        public CardLayoutMode LayoutMode { get; set; } = CardLayoutMode.SingleRow;
    }

    /// <summary>
    /// Quick-edit settings for one table; ExcludeCols and CustomFields both compare column names
    /// without case.
    /// </summary>
    public class QuickEditDef
    {
        public string Table { get; internal set; }
        public HashSet<string> ExcludeCols { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, QuickEditCustomField> CustomFields { get; } = new Dictionary<string, QuickEditCustomField>(StringComparer.OrdinalIgnoreCase);

        internal void AddExcludes(IEnumerable<string> cols)
        {
            if (cols == null) return;
            foreach (var col in cols)
            {
                // Blank names are skipped and the others trimmed, so " A " and "a" count as the
                // same exclusion.
                if (!string.IsNullOrWhiteSpace(col)) ExcludeCols.Add(col.Trim());
            }
        }
    }

    /// <summary>
    /// Custom save for one column, run with a DbExecutor and the edit's arguments; a null Type
    /// leaves the type unset.
    /// </summary>
    public class QuickEditCustomField
    {
        public Action<WelteRex.DbExecutor, QuickEditArgs> Save { get; set; }
        public QuickEditType? Type { get; set; }
    }

    /// <summary>
    /// Describes one cell edit: the key column and key value of the row, the edited column and its
    /// caption, the old and new values, and the DataRow itself.
    /// </summary>
    public class QuickEditArgs
    {
        public string KeyColumn { get; set; }
        public string Key { get; set; }
        public string Column { get; set; }
        public string Caption { get; set; }
        public object OldValue { get; set; }
        public object NewValue { get; set; }
        public DataRow Row { get; set; }
    }

    /// <summary>
    /// Schema facts for one column: its SQL type name, length, precision and scale, and whether it
    /// is nullable, identity, computed or part of the primary key.
    /// </summary>
    public class QuickEditColumnInfo
    {
        public string ColumnName { get; set; }
        public string TypeName { get; set; }
        public short MaxLength { get; set; }
        public byte Precision { get; set; }
        public byte Scale { get; set; }
        public bool IsNullable { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsComputed { get; set; }
        public bool IsPrimaryKey { get; set; }
    }

    /// <summary>
    /// One editable column, combining its type, its null and length limits, its schema info and an
    /// optional custom save entry.
    /// </summary>
    public class QuickEditField
    {
        public string Column { get; set; }
        public QuickEditType Type { get; set; }
        public bool AllowNull { get; set; }
        public int MaxLength { get; set; }
        public bool IsInteger { get; set; }
        public QuickEditColumnInfo Info { get; set; }
        public QuickEditCustomField Custom { get; set; }
    }
}
