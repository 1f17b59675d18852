/*
 * Supports the report screens of the application: opening the FastReport designer on a report
 * file, laying out filter controls for a report's parameters, turning those parameters into SQL
 * arguments, loading data from stored procedures or queries, binding it to a grid and exporting
 * voucher data to an Excel template. Parameters travel between methods as one flat list of triples
 * (name, SqlDbType, value). GetParams builds that list, and SetParameter, RemoveParameter and the
 * Remove*Params helpers edit it in place before FetchData, the Stream* methods or the total and
 * summary loaders hand it to the database. Whether a stored procedure exists or declares a given
 * parameter is remembered in two process-wide caches, while paging support is queried afresh on
 * every call. The designer methods back up the report file before loading it and point the
 * report's SQL connection at the current database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using FastReport;
using FastReport.Design;
using FastReport.Design.StandardDesigner;
using FastReport.Export.Pdf;
using FastReport.Preview;
using PrineVo.Module.Reports;
using System.IO;

using NLog;

using PrineVo.Properties;
using C1.Win.C1FlexGrid;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using FastReport.Data;

namespace PrineVo.Reports
{
    /// <summary>
    /// Stateless apart from the logger and the two lookup caches below, so its methods can be
    /// called from any screen. The grid and control methods must run on the UI thread because they
    /// touch WinForms controls.
    /// </summary>
    public static class ReportProcessor
    {
        /// <summary>
        /// Outcome of one StreamCursorServerData call, which the caller uses to decide whether to
        /// ask for another page and with which cursor.
        /// </summary>
        internal sealed class CursorPageLoadResult
        {
            /// <summary>
            /// Number of rows received across all batches of the call.
            /// </summary>
            public int RowCount { get; set; }
            /// <summary>
            /// NgayLap of the last row, in the order the rows arrived, whose NgayLap was not
            /// DBNull. It stays null when no row had a value or the result had no NgayLap column.
            /// </summary>
            public DateTime? NextCursor { get; set; }
            /// <summary>
            /// True only for a full page whose cursor moved to an earlier NgayLap; see the rule at
            /// the end of StreamCursorServerData.
            /// </summary>
            public bool HasNextPage { get; set; }
        }

        /// <summary>
        /// Shared NLog logger for timings, fetched parameters and failed schema lookups.
        /// </summary>
        public static readonly Logger log = LogManager.GetLogger("ReportProcessor");

        private static readonly ConcurrentDictionary<string, bool> _storeParamCache =
            new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Maps a trimmed procedure name to whether it exists as a procedure. Like the parameter
        /// cache, it is never cleared here and also keeps false results from failed lookups.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> _procExistsCache =
            new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Opens the report in the designer embedded as a borderless tab of the main window. The
        /// order matters: the file is backed up, loaded, given the DataSet, its data sources are
        /// enabled, and it is wired to PrineVo.dll and the current database before being handed to
        /// the designer.
        /// </summary>
        public static void ShowReportDesigner(string reportName, DataSet sources)
        {
            // Config.PreviewSettings is global FastReport configuration, so this button set
            // applies to every preview opened later in the process, not just this report.
            FastReport.Utils.Config.PreviewSettings.Buttons = PreviewButtons.Print | PreviewButtons.Open | PreviewButtons.Save |
                                    PreviewButtons.Email | PreviewButtons.Find | PreviewButtons.Zoom | PreviewButtons.Outline |
                                    PreviewButtons.PageSetup | PreviewButtons.Edit | PreviewButtons.Watermark | PreviewButtons.Navigator |
                                    PreviewButtons.Close | PreviewButtons.CopyPage | PreviewButtons.DeletePage;
            FastReport.Utils.Config.UseRibbon = true;

            // TopLevel = false is what lets the form be placed inside another container as a tab;
            // a top-level form cannot be added as a child control.
            DesignerForm designerForm =
                    new DesignerForm() { Dock = System.Windows.Forms.DockStyle.Fill, TopLevel = false, TopMost = true };
            designerForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            designerForm.Designer.UIStyle = FastReport.Utils.UIStyle.System;
            designerForm.Icon = Resources.logo;
            var f = ReportFiles.GetReportFile(reportName);

            // The backup is taken before loading, so the copy holds the file as it was before
            // anything is designed and saved over it.
            DoBackupReportFile(f);

			Report report = new FastReport.Report();
            report.Load(f);
            report.RegisterData(sources);
            // Each table of the DataSet is looked up by its TableName and enabled, so all of them
            // can be used from the designer, not only the ones the report file already referenced.
            for (int i = 0; i <= sources.Tables.Count - 1; i++)
            {
                var tableName = sources.Tables[i].TableName;
                report.GetDataSource(tableName).Enabled = true;
            }

            // Must come after Load: Load replaces the report's dictionary and references, so
            // wiring done earlier would be lost.
            LoadDll(report);

            designerForm.Designer.Report = report;
            report.Design();
            designerForm.Show();
			// The main UI receives the form through its AddTabForm delegate and hosts it as a tab.
			TalriRo.MainUI.AddTabForm.Invoke(designerForm);
        }

        /// <summary>
        /// Same preparation as ShowReportDesigner, but it returns a normal, resizable window for
        /// the caller to show. It also leaves Config.UseRibbon as it is.
        /// </summary>
        public static Form GetReportDesignerForm(string reportName, DataSet sources)
        {
            FastReport.Utils.Config.PreviewSettings.Buttons = PreviewButtons.Print | PreviewButtons.Open | PreviewButtons.Save |
                                    PreviewButtons.Email | PreviewButtons.Find | PreviewButtons.Zoom | PreviewButtons.Outline |
                                    PreviewButtons.PageSetup | PreviewButtons.Edit | PreviewButtons.Watermark | PreviewButtons.Navigator |
                                    PreviewButtons.Close | PreviewButtons.CopyPage | PreviewButtons.DeletePage;

            DesignerForm designerForm =
                     new DesignerForm()
                     {
                         MinimizeBox = true,
                         MaximizeBox = true,
                         WindowState = FormWindowState.Normal,
                         Dock = DockStyle.None
                     };
            designerForm.Designer.UIStyle = FastReport.Utils.UIStyle.System;
            designerForm.Icon = Resources.logo;
            var f = ReportFiles.GetReportFile(reportName);

            DoBackupReportFile(f);

            Report report = new FastReport.Report();
            report.Load(f);
            report.RegisterData(sources);
            for (int i = 0; i <= sources.Tables.Count - 1; i++)
            {
                var tableName = sources.Tables[i].TableName;
                report.GetDataSource(tableName).Enabled = true;
            }

            LoadDll(report);

            designerForm.Designer.Report = report;
            report.Design();
            
            return designerForm;
        }

        /// <summary>
        /// Prepares a loaded report to run inside this application: its scripts can reference
        /// PrineVo.dll, and it has an SQL connection named "Current" that uses
        /// DbConfig.ConnectionString. Whatever database the report was designed against, it now
        /// queries the configured one.
        /// </summary>
        public static void LoadDll(FastReport.Report report)
        {
            // Reports reference PrineVo.dll so their scripts can use its types; it is added only
            // once.
            var referencedAssemblies = new List<string>(report.ReferencedAssemblies);
            if (!referencedAssemblies.Contains("PrineVo.dll"))
            {
                referencedAssemblies.Add("PrineVo.dll");
                report.ReferencedAssemblies = referencedAssemblies.ToArray();
            }

            MsSqlDataConnection msSqlDataConnection = null;
            // The loop does not stop at the first match, so when a report holds several
            // MsSqlDataConnection entries the last one is reused and the others keep their stored
            // connection strings.
            foreach (var connection in report.Dictionary.Connections)
            {
                if (connection is MsSqlDataConnection)
                {
                    msSqlDataConnection = (MsSqlDataConnection)connection;
                }
            }

            // A report without any SQL connection gets a new one with alias "Current", so queries
            // written against that alias resolve.
            if (msSqlDataConnection == null)
            {
                msSqlDataConnection = new MsSqlDataConnection
                {
                    Alias = "Current",
                    Enabled = true
                };
                report.Dictionary.Connections.Add(msSqlDataConnection);
            }
            // Both the connection string and the name are overwritten even on an existing
            // connection.
            msSqlDataConnection.ConnectionString = DbConfig.ConnectionString;
            msSqlDataConnection.Name = "Current";
        }

        public static void DoBackupReportFile(string reportFile)
        {
            try
            {
                Utils.Run(() =>
                {
                    var file = new FileInfo(reportFile);
                    var dir = ReportUtils.CheckBackupDir();

                    // The pattern file.Name + "*" matches the earlier timestamped copies of this
                    // file. The StartsWith check below applies the same prefix test again.
                    var files = Directory.GetFiles(dir, file.Name + "*");

                    // A new copy is made only when no existing copy has a LastAccessTime at or
                    // after the report file's own LastAccessTime. If a copy exists whose access
                    // time is not older than the file's, nothing is copied.
                    if (files.Where(f =>
                    {
                        var fi = new FileInfo(f);
                        return fi.Name.StartsWith(file.Name) && fi.LastAccessTime >= file.LastAccessTime;
                    }).Count() <= 0)
                    {
                        // The timestamp goes down to seconds, so two backups in the same second
                        // would produce the same target name.
                        var fileBak = Path.Combine(dir, file.Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                        Utils.File.Copy(reportFile, fileBak);
                    }
                });
            }
            catch { }
        }

        /// <summary>
        /// Looks up the report definition for a key in SydaraReportStore and returns it unchanged.
        /// </summary>
        public static ReportDef Get(string reportKey)
        {
            return SydaraReportStore.Get(reportKey);
        }

        /// <summary>
        /// Applies the definition's grouping, aggregate columns, default order and group display to
        /// the grid, then returns the same definition so calls can be chained. A null report
        /// returns null and leaves the grid untouched. Each of the first three settings is skipped
        /// when the report does not set it.
        /// </summary>
        public static ReportDef BindGridOptions(this ReportDef report, AdaGrid g)
        {
            if (report == null)
                return report;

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
            // The grid always ends up limited to sorting by one column at a time, whatever it
            // allowed before.
            g.AllowSorting = AllowSortingEnum.SingleColumn;
           
            return report;
        }

        /// <summary>
        /// Builds one filter control per parameter that has a control and stacks them on the panel.
        /// A SydaraPanel that has a FilterManager does all of this itself, and nothing else here
        /// runs. Every parameter with HasControl must be a ReportParamBase, or the cast below
        /// throws and the controls added so far are rolled back.
        /// </summary>
        public static void SetupControls(this ReportDef report, System.Windows.Forms.Control pnlFilter)
        {
            if (pnlFilter is SydaraPanel sydaraPanel && sydaraPanel.FilterManager != null)
            {
                sydaraPanel.FilterManager.SetupControls(report);
                return;
            }

            // Tranh vong re-layout lien tuc khi them control vao pnlFilter
            pnlFilter.SuspendLayout();

            var addedControls = new List<System.Windows.Forms.Control>();
            try
            {
                // y holds the top of the last placed control, and each control goes 26 pixels
                // lower. The first lands at 36, the second at 62, the third at 88, all at x = 16
                // and 548 by 25 pixels.
                int y = 10;
                int x = 16;
                int w = 548;
                int h = 25;
                Form currentForm = pnlFilter.FindForm();
                var paramControlMap = new Dictionary<string, System.Windows.Forms.Control>();

                foreach (var param in report.Parameters)
                {
                    // Parameters without a control are skipped here; GetParams resolves their
                    // values later without any UI.
                    if (!param.HasControl) { continue; }

                    ((ReportParamBase)param).form = currentForm;
                    // BuildControl may return null, in which case the parameter gets no control
                    // and no binding.
                    var c = param.BuildControl();

                    if (c == null) { continue; }

                    // The control is recorded before anything else can fail, so the catch block
                    // can remove it.
                    addedControls.Add(c);

                    c.Name = param.ControlName;
                    c.BackColor = Color.White;
                    c.Location = new System.Drawing.Point(x, y + 26);
                    // A checkbox is moved right by the parameter's LabelWidth, so it lines up
                    // after the label column instead of at the left edge.
                    if (c is AdaCheckBox)
                    {
                        c.Location = new System.Drawing.Point(x + param.LabelWidth, y + 26);
                    }

                    // y is taken from the control's Y, so a checkbox advances the stack by 26 like
                    // any other control.
                    y = c.Location.Y;

                    c.Size = new Size(w, h);
                    c.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
                    c.Visible = true;
                    pnlFilter.Controls.Add(c);

                    if (c != null && param is ReportParamBase baseParam)
                    {
                        // ControlAdded runs after the control is on the panel, so it receives a
                        // control that already has a parent.
                        baseParam.ControlAdded(c);
                    }

                    // Keyed by parameter name. With duplicate names the later control wins, and
                    // the second pass below binds both parameters to it.
                    paramControlMap[param.Name] = c;
                }


                // Binding happens in a second pass, after every control exists, so a parameter can
                // link to a control built for a parameter listed after it.
                foreach (var param in report.Parameters)
                {
                    if (param.HasControl && param is ReportParamBase baseParam &&
                        paramControlMap.TryGetValue(param.Name, out var boundControl))
                    {
                        baseParam.BindControl(paramControlMap, boundControl);
                    }
                }

                // The panel height is fixed at 600 whatever the number of controls; the panel's
                // container has to scroll or clip if they run past it.
                pnlFilter.Height = 600;
            }
            catch
            {
                // On any failure, every control added in this call is removed and disposed before
                // the exception is rethrown, so the panel is not left half built.
                foreach (var c in addedControls)
                {
                    pnlFilter.Controls.Remove(c);
                    c.Dispose();
                }
                throw;
            }
            finally
            {
                // Runs on success and on failure, so layout never stays suspended.
                pnlFilter.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Variant of SetupControls for a narrow side panel: the controls still go one under
        /// another, but each is 52 pixels high and as wide as the panel minus 5. There is no
        /// SydaraPanel shortcut here and no rollback when something fails.
        /// </summary>
        public static void SetupControlsHorizontal(this ReportDef report, System.Windows.Forms.Control pnlFilter)
        {
            pnlFilter.SuspendLayout();
            // Vertical pitch trace: the first control lands at y + 8 = 10 and y becomes 60. The
            // second lands at 68 and y becomes 118, so consecutive controls are 58 pixels apart.
            int y = 2;
            int x = 0;
            int w = pnlFilter.Width - 5;
            int h = 50;
            Form currentForm = pnlFilter.FindForm();

            var paramControlMap = new Dictionary<string, System.Windows.Forms.Control>();
            foreach (var param in report.Parameters)
            {
                if (!param.HasControl) { continue; }

                ((ReportParamBase)param).form = currentForm;
                // Passes true to BuildControl, unlike the other two layout methods.
                var c = param.BuildControl(true);

                if (c == null) { continue; }

                c.Name = param.ControlName;
                c.BackColor = Color.White;
                c.Location = new System.Drawing.Point(x, y + 8);
                if (c is AdaCheckBox)
                {
                    // A checkbox here is placed 26 pixels down rather than 8, so the next control
                    // also starts 18 pixels lower than after a regular one.
                    c.Location = new System.Drawing.Point(x + param.LabelWidth, y + 26);
                }

                y = c.Location.Y + h;

                c.Size = new Size(w, h + 2);
                c.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
                c.Visible = true;
                pnlFilter.Controls.Add(c);

                if (c != null && param is ReportParamBase baseParam)
                {
                    baseParam.ControlAdded(c);
                }

                paramControlMap[param.Name] = c;
            }

            // Same two-pass binding as SetupControls, so links to later parameters resolve.
            foreach (var param in report.Parameters)
            {
                if (param.HasControl && param is ReportParamBase baseParam &&
                    paramControlMap.TryGetValue(param.Name, out var boundControl))
                {
                    baseParam.BindControl(paramControlMap, boundControl);
                }
            }

            pnlFilter.Height = 600;
            pnlFilter.ResumeLayout();
        }

        /// <summary>
        /// Lays out controls for an explicit parameter list rather than a report, with a 26 pixel
        /// pitch starting at y = 31 and a width of the panel minus 10. Unlike the other two
        /// methods, it grows the panel when the controls need more room than it has.
        /// </summary>
        public static void SetupControl(this System.Windows.Forms.Control pnlFilter, List<IReportParam> parameters)
        {
            pnlFilter.SuspendLayout();

            int y = 5;
            int x = 5;
            int w = pnlFilter.Width - 10;
            int h = 26;

            Form currentForm = pnlFilter.FindForm();

            // yy starts at 5 and adds each control's height, which is normally 26 because the size
            // is set just before it is read.
            int yy = 5;
            var paramControlMap = new Dictionary<string, System.Windows.Forms.Control>();
            foreach (var param in parameters)
            {
                if (!param.HasControl) { continue; }

                ((ReportParamBase)param).form = currentForm;
                var c = param.BuildControl();
                if (c == null) { continue; }

                c.Location = new System.Drawing.Point(x, y + 26);
				if (c is AdaCheckBox)
				{
					c.Location = new System.Drawing.Point(x + param.LabelWidth, y + 26);
				}
				c.Name = param.ControlName;
                y = c.Location.Y;
                c.Size = new Size(w, h);
                c.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
                c.Visible = true;
                pnlFilter.Controls.Add(c);
                yy += c.Height;
                if (c != null && param is ReportParamBase baseParam)
                {
                    baseParam.ControlAdded(c);
                }

                paramControlMap[param.Name] = c;
            }

            foreach (var param in parameters)
            {
                if (param.HasControl && param is ReportParamBase baseParam &&
                    paramControlMap.TryGetValue(param.Name, out var boundControl))
                {
                    baseParam.BindControl(paramControlMap, boundControl);
                }
            }

            // The panel grows by yy + 50, not to it. With ten controls yy = 5 + 10 × 26 = 265, so
            // a panel 200 pixels high becomes 200 + 315 = 515.
            if (yy > pnlFilter.Height)
            {
                pnlFilter.Height += yy + 50;
            }
            pnlFilter.ResumeLayout();
        }

        private static string BuildParamName(string Name)
        {
            return Name.StartsWith("@") ? Name : "@" + Name;
        }

        /// <summary>
        /// Decides whether rows of the incoming table can be copied into the grid's current table.
        /// Columns must match by position, name and exact type, and either table being null means
        /// no match. Columns of the current table marked FlatGridCheckColumn are left out first, so
        /// current [A, mark, B] matches incoming [A, B].
        /// </summary>
        internal static bool HaveSameColumns(DataTable current, DataTable incoming)
        {
            if (current == null || incoming == null)
            {
                return false;
            }

            var currentColumns = current.Columns.Cast<DataColumn>()
                .Where(c => !c.ExtendedProperties.ContainsKey("FlatGridCheckColumn"))
                .ToList();
            if (currentColumns.Count != incoming.Columns.Count)
            {
                return false;
            }

            for (int i = 0; i < currentColumns.Count; i++)
            {
                if (currentColumns[i].ColumnName != incoming.Columns[i].ColumnName ||
                    currentColumns[i].DataType != incoming.Columns[i].DataType)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Puts new data on the grid. With remote paging and an unchanged schema, rows are copied
        /// into the table already bound, which keeps the grid's columns and layout and only
        /// refreshes subtotals, colours and merging. Otherwise the data source is replaced, local
        /// sorting is applied, the grid format is reapplied, and the format is applied once more
        /// later through BeginInvoke. Redraw is off for the whole call and turned back on in
        /// finally, which also logs the elapsed time, including on the early return.
        /// </summary>
        public static void BindData(this ReportDef report, Form form, AdaGrid g, object data)
        {
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            try
            {
                g.Redraw = false;
                var incomingTable = data as DataTable;
                var currentTable = g.DataSource as DataTable;
                // Needs both the grid's current source and the new data to be DataTables; anything
                // else goes through the full rebind.
                bool canPatchTable = report.RemotePaging && HaveSameColumns(currentTable, incomingTable);
                if (canPatchTable)
                {
                    // When the grid already holds this very table, nothing is copied; clearing it
                    // first would delete the rows that were about to be imported.
                    if (!ReferenceEquals(currentTable, incomingTable))
                    {
                        // BeginLoadData turns off notifications, index upkeep and constraints
                        // while rows are imported. EndLoadData in finally makes sure the table
                        // never stays in load mode, even when an import fails.
                        currentTable.BeginLoadData();
                        try
                        {
                            currentTable.Clear();
                            foreach (DataRow row in incomingTable.Rows)
                            {
                                currentTable.ImportRow(row);
                            }
                        }
                        finally
                        {
                            currentTable.EndLoadData();
                        }
                    }
                }
                else
                {
                    g.DataSource = data;
                    // Local sorting is applied only when the grid holds all the data; under remote
                    // paging it would only reorder the current page.
                    if (!report.RemotePaging)
                    {
                        // These values are read after the new source is bound. ApplySort returns
                        // at once when the grid still has a sort column, so in practice it only
                        // sets the default order for a grid that is not sorted.
                        var currentSortCol = g.SortColumn == null ? "" : g.SortColumn.Name;
                        SortFlags currentSortOrder = g.SortColumn == null ? SortFlags.Ascending : g.SortColumn.Sort;
                        ApplySort(form, g, currentSortCol, currentSortOrder);
                    }
                }
                g.Options.MergeAllCell = false;
                // Cell merging is turned off for tables above 5000 rows: 5000 rows still merge,
                // 5001 do not. Data that is not a DataTable counts as allowed.
                bool mergeAllowed = incomingTable == null || incomingTable.Rows.Count <= 5000;
                g.Options.ColColor = report.ColColor;

                // The patch path keeps the existing column setup, so only the derived parts
                // (subtotals, colours, merging) are refreshed before returning.
                if (canPatchTable)
                {
                    g.LoadSubTotals();
                    g.ApplyColor();
                    ApplyMergeCols(report, g, mergeAllowed);
                    ApplyBangKeGridOptions(form, g);
                    g.Invalidate();
                    return;
                }

                // Reapplies the saved column format for the report's grid name, because a new data
                // source rebuilds the columns.
                g.SetFormatGrid(report.GridName);

                ApplyMergeCols(report, g, mergeAllowed);
                ApplyBangKeGridOptions(form, g);

                var boundData = data;
                // The format is queued a second time to run after the current message has been
                // handled. BeginInvoke needs a window handle; an InvalidOperationException, for
                // example when the handle is destroyed between the check and the call, is
                // swallowed and only the second pass is lost.
                if (g.IsHandleCreated && !g.IsDisposed)
                {
                    try
                    {
                        g.BeginInvoke(new Action(() =>
                        {
                            // The queued pass is skipped when the grid was disposed or another
                            // BindData bound different data in the meantime (reference
                            // comparison).
                            if (!g.IsDisposed && g.DataSource == boundData)
                            {
                                g.SetFormatGrid(report.GridName);
                                ApplyMergeCols(report, g, mergeAllowed);
                                ApplyBangKeGridOptions(form, g);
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
                g.Redraw = true;
                sw.Stop();
                log.Info("[{0}] Render data in {1} seconds", report.FormName, sw.Elapsed.TotalSeconds);
            }
        }

        private static void ApplyBangKeGridOptions(Form form, AdaGrid g)
        {
        }

        /// <summary>
        /// Enables merging only on non-fixed columns whose name appears in report.MergeCols,
        /// compared without case, so "makh" matches "MaKH". RestrictCols limits merging to those
        /// flagged columns. With merging not allowed or no merge columns, every flag is cleared and
        /// grid merging is set to None.
        /// </summary>
        private static void ApplyMergeCols(ReportDef report, AdaGrid g, bool mergeAllowed)
        {
            var mergeCols = mergeAllowed ? report.MergeCols : null;
            bool hasMergeCols = mergeCols != null && mergeCols.Count > 0;
            if (g.Cols != null)
            {
                for (int i = g.Cols.Fixed; i < g.Cols.Count; i++)
                {
                    string colName = g.Cols[i].Name;
                    g.Cols[i].AllowMerging = hasMergeCols &&
                                             !string.IsNullOrEmpty(colName) &&
                                             mergeCols.Contains(colName, StringComparer.OrdinalIgnoreCase);
                }
            }
            g.AllowMerging = hasMergeCols ? AllowMergingEnum.RestrictCols : AllowMergingEnum.None;
        }

        internal static object LoadBangKeData(ReportDef report, PrineVo.Forms.PageContext page, List<object> paramList)
        {
            if (page != null && StoreSupportsPaging(report.StoreName))
            {
                page.PageSize = Math.Max(1, UserSetting.Instance.PageSizeServer);
            }

            var sw = Stopwatch.StartNew();
            var data = FetchData(report, page, paramList);
            sw.Stop();

            var table = data as DataTable;
            log.Info(
                "[{0}] Initial page {1} from server: {2} rows in {3:N0} ms",
                report.FormName,
                page?.PageIndex ?? 1,
                table?.Rows.Count ?? 0,
                sw.Elapsed.TotalMilliseconds);
            if (page != null)
            {
                page.LoadedFromCache = false;
            }

            return data;
        }

        /// <summary>
        /// Gives the value of a parameter that has no control, checking cases in this order. A
        /// from-date uses its own DateTime unless it is MinValue or MaxValue, and otherwise falls
        /// back to report.getTuNgay, then the current time. A to-date uses report.getDenNgay or
        /// null, ignoring its own Value. Names "lang" and "User" take the current user's language
        /// and user. A ReportParam with a GetControl callback uses the callback. Anything else
        /// returns its Value.
        /// </summary>
        internal static object ResolveUnboundParameterValue(ReportDef report, IReportParam param)
        {
            if (param is ReportParamDatePicker datePickerParam)
            {
                if (datePickerParam.IsFromDateParam)
                {
                    var fallbackTuNgay = report.getTuNgay?.Invoke() ?? DateTime.Now;
                    return param.Value is DateTime tuNgay &&
                        tuNgay != DateTime.MinValue &&
                        tuNgay != DateTime.MaxValue
                            ? tuNgay
                            : fallbackTuNgay;
                }

                // A date picker that is neither a from-date nor a to-date falls through to the
                // name checks below.
                if (datePickerParam.IsToDateParam)
                {
                    return report.getDenNgay?.Invoke();
                }
            }

            if (StringUtils.IsEqual("lang", param.Name))
            {
                return CurrentUser.Language;
            }

            if (StringUtils.IsEqual("User", param.Name))
            {
                return CurrentUser.User;
            }

            if (param is ReportParam reportParam && reportParam.GetControl != null)
            {
                return reportParam.GetControl(report);
            }

            return param.Value;
        }

        /// <summary>
        /// Builds the flat argument list [name, SqlDbType, value, ...] from the report's parameters
        /// and the form's controls. Only the first parameter with a given name is used (exact-case
        /// match). Parameters with a control contribute whatever BuildParameters returns; a
        /// parameter whose control cannot be found contributes nothing, so the procedure falls back
        /// to its own default.
        /// </summary>
        public static List<object> GetParams(this ReportDef report, System.Windows.Forms.Form form)
        {
            var p = new List<object>();

            var loadedParamNames = new HashSet<string>();
            foreach (var param in report.Parameters)
            {
                if (loadedParamNames.Contains(param.Name)) { continue; }

                loadedParamNames.Add(param.Name);
                if (!param.HasControl)
                {
                    var isDateParam = param is ReportParamDatePicker datePickerParam &&
                        (datePickerParam.IsFromDateParam || datePickerParam.IsToDateParam);
                    var hasGetControl = param is ReportParam reportParam && reportParam.GetControl != null;
                    // An unbound parameter is sent only in the special cases handled by
                    // ResolveUnboundParameterValue or when it has a non-null Value. Otherwise it
                    // is left out entirely.
                    if (isDateParam || StringUtils.IsEqual("lang", param.Name) || StringUtils.IsEqual("User", param.Name) ||
                        hasGetControl || param.Value != null)
                    {
                        var value = ResolveUnboundParameterValue(report, param);
                        p.Add(BuildParamName(param.Name));
                        p.Add(param.DbType);
                        // Only date parameters go through DateUtils.SqlValue, and only when the
                        // resolved value really is a DateTime; a null to-date is sent as null.
                        p.Add(isDateParam && value is DateTime dateValue ? DateUtils.SqlValue(dateValue) : value);
                    }

                    continue;
                }

                // The control is searched first by ControlName through all nested controls of the
                // form.
                var c = form.Controls.Find(param.ControlName, true).FirstOrDefault();
                // The filter manager fallbacks are exclusive: a form that implements IBaoCaoForm
                // with a filter manager is never checked as IBangKeForm.
                if (c == null && form is IBaoCaoForm baoCaoForm && baoCaoForm.FilterManager != null)
                {
                    c = baoCaoForm.FilterManager.FindParameterControl(param.Name) ??
                        baoCaoForm.FilterManager.FindControl(param.ControlName);
                }
                else if (c == null && form is IBangKeForm bangKeForm && bangKeForm.FilterManager != null)
                {
                    c = bangKeForm.FilterManager.FindParameterControl(param.Name) ??
                        bangKeForm.FilterManager.FindControl(param.ControlName);
                }

                if (c != null)
                {
                    p.AddRange(param.BuildParameters(c));
                }
            }
            return p;
        }

        internal static void RemovePageParams(List<object> paramList)
        {
            for (int i = paramList.Count - 3; i >= 0; i -= 3)
            {
                string name = paramList[i]?.ToString();
                if (name != null && 
                    (name.Equals("@Page", StringComparison.OrdinalIgnoreCase) || 
                     name.Equals("@PageSize", StringComparison.OrdinalIgnoreCase)))
                {
                    paramList.RemoveRange(i, 3);
                }
            }
        }

        /// <summary>
        /// Same backward triple walk as RemovePageParams, for the three sort arguments. A null list
        /// is allowed and does nothing.
        /// </summary>
        internal static void RemoveSortParams(List<object> paramList)
        {
            if (paramList == null)
            {
                return;
            }

            for (int i = paramList.Count - 3; i >= 0; i -= 3)
            {
                string name = paramList[i]?.ToString();
                if (name != null &&
                    (name.Equals("@SortColumn", StringComparison.OrdinalIgnoreCase) ||
                     name.Equals("@SortDescending", StringComparison.OrdinalIgnoreCase) ||
                     name.Equals("@OrderBy", StringComparison.OrdinalIgnoreCase)))
                {
                    paramList.RemoveRange(i, 3);
                }
            }
        }

        /// <summary>
        /// Replaces the type and value of the first triple with a matching name (without case) and
        /// reports whether one was found. The name must not be null, and the list must hold whole
        /// triples, because the update writes i + 1 and i + 2.
        /// </summary>
        internal static bool SetParameterIfExists(List<object> parameters, string name, SqlDbType type, object value)
        {
            for (int i = 0; i < parameters.Count; i += 3)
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

        /// <summary>
        /// Returns the value of the first triple with a matching name. The i + 2 bound makes an
        /// incomplete last triple simply not match instead of throwing.
        /// </summary>
        internal static bool TryGetParameterValue(List<object> parameters, string name, out object value)
        {
            for (int i = 0; i + 2 < parameters.Count; i += 3)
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
        /// Reads an argument as int. Missing, null, DBNull or unconvertible values give false with
        /// value 0. Convert.ToInt32 rounds to even, so 12.5 gives 12, 13.5 gives 14 and "12" gives
        /// 12, while "abc" throws FormatException here and ends as false.
        /// </summary>
        internal static bool TryGetIntParameterValue(List<object> parameters, string name, out int value)
        {
            if (TryGetParameterValue(parameters, name, out var rawValue) && rawValue != null && rawValue != DBNull.Value)
            {
                try
                {
                    value = Convert.ToInt32(rawValue);
                    return true;
                }
                catch (Exception)
                {
                    // ignore conversion errors because we deliberately fallback to zero
                }
            }

            value = 0;
            return false;
        }

        internal static bool StoreSupportsPaging(string storeName)
        {
            if (string.IsNullOrWhiteSpace(storeName) || storeName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            try
            {
                return Db.QueryScalar<int>(
                    @"SELECT COUNT(1) FROM sys.parameters
WHERE object_id = OBJECT_ID(@StoreName)
  AND name IN ('@Page', '@PageSize')", "@StoreName", SqlDbType.NVarChar, storeName) == 2;
            }
            catch (Exception ex)
            {
                log.Warn("Cannot inspect paging parameters for {0}: {1}", storeName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks sys.objects for a procedure, either a T-SQL one ('P') or a CLR one ('PC'), and
        /// caches the answer by trimmed name.
        /// </summary>
        internal static bool ProcedureExists(string storeName)
        {
            if (string.IsNullOrWhiteSpace(storeName) || storeName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return _procExistsCache.GetOrAdd(storeName.Trim(), name =>
            {
                try
                {
                    return Db.QueryScalar<int>(
                        "SELECT COUNT(1) FROM sys.objects WHERE object_id = OBJECT_ID(@StoreName) AND type IN ('P', 'PC')",
                        "@StoreName", SqlDbType.NVarChar, name) > 0;
                }
                catch (Exception ex)
                {
                    log.Warn("Cannot inspect procedure {0}: {1}", name, ex.Message);
                    return false;
                }
            });
        }

        internal static bool StoreSupportsParameter(string storeName, string parameterName)
        {
            if (string.IsNullOrWhiteSpace(storeName) || string.IsNullOrWhiteSpace(parameterName) ||
                storeName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string normalizedName = parameterName[0] == '@' ? parameterName : "@" + parameterName;
            var cacheKey = storeName.Trim() + ":" + normalizedName;
            return _storeParamCache.GetOrAdd(cacheKey, _ =>
            {
                try
                {
                    return Db.QueryScalar<int>(
                        @"SELECT COUNT(1) FROM sys.parameters
WHERE object_id = OBJECT_ID(@StoreName) AND name = @ParameterName",
                        "@StoreName", SqlDbType.NVarChar, storeName,
                        "@ParameterName", SqlDbType.NVarChar, normalizedName) == 1;
                }
                catch (Exception ex)
                {
                    log.Warn("Cannot inspect parameter {0} for {1}: {2}", normalizedName, storeName, ex.Message);
                    return false;
                }
            });
        }

        /// <summary>
        /// Removes every triple with the name, not just the first, walking backward so removals
        /// don't skip entries.
        /// </summary>
        internal static void RemoveParameter(List<object> parameters, string name)
        {
            for (int i = parameters.Count - 3; i >= 0; i -= 3)
            {
                if (name.Equals(parameters[i]?.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    parameters.RemoveRange(i, 3);
                }
            }
        }

        /// <summary>
        /// Updates the first triple with this name, or appends a new one. An appended name is
        /// stored exactly as given, so callers pass it with its "@".
        /// </summary>
        internal static void SetParameter(List<object> parameters, string name, SqlDbType type, object value)
        {
            if (!SetParameterIfExists(parameters, name, type, value))
            {
                parameters.AddRange(new object[] { name, type, value });
            }
        }

        internal static bool StreamPagedServerData(DbExecutor db, string storeName, List<object> baseParameters, int firstPageIndex, int pageSize, Action<DataTable> onBatch, System.Threading.CancellationToken cancellationToken)
        {
            int currentPage = firstPageIndex <= 0 ? 1 : firstPageIndex;
            int totalRows = 0;
            int pageRows;
            do
            {
                cancellationToken.ThrowIfCancellationRequested();
                var parameters = new List<object>(baseParameters);
                SetParameter(parameters, "@Page", SqlDbType.Int, currentPage);
                SetParameter(parameters, "@PageSize", SqlDbType.Int, pageSize);

                pageRows = 0;
                log.Info("Start paged server stream: store={0}, page={1}, size={2}", storeName, currentPage, pageSize);
                db.StreamTable(storeName, 200, 1000, pageSize, batch =>
                {
                    pageRows += batch.Rows.Count;
                    totalRows += batch.Rows.Count;
                    // Empty batches are forwarded only while nothing has been received in total,
                    // so the consumer still gets one batch for an empty result. With exactly 1000
                    // rows and pageSize 500, the empty third page ends the loop and its batch is
                    // not forwarded.
                    if (batch.Rows.Count > 0 || totalRows == 0)
                    {
                        onBatch(batch);
                    }
                }, cancellationToken, parameters.ToArray());
                currentPage++;
            }
            while (pageRows == pageSize);

            return false;
        }

        internal static CursorPageLoadResult StreamCursorServerData(DbExecutor db, string storeName, List<object> baseParameters, DateTime? cursorNgayLap, int pageSize, Action<DataTable> onBatch, System.Threading.CancellationToken cancellationToken)
        {
            var result = new CursorPageLoadResult();
            cancellationToken.ThrowIfCancellationRequested();

            var parameters = new List<object>(baseParameters);
            RemoveParameter(parameters, "@Page");
            SetParameter(parameters, "@PageSize", SqlDbType.Int, pageSize);
            SetParameter(parameters, "@CursorNgayLap", SqlDbType.DateTime, cursorNgayLap.HasValue ? (object)cursorNgayLap.Value : DBNull.Value);

            db.StreamTable(storeName, 200, 1000, int.MaxValue, batch =>
            {
                result.RowCount += batch.Rows.Count;
                // Every row is scanned, so the cursor ends on the last non-null NgayLap that was
                // received.
                if (batch.Columns.Contains("NgayLap"))
                {
                    foreach (DataRow row in batch.Rows)
                    {
                        if (row["NgayLap"] != DBNull.Value)
                        {
                            result.NextCursor = Convert.ToDateTime(row["NgayLap"]);
                        }
                    }
                }
                if (batch.Rows.Count > 0 || result.RowCount == 0)
                {
                    onBatch(batch);
                }
            }, cancellationToken, parameters.ToArray());

            // A next page is reported only for a full page whose cursor is earlier than the one
            // sent. With pageSize 100 and no cursor, 100 rows ending at T give HasNextPage. The
            // next call sends T; if that page also ends at T, because many rows share the
            // timestamp, the cursor did not move and paging stops instead of asking for the same
            // page again.
            result.HasNextPage = result.RowCount >= pageSize &&
                result.NextCursor.HasValue &&
                (!cursorNgayLap.HasValue || result.NextCursor.Value < cursorNgayLap.Value);
            return result;
        }

        /// <summary>
        /// Streams the whole result with no row cap and returns whatever StreamTable returns.
        /// </summary>
        internal static bool StreamUnpagedServerData(DbExecutor db, string storeName, List<object> parameters, Action<DataTable> onBatch, System.Threading.CancellationToken cancellationToken)
        {
            return db.StreamTable(storeName, 200, 1000, int.MaxValue, onBatch, cancellationToken, parameters.ToArray());
        }

        /// <summary>
        /// Streams at most maximumRows rows to onBatch. The limit must be positive and below
        /// int.MaxValue, because maximumRows + 1 is asked for and would overflow. onTotalRows is
        /// handed straight to StreamTable.
        /// </summary>
        internal static bool StreamUnpagedServerData(DbExecutor db, string storeName, List<object> parameters, Action<DataTable> onBatch, System.Threading.CancellationToken cancellationToken, int maximumRows, Action<int> onTotalRows = null)
        {
            if (maximumRows <= 0 || maximumRows == int.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(maximumRows));
            }

            int remainingRows = maximumRows;
            return db.StreamTable(storeName, 200, 1000, maximumRows + 1, batch =>
            {
                // Rows past the remaining quota are trimmed from the end of the batch. With a
                // limit of 1000 and batches of 600, the first batch passes whole, the second is
                // cut to 400, and a third drops to 0 rows and is not forwarded.
                while (batch.Rows.Count > remainingRows)
                {
                    batch.Rows.RemoveAt(batch.Rows.Count - 1);
                }
                // An empty batch is still forwarded when it is the first one, so an empty result
                // reaches the consumer.
                if (batch.Rows.Count > 0 || remainingRows == maximumRows)
                {
                    onBatch(batch);
                }
                remainingRows -= batch.Rows.Count;
            }, onTotalRows, cancellationToken, parameters.ToArray());
        }

        internal static int LoadServerTotalCount(string storeName, List<object> parameters)
        {
            try
            {
                RemovePageParams(parameters);
                RemoveSortParams(parameters);
                RemoveParameter(parameters, "@CursorNgayLap");
                RemoveParameter(parameters, "@MaDA");
                SetParameter(parameters, "@Total", SqlDbType.Int, 0);

                using (var db = Db.Executor())
                {
                    db.CommandTimeout = 300;
                    var result = db.ExecProc_NonQuery_PramOut(storeName, "@Total", parameters.ToArray());
                    return Convert.ToInt32(result);
                }
            }
            catch (Exception ex)
            {
                log.Warn("Cannot load total count from {0}: {1}", storeName, ex.Message);
                return -1;
            }
        }

        internal static DataTable LoadServerSummary(string storeName, List<object> parameters)
        {
            try
            {
                RemovePageParams(parameters);
                RemoveSortParams(parameters);
                RemoveParameter(parameters, "@CursorNgayLap");
                if (!StoreSupportsParameter(storeName, "@MaDA"))
                {
                    RemoveParameter(parameters, "@MaDA");
                }
                RemoveParameter(parameters, "@Total");
                return Db.FetchTable(storeName, parameters.ToArray());
            }
            catch (Exception ex)
            {
                log.Warn("Cannot load server summary from {0}: {1}", storeName, ex.Message);
                return null;
            }
        }

        public static object FetchData(this ReportDef report, Form form)
        {
            var p = report.GetParams(form);
            if (!StoreSupportsPaging(report.StoreName))
            {
                RemovePageParams(p);
            }
            return Db.FetchTable(report.StoreName, p.ToArray());
        }

        public static object FetchData(this ReportDef report, PrineVo.Forms.PageContext page, List<object> paramList)
        {
            var p = new List<object>(paramList);
            if (page != null && StoreSupportsPaging(report.StoreName))
            {
                SetParameter(p, "@Page", SqlDbType.Int, page.PageIndex <= 0 ? 1 : page.PageIndex);
                SetParameter(p, "@PageSize", SqlDbType.Int, Math.Max(1, page.PageSize));
            }
            else
            {
                RemovePageParams(p);
            }

            // Formats the arguments for the log: a string followed by an SqlDbType takes three
            // entries, any other string takes two, and anything else one. For example ["@Page",
            // SqlDbType.Int, 2] logs "@Page (Int) = 2; ".
            var sbLog = new System.Text.StringBuilder();
            var pArray = p.ToArray();
            for (int i = 0; i < pArray.Length; i++)
            {
                if (pArray[i] is string && i < pArray.Length - 1)
                {
                    if (pArray[i + 1] is System.Data.SqlDbType)
                    {
                        sbLog.Append($"{pArray[i]} ({pArray[i + 1]}) = {pArray[i + 2]}; ");
                        i += 2;
                    }
                    else
                    {
                        sbLog.Append($"{pArray[i]} = {pArray[i + 1]}; ");
                        i += 1;
                    }
                }
                else
                {
                    sbLog.Append($"{pArray[i]}; ");
                }
            }
            log.Info("[FetchData Parameters for {0}]: {1}", report.StoreName, sbLog.ToString());

            return Db.FetchTable(report.StoreName, p.ToArray());
        }

        /// <summary>
        /// Sets a default sort on a grid that has none. An explicit column name sorts by it.
        /// Otherwise the column comes from the grid's OrderBy option when present, then NgayLap,
        /// NgayCT and NgayHT in that order. No match, or column 0, leaves the grid unsorted. Errors
        /// are swallowed, so a bad column name only means no sort.
        /// </summary>
        private static void ApplySort(Form form, AdaGrid g, string currentSortCol, SortFlags currentSortOrder)
        {
            if (g.SortColumn != null) { return; }
            try
            {
                if (!string.IsNullOrEmpty(currentSortCol))
                {
                    g.Sort(currentSortOrder, g.Cols[currentSortCol].Index);
                }
                else
                {
                    int idx = 1;
                    if (!string.IsNullOrEmpty(g.Options.OrderBy) && g.Cols.Contains(g.Options.OrderBy))
                    {
                        idx = g.Cols[g.Options.OrderBy].Index;
                    }
                    else
                    {
                        idx = g.Cols.Contains("NgayLap") ? g.Cols["NgayLap"].Index : -1;
                        if (idx < 0)
                        {
                            idx = g.Cols.Contains("NgayCT") ? g.Cols["NgayCT"].Index : -1;
                        }
                        if (idx < 0)
                        {
                            idx = g.Cols.Contains("NgayHT") ? g.Cols["NgayHT"].Index : 0;
                        }
                    }

                    if (idx < 1) { return; }

                    // The direction is the grid option's, except on IBangKeForm screens where a
                    // non-empty system setting decides: "ASC" means ascending and any other value
                    // descending.
                    GridSortOrder sortOrder = g.Options.SortOrder;
                    var bangKeSortOrder = ThamSoHeThong.BangKeSortAscTheoUser;
                    if (form is IBangKeForm && !string.IsNullOrEmpty(bangKeSortOrder))
                    {
                        sortOrder = TalriRo.CoreCols.Is("ASC", bangKeSortOrder) ? GridSortOrder.Asc : GridSortOrder.Desc;
                    }

                    if (sortOrder == GridSortOrder.Asc)
                    {
                        g.Sort(SortFlags.Ascending, idx);
                    }
                    else
                    {
                        g.Sort(SortFlags.Descending, idx);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns a detached copy of the grid's data in the grid's current sort order, so callers
        /// can change it without affecting the grid. Only the single sort column is reproduced;
        /// without one the rows keep the table's own order.
        /// </summary>
        public static DataTable GetCopyTableGrid(AdaGrid g)
        {
            DataTable dt = g.Table;
            if (dt == null)
                return null; //return NULL nếu DataTable gốc NULL

            dt = dt.Copy(); //Copy ra DataTable mới độc lập
            // The sort expression is built from the column name and direction, for example
            // "NgayLap desc"; DataView.ToTable then writes the rows out in that order.
            if (g.SortColumn != null)
            {
                //Nếu có sort thì sort trên DataTable mới 
                string sortExpr = g.SortColumn.Name + ((g.SortColumn.Sort == SortFlags.Ascending) ? " asc" : " desc");
                DataView dv = dt.DefaultView;
                dv.Sort = sortExpr;
                return dv.ToTable(); //Return ra DataTable đã sort
            }
            else
                return dt; //Trả về bản sao nếu không sort
        }

        /// <summary>
        /// Handles a voucher Excel export button. Templates are looked up under form.Name +
        /// "_Excel". With none, the default file name (fileName, or form.Name + ".xlsx") goes to
        /// onEmpty, or, without onEmpty, is used directly as the template code with report ID 0.
        /// With templates, a context menu is shown at the button with one entry per template, and
        /// choosing one exports with that template, or just hands its code to onEmpty.
        /// </summary>
        private static void DoExportVoucher(Form form, System.ComponentModel.IContainer components,
                                            Func<DataTable> gridItems, Func<string, string, string> prepareTemplate,
                                            System.Windows.Forms.Button btn, DataTable dtMaster,
                                            string fileName, Action<string> onEmpty)
        {
            var defaultFileName = string.IsNullOrEmpty(fileName) ? form.Name + ".xlsx" : fileName;

            var reports = ReportUtils.LoadReports(form.Name + "_Excel").ToList();
            if (reports.Count == 0)
            {
                if (onEmpty != null)
                {
                    onEmpty.Invoke(defaultFileName);
                    return;
                }

                ExportVoucher(form, gridItems, prepareTemplate, dtMaster, defaultFileName, form.Text, 0);
                return;
            }

            var menus = new List<ButtonEvent>();
            foreach (var entry in reports)
            {
                menus.Add(new ButtonEvent
                {
                    Name = entry.Code,
                    Text = entry.Name,
                    Handler = (o) =>
                    {
                        if (onEmpty != null)
                        {
                            onEmpty.Invoke(entry.Code);
                            return;
                        }

                        // On a voucher form the entity's dtInfo is preferred over dtMaster for the
                        // header data.
                        var voucher = form as IChungTuForm;
                        ExportVoucher(form, gridItems, prepareTemplate,
                            voucher?.Entity.dtInfo ?? dtMaster,
                            entry.Code, entry.Name, entry.ID);
                    }
                });
            }

            var popUp = PrineVo.Forms.UIBuilder.AttachContextMenu(form, components, "", menus);
            UIForms.ShowContextMenu(btn, popUp);
        }

        //Export voucher
        private static async void ExportVoucher(Form form, Func<DataTable> gridItems, Func<string, string, string> prepareTemplate,
                                                DataTable master, string templateCode, string title, long reportID)
        {
            // info and items are copies owned by this method and disposed in finally, so the
            // background export never touches tables bound to the UI. Because this method is async
            // void, no caller can observe its exceptions, which is why everything is caught below
            // and shown as a warning.
            DataTable info = null;
            DataTable items = null;
            try
            {
                var voucher = form as IChungTuForm;
                // The given master table wins. The voucher entity's dtInfo is used only when
                // master is null.
                info = master?.Copy() ?? voucher?.Entity.dtInfo?.Copy();
                string id1 = voucher?.Entity.ID1;
                string id2 = voucher?.Entity.ID2;
                string loaiCT = voucher == null ? null : CoreCols.GetString("LoaiCT", voucher.Entity.drInfo);
                // IDs and voucher type the entity did not supply are taken from the first header
                // row, when those columns exist.
                if (info != null && info.Rows.Count > 0)
                {
                    if (string.IsNullOrEmpty(id1) && info.Columns.Contains("ID1"))
                    {
                        id1 = CoreCols.GetString("ID1", info.Rows[0]);
                    }
                    if (string.IsNullOrEmpty(id2) && info.Columns.Contains("ID2"))
                    {
                        id2 = CoreCols.GetString("ID2", info.Rows[0]);
                    }
                    if (string.IsNullOrEmpty(loaiCT) && info.Columns.Contains("LoaiCT"))
                    {
                        loaiCT = CoreCols.GetString("LoaiCT", info.Rows[0]);
                    }
                }
                // User and employee are read here on the calling thread and captured for the
                // background audit call.
                string user = CurrentUser.User;
                string employee = CurrentUser.EmpID;

                // gridItems may return null, in which case the export has no item section.
                items = gridItems()?.Copy();
                // prepareTemplate receives the chosen template code and title and returns the
                // template the exporter opens.
                var template = prepareTemplate(templateCode, title);
                var output = await Task.Run(() =>
                {
                    // The customer table is null when the header has no MaKH or the lookup failed;
                    // the header is then exported without it and TenKH is empty.
                    using (var dtKH = info == null ? null : GetTableKH(info))
                    using (var xls = new ValvaTix.XlsxExporter(template))
                    {
                        xls.Export(new ValvaTix.ExportRequest() { HasNgayThangNam = true });
                        if (info != null) xls.ExportInfo(info, dtKH);
                        if (items != null)
                        {
                            var khName = dtKH != null && dtKH.Rows.Count > 0 ? CoreCols.GetString(Cols.Name, dtKH.Rows[0]) : string.Empty;
                            // Every item row is given the customer name and ID2, with empty
                            // strings when either is unknown.
                            items.AddColumnDf("TenKH", typeof(string), khName);
                            items.AddColumnDf("ID2", typeof(string), id2 ?? string.Empty);
                            xls.ExportItems(items);
                        }
                        xls.Save(ValvaTix.XlsxPageSize.A4, false);
                        // The saved file's path is returned to the caller as the result of the
                        // task and opened below.
                        return xls.ExcelFileName;
                    }
                });

                // Exports are audited only when print tracking is enabled and the voucher has an
                // ID1. An audit failure is logged and shown, but the file is still opened.
                if (ThamSoHeThong.IsTrackReportPrint &&
                    !string.IsNullOrEmpty(id1))
                {
                    try
                    {
                        await Task.Run(() =>
                            ReportAudits.SaveExport(id1, id2, loaiCT, reportID, template,
                                ReportOutputMode.Excel, user, employee));
                    }
                    catch (Exception ex)
                    {
                        log.Error("Save voucher export audit failed: {0}", ex);
                        PrineVo.Views.Msg.Warning("Đã xuất file nhưng không ghi được lịch sử xuất.", ex);
                    }
                }

                try
                {
                    // A failure to open the file is only a warning; the exported file stays where
                    // it was saved.
                    Process.Start(output);
                }
                catch (Exception ex)
                {
                    PrineVo.Views.Msg.Warning("Đã xuất file nhưng không thể mở file.", ex);
                }
            }
            catch (Exception ex)
            {
                PrineVo.Views.Msg.Warning("Lỗi xuất chứng từ", ex);
            }
            finally
            {
                // Runs after success or failure, releasing the copies made above.
                info?.Dispose();
                items?.Dispose();
            }
        }

        /// <summary>
        /// Loads the customer row for the MaKH in the first header row. An empty table, an empty
        /// MaKH or a failed query gives null, so a missing customer never stops the export.
        /// </summary>
        private static DataTable GetTableKH(DataTable dtInfo)
        {
            if (dtInfo == null || !(dtInfo.Rows.Count > 0)) return null;
            var maKH = CoreCols.GetString("MaKH", dtInfo.Rows[0]);
            if (string.IsNullOrEmpty(maKH)) return null;
            try
            {
                return GetDataInfo_KhachHang(maKH);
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
