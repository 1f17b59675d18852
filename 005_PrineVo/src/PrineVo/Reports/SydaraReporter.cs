/*
 * Connects report definitions to WinForms screens. It opens the FastReport designer on a report
 * file with a DataSet registered, and builds filter-panel controls from a ReportDef's parameters.
 * It loads grid data from the report's stored procedure or query, with optional paging or a sync
 * adapter. It also exports grid data to xlsx templates and prints through a report form. The
 * normal order is Setup, which builds controls and grid options, then LoadData. LoadData uses
 * GetParams, which finds each filter control by its ControlName, so the controls must exist on the
 * form before data is loaded.
 */
using ValvaTix;
using Transitions;
using PrineVo;
using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using FastReport;
using FastReport.Data;
using FastReport.Design.StandardDesigner;
using FastReport.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Module.Reports;
using PrineVo.ImportExport;
using PrineVo.Module;
using System.ComponentModel;


namespace PrineVo.Reports
{
    public static class SydaraReporter
    {
		/// <summary>
		/// Shared logger; LoadData logs timings and sync failures, FetchData logs paging counts,
		/// and GetTableKH logs lookup errors.
		/// </summary>
		public static readonly NLog.Logger log = NLog.LogManager.GetLogger("SydaraReporter");

		/// <summary>
		/// Hiển thị report designer từ DataSet
		/// </summary>
		/// <param name="reportName">Tên báo cáo</param>
		/// <param name="sources">DataSet chứa các bảng</param>
		public static void ShowReportDesigner(string reportName, DataSet sources) {
			// FastReport's Config is static, so this button set and the ribbon flag apply to every
			// preview or designer opened later in the process, not only this one.
			Config.PreviewSettings.Buttons = PreviewButtons.Print | PreviewButtons.Open | PreviewButtons.Save | PreviewButtons.Email |
											   PreviewButtons.Find | PreviewButtons.Zoom | PreviewButtons.Outline |
											   PreviewButtons.PageSetup | PreviewButtons.Edit | PreviewButtons.Watermark |
											   PreviewButtons.Navigator | PreviewButtons.Close | PreviewButtons.CopyPage |
											   PreviewButtons.DeletePage;
			Config.UseRibbon                   = true;
			// TopLevel false with no border and Fill docking lets the designer be hosted inside
			// the main window's tab, which AddTabForm does at the end.
			DesignerForm designerForm          = new DesignerForm
			{
				Dock        = DockStyle.Fill,
				TopLevel    = false,
				TopMost     = true,
				FormBorderStyle = FormBorderStyle.None
			};
			designerForm.Designer.UIStyle = UIStyle.Office2003;
			designerForm.Icon             = Properties.Resources.logo;
			var reportFile = ReportFiles.GetReportFile(reportName);
			// The backup runs before Load, so a copy of the file on disk exists before the
			// designer can save over it.
			DoBackupReportFile(reportFile);
			Report report = new Report();
			report.Load(reportFile);
			// RegisterData adds every table of the DataSet, but registered sources start disabled
			// in FastReport; the loop enables each one by its TableName so the report can bind to
			// it.
			report.RegisterData(sources);

			for (int i = 0; i <= sources.Tables.Count - 1; i++) {
				report.GetDataSource(sources.Tables[i].TableName).Enabled = true;
			}

			// Runs before the report is handed to the designer so scripts can reference
			// PrineVo.dll and the "Current" connection carries this application's connection
			// string.
			LoadDll(report);
			designerForm.Designer.Report = report;
			report.Design();

			designerForm.Show();
			TalriRo.MainUI.AddTabForm.Invoke(designerForm);
		}
		/// <summary>
		/// Same loading steps as ShowReportDesigner, but the designer is a normal resizable window
		/// and UseRibbon is not set here; the form is returned unshown, so the caller decides how
		/// to display it.
		/// </summary>
		public static Form GetReportDesignerForm(string reportName, DataSet sources)
		{
			Config.PreviewSettings.Buttons = PreviewButtons.Print | PreviewButtons.Open | PreviewButtons.Save | PreviewButtons.Email |
											   PreviewButtons.Find | PreviewButtons.Zoom | PreviewButtons.Outline |
											   PreviewButtons.PageSetup | PreviewButtons.Edit | PreviewButtons.Watermark |
											   PreviewButtons.Navigator | PreviewButtons.Close | PreviewButtons.CopyPage |
											   PreviewButtons.DeletePage;
			DesignerForm designerForm          = new DesignerForm
			{
				MinimizeBox     = true,
				MaximizeBox     = true,
				Dock            = DockStyle.None,
				WindowState     = FormWindowState.Normal,
			};
			designerForm.Designer.UIStyle = UIStyle.Office2003;
			designerForm.Icon             = Properties.Resources.logo;
			var reportFile = ReportFiles.GetReportFile(reportName);
			DoBackupReportFile(reportFile);
			Report report = new Report();
			report.Load(reportFile);
			report.RegisterData(sources);

			for (int i = 0; i <= sources.Tables.Count - 1; i++) {
				report.GetDataSource(sources.Tables[i].TableName).Enabled = true;
			}

			LoadDll(report);
			designerForm.Designer.Report = report;
			report.Design();
			return designerForm;
		}

