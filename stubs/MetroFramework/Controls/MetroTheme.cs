// Stand-in for MetroFramework (outside WinForms theming library): shared helpers of the control
// stand-ins (theme resolution, aligned text and image drawing).
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework.Controls
{
    internal static class MetroTheme
    {
        /// <summary>Default means Light, as in the library.</summary>
        public static MetroThemeStyle Resolve(MetroThemeStyle theme) =>
            theme == MetroThemeStyle.Default ? MetroThemeStyle.Light : theme;

        public static TextFormatFlags Flags(ContentAlignment align)
        {
            var f = TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis;
            switch (align)
            {
                case ContentAlignment.TopLeft: return f | TextFormatFlags.Top | TextFormatFlags.Left;
                case ContentAlignment.TopCenter: return f | TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight: return f | TextFormatFlags.Top | TextFormatFlags.Right;
                case ContentAlignment.MiddleLeft: return f | TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                case ContentAlignment.MiddleRight: return f | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                case ContentAlignment.BottomLeft: return f | TextFormatFlags.Bottom | TextFormatFlags.Left;
                case ContentAlignment.BottomCenter: return f | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight: return f | TextFormatFlags.Bottom | TextFormatFlags.Right;
                default: return f | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
            }
        }

        /// <summary>Where an item of the given size sits inside bounds for an alignment.</summary>
        public static Rectangle Align(Rectangle bounds, Size size, ContentAlignment align)
        {
            int x = bounds.X + (bounds.Width - size.Width) / 2, y = bounds.Y + (bounds.Height - size.Height) / 2;
            if ((align & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0) x = bounds.X;
            if ((align & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) x = bounds.Right - size.Width;
            if ((align & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0) y = bounds.Y;
            if ((align & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) y = bounds.Bottom - size.Height;
            return new Rectangle(new Point(x, y), size);
        }

        /// <summary>The colour behind a see-through control: its parent's.</summary>
        public static Color ParentBack(Control c, MetroThemeStyle theme)
        {
            for (var p = c.Parent; p != null; p = p.Parent)
                if (p.BackColor.A == 255) return p.BackColor;
            return Drawing.MetroPaint.BackColor.Form(theme);
        }
    }
}
