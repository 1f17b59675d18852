/*
 * Builds the whole dialog in its constructor from the message, title, button set and icon.
 * Everything uses fixed positions except the docked button row. The message is measured first so
 * that the body height, and from it the form height, fit the text within limits. AddButtons
 * creates the buttons into a list and picks the Esc button; the constructor then resolves the
 * default index, styles the buttons and adds them to a right-to-left row. The stored icon drives
 * the painted accent, the badge and the opening sound. The form moves by dragging its free area
 * and copies its text on Ctrl+C.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// Flat replacement of MessageBox: a borderless dialog with an accent strip, a round status
    /// badge for the MessageBoxIcon, the title, the message (wrapped, scrollable when long) and the
    /// buttons of MessageBoxButtons. Each button closes the dialog with its DialogResult; the
    /// default button has the focus and the filled look, Esc maps to Cancel/No when present.
    /// </summary>
    public class FlatMessageBox : Form
    {
        private const int DialogWidth = 440;
        private const int BadgeSize = 36;

        private readonly MessageBoxIcon icon;
        private readonly Label lblTitle;
        private readonly TextBox txtMessage;
        private readonly FlowLayoutPanel pnlButtons;
        private readonly List<NormalButton> buttons = new List<NormalButton>();

        public FlatMessageBox(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton)
        {
            this.icon = icon;
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            // KeyPreview lets the form's OnKeyDown see Ctrl+C even while a button has the focus.
            KeyPreview = true;
            BackColor = Color.White;
            Font = FlatGlobalLayout.DefaultTextFont;
            Text = title ?? "";
            // The 1 px padding keeps the docked button row inside the border line that OnPaint
            // draws at the edge.
            Padding = new Padding(1);

            // A 24 px margin, the badge and a 16 px gap put the text column at x = 76. The title
            // and message are therefore 440 - 76 - 20 = 344 px wide.
            int textLeft = 24 + BadgeSize + 16;
            lblTitle = new Label
            {
                AutoSize = false,
                Location = new Point(textLeft, 22),
                Size = new Size(DialogWidth - textLeft - 20, 24),
                Font = new Font(FlatGlobalLayout.FontName, FlatGlobalLayout.FontSize + 2f, FontStyle.Bold),
                ForeColor = SydaraTheme.Text,
                Text = title ?? "",
                AutoEllipsis = true,
            };

            // Lone "\n" breaks become full line breaks, which the multiline TextBox needs to start
            // a new line. "\r\n" is turned into "\n" first so that it is not doubled.
            string body = (message ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            // Measured with word wrap at the body width and unlimited height, so the result
            // reflects the wrapped lines.
            Size measured = TextRenderer.MeasureText(body, Font, new Size(lblTitle.Width, int.MaxValue), TextFormatFlags.WordBreak);
            // Body height is the measured height plus 6, held between 20 and 320: a measured 12
            // gives 20, 100 gives 106 and 400 gives 320. Only in that last, clipped case does the
            // text box get a vertical scroll bar.
            int bodyHeight = Math.Max(20, Math.Min(320, measured.Height + 6));
            txtMessage = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                BorderStyle = BorderStyle.None,
                BackColor = Color.White,
                ForeColor = SydaraTheme.TextSecondary,
                Location = new Point(textLeft, 52),
                Size = new Size(lblTitle.Width, bodyHeight),
                ScrollBars = measured.Height + 6 > 320 ? ScrollBars.Vertical : ScrollBars.None,
                Text = body,
                TabStop = false,
            };

            pnlButtons = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.RightToLeft,
                Dock = DockStyle.Bottom,
                Height = 56,
                Padding = new Padding(12, 10, 12, 10),
                BackColor = SydaraTheme.Background,
            };

            Controls.Add(lblTitle);
            Controls.Add(txtMessage);
            Controls.Add(pnlButtons);
            // The height stacks the 52 px above the body, the body, a 20 px gap and the 56 px
            // button row. A body of 40 gives a client height of 168.
            ClientSize = new Size(DialogWidth, 52 + bodyHeight + 20 + pnlButtons.Height);

            AddButtons(buttons);
            // Button3 maps to index 2 and Button2 to index 1. A default beyond the buttons present
            // falls back to the first; for example, Button2 on an OK-only box gives index 0.
            int defaultIndex = defaultButton == MessageBoxDefaultButton.Button3 ? 2
                : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
            if (defaultIndex >= this.buttons.Count) defaultIndex = 0;
            for (int i = 0; i < this.buttons.Count; i++)
            {
                // Only the default button gets the primary look; the rest are neutral.
                this.buttons[i].Variant = i == defaultIndex ? ButtonVariant.Primary : ButtonVariant.Neutral;
                this.buttons[i].UseThemeColor = true;
            }
            // Added last to first into a right-to-left flow, so the first button sits leftmost.
            for (int i = this.buttons.Count - 1; i >= 0; i--)
                pnlButtons.Controls.Add(this.buttons[i]);
            // Enter triggers the default button, and that button starts with the focus.
            if (this.buttons.Count > 0)
            {
                AcceptButton = this.buttons[defaultIndex];
                ActiveControl = this.buttons[defaultIndex];
            }
            ResumeLayout(false);
        }

        private void AddButtons(MessageBoxButtons kind)
        {
            // Each button kind has fixed captions. OK, and any kind not listed, falls to the
            // single-button default branch.
            switch (kind)
            {
                case MessageBoxButtons.OKCancel:
                    Add("Đồng ý", DialogResult.OK); Add("Hủy", DialogResult.Cancel); break;
                case MessageBoxButtons.AbortRetryIgnore:
                    Add("Hủy bỏ", DialogResult.Abort); Add("Thử lại", DialogResult.Retry); Add("Bỏ qua", DialogResult.Ignore); break;
                case MessageBoxButtons.YesNoCancel:
                    Add("Có", DialogResult.Yes); Add("Không", DialogResult.No); Add("Hủy", DialogResult.Cancel); break;
                case MessageBoxButtons.YesNo:
                    Add("Có", DialogResult.Yes); Add("Không", DialogResult.No); break;
                case MessageBoxButtons.RetryCancel:
                    Add("Thử lại", DialogResult.Retry); Add("Hủy", DialogResult.Cancel); break;
                default:
                    Add("Đồng ý", DialogResult.OK); break;
            }
            // Esc closes with Cancel, else No, else the only button's result.
            foreach (var result in new[] { DialogResult.Cancel, DialogResult.No, DialogResult.OK })
            {
                // Find returns null when no button has that result. AbortRetryIgnore has none of
                // the three results, so in that case no button answers Esc.
                var match = buttons.Find(b => b.DialogResult == result);
                if (match != null) { CancelButton = match; break; }
            }
        }

        /// <summary>
        /// Buttons are only collected here; the 6 px left margin spaces them in the row. The
        /// constructor sets their look and adds them to the row afterwards, in reverse order.
        /// </summary>
        private void Add(string caption, DialogResult result)
        {
            var button = new NormalButton
            {
                Text = caption,
                DialogResult = result,
                BorderRadius = 5,
                BorderSize = 1,
                Size = new Size(96, 34),
                Margin = new Padding(6, 0, 0, 0),
                IconChar = IconChar.None,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = FlatGlobalLayout.ButtonFont,
            };
            buttons.Add(button);
        }

        /// <summary>
        /// Hand and Stop share Error's value, Exclamation shares Warning's and Asterisk shares
        /// Information's, so these cases cover them too. None and any other value use the primary
        /// colour, so the top strip is drawn even without a badge.
        /// </summary>
        private Color IconColor
        {
            get
            {
                switch (icon)
                {
                    case MessageBoxIcon.Error: return SydaraTheme.Danger;
                    case MessageBoxIcon.Warning: return SydaraTheme.Warning;
                    case MessageBoxIcon.Question: return SydaraTheme.Primary;
                    case MessageBoxIcon.Information: return SydaraTheme.Info;
                    default: return SydaraTheme.Primary;
                }
            }
        }

        /// <summary>
        /// Empty for None; OnPaint returns before drawing the badge in that case.
        /// </summary>
        private string IconGlyph
        {
            get
            {
                switch (icon)
                {
                    case MessageBoxIcon.Error: return "×";
                    case MessageBoxIcon.Warning: return "!";
                    case MessageBoxIcon.Question: return "?";
                    case MessageBoxIcon.Information: return "i";
                    default: return "";
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Color accent = IconColor;
            using (var strip = new SolidBrush(accent))
                g.FillRectangle(strip, 0, 0, Width, 4);
            using (var pen = new Pen(SydaraTheme.Border))
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);

            if (icon == MessageBoxIcon.None)
                return;
            // The badge sits at the same 24 px margin used for textLeft, 20 px down, and is 36 px
            // square.
            var badge = new Rectangle(24, 20, BadgeSize, BadgeSize);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The badge fill is a light tint of the accent. The glyph uses the colour
            // ReadableOnWhite gives for that accent and is centred without padding.
            using (var fill = new SolidBrush(SydaraTheme.Tint(accent, 0.15)))
                g.FillEllipse(fill, badge);
            using (var glyphFont = new Font(FlatGlobalLayout.FontName, 14f, FontStyle.Bold))
                TextRenderer.DrawText(g, IconGlyph, glyphFont, badge, SydaraTheme.ReadableOnWhite(accent),
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Plays the matching system sound once the dialog is visible; None plays nothing.
            switch (icon)
            {
                case MessageBoxIcon.Error: System.Media.SystemSounds.Hand.Play(); break;
                case MessageBoxIcon.Warning: System.Media.SystemSounds.Exclamation.Play(); break;
                case MessageBoxIcon.Question: System.Media.SystemSounds.Question.Play(); break;
                case MessageBoxIcon.Information: System.Media.SystemSounds.Asterisk.Play(); break;
            }
        }

        // A borderless dialog is moved by dragging anywhere on its free area.
        private Point dragOffset;
        private bool dragging;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The offset is the press point in client coordinates. Clicks on the title, the
            // message or the buttons go to those controls and do not start a drag.
            if (e.Button == MouseButtons.Left) { dragging = true; dragOffset = e.Location; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Each move shifts the form by the pointer's distance from the press point, which
            // keeps that point under the pointer.
            if (dragging)
                Location = new Point(Location.X + e.X - dragOffset.X, Location.Y + e.Y - dragOffset.Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }

        /// <summary>Ctrl+C copies the title and the message, as the system box does.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Control && e.KeyCode == Keys.C)
            {
                // Copies the title, a line break and the message. A clipboard failure is ignored,
                // but the key still counts as handled.
                try { Clipboard.SetText(lblTitle.Text + Environment.NewLine + txtMessage.Text); }
                catch (Exception) { /* no clipboard (headless) */ }
                e.Handled = true;
            }
        }
    }
}
