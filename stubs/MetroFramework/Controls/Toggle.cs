// Stand-in for MetroFramework (outside WinForms theming library, customised build): the on/off
// switch. A CheckBox drawn as a track (OnBackColor/OffBackColor) with a knob
// (OnToggleColor/OffToggleColor), followed by its Label.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace MetroFramework.Controls
{
    public class Toggle : CheckBox
    {
        private Color onBackColor = MetroColors.Blue, offBackColor = Color.Gray;
        private Color onToggleColor = Color.White, offToggleColor = Color.White;
        private int toggleWidth = 38, toggleHeight = 20;
        private string label = "";
        private bool solidStyle = true, useThemeColor;

        // State words that older switches carried as their caption.
        private static readonly string[] StateWords = { "On", "Off", "Bật", "Tắt" };

        public Toggle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            Cursor = Cursors.Hand;
        }

        public Color OnBackColor { get => onBackColor; set { onBackColor = value; Invalidate(); } }
        public Color OffBackColor { get => offBackColor; set { offBackColor = value; Invalidate(); } }
        public Color OnToggleColor { get => onToggleColor; set { onToggleColor = value; Invalidate(); } }
        public Color OffToggleColor { get => offToggleColor; set { offToggleColor = value; Invalidate(); } }
        public int ToggleWidth { get => toggleWidth; set { toggleWidth = Math.Max(10, value); OnSizeSettingChanged(); } }
        public int ToggleHeight { get => toggleHeight; set { toggleHeight = Math.Max(6, value); OnSizeSettingChanged(); } }
        /// <summary>Filled knob and track (true) or outlined track when off (false).</summary>
        public bool SolidStyle { get => solidStyle; set { solidStyle = value; Invalidate(); } }
        /// <summary>The track takes the Metro accent colour when on, instead of OnBackColor.</summary>
        public bool UseThemeColor { get => useThemeColor; set { useThemeColor = value; Invalidate(); } }
        /// <summary>The caption drawn beside the switch.</summary>
        public string Label { get => label; set { label = value ?? ""; OnSizeSettingChanged(); } }
        /// <summary>Same caption as Label (older name).</summary>
        public string aaLabel { get => Label; set => Label = value; }

        /// <summary>
        /// True when caption is a caption left over from older switches (a state word, or the
        /// designer's default name) for ctrl, a Toggle or a control holding one.
        /// </summary>
        public static bool IsLegacyStateCaption(Control ctrl, string caption)
        {
            if (ctrl == null || string.IsNullOrWhiteSpace(caption)) return false;
            var toggle = ctrl as Toggle ?? ctrl.Controls.OfType<Toggle>().FirstOrDefault();
            if (toggle == null) return false;
            string c = caption.Trim();
            if (StateWords.Any(w => string.Equals(w, c, StringComparison.OrdinalIgnoreCase))) return true;
            string text = toggle.Text ?? "";
            bool defaultName = text.StartsWith("metroSetSwitch", StringComparison.OrdinalIgnoreCase)
                || text.StartsWith("toggle", StringComparison.OrdinalIgnoreCase);
            return defaultName && string.Equals(text, c, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The caption drawn: Label, else Text unless Text is only the designer's default name.</summary>
        private string Caption
        {
            get
            {
                if (label.Length > 0) return label;
                string text = Text ?? "";
                bool defaultName = text.StartsWith("metroSetSwitch", StringComparison.OrdinalIgnoreCase)
                    || text.StartsWith("toggle", StringComparison.OrdinalIgnoreCase);
                return defaultName ? "" : text;
            }
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); OnSizeSettingChanged(); }

        private void OnSizeSettingChanged()
        {
            if (AutoSize) Size = GetPreferredSize(Size.Empty);
            Invalidate();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            var size = new Size(toggleWidth + Padding.Horizontal + 2, toggleHeight + Padding.Vertical + 2);
            string caption = Caption;
            if (caption.Length > 0)
            {
                var text = TextRenderer.MeasureText(caption, Font);
                size.Width += text.Width + 4;
                size.Height = Math.Max(size.Height, text.Height + Padding.Vertical);
            }
            return size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor.A == 255 ? BackColor : MetroTheme.ParentBack(this, MetroThemeStyle.Light));
            g.SmoothingMode = SmoothingMode.AntiAlias;

            var content = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            bool right = CheckAlign == ContentAlignment.MiddleRight || CheckAlign == ContentAlignment.TopRight || CheckAlign == ContentAlignment.BottomRight;
            int h = Math.Min(toggleHeight, content.Height - 1), w = Math.Min(toggleWidth, content.Width - 1);
            var track = new Rectangle(right ? content.Right - w - 1 : content.X, content.Y + (content.Height - h) / 2, w, h);

            Color trackColor = Checked ? (useThemeColor ? MetroColors.Blue : onBackColor) : offBackColor;
            Color knobColor = Checked ? onToggleColor : offToggleColor;
            if (!Enabled) { trackColor = Color.FromArgb(204, 204, 204); knobColor = Color.FromArgb(240, 240, 240); }
            using (var path = Rounded(track, h / 2))
            {
                if (solidStyle || Checked) using (var b = new SolidBrush(trackColor)) g.FillPath(b, path);
                else using (var p = new Pen(trackColor, 1.5f)) g.DrawPath(p, path);
            }
            int k = h - 4;
            var knob = new Rectangle(Checked ? track.Right - k - 2 : track.X + 2, track.Y + 2, k, k);
            using (var b = new SolidBrush(solidStyle || Checked ? knobColor : trackColor)) g.FillEllipse(b, knob);

            string caption = Caption;
            if (caption.Length > 0)
            {
                var textArea = right ? Rectangle.FromLTRB(content.X, content.Y, track.X - 4, content.Bottom)
                                     : Rectangle.FromLTRB(track.Right + 4, content.Y, content.Right, content.Bottom);
                TextRenderer.DrawText(g, caption, Font, textArea, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            if (Focused && ShowFocusCues) ControlPaint.DrawFocusRectangle(g, track);
        }

        private static GraphicsPath Rounded(Rectangle r, int radius)
        {
            var path = new GraphicsPath();
            int d = Math.Max(1, radius * 2);
            path.AddArc(r.X, r.Y, d, d, 90, 180);
            path.AddArc(r.Right - d, r.Y, d, d, 270, 180);
            path.CloseFigure();
            return path;
        }
    }
}
