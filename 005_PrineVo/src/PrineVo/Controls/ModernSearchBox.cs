using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// Rounded search field: a borderless text box after a magnifier icon, inside a border drawn
    /// with BorderRadius / BorderThickness / BorderColor (FocusBorderColor while focused, unless it
    /// is Color.Empty). PlaceholderText shows while the box is empty and not focused.
    /// TextChangedEvent is raised on every change of the text; KeyDown comes from the text box.
    /// </summary>
    [DefaultEvent("TextChangedEvent")]
    public class ModernSearchBox : UserControl
    {
        private const int IconSize = 14;

        private readonly TextBox textBox;
        private readonly Label placeholder;
        private int borderRadius = 8;
        private float borderThickness = 1f;
        private Color borderColor = Color.FromArgb(203, 213, 225);
        private Color focusBorderColor = Color.FromArgb(14, 165, 233);
        private Color iconColor = Color.FromArgb(100, 116, 139);

        public event EventHandler TextChangedEvent;

        public ModernSearchBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.White;
            Padding = new Padding(8, 4, 8, 4);
            Size = new Size(220, 32);

            textBox = new TextBox
            {
                BorderStyle = BorderStyle.None,
                BackColor = BackColor,
                Font = new Font("Segoe UI", 10f)
            };
            placeholder = new Label
            {
                AutoSize = false,
                BackColor = Color.Transparent,
                ForeColor = Color.FromArgb(148, 163, 184),
                TextAlign = ContentAlignment.MiddleLeft,
                Cursor = Cursors.IBeam,
                Font = textBox.Font
            };
            placeholder.Click += (s, e) => textBox.Focus();
            textBox.TextChanged += (s, e) =>
            {
                UpdatePlaceholder();
                OnTextChanged(EventArgs.Empty);
                TextChangedEvent?.Invoke(this, EventArgs.Empty);
            };
            textBox.KeyDown += (s, e) => OnKeyDown(e);
            textBox.KeyUp += (s, e) => OnKeyUp(e);
            textBox.KeyPress += (s, e) => OnKeyPress(e);
            textBox.GotFocus += (s, e) => { UpdatePlaceholder(); Invalidate(); };
            textBox.LostFocus += (s, e) => { UpdatePlaceholder(); Invalidate(); };
            Controls.Add(placeholder);
            Controls.Add(textBox);
            placeholder.BringToFront();
            LayoutInner();
        }

        [DefaultValue("")]
        public string PlaceholderText
        {
            get => placeholder.Text;
            set { placeholder.Text = value ?? string.Empty; UpdatePlaceholder(); }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get => textBox.Text;
            set => textBox.Text = value ?? string.Empty;
        }

        [DefaultValue(8)]
        public int BorderRadius { get => borderRadius; set { borderRadius = Math.Max(0, value); Invalidate(); } }

        [DefaultValue(1f)]
        public float BorderThickness { get => borderThickness; set { borderThickness = Math.Max(0f, value); LayoutInner(); Invalidate(); } }

        public Color BorderColor { get => borderColor; set { borderColor = value; Invalidate(); } }

        /// <summary>Border colour while the box has focus; Color.Empty keeps BorderColor.</summary>
        public Color FocusBorderColor { get => focusBorderColor; set { focusBorderColor = value; Invalidate(); } }

        public Color IconColor { get => iconColor; set { iconColor = value; Invalidate(); } }

        public override Font Font
        {
            get => base.Font;
            set { base.Font = value; if (textBox != null) { textBox.Font = value; placeholder.Font = value; LayoutInner(); } }
        }

        public override Color BackColor
        {
            get => base.BackColor;
            set { base.BackColor = value; if (textBox != null) textBox.BackColor = value.A == 255 ? value : Color.White; }
        }

        public void SelectAll() => textBox.SelectAll();

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            textBox.Focus();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            textBox.Enabled = Enabled;
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutInner();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            textBox.Focus();
        }

        private void LayoutInner()
        {
            if (textBox == null) return;
            int t = (int)Math.Ceiling(borderThickness);
            int left = Padding.Left + IconSize + 8 + t;
            int right = Padding.Right + t;
            int w = Math.Max(10, ClientSize.Width - left - right);
            int h = textBox.PreferredHeight;
            int top = Math.Max(0, (ClientSize.Height - h) / 2);
            textBox.SetBounds(left, top, w, h);
            placeholder.SetBounds(left - 2, top, w + 2, h);
        }

        private void UpdatePlaceholder()
        {
            placeholder.Visible = textBox.TextLength == 0 && placeholder.Text.Length > 0 && !textBox.Focused;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int t = (int)Math.Ceiling(borderThickness);
            var rect = new Rectangle(t / 2, t / 2, Width - 1 - t, Height - 1 - t);
            Color border = textBox.Focused && !focusBorderColor.IsEmpty ? focusBorderColor : borderColor;
            UiPaint.DrawCard(e.Graphics, rect, borderRadius, BackColor, border, t);
            var iconRect = new Rectangle(Padding.Left + t, 0, IconSize + 4, Height);
            UiPaint.DrawIcon(e.Graphics, IconChar.MagnifyingGlass, Enabled ? iconColor : SystemColors.GrayText, IconSize, iconRect);
        }
    }
}
