/*
 * Draws a custom checkbox with an 18-pixel square at the left, a check glyph inside it when
 * checked, and the text to its right. The IconPictureBox is never added to Controls. It only
 * supplies the glyph image and the colour that OnPaint draws. Setting FillStyle reapplies the
 * FlatGlobalLayout colours through ApplyGlobalStyle unless Customizeable is true. OnResize fixes
 * the width to fit the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using static System.Windows.Forms.TextRenderer;
using FontAwesome.Sharp;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class FlatCheckBox : CheckBox
    {
        public FlatCheckBox()
        {
            icon = new IconPictureBox();
            icon.IconChar = IconChar.Check;
            icon.IconSize = 19;
            icon.IconColor = FlatGlobalLayout.SecondaryColor;

            Cursor = Cursors.Hand;
            Checked = true;

            Font = new Font(FlatGlobalLayout.FontName, FlatGlobalLayout.FontSize);
            ForeColor = FlatGlobalLayout.TextColor;
            // Keeps the height at least 21 pixels so the 18-pixel box always fits.
            MinimumSize = new Size(0, 21);
        }
        private IconPictureBox icon;
        /// <summary>
        /// When true, ApplyGlobalStyle returns early, so colours set through pbcc, pic and
        /// ForeColor survive a FillStyle change.
        /// </summary>
        private bool customizeable = false;
        private FlatFillStyle fillStyle = FlatFillStyle.Glass;
        private int flatBorderSize = 1;
        private Color flatCheckedBackColor = FlatGlobalLayout.SecondaryColor;

        [Category("Sydara")]
        public FlatFillStyle FillStyle
        {
            get => fillStyle;
            set
            {
                fillStyle = value;
                Image = null;

                ApplyGlobalStyle();

                Invalidate();
            }
        }

        [Category("Sydara")]
        public int FlatBorderSize
        {
            get => flatBorderSize;
            set
            {
                // A value of zero or less is ignored and the old width is kept, but the control
                // still repaints.
                if (value > 0)
                    flatBorderSize = value;
                Invalidate();
            }
        }

        [Category("Sydara")]
        public bool FlatChecked
        {
            get => Checked;
            set => Checked = value;
        }
        [Category("Sydara")]
        public bool Customizeable
        {
            get => customizeable;
            set => customizeable = value;
        }
        [Category("Sydara")]
        public Color pbcc
        {
            get => flatCheckedBackColor;
            set
            {
                flatCheckedBackColor = value;
                Invalidate();
            }
        }
        [Category("Sydara")]
        public Color pic
        {
            // The colour lives on the icon itself rather than in a field of this class.
            get => icon.IconColor;
            set
            {
                icon.IconColor = value;
                Invalidate();
            }
        }
        private void ApplyGlobalStyle()
        {
            if (customizeable)
                return;

            flatCheckedBackColor = FlatGlobalLayout.SecondaryColor;
            ForeColor = FlatGlobalLayout.TextColor;

            // Solid fills the box with flatCheckedBackColor, so the check is drawn white over it.
            // Any other style leaves the box unfilled and draws the check in the secondary colour.
            if (fillStyle != FlatFillStyle.Solid)
                pic = FlatGlobalLayout.SecondaryColor;
            else
                pic = Color.White;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            var colorBoard = pevent.Graphics;

            // The box sits at x=1 and is centred vertically. For example, Height 21 and IconSize
            // 19 give rectBox.Y=(21-18)/2=1 and rectIcon.X=1+(18-19)/2+1=2, since -1/2 truncates
            // to 0. The same values give rectIcon.Y=(21-19)/2+2=3.
            int dimension = 18, iconSize = icon.IconSize;
            Rectangle rectBox = new Rectangle
            {
                X = 1,
                Y = (Height - dimension) / 2,
                Width = dimension,
                Height = dimension
            };
            Rectangle rectIcon = new Rectangle
            {
                X = rectBox.X + (rectBox.Width - iconSize) / 2 + 1,
                Y = (Height - iconSize) / 2 + 2,
                Width = iconSize,
                Height = iconSize
            };

            using (Pen penBox = new Pen(flatCheckedBackColor, flatBorderSize))
            {
                using (SolidBrush solidBrush = new SolidBrush(flatCheckedBackColor))
                {
                    using (SolidBrush fontBrush = new SolidBrush(ForeColor))
                    {
                        colorBoard.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        // base.OnPaint is never called, so clearing to BackColor erases the whole
                        // client area before the custom drawing.
                        colorBoard.Clear(BackColor);

                        if (Checked)
                        {
                            if (fillStyle == FlatFillStyle.Solid)
                                colorBoard.FillRectangle(solidBrush, rectBox);
                            colorBoard.DrawRectangle(penBox, rectBox);
                            colorBoard.DrawImage(icon.Image, rectIcon);
                        }
                        else
                            colorBoard.DrawRectangle(penBox, rectBox);

                        // The text starts 8 pixels right of the box, at x=26, and is centred
                        // vertically using its measured height.
                        colorBoard.DrawString(Text, Font, fontBrush, dimension + 8, (Height - MeasureText(Text, Font).Height) / 2);
                    }
                }
            }
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The width becomes the text width plus 25 and the height is left alone. Assigning the
            // same width again raises no further resize.
            Width = MeasureText(Text, Font).Width + 25;
        }
    }
}
