/*
 * Shows the periods that already have a monthly calculation, shows each period's detail rows, and
 * lets the user run the calculation for one month. On load, the period list comes from
 * TinhGiaVonData on a background task and is bound to kyPanel, and the newest period is selected.
 * Selecting a calculated period loads its rows into gCT; selecting any other period shows the
 * empty panel with a button to calculate that month. F4 and btnTinhKyNay both go through
 * StartCalculate, which runs TinhGiaVonData.TinhGiaVon off the UI thread and then reloads the list
 * and the detail. isCalculating, calculationCancellation and detailRequestId are shared by these
 * paths to block re-entry, allow cancelling and drop detail loads that are out of date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using FontAwesome.Sharp;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS404_1TinhGiaVon", "TinhGiaVon")]
    public class TinhGiaVonV2 : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Set only by SetCalculating. While true, F4 cancels instead of starting, StartCalculate
        /// returns at once, and closing the form asks for confirmation.
        /// </summary>
        private bool isCalculating;
        /// <summary>
        /// Token source of the running calculation, or null when none runs. StartCalculate creates
        /// it and disposes it.
        /// </summary>
        private CancellationTokenSource calculationCancellation;
        /// <summary>
        /// Stamp for detail loads. Each selection takes a new value and discards its result if the
        /// counter has moved on by the time the load finishes.
        /// </summary>
        private int detailRequestId;

        private Panel pnlRoot;
        private Panel pnlTop;
        private Label lblTitle;
        private Label lblPhuongPhap;
        private SydaraNumber numThang;
        private SydaraNumber numNam;
        private Panel pnlAlert;
        private Label lblAlert;
        private Panel pnlBody;
        private Panel pnlLeft;
        private Label lblKyTitle;
        private TinhGiaVonKyPanel kyPanel;
        private Label lblQuyTac;
        private Panel pnlDetail;
        private Panel pnlDetailHeader;
        private Label lblDetailTitle;
        private Label lblDetailSub;
        private ModernSearchBox txtSearch;
        public FlatGrid gCT;
        private Panel pnlEmpty;
        private Panel pnlEmptyContent;
        private Label lblEmptyTitle;
        private Label lblEmptyHint;
        private FlatButton btnTinhKyNay;
        private IContainer components = null;

        /// <summary>
        /// Same colours as the designer defaults of pnlAlert. SetCalculating reapplies them at
        /// every start.
        /// </summary>
        private static readonly Color AlertInfoBack = Color.FromArgb(239, 246, 255);
        private static readonly Color AlertInfoText = Color.FromArgb(30, 58, 138);

        public TinhGiaVonV2()
        {
            InitializeComponent();
            // Attached after InitializeComponent because kyPanel is only created there.
            kyPanel.KySelected += kyPanel_KySelected;
            gCT.Options.GridName = GridName;
            base.Name = "TinhGiaVon";
        }

        private static string GridName
        {
            // The same setting also picks the method label in Load, so grid format and label
            // always agree.
            get { return PosThietLap.TinhGiaVonFiFo ? "TinhGiaVonCTFiFo.g" : "TinhGiaVonCT.g"; }
        }

        private string CurrentUserName
        {
            get { return CurrentUser.User.ToString(); }
        }

        private async void TinhGiaVonV2_Load(object sender, EventArgs e)
        {
            // Skips data access when the form is hosted in the designer.
            if (DesignMode) return;

            btnF4Text = "Tính giá vốn";
            lblPhuongPhap.Text = PosThietLap.TinhGiaVonFiFo ? "FIFO" : "Bình quân gia quyền";

            numNam.IntValue = DateTime.Now.Year;
            numThang.IntValue = DateTime.Now.Month;

            // Keeps the placeholder visible until a period is selected.
            ShowEmpty(null);

            try
            {
                // The list is read on a worker thread. After the await the code resumes on the UI
                // thread, so binding to controls is allowed.
                var danhSach = await Task.Run(() =>TinhGiaVonData.GetDanhSachKy());
                BindDanhSachKy(danhSach);

                var moiNhat = kyPanel.KyMoiNhat;
                // With an empty list nothing is selected and the placeholder from ShowEmpty(null)
                // stays.
                if (moiNhat.HasValue)
                {
                    kyPanel.SelectKy(moiNhat.Value, autoScroll: true);
                }
            }
            catch (Exception ex)
            {
                log.Error("Lỗi tải danh sách kỳ giá vốn", ex);
                Msg.Warning("Không thể tải danh sách kỳ giá vốn.", ex);
            }
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            // A second F4 press during a run only requests cancellation. The run stops where the
            // token is observed, and StartCalculate's catch reports it.
            if (isCalculating)
            {
                if (calculationCancellation != null)
                    calculationCancellation.Cancel();
                return;
            }

            var nam = numNam.IntValue;
            var thang = numThang.IntValue;
            // Month is checked before year, so an input that breaks both rules only reports the
            // month.
            if (thang < 1 || thang > 12)
            {
                
                Msg.Warning("Tháng phải từ 1 đến 12.");
                numThang.Focus();
                return;
            }

            if (nam < 2000 || nam > 2100)
            {
                Msg.Warning("Năm không hợp lệ.");
                numNam.Focus();
                return;
            }

            StartCalculate(new KyGiaVon(nam, thang));
        }

        private async void StartCalculate(KyGiaVon ky)
        {
            // ConfirmThuTuTinh may show a dialog, so this guard also stops a second start from
            // btnTinhKyNay while a run is active.
            if (isCalculating || !ConfirmThuTuTinh(ky)) return;

            var user = CurrentUserName;
            var cancellation = new CancellationTokenSource();
            calculationCancellation = cancellation;
            // Taken before the run, so the final message lists the later periods that were
            // calculated before this month was recalculated.
            var kyCanTinhLai = kyPanel.GetKyDaTinhSau(ky);
            SetCalculating(true, ky);

            try
            {
                // Passing the token to Task.Run also makes a cancel requested before the task
                // starts throw, which lands in the catch below.
                var started = await Task.Run(() =>TinhGiaVonData.TinhGiaVon(ky.Nam, ky.Thang, user, cancellation.Token), cancellation.Token);
              
                // A false result is reported as a run that is already in progress, and nothing is
                // reloaded.
                if (!started)
                {
                    Msg.Info("Tác vụ tính giá vốn đang chạy. Vui lòng thử lại sau.");
                    return;
                }
                List<KyGiaVon> danhSach = null;
                DataTable chiTiet = null;
                // List and detail are fetched together so both reflect the finished run.
                await Task.Run(() =>
                {
                    danhSach =TinhGiaVonData.GetDanhSachKy();
                    chiTiet =TinhGiaVonData.GetChiTiet(ky.Thang, ky.Nam, user);
                });

                // The form may have closed during the awaits. Touching its controls would then
                // fail.
                if (IsDisposed)
                    return;

                BindDanhSachKy(danhSach);
                kyPanel.SelectKy(ky, false);
                // Invalidates any selection load still pending, so it cannot overwrite the detail
                // bound on the next line.
                Interlocked.Increment(ref detailRequestId);
                BindChiTiet(ky, chiTiet);

                if (kyCanTinhLai.Count > 0)
                {
                    Msg.Info("Tính thành công.\r\n"
                          + "Các tháng sau đã tính trước đó: " + string.Join(", ", kyCanTinhLai.Select(k => k.ToString())) + ".\r\n"
                          + "Hãy tính lại các tháng này để giá vốn chính xác.");
                }
                else
                {
                    Msg.Info("Tính thành công.");
                }
            }
            catch (Exception ex)
            {
                // Cancellation is decided by the token state, not the exception type. Any failure
                // after F4 or closing is therefore reported as a cancel.
                if (cancellation.IsCancellationRequested)
                {
                    log.Info("Đã hủy tính giá vốn");
                    if (!IsDisposed)
                        Msg.Info("Đã hủy tính giá vốn.");
                }
                else
                {
                    log.Error("Lỗi tính giá vốn", ex);
                    if (!IsDisposed)
                        Msg.Warning("Không thể tính giá vốn.", ex);
                }
            }
            finally
            {
                if (!IsDisposed)
                    SetCalculating(false, ky);
                // Clears the field only if it still refers to this run's source, so a newer source
                // is not dropped.
                if (ReferenceEquals(calculationCancellation, cancellation))
                    calculationCancellation = null;
                cancellation.Dispose();
            }
        }

        private bool ConfirmThuTuTinh(KyGiaVon ky)
        {
            var daTinhDauTien = kyPanel.KyDauTien;
            // No prompt when nothing is calculated yet or when ky is at or before the first
            // calculated period.
            if (!daTinhDauTien.HasValue || ky.Index <= daTinhDauTien.Value.Index) return true;

            var truoc = ky.Previous();
            // No prompt when the month just before ky is already calculated.
            if (kyPanel.IsDaTinh(truoc)) return true;

            var message = "Tháng " + truoc + " chưa tính giá vốn.\r\n"
                        + "Giá vốn tính nối tiếp theo tháng nên tháng " + ky + " có thể không chính xác.\r\n\r\n"
                        + "Vẫn tính tháng " + ky + "?";
            // Any answer other than Yes aborts the start.
            return Msg.Question(message) == DialogResult.Yes;
        }

        private void SetCalculating(bool running, KyGiaVon ky)
        {
            isCalculating = running;
            btnF4Text = running ? "Hủy tính" : "Tính giá vốn";
            Cursor = running ? Cursors.WaitCursor : Cursors.Default;
            numThang.Enabled = !running;
            numNam.Enabled = !running;
            btnTinhKyNay.Enabled = !running;

            // Alert colours and text are set only on start. When the run stops, the alert is
            // hidden.
            if (running)
            {
                pnlAlert.BackColor = AlertInfoBack;
                lblAlert.ForeColor = AlertInfoText;
                lblAlert.Text = "Đang tính giá vốn tháng " + ky + "… Có thể mất vài phút. Bấm F4 để hủy.";
            }
            pnlAlert.Visible = running;
        }

        private void btnTinhKyNay_Click(object sender, EventArgs e)
        {
            // Acts on the selected period, not on the month and year inputs, which are then
            // overwritten to match it.
            var ky = kyPanel.SelectedKy;
            if (!ky.HasValue) return;

            numNam.IntValue = ky.Value.Nam;
            numThang.IntValue = ky.Value.Thang;
            StartCalculate(ky.Value);
        }

        private void BindDanhSachKy(System.Collections.Generic.List<KyGiaVon> danhSach)
        {
            // A null list is bound as empty. The current date is passed along with the list.
            kyPanel.SetData(danhSach ?? new System.Collections.Generic.List<KyGiaVon>(), DateTime.Now);

            var dauTien = kyPanel.KyDauTien;
            var moiNhat = kyPanel.KyMoiNhat;
            // The summary text is shown only when both a first and a newest period exist.
            lblKyTitle.Text = dauTien.HasValue && moiNhat.HasValue
                ? "CÁC KỲ ĐÃ TÍNH\r\nTừ " + dauTien.Value + " · " + kyPanel.DaTinhCount + " kỳ · mới nhất " + moiNhat.Value
                : "CÁC KỲ ĐÃ TÍNH\r\nChưa tính kỳ nào.";
        }

        private async void kyPanel_KySelected(object sender, KyGiaVonEventArgs e)
        {
            // Increments before any branch, so selecting an uncalculated period also voids earlier
            // pending loads.
            var requestId = Interlocked.Increment(ref detailRequestId);

            if (!e.DaTinh)
            {
                ShowEmpty(e.Ky);
                return;
            }

            lblDetailTitle.Text = "Chi tiết giá vốn tháng " + e.Ky;
            lblDetailSub.Text = "Đang tải…";

            var user = CurrentUserName;
            try
            {
                var chiTiet = await Task.Run(() =>TinhGiaVonData.GetChiTiet(e.Ky.Thang, e.Ky.Nam, user));
                // Only the latest request may bind, and only while the form is still open.
                if (requestId != detailRequestId || IsDisposed)
                    return;
                BindChiTiet(e.Ky, chiTiet);
            }
            catch (Exception ex)
            {
                // Errors from superseded requests are ignored without logging.
                if (requestId != detailRequestId)
                    return;
                lblDetailSub.Text = "";
                log.Error("Lỗi tải chi tiết giá vốn", ex);
                Msg.Warning("Không thể tải chi tiết giá vốn.", ex);
            }
        }

        private void BindChiTiet(KyGiaVon ky, DataTable table)
        {
            pnlEmpty.Visible = false;
            gCT.Visible = true;
            txtSearch.Visible = true;

            lblDetailTitle.Text = "Chi tiết giá vốn tháng " + ky;
            // A null table is shown as a count of 0.
            lblDetailSub.Text = (table?.Rows.Count ?? 0).ToString("N0") + " mặt hàng";

            // Redraw is switched off during binding and formatting. The finally block turns it
            // back on even if formatting throws.
            gCT.Redraw = false;
            try
            {
                gCT.DataSource = table;
                gCT.SetFormatGrid(GridName, 3);
            }
            finally
            {
                gCT.Redraw = true;
            }

            // Reapplies the current search text, so a new table is shown filtered the same way.
            if (!string.IsNullOrEmpty(txtSearch.Text))
                gCT.ApplySearch(txtSearch.Text, null);
        }

        private void ShowEmpty(KyGiaVon? ky)
        {
            gCT.Visible = false;
            txtSearch.Visible = false;
            pnlEmpty.Visible = true;
            // gCT and pnlEmpty both fill pnlDetail. Visibility plus BringToFront decides which one
            // is seen.
            pnlEmpty.BringToFront();

            if (!ky.HasValue)
            {
                lblDetailTitle.Text = "Chi tiết giá vốn";
                lblDetailSub.Text = "";
                lblEmptyTitle.Text = "Chọn một tháng để xem giá vốn";
                lblEmptyHint.Text = "Chọn tháng ở danh sách bên trái, hoặc nhập Tháng / Năm rồi bấm Tính giá vốn (F4).";
                btnTinhKyNay.Visible = false;
                LayoutEmpty();
                return;
            }

            var moiNhat = kyPanel.KyMoiNhat;
            // True only for the period whose Index is exactly one past the newest calculated
            // period.
            var tinhNoiTiep = moiNhat.HasValue && ky.Value.Index == moiNhat.Value.Index + 1;

            lblDetailTitle.Text = "Chi tiết giá vốn tháng " + ky.Value;
            lblDetailSub.Text = "Chưa tính";
            lblEmptyTitle.Text = "Tháng " + ky.Value + " chưa tính giá vốn";
            // The ordering warning appears only when some period is calculated and ky is not the
            // next one. Otherwise the hint names the previous month as the opening source.
            lblEmptyHint.Text = !tinhNoiTiep && moiNhat.HasValue
                ? "Giá vốn tính nối tiếp theo tháng. Nên tính các tháng trước đó theo thứ tự trước khi tính tháng này."
                : "Đây là kỳ tiếp theo cần tính. Tồn đầu kỳ lấy từ tồn cuối tháng " + ky.Value.Previous() + ".";
            btnTinhKyNay.Text = "Tính tháng " + ky.Value;
            btnTinhKyNay.Visible = true;
            // ShowEmpty can run during a calculation, so the button stays disabled until
            // SetCalculating(false).
            btnTinhKyNay.Enabled = !isCalculating;
            LayoutEmpty();
        }

        private void pnlEmpty_Resize(object sender, EventArgs e)
        {
            LayoutEmpty();
        }

        private void LayoutEmpty()
        {
            // Client width minus a 24 px margin, capped at 460. For example, a width of 836 gives
            // 460 and a width of 300 gives 276. At 24 px or less, layout is skipped.
            var width = Math.Min(pnlEmpty.ClientSize.Width - 24, 460);
            if (width <= 0) return;

            // At least 200 px wide, even when the panel is narrower. Left is then clamped to 0.
            pnlEmptyContent.Width = Math.Max(width, 200);
            btnTinhKyNay.Left = (pnlEmptyContent.Width - btnTinhKyNay.Width) / 2;
            pnlEmptyContent.Left = Math.Max(0, (pnlEmpty.ClientSize.Width - pnlEmptyContent.Width) / 2);
            // Placed a third of the way down rather than centred vertically.
            pnlEmptyContent.Top = Math.Max(0, (pnlEmpty.ClientSize.Height - pnlEmptyContent.Height) / 3);
        }

        private void txtSearch_TextChangedEvent(object sender, EventArgs e)
        {
            // No search before any detail table is bound.
            if (gCT.DataSource == null) return;
            gCT.ApplySearch(txtSearch.Text, null);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (isCalculating)
            {
                if (Msg.Question("Đang tính giá vốn. Hủy tính và đóng màn hình?") != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
                // Requests cancellation but does not wait for it. StartCalculate checks IsDisposed
                // before touching controls afterwards.
                if (calculationCancellation != null)
                    calculationCancellation.Cancel();
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Designer code
        /// <summary>
        /// Builds the control tree. pnlRoot holds pnlTop, pnlAlert and pnlBody; pnlBody holds
        /// pnlLeft (lblKyTitle, kyPanel, lblQuyTac) and pnlDetail (header, gCT, pnlEmpty). Docked
        /// controls added later are laid out first, so the top and left panels claim their space
        /// before the Fill panels take the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlRoot = new Panel();
            this.pnlBody = new Panel();
            this.pnlDetail = new Panel();
            this.gCT = new FlatGrid();
            this.pnlEmpty = new Panel();
            this.pnlEmptyContent = new Panel();
            this.btnTinhKyNay = new FlatButton();
            this.lblEmptyHint = new Label();
            this.lblEmptyTitle = new Label();
            this.pnlDetailHeader = new Panel();
            this.txtSearch = new PrineVo.Controls.ModernSearchBox();
            this.lblDetailSub = new Label();
            this.lblDetailTitle = new Label();
            this.pnlLeft = new Panel();
            this.kyPanel = new TinhGiaVonKyPanel();
            this.lblQuyTac = new Label();
            this.lblKyTitle = new Label();
            this.pnlAlert = new Panel();
            this.lblAlert = new Label();
            this.pnlTop = new Panel();
            this.numNam = new PrineVo.SydaraNumber();
            this.numThang = new PrineVo.SydaraNumber();
            this.lblPhuongPhap = new Label();
            this.lblTitle = new Label();
            this.pnlRoot.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            this.pnlEmpty.SuspendLayout();
            this.pnlEmptyContent.SuspendLayout();
            this.pnlDetailHeader.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.pnlAlert.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRoot
            // 
            this.pnlRoot.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.pnlRoot.Controls.Add(this.pnlBody);
            this.pnlRoot.Controls.Add(this.pnlAlert);
            this.pnlRoot.Controls.Add(this.pnlTop);
            this.pnlRoot.Location = new System.Drawing.Point(8, 50);
            this.pnlRoot.Name = "pnlRoot";
            this.pnlRoot.Size = new System.Drawing.Size(1172, 562);
            this.pnlRoot.TabIndex = 0;
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.pnlDetail);
            this.pnlBody.Controls.Add(this.pnlLeft);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 92);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.pnlBody.Size = new System.Drawing.Size(1172, 470);
            this.pnlBody.TabIndex = 2;
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.gCT);
            this.pnlDetail.Controls.Add(this.pnlEmpty);
            this.pnlDetail.Controls.Add(this.pnlDetailHeader);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(336, 8);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(836, 462);
            this.pnlDetail.TabIndex = 1;
            // 
            // gCT
            // 
            this.gCT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gCT.Location = new System.Drawing.Point(0, 52);
            this.gCT.Name = "gCT";
            this.gCT.Size = new System.Drawing.Size(836, 410);
            this.gCT.TabIndex = 1;
            // 
            // pnlEmpty
            // 
            this.pnlEmpty.BackColor = System.Drawing.Color.White;
            this.pnlEmpty.Controls.Add(this.pnlEmptyContent);
            this.pnlEmpty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlEmpty.Location = new System.Drawing.Point(0, 52);
            this.pnlEmpty.Name = "pnlEmpty";
            this.pnlEmpty.Size = new System.Drawing.Size(836, 410);
            this.pnlEmpty.TabIndex = 2;
            this.pnlEmpty.Visible = false;
            this.pnlEmpty.Resize += new System.EventHandler(this.pnlEmpty_Resize);
            // 
            // pnlEmptyContent
            // 
            this.pnlEmptyContent.Controls.Add(this.btnTinhKyNay);
            this.pnlEmptyContent.Controls.Add(this.lblEmptyHint);
            this.pnlEmptyContent.Controls.Add(this.lblEmptyTitle);
            this.pnlEmptyContent.Location = new System.Drawing.Point(188, 120);
            this.pnlEmptyContent.Name = "pnlEmptyContent";
            this.pnlEmptyContent.Size = new System.Drawing.Size(460, 150);
            this.pnlEmptyContent.TabIndex = 0;
            // 
            // btnTinhKyNay
            // 
            this.btnTinhKyNay.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnTinhKyNay.BackColor = System.Drawing.Color.White;
            this.btnTinhKyNay.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(79, 70, 229);
            this.btnTinhKyNay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTinhKyNay.Name = "btnTinhKyNay";
            this.btnTinhKyNay.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
            this.btnTinhKyNay.ForeColor = System.Drawing.Color.FromArgb(67, 56, 202);
            this.btnTinhKyNay.IconChar = IconChar.Calculator;
            this.btnTinhKyNay.IconColor = System.Drawing.Color.FromArgb(67, 56, 202);
            this.btnTinhKyNay.IconFont = IconFont.Auto;
            this.btnTinhKyNay.IconSize = 18;
            this.btnTinhKyNay.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTinhKyNay.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnTinhKyNay.Location = new System.Drawing.Point(140, 100);
            this.btnTinhKyNay.Size = new System.Drawing.Size(180, 40);
            this.btnTinhKyNay.TabIndex = 2;
            this.btnTinhKyNay.Text = "Tính tháng này";
            this.btnTinhKyNay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTinhKyNay.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTinhKyNay.UseVisualStyleBackColor = false;
            this.btnTinhKyNay.Click += new System.EventHandler(this.btnTinhKyNay_Click);
            // 
            // lblEmptyHint
            // 
            this.lblEmptyHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblEmptyHint.Font = new Font("Segoe UI", 9.75f);
            this.lblEmptyHint.ForeColor = System.Drawing.Color.FromArgb(75, 85, 99);
            this.lblEmptyHint.Location = new System.Drawing.Point(0, 36);
            this.lblEmptyHint.Name = "lblEmptyHint";
            this.lblEmptyHint.Size = new System.Drawing.Size(460, 52);
            this.lblEmptyHint.TabIndex = 1;
            this.lblEmptyHint.Text = "Hướng dẫn";
            this.lblEmptyHint.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblEmptyTitle
            // 
            this.lblEmptyTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblEmptyTitle.Font = new Font("Segoe UI", 12f, FontStyle.Bold);
            this.lblEmptyTitle.ForeColor = System.Drawing.Color.FromArgb(17, 24, 39);
            this.lblEmptyTitle.Location = new System.Drawing.Point(0, 0);
            this.lblEmptyTitle.Name = "lblEmptyTitle";
            this.lblEmptyTitle.Size = new System.Drawing.Size(460, 36);
            this.lblEmptyTitle.TabIndex = 0;
            this.lblEmptyTitle.Text = "Chưa tính giá vốn";
            this.lblEmptyTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlDetailHeader
            // 
            this.pnlDetailHeader.Controls.Add(this.txtSearch);
            this.pnlDetailHeader.Controls.Add(this.lblDetailSub);
            this.pnlDetailHeader.Controls.Add(this.lblDetailTitle);
            this.pnlDetailHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDetailHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlDetailHeader.Name = "pnlDetailHeader";
            this.pnlDetailHeader.Size = new System.Drawing.Size(836, 52);
            this.pnlDetailHeader.TabIndex = 0;
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.txtSearch.Location = new System.Drawing.Point(576, 8);
            this.txtSearch.PlaceholderText = "Tìm mã, tên hàng";
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(260, 34);
            this.txtSearch.TabIndex = 2;
            this.txtSearch.TextChangedEvent += new System.EventHandler(this.txtSearch_TextChangedEvent);
            // 
            // lblDetailSub
            // 
            this.lblDetailSub.AutoSize = true;
            this.lblDetailSub.Font = new Font("Segoe UI", 9f);
            this.lblDetailSub.ForeColor = System.Drawing.Color.FromArgb(75, 85, 99);
            this.lblDetailSub.Location = new System.Drawing.Point(0, 28);
            this.lblDetailSub.Name = "lblDetailSub";
            this.lblDetailSub.Size = new System.Drawing.Size(0, 15);
            this.lblDetailSub.TabIndex = 1;
            // 
            // lblDetailTitle
            // 
            this.lblDetailTitle.AutoSize = true;
            this.lblDetailTitle.Font = new Font("Segoe UI", 11f, FontStyle.Bold);
            this.lblDetailTitle.ForeColor = System.Drawing.Color.FromArgb(17, 24, 39);
            this.lblDetailTitle.Location = new System.Drawing.Point(0, 6);
            this.lblDetailTitle.Name = "lblDetailTitle";
            this.lblDetailTitle.Size = new System.Drawing.Size(150, 20);
            this.lblDetailTitle.TabIndex = 0;
            this.lblDetailTitle.Text = "Chi tiết giá vốn";
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.kyPanel);
            this.pnlLeft.Controls.Add(this.lblQuyTac);
            this.pnlLeft.Controls.Add(this.lblKyTitle);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 8);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Padding = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.pnlLeft.Size = new System.Drawing.Size(336, 462);
            this.pnlLeft.TabIndex = 0;
            // 
            // kyPanel
            // 
            this.kyPanel.AutoScroll = true;
            this.kyPanel.BackColor = System.Drawing.Color.White;
            this.kyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kyPanel.Font = new Font("Segoe UI", 9.75f);
            this.kyPanel.Location = new System.Drawing.Point(0, 46);
            this.kyPanel.Name = "kyPanel";
            this.kyPanel.Size = new System.Drawing.Size(322, 316);
            this.kyPanel.TabIndex = 1;
            // 
            // lblQuyTac
            // 
            this.lblQuyTac.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblQuyTac.Font = new Font("Segoe UI", 9f);
            this.lblQuyTac.ForeColor = System.Drawing.Color.FromArgb(55, 65, 81);
            this.lblQuyTac.Location = new System.Drawing.Point(0, 362);
            this.lblQuyTac.Name = "lblQuyTac";
            this.lblQuyTac.Padding = new System.Windows.Forms.Padding(2, 8, 0, 0);
            this.lblQuyTac.Size = new System.Drawing.Size(322, 100);
            this.lblQuyTac.TabIndex = 2;
            this.lblQuyTac.Text = "1. Tính lần lượt từng tháng: tồn cuối tháng trước là tồn đầu tháng sau.\r\n"
    + "2. Sửa chứng từ của tháng đã tính thì tính lại tháng đó và các tháng sau.\r\n"
    + "3. Tính xong thì khóa sổ kỳ để chặn sửa chứng từ.";
            // 
            // lblKyTitle
            // 
            this.lblKyTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblKyTitle.Font = new Font("Segoe UI", 9f);
            this.lblKyTitle.ForeColor = System.Drawing.Color.FromArgb(75, 85, 99);
            this.lblKyTitle.Location = new System.Drawing.Point(0, 0);
            this.lblKyTitle.Name = "lblKyTitle";
            this.lblKyTitle.Size = new System.Drawing.Size(322, 46);
            this.lblKyTitle.TabIndex = 0;
            this.lblKyTitle.Text = "Các kỳ đã tính";
            // 
            // pnlAlert
            // 
            this.pnlAlert.BackColor = System.Drawing.Color.FromArgb(239, 246, 255);
            this.pnlAlert.Controls.Add(this.lblAlert);
            this.pnlAlert.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlAlert.Location = new System.Drawing.Point(0, 52);
            this.pnlAlert.Name = "pnlAlert";
            this.pnlAlert.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.pnlAlert.Size = new System.Drawing.Size(1172, 40);
            this.pnlAlert.TabIndex = 1;
            this.pnlAlert.Visible = false;
            // 
            // lblAlert
            // 
            this.lblAlert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAlert.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            this.lblAlert.ForeColor = System.Drawing.Color.FromArgb(30, 58, 138);
            this.lblAlert.Location = new System.Drawing.Point(12, 0);
            this.lblAlert.Name = "lblAlert";
            this.lblAlert.Size = new System.Drawing.Size(1148, 40);
            this.lblAlert.TabIndex = 0;
            this.lblAlert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.numNam);
            this.pnlTop.Controls.Add(this.numThang);
            this.pnlTop.Controls.Add(this.lblPhuongPhap);
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1172, 52);
            this.pnlTop.TabIndex = 0;
            // 
            // numNam
            // 
            this.numNam.Name = "numNam";
            this.numNam.CustomFormat = "0";
            this.numNam.Font = new Font("Segoe UI", 11.25f);
            this.numNam.FormatType = AdaTxtFormat.NumberType;
            this.numNam.Label = "Năm";
            this.numNam.aaLabelWidth = 40;
            this.numNam.Location = new System.Drawing.Point(600, 9);
            this.numNam.Size = new System.Drawing.Size(130, 33);
            this.numNam.TabIndex = 3;
            // 
            // numThang
            // 
            this.numThang.Name = "numThang";
            this.numThang.CustomFormat = "0";
            this.numThang.Font = new Font("Segoe UI", 11.25f);
            this.numThang.FormatType = AdaTxtFormat.NumberType;
            this.numThang.Label = "Tháng";
            this.numThang.aaLabelWidth = 50;
            this.numThang.Location = new System.Drawing.Point(470, 9);
            this.numThang.Size = new System.Drawing.Size(115, 33);
            this.numThang.TabIndex = 2;
            // 
            // lblPhuongPhap
            // 
            this.lblPhuongPhap.AutoSize = true;
            this.lblPhuongPhap.BackColor = System.Drawing.Color.FromArgb(224, 231, 255);
            this.lblPhuongPhap.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.lblPhuongPhap.ForeColor = System.Drawing.Color.FromArgb(55, 48, 163);
            this.lblPhuongPhap.Location = new System.Drawing.Point(232, 17);
            this.lblPhuongPhap.Name = "lblPhuongPhap";
            this.lblPhuongPhap.Padding = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.lblPhuongPhap.Size = new System.Drawing.Size(150, 21);
            this.lblPhuongPhap.TabIndex = 1;
            this.lblPhuongPhap.Text = "Bình quân gia quyền";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Segoe UI", 15f, FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(17, 24, 39);
            this.lblTitle.Location = new System.Drawing.Point(0, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(220, 28);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Tính giá vốn tháng";
            // 
            // TinhGiaVonV2
            // 
            this.ClientSize = new System.Drawing.Size(1188, 620);
            this.Controls.Add(this.pnlRoot);
            this.Name = "TinhGiaVonV2";
            this.Text = "TÍNH GIÁ VỐN";
            this.Load += new System.EventHandler(this.TinhGiaVonV2_Load);
            this.Controls.SetChildIndex(this.pnlRoot, 0);
            this.pnlRoot.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlDetail.ResumeLayout(false);
            this.pnlEmpty.ResumeLayout(false);
            this.pnlEmptyContent.ResumeLayout(false);
            this.pnlDetailHeader.ResumeLayout(false);
            this.pnlDetailHeader.PerformLayout();
            this.pnlLeft.ResumeLayout(false);
            this.pnlAlert.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
