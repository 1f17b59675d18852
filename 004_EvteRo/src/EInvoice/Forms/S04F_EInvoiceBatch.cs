/*
 * Prepares one e-invoice per source id on a background task, lists them in a grid with a
 * validation status, and exports the valid ones in one batch. The constructor sets up the grid,
 * the series combo and the table columns, and it hooks the form's Shown event so that
 * PrepareAllAsync runs. PrepareAllAsync fills the table, the invoices dictionary and the
 * slipSeries dictionary, then calls ApplySeries. ApplySeries applies the chosen series to each
 * invoice, validates it again and refreshes the summary through UpdateInfo. btnF4_Click exports
 * through the service and writes each result back to its row by RefID. The shared busy and
 * exported flags control whether the combo, double-click and the F4 button are available.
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
using C1.Win.C1FlexGrid;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;

namespace EvteRo.EInvoice.Forms
{
    /// <summary>
    /// Lập và xuất nhiều hóa đơn điện tử cùng lúc, mỗi phiếu 1 hóa đơn.
    /// Có thể chọn ký hiệu theo loại phiếu (bán lẻ dùng ký hiệu bán lẻ, còn lại dùng ký hiệu mặc định)
    /// hoặc ép chung 1 ký hiệu cho mọi phiếu.
    /// </summary>
    public partial class S04F_EInvoiceBatch : SydaraForm
    {
        private static readonly Color OkColor = Color.FromArgb(21, 128, 61);
        private static readonly Color WarnColor = Color.FromArgb(180, 83, 9);
        private static readonly Color ErrorColor = Color.FromArgb(185, 28, 28);
        /// <summary>
        /// Code of the extra first combo row. When it is selected, each invoice returns to the
        /// series that Prepare originally gave it, and PrepareAllAsync passes a null series to
        /// Prepare.
        /// </summary>
        private const string BySlipType = "*";

        private readonly EInvoiceService service;
        private readonly IList<string> sourceIds;
        /// <summary>
        /// Keyed by source id and holding only the ids whose Prepare succeeded. A row with no entry
        /// here is an error row, so ApplySeries, ValidInvoices and double-click all skip it.
        /// </summary>
        private readonly Dictionary<string, EInvoiceInfoDto> invoices = new Dictionary<string, EInvoiceInfoDto>();
        private readonly DataTable table = new DataTable();
        /// <summary>
        /// Holds the series that each invoice had right after Prepare. It is captured before
        /// ApplySeries overwrites inv.InvSeries.
        /// </summary>
        private readonly Dictionary<string, string> slipSeries = new Dictionary<string, string>();
        /// <summary>
        /// Set only while an export is running. FormClosing uses it to request cancellation.
        /// </summary>
        private CancellationTokenSource cts;
        private bool busy;
        /// <summary>
        /// Set once, after Export returns without throwing. From then on the series, the buyer
        /// edits and a second export are all blocked for the life of the form.
        /// </summary>
        private bool exported;

        /// <summary>
        /// Number of successful results from the last export. It stays 0 if the export never
        /// finished.
        /// </summary>
        public int SuccessCount { get; private set; }

        public S04F_EInvoiceBatch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The F4 button stays disabled until preparation has validated at least one invoice.
        /// </summary>
        public S04F_EInvoiceBatch(EInvoiceService service, IList<string> sourceIds) : this()
        {
            this.service = service;
            this.sourceIds = sourceIds;
            btnF4Text = "Xuất";
            btnF4Enabled = false;

            EInvoiceUi.SetupGrid(grid, false);
            grid.CellFormatting += Grid_CellFormatting;
            grid.CellDoubleClick += Grid_CellDoubleClick;

            cboSeries.DataSource = EInvoiceUi.SeriesTable(service.Config);
            // Chỉ khi có cấu hình ký hiệu bán lẻ thì mới hiện lựa chọn theo loại phiếu —
            // nếu cả đơn cùng một ký hiệu thì thêm dòng này chỉ thừa.
            if (!string.IsNullOrWhiteSpace(service.Config.RetailInvSeries))
            {
                // Inserts the per-slip-type row at index 0 of the combo's table and then assigns
                // the table back to the combo.
                var dataSource = cboSeries.DataSource;
                var row = dataSource.NewRow();
                row["Code"] = BySlipType;
                row["Name"] = "Theo loại phiếu (bán lẻ " + service.Config.RetailInvSeries + ", khác "
                              + service.Config.DefaultInvSeries + ")";
                dataSource.Rows.InsertAt(row, 0);
                cboSeries.DataSource = dataSource;
                cboSeries.SelectedValue = BySlipType;
            }
            else
            {
                cboSeries.SelectedValue = service.Config.DefaultInvSeries ?? "";
            }

            // Subscribed after the initial SelectedValue is set, so setting the initial value does
            // not trigger ApplySeries.
            cboSeries.ValueChanged += (s, e) => ApplySeries();

            // Every column is a string except TongTien, which is decimal so the grid can apply the
            // "#,##0" number format. ID1 and RefID are kept for lookup and are not bound as
            // visible columns.
            foreach (var col in new[] { "ID1", "SoPhieu", "KhachHang", "TongTien", "KiemTra", "GhiChu", "KetQua", "RefID" })
                table.Columns.Add(col, col == "TongTien" ? typeof(decimal) : typeof(string));

            // Preparation starts when the form is first shown, so the progress label is already on
            // screen.
            Shown += async (s, e) => await PrepareAllAsync();
            FormClosing += S04F_EInvoiceBatch_FormClosing;
        }

        private async Task PrepareAllAsync()
        {
            try
            {
                SetBusy(true);
                // The combo is read on the UI thread before Task.Run. A null series lets Prepare
                // choose the series by slip type; otherwise every invoice is forced to the
                // selected code.
                var series = cboSeries.SelectedValue == BySlipType ? null : (string)cboSeries.SelectedValue;
                // The Progress object is created on the UI thread, so its callback updates the
                // label there. For example, the third of ten ids shows "3/10".
                var progress = new Progress<int>(n => lblProgress.Text = $"Đang lập hóa đơn {n}/{sourceIds.Count}...");
                var prepared = await Task.Run(() =>
                {
                    var result = new List<KeyValuePair<string, object>>();
                    int done = 0;
                    foreach (var id in sourceIds)
                    {
                        ((IProgress<int>)progress).Report(++done);
                        // A failure on one id does not stop the others. Its exception message is
                        // stored as the value, and the type check below tells the two cases apart.
                        try { result.Add(new KeyValuePair<string, object>(id, service.Prepare(id, series))); }
                        catch (Exception ex) { result.Add(new KeyValuePair<string, object>(id, ex.Message)); }
                    }
                    return result;
                });
                // If the form was closed during the background work, the method returns before
                // touching any control.
                if (IsDisposed) return;

                foreach (var p in prepared)
                {
                    var row = table.NewRow();
                    row["ID1"] = p.Key;
                    if (p.Value is EInvoiceInfoDto inv)
                    {
                        invoices[p.Key] = inv;
                        // Ghi nhận ký hiệu gốc của phiếu để "Theo loại phiếu" luôn về đúng lựa chọn ban đầu
                        // kể cả khi kế toán đã đổi ký hiệu cho tất cả rồi đổi về lại.
                        slipSeries[p.Key] = inv.InvSeries;
                        var first = inv.Sources.FirstOrDefault();
                        row["SoPhieu"] = first?.SourceID2;
                        row["KhachHang"] = inv.BuyerLegalName ?? inv.BuyerFullName;
                        row["TongTien"] = inv.TotalAmountOC;
                        row["RefID"] = inv.RefID;
                    }
                    else
                    {
                        // An error row shows its id in the Số phiếu column and is never added to
                        // invoices, so it stays "Lỗi" and is left out of the export.
                        row["SoPhieu"] = p.Key;
                        row["KiemTra"] = "Lỗi";
                        row["GhiChu"] = p.Value as string;
                    }
                    table.Rows.Add(row);
                }
                EInvoiceUi.Bind(grid, table,
                    EInvoiceUi.Col("SoPhieu", "Số phiếu", 160),
                    EInvoiceUi.Col("KhachHang", "Khách hàng", 220),
                    EInvoiceUi.Col("TongTien", "Tổng tiền HĐ", 130, format: "#,##0", align: TextAlignEnum.RightCenter),
                    EInvoiceUi.Col("KiemTra", "Kiểm tra", 90, align: TextAlignEnum.CenterCenter),
                    EInvoiceUi.Col("GhiChu", "Ghi chú", 330),
                    EInvoiceUi.Col("KetQua", "Kết quả", 260));
                // Fills KiemTra and GhiChu for the successful rows. UpdateInfo runs while busy is
                // still true, so the next line recomputes the F4 state.
                ApplySeries();
                SetBusy(false);
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-id Prepare calls, logs them and shows the
                // message in red if the form still exists.
                log.Error("Lập hóa đơn hàng loạt lỗi: " + ex);
                if (!IsDisposed)
                {
                    lblProgress.ForeColor = ErrorColor;
                    lblProgress.Text = "Lỗi khi lập hóa đơn: " + ex.Message;
                    SetBusy(false);
                }
            }
        }

        /// <summary>
        /// Any mode other than MTT or HSM is counted as a draft, and parts with a zero count are
        /// left out. For example, with 5 invoices, 2 MTT and 0 HSM, the summary reads "2 … ; 3 … ".
        /// </summary>
        private string ModeSummary(List<EInvoiceInfoDto> list)
        {
            var info = service.Provider.Info;
            // MTT = máy tính tiền phát hành ngay; HSM = ký số trên server, phát hành ngay.
            var mtt = list.Count(i => service.ResolveIssueMode(i.InvSeries) == "MTT");
            var hsm = list.Count(i => service.ResolveIssueMode(i.InvSeries) == "HSM");
            var draft = list.Count - mtt - hsm;
            var parts = new List<string>();
            if (mtt > 0) parts.Add(mtt + " hóa đơn máy tính tiền phát hành ngay");
            if (hsm > 0) parts.Add(hsm + " hóa đơn phát hành ngay (ký số HSM trên server)");
            if (draft > 0) parts.Add(draft + " hóa đơn đẩy lên, kế toán ký trên " + info.PortalName
                                     + " rồi bấm Đồng bộ trạng thái");
            return info.DisplayName + ": " + string.Join("; ", parts) + ".";
        }

        private void ApplySeries()
        {
            // Does nothing before preparation has produced invoices, and nothing after export, so
            // exported invoices are never changed.
            if (invoices.Count == 0 || exported) return;

            // "Theo loại phiếu": mỗi phiếu về ký hiệu gốc của nó. Chọn hẳn 1 ký hiệu thì dùng nó cho tất cả.
            var selected = (string)cboSeries.SelectedValue;
            foreach (DataRow row in table.Rows)
            {
                if (!invoices.TryGetValue((string)row["ID1"], out var inv)) continue;
                // Per slip type, an invoice whose original series was X gets X again. A specific
                // code is applied to every invoice.
                var series = selected == BySlipType && slipSeries.TryGetValue((string)row["ID1"], out var origin)
                    ? origin : selected;
                EInvoiceService.ApplySeries(inv, series);
                var errors = service.Validate(inv);
                // Errors take priority over warnings. The note joins errors, warnings and notes
                // with spaces.
                row["KiemTra"] = errors.Count > 0 ? "Lỗi" : inv.Warnings.Count > 0 ? "Lưu ý" : "Hợp lệ";
                row["GhiChu"] = string.Join(" ", errors.Concat(inv.Warnings).Concat(inv.Notes));
            }
            UpdateInfo();
        }

        /// <summary>
        /// Returns the prepared invoices whose rows are not marked "Lỗi", in table order. The list
        /// is rebuilt on every call.
        /// </summary>
        private List<EInvoiceInfoDto> ValidInvoices() => table.Rows.Cast<DataRow>()
            .Where(r => r["KiemTra"] as string != "Lỗi" && invoices.ContainsKey((string)r["ID1"]))
            .Select(r => invoices[(string)r["ID1"]]).ToList();

        private void UpdateInfo()
        {
            var valid = ValidInvoices().Count;
            // This count also includes the rows whose Prepare call failed.
            var errors = table.Rows.Count - valid;
            lblInfo.Text = $"{table.Rows.Count} phiếu: {valid} sẽ xuất, {errors} bị bỏ qua do lỗi.";
            btnF4Text = valid > 0 ? $"Xuất ({valid})" : "Xuất";
            btnF4Enabled = valid > 0 && !busy && !exported;
            lblProgress.Text = "Double-click 1 phiếu để sửa thông tin người mua (MST, tên công ty, địa chỉ, CCCD, email...). "
                               + (valid == 0 ? "" : ModeSummary(ValidInvoices()));
        }

        protected override async void btnF4_Click(object sender, EventArgs e)
        {
            if (busy || exported) return;
            var list = ValidInvoices();
            if (list.Count == 0) return;

            // Counts every invoice whose mode is not DRAFT. The question then picks one of three
            // texts: all published now, all pushed as drafts, or a mix.
            var direct = list.Count(i => service.ResolveIssueMode(i.InvSeries) != "DRAFT");
            var seriesText = string.Join(", ", list.Select(i => i.InvSeries).Distinct().OrderBy(x => x));
            var info = service.Provider.Info;
            var question = direct == list.Count
                ? $"Phát hành ngay {list.Count} hóa đơn (ký hiệu {seriesText})?\r\nHóa đơn đã phát hành không xóa được, chỉ điều chỉnh / thay thế."
                : direct == 0
                    ? $"Đẩy {list.Count} hóa đơn nháp lên {info.PortalName} (ký hiệu {seriesText})?"
                    : $"Phát hành ngay {direct} hóa đơn máy tính tiền / HSM và đẩy {list.Count - direct} hóa đơn lên {info.PortalName} chờ ký (ký hiệu {seriesText})?\r\nHóa đơn đã phát hành không xóa được, chỉ điều chỉnh / thay thế.";
            // Answering anything other than Yes returns before any state changes.
            if (Msg.Question(question, "") != DialogResult.Yes) return;

            SetBusy(true);
            cts = new CancellationTokenSource();
            var progress = new Progress<EInvoiceProgress>(p => lblProgress.Text = $"Đã xử lý {p.Done}/{p.Total} hóa đơn...");
            try
            {
                var token = cts.Token;
                // Runs off the UI thread. exported is set only if Export returns without throwing.
                var results = await Task.Run(() => service.Export(list, progress, token));
                exported = true;

                // Matches results to rows by RefID, and the last result wins when a RefID repeats.
                // An error row with no result shows "Bỏ qua", and a valid row with no result keeps
                // an empty KetQua.
                var byRef = results.Where(r => r.RefID != null).GroupBy(r => r.RefID)
                    .ToDictionary(g => g.Key, g => g.Last());
                foreach (DataRow row in table.Rows)
                {
                    var refId = row["RefID"] as string;
                    if (refId != null && byRef.TryGetValue(refId, out var r))
                        row["KetQua"] = r.Success ? (r.Message ?? "Thành công") : "Lỗi: " + r.Message;
                    else if (row["KiemTra"] as string == "Lỗi")
                        row["KetQua"] = "Bỏ qua";
                }

                SuccessCount = results.Count(r => r.Success);
                var failed = results.Count(r => !r.Success);
                lblProgress.ForeColor = failed > 0 ? WarnColor : OkColor;
                lblProgress.Text = $"Hoàn tất: {SuccessCount} hóa đơn {(service.IsDirectPublish ? "phát hành" : "đẩy nháp")} thành công, {failed} lỗi.";
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                log.Error("Xuất HĐĐT hàng loạt lỗi: " + ex);
                lblProgress.ForeColor = ErrorColor;
                lblProgress.Text = "Lỗi: " + ex.Message;
            }
            finally
            {
                // Clearing cts here means that FormClosing no longer cancels a close.
                cts.Dispose();
                cts = null;
                if (!IsDisposed) SetBusy(false);
            }
        }

        /// <summary>Mở hóa đơn của dòng vừa double-click để kế toán sửa thông tin người mua trực tiếp.</summary>
        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row.
            if (busy || exported || e.RowIndex < 0) return;
            var row = grid.GetDataRow(e.RowIndex);
            if (row == null || !invoices.TryGetValue((string)row["ID1"], out var inv)) return;

            // The preview edits inv in place. The row is refreshed and validated again only when
            // the dialog returns OK.
            using (var frm = new S04F_EInvoicePreview(service, inv))
            {
                if (frm.ShowDialog(this) != DialogResult.OK) return;
            }
            row["KhachHang"] = inv.BuyerLegalName ?? inv.BuyerFullName;
            row["TongTien"] = inv.TotalAmountOC;
            ApplySeries();
        }

        private void S04F_EInvoiceBatch_FormClosing(object sender, FormClosingEventArgs e)
        {
            // During an export, closing the form requests cancellation and keeps the form open.
            // During preparation cts is null, so the form closes.
            if (busy && cts != null)
            {
                cts.Cancel();
                lblProgress.Text = "Đang dừng sau lô hiện tại...";
                e.Cancel = true;
            }
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var name = grid.Columns[e.ColumnIndex].Name;
            var text = e.Value as string;
            if (name == "KiemTra")
                e.CellStyle.ForeColor = text == "Lỗi" ? ErrorColor : text == "Lưu ý" ? WarnColor : OkColor;
            else if (name == "KetQua" && !string.IsNullOrEmpty(text))
                e.CellStyle.ForeColor = text.StartsWith("Lỗi") ? ErrorColor : text == "Bỏ qua" ? WarnColor : OkColor;
            else
                return;
            // Keeps the status colours visible on selected rows.
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
        }

        private void SetBusy(bool value)
        {
            busy = value;
            // The combo stays disabled after export, even once the form is no longer busy.
            cboSeries.Enabled = !value && !exported;
            UseWaitCursor = value;
            // Uses the same rule as UpdateInfo, so the button's state stays consistent whichever
            // method set it last.
            btnF4Enabled = !value && !exported && ValidInvoices().Count > 0;
        }
    }
}
