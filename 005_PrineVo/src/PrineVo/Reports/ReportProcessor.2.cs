/*
 * Builds and drives report screens: it opens the FastReport designer on a report file after
 * backing it up, lays out filter controls from a ReportDef's parameters, collects their values
 * into a flat parameter list, fetches data through stored procedures and binds the result to an
 * AdaGrid. Parameter lists are repeating triples of name, SqlDbType and value, and the helpers
 * that find, set and remove entries step through them three at a time. Paging values are sent only
 * when sys.parameters shows the procedure declares both @Page and @PageSize. A load runs
 * GetParams, then FetchData on a worker task, then BindData after the await. Grid rows can also be
 * exported to xlsx, directly or through a context menu of Excel templates.
 */
using WelteRex;
using C1.Win.C1FlexGrid;
using FastReport.Data;
using FastReport.Design.StandardDesigner;
using FastReport.Utils;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using ValvaTix;
using System.Drawing;
using System.Diagnostics;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Module.Reports;
namespace PrineVo.Reports{
	public static class ReportProcessor{

	    public static readonly NLog.Logger log = NLog.LogManager.GetLogger("SydaraReporter");
	    private static readonly ConcurrentDictionary<string, bool> _storeParamCache = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
	    /// <summary>
	    /// Keyed by trimmed procedure name and compared case-insensitively; an entry, once added,
	    /// stays for the life of the process.
	    /// </summary>
	    private static readonly ConcurrentDictionary<string, bool> _procExistsCache = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Embeds the designer as a borderless child form (TopLevel false) and passes it to
		/// MainUI.AddTabForm. The file is handed to DoBackupReportFile before it is loaded into the
		/// report.
		/// </summary>
		public static void ShowReportDesigner(String reportName, DataSet sources)
		{
			Config.PreviewSettings.Buttons = FastReport.PreviewButtons.All;
			Config.UseRibbon = true;
			var f = new DesignerForm(){Dock= DockStyle.Fill,TopLevel=false,TopMost=true,FormBorderStyle = FormBorderStyle.None};
			f.Designer.UIStyle= FastReport.Utils.UIStyle.Office2007Blue;
			f.Icon = PrineVo.Properties.Resources.logo;
			string reportFilePath = ReportFiles.GetReportFile(reportName);
			DoBackupReportFile(reportFilePath);
			var rp = new FastReport.Report();
			rp.Load(reportFilePath);
			rp.RegisterData(sources);
			// RegisterData leaves the registered sources disabled, so each table is enabled by its
			// TableName to appear in the designer's data tree.
			for (int i = 0; i < sources.Tables.Count; i++) {
				rp.GetDataSource(sources.Tables[i].TableName).Enabled=true;
			}
			// LoadDll runs after data registration and before Design, so the script references and
			// the "Current" connection are set up before the designer opens.
			LoadDll(rp);
			f.Designer.Report=rp;
			rp.Design();
            f.Show();
            TalriRo.MainUI.AddTabForm.Invoke(f );
		}

		/// <summary>
		/// Same load sequence as ShowReportDesigner, but returns a resizable top-level form for the
		/// caller to show and leaves Config.UseRibbon unchanged.
		/// </summary>
		public static Form GetReportDesignerForm(String reportName, DataSet sources)
		{
			Config.PreviewSettings.Buttons = FastReport.PreviewButtons.All;
			var f = new DesignerForm(){MinimizeBox=true,MaximizeBox=true, WindowState=FormWindowState.Normal,Dock=DockStyle.None};
			f.Designer.UIStyle= FastReport.Utils.UIStyle.Office2007Blue;
			f.Icon = PrineVo.Properties.Resources.logo;
			string reportFilePath = ReportFiles.GetReportFile(reportName);
			DoBackupReportFile(reportFilePath);
			var rp = new FastReport.Report();
			rp.Load(reportFilePath);
			rp.RegisterData(sources);
			for (int i = 0; i < sources.Tables.Count; i++) {
				rp.GetDataSource(sources.Tables[i].TableName).Enabled=true;
			}
			LoadDll(rp);
			f.Designer.Report=rp;
			rp.Design();
			return f;
		}

		/// <summary>
		/// Adds PrineVo.dll once so report scripts can use its types. The connection string is then
		/// pointed at the current database.
		/// </summary>
		public static void LoadDll(FastReport.Report report)
		{
			// List.Contains is an exact, case-sensitive match on "PrineVo.dll", so an entry
			// written with a path or other casing is not recognised and a second entry is added.
			List<string> list = new List<string>(report.ReferencedAssemblies);
			if (!list.Contains("PrineVo.dll"))
			{
				list.Add("PrineVo.dll");
				report.ReferencedAssemblies = list.ToArray();
			}

			MsSqlDataConnection mc = null;
			// When several MsSqlDataConnection objects exist, the loop keeps the last one, and
			// only that one receives the current connection string and the name "Current".
			foreach (object c in report.Dictionary.Connections)
			{
				if (c is MsSqlDataConnection)
				{
					mc = (MsSqlDataConnection)c;
				}
			}
			// Reports without any SQL Server connection get a new one with Alias "Current"; Name
			// is then set on both paths.
			if (mc == null)
			{
				mc = new MsSqlDataConnection() { Alias = "Current", Enabled = true };
				report.Dictionary.Connections.Add(mc);
			}
			mc.ConnectionString = DbConfig.ConnectionString;
			mc.Name = "Current";
		}

