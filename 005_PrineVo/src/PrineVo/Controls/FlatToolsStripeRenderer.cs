/*
 * Draws a tool strip's sub-menu arrows as a right-angle icon bitmap, made once in the constructor
 * in the secondary layout color, instead of the default arrow glyph. Menu colors come from a color
 * table built from the constructor flag.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    internal class FlatToolsStripeRenderer : ToolStripProfessionalRenderer
    {
        Bitmap dropdownItemIcon;
        public FlatToolsStripeRenderer(bool menuButton) : base(new FlatMenuColorTable(menuButton))
        {
            dropdownItemIcon = IconChar.AngleRight.ToBitmap(iconColor: FlatGlobalLayout.SecondaryColor, iconSize: 25);
        }
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The icon is drawn at 25x25 whatever the arrow area's size, 10 pixels left of it and
            // vertically at half the item height minus 7; an item 30 high gives a top of 8.
            var rect = new Rectangle(new Point(e.ArrowRectangle.Location.X - 10, (e.Item.Height / 2) - 7), new Size(25, 25));
            e.Graphics.DrawImage(dropdownItemIcon, rect);
        }
    }
}
