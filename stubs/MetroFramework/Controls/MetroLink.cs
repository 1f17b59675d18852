// Stand-in for MetroFramework (outside WinForms theming library): the Metro link button. It has
// no frame; it shows NoFocusImage at rest and Image when hovered or focused (both drawn at
// ImageSize), and its text in the accent colour when UseStyleColors is on.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    public class MetroLink : Button, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private MetroLinkSize fontSize = MetroLinkSize.Small;
        private MetroLinkWeight fontWeight = MetroLinkWeight.Bold;
        private Image noFocusImage;
        private int imageSize = 16;
        private bool hovered, pressed;

        public MetroLink()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            base.Font = MetroFonts.Link(fontSize, fontWeight);
            Cursor = Cursors.Hand;
        }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }
        public bool DisplayFocus { get; set; }
        public Image NoFocusImage { get => noFocusImage; set { noFocusImage = value; Invalidate(); } }
        public int ImageSize { get => imageSize; set { imageSize = value; Invalidate(); } }
        public MetroLinkSize FontSize { get => fontSize; set { fontSize = value; base.Font = MetroFonts.Link(fontSize, fontWeight); } }
        public MetroLinkWeight FontWeight { get => fontWeight; set { fontWeight = value; base.Font = MetroFonts.Link(fontSize, fontWeight); } }

        protected override void OnMouseEnter(EventArgs e) { hovered = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { hovered = pressed = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { if (e.Button == MouseButtons.Left) { pressed = true; Invalidate(); } base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { pressed = false; Invalidate(); base.OnMouseUp(e); }
        protected override void OnGotFocus(EventArgs e) { Invalidate(); base.OnGotFocus(e); }
        protected override void OnLostFocus(EventArgs e) { Invalidate(); base.OnLostFocus(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var t = MetroTheme.Resolve(theme);
            Color back = UseCustomBackColor && BackColor.A == 255 ? BackColor : MetroTheme.ParentBack(this, t);
            e.Graphics.Clear(back);

            Color fore;
            if (!Enabled) fore = MetroPaint.ForeColor.Button.Disabled(t);
            else if (UseCustomForeColor) fore = ForeColor;
            else if (UseStyleColors || hovered) fore = MetroPaint.GetStyleColor(style);
            else fore = MetroPaint.ForeColor.Button.Normal(t);
            if (pressed) fore = ControlPaint.Dark(fore);

            Rectangle textArea = ClientRectangle;
            Image img = (hovered || Focused) && Image != null ? Image : noFocusImage ?? Image;
            if (img != null)
            {
                // ImageSize 0 draws the image at its own size.
                var want = imageSize > 0 ? new Size(imageSize, imageSize) : img.Size;
                var size = new Size(Math.Min(want.Width, Width), Math.Min(want.Height, Height));
                var at = MetroTheme.Align(new Rectangle(2, 0, Width - 4, Height), size, ImageAlign);
                e.Graphics.DrawImage(img, at);
                // Text keeps clear of an image at the left or right.
                if (at.X <= Width / 3) textArea = Rectangle.FromLTRB(at.Right + 2, 0, Width, Height);
                else if (at.Right >= Width * 2 / 3) textArea = Rectangle.FromLTRB(0, 0, at.X - 2, Height);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, textArea, fore, MetroTheme.Flags(TextAlign));
            if (DisplayFocus && Focused)
                ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
        }
    }
}
