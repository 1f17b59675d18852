/*
 * Shows a borderless, always-on-top popup that does not take focus, near the bottom-right of the
 * owner's screen, with a blue caption bar, a close button and a read-only scrolling message.
 * ShowFor is the entry point: it drops blank messages and missing or disposed owners, moves the
 * call onto the owner's UI thread, and allows only one popup per owner, so a new message is
 * discarded while one is open. The private constructor sizes and places the window, stacking it
 * above a visible FloatingTrialForm of the same owner, and builds the controls.
 */
using FontAwesome.Sharp;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo
{
    internal sealed class FloatingNotificationForm : Form
    {
        /// <summary>
        /// Win32 style flags: a drop shadow on the window class, no activation when clicked, and
        /// tool-window styling, which keeps it out of the taskbar and Alt+Tab.
        /// </summary>
        private const int CsDropShadow = 0x00020000;
        private const int WsExNoActivate = 0x08000000;
        private const int WsExToolWindow = 0x00000080;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ClassStyle |= CsDropShadow;
                createParams.ExStyle |= WsExNoActivate | WsExToolWindow;
                return createParams;
            }
        }

        /// <summary>
        /// Lets Show display the popup without taking focus from the owner.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        private FloatingNotificationForm(Rectangle workingArea, string messageText, string captionText, Form owner)
        {
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;

            // The size is capped at 480x320 and shrinks to leave a 16-pixel margin on each side.
            // On a 1920x1040 working area at (0,0) it is 480x320, with x = 1920 - 480 - 16 = 1424
            // and y = 1024 - 320 = 704.
            int width = Math.Min(480, workingArea.Width - 32);
            int height = Math.Min(320, workingArea.Height - 32);
            Size = new Size(width, height);
            PrineVo.Forms.FloatingTrialForm trialForm = Application.OpenForms
                .OfType<PrineVo.Forms.FloatingTrialForm>()
                .FirstOrDefault(f => f != null && ReferenceEquals(f.Owner, owner) && f.Visible);
            int bottomY = workingArea.Bottom - 16;
            if (trialForm != null)
            {
                // Sits 12 pixels above the trial popup. A trial popup whose Top is 800 gives y =
                // 788 - 320 = 468.
                bottomY = trialForm.Top - 12;
            }
            int x = workingArea.Right - width - 16;
            int y = bottomY - height;
            // Clamps to the top margin, so when space is tight the popup can overlap the trial
            // popup instead of leaving the screen.
            if (y < workingArea.Top + 16)
            {
                y = workingArea.Top + 16;
            }
            Location = new Point(x, y);

            Panel headerPanel = new Panel
            {
                BackColor = Color.FromArgb(0, 122, 204),
                Dock = DockStyle.Top,
                Height = 42
            };

            Label captionLabel = new Label
            {
                AutoEllipsis = true,
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.White,
                Padding = new Padding(12, 11, 0, 0),
                Text = string.IsNullOrWhiteSpace(captionText) ? "Thông báo" : captionText
            };

            IconButton closeButton = new IconButton
            {
                Cursor = Cursors.Hand,
                Dock = DockStyle.Right,
                FlatStyle = FlatStyle.Flat,
                IconChar = IconChar.Xmark,
                IconColor = Color.White,
                IconFont = IconFont.Auto,
                IconSize = 16,
                Size = new Size(42, 42),
                TabStop = false
            };
            closeButton.FlatAppearance.BorderSize = 0;
            closeButton.Click += (sender, args) => Close();

            headerPanel.Controls.Add(captionLabel);
            headerPanel.Controls.Add(closeButton);

            RichTextBox messageBox = new RichTextBox
            {
                BackColor = Color.White,
                BorderStyle = BorderStyle.None,
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 9F),
                ForeColor = Color.FromArgb(50, 55, 60),
                ReadOnly = true,
                ScrollBars = RichTextBoxScrollBars.Vertical,
                Text = messageText ?? string.Empty,
                TabStop = false
            };
            messageBox.DoubleClick += (sender, args) => Close();

            Panel contentPanel = new Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12)
            };
            contentPanel.Controls.Add(messageBox);

            // The fill panel is added before the header so that docking gives the header the top
            // strip and the content the rest. The caption label and close button follow the same
            // order.
            Controls.Add(contentPanel);
            Controls.Add(headerPanel);
        }

        internal static void ShowFor(Form owner, string message, string caption = "Thông báo")
        {
            // Invalid calls return silently.
            if (string.IsNullOrWhiteSpace(message) || owner == null || owner.IsDisposed) return;

            if (owner.InvokeRequired)
            {
                // Invoke blocks until the popup has been shown on the owner's thread.
                owner.Invoke(new MethodInvoker(() => ShowFor(owner, message, caption)));
                return;
            }

            FloatingNotificationForm existingForm = Application.OpenForms
                .OfType<FloatingNotificationForm>()
                .FirstOrDefault(openForm => ReferenceEquals(openForm.Owner, owner));
            // Only one popup per owner, so a later message is dropped rather than queued.
            if (existingForm != null) return;

            Rectangle workingArea = Screen.FromControl(owner).WorkingArea;
            FloatingNotificationForm form = new FloatingNotificationForm(workingArea, message, caption, owner);
            form.Show(owner);
        }
    }
}
