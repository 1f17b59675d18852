using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Drawing helpers shared by the flat panels and grids.
    /// </summary>
    public static class FlatGraphics
    {
        /// <summary>
        /// Rounds the control's corners: the area outside a rounded rectangle of the given radius
        /// is painted in the parent's back colour (the form's when there is no parent), and the
        /// rounded edge is smoothed with the control's own back colour. A radius of 0 or less
        /// leaves the square corners as they are.
        /// </summary>
        public static void DrawBorder(Control control, int radius, Graphics g)
        {
            if (control == null || g == null || radius <= 0)
                return;
            Rectangle bounds = control.ClientRectangle;
            if (bounds.Width <= 1 || bounds.Height <= 1)
                return;

            Color outside = control.Parent != null ? control.Parent.BackColor : SystemColors.Control;
            Color inside = control.BackColor.A == 255 ? control.BackColor : outside;
            var oldMode = g.SmoothingMode;
            using (var path = SydaraTheme.RoundedRect(new Rectangle(0, 0, bounds.Width - 1, bounds.Height - 1), radius))
            using (var corners = new Region(bounds))
            {
                corners.Exclude(path);
                using (var brush = new SolidBrush(outside))
                    g.FillRegion(brush, corners);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var pen = new Pen(inside, 1.5f))
                    g.DrawPath(pen, path);
            }
            g.SmoothingMode = oldMode;
        }
    }
}
