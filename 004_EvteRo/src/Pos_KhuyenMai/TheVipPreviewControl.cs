/*
 * Renders one membership card as a read-only panel: a header with the card code, a coloured status
 * badge and action buttons, a summary of customer fields and point totals, a history grid, and a
 * footer showing the summed transaction amount. BindCard reads loosely typed DataRow columns
 * through the GetText/GetNumber/GetDateValue helpers, which turn a missing column or DBNull into
 * empty, zero or null instead of throwing. BindHistory binds the grid, then applies either the
 * stored layout or a five-column default. CurrentMaThe is the only state the host reads back; it
 * is reset to empty whenever the view is cleared.
 */
using PrineVo;
using PrineVo.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_KhuyenMai
{
    /// <summary>
    /// Khung xem chi tiết thẻ thành viên: thông tin thẻ, điểm và lịch sử giao dịch.
    ///
    /// UserControl thuần hiển thị, KHÔNG tự nạp dữ liệu — màn chứa
    /// nạp dữ liệu qua ClearView / BindCard / BindHistory rồi nối các button
    /// qua event OpenRequested / ExportRequested / CloseRequested.
    /// </summary>
    public class TheVipPreviewControl : UserControl
    {
        // ===== Màu semantic của badge trạng thái =====
        // (xấp xỉ hex Tailwind: green 100/800, amber 100/800, red 100/800)
        private static readonly Color BadgeGreenBack = Color.FromArgb(220, 252, 231);
        private static readonly Color BadgeGreenFore = Color.FromArgb(22, 101, 52);
        private static readonly Color BadgeAmberBack = Color.FromArgb(254, 243, 199);
        private static readonly Color BadgeAmberFore = Color.FromArgb(146, 64, 14);
        private static readonly Color BadgeRedBack = Color.FromArgb(254, 226, 226);
        private static readonly Color BadgeRedFore = Color.FromArgb(153, 27, 27);

        /// <summary>
        /// Used for blank text fields and for a discount of zero or less; the point and revenue
        /// labels show "0" instead.
        /// </summary>
        private const string MissingValue = "—";

        // ===== Layout =====
        private Panel pnlHeader;
        private FontAwesome.Sharp.IconPictureBox picIcon;
        private Label lblMaThe;
        private Label lblStatus;
        private Label lblSubInfo;
        private FlatButton btnOpen;
        private FlatButton btnExport;
        private FlatButton btnClose;

        private Panel pnlSummary;
        private Label lblCapKH;
        private Label lblValKH;
        private Label lblCapDienThoai;
        private Label lblValDienThoai;
        private Label lblCapDiaChi;
        private Label lblValDiaChi;
        private Label lblCapPhatHanh;
        private Label lblValPhatHanh;
        private Label lblCapHetHan;
        private Label lblValHetHan;
        private Label lblCapMucCK;
        private Label lblValMucCK;
        private Panel pnlPoints;
        private Label lblCapDiem;
        private Label lblValDiem;
        private Label lblCapDaDung;
        private Label lblValDaDung;
        private Label lblCapConLai;
        private Label lblValConLai;
        private Label lblCapDoanhSo;
        private Label lblValDoanhSo;

        private Panel pnlHistoryHeader;
        private Label lblHistoryTitle;
        private FlatGrid g1;

        private Panel pnlFooter;
        private Label lblFooterInfo;
        private Label lblHint;

        private IContainer components = null;

        /// <summary>Mã thẻ đang hiển thị</summary>
        public string CurrentMaThe { get; private set; } = string.Empty;

        /// <summary>
        /// Tên định dạng lưu cột g1 lịch sử trong TbGridFormat.
        /// </summary>
        public const string HistoryGridName = "S07F_BK_TheVip.g1";

        // ===== Event — màn chứa nối vào =====
        /// <summary>Bấm "Mở (F2)"</summary>
        public event Action OpenRequested;

        /// <summary>Bấm nút xuất</summary>
        public event Action ExportRequested;

        /// <summary>Bấm nút đóng</summary>
        public event Action CloseRequested;

        /// <summary>Nháy đúp dòng lịch sử → mở hóa đơn đó (ID1)</summary>
        public event Action<string> OpenVoucherRequested;

        /// <summary>
        /// Handlers are attached only after InitializeComponent because the controls do not exist
        /// before it runs. The closing ClearView call starts the control in the "no card" state
        /// with Open disabled. An event with no subscriber is simply not raised.
        /// </summary>
        public TheVipPreviewControl()
        {
            InitializeComponent();

            btnOpen.Click += (s, e) => OpenRequested?.Invoke();
            btnExport.Click += (s, e) => ExportRequested?.Invoke();
            btnClose.Click += (s, e) => CloseRequested?.Invoke();
            g1.CellDoubleClick += G1_CellDoubleClick;
            // lblMaThe is AutoSize, so every text change resizes it; re-placing the badge here
            // keeps it right after the card code.
            lblMaThe.SizeChanged += (s, e) => PlaceBadge();

            ClearView();
        }

        /// <summary>Truy cập g1 lịch sử</summary>
        public FlatGrid HistoryGrid => g1;

        // ==================== Binding ====================

        /// <summary>
        /// Trạng thái chưa chọn thẻ: các ô giá trị hiển thị "—".
        /// </summary>
        public void ClearView()
        {
            CurrentMaThe = string.Empty;
            lblMaThe.Text = "Chưa chọn thẻ";
            lblSubInfo.Text = "Chọn một thẻ trong danh sách để xem chi tiết";
            // SetBadge is the only place that shows the badge again, so it stays hidden until
            // BindCard runs.
            lblStatus.Visible = false;
            foreach (Label lbl in new[] { lblValKH, lblValDienThoai, lblValDiaChi, lblValPhatHanh, lblValHetHan, lblValMucCK })
            {
                lbl.Text = MissingValue;
            }
            lblValDiem.Text = "0";
            lblValDaDung.Text = "0";
            lblValConLai.Text = "0";
            lblValDoanhSo.Text = "0 ₫";
            lblHistoryTitle.Text = "Lịch sử giao dịch";
            lblFooterInfo.Text = string.Empty;
            btnOpen.Enabled = false;
            // The grid is unbound, but the history title drops its count and the footer is emptied
            // so no stale totals remain.
            g1.DataSource = null;
        }

        /// <summary>Bind 1 dòng thẻ vào khu thông tin thẻ</summary>
        public void BindCard(DataRow row)
        {
            // Deleted or detached rows are treated as no selection, and their fields are never
            // read.
            if (row == null || row.Table == null || row.RowState == DataRowState.Deleted
                || row.RowState == DataRowState.Detached)
            {
                ClearView();
                return;
            }

            CurrentMaThe = GetText(row, "MaThe");
            string tenThe = GetText(row, "TenThe_V");

            lblMaThe.Text = CurrentMaThe;
            // Falls back from type name to type code to a fixed label; for example, an empty
            // TenLoaiThe with LoaiThe "X" gives "X".
            string tenLoaiThe = FirstNotEmpty(GetText(row, "TenLoaiThe"), GetText(row, "LoaiThe"), "Thẻ VIP");
            // The card name is appended only when it adds information; for example, code "A01"
            // with name "A01" shows just the type.
            lblSubInfo.Text = string.IsNullOrEmpty(tenThe) || tenThe == CurrentMaThe
                ? tenLoaiThe
                : tenLoaiThe + " • " + tenThe;
            BindStatus(row);

            lblValKH.Text = Dash(GetText(row, "TenKH"));
            lblValDienThoai.Text = Dash(GetText(row, "DienThoai"));
            lblValDiaChi.Text = Dash(GetText(row, "DiaChi"));
            // GetDate returns empty for null or unparseable values, so Dash turns those into the
            // placeholder.
            lblValPhatHanh.Text = Dash(GetDate(row, "NgayPhatHanh"));
            lblValHetHan.Text = Dash(GetDate(row, "NgayHetHan"));
            double mucCK = GetNumber(row, "MucChietKhau");
            // For example, 5 gives "5 %", 12.5 gives "12.5 %" using the current culture's
            // separator, and 0 gives the placeholder.
            lblValMucCK.Text = mucCK > 0 ? mucCK.ToString("#,##0.##") + " %" : MissingValue;

            // Điểm còn lại: lấy cột DiemConLai nếu có, không thì tích lũy trừ đã dùng
            double diemTichLuy = GetNumber(row, "DiemTichLuy");
            double diemDaSuDung = GetNumber(row, "DiemDaSuDung");
            // A non-null DiemConLai wins even when it is 0. Otherwise the value is derived, e.g.
            // 120 earned minus 30 used gives 90.
            double diemConLai = row.Table.Columns.Contains("DiemConLai") && row["DiemConLai"] != DBNull.Value
                ? GetNumber(row, "DiemConLai")
                : diemTichLuy - diemDaSuDung;
            lblValDiem.Text = FormatPoint(diemTichLuy);
            lblValDaDung.Text = FormatPoint(diemDaSuDung);
            lblValConLai.Text = FormatPoint(diemConLai);

            // Revenue is rounded to whole units; a missing column shows "0 ₫".
            lblValDoanhSo.Text = GetNumber(row, "DoanhSoTichLuy").ToString("#,##0") + " ₫";

            btnOpen.Enabled = !string.IsNullOrEmpty(CurrentMaThe);
        }

        /// <summary>Bind lưới lịch sử giao dịch</summary>
        public void BindHistory(DataTable dt)
        {
            // Redraw is switched off while the source and columns change, and the finally block
            // turns it back on even if formatting throws.
            g1.Redraw = false;
            try
            {
                g1.DataSource = dt;
                // Áp layout đã lưu cho cả trường hợp bảng rỗng.
                g1.SetFormatGrid(HistoryGridName, 0);
                // Chưa có layout lưu thì dùng bộ cột mặc định;
                // layout người dùng tự lưu vẫn được tôn trọng.
                if (dt != null && !HasSavedLayout())
                {
                    // With a null table there are no columns, so the default layout is skipped.
                    ApplyDefaultHistoryColumns();
                }
            }
            finally { g1.Redraw = true; }

            // A null table counts as 0, which gives the title "(0)" and the "no transactions"
            // footer.
            int count = dt?.Rows.Count ?? 0;
            lblHistoryTitle.Text = $"Lịch sử giao dịch ({count})";

            double tongTien = 0;
            // Each row goes through GetNumber, so null or unparseable amounts add 0. For example,
            // 100000 + 250000 shows 350,000 ₫ with current-culture grouping. If there are rows but
            // no TongTien column, the total shows 0.
            if (dt != null && dt.Columns.Contains("TongTien"))
            {
                foreach (DataRow r in dt.Rows)
                    tongTien += GetNumber(r, "TongTien");
            }
            lblFooterInfo.Text = count > 0
                ? "Tổng tiền: " + tongTien.ToString("#,##0") + " ₫"
                : "Chưa có giao dịch";
        }

        /// <summary>
        /// Kiểm tra TbGridFormat đã có cấu hình cột lưu cho lưới lịch sử hay chưa.
        /// </summary>
        private static bool HasSavedLayout()
        {
            // Queried again on every BindHistory call with a non-null table. A null or empty
            // result means no saved layout.
            System.Collections.Generic.List<ColView> cols =
                GridDefDb.DoGetDtFormatInDb(HistoryGridName);
            return cols != null && cols.Count > 0;
        }

        /// <summary>
        /// Layout mặc định 5 cột cho grid lịch sử; các cột khác bị ẩn.
        /// </summary>
        private void ApplyDefaultHistoryColumns()
        {
            var columns = new[]
            {
                new { Name = "ID2", Header = "Số chứng từ", Width = 120, Format = "" },
                new { Name = "NgayHT", Header = "Ngày", Width = 95, Format = "dd/MM/yyyy" },
                new { Name = "TongTien", Header = "Tổng tiền", Width = 105, Format = "#,##0" },
                new { Name = "SoDiemTang", Header = "Điểm +", Width = 75, Format = "#,##0.##" },
                new { Name = "SoDiemGiam", Header = "Điểm -", Width = 75, Format = "#,##0.##" },
            };

            // Every column is hidden first, so only the listed columns that exist end up visible.
            foreach (DataGridViewColumn col in g1.Columns)
            {
                col.Visible = false;
            }

            int displayIndex = 0;
            foreach (var item in columns)
            {
                // Missing columns are skipped without advancing displayIndex, so the remaining
                // visible columns stay packed from position 0.
                if (!g1.Columns.Contains(item.Name)) continue;

                DataGridViewColumn col = g1.Columns[item.Name];
                col.Visible = true;
                col.HeaderText = item.Header;
                col.Width = item.Width;
                // Keeps the index within the valid DisplayIndex range of 0 to Count-1.
                col.DisplayIndex = Math.Min(displayIndex++, g1.Columns.Count - 1);
                if (!string.IsNullOrEmpty(item.Format))
                {
                    col.DefaultCellStyle.Format = item.Format;
                }
                // Only double or decimal columns are right-aligned; integer and text columns keep
                // their default alignment.
                if (col.ValueType == typeof(double) || col.ValueType == typeof(decimal))
                {
                    col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
            }
        }

        /// <summary>Badge trạng thái — 3 màu semantic: ngừng sử dụng, hết hạn, đang sử dụng</summary>
        private void BindStatus(DataRow row)
        {
            // A missing or null SuDung counts as active; only a value that converts to false marks
            // the card inactive.
            bool suDung = !row.Table.Columns.Contains("SuDung") || row["SuDung"] == DBNull.Value
                || Convert.ToBoolean(row["SuDung"]);
            DateTime? hetHan = GetDateValue(row, "NgayHetHan");

            // Inactive takes priority over expired. Expiry compares dates only, so a card expiring
            // today stays green and one that expired yesterday turns amber. A null expiry date is
            // green.
            if (!suDung)
            {
                SetBadge("Ngừng sử dụng", BadgeRedBack, BadgeRedFore);
            }
            else if (hetHan.HasValue && hetHan.Value.Date < DateTime.Today)
            {
                SetBadge("Hết hạn", BadgeAmberBack, BadgeAmberFore);
            }
            else
            {
                SetBadge("Đang sử dụng", BadgeGreenBack, BadgeGreenFore);
            }
        }

        private void SetBadge(string text, Color back, Color fore)
        {
            lblStatus.Text = text;
            lblStatus.BackColor = back;
            lblStatus.ForeColor = fore;
            lblStatus.Visible = true;
            PlaceBadge();
        }

        /// <summary>Đặt badge ngay sau mã thẻ, chừa khoảng nút bên phải</summary>
        private void PlaceBadge()
        {
            // For example, lblMaThe at 54 with width 80 gives preferred 140; btnOpen at 300 with a
            // 90-wide badge gives maxLeft 204, so Left is 140. A long code pushes the badge to
            // maxLeft, but never left of the code's own Left.
            int preferred = lblMaThe.Right + 6;
            int maxLeft = btnOpen.Left - lblStatus.Width - 6;
            lblStatus.Left = Math.Max(lblMaThe.Left, Math.Min(preferred, maxLeft));
        }

        /// <summary>Nháy đúp dòng lịch sử → mở hóa đơn</summary>
        private void G1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row, so double-clicking a header opens nothing.
            if (e.RowIndex < 0) return;
            // ID1 của dòng đang chọn
            string id1 = g1.ID1;
            // An empty ID1 raises no event.
            if (!string.IsNullOrEmpty(id1))
                OpenVoucherRequested?.Invoke(id1);
        }

        // ==================== Helper format ====================

        private static string GetText(DataRow row, string col)
        {
            // Values are trimmed, so whitespace-only text counts as empty for Dash and
            // FirstNotEmpty.
            if (!row.Table.Columns.Contains(col) || row[col] == DBNull.Value) return string.Empty;
            return Convert.ToString(row[col]).Trim();
        }

        private static double GetNumber(DataRow row, string col)
        {
            if (!row.Table.Columns.Contains(col) || row[col] == DBNull.Value) return 0;
            // Invariant culture means string values must use "." as the decimal point; for
            // example, "12.5" gives 12.5, while text like "abc" falls to 0.
            try { return Convert.ToDouble(row[col], System.Globalization.CultureInfo.InvariantCulture); }
            catch (FormatException) { return 0; }
            catch (InvalidCastException) { return 0; }
        }

        private static DateTime? GetDateValue(DataRow row, string col)
        {
            if (!row.Table.Columns.Contains(col) || row[col] == DBNull.Value) return null;
            // Stored DateTime values are used as they are; any other value is parsed as text with
            // the current culture.
            if (row[col] is DateTime dt) return dt;
            return DateTime.TryParse(Convert.ToString(row[col]), out DateTime d) ? (DateTime?)d : null;
        }

        private static string GetDate(DataRow row, string col)
        {
            DateTime? d = GetDateValue(row, col);
            return d.HasValue ? d.Value.ToString("dd/MM/yyyy") : string.Empty;
        }

        /// <summary>Điểm: bỏ phần thập phân không cần thiết (0,5 điểm giữ nguyên, 10 điểm in là "10")</summary>
        private static string FormatPoint(double value) => value.ToString("#,##0.##");

        private static string Dash(string value) => string.IsNullOrEmpty(value) ? MissingValue : value;

        /// <summary>
        /// Returns the first value that is neither null nor empty, or empty when all of them are.
        /// </summary>
        private static string FirstNotEmpty(params string[] values)
        {
            foreach (string value in values)
            {
                if (!string.IsNullOrEmpty(value)) return value;
            }
            return string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 460x600 layout. Docking follows the order of the Controls.Add calls:
        /// the footer, added last, takes the bottom first, then the header, summary and history
        /// header stack from the top, and g1 fills whatever space is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.picIcon = new FontAwesome.Sharp.IconPictureBox();
            this.lblMaThe = new Label();
            this.lblStatus = new Label();
            this.lblSubInfo = new Label();
            this.btnOpen = new FlatButton();
            this.btnExport = new FlatButton();
            this.btnClose = new FlatButton();
            this.pnlSummary = new Panel();
            this.lblCapKH = new Label();
            this.lblValKH = new Label();
            this.lblCapDienThoai = new Label();
            this.lblValDienThoai = new Label();
            this.lblCapDiaChi = new Label();
            this.lblValDiaChi = new Label();
            this.lblCapPhatHanh = new Label();
            this.lblValPhatHanh = new Label();
            this.lblCapHetHan = new Label();
            this.lblValHetHan = new Label();
            this.lblCapMucCK = new Label();
            this.lblValMucCK = new Label();
            this.pnlPoints = new Panel();
            this.lblCapDiem = new Label();
            this.lblValDiem = new Label();
            this.lblCapDaDung = new Label();
            this.lblValDaDung = new Label();
            this.lblCapConLai = new Label();
            this.lblValConLai = new Label();
            this.lblCapDoanhSo = new Label();
            this.lblValDoanhSo = new Label();
            this.pnlHistoryHeader = new Panel();
            this.lblHistoryTitle = new Label();
            this.g1 = new FlatGrid();
            this.pnlFooter = new Panel();
            this.lblFooterInfo = new Label();
            this.lblHint = new Label();
            this.pnlHeader.SuspendLayout();
            ((ISupportInitialize)this.picIcon).BeginInit();
            this.pnlSummary.SuspendLayout();
            this.pnlPoints.SuspendLayout();
            this.pnlHistoryHeader.SuspendLayout();
            ((ISupportInitialize)this.g1).BeginInit();
            this.pnlFooter.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlHeader
            //
            this.pnlHeader.BackColor = Color.FromArgb(250, 250, 250);
            this.pnlHeader.Controls.Add(this.picIcon);
            this.pnlHeader.Controls.Add(this.lblMaThe);
            this.pnlHeader.Controls.Add(this.lblStatus);
            this.pnlHeader.Controls.Add(this.lblSubInfo);
            this.pnlHeader.Controls.Add(this.btnOpen);
            this.pnlHeader.Controls.Add(this.btnExport);
            this.pnlHeader.Controls.Add(this.btnClose);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(460, 56);
            this.pnlHeader.TabIndex = 0;
            //
            // picIcon
            //
            this.picIcon.BackColor = Color.FromArgb(224, 242, 254);
            this.picIcon.ForeColor = Color.FromArgb(2, 132, 199);
            this.picIcon.IconChar = FontAwesome.Sharp.IconChar.IdCard;
            this.picIcon.IconColor = Color.FromArgb(2, 132, 199);
            this.picIcon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.picIcon.IconSize = 36;
            this.picIcon.Location = new Point(10, 10);
            this.picIcon.Name = "picIcon";
            this.picIcon.Padding = new Padding(6);
            this.picIcon.Size = new Size(36, 36);
            this.picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            //
            // lblMaThe
            //
            this.lblMaThe.AutoSize = true;
            this.lblMaThe.Font = new Font("Arial", 11.25F, FontStyle.Bold);
            this.lblMaThe.ForeColor = Color.FromArgb(2, 132, 199);
            this.lblMaThe.Location = new Point(54, 9);
            this.lblMaThe.Name = "lblMaThe";
            this.lblMaThe.Size = new Size(80, 18);
            this.lblMaThe.TabIndex = 1;
            this.lblMaThe.Text = "Mã thẻ";
            //
            // lblStatus
            //
            this.lblStatus.AutoSize = true;
            this.lblStatus.BackColor = Color.FromArgb(220, 252, 231);
            this.lblStatus.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            this.lblStatus.ForeColor = Color.FromArgb(22, 101, 52);
            this.lblStatus.Location = new Point(140, 11);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Padding = new Padding(4, 1, 4, 1);
            this.lblStatus.Size = new Size(90, 16);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Đang sử dụng";
            //
            // lblSubInfo
            //
            this.lblSubInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblSubInfo.AutoEllipsis = true;
            this.lblSubInfo.Font = new Font("Arial", 9F);
            this.lblSubInfo.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblSubInfo.Location = new Point(55, 31);
            this.lblSubInfo.Name = "lblSubInfo";
            this.lblSubInfo.Size = new Size(238, 16);
            this.lblSubInfo.TabIndex = 3;
            this.lblSubInfo.Text = "Loại thẻ";
            //
            // btnOpen
            //
            this.btnOpen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOpen.BorderRadius = 4;
            this.btnOpen.Font = new Font("Arial", 8.5F, FontStyle.Bold);
            this.btnOpen.IconChar = FontAwesome.Sharp.IconChar.PenToSquare;
            this.btnOpen.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnOpen.IconSize = 14;
            this.btnOpen.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnOpen.Location = new Point(300, 14);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Padding = new Padding(2, 0, 0, 0);
            this.btnOpen.Size = new Size(84, 28);
            this.btnOpen.TabIndex = 4;
            this.btnOpen.Text = "Mở (F2)";
            this.btnOpen.TextAlign = ContentAlignment.MiddleRight;
            //
            // btnExport
            //
            this.btnExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExport.BorderRadius = 4;
            this.btnExport.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnExport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExport.IconSize = 14;
            this.btnExport.Location = new Point(390, 14);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(32, 28);
            this.btnExport.TabIndex = 5;
            //
            // btnClose
            //
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.BorderRadius = 4;
            this.btnClose.IconChar = FontAwesome.Sharp.IconChar.Xmark;
            this.btnClose.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnClose.IconSize = 13;
            this.btnClose.Location = new Point(426, 14);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(28, 28);
            this.btnClose.TabIndex = 6;
            //
            // pnlSummary
            //
            this.pnlSummary.BackColor = Color.White;
            this.pnlSummary.Controls.Add(this.lblCapKH);
            this.pnlSummary.Controls.Add(this.lblValKH);
            this.pnlSummary.Controls.Add(this.lblCapDienThoai);
            this.pnlSummary.Controls.Add(this.lblValDienThoai);
            this.pnlSummary.Controls.Add(this.lblCapDiaChi);
            this.pnlSummary.Controls.Add(this.lblValDiaChi);
            this.pnlSummary.Controls.Add(this.lblCapPhatHanh);
            this.pnlSummary.Controls.Add(this.lblValPhatHanh);
            this.pnlSummary.Controls.Add(this.lblCapHetHan);
            this.pnlSummary.Controls.Add(this.lblValHetHan);
            this.pnlSummary.Controls.Add(this.lblCapMucCK);
            this.pnlSummary.Controls.Add(this.lblValMucCK);
            this.pnlSummary.Controls.Add(this.pnlPoints);
            this.pnlSummary.Dock = DockStyle.Top;
            this.pnlSummary.Location = new Point(0, 56);
            this.pnlSummary.Name = "pnlSummary";
            this.pnlSummary.Size = new Size(460, 150);
            this.pnlSummary.TabIndex = 1;
            //
            // lblCapKH
            //
            this.lblCapKH.Font = new Font("Arial", 9.5F);
            this.lblCapKH.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapKH.Location = new Point(10, 8);
            this.lblCapKH.Name = "lblCapKH";
            this.lblCapKH.Size = new Size(100, 22);
            this.lblCapKH.TabIndex = 0;
            this.lblCapKH.Text = "Khách hàng:";
            this.lblCapKH.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValKH
            //
            this.lblValKH.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblValKH.AutoEllipsis = true;
            this.lblValKH.Font = new Font("Arial", 9.5F, FontStyle.Bold);
            this.lblValKH.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValKH.Location = new Point(110, 8);
            this.lblValKH.Name = "lblValKH";
            this.lblValKH.Size = new Size(146, 22);
            this.lblValKH.TabIndex = 1;
            this.lblValKH.Text = "—";
            this.lblValKH.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblCapDienThoai
            //
            this.lblCapDienThoai.Font = new Font("Arial", 9.5F);
            this.lblCapDienThoai.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapDienThoai.Location = new Point(10, 30);
            this.lblCapDienThoai.Name = "lblCapDienThoai";
            this.lblCapDienThoai.Size = new Size(100, 22);
            this.lblCapDienThoai.TabIndex = 2;
            this.lblCapDienThoai.Text = "Điện thoại:";
            this.lblCapDienThoai.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValDienThoai
            //
            this.lblValDienThoai.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblValDienThoai.AutoEllipsis = true;
            this.lblValDienThoai.Font = new Font("Arial", 9.5F);
            this.lblValDienThoai.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValDienThoai.Location = new Point(110, 30);
            this.lblValDienThoai.Name = "lblValDienThoai";
            this.lblValDienThoai.Size = new Size(146, 22);
            this.lblValDienThoai.TabIndex = 3;
            this.lblValDienThoai.Text = "—";
            this.lblValDienThoai.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblCapDiaChi
            //
            this.lblCapDiaChi.Font = new Font("Arial", 9.5F);
            this.lblCapDiaChi.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapDiaChi.Location = new Point(10, 52);
            this.lblCapDiaChi.Name = "lblCapDiaChi";
            this.lblCapDiaChi.Size = new Size(100, 22);
            this.lblCapDiaChi.TabIndex = 4;
            this.lblCapDiaChi.Text = "Địa chỉ:";
            this.lblCapDiaChi.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValDiaChi
            //
            this.lblValDiaChi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblValDiaChi.AutoEllipsis = true;
            this.lblValDiaChi.Font = new Font("Arial", 9.5F);
            this.lblValDiaChi.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValDiaChi.Location = new Point(110, 52);
            this.lblValDiaChi.Name = "lblValDiaChi";
            this.lblValDiaChi.Size = new Size(146, 22);
            this.lblValDiaChi.TabIndex = 5;
            this.lblValDiaChi.Text = "—";
            this.lblValDiaChi.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblCapPhatHanh
            //
            this.lblCapPhatHanh.Font = new Font("Arial", 9.5F);
            this.lblCapPhatHanh.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapPhatHanh.Location = new Point(10, 74);
            this.lblCapPhatHanh.Name = "lblCapPhatHanh";
            this.lblCapPhatHanh.Size = new Size(100, 22);
            this.lblCapPhatHanh.TabIndex = 6;
            this.lblCapPhatHanh.Text = "Phát hành:";
            this.lblCapPhatHanh.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValPhatHanh
            //
            this.lblValPhatHanh.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblValPhatHanh.AutoEllipsis = true;
            this.lblValPhatHanh.Font = new Font("Arial", 9.5F);
            this.lblValPhatHanh.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValPhatHanh.Location = new Point(110, 74);
            this.lblValPhatHanh.Name = "lblValPhatHanh";
            this.lblValPhatHanh.Size = new Size(146, 22);
            this.lblValPhatHanh.TabIndex = 7;
            this.lblValPhatHanh.Text = "—";
            this.lblValPhatHanh.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblCapHetHan
            //
            this.lblCapHetHan.Font = new Font("Arial", 9.5F);
            this.lblCapHetHan.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapHetHan.Location = new Point(10, 96);
            this.lblCapHetHan.Name = "lblCapHetHan";
            this.lblCapHetHan.Size = new Size(100, 22);
            this.lblCapHetHan.TabIndex = 8;
            this.lblCapHetHan.Text = "Hết hạn:";
            this.lblCapHetHan.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValHetHan
            //
            this.lblValHetHan.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblValHetHan.AutoEllipsis = true;
            this.lblValHetHan.Font = new Font("Arial", 9.5F);
            this.lblValHetHan.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValHetHan.Location = new Point(110, 96);
            this.lblValHetHan.Name = "lblValHetHan";
            this.lblValHetHan.Size = new Size(146, 22);
            this.lblValHetHan.TabIndex = 9;
            this.lblValHetHan.Text = "—";
            this.lblValHetHan.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblCapMucCK
            //
            this.lblCapMucCK.Font = new Font("Arial", 9.5F);
            this.lblCapMucCK.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapMucCK.Location = new Point(10, 118);
            this.lblCapMucCK.Name = "lblCapMucCK";
            this.lblCapMucCK.Size = new Size(100, 22);
            this.lblCapMucCK.TabIndex = 10;
            this.lblCapMucCK.Text = "Chiết khấu:";
            this.lblCapMucCK.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValMucCK
            //
            this.lblValMucCK.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblValMucCK.AutoEllipsis = true;
            this.lblValMucCK.Font = new Font("Arial", 9.5F);
            this.lblValMucCK.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValMucCK.Location = new Point(110, 118);
            this.lblValMucCK.Name = "lblValMucCK";
            this.lblValMucCK.Size = new Size(146, 22);
            this.lblValMucCK.TabIndex = 11;
            this.lblValMucCK.Text = "—";
            this.lblValMucCK.TextAlign = ContentAlignment.MiddleLeft;
            //
            // pnlPoints
            //
            this.pnlPoints.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlPoints.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlPoints.Controls.Add(this.lblCapDiem);
            this.pnlPoints.Controls.Add(this.lblValDiem);
            this.pnlPoints.Controls.Add(this.lblCapDaDung);
            this.pnlPoints.Controls.Add(this.lblValDaDung);
            this.pnlPoints.Controls.Add(this.lblCapConLai);
            this.pnlPoints.Controls.Add(this.lblValConLai);
            this.pnlPoints.Controls.Add(this.lblCapDoanhSo);
            this.pnlPoints.Controls.Add(this.lblValDoanhSo);
            this.pnlPoints.Location = new Point(262, 8);
            this.pnlPoints.Name = "pnlPoints";
            this.pnlPoints.Size = new Size(188, 134);
            this.pnlPoints.TabIndex = 12;
            //
            // lblCapDiem
            //
            this.lblCapDiem.Font = new Font("Arial", 9F);
            this.lblCapDiem.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapDiem.Location = new Point(10, 6);
            this.lblCapDiem.Name = "lblCapDiem";
            this.lblCapDiem.Size = new Size(168, 18);
            this.lblCapDiem.TabIndex = 0;
            this.lblCapDiem.Text = "Điểm tích lũy";
            this.lblCapDiem.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValDiem
            //
            this.lblValDiem.AutoEllipsis = true;
            this.lblValDiem.Font = new Font("Arial", 15.75F, FontStyle.Bold);
            this.lblValDiem.ForeColor = Color.FromArgb(2, 132, 199);
            this.lblValDiem.Location = new Point(8, 24);
            this.lblValDiem.Name = "lblValDiem";
            this.lblValDiem.Size = new Size(172, 30);
            this.lblValDiem.TabIndex = 1;
            this.lblValDiem.Text = "0";
            this.lblValDiem.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblCapDaDung
            //
            this.lblCapDaDung.Font = new Font("Arial", 9F);
            this.lblCapDaDung.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapDaDung.Location = new Point(10, 60);
            this.lblCapDaDung.Name = "lblCapDaDung";
            this.lblCapDaDung.Size = new Size(76, 22);
            this.lblCapDaDung.TabIndex = 2;
            this.lblCapDaDung.Text = "Đã dùng:";
            this.lblCapDaDung.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValDaDung
            //
            this.lblValDaDung.AutoEllipsis = true;
            this.lblValDaDung.Font = new Font("Arial", 9.5F, FontStyle.Bold);
            this.lblValDaDung.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValDaDung.Location = new Point(86, 60);
            this.lblValDaDung.Name = "lblValDaDung";
            this.lblValDaDung.Size = new Size(92, 22);
            this.lblValDaDung.TabIndex = 3;
            this.lblValDaDung.Text = "0";
            this.lblValDaDung.TextAlign = ContentAlignment.MiddleRight;
            //
            // lblCapConLai
            //
            this.lblCapConLai.Font = new Font("Arial", 9F);
            this.lblCapConLai.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapConLai.Location = new Point(10, 82);
            this.lblCapConLai.Name = "lblCapConLai";
            this.lblCapConLai.Size = new Size(76, 22);
            this.lblCapConLai.TabIndex = 4;
            this.lblCapConLai.Text = "Còn lại:";
            this.lblCapConLai.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValConLai
            //
            this.lblValConLai.AutoEllipsis = true;
            this.lblValConLai.Font = new Font("Arial", 9.5F, FontStyle.Bold);
            this.lblValConLai.ForeColor = Color.FromArgb(22, 101, 52);
            this.lblValConLai.Location = new Point(86, 82);
            this.lblValConLai.Name = "lblValConLai";
            this.lblValConLai.Size = new Size(92, 22);
            this.lblValConLai.TabIndex = 5;
            this.lblValConLai.Text = "0";
            this.lblValConLai.TextAlign = ContentAlignment.MiddleRight;
            //
            // lblCapDoanhSo
            //
            this.lblCapDoanhSo.Font = new Font("Arial", 9F);
            this.lblCapDoanhSo.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblCapDoanhSo.Location = new Point(10, 104);
            this.lblCapDoanhSo.Name = "lblCapDoanhSo";
            this.lblCapDoanhSo.Size = new Size(76, 22);
            this.lblCapDoanhSo.TabIndex = 6;
            this.lblCapDoanhSo.Text = "Doanh số:";
            this.lblCapDoanhSo.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblValDoanhSo
            //
            this.lblValDoanhSo.AutoEllipsis = true;
            this.lblValDoanhSo.Font = new Font("Arial", 9.5F, FontStyle.Bold);
            this.lblValDoanhSo.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblValDoanhSo.Location = new Point(86, 104);
            this.lblValDoanhSo.Name = "lblValDoanhSo";
            this.lblValDoanhSo.Size = new Size(92, 22);
            this.lblValDoanhSo.TabIndex = 7;
            this.lblValDoanhSo.Text = "0 ₫";
            this.lblValDoanhSo.TextAlign = ContentAlignment.MiddleRight;
            //
            // pnlHistoryHeader
            //
            this.pnlHistoryHeader.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlHistoryHeader.Controls.Add(this.lblHistoryTitle);
            this.pnlHistoryHeader.Dock = DockStyle.Top;
            this.pnlHistoryHeader.Location = new Point(0, 206);
            this.pnlHistoryHeader.Name = "pnlHistoryHeader";
            this.pnlHistoryHeader.Padding = new Padding(10, 0, 10, 0);
            this.pnlHistoryHeader.Size = new Size(460, 30);
            this.pnlHistoryHeader.TabIndex = 2;
            //
            // lblHistoryTitle
            //
            this.lblHistoryTitle.Dock = DockStyle.Fill;
            this.lblHistoryTitle.Font = new Font("Arial", 9.5F, FontStyle.Bold);
            this.lblHistoryTitle.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblHistoryTitle.Location = new Point(10, 0);
            this.lblHistoryTitle.Name = "lblHistoryTitle";
            this.lblHistoryTitle.Size = new Size(440, 30);
            this.lblHistoryTitle.TabIndex = 0;
            this.lblHistoryTitle.Text = "Lịch sử giao dịch";
            this.lblHistoryTitle.TextAlign = ContentAlignment.MiddleLeft;
            //
            // g1
            //
            this.g1.aaColNotNull = "";
            this.g1.AllowEditing = false;
            this.g1.AllowUserToAddRows = false;
            this.g1.AllowUserToDeleteRows = false;
            this.g1.Dock = DockStyle.Fill;
            this.g1.ExtendLastCol = true;
            this.g1.Location = new Point(0, 236);
            this.g1.Name = "g1";
            this.g1.ReadOnly = true;
            this.g1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.g1.Size = new Size(460, 338);
            this.g1.TabIndex = 3;
            //
            // pnlFooter
            //
            this.pnlFooter.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlFooter.Controls.Add(this.lblFooterInfo);
            this.pnlFooter.Controls.Add(this.lblHint);
            this.pnlFooter.Dock = DockStyle.Bottom;
            this.pnlFooter.Location = new Point(0, 574);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Padding = new Padding(8, 0, 8, 0);
            this.pnlFooter.Size = new Size(460, 26);
            this.pnlFooter.TabIndex = 4;
            //
            // lblFooterInfo
            //
            this.lblFooterInfo.AutoEllipsis = true;
            this.lblFooterInfo.Dock = DockStyle.Fill;
            this.lblFooterInfo.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            this.lblFooterInfo.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblFooterInfo.Location = new Point(8, 0);
            this.lblFooterInfo.Name = "lblFooterInfo";
            this.lblFooterInfo.Size = new Size(264, 26);
            this.lblFooterInfo.TabIndex = 0;
            this.lblFooterInfo.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblHint
            //
            this.lblHint.Dock = DockStyle.Right;
            this.lblHint.Font = new Font("Arial", 8.25F);
            this.lblHint.ForeColor = Color.FromArgb(148, 163, 184);
            this.lblHint.Location = new Point(272, 0);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new Size(180, 26);
            this.lblHint.TabIndex = 1;
            this.lblHint.Text = "Nháy đúp mở hóa đơn";
            this.lblHint.TextAlign = ContentAlignment.MiddleRight;
            //
            // TheVipPreviewControl
            //
            this.BackColor = Color.White;
            this.Controls.Add(this.g1);
            this.Controls.Add(this.pnlHistoryHeader);
            this.Controls.Add(this.pnlSummary);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.pnlFooter);
            this.Name = "TheVipPreviewControl";
            this.Size = new Size(460, 600);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((ISupportInitialize)this.picIcon).EndInit();
            this.pnlSummary.ResumeLayout(false);
            this.pnlPoints.ResumeLayout(false);
            this.pnlHistoryHeader.ResumeLayout(false);
            ((ISupportInitialize)this.g1).EndInit();
            this.pnlFooter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
