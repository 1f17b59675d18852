using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Controls;

namespace TalriRo.HeThong
{
    /// <summary>
    /// Menu permission entry of the permission screen: a check box and the menu caption. A click on
    /// the box raises CheckClick (the screen saves the new permission and sets Checked back); a
    /// click elsewhere raises ItemClick (the screen shows that menu's details, marking it Current).
    /// A header entry (IsHeader) stands for a whole section: bold text, a three-state box
    /// (CheckState) and a Note such as "3/5" at the right; any click on it raises CheckClick.
    /// </summary>
    public class AclMenuCheckItem : Control
    {
        private const int BoxSize = 16;

        private CheckState checkState = CheckState.Unchecked;
        private bool isHeader;
        private bool current;
        private string note = string.Empty;
        private bool hover;

        public event EventHandler CheckClick;

        public event EventHandler ItemClick;

        public AclMenuCheckItem()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
            ForeColor = Color.FromArgb(30, 41, 59);
            Font = new Font("Segoe UI", 9f);
            Size = new Size(220, 34);
            Cursor = Cursors.Hand;
        }

        [DefaultValue(false)]
        public bool IsHeader { get => isHeader; set { isHeader = value; Invalidate(); } }

        [DefaultValue(false)]
        public bool Checked
        {
            get => checkState != CheckState.Unchecked;
            set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }

        [DefaultValue(CheckState.Unchecked)]
        public CheckState CheckState { get => checkState; set { checkState = value; Invalidate(); } }

        /// <summary>The entry whose details are shown.</summary>
        [DefaultValue(false)]
        public bool Current { get => current; set { current = value; Invalidate(); } }

        [DefaultValue("")]
        public string Note { get => note; set { note = value ?? string.Empty; Invalidate(); } }

        public Color AccentColor { get; set; } = Color.FromArgb(14, 165, 233);

        private Rectangle BoxBounds => new Rectangle(isHeader ? 4 : 10, (Height - BoxSize) / 2, BoxSize, BoxSize);

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }

        protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left) return;
            var box = BoxBounds;
            box.Inflate(4, 4);
            if (isHeader || box.Contains(e.Location)) CheckClick?.Invoke(this, EventArgs.Empty);
            else ItemClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space) CheckClick?.Invoke(this, EventArgs.Empty);
            else if (e.KeyCode == Keys.Enter && !isHeader) ItemClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            Color fill = current ? Color.FromArgb(28, AccentColor) : hover && !isHeader ? Color.FromArgb(241, 245, 249) : BackColor;
            using (var brush = new SolidBrush(fill)) g.FillRectangle(brush, ClientRectangle);

            var box = BoxBounds;
            bool on = checkState != CheckState.Unchecked;
            UiPaint.DrawCard(g, box, 3, on ? AccentColor : Color.White, on ? AccentColor : Color.FromArgb(148, 163, 184), 1);
            using (var pen = new Pen(Color.White, 2f))
            {
                if (checkState == CheckState.Checked)
                    g.DrawLines(pen, new[] { new Point(box.X + 4, box.Y + 8), new Point(box.X + 7, box.Y + 11), new Point(box.X + 12, box.Y + 5) });
                else if (checkState == CheckState.Indeterminate)
                    g.DrawLine(pen, box.X + 4, box.Y + box.Height / 2, box.Right - 4, box.Y + box.Height / 2);
            }

            int x = box.Right + 8;
            int right = Width - 6;
            if (note.Length > 0)
            {
                var noteSize = TextRenderer.MeasureText(g, note, Font);
                TextRenderer.DrawText(g, note, Font, new Rectangle(right - noteSize.Width, 0, noteSize.Width, Height), Color.FromArgb(100, 116, 139),
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                right -= noteSize.Width + 6;
            }
            Color text = Enabled ? (current ? AccentColor : ForeColor) : SystemColors.GrayText;
            using (var font = isHeader ? new Font(Font, FontStyle.Bold) : (Font)Font.Clone())
            {
                TextRenderer.DrawText(g, Text, font, new Rectangle(x, 0, Math.Max(0, right - x), Height), text,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
            }
            if (Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(g, new Rectangle(1, 1, Width - 2, Height - 2));
        }
    }
}
