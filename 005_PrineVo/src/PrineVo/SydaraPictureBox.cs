using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Picture box with a border (BorderSize in BorderColor) and rounded corners (BorderRadius)
    /// when BorderType is not Normal; the image is clipped to the rounded shape, so a radius of
    /// half the size gives a round avatar.
    /// </summary>
    public class SydaraPictureBox : PictureBox
    {
        private Color borderColor = Color.FromArgb(226, 232, 240);
        private int borderRadius;
        private int borderSize;
        private SydaraPictureBoxBorderType borderType = SydaraPictureBoxBorderType.Normal;

        [Category("Sydara")]
        public Color BorderColor { get => borderColor; set { borderColor = value; Invalidate(); } }

        [Category("Sydara")] [DefaultValue(0)]
        public int BorderRadius { get => borderRadius; set { borderRadius = System.Math.Max(0, value); Invalidate(); } }

        [Category("Sydara")] [DefaultValue(0)]
        public int BorderSize { get => borderSize; set { borderSize = System.Math.Max(0, value); Invalidate(); } }

        [Category("Sydara")]
        public SydaraPictureBoxBorderType BorderType { get => borderType; set { borderType = value; Invalidate(); } }

        private int Radius => borderType == SydaraPictureBoxBorderType.Normal ? 0 : borderRadius;

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);
            if (Radius > 0)
            {
                Color outside = Parent != null ? Parent.BackColor : SystemColors.Control;
                g.Clear(outside);
                using (var path = SydaraTheme.RoundedRect(rect, Radius))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    using (var back = new SolidBrush(BackColor))
                        g.FillPath(back, path);
                    var oldClip = g.Clip;
                    g.SetClip(path);
                    base.OnPaint(pe);
                    g.Clip = oldClip;
                    if (borderSize > 0)
                        using (var pen = new Pen(borderColor, borderSize) { Alignment = PenAlignment.Inset })
                            g.DrawPath(pen, path);
                }
                return;
            }
            base.OnPaint(pe);
            if (borderSize > 0)
                using (var pen = new Pen(borderColor, borderSize) { Alignment = PenAlignment.Inset })
                    g.DrawRectangle(pen, rect);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
    }
}
