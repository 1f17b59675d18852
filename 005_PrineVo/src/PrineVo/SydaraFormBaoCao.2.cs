/*
 * Shows a report as a filterable grid, with optional summary cards, print preview, Excel export
 * and drill-down into source documents. On load it reads the report definition: grid options,
 * filter controls, permissions, the extra menu, plugin buttons, date-range visibility and summary
 * cards. The filter button streams the report's stored procedure on a background task in batches.
 * It binds the first batch right away and the full table once the stream ends. Each load gets a
 * session number and a cancellation token, and every background callback checks both so that a
 * load which has been superseded or cancelled never touches the grid. Export, print and preview
 * run from the bound grid; if no data is bound yet, they start a load first.
 */
using TalriRo;
using static TalriRo.Utils;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Reports;

using ValvaTix;

using C1.Win.C1FlexGrid;

using C1UI.Import;

using FontAwesome.Sharp;

using MetroFramework.Forms;

using NLog;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;

namespace PrineVo
{
    public partial class SydaraFormBaoCao: MetroForm
    {
        #region properties

        /// <summary>
        /// Invoked once during Load with a FormSetParam wrapping SetParam, so the caller can preset
        /// filter values by field name before the first load.
        /// </summary>
        public Action<FormSetParam> SetParamValue;
        protected readonly NLog.Logger log = NLog.LogManager.GetLogger("FormBaoCao");

        /// <summary>
        /// Báo cáo có lọc theo năm không?
        /// </summary>
        public bool FilterByYear = false;

        /// <summary>
        /// Set to true for the middle of Load and cleared before the filter panel is toggled and
        /// the automatic first load can run.
        /// </summary>
        protected bool loading = false;
        /// <summary>
        /// Set only by the loader constructor; its Events supply extra items for the "Mở rộng" menu
        /// in Load.
        /// </summary>
        private BaoCaoLoader formLoader;

        /// <summary>
        /// ReportKey riêng biệt với ReportID, vì 1 ReportID đồng thời có thể in nhiều style khác nhau.
        /// </summary>
        public string ReportKey { get; set; } = "";
        /// <summary>
        /// Null when the form is built without a report name or loader; most handlers then fall
        /// back to plain grid behaviour.
        /// </summary>
        PrineVo.Reports.ReportDef Report;
        protected ReportShowMode ShowMode = ReportShowMode.Gridview;
        /// <summary>
        /// Incremented on the UI thread at the start of each load and read from the background
        /// stream, so a batch or completion can tell whether its session is still the latest one.
        /// </summary>
        private volatile int _sessionCounter = 0;
        private CancellationTokenSource _loadCancellation;
        private bool pluginLoaded = false; // flag để chỉ chạy một lần

        private FlowLayoutPanel pnlSummaryBlocks;
        /// <summary>
        /// Starts as a completed task so that the first filter click passes the "load already
        /// running" guard.
        /// </summary>
        private Task _activeLoadTask = Task.CompletedTask;
        /// <summary>
        /// Filled by CreateSummaryBlocks in the same order as Report.SummaryBlocks;
        /// UpdateSummaryBlocks relies on that index match.
        /// </summary>
        private List<SydaraCardTitle> summaryCards = new();

        public string lg => CurrentUser.Language;

        /// <summary>
        /// Both wrappers point at the single dtpNgay range picker, one at its start value and one
        /// at its end value.
        /// </summary>
        public SydaraDateRangeEditorStartValue dtpTuNgay { get; set; }

        public SydaraDateRangeEditorEndValue dtpDenNgay { get; set; }