		/// <summary>
		/// A timestamped copy is made unless the backup directory already holds a file whose name
		/// starts with the report file's name and whose last-access time is no earlier than the
		/// report file's. Example: if every Sales.frx backup was last accessed before Sales.frx
		/// was, a new copy is made; if one was accessed later, none is. An exception thrown out of
		/// Utils.Run is discarded here, so the caller continues to load the file.
		/// </summary>
		public static void DoBackupReportFile(string reportFile)
		{
			try
			{
				Utils.Run(() =>
				{
					var f = new FileInfo(reportFile);
					string idir = ReportUtils.CheckBackupDir();
					var files = Directory.GetFiles(idir, f.Name + "*");
					if (files.Where(f0 =>
					{
						var newFile = new FileInfo(f0);
						return newFile.Name.StartsWith(f.Name) && newFile.LastAccessTime >= f.LastAccessTime;
					}).Count() <= 0)
					{
						// The yyyyMMdd_HHmmss suffix keeps the f.Name prefix that the GetFiles
						// pattern and the StartsWith filter depend on, and makes names sort by
						// copy time.
						string newFileName = Path.Combine(idir, f.Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss"));
						TalriRo.Utils.File.Copy(reportFile, newFileName);
					}
				});
			}            
			catch { }
		}

		/// <summary>
		/// Returns whatever SydaraReportStore.Get gives for the key, with no null check or caching
		/// here.
		/// </summary>
		public static ReportDef Get(string reportKey)
		{
			return SydaraReportStore.Get(reportKey);
		}

		/// <summary>
		/// Applies the report's grouping, aggregate columns, default order and group display to the
		/// grid, and returns the report so calls can chain. A null report returns null and leaves
		/// the grid unchanged. Sorting is reset to single-column on every non-null call.
		/// </summary>
		public static ReportDef BindGridOptions(this ReportDef report,AdaGrid g)
		{
			if (report == null)
				return report;
			if (report.GroupByCols != null)
				g.GroupBy(report.GroupByCols.ToArray());
			if (report.AggCols != null)
				g.WithAggCols(report.AggCols);
			if (!string.IsNullOrEmpty(report.OrderBy))
				g.Options.WithOrder(report.OrderBy, report.SortOrder);
			g.ShowOnGroups(report.ShowOnGroups);
			g.AllowSorting=C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
			return report;
		}
		/// <summary>
		/// A SydaraPanel with a FilterManager does the whole layout itself. Otherwise controls are
		/// built in two passes: first each parameter that has a control is created, placed and
		/// recorded in controlMap by parameter name, then BindControl runs for each, so a parameter
		/// can wire itself to controls created after it. If anything throws, the controls added so
		/// far are removed and disposed before rethrowing. Layout resumes in finally on both paths.
		/// </summary>
		public static void SetupControls(this ReportDef report,Control pnlFilter)
		{
			if (pnlFilter is SydaraPanel panel && panel.FilterManager != null)
			{
				panel.FilterManager.SetupControls(report);
				return;
			}

			pnlFilter.SuspendLayout();
			var createdControls = new List<Control>();
			try
			{
				// Controls stack 26 px apart, starting at y = 36: three controls get tops 36, 62
				// and 88. The 548 x 25 size is fixed and does not depend on the panel width.
				int py = 10, px = 16, w = 548, h = 25;
				var hostForm = pnlFilter.FindForm();
				var controlMap = new Dictionary<string, Control>();
				foreach (IReportParam p in report.Parameters)
				{
					if (!p.HasControl) continue;

					((ReportParamBase)p).form = hostForm;
					Control c = p.BuildControl(false);
					if (c == null) continue;

					createdControls.Add(c);
					c.Name = p.ControlName;
					c.BackColor = Color.White;
					c.Location = new Point(px, py + 26);

					// Checkboxes are shifted right by the parameter's LabelWidth and keep the same
					// vertical step.
					if (c is AdaCheckBox)
						c.Location = new Point(px + p.LabelWidth, py + 26);
					py = c.Location.Y;
					c.Size = new Size(w, h);
					c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

					c.Visible = true;
					pnlFilter.Controls.Add(c);

					((ReportParamBase)p).ControlAdded(c);
					// A repeated parameter name overwrites the earlier map entry, so both
					// parameters with that name are bound against the later control.
					controlMap[p.Name] = c;
				}

				foreach (IReportParam p in report.Parameters)
				{
					if (p.HasControl && p is ReportParamBase rp && controlMap.TryGetValue(p.Name, out var pc))
						rp.BindControl(controlMap, pc);
				}

				// The height is fixed at 600 whatever the number of controls.
				pnlFilter.Height = 600;
			}
			catch
			{
				// Rolls back only the controls this call created; controls already on the panel
				// stay.
				foreach (Control control in createdControls)
				{
					pnlFilter.Controls.Remove(control);
					control.Dispose();
				}
				throw;
			}
			finally
			{
				pnlFilter.ResumeLayout(true);
			}
		}

		/// <summary>
		/// Builds controls with BuildControl(true), sizes them to the panel width minus 5 and a
		/// height of 52, and places each non-checkbox control 8 px below the running position. The
		/// next position is that control's top plus 50, so three controls get tops 10, 68 and 126.
		/// Binding uses the same two passes as SetupControls.
		/// </summary>
		public static void SetupControlsHorizontal(this ReportDef report, Control pnlFilter)
		{
			pnlFilter.SuspendLayout();

			int py = 2;            // Vertical position starting at top
			int px = 0;            // Horizontal position for the first control
			int w = pnlFilter.Width - 5; // Width for controls
			int h = 50;            // Height for controls
			var hostForm = pnlFilter.FindForm();
			var controlMap = new Dictionary<string, Control>();

			foreach (IReportParam p in report.Parameters)
			{
				if (!p.HasControl) continue;
				((ReportParamBase)p).form = hostForm;

				Control c = p.BuildControl(true);
				if (c == null) continue;

				c.Name = p.ControlName;
				c.BackColor = Color.White;

				// Set location: stack vertically with label width offset horizontally
				c.Location = new Point(px, py + 8);
				// Checkboxes drop to py + 26 instead of py + 8 and shift right by LabelWidth. The
				// next position still advances 50 px from where this control landed.
				if (c is AdaCheckBox)
					c.Location = new Point(px + p.LabelWidth, py + 26);

				// Update the next y position by the height of this control
				py = c.Location.Y + h;

				c.Size = new Size(w, h + 2);
				c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

				c.Visible = true;
				pnlFilter.Controls.Add(c);

				((ReportParamBase)p).ControlAdded(c);
				controlMap[p.Name] = c;
			}

			// Bind controls that have specific binding behavior
			foreach (IReportParam p in report.Parameters)
			{
				if (p.HasControl && p is ReportParamBase rp && controlMap.TryGetValue(p.Name, out var pc))
					rp.BindControl(controlMap, pc);
			}

			// Set fixed height for the control container
			pnlFilter.Height = 600;

			pnlFilter.ResumeLayout();
		}

		/// <summary>
		/// Lays out any parameter list in any control, using the panel width minus 10, a row height
		/// of 26 and the same 26 px step and build-then-bind passes as SetupControls. fheight sums
		/// 5 plus every control's height. When that sum exceeds the panel height, the panel grows
		/// by the sum plus 50. Example: a 100 px panel with five 26 px controls gives fheight 135,
		/// so the height becomes 100 + 135 + 50 = 285.
		/// </summary>
		public static void SetupControl(this Control pnlFilter,List<IReportParam> parameters)
		{
			pnlFilter.SuspendLayout();
			int ypos = 5, xpos = 5, controlWidth = pnlFilter.Width-10, controlHeight = 26;
			var hostForm = pnlFilter.FindForm();
			int fheight=5;
			var controlMap = new Dictionary<string, Control>();
			foreach (IReportParam p in parameters)
			{
				if (!p.HasControl) continue;
				((ReportParamBase)p).form = hostForm;

				Control c = p.BuildControl(false);
				if (c == null) continue;

				c.Location = new Point(xpos, ypos + 26);

				if (c is AdaCheckBox)
					c.Location = new Point(xpos + p.LabelWidth, ypos + 26);

				c.Name = p.ControlName;
				ypos = c.Location.Y;
				c.Size = new Size(controlWidth, controlHeight);
				c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;


				c.Visible = true;
				pnlFilter.Controls.Add(c);
				fheight+=c.Height;

				((ReportParamBase)p).ControlAdded(c);

				controlMap[p.Name] = c;
			}

			foreach (IReportParam p in parameters)
			{
				if (p.HasControl && p is ReportParamBase rp && controlMap.TryGetValue(p.Name, out var pc))
					rp.BindControl(controlMap, pc);
			}

			if (fheight>pnlFilter.Height)
			{
				pnlFilter.Height+=fheight+50;
			}
			pnlFilter.ResumeLayout();
		}
		static string BuildParamName(string Name)
		{
			return Name.StartsWith("@") ? Name : ("@" + Name);
		}
		/// <summary>
		/// Fire-and-forget form of LoadDataAsync. As an async void method it cannot be awaited, and
		/// an exception is raised on the synchronization context instead of being returned to the
		/// caller.
		/// </summary>
		public static async void LoadData(this ReportDef report, SydaraFormBangKe form, AdaGrid g)
		{
			await LoadDataAsync(report, form, g);
		}
		/// <summary>
		/// OnBeforeLoad and the reading of parameter values from the form's controls run on the
		/// calling thread. Only the database fetch moves to Task.Run, and binding follows the
		/// await.
		/// </summary>
		public static async Task LoadDataAsync(this ReportDef report, SydaraFormBangKe form, AdaGrid g)
		{
			if (report == null) return;
			report.OnBeforeLoad?.Invoke(report);

			var paramList = GetParams(report, form);
			// form.Page is the paging context. When it is null, FetchData strips any @Page and
			// @PageSize entries.
			var data = await Task.Run(() => LoadBangKeData(report, form.Page, paramList));

			BindData(report, form, g, data);
		}

		/// <summary>
		/// No PageContext is passed on this path, so FetchData removes the paging parameters and
		/// the procedure returns its full result.
		/// </summary>
		public static async Task LoadDataAsync(this ReportDef report, SydaraFormBaoCao form, AdaGrid g)
		{
			if (report == null) return;

			var data = await LoadBaoCaoDataAsync(report, form);
			BindData(report, form, g, data);
		}

		/// <summary>
		/// True only when both tables exist and their columns match by position, ordinal-case name
		/// and DataType; a reordered column counts as different. BindData uses this to decide
		/// whether rows can be copied into the grid's existing table.
		/// </summary>
		internal static bool HaveSameColumns(DataTable current, DataTable incoming)
		{
			if (current == null || incoming == null || current.Columns.Count != incoming.Columns.Count) return false;
			for (int i = 0; i < current.Columns.Count; i++)
				if (current.Columns[i].ColumnName != incoming.Columns[i].ColumnName || current.Columns[i].DataType != incoming.Columns[i].DataType) return false;
			return true;
		}

		/// <summary>
		/// Two paths. When the report pages remotely and the new table has the same schema as the
		/// grid's current source, rows are copied into the existing DataTable and the grid keeps
		/// its columns and layout. Otherwise the grid takes the new object, and for non-paged
		/// reports a sort is reapplied. Redraw is off for the whole operation and is restored in
		/// finally, which also logs the elapsed time.
		/// </summary>
		public static void BindData(this ReportDef report, Form form, AdaGrid g, object data)
		{
			var sw = System.Diagnostics.Stopwatch.StartNew();
			try
			{
				g.Redraw=false;
				var incoming = data as DataTable;
				var current = g.DataSource as DataTable;
				bool incremental = report.RemotePaging && HaveSameColumns(current, incoming);
				if (incremental)
				{
					// When the same instance comes back there is nothing to copy. BeginLoadData
					// suspends notifications and index maintenance while Clear and ImportRow
					// refill the table.
					if (!object.ReferenceEquals(current, incoming))
					{
						current.BeginLoadData();
						try { current.Clear(); foreach (DataRow row in incoming.Rows) current.ImportRow(row); }
						finally { current.EndLoadData(); }
					}
				}
				else
				{
					g.DataSource = data;
					if (!report.RemotePaging)
					{
						string currentSortCol = g.SortColumn == null ? "" : g.SortColumn.Name;
						SortFlags currentSortOrder = g.SortColumn == null ? SortFlags.Ascending : g.SortColumn.Sort;
						ApplySort(form, g, currentSortCol, currentSortOrder);
					}
				}
				// Merging is kept only up to 5000 rows; a 5001-row table turns it off. A data
				// object that is not a DataTable counts as small.
				g.Options.MergeAllCell = incoming == null || incoming.Rows.Count <= 5000;
				if (!g.Options.MergeAllCell) g.AllowMerging = AllowMergingEnum.None;
				g.Options.ColColor = report.ColColor;
				// The incremental path refreshes subtotals, colours and adapter options and
				// returns without SetFormatGrid; finally still restores Redraw and logs.
				if (incremental)
				{
					if (g.Options.MergeAllCell) g.AllowMerging = AllowMergingEnum.RestrictCols;
					g.LoadSubTotals(); g.ApplyColor(); ApplyBangKeGridOptions(form, g); g.Invalidate(); return;
				}
				g.SetFormatGrid(report.GridName);
				ApplyBangKeGridOptions(form, g);
				// boundData lets the queued callback check that the grid still shows this data. If
				// a newer load has replaced DataSource by then, the second formatting pass is
				// skipped.
				var boundData = data;
				if (g.IsHandleCreated && !g.IsDisposed)
				{
					// BeginInvoke queues a second formatting pass on the UI thread after the
					// current message. InvalidOperationException is what BeginInvoke throws if the
					// handle is gone by the time of the call, and it is ignored.
					try
					{
						g.BeginInvoke(new Action(() =>
						{
							if (!g.IsDisposed && ReferenceEquals(g.DataSource, boundData))
							{
								g.SetFormatGrid(report.GridName);
								ApplyBangKeGridOptions(form, g);
								g.Invalidate();
							}
						}));
					}
					catch (InvalidOperationException) { }
				}
			}
			finally
			{
				g.Redraw=true;
				sw.Stop();
				log.Info("[{0}] Render data in {1} seconds", report.FormName, sw.Elapsed.TotalSeconds);
			}
		}

		/// <summary>
		/// Runs the BangKe form's adapter hook when there is one, then turns merging off again when
		/// the row limit disabled MergeAllCell, so the limit holds over whatever AllowMerging the
		/// adapter leaves.
		/// </summary>
		private static void ApplyBangKeGridOptions(Form form, AdaGrid g)
		{
			if (!(form is SydaraFormBangKe bk) || bk.Adapter == null) return;

			bk.Adapter.OnGridOptions(g);
			if (!g.Options.MergeAllCell) g.AllowMerging = AllowMergingEnum.None;
		}

		/// <summary>
		/// Unpaged fetch for BaoCao forms. OnBeforeLoad and GetParams run on the caller's thread,
		/// and FetchData runs with a null page on the thread pool. The log shows 0 rows when the
		/// result is not a DataTable.
		/// </summary>
		private static async Task<object> LoadBaoCaoDataAsync(ReportDef report, SydaraFormBaoCao form)
		{
			var sw = Stopwatch.StartNew();
			report.OnBeforeLoad?.Invoke(report);
			List<object> paramsFill = GetParams(report, form);

			object value = await Task.Run(() => FetchData(report, null, paramsFill));
			sw.Stop();

			DataTable table = value as DataTable;
			log.Info("[{0}] Loaded report from server: {1} rows in {2} seconds",
				report.FormName, table != null ? table.Rows.Count : 0, sw.Elapsed.TotalSeconds);
			return value;
		}
		
		/// <summary>
		/// Runs synchronously on the calling thread; LoadDataAsync wraps it in Task.Run. The page
		/// size is set from the user's server page-size setting, clamped to at least 1, only when
		/// the procedure declares both paging parameters. The page index is left as the caller set
		/// it, and LoadedFromCache is cleared after the fetch.
		/// </summary>
		internal static object LoadBangKeData(ReportDef report, PageContext page, List<object> paramList)
		{
			if (page != null && StoreSupportsPaging(report.StoreName))
			{
				page.PageSize = Math.Max(1, UserSetting.Instance.PageSizeServer);
			}

			var sw = Stopwatch.StartNew();
			var value = FetchData(report, page, paramList);
			sw.Stop();

			DataTable table = value as DataTable;
			log.Info("[{0}] Initial page {1} from server: {2} rows in {3:N0} ms",
				report.FormName,
				page != null ? page.PageIndex : 1,
				table != null ? table.Rows.Count : 0,
				sw.Elapsed.TotalMilliseconds);
			if (page != null)
			{
				page.LoadedFromCache = false;
			}
			return value;
		}

		/// <summary>
		/// Value for a parameter that has no control. From-date pickers use their own DateTime
		/// unless it is MinValue or MaxValue, and otherwise fall back to report.getTuNgay or the
		/// current time. To-date pickers return report.getDenNgay or null and ignore param.Value.
		/// Then "lang" and "User" map to the current user's language and user, a ReportParam with
		/// GetControl uses that callback, and anything else returns its stored Value.
		/// </summary>
		internal static object ResolveUnboundParameterValue(ReportDef report, IReportParam param)
		{
			if (param is ReportParamDatePicker datePickerParam)
			{
				if (datePickerParam.IsFromDateParam)
				{
					var defaultFromDate = report.getTuNgay != null ? report.getTuNgay() : DateTime.Now;
					if (param.Value is DateTime specifiedDate && specifiedDate != DateTime.MinValue && specifiedDate != DateTime.MaxValue)
					{
						defaultFromDate = specifiedDate;
					}
					return defaultFromDate;
				}

				if (datePickerParam.IsToDateParam)
				{
					return report.getDenNgay != null ? report.getDenNgay() : (DateTime?)null;
				}
			}

			if (StringUtils.IsEqual("lang", param.Name)) return CurrentUser.Language;
			if (StringUtils.IsEqual("User", param.Name)) return CurrentUser.User;
			if (param is ReportParam rp && rp.GetControl != null) return rp.GetControl(report);
			return param.Value;
		}
		
		/// <summary>
		/// Builds the flat triple list. The HashSet check is case-sensitive, so "Ma" and "ma" are
		/// both emitted, while an exact repeat is skipped. A parameter without a control is added
		/// only if it is a from or to date, has a resolver, or carries a non-null Value. A
		/// parameter with a control adds whatever BuildParameters returns, and is left out when no
		/// control is found.
		/// </summary>
		public static List<object> GetParams(this ReportDef report, Form form)
		{
			var list = new List<object>();
			var emitted = new HashSet<string>();
			foreach (IReportParam p in report.Parameters)
			{
				if (emitted.Contains(p.Name)) continue;
				emitted.Add(p.Name);

				if (!p.HasControl)
				{
					bool isDateParam = p is ReportParamDatePicker dp && (dp.IsFromDateParam || dp.IsToDateParam);
					bool hasResolver = StringUtils.IsEqual("lang", p.Name)
						|| StringUtils.IsEqual("User", p.Name)
						|| (p is ReportParam rp2 && rp2.GetControl != null);
					if (!isDateParam && !hasResolver && p.Value == null) continue;
					object value = ResolveUnboundParameterValue(report, p);
					list.Add(BuildParamName(p.Name));
					list.Add(p.DbType);
					// Only a resolved DateTime goes through DateUtils.SqlValue; a null to-date is
					// sent as null.
					list.Add(isDateParam && value is DateTime dt ? TalriRo.DateUtils.SqlValue(dt) : value);
				}
				else
				{
					// Searches nested containers and uses the first match; the FilterManager
					// lookups below are tried only when the form has no such control.
					var controls = form.Controls.Find(p.ControlName, true);
					Control c = controls.Length > 0 ? controls[0] : null;

					if (c == null)
					{
						if (form is SydaraFormBaoCao bc && bc.FilterManager != null)
							c = bc.FilterManager.FindParameterControl(p.Name) ?? bc.FilterManager.FindControl(p.ControlName);
						else if (form is SydaraFormBangKe bk && bk.FilterManager != null)
							c = bk.FilterManager.FindParameterControl(p.Name) ?? bk.FilterManager.FindControl(p.ControlName);
					}

					if (c != null)
					{
						list.AddRange(p.BuildParameters(c));
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Walks triples backwards from the last complete one, so RemoveRange does not shift
		/// entries still to be visited. With six entries it checks index 3, then 0. The list length
		/// must be a multiple of three for the names to line up.
		/// </summary>
		internal static void RemovePageParams(List<object> paramList)
		{
			for (int i = paramList.Count - 3; i >= 0; i -= 3)
			{
				string name = paramList[i] == null ? null : paramList[i].ToString();
				if (name == null) continue;
				if (name.Equals("@Page", StringComparison.OrdinalIgnoreCase)
					|| name.Equals("@PageSize", StringComparison.OrdinalIgnoreCase))
				{
					paramList.RemoveRange(i, 3);
				}
			}
		}

		internal static void RemoveSortParams(List<object> paramList)
		{
			if (paramList == null) return;
			for (int i = paramList.Count - 3; i >= 0; i -= 3)
			{
				string name = paramList[i] == null ? null : paramList[i].ToString();
				if (name == null) continue;
				if (name.Equals("@SortColumn", StringComparison.OrdinalIgnoreCase)
					|| name.Equals("@SortDescending", StringComparison.OrdinalIgnoreCase)
					|| name.Equals("@OrderBy", StringComparison.OrdinalIgnoreCase))
				{
					paramList.RemoveRange(i, 3);
				}
			}
		}

		/// <summary>
		/// Overwrites the type and value of the first triple whose name matches case-insensitively
		/// and reports whether one was found. Later triples with the same name keep their values.
		/// </summary>
		internal static bool SetParameterIfExists(List<object> parameters, string name, SqlDbType type, object value)
		{
			for (int i = 0; i < parameters.Count; i += 3)
			{
				if (name.Equals(parameters[i] == null ? null : parameters[i].ToString(), StringComparison.OrdinalIgnoreCase))
				{
					parameters[i + 1] = type;
					parameters[i + 2] = value;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The i + 2 &lt; Count bound stops before a trailing incomplete triple, so the value index
		/// is always in range.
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
		/// Null, DBNull, or anything Convert.ToInt32 rejects gives false and 0. Example: "12"
		/// yields 12 and true; "abc" yields 0 and false.
		/// </summary>
		internal static bool TryGetIntParameterValue(List<object> parameters, string name, out int value)
		{
			if (TryGetParameterValue(parameters, name, out var objectValue)
				&& objectValue != null
				&& objectValue != DBNull.Value)
			{
				try
				{
					value = Convert.ToInt32(objectValue);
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
			if (string.IsNullOrWhiteSpace(storeName)
				|| storeName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			try
			{
				const string sql = @"SELECT COUNT(1) FROM sys.parameters
WHERE object_id = OBJECT_ID(@StoreName)
  AND name IN ('@Page', '@PageSize')";

				var result = Db.QueryScalar<int>(sql, "@StoreName", SqlDbType.NVarChar, storeName);
				return result == 2;
			}
			catch (Exception ex)
			{
				log.Warn("Cannot inspect paging parameters for {0}: {1}", storeName, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// True when sys.objects holds a SQL or CLR stored procedure (type P or PC) with this name.
		/// GetOrAdd stores the factory's result, so a failed query leaves false cached for this
		/// name.
		/// </summary>
		internal static bool ProcedureExists(string storeName)
		{
			if (string.IsNullOrWhiteSpace(storeName) || storeName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase)) return false;
			return _procExistsCache.GetOrAdd(storeName.Trim(), name =>
			{
				try { return Db.QueryScalar<int>("SELECT COUNT(1) FROM sys.objects WHERE object_id = OBJECT_ID(@StoreName) AND type IN ('P', 'PC')", "@StoreName", SqlDbType.NVarChar, name) > 0; }
				catch (Exception ex) { log.Warn("Cannot inspect procedure {0}: {1}", name, ex.Message); return false; }
			});
		}

		internal static bool StoreSupportsParameter(string storeName, string parameterName)
		{
			if (string.IsNullOrWhiteSpace(storeName) || string.IsNullOrWhiteSpace(parameterName)
				|| storeName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase)) return false;
			string normalizedName = parameterName[0] == '@' ? parameterName : "@" + parameterName;
			string cacheKey = storeName.Trim() + ":" + normalizedName;
			return _storeParamCache.GetOrAdd(cacheKey, _ =>
			{
				try
				{
					const string sql = @"SELECT COUNT(1) FROM sys.parameters
WHERE object_id = OBJECT_ID(@StoreName) AND name = @ParameterName";
					return Db.QueryScalar<int>(sql, "@StoreName", SqlDbType.NVarChar, storeName, "@ParameterName", SqlDbType.NVarChar, normalizedName) == 1;
				}
				catch (Exception ex) { log.Warn("Cannot inspect parameter {0} for {1}: {2}", normalizedName, storeName, ex.Message); return false; }
			});
		}

		/// <summary>
		/// Removes every triple with this name, walking backwards so that a removal does not skip
		/// the next entry.
		/// </summary>
		internal static void RemoveParameter(List<object> parameters, string name)
		{
			for (int i = parameters.Count - 3; i >= 0; i -= 3)
			{
				if (name.Equals(parameters[i] == null ? null : parameters[i].ToString(), StringComparison.OrdinalIgnoreCase))
				{
					parameters.RemoveRange(i, 3);
				}
			}
		}

		/// <summary>
		/// Updates in place when the name exists and otherwise appends a full triple, so the list
		/// stays a multiple of three.
		/// </summary>
		internal static void SetParameter(List<object> parameters, string name, SqlDbType type, object value)
		{
			if (!SetParameterIfExists(parameters, name, type, value))
			{
				parameters.AddRange(new object[] { name, type, value });
			}
		}

		/// <summary>
		/// Result of one cursor page: rows read, the last non-null NgayLap seen, used as the next
		/// cursor, and whether another page should be requested.
		/// </summary>
		internal sealed class CursorPageLoadResult
		{
			public int RowCount { get; set; }
			public DateTime? NextCursor { get; set; }
			public bool HasNextPage { get; set; }
		}

		internal static bool StreamPagedServerData(
			DbExecutor db,
			string storeName,
			List<object> baseParameters,
			int firstPageIndex,
			int pageSize,
			Action<DataTable> onBatch,
			CancellationToken cancellationToken)
		{
			int pageIndex = firstPageIndex > 0 ? firstPageIndex : 1;
			int totalRows = 0;
			int pageRows;
			do
			{
				cancellationToken.ThrowIfCancellationRequested();
				var parameters = new List<object>(baseParameters);
				SetParameter(parameters, "@Page", SqlDbType.Int, pageIndex);
				SetParameter(parameters, "@PageSize", SqlDbType.Int, pageSize);
				pageRows = 0;
				log.Info("Start paged server stream: store={0}, page={1}, size={2}", storeName, pageIndex, pageSize);
				db.StreamTable(storeName, 200, 1000, pageSize, batch =>
				{
					pageRows += batch.Rows.Count;
					totalRows += batch.Rows.Count;
					if (batch.Rows.Count > 0 || totalRows == 0)
					{
						onBatch(batch);
					}
				}, cancellationToken, parameters.ToArray());
				pageIndex++;
			}
			while (pageRows == pageSize);

			return false;
		}

		internal static CursorPageLoadResult StreamCursorServerData(
			DbExecutor db,
			string storeName,
			List<object> baseParameters,
			DateTime? cursorNgayLap,
			int pageSize,
			Action<DataTable> onBatch,
			CancellationToken cancellationToken)
		{
			var result = new CursorPageLoadResult();
			cancellationToken.ThrowIfCancellationRequested();
			var parameters = new List<object>(baseParameters);
			RemoveParameter(parameters, "@Page");
			SetParameter(parameters, "@PageSize", SqlDbType.Int, pageSize);
			SetParameter(parameters, "@CursorNgayLap", SqlDbType.DateTime,
				cursorNgayLap.HasValue ? (object)cursorNgayLap.Value : DBNull.Value);

			db.StreamTable(storeName, 200, 1000, int.MaxValue, batch =>
			{
				result.RowCount += batch.Rows.Count;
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

			result.HasNextPage = result.RowCount >= pageSize
				&& result.NextCursor.HasValue
				&& (!cursorNgayLap.HasValue || result.NextCursor.Value < cursorNgayLap.Value);
			return result;
		}

		/// <summary>
		/// Streams the whole result with the caller's parameters as given; nothing is added or
		/// removed, and StreamTable's result is returned unchanged.
		/// </summary>
		internal static bool StreamUnpagedServerData(
			DbExecutor db,
			string storeName,
			List<object> parameters,
			Action<DataTable> onBatch,
			CancellationToken cancellationToken)
		{
			return db.StreamTable(storeName, 200, 1000, int.MaxValue, onBatch, cancellationToken, parameters.ToArray());
		}

		/// <summary>
		/// Delivers at most maximumRows rows. StreamTable is given maximumRows + 1, and each batch
		/// is trimmed from the end to the remaining allowance. Example: a limit of 1000 with two
		/// 600-row batches delivers 600, then 400, and later batches are trimmed to nothing and
		/// skipped. int.MaxValue is rejected because maximumRows + 1 would overflow.
		/// </summary>
		internal static bool StreamUnpagedServerData(
			DbExecutor db,
			string storeName,
			List<object> parameters,
			Action<DataTable> onBatch,
			CancellationToken cancellationToken,
			int maximumRows)
		{
			if (maximumRows <= 0 || maximumRows == int.MaxValue)
				throw new ArgumentOutOfRangeException("maximumRows");

			int remainingRows = maximumRows;
			return db.StreamTable(storeName, 200, 1000, maximumRows + 1, batch =>
			{
				while (batch.Rows.Count > remainingRows) batch.Rows.RemoveAt(batch.Rows.Count - 1);
				// An empty batch is forwarded only while no row has been consumed.
				if (batch.Rows.Count > 0 || remainingRows == maximumRows) onBatch(batch);
				remainingRows -= batch.Rows.Count;
			}, cancellationToken, parameters.ToArray());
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
					string value = db.ExecProc_NonQuery_PramOut(storeName, "@Total", parameters.ToArray());
					return Convert.ToInt32(value);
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
		public static object FetchData(this ReportDef report,Form form)
		{
			var parameters = GetParams(report, form);
			if (!StoreSupportsPaging(report.StoreName))
			{
				RemovePageParams(parameters);
			}
			return Db.FetchTable(report.StoreName, parameters.ToArray());
		}

		public static object FetchData(this ReportDef report,PageContext page,List<object> paramList)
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

			// A string followed by a SqlDbType logs as "name (type) = value" and uses three slots;
			// a string followed by anything else logs as "name = value" and uses two; other items
			// log alone. Example: "@Page", Int, 2 logs "@Page (Int) = 2; ".
			var sb = new System.Text.StringBuilder();
			object[] arr = parameters.ToArray();
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i] is string && i < arr.Length - 1)
				{
					if (arr[i + 1] is SqlDbType)
					{
						sb.Append(string.Format("{0} ({1}) = {2}; ", arr[i], arr[i + 1], arr[i + 2])); i += 2;
					}
					else
					{
						sb.Append(string.Format("{0} = {1}; ", arr[i], arr[i + 1])); i++;
					}
				}
				else
				{
					sb.Append(string.Format("{0}; ", arr[i]));
				}
			}
			log.Info("[FetchData Parameters for {0}]: {1}", report.StoreName, sb.ToString());
			return Db.FetchTable(report.StoreName, parameters.ToArray());
		}

		/// <summary>
		/// Does nothing when the grid already has a sort column. Otherwise it sorts by the named
		/// column if one is given; failing that, by Options.OrderBy when the grid has it, then by
		/// NgayLap, then by NgayHT. A default column with an index below 1 means no sort. Direction
		/// comes from Options.SortOrder, and on BangKe forms a non-empty
		/// ThamSoHeThong.BangKeSortAsc replaces it: "ASC" gives ascending, any other value
		/// descending. All exceptions are swallowed.
		/// </summary>
		private static void ApplySort(Form form, AdaGrid g,string currentSortCol,SortFlags currentSortOrder)
		{
			if (g.SortColumn != null) return;
			try
			{
				if(!string.IsNullOrEmpty(currentSortCol))
				{
					g.Sort(currentSortOrder, g.Cols[currentSortCol].Index);
					return;
				}
				int sortCol = 1;
				if (!string.IsNullOrEmpty(g.Options.OrderBy) && g.Cols.Contains(g.Options.OrderBy))
				{
					sortCol = g.Cols[g.Options.OrderBy].Index;
				}
				else
				{
					sortCol = g.Cols.Contains("NgayLap") ? g.Cols["NgayLap"].Index : -1;
					if (sortCol < 0) sortCol = g.Cols.Contains("NgayHT") ? g.Cols["NgayHT"].Index : 0;
				}
				if (sortCol >= 1)
				{
					var so = g.Options.SortOrder;
					var sortString = ThamSoHeThong.BangKeSortAsc;
					if (form is SydaraFormBangKe && !string.IsNullOrEmpty(sortString))
					{
						so = StringUtils.IsEqual("ASC", sortString) ? GridSortOrder.Asc : GridSortOrder.Desc;
					}
					if (so == GridSortOrder.Asc) g.Sort(SortFlags.Ascending, sortCol);
					else g.Sort(SortFlags.Descending, sortCol);
				}

			}
			catch { }
		}

		/// <summary>
		/// Returns a detached copy of g.Table, reordered through a DataView by the grid's current
		/// sort column when there is one, so the copy can be changed without affecting the grid.
		/// Returns null when the grid has no table.
		/// </summary>
		public static DataTable GetCopyTableGrid(AdaGrid g)
		{
			var dtCopy = g.Table;
			if (dtCopy == null) return null;
			dtCopy= dtCopy.Copy();
			if (g.SortColumn != null)
			{
				string strSort = g.SortColumn.Name+(g.SortColumn.Sort==SortFlags.Ascending?" asc":" desc");
				DataView dv = dtCopy.DefaultView;
				dv.Sort=strSort;
				return dv.ToTable();
			}
			return dtCopy;
		}



		/// <summary>
		/// The AdaGrid and FlatGrid overloads differ only in which PrepareTemplate builds the
		/// template file; both pass the grid's Table as the item rows.
		/// </summary>
		public static void DoExportVoucher(this Form form, System.ComponentModel.IContainer components, AdaGrid g, Button btn, DataTable dtMaster, string fileName="",Action<string> onEmpty=null)
			=> DoExportVoucher(form, components, g.Table, (f, t) => ExportUtils.PrepareTemplate(g, f, t), btn, dtMaster, fileName, onEmpty);
		public static void DoExportVoucher(this Form form, System.ComponentModel.IContainer components, FlatGrid g, Button btn, DataTable dtMaster, string fileName="",Action<string> onEmpty=null)
			=> DoExportVoucher(form, components, g.Table, (f, t) => ExportUtils.PrepareTemplate(g, f, t), btn, dtMaster, fileName, onEmpty);
		/// <summary>
		/// When no templates are registered under form.Name + "_Excel", it exports at once to
		/// fileName, or to form.Name + ".xlsx". With templates, it shows a context menu under the
		/// button with one entry per template and exports when an entry is clicked. A supplied
		/// onEmpty replaces the export and receives the file name in the first case and the
		/// template code in the second. Each export writes the header, the master info with the
		/// customer row, then the items with TenKH and ID2 added.
		/// </summary>
		private static void DoExportVoucher(Form form, System.ComponentModel.IContainer components, DataTable dtItem, Func<string, string, string> prepareTemplate, Button btn, DataTable dtMaster, string fileName, Action<string> onEmpty)
		{
			DataTable dtkhachhang = new DataTable();
			string newFileName = fileName;
			if (string.IsNullOrEmpty(newFileName))
			{
				newFileName = form.Name + ".xlsx";
			}
			var reports = ReportUtils.LoadReports(form.Name + "_Excel").ToList();
			if (reports.Count <= 0)
			{
				if(onEmpty!=null)
				{
					onEmpty?.Invoke(newFileName);
					return;
				}
				string fileNameNew = prepareTemplate(newFileName, form.Text);
				XlsxExporter exp = new XlsxExporter(fileNameNew, 1);
				exp.Export(new ExportRequest(){HasNgayThangNam=true});
				if (dtMaster != null)
				{
					dtkhachhang = GetTableKH(dtMaster);
					exp.ExportInfo(dtMaster.Copy(), dtkhachhang);
				}
				if (dtItem != null)
				{
					// Empty strings are used when the customer lookup or the master table has no
					// rows.
					string tenKH = dtkhachhang != null && dtkhachhang.Rows.Count > 0 ? CoreCols.GetString(Cols.Name, dtkhachhang.Rows[0]) : "";
					string id2 = dtMaster != null && dtMaster.Rows.Count > 0 ? CoreCols.GetString(Cols.ID2, dtMaster.Rows[0]) : "";
					DataUtil.AddColumnDf(dtItem, "TenKH", typeof(string), tenKH);
					DataUtil.AddColumnDf(dtItem, "ID2", typeof(string), id2);
					exp.ExportItems(dtItem);
				}
				exp.Save(XlsxPageSize.A4, true);
				return;
			}
			var items = new List<ButtonEvent>();
			foreach (var entry in reports)
			{
				items.Add(new ButtonEvent()
				{
					Name = entry.Code,
					Text = entry.Name,
					Handler = (ctx) =>
					{
						if(onEmpty!=null)
						{
							onEmpty.Invoke(entry.Code);
							return;
						}
						string fileNameNew = prepareTemplate(entry.Code,entry.Name);
						XlsxExporter exp = new XlsxExporter(fileNameNew, 1);
						exp.Export(new ExportRequest(){HasNgayThangNam=true});
						if (dtMaster != null)
						{
							// dtkhachhang is captured from the enclosing method, so each click
							// looks up the customer again and overwrites it.
							dtkhachhang = GetTableKH(dtMaster);
							exp.ExportInfo(dtMaster.Copy(), dtkhachhang);
						}
						if (dtItem != null)
						{
							string tenKH = dtkhachhang != null && dtkhachhang.Rows.Count > 0 ? CoreCols.GetString(Cols.Name, dtkhachhang.Rows[0]) : "";
							string id2 = dtMaster != null && dtMaster.Rows.Count > 0 ? CoreCols.GetString(Cols.ID2, dtMaster.Rows[0]) : "";
							DataUtil.AddColumnDf(dtItem, "TenKH", typeof(string), tenKH);
							DataUtil.AddColumnDf(dtItem, "ID2", typeof(string), id2);
							exp.ExportItems(dtItem);
						}
						exp.Save(XlsxPageSize.A4, true);
					}
				});
			}
			var cms = PrineVo.Forms.UIBuilder.AttachContextMenu(form, components, "", items);
			UIForms.ShowContextMenu(btn, cms);
		}
		/// <summary>
		/// Looks up the customer by the MaKH in the first master row. Returns null for a null or
		/// empty table, a blank MaKH, or a query error, which is logged.
		/// </summary>
		private static DataTable GetTableKH(DataTable dtInfo)
		{
			if (dtInfo == null|| dtInfo.Rows.Count <= 0) {
						return null;
					}
					string MaKH = CoreCols.GetString("MaKH", dtInfo.Rows[0]);
					if (string.IsNullOrEmpty(MaKH)) return null;
					try
					{
						return GetDataInfo_KhachHang(MaKH);
					}
					catch(Exception ex)
					{
						log.Error("Error gettbkh {0}",ex.Message);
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
WHERE a.MaKH= @MaKH or @MaKH = '' ",
				new object[]{ "@MaKH",  SqlDbType.NVarChar, MaKH });
		}
	}
}
