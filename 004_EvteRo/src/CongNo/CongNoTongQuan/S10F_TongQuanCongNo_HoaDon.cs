/*
 * Shows a grid of invoices with outstanding debt for a cut-off date and a filter, with sub-totals,
 * summary figures and a way to open each source document. The second constructor stores the date
 * and filter, fills the header and wires the grid panel. The Load handler then fetches rows from
 * the repository, adds three computed display columns, reorders the columns and binds the table.
 * One cancellation token is passed to the fetch; it is cancelled when the form closes and disposed
 * with the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using static PrineVo.Views;

namespace EvteRo.CongNo.CongNoTongQuan
{
    public class S10F_TongQuanCongNo_HoaDon : Form, PrineVo.IFormAddTap
    {
        private readonly DateTime denNgay;
        private readonly HoaDonFilter filter;
        private readonly CongNoTongQuanRepository repository = new CongNoTongQuanRepository();
        /// <summary>
        /// Cancelled on FormClosed and disposed on Disposed, both wired in the constructor.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// Null until a fetch succeeds, and BuildSummary returns null while it is.
        /// </summary>
        private CongNoHoaDonData data;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblEyebrow;
        private System.Windows.Forms.Panel pnlBody;
        private PrineVo.Controls.OverviewGridPanel panelHoaDon;
        private System.ComponentModel.IContainer components = null;
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private static readonly Dictionary<string, string> Captions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "SoHoaDon", "Số hóa đơn" }, { "NgayLap", "Ngày HĐ" }, { "TenKH", "Đối tượng" },
            { "LoaiText", "Loại" }, { "HanTT", "Hạn thanh toán" }, { "SoVoiNgayChot", "So với ngày chốt" },
            { "TongTien", "Tổng tiền" }, { "DaThanhToan", "Đã thanh toán" }, { "ConNo", "Còn nợ" }, { "PhanLoai", "Phân loại" }
        };

        private static readonly HashSet<string> MoneyCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "TongTien", "DaThanhToan", "ConNo"
        };

        /// <summary>
        /// ID1 and LoaiCT stay in the table though hidden, because OpenChungTu reads them from the
        /// bound row.
        /// </summary>
        private static readonly HashSet<string> HiddenCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ID1", "LoaiCT", "Loai", "MaKH", "SoNgay"
        };

        /// <summary>
        /// When this constructor is used alone, filter stays null and Load returns without
        /// fetching.
        /// </summary>
        public S10F_TongQuanCongNo_HoaDon()
        {
            InitializeComponent();
        }

        public S10F_TongQuanCongNo_HoaDon(DateTime denNgay, HoaDonFilter filter)
            : this()
        {
            this.denNgay = denNgay.Date;
            // A null filter is replaced by a default with an empty Loai, so BuildFilterText, Load
            // and BuildSummary can dereference filter.
            this.filter = filter ?? new HoaDonFilter { Title = "Hóa đơn còn nợ", Loai = string.Empty, TheoHan = "Tất cả" };
            Text = "Hóa đơn công nợ · " + this.filter.Title;
            lblTitle.Text = this.filter.Title;
            lblFilter.Text = BuildFilterText();

            panelHoaDon.Grid.AllowUserToAddRows = false;
            panelHoaDon.Grid.Options.GridName = "S10F_TongQuanCongNo_HoaDon.gHoaDon";
            panelHoaDon.SubTotalCols = new[] { "TongTien", "DaThanhToan", "ConNo" };
            panelHoaDon.SummaryBuilder = BuildSummary;
            // Formatting is reapplied after every bind, so it also covers the display columns
            // added in Load.
            panelHoaDon.DataBound += (s, e) =>
            {
                OverviewGridFormat.ApplyDefaults(panelHoaDon.Grid, Captions, MoneyCols, HiddenCols);
                OverviewGridFormat.FitColumns(panelHoaDon.Grid, "TenKH");
            };
            panelHoaDon.Grid.CellDoubleClick += (s, e) =>
            {
                // A negative RowIndex is the header row, and it is ignored.
                if (e.RowIndex >= 0) OpenChungTu(panelHoaDon.Grid.Rows[e.RowIndex]);
            };
            panelHoaDon.AddButton("Mở chứng từ", FontAwesome.Sharp.IconChar.FileInvoice,
                (s, e) => OpenChungTu(panelHoaDon.Grid.CurrentRow), linkStyle: false);
            FormClosed += (s, e) => cts.Cancel();
            Disposed += (s, e) => cts.Dispose();
        }

        private string BuildFilterText()
        {
            var text = "Đến ngày: " + denNgay.ToString("dd/MM/yyyy") + "   ·   Loại: " + filter.LoaiText + "   ·   Theo hạn: " + filter.TheoHan;
            // The object is shown only when MaKH is set: by TenDoiTuong if present, otherwise by
            // MaKH.
            if (!string.IsNullOrEmpty(filter.MaKH))
                text += "   ·   Đối tượng: " + (string.IsNullOrEmpty(filter.TenDoiTuong) ? filter.MaKH : filter.TenDoiTuong);
            return text;
        }

        private async void S10F_TongQuanCongNo_HoaDon_Load(object sender, EventArgs e)
        {
            if (filter == null) return;
            Cursor = Cursors.WaitCursor;
            try
            {
                data = await repository.FetchHoaDonAsync(denNgay, filter.Loai, filter.TuSoNgay, filter.DenSoNgay, filter.MaKH, cts.Token);
                // The form may have closed during the await; returning here avoids touching
                // disposed controls.
                if (IsDisposed) return;
                AddDisplayColumns(data.Rows);
                panelHoaDon.Bind(data.Rows);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    log.Error("Lỗi tải danh sách hóa đơn công nợ: {0}", ex);
                    PrineVo.Views.Msg.Error("Không tải được danh sách hóa đơn: " + ex.Message);
                }
            }
            finally
            {
                if (!IsDisposed) Cursor = Cursors.Default;
            }
        }

        private static void AddDisplayColumns(DataTable table)
        {
            // Adds three columns, so the table must not already hold them; this runs once per
            // fetched table.
            table.Columns.Add("LoaiText", typeof(string));
            table.Columns.Add("SoVoiNgayChot", typeof(string));
            table.Columns.Add("PhanLoai", typeof(string));
            foreach (DataRow row in table.Rows)
            {
                // SoNgay is the number of days to the due date: 12 gives "Còn 12 ngày", -5 gives
                // "Trễ 5 ngày", and 0 counts as not yet late.
                var days = (int)OverviewRow.Num(row, "SoNgay");
                // Only a Loai of "Tra", in any case, gives the payable label; every other value,
                // including empty, reads as receivable.
                row["LoaiText"] = string.Equals(OverviewRow.Text(row, "Loai"), "Tra", StringComparison.OrdinalIgnoreCase)
                    ? "Phải trả" : "Phải thu";
                row["SoVoiNgayChot"] = days >= 0 ? "Còn " + days.ToString("N0") + " ngày" : "Trễ " + (-days).ToString("N0") + " ngày";
                row["PhanLoai"] = TuoiNoNhom.TenTheoSoNgay(days);
            }
            var order = new[] { "SoHoaDon", "NgayLap", "TenKH", "LoaiText", "HanTT", "SoVoiNgayChot", "TongTien", "DaThanhToan", "ConNo", "PhanLoai" };
            // Each listed column that is present moves to index i in turn, so the listed columns
            // come first in this order; missing names are skipped.
            for (var i = 0; i < order.Length; i++)
                if (table.Columns.Contains(order[i])) table.Columns[order[i]].SetOrdinal(i);
            table.AcceptChanges();
        }

        private IEnumerable<OverviewStat> BuildSummary(DataTable view)
        {
            if (data == null) return null;
            // When the view holds fewer rows than the total, for example 40 of 120, this shows "40
            // / 120"; otherwise it shows only the total.
            var số = data.SoHD > view.Rows.Count ? view.Rows.Count.ToString("N0") + " / " + data.SoHD.ToString("N0") : data.SoHD.ToString("N0");
            // The outstanding total takes the warning colour when DenSoNgay is negative; the last
            // figure sums ConNo over the rows the view currently holds.
            return new[]
            {
                new OverviewStat("Số hóa đơn", số),
                new OverviewStat("Tổng còn nợ", SydaraTheme.Money(data.TongConNo),
                    filter.DenSoNgay < 0 ? OverviewColors.WarningText : SydaraTheme.PrimaryText),
                new OverviewStat("Còn nợ đang hiển thị", SydaraTheme.Money(OverviewRow.Sum(view, "ConNo")))
            };
        }

        private static void OpenChungTu(DataGridViewRow row)
        {
            // Returns quietly unless the row is a bound DataRowView with non-empty LoaiCT and ID1;
            // a warning appears when no ViewProvider exists or it does not open the document.
            if (row == null || row.IsNewRow || !(row.DataBoundItem is DataRowView item)) return;
            var loaiCt = OverviewRow.Text(item.Row, "LoaiCT");
            var id = OverviewRow.Text(item.Row, "ID1");
            if (string.IsNullOrEmpty(loaiCt) || string.IsNullOrEmpty(id)) return;
            if (ViewProvider.Instance == null || !ViewProvider.Instance.ShowChungTu(loaiCt, id))
                Msg.Warning("Không mở được chứng từ loại " + loaiCt + ".");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pnlHeader = new System.Windows.Forms.Panel();
            lblFilter = new System.Windows.Forms.Label();
            lblTitle = new System.Windows.Forms.Label();
            lblEyebrow = new System.Windows.Forms.Label();
            pnlBody = new System.Windows.Forms.Panel();
            panelHoaDon = new OverviewGridPanel();
            pnlHeader.SuspendLayout();
            pnlBody.SuspendLayout();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = System.Drawing.Color.White;
            pnlHeader.Controls.Add(lblFilter);
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblEyebrow);
            pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlHeader.Location = new System.Drawing.Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Padding = new System.Windows.Forms.Padding(16, 8, 16, 8);
            pnlHeader.Size = new System.Drawing.Size(1180, 86);
            pnlHeader.TabIndex = 0;
            // 
            // lblFilter
            // 
            lblFilter.AutoSize = true;
            lblFilter.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblFilter.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblFilter.Location = new System.Drawing.Point(18, 60);
            lblFilter.Name = "lblFilter";
            lblFilter.Size = new System.Drawing.Size(300, 15);
            lblFilter.TabIndex = 2;
            lblFilter.Text = "Đến ngày";
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold);
            lblTitle.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            lblTitle.Location = new System.Drawing.Point(15, 28);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(200, 25);
            lblTitle.TabIndex = 1;
            lblTitle.Text = "Danh sách hóa đơn";
            // 
            // lblEyebrow
            // 
            lblEyebrow.AutoSize = true;
            lblEyebrow.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblEyebrow.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            lblEyebrow.Location = new System.Drawing.Point(18, 10);
            lblEyebrow.Name = "lblEyebrow";
            lblEyebrow.Size = new System.Drawing.Size(140, 13);
            lblEyebrow.TabIndex = 0;
            lblEyebrow.Text = "DANH SÁCH HÓA ĐƠN";
            // 
            // pnlBody
            // 
            pnlBody.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            pnlBody.Controls.Add(panelHoaDon);
            pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlBody.Location = new System.Drawing.Point(0, 86);
            pnlBody.Name = "pnlBody";
            pnlBody.Padding = new System.Windows.Forms.Padding(12);
            pnlBody.Size = new System.Drawing.Size(1180, 614);
            pnlBody.TabIndex = 1;
            // 
            // panelHoaDon
            // 
            panelHoaDon.Dock = System.Windows.Forms.DockStyle.Fill;
            panelHoaDon.Location = new System.Drawing.Point(12, 12);
            panelHoaDon.Name = "panelHoaDon";
            panelHoaDon.SearchPrompt = "Tìm số hóa đơn, đối tượng";
            panelHoaDon.Size = new System.Drawing.Size(1156, 590);
            panelHoaDon.TabIndex = 0;
            // 
            // S10F_TongQuanCongNo_HoaDon
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            ClientSize = new System.Drawing.Size(1180, 700);
            Controls.Add(pnlBody);
            Controls.Add(pnlHeader);
            Font = new System.Drawing.Font("Segoe UI", 9F);
            Name = "S10F_TongQuanCongNo_HoaDon";
            Text = "Danh sách hóa đơn công nợ";
            Load += S10F_TongQuanCongNo_HoaDon_Load;
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            pnlBody.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
