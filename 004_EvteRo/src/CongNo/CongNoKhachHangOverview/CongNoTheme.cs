using System.Drawing;
using System.Drawing.Drawing2D;
using PrineVo;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    /// <summary>
    /// Palette + hàm vẽ dùng chung của báo cáo Công Nợ Khách Hàng — mọi màu,
    /// định dạng tiền và hình vẽ đều lấy từ PrineVo.SydaraTheme.
    /// </summary>
    internal static class CongNoTheme
    {
        // ---- token lấy từ SydaraTheme ----
        public static Color Success => SydaraTheme.Success;
        public static Color Danger => SydaraTheme.Danger;
        public static Color Warning => SydaraTheme.Warning;
        public static Color Text => SydaraTheme.Text;
        public static Color TextSecondary => SydaraTheme.TextSecondary;
        public static Color TextMuted => SydaraTheme.TextMuted;
        public static Color Border => SydaraTheme.Border;
        public static Color Background => SydaraTheme.Background;
        public static Color Surface => SydaraTheme.Surface;

        // ---- màu thương hiệu ----
        public static Color Primary => SydaraTheme.Primary;
        public static Color PrimarySoft => SydaraTheme.PrimarySoft;
        public static Color PrimaryBorder => SydaraTheme.PrimaryBorder;

        /// <summary>Tint hóa một màu thành màu nền nhạt.</summary>
        public static Color Tint(Color color, double opacity) => SydaraTheme.Tint(color, opacity);

        /// <summary>
        /// Alpha defaults to 255, giving a fully opaque WPF colour unless the caller passes a lower
        /// value.
        /// </summary>
        public static System.Windows.Media.Color ToWpf(Color color, byte alpha = 255) => SydaraTheme.ToWpf(color, alpha);

        /// <summary>
        /// Overdue and still-owing share the danger colour, so only StatusText tells them apart;
        /// unposted and any unlisted status both get the muted colour.
        /// </summary>
        public static Color StatusColor(CongNoTrangThai trangThai)
        {
            switch (trangThai)
            {
                case CongNoTrangThai.DaThuDu: return Success;
                case CongNoTrangThai.QuaHan: return Danger;
                case CongNoTrangThai.ConNo: return Danger;
                case CongNoTrangThai.ChuaGhiSo: return TextMuted;
                default: return TextMuted;
            }
        }

        public static string StatusText(CongNoTrangThai trangThai)
        {
            switch (trangThai)
            {
                case CongNoTrangThai.DaThuDu: return "Đã thu đủ";
                case CongNoTrangThai.QuaHan: return "Quá hạn";
                case CongNoTrangThai.ConNo: return "Còn nợ";
                case CongNoTrangThai.ChuaGhiSo: return "Chưa ghi sổ";
                // An unlisted status yields an empty label, not a placeholder.
                default: return string.Empty;
            }
        }

        public static Color KindColor(CongNoVoucherKind kind)
        {
            switch (kind)
            {
                case CongNoVoucherKind.PhieuThu: return Success;  // thu vào
                case CongNoVoucherKind.PhieuChi: return Warning;  // chi ra
                case CongNoVoucherKind.GiamTru: return Warning;   // giảm trừ là điều chỉnh
                // Every kind not listed above falls here, including HoaDon and DieuChinhTang, so
                // both render in the primary colour.
                default: return Primary;                          // hóa đơn phát sinh
            }
        }

        /// <summary>Giá tiền theo SydaraTheme.Money.</summary>
        public static string Money(decimal value) => SydaraTheme.Money(value);
        /// <summary>
        /// Both overloads go through SydaraTheme.Money, so decimal and double amounts format the
        /// same way.
        /// </summary>
        public static string Money(double value) => SydaraTheme.Money(value);

        public static GraphicsPath RoundedRect(Rectangle bounds, int radius) => SydaraTheme.RoundedRect(bounds, radius);

        /// <summary>Chip viên pill vẽ bằng SydaraTheme.DrawBadge.</summary>
        public static void DrawBadge(Graphics g, Rectangle bounds, string text, Color color, Font font)
        {
            SydaraTheme.DrawBadge(g, bounds, text, color, font);
        }
    }
}