        public string MenuName { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Every other constructor chains here, so the close hook that cancels a running load and
        /// the template menu wiring always exist.
        /// </summary>
        public SydaraFormBaoCao()
        {
            InitializeComponent();
            // Closing the form cancels any stream still running, and the background batches then
            // stop at their next token check.
            this.FormClosed += (sender, e) => CancelLoad(_loadCancellation);
            this.DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            ctmFrmTemplate.Form = this;
            ctmFrmTemplate.g = g;
            dtpTuNgay = new SydaraDateRangeEditorStartValue(dtpNgay);
            dtpDenNgay = new SydaraDateRangeEditorEndValue(dtpNgay);
        }

        public SydaraFormBaoCao(string reportName) : this()
        {
            // The report definition is looked up by name; MenuName keeps the same name for the
            // title and permissions.
            this.Report = ReportProcessor.Get(reportName);
            this.MenuName = reportName;
        }

        /// <summary>
        /// Load báo cáo từ khung truyền vào
        /// </summary>
        /// <param name="loader"></param>
        public SydaraFormBaoCao(BaoCaoLoader loader) : this()
        {
            // Report, menu name and form name all come from the loader; Load later replaces
            // base.Name with Report.FormName when a report is present.
            formLoader = loader;
            this.Report = formLoader.Report;
            this.MenuName = formLoader.MenuName;
            base.Name = formLoader.FormName;
        }
        #endregion constructor

        #region form event

        /// <summary>
        /// Order matters here: theme, then grid options and filter controls from the report, then
        /// permissions, then extra menu items, then the date picker, then the summary cards, and
        /// last the optional automatic first load.
        /// </summary>
        private void SydaraFormBaoCao_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();
            try {
                if (this.DesignMode) return;
                // Ap dung mau chu de
                FlatGlobalLayout.ApplyThemeColorToControl(this);

                // Context menu tren form
                ctmFrmTemplate.Form = this;
                ctmFrmTemplate.MenuName = this.MenuName;
                // The filter panel is positioned from the grid's top before CreateSummaryBlocks
                // moves the grid down.
                pnlFilter.PosTop = g.Top;

                g.EnableAutoSearch(true);
                loading = true;

                pnlFilter.Visible = false;

                pnlFilter.SetOwner(this);
                txtTimKiem.g = g;
                if (Report != null) {
                    ShowMode = Report.ShowMode;

                    // From here on, Name equals the report's FormName; the preview, F9 and the
                    // Excel template lookups key on Name.
                    base.Name = Report.FormName;
                    this.SuspendLayout();

                    // The title uses MenuName when one is given and falls back to the report's
                    // FormName otherwise.
                    this.Text = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Report.FormName : MenuName, Report.ReportTitle);

                    ReportProcessor.BindGridOptions(Report, g);
                    ReportProcessor.SetupControls(Report, pnlFilter);

                    // ====== Set quyền ============
                    this.ResumeLayout();
                    UIForms.ApplyPermission(this, MenuName);
                    // The preview button is shown only for print-preview reports; other reports
                    // use the grid alone.
                    if (ShowMode == ReportShowMode.PrintPreview) {
                        btnPreview.Visible = true;
                    } else {
                        btnPreview.Visible = false;
                    }
                    g.Options.GridName = Report.GridName;
                    this.DoSetPramValue();

                    // Loader events become items in the "Mở rộng" context menu; each click builds
                    // its action arguments from the current grid.
                    var events = formLoader?.Events;
                    if (events != null && events.Count > 0) {
                        UIBuilder.LoadMenuMore(this, ctmMenuMore, events.Values, () => ActionArgs.grid(g).Owner(this).Build());
                    }
                    // pluginLoaded keeps plugin buttons from being added a second time if Load
                    // runs again for the same instance.
                    if (!pluginLoaded && ViewProvider.Instance != null) {
                        pluginLoaded = true; // đánh dấu đã chạy
                        foreach (var navPlugin in ViewProvider.Instance?.Plugin.LoadBaoCaoPlugins()) {
                            // A plugin adds a menu item only when AttachtButton accepts this form.
                            if (navPlugin.AttachtButton(FormBaoCaoArgs.Form(this).Build())) {
                                UIBuilder.LoadMenuMore(this, ctmMenuMore, new List<ButtonEvent>() { ButtonEvent.NewText(navPlugin.ButtonText, navPlugin.OnEvent)  }, () => ActionArgs.grid(g).Owner(this).Build());
                            }
                        }
                    }
                    // If both ends are hidden the whole picker is hidden; otherwise only the
                    // hidden end is removed.
                    if (!Report.visibleFromDate  && !Report.visibleToDate) {
                        this.dtpNgay.Visible = false;
                    } else if (!Report.visibleFromDate) {
                        this.dtpNgay.HideStart();
                    } else if (!Report.visibleToDate) {
                        this.dtpNgay.HideEnd();
                    }

                    // These delegates read the picker at call time, so exporters that call
                    // Report.getTuNgay see the current range rather than the range at load.
                    Report.getTuNgay = () => dtpNgay.Start;
                    Report.getDenNgay = () => dtpNgay.End;
                } else {                  
                    UIForms.ApplyPermission(this, MenuName);
                }
                SydaraNumber.FormatNumber(this.tlstxt1);


                // Must run before the first load, because UpdateSummaryBlocks writes into the
                // cards created here.
                this.CreateSummaryBlocks();
                loading = false;
                // At this point pnlFilter has just been set invisible, so this toggle works from
                // the hidden state.
                pnlFilter.Toggle();
                // With at most four controls in the filter panel, the report loads at once without
                // waiting for the user to click "Lọc dữ liệu".
                if (pnlFilter.Controls.Count <= 4) {
                    btnF6.PerformClick();
                }
            } finally {
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Out-of-range indexes, including a report with no cards, return zero instead of throwing.
        /// </summary>
        public decimal GetSummaryValue(int index)
        {
            if (summaryCards != null && index >= 0 && index < summaryCards.Count) {
                return summaryCards[index].Value;
            }
            return decimal.Zero;
        }

        /// <summary>
        /// Lấy giá trị số dư theo Tên (Key) hoặc Tiêu đề.
        /// </summary>
        public decimal GetSummaryValue(string name)
        {
            // Card names are built from the normalised title, so a caller can pass either that
            // normalised key or the raw title. Both comparisons ignore case, the first card that
            // matches wins, and a name with no match yields zero.
            if (summaryCards != null) {
                string cleanName = StringUtils.ChuanHoaMa(name);
                var card = summaryCards.FirstOrDefault(c =>
                    string.Equals(c.Name, cleanName, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(c.Title, name, StringComparison.OrdinalIgnoreCase)
                );

                if (card != null) {
                    return card.Value;
                }
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Blends the colour with white at 12 percent colour; 224.4 is 88 percent of 255. For (0,
        /// 122, 204) the result is r 224, g 239 (14.64 + 224.4 truncated) and b 248 (24.48 +
        /// 224.4).
        /// </summary>
        private Color GetSoftColor(Color color)
        {
            // 12% màu + 88% nền trắng
            int r = (int)(color.R * 0.12 + 224.4);
            int g = (int)(color.G * 0.12 + 224.4);
            int b = (int)(color.B * 0.12 + 224.4);

            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Adds a strip of cards above the grid, one card for each summary block. The grid is then
        /// pushed down and shortened by the strip height so the two do not overlap.
        /// </summary>
        private void CreateSummaryBlocks() {
            if (Report == null || Report.SummaryBlocks == null || Report.SummaryBlocks.Count == 0) return;            

            // One multi-row card makes the whole strip tall enough for it, since every card shares
            // the one flow panel.
            int normalHeight = 45;
            foreach (var block in Report.SummaryBlocks) {
                if (block.LayoutMode == CardLayoutMode.MultiRow) {
                    normalHeight = 70;
                    break;
                }
            }

            // For example, single-row cards give a 45 + 8 = 53 pixel strip, and the grid then
            // moves down by 55 and loses 55 in height.
            int panelHeight = normalHeight + 8;

            pnlSummaryBlocks = new FlowLayoutPanel {
                Top = g.Top,
                Left = g.Left,
                Width = g.Width,
                Height = panelHeight, // Tự co giãn dựa theo card con cao nhất
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Padding = new Padding(10, 4, 10, 0),
                BackColor = Color.White,
            };

            foreach (var block in Report.SummaryBlocks) {
                // An empty colour falls back to black; other values are taken as known colour
                // names.
                Color titleColor = string.IsNullOrEmpty(block.Color) ? Color.Black : Color.FromName(block.Color);

                var card = new SydaraCardTitle {
                    Name = StringUtils.ChuanHoaMa(block.Title),
                    Width = block.LayoutMode == PrineVo.Controls.CardLayoutMode.MultiRow ? 180 : 220,
                    Height = block.LayoutMode == PrineVo.Controls.CardLayoutMode.MultiRow ? 70 : 45,                    
                    Margin = new Padding(10, 2, 10, 0),
                    CardBackColor = Color.White,
                    BorderRadius = 6,
                    BorderThickness = 1,
                    Title = block.Title,
                    ValueColor = titleColor,
                    LayoutMode = block.LayoutMode,
                    ShowIconBackground = block.ShowIconBackground,
                    ValueText = "0"
                };

                if (block.ShowIconBackground) {
                    card.IconBackColor = GetSoftColor(titleColor);
                }

                if (block.Icon != IconChar.None) {
                    card.IconChar = block.Icon;
                    card.IconColor = titleColor;
                    card.IconSize = 18;
                } else {
                    card.IconChar = FontAwesome.Sharp.IconChar.None;
                }

                summaryCards.Add(card);
                pnlSummaryBlocks.Controls.Add(card);
            }

            this.Controls.Add(pnlSummaryBlocks);
            // The new strip is added after the filter panel, so the filter panel is brought back
            // on top of it.
            pnlFilter.BringToFront();

            this.g.Top += panelHeight + 2;
            this.g.Height -= panelHeight + 2;
        }

        /// <summary>
        /// Recomputes every card after a load. It calls each block's GetValue with this form, so a
        /// block can read the grid or other cards.
        /// </summary>
        private void UpdateSummaryBlocks() {
            if (Report == null || Report.SummaryBlocks == null || Report.SummaryBlocks.Count == 0) return;

            for (int i = 0; i < Report.SummaryBlocks.Count; i++) {
                try {
                    var block = Report.SummaryBlocks[i];
                    var value = block.GetValue?.Invoke(this);

                    // Without a format the value shows as N0; with, say, "N2" the pattern becomes
                    // "{0:N2}".
                    string formatStr = string.IsNullOrEmpty(block.Format) ? "N0" : block.Format;
                    // A failing block is logged and only its card keeps its old text; the loop
                    // goes on with the remaining blocks.
                    summaryCards[i].ValueText = string.Format($"{{0:{formatStr}}}", value);
                } catch (Exception ex) { LogError(ex); }
            }
        }

        /// <summary>
        /// Date fields go to the range picker. Any other name sets the first filter control whose
        /// Name ends with it, so "Kho" would match a control named "txtKho".
        /// </summary>
        private void SetParam(string field, object value)
        {
            if (StringUtils.IsEqual(field, "TuNgay") || StringUtils.IsEqual(field, "dtpTuNgay")) {
                this.dtpTuNgay.Value = TalriRo.Fields.ToDateTime(value);
            } else if (StringUtils.IsEqual(field, "DenNgay") || StringUtils.IsEqual(field, "dtpDenNgay")) {
                this.dtpDenNgay.Value = TalriRo.Fields.ToDateTime(value);
            } else {
                foreach (Control c in pnlFilter.Controls) {
                    if (c.Name.EndsWith(field)) {
                        UIForms.SetFieldToControl((Control)c, value);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions thrown by the caller's preset callback are swallowed, so a bad preset never
        /// stops the form from loading.
        /// </summary>
        private void DoSetPramValue()
        {
            try {
                this.SetParamValue?.Invoke(new FormSetParam(SetParam));
            } catch { }
        }

        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", this.Name, ex.Message, ex);
        }

        #endregion

        #region button esc
        public virtual void btnESC_Click(object sender, EventArgs e)
        {            
            this.Close();
        }
        #endregion

        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control. F1 is handled
        /// on its own and does not block the other keys.
        /// </summary>
        private void FrmReportPos_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1) Views.ShowHelp(this);
            if (e.KeyCode == Keys.Escape) {
                btnESC_Click(null, null);
            } else if (e.KeyCode == Keys.F6 && btnF6.Visible && btnF6.Enabled) {
                btnF6.PerformClick();
            } else if (e.KeyCode == Keys.F8 && btnF8.Visible && btnF8.Enabled) {
                btnF8.PerformClick();
            } else if (e.KeyCode == Keys.F9 && btnF9.Visible && btnF9.Enabled) {
                btnF9.PerformClick();
            }
        }

        protected virtual bool BtnMoRongVisible
        {
            get => this.btnMoRong.Visible;
            set => this.btnMoRong.Visible = false;
        }
        #region show chung tu
        /// <summary>
        /// Mở giao diện nhập chứng từ
        /// </summary>        
        public virtual void ShowChungTu(string loaiCT, string id1)
        {
            // Without a document type there is nothing to open; with no view provider registered
            // the call does nothing either.
            if (string.IsNullOrEmpty(loaiCT)) return;
            ViewProvider.Instance?.ShowChungTu(loaiCT, id1);
        }
        #endregion

        /// <summary>
        /// Lets subclasses start a load while keeping the same enabled check that blocks a second
        /// concurrent load.
        /// </summary>
        protected void BtnF6Click()
        {
            if (this.btnF6.Enabled) {
                btnF6.PerformClick();
            }
        }
        #region button F6, OnFilter
        /// <summary>
        /// Wired to the button in the designer: it brings the grid back if the preview was showing,
        /// closes the filter panel and runs the overridable load.
        /// </summary>
        private void btnF6_BaseClick(object sender, EventArgs e)
        {
            if (!g.Visible) {
                prvPreviewReport.Visible = false;
                g.Visible = true;
            }

            if (pnlFilter.Visible) {
                pnlFilter.Toggle();
            }
            // btnF6_Click is async void, so it returns at its first await and the panel is hidden
            // while the load is still running.
            btnF6_Click(sender, e);
            this.pnlFilter.Visible = false;

        }

        /// <summary>
        /// With no report there is no stream; print-preview forms go straight to the preview.
        /// </summary>
        protected virtual async void btnF6_Click(object sender, EventArgs e)
        {
            if (Report == null) {
                if (ShowMode == ReportShowMode.PrintPreview) {
                    btnPreview_Click(sender, e);
                }
                return;
            }

            // A click while a stream is still running is ignored rather than queued.
            if (_activeLoadTask is not null && !_activeLoadTask.IsCompleted) {
                return;
            }

            // The previous task is handed to the new stream, which waits for it to finish before
            // querying.
            var previousLoadTask = _activeLoadTask;
            CancelLoad(_loadCancellation);
            _loadCancellation = new CancellationTokenSource();
            var cancellationToken = _loadCancellation.Token;

            // The session number taken here is checked again after the await, in the finally block
            // and inside every background batch.
            var activeSession = ++_sessionCounter;
            btnF6.Enabled = false;
            try {
                // UIBlock blocks the form for the whole stream; _activeLoadTask is set inside it
                // so the guard above sees the running load.
                await UIBlock.BlockAsync(this, async () => {
                    _activeLoadTask = StartServerDataStream(g, cancellationToken, activeSession, previousLoadTask);
                    await _activeLoadTask;
                });
                // If a newer session started or the load was cancelled during the await, the stale
                // result must not update cards or open the preview.
                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested) {
                    return;
                }
                UpdateSummaryBlocks();

                if (ShowMode == ReportShowMode.PrintPreview) {
                    btnPreview_Click(sender, e);
                }
            } catch (OperationCanceledException) {
                log.Info("[{0}] Report stream session {1} cancelled", this.Name, activeSession);
            } catch (Exception ex) {
                LogError(ex);
            } finally {
                // Only the latest session re-enables the button, so an older session that finishes
                // late cannot re-enable it while a newer load runs.
                if (activeSession == _sessionCounter && !this.IsDisposed) {
                    btnF6.Enabled = true;
                }
            }
        }



        /// <summary>
        /// Parameters and the OnBeforeLoad hook run on the UI thread before the background task
        /// starts, because they read filter controls. The grid is cleared and F8/F9 are disabled
        /// until the finally block re-enables them.
        /// </summary>
        private Task StartServerDataStream(AdaGrid grid, CancellationToken cancellationToken, int activeSession, Task previousLoadTask)
        {
            var report = Report;
            report.OnBeforeLoad?.Invoke(report);
            var parameters = ReportProcessor.GetParams(report, this);
            var loadStartedUtc = DateTime.UtcNow;

            grid.DataSource = null;
            if (btnF8 != null) btnF8.Enabled = false;
            if (btnF9 != null) btnF9.Enabled = false;

            log.Info("[{0}] Start report server reader stream session {1}", this.Name, activeSession);

            // Passing the token to Task.Run means a load cancelled before it starts never runs the
            // body.
            return Task.Run(() => {
                var streamStopwatch = Stopwatch.StartNew();
                var loadedRows = 0;
                var batchNumber = 0;
                var previousBatchMilliseconds = 0d;
                DataTable streamedTable = null;

                try {
                    // A failure in the previous load is only logged, so it does not stop this one.
                    if (previousLoadTask != null) {
                        try {
                            previousLoadTask.Wait();
                        } catch (AggregateException ex) {
                            log.Warn("[{0}] Previous report stream ended with error before session {1}: {2}",
                                this.Name, activeSession, ex.GetBaseException().Message);
                        }
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    // Each batch callback runs off the UI thread. It checks cancellation and the
                    // session first, then adds the batch to the accumulated table.
                    using (DbExecutor exec = Db.Executor()) {
                        previousBatchMilliseconds = streamStopwatch.Elapsed.TotalMilliseconds;
                        exec.StreamTable(report.StoreName, 200, 1000, batch => {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (activeSession != _sessionCounter) {
                                throw new OperationCanceledException(cancellationToken);
                            }

                            bool isFirstBatch = (streamedTable == null);
                            if (isFirstBatch) {
                                // The first batch is copied to seed the accumulated table with the
                                // result's columns; later batches are imported into it with load
                                // mode on.
                                streamedTable = batch.Copy();
                            } else {
                                streamedTable.BeginLoadData();
                                try {
                                    foreach (DataRow row in batch.Rows) {
                                        streamedTable.ImportRow(row);
                                    }
                                } finally {
                                    streamedTable.EndLoadData();
                                }
                            }

                            loadedRows = streamedTable.Rows.Count;
                            batchNumber++;
                            var elapsedMilliseconds = streamStopwatch.Elapsed.TotalMilliseconds;
                            // Fetch time is the time since the previous batch; the first interval
                            // is measured from when the executor opened.
                            var fetchMilliseconds = elapsedMilliseconds - previousBatchMilliseconds;
                            previousBatchMilliseconds = elapsedMilliseconds;
                            log.Info("[{0}] Report server batch {1}: {2} rows, total {3}, fetch {4:N0} ms, elapsed {5:N0} ms",
                                this.Name, batchNumber, batch.Rows.Count, loadedRows, fetchMilliseconds, elapsedMilliseconds);

                            // After the form is closed or has no handle, Invoke cannot run, so the
                            // stream is ended as a cancellation.
                            if (this.IsDisposed || !this.IsHandleCreated) {
                                throw new OperationCanceledException(cancellationToken);
                            }

                            this.Invoke(new Action(() => {
                                if (activeSession != _sessionCounter || cancellationToken.IsCancellationRequested) {
                                    return;
                                }
                                // Only the first batch is bound mid-stream, as a separate copy, so
                                // the grid shows rows early while the background table keeps
                                // growing.
                                if (isFirstBatch) {
                                    ReportProcessor.BindData(report, this, grid, batch.Copy());
                                }
                            }));
                        }, cancellationToken, parameters.ToArray());
                    }

                    // A stream that ended normally is still thrown away if it was cancelled or
                    // replaced by a newer session meanwhile.
                    cancellationToken.ThrowIfCancellationRequested();
                    if (activeSession != _sessionCounter) {
                        throw new OperationCanceledException(cancellationToken);
                    }

                    if (streamedTable != null && !this.IsDisposed && this.IsHandleCreated) {
                        this.Invoke(new Action(() => {
                            if (activeSession == _sessionCounter && !cancellationToken.IsCancellationRequested) {
                                // The complete table replaces the first-batch copy in the grid,
                                // after the session and token are checked again on the UI thread.
                                ReportProcessor.BindData(report, this, grid, streamedTable);
                            }
                        }));
                    }

                    log.Info("[{0}] Report server stream completed: {1} rows in {2:N0} ms total",
                        this.Name, loadedRows, (DateTime.UtcNow - loadStartedUtc).TotalMilliseconds);
                } finally {
                    // Runs on success, cancellation and failure alike; F8/F9 are re-enabled only
                    // if this is still the current session.
                    if (!this.IsDisposed && this.IsHandleCreated) {
                        this.Invoke(new Action(() => {
                            if (activeSession != _sessionCounter) {
                                return;
                            }
                            if (btnF8 != null) btnF8.Enabled = true;
                            if (btnF9 != null) btnF9.Enabled = true;
                        }));
                    }
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Cancel is run on the thread pool, so callbacks registered on the token do not run inside
        /// the caller. A token that is already cancelled is skipped, and a disposed source is
        /// ignored.
        /// </summary>
        private static void CancelLoad(CancellationTokenSource cancellation)
        {
            if (cancellation == null || cancellation.IsCancellationRequested) {
                return;
            }

            Task.Run(() => {
                try {
                    cancellation.Cancel();
                } catch (ObjectDisposedException) { }
            });
        }
        #endregion

        protected virtual void btnDieuKienLoc_Click(object sender, EventArgs e)
        {
            this.pnlFilter.Toggle();
        }
        /// <summary>
        /// Builds a one-row table named "dtFind" holding the picker's start and end dates, for
        /// report templates.
        /// </summary>
        public DataTable GetDtFind()
        {
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", typeof(DateTime));
            DataUtil.AddColumn(dtFind, "DenNgay", typeof(DateTime));

            DataRow dr = dtFind.NewRow();
            dr["TuNgay"] = dtpNgay.Start;
            dr["DenNgay"] = dtpNgay.End;

            dtFind.Rows.Add(dr);
            dtFind.TableName = "dtFind";
            return dtFind;
        }

        protected virtual void btnPreview_Click(object sender, EventArgs e)
        {
            var pv = prvPreviewReport.Visible;
            // Opening the preview first runs the filter if the panel is still open. In print-preview
            // mode the finished load then opens the preview itself.
            if (!pv) {
                if (pnlFilter.Visible) {
                    this.btnF6.PerformClick();
                    if (ShowMode == ReportShowMode.PrintPreview) return;
                }
                FastReport.Report fr = new FastReport.Report();
                try {
                    prvPreviewReport.Clear();

                    // The template is looked up by ReportKey when set, so one report can be
                    // printed in several styles; otherwise by the form name.
                    string fname = string.IsNullOrEmpty(this.ReportKey) ? this.Name : this.ReportKey;

                    var item = ReportUtils.GetReportItem(fname);
                    fr.Load(item.GetReportFile());

                    var dtCompany = DbFuncs.GetCompanyInfo();
                    dtCompany.TableName = "dtCompany";

                    // The same company information is registered under two table names, dtCompany
                    // and Company, so templates using either name can bind.
                    var dtCompany2 = DbFuncs.GetCompanyInfo();
                    dtCompany2.TableName = "Company";

                    DataSet ds = new DataSet();
                    ds.Tables.Add(dtCompany);
                    ds.Tables.Add(dtCompany2);
                    // The preview prints a copy of the grid's current table under the name dtInfo.
                    DataTable tbInfo = g.Table.Copy();

                    tbInfo.TableName = "dtInfo";
                    ds.Tables.Add(tbInfo);

                    ds.Tables.Add(ReportUtils.GetDtFind(dtpNgay.Start, dtpNgay.End));

                    fr.RegisterData(ds);

                    fr.Preview = prvPreviewReport;
                    fr.Show();
                } catch (Exception ex) {
                    LogError(ex);
                }

                // The preview takes the grid's place and size; clicking again while it is visible
                // switches back to the grid.
                prvPreviewReport.Location = g.Location;
                prvPreviewReport.Size = g.Size;
                g.Visible = false;
                prvPreviewReport.Visible = true;
            } else {
                g.Visible = true;
                prvPreviewReport.Visible = false;
            }
        }
        #region import excel
        protected void btnXuatDataGrid_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            // The suggested file name is the window title plus .xlsx.
            saveFile.FileName = this.Text + ".xlsx";
            if (saveFile.ShowDialog() == DialogResult.OK) {
                try {
                    // The export writes the chosen file and opens it once it is written.
                    ExportUtils.ExportXlsx(g, saveFile.FileName);
                } catch (Exception ex) {
                    LogError(ex);
                }
            }
        }
        protected virtual void btnF8_Click(object sender, EventArgs e)
        {
            this.OnBtnF8Click();
        }
        /// <summary>
        /// Export order: load first if nothing is bound; then the report's own OnExport table; then
        /// the report's default export. A form with no report exports the grid directly.
        /// </summary>
        protected virtual void OnBtnF8Click()
        {
            if (Report != null) {
                // PerformClick only starts the async load, so the export below runs on whatever
                // the grid holds when control returns.
                if (g.DataSource == null) {
                    btnF6.PerformClick();
                }
                if (Report.OnExport is not null) {
                    try {
                        var dt = Report.OnExport.Invoke(g);
                        // A null table from OnExport, or an exception, falls through to
                        // Report.Export below.
                        if (dt != null) {
                            XlsxExporter
                                .WithFile(Report.FormName + ".xlsx")
                                .ExportBaoCao(
                                dt,
                                Report.getTuNgay.Invoke(),
                                Report.getDenNgay.Invoke(),
                                dt => Report.OnExportHeader?.Invoke(this, dt)
                            );
                            return;
                        }
                    } catch (Exception ex) {
                        log.Error("OnBtnF8Click {0}", ex.Message, ex);
                    }
                }
                Report.Export(Report.FormName, this, components, btnF8, g, null);
            } else {
                ExportUtils.ExportXlsx(g);
            }
        }
        protected virtual void btnF9_Click(object sender, EventArgs e)
        {
            if (Report != null) {
                if (g.DataSource == null) {
                    btnF6.PerformClick();
                }
                // Load sets Name to the report's FormName. When no print template with a code is
                // found for it, printing falls back to export.
                var fName = this.Name;
                var item = ReportUtils.GetReportItem(fName);
                if (item == null || string.IsNullOrEmpty(item.Code)) {
                    OnBtnF8Click();
                    return;
                }
                Report.Print(this, g);
            }
        }
        #endregion

        #region drilldown
        private void g_DoubleClick(object sender, EventArgs e)
        {

            // Drill-down order: the grid must allow it; a report handler takes over completely;
            // otherwise a document is opened from the row's LoaiCT and ID.
            if (!g.CanDrillDown()) return;
            if (Report?.OnDoubleClick is not null) {
                Report.OnDoubleClick.Invoke(g);
                return;
            }
            var loaiCT = TalriRo.CoreCols.GetString("LoaiCT", g);
            var id1 = g.ID1;

            // Without an ID the second column is used; column 0 is the STT row-number column set
            // up in the designer.
            if (string.IsNullOrEmpty(id1) && g.Cols.Count > 1) {
                id1 = TalriRo.CoreCols.GetString(g.Cols[1].Name, g);
            }

            // A row without LoaiCT uses the report's default document type.
            ShowChungTu(string.IsNullOrEmpty(loaiCT) ? Report?.LoaiCT : loaiCT, id1);
        }
        #endregion

        #region mo rong
        protected virtual void btnMoRong_Click(object sender, EventArgs e)
        {
            // Trial users without super rights get the upgrade message instead of the extra menu.
            if (CurrentUser.IsTrial && !CurrentUser.IsSuper) {
                Views.Msg.NeedUpgrade();
            } else {
                UIForms.ShowContextMenu(this.btnMoRong, ctmMenuMore);
            }
        }
        
        private void tlsMoreDrillDown_Click(object sender, EventArgs e)
        {
            // The menu item reuses the grid's double-click path, but only while the grid is
            // enabled.
            if (g.Enabled) {
                g_DoubleClick(sender, e);
            }
        }

        private void tlsMoreReportConfig_Click(object sender, EventArgs e)
        {
            // The report's FormName is preferred; without a report the form name is used, and an
            // empty result shows a warning.
            var fName = Report?.FormName ?? this.Name;
            if (string.IsNullOrEmpty(fName) || string.IsNullOrWhiteSpace(fName)) {
                Views.Msg.Warning("Không có dữ liệu", null);
            } else {
                ShowReportConfig(fName);
            }
        }
        #endregion

        #region show report preview chi tiết
        protected void ShowReport(DataSet ds)
        {
            frmReport.ShowReport(this, ds, this.Name);
        }
        protected void ShowReport(DataTable dt)
        {
            frmReport.ShowReport(this, GetDtFind(), dt, this.Name);
        }
        #endregion
        public static void ShowReportConfig(string fName)
        {
            // Single quotes are doubled so the name stays inside the SQL string literal, for
            // example O'Neil becomes O''Neil.
            var safeName = fName?.Replace("'", "''");
            var action = DmSingleLoader.SingleItem("sys_ReportConfig", "sys_ReportConfig", "Báo cáo")
                    .WithSQL($"SELECT * FROM dbo.sys_ReportConfig WHERE ReportID ='{safeName}'")
                    .WithColID("ID");
            TalriRo.MainUI.Show(DmSingleLoader.NewForm(action), false);
        }

        private void tlslbl4_DoubleClick(object sender, EventArgs e)
        {
            // This opens the template by the report's FormName, while the button below uses the
            // form Name; after Load these are the same when a report is set.
            ExportUtils.OpenTemplate(Report?.FormName);
        }

        private void btnChinhMauExcel_Click(object sender, EventArgs e)
        {
            var name = this.Name;
            ExportUtils.OpenTemplate(name);
        }
    }
}
