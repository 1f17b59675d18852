/*
 * A preview dialog for one electronic invoice, run in one of two modes. In publish mode, the form
 * builds the invoice from a source document through EInvoiceService.Prepare once it is shown, then
 * sends it through Export when F4 is pressed. In edit mode, it receives a prepared invoice and F4
 * only copies the edited fields back and closes with OK. The invoice object is the state
 * everything shares: FillControls copies it into the controls, ReadBuyer writes the controls back
 * into it, and RefreshView rebuilds the line grid, the tax summary and the message label and
 * re-runs validation after each change. A successful export is exposed through Result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo.Pos_DanhMuc;
using C1.Win.C1FlexGrid;

namespace EvteRo.EInvoice.Forms
{
    public class S04F_EInvoicePreview : SydaraForm
    {
        /// <summary>
        /// Colours for lblWarnings: progress text, notes and warnings use WarnColor, and validation
        /// errors and failures use ErrorColor.
        /// </summary>
        private static readonly Color WarnColor = Color.FromArgb(180, 83, 9);
        private static readonly Color ErrorColor = Color.FromArgb(180, 35, 24);

        /// <summary>
        /// The service supplies config, series and issue-mode rules, validation, the provider's
        /// display names, and the Prepare and Export calls.
        /// </summary>
        private readonly EInvoiceService service;
        /// <summary>
        /// Only the publish constructor sets this; LoadInvoiceAsync passes it to Prepare.
        /// </summary>
        private readonly string sourceId1;
        /// <summary>
        /// True in edit mode: the series is locked, the invoice date is not read back, and F4
        /// closes without exporting.
        /// </summary>
        private readonly bool editOnly;
        /// <summary>
        /// Null in publish mode until Prepare finishes, so the handlers that use it check for null
        /// first.
        /// </summary>
        private EInvoiceInfoDto invoice;
        /// <summary>
        /// Set by SetBusy; btnF4_Click returns while it is true, so F4 cannot start a second export
        /// while one is running.
        /// </summary>
        private bool busy;

        /// <summary>Kết quả gửi thành công (EInvoiceID, SERIES/NUM, thông điệp từ portal).</summary>
        public EInvoiceOperationResult Result { get; private set; }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the controls only; both service constructors chain here so the controls exist
        /// before Init configures them.
        /// </summary>
        public S04F_EInvoicePreview()
        {
            InitializeComponent();
        }

        /// <summary>Preview để phát hành: chuẩn bị hóa đơn từ chứng từ nguồn rồi gửi.</summary>
        public S04F_EInvoicePreview(EInvoiceService service, string sourceId1) : this()
        {
            this.service = service;
            this.sourceId1 = sourceId1;
            // Init reads service.Config, so it must run after the service field is assigned.
            Init();
            btnF4Text = service.IsDirectPublish ? "Phát hành" : "Xuất HĐĐT";
            // Prepare is deferred to Shown so the window is already on screen with the progress
            // text while the invoice is built; LoadInvoiceAsync catches its own exceptions.
            Shown += async (s, e) => await LoadInvoiceAsync();
        }

        /// <summary>Preview chỉnh sửa trên một hóa đơn đã chuẩn bị sẵn (giá trị lưu trên hóa đơn).</summary>
        public S04F_EInvoicePreview(EInvoiceService service, EInvoiceInfoDto invoice) : this()
        {
            this.service = service;
            this.invoice = invoice;
            editOnly = true;
            Init();
            btnF4Text = "Áp dụng";
            // OnSeriesChanged also returns early in edit mode, so the stored series cannot change
            // here.
            cboSeries.Enabled = false;
            // No Prepare call: the controls are filled straight from the invoice the caller
            // supplied.
            Shown += (s, e) => FillControls();
        }

        private void Init()
        {
            // F4 stays disabled until FillControls has an invoice to show.
            btnF4Enabled = false;
            EInvoiceUi.SetupGrid(grid, false);
            cboSeries.DataSource = EInvoiceUi.SeriesTable(service.Config);
            cboVat.DataSource = EInvoiceUi.VatTable();
            // OnSeriesChanged ignores changes while invoice is null, so any value changes during
            // setup have no effect.
            cboSeries.ValueChanged += (s, e) => OnSeriesChanged();
        }

        private async Task LoadInvoiceAsync()
        {
            SetBusy(true);
            lblWarnings.ForeColor = WarnColor;
            lblWarnings.Text = "Đang lập hóa đơn từ phiếu bán hàng...";
            try
            {
                // Prepare runs on the thread pool to keep the window responsive; the await resumes
                // on the UI thread, which FillControls needs in order to touch controls.
                invoice = await Task.Run(() => service.Prepare(sourceId1));
                FillControls();
            }
            catch (Exception ex)
            {
                // The user may close the form while Prepare runs, so the label is touched only if
                // the form still exists.
                if (!IsDisposed)
                {
                    lblWarnings.ForeColor = ErrorColor;
                    lblWarnings.Text = Unwrap(ex).Message;
                }
            }
            finally
            {
                // If Prepare failed, invoice is still null, so SetBusy(false) leaves F4 disabled.
                if (!IsDisposed) SetBusy(false);
            }
        }

        private void FillControls()
        {
            // The buyer text fields are set before the series; if the series change handler runs
            // here, its RefreshView reads these fields back through ReadBuyer.
            txtLegalName.Text = invoice.BuyerLegalName;
            txtFullName.Text = invoice.BuyerFullName;
            txtTaxCode.Text = invoice.BuyerTaxCode;
            txtPhone.Text = invoice.BuyerPhone;
            txtAddress.Text = invoice.BuyerAddress;
            txtEmail.Text = invoice.BuyerEmail;
            txtIDNumber.Text = invoice.BuyerIDNumber;
            dtInvDate.Value = invoice.InvDate;
            // A null series is shown as an empty selection.
            cboSeries.SelectedValue = invoice.InvSeries ?? "";
            cboPayment.DataSource = EInvoiceUi.PaymentTable(invoice.PaymentMethod);
            // An empty payment method falls back to "TM/CK", the same default that ReadBuyer
            // applies.
            cboPayment.SelectedValue = string.IsNullOrEmpty(invoice.PaymentMethod) ? "TM/CK" : invoice.PaymentMethod;

            // When the buyer code cannot be saved, the checkbox is disabled and the label below
            // marks the buyer as "(khách lẻ)".
            var saveable = EInvoiceRepository.CanSaveCustomer(invoice.BuyerMaKH);
            chkSaveCustomer.Enabled = saveable;
            chkSaveCustomer.Checked = saveable && invoice.SaveBuyerToCustomer;

            // Preselects the first non-empty rate code in line order, e.g. codes "", "8%", "10%"
            // give "8%"; if every code is empty, it falls back to the config default and then to
            // "10%".
            var firstRate = invoice.Items.Select(i => i.VATRateCode).FirstOrDefault(r => !string.IsNullOrEmpty(r));
            cboVat.SelectedValue = firstRate ?? service.Config.DefaultVATRateCode ?? "10%";

            var src = invoice.Sources.FirstOrDefault();
            // Any issue mode other than "DRAFT" counts as direct publishing; btnF4_Click applies
            // the same test.
            bool direct = service.ResolveIssueMode(invoice.InvSeries) != "DRAFT";
            lblSoPhieu.Text =
                $"Phiếu: {src?.SourceID2} | Mã KH: {invoice.BuyerMaKH}{(saveable ? "" : " (khách lẻ)")}\r\n" +
                $"{service.Provider.Info.DisplayName}: {(direct ? "phát hành ngay (ký số HSM trên server) khi bấm Phát hành" : "đẩy lên, kế toán ký trên " + service.Provider.Info.PortalName)}";

            // RefreshView also calls ReadBuyer, so the values just shown are written back into the
            // invoice and validated at once.
            RefreshView();
            btnF4Enabled = true;
        }

        private void OnSeriesChanged()
        {
            // Edit mode ignores series changes; publish mode applies the new series to the invoice
            // and redraws.
            if (invoice == null || editOnly) return;
            EInvoiceService.ApplySeries(invoice, cboSeries.SelectedValue);
            RefreshView();
        }

        private async void btnLookupMst_Click(object sender, EventArgs e)
        {
            // ChuanHoa returns null when the text is not an acceptable tax code; the lookup then
            // stops before any network call.
            var mst = TraCuuMaSoThue.ChuanHoa(txtTaxCode.Text);
            if (mst == null)
            {
                Msg.Warning("Nhập mã số thuế hợp lệ (10 số, hoặc 13 số với đơn vị phụ thuộc) rồi bấm Tra cứu.");
                return;
            }
            btnLookupMst.Enabled = false;
            UseWaitCursor = true;
            try
            {
                var kq = await TraCuuMaSoThue.TraCuuAsync(mst);
                // The form may have closed during the lookup, so nothing more is done.
                if (IsDisposed) return;
                if (!kq.ThanhCong)
                {
                    Msg.Warning(kq.ThongBao ?? "Không tra cứu được mã số thuế.");
                    return;
                }
                // Keeps the normalised code the user entered if the result carries no code of its
                // own.
                txtTaxCode.Text = kq.MaSoThue ?? mst;
                // The name and address are overwritten only with non-blank results, so an empty
                // field in the answer keeps what was typed.
                if (!string.IsNullOrWhiteSpace(kq.Ten)) txtLegalName.Text = kq.Ten;
                if (!string.IsNullOrWhiteSpace(kq.DiaChi)) txtAddress.Text = kq.DiaChi;
                // Pushes the looked-up values into the invoice through ReadBuyer and re-validates.
                RefreshView();
                // A code that is not active still fills the fields; the user only gets a warning
                // with its status text.
                if (!kq.DangHoatDong) Msg.Warning($"Mã số thuế {mst}: {kq.TrangThai}");
            }
            catch (Exception ex)
            {
                log.Error("Tra cứu MST lỗi: " + ex);
                if (!IsDisposed)
                {
                    lblWarnings.ForeColor = ErrorColor;
                    lblWarnings.Text = "Tra cứu MST lỗi: " + Unwrap(ex).Message;
                }
            }
            finally
            {
                // The button and cursor are restored only if the form still exists.
                if (!IsDisposed)
                {
                    btnLookupMst.Enabled = true;
                    UseWaitCursor = false;
                }
            }
        }

        /// <summary>
        /// Collects LineNumber values from the selected rows; the HashSet drops duplicates, and if
        /// nothing is selected, the row of the current cell is used.
        /// </summary>
        private void btnVatRow_Click(object sender, EventArgs e)
        {
            if (invoice == null) return;
            var lines = new HashSet<int>();
            foreach (DataRow r in grid.SelectedRowsList)
                lines.Add(Convert.ToInt32(r["LineNumber"]));
            if (lines.Count == 0 && grid.CurrentCell != null)
            {
                var cur = grid.GetDataRow(grid.CurrentCell.RowIndex);
                if (cur != null) lines.Add(Convert.ToInt32(cur["LineNumber"]));
            }
            if (lines.Count == 0)
            {
                Msg.Warning("Chọn dòng hàng cần đổi thuế suất.");
                return;
            }
            // ApplyVat applies the rate chosen in cboVat to these line numbers only.
            ApplyVat(lines);
        }

        private void btnVatAll_Click(object sender, EventArgs e)
        {
            // Passes null instead of a line set; ApplyVat forwards it unchanged to ApplyVatRate.
            ApplyVat(null);
        }

        private void ApplyVat(ICollection<int> lines)
        {
            // Does nothing if there is no invoice yet or no rate is selected in the combo.
            if (invoice == null || string.IsNullOrEmpty(cboVat.SelectedValue)) return;
            EInvoiceService.ApplyVatRate(invoice, cboVat.SelectedValue, lines);
            RefreshView();
        }

        /// <summary>
        /// Rebuilds the whole grid table from invoice.Items on each call instead of patching rows,
        /// so it always reflects the invoice after service-side changes.
        /// </summary>
        private void RefreshView()
        {
            var table = new DataTable();
            table.Columns.Add("LineNumber", typeof(int));
            table.Columns.Add("Loai", typeof(string));
            table.Columns.Add("MaHang", typeof(string));
            table.Columns.Add("ItemName", typeof(string));
            table.Columns.Add("UnitName", typeof(string));
            table.Columns.Add("Quantity", typeof(decimal));
            table.Columns.Add("UnitPrice", typeof(decimal));
            table.Columns.Add("AmountOC", typeof(decimal));
            table.Columns.Add("DiscountAmountOC", typeof(decimal));
            table.Columns.Add("AmountWithoutVATOC", typeof(decimal));
            table.Columns.Add("VATRateCode", typeof(string));
            table.Columns.Add("VATAmountOC", typeof(decimal));
            foreach (var it in invoice.Items)
            {
                string loai;
                // Goods lines, and any kind value outside the three named cases, show an empty
                // kind column.
                switch ((EInvoiceLineKind)it.LineKind)
                {
                    case EInvoiceLineKind.KhuyenMai: loai = "Khuyến mãi"; break;
                    case EInvoiceLineKind.ChietKhau: loai = "Chiết khấu"; break;
                    case EInvoiceLineKind.GhiChu: loai = "Ghi chú"; break;
                    default: loai = ""; break;     // hàng hóa
                }
                table.Rows.Add(it.LineNumber, loai, it.MaHang, it.ItemName, it.UnitName,
                    it.Quantity, it.UnitPrice, it.AmountOC, it.DiscountAmountOC, it.AmountWithoutVATOC,
                    it.VATRateCode, it.VATAmountOC);
            }
            // The visible column order is set here, not by the table, e.g. the kind column appears
            // after the item name.
            EInvoiceUi.Bind(grid, table, new[]
            {
                EInvoiceUi.Col("LineNumber", "STT", 50, align: TextAlignEnum.CenterCenter),
                EInvoiceUi.Col("MaHang", "Mã hàng", 110),
                EInvoiceUi.Col("ItemName", "Tên hàng", 260),
                EInvoiceUi.Col("Loai", "Tính chất", 95),
                EInvoiceUi.Col("UnitName", "ĐVT", 70),
                EInvoiceUi.Col("Quantity", "Số lượng", 85, "#,##0.##", TextAlignEnum.RightCenter),
                EInvoiceUi.Col("UnitPrice", "Đơn giá", 130, "#,##0.##", TextAlignEnum.RightCenter),
                EInvoiceUi.Col("AmountOC", "Thành tiền", 120, "#,##0", TextAlignEnum.RightCenter),
                EInvoiceUi.Col("DiscountAmountOC", "Chiết khấu", 110, "#,##0", TextAlignEnum.RightCenter),
                EInvoiceUi.Col("AmountWithoutVATOC", "Chưa thuế", 120, "#,##0", TextAlignEnum.RightCenter),
                EInvoiceUi.Col("VATRateCode", "Thuế suất", 85, align: TextAlignEnum.CenterCenter),
                EInvoiceUi.Col("VATAmountOC", "Tiền thuế", 110, "#,##0", TextAlignEnum.RightCenter),
            });

            UpdateSummary();
            ReadBuyer();
            // Validation runs after ReadBuyer, so errors reflect what is currently typed in the
            // buyer fields.
            var errors = service.Validate(invoice);
            // The label lists errors first, then warnings, then notes, and finally the amount in
            // words if there is one.
            var msgs = errors.Select(e => "Lỗi: " + e)
                             .Concat(invoice.Warnings.Select(w => "Lưu ý: " + w))
                             .Concat(invoice.Notes.Select(n => "Ghi chú: " + n))
                             .ToList();
            if (!string.IsNullOrEmpty(invoice.TotalAmountInWords))
                msgs.Add("Bằng chữ: " + invoice.TotalAmountInWords);
            // The label turns red if at least one validation error exists, even when warnings are
            // also listed.
            lblWarnings.ForeColor = errors.Count > 0 ? ErrorColor : WarnColor;
            lblWarnings.Text = string.Join("\r\n", msgs);
        }

        /// <summary>
        /// Formats with the current culture's digit grouping and no decimals, e.g. 1234567.6
        /// becomes "1,234,568 ₫" under an en-US culture.
        /// </summary>
        private static string Money(decimal v) => v.ToString("N0") + " ₫";

        /// <summary>Thứ tự hiển thị nhóm thuế.</summary>
        private static int RateOrder(string code)
        {
            // The comparison ignores case and treats null as "". Named rates come first, any other
            // code (including "KHAC:" codes) sorts at 6, and empty sorts last; e.g. "10%", "",
            // "KCT" order as KCT, 10%, empty.
            switch ((code ?? "").ToUpperInvariant())
            {
                case "KCT": return 0;
                case "KKKNT": return 1;
                case "0%": return 2;
                case "5%": return 3;
                case "8%": return 4;
                case "10%": return 5;
                case "": return 7;
                default: return 6;     // thuế suất riêng: ngay trước "chưa có thuế suất"
            }
        }

        /// <summary>Dựng lại bảng đối soát thành tiền / thuế theo số nhóm thực tế:
        /// cột 1-2 = thành tiền của nhóm, cột 3-4 = thuế của nhóm (nếu có).</summary>
        private void UpdateSummary()
        {
            // Each group's Value holds the amount at index 0 and the tax at index 1; groups with
            // equal order, such as two custom codes, are ordered by code text.
            var groups = EInvoiceCalculator.TaxSummary(invoice)
                .OrderBy(g => RateOrder(g.Key)).ThenBy(g => g.Key).ToList();
            // Scales row height by DPI: 26 px at 96 dpi becomes 39 px at 144 dpi.
            float s = this.GetDeviceDpi() / 96f;
            int rowHeight = (int)(26 * s);

            tblTax.SuspendLayout();
            try
            {
                // Labels from the previous refresh are removed and disposed; the list is copied
                // first because the Controls collection cannot change while it is enumerated.
                foreach (var c in tblTax.Controls.Cast<Control>().ToList())
                {
                    tblTax.Controls.Remove(c);
                    c.Dispose();
                }
                tblTax.RowStyles.Clear();
                // One row per group plus one filler row, which is added in the finally block.
                tblTax.RowCount = groups.Count + 1;
                for (var i = 0; i < groups.Count; i++)
                {
                    tblTax.RowStyles.Add(new RowStyle(SizeType.Absolute, (float)rowHeight));
                    var rate = groups[i].Key;
                    var amount = groups[i].Value[0];
                    var tax = groups[i].Value[1];
                    string left;
                    string right = null;
                    switch (rate.ToUpperInvariant())
                    {
                        case "KCT":
                            left = "Thành tiền không chịu thuế";
                            break;
                        case "KKKNT":
                            left = "Thành tiền không kê khai và nộp thuế";
                            break;
                        default:
                            // For "KHAC:" codes, the text after the first five characters is shown
                            // as the symbol, e.g. "KHAC:XY" shows "XY", keeping the original case.
                            if (rate.ToUpperInvariant().StartsWith("KHAC:"))
                            {
                                var sym = rate.Substring(5);
                                left = "Thành tiền trước thuế khác (" + sym + ")";
                                right = "Thuế GTGT khác (" + sym + ")";
                            }
                            else if (rate.Length == 0)
                            {
                                // An empty code has no tax column, because there is no rate to
                                // show tax for.
                                left = "Thành tiền chưa có thuế suất";
                            }
                            else
                            {
                                left = "Thành tiền trước thuế " + rate;
                                right = "Thuế GTGT " + rate;
                            }
                            break;
                    }
                    // Non-taxable, not-declared and empty-rate groups fill only columns 0-1;
                    // columns 2-3 are used only when a tax caption was set.
                    tblTax.Controls.Add(SummaryLabel(left, false), 0, i);
                    tblTax.Controls.Add(SummaryLabel(Money(amount), true), 1, i);
                    if (right != null)
                    {
                        tblTax.Controls.Add(SummaryLabel(right, false), 2, i);
                        tblTax.Controls.Add(SummaryLabel(Money(tax), true), 3, i);
                    }
                }
            }
            finally
            {
                // dòng đệm co giãn, nội dung neo trên
                tblTax.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
                // Being in finally, layout resumes even if building a row throws, so the table is
                // not left suspended.
                tblTax.ResumeLayout(true);
            }

            lblvCongTien.Text = Money(invoice.TotalAmountWithoutVATOC);
            lblvTongCK.Text = Money(invoice.TotalDiscountAmountOC);
            lblvTongThue.Text = Money(invoice.TotalVATAmountOC);
            lblvTongTT.Text = Money(invoice.TotalAmountOC);

            // At least four rows of height, matching the four fixed rows of tblTotals; e.g. six
            // groups at 96 dpi give 6*26+10 = 166 px.
            var n = Math.Max(groups.Count, 4);
            pnlSummary.Height = n * rowHeight + (int)(10 * s);
            // The footer height is recomputed so the VAT bar, the summary and the warnings area
            // below them all stay visible as the summary grows.
            pnlFooter.Height = flpVat.Height + pnlSummary.Height + (int)(64 * s);
        }

        private static Control SummaryLabel(string text, bool value)
        {
            // Value labels are right-aligned with 16 px of right padding; caption labels are
            // left-aligned; AutoEllipsis cuts long captions instead of wrapping them.
            return new FlatLabel
            {
                Text = text,
                Dock = DockStyle.Fill,
                Margin = new Padding(0),
                Font = new Font("Segoe UI", 9F),
                AutoEllipsis = true,
                TextAlign = value ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft,
                Padding = value ? new Padding(0, 0, 16, 0) : new Padding(0),
            };
        }

        /// <summary>
        /// Blank or whitespace text becomes null, anything else is trimmed, e.g. "  An  " becomes
        /// "An".
        /// </summary>
        private static string Clean(string s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

        private void ReadBuyer()
        {
            invoice.BuyerLegalName = Clean(txtLegalName.Text);
            invoice.BuyerFullName = Clean(txtFullName.Text);
            invoice.BuyerTaxCode = Clean(txtTaxCode.Text);
            invoice.BuyerPhone = Clean(txtPhone.Text);
            invoice.BuyerAddress = Clean(txtAddress.Text);
            invoice.BuyerEmail = Clean(txtEmail.Text);
            invoice.BuyerIDNumber = Clean(txtIDNumber.Text);
            invoice.PaymentMethod = string.IsNullOrEmpty(cboPayment.SelectedValue) ? "TM/CK" : cboPayment.SelectedValue;
            // The save flag counts only while the checkbox is enabled, i.e. only for buyers
            // CanSaveCustomer accepts.
            invoice.SaveBuyerToCustomer = chkSaveCustomer.Enabled && chkSaveCustomer.Checked;
            // In edit mode the stored invoice date is kept; otherwise an unset editor (MinValue)
            // means today, and the time part is dropped.
            if (!editOnly)
                invoice.InvDate = dtInvDate.Value == DateTime.MinValue ? DateTime.Today : dtInvDate.Value.Date;
        }

        protected override async void btnF4_Click(object sender, EventArgs e)
        {
            if (invoice == null || busy) return;
            // Copies the latest edits into the invoice before anything else, for both modes.
            ReadBuyer();
            if (editOnly)
            {
                // Edit mode exports nothing; the edits are already in the invoice object passed to
                // the constructor, which the caller keeps.
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            // Validation is repeated because fields may have changed since the last refresh.
            var errors = service.Validate(invoice);
            if (errors.Count > 0)
            {
                // Refreshes so the label also shows the errors in red next to the message box.
                RefreshView();
                Msg.Warning(string.Join("\r\n", errors));
                return;
            }
            // Three confirmations run in order: a date other than today, outstanding warnings,
            // then direct publishing; answering anything but Yes stops with nothing sent.
            if (invoice.InvDate.Date != DateTime.Today &&
                Msg.Question($"Ngày hóa đơn khác ngày hôm nay ({invoice.InvDate:dd/MM/yyyy}). Tiếp tục?") != DialogResult.Yes)
                return;
            if (invoice.Warnings.Count > 0 &&
                Msg.Question("Hóa đơn có lưu ý:\r\n- " + string.Join("\r\n- ", invoice.Warnings) + "\r\n\r\nVẫn đẩy hóa đơn?") != DialogResult.Yes)
                return;

            bool direct = service.ResolveIssueMode(invoice.InvSeries) != "DRAFT";
            // The buyer shown falls back from legal name to full name to buyer code.
            if (direct &&
                Msg.Question($"Phát hành ngay hóa đơn {invoice.TotalAmountOC:N0} cho {invoice.BuyerLegalName ?? invoice.BuyerFullName ?? invoice.BuyerMaKH} (ký hiệu {invoice.InvSeries})?\r\nHóa đơn đã phát hành không xóa được, chỉ điều chỉnh / thay thế.") != DialogResult.Yes)
                return;

            SetBusy(true);
            lblWarnings.ForeColor = WarnColor;
            lblWarnings.Text = direct ? "Đang phát hành hóa đơn..." : "Đang gửi hóa đơn lên " + service.Provider.Info.PortalName + "...";
            try
            {
                var list = new List<EInvoiceInfoDto> { invoice };
                // Export takes a list and runs on the thread pool; only this one invoice is sent.
                var results = await Task.Run(() => service.Export(list));
                // Only the first result is checked; an empty result list counts as a failure.
                var r = results.FirstOrDefault();
                if (r != null && r.Success)
                {
                    Result = r;
                    Msg.Info(direct
                        ? r.Message
                        : r.Message + "\r\nKế toán ký phát hành trên " + service.Provider.Info.PortalName + ", sau đó bấm Đồng bộ trạng thái.");
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // gửi lỗi -> lần gửi sau dùng mã tham chiếu mới
                    invoice.EInvoiceID = 0;
                    invoice.RefID = Guid.NewGuid().ToString();
                    // The form stays open, so the user can correct the data and press F4 again.
                    var msg = r == null ? "Không có kết quả gửi." : r.Message;
                    lblWarnings.ForeColor = ErrorColor;
                    lblWarnings.Text = "Gửi không thành công: " + msg;
                    Msg.Warning("Gửi không thành công: " + msg);
                }
            }
            catch (Exception ex)
            {
                log.Error("Xuất HĐĐT lỗi: " + ex);
                lblWarnings.ForeColor = ErrorColor;
                lblWarnings.Text = Unwrap(ex).Message;
            }
            finally
            {
                if (!IsDisposed) SetBusy(false);
            }
        }

        private void SetBusy(bool value)
        {
            busy = value;
            // F4 comes back only when an invoice exists; the VAT and lookup buttons follow the
            // busy flag alone.
            btnF4Enabled = !value && invoice != null;
            btnVatRow.Enabled = !value;
            btnVatAll.Enabled = !value;
            btnLookupMst.Enabled = !value;
            UseWaitCursor = value;
        }

        private static Exception Unwrap(Exception ex)
        {
            // Unwraps a single level only: an AggregateException with an inner exception yields
            // that inner exception, and anything else is returned unchanged.
            return ex is AggregateException ag && ag.InnerException != null ? ag.InnerException : ex;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container; the summary labels live in tblTax's Controls and go
            // away with the form's control tree.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            pnlBody = new System.Windows.Forms.Panel();
            grid = new PrineVo.FlatGrid();
            pnlFooter = new System.Windows.Forms.Panel();
            lblWarnings = new PrineVo.Controls.FlatLabel();
            pnlSummary = new System.Windows.Forms.Panel();
            tblTax = new System.Windows.Forms.TableLayoutPanel();
            tblTotals = new System.Windows.Forms.TableLayoutPanel();
            lblcCongTien = new PrineVo.Controls.FlatLabel();
            lblvCongTien = new PrineVo.Controls.FlatLabel();
            lblcTongCK = new PrineVo.Controls.FlatLabel();
            lblvTongCK = new PrineVo.Controls.FlatLabel();
            lblcTongThue = new PrineVo.Controls.FlatLabel();
            lblvTongThue = new PrineVo.Controls.FlatLabel();
            lblcTongTT = new PrineVo.Controls.FlatLabel();
            lblvTongTT = new PrineVo.Controls.FlatLabel();
            flpVat = new System.Windows.Forms.FlowLayoutPanel();
            cboVat = new PrineVo.SydaraComboBox();
            btnVatRow = new FontAwesome.Sharp.NormalButton();
            btnVatAll = new FontAwesome.Sharp.NormalButton();
            pnlHeader = new System.Windows.Forms.Panel();
            lblSoPhieu = new PrineVo.Controls.FlatLabel();
            dtInvDate = new PrineVo.DateEditor();
            cboSeries = new PrineVo.SydaraComboBox();
            txtEmail = new PrineVo.TextEditor();
            txtAddress = new PrineVo.TextEditor();
            txtPhone = new PrineVo.TextEditor();
            txtTaxCode = new PrineVo.TextEditor();
            txtFullName = new PrineVo.TextEditor();
            txtLegalName = new PrineVo.TextEditor();
            btnLookupMst = new FontAwesome.Sharp.NormalButton();
            txtIDNumber = new PrineVo.TextEditor();
            cboPayment = new PrineVo.SydaraComboBox();
            chkSaveCustomer = new PrineVo.AdaCheckBox();
            pnlBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            pnlFooter.SuspendLayout();
            flpVat.SuspendLayout();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBody
            // 
            pnlBody.BackColor = Color.White;
            pnlBody.Controls.Add(grid);
            pnlBody.Controls.Add(pnlFooter);
            pnlBody.Controls.Add(pnlHeader);
            pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlBody.Name = "pnlBody";
            pnlBody.Padding = new System.Windows.Forms.Padding(12, 4, 12, 4);
            pnlBody.TabIndex = 0;
            // 
            // grid
            // 
            grid.Dock = System.Windows.Forms.DockStyle.Fill;
            grid.Name = "grid";
            grid.TabIndex = 1;
            // 
            // pnlFooter
            // 
            pnlFooter.Controls.Add(lblWarnings);
            pnlFooter.Controls.Add(pnlSummary);
            pnlFooter.Controls.Add(flpVat);
            pnlFooter.Name = "pnlFooter";
            pnlFooter.Size = new Size(1036, 220);
            pnlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlFooter.TabIndex = 2;
            // 
            // lblWarnings
            // 
            lblWarnings.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblWarnings.ForeColor = Color.FromArgb(180, 83, 9);
            lblWarnings.Dock = System.Windows.Forms.DockStyle.Fill;
            lblWarnings.Name = "lblWarnings";
            lblWarnings.TabIndex = 2;
            // 
            // pnlSummary
            // 
            pnlSummary.Controls.Add(tblTax);
            pnlSummary.Controls.Add(tblTotals);
            pnlSummary.Dock = System.Windows.Forms.DockStyle.Top;
            pnlSummary.Name = "pnlSummary";
            pnlSummary.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
            pnlSummary.Size = new Size(1036, 116);
            pnlSummary.TabIndex = 1;
            // 
            // tblTax
            // 
            tblTax.ColumnCount = 4;
            tblTax.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tblTax.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18F));
            tblTax.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tblTax.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 17F));
            tblTax.Dock = System.Windows.Forms.DockStyle.Fill;
            tblTax.Name = "tblTax";
            tblTax.Padding = new System.Windows.Forms.Padding(0, 0, 24, 0);
            tblTax.RowCount = 1;
            tblTax.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tblTax.TabIndex = 0;
            // 
            // tblTotals
            // 
            tblTotals.ColumnCount = 2;
            tblTotals.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 58F));
            tblTotals.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42F));
            tblTotals.Controls.Add(lblcCongTien, 0, 0);
            tblTotals.Controls.Add(lblvCongTien, 1, 0);
            tblTotals.Controls.Add(lblcTongCK, 0, 1);
            tblTotals.Controls.Add(lblvTongCK, 1, 1);
            tblTotals.Controls.Add(lblcTongThue, 0, 2);
            tblTotals.Controls.Add(lblvTongThue, 1, 2);
            tblTotals.Controls.Add(lblcTongTT, 0, 3);
            tblTotals.Controls.Add(lblvTongTT, 1, 3);
            tblTotals.Dock = System.Windows.Forms.DockStyle.Right;
            tblTotals.Name = "tblTotals";
            tblTotals.RowCount = 4;
            tblTotals.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tblTotals.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tblTotals.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tblTotals.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tblTotals.Size = new Size(360, 108);
            tblTotals.TabIndex = 1;
            // 
            // lblcCongTien
            // 
            lblcCongTien.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblcCongTien.Dock = System.Windows.Forms.DockStyle.Fill;
            lblcCongTien.Name = "lblcCongTien";
            lblcCongTien.Text = "Cộng tiền (đã trừ CK):";
            lblcCongTien.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblcCongTien.TabIndex = 0;
            // 
            // lblvCongTien
            // 
            lblvCongTien.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblvCongTien.Dock = System.Windows.Forms.DockStyle.Fill;
            lblvCongTien.Name = "lblvCongTien";
            lblvCongTien.Text = "0";
            lblvCongTien.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblvCongTien.TabIndex = 1;
            // 
            // lblcTongCK
            // 
            lblcTongCK.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblcTongCK.Dock = System.Windows.Forms.DockStyle.Fill;
            lblcTongCK.Name = "lblcTongCK";
            lblcTongCK.Text = "Tổng tiền chiết khấu:";
            lblcTongCK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblcTongCK.TabIndex = 2;
            // 
            // lblvTongCK
            // 
            lblvTongCK.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblvTongCK.Dock = System.Windows.Forms.DockStyle.Fill;
            lblvTongCK.Name = "lblvTongCK";
            lblvTongCK.Text = "0";
            lblvTongCK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblvTongCK.TabIndex = 3;
            // 
            // lblcTongThue
            // 
            lblcTongThue.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblcTongThue.Dock = System.Windows.Forms.DockStyle.Fill;
            lblcTongThue.Name = "lblcTongThue";
            lblcTongThue.Text = "Tổng tiền thuế:";
            lblcTongThue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblcTongThue.TabIndex = 4;
            // 
            // lblvTongThue
            // 
            lblvTongThue.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblvTongThue.Dock = System.Windows.Forms.DockStyle.Fill;
            lblvTongThue.Name = "lblvTongThue";
            lblvTongThue.Text = "0";
            lblvTongThue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblvTongThue.TabIndex = 5;
            // 
            // lblcTongTT
            // 
            lblcTongTT.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblcTongTT.Dock = System.Windows.Forms.DockStyle.Fill;
            lblcTongTT.Name = "lblcTongTT";
            lblcTongTT.Text = "Tổng thanh toán:";
            lblcTongTT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblcTongTT.TabIndex = 6;
            // 
            // lblvTongTT
            // 
            lblvTongTT.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblvTongTT.ForeColor = Color.FromArgb(2, 132, 199);
            lblvTongTT.Dock = System.Windows.Forms.DockStyle.Fill;
            lblvTongTT.Name = "lblvTongTT";
            lblvTongTT.Text = "0";
            lblvTongTT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lblvTongTT.TabIndex = 7;
            // 
            // flpVat
            // 
            flpVat.Controls.Add(cboVat);
            flpVat.Controls.Add(btnVatRow);
            flpVat.Controls.Add(btnVatAll);
            flpVat.Dock = System.Windows.Forms.DockStyle.Top;
            flpVat.Name = "flpVat";
            flpVat.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            flpVat.Size = new Size(1036, 44);
            flpVat.TabIndex = 0;
            flpVat.WrapContents = false;
            // 
            // cboVat
            // 
            cboVat.aaLabelWidth = 90;
            cboVat.BackColor = Color.White;
            cboVat.HideCode = false;
            cboVat.Label = "Thuế suất";
            cboVat.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            cboVat.Name = "cboVat";
            cboVat.Size = new Size(300, 32);
            cboVat.TabIndex = 0;
            // 
            // btnVatRow
            // 
            btnVatRow.BackColor = Color.White;
            btnVatRow.BorderRadius = 5;
            btnVatRow.BorderSize = 1;
            btnVatRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnVatRow.IconChar = FontAwesome.Sharp.IconChar.CloudUpload;
            btnVatRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnVatRow.IconSize = 16;
            btnVatRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnVatRow.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            btnVatRow.Name = "btnVatRow";
            btnVatRow.Size = new Size(225, 32);
            btnVatRow.TabIndex = 1;
            btnVatRow.Text = "Áp dụng cho dòng chọn";
            btnVatRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnVatRow.UseVisualStyleBackColor = false;
            btnVatRow.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            btnVatRow.Click += new System.EventHandler(btnVatRow_Click);
            // 
            // btnVatAll
            // 
            btnVatAll.BackColor = Color.White;
            btnVatAll.BorderRadius = 5;
            btnVatAll.BorderSize = 1;
            btnVatAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnVatAll.IconChar = FontAwesome.Sharp.IconChar.ArrowRotateRight;
            btnVatAll.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnVatAll.IconSize = 16;
            btnVatAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnVatAll.Margin = new System.Windows.Forms.Padding(0);
            btnVatAll.Name = "btnVatAll";
            btnVatAll.Size = new Size(210, 32);
            btnVatAll.TabIndex = 2;
            btnVatAll.Text = "Áp dụng tất cả dòng";
            btnVatAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnVatAll.UseVisualStyleBackColor = false;
            btnVatAll.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            btnVatAll.Click += new System.EventHandler(btnVatAll_Click);
            // 
            // pnlHeader
            // 
            pnlHeader.Controls.Add(chkSaveCustomer);
            pnlHeader.Controls.Add(cboPayment);
            pnlHeader.Controls.Add(txtIDNumber);
            pnlHeader.Controls.Add(btnLookupMst);
            pnlHeader.Controls.Add(lblSoPhieu);
            pnlHeader.Controls.Add(dtInvDate);
            pnlHeader.Controls.Add(cboSeries);
            pnlHeader.Controls.Add(txtEmail);
            pnlHeader.Controls.Add(txtAddress);
            pnlHeader.Controls.Add(txtPhone);
            pnlHeader.Controls.Add(txtTaxCode);
            pnlHeader.Controls.Add(txtFullName);
            pnlHeader.Controls.Add(txtLegalName);
            pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(1036, 196);
            pnlHeader.TabIndex = 0;
            // 
            // txtLegalName
            // 
            txtLegalName.aaLabelWidth = 120;
            txtLegalName.BackColor = Color.White;
            txtLegalName.Label = "Tên đơn vị";
            txtLegalName.Location = new Point(0, 6);
            txtLegalName.Name = "txtLegalName";
            txtLegalName.Size = new Size(620, 26);
            txtLegalName.TabIndex = 0;
            // 
            // txtFullName
            // 
            txtFullName.aaLabelWidth = 120;
            txtFullName.BackColor = Color.White;
            txtFullName.Label = "Người mua";
            txtFullName.Location = new Point(0, 42);
            txtFullName.Name = "txtFullName";
            txtFullName.Size = new Size(620, 26);
            txtFullName.TabIndex = 1;
            // 
            // txtTaxCode
            // 
            txtTaxCode.aaLabelWidth = 120;
            txtTaxCode.BackColor = Color.White;
            txtTaxCode.Label = "Mã số thuế";
            txtTaxCode.Location = new Point(0, 78);
            txtTaxCode.Name = "txtTaxCode";
            txtTaxCode.Size = new Size(260, 26);
            txtTaxCode.TabIndex = 2;
            // 
            // txtPhone
            // 
            txtPhone.aaLabelWidth = 112;
            txtPhone.BackColor = Color.White;
            txtPhone.Label = "Điện thoại";
            txtPhone.Location = new Point(376, 78);
            txtPhone.Name = "txtPhone";
            txtPhone.Size = new Size(244, 26);
            txtPhone.TabIndex = 3;
            // 
            // txtAddress
            // 
            txtAddress.aaLabelWidth = 120;
            txtAddress.BackColor = Color.White;
            txtAddress.Label = "Địa chỉ";
            txtAddress.Location = new Point(0, 114);
            txtAddress.Name = "txtAddress";
            txtAddress.Size = new Size(620, 26);
            txtAddress.TabIndex = 4;
            // 
            // txtEmail
            // 
            txtEmail.aaLabelWidth = 120;
            txtEmail.BackColor = Color.White;
            txtEmail.Label = "Email";
            txtEmail.Location = new Point(0, 150);
            txtEmail.Name = "txtEmail";
            txtEmail.Size = new Size(366, 26);
            txtEmail.TabIndex = 5;
            // 
            // cboSeries
            // 
            cboSeries.aaLabelWidth = 100;
            cboSeries.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboSeries.BackColor = Color.White;
            cboSeries.HideCode = false;
            cboSeries.Label = "Ký hiệu";
            cboSeries.Location = new Point(650, 4);
            cboSeries.Name = "cboSeries";
            cboSeries.Size = new Size(386, 32);
            cboSeries.TabIndex = 6;
            // 
            // dtInvDate
            // 
            dtInvDate.aaLabelWidth = 100;
            dtInvDate.BackColor = Color.White;
            dtInvDate.Label = "Ngày HĐ";
            dtInvDate.Location = new Point(650, 42);
            dtInvDate.Name = "dtInvDate";
            dtInvDate.Size = new Size(250, 30);
            dtInvDate.TabIndex = 7;
            // 
            // lblSoPhieu
            // 
            lblSoPhieu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblSoPhieu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblSoPhieu.ForeColor = Color.FromArgb(97, 110, 124);
            lblSoPhieu.Location = new Point(650, 146);
            lblSoPhieu.Name = "lblSoPhieu";
            lblSoPhieu.Size = new Size(386, 46);
            lblSoPhieu.TabIndex = 8;
            // 
            // btnLookupMst
            // 
            btnLookupMst.BackColor = Color.White;
            btnLookupMst.BorderRadius = 5;
            btnLookupMst.BorderSize = 1;
            btnLookupMst.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLookupMst.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            btnLookupMst.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnLookupMst.IconSize = 14;
            btnLookupMst.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnLookupMst.Location = new Point(266, 76);
            btnLookupMst.Name = "btnLookupMst";
            btnLookupMst.Size = new Size(100, 30);
            btnLookupMst.TabIndex = 9;
            btnLookupMst.Text = "Tra cứu";
            btnLookupMst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnLookupMst.UseVisualStyleBackColor = false;
            btnLookupMst.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            btnLookupMst.Click += new System.EventHandler(btnLookupMst_Click);
            // 
            // txtIDNumber
            // 
            txtIDNumber.aaLabelWidth = 80;
            txtIDNumber.BackColor = Color.White;
            txtIDNumber.Label = "CCCD";
            txtIDNumber.Location = new Point(376, 150);
            txtIDNumber.Name = "txtIDNumber";
            txtIDNumber.Size = new Size(244, 26);
            txtIDNumber.TabIndex = 10;
            // 
            // cboPayment
            // 
            cboPayment.aaLabelWidth = 100;
            cboPayment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboPayment.BackColor = Color.White;
            cboPayment.HideCode = false;
            cboPayment.Label = "Thanh toán";
            cboPayment.Location = new Point(650, 78);
            cboPayment.Name = "cboPayment";
            cboPayment.Size = new Size(386, 32);
            cboPayment.TabIndex = 11;
            // 
            // chkSaveCustomer
            // 
            chkSaveCustomer.BackColor = Color.White;
            chkSaveCustomer.Label = "Lưu vào danh mục khách hàng";
            chkSaveCustomer.Location = new Point(650, 116);
            chkSaveCustomer.Name = "chkSaveCustomer";
            chkSaveCustomer.Size = new Size(386, 28);
            chkSaveCustomer.TabIndex = 12;
            // 
            // S04F_EInvoicePreview
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1060, 720);
            Controls.Add(pnlBody);
            Name = "S04F_EInvoicePreview";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Xem trước hóa đơn điện tử";
            Controls.SetChildIndex(pnlBody, 0);
            pnlBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            pnlFooter.ResumeLayout(false);
            flpVat.ResumeLayout(false);
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlBody;
        private PrineVo.FlatGrid grid;
        private System.Windows.Forms.Panel pnlFooter;
        /// <summary>
        /// Shared by progress text, lookup and export errors, and the validation message list from
        /// RefreshView.
        /// </summary>
        private PrineVo.Controls.FlatLabel lblWarnings;
        private System.Windows.Forms.Panel pnlSummary;
        /// <summary>
        /// The designer's single row is replaced on each UpdateSummary call by one row per tax
        /// group plus a filler row.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tblTax;
        /// <summary>
        /// Fixed at four caption/value rows; UpdateSummary only updates the value labels' text.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tblTotals;
        private PrineVo.Controls.FlatLabel lblcCongTien;
        private PrineVo.Controls.FlatLabel lblvCongTien;
        private PrineVo.Controls.FlatLabel lblcTongCK;
        private PrineVo.Controls.FlatLabel lblvTongCK;
        private PrineVo.Controls.FlatLabel lblcTongThue;
        private PrineVo.Controls.FlatLabel lblvTongThue;
        private PrineVo.Controls.FlatLabel lblcTongTT;
        private PrineVo.Controls.FlatLabel lblvTongTT;
        private System.Windows.Forms.FlowLayoutPanel flpVat;
        private PrineVo.SydaraComboBox cboVat;
        private FontAwesome.Sharp.NormalButton btnVatRow;
        private FontAwesome.Sharp.NormalButton btnVatAll;
        private System.Windows.Forms.Panel pnlHeader;
        private PrineVo.Controls.FlatLabel lblSoPhieu;
        private PrineVo.DateEditor dtInvDate;
        private PrineVo.SydaraComboBox cboSeries;
        private PrineVo.TextEditor txtEmail;
        private PrineVo.TextEditor txtAddress;
        private PrineVo.TextEditor txtPhone;
        private PrineVo.TextEditor txtTaxCode;
        private PrineVo.TextEditor txtFullName;
        private PrineVo.TextEditor txtLegalName;
        private FontAwesome.Sharp.NormalButton btnLookupMst;
        private PrineVo.TextEditor txtIDNumber;
        private PrineVo.SydaraComboBox cboPayment;
        private PrineVo.AdaCheckBox chkSaveCustomer;

        #endregion
    }
}
