/*
 * Makes product thumbnails without blocking the caller. Get returns a cached image or queues the
 * product code and returns null at once. A single background thread loads each queued code,
 * shrinks the picture, stores the result and runs the callbacks waiting for it. Draw paints a
 * thumbnail fitted and centered, or a placeholder icon when there is none.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using FontAwesome.Sharp;

namespace EvteRo.BanHang.BanLeV2
{
  // Ảnh hàng hóa thu nhỏ: mỗi mã nạp một lần trên một thread nền, callback báo khi xong.
  internal static class ProductImageCache
  {
    private static readonly ConcurrentDictionary<string, Image> cache = new ConcurrentDictionary<string, Image>(StringComparer.OrdinalIgnoreCase);
    private static readonly ConcurrentDictionary<string, ConcurrentQueue<Action>> pending = new ConcurrentDictionary<string, ConcurrentQueue<Action>>(StringComparer.OrdinalIgnoreCase);
    private static readonly BlockingCollection<string> queue = new BlockingCollection<string>();
    private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

    public const int ThumbSize = 160;

    static ProductImageCache()
    {
      // A background thread does not keep the process alive when the app exits.
      var thread = new Thread(Worker) { IsBackground = true, Name = "BanLeV2.ProductImage" };
      thread.Start();
    }

    // null = chưa có ảnh (đang nạp hoặc không có ảnh).
    public static Image Get(string maHang, Action onLoaded)
    {
      if (string.IsNullOrEmpty(maHang)) return null;
      // A null stored value is also a hit: a code already tried without an image returns null and
      // queues nothing more.
      if (cache.TryGetValue(maHang, out var image)) return image;

      // The pending entry's factory queues the code for the worker; later calls for the same code
      // only add callbacks.
      var callbacks = pending.GetOrAdd(maHang, _ => { queue.Add(maHang); return new ConcurrentQueue<Action>(); });
      // At most four callbacks are kept per code while it loads.
      if (onLoaded != null && callbacks.Count < 4) callbacks.Enqueue(onLoaded);
      return null;
    }

    private static void Worker()
    {
      foreach (var maHang in queue.GetConsumingEnumerable())
      {
        Image thumb = null;
        try
        {
          var path = PrineVo.AttachmentFactory.GetHangHoaPath(maHang, true);
          if (!string.IsNullOrEmpty(path))
          {
            using (var full = PrineVo.FileSyncs.LoadImage(path, null))
              if (full != null) thumb = MakeThumb(full);
          }
        }
        catch (Exception ex) { log.Warn("Load ảnh {0}: {1}", maHang, ex.Message); }

        // The result is cached even when null, so a missing or failed image is not loaded again.
        cache[maHang] = thumb;
        // Callbacks run on this worker thread, so a callback that touches controls must switch to
        // the UI thread itself; one failing callback does not stop the rest.
        if (pending.TryRemove(maHang, out var callbacks))
          while (callbacks.TryDequeue(out var callback)) try { callback(); } catch (Exception ex) { log.Warn("Callback ảnh {0}: {1}", maHang, ex.Message); }
      }
    }

    private static Image MakeThumb(Image full)
    {
      // The longer side is scaled to 160, including up-scaling of small pictures: 800x400 becomes
      // 160x80, and 80x40 becomes 160x80.
      double ratio = Math.Min((double)ThumbSize / full.Width, (double)ThumbSize / full.Height);
      // The minimum of 1 keeps very thin images valid; 1600x5 would otherwise give a height of 0.
      int w = Math.Max(1, (int)(full.Width * ratio)), h = Math.Max(1, (int)(full.Height * ratio));
      var thumb = new Bitmap(w, h);
      using (var gfx = Graphics.FromImage(thumb))
      {
        gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
        gfx.DrawImage(full, 0, 0, w, h);
      }
      return thumb;
    }

    public static void Draw(Graphics g, Image img, Rectangle bounds)
    {
      if (img == null)
      {
        using (var path = BanLeTheme.RoundedRect(bounds, 6))
        using (var b = new SolidBrush(BanLeTheme.Background)) g.FillPath(b, path);
        // The placeholder icon is a third of the shorter side, at least 12; 90x60 bounds give 20.
        var icon = BanLeIcons.Get(IconChar.Image, BanLeTheme.Border, Math.Max(12, Math.Min(bounds.Width, bounds.Height) / 3));
        g.DrawImage(icon, bounds.X + (bounds.Width - icon.Width) / 2, bounds.Y + (bounds.Height - icon.Height) / 2);
        return;
      }
      // The image fits inside the bounds while keeping its shape: a 160x80 image in 100x50 bounds
      // gives ratio 0.625 and 100x50.
      var ratio = Math.Min((double)bounds.Width / img.Width, (double)bounds.Height / img.Height);
      int w = (int)(img.Width * ratio), h = (int)(img.Height * ratio);
      g.DrawImage(img, bounds.X + (bounds.Width - w) / 2, bounds.Y + (bounds.Height - h) / 2, w, h);
    }
  }
}
