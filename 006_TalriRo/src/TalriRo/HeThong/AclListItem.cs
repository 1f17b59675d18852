using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;
using PrineVo.Controls;

namespace TalriRo.HeThong
{
    /// <summary>
    /// Entry of the permission screen's lists (modules, grid forms): optional icon and text. In the
    /// Nav style the Selected entry is tinted with an accent bar at the left; the Plain style only
    /// shows hover and selection backgrounds.
    /// </summary>
    public class AclListItem : Control
    {
        public enum ItemStyle
        {
            Nav,
            Plain
        }

        private ItemStyle style = ItemStyle.Nav;
        private IconChar iconChar = IconChar.None;
        private bool selected;
        private bool hover;

        public AclListItem()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
            ForeColor = Color.FromArgb(30, 41, 59);
            Size = new Size(200, 34);
            Cursor = Cursors.Hand;
        }

        [DefaultValue(ItemStyle.Nav)]
        public ItemStyle Style { get => style; set { style = value; Invalidate(); } }

        public IconChar IconChar { get => iconChar; set { iconChar = value; Invalidate(); } }

        [DefaultValue(false)]
        public bool Selected { get => selected; set { selected = value; Invalidate(); } }

        public Color AccentColor { get; set; } = Color.FromArgb(14, 165, 233);

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }

        protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space) OnClick(EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            Color fill = selected ? Color.FromArgb(28, AccentColor) : hover ? Color.FromArgb(241, 245, 249) : BackColor;
            using (var brush = new SolidBrush(fill)) g.FillRectangle(brush, ClientRectangle);
            if (selected && style == ItemStyle.Nav)
            {
                using (var brush = new SolidBrush(AccentColor))
                    g.FillRectangle(brush, 0, 4, 3, Math.Max(0, Height - 8));
            }
            int x = 12;
            Color text = !Enabled ? SystemColors.GrayText : selected ? AccentColor : ForeColor;
            if (iconChar != IconChar.None)
            {
                UiPaint.DrawIcon(g, iconChar, text, 16, new Rectangle(x, 0, 18, Height));
                x += 26;
            }
            using (var font = selected ? new Font(Font, FontStyle.Bold) : (Font)Font.Clone())
            {
                TextRenderer.DrawText(g, Text, font, new Rectangle(x, 0, Math.Max(0, Width - x - 6), Height), text,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
            }
            if (Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(g, new Rectangle(1, 1, Width - 2, Height - 2));
        }
    }
}
