// Stand-in for MetroFramework (outside WinForms theming library): the Metro text box. A TextBox
// with a prompt (watermark) drawn while it is empty and unfocused, an optional icon at the left,
// a custom button at the right (ButtonClick) and an optional clear button.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    /// <summary>
    /// Derives from TextBox itself, unlike the library's MetroTextBox, which is a Control that
    /// wraps an inner text box and draws its own border; here the border is the native FixedSingle
    /// one, and the buttons and icon are child controls laid over the edit area.
    /// </summary>
    public class MetroTextBox : TextBox, IMetroControl
    {
        public delegate void ButClick(object sender, EventArgs e);

        private const int WM_PAINT = 0x000F;
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private MetroTextBoxSize fontSize = MetroTextBoxSize.Small;
        private MetroTextBoxWeight fontWeight = MetroTextBoxWeight.Regular;
        private string promptText = "";
        private Color waterMarkColor = Color.FromArgb(109, 109, 109);
        private Font waterMarkFont;
        private readonly MetroTextButton customButton;
        private readonly Button clearButton;
        private readonly PictureBox iconBox;

        public event ButClick ButtonClick;
        public event Action ClearClicked;

        public MetroTextBox()
        {
            AutoSize = false;
            BorderStyle = BorderStyle.FixedSingle;
            base.Font = MetroFonts.TextBox(fontSize, fontWeight);
            waterMarkFont = new Font(base.Font, FontStyle.Italic);

            customButton = new MetroTextButton { Dock = DockStyle.Right, Width = 21, Visible = false, Cursor = Cursors.Default };
            customButton.Click += (s, e) => ButtonClick?.Invoke(this, e);
            clearButton = new Button { Dock = DockStyle.Right, Width = 18, Text = "×", FlatStyle = FlatStyle.Flat, Visible = false, TabStop = false, Cursor = Cursors.Default };
            clearButton.FlatAppearance.BorderSize = 0;
            clearButton.Click += (s, e) => { Clear(); ClearClicked?.Invoke(); Focus(); };
            iconBox = new PictureBox { Dock = DockStyle.Left, Width = 0, SizeMode = PictureBoxSizeMode.Zoom, Visible = false };
            Controls.Add(clearButton);
            Controls.Add(customButton);
            Controls.Add(iconBox);
        }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        /// <summary>
        /// Only stored here and never read; the library falls back to its StyleManager for a
        /// Default style or theme.
        /// </summary>
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        /// <summary>
        /// UseCustomBackColor, UseCustomForeColor and UseStyleColors are only stored: the native
        /// box always shows its own BackColor and ForeColor, whatever Style and Theme say, whereas
        /// the library paints theme colours unless a custom colour flag is set.
        /// </summary>
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }

        public MetroTextBoxSize FontSize { get => fontSize; set { fontSize = value; base.Font = MetroFonts.TextBox(fontSize, fontWeight); } }
        public MetroTextBoxWeight FontWeight { get => fontWeight; set { fontWeight = value; base.Font = MetroFonts.TextBox(fontSize, fontWeight); } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MetroTextButton CustomButton => customButton;
        public bool ShowButton { get => customButton.Visible; set => customButton.Visible = value; }
        public bool ShowClearButton { get => clearButton.Visible; set => clearButton.Visible = value; }

        public Image Icon { get => iconBox.Image; set { iconBox.Image = value; UpdateIcon(); } }
        public bool DisplayIcon { get => iconBox.Visible; set { iconBox.Visible = value; UpdateIcon(); } }

        /// <summary>Text shown while the box is empty; WaterMark is the same text.</summary>
        public string PromptText { get => promptText; set { promptText = value ?? ""; Invalidate(); } }
        public string WaterMark { get => PromptText; set => PromptText = value; }
        public Color WaterMarkColor { get => waterMarkColor; set { waterMarkColor = value; Invalidate(); } }
        public Font WaterMarkFont { get => waterMarkFont; set { waterMarkFont = value; Invalidate(); } }

        private void UpdateIcon()
        {
            if (iconBox == null) return; // size changes while the base class is constructed
            iconBox.Width = iconBox.Visible && iconBox.Image != null ? Math.Max(16, ClientSize.Height) : 0;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateIcon();
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && customButton != null && TextLength == 0 && !Focused && promptText.Length > 0)
            {
                using (var g = CreateGraphics())
                {
                    var area = Rectangle.FromLTRB(iconBox.Visible ? iconBox.Width + 2 : 1, 1,
                        ClientSize.Width - (customButton.Visible ? customButton.Width : 0) - (clearButton.Visible ? clearButton.Width : 0), ClientSize.Height);
                    var flags = TextFormatFlags.EndEllipsis | (Multiline ? TextFormatFlags.Top : TextFormatFlags.VerticalCenter)
                        | (TextAlign == HorizontalAlignment.Right ? TextFormatFlags.Right : TextAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                    TextRenderer.DrawText(g, promptText, waterMarkFont ?? Font, area, waterMarkColor, flags);
                }
            }
        }

        public class MetroTextButton : Button, IMetroControl
        {
            private MetroColorStyle style = MetroColorStyle.Blue;
            private MetroThemeStyle theme = MetroThemeStyle.Light;

            public MetroTextButton()
            {
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
                TabStop = false;
            }

            public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
            public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
            [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
            public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
            public bool UseCustomBackColor { get; set; }
            public bool UseStyleColors { get; set; }

            protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); Invalidate(); }
            protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); Invalidate(); }

            protected override void OnPaint(PaintEventArgs e)
            {
                var t = MetroTheme.Resolve(theme);
                bool hover = ClientRectangle.Contains(PointToClient(Cursor.Position));
                Color back = UseCustomBackColor ? BackColor
                    : hover || UseStyleColors ? MetroPaint.GetStyleColor(style) : MetroTheme.ParentBack(this, t);
                e.Graphics.Clear(back);
                if (Image != null)
                {
                    var size = new Size(Math.Min(Image.Width, Width - 2), Math.Min(Image.Height, Height - 2));
                    e.Graphics.DrawImage(Image, MetroTheme.Align(ClientRectangle, size, ContentAlignment.MiddleCenter));
                }
                else if (Text.Length > 0)
                    TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, hover ? Color.White : MetroPaint.ForeColor.Button.Normal(t), MetroTheme.Flags(ContentAlignment.MiddleCenter));
            }
        }
    }
}
