/*
 * Loads report data from SQL Server stored procedures or from a local sync cache and binds it into
 * grids. It also builds filter controls from report parameters, opens the FastReport designer, and
 * exports grid contents to Excel templates. Query parameters travel as one flat List<object> of
 * name, SqlDbType and value triplets. GetParams builds that list from the filter controls and the
 * user context, SetParameter, RemoveParameter and RemovePageParams edit it, and FetchData or the
 * streaming methods pass it to Db. FetchData keeps @Page and @PageSize only when sys.parameters
 * shows that the procedure declares both, and BindData then fills an AdaGrid, picks a sort and
 * reapplies formatting.
 */
using TalriRo;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Job;
using PrineVo.Module.Reports;
using PrineVo.Sync;
using WelteRex;
using FastReport;
using FastReport.Data;
using FastReport.Design.StandardDesigner;
using FastReport.Utils;
using Microsoft.VisualBasic.Devices;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;

namespace PrineVo.Reports
{
    /// <summary>
    /// The class is static, so its members share only the logger and keep no instance state; most
    /// of them are extension methods on ReportDef, Form or Control.
    /// </summary>
    public static class ReportProcessor
    {
        /// <summary>
        /// Every method here logs timings and failures through this named logger. FetchData(page,
        /// ...) declares a local StringBuilder that is also called log, so that method reaches this
        /// field as ReportProcessor.log.
        /// </summary>
        public readonly static NLog.Logger log = NLog.LogManager.GetLogger("SydaraReporter");
        /// <summary>
        /// Opens the file for reportName in the FastReport designer as a borderless form hosted in
        /// a tab of the main window. A backup copy is requested first, each table of sources is
        /// registered and enabled, and LoadDll adds the assembly reference and the live connection
        /// before Design is called.
        /// </summary>
        public static void ShowReportDesigner(string reportName, DataSet sources)
        {

            // Config.PreviewSettings is global FastReport state, so this toolbar set applies to
            // every preview opened after this call, not just to reports opened from this designer.
            Config.PreviewSettings.Buttons = PreviewButtons.Print | PreviewButtons.Open | PreviewButtons.Save | PreviewButtons.Email | PreviewButtons.Find | PreviewButtons.Zoom | PreviewButtons.Outline | PreviewButtons.PageSetup | PreviewButtons.Edit | PreviewButtons.Watermark | PreviewButtons.Navigator | PreviewButtons.Close | PreviewButtons.CopyPage | PreviewButtons.DeletePage;
            // The ribbon switch is also global; GetReportDesignerForm never sets it and inherits
            // whatever value was last assigned here.
            Config.UseRibbon = true;
            // TopLevel must be false so the form can be placed inside another control such as a
            // tab page; WinForms refuses to add a top-level form as a child control.
            var designerForm = new DesignerForm
            {
                Dock = DockStyle.Fill,
                TopLevel = false,
                TopMost = true
            };
            designerForm.FormBorderStyle = FormBorderStyle.None;
            designerForm.Designer.UIStyle = UIStyle.VisualStudio2015Light;
            designerForm.Icon = Properties.Resources.logo;
            var reportFile = ReportFiles.GetReportFile(reportName);
            // The backup is requested before Load and before any designer save, so the copy
            // reflects the file as it was when the designer opened.
            DoBackupReportFile(reportFile);
            var report = new Report();
            report.Load(reportFile);
            // RegisterData adds every table of the DataSet to the report dictionary. The loop
            // below then enables each one by its TableName, so every table passed in can be used
            // in the designer even if the saved report did not use it before.
            report.RegisterData(sources);
            //Enable DataSources
            for (var i = 0; i < sources.Tables.Count; i++)
            {
                report.GetDataSource(sources.Tables[i].TableName).Enabled = true;
            }
            // LoadDll runs after the data is registered and before the report is given to the
            // designer, so the designer opens with the PrineVo.dll reference and the current
            // connection string already in place.
            LoadDll(report);
            designerForm.Designer.Report = report;
            report.Design();
            designerForm.Show();
            // The form is shown first and then handed to the main UI, which hosts it as a tab.
            TalriRo.MainUI.AddTabForm.Invoke(designerForm);

        }
        /// <summary>
        /// Follows the same load steps as ShowReportDesigner but returns an ordinary resizable
        /// window for the caller to show. It sets the preview buttons but leaves the ribbon switch
        /// and the border style at their current values.
        /// </summary>
        public static Form GetReportDesignerForm(string reportName, DataSet sources)
        {

            Config.PreviewSettings.Buttons = PreviewButtons.Print | PreviewButtons.Open | PreviewButtons.Save | PreviewButtons.Email | PreviewButtons.Find | PreviewButtons.Zoom | PreviewButtons.Outline | PreviewButtons.PageSetup | PreviewButtons.Edit | PreviewButtons.Watermark | PreviewButtons.Navigator | PreviewButtons.Close | PreviewButtons.CopyPage | PreviewButtons.DeletePage;

            var designerForm = new DesignerForm
            {
                MinimizeBox = true,
                MaximizeBox = true,
                WindowState = FormWindowState.Normal,
                Dock = DockStyle.None,
            };
            designerForm.Designer.UIStyle = UIStyle.VisualStudio2015Light;
            designerForm.Icon = Properties.Resources.logo;
            var reportFile = ReportFiles.GetReportFile(reportName);
            DoBackupReportFile(reportFile);
            var report = new Report();
            report.Load(reportFile);
            report.RegisterData(sources);
            //Enable DataSources
            for (var i = 0; i < sources.Tables.Count; i++)
            {
                report.GetDataSource(sources.Tables[i].TableName).Enabled = true;
            }
            LoadDll(report);
            designerForm.Designer.Report = report;
            report.Design();
            return designerForm;

        }

