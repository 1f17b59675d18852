// Stand-in for MetroSet_UI (outside WinForms theming library): the enums, the control interface,
// the tile control and the form that the program's code uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroSet_UI.Design;
using MetroSet_UI.Enums;
using MetroSet_UI.Interfaces;

namespace MetroSet_UI.Enums
{
    public enum MouseMode { Normal, Hover, Pressed, Disabled }

    public enum TileAlign { Topleft, TopRight, BottomLeft, BottomRight, Top, Bottom, Left, Right, Center }
}

namespace MetroSet_UI.Design
{
    public enum Style { Light, Dark, Custom }
}

namespace MetroSet_UI.Interfaces
{
    public interface iControl
    {
        Style Style { get; set; }
        string ThemeAuthor { get; set; }
        string ThemeName { get; set; }
    }
}

namespace MetroSet_UI.Components
{
    /// <summary>Hands one style to the MetroSet controls of its owner form.</summary>
    public class StyleManager : Component
    {
        public Style Style { get; set; } = Style.Light;
    }
}

namespace MetroSet_UI.Controls
{
    /// <summary>
    /// The MetroSet tile: a clickable panel painted in the colours of its mouse state
    /// (Normal/Hover/Pressed/Disabled), with its text placed by TileAlign. Light and Dark styles
    /// take preset colours; Custom keeps the colours set on the tile.
    /// </summary>
    public class MetroSetTile : Control, iControl
    {
        private MouseMode mouseState = MouseMode.Normal;
        private Style style = Style.Light;
        private TileAlign tileAlign = TileAlign.BottomLeft;

        public MetroSetTile()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            Font = new Font("Segoe UI", 10f);
            Cursor = Cursors.Hand;
            ApplyStyle();
        }

        public MouseMode MouseState { get => mouseState; set { mouseState = value; Invalidate(); } }
        public TileAlign TileAlign { get => tileAlign; set { tileAlign = value; Invalidate(); } }
        public Style Style { get => style; set { style = value; ApplyStyle(); } }
        [Browsable(false)] public Components.StyleManager StyleManager { get; set; }
        public string ThemeAuthor { get; set; } = "";
        public string ThemeName { get; set; } = "";
        /// <summary>Draws the one-pixel frame in the state's border colour.</summary>
        public bool DrawBorder { get => drawBorder; set { drawBorder = value; Invalidate(); } }
        private bool drawBorder = true;

        public Color NormalColor { get; set; }
        public Color NormalBorderColor { get; set; }
        public Color NormalTextColor { get; set; }
        public Color HoverColor { get; set; }
        public Color HoverBorderColor { get; set; }
        public Color HoverTextColor { get; set; }
        public Color PressColor { get; set; }
        public Color PressBorderColor { get; set; }
        public Color PressTextColor { get; set; }
        public Color DisabledBackColor { get; set; }
        public Color DisabledBorderColor { get; set; }
        public Color DisabledForeColor { get; set; }

        private void ApplyStyle()
        {
            if (style == Style.Custom) { Invalidate(); return; }
            bool dark = style == Style.Dark;
            Color accent = Color.FromArgb(65, 177, 225);
            NormalColor = NormalBorderColor = accent;
            NormalTextColor = HoverTextColor = PressTextColor = Color.White;
            HoverColor = HoverBorderColor = Color.FromArgb(95, 207, 255);
            PressColor = PressBorderColor = Color.FromArgb(35, 147, 195);
            DisabledBackColor = DisabledBorderColor = dark ? Color.FromArgb(80, 80, 80) : Color.FromArgb(204, 204, 204);
            DisabledForeColor = dark ? Color.FromArgb(109, 109, 109) : Color.FromArgb(136, 136, 136);
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e) { MouseState = MouseMode.Hover; base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { MouseState = MouseMode.Normal; base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { if (e.Button == MouseButtons.Left) MouseState = MouseMode.Pressed; base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { MouseState = MouseMode.Hover; base.OnMouseUp(e); }
        protected override void OnEnabledChanged(EventArgs e) { MouseState = Enabled ? MouseMode.Normal : MouseMode.Disabled; base.OnEnabledChanged(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color back, border, fore;
            switch (Enabled ? mouseState : MouseMode.Disabled)
            {
                case MouseMode.Hover: back = HoverColor; border = HoverBorderColor; fore = HoverTextColor; break;
                case MouseMode.Pressed: back = PressColor; border = PressBorderColor; fore = PressTextColor; break;
                case MouseMode.Disabled: back = DisabledBackColor; border = DisabledBorderColor; fore = DisabledForeColor; break;
                default: back = NormalColor; border = NormalBorderColor; fore = NormalTextColor; break;
            }
            var g = e.Graphics;
            using (var b = new SolidBrush(back)) g.FillRectangle(b, ClientRectangle);
            if (drawBorder) using (var p = new Pen(border)) g.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
            var area = Rectangle.Inflate(ClientRectangle, -5, -3);
            TextRenderer.DrawText(g, Text, Font, area, fore, Flags(tileAlign));
        }

        private static TextFormatFlags Flags(TileAlign a)
        {
            var f = TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis;
            switch (a)
            {
                case TileAlign.Topleft: return f | TextFormatFlags.Top | TextFormatFlags.Left;
                case TileAlign.TopRight: return f | TextFormatFlags.Top | TextFormatFlags.Right;
                case TileAlign.BottomLeft: return f | TextFormatFlags.Bottom | TextFormatFlags.Left;
                case TileAlign.BottomRight: return f | TextFormatFlags.Bottom | TextFormatFlags.Right;
                case TileAlign.Top: return f | TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                case TileAlign.Bottom: return f | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case TileAlign.Left: return f | TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                case TileAlign.Right: return f | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                default: return f | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
            }
        }
    }
}

namespace MetroSet_UI.Forms
{
    /// <summary>The MetroSet form: a plain form in the colours of its Style.</summary>
    public class MetroSetForm : Form, iControl
    {
        private Style style = Style.Light;

        public MetroSetForm() { ApplyStyle(); }

        public Style Style { get => style; set { style = value; ApplyStyle(); } }
        public string ThemeAuthor { get; set; } = "";
        public string ThemeName { get; set; } = "";

        private void ApplyStyle()
        {
            if (style == Style.Custom) return;
            BackColor = style == Style.Dark ? Color.FromArgb(30, 30, 30) : Color.White;
            ForeColor = style == Style.Dark ? Color.FromArgb(204, 204, 204) : Color.FromArgb(20, 20, 20);
        }
    }
}
