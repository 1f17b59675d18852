using System.Drawing.Drawing2D;

namespace EvteRo.BanHang.BanLeV2
{
  // Chuyển tiếp sang PrineVo.AdalineTheme (dùng chung, gọi trực tiếp).
  internal static class BanLeTheme
  {
    /// <summary>
    /// Every member reads AdalineTheme on each access, so a change to the shared theme shows on the
    /// next paint.
    /// </summary>
    public static System.Drawing.Font Regular => PrineVo.AdalineTheme.Regular;
    public static System.Drawing.Font Small => PrineVo.AdalineTheme.Small;
    public static System.Drawing.Font Bold => PrineVo.AdalineTheme.Bold;
    public static System.Drawing.Font Title => PrineVo.AdalineTheme.Title;
    public static System.Drawing.Font Big => PrineVo.AdalineTheme.Big;
    public static System.Drawing.Font Input => PrineVo.AdalineTheme.Input;

    public static System.Drawing.Color Primary => PrineVo.AdalineTheme.Primary;
    public static System.Drawing.Color PrimarySoft => PrineVo.AdalineTheme.PrimarySoft;
    public static System.Drawing.Color PrimaryBorder => PrineVo.AdalineTheme.PrimaryBorder;
    public static System.Drawing.Color Text => PrineVo.AdalineTheme.Text;
    public static System.Drawing.Color TextSecondary => PrineVo.AdalineTheme.TextSecondary;
    public static System.Drawing.Color TextMuted => PrineVo.AdalineTheme.TextMuted;
    public static System.Drawing.Color Border => PrineVo.AdalineTheme.Border;
    public static System.Drawing.Color Background => PrineVo.AdalineTheme.Background;
    public static System.Drawing.Color Surface => PrineVo.AdalineTheme.Surface;
    public static System.Drawing.Color Danger => PrineVo.AdalineTheme.Danger;
    public static System.Drawing.Color Success => PrineVo.AdalineTheme.Success;
    public static System.Drawing.Color Warning => PrineVo.AdalineTheme.Warning;

    public static System.Drawing.Color Tint(System.Drawing.Color color, double opacity) => PrineVo.AdalineTheme.Tint(color, opacity);

    public static string Money(double value) => PrineVo.AdalineTheme.Money(value);

    public static string Number(double value) => PrineVo.AdalineTheme.Number(value);

    public static GraphicsPath RoundedRect(System.Drawing.Rectangle bounds, int radius) => PrineVo.AdalineTheme.RoundedRect(bounds, radius);

    public static void DrawBadge(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, string text, System.Drawing.Color color, System.Drawing.Font font)
    {
      PrineVo.AdalineTheme.DrawBadge(g, bounds, text, color, font);
    }

    // Màu theo hạng thẻ khách hàng: vàng, bạc, VIP/kim cương = tím, còn lại = Primary.
    public static System.Drawing.Color TierColor(string loaiThe)
    {
      // Null counts as empty and gets Primary. Matching is a substring test on upper-cased text,
      // checked in order gold, silver, then VIP, so "VIP GOLD" gets the gold colour.
      var t = (loaiThe ?? string.Empty).ToUpperInvariant();
      if (t.Contains("GOLD") || t.Contains("VANG")) return System.Drawing.Color.FromArgb(217, 119, 6);
      if (t.Contains("SILVER") || t.Contains("BAC")) return System.Drawing.Color.FromArgb(100, 116, 139);
      if (t.Contains("VIP") || t.Contains("KIM") || t.Contains("DIAMOND")) return System.Drawing.Color.FromArgb(147, 51, 234);
      return Primary;
    }
  }

}