		/// <summary>
		/// Makes sure the report references PrineVo.dll and that it has an MsSqlDataConnection named
		/// "Current" pointing at the application's database.
		/// </summary>
		public static void LoadDll(Report report)
		{
			// ReferencedAssemblies is an array, so it is copied to a list, extended, and assigned
			// back; only that assignment makes the added reference stick.
			var ReferencedAssemblies = new List<string>(report.ReferencedAssemblies);
			if (!ReferencedAssemblies.Contains("PrineVo.dll")) {
				ReferencedAssemblies.Add("PrineVo.dll");
                report.ReferencedAssemblies = ReferencedAssemblies.ToArray();
			}
			// The loop does not stop at the first match, so when a report holds several MS SQL
			// connections, the last one is the one rewritten below and the others keep their
			// settings.
			MsSqlDataConnection conn = null;
			foreach(var item in report.Dictionary.Connections) {
				if(item is MsSqlDataConnection) {
					conn = item as MsSqlDataConnection;
				}
			}
			// A connection is created only when the report has none of this type.
			if(conn == null) {
				conn = new MsSqlDataConnection()
				{
					Alias = "Current",
					Enabled = true
				};
                report.Dictionary.Connections.Add(conn);
			}

			// Overwritten on every call, so a report saved against another database is pointed at
			// the application's database whenever it is opened here; an existing connection is
			// also renamed to "Current".
			conn.ConnectionString = WelteRex.DbConfig.ConnectionString;
            conn.Name = "Current";
        }

