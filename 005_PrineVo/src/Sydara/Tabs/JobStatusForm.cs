/*
 * Shows a dialog that lists the rows of the job schedule table, each drawn as a card in an
 * owner-drawn list box. LoadRowsAsync runs the query on a pool thread and turns each DataRow into
 * a JobStatusItem whose display strings are all built in its constructor. It then rebuilds the
 * list on the UI thread. StatusItem placeholders stand in for the loading, empty and error states.
 * StatusListBox_DrawItem picks a painter by item type, and the mouse handlers keep hoveredIndex,
 * which the painter reads to highlight the row under the cursor; a left click on the error
 * placeholder reloads. Loading starts when the form is shown, and again from the refresh button,
 * the context menu or F5.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using FontAwesome.Sharp;
using MetroFramework.Forms;
using NLog;

namespace Sydara.Tabs
{
    /// <summary>
    /// Form hiển thị trạng thái của các công việc chạy ngầm
    /// </summary>
    internal sealed class JobStatusForm : MetroForm
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static fonts, pens, brushes and colours are shared by all instances and by the static
        /// draw helpers, so painting reuses them instead of building them for each row.
        /// </summary>
        private static readonly Font TitleFont = new Font("Segoe UI", 10F, FontStyle.Bold);
        private static readonly Font SubFont = new Font("Segoe UI", 9F, FontStyle.Regular);
        private static readonly Font BadgeFont = new Font("Segoe UI", 9F, FontStyle.Regular);
        private static readonly Font StatusFont = new Font("Segoe UI", 10F, FontStyle.Regular);

        private static readonly Pen BorderPen = new Pen(Color.FromArgb(229, 231, 235), 1f);
        private static readonly Pen SeparatorPen = new Pen(Color.FromArgb(243, 244, 246), 1f);
        private static readonly SolidBrush WhiteBrush = new SolidBrush(Color.White);
        private static readonly SolidBrush HoverBrush = new SolidBrush(Color.FromArgb(249, 250, 251));
        private static readonly Color TextPrimary = Color.FromArgb(31, 41, 55);
        private static readonly Color TextMuted = Color.FromArgb(107, 114, 128);
        private static readonly Color ColorRed = Color.FromArgb(239, 68, 68);

        /// <summary>
        /// The key holds the colour as an ARGB int rather than a Color, so equal colours built in
        /// different ways (named versus FromArgb) hit the same entry.
        /// </summary>
        private static readonly Dictionary<(IconChar, int, int), Bitmap> IconCache = new Dictionary<(IconChar, int, int), Bitmap>();
        /// <summary>
        /// Returns the cached bitmap for this icon, colour and size, rendering and storing it on a
        /// miss. For example, DrawJobItem asks for Check at 18 px in one green and at 12 px in
        /// another, which makes two separate entries.
        /// </summary>
        private static Bitmap GetIconBitmap(IconChar icon, Color color, int size)
        {
            var key = (icon, color.ToArgb(), size);
            // A stored null counts as a miss, so that key is rendered again on the next request.
            if (!IconCache.TryGetValue(key, out var bmp) || bmp == null)
            {
                bmp = FontAwesome.Sharp.FormsIconHelper.ToBitmap(
                    icon,
                    color,
                    size,
                    0,
                    FlipOrientation.Normal);
                IconCache[key] = bmp;
            }
            return bmp;
        }

        /// <summary>
        /// Holds a snapshot of one schedule row: every string the card or clipboard needs is
        /// computed once here, and the DataRow itself is not kept.
        /// </summary>
        internal sealed class JobStatusItem
        {
            public string JobKey { get; }
            public string RunStatus { get; }
            public string FriendlyTitle { get; }
            public string Subtitle { get; }
            public string Detail { get; }
            public string CopyText { get; }
            public bool IsSuccess { get; }

            /// <summary>
            /// The row must have every column named below. IsEnabled, SuccessCount and FailureCount
            /// are converted without a DBNull check, so a null there throws out of the background
            /// task and into LoadRowsAsync's catch block.
            /// </summary>
            public JobStatusItem(DataRow row)
            {
                JobKey = GetText(row, "JobKey");

                string scheduleType = GetText(row, "ScheduleType");
                string scheduleExpression = GetText(row, "ScheduleExpression");
                // RunLimit is trimmed and matched case-insensitively: " daily " gives the
                // once-a-day text, and empty or "None" gives the on-schedule text. Any other value
                // is shown verbatim after the invalid prefix.
                string runLimit = GetText(row, "RunLimit").Trim();
                string limitDesc = string.Equals(runLimit, "Daily", StringComparison.OrdinalIgnoreCase) ? "tối đa 1 lần/ngày" :
                                   string.Equals(runLimit, "Yearly", StringComparison.OrdinalIgnoreCase) ? "tối đa 1 lần/năm" :
                                   string.IsNullOrEmpty(runLimit) || string.Equals(runLimit, "None", StringComparison.OrdinalIgnoreCase) ? "theo lịch" :
                                   "không hợp lệ: " + runLimit;
                
                bool isEnabled = Convert.ToBoolean(row["IsEnabled"]);
                string lastRunStatus = GetText(row, "LastRunStatus");
                DateTime? lastRun = ToLocalTime(row["LastRunUtc"]);
                DateTime? lastFinished = ToLocalTime(row["LastRunFinishedUtc"]);
                DateTime? nextRun = ToLocalTime(row["NextRunUtc"]);
                string clientId = GetText(row, "LastRunClientId");
                string clientName = GetText(row, "LastRunClientName");
                long successCount = Convert.ToInt64(row["SuccessCount"]);
                long failureCount = Convert.ToInt64(row["FailureCount"]);

                // A disabled job shows the disabled text whatever its last status was. Status
                // matching is exact and case-sensitive, unlike RunLimit, so "success" lands in the
                // invalid-status branch.
                RunStatus = !isEnabled ? "Đã tắt"
                    : lastRunStatus == "Running" ? "Đang chạy"
                    : lastRunStatus == "Success" ? "Đã chạy"
                    : lastRunStatus == "Failed" ? "Chạy lỗi"
                    : string.IsNullOrEmpty(lastRunStatus) ? "Chưa chạy"
                    : "Trạng thái không hợp lệ: " + lastRunStatus;

                // IsSuccess picks the green check over the amber clock in DrawJobItem, so a
                // disabled job whose last run succeeded is still drawn amber.
                IsSuccess = isEnabled && lastRunStatus == "Success";
                // A blank key uses the generic title and never reaches GetDisplayName.
                FriendlyTitle = string.IsNullOrWhiteSpace(JobKey) ? "Công việc hệ thống" : PrineVo.JobDefinitions.GetDisplayName(JobKey);
                // An empty client name shows the same "Chưa có" placeholder that FormatTime uses
                // for a missing time.
                Subtitle = "Lần chạy: " + FormatTime(lastRun) + "   •   Máy: " + (string.IsNullOrEmpty(clientName) ? "Chưa có" : clientName);
                Detail = string.Format("Giới hạn: {0}   •   Tiếp theo: {1}   •   Lịch: {2}   •   Thành công/lỗi: {3}/{4}",
                    limitDesc, FormatTime(nextRun), scheduleType + " " + scheduleExpression, successCount, failureCount);

                // The clipboard text joins the card's fields with " | " on one line, and adds the
                // finish time and client ID, which the card does not draw.
                CopyText = FriendlyTitle + " | Mã: " + JobKey + " | " + RunStatus + " | " + Subtitle + " | Kết thúc: " + FormatTime(lastFinished) + " | Client ID: " + clientId + " | " + Detail;
            }

            /// <summary>
            /// Maps DBNull to an empty string so the IsNullOrEmpty checks above treat a missing
            /// value as absent. An unknown column name throws from the indexer.
            /// </summary>
            private static string GetText(DataRow row, string column)
            {
                return row[column] == DBNull.Value ? string.Empty : Convert.ToString(row[column]);
            }

            /// <summary>
            /// The stored value is stamped as UTC whatever Kind the reader gave it. ToLocalTime
            /// leaves a Local-kind value unchanged, so without the stamp such a value would skip
            /// the conversion.
            /// </summary>
            private static DateTime? ToLocalTime(object value)
            {
                if (value == DBNull.Value) return null;
                return DateTime.SpecifyKind(Convert.ToDateTime(value), DateTimeKind.Utc).ToLocalTime();
            }

            /// <summary>
            /// The "/" in the custom format is the current culture's date separator, and HH is
            /// 24-hour. A null gives the "Chưa có" placeholder.
            /// </summary>
            private static string FormatTime(DateTime? value)
            {
                return value.HasValue ? value.Value.ToString("dd/MM/yyyy HH:mm") : "Chưa có";
            }
        }

        /// <summary>
        /// A placeholder row for the loading, empty and error states; IsError makes it red, gives
        /// it a hand cursor and makes a left click retry the load.
        /// </summary>
        internal sealed class StatusItem
        {
            public string Text { get; }
            public IconChar Icon { get; }
            public bool IsError { get; }

            public StatusItem(string text, IconChar icon, bool isError = false)
            {
                Text = text;
                Icon = icon;
                IsError = isError;
            }
        }

        /// <summary>
        /// A fixed-height owner-draw list box. IntegralHeight is off so the docked control fills
        /// its panel exactly instead of snapping to a whole number of rows.
        /// </summary>
        internal sealed class JobStatusListBox : ListBox
        {
            private const int WmEraseBkgnd = 0x0014;
            public JobStatusListBox()
            {
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
                this.BackColor = Color.White;
                BorderStyle = BorderStyle.None;
                DrawMode = DrawMode.OwnerDrawFixed;
                // Ninety-four pixels fits the three text lines that DrawJobItem places at offsets
                // 10, 35 and 59 (the last ends at 79), plus the separator on the bottom pixel.
                ItemHeight = 94;
                IntegralHeight = false;
            }
            /// <summary>
            /// Handles WM_ERASEBKGND itself: it fills the client area white through the DC passed
            /// in WParam and returns 1 to report the background as erased. The default erase is
            /// skipped, and double buffering then paints the rows.
            /// </summary>
            protected override void WndProc(ref Message message)
            {
                if (message.Msg == WmEraseBkgnd)
                {
                    using (Graphics g = Graphics.FromHdc(message.WParam))
                    {
                        g.FillRectangle(JobStatusForm.WhiteBrush, this.ClientRectangle);
                    }
                    message.Result = (IntPtr)1;
                    return;
                }
                base.WndProc(ref message);
            }
        }

        private readonly JobStatusListBox statusListBox;
        private readonly IconButton refreshButton;
        private readonly Label statusLabel;
        private readonly ContextMenuStrip itemContextMenu;

        /// <summary>
        /// Builds an outer two-row table: a card panel that takes the remaining height above a 40
        /// px bottom bar. The bar holds the status label and a 110 px refresh button.
        /// </summary>
        public JobStatusForm()
        {
            this.Text = "Trạng thái công việc";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(740, 480);
            MinimumSize = new Size(580, 340);
            Padding = new Padding(16, 60, 16, 16);
            AutoScaleMode = AutoScaleMode.Font;

            var cardPanel = new Panel
            {
                Dock = DockStyle.Fill,
                BackColor = Color.White,
                Padding = new Padding(1)
            };

            // The panel's Padding(1) keeps the list box off its edges, so this 1 px border stays
            // visible. The -1 keeps the right and bottom lines inside the client area.
            cardPanel.Paint += (s, e) =>
            {
                e.Graphics.DrawRectangle(BorderPen, 0, 0, cardPanel.Width - 1, cardPanel.Height - 1);
            };

            statusListBox = new JobStatusListBox
            {
                Dock = DockStyle.Fill
            };
            statusListBox.DrawItem += StatusListBox_DrawItem;
            statusListBox.MouseMove += StatusListBox_MouseMove;
            statusListBox.MouseLeave += StatusListBox_MouseLeave;
            statusListBox.MouseDown += StatusListBox_MouseDown;
            statusListBox.MouseClick += StatusListBox_MouseClick;
            cardPanel.Controls.Add(statusListBox);

            itemContextMenu = new ContextMenuStrip();
            // Copy acts on SelectedItem, which StatusListBox_MouseDown sets to the row under a
            // right-click before this menu opens.
            itemContextMenu.Items.Add(new ToolStripMenuItem("Sao chép thông tin công việc", null, (s, e) => CopySelectedInfo()));
            itemContextMenu.Items.Add(new ToolStripSeparator());
            itemContextMenu.Items.Add(new ToolStripMenuItem("Làm mới danh sách", null, async (s, e) => await LoadRowsAsync()));
            statusListBox.ContextMenuStrip = itemContextMenu;

            refreshButton = new IconButton
            {
                Text = " Làm mới",
                IconChar = IconChar.Rotate,
                IconSize = 14,
                IconColor = Color.FromArgb(55, 65, 81),
                ForeColor = Color.FromArgb(55, 65, 81),
                BackColor = Color.FromArgb(243, 244, 246),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                Dock = DockStyle.Fill,
                Height = 32,
                Cursor = Cursors.Hand
            };
            refreshButton.FlatAppearance.BorderSize = 1;
            refreshButton.FlatAppearance.BorderColor = Color.FromArgb(209, 213, 219);
            refreshButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 231, 235);
            // Exceptions thrown during the load are caught inside LoadRowsAsync, so this awaited
            // async handler does not throw into the message loop.
            refreshButton.Click += async (sender, args) => await LoadRowsAsync();

            statusLabel = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("Segoe UI", 9.25F, FontStyle.Regular),
                ForeColor = TextMuted
            };

            var bottomLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                RowCount = 1,
                Margin = new Padding(0, 8, 0, 0)
            };
            bottomLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            bottomLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            bottomLayout.Controls.Add(statusLabel, 0, 0);
            bottomLayout.Controls.Add(refreshButton, 1, 0);

            var layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                RowCount = 2
            };
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            layout.Controls.Add(cardPanel, 0, 0);
            layout.Controls.Add(bottomLayout, 0, 1);
            Controls.Add(layout);
        }

        /// <summary>
        /// Loading starts after the form is visible, so the spinner placeholder is seen while the
        /// query runs.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            await LoadRowsAsync();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F5 starts a reload without awaiting it, and returning true consumes the key. Escape
            // closes the form.
            if (keyData == Keys.F5) { LoadRowsAsync(); return true; }
            if (keyData == Keys.Escape) { Close(); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Steps: disable the button, replace the list with the spinner placeholder, then query on
        /// a pool thread. The continuation resumes on the UI thread through the captured WinForms
        /// context, so the list can be rebuilt directly. The list only ever holds StatusItem or
        /// JobStatusItem objects, which DrawItem and the mouse handlers rely on.
        /// </summary>
        private async Task LoadRowsAsync()
        {
            refreshButton.Enabled = false;
            statusLabel.Text = "Đang kiểm tra...";
            statusListBox.BeginUpdate();
            statusListBox.Items.Clear();
            statusListBox.Items.Add(new StatusItem("Đang kiểm tra trạng thái công việc...", IconChar.Spinner));
            statusListBox.EndUpdate();

            try
            {
                // Only the query and the row conversion run off the UI thread; no control is
                // touched inside this lambda.
                var items = await Task.Run(() =>
                {
                    var result = new List<JobStatusItem>();
                    using (DataTable table = PrineVo.Db.FetchTable(@"
SELECT JobKey, ScheduleType, ScheduleExpression, RunLimit, IsEnabled, NextRunUtc,
       LastRunUtc, LastRunFinishedUtc, LastRunClientId, LastRunClientName,
       LastRunStatus, SuccessCount, FailureCount
FROM dbo.sys_JobSchedule
ORDER BY JobKey"))
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            result.Add(new JobStatusItem(row));
                        }
                    }
                    return result;
                });

                // The form may have closed while the query ran. Returning here skips updating
                // disposed controls, and the finally block makes the same check before re-enabling
                // the button.
                if (IsDisposed || Disposing) return;

                statusListBox.BeginUpdate();
                statusListBox.Items.Clear();
                // An empty table shows a neutral placeholder, which gets the default cursor and
                // does nothing when clicked.
                if (items.Count == 0)
                {
                    statusListBox.Items.Add(new StatusItem("Không có công việc nào được ghi nhận.", IconChar.ListCheck));
                    statusLabel.Text = "Chưa có công việc nào được ghi nhận.";
                }
                else
                {
                    foreach (var item in items)
                        statusListBox.Items.Add(item);
                    statusLabel.Text = $"{items.Count} công việc  •  Cập nhật lúc {DateTime.Now:HH:mm:ss}";
                }
                statusListBox.EndUpdate();
            }
            catch (Exception ex)
            {
                // Query errors and row-conversion errors from JobStatusItem both land here and
                // replace the list with the red placeholder, which a left click retries.
                logger.Error("Failed to load job status {0}", ex.Message, ex);
                if (!IsDisposed && !Disposing)
                {
                    statusListBox.BeginUpdate();
                    statusListBox.Items.Clear();
                    statusListBox.Items.Add(new StatusItem("Không thể tải trạng thái công việc. Nhấp vào đây để thử lại.", IconChar.CircleExclamation, true));
                    statusListBox.EndUpdate();
                    statusLabel.Text = "Không tải được trạng thái công việc.";
                }
            }
            finally
            {
                // Runs on every path, including the early return after disposal, so the button is
                // never left disabled on a live form.
                if (!IsDisposed && !Disposing) refreshButton.Enabled = true;
            }
        }

        private void StatusListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Skips an index of -1 and any index that is no longer valid because Items changed.
            if (e.Index < 0 || e.Index >= statusListBox.Items.Count) return;

            Graphics g = e.Graphics;
            object itemObj = statusListBox.Items[e.Index];
            Rectangle bounds = e.Bounds;

            if (itemObj is StatusItem status)
            {
                DrawStatusItem(g, bounds, status);
            }
            else if (itemObj is JobStatusItem item)
            {
                // Hover highlighting compares against hoveredIndex, which the mouse handlers keep
                // and repaint.
                DrawJobItem(g, bounds, item, e.Index == hoveredIndex);
            }
        }

        private static void DrawStatusItem(Graphics g, Rectangle bounds, StatusItem status)
        {
            g.FillRectangle(WhiteBrush, bounds);

            Color iconColor = status.IsError ? ColorRed : TextMuted;
            Bitmap bmp = GetIconBitmap(status.Icon, iconColor, 30);
            
            // In a 94 px row, topY is Top + 15, so the text rectangle spans Top + 51 to Top + 77.
            int topY = bounds.Top + (bounds.Height - 64) / 2;
            if (bmp != null)
            {
                int width = bmp.Width;
                int xLeft = bounds.Left + (bounds.Width - width) / 2;
                g.DrawImage(bmp, xLeft, topY);
            }

            Rectangle textRect = new Rectangle(bounds.Left + 16, topY + 36, bounds.Width - 32, 26);
            TextRenderer.DrawText(
                g,
                status.Text,
                StatusFont,
                textRect,
                iconColor,
                TextFormatFlags.HorizontalCenter |
                TextFormatFlags.SingleLine |
                TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Lays out a 40 px status circle 16 px from the left and a pill badge 16 px from the
        /// right, sized to the status text. The three text lines fill the space between them.
        /// </summary>
        private static void DrawJobItem(Graphics g, Rectangle bounds, JobStatusItem item, bool isHovered)
        {
            g.FillRectangle(isHovered ? HoverBrush : WhiteBrush, bounds);

            // Icon circle area
            int iconSize = 40;
            int xIcon = bounds.Left + 16;
            // (94 - 40) / 2 = 27, so the circle sits 27 px below the row top.
            int yIcon = bounds.Top + (bounds.Height - iconSize) / 2;
            Rectangle iconRect = new Rectangle(xIcon, yIcon, iconSize, iconSize);

            Color circleBgSolid = item.IsSuccess ? Color.FromArgb(236, 253, 245) : Color.FromArgb(254, 243, 199);
            Color circleBorderSolid = item.IsSuccess ? Color.FromArgb(16, 185, 129) : Color.FromArgb(245, 158, 11);
            Color faColor = item.IsSuccess ? Color.FromArgb(16, 185, 129) : Color.FromArgb(245, 158, 11);
            IconChar faIcon = item.IsSuccess ? IconChar.Check : IconChar.Clock ;

            // Antialiasing smooths the circle and the badge; it is turned off again before the
            // separator, so that line is drawn without it.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            
            // Fill
            using (var bgBrush = new SolidBrush(circleBgSolid))
            {
                g.FillEllipse(bgBrush, iconRect);
            }
            
            // Border
            using (var borderPen = new Pen(circleBorderSolid, 1.25f))
            {
                g.DrawEllipse(borderPen, iconRect);
            }
            
            // FontAwesome Icon
            Bitmap faBmp = GetIconBitmap(faIcon, faColor, 18);
            if (faBmp != null)
            {
                int iconLeft = iconRect.Left + (iconRect.Width - faBmp.Width) / 2;
                int iconTop = iconRect.Top + (iconRect.Height - faBmp.Height) / 2;
                g.DrawImage(faBmp, iconLeft, iconTop);
            }

            // Badge area (Run Status)
            Color badgeBgSolid = item.IsSuccess ? Color.FromArgb(236, 253, 245) : Color.FromArgb(254, 243, 199);
            Color badgeBorderSolid = item.IsSuccess ? Color.FromArgb(167, 243, 208) : Color.FromArgb(253, 230, 138);
            Color badgeTextColor = item.IsSuccess ? Color.FromArgb(5, 150, 105) : Color.FromArgb(180, 83, 9);
            IconChar badgeIcon = item.IsSuccess ? IconChar.Check : IconChar.Clock;

            Size textSize = TextRenderer.MeasureText(item.RunStatus, BadgeFont);
            // Width is the text width plus 28 px for the icon, gaps and padding. Text measuring 60
            // px gives an 88 px badge whose left edge is at Right - 104.
            int badgeW = textSize.Width + 28;
            int badgeH = 26;
            int badgeX = bounds.Right - 16 - badgeW;
            int badgeY = bounds.Top + (bounds.Height - badgeH) / 2;
            Rectangle badgeRect = new Rectangle(badgeX, badgeY, badgeW, badgeH);

            using (var badgeBgBrush = new SolidBrush(badgeBgSolid))
            using (var badgeBorderPen = new Pen(badgeBorderSolid, 1f))
            {
                // A radius of 13 on a 26 px tall badge makes the arc diameter equal the full
                // height, so both ends are semicircles.
                DrawRoundedRectangle(g, badgeBgBrush, badgeBorderPen, badgeRect, 13);
            }

            Bitmap badgeBmp = GetIconBitmap(badgeIcon, badgeTextColor, 12);
            int badgeIconX = badgeRect.Left + 8;
            if (badgeBmp != null)
            {
                int badgeIconY = badgeRect.Top + (badgeRect.Height - badgeBmp.Height) / 2;
                g.DrawImage(badgeBmp, badgeIconX, badgeIconY);
            }

            // Without an icon bitmap, the text starts where the icon would have been.
            int badgeTextX = badgeIconX + (badgeBmp != null ? badgeBmp.Width + 5 : 0);
            Rectangle badgeTextRect = new Rectangle(badgeTextX, badgeRect.Top, badgeRect.Right - badgeTextX - 6, badgeRect.Height);
            TextRenderer.DrawText(g, item.RunStatus, BadgeFont, badgeTextRect, badgeTextColor,
                TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

            // Text labels
            int textLeft = iconRect.Right + 14;
            int textRight = badgeRect.Left - 14;
            // The text column is kept at least 50 px wide even when a wide badge leaves less room.
            // Each line is cut with an ellipsis to that width.
            int textMaxWidth = Math.Max(50, textRight - textLeft);

            Rectangle titleRect = new Rectangle(textLeft, bounds.Top + 10, textMaxWidth, 22);
            TextRenderer.DrawText(g, item.FriendlyTitle, TitleFont, titleRect, TextPrimary,
                TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

            Rectangle subRect = new Rectangle(textLeft, bounds.Top + 35, textMaxWidth, 20);
            TextRenderer.DrawText(g, item.Subtitle, SubFont, subRect, TextMuted,
                TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

            Rectangle detailRect = new Rectangle(textLeft, bounds.Top + 59, textMaxWidth, 20);
            TextRenderer.DrawText(g, item.Detail, SubFont, detailRect, TextMuted,
                TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

            g.SmoothingMode = SmoothingMode.None;
            // Separator
            g.DrawLine(SeparatorPen, textLeft, bounds.Bottom - 1, bounds.Right - 16, bounds.Bottom - 1);
        }

        private static void DrawRoundedRectangle(Graphics g, Brush fillBrush, Pen borderPen, Rectangle bounds, int radius)
        {
            using (GraphicsPath path = CreateRoundedPath(bounds, radius))
            {
                if (fillBrush != null) g.FillPath(fillBrush, path);
                if (borderPen != null) g.DrawPath(borderPen, path);
            }
        }

        /// <summary>
        /// Adds the four corner arcs clockwise from the top-left (starting at 180°). The diameter
        /// is clamped to the rectangle's width and height so that arcs on a small rectangle cannot
        /// overlap.
        /// </summary>
        private static GraphicsPath CreateRoundedPath(Rectangle rect, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            int diameter = radius * 2;
            if (diameter > rect.Width) diameter = rect.Width;
            if (diameter > rect.Height) diameter = rect.Height;

            Rectangle arc = new Rectangle(rect.X, rect.Y, diameter, diameter);
            path.AddArc(arc, 180, 90);
            arc.X = rect.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = rect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = rect.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// -1 means no row is hovered. The mouse handlers write it and StatusListBox_DrawItem reads
        /// it.
        /// </summary>
        private int hoveredIndex = -1;

        /// <summary>
        /// IndexFromPoint is checked against GetItemRectangle, so blank space below the last row
        /// maps to -1 instead of to an item.
        /// </summary>
        private int GetItemIndexAtPoint(Point pt)
        {
            int index = statusListBox.IndexFromPoint(pt);
            if (index >= 0 && index < statusListBox.Items.Count)
            {
                Rectangle itemRect = statusListBox.GetItemRectangle(index);
                if (itemRect.Contains(pt))
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Acts only when the hovered row changes, invalidating just the old and new rectangles so
        /// at most two rows repaint. A hand cursor shows over job rows and over the error
        /// placeholder, the rows that the menu or a click act on.
        /// </summary>
        private void StatusListBox_MouseMove(object sender, MouseEventArgs e)
        {
            int index = GetItemIndexAtPoint(e.Location);
            if (index != hoveredIndex)
            {
                int oldHover = hoveredIndex;
                hoveredIndex = index;

                if (oldHover >= 0 && oldHover < statusListBox.Items.Count)
                {
                    try { statusListBox.Invalidate(statusListBox.GetItemRectangle(oldHover)); } catch { }
                }
                if (hoveredIndex >= 0 && hoveredIndex < statusListBox.Items.Count)
                {
                    try { statusListBox.Invalidate(statusListBox.GetItemRectangle(hoveredIndex)); } catch { }
                }

                if (index >= 0 && index < statusListBox.Items.Count)
                {
                    var itemObj = statusListBox.Items[index];
                    statusListBox.Cursor = (itemObj is JobStatusItem || (itemObj is StatusItem st && st.IsError))
                        ? Cursors.Hand
                        : Cursors.Default;
                }
                else
                {
                    statusListBox.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Clears the hover when the pointer leaves the list, so the last hovered row does not stay
        /// highlighted.
        /// </summary>
        private void StatusListBox_MouseLeave(object sender, EventArgs e)
        {
            if (hoveredIndex != -1)
            {
                int oldHover = hoveredIndex;
                hoveredIndex = -1;

                if (oldHover >= 0 && oldHover < statusListBox.Items.Count)
                {
                    try { statusListBox.Invalidate(statusListBox.GetItemRectangle(oldHover)); } catch { }
                }
                statusListBox.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A right-click on a row selects it before the context menu opens. A right-click on blank
        /// space keeps the previous selection.
        /// </summary>
        private void StatusListBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                int index = GetItemIndexAtPoint(e.Location);
                if (index >= 0 && index < statusListBox.Items.Count)
                {
                    statusListBox.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Only the error placeholder reacts to a left click, by reloading; other rows get only the
        /// list box's normal selection.
        /// </summary>
        private async void StatusListBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int index = GetItemIndexAtPoint(e.Location);
                if (index >= 0 && index < statusListBox.Items.Count)
                {
                    var itemObj = statusListBox.Items[index];
                    if (itemObj is StatusItem status && status.IsError)
                    {
                        await LoadRowsAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when nothing is selected or when the selection is a placeholder.
        /// </summary>
        private void CopySelectedInfo()
        {
            if (statusListBox.SelectedItem is JobStatusItem item)
            {
                string textToCopy = item.CopyText;
                Clipboard.SetText(textToCopy);
                statusLabel.Text = "Đã sao chép thông tin công việc vào bộ nhớ tạm.";
            }
        }


        /// <summary>
        /// Empties the list before the base close handling runs.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            statusListBox.Items.Clear();
            base.OnFormClosed(e);
        }
    }
}
