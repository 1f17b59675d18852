/*
 * Shows a grid of logged e-invoice API calls, filtered by date range, an optional single invoice
 * and an errors-only flag. LoadAsync fetches rows on a worker thread, adds a text result column
 * and binds the grid columns. A version counter makes sure only the newest load updates the form.
 * When the selection changes, ShowDetail puts the selected row's request and response bodies in
 * the lower panes, indented through Pretty. Grid_CellFormatting colors the error text.
 */
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvteRo.EInvoice.Misa;

namespace EvteRo.EInvoice.Forms
{
    /// <summary>
    /// Nhật ký gọi API hóa đơn điện tử.
    /// </summary>
    public partial class S04F_EInvoiceLog : SydaraForm
    {
        static readonly Color ErrorColor = Color.FromArgb(0xB9, 0x1C, 0x1C);

        private readonly EInvoiceRepository repo = new EInvoiceRepository();
        /// <summary>
        /// Null means the log covers all invoices; with a value, only that invoice is loaded and
        /// the default range goes back one year.
        /// </summary>
        private readonly long? eInvoiceId;
        /// <summary>
        /// Each LoadAsync call takes the next number. A run whose number is no longer current drops
        /// its result. For example, load 1 is still running when load 2 starts; load 1 then
        /// finishes, sees 1 != 2 and returns.
        /// </summary>
        private int loadVersion = 0;

        public S04F_EInvoiceLog() : this(null) { }

        public S04F_EInvoiceLog(long? eInvoiceId)
        {
            InitializeComponent();
            this.eInvoiceId = eInvoiceId;

            btnF4Visible = false;
            // At design time, grid setup, date defaults and loading are all skipped.
            if (DesignMode) return;

            EInvoiceUi.SetupGrid(grid, false);
            grid.CellFormatting += Grid_CellFormatting;
            grid.SelectionChanged += (s, e) => ShowDetail();

            // Log của một hóa đơn thì lùi một năm, không giới hạn 7 ngày như dùng chung.
            dtRange.SetValue(eInvoiceId.HasValue ? DateTime.Today.AddYears(-1) : DateTime.Today.AddDays(-7));
            dtRange.SetEndValue(DateTime.Today);

            if (eInvoiceId.HasValue)
                Text = "Nhật ký gọi API của hóa đơn";

            // The first load waits until the form is shown, so the constructor returns without
            // waiting on the database.
            Shown += async (s, e) => await LoadAsync();
        }

        private async void btnLoad_Click(object sender, EventArgs e) => await LoadAsync();

        private async System.Threading.Tasks.Task LoadAsync()
        {
            int version = ++loadVersion;
            // Filter values are read here on the UI thread, because the background lambda must not
            // touch controls.
            var tu = dtRange.Start.Date;
            var den = dtRange.End.Date;
            var onlyError = chkOnlyError.Checked;
            btnLoad.Enabled = false;
            UseWaitCursor = true;
            try
            {
                var dt = await System.Threading.Tasks.Task.Run(() =>
                {
                    var data = repo.GetLogs(tu, den, eInvoiceId, onlyError);
                    // A row whose IsSuccess is null counts as an error, just like false.
                    data.Columns.Add("KetQua", typeof(string));   // cột kết quả bằng chữ để tô màu ô lỗi
                    foreach (DataRow r in data.Rows)
                        r["KetQua"] = r["IsSuccess"] != DBNull.Value && Convert.ToBoolean(r["IsSuccess"]) ? "OK" : "Lỗi";
                    return data;
                });

                // Checked after the await, because the user may have started a newer load or
                // closed the form in the meantime.
                if (version != loadVersion || IsDisposed)
                    return;

                EInvoiceUi.Bind(grid, dt,
                    EInvoiceUi.Col("CreatedAt", "Thời gian", 150, "dd/MM/yyyy HH:mm:ss", TextAlignEnum.LeftCenter),
                    EInvoiceUi.Col("ActionName", "Thao tác", 120, null, TextAlignEnum.LeftCenter),
                    EInvoiceUi.Col("KetQua", "Kết quả", 70, null, TextAlignEnum.CenterCenter),
                    EInvoiceUi.Col("ResponseStatusCode", "HTTP", 60, null, TextAlignEnum.CenterCenter),
                    EInvoiceUi.Col("ErrorCode", "Mã lỗi", 160, null, TextAlignEnum.LeftCenter),
                    EInvoiceUi.Col("ErrorMessage", "Mô tả lỗi", 300, null, TextAlignEnum.LeftCenter),
                    EInvoiceUi.Col("DurationMs", "ms", 70, "#,##0", TextAlignEnum.RightCenter),
                    EInvoiceUi.Col("EInvoiceID", "ID HĐĐT", 80, null, TextAlignEnum.RightCenter),
                    EInvoiceUi.Col("CreatedBy", "Người gọi", 100, null, TextAlignEnum.LeftCenter),
                    EInvoiceUi.Col("EndpointUrl", "Địa chỉ", 360, null, TextAlignEnum.LeftCenter));

                // Selecting the first row fills the detail panes right away.
                if (grid.Rows.Count > 0 && grid.Cols.Contains("CreatedAt"))
                    grid.CurrentCell = grid.Rows[0].Cells[grid.Cols["CreatedAt"].Index];
                ShowDetail();
            }
            catch (Exception ex)
            {
                log.Error("Đọc log HĐĐT lỗi: " + ex);
                Msg.Warning("Không đọc được nhật ký: " + ex.Message);
            }
            finally
            {
                // Only the current load restores the button and cursor. Otherwise a stale load
                // finishing would re-enable them while a newer one is still running.
                if (version == loadVersion && !IsDisposed)
                {
                    btnLoad.Enabled = true;
                    UseWaitCursor = false;
                }
            }
        }

        private void ShowDetail()
        {
            // With no current cell, both panes are cleared.
            var row = grid.CurrentCell == null ? null : grid.GetDataRow(grid.CurrentCell.RowIndex);
            txtRequest.Text = row == null ? "" : Pretty(row["RequestBody"] as string);
            txtResponse.Text = row == null ? "" : Pretty(row["ResponseBody"] as string);
        }

        static string Pretty(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return "";
            var t = text.Trim();
            // Text that does not look like JSON is returned untrimmed.
            if (!t.StartsWith("{") && !t.StartsWith("[")) return text;
            try
            {
                var token = JToken.Parse(t);
                // Only top-level properties of an object are visited. Each string value goes to
                // MisaApiClient.UnwrapJson, and a non-string result replaces it so that it is
                // indented with the rest.
                if (token is JObject obj)
                    foreach (var prop in obj.Properties())
                        if (prop.Value.Type == JTokenType.String)
                        {
                            var inner = MisaApiClient.UnwrapJson(prop.Value);
                            if (inner != null && inner.Type != JTokenType.String)
                                prop.Value = inner;
                        }
                // JToken.ToString có thể xuống dòng bằng "\n", còn TextEditor chỉ hiểu "\r\n".
                return token.ToString(Formatting.Indented).Replace("\n", "\r\n").Replace("\r\r\n", "\r\n");
            }
            catch (JsonException)
            {
                // Text that looks like JSON but fails to parse is shown as stored.
                return text;
            }
        }

        void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only data cells of the KetQua column are colored; headers and other columns keep
            // their style.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || grid.Columns[e.ColumnIndex].Name != "KetQua")
                return;
            if (e.Value as string == "Lỗi")
            {
                e.CellStyle.ForeColor = ErrorColor;
                e.CellStyle.SelectionForeColor = ErrorColor;
            }
        }
    }
}
