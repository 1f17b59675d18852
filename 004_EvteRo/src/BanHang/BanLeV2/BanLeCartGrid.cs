/*
 * Turns a FlatGrid into the owner-drawn cart of the retail sale screen and turns mouse clicks on
 * it into events. The constructor wires the painting, mouse and edit handlers once. FormatColumns
 * loads the saved retail layout, adds the STT and delete columns, then sets which columns show,
 * their captions, widths and order, and reapplies the styles. OnCellPainting draws every data cell
 * itself. The mouse handlers keep hoverRow up to date, and the painter reads it to decide where
 * the trash icon shows. OnMouseUp uses the same StepperBounds geometry as the painter to raise
 * DeleteClicked or QuantityStep, and gift rows (KhuyenMai) block both editing and stepping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using FontAwesome.Sharp;

namespace EvteRo.BanHang.BanLeV2
{
    // ----- Lưới hàng hóa POS -------------------------------------------------
    // Lưới tự vẽ; giao diện chung áp qua BanLeGrid.ApplyTheme.
    internal class BanLeCartGrid
    {
        /// <summary>
        /// Name of the added column that draws a trash icon and raises DeleteClicked when clicked;
        /// it has no data behind it.
        /// </summary>
        public const string ColXoa = "_Xoa";
        /// <summary>
        /// Name of the added column that shows the 1-based row number, painted from RowIndex rather
        /// than read from data.
        /// </summary>
        public const string ColStt = "_STT";

        /// <summary>
        /// Pixel width of the − and + areas at each end of the quantity box; it is not scaled by
        /// Dpi, and DrawStepper and OnMouseUp both use it, so the drawn buttons and the clickable
        /// areas match.
        /// </summary>
        private const int StepperButton = 26;

        // Thứ tự hiển thị.
        private static readonly string[] ColumnOrder =
        {
            "MaHang",
            "TenHang",
            "TenDVT",
            "GiaBan",
            "SoLuong",
            "CK",
            "TienCK",
            "GhiChu",
            "ThanhTien",
        };

        private readonly FlatGrid g;
        /// <summary>
        /// Called again at every paint and every click, so a change in edit permission shows on the
        /// next repaint without rewiring anything.
        /// </summary>
        private readonly Func<bool> canEdit;

        public BanLeCartGrid(FlatGrid grid, Func<bool> canEdit)
        {
            g = grid;
            this.canEdit = canEdit;

            // A fixed layout: FitNameColumn stretches TenHang to fill the spare width, so the
            // grid's own last-column stretch stays off.
            g.ExtendLastCol = false;
            g.BorderStyle = BorderStyle.None;
            g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DisableFilterIcons();

            g.CellPainting += OnCellPainting;
            g.MouseMove += OnMouseMove;
            g.MouseLeave += OnMouseLeave;
            g.MouseUp += OnMouseUp;
            g.BeforeEdit += OnBeforeEdit;
            g.AfterEdit += OnAfterEdit;
            // The row tint, the accent strip and the delete icon all depend on g.Row, so changing
            // the current row must repaint the whole grid.
            g.AfterRowColChange += delegate { g.Invalidate(); };
            g.Resize += delegate { FitNameColumn(); };

            // Mẫu format mới nạp sẽ có style/sort lưu trong mẫu: lắp lại lưới
            // sau để lưới tự vẽ luôn bám chiều rộng/chữ/đổi tên cột hiện tại.
            g.FormatApplied += delegate { HookPainting(); ApplyStyles(); };
        }

        // Đưa OnCellPainting lên cuối chuỗi: nếu lưới có delegate vẽ nền khác,
        // lượt vẽ gần nhất quyết định kết quả cuối (từ -= rồi += để tránh đăng
        // ký trùng sau nhiều lần re-apply format).
        private void HookPainting()
        {
            // Removing the handler before adding it keeps exactly one registration, however many
            // times a format is applied.
            g.CellPainting -= OnCellPainting;
            g.CellPainting += OnCellPainting;
        }

        /// <summary>
        /// Scale factor relative to 96 dpi; for example, 144 dpi gives 1.5, so a base width of 110
        /// becomes 165 pixels.
        /// </summary>
        private float Dpi => g.GetDeviceDpi() / 96f;

        // Cột tên giãn theo phần còn lại của lưới: tên hàng nhiều thì tự
        // co/giãn theo khung rộng để chữ luôn đọc được.
        private void FitNameColumn()
        {
            if (!g.Columns.Contains("TenHang") || !g.Columns["TenHang"].Visible)
                return;

            // Adds up every other visible column, including STT and the delete column, to find
            // what is left for the name.
            int fixedWidth = 0;
            foreach (DataGridViewColumn col in g.Columns)
                if (col.Visible && col.Name != "TenHang")
                    fixedWidth += col.Width;

            int rowHeaderWidth = g.RowHeadersVisible ? g.RowHeadersWidth : 0;
            // Leaves room for a vertical scrollbar when the rows would overflow; for example, 10
            // rows of 56 px (560) in a 500 px client area means the scrollbar width is subtracted.
            int vertScroll = g.Rows.Count * RowHeight > g.ClientSize.Height ? SystemInformation.VerticalScrollBarWidth : 0;
            // At 96 dpi, with a client width of 1200 and fixed columns of 800, this gives
            // 1200−800−0−0−2 = 398, which is above the 220 floor, so TenHang becomes 398 and the
            // 260 set in FormatColumns is overridden.
            g.Columns["TenHang"].Width = Math.Max(
                (int)(220 * Dpi), g.ClientSize.Width - fixedWidth - rowHeaderWidth - vertScroll - 2);
        }

        public void FormatColumns()
        {
            // Chọn mẫu .g riêng chức năng bán lẻ
            g.SetFormatGrid("S04F_HoaDonBanLe.g", 0);
            DisableFilterIcons();
            RemoveSubtotal();

            g.Column("CK2").AllowEdit(false);
            g.Column("TienCK2").AllowEdit(false);

            // Maps a column name to its caption and base width at 96 dpi. Being in this map is
            // what makes a column visible, and names match without regard to case.
            var widths = new Dictionary<string, KeyValuePair<string, int>>(StringComparer.OrdinalIgnoreCase)
            {
                ["MaHang"] = new KeyValuePair<string, int>("Mã hàng", 110),
                ["TenHang"] = new KeyValuePair<string, int>("Tên hàng", 260),
                ["GiaBan"] = new KeyValuePair<string, int>("Đơn giá", 100),
                ["SoLuong"] = new KeyValuePair<string, int>("SL", 120),
                ["CK"] = new KeyValuePair<string, int>("CK (%)", 70),
                ["TienCK"] = new KeyValuePair<string, int>("Tiền CK", 100),
                ["GhiChu"] = new KeyValuePair<string, int>("Ghi chú", 140),
                ["ThanhTien"] = new KeyValuePair<string, int>("Thành tiền", 110),
            };

            // TenDVT shows only when multi-unit management is on; otherwise it stays hidden even
            // though ColumnOrder lists it.
            if (PosThietLap.DMQuanLyMultiDVT) widths["TenDVT"] = new KeyValuePair<string, int>("ĐVT", 80);

            // Cột cố định của lưới tự vẽ: nút xóa và số thứ tự
            if (!g.Columns.Contains(ColXoa))
                g.Columns.Add(new DataGridViewTextBoxColumn { Name = ColXoa, HeaderText = string.Empty, ReadOnly = true, SortMode = DataGridViewColumnSortMode.NotSortable });
            // The Contains checks let FormatColumns run again without adding duplicate fixed
            // columns.
            if (!g.Columns.Contains(ColStt))
                g.Columns.Add(new DataGridViewTextBoxColumn { Name = ColStt, HeaderText = "STT", ReadOnly = true, SortMode = DataGridViewColumnSortMode.NotSortable });

            foreach (DataGridViewColumn col in g.Columns)
            {
                if (col.Name == ColXoa || col.Name == ColStt) continue;

                // Any column not in the map is hidden, including extra columns from the template;
                // a null name is looked up as empty.
                bool visible = widths.TryGetValue(col.Name ?? string.Empty, out var info);
                col.Visible = visible;
                if (visible)
                {
                    col.HeaderText = info.Key;
                    col.Width = (int)(info.Value * Dpi);
                }
            }

            // Gift rows are also protected by OnBeforeEdit, but this keeps the gift flag itself
            // read-only whether or not it is shown.
            if (g.Columns.Contains("KhuyenMai")) g.Columns["KhuyenMai"].ReadOnly = true;

            var stt = g.Columns[ColStt];
            stt.Visible = true;
            stt.HeaderText = "STT";
            stt.Width = (int)(40 * Dpi);
            stt.ReadOnly = true;
            stt.DisplayIndex = 0;

            // Numbering starts after STT (index 0), and hidden columns are skipped, so visible
            // columns get consecutive display positions in ColumnOrder sequence.
            int idx = 1;
            foreach (var name in ColumnOrder)
                if (g.Columns.Contains(name) && g.Columns[name].Visible)
                    g.Columns[name].DisplayIndex = idx++;

            var xoa = g.Columns[ColXoa];
            xoa.Visible = true;
            xoa.HeaderText = string.Empty;
            // The width is pinned from both sides and resizing and auto-size are off, so the trash
            // icon area cannot be squeezed.
            xoa.Width = xoa.MinimumWidth = (int)(44 * Dpi);
            xoa.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            xoa.Resizable = DataGridViewTriState.False;
            xoa.ReadOnly = true;
            // Count − 1 puts the delete column last in display order, after every ordered column.
            xoa.DisplayIndex = g.Columns.Count - 1;

            // Only TenHang and GhiChu are made editable here; TenHang edits pass through
            // OnBeforeEdit and OnAfterEdit.
            g.Column("TenHang").AllowEdit(true);
            g.Columns["TenHang"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            g.Column("GhiChu").AllowEdit(true);

            // Các cột số căn phải.
            foreach (var name in new[] { "GiaBan", "CK", "TienCK", "ThanhTien" })
                if (g.Columns.Contains(name))
                    g.Columns[name].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // Không có dòng trống để thêm mới
            g.AllowAddNew = false;
            // FitNameColumn runs after ApplyStyles because its scrollbar check depends on the
            // final RowHeight.
            HookPainting();
            ApplyStyles();
            FitNameColumn();
            DisableFilterIcons();
        }

        private void DisableFilterIcons()
        {
            g.HideFilter = true;
        }

        private void RemoveSubtotal() => g.ClearSubtotals();

        // Chiều cao dòng giãn theo dpi, đủ cho tên hàng và dòng phụ
        private int RowHeight => Math.Max((int)(56 * Dpi), BanLeTheme.Bold.Height + BanLeTheme.Small.Height + 24);

        /// <summary>
        /// Runs from FormatColumns and after every FormatApplied. Existing rows are resized as
        /// well, because RowTemplate only affects rows created later.
        /// </summary>
        private void ApplyStyles()
        {
            DisableFilterIcons();
            RemoveSubtotal();

            int rowHeight = RowHeight;
            g.RowTemplate.Height = rowHeight;
            foreach (DataGridViewRow row in g.Rows)
                if (row.Height != rowHeight) row.Height = rowHeight;
            // The header is at least 36 px scaled, or taller if the regular font needs it.
            g.ColumnHeadersHeight = Math.Max((int)(36 * Dpi), BanLeTheme.Regular.Height + 14);

            // The shared theme is applied first, so the border, background and row-header settings
            // below take precedence over it.
            BanLeGrid.ApplyTheme(g);

            // Số thứ tự được vẽ trong cột riêng nên ẩn tiêu đề dòng
            g.RowHeadersVisible = false;

            g.CellBorderStyle = DataGridViewCellBorderStyle.None;
            g.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            g.BackgroundColor = Color.FromArgb(240, 247, 255);
        }

        public bool IsHangTang(int row)
        {
            // A row out of range or without a data row counts as not a gift, so callers can pass
            // −1 or a stale index.
            return row >= 0 && row < g.Rows.Count && g.GetDataRow(row) != null
                && CoreCols.GetBool("KhuyenMai", g, row);
        }

        // ----- Sửa tên hàng -----
        private string tenTruocSua;

        private void OnAfterEdit(object sender, FlatEditEventArgs e)
        {
            // Only edits to the product name are normalised; edits to other columns are left
            // untouched.
            if (e.Row < 0 || e.ColName != "TenHang") return;
            // Bỏ khoảng trắng hai đầu; tên rỗng thì giữ nguyên tên trước khi sửa.
            string moi = CoreCols.GetString("TenHang", g, e.Row).Trim();
            // For example, "  Áo  " is saved as "Áo", while an all-blank entry restores the name
            // captured in OnBeforeEdit.
            CoreCols.SetValue("TenHang", e.Row, g, string.IsNullOrEmpty(moi) ? tenTruocSua : moi);
        }

        private void OnBeforeEdit(object sender, FlatEditEventArgs e)
        {
            // Gift rows cannot be edited in any column.
            if (IsHangTang(e.Row)) { e.Cancel = true; return; }
            // Captures the name before the edit so OnAfterEdit can restore it if the user clears
            // it.
            if (e.ColName == "TenHang") tenTruocSua = CoreCols.GetString("TenHang", g, e.Row);
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells (RowIndex −1) get their own drawing and never reach the row painting
            // below.
            if (e.RowIndex < 0)
            {
                DrawColumnHeader(e);
                return;
            }

            // Cells without a data row are left to the grid's default painting.
            if (e.RowIndex >= g.Rows.Count || g.GetDataRow(e.RowIndex) == null) return;
            if (e.ColumnIndex < 0 || e.ColumnIndex >= g.Columns.Count) return;
            // The cell being edited is not painted over, so the editing control stays visible.
            if (g.IsCurrentCellInEditMode && g.Row == e.RowIndex && g.Col == e.ColumnIndex) return;

            DrawRowBackground(e);

            switch (g.Columns[e.ColumnIndex].Name)
            {
                case ColStt:
                    TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), BanLeTheme.Bold,
                        e.CellBounds, BanLeTheme.Text, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    break;
                case "TenHang":
                    DrawHangHoa(e);
                    break;
                case "SoLuong":
                    DrawStepper(e);
                    break;
                case ColXoa:
                    // The trash icon appears only when editing is allowed and the row is hovered
                    // or current; OnMouseMove invalidates these cells as the hover changes.
                    bool showXoa = canEdit() && (e.RowIndex == hoverRow || e.RowIndex == g.Row);
                    if (showXoa)
                    {
                        var trash = BanLeIcons.Get(IconChar.TrashCan, BanLeTheme.Danger, 18);
                        e.Graphics.DrawImage(trash,
                            e.CellBounds.X + (e.CellBounds.Width - trash.Width) / 2,
                            e.CellBounds.Y + (e.CellBounds.Height - trash.Height) / 2);
                    }

                    break;
                case "ThanhTien":
                    // The amount is read from the data row and formatted with Money, not taken
                    // from the cell's formatted value, and it is kept 6 px from the right edge.
                    TextRenderer.DrawText(e.Graphics, BanLeTheme.Money(CoreCols.GetDouble("ThanhTien", g, e.RowIndex)), BanLeTheme.Regular,
                        new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 6, e.CellBounds.Height), BanLeTheme.Text,
                        TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
                    break;
                default:
                    DrawText(e);
                    break;
            }

            // Marking the cell handled stops the grid from drawing its default content on top.
            e.Handled = true;
        }

        private void DrawRowBackground(DataGridViewCellPaintingEventArgs e)
        {
            var cell = e.CellBounds;
            bool current = e.RowIndex == g.Row;
            // The current row gets a 6% tint of Primary; all other rows use Surface.
            using (var backBrush = new SolidBrush(current ? BanLeTheme.Tint(BanLeTheme.Primary, 0.06) : BanLeTheme.Surface))
            using (var pen = new Pen(BanLeTheme.Border))
            {
                e.Graphics.FillRectangle(backBrush, cell);
                e.Graphics.DrawLine(pen, cell.Left, cell.Bottom - 1, cell.Right, cell.Bottom - 1);
            }

            // Dải chỉ dòng đang làm việc, vẽ ở cột STT
            if (current && g.Columns[e.ColumnIndex].Name == ColStt)
            using (var accent = new SolidBrush(BanLeTheme.Primary))
                e.Graphics.FillRectangle(accent, cell.Left, cell.Top, 3, cell.Height - 1);
        }

        /// <summary>
        /// Draws the header background and a bottom border. ColumnIndex −1 (the corner cell) gets
        /// only the background, while real columns also get a centred bold caption, with 6 px
        /// padding except for STT.
        /// </summary>
        private void DrawColumnHeader(DataGridViewCellPaintingEventArgs e)
        {
            var cell = e.CellBounds;
            using (var backBrush = new SolidBrush(BanLeTheme.Background))
            using (var pen = new Pen(BanLeTheme.Border))
            {
                e.Graphics.FillRectangle(backBrush, cell);
                e.Graphics.DrawLine(pen, cell.Left, cell.Bottom - 1, cell.Right, cell.Bottom - 1);
            }

            if (e.ColumnIndex >= 0)
            {
                int padX = g.Columns[e.ColumnIndex].Name == ColStt ? 0 : 6;
                TextRenderer.DrawText(e.Graphics, g.Columns[e.ColumnIndex].HeaderText, BanLeTheme.Bold,
                    new Rectangle(cell.X + padX, cell.Y, Math.Max(0, cell.Width - 2 * padX), cell.Height), BanLeTheme.TextSecondary,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }

            e.Handled = true;
        }

        private void DrawText(DataGridViewCellPaintingEventArgs e)
        {
            var cell = e.CellBounds;
            var text = Convert.ToString(e.FormattedValue);
            // Any of the three right alignments set in FormatColumns right-aligns the text;
            // everything else is left-aligned.
            bool right = g.Columns[e.ColumnIndex].DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleRight
                      || g.Columns[e.ColumnIndex].DefaultCellStyle.Alignment == DataGridViewContentAlignment.TopRight
                      || g.Columns[e.ColumnIndex].DefaultCellStyle.Alignment == DataGridViewContentAlignment.BottomRight;
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | (right ? TextFormatFlags.Right : TextFormatFlags.Left);
            // The text is inset 6 px on each side, and the width is clamped to zero for very
            // narrow columns.
            TextRenderer.DrawText(e.Graphics, text, BanLeTheme.Regular, new Rectangle(cell.X + 6, cell.Y, Math.Max(0, cell.Width - 12), cell.Height), BanLeTheme.Text, flags);
        }

        private void DrawHangHoa(DataGridViewCellPaintingEventArgs e)
        {
            var gr = e.Graphics;
            var cell = e.CellBounds;
            int row = e.RowIndex;

            int textX = cell.X + 4;
            if (UserSetting.Instance.BanLeHienHinhHang)
            {
                // The callback handed to the cache repaints the grid through BeginInvoke, so the
                // Invalidate runs on the grid's thread, and it does nothing before the grid has a
                // handle.
                var img = ProductImageCache.Get(CoreCols.GetString(Cols.MaHang, g, row), () => { if (g.IsHandleCreated) g.BeginInvoke(new MethodInvoker(() => g.Invalidate())); });
                ProductImageCache.Draw(gr, img, new Rectangle(cell.X + 4, cell.Y + 6, 40, cell.Height - 12));
                // With images on, the name starts after the 40 px thumbnail plus margins.
                textX = cell.X + 52;
            }

            // Colour, size and the gift label are joined into one line under the name, for example
            // "Đỏ / XL / Hàng tặng".
            var badges = new List<string>();
            var tenMau = g.Columns.Contains("TenMau") ? CoreCols.GetString("TenMau", g, row) : string.Empty;
            var tenSize = g.Columns.Contains("TenSize") ? CoreCols.GetString("TenSize", g, row) : string.Empty;
            if (!string.IsNullOrEmpty(tenMau)) badges.Add(tenMau);
            if (!string.IsNullOrEmpty(tenSize)) badges.Add(tenSize);
            if (CoreCols.GetBool("KhuyenMai", g, row)) badges.Add("Hàng tặng");

            int nameH = BanLeTheme.Regular.Height + 6;
            int badgeH = badges.Count > 0 ? BanLeTheme.Small.Height + 4 : 0;
            int blockH = nameH + badgeH;
            // Centres the name and badge block vertically; for example, a 56 px cell with a 21 px
            // name and a 17 px badge line (38 px in all) starts 9 px down.
            int blockY = cell.Y + Math.Max(0, (cell.Height - blockH) / 2);

            TextRenderer.DrawText(gr, CoreCols.GetString("TenHang", g, row), BanLeTheme.Regular,
                new Rectangle(textX, blockY, Math.Max(0, cell.Right - textX - 4), nameH), BanLeTheme.Text,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

            if (badges.Count > 0)
            {
                TextRenderer.DrawText(gr, string.Join(" / ", badges), BanLeTheme.Small,
                    new Rectangle(textX, blockY + nameH, cell.Right - textX - 4, badgeH), BanLeTheme.TextSecondary,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
            }
        }

        private void DrawStepper(DataGridViewCellPaintingEventArgs e)
        {
            var gr = e.Graphics;
            var cell = StepperBounds(e.CellBounds);
            using (var path = BanLeTheme.RoundedRect(cell, 6))
            using (var pen = new Pen(BanLeTheme.Border))
            using (var back = new SolidBrush(BanLeTheme.Surface))
            {
                gr.FillPath(back, path);
                gr.DrawPath(pen, path);
                gr.DrawLine(pen, cell.X + StepperButton, cell.Y, cell.X + StepperButton, cell.Bottom);
                gr.DrawLine(pen, cell.Right - StepperButton, cell.Y, cell.Right - StepperButton, cell.Bottom);
            }

            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
            // The − and + signs turn border grey when editing is off or the row is a gift,
            // matching the cases OnMouseUp ignores.
            var buttonColor = canEdit() && !IsHangTang(e.RowIndex) ? BanLeTheme.Text : BanLeTheme.Border;
            TextRenderer.DrawText(gr, "−", BanLeTheme.Title, new Rectangle(cell.X, cell.Y, StepperButton, cell.Height), buttonColor, flags);
            TextRenderer.DrawText(gr, "+", BanLeTheme.Title, new Rectangle(cell.Right - StepperButton, cell.Y, StepperButton, cell.Height), buttonColor, flags);
            // The middle area between the two buttons shows the quantity, formatted with Number.
            TextRenderer.DrawText(gr, BanLeTheme.Number(CoreCols.GetDouble("SoLuong", g, e.RowIndex)), BanLeTheme.Regular,
                new Rectangle(cell.X + StepperButton, cell.Y, cell.Width - 2 * StepperButton, cell.Height), BanLeTheme.Text, flags);
        }

        /// <summary>
        /// This depends only on the cell rectangle, so painting and hit testing compute the same
        /// box. For example, if "9999" measures 36 px, the centre is max(52, 48) = 52 and the box
        /// is 104 px wide, capped at the cell width minus 8; its height is at least 32 px.
        /// </summary>
        private static Rectangle StepperBounds(Rectangle cell)
        {
            int boxHeight = Math.Max(32, BanLeTheme.Bold.Height + 12);
            int boxWidth = Math.Min(cell.Width - 8, 2 * StepperButton + Math.Max(52, TextRenderer.MeasureText("9999", BanLeTheme.Bold).Width + 12));
            return new Rectangle(cell.X + (cell.Width - boxWidth) / 2, cell.Y + (cell.Height - boxHeight) / 2, boxWidth, boxHeight);
        }

        /// <summary>
        /// A value of −1 means the pointer is over no data cell.
        /// </summary>
        private int hoverRow = -1;

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var hit = g.HitTest(e.X, e.Y);
            // Headers and empty space count as no row, so the trash icon is hidden there.
            int newRow = hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 ? hit.RowIndex : -1;
            if (newRow == hoverRow) return;
            int oldRow = hoverRow;
            hoverRow = newRow;
            // Only the delete cells of the old and new rows are repainted, not the whole grid.
            InvalidateDeleteCell(oldRow);
            InvalidateDeleteCell(hoverRow);
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            int old = hoverRow;
            hoverRow = -1;
            InvalidateDeleteCell(old);
        }

        private void InvalidateDeleteCell(int row)
        {
            if (row >= 0 && row < g.Rows.Count && g.Columns.Contains(ColXoa))
                g.InvalidateCell(g.Columns[ColXoa].Index, row);
        }

        /// <summary>
        /// Carries the row index and a step of −1 or +1; the handler applies the change to the
        /// quantity.
        /// </summary>
        public event Action<int, int> QuantityStep;
        public event Action<int> DeleteClicked;
        public event Action<int> RowClicked;

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            var hit = g.HitTest(e.X, e.Y);
            if (hit.Type != DataGridViewHitTestType.Cell || hit.RowIndex < 0 || hit.ColumnIndex < 0
                || g.GetDataRow(hit.RowIndex) == null) return;
            // RowClicked is raised before the permission check, so it fires even when editing is
            // off.
            RowClicked?.Invoke(hit.RowIndex);
            if (!canEdit()) return;

            switch (g.Columns[hit.ColumnIndex].Name)
            {
                case ColXoa:
                    DeleteClicked?.Invoke(hit.RowIndex);
                    break;
                case "SoLuong":
                    // Gift quantities cannot be stepped.
                    if (IsHangTang(hit.RowIndex)) return;
                    var rect = StepperBounds(g.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false));
                    // The left strip [X, X+26) decreases and the right strip (Right−26, Right]
                    // increases the quantity; clicks on the middle number do nothing.
                    if (e.X >= rect.X && e.X < rect.X + StepperButton) QuantityStep?.Invoke(hit.RowIndex, -1);
                    else if (e.X > rect.Right - StepperButton && e.X <= rect.Right) QuantityStep?.Invoke(hit.RowIndex, +1);
                    break;
            }
        }
    }
}
