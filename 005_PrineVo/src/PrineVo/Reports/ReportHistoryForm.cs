/*
 * Shows the print and export audit history for one voucher, either as an owner-drawn card list or
 * as a grid, and lets the user switch views and reload. LoadHistory fetches a DataTable on a
 * worker thread and sorts its default view newest first. It then binds the table to the grid and
 * copies each row into a ReportHistoryItem for the list, whose MeasureItem and DrawItem handlers
 * lay out either StatusItem placeholders or history cards. A version counter throws away results
 * from a load that a later refresh has replaced, or that finishes after the form is disposed.
 * Hover is tracked by row index, so a mouse move repaints only the rows that changed, and icon
 * bitmaps are built once per icon, color and size and then reused.
 */
using PrineVo.Controls;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    public class ReportHistoryForm : SydaraForm
    {
        private static readonly Font ItemTitleFont = new Font("Segoe UI", 9.75F, FontStyle.Bold);
        private static readonly Font ItemSubFont = new Font("Segoe UI", 9F, FontStyle.Regular);
        private static readonly Font StatusFont = new Font("Segoe UI", 10F, FontStyle.Regular);
        private static readonly Font BadgeFont = new Font("Segoe UI", 8F, FontStyle.Bold);
        private static readonly Pen SeparatorPen = new Pen(Color.FromArgb(243, 244, 246), 1);
        private static readonly Pen CircleGreenPen = new Pen(Color.FromArgb(16, 185, 129), 1.25F);
        private static readonly Pen CircleBluePen = new Pen(Color.FromArgb(59, 130, 246), 1.25F);
        private static readonly Pen CircleRedPen = new Pen(Color.FromArgb(239, 68, 68), 1.25F);
        private static readonly Pen CircleGrayPen = new Pen(Color.FromArgb(156, 163, 175), 1.25F);
        private static readonly SolidBrush WhiteBrush = new SolidBrush(Color.White);
        private static readonly SolidBrush HoverBrush = new SolidBrush(Color.FromArgb(249, 250, 251));
        private static readonly Color TextPrimary = Color.FromArgb(31, 41, 55);
        private static readonly Color TextMuted = Color.FromArgb(156, 163, 175);
        private static readonly Color TextGreen = Color.FromArgb(16, 185, 129);
        private static readonly Color ColorBlue = Color.FromArgb(59, 130, 246);
        private static readonly Color ColorRed = Color.FromArgb(239, 68, 68);
        /// <summary>
        /// Keyed by glyph, ARGB value and pixel size, so the same glyph in two colors or sizes gets
        /// separate bitmaps. The cache is static and shared by every form instance, and this code
        /// never removes or disposes its entries.
        /// </summary>
        private static readonly Dictionary<(IconChar icon, int colorArgb, int size), Bitmap> IconCache = new Dictionary<(IconChar icon, int colorArgb, int size), Bitmap>();

        /// <summary>
        /// Returns the cached bitmap or renders a new one. A missing key or a stored null both lead
        /// to rendering and storing a fresh bitmap. It is called from the paint handlers on the UI
        /// thread.
        /// </summary>
        private static Bitmap GetIconBitmap(IconChar icon, Color color, int size)
        {
            var key = (icon, color.ToArgb(), size);
            Bitmap bmp;
            if (!IconCache.TryGetValue(key, out bmp) || bmp == null)
            {
                bmp = icon.ToBitmap(color, size);
                IconCache[key] = bmp;
            }
            return bmp;
        }

        /// <summary>
        /// Set only by the two-argument constructor. While it is null or empty, LoadHistory returns
        /// at once and the form shows nothing.
        /// </summary>
        private readonly string voucherID;
        /// <summary>
        /// The table currently bound to the grid. Each successful load replaces it, and the
        /// previous table is disposed only after the grid and list have been rebuilt from the new
        /// one.
        /// </summary>
        private DataTable history;
        /// <summary>
        /// Raised at the start of every load, and each load compares its captured copy on
        /// completion. Example: load A takes version 1, the user refreshes and load B takes 2, then
        /// A returns with 1 != 2 and its table is discarded.
        /// </summary>
        private int loadVersion;
        private bool isGridView = false;
        /// <summary>
        /// -1 means no row is hovered. DrawItem compares each row index against it to choose the
        /// hover background.
        /// </summary>
        private int hoveredItemIndex = -1;
        private NormalButton btnViewMode;

        /// <summary>
        /// One history row copied out of the DataTable into plain nullable values. A DBNull column
        /// becomes null, and the list never touches the table, which may be disposed later.
        /// </summary>
        internal sealed class ReportHistoryItem
        {
            public DateTime? NgayGio { get; set; }
            public string OutputMode { get; set; }
            public string ReportFile { get; set; }
            public string UserID { get; set; }
            public string EmpID { get; set; }
            public int? LanIn { get; set; }
        }

        /// <summary>
        /// Placeholder row for the loading, empty and error states. IsError switches the icon and
        /// text to red.
        /// </summary>
        internal sealed class StatusItem
        {
            public string Text { get; set; }
            public IconChar Icon { get; set; }
            public bool IsError { get; set; }

            public StatusItem(string text, IconChar icon, bool isError = false)
            {
                Text = text;
                Icon = icon;
                IsError = isError;
            }
        }

        /// <summary>
        /// Order matters: InitializeComponent creates historyGrid before ConfigureGridColumns
        /// configures it.
        /// </summary>
        public ReportHistoryForm()
        {
            InitializeComponent();
            InitViewModeButton();
            ConfigureGridColumns();
        }

        /// <summary>
        /// id1 becomes the voucher key passed to the history query, while id2 is only appended to
        /// the caption. The F4 button is relabelled because its click handler reloads the history.
        /// </summary>
        public ReportHistoryForm(string id1, string id2) : this()
        {
            this.voucherID = id1;
            this.Text = string.IsNullOrEmpty(id2) ? "Lịch sử in / xuất" : $"Lịch sử in / xuất - {id2}";
            this.btnF4Text = "Làm mới";
        }

        private void InitViewModeButton()
        {            
            this.btnViewMode = new NormalButton
            {
                BackColor = Color.White,
                BorderRadius = 5,
                BorderSize = 1,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.75f),
                ForeColor = Color.Gray,
                IconChar = IconChar.Table,
                IconFont = IconFont.Auto,
                IconSize = 20,
                ImageAlign = ContentAlignment.MiddleLeft,
                Margin = new Padding(2, 0, 2, 1),
                Name = "btnViewMode",
                Padding = new Padding(1),
                Size = new Size(130, 34),
                Text = "Dạng bảng",
                TextAlign = ContentAlignment.MiddleRight,
                UseVisualStyleBackColor = true
            };

            this.btnViewMode.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnViewMode.Click += new System.EventHandler(this.btnViewMode_Click);

            // When the button panel exists, it is widened to 370 to fit the extra button and moved
            // so its right edge sits 5 px inside the form's current width, using Width - 370 - 5.
            if (flpButtons != null)
            {
                flpButtons.Controls.Add(this.btnViewMode);
                flpButtons.Width = 370;
                flpButtons.Location = new Point(this.Width - flpButtons.Width - 5, flpButtons.Location.Y);
            }
        }

        private void ConfigureGridColumns()
        {
            // The three arrays are parallel and must stay the same length. Entry i gives a
            // column's field name, header and width, and Index(i + 1) sets display positions 1
            // through 6.
            string[] cols =   { "NgayGio",   "OutputMode", "LanIn", "ReportFile", "UserID", "EmpID"   };
            string[] heads =  { "Thời gian", "Hình thức", "Lần in",  "Tệp báo cáo", "Người dùng", "Nhân viên" };
            int[] widths =    { 150,          100,          80,      260,           120,          120      };

            var colViews = new List<ColView>();
            for (int i = 0; i < cols.Length; i++)
            {
                colViews.Add(ColBuilder.Name(cols[i]).Title(heads[i]).Size(widths[i]).Index(i + 1).Show(true).Allow(false).Build());                                
            }
            this.historyGrid.Options.WithCols(colViews);
        }

        private void btnViewMode_Click(object sender, EventArgs e)
        {
            // Starts false, which matches the designer state where the grid is hidden and the list
            // is shown.
            this.isGridView = !this.isGridView;
            UpdateViewMode();
        }

        /// <summary>
        /// The button always describes the other view, so its text and icon name what a click will
        /// switch to.
        /// </summary>
        private void UpdateViewMode()
        {
            if (isGridView)
            {
                this.historyList.Visible = false;
                this.historyGrid.Visible = true;
                this.historyGrid.BringToFront();
                btnViewMode.Text = "Dạng danh sách";
                btnViewMode.IconChar = IconChar.List;
            }
            else
            {
                this.historyGrid.Visible = false;
                this.historyList.Visible = true;
                this.historyList.BringToFront();
                btnViewMode.Text = "Dạng bảng";
                btnViewMode.IconChar = IconChar.Table;
            }
        }


        public override void OnLoadData()
        {
            this.LoadHistory();
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            this.LoadHistory();
        }

        /// <summary>
        /// async void, so the whole body after the first await sits in try/catch to keep exceptions
        /// from escaping. It is started both by OnLoadData and by the F4 refresh.
        /// </summary>
        private async void LoadHistory()
        {
            if (string.IsNullOrEmpty(this.voucherID)) return;

            // The captured value identifies this load. A newer call bumps loadVersion, and this
            // load's results are then ignored.
            int myVersion = ++loadVersion;
            statusLabel.Text = "Đang tải...";

            // Show loading status
            historyList.BeginUpdate();
            historyList.Items.Clear();
            historyList.Items.Add(new StatusItem("Đang tải lịch sử in / xuất...", IconChar.Spinner));
            historyList.EndUpdate();

            try
            {
                // The query runs on the thread pool. The await resumes on the UI thread, so the
                // control updates that follow run there.
                DataTable newHistory = await System.Threading.Tasks.Task.Run(() => Module.Reports.ReportAudits.GetHistory(this.voucherID));

                // Verify if form was disposed while waiting for data
                if (this.IsDisposed || this.Disposing || myVersion != loadVersion) 
                {
                    // A stale or orphaned result is disposed and the current history is left as it
                    // is.
                    newHistory?.Dispose();
                    return;
                }

                if (newHistory != null && newHistory.Columns.Contains("NgayGio"))
                {
                    // Sorting the DefaultView does not reorder Rows. The list loop below walks
                    // DefaultView, so cards appear newest first.
                    newHistory.DefaultView.Sort = "NgayGio DESC";
                }

                // The old table is kept until the grid is rebound and the list rebuilt, and only
                // then disposed, so neither view holds a disposed table meanwhile.
                var oldHistory = history;
                history = newHistory;

                this.historyGrid.DataSource = history;
                this.historyGrid.FormatGridView();
                
                // Each Contains guard lets the query return a table without that column and not
                // fail here.
                if (this.historyGrid.Cols.Contains("NgayGio")) this.historyGrid.Cols["NgayGio"].Format = "dd/MM/yyyy HH:mm:ss";
                if (this.historyGrid.Cols.Contains("ID2")) this.historyGrid.Cols["ID2"].Visible = false;
                if (this.historyGrid.Cols.Contains("LoaiCT")) this.historyGrid.Cols["LoaiCT"].Visible = false;
                if (this.historyGrid.Cols.Contains("ReportID")) this.historyGrid.Cols["ReportID"].Visible = false;

                historyList.BeginUpdate();
                try
                {
                    historyList.Items.Clear();

                    if (history == null || history.Rows.Count == 0)
                    {
                        historyList.Items.Add(new StatusItem("Chưa có lịch sử in / xuất.", IconChar.ClockRotateLeft));
                    }
                    else
                    {
                        // The six named columns must all exist, because DataRow.IsNull with an
                        // unknown name throws. That exception lands in the catch and shows the
                        // error state.
                        foreach (DataRowView item in history.DefaultView)
                        {
                            DataRow row = item.Row;
                            historyList.Items.Add(new ReportHistoryItem
                            {
                                NgayGio = row.IsNull("NgayGio") ? (DateTime?)null : Convert.ToDateTime(row["NgayGio"]),
                                OutputMode = row.IsNull("OutputMode") ? null : Convert.ToString(row["OutputMode"]),
                                ReportFile = row.IsNull("ReportFile") ? null : Convert.ToString(row["ReportFile"]),
                                UserID = row.IsNull("UserID") ? null : Convert.ToString(row["UserID"]),
                                EmpID = row.IsNull("EmpID") ? null : Convert.ToString(row["EmpID"]),
                                LanIn = row.IsNull("LanIn") ? (int?)null : Convert.ToInt32(row["LanIn"])
                            });
                        }
                    }
                }
                finally
                {
                    historyList.EndUpdate();
                }

                oldHistory?.Dispose();
                // Example: a table with 3 rows shows "3 lượt in / xuất", and a null or empty table
                // shows the same empty-state text as the list.
                statusLabel.Text = (history == null || history.Rows.Count == 0) ? "Chưa có lịch sử in / xuất." : $"{history.Rows.Count} lượt in / xuất";
            }
            catch (Exception ex)
            {
                // The error is always logged, but the UI changes only if the form is still alive
                // and no newer load has started.
                LogError(ex);
                if (!this.IsDisposed && !this.Disposing && myVersion == loadVersion)
                {
                    statusLabel.Text = "Không thể tải lịch sử. Vui lòng làm mới.";

                    historyList.BeginUpdate();
                    historyList.Items.Clear();
                    historyList.Items.Add(new StatusItem("Không thể tải lịch sử. Vui lòng làm mới.", IconChar.CircleExclamation, true));
                    historyList.EndUpdate();
                }
            }
        }

        /// <summary>
        /// ListBox with variable-height owner-drawn rows and custom background painting. It answers
        /// WM_ERASEBKGND itself, and after each WM_PAINT it fills the strip below the last row, or
        /// the whole client area when there are no rows.
        /// </summary>
        internal sealed class HistoryListBox : ListBox
        {
            private static readonly SolidBrush BgBrush = new SolidBrush(Color.White);
            private const int WM_ERASEBKGND = 0x0014;
            private const int WM_PAINT = 0x000F;

            public HistoryListBox()
            {
                this.DoubleBuffered = true;
                this.BackColor = Color.White;
                this.BorderStyle = BorderStyle.None;
                this.IntegralHeight = false;
                this.DrawMode = DrawMode.OwnerDrawVariable;
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_ERASEBKGND)
                {
                    using (Graphics g = Graphics.FromHdc(m.WParam))
                    {
                        g.FillRectangle(BgBrush, this.ClientRectangle);
                    }
                    // A nonzero result tells Windows the background is already erased, so the
                    // default erase is skipped.
                    m.Result = (IntPtr)1;
                    return;
                }

                base.WndProc(ref m);

                if (m.Msg == WM_PAINT)
                {
                    int count = this.Items.Count;
                    if (count > 0)
                    {
                        try
                        {
                            // GetItemRectangle can throw while the item collection is changing.
                            // Any exception is swallowed so the paint message still completes.
                            Rectangle lastItemRect = this.GetItemRectangle(count - 1);
                            if (lastItemRect.Bottom < this.ClientRectangle.Bottom)
                            {
                                using (var g = Graphics.FromHwnd(this.Handle))
                                {
                                    var remainingRect = new Rectangle(0, lastItemRect.Bottom, this.ClientRectangle.Width, this.ClientRectangle.Bottom - lastItemRect.Bottom);
                                    g.FillRectangle(BgBrush, remainingRect);
                                }
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        using (var g = Graphics.FromHwnd(this.Handle))
                        {
                            g.FillRectangle(BgBrush, this.ClientRectangle);
                        }
                    }
                }
            }
        }

        private void HistoryList_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Guards against indexes that go stale while Items is being cleared or refilled.
            if (e.Index < 0 || e.Index >= historyList.Items.Count) return;
            var item = historyList.Items[e.Index];
            // Status rows are 120 px tall to fit an icon at +32 and text at +68 to +94, and
            // history cards are 68 px.
            if (item is StatusItem) 
                e.ItemHeight = 120;
            else 
                e.ItemHeight = 68;
        }

        private void HistoryList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Row types other than StatusItem and ReportHistoryItem are not painted.
            if (e.Index < 0 || e.Index >= historyList.Items.Count) return;

            Graphics g = e.Graphics;
            object item = historyList.Items[e.Index];
            Rectangle bounds = e.Bounds;

            if (item is StatusItem status)
            {
                DrawStatusItem(g, bounds, status);
            }
            else if (item is ReportHistoryItem historyItem)
            {
                DrawHistoryItem(g, bounds, historyItem, e.Index == hoveredItemIndex);
            }
        }

        private void DrawStatusItem(Graphics g, Rectangle bounds, StatusItem status)
        {
            g.FillRectangle(WhiteBrush, bounds);

            Color color = status.IsError ? ColorRed : TextMuted;

            // Draw Icon
            Bitmap iconBmp = GetIconBitmap(status.Icon, color, 28);
            if (iconBmp != null)
            {
                // Centers the icon horizontally. Example: bounds width 810 with a 28 px bitmap
                // gives x = (810 - 28) / 2 = 391.
                int x = bounds.Left + (bounds.Width - iconBmp.Width) / 2;
                int y = bounds.Top + 32;
                g.DrawImage(iconBmp, x, y);
            }

            // Draw Text
            Rectangle textRect = new Rectangle(bounds.Left + 16, bounds.Top + 68, bounds.Width - 32, 26);
            TextRenderer.DrawText(g, status.Text, StatusFont, textRect, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        }

        private void DrawHistoryItem(Graphics g, Rectangle bounds, ReportHistoryItem item, bool isHovered)
        {
            // Background
            g.FillRectangle(isHovered ? HoverBrush : WhiteBrush, bounds);

            // Setup mode colors
            bool isPrint = string.Equals(item.OutputMode, "In", StringComparison.OrdinalIgnoreCase);
            bool isExcel = string.Equals(item.OutputMode, "Excel", StringComparison.OrdinalIgnoreCase);
            bool isPdf = string.Equals(item.OutputMode, "PDF", StringComparison.OrdinalIgnoreCase);

            IconChar modeIcon;
            Color iconColor;
            Pen circlePen;
            string badgeText;
            Color bgBadge, textBadge;

            // OutputMode is matched ignoring case against "In", "Excel" and "PDF". Any other
            // value, null included, takes the blue default branch, whose badge shows the raw mode
            // or "Báo cáo" when it is null.
            if (isPrint)
            {
                modeIcon = IconChar.Print;
                iconColor = TextGreen;
                circlePen = CircleGreenPen;
                // A positive print count shows as "Lần in 3" for LanIn = 3. Null or zero falls
                // back to "Bản in".
                badgeText = (item.LanIn.HasValue && item.LanIn.Value > 0) ? $"Lần in {item.LanIn.Value}" : "Bản in";
                bgBadge = Color.FromArgb(236, 253, 245);
                textBadge = Color.FromArgb(4, 120, 87);
            }
            else if (isExcel)
            {
                modeIcon = IconChar.FileExcel;
                iconColor = Color.FromArgb(34, 197, 94); 
                circlePen = CircleGreenPen;
                badgeText = "Excel";
                bgBadge = Color.FromArgb(236, 253, 245);
                textBadge = Color.FromArgb(4, 120, 87);
            }
            else if (isPdf)
            {
                modeIcon = IconChar.FilePdf;
                iconColor = ColorRed;
                circlePen = CircleRedPen;
                badgeText = "PDF";
                bgBadge = Color.FromArgb(254, 242, 242);
                textBadge = Color.FromArgb(185, 28, 28);
            }
            else
            {
                modeIcon = IconChar.FileAlt;
                iconColor = ColorBlue;
                circlePen = CircleBluePen;
                badgeText = item.OutputMode ?? "Báo cáo";
                bgBadge = Color.FromArgb(239, 246, 255);
                textBadge = Color.FromArgb(29, 78, 216);
            }

            int circleDiameter = 34;
            int circleX = bounds.Left + 16;
            // Centers the circle vertically. In a 68 px row, (68 - 34) / 2 puts its top 17 px
            // below the row top.
            int circleY = bounds.Top + (bounds.Height - circleDiameter) / 2;
            Rectangle circleRect = new Rectangle(circleX, circleY, circleDiameter, circleDiameter);

            // Antialiasing stays on for the circle, icon and text, and is switched back to None
            // before the separator so that line stays a crisp single pixel.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawEllipse(circlePen, circleRect);

            // Draw Icon inside circle
            Bitmap iconBmp = GetIconBitmap(modeIcon, iconColor, 16);
            if (iconBmp != null)
            {
                int x = circleRect.Left + (circleRect.Width - iconBmp.Width) / 2;
                int y = circleRect.Top + (circleRect.Height - iconBmp.Height) / 2;
                g.DrawImage(iconBmp, x, y);
            }

            // Draw Badge
            int badgeWidth = Math.Max(50, TextRenderer.MeasureText(badgeText, BadgeFont).Width + 14);
            int badgeHeight = 22;
            // The badge is right-aligned 16 px from the row edge. Its width is the measured text
            // plus 14, with a minimum of 50. Example: row right 810 with a 60 px badge gives
            // badgeX = 734.
            int badgeX = bounds.Right - badgeWidth - 16;
            int badgeY = bounds.Top + 13;
            Rectangle badgeRect = new Rectangle(badgeX, badgeY, badgeWidth, badgeHeight);

            using (var badgeBrush = new SolidBrush(bgBadge))
            {
                g.FillRectangle(badgeBrush, badgeRect);
            }
            TextRenderer.DrawText(g, badgeText, BadgeFont, badgeRect, textBadge, TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

            // Draw Main Text (Action & File)
            int textX = circleRect.Right + 14;
            // Title text fills the gap between the circle and the badge, less 10 px. Example:
            // textX = 16 + 34 + 14 = 64 and badgeX = 734 give a width of 660.
            int textWidth = badgeX - textX - 10;
            // An empty or whitespace file name is shown as the default-template label.
            string fileName = string.IsNullOrWhiteSpace(item.ReportFile) ? "Mẫu mặc định" : item.ReportFile;
            string actionText;
            if (isPrint) actionText = $"In báo cáo: {fileName}";
            else if (isExcel) actionText = $"Xuất Excel: {fileName}";
            else if (isPdf) actionText = $"Xuất PDF: {fileName}";
            else actionText = $"{item.OutputMode}: {fileName}";

            Rectangle titleRect = new Rectangle(textX, bounds.Top + 13, textWidth, 20);
            TextRenderer.DrawText(g, actionText, ItemTitleFont, titleRect, TextPrimary, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);

            // Draw User & Time Text
            int subY = bounds.Top + 37;
            
            // Draw small user icon
            Bitmap userIcon = GetIconBitmap(IconChar.User, TextMuted, 13);
            if (userIcon != null)
            {
                g.DrawImage(userIcon, textX, subY + 2);
            }
            
            // UserID and EmpID are shown as "admin (NV01)" when both are present and differ
            // ignoring case. Only one is shown when the other is missing or they are equal, and
            // "Hệ thống" is shown when both are blank.
            string userText = !string.IsNullOrWhiteSpace(item.UserID) 
                ? (!string.IsNullOrWhiteSpace(item.EmpID) && !string.Equals(item.UserID, item.EmpID, StringComparison.OrdinalIgnoreCase) 
                    ? $"{item.UserID} ({item.EmpID})" 
                    : item.UserID) 
                : (!string.IsNullOrWhiteSpace(item.EmpID) ? item.EmpID : "Hệ thống");

            string timeText = item.NgayGio.HasValue ? item.NgayGio.Value.ToString("dd/MM/yyyy HH:mm:ss") : "";
            // With no timestamp, the bullet separator is dropped and only the user text remains.
            string subText = string.IsNullOrWhiteSpace(timeText) ? userText : $"{userText}   •   {timeText}";
            
            // The 18 px offset leaves room for the 13 px user icon drawn at textX.
            Rectangle subRect = new Rectangle(textX + 18, subY, textWidth - 18, 18);
            TextRenderer.DrawText(g, subText, ItemSubFont, subRect, TextMuted, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);

            // Add precise bottom separator line
            g.SmoothingMode = SmoothingMode.None;
            // The separator runs on the row's last pixel line, from the text column to 16 px
            // before the right edge, so it does not pass under the circle.
            g.DrawLine(SeparatorPen, textX, bounds.Bottom - 1, bounds.Right - 16, bounds.Bottom - 1);
        }

        /// <summary>
        /// The rectangle check means a point in the empty space below the last row yields -1, not
        /// the index IndexFromPoint reports.
        /// </summary>
        private int GetItemIndexAtPoint(Point pt)
        {
            int index = historyList.IndexFromPoint(pt);
            if (index >= 0 && index < historyList.Items.Count)
            {
                Rectangle rect = historyList.GetItemRectangle(index);
                if (rect.Contains(pt)) return index;
            }
            return -1;
        }

        private void HistoryList_MouseMove(object sender, MouseEventArgs e)
        {
            int newHoverIndex = GetItemIndexAtPoint(e.Location);
            // Only a change of hovered row triggers work, and only the old and new row rectangles
            // are invalidated, not the whole list.
            if (newHoverIndex != hoveredItemIndex)
            {
                int oldHover = hoveredItemIndex;
                hoveredItemIndex = newHoverIndex;

                if (oldHover >= 0 && oldHover < historyList.Items.Count)
                {
                    // GetItemRectangle may throw if the items changed since the index was stored.
                    // The repaint is then skipped.
                    try { historyList.Invalidate(historyList.GetItemRectangle(oldHover)); } catch { }
                }
                if (hoveredItemIndex >= 0 && hoveredItemIndex < historyList.Items.Count)
                {
                    try { historyList.Invalidate(historyList.GetItemRectangle(hoveredItemIndex)); } catch { }
                }
            }
        }

        private void HistoryList_MouseLeave(object sender, EventArgs e)
        {
            // Clears the hover highlight when the pointer leaves the list.
            if (hoveredItemIndex != -1)
            {
                int oldHover = hoveredItemIndex;
                hoveredItemIndex = -1;
                if (oldHover >= 0 && oldHover < historyList.Items.Count)
                {
                    try { historyList.Invalidate(historyList.GetItemRectangle(oldHover)); } catch { }
                }
            }
        }

        /// <summary>
        /// Disposes the currently bound history table with the form. Stale tables were already
        /// disposed in LoadHistory.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                history?.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        private Panel pnlContainer;
        /// <summary>
        /// The list and the grid both dock-fill the same panel. UpdateViewMode picks which one
        /// shows through Visible and BringToFront.
        /// </summary>
        private ReportHistoryForm.HistoryListBox historyList;
        private FlatGrid historyGrid;
        private Label statusLabel;
        private IContainer components = null;

        /// <summary>
        /// AutoScaleMode.None keeps the pixel sizes below, and those in the drawing code, unscaled.
        /// The grid starts hidden so the list view is shown first.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlContainer = new Panel();
            this.historyList = new ReportHistoryForm.HistoryListBox();
            this.historyGrid = new FlatGrid();
            this.statusLabel = new Label();
            this.pnlContainer.SuspendLayout();
            this.SuspendLayout();

            // pnlContainer
            this.pnlContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlContainer.Controls.Add(this.historyList);
            this.pnlContainer.Controls.Add(this.historyGrid);
            this.pnlContainer.Location = new Point(20, 60);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new Size(810, 420);
            this.pnlContainer.TabIndex = 0;

            // historyList
            this.historyList.BackColor = Color.White;
            this.historyList.BorderStyle = BorderStyle.None;
            this.historyList.Dock = DockStyle.Fill;
            this.historyList.DrawMode = DrawMode.OwnerDrawVariable;
            this.historyList.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.historyList.FormattingEnabled = true;
            this.historyList.IntegralHeight = false;
            this.historyList.ItemHeight = 68;
            this.historyList.Location = new Point(0, 0);
            this.historyList.Name = "historyList";
            this.historyList.Size = new Size(810, 420);
            this.historyList.TabIndex = 0;
            this.historyList.DrawItem += new DrawItemEventHandler(this.HistoryList_DrawItem);
            this.historyList.MeasureItem += new MeasureItemEventHandler(this.HistoryList_MeasureItem);
            this.historyList.MouseMove += new MouseEventHandler(this.HistoryList_MouseMove);
            this.historyList.MouseLeave += new EventHandler(this.HistoryList_MouseLeave);

            // historyGrid
            this.historyGrid.Dock = DockStyle.Fill;
            this.historyGrid.Location = new Point(0, 0);
            this.historyGrid.Name = "historyGrid";
            this.historyGrid.Size = new Size(810, 420);
            this.historyGrid.TabIndex = 1;
            this.historyGrid.Visible = false;

            // statusLabel
            this.statusLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.statusLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.statusLabel.ForeColor = Color.FromArgb(107, 114, 128);
            this.statusLabel.Location = new Point(20, 490);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(810, 24);
            this.statusLabel.TabIndex = 1;

            // ReportHistoryForm
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(850, 530);
            this.Controls.Add(this.pnlContainer);
            this.Controls.Add(this.statusLabel);
            this.MinimumSize = new Size(650, 400);
            this.Name = "ReportHistoryForm";
            this.Text = "Lịch sử in / xuất";
            this.pnlContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
