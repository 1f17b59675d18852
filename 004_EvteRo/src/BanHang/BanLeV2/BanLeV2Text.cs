using System.Globalization;
using System.Text;

namespace EvteRo.BanHang.BanLeV2
{
  internal static class BanLeV2Text
  {
    // Bỏ dấu tiếng Việt và chuyển về chữ thường để so khớp khi tìm kiếm.
    public static string Normalize(string text)
    {
      if (string.IsNullOrEmpty(text)) return string.Empty;
      // đ and Đ do not decompose under FormD, so they are mapped first. FormD then splits the
      // other accented letters into base plus mark, and the marks are dropped.
      var value = text.Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD);
      var builder = new System.Text.StringBuilder(value.Length);
      foreach (var ch in value)
      {
        if (CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark)
          builder.Append(char.ToLowerInvariant(ch));
      }
      return builder.ToString();
    }
  }
}
