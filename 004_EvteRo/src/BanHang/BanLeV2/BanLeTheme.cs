/*
 * Gives the retail screens one place to get fonts, colors, number formats and drawing helpers.
 * Every member but TierColor forwards to the shared SydaraTheme, so all screens use the same look.
 * TierColor is computed here from a customer card type name and falls back to Primary.
 */
using System.Drawing.Drawing2D;

namespace EvteRo.BanHang.BanLeV2
{
  // Chuyển tiếp sang PrineVo.SydaraTheme (dùng chung, gọi trực tiếp).
  internal static class BanLeTheme
  {
    /// <summary>
    /// Every member reads SydaraTheme on each access, so a change to the shared theme shows on the
    /// next paint.
    /// </summary>
    public static System.Drawing.Font Regular => PrineVo.SydaraTheme.Regular;
    public static System.Drawing.Font Small => PrineVo.SydaraTheme.Small;
    public static System.Drawing.Font Bold => PrineVo.SydaraTheme.Bold;
    public static System.Drawing.Font Title => PrineVo.SydaraTheme.Title;
    public static System.Drawing.Font Big => PrineVo.SydaraTheme.Big;
    public static System.Drawing.Font Input => PrineVo.SydaraTheme.Input;

    /// <summary>
    /// Colors forward in the same way as the fonts, so they are read again on each access.
    /// </summary>
    public static System.Drawing.Color Primary => PrineVo.SydaraTheme.Primary;
    public static System.Drawing.Color PrimarySoft => PrineVo.SydaraTheme.PrimarySoft;
    public static System.Drawing.Color PrimaryBorder => PrineVo.SydaraTheme.PrimaryBorder;
    public static System.Drawing.Color Text => PrineVo.SydaraTheme.Text;
    public static System.Drawing.Color TextSecondary => PrineVo.SydaraTheme.TextSecondary;
    public static System.Drawing.Color TextMuted => PrineVo.SydaraTheme.TextMuted;
    public static System.Drawing.Color Border => PrineVo.SydaraTheme.Border;
    public static System.Drawing.Color Background => PrineVo.SydaraTheme.Background;
    public static System.Drawing.Color Surface => PrineVo.SydaraTheme.Surface;
    public static System.Drawing.Color Danger => PrineVo.SydaraTheme.Danger;
    public static System.Drawing.Color Success => PrineVo.SydaraTheme.Success;
    public static System.Drawing.Color Warning => PrineVo.SydaraTheme.Warning;

    public static System.Drawing.Color Tint(System.Drawing.Color color, double opacity) => PrineVo.SydaraTheme.Tint(color, opacity);

    /// <summary>
    /// Money and Number give formatted text for display; the format comes from SydaraTheme.
    /// </summary>
    public static string Money(double value) => PrineVo.SydaraTheme.Money(value);

    public static string Number(double value) => PrineVo.SydaraTheme.Number(value);

    public static GraphicsPath RoundedRect(System.Drawing.Rectangle bounds, int radius) => PrineVo.SydaraTheme.RoundedRect(bounds, radius);

    public static void DrawBadge(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, string text, System.Drawing.Color color, System.Drawing.Font font)
    {
      PrineVo.SydaraTheme.DrawBadge(g, bounds, text, color, font);
    }

    // Màu theo hạng thẻ khách hàng: vàng, bạc, VIP/kim cương = tím, còn lại = Primary.
    public static System.Drawing.Color TierColor(string loaiThe)
    {
      // A null name becomes empty, and upper-casing makes matching ignore case, so "vang" and
      // "Gold" both match.
      var t = (loaiThe ?? string.Empty).ToUpperInvariant();
      // The checks run in order, so a name holding both "GOLD" and "VIP" gets the gold color;
      // matches are substrings, so any name containing "BAC" gets silver.
      if (t.Contains("GOLD") || t.Contains("VANG")) return System.Drawing.Color.FromArgb(217, 119, 6);
      if (t.Contains("SILVER") || t.Contains("BAC")) return System.Drawing.Color.FromArgb(100, 116, 139);
      if (t.Contains("VIP") || t.Contains("KIM") || t.Contains("DIAMOND")) return System.Drawing.Color.FromArgb(147, 51, 234);
      return Primary;
    }
  }

}
