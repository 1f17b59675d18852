/*
 * A read-only detail pane for one voucher picked from a timeline. The constructor builds every
 * control once and shows the empty message. Callers then drive it through ShowEmpty, ShowPreview
 * (a quick fill from the timeline row while the full voucher loads), ShowDetail and ShowError. The
 * shown row and voucher are kept in the item and detail fields, which the icon painter, the
 * binders, the menu and the double-click handlers all read later. Navigation leaves through the
 * OpenRequested event, ViewProvider.Instance and CongNoLoaiCT.Open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Controls;
using PrineVo.Forms;
using FontAwesome.Sharp;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    /// <summary>
    /// Chi tiết chứng từ bên phải khu vực chính — hiển thị cấu trúc theo thiết kế:
    /// title + trạng thái, lưới thông tin + tổng quan, tab Chi tiết hàng hóa / Thanh toán.
    /// Chỉ hiển thị & điều hướng; nghiệp vụ cấn trừ/điều chỉnh nằm ở phiếu gốc.
    /// </summary>
    internal sealed class CongNoVoucherDetailPanel : UserControl
    {
        /// <summary>
        /// Shared static fonts, so each CellFormatting call and each SetSummary call reuses the
        /// same instances instead of creating a font per cell.
        /// </summary>
        private static readonly Font TotalFont = new Font("Segoe UI", 9.5f, FontStyle.Bold);
        private static readonly Font SummaryFont = new Font("Segoe UI", 9.5f);
        private static readonly Font SummaryBoldFont = new Font("Segoe UI", 9.5f, FontStyle.Bold);

        private Label lblSection;
        private Panel pnlTitle;
        private Panel pnlIcon;
        private Label lblVoucher;
        private Label lblStatus;
        private IconButton btnOpen;
        private IconButton btnMore;
        private ContextMenuStrip menuMore;
        private TableLayoutPanel tblInfo;
        /// <summary>
        /// Five caption/value cells of tblInfo, by row. infoValues[1] is lnkKhachHang, so BindInfo
        /// sets row 1 directly instead of through SetInfo.
        /// </summary>
        private Label[] infoCaptions;
        private Control[] infoValues;
        private LinkLabel lnkKhachHang;
        private Panel pnlSummary;
        private TableLayoutPanel tblSummary;
        /// <summary>
        /// Four rows of the summary box. Each BindInfo branch writes or blanks all four, so no
        /// figure from a voucher of another kind stays visible.
        /// </summary>
        private Label[] sumCaptions;
        private Label[] sumValues;
        private TabControl tabs;
        private TabPage tabHangHoa;
        private TabPage tabLienQuan;
        private DataGridView gridHangHoa;
        private DataGridView gridLienQuan;
        private Label lblMessage;

        /// <summary>
        /// The timeline row shown now, null after ShowEmpty. RequestOpen and the icon painter check
        /// it for null, while BindHeader, BindInfo and BindGrids expect it to be set before they
        /// run.
        /// </summary>
        private CongNoTimelineItem item;
        /// <summary>
        /// The fully loaded voucher. It is null during a preview, so OpenCustomer does nothing
        /// until ShowDetail has run.
        /// </summary>
        private CongNoVoucherDetail detail;

        /// <summary>Yêu cầu mở chứng từ ở form nhập nghiệp vụ.</summary>
        public event Action<CongNoTimelineItem> OpenRequested;

        public CongNoVoucherDetailPanel()
        {
            // ShowEmpty has to come after InitializeComponent, because it uses lblMessage and the
            // panels created there.
            InitializeComponent();
            ShowEmpty();
        }

        /// <summary>
        /// Builds the fixed control tree once; later calls only change text, visibility and data
        /// sources. The final Controls.Add order matters: WinForms docks the last-added child
        /// first, so lblSection, pnlTitle and header stack from the top and tabs or lblMessage fill
        /// the rest.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = CongNoTheme.Surface;
            Font = new Font("Segoe UI", 9.5f);

            lblSection = new Label
            {
                Dock = DockStyle.Top,
                Height = 32,
                Text = "Chi tiết chứng từ",
                Font = new Font("Segoe UI", 10.5f, FontStyle.Bold),
                ForeColor = CongNoTheme.Text,
                TextAlign = ContentAlignment.MiddleLeft
            };

            pnlTitle = new Panel { Dock = DockStyle.Top, Height = 54 };
            pnlIcon = new Panel { Location = new Point(0, 8), Size = new Size(40, 40) };
            pnlIcon.Paint += PnlIcon_Paint;
            lblVoucher = new Label
            {
                Location = new Point(52, 15),
                AutoSize = true,
                Font = new Font("Segoe UI", 13f, FontStyle.Bold),
                ForeColor = CongNoTheme.Text
            };
            lblStatus = new Label
            {
                AutoSize = true,
                Font = new Font("Segoe UI", 8.75f, FontStyle.Bold),
                Padding = new Padding(8, 3, 8, 3),
                Visible = false
            };

            btnMore = CreateButton(string.Empty, IconChar.Ellipsis, 36);
            btnOpen = CreateButton("Mở / Sửa", IconChar.PenToSquare, 96);
            btnOpen.Click += (s, e) => RequestOpen();

            menuMore = new ContextMenuStrip();
            menuMore.Items.Add("Mở chứng từ", IconChar.ArrowUpRightFromSquare.ToBitmap(CongNoTheme.Primary, 14, 0d, FlipOrientation.Normal), (s, e) => RequestOpen());
            menuMore.Items.Add("Xem khách hàng", IconChar.IdCard.ToBitmap(CongNoTheme.TextMuted, 14, 0d, FlipOrientation.Normal), (s, e) => OpenCustomer());
            btnMore.Click += (s, e) => menuMore.Show(btnMore, new Point(0, btnMore.Height));

            pnlTitle.Controls.Add(pnlIcon);
            pnlTitle.Controls.Add(lblVoucher);
            pnlTitle.Controls.Add(lblStatus);
            pnlTitle.Controls.Add(btnOpen);
            pnlTitle.Controls.Add(btnMore);
            pnlTitle.Resize += (s, e) => LayoutTitle();

            var header = new TableLayoutPanel
            {
                Dock = DockStyle.Top,
                Height = 158,
                ColumnCount = 2,
                RowCount = 1,
                Padding = new Padding(0, 4, 0, 8)
            };
            header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55f));
            header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45f));

            tblInfo = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5, Margin = new Padding(0) };
            tblInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 118f));
            tblInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            infoCaptions = new Label[5];
            infoValues = new Control[5];
            lnkKhachHang = new LinkLabel
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleLeft,
                LinkColor = CongNoTheme.Primary,
                ActiveLinkColor = CongNoTheme.Primary,
                LinkBehavior = LinkBehavior.HoverUnderline,
                AutoEllipsis = true
            };
            lnkKhachHang.LinkClicked += (s, e) => OpenCustomer();
            for (int i = 0; i < 5; i++)
            {
                tblInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
                infoCaptions[i] = new Label
                {
                    Dock = DockStyle.Fill,
                    ForeColor = CongNoTheme.TextMuted,
                    TextAlign = ContentAlignment.MiddleLeft
                };
                infoValues[i] = i == 1 ? lnkKhachHang : new Label
                {
                    Dock = DockStyle.Fill,
                    ForeColor = CongNoTheme.Text,
                    TextAlign = ContentAlignment.MiddleLeft,
                    AutoEllipsis = true
                };
                tblInfo.Controls.Add(infoCaptions[i], 0, i);
                tblInfo.Controls.Add(infoValues[i], 1, i);
            }

            pnlSummary = new Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(14, 8, 14, 8),
                Margin = new Padding(12, 0, 0, 0),
                BackColor = CongNoTheme.Background
            };
            pnlSummary.Paint += (s, e) =>
            {
                using (var pen = new Pen(CongNoTheme.Border))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, pnlSummary.Width - 1, pnlSummary.Height - 1);
                }
            };
            tblSummary = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, BackColor = CongNoTheme.Background };
            tblSummary.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45f));
            tblSummary.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55f));
            sumCaptions = new Label[4];
            sumValues = new Label[4];
            for (int i = 0; i < 4; i++)
            {
                tblSummary.RowStyles.Add(new RowStyle(SizeType.Percent, 25f));
                sumCaptions[i] = new Label
                {
                    Dock = DockStyle.Fill,
                    ForeColor = CongNoTheme.TextSecondary,
                    TextAlign = ContentAlignment.MiddleLeft
                };
                sumValues[i] = new Label
                {
                    Dock = DockStyle.Fill,
                    ForeColor = CongNoTheme.Text,
                    TextAlign = ContentAlignment.MiddleRight,
                    AutoEllipsis = true,
                    Font = new Font("Segoe UI", 9.75f, FontStyle.Bold)
                };
                tblSummary.Controls.Add(sumCaptions[i], 0, i);
                tblSummary.Controls.Add(sumValues[i], 1, i);
            }
            pnlSummary.Controls.Add(tblSummary);

            header.Controls.Add(tblInfo, 0, 0);
            header.Controls.Add(pnlSummary, 1, 0);

            tabs = new TabControl { Dock = DockStyle.Fill, Padding = new Point(14, 5) };
            tabHangHoa = new TabPage("Chi tiết hàng hóa")
            {
                BackColor = CongNoTheme.Surface,
                Padding = new Padding(0, 6, 0, 0)
            };
            tabLienQuan = new TabPage("Thanh toán")
            {
                BackColor = CongNoTheme.Surface,
                Padding = new Padding(0, 6, 0, 0)
            };

            gridHangHoa = CreateGrid();
            AddColumn(gridHangHoa, nameof(CongNoVoucherHangHoaDto.STT), "STT", 46, null, DataGridViewContentAlignment.MiddleCenter);
            AddColumn(gridHangHoa, nameof(CongNoVoucherHangHoaDto.MaHang), "Mã hàng", 90, null, DataGridViewContentAlignment.MiddleLeft);
            AddColumn(gridHangHoa, nameof(CongNoVoucherHangHoaDto.TenHang), "Tên hàng", 0, null, DataGridViewContentAlignment.MiddleLeft);
            AddColumn(gridHangHoa, nameof(CongNoVoucherHangHoaDto.DVT), "ĐVT", 56, null, DataGridViewContentAlignment.MiddleCenter);
            AddColumn(gridHangHoa, nameof(CongNoVoucherHangHoaDto.SoLuong), "Số lượng", 76, "#,##0.##", DataGridViewContentAlignment.MiddleRight);
            AddColumn(gridHangHoa, nameof(CongNoVoucherHangHoaDto.DonGia), "Đơn giá", 96, "N0", DataGridViewContentAlignment.MiddleRight);
            AddColumn(gridHangHoa, nameof(CongNoVoucherHangHoaDto.ThanhTien), "Thành tiền", 110, "N0", DataGridViewContentAlignment.MiddleRight);
            gridHangHoa.CellDoubleClick += GridHangHoa_CellDoubleClick;
            gridHangHoa.CellFormatting += (s, e) => FormatTotalRow(gridHangHoa, e, row => ((CongNoVoucherHangHoaDto)row).STT == 0);

            gridLienQuan = CreateGrid();
            AddColumn(gridLienQuan, nameof(CongNoVoucherLinkDto.STT), "STT", 46, null, DataGridViewContentAlignment.MiddleCenter);
            AddColumn(gridLienQuan, nameof(CongNoVoucherLinkDto.SoPhieu), "Số phiếu", 110, null, DataGridViewContentAlignment.MiddleLeft);
            AddColumn(gridLienQuan, nameof(CongNoVoucherLinkDto.NgayLap), "Ngày", 90, "dd/MM/yyyy", DataGridViewContentAlignment.MiddleCenter);
            AddColumn(gridLienQuan, nameof(CongNoVoucherLinkDto.SoTien), "Số tiền", 110, "N0", DataGridViewContentAlignment.MiddleRight);
            AddColumn(gridLienQuan, nameof(CongNoVoucherLinkDto.HinhThuc), "Hình thức", 100, null, DataGridViewContentAlignment.MiddleLeft);
            AddColumn(gridLienQuan, nameof(CongNoVoucherLinkDto.GhiChu), "Ghi chú", 0, null, DataGridViewContentAlignment.MiddleLeft);
            gridLienQuan.Columns[nameof(CongNoVoucherLinkDto.SoPhieu)].DefaultCellStyle.ForeColor = CongNoTheme.Primary;
            gridLienQuan.CellDoubleClick += GridLienQuan_CellDoubleClick;
            gridLienQuan.CellFormatting += (s, e) => FormatTotalRow(gridLienQuan, e, row => ((CongNoVoucherLinkDto)row).STT == 0);

            tabHangHoa.Controls.Add(gridHangHoa);
            tabLienQuan.Controls.Add(gridLienQuan);
            tabs.TabPages.Add(tabHangHoa);
            tabs.TabPages.Add(tabLienQuan);

            lblMessage = new Label
            {
                Dock = DockStyle.Fill,
                ForeColor = CongNoTheme.TextMuted,
                TextAlign = ContentAlignment.MiddleCenter,
                Visible = false
            };

            Controls.Add(tabs);
            Controls.Add(lblMessage);
            Controls.Add(header);
            Controls.Add(pnlTitle);
            Controls.Add(lblSection);
            ResumeLayout(false);
        }

        /// <summary>
        /// An empty text marks an icon-only button, which gets a muted, centred icon; a button with
        /// text gets a primary-coloured icon to the left of its label.
        /// </summary>
        private static IconButton CreateButton(string text, IconChar icon, int width)
        {
            var button = new IconButton
            {
                Text = text,
                IconChar = icon,
                IconColor = string.IsNullOrEmpty(text) ? CongNoTheme.TextMuted : CongNoTheme.Primary,
                IconSize = 15,
                Size = new Size(width, 32),
                FlatStyle = FlatStyle.Flat,
                BackColor = CongNoTheme.Surface,
                ForeColor = CongNoTheme.TextSecondary,
                Font = new Font("Segoe UI", 9f),
                TextImageRelation = TextImageRelation.ImageBeforeText,
                ImageAlign = string.IsNullOrEmpty(text) ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft,
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Cursor = Cursors.Hand
            };
            button.FlatAppearance.BorderColor = CongNoTheme.Border;
            button.FlatAppearance.MouseOverBackColor = CongNoTheme.PrimarySoft;
            return button;
        }

        /// <summary>
        /// AutoGenerateColumns is off, so only the columns added through AddColumn appear when a
        /// list is bound.
        /// </summary>
        private static DataGridView CreateGrid()
        {
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                BackgroundColor = CongNoTheme.Surface,
                BorderStyle = BorderStyle.None,
                CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal,
                GridColor = CongNoTheme.Border,
                RowHeadersVisible = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                EnableHeadersVisualStyles = false,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                ColumnHeadersHeight = 32,
                ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single
            };
            grid.RowTemplate.Height = 28;
            grid.ColumnHeadersDefaultCellStyle.BackColor = CongNoTheme.Background;
            grid.ColumnHeadersDefaultCellStyle.ForeColor = CongNoTheme.TextSecondary;
            grid.ColumnHeadersDefaultCellStyle.SelectionBackColor = CongNoTheme.Background;
            grid.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            grid.DefaultCellStyle.ForeColor = CongNoTheme.Text;
            grid.DefaultCellStyle.SelectionBackColor = CongNoTheme.PrimarySoft;
            grid.DefaultCellStyle.SelectionForeColor = CongNoTheme.Text;
            grid.DefaultCellStyle.Padding = new Padding(4, 0, 4, 0);
            // DoubleBuffered is not public on DataGridView, so it is switched on through
            // reflection to cut flicker when rows are rebound or scrolled.
            typeof(DataGridView).InvokeMember(
                "DoubleBuffered",
                System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null,
                grid,
                new object[] { true });
            return grid;
        }

        /// <summary>
        /// Name and DataPropertyName are both the property name, so BindGrids and FormatTotalRow
        /// can find columns with nameof(...). A width of 0 makes the column fill the leftover space
        /// with a 120 px minimum, as TenHang and GhiChu do.
        /// </summary>
        private static void AddColumn(DataGridView grid, string property, string caption, int width, string format, DataGridViewContentAlignment align)
        {
            var col = new DataGridViewTextBoxColumn
            {
                Name = property,
                DataPropertyName = property,
                HeaderText = caption,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            if (width > 0)
            {
                col.Width = width;
            }
            else
            {
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                col.MinimumWidth = 120;
            }
            col.DefaultCellStyle.Alignment = align;
            col.HeaderCell.Style.Alignment = align;
            if (!string.IsNullOrEmpty(format))
            {
                col.DefaultCellStyle.Format = format;
            }
            grid.Columns.Add(col);
        }

        /// <summary>Hàng tổng cộng (STT = 0) hiển thị bold, không có số thứ tự.</summary>
        private static void FormatTotalRow(DataGridView grid, DataGridViewCellFormattingEventArgs e, Func<object, bool> isTotal)
        {
            // CellFormatting also fires with row index -1 for header cells, which have no bound
            // item.
            if (e.RowIndex < 0 || e.RowIndex >= grid.Rows.Count)
            {
                return;
            }
            var rowItem = grid.Rows[e.RowIndex].DataBoundItem;
            if (rowItem == null || !isTotal(rowItem))
            {
                return;
            }
            e.CellStyle.Font = TotalFont;
            e.CellStyle.BackColor = CongNoTheme.Background;
            e.CellStyle.SelectionBackColor = CongNoTheme.Background;
            e.CellStyle.ForeColor = CongNoTheme.Text;
            // Blanks the 0 in the STT column and the DateTime.MinValue date that the link total
            // row carries. Both grids name that column "STT", so the single check covers both.
            // Setting FormattingApplied stops the grid from formatting the blank again.
            if (grid.Columns[e.ColumnIndex].Name == nameof(CongNoVoucherHangHoaDto.STT)
                || (e.Value is DateTime date && date == DateTime.MinValue))
            {
                e.Value = string.Empty;
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// btnMore sits flush right and btnOpen 8 px to its left. For a 500 px panel that puts
        /// btnMore at x=464 and btnOpen at 464-96-8=360. The status badge follows lblVoucher, so
        /// this must run again whenever the voucher text changes.
        /// </summary>
        private void LayoutTitle()
        {
            btnMore.Location = new Point(pnlTitle.Width - btnMore.Width, 12);
            btnOpen.Location = new Point(btnMore.Left - btnOpen.Width - 8, 12);
            lblStatus.Location = new Point(lblVoucher.Right + 10, 18);
        }

        /// <summary>
        /// Paints a tinted rounded tile and a centred icon chosen by item.Kind, with
        /// FileInvoiceDollar for any other kind. It draws nothing while item is null, leaving the
        /// tile blank after ShowEmpty.
        /// </summary>
        private void PnlIcon_Paint(object sender, PaintEventArgs e)
        {
            if (item == null)
            {
                return;
            }
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var accent = CongNoTheme.KindColor(item.Kind);
            using (var path = CongNoTheme.RoundedRect(new Rectangle(0, 0, pnlIcon.Width - 1, pnlIcon.Height - 1), 6))
            using (var brush = new SolidBrush(CongNoTheme.Tint(accent, 0.12)))
            {
                e.Graphics.FillPath(brush, path);
            }
            var iconChar = item.Kind == CongNoVoucherKind.PhieuThu ? IconChar.MoneyBillWave
                : item.Kind == CongNoVoucherKind.PhieuChi ? IconChar.HandHoldingDollar
                : item.Kind == CongNoVoucherKind.GiamTru ? IconChar.ArrowRotateLeft
                : IconChar.FileInvoiceDollar;
            var icon = SydaraIconCache.Get(iconChar, accent, 20);
            e.Graphics.DrawImage(icon, (pnlIcon.Width - icon.Width) / 2, (pnlIcon.Height - icon.Height) / 2);
        }

        /// <summary>Trạng thái trống ban đầu của panh chi tiết.</summary>
        public void ShowEmpty()
        {
            // Clearing both fields turns RequestOpen, OpenCustomer and the icon painter into
            // no-ops until the next ShowPreview or ShowDetail.
            item = null;
            detail = null;
            SetContentVisible(false);
            lblMessage.Text = "Chọn một chứng từ bên trái để xem chi tiết.";
        }

        /// <summary>Hiển thị lỗi tải dữ liệu.</summary>
        public void ShowError(string message)
        {
            // Only the message and the tabs are switched. The title, the header table, item and
            // detail keep whatever the last call left.
            lblMessage.Text = message;
            lblMessage.Visible = true;
            tabs.Visible = false;
        }

        /// <summary>Hiển thị nhanh dòng timeline trong lúc chờ tải chứng từ gốc.</summary>
        public void ShowPreview(CongNoTimelineItem previewItem)
        {
            // Builds a temporary CongNoVoucherDetail from the row so that BindInfo can be reused.
            // No customer code is filled in, so the customer link shows the "…" placeholder and
            // stays disabled. ChungTuNo rows supply GhiChu; other kinds supply DienGiai.
            item = previewItem;
            detail = null;
            SetContentVisible(true);
            BindHeader(previewItem.SoChungTu, previewItem.TrangThai);
            var preview = new CongNoVoucherDetail
            {
                ID1 = previewItem.ID1,
                LoaiCT = previewItem.LoaiCT,
                SoChungTu = previewItem.SoChungTu,
                NgayLap = previewItem.NgayLap,
                NgayTT = previewItem.NgayTT,
                GhiChu = previewItem.Kind == CongNoVoucherKind.ChungTuNo ? previewItem.GhiChu : previewItem.DienGiai,
                TongTien = previewItem.SoTien,
                DaThanhToan = previewItem.DaThu,
                ConNo = previewItem.ConNo
            };
            BindInfo(preview, loading: true);
            // BindGrids is not called for a preview, so both grids are emptied here; otherwise the
            // previous voucher's lines would stay on screen.
            gridHangHoa.DataSource = null;
            gridLienQuan.DataSource = null;
        }

        /// <summary>Hiển thị chi tiết chứng từ đã tải.</summary>
        public void ShowDetail(CongNoTimelineItem detailItem, CongNoVoucherDetail voucher)
        {
            item = detailItem;
            detail = voucher;
            SetContentVisible(true);
            // Falls back to the timeline row's SoChungTu when the loaded voucher has none.
            BindHeader(string.IsNullOrEmpty(voucher.SoChungTu) ? detailItem.SoChungTu : voucher.SoChungTu, detailItem.TrangThai);
            BindInfo(voucher, false);
            BindGrids(voucher);
        }

        private void SetContentVisible(bool visible)
        {
            pnlTitle.Visible = visible;
            // tblInfo.Parent is the two-column header table, so the info grid and the summary box
            // are hidden together.
            tblInfo.Parent.Visible = visible;
            tabs.Visible = visible;
            lblMessage.Visible = !visible;
        }

        private void BindHeader(string soChungTu, CongNoTrangThai status)
        {
            // Uses item.TenLoai, so item must be assigned first. Invalidating pnlIcon makes the
            // painter pick up the new Kind.
            lblVoucher.Text = item.TenLoai + " " + soChungTu;
            pnlIcon.Invalidate();
            if (status == CongNoTrangThai.None)
            {
                lblStatus.Visible = false;
            }
            else
            {
                var color = CongNoTheme.StatusColor(status);
                lblStatus.Text = CongNoTheme.StatusText(status);
                lblStatus.ForeColor = color;
                lblStatus.BackColor = CongNoTheme.Tint(color, 0.12);
                lblStatus.Visible = true;
            }
            // lblVoucher is AutoSize, so its width has just changed; the badge and buttons are
            // placed again here.
            LayoutTitle();
        }

        private void BindInfo(CongNoVoucherDetail d, bool loading)
        {
            // isReceipt is also true for PhieuChi, so both kinds get the "Hình thức" and "Lý do"
            // captions; isPayment then splits the date caption and the summary.
            var isPayment = item.Kind == CongNoVoucherKind.PhieuChi;
            var isReceipt = item.Kind == CongNoVoucherKind.PhieuThu || isPayment;
            // While loading, missing fields show "…"; after loading they show "—". GhiChu falls
            // back to "…" in both cases.
            var placeholder = loading ? "…" : "—";

            SetInfo(0, isPayment ? "Ngày chi" : isReceipt ? "Ngày thu" : (item.IsChungTuNo ? "Ngày hóa đơn" : "Ngày chứng từ"), d.NgayLap.ToString("dd/MM/yyyy"));
            infoCaptions[1].Text = "Khách hàng";
            lnkKhachHang.Text = string.IsNullOrEmpty(d.MaKH) ? placeholder
                : (string.IsNullOrEmpty(d.TenKH) ? d.MaKH : d.MaKH + " - " + d.TenKH);
            lnkKhachHang.Enabled = !string.IsNullOrEmpty(d.MaKH);
            SetInfo(2, isReceipt ? "Hình thức" : "Bảng giá", Or(isReceipt ? d.HinhThuc : d.BangGia, placeholder));
            SetInfo(3, "Nhân viên", Or(d.NhanVien, placeholder));
            SetInfo(4, isReceipt ? "Lý do" : "Ghi chú", Or(d.GhiChu, "…"));

            if (isPayment)
            {
                SetSummary(0, "Tổng tiền chi", d.TongTien, CongNoTheme.Warning, true);
                for (int i = 1; i < 4; i++)
                {
                    sumCaptions[i].Text = string.Empty;
                    sumValues[i].Text = string.Empty;
                }
            }
            else if (isReceipt)
            {
                SetSummary(0, "Tổng tiền", d.TongTien, CongNoTheme.Text, false);
                SetSummary(1, "Đã cấn trừ HĐ", d.DaThanhToan, CongNoTheme.Success, false);
                SetSummary(2, "Chưa cấn trừ", d.ConNo, d.ConNo > 0 ? CongNoTheme.Warning : CongNoTheme.Text, true);
                sumCaptions[3].Text = string.Empty;
                sumValues[3].Text = string.Empty;
            }
            else
            {
                SetSummary(0, "Tổng tiền", d.TongTien, CongNoTheme.Text, false);
                SetSummary(1, "Đã thanh toán", d.DaThanhToan, CongNoTheme.Success, false);
                SetSummary(2, "Còn nợ", d.ConNo, d.ConNo > 0 ? CongNoTheme.Danger : CongNoTheme.Text, true);
                sumCaptions[3].Text = "Hạn thanh toán";
                if (d.NgayTT.HasValue)
                {
                    // Whole days past the due date, with the time part dropped. With a due date of
                    // the 5th and today the 10th, this gives 5; the suffix and red colour appear
                    // only if ConNo is still above 0.
                    var overdueDays = (DateTime.Today - d.NgayTT.Value.Date).Days;
                    var overdue = overdueDays > 0 && d.ConNo > 0;
                    sumValues[3].Text = d.NgayTT.Value.ToString("dd/MM/yyyy") + (overdue ? string.Format(" (Quá hạn {0} ngày)", overdueDays) : string.Empty);
                    sumValues[3].ForeColor = overdue ? CongNoTheme.Danger : CongNoTheme.Text;
                }
                else
                {
                    sumValues[3].Text = "—";
                    sumValues[3].ForeColor = CongNoTheme.TextMuted;
                }
            }
        }

        private void BindGrids(CongNoVoucherDetail d)
        {
            var isPayment = item.Kind == CongNoVoucherKind.PhieuChi;
            // Unlike BindInfo, isReceipt here is true only for PhieuThu; PhieuChi is handled
            // through isPayment.
            var isReceipt = item.Kind == CongNoVoucherKind.PhieuThu;
            var hasItems = d.HangHoa.Count > 0;
            tabs.SuspendLayout();
            // The goods tab is kept only when the voucher has lines, and it is always inserted
            // back at index 0, ahead of the linked-documents tab.
            if (hasItems && !tabs.TabPages.Contains(tabHangHoa))
            {
                tabs.TabPages.Insert(0, tabHangHoa);
            }
            else if (!hasItems && tabs.TabPages.Contains(tabHangHoa))
            {
                tabs.TabPages.Remove(tabHangHoa);
            }
            // The title carries the count of linked documents, before the total row is added.
            // Three links on a debt voucher give "Thanh toán (3)".
            tabLienQuan.Text = (isPayment ? "Chứng từ liên quan" : isReceipt ? "Hóa đơn được thu" : "Thanh toán")
                + string.Format(" ({0})", d.ChungTuLienQuan.Count);
            gridLienQuan.Columns[nameof(CongNoVoucherLinkDto.SoPhieu)].HeaderText = isReceipt || isPayment ? "Số chứng từ" : "Số phiếu";
            gridLienQuan.Columns[nameof(CongNoVoucherLinkDto.HinhThuc)].Visible = !isReceipt && !isPayment;
            tabs.ResumeLayout();
            // The first page is selected anew: Mono leaves the page that became selected hidden when a
            // page ahead of it is removed or inserted (a receipt's "Hóa đơn được thu" showed empty), and
            // shows a page only when the selection moves to it.
            tabs.SelectedIndex = tabs.TabCount > 1 ? 1 : -1;
            tabs.SelectedIndex = 0;

            if (hasItems)
            {
                // Copies the list so that the total row is not added to the voucher's own HangHoa.
                // STT 0 marks the row for FormatTotalRow and keeps it out of the double-click
                // handler. Quantities of 2 and 3.5 give a total of 5.5.
                var rows = new List<CongNoVoucherHangHoaDto>(d.HangHoa);
                rows.Add(new CongNoVoucherHangHoaDto
                {
                    STT = 0,
                    TenHang = "Tổng cộng",
                    SoLuong = d.HangHoa.Sum(x => x.SoLuong),
                    ThanhTien = d.HangHoa.Sum(x => x.ThanhTien)
                });
                gridHangHoa.DataSource = rows;
                gridHangHoa.ClearSelection();
            }
            else
            {
                gridHangHoa.DataSource = null;
            }

            // A total row is added only when there is at least one link. An empty list is still
            // bound, so the grid shows no rows instead of keeping old ones.
            var links = new List<CongNoVoucherLinkDto>(d.ChungTuLienQuan);
            if (links.Count > 0)
            {
                links.Add(new CongNoVoucherLinkDto
                {
                    STT = 0,
                    SoPhieu = "Tổng cộng",
                    NgayLap = DateTime.MinValue,
                    SoTien = d.ChungTuLienQuan.Sum(x => x.SoTien)
                });
            }
            gridLienQuan.DataSource = links;
            gridLienQuan.ClearSelection();
        }

        /// <summary>
        /// Only for rows 0, 2, 3 and 4. Row 1 holds the LinkLabel, which BindInfo sets directly.
        /// </summary>
        private void SetInfo(int index, string caption, string value)
        {
            infoCaptions[index].Text = caption;
            infoValues[index].Text = value;
        }

        /// <summary>
        /// emphasize makes the caption bold and dark. The value is always formatted through
        /// CongNoTheme.Money and coloured by the caller.
        /// </summary>
        private void SetSummary(int index, string caption, decimal value, Color color, bool emphasize)
        {
            sumCaptions[index].Text = caption;
            sumCaptions[index].Font = emphasize ? SummaryBoldFont : SummaryFont;
            sumCaptions[index].ForeColor = emphasize ? CongNoTheme.Text : CongNoTheme.TextSecondary;
            sumValues[index].Text = CongNoTheme.Money(value);
            sumValues[index].ForeColor = color;
        }

        private static string Or(string value, string fallback)
        {
            // Whitespace counts as missing, and a real value is trimmed: "  abc " becomes "abc",
            // and "   " returns the fallback.
            return string.IsNullOrWhiteSpace(value) ? fallback : value.Trim();
        }

        private void RequestOpen()
        {
            // Raised from both the "Mở / Sửa" button and the menu; it does nothing when no voucher
            // is shown.
            if (item != null)
            {
                OpenRequested?.Invoke(item);
            }
        }

        private void OpenCustomer()
        {
            // Reads the loaded detail, not the preview row, so the customer view opens only after
            // ShowDetail. Nothing happens if ViewProvider.Instance is null.
            var maKh = detail?.MaKH;
            if (!string.IsNullOrEmpty(maKh))
            {
                ViewProvider.Instance?.ShowGlobalEntity("KhachHang", maKh);
            }
        }

        private void GridHangHoa_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            // Skips the total row (STT 0) and lines without MaHang, since there is no code to
            // open.
            if (gridHangHoa.Rows[e.RowIndex].DataBoundItem is CongNoVoucherHangHoaDto row && row.STT > 0 && !string.IsNullOrEmpty(row.MaHang))
            {
                ViewProvider.Instance?.ShowGlobalEntity("HangHoa", row.MaHang);
            }
        }

        private void GridLienQuan_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (gridLienQuan.Rows[e.RowIndex].DataBoundItem is CongNoVoucherLinkDto row && row.STT > 0)
            {
                // Opens the linked document by its own LoaiCT and ID1. When LoaiCT is empty, it
                // uses "HDBH" if the shown voucher is a PhieuThu, and "Thu" otherwise.
                CongNoLoaiCT.Open(string.IsNullOrEmpty(row.LoaiCT) ? (item?.Kind == CongNoVoucherKind.PhieuThu ? "HDBH" : "Thu") : row.LoaiCT, row.ID1);
            }
        }
    }
}
