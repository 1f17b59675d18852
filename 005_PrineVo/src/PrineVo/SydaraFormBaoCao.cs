/*
 * Shows a report whose rows come from a database stored procedure, with a filter bar, a date
 * range, optional summary cards above the grid, preview, print and Excel export. Construction
 * wires the date-range wrappers and a ReportFilterManager around the designer controls, and Load
 * applies the report definition, builds the filter panel, replays parameter values passed in by
 * the caller, and then runs the filter button automatically once every required filter has a
 * value. The filter button streams rows on a background task; results are marshalled back to the
 * UI thread and bound to the grid, then the summary cards are refreshed from the loaded data. A
 * session counter and a cancellation source, both shared by the UI and the background task, let a
 * newer load or closing the form discard an older stream's results. Preview, print, export and
 * drill-down all read from the grid the stream filled, and fall back to plain grid behaviour when
 * no report definition is set.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using TalriRo;
using PrineVo.ImportExport;
using PrineVo.Controls;
using PrineVo.Controls.Loading;

namespace PrineVo;

/// <summary>
/// Advanced Report Form with configuration-driven design
/// Features: Filtering, Sorting, Summary Cards, Export, Print, Drill-down
/// </summary>
public partial class SydaraFormBaoCao : MetroFramework.Forms.MetroForm, IBaoCaoForm
{
    protected void LogError(Exception ex)
    {
        // The exception is passed as an extra argument after the message arguments, so NLog gets
        // both the formatted text and the exception object.
        log.Error(@"[{0}] Error: {1}", Name, ex.Message, ex);
    }
    public string lg => CurrentUser.Language;

    /// <summary>
    /// Wraps the start side of the shared dtpNgay range picker; dtpDenNgay wraps the end side of
    /// the same control, so both read and write one editor.
    /// </summary>
    public SydaraDateRangeEditorStartValue dtpTuNgay { get; set; }
    public SydaraDateRangeEditorEndValue dtpDenNgay { get; set; }
    public ReportFilterManager FilterManager => _filterManager;
    /// <summary>
    /// Explicit interface members expose the grid and the two picker dates to code that only knows
    /// IBaoCaoForm.
    /// </summary>
    IGridData IBaoCaoForm.Grid => g;
    DateTime IBaoCaoForm.TuNgay => dtpTuNgay.Value;
    DateTime IBaoCaoForm.DenNgay => dtpDenNgay.Value;

    /// <summary>
    /// Looks among the form's own controls first, then in the filter panels.
    /// </summary>
    public Control FindControl(string controlName)
    {
        if (string.IsNullOrEmpty(controlName)) return null;
        // Searches all nested controls of the form first; controls created by the filter manager
        // inside its own panels are checked only when this finds nothing.
        Control control = Controls.Find(controlName, true).FirstOrDefault();
        return control ?? _filterManager?.FindControl(controlName);
    }

    /// <summary>
    /// Runs the filter button again, so the report reloads with the current filters.
    /// </summary>
    public void ReloadData()
    {
        // While a load is running btnF6 is disabled, so a reload requested during a load is
        // ignored rather than queued.
        if (btnF6.Enabled) btnF6.PerformClick();
    }

    #region PROPERTIES
    // Report configuration
    public string ReportKey { get; set; } = "";
    /// <summary>
    /// One shared logger name for every report form; messages tell forms apart by the Name prefix
    /// each call adds.
    /// </summary>
    protected readonly NLog.Logger log = NLog.LogManager.GetLogger(@"FormBaoCao");
    public bool FilterByYear = false;
    public string MenuName { get; set; }

    /// <summary>
    /// True only while Load is setting up controls.
    /// </summary>
    protected bool loading = false;
    /// <summary>
    /// Starts as Gridview and is replaced by the report definition's mode in Load.
    /// </summary>
    protected Reports.ReportShowMode ShowMode = Reports.ReportShowMode.Gridview;
    #endregion

    // Events
    public Action<PrineVo.Forms.FormSetParam> SetParamValue;

    #region Constructors
    public SydaraFormBaoCao()
    {
        InitializeComponent();
        btnDieuKienLoc.Text = I18n.Msg.Btn_FilterConditions;
        // Closing the form cancels any stream still running, so its callbacks stop touching
        // disposed controls.
        FormClosed += (s, e) => CancelLoad(_loadCancellation);
        DoubleBuffered = true;
        // Double buffering plus painting only in WM_PAINT cuts flicker when the grid and summary
        // cards redraw on resize.
        SetStyle(ControlStyles.ResizeRedraw | 
                 ControlStyles.AllPaintingInWmPaint | 
                 ControlStyles.OptimizedDoubleBuffer, true);
        UpdateStyles();
        
        ctmFrmTemplate.Form = this;
        ctmFrmTemplate.g = g;
        dtpTuNgay = new SydaraDateRangeEditorStartValue(dtpNgay);
        dtpDenNgay = new SydaraDateRangeEditorEndValue(dtpNgay);
        // The manager is created here, before any Report is assigned, so it already exists when
        // the parameterised constructors replay initial values through SetParam.
        _filterManager = new ReportFilterManager(
            this,
            pnlDateRangeFilter,
            btnF6,
            btnDieuKienLoc,
            txtTimKiem,
            dtpNgay,
            pnlFilter,
            true);
    }

    public void EnsureFilterPanelReady()
    {
        // Runs its body once; the flag is set only after SetupControls succeeds, so a failure
        // leaves it false and the next call tries again.
        if (_filterPanelReady) return;

        try
        {
            if (Report == null)
            {
                // Without a report definition, a subclass may describe its filters in
                // BuildFilterDefinition; the result is kept only if it declared at least one
                // parameter, otherwise Report stays null.
                var filterReport = new Reports.ReportDef();
                BuildFilterDefinition(filterReport);
                if (filterReport.Parameters.Count > 0)
                    Report = filterReport;
            }

            _filterManager?.SetupControls(Report);
            _filterPanelReady = true;
        }
        catch (Exception ex)
        {
            LogError(ex);
        }
    }

    /// <summary>
    /// Empty by default; subclasses add parameters to the given definition when they have no
    /// definition from a report name or loader.
    /// </summary>
    protected virtual void BuildFilterDefinition(Reports.ReportDef report)
    {
    }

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

    public T GetFilterValue<T>(string paramName, T defaultValue = default)
    {
        // Returns the caller's default both when there is no filter manager and, through the
        // manager, when the parameter has no usable value.
        return _filterManager == null
            ? defaultValue
            : _filterManager.GetParameterValue<T>(paramName, defaultValue);
    }

    // Constructor with report name
    public SydaraFormBaoCao(string reportName) : this()
    {
        // Looks the definition up by name; MenuName is the same name, used later for the title,
        // permissions and the settings menu.
        Report = Reports.ReportProcessor.Get(reportName);
        MenuName = reportName;  
    }

    // Constructor with report config
    public SydaraFormBaoCao(BaoCaoLoader loader) : this()
    {
        formLoader = loader;
        Report = formLoader.Report;
        MenuName = formLoader.MenuName;
        Name = formLoader.FormName;
    }

    public SydaraFormBaoCao(BaoCaoLoader loader, Action<PrineVo.Forms.FormSetParam> setParamValue) : this(loader)
    {
        SetParamValue = setParamValue;
        // Captured here, the values are applied once now and kept so Load can apply them again
        // after the filter controls exist.
        CaptureInitialParameterValues();
    }

    #endregion

    #region Event Handlers

    private void SydaraFormBaoCao_Load(object sender, EventArgs e)
    {
        SuspendLayout();
        try
        {
            // Leaving here still runs the finally block, so the SuspendLayout above is always
            // matched.
            if (DesignMode)
                return;

            FlatGlobalLayout.ApplyThemeColorToControl(this);

            ctmFrmTemplate.Form = this;
            ctmFrmTemplate.MenuName = MenuName;
            // The filter panel opens at the grid's top edge; CreateSummaryBlocks later moves the
            // grid down but this position is already taken.
            pnlFilter.PosTop = g.Top;
            g.EnableAutoSearch(true);
            loading = true;
            pnlFilter.Visible = false;
            pnlFilter.SetOwner(this);
            txtTimKiem.g = g;
            if (_filterManager == null)
            {
                _filterManager = new ReportFilterManager(
                    this,
                    pnlDateRangeFilter,
                    btnF6,
                    btnDieuKienLoc,
                    txtTimKiem,
                    dtpNgay,
                    pnlFilter,
                    true);
            }

            if (Report != null)
            {
                ShowMode = Report.ShowMode;
                Name = Report.FormName;
                SuspendLayout();
                Text = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Report.FormName : MenuName
                                        , Report.ReportTitle);

                // Grid options are bound before the filter panel is built and before
                // DoSetPramValue, so replayed values find both the grid setup and the filter
                // controls in place.
                Reports.ReportProcessor.BindGridOptions(Report, g);
                EnsureFilterPanelReady();
                ResumeLayout();

                UIForms.ApplyPermission(this, MenuName);

                if (ShowMode == Reports.ReportShowMode.PrintPreview)
                {
                    btnPreview.Visible = true;
                }
                else
                {
                    btnPreview.Visible = false;
                }

                g.Options.GridName = Report.GridName;
                // Runs after EnsureFilterPanelReady on purpose: parameter values captured in the
                // constructor can only land on filter controls once those controls have been
                // created.
                DoSetPramValue();
                IDictionary<string, ButtonEvent> events = formLoader?.Events;
                if (events != null && events.Count > 0)
                {
                    Forms.UIBuilder.LoadMenuMore(this, ctmMenuMore, events.Values, () => ActionArgs.grid(g).Owner(this).Build());
                }
                // Guards against adding the plugin menu items a second time if Load runs again for
                // this instance.
                if (!pluginLoaded)
                {
                    pluginLoaded = true;
                    foreach (Forms.IFBCMenuPlugin plugin in Forms.ViewProvider.Instance?.Plugin.LoadBaoCaoPlugins() ?? Enumerable.Empty<Forms.IFBCMenuPlugin>())
                    {
                        // Each plugin decides from the form arguments whether it applies; only
                        // accepted plugins get a text item in the Mở rộng menu.
                        if (plugin.AttachtButton(FormBaoCaoArgs.Form(this).Build()))
                        {
                            Forms.UIBuilder.LoadMenuMore(this, ctmMenuMore, new List<ButtonEvent>()
                        {
                            ButtonEvent.NewText(plugin.ButtonText, plugin.OnEvent),
                        }, () => ActionArgs.grid(g).Owner(this).Build());
                        }
                    }
                }
       
                // Both ends hidden removes the picker entirely; otherwise only the disabled end is
                // hidden, so e.g. visibleFromDate false with visibleToDate true leaves just the
                // end date.
                if (!Report.visibleFromDate && !Report.visibleToDate) dtpNgay.Visible = false;
                else if (!Report.visibleFromDate) dtpNgay.HideStart();
                else if (!Report.visibleToDate) dtpNgay.HideEnd();
                // The report reads dates through these delegates, so export and other report code
                // always see the picker's current values rather than a copy taken at load time.
                Report.getTuNgay = () => dtpNgay.Start;
                Report.getDenNgay = () => dtpNgay.End;
            }
            else
            {
                EnsureFilterPanelReady();
                UIForms.ApplyPermission(this, MenuName);
            }
            // Applies number formatting to the bottom-bar text box, which starts hidden.
            SydaraNumber.FormatNumber(tlstxt1);
            CreateSummaryBlocks();
            loading = false;
            // Tự động gọi hành động tương tự btnF6 nếu đã show xảy ra
            if (Report != null)
            {
                // Auto-loading is skipped when a required filter is still empty; the user is
                // pointed at that filter instead of getting a warning.
                var missingRequired = _filterManager.GetMissingRequiredParameter();
                if (missingRequired != null)
                {
                    _filterManager.ShowRequiredParameter(missingRequired);
                    return;
                }

                // Runs the same path as clicking the filter button, including the async stream.
                btnF6.PerformClick();
            }
        }
        finally
        {
            ResumeLayout(true);
        }
    }
    #endregion

    #region SUMMARY BLOCKS
    public decimal GetSummaryValue(int index)
    {
        // Out-of-range indexes and forms without cards return 0 rather than throwing.
        if (summaryCards != null && index >= 0 && index < summaryCards.Count)
        {
            return summaryCards[index].Value;
        }
        return 0;
    }

    public decimal GetSummaryValue(string name)
    {
        if (summaryCards != null)
        {
            // The name is matched two ways: normalised against the card Name, which was set from
            // the normalised title, or raw against the card Title, both case-insensitive; no match
            // gives 0.
            var cleanName = StringUtils.ChuanHoaMa(name);
            var card = summaryCards.FirstOrDefault(c =>
                string.Equals(c.Name, cleanName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(c.Title, name, StringComparison.OrdinalIgnoreCase));
            if (card != null)
            {
                return card.Value;
            }
        }
        return 0;
    }

    /// <summary>
    /// Blends the colour 12% with 88% white for a pale icon background; Red (255,0,0) gives r =
    /// 30.6 + 224.4 = 255, g = b = (int)224.4 = 224, so (255,224,224).
    /// </summary>
    private Color GetSoftColor(Color color)
    {
        int r = (int)(color.R * 0.12 + 255 * 0.88);
        int g = (int)(color.G * 0.12 + 255 * 0.88);
        int b = (int)(color.B * 0.12 + 255 * 0.88);
        return Color.FromArgb(r, g, b);
    }

    private void CreateSummaryBlocks()
    {
        if (Report == null || Report.SummaryBlocks == null || Report.SummaryBlocks.Count == 0) return;

        // The strip is sized for the tallest card: 45 for single-row cards, 70 if any block uses
        // MultiRow.
        int maxBlockHeight = 45;
        foreach (var block in Report.SummaryBlocks)
        {
            if (block.LayoutMode == CardLayoutMode.MultiRow)
            {
                maxBlockHeight = 70;
                break;
            }
        }
        // Eight pixels of room on top of the card height, so the strip is 53 or 78 high.
        int blockHeight = maxBlockHeight + 8;

        pnlSummaryBlocks = new FlowLayoutPanel
        {
            Top = g.Top,
            Left = g.Left,
            Width = g.Width,
            Height = blockHeight,
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
            Padding = new Padding(10, 4, 10, 0),
            BackColor = Color.White
        };

        foreach (var block in Report.SummaryBlocks)
        {
            var color = string.IsNullOrEmpty(block.Color) ? Color.Black : Color.FromName(block.Color);
            var card = new SydaraCardTitle
            {
                Name = StringUtils.ChuanHoaMa(block.Title),
                Width = block.LayoutMode == CardLayoutMode.MultiRow ? 180 : 220,
                Height = block.LayoutMode == CardLayoutMode.MultiRow ? 70 : 45,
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

            if (block.ShowIconBackground)
            {
                card.IconBackColor = GetSoftColor(color);
            }

            if (block.Icon != FontAwesome.Sharp.IconChar.None)
            {
                card.IconChar = block.Icon;
                card.IconColor = color;
                card.IconSize = 18;
            }
            else
            {
                card.IconChar = FontAwesome.Sharp.IconChar.None;
            }

            // summaryCards is filled in the same order as Report.SummaryBlocks;
            // UpdateSummaryBlocks relies on this to pair them by index.
            summaryCards.Add(card);
            pnlSummaryBlocks.Controls.Add(card);
        }

        // Adjust form layout
        Controls.Add(pnlSummaryBlocks);
        // The new strip is added on top of the z-order, so the filter panel and the manager's
        // flyout are raised again to stay above it.
        pnlFilter.BringToFront();
        _filterManager?.FlyoutPanel?.BringToFront();

        // Shift grid down
        g.Top += blockHeight + 2;
        // The grid moves down by the strip height plus a 2-pixel gap (55 or 80) and shrinks by the
        // same amount, keeping its bottom edge where it was.
        g.Height -= (blockHeight + 2);
    }

    private void UpdateSummaryBlocks()
    {
        if (Report == null || Report.SummaryBlocks == null || Report.SummaryBlocks.Count == 0) return;

        for (int i = 0; i < Report.SummaryBlocks.Count; i++)
        {
            try
            {
                var block = Report.SummaryBlocks[i];
                // Each block computes its value from this form, typically through GetSummaryValue
                // or the grid; a block with no GetValue yields null, which string.Format prints as
                // an empty string.
                object val = block.GetValue?.Invoke(this);
                string format = string.IsNullOrEmpty(block.Format) ? "N0" : block.Format;
                // Defaults to N0, so 1234.5 shows as 1,235 under an English culture; a bad format
                // or failing getter is logged and only that card keeps its old text.
                summaryCards[i].ValueText = string.Format("{0:" + format + "}", val);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
    }
    #endregion

    #region Helper Methods

    private void SetParam(string field, object value)
    {
        // Date fields go straight to the shared range picker; TuNgay and DenNgay are accepted with
        // or without the dtp prefix.
        if (StringUtils.IsEqual(field, @"TuNgay") || StringUtils.IsEqual(field, @"dtpTuNgay"))
            dtpTuNgay.Value = Fields.ToDateTime(value);
        else if (StringUtils.IsEqual(field, @"DenNgay") || StringUtils.IsEqual(field, @"dtpDenNgay"))
            dtpDenNgay.Value = Fields.ToDateTime(value);
        else
        {
            // The filter manager gets first try; only a field it does not own falls through to
            // searching the form's controls.
            if (_filterManager?.SetParameterValue(field, value) == true)
            {
                return;
            }

            // A field named KhachHang first looks for cboKhachHang, then for a control named
            // exactly KhachHang, anywhere in the form.
            Control[] list = Controls.Find("cbo" + field, true);
            if (list.Length == 0)
                list = Controls.Find(field, true);
            if (list.Length > 0)
            {
                UIForms.SetFieldToControl(list[0], value);
            }
            else
            {
                // Last resort: the first direct child of pnlFilter whose name ends with the field,
                // compared case-sensitively; nothing happens if none matches.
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
    /// Case-insensitive, so the same field sent with different casing keeps only the last value.
    /// </summary>
    private readonly Dictionary<string, object> _initialParameterValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Starts completed so the first filter click passes the busy check in btnF6_Click.
    /// </summary>
    private Task _activeLoadTask = Task.CompletedTask;
    private List<SydaraCardTitle> summaryCards = new List<SydaraCardTitle>();

    private void DoSetPramValue()
    {
        // When no values were captured yet, for example because SetParamValue was assigned after
        // construction, capturing now also applies them, so there is nothing to replay.
        if (!_initialParametersCaptured)
        {
            CaptureInitialParameterValues();
            return;
        }

        foreach (var item in _initialParameterValues)
        {
            SetParam(item.Key, item.Value);
        }
    }

    private void CaptureInitialParameterValues()
    {
        // Runs at most once; without a SetParamValue callback there is nothing to capture and the
        // flag stays false.
        if (_initialParametersCaptured || SetParamValue == null) return;

        try
        {
            // The caller pushes field/value pairs through this callback; each pair is stored for
            // replay in Load and applied at once, and blank field names are dropped.
            SetParamValue.Invoke((field, value) =>
            {
                if (string.IsNullOrWhiteSpace(field)) return;
                _initialParameterValues[field] = value;
                SetParam(field, value);
            });
            // Set only when the caller's callback finishes; if it throws, pairs stored so far stay
            // in the dictionary but capture can run again.
            _initialParametersCaptured = true;
        }
        catch (Exception ex)
        {
            LogError(ex);
        }
    }
    #endregion

    #region CONTEXT MENU

    public virtual void btnESC_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void FrmReportPos_KeyDown(object sender, KeyEventArgs e)
    {
        // F1 is checked on its own, so help opens without blocking the other keys; KeyPreview lets
        // the form see these keys before the focused control.
        if (e.KeyCode == Keys.F1)
        {
            Views.ShowHelp(this);
        }
        if (e.KeyCode == Keys.Escape)
        {
            btnESC_Click(null, null);
        }
        else if (e.KeyCode == Keys.F6 && btnF6.Visible && btnF6.Enabled)
        {
            btnF6.PerformClick();
        }
        else if (e.KeyCode == Keys.F8 && btnF8.Visible && btnF8.Enabled)
        {
            btnF8.PerformClick();
        }
        else if (e.KeyCode == Keys.F9 && btnF9.Visible && btnF9.Enabled)
        {
            btnF9.PerformClick();
        }
    }

    /// <summary>
    /// To Override for child windows
    /// </summary>
    protected virtual bool BtnMoRongVisible { get => btnMoRong.Visible; set => btnMoRong.Visible = value; }

    /// <summary>
    /// To override for child windows
    /// </summary>
    /// <param name="loaiCT"></param>
    /// <param name="id1"></param>
    public virtual void ShowChungTu(string loaiCT, string id1)
    {
        // No document type means nothing to open; the id alone is not enough.
        if (string.IsNullOrEmpty(loaiCT)) return;
        Forms.ViewProvider.Instance?.ShowChungTu(loaiCT, id1);
    }

    #endregion

    #region BUTTON - EVENT

    protected void BtnF6Click()
    {
        // Goes through PerformClick so subclasses get the same validation and panel handling as a
        // real click.
        if (btnF6.Enabled)
            btnF6.PerformClick();
    }
    bool pluginLoaded = false;
    private FlowLayoutPanel pnlSummaryBlocks;
    /// <summary>
    /// Incremented only on the UI thread; volatile so background stream callbacks read the latest
    /// session when checking whether their results are still wanted.
    /// </summary>
    private volatile int _sessionCounter;
    private CancellationTokenSource _loadCancellation;
    protected SydaraDateRangePickerEditor dtpNgay;
    private bool _initialParametersCaptured;
    private BaoCaoLoader formLoader;
    private PrineVo.Reports.ReportDef Report;
    private ReportFilterManager _filterManager;
    private bool _filterPanelReady;

    private void btnF6_BaseClick(object sender, EventArgs e)
    {
        // Validation happens here and again in btnF6_Click, because that virtual can also be
        // called directly.
        if (!ValidateRequiredSelections())
            return;

        // A visible preview is swapped back to the grid before reloading, since new rows are bound
        // to the grid.
        if (!g.Visible)
        {
            prvPreviewReport.Visible = false;
            g.Visible = true;
        }

        _filterManager?.CloseFilterPanel();
        if (pnlFilter.Visible)
        {
            pnlFilter.Toggle();
        }
        // btnF6_Click is async void and returns at its first await, so the filter panel is hidden
        // while the stream is still running.
        btnF6_Click(sender, e);
        pnlFilter.Visible = false;
    }

    protected virtual async void btnF6_Click(object sender, EventArgs e)
    {
        if (!ValidateRequiredSelections())
            return;

        if (Report != null && !string.IsNullOrEmpty(Report.StoreName))
        {
            // A second click during a running load is ignored, not queued.
            if (_activeLoadTask != null && !_activeLoadTask.IsCompleted)
                return;

            var previousLoadTask = _activeLoadTask;
            // Cancelling the old source stops any older stream's callbacks; the new source and
            // session number belong to this load only.
            CancelLoad(_loadCancellation);
            _loadCancellation = new CancellationTokenSource();
            var cancellationToken = _loadCancellation.Token;
            // Each load gets a new session number; any callback that sees a different number knows
            // a newer load or a close has superseded it.
            int activeSession = ++_sessionCounter;
            btnF6.Enabled = false;
            try
            {
                SetGridLoadingIndicator(true);
                _activeLoadTask = StartServerDataStream(g, cancellationToken, activeSession, previousLoadTask);
                await _activeLoadTask;

                // A superseded or cancelled load leaves the summary cards and preview alone.
                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested)
                    return;

                UpdateSummaryBlocks();
                if (ShowMode == Reports.ReportShowMode.PrintPreview)
                {
                    // In print-preview mode a finished load opens the preview by itself.
                    btnPreview_Click(sender, e);
                }
            }
            catch (OperationCanceledException)
            {
                log.Info(@"[{0}] Report stream session {1} cancelled", Name, activeSession);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                SetGridLoadingIndicator(false);
                // Only the newest session re-enables the button, so an older load finishing late
                // cannot turn it back on during a newer one.
                if (activeSession == _sessionCounter && !IsDisposed)
                {
                    btnF6.Enabled = true;
                }
            }
        }
        else
        {
            // Without a stored procedure nothing is loaded; only the print-preview mode does
            // anything.
            if (ShowMode == Reports.ReportShowMode.PrintPreview)
            {
                btnPreview_Click(sender, e);
            }
        }
    }

    private bool ValidateRequiredSelections()
    {
        var missingRequired = _filterManager?.GetMissingRequiredParameter();
        if (missingRequired == null)
            return true;

        // The warning names the filter by its label, or by its parameter name when the label is
        // blank.
        Views.Msg.Warning(
            @"Vui lòng chọn " + (string.IsNullOrWhiteSpace(missingRequired.Label) ? missingRequired.Name : missingRequired.Label) + @".");
        _filterManager.ShowRequiredParameter(missingRequired);
        return false;
    }

    /// <summary>
    /// Streams report rows from a server-side cursor. BindData is marshaled to the
    /// UI thread for the first batch and again for the accumulated table once the
    /// database cursor is closed.
    /// </summary>
    private Task StartServerDataStream(
        AdaGrid grid,
        CancellationToken cancellationToken,
        int activeSession,
        Task previousLoadTask)
    {
        // Everything before Task.Run runs on the UI thread: the before-load hook, parameter
        // building from the filter controls, clearing the grid and disabling export and print.
        var report = Report;
        report.OnBeforeLoad?.Invoke(report);
        var parameters = Reports.ReportProcessor.GetParams(report, this);
        var loadStartedUtc = DateTime.UtcNow;

        grid.DataSource = null;
        if (btnF8 != null) btnF8.Enabled = false;
        if (btnF9 != null) btnF9.Enabled = false;
        log.Info(@"[{0}] Start report server reader stream session {1}", Name, activeSession);

        return Task.Run(() =>
        {
            var streamStopwatch = System.Diagnostics.Stopwatch.StartNew();
            int loadedRows = 0;
            int batchNumber = 0;
            double previousBatchMilliseconds = 0;
            DataTable streamedTable = null;

            try
            {
                // A new stream waits for the previous one to finish before opening a reader; the
                // older stream's error is logged and does not stop this one.
                if (previousLoadTask != null)
                {
                    try
                    {
                        previousLoadTask.Wait();
                    }
                    catch (AggregateException aggregateError)
                    {
                        log.Warn(
                            @"[{0}] Previous report stream ended with error before session {1}: {2}",
                            Name,
                            activeSession,
                            aggregateError.GetBaseException().Message);
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();

                using (var executor = Db.Executor())
                {
                    previousBatchMilliseconds = streamStopwatch.Elapsed.TotalMilliseconds;
                    // The stored procedure is read in batches; the callback runs on this
                    // background thread once per batch and may throw to stop the reader.
                    executor.StreamTable(
                        report.StoreName,
                        200,
                        1000,
                        batch =>
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            // Checked per batch so a stream that lost its session stops reading
                            // instead of filling a table no one will show.
                            if (activeSession != _sessionCounter)
                                throw new OperationCanceledException(cancellationToken);

                            bool isFirstBatch = streamedTable == null;
                            if (isFirstBatch)
                            {
                                // The first batch becomes the table that later batches are
                                // appended to; BeginLoadData and EndLoadData wrap each append so
                                // the rows are imported in one load.
                                streamedTable = batch.Copy();
                            }
                            else
                            {
                                streamedTable.BeginLoadData();
                                try
                                {
                                    foreach (DataRow row in batch.Rows)
                                        streamedTable.ImportRow(row);
                                }
                                finally
                                {
                                    streamedTable.EndLoadData();
                                }
                            }

                            loadedRows = streamedTable.Rows.Count;
                            batchNumber++;
                            double batchCompletedMilliseconds = streamStopwatch.Elapsed.TotalMilliseconds;
                            double batchFetchMilliseconds =
                                batchCompletedMilliseconds - previousBatchMilliseconds;
                            previousBatchMilliseconds = batchCompletedMilliseconds;
                            log.Info(
                                @"[{0}] Report server batch {1}: {2} rows, total {3}, fetch {4:N0} ms, elapsed {5:N0} ms",
                                Name,
                                batchNumber,
                                batch.Rows.Count,
                                loadedRows,
                                batchFetchMilliseconds,
                                batchCompletedMilliseconds);

                            // Invoke needs a live window handle; a disposed form ends the stream
                            // as a cancellation.
                            if (IsDisposed || !IsHandleCreated)
                                throw new OperationCanceledException(cancellationToken);

                            // Invoke blocks this thread until the UI has run the delegate, so the
                            // grid is bound before the next batch is read.
                            Invoke(new Action(() =>
                            {
                                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested)
                                    return;

                                if (isFirstBatch)
                                    Reports.ReportProcessor.BindData(report, this, grid, batch.Copy());
                            }));
                        },
                        cancellationToken,
                        parameters.ToArray());
                }

                cancellationToken.ThrowIfCancellationRequested();
                if (activeSession != _sessionCounter)
                    throw new OperationCanceledException(cancellationToken);

                if (streamedTable != null && !IsDisposed && IsHandleCreated)
                {
                    Invoke(new Action(() =>
                    {
                        if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested)
                            return;

                        // Once the reader is closed, the full accumulated table replaces the
                        // first-batch binding.
                        Reports.ReportProcessor.BindData(report, this, grid, streamedTable);
                    }));
                }

                log.Info(
                    @"[{0}] Report server stream completed: {1} rows in {2:N0} ms total",
                    Name,
                    loadedRows,
                    (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds);
            }
            finally
            {
                // Export and print are re-enabled even after errors or cancellation, but only for
                // the current session and only while the form can still be invoked.
                if (!IsDisposed && IsHandleCreated)
                {
                    Invoke(new Action(() =>
                    {
                        if (activeSession != _sessionCounter)
                            return;

                        if (btnF8 != null) btnF8.Enabled = true;
                        if (btnF9 != null) btnF9.Enabled = true;
                    }));
                }
            }
        }, cancellationToken);
    }

    /// <summary>
    /// Does nothing for a missing or already cancelled source; the source is never disposed here.
    /// </summary>
    private static void CancelLoad(CancellationTokenSource cancellation)
    {
        if (cancellation == null || cancellation.IsCancellationRequested)
            return;

        // Cancel runs registered callbacks on the thread that calls it, so it is called from a
        // pool task instead of the caller's thread; a source disposed in the meantime is ignored.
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

    private void SetGridLoadingIndicator(bool visible)
    {
        if (visible)
        {
            g.ShowLoading("Đang tải dữ liệu...");
            SetBtnF6Loading(true);
        }
        else
        {
            g.HideLoading();
            SetBtnF6Loading(false);
            // Repaints the grid after the loading overlay is removed, unless the grid was disposed
            // when the form closed.
            if (!g.IsDisposed) g.Invalidate();
        }
    }

    private void SetBtnF6Loading(bool isLoading)
    {
        if (btnF6 == null || btnF6.IsDisposed) return;
        // Can be reached from a non-UI thread; the change is then posted to the UI thread without
        // waiting.
        if (btnF6.InvokeRequired)
        {
            btnF6.BeginInvoke(new Action(() => SetBtnF6Loading(isLoading)));
            return;
        }

        if (isLoading)
        {
            btnF6.IconChar = FontAwesome.Sharp.IconChar.CircleNotch;
            btnF6.Text = I18n.Msg.Btn_F6;
        }
        else
        {
            btnF6.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            btnF6.Text = I18n.Msg.Btn_F6;
        }
    }

    protected virtual void btnDieuKienLoc_Click(object sender, EventArgs e)
    {
        EnsureFilterPanelReady();
        // With a filter manager its flyout is toggled; pnlFilter is toggled directly only when
        // there is no manager.
        if (_filterManager != null)
        {
            _filterManager.ToggleFilterPanel();
            return;
        }

        pnlFilter.Toggle();
    }

    /// <summary>
    /// Builds a one-row table named dtFind holding the range dates plus the selected combo names;
    /// preview and ShowReport pass it to report layouts.
    /// </summary>
    public DataTable GetDtFind()
    {
        DataTable dtf = new DataTable();
        DataUtil.AddColumn(dtf, @"TuNgay", typeof(DateTime));
        DataUtil.AddColumn(dtf, @"DenNgay", typeof(DateTime));

        var dr = dtf.NewRow();
        dr["TuNgay"] = dtpNgay.Start;
        dr["DenNgay"] = dtpNgay.End;
        dtf.Rows.Add(dr);
        dtf.TableName = @"dtFind";
        _filterManager?.FillSelectedComboNames(dtf);
        return dtf;
    }

    private DataTable CreateExportHeader(DateTime tuNgay, DateTime denNgay)
    {
        // No header is built when there is neither an export-header hook nor any selected combo
        // filter; exports then run without one.
        if (Report?.OnExportHeader == null &&
            (_filterManager == null || _filterManager.GetSelectedComboNames().Count == 0))
            return null;

        DataTable dt = ExportTableBuilder.CreateReportHeader(tuNgay, denNgay);
        // The hook fills its fields first, then the selected combo names are added to the same
        // table.
        Report?.OnExportHeader?.Invoke(this, dt);
        _filterManager?.FillSelectedComboNames(dt);
        return dt;
    }
    #endregion

    #region PREVIEW

    protected virtual void btnPreview_Click(object sender, EventArgs e)
    {
        // The button toggles between grid and preview.
        bool isVisible = prvPreviewReport.Visible;
        if (!isVisible)
        {
            _filterManager?.CloseFilterPanel();
            if (pnlFilter.Visible)
            {
                // An open filter panel means the filters may have changed, so the data is reloaded
                // before previewing.
                btnF6.PerformClick();
                // In print-preview mode the finished load opens the preview itself.
                if (ShowMode == Reports.ReportShowMode.PrintPreview) return;
            }
            FastReport.Report fs = new FastReport.Report();
            try
            {
                prvPreviewReport.Clear();
                // The layout file is chosen by ReportKey, or by the form Name when no key is set.
                string name = string.IsNullOrEmpty(ReportKey) ? Name : ReportKey;
                var ri = ReportUtils.GetReportItem(name);
                fs.Load(ri.GetReportFile());

                // Company info is registered under two table names, dtCompany and Company, so
                // layouts using either name find it.
                var dt = DbFuncs.GetCompanyInfo();
                dt.TableName = @"dtCompany";
                var dt2 = DbFuncs.GetCompanyInfo();
                dt2.TableName = @"Company";
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);
                ds.Tables.Add(dt2);
                // A copy of the grid's table is registered, so the preview does not share the
                // bound table.
                var dtInfo = g.Table.Copy();
                dtInfo.TableName = @"dtInfo";
                ds.Tables.Add(dtInfo);
                ds.Tables.Add(GetDtFind());
                

                fs.RegisterData(ds);
                fs.Preview = prvPreviewReport;
                fs.Show();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            // Runs even when loading the report failed; the preview then takes the grid's place
            // and size with whatever it holds.
            prvPreviewReport.Location = g.Location;
            prvPreviewReport.Size = g.Size;
            g.Visible = false;
            prvPreviewReport.Visible = true;
        }
        else
        {
            g.Visible = true;
            prvPreviewReport.Visible = false;
        }
    }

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

    private void btnShowExportProgress_Click(object sender, EventArgs e)
    {
        if (!ExportTaskManager.Instance.ShowProgress())
        {
            // Shown only when the export manager reports there was no export progress to show.
            Views.Msg.Info("Không có tiến trình xuất Excel nào để hiển thị.", "Xuất Excel");
        }
    }

    protected virtual void btnF8_Click(object sender, EventArgs e)
    {
        OnBtnF8Click();
    }

    protected virtual void OnBtnF8Click()
    {
        if (Report != null)
        {
            // With no data bound a load is started first through the filter button.
            if (g.DataSource == null)
            {
                btnF6.PerformClick();
            }
            // An export hook that returns a table sends it to a background export with a template
            // named after the report; a null result or an exception falls through to Report.Export
            // below.
            if (Report.OnExport != null)
            {
                try
                {
                    DataTable dtExport = Report.OnExport(g);
                    if (dtExport != null)
                    {
                        string templatePath = ExportUtils.PrepareTemplate(g, Report.FormName + @".xlsx", this.Text);
                        // Dates come from the report's delegates, set in Load to read the picker,
                        // then the wrappers, and only then a default of one month back to
                        // tomorrow.
                        DateTime tuNgay = Report.getTuNgay?.Invoke()
                                        ?? dtpTuNgay?.Value ?? DateTime.Now.AddMonths(-1);
                        DateTime denNgay = Report.getDenNgay?.Invoke()
                                         ?? dtpDenNgay?.Value ?? DateTime.Now.AddDays(1);
                        DataTable dtHeader = CreateExportHeader(tuNgay, denNgay);
                        ExportTaskManager.Instance.StartExport(Text, Text, templatePath, dtExport, dtHeader,
                            tuNgay, denNgay);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    log.Error(@"OnBtnF8Click {0}", ex.Message, ex);
                }
            }
            DateTime tu = Report.getTuNgay?.Invoke() ?? dtpTuNgay?.Value ?? DateTime.Now.AddMonths(-1);
            DateTime den = Report.getDenNgay?.Invoke() ?? dtpDenNgay?.Value ?? DateTime.Now.AddDays(1);
            Report.Export(Report.FormName, this, components, btnF8, g, CreateExportHeader(tu, den));
            return;
        }
        // Without a report definition the grid is exported directly.
        ExportUtils.ExportXlsx(g);
    }

    protected virtual void btnF9_Click(object sender, EventArgs e)
    {
        if (Report != null)
        {
            if (g.DataSource == null)
            {
                btnF6.PerformClick();
            }
            var name = Name;
            var ri = ReportUtils.GetReportItem(name);
            // Printing needs a report item with a code for this form Name; without one the button
            // falls back to the F8 export.
            if (ri == null || string.IsNullOrEmpty(ri.Code))
            {
                OnBtnF8Click();
                return;
            }
            Report.Print(this, g);
        }
    }

    private void g_DoubleClick(object sender, EventArgs e)
    {
        // The grid decides whether drill-down is allowed; nothing happens otherwise.
        if (!g.CanDrillDown())
        {
            return;
        }
        // A report's own double-click handler replaces the default document opening.
        if (Report?.OnDoubleClick != null)
        {
            Report.OnDoubleClick(g);
        }
        else
        {
            string loaiCT = CoreCols.GetString("LoaiCT", g);
            string id1 = g.ID1;
            // With no ID1, the value in column 1 is used; column 0 is the STT column set up in the
            // designer.
            if (string.IsNullOrEmpty(id1) && g.Cols.Count > 1)
            {
                id1 = CoreCols.GetString(g.Cols[1].Name, g);
            }
            // The row's LoaiCT wins; the report's default LoaiCT is used only when the row has
            // none.
            ShowChungTu(string.IsNullOrEmpty(loaiCT) ? Report?.LoaiCT : loaiCT, id1);
        }
    }
    #endregion

    #region ContextMenu Methods

    protected virtual void btnMoRong_Click(object sender, EventArgs e)
    {
        // Trial users who are not super users get the upgrade message instead of the menu.
        if (CurrentUser.IsTrial && !CurrentUser.IsSuper)
        {
            Views.Msg.NeedUpgrade();
            return;
        }
        UIForms.ShowContextMenu(btnMoRong, ctmMenuMore);
    }

    private void tlsMoreDrillDown_Click(object sender, EventArgs e)
    {
        // Reuses the double-click path, so the menu item follows the same drill-down rules.
        if (g.Enabled)
        {
            g_DoubleClick(sender, e);
        }
    }

    private void tlsMoreReportConfig_Click(object sender, EventArgs e)
    {
        // Uses the report's FormName, or the form Name when there is no report definition.
        string reportName = Report?.FormName ?? Name;
        if (string.IsNullOrEmpty(reportName) || string.IsNullOrWhiteSpace(reportName))
        {
            Views.Msg.Warning(@"Không có dữ liệu");
            return;
        }
        ShowReportConfig(reportName);
    }

    protected void ShowReport(DataSet ds)
    {
        Reports.frmReport.ShowReport(this, ds, Name);
    }

    protected void ShowReport(DataTable dt)
    {
        Reports.frmReport.ShowReport(this, GetDtFind(), dt, Name);
    }

    public static void ShowReportConfig(string fName)
    {
        // Single quotes are doubled because the name is placed inside a quoted SQL literal, e.g.
        // a'b becomes a''b.
        string safeName = fName?.Replace("'", "''");
        var dsi = DmSingleLoader.SingleItem(@"sys_ReportConfig", @"sys_ReportConfig", 
            @"Báo cáo").WithSQL($@"SELECT * FROM dbo.sys_ReportConfig WHERE ReportID ='{safeName}'")
            .WithColID(@"ID");
        MainUI.Show(DmSingleLoader.NewForm(dsi), false);
    }

    #endregion

    private void tlslbl4_DoubleClick(object sender, EventArgs e)
    {
        // Opens the template by the report's FormName, which Load also copies into Name; the
        // template button below uses Name directly.
        ExportUtils.OpenTemplate(Report?.FormName);
    }

    private void btnChinhMauExcel_Click(object sender, EventArgs e)
    {
        string name = Name;
        ExportUtils.OpenTemplate(name);
    }
}
