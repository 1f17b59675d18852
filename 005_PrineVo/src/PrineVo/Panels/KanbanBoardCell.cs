/*
 * Draws one Kanban task card with GDI instead of child labels. Setting CellItem calls Render,
 * which sizes the card through LayoutCell and ComputeLayout, sets hover colors and repaints.
 * OnPaint recomputes the same layout and draws the status and id row, title, optional note,
 * divider, date and assignee. All sizes pass through Px for DPI scaling. Colors come from the
 * owning BoardColumn, and status and done information comes from its parent KanbanBoardPanel.
 * Hover toggles the border and copy-button colors. A mouse press starts drag-and-drop with the
 * card itself and then calls the item's OnClick, while the copy button raises CopyClick.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using FontAwesome.Sharp;
using PrineVo.Controls;
using TalriRo;
using NLog;

namespace PrineVo.Panels {
    /// <summary>
    /// Ô thẻ công việc trên bảng Kanban. Hiển thị: trạng thái · ID, tên, ghi chú,
    /// nhân viên (avatar), ngày lập. Quá hạn (ngày lập &lt; hôm nay mà chưa xong) tô
    /// đỏ. Hover đổi viền và nút sao chép theo màu cột.
    /// </summary>
    [ToolboxItem(false)]
    public class KanbanBoardCell : UserControl {
        /// <summary>
        /// Line caps applied by MeasureTextHeight and enforced in drawing by EndEllipsis.
        /// </summary>
        private const int MaxTitleLines = 2;
        private const int MaxNoteLines = 2;

        /// <summary>
        /// Raised by the copy button with the current item, which may be null.
        /// </summary>
        public Action<BoardCellItem> CopyClick;

        private BoardCellItem cellItem;
        /// <summary>
        /// Hover or pressed state that drives the border and button colors.
        /// </summary>
        private bool active;

        private IconButton btnActions;
        private ToolTip toolTip;
        private IContainer components = null;

        private static readonly Color BorderColor = Color.FromArgb(229, 231, 235);
        private static readonly Color TitleColor = Color.FromArgb(30, 41, 59);
        private static readonly Color MutedColor = Color.FromArgb(100, 116, 139);
        private static readonly Color FooterTextColor = Color.FromArgb(51, 65, 85);
        private static readonly Color DividerColor = Color.FromArgb(238, 241, 246);
        private static readonly Color IdleIconColor = Color.FromArgb(148, 163, 184);
        private static readonly Color OverdueColor = Color.FromArgb(185, 28, 28);
        private static readonly Color OverdueBackColor = Color.FromArgb(254, 242, 242);

        /// <summary>
        /// Static fonts are shared by every card instance.
        /// </summary>
        private static readonly Font IdFont = new Font("Segoe UI Semibold", 8.25f);
        private static readonly Font TitleFont = new Font("Segoe UI Semibold", 10.5f);
        private static readonly Font NoteFont = new Font("Segoe UI", 9.5f);
        private static readonly Font FooterFont = new Font("Segoe UI", 9f);
        private static readonly Font FooterBoldFont = new Font("Segoe UI Semibold", 9f);
        private static readonly Font UnassignedFont = new Font("Segoe UI", 9f, FontStyle.Italic);
        private static readonly Font AvatarFont = new Font("Segoe UI", 7f, FontStyle.Bold);

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public KanbanBoardColumn BoardColumn { get; set; }

        public KanbanBoardCell() {
            InitializeComponent();
            // The card paints itself, with double buffering, and repaints fully on resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Called after InitializeComponent so the initial 270x120 size exists for the region.
            UpdateRoundedRegion();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoardCellItem CellItem {
            get => cellItem;
            set {
                cellItem = value;
                Tag = value;
                Render();
            }
        }

        public void Render() {
            // With no item, the layout and colors are left unchanged.
            if (cellItem == null) return;
            LayoutCell();
            ApplyActiveColors();
            Invalidate();
        }

        // Giãn tỷ lệ theo màn hình, chuẩn là 96 DPI.
        private float Scale96 => this.GetDeviceDpi() / 96f;
        /// <summary>
        /// At 144 DPI Scale96 is 1.5, so Px(14) = 21. At 96 DPI it is 14.
        /// </summary>
        private int Px(float value) { return (int)Math.Round(value * Scale96); }

        /// <summary>
        /// Stacks areas top to bottom. At 96 DPI the top row spans y 10–38 and the title starts at
        /// 42. The note and its gap appear only when GhiChu is non-blank. The divider sits below
        /// them, then a 22px footer, and the height is the footer bottom plus 10. Content width
        /// never drops below Px(60).
        /// </summary>
        private KanbanBoardCell.CellLayout ComputeLayout(int width) {
            var layout = new KanbanBoardCell.CellLayout();
            int padX = Px(14f), gap = Px(8f);
            int contentW = Math.Max(Px(60f), width - padX * 2);
            int y = Px(10f);

            layout.TopRow = new Rectangle(padX, y, contentW, Px(28f));
            y = layout.TopRow.Bottom + Px(4f);

            // Tiêu đề: tối đa 2 dòng, cao theo nội dung rồi mới cắt cụt.
            int titleH = MeasureTextHeight(cellItem?.Title, TitleFont, contentW, MaxTitleLines);
            layout.Title = new Rectangle(padX, y, contentW, titleH);
            y = layout.Title.Bottom + gap;

            // Without a note, layout.Note stays an empty rectangle, and OnPaint checks its zero
            // height.
            if (!string.IsNullOrWhiteSpace(cellItem?.GhiChu)) {
                int noteH = MeasureTextHeight(cellItem.GhiChu, NoteFont, contentW, MaxNoteLines);
                layout.Note = new Rectangle(padX, y, contentW, noteH);
                y = layout.Note.Bottom + gap;
            }

            layout.DividerY = y;
            // One pixel for the divider line, then the gap.
            y += 1 + gap;
            layout.Footer = new Rectangle(padX, y, contentW, Px(22f));
            layout.Height = layout.Footer.Bottom + Px(10f);
            return layout;
        }

        /// <summary>
        /// The height of "Ag" gives one line, covering ascenders and descenders. The result is
        /// clamped between one line and maxLines lines: with a 19px line, a three-line measure of
        /// 57 gives 38. Empty text still reserves one line.
        /// </summary>
        private static int MeasureTextHeight(string text, Font font, int width, int maxLines) {
            int line = TextRenderer.MeasureText("Ag", font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding).Height;
            if (string.IsNullOrEmpty(text)) return line;
            const TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.NoPadding | TextFormatFlags.TextBoxControl;
            int measured = TextRenderer.MeasureText(text, font, new Size(Math.Max(1, width), int.MaxValue), flags).Height;
            return Math.Max(line, Math.Min(measured, line * maxLines));
        }

        /// <summary>Cao thẻ tự đo theo kích thước chữ và độ rộng hiện tại.</summary>
        private void LayoutCell() {
            // Chỉ nút sao chép (nằm góc phải hàng trên); ID/trạng thái vẽ bằng GDI.
            int button = Px(28f);
            // Right edge at Width − 14 + 6, which is 8px from the card edge at 96 DPI.
            btnActions.SetBounds(Width - Px(14f) - button + Px(6f), Px(10f), button, button);

            if (cellItem != null) {
                // Never below MinimumSize. Changing Height raises SizeChanged, which runs
                // LayoutCell again, and the second pass finds the height equal and stops.
                int h = Math.Max(MinimumSize.Height, ComputeLayout(Width).Height);
                if (Height != h) Height = h;
            }
        }

        private void KanbanBoardCell_SizeChanged(object sender, EventArgs e) {
            UpdateRoundedRegion();
            LayoutCell();
        }

        private Color AccentColor => BoardColumn?.BoardColor ?? Color.DodgerBlue;
        private KanbanBoardPanel BoardPanel => BoardColumn?.Parent as KanbanBoardPanel;

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Color accent = AccentColor;

            // Width − 1 and Height − 1 keep the pen inside the rounded clipping region.
            using (var path = CreateRoundedPath(new Rectangle(0, 0, Width - 1, Height - 1), Px(10f)))
            using (var pen = new Pen(active ? Blend(accent, Color.White, 0.55f) : BorderColor, active ? 1.5f : 1f)) {
                g.DrawPath(pen, path);
            }

            // The border is drawn even when no item is set.
            if (cellItem == null) return;
            // Layout is recomputed at the current width so painting matches the height LayoutCell
            // chose.
            var layout = ComputeLayout(this.Width);

            DrawTopRow(g, layout.TopRow);

            // Tiêu đề: 2 dòng; xanh đậm hơn khi hover.
            TextRenderer.DrawText(g, cellItem.Title ?? "", TitleFont, layout.Title,
                active ? Darken(accent, 0.3f) : TitleColor,
                TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);

            if (layout.Note.Height > 0)
                TextRenderer.DrawText(g, cellItem.GhiChu, NoteFont, layout.Note, MutedColor,
                    TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);

            using (var divider = new Pen(DividerColor, 1f))
                g.DrawLine(divider, layout.Footer.Left, layout.DividerY, layout.Footer.Right, layout.DividerY);

            // The date is drawn first because its left edge, less 8px, bounds the assignee text.
            int dateLeft = DrawDate(g, layout.Footer);
            DrawAssignee(g, layout.Footer, dateLeft - Px(8f));
        }

        /// <summary>Hàng trên: [trạng thái] · #id màu mờ; nút sao chép ở góc phải.</summary>
        private void DrawTopRow(Graphics g, Rectangle row) {
            const TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;
            int left = row.Left;
            // The text stops 6px before the copy button.
            int right = btnActions.Left - Px(6f);

            // A RowID of zero or less shows no id.
            string id = cellItem.RowID > 0 ? "#" + cellItem.RowID : "";
            CodeNameItem status = GetStatusItem();
            if (status != null) {
                // Uses the status color from MaMau, falling back to the column accent when it is
                // blank or unparsable, darkened 20%.
                Color fore = Darken(ParseColor(status.MaMau, AccentColor), 0.2f);
                string name = status.Name ?? status.Code;
                // The status name is capped to the space left before the button.
                int nameW = Math.Min(right - left, TextRenderer.MeasureText(name, IdFont, Size.Empty, TextFormatFlags.NoPadding).Width);
                TextRenderer.DrawText(g, name, IdFont, new Rectangle(left, row.Top, nameW, row.Height), fore, flags);
                left += nameW;
                // The separator appears only after a drawn status, giving text such as a status
                // name followed by " · #15".
                if (id.Length > 0) id = " · " + id;
            }
            if (id.Length > 0 && right > left)
                TextRenderer.DrawText(g, id, IdFont, new Rectangle(left, row.Top, right - left, row.Height), MutedColor, flags);
        }

        /// <summary>Ngày lập ở vế phải; quá hạn tô đỏ kèm nền. Trả về mép trái để căn phần nhân viên.</summary>
        private int DrawDate(Graphics g, Rectangle footer) {
            // A year of 1900 or earlier counts as no date. Returning footer.Right gives the
            // assignee the full width.
            if (cellItem.NgayLap.Year <= 1900) return footer.Right;

            bool overdue = IsOverdue();
            var font = overdue ? FooterBoldFont : FooterFont;
            Color color = overdue ? OverdueColor : MutedColor;
            // Dates in the current year omit the year.
            string text = cellItem.NgayLap.ToString(cellItem.NgayLap.Year == DateTime.Today.Year ? "dd/MM" : "dd/MM/yyyy");

            int iconSize = Px(13f);
            int textWidth = TextRenderer.MeasureText(text, font, Size.Empty, TextFormatFlags.NoPadding).Width;
            int padX = overdue ? Px(6f) : 0;
            // padX adds room on both sides for the red plate only when the card is overdue.
            int groupWidth = padX + iconSize + Px(4f) + textWidth + padX;
            int left = footer.Right - groupWidth;

            if (overdue) {
                // A 20px-high plate is centered vertically in the footer.
                var plate = new Rectangle(left, footer.Top + (footer.Height - Px(20f)) / 2, groupWidth, Px(20f));
                using (var path = CreateRoundedPath(plate, Px(6f)))
                using (var brush = new SolidBrush(OverdueBackColor))
                    g.FillPath(brush, path);
            }

            var icon = GetIcon(overdue ? IconChar.Clock : IconChar.CalendarDays, color, iconSize);
            g.DrawImage(icon, left + padX, footer.Top + (footer.Height - iconSize) / 2, iconSize, iconSize);

            TextRenderer.DrawText(g, text, font, new Rectangle(left + padX + iconSize + Px(4f), footer.Top, textWidth + 2, footer.Height), color,
                TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            return left;
        }

        /// <summary>Vòng avatar + tên nhân viên; chưa phân công vẽ nét đứt + chữ nghiêng.</summary>
        private void DrawAssignee(Graphics g, Rectangle footer, int maxRight) {
            int size = Px(22f);
            var circle = new Rectangle(footer.Left, footer.Top + (footer.Height - size) / 2, size, size);
            // Width is clamped at zero when the date leaves no room.
            var textRect = new Rectangle(circle.Right + Px(8f), footer.Top, Math.Max(0, maxRight - circle.Right - Px(8f)), footer.Height);
            const TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;
            Color accent = AccentColor;

            // A blank MaNV draws a dashed circle with a plus sign and an italic placeholder in
            // place of initials.
            if (string.IsNullOrWhiteSpace(cellItem.MaNV)) {
                // Stroke width scales with DPI but never drops below 1.
                using (var pen = new Pen(IdleIconColor, Math.Max(1f, 1.5f * Scale96)) { DashStyle = DashStyle.Dash })
                    g.DrawEllipse(pen, circle.X + 1, circle.Y + 1, circle.Width - 2, circle.Height - 2);

                using (var plus = new Pen(MutedColor, Math.Max(1f, 1.5f * Scale96))) {
                    float cx = circle.X + circle.Width / 2f, cy = circle.Y + circle.Height / 2f;
                    int arm = Px(4f);
                    g.DrawLine(plus, cx - arm, cy, cx + arm, cy);
                    g.DrawLine(plus, cx, cy - arm, cx, cy + arm);
                }

                TextRenderer.DrawText(g, "Chưa phân công", UnassignedFont, textRect, MutedColor, flags);
            } else {
                // The avatar fill is the accent 84% toward white, and the initials use the accent
                // 30% darker.
                using (var brush = new SolidBrush(Blend(accent, Color.White, 0.84f)))
                    g.FillEllipse(brush, circle);

                TextRenderer.DrawText(g, GetInitials(cellItem.MaNV), AvatarFont, circle, Darken(accent, 0.3f),
                    TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPadding);
                TextRenderer.DrawText(g, cellItem.MaNV, FooterFont, textRect, FooterTextColor, flags);
            }
        }

        /// <summary>Trạng thái chỉ hiển thị khi bảng bật ShowStatusOnCell; lấy danh mục đã nạp sẵn.</summary>
        private CodeNameItem GetStatusItem() {
            var panel = BoardPanel;
            // Returns null unless the panel enables ShowStatusOnCell, has StatusItems and the item
            // has a status. A code missing from StatusItems also gives null.
            if (panel == null || !panel.ShowStatusOnCell || panel.StatusItems == null || string.IsNullOrEmpty(cellItem.Status))
                return null;
            panel.StatusItems.TryGetValue(cellItem.Status, out var item);
            return item;
        }

        /// <summary>Quá hạn: ngày lập trước hôm nay mà trạng thái chưa thuộc nhóm đã xong.</summary>
        private bool IsOverdue() {
            // Only the date part counts, so a date of today or later is never overdue. Undated
            // items never reach this check because DrawDate returns first.
            if (cellItem.NgayLap.Date >= DateTime.Today) return false;
            var done = BoardPanel?.DoneStatuses;
            // Without DoneStatuses or a status, any past date is overdue. Done codes match
            // case-insensitively.
            return done == null || string.IsNullOrEmpty(cellItem.Status)
                || !done.Contains(cellItem.Status, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Takes the first two letters anywhere in the code, so "nv01" gives "NV". A code with no
        /// letters uses its first two trimmed characters, so "0123" gives "01".
        /// </summary>
        private static string GetInitials(string maNV) {
            string letters = new string(maNV.Where(char.IsLetter).Take(2).ToArray());
            if (letters.Length == 0) {
                string trimmed = maNV.Trim();
                letters = trimmed.Substring(0, Math.Min(2, trimmed.Length));
            }
            return letters.ToUpperInvariant();
        }

        /// <summary>
        /// Bitmaps are keyed by icon, ARGB and size and shared by all cards for the life of the
        /// process, so callers must not dispose them. Access is locked.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, Bitmap> IconCache = new System.Collections.Generic.Dictionary<string, Bitmap>();
        private static Bitmap GetIcon(IconChar icon, Color color, int size) {
            string key = icon + "|" + color.ToArgb() + "|" + size;
            lock (IconCache) {
                if (!IconCache.TryGetValue(key, out var image)) {
                    image = FormsIconHelper.ToBitmap(icon, color, size, 0, FlipOrientation.Normal);
                    IconCache[key] = image;
                }
                return image;
            }
        }

        private static Color ParseColor(string value, Color fallback) {
            try { return string.IsNullOrWhiteSpace(value) ? fallback : FlatColors.ParseColor(value); }
            catch { return fallback; }
        }

        /// <summary>
        /// Linear mix per channel with an opaque result. DodgerBlue (30,144,255) at 0.84 toward
        /// white gives (219,237,255).
        /// </summary>
        private static Color Blend(Color color, Color background, float backgroundAmount) {
            return Color.FromArgb(
                (int)(color.R * (1 - backgroundAmount) + background.R * backgroundAmount),
                (int)(color.G * (1 - backgroundAmount) + background.G * backgroundAmount),
                (int)(color.B * (1 - backgroundAmount) + background.B * backgroundAmount));
        }

        /// <summary>
        /// Scales channels toward black. 0.3 on (30,144,255) gives (21,100,178).
        /// </summary>
        private static Color Darken(Color color, float amount) {
            return Color.FromArgb((int)(color.R * (1 - amount)), (int)(color.G * (1 - amount)), (int)(color.B * (1 - amount)));
        }

        /// <summary>
        /// Clips the control to rounded corners. It is skipped at zero size, and the previous
        /// Region is disposed after being replaced.
        /// </summary>
        private void UpdateRoundedRegion() {
            if (Width <= 0 || Height <= 0) return;
            using (var path = CreateRoundedPath(new Rectangle(0, 0, Width, Height), Px(10f))) {
                var oldRegion = Region;
                Region = new Region(path);
                oldRegion?.Dispose();
            }
        }

        /// <summary>
        /// Four 90° arcs, clockwise from the top-left. The diameter is at least 2 so a zero radius
        /// still yields a valid path.
        /// </summary>
        private static GraphicsPath CreateRoundedPath(Rectangle bounds, int radius) {
            var path = new GraphicsPath();
            int diameter = Math.Max(2, radius * 2);
            path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
            path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
            path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }

        private void OnActive(bool value) {
            // No-op when the state is unchanged, avoiding needless repaints.
            if (active == value) return;
            active = value;
            ApplyActiveColors();
            Invalidate();
        }

        // Hover: nền và biểu tượng của nút sao chép theo màu cột.
        private void ApplyActiveColors() {
            Color accent = AccentColor;
            btnActions.BackColor = active ? Blend(accent, Color.White, 0.92f) : Color.White;
            btnActions.IconColor = active ? Darken(accent, 0.3f) : IdleIconColor;
        }

        private void KanbanBoardCell_MouseEnter(object sender, EventArgs e) { OnActive(true); }

        // MouseLeave bắn cả khi rê qua nút sao chép (con) — chỉ tắt khi chuột thực sự rời thẻ.
        private void KanbanBoardCell_MouseLeave(object sender, EventArgs e) {
            // Entering the child copy button also fires MouseLeave, and the button's own
            // MouseLeave is routed here. Hover ends only when the cursor is outside the card.
            if (!ClientRectangle.Contains(PointToClient(Cursor.Position))) OnActive(false);
        }

        private void KanbanBoardCell_MouseDown(object sender, MouseEventArgs e) {
            OnActive(true);
            if (e.Button == MouseButtons.Left) {
                Cursor = Cursors.Hand;
                // DoDragDrop blocks until the drag ends, so the cursor resets afterwards and
                // OnClick runs only after the drop.
                DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move);
                Cursor = Cursors.Default;
            }
            // Runs for any mouse button, not only the left one.
            cellItem?.OnClick?.Invoke(this);
        }

        private void KanbanBoardCell_MouseUp(object sender, MouseEventArgs e) {
            Cursor = Cursors.Default;
        }

        private void btnActions_Click(object sender, EventArgs e) {
            if (CopyClick != null) CopyClick(cellItem);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button location and size set here are replaced by LayoutCell. The button's
        /// MouseEnter and MouseLeave go to the card handlers so hover survives moving onto it.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            toolTip = new ToolTip(components);
            btnActions = new IconButton();
            SuspendLayout();

            btnActions.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnActions.BackColor = Color.White;
            btnActions.Cursor = Cursors.Hand;
            btnActions.FlatAppearance.BorderSize = 0;
            btnActions.FlatAppearance.MouseDownBackColor = Color.FromArgb(226, 232, 240);
            btnActions.FlatAppearance.MouseOverBackColor = Color.FromArgb(241, 245, 249);
            btnActions.FlatStyle = FlatStyle.Flat;
            btnActions.IconChar = IconChar.Copy;
            btnActions.IconColor = Color.FromArgb(148, 163, 184);
            btnActions.IconFont = IconFont.Auto;
            btnActions.IconSize = 16;
            btnActions.Location = new Point(228, 9);
            btnActions.Margin = new Padding(0);
            btnActions.Name = "btnActions";
            btnActions.Size = new Size(28, 28);
            btnActions.TabIndex = 0;
            toolTip.SetToolTip(btnActions, "Sao chép công việc");
            btnActions.UseVisualStyleBackColor = false;
            btnActions.Click += btnActions_Click;
            btnActions.MouseEnter += KanbanBoardCell_MouseEnter;
            btnActions.MouseLeave += KanbanBoardCell_MouseLeave;

            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(btnActions);
            Font = new Font("Segoe UI", 9f);
            Margin = new Padding(2, 2, 2, 8);
            MinimumSize = new Size(200, 60);
            Name = "KanbanBoardCell";
            Size = new Size(270, 120);
            SizeChanged += KanbanBoardCell_SizeChanged;
            MouseDown += KanbanBoardCell_MouseDown;
            MouseEnter += KanbanBoardCell_MouseEnter;
            MouseLeave += KanbanBoardCell_MouseLeave;
            MouseUp += KanbanBoardCell_MouseUp;
            ResumeLayout(false);
        }

        /// <summary>Vị trí các vùng vẽ trong thẻ.</summary>
        private sealed class CellLayout {
            /// <summary>
            /// Filled by ComputeLayout and read by LayoutCell for Height and by OnPaint for drawing
            /// positions.
            /// </summary>
            public Rectangle TopRow;
            public Rectangle Title;
            public Rectangle Note;
            public int DividerY;
            public Rectangle Footer;
            public int Height;
        }
    }
}
