/*
 * Paints a panel as a rounded rectangle, filled with the theme Surface color and outlined with the
 * Border color, and draws its whole surface itself on each paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EvteRo.BanHang.BanLeV2
{
  // Panel bo góc: nền Surface, viền Border.
  internal class BanLeCard : Panel
  {
    public int Radius { get; set; } = 8;

    public BanLeCard()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      BackColor = BanLeTheme.Background;
      Padding = new Padding(12);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      var g = e.Graphics;
      // Clearing with the parent's color first lets the area outside the rounded corners match the
      // container.
      g.Clear(Parent?.BackColor ?? BanLeTheme.Background);
      g.SmoothingMode = SmoothingMode.AntiAlias;
      // One pixel less than the size keeps the right and bottom border stroke inside the control.
      var bounds = new Rectangle(0, 0, Width - 1, Height - 1);
      using (var path = BanLeTheme.RoundedRect(bounds, Radius))
      using (var brush = new SolidBrush(BanLeTheme.Surface))
      using (var pen = new Pen(BanLeTheme.Border))
      {
        g.FillPath(brush, path);
        g.DrawPath(pen, path);
      }
    }
  }
}