		public static void DoBackupReportFile(string reportFile) {

            // Runs through TalriRo.Utils.Run; errors that reach this level are ignored by the
            // catch below.
            void backupReportFile()
            {
                // Candidates are the files in the backup folder whose names start with the report
                // file's name.
                var file = new FileInfo(reportFile);

                string backupDir = ReportUtils.CheckBackupDir();

                var files = Directory.GetFiles(backupDir, file.Name + "*");

                // A new copy is made only when no existing backup has a last-access time at or
                // after the report file's. For example, if the report was last accessed at 10:00,
                // a backup accessed at 09:00 causes a copy, while one accessed at 10:30 prevents
                // it.
                if (files.Where(f => {
                    var info = new FileInfo(f);
                    return info.Name.StartsWith(file.Name) && info.LastAccessTime >= file.LastAccessTime;
                }).Count() <= 0)
                {
                    // The backup name is the report file name plus "_" and a yyyyMMdd_HHmmss
                    // timestamp, so it still matches the prefix search above on the next call.
                    var backupPath = Path.Combine(backupDir, file.Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                    TalriRo.Utils.File.Copy(reportFile, backupPath);
                }
            } 
            // Any exception that escapes Run is swallowed, so a failed backup never stops the
            // designer from opening.
            try {
                TalriRo.Utils.Run(backupReportFile);
            }
            catch { }
        }

		/// <summary>
		/// Lấy ReportDef từ store (cache hoặc DB)
		/// </summary>
		public static ReportDef Get(string reportKey)
        {
            // Delegates to SydaraReportStore.Get; any caching is decided there.
            return SydaraReportStore.Get(reportKey);
        }


        /// <summary>
        /// A null report returns null before the form is touched. Otherwise layout is suspended
        /// while the title, grid options and filter controls are set, then resumed once.
        /// </summary>
        public static ReportDef Setup(ReportDef report, SydaraFormBaoCao form, AdaGrid g)
        {
            // nếu ko cung cấp ... return
            if (report == null)
            {
                return null;
            }
            form.SuspendLayout();

            form.Text = report.ReportTitle;

            // setup grid
            BindGridOptions(report, g);
            // setup controls
            SetupControls(report, form.pnlFilter);

            form.ResumeLayout();
            return report;
        }
        /// <summary>
        /// Grouping, aggregates and ordering are applied only when the report defines them;
        /// ShowOnGroups and single-column sorting are applied on every call.
        /// </summary>
        public static ReportDef BindGridOptions(this ReportDef report, AdaGrid g)
        {
            if (report == null) return report;
            if (report.GroupByCols != null)
            {
                g.GroupBy(report.GroupByCols.ToArray());
            }
            if (report.AggCols != null)
            {
                g.WithAggCols(report.AggCols);
            }
            if (!string.IsNullOrEmpty(report.OrderBy))
            {
                g.Options.WithOrder(report.OrderBy, report.SortOrder);
            }
            g.ShowOnGroups(report.ShowOnGroups);
            g.AllowSorting = AllowSortingEnum.SingleColumn;
            return report;
        }

        /// <summary>
        /// Lays filter controls out vertically in two passes. The first pass builds and adds each
        /// control and records it under the parameter's Name, where a later parameter with the same
        /// Name replaces the entry. The second pass calls BindControl with the full dictionary, so
        /// a parameter can link to a control created after its own.
        /// </summary>
        public static void SetupControls(this ReportDef report, Control pnlFilter)
        {
            pnlFilter.SuspendLayout();
            int currentYPos = 10;
            int currentXPos = 16;
            int currentWidth = 548;
            int currentHeight = 25;
            var form = pnlFilter.FindForm();
            var dicControls = new Dictionary<string, Control>();
            Control result;
            foreach (var item in report.Parameters)
            {
                if (item.HasControl)
                {
                    ((ReportParamBase)item).form = form;
                    result = item.BuildControl();
                    if (result != null)
                    {
                        result.Name = item.ControlName;
                        result.BackColor = Color.White;
                        // Each control is placed 26 px below the previous control's top. The first
                        // lands at y 36, the next at 62, then 88, and with a height of 25 this
                        // leaves a 1 px gap. Check boxes are shifted right by LabelWidth.
                        result.Location = new Point(currentXPos, currentYPos + 26);
                        if (result is AdaCheckBox) {
                            result.Location = new Point(currentXPos + item.LabelWidth, currentYPos + 26);
                        }
						currentYPos = result.Location.Y;
                        result.Size = new Size(currentWidth, currentHeight);
                        result.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        result.Visible = true;
                        pnlFilter.Controls.Add(result);
                        ((ReportParamBase)item).ControlAdded(result);
                        dicControls[item.Name] = result;
                    }
                }
            }
            foreach (var item in report.Parameters)
            {
                if (item.HasControl && item is ReportParamBase param && dicControls.TryGetValue(item.Name, out var ctrl))
                {
                    param.BindControl(dicControls, ctrl);
                }
            }
            // The panel height is set to 600 whatever the number of controls.
            pnlFilter.Height = 600;
            pnlFilter.ResumeLayout();
        }

        /// <summary>
        /// A variant of SetupControls that calls BuildControl(true) and sizes controls to the panel
        /// width minus 5 and 52 px tall. The next control starts 50 px below the current control's
        /// Y, plus an 8 px offset. The first lands at y 10 and the second at 68.
        /// </summary>
        public static void SetupControlsHorizontal(this ReportDef report, Control pnlFilter)
        {
            pnlFilter.SuspendLayout();
            int currentYPos = 2;
            int currentXPos = 0;
            int currentWidth = pnlFilter.Width - 5;
            int currentHeight = 50;
            var form = pnlFilter.FindForm();
            var dicControls = new Dictionary<string, Control>();
            Control result;
            foreach (var item in report.Parameters)
            {
                if (item.HasControl)
                {
                    ((ReportParamBase)item).form = form;
                    result = item.BuildControl(true);
                    if (result != null)
                    {
                        result.Name = item.ControlName;
                        result.BackColor = Color.White;
                        result.Location = new Point(currentXPos, currentYPos + 8);
                        if (result is AdaCheckBox)
                        {
                            result.Location = new Point(currentXPos + item.LabelWidth, currentYPos + 26);
                        }
                        currentYPos = result.Location.Y + currentHeight;
                        result.Size = new Size(currentWidth, currentHeight + 2);
                        result.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        result.Visible = true;
                        pnlFilter.Controls.Add(result);
                        ((ReportParamBase)item).ControlAdded(result);
                        dicControls[item.Name] = result;
                    }
                }
            }
            foreach (var item in report.Parameters)
            {
                if (item.HasControl && item is ReportParamBase param && dicControls.TryGetValue(item.Name, out var ctrl))
                {
                    param.BindControl(dicControls, ctrl);
                }
            }
            pnlFilter.Height = 600;
            pnlFilter.ResumeLayout();
        }


        /// <summary>
        /// Works from a bare parameter list, with controls as wide as the panel minus 10 and 26 px
        /// tall. It sets no BackColor, and it sums the control heights in controlHeight, starting
        /// from 5, to decide whether the panel must grow.
        /// </summary>
        public static void SetupControl(this Control pnlFilter, List<IReportParam> parameters)
        {
            pnlFilter.SuspendLayout();
            int currentYPos = 5;
            int currentXPos = 5;
            int currentWidth = pnlFilter.Width - 10;
            int currentHeight = 26;
            var form = pnlFilter.FindForm();
            int controlHeight = 5;
            var dicControls = new Dictionary<string, Control>();
            Control result;
            foreach (var item in parameters)
            {
                if (item.HasControl)
                {
                    ((ReportParamBase)item).form = form;
                    result = item.BuildControl();
                    if (result != null)
                    {
                        result.Location = new Point(currentXPos, currentYPos + 26);
                        if (result is AdaCheckBox)
                        {
                            result.Location = new Point(currentXPos + item.LabelWidth, currentYPos + 26);
                        }
                        result.Name = item.ControlName;
                        currentYPos = result.Location.Y;
                        result.Size = new Size(currentWidth, currentHeight);
                        result.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        result.Visible = true;
                        pnlFilter.Controls.Add(result);
                        controlHeight += result.Height;
                        ((ReportParamBase)item).ControlAdded(result);
                        dicControls[item.Name] = result;
                    }
                }
            }
            foreach (var item in parameters)
            {
                if (item.HasControl && item is ReportParamBase param && dicControls.TryGetValue(item.Name, out var ctrl))
                {
                    param.BindControl(dicControls, ctrl);
                }
            }
            // The height grows by the summed height plus 50 rather than being set to it. With a
            // 100 px panel, three 26 px controls give 83 and no change, while five give 135, so
            // the height becomes 100 + 185 = 285.
            if (controlHeight > pnlFilter.Height)
            {
                pnlFilter.Height += controlHeight + 50;
            }
            pnlFilter.ResumeLayout();
        }

        static string BuildParamName(string Name)
        {
            return Name.StartsWith("@") ? Name : $"@{Name}";
        }

		/// <summary>
		/// The custom reports of a module (report headers in sys_Param shown as a list), report
		/// code to title; a code listed twice keeps its last title.
		/// </summary>
		public static IDictionary<string, string> GetButtonItems(SydaraModType module)
		{
			var items = new Dictionary<string, string>();
			// The module is matched by its enum name, passed as NVarChar; only rows with ParamType
			// 1 and a ShowMode other than 1 are listed.
			foreach (var item in Db.Query<CodeNameItem>(@"select distinct Code=ParamName,Name=ParamTitle from sys_Param 
where ParamType=1 and ShowMode<>1 and ModuleName=@ModuleName", "@ModuleName", SqlDbType.NVarChar, module.ToString()))
			{
				items[item.Code] = item.Name;
			}
			return items;
		}

		public static void LoadData(ReportDef report, SydaraFormBaoCao form, AdaGrid g)
		{
			// Uses the form's own date range editors as the from and to dates.
			report.LoadData(form, g, form.dtpTuNgay, form.dtpDenNgay);
		}
		/// <summary>
		/// Grid redraw is turned off while loading and restored in finally, so the grid repaints
		/// and the elapsed time is logged even when fetching throws.
		/// </summary>
		public static void LoadData(this ReportDef report, Form form, AdaGrid g, SydaraDateRangeEditorStartValue dtpTuNgay, SydaraDateRangeEditorEndValue dtpDenNgay)
		{
			if (report == null) return;


            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

			bool isInCache = false;

			try {
				// The date editors' visibility follows the report flags before GetParams reads
				// their values.
				dtpTuNgay.Visible = report.visibleFromDate;
				dtpDenNgay.Visible = report.visibleToDate;
				g.Redraw = false;
				report.OnBeforeLoad?.Invoke(report);
				List<object> p = report.GetParams(form, dtpTuNgay, dtpDenNgay);

				object data = null;
				// Only list forms (SydaraFormBangKe) whose report has an Adapter try the sync
				// path. A failure there is logged and leaves data null, which falls through to
				// FetchData.
				if(form is SydaraFormBangKe && report.Adapter != null) {
					try {
						data = PrineVo.Sync.SyncManager.LoadGridData(report.Adapter, PrineVo.Sync.LoadGridContext.FromArgs(p));
					}
					catch (Exception exRpt) {
						log.Error("[{0}] Load grid error: {1}", report.Adapter.EntityType, exRpt.Message);
					}
				}
				// OnDataLoaded fires only for data fetched from the database as a DataTable, never
				// for sync results; isInCache records which path supplied the grid.
				if(data == null) {
					data = report.FetchData(form, dtpTuNgay, dtpDenNgay);
					if (data is DataTable dt) {
						report.OnDataLoaded?.Invoke(g, dt);
					}
				} else {
					isInCache = true;
				}
				g.DataSource = data;
				// Read after rebinding the DataSource; ApplySort picks a default order only when
				// the grid has no sort column at this point.
				string currentSortCol = g.SortColumn == null ? "" : g.SortColumn.Name;
				SortFlags currentSortOrder = g.SortColumn == null ? SortFlags.Ascending : g.SortColumn.Sort;

				ApplySort(form, g, currentSortCol, currentSortOrder);
				g.Options.MergeAllCell = true;
				g.Options.ColColor = report.ColColor;
				g.SetFormatGrid(report.GridName, 0);
			} finally {
				g.Redraw = true;
                stopwatch.Stop();
                log.Info("[{0}] Loaded, inCache={1}, in {2} seconds", report.StoreName, isInCache, stopwatch.Elapsed.TotalSeconds);
            }
        }

		public static List<object> GetParams(this ReportDef report, Form form, SydaraDateRangeEditorStartValue dtpTuNgay, SydaraDateRangeEditorEndValue dtpDenNgay)
		{
			List<object> result = new List<object>();
			FormGetControl getList = null;
            if (form is SydaraFormBaoCao frmBC)
            {
				getList = new FormGetControl(frmBC.GetFilterControl);
            }
			foreach (var item in report.Parameters)
			{
                if (!item.HasControl)
                {
					// A from-date parameter's own DateTime is first pushed into the start editor,
					// unless it is MinValue or MaxValue, which keeps the editor's current date.
					// The value sent is then the editor's SqlValue.
					if(item is ReportParamDatePicker ctr && ctr.IsFromDateParam) {
						result.Add(BuildParamName(item.Name));
						result.Add(item.DbType);
						var val = item.Value;
						if(val is DateTime dt) {
							if (dt != DateTime.MinValue && dt != DateTime.MaxValue) {
								dtpTuNgay.Value = dt;
							}
						}

						result.Add(dtpTuNgay.SqlValue);
						continue;
					} else {
						// To-date parameters always take the end editor's SqlValue; "lang" and
						// "User" take the current request's language and user instead of any
						// stored value.
						if (item is ReportParamDatePicker ctr2 && ctr2.IsToDateParam) {
							result.Add(BuildParamName(item.Name));
							result.Add(item.DbType);
							result.Add(dtpDenNgay.SqlValue);
							continue;
                        } else {
							if(StringUtils.IsEqual("lang", item.Name)) {
								result.Add(BuildParamName(item.Name));
								result.Add(item.DbType);
								result.Add(GlobalRequest.Request.Language);
								continue;
                            } else if (StringUtils.IsEqual("User", item.Name)) {
								result.Add(BuildParamName(item.Name));
								result.Add(item.DbType);
								result.Add(GlobalRequest.Request.User);
								continue;
                            }
						}
                        // A ReportParam with a GetControl callback gets its value from that
                        // callback, called with the report.
                        if (item is ReportParam ctr3 && ctr3.GetControl != null) {
							result.Add(BuildParamName(item.Name));
							result.Add(item.DbType);
							result.Add(ctr3.GetControl(report));
							continue;
						}
					}
                    // Any other control-less parameter is sent only when its Value is not null; a
                    // null value leaves the parameter out entirely.
                    if (item.Value != null)
                    {							
						result.Add(BuildParamName(item.Name));
						result.Add(item.DbType);
						result.Add(item.Value);
					}
                }
                else
                {
                    var c = form.Controls.Find(item.ControlName, true);
                    if (c.Length > 0)
                    {
                        var ctrl = c[0];
                        result.AddRange(item.BuildParameters(ctrl));
                    }
                }
			}
			return result;
		}

		public static object FetchData(this ReportDef report, Form form, SydaraDateRangeEditorStartValue dtpTuNgay, SydaraDateRangeEditorEndValue dtpDenNgay) {
			// Paging applies only to list forms whose report has Paging set; every other case runs
			// StoreName with the GetParams list alone.
			var result = report.GetParams(form, dtpTuNgay, dtpDenNgay);
            if(form is SydaraFormBangKe frm) {
				var page = frm.Page;
                if (report.Paging)
                {
					Stopwatch stopwatch = new Stopwatch();
					stopwatch.Start();
					// "@strFilter" carries the page's search text, or "" when there is none, and
					// is added both to the main parameters and to the count call.
					var countParams = new List<object>
					{                    
						"@strFilter",
						SqlDbType.NVarChar,
						page.Search ?? "",
					};
					result.AddRange(countParams);
                    // A StoreCount that starts with "select" in any letter case runs as a scalar
                    // query. Anything else runs as a procedure whose @Total output parameter is
                    // read back, with 0 used when it cannot be converted. Either way the count
                    // receives only @strFilter, not the report's filters.
                    if (report.StoreCount.ToLower().StartsWith("select")) {
                        string sql = report.StoreCount;
                        int count = Db.QueryScalar<int>(sql, countParams.ToArray());
                        page.Total = count;
                    }
                    else
                    {
                        var totalPara = new SqlParameter("@Total", SqlDbType.Int)
                        {
                            Value = page.Total,
                            Direction = ParameterDirection.Output
                        };
                        countParams.Add(totalPara);

                        Db.FetchTable(report.StoreCount, countParams.ToArray());

                        page.Total = TalriRo.Fields.ToInt(totalPara.Value, 0);
                    }
					stopwatch.Stop();

					// A page index of 0 or below is sent as page 1; for example, PageIndex 0 and
					// PageSize 50 give @Page 1 and @PageSize 50.
					int currentPage = page.PageIndex <= 0 ? 1 : page.PageIndex;
					result.AddRange(new List<object>
					{
						"@Page",
						SqlDbType.Int,
						currentPage,
						"@PageSize",
						SqlDbType.Int,
						page.PageSize
					});
					log.Info("Load data:count {0} in {1} seconds, page {2}, size: {3}", report.StoreName, stopwatch.Elapsed.TotalSeconds, page.PageIndex, page.PageSize);
					return Db.FetchTable(report.StoreName, result.ToArray());
				}
			}
			return Db.FetchTable(report.StoreName, result.ToArray());
		}

		static void ApplySort(Form form, AdaGrid g, string currentSortCol, SortFlags currentSortOrder)
		{
			// An existing grid sort is left alone.
			if (g.SortColumn != null) return;

			try {
				if (!string.IsNullOrEmpty(currentSortCol)) {
					g.Sort(currentSortOrder, g.Cols[currentSortCol].Index);
					return;
				}

				// The fallback order is the OrderBy column from the grid options if present, then
				// "NgayLap", then "NgayHT". If none exists the index ends below 1 and the grid
				// stays unsorted.
				int colIdx = 1;
				if (!string.IsNullOrEmpty(g.Options.OrderBy) && g.Cols.Contains(g.Options.OrderBy)) {
					colIdx = g.Cols[g.Options.OrderBy].Index;
				} else {
					colIdx = g.Cols.Contains("NgayLap") ? g.Cols["NgayLap"].Index : -1;
					if (colIdx < 0) {
						colIdx = g.Cols.Contains("NgayHT") ? g.Cols["NgayHT"].Index : 0;
					}
				}
				if (colIdx < 1) return;
				GridSortOrder colOrder = g.Options.SortOrder;

				// On list forms a non-empty system setting overrides the grid's direction: "ASC"
				// sorts ascending and any other value sorts descending.
				var bcsortAsc = ThamSoHeThong.BangKeSortAsc;
                // kiểm tra bk thì lấy thêm tham số phải bk ko
                if (form is SydaraFormBangKe && !string.IsNullOrEmpty(bcsortAsc))
                {
                    colOrder = StringUtils.IsEqual("ASC", bcsortAsc) ? GridSortOrder.Asc : GridSortOrder.Desc;
                }
                if (colOrder == GridSortOrder.Asc) {
					g.Sort(SortFlags.Ascending, colIdx);
				} else {
					g.Sort(SortFlags.Descending, colIdx);
				}
			} catch (Exception){
			}
		}
		
		/// <summary>
		/// Returns a copy so export never changes the grid's table. When the grid is sorted, the
		/// copy goes through a DataView with "Name asc" or "Name desc" so rows come out in the
		/// order shown. It returns null when the grid has no table.
		/// </summary>
		static System.Data.DataTable GetCopyTableGrid(AdaGrid g)
		{
			var table = g.Table;
			if (table == null) {
				return null;
			}
			table = table.Copy();

			if(g.SortColumn != null) {
				var sortText = g.SortColumn.Name + (g.SortColumn.Sort == SortFlags.Ascending ? " asc" : " desc");
				var view = table.DefaultView;
				view.Sort = sortText;
				return view.ToTable();
			}
			return table;
		}


		public static void DoExport(string formName, SydaraFormBangKe form, IContainer components, Button btn, AdaGrid g, System.Data.DataTable dtMaster = null)
		{
			// Passes the form's own date editors to the general overload.
			DoExport(formName, form, components, form.dtpTuNgay, form.dtpDenNgay, btn, g, dtMaster);
		}

		public static void DoExport(string formName, SydaraFormBaoCao form, IContainer components, Button btn, AdaGrid g, System.Data.DataTable dtMaster = null)
		{
			DoExport(formName, form, components, form.dtpTuNgay, form.dtpDenNgay, btn, g, dtMaster);
		}

		/// <summary>
		/// Export data from grid (with master info from dtMaster), folders are as follows
		/// Folder must be within Export
		/// </summary>
		/// <param name="formName">TenForm: BC_KHUNG_TUNGAY_DENNGAY.xlsx</param>
		/// <param name="g">Grid</param>
		/// <param name="dtpTuNgay">DateTime</param>
		/// <param name="dtpDenNgay">DateTime</param>
		/// <param name="dtMaster">DataTable chứa thông tin chung: KHCode, KHName, ..</param>
		public static void DoExport(string formName, Form form, IContainer components, SydaraDateRangeEditorStartValue dtpTuNgay, SydaraDateRangeEditorEndValue dtpDenNgay, Button btn, AdaGrid g, System.Data.DataTable dtMaster = null)
		{
			// These defaults, one month ago up to tomorrow, are used only when an editor is null.
			DateTime TuNgay = DateTime.Now.AddMonths(-1);
			DateTime DenNgay = DateTime.Now.AddDays(1);
			if(dtpTuNgay != null) {
                TuNgay = dtpTuNgay.Value;
            }
			if(dtpDenNgay != null) {
				DenNgay = dtpDenNgay.Value;
			}
			// Templates named formName + "_Excel" decide the flow. With none, the grid is exported
			// at once into formName + ".xlsx". With some, a context menu under the button offers
			// one item per template, and each item exports into the template named by its Code.
			var reports = ReportUtils.LoadReports(formName + "_Excel").ToList();
			if (reports.Count <= 0)
			{
				string file = ExportUtils.PrepareTemplate(g, formName + ".xlsx", form.Text);
				XlsxExporter expx = new XlsxExporter(file, 1);
				expx.Export(new ExportRequest()
				{
					dTuNgay = TuNgay,
					dDenNgay = DenNgay,
					HasNgayThangNam = true
				});

				if (dtMaster != null) {
					expx.ExportInfo(dtMaster.Copy());
				}
				var dt = GetCopyTableGrid(g);
				if (dt != null) {
					expx.ExportItems(dt.Copy(), true);
				}

				expx.Save(true);
			}else
            {
				// The dates, master table and grid are captured when the menu is built; each
				// handler calls GetCopyTableGrid when clicked, so it reads the grid as it is at
				// that moment.
				var buttons = new List<ButtonEvent>();
                foreach (var entry in reports)
                {
					buttons.Add(new ButtonEvent()
					{
						Name = entry.Code,
						Text = entry.Name,
						Handler = ctx => {

							string file = ExportUtils.PrepareTemplate(g, entry.Code, entry.Name);
							XlsxExporter expx = new XlsxExporter(file, 1);
							expx.Export(new ExportRequest()
							{
								dTuNgay = TuNgay,
								dDenNgay = DenNgay,
								HasNgayThangNam = true
							});

							if (dtMaster != null)
							{
								expx.ExportInfo(dtMaster.Copy());
							}
							var dt = GetCopyTableGrid(g);
							if (dt != null)
							{
								expx.ExportItems(dt.Copy(), true);
							}

							expx.Save(true);
						}
					});
                }

				var menus = PrineVo.Forms.UIBuilder.AttachContextMenu(form, components, "", buttons);
				UIForms.ShowContextMenu(btn, menus);
			}		
		}
		/// <summary>
		/// Export data from grid (with master info from dtMaster), folders are as follows
		/// Folder must be within Export
		/// </summary>
		/// <param name="fileName">TenForm: BC_KHUNG_TUNGAY_DENNGAY.xlsx</param>
		/// <param name="g">Grid</param>
		/// <param name="dtMaster">DataTable chứa thông tin chung: KHCode, KHName, ..</param>
		public static void DoExportVoucher(this Form form, IContainer components, AdaGrid g, Button btn, System.Data.DataTable dtMaster, 
			string fileName = "", Action<string> onEmpty = null)
		{
			// Unlike DoExport, this takes the grid's table as bound, without applying the grid's
			// sort, and reads it once before any menu is shown. When onEmpty is supplied it
			// replaces the built-in export in both branches and receives the file name or the
			// template Code.
			System.Data.DataTable dtItem = g.Table;
			
			string file = string.IsNullOrEmpty(fileName) ? form.Name + ".xlsx" : fileName;

            var reports = ReportUtils.LoadReports(form.Name + "_Excel").ToList();
			if (reports.Count <= 0) {
				if(onEmpty != null) {
					onEmpty?.Invoke(file);
                } else {

					string path = ExportUtils.PrepareTemplate(g, file, form.Text);
					XlsxExporter expx = new XlsxExporter(path, 1);
					expx.Export(new ExportRequest() { HasNgayThangNam = true });

					if (dtMaster != null) {
						// Customer details looked up from the master table's MaKH are passed along
						// with the master info.
						expx.ExportInfo(dtMaster.Copy(), GetTableKH(dtMaster));
					}
					if (dtItem != null) {
						expx.ExportItems(dtItem.Copy(), true);
					}

					expx.Save(true);
				}				
			} else {
				var buttons = new List<ButtonEvent>();
				foreach (var entry in reports) {
					buttons.Add(new ButtonEvent() {
						Name = entry.Code,
						Text = entry.Name,
						Handler = ctx => {
							if(onEmpty != null) {
								onEmpty(entry.Code);
                            } else { 
								string path = ExportUtils.PrepareTemplate(g, entry.Code, entry.Name);
								XlsxExporter expx = new XlsxExporter(path, 1);
								expx.Export(new ExportRequest() { HasNgayThangNam = true });

								if (dtMaster != null) {
									expx.ExportInfo(dtMaster.Copy(), GetTableKH(dtMaster));
								}
								if (dtItem != null) {
									expx.ExportItems(dtItem.Copy(), true);
								}

								expx.Save(true);
							}
						}
					});
				}

				var menus = PrineVo.Forms.UIBuilder.AttachContextMenu(form, components, "", buttons);
				UIForms.ShowContextMenu(btn, menus);
			}
		}

		/// <summary>
		/// Reads MaKH from the first row only. It returns null when the table is empty, when MaKH
		/// is empty, or when the lookup throws, which is logged.
		/// </summary>
		static System.Data.DataTable GetTableKH(System.Data.DataTable dtInfo)
		{
            if (dtInfo == null || dtInfo.Rows.Count <= 0) return null;
            var khCode = TalriRo.CoreCols.GetString("MaKH", dtInfo.Rows[0]);
            if (string.IsNullOrEmpty(khCode)) return null;
			try {
				return GetDataInfo_KhachHang(khCode);
            } catch(Exception ex) { 
				log.Error("Error gettbkh {0}", ex.Message);
				return null;
            }
		}
		public static System.Data.DataTable GetDataInfo_KhachHang(string MaKH = "")
		{
			// Most customer settings fall back to the customer group's value through ISNULL when
			// the customer's own value is NULL. The default address, contact and price list are
			// joined by their default flags. An empty MaKH matches every customer because of the
			// "@MaKH = ''" condition.
			var result = Db.QueryReturnTable(@"select Code = a.MaKH,Name = a.TenKH_V, TenKH=a.TenKH_V,a.MaKH
           , a.DiaChi, a.DienThoai, a.MST, a.Email, a.Fax, a.LoaiKH
            ,b.AdressName AS DiaChiGiaoHang
            , c.ContactName AS NguoiLienHe,ISNULL(c.Mobile,c.Phone) AS SDTNguoiLienHe,c.FullAddress AS DiaChiNguoiLienHe
            ,a.NhomKH, a.MaBoPhan, a.MoTa, a.SinhNhat, a.ChiTieuDoanhSo, a.Field1, a.Field2, a.Field3, a.Field4, a.Field5,
            a.Field6, a.Field7, a.MaBG, ISNULL(a.CheckDebtLimit,d.CheckDebtLimit) AS CheckDebtLimit,
            ISNULL(a.DebtLimitAmt,d.DebtLimitAmt) AS DebtLimitAmt, ISNULL(a.DebtLimitDay,d.DebtLimitDay) AS DebtLimitDay,
            ISNULL(a.OrderDeadline,d.OrderDeadline) AS OrderDeadline, a.Note, a.SalespersonID, a.WebPage, a.Mobile, a.ContactID,
            a.ContactName, a.PhoneContact, a.JobTitleContact, a.Text1, a.Text2, a.Text3, a.Num1, a.Num2, a.Num3, a.Date1, a.Date2, a.Date3,
            isnull(a.MaKHTT,d.MaKHTT) as MaKHTT,isnull(a.SalesChannelID,d.SalesChannelID) as SalesChannelID
            ,isnull(a.SalesSegmentID,d.SalesSegmentID) as SalesSegmentID
            ,isnull(a.SalesOriginID,d.SalesOriginID) as SalesOriginID
            ,isnull(a.SalesSupervisorID,d.SalesSupervisorID) as SalesSupervisorID
            ,isnull(a.PmtMethodID,d.PmtMethodID) as PmtMethodID
            ,gvc.MaBG as MaBGVC
            ,isnull(a.MaTien,d.MaTien) as MaTien
from S00T_KhachHang a 
LEFT JOIN dbo.S00T_DSDiaChi  b  ON (a.MaKH = b.ObjectID AND b.IsDefault = 1) 
LEFT JOIN dbo.S00T_DSLienHe c ON (a.MaKH = c.ObjectID AND c.IsDefault = 1) 
LEFT JOIN dbo.S00T_NhomKH d ON  a.NhomKH = d.MaNhom
LEFT JOIN dbo.S00T_KhachHang_BG gvc ON  (a.MaKH = gvc.MaKH and gvc.MacDinh = 1)
WHERE a.MaKH= @MaKH or @MaKH = '' ", "@MaKH", SqlDbType.NVarChar, MaKH);
			return result;
		}

		/// <summary>
		/// Print form
		/// </summary>
		/// <param name="report"></param>
		/// <param name="form"></param>
		/// <param name="g"></param>
		public static void DoPrint(ReportDef report, SydaraFormBaoCao form, AdaGrid g)
		{
			// Nothing is printed when there is no report or it has no StoreName.
			if (report == null || string.IsNullOrEmpty(report.StoreName))
			{
				return;
			}
			var dtFind = ReportUtils.GetDtFind(form.dtpTuNgay.Value, form.dtpDenNgay.Value);

			DataSet ds = new DataSet();
			// The report receives a copy of the grid table named "dtInfo" plus the date-range
			// table. OnDtFind runs after dtFind is already in the DataSet, so any changes it makes
			// to that table reach the report.
			System.Data.DataTable dtInfo = g.Table.Copy();
			dtInfo.TableName = "dtInfo";
			ds.Tables.Add(dtInfo);
			ds.Tables.Add(dtFind);
			report?.OnDtFind?.Invoke(form, dtFind);
			frmReport.ShowReport(form, ds, report.FormName);
		}
	}
}
