/*
 * Turns a borderless TextBox into an editor whose visible frame, optional action button and
 * optional clear link are drawn or hosted by its parent. The owner sets Frame to a rectangle in
 * parent coordinates and calls PaintFrame from the parent's paint code. UpdateLayout then fits the
 * text box inside that rectangle and leaves room on the right for the button and the clear link.
 * Changes to focus, text, read-only state, enabled state, visibility or parent each re-run layout
 * or invalidate the frame area, so the parent repaints the border and controls to match the
 * current state.
 */
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Drawing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    [ToolboxItem(false)]
    public class EditorTextBox : TextBox
    {
        /// <summary>
        /// Shared by all instances; it is created on the first construction and reused afterwards.
        /// </summary>
        private static Font metroFont = null;
        internal const MetroThemeStyle Theme = MetroThemeStyle.Light;
        internal const MetroColorStyle Style = MetroColorStyle.Blue;
        public EditorTextBox()
        {
            BorderStyle = BorderStyle.None;

            if (metroFont == null)
                metroFont = MetroFonts.TextBox(MetroTextBoxSize.Medium, MetroTextBoxWeight.Regular);
            Font = metroFont;

            BackColor = MetroPaint.BackColor.Form(MetroThemeStyle.Light);
            ForeColor = MetroPaint.ForeColor.Button.Normal(MetroThemeStyle.Light);
        }
        /// <summary>
        /// Rectangle in the parent's coordinates that the parent paints around the text box.
        /// Setting it re-runs layout, which does nothing while the rectangle is empty.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle Frame { get => frame; set { frame = value; UpdateLayout(); } }
        [DefaultValue(false)]
        public bool ShowButton { get => showButton; set { showButton = value; UpdateLayout(); } }
        [DefaultValue(false)]
        public bool ShowClearButton { get => showClearButton; set { showClearButton = value; UpdateLayout(); } }
        public event Action ClearClicked;
        private Rectangle frame;
        /// <summary>
        /// Width reserved for the button, matching ButtonBounds. An odd frame height h gives h-2
        /// and an even one gives h-5, so a 30 px frame reserves 25 px and a 29 px frame reserves 27
        /// px. It is zero when ShowButton is off.
        /// </summary>
        private int ButtonWidth => (showButton == false ? 0 : frame.Height % 2 > 0 ? frame.Height - 2 : frame.Height - 5);
        private Rectangle ButtonBounds
        {
            get
            {
                var h = frame.Height;
                // Square button flush with the frame's right edge. For h = 30 it is 25x25 at
                // Right-28, Top+2; for h = 29 it is 27x27 at Right-28, Top+1.
                return h % 2 > 0 ? 
                    new Rectangle(frame.Right - (h - 2) - 1, frame.Top + 1, h - 2, h - 2) :
                    new Rectangle(frame.Right - (h - 5) - 3, frame.Top + 2, h - 5, h - 5);
            }
        }

        private bool showButton = false;
        private bool showClearButton = false;
        private MetroLink lnkClear;
        private static Image clearImage;
        private static Image clearNoFocusImage;
        /// <summary>
        /// Parent must be set because the link is hosted in the parent's Controls, not inside this
        /// TextBox.
        /// </summary>
        private bool ClearVisible => showClearButton == true && Text != "" && ReadOnly == false && Enabled == true && Parent != null;
        private void UpdateLayout()
        {
            // Until a frame is assigned there is nothing to position against.
            if (frame.IsEmpty) return;
            int cl = 0;
            bool cv = ClearVisible;
            if (cv)
            {
                EnsureClearLink();
                cl = 16;
                // The link takes 16 px of width, sits 17 px left of the button area and is centred
                // for a 14 px height. For example, frame (0,0,200,30) with a 25 px button puts it
                // at (158,8).
                lnkClear.Location = new Point(frame.Right - (ButtonWidth + 17), frame.Top + (frame.Height - 14) / 2);
            }
            if ((lnkClear != null) && (lnkClear.Visible != cv)) lnkClear.Visible = cv;
            // Inset by 3 px on each side and narrowed for the button and the link; the same frame
            // gives text box bounds (3,3,153,24).
            var fr = new Rectangle(frame.X + 3, frame.Y + 3, frame.Width - (6 + ButtonWidth + cl), frame.Height - 6);
            if (Bounds != fr) Bounds = fr;
            // The border, button and link area belong to the parent's surface, so the parent must
            // repaint them.
            Parent?.Invalidate(frame);
        }
        private void EnsureClearLink()
        {
            if (lnkClear != null) return;
            // The clear images are loaded once from MetroTextBox's resources and shared by every
            // instance.
            if (clearImage == null)
            {
                var resources = new System.ComponentModel.ComponentResourceManager(typeof(MetroTextBox));
                clearImage = (System.Drawing.Image)resources.GetObject("lnkClear.Image");
                clearNoFocusImage = (System.Drawing.Image)resources.GetObject("lnkClear.NoFocusImage");
            }
            lnkClear = new MetroLink()
            {
                FontSize = MetroLinkSize.Medium,
                FontWeight = MetroLinkWeight.Regular,
                Image = clearImage,
                ImageSize = 10,
                Name = "lnkClear",
                NoFocusImage = clearNoFocusImage,
                Size = new Size(12, 12),
                TabIndex = TabIndex,
                UseSelectable = true,
                Visible = false
            };
            lnkClear.MouseDown += (object sender, MouseEventArgs e) =>
            {
                if (e.Button == MouseButtons.Left)
                    OnClearLinkClicked();
            };
            // Added to the parent so the link can sit in the frame area beside the text box;
            // OnParentChanged moves it if the parent changes.
            Parent.Controls.Add(lnkClear);
        }
        private void OnClearLinkClicked()
        {
            // Clear raises TextChanged, which hides the link now that Text is empty. Focus returns
            // to the box before ClearClicked subscribers run.
            Clear();
            Focus();
            ClearClicked?.Invoke();
        }
        /// <summary>
        /// Selects the border colour in PaintFrame and is kept in step by the focus handlers.
        /// </summary>
        private bool focusedFrame = false;
        internal static Color FrameBorderColor(bool focused)
        {
            return focused ? MetroPaint.GetStyleColor(MetroColorStyle.Blue) :
                MetroPaint.BorderColor.ComboBox.Normal(MetroThemeStyle.Light);
        }
        public void PaintFrame(Graphics g)
        {
            // Nothing is drawn when the frame has no area or the box is hidden.
            if ((frame.Width <= 0) || (frame.Height <= 0) || !Visible) return;
            Color backColor = MetroPaint.BackColor.Form(MetroThemeStyle.Light);
            // The background is filled as a plain rectangle only when EditorFrame uses square
            // corners.
            if (EditorFrame.CornerRadius <= 0)
                using (var backBrush = new SolidBrush(backColor))
                    g.FillRectangle(backBrush, frame);
            Color borderColor = FrameBorderColor(focusedFrame);
            EditorFrame.Draw(g, new Rectangle(frame.X, frame.Y, frame.Width - 2, frame.Height -1), backColor,
                borderColor, Color.Empty);
            if (showButton)
            {
                // Uses the blue style colour when enabled and the theme's disabled button colour
                // otherwise.
                Color buttonColor = Enabled ? MetroPaint.GetStyleColor(MetroColorStyle.Blue) : MetroPaint.BackColor.Button.Disabled(MetroThemeStyle.Light);
                using (var buttonBrush = new SolidBrush(buttonColor))
                    g.FillRectangle(buttonBrush, ButtonBounds);
            }
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            focusedFrame = true;
            Parent?.Invalidate(frame);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            focusedFrame = false;
            Parent?.Invalidate(frame);
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Re-layout only when the link's visibility must flip, such as when the first
            // character is typed or the last one deleted, not on every keystroke.
            if (showClearButton && ((lnkClear?.Visible ?? false) != ClearVisible))
                UpdateLayout();
        }
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            if (showClearButton) UpdateLayout();
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Enabled state affects both whether the clear link shows and the button's colour.
            if (showClearButton || showButton) UpdateLayout();
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            Parent?.Invalidate(frame);
        }
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The link lives in the parent's Controls, so it must follow the box to a new parent.
            if ((lnkClear != null) && (lnkClear.Parent != Parent))
            {
                lnkClear.Parent?.Controls.Remove(lnkClear);
                Parent?.Controls.Add(lnkClear);
            }
            UpdateLayout();
        }
        protected override void Dispose(bool disposing)
        {
            // The link is not a child of this box, so the box disposes it itself.
            if (disposing && (lnkClear != null)) { lnkClear.Dispose(); lnkClear = null; }
            base.Dispose(disposing);
        }
    }
}
