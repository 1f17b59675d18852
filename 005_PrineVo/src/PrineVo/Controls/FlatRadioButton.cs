/*
 * Draws a radio button entirely in OnPaint, leaving the base class only its checking behaviour.
 * The two colour fields feed that painting. Unless Customizeable is set, the checked colour is
 * reset from FlatGlobalLayout whenever the window handle is created.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Radio button that paints its own ring and dot: checked in FlatInnerBackColor, unchecked
    /// in FlatUnCheckedColor, the text after the ring. Unless Customizeable is true the checked
    /// colour follows FlatGlobalLayout.SecondaryColor (applied when the handle is created).
    /// </summary>
    public class FlatRadioButton : RadioButton
    {
        private bool customizeable;
        private Color flatInnerBackColor = FlatGlobalLayout.SecondaryColor;
        private Color flatUnCheckedColor = Color.FromArgb(104, 110, 134);

        public FlatRadioButton()
        {
            Cursor = Cursors.Hand;
            // Keeps the height at 21 px or more so the 16 px ring fits with room above and below.
            MinimumSize = new Size(0, 21);
            ForeColor = FlatGlobalLayout.TextColor;
        }

        [Category("Sydara")]
        [DefaultValue(false)]
        public bool Customizeable
        {
            get => customizeable;
            set => customizeable = value;
        }

        [Category("Sydara")]
        public Color FlatInnerBackColor
        {
            get => flatInnerBackColor;
            set
            {
                flatInnerBackColor = value;
                Invalidate();
            }
        }

        [Category("Sydara")]
        public Color FlatUnCheckedColor
        {
            get => flatUnCheckedColor;
            set
            {
                flatUnCheckedColor = value;
                Invalidate();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Runs on each handle creation. On a non-customizeable button it replaces any
            // FlatInnerBackColor set earlier, so the checked colour follows the layout's current
            // secondary colour.
            if (!customizeable)
                flatInnerBackColor = FlatGlobalLayout.SecondaryColor;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // base.OnPaint is not called; the whole surface is cleared and drawn here.
            Graphics g = pevent.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // A fully transparent back colour is replaced by the parent's, because Clear cannot
            // show what lies behind the control.
            Color back = BackColor.A == 0 && Parent != null ? Parent.BackColor : BackColor;
            g.Clear(back);

            const int ring = 16, dot = 8;
            // The 16 px ring is centred vertically at x = 1, and the 8 px dot is inset 4 px. For a
            // Height of 21 the ring starts at y = 2 and the dot at (5, 6).
            var ringRect = new Rectangle(1, (Height - ring) / 2, ring, ring);
            var dotRect = new Rectangle(ringRect.X + (ring - dot) / 2, ringRect.Y + (ring - dot) / 2, dot, dot);
            Color color = Checked ? flatInnerBackColor : flatUnCheckedColor;
            // A disabled button draws its ring and dot in grey whatever its state.
            if (!Enabled)
                color = Color.FromArgb(190, 190, 190);

            using (var pen = new Pen(color, 1.6f))
                g.DrawEllipse(pen, ringRect);
            if (Checked)
                using (var brush = new SolidBrush(color))
                    g.FillEllipse(brush, dotRect);

            // The text starts 7 px right of the ring, at x = 23, and is cut with an ellipsis when
            // it does not fit on one line.
            var textRect = new Rectangle(ring + 7, 0, Math.Max(0, Width - ring - 7), Height);
            TextRenderer.DrawText(g, Text, Font, textRect, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            // The focus rectangle surrounds only the text area, and only when the system asks to
            // show focus cues.
            if (Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(g, textRect);
        }
    }
}
