// Stand-in for MetroFramework (outside WinForms theming library): the flat Metro button, painted
// in the theme's button colours (or the accent colour when UseStyleColors is on).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    public class MetroButton : Button, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private MetroButtonSize fontSize = MetroButtonSize.Small;
        private MetroButtonWeight fontWeight = MetroButtonWeight.Bold;
        private bool hovered, pressed;

        public MetroButton()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            base.Font = MetroFonts.Button(fontSize, fontWeight);
        }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }
        public MetroButtonSize FontSize { get => fontSize; set { fontSize = value; base.Font = MetroFonts.Button(fontSize, fontWeight); } }
        public MetroButtonWeight FontWeight { get => fontWeight; set { fontWeight = value; base.Font = MetroFonts.Button(fontSize, fontWeight); } }

        protected override void OnMouseEnter(EventArgs e) { hovered = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { hovered = pressed = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { if (e.Button == MouseButtons.Left) { pressed = true; Invalidate(); } base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { pressed = false; Invalidate(); base.OnMouseUp(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var t = MetroTheme.Resolve(theme);
            Color back, fore, border;
            if (!Enabled) { back = MetroPaint.BackColor.Button.Normal(t); fore = MetroPaint.ForeColor.Button.Disabled(t); border = MetroPaint.BackColor.Button.Disabled(t); }
            else if (pressed) { back = UseStyleColors ? MetroPaint.GetStyleColor(style) : MetroPaint.BackColor.Button.Press(t); fore = Color.White; border = back; }
            else if (hovered) { back = UseStyleColors ? MetroPaint.GetStyleColor(style) : MetroPaint.BackColor.Button.Hover(t); fore = Color.White; border = back; }
            else
            {
                back = UseCustomBackColor ? BackColor : MetroPaint.BackColor.Button.Normal(t);
                fore = UseCustomForeColor ? ForeColor : MetroPaint.ForeColor.Button.Normal(t);
                border = UseStyleColors || Focused ? MetroPaint.GetStyleColor(style) : MetroPaint.BorderColor.ComboBox.Normal(t);
            }
            e.Graphics.Clear(back);
            using (var pen = new Pen(border)) e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            if (Image != null)
                e.Graphics.DrawImage(Image, MetroTheme.Align(ClientRectangle, Image.Size, ImageAlign));
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, fore, MetroTheme.Flags(TextAlign));
        }
    }
}
