/*
 * Builds the customer header strip for the debt report. It shows an initials avatar, the customer
 * name with an info link, and three info rows, with a right-docked date range picker and refresh
 * button. The constructor lays out all controls and then sets the default period. BindCustomer
 * fills the labels from a profile and repaints the avatar from the `initials` field. The name
 * label, the link, the picker and the refresh button only re-raise their clicks and changes as
 * CustomerInfoClicked, DateRangeChanged and RefreshClicked.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Forms;
using FontAwesome.Sharp;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    /// <summary>
    /// Header báo cáo: avatar ký tự, tên KH + link "Thông tin khách hàng",
    /// dòng mã/nhóm/MST · điện thoại · địa chỉ, và dải điều khiển bên phải:
    /// [Chọn ngày] [Làm mới].
    /// </summary>
    public class CongNoHeaderControl : UserControl
    {
        public CongNoHeaderControl()
        {
            // InitializeComponent must run first because it creates `dateRange`. The default then
            // runs from the first of the current month to today, so on the 17th of a month the
            // range is the 1st to the 17th.
            InitializeComponent();
            // kỳ báo cáo mặc định = đầu tháng → hôm nay
            dateRange.SetValue(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
            dateRange.SetEndValue(DateTime.Today);
        }

        /// <summary>Khoảng ngày đang chọn.</summary>
        public DateTime FromDate { get { return dateRange.Start.Date; } }
        public DateTime ToDate { get { return dateRange.End.Date; } }

        /// <summary>
        /// The handlers receive this control as sender and EventArgs.Empty, never any data. They
        /// read FromDate and ToDate or call their own code.
        /// </summary>
        public event EventHandler RefreshClicked;
        public event EventHandler DateRangeChanged;
        public event EventHandler CustomerInfoClicked;

        /// <summary>Trạng thái refresh/disable khi đang tải dữ liệu.</summary>
        public bool Busy
        {
            // Write-only. While true, the button is disabled so RefreshClicked cannot fire again,
            // and its icon shows a spinner. The date picker stays enabled.
            set
            {
                btnRefresh.Enabled = !value;
                btnRefresh.IconChar = value ? IconChar.Spinner : IconChar.Rotate;
            }
        }

        /// <summary>Đặt lại khoảng ngày hiển thị.</summary>
        public void SetDateRange(DateTime from, DateTime to)
        {
            // Both ends are truncated to the date before being passed to the picker.
            dateRange.SetValue(from.Date);
            dateRange.SetEndValue(to.Date);
        }

        // ---------------------------------------------------------------
        // UI
        // ---------------------------------------------------------------
        private Panel pnlAvatar;
        private Label lblCustomerName;
        private LinkLabel lnkCustomerInfo;
        private PictureBox picCode;
        private Label lblCode;
        private PictureBox picContact;
        private Label lblContact;
        private PictureBox picAddress;
        private Label lblAddress;
        private FlowLayoutPanel pnlActions;
        private SydaraDateRangePickerEditor dateRange;
        private IconButton btnRefresh;

        /// <summary>
        /// Painted by PnlAvatar_Paint. It stays "KH" until BindCustomer supplies a name.
        /// </summary>
        private string initials = "KH";

        /// <summary>
        /// Every control except `pnlActions` is placed at fixed pixel coordinates inside the
        /// 104-pixel-high header. `pnlActions` docks right and sizes itself to the picker and
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            Color linkColor = CongNoTheme.Primary;

            SuspendLayout();
            BackColor = CongNoTheme.Surface;
            Dock = DockStyle.Top;
            Height = 104;
            Padding = new Padding(16, 12, 16, 8);
            Font = new Font("Segoe UI", 9F);
            DoubleBuffered = true;

            pnlAvatar = new Panel { Location = new Point(16, 14), Size = new Size(60, 60) };
            pnlAvatar.Paint += PnlAvatar_Paint;

            lblCustomerName = new Label
            {
                Location = new Point(90, 10),
                AutoSize = true,
                Font = new Font("Segoe UI", 14F, FontStyle.Bold),
                ForeColor = CongNoTheme.Text,
                Text = "Khách hàng",
            };

            // Link "Thông tin khách hàng" (icon info).
            lnkCustomerInfo = new LinkLabel
            {
                AutoSize = true,
                Font = new Font("Segoe UI", 9F),
                Text = "Thông tin khách hàng",
                LinkColor = linkColor,
                ActiveLinkColor = linkColor,
                VisitedLinkColor = linkColor,
                LinkBehavior = LinkBehavior.HoverUnderline,
                Image = FormsIconHelper.ToBitmap(IconChar.CircleInfo, linkColor, 12),
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleLeft,
                Padding = new Padding(16, 0, 0, 0),
                Cursor = Cursors.Hand,
            };
            lnkCustomerInfo.LinkClicked += delegate { if (CustomerInfoClicked != null) CustomerInfoClicked(this, EventArgs.Empty); };
            // đặt link sát cuối tên mỗi khi tên đổi kích thước
            lblCustomerName.SizeChanged += delegate { PlaceCustomerLink(); };
            lblCustomerName.Cursor = Cursors.Hand;
            lblCustomerName.Click += delegate { if (CustomerInfoClicked != null) CustomerInfoClicked(this, EventArgs.Empty); };

            picCode = CreateInfoIcon(IconChar.IdCard, new Point(90, 44));
            lblCode = CreateInfoLabel(new Point(112, 42));
            picContact = CreateInfoIcon(IconChar.Phone, new Point(90, 64));
            lblContact = CreateInfoLabel(new Point(112, 62));
            picAddress = CreateInfoIcon(IconChar.LocationDot, new Point(90, 84));
            lblAddress = CreateInfoLabel(new Point(112, 82));

            dateRange = new SydaraDateRangePickerEditor
            {
                Size = new Size(360, 30),
                Margin = new Padding(0, 0, 8, 0),
            };
            dateRange.Label = "Chọn ngày";
            dateRange.DateChanged += delegate { if (DateRangeChanged != null) DateRangeChanged(this, EventArgs.Empty); };

            btnRefresh = CreateOutlineButton("Làm mới", IconChar.Rotate,
                CongNoTheme.Border, CongNoTheme.TextSecondary, linkColor, 100);
            btnRefresh.Click += delegate { if (RefreshClicked != null) RefreshClicked(this, EventArgs.Empty); };

            // 'Chọn ngày' nằm trái so với 'Làm mới', panel neo mép phải và co theo nội dung.
            pnlActions = new FlowLayoutPanel
            {
                Dock = DockStyle.Right,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                WrapContents = false,
                FlowDirection = FlowDirection.LeftToRight,
                BackColor = Color.Transparent,
                Padding = new Padding(0),
            };
            pnlActions.Controls.Add(dateRange);
            pnlActions.Controls.Add(btnRefresh);

            Controls.Add(pnlAvatar);
            Controls.Add(lblCustomerName);
            Controls.Add(lnkCustomerInfo);
            Controls.Add(picCode);
            Controls.Add(lblCode);
            Controls.Add(picContact);
            Controls.Add(lblContact);
            Controls.Add(picAddress);
            Controls.Add(lblAddress);
            Controls.Add(pnlActions);
            PlaceCustomerLink();
            ResumeLayout(false);
        }

        /// <summary>
        /// Example: a name with Right 250, Top 10 and Height 25, and a link of Height 15, puts the
        /// link at x 260 and y 10 + 5 + 1 = 16. The name label is AutoSize, so its SizeChanged
        /// handler re-runs this whenever the text changes width.
        /// </summary>
        private void PlaceCustomerLink()
        {
            lnkCustomerInfo.Location = new Point(lblCustomerName.Right + 10, lblCustomerName.Top + (lblCustomerName.Height - lnkCustomerInfo.Height) / 2 + 1);
        }

        /// <summary>
        /// Each call renders a new bitmap, and Dispose releases it.
        /// </summary>
        private static PictureBox CreateInfoIcon(IconChar icon, Point location)
        {
            return new PictureBox
            {
                Location = location,
                Size = new Size(16, 16),
                SizeMode = PictureBoxSizeMode.CenterImage,
                Image = FormsIconHelper.ToBitmap(icon, CongNoTheme.TextMuted, 13),
                BackColor = Color.Transparent,
            };
        }

        /// <summary>
        /// Starts with "—" so the row is not blank before BindCustomer runs.
        /// </summary>
        private static Label CreateInfoLabel(Point location)
        {
            return new Label
            {
                Location = location,
                AutoSize = true,
                Font = new Font("Segoe UI", 9.5F),
                ForeColor = CongNoTheme.TextSecondary,
                BackColor = Color.Transparent,
                Text = "—",
            };
        }

        /// <summary>
        /// Used only for the refresh button here.
        /// </summary>
        private static IconButton CreateOutlineButton(string text, IconChar icon, Color border, Color foreColor, Color iconColor, int width)
        {
            IconButton b = new IconButton
            {
                Size = new Size(width, 30),
                Margin = new Padding(0, 0, 8, 0),
                FlatStyle = FlatStyle.Flat,
                BackColor = CongNoTheme.Surface,
                ForeColor = foreColor,
                Font = new Font("Segoe UI", 9F),
                IconChar = icon,
                IconColor = iconColor,
                IconSize = 15,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleRight,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                Text = text,
                Cursor = Cursors.Hand,
            };
            b.FlatAppearance.BorderColor = border;
            b.FlatAppearance.MouseOverBackColor = CongNoTheme.PrimarySoft;
            return b;
        }

        // ---------------------------------------------------------------
        // Avatar: vòng tròn primary + chữ viết tắt, vẽ lại khi đổi KH (BindCustomer)
        // ---------------------------------------------------------------
        private void PnlAvatar_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // Width and height are reduced by 1 so the anti-aliased edge of the ellipse is not
            // clipped at the panel border.
            Rectangle circle = new Rectangle(0, 0, pnlAvatar.Width - 1, pnlAvatar.Height - 1);
            using (SolidBrush fill = new SolidBrush(CongNoTheme.Tint(CongNoTheme.Primary, 0.15)))
            using (SolidBrush text = new SolidBrush(CongNoTheme.Primary))
            using (Font font = new Font("Segoe UI", 16F, FontStyle.Bold))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                e.Graphics.FillEllipse(fill, circle);
                e.Graphics.DrawString(initials, font, text, new RectangleF(0, 0, circle.Width, circle.Height), format);
            }
        }

        /// <summary>
        /// A null profile is ignored and the previous customer stays on screen.
        /// `pnlAvatar.Invalidate` is needed because `initials` is a plain field that the panel does
        /// not watch.
        /// </summary>
        public void BindCustomer(CongNoCustomerProfile p)
        {
            if (p == null) return;
            // A blank TenKH falls back to MaKH. If both are blank, GetInitials gets no words and
            // returns "KH".
            string fullName = string.IsNullOrWhiteSpace(p.TenKH) ? p.MaKH : p.TenKH.Trim();
            initials = GetInitials(fullName);
            pnlAvatar.Invalidate();

            lblCustomerName.Text = p.MaKH + " - " + fullName;
            lblCode.Text = "Mã khách: " + p.MaKH + "   |   Nhóm: " + Dash(p.NhomKH) + "   |   Mã số thuế: " + Dash(p.MaSoThue);
            // The email part is added only when Email is not blank. A missing phone still shows as
            // "—".
            lblContact.Text = string.IsNullOrWhiteSpace(p.Email) ? Dash(p.DienThoai) : Dash(p.DienThoai) + "      ✉ " + p.Email;
            lblAddress.Text = Dash(p.DiaChi);
        }

        /// <summary>
        /// Splits on spaces with empty entries removed. Several words take the first letter of the
        /// last two, so "Nguyen Van An" gives "VA". One word gives its first two characters in
        /// upper case, so "abc" gives "AB".
        /// </summary>
        private static string GetInitials(string name)
        {
            string[] words = (name ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "KH";
            if (words.Length == 1) return words[0].Substring(0, Math.Min(2, words[0].Length)).ToUpper();
            return new string(System.Linq.Enumerable.Select(System.Linq.Enumerable.Skip(words, words.Length - 2), w => char.ToUpper(w[0])).ToArray());
        }

        /// <summary>
        /// Blank or whitespace values become "—", and anything else is trimmed.
        /// </summary>
        private static string Dash(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? "—" : value.Trim();
        }

        /// <summary>
        /// Releases the bitmaps built for the three info icons and the link.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                picCode?.Image?.Dispose();
                picContact?.Image?.Dispose();
                picAddress?.Image?.Dispose();
                lnkCustomerInfo?.Image?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
