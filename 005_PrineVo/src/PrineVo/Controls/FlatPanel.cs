using System;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class FlatPanel : System.Windows.Forms.Panel
    {
        private bool customizeable = false;
        private int flatBorderRadius = 0;
        private FlatThemeStyle backColorStyle = FlatThemeStyle.Sky;

        public FlatThemeStyle BackColorStyle
        {
            get => backColorStyle;
            set 
            { 
                backColorStyle = value;
            }
        }

        [System.ComponentModel.Category("Sydara")]
        public bool Customizeable
        {
            get => customizeable;
            set => customizeable = value;
        }

        [System.ComponentModel.Category("Sydara")]
        public bool UseBackColorStyle { get; set; }

        [System.ComponentModel.Category("Sydara")]
        public int FlatBorderRadius
        {
            get => flatBorderRadius;
            set
            {
                flatBorderRadius = value;
                Invalidate();
            }
        }

        /// <summary>
        /// UseBackColorStyle takes precedence over Customizeable. BackColor keeps its own value
        /// only when Customizeable is true and no style is used.
        /// </summary>
        private void hah()
        {
            if (UseBackColorStyle)
            {
                BackColor = FlatColors.ColorForStyle(BackColorStyle);
            }
            else if (!customizeable)
            {
                BackColor = FlatGlobalLayout.ItemBackgroundColor;
            }
        }

        /// <summary>
        /// Colours are applied only here, so changing BackColorStyle or UseBackColorStyle later has
        /// no effect until the handle is created again.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            hah();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paints the background first, so the border is drawn over it.
            base.OnPaint(e);
            // Draw border
            FlatGraphics.DrawBorder(this, flatBorderRadius, e.Graphics);
        }
    }
}
