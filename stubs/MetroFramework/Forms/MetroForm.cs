// Stand-in for MetroFramework (outside WinForms theming library, customised build): the Metro
// form. It keeps the window frame of the system and paints the Metro header inside the client
// area: an accent bar in the Style colour and the title in the Metro title font, over the
// theme's background; FixedSingle adds a one-pixel accent frame; a shadow type other than None
// asks the system for a drop shadow.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Forms
{
    public enum MetroFormShadowType { None, Flat, DropShadow, SystemShadow, AeroShadow }

    /// <summary>
    /// The form frame styles. The form's BorderStyle property has the WinForms BorderStyle type,
    /// so that inside a form class both BorderStyle.None (of a child control) and
    /// MetroFormBorderStyle.FixedSingle (of the form) name a value.
    /// </summary>
    public static class MetroFormBorderStyle
    {
        public const BorderStyle None = System.Windows.Forms.BorderStyle.None;
        public const BorderStyle FixedSingle = System.Windows.Forms.BorderStyle.FixedSingle;
    }

    public class MetroForm : Form, IMetroControl
    {
        private const int CS_DROPSHADOW = 0x00020000;
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private MetroFormShadowType shadowType = MetroFormShadowType.Flat;
        private BorderStyle borderStyle = System.Windows.Forms.BorderStyle.None;
        private bool backColorSet;

        public MetroForm()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Padding = DefaultPadding;
        }

        protected override Padding DefaultPadding => new Padding(20, 60, 20, 20);

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(true); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }

        public MetroFormShadowType ShadowType
        {
            get => shadowType;
            set { if (shadowType == value) return; shadowType = value; if (IsHandleCreated) RecreateHandle(); }
        }

        public BorderStyle BorderStyle { get => borderStyle; set { borderStyle = value; Invalidate(); } }

        /// <summary>Paints the header (accent bar and title) in the top padding.</summary>
        public bool DisplayHeader { get => displayHeader; set { displayHeader = value; Invalidate(); } }
        private bool displayHeader = true;

        /// <summary>Draws a thin line under the header.</summary>
        public bool ShowHeaderLine { get => showHeaderLine; set { showHeaderLine = value; Invalidate(); } }
        private bool showHeaderLine = true;

        /// <summary>Whether the user can resize the window (the sizable or the fixed frame).</summary>
        public bool Resizable
        {
            get => resizable;
            set
            {
                resizable = value;
                if (!value && FormBorderStyle == FormBorderStyle.Sizable) FormBorderStyle = FormBorderStyle.FixedSingle;
                else if (value && FormBorderStyle == FormBorderStyle.FixedSingle) FormBorderStyle = FormBorderStyle.Sizable;
            }
        }
        private bool resizable = true;

        public override Color BackColor
        {
            get => backColorSet ? base.BackColor : MetroPaint.BackColor.Form(MetroFramework.Controls.MetroTheme.Resolve(theme));
            set { backColorSet = true; base.BackColor = value; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                if (shadowType != MetroFormShadowType.None && !DesignMode) cp.ClassStyle |= CS_DROPSHADOW;
                return cp;
            }
        }

        protected override void OnTextChanged(System.EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            Color accent = MetroPaint.GetStyleColor(style);
            if (displayHeader)
                using (var b = new SolidBrush(accent)) g.FillRectangle(b, 0, 0, ClientSize.Width, 5);
            if (displayHeader && showHeaderLine && Padding.Top >= 30)
                using (var p = new Pen(MetroPaint.BorderColor.ComboBox.Normal(MetroThemeStyle.Light)))
                    g.DrawLine(p, 20, Padding.Top - 5, ClientSize.Width - 20, Padding.Top - 5);
            if (displayHeader && Padding.Top >= 30 && !string.IsNullOrEmpty(Text))
            {
                var titleArea = new Rectangle(20, 10, ClientSize.Width - 40, Padding.Top - 15);
                TextRenderer.DrawText(g, Text, MetroFonts.Title, titleArea, MetroPaint.ForeColor.Label(MetroFramework.Controls.MetroTheme.Resolve(theme)),
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
            if (borderStyle != System.Windows.Forms.BorderStyle.None)
                using (var p = new Pen(accent)) g.DrawRectangle(p, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            base.OnPaint(e);
        }
    }

    /// <summary>
    /// The MetroSet form of this build: a form with a header band (HeaderColor, its title in
    /// TextColor) over the top padding, an optional frame (ShowBorder, BorderThickness) and an
    /// optional accent stripe at the left (ShowLeftRect).
    /// </summary>
    public class MetroSetForm : Form
    {
        private static readonly Color Accent = Color.FromArgb(65, 177, 225);
        private Color headerColor = Accent, textColor = Color.White;
        private float borderThickness = 1f;
        private bool showBorder, showHeader = true, showLeftRect = true;

        public MetroSetForm()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public Color HeaderColor { get => headerColor; set { headerColor = value; Invalidate(); } }
        public Color TextColor { get => textColor; set { textColor = value; Invalidate(); } }
        public float BorderThickness { get => borderThickness; set { borderThickness = value; Invalidate(); } }
        public bool ShowBorder { get => showBorder; set { showBorder = value; Invalidate(); } }
        public bool ShowHeader { get => showHeader; set { showHeader = value; Invalidate(); } }
        public bool ShowLeftRect { get => showLeftRect; set { showLeftRect = value; Invalidate(); } }
        public string ThemeAuthor { get; set; } = "";
        public string ThemeName { get; set; } = "";

        protected override void OnTextChanged(System.EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            int header = Math.Max(0, Padding.Top - 10);
            if (showHeader && header > 0)
            {
                using (var b = new SolidBrush(headerColor)) g.FillRectangle(b, 0, 0, ClientSize.Width, header);
                int left = showLeftRect ? 20 : 10;
                if (showLeftRect) using (var b = new SolidBrush(Accent)) g.FillRectangle(b, 8, header / 4, 5, header / 2);
                TextRenderer.DrawText(g, Text, Font, new Rectangle(left, 0, ClientSize.Width - left, header), textColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
            if (showBorder && borderThickness > 0)
                using (var p = new Pen(Accent, borderThickness) { Alignment = System.Drawing.Drawing2D.PenAlignment.Inset })
                    g.DrawRectangle(p, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            base.OnPaint(e);
        }
    }
}