        /// <summary>
        /// Prepares a loaded report to run against the application's database. It makes sure the
        /// report script references PrineVo.dll and that one MS SQL connection, named Current,
        /// points at DbConfig.ConnectionString.
        /// </summary>
        public static void LoadDll(Report report)
        {
            List<string> lst = new List<string>(report.ReferencedAssemblies);
            // The report script needs PrineVo.dll so report code can call into the application's
            // types. It is added only once.
            if (!lst.Contains("PrineVo.dll"))
            {
                lst.Add("PrineVo.dll");
                // ReferencedAssemblies is replaced with a new array instead of being edited in
                // place, and only when the name had to be added.
                report.ReferencedAssemblies = lst.ToArray();
            }

            var connection = default(MsSqlDataConnection);
            // When the dictionary holds several MsSqlDataConnection entries, the last one found
            // wins, and only that one is renamed and pointed at the current database.
            foreach (var entry in report.Dictionary.Connections)
            {
                if (entry is MsSqlDataConnection)
                {
                    connection = (MsSqlDataConnection)entry;
                }
            }
            if (connection == default(MsSqlDataConnection))
            {
                // A report with no SQL connection gets a new one, so after this call it always has
                // at least one connection that uses the application's connection string.
                connection = new MsSqlDataConnection() { Alias = "Current", Enabled = true };
                report.Dictionary.Connections.Add(connection);
            }
            // The saved connection string is overwritten on every call, so a report saved against
            // another database runs against the current one.
            connection.ConnectionString = DbConfig.ConnectionString;
            connection.Name = "Current";
        }
        /// <summary>
        /// Copies the report file into the backup folder under a name with a yyyyMMdd_HHmmss
        /// suffix. The copy is skipped when some backup with the same name prefix was last accessed
        /// at or after the report file's own last access time. Exceptions that reach the catch are
        /// swallowed, so a failed backup does not stop the designer from opening.
        /// </summary>
        public static void DoBackupReportFile(string reportFile)
        {
            try
            {
                Utils.Run(() =>
                {
                    var file = new FileInfo(reportFile);
                    var backupFolder = ReportUtils.CheckBackupDir();
                    // The pattern name + "*" collects every earlier backup of this report, because
                    // each backup name is the report file name followed by an underscore and a
                    // timestamp.
                    var files = Directory.GetFiles(backupFolder, file.Name + "*");
                    // If every existing backup was accessed earlier than the report file, the
                    // count is zero and a new copy is written. A single backup accessed later is
                    // enough to skip the copy.
                    if (files.Where(f =>
                    {
                        var backup = new FileInfo(f);
                        return backup.Name.StartsWith(file.Name) && backup.LastAccessTime >= file.LastAccessTime;
                    }).Count() <= 0)
                    {
                        // Example: report.frx backed up at 14:05:09 becomes
                        // report.frx_yyyyMMdd_140509, with the current date in the first part; two
                        // backups taken in the same second get the same name.
                        var backupFile = Path.Combine(backupFolder, file.Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                        Utils.File.Copy(reportFile, backupFile);
                    }
                });
            }
            catch { }
        }

        /// <summary>
        /// Returns whatever SydaraReportStore holds for reportKey; BindGridOptions and both
        /// LoadDataAsync overloads accept a null result and return without doing anything.
        /// </summary>
        public static ReportDef Get(string reportKey)
        {
            return SydaraReportStore.Get(reportKey);
        }

        /// <summary>
        /// Copies grouping, aggregate columns, default order and group display from the report
        /// definition onto the grid, and limits sorting to a single column. The same report is
        /// returned so calls can be chained; a null report is returned as is and the grid is left
        /// untouched.
        /// </summary>
        public static ReportDef BindGridOptions(this ReportDef report, AdaGrid g)
        {
            if (report == null) return report;
            if (report.GroupByCols != null)
                g.GroupBy(report.GroupByCols.ToArray());
            if (report.AggCols != null)
            {
                g.WithAggCols(report.AggCols);
            }

            // The order is set only when OrderBy has text. ApplySort later reads g.Options.OrderBy
            // and g.Options.SortOrder to choose the default sort column and direction.
            if(!string.IsNullOrEmpty(report.OrderBy))
                g.Options.WithOrder(report.OrderBy, report.SortOrder);
            g.ShowOnGroups(report.ShowOnGroups);
            g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn; 
            
            return report;
        }

       /// <summary>
       /// Builds one filter control for each parameter that has a control, stacks them down
       /// pnlFilter, and then binds them to each other. Two passes are needed because BindControl
       /// receives the whole name-to-control dictionary, so every control must exist before any
       /// parameter links to another.
       /// </summary>
       public static void SetupControls(this ReportDef report, System.Windows.Forms.Control pnlFilter)
        {
            pnlFilter.SuspendLayout();
            // Layout trace: y starts at 10 and each control goes 26 pixels below the previous
            // control's Y. The first control lands at 36, the second at 62, the third at 88, and
            // each is 548 by 25.
            int y = 10, x = 16, width = 548, height = 25;
            var form = pnlFilter.FindForm();
            // 1. Create all controls and store references
            var controls = new Dictionary<string, Control>();

            foreach (var param in report.Parameters)
            {
                if (!param.HasControl)
                {
                    continue;
                }
                ((ReportParamBase)param).form = form;
                // The cast above needs every parameter that has a control to be a ReportParamBase.
                // The form is assigned before BuildControl so the parameter can use it while it
                // creates its control.
                var control = param.BuildControl(false);
                if (control != null)
                {
                    control.Name = param.ControlName;
                    control.BackColor = System.Drawing.Color.White;
                    control.Location = new System.Drawing.Point(x, y + 26);
                    // A check box keeps the same row but is moved right by the parameter's
                    // LabelWidth.
                    if (control is AdaCheckBox)
                    {
                        control.Location = new System.Drawing.Point(x + param.LabelWidth, y + 26);
                    }
                    y = control.Location.Y;
                    control.Size = new System.Drawing.Size(width, height);
                    control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    control.Visible = true;
                    pnlFilter.Controls.Add(control);
                    ((ReportParamBase)param).ControlAdded(control);
                    // Entries are keyed by parameter name, so if two parameters share a name the
                    // later control replaces the earlier one, and both parameters are bound to
                    // that later control.
                    controls[param.Name] = control;
                }
            }

            foreach (var param in report.Parameters)
            {
                // Parameters whose control came back null are missing from the dictionary and are
                // skipped here.
                if (param.HasControl && param is ReportParamBase paramBase && controls.TryGetValue(param.Name, out var ctrl))
                {
                    paramBase.BindControl(controls, ctrl);
                }
            }
            // The panel height is set to 600 whatever the number of controls.
            pnlFilter.Height = 600;
            pnlFilter.ResumeLayout();
        }

        /// <summary>
        /// Uses the same two passes as SetupControls, but calls BuildControl(true) and sizes each
        /// row to the panel width less 5 and 52 pixels high. Controls are still stacked top to
        /// bottom.
        /// </summary>
        public static void SetupControlsHorizontal(this ReportDef report, System.Windows.Forms.Control pnlFilter)
        {
            pnlFilter.SuspendLayout();
            // Trace: y=2 puts the first control at 10 and y becomes 60, the second at 68 and y
            // becomes 118, a step of 58. A check box is placed at y+26 instead, and the next row
            // then starts 50 below that.
            int y = 2, x = 0, width = pnlFilter.Width - 5, height = 50;
            var form = pnlFilter.FindForm();
            // 1. Create all controls and store references
            var controls = new Dictionary<string, Control>();
            
            foreach (var param in report.Parameters)
            {
                if (!param.HasControl)
                {
                    continue;
                }
                ((ReportParamBase)param).form = form;
                var control = param.BuildControl(true);
                if (control != null)
                {
                    control.Name = param.ControlName;
                    control.BackColor = System.Drawing.Color.White;
                    control.Location = new System.Drawing.Point(x, y + 8);
                    if (control is AdaCheckBox)
                    {
                        control.Location = new System.Drawing.Point(x + param.LabelWidth, y + 26);
                    }
                    y = control.Location.Y + height;
                    control.Size = new System.Drawing.Size(width, height + 2);
                    control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    control.Visible = true;
                    pnlFilter.Controls.Add(control);
                    ((ReportParamBase)param).ControlAdded(control);
                    controls[param.Name] = control;
                }
            }

            foreach (var param in report.Parameters)
            {
                if (param.HasControl && param is ReportParamBase paramBase && controls.TryGetValue(param.Name, out var ctrl))
                {
                    paramBase.BindControl(controls, ctrl);
                }
            }
            pnlFilter.Height = 600;
            pnlFilter.ResumeLayout();
        }

        /// <summary>
        /// Lays out the controls for a given parameter list, not for a ReportDef, in the same two
        /// passes. It also adds up their heights in h so the panel can grow to fit them.
        /// </summary>
        public static void SetupControl(this System.Windows.Forms.Control pnlFilter, List<IReportParam> parameters)
        {
            pnlFilter.SuspendLayout();
            // Controls take almost the full panel width, 5 pixels in from the left with 10 pixels
            // in total left over, and 26 pixels high. The first control goes at y=31 and each
            // later one 26 pixels further down.
            int y = 5, x = 5, width = pnlFilter.Width - 10, height = 26;
            var form = pnlFilter.FindForm();
            int h = 5;
            // 1. Create all controls and store references
            var controls = new Dictionary<string, Control>();
            foreach (var param in parameters)
            {
                if (!param.HasControl)
                {
                    continue;
                }
                ((ReportParamBase)param).form = form;
                var control = param.BuildControl(false);
                if (control != null)
                {
                    control.Location = new System.Drawing.Point(x, y + 26);
                    if (control is AdaCheckBox)
                    {
                        control.Location = new System.Drawing.Point(x + param.LabelWidth, y + 26);
                    }
                    control.Name = param.ControlName;
                    y = control.Location.Y;
                    control.Size = new System.Drawing.Size(width, height);
                    control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    control.Visible = true;
                    pnlFilter.Controls.Add(control);
                    // Control.Height is read after the size is set, so a control that keeps its
                    // 26-pixel height adds 26 to h.
                    h += control.Height;
                    ((ReportParamBase)param).ControlAdded(control);
                    controls[param.Name] = control;
                }
            }
            foreach (var param in parameters)
            {
                if (param.HasControl && param is ReportParamBase paramBase && controls.TryGetValue(param.Name, out var ctrl))
                {
                    paramBase.BindControl(controls, ctrl);
                }
            }
            // Example: with three controls of 26 pixels, h is 83. A panel 60 pixels high then
            // grows by 133 to 193, while a panel taller than 83 keeps its height.
            if (h > pnlFilter.Height)
            {
                pnlFilter.Height += h + 50;
            }
            pnlFilter.ResumeLayout();
        }
        private static string BuildParamName(string Name)
        {
            return Name.StartsWith("@") ? Name : "@" + Name;
        }

        /// <summary>
        /// Wrapper for callers that cannot await. Because it is async void, an exception from
        /// LoadDataAsync is raised on the caller's synchronization context and is not returned to
        /// the caller.
        /// </summary>
        public static async void LoadData(this ReportDef report, SydaraFormBangKe form, AdaGrid g)
        {
            await LoadDataAsync(report, form, g);
        }

        /// <summary>
        /// GetParams reads form controls, so it runs on the calling thread before the work moves
        /// away. Only the server query runs on the thread pool, and when called from the UI thread
        /// BindData resumes there.
        /// </summary>
        public static async Task LoadDataAsync(this ReportDef report, SydaraFormBangKe form, AdaGrid g)
        {
            if (report == null) return;
            // OnBeforeLoad runs before the parameters are read, so a handler can change the report
            // definition that GetParams then uses.
            report.OnBeforeLoad?.Invoke(report);

            var paramList = report.GetParams(form);
            // form.Page may be null; LoadBangKeData and FetchData then send no paging parameters.
            var data = await Task.Run(() => LoadBangKeData(report, form.Page, paramList));
            BindData(report, form, g, data);
        }

        /// <summary>
        /// Loads data for the other form type. It has no page context and always fetches the full
        /// result through LoadBaoCaoDataAsync.
        /// </summary>
        public static async Task LoadDataAsync(this ReportDef report, SydaraFormBaoCao form, AdaGrid g)
        {
            if (report == null) return;
            var data = await LoadBaoCaoDataAsync(report, form);
            BindData(report, form, g, data);
        }

        /// <summary>
        /// Puts data into the grid with redraw suspended, reapplies the sort and grid formatting,
        /// and logs how long rendering took. The sort column is read after DataSource is set, and
        /// ApplySort returns at once if the grid still reports a sort column, so a default sort is
        /// chosen only when the new binding has none.
        /// </summary>
        public static void BindData(this ReportDef report, Form form, AdaGrid g, object data)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                g.Redraw = false;
                g.DataSource = data;
                var currentSortCol = (g.SortColumn == null ? "" : g.SortColumn.Name);
                var currentSortOrder = (g.SortColumn == null ? C1.Win.C1FlexGrid.SortFlags.Ascending : g.SortColumn.Sort);
                ApplySort(form, g, currentSortCol, currentSortOrder);
                // Cell merging stays on for anything that is not a DataTable and for tables of up
                // to 5000 rows. At 5001 rows MergeAllCell turns off and merging is set to None.
                g.Options.MergeAllCell = !(data is DataTable table && table.Rows.Count > 5000);
                if (!g.Options.MergeAllCell)
                {
                    g.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.None;
                }
                g.Options.ColColor = report.ColColor;
                g.SetFormatGrid(report.GridName, 0);
                // The data reference is kept in its own local so the deferred pass can tell
                // whether the grid has been rebound since.
                var boundData = data;
                if (g.IsHandleCreated && !g.IsDisposed)
                {
                    try
                    {
                        // Formatting is applied again through BeginInvoke, which runs after the
                        // current message has been handled. That second pass is skipped if the
                        // grid was disposed or rebound to other data in the meantime, which is
                        // checked by reference. If the handle disappears between the check and the
                        // call, BeginInvoke throws InvalidOperationException and the second pass
                        // is dropped.
                        g.BeginInvoke(new Action(() =>
                        {
                            if (!g.IsDisposed && g.DataSource == boundData)
                            {
                                g.SetFormatGrid(report.GridName, 0);
                                g.Invalidate();
                            }
                        }));
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
            finally
            {
                // This runs even when binding throws, so the grid is never left with redraw
                // switched off and the time is still logged.
                g.Redraw = true;
                stopwatch.Stop();
                log.Info("[{0}] Render data in {1} seconds", report.FormName, stopwatch.Elapsed.TotalSeconds);
            }
        }

        private static async Task<object> LoadBaoCaoDataAsync(ReportDef report, SydaraFormBaoCao form)
        {
            var sw = Stopwatch.StartNew();
            report.OnBeforeLoad?.Invoke(report);

            var paramList = report.GetParams(form);
            var data = await Task.Run(() => report.FetchData((PageContext)null, paramList));

            sw.Stop();
            var table = data as DataTable;
            log.Info("[{0}] Loaded report from server: {1} rows in {2} seconds",
                report.FormName,
                table != null ? table.Rows.Count : 0,
                sw.Elapsed.TotalSeconds);

            return data;
        }

        /// <summary>
        /// Chooses how many rows each cache page should hold, based on free physical memory and on
        /// the entity's row count. Example: 3000 MiB free gives 300; if the entity has 50 rows this
        /// becomes min(300, 51) = 51. If memory cannot be read, the default of 200 is kept and the
        /// log shows 0 MB.
        /// </summary>
        internal static int CalculateCachePageSize(ReportDef report)
        {
            var pageSize = 200;
            ulong availableMemoryMiB = 0;
            try
            {
                // 1048576 is the number of bytes in a MiB, and the integer division drops the
                // remainder. Free memory of up to 1024 MiB gives 100, up to 2048 gives 200, up to
                // 4096 gives 300, and anything above gives 1000.
                availableMemoryMiB = new ComputerInfo().AvailablePhysicalMemory / 1048576UL;
                if (availableMemoryMiB <= 1024UL)
                {
                    pageSize = 100;
                }
                else if (availableMemoryMiB <= 2048UL)
                {
                    pageSize = 200;
                }
                else if (availableMemoryMiB <= 4096UL)
                {
                    pageSize = 300;
                }
                else
                {
                    pageSize = 1000;
                }
            }
            catch (System.Exception exception)
            {
                log.Warn("[{0}] Cannot read available memory for cache page size: {1}", report.FormName, exception.Message);
            }

            var entityRowCount = SyncManager.Data.GetRowCount(report.EntityType);
            // The entity row count only ever lowers the size, to one more than the row count, so a
            // small entity fits on one page. A count of 0 or less leaves the size unchanged.
            if (entityRowCount > 0 && entityRowCount < pageSize)
            {
                pageSize = Math.Min(pageSize, entityRowCount + 1);
            }

            // The final clamp keeps the size between 1 and 1000 inclusive.
            pageSize = Math.Max(1, Math.Min(1000, pageSize));
            log.Info("[{0}] Cache page size={1}, entity rows={2}, available memory={3:N0} MB, 64-bit={4}", report.FormName, pageSize, entityRowCount, availableMemoryMiB, Environment.Is64BitProcess);
            return pageSize;
        }

        /// <summary>
        /// Tries to answer a BangKe query from the local sync cache instead of SQL Server. It works
        /// on a copy of the parameters, puts the page number and page size into the copy, and adds
        /// the cache session. It then asks SyncManager.Data for the entity's grid data using
        /// report.CacheQuery.
        /// </summary>
        internal static GridDataLoadResult TryLoadBangKeDataFromCache(ReportDef report, List<object> paramList, PageContext page)
        {
            var parameters = new List<object>(paramList);
            if (page != null)
            {
                var pageParameterSet = false;
                var pageSizeParameterSet = false;
                // The loop steps by three because each parameter takes a name slot, a type slot
                // and a value slot; only the value slot is overwritten.
                for (var i = 0; i < parameters.Count; i += 3)
                {
                    var name = parameters[i]?.ToString();
                    if (name != null && name.Equals("@Page", StringComparison.OrdinalIgnoreCase))
                    {
                        // A page index of 0 or less is sent as page 1.
                        parameters[i + 2] = page.PageIndex <= 0 ? 1 : page.PageIndex;
                        pageParameterSet = true;
                    }
                    else if (name != null && name.Equals("@PageSize", StringComparison.OrdinalIgnoreCase))
                    {
                        parameters[i + 2] = page.PageSize;
                        pageSizeParameterSet = true;
                    }
                }
                if (!pageParameterSet)
                {
                    parameters.AddRange(new object[] { "@Page", SqlDbType.Int, page.PageIndex <= 0 ? 1 : page.PageIndex });
                }
                if (!pageSizeParameterSet)
                {
                    parameters.AddRange(new object[] { "@PageSize", SqlDbType.Int, page.PageSize });
                }
                // @LoadSession is appended as a Variant after the paging pair, carrying
                // page.CacheSession.
                parameters.AddRange(new object[] { "@LoadSession", SqlDbType.Variant, page.CacheSession });
            }

            var stopwatch = Stopwatch.StartNew();
            var loadContext = LoadGridContext.FromArgs(parameters)
                .WithCacheQuery(report.CacheQuery);
            // Only reports that have a from-date or to-date picker are checked. For them, an
            // invalid range in the load context returns a successful empty DataTable without
            // asking the cache. The warning says the report falls back to SQL Server, but this
            // method itself only returns the empty result.
            if (report.Parameters.OfType<ReportParamDatePicker>().Any(x => x.IsFromDateParam || x.IsToDateParam)
                && !loadContext.HasValidDateRange)
            {
                log.Warn("[{0}] Invalid cache date range; returning an empty cache result so the report can fall back to SQL Server.", report.FormName);
                return GridDataLoadResult.Success(new DataTable());
            }

            var result = SyncManager.Data.TryLoadGridData(
                report.EntityType,
                loadContext);
            stopwatch.Stop();
            var data = result.Data;
            return result;
        }

        /// <summary>
        /// Runs on a pool thread, started from LoadDataAsync. When the procedure accepts paging,
        /// the page size is replaced with the user's PageSizeServer setting, at least 1, before
        /// FetchData uses it. FetchData then queries sys.parameters again for the same procedure.
        /// </summary>
        private static object LoadBangKeData(ReportDef report, PageContext page, List<object> paramList)
        {
            if (page != null && StoreSupportsPaging(report.StoreName))
            {
                page.PageSize = System.Math.Max(1, UserSetting.Instance.PageSizeServer);
            }

            var stopwatch = Stopwatch.StartNew();
            var data = report.FetchData(page, paramList);
            stopwatch.Stop();
            var table = data as DataTable;
            log.Info("[{0}] Initial page {1} from server: {2} rows in {3:N0} ms",
                report.FormName,
                page != null ? page.PageIndex : 1,
                table != null ? table.Rows.Count : 0,
                stopwatch.Elapsed.TotalMilliseconds);
            if (page != null)
            {
                // LoadedFromCache is cleared because this path always reads from the server.
                page.LoadedFromCache = false;
            }
            return data;
        }

        /// <summary>
        /// Builds the flat name, type and value list for the report's procedure. When several
        /// parameters share a name, only the first is used. Parameters without a control get their
        /// value from the special cases below, in the order shown. Parameters with a control
        /// delegate to BuildParameters on the first matching control found anywhere in the form.
        /// </summary>
        public static List<object> GetParams(this ReportDef report, Form form)
        {
            var paramList = new List<object>();
            var added = new HashSet<string>();
            foreach (var parameter in report.Parameters)
            {
                if (added.Contains(parameter.Name))
                {
                    continue;
                }
                added.Add(parameter.Name);
                if (!parameter.HasControl)
                {
                    var datePickerParameter = parameter as ReportParamDatePicker;
                    if (datePickerParameter != null && datePickerParameter.IsFromDateParam)
                    {
                        paramList.Add(BuildParamName(parameter.Name));
                        paramList.Add(parameter.DbType);
                        // The from-date defaults to report.getTuNgay, or to the current time when
                        // no delegate is set. A DateTime stored in the parameter wins unless it is
                        // DateTime.MinValue or MaxValue, which count as unset.
                        var tuNgay = (report.getTuNgay == null) ? DateTime.Now : report.getTuNgay();
                        var value = parameter.Value;
                        if (value is DateTime sourceDate)
                        {
                            if (sourceDate != DateTime.MinValue && sourceDate != DateTime.MaxValue)
                                tuNgay = sourceDate;
                        }
                        paramList.Add(tuNgay.SqlValue());
                    }
                    else if (parameter is ReportParamDatePicker denNgaySource && denNgaySource.IsToDateParam)
                    {
                        paramList.Add(BuildParamName(parameter.Name));
                        paramList.Add(parameter.DbType);
                        // A null getDenNgay delegate ends the null-conditional chain, so the
                        // triplet is still added with a null value.
                        paramList.Add(report.getDenNgay?.Invoke().SqlValue());
                    }
                    else if (StringUtils.IsEqual("lang",parameter.Name))
                    {
                        // The parameter named lang always receives CurrentUser.Language, and the
                        // one named User receives CurrentUser.User; any Value they hold is
                        // ignored.
                        paramList.Add(BuildParamName(parameter.Name));
                        paramList.Add(parameter.DbType);
                        paramList.Add(CurrentUser.Language);
                    }
                    else if (StringUtils.IsEqual("User", parameter.Name))
                    {
                        paramList.Add(BuildParamName(parameter.Name));
                        paramList.Add(parameter.DbType);
                        paramList.Add(CurrentUser.User);
                    }
                    else if (parameter is ReportParam reportParameter && reportParameter.GetControl != null)
                    {
                        // A GetControl delegate supplies the value from the report definition
                        // itself, without any control on the form.
                        paramList.Add(BuildParamName(parameter.Name));
                        paramList.Add(parameter.DbType);
                        paramList.Add(reportParameter.GetControl(report));
                    }
                    else if (parameter.Value != null)
                    {
                        // A parameter without a control that matches none of the cases above is
                        // left out of the list entirely when its Value is null.
                        paramList.Add(BuildParamName(parameter.Name));
                        paramList.Add(parameter.DbType);
                        paramList.Add(parameter.Value);
                    }
                    continue;
                }
                // Find searches nested containers as well. If no control matches, the parameter
                // sends nothing; if several match, only the first is used.
                var controls = form.Controls.Find(parameter.ControlName, true);
                if (controls.Length == 0)
                {
                    continue;
                }
                var control = controls[0];
                // BuildParameters decides what this parameter adds to the list, but every helper
                // below expects the list to stay in whole name, type and value triplets.
                paramList.AddRange(parameter.BuildParameters(control));
            }
            return paramList;
        }

        internal static void RemovePageParams(List<object> paramList)
        {
            for (var i = paramList.Count - 3; i >= 0; i -= 3)
            {
                var name = paramList[i]?.ToString();
                if (name != null && (name.Equals("@Page", StringComparison.OrdinalIgnoreCase)
                    || name.Equals("@PageSize", StringComparison.OrdinalIgnoreCase)))
                {
                    paramList.RemoveRange(i, 3);
                }
            }
        }

        /// <summary>
        /// Overwrites the type and value of the first triplet whose name matches, ignoring case,
        /// and reports whether one was found. Later duplicates are left unchanged.
        /// </summary>
        internal static bool SetParameterIfExists(List<object> parameters, string name, SqlDbType type, object value)
        {
            for (var i = 0; i < parameters.Count; i += 3)
            {
                if (name.Equals(parameters[i]?.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    parameters[i + 1] = type;
                    parameters[i + 2] = value;
                    return true;
                }
            }
            return false;
        }

        internal static bool TryGetParameterValue(List<object> parameters, string name, out object value)
        {
            // The i + 2 < Count bound means a trailing group shorter than three items is never
            // read.
            for (var i = 0; i + 2 < parameters.Count; i += 3)
            {
                if (name.Equals(parameters[i]?.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    value = parameters[i + 2];
                    return true;
                }
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Returns true only for a present value that is not null or DBNull and that
        /// Convert.ToInt32 accepts: "12" gives 12, while "abc" or an overflowing number gives
        /// false. On false the out value is 0.
        /// </summary>
        internal static bool TryGetIntParameterValue(List<object> parameters, string name, out int value)
        {
            if (TryGetParameterValue(parameters, name, out var nullableValue)
                && nullableValue != null
                && nullableValue != DBNull.Value)
            {
                try
                {
                    value = Convert.ToInt32(nullableValue);
                    return true;
                }
                catch (Exception)
                {
                }
            }
            value = 0;
            return false;
        }

        internal static bool StoreSupportsPaging(string storeName)
        {
            // A blank name, or text starting with select, is treated as an ad hoc query that
            // cannot declare parameters, so paging is reported as unsupported.
            if (string.IsNullOrWhiteSpace(storeName) || storeName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            try
            {
                // Both @Page and @PageSize must be declared, so the count must be exactly 2. Each
                // call is a database round trip. Query errors are logged and reported as no paging
                // support.
                return Db.QueryScalar<int>(@"SELECT COUNT(1) FROM sys.parameters
WHERE object_id = OBJECT_ID(@StoreName)
  AND name IN ('@Page', '@PageSize')", "@StoreName", SqlDbType.NVarChar, storeName) == 2;
            }
            catch (Exception exception)
            {
                log.Warn("Cannot inspect paging parameters for {0}: {1}", storeName, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks whether the named procedure declares one given parameter, adding the @ prefix if
        /// it is missing. The whitespace check above guarantees parameterName[0] exists. The same
        /// select rule and the same failure handling as StoreSupportsPaging apply.
        /// </summary>
        internal static bool StoreSupportsParameter(string storeName, string parameterName)
        {
            if (string.IsNullOrWhiteSpace(storeName) || string.IsNullOrWhiteSpace(parameterName)
                || storeName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var sqlParameter = parameterName[0] == '@' ? parameterName : "@" + parameterName;
            try
            {
                return Db.QueryScalar<int>(@"SELECT COUNT(1) FROM sys.parameters
WHERE object_id = OBJECT_ID(@StoreName) AND name = @ParameterName",
                    "@StoreName", SqlDbType.NVarChar, storeName,
                    "@ParameterName", SqlDbType.NVarChar, sqlParameter) == 1;
            }
            catch (Exception exception)
            {
                log.Warn("Cannot inspect parameter {0} for {1}: {2}", sqlParameter, storeName, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Unlike SetParameterIfExists, this removes every matching triplet, not just the first,
        /// walking backwards so indices stay valid.
        /// </summary>
        internal static void RemoveParameter(List<object> parameters, string name)
        {
            for (var i = parameters.Count - 3; i >= 0; i -= 3)
            {
                if (name.Equals(parameters[i]?.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    parameters.RemoveRange(i, 3);
                }
            }
        }

        /// <summary>
        /// Updates the first matching triplet, or appends a new one at the end, so afterwards the
        /// name is always present.
        /// </summary>
        internal static void SetParameter(List<object> parameters, string name, SqlDbType type, object value)
        {
            if (!SetParameterIfExists(parameters, name, type, value))
            {
                parameters.AddRange(new[] { name, type, value });
            }
        }

        internal static bool StreamPagedServerData(DbExecutor db, string storeName,
            List<object> baseParameters, int firstPageIndex, int pageSize,
            Action<DataTable> onBatch, CancellationToken cancellationToken)
        {
            var pageIndex = firstPageIndex <= 0 ? 1 : firstPageIndex;
            var totalRows = 0;
            int pageRows;
            do
            {
                // Cancellation is checked before each page request, in addition to the token
                // handed to StreamTable.
                cancellationToken.ThrowIfCancellationRequested();
                var pageParameters = new List<object>(baseParameters);
                SetParameter(pageParameters, "@Page", SqlDbType.Int, pageIndex);
                SetParameter(pageParameters, "@PageSize", SqlDbType.Int, pageSize);
                pageRows = 0;
                log.Info("Start paged server stream: store={0}, page={1}, size={2}", storeName, pageIndex, pageSize);
                db.StreamTable(storeName, 200, 1000, pageSize, batch =>
                {
                    pageRows += batch.Rows.Count;
                    totalRows += batch.Rows.Count;
                    // An empty batch is passed on only while no rows have arrived at all; empty
                    // batches after that are dropped.
                    if (batch.Rows.Count > 0 || totalRows == 0)
                    {
                        onBatch(batch);
                    }
                }, cancellationToken, pageParameters.ToArray());
                pageIndex++;
            } while (pageRows == pageSize);
            return false;
        }

        /// <summary>
        /// Result of one cursor page: the number of rows streamed, the last non-null NgayLap seen,
        /// which is the cursor for the next call, and whether another page should be requested.
        /// </summary>
        internal sealed class CursorPageLoadResult
        {
            public int RowCount { get; set; }
            public DateTime? NextCursor { get; set; }
            public bool HasNextPage { get; set; }
        }

        internal static CursorPageLoadResult StreamCursorServerData(DbExecutor db, string storeName,
            List<object> baseParameters, DateTime? cursorNgayLap, int pageSize,
            Action<DataTable> onBatch, CancellationToken cancellationToken)
        {
            var result = new CursorPageLoadResult();
            cancellationToken.ThrowIfCancellationRequested();
            var pageParameters = new List<object>(baseParameters);
            RemoveParameter(pageParameters, "@Page");
            SetParameter(pageParameters, "@PageSize", SqlDbType.Int, pageSize);
            SetParameter(pageParameters, "@CursorNgayLap", SqlDbType.DateTime,
                cursorNgayLap.HasValue ? (object)cursorNgayLap.Value : DBNull.Value);
            db.StreamTable(storeName, 200, 1000, int.MaxValue,
                batch =>
                {
                    result.RowCount += batch.Rows.Count;
                    if (batch.Columns.Contains("NgayLap"))
                    {
                        foreach (DataRow row in batch.Rows)
                        {
                            if (row["NgayLap"] != DBNull.Value)
                            {
                                // The cursor becomes the last non-null NgayLap in stream order,
                                // across all batches.
                                result.NextCursor = Convert.ToDateTime(row["NgayLap"]);
                            }
                        }
                    }
                    if (batch.Rows.Count > 0 || result.RowCount == 0)
                    {
                        onBatch(batch);
                    }
                }, cancellationToken, pageParameters.ToArray());
            // Another page is needed only when the page came back full, a cursor was found, and
            // that cursor is strictly earlier than the one sent. Example: pageSize 100 with a
            // previous cursor of 10:00 and 100 rows ending at 09:30 continues; if the rows end at
            // 10:00 again, paging stops.
            result.HasNextPage = result.RowCount >= pageSize
                && result.NextCursor.HasValue
                && (!cursorNgayLap.HasValue || result.NextCursor.Value < cursorNgayLap.Value);
            return result;
        }

        /// <summary>
        /// Sends the parameters exactly as given, with no paging edits, and returns StreamTable's
        /// own result.
        /// </summary>
        internal static bool StreamUnpagedServerData(DbExecutor db, string storeName,
            List<object> parameters, Action<DataTable> onBatch, CancellationToken cancellationToken)
        {
            return db.StreamTable(storeName, 200, 1000, int.MaxValue, onBatch,
                cancellationToken, parameters.ToArray());
        }

        internal static int LoadServerTotalCount(string storeName, List<object> parameters)
        {
            try
            {
                RemovePageParams(parameters);
                RemoveParameter(parameters, "@CursorNgayLap");
                RemoveParameter(parameters, "@MaDA");
                SetParameter(parameters, "@Total", SqlDbType.Int, 0);
                using (var db = Db.Executor())
                {
                    db.CommandTimeout = 300;
                    var value = db.ExecProc_NonQuery_PramOut(storeName, "@Total", parameters.ToArray());
                    return Convert.ToInt32(value);
                }
            }
            catch (Exception exception)
            {
                log.Warn("Cannot load total count from {0}: {1}", storeName, exception.Message);
                return -1;
            }
        }

        internal static DataTable LoadServerSummary(string storeName, List<object> parameters)
        {
            try
            {
                RemovePageParams(parameters);
                RemoveParameter(parameters, "@CursorNgayLap");
                if (!StoreSupportsParameter(storeName, "@MaDA"))
                {
                    RemoveParameter(parameters, "@MaDA");
                }
                RemoveParameter(parameters, "@Total");
                return Db.FetchTable(storeName, parameters.ToArray());
            }
            catch (Exception exception)
            {
                log.Warn("Cannot load server summary from {0}: {1}", storeName, exception.Message);
                return null;
            }
        }

        public static object FetchData(this ReportDef report, Form form)
        {
            var paramList = report.GetParams(form);
            if (!StoreSupportsPaging(report.StoreName))
            {
                RemovePageParams(paramList);
            }
            return Db.FetchTable(report.StoreName, paramList.ToArray());
        }

        public static object FetchData(this ReportDef report, PageContext page, List<object> paramList)
        {
            var parameters = new List<object>(paramList);
            if (page != null && StoreSupportsPaging(report.StoreName))
            {
                SetParameter(parameters, "@Page", SqlDbType.Int, page.PageIndex <= 0 ? 1 : page.PageIndex);
                SetParameter(parameters, "@PageSize", SqlDbType.Int, Math.Max(1, page.PageSize));
            }
            else
            {
                RemovePageParams(parameters);
            }
            var log = new StringBuilder();
            var args = parameters.ToArray();
            // Writes the parameters into one log line. A name followed by a type is written as
            // "@MaKH (NVarChar) = value; " and the loop skips three items, while a name followed
            // directly by a value is written as a pair and the loop skips two.
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] is string && i < args.Length - 1)
                {
                    if (args[i + 1] is SqlDbType)
                    {
                        log.Append(string.Format("{0} ({1}) = {2}; ", args[i], args[i + 1], args[i + 2]));
                        i += 2;
                    }
                    else
                    {
                        log.Append(string.Format("{0} = {1}; ", args[i], args[i + 1]));
                        i += 1;
                    }
                }
                else
                {
                    log.Append(string.Format("{0}; ", args[i]));
                }
            }
            ReportProcessor.log.Info("[FetchData Parameters for {0}]: {1}", report.StoreName, log.ToString());
            return Db.FetchTable(report.StoreName, parameters.ToArray());
        }

        /// <summary>
        /// Sorts a freshly bound grid when it has no sort column yet. The grid's OrderBy column is
        /// used first, then NgayLap, then NgayHT. Only a column index of 1 or more is sorted, so
        /// when none of these columns is found the grid stays unsorted. Any exception is swallowed
        /// and the grid is left as it is.
        /// </summary>
        private static void ApplySort(Form form, AdaGrid g, string currentSortCol, C1.Win.C1FlexGrid.SortFlags currentSortOrder)
        {
            if (g.SortColumn != null) return;
            try
            {
                // This branch runs only when a sort column name was passed in; BindData reads that
                // name from the grid itself.
                if (!string.IsNullOrEmpty(currentSortCol))
                {
                    g.Sort(currentSortOrder, g.Cols[currentSortCol].Index);
                }
                else
                {
                    var sortingColIndex = 1;
                    if (!string.IsNullOrEmpty(g.Options.OrderBy) && g.Cols.Contains(g.Options.OrderBy))
                    {
                        sortingColIndex = g.Cols[g.Options.OrderBy].Index;
                    }
                    else
                    {
                        sortingColIndex = g.Cols.Contains("NgayLap") ? g.Cols["NgayLap"].Index : -1;
                        if (sortingColIndex < 0)
                            sortingColIndex = g.Cols.Contains("NgayHT") ? g.Cols["NgayHT"].Index : 0;
                    }
                    if (sortingColIndex >= 1)
                    {
                        var sortOrder = g.Options.SortOrder;
                        string sAsc = ThamSoHeThong.BangKeSortAsc;
                        // For SydaraFormBangKe, the system setting BangKeSortAsc overrides the
                        // grid's order: ASC gives ascending, any other non-empty text gives
                        // descending, and an empty setting keeps g.Options.SortOrder.
                        if (form is SydaraFormBangKe && !string.IsNullOrEmpty(sAsc))
                        {
                            sortOrder = StringUtils.IsEqual("ASC", sAsc)
                                ? GridSortOrder.Asc
                                : GridSortOrder.Des;
                        }
                        if (sortOrder == GridSortOrder.Asc)
                        {
                            g.Sort(C1.Win.C1FlexGrid.SortFlags.Ascending, sortingColIndex);
                        }
                        else
                        {
                            g.Sort(C1.Win.C1FlexGrid.SortFlags.Descending, sortingColIndex);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns a copy of the grid's table in the grid's current sort order, so later edits to
        /// the result do not touch the bound data. Returns null when the grid has no table, and the
        /// unsorted copy when no sort column is set.
        /// </summary>
        public static DataTable GetCopyTableGrid(AdaGrid g)
        {
            var tb = g.Table;
            if (tb == null) return null;
            tb = tb.Copy();
            if (g.SortColumn != null)
            {
                // Builds a DataView sort string from the grid's sort column, such as "NgayLap
                // desc"; ToTable then produces rows in that order.
                var orderCol = g.SortColumn.Name + (g.SortColumn.Sort == C1.Win.C1FlexGrid.SortFlags.Ascending ? " asc" : " desc");
                var dv = tb.DefaultView;
                dv.Sort = orderCol;
                return dv.ToTable();
            }
            return tb;
        }
        /// <summary>
        /// Exports the grid's rows and the master record to Excel. If the form has no Excel
        /// templates registered under its name plus _Excel, one export runs at once. Otherwise a
        /// context menu lists the templates and each menu entry runs its own export. When onEmpty
        /// is given, it receives the file name or template code instead of the built-in export.
        /// </summary>
        public static void DoExportVoucher(this System.Windows.Forms.Form form, IContainer components,AdaGrid g, Button btn, DataTable dtMaster, string fileName = "", Action<string> onEmpty = null)
        {
            // dtItem is the grid's own Table object, not a copy, so the columns added below go
            // into the table the grid is bound to.
            var dtItem = g.Table;
            var dtkhachhang = new DataTable();
            var fname = fileName;
            if (string.IsNullOrEmpty(fname))
            {
                // The file name defaults to the form's Name with .xlsx appended.
                fname = form.Name + ".xlsx";
            }
            var lstReport = ReportUtils.LoadReports(form.Name + "_Excel").ToList();
            if (lstReport.Count <= 0)
            {
                if (onEmpty != null)
                {
                    onEmpty?.Invoke(fname);
                }
                else
                {
                    var _file = ExportUtils.PrepareTemplate(g, fname, form.Text);
                    var exporter = new ValvaTix.XlsxExporter(_file, 1);
                    exporter.Export(new ValvaTix.ExportRequest { HasNgayThangNam = true });

                    if (dtMaster != null)
                    {
                        // GetTableKH may return null, and then ExportInfo receives null for the
                        // customer table.
                        dtkhachhang = GetTableKH(dtMaster);
                        exporter.ExportInfo(dtMaster.Copy(), dtkhachhang);
                    }
                    if (dtItem != null)
                    {
                        // This uses dtkhachhang.Rows[0] and dtMaster.Rows[0] when they exist;
                        // an empty string is used when either table is missing or has no row.
                        DataUtil.AddColumnDf(dtItem, "TenKH", typeof(string), dtkhachhang != null && dtkhachhang.Rows.Count > 0 ? TalriRo.CoreCols.GetString(TalriRo.Cols.Name, dtkhachhang.Rows[0]) : "");
                        DataUtil.AddColumnDf(dtItem, "ID2", typeof(string), dtMaster != null && dtMaster.Rows.Count > 0 ? TalriRo.CoreCols.GetString(TalriRo.Cols.ID2, dtMaster.Rows[0]) : "");
                        exporter.ExportItems(dtItem);
                    }
                    exporter.Save(ValvaTix.XlsxPageSize.A4, true);
                }
            }
            else
            {
                // Each handler captures its own entry, because foreach creates a new variable for
                // each pass. All handlers share dtkhachhang, and each run refreshes it from
                // dtMaster before using it.
                var ex = new List<ButtonEvent>();
                foreach (var entry in lstReport)
                {
                    ex.Add(new ButtonEvent()
                    {
                        Name = entry.Code,
                        Text = entry.Name,
                        Handler = (ctx) =>
                        {
                            if (onEmpty != null)
                            {
                                onEmpty?.Invoke(entry.Code);
                            }
                            else
                            {
                                // Each template uses its Code as the template or file passed to
                                // PrepareTemplate and its Name as the title.
                                var _file = ExportUtils.PrepareTemplate(g, entry.Code, entry.Name);
                                var exporter = new ValvaTix.XlsxExporter(_file, 1);
                                exporter.Export(new ValvaTix.ExportRequest { HasNgayThangNam = true });

                                if (dtMaster != null)
                                {
                                    dtkhachhang = GetTableKH(dtMaster);
                                    exporter.ExportInfo(dtMaster.Copy(), dtkhachhang);
                                }
                                if (dtItem != null)
                                {
                                    DataUtil.AddColumnDf(dtItem, "TenKH", typeof(string), dtkhachhang != null && dtkhachhang.Rows.Count > 0 ? TalriRo.CoreCols.GetString(TalriRo.Cols.Name, dtkhachhang.Rows[0]) : "");
                                    DataUtil.AddColumnDf(dtItem, "ID2", typeof(string), dtMaster != null && dtMaster.Rows.Count > 0 ? TalriRo.CoreCols.GetString(TalriRo.Cols.ID2, dtMaster.Rows[0]) : "");
                                    exporter.ExportItems(dtItem);
                                }
                                exporter.Save(ValvaTix.XlsxPageSize.A4, true);
                            }
                        }
                    });
                }
                // Nothing is exported until the user picks an item from the menu shown under btn.
                var cm = form.AttachContextMenu(components, "", ex);
                UIForms.ShowContextMenu(btn, cm);
            }
           
        }
        /// <summary>
        /// Looks up the customer named by the MaKH column of the master table's first row. Returns
        /// null when the table is missing or empty, when MaKH is blank, or when the query throws,
        /// which is logged.
        /// </summary>
        private static DataTable GetTableKH(DataTable dtInfo)
        {
            if (dtInfo == null || dtInfo.Rows.Count <= 0) return null;
            string makh = TalriRo.CoreCols.GetString("MaKH", dtInfo.Rows[0]);
            if (string.IsNullOrEmpty(makh)) return null;
            try
            {
                DataTable dtkhachhang = GetDataInfo_KhachHang(makh);
                return dtkhachhang;
            }
            catch (Exception ex)
            {
                log.Error("Error gettbkh {0}", ex.Message);
                return null;
            }
        }

        public static DataTable GetDataInfo_KhachHang(string MaKH = "")
        {

            return Db.QueryReturnTable(@"select Code = a.MaKH,Name = a.TenKH_V, TenKH=a.TenKH_V,a.MaKH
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
           
        }

    }
}
