/*
 * Dialog for finding VIP cards page by page, showing one card's customer details, card and point
 * figures and transaction history, and then either picking that card or registering a new
 * customer, with or without a new card, before closing with DialogResult.OK. Every search runs
 * through Search, which queries BanLeV2Data.SearchTheVip with the search text and the three filter
 * combos, rebinds the grid and then calls ShowCurrent once. ShowCurrent stores the row in current
 * and refreshes the header, the two key/value panels and the history grid, but the history grid
 * only when its tab is open. The loading flag gates Search and the grid's row-change handler, so
 * events raised while controls are being built or rebound do nothing. The caller reads the result
 * from SelectedTheVip, or from SelectedMaKH, SelectedTenKH and SelectedDienThoai after a
 * registration.
 */
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>
    /// Khách hàng VIP (thiết kế v2, F10): tìm thẻ VIP (mã = SĐT), tạo khách hàng mới có/không
    /// kèm thẻ VIP; chi tiết thẻ + thanh điểm + lịch sử. "Chọn khách" trả
    /// <see cref="SelectedTheVip"/> (hoặc Mã/Tên/SĐT khi khách không có thẻ).
    /// </summary>
    internal class S04F_KhachHangTheVip : BanLeDialog
    {
        /// <summary>
        /// Card row returned to the caller; ChooseCurrent sets it from the grid, and DangKy sets it
        /// to the freshly loaded card only when the VIP checkbox is ticked.
        /// </summary>
        public DataRow SelectedTheVip { get; private set; }
        /// <summary>
        /// Khách hàng chọn nhưng không dùng thẻ (hoặc thẻ ngừng dùng) — POS Core
        /// vẫn gắn được khách cho đơn (cộng/trả điểm vào số dư tích luỹ KH).
        /// </summary>
        public string SelectedMaKH { get; private set; }
        /// <summary>
        /// Set only by DangKy, to the trimmed name typed for the new customer.
        /// </summary>
        public string SelectedTenKH { get; private set; }
        /// <summary>
        /// Set only by DangKy, to the trimmed phone number typed for the new customer.
        /// </summary>
        public string SelectedDienThoai { get; private set; }

        /// <summary>
        /// Rows per grid page; it is used both for the server query and for the row-number offset.
        /// </summary>
        private const int PageSize = 15;
        /// <summary>
        /// page is 1-based; total is the full match count returned through the out parameter of
        /// SearchTheVip and drives the pager buttons.
        /// </summary>
        private int page = 1, total;
        /// <summary>
        /// Starts true so Search and grid_AfterRowColChange ignore events raised during
        /// construction; only the three-argument constructor clears it, and Search sets it again
        /// around each grid rebind.
        /// </summary>
        private bool loading = true;
        /// <summary>
        /// Row currently shown in the detail pane, or null when the grid is empty; ChooseCurrent,
        /// EditCurrent and LoadLichSu all work from it.
        /// </summary>
        private DataRow current;

        public S04F_KhachHangTheVip()
        {
            // Controls must exist before the styling, bindings and combo setup below touch them.
            InitializeComponent();

            // Each flat strip is bound to its TabControl so that clicking the strip switches
            // pages.
            leftStrip.Bind(leftTabs);
            detailStrip.Bind(detailTabs);
            BanLeUI.StyleButton(btnTim, true);
            BanLeUI.StyleButton(btnChon, true);
            BanLeUI.StyleButton(btnDangKy, true);
            BanLeUI.StyleButton(btnDatLai);
            BanLeUI.StyleButton(btnSua);
            foreach (FlatGrid g in new[] { grid, gridLichSu }) { BanLeGrid.Style(g); BanLeGrid.AutoFit(g); }
            // When PosThietLap.QuanLyTheVip is false, the checkbox is unchecked and locked, so
            // DangKy can only create a plain customer.
            chkDangKyVip.Checked = chkDangKyVip.Enabled = PosThietLap.QuanLyTheVip;
            // Lịch sử thẻ: 3 tháng gần nhất → hôm nay
            dtpLichSu.dtpStart.Value = DateTime.Today.AddMonths(-3);
            // Together with the start value above, this sets the default history window, for
            // example from three months before today through today.
            dtpLichSu.SetEndValue(DateTime.Today);
            // Changing the date range reloads the history of the current card right away.
            dtpLichSu.DateChanged += (s, r) => LoadLichSu();
            dtpSinhNhat.Picker.ShowCheckBox = true;   // không = chưa khai (lưu NULL)
            // Starts unchecked, so a new customer has no birthday unless the user ticks the box.
            dtpSinhNhat.Picker.Checked = false;

            // Runs while loading is still true, so any filter-change event raised while the combos
            // fill returns from Search without querying.
            SetupCombos();
        }

        /// <summary>
        /// keyword prefills the search box, khachMoi opens the new-customer tab, and maTheDangChon
        /// is the card to reselect in the first result page.
        /// </summary>
        public S04F_KhachHangTheVip(string keyword, bool khachMoi, string maTheDangChon) : this()
        {
            txtSearch.Text = keyword ?? string.Empty;
            // Cleared before the first Search; until this point every search request is ignored.
            loading = false;
            if (khachMoi)
            {
                leftTabs.SelectedIndex = 1;
                // A keyword of 8 or more characters that starts with a digit is treated as a phone
                // number: "0912345678" fills txtSdt, but "Lan" or "1234" do not.
                string have = (keyword ?? string.Empty).Trim();
                if (have.Length >= 8 && char.IsDigit(have[0]))
                {
                    txtSdt.Text = have;
                }
            }
            // Runs even when the new-customer tab is open, so the search tab already holds results
            // if the user switches back.
            Search(selectMaThe: maTheDangChon);
        }

        private void S04F_KhachHangTheVip_Shown(object sender, EventArgs e)
        {
            // Focus follows the tab chosen in the constructor: the name box on the new-customer
            // tab, otherwise the search box.
            if (leftTabs.SelectedIndex == 1) txtTen.Select();
            else txtSearch.Select();
        }

        private void S04F_KhachHangTheVip_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 is checked first, so it opens the editor from any focused control.
            if (e.KeyCode == Keys.F4)
            {
                EditCurrent();
                e.Handled = true;
            }
            else if (txtSearch.ContainsFocus && e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps the Enter key from reaching the search box after the
                // search starts.
                e.Handled = e.SuppressKeyPress = true;
                SearchFirstPage();
            }
            else if (txtSearch.ContainsFocus && e.KeyCode == Keys.Down && grid.Rows.Count > 0)
            {
                // Down only moves focus into the grid when the current page has rows.
                e.Handled = true;
                grid.Focus();
            }
            else if (e.KeyCode == Keys.Return && leftTabs.SelectedIndex == 0 && grid.ContainsFocus)
            {
                // Enter chooses only on the search tab and only while the grid has focus; Enter in
                // the search box is handled by the branch above.
                ChooseCurrent();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Typing a new search or pressing Tim always restarts at page 1.
        /// </summary>
        private void btnTim_Click(object sender, EventArgs e) => SearchFirstPage();
        private void filter_SelectedIndexChanged(object sender, EventArgs e) => SearchFirstPage();
        private void btnChon_Click(object sender, EventArgs e) => ChooseCurrent();
        private void btnSua_Click(object sender, EventArgs e) => EditCurrent();

        private void btnDangKy_Click(object sender, EventArgs e) => DangKy();

        private void btnDatLai_Click(object sender, EventArgs e) => ResetNew();

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // Stays within page 1 and above; Search reuses the current filters.
            if (page > 1) { page--; Search(); }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Moves on only while rows remain beyond this page: with total 40, page 2 gives 30 <
            // 40 and moves to page 3, and page 3 gives 45, which stops.
            if (page * PageSize < total) { page++; Search(); }
        }

        private void grid_AfterRowColChange(object sender, EventArgs e)
        {
            // Skipped while Search rebinds the grid, so ShowCurrent runs once after binding and
            // not once per row.
            if (!loading) ShowCurrent(BanLeGrid.SelectedRow(grid));
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            // MouseRow below 0 means the click was outside the data rows, such as on the header,
            // so nothing is chosen.
            if (grid.MouseRow >= 0) ChooseCurrent();
        }

        private void grid_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled is set so the grid does not also move its selection to the next row.
            if (e.KeyCode == Keys.Return) { e.Handled = true; ChooseCurrent(); }
        }

        private void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells and row-header cells are painted by the default renderer.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (grid.Columns[e.ColumnIndex].Name != "LoaiThe") return;
            // Only background and border are painted by default; the cell text is replaced by the
            // badge drawn below.
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            if (grid.Rows[e.RowIndex].Selected)
            {
                // Selected rows are filled by hand with the theme selection color, 1 px short on
                // the right and bottom so the border stays visible.
                using (var brush = new SolidBrush(grid.SelectionBackColorTheme))
                    e.Graphics.FillRectangle(brush, e.CellBounds.X, e.CellBounds.Y,
                        e.CellBounds.Width - 1, e.CellBounds.Height - 1);
            }
            string name = TalriRo.CoreCols.GetString("LoaiThe", grid, e.RowIndex);
            if (!string.IsNullOrEmpty(name))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Badge size comes from the text plus padding: 14 px wider than the measured text
                // and 6 px taller than the font, centered vertically and clamped to the cell width
                // minus 8.
                int w = TextRenderer.MeasureText(name, BanLeTheme.Small).Width + 14;
                int h = BanLeTheme.Small.Height + 6;
                var r = new Rectangle(e.CellBounds.X + 4,
                    e.CellBounds.Y + (e.CellBounds.Height - h) / 2,
                    Math.Min(w, e.CellBounds.Width - 8), h);
                BanLeTheme.DrawBadge(e.Graphics, r, name.ToUpperInvariant(),
                    BanLeTheme.TierColor(name), BanLeTheme.Small);
            }
            // Set even when the tier name is empty, so an empty LoaiThe cell shows only its
            // background.
            e.Handled = true;
        }

        private void gridLichSu_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            FlatGrid g = (FlatGrid)sender;
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (g.Columns[e.ColumnIndex].Name != "SoDiemTang") return;
            // Negative point changes show in the danger color; zero and positive values show in
            // the success color, for selected rows as well.
            Color clr = TalriRo.CoreCols.GetDouble("SoDiemTang", g, e.RowIndex) < 0
                ? BanLeTheme.Danger : BanLeTheme.Success;
            e.CellStyle.ForeColor = clr;
            e.CellStyle.SelectionForeColor = clr;
        }

        private void detailTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // History is loaded lazily, only when its tab is opened, because ShowCurrent clears it
            // while the tab is hidden.
            if (detailTabs.SelectedTab == pageLichSu) LoadLichSu();
        }

        private void chkDangKyVip_CheckedChanged(object sender, EventArgs e)
        {
            bool on = chkDangKyVip.Checked;
            // Card type and initial points only make sense when a card is being created, so both
            // follow the checkbox.
            cboLoaiTheMoi.Enabled = numDiemKhoiTao.Enabled = on;
        }

        private void header_Resize(object sender, EventArgs e)
        {
            // Keeps the choose button flush with the header's right edge, 4 px from the top.
            btnChon.Location = new Point(header.Width - btnChon.Width, 4);
        }

        // ===================================================================
        // Setup / load
        // ===================================================================

        private void SetupCombos()
        {
            // The null row allows the card-type filter to mean any type.
            cboLoaiThe.aaInsertRowNull = true;
            cboLoaiThe.LookupKey = typeof(LookupLoaiTheVip);
            cboLoaiTheMoi.aaInsertRowNull = true;
            cboLoaiTheMoi.LookupKey = typeof(LookupLoaiTheVip);
            cboNhomKH.LookupKey = typeof(LookupNhomKhachHang);
            cboLoaiThe.aaCodeWidth = cboLoaiTheMoi.aaCodeWidth = cboNhomKH.aaCodeWidth = 70;

            // Both combos select by the Name column, so SelectedValue is assigned display text,
            // while FixedCode reads the Code column of the selected row.
            cboTrangThai.ValueColumnName = cboSapXep.ValueColumnName = "Name";
            cboTrangThai.DataSource = CodeName(
                ("1", "Đang sử dụng"), ("0", "Ngừng sử dụng"), ("", "Tất cả"));
            cboTrangThai.SelectedValue = "Đang sử dụng";
            // Sort codes are passed to SearchTheVip as they stand; Search falls back to "NgayTao"
            // when no code is selected.
            cboSapXep.DataSource = CodeName(
                ("NgayTao", "Mới nhất"), ("Diem", "Điểm cao nhất"), ("Ten", "Tên A-Z"));
            cboSapXep.SelectedValue = "Mới nhất";
        }

        /// <summary>
        /// Builds a two-column Code/Name table from tuples in the given order, which becomes the
        /// combo's item order.
        /// </summary>
        private static DataTable CodeName(params (string, string)[] items)
        {
            var dt = new DataTable();
            dt.Columns.Add("Code");
            dt.Columns.Add("Name");
            foreach (var it in items) dt.Rows.Add(it.Item1, it.Item2);
            return dt;
        }

        /// <summary>
        /// Returns the Code of the combo's selected row, or an empty string when nothing is
        /// selected.
        /// </summary>
        private static string FixedCode(SydaraComboBox cbo)
        {
            DataRow row = cbo.SelectedRow;
            return row == null ? string.Empty : TalriRo.CoreCols.GetString("Code", row);
        }

        /// <summary>
        /// Used for any new criteria, so results never open on a page that no longer exists.
        /// </summary>
        private void SearchFirstPage()
        {
            page = 1;
            Search();
        }

        /// <summary>
        /// selectMaThe, when given, is looked up case-insensitively among the rows of the page just
        /// loaded; rows on other pages are not searched.
        /// </summary>
        private void Search(string selectMaThe = null)
        {
            if (loading) return;
            try
            {
                string trangThai = FixedCode(cboTrangThai);
                int? suDung = trangThai == "1" ? 1 : trangThai == "0" ? 0 : (int?)null;
                string sort = FixedCode(cboSapXep);
                // total is filled here and drives the pager label and both pager buttons below.
                var dt = BanLeV2Data.SearchTheVip(txtSearch.Text, cboLoaiThe.SelectedValue,
                    suDung, string.IsNullOrEmpty(sort) ? "NgayTao" : sort, page, PageSize, out total);
                // Row numbers continue across pages: page 2 starts numbering after 15.
                grid.RowNumberOffset = (page - 1) * PageSize;
                // The outer early return has already passed, so setting loading here only silences
                // row-change events raised by the rebind; finally clears it even if binding
                // throws.
                loading = true;
                try
                {
                    BanLeGrid.Bind(grid, dt,
                        BanLeGrid.Col("TenKH", "Tên khách hàng", 150, align: TextAlignEnum.LeftCenter, bold: true),
                        BanLeGrid.Col("DienThoai", "SĐT", 100),
                        BanLeGrid.Col("MaThe", "Mã thẻ", 100),
                        BanLeGrid.Col("LoaiThe", "Hạng thẻ", 90),
                        BanLeGrid.Col("DiemTichLuy", "Điểm", 70, "#,##0", TextAlignEnum.RightCenter),
                        BanLeGrid.Col("NgayTao", "Ngày tạo", 90, "dd/MM/yyyy"));
                }
                finally
                {
                    loading = false;
                }
                lblTotal.Text = "Tổng " + BanLeTheme.Number(total) + " khách hàng";
                // An empty result still shows page 1 of 1: total 0 gives Max(1, 0) = 1, and total
                // 31 gives ceil(31/15) = 3.
                int totalPages = Math.Max(1, (int)Math.Ceiling(total / (double)PageSize));
                lblPage.Text = $"{page} / {totalPages}";
                btnPrev.Enabled = page > 1;
                btnNext.Enabled = page < totalPages;

                if (!string.IsNullOrEmpty(selectMaThe))
                {
                    for (int i = 0; i < grid.Rows.Count; i++)
                    {
                        if (string.Equals(TalriRo.CoreCols.GetString("MaThe", grid, i),
                            selectMaThe, StringComparison.OrdinalIgnoreCase))
                        {
                            grid.Row = i;
                            break;
                        }
                    }
                }
                // Runs once after binding and after any reselection, so the detail pane matches
                // the selected grid row, or is cleared when the page is empty.
                ShowCurrent(BanLeGrid.SelectedRow(grid));
            }
            catch (Exception ex)
            {
                // On failure, the grid, pager and detail pane keep their previous contents and the
                // user sees the error message.
                NLog.LogManager.GetCurrentClassLogger().Error("Tìm thẻ VIP: {0}", ex);
                Msg.Warning("Không tìm được thẻ VIP: " + ex.Message);
            }
        }

        /// <summary>
        /// A null row clears the detail pane and disables both action buttons.
        /// </summary>
        private void ShowCurrent(DataRow row)
        {
            current = row;
            header.SetData(row);
            // Choosing is allowed only for cards whose SuDung is above 0; ChooseCurrent repeats
            // this check along with the date checks.
            btnChon.Enabled = row != null && TalriRo.CoreCols.GetDouble("SuDung", row) > 0;
            btnSua.Enabled = row != null;
            FillInfo(row);
            FillCard(row);
            // While the history tab is hidden, its grid is emptied rather than queried;
            // detailTabs_SelectedIndexChanged loads it when the tab opens.
            if (detailTabs.SelectedTab == pageLichSu) LoadLichSu();
            else gridLichSu.DataSource = null;
        }

        private void FillInfo(DataRow r)
        {
            // ClearKv suspends layout, and the ResumeLayout at the end of this method resumes it.
            ClearKv(tlpInfo);
            if (r != null)
            {
                AddKv(tlpInfo, "Họ và tên", TalriRo.CoreCols.GetString("TenKH", r));
                AddKv(tlpInfo, "Số điện thoại", TalriRo.CoreCols.GetString("DienThoai", r));
                AddKv(tlpInfo, "Email", TalriRo.CoreCols.GetString("Email", r));
                // Missing or non-date values come back empty and are shown as "-" by AddKv.
                AddKv(tlpInfo, "Ngày sinh", DateText(r, "SinhNhat"));
                AddKv(tlpInfo, "Địa chỉ", TalriRo.CoreCols.GetString("DiaChi", r));
                AddKv(tlpInfo, "Mã khách hàng", TalriRo.CoreCols.GetString("MaKH", r));
                AddKv(tlpInfo, "Ngày tạo", DateText(r, "NgayTao"));
                AddKv(tlpInfo, "Ghi chú", TalriRo.CoreCols.GetString("GhiChu", r));
            }
            tlpInfo.ResumeLayout();
        }

        private void FillCard(DataRow r)
        {
            ClearKv(tlpCard);
            if (r != null)
            {
                // Takes the first conversion rate above 0, checked in this order: card rate, then
                // type rate, then points rate; if all are 0 or below, the last value is displayed.
                double heSo = TalriRo.CoreCols.GetDouble("HeSoQuyDoiTien", r);
                if (heSo <= 0) heSo = TalriRo.CoreCols.GetDouble("HeSoQuyDoiTienLoai", r);
                if (heSo <= 0) heSo = TalriRo.CoreCols.GetDouble("HeSoQuyDoiDiem", r);
                bool on = TalriRo.CoreCols.GetDouble("SuDung", r) > 0;
                double ck = TalriRo.CoreCols.GetDouble("MucChietKhau", r);
                AddKv(tlpCard, "Mã thẻ", TalriRo.CoreCols.GetString("MaThe", r));
                AddKv(tlpCard, "Hạng / loại thẻ", TalriRo.CoreCols.GetString("LoaiThe", r));
                AddKv(tlpCard, "Ngày phát hành", DateText(r, "NgayPhatHanh"));
                AddKv(tlpCard, "Ngày hết hạn", DateText(r, "NgayHetHan"));
                // Points on hand are the sum of two columns: DiemTichLuy 120 plus SoDiemMacDinh 50
                // displays as 170 points.
                AddKv(tlpCard, "Điểm hiện có",
                    BanLeTheme.Number(TalriRo.CoreCols.GetDouble("DiemTichLuy", r)
                        + TalriRo.CoreCols.GetDouble("SoDiemMacDinh", r)) + " điểm", BanLeTheme.Primary);
                AddKv(tlpCard, "Điểm đã dùng",
                    BanLeTheme.Number(TalriRo.CoreCols.GetDouble("DiemDaSuDung", r)) + " điểm");
                AddKv(tlpCard, "Doanh số tích lũy",
                    BanLeTheme.Money(TalriRo.CoreCols.GetDouble("DoanhSoTichLuy", r)));
                // A discount of 5.5 shows as "Giảm 5.5%", while 0 or less shows "-".
                AddKv(tlpCard, "Ưu đãi mặc định", ck > 0 ? "Giảm " + ck.ToString("0.##") + "%" : "-", BanLeTheme.Warning);
                AddKv(tlpCard, "Quy đổi điểm",
                    "1 điểm = " + BanLeTheme.Money(heSo) + ", tối thiểu "
                        + BanLeTheme.Number(TalriRo.CoreCols.GetDouble("DiemQuyDoiMD", r)) + " điểm");
                AddKv(tlpCard, "Trạng thái", on ? "Đang sử dụng" : "Ngừng sử dụng",
                    on ? BanLeTheme.Success : BanLeTheme.Danger);
            }
            tlpCard.ResumeLayout();
        }

        private void LoadLichSu()
        {
            // With no current row, the history is emptied and no query is made.
            if (current == null) { gridLichSu.DataSource = null; return; }
            try
            {
                // Only the date parts of the picker range are passed to the query.
                DataTable dt = BanLeV2Data.LoadLichSuTheVip(TalriRo.CoreCols.GetString("MaThe", current),
                    dtpLichSu.Start.Date, dtpLichSu.End.Date);
                // Loại GD: phiếu đổi điểm / phiếu có trả-giảm (ThuocTinh='Giam') / mua hàng.
                dt.Columns.Add("LoaiGD", typeof(string));
                foreach (DataRow rr in dt.Rows)
                {
                    // LoaiPhieu "DoiDiem" takes precedence; otherwise ThuocTinh "Giam" marks a
                    // return or discount; every other row counts as a purchase.
                    rr["LoaiGD"] = TalriRo.CoreCols.GetString("LoaiPhieu", rr) == "DoiDiem" ? "Đổi điểm"
                        : TalriRo.CoreCols.GetString("ThuocTinh", rr) == "Giam" ? "Trả/giảm" : "Mua hàng";
                }
                // The points format shows 1200 as "+1,200", -50 as "-50" and 0 as "0";
                // gridLichSu_CellFormatting adds the color.
                BanLeGrid.Bind(gridLichSu, dt,
                    BanLeGrid.Col("NgayLap", "Ngày", 78, "dd/MM/yyyy"),
                    BanLeGrid.Col("LoaiGD", "Loại", 72),
                    BanLeGrid.Col("ID2", "Số chứng từ", 80, bold: true),
                    BanLeGrid.Col("TongTien", "Tổng tiền", 85, "#,##0", TextAlignEnum.RightCenter),
                    BanLeGrid.Col("SoDiemTang", "Điểm", 55, "+#,##0;-#,##0;0", TextAlignEnum.RightCenter));
            }
            catch (Exception ex)
            {
                // Failures are only logged as warnings, with no message box, and the grid keeps
                // whatever it showed before.
                NLog.LogManager.GetCurrentClassLogger().Warn("Lịch sử thẻ: {0}", ex.Message);
            }
        }

        private void ChooseCurrent()
        {
            if (current == null) return;
            // The checks run in order: stopped card, expired, then not yet valid; the first
            // failure shows a warning and leaves the dialog open.
            if (TalriRo.CoreCols.GetDouble("SuDung", current) <= 0)
            {
                Msg.Warning("Thẻ VIP đã ngừng sử dụng.");
                return;
            }
            // Chặn thẻ hết hạn / chưa hiệu lực (hạng thẻ quá hạn không dùng được, phải gia hạn trước).
            if (current["NgayHetHan"] is DateTime hh && hh.Date < DateTime.Today)
            {
                Msg.Warning(string.Format(
                    "Thẻ đã hết hạn ngày {0:dd/MM/yyyy}, cần gia hạn (Sửa thông tin - F4) trước khi dùng.", hh));
                return;
            }
            // The issue date is compared with the current date and time, so a card issued later
            // today is rejected until that moment.
            if (current["NgayPhatHanh"] is DateTime pp && pp > DateTime.Now)
            {
                Msg.Warning(string.Format("Thẻ có hiệu lực từ ngày {0:dd/MM/yyyy}, chưa dùng được.", pp));
                return;
            }
            // Only SelectedTheVip is set on this path; the SelectedMaKH, SelectedTenKH and
            // SelectedDienThoai properties stay unset.
            SelectedTheVip = current;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Opens the card editor modally, then re-runs Search on the current page to show the
        /// edited values and reselect the same card.
        /// </summary>
        private void EditCurrent()
        {
            if (current == null) return;
            // The card code is captured before the editor opens, because Search replaces current
            // with a freshly bound row.
            string maThe = TalriRo.CoreCols.GetString("MaThe", current);
            try
            {
                using (var f = new Pos_KhuyenMai.S07F_TheVip(maThe))
                {
                    f.StartPosition = FormStartPosition.CenterParent;
                    f.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Warn("Mở thẻ VIP: {0}", ex.Message);
            }
            // Runs even when opening the editor threw, so the grid is always refreshed after an F4
            // attempt.
            Search(selectMaThe: maThe);
        }

        // ===================================================================
        // Tạo khách hàng mới (có/không thẻ VIP)
        // ===================================================================

        private void ResetNew()
        {
            // The VIP checkbox is left as it is, so the choice to create a card survives a reset.
            txtTen.Text = txtSdt.Text = txtEmail.Text = txtGhiChu.Text = string.Empty;
            dtpSinhNhat.Picker.Checked = false;
            cboNhomKH.Clear();
            cboLoaiTheMoi.Clear();
            numDiemKhoiTao.NumValue = 0;
            txtTen.Select();
        }

        /// <summary>
        /// Creates the customer first and records its values; only when the VIP checkbox is ticked
        /// does it also create a card and load the card row into SelectedTheVip.
        /// </summary>
        private void DangKy()
        {
            // Both fields are trimmed first, so input made only of spaces counts as empty.
            string ten = txtTen.Text.Trim(), sdt = txtSdt.Text.Trim();
            if (ten.Length == 0 || sdt.Length == 0)
            {
                Msg.Warning("Nhập họ tên và số điện thoại.");
                (ten.Length == 0 ? txtTen : txtSdt).Select();
                return;
            }
            try
            {
                // An unchecked birthday picker becomes null rather than the picker's date.
                DateTime? sinhNhat = dtpSinhNhat.Picker.Checked ? dtpSinhNhat.Picker.Value.Date : (DateTime?)null;
                SelectedMaKH = KhachHangTheVipService.TaoKhachHang(ten, sdt, string.Empty, txtEmail.Text.Trim(),
                    sinhNhat, cboNhomKH.SelectedValue, txtGhiChu.Text.Trim());
                SelectedTenKH = ten;
                SelectedDienThoai = sdt;
                if (chkDangKyVip.Checked)
                {
                    string maThe = KhachHangTheVipService.TaoTheVip(ten, sdt, string.Empty,
                        cboLoaiTheMoi.SelectedValue, sinhNhat, Math.Max(0, numDiemKhoiTao.NumValue));
                    SelectedTheVip = BanLeV2Data.GetTheVip(maThe);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error("Đăng ký KH: {0}", ex);
                Msg.Warning("Không đăng ký được khách hàng: " + ex.Message);
            }
        }

        // ===================================================================
        // Local UI helpers
        // ===================================================================

        private static void ClearKv(TableLayoutPanel t)
        {
            t.SuspendLayout();
            t.Controls.Clear();
            t.RowStyles.Clear();
            t.RowCount = 0;
        }

        /// <summary>
        /// Each call appends one row of fixed 30 px height, with the key in column 0 and the value
        /// in column 1.
        /// </summary>
        private static void AddKv(TableLayoutPanel t, string key, string value, Color? color = null)
        {
            int r = t.RowCount++;
            t.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            var l1 = BanLeUI.Label(key, BanLeTheme.Regular, BanLeTheme.TextSecondary);
            l1.Dock = DockStyle.Fill;
            // Empty or null values show as "-" so no row is left blank.
            string val = string.IsNullOrEmpty(value) ? "-" : value;
            var l2 = BanLeUI.Label(val, BanLeTheme.Regular, color ?? BanLeTheme.Text);
            l2.Dock = DockStyle.Fill;
            // Long values are cut with an ellipsis so they fit the fixed row height.
            l2.AutoEllipsis = true;
            t.Controls.Add(l1, 0, r);
            t.Controls.Add(l2, 1, r);
        }

        /// <summary>
        /// Returns dd/MM/yyyy, or an empty string when the column is absent or holds something
        /// other than a DateTime, such as DBNull.
        /// </summary>
        private static string DateText(DataRow r, string col)
        {
            return r.Table.Columns.Contains(col) && r[col] is DateTime d ? d.ToString("dd/MM/yyyy") : string.Empty;
        }

        #region Designer-equivalent layout (programmatic)
        /// <summary>
        /// Controls are declared here and built in InitializeComponent: the left side holds the
        /// search and new-customer tabs, and the right side holds the card header and detail tabs.
        /// </summary>
        private Panel pnlLeft;
        private TabControl leftTabs;
        private TabPage pageTim, pageMoi;
        private FlatGrid grid;
        private Panel pnlPager;
        private Label lblTotal, lblPage;
        private NormalButton btnPrev, btnNext;
        private TableLayoutPanel tlpFilter;
        private Label lblHangThe, lblTrangThai, lblSapXep;
        private SydaraComboBox cboLoaiThe, cboTrangThai, cboSapXep;
        private Panel pnlSearch;
        private global::PrineVo.Controls.ModernSearchBox txtSearch;
        private Panel pnlSearchGap;
        private IconButton btnTim;
        private TableLayoutPanel tlpMoi;
        private TableLayoutPanel tlpKhachHang;
        private Label lblTen;
        private TextEditor txtTen;
        private Label lblSdt;
        private TextEditor txtSdt;
        private Label lblEmail;
        private TextEditor txtEmail;
        private Label lblSinhNhat;
        private DateEditor dtpSinhNhat;
        private Label lblNhomKH;
        private SydaraComboBox cboNhomKH;
        private Label lblGhiChu;
        private TextEditor txtGhiChu;
        private TableLayoutPanel tlpVip;
        private Label lblVipTitle;
        private AdaCheckBox chkDangKyVip;
        private Label lblLoaiTheMoi;
        private SydaraComboBox cboLoaiTheMoi;
        private Label lblDiemKhoiTao;
        private SydaraNumber numDiemKhoiTao;
        private Label lblVipNote;
        private FlowLayoutPanel flpMoiFooter;
        private IconButton btnDangKy, btnDatLai;
        private global::PrineVo.Controls.FlatTabStrip leftStrip;
        private Panel pnlRight;
        private TabControl detailTabs;
        private TabPage pageChung, pageThe, pageLichSu;
        private TableLayoutPanel tlpInfo, tlpCard;
        private FlatGrid gridLichSu;
        private FlowLayoutPanel flpLichSu;
        private SydaraDateRangePickerEditor dtpLichSu;
        private global::PrineVo.Controls.FlatTabStrip detailStrip;
        private FlowLayoutPanel flpDetailFooter;
        private IconButton btnSua;
        private TheVipHeader header;
        private IconButton btnChon;

        /// <summary>
        /// Builds the two-pane layout, hides the dialog's Footer and wires every event handler; the
        /// constructor calls it before anything else, while loading is still true.
        /// </summary>
        private void InitializeComponent()
        {
            pnlLeft = new Panel();
            leftTabs = new TabControl();
            pageTim = new TabPage();
            grid = new FlatGrid();
            pnlPager = new Panel();
            lblTotal = new Label();
            btnPrev = new NormalButton();
            lblPage = new Label();
            btnNext = new NormalButton();
            tlpFilter = new TableLayoutPanel();
            lblHangThe = new Label();
            lblTrangThai = new Label();
            lblSapXep = new Label();
            cboLoaiThe = new SydaraComboBox();
            cboTrangThai = new SydaraComboBox();
            cboSapXep = new SydaraComboBox();
            pnlSearch = new Panel();
            txtSearch = new global::PrineVo.Controls.ModernSearchBox();
            pnlSearchGap = new Panel();
            btnTim = new IconButton();
            pageMoi = new TabPage();
            tlpMoi = new TableLayoutPanel();
            tlpKhachHang = new TableLayoutPanel();
            lblTen = new Label();
            txtTen = new TextEditor();
            lblSdt = new Label();
            txtSdt = new TextEditor();
            lblEmail = new Label();
            txtEmail = new TextEditor();
            lblSinhNhat = new Label();
            dtpSinhNhat = new DateEditor();
            lblNhomKH = new Label();
            cboNhomKH = new SydaraComboBox();
            lblGhiChu = new Label();
            txtGhiChu = new TextEditor();
            tlpVip = new TableLayoutPanel();
            lblVipTitle = new Label();
            chkDangKyVip = new AdaCheckBox();
            lblLoaiTheMoi = new Label();
            cboLoaiTheMoi = new SydaraComboBox();
            lblDiemKhoiTao = new Label();
            numDiemKhoiTao = new SydaraNumber();
            lblVipNote = new Label();
            flpMoiFooter = new FlowLayoutPanel();
            btnDangKy = new IconButton();
            btnDatLai = new IconButton();
            leftStrip = new global::PrineVo.Controls.FlatTabStrip();
            pnlRight = new Panel();
            detailTabs = new TabControl();
            pageChung = new TabPage();
            tlpInfo = new TableLayoutPanel();
            pageThe = new TabPage();
            tlpCard = new TableLayoutPanel();
            pageLichSu = new TabPage();
            gridLichSu = new FlatGrid();
            flpLichSu = new FlowLayoutPanel();
            dtpLichSu = new SydaraDateRangePickerEditor();
            detailStrip = new global::PrineVo.Controls.FlatTabStrip();
            flpDetailFooter = new FlowLayoutPanel();
            btnSua = new IconButton();
            header = new TheVipHeader();
            btnChon = new IconButton();
            Body.SuspendLayout();
            pnlLeft.SuspendLayout();
            leftTabs.SuspendLayout();
            pageTim.SuspendLayout();
            pnlPager.SuspendLayout();
            tlpFilter.SuspendLayout();
            pnlSearch.SuspendLayout();
            pageMoi.SuspendLayout();
            tlpMoi.SuspendLayout();
            tlpKhachHang.SuspendLayout();
            tlpVip.SuspendLayout();
            flpMoiFooter.SuspendLayout();
            pnlRight.SuspendLayout();
            detailTabs.SuspendLayout();
            pageChung.SuspendLayout();
            pageThe.SuspendLayout();
            pageLichSu.SuspendLayout();
            flpLichSu.SuspendLayout();
            flpDetailFooter.SuspendLayout();
            header.SuspendLayout();
            SuspendLayout();
            // 
            // Body
            // 
            Body.Controls.Add(pnlLeft);
            Body.Controls.Add(pnlRight);
            // 
            // Footer — dialog này không dùng footer (nút "Chọn khách" ở thẻ bên phải)
            // 
            Footer.Visible = false;
            // 
            // pnlLeft
            // 
            pnlLeft.Controls.Add(leftTabs);
            pnlLeft.Controls.Add(leftStrip);
            pnlLeft.Dock = DockStyle.Fill;
            pnlLeft.Name = "pnlLeft";
            pnlLeft.Padding = new Padding(0, 0, 14, 10);
            pnlLeft.TabIndex = 0;
            // 
            // leftTabs
            // 
            leftTabs.Controls.Add(pageTim);
            leftTabs.Controls.Add(pageMoi);
            leftTabs.Dock = DockStyle.Fill;
            leftTabs.Name = "leftTabs";
            leftTabs.SelectedIndex = 0;
            leftTabs.TabIndex = 1;
            // 
            // pageTim
            // 
            pageTim.BackColor = Color.White;
            pageTim.Controls.Add(grid);
            pageTim.Controls.Add(pnlPager);
            pageTim.Controls.Add(tlpFilter);
            pageTim.Controls.Add(pnlSearch);
            pageTim.Name = "pageTim";
            pageTim.Text = "Tìm kiếm";
            // 
            // grid
            // 
            grid.Dock = DockStyle.Fill;
            grid.Name = "grid";
            grid.TabIndex = 3;
            grid.AfterRowColChange += grid_AfterRowColChange;
            grid.DoubleClick += grid_DoubleClick;
            grid.KeyDown += grid_KeyDown;
            grid.CellPainting += grid_CellPainting;
            // 
            // pnlPager
            // 
            pnlPager.Controls.Add(lblTotal);
            pnlPager.Controls.Add(btnPrev);
            pnlPager.Controls.Add(lblPage);
            pnlPager.Controls.Add(btnNext);
            pnlPager.Dock = DockStyle.Bottom;
            pnlPager.Name = "pnlPager";
            pnlPager.Padding = new Padding(0, 8, 0, 0);
            pnlPager.Size = new Size(600, 44);
            pnlPager.TabIndex = 4;
            // 
            // lblTotal
            // 
            lblTotal.Dock = DockStyle.Fill;
            lblTotal.ForeColor = Color.FromArgb(71, 85, 105);
            lblTotal.Name = "lblTotal";
            lblTotal.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnPrev
            // 
            btnPrev.Dock = DockStyle.Right;
            btnPrev.IconChar = FontAwesome.Sharp.IconChar.ChevronLeft;
            btnPrev.IconSize = 16;
            btnPrev.ImageAlign = ContentAlignment.MiddleCenter;
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new Size(36, 36);
            btnPrev.Click += btnPrev_Click;
            // 
            // lblPage
            // 
            lblPage.Dock = DockStyle.Right;
            lblPage.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            lblPage.Name = "lblPage";
            lblPage.Size = new Size(70, 36);
            lblPage.Text = "1";
            lblPage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnNext
            // 
            btnNext.Dock = DockStyle.Right;
            btnNext.IconChar = FontAwesome.Sharp.IconChar.ChevronRight;
            btnNext.IconSize = 16;
            btnNext.ImageAlign = ContentAlignment.MiddleCenter;
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(36, 36);
            btnNext.Click += btnNext_Click;
            // 
            // tlpFilter
            // 
            tlpFilter.ColumnCount = 3;
            tlpFilter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            tlpFilter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            tlpFilter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            tlpFilter.Controls.Add(lblHangThe, 0, 0);
            tlpFilter.Controls.Add(lblTrangThai, 1, 0);
            tlpFilter.Controls.Add(lblSapXep, 2, 0);
            tlpFilter.Controls.Add(cboLoaiThe, 0, 1);
            tlpFilter.Controls.Add(cboTrangThai, 1, 1);
            tlpFilter.Controls.Add(cboSapXep, 2, 1);
            tlpFilter.Dock = DockStyle.Top;
            tlpFilter.Name = "tlpFilter";
            tlpFilter.RowCount = 2;
            tlpFilter.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpFilter.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            tlpFilter.Size = new Size(600, 58);
            tlpFilter.TabIndex = 2;
            // 
            // lblHangThe
            // 
            lblHangThe.Dock = DockStyle.Fill;
            lblHangThe.Font = new Font("Segoe UI", 8.5F);
            lblHangThe.ForeColor = Color.FromArgb(71, 85, 105);
            lblHangThe.Name = "lblHangThe";
            lblHangThe.Text = "Hạng thẻ";
            lblHangThe.TextAlign = ContentAlignment.BottomLeft;
            // 
            // lblTrangThai
            // 
            lblTrangThai.Dock = DockStyle.Fill;
            lblTrangThai.Font = new Font("Segoe UI", 8.5F);
            lblTrangThai.ForeColor = Color.FromArgb(71, 85, 105);
            lblTrangThai.Name = "lblTrangThai";
            lblTrangThai.Text = "Trạng thái";
            lblTrangThai.TextAlign = ContentAlignment.BottomLeft;
            // 
            // lblSapXep
            // 
            lblSapXep.Dock = DockStyle.Fill;
            lblSapXep.Font = new Font("Segoe UI", 8.5F);
            lblSapXep.ForeColor = Color.FromArgb(71, 85, 105);
            lblSapXep.Name = "lblSapXep";
            lblSapXep.Text = "Sắp xếp";
            lblSapXep.TextAlign = ContentAlignment.BottomLeft;
            // 
            // cboLoaiThe
            // 
            cboLoaiThe.aaLabel = "";
            cboLoaiThe.aaLabelWidth = 0;
            cboLoaiThe.Dock = DockStyle.Fill;
            cboLoaiThe.Margin = new Padding(0, 0, 8, 0);
            cboLoaiThe.Name = "cboLoaiThe";
            cboLoaiThe.TabIndex = 0;
            cboLoaiThe.aaItemChanged += filter_SelectedIndexChanged;
            // 
            // cboTrangThai
            // 
            cboTrangThai.aaLabel = "";
            cboTrangThai.aaLabelWidth = 0;
            cboTrangThai.Dock = DockStyle.Fill;
            cboTrangThai.Margin = new Padding(0, 0, 8, 0);
            cboTrangThai.Name = "cboTrangThai";
            cboTrangThai.ShowName = false;
            cboTrangThai.TabIndex = 1;
            cboTrangThai.aaItemChanged += filter_SelectedIndexChanged;
            // 
            // cboSapXep
            // 
            cboSapXep.aaLabel = "";
            cboSapXep.aaLabelWidth = 0;
            cboSapXep.Dock = DockStyle.Fill;
            cboSapXep.Margin = new Padding(0, 0, 8, 0);
            cboSapXep.Name = "cboSapXep";
            cboSapXep.ShowName = false;
            cboSapXep.TabIndex = 2;
            cboSapXep.aaItemChanged += filter_SelectedIndexChanged;
            // 
            // pnlSearch
            // 
            pnlSearch.Controls.Add(txtSearch);
            pnlSearch.Controls.Add(pnlSearchGap);
            pnlSearch.Controls.Add(btnTim);
            pnlSearch.Dock = DockStyle.Top;
            pnlSearch.Name = "pnlSearch";
            pnlSearch.Padding = new Padding(0, 12, 0, 4);
            pnlSearch.Size = new Size(600, 52);
            pnlSearch.TabIndex = 1;
            // 
            // txtSearch
            // 
            txtSearch.Dock = DockStyle.Fill;
            txtSearch.Name = "txtSearch";
            txtSearch.PlaceholderText = "Nhập số điện thoại, mã thẻ hoặc tên khách hàng...";
            txtSearch.TabIndex = 0;
            // 
            // pnlSearchGap
            // 
            pnlSearchGap.Dock = DockStyle.Right;
            pnlSearchGap.Name = "pnlSearchGap";
            pnlSearchGap.Size = new Size(8, 36);
            // 
            // btnTim
            // 
            btnTim.Dock = DockStyle.Right;
            btnTim.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            btnTim.Name = "btnTim";
            btnTim.Size = new Size(90, 36);
            btnTim.TabStop = false;
            btnTim.Text = "Tìm";
            btnTim.Click += btnTim_Click;
            // 
            // pageMoi
            // 
            pageMoi.BackColor = Color.White;
            pageMoi.Controls.Add(tlpMoi);
            pageMoi.Controls.Add(flpMoiFooter);
            pageMoi.Name = "pageMoi";
            pageMoi.Text = "Khách hàng mới";
            // 
            // tlpMoi
            // 
            tlpMoi.ColumnCount = 2;
            tlpMoi.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F));
            tlpMoi.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
            tlpMoi.Controls.Add(tlpKhachHang, 0, 0);
            tlpMoi.Controls.Add(tlpVip, 1, 0);
            tlpMoi.Dock = DockStyle.Fill;
            tlpMoi.Name = "tlpMoi";
            tlpMoi.Padding = new Padding(0, 14, 0, 0);
            tlpMoi.RowCount = 1;
            tlpMoi.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpMoi.TabIndex = 0;
            // 
            // tlpKhachHang
            // 
            tlpKhachHang.ColumnCount = 1;
            tlpKhachHang.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpKhachHang.Controls.Add(lblTen, 0, 0);
            tlpKhachHang.Controls.Add(txtTen, 0, 1);
            tlpKhachHang.Controls.Add(lblSdt, 0, 2);
            tlpKhachHang.Controls.Add(txtSdt, 0, 3);
            tlpKhachHang.Controls.Add(lblEmail, 0, 4);
            tlpKhachHang.Controls.Add(txtEmail, 0, 5);
            tlpKhachHang.Controls.Add(lblSinhNhat, 0, 6);
            tlpKhachHang.Controls.Add(dtpSinhNhat, 0, 7);
            tlpKhachHang.Controls.Add(lblNhomKH, 0, 8);
            tlpKhachHang.Controls.Add(cboNhomKH, 0, 9);
            tlpKhachHang.Controls.Add(lblGhiChu, 0, 10);
            tlpKhachHang.Controls.Add(txtGhiChu, 0, 11);
            tlpKhachHang.Dock = DockStyle.Fill;
            tlpKhachHang.Name = "tlpKhachHang";
            tlpKhachHang.Padding = new Padding(0, 0, 14, 0);
            tlpKhachHang.RowCount = 13;
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Absolute, 66F));
            tlpKhachHang.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpKhachHang.TabIndex = 0;
            // 
            // lblTen
            // 
            lblTen.Dock = DockStyle.Fill;
            lblTen.Font = new Font("Segoe UI", 8.5F);
            lblTen.ForeColor = Color.FromArgb(71, 85, 105);
            lblTen.Name = "lblTen";
            lblTen.Text = "Họ và tên *";
            lblTen.TextAlign = ContentAlignment.BottomLeft;
            // 
            // txtTen
            // 
            txtTen.aaLabelWidth = 0;
            txtTen.Dock = DockStyle.Fill;
            txtTen.Label = "";
            txtTen.Margin = new Padding(0, 0, 0, 4);
            txtTen.Name = "txtTen";
            txtTen.TabIndex = 0;
            // 
            // lblSdt
            // 
            lblSdt.Dock = DockStyle.Fill;
            lblSdt.Font = new Font("Segoe UI", 8.5F);
            lblSdt.ForeColor = Color.FromArgb(71, 85, 105);
            lblSdt.Name = "lblSdt";
            lblSdt.Text = "Số điện thoại *";
            lblSdt.TextAlign = ContentAlignment.BottomLeft;
            // 
            // txtSdt
            // 
            txtSdt.aaLabelWidth = 0;
            txtSdt.Dock = DockStyle.Fill;
            txtSdt.Label = "";
            txtSdt.Margin = new Padding(0, 0, 0, 4);
            txtSdt.Name = "txtSdt";
            txtSdt.TabIndex = 1;
            // 
            // lblEmail
            // 
            lblEmail.Dock = DockStyle.Fill;
            lblEmail.Font = new Font("Segoe UI", 8.5F);
            lblEmail.ForeColor = Color.FromArgb(71, 85, 105);
            lblEmail.Name = "lblEmail";
            lblEmail.Text = "Email";
            lblEmail.TextAlign = ContentAlignment.BottomLeft;
            // 
            // txtEmail
            // 
            txtEmail.aaLabelWidth = 0;
            txtEmail.Dock = DockStyle.Fill;
            txtEmail.Label = "";
            txtEmail.Margin = new Padding(0, 0, 0, 4);
            txtEmail.Name = "txtEmail";
            txtEmail.TabIndex = 2;
            // 
            // lblSinhNhat
            // 
            lblSinhNhat.Dock = DockStyle.Fill;
            lblSinhNhat.Font = new Font("Segoe UI", 8.5F);
            lblSinhNhat.ForeColor = Color.FromArgb(71, 85, 105);
            lblSinhNhat.Name = "lblSinhNhat";
            lblSinhNhat.Text = "Ngày sinh";
            lblSinhNhat.TextAlign = ContentAlignment.BottomLeft;
            // 
            // dtpSinhNhat
            // 
            dtpSinhNhat.aaLabelWidth = 0;
            dtpSinhNhat.Dock = DockStyle.Fill;
            dtpSinhNhat.Label = "";
            dtpSinhNhat.Margin = new Padding(0, 0, 0, 4);
            dtpSinhNhat.Name = "dtpSinhNhat";
            dtpSinhNhat.SkipInitValue = true;
            dtpSinhNhat.TabIndex = 3;
            // 
            // lblNhomKH
            // 
            lblNhomKH.Dock = DockStyle.Fill;
            lblNhomKH.Font = new Font("Segoe UI", 8.5F);
            lblNhomKH.ForeColor = Color.FromArgb(71, 85, 105);
            lblNhomKH.Name = "lblNhomKH";
            lblNhomKH.Text = "Nhóm khách hàng";
            lblNhomKH.TextAlign = ContentAlignment.BottomLeft;
            // 
            // cboNhomKH
            // 
            cboNhomKH.aaLabel = "";
            cboNhomKH.aaLabelWidth = 0;
            cboNhomKH.Dock = DockStyle.Fill;
            cboNhomKH.Margin = new Padding(0, 0, 0, 4);
            cboNhomKH.Name = "cboNhomKH";
            cboNhomKH.TabIndex = 4;
            // 
            // lblGhiChu
            // 
            lblGhiChu.Dock = DockStyle.Fill;
            lblGhiChu.Font = new Font("Segoe UI", 8.5F);
            lblGhiChu.ForeColor = Color.FromArgb(71, 85, 105);
            lblGhiChu.Name = "lblGhiChu";
            lblGhiChu.Text = "Ghi chú";
            lblGhiChu.TextAlign = ContentAlignment.BottomLeft;
            // 
            // txtGhiChu
            // 
            txtGhiChu.aaLabelWidth = 0;
            txtGhiChu.aaMultiline = true;
            txtGhiChu.Dock = DockStyle.Fill;
            txtGhiChu.Label = "";
            txtGhiChu.Margin = new Padding(0, 0, 0, 4);
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.TabIndex = 5;
            // 
            // tlpVip
            // 
            tlpVip.BackColor = Color.FromArgb(248, 250, 252);
            tlpVip.ColumnCount = 1;
            tlpVip.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpVip.Controls.Add(lblVipTitle, 0, 0);
            tlpVip.Controls.Add(chkDangKyVip, 0, 1);
            tlpVip.Controls.Add(lblLoaiTheMoi, 0, 2);
            tlpVip.Controls.Add(cboLoaiTheMoi, 0, 3);
            tlpVip.Controls.Add(lblDiemKhoiTao, 0, 4);
            tlpVip.Controls.Add(numDiemKhoiTao, 0, 5);
            tlpVip.Controls.Add(lblVipNote, 0, 6);
            tlpVip.Dock = DockStyle.Fill;
            tlpVip.Name = "tlpVip";
            tlpVip.Padding = new Padding(14, 0, 8, 0);
            tlpVip.RowCount = 8;
            tlpVip.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpVip.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpVip.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpVip.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpVip.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tlpVip.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tlpVip.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            tlpVip.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpVip.TabIndex = 1;
            // 
            // lblVipTitle
            // 
            lblVipTitle.Dock = DockStyle.Fill;
            lblVipTitle.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            lblVipTitle.Name = "lblVipTitle";
            lblVipTitle.Text = "Tạo thẻ thành viên";
            lblVipTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // chkDangKyVip
            // 
            chkDangKyVip.Dock = DockStyle.Fill;
            chkDangKyVip.Name = "chkDangKyVip";
            chkDangKyVip.TabIndex = 6;
            chkDangKyVip.Text = "Đăng ký thẻ VIP";
            chkDangKyVip.CheckedChanged += chkDangKyVip_CheckedChanged;
            // 
            // lblLoaiTheMoi
            // 
            lblLoaiTheMoi.Dock = DockStyle.Fill;
            lblLoaiTheMoi.Font = new Font("Segoe UI", 8.5F);
            lblLoaiTheMoi.ForeColor = Color.FromArgb(71, 85, 105);
            lblLoaiTheMoi.Name = "lblLoaiTheMoi";
            lblLoaiTheMoi.Text = "Hạng thẻ";
            lblLoaiTheMoi.TextAlign = ContentAlignment.BottomLeft;
            // 
            // cboLoaiTheMoi
            // 
            cboLoaiTheMoi.aaLabel = "";
            cboLoaiTheMoi.aaLabelWidth = 0;
            cboLoaiTheMoi.Dock = DockStyle.Fill;
            cboLoaiTheMoi.Margin = new Padding(0, 0, 0, 4);
            cboLoaiTheMoi.Name = "cboLoaiTheMoi";
            cboLoaiTheMoi.TabIndex = 7;
            // 
            // lblDiemKhoiTao
            // 
            lblDiemKhoiTao.Dock = DockStyle.Fill;
            lblDiemKhoiTao.Font = new Font("Segoe UI", 8.5F);
            lblDiemKhoiTao.ForeColor = Color.FromArgb(71, 85, 105);
            lblDiemKhoiTao.Name = "lblDiemKhoiTao";
            lblDiemKhoiTao.Text = "Điểm khởi tạo";
            lblDiemKhoiTao.TextAlign = ContentAlignment.BottomLeft;
            // 
            // numDiemKhoiTao
            // 
            numDiemKhoiTao.aaLabelWidth = 0;
            numDiemKhoiTao.CustomFormat = "#,##0";
            numDiemKhoiTao.Dock = DockStyle.Fill;
            numDiemKhoiTao.FormatType = AdaTxtFormat.Number;
            numDiemKhoiTao.Label = "";
            numDiemKhoiTao.Margin = new Padding(0, 0, 0, 4);
            numDiemKhoiTao.Name = "numDiemKhoiTao";
            numDiemKhoiTao.TabIndex = 8;
            // 
            // lblVipNote
            // 
            lblVipNote.Dock = DockStyle.Fill;
            lblVipNote.Font = new Font("Segoe UI", 8.5F);
            lblVipNote.ForeColor = Color.FromArgb(71, 85, 105);
            lblVipNote.Name = "lblVipNote";
            lblVipNote.Text = "Sau khi đăng ký, thẻ VIP mã = số điện thoại được tạo và áp dụng ngay cho đơn hàng: tích điểm, nhận ưu đãi theo mức chiết khấu của thẻ.";
            // 
            // flpMoiFooter
            // 
            flpMoiFooter.Controls.Add(btnDangKy);
            flpMoiFooter.Controls.Add(btnDatLai);
            flpMoiFooter.Dock = DockStyle.Bottom;
            flpMoiFooter.FlowDirection = FlowDirection.RightToLeft;
            flpMoiFooter.Name = "flpMoiFooter";
            flpMoiFooter.Padding = new Padding(0, 8, 0, 0);
            flpMoiFooter.Size = new Size(600, 56);
            flpMoiFooter.TabIndex = 1;
            // 
            // btnDangKy
            // 
            btnDangKy.IconChar = FontAwesome.Sharp.IconChar.UserPlus;
            btnDangKy.Name = "btnDangKy";
            btnDangKy.Size = new Size(170, 40);
            btnDangKy.TabIndex = 9;
            btnDangKy.Text = "Đăng ký && chọn";
            btnDangKy.Click += btnDangKy_Click;
            // 
            // btnDatLai
            // 
            btnDatLai.IconChar = FontAwesome.Sharp.IconChar.RotateLeft;
            btnDatLai.Margin = new Padding(0, 0, 10, 0);
            btnDatLai.Name = "btnDatLai";
            btnDatLai.Size = new Size(110, 40);
            btnDatLai.TabStop = false;
            btnDatLai.Text = "Đặt lại";
            btnDatLai.Click += btnDatLai_Click;
            // 
            // leftStrip
            // 
            leftStrip.Dock = DockStyle.Top;
            leftStrip.Name = "leftStrip";
            leftStrip.TabIndex = 0;
            // 
            // pnlRight
            // 
            pnlRight.Controls.Add(detailTabs);
            pnlRight.Controls.Add(detailStrip);
            pnlRight.Controls.Add(flpDetailFooter);
            pnlRight.Controls.Add(header);
            pnlRight.Dock = DockStyle.Right;
            pnlRight.Name = "pnlRight";
            pnlRight.Padding = new Padding(16, 0, 0, 10);
            pnlRight.Size = new Size(440, 570);
            pnlRight.TabIndex = 1;
            // 
            // detailTabs
            // 
            detailTabs.Controls.Add(pageChung);
            detailTabs.Controls.Add(pageThe);
            detailTabs.Controls.Add(pageLichSu);
            detailTabs.Dock = DockStyle.Fill;
            detailTabs.Name = "detailTabs";
            detailTabs.SelectedIndex = 0;
            detailTabs.TabIndex = 2;
            detailTabs.SelectedIndexChanged += detailTabs_SelectedIndexChanged;
            // 
            // pageChung
            // 
            pageChung.BackColor = Color.White;
            pageChung.Controls.Add(tlpInfo);
            pageChung.Name = "pageChung";
            pageChung.Text = "Thông tin chung";
            // 
            // tlpInfo
            // 
            tlpInfo.AutoScroll = true;
            tlpInfo.ColumnCount = 2;
            tlpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            tlpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpInfo.Dock = DockStyle.Fill;
            tlpInfo.Name = "tlpInfo";
            tlpInfo.Padding = new Padding(0, 10, 0, 0);
            tlpInfo.TabIndex = 0;
            // 
            // pageThe
            // 
            pageThe.BackColor = Color.White;
            pageThe.Controls.Add(tlpCard);
            pageThe.Name = "pageThe";
            pageThe.Text = "Thẻ & điểm";
            // 
            // tlpCard
            // 
            tlpCard.AutoScroll = true;
            tlpCard.ColumnCount = 2;
            tlpCard.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            tlpCard.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpCard.Dock = DockStyle.Fill;
            tlpCard.Name = "tlpCard";
            tlpCard.Padding = new Padding(0, 10, 0, 0);
            tlpCard.TabIndex = 0;
            // 
            // pageLichSu
            // 
            pageLichSu.BackColor = Color.White;
            pageLichSu.Controls.Add(gridLichSu);
            pageLichSu.Controls.Add(flpLichSu);
            pageLichSu.Name = "pageLichSu";
            pageLichSu.Text = "Lịch sử GD";
            // 
            // gridLichSu
            // 
            gridLichSu.Dock = DockStyle.Fill;
            gridLichSu.Name = "gridLichSu";
            gridLichSu.TabIndex = 1;
            gridLichSu.CellFormatting += gridLichSu_CellFormatting;
            // 
            // flpLichSu
            // 
            flpLichSu.Controls.Add(dtpLichSu);
            flpLichSu.Dock = DockStyle.Top;
            flpLichSu.Name = "flpLichSu";
            flpLichSu.Padding = new Padding(0, 8, 0, 0);
            flpLichSu.Size = new Size(446, 44);
            flpLichSu.TabIndex = 0;
            flpLichSu.WrapContents = false;
            // 
            // dtpLichSu
            // 
            dtpLichSu.aaLabelWidth = 0;
            dtpLichSu.Label = "";
            dtpLichSu.Name = "dtpLichSu";
            dtpLichSu.Size = new Size(260, 30);
            dtpLichSu.TabIndex = 0;
            // 
            // detailStrip
            // 
            detailStrip.Dock = DockStyle.Top;
            detailStrip.Name = "detailStrip";
            detailStrip.TabIndex = 1;
            // 
            // flpDetailFooter
            // 
            flpDetailFooter.Controls.Add(btnSua);
            flpDetailFooter.Dock = DockStyle.Bottom;
            flpDetailFooter.Name = "flpDetailFooter";
            flpDetailFooter.Padding = new Padding(0, 8, 0, 0);
            flpDetailFooter.Size = new Size(454, 52);
            flpDetailFooter.TabIndex = 3;
            flpDetailFooter.WrapContents = false;
            // 
            // btnSua
            // 
            btnSua.IconChar = FontAwesome.Sharp.IconChar.Pen;
            btnSua.Name = "btnSua";
            btnSua.Size = new Size(170, 38);
            btnSua.TabStop = false;
            btnSua.Text = "Sửa thông tin (F4)";
            btnSua.Click += btnSua_Click;
            // 
            // header
            // 
            header.Controls.Add(btnChon);
            header.Dock = DockStyle.Top;
            header.Name = "header";
            header.Size = new Size(454, 92);
            header.TabIndex = 0;
            header.Resize += header_Resize;
            // 
            // btnChon
            // 
            btnChon.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnChon.IconChar = FontAwesome.Sharp.IconChar.Check;
            btnChon.Location = new Point(254, 4);
            btnChon.Name = "btnChon";
            btnChon.Size = new Size(200, 36);
            btnChon.TabStop = false;
            btnChon.Text = "Chọn khách (Enter)";
            btnChon.Click += btnChon_Click;
            // 
            // S04F_KhachHangTheVip
            // 
            ClientSize = new Size(1180, 700);
            Name = "S04F_KhachHangTheVip";
            Title = "Khách hàng / Thẻ VIP (F10)";
            Shown += S04F_KhachHangTheVip_Shown;
            KeyDown += S04F_KhachHangTheVip_KeyDown;
            Body.ResumeLayout(false);
            pnlLeft.ResumeLayout(false);
            leftTabs.ResumeLayout(false);
            pageTim.ResumeLayout(false);
            pnlPager.ResumeLayout(false);
            tlpFilter.ResumeLayout(false);
            pnlSearch.ResumeLayout(false);
            pnlSearch.PerformLayout();
            pageMoi.ResumeLayout(false);
            tlpMoi.ResumeLayout(false);
            tlpKhachHang.ResumeLayout(false);
            tlpKhachHang.PerformLayout();
            tlpVip.ResumeLayout(false);
            flpMoiFooter.ResumeLayout(false);
            pnlRight.ResumeLayout(false);
            detailTabs.ResumeLayout(false);
            pageChung.ResumeLayout(false);
            pageThe.ResumeLayout(false);
            pageLichSu.ResumeLayout(false);
            flpLichSu.ResumeLayout(false);
            flpDetailFooter.ResumeLayout(false);
            header.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
