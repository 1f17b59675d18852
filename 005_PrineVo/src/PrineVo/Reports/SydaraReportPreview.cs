/*
 * Hosts a report canvas under a custom toolbar and manages the lifetime of the report it shows. A
 * report is built and prepared on a dedicated STA background thread, then attached back on the
 * calling context, while a request counter makes results from superseded requests get disposed
 * instead of shown. While work is pending or has failed, a state panel covers the canvas and the
 * toolbar is disabled. UpdateToolbar recomputes enabled states and page text after page, zoom and
 * state changes. A stored zoom mode holds either a fixed percentage or a fit mode that is
 * re-applied on resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using PrineVo.Controls;
using FastReport;
using FontAwesome.Sharp;
using NLog;

namespace PrineVo.Reports
{
    /// <summary>
    /// Native report preview host for Sydara report dialogs.
    /// </summary>
    public class SydaraReportPreview : UserControl
    {
        /// <summary>
        /// Zoom modes are negative sentinels for the two fit modes and positive values for a fixed
        /// percentage, so 150 means 1.5x and any other value is coerced to ZoomDefault by the
        /// ZoomMode setter.
        /// </summary>
        public const int ZoomPageWidth = -1;
        public const int ZoomWholePage = -2;
        public const int ZoomDefault = 100;

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Incremented by every request that replaces or removes the shown report, and by Dispose.
        /// RunAsync captures the value at start and discards its result if the counter has moved
        /// on.
        /// </summary>
        private int requestVersion;
        /// <summary>
        /// Task of the latest ShowReportAsync call; IsBusy and GetReportAsync read it, and it is
        /// replaced whenever a newer request starts.
        /// </summary>
        private Task<bool> pendingTask;
        /// <summary>
        /// Extra object whose lifetime is tied to the shown report; it is disposed together with
        /// the report in ReleaseReport and ReleaseReportQuietly.
        /// </summary>
        private IDisposable reportResource;
        /// <summary>
        /// Either ZoomPageWidth, ZoomWholePage or a percentage greater than zero; OnUserZoomed
        /// switches it to a concrete percentage after manual zooming.
        /// </summary>
        private int zoomMode = ZoomDefault;
        /// <summary>
        /// Remembers the last searched text so that pressing Enter again on the same text moves to
        /// the next hit instead of restarting; ReleaseReport resets it.
        /// </summary>
        private string lastSearchText = string.Empty;
        private IContainer components = null;

        private ToolTip toolTip1;
        private Panel pnlToolbar;
        private FlowLayoutPanel flpNav;
        private NormalButton btnPrint;
        private NormalButton btnSave;
        private NormalButton btnEmail;
        private NormalButton btnFind;
        private Panel pnlSepActions;
        private NormalButton btnOutline;
        private NormalButton btnPageSetup;
        private NormalButton btnCopyPage;
        private NormalButton btnDeletePage;
        private NormalButton btnWatermark;
        private Panel pnlSepNav;
        private NormalButton btnFirst;
        private NormalButton btnPrev;
        private TextEditor txtPageNo;
        private Label lblPageCount;
        private NormalButton btnNext;
        private NormalButton btnLast;
        private Panel pnlSepClose;
        private NormalButton btnClose;
        private Panel pnlSep1;
        private NormalButton btnZoomOut;
        private NormalButton btnZoom;
        private NormalButton btnZoomIn;
        private NormalButton btnFitWidth;
        private NormalButton btnFitPage;
        private ModernSearchBox txtSearch;
        private FlatContextMenuStrip ctmSave;
        private IconMenuItem mnuSavePdf;
        private IconMenuItem mnuSaveExcel;
        private IconMenuItem mnuSaveImage;
        private FlatContextMenuStrip ctmPageSetup;
        private ToolStripMenuItem mnuPaperA4;
        private ToolStripMenuItem mnuPaperA5;
        private ToolStripSeparator mnuPageSep;
        private ToolStripMenuItem mnuOrientPortrait;
        private ToolStripMenuItem mnuOrientLandscape;
        private FlatContextMenuStrip ctmWatermark;
        private ToolStripMenuItem mnuWmNone;
        private ToolStripMenuItem mnuWmDraft;
        private ToolStripMenuItem mnuWmPaid;
        private ToolStripMenuItem mnuWmConfidential;
        private ToolStripMenuItem mnuWmCustom;
        private FlatContextMenuStrip ctmZoom;
        private ToolStripMenuItem mnuZoom50;
        private ToolStripMenuItem mnuZoom75;
        private ToolStripMenuItem mnuZoom100;
        private ToolStripMenuItem mnuZoom125;
        private ToolStripMenuItem mnuZoom150;
        private ToolStripMenuItem mnuZoom200;
        private ToolStripSeparator mnuZoomSep;
        private IconMenuItem mnuZoomWidth;
        private IconMenuItem mnuZoomPage;
        private ReportCanvas prvReport;
        private Panel pnlState;
        private SydaraLabel lblState;
        private NormalButton btnRetry;

        /// <summary>
        /// RetryRequested is raised by the retry button on the error state; the host is expected to
        /// start a new ShowReportAsync itself.
        /// </summary>
        public event EventHandler RetryRequested;
        public event EventHandler ZoomModeChanged;
        /// <summary>
        /// When a handler is attached to PrintClick, EmailClick or PageSetupClick, it replaces the
        /// control's built-in behavior for that button entirely.
        /// </summary>
        public event EventHandler PrintClick;
        public event EventHandler EmailClick;
        public event EventHandler PageSetupClick;

        /// <summary>
        /// Field initializers, including the default button flags, run before this body, so
        /// ApplyButtonVisibility sees them; the final UpdateToolbar leaves everything disabled
        /// because no report is attached yet.
        /// </summary>
        public SydaraReportPreview()
        {
            this.InitializeComponent();
            this.ApplyToolbarStyles();
            this.ApplyButtonVisibility();
            this.UpdateToolbar();
        }

        /// <summary>
        /// Overrides the designer's per-button styling so every NormalButton in the navigation
        /// strip shares one look. Only the text buttons get wider sizes; icon buttons become 26x26,
        /// and separators, the page box and the page label are skipped because they are not
        /// NormalButton.
        /// </summary>
        private void ApplyToolbarStyles()
        {
            Font toolbarFont = new Font("Segoe UI", 9F, FontStyle.Regular);
            Color toolbarForeColor = Color.FromArgb(30, 41, 59);

            foreach (Control child in flpNav.Controls)
            {
                NormalButton btn = child as NormalButton;
                if (btn == null) continue;

                // Base ghost styles for all toolbar buttons
                btn.Variant = ButtonVariant.Ghost;
                btn.Font = toolbarFont;
                btn.ForeColor = toolbarForeColor;
                btn.BorderSize = 0;
                btn.Margin = new Padding(0, 1, 2, 0);

                // Buttons are matched by reference, so a renamed or newly added text button falls
                // into the 26x26 icon branch unless it gets its own case here.
                if (btn == btnPrint)
                {
                    btn.Size = new Size(68, 26);
                    btn.Text = "Print";
                }
                else if (btn == btnSave)
                {
                    btn.Size = new Size(76, 26);
                    btn.Text = "Save ▾";
                }
                else if (btn == btnClose)
                {
                    btn.Size = new Size(58, 26);
                    btn.Text = "Close";
                }
                else if (btn == btnZoom)
                {
                    btn.Size = new Size(58, 26);
                }
                else
                {
                    btn.Size = new Size(26, 26);
                }
            }
        }

        /// <summary>
        /// Setting the flags immediately re-applies visibility; enabled state stays governed
        /// separately by UpdateToolbar.
        /// </summary>
        public PreviewButtons Buttons
        {
            get { return this.buttons; }
            set
            {
                this.buttons = value;
                this.ApplyButtonVisibility();
            }
        }

        public Report Report
        {
            get { return prvReport.Report; }
        }

        /// <summary>
        /// True only while the most recent request's task is still running; earlier superseded
        /// tasks are not tracked.
        /// </summary>
        public bool IsBusy
        {
            get { return this.pendingTask != null && !this.pendingTask.IsCompleted; }
        }

        /// <summary>
        /// A report counts only once it has at least one prepared page, so a report object that
        /// exists but was never prepared reads as false.
        /// </summary>
        public bool HasReport
        {
            get
            {
                Report report = prvReport.Report;
                return report != null && report.PreparedPages != null && report.PreparedPages.Count > 0;
            }
        }

        public int ZoomMode
        {
            get { return this.zoomMode; }
            set
            {
                // For example -1 and -2 are kept as fit modes, 150 is kept, while 0 or -5 become
                // 100.
                this.zoomMode = value == ZoomPageWidth || value == ZoomWholePage || value > 0
                    ? value
                    : ZoomDefault;
                this.ApplyZoomMode();
            }
        }

        /// <summary>
        /// Prepare the report on a background task, then display it in this UI thread.
        /// Older tasks are ignored if the preview has already moved to a newer report.
        /// </summary>
        public Task<bool> ShowReportAsync(Func<Report> buildReport, IDisposable resource)
        {
            // Starts a new request: bumping the counter marks any running request as stale, and
            // the loading state covers the canvas until RunAsync finishes. The returned task
            // yields true only when this request's report ended up displayed.
            if (buildReport == null) throw new ArgumentNullException("buildReport");

            int version = ++this.requestVersion;
            this.ShowState(IconChar.Spinner, "Đang chuẩn bị báo cáo...", false);

            Task<bool> task = this.RunAsync(version, buildReport, resource);
            // Assigned after RunAsync has begun; RunAsync runs synchronously only up to its first
            // await, which waits on the background thread, so the field is set before any result
            // can be handled.
            this.pendingTask = task;
            return task;
        }

        /// <summary>
        /// Wait until the current preview task is finished, then return the report.
        /// </summary>
        public async Task<Report> GetReportAsync()
        {
            // Loops because a newer request may replace pendingTask while awaiting; it returns
            // only after whichever task is current has completed, then yields the shown report or
            // null.
            while (this.IsBusy)
            {
                await this.pendingTask;
            }

            return this.HasReport ? prvReport.Report : null;
        }

        public void ShowMessage(string message)
        {
            // Bumping the counter here makes any in-flight RunAsync discard its result instead of
            // overwriting the message.
            ++this.requestVersion;
            this.ReleaseReport();
            this.ShowState(IconChar.FileAlt, message, false);
        }

        public void ClearReport()
        {
            ++this.requestVersion;
            this.ReleaseReport();
            this.HideState();
        }

        /// <summary>
        /// Displays an already prepared report synchronously, skipping the background thread;
        /// unlike RunAsync it keeps no associated resource and does not re-apply the stored zoom
        /// mode.
        /// </summary>
        public void AttachReport(Report report)
        {
            ++this.requestVersion;
            this.ReleaseReport();
            this.HideState();

            prvReport.AttachReport(report);
            this.UpdateToolbar();

            // Positioning is skipped for null or page-less reports so the canvas is not moved to a
            // page that does not exist.
            if (report != null && report.PreparedPages != null && report.PreparedPages.Count > 0)
            {
                prvReport.PositionTo(1, PointF.Empty);
            }
        }

        /// <summary>
        /// Runs the build on the STA thread, then applies the outcome only if this request is still
        /// the latest and the control is alive. It owns both the report and the resource until they
        /// are handed to the canvas; every exit path either hands them over or disposes them.
        /// </summary>
        private async Task<bool> RunAsync(int version, Func<Report> buildReport, IDisposable resource)
        {
            Report report;
            try
            {
                // The await resumes on the captured synchronization context, so when
                // ShowReportAsync is called from the UI thread, the rest of this method touches
                // controls on that thread.
                report = await PrepareOnStaThread(buildReport);
            }
            catch (Exception ex)
            {
                // The resource is disposed on failure whether or not the request is still current,
                // since no one else will take it.
                if (resource != null) resource.Dispose();

                // Errors from stale requests are dropped silently so they do not replace the state
                // of a newer request.
                if (version == this.requestVersion && !this.IsDisposed && !this.Disposing)
                {
                    log.Error<Exception>("Prepare report preview failed: {0}", ex);
                    this.ReleaseReport();
                    this.ShowState(IconChar.ExclamationTriangle,
                        "Không thể xem trước báo cáo: " + GetMessage(ex), true);
                }
                return false;
            }

            // Example: request 1 is still preparing when request 2 starts, raising the counter to
            // 2; when request 1 completes, 1 is not 2, so its report and resource are disposed and
            // false is returned.
            if (version != this.requestVersion || this.IsDisposed || this.Disposing)
            {
                report.Dispose();
                if (resource != null) resource.Dispose();
                return false;
            }

            try
            {
                // The previous report and resource are released before the new resource is stored,
                // so the field never points at an object that has already been disposed.
                this.ReleaseReport();
                this.reportResource = resource;

                prvReport.AttachReport(report);
                this.HideState();
                this.ApplyZoomMode();
                prvReport.PositionTo(1, PointF.Empty);
                this.UpdateToolbar();
                return true;
            }
            catch (Exception ex)
            {
                log.Error<Exception>("Show report preview failed: {0}", ex);

                // If AttachReport succeeded, the canvas holds the report and ReleaseReport below
                // disposes it; otherwise it is disposed here, so each path disposes it exactly
                // once.
                if (!object.ReferenceEquals(prvReport.Report, report))
                {
                    report.Dispose();
                }

                this.ReleaseReport();
                this.ShowState(IconChar.ExclamationTriangle,
                    "Không thể hiển thị báo cáo: " + GetMessage(ex), true);
                return false;
            }
        }

        /// <summary>
        /// Builds and prepares the report on a new STA background thread, as needed by components
        /// that require a single-threaded apartment, and exposes the outcome through a
        /// TaskCompletionSource. Exceptions are forwarded to the task, and a partially built report
        /// is disposed before the exception is passed on.
        /// </summary>
        private static Task<Report> PrepareOnStaThread(Func<Report> buildReport)
        {
            TaskCompletionSource<Report> tcs = new TaskCompletionSource<Report>();
            Thread thread = new Thread(() =>
            {
                Report report = null;
                try
                {
                    report = buildReport();
                    if (report != null) ReportProcessor.LoadDll(report);

                    if (!report.Prepare())
                        throw new InvalidOperationException("Không thể chuẩn bị dữ liệu báo cáo.");

                    tcs.SetResult(report);
                }
                catch (Exception ex)
                {
                    if (report != null) report.Dispose();
                    tcs.SetException(ex);
                }
            });

            // A background thread does not keep the process alive if the application exits while
            // preparation is still running.
            thread.IsBackground = true;
            thread.Name = "Sydara Report Preview";
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        /// <summary>
        /// Walks to the innermost exception so that the state panel shows the root cause rather
        /// than a wrapper message.
        /// </summary>
        private static string GetMessage(Exception ex)
        {
            Exception current = ex;
            while (current.InnerException != null)
                current = current.InnerException;
            return current.Message;
        }

        /// <summary>
        /// Clears the canvas and then disposes its report, followed by the associated resource. A
        /// failure while clearing is logged and does not stop the disposal. It also resets search
        /// memory and refreshes the toolbar, so every replace or clear path leaves the controls
        /// consistent.
        /// </summary>
        private void ReleaseReport()
        {
            Report oldReport = prvReport.Report;
            if (oldReport != null)
            {
                try
                {
                    prvReport.Clear();
                }
                catch (Exception ex)
                {
                    log.Warn("Clear report preview failed: {0}", ex.Message);
                }
                oldReport.Dispose();
            }

            if (this.reportResource != null)
            {
                this.reportResource.Dispose();
                this.reportResource = null;
            }

            this.lastSearchText = string.Empty;
            this.UpdateToolbar();
        }

        /// <summary>
        /// The panel is brought to the front because it shares the canvas's filled area;
        /// UpdateToolbar then disables the report controls, since it treats a visible state panel
        /// as if no report were shown.
        /// </summary>
        private void ShowState(IconChar icon, string message, bool canRetry)
        {
            lblState.IconChar = icon;
            lblState.Text = message;
            btnRetry.Visible = canRetry;
            pnlState.Visible = true;
            pnlState.BringToFront();
            this.LayoutState();
            this.UpdateToolbar();
        }

        private void HideState()
        {
            pnlState.Visible = false;
            this.UpdateToolbar();
        }

        /// <summary>
        /// Centers the icon label and the retry button in the state panel. Example: for an 800x460
        /// panel, a 24 px icon and 300 px of text, the label width is min(760, 24+12+300) = 336, x
        /// = (800-336)/2 = 232, and y = max(10, 230-40) = 190; the button then sits 12 px under the
        /// label's bottom.
        /// </summary>
        private void LayoutState()
        {
            const int gap = 12;
            // The 120 px floor keeps the label usable when the panel is narrower than 160 px.
            int maxLabel = Math.Max(120, pnlState.ClientSize.Width - 40);
            int textWidth = TextRenderer.MeasureText(lblState.Text ?? string.Empty, lblState.Font).Width;
            lblState.Width = Math.Min(maxLabel, lblState.IconSize + 12 + textWidth);

            int top = Math.Max(10, pnlState.ClientSize.Height / 2 - 40);
            lblState.Location = new Point(
                Math.Max(10, (pnlState.ClientSize.Width - lblState.Width) / 2),
                top);
            btnRetry.Location = new Point(
                (pnlState.ClientSize.Width - btnRetry.Width) / 2,
                lblState.Bottom + gap);
        }

        /// <summary>
        /// Recomputes every toolbar control's enabled state from the current page and page count.
        /// Example: on page 1 of 3, First and Prev are disabled and Next and Last are enabled; with
        /// a single page, Delete Page is disabled, so the last page cannot be removed.
        /// </summary>
        private void UpdateToolbar()
        {
            // A visible state panel hides the canvas, so the report is treated as absent even if
            // one is still attached.
            bool hasReport = this.HasReport && !pnlState.Visible;
            int pageCount = hasReport ? prvReport.PageCount : 0;
            int pageNo = hasReport ? prvReport.PageNo : 0;

            btnPrint.Enabled = hasReport;
            btnSave.Enabled = hasReport;
            btnEmail.Enabled = hasReport;
            btnFind.Enabled = hasReport;
            btnOutline.Enabled = hasReport;
            btnPageSetup.Enabled = hasReport;
            btnCopyPage.Enabled = hasReport;
            btnDeletePage.Enabled = hasReport && pageCount > 1;
            btnWatermark.Enabled = hasReport;

            btnClose.Enabled = true;

            txtPageNo.Text = pageNo > 0 ? pageNo.ToString() : string.Empty;
            lblPageCount.Text = "of " + pageCount;
            txtPageNo.Enabled = hasReport;
            btnFirst.Enabled = hasReport && pageNo > 1;
            btnPrev.Enabled = hasReport && pageNo > 1;
            btnNext.Enabled = hasReport && pageNo < pageCount;
            btnLast.Enabled = hasReport && pageNo < pageCount;
            btnZoomOut.Enabled = hasReport;
            btnZoom.Enabled = hasReport;
            btnZoomIn.Enabled = hasReport;
            btnFitWidth.Enabled = hasReport;
            btnFitPage.Enabled = hasReport;
            txtSearch.Enabled = hasReport;

            this.UpdateZoomText();
        }

        /// <summary>
        /// Shows the canvas zoom as a rounded percentage, for example 0.8 becomes "80%", and falls
        /// back to "100%" when no report is shown.
        /// </summary>
        private void UpdateZoomText()
        {
            btnZoom.Text = this.HasReport
                ? string.Format("{0}%", (int)Math.Round(prvReport.Zoom * 100f))
                : "100%";
        }

        /// <summary>
        /// Pushes the stored mode onto the canvas: fit modes ask the canvas to compute the zoom
        /// itself, while percentages are divided by 100. Without a report only the label is
        /// refreshed, and the mode stays stored until the next attach in RunAsync.
        /// </summary>
        private void ApplyZoomMode()
        {
            if (!this.HasReport)
            {
                this.UpdateZoomText();
                return;
            }

            if (this.zoomMode == ZoomPageWidth)
            {
                prvReport.ZoomPageWidth();
            }
            else if (this.zoomMode == ZoomWholePage)
            {
                prvReport.ZoomWholePage();
            }
            else
            {
                prvReport.Zoom = this.zoomMode / 100f;
            }

            this.UpdateZoomText();
        }

        /// <summary>
        /// Sets the mode for menu and fit button choices without the ZoomMode setter's coercion, so
        /// callers must pass a fit sentinel or a positive percentage; ZoomModeChanged lets the host
        /// persist the choice.
        /// </summary>
        private void SetZoomMode(int mode)
        {
            this.zoomMode = mode;
            this.ApplyZoomMode();
            if (this.ZoomModeChanged != null) this.ZoomModeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called after zooming via the canvas or the in/out buttons: the stored mode becomes the
        /// resulting fixed percentage, so fit modes stop following resizes. Math.Max keeps it at
        /// least 1, so a tiny zoom such as 0.004 gives 1 rather than 0, which would otherwise read
        /// as invalid.
        /// </summary>
        private void OnUserZoomed()
        {
            if (this.IsDisposed || !this.HasReport) return;

            this.zoomMode = Math.Max(1, (int)Math.Round(prvReport.Zoom * 100f));
            this.UpdateZoomText();
            if (this.ZoomModeChanged != null) this.ZoomModeChanged(this, EventArgs.Empty);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Only fit modes, which are negative, depend on the control's size. BeginInvoke needs
            // a window handle and defers the recalculation until the current resize handling has
            // finished.
            if (this.zoomMode < 0 && this.HasReport && this.IsHandleCreated)
            {
                this.BeginInvoke((Action)this.ApplyZoomMode);
            }
        }

        private void prvReport_ZoomChanged(object sender, EventArgs e)
        {
            this.OnUserZoomed();
        }

        /// <summary>
        /// Pressing Enter on the same text (case-insensitive) moves to the next match and falls
        /// back to a fresh search from the start when none is left, which wraps around. New text
        /// always starts a fresh search.
        /// </summary>
        private void PerformSearch()
        {
            string searchKey = txtSearch.Text == null ? "" : txtSearch.Text.Trim();
            if (string.IsNullOrEmpty(searchKey) || !this.HasReport) return;

            bool found;
            if (string.Equals(lastSearchText, searchKey, StringComparison.OrdinalIgnoreCase))
            {
                found = prvReport.FindNext() || prvReport.Find(searchKey, false, false);
            }
            else
            {
                lastSearchText = searchKey;
                found = prvReport.Find(searchKey, false, false);
            }

            if (!found)
                Views.Msg.Info("Không tìm thấy: " + searchKey, "");

            this.UpdateToolbar();
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            prvReport.First();
            this.UpdateToolbar();
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            prvReport.Prior();
            this.UpdateToolbar();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            prvReport.Next();
            this.UpdateToolbar();
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            prvReport.Last();
            this.UpdateToolbar();
        }

        /// <summary>
        /// Enter jumps to the typed page, clamped into range: with 5 pages, "0" goes to page 1 and
        /// "99" to page 5. Text that is not a number is left unparsed, and UpdateToolbar then
        /// rewrites the box with the current page.
        /// </summary>
        private void txtPageNo_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;

            // Marking the key as handled and suppressed stops the Enter from reaching other
            // handlers or producing a beep or newline in the box.
            e.Handled = true;
            e.SuppressKeyPress = true;

            int pageNo;
            if (this.HasReport && int.TryParse(txtPageNo.Text, out pageNo))
            {
                prvReport.PageNo = Math.Max(1, Math.Min(pageNo, prvReport.PageCount));
            }
            this.UpdateToolbar();
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            prvReport.ZoomOut();
            this.OnUserZoomed();
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            prvReport.ZoomIn();
            this.OnUserZoomed();
        }

        private void btnZoom_Click(object sender, EventArgs e)
        {
            ctmZoom.Show(btnZoom, 0, btnZoom.Height);
        }

        /// <summary>
        /// Menu item tags select the mode: "W" is page width, "P" is whole page, and numeric tags
        /// such as "125" become that percentage. Any other tag is ignored.
        /// </summary>
        private void mnuZoom_Click(object sender, EventArgs e)
        {
            string tag = (sender as ToolStripItem) == null ? null : ((ToolStripItem)sender).Tag as string;
            if (tag == "W")
            {
                this.SetZoomMode(ZoomPageWidth);
                return;
            }
            if (tag == "P")
            {
                this.SetZoomMode(ZoomWholePage);
                return;
            }

            int percent;
            if (int.TryParse(tag, out percent)) this.SetZoomMode(percent);
        }

        private void btnFitWidth_Click(object sender, EventArgs e)
        {
            this.SetZoomMode(ZoomPageWidth);
        }

        private void btnFitPage_Click(object sender, EventArgs e)
        {
            this.SetZoomMode(ZoomWholePage);
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                this.PerformSearch();
            }
        }

        private void prvReport_PageChanged(object sender, EventArgs e)
        {
            this.UpdateToolbar();
        }

        private void btnRetry_Click(object sender, EventArgs e)
        {
            if (this.RetryRequested != null) this.RetryRequested(this, EventArgs.Empty);
        }

        private void pnlState_Resize(object sender, EventArgs e)
        {
            this.LayoutState();
        }

        /// <summary>
        /// Draws a one-pixel bottom border across the toolbar's width in the same color as the
        /// separators.
        /// </summary>
        private void pnlToolbar_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.FromArgb(226, 232, 240)))
            {
                e.Graphics.DrawLine(pen, 0, pnlToolbar.Height - 1, pnlToolbar.Width, pnlToolbar.Height - 1);
            }
        }

        // Capture the prepared report plus this host's canonical toolbar.
        public Bitmap RenderToBitmap(int width = 0, int height = 0)
        {
            int w = width > 0 ? width : Math.Max(200, this.ClientSize.Width);
            int h = height > 0 ? height : Math.Max(200, this.ClientSize.Height);
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(this.BackColor);

                int toolbarHeight = Math.Max(36, pnlToolbar.Height);
                using (SolidBrush tb = new SolidBrush(Color.White))
                {
                    g.FillRectangle(tb, 0, 0, w, toolbarHeight);
                }
                using (Pen border = new Pen(Color.FromArgb(226, 232, 240), 1f))
                {
                    g.DrawLine(border, 0, toolbarHeight - 1, w, toolbarHeight - 1);
                }

                // Children are positioned relative to flpNav, so its location is added; the search
                // box sits directly in the toolbar panel at the top-left of this control and uses
                // its own coordinates.
                Point navDest = flpNav.Location;
                foreach (Control child in flpNav.Controls)
                {
                    if (child.IsDisposed || child.Width <= 0 || child.Height <= 0) continue;
                    int dx = navDest.X + child.Left;
                    int dy = navDest.Y + child.Top;
                    try
                    {
                        using (Bitmap item = new Bitmap(child.Width, child.Height))
                        {
                            child.DrawToBitmap(item, new Rectangle(0, 0, child.Width, child.Height));
                            g.DrawImage(item, dx, dy);
                        }
                    }
                    catch { }
                }

                if (!txtSearch.IsDisposed && txtSearch.Width > 0 && txtSearch.Height > 0)
                {
                    try
                    {
                        using (Bitmap item = new Bitmap(txtSearch.Width, txtSearch.Height))
                        {
                            txtSearch.DrawToBitmap(item, new Rectangle(0, 0, txtSearch.Width, txtSearch.Height));
                            g.DrawImage(item, txtSearch.Left, txtSearch.Top);
                        }
                    }
                    catch { }
                }

                Rectangle contentBounds = new Rectangle(0, toolbarHeight, w, h - toolbarHeight);
                prvReport.DrawToGraphics(g, contentBounds, prvReport.AutoScrollPosition);
            }
            return bmp;
        }
        /// <summary>
        /// Default button flags shown when the host does not set Buttons.
        /// </summary>
        private PreviewButtons buttons = PreviewButtons.Print | PreviewButtons.Save | PreviewButtons.Email
            | PreviewButtons.Find | PreviewButtons.Outline | PreviewButtons.PageSetup | PreviewButtons.Watermark
            | PreviewButtons.Navigator | PreviewButtons.Close | PreviewButtons.Zoom | PreviewButtons.CopyPage
            | PreviewButtons.DeletePage;

        /// <summary>
        /// Maps each flag to its controls, and shows each separator only when at least one control
        /// in its group is visible. Copy Page and Delete Page both follow the Edit flag. The
        /// separator before the zoom group needs zoom and at least one of navigator or close.
        /// </summary>
        private void ApplyButtonVisibility()
        {
            bool printVisible = (this.buttons & PreviewButtons.Print) != 0;
            bool saveVisible = (this.buttons & PreviewButtons.Save) != 0;
            bool emailVisible = (this.buttons & PreviewButtons.Email) != 0;
            bool findVisible = (this.buttons & PreviewButtons.Find) != 0;
            btnPrint.Visible = printVisible;
            btnSave.Visible = saveVisible;
            btnEmail.Visible = emailVisible;
            btnFind.Visible = findVisible;
            pnlSepActions.Visible = printVisible || saveVisible || emailVisible || findVisible;

            bool outlineVisible = (this.buttons & PreviewButtons.Outline) != 0;
            bool pageSetupVisible = (this.buttons & PreviewButtons.PageSetup) != 0;
            bool watermarkVisible = (this.buttons & PreviewButtons.Watermark) != 0;
            btnOutline.Visible = outlineVisible;
            btnPageSetup.Visible = pageSetupVisible;
            btnCopyPage.Visible = (this.buttons & PreviewButtons.Edit) != 0;
            btnDeletePage.Visible = (this.buttons & PreviewButtons.Edit) != 0;
            btnWatermark.Visible = watermarkVisible;
            pnlSepNav.Visible = outlineVisible || pageSetupVisible || (this.buttons & PreviewButtons.Edit) != 0 || watermarkVisible;

            bool navVisible = (this.buttons & PreviewButtons.Navigator) != 0;
            btnFirst.Visible = navVisible;
            btnPrev.Visible = navVisible;
            txtPageNo.Visible = navVisible;
            lblPageCount.Visible = navVisible;
            btnNext.Visible = navVisible;
            btnLast.Visible = navVisible;

            bool closeVisible = (this.buttons & PreviewButtons.Close) != 0;
            btnClose.Visible = closeVisible;
            pnlSepClose.Visible = closeVisible;

            pnlSep1.Visible = (navVisible || closeVisible) && (this.buttons & PreviewButtons.Zoom) != 0;
            bool zoomVisible = (this.buttons & PreviewButtons.Zoom) != 0;
            btnFitWidth.Visible = zoomVisible;
            btnFitPage.Visible = zoomVisible;
            btnZoomOut.Visible = zoomVisible;
            btnZoom.Visible = zoomVisible;
            btnZoomIn.Visible = zoomVisible;
            txtSearch.Visible = (this.buttons & PreviewButtons.Find) != 0;
        }

        private void btnOutline_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Appends the page currently shown to the end of the prepared pages, then refreshes the
        /// canvas layout and the page count. Errors are only logged.
        /// </summary>
        private void btnCopyPage_Click(object sender, EventArgs e)
        {
            Report report = prvReport.Report;
            if (report == null || report.PreparedPages == null || report.PreparedPages.Count <= 0) return;

            int pageIndex = prvReport.PageNo - 1;
            if (pageIndex < 0 || pageIndex >= report.PreparedPages.Count) return;

            try
            {
                ReportPage page = report.PreparedPages.GetPage(pageIndex);
                report.PreparedPages.AddPage(page);
                prvReport.RefreshLayout();
                this.UpdateToolbar();
            }
            catch (Exception ex)
            {
                log.Warn("Copy page failed: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Refuses to act with one page or fewer, matching the toolbar rule that disables this
        /// button, so at least one page always remains.
        /// </summary>
        private void btnDeletePage_Click(object sender, EventArgs e)
        {
            Report report = prvReport.Report;
            if (report == null || report.PreparedPages == null || report.PreparedPages.Count <= 1) return;

            int pageIndex = prvReport.PageNo - 1;
            if (pageIndex < 0 || pageIndex >= report.PreparedPages.Count) return;

            try
            {
                report.PreparedPages.RemovePage(pageIndex);
                prvReport.RefreshLayout();
                this.UpdateToolbar();
            }
            catch (Exception ex)
            {
                log.Warn("Delete page failed: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Closes the form that contains this control, if any; the control itself does not dispose
        /// the report here, since that happens when the form disposes its controls.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Form form = this.FindForm();
            if (form != null) form.Close();
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            if (!txtSearch.Visible) txtSearch.Visible = true;
            txtSearch.Focus();
            txtSearch.Select();
        }

        /// <summary>
        /// Without a PrintClick handler, prints through the system print dialog. Example: choosing
        /// pages 2 to 5 passes "2-5", while "All" passes null so every page prints.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (PrintClick != null)
            {
                PrintClick(this, EventArgs.Empty);
            }
            else
            {
                if (!HasReport) return;
                using (var pd = new PrintDialog())
                {
                    pd.AllowSomePages = true;
                    pd.ShowHelp = true;
                    if (pd.ShowDialog() == DialogResult.OK)
                    {
                        // A page range picked in the dialog ("Pages" from/to) prints those pages only.
                        ReportPrinter.Print(this.Report, pd.PrinterSettings.PrinterName, pd.PrinterSettings.Copies,
                            pageNumbers: pd.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages ? pd.PrinterSettings.FromPage + "-" + pd.PrinterSettings.ToPage : null);
                    }
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            ctmSave.Show(btnSave, 0, btnSave.Height);
        }

        /// <summary>
        /// Opens the exported file with its associated application through the shell; a missing
        /// path is ignored and launch failures are only logged.
        /// </summary>
        private static void OpenExportedFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath)) return;
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                log.Warn("Open exported file failed ({0}): {1}", filePath, ex.Message);
            }
        }

        /// <summary>
        /// Exports to PDF using the report's name as the default file name, or "BaoCao" when it is
        /// empty, then notifies the user and opens the file.
        /// </summary>
        private void mnuSavePdf_Click(object sender, EventArgs e)
        {
            if (!HasReport) return;
            using (var saveDlg = new SaveFileDialog())
            {
                saveDlg.Filter = "Tệp PDF (*.pdf)|*.pdf";
                saveDlg.FileName = (string.IsNullOrEmpty(Report.ReportInfo.Name) ? "BaoCao" : Report.ReportInfo.Name) + ".pdf";
                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    using (var pdfExport = new FastReport.Export.Pdf.PDFExport())
                    {
                        Report.Export(pdfExport, saveDlg.FileName);
                    }
                    Views.Msg.Notify("Đã xuất file PDF thành công: " + System.IO.Path.GetFileName(saveDlg.FileName), "Xuất báo cáo");
                    OpenExportedFile(saveDlg.FileName);
                }
            }
        }

        private void mnuSaveExcel_Click(object sender, EventArgs e)
        {
            if (!HasReport) return;
            using (var saveDlg = new SaveFileDialog())
            {
                saveDlg.Filter = "Bảng tính Excel (*.xlsx)|*.xlsx";
                saveDlg.FileName = (string.IsNullOrEmpty(Report.ReportInfo.Name) ? "BaoCao" : Report.ReportInfo.Name) + ".xlsx";
                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    using (var excelExport = new FastReport.Export.OoXML.Excel2007Export())
                    {
                        // FileMode.Create overwrites an existing file of the same name; the save
                        // dialog is what asks the user first.
                        using (var fs = new System.IO.FileStream(saveDlg.FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                        {
                            Report.Export(excelExport, fs);
                        }
                    }
                    Views.Msg.Notify("Đã xuất file Excel thành công: " + System.IO.Path.GetFileName(saveDlg.FileName), "Xuất báo cáo");
                    OpenExportedFile(saveDlg.FileName);
                }
            }
        }

        /// <summary>
        /// Saves only the current page, rendered at scale 1.0. A name ending in ".jpg" is saved as
        /// JPEG and any other as PNG; a null render returns early without a notice.
        /// </summary>
        private void mnuSaveImage_Click(object sender, EventArgs e)
        {
            if (!HasReport) return;
            using (var saveDlg = new SaveFileDialog())
            {
                saveDlg.Filter = "Hình ảnh PNG (*.png)|*.png|Hình ảnh JPEG (*.jpg)|*.jpg";
                saveDlg.FileName = (string.IsNullOrEmpty(Report.ReportInfo.Name) ? "TrangIn" : Report.ReportInfo.Name) + ".png";
                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    using (Bitmap bmp = prvReport.RenderPageToBitmap(prvReport.PageNo - 1, 1.0f))
                    {
                        if (bmp == null) return;
                        System.Drawing.Imaging.ImageFormat fmt = saveDlg.FileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase)
                            ? System.Drawing.Imaging.ImageFormat.Jpeg
                            : System.Drawing.Imaging.ImageFormat.Png;
                        bmp.Save(saveDlg.FileName, fmt);
                    }
                    Views.Msg.Notify("Đã xuất hình ảnh thành công: " + System.IO.Path.GetFileName(saveDlg.FileName), "Xuất báo cáo");
                    OpenExportedFile(saveDlg.FileName);
                }
            }
        }

        private void btnEmail_Click(object sender, EventArgs e)
        {
            if (EmailClick != null)
            {
                EmailClick(this, EventArgs.Empty);
            }
            else
            {
                Views.Msg.Info("Tính năng gửi email có thể sử dụng trực tiếp trên hộp thoại báo cáo.", "");
            }
        }

        private void btnPageSetup_Click(object sender, EventArgs e)
        {
            if (PageSetupClick != null)
            {
                PageSetupClick(this, EventArgs.Empty);
            }
            else
            {
                ctmPageSetup.Show(btnPageSetup, 0, btnPageSetup.Height);
            }
        }

        /// <summary>
        /// Applies the paper size from the menu tag to every template page: "A5" gives 11, any
        /// other tag 9. Then it re-prepares the report, because prepared pages keep the old size,
        /// and refreshes layout and zoom to match the new page dimensions.
        /// </summary>
        private void mnuPaperSize_Click(object sender, EventArgs e)
        {
            if (!HasReport) return;
            string tag = (sender as ToolStripMenuItem) == null ? null : ((ToolStripMenuItem)sender).Tag as string;
            int paperSize = (tag == "A5") ? 11 /* DMPAPER_A5 */ : 9 /* DMPAPER_A4 */;
            foreach (object pageObj in Report.Pages)
            {
                ReportPage rp = pageObj as ReportPage;
                if (rp != null)
                {
                    frmReport.ApplyPageSettings(rp, paperSize, null);
                }
            }
            Report.Prepare();
            prvReport.RefreshLayout();
            this.ApplyZoomMode();
            this.UpdateToolbar();
            prvReport.Invalidate();
        }

        /// <summary>
        /// Tag "L" selects landscape and any other tag portrait; the same re-prepare, layout and
        /// zoom refresh as for paper size follows.
        /// </summary>
        private void mnuOrient_Click(object sender, EventArgs e)
        {
            if (!HasReport) return;
            string tag = (sender as ToolStripMenuItem) == null ? null : ((ToolStripMenuItem)sender).Tag as string;
            bool landscape = (tag == "L");
            foreach (object pageObj in Report.Pages)
            {
                ReportPage rp = pageObj as ReportPage;
                if (rp != null)
                {
                    frmReport.ApplyPageSettings(rp, -1, landscape);
                }
            }
            Report.Prepare();
            prvReport.RefreshLayout();
            this.ApplyZoomMode();
            this.UpdateToolbar();
            prvReport.Invalidate();
        }

        private void btnWatermark_Click(object sender, EventArgs e)
        {
            ctmWatermark.Show(btnWatermark, 0, btnWatermark.Height);
        }

        /// <summary>
        /// "CUSTOM" asks for free text prefilled with the current watermark; an empty reply, which
        /// is also what a cancel gives, leaves it unchanged. Other items use their tag as the text,
        /// so the first item's empty tag clears the watermark.
        /// </summary>
        private void mnuWatermark_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnuSender = sender as ToolStripMenuItem;
            if (mnuSender == null) return;
            string tag = mnuSender.Tag as string;
            if (tag == "CUSTOM")
            {
                string val = Microsoft.VisualBasic.Interaction.InputBox("Nhập nội dung chữ mờ (Watermark):", "Hình mờ Watermark", prvReport.WatermarkText);
                if (!string.IsNullOrEmpty(val))
                    prvReport.WatermarkText = val.Trim();
            }
            else
            {
                prvReport.WatermarkText = tag ?? string.Empty;
            }
        }

        /// <summary>
        /// Bumping the counter first makes any RunAsync still waiting on its background thread
        /// treat its result as stale and dispose it instead of attaching it to a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.requestVersion++;
                this.ReleaseReportQuietly();

                if (this.components != null) this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Dispose-time variant of ReleaseReport: it does not touch the toolbar or the search text,
        /// and a single catch covers both clearing and disposing the report so disposal keeps
        /// going.
        /// </summary>
        private void ReleaseReportQuietly()
        {
            try
            {
                Report report = prvReport.Report;
                if (report != null)
                {
                    prvReport.Clear();
                    report.Dispose();
                }
            }
            catch (Exception ex)
            {
                log.Warn("Dispose report preview failed: {0}", ex.Message);
            }

            if (this.reportResource != null)
            {
                this.reportResource.Dispose();
                this.reportResource = null;
            }
        }

        /// <summary>
        /// Builds the control tree. Order matters: flpNav's child order sets the left-to-right
        /// toolbar order that ApplyToolbarStyles and RenderToBitmap walk, and the main controls are
        /// added state panel, canvas, then toolbar, so the last-added toolbar docks first at the
        /// top while the state panel and canvas share the remaining fill area with the state panel
        /// in front.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip1 = new ToolTip(this.components);
            this.pnlToolbar = new Panel();
            this.flpNav = new FlowLayoutPanel();
            this.btnPrint = new NormalButton();
            this.btnSave = new NormalButton();
            this.btnEmail = new NormalButton();
            this.btnFind = new NormalButton();
            this.pnlSepActions = new Panel();
            this.btnOutline = new NormalButton();
            this.btnPageSetup = new NormalButton();
            this.btnCopyPage = new NormalButton();
            this.btnDeletePage = new NormalButton();
            this.btnWatermark = new NormalButton();
            this.pnlSepNav = new Panel();
            this.btnFirst = new NormalButton();
            this.btnPrev = new NormalButton();
            this.txtPageNo = new TextEditor();
            this.lblPageCount = new Label();
            this.btnNext = new NormalButton();
            this.btnLast = new NormalButton();
            this.pnlSepClose = new Panel();
            this.btnClose = new NormalButton();
            this.pnlSep1 = new Panel();
            this.btnFitWidth = new NormalButton();
            this.btnFitPage = new NormalButton();
            this.btnZoomOut = new NormalButton();
            this.btnZoom = new NormalButton();
            this.btnZoomIn = new NormalButton();
            this.txtSearch = new ModernSearchBox();
            this.ctmSave = new FlatContextMenuStrip(this.components);
            this.mnuSavePdf = new IconMenuItem();
            this.mnuSaveExcel = new IconMenuItem();
            this.mnuSaveImage = new IconMenuItem();
            this.ctmPageSetup = new FlatContextMenuStrip(this.components);
            this.mnuPaperA4 = new ToolStripMenuItem();
            this.mnuPaperA5 = new ToolStripMenuItem();
            this.mnuPageSep = new ToolStripSeparator();
            this.mnuOrientPortrait = new ToolStripMenuItem();
            this.mnuOrientLandscape = new ToolStripMenuItem();
            this.ctmWatermark = new FlatContextMenuStrip(this.components);
            this.mnuWmNone = new ToolStripMenuItem();
            this.mnuWmDraft = new ToolStripMenuItem();
            this.mnuWmPaid = new ToolStripMenuItem();
            this.mnuWmConfidential = new ToolStripMenuItem();
            this.mnuWmCustom = new ToolStripMenuItem();
            this.ctmZoom = new FlatContextMenuStrip(this.components);
            this.mnuZoom50 = new ToolStripMenuItem();
            this.mnuZoom75 = new ToolStripMenuItem();
            this.mnuZoom100 = new ToolStripMenuItem();
            this.mnuZoom125 = new ToolStripMenuItem();
            this.mnuZoom150 = new ToolStripMenuItem();
            this.mnuZoom200 = new ToolStripMenuItem();
            this.mnuZoomSep = new ToolStripSeparator();
            this.mnuZoomWidth = new IconMenuItem();
            this.mnuZoomPage = new IconMenuItem();
            this.prvReport = new ReportCanvas();
            this.pnlState = new Panel();
            this.lblState = new SydaraLabel();
            this.btnRetry = new NormalButton();
            this.pnlToolbar.SuspendLayout();
            this.flpNav.SuspendLayout();
            this.ctmSave.SuspendLayout();
            this.ctmPageSetup.SuspendLayout();
            this.ctmWatermark.SuspendLayout();
            this.ctmZoom.SuspendLayout();
            this.pnlState.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlToolbar
            //
            this.pnlToolbar.BackColor = Color.White;
            this.pnlToolbar.Controls.Add(this.flpNav);
            this.pnlToolbar.Controls.Add(this.txtSearch);
            this.pnlToolbar.Dock = DockStyle.Top;
            this.pnlToolbar.Location = new Point(0, 0);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Padding = new Padding(6, 4, 8, 5);
            this.pnlToolbar.Size = new Size(800, 40);
            this.pnlToolbar.TabIndex = 0;
            this.pnlToolbar.Paint += new PaintEventHandler(this.pnlToolbar_Paint);
            //
            // flpNav
            //
            this.flpNav.Controls.Add(this.btnPrint);
            this.flpNav.Controls.Add(this.btnSave);
            this.flpNav.Controls.Add(this.btnEmail);
            this.flpNav.Controls.Add(this.btnFind);
            this.flpNav.Controls.Add(this.pnlSepActions);
            this.flpNav.Controls.Add(this.btnOutline);
            this.flpNav.Controls.Add(this.btnPageSetup);
            this.flpNav.Controls.Add(this.btnCopyPage);
            this.flpNav.Controls.Add(this.btnDeletePage);
            this.flpNav.Controls.Add(this.btnWatermark);
            this.flpNav.Controls.Add(this.pnlSepNav);
            this.flpNav.Controls.Add(this.btnFirst);
            this.flpNav.Controls.Add(this.btnPrev);
            this.flpNav.Controls.Add(this.txtPageNo);
            this.flpNav.Controls.Add(this.lblPageCount);
            this.flpNav.Controls.Add(this.btnNext);
            this.flpNav.Controls.Add(this.btnLast);
            this.flpNav.Controls.Add(this.pnlSepClose);
            this.flpNav.Controls.Add(this.btnClose);
            this.flpNav.Controls.Add(this.pnlSep1);
            this.flpNav.Controls.Add(this.btnFitWidth);
            this.flpNav.Controls.Add(this.btnFitPage);
            this.flpNav.Controls.Add(this.btnZoomOut);
            this.flpNav.Controls.Add(this.btnZoom);
            this.flpNav.Controls.Add(this.btnZoomIn);
            this.flpNav.Dock = DockStyle.Fill;
            this.flpNav.Location = new Point(6, 4);
            this.flpNav.Margin = new Padding(0);
            this.flpNav.Name = "flpNav";
            this.flpNav.Size = new Size(566, 31);
            this.flpNav.TabIndex = 0;
            this.flpNav.WrapContents = false;
            //
            // btnPrint
            //
            this.btnPrint.BackColor = Color.White;
            this.btnPrint.BorderColor = Color.Gainsboro;
            this.btnPrint.BorderRadius = 4;
            this.btnPrint.BorderSize = 0;
            this.btnPrint.FlatStyle = FlatStyle.Flat;
            this.btnPrint.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnPrint.ForeColor = Color.FromArgb(30, 41, 59);
            this.btnPrint.IconChar = IconChar.None;
            this.btnPrint.IconFont = IconFont.Auto;
            this.btnPrint.IconSize = 16;
            this.btnPrint.Image = ReportIcons.Print;
            this.btnPrint.Kind = ButtonKind.None;
            this.btnPrint.Margin = new Padding(0, 1, 2, 0);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Padding = new Padding(1);
            this.btnPrint.Size = new Size(68, 26);
            this.btnPrint.TabIndex = 0;
            this.btnPrint.Text = "Print";
            this.btnPrint.Variant = ButtonVariant.Ghost;
            this.toolTip1.SetToolTip(this.btnPrint, "In ấn (Print)");
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            //
            // btnSave
            //
            this.btnSave.BackColor = Color.White;
            this.btnSave.BorderColor = Color.Gainsboro;
            this.btnSave.BorderRadius = 4;
            this.btnSave.BorderSize = 0;
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForeColor = Color.FromArgb(30, 41, 59);
            this.btnSave.IconChar = IconChar.None;
            this.btnSave.IconFont = IconFont.Auto;
            this.btnSave.IconSize = 16;
            this.btnSave.Image = ReportIcons.Save;
            this.btnSave.Kind = ButtonKind.None;
            this.btnSave.Margin = new Padding(0, 1, 2, 0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new Padding(1);
            this.btnSave.Size = new Size(76, 26);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save ▾";
            this.btnSave.Variant = ButtonVariant.Ghost;
            this.toolTip1.SetToolTip(this.btnSave, "Lưu / Xuất file (PDF, Excel, Ảnh...)");
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            //
            // btnEmail
            //
            this.btnEmail.BackColor = Color.White;
            this.btnEmail.BorderColor = Color.Gainsboro;
            this.btnEmail.BorderRadius = 4;
            this.btnEmail.BorderSize = 1;
            this.btnEmail.FlatStyle = FlatStyle.Flat;
            this.btnEmail.IconChar = IconChar.None;
            this.btnEmail.IconFont = IconFont.Auto;
            this.btnEmail.IconSize = 16;
            this.btnEmail.Image = ReportIcons.Email;
            this.btnEmail.Kind = ButtonKind.None;
            this.btnEmail.Margin = new Padding(0, 1, 2, 0);
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Padding = new Padding(1);
            this.btnEmail.Size = new Size(28, 28);
            this.btnEmail.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnEmail, "Gửi Email");
            this.btnEmail.UseThemeColor = true;
            this.btnEmail.UseVisualStyleBackColor = false;
            this.btnEmail.Click += new EventHandler(this.btnEmail_Click);
            //
            // btnFind
            //
            this.btnFind.BackColor = Color.White;
            this.btnFind.BorderColor = Color.Gainsboro;
            this.btnFind.BorderRadius = 4;
            this.btnFind.BorderSize = 1;
            this.btnFind.FlatStyle = FlatStyle.Flat;
            this.btnFind.IconChar = IconChar.None;
            this.btnFind.IconFont = IconFont.Auto;
            this.btnFind.IconSize = 16;
            this.btnFind.Image = ReportIcons.Find;
            this.btnFind.Kind = ButtonKind.None;
            this.btnFind.Margin = new Padding(0, 1, 2, 0);
            this.btnFind.Name = "btnFind";
            this.btnFind.Padding = new Padding(1);
            this.btnFind.Size = new Size(28, 28);
            this.btnFind.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnFind, "Tìm kiếm trong báo cáo (Find)");
            this.btnFind.UseThemeColor = true;
            this.btnFind.UseVisualStyleBackColor = false;
            this.btnFind.Click += new EventHandler(this.btnFind_Click);
            //
            // pnlSepActions
            //
            this.pnlSepActions.BackColor = Color.FromArgb(226, 232, 240);
            this.pnlSepActions.Margin = new Padding(4, 3, 4, 0);
            this.pnlSepActions.Name = "pnlSepActions";
            this.pnlSepActions.Size = new Size(1, 22);
            this.pnlSepActions.TabIndex = 4;
            //
            // btnOutline
            //
            this.btnOutline.BackColor = Color.White;
            this.btnOutline.BorderColor = Color.Gainsboro;
            this.btnOutline.BorderRadius = 4;
            this.btnOutline.BorderSize = 1;
            this.btnOutline.FlatStyle = FlatStyle.Flat;
            this.btnOutline.IconChar = IconChar.None;
            this.btnOutline.IconFont = IconFont.Auto;
            this.btnOutline.IconSize = 16;
            this.btnOutline.Image = ReportIcons.Outline;
            this.btnOutline.Kind = ButtonKind.None;
            this.btnOutline.Margin = new Padding(0, 1, 2, 0);
            this.btnOutline.Name = "btnOutline";
            this.btnOutline.Padding = new Padding(1);
            this.btnOutline.Size = new Size(28, 28);
            this.btnOutline.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnOutline, "Cây cấu trúc báo cáo (Outline)");
            this.btnOutline.UseThemeColor = true;
            this.btnOutline.UseVisualStyleBackColor = false;
            this.btnOutline.Click += new EventHandler(this.btnOutline_Click);
            //
            // btnPageSetup
            //
            this.btnPageSetup.BackColor = Color.White;
            this.btnPageSetup.BorderColor = Color.Gainsboro;
            this.btnPageSetup.BorderRadius = 4;
            this.btnPageSetup.BorderSize = 1;
            this.btnPageSetup.FlatStyle = FlatStyle.Flat;
            this.btnPageSetup.IconChar = IconChar.None;
            this.btnPageSetup.IconFont = IconFont.Auto;
            this.btnPageSetup.IconSize = 16;
            this.btnPageSetup.Image = ReportIcons.PageSetup;
            this.btnPageSetup.Kind = ButtonKind.None;
            this.btnPageSetup.Margin = new Padding(0, 1, 2, 0);
            this.btnPageSetup.Name = "btnPageSetup";
            this.btnPageSetup.Padding = new Padding(1);
            this.btnPageSetup.Size = new Size(28, 28);
            this.btnPageSetup.TabIndex = 6;
            this.toolTip1.SetToolTip(this.btnPageSetup, "Cài đặt trang (Khổ giấy, Hướng in)");
            this.btnPageSetup.UseThemeColor = true;
            this.btnPageSetup.UseVisualStyleBackColor = false;
            this.btnPageSetup.Click += new EventHandler(this.btnPageSetup_Click);
            //
            // btnCopyPage
            //
            this.btnCopyPage.BackColor = Color.White;
            this.btnCopyPage.BorderColor = Color.Gainsboro;
            this.btnCopyPage.BorderRadius = 4;
            this.btnCopyPage.BorderSize = 1;
            this.btnCopyPage.FlatStyle = FlatStyle.Flat;
            this.btnCopyPage.IconChar = IconChar.None;
            this.btnCopyPage.IconFont = IconFont.Auto;
            this.btnCopyPage.IconSize = 16;
            this.btnCopyPage.Image = ReportIcons.CopyPage;
            this.btnCopyPage.Kind = ButtonKind.None;
            this.btnCopyPage.Margin = new Padding(0, 1, 2, 0);
            this.btnCopyPage.Name = "btnCopyPage";
            this.btnCopyPage.Padding = new Padding(1);
            this.btnCopyPage.Size = new Size(28, 28);
            this.btnCopyPage.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnCopyPage, "Sao chép trang (Copy Page)");
            this.btnCopyPage.UseThemeColor = true;
            this.btnCopyPage.UseVisualStyleBackColor = false;
            this.btnCopyPage.Click += new EventHandler(this.btnCopyPage_Click);
            //
            // btnDeletePage
            //
            this.btnDeletePage.BackColor = Color.White;
            this.btnDeletePage.BorderColor = Color.Gainsboro;
            this.btnDeletePage.BorderRadius = 4;
            this.btnDeletePage.BorderSize = 1;
            this.btnDeletePage.FlatStyle = FlatStyle.Flat;
            this.btnDeletePage.IconChar = IconChar.None;
            this.btnDeletePage.IconFont = IconFont.Auto;
            this.btnDeletePage.IconSize = 16;
            this.btnDeletePage.Image = ReportIcons.DeletePage;
            this.btnDeletePage.Kind = ButtonKind.None;
            this.btnDeletePage.Margin = new Padding(0, 1, 2, 0);
            this.btnDeletePage.Name = "btnDeletePage";
            this.btnDeletePage.Padding = new Padding(1);
            this.btnDeletePage.Size = new Size(28, 28);
            this.btnDeletePage.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnDeletePage, "Xóa trang (Delete Page)");
            this.btnDeletePage.UseThemeColor = true;
            this.btnDeletePage.UseVisualStyleBackColor = false;
            this.btnDeletePage.Click += new EventHandler(this.btnDeletePage_Click);
            //
            // btnWatermark
            //
            this.btnWatermark.BackColor = Color.White;
            this.btnWatermark.BorderColor = Color.Gainsboro;
            this.btnWatermark.BorderRadius = 4;
            this.btnWatermark.BorderSize = 1;
            this.btnWatermark.FlatStyle = FlatStyle.Flat;
            this.btnWatermark.IconChar = IconChar.None;
            this.btnWatermark.IconFont = IconFont.Auto;
            this.btnWatermark.IconSize = 16;
            this.btnWatermark.Image = ReportIcons.Watermark;
            this.btnWatermark.Kind = ButtonKind.None;
            this.btnWatermark.Margin = new Padding(0, 1, 2, 0);
            this.btnWatermark.Name = "btnWatermark";
            this.btnWatermark.Padding = new Padding(1);
            this.btnWatermark.Size = new Size(28, 28);
            this.btnWatermark.TabIndex = 6;
            this.toolTip1.SetToolTip(this.btnWatermark, "Chèn hình mờ (Watermark)");
            this.btnWatermark.UseThemeColor = true;
            this.btnWatermark.UseVisualStyleBackColor = false;
            this.btnWatermark.Click += new EventHandler(this.btnWatermark_Click);
            //
            // pnlSepNav
            //
            this.pnlSepNav.BackColor = Color.FromArgb(226, 232, 240);
            this.pnlSepNav.Margin = new Padding(4, 3, 4, 0);
            this.pnlSepNav.Name = "pnlSepNav";
            this.pnlSepNav.Size = new Size(1, 22);
            this.pnlSepNav.TabIndex = 7;
            //
            // btnFirst
            //
            this.btnFirst.BackColor = Color.White;
            this.btnFirst.BorderColor = Color.Gainsboro;
            this.btnFirst.BorderRadius = 4;
            this.btnFirst.BorderSize = 1;
            this.btnFirst.FlatStyle = FlatStyle.Flat;
            this.btnFirst.IconChar = IconChar.None;
            this.btnFirst.IconFont = IconFont.Auto;
            this.btnFirst.IconSize = 16;
            this.btnFirst.Image = ReportIcons.First;
            this.btnFirst.Kind = ButtonKind.None;
            this.btnFirst.Margin = new Padding(0, 1, 2, 0);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Padding = new Padding(1);
            this.btnFirst.Size = new Size(26, 28);
            this.btnFirst.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnFirst, "Trang đầu");
            this.btnFirst.UseThemeColor = true;
            this.btnFirst.UseVisualStyleBackColor = false;
            this.btnFirst.Click += new EventHandler(this.btnFirst_Click);
            //
            // btnPrev
            //
            this.btnPrev.BackColor = Color.White;
            this.btnPrev.BorderColor = Color.Gainsboro;
            this.btnPrev.BorderRadius = 4;
            this.btnPrev.BorderSize = 1;
            this.btnPrev.FlatStyle = FlatStyle.Flat;
            this.btnPrev.IconChar = IconChar.None;
            this.btnPrev.IconFont = IconFont.Auto;
            this.btnPrev.IconSize = 16;
            this.btnPrev.Image = ReportIcons.Prior;
            this.btnPrev.Kind = ButtonKind.None;
            this.btnPrev.Margin = new Padding(0, 1, 4, 0);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Padding = new Padding(1);
            this.btnPrev.Size = new Size(26, 28);
            this.btnPrev.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnPrev, "Trang trước");
            this.btnPrev.UseThemeColor = true;
            this.btnPrev.UseVisualStyleBackColor = false;
            this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
            //
            // txtPageNo
            //
            this.txtPageNo.aaLabelWidth = 0;
            this.txtPageNo.aaMultiline = false;
            this.txtPageNo.aaTextAlign = HorizontalAlignment.Center;
            this.txtPageNo.BackColor = Color.White;
            this.txtPageNo.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtPageNo.Label = "";
            this.txtPageNo.LabelHorizontal = false;
            this.txtPageNo.Margin = new Padding(0, 2, 4, 0);
            this.txtPageNo.MaxLength = 6;
            this.txtPageNo.Name = "txtPageNo";
            this.txtPageNo.Size = new Size(42, 26);
            this.txtPageNo.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txtPageNo, "Nhập số trang rồi nhấn Enter");
            this.txtPageNo.aaKeyDown += new aaKeyDownHandler(this.txtPageNo_aaKeyDown);
            //
            // lblPageCount
            //
            this.lblPageCount.AutoSize = true;
            this.lblPageCount.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPageCount.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblPageCount.Margin = new Padding(0, 7, 4, 0);
            this.lblPageCount.Name = "lblPageCount";
            this.lblPageCount.Size = new Size(35, 17);
            this.lblPageCount.TabIndex = 11;
            this.lblPageCount.Text = "of 0";
            //
            // btnNext
            //
            this.btnNext.BackColor = Color.White;
            this.btnNext.BorderColor = Color.Gainsboro;
            this.btnNext.BorderRadius = 4;
            this.btnNext.BorderSize = 1;
            this.btnNext.FlatStyle = FlatStyle.Flat;
            this.btnNext.IconChar = IconChar.None;
            this.btnNext.IconFont = IconFont.Auto;
            this.btnNext.IconSize = 16;
            this.btnNext.Image = ReportIcons.Next;
            this.btnNext.Kind = ButtonKind.None;
            this.btnNext.Margin = new Padding(0, 1, 2, 0);
            this.btnNext.Name = "btnNext";
            this.btnNext.Padding = new Padding(1);
            this.btnNext.Size = new Size(26, 28);
            this.btnNext.TabIndex = 12;
            this.toolTip1.SetToolTip(this.btnNext, "Trang sau");
            this.btnNext.UseThemeColor = true;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            //
            // btnLast
            //
            this.btnLast.BackColor = Color.White;
            this.btnLast.BorderColor = Color.Gainsboro;
            this.btnLast.BorderRadius = 4;
            this.btnLast.BorderSize = 1;
            this.btnLast.FlatStyle = FlatStyle.Flat;
            this.btnLast.IconChar = IconChar.None;
            this.btnLast.IconFont = IconFont.Auto;
            this.btnLast.IconSize = 16;
            this.btnLast.Image = ReportIcons.Last;
            this.btnLast.Kind = ButtonKind.None;
            this.btnLast.Margin = new Padding(0, 1, 2, 0);
            this.btnLast.Name = "btnLast";
            this.btnLast.Padding = new Padding(1);
            this.btnLast.Size = new Size(26, 28);
            this.btnLast.TabIndex = 13;
            this.toolTip1.SetToolTip(this.btnLast, "Trang cuối");
            this.btnLast.UseThemeColor = true;
            this.btnLast.UseVisualStyleBackColor = false;
            this.btnLast.Click += new EventHandler(this.btnLast_Click);
            //
            // pnlSepClose
            //
            this.pnlSepClose.BackColor = Color.FromArgb(226, 232, 240);
            this.pnlSepClose.Margin = new Padding(4, 3, 4, 0);
            this.pnlSepClose.Name = "pnlSepClose";
            this.pnlSepClose.Size = new Size(1, 22);
            this.pnlSepClose.TabIndex = 14;
            //
            // btnClose
            //
            this.btnClose.BackColor = Color.White;
            this.btnClose.BorderColor = Color.Gainsboro;
            this.btnClose.BorderRadius = 4;
            this.btnClose.BorderSize = 1;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.IconChar = IconChar.None;
            this.btnClose.IconFont = IconFont.Auto;
            this.btnClose.IconSize = 16;
            this.btnClose.Kind = ButtonKind.None;
            this.btnClose.Margin = new Padding(0, 1, 2, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Padding = new Padding(4, 1, 4, 1);
            this.btnClose.Size = new Size(58, 28);
            this.btnClose.TabIndex = 15;
            this.btnClose.Text = "Close";
            this.btnClose.TextAlign = ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.btnClose, "Đóng xem trước (Close)");
            this.btnClose.UseThemeColor = true;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            //
            // pnlSep1
            //
            this.pnlSep1.BackColor = Color.FromArgb(226, 232, 240);
            this.pnlSep1.Margin = new Padding(6, 3, 6, 0);
            this.pnlSep1.Name = "pnlSep1";
            this.pnlSep1.Size = new Size(1, 22);
            this.pnlSep1.TabIndex = 14;
            //
            // btnFitWidth
            //
            this.btnFitWidth.BackColor = Color.White;
            this.btnFitWidth.BorderColor = Color.Gainsboro;
            this.btnFitWidth.BorderRadius = 4;
            this.btnFitWidth.BorderSize = 1;
            this.btnFitWidth.FlatStyle = FlatStyle.Flat;
            this.btnFitWidth.IconChar = IconChar.None;
            this.btnFitWidth.IconFont = IconFont.Auto;
            this.btnFitWidth.IconSize = 16;
            this.btnFitWidth.Image = ReportIcons.ZoomPageWidth;
            this.btnFitWidth.Kind = ButtonKind.None;
            this.btnFitWidth.Margin = new Padding(0, 1, 2, 0);
            this.btnFitWidth.Name = "btnFitWidth";
            this.btnFitWidth.Padding = new Padding(1);
            this.btnFitWidth.Size = new Size(28, 28);
            this.btnFitWidth.TabIndex = 15;
            this.toolTip1.SetToolTip(this.btnFitWidth, "Vừa chiều rộng (Page Width)");
            this.btnFitWidth.UseThemeColor = true;
            this.btnFitWidth.UseVisualStyleBackColor = false;
            this.btnFitWidth.Click += new EventHandler(this.btnFitWidth_Click);
            //
            // btnFitPage
            //
            this.btnFitPage.BackColor = Color.White;
            this.btnFitPage.BorderColor = Color.Gainsboro;
            this.btnFitPage.BorderRadius = 4;
            this.btnFitPage.BorderSize = 1;
            this.btnFitPage.FlatStyle = FlatStyle.Flat;
            this.btnFitPage.IconChar = IconChar.None;
            this.btnFitPage.IconFont = IconFont.Auto;
            this.btnFitPage.IconSize = 16;
            this.btnFitPage.Image = ReportIcons.ZoomWholePage;
            this.btnFitPage.Kind = ButtonKind.None;
            this.btnFitPage.Margin = new Padding(0, 1, 2, 0);
            this.btnFitPage.Name = "btnFitPage";
            this.btnFitPage.Padding = new Padding(1);
            this.btnFitPage.Size = new Size(28, 28);
            this.btnFitPage.TabIndex = 16;
            this.toolTip1.SetToolTip(this.btnFitPage, "Xem cả trang (Whole Page)");
            this.btnFitPage.UseThemeColor = true;
            this.btnFitPage.UseVisualStyleBackColor = false;
            this.btnFitPage.Click += new EventHandler(this.btnFitPage_Click);
            //
            // btnZoomOut
            //
            this.btnZoomOut.BackColor = Color.White;
            this.btnZoomOut.BorderColor = Color.Gainsboro;
            this.btnZoomOut.BorderRadius = 4;
            this.btnZoomOut.BorderSize = 1;
            this.btnZoomOut.FlatStyle = FlatStyle.Flat;
            this.btnZoomOut.IconChar = IconChar.MagnifyingGlassMinus;
            this.btnZoomOut.IconFont = IconFont.Auto;
            this.btnZoomOut.IconSize = 16;
            this.btnZoomOut.Kind = ButtonKind.None;
            this.btnZoomOut.Margin = new Padding(0, 1, 2, 0);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Padding = new Padding(1);
            this.btnZoomOut.Size = new Size(26, 28);
            this.btnZoomOut.TabIndex = 17;
            this.toolTip1.SetToolTip(this.btnZoomOut, "Thu nhỏ");
            this.btnZoomOut.UseThemeColor = true;
            this.btnZoomOut.UseVisualStyleBackColor = false;
            this.btnZoomOut.Click += new EventHandler(this.btnZoomOut_Click);
            //
            // btnZoom
            //
            this.btnZoom.BackColor = Color.White;
            this.btnZoom.BorderColor = Color.Gainsboro;
            this.btnZoom.BorderRadius = 4;
            this.btnZoom.BorderSize = 1;
            this.btnZoom.FlatStyle = FlatStyle.Flat;
            this.btnZoom.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnZoom.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnZoom.IconChar = IconChar.CaretDown;
            this.btnZoom.IconFont = IconFont.Auto;
            this.btnZoom.IconSize = 12;
            this.btnZoom.ImageAlign = ContentAlignment.MiddleRight;
            this.btnZoom.Kind = ButtonKind.None;
            this.btnZoom.Margin = new Padding(0, 1, 2, 0);
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.Padding = new Padding(3, 1, 3, 1);
            this.btnZoom.Size = new Size(64, 28);
            this.btnZoom.TabIndex = 18;
            this.btnZoom.Text = "100%";
            this.btnZoom.TextAlign = ContentAlignment.MiddleCenter;
            this.btnZoom.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.toolTip1.SetToolTip(this.btnZoom, "Chọn mức thu phóng");
            this.btnZoom.UseThemeColor = true;
            this.btnZoom.UseVisualStyleBackColor = false;
            this.btnZoom.Click += new EventHandler(this.btnZoom_Click);
            //
            // btnZoomIn
            //
            this.btnZoomIn.BackColor = Color.White;
            this.btnZoomIn.BorderColor = Color.Gainsboro;
            this.btnZoomIn.BorderRadius = 4;
            this.btnZoomIn.BorderSize = 1;
            this.btnZoomIn.FlatStyle = FlatStyle.Flat;
            this.btnZoomIn.IconChar = IconChar.MagnifyingGlassPlus;
            this.btnZoomIn.IconFont = IconFont.Auto;
            this.btnZoomIn.IconSize = 16;
            this.btnZoomIn.Kind = ButtonKind.None;
            this.btnZoomIn.Margin = new Padding(0, 1, 2, 0);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Padding = new Padding(1);
            this.btnZoomIn.Size = new Size(26, 28);
            this.btnZoomIn.TabIndex = 19;
            this.toolTip1.SetToolTip(this.btnZoomIn, "Phóng to");
            this.btnZoomIn.UseThemeColor = true;
            this.btnZoomIn.UseVisualStyleBackColor = false;
            this.btnZoomIn.Click += new EventHandler(this.btnZoomIn_Click);
            //
            // txtSearch
            //
            this.txtSearch.BackColor = Color.White;
            this.txtSearch.BorderRadius = 6;
            this.txtSearch.Dock = DockStyle.Right;
            this.txtSearch.Location = new Point(612, 4);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Padding = new Padding(8, 6, 28, 4);
            this.txtSearch.PlaceholderText = "Tìm trong báo cáo...";
            this.txtSearch.Size = new Size(180, 31);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.KeyDown += new KeyEventHandler(this.txtSearch_KeyDown);
            //
            // ctmSave
            //
            this.ctmSave.FlatMenuButtonOwner = false;
            this.ctmSave.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctmSave.UseCustomStyle = false;
            this.ctmSave.Items.AddRange(new ToolStripItem[] {
                this.mnuSavePdf,
                this.mnuSaveExcel,
                this.mnuSaveImage});
            this.ctmSave.Name = "ctmSave";
            this.ctmSave.Size = new Size(225, 76);
            //
            // mnuSavePdf
            //
            this.mnuSavePdf.IconChar = IconChar.FilePdf;
            this.mnuSavePdf.IconColor = Color.Firebrick;
            this.mnuSavePdf.IconFont = IconFont.Auto;
            this.mnuSavePdf.IconSize = 16;
            this.mnuSavePdf.Name = "mnuSavePdf";
            this.mnuSavePdf.Size = new Size(224, 22);
            this.mnuSavePdf.Text = "Tệp Adobe PDF (*.pdf)...";
            this.mnuSavePdf.Click += new EventHandler(this.mnuSavePdf_Click);
            //
            // mnuSaveExcel
            //
            this.mnuSaveExcel.IconChar = IconChar.FileExcel;
            this.mnuSaveExcel.IconColor = Color.SeaGreen;
            this.mnuSaveExcel.IconFont = IconFont.Auto;
            this.mnuSaveExcel.IconSize = 16;
            this.mnuSaveExcel.Name = "mnuSaveExcel";
            this.mnuSaveExcel.Size = new Size(224, 22);
            this.mnuSaveExcel.Text = "Bảng tính Excel (*.xlsx)...";
            this.mnuSaveExcel.Click += new EventHandler(this.mnuSaveExcel_Click);
            //
            // mnuSaveImage
            //
            this.mnuSaveImage.IconChar = IconChar.FileImage;
            this.mnuSaveImage.IconColor = Color.DarkOrange;
            this.mnuSaveImage.IconFont = IconFont.Auto;
            this.mnuSaveImage.IconSize = 16;
            this.mnuSaveImage.Name = "mnuSaveImage";
            this.mnuSaveImage.Size = new Size(224, 22);
            this.mnuSaveImage.Text = "Hình ảnh PNG (*.png)...";
            this.mnuSaveImage.Click += new EventHandler(this.mnuSaveImage_Click);
            //
            // ctmPageSetup
            //
            this.ctmPageSetup.FlatMenuButtonOwner = false;
            this.ctmPageSetup.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctmPageSetup.UseCustomStyle = false;
            this.ctmPageSetup.Items.AddRange(new ToolStripItem[] {
                this.mnuPaperA4,
                this.mnuPaperA5,
                this.mnuPageSep,
                this.mnuOrientPortrait,
                this.mnuOrientLandscape});
            this.ctmPageSetup.Name = "ctmPageSetup";
            this.ctmPageSetup.Size = new Size(235, 98);
            //
            // mnuPaperA4
            //
            this.mnuPaperA4.Name = "mnuPaperA4";
            this.mnuPaperA4.Size = new Size(234, 22);
            this.mnuPaperA4.Tag = "A4";
            this.mnuPaperA4.Text = "Khổ giấy A4 (210 x 297 mm)";
            this.mnuPaperA4.Click += new EventHandler(this.mnuPaperSize_Click);
            //
            // mnuPaperA5
            //
            this.mnuPaperA5.Name = "mnuPaperA5";
            this.mnuPaperA5.Size = new Size(234, 22);
            this.mnuPaperA5.Tag = "A5";
            this.mnuPaperA5.Text = "Khổ giấy A5 (148 x 210 mm)";
            this.mnuPaperA5.Click += new EventHandler(this.mnuPaperSize_Click);
            //
            // mnuPageSep
            //
            this.mnuPageSep.Name = "mnuPageSep";
            this.mnuPageSep.Size = new Size(231, 6);
            //
            // mnuOrientPortrait
            //
            this.mnuOrientPortrait.Name = "mnuOrientPortrait";
            this.mnuOrientPortrait.Size = new Size(234, 22);
            this.mnuOrientPortrait.Tag = "P";
            this.mnuOrientPortrait.Text = "Khổ dọc (Portrait)";
            this.mnuOrientPortrait.Click += new EventHandler(this.mnuOrient_Click);
            //
            // mnuOrientLandscape
            //
            this.mnuOrientLandscape.Name = "mnuOrientLandscape";
            this.mnuOrientLandscape.Size = new Size(234, 22);
            this.mnuOrientLandscape.Tag = "L";
            this.mnuOrientLandscape.Text = "Khổ ngang (Landscape)";
            this.mnuOrientLandscape.Click += new EventHandler(this.mnuOrient_Click);
            //
            // ctmWatermark
            //
            this.ctmWatermark.FlatMenuButtonOwner = false;
            this.ctmWatermark.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctmWatermark.UseCustomStyle = false;
            this.ctmWatermark.Items.AddRange(new ToolStripItem[] {
                this.mnuWmNone,
                this.mnuWmDraft,
                this.mnuWmPaid,
                this.mnuWmConfidential,
                this.mnuWmCustom});
            this.ctmWatermark.Name = "ctmWatermark";
            this.ctmWatermark.Size = new Size(236, 114);
            //
            // mnuWmNone
            //
            this.mnuWmNone.Name = "mnuWmNone";
            this.mnuWmNone.Size = new Size(235, 22);
            this.mnuWmNone.Tag = "";
            this.mnuWmNone.Text = "Không có hình mờ (Tắt)";
            this.mnuWmNone.Click += new EventHandler(this.mnuWatermark_Click);
            //
            // mnuWmDraft
            //
            this.mnuWmDraft.Name = "mnuWmDraft";
            this.mnuWmDraft.Size = new Size(235, 22);
            this.mnuWmDraft.Tag = "BẢN SAO";
            this.mnuWmDraft.Text = "BẢN SAO (COPY)";
            this.mnuWmDraft.Click += new EventHandler(this.mnuWatermark_Click);
            //
            // mnuWmPaid
            //
            this.mnuWmPaid.Name = "mnuWmPaid";
            this.mnuWmPaid.Size = new Size(235, 22);
            this.mnuWmPaid.Tag = "ĐÃ THANH TOÁN";
            this.mnuWmPaid.Text = "ĐÃ THANH TOÁN";
            this.mnuWmPaid.Click += new EventHandler(this.mnuWatermark_Click);
            //
            // mnuWmConfidential
            //
            this.mnuWmConfidential.Name = "mnuWmConfidential";
            this.mnuWmConfidential.Size = new Size(235, 22);
            this.mnuWmConfidential.Tag = "BẢO MẬT";
            this.mnuWmConfidential.Text = "BẢO MẬT (CONFIDENTIAL)";
            this.mnuWmConfidential.Click += new EventHandler(this.mnuWatermark_Click);
            //
            // mnuWmCustom
            //
            this.mnuWmCustom.Name = "mnuWmCustom";
            this.mnuWmCustom.Size = new Size(235, 22);
            this.mnuWmCustom.Tag = "CUSTOM";
            this.mnuWmCustom.Text = "Nhập chữ mờ khác...";
            this.mnuWmCustom.Click += new EventHandler(this.mnuWatermark_Click);
            //
            // ctmZoom
            //
            this.ctmZoom.FlatMenuButtonOwner = false;
            this.ctmZoom.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctmZoom.UseCustomStyle = false;
            this.ctmZoom.Items.AddRange(new ToolStripItem[] {
                this.mnuZoom50,
                this.mnuZoom75,
                this.mnuZoom100,
                this.mnuZoom125,
                this.mnuZoom150,
                this.mnuZoom200,
                this.mnuZoomSep,
                this.mnuZoomWidth,
                this.mnuZoomPage});
            this.ctmZoom.Name = "ctmZoom";
            this.ctmZoom.Size = new Size(170, 186);
            //
            // mnuZoom50
            //
            this.mnuZoom50.Name = "mnuZoom50";
            this.mnuZoom50.Size = new Size(169, 22);
            this.mnuZoom50.Tag = "50";
            this.mnuZoom50.Text = "50%";
            this.mnuZoom50.Click += new EventHandler(this.mnuZoom_Click);
            //
            // mnuZoom75
            //
            this.mnuZoom75.Name = "mnuZoom75";
            this.mnuZoom75.Size = new Size(169, 22);
            this.mnuZoom75.Tag = "75";
            this.mnuZoom75.Text = "75%";
            this.mnuZoom75.Click += new EventHandler(this.mnuZoom_Click);
            //
            // mnuZoom100
            //
            this.mnuZoom100.Name = "mnuZoom100";
            this.mnuZoom100.Size = new Size(169, 22);
            this.mnuZoom100.Tag = "100";
            this.mnuZoom100.Text = "100%";
            this.mnuZoom100.Click += new EventHandler(this.mnuZoom_Click);
            //
            // mnuZoom125
            //
            this.mnuZoom125.Name = "mnuZoom125";
            this.mnuZoom125.Size = new Size(169, 22);
            this.mnuZoom125.Tag = "125";
            this.mnuZoom125.Text = "125%";
            this.mnuZoom125.Click += new EventHandler(this.mnuZoom_Click);
            //
            // mnuZoom150
            //
            this.mnuZoom150.Name = "mnuZoom150";
            this.mnuZoom150.Size = new Size(169, 22);
            this.mnuZoom150.Tag = "150";
            this.mnuZoom150.Text = "150%";
            this.mnuZoom150.Click += new EventHandler(this.mnuZoom_Click);
            //
            // mnuZoom200
            //
            this.mnuZoom200.Name = "mnuZoom200";
            this.mnuZoom200.Size = new Size(169, 22);
            this.mnuZoom200.Tag = "200";
            this.mnuZoom200.Text = "200%";
            this.mnuZoom200.Click += new EventHandler(this.mnuZoom_Click);
            //
            // mnuZoomSep
            //
            this.mnuZoomSep.Name = "mnuZoomSep";
            this.mnuZoomSep.Size = new Size(166, 6);
            //
            // mnuZoomWidth
            //
            this.mnuZoomWidth.IconChar = IconChar.ArrowsH;
            this.mnuZoomWidth.IconColor = Color.FromArgb(0, 174, 219);
            this.mnuZoomWidth.IconFont = IconFont.Auto;
            this.mnuZoomWidth.Name = "mnuZoomWidth";
            this.mnuZoomWidth.Size = new Size(169, 22);
            this.mnuZoomWidth.Tag = "W";
            this.mnuZoomWidth.Text = "Vừa chiều rộng";
            this.mnuZoomWidth.Click += new EventHandler(this.mnuZoom_Click);
            //
            // mnuZoomPage
            //
            this.mnuZoomPage.IconChar = IconChar.Expand;
            this.mnuZoomPage.IconColor = Color.FromArgb(0, 174, 219);
            this.mnuZoomPage.IconFont = IconFont.Auto;
            this.mnuZoomPage.Name = "mnuZoomPage";
            this.mnuZoomPage.Size = new Size(169, 22);
            this.mnuZoomPage.Tag = "P";
            this.mnuZoomPage.Text = "Cả trang";
            this.mnuZoomPage.Click += new EventHandler(this.mnuZoom_Click);
            //
            // prvReport
            //
            this.prvReport.AutoScroll = true;
            this.prvReport.BackColor = Color.FromArgb(245, 248, 253);
            this.prvReport.Dock = DockStyle.Fill;
            this.prvReport.Font = new Font("Segoe UI", 8.25F);
            this.prvReport.Location = new Point(0, 40);
            this.prvReport.Margin = new Padding(0);
            this.prvReport.Name = "prvReport";
            this.prvReport.Size = new Size(800, 460);
            this.prvReport.TabIndex = 1;
            this.prvReport.PageChanged += new EventHandler(this.prvReport_PageChanged);
            this.prvReport.ZoomChanged += new EventHandler(this.prvReport_ZoomChanged);
            //
            // pnlState
            //
            this.pnlState.BackColor = Color.FromArgb(245, 248, 253);
            this.pnlState.Controls.Add(this.lblState);
            this.pnlState.Controls.Add(this.btnRetry);
            this.pnlState.Dock = DockStyle.Fill;
            this.pnlState.Location = new Point(0, 40);
            this.pnlState.Name = "pnlState";
            this.pnlState.Size = new Size(800, 460);
            this.pnlState.TabIndex = 2;
            this.pnlState.Visible = false;
            this.pnlState.Resize += new EventHandler(this.pnlState_Resize);
            //
            // lblState
            //
            this.lblState.BackColor = Color.Transparent;
            this.lblState.Font = new Font("Segoe UI", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblState.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblState.IconChar = IconChar.Spinner;
            this.lblState.IconSize = 24;
            this.lblState.Location = new Point(200, 200);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(400, 28);
            this.lblState.TabIndex = 0;
            this.lblState.Text = "Đang chuẩn bị báo cáo...";
            this.lblState.UseThemeColor = true;
            //
            // btnRetry
            //
            this.btnRetry.BackColor = Color.White;
            this.btnRetry.BorderColor = Color.DarkGray;
            this.btnRetry.BorderRadius = 4;
            this.btnRetry.BorderSize = 1;
            this.btnRetry.FlatStyle = FlatStyle.Flat;
            this.btnRetry.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnRetry.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnRetry.IconChar = IconChar.RedoAlt;
            this.btnRetry.IconFont = IconFont.Auto;
            this.btnRetry.IconSize = 16;
            this.btnRetry.Kind = ButtonKind.None;
            this.btnRetry.Location = new Point(345, 240);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new Size(110, 30);
            this.btnRetry.TabIndex = 1;
            this.btnRetry.Text = "Thử lại";
            this.btnRetry.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRetry.UseThemeColor = true;
            this.btnRetry.UseVisualStyleBackColor = false;
            this.btnRetry.Visible = false;
            this.btnRetry.Click += new EventHandler(this.btnRetry_Click);
            //
            // SydaraReportPreview
            //
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(245, 248, 253);
            this.Controls.Add(this.pnlState);
            this.Controls.Add(this.prvReport);
            this.Controls.Add(this.pnlToolbar);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SydaraReportPreview";
            this.Size = new Size(800, 500);
            this.pnlToolbar.ResumeLayout(false);
            this.flpNav.ResumeLayout(false);
            this.flpNav.PerformLayout();
            this.ctmSave.ResumeLayout(false);
            this.ctmPageSetup.ResumeLayout(false);
            this.ctmWatermark.ResumeLayout(false);
            this.ctmZoom.ResumeLayout(false);
            this.pnlState.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
