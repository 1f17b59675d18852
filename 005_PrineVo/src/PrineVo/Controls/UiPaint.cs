using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// Drawing helpers shared by the card, chip, list-button and search-box controls: rounded
    /// rectangle paths and a small cache of icon bitmaps (one per icon, colour and size).
    /// </summary>
    internal static class UiPaint
    {
        private static readonly Dictionary<string, Bitmap> iconCache = new Dictionary<string, Bitmap>();

        /// <summary>
        /// A radius of 0 or less gives a plain rectangle; the radius is clamped to half the
        /// shorter side so the arcs never overlap.
        /// </summary>
        public static GraphicsPath RoundedRect(Rectangle rect, int radius)
        {
            var path = new GraphicsPath();
            int r = Math.Min(radius, Math.Min(rect.Width, rect.Height) / 2);
            if (r <= 0 || rect.Width <= 0 || rect.Height <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }
            int d = r * 2;
            path.AddArc(rect.X, rect.Y, d, d, 180f, 90f);
            path.AddArc(rect.Right - d, rect.Y, d, d, 270f, 90f);
            path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0f, 90f);
            path.AddArc(rect.X, rect.Bottom - d, d, d, 90f, 90f);
            path.CloseFigure();
            return path;
        }

        /// <summary>Fills and outlines a rounded card; a thickness of 0 draws no outline.</summary>
        public static void DrawCard(Graphics g, Rectangle rect, int radius, Color fill, Color border, int thickness)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var path = RoundedRect(rect, radius))
            {
                if (fill.A > 0)
                {
                    using (var brush = new SolidBrush(fill)) g.FillPath(brush, path);
                }
                if (thickness > 0 && border.A > 0)
                {
                    using (var pen = new Pen(border, thickness)) g.DrawPath(pen, path);
                }
            }
        }

        /// <summary>IconChar.None, an empty colour or a size below 1 gives null (nothing to draw).</summary>
        public static Image Icon(IconChar icon, Color color, int size)
        {
            if (icon == IconChar.None || size < 1 || color.IsEmpty) return null;
            string key = (int)icon + "|" + color.ToArgb() + "|" + size;
            lock (iconCache)
            {
                if (!iconCache.TryGetValue(key, out var bmp))
                {
                    bmp = icon.ToBitmap(color, size);
                    iconCache[key] = bmp;
                }
                return bmp;
            }
        }

        public static void DrawIcon(Graphics g, IconChar icon, Color color, int size, Rectangle bounds)
        {
            var img = Icon(icon, color, size);
            if (img == null) return;
            int x = bounds.X + (bounds.Width - img.Width) / 2;
            int y = bounds.Y + (bounds.Height - img.Height) / 2;
            g.DrawImage(img, x, y, img.Width, img.Height);
        }
    }
}
