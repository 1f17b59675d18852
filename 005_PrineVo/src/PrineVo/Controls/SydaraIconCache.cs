/*
 * Renders FontAwesome glyphs to bitmaps once per icon, ARGB color and pixel size, and hands the
 * same Bitmap object to every later caller asking for that combination. Get builds missing bitmaps
 * through FormsIconHelper and stores them in one ConcurrentDictionary shared by all threads; the
 * overloads, the Draw helpers and the ModernIconCache shim all go through it. Clear empties the
 * dictionary and disposes the stored bitmaps.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// Process-wide cache for FontAwesome bitmaps (explicit ARGB color + pixel size).
    /// Replaces per-control copies; used by all PrineVo pickers and cards.
    /// </summary>
    public static class SydaraIconCache
    {
        private static readonly ConcurrentDictionary<IconCacheKey, Bitmap> Cache =
            new ConcurrentDictionary<IconCacheKey, Bitmap>();

        /// <summary>
        /// The key stores ARGB rather than the Color itself, so Color.Red and Color.FromArgb(255,
        /// 0, 0) share one entry even though Color equality would also compare names.
        /// </summary>
        private struct IconCacheKey : IEquatable<IconCacheKey>
        {
            public readonly IconChar Icon;
            public readonly int ColorArgb;
            public readonly int Size;

            public IconCacheKey(IconChar icon, Color color, int size)
            {
                Icon = icon;
                ColorArgb = color.ToArgb();
                Size = size;
            }

            public bool Equals(IconCacheKey other)
            {
                return Icon == other.Icon && ColorArgb == other.ColorArgb && Size == other.Size;
            }

            public override bool Equals(object obj)
            {
                return obj is IconCacheKey && Equals((IconCacheKey)obj);
            }

            public override int GetHashCode()
            {
                // unchecked lets the multiplications wrap on overflow instead of throwing in a
                // checked build.
                unchecked
                {
                    int hash = (int)Icon;
                    hash = (hash * 397) ^ ColorArgb;
                    hash = (hash * 397) ^ Size;
                    return hash;
                }
            }
        }

        /// <summary>
        /// Returns null for IconChar.None, a size of zero or less, a null render, or any exception
        /// while rendering. The result is the cached instance, so a caller that disposes it breaks
        /// it for every other user.
        /// </summary>
        public static Bitmap Get(IconChar icon, Color color, int size)
        {
            if (icon == IconChar.None || size <= 0) return null;
            var key = new IconCacheKey(icon, color, size);
            if (Cache.TryGetValue(key, out Bitmap cached))
                return cached;
            try
            {
                var bmp = FormsIconHelper.ToBitmap(icon, color, size);
                if (bmp != null)
                {
                    // When two threads render the same key at once, only the first TryAdd wins;
                    // the loser disposes its own copy and returns the stored one.
                    if (Cache.TryAdd(key, bmp)) return bmp;
                    if (Cache.TryGetValue(key, out Bitmap other))
                    {
                        try { bmp.Dispose(); } catch { }
                        return other;
                    }
                }
                // Also reached when the key vanished between TryAdd and TryGetValue (a concurrent
                // Clear): the bitmap is then returned uncached.
                return bmp;
            }
            catch
            {
                return null;
            }
        }

        public static Bitmap Get(IconChar icon, Color? color, int size)
        {
            // A null color renders black and shares entries with explicit Color.Black requests.
            return Get(icon, color ?? Color.Black, size);
        }

        public static Bitmap Get(IconChar icon, int size)
        {
            return Get(icon, Color.Black, size);
        }

        public static void Draw(Graphics g, IconChar icon, Color color, int size, int x, int y)
        {
            if (g == null) return;
            var bmp = Get(icon, color, size);
            if (bmp != null)
                g.DrawImage(bmp, x, y, size, size);
        }

        public static void DrawCentered(Graphics g, IconChar icon, Color color, int size, Rectangle bounds)
        {
            if (g == null) return;
            var bmp = Get(icon, color, size);
            if (bmp != null)
            {
                // Integer division rounds down: bounds 41 pixels wide with size 18 gives x =
                // bounds.X + 11.
                int x = bounds.X + (bounds.Width - size) / 2;
                int y = bounds.Y + (bounds.Height - size) / 2;
                g.DrawImage(bmp, x, y, size, size);
            }
        }

        public static void Clear()
        {
            // ConcurrentDictionary.Values is a snapshot, so the bitmaps are still reachable for
            // disposal after Clear; any bitmap already handed out becomes unusable.
            var values = Cache.Values;
            Cache.Clear();
            foreach (var bmp in values)
            {
                try { bmp?.Dispose(); } catch { }
            }
        }
    }

    /// <summary>Back-compat shim → <see cref="SydaraIconCache"/>.</summary>
    internal static class ModernIconCache
    {
        public static Bitmap Get(IconChar icon, Color color, int size)
        {
            return SydaraIconCache.Get(icon, color, size);
        }
    }
}
