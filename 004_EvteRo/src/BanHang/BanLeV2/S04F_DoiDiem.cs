/*
 * Lets the cashier choose how many loyalty points a member card redeems against the bill. The
 * data-row constructor works out the points held, the minimum, the money value per point and a
 * cap, then fills the number box and calls UpdatePreview. Every later edit of the box runs that
 * preview again. OnOk checks the whole-number entry and only then sets SoDiem and SoTien, while
 * the remove button returns both as zero with an OK result.
 */
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TalriRo;
using static PrineVo.Views;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>Hộp chọn số điểm đổi cho KH thân thiết.</summary>
    internal partial class S04F_DoiDiem : BanLeDialog
    {
        private readonly double diemCo;
        private readonly double diemToiThieu;
        private readonly double heSo;   // tiền tương ứng 1 điểm
        private double maxDiem;
        private readonly string tenThe = string.Empty;

        /// <summary>Số điểm đổi (= 0 khi bỏ đổi điểm).</summary>
        public double SoDiem { get; private set; }
        /// <summary>Số tiền được giảm tương ứng.</summary>
        public double SoTien { get; private set; }

        public S04F_DoiDiem()
        {
            InitializeComponent();
        }

        public S04F_DoiDiem(DataRow vip, double tongCanThanhToan, double diemDangDoi) : this()
        {
            tenThe = string.Concat(CoreCols.GetString("TenKH", vip), "  ·  ", CoreCols.GetString("MaThe", vip));
            diemCo = CoreCols.GetDouble("DiemTichLuy", vip) + CoreCols.GetDouble("SoDiemMacDinh", vip);
            diemToiThieu = Math.Max(0, CoreCols.GetDouble("DiemQuyDoiMD", vip));
            double hsLv = CoreCols.GetDouble("HeSoQuyDoiTien", vip);
            if (hsLv <= 0)
            {
                // A rate that is not positive falls back to HeSoQuyDoiTienLoai, and after that to
                // HeSoQuyDoiDiem clamped at zero.
                hsLv = CoreCols.GetDouble("HeSoQuyDoiTienLoai", vip);
            }
            heSo = hsLv > 0 ? hsLv : Math.Max(0, CoreCols.GetDouble("HeSoQuyDoiDiem", vip));

            double tran = Math.Max(0, tongCanThanhToan);
            // The cap is whole points within both the balance and the bill: balance 250, bill
            // 120000 and rate 1000 give floor(min(250, 120)) = 120. A rate that is not positive
            // makes the cap 0.
            double diemCap = heSo <= 0 ? 0 : Math.Floor(Math.Min(diemCo, tran / heSo));
            maxDiem = Math.Max(0, diemCap);

            // Points already applied are clamped into 0..maxDiem, so a reopened dialog never
            // starts above the current cap.
            numDiem.NumValue = Math.Min(maxDiem, Math.Max(diemDangDoi, 0));
            lblTran.Text = BanLeTheme.Money(tran);
            BtnOk.Text = diemDangDoi > 0 ? "Cập nhật" : "Đổi điểm";
            btnBoDoiDiem.Visible = diemDangDoi > 0;

            BanLeUI.StyleButton(btnMax);
            BanLeUI.StyleButton(btnBoDoiDiem, false, BanLeTheme.Danger);
            UpdatePreview();
        }

        private void pnlInfo_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle rect = new Rectangle(0, 4, pnlInfo.Width - 1, pnlInfo.Height - 10);
            using (GraphicsPath p = BanLeTheme.RoundedRect(rect, 8))
            using (SolidBrush b = new SolidBrush(BanLeTheme.Tint(Gold, 0.08)))
            {
                g.FillPath(b, p);
            }
            // The icon is centred vertically: a 96-pixel panel gives an 86-pixel rect, so the icon
            // is drawn at y = 4 + 28 = 32.
            g.DrawImage(BanLeIcons.Get(IconChar.Crown, Gold, 30), 16, rect.Y + (rect.Height - 30) / 2);

            TextRenderer.DrawText(g, tenThe, BanLeTheme.Bold,
                new Point(60, rect.Y + 12), BanLeTheme.Text);
            TextRenderer.DrawText(g, "Điểm hiện có: " + BanLeTheme.Number(diemCo) + " điểm", BanLeTheme.Title,
                new Point(60, rect.Y + 36), BanLeTheme.Primary);
            TextRenderer.DrawText(g, "1 điểm = " + BanLeTheme.Money(heSo)
                                     + "  ·  tối thiểu " + BanLeTheme.Number(diemToiThieu) + " điểm", BanLeTheme.Small,
                new Point(60, rect.Y + 62), BanLeTheme.TextMuted);
        }

        private void numDiem_ValueChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        private void btnMax_Click(object sender, EventArgs e)
        {
            numDiem.NumValue = maxDiem;
        }

        private void btnBoDoiDiem_Click(object sender, EventArgs e)
        {
            // Zero points and money with an OK result tell the caller the exchange is dropped;
            // this handler runs none of OnOk's checks itself.
            SoDiem = 0;
            SoTien = 0;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void S04F_DoiDiem_Shown(object sender, EventArgs e)
        {
            numDiem.Select();
        }

        /// <summary>
        /// The entry is floored and clamped at zero, so 12.7 counts as 12 and a negative value as
        /// 0.
        /// </summary>
        private double SoDiemNhap { get { return Math.Max(0, Math.Floor(numDiem.NumValue)); } }

        private void UpdatePreview()
        {
            double d = SoDiemNhap;
            lblTien.Text = "- " + BanLeTheme.Money(NumUtils.RoundSoTien(d * heSo));
            lblConLai.Text = BanLeTheme.Number(diemCo - d) + " điểm";
        }

        /// <summary>
        /// The checks run in this order: cap, rate, minimum, balance. A zero entry skips the
        /// minimum check. When the rate is not positive, maxDiem is 0, so a positive entry fails
        /// the first check.
        /// </summary>
        protected override bool OnOk()
        {
            double d = SoDiemNhap;
            if (d > maxDiem)
            {
                Msg.Warning("Đổi tối đa " + BanLeTheme.Number(maxDiem) + " điểm (theo điểm hiện có và số tiền cần thanh toán).");
                return false;
            }
            if (heSo <= 0)
            {
                Msg.Warning("Thẻ chưa khai báo hệ số quy đổi điểm ra tiền.");
                return false;
            }
            if (d > 0 && d < diemToiThieu)
            {
                Msg.Warning("Cần đổi tối thiểu " + BanLeTheme.Number(diemToiThieu) + " điểm.");
                return false;
            }
            if (d > diemCo)
            {
                Msg.Warning("Bạn không đủ điểm để quy đổi.");
                return false;
            }
            SoDiem = d;
            // The money uses the same rounding as the preview, so the shown discount matches the
            // returned one.
            SoTien = NumUtils.RoundSoTien(d * heSo);
            return true;
        }
    }
}
