/*
 * Holds one report's definition: its stored procedures, grid and form names, filter parameters,
 * aggregates, grouping, summary cards and callbacks. A definition is built either by Parse from a
 * parameter row or by New, then shaped with chained With… calls, each of which changes this
 * instance and returns it. Forms read the resulting settings to load data; Print then packs the
 * grid contents and filter values into a DataSet for the report viewer, and Export either starts a
 * direct Excel export or shows a menu of the form's Excel templates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using MetroFramework.Controls;
using PrineVo.Module.Reports;

namespace PrineVo.Reports
{
    public class ReportDef : ParameterBase<ReportDef>
    {
        public string ReportKey { get; private set; }
        public string FormName { get; private set; }
        /// <summary>
        /// Falls back to I18n.GetTileText(ReportKey) when no title was set, so a null or empty
        /// title from Parse or WithTitle yields the translated text for the key.
        /// </summary>
        public string ReportTitle
        {
            get
            {
                if (!string.IsNullOrEmpty(_ReportTitle))
                {
                    return _ReportTitle;
                }
                return I18n.GetTileText(ReportKey);
            }
            private set
            {
                this._ReportTitle = value;
            }
        }
        public string LoaiCT { get; set; }
        public string StoreName { get; private set; }
        public bool RemotePaging { get; set; }
        private int? _pageSize;
        /// <summary>
        /// Resolves in three steps: an explicitly set value, then the user's PageSizeServer setting
        /// if positive, then 1000. For example, PageSizeServer 0 with nothing set gives 1000.
        /// </summary>
        public int PageSize
        {
            get
            {
                if (_pageSize.HasValue) return _pageSize.Value;
                int size = UserSetting.Instance.PageSizeServer;
                return size > 0 ? size : 1000; // fallback default
            }
            set => _pageSize = value;
        }

        /// <summary>
        /// Paged-store builders overwrite this with "NgayLap" and a descending order.
        /// </summary>
        public string RemoteSortColumn { get; set; } = "MaHang";
        public bool RemoteSortDescending { get; set; } = false;
        /// <summary>
        /// Name of the procedure that returns totals for remote-paged lists; WithStoreMaster clears
        /// it to "" for non-paged stores.
        /// </summary>
        public string StoreSummary { get; private set; }
        /// <summary>
        /// Both date getters are called by Print without a check, while Export falls back to
        /// default dates when they are null.
        /// </summary>
        public Func<DateTime> getTuNgay { get; set; }
        public Func<DateTime> getDenNgay { get; set; }
        private string _ReportTitle;

        private string gridName;
        /// <summary>
        /// Derived lazily from FormName when no grid name was given, e.g. FormName "frmKho" gives
        /// "frmKho.g"; the derived value is stored, so a later WithForm does not change it.
        /// </summary>
        public string GridName
        {
            get
            {
                if (string.IsNullOrEmpty(gridName) && !string.IsNullOrEmpty(FormName))
                {
                    gridName = FormName + ".g";
                }
                return gridName;
            }
        }
        public string ColColor { get; private set; } = "Color";

        /// <summary>
        /// Set through WithVisibleFromDate and WithVisibleToDate; derived types may also set them.
        /// </summary>
        public bool visibleFromDate { get; protected set; } = true;
        public bool visibleToDate { get; protected set; } = true;
        /// <summary>
        /// Appends names while skipping null or blank entries and any name already present under a
        /// case-insensitive comparison, so "Kho" then "kho" keeps only "Kho". A null array leaves
        /// the list unchanged.
        /// </summary>
        public ReportDef WithSelectedFilterSummary(params string[] parameterNames)
        {
            if (parameterNames == null)
                return this;

            foreach (var parameterName in parameterNames.Where(name => !string.IsNullOrWhiteSpace(name)))
            {
                if (!SelectedFilterSummaryParameters.Any(name => string.Equals(name, parameterName, StringComparison.OrdinalIgnoreCase)))
                {
                    SelectedFilterSummaryParameters.Add(parameterName);
                }
            }
            return this;
        }

        /// <summary>
        /// Each call appends one card; cards keep the order of the calls, and the value delegate
        /// receives the report form when the card is filled.
        /// </summary>
        public ReportDef WithSummaryBlock(string title, string color, Func<SydaraFormBaoCao, object> getValue, string format = "N0", FontAwesome.Sharp.IconChar icon = FontAwesome.Sharp.IconChar.None, bool showIconBackground = false, PrineVo.Controls.CardLayoutMode layoutMode = PrineVo.Controls.CardLayoutMode.SingleRow)
        {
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

        public ReportShowMode ShowMode = ReportShowMode.Gridview;
        public Dictionary<string, C1.Win.C1FlexGrid.AggregateEnum> AggCols { get; private set; } = new Dictionary<string, C1.Win.C1FlexGrid.AggregateEnum>();
        public List<SummaryBlockDef> SummaryBlocks { get; set; } = new List<SummaryBlockDef>();
        public List<string> SelectedFilterSummaryParameters { get; } = new List<string>();

        /// <summary>
        /// Keyed by the column to read, so a second WithShowOnGroup with the same colGet replaces
        /// the first.
        /// </summary>
        public IDictionary<string, GridShowOnGroupOption> ShowOnGroups = new Dictionary<string, GridShowOnGroupOption>();

        public List<string> GroupByCols { get; private set; } = new List<string>();
        public string OrderBy { get; private set; }
        public GridSortOrder SortOrder { get; private set; } = GridSortOrder.Asc;


        public Action<AdaGrid> OnDoubleClick { get; private set; }
        public Action<ReportDef> OnBeforeLoad { get; private set; }
        public Action<Form, DataTable> OnDtFind { get; private set; }
        public Func<AdaGrid, DataTable> OnExport { get; private set; }
        public Action<Form, DataTable> OnExportHeader { get; private set; }

        /// <summary>
        /// Static method to parse a ReportDef from a DataRow.
        /// </summary>
        public static ReportDef Parse(DataRow rowReport)
        {
            // Reads the name, title, store and grid name columns from the parameter row; an empty
            // grid-name column still lets GridName derive a name from FormName.
            ReportDef def = new ReportDef()
            {
                FormName = TalriRo.CoreCols.GetString(TalriRo.tblsys_Param.ParamName, rowReport),
                ReportTitle = TalriRo.CoreCols.GetString(TalriRo.tblsys_Param.ParamTitle, rowReport),
                StoreName = TalriRo.CoreCols.GetString(TalriRo.tblsys_Param.StoreName, rowReport),
                gridName = TalriRo.CoreCols.GetString(TalriRo.tblsys_Param.GridViewName, rowReport)
            };
            def.ShowMode = (ReportShowMode)TalriRo.CoreCols.GetInt(TalriRo.tblsys_Param.ShowMode, rowReport);
            // Columns listed in the grand-total column become Sum aggregates.
            def.ParseGrantTotalSum(rowReport);

            // The system-variable flags add the lang, TuNgay and DenNgay parameters in that order;
            // both date parameters are marked as range parameters, which gives them no filter
            // control of their own.
            int systemVar = TalriRo.CoreCols.GetInt(TalriRo.tblsys_Param.ParamSystemVar, rowReport);
            if (TalriRo.tblsys_Param.HasLang(systemVar))
            {
                def.Add(new ReportParam("lang", SqlDbType.NVarChar, null));
            }
            if (TalriRo.tblsys_Param.HasFromDate(systemVar))
            {
                def.Add(new ReportParamDatePicker("TuNgay") { IsFromDateParam = true });
            }
            if (TalriRo.tblsys_Param.HasToDate(systemVar))
            {
                def.Add(new ReportParamDatePicker("DenNgay") { IsToDateParam = true });
            }

            return def;
        }

        public static ReportDef New(string reportName)
        {
            return new ReportDef() { FormName = reportName };
        }

        public ReportDef WithVisibleFromDate(bool visibleFromdate)
        {
            this.visibleFromDate = visibleFromdate;
            return this;
        }

        public ReportDef WithVisibleToDate(bool visibletodate)
        {
            this.visibleToDate = visibletodate;
            return this;
        }

        public ReportDef WithTitle(string title)
        {
            this.ReportTitle = title;
            return this;
        }

        public ReportDef WithColor(string colColor)
        {
            this.ColColor = colColor;
            return this;
        }

        public ReportDef WithReportKey(string key)
        {
            this.ReportKey = key;
            return this;
        }

        public ReportDef WithStore(string storeName)
        {
            this.StoreName = storeName;
            return this;
        }

        /// <summary>
        /// Must follow the calls that add parameters, because the names are looked up among the
        /// current Parameters case-insensitively. A name that matches nothing, or a parameter
        /// without a control (such as the TuNgay and DenNgay range parameters from Parse), throws
        /// ArgumentException; matches found before the failing name stay marked as required.
        /// </summary>
        public ReportDef WithRequiredSelection(params string[] parameterNames)
        {
            foreach (string name in parameterNames)
            {
                IReportParam param = Parameters.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                if (param == null || !param.HasControl)
                {
                    throw new ArgumentException("Required selection must name an existing control parameter: " + name, nameof(parameterNames));
                }
                param.IsRequired = true;
            }
            return this;
        }

        public ReportDef WithStoreMaster(string storeName = "sp_GetList_Master")
        {
            // The default "sp_GetList_Master" contains no "Paged", so it gives local paging and an
            // empty summary store; a null or blank name switches to the paged dynamic procedure
            // instead. The "Paged" check is case-sensitive.
            this.StoreName = string.IsNullOrWhiteSpace(storeName) ? "sp_GetList_Master_Paged_Dynamic" : storeName;
            this.RemotePaging = this.StoreName.Contains("Paged");
            if (this.RemotePaging)
            {
                this.RemoteSortColumn = "NgayLap";
                this.RemoteSortDescending = true;
                this.StoreSummary = "sp_GetList_Master_Summary";
            }
            else
            {
                this.StoreSummary = "";
            }
            return this;
        }

        /// <summary>
        /// Always turns on remote paging; the system flags ColorItem or SizeItem choose the
        /// color/size variants of both the default list procedure and the summary procedure, while
        /// an explicit storeName replaces only the list procedure.
        /// </summary>
        public ReportDef WithStoreDetail(string storeName = null)
        {
            bool hasColorSize = ThamSoHeThong.GetBool("ColorItem", false) || ThamSoHeThong.GetBool("SizeItem", false);

            this.StoreName = string.IsNullOrWhiteSpace(storeName) ? (hasColorSize ? "sp_GetList_Detail_ColorSize_Paged_Dynamic" : "sp_GetList_Detail_Paged_Dynamic") : storeName;
            this.RemotePaging = true;
            this.RemoteSortColumn = "NgayLap";
            this.RemoteSortDescending = true;
            this.StoreSummary = hasColorSize ? "sp_GetList_Detail_ColorSize_Summary" : "sp_GetList_Detail_Summary";
            return this;
        }

        public ReportDef WithStoreSummary(string storeName = "sp_GetList_Detail_Summary")
        {
            this.StoreSummary = storeName;
            return this;
        }

        public ReportDef ViewMode(ReportShowMode viewMode)
        {
            this.ShowMode = viewMode;
            return this;
        }

        public ReportDef WithShowOnGroup(string colSet, string colGet, int level = 1)
        {
            // Ignored when either column name is null or empty.
            if (string.IsNullOrEmpty(colSet) || string.IsNullOrEmpty(colGet)) return this;

            ShowOnGroups[colGet] = new GridShowOnGroupOption
            {
                ColToSet = colSet,
                ColToGet = colGet,
                Level = level
            };
            return this;
        }

        public ReportDef WithOrder(string col, GridSortOrder sort = GridSortOrder.Asc)
        {
            this.OrderBy = col;
            this.SortOrder = sort;
            return this;
        }
        public ReportDef WithGrid(string gridView)
        {
            this.gridName = gridView;
            return this;
        }
        public ReportDef WithForm(string formName)
        {
            this.FormName = formName;
            return this;
        }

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

        public ReportDef WithOnDtFind(Action<Form, DataTable> action)
        {
            this.OnDtFind = action;
            return this;
        }

        public ReportDef WithOnExport(System.Func<AdaGrid, System.Data.DataTable> action, Action<Form, DataTable> headerAction = null)
        {
            this.OnExport = action;
            this.OnExportHeader = headerAction;
            return this;
        }

        /// <summary>
        /// Splits the comma list, trims each piece and drops empty pieces, so "TienHang, ,SoLuong"
        /// adds Sum for TienHang and SoLuong.
        /// </summary>
        public ReportDef ParseGrantTotalSum(DataRow row)
        {
            string sumOn = TalriRo.CoreCols.GetString(TalriRo.tblsys_Param.GridGrantTotalSumOn, row);
            if (!string.IsNullOrEmpty(sumOn))
            {
                WithSubTotalCols(sumOn.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray());
            }
            return this;
        }
        /// <summary>
        /// Replaces any earlier grouping and expects at least one column; the first column also
        /// becomes OrderBy, overriding an earlier WithOrder.
        /// </summary>
        public ReportDef WithGroupBy(params string[] groupCols)
        {
            GroupByCols = new List<string>();
            GroupByCols.AddRange(groupCols);

            OrderBy = groupCols[0];
            return this;
        }

        /// <summary>
        /// Adds Sum aggregates for the given columns.
        /// </summary>
        public ReportDef WithSubTotalCols(params string[] sumOn)
        {
            // Sets Sum for each column, replacing any aggregate an earlier WithAggCol gave the
            // same column.
            if (sumOn == null || sumOn.Length == 0) return this;
            foreach (var colName in sumOn)
            {
                AggCols[colName] = C1.Win.C1FlexGrid.AggregateEnum.Sum;
            }
            return this;
        }

        /// <summary>
        /// Adds arbitrary aggregate config.
        /// </summary>
        public ReportDef WithAggCol(string col, C1.Win.C1FlexGrid.AggregateEnum agg)
        {
            // The last aggregate set for a column wins.
            AggCols[col] = agg;
            return this;
        }

        public void Print(Form form, AdaGrid g)
        {
            var def = this;
            // Without a store name nothing is printed.
            if (string.IsNullOrEmpty(def.StoreName)) return;


            DataTable dtFind = ReportUtils.GetDtFind(def.getTuNgay(), def.getDenNgay());

            DataSet dataSet = new DataSet();
            // The grid's table is copied and renamed "dtInfo" so the report reads a snapshot of
            // the grid under that name next to the filter table.
            DataTable dt = g.Table.Copy();
            dt.TableName = "dtInfo";
            dataSet.Tables.Add(dt);
            dataSet.Tables.Add(dtFind);
            // The filter manager comes from whichever of the two report form types the form is;
            // for any other form this is null and the selected combo names are not filled in.
            ReportFilterManager fm = (form as SydaraFormBangKe)?.FilterManager ?? (form as SydaraFormBaoCao)?.FilterManager;
            fm?.FillSelectedComboNames(dtFind);

            // Runs after the combo names are filled, so the callback sees them and can add or
            // change values before the viewer opens.
            def.OnDtFind?.Invoke(form, dtFind);
            frmReport.ShowReport(form, dataSet, def.FormName);
        }

        public void Export(string formName, Form form, IContainer components, System.Windows.Forms.Button btn, AdaGrid g, DataTable dtMaster = null, DataTable dtItems = null)
        {
            // Default range is one month back to tomorrow, used only when the matching getter is
            // not set.
            DateTime TuNgay = DateTime.Now.AddMonths(-1);
            DateTime DenNgay = DateTime.Now.AddDays(1);

            if (getTuNgay != null) TuNgay = getTuNgay();
            if (getDenNgay != null) DenNgay = getDenNgay();

            // Templates are looked up under the form name plus "_Excel"; with none found, the grid
            // is exported directly with a template named after the form and the form's caption as
            // title.
            var reports = ReportUtils.LoadReports(formName + "_Excel").ToList();
            if (reports.Count <= 0)
            {
                var templateFile = PrineVo.ImportExport.ExportUtils.PrepareTemplate(g, formName + ".xlsx", form.Text);
                // Exports the passed item table when given, otherwise a copy of the grid's table;
                // the master table is copied when present.
                DataTable dtx = dtItems?.Copy() ?? ReportProcessor.GetCopyTableGrid(g);
                PrineVo.ImportExport.ExportTaskManager.Instance.StartExport(form.Text, form.Text, templateFile, dtx, dtMaster?.Copy(), TuNgay, DenNgay);
                return;
            }

            // One menu button per template; each handler copies the tables when clicked, but the
            // dates are the ones read when Export ran.
            var buttons = new List<ButtonEvent>();
            foreach (var entry in reports)
            {
                buttons.Add(new ButtonEvent()
                {
                    Name = entry.Code,
                    Text = entry.Name,
                    Handler = (e) =>
                    {
                        var templateFile = PrineVo.ImportExport.ExportUtils.PrepareTemplate(g, entry.Code, entry.Name);
                        DataTable cleanTable = dtItems?.Copy() ?? ReportProcessor.GetCopyTableGrid(g);

                        PrineVo.ImportExport.ExportTaskManager.Instance.StartExport(form.Text, entry.Name, templateFile, cleanTable, dtMaster?.Copy(), TuNgay, DenNgay);
                    }
                });
            }

            var contextMenu = PrineVo.Forms.UIBuilder.AttachContextMenu(form, components, "", buttons);
            UIForms.ShowContextMenu(btn, contextMenu);
        }
    }
}
