// Stand-in for MetroFramework (outside WinForms theming library): the Metro tile, a flat button
// filled with the accent colour, its text in the tile font.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    public class MetroTile : Button, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private MetroTileTextSize tileTextFontSize = MetroTileTextSize.Medium;
        private bool hovered, pressed;

        public MetroTile()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            TextAlign = ContentAlignment.BottomLeft;
            base.Font = MetroFonts.TileText(tileTextFontSize);
        }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        /// <summary>
        /// Only stored here and never read; the library falls back to its StyleManager for a
        /// Default style or theme.
        /// </summary>
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }
        /// <summary>A control that the tile hosts and shows over its face (none by default).</summary>
        [Browsable(false)]
        public Control ActiveControl
        {
            get => activeControl;
            set
            {
                if (activeControl == value) return;
                if (activeControl != null) Controls.Remove(activeControl);
                activeControl = value;
                if (value != null) { value.Dock = DockStyle.Fill; Controls.Add(value); }
            }
        }
        private Control activeControl;
        public MetroTileTextSize TileTextFontSize { get => tileTextFontSize; set { tileTextFontSize = value; base.Font = MetroFonts.TileText(value); } }

        protected override void OnMouseEnter(EventArgs e) { hovered = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { hovered = pressed = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { if (e.Button == MouseButtons.Left) { pressed = true; Invalidate(); } base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { pressed = false; Invalidate(); base.OnMouseUp(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var t = MetroTheme.Resolve(theme);
            Color back = UseCustomBackColor ? BackColor : MetroPaint.GetStyleColor(style);
            Color fore = UseCustomForeColor ? ForeColor : Color.White;
            if (!Enabled) { back = MetroPaint.BackColor.Button.Disabled(t); fore = MetroPaint.ForeColor.Button.Disabled(t); }
            else if (pressed) back = ControlPaint.Dark(back, 0.1f);
            else if (hovered) back = ControlPaint.Light(back, 0.2f);
            e.Graphics.Clear(back);
            var area = Rectangle.Inflate(ClientRectangle, -3, -3);
            // Uses Button.Image and ImageAlign; the library tile instead has TileImage,
            // UseTileImage and TileImageAlign, plus a tile count, none of which this stub has.
            if (Image != null) e.Graphics.DrawImage(Image, MetroTheme.Align(area, Image.Size, ImageAlign));
            TextRenderer.DrawText(e.Graphics, Text, Font, area, fore, MetroTheme.Flags(TextAlign));
        }
    }
}
