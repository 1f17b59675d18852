/*
 * Runs a label-printing screen for sales vouchers: ReloadAsync pulls item lines on a worker
 * thread, tags each with its load position and binds them to the grid, where the user ticks rows
 * and edits label counts and notes. Every change to ticks, options or template goes through
 * SchedulePreview, whose 400 ms timer runs RenderPreview once input pauses. PrintLabels sends the
 * checked rows through the chosen report template to a printer and, only after printing succeeds,
 * saves a print log and marks the rows as printed. The rows shown live in table and the rows
 * hidden by the "not fully printed" filter live in hiddenRows. Each refilter joins the two sets
 * again in load order before splitting them.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Grid;
using PrineVo.Module.Reports;
using PrineVo.Reports;
using static PrineVo.Views;
using FastReport;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static PrineVo.StringUtils;

namespace EvteRo.PosBanHang.InTem
{
    [MenuForm("S04F_InTemNhomKinh")]
    public partial class S04F_InTemNhomKinh : SydaraForm, IFormAddTap
    {
        #region Cấu hình lưới
        /// <summary>
        /// Layout spec for one visible grid column, built by Col and applied by BindGrid.
        /// </summary>
        private sealed class GridCol
        {
            public string Name;
            public string Caption;
            public int Width;
            public string Format;
            /// <summary>
            /// Alignment handed straight to the grid column's TextAlign.
            /// </summary>
            public C1.Win.C1FlexGrid.TextAlignEnum Align;
        }

        /// <summary>
        /// Upper bound on labels rendered in the preview; LimitForPreview stops adding rows once
        /// the running total reaches it.
        /// </summary>
        private const int MaxPreviewLabels = 300;
        /// <summary>
        /// Column added to every loaded table holding the row's load index, so merged or checked
        /// rows can be put back in load order.
        /// </summary>
        private const string ColSortIdx = "SortIdx";
        /// <summary>
        /// Third format section is empty, so a zero value shows as a blank cell.
        /// </summary>
        private const string NumZeroBlank = "#,##0.##;-#,##0.##;''";

        private static readonly System.Drawing.Color MutedColor = System.Drawing.Color.FromArgb(71, 85, 105);
        private static readonly System.Drawing.Color ErrorColor = System.Drawing.Color.FromArgb(180, 35, 24);
        private static readonly System.Drawing.Color WarnColor = System.Drawing.Color.FromArgb(180, 83, 9);
        private static readonly System.Drawing.Color DoneColor = System.Drawing.Color.FromArgb(22, 101, 52);
        private static readonly System.Drawing.Color DoneBack = System.Drawing.Color.FromArgb(220, 252, 231);
        private static readonly System.Drawing.Color PartColor = System.Drawing.Color.FromArgb(146, 64, 14);
        private static readonly System.Drawing.Color PartBack = System.Drawing.Color.FromArgb(254, 243, 199);
        private static readonly System.Drawing.Color EditBack = System.Drawing.Color.FromArgb(240, 249, 255);

        /// <summary>
        /// Columns searched by ApplySearch; any not present in the loaded table are skipped.
        /// </summary>
        private static readonly string[] SearchCols =
        {
            "SoCT", "TenKH", "MaHang", "TenHang", "TenGC", "GhiChuTem", "DcGiaoHang"
        };
        #endregion

        #region Trạng thái
        /// <summary>
        /// Rows currently bound to the grid; null until the first successful load.
        /// </summary>
        private System.Data.DataTable table;
        /// <summary>
        /// Rows held back by the "not fully printed" filter; null when nothing is hidden.
        /// </summary>
        private System.Data.DataTable hiddenRows;
        /// <summary>
        /// Incremented by each ReloadAsync; a load whose captured version no longer matches
        /// discards its result.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// True while cboChungTu is being rebound, so its item-changed handler does not start a
        /// reload.
        /// </summary>
        private bool binding;
        /// <summary>
        /// Debounce timer: SchedulePreview restarts it, and each tick stops it before rendering, so
        /// a burst of edits gives one render.
        /// </summary>
        private readonly System.Windows.Forms.Timer tmrPreview = new System.Windows.Forms.Timer { Interval = 400 };
        private System.Collections.Generic.List<PrineVo.Module.Reports.ReportItem> mauTems =
            new System.Collections.Generic.List<PrineVo.Module.Reports.ReportItem>();
        #endregion
        #region Khởi tạo
        public S04F_InTemNhomKinh()
        {
            InitializeComponent();

            // F4 is hidden and disabled before the DesignMode check, so the designer view shows
            // the same button state.
            btnF4Visible = false;
            btnF4Enabled = false;

            if (DesignMode) return;

            // Lets the form see F5/F8/F9 before the focused control, which SydaraForm_KeyDown
            // depends on.
            KeyPreview = true;
            SetupGrid();
            BindStaticCombos();
            cboKhachHang.aaInsertRowNull = true;
            cboKhachHang.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang);
            // Default range covers today and the two days before it.
            dtRange.SetValue(System.DateTime.Today.AddDays(-2));
            dtRange.SetEndValue(System.DateTime.Today);
            // In voucher mode, a new date range has to refresh the voucher list the combo offers.
            dtRange.DateChanged += (s, e) => { if (togTheoChungTu.Checked) LoadChungTuList(); };
            txtSoBan.IntValue = 1;
            txtSearch.TextChangedEvent += (s, e) => ApplySearch();
            tmrPreview.Tick += (s, e) => { tmrPreview.Stop(); RenderPreview(); };
            // The timer is a field and not in the designer container, so it is disposed here.
            Disposed += (s, e) => tmrPreview.Dispose();
            // Templates and data load only after the form is shown, keeping the constructor free
            // of I/O.
            Shown += async (s, e) => await InitAsync();
        }

        private void SetupGrid()
        {
            g.AllowAddNew = false;
            g.AllowDelete = false;
            g.SelectionMode = DataGridViewSelectionMode.CellSelect;
            g.BorderStyle = BorderStyle.None;

            // The check column named Chon is what CheckedRows, PrintRows and the auto-selection in
            // ReloadAsync read and write.
            g.WithCheckColumn("Chon");
            // Groups rows by NhomCT with a count subtotal placed above each group.
            g.GroupBy("NhomCT")
                .Subtotal(FlatAggregate.Count, 0, "NhomCT", "NhomCT", caption: "{0}")
                .WithSubtotalPosition(FlatSubtotalPosition.TopOfGroup);
            g.WithSubTotalCols("SoLuongCW", "SoLuong");

            // Both row and group checkbox changes must refresh the summary and the preview.
            g.CheckedChanged += (s, e) => OnSelectionChanged();
            g.AfterGroupCheck += (s, e) => OnSelectionChanged();
            g.AfterEdit += g_AfterEdit;
            g.CellFormatting += g_CellFormatting;
            // Moving the current cell pages the preview to that row's labels.
            g.CurrentCellChanged += (s, e) => JumpPreviewToCurrentRow();
        }

        private void BindStaticCombos()
        {
            // Codes ALL, DDH and HDB are passed as-is to the repository by LoaiCT; ALL is also the
            // fallback when nothing is selected.
            var loai = CodeName();
            loai.Rows.Add("ALL", "Tất cả (ĐĐH bán + HĐ bán sỉ)");
            loai.Rows.Add("DDH", "Đơn đặt hàng bán");
            loai.Rows.Add("HDB", "Hóa đơn bán sỉ");
            cboLoaiCT.DataSource = loai;
            cboLoaiCT.SelectedValue = "ALL";

            // These codes become InTemOptions.MaQuet, with KEY as the fallback in Options.
            var ma = CodeName();
            ma.Rows.Add("KEY", "Số CT | ID dòng | số tấm");
            ma.Rows.Add("MAHANG", "Mã hàng");
            ma.Rows.Add("SOCT", "Số chứng từ");
            ma.Rows.Add("KICHTHUOC", "Mã hàng | Dài x Rộng");
            cboMaQuet.DataSource = ma;
            cboMaQuet.SelectedValue = "KEY";
        }
        #endregion

        #region Load dữ liệu
        /// <summary>
        /// Loads template items on a worker thread, fills the template combo and then always loads
        /// data, even when the template load throws.
        /// </summary>
        private async System.Threading.Tasks.Task InitAsync()
        {
            try
            {
                var list = await System.Threading.Tasks.Task.Run(() => ReportUtils.GetReportItems("S04F_InTemNhomKinh"));
                // The form may have closed while the worker ran, so UI access stops here.
                if (IsDisposed) return;
                mauTems = list ?? new System.Collections.Generic.List<PrineVo.Module.Reports.ReportItem>();
                var dt = CodeName();
                foreach (var m in mauTems)
                {
                    // A template without a name shows its code instead.
                    dt.Rows.Add(m.Code, string.IsNullOrEmpty(m.Name) ? m.Code : m.Name);
                }
                cboMauTem.DataSource = dt;
                if (mauTems.Count > 0)
                {
                    cboMauTem.SelectedValue = mauTems[0].Code;
                }
                else
                {
                    SetStatus("Chưa có mẫu tem (sys_Report: S04F_InTemNhomKinh). Kiểm tra script cập nhật CSDL.", WarnColor);
                }
            }
            catch (Exception ex)
            {
                log.Error("Tải danh sách mẫu tem lỗi: " + ex);
            }

            await ReloadAsync();
        }

        /// <summary>
        /// async void is acceptable here because ReloadAsync catches its own exceptions.
        /// </summary>
        private async void btnLayDuLieu_Click(object sender, EventArgs e)
        {
            await ReloadAsync();
        }

        private async void cboChungTu_aaItemChanged(object sender, EventArgs e)
        {
            // Ignores changes made by LoadChungTuList while rebinding and changes while the screen
            // is in date/customer mode.
            if (binding || !togTheoChungTu.Checked) return;
            await ReloadAsync();
        }

        private void cboLoaiCT_aaItemChanged(object sender, EventArgs e)
        {
            if (togTheoChungTu.Checked) LoadChungTuList();
        }

        /// <summary>
        /// Swaps the customer filter for the voucher picker; ReloadAsync reads whichever one the
        /// toggle selects.
        /// </summary>
        private void togTheoChungTu_CheckedChanged(object sender, EventArgs e)
        {
            bool theoCT = togTheoChungTu.Checked;
            cboKhachHang.Visible = !theoCT;
            cboChungTu.Visible = theoCT;
            if (theoCT) LoadChungTuList();
        }

        /// <summary>
        /// Fills the voucher combo for the current type and date range. The previous selection is
        /// kept only if that code is still in the new list.
        /// </summary>
        private async void LoadChungTuList()
        {
            string loai = LoaiCT();
            DateTime tu = dtRange.Start.Date;
            DateTime den = dtRange.End.Date;

            try
            {
                var dt = await System.Threading.Tasks.Task.Run(() => InTemNhomKinhRepository.GetChungTu(loai, tu, den));
                if (IsDisposed) return;
                string cur = cboChungTu.SelectedValue;
                binding = true;
                try
                {
                    cboChungTu.DataSource = dt;
                    // Single quotes are doubled so the code is a valid DataTable.Select string
                    // literal.
                    if (!string.IsNullOrEmpty(cur) && dt.Select("Code = '" + cur.Replace("'", "''") + "'").Length > 0)
                        cboChungTu.SelectedValue = cur;
                }
                finally
                {
                    binding = false;
                }
                SetStatus(string.Format("{0:N0} chứng từ trong khoảng ngày. Chọn số chứng từ để lấy dòng hàng.", dt.Rows.Count), MutedColor);
            }
            catch (Exception ex)
            {
                log.Error("Tải danh sách chứng từ lỗi: " + ex);
                SetStatus("Không tải được danh sách chứng từ: " + ex.Message, ErrorColor);
            }
        }
        /// <summary>
        /// Loads item lines either for one voucher (toggle on) or for a date range and optional
        /// customer (toggle off), then filters and binds them.
        /// </summary>
        public async System.Threading.Tasks.Task ReloadAsync()
        {
            // Captures this call's version; a later call makes this one's result stale, both in
            // the bind step and in the finally block.
            int version = ++loadVersion;
            string loai = LoaiCT();
            DateTime tu = dtRange.Start.Date;
            DateTime den = dtRange.End.Date;
            // Customer filter applies only in date mode; an unselected customer becomes an empty
            // string.
            string maKH = togTheoChungTu.Checked ? "" : (cboKhachHang.SelectedValue ?? "");
            string id1 = "";

            if (togTheoChungTu.Checked)
            {
                // The voucher combo value has the form type|id. For example "DDH|123" gives loai
                // "DDH" and id1 "123". A value with no separator, or with one at position 0, is
                // rejected.
                string key = cboChungTu.SelectedValue ?? "";
                int sep = key.IndexOf('|');
                if (sep <= 0)
                {
                    SetStatus("Chọn số chứng từ cần in tem.", WarnColor);
                    return;
                }
                loai = key.Substring(0, sep);
                id1 = key.Substring(sep + 1);
            }
            else if (den < tu)
            {
                SetStatus("Ngày bắt đầu lớn hơn ngày kết thúc.", ErrorColor);
                return;
            }

            btnLayDuLieu.Enabled = false;
            UseWaitCursor = true;
            SetStatus("Đang tải dữ liệu...", MutedColor);
            try
            {
                var dt = await System.Threading.Tasks.Task.Run(() =>
                {
                    System.Data.DataTable d = InTemNhomKinhRepository.GetItems(loai, tu, den, maKH, id1);
                    InTemNhomKinhData.PrepareGridTable(d);
                    // SortIdx is numbered 0..n-1 in repository order, before the grid can regroup
                    // or sort anything.
                    d.Columns.Add(ColSortIdx, typeof(int));
                    for (int i = 0; i < d.Rows.Count; i++) d.Rows[i][ColSortIdx] = i;
                    return d;
                });
                // A newer load has started or the form is gone, so this result is dropped without
                // touching the UI.
                if (version != loadVersion || IsDisposed) return;

                // A fresh table replaces all old state, so rows hidden from the previous load are
                // discarded too.
                hiddenRows = null;
                table = dt;
                if (togTheoChungTu.Checked)
                {
                    foreach (System.Data.DataRow r in table.Rows)
                    {
                        // In voucher mode every row is pre-ticked when DaIn is below SoTamCT; for
                        // example DaIn 2 and SoTamCT 5 gives true, and 5 and 5 gives false.
                        r["Chon"] = System.Convert.ToInt32(r["DaIn"]) < System.Convert.ToInt32(r["SoTamCT"]);
                    }
                }
                ApplyChuaInFilterAndBind();
                SetStatus(string.Format("Đã tải {0:N0} dòng hàng của {1:N0} chứng từ.",
                    dt.Rows.Count, CountVouchers(dt.Rows.Cast<System.Data.DataRow>())), MutedColor);
            }
            catch (Exception ex)
            {
                log.Error("Tải dòng hàng in tem lỗi: " + ex);
                SetStatus("Không tải được dữ liệu: " + ex.Message, ErrorColor);
            }
            finally
            {
                // Only the latest load restores the button and cursor, so an older call finishing
                // late cannot re-enable F5 while a newer one is still running.
                if (version == loadVersion && !IsDisposed)
                {
                    btnLayDuLieu.Enabled = true;
                    UseWaitCursor = false;
                }
            }
        }
        #endregion

        #region Lưới
        /// <summary>
        /// Rebuilds the shown and hidden sets from all rows each time, so unticking the filter
        /// brings hidden rows back in their original SortIdx position.
        /// </summary>
        private void ApplyChuaInFilterAndBind()
        {
            if (table == null) return;
            var allRows = table.Rows.Cast<System.Data.DataRow>()
                .Concat(hiddenRows != null ? hiddenRows.Rows.Cast<System.Data.DataRow>() : Enumerable.Empty<System.Data.DataRow>())
                .OrderBy(r => System.Convert.ToInt32(r[ColSortIdx]))
                .ToList();
            var showTable = table.Clone();
            var hideTable = table.Clone();
            bool hideDone = chkChuaInDu.Checked;
            foreach (var r in allRows)
            {
                // A row counts as done when DaIn reaches SoTamCT; with the filter on, done rows
                // move to the hidden table.
                bool daUInDu = System.Convert.ToInt32(r["DaIn"]) >= System.Convert.ToInt32(r["SoTamCT"]);
                (hideDone && daUInDu ? hideTable : showTable).ImportRow(r);
            }
            showTable.AcceptChanges();
            table = showTable;
            hiddenRows = hideTable.Rows.Count > 0 ? hideTable : null;
            BindGrid();
        }

        /// <summary>
        /// Rebinds the grid to table and lays out the fixed column set, then refreshes subtotals,
        /// search and summary.
        /// </summary>
        private void BindGrid()
        {
            g.Redraw = false;
            try
            {
                // Clearing DataSource first forces a full rebind even when the same table instance
                // is assigned.
                g.DataSource = null;
                g.DataSource = table;
                g.ReadOnly = false;

                var cols = new GridCol[]
                {
                    Col("MaHang", "Mã hàng", 110),
                    Col("TenHang", "Tên hàng", 240),
                    Col("DoDay", "Dày", 60, NumZeroBlank, C1.Win.C1FlexGrid.TextAlignEnum.RightCenter),
                    Col("DoDai", "Dài", 75, NumZeroBlank, C1.Win.C1FlexGrid.TextAlignEnum.RightCenter),
                    Col("DoRong", "Rộng", 75, NumZeroBlank, C1.Win.C1FlexGrid.TextAlignEnum.RightCenter),
                    Col("TenGC", "Gia công", 190),
                    Col("SoLuongCW", "SL tấm", 70, NumZeroBlank, C1.Win.C1FlexGrid.TextAlignEnum.RightCenter),
                    Col("SoLuong", "Số lượng", 85, "#,##0.##", C1.Win.C1FlexGrid.TextAlignEnum.RightCenter),
                    Col("DVT", "ĐVT", 55),
                    Col("SLTem", "SL tem ✎", 75, "#,##0", C1.Win.C1FlexGrid.TextAlignEnum.RightCenter),
                    Col("GhiChuTem", "Vị trí / Ghi chú tem ✎", 190),
                    Col("TrangThai", "Đã in", 85, null, C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter)
                };

                // Every grid column not in this list, apart from the check column, is hidden.
                var visible = new System.Collections.Generic.HashSet<string>(
                    cols.Select(c => c.Name), StringComparer.OrdinalIgnoreCase) { "Chon" };
                for (int i = 0; i < g.Cols.Count; i++)
                {
                    g.Cols[i].Visible = visible.Contains(g.Cols[i].Name);
                    // All columns start read-only; only SLTem and GhiChuTem are reopened below.
                    g.Cols[i].AllowEditing = false;
                }

                // Widths are given at 96 DPI and scaled; for example 110 at 144 DPI becomes 165.
                float scale = g.GetDeviceDpi() / 96f;
                for (int i = 0; i < cols.Length; i++)
                {
                    GridCol c = cols[i];
                    // A spec whose column is absent from the loaded data is skipped, so the grid
                    // does not throw on it.
                    if (!g.Cols.Contains(c.Name)) continue;
                    FlatColInfo col = g.Cols[c.Name];
                    col.Caption = c.Caption;
                    col.Width = (int)(c.Width * scale);
                    col.TextAlign = c.Align;
                    col.Format = c.Format ?? string.Empty;
                    col.Visible = true;
                    // Columns take array order starting at index 1, with index 0 left as it was.
                    col.Move(i + 1);
                }

                // These two lookups assume both columns exist in the data; unlike the loop above,
                // they do not check first.
                g.Cols["SLTem"].AllowEditing = true;
                g.Cols["GhiChuTem"].AllowEditing = true;
            }
            finally
            {
                g.Redraw = true;
            }

            // Subtotals and search are recomputed after redraw resumes because rebinding drops
            // them.
            g.LoadSubTotals();
            ApplySearch();
            OnSelectionChanged();
        }

        private void ApplySearch()
        {
            if (table == null) return;
            g.ApplySearch((txtSearch.Text ?? "").Trim(),
                SearchCols.Where(c => table.Columns.Contains(c)).ToList());
        }

        private void chkChuaInDu_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChuaInFilterAndBind();
        }

        /// <summary>
        /// Handles edits to the two editable columns.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            if (StringUtils.IsEqual(e.ColName, "SLTem"))
            {
                DataRow r = g.GetDataRow(e.Row);
                if (r != null)
                {
                    int sl = TalriRo.Fields.ToInt(r["SLTem"]);
                    // A negative label count is reset to 0. A positive count ticks the row so it
                    // gets printed. A count of 0 leaves the tick as it was.
                    if (sl < 0)
                    {
                        r["SLTem"] = 0;
                    }
                    else if (sl > 0)
                    {
                        r["Chon"] = true;
                    }
                }
                OnSelectionChanged();
            }
            else if (StringUtils.IsEqual(e.ColName, "GhiChuTem"))
            {
                SchedulePreview();
            }
        }

        /// <summary>
        /// Tints the editable cells and colours the printed-status cell by progress.
        /// </summary>
        private void g_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            string col = g.Columns[e.ColumnIndex].Name;
            if (col != "TrangThai" && col != "SLTem" && col != "GhiChuTem") return;
            DataRow r = g.GetDataRow(e.RowIndex);
            if (r == null) return;
            if (col != "TrangThai")
            {
                e.CellStyle.BackColor = EditBack;
                return;
            }
            int daIn = TalriRo.Fields.ToInt(r["DaIn"]);
            int soTam = TalriRo.Fields.ToInt(r["SoTamCT"]);
            // A row with nothing printed keeps the default style.
            if (daIn <= 0) return;
            // Full when DaIn reaches SoTamCT (green); partial otherwise, for example 2 of 5
            // (amber).
            bool du = daIn >= soTam;
            e.CellStyle.ForeColor = du ? DoneColor : PartColor;
            e.CellStyle.BackColor = du ? DoneBack : PartBack;
            // Keeps the status colour readable while the cell is selected.
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
        }

        private void btnMoHet_Click(object sender, EventArgs e)
        {
            g.ExpandAll();
        }

        private void btnThuGon_Click(object sender, EventArgs e)
        {
            g.CollapseToLevel(0);
        }

        private void btnSLTheoTam_Click(object sender, EventArgs e)
        {
            SetSoTem(false);
        }

        private void btnChiPhanChuaIn_Click(object sender, EventArgs e)
        {
            SetSoTem(true);
        }

        /// <summary>
        /// Rewrites SLTem on every data row in the grid. The flag is true from the "SL tem = Chưa
        /// in" button and false from "SL tem = Số tấm". The grid is repainted because the values
        /// change outside a cell edit.
        /// </summary>
        private void SetSoTem(bool chiPhanChuaIn)
        {
            if (table == null) return;
            InTemNhomKinhData.SetSoTem(g.AllDataRows().ToList(), chiPhanChuaIn);
            g.Invalidate();
            OnSelectionChanged();
        }
        #endregion

        #region Chọn dòng & xem trước
        private void OnSelectionChanged()
        {
            UpdateSummary();
            SchedulePreview();
        }

        /// <summary>
        /// Summary counts vouchers over shown rows, and labels over rows PrintRows returns: the sum
        /// of SLTem times copies. For example SLTem 2, 4 and 1 with 2 copies gives 14.
        /// </summary>
        private void UpdateSummary()
        {
            if (table == null)
            {
                ShowSummary(0, 0, 0, 0);
                return;
            }
            var tatCa = table.Rows.Cast<System.Data.DataRow>().ToList();
            var chon = PrintRows();
            int soBan = SoBan();
            int tongTem = chon.Sum(r => TalriRo.Fields.ToInt(r["SLTem"])) * soBan;
            ShowSummary(CountVouchers(tatCa), chon.Count, tatCa.Count, tongTem);
        }

        private void ShowSummary(int soChungTu, int dongChon, int tongDong, int tongTem)
        {
            // The label total is shown on the print button itself; the full breakdown goes into
            // its accessible description.
            btnInTem.Text = tongTem > 0 ? string.Format("In {0:N0} tem (F9)", tongTem) : "In tem (F9)";
            btnInTem.AccessibleDescription = string.Format(
                "Chứng từ: {0:N0} · Dòng chọn: {1:N0}/{2:N0} · Tổng tem: {3:N0}",
                soChungTu, dongChon, tongDong, tongTem);
        }

        /// <summary>
        /// Rows to print: those InTemNhomKinhData.PrintableRows keeps from the checked rows, put
        /// back in load order whatever the grid's current order is.
        /// </summary>
        private System.Collections.Generic.List<System.Data.DataRow> PrintRows()
        {
            if (table == null) return new System.Collections.Generic.List<System.Data.DataRow>();
            return InTemNhomKinhData.PrintableRows(g.CheckedRows)
                .OrderBy(r => System.Convert.ToInt32(r[ColSortIdx])).ToList();
        }

        private void PrintOption_Changed(object sender, EventArgs e)
        {
            // Writes the clamped copy count back into the box, so an entry of 0 shows as 1 and 35
            // shows as 20.
            if (SoBan() != txtSoBan.IntValue) txtSoBan.IntValue = SoBan();
            UpdateSummary();
            SchedulePreview();
        }

        private void cboMauTem_aaItemChanged(object sender, EventArgs e)
        {
            SchedulePreview();
        }

        /// <summary>
        /// Stop then Start restarts the 400 ms wait, so only the last change in a burst renders.
        /// </summary>
        private void SchedulePreview()
        {
            tmrPreview.Stop();
            tmrPreview.Start();
        }

        /// <summary>
        /// Snapshot of the print options passed to the data builders; an empty code selection falls
        /// back to KEY.
        /// </summary>
        private InTemOptions Options()
        {
            return new InTemOptions
            {
                SoBan = SoBan(),
                DanhSoTam = chkDanhSoTam.Checked,
                InTenKH = chkInTenKH.Checked,
                InDiaChi = chkInDiaChi.Checked,
                InGhiChuPhieu = chkInGhiChuPhieu.Checked,
                MaQuet = string.IsNullOrEmpty(cboMaQuet.SelectedValue) ? "KEY" : cboMaQuet.SelectedValue
            };
        }

        /// <summary>
        /// Copy count is clamped to the range 1..20.
        /// </summary>
        private int SoBan()
        {
            int n = txtSoBan.IntValue;
            return n < 1 ? 1 : (n > 20 ? 20 : n);
        }

        /// <summary>
        /// Falls back to the first template when the selected code is not in the list; returns null
        /// only when no templates loaded.
        /// </summary>
        private PrineVo.Module.Reports.ReportItem MauTem()
        {
            string code = cboMauTem.SelectedValue;
            return mauTems.FirstOrDefault(m => m.Code == code) ?? mauTems.FirstOrDefault();
        }

        /// <summary>
        /// Matches "Kien" anywhere in the template code, ignoring case; this switches how
        /// JumpPreviewToCurrentRow counts pages.
        /// </summary>
        private bool IsMauKien(PrineVo.Module.Reports.ReportItem mau)
        {
            return mau != null && mau.Code != null && mau.Code.IndexOf("Kien", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Returns null when there is no template or its file is missing. Each dataset table that
        /// has a data source of the same name in the report is enabled.
        /// </summary>
        private FastReport.Report LoadReport(PrineVo.Module.Reports.ReportItem mau, System.Data.DataSet ds)
        {
            if (mau == null || !ReportFiles.IsFileExists(mau.Code)) return null;
            var rpt = new FastReport.Report();
            rpt.Load(mau.GetReportFile());
            rpt.RegisterData(ds);
            foreach (System.Data.DataTable dt in ds.Tables)
            {
                var src = rpt.GetDataSource(dt.TableName);
                if (src != null) src.Enabled = true;
            }
            return rpt;
        }

        /// <summary>
        /// Runs on the timer tick. It always clears the old preview first, so having no template or
        /// no rows leaves the preview empty.
        /// </summary>
        private void RenderPreview()
        {
            if (IsDisposed) return;
            var mau = MauTem();
            var rows = PrintRows();
            var opt = Options();
            try
            {
                // The old report is cleared out of the preview before it is disposed.
                var old = prvPreview.Report;
                prvPreview.Clear();
                old?.Dispose();
                if (mau == null || rows.Count == 0) return;

                // Large selections are cut down for the preview only; printing uses every row.
                var shown = LimitForPreview(rows, opt);
                var rpt = LoadReport(mau, InTemNhomKinhData.BuildPrintDataSet(shown, opt));
                if (rpt == null)
                {
                    SetStatus("Không tìm thấy file mẫu tem: " + mau.Code, ErrorColor);
                    return;
                }
                rpt.Preview = prvPreview;
                rpt.Show();
                // Re-syncs the page to the grid's current row after each render.
                JumpPreviewToCurrentRow();
            }
            catch (Exception ex)
            {
                log.Error("Xem trước tem lỗi: " + ex);
                SetStatus("Không xem trước được tem: " + ex.Message, ErrorColor);
            }
        }

        /// <summary>
        /// Takes whole rows until labels (SLTem times copies) reach the limit, so the last row can
        /// push past it. For example, with 2 copies and SLTem 100, 60 and 50, the totals are 200
        /// and then 320, so only the first two rows are kept.
        /// </summary>
        private static System.Collections.Generic.List<System.Data.DataRow> LimitForPreview(
            System.Collections.Generic.List<System.Data.DataRow> rows, InTemOptions opt)
        {
            var list = new System.Collections.Generic.List<System.Data.DataRow>();
            int sum = 0;
            foreach (var r in rows)
            {
                list.Add(r);
                sum += TalriRo.Fields.ToInt(r["SLTem"]) * Math.Max(1, opt.SoBan);
                if (sum >= MaxPreviewLabels) break;
            }
            return list;
        }

        /// <summary>
        /// Works out the preview page of the current row by walking PrintRows in order up to it.
        /// </summary>
        private void JumpPreviewToCurrentRow()
        {
            if (prvPreview.Report == null || g.CurrentCell == null) return;
            var target = g.GetDataRow(g.CurrentCell.RowIndex);
            if (target == null) return;
            var rows = PrintRows();
            int soTrang = 0;
            bool found = false;
            int soBan = SoBan();
            bool kien = IsMauKien(MauTem());
            string lastCT = "";
            foreach (var r in rows)
            {
                // Template with Kien in its code: one page per run of rows with the same SoCT, so
                // the index only grows when SoCT changes. The first row never adds to it.
                if (kien)
                {
                    string ct = Convert.ToString(r["SoCT"]);
                    if (ct != lastCT && lastCT.Length > 0) soTrang++;
                    lastCT = ct;
                    if (ReferenceEquals(r, target))
                    {
                        found = true;
                        break;
                    }
                }
                else
                {
                    if (ReferenceEquals(r, target))
                    {
                        found = true;
                        break;
                    }
                    // Other templates: earlier rows add SLTem times copies pages each, so each
                    // label counts as one page.
                    soTrang += TalriRo.Fields.ToInt(r["SLTem"]) * soBan;
                }
            }
            // Rows past the preview limit, or rows not in the print set, leave the page unchanged.
            if (!found || soTrang >= prvPreview.PageCount) return;
            try
            {
                // PageNo is 1-based while the count above is 0-based.
                prvPreview.PageNo = soTrang + 1;
            }
            catch (Exception ex)
            {
                log.Debug("Chuyển trang xem trước: " + ex.Message);
            }
        }
        #endregion

        #region In & thiết kế mẫu
        private void btnInTem_Click(object sender, EventArgs e)
        {
            PrintLabels();
        }

        private void PrintLabels()
        {
            var mau = MauTem();
            if (mau == null)
            {
                Msg.Warning("Chưa có mẫu tem. Kiểm tra sys_Report (S04F_InTemNhomKinh).");
                return;
            }
            // Commits a pending cell edit so an SLTem value being typed counts in the print set.
            g.EndEdit();
            var rows = PrintRows();
            if (rows.Count == 0)
            {
                Msg.Warning("Chưa chọn dòng nào có SL tem lớn hơn 0.");
                return;
            }

            var opt = Options();
            System.Collections.Generic.List<InTemLogEntry> logEntries;
            int tongTem;
            try
            {
                using (var rpt = LoadReport(mau, InTemNhomKinhData.BuildPrintDataSet(rows, opt)))
                {
                    if (rpt == null)
                    {
                        Msg.Warning("Không tìm thấy file mẫu tem: " + mau.Code);
                        return;
                    }
                    // AllowSomePages is off because the prepared report is sent whole.
                    using (var dlg = new PrintDialog { UseEXDialog = true, AllowSomePages = false })
                    {
                        if (dlg.ShowDialog(this) != DialogResult.OK) return;
                        if (!rpt.Prepare())
                        {
                            SetStatus("Mẫu tem không tạo được trang in.", ErrorColor);
                            return;
                        }
                        // The printer was already chosen in the dialog above, so the report's own
                        // print dialog is turned off.
                        rpt.PrintSettings.ShowDialog = false;
                        rpt.PrintPrepared(dlg.PrinterSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("In tem lỗi: " + ex);
                Msg.Warning("In tem lỗi: " + ex.Message);
                return;
            }

            // The log is built and saved only after printing returned without an exception; a
            // cancel or failure returns earlier with nothing logged.
            logEntries = InTemNhomKinhData.BuildLogEntries(rows);
            // The status total multiplies logged labels by copies.
            tongTem = logEntries.Sum(x => x.SoTem) * opt.SoBan;
            try
            {
                // If saving fails, the labels have already been sent, and the rows are not updated
                // in memory.
                InTemNhomKinhRepository.SaveLog(logEntries, opt.SoBan, mau.Name ?? mau.Code, CurrentUser.User);
                InTemNhomKinhData.ApplyPrinted(rows);
                g.Invalidate();
                SetStatus(string.Format("Đã gửi {0:N0} tem của {1:N0} chứng từ tới máy in và ghi nhật ký in.",
                    tongTem, CountVouchers(rows)), MutedColor);
            }
            catch (Exception ex)
            {
                log.Error("Ghi nhật ký in tem lỗi: " + ex);
                Msg.Warning("Đã in nhưng không ghi được nhật ký in: " + ex.Message);
            }
        }

        private void btnThietKe_Click(object sender, EventArgs e)
        {
            var mau = MauTem();
            if (mau == null)
            {
                Msg.Warning("Chưa có mẫu tem để thiết kế.");
                return;
            }
            try
            {
                // With nothing checked, up to three shown rows serve as sample data for the
                // designer.
                var rows = PrintRows();
                if (rows.Count <= 0)
                {
                    rows = table?.Rows.Cast<System.Data.DataRow>().Take(3).ToList()
                        ?? new System.Collections.Generic.List<System.Data.DataRow>();
                }
                // Sample data goes through LimitForPreview, so the designer never receives more
                // rows than the preview would.
                ReportProcessor.ShowReportDesigner(mau.Code,
                    InTemNhomKinhData.BuildPrintDataSet(LimitForPreview(rows, Options()), Options()));
            }
            catch (Exception ex)
            {
                log.Error("Mở thiết kế mẫu tem lỗi: " + ex);
                Msg.Warning("Không mở được thiết kế mẫu tem: " + ex.Message);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Export does nothing when no data is loaded.
            if (table == null || table.Rows.Count == 0) return;
            try
            {
                using (var dlg = new SaveFileDialog
                {
                    Filter = "Excel Files (*.xlsx)|*.xlsx",
                    FileName = "InTemNhomKinh_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xlsx"
                })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK) g.ExportToExcel(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                log.Error("Xuất Excel in tem lỗi: " + ex);
                Msg.Warning("Không xuất được Excel: " + ex.Message);
            }
        }
        #endregion

        #region Phím tắt
        protected override void SydaraForm_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 is ignored while a load is running, because ReloadAsync disables the button until
            // it finishes.
            if (e.KeyCode == Keys.F5 && btnLayDuLieu.Enabled)
            {
                e.Handled = true;
                btnLayDuLieu.PerformClick();
            }
            else if (e.KeyCode == Keys.F8)
            {
                e.Handled = true;
                btnExport.PerformClick();
            }
            else if (e.KeyCode == Keys.F9)
            {
                e.Handled = true;
                btnInTem.PerformClick();
            }
            else
            {
                // Keys this form does not handle go to the base form.
                base.SydaraForm_KeyDown(sender, e);
            }
        }
        #endregion

        #region Helpers
        private string LoaiCT()
        {
            string v = cboLoaiCT.SelectedValue;
            return string.IsNullOrEmpty(v) ? "ALL" : v;
        }

        /// <summary>
        /// Counts distinct LoaiCT|ID1 pairs; for example rows (DDH,5), (DDH,5) and (HDB,5) give 2.
        /// </summary>
        private static int CountVouchers(System.Collections.Generic.IEnumerable<System.Data.DataRow> rows)
        {
            return rows.Select(r => Convert.ToString(r["LoaiCT"]) + "|" + Convert.ToString(r["ID1"]))
                .Distinct().Count();
        }

        /// <summary>
        /// Warning and error colours pop a message box; any other colour only writes a debug log
        /// line. An empty text is ignored, and so is any call after the form is disposed.
        /// </summary>
        private void SetStatus(string text, System.Drawing.Color color)
        {
            if (string.IsNullOrEmpty(text) || IsDisposed) return;
            if (color == ErrorColor || color == WarnColor) Msg.Warning(text);
            else log.Debug(text);
        }

        /// <summary>
        /// Two-column Code/Name table used as the data source for the combos.
        /// </summary>
        private static System.Data.DataTable CodeName()
        {
            var dt = new System.Data.DataTable();
            dt.Columns.Add("Code", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            return dt;
        }

        private static GridCol Col(string name, string caption, int width, string format = null,
            C1.Win.C1FlexGrid.TextAlignEnum align = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter)
        {
            return new GridCol { Name = name, Caption = caption, Width = width, Format = format, Align = align };
        }
        #endregion
    }
}
