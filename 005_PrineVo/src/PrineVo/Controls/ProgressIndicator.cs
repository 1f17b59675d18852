using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Busy spinner: NumberOfCircles dots on a ring, one of them highlighted in CircleColor and
    /// the others fading, the highlight moving every AnimationSpeed ms. CircleSize is the dot
    /// size relative to the spacing; Percentage (0..100) and Text are drawn in the centre when
    /// set. AutoStart starts the animation when the control is shown.
    /// </summary>
    public class ProgressIndicator : Control
    {
        private readonly Timer timer;
        private int numberOfCircles = 8;
        private float circleSize = 1f;
        private float percentage;
        private int position;
        private Color circleColor = Color.DodgerBlue;

        public ProgressIndicator()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                position = (position + 1) % Math.Max(1, numberOfCircles);
                Invalidate();
            };
        }

        [Category("Sydara")] [DefaultValue(100)]
        public int AnimationSpeed { get => timer.Interval; set => timer.Interval = Math.Max(10, value); }

        [Category("Sydara")] [DefaultValue(false)]
        public bool AutoStart { get; set; }

        [Category("Sydara")]
        public Color CircleColor { get => circleColor; set { circleColor = value; Invalidate(); } }

        [Category("Sydara")] [DefaultValue(1f)]
        public float CircleSize { get => circleSize; set { circleSize = Math.Max(0.1f, Math.Min(4f, value)); Invalidate(); } }

        [Category("Sydara")] [DefaultValue(8)]
        public int NumberOfCircles { get => numberOfCircles; set { numberOfCircles = Math.Max(1, value); Invalidate(); } }

        [Category("Sydara")] [DefaultValue(0f)]
        public float Percentage { get => percentage; set { percentage = Math.Max(0f, Math.Min(100f, value)); Invalidate(); } }

        public void Start() => timer.Start();
        public void Stop() => timer.Stop();

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (AutoStart && Visible && !DesignMode) timer.Start();
            else if (!Visible) timer.Stop();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (AutoStart && Visible && !DesignMode) timer.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float side = Math.Min(Width, Height);
            float spacing = (float)(Math.PI * side / 2f / numberOfCircles);
            float dot = Math.Max(2f, Math.Min(side / 4f, spacing * circleSize));
            float radius = side / 2f - dot / 2f - 1f;
            var center = new PointF(Width / 2f, Height / 2f);
            for (int i = 0; i < numberOfCircles; i++)
            {
                double angle = 2 * Math.PI * i / numberOfCircles - Math.PI / 2;
                int distance = (position - i + numberOfCircles) % numberOfCircles;
                int alpha = Math.Max(40, 255 - distance * (215 / Math.Max(1, numberOfCircles - 1)));
                using (var brush = new SolidBrush(Color.FromArgb(alpha, circleColor)))
                    g.FillEllipse(brush, center.X + (float)(radius * Math.Cos(angle)) - dot / 2f,
                        center.Y + (float)(radius * Math.Sin(angle)) - dot / 2f, dot, dot);
            }
            string caption = percentage > 0 ? percentage.ToString("0") + "%" : Text;
            if (!string.IsNullOrEmpty(caption))
                TextRenderer.DrawText(g, caption, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
