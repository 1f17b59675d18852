using System.Collections.Concurrent;
using System.Drawing;
using FontAwesome.Sharp;
using IconType = FontAwesome.Sharp.IconChar;

namespace EvteRo.BanHang.BanLeV2
{
  internal static class BanLeIcons
  {
    private static readonly ConcurrentDictionary<string, Bitmap> cache = new ConcurrentDictionary<string, Bitmap>();

    // Bitmap dùng chung theo icon|màu|size, không dispose: control chỉ giữ tham chiếu.
    public static Bitmap Get(IconType icon, System.Drawing.Color color, int size)
    {
      // One entry per icon, ARGB and size. The same icon at two sizes makes two bitmaps, and
      // entries are never removed.
      return cache.GetOrAdd($"{icon}|{color.ToArgb()}|{size}", _ => icon.ToBitmap(color, size));
    }
  }
}
