/*
 * Shows a small borderless, always-on-top popup with the trial title and message near the
 * lower-right corner of the owner's screen, and stacks it above a visible notification tray owned
 * by the same form when there is one. ShowFor is the entry point. It moves onto the owner's UI
 * thread, does nothing for a missing or already-served owner, and then builds the form from the
 * monitor's working area. The constructor sizes and places the window and builds a green header
 * with a close button over a read-only text body; either the button or a double-click on the text
 * closes it.
 */
using TalriRo.Check;
using FontAwesome.Sharp;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WinForms = System.Windows.Forms;

namespace PrineVo.Forms
{
    internal sealed class FloatingTrialForm : Form
    {
        /// <summary>
        /// These are the standard Win32 bits for a drop shadow, for not activating on show, and for
        /// a tool window that stays out of Alt+Tab.
        /// </summary>
        private const int CsDropShadow = 0x00020000;
        private const int WsExNoActivate = 0x08000000;
        private const int WsExToolWindow = 0x00000080;

        /// <summary>
        /// The base parameters are kept, and the shadow and non-activating tool-window styles are
        /// added on top.
        /// </summary>
        protected override WinForms.CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ClassStyle |= CsDropShadow;
                cp.ExStyle |= WsExNoActivate | WsExToolWindow;
                return cp;
            }
        }

        /// <summary>
        /// Together with WsExNoActivate, this lets Show leave keyboard focus with the owner.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        private FloatingTrialForm(Rectangle workingArea, Form owner = null)
        {
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;

            // The size is capped at 480x360 but shrinks to keep a 16px margin on each side; a
            // working area 400 wide gives a width of 368.
            int width = Math.Min(480, workingArea.Width - 32);
            int height = Math.Min(360, workingArea.Height - 32);

            Size = new Size(width, height);

            // Only a visible tray belonging to the same owner counts, so the popup sits above that
            // tray instead of covering it.
            var notificationTray = Application.OpenForms
                .OfType<TalriRo.FloatingNotificationForm>()
                .FirstOrDefault(f => f != null
                                  && f.Owner == owner
                                  && f.Visible);

            int bottomMargin = workingArea.Bottom - 16;
            if (notificationTray != null)
            {
                bottomMargin = notificationTray.Top - 12;
            }

            // With a working area from 0 to 1040 and no tray, bottomMargin is 1024 and y is 664. A
            // tall tray could push y above the top, so y is clamped to Top + 16.
            var y = bottomMargin - height;
            if (y < workingArea.Top + 16)
            {
                y = workingArea.Top + 16;
            }

            Location = new Point(workingArea.Right - width - 16, y);

            var headerPanel = new WinForms.Panel
            {
                BackColor = Color.FromArgb(16, 124, 65),
                Dock = DockStyle.Top,
                Height = 42
            };

            // AutoEllipsis cuts a long title instead of wrapping it, and the top padding roughly
            // centres the text in the 42px header.
            var titleLabel = new WinForms.Label
            {
                AutoEllipsis = true,
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.White,
                Padding = new Padding(12, 11, 0, 0),
                Text = CheckerMsg.TrialTitle
            };

            var closeButton = new IconButton
            {
                Cursor = WinForms.Cursors.Hand,
                Dock = DockStyle.Right,
                FlatStyle = FlatStyle.Flat,
                IconChar = IconChar.Times,
                IconColor = Color.White,
                IconFont = IconFont.Auto,
                IconSize = 16,
                Size = new Size(42, 42),
                TabStop = false
            };
            closeButton.FlatAppearance.BorderSize = 0;
            // Closing a form shown modelessly disposes it, which removes it from OpenForms so
            // ShowFor can open a new one later.
            closeButton.Click += (sender, args) =>
            {
                Close();
            };

            // The label is added first so it stays in front in z-order. The close button then
            // docks to the right edge before the label fills the space that is left.
            headerPanel.Controls.Add(titleLabel);
            headerPanel.Controls.Add(closeButton);

            var messageTextBox = new RichTextBox
            {
                BackColor = Color.White,
                BorderStyle = BorderStyle.None,
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 9F),
                ForeColor = Color.FromArgb(50, 55, 60),
                ReadOnly = true,
                ScrollBars = RichTextBoxScrollBars.Vertical,
                Text = CheckerMsg.TrialMessage,
                TabStop = false
            };

            messageTextBox.DoubleClick += (sender, args) =>
            {
                Close();
            };

            var contentPanel = new WinForms.Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12)
            };
            contentPanel.Controls.Add(messageTextBox);

            // The header is added last so its Top docking is laid out before the content panel
            // fills the rest.
            Controls.Add(contentPanel);
            Controls.Add(headerPanel);
        }

        internal static void ShowFor(Form owner)
        {
            // A null or disposed owner is ignored without error.
            if (owner == null || owner.IsDisposed)
                return;

            // The call re-enters itself on the owner's thread, so the form is created and shown on
            // the UI thread.
            if (owner.InvokeRequired)
            {
                owner.Invoke((MethodInvoker)(() => ShowFor(owner)));
                return;
            }

            // Only one popup is kept per owner, so a repeat call while one is open does nothing.
            var existing = Application.OpenForms
                .OfType<FloatingTrialForm>()
                .FirstOrDefault(openForm => openForm.Owner == owner);

            if (existing != null)
                return;

            var screenBounds = Screen.FromControl(owner).WorkingArea;
            var toast = new FloatingTrialForm(screenBounds, owner);
            // Show(owner) sets Owner, which both the duplicate check and the tray lookup compare
            // against.
            toast.Show(owner);
        }
    }
}
