/*
 * Loads invoice lines from ExportGiaCongRepository for a date range, filtered by date kind,
 * product code and export state. It shows them in a grid grouped by invoice, where users tick rows
 * and quick-edit four columns. NapAsync fetches on a worker thread, and GanBang binds the result
 * and snapshots the editable fields into goc. DanhSachThayDoi diffs the rows against that
 * snapshot, LuuThayDoi saves the changes in one transaction, and ExportAsync writes each
 * product-code group to its own Excel file. The fields table, goc, phienNap and dangBan tie these
 * steps together; an export saves pending edits first and then updates the export counters in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using TalriRo;
using FontAwesome.Sharp;

namespace EvteRo.PosSanXuat.ExportGiaCong
{
    /// <summary>
    ///     Export gia cong.
    ///     Lọc triển khai theo ngày lập hoặc ngày giao, kiểm chọn dòng, sửa nhanh các cột
    ///     chuẩn hóa trên lưới rồi lưu bảng log, tạo một file Excel cho mỗi mã hàng theo mẫu.
    /// </summary>
    [MenuForm("S06F_ExportGiaCong")]
    public class S06F_ExportGiaCong : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Name of the tick column added by WithCheckColumn; DongDaChon reads it with a default of
        /// false, so an empty cell counts as unticked.
        /// </summary>
        private const string ColChon = "Chon";
        /// <summary>
        /// Computed grouping column that GanBang adds when the query lacks it; it holds the invoice
        /// number plus the trimmed customer name, and the grid groups by it.
        /// </summary>
        private const string ColNhom = "NhomHD";
        /// <summary>
        /// Background colour for cells whose value differs from the snapshot in goc.
        /// </summary>
        private static readonly Color MauSua = Color.FromArgb(255, 244, 214);
        /// <summary>
        /// Bold foreground colour used in the export-count cell once a row has been exported at
        /// least once.
        /// </summary>
        private static readonly Color MauDaExport = Color.FromArgb(22, 101, 52);
        /// <summary>
        /// Badge colour drawn on the product-code cell of previously exported rows.
        /// </summary>
        private static readonly Color MauBadgeExport = Color.FromArgb(245, 158, 11);
        /// <summary>
        /// Columns searched by the quick search; ApDungTim drops any that the loaded table does not
        /// contain.
        /// </summary>
        private static readonly string[] CotTim = { "NhomHD", "SoCT", "SoHoaDon", "MaKH", "TenKH", "MaHang", "TenHang", "CongDoanSX", "Field3", "Field4" };
        /// <summary>Thu muc da chon lan gan nhat trong phien lam viec.</summary>
        private static string thuMucTruoc;
        /// <summary>Các cột cho phép sửa nhanh, còn lại khóa.</summary>
        private static readonly string[] CotSua = { "Field3", "DoDay", "CongDoanSX", "Field4" };
        /// <summary>Bảng dữ liệu đã nạp, mỗi dòng có cột Chon và ID1/ItemID.</summary>
        private DataTable table;
        /// <summary>Giá trị ở lúc nạp theo ItemID và từng cột sửa nhanh, dùng để nhận biết dòng đã thay đổi.</summary>
        private Dictionary<long, Dictionary<string, object>> goc = new Dictionary<long, Dictionary<string, object>>();
        /// <summary>Khoảng ngày đã nạp.</summary>
        private DateTime tuNgayNap, denNgayNap;
        /// <summary>Số phiên nạp dữ liệu, bỏ qua kết quả đến muộn.</summary>
        private int phienNap;
        /// <summary>
        /// True while ExportAsync is writing files; it makes NapAsync and ExportAsync return at
        /// once and cancels grid edits through BeforeEdit.
        /// </summary>
        private bool dangBan;

        /// <summary>
        /// Wiring order matters here: the dropdowns get their data and initial values before their
        /// ValueChanged handlers are attached, so setup does not trigger loads.
        /// </summary>
        public S06F_ExportGiaCong()
        {
            InitializeComponent();
            btnF4Visible = false;
            btnF4Enabled = false;
            // In the designer, only the layout is built and none of the runtime handlers are
            // attached.
            if (DesignMode) return;

            KeyPreview = true;
            g.AllowAddNew = false;
            g.AllowDelete = false;
            g.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // Adds the Chon check column and the quick filter row used by the search box.
            g.WithCheckColumn(ColChon);
            g.WithQuickFilterRow(true);
            // Dot vang o ma hang nhac nguoi dung dong nay da tung export.
            g.CustomBadgeEvaluator = (rowIndex, colName, cellVal) =>
            {
                // The badge is evaluated only for the product-code column; every other column gets
                // null.
                if (!string.Equals(colName, "MaHang", StringComparison.OrdinalIgnoreCase)) return null;
                var d = g.GetDataRow(rowIndex);
                // Checks that the column exists before reading it, because GetInt falls back to 0
                // when the value is missing, so a row that has never been exported gets no badge.
                return d != null && d.Table.Columns.Contains("SoLanExport") && CoreCols.GetInt("SoLanExport", d, 0) >= 1
                        ? Tuple.Create(true, MauBadgeExport)
                        : null;
            };
            // Ticks and finished edits both change the selection and unsaved-edit counts, so the
            // status label is recomputed on each.
            g.CheckedChanged += (s, e) => CapNhatDem();
            g.CellFormatting += g_CellFormatting;
            g.AfterEdit += (s, e) => CapNhatDem();
            // Blocks cell edits while an export runs, so rows handed to the worker thread are not
            // changed mid-export.
            g.BeforeEdit += (s, e) => e.Cancel = dangBan;

            // Attaches the production-stage lookup editor to the grid's CongDoanSX column.
            LookupGridCongDoanSX.ComboGrid_CongDoanSX(g);

            // Loại ngày: 0 = theo ngày lập, 1 = theo ngày hóa đơn (ngày giao).
            var dtNgay = MaTen();
            // Codes are the enum's integer values stored as strings, which is the format the
            // LoaiNgay property compares against.
            dtNgay.Rows.Add(((int)LoaiNgayExport.NgayLap).ToString(), "Xem theo ngày lập");
            dtNgay.Rows.Add(((int)LoaiNgayExport.NgayGiao).ToString(), "Xem theo ngày giao");
            btnLoaiNgay.SetDataSource(dtNgay, ((int)LoaiNgayExport.NgayLap).ToString());
            // Remembers the last date kind in a captured local, so a ValueChanged that leaves the
            // value the same does not start a reload.
            var loaiNgayTruoc = btnLoaiNgay.SelectedValue;
            btnLoaiNgay.ValueChanged += (s, e) =>
            {
                if (string.Equals(btnLoaiNgay.SelectedValue, loaiNgayTruoc, StringComparison.Ordinal)) return;
                loaiNgayTruoc = btnLoaiNgay.SelectedValue;
                // The task is discarded; NapAsync catches and reports its own load failures.
                _ = NapAsync();
            };

            var dtTrangThai = MaTen();
            dtTrangThai.Rows.Add(((int)TrangThaiExport.TatCa).ToString(), "Tất cả");
            dtTrangThai.Rows.Add(((int)TrangThaiExport.ChuaExport).ToString(), "Chưa export");
            dtTrangThai.Rows.Add(((int)TrangThaiExport.DaExport).ToString(), "Đã export");
            // The initial state is selected before the handler is attached, and trangThaiTruoc
            // starts at the same value, so only a real change reloads.
            cboTrangThai.DataSource = dtTrangThai;
            cboTrangThai.SelectedValue = ((int)TrangThaiExport.ChuaExport).ToString();
            var trangThaiTruoc = TrangThaiExport.ChuaExport;
            cboTrangThai.ValueChanged += (s, e) =>
            {
                var tt = TrangThai;
                if (tt == trangThaiTruoc) return;
                trangThaiTruoc = tt;
                _ = NapAsync();
            };

            // If ViewProvider.Instance is null, the lookup key is left null.
            cboMaHang.LookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.HangHoa);

            // Searching only filters rows that are already loaded; it never queries again.
            txtSearch.TextChangedEvent += (s, e) => ApDungTim();

            // Căn tiêu đề lọc phía trên vùng nút phải của trang.
            Resize += (s, e) => DatBoLocTieuDe();
            // Any change to the form's size, its visibility or the button strip re-aligns the
            // filter header.
            VisibleChanged += (s, e) => DatBoLocTieuDe();
            flpButtons.LocationChanged += (s, e) => DatBoLocTieuDe();
            flpButtons.SizeChanged += (s, e) => DatBoLocTieuDe();
            flpHeader.SizeChanged += (s, e) => DatBoLocTieuDe();
            // The first load waits for Shown, so the header is positioned and the grid is focused
            // before data arrives.
            Shown += async (s, e) => { DatBoLocTieuDe(); ActiveControl = g; await NapAsync(); };
        }

        /// <summary>Canh tieu de bo loc sat mep truoc cua vung phim chuc nang ben phai.</summary>
        private void DatBoLocTieuDe()
        {
            // Layout events can fire during construction or after disposal, before the panels
            // exist or once the form is gone.
            if (flpHeader == null || flpButtons == null || IsDisposed) return;
            // The leftmost visible control in the button strip is the anchor; if there is none,
            // the strip's own left edge is used.
            var boLoc = flpButtons.Controls.Cast<Control>().Where(c => c.Visible).OrderBy(c => c.Left).FirstOrDefault();
            // Example: if flpButtons.Left is 900 and the first button's Left is 10, right is 902;
            // with a header 600 wide, x becomes Max(240, 302) = 302.
            int right = (boLoc != null ? flpButtons.Left + boLoc.Left : flpButtons.Left) - 8;
            // Canh giữa theo chiều dọc với nút chức năng đầu tiên.
            int top = boLoc != null
                ? flpButtons.Top + boLoc.Top + (boLoc.Height - flpHeader.Height) / 2
                : flpButtons.Top;
            // Clamps the header to at least 240 px from the left and to a non-negative top, so it
            // cannot slide off the form on a narrow window.
            var loc = new Point(Math.Max(240, right - flpHeader.Width), Math.Max(0, top));
            // Moves the header only when the position actually differs, then keeps it above the
            // body panel.
            if (flpHeader.Location != loc) flpHeader.Location = loc;
            flpHeader.BringToFront();
        }

        /// <summary>
        /// Builds the Code/Name table used as the data source of both filter dropdowns.
        /// </summary>
        private static DataTable MaTen()
        {
            var dt = new DataTable();
            dt.Columns.Add("Code", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            return dt;
        }

        /// <summary>
        /// Any value other than the delivery-date code, including an empty one, means the creation
        /// date.
        /// </summary>
        private LoaiNgayExport LoaiNgay => btnLoaiNgay.SelectedValue == ((int)LoaiNgayExport.NgayGiao).ToString()
            ? LoaiNgayExport.NgayGiao
            : LoaiNgayExport.NgayLap;

        /// <summary>
        /// Falls back to TatCa when the selected value is not an integer or is not a defined
        /// TrangThaiExport member.
        /// </summary>
        private TrangThaiExport TrangThai =>
            int.TryParse(Convert.ToString(cboTrangThai.SelectedValue), out int v) && Enum.IsDefined(typeof(TrangThaiExport), v)
                ? (TrangThaiExport)v
                : TrangThaiExport.TatCa;

        /// <summary>
        ///     Nạp dữ liệu theo khoảng ngày và bộ lọc, nếu đang có dòng sửa dở thì hỏi trước khi bỏ.
        /// </summary>
        private async Task NapAsync()
        {
            // A reload during an export would replace the rows the export is still reading.
            if (dangBan) return;
            // Rời ô đang sửa trước khi nạp, nếu không trình soạn của FlatGrid còn giữ
            // giá trị cũ và ghi đè lên dữ liệu vừa lấy.
            g.FinishEditing();
            // Counts distinct ItemIDs, since DanhSachThayDoi returns one entry per changed field;
            // a row with both Field3 and DoDay changed counts once.
            int soSua = DanhSachThayDoi().Select(x => x.ItemID).Distinct().Count();
            // If the user declines, nothing is reloaded and the edits stay in the grid.
            if (soSua > 0 && Msg.Question($"Có {soSua} dòng đã sửa chưa lưu. Bỏ các thay đổi này và lấy lại dữ liệu?") != DialogResult.Yes) return;

            var tu = dtRange.Start.Date;
            var den = dtRange.End.Date;
            // KiemTraKhoangNgay returns an error message for an invalid range; the pattern matches
            // only a non-null string, so null means the range is accepted.
            if (ExportGiaCongRepository.KiemTraKhoangNgay(tu, den) is string loi)
            {
                Msg.Warning(loi);
                return;
            }

            // Filter values are read on the UI thread before Task.Run, because the worker must not
            // touch controls.
            LoaiNgayExport loaiNgay = LoaiNgay;
            string maHang = Convert.ToString(cboMaHang.SelectedValue) ?? "";
            TrangThaiExport trangThai = TrangThai;
            // Each load takes a new session number; a later load started by F6 or a dropdown
            // change makes this one's result stale. For example, load 1 finishing after load 2
            // began sees 1 != 2 and is discarded at the check below.
            int phien = ++phienNap;
            // Only the button is disabled; other triggers can still start a load, which is why the
            // session number exists.
            btnLayDuLieu.Enabled = false;
            try
            {
                var dt = await Task.Run(() => ExportGiaCongRepository.LayDuLieu(loaiNgay, tu, den, maHang, trangThai));
                if (IsDisposed || phien != phienNap) return;
                // The loaded range is recorded only on success, and ExportAsync later uses it to
                // build file names instead of the picker's current values.
                tuNgayNap = tu;
                denNgayNap = den;
                GanBang(dt);
            }
            catch (Exception ex)
            {
                log.Error($"Nap du lieu export gia cong: {ex.Message}");
                Msg.Warning("Không lấy được dữ liệu: " + ex.Message);
            }
            finally
            {
                // Runs even after a stale or failed load, so the button is not left disabled.
                if (!IsDisposed) btnLayDuLieu.Enabled = true;
            }
        }

        /// <summary>Gán lại nguồn lưới và giữ bản chụp dòng gốc để so lúc lưu.</summary>
        private void GanBang(DataTable dt)
        {
            table = dt;
            // Adds the grouping column when the query did not return it, so the loop below can
            // fill it.
            if (!table.Columns.Contains(ColNhom)) table.Columns.Add(ColNhom, typeof(string));
            // A new snapshot replaces the old one, so edits from the previous load are no longer
            // tracked.
            goc = new Dictionary<long, Dictionary<string, object>>();
            foreach (DataRow r in table.Rows)
            {
                // Stores the loaded value of every quick-edit field per ItemID, compared
                // case-insensitively by column name; DaSua and DanhSachThayDoi diff against this.
                goc[CoreCols.GetLong("ItemID", r)] = ExportGiaCongRepository.TruongSuaNhanh
                    .ToDictionary(c => c, c => r[c], StringComparer.OrdinalIgnoreCase);
                var tenKh = CoreCols.GetString("TenKH", r);
                // Example: SoCT "HD001" with TenKH " ABC " gives "HD001 · ABC"; a blank customer
                // name gives just "HD001".
                r[ColNhom] = CoreCols.GetString("SoCT", r) + (string.IsNullOrWhiteSpace(tenKh) ? "" : " · " + tenKh.Trim());
            }
            // Marks every row Unchanged after the grouping column was filled in.
            table.AcceptChanges();

            // Suspends redrawing while the grid is rebound and restyled; the finally block turns
            // it back on even if setup throws.
            g.Redraw = false;
            try
            {
                g.DataSource = null;
                g.DataSource = table;
                // Cac cot khong nam trong danh sach ben duoi se bi giau.
                g.SetFormatGrid();
                var trai = DataGridViewContentAlignment.MiddleLeft;
                var phai = DataGridViewContentAlignment.MiddleRight;
                var giua = DataGridViewContentAlignment.MiddleCenter;
                // Quantity format: 1234.5 shows as "1,234.5", and up to three decimals are kept.
                const string k = "#,##0.###";
                // Each entry holds the column name, caption, width, format (or null) and
                // alignment; the array order is the display order.
                var thu = new[]
                {
                    new object[]{ColChon,"",40,null,giua},
                    new object[]{ColNhom,"Hóa đơn",200,null,trai},
                    new object[]{"NgayLap","Ngày lập",100,"dd/MM/yyyy",giua},
                    new object[]{"NgayHoaDon","Ngày giao",115,"dd/MM/yyyy",giua},
                    new object[]{"MaHang","Mã hàng",100,null,trai},
                    new object[]{"TenHang","Tên hàng",200,null,trai},
                    new object[]{"DoDai","Dài",70,k,phai},
                    new object[]{"DoRong","Rộng",70,k,phai},
                    new object[]{"SoLuongCW","SL tấm",65,k,phai},
                    new object[]{"SoLuong","SL (M2)",85,k,phai},
                    new object[]{"DoDay","Độ dày",75,k,phai},
                    new object[]{"CongDoanSX","Công đoạn SX",120,null,trai},
                    new object[]{"KhoiLuong","CM dài",70,k,phai},
                    new object[]{"TrongLuong","CM ngắn",70,k,phai},
                    new object[]{"Field3","KH CHUNG",130,null,trai},
                    new object[]{"Field4","Màu kính",130,null,trai},
                    new object[]{"Field1","Ký hiệu",110,null,trai},
                    new object[]{"Field2","Logo",110,null,trai},
                    new object[]{"GhiChu","Ghi chú",150,null,trai},
                    new object[]{"SoHoaDon","Số hóa đơn",100,null,trai},
                    new object[]{"SoLanExport","Lần export",75,"#,##0",giua},
                    new object[]{"NgayExport","Export lúc",125,"dd/MM/yyyy HH:mm",giua},
                    new object[]{"UserExport","Người export",110,null,trai},
                };
                // Columns returned by the query but absent from this list are hidden rather than
                // removed.
                var truongCoMau = new HashSet<string>(thu.Select(c => (string)c[0]), StringComparer.OrdinalIgnoreCase);
                foreach (DataColumn c in table.Columns)
                    if (!truongCoMau.Contains(c.ColumnName)) g.Column(c.ColumnName).Visible(false);

                int thuTu = 0;
                foreach (var c in thu)
                {
                    string ten = (string)c[0];
                    // Listed columns missing from the data are skipped; Chon is kept because it
                    // comes from the grid's check column, not the query.
                    if (!table.Columns.Contains(ten) && ten != ColChon) continue;
                    // Only the tick column and the four quick-edit columns accept input; all other
                    // columns are read-only.
                    bool sua = ten == ColChon || CotSua.Contains(ten);
                    // thuTu increases only for columns that are placed, so skipped entries leave
                    // no gaps in the order.
                    var col = g.Column(ten).Caption((string)c[1]).Width((int)c[2]).AllowEdit(sua).Move(thuTu++);
                    if (c[3] != null) col.Format((string)c[3]);
                    // The alignment styles are set only when the grid holds a column of that name.
                    if (g.Columns.Contains(ten))
                    {
                        g.Columns[ten].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)c[4];
                        g.Columns[ten].HeaderCell.Style.Alignment = (DataGridViewContentAlignment)c[4];
                    }
                }
                // Groups the rows by the invoice label built above.
                g.GroupBy(ColNhom);
            }
            finally
            {
                g.Redraw = true;
            }
            // Reapplies the current search text to the new rows and refreshes the counts.
            ApDungTim();
        }

        /// <summary>Lọc nhanh theo chuỗi, các dòng bị lọc ẩn khỏi lưới nhưng giữ trạng thái bên trong.</summary>
        private void ApDungTim()
        {
            if (table == null) return;
            // The search text is trimmed, and null is treated as an empty string.
            g.ApplySearch((txtSearch.Text ?? "").Trim(), CotTim.Where(c => table.Columns.Contains(c)).ToList());
            CapNhatDem();
        }

        /// <summary>Các dòng đang được tick kiểm, gồm cả dòng bị lọc ẩn.</summary>
        private List<DataRow> DongDaChon()
            => table == null ? new List<DataRow>()
                : table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && CoreCols.GetBool(ColChon, r, false)).ToList();

        /// <summary>Cập nhật dòng thống kê số dòng và số mã hàng đã chọn.</summary>
        private void CapNhatDem()
        {
            // Before the first load, the status label stays empty.
            if (table == null)
            {
                lblDem.Text = "";
                return;
            }
            var chon = DongDaChon();
            // Counts product codes among the ticked rows, ignoring case; for example "ab01",
            // "AB01" and "CD02" give 2.
            int soMaHang = chon.Select(r => CoreCols.GetString("MaHang", r)).Distinct(StringComparer.OrdinalIgnoreCase).Count();
            int soSua = DanhSachThayDoi().Select(x => x.ItemID).Distinct().Count();
            // Example: "120 dòng · đã chọn 5 dòng (2 mã hàng = 2 file) · 1 dòng sửa chưa lưu".
            lblDem.Text = $"{table.Rows.Count} dòng · đã chọn {chon.Count} dòng ({soMaHang} mã hàng = {soMaHang} file)"
                          + (soSua > 0 ? $" · {soSua} dòng sửa chưa lưu" : "");
        }

        /// <summary>Kiểm tra một ô có khác giá trị lúc nạp hay không, so theo giá trị DataRow.</summary>
        private bool DaSua(DataRow r, string cot)
            => goc.TryGetValue(CoreCols.GetLong("ItemID", r), out var gốc)
               && gốc.ContainsKey(cot)
               && !ExportGiaCongRepository.GiongNhau(cot, gốc[cot], r[cot]);

        /// <summary>Tô nền các ô đã sửa, đổi màu số lần export cho dòng đã từng export.</summary>
        private void g_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells have negative indexes and carry no data row.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || table == null) return;
            var r = g.GetDataRow(e.RowIndex);
            if (r == null) return;
            // Xac dinh theo ten cot hien thi, khong phai index: sau khi nap lai hoac sap xep,
            // chi so cot khong con khop thu tu cot sua nhanh.
            string ten = g.Columns[e.ColumnIndex].DataPropertyName;
            // Unbound columns such as the tick column have no DataPropertyName, so their name is
            // used instead.
            if (string.IsNullOrEmpty(ten)) ten = g.Columns[e.ColumnIndex].Name;
            // The edited-cell highlight takes precedence; the export-count styling applies only
            // when it does not match.
            if (ExportGiaCongRepository.TruongSuaNhanh.Contains(ten) && DaSua(r, ten))
            {
                e.CellStyle.BackColor = MauSua;
            }
            else if (ten == "SoLanExport" && CoreCols.GetInt("SoLanExport", r, 0) > 0)
            {
                e.CellStyle.ForeColor = MauDaExport;
                // Uses the grid font in bold for the export-count cell.
                e.CellStyle.Font = new Font(g.Font, FontStyle.Bold);
            }
        }

        private void btnLayDuLieu_Click(object sender, EventArgs e) => _ = NapAsync();

        /// <summary>Chọn toàn bộ dòng đang hiển thị sau lọc nhanh.</summary>
        private void btnChonHet_Click(object sender, EventArgs e)
        {
            // Walks only the rows the grid currently shows, so rows hidden by the search are not
            // ticked; grid rows that have no DataRow are skipped.
            if (table == null) return;
            for (int i = 0; i < g.RowCount; i++)
            {
                var r = g.GetDataRow(i);
                if (r != null) r[ColChon] = true;
            }
            // Values are written straight to DataRows, so the grid is repainted explicitly.
            g.Invalidate();
            CapNhatDem();
        }

        /// <summary>Bỏ tick toàn bộ dòng trong lần nạp hiện tại.</summary>
        private void btnBoChon_Click(object sender, EventArgs e)
        {
            if (table == null) return;
            // Unlike the select button, this clears every loaded row, including rows hidden by the
            // search.
            foreach (DataRow r in table.Rows) r[ColChon] = false;
            g.Invalidate();
            CapNhatDem();
        }

        /// <summary>Danh sách thay đổi của sửa nhanh, so dòng hiện tại với bản chụp lúc nạp.</summary>
        private List<ThayDoiTruong> DanhSachThayDoi()
        {
            var ds = new List<ThayDoiTruong>();
            if (table == null) return ds;
            foreach (DataRow r in table.Rows)
            {
                // Deleted rows are skipped, since their current values can no longer be read.
                if (r.RowState == DataRowState.Deleted) continue;
                // Rows without a snapshot entry are never reported as changed.
                if (!goc.TryGetValue(CoreCols.GetLong("ItemID", r), out var gốcDong)) continue;
                foreach (var ten in ExportGiaCongRepository.TruongSuaNhanh)
                {
                    // GiongNhau compares per column; each differing field adds one entry carrying
                    // the old and new values.
                    if (ExportGiaCongRepository.GiongNhau(ten, gốcDong[ten], r[ten])) continue;
                    ds.Add(new ThayDoiTruong
                    {
                        ItemID = CoreCols.GetLong("ItemID", r),
                        ID1 = CoreCols.GetString("ID1", r),
                        MaHang = CoreCols.GetString("MaHang", r),
                        TenTruong = ten,
                        GiaTriCu = gốcDong[ten],
                        GiaTriMoi = r[ten]
                    });
                }
            }
            return ds;
        }

        /// <summary>Lưu thay đổi sửa nhanh, có <paramref name="baoKhongCo"/> thì nhắc khi không có gì lưu.</summary>
        private bool LuuThayDoi(bool baoKhongCo)
        {
            // Commits the cell being edited, so its value is in the DataRow before the diff.
            g.FinishEditing();
            var dsThayDoi = DanhSachThayDoi();
            // Returns true when there is nothing to save, so ExportAsync continues straight to the
            // export.
            if (dsThayDoi.Count == 0)
            {
                if (baoKhongCo) Msg.Warning("Không có thay đổi để lưu.");
                return true;
            }
            try
            {
                int soTruong = 0;
                // All changed fields are written in one transaction, and the repository returns
                // how many fields it saved.
                Db.ExecTran(db => { soTruong = ExportGiaCongRepository.LuuThayDoi(db, dsThayDoi, CurrentUser.User); });
                // Chi khi da luu xong moi dua gia tri moi thanh goc.
                foreach (var x in dsThayDoi) goc[x.ItemID][x.TenTruong] = x.GiaTriMoi;
                g.Invalidate();
                CapNhatDem();
                log.Info($"Export gia cong: luu {soTruong} truong tren {dsThayDoi.Select(x => x.ItemID).Distinct().Count()} dong");
                return true;
            }
            catch (Exception ex)
            {
                log.Error($"Luu sua nhanh export gia cong: {ex.Message}");
                Msg.Warning("Không lưu được thay đổi: " + ex.Message);
                return false;
            }
        }

        private void btnLuu_Click(object sender, EventArgs e) => LuuThayDoi(true);

        /// <summary>Xem lịch sử sửa nhanh và các lần export của dòng đang chọn.</summary>
        private void btnLichSu_Click(object sender, EventArgs e)
        {
            // g.Row is -1 when no row is current, which leads to the warning below.
            var r = g.Row >= 0 ? g.GetDataRow(g.Row) : null;
            if (r == null)
            {
                Msg.Warning("Chọn một dòng trên lưới để xem lịch sử.");
                return;
            }
            try
            {
                // History is looked up by ID1 and ItemID, and the dialog is disposed when it
                // closes.
                var dt = ExportGiaCongRepository.LichSu(CoreCols.GetString("ID1", r), CoreCols.GetLong("ItemID", r));
                using (var frm = new S06F_ExportGiaCongLichSu(
                    "Hóa đơn " + CoreCols.GetString("SoCT", r) + " · " + CoreCols.GetString("MaHang", r) + " · " + CoreCols.GetString("TenHang", r), dt))
                    frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                log.Error($"Lich su export gia cong: {ex.Message}");
                Msg.Warning("Không xem được lịch sử: " + ex.Message);
            }
        }

        /// <summary>Gom các dòng đã tick theo mã hàng rồi xuất từng nhóm ra file Excel riêng.</summary>
        private async Task ExportAsync()
        {
            if (table == null || dangBan) return;
            // Commits the cell being edited, so the unsaved-edit check below sees it.
            g.FinishEditing();
            var chon = DongDaChon();
            if (chon.Count == 0)
            {
                Msg.Warning("Chưa tick dòng nào để export.");
                return;
            }

            // Pending edits must be saved before exporting; declining or a failed save cancels the
            // export.
            int soSua = DanhSachThayDoi().Select(x => x.ItemID).Distinct().Count();
            if (soSua > 0)
            {
                if (Msg.Question($"Có {soSua} dòng đã sửa chưa lưu. Lưu thay đổi rồi export?") != DialogResult.Yes) return;
                if (!LuuThayDoi(false)) return;
            }

            // Rows whose export count is above zero need confirmation before they are exported
            // again.
            int daExport = chon.Count(r => CoreCols.GetInt("SoLanExport", r, 0) > 0);
            if (daExport > 0 && Msg.Question($"{daExport} dòng đã chọn đã export trước đó. Vẫn export lại?") != DialogResult.Yes) return;

            // The template is checked before the folder picker, so a missing file stops the export
            // early.
            string mau = ExportUtils.GetFullTemplateFile(ExportGiaCongService.TemplateFile);
            if (!File.Exists(mau))
            {
                Msg.Warning("Không tìm thấy mẫu Excel: " + mau);
                return;
            }
            // Suggests the folder chosen last in this session, or the user's Documents folder the
            // first time.
            string thuMuc = FolderPicker.Pick(this, "Chọn thư mục lưu file export gia công",
                thuMucTruoc ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (string.IsNullOrEmpty(thuMuc)) return;
            // Static, so the choice carries over to other instances of this form.
            thuMucTruoc = thuMuc;
            // Everything the worker needs is captured here on the UI thread, including the range
            // of the last successful load used in file names.
            var tu = tuNgayNap;
            var den = denNgayNap;
            string nguoiDung = CurrentUser.User;
            string maNV = CurrentUser.EmpID;
            bool theoDoi = ExportGiaCongRepository.TheoDoiExport;

            // dangBan is set before the worker starts, blocking edits, reloads and a second export
            // until the finally block clears it.
            dangBan = true;
            btnExport.Enabled = btnLuu.Enabled = btnLayDuLieu.Enabled = false;
            // The worker fills these lists; the UI thread reads them only after the await
            // completes.
            var ketQua = new List<ExportGiaCongService.FileXuat>();
            string loi = null;
            try
            {
                await Task.Run(() =>
                {
                    // Groups are processed one at a time: write the file, record the export if
                    // tracking is on, then add the result. If any step throws, later groups are
                    // skipped, and a group whose export record failed is not added to ketQua.
                    foreach (var nh in ExportGiaCongService.NhomTheoMaHang(chon))
                    {
                        var ds = nh.ToList();
                        string duong = ExportGiaCongService.XuatMotFile(ds, thuMuc, ExportGiaCongService.TenFile(nh.Key, tu, den));
                        if (theoDoi) ExportGiaCongRepository.GhiNhanExport(ds, nguoiDung, maNV);
                        ketQua.Add(new ExportGiaCongService.FileXuat { MaHang = nh.Key, DuongDan = duong, Dong = ds });
                        // Progress is marshalled to the UI thread because this runs on a
                        // thread-pool thread.
                        OnUi(() => lblDem.Text = $"Đang export... {ketQua.Count} file");
                    }
                });
            }
            catch (Exception ex)
            {
                // Logs the full exception, including its stack trace, while the user sees only the
                // message.
                log.Error($"Export gia cong: {ex}");
                loi = ex.Message;
            }
            finally
            {
                // Runs whether or not the export failed, so the buttons and edits are always
                // unlocked again.
                dangBan = false;
                if (!IsDisposed) btnExport.Enabled = btnLuu.Enabled = btnLayDuLieu.Enabled = true;
            }
            // The form may have closed while files were being written.
            if (IsDisposed) return;

            // Cập nhật bộ đếm export lên dòng bộ nhớ để lưới thấy trạng thái mới ngay.
            var bayGio = DateTime.Now;
            // Only rows from completed groups are updated. With tracking on, the count goes up by
            // one (for example 2 becomes 3) and the time and user are stamped; every such row is
            // also unticked.
            foreach (var r in ketQua.SelectMany(k => k.Dong))
            {
                if (theoDoi)
                {
                    r["SoLanExport"] = CoreCols.GetInt("SoLanExport", r, 0) + 1;
                    r["NgayExport"] = bayGio;
                    r["UserExport"] = nguoiDung;
                }
                r[ColChon] = false;
            }
            g.Invalidate();
            CapNhatDem();

            // The summary counts only completed groups, so after a failure it shows the partial
            // result.
            string thongBao = $"Đã export {ketQua.Sum(k => k.Dong.Count)} dòng ra {ketQua.Count} file trong:{Environment.NewLine}{thuMuc}";
            if (!theoDoi)
                thongBao += Environment.NewLine + Environment.NewLine
                          + "Chưa bật thiết lập \"Lưu lịch sử xuất Excel theo dòng hàng\" nên không ghi nhận dòng đã export.";
            log.Info(thongBao);
            // Opens the folder in Explorer only when at least one file was written; a failure to
            // open is only logged.
            if (ketQua.Count > 0)
            {
                try { Process.Start("explorer.exe", "\"" + thuMuc + "\""); }
                catch (Exception ex) { log.Warn($"Mo thu muc export: {ex.Message}"); }
            }
            // On error, the partial summary is shown together with the error when some files were
            // written; otherwise only the error is shown.
            if (loi != null) Msg.Warning((ketQua.Count > 0 ? thongBao + Environment.NewLine + Environment.NewLine : "") + "Lỗi khi export: " + loi);
        }

        /// <summary>Đẩy delegate vào đúng luồng giao diện khi còn đang đổ dữ liệu chạy ngầm.</summary>
        private void OnUi(Action action)
        {
            // BeginInvoke queues the action without waiting for it; nothing is queued once the
            // form is disposed.
            if (IsDisposed) return;
            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        private void btnExport_Click(object sender, EventArgs e) => _ = ExportAsync();

        /// <summary>
        /// F8, F6 and F3 are handled here; every other key goes to the base form.
        /// </summary>
        protected override void SydaraForm_KeyDown(object sender, KeyEventArgs e)
        {
            // F8 khớp nhãn trên nút, F6 nạp lại, F3 lưu thay đổi sửa nhanh.
            if (e.KeyCode == Keys.F8) { e.Handled = true; _ = ExportAsync(); return; }
            if (e.KeyCode == Keys.F6) { e.Handled = true; _ = NapAsync(); return; }
            if (e.KeyCode == Keys.F3) { e.Handled = true; LuuThayDoi(true); return; }
            base.SydaraForm_KeyDown(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, then lets the base class release the remaining
            // resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private Panel pnlBody;
        private Panel pnlLuoi;
        /// <summary>
        /// Grid bound to table; its key columns are set to ID1 and SoCT in InitializeComponent.
        /// </summary>
        private FlatGrid g;
        private CustomFlowLayoutPanel flpGridTool;
        private ModernSearchBox txtSearch;
        private FlatButton btnChonHet;
        private FlatButton btnBoChon;
        private FlatButton btnLichSu;
        private Label lblDem;
        private CustomFlowLayoutPanel flpHeader;
        private ReportDropdownButton btnLoaiNgay;
        private SydaraDateRangePickerEditor dtRange;
        private SearchComboBox cboMaHang;
        private SydaraComboBox cboTrangThai;
        private NormalButton btnLayDuLieu;
        private NormalButton btnLuu;
        private NormalButton btnExport;

        /// <summary>
        /// Designer layout: the header strip of filters sits over the grid panel, which holds the
        /// search and action toolbar above the grid. The header is added last and moved to child
        /// index 0, so it draws in front of the body.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            this.pnlBody = new Panel();
            this.pnlLuoi = new Panel();
            this.g = new FlatGrid();
            this.flpGridTool = new CustomFlowLayoutPanel();
            this.txtSearch = new ModernSearchBox();
            this.btnChonHet = new FlatButton();
            this.btnBoChon = new FlatButton();
            this.btnLichSu = new FlatButton();
            this.btnLuu = new NormalButton();
            this.btnExport = new NormalButton();
            this.lblDem = new Label();
            this.flpHeader = new CustomFlowLayoutPanel();
            this.btnLoaiNgay = new ReportDropdownButton();
            this.dtRange = new SydaraDateRangePickerEditor();
            this.cboMaHang = new SearchComboBox();
            this.cboTrangThai = new SydaraComboBox();
            this.btnLayDuLieu = new NormalButton();
            this.pnlBody.SuspendLayout();
            this.pnlLuoi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.flpGridTool.SuspendLayout();
            this.flpHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = Color.FromArgb(245, 248, 253);
            this.pnlBody.Controls.Add(this.pnlLuoi);
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.Location = new Point(10, 50);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new Padding(0, 0, 0, 1);
            this.pnlBody.Size = new Size(1380, 720);
            this.pnlBody.TabIndex = 0;
            // 
            // pnlLuoi
            // 
            this.pnlLuoi.BackColor = Color.White;
            this.pnlLuoi.Controls.Add(this.g);
            this.pnlLuoi.Controls.Add(this.flpGridTool);
            this.pnlLuoi.Dock = DockStyle.Fill;
            this.pnlLuoi.Location = new Point(0, 0);
            this.pnlLuoi.Margin = new Padding(2);
            this.pnlLuoi.Name = "pnlLuoi";
            this.pnlLuoi.Padding = new Padding(2, 5, 2, 1);
            this.pnlLuoi.Size = new Size(1380, 719);
            this.pnlLuoi.TabIndex = 1;
            // 
            // g
            // 
            this.g.aaColNotNull = null;
            this.g.AllowMerging = FlatMergeMode.None;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = Color.White;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.WindowText;
            this.g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = Color.White;
            this.g.BorderStyle = BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "SoCT";
            this.g.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 10.5F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.g.ColumnHeadersHeight = 40;
            this.g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Segoe UI", 10.5F);
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.g.DefaultCellStyle = dataGridViewCellStyle3;
            this.g.DeleteRowAction = null;
            this.g.Dock = DockStyle.Fill;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new Font("Segoe UI", 10.5F);
            this.g.Footer = null;
            this.g.GridColor = Color.FromArgb(173, 216, 230);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new Point(2, 47);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle4.Font = new Font("Segoe UI", 10.5F);
            dataGridViewCellStyle4.ForeColor = Color.FromArgb(100, 116, 139);
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.g.RowHeadersWidth = 45;
            this.g.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle5.Font = new Font("Segoe UI", 11F);
            dataGridViewCellStyle5.ForeColor = Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.WindowText;
            this.g.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new Size(1376, 671);
            this.g.SubtotalPosition = FlatSubtotalPosition.Bottom;
            this.g.TabIndex = 1;
            this.g.ThemeColor = Color.FromArgb(14, 165, 233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = Color.FromArgb(203, 213, 225);
            // 
            // flpGridTool
            // 
            this.flpGridTool.AutoSize = true;
            this.flpGridTool.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flpGridTool.BackColor = Color.White;
            this.flpGridTool.Controls.Add(this.txtSearch);
            this.flpGridTool.Controls.Add(this.btnChonHet);
            this.flpGridTool.Controls.Add(this.btnBoChon);
            this.flpGridTool.Controls.Add(this.btnLichSu);
            this.flpGridTool.Controls.Add(this.btnLuu);
            this.flpGridTool.Controls.Add(this.btnExport);
            this.flpGridTool.Controls.Add(this.lblDem);
            this.flpGridTool.Dock = DockStyle.Top;
            this.flpGridTool.Location = new Point(2, 5);
            this.flpGridTool.Name = "flpGridTool";
            this.flpGridTool.Padding = new Padding(0, 0, 0, 8);
            this.flpGridTool.Size = new Size(1376, 42);
            this.flpGridTool.TabIndex = 0;
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = Color.White;
            this.txtSearch.BorderColor = Color.FromArgb(213, 219, 227);
            this.txtSearch.BorderRadius = 6;
            this.txtSearch.BorderThickness = 1F;
            this.txtSearch.FocusBorderColor = Color.Empty;
            this.txtSearch.Location = new Point(0, 0);
            this.txtSearch.Margin = new Padding(0, 0, 12, 0);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Padding = new Padding(12, 8, 30, 8);
            this.txtSearch.PlaceholderText = "Tìm hóa đơn, khách hàng, mã hàng, công đoạn...";
            this.txtSearch.Size = new Size(280, 34);
            this.txtSearch.TabIndex = 0;
            // 
            // btnChonHet
            // 
            this.btnChonHet.BorderColor = Color.FromArgb(14, 165, 233);
            this.btnChonHet.BorderRadius = 6;
            this.btnChonHet.BorderSize = 1;
            this.btnChonHet.ButtonDialog = ButtonDialog.None;
            this.btnChonHet.Cursor = Cursors.Hand;
            this.btnChonHet.FillStyle = FlatFillStyle.Outline;
            this.btnChonHet.FlatAppearance.BorderSize = 0;
            this.btnChonHet.FlatAppearance.MouseDownBackColor = Color.FromArgb(239, 239, 239);
            this.btnChonHet.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            this.btnChonHet.FlatStyle = FlatStyle.Flat;
            this.btnChonHet.Font = new Font("Segoe UI", 9F);
            this.btnChonHet.ForeColor = Color.FromArgb(61, 70, 82);
            this.btnChonHet.HoverBorderColor = Color.FromArgb(12, 148, 209);
            this.btnChonHet.IconChar = IconChar.SquareCheck;
            this.btnChonHet.IconColor = Color.FromArgb(14, 165, 233);
            this.btnChonHet.IconFont = IconFont.Auto;
            this.btnChonHet.IconSize = 14;
            this.btnChonHet.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnChonHet.Location = new Point(292, 2);
            this.btnChonHet.Margin = new Padding(0, 2, 6, 0);
            this.btnChonHet.Name = "btnChonHet";
            this.btnChonHet.Padding = new Padding(8, 0, 10, 0);
            this.btnChonHet.Size = new Size(190, 30);
            this.btnChonHet.TabIndex = 1;
            this.btnChonHet.Text = "Chọn dòng đang lọc";
            this.btnChonHet.TextAlign = ContentAlignment.MiddleRight;
            this.btnChonHet.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnChonHet.UseThemeColor = true;
            this.btnChonHet.UseVisualStyleBackColor = false;
            this.btnChonHet.Click += new EventHandler(this.btnChonHet_Click);
            // 
            // btnBoChon
            // 
            this.btnBoChon.BorderColor = Color.FromArgb(14, 165, 233);
            this.btnBoChon.BorderRadius = 6;
            this.btnBoChon.BorderSize = 1;
            this.btnBoChon.ButtonDialog = ButtonDialog.None;
            this.btnBoChon.Cursor = Cursors.Hand;
            this.btnBoChon.FillStyle = FlatFillStyle.Outline;
            this.btnBoChon.FlatAppearance.BorderSize = 0;
            this.btnBoChon.FlatAppearance.MouseDownBackColor = Color.FromArgb(239, 239, 239);
            this.btnBoChon.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            this.btnBoChon.FlatStyle = FlatStyle.Flat;
            this.btnBoChon.Font = new Font("Segoe UI", 9F);
            this.btnBoChon.ForeColor = Color.FromArgb(61, 70, 82);
            this.btnBoChon.HoverBorderColor = Color.FromArgb(12, 148, 209);
            this.btnBoChon.IconChar = IconChar.Square;
            this.btnBoChon.IconColor = Color.FromArgb(14, 165, 233);
            this.btnBoChon.IconFont = IconFont.Auto;
            this.btnBoChon.IconSize = 14;
            this.btnBoChon.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnBoChon.Location = new Point(488, 2);
            this.btnBoChon.Margin = new Padding(0, 2, 6, 0);
            this.btnBoChon.Name = "btnBoChon";
            this.btnBoChon.Padding = new Padding(8, 0, 10, 0);
            this.btnBoChon.Size = new Size(110, 30);
            this.btnBoChon.TabIndex = 2;
            this.btnBoChon.Text = "Bỏ chọn";
            this.btnBoChon.TextAlign = ContentAlignment.MiddleRight;
            this.btnBoChon.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnBoChon.UseThemeColor = true;
            this.btnBoChon.UseVisualStyleBackColor = false;
            this.btnBoChon.Click += new EventHandler(this.btnBoChon_Click);
            // 
            // btnLichSu
            // 
            this.btnLichSu.BorderColor = Color.FromArgb(14, 165, 233);
            this.btnLichSu.BorderRadius = 6;
            this.btnLichSu.BorderSize = 1;
            this.btnLichSu.ButtonDialog = ButtonDialog.None;
            this.btnLichSu.Cursor = Cursors.Hand;
            this.btnLichSu.FillStyle = FlatFillStyle.Outline;
            this.btnLichSu.FlatAppearance.BorderSize = 0;
            this.btnLichSu.FlatAppearance.MouseDownBackColor = Color.FromArgb(239, 239, 239);
            this.btnLichSu.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            this.btnLichSu.FlatStyle = FlatStyle.Flat;
            this.btnLichSu.Font = new Font("Segoe UI", 9F);
            this.btnLichSu.ForeColor = Color.FromArgb(61, 70, 82);
            this.btnLichSu.HoverBorderColor = Color.FromArgb(12, 148, 209);
            this.btnLichSu.IconChar = IconChar.ClockRotateLeft;
            this.btnLichSu.IconColor = Color.FromArgb(14, 165, 233);
            this.btnLichSu.IconFont = IconFont.Auto;
            this.btnLichSu.IconSize = 14;
            this.btnLichSu.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnLichSu.Location = new Point(604, 2);
            this.btnLichSu.Margin = new Padding(0, 2, 12, 0);
            this.btnLichSu.Name = "btnLichSu";
            this.btnLichSu.Padding = new Padding(8, 0, 10, 0);
            this.btnLichSu.Size = new Size(150, 30);
            this.btnLichSu.TabIndex = 3;
            this.btnLichSu.Text = "Lịch sử dòng";
            this.btnLichSu.TextAlign = ContentAlignment.MiddleRight;
            this.btnLichSu.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnLichSu.UseThemeColor = true;
            this.btnLichSu.UseVisualStyleBackColor = false;
            this.btnLichSu.Click += new EventHandler(this.btnLichSu_Click);
            // 
            // btnLuu
            // 
            this.btnLuu.BackColor = Color.White;
            this.btnLuu.BorderColor = Color.FromArgb(213, 219, 225);
            this.btnLuu.BorderRadius = 6;
            this.btnLuu.BorderSize = 1;
            this.btnLuu.Cursor = Cursors.Hand;
            this.btnLuu.FlatAppearance.BorderColor = Color.FromArgb(213, 219, 225);
            this.btnLuu.FlatAppearance.BorderSize = 0;
            this.btnLuu.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            this.btnLuu.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            this.btnLuu.FlatStyle = FlatStyle.Flat;
            this.btnLuu.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnLuu.ForeColor = Color.FromArgb(27, 33, 41);
            this.btnLuu.IconChar = IconChar.FloppyDisk;
            this.btnLuu.IconFont = IconFont.Auto;
            this.btnLuu.IconSize = 16;
            this.btnLuu.Kind = ButtonKind.Custom;
            this.btnLuu.Location = new Point(766, 0);
            this.btnLuu.Margin = new Padding(0, 0, 8, 0);
            this.btnLuu.Name = "btnLuu";
            this.btnLuu.Padding = new Padding(10, 0, 10, 0);
            this.btnLuu.Size = new Size(170, 34);
            this.btnLuu.TabIndex = 6;
            this.btnLuu.Text = "Lưu thay đổi (F3)";
            this.btnLuu.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnLuu.UseVisualStyleBackColor = false;
            this.btnLuu.Variant = ButtonVariant.Outline;
            this.btnLuu.Click += new EventHandler(this.btnLuu_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = Color.FromArgb(10, 126, 180);
            this.btnExport.BorderColor = Color.FromArgb(10, 126, 180);
            this.btnExport.BorderRadius = 6;
            this.btnExport.BorderSize = 1;
            this.btnExport.Cursor = Cursors.Hand;
            this.btnExport.FlatAppearance.BorderColor = Color.FromArgb(10, 126, 180);
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatAppearance.MouseDownBackColor = Color.FromArgb(8, 107, 153);
            this.btnExport.FlatAppearance.MouseOverBackColor = Color.FromArgb(8, 107, 153);
            this.btnExport.FlatStyle = FlatStyle.Flat;
            this.btnExport.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.ForeColor = Color.White;
            this.btnExport.IconChar = IconChar.FileExcel;
            this.btnExport.IconFont = IconFont.Auto;
            this.btnExport.IconSize = 16;
            this.btnExport.Kind = ButtonKind.Custom;
            this.btnExport.Location = new Point(944, 0);
            this.btnExport.Margin = new Padding(0, 0, 12, 0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Padding = new Padding(10, 0, 10, 0);
            this.btnExport.Size = new Size(235, 34);
            this.btnExport.TabIndex = 7;
            this.btnExport.Text = "Export dòng đã chọn (F8)";
            this.btnExport.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Variant = ButtonVariant.Primary;
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // lblDem
            // 
            this.lblDem.AutoSize = true;
            this.lblDem.Font = new Font("Segoe UI", 9.75F);
            this.lblDem.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblDem.Location = new Point(1191, 8);
            this.lblDem.Margin = new Padding(0, 8, 0, 0);
            this.lblDem.Name = "lblDem";
            this.lblDem.Size = new Size(0, 23);
            this.lblDem.TabIndex = 4;
            // 
            // flpHeader
            // 
            this.flpHeader.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.flpHeader.AutoSize = true;
            this.flpHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flpHeader.BackColor = Color.White;
            this.flpHeader.Controls.Add(this.btnLoaiNgay);
            this.flpHeader.Controls.Add(this.dtRange);
            this.flpHeader.Controls.Add(this.cboMaHang);
            this.flpHeader.Controls.Add(this.cboTrangThai);
            this.flpHeader.Controls.Add(this.btnLayDuLieu);
            this.flpHeader.Location = new Point(260, 9);
            this.flpHeader.Margin = new Padding(0);
            this.flpHeader.Name = "flpHeader";
            this.flpHeader.Size = new Size(1062, 31);
            this.flpHeader.TabIndex = 1;
            this.flpHeader.WrapContents = false;
            // 
            // btnLoaiNgay
            // 
            this.btnLoaiNgay.BackColor = Color.White;
            this.btnLoaiNgay.BorderColor = Color.DarkGray;
            this.btnLoaiNgay.BorderRadius = 5;
            this.btnLoaiNgay.BorderSize = 1;
            this.btnLoaiNgay.Cursor = Cursors.Hand;
            this.btnLoaiNgay.DataSource = null;
            this.btnLoaiNgay.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            this.btnLoaiNgay.FlatStyle = FlatStyle.Flat;
            this.btnLoaiNgay.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnLoaiNgay.ForeColor = Color.FromArgb(50, 50, 50);
            this.btnLoaiNgay.IconChar = IconChar.AngleDown;
            this.btnLoaiNgay.IconFont = IconFont.Auto;
            this.btnLoaiNgay.IconSize = 13;
            this.btnLoaiNgay.ImageAlign = ContentAlignment.MiddleRight;
            this.btnLoaiNgay.Kind = ButtonKind.Custom;
            this.btnLoaiNgay.Location = new Point(0, 0);
            this.btnLoaiNgay.Margin = new Padding(0, 5, 8, 0);
            this.btnLoaiNgay.Name = "btnLoaiNgay";
            this.btnLoaiNgay.Padding = new Padding(8, 0, 6, 0);
            this.btnLoaiNgay.SelectedValue = "";
            this.btnLoaiNgay.Size = new Size(150, 26);
            this.btnLoaiNgay.TabIndex = 0;
            this.btnLoaiNgay.Tag = "";
            this.btnLoaiNgay.Text = "Xem theo ngày lập";
            this.btnLoaiNgay.TextAlign = ContentAlignment.MiddleLeft;
            this.btnLoaiNgay.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnLoaiNgay.UseThemeColor = true;
            this.btnLoaiNgay.UseVisualStyleBackColor = false;
            // 
            // dtRange
            // 
            this.dtRange.aaLabelWidth = 40;
            this.dtRange.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtRange.BackColor = Color.White;
            this.dtRange.Font = new Font("Segoe UI", 9F);
            this.dtRange.Label = "Ngày";
            this.dtRange.Location = new Point(158, 0);
            this.dtRange.Margin = new Padding(0, 5, 8, 0);
            this.dtRange.Name = "dtRange";
            this.dtRange.SelectionMode = "DHT";
            this.dtRange.Size = new Size(250, 26);
            this.dtRange.TabIndex = 1;
            // 
            // cboMaHang
            // 
            this.cboMaHang.aaAcceptNextControl = false;
            this.cboMaHang.aaLabel = "Mã hàng";
            this.cboMaHang.aaLabelWidth = 65;
            this.cboMaHang.aaLookupName = null;
            this.cboMaHang.aaParaNameFilter = null;
            this.cboMaHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaHang.BackColor = Color.Transparent;
            this.cboMaHang.DisableEdit = false;
            this.cboMaHang.Font = new Font("Segoe UI", 9F);
            this.cboMaHang.Label = "Mã hàng";
            this.cboMaHang.Location = new Point(416, 0);
            this.cboMaHang.Margin = new Padding(0, 5, 8, 0);
            this.cboMaHang.Name = "cboMaHang";
            this.cboMaHang.SelectedIndex = -1;
            this.cboMaHang.SelectedRow = null;
            this.cboMaHang.Size = new Size(230, 26);
            this.cboMaHang.TabIndex = 3;
            this.cboMaHang.UseStatus = false;
            // 
            // cboTrangThai
            // 
            this.cboTrangThai.aaAllowNull = false;
            this.cboTrangThai.aaLabel = "Export";
            this.cboTrangThai.aaLabelWidth = 70;
            this.cboTrangThai.aaParaNameFilter = null;
            this.cboTrangThai.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboTrangThai.BackColor = Color.White;
            this.cboTrangThai.FetchOnCascade = true;
            this.cboTrangThai.Font = new Font("Segoe UI", 9F);
            this.cboTrangThai.HideCode = false;
            this.cboTrangThai.Label = "Export";
            this.cboTrangThai.Location = new Point(654, 0);
            this.cboTrangThai.Margin = new Padding(0, 5, 8, 0);
            this.cboTrangThai.Name = "cboTrangThai";
            this.cboTrangThai.Size = new Size(250, 26);
            this.cboTrangThai.TabIndex = 4;
            // 
            // btnLayDuLieu
            // 
            this.btnLayDuLieu.BackColor = Color.White;
            this.btnLayDuLieu.BorderColor = Color.FromArgb(213, 219, 225);
            this.btnLayDuLieu.BorderRadius = 6;
            this.btnLayDuLieu.BorderSize = 1;
            this.btnLayDuLieu.Cursor = Cursors.Hand;
            this.btnLayDuLieu.FlatAppearance.BorderColor = Color.FromArgb(213, 219, 225);
            this.btnLayDuLieu.FlatAppearance.BorderSize = 0;
            this.btnLayDuLieu.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            this.btnLayDuLieu.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            this.btnLayDuLieu.FlatStyle = FlatStyle.Flat;
            this.btnLayDuLieu.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnLayDuLieu.ForeColor = Color.FromArgb(27, 33, 41);
            this.btnLayDuLieu.IconChar = IconChar.MagnifyingGlass;
            this.btnLayDuLieu.IconFont = IconFont.Auto;
            this.btnLayDuLieu.IconSize = 16;
            this.btnLayDuLieu.Kind = ButtonKind.Search;
            this.btnLayDuLieu.Location = new Point(912, 0);
            this.btnLayDuLieu.Margin = new Padding(0, 5, 8, 0);
            this.btnLayDuLieu.Name = "btnLayDuLieu";
            this.btnLayDuLieu.Padding = new Padding(10, 0, 10, 0);
            this.btnLayDuLieu.Size = new Size(150, 26);
            this.btnLayDuLieu.TabIndex = 5;
            this.btnLayDuLieu.Text = "Lấy dữ liệu (F6)";
            this.btnLayDuLieu.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnLayDuLieu.UseVisualStyleBackColor = false;
            this.btnLayDuLieu.Variant = ButtonVariant.Outline;
            this.btnLayDuLieu.Click += new EventHandler(this.btnLayDuLieu_Click);
            // 
            // S06F_ExportGiaCong
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1400, 780);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.flpHeader);
            this.Name = "S06F_ExportGiaCong";
            this.Text = "Export gia công";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.Controls.SetChildIndex(this.flpHeader, 0);
            this.pnlBody.ResumeLayout(false);
            this.pnlLuoi.ResumeLayout(false);
            this.pnlLuoi.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.flpGridTool.ResumeLayout(false);
            this.flpGridTool.PerformLayout();
            this.flpHeader.ResumeLayout(false);
            this.flpHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
