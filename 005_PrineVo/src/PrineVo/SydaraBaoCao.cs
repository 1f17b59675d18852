/*
 * A report form that collects filter values, streams the rows of the report's StoreName from the
 * database into the grid in batches, and then offers summary cards, Excel export, printing and an
 * embedded print preview of the loaded data. The constructors wire the date-range editor, search
 * box and filter panel into a ReportFilterManager. Load applies the ReportDef, re-applies captured
 * initial parameters and, when no required parameter is missing, starts the first load through the
 * F6 button. Each F6 load gets a new session number and cancellation token, and every later step
 * checks both, so a superseded or cancelled stream never binds data or re-enables buttons. Export,
 * print and preview first wait for that load through EnsureReportDataLoadedAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo.Controls;
using PrineVo.Controls.Grid;
using PrineVo.Controls.Loading;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Module.Reports;
using PrineVo.Reports;
using FontAwesome.Sharp;
using NLog;

namespace PrineVo
{
    public partial class SydaraBaoCao : MetroFramework.Forms.MetroForm, IBaoCaoForm
    {
        /// <summary>
        /// Set only by the loader constructor. Load reads its Events to fill the Mở rộng menu, so
        /// with the other constructors that menu gets no loader events.
        /// </summary>
        private readonly BaoCaoLoader formLoader;
        public string lg => CurrentUser.Language;
        /// <summary>
        /// When this is null the form runs without a report definition: Load skips the
        /// report-specific setup, F6 loads nothing, F8 exports the grid as it is and F9 returns at
        /// once.
        /// </summary>
        private ReportDef Report;
        public string MenuName { get; set; }
        protected static readonly Logger log = LogManager.GetLogger("FormBaoCaoNew");
        public string ReportKey { get; set; } = "";
        protected bool loading = false;
        protected PrineVo.Reports.ReportShowMode ShowMode = PrineVo.Reports.ReportShowMode.Gridview;
        private ReportFilterManager _filterManager;
        private readonly PluginHost<FormBaoCaoArgs> pluginHost = new PluginHost<FormBaoCaoArgs>();
        private bool _filterPanelReady;
        /// <summary>
        /// Raised by one for each F6 load. The background stream, its UI callbacks and the F6
        /// handler compare their captured session with this value and stop or skip their work once
        /// a newer load has started. It is volatile because the stream reads it from a pool thread.
        /// </summary>
        private volatile int _sessionCounter;
        /// <summary>
        /// Token source of the current load. It is replaced on every F6 load and cancelled when the
        /// form closes.
        /// </summary>
        private CancellationTokenSource _loadCancellation;
        /// <summary>
        /// Starts as an already completed task, so the first F6 click and
        /// EnsureReportDataLoadedAsync see no load in progress.
        /// </summary>
        private Task _activeLoadTask = Task.CompletedTask;
        private FlowLayoutPanel pnlSummaryBlocks;
        /// <summary>
        /// Holds one card per entry of Report.SummaryBlocks, in the same order; UpdateSummaryBlocks
        /// pairs cards and blocks by index.
        /// </summary>
        private readonly List<SydaraCardTitle> summaryCards = new List<SydaraCardTitle>();
        public Action<PrineVo.Forms.FormSetParam> SetParamValue;
        /// <summary>
        /// Keys compare without case, so "TuNgay" and "tungay" share one entry and the later value
        /// wins. Values are captured once and re-applied on Load by DoSetPramValue.
        /// </summary>
        private readonly Dictionary<string, object> _initialParameterValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private bool _initialParametersCaptured;
        public SydaraDateRangeEditorStartValue dtpTuNgay { get; set; }
        public SydaraDateRangeEditorEndValue dtpDenNgay { get; set; }
        public ReportFilterManager FilterManager => _filterManager;
        IGridData IBaoCaoForm.Grid => g;
        DateTime IBaoCaoForm.TuNgay => dtpTuNgay.Value;
        DateTime IBaoCaoForm.DenNgay => dtpDenNgay.Value;
        /// <summary>
        /// An index outside the card list gives 0 instead of throwing; with three cards, index 3 or
        /// -1 both return 0.
        /// </summary>
        public decimal GetSummaryValue(int index)
        {
            return index < 0 || index >= summaryCards.Count
                ? 0
                : summaryCards[index].Value;
        }
        /// <summary>
        /// Cards are named with ChuanHoaMa of their title when they are created, so normalising the
        /// argument the same way lets a caller pass either the raw title or the normalised name.
        /// The first matching card wins, and no match gives 0.
        /// </summary>
        public decimal GetSummaryValue(string name)
        {
            string cleanName = StringUtils.ChuanHoaMa(name);
            SydaraCardTitle board = summaryCards.FirstOrDefault(c =>
               string.Equals(c.Name, cleanName, StringComparison.OrdinalIgnoreCase) ||
               string.Equals(c.Title, name, StringComparison.OrdinalIgnoreCase));
            return board != null ? board.Value : 0;
        }
        /// <summary>
        /// Mixes 12% of each channel with 88% white to get a pale tint. For pure red (255, 0, 0): r
        /// = 30.6 + 224.4 = 255, and g and b = (int)224.4 = 224, giving (255, 224, 224).
        /// </summary>
        private static System.Drawing.Color GetSoftColor(System.Drawing.Color color)
        {
            int r = (int)(color.R * 0.12 + 255 * 0.88);
            int g = (int)(color.G * 0.12 + 255 * 0.88);
            int b = (int)(color.B * 0.12 + 255 * 0.88);

            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Builds one strip of summary cards above the grid and pushes the grid down. With no
        /// blocks it does nothing and the grid keeps its size. The strip is 78 pixels high if any
        /// block uses the multi-row layout, otherwise 53.
        /// </summary>
        private void CreateSummaryBlocks()
        {
            if (Report?.SummaryBlocks == null || Report.SummaryBlocks.Count == 0) return;
            bool hasMultiRowBlocks = Report.SummaryBlocks.Any(b => b.LayoutMode == CardLayoutMode.MultiRow);
            int panelHeight = (hasMultiRowBlocks ? 70 : 45) + 8;

            pnlSummaryBlocks = new FlowLayoutPanel
            {
                Top = g.Top,
                Left = g.Left,
                Width = g.Width,
                Height = panelHeight,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Padding = new Padding(10, 4, 10, 0),
                BackColor = System.Drawing.Color.White

            };

            foreach (var block in Report.SummaryBlocks)
            {
                // A block without a colour shows its value and icon in black.
                var color = string.IsNullOrEmpty(block.Color)
                    ? Color.Black
                    : Color.FromName(block.Color);
                bool isMultiRow = block.LayoutMode == CardLayoutMode.MultiRow;
                // Multi-row cards are 180×70 and single-row cards 220×45. Every card shows "0"
                // until the first load finishes.
                SydaraCardTitle board = new SydaraCardTitle
                {
                    Name = StringUtils.ChuanHoaMa(block.Title),
                    Width = isMultiRow ? 180 : 220,
                    Height = isMultiRow ? 70 : 45,
                    Margin = new Padding(10, 2, 10, 0),
                    CardBackColor = Color.White,
                    BorderRadius = 6,
                    BorderThickness = 1,

                    Title = block.Title,
                    ValueColor = color,
                    LayoutMode = block.LayoutMode,
                    ShowIconBackground = block.ShowIconBackground,
                    ValueText = "0"
                };
                // The icon background tint is set only when the block asks for it, and it is
                // derived from the value colour.
                if (block.ShowIconBackground)
                {
                    board.IconBackColor = GetSoftColor(color);
                }

                board.IconChar = block.Icon;

                // Icon colour and size are only set when the block has an icon.
                if (block.Icon != IconChar.None)
                {
                    board.IconColor = color;
                    board.IconSize = 18; // tùy kích thước block
                }
                


                summaryCards.Add(board);
                pnlSummaryBlocks.Controls.Add(board);
                
            }
            // The strip is added after the filter panel, so the filter panel and the manager's
            // flyout are brought back in front of it; otherwise they would open behind the cards.
            Controls.Add(pnlSummaryBlocks);
            pnlFilter.BringToFront();
            _filterManager?.FlyoutPanel?.BringToFront();
            // The grid moves down and shrinks by the strip height plus a 2-pixel gap. With the
            // designer layout and a 53-pixel strip, the top goes from 85 to 140 and the height
            // from 343 to 288, so the bottom edge stays where it was.
            g.Top += panelHeight + 2;
            g.Height -= (panelHeight + 2);
        }
        /// <summary>
        /// Recomputes each card's text from its block's GetValue, which receives this form and can
        /// read the loaded grid or filters. It is called only after a load for the current session
        /// completes.
        /// </summary>
        private void UpdateSummaryBlocks()
        {
            if (Report?.SummaryBlocks == null) return;

            for (int i = 0; i < Report.SummaryBlocks.Count; i++)
            {
                // If there are fewer cards than blocks, the extra blocks are ignored rather than
                // indexed past the list.
                if (i >= summaryCards.Count) break;

                try
                {
                    var block = Report.SummaryBlocks[i];

                    var rawValue = block.GetValue?.Invoke(this);

                    // Blocks without a format use N0. For example, 1234567.8 becomes "1,234,568"
                    // in a culture that groups with commas.
                    var format = string.IsNullOrEmpty(block.Format)
                        ? "N0"
                        : block.Format;

                    // A null value formats as an empty string. A format containing braces breaks
                    // the composite format string and throws, which the catch below logs.
                    summaryCards[i].ValueText =
                        string.Format("{0:" + format + "}", rawValue);
                }
                catch (Exception ex)
                {
                    // A failing block is logged and skipped, so the remaining cards still update.
                    LogError(ex);
                }
            }
        }
        /// <summary>
        /// Looks up a control by name for report hooks. The form's own control tree is searched
        /// first, recursively, and then the filter manager's panels. An empty name returns null
        /// without searching.
        /// </summary>
        public Control FindControl(string controlName)
        {
            if (string.IsNullOrEmpty(controlName)) return null;

            // 1. Tìm trong Controls của chính Form (UI thủ công)
            Control control = this.Controls.Find(controlName, true).FirstOrDefault();

            if (control == null)
            {
                // 2. Fallback: Dùng FilterManager để tìm trong BẤT CỨ panel nào có trong Dict
                control = _filterManager?.FindControl(controlName);
            }

            return control;
        }
        #region Form Events
        /// <summary>
        /// The designer must run first, because everything below refers to its controls. FormClosed
        /// cancels whatever load is running so its background stream stops.
        /// </summary>
        public SydaraBaoCao()
        {
            InitializeComponent();
            g.WithQuickFilterRow(true);

            var ctxMenu = ctmMenuMore;
            if (ctxMenu != null) ctxMenu.StyleModernContextMenu();

            this.FormClosed += (sender, e) => CancelLoad(_loadCancellation);
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            btnDieuKienLoc.Text = I18n.Msg.Btn_FilterConditions;
            ctmFrmTemplate.Form = this;
            ctmFrmTemplate.FlatGrid = g;
            txtTimKiem.FlatGrid = g;
            // Both wrappers sit over the same range editor dtpNgay, one exposing its start value
            // and one its end value.
            dtpTuNgay = new SydaraDateRangeEditorStartValue(dtpNgay);
            dtpDenNgay = new SydaraDateRangeEditorEndValue(dtpNgay);


            // The filter manager is created last, after the range wrappers and the search box are
            // wired, because it is handed these controls.
            _filterManager = new ReportFilterManager(this, pnlDateRangeFilter, btnF6, btnDieuKienLoc,
                txtTimKiem, dtpNgay, pnlFilter, true);
            ExportTaskManager.Instance.AttachExportContextMenu(btnShowExportProgress);
        }
        /// <summary>
        /// Chaining to the default constructor means the filter manager already exists when
        /// CaptureInitialParameterValues routes values through SetParam. A null loader leaves
        /// Report, MenuName and Name null.
        /// </summary>
        public SydaraBaoCao(BaoCaoLoader loader, Action<PrineVo.Forms.FormSetParam> setParamValue = null)
            : this()
        {
            formLoader = loader;
            Report = loader?.Report;
            MenuName = loader?.MenuName;
            Name = loader?.FormName;
            SetParamValue = setParamValue;
            CaptureInitialParameterValues();
        }
        /// <summary>
        /// This constructor takes no SetParamValue callback, so there are no initial parameters to
        /// capture or re-apply.
        /// </summary>
        public SydaraBaoCao(PrineVo.Reports.ReportDef report, string menuName) : this()
        {
            Report = report;
            MenuName = menuName;
        }
        /// <summary>
        /// Hands the callback a setter. Each field it sets is stored for later re-application and
        /// applied to the form immediately, and blank field names are ignored. The captured flag is
        /// set only if the callback finishes without throwing, so a failed capture is tried again
        /// from DoSetPramValue.
        /// </summary>
        private void CaptureInitialParameterValues()
        {
            if (_initialParametersCaptured || SetParamValue == null) return;

            try
            {
                SetParamValue(new PrineVo.Forms.FormSetParam((field, value) =>
                {
                    if (string.IsNullOrWhiteSpace(field)) return;

                    _initialParameterValues[field] = value;
                    SetParam(field, value);
                }));

                _initialParametersCaptured = true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// On the first call this captures the values, and capturing already applies them, so
        /// nothing is applied twice. Later calls re-apply the stored values in dictionary order.
        /// </summary>
        private void DoSetPramValue()
        {
            if (!_initialParametersCaptured)
            {
                CaptureInitialParameterValues();
                return;
            }

            foreach (var initialParameter in _initialParameterValues)
            {
                SetParam(initialParameter.Key, initialParameter.Value);
            }
        }
        /// <summary>
        /// Dispatch order: the two date names first, then the filter manager's report parameters,
        /// then a control named "cbo" plus the field, then a control with exactly that name
        /// anywhere on the form, and last the first child of pnlFilter whose name ends with the
        /// field. For field "X" that means "cboX", then "X", then for example "txtX" inside
        /// pnlFilter.
        /// </summary>
        private void SetParam(string field, object value)
        {
            if (StringUtils.IsEqual(field, "TuNgay") || StringUtils.IsEqual(field, "dtpTuNgay"))
            {
                dtpTuNgay.Value = value.ToDateTime();
            }
            else if (StringUtils.IsEqual(field, "DenNgay") || StringUtils.IsEqual(field, "dtpDenNgay"))
            {
                dtpDenNgay.Value = value.ToDateTime();
            }
            else if (_filterManager?.SetParameterValue(field, value) == true)
            {
                // Report parameters are owned by ReportFilterManager.
            }
            else
            {
                Control[] cs = this.Controls.Find("cbo" + field, true);

                if (cs.Length == 0)
                    cs = this.Controls.Find(field, true);

                if (cs.Length != 0)
                    UIForms.SetFieldToControl(cs[0], value);
                else
                {
                    // Only direct children of pnlFilter are checked here, not nested controls, and
                    // the search stops at the first match.
                    foreach (Control c in pnlFilter.Controls)
                    {
                        if (c.Name.EndsWith(field))
                        {
                            UIForms.SetFieldToControl(c, value);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The form name is put in front of the message so log lines from different report forms
        /// can be told apart.
        /// </summary>
        protected void LogError(Exception ex)
        {
            log.ErrorException($"[{Name}] Error: {ex.Message}", ex);
        }
        /// <summary>
        /// Builds the filter controls for the current Report once. If building throws, the flag
        /// stays false and the next call tries again. It is called from Load and from the
        /// filter-conditions button.
        /// </summary>
        public void EnsureFilterPanelReady()
        {
            if (_filterPanelReady) return;
            try
            {
                _filterManager?.SetupControls(Report);
                _filterPanelReady = true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Parameter reads are delegated to the filter manager. Without one, the untyped value is
        /// null, the text forms are "" and the typed form returns the caller's default.
        /// </summary>
        public object GetFilterValue(string paramName)
        {
            return _filterManager?.GetParameterValue(paramName);
        }
        public Control GetFilterControl(string paramName)
        {
            return _filterManager?.GetParameterControl(paramName);
        }
        public string GetFilterText(string paramName)
        {
            return _filterManager?.GetParameterText(paramName) ?? "";
        }
        public string GetFilterString(string paramName)
        {
            return _filterManager?.GetParameterString(paramName) ?? "";
        }
        public T GetFilterValue<T>(string paramName, T defaultValue = default(T))
        {
            return _filterManager == null ? defaultValue : _filterManager.GetParameterValue(paramName, defaultValue);
        }
        /// <summary>
        /// Builds a one-row table named dtFind with the range editor's start and end, and the
        /// filter manager adds the selected combo names. It is used as a data source for the print
        /// preview and for ShowReport(DataTable).
        /// </summary>
        public DataTable GetDtFind()
        {
            DataTable dt = new DataTable();

            DataUtil.AddColumn(dt, "TuNgay", typeof(DateTime));
            DataUtil.AddColumn(dt, "DenNgay", typeof(DateTime));

            DataRow dr = dt.NewRow();
            dr["TuNgay"] = dtpNgay.Start;
            dr["DenNgay"] = dtpNgay.End;
            dt.Rows.Add(dr);

            dt.TableName = "dtFind";
            _filterManager?.FillSelectedComboNames(dt);

            return dt;
        }
        /// <summary>
        /// Gets the first required parameter that has no value. The warning names it by label, or
        /// by parameter name when the label is blank, and the parameter is then shown to the user.
        /// It returns false so callers abandon the load. Without a filter manager nothing is
        /// missing.
        /// </summary>
        private bool ValidateRequiredSelections()
        {
            var parameter = _filterManager?.GetMissingRequiredParameter();
            if (parameter == null) return true;

            Views.Msg.Warning("Vui lòng chọn " + (string.IsNullOrWhiteSpace(parameter.Label)
                ? parameter.Name
                : parameter.Label) + ".");
            _filterManager.ShowRequiredParameter(parameter);
            return false;
        }

        #endregion Form Events
        #region UI method
        /// <summary>
        /// The filter panel is built before it is toggled. pnlFilter.Toggle is only a fallback for
        /// when there is no filter manager.
        /// </summary>
        protected virtual void btnDieuKienLoc_Click(object sender, EventArgs e)
        {
            EnsureFilterPanelReady();
            if (_filterManager != null)
            {
                _filterManager.ToggleFilterPanel();
                return;
            }
            pnlFilter.Toggle();
        }
        /// <summary>
        /// Passed as a factory rather than a value, so each toolbar or menu action gets arguments
        /// built at click time.
        /// </summary>
        private ActionArgs BuildActionArgs()
        {
            return new BKeArgsBuilder()
                .flatGrid(g)
                .Owner(this)
                .Build()
                ;
        }
        /// <summary>
        /// Layout is suspended for all of Load; the design-mode return is inside the try so the
        /// finally still resumes it. Filter controls are built before permissions, button
        /// visibility and DoSetPramValue, so initial parameters can reach them. The summary strip
        /// is created after the grid options are bound. The automatic first load comes last, once
        /// loading is false.
        /// </summary>
        private void SydaraBaoCao_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();
            try
            {
                if (DesignMode) return;
                PrineVo.Controls.FlatGlobalLayout.ApplyThemeColorToControl(this);

                // UI
                ctmFrmTemplate.Form = this;
                ctmFrmTemplate.MenuName = MenuName;
                pnlFilter.PosTop = g.Top;
                loading = true;
                pnlFilter.Visible = false;
                pnlFilter.SetOwner(this);
                // Each keystroke in the search box highlights matches in the grid, recalculates
                // subtotals and redraws the footer.
                txtTimKiem.TextChanged += (s, ev) =>
                {
                    g.SetSearchHighlight(txtTimKiem.Text);
                    g.LoadSubTotals();
                    gFooter.Invalidate();
                };

                if (Report != null)
                {

                    ShowMode = Report.ShowMode;


                    this.Name = Report.FormName;
                    // The caption comes from MenuName, or from the report's FormName when there is
                    // no menu name, together with the report title.
                    this.Text = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Report.FormName : MenuName,
                                 Report.ReportTitle);
                    FlatReportProcessor.BindGridOptions(Report, g);
                    g.GridViewName = Report.GridName;
                    EnsureFilterPanelReady();
                    UIBuilder.LoadToolbarButtons(flpReportActions, Report.ToolbarButtons, BuildActionArgs);
                    UIForms.ApplyPermission(this, MenuName);
                    _filterManager?.RefreshFilterButtonVisibility();
                    // The preview button appears only for reports shown in print-preview mode.
                    btnPreview.Visible = ShowMode == ReportShowMode.PrintPreview;
                    DoSetPramValue();
                    IDictionary<string, ButtonEvent> events = formLoader?.Events;
                    if (events != null && events.Count > 0)
                    {
                        UIBuilder.LoadMenuMore(this, ctmMenuMore, events.Values, BuildActionArgs);
                    }
                    LoadPlugins();
                    // If both dates are hidden the whole range editor is hidden; otherwise only
                    // the hidden side is removed.
                    if (!Report.visibleFromDate && !Report.visibleToDate)
                    {
                        dtpNgay.Visible = false;
                    }
                    else if (!Report.visibleFromDate)
                    {
                        dtpNgay.HideStart();
                    }
                    else if (!Report.visibleToDate)
                    {
                        dtpNgay.HideEnd();
                    }

                    // Gán getter để BeforeLoad chỉ cần đọc giá trị khi runtime.
                    Report.getTuNgay = () => dtpNgay.Start;
                    // These getters read the range editor whenever they are called, so parameter
                    // building and export use the current dates and not the ones at load time.
                    Report.getDenNgay = () => dtpNgay.End;
                }
                else
                {
                    EnsureFilterPanelReady();
                    UIForms.ApplyPermission(this, MenuName);
                    _filterManager?.RefreshFilterButtonVisibility();
                }

                SydaraNumber.FormatNumber(tlstxt1);
                CreateSummaryBlocks();
                
                loading = false;

                if (Report != null)
                {
                    // With a required parameter still empty the user is shown that parameter
                    // instead of an automatic load; otherwise the first load starts at once.
                    var missingRequiredParameter = _filterManager.GetMissingRequiredParameter();
                    if (missingRequiredParameter != null)
                    {
                        _filterManager.ShowRequiredParameter(missingRequiredParameter);
                    }
                    else
                    {
                        this.btnF6.PerformClick();
                    }
                }
            }
            finally { this.ResumeLayout(true); }
        }
        /// <summary>
        /// Attaches plugins to the Mở rộng menu. Plugins come from ViewProvider and come back null
        /// when no provider is set. A form argument is built now, and a factory is passed for fresh
        /// arguments later.
        /// </summary>
        private void LoadPlugins()
        {
            pluginHost.Attach(
                this,
                ctmMenuMore,
                () => Forms.ViewProvider.Instance?.Plugin?.LoadBaoCaoPlugins().AsFormPlugins(),
                FormBaoCaoArgs.Form(this).Build(),
                () => FormBaoCaoArgs.Form(this).Build());
        }
        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control. F1 does not
        /// return, so the later checks still run for it. F6 only fires when its button is visible
        /// and enabled, while F8 and F9 return even when their button cannot be clicked.
        /// </summary>
        private void FrmReportPos_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                Views.ShowHelp(this);
            }
            if (e.KeyCode == Keys.Escape)
            {
                this.btnESC_Click(null, null);
                return;
            }
            if (e.KeyCode == Keys.F6 && btnF6.Visible && btnF6.Enabled)
            {
                this.btnF6.PerformClick();
                return;
            }


            if (e.KeyCode == Keys.F8)
            {
                if (btnF8.Visible && btnF8.Enabled) this.btnF8.PerformClick();
                return;
            }
            if (e.KeyCode == Keys.F9)
            {
                if (btnF9.Visible && btnF9.Enabled) this.btnF9.PerformClick();
                return;
            }
        }
        virtual public void btnESC_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Nothing is opened when the document type is empty, and the id is passed on as it is.
        /// </summary>
        public virtual void ShowChungTu(string loaiCT, string id1)
        {
            if (string.IsNullOrEmpty(loaiCT)) return;
            Forms.ViewProvider.Instance?.ShowChungTu(loaiCT, id1);
        }
        /// <summary>
        /// Reloading goes through the button itself, so it is skipped while a load has the button
        /// disabled.
        /// </summary>
        protected void BtnF6Click()
        {
            if (btnF6.Enabled) btnF6.PerformClick();
        }
        /// <summary>
        /// Reload dữ liệu form hiện tại
        /// </summary>
        public void ReloadData()
        {
            BtnF6Click();
        }
        #endregion UI method
        #region Grid
        #region // Double Click, Show Chung Tu
        /// <summary>
        /// Clicks on the header row (index -1) and on rows with no data row behind them are
        /// ignored.
        /// </summary>
        private void g_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || g.GetDataRow(e.RowIndex) == null) return;
            DrillDown();
        }
        /// <summary>
        /// A report's own double-click handler replaces the default. Otherwise the type comes from
        /// the row's LoaiCT column, or from Report.LoaiCT when that is empty. The id comes from
        /// g.ID1, or from the first visible column in display order when ID1 is empty.
        /// </summary>
        private void DrillDown()
        {
            if (g.CurrentRow == null || g.GetDataRow(g.CurrentRow.Index) == null) return;

            if (Report?.OnGridDoubleClick != null)
            {
                Report.OnGridDoubleClick(g);
                return;
            }
            var loaiCT = CoreCols.GetString("LoaiCT", g);
            var id1 = g.ID1;
            if (string.IsNullOrEmpty(id1))
            {
                var col = g.Columns.Cast<DataGridViewColumn>()
                    .Where(c => c.Visible)
                    .OrderBy(c => c.DisplayIndex)
                    .FirstOrDefault();
                if (col != null)
                    id1 = CoreCols.GetString(col.Name, g);
            }
            ShowChungTu(string.IsNullOrEmpty(loaiCT) ? Report?.LoaiCT : loaiCT, id1);
        }
        #endregion // Double Click, Show Chung Tu
        #region // Ctm, Menu
        /// <summary>
        /// Users who need an upgrade get the upgrade message instead of the menu.
        /// </summary>
        virtual protected void btnMoRong_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade)
            {
                Views.Msg.NeedUpgrade();
                return;
            }
            UIForms.ShowContextMenu(btnMoRong, ctmMenuMore);
        }
        /// <summary>
        /// The drill-down menu item does nothing while the grid is disabled.
        /// </summary>
        private void tlsMoreDrillDown_Click(object sender, EventArgs e)
        {
            if (g.Enabled)
            {
                DrillDown();
            }
        }
        #endregion // Ctm, Menu
        #endregion Grid
        #region F6 Load
        /// <summary>
        /// Entry point of the F6 button. It validates, switches back from the preview to the grid,
        /// and closes both filter panels before loading. btnF6_Click is async void and returns at
        /// its first await, so the line that hides pnlFilter runs as soon as the load starts, not
        /// after it ends.
        /// </summary>
        private void btnF6_BaseClick(object sender, EventArgs e)
        {
            if (!ValidateRequiredSelections()) return;

            if (!g.Visible)
            {
                prvPreviewReport.Visible = false;
                g.Visible = true;
                gFooter.Visible = true;
            }
            _filterManager?.CloseFilterPanel();
            if (pnlFilter.Visible) pnlFilter.Toggle();
            btnF6_Click(sender, e);
            pnlFilter.Visible = false;
        }
        /// <summary>
        /// Runs one load session. Without a StoreName nothing is loaded, and print-preview reports
        /// go straight to the preview. A click while a load is running is ignored. The F6 button
        /// stays disabled until this session ends.
        /// </summary>
        virtual protected async void btnF6_Click(object sender, EventArgs e)
        {
            if (!ValidateRequiredSelections()) return;
            if (Report == null || string.IsNullOrEmpty(Report.StoreName))
            {
                if (ShowMode == ReportShowMode.PrintPreview)
                {
                    btnPreview_Click(sender, e);
                }
                return;
            }
            if (_activeLoadTask is { IsCompleted: false }) return;

            // The previous task is handed to the new stream, which waits for it before querying. A
            // new token source and a higher session number make any older callbacks see that they
            // are stale.
            Task previousLoadTask = _activeLoadTask;
            CancelLoad(_loadCancellation);

            _loadCancellation = new CancellationTokenSource();
            CancellationToken cancellationToken = _loadCancellation.Token;
            int activeSession = ++_sessionCounter;

            btnF6.Enabled = false;
            try
            {
                SetGridLoadingIndicator(true);
                _activeLoadTask = StartServerDataStream(cancellationToken, activeSession, previousLoadTask);
                await _activeLoadTask;
                // Summaries and the preview are refreshed only if no newer load started and this
                // one was not cancelled, for example by closing the form.
                if (activeSession == _sessionCounter && !cancellationToken.IsCancellationRequested)
                {
                    UpdateSummaryBlocks();
                    if (ShowMode == ReportShowMode.PrintPreview)
                    {
                        btnPreview_Click(sender, e);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled load, from closing the form or from a newer session, is logged at
                // info level and not as an error.
                log.Info("[{0}] Report stream session {1} cancelled", Name, activeSession);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                SetGridLoadingIndicator(false);
                // Only the current session re-enables F6, so an older session ending late cannot
                // enable the button while a newer load runs.
                if (activeSession == _sessionCounter && !IsDisposed)
                {
                    btnF6.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Everything before Task.Run runs on the UI thread: the before-load hook, parameter
        /// building from the filter controls, clearing the grid and disabling F8 and F9. The rest
        /// runs on a pool thread, which waits for the previous load, streams the rows, and only
        /// touches controls through Invoke.
        /// </summary>
        private Task StartServerDataStream(CancellationToken cancellationToken, int activeSession, Task previousLoadTask)
        {
            var report = Report;
            report.OnBeforeLoad?.Invoke(report);
            var parameters = ReportProcessor.GetParams(report, this);
            DateTime loadStartedUtc = DateTime.UtcNow;

            g.DataSource = null;
            btnF8.Enabled = false;
            btnF9.Enabled = false;

            log.Info("[{0}] Start report server reader stream session {1} (FlatGrid)", Name, activeSession);

            return Task.Run(() =>
            {
                var streamStopwatch = System.Diagnostics.Stopwatch.StartNew();
                int loadedRows = 0;
                int batchNumber = 0;
                double previousBatchMilliseconds = 0;
                DataTable streamedTable = null;
                try
                {
                    // A failure of the previous load is logged as a warning and does not stop this
                    // one.
                    if (previousLoadTask != null)
                    {
                        try
                        {
                            previousLoadTask.Wait();
                        }
                        catch (AggregateException ex)
                        {
                            log.Warn("[{0}] Previous report stream ended with error before session {1}: {2}",
                                Name, activeSession, ex.GetBaseException().Message);
                        }
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    using (var exec = Db.Executor())
                    {
                        previousBatchMilliseconds = streamStopwatch.Elapsed.TotalMilliseconds;
                        // Each batch first checks the token and the session, so a newer load or a
                        // cancel ends the stream with OperationCanceledException at the next
                        // batch.
                        exec.StreamTable(report.StoreName, 200, 1000, batch =>
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (activeSession != _sessionCounter)
                            {
                                throw new OperationCanceledException(cancellationToken);
                            }

                            // The first batch becomes the accumulating table. Later batches are
                            // appended row by row, and BeginLoadData and EndLoadData pause
                            // notifications and constraint checks while rows are imported.
                            bool isFirstBatch = streamedTable == null;
                            if (isFirstBatch)
                            {
                                streamedTable = batch.Copy();
                            }
                            else
                            {
                                streamedTable.BeginLoadData();
                                try
                                {
                                    foreach (DataRow row in batch.Rows)
                                    {
                                        streamedTable.ImportRow(row);
                                    }
                                }
                                finally
                                {
                                    streamedTable.EndLoadData();
                                }
                            }

                            // loadedRows is the running total. The fetch time logged is the gap
                            // since the previous batch: batches finishing at 300 ms and 750 ms log
                            // a fetch of 450 ms for the second.
                            loadedRows = streamedTable.Rows.Count;
                            batchNumber++;
                            double elapsedMilliseconds = streamStopwatch.Elapsed.TotalMilliseconds;
                            log.Info(    "[{0}] Report server batch {1}: {2} rows, total {3}, fetch {4:N0} ms, elapsed {5:N0} ms",Name,    batchNumber,batch.Rows.Count,
                                loadedRows,            elapsedMilliseconds - previousBatchMilliseconds,
                                elapsedMilliseconds);
                            previousBatchMilliseconds = elapsedMilliseconds;

                            // Once the form is disposed or has no handle, Invoke cannot be used,
                            // so the stream is ended as cancelled.
                            if (IsDisposed || !IsHandleCreated)
                            {
                                throw new OperationCanceledException(cancellationToken);
                            }

                            if (isFirstBatch)
                            {
                                // The grid gets its own copy of the first batch so the user sees
                                // rows early, while streamedTable keeps growing on this thread
                                // without being bound.
                                DataTable firstBatch = batch.Copy();
                                Invoke((Action)(() =>
                                {
                                    if (activeSession == _sessionCounter && !cancellationToken.IsCancellationRequested)
                                    {
                                        BindReportData(report, firstBatch);
                                    }
                                }));
                            }
                        }, cancellationToken, parameters.ToArray());
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    if (activeSession != _sessionCounter)
                    {
                        throw new OperationCanceledException(cancellationToken);
                    }
                    // After the last batch, the full table replaces the first-batch binding. If no
                    // batch arrived, streamedTable is null and the grid stays cleared from the
                    // start of the load.
                    if (streamedTable != null && !IsDisposed && IsHandleCreated)
                    {
                        Invoke((Action)(() =>
                        {
                            if (activeSession == _sessionCounter && !cancellationToken.IsCancellationRequested)
                            {
                                BindReportData(report, streamedTable);
                            }
                        }));
                    }
                    
                    log.Info("[{0}] Report server stream completed: {1} rows in {2:N0} ms total",
                        Name, loadedRows, (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds);
                }
                finally
                {
                    // This runs after success, cancel or error alike, so F8 and F9 are not left
                    // disabled unless a newer session owns them.
                    if (!IsDisposed && IsHandleCreated)
                    {
                        Invoke((Action)(() =>
                        {
                            if (activeSession == _sessionCounter)
                            {
                                btnF8.Enabled = true;
                                btnF9.Enabled = true;
                            }
                        }));
                    }
                }
            }, cancellationToken);
        }
        /// <summary>
        /// Binding goes through FlatReportProcessor, and the footer is redrawn so its totals match
        /// the new data.
        /// </summary>
        private void BindReportData(ReportDef report, DataTable table)
        {
            FlatReportProcessor.BindData(report, this, g, table);
            gFooter.Invalidate();
        }
        /// <summary>
        /// Null or already cancelled sources are skipped. Cancel runs the callbacks registered on
        /// the token synchronously, so it is called on a pool thread to keep them off the caller's
        /// thread. A source that was already disposed is ignored.
        /// </summary>
        private static void CancelLoad(CancellationTokenSource cancellation)
        {
            if (cancellation == null || cancellation.IsCancellationRequested) return;
            Task.Run(() =>
            {
                try
                {
                    cancellation.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }
            });
        }
        /// <summary>
        /// Shows or hides the grid's loading overlay and the F6 spinner together. Once the overlay
        /// is hidden, the grid is redrawn if it still exists.
        /// </summary>
        private void SetGridLoadingIndicator(bool visible)
        {
            if (visible)
                g.ShowLoading("Đang tải dữ liệu...");
            else
            {
                g.HideLoading();
                if (!g.IsDisposed) g.Invalidate();
            }
            SetBtnF6Loading(visible);
        }
        /// <summary>
        /// It can be reached from any thread, so calls off the UI thread are re-posted to it. The
        /// label is set again in both states and only the icon changes.
        /// </summary>
        private void SetBtnF6Loading(bool isLoading)
        {
            if (btnF6 == null || btnF6.IsDisposed) return;

            if (btnF6.InvokeRequired)
            {
                btnF6.BeginInvoke((Action)(() => SetBtnF6Loading(isLoading)));
                return;
            }

            btnF6.IconChar = isLoading ? IconChar.CircleNotch : IconChar.MagnifyingGlass;
            btnF6.Text = I18n.Msg.Btn_F6;
        }
        /// <summary>
        /// Returns null when there is no OnExportHeader hook and no selected combo names, so
        /// exports can go without a header table. Otherwise the header gets the dates, then the
        /// hook's additions, then the selected names.
        /// </summary>
        private DataTable CreateExportHeader(DateTime tuNgay, DateTime denNgay)
        {
            if (Report?.OnExportHeader == null
                && (_filterManager == null || _filterManager.GetSelectedComboNames().Count == 0))
            {
                return null;
            }

            DataTable tableHeader = ExportTableBuilder.CreateReportHeader(tuNgay, denNgay, true);
            Report?.OnExportHeader?.Invoke(this, tableHeader);
            _filterManager?.FillSelectedComboNames(tableHeader);
            return tableHeader;
        }
        #endregion F6 Load
        #region F9, F8
        /// <summary>
        /// Loads or waits for the data first. When the form name has no print template entry,
        /// printing falls back to the Excel export path; print errors are logged and shown to the
        /// user.
        /// </summary>
        protected virtual async void btnF9_Click(object sender, EventArgs e)
        {
            if (Report == null) return;
            if (!await EnsureReportDataLoadedAsync())
            {
                return;
            }

            try
            {
                var reportItem = ReportUtils.GetReportItem(this.Name);
                if (reportItem == null || string.IsNullOrEmpty(reportItem.Code))
                {
                    OnBtnF8Click();
                    return;
                }

                Report.Print(this, g);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Views.Msg.Warning("In báo cáo không thành công: " + ex.Message);
            }
        }
        /// <summary>
        /// Both handlers open an Excel template. This one uses the report's FormName and the other
        /// the form's Name; Load sets Name to Report.FormName whenever a report is present.
        /// </summary>
        private void tlslbl4_DoubleClick(object sender, EventArgs e)
        {
            ExportUtils.OpenTemplate(Report?.FormName);
        }
        private void btnChinhMauExcel_Click(object sender, EventArgs e)
        {
            ExportUtils.OpenTemplate(this.Name);
        }
        protected void ShowReport(DataSet ds)
        {
            Reports.frmReport.ShowReport(this, ds, Name);
        }
        protected void ShowReport(DataTable dt)
        {
            Reports.frmReport.ShowReport(this, GetDtFind(), dt, Name);
        }
        protected virtual void btnF8_Click(object sender, EventArgs e)
        {
            OnBtnF8Click();
        }
        /// <summary>
        /// Without a report, the grid is exported directly. Otherwise the dates come from the
        /// report's getters, then the range editor, then one month back and one day ahead of now.
        /// An OnGridExport hook that returns a table is exported in the background with a template
        /// prepared from the grid. A null result or an exception falls through to Report.Export.
        /// </summary>
        protected virtual async void OnBtnF8Click()
        {
            if (Report == null)
            {
                ExportUtils.ExportXlsx(g);
                return;
            }

            if (!await EnsureReportDataLoadedAsync())
            {
                return;
            }

            DateTime tuNgay = Report.getTuNgay?.Invoke() ?? dtpTuNgay?.Value ?? DateTime.Now.AddMonths(-1);
            DateTime denNgay = Report.getDenNgay?.Invoke() ?? dtpDenNgay?.Value ?? DateTime.Now.AddDays(1);
            if (Report.OnGridExport != null)
            {
                try
                {
                    DataTable exportData = Report.OnGridExport(g);
                    if (exportData != null)
                    {
                        string templateFile = ExportUtils.PrepareTemplate(g, Report.FormName + ".xlsx", Text);
                        ExportTaskManager.Instance.StartExport(
                            Text,
                            Text,
                            templateFile,
                            exportData,
                            CreateExportHeader(tuNgay, denNgay),
                            tuNgay,
                            denNgay);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    log.ErrorException($"OnBtnF8Click {ex.Message}", ex);
                }
            }

            try
            {

                Report.Export(
                    Report.FormName,
                    this,
                    components,
                    btnF8,
                    g,
                    CreateExportHeader(tuNgay, denNgay));
            }
            catch (Exception ex)
            {
                LogError(ex);
                Views.Msg.Warning("Xuất Excel không thành công: " + ex.Message);
            }
        }
        /// <summary>
        /// Starts a load if the grid is empty and F6 is enabled, then waits for whatever load is
        /// running. A cancelled or failed load returns false, and so does a disposed form. A report
        /// without StoreName counts as loaded. If required parameters stop the load, the grid stays
        /// empty and the result is false.
        /// </summary>
        private async Task<bool> EnsureReportDataLoadedAsync()
        {
            if (g.DataSource == null && btnF6.Enabled)
            {
                btnF6_BaseClick(btnF6, EventArgs.Empty);
            }

            var loadTask = _activeLoadTask;
            if (loadTask is { IsCompleted: false })
            {
                try
                {
                    await loadTask;
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
                catch (Exception ex)
                {
                    LogError(ex);
                    return false;
                }
            }

            if (IsDisposed || Disposing) return false;
            return g.DataSource != null || string.IsNullOrEmpty(Report?.StoreName);
        }
        /// <summary>
        /// When there is no export in progress to show, the user gets an info message instead.
        /// </summary>
        private void btnShowExportProgress_Click(object sender, EventArgs e)
        {
            if (!ExportTaskManager.Instance.ShowProgress())
            {
                Views.Msg.Info("Không có tiến trình xuất Excel nào để hiển thị.", "Xuất Excel");
            }
        }
        /// <summary>
        /// Exports the grid exactly as shown. Errors are only logged, with no message to the user.
        /// </summary>
        protected void btnXuatDataGrid_Click(object sender, EventArgs e)
        {
            try
            {
                ExportUtils.ExportXlsx(g);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion F9, F8
        #region F10
        /// <summary>
        /// A second click closes the preview and shows the grid again. With the filter panel open
        /// and a StoreName set, the click reloads instead, and in preview mode the finished load
        /// comes back here. The template is looked up by ReportKey, or by Name when the key is
        /// empty.
        /// </summary>
        protected virtual void btnPreview_Click(object sender, EventArgs e)
        {
            if (prvPreviewReport.Visible)
            {
                g.Visible = true;
                gFooter.Visible = true;
                prvPreviewReport.Visible = false;
                return;
            }

            if (pnlFilter.Visible && !string.IsNullOrEmpty(Report?.StoreName))
            {
                btnF6_BaseClick(btnF6, EventArgs.Empty);
                return;
            }
            _filterManager?.CloseFilterPanel();

            var reportKey = string.IsNullOrEmpty(ReportKey) ? Name : ReportKey;
            ReportItem reportItem = ReportUtils.GetReportItem(reportKey);
            if (reportItem == null || string.IsNullOrEmpty(reportItem.Code))
            {
                Views.Msg.Warning("Báo cáo chưa có mẫu in để xem trước.");
                return;
            }

            var report = new FastReport.Report();
            try
            {
                prvPreviewReport.Clear();
                report.Load(reportItem.GetReportFile());
                // Company info is registered twice under two table names, plus a copy of the grid
                // table as dtInfo (empty when the grid has none) and the dtFind row.
                var dtCompanyDetail = DbFuncs.GetCompanyInfo();
                dtCompanyDetail.TableName = "dtCompany";
                var dtCompany = DbFuncs.GetCompanyInfo();
                dtCompany.TableName = "Company";

                var dataSet = new DataSet();
                dataSet.Tables.Add(dtCompanyDetail);
                dataSet.Tables.Add(dtCompany);

                var dtInfo = (g.Table ?? new DataTable()).Copy();
                dtInfo.TableName = "dtInfo";
                dataSet.Tables.Add(dtInfo);
                dataSet.Tables.Add(GetDtFind());

                report.RegisterData(dataSet);
                report.Preview = prvPreviewReport;
                report.Show();
            }
            catch (Exception ex)
            {
                // On failure the report is disposed and the grid stays visible.
                LogError(ex);
                report.Dispose();
                Views.Msg.Warning("Không mở được bản xem trước: " + ex.Message);
                return;
            }

            // The preview covers the grid and footer area. With the designer layout the height is
            // 456 - 85 = 371.
            prvPreviewReport.Location = g.Location;
            prvPreviewReport.Size = new System.Drawing.Size(g.Width, gFooter.Bottom - g.Top);
            g.Visible = false;
            gFooter.Visible = false;
            prvPreviewReport.Visible = true;
        }
        #endregion F10
    }
}
