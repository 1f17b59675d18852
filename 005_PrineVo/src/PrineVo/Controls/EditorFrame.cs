using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// The rounded frame of the modern editors (text box, combo, dropdown editor): its path,
    /// its painting, the drop-down button placed inside its right end and the small clear (x)
    /// icon drawn to the left of that button.
    /// </summary>
    public static class EditorFrame
    {
        /// <summary>Corner radius of every editor frame; 0 draws square frames.</summary>
        public static int CornerRadius = 4;

        /// <summary>Colour of the drop-down and clear icons.</summary>
        public static Color IconColor = Color.FromArgb(100, 116, 139);

        /// <summary>Width of the drop-down button area inside the frame's right end.</summary>
        public const int DropDownButtonWidth = 22;

        private const int ClearIconSize = 12;

        /// <summary>A path of the frame with the given corner radius (clamped to half the height).</summary>
        public static GraphicsPath CreatePath(Rectangle bounds, int radius)
        {
            return SydaraTheme.RoundedRect(bounds, radius);
        }

        /// <summary>
        /// Fills the frame with backColor and outlines it with borderColor at the given pen width.
        /// A non-empty accentColor adds a one-pixel inner ring (focus glow). Square when
        /// CornerRadius is 0.
        /// </summary>
        public static void Draw(Graphics g, Rectangle bounds, Color backColor, Color borderColor, Color accentColor, float borderWidth = 1f)
        {
            if (g == null || bounds.Width <= 0 || bounds.Height <= 0)
                return;
            var oldMode = g.SmoothingMode;
            g.SmoothingMode = CornerRadius > 0 ? SmoothingMode.AntiAlias : SmoothingMode.None;
            using (var path = CreatePath(bounds, CornerRadius))
            {
                if (!backColor.IsEmpty)
                    using (var brush = new SolidBrush(backColor))
                        g.FillPath(brush, path);
                if (!borderColor.IsEmpty && borderWidth > 0)
                    using (var pen = new Pen(borderColor, borderWidth))
                        g.DrawPath(pen, path);
            }
            if (!accentColor.IsEmpty && bounds.Width > 2 && bounds.Height > 2)
            {
                var inner = Rectangle.Inflate(bounds, -1, -1);
                using (var path = CreatePath(inner, Math.Max(0, CornerRadius - 1)))
                using (var pen = new Pen(Color.FromArgb(90, accentColor), 1f))
                    g.DrawPath(pen, path);
            }
            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Where the drop-down button sits in a frame: a square of (height - 6) px, at most
        /// DropDownButtonWidth, 2 px inside the right edge and centred vertically.
        /// </summary>
        public static Rectangle DropDownButtonBounds(Rectangle frame)
        {
            int size = Math.Max(10, Math.Min(DropDownButtonWidth, frame.Height - 6));
            return new Rectangle(frame.Right - size - 2, frame.Top + (frame.Height - size) / 2 + 1, size, size);
        }

        /// <summary>
        /// Where the clear icon sits: a 12 px square 4 px left of the drop-down button, centred
        /// on the frame's height. Empty when the frame is empty.
        /// </summary>
        public static Rectangle ClearIconBounds(Rectangle frame, Rectangle buttonBounds)
        {
            if (frame.Width <= 0 || frame.Height <= 0)
                return Rectangle.Empty;
            int right = buttonBounds.IsEmpty ? frame.Right - 4 : buttonBounds.Left - 4;
            return new Rectangle(right - ClearIconSize, frame.Top + (frame.Height - ClearIconSize) / 2, ClearIconSize, ClearIconSize);
        }

        /// <summary>Draws a small "x" in IconColor inside the bounds; nothing for empty bounds.</summary>
        public static void DrawClearIcon(Graphics g, Rectangle bounds)
        {
            if (g == null || bounds.Width <= 0 || bounds.Height <= 0)
                return;
            var oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int inset = Math.Max(2, bounds.Width / 4);
            using (var pen = new Pen(IconColor, 1.6f))
            {
                g.DrawLine(pen, bounds.Left + inset, bounds.Top + inset, bounds.Right - inset, bounds.Bottom - inset);
                g.DrawLine(pen, bounds.Right - inset, bounds.Top + inset, bounds.Left + inset, bounds.Bottom - inset);
            }
            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Gives the drop-down button of a modern editor its flat look: transparent, no border,
        /// no hover/press colour, a small chevron in IconColor.
        /// </summary>
        public static void StyleDropDownButton(IconButton button)
        {
            if (button == null)
                return;
            button.FlatStyle = FlatStyle.Flat;
            button.UseVisualStyleBackColor = false;
            button.BackColor = Color.Transparent;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.BorderColor = Color.White;
            button.FlatAppearance.MouseOverBackColor = Color.Transparent;
            button.FlatAppearance.MouseDownBackColor = Color.Transparent;
            button.IconColor = IconColor;
            button.IconSize = 14;
        }
    }
}
